/*
 * Tests the quote and order-check operations against the shared server, mostly through the
 * asynchronous calls that report through completion events. Attesa.Evento passes the handler into
 * the call and waits up to 60 seconds for its arguments, so each async test awaits the event's
 * Result. The prices and dates expected come from the server's data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using IxtaVo.SolviMex;
using Xunit;

namespace IxtaVo.Tests
{
    [Collection("Jalretix")]
    public class QuoteTests
    {
        private readonly JalretixFixture server;

        public QuoteTests(JalretixFixture server)
        {
            this.server = server;
        }

        [Fact]
        public async Task PreventivoAsync_QuotesTheLinesAndMarksThemForVersion17()
        {
            // 2369 costs 29.90 per copy and 1001 costs 0.19; NumFiles does not enter the total
            // expected below.
            List<PreventivoDettOrdine> righe = new List<PreventivoDettOrdine>
            {
                new PreventivoDettOrdine { IDFormato = 2369, NumCopie = 2, NumFiles = 40, ScriptFormato = "" },
                new PreventivoDettOrdine { IDFormato = 1001, NumCopie = 10, NumFiles = 10, ScriptFormato = "" },
            };
            // With shipping type 1 a fee of 6.90 is expected.
            DatiPagamento pagamento = new DatiPagamento { IDTipoSpedizione = 1, TipoPagamento = "carta" };

            PreventivoV2CompletedEventArgs e = await Attesa.Evento<PreventivoV2CompletedEventArgs>(h =>
                Utility.PreventivoAsync(Utenti.Mario(), pagamento, righe, h, ""));

            Assert.Null(e.Error);
            Assert.Equal("OK", e.Result.Esito);
            // 2 * 29.90 + 10 * 0.19 = 59.80 + 1.90 = 61.70 before discount; adding 6.90 gives an
            // amount of 68.60.
            Assert.Equal(2 * 29.90 + 10 * 0.19, e.Result.PrezzoNoSconto, 2);
            Assert.Equal(6.90, e.Result.SpeseSpediz, 2);
            Assert.Equal(2 * 29.90 + 10 * 0.19 + 6.90, e.Result.Importo, 2);
            // The stand-in's version text holds "Versione 1.7": the caller's lines are given IDClient 1.
            Assert.Contains("Versione 1.7", CommonData.Utility.WCFVersion);
            // The caller's own line objects are changed by the call, not just sent.
            Assert.All(righe, r => Assert.Equal(1, r.IDClient));
        }

        [Fact]
        public async Task CheckFormatiAsync_SendsOneEntryPerLineAndGetsTheActiveFlags()
        {
            List<PreventivoDettOrdine> righe = new List<PreventivoDettOrdine>
            {
                new PreventivoDettOrdine { IDFormato = 2369, NumCopie = 1 },
                new PreventivoDettOrdine { IDFormato = 1999, NumCopie = 1 },
                new PreventivoDettOrdine { IDFormato = 2369, NumCopie = 3 },
            };

            CheckFormatiAttiviCompletedEventArgs e = await Attesa.Evento<CheckFormatiAttiviCompletedEventArgs>(h =>
                Utility.CheckFormatiAsync(Utenti.Mario(), righe, h));

            // One entry per line in the same order, with a repeated format kept twice; 1999 comes
            // back inactive.
            Assert.Equal(new[] { 2369, 1999, 2369 }, e.Result.Select(c => c.iIDFormato).ToArray());
            Assert.Equal(new[] { 1, 0, 1 }, e.Result.Select(c => c.iAttivo).ToArray());
        }

        [Fact]
        public void InfoContrassegno_GivesTheThreshold()
        {
            EsitoContr esito = Utility.InfoContrassegno(Utenti.Mario());

            // Result code 100, with a cash-on-delivery threshold of 250.
            Assert.Equal(100, esito.iEsito);
            Assert.Equal(250, esito.SogliaImportoContr, 2);
        }

        [Fact]
        public async Task ChekDataSpedizioneAsync_GivesTheDeliveryDate()
        {
            GetInfoDataSpedizioneFormatoCompletedEventArgs e = await Attesa.Evento<GetInfoDataSpedizioneFormatoCompletedEventArgs>(h =>
                Utility.ChekDataSpedizioneAsync(2369, h));

            Assert.Equal("OK", e.Result.Esito);
            Assert.Equal(5, e.Result.iGGCasa);
            // The date must lie at least the 5 days of iGGCasa after today.
            Assert.True(e.Result.DataFuturaCasa >= DateTime.Today.AddDays(5));
        }
    }
}
