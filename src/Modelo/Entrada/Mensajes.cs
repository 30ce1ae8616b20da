/*
 * Holds one message as text plus a severity (information, warning or error), both set by the
 * constructor and changeable later through the properties. This enTipoMensaje is nested in
 * Mensajes and is a separate type from the ColaMensajes one that the request classes import.
 */
namespace MelmeVel.Modelo.Entrada
{
    class Mensajes
    {

       public enum enTipoMensaje
        {
            Informacion,
            Warning,
            Error
        };

        private string mTexto;
        public string Texto
        {
            get{    return mTexto;}
            set {    mTexto = value;}
        }

       private enTipoMensaje mTipoMensaje;
        public enTipoMensaje TipoMensaje
        {
            get
            {
                return mTipoMensaje;
            }
            set
            {
                mTipoMensaje = value;
            }
        }

        public Mensajes(string texto, enTipoMensaje tipo)
        {
            this.Texto = texto;
            this.TipoMensaje = tipo;
        }

    }


}
