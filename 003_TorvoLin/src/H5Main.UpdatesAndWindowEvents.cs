/*
 * Reacts to background refreshes of the price lists and the municipality list, to software update
 * prompts, to cart and saved-book selection, to the window chrome buttons and login placeholders,
 * and to window closing. The refresh handlers unsubscribe themselves after one call and clear the
 * busy overlay on mainGridLoad through the dispatcher. Selecting an order sets ActiveItem and
 * App.ActiveOrdine, then loads that order's miniature XPS into a MiniatureControl that
 * containerPreview creates on first need. Each close attempt first collapses any open overlay by
 * cancelling, and on every attempt, cancelled or not, saves settings, cart, uploads and the
 * saved-books list. Two static CropFoto overloads set up a modal WCropFoto and return its
 * rectangles.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using CommonData;
using TorteNex;
using CalroBex;
using CalroBex.StoreElement;
using System.Xml.Serialization;
using CalroBex.LibriElement;
using System.Xml.Linq;
using TorvoLin;
using TorvoLin.Manager;
using Behaviors101;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Printing;
using System.Collections.Concurrent;
using System.Windows.Documents;
using MultiFotoFXLibrary;

namespace TorvoLin
{
    public partial class H5Main : Window
    {
        #region Event

        public void ShowAggiornamentoInCorso()
        {
            // Invoke is synchronous, so a caller on a worker thread waits until the busy overlay
            // is actually set on the UI thread.
            this.Dispatcher.Invoke(new Action(() => { Behaviors101.BusyIndicatorBehavior.SetBusyState(mainGridLoad, new Behaviors101.InfoProgress("Aggiornamento in corso", true)); }));
        }

        /// <summary>
        /// Unsubscribing first makes this handler run once for each subscription, even if the event
        /// is raised again later.
        /// </summary>
        void ListinoGrafiche_ListinoGraficheAggiornato(object sender, AggiornaListinoEventArg e)
        {
            // sono stati scaricati, ma non necessariamente catgiati, i listini...
            App.ListinoGrafiche.ListinoGraficheAggiornato -= ListinoGrafiche_ListinoGraficheAggiornato;
            // The overlay is cleared only when both price lists report updated, so whichever
            // refresh finishes last is the one that hides it. BeginInvoke queues the change
            // without blocking the thread that raised the event.
            if (App.Listino.IsListinoAggiornato && App.ListinoGrafiche.IsListinoAggiornato)
                this.Dispatcher.BeginInvoke(new Action(() => { Behaviors101.BusyIndicatorBehavior.SetBusyState(mainGridLoad, new Behaviors101.InfoProgress("", false)); }));
        }

        void ComuniItaliaMng_ComuniItaliaAggiornato(object sender, AggiornaListinoEventArg e)
        {
            // sono stati scaricati, ma non necessariamente catgiati, i listini...
            App.ComuniItaliaMng.ComuniItaliaAggiornato -= ComuniItaliaMng_ComuniItaliaAggiornato;
            // This condition looks only at the municipality flag, not at the price lists.
            if (App.ComuniItaliaMng.IsComuniItaliaAggiornati)
                this.Dispatcher.BeginInvoke(new Action(() => { Behaviors101.BusyIndicatorBehavior.SetBusyState(mainGridLoad, new Behaviors101.InfoProgress("", false)); }));
        }

        public void Vetrina_PreventivoClick(object sender, EventArgsCopie e)
        {
            // Without a successful login the quote is never computed.
            if (!DoLogin(true))
                return;
            PreventivoManager.CalcolaPreventivoVetrina(e.IDFormato, e.NumeroCopie, e.NumeroPagine, "");
        }

        private void automaticUpdater1_ProgressChanged(object sender, int progress)
        {
        }

        void Listino_ListinoAggiornato(object sender, AggiornaListinoEventArg e)
        {
            // Self-unsubscribe keeps a later refresh from running this handler a second time.
            App.Listino.ListinoAggiornato -= Listino_ListinoAggiornato;
            // Both branches can run in one call: a new price list is applied (banner, formats,
            // overlay) before the initial data load.
            if (e.NuovoListinoScaricato)
                RefreshListino();
            if (e.Result)
                CaricaDatiIniziali();
        }



        public void AggiornaCaptionLibriSalvati()
        {
        }


        private void automaticUpdater1_UpdateAvailable(object sender, EventArgs e)
        {
            // The change notes are appended after a line break, below the question.
            string msg = "E' disponibile un aggiornamento del software. Vuoi installarlo adesso?\n" + automaticUpdater1.Changes;
            // Only OK starts installation; Cancel closes the message box and installs nothing.
            if (MessageBox.Show(msg, "Aggiornamento", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                automaticUpdater1.InstallNow();
        }

        private void automaticUpdater1_ReadyToBeInstalled(object sender, EventArgs e)
        {
            // Same prompt as above, raised once the update has been downloaded and is ready to
            // install.
            string msg = "L'aggiornamento è pronto per essere installato. Vuoi installarlo adesso?\n" + automaticUpdater1.Changes;
            if (MessageBox.Show(msg, "Aggiornamento", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                automaticUpdater1.InstallNow();
        }


        private void automaticUpdater1_DownloadingOrExtractingFailed(object sender, wyDay.Controls.FailArgs e)
        {
        }

        private void automaticUpdater1_CheckingFailed(object sender, wyDay.Controls.FailArgs e)
        {
        }

        private void Productview_PageDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The sender is the page view that was double-clicked, and its page number is passed
            // on as the page to open with format 0.
            int p = ((System.Windows.Controls.Primitives.DocumentPageView)sender).PageNumber;
            // The active order is set before the preview closes, so the customisation view opens
            // on the item that was being previewed.
            App.ActiveOrdine = ActiveItem.Ordine;
            Productview.ClosePreview();
            ShowPersonalizzaLibro(p, 0);
        }

        private void ShowPersonalizzaLibro(int page, int IDFormato)
        {
        }

        void main_EndSave(object sender, EventArgs e)
        {
            // When the cover thumbnail is missing, the pack and saved-books branches are skipped
            // and only the preview reload and the XML save below run.
            if (File.Exists(App.ActiveOrdine.PathMiniaturaCopertina))
            {
                if (App.ActualPackInfo != null)
                {
                    if (GridSceltaCopertine.IsVisible)
                        GridSceltaCopertine.Visibility = Visibility.Collapsed;
                    // Copies the new copy count onto the first pack format whose order shares the
                    // active order's directory; break stops at that match.
                    foreach (PackFormatiInfo f in App.ActualPackInfo.Formati)
                    {
                        if (f.Ordine != null && f.Ordine.DirectoryBase == App.ActiveOrdine.DirectoryBase)
                        {
                            f.ActualCopie = App.ActiveOrdine.NumeroCopie;
                            break;
                        }
                    }
                    // Returning here skips the preview reload and the saved-books XML write below
                    // whenever a pack is active.
                    return;
                }
                else 
                    ShowLibriSalvati(false, false, false);
            }
            // The thumbnail is reloaded only while the store is visible and the preview already
            // holds a MiniatureControl.
            if (gridStore.Visibility == Visibility.Visible && containerPreview.Child is MiniatureLibrary.MiniatureControl)
                ((MiniatureLibrary.MiniatureControl)containerPreview.Child).LoadFromFile(ActiveItem.Ordine.DirectoryBase + "\\miniature\\_min.xps", false, "");

            // Persists the saved-books list to _libSalvati.xml in the orders directory so the
            // change survives a restart.
            StoreHelper.LibriSalvatiToXML(App.ActiveLibriSalvati, App.GetDirectory(H5SyncFileType.Ordini) + @"\_libSalvati.xml");
        }

        private H5MItem createItemMenuCarrello(string Titolo)
        {
            H5MItem item = new H5MItem(Titolo);
            // A single left-button press, not a double click, is what selects the cart item,
            // despite the handler's name.
            item.MouseLeftButtonDown += new MouseButtonEventHandler(item_MouseDoubleClick);
            return item;
        }

        Ordine InitH5MIProduct(ItemInformation info)
        {
            // Null info returns null without adding anything to the saved-books list.
            if (info == null) return null;
            Ordine ord=TorvoLin.Manager.OrdineManager.CreaNuovoOrdine(info);
            // The new order is added to the saved books at once, before any editing.
            App.ActiveLibriSalvati.Ordini.Add(ord);
            AggiornaCaptionLibriSalvati();
            return ord;
        }

        private void libriSalvati_Click(object sender, EventArgs e)
        {
            ShowLibriSalvati(false, false, false);
        }
        private void libriOrdinati_Click(object sender, EventArgs e)
        {
            // The second flag is the only difference from the saved-books button.
            ShowLibriSalvati(false, true, false);
        }
        private void Vetrina_StoreClick(object sender, EventArgs e)
        {
            VisualizzaProdottiVetrina(true);
        }

        #endregion

        #region Load

        public void RefreshListino()
        {
            // The banner goes through the dispatcher, while LoadFormati below runs on whatever
            // thread called this method.
            this.Dispatcher.Invoke(new Action(() => { ShowBannerInfo(); }));
            App.storeViewModel.LoadFormati(true, true);

            // Same both-lists check as the grafiche handler, so the overlay stays up until both
            // are current.
            if (App.Listino.IsListinoAggiornato && App.ListinoGrafiche.IsListinoAggiornato)
                this.Dispatcher.Invoke(new Action(() => { Behaviors101.BusyIndicatorBehavior.SetBusyState(mainGridLoad, new Behaviors101.InfoProgress("", false)); }));
        }


        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Every failure is swallowed, so a banner error leaves the help panel visible instead of
        /// breaking startup. Only the first banner is shown, and never when IsBrivobex is set.
        /// </summary>
        private void ShowBannerInfo()
        {
            try
            {
                App.storeViewModel.LoadBanner();

                // Default state is help panel shown, banner hidden; the branch below swaps them
                // only when a banner exists.
                bordHelpInit.Visibility = Visibility.Visible;
                bordBannerInfo.Visibility = Visibility.Collapsed;
                if (App.storeViewModel.BannerList.Count > 0 && !App.IsBrivobex)
                {

                    
                        bordHelpInit.Visibility = Visibility.Collapsed;
                        bordBannerInfo.DataContext = App.storeViewModel.BannerList[0];
                        // Ticks once a second and calls SetTime on the first banner.
                        DispatcherTimer dt = new DispatcherTimer();
                        // The lambda reads BannerList[0] at each tick, so it follows whatever item
                        // is first at that moment.
                        dt.Tick += (o, i) => { App.storeViewModel.BannerList[0].SetTime(); };
                        dt.Interval = new TimeSpan(0, 0, 1);
                        dt.Start();
                        bordBannerInfo.Visibility = Visibility.Visible;
                    
                    
                }
            }
            catch
            {
            }
        }

        #endregion

        #region Menu

        private void VisualizzaProdottiVetrina(bool VisualizzaStore)
        {
            // Formats are always loaded, with both flags false, whether or not the store is shown.
            App.storeViewModel.LoadFormati(false,false);
            if (VisualizzaStore)
                ShowStore("Store");
        }
        #endregion

        #region Interazioni

        private void Vetrina_MouseLeave(object sender, MouseEventArgs e)
        {
        }


        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Close raises the Closing handler, which can cancel the close while an overlay is
            // open.
            Close();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;
        }

        private void btnMax_Click(object sender, RoutedEventArgs e)
        {
            // Toggles between maximised and normal; a minimised window becomes maximised.
            this.WindowState = this.WindowState == System.Windows.WindowState.Maximized ? System.Windows.WindowState.Normal : System.Windows.WindowState.Maximized;
        }

        private void Viewbox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the user drag the window by this area; it is called from a left-button-down
            // handler, where a pressed button is guaranteed.
            this.DragMove();
        }

        private void rect_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            VisualizzaProdottiVetrina(true);
        }

        private void item_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            H5MItem item = (H5MItem)sender;
            SelectOrdineCarrello(item);
        }

        public void CreatePreview(Ordine ord, string SkipID = "", bool doubleclick = true, double w = 0, double h = 0)
        {
            // Width and height are kept in fields because they are applied only later, in
            // H5Main_Caricato, once loading finishes.
            wMin = w;
            hMin = h;
            {
                // Double-click and index settings apply only when the control is first created;
                // later calls reuse it as it was first set up.
                if (containerPreview.Child == null)
                {
                    MiniatureLibrary.MiniatureControl tmp = new MiniatureLibrary.MiniatureControl();
                    if (doubleclick)
                        tmp.MouseDoubleClick += new MouseButtonEventHandler(min_MouseDoubleClick);
                    tmp.AbilitaFunction = false;
                    // The index is hidden when the first page is on the inner side, and the
                    // single-page check below hides it as well, whatever the side.
                    if (ord.Info.PosPrimaPagina == PosPrimaPagina.LatoInterno || ord.Info.PosPrimaPagina == PosPrimaPagina.LatoInternoFronte)
                        tmp.VisualizzaIndex = Visibility.Collapsed;
                    else
                        tmp.VisualizzaIndex = Visibility.Visible;
                    if (ord.NumeroPagineLibro == 1)
                        tmp.VisualizzaIndex = Visibility.Collapsed;
                    containerPreview.Child = tmp;
                }
                ((MiniatureLibrary.MiniatureControl)containerPreview.Child).Visibility = Visibility.Collapsed;
                ((MiniatureLibrary.MiniatureControl)containerPreview.Child).LoadFromFile(App.ActiveOrdine.DirectoryBase + @"\miniature\_min.xps", false, SkipID);
                ((MiniatureLibrary.MiniatureControl)containerPreview.Child).Caricato += H5Main_Caricato;
            }
        }

        /// <summary>
        /// Runs after the thumbnail file has loaded; it uses the sizes from the last CreatePreview
        /// call and then reveals the control hidden during the load.
        /// </summary>
        private void H5Main_Caricato(object sender, EventArgs e)
        {
            ((MiniatureLibrary.MiniatureControl)containerPreview.Child).SetCanvasPocket(wMin, hMin);
            ((MiniatureLibrary.MiniatureControl)containerPreview.Child).Visibility = Visibility.Visible;
        }

        private void SelectOrdineCarrello(H5MItem item)
        {


            // The store is shown and the active item switched before any checks, so a rejected
            // book still leaves it selected.
            ShowStore("Store");
            ActiveItem = item;
            App.ActiveOrdine = ActiveItem.Ordine;

            // Builds the book from the current price list only to confirm that its format still
            // exists; null means the format is gone.
            Libro librov = CalroBex.LibriElement.LibroManager.CreateLibro(App.Listino, ActiveItem.Ordine.IDFormato, App.IsBrivobex, ActiveItem.Ordine.RuotaMisure, ActiveItem.Ordine.Copertina, ActiveItem.Ordine.OvveridePages);


            if (librov == null)
            {
                MessageBox.Show("Il formato di questo libro non è più presente nel nostro listino.", "Formato non presente", MessageBoxButton.OK);
                return;
            }

            // The saved book file is read separately; a null result stops selection with an error
            // message.
            Libro lib = CalroBex.LibriElement.LibroManager.ReadFromXML(ActiveItem.Ordine.FileLibro.FileName);
            if (lib == null)
            {
                MessageBox.Show("Attenzione si è verificato un problema nell'apertura del tuo fotolibro contatta il nostro supporto a: supporto@fotolibri.example ");
                return;
            }
            // Books below version 4 are refused: version 3 shows the message and returns, version
            // 4 passes.
            if (lib.Versione < 4)
            {
                MessageBox.Show("Attenzione il tuo fotolibro non è compatibile con la nuova versione: per ordinarlo contatta il nostro supporto a: supporto@fotolibri.example ");
                return;
            }
            // Created here with the double-click handler but without the index settings that
            // CreatePreview applies.
            if (containerPreview.Child == null)
            {
                MiniatureLibrary.MiniatureControl tmp = new MiniatureLibrary.MiniatureControl();
                tmp.MouseDoubleClick += new MouseButtonEventHandler(min_MouseDoubleClick);
                tmp.AbilitaFunction = false;
                containerPreview.Child = tmp;
            }
            // Any exception while loading the thumbnail is treated like an incompatible book:
            // message and return, with no preview.
            try
            {
                ((MiniatureLibrary.MiniatureControl)containerPreview.Child).LoadFromFile(ActiveItem.Ordine.DirectoryBase + @"\miniature\_min.xps", false, "");
            }
            catch
            {
                MessageBox.Show("Attenzione il tuo fotolibro non è compatibile con la nuova versione: per ordinarlo contatta il nostro supporto a: supporto@fotolibri.example ");
                return;
            }
            ShowPreview();
            // The cart's last-modified time is updated only when the preview opened successfully.
            App.CarrelloVM.ActiveCarrello.DataUltimaModifica = DateTime.Now;
        }

        private void min_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }


        private void AnimationEnd(object sender, EventArgs e)
        {
        }

        private void container_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void store_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the press handled stops it from bubbling up to parent elements' handlers.
            e.Handled = true;
        }

        private void Vetrina_ItemMouseHover(object sender, CommonData.ItemMouseEventArgs e)
        {
        }
        #endregion

        private void HBarMenu_TitleMenuDoubleClick(object sender, EventArgs e)
        {
        }

        private void MENuovo_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            App.ActiveOrdine = ActiveItem.Ordine;
            // Page -1 together with the order's real format is what this handler passes when
            // opening the customisation view.
            ShowPersonalizzaLibro(-1, ActiveItem.Ordine.IDFormato);
            if (containerPreview.Child == null)
            {
                MiniatureLibrary.MiniatureControl tmp = new MiniatureLibrary.MiniatureControl();
                tmp.AbilitaFunction = false;
                containerPreview.Child = tmp;
            }
            ((MiniatureLibrary.MiniatureControl)containerPreview.Child).LoadFromFile(ActiveItem.Ordine.DirectoryBase + @"\miniature\_min.xps", false, "");
            ShowPreview();
        }

        private void H5MAIN_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // While any of these grids is open, closing only steps back: the last navigation node
            // is removed and the close is cancelled.
            if (GridTableCalendarComposer.IsVisible || GridSequenziatore.IsVisible || GridFotoTessera.IsVisible || GridFotoTessera2.IsVisible || gridCarrello.IsVisible || GridFotoQuadroComposer.IsVisible || GridScatoleComposer.IsVisible)
            {
                App.NavigatoreVM.RemoveLastNodo();
                // Every grid tested above is collapsed here, so the next close attempt can go
                // ahead.
                GridTableCalendarComposer.Visibility = GridSequenziatore.Visibility = GridFotoTessera.Visibility = GridFotoTessera2.Visibility = gridCarrello.Visibility = GridFotoQuadroComposer.Visibility = GridScatoleComposer.Visibility = Visibility.Collapsed;
                e.Cancel = true;
                
            }
            // Checked on its own, so one attempt can collapse both the grids and this border.
            if (brdCarta.IsVisible)
            {
                brdCarta.Visibility = Visibility.Collapsed;
                e.Cancel = true;
            }

            // FTP transfers are told to stop only when the window is really closing.
            if (!e.Cancel)
                Utility.StopFTPTransfer = true;
            // Settings, cart and uploads are saved on every attempt, even a cancelled one.
            App.MySettings.Save();

            App.CarrelloVM.ActiveCarrello.EliminaGadgetWeb();

            // importante, qui il carrello contiene la data PDF eliminata per il post processing
            App.CarrelloVM.SaveCarrello();
            // The upload list is written next to the saved-books file in the orders directory.
            StoreHelper.CarrelliUploadToXML(App.ActiveCarrelliUpload, App.GetDirectory(H5SyncFileType.Ordini) + @"\_upload.xml");
            try
            {
                App.ActiveLibriSalvati.EliminaGadgetWeb();
                // Print-type saved orders are purged only on a real close, outside Brivobex mode
                // and with an empty cart.
                if (!e.Cancel && !App.IsBrivobex && App.CarrelloVM.ActiveCarrello.Ordini.Count == 0)
                    foreach (Ordine ord in App.ActiveLibriSalvati.Ordini.Where(x => x.Info.FormatoType == TipoFormato.Stampa).ToList())
                    {
                        try
                        {
                            // A directory is deleted only when its path contains Ordini, but the
                            // order leaves the list either way, unless Delete throws, which skips
                            // that order's removal.
                            if (ord.DirectoryBase.Contains("Ordini"))
                                Directory.Delete(ord.DirectoryBase, true);
                            App.ActiveLibriSalvati.Ordini.Remove(ord);
                        }
                        catch { }
                    }
            }
            catch (Exception eeee)
            {
                Trace.TraceError("Errore nell'eliminazione dei gadget e delle stampe dal carrello e dai libri salvati");
                Trace.WriteLine(eeee);
            }
            // When the save reports failure, the user is warned and the save is tried once more
            // after the message box closes.
            if (!StoreHelper.LibriSalvatiToXML(App.ActiveLibriSalvati, App.GetDirectory(H5SyncFileType.Ordini) + @"\_libSalvati.xml"))
            {
                MessageBox.Show("Attenzione!! Si è verificato un problema durante il salvataggio dell'elenco dei progetti." + '\n' + "Il problema potrebbe essere causato dal tuo antivirus." + '\n' +'\n' + "Disattiva il tuo antivirus e poi fai click su [OK]", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Warning);
                StoreHelper.LibriSalvatiToXML(App.ActiveLibriSalvati, App.GetDirectory(H5SyncFileType.Ordini) + @"\_libSalvati.xml");
            }
        }

        private void H5MAIN_Loaded(object sender, RoutedEventArgs e)
        {
            // Binds the promotion command to the store view model.
            commandPromotion.DataContext = App.storeViewModel;
        }


        void NumericUpDown_ValueChanged(object sender, RoutedEventArgs e)
        {
            // The numeric value is cast to int, which truncates: 2.7 becomes 2 copies.
            ActiveItem.Ordine.NumeroCopie = (int) ((MyUserControl.NumericUpDown)sender).Value;
            App.ActiveOrdine=ActiveItem.Ordine;
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // A non-black foreground marks placeholder text, so the first focus clears it and
            // switches to black.
            if (((SolidColorBrush)((TextBox)sender).Foreground).Color != Colors.Black)
            {
                ((TextBox)sender).Foreground = new SolidColorBrush(Colors.Black);
                ((TextBox)sender).Clear();
            }
        }
        private void PasswordBox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (((SolidColorBrush)((PasswordBox)sender).Foreground).Color != Colors.Black)
            {
                ((PasswordBox)sender).Foreground = new SolidColorBrush(Colors.Black);
                ((PasswordBox)sender).Clear();
            }
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // An empty box gets the grey placeholder back; grey is what the focus handler tests
            // for.
            if (((TextBox)sender).Text == "")
            {
                ((TextBox)sender).Foreground = new SolidColorBrush(Color.FromArgb(255, 196, 196, 196));
                ((TextBox)sender).Text = "Inserisci nome utente";
            }
        }
        private void PasswordBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // The placeholder is put into Password, so it appears masked like any other password.
            if (((PasswordBox)sender).Password == "")
            {
                ((PasswordBox)sender).Foreground = new SolidColorBrush(Color.FromArgb(255, 196, 196, 196));
                ((PasswordBox)sender).Password = "Inserisci la tua password";
            }
        }
        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Opens a modal browser window owned by this one, offset 208 by 62 and sized to the
            // main window less 225 by 104.
            new Navigate() { Left = 208, Top = 62, Width = this.ActualWidth - 225, Height = this.ActualHeight - 104, Source = new Uri("https://www.fotolibri.example/registrazione/Default.aspx"), Owner = this }.ShowDialog();
        }

        private void TextBlock_MouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            new Navigate() { Left = 208, Top = 62, Width = this.ActualWidth - 225, Height = this.ActualHeight - 104, Source = new Uri("http://ww2.fotolibri.example/info/utente/recuperadati.aspx"), Owner = this }.ShowDialog();
        }

        private void user_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void H5MAIN_ContentRendered(object sender, EventArgs e)
        {
        }

        private void CaricaDatiIniziali()
        {
        }
        #region Modifica libro da carrello
        private void ModificaLibroDaCarrello_Click(object sender, RoutedEventArgs e)
        {
            // Opens the active cart order for editing with an empty string, false and -1 as the
            // extra arguments.
            ModificaLibro(ActiveItem.Ordine, "", false, -1);
        }
        #endregion

        /// <summary>
        /// Shows a modal crop window for one photo and returns its Result after it closes;
        /// ShowDialog blocks until then.
        /// </summary>
        public static Rect CropFoto(Size originalSize, string pathFoto, double Rapporto, double Mpx, bool AbilitaComandi, bool ReadOnly, bool Rotate)
        {
            WCropFoto wCropFoto = new WCropFoto();            
            wCropFoto.Rotate = Rotate;
            wCropFoto.Mpx = Mpx;
            // AbilitaComandi drives both the enabled state and the visibility of the command grid.
            wCropFoto.gridCommand.IsEnabled = AbilitaComandi;
            if (!wCropFoto.gridCommand.IsEnabled)
                wCropFoto.gridCommand.Visibility = Visibility.Collapsed;
            else
                wCropFoto.gridCommand.Visibility = Visibility.Visible;


            // Read-only mode hides the apply button, the crop border and all four corner handles
            // and titles the window as a preview.
            if (ReadOnly)
            {
                wCropFoto.BApplica.Visibility = Visibility.Collapsed;
                wCropFoto.brdCrop.Visibility = Visibility.Collapsed;

                wCropFoto.BottomLeft.Visibility = Visibility.Collapsed;
                wCropFoto.BottomRight.Visibility = Visibility.Collapsed;
                wCropFoto.TopLeft.Visibility = Visibility.Collapsed;
                wCropFoto.TopRight.Visibility = Visibility.Collapsed;
                wCropFoto.Title = "Anteprima foto";
            }
            else
            {
                wCropFoto.Title = "Ritaglia foto";
                wCropFoto.BApplica.Visibility = Visibility.Visible;
                wCropFoto.brdCrop.Visibility = Visibility.Visible;

                wCropFoto.BottomLeft.Visibility = Visibility.Visible;
                wCropFoto.BottomRight.Visibility = Visibility.Visible;
                wCropFoto.TopLeft.Visibility = Visibility.Visible;
                wCropFoto.TopRight.Visibility = Visibility.Visible;
            }
            // The main window owns the dialog, so it stays in front of it.
            wCropFoto.Owner = App.h5Main;
            wCropFoto.Rapporto = Rapporto;
            wCropFoto.originalSize = originalSize;
            wCropFoto.PathFoto = pathFoto;
            wCropFoto.ShowDialog();
            return wCropFoto.Result;
        }

        /// <summary>
        /// Multi-photo version: the caller's rectangles are passed in as Results and Results is
        /// returned after the dialog.
        /// </summary>
        public static List<Rect> CropFoto(List<Size> originalSize, List<string> pathFoto, double Rapporto, double Mpx, bool AbilitaComandi, bool ReadOnly, bool Rotate, int startIndex, List<Rect> rects, bool InvertiFormato = false)
        {
            WCropFoto wCropFoto = new WCropFoto();
            wCropFoto.Rotate = Rotate;
            wCropFoto.InvertiFormato = InvertiFormato;
            wCropFoto.Mpx = Mpx;
            wCropFoto.gridCommand.IsEnabled = AbilitaComandi;
            if (!wCropFoto.gridCommand.IsEnabled)
                wCropFoto.gridCommand.Visibility = Visibility.Collapsed;
            else
                wCropFoto.gridCommand.Visibility = Visibility.Visible;


            if (ReadOnly)
            {
                wCropFoto.BApplica.Visibility = Visibility.Collapsed;
                wCropFoto.brdCrop.Visibility = Visibility.Collapsed;

                wCropFoto.BottomLeft.Visibility = Visibility.Collapsed;
                wCropFoto.BottomRight.Visibility = Visibility.Collapsed;
                wCropFoto.TopLeft.Visibility = Visibility.Collapsed;
                wCropFoto.TopRight.Visibility = Visibility.Collapsed;
                wCropFoto.Title = "Anteprima foto";
            }
            else
            {
                wCropFoto.Title = "Ritaglia foto";
                wCropFoto.BApplica.Visibility = Visibility.Visible;
                wCropFoto.brdCrop.Visibility = Visibility.Visible;

                wCropFoto.BottomLeft.Visibility = Visibility.Visible;
                wCropFoto.BottomRight.Visibility = Visibility.Visible;
                wCropFoto.TopLeft.Visibility = Visibility.Visible;
                wCropFoto.TopRight.Visibility = Visibility.Visible;
            }
            wCropFoto.Owner = App.h5Main;
            wCropFoto.Rapporto = Rapporto;
            wCropFoto.originalSizes = originalSize;

            wCropFoto.Results = rects;

            wCropFoto.PathFotoS = pathFoto;
            wCropFoto.StartIndex = startIndex;
            // The dialog opens only for a valid start index: with 3 sizes, indexes 0 to 2 open it,
            // while 3 or -1 return Results without showing anything. pathFoto is read at the same
            // index, so it needs at least as many entries.
            if (startIndex >= 0 && startIndex < originalSize.Count)
            {
                wCropFoto.originalSize = originalSize[startIndex];
                wCropFoto.PathFoto = pathFoto[startIndex];
                wCropFoto.ShowDialog();
            }
            return wCropFoto.Results;
        }
    }
}
