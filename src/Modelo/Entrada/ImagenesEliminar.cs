using MelmeVel.Clases;
using static MelmeVel.Modelo.Salida.ColaMensajes;

namespace MelmeVel.Modelo.Entrada
{
    // Clase de entrada de la función "ImagenesEliminar"
    class ImagenesEliminar : EntradaBase
    {
        /// <summary>
        /// Named CODIGOARCHIVO here but CODIGO in ImagenesInsertar and ImagenesActualizar, and
        /// property names are sent as written.
        /// </summary>
        public int CODIGOARCHIVO { get; set; }
        public string CLASE { get; set; }
        public string NOMBREARCHIVOAMAZON { get; set; }
        public int IDLINCAR { get; set; }
        public int ORDEN { get; set; }
     }

    // Clase de respuesta de la función "ImagenesEliminar"
    class ImagenesEliminarRespuesta
    {
        public string Mensaje { get; set; }
    }

    
}
