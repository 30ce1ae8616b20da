/*
 * Common request header: callers set KEYSUBEMPRESA and TIPOACCION, while the carrier code and the
 * last latitude and longitude are read from ShUtils on every access.
 */
using MelmeVel.Clases;
using static MelmeVel.Modelo.Salida.ColaMensajes;

namespace MelmeVel.Modelo.Entrada
{
    public class EntradaBase
    {
        public string KEYSUBEMPRESA { get; set;  }
        public enTipoMensaje TIPOACCION { get; set; }
        public int CODIGOTRANSPORTISTA => ShUtils.GetTransportista();
        public string LATITUD => ShUtils.ULTIMALATITUD;
        public string LONGITUD => ShUtils.ULTIMALONGITUD;
    }
}
