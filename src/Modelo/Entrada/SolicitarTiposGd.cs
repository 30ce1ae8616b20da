/*
 * Request payload carrying the subcompany key, a type and a token.
 */
namespace MelmeVel.Modelo.Entrada
{
    class SolicitarTiposGd
    {
        public string KEYSUBEMPRESA { get; set; }
        public string TIPO { get; set; }
        public string TOKEN { get; set; }
    }
}
