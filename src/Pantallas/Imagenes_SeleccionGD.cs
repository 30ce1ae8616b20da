/*
 * Shows a dialog whose spinner lists the current company's TipoGd entries and reports the chosen
 * entry's CODIGO to Dismissed subscribers. OnCreateView loads the list, binds it to the spinner
 * and preselects the last entry. It then attaches spinner_ItemSelected, which keeps
 * IndiceSeleccionado in step with the spinner. Save raises Dismissed with that value and then
 * closes; Cancel closes without raising it.
 */
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace MelmeVel.Pantallas
{
    public class Imagenes_SeleccionGD: DialogFragment
    {

        private List<Modelo.Salida.TipoGd> listaElementos = new List<Modelo.Salida.TipoGd>();

        private Spinner spinner;
        private EditText txtObservaciones;
        private string texto = "";
        /// <summary>
        /// Holds a CODIGO as text, not a spinner position. It stays "-1" until an ItemSelected
        /// event arrives, and Save reports "-1" in that case.
        /// </summary>
        private string IndiceSeleccionado = "-1";

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public event DialogEventHandler Dismissed;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            View view = inflater.Inflate(Resource.Layout.SeleccionGD, container, false);
            Button btnSaveAndClose = view.FindViewById<Button>(Resource.Id.buttonSaveAndClose);
            Button btnCancel = view.FindViewById<Button>(Resource.Id.buttonCancel);
            spinner = view.FindViewById<Spinner>(Resource.Id.spinnerTiposGd);
            txtObservaciones = view.FindViewById<EditText>(Resource.Id.txtObservaciones);
            try
            {                
                Dialog.SetTitle("Seleccione carpeta GD");
                Modelo.Salida.TipoGd objTiposGd = new Modelo.Salida.TipoGd();

                // Loads synchronously on the UI thread; if the load throws, the list stays empty
                // and the error is logged.
                listaElementos = objTiposGd.GetAllSincrono(ShUtils.GetEmpresaActual("OnCreateView"));

                // The adapter is built from an array of listaElementos in the same order, so a
                // spinner position indexes listaElementos directly in spinner_ItemSelected.
                var adapter = new ArrayAdapter<Modelo.Salida.TipoGd>(view.Context,Android.Resource.Layout.SimpleSpinnerItem, listaElementos.ToArray());

                spinner.Adapter = adapter;



                if (listaElementos.Count > 0)
                {
                    // Preselects the last entry: with 3 entries, position 2. An empty list leaves
                    // the spinner without a selection.
                    spinner.SetSelection(listaElementos.Count - 1);
                }

                // The handler is attached only after the adapter and preselection are set up, so
                // every event it receives refers to an entry of the loaded list.
                spinner.ItemSelected += spinner_ItemSelected;

            }
            catch (System.Exception ex1)
            {

                texto += ex1.Message;
                ShUtils.GenerarError(ex1, 1, "Imagenes_SeleccionGD");
            }


            btnSaveAndClose.Click += delegate            {
                // Dismissed is raised before Dismiss(), so subscribers run while the dialog is
                // still attached.
                Dismissed(this, new DialogEventArgs { ValorRetorno = IndiceSeleccionado});

                                  
                
                    Dismiss();

            };

            // Cancel raises no Dismissed, so subscribers only hear of confirmed choices.
            btnCancel.Click += delegate
				{                
                    Dismiss();
                };

            
            return view;
        }

        void spinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            IndiceSeleccionado = (listaElementos[e.Position].CODIGO).ToString();
        }

        public class DialogEventArgs : System.EventArgs
        {
            public string ValorRetorno { get; set; }
        }

        public delegate void DialogEventHandler(object sender, DialogEventArgs args);
    }
}
