/*
 * Pairs a numeric id with a description and returns the description as its text, so a list of
 * these shows the descriptions.
 */
namespace MelmeVel.Modelo.Salida
{
    class TipoClasesIncidencias
    {
        public int Id { get; set; }
        public string Descripcion { get; set; }

        public TipoClasesIncidencias(int id, string descripcion)
        {
            Id = id;
            Descripcion = descripcion;
        }

        public TipoClasesIncidencias()
        {
           
        }
        public override string ToString()
        {
            return Descripcion;
        }
    }
}
