using MelmeVel.Clases;
using static MelmeVel.Modelo.Salida.ColaMensajes;

namespace MelmeVel.Modelo.Entrada
{
    // Clase de entrada de la función "TareasCambioEstado"
    public  class TareasCambioEstado : EntradaBase
    {
        public int CODIGOTAREA { get; set; }
        /// <summary>
        /// ESTADO is numeric here, while ServiciosActualizar sends its ESTADO as text.
        /// </summary>
        public int ESTADO { get; set; }
        public string HORAREAL { get; set; }
        public string HORAMANUAL { get; set; }
        public int KM { get; set; }
    }

    // Clase de respuesta de la función "TareasCambioEstado"
    public  class TareasCambioEstadoRespuesta
    {
        public string id { get; set; } 
        public string Mensaje { get; set; }
    }
}
