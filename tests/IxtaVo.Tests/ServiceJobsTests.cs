/*
 * Checks single service calls made through Utility and VendiManager against the shared Jalretix
 * server: promotions, notices, textile options, pickup points, certified-mail detection, problem
 * reports, event albums and sales. Most calls return their answer directly. The event-album calls
 * report through completion events, and a sale is fire-and-forget, so its test polls server.Store
 * until the sale appears.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CommonData;
using IxtaVo.CliccaVendi;
using IxtaVo.SolviMex;
using Xunit;

namespace IxtaVo.Tests
{
    [Collection("Jalretix")]
    public class ServiceJobsTests
    {
        private readonly JalretixFixture server;

        public ServiceJobsTests(JalretixFixture server)
        {
            this.server = server;
        }

        /// <summary>Serial (10 letters or digits) and activation code (4), as wpromozioni takes them and splits them after the tenth.</summary>
        [Fact]
        public void AttivaPromozione_ActivatesAndListsThePromotion()
        {
            // Built as a 10-character serial plus a 4-character code, so Substring(0, 10) and
            // Substring(10) split it back into exactly those two parts.
            string valore = "PRM0000001" + "K7Q2";
            EsitoPromozione esito = Utility.AttivaPromozione(92, valore.Substring(0, 10), valore.Substring(10), Utenti.Mario());

            Assert.Equal(1, esito.CodeEsitoPromo);
            Assert.Equal(2369, esito.IDFormato);
            // The activated promotion must then show up in the user's list under the same serial
            // and format.
            YPromozioni2[] promo = Utility.GetPromozioniDiUtente(92, Utenti.Mario());
            Assert.Contains(promo, p => p.NumeroSeriale == "PRM0000001" && p.IDFormato == 2369);
        }

        /// <summary>A cart code typed in "Codice promozione" goes split after the tenth character; 300 makes wpromozioni keep it.</summary>
        [Fact]
        public void AttivaPromozione_ACartCodeAnswers300WithItsDescription()
        {
            string valore = "BENVENUTO10";
            // "BENVENUTO10" is 11 characters, so the call sends "BENVENUTO1" and "0". The server
            // must still recognise the whole code from the two parts.
            EsitoPromozione esito = Utility.AttivaPromozione(92, valore.Substring(0, 10), valore.Substring(10), Utenti.Mario());

            Assert.Equal(300, esito.CodeEsitoPromo);
            Assert.Contains("10%", esito.DescPromozione);
            // A cart code is tied to no format, so IDFormato stays 0.
            Assert.Equal(0, esito.IDFormato);
        }

        [Fact]
        public void GetNotificheUtente_ListsTheUsersNotices()
        {
            List<Notifica> notifiche = Utility.GetNotificheUtente(92, Utenti.Mario());

            Assert.Contains(notifiche, n => n.Descrizione == "Spedizione gratuita sopra 79 euro");
            Assert.Contains(notifiche, n => n.Descrizione == "Il tuo fotolibro è pronto per la stampa");
        }

        [Fact]
        public void GetTessiles_ListsTheFormatsTextileOptions()
        {
            List<Tessile> tessili = Utility.GetTessiles(3001);

            Assert.Equal(new[] { "S", "M", "XL", "Bianco" }, tessili.Select(t => t.Valore).ToArray());
        }

        [Fact]
        public void GetListaPudo_WithPoints_ReportsCode200()
        {
            PudoResponse risposta = Utility.GetListaPudo("20121", "Milano", "Via Roma 12", 1, "IT", 10, 10);

            // Code 200 comes with the points found: here 2, each with opening hours.
            Assert.Equal(200, risposta.codeField);
            Assert.Equal("IT20121A", risposta.pudoField[0].pudoIdField);
            Assert.Equal(2, risposta.pudoField.Length);
            Assert.NotEmpty(risposta.pudoField[0].hoursField);
        }

        [Fact]
        public void GetListaPudo_WithoutPoints_KeepsCode0()
        {
            PudoResponse risposta = Utility.GetListaPudo("90121", "Palermo", "", 1);

            // With no points the answer keeps code 0 and an empty array rather than null, so
            // callers can index and count it safely.
            Assert.Equal(0, risposta.codeField);
            Assert.Empty(risposta.pudoField);
        }

        [Fact]
        public void IsEmailNonCertificata_TellsCertifiedMailApart()
        {
            Assert.False(Utility.IsEmailNonCertificata("studio.rossi@pec.it"));
            Assert.True(Utility.IsEmailNonCertificata("mario.rossi@example.com"));
        }

        [Fact]
        public void InviaSegnalazione_DeliversTheReport()
        {
            // The arguments are the user, what they were doing, the text, the stack trace and the
            // client version. The store match below checks the user id, text and stack trace.
            Utility.InviaSegnalazione(Utenti.Mario(), "ordinavo", "il carrello non si apre", "at H5Main", "241");

            Assert.Contains(server.Store.Segnalazioni, s => s.IDUtente == 92 && s.Testo == "il carrello non si apre" && s.StackTrace == "at H5Main");
        }

        [Fact]
        public async Task GetListaEventiAsync_AndGetListaFotoAsync_ListTheEventAlbum()
        {
            GetListaEventiCompletedEventArgs eventi = await Attesa.Evento<GetListaEventiCompletedEventArgs>(h => Utility.GetListaEventiAsync(Utenti.Mario(), h));
            DatiEvento evento = Assert.Single(eventi.Result);

            // The album id comes from the first call's single event, so the two calls must run in
            // this order.
            GetListaIDFotoCompletedEventArgs foto = await Attesa.Evento<GetListaIDFotoCompletedEventArgs>(h => Utility.GetListaFotoAsync(Utenti.Mario(), h, evento.IDAlbum));

            Assert.Equal(501, evento.IDAlbum);
            Assert.Equal(new[] { 70001, 70002, 70003 }, foto.Result.Select(f => f.iIDFoto).ToArray());
        }

        [Fact]
        public async Task EffettuaVendita_SendsThePhotoIds()
        {
            int vendite = server.Store.Vendite.Count;
            List<FileTransferInfo> files = new List<FileTransferInfo>
            {
                new FileTransferInfo { FileName = "a.jpg", IDFoto = 501 },
                new FileTransferInfo { FileName = "b.jpg", IDFoto = 502 },
            };

            new VendiManager().EffettuaVendita(files, Utenti.Mario());

            // EffettuaVendita returns nothing to await, so the test waits until the store has
            // grown past the count taken before.
            await Attesa.Condizione(() => server.Store.Vendite.Count > vendite);
            VendiInfo vendita = server.Store.Vendite.Last();
            Assert.Equal(new[] { 501, 502 }, vendita.ListaIDFoto);
            // The reference format 2369 is not passed by the test. It comes from the server's
            // handling of the sale.
            Assert.Equal(2369, vendita.IDFormatoRiferimento);
        }

        [Fact]
        public async Task EffettuaVendita_RecordsTheSaleForThePassedUser()
        {
            int vendite = server.Store.Vendite.Count;
            List<FileTransferInfo> files = new List<FileTransferInfo> { new FileTransferInfo { FileName = "c.jpg", IDFoto = 503 } };

            new VendiManager().EffettuaVendita(files, Utenti.Anna());

            await Attesa.Condizione(() => server.Store.Vendite.Count > vendite);
            // The sale is recorded under the id of the user passed in (93 for Anna), not a fixed
            // user.
            Assert.Equal(93, server.Store.Vendite.Last().IDUtente);
        }
    }
}
