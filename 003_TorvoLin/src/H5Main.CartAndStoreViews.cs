/*
 * Switches the main window between its cart, store, cover-selection and upload panels. Nearly
 * every Show or Mostra method first calls HidePannelli to hide all panel grids, then makes a
 * single grid visible and hands off to the control it hosts (carrelloView, sceltaCopertine,
 * Vetrina2). ShowCarrello and ShowStore only push a node or path onto App.NavigatoreVM and change
 * no panel themselves. The cover, box and frame pickers share the one sceltaCopertine control,
 * which is moved into GridSceltaCopertine when it sits elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CommonData;
using TorvoLin.Manager;
using TorvoLin.Store2;
using CalroBex;
using CalroBex.StoreElement;

namespace TorvoLin
{
    /// <summary>
    /// Interaction logic for H5Main.xaml
    /// </summary>
    public partial class H5Main : Window
    {
        /// <summary>
        /// Hides every panel grid. Only gridStore and GridSceltaCopertine take their visibility
        /// from the arguments, so a caller can keep either one on screen; with the defaults both
        /// are hidden as well.
        /// </summary>
        public void HidePannelli(Visibility hiddenfoto = Visibility.Hidden, Visibility hidsceltacopertine = Visibility.Hidden)
        {
            GridCopertineContainer.Visibility = Visibility.Hidden;
            GridLoCreiamoNoiComposer.Visibility = Visibility.Hidden;
            GridWizardTessile.Visibility = Visibility.Hidden;
            GridSequenziatore.Visibility = Visibility.Hidden;
            GridPartyPix.Visibility = Visibility.Hidden;

            gridGadget.Visibility = Visibility.Hidden;
            gridBrowser.Visibility = Visibility.Hidden;
            GridSceltaCopertine.Visibility = hidsceltacopertine;
            gridCarrello.Visibility = Visibility.Hidden;
            gridPreview.Visibility = Visibility.Hidden;
            gridLibriSalvati.Visibility = Visibility.Hidden;
            gridOrdiniUpload.Visibility = Visibility.Hidden;
            gridStore.Visibility = hiddenfoto;
            gridIniziale.Visibility = Visibility.Hidden;
            GridPhotoComposer.Visibility = Visibility.Hidden;
            GridFotoTessera.Visibility = Visibility.Hidden;
            GridFotoTessera2.Visibility = Visibility.Hidden;
            GridFotoQuadroComposer.Visibility = Visibility.Hidden;
            GridScatoleComposer.Visibility = Visibility.Hidden;
            GridEasyComposer.Visibility = Visibility.Hidden;
            GridInboxComposer.Visibility = Visibility.Hidden;
            GridTableCalendarComposer.Visibility = Visibility.Hidden;
            GridCopertineIEN.Visibility = Visibility.Hidden;
            GridCopertineRicami.Visibility = Visibility.Hidden;
            GridCopertineRicordi.Visibility = Visibility.Hidden;
            GridCopertineFoil.Visibility = Visibility.Hidden;
            GridScatoleDesign.Visibility = Visibility.Hidden;
        }

        public void ShowCarrello()
        {
            App.NavigatoreVM.AddNodo("Carrello", true);
        }

        public void MostraCarrello()
        {
            //MultiMateria Promo
            App.PromoInCarrello.Clear();
            // Returns early when the cart is already shown, but only after the promo list has been
            // cleared.
            if (gridCarrello.IsVisible) return;
            if (App.CarrelloVM.ActiveCarrello.Ordini.Count > 0)
            {
                // Gathers the orders that carry a multimaterial key, so they can be taken out of
                // the active cart before it is loaded.
                List<Ordine> orders = App.CarrelloVM.ActiveCarrello.Ordini.Where(x => !string.IsNullOrEmpty(x.ChiaveMultimateria)).ToList();
                if (orders.Count > 0)
                {
                    // Also picks the order whose DirectoryBase equals the text before the first
                    // underscore of the first multimaterial key; for a key "abc_2" that is the
                    // order with DirectoryBase "abc".
                    orders.Add(App.CarrelloVM.ActiveCarrello.Ordini.Where(x => x.DirectoryBase == orders[0].ChiaveMultimateria.Split('_')[0]).FirstOrDefault());
                    foreach (Ordine order in orders)
                        App.CarrelloVM.ActiveCarrello.Ordini.Remove(order);
                }
            }
            App.CarrelloVM.LoadCarrello(false);
            // The source is set to null first so the list box rebinds to the collection even when
            // it is the same instance.
            carrelloView.lbOrdini.ItemsSource = null;
            carrelloView.lbOrdini.ItemsSource = App.CarrelloVM.ActiveCarrello.Ordini;

            HidePannelli();
            gridCarrello.Visibility = Visibility.Visible;
        }

        public void AggiornaCarrello()
        {
            App.CarrelloVM.LoadCarrello(false);

            if (App.IsBrivobex)
            {
                foreach (Ordine order in App.CarrelloVM.ActiveCarrello.Ordini)
                {
                    // Only orders with no customer name yet trigger the dialog, so each order is
                    // asked about at most once per call.
                    if (String.IsNullOrEmpty(order.NomeClienteBRIVOBEX)) //vale anche per scatole, no problem...
                    {
                        // The shipping name is blanked before the dialog opens so a name entered
                        // for an earlier order is not copied onto this one.
                        App.MySettings.DatiPagamento.NomeSpedizione = "";
                        UtenteBRIVOBEX utenteBRIVOBEX = new UtenteBRIVOBEX();
                        // The order is updated only when the dialog returns true; on cancel it
                        // keeps an empty name.
                        if ((bool)utenteBRIVOBEX.ShowDialog())
                        {
                            order.NomeClienteBRIVOBEX = App.MySettings.DatiPagamento.NomeSpedizione;
                            order.RichiediCorrezione = App.MySettings.utenteManager.RichiediCorrezione;
                        }
                    }
                }
            }
        }

        public void ShowSceltaCopertine(NodoValueFormatoInfo prod, ProvenienzaOrdine provenienza)
        {
            // Only the IEN cover source sets a navigation path here; the other sources leave
            // navigation unchanged.
            if (provenienza == ProvenienzaOrdine.WanadooAlbumCopertinaIEN)
            {
                App.NavigatoreVM.AddPath(new string[] { "Home", "Progetti", "Copertine" });
            }
            // For box and IEN cover sources the picker is laid over the current view on a white
            // background instead of hiding the other panels.
            if (provenienza == ProvenienzaOrdine.WanadooAlbumScatola || provenienza == ProvenienzaOrdine.WanadooAlbumCopertinaIEN)
            {
                GridSceltaCopertine.Background = new SolidColorBrush(Colors.White);
                // One z-index level above gridLibriSalvati, so the picker draws over the
                // saved-books grid.
                Panel.SetZIndex(GridSceltaCopertine, Panel.GetZIndex(gridLibriSalvati) + 1);
            }
            else
                HidePannelli();
            sceltaCopertine.ShowCopertine(prod, provenienza);

            // A WPF element can have only one parent, so the shared picker is removed from its
            // current Grid before being added here. The cast assumes that parent is a Grid.
            if (sceltaCopertine.Parent != GridSceltaCopertine)
            {
                ((Grid)sceltaCopertine.Parent).Background = null;
                ((Grid)sceltaCopertine.Parent).Children.Remove(sceltaCopertine);
                GridSceltaCopertine.Children.Add(sceltaCopertine);
            }
            GridSceltaCopertine.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Unlike the overload above, this one always hides the other panels and reparents the
        /// picker before filling it.
        /// </summary>
        public void ShowSceltaCopertine(EventArgsSceltaComposer SceltaComposer, ProvenienzaOrdine provenienza)
        {
            HidePannelli();
            if (sceltaCopertine.Parent != GridSceltaCopertine)
            {
                ((Grid)sceltaCopertine.Parent).Background = null;
                ((Grid)sceltaCopertine.Parent).Children.Remove(sceltaCopertine);
                GridSceltaCopertine.Children.Add(sceltaCopertine);
            }
            sceltaCopertine.ShowCopertine(SceltaComposer, provenienza);
            GridSceltaCopertine.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Box-source requests keep the current panels visible under the picker; all other sources
        /// hide them first.
        /// </summary>
        public void ShowSceltaScatole(NodoValueFormatoInfo prod, ProvenienzaOrdine provenienza)
        {
            if (provenienza != ProvenienzaOrdine.WanadooAlbumScatola)
            {
                HidePannelli();
            }
            if (sceltaCopertine.Parent != GridSceltaCopertine)
            {
                ((Grid)sceltaCopertine.Parent).Background = null;
                ((Grid)sceltaCopertine.Parent).Children.Remove(sceltaCopertine);
                GridSceltaCopertine.Children.Add(sceltaCopertine);
            }
            sceltaCopertine.ShowScatola(prod, provenienza);
            GridSceltaCopertine.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Uses the same ShowCornici call as ShowSceltaCornici and does not reparent the picker, so
        /// the picker is shown wherever it currently sits.
        /// </summary>
        public void ShowSceltaBordo(NodoValueFormatoInfo prod, ProvenienzaOrdine provenienza)
        {
            if (provenienza != ProvenienzaOrdine.WanadooAlbumScatola)
            {
                HidePannelli();
            }
            else
            {
                GridSceltaCopertine.Background = new SolidColorBrush(Colors.White);
                // A fixed z-index of 100 places the picker above sibling panels with lower
                // indices.
                Panel.SetZIndex(GridSceltaCopertine, 100);
            }
            sceltaCopertine.ShowCornici(prod, provenienza);
            GridSceltaCopertine.Visibility = Visibility.Visible;
        }

        public void ShowSceltaCornici(NodoValueFormatoInfo prod, ProvenienzaOrdine provenienza)
        {
            if (provenienza != ProvenienzaOrdine.WanadooAlbumScatola)
            {
                HidePannelli();
            }
            else
            {
                GridSceltaCopertine.Background = new SolidColorBrush(Colors.White);
                Panel.SetZIndex(GridSceltaCopertine, 100);
            }
            sceltaCopertine.ShowCornici(prod, provenienza);
            GridSceltaCopertine.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Adds only a Home &gt; testo path to the navigator; the panels themselves are switched by
        /// whatever reacts to that navigation.
        /// </summary>
        public void ShowStore(string testo = "Store")
        {
            App.NavigatoreVM.AddPath(new string[] { "Home", testo });
        }
        /// <summary>
        /// Shows the store grid and brings Vetrina2 back to its main page.
        /// </summary>
        public void MostraMainStore()
        {
            HidePannelli();
            gridStore.Visibility = Visibility.Visible;
            Vetrina2.GoMainStore();
        }
        /// <summary>
        /// Accessories are passed as a list of ints, together with the origin of the request.
        /// </summary>
        public void ShowStoreAccessori(List<int> accessori, ProvenienzaOrdine Provenienza = ProvenienzaOrdine.NonSpecificato)
        {
            HidePannelli();
            gridStore.Visibility = Visibility.Visible;
            Vetrina2.GoAccessori(accessori, Provenienza);
        }

        /// <summary>
        /// Filtro, Intestazione and the product list go straight to Vetrina2, which decides what to
        /// list.
        /// </summary>
        public void ShowStoreProduct(string Filtro, string Intestazione, List<int> Prodotti, ProvenienzaOrdine Provenienza = ProvenienzaOrdine.NonSpecificato)
        {
            HidePannelli();
            gridStore.Visibility = Visibility.Visible;
            Vetrina2.GoStoreProduct(Filtro, Intestazione, Prodotti, Provenienza);
        }

        /// <summary>
        /// The path is pushed before Vetrina2 switches to the promo view.
        /// </summary>
        public void ShowStorePromo()
        {
            ShowStore("Offerte");
            Vetrina2.GoStorePromo();
        }
        public void ShowStorePack()
        {
            ShowStore("Pack");
            Vetrina2.GoStorePack();
        }

        /// <summary>
        /// Shows the upload-orders grid alone.
        /// </summary>
        public void ShowOrdiniUpload()
        {
            HidePannelli();
            gridOrdiniUpload.Visibility = Visibility.Visible;

            // The back-to-store button is shown only for Brivobex. UploadCancelled collapses it again.
            if (App.IsBrivobex)
                btnTornaStore.Visibility = Visibility.Visible;

            if (!App.mainViewModel.SendingOrder)
            {
                int cnt = UploadManager.ListaOrdiniUpload.Count;
            }
        }

        /// <summary>
        /// Hides the back-to-store button that ShowOrdiniUpload shows for Brivobex.
        /// </summary>
        public void UploadCancelled()
        {
            btnTornaStore.Visibility = Visibility.Collapsed;
        }
    }
}
