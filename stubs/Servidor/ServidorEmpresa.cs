// Stand-in for the company's backend: an HTTP server on 127.0.0.1 that serves the wap API,
// the S3 bucket (PUT/GET /<bucket>/<key>) and the checking page, with its state in memory from one seed file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Servidor
{
    /// <summary>One answer: HTTP status, JSON body (null = empty), a note for the log and an optional reason phrase.</summary>
    record Resp(int Codigo, object Cuerpo, string Nota, string Razon = null);

    public partial class ServidorEmpresa : IDisposable
    {
        readonly WebApplication app;
        readonly object cerrojo = new object();
        readonly List<string> registro = new List<string>();
        readonly Dictionary<string, Func<JObject, Resp>> rutas;

        /// <summary>"http://127.0.0.1:&lt;port&gt;/"</summary>
        public string UrlBase { get; }
        /// <summary>Folder where S3 objects are stored as &lt;bucket&gt;/&lt;key&gt;.</summary>
        public string CarpetaBuzon { get; }
        public IReadOnlyList<string> Registro { get { lock (registro) return registro.ToArray(); } }
        /// <param name="semilla">Seed file path, or the seed JSON itself; null = semilla.json beside the assembly.</param>
        /// <param name="archivoSesiones">File that keeps the open sessions across starts; null = none.</param>
        public ServidorEmpresa(string semilla = null, string carpetaBuzon = null, int puerto = 0, string archivoSesiones = null)
        {
            semilla ??= Path.Combine(AppContext.BaseDirectory, "semilla.json");
            CargarSemilla(Json(semilla.TrimStart().StartsWith("{") ? semilla : File.ReadAllText(semilla)));
            CargarSesiones(archivoSesiones);
            CarpetaBuzon = Path.GetFullPath(carpetaBuzon ?? Path.Combine(AppContext.BaseDirectory, "buzon"));
            rutas = new Dictionary<string, Func<JObject, Resp>>
            {
                ["api/wap/logincodigosubempresa"] = Login,
                ["api/wap/logout"] = Logout,
                ["api/conexion/validarempresa"] = ValidarEmpresa,
                ["api/wap/estadoempresa"] = EstadoEmpresa,
                ["api/wap/versiones"] = Versiones,
                ["api/wap/tiposgd"] = TiposGd,
                ["api/wap/conceptosincidencias"] = ConceptosIncidencias,
                ["api/wap/servicioseliminadosamovil"] = ServiciosEliminados,
                ["api/wap/serviciostransportista"] = ServiciosTransportista,
                ["api/wap/colamensajes"] = ColaMensajes,
                ["api/wap/eliminarservicio"] = EliminarServicioPlanning,
                ["api/wap/registrarfcm"] = RegistrarFcm,
                ["api/wap/getticketcontrol"] = TicketControl,
                ["api/wap/solicitudchecking"] = SolicitudChecking,
                ["api/wap/getkmsproveedorgps"] = KmProveedorGps,
            };
            var b = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            b.Logging.ClearProviders();
            b.WebHost.ConfigureKestrel(k => { k.Listen(IPAddress.Loopback, puerto); k.Limits.MaxRequestBodySize = null; });
            app = b.Build();
            app.Run(Atender);
            app.StartAsync().GetAwaiter().GetResult();
            var dir = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            UrlBase = "http://127.0.0.1:" + new Uri(dir).Port + "/";
        }

        public void Dispose() { try { app.StopAsync().GetAwaiter().GetResult(); } catch { } ((IDisposable)app).Dispose(); }

        void Log(string linea)
        {
            linea = DateTime.Now.ToString("HH:mm:ss.fff") + " " + linea;
            lock (registro) registro.Add(linea);
            Console.WriteLine(linea);
        }

        async Task Atender(HttpContext ctx)
        {
            var req = ctx.Request;
            string ruta = req.Path.Value ?? "/", r = ruta.TrimStart('/').TrimEnd('/').ToLowerInvariant();
            Resp res;
            try
            {
                // PUT never reads the Authorization header or any signature, so every well-formed
                // PUT is stored, whereas S3 checks the request's signature and refuses a bad one
                // with 403; DELETE and HEAD fall through to the 404 below, where S3 would delete
                // the object or return its headers.
                if (req.Method == "PUT") res = await S3Poner(ctx, ruta);
                else if (req.Method == "GET" && r == "clientes/checkingwap") { await PaginaChecking(ctx); return; }
                else if (req.Method == "GET" && ruta.Length > 1) { await S3Leer(ctx, ruta); return; }
                else if (req.Method != "POST" || !rutas.TryGetValue(r, out var f)) res = new Resp(404, new { Mensaje = "Ruta desconocida" }, "ruta desconocida");
                else
                {
                    string cuerpo = await new StreamReader(req.Body, Encoding.UTF8).ReadToEndAsync();
                    JObject o = null;
                    try { o = Json(cuerpo); } catch (JsonException) { }
                    if (o == null) res = new Resp(400, new { Mensaje = "El cuerpo no es un objeto JSON" }, "cuerpo no JSON");
                    else lock (cerrojo) res = f(o);
                }
            }
            catch (Exception ex) { res = new Resp(500, new { Mensaje = "Fallo interno del servidor" }, "excepción: " + ex.Message); }
            Log($"{req.Method} {ruta} -> {res.Codigo} {res.Nota}");
            ctx.Response.StatusCode = res.Codigo;
            if (res.Razon != null) ctx.Features.Get<IHttpResponseFeature>().ReasonPhrase = res.Razon;
            if (res.Cuerpo != null)
            {
                ctx.Response.ContentType = "application/json; charset=utf-8";
                await ctx.Response.WriteAsync(JsonConvert.SerializeObject(res.Cuerpo));
            }
        }

        // ---------- S3 ----------
        readonly Dictionary<string, string> objetos = new Dictionary<string, string>();
        /// <summary>Stored S3 objects: "bucket/key" -> file on disk.</summary>
        public IReadOnlyDictionary<string, string> ObjetosS3 { get { lock (cerrojo) return new Dictionary<string, string>(objetos); } }

        (string cubo, string clave) CuboYClave(HttpContext ctx, string ruta)
        {
            string host = ctx.Request.Host.Host, p = ruta.TrimStart('/');
            // Virtual-hosted style (bucket.host) is accepted too; the SDK normally uses path style here.
            if (!IPAddress.TryParse(host, out _) && host != "localhost" && host.Contains('.')) return (host.Split('.')[0], p);
            int i = p.IndexOf('/');
            return i <= 0 ? (null, null) : (p.Substring(0, i), p.Substring(i + 1));
        }

        string Fichero(string cubo, string clave)
        {
            var partes = (cubo + "/" + clave).Split('/');
            if (partes.Any(x => x == ".." || x == "." || x == "")) return null;
            return Path.Combine(new[] { CarpetaBuzon }.Concat(partes).ToArray());
        }

        async Task<Resp> S3Poner(HttpContext ctx, string ruta)
        {
            var (cubo, clave) = CuboYClave(ctx, ruta);
            string fichero = cubo == null ? null : Fichero(cubo, clave);
            // A PUT naming only a bucket gets 400 here, whereas S3 takes PUT /bucket as a request
            // to create that bucket.
            if (fichero == null) return new Resp(400, null, "S3: ruta sin bucket/clave");
            var ms = new MemoryStream();
            await ctx.Request.Body.CopyToAsync(ms);
            byte[] datos = ms.ToArray();
            string sha = ctx.Request.Headers["x-amz-content-sha256"].ToString(), enc = ctx.Request.Headers.ContentEncoding.ToString();
            bool troceado = enc.Contains("aws-chunked") || sha.StartsWith("STREAMING-");
            if (troceado) datos = DescodificarAwsChunked(datos);
            Directory.CreateDirectory(Path.GetDirectoryName(fichero));
            await File.WriteAllBytesAsync(fichero, datos);
            string md5 = Convert.ToHexString(MD5.HashData(datos)).ToLowerInvariant();
            lock (cerrojo) objetos[cubo + "/" + clave] = fichero;
            ctx.Response.Headers.ETag = "\"" + md5 + "\"";
            return new Resp(200, null, $"S3: objeto {cubo}/{clave} guardado, {datos.Length} bytes{(troceado ? " (aws-chunked)" : "")}, md5 {md5}");
        }

        /// <summary>aws-chunked: "&lt;hex size&gt;[;chunk-signature=...]\r\n&lt;data&gt;\r\n" ... "0...\r\n" then optional trailers.</summary>
        static byte[] DescodificarAwsChunked(byte[] b)
        {
            var salida = new MemoryStream();
            int i = 0;
            while (i < b.Length)
            {
                int fin = IndiceCrlf(b, i);
                if (fin < 0) break;
                string cabecera = Encoding.ASCII.GetString(b, i, fin - i);
                // The chunk-signature after ';' is dropped unchecked here, whereas S3 verifies
                // each chunk's signature.
                int tam = Convert.ToInt32(cabecera.Split(';')[0].Trim(), 16);
                i = fin + 2;
                // The trailing checksum headers are skipped unchecked here, whereas S3 verifies
                // them against the data.
                if (tam == 0) break; // trailers (x-amz-checksum-*) follow and are not part of the object
                salida.Write(b, i, Math.Min(tam, b.Length - i));
                i += tam + 2;
            }
            return salida.ToArray();
        }

        static int IndiceCrlf(byte[] b, int desde)
        {
            for (int i = desde; i + 1 < b.Length; i++) if (b[i] == '\r' && b[i + 1] == '\n') return i;
            return -1;
        }

        async Task S3Leer(HttpContext ctx, string ruta)
        {
            var (cubo, clave) = CuboYClave(ctx, ruta);
            string f = cubo == null ? null : Fichero(cubo, clave);
            bool hay = f != null && File.Exists(f);
            Log($"GET {ruta} -> {(hay ? 200 : 404)} S3: {(hay ? "objeto servido" : "no existe")}");
            ctx.Response.StatusCode = hay ? 200 : 404;
            // A missing key gets 404 with an empty body here, whereas S3 sends an XML NoSuchKey
            // error; a found object comes back without the ETag or Content-Type headers that S3
            // sends.
            if (hay) await ctx.Response.Body.WriteAsync(await File.ReadAllBytesAsync(f));
        }

        // ---------- checking page ----------
        async Task PaginaChecking(HttpContext ctx)
        {
            var q = ctx.Request.Query;
            string html; int codigo; string nota;
            lock (cerrojo)
            {
                int.TryParse(q["IdChecking"], out int id);
                var ck = checkings.FirstOrDefault(c => (int)c["IdChecking"] == id);
                if (ck == null || (string)ck["Token"] != q["Token"].ToString())
                {
                    codigo = 403; nota = $"checking {id}: token no válido";
                    html = "<html><body><h1>Checking no disponible</h1><p>El enlace no es válido o ha caducado.</p></body></html>";
                }
                else
                {
                    codigo = 200; nota = $"página del checking {id}";
                    var pl = plantillas.FirstOrDefault(p => (string)p["Guid"] == (string)ck["GuidPlantilla"]);
                    var t = BuscarTarea(x => (string)x["GuidPlantilla"] == (string)ck["GuidPlantilla"] && (int)Svc(x)["CODIGOPEDIDO"] == (int)ck["CodigoPedido"]);
                    var sb = new StringBuilder("<html><head><meta charset=\"utf-8\"><title>Checking ").Append(id).Append("</title></head><body>");
                    sb.Append($"<h1>{E((string)pl?["Nombre"] ?? "Checking")}</h1><table id=\"checking\">");
                    void Fila(string k, object v) => sb.Append($"<tr><th>{k}</th><td>{E(v?.ToString())}</td></tr>");
                    Fila("IdChecking", id); Fila("Plantilla", ck["GuidPlantilla"]); Fila("Empresa", empresa["Nombre"]);
                    Fila("CodigoSubEmpresa", q["CodigoSubEmpresa"]); Fila("Pedido", ck["CodigoPedido"]); Fila("Servicio", q["ServicioId"]);
                    Fila("Portavehiculos", q["PortavehiculosCodigo"]); Fila("Paso", ck["Paso"]);
                    if (t != null) { Fila("Tarea", t["CODIGO"]); Fila("Lugar", $"{t["LUGAR"]} {t["POBLACION"]}"); }
                    sb.Append("</table><ol id=\"puntos\">");
                    foreach (var p in (JArray)pl?["Puntos"] ?? new JArray()) sb.Append($"<li><label><input type=\"checkbox\"> {E((string)p)}</label></li>");
                    sb.Append("</ol></body></html>");
                    html = sb.ToString();
                }
            }
            Log($"GET {ctx.Request.Path}{ctx.Request.QueryString} -> {codigo} {nota}");
            ctx.Response.StatusCode = codigo;
            ctx.Response.ContentType = "text/html; charset=utf-8";
            await ctx.Response.WriteAsync(html);
        }

        static string E(string s) => (s ?? "").Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");

        /// <summary>Parses JSON keeping dates as the text that was sent.</summary>
        static JObject Json(string texto)
        {
            using var r = new JsonTextReader(new StringReader(texto)) { DateParseHandling = DateParseHandling.None };
            return JObject.Load(r);
        }
    }
}
