using EffectLibrary.WPFPhotobookPreview;
using EffectLibrary3D.WPFAlbumPreview;
using Ionic.Zip;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using WPFPrintControl;
using TorvoLin;
using WPFLib;
using TorvoLin.FotoCalendarioA3Library;
using System.Windows.Threading;
using System.Web;
using PhotobookDesignCloud;
using TorvoLin.CommonData.StoreElement;
using BusyStateBehavioursLibrary;
using WPFCustomControl;
using CommonData;
using PatternGenerator;
using InfoApiLibrary_CS;
using System.Printing;
using System.Drawing.Imaging;
using System.Net.Http;
using System.Net.Http.Headers;
using UploadFile;
using FrontOffice_Service_v1.Photobook;
using FrontOffice_Service_v1.Gadget;
using FrontOffice_Service_v1;
using IxtaVo;
using SbookManager;
using System.Runtime.Serialization.Json;
using ColorComboLibrary;
using log4net;
using InstagramApiSharp.Logger;
using ToolBoxLib;
using TorvoLin.Dialog;
using TorvoLin.HaltoGraphicObject;
using GraphicLib;
using PaginaCopertinaJson;
using Microsoft.Expression.Interactivity.Layout;
using PresentazioneSocietaLibrary;
using TallComponents.PDF.Rasterizer;
using GarbeRel;
using System.Drawing;
using Ellipse = System.Windows.Shapes.Ellipse;
using Rectangle = System.Windows.Shapes.Rectangle;


using BusyStateBehaviour;
using EffectLibrary.PhotoBookAIComposition;
using APIGateway_v1;
using yechiam.Extensions;
using PageChangedNamespace;
using WinNativeDialogsLibrary;
using SpecialEditionLibrary;
using PSDManager;
using SpecialEdition.Model;
using EffectLibrary.WPFAlbumPreview;
using static System.Net.Mime.MediaTypeNames;
using static TorvoLin.TessarmigDownload;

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
            // This page loads the photobook categories too; the publishing page reuses that list
            // instead of having its own.
            App.storeViewModel.LoadStoreFotolibri();
            StoreFrame = storeFrame;

            // The detail overlay spans both rows and starts hidden; boOpenDetail and imgClose
            // toggle it.
            boDetail.Visibility = Visibility.Collapsed;

        }



        private void boProsegui_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A category is built here instead of being taken from the list, so the product list
            // always opens on the "Editoria" tag with the "Libri" title.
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

                // No breadcrumb node is removed here because this page never adds one.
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
            // Opens the link in the default browser outside the app.
            System.Diagnostics.Process.Start("https://www.print-shop.example/libri/libri.aspx?link=3_5&slide=libricop&fam=0");
        }
    }
}
