using System.IO;
using System.Linq;
using Xunit;

namespace MelmeVel.Tests
{
    /// <summary>J14-J20: MenuPrincipal's popup menu, the about screen, the exit dialog and network changes.</summary>
    public class MenuTests
    {
        /// <summary>Signs in the seed's first driver and resumes on MenuPrincipal once the services are downloaded.</summary>
        static Entorno EnMenuPrincipal()
        {
            var entorno = new Entorno();
            entorno.IniciarSesion();
            Assert.Contains("== MenuPrincipal", entorno.Teclear("restart"));
            Entorno.Esperar(() => entorno.Servidor.MensajesCola.Count(m => m.Clase == 0) >= 3);
            return entorno;
        }

        // J14: a service the office adds is downloaded on refresh, and its reception (class 0) is sent.
        [Fact]
        public void ActualizarServiciosDescargaLosNuevosYEnviaLoPendiente()
        {
            using var entorno = EnMenuPrincipal();
            var servicio = entorno.Servidor.Servicio(1002);
            servicio["CODIGO"] = 1004;
            servicio["REFERENCIA"] = "PED-24099";
            servicio["TAREAS"] = new Newtonsoft.Json.Linq.JArray();
            entorno.Servidor.AnadirServicio(servicio.ToString());

            entorno.Teclear("tap imageMenuPrincipal", "menu menActualizarServicios");

            Entorno.Esperar(() => entorno.Servidor.MensajesCola.Any(m => m.Clase == 0 && m.Contenido.ToString().Contains("1004")));
            Assert.Contains("Servicio: 1004", entorno.Teclear("show"));
        }

        // J15: every local record is deleted and the exit dialog opens.
        [Fact]
        public void BorrarTodosLosServiciosVaciaLaBaseDeDatosYAbreLaPantallaDeCierre()
        {
            using var entorno = EnMenuPrincipal();

            string pantalla = entorno.Teclear("tap imageMenuPrincipal", "menu mnEsBorrarTodosServicios");

            Assert.Contains("btDesbloqueo", pantalla);
            Assert.Equal(0, entorno.Consultar<int>("SELECT COUNT(*) FROM SERVICIO"));
            Assert.Equal(0, entorno.Consultar<int>("SELECT COUNT(*) FROM UsuarioWeb"));
        }

        // J16: the database is copied to Download and handed to the e-mail app.
        [Fact]
        public void EnviarBaseDeDatosLaCopiaADescargasYLaAdjuntaAUnCorreo()
        {
            using var entorno = EnMenuPrincipal();

            string pantalla = entorno.Teclear("tap imageMenuPrincipal", "menu mnCopiarRutaPublica");

            string copia = Path.Combine(entorno.Carpeta, "Download", "ZalsatecWap.db3");
            Assert.Contains("→ Correo: android.intent.action.SEND", pantalla);
            Assert.Contains("android.intent.extra.STREAM=file://" + copia, pantalla);
            Assert.Equal(new FileInfo(entorno.BaseDatos).Length, new FileInfo(copia).Length);
        }

        // J17: the store opens for result 1001; coming back without installing reaches OnActivityResult.
        [Fact]
        public void ActualizarAplicacionAbreLaTiendaYRecibeSuResultado()
        {
            using var entorno = EnMenuPrincipal();

            string pantalla = entorno.Teclear("tap imageMenuPrincipal", "menu mnActualizar");

            Assert.Contains("→ Play Store: android.intent.action.VIEW market://details?id=", pantalla);
            Assert.Contains("Aplicación no ha podido ser instalada", pantalla);
        }

        // J18: the about screen opens the vendor's page and the store, and a long press shows the diagnostics.
        [Fact]
        public void AcercaDeAbreLaWebLaTiendaYMuestraElDiagnostico()
        {
            using var entorno = EnMenuPrincipal();

            Assert.Contains("== AboutAlrator", entorno.Teclear("tap imageMenuPrincipal", "menu menAcercaDe"));
            Assert.Contains("→ Navegador: android.intent.action.VIEW http://www.vendor.example/", entorno.Teclear("tap btweb"));
            Assert.Contains("→ Play Store: android.intent.action.VIEW https://play.google.com/store/apps/details?id=", entorno.Teclear("tap BtActualizar"));
            string diagnostico = entorno.Teclear("longtap txtcabecera");
            Assert.Contains("Empresa = TRANSUR", diagnostico);
            Assert.Contains(entorno.Servidor.UrlBase, diagnostico);
        }

        // J19: Back and "Salir" open the exit dialog; CancelBtn closes keeping the session, btDesbloqueo logs out.
        [Fact]
        public void SalirCierraConOSinCerrarLaSesion()
        {
            using var entorno = EnMenuPrincipal();

            entorno.Teclear("back", "tap CancelBtn");
            Assert.Null(entorno.Telefono.ActividadActual);
            Assert.True(entorno.Servidor.SesionAbierta(25));

            Assert.Contains("== MenuPrincipal", entorno.Teclear("restart"));
            entorno.Teclear("tap imageMenuPrincipal", "menu menSalir", "tap btDesbloqueo");
            Assert.Null(entorno.Telefono.ActividadActual);
            Assert.False(entorno.Servidor.SesionAbierta(25));
            Assert.Equal(0, entorno.Consultar<int>("SELECT COUNT(*) FROM UltimoUsuario"));
        }

        // J20: offline the icons switch and the queue waits; when the network returns the queue is sent. After a visit
        // to Tareas each change is still told and sent once.
        [Fact]
        public void SinRedLaColaEsperaYSeEnviaAlVolverLaRed()
        {
            using var entorno = EnMenuPrincipal();
            entorno.Teclear("item rejilla 1", "menu mnAceptarServicio", "item rejilla 1", "tap accionruta", "back");

            Assert.Contains("imgRed ImageView img=Cancelar", entorno.Teclear("network off"));
            entorno.Teclear("item rejilla 0", "menu mnAceptarServicio", "wait 1000");
            Assert.Equal("N", entorno.Servidor.EstadoServicio(1001));
            Assert.Equal(0, entorno.Consultar<int>("SELECT PROCESADO FROM ColasComunicaciones WHERE CLASEMENSAJE = 14 ORDER BY rowid DESC"));

            string pantalla = entorno.Teclear("network on");
            Assert.Contains("imgRed ImageView img=Cancelado", pantalla);
            Assert.Single(pantalla.Split('\n'), l => l.Contains("Cambio de red detectado"));
            Entorno.Esperar(() => entorno.Servidor.EstadoServicio(1001) == "A");
            entorno.Teclear("wait 1000");
            Assert.Single(entorno.Servidor.MensajesCola, m => m.Clase == 14 && (int)m.Contenido["CODSERVICIO"] == 1001);
        }
    }
}
