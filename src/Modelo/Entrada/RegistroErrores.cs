using MelmeVel.Clases;
using static MelmeVel.Modelo.Salida.ColaMensajes;
using System;

namespace MelmeVel.Modelo.Entrada
{
    // Clase de entrada de la función "RegistroErroresInsertar"
    public class RegistroErroresInsertar : EntradaBase
    {
        public int IDERROR { get; set; }
        public string DETALLEERROR { get; set; }
        /// <summary>
        /// FECHA is a DateTime and goes out in the serializer's date format, not as preformatted
        /// text.
        /// </summary>
        public DateTime FECHA { get; set; }
        public int PASO { get; set; }
    }

    // Clase de respuesta de la función "RegistroErroresActualizar"
    public class RegistroErroresActualizarRespuesta
    {
        public string id { get; set; }
        public string Mensaje { get; set; }
    }
}
