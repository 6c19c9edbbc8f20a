/*
 * Shows the detail page of App.storeViewModel.SelectedProduct and locks the main window while it
 * is open. The constructor decides whether the quote button and the web link are shown. Close
 * releases the lock and steps StoreFrame back, and both the choose and cart buttons go through it.
 * The quote panel slides in and out by animating the X of gridPreventivo's render transform, and
 * choosing a format raises SceltaFormatoLibro after the page has closed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using CalroBex;
using TorvoLin.Store2.Services;
using System.Linq;
using CommonData;

namespace TorvoLin.Store2
{
    public partial class ProductInfoDetail : Page
    {
        Frame StoreFrame = null;
        public event System.EventHandler SceltaFormatoLibro;
        CommonData.TipoComposer tipoComposer;

        public ProductInfoDetail(Frame storeFrame,String Titolo, CommonData.TipoComposer tipoComposer)
        {

            InitializeComponent();
            // Paired with LockMain(null, false) in Close.
            App.h5Main.LockMain(null, true);
            this.tipoComposer = tipoComposer;
            this.DataContext = App.storeViewModel;
            StoreFrame = storeFrame;

            BtnPreventivo.Visibility = Visibility.Visible;
            if (App.storeViewModel.SelectedProduct.Tags.Contains("Multimateria") || App.storeViewModel.SelectedProduct.Gruppo != null)
            {
                BtnPreventivo.Visibility = Visibility.Collapsed;
            }
            else
            {
                BtnPreventivo.Visibility = Visibility.Visible;
            }

            // The link text is kept here and later copied into tbLinkWeb.Tag, which the click
            // handler reads back as the URL.
            String funelink = App.storeViewModel.SelectedProduct.LinkDesc;

            if (App.storeViewModel.SelectedProduct != null)
            {
                // Textile composer products, multi-material products and grouped products hide the
                // quote button. App.IsBrivobex hides both the quote button and the web link, and that
                // check runs last.
                if (App.storeViewModel.SelectedProduct.ItemInfo != null && App.storeViewModel.SelectedProduct.ItemInfo.IsComposerTessile)
                {
                    BtnPreventivo.Visibility = Visibility.Collapsed;
                }
                // The shipping date check runs against the selected product's format.
                _dataspedizionecontrol.ChekDataSpedizione(App.storeViewModel.SelectedProduct.NodoFormato.Formato);
            }


            if (string.IsNullOrEmpty(funelink))
            {
                tbLinkWeb.Visibility = Visibility.Collapsed; 
            }

            else
            {
                tbLinkWeb.Visibility = Visibility.Visible;
                tbLinkWeb.Tag = funelink;
            }


            bordPreventivo.OnClose += new System.EventHandler(bordPreventivo_OnClose);

            if (App.IsBrivobex)
            {
                BtnPreventivo.Visibility = Visibility.Collapsed;
                tbLinkWeb.Visibility = Visibility.Collapsed;
            }

        }


        /// <summary>
        /// Chiudo la scheda preventivo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bordPreventivo_OnClose(object sender, System.EventArgs e)
        {
            DoubleAnimation da = new DoubleAnimation();
            // Slides the panel 500 units to the right over 250 ms, starting from its current
            // offset because From is not set. The grid itself stays Visible.
            da.Duration = new Duration(new System.TimeSpan(0, 0, 0, 0, 250));
            da.To = 500;
            gridPreventivo.RenderTransform.BeginAnimation(System.Windows.Media.TranslateTransform.XProperty, da);
            BtnPreventivo.Visibility = Visibility.Visible;
        }

        private void BtnScegli_Click(object sender, RoutedEventArgs e)
        {
            Close();
            // Close runs first, so handlers find the main window unlocked and the frame already
            // stepped back. The selected product is passed as the sender.
            if (SceltaFormatoLibro != null)
            {
                SceltaFormatoLibro(App.storeViewModel.SelectedProduct, new System.EventArgs());
            }
        }

 

        private void BtnPreventivo_Click(object sender, RoutedEventArgs e)
        {

            gridPreventivo.Visibility = Visibility.Visible;

            DoubleAnimation da = new DoubleAnimation();
            da.Duration = new Duration(new System.TimeSpan(0, 0, 0, 0, 250));
            // Uses the same 250 ms and 500-unit distance as the close animation, here from 500 to
            // 0. Both animations assume gridPreventivo.RenderTransform is a TranslateTransform.
            da.From = 500;
            da.To = 0;
            BtnPreventivo.Visibility = Visibility.Collapsed;
            // The panel is filled with the selected product before it slides in.
            bordPreventivo.Show(App.storeViewModel.SelectedProduct);
            gridPreventivo.RenderTransform.BeginAnimation(System.Windows.Media.TranslateTransform.XProperty, da);

        }

        private void tbLinkWeb_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Tag holds the LinkDesc set in the constructor, and the text block is only shown when
            // that text was non-empty.
            String url = ((TextBlock)sender).Tag.ToString();
            TServices.OpenBrowser(false,url);
        }

        private void carrellobutton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Close()
        {

            App.h5Main.LockMain(null, false);
            // With no back history the lock is still released, but the page stays in the frame.
            if (StoreFrame.CanGoBack)
            {
                StoreFrame.GoBack();
            }
        }
    }
}
