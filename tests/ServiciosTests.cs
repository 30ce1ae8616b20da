using System.IO;
using System.Linq;
using Xunit;

namespace MelmeVel.Tests
{
    /// <summary>J7-J13: the services screen (MenuPrincipal) and what it opens.</summary>
    public class ServiciosTests
    {
        // J7: the driver's services from the backend, stored as new with their reception queued; fixes stored.
        [Fact]
        public void ListaLosServiciosAsignadosYGuardaLasPosiciones()
        {
            using var entorno = new Entorno();

            string pantalla = entorno.AbrirMenuPrincipal();

            Assert.Contains("rejilla ListView (3 filas)", pantalla);
            Assert.Contains("Servicio: 1001", pantalla);
            Assert.Contains("Motor Onubense -->  Puerto de Cádiz | Servicio: 1003", pantalla);
            Assert.Equal(3, entorno.Consultar<int>("SELECT COUNT(*) FROM SERVICIO WHERE ESTADO = 'N'"));
            Entorno.Esperar(() => entorno.Servidor.MensajesCola.Count(m => m.Clase == 0) >= 3);
            entorno.Teclear("gps 37.3891 -5.9845");
            Entorno.Esperar(() => entorno.Consultar<int>("SELECT COUNT(*) FROM HistorialPosicionamiento") > 0);
        }

        // J8: a new service is accepted or rejected from its popup; the backend records both.
        [Fact]
        public void AceptaYRechazaServiciosNuevos()
        {
            using var entorno = new Entorno();
            entorno.AbrirMenuPrincipal();

            Assert.Contains("mnAceptarServicio", entorno.Teclear("item rejilla 0"));
            entorno.Teclear("menu mnAceptarServicio");
            string pantalla = entorno.Teclear("item rejilla 2", "menu mnRechazarServicio");

            Assert.Contains("rejilla ListView (2 filas)", pantalla);
            Assert.Equal("A", entorno.Consultar<string>("SELECT ESTADO FROM SERVICIO WHERE CODIGO = 1001"));
            Entorno.Esperar(() => entorno.Servidor.ServicioEliminado(1003) && entorno.Servidor.EstadoServicio(1001) == "A");
            Assert.Contains(entorno.Servidor.MensajesCola, m => m.Clase == 15);
            Assert.Contains(entorno.Servidor.Registro, l => l.Contains("api/wap/eliminarservicio"));
        }

        // J9, J10: start and finish through Servicios_IniciarFinalizar; final km below the initial are refused.
        [Fact]
        public void IniciaYFinalizaUnServicioRechazandoKmFinalesMenores()
        {
            using var entorno = new Entorno();
            entorno.AbrirMenuPrincipal();
            entorno.Teclear("item rejilla 0", "menu mnAceptarServicio", "item rejilla 0");

            string dialogo = entorno.Teclear("tap accioninicio");
            Assert.Contains("Inicio del servicio", dialogo);
            entorno.Teclear("tap DetalleIncidenciaTxtFEcha", "date 2026-12-01", "tap DetalleIncidenciaTxtHora", "time 08:30", "button Aceptar",
                "type CabeceraTxtKm 1000", "tap Servicio_Izquierda");
            Entorno.Esperar(() => entorno.Servidor.EstadoServicio(1001) == "I");
            Assert.Equal("1000", (string)entorno.Servidor.Servicio(1001)["KMINI"]);
            Assert.Contains(entorno.Servidor.MensajesCola, m => m.Clase == 1 && m.Contenido.ToString().Contains("01/12/2026 8:30"));

            // The start is saved in the background after the dialog closes, so the row's buttons follow its state from
            // the next tap on.
            Entorno.Esperar(() => entorno.Consultar<string>("SELECT ESTADO FROM SERVICIO WHERE CODIGO = 1001") == "I");
            entorno.Teclear("item rejilla 0", "item rejilla 0", "tap accionfin", "type CabeceraTxtKm 900");
            Assert.Contains("Kilómetros finales no pueden ser inferiores a los iniciales", entorno.Teclear("tap Servicio_Izquierda"));
            entorno.Teclear("type CabeceraTxtKm 1200", "tap Servicio_Izquierda");
            Entorno.Esperar(() => entorno.Servidor.EstadoServicio(1001) == "F");
            Assert.Equal("1200", (string)entorno.Servidor.Servicio(1001)["KMFIN"]);
        }

        // J11: with ParametrosWap 2 on, the dialog takes the km from the vehicle's GPS provider.
        [Fact]
        public void ConKmDelVehiculoActivoElDialogoLeeElOdometro()
        {
            string semilla = File.ReadAllText("semilla.json").Replace(
                "\"IdParametro\": 2, \"Descripcion\": \"Km del proveedor GPS del vehículo\", \"ValorBooleano\": false",
                "\"IdParametro\": 2, \"Descripcion\": \"Km del proveedor GPS del vehículo\", \"ValorBooleano\": true");
            using var entorno = new Entorno(semilla);
            entorno.AbrirMenuPrincipal();

            string dialogo = entorno.Teclear("item rejilla 0", "menu mnAceptarServicio", "item rejilla 0", "tap accioninicio");

            Assert.Contains("CabeceraTxtKm EditText \"" + entorno.Servidor.KmVehiculo("VH-0101") + "\"", dialogo);
        }

        // J12, J13: the statistics of the selected service, and its tasks through accionruta or a long press.
        [Fact]
        public void AbreLasEstadisticasYLasTareasDelServicio()
        {
            using var entorno = new Entorno();
            entorno.AbrirMenuPrincipal();
            entorno.Teclear("item rejilla 1", "menu mnAceptarServicio", "item rejilla 1");

            Assert.Contains("Furgoneta de ocasión", entorno.Teclear("tap accioncalendario"));
            Assert.Contains("listTareas ListView (2 filas)", entorno.Teclear("back", "tap accionruta"));
            Assert.Contains("== Tareas", entorno.Teclear("back", "longitem rejilla 1"));
        }
    }
}
