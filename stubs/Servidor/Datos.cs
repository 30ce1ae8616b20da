// Stand-in for the company's backend: its in-memory state, loaded from the seed, and read access for tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Servidor
{
    public class Conductor
    {
        public string CodigoSubEmpresa { get; set; }
        public string Telefono { get; set; }
        public string Password { get; set; }
        public int Codigo { get; set; }
        public string Nombre { get; set; }
        public string Tipo { get; set; }
    }

    public class Vehiculo
    {
        public string IdWap { get; set; }
        public string Matricula { get; set; }
        public int Km { get; set; }
    }

    /// <summary>One message received on api/wap/colamensajes, decoded, with what the backend did with it.</summary>
    public record MensajeCola(int Clase, string Nombre, int Conductor, DateTime Recibido, string Latitud, string Longitud, JObject Contenido, bool Aplicado, string Resultado);

    class Sesion { public string Token; public Conductor Conductor; public DateTime Desde; }

    public partial class ServidorEmpresa
    {
        JObject empresa;
        List<Conductor> conductores;
        List<Vehiculo> vehiculos;
        JArray parametros, versiones, tiposGd, conceptos, plantillas;
        readonly List<JObject> servicios = new List<JObject>();            // app-shaped SERVICIO with TAREAS and MERCANCIAS
        readonly Dictionary<int, JObject> extras = new Dictionary<int, JObject>(); // server-only data per service ("_" keys)
        readonly Dictionary<string, Sesion> sesiones = new Dictionary<string, Sesion>();
        string archivoSesiones;                                             // null: sessions last while the backend runs
        readonly List<MensajeCola> mensajes = new List<MensajeCola>();
        readonly Dictionary<int, List<JObject>> imagenes = new Dictionary<int, List<JObject>>();    // by task CODIGO
        readonly Dictionary<int, List<JObject>> incidencias = new Dictionary<int, List<JObject>>(); // by task CODIGO
        readonly List<JObject> eventos = new List<JObject>();
        readonly Dictionary<int, string> fcm = new Dictionary<int, string>();
        readonly List<JObject> checkings = new List<JObject>();

        /// <summary>"&lt;app&gt;_&lt;company&gt;", e.g. MELMEVEL_TRANSUR.</summary>
        public string ClaveSubEmpresa => $"{empresa["Aplicacion"]}_{empresa["Codigo"]}";
        string CodigoEmpresa => (string)empresa["Codigo"];

        void CargarSemilla(JObject s)
        {
            empresa = (JObject)s["Empresa"];
            conductores = s["Conductores"].ToObject<List<Conductor>>();
            vehiculos = s["Vehiculos"]?.ToObject<List<Vehiculo>>() ?? new List<Vehiculo>();
            parametros = (JArray)s["ParametrosWap"] ?? new JArray();
            versiones = (JArray)s["Versiones"] ?? new JArray();
            tiposGd = (JArray)s["TiposGd"] ?? new JArray();
            conceptos = (JArray)s["ConceptosIncidencias"] ?? new JArray();
            plantillas = (JArray)s["Plantillas"] ?? new JArray();
            foreach (JObject sv in (JArray)s["Servicios"] ?? new JArray()) Incorporar(sv);
        }

        /// <summary>Adds a service in the app's SERVICIO shape; keys starting with "_" stay on the server.</summary>
        void Incorporar(JObject sv)
        {
            var ex = new JObject();
            foreach (var p in sv.Properties().Where(p => p.Name.StartsWith("_")).ToList()) { ex[p.Name] = p.Value; p.Remove(); }
            sv["EMPRESA"] = CodigoEmpresa;
            sv["KEYSUBEMPRESA"] = ClaveSubEmpresa;
            sv["ESTADO"] ??= "N";
            sv["TAREAS"] ??= new JArray();
            foreach (JObject t in sv["TAREAS"])
            {
                t["EMPRESA"] = CodigoEmpresa;
                t["FINALIZADO"] ??= "N";
                t["MERCANCIAS"] ??= new JArray();
            }
            servicios.RemoveAll(x => (int)x["CODIGO"] == (int)sv["CODIGO"]);
            servicios.Add(sv);
            extras[(int)sv["CODIGO"]] = ex;
        }

        /// <summary>Sessions (token and driver) kept in a file until logout, so that a new start of the backend knows them.</summary>
        void CargarSesiones(string archivo)
        {
            archivoSesiones = archivo == null ? null : Path.GetFullPath(archivo);
            if (archivoSesiones == null || !File.Exists(archivoSesiones)) return;
            foreach (JObject x in JArray.Parse(File.ReadAllText(archivoSesiones)))
            {
                var c = conductores.FirstOrDefault(c => c.Codigo == (int)x["Conductor"]);
                if (c != null) sesiones[(string)x["Token"]] = new Sesion { Token = (string)x["Token"], Conductor = c, Desde = (DateTime)x["Desde"] };
            }
        }

        void GuardarSesiones()
        {
            if (archivoSesiones != null)
                File.WriteAllText(archivoSesiones, new JArray(sesiones.Values.Select(s => new JObject { ["Token"] = s.Token, ["Conductor"] = s.Conductor.Codigo, ["Desde"] = s.Desde })).ToString());
        }

        static JObject Svc(JObject tarea) => (JObject)tarea.Parent.Parent.Parent;
        IEnumerable<JObject> Tareas() => servicios.SelectMany(s => s["TAREAS"].Cast<JObject>());
        JObject BuscarTarea(Func<JObject, bool> f) => Tareas().FirstOrDefault(f);
        JObject BuscarServicio(int codigo) => servicios.FirstOrDefault(s => (int)s["CODIGO"] == codigo);
        bool Eliminado(JObject s) => (bool?)extras[(int)s["CODIGO"]]["_Eliminado"] == true;

        static string S(JObject o, string n) => o.GetValue(n, StringComparison.OrdinalIgnoreCase)?.Type is JTokenType.Null or null ? null : o.GetValue(n, StringComparison.OrdinalIgnoreCase).ToString();
        static int I(JObject o, string n) => int.TryParse(S(o, n), out int v) ? v : 0;

        // ---------- read access for tests ----------
        T Leer<T>(Func<T> f) { lock (cerrojo) return f(); }
        public JObject Servicio(int codigo) => Leer(() => (JObject)BuscarServicio(codigo)?.DeepClone());
        public string EstadoServicio(int codigo) => Leer(() => (string)BuscarServicio(codigo)?["ESTADO"]);
        public bool ServicioEliminado(int codigo) => Leer(() => BuscarServicio(codigo) is JObject s && Eliminado(s));
        public JObject Tarea(int codigoTarea) => Leer(() => (JObject)BuscarTarea(t => (int)t["CODIGO"] == codigoTarea)?.DeepClone());
        public IReadOnlyList<MensajeCola> MensajesCola => Leer(() => mensajes.ToArray());
        public IReadOnlyDictionary<int, string> TokensFcm => Leer(() => new Dictionary<int, string>(fcm));
        public IReadOnlyList<JObject> Imagenes(int codigoTarea) => Leer(() => imagenes.GetValueOrDefault(codigoTarea)?.Select(x => (JObject)x.DeepClone()).ToArray() ?? new JObject[0]);
        public IReadOnlyList<JObject> Incidencias(int codigoTarea) => Leer(() => incidencias.GetValueOrDefault(codigoTarea)?.Select(x => (JObject)x.DeepClone()).ToArray() ?? new JObject[0]);
        /// <summary>App events (51, 52) and errors (53) received.</summary>
        public IReadOnlyList<JObject> Eventos => Leer(() => eventos.Select(x => (JObject)x.DeepClone()).ToArray());
        public IReadOnlyList<JObject> Checkings => Leer(() => checkings.Select(x => (JObject)x.DeepClone()).ToArray());
        public int? KmVehiculo(string idWapOMatricula) => Leer(() => BuscarVehiculo(idWapOMatricula)?.Km);
        public bool SesionAbierta(int conductor) => Leer(() => sesiones.Values.Any(s => s.Conductor.Codigo == conductor));
        public IReadOnlyList<string> Tokens(int conductor) => Leer(() => sesiones.Values.Where(s => s.Conductor.Codigo == conductor).Select(s => s.Token).ToArray());

        // ---------- changes a test (or the company's office) can make while running ----------
        /// <summary>Adds or replaces a service (JSON in the seed's service shape).</summary>
        public void AnadirServicio(string json) { lock (cerrojo) Incorporar(Json(json)); Log("oficina: servicio añadido/actualizado"); }
        /// <summary>Blocks the company with this message (null unblocks).</summary>
        public void BloquearEmpresa(string mensaje)
        {
            lock (cerrojo) { empresa["Bloqueada"] = mensaje != null; if (mensaje != null) empresa["MensajeBloqueo"] = mensaje; }
            Log("oficina: empresa " + (mensaje != null ? "bloqueada" : "activa"));
        }

        Vehiculo BuscarVehiculo(string id) => vehiculos.FirstOrDefault(v =>
            string.Equals(v.IdWap, id, StringComparison.OrdinalIgnoreCase) || string.Equals(v.Matricula, id, StringComparison.OrdinalIgnoreCase));
    }
}
