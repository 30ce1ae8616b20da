/*
 * Request and response shapes for updating an image: the request adds the image's code, class, S3
 * object name, line and order to the common header, and the response returns a message and an ID.
 */
using MelmeVel.Clases;
using static MelmeVel.Modelo.Salida.ColaMensajes;

namespace MelmeVel.Modelo.Entrada
{
    class ImagenesActualizar : EntradaBase
    {
        public int CODIGO { get; set; }
        public string CLASE { get; set; }
        public string NOMBREARCHIVOAMAZON { get; set; }
        public int IDLINCAR { get; set; }
        public int ORDEN { get; set; }
    }

    // Clase de respuesta de la función "ImagenesActualizar"
    class ImagenesActualizarRespuesta
    {
        public string Mensaje { get; set; }
        public int ID { get; set; }
    }
}
