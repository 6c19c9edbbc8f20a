using System.Collections.Generic;
using System.Threading.Tasks;
using IxtaVo.SolviMex;
using Xunit;

namespace IxtaVo.Tests
{
    [Collection("Jalretix")]
    public class CartCodeTests
    {
        /// <summary>
        /// A promotion code as wpromozioni takes it (14 letters or digits) goes split after the tenth character and, answered
        /// 300, is kept for the cart; the cart's quote (Preventivo) sends it whole and takes 301 as applicable.
        /// </summary>
        [Fact]
        public async Task AFourteenCharacterVoucherIsKeptForTheCartAndDiscountsItsQuote()
        {
            string valore = "SCONTOCARRELLO";
            EsitoPromozione esito = Utility.AttivaPromozione(92, valore.Substring(0, 10), valore.Substring(10), Utenti.Mario());
            List<PreventivoDettOrdine> righe = new List<PreventivoDettOrdine> { new PreventivoDettOrdine { IDFormato = 2369, NumCopie = 2, ScriptFormato = "" } };
            PreventivoV2CompletedEventArgs e = await Attesa.Evento<PreventivoV2CompletedEventArgs>(h =>
                Utility.PreventivoAsync(Utenti.Mario(), new DatiPagamento { IDTipoSpedizione = 2, TipoPagamento = "CC" }, righe, h, valore));

            Assert.Equal(300, esito.CodeEsitoPromo);
            Assert.Equal(301, e.Result.CodiceEsitoPromo);
            Assert.Equal(8.97, e.Result.TotSconto, 2); // 15% of 2 x 29.90
        }
    }
}
