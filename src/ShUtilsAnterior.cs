/*
 * Central static helper that keeps session state in static fields: the validated user, the
 * sub-company key and the active company. It resolves services and tasks from list positions
 * through the local SQLite model classes, sends JSON bodies with RestSharp, and formats dates,
 * flags and labels for the screens. Action methods turn a menu action into an activity launch or a
 * dialog, and pass the dialog's dismissal on through the static Dismissed event. A login method
 * must run before the methods that read UsuarioValidado. Most errors are caught and become default
 * values, while GenerarError stores them in RegistroErrores and reports each stored one through
 * Negocios.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Widget;
using Android.App;
using Android.OS;
using Android.Views;
using MelmeVel.Clases;
using MelmeVel.Modelo.Salida;
using Newtonsoft.Json;
using RestSharp;
using MelmeVel.Modelo.Entrada;
using MelmeVel.Pantallas;
using Newtonsoft.Json.Linq;
using System.IO;
using Android.Locations;
using System.Threading.Tasks;
using System.Text;
using Android.Net;
using Android.Hardware;
using Java.IO;

using Android.Gms.Common.Apis;
using Android.Gms.Common;
using Android.Bluetooth;
using Android.Provider;
using Connectivity.Plugin;
using MelmeVel.Clases.push;
using Firebase.Iid;
using Android.Util;
using MelmeVel.Clases.Componentes;

namespace MelmeVel
{
    public static class shUtils
    {

        #region funciones_sistema
        /// <summary>
        /// Returns -1 when no user is validated or Codigo cannot be converted, because both cases
        /// throw inside the try.
        /// </summary>
        internal static int GetTransportista()
        {
            int _idtransportista = -1;
            try
            {
                _idtransportista = Convert.ToInt32(UsuarioValidado.Codigo);
            }catch (Exception)
            {
            }
            return _idtransportista;
        }

        /// <summary>
        /// Leaves the user's Dominio in the shared mkeysubempresa, or "" when Dominio is null or no
        /// user is set. GetEmpresaActual reads that field right after calling this.
        /// </summary>
        internal static string GetKeySubEmpresa()
        {
            try
            {
                if (UsuarioValidado.Dominio == null)
                {
                    mkeysubempresa = "";
                }
                mkeysubempresa = UsuarioValidado.Dominio;
                if (UsuarioValidado.Dominio == null)
                {
                    mkeysubempresa = "";
                }
            }
            catch (Exception EX)
            {
                mkeysubempresa = "";
            }
            return mkeysubempresa;
        }

        /// <summary>
        /// Ignores idServicio and returns a new, empty ServicioWebPlus.
        /// </summary>
        public static ServicioWebPlus staticServiciosActualesLocal(int idServicio)
        {
            return new ServicioWebPlus();
        }

        /// <summary>
        /// The index is a position in the list from SERVICIO.GetAll, so it picks the intended
        /// service only when the caller's list has the same order. Out-of-range indexes, -1, a null
        /// list and read failures all return 0.
        /// </summary>
        public static int ServicioActualPorIndice(int indice)
        {
            try
            {
                SERVICIO objServicio = new SERVICIO();
                List<SERVICIO> lista = new List<SERVICIO>();
                lista = objServicio.GetAll();
                return (lista[indice].idServicio);
            }
            catch (Exception ex)
            {
                return 0;
            }
        }

        /// <summary>
        /// Loads the stored service and attaches its tasks. If no service is found, objServicio is
        /// null and the next line throws to the caller.
        /// </summary>
        public static MelmeVel.Modelo.Salida.SERVICIO ServiciosActualesLocalNuevo(int idservicio)
        {

            SERVICIO objServicio = new SERVICIO();
            TAREA objTarea = new TAREA();
            List<TAREA> tareaslocal = new List<TAREA>();

            objServicio = objServicio.GetServicio(idservicio);
            tareaslocal = objTarea.GetTareasAsociadas(objServicio.idServicio);
            objServicio.TAREAS = tareaslocal;
            return objServicio;
        }

        /// <summary>
        /// Every timestamp taken through this helper is UTC; ConvertirFechaUtc turns such a value
        /// back into local time for display.
        /// </summary>
        internal static DateTime fechaHoraActual()
        {
            return DateTime.UtcNow;
        }

        internal static bool TransmitirMensajeCola(ColaMensajes objColaEnviar)
        {
            string mensajeBase64 = "";
            // The payload is replaced inside the caller's object, so sending the same object twice
            // encodes it twice. Example: "{}" becomes "e30=".
            mensajeBase64 = Base64ECodificar(objColaEnviar.MENSAJEJSON);
            objColaEnviar.MENSAJEJSON = mensajeBase64;
            string datosSerializados = JsonConvert.SerializeObject(objColaEnviar);
            // Blocks until the server answers. RestSharp reports a network failure as status 0
            // rather than throwing, so that case also takes the error path.
            IRestResponse respuesta = GetResponse(Keys.ApiURL_ColaMensajes, datosSerializados, Method.POST);
            // Only 200 counts as success; any other status, including 201 or 204, is logged as a
            // failure.
            if (((int)respuesta.StatusCode) == 200)
            {
                return true;
            }
            GenerarError(("No es posible transmitir clase " + objColaEnviar.CLASECOLA), 1, "TransmitirMensajeCola");
            return false;
        }

        internal static bool TransmitirDeletePlanning(ColaMensajes objColaEnviar)
        {
            string mensaje = objColaEnviar.MENSAJEJSON;
            ePlanningDeleteDRAVINIX planningJsonDelete = new ePlanningDeleteDRAVINIX();
            // Deserializing and then re-serializing keeps only the members of
            // ePlanningDeleteDRAVINIX, so the body sent can differ from the queued text. Malformed
            // JSON throws to the caller.
            planningJsonDelete = JsonConvert.DeserializeObject<ePlanningDeleteDRAVINIX>(mensaje);
            string datosSerializados = JsonConvert.SerializeObject(planningJsonDelete);

            IRestResponse respuesta = GetResponse(Keys.ApiURL_DeletePlanning, datosSerializados, Method.POST);

            if (((int)respuesta.StatusCode) == 200)
            {
                return true;
            }
            // Unlike TransmitirMensajeCola, a failure here is not logged.
            return false;
        }

        public static string Base64ECodificar(string texto)
        {
          
          var  bytesCodificados =new byte[texto.Length];

            // Encodes the UTF-8 bytes as Base64; null text throws.
            return System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(texto));
        }

        public static string Base64Descodificar(string texto)
        {
            System.Text.UTF8Encoding encoder = new System.Text.UTF8Encoding();
            System.Text.Decoder utf8Decode = encoder.GetDecoder();

            // Text that is not valid Base64 throws FormatException, which callers must catch.
            byte[] todecode_byte = System.Convert.FromBase64String(texto);
            // Counting the characters first sizes the char array exactly for the decoded text.
            int charCount = utf8Decode.GetCharCount(todecode_byte, 0, todecode_byte.Length);
            char[] decoded_char = new char[charCount];
            utf8Decode.GetChars(todecode_byte, 0, todecode_byte.Length, decoded_char, 0);
            string result = new System.String(decoded_char);
            return result;
        }

        /// <summary>
        /// Passes no company filter to GetTareasAsociadas, unlike EstanTodasLasTareasCerradas.
        /// </summary>
        public static List<TAREA> TareasSegunServicio(int idservicio)
        {
            List<TAREA> lstTareas = new List<TAREA>();
            TAREA objTarea = new TAREA();
            lstTareas = objTarea.GetTareasAsociadas(idservicio);

            return lstTareas;
        }

        /// <summary>
        /// Goes from list position to service id and then to a fresh read with its tasks; only
        /// ESTADO "F" counts as finished. A failed position lookup gives id 0, which is then passed
        /// on to GetServicio.
        /// </summary>
        internal static bool EstaServicioFinalizado(int IndiceSeleccionado)
        {
            int codigoServicio = 0;
            codigoServicio = ServicioActualPorIndice(IndiceSeleccionado);
            MelmeVel.Modelo.Salida.SERVICIO objServicio = new MelmeVel.Modelo.Salida.SERVICIO();
            objServicio = ServiciosActualesLocalNuevo(codigoServicio);

            if (objServicio.ESTADO == "F")
            {
                return true;
            }
            return false;
        }

        internal static bool EstaServicioFinalizado(SERVICIO objservicio)
        {
            if (objservicio.ESTADO == "F")
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// ESTADO "N" marks a service that has not been accepted yet.
        /// </summary>
        internal static bool EstaSinAceptar(int indiceSeleccionado)
        {
            int codigoServicio = 0;
            codigoServicio = ServicioActualPorIndice(indiceSeleccionado);
            MelmeVel.Modelo.Salida.SERVICIO objServicio = new MelmeVel.Modelo.Salida.SERVICIO();
            objServicio = ServiciosActualesLocalNuevo(codigoServicio);

            if (objServicio.ESTADO == "N")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// ESTADO "I" marks a service that has been started.
        /// </summary>
        internal static bool EstaServicioIniciado(int IndiceSeleccionado)
        {
            int codigoServicio = 0;
            codigoServicio = ServicioActualPorIndice(IndiceSeleccionado);
            MelmeVel.Modelo.Salida.SERVICIO objServicio = new MelmeVel.Modelo.Salida.SERVICIO();
            objServicio = ServiciosActualesLocalNuevo(codigoServicio);

            if (objServicio.ESTADO == "I")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the list position of the incidence type whose id matches. A code that is not
        /// found also returns 0, the same as a match at position 0. Example: with ids [5, 8, 9],
        /// code 8 gives 1, and codes 5 and 7 both give 0.
        /// </summary>
        internal static int CargarIncideCodIncidencia(int cODINDICENCIA, List<TipoIncidencia> listaTiposIncidencias)
        {
            int indice = 0;
            for (int i = 0; i < listaTiposIncidencias.Count; i++)
            {
                if (cODINDICENCIA == listaTiposIncidencias[i].id)
                {
                    return i;
                }
            }
            return indice;
        }

        /// <summary>
        /// Both an empty state and "A", as set by ShComandos.AceptarServicio, count as not started.
        /// </summary>
        internal static bool EstaServicioSinIniciar(int IndiceSeleccionado)
        {
            int codigoServicio = 0;
            codigoServicio = ServicioActualPorIndice(IndiceSeleccionado);
            MelmeVel.Modelo.Salida.SERVICIO objServicio = new MelmeVel.Modelo.Salida.SERVICIO();
            objServicio = ServiciosActualesLocalNuevo(codigoServicio);
            if (string.IsNullOrEmpty(objServicio.ESTADO))
            {
                return true;
            }
            if (objServicio.ESTADO == "A")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Filters the tasks by the company from GetEmpresaActual. An empty task list leaves the
        /// flag true, so a service with no tasks counts as fully closed.
        /// </summary>
        internal static bool EstanTodasLasTareasCerradas(int IndiceSeleccionado)
        {
            int codigoServicio = 0;
            codigoServicio = ServicioActualPorIndice(IndiceSeleccionado);
            MelmeVel.Modelo.Salida.TAREA objTarea = new MelmeVel.Modelo.Salida.TAREA();

            List<MelmeVel.Modelo.Salida.TAREA> Lista = new List<MelmeVel.Modelo.Salida.TAREA>();

            Lista = objTarea.GetTareasAsociadas(codigoServicio, GetEmpresaActual());
            bool todafinalizada = true;
            foreach (TAREA item in Lista)
            {
                if (item.FINALIZADO != "S")
                {
                    todafinalizada = false;
                    break;
                }
            }
            return todafinalizada;
        }

        /// <summary>
        /// Parses in the current culture, which gives Kind Unspecified, and ToLocalTime treats that
        /// as UTC. Any parse failure returns "".
        /// </summary>
        internal static string ConvertirFechaUtc(string fECHAREAL)
        {
            string fechaLocal = "";
            try
            {
                var utcDateTime = Convert.ToDateTime(fECHAREAL);
                var localDateTime = utcDateTime.ToLocalTime();
                fechaLocal = localDateTime.ToShortDateString() + " " + localDateTime.ToShortTimeString();
            }
            catch (Exception)
            {

            }
            return fechaLocal;
        }

        /// <summary>
        /// Finalizes every task not marked "S", using the device's local time. The returned flag
        /// never changes, so the method returns true whenever no exception escapes.
        /// </summary>
        internal static bool ForzarCerrarTodasLasTareas(int IndiceSeleccionado)
        {
            int codigoServicio = 0;
            codigoServicio = ServicioActualPorIndice(IndiceSeleccionado);
            MelmeVel.Modelo.Salida.TAREA objTarea = new MelmeVel.Modelo.Salida.TAREA();

            List<MelmeVel.Modelo.Salida.TAREA> Lista = new List<MelmeVel.Modelo.Salida.TAREA>();

            Lista = objTarea.GetTareasAsociadas(codigoServicio, GetEmpresaActual());
            bool todafinalizada = true;
            foreach (TAREA item in Lista)
            {
                if (item.FINALIZADO != "S")
                {
                    item.FinalizarTarea(item, DateTime.Now, "S");
                }
            }
            return todafinalizada;
        }

        internal static string fechaHoraActualString()
        {
            // Short date and time of the current UTC moment, in the current culture's formats.
            return DateTime.UtcNow.ToShortDateString() + " " + DateTime.UtcNow.ToShortTimeString();
        }

        internal static int GetImagenEstadoCargaDescarga(int idTarea, string empresa)
        {
            int retorno = Resource.Drawable.flecha_punteada;
            // The transporte image is the result when there is no state record or when the lookup
            // throws.
            retorno = Resource.Drawable.transporte;
            TareaCambioEstado estado = new TareaCambioEstado();
            try
            {
                estado = estado.GetEstadoActualTarea(idTarea, empresa);
                if (estado == null)
                {
                    return retorno;
                }
                // ESTADOACTUAL is compared with enEstadoTarea's numeric values 0 to 3, so
                // reordering that enum changes the image each stored state gets.
                if (estado.ESTADOACTUAL == (int)enEstadoTarea.LlegadaAZona)
                {
                    retorno = Resource.Drawable.camion_marron;
                }
                if (estado.ESTADOACTUAL == (int)enEstadoTarea.IniciadaCargaDescarga)
                {
                    retorno = Resource.Drawable.camion_azul;
                }
                if (estado.ESTADOACTUAL == (int)enEstadoTarea.FinalizadaCargaDescarga)
                {
                    retorno = Resource.Drawable.camion_amarillo;
                }
                if (estado.ESTADOACTUAL == (int)enEstadoTarea.SalidaDeZona)
                {
                    retorno = Resource.Drawable.camion_rojo;
                }
            }
            catch (Exception EX)
            {

            }

            return retorno;
        }

        /// <summary>
        /// Devuelve que si existe conexion a internet con el terminal actual
        /// </summary>
        /// <returns></returns>
        public static bool ExisteConexion()
        {
            bool Conectado = true;
            ConnectivityManager connectivityManager = (ConnectivityManager)Android.App.Application.Context.GetSystemService(Context.ConnectivityService);
            NetworkInfo activeConnection = connectivityManager.ActiveNetworkInfo;
            // With no active network the info is null. A link that is still connecting already
            // counts as connected.
            if ((activeConnection != null) && activeConnection.IsConnectedOrConnecting)
            {
                Conectado = true;
            }
            else
            {
                Conectado = false;
            }
            return Conectado;
        }

        /// <summary>
        /// Devuelve la lista de tipos de clases para las incidencias
        /// </summary>
        /// <returns></returns>
        internal static List<MelmeVel.Modelo.Salida.TipoClasesIncidencias> CargarClasesIncidencias()
        {
            // Each entry's position equals its id, 0 to 3, matching CargaClaseIncidencia(int).
            List<MelmeVel.Modelo.Salida.TipoClasesIncidencias> lista = new List<MelmeVel.Modelo.Salida.TipoClasesIncidencias>();
            lista.Add(new MelmeVel.Modelo.Salida.TipoClasesIncidencias(0, "Vehículo"));
            lista.Add(new MelmeVel.Modelo.Salida.TipoClasesIncidencias(1, "Remolque"));
            lista.Add(new MelmeVel.Modelo.Salida.TipoClasesIncidencias(2, "Transportista"));
            lista.Add(new MelmeVel.Modelo.Salida.TipoClasesIncidencias(3, "Cliente"));
            return lista;
        }

        internal static TipoClasesIncidencias CargaClaseIncidencia(int Id)
        {
            // Any id outside 0 to 3 falls back to Vehículo.
            if (Id == 0)
            {
                return new MelmeVel.Modelo.Salida.TipoClasesIncidencias(0, "Vehículo");
            }
            if (Id == 1)
            {
                return new MelmeVel.Modelo.Salida.TipoClasesIncidencias(1, "Remolque");
            }
            if (Id == 2)
            {
                return new MelmeVel.Modelo.Salida.TipoClasesIncidencias(2, "Transportista");
            }
            if (Id == 3)
            {
                return new MelmeVel.Modelo.Salida.TipoClasesIncidencias(3, "Cliente");
            }
            return new MelmeVel.Modelo.Salida.TipoClasesIncidencias(0, "Vehículo");
        }

        /// <summary>
        /// Written by AlmacenarHistorial with the last stored coordinates, as strings in the
        /// current culture.
        /// </summary>
        public static string ULTIMALATITUD { get; private set; }
        public static string ULTIMALONGITUD { get; private set; }

        public static int GetHeightDispositivo { get; set; }

        /// <summary>
        /// Last company parsed by GetEmpresaActual; it keeps its value when a later parse fails.
        /// </summary>
        private static string mEmpresaActiva = "";
        private static string mTokenActivo = "";

        internal static string GetEmpresaActual()
        {
            try
            {
                GetKeySubEmpresa();
                // The company is the part after the first underscore of the key. Example: "ab_12"
                // gives "12", and "ab_12_x" also gives "12". A key without "_" throws, is logged
                // and leaves the previous value in place.
                mEmpresaActiva = mkeysubempresa.Split('_')[1];
            }
            catch (Exception EX)
            {
                GenerarError(EX, 1, "RegistrarKEYSubempresa valor=" + mkeysubempresa);
            }
            return mEmpresaActiva;
        }

        internal static TipoClasesIncidencias CargaClaseIncidencia(string Id)
        {
            // Matching is exact and case-sensitive, accent included; any other text becomes
            // Vehículo.
            if (Id == "Vehículo")
            {
                return new MelmeVel.Modelo.Salida.TipoClasesIncidencias(0, "Vehículo");
            }
            if (Id == "Remolque")
            {
                return new MelmeVel.Modelo.Salida.TipoClasesIncidencias(1, "Remolque");
            }
            if (Id == "Transportista")
            {
                return new MelmeVel.Modelo.Salida.TipoClasesIncidencias(2, "Transportista");
            }
            if (Id == "Cliente")
            {
                return new MelmeVel.Modelo.Salida.TipoClasesIncidencias(3, "Cliente");
            }
            return new MelmeVel.Modelo.Salida.TipoClasesIncidencias(0, "Vehículo");
        }

        /// <summary>
        /// True only when the first download returns an object. A null result then makes the second
        /// call throw, which is logged and returns false.
        /// </summary>
        public static async Task<bool> ObtenerServiciosDesdeWeb(string FechaActualizacion, UsuarioWeb datosusuario)
        {
            bool valor = false;
            try
            {
                ServicioWebPlus serviciosPendientes = new ServicioWebPlus();
                serviciosPendientes = await serviciosPendientes.ObtenerServiciosDesdeWeb(datosusuario.Dominio, datosusuario.Token, FechaActualizacion);

                valor = (serviciosPendientes != null);
                await serviciosPendientes.ObtenerServiciosAEliminar(datosusuario.Dominio, datosusuario.Token);

                return valor;
            }
            catch (Exception EX)
            {
                GenerarError(EX, 1, "ObtenerServiciosDesdeWeb");
                return false;
            }
        }

        /// <summary>
        /// Each call adds one more handler to the shared connectivity event, so calling it twice
        /// shows the toast and sends pending data twice per change. The handler looks up the two
        /// icons in actividad's current layout, and any exception, such as from missing views, is
        /// swallowed.
        /// </summary>
        public static async void DelegadoCambioConexion(Activity actividad)
        {
            CrossConnectivity.Current.ConnectivityChanged += async (sender, args) =>
            {
                try
                {
                    MostrarMensaje(actividad, "Cambio de red detectado");
                    ImageView ImagenRed = actividad.FindViewById<ImageView>(Resource.Id.imv_estadored);
                    ImageView ImagenTransmitir = actividad.FindViewById<ImageView>(Resource.Id.imv_transmitir);
                    if (ExisteConexion())
                    {
                        ImagenRed.SetBackgroundResource(Resource.Drawable.wireless);
                        ImagenTransmitir.Visibility = Android.Views.ViewStates.Visible;
                        // Pending data is sent as soon as the network comes back.
                        await Negocios.TransmitirDatosPendientes(actividad);
                    }
                    else
                    {
                        ImagenRed.SetBackgroundResource(Resource.Drawable.wireless_red);
                        ImagenTransmitir.Visibility = Android.Views.ViewStates.Invisible;
                    }
                }
                catch (Exception)
                {
                }

            };
        }

        /// <summary>
        /// Returns the last reception date as text, or "01/01/2016 00:00" on a first run or when
        /// RecibirTodos is set. With actualizar true the stored date becomes now, so the next call
        /// asks only for newer data.
        /// </summary>
        internal static string ObtenerFechaUltimaRecepcionDatos(bool actualizar)
        {
            string _valor = "01/01/2016 00:00";
            ParametrosAplicacion objParametro = new ParametrosAplicacion();
            try
            {
                objParametro = objParametro.GetParametro((int)MelmeVel.Clases.ModoClase.FechaAcceso);
            }
            catch (Exception)
            {
                // After this insert the object is not null, so the else branch below still formats
                // its 2016 date and may store now.
                objParametro = new ParametrosAplicacion();
                objParametro.idParametro = (int)MelmeVel.Clases.ModoClase.FechaAcceso;
                objParametro.Detalle = "Ultima Fecha recogida";
                objParametro.ValorFecha = new DateTime(2016, 1, 1, 0, 0, 0);
                objParametro.ValorBooleano = false;
                objParametro.ValorCadena = "";
                objParametro.ValorEntero = 0;
                objParametro.ValorReal = 0;
                objParametro.InsertarDatos(objParametro);
            }
            // A null result also inserts the default row, but it keeps the fixed default string
            // and does not store now.
            if (objParametro == null)
            {
                objParametro = new ParametrosAplicacion();
                objParametro.idParametro = (int)MelmeVel.Clases.ModoClase.FechaAcceso;
                objParametro.Detalle = "Ultima Fecha recogida";
                objParametro.ValorFecha = new DateTime(2016, 1, 1, 0, 0, 0);
                objParametro.ValorBooleano = false;
                objParametro.ValorCadena = "";
                objParametro.ValorEntero = 0;
                objParametro.ValorReal = 0;
                objParametro.InsertarDatos(objParametro);
            }
            else
            {
                // Formatted in the current culture, so the text depends on the device settings.
                _valor = (objParametro.ValorFecha).ToShortDateString();
                _valor += " " + (objParametro.ValorFecha).ToShortTimeString();
                // Uses local time, unlike the UTC from fechaHoraActual, and is saved only when
                // actualizar is true.
                objParametro.ValorFecha = DateTime.Now;
                if (actualizar)
                {
                    objParametro.Update(objParametro);
                }
            }

            // If this read of RecibirTodos gives null, the next line throws to the caller.
            objParametro = objParametro.GetParametro((int)MelmeVel.Clases.ModoClase.RecibirTodos);
            if (objParametro.ValorBooleano)
            {
                _valor = "01/01/2016 00:00";
            }

            return _valor;
        }

        internal async static void ObtenerDatosAuxiliares(Activity actividad)
        {
            // Passes false, so this fetch does not move the stored reception date forward.
            ObtenerTablasAuxiliares(actividad, ObtenerFechaUltimaRecepcionDatos(false));
        }

        internal async static void ObtenerTodosLosDatosSinActividad()
        {
            // Passes true, so the stored date moves to now before the download runs, whatever its
            // outcome.
            await ObtenerServiciosDesdeWeb(ObtenerFechaUltimaRecepcionDatos(true), UsuarioValidado);
        }

        /// <summary>
        /// Cache filled by GetKeySubEmpresa and split by GetEmpresaActual.
        /// </summary>
        private static string mkeysubempresa = "";
        /// <summary>
        /// Prefix joined to every Api path in GetResponse.
        /// </summary>
        private static string URLBASE = "https://203.0.113.10/";
        /// <summary>
        /// Session user, null until a login method sets it. GetToken, GetTransportista,
        /// GetKeySubEmpresa and ObtenerTablasAuxiliares read it.
        /// </summary>
        public static UsuarioWeb UsuarioValidado = null;
        public static MelmeVel.Modelo.Salida.Incidencias IncidenciasActuales = null;

        internal static string GetToken()
        {
            // Throws when no user has been validated.
            mTokenActivo = UsuarioValidado.Token;
            return UsuarioValidado.Token;
        }

        public static bool ObtenerTablasAuxiliares(string FechaActualizacion)
        {
            return ObtenerTablasAuxiliares(null, FechaActualizacion);
        }

        /// <summary>
        /// The result depends only on the document-type download; the incidence-type download runs,
        /// but its outcome does not affect the result.
        /// </summary>
        public static bool ObtenerTablasAuxiliares(Activity actividad, string FechaActualizacion)
        {
            try
            {
                TiposGd tiposGd = new TiposGd();
                tiposGd = tiposGd.ObtenerRegistrosDesdeWeb(UsuarioValidado.Token, UsuarioValidado.Dominio, FechaActualizacion);
                bool tiposGDValido = (tiposGd != null);
                TiposIncidencia tiposIncidencias = new TiposIncidencia();
                tiposIncidencias.ObtenerRegistrosDesdeWeb(UsuarioValidado.Token, UsuarioValidado.Dominio, FechaActualizacion);
                return (tiposGDValido && (tiposGd != null));
            }
            catch (Exception EX)
            {
                return false;
            }
        }

        internal static bool VerificarRegistroAplicacion(string Apikey)
        {
            bool resultado = false;
            try
            {
                MelmeVel.Modelo.Salida.ValidarEmpresa respuestaValidarEmpresa = null;
                respuestaValidarEmpresa = new MelmeVel.Modelo.Salida.ValidarEmpresa(new MelmeVel.Modelo.Entrada.ValidarEmpresa(Apikey));
                respuestaValidarEmpresa = respuestaValidarEmpresa.VerificarRegistro();
                // The comparison ignores case, so "Correcto" also passes. A null Mensaje throws,
                // which is logged and returns false.
                if (respuestaValidarEmpresa!= null && respuestaValidarEmpresa.Mensaje.ToUpper() == "correcto".ToUpper())
                {
                    GuardarRegistroAplicacion(Apikey, respuestaValidarEmpresa.Empresa);
                    resultado = true;
                }
            }
            catch (Exception EX)
            {
                GenerarError(EX, 1, "VerificarRegistroAplicacion");
                return false;
            }
            return resultado;
        }

        /// <summary>
        /// DeleteAll runs first, so the device ends up with a single registration row. A failure is
        /// swallowed and gives false, which VerificarRegistroAplicacion does not check.
        /// </summary>
        private static bool GuardarRegistroAplicacion(string apikey, string empresa)
        {
            bool resultado = false;
            RegistroDispositivoMovil registroTabla = new RegistroDispositivoMovil();
            try
            {
                registroTabla.DeleteAll();
                registroTabla.ApyKeyRegistro = apikey;
                registroTabla.NombreEmpresaRegistro = empresa;
                registroTabla.FechaRegistro = fechaHoraActual();
                registroTabla.InsertarDatos(registroTabla);
                resultado = true;
            }
            catch (Exception)
            {
            }
            return resultado;
        }

        /// <summary>
        /// Always returns true and resets UsuarioValidado to an empty user.
        /// </summary>
        public static bool ExistenUsuariosEnBd(Activity actividad)
        {
            UsuarioValidado = new UsuarioWeb();
            return true;
        }

        /// <summary>
        /// Validates the last stored user. UsuarioValidado ends as the validated user, as null, or
        /// as the empty user if an exception stops the method early.
        /// </summary>
        public static bool ExisteLoginUsuarioLocal(Activity actividad)
        {
            try
            {
                UsuarioValidado = new UsuarioWeb();
                UltimoUsuario objUltimoUsuario = new UltimoUsuario();
                if (!objUltimoUsuario.ExistenUsuarios())
                {
                    return false;
                }
                objUltimoUsuario = objUltimoUsuario.GetUsuarioActivo();
                UsuarioValidado = UsuarioValidado.ValidarUsuario(objUltimoUsuario);
                if (UsuarioValidado == null)
                {
                    return false;
                }
                return true;
            }
            catch (Exception EX)
            {
                GenerarError(EX, 1, "ExisteLoginUsuarioLocal");
                return false;
            }
        }

        /// <summary>
        /// Same as ExisteLoginUsuarioLocal, but it also requires a non-empty token; failures are
        /// not logged here.
        /// </summary>
        public static bool ExisteLoginUsuarioLocalConToken(Activity actividad)
        {
            try
            {
                UsuarioValidado = new UsuarioWeb();
                UltimoUsuario objUltimoUsuario = new UltimoUsuario();
                if (!objUltimoUsuario.ExistenUsuarios())
                {
                    return false;
                }
                objUltimoUsuario = objUltimoUsuario.GetUsuarioActivo();
                UsuarioValidado = UsuarioValidado.ValidarUsuario(objUltimoUsuario);
                if (UsuarioValidado == null || string.IsNullOrEmpty(UsuarioValidado.Token))
                {
                    return false;
                }
                return true;
            }
            catch (Exception EX)
            {
                return false;
            }
        }

        /// <summary>
        /// Asks the server for a new token. On success it records the driver id in UltimoUsuario,
        /// the table that ExisteLoginUsuarioLocal checks.
        /// </summary>
        public static bool ComprobarUsuario(Activity actividad, string codigosubempresa, string movil, string Password)
        {
            try
            {
                UsuarioValidado = new MelmeVel.Modelo.Salida.UsuarioWeb();
                UsuarioValidado = UsuarioValidado.ValidarNuevoTokenUsuarioDesdeLaWeb(codigosubempresa, movil, Password);
                if (UsuarioValidado == null || string.IsNullOrEmpty(UsuarioValidado.Token))
                {
                    MostrarMensaje(actividad, "", "Datos INCORRECTOS", Android.Widget.ToastLength.Long);
                    return false;
                }
                else
                {
                    UltimoUsuario objUltimo = new UltimoUsuario();
                    objUltimo.idUsuarioWeb = UsuarioValidado.idConductor;
                    objUltimo.InsertarDatos(objUltimo);
                    return true;
                }
            }
            catch (Exception EX)
            {
                // The exception text is shown to the user in the toast.
                MostrarMensaje(actividad, "", "Datos INCORRECTOS " + EX.Message, Android.Widget.ToastLength.Long);
                return false;
            }
        }

        /// <summary>
        /// titulo is not displayed; only the text appears, as a toast.
        /// </summary>
        public static void MostrarMensaje(Activity actividad, string titulo, string mensajeTexto, ToastLength duracion)
        {
            Toast.MakeText(actividad, mensajeTexto, duracion).Show();
        }

        /// <summary>
        /// Always returns false.
        /// </summary>
        public static bool ValidarRegistro(string Apikey)
        {
            try
            {
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Sends the serialized text as the raw JSON body to URLBASE + Api. Execute is synchronous
        /// and reports transport failures in the response instead of throwing, so callers check
        /// StatusCode.
        /// </summary>
        internal static IRestResponse GetResponse(string Api, string DatosSerializados, Method Verbo)
        {
            var client = new RestClient(URLBASE + Api);

            var request = new RestRequest(Verbo);
            request.AddHeader("cache-control", "no-cache");
            request.AddHeader("content-type", "application/json");
            request.AddParameter("application/json", DatosSerializados, ParameterType.RequestBody);
            return client.Execute(request);
        }

        internal static void ConfiguraTitulo(Activity actividad, string Titulo)
        {
            TextView titulo = actividad.FindViewById<TextView>(Resource.Id.txv_titulo);
            titulo.Text = Titulo;
        }

        internal static void QuitarBarraTitulo(Activity mainActivity)
        {
            try
            {
                // Window.RequestFeature must run before the activity sets its content view, or
                // Android throws; that case is logged here.
                mainActivity.Window.RequestFeature(WindowFeatures.NoTitle);
            }
            catch (Exception EX)
            {
                GenerarError(EX, 1, "QuitarBarraTitulo");
            }
        }

        internal static void MostrarMensaje(Context contexto, string p)
        {
            Toast.MakeText(contexto, p, ToastLength.Short).Show();
        }

        internal static string GetTipoPedido(string tipo)
        {
            string resultado = "";
            // The comparison ignores case. An unknown code returns "", and a null code throws.
            if (tipo.ToUpper() == "C")
            {
                resultado = "Carga Completa";
            }
            if (tipo.ToUpper() == "T")
            {
                resultado = "Transbordo ";
            }
            if (tipo.ToUpper() == "F")
            {
                resultado = "Carga Fraccionada";
            }
            return resultado;
        }

        internal static string GetTipoCargaDescarga(string tipocargadescarga)
        {
            // Unknown codes keep "sin definir".
            string resultado = "sin definir";
            if (tipocargadescarga.ToUpper() == "C")
            {
                resultado = "Carga";
            }
            if (tipocargadescarga.ToUpper() == "D")
            {
                resultado = "Descarga";
            }
            return resultado;
        }

        internal static int GetImagenTipoCargaDescarga(string tipocargadescarga)
        {
            // Unknown codes keep the lanzadera image.
            int resultado = Resource.Drawable.lanzadera;
            if (tipocargadescarga.ToUpper() == "C")
            {
                resultado = Resource.Drawable.carga;
            }
            if (tipocargadescarga.ToUpper() == "D")
            {
                resultado = Resource.Drawable.descarga;
            }
            return resultado;
        }

        /// <summary>
        /// Opens the start or finish service dialog for the selected list position; other actions
        /// build a bundle but open nothing. -1 means no selection and only shows a notice.
        /// </summary>
        internal static void EjecutarAccion(int IndiceSeleccionado, Activity actividad, enAccionServicio accion)
        {
            string Titulo = "";
            Bundle bundle = new Bundle();
            FragmentTransaction fragmentTransaction = actividad.FragmentManager.BeginTransaction();
            if (IndiceSeleccionado != -1)
            {
                int idServicioSeleccionado = 0;

                if (accion == enAccionServicio.InicioServicio)
                {
                    bundle.PutString("TITULO", "Inicio del servicio");
                    bundle.PutString("INICIO", "SI");
                }
                if (accion == enAccionServicio.FinServicio)
                {
                    bundle.PutString("TITULO", "Fin del servicio");
                    bundle.PutString("INICIO", "NO");
                }
                try
                {
                    if ((accion == enAccionServicio.InicioServicio) || (accion == enAccionServicio.FinServicio))
                    {
                        // ServicioActualPorIndice returns 0 instead of throwing, so the catch's
                        // "-1" is used only when PutString itself fails.
                        idServicioSeleccionado = ServicioActualPorIndice(IndiceSeleccionado);
                        bundle.PutString("NUMEROPEDIDO", idServicioSeleccionado.ToString());
                    }
                }
                catch (Exception EX)
                {
                    GenerarError(EX, 1, "EjecutarAccion Caso " + Titulo);
                    bundle.PutString("NUMEROPEDIDO", "-1");
                }
                if ((accion == enAccionServicio.InicioServicio) || (accion == enAccionServicio.FinServicio))
                {
                    Servicios_IniciarFinalizar.NewInstance(bundle);

                    Servicios_IniciarFinalizar dialogFragment = new Servicios_IniciarFinalizar();
                    dialogFragment.SetStyle(DialogFragmentStyle.NoFrame, 0);
                    dialogFragment.Arguments = (bundle);
                    dialogFragment.Show(fragmentTransaction, "");


                    // Passes the dialog's dismissal on to the static Dismissed event, so its
                    // subscribers learn that the dialog has closed.
                    dialogFragment.Dismissed += async delegate (object s, Servicios_IniciarFinalizar.DialogEventArgs e)
                    {                        
                        Dismissed.Invoke(null, new DialogEventArgs() { ValorRetorno = "OK" });
                    };
                }
            }
            else
            {
                MostrarMensaje(actividad, "Aviso", "Debe seleccionar un servicio.", ToastLength.Short);
            }
        }

        /// <summary>
        /// Each action is tested with its own if, so only the branch for the given action runs.
        /// </summary>
        internal static void EjecutarAccionServicios(int IndiceServicio, Activity actividad, enAccionAplicacion accion)
        {


            if (accion == enAccionAplicacion.AcercaDe)
            {
                Intent intent = new Intent(actividad, typeof(AboutAlrator));
                actividad.StartActivity(intent);
            }

            if (accion == enAccionAplicacion.SalidaAplicacion)
            {

                FragmentTransaction fragmentTransaction = actividad.FragmentManager.BeginTransaction();
                PantallaCierre dialogFragment = new PantallaCierre();
                dialogFragment.SetStyle(DialogFragmentStyle.NoFrame, 0);
                dialogFragment.Show(fragmentTransaction, "cierre");
            }

            if (accion == enAccionAplicacion.AbrirTareas)
            {
     
                if (IndiceServicio < 0)
                {
                    MostrarMensaje(actividad, "Aviso", "Debe seleccionar un servicio antes.", ToastLength.Short);
                }
                else
                {
                    Intent intent = new Intent(actividad, typeof(Tareas));
                    int idServicioSeleccionado = ServicioActualPorIndice(IndiceServicio);
                    // Reads the service twice, once for CODIGO and once for ESTADO.
                    int idServicioCodigo = ServiciosActualesLocalNuevo(idServicioSeleccionado).CODIGO;
                    string EstadoServicio = ServiciosActualesLocalNuevo(idServicioSeleccionado).ESTADO;
                    // Extras are strings: the Tareas screen receives the local id, the trip code
                    // and the state.
                    intent.PutExtra("CodigoServicio", idServicioSeleccionado.ToString());
                    intent.PutExtra("CodigoViaje", idServicioCodigo.ToString());
                    intent.PutExtra("EstadoServicio", EstadoServicio.ToString());
                    actividad.StartActivity(intent);
                }
            }
            if (accion == enAccionAplicacion.AbrirEstadisticaServicio)
            {
                if (IndiceServicio < 0)
                {
                    MostrarMensaje(actividad, "Aviso", "Debe seleccionar una servicio antes.", ToastLength.Short);
                }
                else
                {
                    Intent intent = new Intent(actividad, typeof(Servicios_Estadisticas));
                    int idServicioSeleccionado = ServicioActualPorIndice(IndiceServicio);
                    GenerarInformacion("idservicio " + idServicioSeleccionado.ToString(), 1, "AbrirEstadisticaServicio");
                    intent.PutExtra("CodigoServicio", idServicioSeleccionado.ToString());
                    actividad.StartActivity(intent);
                }
            }
        }

        /// <summary>
        /// Resolves the selected task before branching, so an index beyond the service's tasks
        /// throws before any action runs. That exception is logged with the action's numeric value
        /// as the step.
        /// </summary>
        internal static void EjecutarAccionTarea(int idServicio, int IndiceTarea, Activity actividad, shUtils.enAccionAplicacion accion)
        {
            try
            {
                Bundle bundle = new Bundle();
                FragmentTransaction fragmentTransaction = actividad.FragmentManager.BeginTransaction();
                // A negative index maps to task 0, so the branches below can show their notice
                // instead of failing.
                int idTarea = IndiceTarea < 0 ? 0 : (int)ServiciosActualesLocalNuevo(idServicio).GetTareaPorIndice(IndiceTarea).idTarea;
                if (accion == enAccionAplicacion.AbrirDetalleTarea)
                {
                    if (IndiceTarea < 0)
                    {
                        MostrarMensaje(actividad, "Aviso", "Debe seleccionar una tarea antes.", ToastLength.Short);
                    }
                    else
                    {
                        Intent intent = new Intent(actividad, typeof(Tareas_detalles));
                        intent.PutExtra("CodigoTarea", idTarea.ToString());
                        actividad.StartActivity(intent);
                    }
                }
                if (accion == enAccionAplicacion.IncidenciaAbrir)
                {

                    if (IndiceTarea < 0)
                    {
                        MostrarMensaje(actividad, "Aviso", "Debe seleccionar una tarea antes.", ToastLength.Short);
                    }
                    else
                    {
                        Intent intent = new Intent(actividad, typeof(MelmeVel.Pantallas.Incidencias_Lista));
                        intent.PutExtra("CodigoTarea", idTarea.ToString());
                        actividad.StartActivity(intent);
                    }
                }
                // Steps a task back by deleting its latest state record; nothing happens when
                // there is no record.
                if (accion == enAccionAplicacion.TareaRetroceder)
                {
                    TareaCambioEstado tarea = new TareaCambioEstado();
                    tarea = tarea.GetEstadoActualTarea(idTarea, GetEmpresaActual());
                    if (tarea != null)
                    {
                        tarea.Delete(tarea.id);
                    }
                }
                if ((accion == enAccionAplicacion.TareaLlegada) || (accion == enAccionAplicacion.TareaSalida) ||
                     (accion == enAccionAplicacion.TareaInicio) || (accion == enAccionAplicacion.TareaFin))
                {
                    bundle.PutString("NUMEROTAREA", idTarea.ToString());
                    // The value stays "N" only for TareaLlegada, and OCULTARKM "S" hides the km
                    // field, so km is entered only on arrival.
                    string mostrarkm = "N";
                    if (accion == enAccionAplicacion.TareaLlegada)
                    {
                        bundle.PutString("TITULO", "Llegada a zona");
                    }
                    if (accion == enAccionAplicacion.TareaSalida)
                    {
                        bundle.PutString("TITULO", "Salida de zona");
                        mostrarkm = "S";
                    }
                    if (accion == enAccionAplicacion.TareaInicio)
                    {
                        bundle.PutString("TITULO", "Inicio de tarea");
                        mostrarkm = "S";
                    }
                    if (accion == enAccionAplicacion.TareaFin)
                    {
                        bundle.PutString("TITULO", "Finalización de tarea");
                        mostrarkm = "S";
                    }

                    bundle.PutString("OCULTARKM", mostrarkm);

                    Tarea_Estado.NewInstance(bundle);

                    Tareas_EstadoMultiple dialogFragment = new Tareas_EstadoMultiple();
                    dialogFragment.SetStyle(DialogFragmentStyle.NoFrame, 0);
                    dialogFragment.Arguments = (bundle);
                    dialogFragment.Show(fragmentTransaction, "");
                    // Runs only after the dialog has validated its input. It records the change
                    // through Negocios.TareasCambioEstado, with date and time joined by a space
                    // and km as an integer, then passes the close on through Dismissed.
                    dialogFragment.Dismissed += async delegate (object s, Tareas_EstadoMultiple.DialogEventArgs e)
                    {
                        TAREA tareabucle = new TAREA();
                        tareabucle.GetTarea(idTarea);
                        Negocios.TareasCambioEstado(idTarea, dialogFragment.getMyFecha() + " " + dialogFragment.getMyHora(), Convert.ToInt32(dialogFragment.getMyKM()), accion);
                        Dismissed.Invoke(null, new DialogEventArgs() { ValorRetorno = "OK" });
                    };
                }
                // The start and end of loading or unloading share the Tarea_Estado dialog, which
                // receives only the task id.
                if ((accion == enAccionAplicacion.InicioCargaDescarga) || (accion == enAccionAplicacion.FinCargaDescarga))
                {
                    bundle.PutString("NUMEROTAREA", idTarea.ToString());
                    Tarea_Estado.NewInstance(bundle);
                    Tarea_Estado dialogFragment = new Tarea_Estado();
                    dialogFragment.SetStyle(DialogFragmentStyle.NoFrame, 0);
                    dialogFragment.Arguments = (bundle);
                    dialogFragment.Show(fragmentTransaction, "");

                    dialogFragment.Dismissed += async delegate (object s, Tarea_Estado.DialogEventArgs e)
                    {
                        Dismissed.Invoke(null, new DialogEventArgs() { ValorRetorno = "OK" });
                    };
                }
                if (accion == enAccionAplicacion.AbrirMapa)
                {
                    if (IndiceTarea < 0)
                    {
                        MostrarMensaje(actividad, "Aviso", "Debe seleccionar una tarea antes.", ToastLength.Short);
                    }
                    else
                    {
                        var uri = Android.Net.Uri.Parse("https://www.google.com/maps/dir/Calle+Ejemplo+1,+00001+Ciudad+Origen,+Espa%C3%B1a/Calle+Ejemplo+2,+00002+Ciudad+Destino,+Espa%C3%B1a/@37.0692258,-3.3367651");
                        var intent = new Intent(Intent.ActionView, uri);
                        actividad.StartActivity(intent);
                    }
                }
                if (accion == enAccionAplicacion.AbrirImagenes)
                {
                    // seleccion records how far the block got, and the catch logs it as the step.
                    // Example: a failure in GetTareaPorIndice logs step 2.
                    int seleccion = 0;
                    if (IndiceTarea < 0)
                    {
                        MostrarMensaje(actividad, "Aviso", "Debe seleccionar una tarea antes.", ToastLength.Short);
                    }
                    else
                    {
                        try
                        {
                            seleccion = 1;
                            Intent intent = new Intent(actividad, typeof(Imagenes_Lista));
                            seleccion = 2;
                            // This branch passes the task's CODIGO, while the detail and incidence
                            // branches pass idTarea.
                            var idTareaseleccionado = ServiciosActualesLocalNuevo(idServicio).GetTareaPorIndice(IndiceTarea).CODIGO;
                            seleccion = 3;
                            intent.PutExtra("CodigoTarea", idTareaseleccionado.ToString());
                            seleccion = 4;
                            int APP_SWITCH_CODE = 1;
                            actividad.StartActivityForResult(intent, APP_SWITCH_CODE);
                            // Dismissed is raised right after the activity starts, not when it
                            // returns.
                            Dismissed.Invoke(null, new DialogEventArgs() { ValorRetorno = "OK" });
                            seleccion = 5;
                        }
                        catch (Exception EX)
                        {
                            GenerarError(EX, seleccion, "AbrirImagenes");
                        }
                    }
                }
            }
            catch (Exception EX)
            {
                GenerarError(EX, (int)accion, "EjecutarAccionTarea");
            }

        }

        /// <summary>
        /// The argument order is swapped, because GetGDAsociados takes the task code first.
        /// </summary>
        internal static List<GDTareas> DocumentosSegunTarea(string Empresa, int CodigoTarea)
        {
            GDTareas objModelo = new GDTareas();
            return objModelo.GetGDAsociados(CodigoTarea, Empresa);
        }

        internal static Photo[] GetDocumentos(List<GDTareas> objLista)
        {
            int indice = 0;
            // Each Photo gets its array position as its id, so the ids run from 0 to Count - 1 in
            // list order.
            Photo[] arrayPhoto = new Photo[objLista.Count];
            foreach (GDTareas item in objLista)
            {
                Photo objPhoto = new Photo(indice, item.URI);
                arrayPhoto[indice] = objPhoto;
                indice++;
            }
            return arrayPhoto;
        }

        internal static Adaptadores.AdaptadorDocumentos GetAdaptadorGD(Activity fragmento, List<GDTareas> objLista)
        {
            List<MelmeVel.Adaptadores.TableItem> listaAdaptador = new List<Adaptadores.TableItem>();
            Adaptadores.TableItem objTabla = new Adaptadores.TableItem();
            foreach (GDTareas item in objLista)
            {
                objTabla = new Adaptadores.TableItem();
                objTabla.ID = item.idGD;
                objTabla.Subtitulo = item.CLASE;
                objTabla.Subtitulo = item.DESCRIPCION;
                objTabla.Linea1 = item.FECHA;
                // PROCESADO's text goes through Traducir, so True and False are shown as Si and
                // No.
                objTabla.Linea2 = "Transferida: " + Traducir(item.PROCESADO.ToString());
                objTabla.Linea3 = "";
                Java.IO.File file = new Java.IO.File(item.URI);
                objTabla.UriImagen = Android.Net.Uri.FromFile(file);
                objTabla.Path = item.URI;
                listaAdaptador.Add(objTabla);
            }
            return new MelmeVel.Adaptadores.AdaptadorDocumentos(fragmento, listaAdaptador);
        }

        /// <summary>
        /// bool.ToString gives "True" or "False", which are compared ignoring case; any other text
        /// is returned unchanged.
        /// </summary>
        private static string Traducir(string v)
        {
            if (v.ToUpper() == "FALSE")
            {
                return "No";
            }
            if (v.ToUpper() == "TRUE")
            {
                return "Si";
            }
            return v;
        }

        /// <summary>
        /// A failing read shows a toast and counts as no registration.
        /// </summary>
        internal static bool ExisteRegistroDispositivo(MainActivity mainActivity)
        {
            bool resultado = false;
            try
            {
                RegistroDispositivoMovil objModelo = new RegistroDispositivoMovil();
                return objModelo.ExisteRegistroAPP();
            }
            catch (Exception EX)
            {
                MostrarMensaje(mainActivity, "", "No es posible acceder al Registro de la app " + EX.Message, Android.Widget.ToastLength.Long);
            }
            return false;
        }

        internal static void GenerarError(Exception EX, int Paso, string procedimiento)
        {
            GenerarError(EX.Message, Paso, procedimiento);
        }

        /// <summary>
        /// Only an error that was stored is reported, through Negocios.SistemaErrorInsertar with
        /// its new IdError. If storing fails, nothing is reported.
        /// </summary>
        internal static void GenerarError(string Mensaje, int Paso, string procedimiento)
        {
            RegistroErrores registroerror = new RegistroErrores();
            if (registroerror.InsertarError(procedimiento + " " + Mensaje, Paso))
            {
                Negocios.SistemaErrorInsertar(registroerror.IdError);
            }
        }

        /// <summary>
        /// Uses the same table as errors but is never reported through Negocios, so it stays on the
        /// device.
        /// </summary>
        internal static void GenerarInformacion(string Mensaje, int Paso, string procedimiento)
        {
            RegistroErrores registroerror = new RegistroErrores();
            registroerror.InsertarError(procedimiento + " " + Mensaje, Paso);
        }

        /// <summary>
        /// Joins all texts into one toast, one per line, with a trailing newline.
        /// </summary>
        internal static void MostrarMensaje(Activity Activity, string titulo, List<Modelo.Entrada.Mensajes> ListaValidaciones, Android.Widget.ToastLength duracion)
        {
            string Mensaje = "";
            foreach (Modelo.Entrada.Mensajes item in ListaValidaciones)
            {
                Mensaje += item.Texto + "\n";
            }
            MostrarMensaje(Activity, titulo, Mensaje, duracion);
        }

        /// <summary>
        /// Parses in the current culture. Convert.ToDateTime returns DateTime.MinValue for null, so
        /// null counts as a date while "" does not.
        /// </summary>
        internal static bool IsDate(string fecha)
        {
            try
            {
                var resultado = Convert.ToDateTime(fecha);
                return true;
            }
            catch (Exception EX)
            {
                return false;
            }
        }

        /// <summary>
        /// Turns null into "" and returns any other text unchanged.
        /// </summary>
        internal static string MostrarTexto(string texto)
        {
            string result = "";
            try
            {
                if (string.IsNullOrEmpty(texto))
                {
                    texto = "";
                }
                result = texto;
            }
            catch (Exception EX)
            {
                return EX.ToString();
            }
            return result;
        }

        /// <summary>
        /// A null input gives the short form of DateTime.MinValue, because Convert.ToDateTime does
        /// not throw for null. An empty string falls into the catch and shows today, and other
        /// unparseable text gives "".
        /// </summary>
        internal static string MostrarFecha(string fecha)
        {
            string resultfecha = "";
            try
            {
                resultfecha = Convert.ToDateTime(fecha).ToShortDateString();
            }
            catch (Exception EX)
            {
                if (string.IsNullOrEmpty(fecha))
                {
                    resultfecha = DateTime.Now.ToShortDateString();
                }
            }
            return resultfecha;
        }

        /// <summary>
        /// Follows MostrarFecha's rules for the time part; an empty string shows the current time.
        /// </summary>
        internal static string MostrarHora(string fecha)
        {
            string result = "";
            try
            {
                result = Convert.ToDateTime(fecha).ToShortTimeString();
            }
            catch (Exception EX)
            {
                if (string.IsNullOrEmpty(fecha))
                {
                    result = DateTime.Now.ToShortTimeString();
                }
            }
            return result;
        }

        internal static string MostrarEnteros(int valor)
        {
            string result = "";
            try
            {
                result = Convert.ToString(valor);
            }
            catch (Exception EX)
            {

            }
            return result;
        }

        /// <summary>
        /// A disabled button is drawn at 40% opacity and stops taking clicks; the ImageView
        /// overload below does the same.
        /// </summary>
        internal static void ActivarDesactivarBotones(ImageButton boton, bool Activar)
        {
            if (Activar)
            {
                boton.Alpha = 1.0f;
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
                boton.Alpha = 1.0f;
                boton.Enabled = true;
            }
            else
            {
                boton.Alpha = 0.4f;
                boton.Enabled = false;
            }
        }

        #region eventos

        /// <summary>
        /// Static and shared by every action method, so it keeps its subscribers referenced until
        /// they unsubscribe. It is invoked directly, so it needs at least one subscriber whenever a
        /// relaying dialog closes.
        /// </summary>
        public static event DialogEventHandler Dismissed;

        public delegate void DialogEventHandler(object sender, DialogEventArgs args);

        public class DialogEventArgs : EventArgs
        {
            public string ValorRetorno { get; set; }
        }

        #endregion
        #endregion

        #region enumerados

        public enum enEntidades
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

        /// <summary>
        /// The numeric values 0 to 3 are compared with stored ESTADOACTUAL values, so the order
        /// must stay as it is.
        /// </summary>
        public enum enEstadoTarea
        {
            LlegadaAZona,
            IniciadaCargaDescarga,
            FinalizadaCargaDescarga,
            SalidaDeZona
        }

        /// <summary>
        /// The numeric values are logged as the step in EjecutarAccionTarea's error handler, so
        /// reordering changes the logged numbers.
        /// </summary>
        public enum enAccionAplicacion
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
        }

        public enum enAccionTarea
        {
            IniciarTarea,
            FinalizarTarea
        }

        public enum enAccionServicio
        {
            InicioServicio,
            FinServicio,
            InicioCargaDescarga,
            FinCargaDescarga,
            SolicitudDatosExtra,
            ReiniciarServicio,
        }

        public enum enTipoCola
        {
            Insertar,
            Modificar,
            Eliminar,
        }


        #endregion

        /// <summary>
        /// Obtiene los datos actuales del dispositivo y los registra en la base de datos
        /// </summary>
        /// <param name="Historial"></param>
        /// <param name="location"></param>
        /// <returns></returns>
        public static async Task<bool> AlmacenarHistorial(HistorialPosicionamiento Historial, Location location)
        {
            // Stamps the record with UTC time and Procesado false before inserting it. The
            // last-coordinate strings change even if the insert then fails. A null location
            // throws, which is logged and returns false.
            try
            {
                Historial.Fecha = fechaHoraActual();
                Historial.Latitud = location.Latitude;
                Historial.Longitud = location.Longitude;
                Historial.Procesado = false;
                Historial.Proveedor = location.Provider;
                Historial.Speed = location.Speed;
                Historial.Time = location.Time;
                ULTIMALATITUD = Historial.Latitud.ToString();
                ULTIMALONGITUD = Historial.Longitud.ToString();
                return await Historial.InsertarDatosAsync(Historial);
            }
            catch (Exception EX)
            {
                GenerarError(EX, 1, "AlmacenarHistorial");
            }
            return false;
        }

        internal static string ObtenerTokenPush()
        {
            ParametrosAplicacion objParametro = new ParametrosAplicacion();
            try
            {
                objParametro = objParametro.GetParametro((int)MelmeVel.Clases.ModoClase.TokenPushFCM);
                // Returns the stored FCM token text, or "" when the read fails.
                return objParametro.ValorCadena;
            }
            catch (Exception EX)
            {
                return "";
            }
        }

        internal static void AlmacenarTokenPush(string v)
        {
            try
            {
                // Failures are logged and not rethrown, so the caller never learns whether the
                // token was registered.
                Negocios. FCMRegistrarToken(v, false);
            }
            catch (Exception EX)
            {
               GenerarError(EX, 1, "AlmacenarTokenPush");
            }
        }
   
    }
}
