/*
 * Code-behind for the WPF cart view. Its click handlers act on the Ordine or Pocket bound to each
 * row, set App.ActiveOrdine and open editors or choice screens through App.h5Main and
 * App.CarrelloVM. Ordering and quoting are chained: PreventivoManager.CalcolaPreventivo runs
 * asynchronously, and a static callback updates the prepaid and payment data in App.MySettings and
 * then raises one of two static events. The constructor subscribes to those events so that a
 * finished quote either recomputes the cart quote or starts OrdinaCarrello. A format change builds
 * a new order by copying photo lists, rescaling page XAML and rebuilding the thumbnail archive; if
 * the view is hidden at that moment, the old and new orders are parked in lsorderschange until it
 * becomes visible. Most handlers that change the cart first call
 * App.LastPreventivo.ResetPreventivo(false) so an outdated quote is not shown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Drawing;
using Point = System.Windows.Point;

using Ionic.Zip;
using RenteTor;
using CalroBex;
using CalroBex.StoreElement;
using CalroBex.LibriElement;
using CommonData;
using CommonData.NodoElements;

using TorvoLin.Manager;
using TorvoLin.ViewModel;
using TorvoLin.Store2.Services;
using TorvoLin.MyUserControl;

namespace TorvoLin.CarrelloView
{
	public partial class CarrelloView : UserControl
	{
		/// <summary>
		/// Raised by PreventivoCompleted with the service result in EventArgsPreventivo, and raised
		/// with null sender and null arguments when a quote callback fails. It is static, so every
		/// handler added by any CarrelloView instance receives it.
		/// </summary>
		public static event EventHandler<EventArgsPreventivo> PreventivoVetrinaEnd;
		/// <summary>
		/// Raised by PreventivoCompletedOrdine only after a successful quote; the constructor's
		/// handler turns it into OrdinaCarrello, so placing an order always follows a freshly
		/// computed quote.
		/// </summary>
		public static event EventHandler<EventArgsPreventivo> InviaPreOrderend;
		/// <summary>
		/// Set by the "store" branch of Hyperlink_Click to the order whose promo link was followed,
		/// just before the store product page opens; it is static so code outside this view can
		/// read it.
		/// </summary>
		public static Ordine OrderSourceFromCarrello;
		private bool precheckPreventivo;
		/// <summary>
		/// Order from which the last format change, magazine, friend, thank-you or box action
		/// started; BtnCFScegli_Click reads it after the user picks a format in the list filled by
		/// CreaGenitori_Click.
		/// </summary>
		private Ordine oldord;
		/// <summary>
		/// Kept so UserControl_IsVisibleChanged can close the cover wizard opened by
		/// ModCopertinaPro_Click when the view is hidden.
		/// </summary>
		private wizardcopertina wizCopertine;
		/// <summary>
		/// Holds the old and the new order when CambiaFormato runs while the view is not visible;
		/// Grid_IsVisibleChanged runs ChangeFormato on them only if exactly two entries are
		/// present, and empties it on every visibility change.
		/// </summary>
		private List<Ordine> lsorderschange = new List<Ordine>();
		/// <summary>
		/// Same shape as DependencyObject.SetValue, so grdAgg2.SetValue can be passed to
		/// Dispatcher.Invoke to show or hide the conversion overlay.
		/// </summary>
		private delegate void UpdateDelegate(DependencyProperty dp, object value);
        //string to service
        private Dictionary<string, string> silverwcf = new Dictionary<string, string>();
        /// <summary>
        /// Maps the text of a file-service combo item to the value written into
        /// FileTransfer.Utility.Service; silverwcf does the same for IxtaVo.Utility.Service. A
        /// lookup runs only when the map is not empty, and a text missing from a non-empty map
        /// throws KeyNotFoundException.
        /// </summary>
        private Dictionary<string, string> silverfs = new Dictionary<string, string>();

        /// <summary>
        /// Binds the view to the shared cart view model and the quote group boxes to
        /// App.LastPreventivo and the active promo code; each DataContext is the object instance
        /// current at construction time.
        /// </summary>
        public CarrelloView()
        {
            InitializeComponent();
            DataContext = App.CarrelloVM;
            grdAgg.Visibility = System.Windows.Visibility.Collapsed;

            this.gbPreventivo.DataContext = App.LastPreventivo;
            this.gbSpese.DataContext = App.LastPreventivo;
            this.gbSconto.DataContext = App.MySettings.CodicePromoAttivato;

            // Applies justified alignment to the promo RichTextBox through the editing command,
            // with no command parameter.
            EditingCommands.AlignJustify.Execute(null, richPromo);

            // In Brivobex mode the cart-quote, promo, accessories and home buttons are hidden, so
            // the user cannot leave or requote from these buttons.
            if (App.IsBrivobex)
            {
                btPrevCarrello.Visibility = System.Windows.Visibility.Collapsed;
                btPromo.Visibility = System.Windows.Visibility.Collapsed;
                btAccessori.Visibility = System.Windows.Visibility.Collapsed;
                btHome.Visibility = System.Windows.Visibility.Collapsed;
            }

            // Instance handlers are attached to the static events, so a quote finished by the
            // static callbacks reaches this view even though the callbacks have no instance.
            PreventivoVetrinaEnd += new EventHandler<EventArgsPreventivo>(PagamentoSpedizione_PreventivoVetrinaEnd); ;
            InviaPreOrderend += new EventHandler<EventArgsPreventivo>(PagamentoSpedizione_PreorerEnd);
        }

        #region Event

        /// <summary>
        /// Recomputes the cart quote after a quote finishes. The event arguments are not read, so a
        /// failed quote raised with null arguments also leads here.
        /// </summary>
        void PagamentoSpedizione_PreventivoVetrinaEnd(object sender, EventArgsPreventivo e)
        {
            double spedizioneCorrieraCorrente = 0;
            // When the last quote carries a shipping id of zero or more, that shipping and payment
            // choice are copied into the payment settings and passed along; otherwise the cart
            // quote runs with null payment data. The out shipping cost is not used.
            if (App.LastPreventivo.IDSpedizione >= 0)
            {
                App.MySettings.DatiPagamento.IDTipoSpedizione = App.LastPreventivo.IDSpedizione;
                App.MySettings.DatiPagamento.TipoPagamento = App.LastPreventivo.IDPagamento;

                App.CarrelloVM.PreventivoCarrello(false, out spedizioneCorrieraCorrente, gridAttesa, App.MySettings.DatiPagamento);
                return;
            }
            App.CarrelloVM.PreventivoCarrello(false, out spedizioneCorrieraCorrente, gridAttesa, null);
        }

        /// <summary>
        /// Reached through InviaPreOrderend, so ordering starts only once the pre-order quote has
        /// completed successfully.
        /// </summary>
        void PagamentoSpedizione_PreorerEnd(object sender, EventArgsPreventivo e)
        {
            OrdinaCarrello();
        }

        #endregion



        #region Command On Items

        /// <summary>
        /// Removes the order bound to the clicked row; if the cart is then empty the initial screen
        /// is shown, so the user is not left on an empty cart.
        /// </summary>
        private void EliminaOrdine_Click(object sender, RoutedEventArgs e)
        {
            Ordine ord = (sender as Control).DataContext as Ordine;
            if (ord != null)
            {
                App.CarrelloVM.EliminaOrdine(ord);
                if( App.CarrelloVM.ActiveCarrello.Ordini.Count==0 )
                {
                    App.h5Main.ShowIniziale();
                }
            }
        }
        /// <summary>
        /// Clear(true) reports whether the cart was actually emptied; navigation happens only in
        /// that case.
        /// </summary>
        private void SvuotaCarrello_Click(object sender, RoutedEventArgs e)
        {
            if (App.CarrelloVM.Clear(true))
            {
                App.h5Main.ShowIniziale();
            }
        }
        /// <summary>
        /// Ordering does not start here: the quote's callback raises InviaPreOrderend, whose
        /// handler then calls OrdinaCarrello.
        /// </summary>
        private void OrdinaCarrello_Click(object sender, RoutedEventArgs e)
        {
            CalcolaPreventivoOrdine();
        }

        /// <summary>
        /// Runs the checks before submission and then hands the cart to CarrelloVM.OrdinaCarrello.
        /// A textile configuration error, a cart with nothing orderable or a cart-sync message
        /// containing "creato per te" blocks ordering outright. Any other sync message lets the
        /// user go on or stop. The photo-correction choice is settled before the progress bars are
        /// reset.
        /// </summary>
        private void OrdinaCarrello()
        {
            // True here means the user gives up correction: that path shows the acceptance dialog
            // and sets RichiediCorrezione to false. False leads to RichiediCorrezione = true.
            bool usacorrezione = false;
            
            if (!App.CarrelloVM.IsTessileOK())
            {
                MessageBox.Show("Attenzione i prodotti T-Shirt hanno un problema di configurazione devono essere eliminati e ricomposti", "Errore", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (!App.CarrelloOrdinabile())
            {
                MessageBox.Show("Aggiungi almeno un prodotto personalizzabile per eseguire il tuo ordine", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // An empty string means the carts are in sync. The "creato per te" test is
            // case-insensitive because the message is lowered first.
            string errcar = App.SycCarrelli(true);
            if (errcar != "" && errcar.ToLower().Contains("creato per te"))
            {
                MessageBox.Show(errcar, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Any other non-empty message is shown as a Yes/No question; answering No stops the
            // order.
            if (errcar != "" && MessageBox.Show(errcar, "Attenzione", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
            {
                return;
            }
            if (!App.IsBrivobex)
            {
                // With menu value 1 (outside Brivobex mode) the user is asked; answering No
                // selects no correction. For example, menu 0 outside Brivobex skips every branch
                // and correction is requested.
                if (App.MySettings.CorrezioneMenu == 1)//Cliente decide
                {
                    if (MessageBox.Show("Vuoi che eseguo la correzione per le foto che stai inviando?", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    {
                        usacorrezione = true;
                    }
                }
            }
            
            // Menu value 2 forces no correction in either mode, unless the Brivobex branch below
            // overrides it.
            if (App.MySettings.CorrezioneMenu == 2)//No Correzione
            {
                usacorrezione = true;
            }

            // In Brivobex mode with any menu value other than 0, this replaces both earlier
            // results: a stored NoAvviso of true gives usacorrezione false, so correction is
            // requested and no acceptance dialog is shown.
            if (App.IsBrivobex && App.MySettings.CorrezioneMenu != 0)
            {
                usacorrezione = !Remembermanager.GetRemember("CBRCORR001").NoAvviso;
            }
            if (usacorrezione == true)
            {
                // The acceptance dialog must be confirmed to continue without correction; closing
                // it with a false result cancels the whole order.
                accettazionenocorrezione f = new accettazionenocorrezione();
                if (f.ShowDialog().Value == false)
                {
                    return;
                }
                App.MySettings.utenteManager.RichiediCorrezione = false;
            }
            else
            {
                App.MySettings.utenteManager.RichiediCorrezione = true;
            }
            // The file bar gets grdAgg as its parent, and both bars restart from zero before the
            // view model begins sending.
            pbFile.Padre = this.grdAgg;
            pbFile.Value = 0; pbFile.Minimum = 0;
            pbOrder.Value = 0; pbOrder.Minimum = 0;

            App.CarrelloVM.OrdinaCarrello(this);
        }
        /// <summary>
        /// Prepares the view for a new transfer. FineInvio runs first because it re-enables the
        /// main menu and clears SendingOrder; the menu is disabled again afterwards, and the FTP
        /// stop flag is cleared so a previous cancel does not abort this transfer.
        /// </summary>
        public void AggiornaDatiInvio()
        {
            FineInvio();
            Utility.StopFTPTransfer = false;
            pbFile.Visualizza(Visibility.Visible);
            App.h5Main.MenuPrincipale.IsEnabled = false;        
        }

        /// <summary>
        /// Puts the transfer panel back to idle: hides the progress, clears every text and the
        /// preview image, and sets every bar to 0 out of 1. It also re-enables the main menu and
        /// sets SendingOrder to false, so calling it ends a send from the UI's point of view.
        /// </summary>
        public void FineInvio()
        {
            pbFile.Visualizza(Visibility.Collapsed);
            txtTitle.Text = "";
            txtnomefile.Text = "";
            txtnomefile.ToolTip = "";
            txtdimfile.Text = "";
            txtnumfile.Text = "";
            txtnumorder.Text = "";
            imgOrder.Source = null;

            pbFile.Maximum = 1;
            pbOrder.Maximum = 1;
            pbCarrello.Maximum = 1;
            pbFile.Value = 0;
            pbOrder.Value = 0;
            pbCarrello.Value = 0;

            App.h5Main.MenuPrincipale.IsEnabled = true;
            App.mainViewModel.SendingOrder = false;
        }
        /// <summary>
        /// Updates the progress panel from one transfer notification; it may be called many times
        /// per file.
        /// </summary>
        public void AggiornaDatiInvio(SendDataEventArgs e)
        {
            // The preview is loaded only when "ignore image" is unchecked and the file name
            // differs from the one shown, so repeated updates for the same file do not reload it.
            // A load failure falls back to the packaged noimage picture.
            if (cbignoraimage.IsChecked.Value == false && txtnomefile.Text!= System.IO.Path.GetFileName(e.CurrentFile))
            {
                try { imgOrder.Source = ImageUtility.ImageManipulation.ImageFromStringWithotException(e.CurrentFile, 150); }
                catch { imgOrder.Source = ImageUtility.ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/noimage.jpg"); }
            }
            if (txtTitle.Text != e.Titolo )
            {
                txtTitle.Text = e.Titolo;
            }
            txtnomefile.Text = System.IO.Path.GetFileName(e.CurrentFile);
            txtnomefile.ToolTip = e.CurrentFile;
            // Sizes are shown in kilobytes without decimals, with culture-dependent grouping:
            // 1,536,000 of 3,072,000 bytes gives "1,500 KB di 3,000 KB".
            txtdimfile.Text = (e.DimensioneFileInviata / 1024d).ToString("N0") + " KB di " + (e.DimensioneFileTotale / 1024d).ToString("N0") + " KB";
            txtnumfile.Text = "Files inviati " + e.NumeroFilesTransfered.ToString() + " di " + e.NumeroFilesToTransfer.ToString();
            txtnumorder.Text = "Invio prodotti " + e.NumeroOrderTransfered.ToString() + " di " + App.CarrelloVM.ActiveCarrello.Ordini.Count.ToString();
                      
            pbFile.Maximum = e.DimensioneFileTotale;
            pbOrder.Maximum = e.NumeroFilesToTransfer;
            pbCarrello.Maximum = App.CarrelloVM.ActiveCarrello.Ordini.Count;

            pbFile.Value = e.DimensioneFileInviata;
            // Nested progress: files done plus the fraction of the current file. Example: 2 files
            // done and 512 of 1024 bytes sent gives 2.5. The cart bar adds the completed orders
            // (NumeroOrderTransfered minus one, so that counter is 1-based) plus the fraction of
            // the current order: order 3 with 2.5 of 5 files gives 2.5.
            pbOrder.Value = e.NumeroFilesTransfered + (pbFile.Value / pbFile.Maximum);
            pbCarrello.Value = (e.NumeroOrderTransfered - 1) + pbOrder.Value / pbOrder.Maximum;
        }
        private void TornaIndietro_Click(object sender, MouseButtonEventArgs e)
        {
            App.h5Main.ShowIniziale();
        }
        /// <summary>
        /// Opens the photo editor that matches the order's format: four listed format ids go to the
        /// box-print screen, formats tagged FotoTessera go to the ID-photo screen, and all others
        /// go to photo print. If the format info is not found, nothing opens.
        /// </summary>
        private void SfogliaFoto_Click(object sender, RoutedEventArgs e)
        {
            Ordine ord = (sender as Control).DataContext as Ordine;
            if (ord == null)
            {
                return;
            }
            App.ActiveOrdine = ord;
            if (App.ActiveOrdine.NodoFormato.Formato == 8941 || App.ActiveOrdine.NodoFormato.Formato == 8969 || App.ActiveOrdine.NodoFormato.Formato == 8976 || App.ActiveOrdine.NodoFormato.Formato == 8977)
            {
                App.CarrelloVM.main.ShowInBoxPrint();
                return;
            }
            var info=App.GetFormato(App.ActiveOrdine);
            if (info == null)
            {
                return;
            }
            if (info.Tags.Contains("FotoTessera"))
            {
                App.CarrelloVM.main.ShowFotoTessera();
                return;
            }
            App.CarrelloVM.main.ShowFotoPrint();
        }
        /// <summary>
        /// Applies a copy count typed in the row's text box. The quote is reset on every change,
        /// even when the text is not a valid number.
        /// </summary>
        private void NumCopie_Changed(object sender, TextChangedEventArgs e)
        {
            App.LastPreventivo.ResetPreventivo(false);
            Ordine ord = (sender as Control).DataContext as Ordine;
            if (ord == null)
            {
                return;
            }
            Nodo node = ord.GetNodoformato().Nodes.FindChildByName("Tags");
            bool isFototessera = false;
            // Orders whose format node has a string "Tags" value containing FotoTessera or
            // OverrideCopieCarrello are treated alike here.
            if (node != null && node is NodoValueString)
            {
                isFototessera = ( (((NodoValueString)node).Valore.Contains("FotoTessera")) || 
                                    ((NodoValueString)node).Valore.Contains("OverrideCopieCarrello"));
            }
            // Since && binds tighter than ||, this accepts any non-photo format, plus photo
            // formats carrying one of those tags. Plain photo orders ignore this box.
            if (ord.Info.FormatoType != TipoFormato.Foto || ord.Info.FormatoType == TipoFormato.Foto && isFototessera)
            {
                TextBox txt = sender as TextBox;
                // Non-numeric text or a value of zero or less leaves the count unchanged.
                // Non-photo orders store it on the order; photo orders store it on their first
                // file.
                int copie = 0; int.TryParse(txt.Text, out copie);
                if (copie>0)
                {
                    if (ord.Info.FormatoType != TipoFormato.Foto)
                    {
                        ord.NumeroCopie = copie;
                    }
                    else
                    {
                        ord.Files[0].NumCopie = copie;
                    }
                }
                // The friend order follows the main count scaled by its step: 3 copies with
                // CopieStep 2 gives 6.
                if (copie > 0 && ord.OrdineFriend != null)
                {
                    ord.OrdineFriend.NumeroCopie = copie * ord.OrdineFriend.Info.CopieStep;
                    ord.NotifyPropertyChanged("OrdineFriend");
                }
                ord.NotifyPropertyChanged("NumeroCopie");
            }
        }
        private void PreventivoCarrello_Click(object sender, RoutedEventArgs e)
        {
            CalcolaPreventivo();
        }
        /// <summary>
        /// Starts the quote shown in the cart. It stops on a textile configuration error or a
        /// refused login; the result arrives asynchronously in PreventivoCompleted.
        /// </summary>
        private void CalcolaPreventivo()
        {
            //verifica se i prodotti t-shirt hanno associato un modello valido altrimenti genero errore blocco il tutto;
            if (!App.CarrelloVM.IsTessileOK())
            {
                MessageBox.Show("Attenzione i prodotti T-Shirt hanno un problema di configurazione devono essere eliminati e ricomposti", "Errore", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (!App.h5Main.DoLogin())
            {
                return;
            }
            PreventivoManager.CalcolaPreventivo(PreventivoCompleted);
        }

        /// <summary>
        /// Static quote callback. It stores the prepaid data in the payment settings, links it to
        /// App.LastPreventivo, sets the pickup-point flag and raises PreventivoVetrinaEnd with the
        /// result. A null event or null result is turned into an exception, so every failure raises
        /// the event with null arguments.
        /// </summary>
        private static void PreventivoCompleted(object sender, IxtaVo.SolviMex.PreventivoV2CompletedEventArgs e)
        {
            try
            {
                if (e != null)
                {
                    if (e.Result != null)
                    {
                        try
                        {
                            // The prepaid share is the smaller of the prepaid total and the
                            // amount: total 50 and amount 30 gives 30, total 20 gives 20.
                            // UsaPrepagatoOK tests the service's QuotaPrepagato. A new Prepagato
                            // starts with UsaPrepagato false, while an existing one keeps the
                            // user's earlier choice.
                            if (App.MySettings.DatiPagamento.ValorePrepagato == null)
                            {
                                App.MySettings.DatiPagamento.ValorePrepagato = new Prepagato { TotalePrepagato = e.Result.TotalePrepagato, QuotaPrepagato = e.Result.TotalePrepagato > e.Result.Importo ? e.Result.Importo : e.Result.TotalePrepagato, UsaPrepagatoOK = e.Result.TotalePrepagato > 0 && e.Result.QuotaPrepagato > 0, UsaPrepagato = false };
                            }
                            else
                            {
                                App.MySettings.DatiPagamento.ValorePrepagato.TotalePrepagato = e.Result.TotalePrepagato;
                                App.MySettings.DatiPagamento.ValorePrepagato.QuotaPrepagato = e.Result.TotalePrepagato > e.Result.Importo ? e.Result.Importo : e.Result.TotalePrepagato;
                                App.MySettings.DatiPagamento.ValorePrepagato.UsaPrepagatoOK = e.Result.TotalePrepagato > 0 && e.Result.QuotaPrepagato > 0;
                            }
                        }
                        catch
                        {
                            // Any failure while reading prepaid data falls back to an empty
                            // Prepagato and zero prepaid values on the last quote, so the quote is
                            // still published.
                            App.MySettings.DatiPagamento.ValorePrepagato = new Prepagato();
                            App.LastPreventivo.TotalePrepagato = 0;
                            App.LastPreventivo.QuotaPrepagato = 0;
                        }

                        App.LastPreventivo.ValorePrepagato = App.MySettings.DatiPagamento.ValorePrepagato;
                        // Pickup-point delivery is disabled whenever the service reports PudoOK as
                        // 0.
                        App.MySettings.DatiPagamento.DisablePudo = e.Result.PudoOK == 0;
                        if (PreventivoVetrinaEnd != null)
                        {
                            PreventivoVetrinaEnd(null, new EventArgsPreventivo { Preventivo = e.Result });
                        }
                    }
                    else
                    {
                        throw new Exception("Errore nel calcolo del preventivo");
                    }
                }
                else
                {
                    throw new Exception("Errore nel calcolo del preventivo");
                }
            }
            catch (Exception)
            {
                if (PreventivoVetrinaEnd != null)
                {
                    PreventivoVetrinaEnd(null, null);
                }
            }
        }

        /// <summary>
        /// Same checks as CalcolaPreventivo, but the callback raises InviaPreOrderend, which leads
        /// to OrdinaCarrello.
        /// </summary>
        private void CalcolaPreventivoOrdine()
        {
            //verifica se i prodotti t-shirt hanno associato un modello valido altrimenti genero errore blocco il tutto;
            if (!App.CarrelloVM.IsTessileOK())
            {
                MessageBox.Show("Attenzione i prodotti T-Shirt hanno un problema di configurazione devono essere eliminati e ricomposti", "Errore", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (!App.h5Main.DoLogin())
            {
                return;
            }
            PreventivoManager.CalcolaPreventivo(PreventivoCompletedOrdine);
        }

        /// <summary>
        /// Repeats the prepaid handling of PreventivoCompleted step for step; only the success
        /// event differs, and that event is what starts ordering.
        /// </summary>
        private static void PreventivoCompletedOrdine(object sender, IxtaVo.SolviMex.PreventivoV2CompletedEventArgs e)
        {
            try
            {
                if (e != null)
                {
                    if (e.Result != null)
                    {
                        try
                        {
                            if (App.MySettings.DatiPagamento.ValorePrepagato == null)
                            {
                                App.MySettings.DatiPagamento.ValorePrepagato = new Prepagato { TotalePrepagato = e.Result.TotalePrepagato, QuotaPrepagato = e.Result.TotalePrepagato > e.Result.Importo ? e.Result.Importo : e.Result.TotalePrepagato, UsaPrepagatoOK = e.Result.TotalePrepagato > 0 && e.Result.QuotaPrepagato > 0, UsaPrepagato = false };
                            }
                            else
                            {
                                App.MySettings.DatiPagamento.ValorePrepagato.TotalePrepagato = e.Result.TotalePrepagato;
                                App.MySettings.DatiPagamento.ValorePrepagato.QuotaPrepagato = e.Result.TotalePrepagato > e.Result.Importo ? e.Result.Importo : e.Result.TotalePrepagato;
                                App.MySettings.DatiPagamento.ValorePrepagato.UsaPrepagatoOK = e.Result.TotalePrepagato > 0 && e.Result.QuotaPrepagato > 0;
                            }
                        }
                        catch
                        {
                            App.MySettings.DatiPagamento.ValorePrepagato = new Prepagato();
                            App.LastPreventivo.TotalePrepagato = 0;
                            App.LastPreventivo.QuotaPrepagato = 0;
                        }

                        App.LastPreventivo.ValorePrepagato = App.MySettings.DatiPagamento.ValorePrepagato;
                        App.MySettings.DatiPagamento.DisablePudo = e.Result.PudoOK == 0;
                        if (InviaPreOrderend != null)
                        {
                            InviaPreOrderend(null, new EventArgsPreventivo { Preventivo = e.Result });
                        }
                    }
                    else
                    {
                        throw new Exception("Errore nel calcolo del preventivo");
                    }
                }
                else
                {
                    throw new Exception("Errore nel calcolo del preventivo");
                }
            }
            catch (Exception)
            {
                if (PreventivoVetrinaEnd != null)
                {
                    PreventivoVetrinaEnd(null, null);
                }
            }
        }

        /// <summary>
        /// Makes the row's order active, then builds and shows its preview with an empty page list
        /// and zero sizes.
        /// </summary>
        private void AnteprimaLibro_Click(object sender, RoutedEventArgs e)
        {
            Ordine ord = (sender as Control).DataContext as Ordine;
            if (ord != null)
            {
                App.ActiveOrdine = ord;
                App.CarrelloVM.main.CreatePreview(ord, "", true, 0, 0);
                App.CarrelloVM.main.ShowPreview();
            }
        }

        /// <summary>
        /// Follows the same steps as the preview button: the active order is set and the full
        /// preview is built and shown.
        /// </summary>
        private void DedicaLibro_Click(object sender, RoutedEventArgs e)
        {
            Ordine ord = (sender as Control).DataContext as Ordine;
            if (ord != null)
            {
                App.ActiveOrdine = ord;
                App.CarrelloVM.main.CreatePreview(ord, "", true, 0, 0);
                App.CarrelloVM.main.ShowPreview();
            }
        }

        /// <summary>
        /// Opens the book editor for the row's order with an empty page argument, false and -1.
        /// </summary>
        private void ModificaLibro_Click(object sender, RoutedEventArgs e)
        {
            Ordine ord = (sender as Control).DataContext as Ordine;
            if (ord != null)
            {
                App.ActiveOrdine = ord;
                App.CarrelloVM.main.ModificaLibro(ord, "", false, -1);
            }
        }

        /// <summary>
        /// Opens the store so another product can be added to the cart.
        /// </summary>
        private void AddProdotto_Click(object sender, RoutedEventArgs e)
        {
            App.h5Main.ShowStore("Store");
        }
        /// <summary>
        /// Opens the cover choice that fits the order. Orders with general graphics info use the
        /// store's format node. Custom covers pick a composer by their format id, using the
        /// Genitori composer when the cover type is "Genitori" and Full otherwise. All other orders
        /// open the griffe wizard or the standard cover choice.
        /// </summary>
        private void ScegliCopertina_Click(object sender, RoutedEventArgs e)
        {
            Ordine ord = (sender as Control).DataContext as Ordine;
            if (ord == null)
            {
                return;
            }
            //reset preventivo
            App.LastPreventivo.ResetPreventivo(false);

            App.ActiveOrdine = ord;

            // Orders with general graphics info open cover choice from the store format.
            // The branches below are then skipped.
            if (App.ActiveOrdine.InfoGeneraliGraphics != null)
            {
                //genero un nodo dall'id formato del item info generali e lo passo
                var thisformato= App.storeViewModel.GetFormato(App.ActiveOrdine.Info.IDFormato);
                App.h5Main.ShowSceltaCopertine(thisformato.NodoFormato, ProvenienzaOrdine.Carrello);
                return;
            }
            if (App.ActiveOrdine.OrdineCopertinaPersonalizzata != null)
            {
                //copertine personalizzate IEN
                TipoComposerCopertine tc = TipoComposerCopertine.Full;
                if (App.ActiveOrdine.OrdineCopertinaPersonalizzata.TipoCopertina == "Genitori")
                {
                    tc = TipoComposerCopertine.Genitori;
                }
                // Only these four custom-cover format ids have a composer; for any other id no
                // screen opens.
                if (App.ActiveOrdine.OrdineCopertinaPersonalizzata.IDFormato == 13833)
                {
                    App.h5Main.ShowCopertineIEN(tc, ord, this);
                    return;
                }
                if (App.ActiveOrdine.OrdineCopertinaPersonalizzata.IDFormato == 13890)
                {
                    App.h5Main.ShowCopertineRicami(tc, ord, this);
                    return;
                }
                if (App.ActiveOrdine.OrdineCopertinaPersonalizzata.IDFormato == 14089)
                {
                    App.h5Main.ShowCopertineRicordi(tc, ord, this);
                    return;
                }
                if (App.ActiveOrdine.OrdineCopertinaPersonalizzata.IDFormato == 14316)
                {
                    App.h5Main.ShowCopertineFoil(tc, ord, this);
                    return;
                }
            }
            else
            {
                //controllo se il formato è personalizzato per la gestione delle copertine griffe e avvio il wizard altrimenti ramo standard
                var itemfromat = App.storeViewModel.GetFormato(App.ActiveOrdine.Info.IDFormato);
                // Formats flagged for the griffe wizard open it with the page aspect ratio instead
                // of the standard choice.
                if (itemfromat.ItemInfo.WizardGriffe)
                {
                    // Width divided by height of a single page, e.g. 20 by 30 gives about 0.667.
                    double rasap = itemfromat.PaginaWidth / itemfromat.PagineHeight;

                    griffecomposer.OpenGriffeComposer(rasap,true);
                    return;
                }
                App.h5Main.ShowSceltaCopertine(ord.NodoFormato, ProvenienzaOrdine.Carrello);
            }
        }
        /// <summary>
        /// Opens the box choice for the row's order, taking the node from the store format when the
        /// order has general graphics info, as the cover choice does.
        /// </summary>
        private void ScegliValigia_Click(object sender, RoutedEventArgs e)
        {
            App.LastPreventivo.ResetPreventivo(false);
            Ordine ord = (sender as Control).DataContext as Ordine;
            if (ord == null)
            {
                return;
            }
            App.ActiveOrdine = ord;
            if (App.ActiveOrdine.InfoGeneraliGraphics != null)
            {
                var thisformato = App.storeViewModel.GetFormato(App.ActiveOrdine.Info.IDFormato);
                App.h5Main.ShowSceltaScatole(thisformato.NodoFormato, ProvenienzaOrdine.Carrello);
                return;
            }
            App.h5Main.ShowSceltaScatole(ord.NodoFormato,ProvenienzaOrdine.Carrello);
        }

        /// <summary>
        /// Opens the cover choice for a pocket item; if its format is no longer in the price list a
        /// message is shown. A pocket with a custom cover opens the Genitori composer.
        /// </summary>
        private void ScegliCopertinaPocket_Click(object sender, RoutedEventArgs e)
        {
            App.LastPreventivo.ResetPreventivo(false);
            var pocket = (sender as Control).DataContext as Pocket;
            App.ActivePocket = pocket;
            var node_formato = App.Listino.GetNodoByFormato(pocket.IdFormato);
            if (node_formato == null)
            {
                MessageBox.Show("Il formato scelto non è più presente nel nostro listino");
                return;
            }
            if (App.ActivePocket.CopertinaPersonalizzataPocket != null)
            {
                App.h5Main.ShowCopertineIEN(TipoComposerCopertine.Genitori, pocket, this);
            }
            else
            {
                App.h5Main.ShowSceltaCopertine(node_formato, ProvenienzaOrdine.Pocket);
            }
        }


        /// <summary>
        /// Stores a positive typed count on the pocket; other input leaves it unchanged, though the
        /// quote is reset in any case.
        /// </summary>
        private void NumCopiePocket_Changed(object sender, TextChangedEventArgs e)
        {
            App.LastPreventivo.ResetPreventivo(false);
            Pocket p = (sender as Control).DataContext as Pocket;
            if (p != null)
            {
                TextBox txt = sender as TextBox;
                int copie = 0; int.TryParse(txt.Text, out copie);
                if (copie > 0)
                {
                    p.Copie = copie;
                }
            }
        }

        #endregion

        #region Coupon
        /// <summary>
        /// Opens the promo window, then recomputes the quote only when an active promo code is
        /// non-empty. Before recomputing, the shipping type is set to 2 and the payment type to
        /// "CC".
        /// </summary>
        private void Coupon_Click(object sender, RoutedEventArgs e)
        {
            wpromozioni.Apri(App.h5Main, 1, "");
            if (App.MySettings.CodicePromoAttivato != null && App.MySettings.CodicePromoAttivato.CodicePromo != "")
            {
                App.MySettings.DatiPagamento.IDTipoSpedizione = 2;
                App.MySettings.DatiPagamento.TipoPagamento = "CC";
                double spedizioneCorrieraCorrente;
                App.CarrelloVM.PreventivoCarrello(false, out spedizioneCorrieraCorrente, gridAttesa, App.MySettings.DatiPagamento);
            }
        }
        #endregion
        #region ScegliCornice
        /// <summary>
        /// Opens the accessory detail panel over the view when the order's store format has detail
        /// with at least one format id; otherwise the click does nothing beyond resetting the
        /// quote.
        /// </summary>
        private void ScegliCornice_Click(object sender, RoutedEventArgs e)
        {
            App.LastPreventivo.ResetPreventivo(false);
            App.ActiveOrdine = (Ordine)((FrameworkElement)sender).DataContext;
            //prodotti accessori controllo
            var itemfromat = App.storeViewModel.GetFormato(App.ActiveOrdine.IDFormato);
            if (itemfromat.ItemDettaglio != null && itemfromat.ItemDettaglio.IDFormati.Count > 0)
            {
                this.accessoridet.Init(itemfromat.ItemDettaglio);
                this.accessoridet.Visibility = Visibility.Visible;
                return;
            }
            //fine prodotti accessori
        }
        #endregion
        #region Accessori
        /// <summary>
        /// Opens the accessories store with no preselection, marked as coming from the cart.
        /// </summary>
        private void Accessori_Click(object sender, RoutedEventArgs e)
        {
            App.h5Main.ShowStoreAccessori(null, ProvenienzaOrdine.Carrello);
        }
        #endregion

        /// <summary>
        /// Opens the frame choice, taking the node from the store format when the order has general
        /// graphics info, like the cover and box choices.
        /// </summary>
        private void ScegliBordo_Click(object sender, RoutedEventArgs e)
        {
            App.LastPreventivo.ResetPreventivo(false);
            Ordine ord = (sender as Control).DataContext as Ordine;
            if (ord == null)
            {
                return;
            }
            App.ActiveOrdine = ord;
            if (App.ActiveOrdine.InfoGeneraliGraphics != null)
            {
                var thisformato = App.storeViewModel.GetFormato(App.ActiveOrdine.Info.IDFormato);
                App.h5Main.ShowSceltaCornici(thisformato.NodoFormato, ProvenienzaOrdine.Carrello);
                return;
            }
            App.h5Main.ShowSceltaCornici(ord.NodoFormato, ProvenienzaOrdine.Carrello);
        }
        #region Accessori Correlati
        /// <summary>
        /// Makes the row's order active and shows the related-products box over the view's root
        /// Grid.
        /// </summary>
        private void ScegliAccessorio_Click(object sender, RoutedEventArgs e)
        {
            var ord = (sender as Control).DataContext as Ordine;
            if (ord != null)
            {
                App.ActiveOrdine = ord;
                ShowBoxCorrelati((Grid)Content);
            }
        }

        /// <summary>
        /// Returns true only when the related-products box has opened. A parent that is not a Grid,
        /// or a format without related tags, returns false silently. Tags that yield no products
        /// show a message.
        /// </summary>
        private bool ShowBoxCorrelati(FrameworkElement Parent)
        {
            if (!(Parent is Grid)) { return false; }

            var theinfo = App.GetFormato(App.ActiveOrdine);
            if (theinfo != null && theinfo.TagsCorrelati != null && theinfo.TagsCorrelati.Count > 0)
            {
                boxcorrelati bx = new boxcorrelati();
                if (bx.LoadData(theinfo.TagsCorrelati, theinfo.ItemInfo.DesBreve) > 0)
                {
                    // Removing the handler before adding it keeps it from being attached twice to
                    // the box.
                    bx.ClickCorrelatiCreaOra -= new boxcorrelati.RoutedEventClickHandler(bx_ClickCorrelatoCreaOra);
                    bx.ClickCorrelatiCreaOra += new boxcorrelati.RoutedEventClickHandler(bx_ClickCorrelatoCreaOra);

                    // The box spans every row and column of the parent grid and has the highest
                    // z-index, so it covers the whole view.
                    int rowspan = (((Grid)Parent).RowDefinitions != null) ? ((Grid)Parent).RowDefinitions.Count : 0;
                    int colspan = (((Grid)Parent).ColumnDefinitions != null) ? ((Grid)Parent).ColumnDefinitions.Count : 0;

                    if (colspan > 0)
                    {
                        Grid.SetColumnSpan(bx, colspan);
                    }
                    if (rowspan > 0)
                    {
                        Grid.SetRowSpan(bx, rowspan);
                    }
                    Panel.SetZIndex(bx, Int32.MaxValue);
                    if (bx.OpenBoxCorrelati(0, Parent))
                    {
                        return true;
                    }
                }
                else
                {
                    MessageBox.Show("Pe questo prodotto al momento non sono disponibili accessori", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            return false;
        }
        /// <summary>
        /// Adds the product carried in OriginalSource to the cart through the easy composer; a null
        /// product shows a message instead.
        /// </summary>
        private void bx_ClickCorrelatoCreaOra(object sender, RoutedEventArgs e)
        {
            var theprod = (ProductInfo)e.OriginalSource;
            if (theprod == null)
            {
                MessageBox.Show("Prodotto non trovato aggiorna il tuo listino o contatta il nostro servizio clienti ");
                return;
            }
            App.storeViewModel.AggiungiCarrello(theprod, TipoComposer.EasyComposer);
        }
        #endregion
        private void CambiaFaceoff_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Returns to the initial screen.
        /// </summary>
        private void Home_Click(object sender, RoutedEventArgs e)
        {
            App.h5Main.ShowIniziale();
        }
        /// <summary>
        /// Raises the stop flag for the FTP transfer and puts the panel back to idle at once.
        /// </summary>
        private void AnnullaInvioFTP_Click(object sender, RoutedEventArgs e)
        {
            Utility.StopFTPTransfer = true;
            FineInvio();
        }



        #region cambioformato
        /// <summary>
        /// Lists parent formats for a copy of the book. A format qualifies if its spread ratio
        /// (twice the page width over the height) is within 0.07 of the current one, its format
        /// number differs, and it carries the Genitori tag. Example: 20 by 30 pages give 1.333; 21
        /// by 31.5 also give 1.333 and match, while 30 by 30 give 2 and do not.
        /// </summary>
        private void CreaGenitori_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Vuoi creare una copia del libro in un formato genitore", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }
            //reset preventivo
            App.LastPreventivo.ResetPreventivo(false);
            this.oldord = (sender as Control).DataContext as Ordine;
            var formatoCorrente = App.GetFormato(oldord);
            if (formatoCorrente == null)
            {
                MessageBox.Show("Il formato del suo libro non è più disponibile ");
                return;
            }
            double rapportoCorrente = (formatoCorrente.PaginaWidth * 2) / formatoCorrente.PagineHeight;
            ObservableCollection<ProductInfo> Lista = new ObservableCollection<ProductInfo>(
                    App.storeViewModel.AllFormati.Where(x => Math.Abs(((x.PaginaWidth * 2) / x.PagineHeight) - (rapportoCorrente)) <= 0.07 && !(x.NodoFormato.Formato == formatoCorrente.NodoFormato.Formato)).ToList()
                );
            Lista = new ObservableCollection<ProductInfo>(Lista.Where(x => x.Tags.Contains("Genitori")));
            // More than ten results are grouped by Gruppo, with groups sorted by Gruppo.Titolo
            // descending and items by DesPagine ascending; a short list is bound as it is.
            if (Lista.Count > 10) //ramo divido per gruppo
            {
                ICollectionView view = CollectionViewSource.GetDefaultView(Lista);
                view.GroupDescriptions.Add(new PropertyGroupDescription("Gruppo"));
                view.SortDescriptions.Add(new System.ComponentModel.SortDescription("Gruppo.Titolo", System.ComponentModel.ListSortDirection.Descending));
                view.SortDescriptions.Add(new System.ComponentModel.SortDescription("DesPagine", System.ComponentModel.ListSortDirection.Ascending));
                this.listaFormati.ItemsSource = view;
            }
            else //ramo semplice
            {
                this.listaFormati.ItemsSource = Lista;
            }

            // The panel is shown and its child fades in from 0 to 1 over 500 ms.
            this.brdCambioFormato.Visibility = System.Windows.Visibility.Visible;
            DoubleAnimation da = new DoubleAnimation();
            da.Duration = new System.Windows.Duration(new TimeSpan(0, 0, 0, 0, 500));
            da.From = 0;
            da.To = 1;
            ((Border)this.brdCambioFormato.Child).BeginAnimation(Border.OpacityProperty, da);
        }
        /// <summary>
        /// Starts a format change from the order saved in oldord to the product bound to the
        /// clicked entry; a button without data does nothing.
        /// </summary>
        private void BtnCFScegli_Click(object sender, RoutedEventArgs e)
        {
            if (((FrameworkElement)sender).DataContext == null)
            {
                return;
            }
            var prod = (ProductInfo)((FrameworkElement)sender).DataContext;
            CambiaFormato(prod, this.oldord,false);
        }

        /// <summary>
        /// Hides the format-change panel without changing anything.
        /// </summary>
        private void ChiudiCF_Click(object sender, RoutedEventArgs e)
        {
            this.brdCambioFormato.Visibility = System.Windows.Visibility.Collapsed;
        }
        #endregion

        /// <summary>
        /// Creates a new order for the chosen product and makes it active. A plain change first
        /// opens the cover choice, while an insert does not. IsVisible is tested after that
        /// navigation: a hidden view parks the pair, which Grid_IsVisibleChanged later hands to
        /// ChangeFormato. A visible view converts at once.
        /// </summary>
        private void CambiaFormato(ProductInfo info, Ordine oldord,bool inserto=false)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            Ordine newOrdine = OrdineManager.CreaNuovoOrdine(info.ItemInfo);
            var nodeformato= App.Listino.GetNodoByFormato(info.ItemInfo.IDFormato);
            newOrdine.NodoFormato = nodeformato;
            App.ActiveOrdine = newOrdine;
            if (!inserto)
            {
                App.h5Main.ShowSceltaCopertine(newOrdine.NodoFormato, ProvenienzaOrdine.Carrello);
            }
            Mouse.OverrideCursor = null;

            //metto i due ordini nella lista per verificare il reset delle foto se necessario alla visualizzazione
            
            lsorderschange.Clear();
            if (!IsVisible)
            {
                lsorderschange.Add(oldord);
                lsorderschange.Add(newOrdine);
            }
            else
            {
                if(!inserto)
                {
                    ChangeFormato(oldord, newOrdine);
                }
                else
                {
                    InsertFormato(oldord, newOrdine);
                }
            }
        }

        /// <summary>
        /// Moves a book's content to a new format. The new order is registered among the saved
        /// books, and the photo list, photo map and PDF list are copied over with overwrite. A
        /// fresh book is created for the new format, using the old book's rotation setting. Each
        /// old page is then copied or rescaled into it, its thumbnail archive is rebuilt, the book
        /// XML and cover images are saved, and the editor opens on the result.
        /// </summary>
        private void ChangeFormato(Ordine oldord, Ordine ord)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            App.ActiveLibriSalvati.Ordini.Add(ord);
            new FileInfo(Path.Combine(oldord.DirectoryBase, "listaFoto.xml")).CopyTo(Path.Combine(ord.DirectoryBase, "listaFoto.xml"), true);
            new FileInfo(Path.Combine(oldord.DirectoryBase, "FotoMaps.xml")).CopyTo(Path.Combine(ord.DirectoryBase, "FotoMaps.xml"), true);
            new FileInfo(Path.Combine(oldord.DirectoryBase, "listaPDF.xml")).CopyTo(Path.Combine(ord.DirectoryBase, "listaPDF.xml"), true);
            Libro lib_corrente = LibroManager.ReadFromXML(oldord.FileLibro.FileName);

            //caricare il file prima
            Libro lib = LibroManager.CreateLibro(App.Listino, ord.IDFormato, App.IsBrivobex, oldord.RuotaMisure, ord.Copertina, ord.OvveridePages);
            // The old last page surface is fitted into the new one, and pt is the offset in pixels
            // (96 per 2.54 cm) that centres it. Example: a new width of 30 cm and a fitted width
            // of 28 cm give 2 cm, about 75.6 px, halved to about 37.8 px.
            SizeF rapporto = ImageUtility.ImageGeometry.ScaleSizeF(new SizeF((float)lib_corrente.Pagine[lib_corrente.Pagine.Count - 1].Modello.SuperficieCM.Width,
                (float)lib_corrente.Pagine[lib_corrente.Pagine.Count - 1].Modello.SuperficieCM.Height),
                lib.Pagine[lib.Pagine.Count - 1].Modello.SuperficieCM.Width,
                lib.Pagine[lib.Pagine.Count - 1].Modello.SuperficieCM.Width, true);

            Point pt = new Point((lib.Pagine[lib.Pagine.Count - 1].Modello.SuperficieCM.Width - rapporto.Width) * 96 / 2.54 / 2,
                    (lib.Pagine[lib.Pagine.Count - 1].Modello.SuperficieCM.Height - rapporto.Height) * 96 / 2.54 / 2);

            int countercop = 0;
            // With a separate cover, a clone of page 0 is inserted first as a placeholder slot.
            // countercop records that a cover slot exists, so the face-off page is inserted after
            // it.
            if (lib.CopertinaType != CopertinaTypes.Unica)
            {
                PageBase p = CloneManager.XamlClone<PageBase>(lib.Pagine[0]);
                lib.Pagine.Insert(0, p);
                countercop++;
            }
            if (lib.Property.HasFaceOffPers != TipoFaceOff.No)
            {
                FaceOff fo = new FaceOff();
                fo.Modello = lib.Pagine[0].Modello.Clone();
                lib.Pagine.Insert(countercop, fo);
            }

            // The conversion bar counts the new book's pages, including any cover and face-off
            // slots inserted above.
            this.pbcmbForm.Value = 0; this.pbcmbForm.Minimum = 0; this.pbcmbForm.Maximum = lib.Pagine.Count;

            // Ratio of the new last-page width to the old one, e.g. 30 / 20 = 1.5. Only an exact 1
            // copies pages unchanged; any other value rescales each page.
            double rapportostandard = lib.Pagine[lib.Pagine.Count - 1].Modello.SuperficieCM.Width / lib_corrente.Pagine[lib_corrente.Pagine.Count - 1].Modello.SuperficieCM.Width;
            Canvas cv = new Canvas();
            cv.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);
            // XAML of an empty transparent canvas, used for every page that gets no content from
            // the old book.
            string blancopage = XamlWriter.Save(cv);
             
            string dirmini = Path.Combine(oldord.DirectoryBase, "Miniature");
            string dirout = Path.Combine(ord.DirectoryBase, "Miniature");
            if (!Directory.Exists(dirout))
            {
                Directory.CreateDirectory(dirout);
            }
            // The main loop runs once per old page; new pages past that count are filled by the
            // second loop, and pages the new book lacks are appended inside the first loop.
            int ptstop = lib_corrente.Pagine.Count;
            var du = new UpdateDelegate(grdAgg2.SetValue);
            SizeF copsize = new SizeF(200, 200);
            // The old thumbnail archive is read with DotNetZip; its entries are taken by position,
            // so it must hold one entry per old page in page order.
            using (ZipFile zw = ZipFile.Read(Path.Combine(dirmini, "_min.xps")))
            {
                List<ZipEntry> entries = new List<ZipEntry>();
                // From here countercop is the index of the next old page to copy, no longer the
                // count of inserted cover slots.
                countercop = 0;
                bool checkCopertine = false;
                double countsteps = 0;
                
                // Send priority makes the overlay appear before the long conversion begins.
                this.Dispatcher.Invoke(du, System.Windows.Threading.DispatcherPriority.Send, new object[] { UIElement.VisibilityProperty, 
                                Visibility.Visible });
               
                // Highest page count the new book may reach: its total pages plus one for a
                // separate cover slot and one for a face-off slot, e.g. 24 + 1 + 1 = 26. Old pages
                // beyond this are dropped.
                int addingstart = lib.pagineTotali; //numero di pagine loro comprensivo di copertina
                if (lib.CopertinaType != CopertinaTypes.Unica)
                {
                    addingstart++;
                }
                if (lib.Property.HasFaceOffPers != TipoFaceOff.No)
                {
                    addingstart++;
                }
                using (ZipFile zf = new ZipFile())
                {
                    MiniatureLibrary.Miniatura.ITipoMiniatura mcheck;
                    for (int i = 0; i < ptstop; i++)
                    {                        
                        // The new book has fewer pages than the old one: past addingstart the loop
                        // stops; below it a blank page is appended, using the model of the first
                        // page that is neither Copertina nor FaceOff and a new Guid as its name.
                        if (i >= lib.Pagine.Count)
                        {
                            //controllo in questo caso di non star aggiungendo pagine che non erano previste
                            if (i >= addingstart)
                            {
                                break;
                            }
                            //calcolo il numero di pagine normali
                            int pages = 0;
                            while (lib.Pagine[pages] is Copertina || lib.Pagine[pages] is FaceOff) { pages++; }
                            lib.Pagine.Add(new PageBase()); lib.Pagine[i].Modello = lib.Pagine[pages].Modello.Clone();
                            lib.Pagine[i].XAML = blancopage; lib.Pagine[i].PageStato = IStatoPage.Nonmodificata; lib.Pagine[i].NomePagina = Guid.NewGuid().ToString();
                        }
                        this.pbcmbForm.PerformStep(); countsteps++;
                        
                        // Page size in pixels at 96 per inch from centimetres, e.g. 20 cm gives
                        // about 755.9 px.
                        var siz = Utility.SizeSafe(lib.Pagine[i].Modello.SuperficieCM.Width * 96d / 2.54, lib.Pagine[i].Modello.SuperficieCM.Height * 96d / 2.54);
                        // Once the old book has no page left, the slot gets the blank XAML and a
                        // drawn thumbnail. The thumbnail type depends on the page divider: right,
                        // left or normal.
                        if (countercop >= lib_corrente.Pagine.Count) //non ci sono più pagine nel libro di origine che cerco di copiare quindi inserisco una pagina in pianoparametri
                        {
                            mcheck = MiniatureLibrary.Miniatura.ITipoMiniatura.PagineNormali;
                            if (ord.Info.DivisorePagine == IDivisorePagine.Destra)
                            {
                                mcheck = MiniatureLibrary.Miniatura.ITipoMiniatura.ParaContinuaDx;
                            }
                            if (ord.Info.DivisorePagine == IDivisorePagine.Sinistra)
                            {
                                mcheck = MiniatureLibrary.Miniatura.ITipoMiniatura.ParaContinuaSx;
                            }
                            lib.Pagine[i].XAML = blancopage;
                            lib.Pagine[i].Width = siz.Width;
                            lib.Pagine[i].Height = siz.Height;
                            // Each step adds exactly one entry named by i, so after refreshing the
                            // list entries[i] is the entry just added.
                            zf.AddEntry(i.ToString(), App.h5Main.disegnaMiniatura(siz));
                            entries = zf.Entries.ToList();
                            entries[i].CompressionLevel = Ionic.Zlib.CompressionLevel.BestCompression;
                            entries[i].Comment = mcheck.ToString();
                        }
                        else
                        {
                            #region Copertina
                            // Runs once, on the first step that still has old pages. It fixes the
                            // cover thumbnail size inside 200 by 200. With a separate cover it
                            // puts lib.Copertina into the placeholder slot with a blank page and
                            // skips the old cover. With a single cover the first page is copied
                            // like any other.
                            if (!checkCopertine)
                            {
                                copsize = ImageUtility.ImageGeometry.ScaleSizeF(new SizeF((float)siz.Width, (float)siz.Height), 200, 200, true);
                                checkCopertine = true;
                                if (lib.CopertinaType != CopertinaTypes.Unica)
                                {
                                    if (lib_corrente.Pagine[countercop] is Copertina)
                                    {
                                        countercop++;
                                    }
                                    lib.Copertina.XAML = blancopage;
                                    lib.Pagine[i] = lib.Copertina;
                                    lib.Pagine[i].Width = siz.Width;
                                    lib.Pagine[i].Height = siz.Height;
                                    zf.AddEntry(i.ToString(), App.h5Main.disegnaMiniatura(siz));
                                    entries = zf.Entries.ToList();
                                    entries[i].CompressionLevel = Ionic.Zlib.CompressionLevel.BestCompression;
                                    entries[i].Comment = MiniatureLibrary.Miniatura.ITipoMiniatura.Copertina.ToString();
                                    continue;
                                }
                            }
                            #endregion
                            #region Faceoff
                            // A face-off slot in the new book gets a blank page and thumbnail; a
                            // face-off at the same position in the old book is skipped so it is
                            // not copied as a normal page.
                            if (lib.Pagine[i] is FaceOff)
                            {
                                if (lib_corrente.Pagine[countercop] is FaceOff)
                                {
                                    countercop++;
                                }
                                lib.Pagine[i].XAML = blancopage;
                                lib.Pagine[i].Width = siz.Width;
                                lib.Pagine[i].Height = siz.Height;
                                zf.AddEntry(i.ToString(), App.h5Main.disegnaMiniatura(siz));
                                entries = zf.Entries.ToList();
                                entries[i].CompressionLevel = Ionic.Zlib.CompressionLevel.BestCompression;
                                entries[i].Comment = MiniatureLibrary.Miniatura.ITipoMiniatura.FaceOff.ToString();
                                continue;
                            }
                            #region skip pagine speciali copertina e faceoff
                            // Skips any remaining cover or face-off pages of the old book, so only
                            // normal pages are copied into normal slots.
                            while (lib_corrente.Pagine[countercop] is Copertina || lib_corrente.Pagine[countercop] is FaceOff)
                            {
                                countercop++;
                            }
                            #endregion
                            #endregion

                            double zoompages = 1;
                            System.Diagnostics.Trace.TraceInformation("Pagina" + i.ToString());
                            // With the same width the page XAML, size and zoom are copied as they
                            // are; otherwise ScalaPagina rescales the XAML by the ratio, centres
                            // it with pt at the new size and returns the zoom through zoompages.
                            if (rapportostandard == 1)
                            {
                                lib.Pagine[i].XAML = lib_corrente.Pagine[countercop].XAML;
                                lib.Pagine[i].Width = lib_corrente.Pagine[countercop].Width;
                                lib.Pagine[i].Height = lib_corrente.Pagine[countercop].Height;
                                lib.Pagine[i].Zoom = lib_corrente.Pagine[countercop].Zoom;
                            }
                            else
                            {                                
                                lib.Pagine[i].XAML = LibriElement.PageBaseManager.ScalaPagina(lib_corrente.Pagine[countercop], rapportostandard, siz, pt, ref zoompages);
                                lib.Pagine[i].Width = siz.Width;
                                lib.Pagine[i].Height = siz.Height;
                                lib.Pagine[i].Zoom = zoompages;
                            }
                            // The old page's edit state is kept, so copied pages count as compiled
                            // or not as they were before.
                            lib.Pagine[i].PageStato = lib_corrente.Pagine[countercop].PageStato;
                            mcheck = MiniatureLibrary.Miniatura.ITipoMiniatura.PagineNormali;
                            if (ord.Info.DivisorePagine == IDivisorePagine.Destra)
                            {
                                mcheck = MiniatureLibrary.Miniatura.ITipoMiniatura.ParaContinuaDx;
                            }
                            if (ord.Info.DivisorePagine == IDivisorePagine.Sinistra)
                            {
                                mcheck = MiniatureLibrary.Miniatura.ITipoMiniatura.ParaContinuaSx;
                            }

                            byte[] zippeddata;
                            // The old thumbnail bytes are copied as they are into the new archive
                            // under the new page index, instead of being redrawn.
                            using (Ionic.Crc.CrcCalculatorStream readstream = zw.Entries.ToList()[countercop].OpenReader())
                            {
                                zippeddata = new byte[readstream.Length];
                                readstream.Read(zippeddata, 0, zippeddata.Length);
                                readstream.Close();
                            }
                            zf.AddEntry(i.ToString(), zippeddata);
                            entries = zf.Entries.ToList();
                            
                            entries[i].CompressionLevel = Ionic.Zlib.CompressionLevel.BestCompression;
                            entries[i].Comment = mcheck.ToString();
                            
                            countercop++;
                        }
                    }

                    // New pages past the old page count become blank, unmodified pages with drawn
                    // thumbnails.
                    for (int k = ptstop; k < lib.Pagine.Count; k++)
                    {
                        var thesize = Utility.SizeSafe(lib.Pagine[k].Modello.SuperficieCM.Width * 96d / 2.54, lib.Pagine[k].Modello.SuperficieCM.Height * 96d / 2.54);
                        var mc = MiniatureLibrary.Miniatura.ITipoMiniatura.PagineNormali;
                        if (ord.Info.DivisorePagine == IDivisorePagine.Destra)
                        {
                            mc = MiniatureLibrary.Miniatura.ITipoMiniatura.ParaContinuaDx;
                        }
                        if (ord.Info.DivisorePagine == IDivisorePagine.Sinistra)
                        {
                            mc = MiniatureLibrary.Miniatura.ITipoMiniatura.ParaContinuaSx;
                        }
                        lib.Pagine[k].XAML = blancopage;
                        lib.Pagine[k].Width = thesize.Width;
                        lib.Pagine[k].Height = thesize.Height;
                        lib.Pagine[k].PageStato = IStatoPage.Nonmodificata;
                        zf.AddEntry(k.ToString(), App.h5Main.disegnaMiniatura(thesize));
                        entries = zf.Entries.ToList();
                        entries[k].CompressionLevel = Ionic.Zlib.CompressionLevel.BestCompression;
                        entries[k].Comment = mc.ToString();
                    }
                    // The rebuilt archive is written into the new order's Miniature folder under
                    // the same file name as the old one.
                    zf.Save(Path.Combine(dirout, "_min.xps"));
                }
            }

            // The new book XML is written to the new order's book file before the order counters
            // are read from the book.
            LibroManager.SaveXML(ord.FileLibro.FileName, lib);
            // If the old book had a separate cover, new cover images are drawn from a canvas of
            // two white bordered halves of the cover thumbnail size, saved as the order's cover
            // image and as right-only and left-only files. Otherwise the old cover images are
            // copied when they exist.
            if (lib_corrente.CopertinaType != CopertinaTypes.Unica)
            {
                Canvas cop = new Canvas();
                Border bordapagina = new Border();
                bordapagina.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
                bordapagina.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DimGray);
                bordapagina.BorderThickness = new Thickness(2);
                bordapagina.Width = copsize.Width / 2;
                bordapagina.Height = copsize.Height;

                bordapagina.InvalidateArrange(); bordapagina.UpdateLayout();
                Border bordacopertina = new Border();
                bordacopertina.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
                bordacopertina.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DimGray);
                bordacopertina.BorderThickness = new Thickness(0, 2, 2, 2);

                bordacopertina.Width = copsize.Width / 2;
                bordacopertina.Height = copsize.Height;
                Canvas.SetLeft(bordacopertina, bordacopertina.Width);
                bordacopertina.InvalidateArrange(); bordacopertina.UpdateLayout();
                DrawManager.CanvasToImageFile(ord.PathImmagineCopertina, cop, Utility.SizeSafe(copsize.Width, copsize.Height), Utility.SizeSafe(copsize.Width, copsize.Height),
                    0, DrawManager.PageArea.Both, 96, 0, false, false);
                cop.Children.Add(bordapagina); cop.Children.Add(bordacopertina);
                DrawManager.CanvasToImageFile(Path.Combine(dirout, "COPA.jpg"), cop, Utility.SizeSafe(copsize.Width, copsize.Height), Utility.SizeSafe(copsize.Width, copsize.Height),
                    0, DrawManager.PageArea.SingleRight, 96, 0, false, false);
                DrawManager.CanvasToImageFile(Path.Combine(dirout, "COPP.jpg"), cop, Utility.SizeSafe(copsize.Width, copsize.Height), Utility.SizeSafe(copsize.Width, copsize.Height),
                    0, DrawManager.PageArea.SingleLeft, 96, 0, false, false);
            }
            else
            {
                FileInfo org = new FileInfo(Path.Combine(dirmini, "copertina.jpg"));
                if (org.Exists)
                {
                    org.CopyTo(Path.Combine(dirout, "copertina.jpg"), true);
                }
                org = new FileInfo(Path.Combine(dirmini, "COPA.jpg"));
                if (org.Exists)
                {
                    org.CopyTo(Path.Combine(dirout, "COPA.jpg"), true);
                }
                org = new FileInfo(Path.Combine(dirmini, "COPP.jpg"));
                if (org.Exists)
                {
                    org.CopyTo(Path.Combine(dirout, "COPP.jpg"), true);
                }
            }
            //aggiorno i dati dell'ordine per poterlo visualizzare e ordinelo
            ord.Modificato = true;
            // The order's page and cover counters are refreshed from the new book, so the cart
            // shows its real state.
            ord.NumeroPagineLibro = lib.PagineCompilate;
            ord.NumeroPagineCompilate = lib.NumeroPagineCompilate();
            ord.IsCopertinaCompilata = lib.IsCopertinaCompilata;
            ord.CopertinaPresenteCompilata = lib.CopertinaPresenteCompilata();
            
            // Background priority lets queued higher-priority UI work run before the overlay is
            // hidden.
            this.Dispatcher.Invoke(du, System.Windows.Threading.DispatcherPriority.Background, new object[] { UIElement.VisibilityProperty, Visibility.Collapsed });
            ord.PathMiniaturaCopertina = ord.PathImmagineCopertina;
            ord.Modificato = true;
            
            this.brdCambioFormato.Visibility = System.Windows.Visibility.Collapsed;
            
            //consento di visualizzare il risultato ottenuto della modifica
            App.h5Main.ModificaLibro(ord, "", false, -1);
            
            Mouse.OverrideCursor = null;
            // If the view has been hidden meanwhile and the cover thumbnail exists, the
            // saved-books list is shown.
            if (!this.IsVisible)
            {
                if (System.IO.File.Exists(ord.PathMiniaturaCopertina))
                {
                    App.h5Main.ShowLibriSalvati(false, false, false);
                }
            }
        }


        /// <summary>
        /// Builds a magazine insert for an existing order. The new order is hidden and linked from
        /// the old one as OrdineInserto. Photo data is reloaded and saved again for it, and the
        /// maps and PDF lists are copied. The new book gets blank pages and thumbnails only; then
        /// the book and cover images are saved, the order is hidden from the cart list and the
        /// editor opens on it.
        /// </summary>
        private void InsertFormato(Ordine oldord, Ordine ord)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            //Aggiungere il riferimento nell'ordine di origine
            ord.Hidden = true;
            oldord.OrdineInserto = ord;

            //Copio i dati delle foto e vari dell'ordine di origine nell'ordine del prodotto di cambio formato ricalcolando le copertine
            #region Copia dati
            FotosVM fotos = new FotosVM();
            // Loading and saving the photo list rewrites it for the new order instead of copying
            // the old file byte for byte.
            FotosManager.DeserializeFoto(System.IO.Path.Combine(oldord.DirectoryBase, "listaFoto.xml"), fotos, null, false,true);
            FotosManager.SerializeFoto(System.IO.Path.Combine(ord.DirectoryBase, "listaFoto.xml"), fotos, null);
            new FileInfo(Path.Combine(oldord.DirectoryBase, "FotoMaps.xml")).CopyTo(Path.Combine(ord.DirectoryBase, "FotoMaps.xml"), true);
            new FileInfo(Path.Combine(oldord.DirectoryBase, "listaPDF.xml")).CopyTo(Path.Combine(ord.DirectoryBase, "listaPDF.xml"), true);
            #endregion


            Libro lib = LibroManager.CreateLibro(App.Listino, ord.IDFormato, App.IsBrivobex, oldord.RuotaMisure, ord.Copertina, ord.OvveridePages);

            int countercop = 0;
            if (lib.CopertinaType != CopertinaTypes.Unica)
            {
                PageBase p = CloneManager.XamlClone<PageBase>(lib.Pagine[0]);
                lib.Pagine.Insert(0, p);
                countercop++;
            }
            if (lib.Property.HasFaceOffPers != TipoFaceOff.No)
            {
                FaceOff fo = new FaceOff();
                fo.Modello = lib.Pagine[0].Modello.Clone();
                lib.Pagine.Insert(countercop, fo);
            }

            this.pbcmbForm.Value = 0; this.pbcmbForm.Minimum = 0; this.pbcmbForm.Maximum = lib.Pagine.Count;

            Canvas cv = new Canvas();
            cv.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);
            string blancopage = XamlWriter.Save(cv);

            string dirout = Path.Combine(ord.DirectoryBase, "Miniature");
            if (!Directory.Exists(dirout))
            {
                Directory.CreateDirectory(dirout);
            }
            var du = new UpdateDelegate(grdAgg2.SetValue);
         
            List<ZipEntry> entries = new List<ZipEntry>();
            countercop = 0;
            
            SizeF copsize = new SizeF(200, 200);            
            this.Dispatcher.Invoke(du, System.Windows.Threading.DispatcherPriority.Send, new object[] { UIElement.VisibilityProperty, 
                                Visibility.Visible });
            
            // Same limit as in ChangeFormato: the book's total pages plus any cover and face-off
            // slots. The loop below needs lib.Pagine to hold at least that many pages.
            int addingstart = lib.pagineTotali; //numero di pagine loro comprensivo di copertina
            if (lib.CopertinaType != CopertinaTypes.Unica)
            {
                addingstart++;
            }
            if (lib.Property.HasFaceOffPers != TipoFaceOff.No)
            {
                addingstart++;
            }
            using (ZipFile zf = new ZipFile())
            {
                MiniatureLibrary.Miniatura.ITipoMiniatura mcheck;
                // Every slot gets the blank XAML, its pixel size, the Nonmodificata state and a
                // drawn thumbnail typed by the page divider.
                for (int i = 0; i < addingstart; i++)
                {
                    //calcolo del tipo di miniatura
                    var siz = Utility.SizeSafe(lib.Pagine[i].Modello.SuperficieCM.Width * 96d / 2.54, lib.Pagine[i].Modello.SuperficieCM.Height * 96d / 2.54);

                    mcheck = MiniatureLibrary.Miniatura.ITipoMiniatura.PagineNormali;
                    if (ord.Info.DivisorePagine == IDivisorePagine.Destra)
                    {
                        mcheck = MiniatureLibrary.Miniatura.ITipoMiniatura.ParaContinuaDx;
                    }
                    if (ord.Info.DivisorePagine == IDivisorePagine.Sinistra)
                    {
                        mcheck = MiniatureLibrary.Miniatura.ITipoMiniatura.ParaContinuaSx;
                    }

                    lib.Pagine[i].XAML = blancopage;
                    lib.Pagine[i].Width = siz.Width;
                    lib.Pagine[i].Height = siz.Height;
                    lib.Pagine[i].PageStato = IStatoPage.Nonmodificata;
                    zf.AddEntry(i.ToString(), App.h5Main.disegnaMiniatura(siz));
                    entries = zf.Entries.ToList();
                    entries[i].CompressionLevel = Ionic.Zlib.CompressionLevel.BestCompression;
                    entries[i].Comment = mcheck.ToString();
                }
                zf.Save(Path.Combine(dirout, "_min.xps"));
            }

            // With a separate cover, the blank content of the placeholder slot moves into
            // lib.Copertina, and the Copertina object takes slot 0 instead of the clone.
            if (lib.CopertinaType != CopertinaTypes.Unica)
            {
                lib.Copertina.XAML = lib.Pagine[0].XAML;
                lib.Copertina.Width = lib.Pagine[0].Width;
                lib.Copertina.Height = lib.Pagine[0].Height;
                lib.Copertina.PageStato = lib.Pagine[0].PageStato;
                lib.Pagine.RemoveAt(0);
                lib.Pagine.Insert(0, lib.Copertina);
            }

            LibroManager.SaveXML(ord.FileLibro.FileName, lib);

            //copertina
            Canvas cop = new Canvas();
            Border bordapagina = new Border();
            bordapagina.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
            bordapagina.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DimGray);
            bordapagina.BorderThickness = new Thickness(2);
            bordapagina.Width = copsize.Width / 2;
            bordapagina.Height = copsize.Height;

            bordapagina.InvalidateArrange(); bordapagina.UpdateLayout();
            Border bordacopertina = new Border();
            bordacopertina.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
            bordacopertina.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DimGray);
            bordacopertina.BorderThickness = new Thickness(0, 2, 2, 2);

            bordacopertina.Width = copsize.Width / 2;
            bordacopertina.Height = copsize.Height;
            Canvas.SetLeft(bordacopertina, bordacopertina.Width);
            bordacopertina.InvalidateArrange(); bordacopertina.UpdateLayout();
            DrawManager.CanvasToImageFile(ord.PathImmagineCopertina, cop, Utility.SizeSafe(copsize.Width, copsize.Height), Utility.SizeSafe(copsize.Width, copsize.Height),
                0, DrawManager.PageArea.Both, 96, 0, false, false);
            cop.Children.Add(bordapagina); cop.Children.Add(bordacopertina);
            DrawManager.CanvasToImageFile(Path.Combine(dirout, "COPA.jpg"), cop, Utility.SizeSafe(copsize.Width, copsize.Height), Utility.SizeSafe(copsize.Width, copsize.Height),
                0, DrawManager.PageArea.SingleRight, 96, 0, false, false);
            DrawManager.CanvasToImageFile(Path.Combine(dirout, "COPP.jpg"), cop, Utility.SizeSafe(copsize.Width, copsize.Height), Utility.SizeSafe(copsize.Width, copsize.Height),
                0, DrawManager.PageArea.SingleLeft, 96, 0, false, false);

            //aggiorno i dati dell'ordine per poterlo visualizzare e ordinelo
            ord.Modificato = true;
            ord.NumeroPagineLibro = lib.PagineCompilate;
            ord.NumeroPagineCompilate = lib.NumeroPagineCompilate();
            ord.IsCopertinaCompilata = lib.IsCopertinaCompilata;
            ord.CopertinaPresenteCompilata = lib.CopertinaPresenteCompilata();

            this.Dispatcher.Invoke(du, System.Windows.Threading.DispatcherPriority.Background, new object[] { UIElement.VisibilityProperty, Visibility.Collapsed });
            ord.PathMiniaturaCopertina = ord.PathImmagineCopertina;
            ord.Modificato = true;
            // The insert stays attached to its parent order but is not listed in the cart.
            ord.VisibileInLista = false;// nascondo l'ordine nel carrello
            App.h5Main.ModificaLibro(ord, "", false, -1);
                        
            Mouse.OverrideCursor = null;
            if (!this.IsVisible)
            {
                if (System.IO.File.Exists(ord.PathMiniaturaCopertina))
                {
                    App.h5Main.ShowLibriSalvati(false, false, false);
                }
            }
        }


        /// <summary>
        /// Every visibility change syncs the carts without the ordering flag. On becoming visible,
        /// a parked format change is run and the banner is refreshed. The list is always cleared,
        /// so a parked pair is used at most once.
        /// </summary>
        private void Grid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            App.SycCarrelli(false);
            if (IsVisible)
            {
                if (this.lsorderschange.Count == 2)
                {
                    ChangeFormato(this.lsorderschange[0], this.lsorderschange[1]);
                }
                ShowBannerInfo();
            }
            this.lsorderschange.Clear();
        }

        /// <summary>
        /// After confirmation the box accessory is removed by assigning none with 0; the quote is
        /// reset first.
        /// </summary>
        private void EliminaValigia_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Sei sicuro di volere eliminare questo accessorio", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No) { return; }
            App.LastPreventivo.ResetPreventivo(false);
            Ordine ord = (sender as Control).DataContext as Ordine;
            if (ord != null)
            {
                ord.AssignValigia(null, 0);
            }
        }

        /// <summary>
        /// After confirmation the frame accessory is removed the same way.
        /// </summary>
        private void EliminaCornice_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Sei sicuro di volere eliminare questo accessorio", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No) { return; }

            App.LastPreventivo.ResetPreventivo(false);
            Ordine ord = (sender as Control).DataContext as Ordine;
            if (ord != null)
            {
                ord.AssignCornice(null, 0);
            }
        }


        /// <summary>
        /// Shipping needs a logged-in user; the cart quote then runs with null payment data and the
        /// shipping cost is not used.
        /// </summary>
        private void Spedizioni_Click(object sender, RoutedEventArgs e)
        {
            if (!App.h5Main.DoLogin())
            {
                return;
            }
            double spedizioneCorrieraCorrente = 0;
            App.CarrelloVM.PreventivoCarrello(false, out spedizioneCorrieraCorrente, gridAttesa, null);
        }

        /// <summary>
        /// Ends the wait display and, when hidden, closes an open cover wizard. On every visibility
        /// change it rebuilds the cover description of each order: the cover's DescEstesa2, then
        /// the colour name when the colour id is above 0. A custom cover with one of four known
        /// format ids replaces the whole text, colour included.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            wait.EndDisplay();
            if (this.IsVisible == false)
            {
                if (this.wizCopertine != null)
                {
                    this.wizCopertine.Close();
                }
            }
            //verifico la copertina e quindi modifico se necessario
            foreach (var ord in App.CarrelloVM.ActiveCarrello.Ordini)
            {
                if (ord.Copertina != null)
                {
                    ord.DescrizioneCopertina = ord.Copertina.DescEstesa2;
                }
                if (ord.IDColoreCopertina > 0)
                {
                    ord.DescrizioneCopertina += " " + Manager.CopertineManager.GetColoreCopertina(ord.IDColoreCopertina);
                }
                if (ord.OrdineCopertinaPersonalizzata != null)
                {
                    if (ord.OrdineCopertinaPersonalizzata.IDFormato == 13833)
                    {
                        ord.DescrizioneCopertina = "Copertina Unica";
                    }
                    else if (ord.OrdineCopertinaPersonalizzata.IDFormato == 13890)
                    {
                        ord.DescrizioneCopertina = "Copertina Preziosi Ricami";
                    }
                    else if (ord.OrdineCopertinaPersonalizzata.IDFormato == 14089)
                    {
                        ord.DescrizioneCopertina = "Copertina Linea Design";
                    }
                    else if (ord.OrdineCopertinaPersonalizzata.IDFormato == 14316)
                    {
                        ord.DescrizioneCopertina = "Copertina Linea Foil";
                    }
                }
            }
        }

        /// <summary>
        /// Sets the global web service value to the entry mapped from the selected item's text.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((ComboBox)sender).SelectedItem == null) { return; }
            if (silverwcf.Count > 0)
            {
                IxtaVo.Utility.Service = silverwcf[((ComboBoxItem)cbServices.SelectedItem).Content.ToString()];
            }
        }

        /// <summary>
        /// Toggles the amounts of the row's order. The button title tells the state: a title
        /// containing "mostra" shows them and swaps the word to "nascondi", and the reverse hides
        /// them.
        /// </summary>
        private void bmostraimporti_Click(object sender, RoutedEventArgs e)
        {
            if (((FrameworkElement)sender).DataContext is Ordine)
            {
                if (((carrellobutton)sender).Title.ToString().Contains("mostra"))
                {
                    ((Ordine)((FrameworkElement)sender).DataContext).MostraImporti(true, false);
                    ((carrellobutton)sender).Title = ((carrellobutton)sender).Title.ToString().Replace("mostra", "nascondi");
                }
                else
                {
                    ((Ordine)((FrameworkElement)sender).DataContext).MostraImporti(false, false);
                    ((carrellobutton)sender).Title = ((carrellobutton)sender).Title.ToString().Replace("nascondi", "mostra");
                }
            }
        }

        

        /// <summary>
        /// After confirmation the pocket cover is removed by assigning none with 0.
        /// </summary>
        private void EliminaCopPocket_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Sei sicuro di volere eliminare questo accessorio", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No) { return; }

            App.LastPreventivo.ResetPreventivo(false);
            Pocket p = (sender as Control).DataContext as Pocket;
            if (p != null)
            {
                p.AssignCopertina(null, 0);
            }
        }


        #region Inserisci magazine
        /// <summary>
        /// Opens or creates the magazine insert. An order that already has one is marked inserted
        /// on both sides and its editor opens without asking. Otherwise, after confirmation, the
        /// first format whose Tag0 is MagazineHQ or MagazineGold becomes an insert through
        /// CambiaFormato.
        /// </summary>
        private void CreaInserto_Click(object sender, RoutedEventArgs e)
        {
            //controllo il formato corrente se ha già un magazine allora gestisco in maniera differente
            var ord = (sender as Control).DataContext as Ordine;
            if (ord == null) { return; }
            if (ord.OrdineInserto != null)
            {
                ord.OrdineInserto.OrdineInsertoInserito = true;
                ord.OrdineInsertoInserito = true;
                App.ActiveOrdine =ord.OrdineInserto;
                App.CarrelloVM.main.ModificaLibro(ord.OrdineInserto,"",false,-1);
                return;
            }
            if (MessageBox.Show("Vuoi aggiungere un magazine al tuo prodotto", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }
            //reset preventivo
            App.LastPreventivo.ResetPreventivo(false);
            this.oldord = (sender as Control).DataContext as Ordine;
            var formatoCorrente = App.GetFormato(oldord);
            if (formatoCorrente == null)
            {
                MessageBox.Show("Il formato del tuo libro non è più disponibile ");
                return;
            }
            //il tag definisce se è un magazine hq o gold
            string tag0 = "MagazineGold";
            // Any HasMagazineHQ value other than NonPresente selects the HQ magazine; only
            // NonPresente keeps Gold.
            if (formatoCorrente.ItemInfo.HasMagazineHQ != TipoInserto.NonPresente)
            {
                tag0 = "MagazineHQ";
            }
            var newinfo = App.storeViewModel.AllFormati.Where(x => x.Tag0 == tag0).FirstOrDefault();
            if (newinfo == null)
            {
                MessageBox.Show("Prodotto magazine non trovato aggiorna il tuo listino o contatta il nostro servizio clienti ");
                return;
            }
            CambiaFormato(newinfo, this.oldord,true);
        }

        /// <summary>
        /// Only the inserted flag is cleared; OrdineInserto stays linked, so a later CreaInserto
        /// reuses it.
        /// </summary>
        private void EliminaInserto_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Sei sicuro di volere eliminare questo accessorio", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No) { return; }

            App.LastPreventivo.ResetPreventivo(false);
            Ordine ord = (sender as Control).DataContext as Ordine;
            if (ord != null)
            {
                ord.OrdineInsertoInserito = false;
            }
        }
        /// <summary>
        /// Opens the editor on the linked insert and makes it the active order.
        /// </summary>
        private void ModificaInserto_Click(object sender, RoutedEventArgs e)
        {
            var ord = (sender as Control).DataContext as Ordine;
            if (ord != null)
            {
                App.ActiveOrdine = ord.OrdineInserto;
                App.CarrelloVM.main.ModificaLibro(ord.OrdineInserto, "", false, -1);
            }
        }
        #endregion

        #region Inserisci Friends

        /// <summary>
        /// Adds a friend order once per main order. The friend type of the current format picks the
        /// first store format with the matching Tag0; a type outside the three listed cases finds
        /// nothing and shows a message. The friend order is cloned from the main order.
        /// </summary>
        private void CreaFriend_Click(object sender, RoutedEventArgs e)
        {
            var ord = (sender as Control).DataContext as Ordine;
            if (ord == null) { return; }

            if (ord.OrdineFriendInserito == false)
            {
                if (MessageBox.Show("Vuoi aggiungere 1 coppia di Friends' Books al tuo prodotto", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    return;
                }
                App.LastPreventivo.ResetPreventivo(false);
                this.oldord = (sender as Control).DataContext as Ordine;
                var formatoCorrente = App.GetFormato(oldord);
                if (formatoCorrente == null)
                {
                    MessageBox.Show("Il formato del tuo libro non è più disponibile ");
                    return;
                }
                ProductInfo newinfo = null;
                switch (formatoCorrente.ItemInfo.TipoFriend)
                {
                    case TipoFriends.Friend:
                        newinfo = App.storeViewModel.AllFormati.Where(x => x.Tag0 == "FriendBook").FirstOrDefault();
                        break;
                    case TipoFriends.FriendProfessional30x30:
                        newinfo = App.storeViewModel.AllFormati.Where(x => x.Tag0 == "FriendBookProf30x30").FirstOrDefault();
                        break;
                    case TipoFriends.FriendProfessional30x40:
                        newinfo = App.storeViewModel.AllFormati.Where(x => x.Tag0 == "FriendBookProf30x40").FirstOrDefault();
                        break;
                }
                
                if (newinfo == null)
                {
                    MessageBox.Show("Prodotto Friends' Books non trovato aggiorna il tuo listino o contatta il nostro servizio clienti ");
                    return;
                }
                ord.OrdineFriend = OrdineManager.ClonaOrdineFriend(newinfo.ItemInfo, ord);
                ord.NotifyPropertyChanged("OrdineFriend");
                ord.NotifyPropertyChanged("OrdineFriendInserito");
                ord.OrdineFriendInserito = true;
            }
            else
            {
                MessageBox.Show("Friends' books già inseriti ");
            }
        }
        #endregion

        #region Inserisci ThanksCard

        /// <summary>
        /// Adds thank-you cards once per main order. Only formats with HasThankyou above 0 look for
        /// the first store format whose Tag0 contains "ThankYou". An existing card order is reused,
        /// and the photo-print screen opens on it as the active order.
        /// </summary>
        private void CreaThankyou_Click(object sender, RoutedEventArgs e)
        {
            var ord = (sender as Control).DataContext as Ordine;
            if (ord == null) { return; }
            if (ord.OrdineThankyouInserito == false)
            {
                if (MessageBox.Show("Vuoi aggiungere le tue Thankyou card al tuo prodotto", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    return;
                }
                App.LastPreventivo.ResetPreventivo(false);
                this.oldord = (sender as Control).DataContext as Ordine;
                var formatoCorrente = App.GetFormato(oldord);
                if (formatoCorrente == null)
                {
                    MessageBox.Show("Il formato del tuo libro non è più disponibile ");
                    return;
                }

                ProductInfo newinfo = null;
                if (formatoCorrente.ItemInfo.HasThankyou > 0)
                {
                    newinfo = App.storeViewModel.AllFormati.Where(x => x.Tag0.Contains("ThankYou")).FirstOrDefault();
                }

                if (newinfo == null)
                {
                    MessageBox.Show("Prodotto ThankYou card non trovato aggiorna il tuo listino o contatta il nostro servizio clienti ");
                    return;
                }
                if(ord.OrdineThankyou == null)
                {
                    ord.OrdineThankyou = OrdineManager.CreaNuovoOrdine(newinfo.ItemInfo);

                }
                // Quantity is the per-copy card count times the book copies, e.g. 2 cards and 3
                // copies give 6.
                ord.OrdineThankyou.ThankYouCardQta = formatoCorrente.ItemInfo.HasThankyou * ord.NumeroCopie;
                ord.OrdineThankyou.ThankYouCardMultipli = formatoCorrente.ItemInfo.HasThankyouMultipli;
                App.ActiveOrdine = ord.OrdineThankyou;

                //apro la gestione thankyou cards
                App.CarrelloVM.main.ShowFotoPrint();

                ord.NotifyPropertyChanged("OrdineThankyou");
                ord.NotifyPropertyChanged("OrdineThankyouInserito");
                ord.OrdineThankyouInserito = true;
            }
            else
            {
                MessageBox.Show("Thankyou card già inserite ");
            }
        }

        /// <summary>
        /// Removing the cards drops the order as well as the flag, so adding them again creates a
        /// new card order.
        /// </summary>
        private void EliminaThankyou_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Sei sicuro di volere eliminare questo accessorio", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No) { return; }

            App.LastPreventivo.ResetPreventivo(false);
            Ordine ord = (sender as Control).DataContext as Ordine;
            if (ord != null)
            {
                ord.OrdineThankyouInserito = false;
                ord.OrdineThankyou = null;
            }
        }

        /// <summary>
        /// The card quantity and multiples are recomputed from the current copy count before the
        /// editor opens, so copy changes made since then are applied.
        /// </summary>
        private void VisualizzaThankyou_Click(object sender, RoutedEventArgs e)
        {
            var ord = (sender as Control).DataContext as Ordine;
            if (ord == null) { return; }
            App.ActiveOrdine = ord.OrdineThankyou;
            var formatoCorrente = App.GetFormato(ord);
            if (formatoCorrente == null)
            {
                MessageBox.Show("Il formato del tuo libro non è più disponibile ");
                return;
            }
            ord.OrdineThankyou.ThankYouCardQta = formatoCorrente.ItemInfo.HasThankyou * ord.NumeroCopie;
            ord.OrdineThankyou.ThankYouCardMultipli = formatoCorrente.ItemInfo.HasThankyouMultipli;

            App.CarrelloVM.main.ModificaLibro(ord.OrdineThankyou, "", false, -1);
        }
        #endregion

        #region gestione scatola

        /// <summary>
        /// Adds a box once per order. After confirmation and a format check the box choice opens;
        /// the inserted flag is set as soon as that screen opens.
        /// </summary>
        private void CreaScatola_Click(object sender, RoutedEventArgs e)
        {
            var ord = (sender as Control).DataContext as Ordine;
            if (ord == null) { return; }
            //controllo se ho la scatola altrimenti agisco
            if (ord.OrdineScatolaInserito == false)
            {
                if (MessageBox.Show("Vuoi aggiungere la scatola al libro", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    return;
                }
                App.LastPreventivo.ResetPreventivo(false);
                this.oldord = (sender as Control).DataContext as Ordine;
                var formatoCorrente = App.GetFormato(oldord);
                if (formatoCorrente == null)
                {
                    MessageBox.Show("Il formato del tuo libro non è più disponibile ");
                    return;
                }
                App.ActiveOrdine = ord;
                App.h5Main.ShowSceltaScatole(App.ActiveOrdine.NodoFormato, ProvenienzaOrdine.Carrello);
                ord.NotifyPropertyChanged("OrdineScatola");
                ord.NotifyPropertyChanged("OrdineScatolaInserito");
                ord.OrdineScatolaInserito = true;
            }
            else
            {
                MessageBox.Show("Scatola già inserita ");
            }
        }

        /// <summary>
        /// Clears the box initials, both names and the box order, then notifies the title text so
        /// the row updates.
        /// </summary>
        private void EliminaScatola_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Sei sicuro di volere eliminare questo accessorio", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No) { return; }
            App.LastPreventivo.ResetPreventivo(false);

            Ordine ord = (sender as Control).DataContext as Ordine;
            if (ord != null)
            {
                ord.IDFInizialiScatola = 0;
                ord.Nome1Scatola = ord.Nome2Scatola = "";
                ord.OrdineScatolaInserito = false;
                ord.OrdineScatola = null;
                ord.NotifyPropertyChanged("TestoTitoloScatola");
            }
        }

        /// <summary>
        /// Only a box whose format carries the FQComposer tag opens the composer; other boxes, or a
        /// box without format info, do nothing.
        /// </summary>
        private void VisualizzaScatola_Click(object sender, RoutedEventArgs e)
        {
            var ord = (sender as Control).DataContext as Ordine;
            if (ord == null) { return; }
            var formatoCorrente = App.GetFormato(ord.OrdineScatola);
            if (formatoCorrente == null)
            {
                return;
            }
            if (formatoCorrente.Tags.Contains("FQComposer"))
            {
                App.h5Main.fotoQuadroComposer.InitComposer(ord.OrdineScatola, "Seleziona scatola");
                App.h5Main.ShowFotoQuadroComposer(Visibility.Visible);
            }
        }
        #endregion
        #region gestione friends
        /// <summary>
        /// Removing friends drops the friend order together with the flag.
        /// </summary>
        private void EliminaFriend_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Sei sicuro di volere eliminare questo accessorio", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No) { return; }
            App.LastPreventivo.ResetPreventivo(false);
            Ordine ord = (sender as Control).DataContext as Ordine;
            if (ord != null)
            {
                ord.OrdineFriendInserito = false;
                ord.OrdineFriend = null;
            }
        }

        /// <summary>
        /// Previews the friend books. The sheet data of the friend format gives the ratio and a
        /// margin percentage from the constant over the sheet width in pixels. Indexes of the
        /// leading non-Pagina pages of the main book are joined with ";", e.g. cover and face-off
        /// give "0;1". The preview width is 200 minus twice the percentage and the height is width
        /// over ratio: percentage 5 and ratio 1.5 give 190 by about 126.7.
        /// </summary>
        private void VisualizzaFriend_Click(object sender, RoutedEventArgs e)
        {
            var ord = (sender as Control).DataContext as Ordine;
            if (ord == null) { return; }
            //ricavare due informazioni cosa stampa la prima pagina due facciate il resto tutte pagine o solamente copertina una pagina
            var pdata = NodoManager.getPagesByNodo(ord.OrdineFriend.GetNodoformato());
            NodoValuePaginaInfo pinfo = null;
            if (pdata.Count > 0)
            {
                pinfo = (NodoValuePaginaInfo)pdata[0];
                var ratio = (pinfo.FoglioSupW / pinfo.FoglioSupH);

                var percent = 7559.055118110236 / (pinfo.FoglioSupW * 96 / 2.54);
                App.ActiveOrdine = ord;
                string pgs = "";
                int i = 0;
                Libro lib = LibroManager.ReadFromXML(ord.FileLibro.FileName);
                while (lib.Pagine[i].Tipo != BaseType.Pagina)
                {
                    i++;
                }
                for (int j = 0; j < i; j++)
                {
                    if (pgs != "")
                    {
                        pgs += ";";
                    }
                    pgs += j.ToString();
                }
                App.CarrelloVM.main.CreatePreview(ord, pgs, false, 200d - 2d * percent, (200d - 2d * percent) / ratio);
                App.CarrelloVM.main.ShowPreview();
            }
            else
            {
                MessageBox.Show("Errore nella configurazione del formato");
            }
        }
        #endregion

        #region click link sl
        /// <summary>
        /// Handles links in a row. The "correlati" tag opens the related-products box. Otherwise
        /// the promo string is split on the æ character, and the first segment containing the tag
        /// (ignoring case) is split on '|'. "web" opens item 1 in the browser; "store" opens the
        /// store with items 1 and 2 plus numeric filters.
        /// </summary>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            FrameworkElement el = (FrameworkElement)e.OriginalSource;
            
            var ord = el.DataContext as Ordine;
            if (ord == null) { return; }
            if (el.Tag != null && el.Tag.ToString().ToLower() == "correlati")
            {
                App.ActiveOrdine = ord;
                ShowBoxCorrelati((Grid)Content);
                return;
            }
            if (string.IsNullOrEmpty(ord.Info.LinkPromoCarrello)) { return; }
            var stlink = ord.Info.LinkPromoCarrello.Split('æ').ToList().Where(x => x.ToLower().Contains(el.Tag.ToString().ToLower())).FirstOrDefault();
            List<string> listlinkcompleted = String.IsNullOrEmpty(stlink) ? new List<string>() : stlink.Split('|').ToList();
            if (listlinkcompleted.Count == 0)
            {
                return;
            }
            if (el.Tag.ToString().ToLower() == "web")
            {

                TServices.OpenBrowser(false, listlinkcompleted[1]);
            }
            if (el.Tag.ToString().ToLower() == "store")//~slvr/store|Libri|Libri eleganti|rapportodeltetto=100;50.5;75a|Tipo rilegatura
            {
                List<int> idfilter = new List<int>();
                if (listlinkcompleted.Count >= 4)
                {
                    if (!String.IsNullOrEmpty(listlinkcompleted[3]))
                    {
                        // Filter ids come from item 3 split on ';'. Blank, non-integer and zero
                        // values are dropped: "100;50.5;75a" keeps only 100.
                        foreach (var elfilt in listlinkcompleted[3].Split(';').ToList())
                        {

                            if (elfilt.Trim() == "") { continue; }
                            int numel = 0;
                            int.TryParse(elfilt, out numel);
                            if (numel != 0)
                            {
                                idfilter.Add(numel);
                            }
                        }
                    }
                }
                CarrelloView.OrderSourceFromCarrello = ord;
                App.h5Main.ShowStoreProduct(listlinkcompleted[1], listlinkcompleted[2], idfilter, ProvenienzaOrdine.Carrello);
            }
        }
        #endregion

        #region gestione bordo quadrolibro
        /// <summary>
        /// Loads the book of the row's order, opens the frame editor on it, and then notifies the
        /// order as a whole. A book that fails to load stops with a message.
        /// </summary>
        private void ScegliCorniceQL_Click(object sender, RoutedEventArgs e)
        {
            App.LastPreventivo.ResetPreventivo(false);
            Ordine ord = (sender as Control).DataContext as Ordine;
            if (ord != null)
            {
                App.ActiveOrdine = ord;
                var thelibro = LibroManager.ReadFromXML(ord.FileLibro.FileName, false);
                if (thelibro == null) 
                {
                    MessageBox.Show("Errore nel caricamento del progetto");
                    return;
                }
                wquadrolibro.OpenQuadroLibro(App.h5Main, thelibro);
                App.ActiveOrdine.NotifyPropertyChanged("this");
            }
        }
        #endregion

        #region cambioAssistenza_test
        /// <summary>
        /// Sets the global file-transfer service value to the entry mapped from the selected item's
        /// text.
        /// </summary>
        private void ComboBoxfs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((ComboBox)sender).SelectedItem == null) { return; }
            if (silverfs.Count > 0)
            {
                FileTransfer.Utility.Service = silverfs[((ComboBoxItem)cbFileServices.SelectedItem).Content.ToString()];
            }
        }

        /// <summary>
        /// Requests the sub-details of the order and detail ids typed in the two boxes, with the
        /// logged-in user's credentials; text that does not parse sends 0.
        /// </summary>
        private void Testgsd_Click(object sender, RoutedEventArgs e)
        {
            if (!App.h5Main.DoLogin())
            {
                return;
            }
            int numorder = 0, numdetord = 0;
            int.TryParse(txtOrdine.Text, out numorder);
            int.TryParse(txtDettOrdine.Text, out numdetord);
            IxtaVo.Utility.GetListaSubDettordiniAsync(new IxtaVo.SolviMex.DatiUtente
            {
                IDUtente = App.MySettings.utenteManager.GetIDUtente(),
                User = App.MySettings.utenteManager.GetUser(),
                Password = App.MySettings.utenteManager.GetPasswordCrypt(),
                EmailGoogle = App.MySettings.utenteManager.GetEmailGoogleCrypt(),
                NominativoGoogle = App.MySettings.utenteManager.GetNominativoGoogle(),
            }, numorder, numdetord, GetListSubDettOrdineCompleted2);
        }

        /// <summary>
        /// Shows the first three sub-detail rows at most, one message box each, after checking for
        /// an error or an empty list.
        /// </summary>
        private void GetListSubDettOrdineCompleted(object sender, IxtaVo.SolviMex.GetListSubDettOrdineCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MessageBox.Show("Errore: " + e.Error.ToString());
                return;
            }
            var lsubdett = e.Result.ToList();
            if (lsubdett.Count == 0)
            {
                MessageBox.Show("la lista è vuota");
                return;
            }
            int ptcount = 3;
            if (lsubdett.Count < 3)
            {
                ptcount = lsubdett.Count;
            }
            for (int i = 0; i < ptcount; i++)
            {
                MessageBox.Show("IDF: " + lsubdett[i].iIDFoto +
                            "; IDSubdett: " + lsubdett[i].iIDSubDettOrdine +
                            "; Stato: " + lsubdett[i].iStatoOrdine +
                            "; Nome: " + lsubdett[i].NomeFoto +
                            "; Num: " + lsubdett[i].NumStampe +
                            "; Pxw: " + lsubdett[i].iPixelW +
                            "; Pxh: " + lsubdett[i].iPixelH +
                            "; TipoOpz: " + lsubdett[i].TipoOpz +
                            "; Dim: " + lsubdett[i].iDimensione +
                            "; Modificabile: " + lsubdett[i].iModificabile);
            }

        }
        /// <summary>
        /// If the first returned row has a photo id, the typed ids go onto the first cart order,
        /// the FTP flag is cleared and an upload for modification starts from index 0. An error, an
        /// empty list or a zero photo id stops with a message.
        /// </summary>
        private void GetListSubDettOrdineCompleted2(object sender, IxtaVo.SolviMex.GetListSubDettOrdineCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MessageBox.Show("Errore: " + e.Error.ToString());
                return;
            }
            var lsubdett = e.Result.ToList();
            if (lsubdett.Count == 0)
            {
                MessageBox.Show("la lista è vuota");
                return;
            }
            if (lsubdett[0].iIDFoto == 0)
            {
                MessageBox.Show("Dati ordine incongruenti con dati utente ");
                return;
            }
            App.FTPActive = false;
            int numorder = 0, numdetord = 0;
            int.TryParse(txtOrdine.Text, out numorder);
            int.TryParse(txtDettOrdine.Text, out numdetord);
            App.CarrelloVM.ActiveCarrello.Ordini[0].IDDettordine = numdetord;
            App.CarrelloVM.ActiveCarrello.Ordini[0].IDOrdine = numorder;
            App.h5Main.UploadManager.AvviaUploadPerModifica(App.CarrelloVM.ActiveCarrello.Ordini[0],0);
        }
        #endregion
        /// <summary>
        /// Changes friend copies by one step. In Brivobex mode "+" is allowed only while the new
        /// total stays within the book copies: 4 copies with friends at 2 and step 2 go to 4, and
        /// the next "+" shows the message. "-" works only above one step, so the count never drops
        /// below CopieStep.
        /// </summary>
        private void FriendAddDelCopie(object sender, RoutedEventArgs e)
        {
            //reset preventivo
            App.LastPreventivo.ResetPreventivo(false);

            var ord = (sender as Control).DataContext as Ordine;
            if (ord != null)
            {
                if (((FrameworkElement)sender).Tag.ToString() == "+")
                {
                    if (App.IsBrivobex)
                    {
                        if (ord.NumeroCopie >= ord.OrdineFriend.NumeroCopie + ord.OrdineFriend.Info.CopieStep)
                        {
                            ord.OrdineFriend.NumeroCopie = ord.OrdineFriend.NumeroCopie + ord.OrdineFriend.Info.CopieStep;
                        }
                        else
                        {
                            MessageBox.Show("Attenzione per " + ord.NumeroCopie + " " + (ord.NumeroCopie > 1 ? "copie" : "copia") + " del tuo libro puoi ordinare massimo " +
                                ord.NumeroCopie.ToString() + " coppie di friends.\nAumenta le copie del tuo libro e riprova");
                        }
                    }
                    else
                    {
                        ord.OrdineFriend.NumeroCopie = ord.OrdineFriend.NumeroCopie + ord.OrdineFriend.Info.CopieStep;
                    }
                }
                else
                {
                    if (ord.OrdineFriend.NumeroCopie > ord.OrdineFriend.Info.CopieStep)
                    {
                        ord.OrdineFriend.NumeroCopie = ord.OrdineFriend.NumeroCopie - ord.OrdineFriend.Info.CopieStep;
                    }
                }
                ord.NotifyPropertyChanged("OrdineFriend");
            }
        }

        /// <summary>
        /// Acts on the banner. With a promo code, the promo window opens only if no code is active
        /// or the active one differs, and the quote is recomputed when a non-empty code is then
        /// active. Otherwise a promo link opens the store with filters parsed as in
        /// Hyperlink_Click, using Modelli as origin. Failing that, LinkDesc opens the promo store,
        /// shows a "~msg~" text, or opens the browser with a "~" prefix.
        /// </summary>
        private void bordBannerInfo_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            string link = "";
            if (!String.IsNullOrEmpty(((BannerInfo)((FrameworkElement)sender).DataContext).CodicePromo))
            {
                bool doit = false;
                if (App.MySettings.CodicePromoAttivato == null)
                {
                    doit = true;
                }
                else if (String.IsNullOrEmpty(App.MySettings.CodicePromoAttivato.CodicePromo))
                {
                    doit = true;
                }
                else if (App.MySettings.CodicePromoAttivato.CodicePromo != ((BannerInfo)((FrameworkElement)sender).DataContext).CodicePromo)
                {
                    doit = true;
                }
                if (doit)
                {
                    wpromozioni.Apri(App.h5Main, 1, ((BannerInfo)((FrameworkElement)sender).DataContext).CodicePromo);
                }
                if (App.MySettings.CodicePromoAttivato != null && App.MySettings.CodicePromoAttivato.CodicePromo != "")
                {
                    CalcolaPreventivo();
                }
            }
            else
            {
                if (!String.IsNullOrEmpty(((BannerInfo)((FrameworkElement)sender).DataContext).LinkPromo))
                {
                    link = ((BannerInfo)((FrameworkElement)sender).DataContext).LinkPromo;
                    List<string> listlinkcompleted = String.IsNullOrEmpty(link) ? new List<string>() : link.Split('|').ToList();
                    if (listlinkcompleted.Count == 0)
                    {
                        return;
                    }
                    List<int> idfilter = new List<int>();
                    if (listlinkcompleted.Count >= 4)
                    {
                        if (!String.IsNullOrEmpty(listlinkcompleted[3]))
                        {
                            foreach (var elfilt in listlinkcompleted[3].Split(';').ToList())
                            {

                                if (elfilt.Trim() == "") { continue; }
                                int numel = 0;
                                int.TryParse(elfilt, out numel);
                                if (numel != 0)
                                {
                                    idfilter.Add(numel);
                                }
                            }
                        }
                    }
                    App.h5Main.ShowStoreProduct(listlinkcompleted[1], listlinkcompleted[2], idfilter, ProvenienzaOrdine.Modelli);
                    return;
                }
                link = ((BannerInfo)((FrameworkElement)sender).DataContext).LinkDesc;
                if (link == "~slvr/promozioni")
                {
                    // The promo store opens only when the store's promotions are collapsed;
                    // otherwise the click does nothing.
                    if (App.storeViewModel.PromozioniVisibili != Visibility.Collapsed)
                    {
                        return;
                    }
                    App.h5Main.ShowStorePromo();
                }
                else
                {
                    if (link.StartsWith("~msg~"))
                    {
                        MessageBox.Show(link.Replace("~msg~", ""), "Informazioni", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                    TServices.OpenBrowser(true, "~" + link);
                }
            }
        }
        /// <summary>
        /// Shows the first cart banner, never in Brivobex mode. Any loading error leaves the banner
        /// hidden.
        /// </summary>
        void ShowBannerInfo()
        {
            try
            {
                App.storeViewModel.LoadBannerCarrello();
                // The banner is hidden before the list is checked, so a banner from an earlier
                // display does not stay when the list is empty.
                this.bordBannerInfo.Visibility = Visibility.Collapsed;
                if (App.storeViewModel.BannerListV.Count > 0 && !App.IsBrivobex)
                {
                    this.bordBannerInfo.DataContext = App.storeViewModel.BannerListV[0];
                    this.bordBannerInfo.Visibility = Visibility.Visible;
                }
            }
            catch { ;}
        }

        /// <summary>
        /// Opens the cover wizard over the root Grid for an order that has a cover order, keeping
        /// the reference so it can be closed when the view hides.
        /// </summary>
        private void ModCopertinaPro_Click(object sender, RoutedEventArgs e)
        {
            //reset preventivo
            App.LastPreventivo.ResetPreventivo(false);

            App.ActiveOrdine = (sender as Control).DataContext as Ordine;
            if (App.ActiveOrdine != null && App.ActiveOrdine.OrdineCopertina != null)
            {
                this.wizCopertine = TorvoLin.MyUserControl.wizardcopertina.OpenWizardCopertina((Grid)Content, App.ActiveOrdine.OrdineCopertina, WizardCopertinaCompleted);
            }
        }
        /// <summary>
        /// Writes the wizard's cover order into whatever order is active when the wizard completes.
        /// </summary>
        private void WizardCopertinaCompleted(object sender, WizardCopertinaEventArgs e)
        {
            App.ActiveOrdine.OrdineCopertina = e.OrdineCopertina;
        }

        /// <summary>
        /// Swaps the face-off id between the two values; any other current value becomes 6031.
        /// </summary>
        private void FaceOff_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var ord = (sender as Hyperlink).DataContext as Ordine;
            if (ord != null)
            {
                ord.IDFaceOffPers = ord.IDFaceOffPers == 6031 ? 6034 : 6031;
                ord.NotifyPropertyChanged("IDFaceOffPers");
            }
        }

        /// <summary>
        /// Takes the copy count from the selected item's text, falling back to the format's minimum
        /// copies when it does not parse.
        /// </summary>
        private void ListCopieCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var ord = (sender as ComboBox).DataContext as Ordine;
            int copie = 0;
            if (ord != null)
            {
                ord.NumeroCopie = int.TryParse(((ComboBox)sender).Items[((ComboBox)sender).SelectedIndex].ToString(), out copie) ? copie : ord.GetNodoformato().NMinCopie;
                ord.NotifyPropertyChanged("NumeroCopiePerCarrello");
            }
        }


        private void OfferteAbbinate_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Asks before clearing the active promo code, adding a warning line only when the promo is
        /// known to be applicable.
        /// </summary>
        private void eliminaPromo_click(object sender, MouseButtonEventArgs e)
        {
            string mess = "Vuoi che elimino il codice che hai inserito?";
            if (App.MySettings.CodicePromoAttivato.IsPromoApplicabile.HasValue)
            {
                if (App.MySettings.CodicePromoAttivato.IsPromoApplicabile.Value)
                {
                    mess += Environment.NewLine + "Eliminando il codice la promo non sarà applicata.";
                }
            }
            if (MessageBox.Show(mess, "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }
            App.MySettings.CodicePromoAttivato.Clear();
        }

    }
}
