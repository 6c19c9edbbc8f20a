/*
 * A gift store page that loads gadget data and binds to the shared store view model. The category
 * group panel is shown only when the model's CategoriaFotoRegali is non-null. Clicking a category
 * records a navigation node, the current frame and the LoCreamoNoi flag, then maps the title to a
 * product tag prefixed with "Gadget" and opens that list. Clicking a group element does the same
 * using the group's own tag, with LoCreamoNoi forced to false. Suggestion labels use their Tag and
 * text directly, and the back image removes a node along with the frame history.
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

namespace TorvoLin.Store2
{
    /// <summary>

    /// Logica di interazione per StoreFotoRegali.xaml

    /// </summary>

    public partial class StoreFotoRegali : System.Windows.Controls.Page

    {

        Frame StoreFrame;

        public StoreFotoRegali(Frame storeFrame)

        {

            InitializeComponent();
            this.DataContext = App.storeViewModel;
            App.storeViewModel.LoadStoreGadget();
            lbStoreCat.DataContext= App.storeViewModel.CategoriaFotoRegali;
            this.stcCat.Visibility = App.storeViewModel.CategoriaFotoRegali!=null? Visibility.Visible: Visibility.Collapsed;
            StoreFrame = storeFrame;

        }


        private void Border_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            StoreFotolibriDM cat = (StoreFotolibriDM)((FrameworkElement)sender).DataContext;
            App.NavigatoreVM.AddNodo(cat.Titolo);
            App.NavigatoreVM.CurrentStoreFrame =StoreFrame;
            App.storeViewModel.LoCreamoNoi = cat.LoCreamoNoi; 
            string tagresult = cat.Titolo;

            // Titles are compared in lowercase and the checks run in order on the value as it
            // changes, so a replacement taken from TagDettaglio can match a later check. For
            // example, "Spille e Magneti" becomes "GadgetMagnete", "Tutti" becomes "Gadget" plus
            // TagGruppo, and any unmatched title such as "Tazze" becomes "GadgetTazze".
            if (tagresult.ToLower() == "accessori casa")
                tagresult = cat.TagDettaglio;

            if (tagresult.ToLower() == "borracce")
                tagresult = cat.TagDettaglio;
            if (tagresult.ToLower() == "tutti")
                tagresult = cat.TagGruppo;

            if (tagresult.ToLower() == "altri gadget")
                tagresult = cat.TagGruppo;
            if (tagresult.ToLower() == "spille e magneti")
                tagresult = "Magnete";

        // The second argument is the tag the list filters by; the third is the title it displays.
        ProductInfoList info = new ProductInfoList(StoreFrame, "Gadget"+tagresult, cat.Titolo, StoreVisualization.Default);
            StoreFrame.Navigate(info);


        }

        private void LblSceltaConsiglio_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Label lbl = (Label)sender;
            ProductInfoList info = new ProductInfoList(StoreFrame, lbl.Tag.ToString(), lbl.Content.ToString(), StoreVisualization.Default);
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


        private void txt_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            GruppoCategoriaElement grp = (GruppoCategoriaElement)((FrameworkElement)sender).DataContext;
            App.NavigatoreVM.AddNodo(grp.Titolo);
            App.NavigatoreVM.CurrentStoreFrame = StoreFrame;
            // A group element has no LoCreamoNoi value of its own, so the flag is reset here to
            // stop a previously clicked category's setting from carrying over.
            App.storeViewModel.LoCreamoNoi = false;
            //Qui passo anche il Tag essendo quella di Merciologia che è gestita dal backoffice
            ProductInfoList infolist = new ProductInfoList(StoreFrame, grp.TagIdentificativo, grp.Titolo, StoreVisualization.Default);
            StoreFrame.Navigate(infolist);




        }
    }
}
