using System;
using System.IO;
using System.Linq;
using Servidor;
using Xunit;

namespace MelmeVel.Tests
{
    /// <summary>J28-J31: incidents and images of a task, errors and app events.</summary>
    public class IncidenciasImagenesTests
    {
        const int Tarea = 50021; // first task of service 1002

        /// <summary>Signs in, accepts service 1002, opens its tasks and selects the first one.</summary>
        static void AbrirTarea(Entorno entorno)
        {
            entorno.IniciarSesion();
            entorno.Teclear("restart", "wait 1500", "item rejilla 1", "menu mnAceptarServicio", "item rejilla 1", "tap accionruta", "item listTareas 0");
        }

        /// <summary>A PNG for the device's "photo" command: 1x1, or a camera photo's size in its header (all the stand-in reads).</summary>
        static string Foto(Entorno entorno, int ancho = 1, int alto = 1)
        {
            string fichero = entorno.Carpeta + $"-{ancho}x{alto}.png";
            byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(png.AsSpan(16), ancho);
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(png.AsSpan(20), alto);
            File.WriteAllBytes(fichero, png);
            return fichero;
        }

        int[] Clases(Entorno entorno, params int[] clases) => entorno.Servidor.MensajesCola.Select(m => m.Clase).Where(clases.Contains).ToArray();

        // J28: create, edit (button and long press) and delete after confirming; each reaches the backend.
        [Fact]
        public void IncidenciaSeCreaEditaYEliminaYLlegaAlServidor()
        {
            using var entorno = new Entorno();
            AbrirTarea(entorno);

            entorno.Teclear("tap imgIncidencia", "tap DetalleIncidenciasbtCrearIncidencia", "select DetalleIncidenciasSpinnerTiposIncidenciasa 2",
                "type DetalleIncidenciaTxtImporte 12,5", "type DetalleIncidenciaTxtObservaciones Peaje AP-4", "tap Servicio_Izquierda");
            Entorno.Esperar(() => entorno.Servidor.Incidencias(Tarea).Count == 1);
            Assert.Equal("Peaje", (string)entorno.Servidor.Incidencias(Tarea)[0]["CONCEPTO"]);

            entorno.Teclear("item listview 0", "tap DetalleIncidenciasbtEditarIncidencia", "type DetalleIncidenciaTxtImporte 14,75", "tap Servicio_Izquierda");
            string pantalla = entorno.Teclear("longitem listview 0", "select DetalleIncidenciasSpinnerAsociadasA 2", "tap Servicio_Izquierda");
            Assert.Contains("Peaje | Transportista | Peaje AP-4", pantalla);
            Entorno.Esperar(() => Clases(entorno, 9).Length == 2);
            var incidencia = entorno.Servidor.Incidencias(Tarea).Single();
            Assert.Equal(14.75, (double)incidencia["IMPORTE"]);
            Assert.Equal("Transportista", (string)incidencia["SOBRE"]);

            Assert.Contains("¿Desea eliminar esta incidencia?", entorno.Teclear("item listview 0", "tap DetalleIncidenciasbtEliminarIncidencia"));
            Assert.Contains("listview ListView (0 filas)", entorno.Teclear("tap Servicio_Izquierda"));
            Entorno.Esperar(() => entorno.Servidor.Incidencias(Tarea).Count == 0);
            Assert.Equal(new[] { 8, 9, 9, 10 }, Clases(entorno, 8, 9, 10));
            Assert.Equal(0, entorno.Consultar<int>("SELECT COUNT(*) FROM Incidencias"));
        }

        // J28: a concept renamed on the backend is renamed on the device at the next start.
        [Fact]
        public void UnConceptoRenombradoEnElServidorSeRenombraEnElMovil()
        {
            using var entorno = new Entorno();
            entorno.IniciarSesion();
            entorno.Teclear("restart");
            Entorno.Esperar(() => entorno.Consultar<int>("SELECT COUNT(*) FROM TipoIncidencia") == 4);
            entorno.Servidor.Dispose();

            using var otro = new ServidorEmpresa(File.ReadAllText("semilla.json").Replace("\"Peaje\"", "\"Peaje de autopista\""),
                entorno.Carpeta + ".s3", 0, entorno.Carpeta + ".sesiones.json");
            Environment.SetEnvironmentVariable("MELMEVEL_SERVIDOR", otro.UrlBase);
            entorno.Teclear("restart");

            Entorno.Esperar(() => entorno.Consultar<string>("SELECT NOMBRE FROM TipoIncidencia WHERE CODIGO = 3") == "Peaje de autopista");
            Assert.Equal(4, entorno.Consultar<int>("SELECT COUNT(*) FROM TipoIncidencia"));
        }

        // J28 on a phone whose language writes decimals with a dot: the amount typed keeps its value.
        [Fact]
        public void ElImporteDeUnaIncidenciaNoDependeDelIdiomaDelTelefono()
        {
            Environment.SetEnvironmentVariable("DISPOSITIVO_IDIOMA", "en-US");
            try
            {
                using var entorno = new Entorno();
                AbrirTarea(entorno);
                entorno.Teclear("tap imgIncidencia", "tap DetalleIncidenciasbtCrearIncidencia", "select DetalleIncidenciasSpinnerTiposIncidenciasa 2",
                    "type DetalleIncidenciaTxtImporte 12.5", "tap Servicio_Izquierda");
                Entorno.Esperar(() => entorno.Servidor.Incidencias(Tarea).Count == 1);
                Assert.Equal(12.5, (double)entorno.Servidor.Incidencias(Tarea)[0]["IMPORTE"]);
            }
            finally
            {
                Environment.SetEnvironmentVariable("DISPOSITIVO_IDIOMA", null);
            }
        }

        // J29: after a cancelled camera, a camera photo of the chosen document type is stored, queued, uploaded to the
        // bucket and marked sent.
        [Fact]
        public void FotoDeLaCamaraSeGuardaSubeAS3YSeMarcaTransferida()
        {
            using var entorno = new Entorno();
            AbrirTarea(entorno);
            Assert.Contains("cámara: cancelada", entorno.Teclear("tap imgTareaImagenes", "tap btFotografiar", "tap buttonSaveAndClose"));

            string foto = Foto(entorno);
            Assert.Contains("Albarán firmado", entorno.Teclear("photo " + foto, "tap btFotografiar"));
            Assert.Contains("Albarán firmado | ", entorno.Teclear("select spinnerTiposGd 0", "tap buttonSaveAndClose"));
            string clave = entorno.Consultar<string>("SELECT ClaveAmazon FROM GDTareas");
            string objeto = "zalsateccloud/wapnew/MELMEVEL_TRANSUR/25/" + clave;

            // The upload and the message of the transfer go with the next transmissions (a refresh of the services).
            entorno.Teclear("back", "back", "tap imageMenuPrincipal", "menu menActualizarServicios");
            Entorno.Esperar(() => entorno.Consultar<int>("SELECT SubidoWeb FROM GDTareas") == 1);
            entorno.Teclear("tap imageMenuPrincipal", "menu menActualizarServicios");
            Entorno.Esperar(() => Clases(entorno, 11).Length > 0);

            Assert.Equal(File.ReadAllBytes(foto), File.ReadAllBytes(entorno.Servidor.ObjetosS3[objeto]));
            var imagen = entorno.Servidor.Imagenes(Tarea).Single();
            Assert.Equal("1", (string)imagen["CLASE"]);
            Assert.True((bool)imagen["Transferida"]);
            Assert.Equal(objeto, (string)imagen["ObjetoS3"]);
            Assert.Contains("Transferida: Si", entorno.Teclear("item rejilla 1", "tap accionruta", "item listTareas 0", "tap imgTareaImagenes"));
        }

        // J30: a 4000x3000 gallery photo opens in Imagenes_zoom by long press or the edit button, sampled down to the
        // screen, and is deleted.
        [Fact]
        public void ImagenSeVeEnGrandeYSeElimina()
        {
            using var entorno = new Entorno();
            AbrirTarea(entorno);
            entorno.Teclear("tap imgTareaImagenes", "photo " + Foto(entorno, 4000, 3000), "tap btSeleccFoto", "tap buttonSaveAndClose");

            string zoom = entorno.Teclear("longitem Imagenes_Lista_ListView01 0");
            Assert.Contains("== Imagenes_zoom", zoom);
            Assert.Contains("Imagenes_Zoom_Titulo TextView \"Ticket de gasto\"", zoom);
            Assert.Contains("Imagenes_Zoom_Transferido TextView \"Transferida: No\"", zoom);
            Assert.Contains("img=bitmap 2000x1500", zoom);
            Assert.Contains("== Imagenes_zoom", entorno.Teclear("tap Imagenes_Zoom_btContinuar", "item Imagenes_Lista_ListView01 0", "tap imagenes_Lista_btEditar"));

            string lista = entorno.Teclear("tap Imagenes_Zoom_btContinuar", "tap imagenes_Lista_btEliminar");
            Assert.Contains("Imagenes_Lista_ListView01 ListView (0 filas)", lista);
            Assert.Equal(0, entorno.Consultar<int>("SELECT COUNT(*) FROM GDTareas"));
            Entorno.Esperar(() => Clases(entorno, 7).Length == 1);
            Assert.Empty(entorno.Servidor.Imagenes(Tarea));
        }

        // J29 for a company without document types: picking a photo twice stores nothing and the app goes on.
        [Fact]
        public void SinTiposDeDocumentoElegirFotoNoDetieneLaApp()
        {
            using var entorno = new Entorno(System.Text.RegularExpressions.Regex.Replace(File.ReadAllText("semilla.json"), "\"TiposGd\": \\[[^\\]]*\\]", "\"TiposGd\": []"));
            AbrirTarea(entorno);

            string pantalla = entorno.Teclear("tap imgTareaImagenes", "photo " + Foto(entorno), "tap btSeleccFoto", "tap buttonSaveAndClose", "tap btSeleccFoto", "tap buttonSaveAndClose");

            Assert.Contains("Imagenes_Lista_ListView01 ListView (0 filas)", pantalla);
            Assert.Equal(0, entorno.Consultar<int>("SELECT COUNT(*) FROM GDTareas"));
        }

        // J31: the app's start and close, and an error (the backend refuses the expired token), are stored, queued and sent.
        [Fact]
        public void ErroresYEventosDeLaAplicacionLleganAlServidor()
        {
            using var entorno = new Entorno();
            entorno.IniciarSesion();
            entorno.Teclear("restart");
            Entorno.Esperar(() => entorno.Servidor.Eventos.Any(e => (int)e["Clase"] == 51));

            Assert.Contains("CancelBtn", entorno.Teclear("back"));
            entorno.Teclear("tap CancelBtn");

            // The session ends on the backend (as a logout elsewhere does), so the next start is refused the document types.
            using (var http = new System.Net.Http.HttpClient())
                http.PostAsync(entorno.Servidor.UrlBase + "api/wap/logout", new System.Net.Http.StringContent(
                    "{\"TOKEN\":\"" + entorno.Servidor.Tokens(25).Single() + "\"}")).Result.EnsureSuccessStatusCode();
            entorno.Teclear("restart");
            Entorno.Esperar(() => entorno.Servidor.Eventos.Any(e => (int)e["Clase"] == 53 && ((string)e["DETALLEERROR"]).Contains("ObtenerTiposGdDesdeWeb Unauthorized")));
            Entorno.Esperar(() => entorno.Servidor.Eventos.Any(e => (int)e["Clase"] == 52)
                && entorno.Servidor.Eventos.Where(e => (int)e["Clase"] == 51).Select(e => (string)e["FECHAHORA"]).Distinct().Count() == 2);
            Assert.True(entorno.Consultar<int>("SELECT COUNT(*) FROM RegistroErrores WHERE DetalleError LIKE 'ObtenerTiposGdDesdeWeb Unauthorized%'") > 0);
        }
    }
}
