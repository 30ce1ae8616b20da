/*
 * Shape of a control document as read from the web, before it is stored locally. It has the same
 * data fields as DocumentoControl but none of the local keys (document id, service, task,
 * company); DocumentoControl.FromTo copies each field across and adds those keys from the local
 * task and the current company.
 */
using MelmeVel.Modelo.Salida;
using System;

namespace MelmeVel.Modelo.Impresion
{
    class DocumentoControlEntrada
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
        /// Weight stays as text, matching the DocumentoControl column, so copying needs no
        /// conversion.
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
