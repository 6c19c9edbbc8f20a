using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.ServiceModel.Configuration;
using System.Threading.Tasks;
using IxtaVo.SolviMex;
using JalretixServer;
using Xunit;

// The tests share one stand-in and its state; the no-endpoint tests need it stopped: one collection at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IxtaVo.Tests
{
    /// <summary>
    /// Starts the JalretixServer stand-in at the address of the App.config endpoint "WSHttpBinding_IWcfJalretix" and stops it after the
    /// collection. The other endpoint of App.config has nothing listening, so each call may go through the factory's retry.
    /// </summary>
    public class JalretixFixture : IDisposable
    {
        public const string LiveEndpoint = "WSHttpBinding_IWcfJalretix";
        public const string DeadEndpoint = "WSHttpBinding_IWcfJalretix2";

        public JalretixFixture()
        {
            MonoPresentationCore.Ensure();
            Host = new JalretixHost(EndpointAddress(LiveEndpoint), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "JalretixData.xml"));
            Host.Start();
        }

        public JalretixHost Host { get; private set; }

        public JalretixStore Store { get { return Host.Store; } }

        public static string EndpointAddress(string name)
        {
            ClientSection client = (ClientSection)ConfigurationManager.GetSection("system.serviceModel/client");
            return client.Endpoints.Cast<ChannelEndpointElement>().Single(e => e.Name == name).Address.ToString();
        }

        public void Dispose()
        {
            Host.Dispose();
        }
    }

    [CollectionDefinition("Jalretix")]
    public class JalretixCollection : ICollectionFixture<JalretixFixture>
    {
    }

    /// <summary>The users of the stand-in's data, with their passwords as the program sends them (encrypted, UtenteManager.DoLogin).</summary>
    public static class Utenti
    {
        public static DatiUtente Mario()
        {
            return new DatiUtente { IDUtente = 92, User = "mario.rossi@example.com", Password = "S9U8oCBuI8z4XTgHsqcS1w==", EmailGoogle = "", NominativoGoogle = "" };
        }

        public static DatiUtente Anna()
        {
            return new DatiUtente { IDUtente = 93, User = "anna.bianchi@example.com", Password = "uUUtH9AO5/E=", EmailGoogle = "", NominativoGoogle = "" };
        }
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

        public static async Task Condizione(Func<bool> condizione)
        {
            for (int i = 0; i < 600 && !condizione(); i++)
                await Task.Delay(100);
            Assert.True(condizione(), "Condition not met within 60 s");
        }
    }
}
