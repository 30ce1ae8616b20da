using MelmeVel.Clases;
using static MelmeVel.Modelo.Salida.ColaMensajes;

namespace MelmeVel.Modelo.Entrada
{
    // Clase de entrada de la función "IncidenciasEliminar"
    public  class IncidenciasEliminar : EntradaBase
    {
        /// <summary>
        /// Carries its own TOKEN. EntradaBase adds the company key, transportista and position.
        /// </summary>
        public string TOKEN { get; set; } 
        public int CODTAR { get; set; }
        public int CODINC { get; set; }
        public int IDLINCAR { get; set; }
        public int ORDEN { get; set; }
        public int IDINCIDENCIA { get; set; }
    }

    // Clase de respuesta de la función "IncidenciasEliminar"
    public class IncidenciasEliminarRespuesta
    {
        public string id { get; set; }
        public string Mensaje { get; set; } 
    }
}
