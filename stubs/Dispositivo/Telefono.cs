// The phone: each start of the app is a new process, here a new AssemblyLoadContext that loads the app and the
// Android stand-in afresh, so the app's static state starts empty as after a real restart. The device folder and
// the device's switches (network, paired printers) outlive the process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

namespace Dispositivo
{
    public class Telefono
    {
        sealed class ContextoProceso : AssemblyLoadContext
        {
            static readonly string carpeta = Path.GetDirectoryName(typeof(Telefono).Assembly.Location);

            protected override Assembly Load(AssemblyName nombre)
            {
                string ruta = Path.Combine(carpeta, nombre.Name + ".dll");
                return File.Exists(ruta) ? LoadFromAssemblyPath(ruta) : null;
            }
        }

        readonly string carpetaDispositivo;
        readonly List<string> ajustes = new List<string>();
        object proceso;

        public Telefono(string carpetaDispositivo)
        {
            this.carpetaDispositivo = carpetaDispositivo;
        }

        /// <summary>The activity on screen (an Android.App.Activity of the running process), or null.</summary>
        public object ActividadActual => Llamar("get_ActividadActual");

        /// <summary>Starts a new process of the app (as a tap on its icon) and returns the screen.</summary>
        public string Arrancar()
        {
            var ensamblado = new ContextoProceso().LoadFromAssemblyPath(typeof(Telefono).Assembly.Location);
            proceso = Activator.CreateInstance(ensamblado.GetType("Dispositivo.Proceso"), carpetaDispositivo);
            foreach (string ajuste in ajustes)
                Llamar("Ejecutar", ajuste);
            return (string)Llamar("Arrancar");
        }

        /// <summary>Runs one command line and returns the screen.</summary>
        public string Ejecutar(string linea)
        {
            string orden = (linea ?? "").Trim().Split(' ')[0].ToLowerInvariant();
            if (orden == "network" || orden == "printer")
                ajustes.Add(linea);
            string pantalla = (string)Llamar("Ejecutar", linea);
            return orden == "restart" ? Arrancar() : pantalla;
        }

        public string Pantalla() => (string)Llamar("Pantalla");

        object Llamar(string metodo, params object[] argumentos)
        {
            try
            {
                return proceso.GetType().GetMethod(metodo).Invoke(proceso, argumentos);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
