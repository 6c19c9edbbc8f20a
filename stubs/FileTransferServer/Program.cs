// Stand-in for the product's file service (FileService): console host.
// Usage: FileTransferServer.exe [address] [data folder]
//   address     default http://127.0.0.1:8735/FileService/FileTransferService.svc (the program's app.config)
//   data folder default FileServiceData beside the program (files/ to serve, upload/ for what it receives); the build
//               copies there the sample files/ of this folder
// Ctrl+C stops it.
using System;
using System.IO;
using System.ServiceModel;
using System.Threading;

namespace FileService
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : FileTransferHost.DefaultAddress;
            string dataDir = Path.GetFullPath(args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FileServiceData"));
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            ServiceHost host = FileTransferHost.Start(address, dataDir);
            Console.WriteLine("File service stand-in listening on " + address + ", data in " + dataDir);
            stop.WaitOne();
            host.Close();
            return 0;
        }
    }
}
