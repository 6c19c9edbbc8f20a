// Stand-in for the order/account service IWcfJalretix: hosts JalretixService over basicHttpBinding, on a loopback address only,
// and, given its base address, the event-album web commands (PartyPixServer) on the same data. Given the file service's data
// folder (the FileTransferServer stand-in's), it puts the album photos of its data there (files/, served by name: copies of the
// pictures in album/ beside the data file) and keeps there those sent to an album.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;

namespace JalretixServer
{
    public class JalretixHost : IDisposable
    {
        private ServiceHost host;
        private PartyPixServer partyPix;

        public JalretixHost(string address, string dataFile, string partyPixBase = null, string fileServiceData = null)
        {
            Address = new Uri(address);
            if (!IPAddress.IsLoopback(IPAddress.Parse(Address.Host)))
                throw new ArgumentException("The stand-in listens on 127.0.0.1 only: " + address);
            Store = JalretixStore.Load(dataFile);
            string cartellaFoto = null;
            if (fileServiceData != null)
            {
                cartellaFoto = Path.Combine(fileServiceData, "files");
                Directory.CreateDirectory(cartellaFoto);
                string album = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(dataFile)), "album");
                foreach (string nome in Store.Eventi.SelectMany(e => e.Foto).Select(f => f.NomeFoto))
                {
                    if (File.Exists(Path.Combine(album, nome)) && !File.Exists(Path.Combine(cartellaFoto, nome)))
                        File.Copy(Path.Combine(album, nome), Path.Combine(cartellaFoto, nome));
                }
            }
            if (partyPixBase != null)
                partyPix = new PartyPixServer(partyPixBase, Store, cartellaFoto);
        }

        public Uri Address { get; private set; }

        public JalretixStore Store { get; private set; }

        public void Start()
        {
            BasicHttpBinding binding = new BasicHttpBinding
            {
                MaxReceivedMessageSize = 16 * 1024 * 1024,
                MaxBufferSize = 16 * 1024 * 1024,
            };
            binding.ReaderQuotas.MaxArrayLength = 16 * 1024 * 1024;
            binding.ReaderQuotas.MaxStringContentLength = 16 * 1024 * 1024;
            host = new ServiceHost(new JalretixService(Store), Address);
            host.AddServiceEndpoint(typeof(IJalretixService), binding, "");
            host.Open();
            if (partyPix != null)
                partyPix.Start();
        }

        public void Dispose()
        {
            if (partyPix != null)
                partyPix.Dispose();
            partyPix = null;
            if (host == null)
                return;
            try
            {
                host.Close();
            }
            catch
            {
                host.Abort();
            }
            host = null;
        }
    }
}
