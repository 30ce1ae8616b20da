/*
 * Static helpers for an Android client: REST calls, the logged-in session, cached server
 * parameters and local settings, display formatting, screen navigation and error logging. The
 * login methods set the static UsuarioValidado, and GetKeySubEmpresa, GetEmpresaActual, GetToken
 * and the web downloads read its Dominio and Token, so a login or local-session check has to
 * succeed before they run. Requests built by GetResponse go to Keys.URLBASE plus a path, while
 * SendJson takes a full address. Errors are written by GenerarError to RegistroErrores and are
 * then followed by SistemaErrorInsertar. EjecutarAccion, EjecutarAccionServicios and
 * EjecutarAccionTarea open screens or dialogs and raise the static Dismissed event after a dialog
 * closes or after the image list starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RestSharp.Serialization.Json;
using Android;
using Android.App;
using Android.Content;
using Android.Hardware;
using Android.Locations;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Widget;
using SQLite;
using MelmeVel.Modelo.Entrada;
using MelmeVel.Modelo.Impresion;
using MelmeVel.Modelo.Salida;
using MelmeVel.Pantallas;
using Location = Android.Locations.Location;
using ServicioWebPlus = MelmeVel.Modelo.Salida.ServicioWebPlus;
using Java.IO;

namespace MelmeVel
{
    /// <summary>
    /// Every field below is process-wide and shared by all screens. A value set on one screen, such
    /// as the session user, the sub-company key or the selected vehicle, is what the next screen
    /// reads.
    /// </summary>
    public static class ShUtils
    {
        #region Atributos
        /// <summary>
        /// Usuario App
        /// </summary>
        private static string mEmpresaActiva ="";
        private static string mTokenActivo = "";
        /// <summary>
        /// Holds the last key read by GetKeySubEmpresa. GetEmpresaActual takes its second '_' part
        /// and EstadoAplicacion its first, so for a key A_B the company is B and the state request
        /// sends A. It is reset to an empty string whenever the key can't be read.
        /// </summary>
        private static string mkeysubempresa = "";
        /// <summary>
        /// Set by setCodigoSubEmpresa and by ExisteLoginUsuarioLocal from the stored last user. It
        /// is read back through GetCodigoSubEmpresa.
        /// </summary>
        private static string mCodigoSubEmpresa = "";
        /// <summary>
        /// Vehicle id of the service picked in the list. SetMatricula sets it and GetIdWap returns
        /// it. It keeps its previous value when SetMatricula gets an index of 0 or less.
        /// </summary>
        private static string mMatriculaIdWap = "";
        /// <summary>
        /// Raw response of the last ObtenerIdChecking call, kept so a screen can read its status
        /// and body through RespuestaUltimoChecking even when that call returned null.
        /// </summary>
        private static RestSharp.IRestResponse ultimoResponseChecking = null;
        /// <summary>
        /// Cache keyed by each parameter's Id and filled by CargarParametrosWap. The lookups in
        /// GetParametroBooleano and GetParametroCadena match IdParametro on the values, not the
        /// key. Until the cache is loaded, every boolean lookup gives false and every string lookup
        /// gives "".
        /// </summary>
        private static Dictionary<int, MelmeVel.Modelo.Salida.ParametrosWap> ParametrosWap = new Dictionary<int, MelmeVel.Modelo.Salida.ParametrosWap>();
        /// <summary>
        /// Row id in ParametrosAplicacion that holds the tester-mode flag. It is read by
        /// ComprobarModoTester and written by FijarModoTester.
        /// </summary>
        private static int IDPARAMETROTESTER = 6;
        /// <summary>
        /// Session user, replaced by each login path: ExisteLoginUsuarioLocal,
        /// ExisteLoginUsuarioLocalConToken and ComprobarUsuario. A failed validation can leave it
        /// null, and GetToken and GetDatosUsuarioValidado read its members directly, so they need a
        /// successful login first.
        /// </summary>
        public static Modelo.Salida.UsuarioWeb UsuarioValidado = null;
        #endregion Atributos

        #region Enumeradores
        /// <summary>
        /// Actions handled by EjecutarAccion. Only InicioServicio and FinServicio open a dialog
        /// there. The other values pass the index check and then do nothing.
        /// </summary>
        public enum AccionServicio
        {
            InicioServicio,
            FinServicio,
            InicioCargaDescarga,
            FinCargaDescarga,
            SolicitudDatosExtra,
            ReiniciarServicio,
        }

        /// <summary>
        /// Each number is the IdParametro matched in the ParametrosWap cache, so MovilDataActivo
        /// reads the parameter whose IdParametro is 2. Renumbering a member changes which server
        /// parameter it reads.
        /// </summary>
        public enum EnParametrosWap
        {
            CheckingActivo=1
            , MovilDataActivo=2
            ,CartaPorteGruas=3
            , OcultarReferenciaYMostrarCargaEnServicios=4
        }
        public enum AccionTarea
        {
            IniciarTarea,
            FinalizarTarea
        }

        /// <summary>
        /// EjecutarAccionServicios tests AcercaDe, SalidaAplicacion, AbrirTareas and
        /// AbrirEstadisticaServicio. EjecutarAccionTarea tests the task actions. A value that
        /// neither method compares does nothing.
        /// </summary>
        public enum EnAccionAplicacion
        {
            SalidaAplicacion,
            AbrirTareas,
            AbrirImagenes,
            AbrirDetalleTarea,
            AbrirEstadisticaServicio,
            AbrirAplicacionRegistro,
            IncidenciaAbrir,
            IncidenciaNueva,
            IncidenciaEliminar,
            IncidenciaEditar,
            AbrirMapa,
            InicioCargaDescarga,
            FinCargaDescarga,
            TareaLlegada,
            TareaInicio,
            TareaFin,
            TareaSalida,
            TareaRetroceder,
            AcercaDe,
            AbrirChecking,
            AbrirPdf,
            ImprimirDocumentoControl
        }

        public enum Entidades
        {
            Servicio,
            Tarea,
            Gd,
            Incidencias,
            FCM,
            NuevoServicioRecibido,
            Sistema,
            ServicioAceptado,
            ServicioRechazado,
            ServicioDeletePlanning
        }

        public enum EnTipoCola
        {
            Insertar,
            Modificar,
            Eliminar
        }

        /// <summary>
        /// The ordinals 0 to 3 are compared with TareaCambioEstado.ESTADOACTUAL in
        /// GetImagenEstadoCargaDescarga, so the member order has to match the stored state numbers.
        /// </summary>
        public enum EstadoTarea
        {
            LlegadaAZona,
            IniciadaCargaDescarga,
            FinalizadaCargaDescarga,
            SalidaDeZona
        }

        #endregion Enumeradores
        /// <summary>
        /// Envia los datos a una Api RestFul. Serializa los datos antes de enviarlas y Convierte en una cadena de string el resultado de la comunicacion
        /// </summary>
        /// <param name="EndPoint">Direccion de la API</param>
        /// <param name="Json">Datos a enviar al servidor</param>
        /// <param name="Verbo">Verbo Http. Tipicamente es Post o Get.Esta definido en RestSharp.Method</param>
        /// <returns></returns>
        public static string SendJson(string EndPoint, object Json, RestSharp.Method Verbo)
        {

            // Both arguments are checked before any network work. A blank address or a null body
            // throws ArgumentNullException naming that argument.
            if (string.IsNullOrWhiteSpace(EndPoint))
            {
                throw new ArgumentNullException("EndPoint", "El parámetro no puede ser nulo o estar vacio");
            }
            if (Json == null)
            {
                throw new ArgumentNullException("Json", "El parámetro no puede ser nulo o estar vacio");
            }

            // A new client is built for each call and pointed at the full address given.
            // GetResponse, by contrast, puts Keys.URLBASE in front of a path.
            var cliente = new RestSharp.RestClient(EndPoint);
            RestSharp.RestRequest Peticion = new RestSharp.RestRequest();

            Peticion.Method = Verbo;
            Peticion.AddHeader("Content-type", "application/json");
            Peticion.Parameters.Clear();
            Peticion.AddJsonBody(Json);

            // Execute runs synchronously and blocks the calling thread until the response or
            // failure comes back.
            var respuesta = cliente.Execute(Peticion);
            // Only status 200 returns the raw body. Any other status returns text that starts with
            // "Error: ", which the generic overload looks for. For example, a 404 with body X
            // returns "Error: NotFound Respuesta X".
            if (respuesta.StatusCode ==System.Net.HttpStatusCode.OK)
                return respuesta.Content;
            else
                return "Error: "+ respuesta.StatusCode +" Respuesta "+ respuesta.Content;
        }


        /// <summary>
        /// Envia los datos a una Api RestFul. Serializa los datos antes de enviarlas y Deserializa el resultado de la comunicacion
        /// </summary>
        /// <typeparam name="T">Especifica a que tipo debe deserializarse la respuesta de la comunicacion</typeparam>
        /// <param name="EndPoint">Direccion de la API</param>
        /// <param name="Json">Datos a enviar al servidor</param>
        /// <param name="Verbo">Verbo Http. Tipicamente es Post o Get.Esta definido en RestSharp.Method</param>
        /// <returns></returns>
        public static T SendJson<T>(string EndPoint, object Json, RestSharp.Method Verbo)
        {
            if(string.IsNullOrWhiteSpace(EndPoint))
            {
                throw new ArgumentNullException("EndPoint", "El parámetro no puede ser nulo o estar vacio");
            }
            if (Json == null)
            {
                throw new ArgumentNullException("Json", "El parámetro no puede ser nulo o estar vacio");
            }

            // The string overload reports failures only through its text, so the result is sorted
            // below by what it contains.
            string contenido = SendJson(EndPoint, Json, Verbo);
            // A non-blank body is deserialized only when the word "Error" appears nowhere in it.
            // Any body containing that word, even one from a 200 response, takes the
            // InvalidDataException branch with the full text in the message.
            if (!string.IsNullOrWhiteSpace(contenido) && !contenido.Contains("Error"))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(contenido);
            }
            else if (contenido.Contains("Error"))
            {
                throw new System.IO.InvalidDataException("El servidor devolvió un error. Verifique la solicitud: " + contenido);
            }
            else
            {
                // Reached for an empty or whitespace body: nothing there can be deserialized, so
                // the call fails instead of returning a default.
                throw new InvalidOperationException("No hay datos para deserializar. El servidor envió una respuesta vacía");
            }


        }

        /// <summary>
        /// Recibe por GET de la cola nueva los datos de la Api indicada y los deserializa. Devuelve
        /// el valor por defecto si el servidor no responde 200 o no envía datos.
        /// </summary>
        internal static T RecibirGET<T>(string Api)
        {
            // The address is Keys.URLBASEColaNueva with the Api path appended. The GET request
            // carries no body and no extra headers.
            var cliente = new RestSharp.RestClient(Keys.URLBASEColaNueva + Api);
            var respuesta = cliente.Execute(new RestSharp.RestRequest(RestSharp.Method.GET));
            // A non-200 status or a blank body returns default(T), which is null for reference
            // types and 0 for numbers. The caller therefore gets the same result for a server
            // error as for an empty reply.
            if (respuesta.StatusCode != System.Net.HttpStatusCode.OK || string.IsNullOrWhiteSpace(respuesta.Content))
                return default(T);
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(respuesta.Content);
        }

        /// <summary>
        /// Elimina todos los suscriptores del evento indicado
        /// </summary>
        /// <param name="obj">Objeto que publica el evento</param>
        /// <param name="eventName">Nombre del evento</param>
        public static void ClearEventInvocations(this object obj, string eventName)
        {
            // A Type stands for the class whose static event is cleared, such as ShUtils.Dismissed.
            FieldInfo campoEvento = GetEventField(obj as Type ?? obj.GetType(), eventName);
            // When no matching field exists there is nothing to clear, and the call returns
            // without any sign.
            if (campoEvento == null)
                return;
            // Setting the delegate field to null drops every subscriber at once. For a static
            // field the target passed is null, otherwise it is the object itself.
            campoEvento.SetValue(campoEvento.IsStatic ? null : obj, null);
        }

        /// <summary>
        /// Walks from the given type up through its base types and stops at the first usable field.
        /// That is either a delegate-typed field with the event's exact name, which is how a C#
        /// field-like event stores its handlers, or a field named EVENT_ plus the upper-cased name.
        /// Null is returned if neither is found up to object.
        /// </summary>
        private static FieldInfo GetEventField(this Type type, string eventName)
        {
            FieldInfo campo = null;
            while (type != null)
            {
                // Non-public static and instance fields are searched, because the field that holds
                // an event's handlers is private.
                campo = type.GetField(eventName, BindingFlags.Static | BindingFlags.Instance | BindingFlags.NonPublic);
                if (campo != null && (campo.FieldType == typeof(MulticastDelegate) || campo.FieldType.IsSubclassOf(typeof(MulticastDelegate))))
                    break;
                // Fallback naming: for the event ConnectivityChanged this looks for
                // EVENT_CONNECTIVITYCHANGED.
                campo = type.GetField("EVENT_" + eventName.ToUpper(), BindingFlags.Static | BindingFlags.Instance | BindingFlags.NonPublic);
                if (campo != null)
                    break;
                // Private fields declared in a base class aren't returned through the derived type
                // with these flags, so the search moves up one level and tries again.
                type = type.BaseType;
            }
            return campo;
        }

        internal static MelmeVel.Modelo.Impresion.DocumentoControl CargarEntidadImpresion(int codigoServicio,int codigoTarea)
        {
            var entidad = new MelmeVel.Modelo.Impresion.DocumentoControl();
            // First throws InvalidOperationException when GetDocumento returns no control document
            // for the task in the current company.
            return entidad.GetDocumento(codigoTarea,GetEmpresaActual()).First();
        }

        /// <summary>
        /// A partir de los datos del servicio, la tarea y el ultimo documento de control obtiene las entidades para su impresion
        /// </summary>
        /// <param name="codigoServicio"></param>
        /// <param name="codigoTarea"></param>
        /// <returns></returns>
        internal static MelmeVel.Modelo.Impresion.DocumentoControl CargarEntidadImpresionForzandoFecha(int codigoServicio, int codigoTarea)
        {
            Modelo.Impresion.DocumentoControl entidad = new MelmeVel.Modelo.Impresion.DocumentoControl();
            // The service is loaded with its tasks so that the real date of the chosen task can be
            // read.
            Modelo.Salida.SERVICIO objServ = ServiciosActualesLocalNuevo(codigoServicio);
            // Same lookup as CargarEntidadImpresion, with the same InvalidOperationException from
            // First when no document exists.
            entidad = entidad.GetDocumento(codigoTarea, GetEmpresaActual()).First();

            // SingleOrDefault throws if the service lists the same task id twice. When the task is
            // missing, the document keeps the date it was loaded with.
            Modelo.Salida.TAREA objTarea = objServ.TAREAS.SingleOrDefault(p => p.idTarea == codigoTarea);
            if (objTarea != null)
            {
                // A task with no recorded real date prints the current local time. Otherwise the
                // stored text is parsed, and a value with no offset is treated as UTC by
                // ToLocalTime, so a stored 10:00 prints as 12:00 on a device at UTC+2.
                if (string.IsNullOrEmpty(objTarea.FECHAREAL))
                    entidad.Fecha = DateTime.Now;
                else
                    entidad.Fecha = Convert.ToDateTime(objTarea.FECHAREAL).ToLocalTime();
            }
            return entidad;
        }

        internal static int GetTransportista()
        {
            // Stays -1 when no user is logged in or when the user's code isn't numeric. The
            // conversion error is logged with step 1.
            int idTransportista = -1;
            try
            {
                if(UsuarioValidado !=null)
                    idTransportista = Convert.ToInt32(UsuarioValidado.Codigo);

            }
            catch (Exception ex)
            {
                GenerarError(ex, 1, "GetTransportista");
                
            }

            return idTransportista;
        }

        /// <summary>
        /// Carga los datos de los parametroswap en un diccionario para su consulta posterior
        /// </summary>
        public static void CargarParametrosWap()
        {
            // Reads every stored ParametrosWap row and adds only the rows whose Id isn't cached
            // yet. Values that change in storage after the first load are not picked up by later
            // calls.
            var objParametroswap = new Modelo.Salida.ParametrosWap();
            foreach (var parametro in objParametroswap.GetAll())
            {
                try
                {
                    // Duplicate Ids are skipped, so calling this again adds new rows but never
                    // replaces an entry already cached. An error on one row is logged and the loop
                    // carries on with the next row.
                    if (!ParametrosWap.Keys.Contains(parametro.Id))
                        ParametrosWap.Add(parametro.Id, parametro);
                }
                catch (Exception ex)
                {
                    GenerarError(ex, 1, "CargarParametrosWap");
                 
                }
            }
        }

        internal static string CombinarArchivo(string contenido, MelmeVel.Modelo.Impresion.DocumentoControl documento)
        {
            try
            {
                // The output page is written next to the database file named DocControl, one file
                // per document number. For example, number 57 writes DocControl57.htm in that
                // folder.
                string appDataDirectory = Application.Context.GetDatabasePath("DocControl").Parent + "/";
                string archivo = appDataDirectory + "/DocControl" + documento.Numero.ToString() + ".htm";
                // Each placeholder is replaced in turn with plain text. A null document field
                // removes its placeholder, because String.Replace treats a null new value as
                // empty.
                contenido = contenido.Replace("@NUMERO_CARGA", documento.Numero.ToString());
                contenido = contenido.Replace("@TRANSPORTISTA_NIF", documento.NifTransportista);
                contenido = contenido.Replace("@TRANSPORTISTA_NOMBRE", documento.NombreTransportista);
                contenido = contenido.Replace("@TRANSPORTISTA_DOMICILIO", documento.DireccionTransportista);
                // The postal-code placeholder is always blanked.
                contenido = contenido.Replace("@TRANSPORTISTA_CP", "");
                contenido = contenido.Replace("@TRANSPORTISTA_POBLACION", documento.PoblacionTransportista);
                contenido = contenido.Replace("@TRANSPORTISTA_TELEFONO", documento.TelefonoTransportista);
                contenido = contenido.Replace("@CARGADOR_NOMBRE", documento.NombreCargador);
                contenido = contenido.Replace("@CARGADOR_DIRECCION", documento.DireccionCargador);
                contenido = contenido.Replace("@CARGADOR_POBLACION", documento.PoblacionCargador);
                contenido = contenido.Replace("@CARGADOR_PROVINCIA", documento.ProvinciaCargador);
                contenido = contenido.Replace("@CARGADOR_NIF", documento.NifCargador);
                contenido = contenido.Replace("@MODELO", documento.Modelo);
                contenido = contenido.Replace("@CHASIS", documento.ChasisMatricula);
                contenido = contenido.Replace("@KG", documento.Kilos);
                // The date uses the device culture's short date format, so the printed order of
                // day and month depends on the phone's settings.
                contenido = contenido.Replace("@FECHA", documento.Fecha.ToShortDateString());
                contenido = contenido.Replace("@CAMION", documento.MatriculaCamion);
                contenido = contenido.Replace("@REMOLQUE", documento.MatriculaRemolque);
                contenido = contenido.Replace("@ORIGEN_POBLACION", documento.OrigenPoblacion);
                contenido = contenido.Replace("@ORIGEN_PROVINCIA", documento.OrigenProvincia);
                contenido = contenido.Replace("@DESTINO_POBLACION", documento.DestinoPoblacion);
                contenido = contenido.Replace("@DESTINO_PROVINCIA", documento.DestinoProvincia);
                // Passing false overwrites any earlier page for the same document number. The
                // writer is closed right after the write, which flushes it to disk.
                System.IO.StreamWriter archivoSalida = new System.IO.StreamWriter(archivo, false);
                archivoSalida.Write(contenido);
                archivoSalida.Close();
                return "file://" + archivo;
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing folder or an I/O error, is logged, and a fixed
                // fallback file address is returned in place of the new page.
                GenerarError(ex, 1, "CombinarArchivo");
                return "file:///data/data/ags.melmevel.dravinix/databases//DocControl.htm";
            }
        }

        /// <summary>
        /// Obtiene del parametrowap un valor bool. Se proporciona el ID del parametrowap 
        /// </summary>
        /// <param name="idParametro">ID del parametrowap en cuestión</param>
        /// <returns></returns>
        internal static bool GetParametroBooleano(ShUtils.EnParametrosWap idParametro)
        {
            // The enum value is the IdParametro to find. For example, CheckingActivo looks for
            // IdParametro 1.
            int idParametroInt = (int)idParametro;
            // SingleOrDefault throws if two cached parameters share the same IdParametro. An empty
            // cache or no match returns false.
            var parametroSolicitado = ParametrosWap.Values.SingleOrDefault(p => p.IdParametro == idParametroInt);
            if (parametroSolicitado != null)
                return parametroSolicitado.ValorBooleano;
            else return false;
        }

        /// <summary>
        /// Obtiene del parametrowap un valor cadena. Se proporciona el ID del parametrowap 
        /// </summary>
        /// <param name="idParametro">ID del parametrowap en cuestión</param>
        /// <returns></returns>
        internal static string GetParametroCadena(ShUtils.EnParametrosWap idParametro)
        {
            int idParametroInt = (int)idParametro;
            // Same lookup as the boolean version. No match returns "" instead of null.
            var parametroSolicitado = ParametrosWap.Values.SingleOrDefault(p => p.IdParametro == idParametroInt);
            if(parametroSolicitado!=null)
                return parametroSolicitado.ValorCadena;
            else return "";
        }

        internal static string GetKeySubEmpresa()
        {
            // With no logged-in user, reading Dominio throws, the catch runs and the key ends up
            // empty.
            try
            {
                if(UsuarioValidado.Dominio==null)
                {
                    mkeysubempresa = "";
                }
                else
                {
                    mkeysubempresa = UsuarioValidado.Dominio;
                    // A domain that is non-null but blank falls back to the first stored
                    // UsuarioWeb row. It is read through a read-only connection that waits up to 3
                    // seconds when the database is busy.
                    if(string.IsNullOrWhiteSpace(mkeysubempresa))
                    {
                        var db = new SQLiteConnection(Clases.ShComandos.GetRuta(), SQLiteOpenFlags.ReadOnly, true) { BusyTimeout = new TimeSpan(0, 0, 3) };
                        // FirstOrDefault returns null on an empty table, so reading Dominio from
                        // it throws and the catch empties the key.
                        mkeysubempresa = db.Table<Modelo.Salida.UsuarioWeb>().FirstOrDefault().Dominio;
                        db.Close();
                    }
                }

            }
            catch (Exception ex)
            {
                // Every failure gives "", which makes GetEmpresaActual's Split('_')[1] throw; that
                // error is logged there.
                mkeysubempresa = "";
            }

            return mkeysubempresa;
        }

        internal static string GetCodigoSubEmpresa()
        {

            return mCodigoSubEmpresa;
        }

        internal static string GetDatosUsuarioValidado()
        {
            try
            {

                // Joins code, phone and driver id with single spaces. For example, code 12, phone
                // T and driver 7 give "12 T 7".
                return UsuarioValidado.Codigo + " " + UsuarioValidado.Telefono + " " + UsuarioValidado.idConductor;
            }
            catch (Exception ex)
            {
                mkeysubempresa = "";
            }

            return mkeysubempresa;
        }

        /// <summary>
        /// CallerMemberName fills callerName with the calling member's name, so the log shows who
        /// asked for the company when the user has no domain.
        /// </summary>
        internal static string GetEmpresaActual([System.Runtime.CompilerServices.CallerMemberNameAttribute] string callerName = "")
        {
            try
            {

                // A null user or a blank domain is logged rather than thrown, and the previous
                // value of mEmpresaActiva is returned unchanged.
                if (!string.IsNullOrWhiteSpace(UsuarioValidado?.Dominio))
                {
                    // Refreshes mkeysubempresa, which the next line splits.
                    GetKeySubEmpresa();

                    // The company is the second '_'-separated part, so the key A_B_C gives B. A
                    // key with no '_' throws IndexOutOfRangeException, which is logged together
                    // with the key, and the old company stays in place.
                    mEmpresaActiva = mkeysubempresa.Split('_')[1];

                }
                else
                {
                    GenerarError(new Exception("El usuario no tiene Dominio"), 1, "RegistrarKEYSubempresa Llamador=" + callerName);
                }
            }
            catch (Exception ex)
            {
                GenerarError(ex, 1, "RegistrarKEYSubempresa valor=" + mkeysubempresa);

            }
            //Almaceno la empresa activa para las indexaciones ya que el en callback el 
            //UsuarioValidado no es accesible, null reference exception
            

            return mEmpresaActiva;

        }

        /// <summary>
        /// The caller can't await this call and carries on at the first await. Passing true also
        /// saves the current time into the last-reception parameter before the download starts.
        /// </summary>
        internal static async void ObtenerTodosLosDatosSinActividad()
        {
            //1-Obtener los servicios de la web
            await ObtenerServiciosDesdeWeb((ObtenerFechaUltimaRecepcionDatos(true)), UsuarioValidado);
        }

        internal static async void ObtenerDatosAuxiliares(Activity actividad)
        {

            // The auxiliary tables download on the calling thread before this method returns.
            // Passing false reads the date parameter without saving a new date.
            ObtenerTablasAuxiliares(actividad, (ObtenerFechaUltimaRecepcionDatos(false)));

        }

        internal static string GetToken()
        {

            // Throws NullReferenceException when no user is logged in. The same token is also kept
            // in mTokenActivo.
            mTokenActivo = UsuarioValidado.Token;
            return UsuarioValidado.Token;
        }

        public static ServicioWebPlus ServiciosActualesLocal(int idServicio)
        {
            return new ServicioWebPlus();
        }

        public static string EstadoServicioActualPorIndice(int indice)
        {

            try
            {
                // The index counts positions in the list returned by GetAllActive. An index out of
                // range, or any read error, returns "".
                var serv = new Modelo.Salida.SERVICIO();
                List<Modelo.Salida.SERVICIO> lista = new List<Modelo.Salida.SERVICIO>();
                lista = serv.GetAllActive().ToList();
                string res = lista[indice].ESTADO;
                return res;
            }
            catch (Exception ex)
            {
                return "";
            }
        }

        /// <summary>
        /// Obtiene el Id Servicio desde el indice de la lista en presentacion
        /// </summary>
        /// <param name="indice"></param>
        /// <returns></returns>
        public static int ServicioActualPorIndice(int indice)
        {
            try
            {
                // The index counts positions in the full list returned by GetAll, in the order it
                // comes back. An index out of range or a failed read returns 0, and callers then
                // use 0 as a service id.
                var serv = new Modelo.Salida.SERVICIO();
                List<Modelo.Salida.SERVICIO> lista = new List<Modelo.Salida.SERVICIO>();
                lista = serv.GetAll();
                int res = lista[indice].idServicio;
                return res;
            }
            catch (Exception ex)
            {
                return 0;
            }
        }

        internal static void setCodigoSubEmpresa(string subEmpresa)
        {
            mCodigoSubEmpresa = subEmpresa;
        }

        /// <summary>
        /// Obtiene el servicio indicado junto con sus tareas
        /// </summary>
        /// <returns></returns>
        public static Modelo.Salida.SERVICIO ServiciosActualesLocalNuevo(int idservicio)
        {
            var objServicios = new Modelo.Salida.SERVICIO();
            var objTarea = new Modelo.Salida.TAREA();
            var ColTarea = new List<Modelo.Salida.TAREA>();
            // The service row is loaded first, and its tasks are then looked up by the id stored
            // on that row.
            objServicios = objServicios.GetServicio(idservicio);
            ColTarea = objTarea.GetTareasAsociadas(objServicios.idServicio);
            // TAREAS is replaced by the list just loaded, so the returned service always carries
            // its current stored tasks.
            objServicios.TAREAS = ColTarea;
            return objServicios;
        }

        internal static void SetMatricula(int IndiceSeleccionado)
        {
            // Only an index above 0 updates the stored vehicle id. Index 0 and negative indices
            // leave it unchanged.
            if (IndiceSeleccionado > 0)
                mMatriculaIdWap = ServiciosActualesLocalNuevo(ShUtils.ServicioActualPorIndice(IndiceSeleccionado)).IDWAPVEHICULO;
        }

        internal static string GetIdWap()
        {
            return mMatriculaIdWap;
        }

        internal static DateTime fechaHoraActual()
        {
            // Timestamps here are UTC. ConvertirFechaUtc turns such values back into local time
            // for display.
            return DateTime.UtcNow;
        }

        internal static bool TransmitirMensajeCola(Modelo.Salida.ColaMensajes objColaEnviar)
        {
            string resultado = "";
            // The inner JSON is encoded as UTF-8 Base64 and written back into the same object. The
            // caller's ColaMensajes is therefore changed even if sending fails, and a second call
            // would encode the payload again.
            resultado = ShUtils.Base64Codificar(objColaEnviar.MENSAJEJSON);

            objColaEnviar.MENSAJEJSON = resultado;

            // The whole queue message, with its encoded payload, is posted as JSON to the queue
            // endpoint under Keys.URLBASE.
            string serialiado = Newtonsoft.Json.JsonConvert.SerializeObject(objColaEnviar);
            RestSharp.IRestResponse respuesta = GetResponse(Keys.ApiURL_ColaMensajes, serialiado, RestSharp.Method.POST);
            // Only status 200 counts as sent. Any other status logs the queue class, the status,
            // the body and the serialized message, and then returns false.
            if (respuesta.StatusCode == System.Net.HttpStatusCode.OK)
            {

                return true;
            }
            else
            {
                GenerarError(string.Format("No es posible transmitir clase {0}. La respuesta fue {1} {2} El mensaje fue:{3}",
                                            objColaEnviar.CLASECOLA,
                                            respuesta.StatusCode,
                                            respuesta.Content,
                                            serialiado)
                            ,1, "TransmitirMensajeCola");
            }
            return false;

        }

        internal static bool TransmitirDeletePlanning(Modelo.Salida.ColaMensajes objColaEnviar)
        {
            string mensaje = objColaEnviar.MENSAJEJSON;
            var objPlanningSap = new Modelo.Entrada.ePlanningDeleteDRAVINIX();
            // The stored payload is parsed and serialized again, so only the fields known to
            // ePlanningDeleteDRAVINIX are sent.
            objPlanningSap = Newtonsoft.Json.JsonConvert.DeserializeObject<Modelo.Entrada.ePlanningDeleteDRAVINIX>(mensaje);
            string serialiado = Newtonsoft.Json.JsonConvert.SerializeObject(objPlanningSap);
            // A payload that isn't valid JSON makes the Newtonsoft parse above throw to the
            // caller. A non-200 status returns false and logs nothing.
            RestSharp.IRestResponse respuesta = GetResponse(Keys.ApiURL_DeletePlanning, serialiado, RestSharp.Method.POST);
            if (respuesta.StatusCode == System.Net.HttpStatusCode.OK)
            {

                return true;
            }
            return false;

        }

        public static string Base64Codificar(string texto)
        {
            byte[] textoEnBytes = new byte[texto.Length];


            // Text becomes UTF-8 bytes and then Base64, so "ñ" gives "w7E=". A null text throws.
            string textoCodificado = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(texto));
            return textoCodificado;
        }

        public static string Base64Descodificar(string texto)
        {
            System.Text.UTF8Encoding encodinginstance = new System.Text.UTF8Encoding();
            System.Text.Decoder decoder = encodinginstance.GetDecoder();

            // The input must be valid Base64, or FormatException is thrown. The bytes are decoded
            // as UTF-8, the same encoding Base64Codificar uses.
            byte[] bt = Convert.FromBase64String(texto);
            // The decoder counts the characters first so the array is exactly the right size.
            // Invalid UTF-8 sequences become replacement characters instead of throwing.
            int charCount = decoder.GetCharCount(bt, 0, bt.Length);
            char[] chars = new char[charCount];
            decoder.GetChars(bt, 0, bt.Length, chars, 0);
            string desencodedChars = new string(chars);
            return desencodedChars;
        }

        public static List<Modelo.Salida.TAREA> TareasSegunServicio(int idservicio)
        {
            List<Modelo.Salida.TAREA> lista = new List<Modelo.Salida.TAREA>();
            Modelo.Salida.TAREA objTarea = new Modelo.Salida.TAREA();
            // Uses the one-argument GetTareasAsociadas, the same call that
            // ServiciosActualesLocalNuevo makes.
            lista = objTarea.GetTareasAsociadas(idservicio);
            return lista;
        }

        internal static bool EstaServicioFinalizado(int IndiceSeleccionado)
        {
            // Each state check reloads the service from the list index. The state codes tested in
            // this class are "F" here, "N" in EstaSinAceptar, "I" in EstaServicioIniciado, and "A"
            // or empty in EstaServicioSinIniciar. The comparison is exact and case-sensitive.
            if (ServiciosActualesLocalNuevo(ShUtils.ServicioActualPorIndice(IndiceSeleccionado)).ESTADO == "F")
                return true;
            return false;
        }

        internal static bool EstaServicioFinalizado(Modelo.Salida.SERVICIO objservicio)
        {
            if (objservicio.ESTADO == "F")
                return true;
            return false;
        }

        internal static bool EstaSinAceptar(int indiceSeleccionado)
        {
            // An index that fails to resolve gives service id 0, and that service is then loaded
            // and tested like any other.
            if (ServiciosActualesLocalNuevo(ShUtils.ServicioActualPorIndice(indiceSeleccionado)).ESTADO == "N")
                return true;
            return false;
        }

        internal static bool EstaServicioIniciado(int IndiceSeleccionado)
        {
            if (ServiciosActualesLocalNuevo(ShUtils.ServicioActualPorIndice(IndiceSeleccionado)).ESTADO == "I")
                return true;
            return false;

        }

        internal static int CargarIndiceCodIncidencia(int codIncidencia, List<Modelo.Salida.TipoIncidencia> listaTiposIncidencias)
        {
            // Linear search for the position of the type with this id. No match returns 0, so an
            // unknown code selects the first type in the list.
            for (int i = 0; i < listaTiposIncidencias.Count; i++)
            {
                if (codIncidencia == listaTiposIncidencias[i].id)
                    return i;
            }
            return 0;

        }

        internal static bool EstaServicioSinIniciar(int IndiceSeleccionado)
        {
            // The service is loaded once for each test below. A null or empty state and the state
            // "A" both count as true.
            int idServicio = ShUtils.ServicioActualPorIndice(IndiceSeleccionado);
            if (string.IsNullOrEmpty(ServiciosActualesLocalNuevo(idServicio).ESTADO))
                return true;
            if (ServiciosActualesLocalNuevo(idServicio).ESTADO == "A")
                return true;
            return false;
        }





        internal static bool EstanTodasLasTareasCerradas(int IndiceSeleccionado)
        {

            int idServicio = ShUtils.ServicioActualPorIndice(IndiceSeleccionado);

            var objTarea = new Modelo.Salida.TAREA();
            List<Modelo.Salida.TAREA> listaTareas = new List<Modelo.Salida.TAREA>();
            // Tasks are filtered by the current company. Any task whose FINALIZADO is not exactly
            // "S", including null or "s", makes the result false. An empty list gives true.
            listaTareas = objTarea.GetTareasAsociadas(idServicio, GetEmpresaActual());
            bool todoFinalizado = true;
            foreach (var tarea in listaTareas)
            {
                if (tarea.FINALIZADO != "S")
                {
                    todoFinalizado = false;
                    break;
                }
            }
            return todoFinalizado;
        }

        internal static DateTime ConvertirDateTime(string fechaReal)
        {
            DateTime fecha;
            try
            {
                // Parsing uses the device culture. Unparsable text returns DateTime.MinValue, the
                // same value that Convert.ToDateTime gives for null.
                fecha = Convert.ToDateTime(fechaReal);
            }
            catch (Exception ex)
            {
                return DateTime.MinValue;
            }
           return fecha;
        }

        internal static string ConvertirFechaUtc(string fechaReal)
        {
            string fecha = "";
            try
            {
                // Empty text returns "". Null passes this check, and Convert.ToDateTime(null)
                // gives DateTime.MinValue, which then goes through the same formatting.
                if (fechaReal != "")
                {

                
                    DateTime feDate = Convert.ToDateTime(fechaReal) ;
                    // Text parsed without an offset has Kind Unspecified, which ToLocalTime treats
                    // as UTC. A stored 08:30 therefore shows as 10:30 on a device at UTC+2.
                    feDate = feDate.ToLocalTime();
                    // Short date and short time in the device culture, joined by a single space.
                    fecha = feDate.ToShortDateString() + " " + feDate.ToShortTimeString();
                }

            }
            catch (Exception ex)
            {
                GenerarError(ex, 1, "ConvertirFechaUtc");
            }
            return fecha;
        }

        internal static string ConvertirFechaUtc(DateTime fechaReal)
        {
            string fecha = "";
            try
            {
                DateTime feDate = fechaReal;
                // A value that is already Local comes back unchanged from ToLocalTime. Utc and
                // Unspecified values are shifted by the device offset.
                feDate = feDate.ToLocalTime();
                fecha = feDate.ToShortDateString() + " " + feDate.ToShortTimeString();

            }
            catch (Exception ex)
            {
                GenerarError(ex, 1, "ConvertirFechaUtc");
            }
            return fecha;
        }

        internal static bool ForzarCerrarTodasLasTareas(int IndiceSeleccionado)
        {
            int idServicio = ShUtils.ServicioActualPorIndice(IndiceSeleccionado);
            var objTarea = new Modelo.Salida.TAREA();
            List<Modelo.Salida.TAREA> listaTareas = new List<Modelo.Salida.TAREA>();
            // Each task not marked "S" is finalized with the current local time and the flag "S".
            // Tasks that are already finished are left untouched.
            listaTareas = objTarea.GetTareasAsociadas(idServicio, GetEmpresaActual());
            bool todoFinalizado = true;
            foreach (var tarea in listaTareas)
            {
                if (tarea.FINALIZADO != "S")
                {
                    tarea.FinalizarTarea(tarea, System.DateTime.Now, "S");
                }
            }
            return todoFinalizado;
        }

        internal static string NormalizarFechaHora(string fecha)

        {
            return fecha;
        }

        internal static string fechaHoraActualString()
        {
            return NormalizarFechaHora(DateTime.UtcNow.ToShortDateString() + " " + DateTime.UtcNow.ToShortTimeString());
        }



        /// <summary>
        /// Deuelve la imagen para los botones de llegada, salida y carga/descarga de la tarea
        /// </summary>
        /// <param name="idTarea"></param>
        /// <returns></returns>
        internal static int GetImagenEstadoCargaDescarga(int idTarea,string empresa)
        {

            // The full-size rojo image is the default when no state row exists or reading fails.
            // Each known state overrides it with a small image.
            int imagen = Resource.Drawable.rojo;
            var cambioestado = new Modelo.Salida.TareaCambioEstado();
            try
            {
                cambioestado = cambioestado.GetEstadoActualTarea(idTarea, empresa);
                if (cambioestado == null)
                    return imagen;
                // States are compared with the EstadoTarea ordinals. For example, ESTADOACTUAL 2
                // (FinalizadaCargaDescarga) gives verde_small, and a value outside 0 to 3 keeps
                // rojo.
                if (cambioestado.ESTADOACTUAL == (int)EstadoTarea.LlegadaAZona)
                    imagen = Resource.Drawable.rojo_small;
                if (cambioestado.ESTADOACTUAL == (int)EstadoTarea.IniciadaCargaDescarga)
                    imagen = Resource.Drawable.naranja_small;
                if (cambioestado.ESTADOACTUAL == (int)EstadoTarea.FinalizadaCargaDescarga)
                    imagen = Resource.Drawable.verde_small;
                if (cambioestado.ESTADOACTUAL == (int)EstadoTarea.SalidaDeZona)
                    imagen = Resource.Drawable.azul_small;

            }
            catch (Exception ex)
            {
                GenerarError(ex, 1, "GetImagenEstadoCargaDescarga");

            }

            return imagen;
        }

        /// <summary>
        /// Comprueba que existe conexion a la red
        /// </summary>
        /// <returns>Cierto si hay red</returns>
        public static bool ExisteConexion()
        {
            bool ret = true;
            // ActiveNetworkInfo is null when no network is active. A connection that is still
            // being set up counts as present.
            var connectivityManager = (ConnectivityManager)Application.Context.GetSystemService(Context.ConnectivityService);
            var activeConnection = connectivityManager.ActiveNetworkInfo;
            if ((activeConnection != null) && activeConnection.IsConnectedOrConnecting)
            {
                ret = true;
            }
            else
            {
                ret = false;
            }
            return ret;
        }

        internal static List<Modelo.Salida.TipoClasesIncidencias> CargarClasesIncidencias()
        {
            List<Modelo.Salida.TipoClasesIncidencias> list = new List<Modelo.Salida.TipoClasesIncidencias>();
            // Ids 0 to 3 and their texts have to match both CargaClaseIncidencia overloads, which
            // map in both directions.
            list.Add(new Modelo.Salida.TipoClasesIncidencias(0, "Vehículo"));
            list.Add(new Modelo.Salida.TipoClasesIncidencias(1, "Remolque"));
            list.Add(new Modelo.Salida.TipoClasesIncidencias(2, "Transportista"));
            list.Add(new Modelo.Salida.TipoClasesIncidencias(3, "Cliente"));

            return list;
        }


        public static async Task<bool> AlmacenarHistorial(Modelo.Salida.HistorialPosicionamiento Historial, Location location)
        {
            try
            {
                // A null location stores nothing and returns false.
                if (location != null)
                {
                    // The stored time is the UTC moment of saving. The location's own Time is
                    // copied separately below.
                    Historial.Fecha = ShUtils.fechaHoraActual();
                    Historial.Latitud = location.Latitude;
                    Historial.Longitud = location.Longitude;
                    Historial.Procesado = false;
                    Historial.Proveedor = location.Provider;
                    Historial.Speed = location.Speed;
                    Historial.Time = location.Time;
                    // The last coordinates are kept as text for other screens, using the culture's
                    // decimal separator. They are updated before the insert, even if the insert
                    // then fails.
                    ULTIMALATITUD = Historial.Latitud.ToString();
                    ULTIMALONGITUD = Historial.Longitud.ToString();
                    // Returns the async insert's result. Any exception on the way is logged and
                    // returns false.
                    return await Historial.InsertarDatosAsync(Historial);
                }
                return false;

            }
            catch (Exception ex)
            {
                GenerarError(ex, 1, "AlmacenarHistorial");
                return false;
            }
        }

        internal static Modelo.Salida.TipoClasesIncidencias CargaClaseIncidencia(int Id)
        {
            // An unknown id falls back to class 0.
            if (Id == 0) return new Modelo.Salida.TipoClasesIncidencias(0, "Vehículo");
            if (Id == 1) return new Modelo.Salida.TipoClasesIncidencias(1, "Remolque");
            if (Id == 2) return new Modelo.Salida.TipoClasesIncidencias(2, "Transportista");
            if (Id == 3) return new Modelo.Salida.TipoClasesIncidencias(3, "Cliente");
            return new Modelo.Salida.TipoClasesIncidencias(0, "Vehículo");
        }

        /// <summary>
        /// Set only by AlmacenarHistorial, and null until the first location has been stored.
        /// </summary>
        public static string ULTIMALATITUD { get; private set; }
        public static string ULTIMALONGITUD { get; private set; }
        private static int mGetHeightDispositivo;
        public static int GetHeightDispositivo
        {
            get { return mGetHeightDispositivo; }
            set { mGetHeightDispositivo = value; }
        }

        public static bool ActivoMovildata()
        {
            // Returns false until CargarParametrosWap has loaded the parameter with IdParametro 2.
            return GetParametroBooleano(EnParametrosWap.MovilDataActivo);
        }

        internal static Modelo.Salida.TipoClasesIncidencias CargaClaseIncidencia(string Id)
        {
            // Matching is exact and case-sensitive, including the accent. Any other text, null
            // included, maps to class 0.
            if (Id == "Vehículo") return new Modelo.Salida.TipoClasesIncidencias(0, "Vehículo");
            if (Id == "Remolque") return new Modelo.Salida.TipoClasesIncidencias(1, "Remolque");
            if (Id == "Transportista") return new Modelo.Salida.TipoClasesIncidencias(2, "Transportista");
            if (Id == "Cliente") return new Modelo.Salida.TipoClasesIncidencias(3, "Cliente");
            return new Modelo.Salida.TipoClasesIncidencias(0, "Vehículo");

        }

        public static Modelo.Salida.CheckingRespuesta ObtenerIdChecking(Modelo.Entrada.CheckingParametros parametros)
        {
            string serialiado = Newtonsoft.Json.JsonConvert.SerializeObject(parametros);
            RestSharp.IRestResponse respuesta = null;
            // The response is saved before any check, so RespuestaUltimoChecking exposes it even
            // when this call returns null.
            respuesta = GetResponse(Keys.ApiURL_SolicitudChecking, serialiado, RestSharp.Method.POST);
            ultimoResponseChecking = respuesta;
            // An empty body returns null whatever the HTTP status was.
            if (String.IsNullOrEmpty(respuesta.Content))
            {
                return null;
            }

            // RestSharp's own JsonDeserializer reads the response here, not Newtonsoft, so its
            // property-matching rules apply.
            var deserializer = new RestSharp.Serialization.Json.JsonDeserializer();
            var models = deserializer.Deserialize<Modelo.Salida.CheckingRespuesta>(respuesta);
            return models;
        }

        public static  RestSharp.IRestResponse RespuestaUltimoChecking()
        {
            return ultimoResponseChecking;
        }

        /// <summary>
        /// Este metodo llama a la Api para obtener los servicios desde la web segun los origenes seleccionados en la pantalla
        /// de la ventana inicial en el frame checkboxs
        /// </summary>
        /// <param name="FechaActualizacion"></param>
        /// <returns></returns>
        public static async Task<bool> ObtenerServiciosDesdeWeb(string FechaActualizacion, Modelo.Salida.UsuarioWeb datosusuario)
        {

            try
            {
                var Servicios = new Modelo.Salida.ServicioWebPlus();
                // The deletion step is awaited before the fetch starts, so the two never run at
                // the same time.
                await Servicios.ObtenerYProcesarServiciosAEliminar(datosusuario.Dominio,datosusuario.Token);
                Servicios = await Servicios.ObtenerServiciosDesdeWeb(datosusuario.Dominio, datosusuario.Token, FechaActualizacion);
                // True when the fetch returned an object. A null datosusuario or any exception is
                // logged and returns false.
                bool resultado = Servicios != null;
                if (Servicios == null)
                    Servicios = new Modelo.Salida.ServicioWebPlus();

                return resultado;

                
            }
            catch (Exception ex)
            {
                GenerarError(ex, 1, "ObtenerServiciosDesdeWeb");
                return false;
            }

        }


        public static async void DelegadoCambioConexion (Activity actividad)
        {
           

             // Only the last screen that asked is told, so each change shows one message and transmits once.
             ShUtils.ClearEventInvocations(Plugin.Connectivity.CrossConnectivity.Current, "ConnectivityChanged");
             // The handler captures this activity and looks up imgRed and imgTransmitir through it
             // each time the network changes.
             Plugin.Connectivity.CrossConnectivity.Current.ConnectivityChanged += async (sender, args) =>
            {
                try
                {
                    ShUtils.MostrarMensaje(actividad, "Cambio de red detectado");
                    ImageView img = actividad.FindViewById<ImageView>(Resource.Id.imgRed);
                    ImageView transmitir =  actividad.FindViewById<ImageView>(Resource.Id.imgTransmitir);
                    // The connection is checked again through ExisteConexion rather than taken
                    // from the event arguments. Pending data is sent only when a network is
                    // active.
                    if (ShUtils.ExisteConexion())
                    {
                        img.SetBackgroundResource(Resource.Drawable.Cancelado);
                        transmitir.Visibility = ViewStates.Visible;
                        // Sending is awaited inside the handler, so any exception it raises
                        // reaches the catch below and is logged.
                        await Clases.Negocios.TransmitirDatosPendientes(actividad);
                    }
                    else
                    {
                        img.SetBackgroundResource(Resource.Drawable.Cancelar);
                        transmitir.Visibility = ViewStates.Invisible;
                    }
                }catch (Exception ex)
                {
                    GenerarError(ex, 1, "DelegadoCambioConexion");
                }

            };
        }



        internal static string ObtenerFechaUltimaRecepcionDatos(bool actualizar)
        {
            var ultimaFecha = new Modelo.Salida.ParametrosAplicacion();
            try
            {
               // Parameter row 2 holds the last reception date. If reading it throws, a default
               // row is built and inserted instead.
               ultimaFecha= ultimaFecha.GetParametro(2);
            }
            catch (Exception ex)
            {
                ultimaFecha = new Modelo.Salida.ParametrosAplicacion {idParametro = 2, Detalle = "Ultima Fecha recogida", ValorFecha = new System.DateTime(2016, 1, 1, 0, 0, 0), ValorBooleano = false, ValorCadena = "", ValorEntero = 0, ValorReal = 0 };
                ultimaFecha.InsertarDatos(ultimaFecha);

            }
            // The current local time is set in memory, and it is written to storage only when
            // actualizar is true.
            ultimaFecha.ValorFecha = System.DateTime.Now;
            if (actualizar)
            {
                ultimaFecha.Update(ultimaFecha);
            }
            ultimaFecha = ultimaFecha.GetParametro(1);
            bool borrarySolicitar = ultimaFecha.ValorBooleano;
            return "01/01/2017 00:00";

        }

   
        /// <summary>
        /// Obtiene el tiempo en milisegundo de la frecuencia de actualizaciones del GPS
        /// </summary>
        /// <returns></returns>
        internal static int ObtenerTiempoGPS()
        {
            // The default of 30 minutes is used only to create row 4 when that row can't be read.
            int tiempo = 30;
            var parametro = new Modelo.Salida.ParametrosAplicacion();
            try
            {
                parametro = parametro.GetParametro(4);
            }
            catch (Exception ex)
            {
                parametro = new Modelo.Salida.ParametrosAplicacion { idParametro = 4, Detalle = "Tiempo mínimo GSP (minutos)", ValorEntero = tiempo, ValorBooleano = false, ValorCadena = "", ValorReal = 0 };
                parametro.InsertarDatos(parametro);

            }
            tiempo = parametro.ValorEntero;

            // Minutes are converted to milliseconds, so 30 gives 30 × 60 × 1000 = 1,800,000.
            // Values above about 35,791 minutes overflow int.
            return (tiempo * 60 * 1000);
        }

        internal static float ObtenerMetrosGPS()
        {
            double distancia = 50;
            var parametro = new Modelo.Salida.ParametrosAplicacion();
            try
            {
                parametro = parametro.GetParametro(5);
            }
            catch (Exception ex)
            {
                parametro = new Modelo.Salida.ParametrosAplicacion { idParametro = 5, Detalle = "Distancia mínimo GSP (Km)", ValorEntero = 0, ValorBooleano = false, ValorCadena = "", ValorReal = distancia };
                parametro.InsertarDatos(parametro);

            }
            distancia = parametro.ValorEntero;

            // Kilometres are converted to metres as a float, so 2 gives 2000.
            return (Convert.ToSingle(distancia) * 1000) ;
        }

        internal static float ObtenerPorcenFotos()
        {
            double porcen = 1;
            var parametro = new Modelo.Salida.ParametrosAplicacion();
            try
            {
                parametro = parametro.GetParametro(6);
            }
            catch (Exception ex)
            {
                parametro = new Modelo.Salida.ParametrosAplicacion { idParametro = 6, Detalle = "Indice compresión fotos (Escala 1 a 0)", ValorEntero = 0, ValorBooleano = false, ValorCadena = "", ValorReal = porcen };
                parametro.InsertarDatos(parametro);

            }
            // The compression index is read from ValorReal, where the default row stores 1.
            porcen = parametro.ValorReal;

            return Convert.ToSingle(porcen) * 1;
        }
        /// <summary>
        /// SobreCarga del metodo que permite que se puenda ejecutar en un hilo, en este caso se utiliza en la primera ejecucion de la aplicacion obtienen un registro de la web y guardarlo en registrodispositivomovil
        /// Los cargadores y los destinos
        /// </summary>
        /// <param name="FechaActualizacion"></param>
        /// <returns></returns>
        public static bool ObtenerTablasAuxiliares(string FechaActualizacion)
        {
            // The same download, with no activity passed.
            return ObtenerTablasAuxiliares(null, FechaActualizacion);
        }

        public static bool ObtenerTablasAuxiliares(Activity actividad, string FechaActualizacion)
        {
            try
            {
                var tiposGd = new Modelo.Salida.TiposGd();
                // Needs a logged-in user. A null UsuarioValidado throws, and the catch returns
                // false without logging anything.
                tiposGd = tiposGd.ObtenerRegistrosDesdeWeb(UsuarioValidado.Token,
                                                    UsuarioValidado.Dominio,
                                                    FechaActualizacion);
                bool fin1 = tiposGd != null;



                var tiposIncidencia = new Modelo.Salida.TiposIncidencia();
                tiposIncidencia.ObtenerRegistrosDesdeWeb(UsuarioValidado.Token,
                                                    UsuarioValidado.Dominio,
                                                    FechaActualizacion);


                // This is true when the first download returned its types. The incident-type
                // result is ignored.
                return (fin1 && tiposGd != null);
            }
            catch (Exception ex)
            {
                return false;
            }
        }



        internal static bool VerificarRegistroAplicacion(string Apikey)
        {
            bool resultado = false;
            try
            {

                Modelo.Salida.ValidarEmpresa unaempresa = null;
                // The API key is wrapped in the input model and checked against the server.
                unaempresa = new Modelo.Salida.ValidarEmpresa(new Modelo.Entrada.ValidarEmpresa(Apikey));
                unaempresa = unaempresa.VerificarRegistro();
                if (unaempresa != null)
                {
                    // ToUpper on both sides lets "Correcto" or "CORRECTO" match. Only a match
                    // saves the registration and returns true. A null Mensaje throws, is logged,
                    // and returns false.
                    if (unaempresa.Mensaje.ToUpper() == "correcto".ToUpper())
                    {
                        GuardarRegistroAplicacion(Apikey, unaempresa.Empresa);
                        resultado = true;
                    }
                }
            }
            catch (Exception ex)
            {
                GenerarError(ex, 1, "VerificarRegistroAplicacion");
                return false;
            }
            return resultado;
        }

        private static void GuardarRegistroAplicacion(string apikey, string empresa)
        {
            var registroDispositivo = new Modelo.Salida.RegistroDispositivoMovil();
            try
            {
                // Earlier registrations are deleted first so that only one row remains. If the
                // insert then fails, the error is logged and no registration is left.
                registroDispositivo.DeleteAll();
                registroDispositivo.ApyKeyRegistro = apikey;
                registroDispositivo.NombreEmpresaRegistro = empresa;
                registroDispositivo.FechaRegistro = fechaHoraActual();
                registroDispositivo.InsertarDatos(registroDispositivo);
            }
            catch (Exception ex)
            {
                GenerarError(ex, 1, "GuardarRegistroAplicacion");

            }
        }

        public static bool ExistenUsuariosEnBd(Activity actividad)
        {          
            UsuarioValidado = new Modelo.Salida.UsuarioWeb();
           return true;
        }

        public static bool ExisteLoginUsuarioLocal(Activity actividad)
        {
            try
            {
                // The user is reset before checking, so when no users are stored the method
                // returns false and leaves an empty UsuarioWeb rather than null.
                UsuarioValidado = new Modelo.Salida.UsuarioWeb();
                var ultimoUsuario = new Modelo.Salida.UltimoUsuario();
                if (!ultimoUsuario.ExistenUsuarios())
                    return false;
                ultimoUsuario = ultimoUsuario.GetUsuarioActivo();
                UsuarioValidado = UsuarioValidado.ValidarUsuario(ultimoUsuario);
                // The sub-company code is copied even when validation returns null and the method
                // then returns false.
                mCodigoSubEmpresa = ultimoUsuario.CodSubEmpresa;
                if (UsuarioValidado == null)
                    return false;
                return true;
            }
            catch (Exception ex)
            {
                GenerarError(ex, 1, "ExisteLoginUsuarioLocal");
                return false;
            }
        }

        public static bool ExisteLoginUsuarioLocalConToken(Activity actividad)
        {
            try
            {
                // A user already validated stays readable by the background loads until the stored one replaces it.
                UsuarioValidado ??= new Modelo.Salida.UsuarioWeb();
                var ultimoUsuario = new Modelo.Salida.UltimoUsuario();
                if (!ultimoUsuario.ExistenUsuarios())
                    return false;
                ultimoUsuario = ultimoUsuario.GetUsuarioActivo();
                UsuarioValidado = UsuarioValidado.ValidarUsuario(ultimoUsuario);

                // Success also needs a non-empty token. Errors return false without logging.
                if (UsuarioValidado == null || string.IsNullOrEmpty( UsuarioValidado.Token) ) 
                    return false;
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Comprueba que el usuario existe y posee la clave correcta
        /// </summary>
        /// <param name="actividad"></param>
        /// <param name="codigosubempresa"></param>
        /// <param name="movil"></param>
        /// <param name="Password"></param>
        /// <returns></returns>
        public static bool ComprobarUsuario(Activity actividad,string codigosubempresa,string movil, string Password)
        {
            try
            {
                UsuarioValidado = new Modelo.Salida.UsuarioWeb();
                // Validates against the web with the given sub-company, phone and password. A null
                // result or an empty token fails before anything is saved.
                UsuarioValidado = UsuarioValidado.ValidarNuevoTokenUsuarioDesdeLaWeb(actividad, codigosubempresa, movil, Password);
                if (UsuarioValidado == null || string.IsNullOrEmpty(UsuarioValidado.Token) )
                    return false;
                // On success the sub-company and the driver id are stored as the last user, which
                // the local-session checks read later.
                var ultimoUsuario = new Modelo.Salida.UltimoUsuario();
                    ultimoUsuario.CodSubEmpresa = codigosubempresa;
                    ultimoUsuario.idUsuarioWeb = UsuarioValidado.idConductor;
                    ultimoUsuario.InsertarDatos(ultimoUsuario);
                    return true;


            }
            catch (Exception ex)
            {
                // Any exception shows its message in a long toast and returns false.
                ShUtils.MostrarMensaje(actividad, "", "Datos INCORRECTOS " + ex.Message, ToastLength.Long);
                return false;
            }

        }

        /// <summary>
        /// Muestra el mensaje en pantalla
        /// </summary>
        /// <param name="mensajeTexto"></param>
        /// <param name="duracion"></param>

        public static void MostrarMensaje(Activity actividad, string titulo, string mensajeTexto, ToastLength duracion = ToastLength.Short)
        {

            // The toast shows only the message text, for the given duration.
            Toast.MakeText(actividad, mensajeTexto, duracion).Show();
        }

        public static bool ValidarRegistro(string Apikey)
        {
            return false;
   
        }

        internal static RestSharp.IRestResponse GetResponse(string Api, string DatosSerializados, RestSharp.Method Verbo)
        {
            var cliente = new RestSharp.RestClient(Keys.URLBASE + Api);

            var peticion = new RestSharp.RestRequest(Verbo);
            peticion.AddHeader("cache-control", "no-cache");
            peticion.AddHeader("content-type", "application/json");
            // The body is the string the caller has already serialized, sent as it is with the
            // JSON content type.
            peticion.AddParameter("application/json", DatosSerializados, RestSharp.ParameterType.RequestBody);
            // The status is not checked here. Each caller inspects StatusCode or Content itself.
            RestSharp.IRestResponse respuesta = cliente.Execute(peticion);
            return respuesta;
        }

        internal static void ConfiguraTitulo(Activity actividad, string Titulo)
        {
            TextView subEtiqueta = actividad.FindViewById<TextView>(Resource.Id.txtTitulo);
            // Screens without a txtTitulo view are skipped silently.
            if (subEtiqueta != null)
                subEtiqueta.Text = Titulo;
        }

        internal static void QuitarBarraTitulo(Activity mainActivity)
        {
            try
            {
                // Android accepts RequestFeature only before the content view is set. A later call
                // throws, and the error is logged.
                mainActivity.Window.RequestFeature(WindowFeatures.NoTitle);

            }
            catch (Exception ex)
            {
                GenerarError(ex, 1, "QuitarBarraTitulo");
            }
        }

        internal static void MostrarMensaje(Context contexto, string p)
        {
            Toast.MakeText(contexto, p, ToastLength.Short).Show();
        }

        internal static string GetTipoPedido(string tipo)
        {
            string salida = "";
            // Codes are compared case-insensitively. Any other code returns "", and a null tipo
            // throws.
            if (tipo.ToUpper() == "C") salida = "Carga Completa";
            if (tipo.ToUpper() == "T") salida = "Transbordo ";
            if (tipo.ToUpper() == "F") salida = "Carga Fraccionada";
            return salida;
        }

        internal static string GetTipoCargaDescarga(string tipocargadescarga)
        {
            string salida = "sin definir";
            // Unknown codes keep the text "sin definir".
            if (tipocargadescarga.ToUpper() == "C")
                salida = "Carga";
            if (tipocargadescarga.ToUpper() == "D")
                salida = "Descarga";
            return salida;
        }

        internal static int GetImagenTipoCargaDescarga(string tipocargadescarga)
        {
            int codigo = Resource.Drawable.icono_aplicacion;
            // "C" gives carga. "D", "S" and "E" all give descarga. Anything else keeps
            // icono_aplicacion.
            if (tipocargadescarga.ToUpper() == "C")
                codigo = Resource.Drawable.carga;
            if (tipocargadescarga.ToUpper() == "D")
                codigo = Resource.Drawable.descarga;
            if (tipocargadescarga.ToUpper() == "S")
                codigo = Resource.Drawable.descarga; //sin definir
            if (tipocargadescarga.ToUpper() == "E")
                codigo = Resource.Drawable.descarga; //sin definir
            return codigo;

        }

        internal static void EjecutarAccion(int IndiceSeleccionado, Activity actividad, AccionServicio accion)
        {
            string funcionTitulo = "";
            var bundle = new Bundle();
            var ft = actividad.FragmentManager.BeginTransaction();
            // An index of -1 means no service is selected, and only a toast is shown.
            if (IndiceSeleccionado != -1)
            {
                if (accion == AccionServicio.InicioServicio)
                {
                    bundle.PutString("TITULO", "Inicio del servicio");
                    bundle.PutString("INICIO", "SI");
                }
                if (accion == AccionServicio.FinServicio)
                {
                    bundle.PutString("TITULO", "Fin del servicio");
                    bundle.PutString("INICIO", "NO");
                }

                try
                {
                    if (accion == AccionServicio.InicioServicio || accion == AccionServicio.FinServicio)
                    {

                        // The list index is turned into a service id through the full service
                        // list. If that fails, the error is logged and "-1" is sent as
                        // NUMEROPEDIDO.
                        int idServicio = ShUtils.ServicioActualPorIndice(IndiceSeleccionado);

                         bundle.PutString("NUMEROPEDIDO", idServicio.ToString());
                    }

                }
                catch (Exception ex)
                {
                    GenerarError(ex, 1, "EjecutarAccion Caso " + funcionTitulo);
                    bundle.PutString("NUMEROPEDIDO", "-1");
                }
                if (accion == AccionServicio.InicioServicio || accion == AccionServicio.FinServicio)
                {
                    Servicios_IniciarFinalizar.NewInstance(bundle);
                    var InicioFinServicioDialogo = new Servicios_IniciarFinalizar();
                    InicioFinServicioDialogo.SetStyle(DialogFragmentStyle.NoTitle, 0);
                    // RetainInstance keeps the dialog fragment alive across configuration changes
                    // such as rotation.
                    InicioFinServicioDialogo.RetainInstance = true;
                    InicioFinServicioDialogo.Arguments = bundle;
                    InicioFinServicioDialogo.Show(ft, "");
                    // Clearing before subscribing leaves exactly one handler, which passes the
                    // close on to ShUtils.Dismissed with ValorRetorno "OK".
                    InicioFinServicioDialogo.ClearEventInvocations("Dismissed");
                    InicioFinServicioDialogo.Dismissed += delegate (object sender, Servicios_IniciarFinalizar.DialogEventArgs e)
                    {
                        // Dismissed is invoked without a null check, so a screen has to subscribe
                        // to ShUtils.Dismissed before this dialog closes.
                        Dismissed(null, new DialogEventArgs { ValorRetorno = "OK" });
                    };
                }

            }
            else
            {
                ShUtils.MostrarMensaje(actividad, "Aviso", "Debe seleccionar un servicio.", ToastLength.Short);
            }

        }

        internal static void EjecutarAccionServicios(int IndiceServicio, Activity actividad, EnAccionAplicacion accion)
        {
            // Each action is tested separately. Since one value is passed in, at most one branch
            // below runs.
            if (accion == EnAccionAplicacion.AcercaDe)
            {
                Intent INFO = new Intent(actividad, typeof(AboutAlrator));
                actividad.StartActivity(INFO);
            }

            if (accion == EnAccionAplicacion.SalidaAplicacion)
            {
                var ft = actividad.FragmentManager.BeginTransaction();
                var cierre = new PantallaCierre();
                cierre.SetStyle(DialogFragmentStyle.NoTitle, 0);
                // The closing screen is shown as a dialog with the tag "cierre" and no title.
                cierre.Show(ft, "cierre");
               
            }


            if (accion == EnAccionAplicacion.AbrirTareas)
            {
                // A negative index means no service is selected.
                if (IndiceServicio < 0)
                {
                    ShUtils.MostrarMensaje(actividad, "Aviso", "Debe seleccionar un servicio antes.", ToastLength.Short);

                }
                else
                {


                    var tarea = new Intent(actividad, typeof(Tareas));
                    // The index becomes a service id. The trip code and state are then read from
                    // the stored service and passed as text extras.
                    int idServicio = ShUtils.ServicioActualPorIndice(IndiceServicio);
                    int idViaje = ShUtils.ServiciosActualesLocalNuevo(idServicio).CODIGO;
                    string estadoServicio = ShUtils.ServiciosActualesLocalNuevo(idServicio).ESTADO;
                    tarea.PutExtra("CodigoServicio", idServicio.ToString());
                    tarea.PutExtra("CodigoViaje", idViaje.ToString());
                    tarea.PutExtra("EstadoServicio", estadoServicio.ToString());
                    actividad.StartActivity(tarea);
                }

            }

            if (accion == EnAccionAplicacion.AbrirEstadisticaServicio)
            {
                if (IndiceServicio < 0)
                {
                    ShUtils.MostrarMensaje(actividad, "Aviso", "Debe seleccionar una servicio antes.", ToastLength.Short);
                }
                else
                {
                    var estadisticaServicio = new Intent(actividad, typeof(Servicios_Estadisticas));

                    int idServicio = ShUtils.ServicioActualPorIndice(IndiceServicio);

                    // An informational row with the service id is written to the same log table,
                    // without the follow-up call that GenerarError makes.
                    ShUtils.GenerarInformacion("idservicio " + idServicio.ToString(), 1, "AbrirEstadisticaServicio");
                    estadisticaServicio.PutExtra("CodigoServicio", idServicio.ToString());
                    actividad.StartActivity(estadisticaServicio);
                }
            }
        }

        internal static void EjecutarAccionTarea(int idServicio, int IndiceTarea, Activity actividad, EnAccionAplicacion accion)
        {

            try
            {
                var bundle = new Bundle();
                var ft = actividad.FragmentManager.BeginTransaction();
                // With no task selected (a negative index) idTarea stays 0, so each action below can
                // show its "select a task" message.
                int idTarea = IndiceTarea < 0 ? 0 : ShUtils.ServiciosActualesLocalNuevo(idServicio).GetTareaPorIndice(IndiceTarea).idTarea;
                // Each action below is tested separately. For a negative task index the screens
                // aren't opened and a toast is shown instead.
                if (accion == EnAccionAplicacion.AbrirDetalleTarea)
                {
                    if (IndiceTarea < 0)
                    {
                        ShUtils.MostrarMensaje(actividad, "Aviso", "Debe seleccionar una tarea antes.", ToastLength.Short);
                    }
                    else
                    {
                        Intent detalleTarea = new Intent(actividad, typeof(Tareas_detalles));

                        detalleTarea.PutExtra("CodigoTarea", idTarea.ToString());
                        actividad.StartActivity(detalleTarea);
                    }
                }

                if (accion == EnAccionAplicacion.IncidenciaAbrir)
                {
                    if (IndiceTarea < 0)
                    {
                        ShUtils.MostrarMensaje(actividad, "Aviso", "Debe seleccionar una tarea antes.", ToastLength.Short);
                    }
                    else
                    {

                        Intent detalleTarea = new Intent(actividad, typeof(Incidencias_Lista));

                        detalleTarea.PutExtra("CodigoTarea", idTarea.ToString());
                        actividad.StartActivity(detalleTarea);
                    }
                }

                if (accion == EnAccionAplicacion.TareaRetroceder)
                {
                    var objCambioEstado = new Modelo.Salida.TareaCambioEstado();
                    // Deletes the state row returned for the task, which moves the shown state
                    // back one step. When no row exists nothing happens.
                    objCambioEstado = objCambioEstado.GetEstadoActualTarea(idTarea, ShUtils.GetEmpresaActual());
                    if (objCambioEstado != null)
                        objCambioEstado.Delete(objCambioEstado.id);
                }
                if (accion == EnAccionAplicacion.TareaLlegada || accion == EnAccionAplicacion.TareaSalida || accion == EnAccionAplicacion.TareaInicio || accion == EnAccionAplicacion.TareaFin)
                {
                    var objServicio = new Modelo.Salida.SERVICIO();
                    var objTarea = new Modelo.Salida.TAREA();
                    // The task has to exist locally. Otherwise the exception is logged by the
                    // outer catch, with the action's number as the step.
                    objTarea = objTarea.GetTarea(idTarea);

                    if(objTarea == null)
                        throw new InvalidOperationException("No se obtuvieron tareas");

                    objServicio = objServicio.GetServicio(objTarea.idServicio);

                    // The service's KMAUX is passed as the previous kilometres.
                    bundle.PutString("KMANTERIOR", objServicio.KMAUX.ToString());
                    bundle.PutString("NUMEROTAREA", idTarea.ToString());
                    // Kilometres are shown only for arrival. Leaving, start and finish all set
                    // OCULTARKM to "S".
                    string ocultarKm = "N";
                    if (accion == EnAccionAplicacion.TareaLlegada) bundle.PutString("TITULO", "Llegada a zona");
                    if (accion == EnAccionAplicacion.TareaSalida)
                    {
                        bundle.PutString("TITULO", "Salida de zona");
                        ocultarKm = "S";
                    }
                    if (accion == EnAccionAplicacion.TareaInicio)
                    {
                        bundle.PutString("TITULO", "Inicio de tarea");
                        ocultarKm = "S";
                    }
                    if (accion == EnAccionAplicacion.TareaFin)
                    {
                        bundle.PutString("TITULO", "Finalización de tarea");
                        ocultarKm = "S";
                    }

                    bundle.PutString("OCULTARKM", ocultarKm);
                    Tarea_Estado.NewInstance(bundle);
                    var CambioEstadoMultipleSeguroDialogo = new Tareas_EstadoMultiple();
                    CambioEstadoMultipleSeguroDialogo.SetStyle(DialogFragmentStyle.NoTitle, 0);
                    CambioEstadoMultipleSeguroDialogo.RetainInstance = true;
                    CambioEstadoMultipleSeguroDialogo.Arguments = bundle;
                    CambioEstadoMultipleSeguroDialogo.Show(ft, "");
                    CambioEstadoMultipleSeguroDialogo.ClearEventInvocations("Dismissed");
                    // After the dialog closes, the handler reads its date, time and kilometres. A
                    // non-numeric kilometre value makes Convert.ToInt32 throw inside Task.Run, and
                    // that exception is caught and logged below.
                    CambioEstadoMultipleSeguroDialogo.Dismissed += async delegate (object sender, Tareas_EstadoMultiple.DialogEventArgs e)
                    {
                        // The state change runs on a pool thread; Dismissed below waits for it, and
                        // an error in it is logged.
                        try
                        {
                            // Awaiting Task.Run returns any exception from the work here, so the
                            // catch can log it.
                            await Task.Run(() =>
                            {

                                var unaTareaRetorno = new Modelo.Salida.TAREA();

                                unaTareaRetorno.GetTarea(idTarea);
                                // Receives the task id, the date and time joined by one space, the
                                // kilometres, and the action captured from the outer call.
                                Clases.Negocios.TareasCambioEstado(
                                     idTarea,
                                     CambioEstadoMultipleSeguroDialogo.GetFecha() + " " + CambioEstadoMultipleSeguroDialogo.GetHora(),
                                     Convert.ToInt32(CambioEstadoMultipleSeguroDialogo.GetKm()) ,
                                     accion);
                            });
                        }
                        catch (Exception ex)
                        {
                            ShUtils.GenerarError(ex, 1, "EjecutarAccionTarea");
                        }
                        // Raised after the change has finished or failed, so listeners refresh
                        // only once the new state is stored. It needs the same subscriber as in
                        // EjecutarAccion.
                        Dismissed(null, new DialogEventArgs { ValorRetorno = "OK" });

                    };

                }

                if (accion == EnAccionAplicacion.AbrirMapa)
                {
                    if (IndiceTarea < 0)
                    {
                        ShUtils.MostrarMensaje(actividad, "Aviso", "Debe seleccionar una tarea antes.", ToastLength.Short);
                    }
                    else
                    {
                        var uri = Android.Net.Uri.Parse("https://www.google.com/maps/dir/Calle+Ejemplo+1,+00000+Ciudad+Ejemplo/Calle+Ejemplo+2,+00000+Pueblo+Ejemplo/@37.0000000,-3.0000000");
                        // ActionView lets the system choose an app that can open the map address.
                        Intent intent = new Intent(Intent.ActionView, uri);
                        actividad.StartActivity(intent);
                    }
                }

                if (accion == EnAccionAplicacion.AbrirChecking)
                {
                    if (IndiceTarea < 0)
                    {
                        ShUtils.MostrarMensaje(actividad, "Aviso", "Debe seleccionar una tarea antes.", ToastLength.Short);
                    }
                    else
                    {
                        Intent checking = new Intent(actividad, typeof(webCheckinMain));

                        // The task id is looked up again by index, which gives the same value as
                        // idTarea above.
                        int IdTarea = ShUtils.ServiciosActualesLocalNuevo(idServicio).GetTareaPorIndice(IndiceTarea).idTarea;

                        checking.PutExtra("CodigoTarea", IdTarea.ToString());
                        actividad.StartActivity(checking);
                    }
                }

                if (accion == EnAccionAplicacion.AbrirPdf)
                {
                    if (IndiceTarea < 0)
                    {
                        ShUtils.MostrarMensaje(actividad, "Aviso", "Debe seleccionar una tarea antes.", ToastLength.Short);
                    }
                    else
                    {
                        Intent checking = new Intent(actividad, typeof(webCheckinMain));

                        int IdTarea = ShUtils.ServiciosActualesLocalNuevo(idServicio).GetTareaPorIndice(IndiceTarea).idTarea;

                        checking.PutExtra("CodigoTarea", IdTarea.ToString());
                        // Opens the same screen as AbrirChecking, with an extra Pdf entry whose
                        // value is empty.
                        checking.PutExtra("Pdf", "");
                        actividad.StartActivity(checking);
                    }
                }


                if (accion == ShUtils.EnAccionAplicacion.ImprimirDocumentoControl)
                {
                    if (IndiceTarea < 0)
                    {
                        ShUtils.MostrarMensaje(actividad, "Aviso", "Debe seleccionar una tarea antes.", ToastLength.Short);
                    }
                    else
                    {
                        Intent documentocontrol = new Intent(actividad, typeof(Pantallas.DocumentoControl));
                        
                        int IdTarea = ShUtils.ServiciosActualesLocalNuevo(idServicio).GetTareaPorIndice(IndiceTarea).idTarea;

                        documentocontrol.PutExtra("CodigoServicio", idServicio.ToString());
                        documentocontrol.PutExtra("CodigoTarea", IdTarea.ToString());
                        actividad.StartActivity(documentocontrol);

                    }
                }

                if (accion == EnAccionAplicacion.AbrirImagenes)
                {
                    // paso records how far the steps got, and it is logged as the step number if
                    // one of them throws.
                    int paso = 0;
                    if (IndiceTarea < 0)
                    {
                        ShUtils.MostrarMensaje(actividad, "Aviso", "Debe seleccionar una tarea antes.", ToastLength.Short);
                    }
                    else
                    {
                        try
                        {
                            paso = 1;
                            Intent ImagenesCamara = new Intent(actividad, typeof(Imagenes_Lista));
                            paso = 2;

                            // Passes the task's CODIGO, while the other screens receive idTarea.
                            int codigoTarea = ShUtils.ServiciosActualesLocalNuevo(idServicio).GetTareaPorIndice(IndiceTarea).CODIGO;
                            paso = 3;
                            ImagenesCamara.PutExtra("CodigoTarea", codigoTarea.ToString());
                            paso = 4;
                            int numeroOrigenLlamadaActividad = 1;
                            // Request code 1 identifies this launch when the result comes back to
                            // the activity's OnActivityResult.
                            actividad.StartActivityForResult(ImagenesCamara, numeroOrigenLlamadaActividad);
                            // Dismissed is raised right after the image list starts, not when that
                            // screen returns.
                            Dismissed(null, new DialogEventArgs { ValorRetorno = "OK" });

                            paso = 5;

                        }
                        catch (Exception ex)
                        {
                            GenerarError(ex, paso, "AbrirImagenes");
                        }


                    }


                }


            }
            catch (Exception ex)
            {
                // The outer catch logs the action's numeric value as the step, with the call's
                // arguments in the text.
                GenerarError(ex, (int)accion, $"EjecutarAccionTarea({idServicio}, {IndiceTarea}, {actividad}, {accion})");
            }
        }

        public delegate void DialogEventHandler(object sender, DialogEventArgs args);

        /// <summary>
        /// Static event shared by all screens. EjecutarAccion and EjecutarAccionTarea raise it with
        /// ValorRetorno "OK". Because it is static, a subscriber that isn't removed keeps its
        /// screen referenced.
        /// </summary>
        public static event DialogEventHandler Dismissed;


        public class DialogEventArgs : EventArgs
        {
            public string ValorRetorno{ get; set; }
        }
        /// <summary>
        /// Obtiene los documentos segun la tarea selecciona en el formato del fragmento
        /// </summary>
        /// <param name="Empresa"></param>
        /// <param name="CodigoTarea"></param>
        /// <returns></returns>
        internal static List<Modelo.Salida.GDTareas> DocumentosSegunTarea(string Empresa, int CodigoTarea)
        {

            var gd = new Modelo.Salida.GDTareas();
            return gd.GetGDAsociados(CodigoTarea,Empresa);
        }

        internal static Clases.Photo[] GetDocumentos(List<Modelo.Salida.GDTareas> objLista)
        {
            // Photo ids are the list positions, so three documents get ids 0, 1 and 2 with their
            // URIs.
            int i = 0;
            var vector = new Clases.Photo[objLista.Count];
            foreach (var unDoc in objLista)
            {
                var laFoto = new Clases.Photo(i, unDoc.URI);
                vector[i] = laFoto;
                i++;
            }
            return vector;
        }

        internal static Adaptadores.AdaptadorDocumentos GetAdaptadorGD(Activity fragmento, List<Modelo.Salida.GDTareas> objLista)
        {
            var lista = new List<TableItem>();
            TableItem unItem = new TableItem();
            foreach (var unDocumento in objLista)
            {
                unItem = new TableItem();
                unItem.ID = unDocumento.idGD;
                unItem.Subtitulo = unDocumento.CLASE;
                unItem.Subtitulo = unDocumento.DESCRIPCION;
                unItem.Linea1 = unDocumento.FECHA;
                // The PROCESADO text "True" or "False" is shown as "Si" or "No" through Traducir.
                unItem.Linea2 = @"Transferida: " + Traducir(unDocumento.PROCESADO.ToString());
                unItem.Linea3 = "";
                // A java.io.File is built from the stored path. Uri.FromFile makes a file URI
                // without checking that the file exists.
                var ArchivoConRuta = new File(unDocumento.URI);
                unItem.UriImagen = Android.Net.Uri.FromFile(ArchivoConRuta);
                unItem.Path =  unDocumento.URI;
                lista.Add(unItem);
            }

            var adaptador = new Adaptadores.AdaptadorDocumentos(fragmento, lista);

            return adaptador;
        }

        private static string Traducir(string v)
        {
            // The comparison ignores case. Any other text is returned unchanged.
            if (v.ToUpper() == "FALSE")
                return "No";
            if (v.ToUpper() == "TRUE")
                return "Si";
            return v;
        }

        internal static bool ExisteRegistroDispositivo(MainActivity mainActivity)
        {
            try
            {
                var registroDispositivoMovil = new Modelo.Salida.RegistroDispositivoMovil();
                return registroDispositivoMovil.ExisteRegistroAPP();
            }
            catch (Exception ex)
            {
                // Database errors are shown to the user in a long toast and treated as "not
                // registered".
                ShUtils.MostrarMensaje(mainActivity, "", "No es posible acceder al Registro de la app " + ex.Message, ToastLength.Long);
                return false;
            }
        }

        /// <summary>
        /// Registra error a traves de la excepcion
        /// </summary>
        /// <param name="EX">Excepcion de error</param>
        /// <param name="Paso">Paso en el que se encuentra en la ejecucion</param>
        /// <param name="procedimiento">Funcio o metodo que genera la excepcion</param>
        internal static void GenerarError(Exception EX, int Paso, string procedimiento = "")
        {
            // Puts the HResult, message, inner message (empty when there is none), source and
            // stack trace together in one text.
            GenerarError($"HResult: { EX.HResult} - Exception: { EX.Message} - Inner Exception: { EX.InnerException?.Message} - Source: { EX.Source} - Stack Trace: { EX.StackTrace}",
                Paso,
                procedimiento);
        }

        internal static void GenerarError(string Mensaje, int Paso, string procedimiento)
        {
            var InsertarError = new Modelo.Salida.RegistroErrores();
            
            // Only when the local insert succeeds is the new error id passed to
            // SistemaErrorInsertar. A failed insert drops the error with no further sign.
            if (InsertarError.InsertarError(procedimiento + " " + Mensaje, Paso))
            {
                Clases.Negocios.SistemaErrorInsertar(InsertarError.IdError);
            }
        }

        internal static void GenerarInformacion(string Mensaje, int Paso, string procedimiento = "")
        {
            var InsertarError = new Modelo.Salida.RegistroErrores();

                // Writes to the same table as errors, but skips the follow-up call.
                InsertarError.InsertarError(procedimiento + " " + Mensaje, Paso);
        }


        internal static void MostrarMensaje(Activity Activity, string titulo, List<Modelo.Entrada.Mensajes> ListaValidaciones, ToastLength duracion)
        {
            string respuestaMensajes = "";
            // Each validation text goes on its own line, with a newline after the last one as
            // well. An empty list shows an empty toast.
            foreach (var mensaje in ListaValidaciones)
            {
                respuestaMensajes = respuestaMensajes + mensaje.Texto + "\n";
            }
            MostrarMensaje(Activity, titulo, respuestaMensajes, duracion);
        }

        internal static bool IsDate(string fecha)
        {
            try
            {
                // Uses the current culture. Null counts as a date, because
                // Convert.ToDateTime(null) returns DateTime.MinValue instead of throwing.
                Convert.ToDateTime(fecha);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        internal static string MostrarTexto(string texto)
        {
            string salida = "";
            try
            {

                // A null text becomes "".
                if (string.IsNullOrEmpty(texto))
                    texto = "";
                salida = texto;
            }
            catch (Exception ex)
            {

                return ex.ToString();
            }
            return salida;
        }

        internal static string MostrarFecha(DateTime fecha)
        {
            string salida = "";
            try
            {
                salida = fecha.ToShortDateString();
            }
            catch (Exception ex)
            {
                salida = DateTime.Now.ToShortDateString();
            }
            return salida;
        }

        internal static string MostrarFecha(string fecha)
        {
            string salida = "";
            try
            {
                // Convert.ToDateTime gives 01/01/0001 for null instead of throwing, so null is
                // sent to the catch like empty text.
                salida = Convert.ToDateTime(fecha ?? "").ToShortDateString();
            }
            catch (Exception ex)
            {
                // Only null or empty text falls back to today. Unparsable non-empty text returns
                // "".
                if (string.IsNullOrEmpty(fecha))
                    salida = DateTime.Now.ToShortDateString();
            }
            return salida;
        }

        internal static string MostrarHora(string fecha)
        {
            string salida = "";
            try
            {
                // Same rule as MostrarFecha(string), applied to the time: null or empty gives the
                // current time, and unparsable text gives "".
                salida = Convert.ToDateTime(fecha ?? "").ToShortTimeString();
            }
            catch (Exception ex)
            {
                if (string.IsNullOrEmpty(fecha))
                    salida = DateTime.Now.ToShortTimeString();
            }
            return salida;
        }

        internal static string MostrarHora(DateTime fecha)
        {
            string salida = "";
            try
            {
                salida = fecha.ToShortTimeString();
            }
            catch (Exception ex)
            {
                salida = DateTime.Now.ToShortTimeString();
            }
            return salida;
        }

        internal static string MostrarEnteros(int valor)
        {
            string salida = "";
            try
            {
                salida = Convert.ToString(valor);
            }
            catch (Exception ex)
            {
                GenerarError(ex, 1, "MostrarEnteros");
            }
            return salida;
        }

        internal static void ActivarDesactivarBotones(ImageButton boton, bool Activar)
        {
            // A disabled button is also dimmed to 40% opacity, so its state can be seen. The
            // ImageView overload below does the same.
            if (Activar)
            {
                boton.Alpha = 1f;
                boton.Enabled = true;
            }
            else
            {
                boton.Alpha = 0.4f;
                boton.Enabled = false;
            }
        }

        internal static void ActivarDesactivarBotones(ImageView boton, bool Activar)
        {
            if (Activar)
            {
                boton.Alpha = 1f;
                boton.Enabled = true;
            }
            else
            {
                boton.Alpha = 0.4f;
                boton.Enabled = false;
            }
        }

        internal static string ObtenerTokenPush()
        {
            var tokenInstance = new Modelo.Salida.ParametrosAplicacion();
            try
            {
                // Row 3 holds the push token as text. A read failure returns "" without logging.
                tokenInstance = tokenInstance.GetParametro(3);
                return tokenInstance.ValorCadena;
            }
            catch (Exception ex)
            {
                return "";
            }
        }

        internal static void AlmacenarTokenPush(string token)
        {
            try
            {
                // Registration is passed on to Clases.Negocios.FCMRegistrarToken. A failure there
                // is only logged and never reaches the caller.
                Clases.Negocios.FCMRegistrarToken(token, false);
            }
            catch (Exception ex)
            {
                GenerarError(ex, 1, "AlmacenarTokenPush");
            }
        }

        internal static bool ComprobarModoTester(Activity actividad)
        {
            var parametroTester = new Modelo.Salida.ParametrosAplicacion();
            try
            {
                // If the row can't be read, FijarModoTester creates it with false, which also
                // selects the release URLs, and false is returned.
                parametroTester = parametroTester.GetParametro(IDPARAMETROTESTER);
            }
            catch (Exception ex)
            {
                FijarModoTester(actividad, false);
                return false;
            }
            return parametroTester.ValorBooleano;
        }

        internal static void FijarModoTester(Activity actividad, bool modoTester)
        {
            var parametroTester = new Modelo.Salida.ParametrosAplicacion();
            try
            {
                //ModoTester 6
                parametroTester = parametroTester.GetParametro(IDPARAMETROTESTER);
                // The flag is changed in memory here and saved by the Update call after the try
                // block.
                parametroTester.ValorBooleano = modoTester;

            }
            catch (Exception ex)
            {
                // A missing row is created with the requested flag and the current time cut to
                // whole seconds.
                parametroTester = new Modelo.Salida.ParametrosAplicacion { idParametro = IDPARAMETROTESTER, Detalle = "Modo Tester", ValorFecha = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second), ValorBooleano = modoTester, ValorCadena = "", ValorEntero = 0, ValorReal = 0 };
                parametroTester.InsertarDatos(parametroTester);
            }
            // Update runs on both paths, including right after the insert.
            parametroTester.Update(parametroTester);
            // The stored flag picks the URLs: FijarURLTester when it is true, FijarURLRelease
            // otherwise.
            if (parametroTester.ValorBooleano)
                Keys.FijarURLTester();
            else
                Keys.FijarURLRelease();
        }

        /// <summary>
        /// Comprueba en la web si hay alguna actualizacion de la aplicacion
        /// </summary>
        /// <returns></returns>

        internal static bool ExisteNuevaVersion(Activity actividad)
        {
            Context context = actividad.ApplicationContext;
            var appVersion = "";
            var ultimaSerie = "";
            bool resultado = false;
            var unaVersionApp = context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
            // The local version text is the version code, a dot, then the version name, so code 12
            // with name 3.1 gives "12.3.1".
            appVersion = context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionCode.ToString() + "." + unaVersionApp;

            Modelo.Entrada.Versiones unaVersion = new Modelo.Entrada.Versiones();
            Modelo.Entrada.VersionesRespuesta unaRespuesta = new Modelo.Entrada.VersionesRespuesta();
            unaVersion.apiKey = "YOUR_API_KEY";
            unaVersion.codigoAplicacion = Keys.VersionescodigoAplicacion;
            string serialiado = Newtonsoft.Json.JsonConvert.SerializeObject(unaVersion);
            RestSharp.IRestResponse respuesta = null;
            try
            {
                respuesta = GetResponse(Keys.ApiURL_Versiones, serialiado, RestSharp.Method.POST);
                if (String.IsNullOrEmpty(respuesta.Content))
                {
                    return false;
                }

                var deserializer = new RestSharp.Serialization.Json.JsonDeserializer();
                unaRespuesta = deserializer.Deserialize<Modelo.Entrada.VersionesRespuesta>(respuesta);
                if (unaRespuesta.listaVersion != null && unaRespuesta.listaVersion.Count() > 0)
                {
                    // Only the first entry of the server list is compared. If it doesn't exactly
                    // equal the local version text, the user is told a new version exists.
                    ultimaSerie = unaRespuesta.listaVersion[0].ClaveVersion;
                    if (ultimaSerie != appVersion)
                    {
                        ShUtils.MostrarMensaje(actividad, "Control de version", "Existe nueva versión, se aconseja descargarla desde Play Store " + ultimaSerie.ToString(), ToastLength.Long);
                    }
                }
            }
            catch (Exception e)
            {
                resultado = false;
            }
            return resultado;
        }

        internal static bool EstadoAplicacion(Activity actividad)
        {
            string Empresa = "";
            try
            {


                // An empty key yields an empty company rather than an exception, because Split on
                // "" returns one empty part.
                Empresa = GetKeySubEmpresa().Split('_')[0];
            }
            catch (Exception) { throw; }
            Modelo.Entrada.ValidarEmpresaRespuesta unaEmpresa;

            //Llamada al webservice
            string serialiado = Newtonsoft.Json.JsonConvert.SerializeObject(new Modelo.Entrada.ValidarEmpresa(Empresa));
            RestSharp.IRestResponse respuesta = null;
            try
            {

                // The path is written inline here, and like every GetResponse call it is appended
                // to Keys.URLBASE.
                respuesta = GetResponse("api/wap/estadoempresa", serialiado, RestSharp.Method.POST);
                // An empty body counts as active, so when no reply comes back the app carries on.
                if (String.IsNullOrEmpty(respuesta.Content))
                {
                    return true;
                }

                var deserializer = new RestSharp.Serialization.Json.JsonDeserializer();
                unaEmpresa = deserializer.Deserialize<Modelo.Entrada.ValidarEmpresaRespuesta>(respuesta);

                // Any non-empty Mensaje blocks the app: it is shown in a long toast and false is
                // returned.
                if (!string.IsNullOrEmpty(unaEmpresa.Mensaje))
                {
                    ShUtils.MostrarMensaje(actividad, "Control de aplicación", unaEmpresa.Mensaje, ToastLength.Long);
                    return false;
                }

            }
            catch (Exception e)
            {
                    // Request or parse errors also return false.
                    return false;

            }

            return true;
        }

        internal static T DesSerializar<T>(string Cadena)
        {
            // Reads XML, not JSON: the text is turned into UTF-8 bytes and handed to an
            // XmlSerializer for T.
            var ser = new System.Xml.Serialization.XmlSerializer(typeof(T));
            System.IO.MemoryStream stream = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(Cadena));
            // DTDs are ignored and no resolver is set, so external entities and referenced files
            // are not loaded while reading.
            var ajustesLector = new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Ignore, XmlResolver = null };
            using (var lector = System.Xml.XmlReader.Create(stream, ajustesLector))
            {
                // XML that doesn't match T's shape makes Deserialize throw
                // InvalidOperationException.
                return (T)ser.Deserialize(lector);
            }
        }
    }
}
