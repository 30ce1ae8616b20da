/*
 * Shows a dialog for confirming one task state change. It is pre-filled with the current date and
 * time and the previous km, and it opens its own date and time pickers. Accept loads the task
 * named in the arguments and passes the km, date and time to TAREA.ValidarEstadoTarea. Any message
 * keeps the dialog open, and only a clean validation raises Dismissed with "OK" before the dialog
 * closes. Cancel closes without raising Dismissed, so a caller's handler runs only after a
 * successful accept.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using MelmeVel.Clases;
using MelmeVel.Modelo.Entrada;
using MelmeVel.Modelo.Salida;
using System.Collections.Generic;

namespace MelmeVel.Pantallas
{
    /// <summary>
    /// Dialog for one state change of a task (arrival, start, finish, departure) with date, time
    /// and km. Arguments: "TITULO", "NUMEROTAREA", "KMANTERIOR" and "OCULTARKM" ("S" hides the km).
    /// The caller reads the values through GetFecha, GetHora and GetKm when Dismissed fires.
    /// </summary>
    public class Tareas_EstadoMultiple : DialogFragment
    {
        public class DialogEventArgs : EventArgs
        {
            public string ValorRetorno { get; set; }
        }

        public delegate void DialogEventHandler(object sender, DialogEventArgs args);
        /// <summary>
        /// Raised only by Accept, just before Dismiss, so subscribers can still read the text
        /// fields through the getters.
        /// </summary>
        public event DialogEventHandler Dismissed;

        /// <summary>
        /// Assigned in OnCreateView, so the getters cannot be used before the view has been
        /// created.
        /// </summary>
        EditText TxtFecha, TxtHora, TxtKm;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.Tarea_EstadoMultiple, container, false);

            view.FindViewById<TextView>(Resource.Id.txtTitulo).Text = Arguments.GetString("TITULO");
            TxtFecha = view.FindViewById<EditText>(Resource.Id.TxtFecha);
            TxtHora = view.FindViewById<EditText>(Resource.Id.TxtHora);
            TxtKm = view.FindViewById<EditText>(Resource.Id.Txtkm);
            // Both texts use the current culture's short formats, and the same texts are passed to
            // ValidarEstadoTarea on accept.
            TxtFecha.Text = DateTime.Now.ToShortDateString();
            TxtHora.Text = DateTime.Now.ToShortTimeString();
            TxtKm.Text = Arguments.GetString("KMANTERIOR");
            // Any value other than "S" keeps the field visible. A hidden field still holds the
            // KMANTERIOR text, which GetKm then returns.
            if (Arguments.GetString("OCULTARKM") == "S")
                TxtKm.Visibility = ViewStates.Gone;

            TxtFecha.Click += delegate
            {
                Bundle args = new Bundle();
                // The current text is passed to the calendar, so it opens on the date already
                // shown.
                args.PutString("fecha", TxtFecha.Text);
                Calendario fechaCalendario = new Calendario { Arguments = args };
                fechaCalendario.SetStyle(DialogFragmentStyle.NoTitle, 0);
                fechaCalendario.Show(FragmentManager.BeginTransaction(), "cierre");
                // Subscribing after Show is enough, because the event fires only on a later user
                // action.
                fechaCalendario.Dismissed += delegate (object s, Calendario.DialogEventArgs x)
                {
                    TxtFecha.Text = x.ValorRetorno;
                };
            };

            TxtHora.Click += delegate
            {
                SeleccionTiempo selectionTiempo = new SeleccionTiempo();
                selectionTiempo.Show(FragmentManager.BeginTransaction(), "cierre");
                selectionTiempo.Dismissed += delegate (object s, SeleccionTiempo.DialogEventArgs x)
                {
                    TxtHora.Text = x.ValorRetorno;
                };
            };

            view.FindViewById<Button>(Resource.Id.btAceptar).Click += delegate
            {
                // NUMEROTAREA arrives as a string; a non-numeric value makes Convert.ToInt32 throw
                // inside the click handler.
                TAREA objTarea = new TAREA().GetTarea(Convert.ToInt32(Arguments.GetString("NUMEROTAREA")));
                List<Mensajes> mensajes = objTarea.ValidarEstadoTarea(objTarea, GetKm(), TxtFecha.Text, TxtHora.Text);
                // Any validation message blocks the close, and the user can correct the fields and
                // press Accept again.
                if (mensajes.Count > 0)
                {
                    ShUtils.MostrarMensaje(Activity, "Validaciones", mensajes, ToastLength.Long);
                    return;
                }
                Dismissed?.Invoke(this, new DialogEventArgs { ValorRetorno = "OK" });
                Dismiss();
            };

            view.FindViewById<Button>(Resource.Id.btCancelar).Click += delegate
            {
                Dismiss();
            };

            return view;
        }

        public string GetFecha()
        {
            return TxtFecha.Text;
        }

        public string GetHora()
        {
            return TxtHora.Text;
        }

        public string GetKm()
        {
            // Blank or whitespace text becomes "0", so callers that convert it to an integer get 0
            // instead of an error.
            return string.IsNullOrWhiteSpace(TxtKm.Text) ? "0" : TxtKm.Text;
        }
    }
}
