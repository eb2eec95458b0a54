// Sustituto del servidor de aplicaciones Kactus: publica ServidorKactus en el puerto del primer argumento.
using System;
using System.Threading;

namespace KNmRanhoBD.AppServer
{
    class Program
    {
        static void Main(string[] args)
        {
            ServidorKactus.Abrir(int.Parse(args[0]));
            Console.WriteLine("Servidor de aplicaciones (sustituto) en net.tcp://localhost:" + args[0] + "/IKNmRanhoWCF");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
