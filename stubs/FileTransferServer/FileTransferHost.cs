// Stand-in for the product's file service (FileService): the WCF host, basicHttpBinding streamed,
// on a 127.0.0.1 address only.
using System;
using System.ServiceModel;

namespace FileService
{
    public static class FileTransferHost
    {
        public const string DefaultAddress = "http://127.0.0.1:8735/FileService/FileTransferService.svc";

        public static BasicHttpBinding CreateBinding()
        {
            BasicHttpBinding binding = new BasicHttpBinding();
            binding.TransferMode = TransferMode.Streamed;
            binding.MaxReceivedMessageSize = int.MaxValue;
            binding.MaxBufferSize = 65536;
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            binding.SendTimeout = TimeSpan.FromMinutes(10);
            binding.ReceiveTimeout = TimeSpan.FromMinutes(10);
            // Exact: listen on the host named in the address, not on every interface.
            binding.HostNameComparisonMode = HostNameComparisonMode.Exact;
            return binding;
        }

        /// <summary>
        /// Opens the service on the address, which must name 127.0.0.1; the data folder holds the
        /// files served and those received.
        /// </summary>
        public static ServiceHost Start(string address, string dataDir)
        {
            Uri uri = new Uri(address);
            if (uri.Host != "127.0.0.1")
                throw new ArgumentException("The stand-in listens on 127.0.0.1 only: " + address);
            ServiceHost host = new ServiceHost(new FileTransferService(dataDir));
            host.AddServiceEndpoint(typeof(IFileTransferService), CreateBinding(), uri);
            host.Open();
            return host;
        }
    }
}
