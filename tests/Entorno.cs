using System;
using System.IO;
using System.Linq;
using System.Threading;
using Dispositivo;
using Servidor;
using Xunit;

// The app reads its server from the process's environment, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MelmeVel.Tests
{
    /// <summary>
    /// The backend on a free loopback port and a phone with a new device folder, the app pointed at that backend.
    /// </summary>
    sealed class Entorno : IDisposable
    {
        public readonly ServidorEmpresa Servidor;
        public readonly Telefono Telefono;
        public readonly string Carpeta = Path.Combine(Path.GetTempPath(), "melmevel-" + Guid.NewGuid().ToString("N"));

        /// <param name="semilla">The backend's seed as JSON text; null for stubs/Servidor/semilla.json.</param>
        public Entorno(string semilla = null)
        {
            Servidor = new ServidorEmpresa(semilla, Carpeta + ".s3", 0, Carpeta + ".sesiones.json");
            Environment.SetEnvironmentVariable("MELMEVEL_SERVIDOR", Servidor.UrlBase);
            Environment.SetEnvironmentVariable("AWS_ENDPOINT_URL_S3", Servidor.UrlBase.TrimEnd('/'));
            Telefono = new Telefono(Carpeta);
        }

        public string BaseDatos => Path.Combine(Carpeta, "Documents", "ZalsatecWap", "ZalsatecWap.db3");

        public T Consultar<T>(string sql)
        {
            using var conexion = new SQLite.SQLiteConnection(BaseDatos, SQLite.SQLiteOpenFlags.ReadOnly);
            return conexion.ExecuteScalar<T>(sql);
        }

        /// <summary>Types the lines on the phone; returns the last screen.</summary>
        public string Teclear(params string[] lineas) => lineas.Aggregate("", (_, linea) => Telefono.Ejecutar(linea));

        /// <summary>Starts the app and signs in the seed's first driver (the licence registration then refuses).</summary>
        public string IniciarSesion(string password = "clave1")
        {
            Telefono.Arrancar();
            return Teclear("type TxtEmpresa TRANSUR", "type TxtMovil 600111222", "type TxtPassword " + password, "tap BtnAceptar");
        }

        /// <summary>Signs in, starts again with the stored user and waits for the services from the backend.</summary>
        public string AbrirMenuPrincipal()
        {
            IniciarSesion();
            Telefono.Ejecutar("restart");
            Esperar(() => Consultar<int>("SELECT COUNT(*) FROM SERVICIO") == 3);
            return Telefono.Ejecutar("show");
        }

        /// <summary>Waits until the background work of the app makes the condition true.</summary>
        public static void Esperar(Func<bool> condicion, int milisegundos = 10000)
        {
            var limite = DateTime.UtcNow.AddMilliseconds(milisegundos);
            while (!condicion())
            {
                Assert.True(DateTime.UtcNow < limite, "the condition was not met in time");
                Thread.Sleep(50);
            }
        }

        public void Dispose() => Servidor.Dispose();
    }
}
