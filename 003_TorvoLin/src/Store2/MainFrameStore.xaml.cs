/*
 * Hosts the store's own navigation frame. The constructor builds one MainStore page on frameStore,
 * registers it with App.NavigatoreVM and shows it. The public Go methods then swap product lists,
 * promo pages or pack pages into that same frame. Each Go method does nothing while mainStore is
 * null, and GoMainStore returns to the same MainStore instance rather than building a new one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using TorvoLin.CarrelloView;
using TorvoLin.Store;
using System.Collections.Generic;
using CommonData;

namespace TorvoLin.Store2
{
    public partial class MainFrameStore : UserControl
    {
        private MainStore mainStore = null;
        /// <summary>
        /// Contiunet principare del main
        /// </summary>
        public MainFrameStore()
        {
            InitializeComponent();
            // MainStore gets frameStore so that the pages it opens load inside this same frame.
            mainStore = new MainStore(frameStore);
            App.NavigatoreVM.MainStore = mainStore;

            frameStore.Navigate(mainStore);
        }

        private void BlockArrow_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Going back is skipped when the frame has no history, such as while the first
            // MainStore page is still showing.
            if (frameStore.CanGoBack)
            {
                frameStore.GoBack();
            }
        }

        public void GoStoreProduct(String Filtro, String Intestazione,List<int> FiltroProduct,ProvenienzaOrdine Provenienza)
        {
            if (mainStore != null)
            {
                ProductInfoList list = null;
                // An empty id list picks the constructor that lists products by the Filtro string
                // alone, and a non-empty list passes the ids. FiltroProduct must not be null,
                // since Count is read directly.
                if (FiltroProduct.Count == 0)
                {
                    list = new ProductInfoList(frameStore, Filtro, Intestazione, StoreVisualization.Miniature, TipoComposer.x1, Provenienza, 0);
                }
                else
                {
                    list = new ProductInfoList(frameStore, Filtro, Intestazione, StoreVisualization.Miniature, TipoComposer.x1, FiltroProduct, Provenienza);
                }
                frameStore.Navigate(list);
            }
        }

        public void GoAccessori(List<int> filtro, ProvenienzaOrdine Provenienza)
        {
            if (mainStore != null)
            {
                ProductInfoList list = null;
                // Null and empty lists lead to different lists. Null becomes an empty list
                // filtered by "Accessori", while an empty list asks for "Portafoto" through the
                // string-only constructor. So GoAccessori(null, p) and GoAccessori(new
                // List<int>(), p) build their lists from different filter strings.
                if (filtro == null)
                {
                    filtro = new List<int>();
                    list = new ProductInfoList(frameStore, "Accessori", "Accessori", StoreVisualization.Miniature, TipoComposer.x1, filtro, Provenienza);
                }
                else
                {
                    if (filtro.Count == 0)
                    {
                        list = new ProductInfoList(frameStore, "Portafoto", "Accessori", StoreVisualization.Miniature, TipoComposer.x1, Provenienza, 0);
                    }
                    else
                    {
                        list = new ProductInfoList(frameStore, "Accessori", "Accessori", StoreVisualization.Miniature, TipoComposer.x1, filtro, Provenienza);
                    }
                }
                frameStore.Navigate(list);
            }
        }

        public void GoMainStore()
        {
            if (mainStore != null)
            {
                frameStore.Navigate(mainStore);
            }
        }

        public void GoStorePromo()
        {
            if (mainStore != null)
            {
                StorePromo store = new StorePromo(frameStore);
                frameStore.Navigate(store);
            }
        }

        public void GoStorePack()
        {
            if (mainStore != null)
            {
                StorePack store = new StorePack(frameStore);
                frameStore.Navigate(store);
            }
        }
    }
}
