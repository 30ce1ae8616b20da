/*
 * Records the start or the finish of a service: its date, time and kilometres. OnCreateView reads
 * TITULO, NUMEROPEDIDO and INICIO from Arguments and loads the service. It prefills the fields
 * from the start values (KMINI, FECENG) when INICIO is "SI", or from the end values (KMFIN,
 * FECDES) when it is "NO". When ShUtils.ActivoMovildata is true and a vehicle id is known, the km
 * field is then replaced by the reading from ObtenerKilometros. Accept checks the entries with
 * ValidacionesCorrectas and, with no messages, starts the save on a background task, raises
 * Dismissed with "OK" and closes without waiting for the save.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using MelmeVel.Clases;
using MelmeVel.Modelo.Entrada;
using MelmeVel.Modelo.Salida;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MelmeVel.Pantallas {
    public class Servicios_IniciarFinalizar : DialogFragment
    {
        public class DialogEventArgs : EventArgs
        {
            public string ValorRetorno { get; set; }
        }

        public delegate void DialogEventHandler(object sender, DialogEventArgs args);
        public event DialogEventHandler Dismissed;

        EditText TxtFecha;
        EditText TxtHora;
        EditText TxtKm;
        Button btMovildataKm;

        /// <summary>
        /// Parsed from NUMEROPEDIDO and used only to load objServicio.
        /// </summary>
        int numeroPedido;
        /// <summary>
        /// "SI" means start and "NO" means finish. Any other value prefills nothing and passes
        /// validation unchecked, and Accept then saves it as a finish.
        /// </summary>
        string Inicio = "";
        /// <summary>
        /// Replaced by the service loaded in OnCreateView; Accept validates and saves against that
        /// loaded object.
        /// </summary>
        SERVICIO objServicio = new SERVICIO();

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }
        //Crea la instancia con los parámetros recibidos.
        public static Servicios_IniciarFinalizar NewInstance(Bundle bundle)
        {
            // Only sets the Arguments, so the caller must supply the TITULO, NUMEROPEDIDO and
            // INICIO keys.
            Servicios_IniciarFinalizar fragment = new Servicios_IniciarFinalizar();
            fragment.Arguments = bundle;
            return fragment;
        }



        //Apartado obligatorio que enlaza con la pantalla 
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.Servicios_IniciarFinalizar, container, false);

            TextView TituloFormulario = view.FindViewById<TextView>(Resource.Id.CabeceraTitulo);
            TextView MensajeError = view.FindViewById<TextView>(Resource.Id.MensajeError);
            Button BtMovildataKmIni = view.FindViewById<Button>(Resource.Id.BtMovildataKmIni);

            // Without these two views the method returns no view, and the dialog opens empty.
            if (TituloFormulario == null || MensajeError == null)
                return null;

            //Oculto el botón del Movildata
            BtMovildataKmIni.Visibility = ViewStates.Invisible;

            // The date starts at today's short date and the time at the current short time, both
            // in the current culture.
            TxtFecha = view.FindViewById<EditText>(Resource.Id.DetalleIncidenciaTxtFEcha);
            if (TxtFecha != null)
                TxtFecha.Text = DateTime.Now.ToShortDateString();

            TxtHora = view.FindViewById<EditText>(Resource.Id.DetalleIncidenciaTxtHora);
            if (TxtHora != null)
                TxtHora.Text = DateTime.Now.ToShortTimeString();

            TxtKm = view.FindViewById<EditText>(Resource.Id.CabeceraTxtKm);
            if (TxtKm != null)
                TxtKm.Text = "";


            string Titulo = this.Arguments.GetString("TITULO");
            TituloFormulario.Text = Titulo;

            // Step counter passed to GenerarError to show how far loading got. For example, a
            // failure inside GetServicio is logged with step 4, and a non-numeric NUMEROPEDIDO
            // with step 1.
            int PasoEnCurso = 0;




            try
            {
                PasoEnCurso = 1;
                string sNumeroPedido = this.Arguments.GetString("NUMEROPEDIDO");
                BtMovildataKmIni.Text = "Obtener km tacógrafo (" + ShUtils.GetIdWap()+")";
                // A missing NUMEROPEDIDO gives 0, since Convert.ToInt32 returns 0 for a null
                // string.
                numeroPedido = Convert.ToInt32(sNumeroPedido);

                PasoEnCurso = 2;


                PasoEnCurso = 3;
                Inicio = this.Arguments.GetString("INICIO");

                PasoEnCurso = 4;
                this.objServicio = objServicio.GetServicio(numeroPedido);

                PasoEnCurso = 5;

                // Start shows the stored start values and finish the stored end values. Any other
                // INICIO leaves the current date and time and an empty km.
                if (Inicio == "SI")
                {
                    TxtKm.Text = ShUtils.MostrarTexto(objServicio.KMINI);
                    TxtFecha.Text = ShUtils.MostrarFecha(objServicio.FECENG);
                    TxtHora.Text = ShUtils.MostrarHora(objServicio.FECENG);
                }
                if (Inicio == "NO")
                {
                    TxtKm.Text = ShUtils.MostrarTexto(objServicio.KMFIN);
                    TxtFecha.Text = ShUtils.MostrarFecha(objServicio.FECDES);
                    TxtHora.Text = ShUtils.MostrarHora(objServicio.FECDES);
                }
            }
            catch (Exception ex)
            {
                // The failure is logged with the step reached and shown in MensajeError; the
                // dialog stays open with whatever had been filled so far.
                ShUtils.GenerarError(ex, PasoEnCurso, "DatosServicio " + MensajeError.Text);
                MensajeError.Text = ex.Message;
            }


            TxtFecha.Click += delegate
            {
                Bundle args = new Bundle();
                args.PutString("fecha", TxtFecha.Text);
                var transaction = FragmentManager.BeginTransaction();
                Calendario fechaCalendario = new Calendario();
                fechaCalendario.Arguments = args;
                fechaCalendario.SetStyle(DialogFragmentStyle.NoTitle, 0);
                fechaCalendario.Show(transaction, "cierre");
                // One handler on the fresh calendar writes the chosen date string back into
                // TxtFecha.
                ShUtils.ClearEventInvocations(fechaCalendario, "Dismissed");

                // The day has been set
                fechaCalendario.Dismissed += delegate (object s, Calendario.DialogEventArgs x)
                {
                    TxtFecha.Text = x.ValorRetorno;
                };
            };

            TxtHora.Click += delegate
            {
                var transaction = FragmentManager.BeginTransaction();
                //Seleccion de tiempo
                SeleccionTiempo selectionTiempo = new SeleccionTiempo();
                selectionTiempo.Show(transaction, "cierre");
                // The time picker's result replaces TxtHora the same way.
                ShUtils.ClearEventInvocations(selectionTiempo, "Dismissed");

                selectionTiempo.Dismissed += delegate (object s, SeleccionTiempo.DialogEventArgs x)
                {
                    TxtHora.Text = x.ValorRetorno;
                };
            };



            var BtAceptar = view.FindViewById<Button>(Resource.Id.Servicio_Izquierda);
            var BtCancelar = view.FindViewById<Button>(Resource.Id.Servicio_Derecha);
            if (BtAceptar != null)
            {
                BtAceptar.Click += delegate
                    {
                        // An empty km counts as 0 both in validation and in the saved value.
                        if (TxtKm.Text =="")
                        {
                            TxtKm.Text = "0";
                        }
                        //Comprobar si cumple las condiciones de los km y el tiempo antes de hacer la petición:
                        List<Mensajes> mensajes = ValidacionesCorrectas(objServicio, Inicio, TxtKm.Text, TxtFecha.Text, TxtHora.Text);
                        // Any message means at least one check failed; the messages are shown and
                        // the dialog stays open.
                        if (mensajes.Count == 0)
                        {
                            // The save runs on a thread-pool task that is not awaited. Dismissed
                            // fires and the dialog closes before the save completes, and an
                            // exception inside the task is not seen here.
                            var task = Task.Run(() =>
                            {
                                if (Inicio == "SI") { 
                                    // Date and time are joined with a space and parsed in the
                                    // current culture, the same culture whose short formats filled
                                    // the fields. km must be an integer.
                                    Clases.Negocios.ServicioIniciarFinalizar(objServicio, objServicio.idServicio, Convert.ToDateTime(TxtFecha.Text + " " + TxtHora.Text), Convert.ToInt32(TxtKm.Text), ShUtils.AccionServicio.InicioServicio);
                                }
                                else
                                {
                                    Clases.Negocios.ServicioIniciarFinalizar(objServicio, objServicio.idServicio, Convert.ToDateTime(TxtFecha.Text + " " + TxtHora.Text), Convert.ToInt32(TxtKm.Text), ShUtils.AccionServicio.FinServicio);
                                }

                            });                      

                            // The caller's handler receives ValorRetorno "OK". Cancel, below,
                            // closes without this event.
                            Dismissed(this, new DialogEventArgs() { ValorRetorno = "OK" });

                            Dismiss();
                        }
                        else
                        {
                            ShUtils.MostrarMensaje(Activity, "Validaciones", mensajes, ToastLength.Long);
                        }
                    };
            }




            if (BtCancelar != null)
            {
                BtCancelar.Click += delegate
                    {
                        Dismiss();
                    };
            }


            // The vehicle id comes from the loaded service, else from ShUtils.GetIdWap, else is
            // empty; an empty id skips the odometer lookup.
            string Matricula = this.objServicio?.IDWAPVEHICULO ?? ShUtils.GetIdWap() ?? "";
            if (ShUtils.ActivoMovildata() && !string.IsNullOrWhiteSpace(Matricula))
            {
                try
                {
                    BtMovildataKmIni.Visibility = ViewStates.Invisible;
                    // This replaces the km prefilled from the service in both modes; an exception
                    // leaves "0".
                    TxtKm.Text = ObtenerKilometros(Matricula);
                }
                catch (Exception)
                {
                    TxtKm.Text = "0";
                }
            }

            return view;
        }


        /// <summary>
        /// Obtiene los kilómetros actuales del vehículo.
        /// </summary>
        /// <returns></returns>
        private string ObtenerKilometros(string matricula)
        {
            try
            {
                ShPeticionKmDravinix objMovildataKilometros = new ShPeticionKmDravinix();
                // Even when RecogidaOK is false, the user sees MensajeNoObtencion and the reading
                // obtained here is still returned.
                int Kilometraje = objMovildataKilometros.ObtenerOdometroActual(matricula);

                if (!objMovildataKilometros.RecogidaOK)
                {
                    ShUtils.MostrarMensaje(this.Activity, objMovildataKilometros.MensajeNoObtencion);
                }
                return Kilometraje.ToString();
            }
            catch (Exception ex)
            {
                ShUtils.MostrarMensaje(Activity, "Obtener km Movildata", ex.Message, ToastLength.Long);
                // Any exception is shown as a toast and gives "0" km.
                return "0";
            }
        }


        /// <summary>
        /// Returns the error messages for the entered values. An empty list means the start or
        /// finish may be saved. Start compares against the stored end values and finish against the
        /// start values. A service that could not be loaded gives a message and nothing else.
        /// </summary>
        private List<Mensajes> ValidacionesCorrectas(SERVICIO objServicio, string Inicio, string km, string fecha, string hora)
        {
            List<Mensajes> mensajes = new List<Mensajes>();

            // With no service there is nothing to compare against, so only this message is
            // returned.
            if (objServicio == null)
            {
                mensajes.Add(new Mensajes("- Servicio no encontrado", Mensajes.enTipoMensaje.Error));
                return mensajes;
            }

            if (string.IsNullOrEmpty(km)) km = "0";

            // A non-numeric km, or a date and time that cannot be parsed, throws out of this
            // method instead of adding a message.
            int kms = Convert.ToInt32(km);
            DateTime fechaHora = Convert.ToDateTime(fecha + " " + hora);

            if (Inicio == "SI")
            {  //Compruebo que los km iniciales no sean superiores a los finales:
                // A stored KMFIN of 0 counts as no finish yet and is skipped. Example: with KMFIN
                // 1200, entering 1300 gives the message; with KMFIN 0, any start km passes.
                if (kms > Convert.ToInt32(objServicio.KMFIN) && Convert.ToInt32(objServicio.KMFIN) != 0)
                {
                    mensajes.Add(new Mensajes("- Kilómetros iniciales no pueden ser superiores a los iniciales", Mensajes.enTipoMensaje.Error));
                }

                //Compruebo que la fecha inicial sea inferior que la final:
                if (ShUtils.IsDate(objServicio.FECDES))
                {                 
                    // A default end date (01/01/0001) counts as unset, whatever the culture's
                    // short date format.
                    if (Convert.ToDateTime(objServicio.FECDES).Date != DateTime.MinValue) {
                        // A start equal to the stored end passes; only a later start is rejected,
                        // and the stored end date is logged.
                        if (fechaHora > Convert.ToDateTime(objServicio.FECDES))
                        {
                            ShUtils.GenerarInformacion(Convert.ToDateTime(objServicio.FECDES).ToShortDateString(), 1, "ComprobarFechaInicialSuperior");

                            mensajes.Add(new Mensajes("- La fecha inicial no puede ser superior a la final", Mensajes.enTipoMensaje.Error));
                        }
                    }
                }
            }

            // Finish is checked against the stored start values.
            if (Inicio == "NO")
            {
                //Compruebo que los km finales no sean inferiores a los iniciales:
                if (kms < Convert.ToInt32(objServicio.KMINI))
                {
                    // Equal km are accepted: with KMINI 1000, entering 1000 passes and 999 gives
                    // this message. Unlike start, there is no exemption for a stored value of 0.
                    mensajes.Add(new Mensajes("- Kilómetros finales no pueden ser inferiores a los iniciales", Mensajes.enTipoMensaje.Error));
                }
                //Compruebo que la fecha final sea superior a la inicial:
                if (ShUtils.IsDate(objServicio.FECENG))
                {                 
                    // A default FECENG is earlier than any entered date, so it never triggers this
                    // message. Only a finish earlier than the stored start is rejected.
                    if (fechaHora < Convert.ToDateTime(objServicio.FECENG))
                    {
                        mensajes.Add(new Mensajes("- La fecha final no puede ser inferior a la inicial", Mensajes.enTipoMensaje.Error));
                    }
                }
            }

            // Both checks of the chosen mode run, so up to two messages can be returned.
            return mensajes;
        }








    }
}
