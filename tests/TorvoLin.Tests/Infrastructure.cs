using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using IxtaVo.SolviMex;
using JalretixServer;
using Xunit;

// One stand-in, one data folder (an environment variable) and WinForms TreeViews, which Mono's WinForms does not take from
// several threads at once: the tests run one after the other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace System.Runtime.CompilerServices
{
    /// <summary>The compiler's module-initializer attribute, which .NET Framework does not define.</summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace TorvoLin.Tests
{
    internal static class ContestoWinForms
    {
        /// <summary>
        /// The program's price lists are WinForms TreeViews, and under Mono the first control made on a thread installs a
        /// WindowsFormsSynchronizationContext there. Mono's HTTP client, under WCF's synchronous calls, posts the rest of a
        /// request that does not complete at once (a new connection on a loaded machine) to the current context: on a test
        /// thread, which pumps no messages while it waits for the answer, the request is never sent and the call waits for
        /// the binding's send timeout. The test threads keep the context they have.
        /// </summary>
        [ModuleInitializer]
        internal static void NonInstallare()
        {
            WindowsFormsSynchronizationContext.AutoInstall = false;
        }
    }

    /// <summary>
    /// A fresh data folder for the program (ZentazoPath: the user's application-data folder, XDG_CONFIG_HOME under Mono).
    /// </summary>
    public sealed class CartellaDati : IDisposable
    {
        private readonly string radice = Path.Combine(Path.GetTempPath(), "TorvoLinTests_" + Guid.NewGuid().ToString("N"));
        private readonly string precedente = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public CartellaDati()
        {
            Directory.CreateDirectory(radice);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", radice);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", precedente);
            try { Directory.Delete(radice, true); } catch (IOException) { }
        }
    }

    /// <summary>
    /// Starts the JalretixServer stand-in, with its shipped data, at the address of the App.config endpoint and its event-album
    /// commands at the PartyPixBase setting, its album photos in a file-service data folder of its own, and stops it after the
    /// collection.
    /// </summary>
    public sealed class JalretixFixture : IDisposable
    {
        public const string Endpoint = "WSHttpBinding_IWcfJalretix";

        public JalretixFixture()
        {
            MonoPresentationCore.Ensure();
            Host = new JalretixHost(EndpointAddress(Endpoint), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "JalretixData.xml"),
                ConfigurationManager.AppSettings["PartyPixBase"], CartellaFileService);
            Host.Start();
            // Mono's WCF finds the contract an endpoint names by scanning the types of each loaded assembly; a scan that meets
            // WPF types (the program, the libraries with views) fails, and that assembly is left out of later scans. Once the
            // contract is found it is remembered: find it here, before the tests' first call.
            for (int i = 0; i < 20; i++)
            {
                try
                {
                    new WcfJalretixClient(Endpoint).Abort();
                    break;
                }
                catch (ReflectionTypeLoadException)
                {
                }
            }
        }

        public JalretixHost Host { get; private set; }

        /// <summary>The address App.config gives the endpoint of that name.</summary>
        public static string EndpointAddress(string name)
        {
            ClientSection client = (ClientSection)ConfigurationManager.GetSection("system.serviceModel/client");
            return client.Endpoints.Cast<ChannelEndpointElement>().Single(e => e.Name == name).Address.ToString();
        }

        /// <summary>The data folder that the file service stand-in shares with it.</summary>
        public string CartellaFileService { get; } = Path.Combine(Path.GetTempPath(), "TorvoLinFileService_" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Host.Dispose();
            try { Directory.Delete(CartellaFileService, true); } catch (IOException) { }
        }
    }

    [CollectionDefinition("Jalretix")]
    public class JalretixCollection : ICollectionFixture<JalretixFixture>
    {
    }

    public static class Attesa
    {
        /// <summary>Starts an operation that reports through an event and waits (without blocking the test thread) for its arguments.</summary>
        public static async Task<T> Evento<T>(Action<EventHandler<T>> avvia) where T : EventArgs
        {
            TaskCompletionSource<T> tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            avvia((s, e) => tcs.TrySetResult(e));
            Task fine = await Task.WhenAny(tcs.Task, Task.Delay(TimeSpan.FromSeconds(60)));
            Assert.True(fine == tcs.Task, "No completion within 60 s");
            return tcs.Task.Result;
        }
    }

    /// <summary>
    /// The file-service stand-in at the App.config address, started and taken down around a test. Under Mono a WCF reply keeps
    /// its connection until its client is collected, and the program's calls leave their clients open (FileTransfer.Utility's
    /// version checks): the client gets more than the two connections a host allowed by default, and the clients are
    /// collected before the host is taken down, or the next host's first request waits on them until its timeout.
    /// </summary>
    public static class ServizioFile
    {
        public const string Endpoint = "BasicHttpBinding_IFileTransferServiceStreamed05";

        public static ServiceHost Avvia(string cartella)
        {
            ServicePointManager.DefaultConnectionLimit = 100;
            return FileService.FileTransferHost.Start(JalretixFixture.EndpointAddress(Endpoint), cartella);
        }

        public static void Ferma(ServiceHost host)
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            host.Abort();
        }
    }
}
