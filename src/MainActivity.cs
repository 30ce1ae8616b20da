/*
 * Starts the app and routes the user either to the main menu or to a login form. The launcher
 * activity first sets up the SQLite library, creates the local database for the installed version
 * name, loads parameters and intent commands, and then checks Google Play services. With a
 * connection, a user whose local login has a token goes straight to the main menu, and anyone else
 * gets the login form; without a connection, only a device and user that were validated before may
 * continue. After a login with a token, the activity fetches a push token in the background when
 * none is stored and runs the Negocios token and pending-data steps. The two services at the end
 * keep the stored push token current and turn each push message into an optional notification plus
 * a download of new services.
 */
using System;
using System.Threading.Tasks;
using System.Runtime;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Net;
using Android.Media;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Text;
using Android.Gms.Common;
using Firebase.Iid;
using Firebase.Messaging;
using MelmeVel.Modelo.Salida;
using MelmeVel.Pantallas;
using MelmeVel.Clases;


using SQLitePCL;

using Plugin.CurrentActivity;




namespace MelmeVel
{

    /// <summary>
    /// This is the launcher activity and it shows the splash theme. Because NoHistory is set,
    /// Android keeps no back-stack entry for it, so leaving for the main menu or closing never
    /// brings the user back to this screen.
    /// </summary>
    [Activity(Label = "melmeVel",
        MainLauncher = true, Icon = "@drawable/Logo7681024",
        Theme = "@style/MyTheme.Splash", NoHistory = true)]
    public class MainActivity : Activity
    {
        /// <summary>
        /// Control repetitivo para Empresa.
        /// </summary>
        private EditText TxtEmpresa;
        /// <summary>
        /// Control repetitivo para Movil.
        /// </summary>
        private EditText TxtMovil;
        /// <summary>
        /// Control repetitivo para Password.
        /// </summary>
        private EditText TxtPassword;
        /// <summary>
        /// Control repetitivo para BuscadorMenuOculto.
        /// </summary>
        private EditText TxtMenuOculto;

        /// <summary>
        /// The permission result is only passed to the base class. Nothing here reacts to whether
        /// the permissions asked for by Permisos were granted.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnCreate(Bundle bundle)
        {

            // RequestWindowFeature has to run before SetContentView, because Android rejects
            // window features once content has been set.
            base.OnCreate(bundle);

            RequestWindowFeature(WindowFeatures.NoTitle);
            Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
            // Set our view from the "splash" layout resource
            SetContentView(Resource.Layout.SplashScreen);


            // The SQLite provider and its global configuration have to be set before
            // ShComandos.CreateDatabase opens any connection, since sqlite3_config only takes
            // effect before the library is initialised. Serialized mode lets the database be used
            // from the Task.Run threads started later while the UI thread also uses it.
            raw.SetProvider(new SQLite3Provider_e_sqlite3());
            raw.sqlite3_config(raw.SQLITE_CONFIG_SERIALIZED);
            raw.sqlite3_enable_shared_cache(0);
            //Iniciando Aplicación
            IniciarAplicacion();

        }

        /// <summary>
        /// Comprobar los permisos necesarios para el funcionamiento de la aplicación.
        /// </summary>
        private void ComprobarPermisos()
        {
            // Permission checking only logs its failures through ShUtils.GenerarError, so a
            // problem here never stops the start-up or login flow.
            try
            {
                Clases.Permisos Permiso = new Clases.Permisos(this);
                Permiso.ComprobarPermisosInicial();
            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, 1, "ComprobarPermisos");
            }

        }

        /// <summary>
        /// Método que gestiona el arranque de la aplicación, comprobando la versión y analizando si 
        /// es necesario iniciar los procesos de validación.
        /// </summary>
        private void IniciarAplicacion()
        {
            // The connection state is read once, before the try block, and that single value picks
            // the online or offline path.
            bool existeConexion = ShUtils.ExisteConexion();
            try
            {
                // The screen height is stored for other screens to read. It is taken from this
                // activity's resources before the database is created.
                ShUtils.GetHeightDispositivo = Resources.DisplayMetrics.HeightPixels;
                Context context = Android.App.Application.Context;

                // The database is created with the installed package's version name.
                // ObtenerParametros and RecogerComandosIntent then run in that order, after the
                // database exists.
                ShComandos.CreateDatabase(context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName
                    );
                ShComandos.ObtenerParametros();
                //---------------------------------------------RECOGER INTENT
                ShComandos.RecogerComandosIntent(this.Intent);
                //---------------------------------------------RECOGER INTENT
                //---------------------------------------------ValidarPLayservices
                bool pservices = IsPlayServicesAvailable();
                //---------------------------------------------ValidarPLayservices
                if (pservices)
                {
                    // Every branch below depends on Play services being available. When they are
                    // not, nothing else happens here, and the activity stays on the splash screen
                    // unless IsPlayServicesAvailable has already finished it.
                    ShUtils.ExisteNuevaVersion(this);
                    if (existeConexion)
                    {
                        InicioConInternet();
                        // Firebase is set up only on the online path and only when a token-backed
                        // local login exists. InicioConInternet may already have called Finish,
                        // but Finish does not stop this method, so this check still runs.
                        if (ShUtils.ExisteLoginUsuarioLocalConToken(this))
                        {
                            InicializarFirebase();
                        }
                    }
                    else
                    {
                        ShUtils.MostrarMensaje(this, "Información", "No existe conexión a internet. Compruebe Wifi o conexión a Datos, se trabajará con datos locales", ToastLength.Long);
                        InicioSinInternet();
                    }

                }
            }
            catch (Exception ex)
            {
                // Any start-up exception ends in a message to the user rather than a crash, and
                // the splash screen stays showing.
                ShUtils.MostrarMensaje(this, "No es posible cargar aplicación " + ex.Message);
            }

        }
        /// <summary>
        /// Procesos iniciales con Internet
        /// </summary>
        private void InicioConInternet()
        {
            // The three login checks are read before GetRuta and ComprobarModoTester run, so those
            // two calls cannot change the outcome of these checks.
            bool existeLoginDispositivoLocal = ShUtils.ExisteRegistroDispositivo(this);
            existeLoginDispositivoLocal = true;
            bool existeLoginUsuarioLocal = ShUtils.ExisteLoginUsuarioLocal(this);
            bool existeLoginUsuarioLocalConToken = ShUtils.ExisteLoginUsuarioLocalConToken(this);
            
            ShComandos.GetRuta();
            ComprobarModoTester();
            // When EstadoAplicacion reports false, the activity just finishes and no login or menu
            // is shown.
            if (ShUtils.EstadoAplicacion(this))
            {
                if (existeLoginDispositivoLocal)
                {
                    if (existeLoginUsuarioLocalConToken)
                    {
                        // Auxiliary data is loaded on a background thread, so it may still be
                        // loading when the main menu opens.
                        Task.Run(() =>
                        {
                            ShUtils.ObtenerDatosAuxiliares(this);
                        });

                        Intent intent = new Intent(this, typeof(Pantallas.MenuPrincipal));
                        StartActivity(intent);
                        ComprobarPermisos();
                        this.Finish();
                    }
                    else
                    {
                        // Without a token, the splash layout is swapped for the login layout in
                        // this same activity. The login controls exist only after this call, and
                        // IniciaProcesoValidarUsuario looks them up.
                        SetContentView(Resource.Layout.Main);
                        IniciaProcesoValidarUsuario();
                    }
                }
            }
            else
            {
                Finish();
            }

        }
        /// <summary>
        /// Procesos inciales sin Internet.
        /// </summary>
        private void InicioSinInternet()
        {
            bool existeLoginDispositivoLocal = ShUtils.ExisteRegistroDispositivo(this);
            bool existeLoginUsuarioLocal = ShUtils.ExisteLoginUsuarioLocal(this);
            bool existeLoginUsuarioLocalConToken = ShUtils.ExisteLoginUsuarioLocalConToken(this);
            ShComandos.GetRuta();
            ComprobarModoTester();

            // Working offline needs both a registered device and a stored user login. A token is
            // not needed here, unlike on the online path.
            if (existeLoginDispositivoLocal && existeLoginUsuarioLocal)
            {
                Intent intent = new Intent(this, typeof(Pantallas.MenuPrincipal));
                StartActivity(intent);
                Finish();
            }
            else
            {
                ShUtils.MostrarMensaje(this, "Información", "Para trabajar sin Internet es necesario haberse validado con anterioridad", ToastLength.Long);
                // The close event is raised before Finish, so the app's event system sees the
                // shutdown.
                Negocios.SistemaEventosAplicacion(ColaMensajes.enTipoMensaje.CierreAplicacion);
                Finish();
            }
        }


        /// <summary>
        /// Compobar si se están haciendo pruebas desde un teléfono 
        /// y cambiar la funcionalidad de la aplicación
        /// </summary>
        private void ComprobarModoTester()
        {

            // The tester flag is recalculated and saved on every start, both online and offline,
            // before the user is routed anywhere.
            bool esTester = ShUtils.ComprobarModoTester(this);
            ShUtils.FijarModoTester(this, esTester);
        }

        private void IniciaProcesoValidarUsuario()
        {
            // The text fields are stored in instance fields because Aceptar and
            // ValidarOpcionesMenuOculto read them later. Both methods assume this method has
            // already run.
            Button BtnAceptar = FindViewById<Button>(Resource.Id.BtnAceptar);
            ImageView BtnZalsatec = FindViewById<ImageView>(Resource.Id.ImgZalsatec);
            TxtEmpresa = FindViewById<EditText>(Resource.Id.TxtEmpresa);
            TxtMovil = FindViewById<EditText>(Resource.Id.TxtMovil);
            TxtPassword = FindViewById<EditText>(Resource.Id.TxtPassword);
            TxtMenuOculto = FindViewById<EditText>(Resource.Id.TxtMenuOculto);
            Button BtnSolicitarVisita = FindViewById<Button>(Resource.Id.BtnSolicitarVisita);
            // A long press on the image shows the hidden field as a masked password input and then
            // runs Aceptar at once. Because the field is now visible, its text is checked against
            // the tester codes before the credentials are checked.
            BtnZalsatec.LongClick += (object sender, View.LongClickEventArgs e) =>
            {

                TxtMenuOculto.Visibility = ViewStates.Visible;
                TxtMenuOculto.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
                Aceptar();
            };

            BtnAceptar.Click += (object sender, EventArgs e) =>
            {
                Aceptar();

            };

            // Permissions are asked for only after the login handlers are attached.
            ComprobarPermisos();

        }

        /// <summary>
        /// Evento del botón aceptar 
        /// </summary>

        private void Aceptar()
        {
            string CodigoAplicacion = "";
            // The hidden-field codes are applied before the credential check, so a tester code
            // takes effect even if the login then fails.
            if (TxtMenuOculto.Visibility == ViewStates.Visible)
            {
                ValidarOpcionesMenuOculto();
            }
            bool existeUsuario = ShUtils.ComprobarUsuario(this, TxtEmpresa.Text, TxtMovil.Text, TxtPassword.Text);
            if (existeUsuario)
            {
                try
                {
                    // The application code is the part of the sub-company key before the first
                    // underscore. For example, "AB_7" gives "AB", and a key with no underscore is
                    // used whole. If anything in this block throws, the code becomes empty and
                    // setCodigoSubEmpresa is skipped.
                    CodigoAplicacion = ShUtils.GetKeySubEmpresa().Split('_')[0];
                    ShUtils.setCodigoSubEmpresa(TxtEmpresa.Text);
                }
                catch (Exception)
                {
                    CodigoAplicacion = "";
                }

                // The login moves on only when the registration for this code is valid. Otherwise
                // the user stays on the form with an error message.
                bool registroValido = ShUtils.VerificarRegistroAplicacion(CodigoAplicacion);
                if (registroValido)
                {
                    Task.Run(() =>
                    {
                        ShUtils.ObtenerDatosAuxiliares(this);
                    });

                    // Firebase setup and loading the auxiliary data both run in the background, so
                    // the main menu opens without waiting for either.
                    InicializarFirebase();

                    IniciarPantallaServicios();
                }
                else
                {
                    ShUtils.MostrarMensaje(this, "", "Registro aplicación incorrecto");

                }

            }
            else
            {
                ShUtils.MostrarMensaje(this, "Inicio de sesión", "Por favor, verifique los Datos");
            }
        }

        /// <summary>
        /// Esto se ejecuta despues de pulsar en aceptar cuando los datos son correctos.
        /// </summary>

        private void IniciarPantallaServicios()
        {
            // Finish is called after starting the menu, so the login screen is closed and cannot
            // be returned to.
            Intent intent;
            intent = new Intent(this, typeof(Pantallas.MenuPrincipal));
            StartActivity(intent);
            Finish();

        }



        private void ValidarOpcionesMenuOculto()
        {
            // The comparison ignores case because of ToUpper, so "testeron" also turns tester mode
            // on. Any other text leaves the tester flag as it was.
            if (TxtMenuOculto.Text.ToUpper() == "TESTERON")
            {
                ShUtils.FijarModoTester(this, true);
            }
            if (TxtMenuOculto.Text.ToUpper() == "TESTEROFF")
            {
                ShUtils.FijarModoTester(this, false);
            }

        }

        /// <summary>
        /// Check to see if the GooglePlayServices APK has been installed and updated.
        /// </summary>
        /// <returns>True if the version has been validated, otherwise false.</returns>
        bool IsPlayServicesAvailable()
        {
            // There are three outcomes: success returns true; a problem the user can fix is only
            // logged and returns false; any other problem also raises the close event and finishes
            // the activity.
            int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);
            if (resultCode != ConnectionResult.Success)
            {
                if (GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                    ShUtils.GenerarInformacion(GoogleApiAvailability.Instance.GetErrorString(resultCode), 1, "IsPlayServicesAvailable");
                else
                {
                    ShUtils.GenerarInformacion("Dispositivo no soportado", 1, "IsPlayServicesAvailable");
                    Negocios.SistemaEventosAplicacion(ColaMensajes.enTipoMensaje.CierreAplicacion);
                    Finish();
                }
                return false;
            }
            return true;
        }

        private void InicializarFirebase()
        {
            try
            {
                if (GetString(Resource.String.openbutton_firebase_app_id) != "YOUR_FIREBASE_APP_ID")
                    ShUtils.GenerarInformacion("InicializarFirebase", 1, "Recurso " + GetString(Resource.String.openbutton_firebase_app_id));
                Task.Run(() =>
                {
                    // A new token is requested only when none is stored. Deleting the instance ID
                    // first drops the old identity, so GetToken issues a fresh token. GetToken
                    // blocks, which is why all of this runs inside Task.Run.
                    if (String.IsNullOrEmpty(ShUtils.ObtenerTokenPush()))
                    {
                        FirebaseInstanceId instanceID = global::Firebase.Iid.FirebaseInstanceId.Instance;
                        instanceID.DeleteInstanceId();
                        ShUtils.AlmacenarTokenPush(instanceID.GetToken(GetString(Resource.String.gcmsenderid), "FCM"));
                    }

                    // These Negocios calls run even when a token was already stored, so pending
                    // data is sent on every Firebase initialisation.
                    Negocios.GrabarColaTokenFCMR();
                    Negocios.TransmitirDatosPendientes(this);
                });
            }
            catch (Exception ex)
            {
                // This catch only covers scheduling the task. Exceptions thrown inside the
                // Task.Run body are not seen here.
                ShUtils.GenerarError(ex, 1, MethodBase.GetCurrentMethod().Name);
            }
        }
    }
    #region "Objetos Recepción Notificación"

    [Service]
    [IntentFilter(new[] {"com.google.firebase.INSTANCE_ID_EVENT"})]
    class MyFirebaseIdService : FirebaseInstanceIdService
    {
        public override void OnTokenRefresh()
        {
            base.OnTokenRefresh();
            // The refreshed token replaces the stored one. Because the stored token is then not
            // empty, InicializarFirebase will not request another.
            var refreshedToken = FirebaseInstanceId.Instance.Token;
            SendRegistrationToServer(refreshedToken);
        }

        void SendRegistrationToServer(string token)
        {
            ShUtils.AlmacenarTokenPush(token);
        }
    }

    [Service]
    [IntentFilter(new[] {"com.google.firebase.MESSAGING_EVENT"})]
    class MyFirebaseMessagingService : FirebaseMessagingService
    {
        // Any exception raised before SendNotificacion reaches its first await is logged here.
        // After that point, SendNotificacion catches its own errors.
        public override void OnMessageReceived(RemoteMessage message)
        {
            try
            {
                // Call base method
                base.OnMessageReceived(message);
                // Create notification
                RemoteMessage.Notification notificacion = message.GetNotification();
                // GetNotification returns null for data-only messages, which show nothing and
                // only refresh the services.
                SendNotificacion(notificacion);
            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, 1, "OnMessageReceived");
            }
        }

        private async void SendNotificacion(RemoteMessage.Notification notificacion)
        {
            ShUtils.GenerarInformacion(notificacion?.Body, 1, "Notificación recibida:");
            // A silent or data-only message skips the visible notification but still reaches the
            // data refresh below.
            if (notificacion != null && notificacion.Body.Trim() != "203") //203 es una notificación silenciosa.
            {
                try
                {
                    // Tapping the notification opens MenuPrincipal, and ClearTop removes any
                    // activities above an existing instance. UpdateCurrent updates the extras of
                    // an existing PendingIntent instead of creating a second one.
                    var intent = new Intent(this, typeof(MenuPrincipal));
                    intent.AddFlags(ActivityFlags.ClearTop);
                    var pendingIntent = PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.UpdateCurrent);
                    var notificationManager = NotificationManager.FromContext(this);
                    Notification.Builder notificationBuilder = null;
                    var uriSonido = RingtoneManager.GetDefaultUri(RingtoneType.Notification);
                    // Every notification uses id 1, so a new message replaces the notification
                    // that is already showing instead of adding another one.
                    const int pendingIntentId = 1;
                    var channelId = "0";
                    var title = "MelmeVel";
                    var importance = NotificationImportance.Default;

                    // From Android O onwards a channel is required. Creating a channel again with
                    // the same id leaves the existing one in place. On those versions the sound
                    // comes from the channel, which is why SetSound is used only in the older
                    // branch.
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                    {
                        var notificationChannel = new NotificationChannel(channelId, title, importance);
                        notificationManager.CreateNotificationChannel(notificationChannel);

                        notificationBuilder = new Notification.Builder(this, channelId)
                            .SetSmallIcon(Resource.Drawable.Logo32)
                            .SetLargeIcon(BitmapFactory.DecodeResource(Resources, Resource.Drawable.Logo48))
                            .SetContentText(notificacion.Body)
                            .SetContentTitle(notificacion.Title)
                            .SetAutoCancel(true)
                            .SetContentIntent(pendingIntent);
                    }
                    else
                    {
                        notificationBuilder = new Notification.Builder(this)
                            .SetSmallIcon(Resource.Drawable.Logo32)
                            .SetLargeIcon(BitmapFactory.DecodeResource(Resources, Resource.Drawable.Logo48))
                            .SetContentText(notificacion.Body)
                            .SetContentTitle(notificacion.Title)
                            .SetAutoCancel(true)
                            .SetSound(uriSonido)
                            .SetContentIntent(pendingIntent);
                    }

                    notificationManager.Notify(pendingIntentId, notificationBuilder.Build()
                    );
                    ShUtils.GenerarInformacion(notificacion.Body, 1, "Notificación Mostrada:");
                }
                catch (Exception ex)
                {
                    ShUtils.GenerarError(ex, 4, MethodBase.GetCurrentMethod().Name);
                }
            }

            try
            {
                // New services are requested starting from the last data-reception date, using the
                // validated user. Failures are logged at level 4, the same level as notification
                // errors.
                await ShUtils.ObtenerServiciosDesdeWeb(ShUtils.ObtenerFechaUltimaRecepcionDatos(true),
                        ShUtils.UsuarioValidado);
            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex,4,MethodBase.GetCurrentMethod().Name);
            }

        }
    }

    #endregion
}
