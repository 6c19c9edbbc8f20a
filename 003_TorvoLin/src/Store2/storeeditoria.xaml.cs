/*
 * A publishing store page that binds to the shared store view model, asks it to load photobook
 * store data and starts with its detail panel hidden. Proceeding builds a StoreFotolibriDM on the
 * spot, titled "Libri" and tagged "Editoria", and opens a product list for it in the host frame.
 * The open and close images toggle the detail panel. One text block passes a fixed web address to
 * Process.Start. Going back on this page only moves the frame and removes no navigation node.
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

namespace TorvoLin.Store2
{
    /// <summary>

    /// Logica di interazione per StoreEditoria.xaml

    /// </summary>

    public partial class StoreEditoria : System.Windows.Controls.Page

    {

        Frame StoreFrame;


        public StoreEditoria(Frame storeFrame)
        {

            InitializeComponent();
            this.DataContext = App.storeViewModel;
            App.storeViewModel.LoadStoreFotolibri();
            StoreFrame = storeFrame;

            // The panel starts hidden, so it only appears after boOpenDetail is clicked, and
            // imgClose collapses it again.
            boDetail.Visibility = Visibility.Collapsed;

        }



        private void boProsegui_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // This item is built by hand rather than taken from a bound element, so only Titolo
            // and TagCategoriaStore carry values into the product list.
            StoreFotolibriDM storeFotoLib = new StoreFotolibriDM();
            storeFotoLib.Titolo = "Libri";
            storeFotoLib.TagCategoriaStore = "Editoria";

            ProductInfoList info = new ProductInfoList(StoreFrame, storeFotoLib, CommonData.StoreVisualization.Default);
            StoreFrame.Navigate(info);
        }

        private void imgBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (StoreFrame.CanGoBack)
            {

                StoreFrame.GoBack();
            }
        }

        private void imgClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            boDetail.Visibility = Visibility.Collapsed;

        }

        private void boOpenDetail_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            boDetail.Visibility = Visibility.Visible;

        }

        private void TextBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start("https://www.print-shop.example/libri/libri.aspx?link=3_5&slide=libricop&fam=0");
        }
    }
}
