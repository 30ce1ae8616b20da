/*
 * Holds the app's configuration: cloud storage and messaging settings, relative web API paths,
 * keys, and three base addresses that can be changed at run time. The base addresses start from
 * Servidor, which prefers the MELMEVEL_SERVIDOR environment variable over the host written in the
 * code. FijarURLTester rewrites host prefixes in place, and FijarURLRelease rebuilds two of the
 * addresses from Servidor. The public properties write the same backing fields, so whichever call
 * comes last wins.
 */
using System;
using Android.Preferences;

namespace MelmeVel
{
    /// <summary>
    /// Every member is static, so all callers share one set of values.
    /// </summary>
    static class Keys
    {
        #region CONFIGURACION FIREBASE
        // Constantes de configuración FIREBASE
        internal const string Firebase_Application_ID = "YOUR_FIREBASE_APPLICATION_ID";
        internal const string Database_Url = "https://your-firebase-database.example";
        #endregion

        #region CONFIGURACION AMAZON
        // Constantes de configuración AMAZON
        internal const string S3_KEY = "YOUR_S3_ACCESS_KEY";
        internal const string S3_PWD = "YOUR_S3_SECRET_KEY";
        internal const string S3_BUZON = "zalsateccloud";
        internal const string S3_CARPETARAIZ = "wapnew";
        /// <summary>
        /// A static readonly field is computed once, when the type is first initialised, so a later
        /// change to the sub-company does not change this folder.
        /// </summary>
        internal readonly static string S3_CARPETACLIENTE = $"/{ShUtils.GetKeySubEmpresa()}";
        #endregion

        #region URL DE LOS WEBSERVICES

        /// <summary>
        /// The paths hold no host and are meant to follow a base address; most have no leading
        /// slash.
        /// </summary>
        internal const string ApiURL_ColaMensajes = "api/wap/colamensajes";
        internal const string ApiURL_RegistrarFCM = "api/wap/registrarfcm";
        internal const string ApiURL_ObtenerServiciosTransportista = "api/wap/serviciostransportista";
        internal const string ApiURL_EliminarServiciosTransportista = "/api/wap/servicioseliminadosamovil";
        internal const string ApiURL_ColasNuevas_Obtener = "api/wapcolas/obtener";
        internal const string ApiURL_ColasNuevas_Insertar = "api/wapcolas/insertar";
        internal const string ApiURL_ObtenerTiposGd = "api/wap/tiposgd";
        internal const string ApiURL_ObtenerTiposIncidencias = "api/wap/conceptosincidencias";
        internal const string ApiURL_LoginUsuario = "api/wap/login";
        internal const string ApiURL_LoginUsuarioCodigo = "api/wap/logincodigosubempresa";
        internal const string ApiURL_SolicitudChecking = "api/wap/solicitudchecking";
        internal const string ApiURL_LoginToken = "api/wap/logintoken";
        internal const string ApiURL_DeletePlanning = "api/wap/eliminarservicio";
        internal const string ApiURL_Versiones = "api/wap/versiones";
        internal const string ApiURL_Noticias = "api/wap/noticias";
        internal const string ApiURL_EstadoEmpresa = "api/wap/estadoempresa";
        internal const string ApiURL_ObtencionKmDravinix = "api/wap/getkmsproveedorgps";
        internal const string ApiURL_ObtencionServicioInyectado = "api/wapPruebas/InyectarViaje/1";
        internal const string ApiURL_LogoutToken = "api/wap/logout";
        internal const string ApiURL_TicketControl = "api/wap/getticketcontrol";

        #endregion URL DE LOS WEBSERVICES

        #region Encriptación

        internal const string ClaveEncripta = "YOUR_ENCRYPTION_KEY";
        #endregion

        #region Constantes de configuración generales


        // Constantes de configuración
        internal const int Constante_Actualizar = 1001;

        //Versiones
        internal const string VersionesApikey = "YOUR_VERSIONS_API_KEY";
        internal const int VersionescodigoAplicacion = 5;

        /// <summary>
        /// A value set here is overwritten by a later FijarURLTester or FijarURLRelease call, since
        /// those write the fields directly.
        /// </summary>
        public static string URLBASE { get => mURLBASE; set => mURLBASE = value; }
        public static string URLBASEColaNueva { get => mURLBASEColaNueva; set => mURLBASEColaNueva = value; }
        public static string URL_ServicioChecking { get => mURL_ServicioChecking; set => mURL_ServicioChecking = value; }

        /// <summary>
        /// Server of every address: the MELMEVEL_SERVIDOR setting (a base address ending in "/") when
        /// it is set, else the production host written for each address.
        /// </summary>
        private static string Servidor(string produccion) => System.Environment.GetEnvironmentVariable("MELMEVEL_SERVIDOR") ?? produccion;

        /// <summary>
        /// Initialisers run once, so the environment variable is read only then; FijarURLRelease
        /// reads it again.
        /// </summary>
        private static string mURLBASE = Servidor("https://wap.melmevel.com/");
        private static string mURLBASEColaNueva = Servidor("https://mobile.melmevel.com/");
        private static string mURL_ServicioChecking = Servidor("https://transportista.melmevel.com/") + "clientes/CheckingWap?GuidPlantilla=@PLANTILLA&ServicioId=@SERVICIO&PortavehiculosCodigo=@PORTAVEHICULOSCODIGO&CodigoSubEmpresa=@CODIGOSUBEMPRESA&IdChecking=@IDCHECKING&Token=@TOKEN";

        /// <summary>
        /// Only the given prefixes are changed, so an address taken from MELMEVEL_SERVIDOR without
        /// them stays as it is.
        /// </summary>
        internal static void FijarURLTester()
        {
            mURLBASEColaNueva = mURLBASEColaNueva.Replace("https://mobile.", "https://mobile.");
            // The replacement works on the current value, so calling it twice has the same effect
            // as calling it once.
            mURLBASE = mURLBASE.Replace("https://wap.", "https://testerwap.");
            mURL_ServicioChecking = mURL_ServicioChecking.Replace("https://transportista.", "https://testertransportista.");
        }

        /// <summary>
        /// Undoes the tester changes for URLBASE and the checking address by rebuilding them;
        /// URLBASEColaNueva keeps its current value.
        /// </summary>
        internal static void FijarURLRelease()
        {
            // Servidor is read again here, so a change to MELMEVEL_SERVIDOR made after start-up
            // takes effect.
            mURLBASE = Servidor("https://wap.melmevel.com/");
            mURL_ServicioChecking = Servidor("https://transportista.melmevel.com/") + "clientes/CheckingWap?GuidPlantilla=@PLANTILLA&ServicioId=@SERVICIO&PortavehiculosCodigo=@PORTAVEHICULOSCODIGO&CodigoSubEmpresa=@CODIGOSUBEMPRESA&IdChecking=@IDCHECKING&Token=@TOKEN";

        }

        #endregion

    }



}
