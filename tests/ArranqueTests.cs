/*
 * Checks the app's start-up, sign-in, resume, tester mode and push handling end to end. Each test
 * builds an Entorno, which starts the backend on a free loopback port, points the app at it
 * through environment variables and gives the phone a new folder. The test then drives the phone
 * with typed command lines and checks the screen text, the app's SQLite file and the backend's
 * call log or recorded state. Because the server address lives in the process environment, the
 * tests rely on the assembly-wide setting that runs them one at a time.
 */
using System;
using System.IO;
using System.Linq;
using Servidor;
using Xunit;

namespace MelmeVel.Tests
{
    /// <summary>J1-J6: start, sign in, resume, tester mode and push.</summary>
    public class ArranqueTests
    {
        // J1: database, version notice, company state, then the sign-in form.
        [Fact]
        public void ArrancaCreaLaBaseDeDatosAvisaDeLaVersionYMuestraElFormularioDeAcceso()
        {
            using var entorno = new Entorno();

            string pantalla = entorno.Telefono.Arrancar();

            Assert.True(File.Exists(entorno.BaseDatos));
            Assert.Contains("Existe nueva versión", pantalla);
            foreach (string vista in new[] { "TxtEmpresa", "TxtMovil", "TxtPassword", "BtnAceptar" })
                Assert.Contains(vista, pantalla);
            // Registro holds one timestamped line per call in the form "METHOD path -> code note",
            // so a substring of the route is enough to show that the company state was asked for
            // during start.
            Assert.Contains(entorno.Servidor.Registro, l => l.Contains("api/wap/estadoempresa"));
        }

        [Fact]
        public void EmpresaBloqueadaMuestraSuMensajeYCierraLaAplicacion()
        {
            using var entorno = new Entorno();
            entorno.Servidor.BloquearEmpresa("Empresa bloqueada por impago");

            string pantalla = entorno.Telefono.Arrancar();

            Assert.Contains("Empresa bloqueada por impago", pantalla);
            // A null current activity means no screen is left open, which is how the test sees
            // that the app has closed.
            Assert.Null(entorno.Telefono.ActividadActual);
        }

        // J2: a wrong password is refused; the right one stores the user, token and parameters, and the licence
        // registration then refuses.
        [Fact]
        public void IniciarSesionGuardaElUsuarioYElRegistroDeLicenciaLoRechaza()
        {
            using var entorno = new Entorno();

            Assert.Contains("Por favor, verifique los Datos", entorno.IniciarSesion("mala"));
            // Only the password is retyped after "button OK" dismisses the error, so this step
            // relies on the company and phone fields keeping their earlier text.
            string pantalla = entorno.Teclear("button OK", "type TxtPassword clave1", "tap BtnAceptar");

            Assert.Contains("Registro aplicación incorrecto", pantalla);
            Assert.Contains("TxtEmpresa", pantalla);
            // Single fails unless the backend holds exactly one token for 25, so the refused
            // attempt must not have left a second session.
            Assert.Equal(entorno.Servidor.Tokens(25).Single(), entorno.Consultar<string>("SELECT Token FROM UsuarioWeb"));
            // The database file is read as raw text, so the password must not appear in plain text
            // anywhere in it.
            Assert.DoesNotContain("clave1", File.ReadAllText(entorno.BaseDatos));
            Assert.True(entorno.Consultar<int>("SELECT COUNT(*) FROM ParametrosWap") > 0);
        }

        // J3 and J5: with a stored user the app resumes on MenuPrincipal and registers its push token.
        [Fact]
        public void ConUsuarioGuardadoArrancaEnElMenuYRegistraElTokenPush()
        {
            using var entorno = new Entorno();
            entorno.IniciarSesion();

            string pantalla = entorno.Teclear("restart");

            Assert.Contains("== MenuPrincipal", pantalla);
            // The push token is registered in the background, so Esperar polls every 50 ms for up
            // to 10 s instead of asserting at once.
            Entorno.Esperar(() => entorno.Servidor.TokensFcm.ContainsKey(25));
            Assert.Equal(entorno.Servidor.TokensFcm[25], entorno.Consultar<string>("SELECT ValorCadena FROM ParametrosAplicacion WHERE idParametro = 3"));
            // The same push token must match in three places: the backend, parameter 3 of the app
            // and the file in the device's firebase folder.
            Assert.Equal(File.ReadAllText(Path.Combine(entorno.Carpeta, "firebase", "token")), entorno.Servidor.TokensFcm[25]);
        }

        // J3 after the backend starts again: it keeps its sessions in a file, so the stored user's calls still pass.
        [Fact]
        public void UnNuevoArranqueDelBackendConservaLaSesion()
        {
            using var entorno = new Entorno();
            entorno.IniciarSesion();
            entorno.Servidor.Dispose();

            // Reusing the same S3 folder and sessions file lets this instance accept the token the
            // first one issued; port 0 picks a new free port.
            using var otro = new ServidorEmpresa(null, entorno.Carpeta + ".s3", 0, entorno.Carpeta + ".sesiones.json");
            // The app reads its server from the environment, so the variable must point to the new
            // port before the restart.
            Environment.SetEnvironmentVariable("MELMEVEL_SERVIDOR", otro.UrlBase);
            entorno.Teclear("restart");

            Entorno.Esperar(() => otro.Registro.Any(l => l.Contains("/api/wap/serviciostransportista -> 200")));
        }

        [Fact]
        public void SinRedYSinRegistroPreviodiceQueHaceFaltaValidarseYCierra()
        {
            using var entorno = new Entorno();
            entorno.IniciarSesion();

            string pantalla = entorno.Teclear("network off", "restart");

            Assert.Contains("Para trabajar sin Internet es necesario haberse validado con anterioridad", pantalla);
            Assert.Null(entorno.Telefono.ActividadActual);
        }

        // J4: the hidden field switches tester mode on and off.
        [Fact]
        public void ModoTesterSeActivaYDesactivaDesdeElMenuOculto()
        {
            using var entorno = new Entorno();
            entorno.IniciarSesion();

            // The hidden codes are typed in mixed case ("testeron", "TESTEROFF"), so they are
            // matched without regard to case; parameter 6 holds the flag.
            entorno.Teclear("longtap ImgZalsatec", "type TxtMenuOculto testeron", "tap BtnAceptar");
            Assert.Equal(1, entorno.Consultar<int>("SELECT ValorBooleano FROM ParametrosAplicacion WHERE idParametro = 6"));
            entorno.Teclear("type TxtMenuOculto TESTEROFF", "tap BtnAceptar");
            Assert.Equal(0, entorno.Consultar<int>("SELECT ValorBooleano FROM ParametrosAplicacion WHERE idParametro = 6"));

            entorno.Teclear("type TxtMenuOculto TESTERON", "tap BtnAceptar");
            Assert.Contains("MODO TESTER", entorno.Teclear("restart"));
        }

        // J6: a push shows its notification (not the silent "203" nor a data-only one), refreshes the services, and opens
        // MenuPrincipal.
        [Fact]
        public void UnPushMuestraSuNotificacionYRefrescaLosServicios()
        {
            using var entorno = new Entorno();
            entorno.IniciarSesion();
            entorno.Teclear("restart");
            int descargas() => entorno.Servidor.Registro.Count(l => l.Contains("api/wap/serviciostransportista"));
            Entorno.Esperar(() => descargas() > 0);
            // The restart has already downloaded the services, so later counts are measured from
            // this baseline.
            int antes = descargas();

            Assert.DoesNotContain("notificación:", entorno.Teclear("push Aviso|203"));
            Assert.DoesNotContain("notificación:", entorno.Teclear("push"));
            Assert.Contains("notificación: Aviso | Nuevo servicio", entorno.Teclear("push Aviso|Nuevo servicio"));
            // Three pushes were sent, so each one, including the silent "203" and the data-only
            // push, must trigger its own download for the count to rise by three.
            Entorno.Esperar(() => descargas() >= antes + 3);
            Assert.Contains("== MenuPrincipal", entorno.Teclear("notification"));
        }
    }
}
