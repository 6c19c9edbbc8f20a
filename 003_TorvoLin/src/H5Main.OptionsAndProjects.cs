/*
 * Handles the option and project-list events of the main window. It writes the user's choices into
 * App.MySettings and static Utility flags, and it starts software, price-list, graphics and design
 * updates by hooking completion handlers onto shared App objects. Actions chosen on a project in
 * the list are routed to other members of this window. Several handlers return early while the
 * window is not yet loaded, so that the initial XAML state of radio buttons does not overwrite
 * settings. Changing an order runs in two steps: CompletaOrdine_Click checks the order with the
 * server, then its async callback parses the same text boxes again and starts the upload.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using CommonData;
using EsploraFoto;
using TorvoLin;
using TorvoLin.Manager;
using TorvoLin.MyUserControl;
using CalroBex.StoreElement;
using IxtaVo.SolviMex;
using Ionic.Zip;

namespace TorvoLin
{
    public partial class H5Main : Window
    {

        private void rbCr1_Checked(object sender, RoutedEventArgs e)
        {
            
            // The IsLoaded guard stops the initial IsChecked set in XAML from changing the setting
            // while the window is being built.
            if (this.IsLoaded)
            {
                // Clears NoAvviso on the remember entry keyed CBRCORR001 whenever the level is
                // changed through these buttons.
                Remembermanager.GetRemember("CBRCORR001").NoAvviso = false;
                int level = App.MySettings.CorrezioneMenu;
                // The level comes from the button name minus one: "rbCr3" becomes "3", then 3 - 1
                // = 2, so rbCr1..rbCrN map to levels 0..N-1. The previous level is kept in level
                // so it can be restored.
                App.MySettings.CorrezioneMenu = Convert.ToInt32((sender as RadioButton).Name.Replace("rbCr", "")) - 1;
                if (App.MySettings.CorrezioneMenu == 2)
                {
                    // Only level 2 asks for confirmation. On No, the previous button is checked
                    // again by rebuilding its name as rbCr(level+1), the inverse of the mapping
                    // above. If FindName returns nothing, the cast yields null and the resulting
                    // exception falls back to rbCr1. The old level is then written back
                    // explicitly.
                    if (MessageBox.Show("Questa opzione disabilita la correzione delle tue foto lato server continuare?", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    {
                        try
                        {
                            (FindName("rbCr" + (level + 1).ToString()) as RadioButton).IsChecked = true;
                        }
                        catch
                        {
                            rbCr1.IsChecked = true;
                        }
                        App.MySettings.CorrezioneMenu = level;
                    }
                }
            }
        }

        private void Esci_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Aggiorna_Click(object sender, RoutedEventArgs e)
        {
            // The Tag selects the update: "0" software, "1" price list, "2" graphics, "3" designs.
            // With no Tag nothing happens. Any other Tag still asks for confirmation with the
            // software wording but runs no branch.
            if ((sender as FrameworkElement).Tag == null)
            {
                return;
            }
            string tipo = "del software";
            if ((sender as FrameworkElement).Tag.ToString() == "1")
            {
                tipo = "del listino";
            }
            if ((sender as FrameworkElement).Tag.ToString() == "2")
            {
                tipo = "delle grafiche";
            }
            if ((sender as FrameworkElement).Tag.ToString() == "3")
            {
                tipo = "dei design l'operazione potrebbe metterci diversi minuti";
            }
            if (MessageBox.Show("Aggiornare la versione " + tipo, "Conferma aggiornamento", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }
            if ((sender as FrameworkElement).Tag.ToString() == "0")
            {
                try
                {
                    // A software update goes through automaticUpdater1 first. If that throws,
                    // wyUpdate.exe in the application folder is launched directly, or its missing
                    // path is reported.
                    automaticUpdater1.ForceCheckForUpdate(true);
                }
                catch
                {
                    string pathwy = System.IO.Path.Combine(CommonData.ZentazoPath.ApplicationPath, "wyUpdate.exe");
                    if (File.Exists(pathwy))
                    {
                        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(pathwy));
                    }
                    else
                    {
                        MessageBox.Show("File " + pathwy + " mancante");
                    }
                }
            }
            if ((sender as FrameworkElement).Tag.ToString() == "1")
            {
                try
                {
                    // Removes the local file at ListinoPath before the refresh. A failed delete is
                    // ignored, so the refresh still starts.
                    if (File.Exists(ZentazoPath.ListinoPath))
                    {
                        File.Delete(ZentazoPath.ListinoPath);
                    }
                }
                catch (Exception)
                {
                }
                // Shows the busy indicator on mainGridLoad and subscribes the completion handler
                // before AggiornaListino is called, so completion cannot be missed. Every click
                // adds a new subscription on the shared App.Listino.
                Behaviors101.BusyIndicatorBehavior.SetBusyState(mainGridLoad, new Behaviors101.InfoProgress("Aggiornamento in corso", true));
                App.Listino.ListinoAggiornato += new EventHandler<AggiornaListinoEventArg>(Listino_ListinoAggiornato2);
                App.Listino.AggiornaListino(false);
            }
            if ((sender as FrameworkElement).Tag.ToString() == "2")
            {
                // Same pattern as the price list, using the shared App.ListinoGrafiche object and
                // its own completion handler.
                Behaviors101.BusyIndicatorBehavior.SetBusyState(mainGridLoad, new Behaviors101.InfoProgress("Aggiornamento in corso", true));
                App.ListinoGrafiche.ListinoGraficheAggiornato += new EventHandler<AggiornaListinoEventArg>(Listino_ListinoAggiornatoG);
                App.ListinoGrafiche.AggiornaListino(false);
            }
            if ((sender as FrameworkElement).Tag.ToString() == "3")
            {
                AggiornaDesign(); 
            }
        }

        /// <summary>
        /// Returns false when the user declines the large download. Otherwise it returns true as
        /// soon as the download has started, not when it finishes. Progress is shown on pbProgress
        /// through App.Download events, and completion arrives through ListinoGraficheAggiornato at
        /// Listino_ListinoAggiornatoD.
        /// </summary>
        public bool AggiornaDesign()
        {
            
            if (MessageBox.Show("Attenzione per utilizzare i design è necessario scaricare un modulo aggiuntivo di cira 200 MB\nVuoi continuare ?", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return false;
            }
            // The bar is given grdProgress as Padre, shown, and reset to a 0..100 range to match
            // the percentage values sent by the download events.
            pbProgress.Padre = grdProgress;
            pbProgress.Visualizza(System.Windows.Visibility.Visible);
            pbProgress.Value = 0;
            pbProgress.Maximum = 100;
            App.Download.DownloadProgress += new EventHandler<FileTransfer.Download.DownloadFileProgressEventArgs>(Download_DownloadProgress);

            App.ListinoGrafiche.ListinoGraficheAggiornato += new EventHandler<AggiornaListinoEventArg>(Listino_ListinoAggiornatoD);
            App.ListinoGrafiche.AggiornaDesign(); 
            return true;
        }

        void Download_DownloadProgress(object sender, FileTransfer.Download.DownloadFileProgressEventArgs e)
        {
            // Maximum is 100, so the reported percentage is used directly as the bar value.
            pbProgress.PerformValue(e.ProgressPercentange);
        }

        private void RicArc_Click(object sender, RoutedEventArgs e)
        {
            App.ReloadLibriSalvati();
        }

        private void RicLay_Click(object sender, RoutedEventArgs e)
        {
            // Resets layouts: deletes the PNG files in LayoutPath whose names do not contain
            // info.png. Delete errors are ignored per file.
            foreach (string f in Directory.GetFiles(ZentazoPath.LayoutPath, "*.png"))
            {
                if (!f.ToLower().Contains("info.png") && !f.ToLower().Contains(".xml"))
                {
                    try
                    {
                        System.IO.File.Delete(f);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            // Restores only the XML layouts that are missing. Files already in LayoutPath are
            // never overwritten.
            foreach (string f1 in Directory.GetFiles(ZentazoPath.LayoutAppPath, "*.xml"))
            {
                // The destination path is the source path with the application layout folder
                // replaced by the user layout folder.
                if (!File.Exists(f1.Replace(ZentazoPath.LayoutAppPath, ZentazoPath.LayoutPath)))
                {
                    File.Copy(f1, f1.Replace(ZentazoPath.LayoutAppPath, ZentazoPath.LayoutPath));
                }
            }
            MessageBox.Show("Reset layout eseguito. Riavvio software necessario");
            // Starts a new instance of the executable, then shuts this one down so the reset
            // layouts are loaded.
            System.Diagnostics.Process.Start(Application.ResourceAssembly.Location);
            Application.Current.Shutdown();
        }


        private void Mostra_copertina_click(object sender, RoutedEventArgs e)
        {
            foreach(Ordine ord in App.ActiveLibriSalvati.Ordini)
            {
                // Flips each order's flag on its own, so a mix of shown and hidden covers stays
                // mixed, only inverted.
                ord.MostraCopertina = !ord.MostraCopertina;
            }
        }

        private void addtocarrello_Click(object sender, RoutedEventArgs e)
        {
            bool foundSel = false;
            // Iterates a copy of CurrentProject, so changes to the collection during the loop do
            // not break the enumeration.
            foreach (Ordine ord in App.storeViewModel.CurrentProject.ToList())
            {
                if (ord.IsSelezionato)
                {
                    foundSel = true;
                    // Each selected order is added with false as the second argument
                    // (Function_Click passes true) and then deselected. The cart is refreshed once
                    // after the loop when IsBrivobex is set, and shown only if at least one order
                    // was selected.
                    this.AddAlCarrello(ord, false);
                    ord.IsSelezionato = false;
                }
            }
            if (App.IsBrivobex)
            {
                this.AggiornaCarrello();
            }
            if (foundSel)
            {
                this.ShowCarrello();
            }
            else
            {
                MessageBox.Show("Seleziona almeno un ordine");
            }
        }



        private void eliminaprodotti_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Sei sicuro di volere eliminare i prodotti selezionati?", "Elimina prodotti", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                // Only selected orders are hidden, and they are hidden rather than deleted. The if
                // has no braces, so the line clearing IsSelezionato runs for every order.
                foreach (Ordine ordine in App.ActiveLibriSalvati.Ordini)
                {
                    if(ordine.IsSelezionato)
                    ordine.VisibileInLista = false;
                    ordine.IsSelezionato = false;
                }
                AggiornaCaptionLibriSalvati();
            }
        }

        private void btPanOrd_Click(object sender, RoutedEventArgs e)
        {
            // If user or password is empty, DoLogin prompts and both values are read again. The
            // browser opens only when both are now present, with each value escaped into the query
            // string.
            string user = App.MySettings.utenteManager.GetUser();
            string pwd = App.MySettings.utenteManager.GetPassword();
            if (string.IsNullOrEmpty(user) || string.IsNullOrEmpty(pwd))
            {
                App.h5Main.DoLogin();
                user = App.MySettings.utenteManager.GetUser();
                pwd = App.MySettings.utenteManager.GetPassword();
            }
            if (!string.IsNullOrEmpty(user) && !string.IsNullOrEmpty(pwd))
            {
                 System.Diagnostics.Process.Start("http://shop.example/utente/MyPage.aspx?user=" + Uri.EscapeDataString(user) + "&pwd=" + Uri.EscapeDataString(pwd) + "&daApp=S");
            }
        }

        private void bypassproxy_Click(object sender, RoutedEventArgs e)
        {
            // The menu header stands for the current state. "Non usare impostazioni proxy" means
            // bypass is off, so the empty marker file bypassproxy is created in ZentazoFolderBase.
            // Otherwise the marker is deleted, and any error is ignored.
            if (bypassproxy.Header.ToString() == "Non usare impostazioni proxy")
            {
                using (FileStream s = new FileStream(System.IO.Path.Combine(ZentazoPath.ZentazoFolderBase, "bypassproxy"), FileMode.Create)) { s.Close(); }
            }
            else
            {
                try
                {
                    System.IO.File.Delete(System.IO.Path.Combine(ZentazoPath.ZentazoFolderBase, "bypassproxy"));
                }
                catch
                {

                }
            }
            // The header is recomputed from whether the marker actually exists, so it reflects the
            // file even if creating or deleting it failed.
            bypassproxy.Header = "Non usare impostazioni proxy";
            if (File.Exists(System.IO.Path.Combine(ZentazoPath.ZentazoFolderBase, "bypassproxy")))
            {
                bypassproxy.Header = "Usa impostazioni proxy";
            }
        }
        
        private void pbcircolare_Loaded(object sender, RoutedEventArgs e)
        {
            // The order comes from the DataContext of the bar's parent. Time is shown only while
            // the book is incomplete, with a 15 font; a complete book gets a 20 font.
            Ordine ordLibro = ((sender as ProgressBarCircolare).Parent as FrameworkElement).DataContext as Ordine;
            (sender as ProgressBarCircolare).TimeIsVisible = !(ordLibro.NumeroPagineLibro == ordLibro.NumeroPagineCompilate);
            if ((sender as ProgressBarCircolare).TimeIsVisible)
            {
                (sender as ProgressBarCircolare).FontSize = 15;
            }
            else
            {
                (sender as ProgressBarCircolare).FontSize = 20;
            }
            // Each page counts 2.0 steps, or 2.5 with DoppiaCopertina, rounded away from zero. For
            // example, 15 pages with a double cover gives 37.5, which rounds to 38; without it,
            // 30. With 7 compiled pages and a double cover the animated value is 17.5, which
            // rounds to 18.
            double PGn = 0;
            if (ordLibro.Info.DivisorePagine == IDivisorePagine.DoppiaCopertina)
            {
                PGn = 0.5;
            }
            (sender as ProgressBarCircolare).Maximum = Math.Round(ordLibro.NumeroPagineLibro * (2.0 + PGn), 0, MidpointRounding.AwayFromZero);
            // With no compiled pages the value is set to 0 directly instead of being animated.
            if (ordLibro.NumeroPagineCompilate != 0)
            {
                (sender as ProgressBarCircolare).AnimaValore(Math.Round(ordLibro.NumeroPagineCompilate * (2.0 + PGn), 0, MidpointRounding.AwayFromZero));
            }
            else
            {
                (sender as ProgressBarCircolare).Valore = 0;
            }
        }

        private void LinkDettagliProgressi_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Ordine ordine = (sender as FrameworkElement).DataContext as Ordine;
            // A complete book does not open the details panel.
            if (ordine.NumeroPagineLibro == ordine.NumeroPagineCompilate)
            {
                return;
            }
            // With DoppiaCopertina, p1 and p2 add 1.5 and 0.5 once to the total, while e1 and e2
            // add them to the per-page factor. For 10 pages with a double cover: p1 = 84 + 1.5 =
            // 85.5, which rounds to 86; p2 = 28.5, which rounds to 29; e1 = 10 * 7.5 = 75; e2 = 10
            // * 2.5 = 25. Without a double cover: 84, 28, 60 and 20.
            double PGc = 0.0;
            double PGs = 0.0;
            if (ordine.Info.DivisorePagine == IDivisorePagine.DoppiaCopertina)
            {
                PGc = 1.5;
                PGs = 0.5;
            }
            p1.Maximum = Math.Round(ordine.NumeroPagineLibro * 8.4 + PGc, 0, MidpointRounding.AwayFromZero);
            p2.Maximum = Math.Round(ordine.NumeroPagineLibro * 2.8 + PGs, 0, MidpointRounding.AwayFromZero);
            p3.Maximum = ordine.NumeroPagineLibro;
            e1.Maximum = Math.Round(ordine.NumeroPagineLibro * (6.0 + PGc), 0, MidpointRounding.AwayFromZero);
            e2.Maximum = Math.Round(ordine.NumeroPagineLibro * (2.0 + PGs), 0, MidpointRounding.AwayFromZero);
            e3.Maximum = ordine.NumeroPagineLibro;

            // All six bars are zeroed before the panel is shown, so animations start from zero and
            // no values remain from the previous order.
            p1.Valore = p2.Valore = p3.Valore = e1.Valore = e2.Valore = e3.Valore = 0.0;
            grdInfoProgressi.Visibility = System.Windows.Visibility.Visible;
            // The animated values use only the base factors, without the double-cover increments
            // that were added to the maxima.
            if (ordine.NumeroPagineCompilate != 0)
            {
                p1.AnimaValore(ordine.NumeroPagineCompilate * 8.4);
                p2.AnimaValore(ordine.NumeroPagineCompilate * 2.8);
                p3.AnimaValore(ordine.NumeroPagineCompilate);
                e1.AnimaValore(ordine.NumeroPagineCompilate * 6.0);
                e2.AnimaValore(ordine.NumeroPagineCompilate * 2.0);
                e3.AnimaValore(ordine.NumeroPagineCompilate);
            }
        }

        private void ChiudiInfoProgressi_Click(object sender, RoutedEventArgs e)
        {
            grdInfoProgressi.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void btTest_Click(object sender, RoutedEventArgs e)
        {
            string user = App.MySettings.utenteManager.GetUser();
            string pwd = App.MySettings.utenteManager.GetPasswordCrypt();
            // Only makes sure a user and an encrypted password are stored, prompting DoLogin if
            // either is empty.
            if (string.IsNullOrEmpty(user) || string.IsNullOrEmpty(pwd))
            {
                App.h5Main.DoLogin();
                user = App.MySettings.utenteManager.GetUser();
                pwd = App.MySettings.utenteManager.GetPasswordCrypt();
            }
        }

        private void acMode_Checked(object sender, RoutedEventArgs e)
        {
            if (!this.IsLoaded)
            {
                return;
            }
            // The mode follows whichever button is checked. If neither is checked, the setting is
            // unchanged.
            if (acCreatoxte.IsChecked.Value)
            {
                App.MySettings.AutoComposizioneMode= Manager.Settings.AutoComposizioneModes.CreatoXTe;
            }
            else
                if (acUser.IsChecked.Value)
                {
                    App.MySettings.AutoComposizioneMode = Manager.Settings.AutoComposizioneModes.User ;
                }
        }

        private void httptransfer_Checked(object sender, RoutedEventArgs e)
        {
            if (!this.IsLoaded)
            {
                return;
            }
            // Both checks are evaluated. FTP sets App.FTPActive and the ForzaFTP value, and HTTP
            // clears both.
            if (ftptransfer.IsChecked.Value)
            {
                App.FTPActive = true;
                Utility.ForzaFTP = "508";
            }
            if (httptransfer.IsChecked.Value)
            {
                App.FTPActive = false;
                Utility.ForzaFTP = "";
            }
        }

        private void ftpmodepassive_Checked(object sender, RoutedEventArgs e)
        {
            if (!this.IsLoaded)
            {
                return;
            }
            // The chosen mode is stored in the static Utility flag and then persisted in the
            // settings.
            if (ftpmodepassive.IsChecked.Value)
            {
                Utility.FTPPassiveMode = true;
            }
            if (ftpmodeattive.IsChecked.Value)
            {
                Utility.FTPPassiveMode = false ;
            }
            App.MySettings.FTPPassiveMode = Utility.FTPPassiveMode;
        }

        private void AddGenitore_Click(object sender, RoutedEventArgs e)
        {
            // The button's Tag carries the order. It opens the format change in "genitori" mode,
            // like the Genitori project function.
            Ordine ord = (Ordine)((sender as Button).Tag);
            OpenCambioFormato(ord,"genitori");
        }

        private void GridSceltaCopertine_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // When the cover-choice grid is hidden and exactly two orders were collected, the
            // first is changed to the second. The list is cleared in every hidden case, so old
            // picks do not carry over.
            if (!GridSceltaCopertine.IsVisible)
            {
                if (lsorderschange.Count == 2)
                {
                    ChangeFormato(lsorderschange[0], lsorderschange[1]);
                }
                lsorderschange.Clear();
            }
        }

        private void btpartypix_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            // Navigation to PartyPix requires a successful login.
            if (!DoLogin())
            {
                return;
            }
            App.NavigatoreVM.AddPath(new string[] { "Home", "PartyPix" });
        }


        private void copertine_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void H5Main_OnClickChiudi(object sender, EventArgs e)
        {
            ShowStore("Store");
        }

        private void GridCopertineContainer_OnClickOrdina(object sender, DatiCopertina e)
        {
            MessageBox.Show("In fase di sviluppo");
        }

        private void GridCopertineContainer_OnClickPreventivo(object sender, DatiCopertina e)
        {
            MessageBox.Show("In fase di sviluppo");
        }

        private void miOrderBook_Click(object sender, RoutedEventArgs e)
        {
            
        }
        
        #region Menu
        /// <summary>
        /// Clears the dark overlay first. Locking blurs the menu and the given frames with radius 8
        /// and half opacity, then shows brdOscura and lets it take mouse input. Unlocking removes
        /// the effects and restores opacity, and the overlay stays collapsed. A null array affects
        /// only the menu.
        /// </summary>
        public void LockMain(FrameworkElement[] frames, bool Lock = true)
        {
            brdOscura.Visibility = System.Windows.Visibility.Collapsed;
            brdOscura.IsHitTestVisible = false;
            if (Lock)
            {
                brdMenu.Effect = new System.Windows.Media.Effects.BlurEffect() { RenderingBias = System.Windows.Media.Effects.RenderingBias.Performance, Radius = 8 };
                brdMenu.Opacity = 0.5;
                if (frames != null)
                    foreach (FrameworkElement f in frames)
                    {
                        f.Effect = new System.Windows.Media.Effects.BlurEffect() { RenderingBias = System.Windows.Media.Effects.RenderingBias.Performance, Radius = 8 };
                        f.Opacity = 0.5;
                    }
                brdOscura.Visibility = System.Windows.Visibility.Visible;
                brdOscura.IsHitTestVisible = true;
            }
            else
            {
                brdMenu.Effect = null;
                brdMenu.Opacity = 1;
                if (frames != null)
                    foreach (FrameworkElement f in frames)
                    {
                        f.Effect = null;
                        f.Opacity = 1;
                    }

            }
        }

        private void CheckNavigator_Click(object sender, RoutedEventArgs e)
        {
            // Cancel is reset before the check, so without a pack in progress the result is false.
            App.NavigatoreVM.Cancel = false;
            CheckPackInCorso();
        }

        /// <summary>
        /// Returns App.NavigatoreVM.Cancel, where true means stop the navigation. If a pack is in
        /// progress, declining sets Cancel to true. Confirming discards ActualPackInfo and leaves
        /// Cancel as it was.
        /// </summary>
        public bool CheckPackInCorso()
        {
            if (App.ActualPackInfo != null)
            {
                if (MessageBox.Show("Attenzione! Stai facendo un pack stampe continuando perderai tutto ciò che hai fatto.\nContinuo?",
                    "Attenzione", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.No)
                {
                    App.NavigatoreVM.Cancel = true;
                }
                else
                {
                    App.ActualPackInfo = null;
                }
            }

           return App.NavigatoreVM.Cancel ;
        }

        private void Navigator_Click(object sender, RoutedEventArgs e)
        {
             
        }

        private void back_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            
        }

        #endregion

        #region lista progetti

        private void Function_Click(object sender, RoutedFunctionEventArgs e)
        {
            // The project list sends the order as OriginalSource, and FunctionOnProject selects
            // the action. For Carrello the order is added with true, and CheckPannelli(0, ord)
            // also runs when IsBrivobex is not set.
            if (e.OriginalSource is Ordine)
            {
                Ordine ord = e.OriginalSource as Ordine;
                if (ord == null)
                {
                    return;
                }
                switch (e.FunctionOnProject)
                {
                    case FunctionsOnProject.Carrello:
                        this.AddAlCarrello(ord, true);
                        if (!App.IsBrivobex)
                        {
                            CheckPannelli(0,ord);
                        }
                        break;
                    case FunctionsOnProject.Carta:
                        CambiaCarta(ord);
                        break;
                    case FunctionsOnProject.Clona:
                        ClonaFormato(ord);
                        break;
                    case FunctionsOnProject.Converti:
                        OpenCambioFormato(ord,"");
                        break;
                    case FunctionsOnProject.Elimina:
                        EliminaOrdine(ord);
                        break;
                    case FunctionsOnProject.Esporta:
                        Esporta(ord);
                        break;
                    case FunctionsOnProject.Genitori:
                        OpenCambioFormato(ord,"genitori");
                        break;
                    case FunctionsOnProject.Modifica:
                        ModificaLibro(ord,"",false,-1);
                        break;
                    case FunctionsOnProject.Fiaba:
                        // Fiaba and Sync both clear all four id boxes, because
                        // CompletaOrdine_Click reads from both pairs. Each stores the order as
                        // active and shows its own panel.
                        txtDettOrdine.Clear();
                        txtOrdine.Clear();
                        txtDettOrdineSync.Clear();
                        txtOrdineSync.Clear();
                        App.ActiveOrdine = ord;
                        bordCompletaordine.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case FunctionsOnProject.Sync:
                        txtDettOrdineSync.Clear();
                        txtOrdineSync.Clear();
                        txtDettOrdine.Clear();
                        txtOrdine.Clear();
                        App.ActiveOrdine = ord;
                        bordSyncordine.Visibility = System.Windows.Visibility.Visible;
                        break;
                }

            }
        }

        private void CambiaCarta(Ordine ord)
        {
            // The order is stored in App.ActiveOrdine before the paper panel is initialized and
            // shown.
            App.ActiveOrdine = ord;
            brdCarta.Initialize();
            brdCarta.Visibility = System.Windows.Visibility.Visible;
        }

        private void EliminaOrdine(Ordine ord)
        {
            if (MessageBox.Show("Sei sicuro?", "Elimina libro", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                // Deletion only hides the order and writes an empty ".erase" marker next to the
                // book file. The marker is created only if it is absent and the order's base
                // directory exists.
                ord.VisibileInLista = false;
                if (!File.Exists(ord.FileLibro.FileName + ".erase") && Directory.Exists(ord.DirectoryBase))
                {
                    using (FileStream s = new FileStream(ord.FileLibro.FileName + ".erase", FileMode.Create)) { s.Close(); }
                }
                AggiornaCaptionLibriSalvati();
            }
        }

        private void Esporta(Ordine ord)
        {
            if(ord==null)
            {
                MessageBox.Show("Selezionare un ordine per eseguire l'esportazione");
                return;
            }

            if (MessageBox.Show("Eseguo l'esportazione del libro?", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }
            // After confirmation the order becomes active and the save help panel is shown.
            App.ActiveOrdine = ord;
            brdHelpSave.Visibility = System.Windows.Visibility.Visible;
        }

        private void tbshowallproject_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ShowLibriSalvati(false, false, true);
        }

        #endregion

        #region modifica ordine
        private void CloseCompletaOrdine_Click(object sender, RoutedEventArgs e)
        {
            bordCompletaordine.Visibility = System.Windows.Visibility.Collapsed;
            bordSyncordine.Visibility = System.Windows.Visibility.Collapsed;
        }
        private void CompletaOrdine_Click(object sender, RoutedEventArgs e)
        {
            if (!App.h5Main.DoLogin())
            {
                return;
            }
            // TryParse leaves 0 for empty or invalid text. The Fiaba boxes take precedence, and
            // each id falls back to its Sync box when it is 0. For example, an empty txtOrdine and
            // txtOrdineSync "1234" give idOrdine 1234.
            int idOrdine = 0;
            int.TryParse(txtOrdine.Text, out idOrdine);
            int idDettOrdine = 0;
            int.TryParse(txtDettOrdine.Text, out idDettOrdine);
            if (idDettOrdine == 0)
            {
                int.TryParse(txtDettOrdineSync.Text, out idDettOrdine);
            }
            if (idOrdine == 0)
            {
                int.TryParse(txtOrdineSync.Text, out idOrdine);
            }
            IxtaVo.SolviMex.DatiUtente DUte = new IxtaVo.SolviMex.DatiUtente()
            {
                IDUtente = App.MySettings.utenteManager.GetIDUtente(),
                User = App.MySettings.utenteManager.GetUser(),
                Password = App.MySettings.utenteManager.GetPasswordCrypt(),
                EmailGoogle = App.MySettings.utenteManager.GetEmailGoogleCrypt(),
                NominativoGoogle = App.MySettings.utenteManager.GetNominativoGoogle()
            };
            // Only in the Sync panel the server result is checked. The order must be modifiable,
            // have the same format id, and have the same page count; any mismatch shows a message
            // and stops.
            if (bordSyncordine.Visibility == System.Windows.Visibility.Visible)
            {
                EsitoInfoDettOrdine result = IxtaVo.Utility.GetEsitoInfoDettOrdine(DUte, idOrdine, idDettOrdine);
                if (!result.bModificabile)
                {
                    MessageBox.Show(result.DescModificabile);
                    return;
                }
                if (App.ActiveOrdine.IDFormatoOrdinabile != result.iIDFormato)
                {
                    MessageBox.Show("Attenzione non puoi inviare modifiche per un prodotto diverso da quello ordinato IDFInvio: " + App.ActiveOrdine.IDFormatoOrdinabile.ToString() + " IDF ordinato: " + result.iIDFormato.ToString());
                    return;
                }
                if(App.ActiveOrdine.NumeroPagineLibro !=result.iNumeroPagine)
                {
                    MessageBox.Show("Attenzione il prodotto ordinato è formato da " + result.iNumeroPagine.ToString() 
                        + " pagine il prodotto che vuoi inviare è composto da " + App.ActiveOrdine.NumeroPagineLibro.ToString() + " pagine.\nOperazione non consentita");
                    return;    
                }

            }
            // The request is asynchronous. The callback parses the ids again from the same boxes,
            // so they must not change in between.
            IxtaVo.Utility.GetListaSubDettordiniAsync(DUte, idOrdine, idDettOrdine, GetListSubDettOrdineCompleted2);

        }

        private void GetListSubDettOrdineCompleted2(object sender, GetListSubDettOrdineCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MessageBox.Show("Errore: " + e.Error.ToString());
                return;
            }
            // Forces HTTP transfer for this upload.
            App.FTPActive = false;

            int idOrdine = 0;
            int.TryParse(txtOrdine.Text, out idOrdine);
            int idDettOrdine = 0;
            int.TryParse(txtDettOrdine.Text, out idDettOrdine);
            if (idDettOrdine == 0)
            {
                int.TryParse(txtDettOrdineSync.Text, out idDettOrdine);
            }
            if (idOrdine == 0)
            {
                int.TryParse(txtOrdineSync.Text, out idOrdine);
            }
            // Copies the ids into the active order. CancellaFiles is true only when the Sync panel
            // is open, and the upload is then started.
            App.ActiveOrdine.IDDettordine =idDettOrdine;
            App.ActiveOrdine.IDOrdine =idOrdine;
            App.ActiveOrdine.CancellaFiles = this.bordSyncordine.Visibility == System.Windows.Visibility.Visible;
            App.h5Main.UploadManager.AvviaUploadPerModifica(App.ActiveOrdine, 0, false);
        }

        #endregion

        void support_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start("mailto:support@helpdesk.example?subject=Silver debug");
        }

        private void rbMOI_Checked(object sender, RoutedEventArgs e)
        {
            // The IsLoaded guard avoids the initial check. The list mode follows the state of
            // rbMOI1.
            if (this.IsLoaded)
            {
                lsProject.SetModificaOrdine(rbMOI1.IsChecked.Value);
            }
        }

        private void gridLibriSalvati_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Any visibility change of the saved-books grid closes both the order-completion panel
            // and the sync panel.
            bordCompletaordine.Visibility = System.Windows.Visibility.Collapsed;
            bordSyncordine.Visibility = System.Windows.Visibility.Collapsed;
        }

        #region pathnavigazione
        
        private void PromPack_Click(object sender, RoutedEventArgs e)
        {
            ShowStorePack();
        }


        private void Esplora_Click(object sender, RoutedEventArgs e)
        {
            // Opens the photo explorer as a modal dialog owned by this window, with the Main image
            // type.
            EsploraFoto.MainExploraFoto win = new EsploraFoto.MainExploraFoto(this,EsploraFoto.FotoModelProperty.FotoModelPropertyFactory(ImagesType.Main));
            win.ShowDialog();
        }
        #endregion

        private void ProfiloUtenteClick(object sender, RoutedEventArgs e)
        {
            // The profile is loaded before the dialog opens, and DoLogin is called again with true
            // after it closes.
            if (DoLogin())
            {
                profiloutente pu = new profiloutente();
                App.MySettings.utenteManager.GetProfilo();
                pu.ShowDialog();
                DoLogin(true);
            }
        }

        #region notifiche

        private void imgNotification_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // While the popup is open the icon ignores mouse input, and PopNotification_Closed
            // turns it back on. StaysOpen false lets a click outside close the popup.
            if (!PopNotification.IsOpen)
            {
                imgNotification.IsHitTestVisible = false;
                PopNotification.IsOpen = true;
                PopNotification.StaysOpen = false;
            }
        }

        private void PopNotification_Closed(object sender, EventArgs e)
        {
            imgNotification.IsHitTestVisible = true;
        }

        private void txtNotifica_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The URL comes from the clicked Notifica. The promotions value opens the store
            // promotions only if they are collapsed, then closes the popup. Any other URL is
            // prefixed with "~" and opened with true as the first argument.
            string url =((sender as FrameworkElement).DataContext as TorvoLin.ViewModel.Notifica).Url;
            if (url == "~slvr/promozioni")
            {
                if (App.storeViewModel.PromozioniVisibili == Visibility.Collapsed)
                {
                    ShowStorePromo();
                }
                PopNotification.IsOpen = false;
                return;
            }
            TorvoLin.Store2.Services.TServices.OpenBrowser(true, "~"+url);
        }

        #endregion

        private void btnotifiche_Click(object sender, RoutedEventArgs e)
        {
            if (!PopNotification.IsOpen)
            {
                // Same opening logic as the notification icon handler.
                imgNotification.IsHitTestVisible = false;
                PopNotification.IsOpen = true;
                PopNotification.StaysOpen = false;
            }
        }

        private void attivapromo_Click(object sender, RoutedEventArgs e)
        {
            wpromozioni.Apri(App.h5Main);
        }

        private void scopripromo_Click(object sender, RoutedEventArgs e)
        {
          string url = "~/promozioni/promozioni.aspx?PROMO=0"; 
          
          // Opens the promotions page with false as the first argument, unlike the notification
          // links.
          TorvoLin.Store2.Services.TServices.OpenBrowser(false, url);
        }
    }
}
