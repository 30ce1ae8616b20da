/*
 * Carries one change to a task as a flat data record. It holds identifiers of the task, service
 * and order lines, status codes and a Procesado flag. Dates and coordinates are kept as text, next
 * to the JSON that was sent.
 */
using Newtonsoft.Json;

namespace MelmeVel.Modelo.Salida
{
    public class eIntegra_TareasCambios
    {

        public int id { get; set; }
        public int IdTarea { get; set; }
        public int idServicio { get; set; }
        public string CIDServicio { get; set; }


        public string IDM { get; set; }
        public int PedCli { get; set; }
        public int Orden { get; set; }
        public int Estatus { get; set; }
        public int CodVia { get; set; }
        public int CodCar { get; set; }
        public int idLineaPedido { get; set; }
        public int idLineaCarga { get; set; }
        public bool Procesado { get; set; }
        public string FechaCreacion { get; set; }
        public string FechaEnvio { get; set; }
        public string FechaRecibido { get; set; }
        public string Latitud { get; set; }
        public string Longitud { get; set; }
        public string TipoCambio { get; set; }

        public string JsonEnviado { get; set; }


    }
}
