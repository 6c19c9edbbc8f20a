/*
 * Menu and navigation handlers for the main window, plus the close logic for the photo composer
 * and the textile composer. The price-list refresh handlers subscribe to an update event,
 * unsubscribe the first time it fires, and clear the busy indicator. Closing a composer decides
 * whether to delete an unsaved order's files, hide it, return to the cart, the store or the
 * current pack, or show the saved books. The textile path moves shared controls of this window
 * into the modal BookComposer and moves them back after it closes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Behaviors101;
using CommonData;
using TorvoLin.Composer;
using CalroBex.StoreElement;

namespace TorvoLin
{
    public partial class H5Main
    {
        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Pressing Return disables the text box that raised the event.
        /// </summary>
        private void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                (sender as TextBox).IsEnabled = false;
        }

        /// <summary>
        /// The busy indicator stays on until Listino_ListinoAggiornato2 runs.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            BusyIndicatorBehavior.SetBusyState(mainGridLoad, new InfoProgress("Aggiornamento in corso", true));
            App.Listino.ListinoAggiornato += Listino_ListinoAggiornato2;
            App.Listino.AggiornaListino(false);
        }

        private void AggiornaSoftware_Click(object sender, RoutedEventArgs e)
        {
            automaticUpdater1.ForceCheckForUpdate(true);
        }

        private void Listino_ListinoAggiornato2(object sender, AggiornaListinoEventArg e)
        {
            // Unsubscribing first makes the handler run once per refresh, so repeated menu clicks
            // do not pile up handlers. BeginInvoke queues the indicator reset on this window's
            // dispatcher.
            App.Listino.ListinoAggiornato -= Listino_ListinoAggiornato2;
            Dispatcher.BeginInvoke(new Action(() => {
                                                     BusyIndicatorBehavior.SetBusyState(mainGridLoad, new InfoProgress("", false));
                                                 }));
        }
        private void Listino_ListinoAggiornatoG(object sender, AggiornaListinoEventArg e)
        {
            App.ListinoGrafiche.ListinoGraficheAggiornato -= Listino_ListinoAggiornatoG;
            Dispatcher.BeginInvoke(new Action(() =>
                {
                    BusyIndicatorBehavior.SetBusyState(mainGridLoad, new InfoProgress("", false));
                }));
        }
        private void Listino_ListinoAggiornatoD(object sender, AggiornaListinoEventArg e)
        {
            // After the design list updates, the user may restart: a new process is started from
            // the application's assembly path and this instance shuts down.
            App.ListinoGrafiche.ListinoGraficheAggiornato -= Listino_ListinoAggiornatoD;
            pbProgress.Visualizza(Visibility.Collapsed);
            if (MessageBox.Show("Per visualizzare i nuovi design è necessario riavviare Silver\nRiavvio Silver adesso?", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                Process.Start(System.Windows.Application.ResourceAssembly.Location);
                System.Windows.Application.Current.Shutdown();
            }
        }
        private void Pubblica_Click(object sender, RoutedEventArgs e)
        {
            // Publishing needs a successful login, and the order comes from the clicked button's
            // Tag before it is queued for upload.
            if (!DoLogin()) return;
            App.NavigatoreVM.AddNodo("Invio Ordine", true);
            var ordP = (Ordine)((Button)sender).Tag;

            UploadManager.InserisciOrdineInListaUploadPerPubblicazione(ordP);
            UploadManager.AvviaUpload();
        }
        private void PreventivoCarrello_Click(object sender, RoutedEventArgs e)
        {
            if (!DoLogin()) return;
            double dSped = 0;
            // Only the quote is shown; the shipping value is discarded.
            App.CarrelloVM.PreventivoCarrello(false, out dSped, null, null);
        }
        private void PreventivoOrdine_Click(object sender, RoutedEventArgs e)
        {
            if (!DoLogin()) return;
            PreventivoOrdine(App.ActiveOrdine);
        }

        private void NuovoLibro_Click(object sender, RoutedEventArgs e)
        {
            VisualizzaProdottiVetrina(true);
        }
        private void test_Click(object sender, RoutedEventArgs e)
        {
            TorvoLin.ViewModel.BigliettiAuguriVM ba = new TorvoLin.ViewModel.BigliettiAuguriVM();
            ba.CaricaListaTemi("_3ANTE");
        }

        /// <summary>
        /// Closing this window shuts down the whole application.
        /// </summary>
        private void H5MAIN_Closed(object sender, EventArgs e)
        {
            if (Application.Current != null)
            {
                Application.Current.Shutdown();
            }
        }

        private void chiudi_Click(object sender, RoutedEventArgs e)
        {
            // In Brivobex mode the close always returns to the saved books. Otherwise nothing
            // happens when there is no active order.
            if (!App.IsBrivobex)
            {
                if (App.ActiveOrdine != null)
                {
                    var prod = App.GetFormato(App.ActiveOrdine);
                    // Thank-you products skip the cleanup below and go straight to the cart.
                    if (prod != null && prod.ItemInfo != null && prod.ItemInfo.IsThankYou) { ShowCarrello(); return; }

                    // This branch runs when the book file does not exist or the order is treated
                    // as a book. In both cases the order is hidden from the list.
                    if (!File.Exists(App.ActiveOrdine.FileLibro.FileName) || App.ActiveOrdine.TrattaComeLibro)
                    {
                        if (!App.ActiveOrdine.TrattaComeLibro)
                        {
                            // Orders are matched by DirectoryBase. The folder is emptied only if
                            // no cart order uses it, so cart contents keep their files.
                            var ordR = App.CarrelloVM.ActiveCarrello.Ordini.Where(x => x.DirectoryBase == App.ActiveOrdine.DirectoryBase).FirstOrDefault();
                            if (ordR == null)
                                if (Directory.Exists(App.ActiveOrdine.DirectoryBase))
                                {
                                    // Directory.GetFiles returns only top-level files, so
                                    // subfolders and their files are left in place.
                                    var fls = Directory.GetFiles(App.ActiveOrdine.DirectoryBase);
                                    foreach (var f in fls)
                                    {
                                        // Each delete has its own try block, so one failure is
                                        // traced and the remaining files are still deleted.
                                        try
                                        {
                                            File.Delete(f);
                                        }
                                        catch (Exception ex) { Trace.TraceError(ex.Message + Environment.NewLine + ex.StackTrace); }
                                    }
                                }
                        }
                        App.ActiveOrdine.VisibileInLista = false;
                    }

                    var ord = App.CarrelloVM.ActiveCarrello.Ordini.Where(x => x.DirectoryBase == App.ActiveOrdine.DirectoryBase).FirstOrDefault();
                    // An order that is not in the cart returns to the store or the open pack; an
                    // order that is in the cart returns to the cart.
                    if (ord == null)
                    {
                        if (App.ActualPackInfo == null)
                        {
                            // If the photo composer is visible it is only collapsed, and the store
                            // is shown only when it was already hidden.
                            if (GridPhotoComposer.IsVisible)
                                GridPhotoComposer.Visibility = Visibility.Collapsed;
                            else
                                ShowStore("Store");
                        }
                        else
                        {
                            if (GridPhotoComposer.IsVisible)
                                GridPhotoComposer.Visibility = Visibility.Collapsed;
                            // The copy count goes to the first pack format whose order shares the
                            // active order's folder, and the loop stops there.
                            foreach (var pk in App.ActualPackInfo.Formati)
                            {
                                if (pk.Ordine != null && pk.Ordine.DirectoryBase == App.ActiveOrdine.DirectoryBase)
                                { pk.ActualCopie = App.ActiveOrdine.NumeroCopie; break; }
                            }
                            App.ActualPackInfo.Notifica("IsCompleto");
                            App.ActualPackInfo.Notifica("OpacityIsCompleto");
                        }
                    }
                    else
                        ShowCarrello();
                }
            }
            else
                ShowLibriSalvati(false, false, false);
        }

        private void chiudi_Tessile(object sender, RoutedEventArgs e)
        {
            // The sender carries an integer code, and any other sender type does nothing. Code 0
            // discards the textile order; any other value is used as the format number for opening
            // the composer.
            if (sender is int)
            {
                if ((int) sender == 0)
                {
                    App.ActiveOrdine.VisibileInLista = false;


                    // The empty ".erase" file sits next to the book file. It is created only when
                    // it does not exist yet and the order folder is still there.
                    if (!File.Exists(App.ActiveOrdine.FileLibro.FileName + ".erase"))
                    {
                        if (Directory.Exists(App.ActiveOrdine.DirectoryBase))
                            using (var fs = new FileStream(App.ActiveOrdine.FileLibro.FileName + ".erase", FileMode.Create))
                            {
                                fs.Close();
                            }
                    }
                    App.ActiveOrdine.VisibileInLista = false;
                    AggiornaCaptionLibriSalvati();
                    ShowStore("Store");
                    return;
                }
                string res;
                int nFormato = (int)sender;
                int nLibro = -1;
                // The value -1 is passed as the book index. The using block disposes the composer
                // when this method leaves it, including on the early return.
                using (var bookComposer = BookComposer.OpenComposer(nFormato, nLibro, this, out res, "", isExport))
                {
                    // isExport applies to this one opening only and is reset right after it is
                    // used.
                    isExport = false;
                    if (bookComposer == null)
                    {
                        MessageBox.Show(res);
                        Mouse.OverrideCursor = null;
                        return;
                    }
                    if (bookComposer != null)
                    {
                        bool chatRimossa = false;
                        Grid gridCartaParent = null;
                        bool planarRimossi = false;
                        try
                        {
                            // A WPF element can have only one parent, so each control is removed
                            // from its current Grid before it is added to the composer. Adding it
                            // while it still has a parent would throw.
                            if (pyChat.Parent != null)((Grid) pyChat.Parent).Children.Remove(pyChat);
                            bookComposer.GrChat.Children.Add(pyChat);
                            // Each flag is set only after its move has finished, so the restore
                            // below undoes only moves that happened. The three planar controls are
                            // restored only if all of them were moved.
                            chatRimossa = true;
                            // The original parent of brdCarta is kept so it can be put back
                            // exactly there.
                            gridCartaParent = (Grid) brdCarta.Parent;
                            gridCartaParent.Children.Remove(brdCarta);
                            bookComposer.GrMainComponent.Children.Add(brdCarta);
                            if (sceltaCopertine.Parent != null) ((Grid) sceltaCopertine.Parent).Children.Remove(sceltaCopertine);
                            sceltaCopertine.Visibility = Visibility.Collapsed;
                            bookComposer.GrMainComponent.Children.Add(sceltaCopertine);

                            if (fotoQuadroComposer.Parent != null) ((Grid)fotoQuadroComposer.Parent).Children.Remove(fotoQuadroComposer);
                            fotoQuadroComposer.Visibility = Visibility.Collapsed;
                            bookComposer.GrMainComponent.Children.Add(fotoQuadroComposer);

                            if (scatoleComposer.Parent != null) ((Grid)scatoleComposer.Parent).Children.Remove(scatoleComposer);
                            scatoleComposer.Visibility = Visibility.Collapsed;
                            bookComposer.GrMainComponent.Children.Add(scatoleComposer);
                            planarRimossi = true;
                    }
                        catch (Exception ex)
                        {
                        }

                        // Removing before adding keeps at most one bc_AddToCarrello subscription
                        // on the composer.
                        bookComposer.EndPersonalizzaLibro += main_EndSave;
                        bookComposer.AddToCarrello -= bc_AddToCarrello;
                        bookComposer.AddToCarrello += bc_AddToCarrello;
                        // The restore below runs only after the modal composer has closed.
                        bookComposer.ShowDialog();
                        if (chatRimossa)
                        {
                            try
                            {
                                if (pyChat.Parent != null)((Grid) pyChat.Parent).Children.Remove(pyChat);
                                // The chat control goes back into mainGrid, whatever Grid it was
                                // in before.
                                mainGrid.Children.Add(pyChat);
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                        if (gridCartaParent != null)
                        {
                            try
                            {
                                ((Grid) brdCarta.Parent).Children.Remove(brdCarta);
                                gridCartaParent.Children.Add(brdCarta);
                                gridCartaParent = null;
                            }
                            catch (Exception ex)
                            {
                            }
                        }

                        if (planarRimossi)
                        {
                            try
                            {
                                // Visibility is set back to Visible because the controls were
                                // collapsed while they were inside the composer. Each one goes
                                // back to its own host grid.
                                sceltaCopertine.Visibility = Visibility.Visible;
                                fotoQuadroComposer.Visibility = Visibility.Visible;
                                scatoleComposer.Visibility = Visibility.Visible;
                                if (sceltaCopertine.Parent != null) ((Grid)sceltaCopertine.Parent).Children.Remove(sceltaCopertine);
                                GridSceltaCopertine.Children.Add(sceltaCopertine);
                                if (fotoQuadroComposer.Parent != null) ((Grid)fotoQuadroComposer.Parent).Children.Remove(fotoQuadroComposer);
                                GridFotoQuadroComposer.Children.Add(fotoQuadroComposer);
                                if (scatoleComposer.Parent != null) ((Grid)scatoleComposer.Parent).Children.Remove(scatoleComposer);
                                GridScatoleComposer.Children.Add(scatoleComposer);
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                    }

                    // If the composer closed without writing the book file, the order is hidden
                    // and the saved-book list is shown.
                    if (!File.Exists(App.ActiveOrdine.FileLibro.FileName))
                    {
                        App.ActiveOrdine.VisibileInLista = false;
                        AggiornaCaptionLibriSalvati();
                        ShowLibriSalvati(false, false, false);
                    }
                }
            }
        }

        private void StackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ShowIniziale();
        }

        private void PhotoComposer_CarrelloClick(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = null;
            // The add result is ignored and the cart is always shown; related boxes are offered
            // only outside Brivobex mode.
            AddAlCarrello(App.ActiveOrdine, true);
            ShowCarrello();
            if (!App.IsBrivobex)
            {
                // Related boxes are offered after the cart is shown, for the active order.
                ShowBoxCorrelatiPrimaDelCarrello(this.Content as FrameworkElement, App.ActiveOrdine);
            }
        }


        private void tbVersione_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only a double click opens the assistance window, with this window as its owner.
            if (e.ClickCount == 2)
            {
                var ass = new View.Assistenza() {Owner = this};
                ass.ShowAssistenza();
            }
        }

        private void Store_Click(object sender, RoutedEventArgs e)
        {
            // When CheckPackInCorso returns true the navigation is cancelled. The same check
            // guards the cart button, but not the cart mouse handler further down.
            if (CheckPackInCorso()) return;
            ShowStore("Store");
        }

        private void VaiAlCarrello_Click(object sender, RoutedEventArgs e)
        {
            if (CheckPackInCorso()) return;
            ShowCarrello();
        }

        private void VaiAlCarrello_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Mouse.OverrideCursor = null;
            ShowCarrello();
        }
    }
}
