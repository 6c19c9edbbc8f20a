/*
 * A WPF user control that lists the sizes of one product group, with their prices and print aspect
 * ratio, and adds the chosen size to the cart through App.storeViewModel. ShowTop or ShowBottom
 * runs first: it stores the composer type, switches between the plain list and the boxed-packaging
 * grid, fills the static FormatiOrdinati with the sorted sizes and binds the product as
 * DataContext. In the boxed path, a packaging click sets sceltaConfezione, and a later paper click
 * combines it into a TipoFoto that selects the matching size of the group. Each successful cart
 * add, and the close buttons, raise OnClose so the host can dismiss the control.
 */
namespace TorvoLin
{
    using CommonData;
    using TorvoLin.MyUserControl;
    using CalroBex;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using CommonData.StoreElement;

    public partial class RaggruppamentoControl : UserControl
    {

        public RaggruppamentoControl()
        {
            this.InitializeComponent();

            
            // Closing the quote border only hides its own grid. The control stays open and OnClose
            // is not raised.
            bordPreventivo.OnClose += new EventHandler(bordPreventivo_OnClose);
        }

        private void bordPreventivo_OnClose(object sender, EventArgs e)
        {
            gridPreventivo.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Set by the two packaging clicks and read by the paper clicks. If paper is clicked before
        /// any packaging, it is still Foto, the first enum value.
        /// </summary>
        tipoConfezione sceltaConfezione;
        /// <summary>
        /// The product from the last Show call. RecuparaFormato searches its group for a paper
        /// type.
        /// </summary>
        ProductInfo FormatiScelti;
        /// <summary>
        /// Set by ShowTop or ShowBottom. Scegli_Click and BtnScegli_Click overwrite it from the
        /// checkbox, but the paper-click path keeps the value from Show.
        /// </summary>
        TipoComposer tipoComposer;
        public enum CreamoNoiTypes
        {
            None, StoreNormal, StoreCreatoPerTe
        }

        enum tipoConfezione
        {
            Foto, Cofanetto
        }

        CreamoNoiTypes CreamoNoi;
        ProductInfo selFormatoCopertina;
        public event EventHandler OnClose;
        /// <summary>
        /// Holds the size picked in BtnScegli_Click until the cover wizard calls
        /// WizardCopertinaCompleted.
        /// </summary>
        FormatoRaggruppato raggrSel;

        /// <summary>
        /// Same setup as ShowTop, but without the size limits, the hidden option or the
        /// shipping-date check.
        /// </summary>
        public void ShowBottom(ProductInfo Formato, TipoComposer tipoComposer)
        {
            this.tipoComposer = tipoComposer;
            GestioneVisibilita(Formato);

            RefreshPrezzo(Formato);

            this.DataContext = Formato;
        }
     
        public void ShowTop(ProductInfo Formato, TipoComposer tipoComposer)
        {
            this.tipoComposer = tipoComposer;
            GestioneVisibilita(Formato);

            RefreshPrezzo(Formato);
            this.DataContext = Formato;

            // Reads the static list just refilled by RefreshPrezzo. More than five sizes limits
            // the height to the main window height minus 100; otherwise the limit is 650.
            double numChangedPreferred = FormatiOrdinati.Count;

            if (numChangedPreferred > 5)
            {
                this.MaxHeight = App.h5Main.ActualHeight - 100;
            }
            else
            {
                this.MaxHeight = 650;
            }

            // 320 per size, capped at the main window width minus 50. For example, 4 sizes give
            // 1280, which a 1200-wide window cuts to 1150.
            double CalcolaWidth = 320 * numChangedPreferred;

            if (CalcolaWidth > App.h5Main.ActualWidth - 50)
            {
                CalcolaWidth = App.h5Main.ActualWidth - 50;
            }

            this.MaxWidth = CalcolaWidth;

            optLoCreamoNoi.Visibility = Visibility.Collapsed;

            _dataspedizionecontrol.ChekDataSpedizione(Formato.NodoFormato.Formato);
        }


        /// <summary>
        /// The third argument is not forwarded; only the first two reach ShowTop.
        /// </summary>
        public void ShowTop(ProductInfo Formato, TipoComposer tipoComposer, CreamoNoiTypes CreamoNoi)
        {
            ShowTop(Formato, tipoComposer);
        }

        /// <summary>
        /// Restores the packaging prompt in black and moves the paper panel 200 up, out of view.
        /// </summary>
        void CloseLuxSat(bool animate)
        {
            tbTitolo.Text = "Scegli il tipo di confezione per custodire le tue foto";

            Color c1 = Colors.Black;
            tbTitolo.Foreground = new SolidColorBrush(c1);



            if (animate)
            {
                AnimaInteraction(boLuxSat, new Thickness(0, -200, 0, 0), 1);
            }
            else
            {
                // Clearing the animation first lets the local Margin take effect, because a held
                // animation value overrides a local value.
                boLuxSat.BeginAnimation(MarginProperty, null);
                boLuxSat.Margin = new Thickness(0, -200, 0, 0);
            }
        }

        /// <summary>
        /// Shows the paper prompt in orange and slides the paper panel back to a zero margin.
        /// </summary>
        void OpenLuxSat()
        {
            Color c1 = Colors.DarkOrange;
            tbTitolo.Foreground = new SolidColorBrush(c1);

            tbTitolo.Text = "Scegli il tipo di carta fotografica per le tue foto";

            AnimaInteraction(boLuxSat, new Thickness(0, 0, 0, 0), 1);
        }

       

        /// <summary>
        /// Animates the margin over 400 ms from the current margin. A fade from 0 to |0 - 1| = 1
        /// runs only when opacity is 0; both calls in this control pass 1, so only the margin
        /// moves.
        /// </summary>
        void AnimaInteraction(Border b, Thickness margin, double opacity)
        {

            ThicknessAnimation daAnimazione = new ThicknessAnimation();
            daAnimazione.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 400));
            daAnimazione.From = b.Margin;
            daAnimazione.To = margin;

            if (opacity == 0)
            {
                DoubleAnimation daAnimazione1 = new DoubleAnimation();
                daAnimazione1.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 400));
                daAnimazione1.From = opacity;
                daAnimazione1.To = Math.Abs(opacity - 1);

                b.BeginAnimation(Border.OpacityProperty, daAnimazione1);
            }
            b.BeginAnimation(Border.MarginProperty, daAnimazione);
        }

        void GestioneVisibilita(ProductInfo Formato)
        {
            // The info texts are rebuilt on every call. The first assignment uses = so the appends
            // do not pile up across calls.
            PopolaInfoTxt();

            // Kept for RecuparaFormato, which later looks up a size by paper type in this
            // product's group.
            FormatiScelti = Formato;
            // Boxed prints use the packaging grid only when not running as Brivobex. Otherwise the
            // plain size list is shown. The paper panel is reset closed without animation each
            // time.
            if (Formato.Gruppo.FormCofanetto == true && !App.IsBrivobex)
            {
                CloseLuxSat(false);
                gridNormal.Visibility = Visibility.Collapsed;
                gridInBox.Visibility = Visibility.Visible;
            }
            else
            {
                gridNormal.Visibility = Visibility.Visible;
                gridInBox.Visibility = Visibility.Collapsed;
            }
        }
        void PopolaInfoTxt()
        {


            tbInfoClassic.Text = "Busta classica in cartoncino rigido.";

            tbInfoInBox.Text = "Cofanetto con finestra personalizzabile.\n\n";
            tbInfoInBox.Text += "Scegli le immagini ed il titolo in copertina.\n";
            tbInfoInBox.Text += "Gestisci le immagini nei cofanetti, ";
            tbInfoInBox.Text += "con la nuova interfaccia software.";
        }

        /// <summary>
        /// Static, so all instances share it. ShowTop takes its Count after RefreshPrezzo has
        /// replaced it.
        /// </summary>
        public static List<FormatoRaggruppato> FormatiOrdinati { get; set; }

        /// <summary>
        /// Only photographic sizes (Fotografico == 1) get a label. XProp/YProp is rounded to one
        /// decimal and checked against each rounded reference ratio within 0.1, and the first match
        /// wins. For a 15x10 size, 1.5 misses 4:3 by 0.2 and hits 3:2 exactly. A ratio of 1.4 is
        /// within 0.1 of both 4:3 and 3:2, but 4:3 is tested first. No match returns an empty
        /// string.
        /// </summary>
        private string getRapportoFoto(ProductInfo item)
        {


            if (item.NodoFormato.Fotografico == 1)
            {

                var val = item.NodoFormato.XProp / (float)item.NodoFormato.YProp;

                if (Math.Abs(Math.Round(val, 1) - Math.Round(1.333d, 1)) >= 0
                    && Math.Abs(Math.Round(val, 1) - Math.Round(1.333d, 1)) <= 0.1)
                {
                    return " Formato di stampa con rapporto 4:3";
                }
                else if (Math.Abs(Math.Round(val, 1) - Math.Round(1.5d, 1)) >= 0
                    && Math.Abs(Math.Round(val, 1) - Math.Round(1.5d, 1)) <= 0.1)
                {
                    return " Formato di stampa con rapporto 3:2";
                }
                else if (Math.Abs(Math.Round(val, 1) - Math.Round(1.777d, 1)) >= 0
                    && Math.Abs(Math.Round(val, 1) - Math.Round(1.777d, 1)) <= 0.1)
                {
                    return " Formato di stampa con rapporto 16:9";
                }
                else if (Math.Abs(Math.Round(val, 1) - Math.Round(1.25d, 1)) >= 0
                    && Math.Abs(Math.Round(val, 1) - Math.Round(1.25d, 1)) <= 0.1)
                {
                    return " Formato di stampa con rapporto  5:4";
                }
                else if (Math.Abs(Math.Round(val, 1) - Math.Round(1.00d, 1)) >= 0
                    && Math.Abs(Math.Round(val, 1) - Math.Round(1.00d, 1)) <= 0.1)
                {
                    return " Formato di stampa con rapporto quadrato";
                }
            }
            return "";
        }
        void RefreshPrezzo(ProductInfo Formato)
        {
            // Clearing the source before assigning the new list makes the ListBox rebind to it.
            lbRaggr.ItemsSource = null;

            FormatiOrdinati = Formato.Gruppo.IDFormati.OrderBy<FormatoRaggruppato, string>(x => x.DisplayName).ToList<FormatoRaggruppato>();

            

           

            lbRaggr.ItemsSource = FormatiOrdinati;


            // The first size found sets the ratio label. Any later size with a different label
            // replaces it with the select-ratio prompt, and the prompt then stays. For example,
            // sizes labeled 4:3, 4:3 and 3:2 end on the prompt. Sizes the store does not return
            // are skipped and keep their old price text.
            rapportofoto.Text = "";
            foreach (FormatoRaggruppato item in FormatiOrdinati)
            {
                //Controllo che il rapporto sia uguale per tutti i formati altrimenti rappresento
                //una dicitura che segnala la scelta del rapporto
                ProductInfo formato = App.storeViewModel.GetFormato(item.IDFormato);
                if (formato != null)
                {
                    if (rapportofoto.Text == "")
                    {
                        rapportofoto.Text = getRapportoFoto(formato);
                    }
                    else if (rapportofoto.Text != "  Seleziona il rapporto stampa" && rapportofoto.Text != getRapportoFoto(formato))
                    {
                        rapportofoto.Text = "  Seleziona il rapporto stampa";
                    }

                    // A per-page price shows base price plus per-page price. When optional pages
                    // equal total pages, the price is fixed; otherwise it is shown as a starting
                    // price. Amounts use the current culture's currency format.
                    if (formato.ItemInfo.PrezzoPerPagina > 0)
                    {
                        item.PrezzoFormato = string.Format(CultureInfo.CurrentCulture.NumberFormat, "{0:C} + {1:C} a pag", formato.ItemInfo.Prezzo, formato.ItemInfo.PrezzoPerPagina);
                    }
                    else if (formato.NumeroPagineOpzionali == formato.NumeroPagineTotali)
                    {
                        item.PrezzoFormato = string.Format(CultureInfo.CurrentCulture.NumberFormat, "{0:C}", formato.ItemInfo.Prezzo);
                    }
                    else
                    {
                        item.PrezzoFormato = string.Format(CultureInfo.CurrentCulture.NumberFormat, "da {0:C}", formato.ItemInfo.Prezzo);
                    }
                }
            }
        }

        /// <summary>
        /// The quote panel is shown before the lookup and hidden again if the store has no such
        /// size.
        /// </summary>
        void imgEuro_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            FormatoRaggruppato raggr = ((FrameworkElement)sender).DataContext as FormatoRaggruppato;


            gridPreventivo.Visibility = Visibility.Visible;

            ProductInfo formato = App.storeViewModel.GetFormato(raggr.IDFormato);
            if (formato == null)
            {
                gridPreventivo.Visibility = Visibility.Collapsed;
                return;
            }
            txtprev.Text = formato.ItemInfo.DesBreve;

            bordPreventivo.Show(formato);

        }

        /// <summary>
        /// The size comes from the button's Tag. A checked checkbox switches the composer to
        /// CreamoNoi before the size is added.
        /// </summary>
        void Scegli_Click(object sender, RoutedEventArgs e)
        {
            FormatoRaggruppato raggr = ((Button)sender).Tag as FormatoRaggruppato;
            tipoComposer = TipoComposer.Normale;

            if (cbLocreamoNoi.IsChecked.Value)
                tipoComposer = TipoComposer.CreamoNoi;

            AggiungiCarrello(raggr.IDFormato, raggr.IsVerticale);
        }

        /// <summary>
        /// Records the packaging, then opens the paper panel for the second choice.
        /// </summary>
        void boClassica_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            sceltaConfezione = tipoConfezione.Foto;
            OpenLuxSat();
        }

        void boInBox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            sceltaConfezione = tipoConfezione.Cofanetto;
            OpenLuxSat();
        }

        void imbCloseLuxSat_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CloseLuxSat(true);
        }

        /// <summary>
        /// Glossy paper maps to FotoStandard, or to CofanettoLucido when the box packaging was
        /// chosen.
        /// </summary>
        void boLucido_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TipoFoto tipoFoto = TipoFoto.FotoStandard;
            if (sceltaConfezione == tipoConfezione.Cofanetto)
                tipoFoto = TipoFoto.CofanettoLucido;

            RecuparaFormato(tipoFoto);
        }
        /// <summary>
        /// Satin paper maps to StandardSatinato, or to CofanettoSatinato for the box packaging.
        /// </summary>
        void bosatinato_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TipoFoto tipoFoto = TipoFoto.StandardSatinato;
            if (sceltaConfezione == tipoConfezione.Cofanetto)
                tipoFoto = TipoFoto.CofanettoSatinato;

            RecuparaFormato(tipoFoto);
        }
        /// <summary>
        /// This option maps to TNT, or to CofanettoGiclee for the box packaging.
        /// </summary>
        void bomille_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TipoFoto tipoFoto = TipoFoto.TNT;
            if (sceltaConfezione == tipoConfezione.Cofanetto)
                tipoFoto = TipoFoto.CofanettoGiclee;

            RecuparaFormato(tipoFoto);
        }

        void RecuparaFormato(TipoFoto tipoFoto)
        {
            // FirstOrDefault returns null when the group has no size with this paper type, and
            // nothing is added in that case.
            FormatoRaggruppato raggr = FormatiScelti.Gruppo.IDFormati.Where(x => x.TipologiaStampa == tipoFoto).FirstOrDefault();
            if (raggr == null)
                return;
            AggiungiCarrello(raggr.IDFormato, raggr.IsVerticale);
        }

        /// <summary>
        /// Sets the product's rotation flag from the size's IsVerticale before it is added with the
        /// current tipoComposer. OnClose fires only after a successful lookup; an unknown id adds
        /// nothing and leaves the control open.
        /// </summary>
        void AggiungiCarrello(int IDFormato, bool RuotaMisure)
        {
            ProductInfo formatoScelto = App.storeViewModel.GetFormato(IDFormato);
            if (formatoScelto != null)
            {
                formatoScelto.RuotaMisureFormato = RuotaMisure;
                App.storeViewModel.AggiungiCarrello(formatoScelto, tipoComposer);
                if (OnClose != null)
                    OnClose(this, new EventArgs());
            }
        }

        void imgClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (OnClose != null)
                OnClose(this, new EventArgs());
        }

        /// <summary>
        /// Toggles the info border. Z-index 1500 is set before showing it so it draws above its
        /// sibling elements.
        /// </summary>
        void ApriChiudiInfo(object sender, MouseButtonEventArgs e)
        {
            if (brdPerTeInfo.IsVisible)
                brdPerTeInfo.Visibility = Visibility.Collapsed;
            else
            {
                Panel.SetZIndex(brdPerTeInfo, 1500);
                brdPerTeInfo.Visibility = Visibility.Visible;
            }
        }

        void BtnScegli_Click(object sender, RoutedEventArgs e)
        {
            // Here the size comes from the DataContext, not the Tag as in Scegli_Click.
            raggrSel = ((FrameworkElement)sender).DataContext as FormatoRaggruppato;
            tipoComposer = TipoComposer.Normale;

            if (cbLocreamoNoi.IsChecked.Value)
                tipoComposer = TipoComposer.CreamoNoi;

            // Sizes with cover formats open the cover wizard first and add to the cart only in its
            // completion callback. raggrSel keeps the chosen size until then. When the first entry
            // is empty, no cover format is passed.
            if (raggrSel.FormatiCopertineMystyle != null &&
                raggrSel.FormatiCopertineMystyle.Count > 0)
            {
                if(raggrSel.FormatiCopertineMystyle[0] != "")
                {
                    // The first cover entry is read as a product id and passed to the wizard.
                    selFormatoCopertina = App.storeViewModel.GetFormato(Convert.ToInt32(raggrSel.FormatiCopertineMystyle[0]));
                }
                else
                    selFormatoCopertina = null;
                App.h5Main.ApriWizardCopertina(selFormatoCopertina, WizardCopertinaCompleted);
            }
            else
                AggiungiCarrello(raggrSel.IDFormato, raggrSel.IsVerticale);
        }
        /// <summary>
        /// Stores the wizard's cover order on the active order before the size saved in raggrSel is
        /// added to the cart.
        /// </summary>
        void WizardCopertinaCompleted(object sender, WizardCopertinaEventArgs e)
        {
            App.ActiveOrdine.OrdineCopertina = e.OrdineCopertina;
            AggiungiCarrello(raggrSel.IDFormato, raggrSel.IsVerticale);
        }

        void BtnInfo_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Raises OnClose without adding anything.
        /// </summary>
        void close_Click(object sender, RoutedEventArgs e)
        {
            if (OnClose != null)
                OnClose(this, new EventArgs());
        }
    }
}
