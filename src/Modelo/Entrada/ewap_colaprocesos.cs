namespace MelmeVel.Modelo.Entrada
{
    /// <summary>
    /// Process-queue record. FECHA is kept as text, so reading a record parses no date.
    /// </summary>
    class ewap_colaprocesos
    {
        public int ID { get; set; }
        public string SUBEMPRESA { get; set; }
        public int TIPO { get; set; }
        public string ORIGEN { get; set; }
        public string JSON { get; set; }
        public int ESTADO { get; set; }
        public string FECHA { get; set; }
        public string NOTAS { get; set; }
        public bool ESSISTEMA { get; set; }
        public int CODTRA { get; set; }
    }

    /// <summary>
    /// Parametros necesarios para dibujar el checkin
    /// </summary>
    public class CheckingParametros
    {
        /// <summary>
        /// PlantillaPaso.guidPlantilla
        /// </summary>
        public string GuidPlantilla { get; set; }
        /// <summary>
        /// servicio.Codigo
        /// </summary>
        public int ServicioId { get; set; }
        /// <summary>
        /// portavehiculo.codigoWap
        /// </summary>
        public int PortavehiculosCodigo { get; set; }
        /// <summary>
        /// Empresa.KeySubEmpresa
        /// </summary>
        public string KeySubEmpresa { get; set; }
        /// <summary>
        /// Paso
        /// </summary>
        public int Paso { get; set; }
        /// <summary>
        /// Codigo de la tarea en la que estamos
        /// </summary>
        public int CodigoPedido { get; set; }
    }
}
