// Stand-in for the company's backend: start command.
// dotnet run --project stubs/Servidor -- [--puerto N] [--semilla file] [--buzon dir] [--sesiones file]
// Prints the UrlBase line first, then one log line per call; stops on stdin EOF or SIGTERM/SIGINT.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Servidor
{
    static class Program
    {
        static int Main(string[] args)
        {
            string semilla = null, buzon = null, sesiones = null;
            int puerto = 0;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--puerto": puerto = int.Parse(args[i + 1]); break;
                    case "--semilla": semilla = args[i + 1]; break;
                    case "--buzon": buzon = args[i + 1]; break;
                    case "--sesiones": sesiones = args[i + 1]; break;
                    default: Console.Error.WriteLine("uso: Servidor [--puerto N] [--semilla fichero] [--buzon carpeta] [--sesiones fichero]"); return 2;
                }
            }
            using var fin = new ManualResetEventSlim();
            using var servidor = new ServidorEmpresa(semilla, buzon, puerto, sesiones);
            Console.WriteLine(servidor.UrlBase);
            Console.Out.Flush();
            using var term = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; fin.Set(); });
            using var intr = PosixSignalRegistration.Create(PosixSignal.SIGINT, c => { c.Cancel = true; fin.Set(); });
            new Thread(() => { while (Console.In.ReadLine() != null) { } fin.Set(); }) { IsBackground = true }.Start();
            fin.Wait();
            return 0;
        }
    }
}
