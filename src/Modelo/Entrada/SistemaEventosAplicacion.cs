using System;

namespace MelmeVel.Modelo.Entrada
{
    // Clase de entrada de la función "SistemaEventosAplicacion"
    class SistemaEventosAplicacion : EntradaBase
    {
        public int EVENTO { get; set; }
        public string DESCRIPCION  { get; set; } 
        public DateTime FECHAHORA { get; set; }
        /// <summary>
        /// These hide the LATITUD and LONGITUD of EntradaBase, so this request sends the values set
        /// here instead of the last known position.
        /// </summary>
        public string LATITUD { get; set; }
        public string LONGITUD { get; set; }
    }

    // Clase de respuesta de la función "SistemaEventosAplicacion"
    public class SistemaEventosAplicacionRespuesta
    {
        public string id { get; set; }
        public string Mensaje { get; set; } 
    }

}
