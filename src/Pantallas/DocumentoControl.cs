/*
 * Shows a control document for one service and task, passed in as intent strings, and prints it in
 * two ways. OnCreate loads the print entity into documento, builds a plain-text copy of it in
 * _Datos and shows that copy on screen. The text button sends _Datos over Bluetooth to the paired
 * device named in the printer box, which the spinner of paired-device names fills. The other
 * button merges the entity into an HTML asset and loads the result in a WebView whose client gets
 * this activity, and the public CreatePdf hands a document adapter to the system print service.
 * ObtenerDispositivosBluetooth also sets the text button's label and enabled state, so it runs on
 * the UI thread during OnCreate.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using System;
using Android.Bluetooth;
using Java.Util;
using Java.IO;
using System.Collections.Generic;
using Plugin.Media;
using static MelmeVel.Clases.Negocios;
using System.Text;
using Android.Webkit;
using Android.Print;
using System.Threading;

namespace MelmeVel.Pantallas
{
    [Activity(Label = "Documento De Control")]
    public class DocumentoControl : Activity
    {
        /// <summary>
        /// Loaded once in OnCreate and read again by BtnImprimir_Click for the HTML merge; it stays
        /// null if loading throws.
        /// </summary>
        private Modelo.Impresion.DocumentoControl documento;
        /// <summary>
        /// Text sent to the printer and shown in the data label. If OnCreate fails before it is
        /// created, BtnImprimirTxt_Click fills it with a two-line test text instead.
        /// </summary>
        private StringBuilder _Datos;
        /// <summary>
        /// Both codes stay -1 only if OnCreate throws before reading them; a missing extra becomes
        /// 0.
        /// </summary>
        private int CodigoTarea = -1;
        private int CodigoServicio = -1;
        public WebView mWebView;
        private EditText txtNombreImpresora;
        private Button btnImprimirTxt;
        private Spinner spinnerImpresora;
        /// <summary>
        /// Paired-device names in the order given to the spinner adapter, so a spinner position
        /// indexes this array directly.
        /// </summary>
        private string[] _ListaDispositivos;
        #region Métodos

        /// <summary>
        /// Everything runs inside one try whose catch logs the exception and shows its message, so
        /// a failure at any step leaves the screen half built. If the failure happens before
        /// CargarSpinner, the printer list stays empty.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                ShUtils.QuitarBarraTitulo(this);

                // Create your application here
                SetContentView(Resource.Layout.DocControl);
                ShUtils.ConfiguraTitulo(this, "Documento de Control");

                // GetStringExtra gives null for a missing extra and Convert.ToInt32 turns null
                // into 0, while non-numeric text throws FormatException into the catch below.
                CodigoTarea = Convert.ToInt32(Intent.GetStringExtra("CodigoTarea"));

                CodigoServicio = Convert.ToInt32(Intent.GetStringExtra("CodigoServicio"));

                var lblCodigoServicio = FindViewById<TextView>(Resource.Id.DocControl_lblCodigoServicio);

                var btnImprimir = FindViewById<Button>(Resource.Id.btnImprimir);

                btnImprimirTxt = FindViewById<Button>(Resource.Id.btnImprimirTxt);

                var lblCodigoTarea = FindViewById<TextView>(Resource.Id.DocControl_lblCodigoTarea);

                var lblDatos = FindViewById<TextView>(Resource.Id.DocControl_lblDatos);

                txtNombreImpresora = FindViewById<EditText>(Resource.Id.txtNombreImpresoraPdf);

                spinnerImpresora = FindViewById<Spinner>(Resource.Id.SpinnerImpresora);

                lblCodigoServicio.Text = CodigoServicio.ToString();

                lblCodigoTarea.Text = CodigoTarea.ToString();

                // Handlers are attached before the entity is loaded, so both buttons stay wired
                // even if the loading below throws.
                btnImprimirTxt.Click += BtnImprimirTxt_Click;

                btnImprimir.Click += BtnImprimir_Click;

                documento = ShUtils.CargarEntidadImpresionForzandoFecha(CodigoServicio, CodigoTarea);

                _Datos = new StringBuilder();

                _Datos.AppendLine("");
                _Datos.AppendLine($"DOCUMENTO DE CONTROL: {documento.Numero}");
                _Datos.AppendLine("--------------------- -------");

                _Datos.AppendLine("Orden FOM 2861/2012");

                _Datos.AppendLine("");
                _Datos.AppendLine("TRANSPORTISTA EFECTIVO");
                _Datos.AppendLine("----------------------");
                // Only the carrier fields are trimmed; a null one prints empty.
                _Datos.AppendLine($"Nombre: {documento.NombreTransportista?.TrimEnd()}");
                _Datos.AppendLine($"Nif: {documento.NifTransportista}");
                _Datos.AppendLine($"Direccion: {documento.DireccionTransportista?.TrimEnd()}");
                _Datos.AppendLine($"Poblacion: {documento.PoblacionTransportista?.TrimEnd()}");

                _Datos.AppendLine("");
                _Datos.AppendLine("CARGADOR CONTRACTUAL");
                _Datos.AppendLine("--------------------");
                _Datos.AppendLine($"Nombre: {documento.NombreCargador}");
                _Datos.AppendLine($"Direccion: {documento.DireccionCargador}");
                _Datos.AppendLine($"Poblacion: {documento.PoblacionCargador}");
                _Datos.AppendLine($"Nif: {documento.NifCargador}");

                _Datos.AppendLine("");
                _Datos.AppendLine("DATOS MERCANCIA: VEHICULO");
                _Datos.AppendLine("---------------");
                _Datos.AppendLine($"Modelo: {documento.Modelo}");
                _Datos.AppendLine($"Chasis/Matricula: {documento.ChasisMatricula}");
                _Datos.AppendLine($"Kg: {documento.Kilos}");

                _Datos.AppendLine("");
                _Datos.AppendLine("DATOS TAREA");
                _Datos.AppendLine("-----------");
                // ToShortDateString follows the device culture, so the printed date format changes
                // with the phone's locale.
                _Datos.AppendLine($"Fecha: {documento.Fecha.ToShortDateString()}");
                _Datos.AppendLine($"Camion: {documento.MatriculaCamion}");
                _Datos.AppendLine($"Remolque: {documento.MatriculaRemolque}");
                _Datos.AppendLine($"Origen-Poblacion: {documento.OrigenPoblacion}");
                _Datos.AppendLine($"Origen-Provincia: {documento.OrigenProvincia}");
                _Datos.AppendLine($"Destino-Poblacion: {documento.DestinoPoblacion}");
                _Datos.AppendLine($"Destino-Provincia: {documento.DestinoProvincia}");
                _Datos.AppendLine("");

                // The label shows exactly the text the Bluetooth button sends.
                lblDatos.Text = _Datos.ToString();

                CargarSpinner();

                // This is attached after the adapter is set, but the spinner still reports its
                // first position after layout, so the printer box starts with the first paired
                // name when the list is not empty.
                spinnerImpresora.ItemSelected += SpinnerImpresora_ItemSelected;
            }
            catch (Exception e)
            {
                ShUtils.GenerarError(e, 1, "DocumentoControl");
                ShUtils.MostrarMensaje(this, "Documento de Control", e.Message, ToastLength.Long);
            }
        }

        private void SpinnerImpresora_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // With an empty list no item can be selected, so this handler never runs and the box
            // keeps whatever text it has.
            txtNombreImpresora.Text = _ListaDispositivos[e.Position];
        }

        private void CargarSpinner()
        {
            try
            {
                var context = this.ApplicationContext;
                // ObtenerDispositivosBluetooth catches its own exceptions and returns the names
                // gathered so far, so this catch covers building the adapter. On failure the error
                // message is shown in the printer box and the text button is disabled.
                _ListaDispositivos = ObtenerDispositivosBluetooth().ToArray();

                var adapter = new ArrayAdapter<string>(context, Android.Resource.Layout.SimpleSpinnerItem, _ListaDispositivos);
                spinnerImpresora.Adapter = adapter;
                spinnerImpresora.Activated = true;
            }
            catch (Exception ex)
            {
                btnImprimirTxt.Enabled = false;
                txtNombreImpresora.Text = ex.Message;
            }
        }

        private void BtnImprimirTxt_Click(object sender, EventArgs e)
        {
            if (_Datos == null)
            {
                _Datos = new StringBuilder();
                _Datos.AppendLine("Esto es una prueba Linea 1");
                _Datos.AppendLine("__________________________");
            }

            // The name is read here on the UI thread because the worker thread below must not
            // touch views. Whatever the box holds is used, so a typed name works as well as a
            // spinner pick.
            string impresora = txtNombreImpresora.Text;
            // Runs on a thread-pool thread so that connecting, writing and the one-second wait
            // keep the UI responsive; errors are only logged inside ImprimirBluetooth.
            System.Threading.Tasks.Task.Run(() => ImprimirBluetooth(impresora, _Datos));
        }
        /// <summary>
        /// Sends the text to the first paired device whose name exactly matches sDeviceName, over
        /// an RFCOMM socket using the standard Serial Port Profile UUID. Returns false when the
        /// adapter is off, unnamed, no device matches, or any step throws. It connects, writes and
        /// waits, so the print button runs it on a worker thread.
        /// </summary>
        private bool ImprimirBluetooth(string sDeviceName, StringBuilder lineasAimprimir)
        {
            try
            {
                UUID UUIDPrinter = UUID.FromString("00001101-0000-1000-8000-00805F9B34FB");
                try
                {
                    BluetoothAdapter mBluetoothAdapter = BluetoothAdapter.DefaultAdapter;


                    if (mBluetoothAdapter.State == State.Off) return false;

                    if (string.IsNullOrEmpty(mBluetoothAdapter.Name)) return false;

                    var pairedDevices = mBluetoothAdapter.BondedDevices;

                    if (pairedDevices != null)
                    {
                        Java.IO.BufferedReader objbr = null;
                        if (pairedDevices.Count >= 1)
                        {
                            foreach (BluetoothDevice dev in pairedDevices)
                            {
                                // This is an exact, case-sensitive name match. The first match
                                // returns from the loop whatever the outcome, so a later device
                                // with the same name is never tried.
                                if (dev.Name == sDeviceName)
                                {
                                    // Declared outside the try so that the finally block can reach
                                    // it.
                                    BluetoothSocket can = null;
                                    try
                                    {
                                        // A new socket is made for every print; nothing is kept
                                        // between clicks.
                                        can = dev.CreateRfcommSocketToServiceRecord(UUIDPrinter);
                                        if (!can.IsConnected)
                                        {
                                            can.Connect();

                                            objbr = new Java.IO.BufferedReader(new InputStreamReader(can.InputStream));

                                            // OutputStreamWriter without a charset uses the
                                            // platform default, UTF-8 on Android, so each accented
                                            // letter goes out as two bytes.
                                            BufferedWriter outBW = new BufferedWriter(new OutputStreamWriter(can.OutputStream));
                                            outBW.Write(lineasAimprimir.ToString());
                                            outBW.Flush();
                                            // Blocks the calling thread, a worker thread, for
                                            // one second after flushing, before the streams and
                                            // socket are closed. Closing right away could cut off
                                            // data still in transit.
                                            Thread.Sleep(1000);
                                            if (objbr != null) objbr.Ready();
                                            if (objbr != null) objbr.Skip(0);

                                            if (objbr != null) objbr.Close();

                                            outBW.Close();
                                            can.Close();
                                            return true;
                                        }
                                        // Reached only when the socket was already connected and
                                        // nothing was written.
                                        return can.IsConnected;
                                    }
                                    catch (System.Exception ex)
                                    {
                                        ShUtils.GenerarError(ex, 1, "NombreDispositivosBluetooth ex3");
                                        return false;
                                    }
                                    finally
                                    {
                                        // Closing the socket also closes its streams, after a
                                        // failed connect or write too.
                                        can?.Close();
                                    }
                                }
                            }
                        }

                    }

                    // No paired device carried the requested name.
                    return false;
                }
                catch (System.Exception ex)
                {
                    // Catches errors raised before or around the device loop. On a device without
                    // Bluetooth the default adapter is null, and reading its State throws into
                    // this catch.
                    ShUtils.GenerarError(ex, 1, "NombreDispositivosBluetooth ex2");
                }
            }
            catch (System.Exception ex)
            {
                ShUtils.GenerarError(ex, 1, "NombreDispositivosBluetooth e2");
            }
            // Reached after either outer catch has logged its exception.
            return false;

        }

        private void BtnImprimir_Click(object sender, EventArgs e)
        {
            // A new WebView is created on every click, and the client built with this activity
            // receives its page events.
            mWebView = new WebView(this);
            mWebView.SetWebViewClient(new MelmeVel.Modelo.Impresion.ImpresionDocumentoControlAdapter.MyWebViewClientDocumentoControl(this));
            string sHTMLTemplateString; /*HTMLTemplate principal*/
            // Reads the whole DocControl.htm template from the app's assets; the using block
            // closes the stream afterward.
            using (var streamIN = new System.IO.StreamReader(Assets.Open("DocControl.htm")))

                sHTMLTemplateString = streamIN.ReadToEnd();
            // CombinarArchivo fills the template from documento, and its result goes to LoadUrl
            // unchanged.
            var modeloSerializado = ShUtils.CombinarArchivo(sHTMLTemplateString, documento);
            mWebView.LoadUrl(modeloSerializado);
        }

        public void CreatePdf()
        {
            // PrintService here is the Context constant that names the system print service.
            PrintManager printManager = (PrintManager)GetSystemService(PrintService);

            // Null attributes let the system print dialog choose its defaults, while the adapter
            // built with this activity supplies the pages.
            printManager.Print("Documento Control ", new
                Modelo.Impresion.ImpresionDocumentoControlAdapter(this),
                                                          null);
        }
        //Recupera una lista con el nombre de los dispositivos bluetooth detectados
        public List<string> ObtenerDispositivosBluetooth()
        {
            //Lista de dispositivos
            List<String> listItems = new List<String>();
            // Each branch also sets the text button's label and enabled state, so this must run on
            // the UI thread after btnImprimirTxt is found. Failures are logged, and the returned
            // list holds whatever names were added before them.
            try
            {
                try
                {
                    BluetoothAdapter mBluetoothAdapter = BluetoothAdapter.DefaultAdapter;
                    // On a device without Bluetooth DefaultAdapter is null, and reading State
                    // throws into the catch that labels the button ex2.
                    if (mBluetoothAdapter.State == State.Off)
                    {
                        btnImprimirTxt.Text = "Bluetooth desactivado";
                        btnImprimirTxt.Enabled = false;
                        return listItems;
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(mBluetoothAdapter.Name))
                        {
                            btnImprimirTxt.Text = "Bluetooth no name";
                            btnImprimirTxt.Enabled = false;
                            return listItems;
                        }
                        else
                        {
                            var pairedDevices = mBluetoothAdapter.BondedDevices;
                            // A null or empty bonded set disables text printing.
                            if (pairedDevices != null && pairedDevices.Count >= 1)
                            {
                                foreach (var dev in pairedDevices)
                                {

                                    // Names keep the enumeration order of BondedDevices, and that
                                    // order becomes the spinner order.
                                    listItems.Add(dev.Name);
                                }
                                btnImprimirTxt.Text = "Impresión bluetooth";
                                btnImprimirTxt.Enabled = true;
                                return listItems;
                            }
                            else
                            {
                                btnImprimirTxt.Text = "Sin dispositivos bluetooth";
                                btnImprimirTxt.Enabled = false;
                                return listItems;
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    btnImprimirTxt.Enabled = false;
                    btnImprimirTxt.Text = "ex2";
                    ShUtils.GenerarError(ex, 1, "NombreDispositivosBluetooth ex2");
                }
            }
            catch (System.Exception ex)
            {
                btnImprimirTxt.Enabled = false;
                btnImprimirTxt.Text = "ex";
                ShUtils.GenerarError(ex, 1, "NombreDispositivosBluetooth ex");
            }
            return listItems;
        }
        #endregion
    }
}
