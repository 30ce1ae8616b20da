namespace MelmeVel.Modelo.Entrada
{
    // Clase de entrada de la función "RegistrarFCM"
    class RegistrarFCM
    {
        /// <summary>
        /// Not based on EntradaBase, so no transportista or position is sent with the token.
        /// </summary>
        public string KEYSUBEMPRESA { get; set; }
        public string TOKEN { get; set; }
        public string FCM { get; set; }
    }

}
