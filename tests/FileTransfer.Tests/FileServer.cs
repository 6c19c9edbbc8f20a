using System;
using System.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.Threading;
using Xunit;

namespace FileTransfer.Tests
{
    /// <summary>
    /// The tests share one address (the App.config endpoint), so they run one at a time.
    /// </summary>
    [CollectionDefinition("FileService", DisableParallelization = true)]
    public class FileServiceCollection
    {
    }

    /// <summary>
    /// A fresh file service stand-in on the App.config endpoint, with its own data folder, and a
    /// fresh program base folder (ZentazoPath, under XDG_CONFIG_HOME on Mono).
    /// </summary>
    public sealed class FileServer : IDisposable
    {
        public const string Endpoint = "BasicHttpBinding_IFileTransferServiceStreamed05";

        private readonly string root;
        private readonly ServiceHost host;

        public string FilesDir { get; private set; }
        public string UploadDir { get; private set; }
        public string Work { get; private set; }

        static FileServer()
        {
            MonoPresentationCore.Ensure();
        }

        public FileServer()
        {
            root = Path.Combine(Path.GetTempPath(), "filetransfer-tests-" + Guid.NewGuid().ToString("N"));
            string dataDir = Path.Combine(root, "server");
            Work = Path.Combine(root, "work");
            Directory.CreateDirectory(Work);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(root, "home"));

            var client = (ClientSection)ConfigurationManager.GetSection("system.serviceModel/client");
            var endpoint = client.Endpoints.Cast<ChannelEndpointElement>().First(e => e.Name == Endpoint);
            host = FileService.FileTransferHost.Start(endpoint.Address.ToString(), dataDir);
            FilesDir = Path.Combine(dataDir, "files");
            UploadDir = Path.Combine(dataDir, "upload");
        }

        /// <summary>Files the server received (its index aside).</summary>
        public string[] Received()
        {
            return Directory.GetFiles(UploadDir).Where(f => Path.GetFileName(f) != "index.txt").OrderBy(f => f).ToArray();
        }

        public string Jpeg(string name, int width, int height, Color color)
        {
            string path = Path.Combine(Work, name);
            using (var bmp = new Bitmap(width, height))
            {
                using (var g = Graphics.FromImage(bmp))
                {
                    g.Clear(color);
                    g.FillRectangle(Brushes.White, 0, 0, width / 4, height / 4);
                }
                bmp.Save(path, ImageFormat.Jpeg);
            }
            return path;
        }

        public static void Wait(ManualResetEventSlim evento)
        {
            Assert.True(evento.Wait(TimeSpan.FromSeconds(60)), "timed out");
        }

        /// <summary>Takes the service down; the data folders stay until Dispose.</summary>
        public void Stop()
        {
            host.Abort();
        }

        public void Dispose()
        {
            if (host.State != CommunicationState.Closed)
                host.Close();
            try { Directory.Delete(root, true); } catch (IOException) { }
        }
    }
}
