/*
 * Checks a company against the server. The request parameters are posted as JSON, and the reply is
 * read into a new instance carrying Mensaje, Codigo and Empresa.
 */
#region

using MelmeVel.Clases;
using RestSharp;
using RestSharp.Serialization.Json;
using System;
using Newtonsoft.Json;
using MelmeVel.Modelo.Entrada;



#endregion

namespace MelmeVel.Modelo.Salida
{
    public class ValidarEmpresa
    {
        #region Declaración de variables
        private Entrada.ValidarEmpresa Parametros;

        private string mMensaje;
        public string Mensaje
        {
            get { return mMensaje; }
            set { mMensaje = value; }
        }
        private int mCodigo;
        public int Codigo
        {
            get { return mCodigo; }
            set { mCodigo = value; }
        }
        private string mEmpresa;
        public string Empresa
        {
            get { return mEmpresa; }
            set { mEmpresa = value; }
        }

        #endregion

        #region Constructores
        public ValidarEmpresa(MelmeVel.Modelo.Entrada.ValidarEmpresa datos)
        {
            Parametros = datos;
        }
        public ValidarEmpresa()
        {
            Parametros = new Entrada.ValidarEmpresa("DEMO");
        }
        #endregion

        /// <summary>
        /// Función para verificar la empresa
        /// </summary>
        internal ValidarEmpresa VerificarRegistro()
        {
            //Realizamos el envío mediante Rest
            string parametrosJSon = JsonConvert.SerializeObject(Parametros);

            // The HTTP status is not checked. A failure inside GetResponse happens outside the
            // try, so it reaches the caller.
            IRestResponse RespuestaServidor = ShUtils.GetResponse("api/conexion/validarempresa", parametrosJSon, Method.POST);

            ValidarEmpresa Respuesta = new ValidarEmpresa();
            try
            {
                var deserial = new JsonDeserializer();

                Respuesta = deserial.Deserialize<ValidarEmpresa>(RespuestaServidor);

            }
            catch (Exception ecx)
            {
                // When the reply cannot be deserialized, the exception message is returned in
                // Empresa, and Mensaje and Codigo stay at their defaults.
                Respuesta.Empresa = ecx.Message;
                return Respuesta;
            }
            
                return Respuesta;
         
        }
    }
}
