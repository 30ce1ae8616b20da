/*
 * Shows a time picker dialog. On Save it hands the chosen time as text to Dismissed subscribers
 * and then closes; Cancel closes without raising the event.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace MelmeVel.Pantallas
{
	public class SeleccionTiempo: DialogFragment
	{

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public event DialogEventHandler Dismissed;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            View view = inflater.Inflate(Resource.Layout.SeleccionTiempo, container, false);
            Button btnSaveAndClose = view.FindViewById<Button>(Resource.Id.buttonSaveAndClose);
            Button btnCancel = view.FindViewById<Button>(Resource.Id.buttonCancel);
           

            btnSaveAndClose.Click += delegate            {

                // The picker is looked up at click time in the inflated view, so it reads the
                // values shown at that moment.
                TimePicker timepicker = view.FindViewById<TimePicker>(Resource.Id.timePicker);
                DialogEventArgs args = new DialogEventArgs();

                // Hour and minute are joined without zero padding, so 9 hours and 5 minutes give
                // "9:5".
                args.ValorRetorno =  timepicker.CurrentHour + ":" + timepicker.CurrentMinute;

                                
         
                // Raised before Dismiss(), so subscribers run while the dialog is still shown.
                Dismissed(this, args);
            
                   Dismiss();
            };

            btnCancel.Click += delegate
				{                
                    Dismiss();
                };

            
            return view;
        }

        public class DialogEventArgs : System.EventArgs
        {
            public string ValorRetorno { get; set; }
        }

        public delegate void DialogEventHandler(object sender, DialogEventArgs args);


    }
}
