/*
 * Page listing the Incartha category of the store view model, where clicking an item, a suggestion
 * label or a category group opens a ProductInfoList in the Frame given to the constructor. Before
 * navigating from an item or a group it pushes a breadcrumb node to App.NavigatoreVM and records
 * the frame there; the back button pops the last node before going back. The category panel is
 * hidden when CategoriaIncartha is null.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TorvoLin.Store2
{
    /// <summary>
    /// Logica di interazione per StoreIncartha.xaml
    /// </summary>
    public partial class StoreIncartha : Page
    {
        Frame StoreFrame;
        public StoreIncartha(Frame storeFrame)
        {
            InitializeComponent();
            this.DataContext = App.storeViewModel;
            this.lbStoreCat.DataContext = App.storeViewModel.CategoriaIncartha;
            this.stcCat.Visibility = (App.storeViewModel.CategoriaIncartha != null ? Visibility.Visible : Visibility.Collapsed);
            StoreFrame = storeFrame;
        }

        /// <summary>
        /// Copies the item's LoCreamoNoi into the view model and filters formats by its
        /// TagDettaglio so the product list opens already filtered.
        /// </summary>
        private void Border_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            StoreFotolibriDM sfdm = (StoreFotolibriDM)((FrameworkElement)sender).DataContext;
            App.NavigatoreVM.AddNodo(sfdm.Titolo, true);
            App.NavigatoreVM.CurrentStoreFrame = StoreFrame;
            App.storeViewModel.LoCreamoNoi = sfdm.LoCreamoNoi;
            ProductInfoList pil = new ProductInfoList(StoreFrame, sfdm, CommonData.StoreVisualization.Lista);
            App.storeViewModel.FiltraFormatiTag(sfdm.TagDettaglio, "", CommonData.StoreVisualization.Lista);
            StoreFrame.Navigate(pil);
        }

        private void LblSceltaConsiglio_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Controls.Label lbl = (System.Windows.Controls.Label)sender;
            // Unlike the other two handlers, this path adds no breadcrumb node; the label's Tag
            // and Content become the two strings given to ProductInfoList.
            ProductInfoList pil = new ProductInfoList(StoreFrame, lbl.Tag.ToString(), lbl.Content.ToString(), CommonData.StoreVisualization.Lista);
            StoreFrame.Navigate(pil);
        }

        private void imgBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The node is popped only when the frame can actually go back, so the breadcrumb is
            // left alone on a frame with no history.
            if (StoreFrame.CanGoBack)
            {
                App.NavigatoreVM.RemoveLastNodo();
                StoreFrame.GoBack();
            }
        }

        /// <summary>
        /// Opens the list for a category group: LoCreamoNoi is reset to false rather than copied
        /// from an item, and the group's TagIdentificativo and Titolo are passed as the two
        /// strings.
        /// </summary>
        private void txt_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            CommonData.StoreElement.GruppoCategoriaElement gc = (CommonData.StoreElement.GruppoCategoriaElement)((FrameworkElement)(sender)).DataContext;
            App.NavigatoreVM.AddNodo(gc.Titolo, true);
            App.NavigatoreVM.CurrentStoreFrame = StoreFrame;
            App.storeViewModel.LoCreamoNoi = false;
            ProductInfoList pil = new ProductInfoList(StoreFrame, gc.TagIdentificativo, gc.Titolo, CommonData.StoreVisualization.Lista);
            StoreFrame.Navigate(pil);
        }
    }
}
