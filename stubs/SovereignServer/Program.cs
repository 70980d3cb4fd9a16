// Stand-in for the Sovereign chat server: see SovServer.
using System;
using System.Threading;

namespace SovereignServer
{
    class Program
    {
        /// <summary>
        /// Serves on 127.0.0.1 until stopped. Each argument name:password is a Genesis account.
        /// </summary>
        static void Main(string[] args)
        {
            new SovServer(args).Start();
            Console.WriteLine("Sovereign stub server listening on 127.0.0.1:" + SovServer.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
