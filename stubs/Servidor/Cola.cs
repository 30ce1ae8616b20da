// Stand-in for the company's backend: api/wap/colamensajes, the queue envelope (ColaMensajes) and what each CLASECOLA changes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Servidor
{
    public partial class ServidorEmpresa
    {
        static readonly Dictionary<int, string> Clases = new()
        {
            [0] = "ServicioRecibido", [1] = "ServicioIniciado", [2] = "ServicioFinalizado", [3] = "TareaIniciada", [4] = "TareaFinalizada",
            [5] = "ImagenNueva", [6] = "ImagenModificada", [7] = "ImagenEliminada", [8] = "IncidenciaNueva", [9] = "IncidenciaModificada",
            [10] = "IncidenciaEliminada", [11] = "ImagenTransferida", [12] = "ServicioReiniciado", [13] = "MovimientoVehiculo",
            [14] = "ServicioAceptado", [15] = "ServicioRechazado", [20] = "LlegadaAzonaCarga", [21] = "InicioCarga", [22] = "FinCarga",
            [23] = "SalidaZonaCarga", [24] = "LlegadaAzonaDEScarga", [25] = "InicioDEScarga", [26] = "FinDEScarga", [27] = "SalidaZonaDEScarga",
            [28] = "ServicioDELETEPlanning", [29] = "LlegadaAzonaDESEnganche", [30] = "InicioDESEnganche", [31] = "FinDESEnganche",
            [32] = "SalidaZonaDESEnganche", [33] = "LlegadaAzonaEnganche", [34] = "InicioEnganche", [35] = "FinEnganche", [36] = "SalidaZonaEnganche",
            [51] = "InicioAplicacion", [52] = "CierreAplicacion", [53] = "ErrorInterno",
        };
        static readonly string[] Acciones = { "llegada", "inicio", "fin", "salida" };

        /// <summary>
        /// Envelope: APIKEYSUBEMPRESA, FECHAENVIO, CLASECOLA, MENSAJEJSON (Base64 of the JSON of an Entrada class), LATITUD, LONGITUD.
        /// The envelope has no token: the message's CODIGOTRANSPORTISTA must be a driver of this company with a live session
        /// (app events and errors only need the driver), and a TOKEN inside the message must be that driver's.
        /// </summary>
        Resp ColaMensajes(JObject o)
        {
            if (S(o, "APIKEYSUBEMPRESA") != ClaveSubEmpresa) return No(403, "APIKEYSUBEMPRESA no corresponde a la empresa", $"cola: APIKEYSUBEMPRESA {S(o, "APIKEYSUBEMPRESA")} ajena");
            int clase = I(o, "CLASECOLA");
            if (clase == 0 && S(o, "CLASECOLA") is string n && !int.TryParse(n, out _)) clase = Clases.FirstOrDefault(x => x.Value == n).Key; // enum sent by name
            string nombre = Clases.GetValueOrDefault(clase, "Clase" + clase);
            JObject m;
            try { m = Json(Encoding.UTF8.GetString(Convert.FromBase64String(S(o, "MENSAJEJSON") ?? ""))); }
            catch (Exception) { return No(400, "MENSAJEJSON no es Base64 de un objeto JSON", $"cola clase {clase} {nombre}: MENSAJEJSON ilegible"); }
            int cod = I(m, "CODIGOTRANSPORTISTA");
            var c = conductores.FirstOrDefault(x => x.Codigo == cod);
            if (c == null) return No(403, $"Transportista {cod} no pertenece a la empresa", $"cola clase {clase} {nombre}: transportista {cod} desconocido");
            bool evento = clase is 51 or 52 or 53;
            if (!evento && !sesiones.Values.Any(s => s.Conductor == c)) return No(401, "Transportista sin sesion abierta", $"cola clase {clase} {nombre}: conductor {cod} sin sesión");
            string tok = S(m, "TOKEN");
            if (tok != null && !(sesiones.TryGetValue(tok, out var se) && se.Conductor == c)) return No(401, "Token no valido o caducado", $"cola clase {clase} {nombre}: token del mensaje no válido");
            if (!string.IsNullOrEmpty(S(m, "KEYSUBEMPRESA")) && S(m, "KEYSUBEMPRESA") != ClaveSubEmpresa) return No(403, "KEYSUBEMPRESA del mensaje ajena", $"cola clase {clase} {nombre}: KEYSUBEMPRESA ajena");

            var (ok, que) = Aplicar(clase, m, c);
            mensajes.Add(new MensajeCola(clase, nombre, cod, DateTime.UtcNow, S(o, "LATITUD"), S(o, "LONGITUD"), m, ok, que));
            string nota = $"cola clase {clase} {nombre} conductor {cod}: {que}";
            return ok ? Ok(new { id = mensajes.Count.ToString(), Mensaje = "" }, nota) : No(404, que, nota);
        }

        (bool, string) Aplicar(int clase, JObject m, Conductor c)
        {
            switch (clase)
            {
                case 0 or 1 or 2 or 12 or 14 or 15:
                {
                    int cs = I(m, "CODSERVICIO");
                    var sv = servicios.FirstOrDefault(x => (int)x["CODIGO"] == cs && (int)x["CODTRA"] == c.Codigo);
                    if (sv == null) return (false, $"servicio {cs} no asignado al conductor {c.Codigo}");
                    var ex = extras[cs];
                    string antes = (string)sv["ESTADO"];
                    if (clase == 14) ex["_Aceptado"] = S(m, "FECHAACEPTADO");
                    switch (clase)
                    {
                        case 0: ex["_Recibido"] = S(m, "FECHARECIBIDO"); return (true, $"servicio {cs} recibido en el móvil ({antes})");
                        case 14 when antes != "N": return (true, $"servicio {cs} ya estaba en estado {antes}; aceptación anotada");
                        case 14: sv["ESTADO"] = "A"; break;
                        case 15: sv["ESTADO"] = "R"; ex["_Rechazado"] = S(m, "FECHACANCELADO"); break;
                        case 12: sv["ESTADO"] = "A"; sv["KMINI"] = "0"; sv["KMFIN"] = "0"; sv["FECENG"] = null; sv["FECDES"] = null; break;
                        case 1:
                            sv["ESTADO"] = S(m, "ESTADO") ?? "I"; sv["FECENG"] = S(m, "FECHAINICIO"); sv["KMINI"] = S(m, "KMINI");
                            return (true, $"servicio {cs} {antes} -> {sv["ESTADO"]}, inicio {sv["FECENG"]} km {sv["KMINI"]}{Odometro(sv, S(m, "KMINI"))}");
                        case 2:
                            sv["ESTADO"] = S(m, "ESTADO") ?? "F"; sv["FECDES"] = S(m, "FECHAFIN"); sv["KMFIN"] = S(m, "KMFIN");
                            return (true, $"servicio {cs} {antes} -> {sv["ESTADO"]}, fin {sv["FECDES"]} km {sv["KMFIN"]} (inicio km {sv["KMINI"]}){Odometro(sv, S(m, "KMFIN"))}");
                    }
                    return (true, $"servicio {cs} {antes} -> {sv["ESTADO"]}");
                }
                case 3 or 4 or (>= 20 and <= 36 and not 28):
                {
                    int ct = I(m, "CODIGOTAREA");
                    var t = BuscarTarea(x => (int)x["CODIGO"] == ct && (int)Svc(x)["CODTRA"] == c.Codigo);
                    if (t == null) return (false, $"tarea {ct} no asignada al conductor {c.Codigo}");
                    if (clase <= 4)
                    {
                        t["FINALIZADO"] = S(m, "FINALIZADO"); t["FECHAREAL"] = S(m, "HORAREAL");
                        return (true, $"tarea {ct} FINALIZADO {t["FINALIZADO"]} a las {t["FECHAREAL"]}");
                    }
                    int estado = I(m, "ESTADO");
                    string tipo = clase switch { <= 23 => "C", <= 27 => "D", <= 32 => "S", _ => "E" };
                    int antes = (int?)t["ESTADOTAREA"] ?? 0;
                    t["ESTADOTAREA"] = estado;
                    t["FECHAREAL"] = S(m, "HORAREAL");
                    t["FINALIZADO"] = estado == 3 ? "S" : "N";
                    Svc(t)["KMAUX"] = I(m, "KM").ToString();
                    string aviso = (string)t["TIPO"] == tipo ? "" : $" (aviso: la tarea es de tipo {t["TIPO"]}, la clase es de tipo {tipo})";
                    return (true, $"tarea {ct} ({t["TIPO"]}) estado {antes} -> {estado} {Acciones.ElementAtOrDefault(estado)}, hora {S(m, "HORAREAL")} manual {S(m, "HORAMANUAL")} km {I(m, "KM")}{aviso}");
                }
                case 5 or 6 or 7 or 11:
                {
                    int id = clase == 7 ? I(m, "CODIGOARCHIVO") : I(m, "CODIGO");
                    var (lista, img) = Buscar(imagenes, c, "CODIGO", id);
                    if (clase == 5)
                    {
                        int ct = I(m, "IDLINCAR");
                        if (BuscarTarea(x => (int)x["CODIGO"] == ct && (int)Svc(x)["CODTRA"] == c.Codigo) == null) return (false, $"tarea {ct} no asignada al conductor {c.Codigo}");
                        lista?.Remove(img);
                        Lista(imagenes, ct).Add(new JObject { ["Conductor"] = c.Codigo, ["CODIGO"] = id, ["CLASE"] = S(m, "CLASE"), ["NOMBREARCHIVOAMAZON"] = S(m, "NOMBREARCHIVOAMAZON"), ["ORDEN"] = I(m, "ORDEN"), ["Transferida"] = false });
                        return (true, $"imagen {id} (tipo {S(m, "CLASE")}) anotada en la tarea {ct}");
                    }
                    if (img == null) return (false, $"imagen {id} del conductor {c.Codigo} desconocida");
                    if (clase == 7) { lista.Remove(img); return (true, $"imagen {id} eliminada"); }
                    img["CLASE"] = S(m, "CLASE");
                    if (clase == 6) return (true, $"imagen {id} cambiada a tipo {img["CLASE"]}");
                    string nombre = S(m, "NOMBREARCHIVOAMAZON");
                    string clave = objetos.Keys.FirstOrDefault(k => k.EndsWith($"/{ClaveSubEmpresa}/{c.Codigo}/{nombre}"));
                    img["NOMBREARCHIVOAMAZON"] = nombre; img["Transferida"] = true; img["ObjetoS3"] = clave;
                    return (true, $"imagen {id} transferida como {nombre}; objeto en el bucket: {clave ?? "NO"}");
                }
                case 8 or 9 or 10:
                {
                    int id = I(m, "IDINCIDENCIA");
                    var (lista, inc) = Buscar(incidencias, c, "IDINCIDENCIA", id);
                    if (clase == 10)
                    {
                        if (inc == null) return (false, $"incidencia {id} del conductor {c.Codigo} desconocida");
                        lista.Remove(inc); return (true, $"incidencia {id} eliminada");
                    }
                    int ct = I(m, "IDLINCAR");
                    if (BuscarTarea(x => (int)x["CODIGO"] == ct && (int)Svc(x)["CODTRA"] == c.Codigo) == null) return (false, $"tarea {ct} no asignada al conductor {c.Codigo}");
                    if (clase == 9 && inc == null) return (false, $"incidencia {id} del conductor {c.Codigo} desconocida");
                    lista?.Remove(inc);
                    var n = new JObject { ["Conductor"] = c.Codigo, ["IDINCIDENCIA"] = id };
                    foreach (var k in new[] { "CONCEPTO", "SOBRE", "FECHA", "IMPORTE", "OBSERVACIONES", "ORDEN" }) n[k] = m[k];
                    Lista(incidencias, ct).Add(n);
                    string conocido = conceptos.Any(x => (string)x["NOMBRE"] == S(m, "CONCEPTO")) ? "" : " (concepto no está en el catálogo)";
                    return (true, $"incidencia {id} {(clase == 8 ? "creada" : "modificada")} en la tarea {ct}: {S(m, "CONCEPTO")} sobre {S(m, "SOBRE")} importe {S(m, "IMPORTE")}{conocido}");
                }
                case 51 or 52 or 53:
                {
                    var e = (JObject)m.DeepClone();
                    e["Clase"] = clase; e["Conductor"] = c.Codigo;
                    eventos.Add(e);
                    return (true, clase == 53 ? $"error {S(m, "IDERROR")} paso {S(m, "PASO")}: {S(m, "DETALLEERROR")}" : $"evento {S(m, "EVENTO")} {S(m, "DESCRIPCION")} a las {S(m, "FECHAHORA")}");
                }
                default:
                    return (true, "recibido sin tratamiento");
            }
        }

        /// <summary>The vehicle's odometer follows the highest reading the driver sends.</summary>
        string Odometro(JObject sv, string km)
        {
            var v = BuscarVehiculo((string)sv["IDWAPVEHICULO"] ?? (string)sv["MATRICULA"]);
            if (v == null || !int.TryParse(km, out int k) || k <= v.Km) return "";
            v.Km = k;
            return $"; vehículo {v.IdWap} a {k} km";
        }

        static List<JObject> Lista(Dictionary<int, List<JObject>> d, int tarea) => d.TryGetValue(tarea, out var l) ? l : d[tarea] = new List<JObject>();

        static (List<JObject>, JObject) Buscar(Dictionary<int, List<JObject>> d, Conductor c, string campo, int id)
        {
            foreach (var l in d.Values)
                foreach (var x in l) if ((int)x["Conductor"] == c.Codigo && (int)x[campo] == id) return (l, x);
            return (null, null);
        }
    }
}
