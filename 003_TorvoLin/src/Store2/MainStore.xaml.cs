/*
 * Shows the store's category page and turns a chosen category into the matching child page inside
 * the frame passed in by its host. A click on a category border only records that category and
 * adds a node to App.NavigatoreVM. OpenStoreCategoria later reads the recorded category and
 * navigates StoreFrame to a store page or product list for its tag. The back image pops the last
 * navigator node and asks App.storeViewModel to go back, and the other handlers open the composer
 * chooser or the news list directly.
 */
using System.Windows.Controls;
using System.Windows;
using TorvoLin.CarrelloView;
using CommonData;

namespace TorvoLin.Store2
{
    public partial class MainStore : Page
    {
        /// <summary>
        /// Frame owned by the host control; every page this class opens is navigated into it.
        /// </summary>
        Frame StoreFrame;
        /// <summary>
        /// Category recorded by the last border click. It stays null until one is clicked, and then
        /// OpenStoreCategoria returns right after resetting LoCreamoNoi.
        /// </summary>
        StoreCategoria stCat = null;
        public MainStore(Frame storeFrame)
        {
            InitializeComponent();
            this.DataContext = App.storeViewModel;

            StoreFrame = storeFrame;
        }

        private void Border_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            // The clicked border's DataContext is expected to be a StoreCategoria; any other type
            // throws an InvalidCastException here.
            stCat = (StoreCategoria)((FrameworkElement)sender).DataContext;

            // This page and its frame are set on the navigator before AddNodo runs, so both are
            // already in place for whatever AddNodo triggers.
            App.NavigatoreVM.MainStore = this;
            App.NavigatoreVM.CurrentStoreFrame = StoreFrame;
            App.NavigatoreVM.AddNodo(stCat.Titolo, true);
        }

        public void OpenStoreCategoria()
        {
            // Reset on every call, even when no category has been recorded yet.
            App.storeViewModel.LoCreamoNoi = false;

            if (stCat == null)
            {
                return;
            }

            // Photobook and design categories share StoreFotolibri, which receives the tag to tell
            // them apart. A tag not listed in this chain opens nothing.
            if (stCat.TagStoreCateg == TagStoreCat.tagFotolibri || stCat.TagStoreCateg == TagStoreCat.tagDesign)
            {
                StoreFotolibri storeFotoLibri = new StoreFotolibri(StoreFrame, stCat.TagStoreCateg);
                StoreFrame.Navigate(storeFotoLibri);
                return;
            }
            else if(stCat.TagStoreCateg == TagStoreCat.tagCalendari)
            {
                StoreCalendari Calendari = new StoreCalendari(StoreFrame);
                StoreFrame.Navigate(Calendari);
                return;
            }
            else if (stCat.TagStoreCateg == TagStoreCat.tagStampe)
            {
                ProductInfoList stampe = new ProductInfoList(StoreFrame, "10x13_15x22", "Stampe", StoreVisualization.Miniature, TipoComposer.x1, ProvenienzaOrdine.Carrello, 0);
                StoreFrame.Navigate(stampe);
                return;
            }
            else if (stCat.TagStoreCateg == TagStoreCat.tagTele)
            {
                ProductInfoList stampe = new ProductInfoList(StoreFrame, "FotoQuadriClas", "Foto Arredo", StoreVisualization.Miniature, TipoComposer.x1, ProvenienzaOrdine.Carrello, 0);
                StoreFrame.Navigate(stampe);
                return;
            }
            else if (stCat.TagStoreCateg == TagStoreCat.tagPromozioni)
            {
                StorePromo storePromo = new StorePromo(StoreFrame);
                StoreFrame.Navigate(storePromo);
                return;
            }
            else if (stCat.TagStoreCateg == TagStoreCat.tagPack)
            {
                StorePack storePack = new StorePack(StoreFrame);
                StoreFrame.Navigate(storePack);
                return;

            }
            else if (stCat.TagStoreCateg == TagStoreCat.tagCoupon)
            {
                // Coupons call wpromozioni.Apri with App.h5Main instead of navigating StoreFrame.
                wpromozioni.Apri(App.h5Main);
                return;
            }
            else if (stCat.TagStoreCateg == TagStoreCat.tagEditoria)
            {
                StoreEditoria storeEditoria = new StoreEditoria(StoreFrame);
                StoreFrame.Navigate(storeEditoria);
                return;
            }
            else if (stCat.TagStoreCateg == TagStoreCat.tagTipografia)
            {
                // Tipografia is the only category in this chain shown as a list rather than as
                // miniatures.
                ProductInfoList stampe = new ProductInfoList(StoreFrame, "Tipografia", "Tipografia", StoreVisualization.Lista, TipoComposer.x1, ProvenienzaOrdine.Carrello, 0);
                StoreFrame.Navigate(stampe);
                return;
            }
            else if (stCat.TagStoreCateg == TagStoreCat.tagGadget)
            {
                StoreFotoRegali storeFotoRegali = new StoreFotoRegali(StoreFrame);
                StoreFrame.Navigate(storeFotoRegali);
                return;
            }
            else if (stCat.TagStoreCateg == TagStoreCat.tagAccessori)
            {
                ProductInfoList list = new ProductInfoList(StoreFrame, "PortaFoto", "Accessori", StoreVisualization.Miniature, TipoComposer.x1, ProvenienzaOrdine.Carrello, 0);
                StoreFrame.Navigate(list);
                return;
            }
            else if (stCat.TagStoreCateg == TagStoreCat.tagFashion)
            {
                ProductInfoList Designslist = new ProductInfoList(StoreFrame, "GadgetFashion", "Fashion", StoreVisualization.Miniature, TipoComposer.x1, ProvenienzaOrdine.Carrello, 0);
                StoreFrame.Navigate(Designslist);
                return;
            }
            else if (stCat.TagStoreCateg == TagStoreCat.tagAmazon)
            {
                ProductInfoList Designslist = new ProductInfoList(StoreFrame, "GadgetAmazon", "Amazon", StoreVisualization.Miniature, TipoComposer.x1, ProvenienzaOrdine.Carrello,0);
                StoreFrame.Navigate(Designslist);
                return;
            }
        }

        private void imgBack_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The navigator node is removed before the view model goes back, so the node list and
            // the page step back together.
            App.NavigatoreVM.RemoveLastNodo();
            App.storeViewModel.GoBack();
        }

        private void LblIntestazione_MouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        private void CreiamoNoi_Click(object sender, RoutedEventArgs e)
        {
            SelComposerView sceltacomponi = new SelComposerView(StoreFrame);

            StoreFrame.Navigate(sceltacomponi);
        }

        private void novita_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // News uses the list layout, as Tipografia does, and like every product list opened
            // here it records the order origin as Carrello.
            ProductInfoList Newslist = new ProductInfoList(StoreFrame, "novita", "Novità", StoreVisualization.Lista, TipoComposer.x1, ProvenienzaOrdine.Carrello, 0);
            StoreFrame.Navigate(Newslist);
        }

        private void storesearch_OnSearch(object sender, RoutedEventArgs e)
        {
        }

    }
}
