// Stand-in for the BRT pickup-point (PUDO) REST service used by BRTPudoSelect: console host.
// Usage: BRTPudoServer.exe [port]   (listens on http://127.0.0.1:<port>/, default 8765; Ctrl+C stops it)
using System;
using System.Threading;

namespace BRTPudoServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8765;
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            using (var server = new PudoServer(port))
            {
                server.Start();
                Console.WriteLine("BRT PUDO stand-in listening on " + server.BaseAddress);
                stop.WaitOne();
            }
            return 0;
        }
    }
}
