/*
 * Builds the Mercancias tab of a task's detail screen. The layout has fixed slots for two goods
 * lines. OnCreateView loads the goods linked to the task number from the constructor and copies
 * each one's description, package type, package count, weight and volume into the matching slot.
 */
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using MelmeVel.Modelo.Salida;

namespace MelmeVel.Fragmentos
{
    /// <summary>
    /// Pestaña Mercancias del detalle de una tarea: las dos líneas de mercancía que muestra la
    /// pantalla, con su envase, número de envases, peso y volumen.
    /// </summary>
    public class Tareas_detalles_mercancias : Fragment
    {
        readonly int numeroTarea;

        public Tareas_detalles_mercancias(int numeroTarea)
        {
            this.numeroTarea = numeroTarea;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.Tareas_detalles_mercancias, container, false);
            List<MERCANCIAS> lista = new MERCANCIAS().GetMercanciasAsociadas(numeroTarea);
            // Row i holds the five view ids for goods line i+1, in the column order name, package,
            // package count, weight, volume, which the loop indexes as 0 to 4.
            int[,] campos = {
                { Resource.Id.nommer1, Resource.Id.nomenv1, Resource.Id.numenv1, Resource.Id.peso1, Resource.Id.volumen1 },
                { Resource.Id.nommer2, Resource.Id.nomenv2, Resource.Id.numenv2, Resource.Id.peso2, Resource.Id.volumen2 } };
            for (int i = 0; i < lista.Count && i < 2; i++)
            {
                view.FindViewById<TextView>(campos[i, 0]).Text = lista[i].DESMER;
                view.FindViewById<TextView>(campos[i, 1]).Text = lista[i].DESENV;
                // NUMENV is converted with ToString, while PESO and VOLUMEN are assigned as they
                // are.
                view.FindViewById<TextView>(campos[i, 2]).Text = lista[i].NUMENV.ToString();
                view.FindViewById<TextView>(campos[i, 3]).Text = lista[i].PESO;
                view.FindViewById<TextView>(campos[i, 4]).Text = lista[i].VOLUMEN;
            }
            return view;
        }
    }
}
