// Stand-in for the order/account service IWcfJalretix: console host.
// Usage: JalretixServer.exe [address] [data file] [event-album base address] [file-service data folder]
//   address: default http://127.0.0.1:8733/WcfJalretix/ (loopback only); data file: default JalretixData.xml beside the program;
//   event-album base address (the program's PartyPixBase setting): default http://127.0.0.1:8734 (loopback only);
//   file-service data folder, where the album photos go (the FileTransferServer's data folder; default ./FileServiceData).
// Ctrl+C stops it.
using System;
using System.IO;
using System.Threading;

namespace JalretixServer
{
    public static class Program
    {
        public const string DefaultAddress = "http://127.0.0.1:8733/WcfJalretix/";
        public const string DefaultPartyPixBase = "http://127.0.0.1:8734";

        public static int Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : DefaultAddress;
            string data = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "JalretixData.xml");
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            string partyPix = args.Length > 2 ? args[2] : DefaultPartyPixBase;
            string fileService = Path.GetFullPath(args.Length > 3 ? args[3] : "FileServiceData");
            using (JalretixHost host = new JalretixHost(address, data, partyPix, fileService))
            {
                host.Start();
                Console.WriteLine("IWcfJalretix stand-in listening on " + host.Address + ", event albums on " + partyPix + "/AppMobile/, album photos in " + fileService);
                stop.WaitOne();
            }
            return 0;
        }
    }
}
