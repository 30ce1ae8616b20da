/*
 * Request and response shapes for the version check. Versiones sends an application code and an
 * API key. VersionesRespuesta returns a message and a list of Listaversion entries, each
 * describing an application and one of its versions: dates, keys, a publish flag and the names and
 * descriptions of the downloadable documentation and application files.
 */
using System;
using System.Collections.Generic;

namespace MelmeVel.Modelo.Entrada
{
    // Clase de entrada de la función "Versiones"
    class Versiones
    { 
        private int mCodigoAplicacion;

        public int codigoAplicacion
        {
            get  { return mCodigoAplicacion; }
            set  { mCodigoAplicacion = value; }
        }

        private string mapiKey;

        public string apiKey
        {
            get  {   return mapiKey; }
            set  {   mapiKey = value; }
        }

    }

    // Clase de respuesta de la función "Versiones"
    public class VersionesRespuesta
    {
        public string mensaje { get; set; }
        
        /// <summary>
        /// The list starts empty rather than null, so a response with no versions can still be
        /// iterated; assigning null through the setter removes that guarantee.
        /// </summary>
        private List<Listaversion> mlistaversion = new List<Listaversion>();

        public List<Listaversion> listaVersion
        {
            get { return mlistaversion; }
            set { mlistaversion = value; }
        }

    }

    public class Listaversion
    {
        public int CodigoAplicacion { get; set; }
        public string ApikeyAplicacion{ get; set; }
        public string Descripcion{ get; set; }
        /// <summary>
        /// Every date in this entry is carried as a string and parsed nowhere here; only Publicar
        /// and the two codes are typed values.
        /// </summary>
        public string FechaUltimaVersion{ get; set; }
        public int CodigoVersionActual { get; set; }
        public string FechaVersion{ get; set; }
        public string ClaveVersion{ get; set; }
        public string ApyKeyVersion{ get; set; }
        public Boolean Publicar{ get; set; }
        public string FechaPublicacion{ get; set; }
        public string NombreFicheroDescargaDocumentacion{ get; set; }
        public string DescripcionDocumentoDocumentacion{ get; set; }
        public string NombreFicheroDescargaAplicacion{ get; set; }
        public string DescripcionDocumentoAplicacion{ get; set; }
  }

}
