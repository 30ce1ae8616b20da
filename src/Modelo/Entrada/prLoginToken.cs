/*
 * Token login payload: the subcompany key and a token.
 */
namespace MelmeVel.Modelo.Entrada
{
    class prLoginToken
    {
        public string KEYSUBEMPRESA { get; set; }
        public string TOKEN { get; set; }
     }
}
