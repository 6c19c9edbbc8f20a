using TorvoLin.Manager;
using Xunit;

namespace TorvoLin.Tests
{
    /// <summary>
    /// The checkout's other address: the payment data pagamentospedizione.xaml fills, as the program sends it
    /// (ClientDatiPagamento.GetDatiPagamento). The view itself is WPF only.
    /// </summary>
    public class CheckoutAddressTests
    {
        [Fact]
        public void TheOtherAddressTheCheckoutBindsGoesWithTheOrder()
        {
            // The names pagamentospedizione.xaml binds its other-address boxes to.
            ClientDatiPagamento dati = new ClientDatiPagamento
            {
                TipoPagamento = "CC",
                HasIndirizzoAlternativo = true,
                NomeSpedizione = "Giulia Neri",
                Presso = "Studio Neri",
                Telefono = "3331234567",
                IndirizzoSpedizione = "Via Roma",
                CivicoSpedizione = "12",
                CittaSpedizione = "Torino",
                ProvinciaSpedizione = "TO",
                CapSpedizione = "10121",
                ValorePrepagato = new Prepagato()
            };

            IxtaVo.SolviMex.DatiPagamento inviati = dati.GetDatiPagamento();

            Assert.Equal("Giulia Neri", inviati.NomeSpedizione);
            Assert.Equal("Studio Neri", inviati.PressoSpedizione);
            Assert.Equal("3331234567", inviati.Telefono);
            Assert.Equal("Via Roma", inviati.IndirizzoSpedizione);
            Assert.Equal("12", inviati.CivicoSpedizione);
            Assert.Equal("Torino", inviati.CittaSpedizione);
        }
    }
}
