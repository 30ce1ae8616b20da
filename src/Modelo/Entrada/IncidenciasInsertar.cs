/*
 * Request and response shapes for creating an incident: the request adds a token, task code, date,
 * envelope, concept, amount, observations, line, order and incident id to the common header, and
 * the response carries a string id, a message and a numeric ID.
 */
using MelmeVel.Clases;
using static MelmeVel.Modelo.Salida.ColaMensajes;

namespace MelmeVel.Modelo.Entrada
{
    // Clase de entrada de la función "IncidenciasInsertar"
    public  class IncidenciasInsertar : EntradaBase
    {
        public string TOKEN { get; set; } 
        public int CODTAR { get; set; }
        /// <summary>
        /// The date travels as a string, so its format is whatever the caller writes; nothing here
        /// parses or checks it.
        /// </summary>
        public string FECHA { get; set; } 
        public string SOBRE { get; set; } 
        public string CONCEPTO { get; set; } 
        public double IMPORTE { get; set; }
        public string OBSERVACIONES{ get; set; } 
        public int IDLINCAR { get; set; }
        public int ORDEN { get; set; }
        public int IDINCIDENCIA { get; set; } 
    }

    // Clase de respuesta de la función "IncidenciasInsertar"
    public class IncidenciasInsertarRespuesta
    {
        public string id { get; set; }
        public string Mensaje { get; set; }
        public int ID { get; set; } 
    }
}
