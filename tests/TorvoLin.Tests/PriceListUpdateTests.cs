using System;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using CalroBex;
using CommonData;
using FileTransfer.Download;
using TorvoLin.Manager;
using Xunit;

namespace TorvoLin.Tests
{
    /// <summary>
    /// The price-list update as ListinoManager.AggiornaListino runs it, against the file service stand-in at the App.config
    /// endpoint: the server's version against the loaded list's Versione node (IsUpdateNeed), the list fetched as file -100
    /// on the program's Downloader, and the file its completion names loaded (CaricaListino). Those two methods store into
    /// App and show its windows (WPF only): their steps are taken here one after the other.
    /// </summary>
    public class PriceListUpdateTests : IDisposable
    {
        private readonly CartellaDati dati = new CartellaDati();
        private readonly string cartellaServer = Path.Combine(Path.GetTempPath(), "TorvoLinFileServer_" + Guid.NewGuid().ToString("N"));
        private readonly ServiceHost server;

        public PriceListUpdateTests()
        {
            MonoPresentationCore.Ensure();
            server = ServizioFile.Avvia(cartellaServer);
            Directory.CreateDirectory(ZentazoPath.ZentazoFolderBase);
        }

        public void Dispose()
        {
            ServizioFile.Ferma(server);
            dati.Dispose();
            try { Directory.Delete(cartellaServer, true); } catch (IOException) { }
        }

        private static string Listino(int versione, string prezzo)
        {
            return @"<?xml version=""1.0"" encoding=""utf-8""?>
<listino>
<Root Type=""Folder"" Visible=""true"" Name=""Root"">
<Versione Type=""ValueInt"" Visible=""true"" Name=""Versione"">
<Value>" + versione + @"</Value>
</Versione>
<Fotolibri Type=""Folder"" Visible=""true"" Name=""Fotolibri"">
<Fotolibro20x30 Type=""ValueFormatoInfo"" Visible=""true"" Name=""Fotolibro 20x30"">
<Nome>Fotolibro 20x30</Nome>
<Formato>2369</Formato>
<Prezzo>" + prezzo + @"</Prezzo>
</Fotolibro20x30>
</Fotolibri>
</Root>
</listino>";
        }

        [Fact]
        public void ANewerPriceListOnTheServerIsFetchedAndLoaded()
        {
            File.WriteAllText(ZentazoPath.ListinoPath, Listino(12, "29.9"));
            File.WriteAllText(Path.Combine(cartellaServer, "files", "listino.xml"), Listino(13, "24.9"));
            ListinoManager listino = new ListinoManager();
            Assert.True(listino.LoadFromXML(ZentazoPath.ListinoPath, new string[] { "listino" }));

            // IsUpdateNeed: a lower local version asks for the server's list.
            int locale = ((NodoValueInt)listino.GetListaNodi("Versione")[0]).Valore;
            Assert.Equal(12, locale);
            Assert.True(locale < FileTransfer.Utility.GetListinoVersion());

            // App makes its Downloader on the UI thread; here with no synchronization context: events come on its worker.
            SynchronizationContext contesto = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            Downloader download = new Downloader(true);
            SynchronizationContext.SetSynchronizationContext(contesto);
            DownloadFileCompleteEventArgs fine = null;
            // Waited for on this thread: the list (a WinForms TreeView) is loaded again on the thread that made it.
            using (ManualResetEventSlim scaricato = new ManualResetEventSlim())
            {
                download.DownloadComplete += (s, e) => { fine = e; scaricato.Set(); };
                download.Add(new FileDownloadInfo { IDFile = -100, NomeFile = "listino.xml", TipoFile = SyncFileType.Listino, User = "mario.rossi@example.com", PasswordCrypt = "x" });
                Assert.True(scaricato.Wait(TimeSpan.FromMinutes(1)), "No completion within 1 min");
            }

            // Download_DownloadComplete: its file (-100), with a name, is loaded in place of the old list.
            Assert.Equal(-100, fine.DownloadedFile.IDFile);
            Assert.Equal(ZentazoPath.ListinoPath, fine.DownloadedFile.NomeFile);
            Assert.True(listino.LoadFromXML(fine.DownloadedFile.NomeFile, new string[] { "listino" }));
            Assert.Equal(13, ((NodoValueInt)listino.GetListaNodi("Versione").Single()).Valore);
            Assert.Equal(24.9f, listino.GetNodoByFormato(2369).Prezzo);
        }
    }
}
