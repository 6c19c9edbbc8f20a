using TorvoLin.Manager;
using Xunit;

namespace TorvoLin.Tests
{
    /// <summary>
    /// The cart's promotion code (CarrelloView.Coupon_Click, WPF) is quoted with the payment data as the shown cart leaves them:
    /// LoadCarrello's ResetPreventivo(true) has set their ValorePrepagato to null, and PreventivoManager.AvviaFormPreventivoCarrello
    /// first calls GetDatiPagamento.
    /// </summary>
    public class CouponPaymentDataTests
    {
        [Fact]
        public void PaymentDataAfterACartResetGoWithoutPrepaid()
        {
            ClientDatiPagamento dati = new ClientDatiPagamento { TipoPagamento = "CC", IDTipoSpedizione = 2, ValorePrepagato = null };

            Assert.Equal("0", dati.GetDatiPagamento().UsaPrepagato);
        }
    }
}
