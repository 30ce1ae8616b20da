// Stand-in for the company's backend: the wap API calls (JSON names as the app's request and response classes).
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Servidor
{
    public partial class ServidorEmpresa
    {
        static Resp Ok(object cuerpo, string nota) => new Resp(200, cuerpo, nota);
        static Resp No(int codigo, string mensaje, string nota = null) => new Resp(codigo, new { Mensaje = mensaje }, nota ?? mensaje);
        bool Bloqueada => (bool?)empresa["Bloqueada"] == true;

        /// <summary>TOKEN must be a live session; KEYSUBEMPRESA, when sent, must be this company's key.</summary>
        bool Autenticar(JObject o, out Sesion s, out Resp no)
        {
            no = null;
            string tok = S(o, "TOKEN"), clave = S(o, "KEYSUBEMPRESA");
            if (string.IsNullOrEmpty(tok) || !sesiones.TryGetValue(tok, out s)) { s = null; no = No(401, "Token no valido o caducado", $"token desconocido ({tok})"); return false; }
            if (!string.IsNullOrEmpty(clave) && clave != ClaveSubEmpresa) { no = No(403, "KEYSUBEMPRESA no corresponde a la empresa", $"KEYSUBEMPRESA {clave} ajena"); return false; }
            if (Bloqueada) { no = No(403, (string)empresa["MensajeBloqueo"], "empresa bloqueada"); return false; }
            return true;
        }

        Resp Login(JObject o)
        {
            string emp = S(o, "CODIGOSUBEMPRESA")?.Trim(), tel = S(o, "TELEFONO")?.Trim(), pw = S(o, "PASSWORD");
            var c = conductores.FirstOrDefault(x => string.Equals(x.CodigoSubEmpresa, emp, StringComparison.OrdinalIgnoreCase) && x.Telefono == tel && x.Password == pw);
            if (c == null) return No(401, "Usuario, teléfono o contraseña incorrectos", $"login rechazado ({emp}/{tel})");
            if (Bloqueada) return No(403, (string)empresa["MensajeBloqueo"], "login rechazado: empresa bloqueada");
            var s = new Sesion { Token = Guid.NewGuid().ToString("N"), Conductor = c, Desde = DateTime.UtcNow };
            sesiones[s.Token] = s;
            GuardarSesiones();
            var pars = parametros.Select(p => { var x = (JObject)p.DeepClone(); x["CodEmpresa"] = empresa["CodEmpresa"]; x["CodSubEmpresa"] = ClaveSubEmpresa; return x; });
            return Ok(new
            {
                Keysubempresa = ClaveSubEmpresa, Dominio = ClaveSubEmpresa, Mensaje = "", Token = s.Token, Nombre = c.Nombre, Tipo = c.Tipo,
                Telefono = c.Telefono, Codigo = c.Codigo.ToString(), Parametroswap = pars.ToArray()
            }, $"conductor {c.Codigo} ({c.Nombre}) sesión abierta, token {s.Token}");
        }


        Resp Logout(JObject o)
        {
            if (!Autenticar(o, out var s, out var no)) return no;
            sesiones.Remove(s.Token);
            GuardarSesiones();
            return Ok(new { Mensaje = "" }, $"conductor {s.Conductor.Codigo} sesión cerrada, token {s.Token} anulado");
        }

        /// <summary>The app's licence registration: this backend never registers devices, so it always refuses.</summary>
        Resp ValidarEmpresa(JObject o) => Ok(new { Mensaje = "Registro de dispositivos no disponible: licencia no concedida", Codigo = -1, Empresa = "" },
            $"registro de licencia rechazado (KEYEMPRESA {S(o, "KEYEMPRESA")})");

        /// <summary>KEYEMPRESA is the part of the key before '_' (the app), or empty when the phone has no user yet.</summary>
        Resp EstadoEmpresa(JObject o)
        {
            string k = S(o, "KEYEMPRESA") ?? "";
            bool nuestra = k == "" || new[] { (string)empresa["Aplicacion"], CodigoEmpresa, ClaveSubEmpresa }.Any(x => string.Equals(x, k, StringComparison.OrdinalIgnoreCase));
            if (!nuestra) return Ok(new { Estado = "DESCONOCIDA", Mensaje = $"Empresa {k} no registrada" }, $"empresa {k} desconocida");
            return Bloqueada ? Ok(new { Estado = "BLOQUEADA", Mensaje = (string)empresa["MensajeBloqueo"] }, "empresa bloqueada")
                             : Ok(new { Estado = "ACTIVA", Mensaje = "" }, "empresa activa");
        }

        Resp Versiones(JObject o)
        {
            int app = I(o, "codigoAplicacion");
            string key = S(o, "apiKey");
            var deApp = versiones.Cast<JObject>().Where(v => (int?)v["CodigoAplicacion"] == app).ToList();
            if (!deApp.Any(v => (string)v["ApikeyAplicacion"] == key)) return Ok(new { mensaje = "apiKey no valida para la aplicacion", listaVersion = new JArray() }, $"versiones: apiKey {key} no válida para {app}");
            var lista = deApp.Where(v => (bool?)v["Publicar"] == true).OrderByDescending(v => (int?)v["CodigoVersionActual"] ?? 0).ToArray();
            return Ok(new { mensaje = "", listaVersion = lista }, $"versiones de {app}: última {lista.FirstOrDefault()?["ClaveVersion"]}");
        }

        Resp TiposGd(JObject o)
        {
            if (!Autenticar(o, out _, out var no)) return no;
            string tipo = S(o, "TIPO");
            var l = tiposGd.Cast<JObject>().Where(t => string.IsNullOrEmpty(tipo) || (string)t["TIPO"] == tipo).Select(t => { var x = (JObject)t.DeepClone(); x["EMPRESA"] = CodigoEmpresa; return x; }).ToArray();
            return Ok(new { Mensaje = "", TipoGD = l }, $"{l.Length} tipos de documento {tipo}");
        }

        Resp ConceptosIncidencias(JObject o)
        {
            if (!Autenticar(o, out _, out var no)) return no;
            var l = conceptos.Select(t => { var x = (JObject)t.DeepClone(); x["EMPRESA"] = CodigoEmpresa; return x; }).ToArray();
            return Ok(new { Mensaje = "", TiposIncidencias = l }, $"{l.Length} conceptos de incidencia");
        }

        Resp ServiciosEliminados(JObject o)
        {
            if (!Autenticar(o, out var s, out var no)) return no;
            var l = servicios.Where(x => (int)x["CODTRA"] == s.Conductor.Codigo && (Eliminado(x) || (string)x["ESTADO"] == "R")).Select(x => (int)x["CODIGO"]).ToArray();
            return Ok(new { listaServiciosEliminados = l }, $"conductor {s.Conductor.Codigo}: eliminados [{string.Join(",", l)}]");
        }

        /// <summary>The driver's live services (not deleted, rejected or finished) with TAREAS and MERCANCIAS.</summary>
        Resp ServiciosTransportista(JObject o)
        {
            if (!Autenticar(o, out var s, out var no)) return no;
            var l = servicios.Where(x => (int)x["CODTRA"] == s.Conductor.Codigo && !Eliminado(x) && (string)x["ESTADO"] is not ("R" or "F")).ToArray();
            return Ok(new { Servicios = l }, $"conductor {s.Conductor.Codigo}: {l.Length} servicios [{string.Join(", ", l.Select(x => $"{x["CODIGO"]} {x["ESTADO"]}"))}] (MODIFICADO {S(o, "MODIFICADO")})");
        }

        /// <summary>ePlanningDeleteDRAVINIX (KEYSUBEMPRESA, CODSER, TIPOACCION 28) sent after a rejection: the service leaves the planning.</summary>
        Resp EliminarServicioPlanning(JObject o)
        {
            if (S(o, "KEYSUBEMPRESA") != ClaveSubEmpresa) return No(403, "KEYSUBEMPRESA no corresponde a la empresa");
            int cod = I(o, "CODSER");
            var sv = BuscarServicio(cod);
            if (sv == null) return No(404, $"Servicio {cod} no existe", $"servicio {cod} desconocido");
            extras[cod]["_Eliminado"] = true;
            return Ok(new { Mensaje = "" }, $"servicio {cod} ({sv["ESTADO"]}) retirado de la planificación (TIPOACCION {S(o, "TIPOACCION")})");
        }

        Resp RegistrarFcm(JObject o)
        {
            if (!Autenticar(o, out var s, out var no)) return no;
            string f = S(o, "FCM");
            if (string.IsNullOrEmpty(f)) return No(400, "FCM vacio");
            fcm[s.Conductor.Codigo] = f;
            return Ok(new { Mensaje = "" }, $"conductor {s.Conductor.Codigo}: token FCM registrado {f}");
        }

        /// <summary>SolicitudTicketControl (CODSERVICIO = CODIGOPEDIDO) -> TicketControl; the document number is issued once per service.</summary>
        Resp TicketControl(JObject o)
        {
            if (!Autenticar(o, out var s, out var no)) return no;
            int ped = I(o, "CODSERVICIO");
            var sv = servicios.FirstOrDefault(x => (int?)x["CODIGOPEDIDO"] == ped && (int)x["CODTRA"] == s.Conductor.Codigo);
            if (sv == null) return No(404, $"Pedido {ped} no asignado al conductor");
            var ex = extras[(int)sv["CODIGO"]];
            if (ex["_NumeroDocumento"] == null) { ex["_NumeroDocumento"] = empresa["SiguienteDocumento"] ?? 1; empresa["SiguienteDocumento"] = (int)ex["_NumeroDocumento"] + 1; }
            var ts = sv["TAREAS"].Cast<JObject>().OrderBy(t => (int?)t["ORDEN"] ?? 0).ToList();
            var carga = ts.FirstOrDefault(t => (string)t["TIPO"] == "C") ?? ts.FirstOrDefault();
            var descarga = ts.LastOrDefault(t => (string)t["TIPO"] == "D") ?? ts.LastOrDefault();
            var merc = carga?["MERCANCIAS"]?.Cast<JObject>().ToList() ?? new();
            var cg = ex["_Cargador"] as JObject ?? new JObject();
            var r = new JObject
            {
                ["CodigoPedido"] = ped, ["IdLineaItinerario"] = carga?["IDLINEAPEDIDO"] ?? 0, ["Numero"] = ex["_NumeroDocumento"],
                ["NombreTransportista"] = empresa["Nombre"], ["DireccionTransportista"] = empresa["Direccion"], ["PoblacionTransportista"] = empresa["Poblacion"],
                ["ProvinciaTransportista"] = empresa["Provincia"], ["NifTransportista"] = empresa["Nif"], ["TelefonoTransportista"] = empresa["Telefono"],
                ["NombreCargador"] = cg["Nombre"], ["DireccionCargador"] = cg["Direccion"], ["PoblacionCargador"] = cg["Poblacion"],
                ["ProvinciaCargador"] = cg["Provincia"], ["NifCargador"] = cg["Nif"], ["TelefonoCargador"] = cg["Telefono"],
                ["Modelo"] = string.Join(", ", merc.Select(m => (string)m["DESMER"])), ["ChasisMatricula"] = ex["_Chasis"] ?? "",
                ["Kilos"] = merc.Sum(m => double.TryParse((string)m["PESO"], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out var k) ? k : 0).ToString(System.Globalization.CultureInfo.InvariantCulture),
                ["Fecha"] = DateTime.UtcNow, ["MatriculaCamion"] = sv["MATRICULA"], ["MatriculaRemolque"] = sv["REMOLQUE"],
                ["OrigenPoblacion"] = carga?["POBLACION"], ["OrigenProvincia"] = carga?["PROVINCIA"], ["DestinoPoblacion"] = descarga?["POBLACION"], ["DestinoProvincia"] = descarga?["PROVINCIA"],
            };
            return Ok(r, $"documento de control nº {r["Numero"]} del pedido {ped} (servicio {sv["CODIGO"]})");
        }

        /// <summary>CheckingParametros -> CheckingRespuesta (Token, IdChecking). A failure answers an empty body with a reason phrase, which the app shows.</summary>
        Resp SolicitudChecking(JObject o)
        {
            if (S(o, "KeySubEmpresa") != ClaveSubEmpresa) return new Resp(403, null, "checking: KeySubEmpresa ajena", "Empresa no autorizada");
            string guid = S(o, "GuidPlantilla");
            int ped = I(o, "CodigoPedido"), porta = I(o, "PortavehiculosCodigo");
            var t = string.IsNullOrEmpty(guid) ? null : BuscarTarea(x => (string)x["GuidPlantilla"] == guid && (ped == 0 || (int?)Svc(x)["CODIGOPEDIDO"] == ped));
            if (t == null) return new Resp(404, null, $"checking: plantilla {guid} sin tarea en el pedido {ped}", "Plantilla de checking no encontrada");
            ped = (int)Svc(t)["CODIGOPEDIDO"];
            var ck = checkings.FirstOrDefault(c => (string)c["GuidPlantilla"] == guid && (int)c["CodigoPedido"] == ped && (int)c["PortavehiculosCodigo"] == porta);
            bool nuevo = ck == null;
            if (nuevo)
            {
                int id = (int?)empresa["SiguienteChecking"] ?? 1;
                empresa["SiguienteChecking"] = id + 1;
                checkings.Add(ck = new JObject { ["IdChecking"] = id, ["GuidPlantilla"] = guid, ["CodigoPedido"] = ped, ["PortavehiculosCodigo"] = porta, ["ServicioId"] = I(o, "ServicioId"), ["Tarea"] = t["CODIGO"] });
            }
            ck["Paso"] = I(o, "Paso");
            ck["Token"] = Guid.NewGuid().ToString("N");
            return Ok(new { Token = (string)ck["Token"], IdChecking = (int)ck["IdChecking"] }, $"checking {ck["IdChecking"]} {(nuevo ? "abierto" : "reabierto")} para la tarea {t["CODIGO"]} (pedido {ped}, paso {ck["Paso"]})");
        }

        /// <summary>SolicitudKm (KEYSUBEMPRESA, TOKEN, MATRICULA = IDWAPVEHICULO or plate) -> RespuestaKm (KM, Mensaje empty on success).</summary>
        Resp KmProveedorGps(JObject o)
        {
            if (!Autenticar(o, out _, out var no)) return no;
            string m = S(o, "MATRICULA");
            bool contratado = parametros.Any(p => (int?)p["IdParametro"] == 2 && (bool?)p["ValorBooleano"] == true);
            if (!contratado) return Ok(new { KM = 0, Mensaje = "La empresa no tiene contratado el proveedor GPS" }, $"km de {m}: proveedor GPS no contratado");
            var v = BuscarVehiculo(m);
            return v == null ? Ok(new { KM = 0, Mensaje = $"Vehiculo {m} sin datos del proveedor GPS" }, $"km de {m}: vehículo desconocido")
                             : Ok(new { KM = v.Km, Mensaje = "" }, $"km de {m}: {v.Km}");
        }
    }
}
