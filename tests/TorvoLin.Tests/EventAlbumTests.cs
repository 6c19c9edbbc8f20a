using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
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
        private readonly CartellaDati dati = new CartellaDati();

        public void Dispose()
        {
            dati.Dispose();
        }

        private static Task<JsonResponseEventArgs> Comando(string url)
        {
            return Attesa.Evento<JsonResponseEventArgs>(fine => new JsonCommand().InvokeCommand(url, fine));
        }

        [Fact]
        public async Task APhotoSentWithTheEventCodeJoinsTheOwnersPartyPixAlbum()
        {
            UtenteManager utente = new UtenteManager();
            utente.DoLogin("mario.rossi@example.com", "pw-mario", false, false, "", "");
            DatiUtente datiUtente = new DatiUtente { IDUtente = utente.GetIDUtente(), User = utente.GetUser(), Password = utente.GetPasswordCrypt(), EmailGoogle = "", NominativoGoogle = "" };
            string foto = Path.Combine(Path.GetTempPath(), "festa_" + Guid.NewGuid().ToString("N") + ".jpg");
            File.WriteAllBytes(foto, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });

            // The screen lists the user's PartyPix albums only.
            string errore;
            DatiEvento album = Assert.Single(IxtaVo.WcfJalretixFactory.GetWcfJalretixService(true, out errore).GetListaEventi(datiUtente.IDUtente, datiUtente, true));

            JsonResponseEventArgs codice = await Comando(PartyPixManager.CreateQueryString(PartyPixManager.RequestCommand.CodeValidation, PartyPixManager.CodiceAuth, "comp-2026".ToUpper()));
            JsonResponseEventArgs invio = await Comando(PartyPixManager.CreateQueryString(PartyPixManager.RequestCommand.StartUpload, PartyPixManager.CodiceAuth, codice.Response.CodiceEvento));
            PartyPixManager.JsonResponse = invio.Response;
            UploadFileCompletedEventArgs caricata = await Attesa.Evento<UploadFileCompletedEventArgs>(fine => PartyPixManager.UploadFile(
                PartyPixManager.httpBase + "/AppMobile/MultiFoto.aspx?auth=" + PartyPixManager.CodiceAuth + "&IDSSID=" + invio.Response.ParamUpload + "&PROG=0",
                foto, (s, e) => { }, (s, e) => fine(s, e)));
            Assert.True(PartyPixManager.CanInvokeJsonCommand(PartyPixManager.RequestCommand.EndUpload));
            JsonResponseEventArgs chiusura = await Comando(PartyPixManager.CreateQueryString(PartyPixManager.RequestCommand.EndUpload, PartyPixManager.CodiceAuth,
                codice.Response.CodiceEvento) + "&ParamUpload=" + invio.Response.ParamUpload);
            PartyPixManager.JsonResponse = chiusura.Response;
            GetListaIDFotoCompletedEventArgs lista = await Attesa.Evento<GetListaIDFotoCompletedEventArgs>(fine => IxtaVo.Utility.GetListaFotoAsync(datiUtente, fine, album.IDAlbum));
            File.Delete(foto);

            Assert.Equal("COMP-2026", album.CodiceEvento);
            Assert.Equal("Compleanno", codice.Response.DescEvento);
            Assert.True(int.Parse(Encoding.UTF8.GetString(caricata.Result)) > 0);
            Assert.Equal("Mario Rossi", chiusura.Response.NomeOrganizzatore);
            // The upload session is closed: a new one may start.
            Assert.True(PartyPixManager.CanInvokeJsonCommand(PartyPixManager.RequestCommand.StartUpload));
            Assert.Contains(lista.Result, f => f.NomeFoto == Path.GetFileName(foto));
        }
    }
}
