/*
 * Runs a WPF store page that lists products from the shared App.storeViewModel, filtered by a
 * category tag, with side expanders of sub-family links that narrow the filter. Each constructor
 * clears App.ActiveOrdine and calls a CreateProductInfoList overload, which loads the XAML,
 * filters the view model, registers the frame with App.NavigatoreVM, highlights the matching link
 * and sets templates and panels through SettaVisualizzazioneTemplate and SyncCategoria. Product
 * clicks all go through ProdottoScelto. It may show a suggested-format overlay, start the wzFiabe
 * wizard, open a detail page, add the product to the cart, or open the grouping panel. The
 * grouping and quote overlays pass the list, group bar and assistant to App.h5Main.LockMain with
 * true, and pass them again with false when they close. A WinForms timer and opacity animations
 * cycle the elements of lsGrid in and out while the page stays visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TorvoLin.CarrelloView;
using TorvoLin.Store2.Services;
using System.Windows.Media;
using CommonData;
using CommonData.StoreElement;
using CalroBex;
using System.Threading;
using TorvoLin.MyUserControl;
using System.Windows.Media.Animation;
using System.Windows.Forms;

namespace TorvoLin.Store2
{
    /// <summary>
    /// Interaction logic for ProductInfoList.xaml
    /// </summary>
    public partial class ProductInfoList : Page
    {
        /// <summary>
        /// The frame this page navigates in. Back navigation and the detail and design pages use
        /// it.
        /// </summary>
        private Frame StoreFrame;
        /// <summary>
        /// Chooses what the back image does. The third constructor never assigns it, so there it
        /// keeps the enum's default value.
        /// </summary>
        private ProvenienzaOrdine Provenienza;
        /// <summary>
        /// Composer type passed to every cart add and to the grouping panel, except for the
        /// CreatoPerTe cart add in ProdottoScelto.
        /// </summary>
        TipoComposer tipoComposer;
        /// <summary>
        /// Becomes StoreCreatoPerTe only in the StoreFotolibriDM constructor, when the category tag
        /// is exactly "CreatoPerTe".
        /// </summary>
        RaggruppamentoControl.CreamoNoiTypes tipoStoreCreatoPerTe = RaggruppamentoControl.CreamoNoiTypes.StoreNormal;
        /// <summary>
        /// Elements the banner animation rotates through. Each constructor adds gridAss as its one
        /// entry.
        /// </summary>
        private List<FrameworkElement> lsGrid = new List<FrameworkElement>();
        #region Costruttori

        /// <summary>
        /// Takes a list of format ids, so it uses the list overload of CreateProductInfoList, which
        /// also adds a navigator node.
        /// </summary>
        public ProductInfoList(Frame storeFrame, string filter, string Intestazione, StoreVisualization visual, TipoComposer tipoComposer, List<int> filtriformati, ProvenienzaOrdine Provenienza = ProvenienzaOrdine.Store)
        {
            // Clears the active order so no order from an earlier page carries over while browsing
            // this list.
            App.ActiveOrdine = null;
            this.Provenienza = Provenienza;
            if (gridScegliNuovoSuperior != null)
                hiddenSuggerimento(gridScegliNuovoSuperior);
            CreateProductInfoList(storeFrame, filter, Intestazione, visual, "", "", tipoComposer, filtriformati);
            lsGrid.Add(gridAss);
        }
        public ProductInfoList(Frame storeFrame, string filter, string Intestazione, StoreVisualization visual, TipoComposer tipoComposer = TipoComposer.x1, ProvenienzaOrdine Provenienza = ProvenienzaOrdine.Store, int defcopie = 0)
        {
            App.ActiveOrdine = null;
            this.Provenienza = Provenienza;
            if (gridScegliNuovoSuperior != null)
                hiddenSuggerimento(gridScegliNuovoSuperior);
            CreateProductInfoList(storeFrame, filter, Intestazione, visual, "", "", tipoComposer);
            lsGrid.Add(gridAss);
        }
        /// <summary>
        /// Builds the page from a store entry, using its tag, title and web link instead of
        /// separate arguments.
        /// </summary>
        public ProductInfoList(Frame storeFrame, StoreFotolibriDM storeFLBM, StoreVisualization visual, TipoComposer tipoComposer = TipoComposer.x1)
        {
            App.ActiveOrdine = null;
            // This comparison is case-sensitive, unlike the box-category test below.
            if (storeFLBM.TagCategoriaStore == "CreatoPerTe")
                tipoStoreCreatoPerTe = RaggruppamentoControl.CreamoNoiTypes.StoreCreatoPerTe;
            string filter = storeFLBM.TagCategoriaStore;
            // Both box names map to the "BoxPro" filter whatever their casing: "Le Scatole" lowers
            // to "le scatole" and becomes "BoxPro".
            if (storeFLBM.TagCategoriaStore.ToLower() == "scatole" || storeFLBM.TagCategoriaStore.ToLower() == "le scatole")
            { filter = "BoxPro"; }
            CreateProductInfoList(storeFrame, filter, storeFLBM.Titolo, visual,
                storeFLBM.Linkweb, storeFLBM.DescLinkWeb, tipoComposer);
            // Named XAML elements exist at this point, so the suggested-format overlay is hidden
            // before the page first shows.
            if (gridScegliNuovoSuperior != null)
                hiddenSuggerimento(gridScegliNuovoSuperior);
            lsGrid.Add(gridAss);
        }
        /// <summary>
        /// Banner timer. Each tick stops it and runs one fade step; opanimate_Completed starts it
        /// again after the next element has faded in.
        /// </summary>
        System.Windows.Forms.Timer tmBanner = new System.Windows.Forms.Timer();
        void tmBanner_Tick(object sender, EventArgs e)
        {
            tmBanner.Stop();
            AnimaInteraction();
        }
        /// <summary>
        /// Shared set-up for constructors without a format list. It filters the shared view model
        /// by tag and wires the page's events.
        /// </summary>
        private void CreateProductInfoList(Frame storeFrame, string filter, string Intestazione, StoreVisualization visual, string LinkWeb, string DescLinkWeb, TipoComposer tipoComposer)
        {
            // Named elements such as LblIntestazione and tbLinkWeb are only assigned by
            // InitializeComponent, so this call must come before any use of them.
            InitializeComponent();
            App.ActiveOrdine = null;
            this.tipoComposer = tipoComposer;
            // Binds to the shared App.storeViewModel, so the filter applied on the next line also
            // changes what other pages bound to it see.
            this.DataContext = App.storeViewModel;
            App.storeViewModel.FiltraFormatiTag(filter, "", visual);
            this.StoreFrame = storeFrame;
            // Registers this page's frame as the navigator's current store frame.
            App.NavigatoreVM.CurrentStoreFrame = StoreFrame;
            LblIntestazione.Content = Intestazione;
            if (string.IsNullOrEmpty(LinkWeb))
            {
                // With no link, the link text is hidden; otherwise the URL goes in the Tag, where
                // tbLinkWeb_MouseLeftButtonDown reads it.
                tbLinkWeb.Visibility = Visibility.Collapsed;
            }
            else
            {
                tbLinkWeb.Visibility = Visibility.Visible;
                tbLinkWeb.Text = DescLinkWeb;
                tbLinkWeb.Tag = LinkWeb;
            }
            // Runs after the filter call and reads the view model's mode and ActualTag, not this
            // method's arguments.
            SettaVisualizzazioneTemplate();
            // Colours the family link that matches the starting filter orange.
            // DeselezionaFamiglieFormati later resets these to black. Only "editoria" is compared
            // case-insensitively.
            if (filter == "10x13_15x22")
            {
                tbFoto10x13_15x22.Foreground = new SolidColorBrush(Colors.Orange);
            }
            else if (filter == "stampe_incartha")
            {
                stampe_incartha.Foreground = new SolidColorBrush(Colors.Orange);
            }
            else if (filter == "Incartha")
            {
                tbincarthatutti.Foreground = new SolidColorBrush(Colors.Orange);
            }
            else if (filter == "FotoQuadriClas")
            {
                teleFotoQuadri.Foreground = new SolidColorBrush(Colors.Orange);
            }
            else if (filter.ToLower() == "editoria")
            {
                editTutti.Foreground = new SolidColorBrush(Colors.Orange);
            }
            // This handler is also removed and re-added in Page_Loaded, which keeps a single
            // subscription.
            App.storeViewModel.VisualizzazioneStoreChanged += new EventHandler(storeViewModel_VisualizzazioneStoreChanged);
            // The close events undo the LockMain call and hide the overlays opened by
            // ProdottoScelto and imgEuro_MouseLeftButtonDown.
            bordRagguppamento.OnClose += new EventHandler(bordRagguppamento_OnClose);
            bordPreventivo.OnClose += new EventHandler(bordPreventivo_OnClose);
            // When App.IsBrivobex is set, the web link stays hidden even if LinkWeb was given.
            if (App.IsBrivobex)
                tbLinkWeb.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Same steps as the other overload, but it passes the format-id list to the filter and
        /// adds a navigator node titled with the header.
        /// </summary>
        private void CreateProductInfoList(Frame storeFrame, string filter, string Intestazione, StoreVisualization visual, string LinkWeb, string DescLinkWeb, TipoComposer tipoComposer, List<int> lsformati)
        {
            InitializeComponent();
            App.ActiveOrdine = null;
            this.tipoComposer = tipoComposer;
            this.DataContext = App.storeViewModel;
            App.storeViewModel.FiltraFormatiTag(filter, "", visual, lsformati);
            // The second argument is true only when the list is empty, e.g. an empty filtriformati
            // gives AddNodo(Intestazione, true).
            App.NavigatoreVM.AddNodo(Intestazione, lsformati.Count == 0);
            this.StoreFrame = storeFrame;
            App.NavigatoreVM.CurrentStoreFrame = StoreFrame;
            LblIntestazione.Content = Intestazione;
            if (string.IsNullOrEmpty(LinkWeb))
            {
                tbLinkWeb.Visibility = Visibility.Collapsed;
            }
            else
            {
                tbLinkWeb.Visibility = Visibility.Visible;
                tbLinkWeb.Text = DescLinkWeb;
                tbLinkWeb.Tag = LinkWeb;
            }
            SettaVisualizzazioneTemplate();
            if (filter == "10x13_15x22")
            {
                tbFoto10x13_15x22.Foreground = new SolidColorBrush(Colors.Orange);
            }
            else if (filter == "stampe_incartha")
            {
                stampe_incartha.Foreground = new SolidColorBrush(Colors.Orange);
            }
            else if (filter == "Incartha")
            {
                tbincarthatutti.Foreground = new SolidColorBrush(Colors.Orange);
            }
            else if (filter == "FotoQuadriClas")
            {
                teleFotoQuadri.Foreground = new SolidColorBrush(Colors.Orange);
            }
            else if (filter.ToLower() == "editoria")
            {
                editTutti.Foreground = new SolidColorBrush(Colors.Orange);
            }
            App.storeViewModel.VisualizzazioneStoreChanged += new EventHandler(storeViewModel_VisualizzazioneStoreChanged);
            bordRagguppamento.OnClose += new EventHandler(bordRagguppamento_OnClose);
            bordPreventivo.OnClose += new EventHandler(bordPreventivo_OnClose);
            if (App.IsBrivobex)
                tbLinkWeb.Visibility = Visibility.Collapsed;
        }

        #endregion

        #region Eventi Controlli

        /// <summary>
        /// Closing the grouping panel reverses the lock set in ProdottoScelto's group branch and
        /// hides its host grid.
        /// </summary>
        void bordRagguppamento_OnClose(object sender, EventArgs e)
        {

            App.h5Main.LockMain(new FrameworkElement[] { lbProductInfoList, gruppiID, bordAssistente }, false);
            gridRaggruppamento.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Closing the quote panel passes the same three elements to LockMain with false and hides
        /// the quote grid.
        /// </summary>
        void bordPreventivo_OnClose(object sender, EventArgs e)
        {
            App.h5Main.LockMain(new FrameworkElement[] { lbProductInfoList, gruppiID, bordAssistente }, false);
            gridPreventivo.Visibility = Visibility.Collapsed;
        }

        void storeViewModel_VisualizzazioneStoreChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Collapses every side expander first, so only the ones picked below for the current mode
        /// and tag are shown. SyncCategoria can still hide those.
        /// </summary>
        private void SettaVisualizzazioneTemplate()
        {

            DesignTele.Visibility = bordAccessori.Visibility = bordNoi.Visibility = bordTipoCop.Visibility = bordEditoriaBros.Visibility = bordRilgatura.Visibility = bordEditoriaBros.Visibility = bordEditoria.Visibility =
            bordFamiglieInCartha.Visibility = bordFamiglieFormati.Visibility = bordFamiglieStampeIncartha.Visibility = bordFotoCollage.Visibility = bordFotoCollageMM.Visibility = bordScuola.Visibility =
            bordLabPartner.Visibility = bordTele.Visibility = bordTeleFq.Visibility = bordPan.Visibility= bordPro.Visibility = bordStoreNovita.Visibility= Visibility.Collapsed;

            // Book mode uses LibriTemplate. Its tag then picks which editorial, professional or
            // new-items expanders appear.
            if (App.storeViewModel.VisualizzazioneStore == StoreVisualization.Libro)
            {
                lbProductInfoList.ItemTemplate = (DataTemplate)FindResource("LibriTemplate");
                bordFamiglieFormati.Visibility = Visibility.Collapsed;
                bordFamiglieStampeIncartha.Visibility = Visibility.Collapsed;
                if (App.storeViewModel.ActualTag.ToLower() == "incartha")
                {
                    bordFamiglieInCartha.Visibility = Visibility.Visible;
                }
                else if (App.storeViewModel.ActualTag.ToLower() == "editoria")
                {
                    bordEditoria.Visibility = Visibility.Visible;
                    bordEditoriaBros.Visibility = Visibility.Visible;
                    bordTipoCop.Visibility = Visibility.Visible;
                    bordRilgatura.Visibility = Visibility.Visible;
                }
                else if (App.storeViewModel.ActualTag.ToLower() == "professionali")
                {
                    // In the professional view the tbStyle link is visible only when
                    // App.IsBrivobex is set.
                    tbStyle.Visibility = Visibility.Collapsed;
                    if (App.IsBrivobex)
                        tbStyle.Visibility = Visibility.Visible;
                    bordPro.Visibility = Visibility.Visible;
                }
                else if (App.storeViewModel.ActualTag.ToLower() == "novita")
                {
                    bordStoreNovita.Visibility = Visibility.Visible;
                }

            }
            else if (App.storeViewModel.VisualizzazioneStore == StoreVisualization.Fotolibro)
            {
                // Photo-book mode defaults to FotoTemplate. The "fotoquadriclas" tag switches back
                // to LibriTemplate and shows the canvas, panel and design entries.
                lbProductInfoList.ItemTemplate = (DataTemplate)FindResource("FotoTemplate");
                if (App.storeViewModel.ActualTag.ToLower() == "fotoquadriclas")
                {
                    lbProductInfoList.ItemTemplate = (DataTemplate)FindResource("LibriTemplate");
                    DesignTele.Visibility = bordTeleFq.Visibility = bordPan.Visibility = bordTele.Visibility = Visibility.Visible;
                    if (App.IsBrivobex)
                        DesignTele.Visibility = Visibility.Collapsed;
                    
                }
                else if (App.storeViewModel.ActualTag.ToLower() == "portafoto" || App.storeViewModel.ActualTag.ToLower() == "card&box" || App.storeViewModel.ActualTag.ToLower() == "accessori")
                {
                    // Of the three tags grouped here, only "portafoto" shows an expander;
                    // "card&box" and "accessori" show none.
                    if(App.storeViewModel.ActualTag.ToLower() == "portafoto")
                        bordAccessori.Visibility = Visibility.Visible;
                }
                else
                {
                    // Any other photo-book tag shows the print families. The IsExpanded values set
                    // which of them start open.
                    bordFamiglieStampeIncartha.Visibility = bordFamiglieFormati.Visibility = bordFotoCollage.Visibility = bordFotoCollageMM.Visibility = bordScuola.Visibility = bordLabPartner.Visibility = Visibility.Visible;
                    bordFamiglieFormati.IsExpanded = true;
                    bordFamiglieStampeIncartha.IsExpanded = true;
                    bordFotoCollage.IsExpanded = false;
                    bordFotoCollageMM.IsExpanded = true;
                    bordScuola.IsExpanded = false;
                    bordLabPartner.IsExpanded = true;
                    // The lab partner panel is shown only when App.IsBrivobex is set.
                    if(!App.IsBrivobex)
                        bordLabPartner.Visibility = Visibility.Collapsed;
                }
            }
            // Applied to each listed expander, so a visible panel drops links with no matching
            // format and hides itself if none remain.
            SyncCategoria(bordAccessori);
            SyncCategoria(bordTele);
            SyncCategoria(bordTeleFq);
            SyncCategoria(bordPan);
            SyncCategoria(bordPro);
            SyncCategoria(bordStoreNovita);
            SyncCategoria(bordFamiglieFormati);
            SyncCategoria(bordFamiglieStampeIncartha);
            SyncCategoria(bordFotoCollage);
            SyncCategoria(bordFotoCollageMM);
            SyncCategoria(bordScuola);
            SyncCategoria(bordLabPartner);
            // Runs after every branch, so bordFamiglieInCartha ends collapsed even when the
            // "incartha" branch made it visible.
            bordFamiglieInCartha.Visibility = Visibility.Collapsed;

        }
        /// <summary>
        /// Acts only on a visible expander whose content is a StackPanel. Each TextBlock child's
        /// Tag is looked up in the Tags of App.storeViewModel.AllFormati.
        /// </summary>
        private void SyncCategoria(Expander expander)
        {
            // Every TextBlock child must carry a Tag, since its ToString result is the search key.
            if(expander.Visibility == System.Windows.Visibility.Visible && expander.Content is StackPanel)
            {
                // Stays true until one link matches a format. A panel with no TextBlock children
                // also keeps it true and is collapsed.
                bool prevedi = true;
                foreach (var item in ((StackPanel)expander.Content).Children)
                {
                    if(item is TextBlock)
                    {
                        // A link stays visible only if at least one format's Tags contains its Tag
                        // text.
                        if(App.storeViewModel.AllFormati.Where(x=>x.Tags.Contains(((TextBlock)item).Tag.ToString())).FirstOrDefault() != null)
                        {
                            prevedi = false;
                        }
                        else
                        {
                            ((TextBlock)item).Visibility = System.Windows.Visibility.Collapsed;
                        }
                    }
                }
                if (prevedi)
                {
                    expander.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// Handlers for the choose button, the product image and the item border all call
        /// selectitem.
        /// </summary>
        private void BtnScegli_Click(object sender, RoutedEventArgs e)
        {
            selectitem(sender);
        }

        /// <summary>
        /// Clears cover, case, frame and both initials on the active order before the choice, then
        /// reads the product from the clicked element's DataContext.
        /// </summary>
        private void selectitem(object sender)
        {
            App.ActiveOrdine.AssignCopertina(null,0);
            App.ActiveOrdine.AssignValigia(null,0);
            App.ActiveOrdine.AssignCornice(null, 0);
            App.ActiveOrdine.AssignIniziali(0, "","",0);
            App.ActiveOrdine.AssignInizialiScatola(0, "", "", 0);
            var prodottoSelez = (ProductInfo)((FrameworkElement)sender).DataContext;
            ProdottoScelto(false, prodottoSelez);

        }


        /// <summary>
        /// Opens the product in info mode. ProdottoScelto still runs its suggested-format check
        /// first.
        /// </summary>
        private void BtnInfo_Click(object sender, RoutedEventArgs e)
        {
            var prodottoSelez = (ProductInfo)((FrameworkElement)sender).DataContext;
            ProdottoScelto(true, prodottoSelez);
        }

        /// <summary>
        /// Inside the store it removes the navigator node and steps the frame back; from any other
        /// source it shows the cart.
        /// </summary>
        private void imgBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Provenienza == ProvenienzaOrdine.Store)
            {
                App.NavigatoreVM.RemoveLastNodo();
                StoreFrame.GoBack();
            }
            else
            {
                App.h5Main.ShowCarrello();
            }
        }
        /// <summary>
        /// Shows the overlay's parent, then fades the element in from 0 to 1 and scales it from 0.5
        /// to 1 over 250 ms, centred.
        /// </summary>
        private void showSuggerimento(FrameworkElement element)
        {
            ((FrameworkElement)element.Parent).Visibility = Visibility.Visible;
            ScaleTransform scale = new ScaleTransform(1.0, 1.0, 1.0, 1.0);
            // Origin (0.5, 0.5) makes the scale grow from the centre, not the top-left corner.
            element.RenderTransformOrigin = new Point(0.5, 0.5);
            element.RenderTransform = scale;
            DoubleAnimation opanimate = new DoubleAnimation();
            opanimate.Duration = new TimeSpan(0, 0, 0, 0, 250);
            opanimate.From = 0.0;
            opanimate.To = 1;
            DoubleAnimation animaz = new DoubleAnimation();
            animaz.Duration = new TimeSpan(0, 0, 0, 0, 250);
            animaz.From = 0.5;
            animaz.To = 1;
            element.BeginAnimation(UIElement.OpacityProperty, opanimate);
            element.RenderTransform.BeginAnimation(ScaleTransform.ScaleXProperty, animaz);
            element.RenderTransform.BeginAnimation(ScaleTransform.ScaleYProperty, animaz);
        }
        /// <summary>
        /// Collapses the overlay's parent and sets the element's opacity to 0.
        /// </summary>
        private void hiddenSuggerimento(FrameworkElement element)
        {
            ((FrameworkElement)element.Parent).Visibility = Visibility.Collapsed;
            element.Opacity = 0;
        }
        /// <summary>
        /// Order matters: the suggested-format check, then the wizard, then info or cart, then
        /// grouping. Each earlier step returns before the later ones run.
        /// </summary>
        private void ProdottoScelto(bool IsInfo, ProductInfo prodottoSelez, bool saltaSuggerimento = false)
        {
            App.storeViewModel.SelectedProduct = prodottoSelez;
            //* gestione superior
            if (!saltaSuggerimento && prodottoSelez.ItemInfo.IDFormatoSuggerito != 0)
            {
                int id = prodottoSelez.ItemInfo.IDFormatoSuggerito;
                if (id == 10922)
                {
                    // The overlay's Tag holds the suggested format from AllFormati, or null when
                    // it is not listed. scecli_nuovosuperior checks for null.
                    gridScegliNuovoSuperior.Tag = App.storeViewModel.AllFormati.Where(x => x.ItemInfo.IDFormato == 10922).FirstOrDefault();
                    showSuggerimento(gridScegliNuovoSuperior);
                    return;
                }
            }
            //* wizard fiaba
            if(prodottoSelez.ItemInfo.HasWizardFiaba && !IsInfo)
            {

                wzFiabe.InitWizard();
                showSuggerimento(gridWizardFiaba);
                return;
            }
            // An info click opens the detail page even for grouped products; an ungrouped product
            // goes straight to the cart.
            if (prodottoSelez.Gruppo == null || IsInfo)
            {
                if (IsInfo)
                {
                    ProductInfoDetail productInfo = new ProductInfoDetail(StoreFrame, LblIntestazione.Content.ToString(), tipoComposer);
                    // When a format is picked on the detail page, the detail page raises
                    // SceltaFormatoLibro and the product comes back through
                    // product_SceltaFormatoLibro as a normal choice.
                    productInfo.SceltaFormatoLibro += new EventHandler(product_SceltaFormatoLibro);
                    StoreFrame.Navigate(productInfo);
                    return;
                }

                // Changes the product object itself, so with App.IsBrivobex set this ProductInfo
                // keeps LoCreamoNoi false after this call.
                if(App.IsBrivobex)
                    prodottoSelez.LoCreamoNoi = false;
                if (!prodottoSelez.LoCreamoNoi)
                {
                    App.storeViewModel.AggiungiCarrello(prodottoSelez, tipoComposer);
                    return;
                }
                // Products with LoCreamoNoi set, opened from the CreatoPerTe store, are added with
                // the CreatoPerTe composer type instead of tipoComposer.
                if (tipoStoreCreatoPerTe == RaggruppamentoControl.CreamoNoiTypes.StoreCreatoPerTe)
                {
                    // Only this cart add uses CreatoPerTe; the page field keeps its value.
                    App.storeViewModel.AggiungiCarrello(prodottoSelez, TipoComposer.CreatoPerTe);
                    
                    return;
                }
                App.storeViewModel.AggiungiCarrello(prodottoSelez, tipoComposer);
            }
            else
            {
                // Grouped products open the grouping panel over the list.
                // bordRagguppamento_OnClose reverses this lock.
                App.h5Main.LockMain(new FrameworkElement[] { lbProductInfoList, gruppiID, bordAssistente }, true);
                gridRaggruppamento.Visibility = Visibility.Visible;
                // The store's CreatoPerTe mode is passed on only for products with LoCreamoNoi;
                // others always get StoreNormal.
                bordRagguppamento.ShowTop(prodottoSelez, tipoComposer, prodottoSelez.LoCreamoNoi ? tipoStoreCreatoPerTe : RaggruppamentoControl.CreamoNoiTypes.StoreNormal);
            }
        }

        /// <summary>
        /// The detail page sends the chosen ProductInfo as the sender. Its suggested-format check
        /// runs again.
        /// </summary>
        private void product_SceltaFormatoLibro(object sender, EventArgs e)
        {
            ProdottoScelto(false, (ProductInfo)sender);

        }

        /// <summary>
        /// Clears every family highlight, then highlights the clicked TextBlock. A Grid sender only
        /// supplies its Tag and gets no highlight.
        /// </summary>
        private void tbFamiglieFormai_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DeselezionaFamiglieFormati();
            string tagfiltro = "";
            if (sender is TextBlock)
            {
                TextBlock t = (TextBlock)sender;
                t.Foreground = new SolidColorBrush(Colors.Orange);
                tagfiltro = t.Tag.ToString();
            }
            else
            {
                tagfiltro = ((Grid)sender).Tag.ToString();
            }

            // The Tag may hold "tag" or "tag|extra". "A|B|C" filters by A and B; any further parts
            // are ignored.
            string[] tags = tagfiltro.Split('|');
            if (tags.Length == 1)
                App.storeViewModel.FiltraFormatiTag(tags[0], "", App.storeViewModel.VisualizzazioneStore);
            else
                App.storeViewModel.FiltraFormatiTag(tags[0], tags[1], App.storeViewModel.VisualizzazioneStore);
        }

        /// <summary>
        /// Resets every family link to black so only the one clicked next stays orange.
        /// </summary>
        private void DeselezionaFamiglieFormati()
        {
            var black = Colors.Black;
            tbFoto10x13_15x22.Foreground = new SolidColorBrush(black);
            tbFoto17x22_26x36.Foreground = new SolidColorBrush(black);
            tbFoto30x30_50x75.Foreground = new SolidColorBrush(black);
            tbFotoConBordo.Foreground = new SolidColorBrush(black);
            tbFotoPanoramiche.Foreground = new SolidColorBrush(black);


            tbProfessionali.Foreground = new SolidColorBrush(black);
            tbGenitori.Foreground = new SolidColorBrush(black);
            tbStyle.Foreground = new SolidColorBrush(black);
            tbMultimateria.Foreground = new SolidColorBrush(black);
            tbCopMorbida.Foreground = new SolidColorBrush(black);
            tbCopRigida.Foreground = new SolidColorBrush(black);


            tbFotoLibriNovita.Foreground = new SolidColorBrush(black);
            tbStampeNovita.Foreground = new SolidColorBrush(black);
            tbFotoArredoNovita.Foreground = new SolidColorBrush(black);
            tbCalendariNovita.Foreground = new SolidColorBrush(black);
            tbGadgetNovita.Foreground = new SolidColorBrush(black);


            tbIncarthagold.Foreground = new SolidColorBrush(black);
            tbIncartaautore.Foreground = new SolidColorBrush(black);
            tbIncarthaplus.Foreground = new SolidColorBrush(black);
            tbGrandiFormati.Foreground = new SolidColorBrush(black);
            tbStyleBook.Foreground = new SolidColorBrush(black);
            tbFormatiQuadrati.Foreground = new SolidColorBrush(black);
            tbLibro24x35.Foreground = new SolidColorBrush(black);
            tbLibroPagineVariabili.Foreground = new SolidColorBrush(black);
            tbincarthatutti.Foreground = new SolidColorBrush(black);


            editFormatoA4.Foreground = new SolidColorBrush(black);
            editFormatoA5.Foreground = new SolidColorBrush(black);
            editBiancoeNero.Foreground = new SolidColorBrush(black);
            editColore.Foreground = new SolidColorBrush(black);
            editTutti.Foreground = new SolidColorBrush(black);


            fotoCollage10x15_15x20.Foreground = new SolidColorBrush(black);
            stampe_incartha.Foreground = new SolidColorBrush(black);
            fotoCollage20x30_30x40.Foreground = new SolidColorBrush(black);
            fotoCollage40x60_70x100.Foreground = new SolidColorBrush(black);
            fotoCollagePVC.Foreground = new SolidColorBrush(black);
            Photocard.Foreground = new SolidColorBrush(black);
            fotoCollageMM24x30_30x40.Foreground = new SolidColorBrush(black);
            fotoCollageMM40x60.Foreground = new SolidColorBrush(black);

            cartelline_a3_a4.Foreground = new SolidColorBrush(black);
            fotoscuolascl.Foreground = new SolidColorBrush(black);
            fotoLabPartner.Foreground = new SolidColorBrush(black);
            tbBrossura2.Foreground = new SolidColorBrush(black);
            tbFiloRefe2.Foreground = new SolidColorBrush(black);

            teleFotoQuadri.Foreground = new SolidColorBrush(black);
            teleFotoQuadriCorn.Foreground = new SolidColorBrush(black);
            teleFotoQuadriPPT.Foreground = new SolidColorBrush(black);
            teleFotoQuadriBrill.Foreground = new SolidColorBrush(black);

            telePannelliTelati.Foreground = new SolidColorBrush(black);
            telePannelliTelatiBri.Foreground = new SolidColorBrush(black);
            telePannelliPVC.Foreground = new SolidColorBrush(black);

            teleFotoArazzi.Foreground = new SolidColorBrush(black);
            teleStampa.Foreground = new SolidColorBrush(black);

            PortaFoto.Foreground = new SolidColorBrush(black);
            Biglietti.Foreground = new SolidColorBrush(black);
            CartePrepagate.Foreground = new SolidColorBrush(black);
            Confezioni.Foreground = new SolidColorBrush(black);
            Varie.Foreground = new SolidColorBrush(black);
            VarieMM.Foreground = new SolidColorBrush(black);
        }

        /// <summary>
        /// Opens the quote panel for the clicked product and locks the list, group bar and
        /// assistant until bordPreventivo_OnClose.
        /// </summary>
        private void imgEuro_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            App.h5Main.LockMain(new FrameworkElement[] { lbProductInfoList, gruppiID, bordAssistente }, true);
            gridPreventivo.Visibility = Visibility.Visible;
            ProductInfo info = (ProductInfo)((FrameworkElement)sender).DataContext;
            txtprev.Text = info.ItemInfo.Titolo;
            bordPreventivo.Show((ProductInfo)((FrameworkElement)sender).DataContext);
        }
        /// <summary>
        /// Opens the quote panel for the ProductInfo stored in the TextBlock's Tag, without calling
        /// LockMain.
        /// </summary>
        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            gridPreventivo.Visibility = Visibility.Visible;
            bordPreventivo.Show((ProductInfo)((TextBlock)sender).Tag);
        }

        /// <summary>
        /// The URL is the LinkWeb value stored in the Tag by CreateProductInfoList.
        /// </summary>
        private void tbLinkWeb_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var url = ((TextBlock)sender).Tag.ToString();
            TServices.OpenBrowser(false, url);
        }

        /// <summary>
        /// One step of the banner cycle. It fades the current element out, then takes the head of
        /// lsGrid, moves it to the tail and fades it in.
        /// </summary>
        void AnimaInteraction()
        {
            DoubleAnimation opanimate = new DoubleAnimation();
            // On the first step the current element is the head of lsGrid.
            if (tmBanner.Tag == null)
                tmBanner.Tag = lsGrid[0];
            opanimate.Duration = new TimeSpan(0, 0, 0, 0, 600);
            opanimate.From = ((FrameworkElement)tmBanner.Tag).Opacity;
            // The target is the opposite opacity: 1 goes to 0, 0 goes to 1, 0.3 goes to 0.7.
            opanimate.To = Math.Abs(((FrameworkElement)tmBanner.Tag).Opacity - 1L);
            // A fade-in happens only when the current opacity is exactly 0. Its completion
            // restarts the timer; a fade-out's completion starts the fade-in right away.
            if (opanimate.To == 1)
            {
                opanimate.Completed += opanimate_Completed;
                // Rotation: with [A, B], A becomes the target and the list becomes [B, A]. With
                // one entry the same element is used each time.
                tmBanner.Tag = lsGrid[0];
                lsGrid.RemoveAt(0);
                lsGrid.Add((FrameworkElement)tmBanner.Tag);
            }
            else
                opanimate.Completed += opanimate2_Completed;

            ((FrameworkElement)tmBanner.Tag).BeginAnimation(Grid.OpacityProperty, opanimate);

        }

        /// <summary>
        /// The cycle continues only while the page is visible, so it stops once the page is left.
        /// </summary>
        void opanimate_Completed(object sender, EventArgs e)
        {
            if (this.IsVisible)
                tmBanner.Start();
        }
        void opanimate2_Completed(object sender, EventArgs e)
        {
            if (this.IsVisible)
                AnimaInteraction();
        }


        #endregion

        /// <summary>
        /// Hides the single-product overlay without adding anything.
        /// </summary>
        private void imgClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            gridLoCreamoNoiSingle.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Hides the overlay, sets App.StartComposer from the button's Tag, then adds the overlay's
        /// stored product to the cart with tipoComposer.
        /// </summary>
        private void BSelComposer_Click(object sender, RoutedEventArgs e)
        {
            gridLoCreamoNoiSingle.Visibility = Visibility.Collapsed;
            var prodottoSelez = (ProductInfo)gridLoCreamoNoiSingle.Tag;
            App.StartComposer = ((FrameworkElement)sender).Tag.ToString();
            App.storeViewModel.AggiungiCarrello(prodottoSelez, tipoComposer);
        }

        /// <summary>
        /// Opens a fixed relative page through TServices.OpenBrowser.
        /// </summary>
        private void ScopriCreatoPerTe_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            TServices.OpenBrowser(false, "software/silver/creatoperte.aspx?link=1_11");
        }

        /// <summary>
        /// Loads the photo-book store into the page's view model before building the design page,
        /// and navigates only when StoreDesign reports DesignOk.
        /// </summary>
        private void DesignTele_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            ((StoreViewModel)this.DataContext).LoadStoreFotolibri();
            StoreDesign sd = new StoreDesign(StoreFrame, DesignTele.Tag.ToString());
            if (sd.DesignOk)
                StoreFrame.Navigate(sd);
        }

        /// <summary>
        /// Accepts the suggested format. A null Tag means the format was not found in AllFormati,
        /// so a message is shown instead.
        /// </summary>
        private void scecli_nuovosuperior(object sender, RoutedEventArgs e)
        {
            hiddenSuggerimento(gridScegliNuovoSuperior);
            if (gridScegliNuovoSuperior.Tag == null)
            {
                System.Windows.MessageBox.Show("Prodotto non più disonibile");
                return;
            }
            // The suggested product goes through the full choice flow, which also checks its own
            // suggested id.
            ProdottoScelto(false, (ProductInfo)gridScegliNuovoSuperior.Tag);

        }

        /// <summary>
        /// Declining resumes the first choice with the suggestion check skipped. It always proceeds
        /// as a choose click, even if it began as an info click.
        /// </summary>
        private void no_nuovosuperior(object sender, RoutedEventArgs e)
        {
            hiddenSuggerimento(gridScegliNuovoSuperior);
            ProdottoScelto(false, App.storeViewModel.SelectedProduct, true);
        }

        /// <summary>
        /// The event's OriginalSource is expected to be the GruppoCategoriaElement that was
        /// selected.
        /// </summary>
        private void groupelement_OnSeletedEvent(object sender, RoutedEventArgs e)
        {
            var v = (GruppoCategoriaElement)e.OriginalSource;
            ShowProdotti(v);

        }
        /// <summary>
        /// A null group does nothing, and "GadgetRichiesti" goes back a page; any other group
        /// refilters the shared view model.
        /// </summary>
        void ShowProdotti(GruppoCategoriaElement gr)
        {
            if (gr == null) return;
            if (gr.TagIdentificativo == "GadgetRichiesti")
            {
                StoreFrame.GoBack();
                return;
            }
            // Splits the identifier on '|' and appends TagExtra when it differs. "A" with "B"
            // filters by A and B; "A|B" with "C" also gives A and B.
            List<string> tags = new List<string>(gr.TagIdentificativo.Split('|'));
            if (gr.TagIdentificativo != gr.TagExtra)
                tags.Add(gr.TagExtra);
            if (tags.Count == 1)
                App.storeViewModel.FiltraFormatiTag(tags[0], "", App.storeViewModel.VisualizzazioneStore);
            else
                App.storeViewModel.FiltraFormatiTag(tags[0], tags[1], App.storeViewModel.VisualizzazioneStore);
        }


        /// <summary>
        /// Unsubscribing keeps App.storeViewModel from holding and calling this page after it
        /// leaves the frame.
        /// </summary>
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            App.storeViewModel.VisualizzazioneStoreChanged -= storeViewModel_VisualizzazioneStoreChanged;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Remove then add leaves one subscription whether or not the constructor's is still
            // attached. The same is done for Unloaded.
            App.storeViewModel.VisualizzazioneStoreChanged -= storeViewModel_VisualizzazioneStoreChanged;
            App.storeViewModel.VisualizzazioneStoreChanged += storeViewModel_VisualizzazioneStoreChanged;
            this.Unloaded -= Page_Unloaded;
            this.Unloaded += Page_Unloaded;
            string s = LblIntestazione.Content.ToString();
            // Looks up the group by the header text and applies its tags, replacing the filter set
            // in the constructor.
            GruppoCategoriaElement gr = App.storeViewModel.GruppiIdentificativi.SelectFirst(LblIntestazione.Content.ToString(), true);
            ShowProdotti(gr);
        }

        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            selectitem(sender);
        }

        /// <summary>
        /// The sender is the wizard's view model. Its format id is set from the product chosen in
        /// ProdottoScelto before its file is imported.
        /// </summary>
        private void wizardfiaba_CreaFiabiaClick(object sender, RoutedEventArgs e)
        {
            hiddenSuggerimento(gridWizardFiaba);
            App.WizardFiabaViewModel = (wizardfiaba.WizardFiabaViewModel)sender;
            App.h5Main.ShowLibriSalvati(false, false, false);
            App.WizardFiabaViewModel.IDFormato = App.storeViewModel.SelectedProduct.ItemInfo.IDFormato;
            App.h5Main.ImportaLibro(App.WizardFiabaViewModel.File);
        }

        private void wizardfiaba_CloseFiabiaClick(object sender, RoutedEventArgs e)
        {
            hiddenSuggerimento(gridWizardFiaba);
        }


        /// <summary>
        /// Clicks that come from a carrellobutton inside the border don't also select the product.
        /// </summary>
        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!(e.Source is carrellobutton))
                selectitem(sender);
        }
        
    }
}
