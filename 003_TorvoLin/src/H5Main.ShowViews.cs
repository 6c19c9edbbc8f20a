/*
 * Switches the main window between its full-window panels and handles the clicks that lead to
 * them. Almost every Show method first calls HidePannelli and then makes one grid visible, so the
 * panel chosen last stays on top. The cover composers (IEN, Ricami, Ricordi, Foil, ScatoleDesign)
 * open in one of two places. If the calling control sits inside a BookComposer, a new composer
 * opens in that composer's grid. Otherwise the main window's own composer instance is loaded and
 * raised above GridSceltaCopertine. The file also turns banner clicks into store navigation,
 * cancels an order upload, and shows a network-status indicator while an order is being sent.
 */
using CommonData;
using TorvoLin.Composer;
using static TorvoLin.Composer.EasyComposer;
using TorvoLin.MyUserControl;
using TorvoLin.Store;
using TorvoLin.Store2;
using TorvoLin.Store2.Services;
using Microsoft.Win32;
using MultiFotoFXLibrary;
using CalroBex;
using CalroBex.StoreElement;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows.Threading;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Windows.Shell;
using System.Windows.Media.Effects;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Interop;

namespace TorvoLin
{
    public partial class H5Main : Window
    {
        /// <summary>
        /// Reads the clicked banner's BannerInfo from the DataContext. A non-empty LinkPromo takes
        /// priority and opens a store product; otherwise LinkDesc is used as a promo switch, a
        /// message text or a browser link.
        /// </summary>
        private void bordBannerInfo_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            string LinkDesc = "";
            if (!string.IsNullOrEmpty((((FrameworkElement)sender).DataContext as CalroBex.BannerInfo).LinkPromo))
            {
                LinkDesc = (((FrameworkElement)sender).DataContext as CalroBex.BannerInfo).LinkPromo;
                // LinkPromo is a '|'-separated record. Field 0 is not read, fields 1 and 2 go to
                // ShowStoreProduct, and the optional field 3 carries facet ids.
                List<string> lst = string.IsNullOrEmpty(LinkDesc) ? new List<string>() : LinkDesc.Split('|').ToList();
                if (lst.Count == 0)
                    return;
                List<int> facetta = new List<int>();
                // Field 3 is a ';'-separated list of integers. Blank entries are skipped, and
                // entries that fail to parse or parse to 0 are dropped. For example
                // "x|A|B|3;0;abc;7" gives facetta = [3, 7].
                if (lst.Count >= 4 && !string.IsNullOrEmpty(lst[3]))
                {
                    foreach (string ss in lst[3].Split(';').ToList())
                        if (ss.Trim() != "")
                        {
                            int val = 0;
                            int.TryParse(ss, out val);
                            if (val != 0)
                                facetta.Add(val);

                        }
                }
                App.h5Main.ShowStoreProduct(lst[1], lst[2], facetta, CommonData.ProvenienzaOrdine.Standard);
                // The navigator is refreshed after the product view opens, so the path it shows
                // matches the new view.
                App.NavigatoreVM.AggiornaNavigatore(false);
                return;
            }
            LinkDesc = (((FrameworkElement)sender).DataContext as CalroBex.BannerInfo).LinkDesc;
            // This special link only opens the promo panel when it is currently collapsed; if
            // promos are already visible the click does nothing.
            if (LinkDesc == "~slvr/promozioni")
            {
                if (App.storeViewModel.PromozioniVisibili == Visibility.Collapsed)
                {
                    ShowStorePromo();
                }
            }
            else
            {
                if (LinkDesc.StartsWith("~msg~"))
                {
                    // Replace strips every occurrence of "~msg~", not only the prefix, before the
                    // text is shown in the information box.
                    MessageBox.Show(this, LinkDesc.Replace("~msg~", ""), "Informazioni", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                // Every other link is passed to OpenBrowser with a "~" added in front and true as
                // the first argument. The privacy and terms links below pass false instead.
                Store2.Services.TServices.OpenBrowser(true, "~" + LinkDesc);
            }
        }



        /// <summary>
        /// Hides the privacy banner and stores in the settings that the notice has been read.
        /// </summary>
        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            bPrivacy.Visibility = System.Windows.Visibility.Collapsed;
            App.MySettings.ReadPrivacy = true;
        }
        private void privacy_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The path starts with "~", the same relative-site form that OpenBrowser receives for
            // banner links.
            string site = "~/assistenza/faq/come-iniziare/informativa-privacy.aspx";
            Store2.Services.TServices.OpenBrowser(false, site);
        }
        private void termini_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            string site = "~/assistenza/faq/come-iniziare/termini-uso.aspx";
            Store2.Services.TServices.OpenBrowser(false, site);
        }
        /// <summary>
        /// Undoes an order upload in this order: stop the upload, clear the queued upload orders,
        /// drop the SendingOrder flag, let the cart view end its sending state, clear the wait
        /// cursor, and return to the cart.
        /// </summary>
        private void annullaordine_Click(object sender, RoutedEventArgs e)
        {
            UploadManager.CancelUpload();
            UploadManager.ClearOrdiniUpload();
            App.mainViewModel.SendingOrder = false;
            App.h5Main.carrelloView.FineInvio();
            Mouse.OverrideCursor = null;
            ShowCarrello();
        }


        /// <summary>
        /// Runs on both show and hide of the cancel-send overlay. The timer and the cursor override
        /// are reset each time. Only when the overlay becomes visible is the wait cursor set.
        /// </summary>
        private void GannullaInvioOrdine_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            dispatcherTimer.Stop();
            Mouse.OverrideCursor = null;
            NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(NetworkChange_NetworkAvailabilityChanged);
            if (gannullaInvioOrdine.IsVisible)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(NetworkChange_NetworkAvailabilityChanged);
            }
        }
        /// <summary>
        /// NetworkAvailabilityChanged is raised off the UI thread, so both branches go through the
        /// Dispatcher before touching statusNetwork.
        /// </summary>
        private void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            if (!e.IsAvailable)
            {
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    statusNetwork.Visibility = System.Windows.Visibility.Visible;
                }), null);
            }
            else
            {
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    statusNetwork.Visibility = System.Windows.Visibility.Collapsed;
                }), null);
            }
        }


        /// <summary>
        /// Reuses the active order's existing cover order if there is one, and otherwise creates a
        /// new one from the chosen format's IDFormato. Either way the order is hidden and kept out
        /// of lists before the wizard opens over mainGrid. The result comes back through the
        /// WizardCopertinaCompleted callback.
        /// </summary>
        public void ApriWizardCopertina(ProductInfo FormatoCopertina, EventHandler<CommonData.WizardCopertinaEventArgs> WizardCopertinaCompleted)
        {
            Ordine o = null;
            if (App.ActiveOrdine.OrdineCopertina == null)
            {
                o = CreaOrdine(FormatoCopertina.ItemInfo.IDFormato);
            }
            else
                o = App.ActiveOrdine.OrdineCopertina;
            o.Hidden = true;
            o.VisibileInLista = false;
            MyUserControl.wizardcopertina.OpenWizardCopertina(mainGrid, o, WizardCopertinaCompleted);
        }





        /// <summary>
        /// Reacts on the preview (tunnelling) mouse-down, so it fires before any child element of
        /// tbTempi handles the click.
        /// </summary>
        private void tbTempi_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TempiConsegna();
        }
        /// <summary>
        /// Entry point for the visual setup after startup; at present it only fills in the user
        /// info.
        /// </summary>
        public void InizializzazioniVisuali()
        {
            ViewUserInfo();
        }


        private void ViewUserInfo()
        {

            // Background priority defers the update until higher-priority dispatcher work, such as
            // layout and rendering, is done. When GetUser returns empty nothing changes, so a
            // previously shown user and the logout button stay as they were.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new System.Action(() =>
            {
                if (!string.IsNullOrEmpty(App.MySettings.utenteManager.GetUser()))
                {
                    txtloguser.Text = "Utente: " + App.MySettings.utenteManager.GetUser();
                    logOut.Visibility = Visibility.Visible;
                }

            }));

        }


        /// <summary>
        /// Only pushes the "Home &gt; Progetti" path onto the navigator. The panel itself is filled
        /// by MostraLibriSalvati.
        /// </summary>
        public void ShowLibriSalvati(bool SelezionaPrimo, bool Inviati, bool all = false)
        {

            App.NavigatoreVM.AddPath(new string[] { "Home", "Progetti" });

        }

        /// <summary>
        /// Rebuilds the saved-projects list in storeViewModel.CurrentProject from
        /// App.ActiveLibriSalvati, newest first, and shows gridLibriSalvati.
        /// </summary>
        public void MostraLibriSalvati(bool all = false)
        {
            HidePannelli(System.Windows.Visibility.Hidden);
            RefreshLibriSalvatiButton();

            ObservableCollection<Ordine> col = App.ActiveLibriSalvati.Ordini;
            ICollectionView vue = null;

            // Orders loaded without a format node get it resolved from the price list by
            // IDFormato. The filter and the display below depend on ord.Info.
            foreach (Ordine ord in col.Where(x => x.NodoFormato == null))
                ord.NodoFormato = App.Listino.GetNodoByFormato(ord.IDFormato);


            col = App.ActiveLibriSalvati.Ordini;

            // Outside BRIVOBEX mode, only books, calendars and composer gadgets are listed. In BRIVOBEX mode
            // every saved order is listed.
            if (!App.IsBrivobex)
            {
                vue = System.Windows.Data.CollectionViewSource.GetDefaultView(col.Where(x => x.Info.FormatoType == TipoFormato.Book || x.Info.FormatoType == TipoFormato.Calendario || x.Info.IsComposerGadget));
            }
            else
                vue = System.Windows.Data.CollectionViewSource.GetDefaultView(col);

            // Sorting by DataUltimaModifica descending puts the most recently edited project first
            // in the enumeration that fills CurrentProject.
            vue.SortDescriptions.Add(new System.ComponentModel.SortDescription("DataUltimaModifica", System.ComponentModel.ListSortDirection.Descending));
            gridLibriSalvati.Visibility = System.Windows.Visibility.Visible;
            bordCompletaordine.Visibility = System.Windows.Visibility.Collapsed;
            // Assigns the DataContext only when it differs, so bindings are not reset on every
            // visit.
            if (gridLibriSalvati.DataContext != App.storeViewModel)
                gridLibriSalvati.DataContext = App.storeViewModel;

            // CurrentProject is cleared and refilled from the sorted view, so it holds only what
            // passes the filter below.
            App.storeViewModel.CurrentProject.Clear();
            foreach (var or in vue)
            {
                // Orders whose format is listed in FormatiNonRecuperabili are flagged
                // NonOrdinabileSolo and left out of CurrentProject. All others get the current
                // MostraCopertina setting and are added.
                if (App.storeViewModel.FormatiNonRecuperabili.Contains(((Ordine)or).Info.IDFormato))
                    ((Ordine)or).Info.NonOrdinabileSolo = true;
                else
                {
                    ((Ordine)or).MostraCopertina = App.MySettings.MostraCopertina;
                    App.storeViewModel.CurrentProject.Add(((Ordine)or));
                }
            }

        }


        /// <summary>
        /// Shows the home panel after first cleaning the cart of multi-materia orders and then
        /// updating the cart badges from what is left.
        /// </summary>
        public void ShowIniziale()
        {
            if (App.CarrelloVM.ActiveCarrello.Ordini.Count > 0)
            {
                // Collects every cart order with a ChiaveMultimateria, then adds the order whose
                // DirectoryBase equals the part of the first key before its first '_'. For example
                // the key "ABC_2" also pulls in the order with DirectoryBase "ABC". All of them
                // are then removed from the cart.
                List<Ordine> tempList = App.CarrelloVM.ActiveCarrello.Ordini.Where(x => !string.IsNullOrEmpty(x.ChiaveMultimateria)).ToList();
                if (tempList.Count > 0)
                {
                    //Stream multi-materia
                    tempList.Add(App.CarrelloVM.ActiveCarrello.Ordini.Where(x => x.DirectoryBase == tempList[0].ChiaveMultimateria.Split('_')[0]).FirstOrDefault());
                    foreach (var ord in tempList)
                    {
                        App.CarrelloVM.ActiveCarrello.Ordini.Remove(ord);
                    }
                }
            }
            // The emptiness check runs after the removal, so a cart that held only multi-materia
            // orders shows as empty.
            if (App.CarrelloVM.IsEmpty())
            {
                btCarrello.IsEnabled = false;
                btCarrello.Notification = "";
                btCarrellop.Notification = "";
                tbBtnMainCarrello.Text = "";
                tbBtnMainCarrelloNotification.Visibility = Visibility.Collapsed;
            }
            else
            {
                btCarrello.IsEnabled = true;
                // The carts are synced only when the cart is not empty; the badge then shows the
                // order count.
                App.SycCarrelli(false);
                btCarrello.Notification = App.CarrelloVM.ActiveCarrello.Ordini.Count().ToString();
                btCarrellop.Notification = btCarrello.Notification;
                tbBtnMainCarrelloNotification.Visibility = Visibility.Visible;
            }
            HidePannelli(System.Windows.Visibility.Hidden);
            gridIniziale.Visibility = Visibility.Visible;
            RefreshLibriSalvatiButton();

        }

        /// <summary>
        /// The badge is cleared first and set only when OrdiniLibriCount is non-zero. The number
        /// shown is LibriAttiviCount, not OrdiniLibriCount.
        /// </summary>
        private void RefreshLibriSalvatiButton()
        {
            btTuoiLibri.Notification = "";
            if (App.ActiveLibriSalvati.OrdiniLibriCount != 0)
            {
                btTuoiLibri.Notification = App.ActiveLibriSalvati.LibriAttiviCount.ToString();
            }
        }


        /// <summary>
        /// Unlike the other Show methods, this one hides panels only when no App.ActualPackInfo is
        /// set, and it passes Visible rather than Hidden to HidePannelli.
        /// </summary>
        public void ShowFotoPrint()
        {
            if (App.ActualPackInfo == null)
                HidePannelli(System.Windows.Visibility.Visible);
            GridPhotoComposer.Visibility = System.Windows.Visibility.Visible;

        }
        public void ShowFotoTessera()
        {
            HidePannelli(System.Windows.Visibility.Hidden);
            GridFotoTessera.Visibility = System.Windows.Visibility.Visible;

        }
        public void ShowFotoTessera2()
        {
            HidePannelli(System.Windows.Visibility.Hidden);
            GridFotoTessera2.Visibility = System.Windows.Visibility.Visible;

        }
        /// <summary>
        /// The second argument goes straight to HidePannelli. Z-index 1500 lifts the frame composer
        /// above sibling grids in the same panel.
        /// </summary>
        public void ShowFotoQuadroComposer(Visibility hidsceltacopertine = System.Windows.Visibility.Hidden)
        {
            HidePannelli(System.Windows.Visibility.Hidden, hidsceltacopertine);
            System.Windows.Controls.Panel.SetZIndex(GridFotoQuadroComposer, 1500);
            GridFotoQuadroComposer.Visibility = System.Windows.Visibility.Visible;
        }
        /// <summary>
        /// Same pattern as ShowFotoQuadroComposer, but with z-index 3500, so the box composer sits
        /// above the frame composer when both are visible.
        /// </summary>
        public void ShowScatoleComposer(Visibility hidsceltacopertine = System.Windows.Visibility.Hidden)
        {
            HidePannelli(System.Windows.Visibility.Hidden, hidsceltacopertine);
            System.Windows.Controls.Panel.SetZIndex(GridScatoleComposer, 3500);
            GridScatoleComposer.Visibility = System.Windows.Visibility.Visible;
        }

        public void ShowGadgets()
        {
            HidePannelli(System.Windows.Visibility.Hidden);
            gridGadget.Visibility = System.Windows.Visibility.Visible;
        }


        /// <summary>
        /// Mostra il browser e ritorna il nodo precedente
        /// </summary>
        /// <returns>FrameworkElement - nodo precedente</returns>
        public FrameworkElement ShowBrowser()
        {
            // The checks run in a fixed order and each visible grid overwrites Retur, so the last
            // visible grid in this list wins. For example, if gridStore and gridIniziale are both
            // visible, gridIniziale is returned. The result is null if none of the listed grids is
            // visible.
            FrameworkElement Retur = null;
            if (GridLoCreiamoNoiComposer.IsVisible)
                Retur = GridLoCreiamoNoiComposer;
            if (gridGadget.IsVisible)
                Retur = gridGadget;
            if (gridBrowser.IsVisible)
                Retur = gridBrowser;
            if (GridSceltaCopertine.IsVisible)
                Retur = GridSceltaCopertine;
            if (gridCarrello.IsVisible)
                Retur = gridCarrello;
            if (gridPreview.IsVisible)
                Retur = gridPreview;
            if (gridLibriSalvati.IsVisible)
                Retur = gridLibriSalvati;
            if (gridOrdiniUpload.IsVisible)
                Retur = gridOrdiniUpload;
            if (gridStore.IsVisible)
                Retur = gridStore;
            if (gridIniziale.IsVisible)
                Retur = gridIniziale;
            if (GridPhotoComposer.IsVisible)
                Retur = GridPhotoComposer;
            if (GridEasyComposer.IsVisible)
                Retur = GridEasyComposer;
            if (GridInboxComposer.IsVisible)
                Retur = GridInboxComposer;

            if (GridTableCalendarComposer.IsVisible)
                Retur = GridTableCalendarComposer;
            if (GridSequenziatore.IsVisible)
                Retur = GridSequenziatore;
            if (GridPartyPix.IsVisible)
                Retur = GridPartyPix;

            // Hiding happens after the scan, because HidePannelli would otherwise make every
            // IsVisible check false.
            HidePannelli(System.Windows.Visibility.Hidden);
            gridBrowser.Visibility = System.Windows.Visibility.Visible;
            return Retur;
        }

        public void ShowTableCalendarPrint()
        {
            HidePannelli(System.Windows.Visibility.Hidden);
            GridTableCalendarComposer.Visibility = System.Windows.Visibility.Visible;

        }

        public void ShowEasyPrint()
        {
            HidePannelli(System.Windows.Visibility.Hidden);
            GridEasyComposer.Visibility = System.Windows.Visibility.Visible;

        }

        public void ShowInBoxPrint()
        {
            HidePannelli(System.Windows.Visibility.Hidden);
            GridInboxComposer.Visibility = System.Windows.Visibility.Visible;

        }


        public void ShowWizardTessile()
        {
            HidePannelli(System.Windows.Visibility.Hidden);
            GridWizardTessile.Visibility = System.Windows.Visibility.Visible;
        }

        public void ShowLoCreiamoNoi()
        {

            HidePannelli(System.Windows.Visibility.Hidden);
            GridLoCreiamoNoiComposer.Visibility = System.Windows.Visibility.Visible;
        }

        public void ShowSequenziatoreMM()
        {
            HidePannelli(System.Windows.Visibility.Hidden);
            GridSequenziatore.Visibility = System.Windows.Visibility.Visible;
        }




        public void ShowCopertineContainer()
        {
            HidePannelli(System.Windows.Visibility.Hidden);
            GridCopertineContainer.Visibility = System.Windows.Visibility.Visible;
        }




        /// <summary>
        /// The format overload chooses where the composer opens. If source has a BookComposer
        /// ancestor, the source is collapsed and a new composer is created in that composer's
        /// mainGrid, with its close event wired back to the BookComposer. Otherwise the main
        /// window's instance is loaded with Formato and Tipo.
        /// </summary>
        public void ShowCopertineIEN(TipoComposerCopertine Tipo, string Formato = "40x30", UserControl source = null)
        {
            BookComposer bc = source.TryFindParent<BookComposer>();
            Grid g = null;
            if (bc != null)
                g = bc.mainGrid;
            // Tag keeps the calling control in both branches, so the composer can refer back to
            // it.
            copertineIENComposer.Tag = source;
            if (g == null)
            {
                // The second argument, Visible, differs from the plain Hidden call made by the
                // Ordine and Pocket overloads.
                HidePannelli(System.Windows.Visibility.Hidden, System.Windows.Visibility.Visible);
                copertineIENComposer.Load(Formato, Tipo);
                GridCopertineIEN.Visibility = System.Windows.Visibility.Visible;
                // Placing the composer 10 above GridSceltaCopertine keeps it over the
                // cover-selection grid, which may still be visible.
                System.Windows.Controls.Panel.SetZIndex(GridCopertineIEN, System.Windows.Controls.Panel.GetZIndex(GridSceltaCopertine) + 10);
            }
            else
            {
                source.Visibility = System.Windows.Visibility.Collapsed;
                MyUserControl.CopertineIENComposer.CreateCopertineIENComposer(Formato, Tipo, g).CopertineIENComposerClosed += new EventHandler(bc.CopertineIENComposer_CopertineIENComposerClosed);

            }
        }

        /// <summary>
        /// Always uses the main window's composer instance, whatever the caller, and loads it from
        /// an existing order instead of a format string.
        /// </summary>
        public void ShowCopertineIEN(TipoComposerCopertine Tipo, CalroBex.StoreElement.Ordine ord, UserControl source = null)
        {
            HidePannelli(System.Windows.Visibility.Hidden);
            copertineIENComposer.Tag = source;
            copertineIENComposer.Load(ord, Tipo);
            GridCopertineIEN.Visibility = System.Windows.Visibility.Visible;
            System.Windows.Controls.Panel.SetZIndex(GridCopertineIEN, System.Windows.Controls.Panel.GetZIndex(GridSceltaCopertine) + 10);
        }

        /// <summary>
        /// Same as the Ordine overload, but loads from a Pocket.
        /// </summary>
        public void ShowCopertineIEN(TipoComposerCopertine Tipo, CalroBex.LibriElement.Pocket pock, UserControl source = null)
        {
            HidePannelli(System.Windows.Visibility.Hidden);
            copertineIENComposer.Tag = source;
            copertineIENComposer.Load(pock, Tipo);
            GridCopertineIEN.Visibility = System.Windows.Visibility.Visible;
            System.Windows.Controls.Panel.SetZIndex(GridCopertineIEN, System.Windows.Controls.Panel.GetZIndex(GridSceltaCopertine) + 10);
        }

        /// <summary>
        /// Same two-way choice as the format overload of ShowCopertineIEN, applied to the Ricami
        /// composer and its own close handler on BookComposer.
        /// </summary>
        public void ShowCopertineRicami(TipoComposerCopertine Tipo, string Formato = "40x30", UserControl source = null)
        {
            BookComposer bc = source.TryFindParent<BookComposer>();
            Grid g = null;
            if (bc != null)
                g = bc.mainGrid;
            copertineRicamiComposer.Tag = source;
            if (g == null)
            {
                HidePannelli(System.Windows.Visibility.Hidden, System.Windows.Visibility.Visible);
                copertineRicamiComposer.Load(Formato, Tipo);
                GridCopertineRicami.Visibility = System.Windows.Visibility.Visible;
                System.Windows.Controls.Panel.SetZIndex(GridCopertineRicami, System.Windows.Controls.Panel.GetZIndex(GridSceltaCopertine) + 10);
            }
            else
            {
                source.Visibility = System.Windows.Visibility.Collapsed;
                MyUserControl.CopertineRicamiComposer.CreateCopertineRicamiComposer(Formato, Tipo, g).CopertineRicamiComposerClosed += new EventHandler(bc.CopertineRicamiComposer_CopertineRicamiComposerClosed);
            }
        }

        /// <summary>
        /// Always uses the main window's Ricami instance and loads it from an existing order.
        /// </summary>
        public void ShowCopertineRicami(TipoComposerCopertine Tipo, CalroBex.StoreElement.Ordine ord, UserControl source = null)
        {
            HidePannelli(System.Windows.Visibility.Hidden);
            copertineRicamiComposer.Tag = source;
            copertineRicamiComposer.Load(ord, Tipo);
            GridCopertineRicami.Visibility = System.Windows.Visibility.Visible;
            System.Windows.Controls.Panel.SetZIndex(GridCopertineRicami, System.Windows.Controls.Panel.GetZIndex(GridSceltaCopertine) + 10);
        }

        /// <summary>
        /// Always uses the main window's Ricami instance and loads it from a Pocket.
        /// </summary>
        public void ShowCopertineRicami(TipoComposerCopertine Tipo, CalroBex.LibriElement.Pocket pock, UserControl source = null)
        {
            HidePannelli(System.Windows.Visibility.Hidden);
            copertineRicamiComposer.Tag = source;
            copertineRicamiComposer.Load(pock, Tipo);
            GridCopertineRicami.Visibility = System.Windows.Visibility.Visible;
            System.Windows.Controls.Panel.SetZIndex(GridCopertineRicami, System.Windows.Controls.Panel.GetZIndex(GridSceltaCopertine) + 10);
        }


        /// <summary>
        /// Same two-way choice as the other format overloads, applied to the Ricordi composer.
        /// </summary>
        public void ShowCopertineRicordi(TipoComposerCopertine Tipo, string Formato = "40x30", UserControl source = null)
        {
            BookComposer bc = source.TryFindParent<BookComposer>();
            Grid g = null;
            if (bc != null)
                g = bc.mainGrid;
            copertineRicordiComposer.Tag = source;
            if (g == null)
            {
                HidePannelli(System.Windows.Visibility.Hidden, System.Windows.Visibility.Visible);
                copertineRicordiComposer.Load(Formato, Tipo);
                GridCopertineRicordi.Visibility = System.Windows.Visibility.Visible;
                System.Windows.Controls.Panel.SetZIndex(GridCopertineRicordi, System.Windows.Controls.Panel.GetZIndex(GridSceltaCopertine) + 10);
            }
            else
            {
                source.Visibility = System.Windows.Visibility.Collapsed;
                MyUserControl.CopertineRicordiComposer.CreateCopertineRicordiComposer(Formato, Tipo, g).CopertineRicordiComposerClosed += new EventHandler(bc.CopertineRicordiComposer_CopertineRicordiComposerClosed);
            }
        }

        /// <summary>
        /// Always uses the main window's Ricordi instance and loads it from an existing order.
        /// </summary>
        public void ShowCopertineRicordi(TipoComposerCopertine Tipo, CalroBex.StoreElement.Ordine ord, UserControl source = null)
        {
            HidePannelli(System.Windows.Visibility.Hidden);
            copertineRicordiComposer.Tag = source;
            copertineRicordiComposer.Load(ord, Tipo);
            GridCopertineRicordi.Visibility = System.Windows.Visibility.Visible;
            System.Windows.Controls.Panel.SetZIndex(GridCopertineRicordi, System.Windows.Controls.Panel.GetZIndex(GridSceltaCopertine) + 10);
        }

        /// <summary>
        /// Always uses the main window's Ricordi instance and loads it from a Pocket.
        /// </summary>
        public void ShowCopertineRicordi(TipoComposerCopertine Tipo, CalroBex.LibriElement.Pocket pock, UserControl source = null)
        {
            HidePannelli(System.Windows.Visibility.Hidden);
            copertineRicordiComposer.Tag = source;
            copertineRicordiComposer.Load(pock, Tipo);
            GridCopertineRicordi.Visibility = System.Windows.Visibility.Visible;
            System.Windows.Controls.Panel.SetZIndex(GridCopertineRicordi, System.Windows.Controls.Panel.GetZIndex(GridSceltaCopertine) + 10);
        }


        /// <summary>
        /// Follows the same BookComposer-or-main-window choice, but takes an order instead of a
        /// format string in both branches. The BookComposer's ScatoleDesignComposer_Closed handler
        /// receives the close event.
        /// </summary>
        public void ShowScatoleDesign(TipoComposerCopertine Tipo, CalroBex.StoreElement.Ordine ord, UserControl source = null)
        {
            BookComposer bc = source.TryFindParent<BookComposer>();
            Grid g = null;
            if (bc != null)
                g = bc.mainGrid;
            scatoleDesignComposer.Tag = source;
            if (g == null)
            {
                HidePannelli(System.Windows.Visibility.Hidden, System.Windows.Visibility.Visible);
                scatoleDesignComposer.Load(ord, Tipo);
                GridScatoleDesign.Visibility = System.Windows.Visibility.Visible;
                System.Windows.Controls.Panel.SetZIndex(GridScatoleDesign, System.Windows.Controls.Panel.GetZIndex(GridSceltaCopertine) + 10);
            }
            else
            {
                source.Visibility = System.Windows.Visibility.Collapsed;
                MyUserControl.ScatoleDesignComposer.CreateScatoleDesignComposer(ord, Tipo, g).ScatoleDesignComposerClosed += new EventHandler(bc.ScatoleDesignComposer_Closed);

            }
        }


        /// <summary>
        /// Same two-way choice as the other format overloads, applied to the Foil composer.
        /// </summary>
        public void ShowCopertineFoil(TipoComposerCopertine Tipo, string Formato = "40x30", UserControl source = null)
        {
            BookComposer bc = source.TryFindParent<BookComposer>();
            Grid g = null;
            if (bc != null)
                g = bc.mainGrid;
            copertineFoilComposer.Tag = source;
            if (g == null)
            {
                HidePannelli(System.Windows.Visibility.Hidden, System.Windows.Visibility.Visible);
                copertineFoilComposer.Load(Formato, Tipo);
                GridCopertineFoil.Visibility = System.Windows.Visibility.Visible;
                System.Windows.Controls.Panel.SetZIndex(GridCopertineFoil, System.Windows.Controls.Panel.GetZIndex(GridSceltaCopertine) + 10);
            }
            else
            {
                source.Visibility = System.Windows.Visibility.Collapsed;
                MyUserControl.CopertineFoilComposer.CreateCopertineFoilComposer(Formato, Tipo, g).CopertineFoilComposerClosed += new EventHandler(bc.CopertineFoilComposer_CopertineFoilComposerClosed);
            }
        }

        /// <summary>
        /// Always uses the main window's Foil instance and loads it from an existing order.
        /// </summary>
        public void ShowCopertineFoil(TipoComposerCopertine Tipo, CalroBex.StoreElement.Ordine ord, UserControl source = null)
        {
            HidePannelli(System.Windows.Visibility.Hidden);
            copertineFoilComposer.Tag = source;
            copertineFoilComposer.Load(ord, Tipo);
            GridCopertineFoil.Visibility = System.Windows.Visibility.Visible;
            System.Windows.Controls.Panel.SetZIndex(GridCopertineFoil, System.Windows.Controls.Panel.GetZIndex(GridSceltaCopertine) + 10);
        }

        /// <summary>
        /// Always uses the main window's Foil instance and loads it from a Pocket.
        /// </summary>
        public void ShowCopertineFoil(TipoComposerCopertine Tipo, CalroBex.LibriElement.Pocket pock, UserControl source = null)
        {
            HidePannelli(System.Windows.Visibility.Hidden);
            copertineFoilComposer.Tag = source;
            copertineFoilComposer.Load(pock, Tipo);
            GridCopertineFoil.Visibility = System.Windows.Visibility.Visible;
            System.Windows.Controls.Panel.SetZIndex(GridCopertineFoil, System.Windows.Controls.Panel.GetZIndex(GridSceltaCopertine) + 10);
        }


        private void Cpien_CopertineRicamiComposerClosed(object sender, EventArgs e)
        {

        }

        private void Cpien_CopertineRicordiComposerClosed(object sender, EventArgs e)
        {

        }

        public void ShowPartyPix()
        {
            HidePannelli(System.Windows.Visibility.Hidden);
            GridPartyPix.Visibility = System.Windows.Visibility.Visible;
        }


        /// <summary>
        /// Adds an "Anteprima" node to the navigator before the preview grid is shown.
        /// </summary>
        public void ShowPreview()
        {
            HidePannelli(System.Windows.Visibility.Hidden);
            App.NavigatoreVM.AddNodo("Anteprima", true);
            gridPreview.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Hides only this grid without calling HidePannelli, so every other panel keeps its
        /// current visibility.
        /// </summary>
        public void HideSceltaCopertine()
        {
            GridSceltaCopertine.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Hides only the frame composer grid; its z-index stays as ShowFotoQuadroComposer left it.
        /// </summary>
        public void HideFotoQuadroComposer()
        {
            GridFotoQuadroComposer.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Hides only the box composer grid; other panels are left untouched.
        /// </summary>
        public void HideScatoleComposer()
        {
            GridScatoleComposer.Visibility = System.Windows.Visibility.Hidden;
        }

    }
}
