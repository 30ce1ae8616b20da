/*
 * Asks the server for a vehicle's odometer reading, sending the sub-company key, the token and the
 * plate through ShUtils.SendJson. Each call returns the kilometres and sets RecogidaOK and
 * MensajeNoObtencion to describe how it went, so callers read those two properties after
 * ObtenerOdometroActual.
 */
using System;

namespace MelmeVel.Clases
{
    /// <summary>
    /// Pide al servidor los kilómetros actuales que el proveedor GPS tiene del vehículo.
    /// </summary>
    class ShPeticionKmDravinix
    {
        class SolicitudKm
        {
            public string KEYSUBEMPRESA { get; set; }
            public string TOKEN { get; set; }
            public string MATRICULA { get; set; }
        }

        class RespuestaKm
        {
            public int KM { get; set; }
            public string Mensaje { get; set; }
        }

        public bool RecogidaOK { get; private set; }
        public string MensajeNoObtencion { get; private set; } = "";

        public int ObtenerOdometroActual(string matricula)
        {
            try
            {
                var solicitud = new SolicitudKm { KEYSUBEMPRESA = ShUtils.GetKeySubEmpresa(), TOKEN = ShUtils.GetToken(), MATRICULA = matricula };
                RespuestaKm respuesta = ShUtils.SendJson<RespuestaKm>(Keys.URLBASE + Keys.ApiURL_ObtencionKmDravinix, solicitud, RestSharp.Method.POST);
                // An empty or null Mensaje counts as success. Any text from the server marks the
                // reading as failed, even though KM is still returned.
                RecogidaOK = string.IsNullOrEmpty(respuesta.Mensaje);
                MensajeNoObtencion = respuesta.Mensaje ?? "";
                return respuesta.KM;
            }
            catch (Exception ex)
            {
                RecogidaOK = false;
                MensajeNoObtencion = "No se han podido obtener los km del vehículo " + matricula + ": " + ex.Message;
                // 0 can also be a real reading, so only RecogidaOK tells the two apart. A null
                // response from SendJson also lands here, through the exception raised by
                // respuesta.Mensaje.
                return 0;
            }
        }
    }
}
