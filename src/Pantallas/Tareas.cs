/*
 * Lists the tasks of one service and runs the actions a driver picks for the selected task, while
 * recording device positions. The service code, trip code and service status come from Intent
 * extras. Tapping a row stores its position in IndiceSeleccionado and enables the action buttons;
 * the state-change button stays blocked for statuses "A" and "F". Each action goes through
 * ShUtils.EjecutarAccionTarea, and its handler replaces the subscribers of the static
 * ShUtils.Dismissed with one that reloads the list. ComprobarGPS registers this activity for
 * network location updates in OnCreate and OnResume, OnPause removes them, and every fix is
 * written to the position history. The route button opens a directions URL from the current or
 * last stored position to the task's coordinates.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Locations;
using Android.Content;
using Android.Net;
using static MelmeVel.Adaptadores;
using System.Threading.Tasks;
using Plugin.CurrentActivity;
using Android.Views;
using Android.Runtime;
using System;
using Android.Content.PM;


namespace MelmeVel.Pantallas
{
    [Activity(Label = "Tareas")]
    public class Tareas : Activity, ILocationListener
    {
        /// <summary>
        /// Both permissions are requested together under RequestLocationId, but
        /// OnRequestPermissionsResult checks only the first result.
        /// </summary>
        private readonly string[] PermissionsLocation = {
         Android.Manifest.Permission.AccessCoarseLocation,
         Android.Manifest.Permission.AccessFineLocation
         };
        /// <summary>
        /// The same history object is passed to ShUtils.AlmacenarHistorial for every stored fix.
        /// </summary>
        private readonly Modelo.Salida.HistorialPosicionamiento Historial = new Modelo.Salida.HistorialPosicionamiento();
        const int RequestLocationId = 0;
        readonly string tag = "tareas";
        /// <summary>
        /// Assigned in ComprobarGPS, which OnCreate calls before any click can reach
        /// ObtenerPosicionActual or AbrirMapa. OnPause also reads it.
        /// </summary>
        private LocationManager locMgr;

        /// <summary>
        /// Only "A" and "F" are tested, in EjecutarSeleccion. A missing extra leaves this null and
        /// matches neither.
        /// </summary>
        string EstadoServicio = "";

        int idServicio = 1;
        int CodigoViaje = 1;
        /// <summary>
        /// Row position in the task list, -1 until a row is tapped. It is passed unchanged to
        /// EjecutarAccionTarea and used to index TAREAS and GetTareaPorIndice, so all of them must
        /// share the list's order.
        /// </summary>
        int IndiceSeleccionado = -1;
        ImageView ImgGps, ImgTransferir;
        double latitudeOrigen;
        double longitudeOrigen;
        ImageButton btRuta, btTarea, btImagenes, btDetalles, btnincidencias;
        /// <summary>
        /// Only fine location is checked before both permissions are requested.
        /// </summary>
        const string permission = Android.Manifest.Permission.AccessFineLocation;

        ListView listView;
        AdaptadorTareas ListAdapterRejilla;
        
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ShUtils.QuitarBarraTitulo(this);
            SetContentView(Resource.Layout.Tareas);
            ShUtils.ConfiguraTitulo(this, "Tareas");

            // Gives the CurrentActivity plugin this activity, so plugin-based code sees it as the
            // foreground activity.
            CrossCurrentActivity.Current.Activity = this;
            
            // Hidden here, but still wired to btAtras_Click further down.
            FindViewById<ImageView>(Resource.Id.imageView2).Visibility = ViewStates.Invisible; 
            ImgGps = FindViewById<ImageView>(Resource.Id.imageGps);
            ImgGps.Visibility = ViewStates.Visible;
            ImgTransferir = FindViewById<ImageView>(Resource.Id.imageTransferir);
            ImgTransferir.Visibility = ViewStates.Invisible;
            // A missing extra gives 0 and non-numeric text throws FormatException; the same holds
            // for CodigoViaje.
            idServicio = Convert.ToInt32(Intent.GetStringExtra("CodigoServicio"));
            CodigoViaje = Convert.ToInt32(Intent.GetStringExtra("CodigoViaje"));
            EstadoServicio = Convert.ToString(Intent.GetStringExtra("EstadoServicio"));

            listView = FindViewById<ListView>(Resource.Id.listTareas);
            listView.ItemClick += listView_ItemClick;

            // Needs listView assigned first, because CargarTareas sets its Adapter.
            CargarTareas();
            

            FindViewById<ImageView>(Resource.Id.imageView2).Click += btAtras_Click;
            btTarea = FindViewById<ImageButton>(Resource.Id.imgbTareaCambioEstado);
            btTarea.Click += btTareaCambioEstado_Click;
            btImagenes = FindViewById<ImageButton>(Resource.Id.imgTareaImagenes);
            btImagenes.Click += btImagenes_Click;
            btDetalles = FindViewById<ImageButton>(Resource.Id.imgDetalleTarea);
            btDetalles.Click += btDetalles_Click;
            btnincidencias = FindViewById<ImageButton>(Resource.Id.imgIncidencia);
            btnincidencias.Click += btnincidencias_Click;
            btRuta = FindViewById<ImageButton>(Resource.Id.imbTRuta);
            btRuta.Click += btRuta_Click;

           
            listView.SetSelector(Resource.Drawable.apptheme_list_selector_holo_dark);
            // Every action button starts disabled; EjecutarSeleccion enables them once a row is
            // tapped.
            ShUtils.ActivarDesactivarBotones(btTarea, false);            
            ShUtils.ActivarDesactivarBotones(btDetalles, false);
            ShUtils.ActivarDesactivarBotones(btImagenes, false);
            ShUtils.ActivarDesactivarBotones(btnincidencias, false);
            ShUtils.ActivarDesactivarBotones(btRuta, false);
            // Runs after the disabling above and may also hide the route button when the network
            // provider is unavailable.
            ComprobarGPS(btRuta, ImgGps);
            ShUtils.DelegadoCambioConexion(this);

            // An async void call: OnCreate returns without waiting for the pending data to be
            // sent.
            ComprobarDatosPendientesActualizar();
        }        


        /// <summary>
        /// Rebuilds the adapter from ShUtils.TareasSegunServicio on every call. The action handlers
        /// use it to refresh the list after a dialog closes. On failure the error is logged and the
        /// previous adapter stays in place.
        /// </summary>
        void CargarTareas()
        {
            try {
            ListAdapterRejilla = Adaptadores.GetAdaptadorTareas(this, ShUtils.TareasSegunServicio(idServicio), idServicio, 
                                                                ShUtils.GetEmpresaActual("CargarTareas"));
            listView.Adapter = ListAdapterRejilla;
            } catch (Exception ex) {
                ShUtils.GenerarError(ex, 1, "CargarTareas");
            }
        }

        void btRuta_Click(object sender, EventArgs e)
        {
            try {
                AbrirMapa();
            } catch (Exception ex) {
                // Any failure while building the route is shown to the user with the exception
                // text.
                ShUtils.MostrarMensaje(this, "No es posible mostrar ruta " + ex.Message);
            }
        }

        void btnincidencias_Click(object sender, EventArgs e)
        {
            try
            {
                ShUtils.EjecutarAccionTarea( idServicio, IndiceSeleccionado, this, 
                                            ShUtils.EnAccionAplicacion.IncidenciaAbrir);
                // Dismissed is static on ShUtils, so earlier subscribers are removed first.
                // Without this, each click would add another reload handler and the list would
                // reload once per past click. The handler is attached after EjecutarAccionTarea
                // returns, so only a Dismissed raised after that point reaches it.
                ShUtils.ClearEventInvocations(typeof(ShUtils), "Dismissed");
                ShUtils.Dismissed += delegate (object s, ShUtils.DialogEventArgs ee)
                {
                    CargarTareas();
                };          

            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, 1, "btnincidencias_Click");
            }
        }

        /// <summary>
        /// No resubscription here, so whatever Dismissed handler an earlier action left in place
        /// stays active.
        /// </summary>
        private void btDetalles_Click(object sender, EventArgs e)
        {
            ShUtils.EjecutarAccionTarea(idServicio, IndiceSeleccionado, this,
                                      ShUtils.EnAccionAplicacion.AbrirDetalleTarea);
        }

        void btImagenes_Click(object sender, EventArgs e)
        {
            ShUtils.EjecutarAccionTarea(idServicio, IndiceSeleccionado, this,
                                        ShUtils.EnAccionAplicacion.AbrirImagenes);

            // Same clear-then-subscribe step as for incidents, so a single reload handler is
            // active.
            ShUtils.ClearEventInvocations(typeof(ShUtils), "Dismissed");
            ShUtils.Dismissed += delegate (object s, ShUtils.DialogEventArgs ee)
            {
                CargarTareas();
            };
            
        }

        private void btTarea_Click(object sender, EventArgs e)
        {           
            // Runs InicioCargaDescarga for the selected task and then installs the same single
            // reload handler.
            ShUtils.EjecutarAccionTarea(idServicio, IndiceSeleccionado, this,
                                  ShUtils.EnAccionAplicacion.InicioCargaDescarga);
            ShUtils.ClearEventInvocations(typeof(ShUtils), "Dismissed");
            ShUtils.Dismissed += delegate (object s, ShUtils.DialogEventArgs ee)
            {
                CargarTareas();
            };

        }

        void btTareaCambioEstado_Click(object sender, EventArgs e)
        {
            try
            {                
                // The current position is saved to the history before the menu opens, so each
                // state change has a position recorded just before it.
                ObtenerPosicionActual();
                // Shows the menu and returns at once; the chosen item is handled later in the
                // menu's click handler.
                EjecutaOpcionesMenuCambioEstadoTarea(sender, e);
                ShUtils.ClearEventInvocations(typeof(ShUtils), "Dismissed");
                // An unconditional reload handler is installed while the menu is open. A menu item
                // click replaces it with one that reloads only on "OK".
                ShUtils.Dismissed += delegate (object s, ShUtils.DialogEventArgs ee)
                {
                    CargarTareas();
                };
                
            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, 1, "btTareaCambioEstado_Click");
                ShUtils.MostrarMensaje(this, ex.Message);
            }
        }

        /// <summary>
        /// Stores the last known fix of the GPS provider, which is null when no fix exists;
        /// GuardarHistorial passes that value on unchanged. Failures are logged, not shown.
        /// </summary>
        private void ObtenerPosicionActual()
        {
            try
            {
                 Criteria crit = new Criteria();
                 string provider = locMgr.GetBestProvider(crit, true);
                 Android.Locations.Location locactual = locMgr.GetLastKnownLocation(LocationManager.GpsProvider);
                 GuardarHistorial(locactual);
            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, 1, "ObtenerPosicionActual");
            }
        }

        void btAtras_Click(object sender, EventArgs e)
        {
                Finish();
           
        }
      
        private void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // The position is stored before the buttons are enabled, so every action reads the
                // row just tapped.
                IndiceSeleccionado = e.Position;
                EjecutarSeleccion();

            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, 1, "listView_ItemClick tareas");
            }
        }


        /// <summary>
        /// Enables every action button and then, for a service with status "A" (not started) or "F"
        /// (finished), disables the state-change button again and explains why. Long clicks on the
        /// list are turned off in that case. For "A" the user is told to start the service first.
        /// </summary>
        void EjecutarSeleccion()
        {                           
            ShUtils.ActivarDesactivarBotones(btTarea, true);            
            ShUtils.ActivarDesactivarBotones(btDetalles, true);
            ShUtils.ActivarDesactivarBotones(btImagenes, true);
            ShUtils.ActivarDesactivarBotones(btnincidencias, true);
            ShUtils.ActivarDesactivarBotones(btRuta, true);

            if (EstadoServicio == "A" || EstadoServicio == "F")
            {
                ShUtils.ActivarDesactivarBotones(btTarea, false);
                if (EstadoServicio == "A")
                {
                    ShUtils.MostrarMensaje(this, "Tarea", "Servicio sin iniciar, deberá hacerlo antes de iniciar tarea", ToastLength.Long);
                }

                if (EstadoServicio == "F")
                {
                    ShUtils.MostrarMensaje(this, "Tarea", "Servicio finalizado, no se permite cambiar estado de la tarea", ToastLength.Long);
                }
                listView.LongClickable = false;
                return;
            }

            
         
        }
  
        /// <summary>
        /// Uses only the network provider. When that provider exists and is enabled, the route
        /// button is shown and this activity is registered for updates, using the time and distance
        /// thresholds from ShUtils. Otherwise the route button is hidden and the GPS icon is
        /// disabled and dimmed to 0.4. A failure dims the icon the same way. The imggps parameter
        /// is disabled, but the ImgGps field is dimmed; both refer to the same view in the calls
        /// shown.
        /// </summary>
        internal void ComprobarGPS(ImageButton btruta, ImageView imggps)
        {
            try {                
                // Sets the locMgr field used by ObtenerPosicionActual, AbrirMapa and OnPause.
                locMgr = this.GetSystemService(Context.LocationService) as LocationManager;
                long tiempo = ShUtils.ObtenerTiempoGPS();
                float metros = ShUtils.ObtenerMetrosGPS();
                if ((locMgr.AllProviders.Contains(LocationManager.NetworkProvider)
                && locMgr.IsProviderEnabled(LocationManager.NetworkProvider)))
                {
                    if (btruta != null)
                    {
                        btruta.Visibility = ViewStates.Visible;                        
                    }                    
                    locMgr.RequestLocationUpdates(LocationManager.NetworkProvider, tiempo, metros, this);                    
                }
                else
                {
                    if (btruta != null)
                    {
                        btruta.Visibility = ViewStates.Invisible;
                    }
                    imggps.Enabled = false;
                    ImgGps.Alpha = 0.4f;
               }

            }
            catch(Exception ex)
            {
                ShUtils.GenerarError(ex, 1, "ComprobarGPS");                
                ImgGps.Alpha = 0.4f;
                imggps.Enabled = false;
           }
        }

        protected override void OnStart()
        {
            base.OnStart();
        }

        protected override void OnResume()
        {
            base.OnResume();
            try
            {
                    // Re-registers the location listener that OnPause removed. Failures are
                    // swallowed here, and ComprobarGPS logs its own.
                    ComprobarGPS(btRuta, ImgGps);
            }
            catch (Exception)
            {
            }                                                     
        }


        protected override void OnPause()
        {
            base.OnPause();
            try
            {
                // Stops updates while the activity is in the background; OnResume starts them
                // again.
                locMgr.RemoveUpdates(this);

            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, 1, "OnPause tareas");
            }
        }

        protected override void OnStop()
        {
            try
            {
                base.OnStop();
            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, 1, "OnStop tareas");
            }
        }

        public void OnLocationChanged(Android.Locations.Location location)
        {
            try
            {
                // Each fix is saved and also shown to the user with its coordinates.
                GuardarHistorial(location);
                ShUtils.MostrarMensaje(this, "localización cambiada " + location.Latitude.ToString() + " " + location.Longitude.ToString());
            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, 1, "OnLocationChanged tareas");
            }
        }

        /// <summary>
        /// Being async void, exceptions from AlmacenarHistorial after the await are not seen by the
        /// callers' try blocks.
        /// </summary>
        private async void GuardarHistorial(Android.Locations.Location location)
        {
            await ShUtils.AlmacenarHistorial(Historial, location);
        }

        public void OnProviderDisabled(string provider)
        {
            // The icon's look follows the provider state: dimmed to 0.4 when disabled, full
            // opacity when enabled.
            ImgGps.Enabled = false;
            ImgGps.Alpha = 0.4f;
        }

        public void OnProviderEnabled(string provider)
        {
            ImgGps.Enabled = true;
            ImgGps.Alpha = 1;
        }

        public void OnStatusChanged(string provider, Availability status, Bundle extras)
        {
            ShUtils.MostrarMensaje(this, "disponibilidad gps cambiada a" + status.ToString());
            // Any status change makes the route button visible again, even if ComprobarGPS had
            // hidden it.
            btRuta.Visibility = ViewStates.Visible;            
        }

        /// <summary>
        /// Builds a directions URL by filling four placeholders of a template and opens it with
        /// ACTION_VIEW. A task must be selected first. The destination comes from the selected
        /// task's LATITUD and LONGITUD.
        /// </summary>
        private void AbrirMapa()
        {
            try
            {
                if (IndiceSeleccionado < 0)
                {
                    ShUtils.MostrarMensaje(this, "Aviso", "Debe seleccionar una tarea antes.", ToastLength.Short);
                    return;
                }

                string MAPS2 = "https://www.google.com/maps/dir/@latitudOrigen,@longitudOrigen/@latitudDestino,@longitudDestino";
                // Origin order: the last GPS fix, then the last stored history entry, looked up
                // again for each route.
                latitudeOrigen = longitudeOrigen = 0;
                if (latitudeOrigen == 0 && longitudeOrigen == 0)
                {
                    Criteria crit = new Criteria();
                    string provider = locMgr.GetBestProvider(crit, false);                                        
                    // The last GPS fix is used when present. Otherwise the most recent stored
                    // history entry supplies the origin.
                    Android.Locations.Location ubicacionActual = locMgr.GetLastKnownLocation(LocationManager.GpsProvider);
                    if (ubicacionActual != null)
                    {
                        latitudeOrigen = ubicacionActual.Latitude;
                        longitudeOrigen = ubicacionActual.Longitude;
                    }
                    else
                    {
                        Modelo.Salida.HistorialPosicionamiento objHistorial = new Modelo.Salida.HistorialPosicionamiento();
                        objHistorial = objHistorial.GetUltimo();
                        latitudeOrigen = objHistorial.Latitud;
                        longitudeOrigen = objHistorial.Longitud;
                    }

                }

                double latitudeDestino = 0;
                double longitudeDestino = 0;
                try
                {
                    // Coordinates are stored with "." and converted with the invariant culture,
                    // whatever the device's; a failure leaves 0 and is logged.
                    latitudeDestino = Convert.ToDouble(ShUtils.ServiciosActualesLocalNuevo(idServicio).TAREAS[IndiceSeleccionado].LATITUD, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (Exception ex)
                {

                    ShUtils.GenerarError(ex, 1, "Abrir Mapa");
                }
                try
                {
                    longitudeDestino = Convert.ToDouble(ShUtils.ServiciosActualesLocalNuevo(idServicio).TAREAS[IndiceSeleccionado].LONGITUD, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (Exception ex)
                {
                    ShUtils.GenerarError(ex, 2, "Abrir Mapa");
                }
                // When both coordinates are 0, after a parse failure or genuinely zero values,
                // fixed coordinates are used instead.
                if (latitudeDestino == 0 && longitudeDestino == 0)
                {
                    latitudeDestino = 36.772411;

                    longitudeDestino = -2.812776;
                }

                // double.ToString uses the device culture, so a comma decimal separator is turned
                // into a dot for the URL: "36,5" becomes "36.5".
                MAPS2 = MAPS2.Replace("@latitudOrigen", latitudeOrigen.ToString().Replace(",", "."));
                MAPS2 = MAPS2.Replace("@longitudOrigen", longitudeOrigen.ToString().Replace(",", "."));

                MAPS2 = MAPS2.Replace("@latitudDestino", latitudeDestino.ToString().Replace(",", "."));
                MAPS2 = MAPS2.Replace("@longitudDestino", longitudeDestino.ToString().Replace(",", "."));

                var uri = Android.Net.Uri.Parse(MAPS2);
                // ACTION_VIEW on an https URI lets Android pick whichever installed app handles
                // the link.
                var intent = new Android.Content.Intent(Android.Content.Intent.ActionView, uri);
                StartActivity(intent);


            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, 1, "AbrirMapa");
                ShUtils.MostrarMensaje(this, ex.Message);
            }

        }

        private async void ComprobarDatosPendientesActualizar()
        {        
           // Fire-and-forget: exceptions from this await are not seen by OnCreate.
           await MelmeVel.Clases.Negocios.TransmitirDatosPendientes(this);
        }

        private void EjecutaOpcionesMenuCambioEstadoTarea(object sender, EventArgs e)
        {
            try
            {
                // Builds a new popup menu for each click, anchored to the state-change button.
                Android.Widget.PopupMenu menuCambioEstado = new Android.Widget.PopupMenu(this, btTarea);
                // Reads the menu's private mPopup field by reflection and calls
                // setForceShowIcon(true) on it so item icons are shown. If the field or method is
                // absent, the exception skips the rest and the menu is never shown.
                Java.Lang.Reflect.Field menuPopupWindow = menuCambioEstado.Class.GetDeclaredField("mPopup");
                menuPopupWindow.Accessible = true;
                Java.Lang.Object mPopup = menuPopupWindow.Get(menuCambioEstado);
                mPopup.Class
                    .GetDeclaredMethod("setForceShowIcon", Java.Lang.Boolean.Type).Invoke(mPopup, true);



                    // Inflated before ConfiguraOpcionesMenu, which addresses items 0 to 8 by
                    // index.
                    menuCambioEstado.Inflate(Resource.Menu.MenuTareas);
                ConfiguraOpcionesMenu(menuCambioEstado, IndiceSeleccionado);
                menuCambioEstado.Show();
                        // The menu object is new, so this clear only guarantees a single
                        // MenuItemClick handler.
                        ShUtils.ClearEventInvocations(menuCambioEstado, "MenuItemClick");
                    menuCambioEstado.MenuItemClick += delegate (object s2, Android.Widget.PopupMenu.MenuItemClickEventArgs arg1)
                   {
                       int order = arg1.Item.Order;

                       // The branches compare ItemId; each maps one menu entry to one
                       // EnAccionAplicacion value for the selected task.
                       if (arg1.Item.ItemId == Resource.Id.MenuTareasSetLLegada)
                       {
                           ShUtils.EjecutarAccionTarea(idServicio, IndiceSeleccionado, this,
                                                ShUtils.EnAccionAplicacion.TareaLlegada);

                       }

                       if (arg1.Item.ItemId == Resource.Id.MenuTareasIniciar)
                       {
                           ShUtils.EjecutarAccionTarea(idServicio, IndiceSeleccionado, this,
                                                ShUtils.EnAccionAplicacion.TareaInicio);

                       }

                       if (arg1.Item.ItemId == Resource.Id.MenuTareasFin)
                       {                           
                           ShUtils.EjecutarAccionTarea(idServicio, IndiceSeleccionado, this,
                                                ShUtils.EnAccionAplicacion.TareaFin);

                       }

                       if (arg1.Item.ItemId == Resource.Id.MenuTareasSalida)
                       {                           
                           ShUtils.EjecutarAccionTarea(idServicio, IndiceSeleccionado, this,
                                                ShUtils.EnAccionAplicacion.TareaSalida);

                       }
                   if (arg1.Item.ItemId == Resource.Id.MenuTareasRetroceder)
                   {
                       ShUtils.EjecutarAccionTarea(idServicio, IndiceSeleccionado, this,
                                            ShUtils.EnAccionAplicacion.TareaRetroceder);
                        // Going back reloads the list at once, besides the reload on "OK"
                        // subscribed below.
                        CargarTareas();
                   }

                  

                      if (arg1.Item.ItemId == Resource.Id.MenuTareasChecking)
                    {
                       ShUtils.EjecutarAccionTarea(idServicio, IndiceSeleccionado, this,
                                            ShUtils.EnAccionAplicacion.AbrirChecking);
                    }

                        if (arg1.Item.ItemId == Resource.Id.MenuTareasDocControl)
                        {
                            ShUtils.EjecutarAccionTarea(idServicio, IndiceSeleccionado, this,
                                                 ShUtils.EnAccionAplicacion.ImprimirDocumentoControl);
                        }

                        // Replaces the unconditional reload handler from btTareaCambioEstado_Click
                        // with one that reloads only when the closing dialog returns "OK".
                        ShUtils.ClearEventInvocations(typeof(ShUtils), "Dismissed");
                        ShUtils.Dismissed += delegate (object s, ShUtils.DialogEventArgs ee)
                        {
                            if (ee.ValorRetorno == "OK")
                            {
                                CargarTareas();
                            }
                        };




                    };
                 
              
                

            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, 1, "EjecutaOpcionesMenuCambioEstadoTarea");
            }
        }

        /// <summary>
        /// Adjusts the menu for the selected task by item index, so it depends on the item order in
        /// MenuTareas. Items 6 and 7 are hidden when the task has no template or checking is off,
        /// and item 8 when CartaPorteGruas is off. Items 0 to 3 follow the current state. With no
        /// state only item 0 is enabled; LlegadaAZona enables 1, IniciadaCargaDescarga enables 2,
        /// FinalizadaCargaDescarga enables 3, and SalidaDeZona enables none. Any other state keeps
        /// the values from the menu resource.
        /// </summary>
        private void ConfiguraOpcionesMenu(Android.Widget.PopupMenu menuCambioEstado, int indiceSeleccionado)
        {
            Modelo.Salida.TareaCambioEstado objTareaMotivo = new Modelo.Salida.TareaCambioEstado();

            // Fetches the task by list position, the same index used for TAREAS in AbrirMapa.
            Modelo.Salida.TAREA objTarea = ShUtils.ServiciosActualesLocalNuevo(idServicio).GetTareaPorIndice(indiceSeleccionado);
            int idTarea = objTarea.idTarea;

            if (string.IsNullOrEmpty(objTarea.GuidPlantilla) || ! ShUtils.GetParametroBooleano(ShUtils.EnParametrosWap.CheckingActivo))
            {
                menuCambioEstado.Menu.GetItem(6).SetVisible(false);
                menuCambioEstado.Menu.GetItem(7).SetVisible(false);                
            }

            if (! ShUtils.GetParametroBooleano(ShUtils.EnParametrosWap.CartaPorteGruas))
            {
                menuCambioEstado.Menu.GetItem(8).SetVisible(false);                
            }


            objTareaMotivo = objTareaMotivo.GetEstadoActualTarea(idTarea, ShUtils.GetEmpresaActual("ConfiguraOpcionesMenu"));


            if (objTareaMotivo == null)
            {                   
                menuCambioEstado.Menu.GetItem(0).SetEnabled(true);
                menuCambioEstado.Menu.GetItem(1).SetEnabled(false);
                menuCambioEstado.Menu.GetItem(2).SetEnabled(false);
                menuCambioEstado.Menu.GetItem(3).SetEnabled(false);
            }
            else
            {                                    
                    if (objTareaMotivo.ESTADOACTUAL == (int)ShUtils.EstadoTarea.LlegadaAZona)
                    {                        
                        menuCambioEstado.Menu.GetItem(0).SetEnabled(false);
                        menuCambioEstado.Menu.GetItem(1).SetEnabled(true);
                        menuCambioEstado.Menu.GetItem(2).SetEnabled(false);
                        menuCambioEstado.Menu.GetItem(3).SetEnabled(false);
                    }
                    if (objTareaMotivo.ESTADOACTUAL == (int)ShUtils.EstadoTarea.IniciadaCargaDescarga)
                    {
                        menuCambioEstado.Menu.GetItem(0).SetEnabled(false);
                        menuCambioEstado.Menu.GetItem(1).SetEnabled(false);
                        menuCambioEstado.Menu.GetItem(2).SetEnabled(true);
                        menuCambioEstado.Menu.GetItem(3).SetEnabled(false);
                    }
                    if (objTareaMotivo.ESTADOACTUAL == (int)ShUtils.EstadoTarea.FinalizadaCargaDescarga)
                    {
                        menuCambioEstado.Menu.GetItem(0).SetEnabled(false);
                        menuCambioEstado.Menu.GetItem(1).SetEnabled(false);
                        menuCambioEstado.Menu.GetItem(2).SetEnabled(false);
                        menuCambioEstado.Menu.GetItem(3).SetEnabled(true);
                    }
                    if (objTareaMotivo.ESTADOACTUAL == (int)ShUtils.EstadoTarea.SalidaDeZona)
                    {
                        menuCambioEstado.Menu.GetItem(0).SetEnabled(false);
                        menuCambioEstado.Menu.GetItem(1).SetEnabled(false);
                        menuCambioEstado.Menu.GetItem(2).SetEnabled(false);
                    menuCambioEstado.Menu.GetItem(3).SetEnabled(false);

                }

             }

        }        

        /// <summary>
        /// Wraps GetLocationPermissionAsync and logs any failure with step 1 and an empty location.
        /// </summary>
        private async Task TryGetLocationAsync()
        {
            try
            {
                await GetLocationPermissionAsync();
            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, 1, "");
            }
        }

        /// <summary>
        /// When fine location is already granted, it hands over to TryGetLocationAsync. When
        /// Android says a rationale should be shown, it only shows a message. Otherwise it requests
        /// both location permissions, and the answer arrives in OnRequestPermissionsResult under
        /// RequestLocationId.
        /// </summary>
        private async Task GetLocationPermissionAsync()
        {
            if (CheckSelfPermission(permission) == (int)Android.Content.PM.Permission.Granted)
            {
                await TryGetLocationAsync();
                return;
            }

            if (ShouldShowRequestPermissionRationale(permission))
            {
                ShUtils.MostrarMensaje(this, "No tiene permisos para usar gps");
                return;
            }


            RequestPermissions(PermissionsLocation, RequestLocationId);
        }

        /// <summary>
        /// Handles only RequestLocationId. grantResults follows the order of PermissionsLocation,
        /// so index 0 is coarse location. An empty array, as for a cancelled request, counts as
        /// denied.
        /// </summary>
        public override async void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            switch (requestCode)
            {
                case RequestLocationId:
                    {
                        if (grantResults.Length > 0 && grantResults[0] == Android.Content.PM.Permission.Granted)
                        {
                            await TryGetLocationAsync();
                        }
                        else
                        {
                            ShUtils.MostrarMensaje(this, "Location permission denegado.");
                        }
                    }
                    break;
            }
        }


    }
}
