/*
 * Button handlers for login, quotes, the cart, uploads and saved books in the main window, which
 * pass the work to ComunicazioniUtility, App.CarrelloVM, PreventivoManager and UploadManager.
 * Resending the upload logs in first and does nothing if login fails.
 */
using System.Windows;
using System.Windows.Controls;
using TorvoLin.Manager;
using CalroBex.StoreElement;

namespace TorvoLin
{
    public partial class H5Main
    {
        /// <summary>
        /// A deleted book is only hidden from the list, and its files stay on disk. The order is
        /// taken from the clicked button's Tag.
        /// </summary>
        private void EliminaLibro_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Sei sicuro?", "Elimina libro", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                var f = (sender as Button).Tag as Ordine;
                f.VisibileInLista = false;
                AggiornaCaptionLibriSalvati();
            }
        }

        /// <summary>
        /// Every overload ends in the two-argument form, and ViewUserInfo runs only after a
        /// successful login. The first flag passed to ComunicazioniUtility.DoLogin is always false,
        /// and errors are always reported.
        /// </summary>
        public bool DoLogin() { return DoLogin(false); }
        public bool DoLogin(bool NonMostrareAccessoInCorso, bool VerificaDatiCompleti = false)
        {
            bool resLogin = ComunicazioniUtility.DoLogin(false, NonMostrareAccessoInCorso, VerificaDaticompleti: VerificaDatiCompleti, segnalaerrore: true);
            if(resLogin)
                ViewUserInfo();
            return resLogin;
        }
        /// <summary>
        /// A call such as DoLogin(true) binds to this overload, because C# prefers a method without
        /// optional parameters over one that fills them with defaults.
        /// </summary>
        public bool DoLogin(bool NonMostrareAccessoInCorso) { return DoLogin(NonMostrareAccessoInCorso, false); }

        /// <summary>
        /// Returns false if either the payment and shipping dialog or the quote form is cancelled;
        /// in Brivobex mode no quote is shown and the result is always true.
        /// </summary>
        private bool PreventivoOrdine(Ordine ord)
        {
            if (!App.IsBrivobex)
            {
                PagamentoSpedizione pagamentoScelto = new PagamentoSpedizione();
                if (pagamentoScelto.ShowDialog().Value == false) { return false; }
                // The shipping cost written to dSped is never read.
                double dSped = 0;
                if (PreventivoManager.AvviaFormPreventivoOrdine(App.MySettings.DatiPagamento, ord, out dSped) == false)
                {
                    return false;
                }
            }
            return true;
        }

        private void OrdinaCarrello_Click(object sender, RoutedEventArgs e)
        {
            App.CarrelloVM.OrdinaCarrello(carrelloView);
        }

        private void btEliminaOrdiniUpload_Click(object sender, RoutedEventArgs e)
        {
            // Clears the upload list without checking for an upload in progress and without
            // logging in.
            UploadManager.ClearOrdiniUpload();
        }

        private void btReinviaOrdine_Click(object sender, RoutedEventArgs e)
        {
            if (!DoLogin()) return;
            UploadManager.AvviaUpload();
        }

        private void ButtonAnnullaOrdine_Click(object sender, RoutedEventArgs e)
        {
            UploadManager.CancelUpload();
        }

        private void btEliminaLibro_Click(object sender, RoutedEventArgs e)
        {
            // Removes App.ActiveOrdine, not an order linked to the clicked button.
            App.CarrelloVM.EliminaOrdine(App.ActiveOrdine);
        }
    }
}
