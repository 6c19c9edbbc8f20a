/*
 * A photobook store page whose list shows the design categories when it is built with tagDesign;
 * any other tag leaves the list as loaded. The page registers itself as
 * App.NavigatoreVM.StorePage. Clicking a category only remembers the item and adds a navigation
 * node. Opening it is a separate public step, MostraStoreFotoLibro, which routes on the remembered
 * item's TagCategoriaStore to the Incartha page, the design page or a product list. The back image
 * removes the last node along with the frame history.
 */
using Ionic.Zip;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using TorvoLin;
using System.Windows.Threading;
using System.Web;
using CommonData;
using PatternGenerator;
using System.Printing;
using System.Drawing.Imaging;
using System.Net.Http;
using System.Net.Http.Headers;
using IxtaVo;
using System.Runtime.Serialization.Json;
using GarbeRel;
using System.Drawing;
using Ellipse = System.Windows.Shapes.Ellipse;
using Rectangle = System.Windows.Shapes.Rectangle;


using static System.Net.Mime.MediaTypeNames;
using System.Xml.Serialization;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;



namespace TorvoLin.Store2
{
    /// <summary>

    /// Logica di interazione per StoreFotolibri.xaml

    /// </summary>

    public partial class StoreFotolibri : System.Windows.Controls.Page

    {

        Frame StoreFrame;


        public StoreFotolibri(Frame storeFrame, TagStoreCat tagstore)
        {

            InitializeComponent();
            this.DataContext = App.storeViewModel;
            App.storeViewModel.LoadStoreFotolibri();
            StoreFrame = storeFrame;

            

            // Only tagDesign changes the list source and the header; for any other tag both stay
            // as InitializeComponent and the bindings left them.
            if (tagstore == TagStoreCat.tagDesign)
            {
                lbStoreFotolibri.ItemsSource = App.storeViewModel.ListaCatStoreDesign;
                LblIntestazione.Content = "Design";
            }


            App.NavigatoreVM.StorePage = this;
        }



        private void Border_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            // No navigation happens here: the item is stored for MostraStoreFotoLibro and a node
            // is added, and each later click replaces the remembered item.
            storeFotoLib = (StoreFotolibriDM)((FrameworkElement)sender).DataContext;
            App.NavigatoreVM.AddNodo(storeFotoLib.Titolo);

        }
        private StoreFotolibriDM storeFotoLib;
        public void MostraStoreFotoLibro()
        {
            // Returns without doing anything until a category has been clicked, because
            // storeFotoLib starts out null.
            if ( storeFotoLib == null)
            {
                return;
            }
           
                // The flag is copied to the shared view model before routing, so the page opened
                // next reads the value of the selected category.
                App.storeViewModel.LoCreamoNoi = storeFotoLib.LoCreamoNoi;
                //INCARTHA 
                if (storeFotoLib.TagCategoriaStore == "Incartha")
                {

                    StoreIncartha storeincartha = new StoreIncartha(StoreFrame);
                    StoreFrame.Navigate(storeincartha);
                }
                else
                if (storeFotoLib.TagCategoriaStore == "Design")
                {

                    StoreDesign auto = new StoreDesign(StoreFrame, storeFotoLib.TagDettaglio);
                    // The frame navigates only when StoreDesign reports DesignOk; otherwise it
                    // stays on this page.
                    if (auto.DesignOk)
                        StoreFrame.Navigate(auto);

                }
                else
                {
                    //Qui passo anche il Tag essendo quella di Merciologia che è gestita dal backoffice
                    ProductInfoList info = new ProductInfoList(StoreFrame, storeFotoLib, CommonData.StoreVisualization.Default);
                    StoreFrame.Navigate(info);
                }
            
        }

        private void LblSceltaConsiglio_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Label lbl = (Label)sender;
            ProductInfoList info = new ProductInfoList(StoreFrame, lbl.Tag.ToString(), lbl.Content.ToString(), CommonData.StoreVisualization.Default);
            StoreFrame.Navigate(info);

        }

        private void imgBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (StoreFrame.CanGoBack)
            {
                App.NavigatoreVM.RemoveLastNodo();
                StoreFrame.GoBack();
            }
        }


    }
}
