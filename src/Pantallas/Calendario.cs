/*
 * Wraps the platform date picker in a dialog fragment that starts on a date passed in its
 * arguments and reports the chosen date twice: first through the Dismissed event as short date
 * text, then to the callback given to NewInstance.
 */
using System;
using Android.Widget;
using Android.App;
using Android.OS;
using Debug = System.Diagnostics.Debug;

using MelmeVel.Clases;
using Android.Views;

namespace MelmeVel.Pantallas
{

    public class Calendario : DialogFragment, DatePickerDialog.IOnDateSetListener
    {
        /// <summary>
        /// Defaults to an empty delegate so OnDateSet can call it even when the fragment was built
        /// without NewInstance.
        /// </summary>
        private Action<DateTime> _dateSelectedHandler = delegate { };



        #region Constructors
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);


        }
        #endregion

        public static Calendario NewInstance(Action<DateTime> onDateSelected)
        {
            var frag = new Calendario { _dateSelectedHandler = onDateSelected };
            return frag;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {


            // Arguments must hold a "fecha" string that Convert.ToDateTime can parse in the
            // current culture; NewInstance does not set Arguments, so the caller has to.
            var fechaEje = Arguments.GetString("fecha");


            // Only year, month and day are kept, dropping any time of day.
            var _currentDate = new DateTime(Convert.ToDateTime(fechaEje).Year,
                           Convert.ToDateTime(fechaEje).Month,
                           Convert.ToDateTime(fechaEje).Day);

            // The picker counts months from zero, so March (Month 3) is passed as 2.
            DatePickerDialog dialog = new DatePickerDialog(Activity, this, _currentDate.Year, _currentDate.Month - 1, _currentDate.Day);


            return dialog;



        }


        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // Adds one back to the zero-based month: a picked monthOfYear of 11 becomes December.
            var selectedDate = new DateTime(year, monthOfYear+1, dayOfMonth);
            // Dismissed fires first and only when it has subscribers; its value is
            // culture-formatted short date text.
            Dismissed?.Invoke(this, new DialogEventArgs {
               ValorRetorno = selectedDate.ToShortDateString() });

            _dateSelectedHandler(selectedDate);
        }

        public class DialogEventArgs : EventArgs
        {

            public string ValorRetorno { get; set; }
        }

        public event DialogEventHandler Dismissed;
        public delegate void DialogEventHandler(object sender, DialogEventArgs args);



    }

}
