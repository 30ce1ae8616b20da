/*
 * Defines the envelope sent to the message queue: a subkey, a send time, a message class, the JSON
 * payload and the last known coordinates. TransmitirDatosPendientes fills one instance per pending
 * row. It sets the class by casting the row's stored integer to enTipoMensaje, so the numbers
 * below must match what was stored.
 */
using System;
using Newtonsoft.Json;

namespace MelmeVel.Modelo.Salida
{
    public class ColaMensajes
    {
        /// <summary>
        /// Values are not contiguous: 0–15, 20–36, 51–53 and 200–203 are used, so no code may
        /// assume a dense range. A cast from an int that names no member still yields a value of
        /// this type.
        /// </summary>
        public enum enTipoMensaje
        {
            ServicioRecibido = 0,
            ServicioIniciado = 1,
            ServicioFinalizado = 2,
            TareaIniciada = 3,
            TareaFinalizada = 4,
            ImagenNueva = 5,
            ImagenModificada = 6,
            ImagenEliminada = 7,
            IncidenciaNueva = 8,
            IncidenciaModificada = 9,
            IncidenciaEliminada = 10,
            ImagenTransferida = 11,
            ServicioReiniciado = 12,
            MovimientoVehiculo = 13,
            ServicioAceptado = 14,
            ServicioRechazado = 15,

            InicioAplicacion = 51,
            CierreAplicacion = 52,
            ErrorInterno = 53,

            LlegadaAzonaCarga = 20,
            InicioCarga = 21,
            FinCarga = 22,
            SalidaZonaCarga = 23,
            LlegadaAzonaDEScarga = 24,
            InicioDEScarga = 25,
            FinDEScarga = 26,
            SalidaZonaDEScarga = 27,

            ServicioDELETEPlanning = 28,

            LlegadaAzonaDESEnganche = 29,
            InicioDESEnganche = 30,
            FinDESEnganche = 31,
            SalidaZonaDESEnganche = 32,

            LlegadaAzonaEnganche = 33,
            InicioEnganche = 34,
            FinEnganche = 35,
            SalidaZonaEnganche = 36,

            BorradoTareas = 201,
            NuevasTareas = 202,
            AnexoDocumentoControl = 203,
            /// <summary>
            /// Tipo de las colas nuevas de mensajes al transportista (su nombre va en la dirección).
            /// </summary>
            MT = 200,
        }
        public string APIKEYSUBEMPRESA { get; set; }
        private DateTime mFechaMensaje;
        public DateTime FECHAENVIO { get { return mFechaMensaje; } set { mFechaMensaje = value; } }

        private enTipoMensaje mTipoMensaje;
        public enTipoMensaje CLASECOLA { get { return mTipoMensaje; } set { mTipoMensaje = value; } }
        public string MENSAJEJSON { get; set; }

        /// <summary>
        /// Both coordinates start as empty strings, so reading them before any assignment gives ""
        /// rather than null.
        /// </summary>
        private string mLatitud = "";
        public string LATITUD { get { return mLatitud; } set { mLatitud = value; } }

        private string mLongitud = "";
        public string LONGITUD { get { return mLongitud; } set { mLongitud = value; } }



    }
}
