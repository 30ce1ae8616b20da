using System.IO;
using System.Linq;
using Xunit;

namespace MelmeVel.Tests
{
    /// <summary>J21-J27: the tasks of a service and what they open.</summary>
    public class TareasTests
    {
        /// <summary>
        /// Signs in, accepts the service in row <paramref name="fila"/> (1001 is row 0, 1002 row 1, 1003 row 2), starts it at
        /// 185500 km unless told not to, and opens its tasks.
        /// </summary>
        static string AbrirTareas(Entorno entorno, int fila, bool iniciar = true)
        {
            entorno.IniciarSesion();
            entorno.Teclear("restart");
            Entorno.Esperar(() => entorno.Teclear("wait 100").Contains("rejilla ListView (3 filas)"));
            entorno.Teclear($"item rejilla {fila}", "menu mnAceptarServicio", $"item rejilla {fila}");
            if (iniciar)
            {
                entorno.Teclear("tap accioninicio", "type CabeceraTxtKm 185500", "tap Servicio_Izquierda");
                Entorno.Esperar(() => entorno.Consultar<string>($"SELECT ESTADO FROM SERVICIO WHERE CODIGO = {1001 + fila}") == "I");
            }
            return entorno.Teclear("tap accionruta");
        }

        /// <summary>The line of the screen that shows the view.</summary>
        static string Vista(string pantalla, string id) => pantalla.Split('\n').First(l => l.TrimStart().StartsWith(id + " "));

        static int Clases(Entorno entorno, int clase) => entorno.Servidor.MensajesCola.Count(m => m.Clase == clase);

        // J21: the service's tasks (a contact whose number part is empty too); a task picked on a service not yet
        // started enables all but the state button.
        [Fact]
        public void ListaLasTareasYAlElegirUnaActivaSusBotonesSegunElEstado()
        {
            using var entorno = new Entorno(File.ReadAllText("semilla.json").Replace("Lucía_T959333444", "Lucía_"));

            string pantalla = AbrirTareas(entorno, 1, iniciar: false);
            Assert.Contains("listTareas ListView (2 filas)", pantalla);
            Assert.Contains("Carga de furgoneta | Persona Contacto: Pedro", pantalla);
            Assert.Contains("Entrega en taller | Persona Contacto: Lucía | Teléfono: |", pantalla);
            Assert.Contains("[disabled]", Vista(pantalla, "imgDetalleTarea"));

            pantalla = entorno.Teclear("item listTareas 0");

            Assert.Contains("Servicio sin iniciar, deberá hacerlo antes de iniciar tarea", pantalla);
            Assert.Contains("[disabled]", Vista(pantalla, "imgbTareaCambioEstado"));
            foreach (string boton in new[] { "imgDetalleTarea", "imgIncidencia", "imbTRuta", "imgTareaImagenes" })
                Assert.DoesNotContain("[disabled]", Vista(pantalla, boton));
        }

        // J22: arrival on a load task and on an unload task; each sends the class its type gives and the list shows it
        // when the dialog closes, a km below the service's start is refused.
        [Fact]
        public void LlegadaAZonaEnviaLaClaseQueDaElTipoDeTarea()
        {
            using var entorno = new Entorno();
            AbrirTareas(entorno, 1);

            entorno.Teclear("item listTareas 0", "tap imgbTareaCambioEstado", "menu MenuTareasSetLLegada");
            Assert.Contains("Los kilómetros no pueden ser inferiores al inicio del servicio", entorno.Teclear("type Txtkm 185000", "tap btAceptar"));
            Assert.Matches(@"\[0\] Carga de furgoneta .*Fecha Real : \d\d/\d\d/\d{4}", entorno.Teclear("type Txtkm 185600", "tap btAceptar"));
            entorno.Teclear("item listTareas 1", "tap imgbTareaCambioEstado", "menu MenuTareasSetLLegada", "type Txtkm 185700", "tap btAceptar");

            Entorno.Esperar(() => Clases(entorno, 20) == 1 && Clases(entorno, 24) == 1);
            Assert.Equal(185600, (int)entorno.Servidor.MensajesCola.Single(m => m.Clase == 20).Contenido["KM"]);
            Assert.Equal("185700", (string)entorno.Servidor.Servicio(1002)["KMAUX"]);
            Assert.Equal(0, (int)entorno.Servidor.Tarea(50022)["ESTADOTAREA"]);
            Assert.DoesNotContain("[disabled]", Vista(entorno.Teclear("tap imgbTareaCambioEstado"), "MenuTareasIniciar"));
        }

        // J22 on 1003, whose stop added later has the highest code and the middle ORDEN: the rows follow ORDEN and a
        // state change reaches the task shown in the tapped row.
        [Fact]
        public void ElCambioDeEstadoLlegaALaTareaDeLaFilaPulsada()
        {
            using var entorno = new Entorno();

            Assert.Contains("[1] Parada de transbordo añadida", AbrirTareas(entorno, 2));
            entorno.Teclear("item listTareas 1", "tap imgbTareaCambioEstado", "menu MenuTareasSetLLegada", "type Txtkm 185600", "tap btAceptar");

            Entorno.Esperar(() => Clases(entorno, 24) > 0);
            Assert.Equal(50033, (int)entorno.Servidor.MensajesCola.First(m => m.Clase == 24).Contenido["CODIGOTAREA"]);
        }

        // J23: going back removes the last state, so the arrival is offered again.
        [Fact]
        public void RetrocederQuitaElUltimoEstadoDeLaTarea()
        {
            using var entorno = new Entorno();
            AbrirTareas(entorno, 1);
            entorno.Teclear("item listTareas 0", "tap imgbTareaCambioEstado", "menu MenuTareasSetLLegada", "type Txtkm 185600", "tap btAceptar");
            Entorno.Esperar(() => entorno.Consultar<int>("SELECT COUNT(*) FROM TareaCambioEstado") == 1);

            string menu = entorno.Teclear("tap imgbTareaCambioEstado", "menu MenuTareasRetroceder", "tap imgbTareaCambioEstado");

            Assert.Equal(0, entorno.Consultar<int>("SELECT COUNT(*) FROM TareaCambioEstado"));
            Assert.DoesNotContain("[disabled]", Vista(menu, "MenuTareasSetLLegada"));
            Assert.Contains("[disabled]", Vista(menu, "MenuTareasIniciar"));
        }

        // J24: the route goes from the last fix to the task's coordinates, on a phone in Spanish and in English.
        [Fact]
        public void RutaAbreElMapaDesdeLaUltimaPosicionHastaLaTarea()
        {
            using var entorno = new Entorno();
            AbrirTareas(entorno, 1, iniciar: false);

            string pantalla = entorno.Teclear("gps 37.3891 -5.9845", "item listTareas 1", "tap imbTRuta");

            Assert.Contains("android.intent.action.VIEW https://www.google.com/maps/dir/37.3891,-5.9845/36.69,-4.46", pantalla);

            System.Environment.SetEnvironmentVariable("DISPOSITIVO_IDIOMA", "en-US");
            try
            {
                pantalla = entorno.Teclear("restart", "item rejilla 1", "tap accionruta", "item listTareas 1", "tap imbTRuta");
            }
            finally
            {
                System.Environment.SetEnvironmentVariable("DISPOSITIVO_IDIOMA", null);
            }
            Assert.Contains("https://www.google.com/maps/dir/37.3891,-5.9845/36.69,-4.46", pantalla);
        }

        // J25: the details show the task on General and its goods on Mercancias.
        [Fact]
        public void DetalleMuestraLaTareaYSusMercancias()
        {
            using var entorno = new Entorno();
            AbrirTareas(entorno, 1, iniciar: false);

            string general = entorno.Teclear("item listTareas 0", "tap imgDetalleTarea");
            string mercancias = entorno.Teclear("tap Mercancias");

            Assert.Contains("== Tareas_detalles", general);
            Assert.Contains("referencia TextView \"CAR-24018-1\"", general);
            Assert.Contains("lugar TextView \"Vehículos Califa\\nCtra. de Palma 7\\n14005 Córdoba (Córdoba)\"", general);
            Assert.Contains("nommer1 TextView \"Ford Transit Custom\"", mercancias);
            Assert.Contains("peso1 TextView \"2100\"", mercancias);
        }

        // J26: the checking of a task with a template opens the backend's page and keeps its id.
        [Fact]
        public void CheckingPideElIdYAbreSuPaginaGuardandoLo()
        {
            using var entorno = new Entorno();
            AbrirTareas(entorno, 0);

            entorno.Teclear("item listTareas 0", "tap imgbTareaCambioEstado", "menu MenuTareasChecking");
            Entorno.Esperar(() => entorno.Teclear("wait 100").Contains("«Checking 5001»"));

            string pagina = Vista(entorno.Telefono.Pantalla(), "webview");
            Assert.Contains("GuidPlantilla=3f6c2a1e-8b7d-4c59-9e21-5a0d4b7c1f10&ServicioId=9101&PortavehiculosCodigo=70011", pagina);
            Assert.Equal(50011, (int)entorno.Servidor.Checkings.Single()["Tarea"]);
            Assert.Equal(5001, entorno.Consultar<int>("SELECT IDCHECKING FROM TAREA WHERE CODIGO = 50011"));
        }

        // J27: the control document (its carrier without an address) is shown, printed as text to the paired printer
        // without holding the screen, and through the print manager.
        [Fact]
        public void DocumentoDeControlSeMuestraYSeImprimePorBluetoothYPorElGestorDeImpresion()
        {
            using var entorno = new Entorno(File.ReadAllText("semilla.json").Replace("\"Direccion\": \"Pol. Ind. La Isla, nave 12\",", ""));
            AbrirTareas(entorno, 1);

            string pantalla = entorno.Teclear("printer Zebra MZ320", "item listTareas 0", "tap imgbTareaCambioEstado", "menu MenuTareasDocControl");
            Assert.Contains("DOCUMENTO DE CONTROL: 1002", pantalla);
            Assert.Contains("Direccion: \\nPoblacion: Dos Hermanas", pantalla);
            Assert.Contains("Chasis/Matricula: WF0XXXTTGXKA54321", pantalla);

            Assert.DoesNotContain("bluetooth Zebra MZ320:", entorno.Teclear("tap btnImprimirTxt"));
            Entorno.Esperar(() => entorno.Teclear("wait 100").Contains("bluetooth Zebra MZ320:"));
            Assert.Contains("Nombre: Vehículos Califa S.L.", File.ReadAllText(Path.Combine(entorno.Carpeta, "Bluetooth", "Zebra_MZ320.txt")));

            entorno.Teclear("tap btnImprimir");
            string impresiones = Path.Combine(entorno.Carpeta, "Impresiones");
            string pdf() => Directory.Exists(impresiones) ? string.Concat(Directory.GetFiles(impresiones).Select(f => File.ReadAllText(f, System.Text.Encoding.Latin1))) : "";
            Entorno.Esperar(() => entorno.Teclear("wait 100") != null && pdf().Contains("%%EOF"));
            Assert.Contains("(Chasis/Matricula: WF0XXXTTGXKA54321)", pdf());
            Assert.Contains("(DOCUMENTO DE CONTROL: 1002)", pdf());
        }
    }
}
