/*
 * Shows a dialog for creating or editing one incident of a task. OnCreateView reads the task
 * number, the incident number and the new flag from Arguments. It fills two spinners from the
 * incident types and the incident classes and sets date and time to now. When the flag is not "S",
 * it loads the stored incident and copies its values into the fields and spinners. The two
 * ItemSelected handlers keep the chosen positions and codes in fields, which Accept hands with the
 * typed texts to Negocios.IncidenciasCrearOModificar before raising Dismissed and closing.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using MelmeVel.Clases;
using MelmeVel.Modelo.Salida;
using System;
using System.Collections.Generic;

namespace MelmeVel.Pantallas {

    public class Incidencias_Detalle : DialogFragment
    {
        public class DialogEventArgs : EventArgs
        {
            public string ValorRetorno { get; set; }
        }

        public delegate void DialogEventHandler(object sender, DialogEventArgs args);
        public event DialogEventHandler Dismissed;

        EditText TxtFecha;
        EditText TxtHora;
        EditText TxtImporte;
        EditText TxtObservaciones;
        Spinner spinner1Clase, spinner2Tipo;

        /// <summary>
        /// Filled in OnCreateView and used as the data of spinner2Tipo's adapter, so a spinner
        /// position indexes this list directly, both in spinner2Tipo_ItemSelected and in
        /// CargarIndiceCodIncidencia.
        /// </summary>
        List<TipoIncidencia> ListaTiposIncidencias = new List<TipoIncidencia>();
        /// <summary>
        /// Same role for spinner1Clase: position i of that spinner is entry i of this list.
        /// </summary>
        List<TipoClasesIncidencias> ListaAsociadasA = new List<TipoClasesIncidencias>();
        /// <summary>
        /// An empty instance for a new incident. In edit mode it is replaced by the stored record,
        /// and Accept passes whichever object is held here.
        /// </summary>
        Incidencias objIncidencia = new Incidencias();

        /// <summary>
        /// Stays -1 until spinner2Tipo reports a selection. With an empty type list the spinner has
        /// no items and no selection is reported, so Accept shows the message instead of saving.
        /// </summary>
        int CodigoSeleccionadoTipo = -1;
        int CodigoSeleccionadoClase = -1;
        /// <summary>
        /// Positions of the last selection reported by each spinner, -1 before any. Accept passes
        /// IndiceSeleccionadoClase, the position, not the class code.
        /// </summary>
        int IndiceSeleccionadoTipo = -1;
        int IndiceSeleccionadoClase = -1;


        /// <summary>
        /// All three are overwritten from Arguments in OnCreateView. NuevoSN "S" means create; any
        /// other value means edit and requires NumeroIncidencia to be numeric.
        /// </summary>
        string NumeroTarea = "";
        string NumeroIncidencia = "";
        string NuevoSN = "S";

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);


        }

        //Apartado obligatorio que enlaza con la pantalla 
        
        #region "Carga"

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the DialogFragment places the returned view in its
            // dialog itself.
            View view = inflater.Inflate(Resource.Layout.Incidencias_Detalle, container, false);

            //Recupero las varibles que me vienen por parámetros:
            NumeroTarea = Arguments.GetString("CodigoTarea");
            NumeroIncidencia = Arguments.GetString("CodigoIncidencia");
            NuevoSN = Arguments.GetString("Nuevo");


            TipoIncidencia objTipoIncidencia = new TipoIncidencia();
            // The type list must be loaded before the adapter below is built from it.
            ListaTiposIncidencias = objTipoIncidencia.GetAllSincrono();

            //Cargo los controles:
            TxtFecha = view.FindViewById<EditText>(Resource.Id.DetalleIncidenciaTxtFEcha);
            TxtHora = view.FindViewById<EditText>(Resource.Id.DetalleIncidenciaTxtHora);
            TxtImporte = view.FindViewById<EditText>(Resource.Id.DetalleIncidenciaTxtImporte);
            TxtObservaciones = view.FindViewById<EditText>(Resource.Id.DetalleIncidenciaTxtObservaciones);
            spinner1Clase = view.FindViewById<Spinner>(Resource.Id.DetalleIncidenciasSpinnerAsociadasA);
            spinner2Tipo = view.FindViewById<Spinner>(Resource.Id.DetalleIncidenciasSpinnerTiposIncidenciasa);



            ListaAsociadasA = ShUtils.CargarClasesIncidencias();
            var adaptador = new ArrayAdapter<TipoIncidencia>(view.Context, Android.Resource.Layout.SimpleSpinnerDropDownItem, ListaTiposIncidencias.ToArray());
            var adaptador2 = new ArrayAdapter<TipoClasesIncidencias>(view.Context, Android.Resource.Layout.SimpleSpinnerDropDownItem, ListaAsociadasA.ToArray());
            // The adapters take array copies of the lists, so later changes to the lists do not
            // reach the spinners.
            spinner1Clase.Adapter = adaptador2;
            spinner2Tipo.Adapter = adaptador;

            //Cargo las fechas con el  día de hoy:
            TxtFecha.Text = DateTime.Now.ToShortDateString();
            // Defaults for a new incident; edit mode overwrites both from the stored FECHA.
            TxtHora.Text = DateTime.Now.ToShortTimeString();


            //Asigno los métodos de selección de los Spinner (combos)
            spinner1Clase.ItemSelected += spinner1Clase_ItemSelected;
            // The handlers are attached before edit mode restores the selections further down, so
            // the restored positions also reach the fields Accept reads.
            spinner2Tipo.ItemSelected += spinner2Tipo_ItemSelected;

            //Abrir selector de fecha (Calendario)
            TxtFecha.Click += delegate
            {
                // The current text is passed as "fecha" so the calendar can open on it.
                Bundle args = new Bundle();
                args.PutString("fecha", TxtFecha.Text);
                var transaction = FragmentManager.BeginTransaction();
                Calendario fechaCalendario = new Calendario();
                fechaCalendario.Arguments = args;
                fechaCalendario.SetStyle(DialogFragmentStyle.NoTitle, 0);
                fechaCalendario.Show(transaction, "cierre");
                // The fresh picker gets exactly one handler, which replaces the field text with
                // whatever string the picker returns.
                ShUtils.ClearEventInvocations(fechaCalendario, "Dismissed");

                // The day has been set
                fechaCalendario.Dismissed += delegate (object s, Calendario.DialogEventArgs x)
                {
                    TxtFecha.Text = x.ValorRetorno;
                };
            };

            // Same pattern for the time, without arguments; the returned string replaces TxtHora.
            TxtHora.Click += delegate
            {
                var transaction = FragmentManager.BeginTransaction();
                //Seleccion de tiempo
                SeleccionTiempo selectionTiempo = new SeleccionTiempo();
                selectionTiempo.SetStyle(DialogFragmentStyle.NoTitle, 0);
                selectionTiempo.Show(transaction, "cierre");
                ShUtils.ClearEventInvocations(selectionTiempo, "Dismissed");

                selectionTiempo.Dismissed += delegate (object s, SeleccionTiempo.DialogEventArgs x)
                {
                    TxtHora.Text = x.ValorRetorno;
                };
            };


            //Botón Aceptar
            view.FindViewById<Button>(Resource.Id.Servicio_Izquierda).Click += delegate
            {
                // A type code of 0 or more means a type has been selected.
                if (CodigoSeleccionadoTipo >= 0) //Compruebo que no está vacío.
                {
                    // Date, time and amount are passed as the typed strings. NumeroTarea must be
                    // numeric, or Convert.ToInt32 throws before anything is saved.
                    Clases.Negocios.IncidenciasCrearOModificar(objIncidencia, NuevoSN, NumeroIncidencia,
                        Convert.ToInt32(NumeroTarea), TxtObservaciones.Text, CodigoSeleccionadoTipo, IndiceSeleccionadoClase,
                        TxtFecha.Text, TxtHora.Text, TxtImporte.Text);
                }
                else
                {
                    ShUtils.MostrarMensaje(Activity, "Información", "No existen conceptos de incidencias. Por favor, actualice los conceptos desde el Panel de Envíos", ToastLength.Long);
                }

                // Dismissed is raised with null arguments, even when nothing was saved. With no
                // handler attached, Accept only closes the dialog.
                Dismissed?.Invoke(null, null);
                Dismiss();
            };

            // Cancel closes without raising Dismissed, so a listener such as Incidencias_Lista
            // does not reload.
            view.FindViewById<Button>(Resource.Id.Servicio_Derecha).Click += delegate
            {
                Dismiss();
            };




            if (NuevoSN == "S")
            {
                Dialog.SetTitle("Nueva incidencia");
            }
            else
            {
                //Modo edición:
                Dialog.SetTitle("Editar Incidencia: <" + NumeroIncidencia + ">");

                // Replacing objIncidencia here makes Accept work on this stored record instead of
                // the empty instance.
                objIncidencia = objIncidencia.GetINCIDENCIA(Convert.ToInt32(NumeroIncidencia));

                // FECHA carries both parts: its date goes to TxtFecha and its time to TxtHora.
                TxtFecha.Text = Convert.ToDateTime(objIncidencia.FECHA).ToShortDateString();
                TxtHora.Text = Convert.ToDateTime(objIncidencia.FECHA).ToShortTimeString();
                TxtImporte.Text = Convert.ToString(objIncidencia.IMPORTE);
                TxtObservaciones.Text = objIncidencia.DESCRIPCION;
                // A failure restoring either spinner is logged with the stored value and leaves
                // that spinner's selection as it was, so the rest of the dialog still opens.
                try
                {
                    // The Id of the class found for ASOCIADAA is used directly as the spinner
                    // position.
                    spinner1Clase.SetSelection(ShUtils.CargaClaseIncidencia(objIncidencia.ASOCIADAA).Id);
                }
                catch (Exception ex)
                {
                    ShUtils.GenerarError(ex, 1, objIncidencia.ASOCIADAA.ToString());
                }

                try
                {
                    // Position of CODINDICENCIA within ListaTiposIncidencias, which is also the
                    // adapter order.
                    spinner2Tipo.SetSelection(ShUtils.CargarIndiceCodIncidencia(objIncidencia.CODINDICENCIA, ListaTiposIncidencias));
                    spinner2Tipo.SetSelection(ShUtils.CargarIndiceCodIncidencia(objIncidencia.CODINDICENCIA, ListaTiposIncidencias));
                }
                catch (Exception ex)
                {
                    ShUtils.GenerarError(ex, 1, objIncidencia.CODINDICENCIA.ToString());
                }
            }



            return view;
        }

        /// <summary>
        /// Both getters read the text fields, so they work only after OnCreateView has run.
        /// </summary>
        public string GetFecha()
        {
            return this.TxtFecha.Text;
        }

        public string GetHora()
        {
            return this.TxtHora.Text;
        }

        /// <summary>
        /// Sets the untitled style and the given Arguments. The bundle needs the "CodigoTarea",
        /// "CodigoIncidencia" and "Nuevo" keys that OnCreateView reads.
        /// </summary>
        public static Incidencias_Detalle NewInstance(Bundle bundle)
        {
            Incidencias_Detalle fragment = new Incidencias_Detalle();
            fragment.SetStyle(DialogFragmentStyle.NoTitle, 0);
            fragment.Arguments = bundle;
            return fragment;
        }


        #endregion

        #region METODOS

        /// <summary>
        /// 1º Método de acceso para controlar la selección del combobox de Asociadas a).
        /// </summary>      
        private void spinner1Clase_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // The position is stored before the lookup. When the lookup throws, the index
                // holds the new position while the code keeps its previous value.
                IndiceSeleccionadoClase = e.Position;
                CodigoSeleccionadoClase = ListaAsociadasA[IndiceSeleccionadoClase].Id;
            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, 1, "spinner1Clase_ItemSelected " + e.Position.ToString());
            }
        }

        /// <summary>
        /// 2º Método de acceso para controlar la selección del combobox de tipos de incidencia.
        /// </summary>
        private void spinner2Tipo_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                IndiceSeleccionadoTipo = e.Position;
                // Same order as the class handler; the type code comes from the entry's id.
                CodigoSeleccionadoTipo = ListaTiposIncidencias[IndiceSeleccionadoTipo].id;
            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, 1, "spinner2Tipo_ItemSelected " + e.Position.ToString());
            }
        }





        #endregion




    }
}
