namespace MelmeVel.Modelo.Entrada
{
    // Clase de entrada de la función "TiposIncidenciasSolicitar"
    class SolicitarTiposIncidencias
    {
        /// <summary>
        /// Only company key and token are sent, and no EntradaBase fields.
        /// </summary>
        public string KEYSUBEMPRESA { get; set; }
        public string TOKEN { get; set; }
    }
}
