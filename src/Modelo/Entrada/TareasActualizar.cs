using MelmeVel.Clases;
using static MelmeVel.Modelo.Salida.ColaMensajes;

namespace MelmeVel.Modelo.Entrada
{
    // Clase de entrada de la función "TareasActualizar"
    public class TareasActualizar : EntradaBase
    {
        public int CODIGOTAREA { get; set; }
        /// <summary>
        /// FINALIZADO and HORAREAL are text, sent exactly as the caller formats them.
        /// </summary>
        public string FINALIZADO { get; set; }
        public string HORAREAL { get; set; } 
    }

    // Clase de respuesta de la función "TareasActualizar"
    public class TareasActualizarRespuesta
    {
        public string id { get; set; }
        public string Mensaje { get; set; } 
    }
}
