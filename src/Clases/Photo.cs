namespace MelmeVel.Clases
{
    /// <summary>
    /// Imagen de un documento de la tarea: su posición en la lista y la ruta del archivo.
    /// </summary>
    class Photo
    {
        public int Id { get; set; }
        public string Ruta { get; set; }

        public Photo(int id, string ruta)
        {
            Id = id;
            Ruta = ruta;
        }
    }
}
