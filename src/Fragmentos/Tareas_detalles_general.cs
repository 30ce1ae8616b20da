/*
 * Builds the General tab of a task's detail screen. OnCreateView inflates the layout, loads the
 * task by the number passed to the constructor, and writes its stored fields into the layout's
 * text views as display strings.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using MelmeVel.Modelo.Salida;

namespace MelmeVel.Fragmentos
{
    /// <summary>
    /// Pestaña General del detalle de una tarea: sus datos de lugar, fecha y contacto.
    /// </summary>
    public class Tareas_detalles_general : Fragment
    {
        readonly int numeroTarea;

        public Tareas_detalles_general(int numeroTarea)
        {
            this.numeroTarea = numeroTarea;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.Tareas_detalles_general, container, false);
            // The task is read again each time the view is created, so the tab reflects the stored
            // data at that moment. The constructor's number is the only link to which task is
            // shown.
            TAREA objTarea = new TAREA().GetTarea(numeroTarea);

            view.FindViewById<TextView>(Resource.Id.tipo).Text = ShUtils.GetTipoCargaDescarga(objTarea.TIPO);
            view.FindViewById<TextView>(Resource.Id.referencia).Text = objTarea.REFERENCIA;
            view.FindViewById<TextView>(Resource.Id.fecha).Text = objTarea.FECHAINI + " - " + objTarea.FECHAFIN;
            // The place spans three lines: the place name, the street address, then postcode, town
            // and province in brackets, e.g. "28001 Madrid (Madrid)". A null field becomes empty
            // text in the concatenation, leaving bare spaces or "()".
            view.FindViewById<TextView>(Resource.Id.lugar).Text = objTarea.LUGAR + "\n" + objTarea.DIRECCION + "\n" + objTarea.CODPOSTAL + " " + objTarea.POBLACION + " (" + objTarea.PROVINCIA + ")";
            view.FindViewById<TextView>(Resource.Id.contacto).Text = objTarea.CONTACTO;
            view.FindViewById<TextView>(Resource.Id.Detalle).Text = objTarea.DETALLE;
            return view;
        }
    }
}
