using System;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;
using FileTransfer.Download;
using IxtaVo.SolviMex;
using TorvoLin.Manager;
using Xunit;

namespace TorvoLin.Tests
{
    /// <summary>
    /// Event albums: the web commands and upload ucpartypix makes (PartyPixManager, JsonCommand) at the PartyPixBase setting,
    /// in the order the screen makes them. The screen and PartyPixModel are WPF only: the albums and their photos are asked
    /// here with the requests PartyPixModel makes.
    /// </summary>
    [Collection("Jalretix")]
    public class EventAlbumTests : IDisposable
    {
        /// <summary>
        /// Created with each test instance, before the constructor body runs. It points the
        /// program's data folder at a fresh directory until Dispose restores the previous setting.
        /// </summary>
        private readonly CartellaDati dati = new CartellaDati();
        private readonly JalretixFixture server;
        /// <summary>
        /// Stays null unless a test starts the file service. Assigning it to a field lets Dispose
        /// stop the service even after a failed assertion.
        /// </summary>
        private ServiceHost fileService;

        public EventAlbumTests(JalretixFixture server)
        {
            this.server = server;
        }

        public void Dispose()
        {
            // Taken down once the test's own references to the program's clients are gone.
            if (fileService != null)
                ServizioFile.Ferma(fileService);
            // Restores the environment variable and removes the folder last, after the file
            // service is down.
            dati.Dispose();
        }

        private static Task<JsonResponseEventArgs> Comando(string url)
        {
            // Turns the command's completion callback into an awaitable task. Attesa.Evento fails
            // the test if no answer arrives within 60 s.
            return Attesa.Evento<JsonResponseEventArgs>(fine => new JsonCommand().InvokeCommand(url, fine));
        }

        [Fact]
        public async Task APhotoSentWithTheEventCodeJoinsTheOwnersPartyPixAlbum()
        {
            UtenteManager utente = new UtenteManager();
            utente.DoLogin("mario.rossi@example.com", "pw-mario", false, false, "", "");
            // The user data sent with the listing calls come from the logged-in manager, with the
            // password in its crypt form.
            DatiUtente datiUtente = new DatiUtente { IDUtente = utente.GetIDUtente(), User = utente.GetUser(), Password = utente.GetPasswordCrypt(), EmailGoogle = "", NominativoGoogle = "" };
            // The unique name lets the final list check find exactly this upload.
            string foto = Path.Combine(Path.GetTempPath(), "festa_" + Guid.NewGuid().ToString("N") + ".jpg");
            File.WriteAllBytes(foto, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });

            // The screen lists the user's PartyPix albums only.
            string errore;
            DatiEvento album = Assert.Single(IxtaVo.WcfJalretixFactory.GetWcfJalretixService(true, out errore).GetListaEventi(datiUtente.IDUtente, datiUtente, true));

            // The code is upper-cased before validation. The event code in the answer is then used
            // to open the upload session.
            JsonResponseEventArgs codice = await Comando(PartyPixManager.CreateQueryString(PartyPixManager.RequestCommand.CodeValidation, PartyPixManager.CodiceAuth, "comp-2026".ToUpper()));
            JsonResponseEventArgs invio = await Comando(PartyPixManager.CreateQueryString(PartyPixManager.RequestCommand.StartUpload, PartyPixManager.CodiceAuth, codice.Response.CodiceEvento));
            // The upload and the EndUpload check read this static response, so it must be set from
            // StartUpload before they run.
            PartyPixManager.JsonResponse = invio.Response;
            // The upload URL carries the session's ParamUpload as IDSSID. The first handler does
            // nothing; the second completes the wait.
            UploadFileCompletedEventArgs caricata = await Attesa.Evento<UploadFileCompletedEventArgs>(fine => PartyPixManager.UploadFile(
                PartyPixManager.httpBase + "/AppMobile/MultiFoto.aspx?auth=" + PartyPixManager.CodiceAuth + "&IDSSID=" + invio.Response.ParamUpload + "&PROG=0",
                foto, (s, e) => { }, (s, e) => fine(s, e)));
            Assert.True(PartyPixManager.CanInvokeJsonCommand(PartyPixManager.RequestCommand.EndUpload));
            // Closing the session repeats the event code and appends the same ParamUpload.
            JsonResponseEventArgs chiusura = await Comando(PartyPixManager.CreateQueryString(PartyPixManager.RequestCommand.EndUpload, PartyPixManager.CodiceAuth,
                codice.Response.CodiceEvento) + "&ParamUpload=" + invio.Response.ParamUpload);
            // Set from the closing answer so the StartUpload check below sees the ended session.
            PartyPixManager.JsonResponse = chiusura.Response;
            // Asks for the photos of the album found by the listing above.
            GetListaIDFotoCompletedEventArgs lista = await Attesa.Evento<GetListaIDFotoCompletedEventArgs>(fine => IxtaVo.Utility.GetListaFotoAsync(datiUtente, fine, album.IDAlbum));
            File.Delete(foto);

            Assert.Equal("COMP-2026", album.CodiceEvento);
            Assert.Equal("Compleanno", codice.Response.DescEvento);
            // The upload's result bytes must be UTF-8 text of a positive integer. int.Parse throws
            // on anything else, failing the test.
            Assert.True(int.Parse(Encoding.UTF8.GetString(caricata.Result)) > 0);
            Assert.Equal("Mario Rossi", chiusura.Response.NomeOrganizzatore);
            // The upload session is closed: a new one may start.
            Assert.True(PartyPixManager.CanInvokeJsonCommand(PartyPixManager.RequestCommand.StartUpload));
            Assert.Contains(lista.Result, f => f.NomeFoto == Path.GetFileName(foto));
        }

        /// <summary>
        /// The album's photos, the shipped one and one sent to it, fetched from the file service stand-in (sharing the order
        /// service's folder) as ucpartypix asks for them: by name and id, into the folder the user chose.
        /// </summary>
        [Fact]
        public async Task TheAlbumsPhotosAreDownloadedIntoTheChosenFolder()
        {
            UtenteManager utente = new UtenteManager();
            utente.DoLogin("mario.rossi@example.com", "pw-mario", false, false, "", "");
            DatiUtente datiUtente = new DatiUtente { IDUtente = utente.GetIDUtente(), User = utente.GetUser(), Password = utente.GetPasswordCrypt(), EmailGoogle = "", NominativoGoogle = "" };
            byte[] inviata = { 0xFF, 0xD8, 0xFF, 0xD9 };
            string foto = Path.Combine(Path.GetTempPath(), "brindisi_" + Guid.NewGuid().ToString("N") + ".jpg");
            File.WriteAllBytes(foto, inviata);
            // The session here is opened with the event code directly, with no code validation and
            // no JsonResponse update.
            JsonResponseEventArgs invio = await Comando(PartyPixManager.CreateQueryString(PartyPixManager.RequestCommand.StartUpload, PartyPixManager.CodiceAuth, "COMP-2026"));
            await Attesa.Evento<UploadFileCompletedEventArgs>(fine => PartyPixManager.UploadFile(
                PartyPixManager.httpBase + "/AppMobile/MultiFoto.aspx?auth=" + PartyPixManager.CodiceAuth + "&IDSSID=" + invio.Response.ParamUpload + "&PROG=0",
                foto, (s, e) => { }, (s, e) => fine(s, e)));
            await Comando(PartyPixManager.CreateQueryString(PartyPixManager.RequestCommand.EndUpload, PartyPixManager.CodiceAuth, "COMP-2026") + "&ParamUpload=" + invio.Response.ParamUpload);
            File.Delete(foto);
            // The album is asked for by a fixed id instead of through the event listing.
            GetListaIDFotoCompletedEventArgs lista = await Attesa.Evento<GetListaIDFotoCompletedEventArgs>(fine => IxtaVo.Utility.GetListaFotoAsync(datiUtente, fine, 502));

            // The file service starts only now, after the uploads, and shares its data folder with
            // the server fixture.
            fileService = ServizioFile.Avvia(server.CartellaFileService);
            string cartella = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Compleanno502_" + Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                Downloader download = new Downloader(true);
                // Each download must return the chosen folder joined with the photo's name, which
                // shows that ForcePathFolder decides where it lands.
                foreach (IDFotoAlbum f in lista.Result)
                    Assert.Equal(Path.Combine(cartella, f.NomeFoto), download.DownloadFile(new CommonData.FileDownloadInfo { IDFile = f.iIDFoto, NomeFile = f.NomeFoto,
                        TipoFile = CommonData.SyncFileType.album, User = utente.GetUser(), PasswordCrypt = utente.GetPasswordCrypt(), TipoFileDwnld = CommonData.TipoFileDownload.Foto, ForcePathFolder = cartella }));

                // The shipped photo must arrive byte for byte equal to the copy in the build
                // output's album folder.
                Assert.Equal(File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "album", "torta.jpg")), File.ReadAllBytes(Path.Combine(cartella, "torta.jpg")));
                // The uploaded bytes must come back unchanged.
                Assert.Equal(inviata, File.ReadAllBytes(Path.Combine(cartella, Path.GetFileName(foto))));
            }
            finally
            {
                // The download folder is removed even when an assertion above fails.
                Directory.Delete(cartella, true);
            }
        }
    }
}
