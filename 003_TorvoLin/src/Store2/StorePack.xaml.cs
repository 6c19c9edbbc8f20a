/*
 * Runs a store page listing packs and product groups, all navigation going through a frame
 * supplied by the host. Clicking a pack tile or a group title adds a breadcrumb entry to
 * App.NavigatoreVM and opens a ProductInfoList in that frame, while a suggestion label opens one
 * without a breadcrumb. The back image removes the last breadcrumb and goes back. Choosing a pack
 * stores it in App.ActualPackInfo, links each of its formats to the store's format list, prepares
 * an order for Salvadanaio formats, and shows the pack wizard bound to it.
 */
using FxTool.DataModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommonData;
using CommonData.StoreElement;
using System.Windows.Markup;
using CalroBex;

namespace TorvoLin.Store2
{
    /// <summary>
    /// Interaction logic for StorePack.xaml
    /// </summary>
    public partial class StorePack : Page, IComponentConnector
    {
        /// <summary>
        /// Supplied by the host page, and every navigation from this page goes through it.
        /// </summary>
        Frame StoreFrame;

        public StorePack(Frame storeFrame)
        {
            InitializeComponent();
            this.DataContext = App.storeViewModel;
            // The pack wizard stays hidden until a pack is chosen with BtnScegli.
            packwiz.Visibility = Visibility.Collapsed;
            StoreFrame = storeFrame;
        }

        private void Border_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            StoreFotolibriDM packJson = (StoreFotolibriDM)((FrameworkElement)sender).DataContext;
            // The breadcrumb and current frame are updated before navigating, so the navigator
            // already points at this frame when the new page appears.
            App.NavigatoreVM.AddNodo(packJson.Titolo, true);
            App.NavigatoreVM.CurrentStoreFrame = StoreFrame;
            App.storeViewModel.LoCreamoNoi = packJson.LoCreamoNoi;
            ProductInfoList me = new ProductInfoList(this.StoreFrame, packJson, StoreVisualization.Singole);
            App.storeViewModel.FiltraFormatiTag(packJson.TagDettaglio, "", StoreVisualization.Singole);
            StoreFrame.Navigate(me);
        }

        private void LblSceltaConsiglio_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Label lblConsigliato = (Label)sender;           
            // The label's Tag carries the tag identifier and its Content the title. Unlike the
            // other two handlers, no breadcrumb entry is added.
            ProductInfoList me = new ProductInfoList(this.StoreFrame, lblConsigliato.Tag.ToString(), lblConsigliato.Content.ToString(), StoreVisualization.Singole);
            StoreFrame.Navigate(me);
        }

        private void imgBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The breadcrumb is removed only when the frame can actually go back, keeping the two
            // in step.
            if (StoreFrame.CanGoBack)
            {
                App.NavigatoreVM.RemoveLastNodo();
                StoreFrame.GoBack();
            }
        }

        private void txt_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            GruppoCategoriaElement SubNode = (GruppoCategoriaElement)((FrameworkElement)sender).DataContext;
            App.NavigatoreVM.AddNodo(SubNode.Titolo, true);
            App.NavigatoreVM.CurrentStoreFrame = StoreFrame;
            // Group entries always clear LoCreamoNoi, whereas pack tiles copy the pack's own
            // value.
            App.storeViewModel.LoCreamoNoi = false;
            ProductInfoList me = new ProductInfoList(this.StoreFrame, SubNode.TagIdentificativo, SubNode.Titolo, StoreVisualization.Singole);
            StoreFrame.Navigate(me);
        }

        private void BtnScegli_Click(object sender, RoutedEventArgs e)
        {
            App.ActualPackInfo = (PackInfo)((FrameworkElement)sender).DataContext;
            //Completiamo i formati usando la info del Json per agganciarsi all'oggetto ProductInfo

            foreach (var item in App.ActualPackInfo.Formati)
            {
                // Each pack format is linked to its store format by ID; an ID missing from
                // AllFormati leaves Formato null, and the Salvadanaio setup is skipped.
                item.Formato = App.storeViewModel.AllFormati.Where(x => x.NodoFormato.Formato == item.IDFormato).FirstOrDefault();
                // Reset on each choice, so choosing the same pack again starts without a leftover
                // order or copy count.
                item.Ordine = null;
                item.ActualCopie = 0;
                if (item.Formato != null && item.Formato.ItemInfo.FormatoType == TipoFormato.Salvadanaio)
                {
                    // A new order is built for the format. Removing it from
                    // App.ActiveLibriSalvati.Ordini leaves it referenced by the pack item, with
                    // its copy count taken from the pack's NumCopie.
                    item.Ordine = App.h5Main.CreaOrdine(item.IDFormato);
                    App.ActiveLibriSalvati.Ordini.Remove(item.Ordine);
                    item.ActualCopie = item.NumCopie;
                    item.Ordine.NumeroCopie = item.ActualCopie;
                }
                
            }

            // The IsCompleto notification is raised only after every format has been linked, then
            // the wizard is bound to the pack and shown.
            App.ActualPackInfo.Notifica("IsCompleto");
            packwiz.DataContext = App.ActualPackInfo;
            packwiz.Visibility = Visibility.Visible;
        }
    }
}
