/*
 * Downloads a carrier's services from the web API and stores them in the local SQLite database. It
 * also applies the server's deletion lists and queued change messages. ObtenerServiciosDesdeWeb
 * posts the credentials, deserializes the reply into a new ServicioWebPlus and passes each
 * SERVICIO to ProcesarServicio. ProcesarServicio either inserts the service with its tasks and
 * goods, or hands an already stored service to ActualizarTareas. When the CartaPorteGruas
 * parameter is on, ExisteTicket and GetTicket then fetch a control ticket and store it for each
 * task that has no document yet. Most failures are logged and swallowed, so callers see null,
 * false or a partial result rather than an exception.
 */
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Serialization.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MelmeVel.Modelo.Salida
{
    /// <summary>
    /// Serves both as the target type for the deserialized service list and as the entry point for
    /// the download and queue operations, which are instance methods called on an existing object.
    /// </summary>
    public class ServicioWebPlus
    {
        /// <summary>
        /// Filled by the JSON deserializer from the response body; ObtenerServiciosDesdeWeb
        /// iterates the deserialized object's list, not this instance's own list.
        /// </summary>
        public List<SERVICIO> Servicios
        {
            get { return mSERVICIO; }
            set { mSERVICIO = value; }
        }
        private TAREA[] mTAREAS;
        public TAREA[] TAREAS { get { return mTAREAS; } }
        /// <summary>
        /// Starts as an empty list, so reading Servicios on a freshly constructed object yields no
        /// items instead of null.
        /// </summary>
        List<SERVICIO> mSERVICIO = new List<SERVICIO>();

        public ServicioWebPlus()
        {
        }

        /// <summary>
        /// Returns the deserialized object with its services already persisted. Returns null when
        /// there is no response or an empty body. If an exception is thrown mid-loop, it returns
        /// the object as it stands, with earlier services stored and later ones skipped.
        /// </summary>
        internal async Task<ServicioWebPlus> ObtenerServiciosDesdeWeb(string keysubempresa, string token, string fecha)
        {
            // MODIFICADO carries the date passed in as fecha, sent with the token and company key
            // in the POST body.
            var lcSerializado = JsonConvert.SerializeObject(new Entrada.ServiciosSolicitar()
            {
                TOKEN = token,
                KEYSUBEMPRESA = keysubempresa,
                MODIFICADO = fecha
            });
            // Starts at 1 so that a failure before the loop, such as during the request or
            // deserialization, is logged with step 1 rather than an element index.
            int Paso = 1;
            ServicioWebPlus server = null;
            IRestResponse response = null;
            try
            {
                response = ShUtils.GetResponse("api/wap/serviciostransportista", lcSerializado, Method.POST);
                if (response == null)
                {
                    return null;
                }
                if (string.IsNullOrEmpty(response.Content))
                    return null;

                JsonDeserializer deserial = new JsonDeserializer();
                // Deserializes the whole response into a new ServicioWebPlus. The returned object
                // is this new one, not the instance the method was called on.
                server = deserial.Deserialize<ServicioWebPlus>(response);
                var contenidoResponse = response.Content;
                foreach (SERVICIO item in server.Servicios)
                {

                    // Paso holds the index of the service being processed, so the error log shows
                    // which element failed. IndexOf returns the first equal element, so duplicates
                    // report the earlier index.
                    Paso = server.Servicios.IndexOf(item);
                    // ProcesarServicio catches its own exceptions, so a failing service is logged
                    // and the loop continues to the next one.
                    ProcesarServicio(Paso, contenidoResponse, item);

                    // The parameter is read for every service. ExisteTicket runs only when the
                    // parameter is on, and a ticket is requested only when at least one task lacks
                    // a stored document.
                    if (ShUtils.GetParametroBooleano(ShUtils.EnParametrosWap.CartaPorteGruas) && !ExisteTicket(item))
                    {
                        await GetTicket(item, keysubempresa, token);

                    }


                }


            }
            catch (Exception ex)
            {
                // server may still be null here if the failure happened before or during
                // deserialization.
                ShUtils.GenerarError(ex, Paso, "ObtenerServiciosDesdeWeb Contenido recibido<>");
                return server;
            }

            return server;
        }

        /// <summary>
        /// Returns true only if every task's stored counterpart, looked up by IDLINEAPEDIDO and
        /// company, already has a control document. A service with an empty task list yields true,
        /// so no ticket is requested for it. Once Existe becomes false, the &amp;&amp;
        /// short-circuits the remaining ExisteDocumento calls, but the stored-task lookup still
        /// runs for each task.
        /// </summary>
        internal bool ExisteTicket(SERVICIO Elemento)
        {
            bool Existe = true;
            foreach (TAREA tarea in Elemento.TAREAS)
            {
                TAREA tareaBase = tarea.GetTareaPorLINEAPEDIDO(tarea.IDLINEAPEDIDO, Elemento.EMPRESA);
                MelmeVel.Modelo.Impresion.DocumentoControl docum = new MelmeVel.Modelo.Impresion.DocumentoControl();
                Existe = Existe && docum.ExisteDocumento(tareaBase.idTarea, Elemento.EMPRESA);
            }
            return Existe;
        }

        /// <summary>
        /// Makes one request per service, keyed by its CODIGOPEDIDO. The single ticket returned is
        /// copied into a separate DocumentoControl row for each stored task that has no document
        /// yet. Tasks that already have one are left unchanged. Any exception is logged as
        /// information and not rethrown.
        /// </summary>
        internal async Task GetTicket(SERVICIO Servicio, string keysubempresa, string token)
        {
            try
            {
                MelmeVel.Modelo.Entrada.SolicitudTicketControl solicitar = new Entrada.SolicitudTicketControl()
                {
                    KEYSUBEMPRESA = keysubempresa,
                    TOKEN = token,
                    CODSERVICIO = Servicio.CODIGOPEDIDO
                };
                // A null result means no ticket was returned, and nothing is written.
                Entrada.TicketControl resultado = ShUtils.SendJson<Entrada.TicketControl>(Keys.URLBASE + "api/wap/getticketcontrol", solicitar, Method.POST);

                if (resultado != null)
                {
                    foreach (TAREA tarea in Servicio.TAREAS)
                    {
                        TAREA tareaGrabar = tarea.GetTareaPorLINEAPEDIDO(tarea.IDLINEAPEDIDO, Servicio.EMPRESA);
                        MelmeVel.Modelo.Impresion.DocumentoControl docum = new MelmeVel.Modelo.Impresion.DocumentoControl();
                        if (!docum.ExisteDocumento(tareaGrabar.idTarea, Servicio.EMPRESA))
                        {
                            MelmeVel.Modelo.Impresion.DocumentoControl grabar = new MelmeVel.Modelo.Impresion.DocumentoControl();
                            grabar.idServicio = Servicio.idServicio;
                            grabar.IdLineaItinerario = tareaGrabar.IDLINEAPEDIDO;
                            grabar.idTarea = tareaGrabar.idTarea;
                            grabar.ChasisMatricula = resultado.ChasisMatricula;
                            grabar.CodigoPedido = resultado.CodigoPedido;
                            grabar.DestinoPoblacion = resultado.DestinoPoblacion;
                            grabar.DestinoProvincia = resultado.DestinoProvincia;
                            grabar.DireccionCargador = resultado.DireccionCargador;
                            grabar.DireccionTransportista = resultado.DireccionTransportista;
                            grabar.Fecha = resultado.Fecha;
                            grabar.Kilos = resultado.Kilos;
                            grabar.MatriculaCamion = resultado.MatriculaCamion;
                            grabar.MatriculaRemolque = resultado.MatriculaRemolque;
                            grabar.Modelo = resultado.Modelo;
                            grabar.NifCargador = resultado.NifCargador;
                            grabar.NifTransportista = resultado.NifTransportista;
                            grabar.NombreCargador = resultado.NombreCargador;
                            grabar.NombreTransportista = resultado.NombreTransportista;
                            grabar.Numero = resultado.Numero;
                            grabar.OrigenPoblacion = resultado.OrigenPoblacion;
                            grabar.OrigenProvincia = resultado.OrigenProvincia;
                            grabar.PoblacionCargador = resultado.PoblacionCargador;
                            grabar.PoblacionTransportista = resultado.PoblacionTransportista;
                            grabar.ProvinciaCargador = resultado.ProvinciaCargador;
                            grabar.ProvinciaTransportista = resultado.ProvinciaTransportista;
                            grabar.TelefonoCargador = resultado.TelefonoCargador;
                            grabar.TelefonoTransportista = resultado.TelefonoTransportista;
                            // Takes the text after the first underscore in the company key, e.g.
                            // "abc_12_x" gives "12". A key without an underscore throws
                            // IndexOutOfRangeException, which the catch below logs.
                            grabar.codEmpresa = keysubempresa.Split('_')[1];
                            grabar.InsertarDatos(grabar);
                        }

                    }

                }

            }
            catch (Exception ex)
            {
                ShUtils.GenerarInformacion("HResult: " + ex.HResult.ToString() +
            " - Exception: " + ex.Message +
            " - Inner Exception: " + ex.InnerException?.Message +
            " - Source: " + ex.Source +
            " - Stack Trace: " + ex.StackTrace, 0, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// A service found by its key keeps its stored id and only has its task list reconciled. A
        /// new service is inserted with ESTADO "N" and announced, then its tasks and each task's
        /// goods are inserted. Exceptions, including a failed insert, are logged with step 0 and
        /// swallowed. Paso is used only in the "no tasks" message.
        /// </summary>
        internal static void ProcesarServicio(int Paso, string contenidoResponse, SERVICIO item)
        {
            try
            {
                if (item.ExistePorClave(item))
                {
                    // The incoming item has no local id yet, so the stored id is copied in before
                    // ActualizarTareas queries tasks by idServicio.
                    item.idServicio = item.GetIdPorClave(item);
                    ActualizarTareas(item);
                }
                else
                {
                    item.ESTADO = "N";
                    if (!item.InsertarDatos(item))
                        throw new InvalidOperationException(String.Format("No se pudo insertar el servicio con código pedido {0}", item.CODIGO));
                    else
                        Clases.Negocios.ServicioNuevoServicioRecibido(item, item.idServicio);

                    // Tasks are written only if the insert left a positive idServicio on the item.
                    // Otherwise, or when TAREAS is null, the raw response is logged instead.
                    if (item.TAREAS != null && item.idServicio > 0)
                    {
                        foreach (TAREA tarea in item.TAREAS)
                        {


                            // Each task is tied to the new service and company, and FECHAREAL is
                            // cleared before saving.
                            tarea.idServicio = item.idServicio;
                            tarea.EMPRESA = item.EMPRESA;
                            tarea.FECHAREAL = "";
                            tarea.GuardarComprobandoExistePorClaveCodigoCero(tarea);
                            if (tarea.MERCANCIAS != null)
                            {
                                foreach (MERCANCIAS mercancia in tarea.MERCANCIAS)
                                {
                                    // Goods take the task's idTarea after the task has been saved.
                                    mercancia.idTarea = tarea.idTarea;
                                    mercancia.InsertarDatos(mercancia);
                                }
                            }

                        }
                    }
                    else
                        ShUtils.GenerarInformacion($"Servicio sin tareas: {item.idServicio} Tareas: {item.TAREAS?.Count}. <{contenidoResponse}>", Paso, "ObtenerServiciosDesdeWeb");
                }
            }
            catch (Exception ex)
            {
                ShUtils.GenerarInformacion("HResult: " + ex.HResult.ToString() +
                                            " - Exception: " + ex.Message +
                                            " - Inner Exception: " + ex.InnerException?.Message +
                                            " - Source: " + ex.Source +
                                            " - Stack Trace: " + ex.StackTrace, 0, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        internal static void ActualizarTareas(SERVICIO item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item), "El parámetro no puede ser nulo");
            }

            try
            {
                // The connection opens with a 3 second busy timeout. It is closed on every path,
                // before the catch below runs.
                using SQLite.SQLiteConnection db = new SQLite.SQLiteConnection(MelmeVel.Clases.ShComandos.GetRuta(), true)
                {
                    BusyTimeout = TimeSpan.FromSeconds(3) // Ajusta el valor según tus necesidades
                };
                // A null company becomes an empty string so the parameterised query compares
                // against "" instead of NULL.
                if (item.EMPRESA == null)
                    item.EMPRESA = "";

                List<TAREA> tareasEnBase = db.Query<TAREA>("SELECT * FROM TAREA where EMPRESA=? AND idServicio=?", item.EMPRESA, item.idServicio);
                if (tareasEnBase.Count > 0)
                {
                    foreach (TAREA tarea in item.TAREAS)
                    {
                        var tareaOld = tareasEnBase.FirstOrDefault(x => x.IDLINEAPEDIDO == tarea.IDLINEAPEDIDO);
                        if (tareaOld == null)
                        {

                            tarea.idServicio = item.idServicio;
                            tarea.EMPRESA = item.EMPRESA;
                            tarea.FECHAREAL = "";
                            db.Insert(tarea);
                        }
                    }
                    // Re-reads the tasks after the inserts so the deletion pass sees the same rows
                    // that are now stored.
                    tareasEnBase = db.Query<TAREA>("SELECT * FROM TAREA where EMPRESA=? AND idServicio=?", item.EMPRESA, item.idServicio);
                    foreach (var tarea in tareasEnBase)
                    {
                        var tareaNueva = item.TAREAS.FirstOrDefault(x => x.IDLINEAPEDIDO == tarea.IDLINEAPEDIDO);
                        if (tareaNueva == null)
                        {
                            db.Delete(tarea);
                        }
                    }
                }
                db.Close();

            }
            catch (Exception ex)
            {
                // On a locked database, it waits 100 ms and calls itself again with the same item.
                // Each retry opens a new connection, and there is no limit on the number of
                // attempts. The error is logged whether or not a retry ran.
                if (ex.HResult == -2146233088 && ex.Message.Contains("database is locked"))
                {
                    Task.Delay(100).Wait();
                    ActualizarTareas(item);
                }
                ShUtils.GenerarError(ex, 4, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// Fetches the service codes the server marks as deleted and removes each one that exists
        /// locally for the current company. Returns true only if every attempted removal succeeded.
        /// An empty body or any exception, including a null response, gives false.
        /// </summary>
        internal async Task<bool> ObtenerYProcesarServiciosAEliminar(string keysubempresa, string token)
        {
            MelmeVel.Modelo.Entrada.ServicioEliminar solicitarPendienteBorrar = new Entrada.ServicioEliminar();
            solicitarPendienteBorrar.KEYSUBEMPRESA = keysubempresa;
            solicitarPendienteBorrar.TOKEN = token;

            string lcSerializado = JsonConvert.SerializeObject(solicitarPendienteBorrar);
            IRestResponse response = null;

            Boolean Correcto = true;
            try
            {
                response = ShUtils.GetResponse("/api/wap/servicioseliminadosamovil", lcSerializado, Method.POST);

                if (string.IsNullOrEmpty(response.Content))
                    return false;

                JsonDeserializer deserial = new JsonDeserializer();
                Entrada.ServicioEliminarRespuesta respuesta = deserial.Deserialize<Entrada.ServicioEliminarRespuesta>(response);
                SERVICIO sbase = new SERVICIO();
                foreach (int item in respuesta.listaServiciosEliminados)
                {
                    // A returned CODIGO of 0 is treated as not found locally, and that code is
                    // skipped without affecting the result.
                    sbase = sbase.GetServicioPorCodigo(item, ShUtils.GetEmpresaActual("ObtenerYProcesarServiciosAEliminar"));
                    if (sbase.CODIGO != 0)
                        Correcto &= sbase.EliminarServicio(sbase);
                }
                return Correcto;

            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the driver's MT message queue and applies the messages grouped by type, not in
        /// list order: task deletions first, then new tasks, then control-document attachments.
        /// Each message's JSON is Base64-decoded before deserialization. A null list returns true,
        /// and an exception outside the attachment block returns false.
        /// </summary>
        internal async Task<bool> ObtenerYProcesarColaNuevaMensajes(string keysubempresa, string token, string CodigoConductorZalsatec)
        {

            string tipo = nameof(ColaMensajes.enTipoMensaje.MT);
            // Builds a path of the form /key/driver/MT. Any '+' in the company key is replaced
            // with '-' before it goes into the URL.
            string urlExtra = "/" + keysubempresa.Replace("+", "-") + "/" + CodigoConductorZalsatec + "/" + tipo;
            bool Bien = true;
            Boolean Bien2 = true;
            try
            {
                List<Modelo.Entrada.ewap_colaprocesos> lista = ShUtils.RecibirGET<List<Modelo.Entrada.ewap_colaprocesos>>("api/wapcolas/obtener" + urlExtra);


                if (lista != null)
                {
                    SERVICIO sbase = new SERVICIO();

                    foreach (Modelo.Entrada.ewap_colaprocesos P in lista.Where(p => p.TIPO == Convert.ToInt32(ColaMensajes.enTipoMensaje.BorradoTareas)))
                    {
                        eIntegra_TareasCambios editar = Newtonsoft.Json.JsonConvert.DeserializeObject<eIntegra_TareasCambios>(ShUtils.Base64Descodificar(P.JSON));
                        // Each deletion is applied for the current company by line id, and its
                        // success is ANDed into Bien.
                        Bien &= sbase.EliminarTarea(ShUtils.GetEmpresaActual("ObtenerYProcesarColaNuevaMensajes"), editar.idLineaPedido);
                    }
                    foreach (Modelo.Entrada.ewap_colaprocesos P in lista.Where(p => p.TIPO == Convert.ToInt32(ColaMensajes.enTipoMensaje.NuevasTareas)))
                    {
                        eIntegra_TareasCambios editar = Newtonsoft.Json.JsonConvert.DeserializeObject<eIntegra_TareasCambios>(ShUtils.Base64Descodificar(P.JSON));
                        // For new tasks, JsonEnviado holds the task itself as a second JSON layer
                        // inside the decoded message.
                        TAREA tarea = Newtonsoft.Json.JsonConvert.DeserializeObject<TAREA>(editar.JsonEnviado);
                        sbase = sbase.GetServicioPorCodigoViaje(editar.CodVia, ShUtils.GetEmpresaActual("ObtenerYProcesarColaNuevaMensajes"));
                        // A missing trip only produces an error log, and NuevaTarea is still
                        // called with the service that was not found.
                        if (sbase.idServicio == 0)
                        {
                            ShUtils.GenerarError("Tarea recibida sin viaje existente en móvil:" + editar.CodVia, 1, nameof(ObtenerYProcesarColaNuevaMensajes));

                        }
                        Bien2 &= sbase.NuevaTarea(ShUtils.GetEmpresaActual("ObtenerYProcesarColaNuevaMensajes"), sbase, editar, tarea);
                    }
                    // Attachment errors are caught here, so they never change the returned value.
                    // A failure does stop the remaining attachments from being stored.
                    try
                    {
                        foreach (Modelo.Entrada.ewap_colaprocesos P in lista.Where(p => p.TIPO == Convert.ToInt32(ColaMensajes.enTipoMensaje.AnexoDocumentoControl)))
                        {
                            eIntegra_TareasCambios itemEntrada = Newtonsoft.Json.JsonConvert.DeserializeObject<eIntegra_TareasCambios>(ShUtils.Base64Descodificar(P.JSON));

                            Modelo.Impresion.DocumentoControlEntrada documentoEntrada = Newtonsoft.Json.JsonConvert.DeserializeObject<Modelo.Impresion.DocumentoControlEntrada>(itemEntrada.JsonEnviado);
                           
                            MelmeVel.Modelo.Impresion.DocumentoControl grabar = new Modelo.Impresion.DocumentoControl();
                            // Copies the incoming document fields onto a new DocumentoControl
                            // before inserting it.
                            grabar.FromTo(documentoEntrada);
                            grabar.InsertarDatos(grabar);
                        }
                    }
                    catch (Exception error)
                    {
                        ShUtils.GenerarError(error, 0, "colaAnexoDocumentoControl");
                    }

                    return Bien;
                }
                else
                    return Bien;
            }
            catch (Exception ex)
            {
                return false;
            }
        }


    }
}
