/*
 * A store page for calendar categories. The constructor binds the page to the shared store view
 * model, asks that model to load calendar data, and keeps the host frame so that every later
 * navigation happens inside it. Clicking a category adds its title as a navigation node, stores it
 * as the current item and opens its product list. Clicking a suggestion label opens a list
 * filtered by "Calendari" and the label text. The back image removes the last node before going
 * back, which keeps the nodes in step with the frame history.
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

    /// Logica di interazione per StoreCalendari.xaml

    /// </summary>

    public partial class StoreCalendari : System.Windows.Controls.Page

    {

        Frame StoreFrame;

        public StoreCalendari(Frame storeFrame)
        {

            InitializeComponent();

            this.DataContext = App.storeViewModel;
            App.storeViewModel.LoadStoreCalendari();
            StoreFrame = storeFrame;
        }

        private void Border_MouseLeftButtonDown(object sender, RoutedEventArgs e)

        {

            // The sender's DataContext is the bound item, so this cast expects every clickable
            // border to sit in a template for StoreFotolibriDM items; a different item type would
            // throw InvalidCastException.
            StoreFotolibriDM storeFotoLib = (StoreFotolibriDM)((FrameworkElement)sender).DataContext;
            App.NavigatoreVM.AddNodo(storeFotoLib.Titolo);
            App.NavigatoreVM.CurrentStoreFotolibriDM = storeFotoLib;

                GetListaProdotti(storeFotoLib);


        }

        public void GetListaProdotti(StoreFotolibriDM storeFotoLib)
        {
            ProductInfoList info = new ProductInfoList(StoreFrame, storeFotoLib, CommonData.StoreVisualization.Default);
            StoreFrame.Navigate(info);
        }

        private void LblSceltaConsiglio_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Label lbl = (Label)sender;
            ProductInfoList info = new ProductInfoList(StoreFrame, "Calendari", lbl.Content.ToString(), CommonData.StoreVisualization.Default);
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
