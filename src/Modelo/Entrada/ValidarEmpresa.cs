namespace MelmeVel.Modelo.Entrada
{
    // Clase de entrada de la función "ValidarEmpresa"
    public class ValidarEmpresa
    {
        private string mKEYEMPRESA;
        public string KEYEMPRESA
        {
            get
            {
                return mKEYEMPRESA;
            }
            set
            {
                mKEYEMPRESA= value;
            }
        }

        /// <summary>
        /// The key is named KEYEMPRESA here, not KEYSUBEMPRESA as in the other requests.
        /// </summary>
        public ValidarEmpresa(string keyempresa)
        {
            this.KEYEMPRESA = keyempresa;
        }
    }

    // Clase de respuesta de la función "ValidarEmpresa"
    public class ValidarEmpresaRespuesta
    {
        /// <summary>
        /// Estado is text, and the values it takes come from the server.
        /// </summary>
        public string Estado { get; set; } 
        public string Mensaje { get; set; } 
    }
}
