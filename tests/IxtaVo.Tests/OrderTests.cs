/*
 * Checks, against the Jalretix server the collection fixture hosts, how OrdinaManager turns a cart
 * of OrdineInfo items into the rows, details and amount the server stores, and how a placed line's
 * photos are later replaced. Libro and Stampe build fresh carts for each test, so one test's
 * changes to an OrdineInfo never reach another. Ordina wraps the event-based EffettuaOrdine into
 * an awaitable result. Each test then reads the stored OrdineWeb back from server.Store by the
 * returned IDOrdine.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CommonData;
using IxtaVo.Ordine;
using IxtaVo.SolviMex;
using JalretixServer;
using DatiUtente = IxtaVo.SolviMex.DatiUtente;
using Xunit;

namespace IxtaVo.Tests
{
    /// <summary>
    /// Every class in the "Jalretix" collection shares one fixture, so server.Store keeps orders
    /// from earlier tests. That is why each test looks its order up by IDOrdine with Single rather
    /// than counting all orders.
    /// </summary>
    [Collection("Jalretix")]
    public class OrderTests
    {
        private readonly JalretixFixture server;

        public OrderTests(JalretixFixture server)
        {
            this.server = server;
        }

        /// <summary>A 45-page book (page 7 without a photo id) with cover, cover colour and initials.</summary>
        private static OrdineInfo Libro()
        {
            // Book lines are grouped by Parent: the pages use this 10, and the cover, colour and
            // initials lines take 11, 12 and 13 after it.
            OrdineInfo o = new OrdineInfo
            {
                IDFormato = 2369,
                NumeroCopie = 2,
                NumeroPagineLibro = 45,
                Parent = 10,
                IDFormatoCopertina = 2400,
                IDColoreCopertina = 2401,
                ScriptDedica = "dedica",
                IDFIniziali = 2402,
                ScriptIniziali = "MR",
                IDSubDettOrdine = 77,
                Files = new List<FileTransferInfo>(),
            };
            // Page 7 gets IDFoto 0 and is the page the send drops. Page 0 alone is LabApp, so the
            // tests can tell which send types survive.
            for (int i = 0; i < 45; i++)
            {
                o.Files.Add(new FileTransferInfo
                {
                    FileName = "/tmp/libro/pagina" + i + ".jpg",
                    IDFoto = i == 7 ? 0 : 1000 + i,
                    NumCopie = 2, // a book's pages carry its copies
                    PixelWidth = 3000,
                    PixelHeight = 2000,
                    TipoInvio = i == 0 ? tagTipoInvio.LabApp : tagTipoInvio.Normale,
                });
            }
            return o;
        }

        /// <summary>Two photos printed 10x15, 5 and 2 copies.</summary>
        private static OrdineInfo Stampe()
        {
            return new OrdineInfo
            {
                IDFormato = 1001,
                NumeroCopie = 1,
                Parent = 20,
                Files = new List<FileTransferInfo>
                {
                    new FileTransferInfo { FileName = "/tmp/stampe/a.jpg", IDFoto = 3001, NumCopie = 5, PixelWidth = 1800, PixelHeight = 1200 },
                    new FileTransferInfo { FileName = "/tmp/stampe/b.jpg", IDFoto = 3002, NumCopie = 2, PixelWidth = 1800, PixelHeight = 1200 },
                },
            };
        }

        /// <summary>
        /// The handler is subscribed before EffettuaOrdine starts, so a completion raised during
        /// the call itself is not missed. Every order goes with shipping type 1, card payment, and
        /// the given correction.
        /// </summary>
        private static Task<Ordine.EsitoOrdine> Ordina(List<OrdineInfo> ordini, DatiUtente utente, int correzione)
        {
            OrdinaManager manager = new OrdinaManager();
            return Attesa.Evento<Ordine.EsitoOrdine>(h =>
            {
                manager.OrdineComplete += h;
                manager.EffettuaOrdine(ordini, utente, new DatiPagamento { IDTipoSpedizione = 1, TipoPagamento = "carta" }, correzione);
            });
        }

        [Fact]
        public async Task EffettuaOrdine_SendsTheCartAndPlacesTheOrder()
        {
            OrdineInfo libro = Libro();

            // Ordering book and prints together checks that both land in one order with their own
            // Parent groups.
            Ordine.EsitoOrdine esito = await Ordina(new List<OrdineInfo> { libro, Stampe() }, Utenti.Mario(), 0);

            // 0 is a placed order for the program (OrdiniUploadManager).
            Assert.Equal(0, esito.Esito);
            OrdineWeb ordine = server.Store.Ordini.Single(o => o.IDOrdine == esito.IDOrdine);
            Assert.Equal(92, ordine.IDUtente);
            Assert.Equal(241, ordine.ClientVersion);
            Assert.Equal(0, ordine.Correzione);
            // Pages without a photo id are dropped; the others keep their index and share the book's Parent.
            List<Carrello2Dett> pagine = ordine.Righe.Where(r => r.Parent == 10).ToList();
            // 45 pages minus page 7, whose IDFoto is 0, leaves 44 rows. The rest keep their
            // original IndexPagina, so the gap at 7 stays visible.
            Assert.Equal(44, pagine.Count);
            Assert.DoesNotContain(pagine, r => r.IndexPagina == 7);
            // The last row is still pagina44.jpg: dropping page 7 does not shift later names.
            // NomeFile holds only the file name, not the /tmp path.
            Assert.Equal("pagina44.jpg", pagine.Last().NomeFile);
            Assert.All(pagine, r => Assert.Equal(2369, r.IdFormato));
            // Cover, cover colour (with the dedication) and initials take the next Parent slots.
            Assert.Equal(new[] { 2400 }, ordine.Righe.Where(r => r.Parent == 11).Select(r => r.IdFormato));
            // Single fails if the colour produced more than one line; its ScriptFormato carries
            // the book's dedication script.
            Carrello2Dett colore = ordine.Righe.Single(r => r.Parent == 12);
            Assert.Equal(2401, colore.IdFormato);
            Assert.Equal("dedica", colore.ScriptFormato);
            Assert.Equal("MR", ordine.Righe.Single(r => r.Parent == 13).ScriptFormato);
            // Book, cover, colour, initials, prints: the book and its cover in 2 copies, the prints 5 + 2, as the quote counts them.
            Assert.Equal(new[] { 2, 2, 2, 2, 7 }, ordine.Dettagli.Select(d => d.NumeroCopie));
            // 2 × 29.90 + 2 × 6.00 + 7 × 0.19 = 59.80 + 12.00 + 1.33 = 73.13, compared to 2
            // decimals.
            Assert.Equal(2 * 29.90 + 2 * 6.00 + 7 * 0.19, ordine.Importo, 2);
        }

        [Fact]
        public async Task EffettuaOrdine_SendsOnlyTheLabSendTypesAndTheSubDetailOnce()
        {
            OrdineInfo libro = Libro();

            Ordine.EsitoOrdine esito = await Ordina(new List<OrdineInfo> { libro }, Utenti.Mario(), 1);

            List<Carrello2Dett> pagine = server.Store.Ordini.Single(o => o.IDOrdine == esito.IDOrdine).Righe.Where(r => r.Parent == 10).ToList();
            Assert.Equal((int)tagTipoInvio.LabApp, pagine[0].TipoInvio);
            // Pages sent as Normale arrive with TipoInvio -1; only the LabApp value is passed
            // through.
            Assert.All(pagine.Skip(1), r => Assert.Equal(-1, r.TipoInvio));
            Assert.Equal(77, pagine[0].IDDettFormatoGadgets);
            // Only the first page carries the sub-detail 77. The others have it null or 0, hence
            // the ?? 0.
            Assert.All(pagine.Skip(1), r => Assert.Equal(0, r.IDDettFormatoGadgets ?? 0));
            // EffettuaOrdine clears IDSubDettOrdine on the caller's OrdineInfo. A second order
            // with the same object would therefore not send 77 again.
            Assert.Equal(0, libro.IDSubDettOrdine);
        }

        [Fact]
        public async Task EffettuaOrdine_WithTheCustomCoverFileAfterThePages_TheCoverTakesTheNextParent()
        {
            OrdineInfo libro = Libro();
            // The .xcpl cover file is appended after the 45 pages. The assertions below show it
            // does not become a 45th page row under Parent 10.
            libro.Files.Add(new FileTransferInfo { FileName = "/tmp/libro/2369_coppers.xcpl", IDFoto = 5000, NumCopie = 2 });
            libro.LibriPocket.Add(new CalroBex.LibriElement.Pocket { IdFormato = 2369, Copie = 1, IDCopertina = 2400 });

            Ordine.EsitoOrdine esito = await Ordina(new List<OrdineInfo> { libro }, Utenti.Mario(), 0);

            OrdineWeb ordine = server.Store.Ordini.Single(o => o.IDOrdine == esito.IDOrdine);
            Assert.Equal(44, ordine.Righe.Count(r => r.Parent == 10));
            Assert.All(ordine.Righe.Where(r => r.Parent == 10), r => Assert.Equal(2369, r.IdFormato));
            Assert.Equal(new[] { 2400 }, ordine.Righe.Where(r => r.Parent == 11).Select(r => r.IdFormato));
            // The pocket's pages and its cover take the two slots after the book's initials.
            Assert.Equal(new[] { 2369, 2400, 2401, 2402, 2369, 2400 }, ordine.Dettagli.Select(d => d.IDFormato));
            // Parents 10–13 belong to the book, and the pocket's pages and cover add 14 and 15, in
            // this order of first appearance.
            Assert.Equal(new[] { 10, 11, 12, 13, 14, 15 }, ordine.Righe.Select(r => r.Parent ?? 0).Distinct());
        }

        [Fact]
        public async Task EffettuaOrdine_EachPocketsCustomCoverTakesItsOwnFile()
        {
            OrdineInfo libro = Libro();
            for (int k = 1; k <= 2; k++)
            {
                libro.Files.Add(new FileTransferInfo { FileName = "/tmp/libro/2369gen00" + k + "_coppers.xcpl", IDFoto = 6000 + k, NumCopie = 1 });
                // Each pocket has its own custom cover of format 2500, which must match the file
                // numbered gen001 or gen002 in the order the pockets were added.
                libro.LibriPocket.Add(new CalroBex.LibriElement.Pocket { IdFormato = 2369, Copie = 1, CopertinaPersonalizzataPocket = new CopertinaProPersonalizzata { IDFormato = 2500 } });
            }

            Ordine.EsitoOrdine esito = await Ordina(new List<OrdineInfo> { libro }, Utenti.Mario(), 0);

            OrdineWeb ordine = server.Store.Ordini.Single(o => o.IDOrdine == esito.IDOrdine);
            Assert.Equal(new[] { "2369gen001_coppers.xcpl", "2369gen002_coppers.xcpl" }, ordine.Righe.Where(r => r.IdFormato == 2500).Select(r => r.NomeFile));
            Assert.Equal(new[] { 6001, 6002 }, ordine.Righe.Where(r => r.IdFormato == 2500).Select(r => r.IdFoto));
        }

        [Fact]
        public async Task EffettuaOrdine_TheBoxDesignLineTakesTheBoxFileNotTheCustomCover()
        {
            OrdineInfo libro = Libro();
            // With both a custom cover and a box design set, the two .xcpl files must go to
            // different lines. The plain one goes to format 2500 and the "scatola" one to the box
            // initials format 2600.
            libro.IDFormatoCopertinaPrersonalizzata = 2500;
            libro.IDFormatoScatolaDesign = 2369;
            libro.IDFInizialiScatola = 2600;
            libro.Files.Add(new FileTransferInfo { FileName = "/tmp/libro/2369_coppers.xcpl", IDFoto = 5000, NumCopie = 1 });
            libro.Files.Add(new FileTransferInfo { FileName = "/tmp/libro/2369scatola_coppers.xcpl", IDFoto = 5001, NumCopie = 1 });

            Ordine.EsitoOrdine esito = await Ordina(new List<OrdineInfo> { libro }, Utenti.Mario(), 0);

            OrdineWeb ordine = server.Store.Ordini.Single(o => o.IDOrdine == esito.IDOrdine);
            Assert.Equal(new[] { "2369_coppers.xcpl" }, ordine.Righe.Where(r => r.IdFormato == 2500).Select(r => r.NomeFile));
            Assert.Equal(new[] { "2369scatola_coppers.xcpl" }, ordine.Righe.Where(r => r.IdFormato == 2600).Select(r => r.NomeFile));
        }

        [Fact]
        public async Task EffettuaOrdine_WhenTheServiceRefusesTheCart_ReportsError()
        {
            DatiUtente sbagliato = Utenti.Mario();
            sbagliato.Password = "sbagliata";
            // The order count is taken first, so the test can show a refused cart stores no order
            // at all.
            int ordini = server.Store.Ordini.Count;

            Ordine.EsitoOrdine esito = await Ordina(new List<OrdineInfo> { Libro() }, sbagliato, 0);

            // Esito -1 is reported through the same OrdineComplete event as a success, so Ordina
            // still completes.
            Assert.Equal(-1, esito.Esito);
            Assert.Equal(ordini, server.Store.Ordini.Count);
        }

        [Fact]
        public async Task ModificaOrdine_ReplacesThePhotosOfAnOrderLine()
        {
            Ordine.EsitoOrdine piazzato = await Ordina(new List<OrdineInfo> { Libro() }, Utenti.Mario(), 0);
            // The first detail of the placed order is the book line whose photos get replaced.
            int idDett = server.Store.Ordini.Single(o => o.IDOrdine == piazzato.IDOrdine).Dettagli[0].IDDettOrdine;
            // CancellaFiles asks for the line's old 44 page files to be removed. Only a.jpg and
            // b.xcpl should remain, and the page count becomes 2.
            OrdineInfo modifica = new OrdineInfo
            {
                IDOrdine = piazzato.IDOrdine,
                IDDettOrdine = idDett,
                IDFormato = 2369,
                NumeroPagineLibro = 2,
                CancellaFiles = true,
                Files = new List<FileTransferInfo>
                {
                    new FileTransferInfo { FileName = "/tmp/nuove/a.jpg", IDFoto = 2001, NumCopie = 1, PixelWidth = 800, PixelHeight = 600 },
                    new FileTransferInfo { FileName = "/tmp/nuove/b.xcpl", IDFoto = 2002, NumCopie = 1 },
                },
            };
            OrdinaManager manager = new OrdinaManager();

            Ordine.EsitoOrdine esito = await Attesa.Evento<Ordine.EsitoOrdine>(h =>
            {
                manager.OrdineComplete += h;
                // ModificaOrdine reports through the same OrdineComplete event as EffettuaOrdine,
                // so the handler is subscribed before the call.
                manager.ModificaOrdine(new List<OrdineInfo> { modifica }, Utenti.Mario());
            });

            Assert.Equal(0, esito.Esito);
            Assert.Equal(piazzato.IDOrdine, esito.IDOrdine);
            GetListSubDettOrdineCompletedEventArgs lista = await Attesa.Evento<GetListSubDettOrdineCompletedEventArgs>(h =>
                Utility.GetListaSubDettordiniAsync(Utenti.Mario(), piazzato.IDOrdine, idDett, h));
            // Exactly the two new names, in order: none of the book's earlier files survive the
            // change.
            Assert.Equal(new[] { "a.jpg", "b.xcpl" }, lista.Result.Select(f => f.NomeFoto).ToArray());
            EsitoInfoDettOrdine info = Utility.GetEsitoInfoDettOrdine(Utenti.Mario(), piazzato.IDOrdine, idDett);
            Assert.Equal(2, info.iNumeroPagine);
            Assert.True(info.bEseguiCheck);
            // A line that is not the user's cannot be changed, and says why (H5Main shows DescModificabile).
            EsitoInfoDettOrdine altra = Utility.GetEsitoInfoDettOrdine(Utenti.Mario(), piazzato.IDOrdine, idDett + 1000);
            Assert.False(altra.bModificabile);
            Assert.Equal("Ordine non trovato", altra.DescModificabile);
        }
    }
}
