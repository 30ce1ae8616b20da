// The phone's console: dotnet run --project stubs/Dispositivo -- <deviceFolder>
// Starts the app, then reads one command a line from standard input and prints the screen after each.
using System;

namespace Dispositivo
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var carpeta = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("DISPOSITIVO_CARPETA") ?? "dispositivo";
            var telefono = new Telefono(carpeta);
            Console.Write(telefono.Arrancar());
            string linea;
            while ((linea = Console.ReadLine()) != null)
            {
                if (linea.Trim().Length == 0) continue;
                Console.WriteLine("> " + linea.Trim());
                Console.Write(telefono.Ejecutar(linea));
                if (linea.Trim().Equals("quit", StringComparison.OrdinalIgnoreCase)) break;
            }
            return 0;
        }
    }
}
