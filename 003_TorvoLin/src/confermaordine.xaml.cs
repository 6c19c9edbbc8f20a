/*
 * Closing dialog for sending an order or a publication, in success and error variants. On success
 * it copies the order id to the clipboard, clears the activated promo codes and shows payment
 * details that depend on the payment type. For card, PayPal and Amazon Pay it offers a pay-now
 * button that opens the payment page in the browser. When the user has MioDesign counters it
 * reports them before the dialog opens. For a publication it opens the finishing web page once the
 * modal dialog closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using WindowStyle = System.Windows.WindowStyle;
using ResizeMode = System.Windows.ResizeMode;
using System.Xml.Serialization;
using IxtaVo;
using SolviMex = IxtaVo.SolviMex;

namespace TorvoLin
{
    /// <summary>
    /// Interaction logic for ConfermaOrdine.xaml
    /// </summary>
    public partial class ConfermaOrdine : Window
    {
        /// <summary>
        /// Set only for payment types that show the pay-now button; PagaOra appends it to the
        /// payment link.
        /// </summary>
        int IDOrdine;
        SolviMex.DatiPagamento datiPagamento;
        public ConfermaOrdine()
        {
            this.InitializeComponent();
            if (App.IsBrivobex)
                this.logopy.Source = ImageUtility.ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/brivobex128x128.png");
        }

        /// <summary>
        /// Order success sets the header and text; the payment blocks are hidden first, so only the
        /// one matching the payment type shows.
        /// </summary>
        public void ShowDialogOk(int IDOrdine, CommonData.tagTipoInvio TipoInvio, SolviMex.DatiPagamento datiPagamento, string guidPubblicazione)
        {
            Clipboard.Clear();
            Clipboard.SetText(IDOrdine.ToString() );

            brdBoll.Visibility = Visibility.Collapsed;
            brdBon.Visibility = Visibility.Collapsed;
            
            this.datiPagamento = datiPagamento;
            App.MySettings.CodicePromoAttivato.Clear();
            btPaga.Visibility = Visibility.Collapsed;
            if (TipoInvio == CommonData.tagTipoInvio.Ordine)
            {
                txHeader.Text = "Ordine confermato";
                txInfoOrdine.Text = "Il tuo ordine è stato confermato correttamente.\r" +
                                    "\r" +
                                    "L'ID associato è: " + IDOrdine.ToString(); 
                // Online payments can be done now or later, so the OK button becomes "Paga più
                // tardi".
                if (datiPagamento.TipoPagamento == "CC" || datiPagamento.TipoPagamento == "PAYPAL" || datiPagamento.TipoPagamento == "AMZPAY")
                {
                    btPaga.Visibility = Visibility.Visible;
                    btOk.Content = "Paga più tardi";
                    this.IDOrdine = IDOrdine;
                }
                else
                {
                    if (datiPagamento.TipoPagamento == "BOLL")
                    {
                        euro.Text = App.CarrelloVM.Importo.ToString("N2");
                        // The placeholders are replaced in the text box itself, so a second call
                        // on the same window finds none left.
                        causale.Text = causale.Text.Replace("[numord]", IDOrdine.ToString()).Replace( "[utente]", App.MySettings.utenteManager.GetUser());
                        brdBoll.Visibility = Visibility.Visible;  
                    }
                    if (datiPagamento.TipoPagamento == "BONIF")
                    {
                        brdBon.Visibility = Visibility.Visible;
                        // C2 adds the current culture's currency symbol, while the BOLL amount
                        // above uses plain N2.
                        eurob.Text = App.CarrelloVM.Importo.ToString("C2");
                    }
                    btOk.Content = "Ok";
                }
            }
            else if (TipoInvio == CommonData.tagTipoInvio.Pubblicazione)
            {
                txHeader.Text = "Pubblicazione";
                txInfoOrdine.Text = "La tua opera è stata invata correttamente.\r" +
                                    "Verrai indirizzato ad una pagina web per terminare la pubblicazione";
            }

            // Statistics are sent only when at least one of the two counters is nonzero.
            if (App.MySettings.MioDesignSaved + App.MySettings.MioDesignUsed > 0)
            {
            IxtaVo.Utility.InviaSegnalazione(new SolviMex.DatiUtente { User = App.MySettings.utenteManager.GetUser(), IDUtente = App.MySettings.utenteManager.GetIDUtente() }, "stat MioDesign", App.MySettings.MioDesignSaved.ToString(), App.MySettings.MioDesignUsed.ToString(), App.VersioneZentazo);
            }
                // ShowDialog blocks, so the publication page below opens only after the user
                // closes this window.
                ShowDialog();

            if (TipoInvio == CommonData.tagTipoInvio.Pubblicazione)
            {
                System.Diagnostics.Process.Start("https://www.shop.example/pubblicaHE/default.aspx?GUID=" + guidPubblicazione.ToString());
            }
        }
        /// <summary>
        /// Only Ordine and Pubblicazione set the texts; any other type shows whatever the controls
        /// already held.
        /// </summary>
        public void ShowDialogErrore(string errore, CommonData.tagTipoInvio TipoInvio)
        {
            brdBoll.Visibility = Visibility.Collapsed;
            brdBon.Visibility = Visibility.Collapsed;
            btPaga.Visibility = Visibility.Collapsed;
            if (TipoInvio == CommonData.tagTipoInvio.Ordine)
            {
                txHeader.Text = "Ordine in errore";
                txInfoOrdine.Text = "Si è verificato un errore nella conferma dell'ordine.\r" +
                                    "\r" +
                                    "Dettaglio errore:\r" +
                                    errore;
            }
            else if (TipoInvio == CommonData.tagTipoInvio.Pubblicazione)
            {
                txHeader.Text = "Pubblicazione";
                txInfoOrdine.Text = "Si è verificato un errore nell'invio dell'opera.\r" +
                                    "\r" +
                                    "Dettaglio errore:\r" +
                                    errore;
            }
            ShowDialog();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the modal window.
            DialogResult = true;
        }

        private void PagaOrdine_Click(object sender, RoutedEventArgs e)
        {
            PagaOra();
        }

        /// <summary>
        /// Each online payment type reads its base link by key and falls back to a built-in one
        /// when the lookup returns an empty string, then appends the order id. Other types do
        /// nothing.
        /// </summary>
        private void PagaOra()
        {
            string indirizzo = "";
            if (datiPagamento.TipoPagamento == "CC")
            {
                indirizzo = App.storeViewModel.LinksSilver.GetLink("Pagamento");
                if (indirizzo == "")
                    indirizzo = "https://pay.shop.example/?IDOrdine=";
                indirizzo += IDOrdine.ToString();
            }
            else if (datiPagamento.TipoPagamento == "AMZPAY")
            {
                indirizzo = App.storeViewModel.LinksSilver.GetLink("AMZPAY");
                if (indirizzo == "")
                    indirizzo = "https://pay.shop.example/AmazonPay/?IDOrdine=";
                indirizzo += IDOrdine.ToString();
            }
            else if (datiPagamento.TipoPagamento == "PAYPAL")
            {
                indirizzo = App.storeViewModel.LinksSilver.GetLink("PAYPAL");
                if (indirizzo == "")
                    indirizzo = "https://pay.shop.example/paypal/?IDO=";
                indirizzo += IDOrdine.ToString();
            }
            else
                return;

            // If the browser can't be started, the exception is swallowed and the dialog stays
            // open so the user can retry or pay later.
            try
            {
                System.Diagnostics.Process.Start(indirizzo); 
                this.DialogResult = true;
            }
            catch
            {
            }
        }
    }
}
