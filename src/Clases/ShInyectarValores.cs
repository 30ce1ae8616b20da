using System;

namespace MelmeVel.Clases
{
    /// <summary>
    /// Pide al servidor de pruebas que inyecte un viaje al transportista; el viaje llega después
    /// con la descarga normal de servicios.
    /// </summary>
    static class ShInyectarValores
    {
        internal static string ObtenerServicioPruebas()
        {
            try
            {
                var solicitud = new Modelo.Entrada.SolicitudTicketControl { KEYSUBEMPRESA = ShUtils.GetKeySubEmpresa(), TOKEN = ShUtils.GetToken() };
                return ShUtils.SendJson(Keys.URLBASE + Keys.ApiURL_ObtencionServicioInyectado, solicitud, RestSharp.Method.POST);
            }
            catch (Exception ex)
            {
                ShUtils.GenerarError(ex, 1, "ObtenerServicioPruebas");
                return "";
            }
        }
    }
}
