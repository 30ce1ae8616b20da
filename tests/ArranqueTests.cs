using System;
using System.IO;
using Dispositivo;
using Xunit;

namespace MelmeVel.Tests
{
    public class ArranqueTests
    {
        // J1: the app starts, creates its database and shows the sign-in form when no user is stored.
        [Fact]
        public void ArrancaCreaLaBaseDeDatosYMuestraElFormularioDeAcceso()
        {
            string carpeta = Path.Combine(Path.GetTempPath(), "melmevel-" + Guid.NewGuid().ToString("N"));
            var telefono = new Telefono(carpeta);

            string pantalla = telefono.Arrancar();

            Assert.True(File.Exists(Path.Combine(carpeta, "Documents", "ZalsatecWap", "ZalsatecWap.db3")));
            foreach (string vista in new[] { "TxtEmpresa", "TxtMovil", "TxtPassword", "BtnAceptar" })
                Assert.Contains(vista, pantalla);
        }
    }
}
