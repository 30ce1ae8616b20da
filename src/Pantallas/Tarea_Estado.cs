/*
 * Shows a dialog for starting or finishing one task, identified by the NUMEROTAREA argument.
 * OnCreateView loads the task, fills the date and time fields, and sets a switch: on for start,
 * off for finish. The fields open Calendario and SeleccionTiempo pickers, which write their chosen
 * values back. Accepting joins date and time, calls Negocios.TareasIniciarFinalizar with the
 * matching action and state, raises Dismissed with "OK" and closes; cancelling only closes.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using MelmeVel.Clases;
using MelmeVel.Modelo;
using MelmeVel.Modelo.Salida;
using Newtonsoft.Json;

namespace MelmeVel.Pantallas
{
    public class Tarea_Estado : DialogFragment
    {
        /// <summary>
        /// Set in OnCreateView and read by GetFecha, GetHora and the accept handler.
        /// </summary>
        EditText TxtFecha, TxtHora;
        int NumeroTarea;
        public event DialogEventHandler Dismissed;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            TAREA objTarea = new TAREA();

            View view = inflater.Inflate(Resource.Layout.fragment_PoitingIniciarFinalizar, container, false);
            Switch chswitch1 = view.FindViewById<Switch>(Resource.Id.switch1);

            TxtFecha = view.FindViewById<EditText>(Resource.Id.TxtFecha);
            TxtHora = view.FindViewById<EditText>(Resource.Id.TxtHora);
            // The argument must hold an integer as text; Convert.ToInt32 throws on other text and
            // yields 0 for a missing key.
            NumeroTarea = Convert.ToInt32(Arguments.GetString("NUMEROTAREA"));
            objTarea = objTarea.GetTarea(NumeroTarea);
            // For an unfinished task (FINALIZADO "N"), the dialog shows the recorded time, or the
            // current time when none is recorded, and presets the switch to start. Any other value
            // shows the recorded time with the switch set to finish.
            if (objTarea.FINALIZADO == "N")
            {
                if (objTarea.FECHAREAL == "")
                {
                    TxtFecha.Text = DateTime.Now.ToShortDateString();
                    TxtHora.Text = DateTime.Now.ToShortTimeString();
                }
                else
                {
                    // FECHAREAL is parsed with the current culture, so it must be stored in a
                    // format that culture accepts.
                    TxtFecha.Text = Convert.ToDateTime(objTarea.FECHAREAL).ToShortDateString();
                    TxtHora.Text = Convert.ToDateTime(objTarea.FECHAREAL).ToShortTimeString();
                }

                chswitch1.Checked = true;
            }
            else
            {
                TxtFecha.Text = Convert.ToDateTime(objTarea.FECHAREAL).ToShortDateString();
                TxtHora.Text = Convert.ToDateTime(objTarea.FECHAREAL).ToShortTimeString();
                chswitch1.Checked = false;
            }

            TxtFecha.Click += delegate
            {
                var argumentos = new Bundle();
                argumentos.PutString("fecha", TxtFecha.Text);
                FragmentTransaction fragmentTransaction = FragmentManager.BeginTransaction();
                Calendario calendario = new Calendario() { Arguments = argumentos };
                calendario.SetStyle(DialogFragmentStyle.NoTitle, 0);
                calendario.Show(fragmentTransaction, "cierre");
                ShUtils.ClearEventInvocations(calendario, "Dismissed");
                calendario.Dismissed += delegate (object sender, Calendario.DialogEventArgs args)
                {
                    // The picker's returned text replaces the field and is later parsed together
                    // with the time.
                    TxtFecha.Text = args.ValorRetorno;
                };

            };

            TxtHora.Click += delegate
            {
                FragmentTransaction fragmentTransaction = FragmentManager.BeginTransaction();
                SeleccionTiempo seleccionTiempo = new SeleccionTiempo();
                seleccionTiempo.SetStyle(DialogFragmentStyle.NoTitle, 0);
                seleccionTiempo.Show(fragmentTransaction, "cierre");
                ShUtils.ClearEventInvocations(seleccionTiempo, "Dismissed");
                seleccionTiempo.Dismissed += delegate (object sender, SeleccionTiempo.DialogEventArgs args)
                {
                    TxtHora.Text = args.ValorRetorno;
                };

            };

            Button btnAceptar = view.FindViewById<Button>(Resource.Id.buttonUPdate);
            btnAceptar.Click += delegate
            {
                if (chswitch1.Checked)
                {
                    // Date and time are joined with a space and parsed by Convert.ToDateTime in
                    // the current culture, matching the short date and time formats used to fill
                    // the fields. Text the culture cannot parse throws here.
                    Clases.Negocios.TareasIniciarFinalizar(objTarea, NumeroTarea, Convert.ToDateTime(TxtFecha.Text + " " + TxtHora.Text), ShUtils.AccionTarea.IniciarTarea, ShUtils.EstadoTarea.LlegadaAZona);
                }
                else
                {
                    Clases.Negocios.TareasIniciarFinalizar(objTarea, NumeroTarea, Convert.ToDateTime(TxtFecha.Text + " " + TxtHora.Text), ShUtils.AccionTarea.FinalizarTarea, ShUtils.EstadoTarea.SalidaDeZona);
                }



                // The subscriber receives "OK" before the dialog is dismissed; cancelling raises
                // nothing.
                Dismissed(this, new DialogEventArgs() { ValorRetorno = "OK" });
                Dismiss();
            };

            Button btnCancelar = view.FindViewById<Button>(Resource.Id.buttoncancel);
            btnCancelar.Click += delegate 
            {
                Dismiss();
            };




            return view;
        }



        /// <summary>
        /// Only valid after OnCreateView has assigned the field.
        /// </summary>
        public string GetFecha()
        {
            return TxtFecha.Text;
        }

        public string GetHora()
        {
            return TxtHora.Text;
        }

        /// <summary>
        /// The bundle must carry NUMEROTAREA, which OnCreateView reads.
        /// </summary>
        public static Tarea_Estado NewInstance(Bundle bundle)
        {
            Tarea_Estado fragment = new Tarea_Estado { Arguments = bundle };
            return fragment;
        }

        public class DialogEventArgs : EventArgs
        {
            public string ValorRetorno { get; set; }
        }

        public delegate void DialogEventHandler(object sender, Tarea_Estado.DialogEventArgs args);
    }
}
