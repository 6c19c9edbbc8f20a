/*
 * Lists the formats a customer can switch to from a given product and reports the choice to the
 * host. ShowTop or ShowBottom stores the composer type and the product. LoadDati then rebuilds the
 * static FormatiOrdinati list from App.storeViewModel.AllFormati with each candidate's price,
 * price difference and added pages, binds it to lbRaggr and limits the control's size by its
 * count. Clicking a format's euro image opens a quote panel, which hides again when bordPreventivo
 * raises OnClose.
 */
using CommonData;
using CommonData.StoreElement;
using StoreElement = CommonData.StoreElement;
using CalroBex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace TorvoLin
{
    /// <summary>
    /// Interaction logic for CambioFormatoControl.xaml
    /// </summary>
    public partial class CambioFormatoControl : UserControl
    {
        /// <summary>
        /// Raised with this control as sender by both close handlers.
        /// </summary>
        public event EventHandler OnClose;
        /// <summary>
        /// Raised with an object array of this control and the chosen product from BtnScegli_Click,
        /// or with the product itself from AggiungiCarrello, so handlers must check what the sender
        /// is.
        /// </summary>
        public event EventHandler OnSelect;

        private ProductInfo FormatiScelti;
        TipoComposer tipoComposer;
        public CambioFormatoControl()
        {
            InitializeComponent();
            bordPreventivo.OnClose += bordPreventivo_OnClose;

        }

        /// <summary>
        /// Hides the quote panel that imgEuro_MouseLeftButtonDown opened.
        /// </summary>
        void bordPreventivo_OnClose(object sender, EventArgs e)
        {
            this.gridPreventivo.Visibility = Visibility.Hidden;

        }
        public void ShowBottom(ProductInfo Formato, TipoComposer tipoComposer)
        {

            this.tipoComposer = tipoComposer;
            GestioneVisibilita(Formato);
            LoadDati(Formato);

            this.DataContext = Formato;

        }

        public void ShowTop(ProductInfo Formato, TipoComposer tipoComposer)
        {
            this.tipoComposer = tipoComposer;
            GestioneVisibilita(Formato);
            LoadDati(Formato);
            if (Formato.ImgScheda == null)
            {
                imgBack.Visibility = Visibility.Collapsed;
            }

            this.DataContext = Formato;
            // ShowTop reapplies the size limits after LoadDati with 450 or 290 px height,
            // replacing LoadDati's 470 or 310; the count comes from the list LoadDati just built,
            // so this order is required.
            double countFormati = FormatiOrdinati.Count;
            if (countFormati > 5)
            {
                ((FrameworkElement)this.Content).MaxHeight = 450;
            }
            else
            {
                ((FrameworkElement)this.Content).MaxHeight = 290.0;
            }

            double maxWidth = 200d * countFormati;
            if (maxWidth > 800)
            {
                maxWidth = 800;
            }

            ((FrameworkElement)this.Content).MaxWidth = maxWidth;
        }

        /// <summary>
        /// Animates the border's margin from its current value to the target over 400 ms; only when
        /// opacity is 0 does it also fade from 0 to |0 − 1| = 1, and other values leave opacity
        /// alone.
        /// </summary>
        void AnimaInteraction(Border b, Thickness margin, double opacity)
        {
            ThicknessAnimation animationMargin = new ThicknessAnimation();
            animationMargin.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 400));
            animationMargin.From = b.Margin;
            animationMargin.To = margin;
            if (opacity == 0)
            {
                DoubleAnimation animOpacity = new DoubleAnimation();
                animOpacity.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 400));
                animOpacity.From = opacity;
                animOpacity.To = Math.Abs(opacity - 1);
                b.BeginAnimation(Grid.OpacityProperty, animOpacity);
            }
            b.BeginAnimation(Grid.MarginProperty, animationMargin);
        }



        /// <summary>
        /// Records the product as FormatiScelti and shows the normal grid.
        /// </summary>
        private void GestioneVisibilita(ProductInfo Formato)
        {
            FormatiScelti = Formato;

            gridNormal.Visibility = Visibility.Visible;


        }

        /// <summary>
        /// Static, so every instance shares it, and each LoadDati call replaces it.
        /// </summary>
        public static List<StoreElement.CanmbioFormatoPagine> FormatiOrdinati { get; set; }

        public void LoadDati(ProductInfo Formato)
        {
            this.DataContext = Formato;
            // Unbinding first lets the list bind again to the new collection at the end.
            lbRaggr.ItemsSource = null;
            FormatiOrdinati = new List<StoreElement.CanmbioFormatoPagine>();
            // Candidates share the product's CatCambioFormato but have a different format id.
            List<ProductInfo> FormatiDopo = new List<ProductInfo>(App.storeViewModel.AllFormati.Where(x => x.NodoFormato.Formato != Formato.NodoFormato.Formato && x.CatCambioFormato == Formato.CatCambioFormato).ToList());
            double prezzoDaPagare = Formato.ItemInfo.Prezzo;
            // Ascending page count, keeping only formats with strictly more pages than the current
            // one.
            foreach (ProductInfo prod in FormatiDopo.OrderBy(x => x.NumeroPagineTotali).ToList())
            {
                if (prod.NumeroPagineTotali > Formato.NumeroPagineTotali)
                {
                    string s = "";
                    s = string.Format(System.Globalization.CultureInfo.CurrentCulture.NumberFormat, "{0:C}", prod.ItemInfo.Prezzo);
                    // Prices use the current culture's currency format. NumPagineAdd doubles the
                    // page difference when the candidate's first page is Occupa3Pagine or
                    // Occupa4Pagine: 40 against 24 pages gives 16, or 32 doubled. A cheaper
                    // candidate yields "+ " followed by a negative amount.
                    FormatiOrdinati.Add(new StoreElement.CanmbioFormatoPagine()
                    {
                        IDFormato = prod.NodoFormato.Formato,
                        PrezzoFormato = s,
                        PrezzoDifferenza = string.Format(System.Globalization.CultureInfo.CurrentCulture.NumberFormat, "+ {0:C}", (prod.ItemInfo.Prezzo - Formato.ItemInfo.Prezzo)),
                        NumPagineAdd = (prod.NumeroPagineTotali - Formato.NumeroPagineTotali) * (new[] { PosPrimaPagina.Occupa3Pagine, PosPrimaPagina.Occupa4Pagine }.Contains(prod.ItemInfo.PosPrimaPagina)?2:1)
                    });
                }
            }
            // Height limit is 470 for more than five entries, else 310; width is 200 px per entry
            // capped at 800, so three give 600, five give 800 and none give 0.
            double countFormati = FormatiOrdinati.Count;
            if (countFormati > 5)
            {
                ((FrameworkElement)this.Content).MaxHeight = 470;
            }
            else
            {
                ((FrameworkElement)this.Content).MaxHeight = 310.0;
            }
            double maxWidth = 200d * countFormati;
            if (maxWidth >800 )
            {
                maxWidth = 800;
            }

            ((FrameworkElement)this.Content).MaxWidth = maxWidth;
            lbRaggr.ItemsSource = FormatiOrdinati;

        }

        /// <summary>
        /// Reads the format id from the sender's data context, looks the product up, shows its
        /// short description and hands the product to the quote panel.
        /// </summary>
        private void imgEuro_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            StoreElement.FormatoRaggruppato formatoSel = ((sender as FrameworkElement).DataContext as StoreElement.FormatoRaggruppato);

            gridPreventivo.Visibility = Visibility.Visible;
            ProductInfo prodotInfo = App.storeViewModel.GetFormato(formatoSel.IDFormato);
            txtprev.Text =prodotInfo.ItemInfo. DesBreve;
            bordPreventivo.Show(prodotInfo);

        }

        private void Scegli_Click(object sender, RoutedEventArgs e)
        {
            string ZoomToVisible = (sender as Button).Tag as string;
            this.tipoComposer = TipoComposer.NUOVO;

        }

        /// <summary>
        /// Sets the rotation flag on the looked-up product and raises OnSelect with that product as
        /// sender; an unknown id raises nothing.
        /// </summary>
        void AggiungiCarrello(int IDFormato, bool RuotaMisure)
        {
            ProductInfo formato = App.storeViewModel.GetFormato(IDFormato);
            if (formato != null)
                formato.RuotaMisureFormato = RuotaMisure;

            if (formato != null && OnSelect != null)
            {
                OnSelect(formato, new EventArgs());
            }
        }

        private void imgClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (OnClose != null)
            {
                OnClose(this, new EventArgs());
            }
        }

        private void ApriChiudiInfo(object sender, MouseButtonEventArgs e)
        {
        }

        private void BtnScegli_Click(object sender, RoutedEventArgs e)
        {

            // Sets tipoComposer to NUOVO, then raises OnSelect with an array of this control and
            // the product for the bound format id.
            StoreElement.FormatoRaggruppato formatoSel = ((sender as FrameworkElement).DataContext as StoreElement.FormatoRaggruppato);
            this.tipoComposer = TipoComposer.NUOVO;
            if (OnSelect != null)
            {
                

                OnSelect(new object[] { this, App.storeViewModel.GetFormato(formatoSel.IDFormato) }, new EventArgs());
            }
        }

        private void BtnInfo_Click(object sender, RoutedEventArgs e)
        {
        }

        private void close_Click(object sender, RoutedEventArgs e)
        {
            if (OnClose != null)
            {
                OnClose(this, new EventArgs());
            }
        }
    }
}
