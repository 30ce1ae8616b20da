/*
 * Carries two string values, Mensaje and Nombre, with no behavior.
 */
namespace MelmeVel.Modelo.Salida
{
    class rpLoginToken
    {
        public string Mensaje { get; set; }
        public string Nombre { get; set; }
    }
}
