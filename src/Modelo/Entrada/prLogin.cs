/*
 * Login request payload: subcompany key, phone, password and subcompany code.
 */
namespace MelmeVel.Modelo.Entrada
{
    class prLogin
    { 
        public string KEYSUBEMPRESA { get; set;  }
        public string TELEFONO { get; set; }
        public string PASSWORD { get; set; }
        public string CODIGOSUBEMPRESA { get; set; }
    }
}
