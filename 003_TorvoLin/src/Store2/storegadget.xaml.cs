/*
 * A gadget store page that sets the model's GadgetTagGruppo to "Richiesti" before the load call
 * and then clears the group selection, so no group element starts out selected. A category can be
 * opened by a border click, by a list selection or by selecting a group element, and each path
 * builds a ProductInfoList in the host frame. None of these paths adds navigation nodes, and the
 * back image only moves the frame.
 */
using Ionic.Zip;
using System;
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
using CommonData.StoreElement;




using Newtonsoft.Json;
using PyInfoData;

namespace TorvoLin.Store2
{
    /// <summary>

    /// Logica di interazione per StoreGadget.xaml

    /// </summary>

    public partial class StoreGadget : System.Windows.Controls.Page

    {

        Frame StoreFrame;

        public StoreGadget(Frame storeFrame)

        {

            InitializeComponent();
            this.DataContext = App.storeViewModel;
            App.storeViewModel.GadgetTagGruppo = "Richiesti";
            App.storeViewModel.LoadStoreGadget();
            App.storeViewModel.GruppiIdentificativi.SelectElement(null);
            StoreFrame = storeFrame;

        }


        private void Border_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            StoreCategoria cat = (StoreCategoria)((FrameworkElement)sender).DataContext;
            string tagresult = cat.Titolo;

            // Lowercase matching sends "tutti" and "altri gadget" to the group tag and "magneti e
            // spille" to "Magnete", so "Magneti e spille" becomes "GadgetMagnete". The word order
            // here differs from the gift page's "spille e magneti". Other titles pass through
            // unchanged, so "Penne" becomes "GadgetPenne".
            if (tagresult.ToLower() == "tutti")
                tagresult = cat.TagGruppo;

            if (tagresult.ToLower() == "altri gadget")
                tagresult = cat.TagGruppo;
            if (tagresult.ToLower() == "magneti e spille")
                tagresult = "Magnete";

            ProductInfoList info = new ProductInfoList(StoreFrame, "Gadget" + tagresult, cat.Titolo, StoreVisualization.Default);
            StoreFrame.Navigate(info);


        }

        private void imgBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (StoreFrame.CanGoBack)
            {

                StoreFrame.GoBack();
            }
        }



        private void groupelement_OnSeletedEvent(object sender, RoutedEventArgs e)
        {
            GruppoCategoriaElement elem = (GruppoCategoriaElement)e.OriginalSource;
            // Only the text before the first '|' becomes the filter tag, so "A|B" gives "A"; a tag
            // with no '|' is used whole.
            string[] tagarray = elem.TagIdentificativo.Split('|');
            ProductInfoList info = new ProductInfoList(StoreFrame, tagarray[0], elem.Titolo, StoreVisualization.Default);
            StoreFrame.Navigate(info);
        }

        private void lbStoreGadget_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection changes that add no items, such as a plain deselection, are ignored. Only
            // StoreCategoria items navigate, and their title is used without mapping, so "Tutti"
            // gives "GadgetTutti" here instead of the group tag.
            if (e.AddedItems.Count > 0)
            {
                

                object first = e.AddedItems[0];
                if (first is StoreCategoria)
                {
                    StoreCategoria cat = (StoreCategoria)first;
                    ProductInfoList info = new ProductInfoList(StoreFrame, "Gadget" + cat.Titolo, cat.Titolo, StoreVisualization.Default);
                    StoreFrame.Navigate(info);

                }

            }
        }
    }
}
