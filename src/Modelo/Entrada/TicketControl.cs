/*
 * Request and response shapes for a service's control ticket. SolicitudTicketControl asks by
 * subcompany key, token and service code. TicketControl holds the returned document: order and
 * itinerary line, a number, carrier and loader name, address, town, province, tax id and phone,
 * the vehicle model, chassis or plate and weight, the date, truck and trailer plates, and origin
 * and destination town and province.
 */
using MelmeVel.Modelo.Salida;
using System;

namespace MelmeVel.Modelo.Entrada
{
    class SolicitudTicketControl
    {
        public string KEYSUBEMPRESA { get; set; }
        public string TOKEN { get; set; }
        public int CODSERVICIO { get; set; }
    }

    // Estructura response que recibimos del web
    public class TicketControl
    {
        public int CodigoPedido { get; set; }
        public int IdLineaItinerario { get; set; }
        public int Numero { get; set; }
        public string NombreTransportista { get; set; }
        public string DireccionTransportista { get; set; }
        public string PoblacionTransportista { get; set; }
        public string ProvinciaTransportista { get; set; }
        public string NifTransportista { get; set; }
        public string TelefonoTransportista { get; set; }
        public string NombreCargador { get; set; }
        public string DireccionCargador { get; set; }
        public string PoblacionCargador { get; set; }
        public string ProvinciaCargador { get; set; }
        public string NifCargador { get; set; }
        public string TelefonoCargador { get; set; }
        public string Modelo { get; set; }
        public string ChasisMatricula { get; set; }
        /// <summary>
        /// Weight arrives as text, not a number, so any arithmetic on it needs a parse first.
        /// </summary>
        public string Kilos { get; set; }
        public DateTime Fecha { get; set; }
        public string MatriculaCamion { get; set; }
        public string MatriculaRemolque { get; set; }
        public string OrigenPoblacion { get; set; }
        public string OrigenProvincia { get; set; }
        public string DestinoPoblacion { get; set; }
        public string DestinoProvincia { get; set; }
    }
}
