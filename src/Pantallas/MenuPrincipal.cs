/*
 * Android screen that lists the active services in a ListView and drives the actions on the
 * selected one: start, finish, tasks, statistics, and accept or reject through a popup. OnCreate
 * wires the views and disables the four action buttons. It then loads the adapter and blocks until
 * a background check for new services from the web ends. The selected row is held in
 * IndiceSeleccionado (-1 for none) and read against ServiciosRejilla, which RefrescaUI reloads
 * from SERVICIO.GetAllActive(). ControlarAccion uses both to enable buttons by the row's ESTADO.
 * Location updates run from OnResume to OnPause and each fix is stored through
 * ShUtils.AlmacenarHistorial.
 */
using Android.App;
using Android.OS;
using System.Collections.Generic;
using System;
using Android.Widget;
using Android.Views;
using MelmeVel.Modelo.Salida;
using MelmeVel.Modelo.Entrada;
using MelmeVel.Clases;
using System.Reflection;
using Android.Content;
using Android.Locations;
using Android.Runtime;
using static MelmeVel.ShUtils;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using static MelmeVel.Adaptadores;

namespace MelmeVel.Pantallas
{


    [Activity(Label = "MenuPrincipal")]
    public class MenuPrincipal : Activity, ILocationListener
    {


        #region Variables confguracion interfaz

        /// <summary>
        /// Assigned in ComprobarGPS, which OnResume calls; OnPause uses it to remove updates, so it
        /// relies on OnResume having run first.
        /// </summary>
        LocationManager locMgr;

        ImageView ImgGps;
        ImageView ImgTransferir;
        ListView listView;
        ImageButton btFin;
        ImageButton btTareas;
        ImageButton btInicio;
        ImageButton btResultados;

        private AdaptadorServicios ListAdapterRejilla;

        #endregion

        #region variables comunes acceso

        /// <summary>
        /// Row position of the selected service, -1 when none. It is used directly as an index into
        /// ServiciosRejilla, so the list view rows and that list are read as matching position by
        /// position.
        /// </summary>
        int IndiceSeleccionado = -1;
        /// <summary>
        /// Readonly, so the same history object receives every location fix for the life of the
        /// activity.
        /// </summary>
        private readonly HistorialPosicionamiento Historial = new HistorialPosicionamiento();
        /// <summary>
        /// Starts empty and is filled in RefrescaUI, or lazily in the click handlers when it is
        /// still empty.
        /// </summary>
        private List<SERVICIO> ServiciosRejilla = new List<SERVICIO>();

        #endregion

        #region OnCreate


        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {


                base.OnCreate(savedInstanceState);
                ShUtils.QuitarBarraTitulo(this);
                SetContentView(Resource.Layout.MenuPrincipal);

                // The title shows tester mode instead of the normal heading when
                // ComprobarModoTester returns true.
                if (ShUtils.ComprobarModoTester(this))
                {
                    ConfiguraTitulo(this, "MODO TESTER");
                }
                else
                {
                    ConfiguraTitulo(this, "Servicios asignados");
                }


                // Raises the application-start event before any view is wired.
                Negocios.SistemaEventosAplicacion(ColaMensajes.enTipoMensaje.InicioAplicacion);

                ImgGps = FindViewById<ImageView>(Resource.Id.imGpsActivo);
                ImgGps.Visibility = ViewStates.Visible;
                ImgTransferir = FindViewById<ImageView>(Resource.Id.imgTransferenciaDatos);
                ImgTransferir.Visibility = ViewStates.Invisible;

                btFin = FindViewById<ImageButton>(Resource.Id.accionfin);
                btFin.Click += btFin_Click;

                btTareas = FindViewById<ImageButton>(Resource.Id.accionruta);
                btTareas.Click += btTareas_Click;
                btInicio = FindViewById<ImageButton>(Resource.Id.accioninicio);
                btInicio.Click += btInicio_Click;

                btResultados = FindViewById<ImageButton>(Resource.Id.accioncalendario);
                btResultados.Click += btResultados_Click;

                var ImgMenu = FindViewById<ImageView>(Resource.Id.imageMenuPrincipal);
                ImgMenu.Click += this.EjecutaOpcionesMenu;
                ImgMenu.Visibility = ViewStates.Visible;

                // All four action buttons start disabled; they are enabled only after a row is
                // selected and ControlarAccion evaluates its state.
                ActivarDesactivarBotones(btTareas, false);
                ActivarDesactivarBotones(btInicio, false);
                ActivarDesactivarBotones(btFin, false);
                ActivarDesactivarBotones(btResultados, false);

                // The list view must be found before CargarServicios, which sets its adapter, and
                // before ConfiguraListView attaches the click handlers.
                listView = FindViewById<ListView>(Resource.Id.rejilla);

                CargarServicios();
                ConfiguraListView();

                ShUtils.CargarParametrosWap();

                ShUtils.MostrarMensaje(this, "Carga Servicios", $"Comprobando existencia nuevos servicios... ", ToastLength.Short);
                // Runs after the list is already populated from local data, so the screen shows
                // existing services while the web check runs; OnCreate does not return until that
                // check ends.
                ComprobarExistenciaNuevosServicios();

            }
            catch (Exception ex)
            {
                GenerarError(ex, 1, "oncreatemenuprincipal");
            }
        }

        private void ConfiguraListView()
        {
            // Marks position 1, the second row, as checked before the handlers are attached.
            listView.SetItemChecked(1, true);
            listView.ItemClick += listView_ItemClick;

            listView.ItemLongClick += listView_ItemLongClick;
            // Long press starts enabled; ControlarAccion turns it off while a row in state "N" is
            // selected.
            listView.LongClickable = true;
        }

        /// <summary>
        /// The fetch runs on a thread pool task and Wait blocks the calling thread until it
        /// finishes. Its arguments are the last data reception date and the validated user.
        /// ComprobarDatosPendientesActualizar is async void, so the task returns without waiting
        /// for the pending transmission. A true result posts RefrescaUI to the UI thread.
        /// </summary>
        private void ComprobarExistenciaNuevosServicios()
        {

            var resultado = Task.Run(async () =>
            {
                var resultadoWeb = await ShUtils.ObtenerServiciosDesdeWeb(ShUtils.ObtenerFechaUltimaRecepcionDatos(true), ShUtils.UsuarioValidado);
                ComprobarDatosPendientesActualizar();
                return resultadoWeb;
            });
            resultado.Wait();

            if (resultado.Result)
            {
                this.RunOnUiThread(() => RefrescaUI());
            }




        }

        /// <summary>
        /// Shows a toast and starts ObtenerServicioPruebas on a background task without waiting for
        /// it.
        /// </summary>
        private void ComprobarExistenciaServiciosInyectados()
        {
            ShUtils.MostrarMensaje(this, "Carga Servicios", $"Comprobando existencia servicios inyectados... ", ToastLength.Short);

            Task.Run(() => ShInyectarValores.ObtenerServicioPruebas());

        }

        /// <summary>
        /// Rebuilds the adapter from scratch rather than notifying the old one. It scrolls back to
        /// the selected row when there is one, then reloads ServiciosRejilla so later state checks
        /// see current data. It touches the list view, so callers post it with RunOnUiThread;
        /// errors are logged and not rethrown.
        /// </summary>
        private void RefrescaUI()
        {
            try
            {
                listView.InvalidateViews();
                this.ListAdapterRejilla = Adaptadores.GetAdaptadorServicios(this);
                listView.Adapter = ListAdapterRejilla;
                listView.InvalidateViews();

                if (IndiceSeleccionado != -1)
                {
                    listView.SetSelection(IndiceSeleccionado);
                }

                // Reloaded after the adapter, so ControlarAccion reads the same states that the
                // refreshed rows show.
                SERVICIO service = new SERVICIO();
                this.ServiciosRejilla = service.GetAllActive();

            }
            catch (Exception ex)
            {
                ShUtils.GenerarInformacion($"HResult: {ex.HResult.ToString()} - Exception: {ex.Message} - Inner Exception: {ex.InnerException?.Message} - Source: {ex.Source} - Stack Trace: {ex.StackTrace}", 0, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The server update is forced only after the pending-data transmission task completes;
        /// callers cannot await this method.
        /// </summary>
        private async void ComprobarDatosPendientesActualizar()
        {
            await Negocios.TransmitirDatosPendientes(this);
            Negocios.ForzarActualizacionServidor();

        }

        #endregion

        #region Configuracion interfaz y listeners

        /// <summary>
        /// Replaces the adapter with a new one each call; it is used after every accept, reject,
        /// start or finish to reload the rows. ChoiceMode.Single keeps at most one row highlighted.
        /// </summary>
        private void CargarServicios()
        {

            this.ListAdapterRejilla = Adaptadores.GetAdaptadorServicios(this);
            listView.Adapter = ListAdapterRejilla;

            listView.SetFooterDividersEnabled(true);
            listView.SetSelector(Resource.Drawable.select_option);
            //Activa la seleccion de elementos con un click
            listView.ChoiceMode = ChoiceMode.Single;
        }

        /// <summary>
        /// Opens statistics for the current selection; the button is enabled only when the index is
        /// 0 or more.
        /// </summary>
        void btResultados_Click(object sender, EventArgs e)
        {
            ShUtils.EjecutarAccionServicios(IndiceSeleccionado, this, ShUtils.EnAccionAplicacion.AbrirEstadisticaServicio);
        }

        /// <summary>
        /// Finish flow. SetMatricula runs for the selected row before the action, and the index is
        /// reset to -1 straight after. The Dismissed handler therefore re-evaluates with no
        /// selection. The static Dismissed event is cleared first so that handlers from earlier
        /// clicks do not also run.
        /// </summary>
        void btFin_Click(object sender, EventArgs e)
        {
            try
            {
                ObtenerPosicionActual();

                SetMatricula(IndiceSeleccionado);

                ShUtils.EjecutarAccion(IndiceSeleccionado, this, ShUtils.AccionServicio.FinServicio);
                IndiceSeleccionado = -1;
                ShUtils.ClearEventInvocations(typeof(ShUtils), "Dismissed");
                ShUtils.Dismissed += (object s, ShUtils.DialogEventArgs args) =>
                {
                    try
                    {
                        CargarServicios();
                        // With the index at -1 and rows present, the lookup in ControlarAccion
                        // throws and its catch disables all four buttons.
                        ControlarAccion(IndiceSeleccionado);

                        // Covers the empty case, where ControlarAccion returns without touching
                        // the buttons because ServiciosRejilla has no items.
                        if (ListAdapterRejilla.Count == 0)
                        {
                            ActivarDesactivarBotones(btFin, false);
                            ActivarDesactivarBotones(btInicio, false);
                            ActivarDesactivarBotones(btTareas, false);
                            ActivarDesactivarBotones(btResultados, false);
                        }

                        this.RunOnUiThread(() => RefrescaUI());
                    }
                    catch (Exception ex)
                    {
                        ShUtils.GenerarInformacion($"HResult: {ex.HResult.ToString()} - Exception: {ex.Message} - Inner Exception: {ex.InnerException?.Message} - Source: {ex.Source} - Stack Trace: {ex.StackTrace}", 0, MethodBase.GetCurrentMethod().Name);
                    }
                };
            }
            catch (Exception ex)
            {
                ShUtils.GenerarInformacion($"HResult: {ex.HResult.ToString()} - Exception: {ex.Message} - Inner Exception: {ex.InnerException?.Message} - Source: {ex.Source} - Stack Trace: {ex.StackTrace}", 0, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// If the cached list is empty it is reloaded once; if it is still empty the click is
        /// ignored. Otherwise the tapped position becomes the selection, the buttons are
        /// re-evaluated and the list is refreshed. Exceptions from this path are discarded.
        /// </summary>
        void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                if (ServiciosRejilla.Count == 0)
                {
                    SERVICIO service = new SERVICIO();
                    this.ServiciosRejilla = service.GetAllActive();

                    if (ServiciosRejilla.Count == 0)
                    {
                        return;
                    }
                }

                IndiceSeleccionado = e.Position;

                ControlarAccion(IndiceSeleccionado);

                this.RunOnUiThread(() =>
               {
                   RefrescaUI();
               });
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Sets the button state from the ESTADO of the row at the IndiceSeleccionado field; the
        /// parameter only decides whether btResultados is enabled. For example, a row in state "A"
        /// ends with Inicio and Tareas on and Fin off, state "N" opens the accept/reject popup and
        /// leaves only Resultados on, and any other state leaves Fin, Inicio and Tareas on. An
        /// index out of range lands in the catch, which disables all four buttons.
        /// </summary>
        void ControlarAccion(int indiceSeleccionado)
        {
            bool nuevo = false;
            bool aceptado = false;

            if (ServiciosRejilla.Count > 0)
            {
                try
                {
                    // With an empty list view the index becomes -1, which makes the lookup below
                    // throw into the catch that disables every button.
                    if (listView.Count == 0)
                        this.IndiceSeleccionado = -1;


                    string estado = "";
                    estado = ServiciosRejilla[IndiceSeleccionado].ESTADO;
                    switch (estado)
                    {
                        case "N":
                            nuevo = true;
                            break;
                        case "A":
                            aceptado = true;

                            break;
                    }



                    ActivarDesactivarBotones(btFin, true);
                    ActivarDesactivarBotones(btInicio, true);
                    ActivarDesactivarBotones(btTareas, true);
                    ActivarDesactivarBotones(btResultados, false);

                    if (indiceSeleccionado >= 0)
                        ActivarDesactivarBotones(btResultados, true);


                    if (nuevo)
                    {
                        // The accept/reject popup is anchored to btTareas; the buttons below are
                        // disabled while it is open.
                        EjecutaOpcionesMenuAceptar(btTareas, new EventArgs());
                        listView.LongClickable = false;

                        //Si hay elementos nuevos no se puede realizar ninguna acción
                        ActivarDesactivarBotones(btTareas, false);
                        ActivarDesactivarBotones(btInicio, false);
                        ActivarDesactivarBotones(btFin, false);
                    }
                    else
                    {
                        listView.LongClickable = true;
                        if (aceptado)
                        {
                            ActivarDesactivarBotones(btInicio, true);
                            ActivarDesactivarBotones(btFin, false);
                        }
                    }
                }
                catch (Exception ex)
                {
                    ActivarDesactivarBotones(btResultados, false);
                    ActivarDesactivarBotones(btTareas, false);
                    ActivarDesactivarBotones(btInicio, false);
                    ActivarDesactivarBotones(btFin, false);
                }
            }
        }

        /// <summary>
        /// Start flow. Unlike finish, it keeps IndiceSeleccionado, so the Dismissed handler
        /// re-evaluates the same row. The list is also refreshed immediately, without waiting for
        /// the dialog.
        /// </summary>
        void btInicio_Click(object sender, EventArgs e)
        {
            try
            {
                ObtenerPosicionActual();

                SetMatricula(IndiceSeleccionado);
                ShUtils.EjecutarAccion(IndiceSeleccionado, this, ShUtils.AccionServicio.InicioServicio);

                ShUtils.ClearEventInvocations(typeof(ShUtils), "Dismissed");
                ShUtils.Dismissed += (object s, ShUtils.DialogEventArgs args) =>
                {
                    try
                    {
                        CargarServicios();
                        ControlarAccion(IndiceSeleccionado);
                        this.RunOnUiThread(() => RefrescaUI());
                    }
                    catch (Exception ex)
                    {
                        ShUtils.GenerarInformacion($"HResult: {ex.HResult.ToString()} - Exception: {ex.Message} - Inner Exception: {ex.InnerException?.Message} - Source: {ex.Source} - Stack Trace: {ex.StackTrace}", 0, MethodBase.GetCurrentMethod().Name);
                    }
                };

                this.RunOnUiThread(() => RefrescaUI());
            }
            catch (Exception ex)
            {
                ShUtils.GenerarInformacion($"HResult: {ex.HResult.ToString()} - Exception: {ex.Message} - Inner Exception: {ex.InnerException?.Message} - Source: {ex.Source} - Stack Trace: {ex.StackTrace}", 0, MethodBase.GetCurrentMethod().Name);
            }
        }

        void btTareas_Click(object sender, EventArgs e)
        {
            this.EjecutarSeleccion();
        }

        /// <summary>
        /// Long press selects the row and opens its tasks directly, without ControlarAccion; it is
        /// disabled while a row in state "N" is selected.
        /// </summary>
        void listView_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {

            IndiceSeleccionado = e.Position;

            this.EjecutarSeleccion();

        }
        /// <summary>
        /// SetMatricula for the selected row runs before tasks are opened; exceptions from either
        /// call are discarded.
        /// </summary>
        void EjecutarSeleccion()
        {
            try
            {
                SetMatricula(IndiceSeleccionado);
                ShUtils.EjecutarAccionServicios(IndiceSeleccionado, this, ShUtils.EnAccionAplicacion.AbrirTareas);
            }
            catch (Exception)
            {
            }
        }
        void EjecutaCierreAplicacion(object sender, EventArgs e)
        {
            ShUtils.EjecutarAccionServicios(IndiceSeleccionado, this, ShUtils.EnAccionAplicacion.SalidaAplicacion);
        }

        /// <summary>
        /// Inflates the popup menu resource into the options menu and titles the item whose id is 0
        /// with the validated user's name.
        /// </summary>
        public override bool OnPrepareOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.menu_popup, menu);
            InvalidateOptionsMenu();
            menu.FindItem(0).SetTitle(ShUtils.UsuarioValidado.Nombre);
            return base.OnPrepareOptionsMenu(menu);
        }




        /// <summary>
        /// Builds a popup anchored to the tapped image, with the first item titled with the user's
        /// name. Existing MenuItemClick handlers are cleared before one is added, so a single
        /// handler reacts. The handler tests each item id in turn and runs the matching action.
        /// </summary>
        void EjecutaOpcionesMenu(object sender, EventArgs e)
        {
            try
            {
                var menu = new PopupMenu(this, (ImageView)sender);

                var fields = menu.Class.GetDeclaredField("mPopup");
                fields.Accessible = true;
                var mPopup = fields.Get(menu);
                // Reads the private mPopup field through Java reflection and calls
                // setForceShowIcon(true) so item icons are drawn. If that member is not found, the
                // outer catch logs the error and the menu is never shown.
                mPopup.Class.GetDeclaredMethod("setForceShowIcon", Java.Lang.Boolean.Type).Invoke(mPopup, true);

                menu.Inflate(Resource.Menu.menu_popup);
                menu.Menu.GetItem(0).SetTitle(ShUtils.UsuarioValidado.Nombre);
                InvalidateOptionsMenu();

                menu.Show();

                ShUtils.ClearEventInvocations(menu, nameof(PopupMenu.MenuItemClick));
                menu.MenuItemClick += (object s1, PopupMenu.MenuItemClickEventArgs arg1) =>
                  {
                      try
                      {

                          if (arg1 != null)
                          {
                              ObtenerPosicionActual();

                              int? Orden = arg1?.Item?.Order;

                              if (arg1?.Item?.ItemId == Resource.Id.menActualizarEstado)
                              {
                                  ShUtils.MostrarMensaje(this, "No tiene permisos para eliminar servicios");
                              }

                              if (arg1?.Item?.ItemId == Resource.Id.mnEsBorrarTodosServicios)
                              {
                                  // Deletes the stored records and then runs the exit action.
                                  ShComandos.EliminarRegistros(true);

                                  ShUtils.EjecutarAccionServicios(IndiceSeleccionado, this, ShUtils.EnAccionAplicacion.SalidaAplicacion);
                              }
                              if (arg1?.Item?.ItemId == Resource.Id.menActualizarServicios)
                              {
                                  ShUtils.MostrarMensaje(this, "Carga Servicios", $"Comprobando existencia nuevos servicios... ", ToastLength.Short);
                                  // Runs on a pool task, so the Wait inside
                                  // ComprobarExistenciaNuevosServicios blocks that task rather
                                  // than the UI thread.
                                  Task.Run(() => this.ComprobarExistenciaNuevosServicios());
                              }
                              if (arg1?.Item?.ItemId == Resource.Id.menSalir)
                              {
                                  ShUtils.EjecutarAccionServicios(IndiceSeleccionado, this, ShUtils.EnAccionAplicacion.SalidaAplicacion);
                              }
                              if (arg1?.Item?.ItemId == Resource.Id.menAcercaDe)
                              {
                                  ShUtils.EjecutarAccionServicios(IndiceSeleccionado, this, ShUtils.EnAccionAplicacion.AcercaDe);
                              }
                              // The && short-circuits, so the copy is tried only for this item,
                              // and the email is sent only when the copy returns true.
                              if (arg1?.Item?.ItemId == Resource.Id.mnCopiarRutaPublica && ShComandos.CopiarRutaPrivadaAPublica(this))
                              {
                                  ShComandos.EnviarEmail(this);
                              }
                              if (arg1?.Item?.ItemId == Resource.Id.mnActualizar)
                              {
                                  ShComandos.ActualizarAplicacion(this);
                              }

                              menu = null;
                          }
                      }
                      catch (Exception ex)
                      {
                          ShUtils.GenerarInformacion($"HResult: {ex.HResult.ToString()} - Exception: {ex.Message} - Inner Exception: {ex.InnerException?.Message} - Source: {ex.Source} - Stack Trace: {ex.StackTrace}", 0, $"Delegado -{MethodBase.GetCurrentMethod().Name}");
                      }
                  };
            }
            catch (Exception ex)
            {
                ShUtils.GenerarInformacion($"HResult: {ex.HResult.ToString()} - Exception: {ex.Message} - Inner Exception: {ex.InnerException?.Message} - Source: {ex.Source} - Stack Trace: {ex.StackTrace}", 0, MethodBase.GetCurrentMethod().Name);
            }

        }

        /// <summary>
        /// Handles only the update request code and maps its result to a toast: Ok means installed,
        /// FirstUser means cancelled by the user, and Canceled means installation failed.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            if (requestCode == Keys.Constante_Actualizar)
            {
                if (resultCode == Result.Ok)
                {
                    ShUtils.MostrarMensaje(this, "Actualizar", "Aplicación instalada correctamente", ToastLength.Long);
                }
                if (resultCode == Result.FirstUser)
                {
                    ShUtils.MostrarMensaje(this, "Actualizar", "Instalación cancelada por usuario", ToastLength.Long);
                }
                if (resultCode == Result.Canceled)
                {
                    ShUtils.MostrarMensaje(this, "Actualizar", "Aplicación no ha podido ser instalada", ToastLength.Long);
                }
            }

        }


        /// <summary>
        /// Accept/reject popup for the selected row, built with the same reflective icon setup. The
        /// handler does nothing without a selection, and the service id is read from
        /// ServiciosRejilla at that index. Accept keeps the selection, while reject resets it to
        /// -1. Both close the popup and reload the list, and a refresh is posted in every case.
        /// </summary>
        void EjecutaOpcionesMenuAceptar(object sender, EventArgs e)
        {
            PopupMenu menuAceptarRechazar = new PopupMenu(this, btTareas);
            var fields = menuAceptarRechazar.Class.GetDeclaredField("mPopup");
            fields.Accessible = true;
            var mPopup = fields.Get(menuAceptarRechazar);
            mPopup.Class.GetDeclaredMethod("setForceShowIcon", Java.Lang.Boolean.Type).Invoke(mPopup, true);

            menuAceptarRechazar.Inflate(Resource.Menu.menu_aceptar_rechazar);

            menuAceptarRechazar.Show();
            ShUtils.ClearEventInvocations(menuAceptarRechazar, nameof(PopupMenu.MenuItemClick));
            menuAceptarRechazar.MenuItemClick += delegate (object s1, PopupMenu.MenuItemClickEventArgs arg1)
              {
                  try
                  {
                      if (IndiceSeleccionado >= 0)
                      {

                          if (ServiciosRejilla.Count == 0)
                          {
                              SERVICIO service = new SERVICIO();
                              this.ServiciosRejilla = service.GetAllActive();

                              if (ServiciosRejilla.Count == 0)
                              {
                                  return;
                              }
                          }




                          ObtenerPosicionActual();

                          int Orden = arg1.Item.Order;
                          int id = ServiciosRejilla[IndiceSeleccionado].idServicio;

                          if (arg1.Item.ItemId == Resource.Id.mnAceptarServicio)
                          {
                              ShComandos.AceptarServicio(id);

                              CargarServicios();
                              menuAceptarRechazar.Dismiss();
                          }

                          if (arg1.Item.ItemId == Resource.Id.mnRechazarServicio)
                          {
                              ShComandos.RechazarServicio(id);

                              CargarServicios();
                              this.IndiceSeleccionado = -1;
                              menuAceptarRechazar.Dismiss();
                          }
                          RunOnUiThread(() =>
                          {
                              RefrescaUI();
                          });
                      }
                  }
                  catch (Exception ex)
                  {
                      ShUtils.GenerarInformacion($"HResult: {ex.HResult.ToString()} - Exception: {ex.Message} - Inner Exception: {ex.InnerException?.Message} - Source: {ex.Source} - Stack Trace: {ex.StackTrace}", 0, MethodBase.GetCurrentMethod().Name);
                  }
              };
        }

        /// <summary>
        /// Same accept/reject logic, taking the id from ServicioActualPorIndice. It leaves the
        /// selection unchanged and does not refresh the UI.
        /// </summary>
        void Menu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs arg1)
        {
            ObtenerPosicionActual();

            int Orden = arg1.Item.Order;

            var id = ServicioActualPorIndice(IndiceSeleccionado);

            if (arg1.Item.ItemId == Resource.Id.mnAceptarServicio)
            {
                ShComandos.AceptarServicio(id);
                CargarServicios();
            }

            if (arg1.Item.ItemId == Resource.Id.mnRechazarServicio)
            {
                ShComandos.RechazarServicio(id);
                CargarServicios();
            }
        }


        /// <summary>
        /// Finishes any child activity started with request code 0, then runs the exit action
        /// instead of the default back behaviour.
        /// </summary>
        public override void OnBackPressed()
        {
            FinishActivity(0);
            ShUtils.EjecutarAccionServicios(IndiceSeleccionado, this, EnAccionAplicacion.SalidaAplicacion);
        }

        #endregion

        #region Gps

        /// <summary>
        /// Only the network provider is checked. When it exists and is enabled, btruta is shown if
        /// one is given and updates are requested with the configured time and distance, with this
        /// activity as listener. Otherwise, or on any error, the GPS icon is dimmed to 0.4 alpha.
        /// </summary>
        internal void ComprobarGPS(ImageButton btruta, ImageView imggps)
        {
            try
            {
                locMgr = GetSystemService(Context.LocationService) as LocationManager;

                long tiempoGPS = ObtenerTiempoGPS();
                float distanciaGPS = ObtenerMetrosGPS();

                bool redHabilitada = locMgr.AllProviders.Contains(LocationManager.NetworkProvider) &&
                       locMgr.IsProviderEnabled(LocationManager.NetworkProvider);

                

                if (redHabilitada)
                {

                    if (btruta != null)
                        btruta.Visibility = ViewStates.Visible;

                    //Si no está desactivado el gps comienza a monitorizar la posición
                    locMgr.RequestLocationUpdates(LocationManager.NetworkProvider, tiempoGPS, distanciaGPS, this);
                }
                else
                {
                    ImgGps.Alpha = 0.4F;

                }
            } catch(Exception ex)
            {
                ImgGps.Alpha = 0.4F;
            }
        }

        #endregion

        #region OnCreate,OnStart,OnResume,OnPause,OnStop

        protected override void OnStart()
        {
            base.OnStart();
        }

        protected override void OnResume()
        {
            base.OnResume();
            ComprobarGPS(null, ImgGps);
            ShUtils.DelegadoCambioConexion(this);
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Removes the listener registered in ComprobarGPS; this pairs with the request made in
            // OnResume.
            locMgr.RemoveUpdates(this);
        }

        protected override void OnStop()
        {
            base.OnStop();
        }


        #endregion

        #region Implementación interface ILocation


        /// <summary>
        /// GuardarHistorial is async void, so the callback returns before the fix is stored.
        /// </summary>
        public void OnLocationChanged(Location location)
        {
            GuardarHistorial(location);
        }

        async void GuardarHistorial(Location location)
        {
            await ShUtils.AlmacenarHistorial(this.Historial, location);
        }

        /// <summary>
        /// Dims the GPS icon and disables it; OnProviderEnabled restores full opacity.
        /// </summary>
        public void OnProviderDisabled(string provider)
        {
            ImgGps.Enabled = false;
            ImgGps.Alpha = 0.4F;
        }

        public void OnProviderEnabled(string provider)
        {
            ImgGps.Enabled = true;
            ImgGps.Alpha = 1;
        }

        /// <summary>
        /// Shows the new availability status as a toast.
        /// </summary>
        public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras)
        {
            ShUtils.MostrarMensaje(this, $"disponibilidad gps cambiada a{status.ToString()}");
        }

        #endregion

        #region Métodos locales

        /// <summary>
        /// Has an empty body, so calls from the handlers have no effect; positions reach Historial
        /// only through OnLocationChanged.
        /// </summary>
        void ObtenerPosicionActual()
        {
            //Ahora ya se hace automaticamente en cada uno de los eventos que se producen.
        }



        #endregion

    }
}
