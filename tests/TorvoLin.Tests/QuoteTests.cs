/*
 * Exercises PreventivoManager's quote against the order service. Quote lines come from the private
 * static GetListaPreventiviDettOrd, invoked by reflection. A user signed in through UtenteManager
 * is turned into DatiUtente, and the async service calls are awaited through Attesa.Evento with
 * their completed-event args type. The checks cover the totals and per-line records the service
 * returns, the active-format check, a voucher, and the cash-on-delivery fee and limit. They also
 * cover how line copies and prints follow from a book's cover, initials, pockets and friend copy,
 * and from a framed print's photos.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using CalroBex.LibriElement;
using CalroBex.StoreElement;
using CommonData;
using IxtaVo.SolviMex;
using TorvoLin.Manager;
using Xunit;

namespace TorvoLin.Tests
{
    /// <summary>
    /// The quote: PreventivoManager builds the lines of each order and asks the order service (the stand-in). Its public entry
    /// points that read the cart and the user from App, or open the Preventivo window, are WPF only; the lines come from its
    /// private GetListaPreventiviDettOrd, called here as those entry points call it.
    /// </summary>
    [Collection("Jalretix")]
    public class QuoteTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test and calls Dispose after it, so each test gets
        /// its own CartellaDati.
        /// </summary>
        private readonly CartellaDati dati = new CartellaDati();

        public void Dispose()
        {
            dati.Dispose();
        }

        private static List<PreventivoDettOrdine> Righe(Ordine ordine)
        {
            // The lookup needs NonPublic | Static. If the name or binding no longer matches,
            // GetMethod returns null and the Invoke below throws NullReferenceException.
            MethodInfo m = typeof(PreventivoManager).GetMethod("GetListaPreventiviDettOrd", BindingFlags.NonPublic | BindingFlags.Static);
            // The target is null because the method is static; its single argument is the order.
            return (List<PreventivoDettOrdine>)m.Invoke(null, new object[] { ordine });
        }

        private static Ordine Fotolibro(int copie)
        {
            // A 24-page book of format 2369 with cover 2400. Its lines come out as the book first,
            // then the cover.
            Ordine libro = new Ordine { IDFormato = 2369, NumeroCopie = copie, NumeroPagineLibro = 24, IDCopertina = 2400 };
            libro.FormatoType = TipoFormato.PageBook;
            return libro;
        }

        /// <summary>The user as the program passes it to the quote: from the signed-in UtenteManager.</summary>
        private static CommonData.DatiUtente Utente(UtenteManager utente)
        {
            // Password is the encrypted form. The cash-on-delivery test shows the plain password
            // being refused.
            return new CommonData.DatiUtente
            {
                IDUtente = utente.GetIDUtente(),
                User = utente.GetUser(),
                Password = utente.GetPasswordCrypt(),
                EmailGoogle = utente.GetEmailGoogleCrypt(),
                NominativoGoogle = utente.GetNominativoGoogle()
            };
        }

        [Fact]
        public async Task TheQuoteOfABookWithItsCoverComesFromTheService()
        {
            UtenteManager utente = new UtenteManager();
            // Sign-in is checked here, so a failed login fails at this step rather than inside the
            // quote.
            Assert.Equal(92, utente.DoLogin("mario.rossi@example.com", "pw-mario", false, false, "", ""));
            // Card payment "CC", shipping type 1 and an empty prepaid value, converted to the
            // service's type by GetDatiPagamento.
            IxtaVo.SolviMex.DatiPagamento pagamento = new ClientDatiPagamento { TipoPagamento = "CC", IDTipoSpedizione = 1, ValorePrepagato = new Prepagato() }.GetDatiPagamento();

            PreventivoV2CompletedEventArgs e = await Attesa.Evento<PreventivoV2CompletedEventArgs>(
                fine => PreventivoManager.CalcolaPreventivoAsync(Utente(utente), pagamento, Righe(Fotolibro(2)), fine, ""));

            Assert.Null(e.Error);
            Assert.Equal("OK", e.Result.Esito);
            // One record per line, "id|net|discount|promo", matched by position to the order's amounts (Preventivo).
            Assert.Equal("2369|59.80|0.00|#2400|12.00|0.00|", e.Result.FormatiPreventivo);
            // The amounts list holds the same formats in the same order, which matching records by
            // position depends on.
            Assert.Equal(new[] { 2369, 2400 }, PreventivoManager.GetListaImportiDettOrd(Fotolibro(2)).Select(i => i.IDFormato));
            Assert.Equal(71.8, e.Result.PrezzoNoSconto, 2); // (29.90 + 6.00) x 2
            Assert.Equal(6.9, e.Result.SpeseSpediz, 2);     // courier, under the free-shipping threshold
            // 78.70 = 71.80 goods + 6.90 shipping.
            Assert.Equal(78.7, e.Result.Importo, 2);
        }

        [Fact]
        public async Task AFormatNoLongerSoldIsFlaggedByTheCheckAndStopsTheQuote()
        {
            UtenteManager utente = new UtenteManager();
            utente.DoLogin("mario.rossi@example.com", "pw-mario", false, false, "", "");
            // Format 1999 is a print with one file, so it adds exactly one line.
            Ordine poster = new Ordine { IDFormato = 1999 };
            poster.FormatoType = TipoFormato.Foto;
            poster.Files.Add(new H5FileInfo { NumCopie = 1 });
            // There are three lines: book 2369, its cover 2400, then the poster at index 2.
            List<PreventivoDettOrdine> righe = Righe(Fotolibro(1)).Concat(Righe(poster)).ToList();

            CheckFormatiAttiviCompletedEventArgs controllo = await Attesa.Evento<CheckFormatiAttiviCompletedEventArgs>(
                fine => PreventivoManager.CheckFormatiAsync(Utente(utente), righe, fine));
            PreventivoV2CompletedEventArgs preventivo = await Attesa.Evento<PreventivoV2CompletedEventArgs>(
                fine => PreventivoManager.CalcolaPreventivoAsync(Utente(utente), new IxtaVo.SolviMex.DatiPagamento(), righe, fine, ""));

            // iAttivo is read by position: only the third line is inactive.
            Assert.Equal(new[] { 1, 1, 0 }, controllo.Result.Select(c => c.iAttivo));
            Assert.Equal(1999, controllo.Result[2].iIDFormato);
            // Even with an empty payment, the quote returns the unavailable format in Esito.
            Assert.Equal("Formato 1999 non disponibile", preventivo.Result.Esito);
        }

        [Fact]
        public async Task AVoucherDiscountsEachLineAndIsTakenAsApplicable()
        {
            UtenteManager utente = new UtenteManager();
            utente.DoLogin("mario.rossi@example.com", "pw-mario", false, false, "", "");
            IxtaVo.SolviMex.DatiPagamento pagamento = new ClientDatiPagamento { TipoPagamento = "CC", IDTipoSpedizione = 1, ValorePrepagato = new Prepagato() }.GetDatiPagamento();

            PreventivoV2CompletedEventArgs e = await Attesa.Evento<PreventivoV2CompletedEventArgs>(
                fine => PreventivoManager.CalcolaPreventivoAsync(Utente(utente), pagamento, Righe(Fotolibro(2)), fine, "BENVENUTO10"));

            Assert.Equal(301, e.Result.CodiceEsitoPromo); // the only code Preventivo takes as applicable
            string[] libro = e.Result.FormatiPreventivo.Split('#')[0].Split('|');
            // Book line: net 59.80 less 10% is 53.82, with a discount of 5.98.
            Assert.Equal(new[] { "2369", "53.82", "5.98" }, libro.Take(3));
            // '#' separates records, so the JSON in the fourth field carries '░' in its place, and
            // the code swaps it back before parsing.
            PromoJson promo = Newtonsoft.Json.JsonConvert.DeserializeObject<PromoJson>(libro[3].Replace("░", "#"));
            Assert.True(promo.IsVisible);
            // 7.18 = 5.98 on the book + 1.20 on the cover (10% of 12.00).
            Assert.Equal(7.18, e.Result.TotSconto, 2);
            // Shipping is added in full; only the goods are discounted.
            Assert.Equal(71.8 - 7.18 + 6.9, e.Result.Importo, 2);
        }

        [Fact]
        public async Task CashOnDeliveryAddsItsFeeAndGivesTheLimitForTheSignedInUserOnly()
        {
            UtenteManager utente = new UtenteManager();
            utente.DoLogin("mario.rossi@example.com", "pw-mario", false, false, "", "");
            CommonData.DatiUtente datiUtente = Utente(utente);
            // "CONTR" selects cash on delivery; the other fields match the card tests.
            IxtaVo.SolviMex.DatiPagamento contrassegno = new ClientDatiPagamento { TipoPagamento = "CONTR", IDTipoSpedizione = 1, ValorePrepagato = new Prepagato() }.GetDatiPagamento();

            PreventivoV2CompletedEventArgs e = await Attesa.Evento<PreventivoV2CompletedEventArgs>(
                fine => PreventivoManager.CalcolaPreventivoAsync(datiUtente, contrassegno, Righe(Fotolibro(1)), fine, ""));
            // A synchronous call, made first with the encrypted password as the program sends it.
            EsitoContr esito = PreventivoManager.CalcolaContrassegno(datiUtente);
            datiUtente.Password = "pw-mario"; // not as the program sends it
            EsitoContr rifiutato = PreventivoManager.CalcolaContrassegno(datiUtente);

            Assert.Equal(6.9 + 4.5, e.Result.SpeseSpediz, 2); // courier and the cash-on-delivery fee
            // 100: Preventivo checks the order against the threshold less the sum of the user's cash-on-delivery orders.
            Assert.Equal(100, esito.iEsito);
            // The threshold is 250 and the user has no earlier cash-on-delivery orders, so all 250
            // is available.
            Assert.Equal(250, esito.SogliaImportoContr, 2);
            Assert.Equal(0, esito.SommaImportoContr, 2);
            // With the plain password the service refuses, with -1.
            Assert.Equal(-1, rifiutato.iEsito);
        }

        [Fact]
        public void ABookIsQuotedWithItsCoverInitialsPocketsAndFriendCopies()
        {
            Ordine libro = Fotolibro(3);
            libro.IDFIniziali = 2401;
            libro.Nome1 = "A";
            Pocket pocket = new Pocket { IdFormato = 3100, Copie = 2 };
            // Four master indices: the pocket's 24 pages less these 4 give the 20 prints checked
            // below.
            pocket.IndiciPageBookMaster.AddRange(new[] { "1", "2", "3", "4" });
            libro.LibriPocket.Add(pocket);
            Ordine amico = new Ordine { IDFormato = 1001, NumeroCopie = 1 };
            // Step 2 with the book's 3 copies matches the friend line's 6 copies below, not the
            // friend's own 1.
            amico.Info.CopieStep = 2;
            libro.OrdineFriend = amico;

            List<PreventivoDettOrdine> righe = Righe(libro);

            Assert.Equal(new[] { 2369, 2400, 2401, 3100, 1001 }, righe.Select(r => r.IDFormato));
            // Cover and initials take the book's 3 copies; the pocket keeps its own 2.
            Assert.Equal(new[] { 3, 3, 3, 2, 6 }, righe.Select(r => r.NumCopie));
            // The book its pages; a pocket the pages the master book does not hold; the friend copy one print each.
            Assert.Equal(new[] { 24, 0, 0, 20, 1 }, righe.Select(r => r.NumStampe));
            Assert.All(righe, r => Assert.Equal(1, r.IDClient));
            // The friend copies are raised to copies x step on the order itself.
            Assert.Equal(6, amico.NumeroCopie);

            // Initials need a name; a friend copy left out is not quoted.
            libro.Nome1 = null;
            // The friend copy is marked as not added.
            libro.OrdineFriendInserito = false;
            // Null Nome1 drops the initials 2401 and the flag drops the friend 1001. The cover and
            // pocket stay.
            Assert.Equal(new[] { 2369, 2400, 3100 }, Righe(libro).Select(r => r.IDFormato));
        }

        [Fact]
        public void AFramedPrintTakesTheCopiesOfItsOnlyPhoto()
        {
            Ordine stampa = new Ordine { IDFormato = 1001, NumeroCopie = 1, IDCornice = 2500 };
            stampa.FormatoType = TipoFormato.Foto;
            // A single photo with 5 copies, while the order itself says 1.
            stampa.Files.Add(new H5FileInfo { NumCopie = 5 });

            // With one photo, both the print and the frame take its 5 copies.
            Assert.Equal(new[] { 5, 5 }, Righe(stampa).Select(r => r.NumCopie));

            // With several photos the frame follows the order's copies.
            stampa.Files.Add(new H5FileInfo { NumCopie = 2 });
            List<PreventivoDettOrdine> righe = Righe(stampa);
            Assert.Equal(new[] { 1001, 2500 }, righe.Select(r => r.IDFormato));
            // The print adds up its photos (5 + 2 = 7); the frame goes back to NumeroCopie 1.
            Assert.Equal(new[] { 7, 1 }, righe.Select(r => r.NumCopie));
        }

        [Fact]
        public void TheAmountsOfAnOrderTakeTheirFormatsAndCountInitialsWithoutACover()
        {
            Ordine libro = Fotolibro(1);
            // IDCopertina 0 means no cover.
            libro.IDCopertina = 0;
            libro.IDFIniziali = 2401;
            libro.Nome2 = "B";
            Ordine inserto = new Ordine { IDFormato = 2600 };
            libro.OrdineInserto = inserto;

            List<Importo> importi = PreventivoManager.GetListaImportiDettOrd(libro);

            // The amounts keep the initials 2401 without a cover, unlike the quote lines below.
            Assert.Equal(new[] { 2369, 2401, 2600 }, importi.Select(i => i.IDFormato));
            // These are the same instances as the orders' ImportoDettordine, so values set through
            // the list reach the orders.
            Assert.Same(libro.ImportoDettordine, importi[0]);
            Assert.Same(inserto.ImportoDettordine, importi[2]);
            // The quote lines leave the initials out without a cover.
            Assert.Equal(new[] { 2369 }, Righe(libro).Select(r => r.IDFormato));
        }
    }
}
