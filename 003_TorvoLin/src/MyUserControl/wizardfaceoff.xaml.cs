/*
 * Edits a FaceOff object in a full-grid overlay that shows a front and a back canvas sized from
 * the model's surface in centimetres at 96 DPI. OpenWizardFaceoff builds and sizes the control,
 * adds it to the container and loads fonts, then InitFaceOff fills the inputs and composes the
 * front canvas. There are two modes chosen by IdFormato: 0 or 8721 gives the custom layout
 * (background, photo placeholder and photo, logo, dedication graphic with two text lines), and any
 * other value gives the classic layout, where only initials are drawn over a fixed background. The
 * handlers write into Faceoff as the user edits, and FaceoffBK keeps the values from opening time
 * for cancelling. Applying serializes the front canvas into Faceoff.XAML, raises ApplicaModifiche
 * and removes the control from its container.
 */
using CommonData;
using FolderBrowser;
using GarbeRel;
using TorvoLin.GraficheElement;
using CalroBex.LibriElement;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using _xy = System.Windows.Point;

namespace TorvoLin.MyUserControl
{
    /// <summary>
    /// Logica di interazione per wizardfaceoff.xaml
    /// </summary>
    public partial class wizardfaceoff : UserControl
    {
        /// <summary>
        /// Raised by Applica_Click after Faceoff holds the new XAML and size, and before the
        /// control leaves its container.
        /// </summary>
        public event EventHandler ApplicaModifiche;
        /// <summary>
        /// Raised by Annulla_Click after Faceoff's fields are restored from FaceoffBK and the
        /// control has been removed from its container.
        /// </summary>
        public event EventHandler AnnullaModifiche;
        /// <summary>
        /// Holds the last layout code passed to ZoomEffect ("F+", "FIN", "F-", "R+" or any other
        /// string).
        /// </summary>
        public string ZoomedValue { get; set; }
        /// <summary>
        /// Grid the wizard is laid over; the wizard removes itself from this grid on apply and on
        /// cancel.
        /// </summary>
        Grid Container;
        /// <summary>
        /// The object being edited. Handlers change it in place as the user types and selects, so
        /// the caller sees these edits even before apply.
        /// </summary>
        CalroBex.LibriElement.FaceOff Faceoff;
        /// <summary>
        /// Clone made when the wizard opens, before any edit; Annulla_Click copies its fields back
        /// into Faceoff.
        /// </summary>
        CalroBex.LibriElement.FaceOff FaceoffBK;
        /// <summary>
        /// Background graphic currently chosen. AggiornaSfondo draws this field, not the list's
        /// SelectedItem, so it must be set before a redraw is triggered.
        /// </summary>
        GraficaWithImage grafica = null;
        /// <summary>
        /// Dedication graphic placed under the text lines; AggiornaDedica reads it, so it must be
        /// non-null before setText runs.
        /// </summary>
        GraficaWithImage dedica = null;
        /// <summary>
        /// Fonts for the text lines. Faceoff.IdFont is an index into this list, so the order in
        /// which fonts are added decides which font an id means.
        /// </summary>
        ObservableCollection<FontFamily> fonts = new ObservableCollection<FontFamily>();
        /// <summary>
        /// Adds elements to its CVSParent, which is set to the front canvas. Elements meant for the
        /// back canvas are moved there by hand after they are created.
        /// </summary>
        ElementManager PManager = new ElementManager(TipiComposizione.Faceoff);
        /// <summary>
        /// Centimetres become pixels as cm * 96 / 2.54; for example 10 cm gives about 377.95 px.
        /// </summary>
        double DPIBase = 96.0;
        /// <summary>
        /// left and bottom are the dedication margins set in InitFaceOff. spw holds the splitter
        /// distance saved by ZoomEffect, and 0 means no zoom is active; spw2 records the second
        /// splitter state.
        /// </summary>
        double left, bottom, spw = 0.0, spw2 = 0.0;
        /// <summary>
        /// Only builds the visual tree. Faceoff and Container stay null, so the wizard must be
        /// created through OpenWizardFaceoff.
        /// </summary>
        public wizardfaceoff()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Builds the wizard, sizes both canvases to the model surface, overlays it on Container,
        /// loads the font list and then runs InitFaceOff. importo is shown as the extra cost, and 0
        /// shows a fixed amount.
        /// </summary>
        public static wizardfaceoff OpenWizardFaceoff(Grid Container, FaceOff Faceoff, double importo)
        {
            wizardfaceoff wiz = new wizardfaceoff();
            wiz.Container = Container;
            // A zero amount shows the fixed text; any other amount is formatted with the "C2"
            // currency format of the current culture.
            wiz.txtCostoIniziali.Text = "* con un costo aggiuntivo di " + (importo == 0 ? "€ 3,00" : importo.ToString("C2"));
            wiz.Faceoff = Faceoff;
            // Taken before any field is touched, so cancelling goes back to the values the caller
            // passed in.
            wiz.FaceoffBK = CommonData.CloneManager.XamlClone<FaceOff>(Faceoff);
            // Set before any element is added, so every element PManager creates lands on the
            // front canvas.
            wiz.PManager.CVSParent = (Canvas)wiz.bFronte.Child;
            // A 20 cm wide model gives 20 * 96 / 2.54 ≈ 755.9 px, shared by Faceoff and both
            // borders.
            wiz.Faceoff.Width = wiz.bRetro.Width = wiz.bFronte.Width = Faceoff.Modello.SuperficieCM.Width * wiz.DPIBase / 2.54;
            wiz.Faceoff.Height = wiz.bRetro.Height = wiz.bFronte.Height = Faceoff.Modello.SuperficieCM.Height * wiz.DPIBase / 2.54;

            ElementManager PManager = wiz.PManager;
            ElementManager PManager2 = wiz.PManager;
            ElementManager PManager3 = wiz.PManager;

            // All three variables refer to the same manager, so its green, red and inner areas all
            // become the full surface rectangle starting at 0,0.
            PManager.AreaInnerVerde = PManager3.AreaInnerRossa = PManager2.AreaInner = new System.Windows.Rect(0, 0, wiz.Faceoff.Width, wiz.Faceoff.Height);

            ((Canvas)wiz.bFronte.Child).Measure(Utility.SizeSafe(Faceoff.Modello.SuperficieCM.Width * wiz.DPIBase / 2.54, Faceoff.Modello.SuperficieCM.Height * wiz.DPIBase / 2.54));
            ((Canvas)wiz.bFronte.Child).Arrange(new System.Windows.Rect(Utility.SizeSafe(Faceoff.Modello.SuperficieCM.Width * wiz.DPIBase / 2.54, Faceoff.Modello.SuperficieCM.Height * wiz.DPIBase / 2.54)));

            ((Canvas)wiz.bRetro.Child).Measure(Utility.SizeSafe(Faceoff.Modello.SuperficieCM.Width * wiz.DPIBase / 2.54, Faceoff.Modello.SuperficieCM.Height * wiz.DPIBase / 2.54));
            ((Canvas)wiz.bRetro.Child).Arrange(new System.Windows.Rect(Utility.SizeSafe(Faceoff.Modello.SuperficieCM.Width * wiz.DPIBase / 2.54, Faceoff.Modello.SuperficieCM.Height * wiz.DPIBase / 2.54)));
            // A z-index of 1500 and a span over every row and column make the overlay sit on top
            // of the container's other children and cover the whole grid.
            Panel.SetZIndex(wiz, 1500);
            Grid.SetRowSpan(wiz, Container.RowDefinitions.Count);
            Grid.SetColumnSpan(wiz, Container.ColumnDefinitions.Count);

            // Added to the visual tree before the layout pass below, because the Viewbox's
            // ActualWidth is only computed once it is in the tree.
            Container.Children.Add(wiz);

            ((Viewbox)wiz.bRetro.Parent).InvalidateArrange();
            ((Viewbox)wiz.bRetro.Parent).InvalidateMeasure();
            ((Viewbox)wiz.bRetro.Parent).UpdateLayout();
            // Dividing the canvas width by the Viewbox's displayed width undoes the Viewbox
            // scaling. For example, 756 / 378 gives 2, which is drawn at half scale, so the border
            // shows about 1 px wide.
            wiz.bRetro.BorderThickness = new Thickness(wiz.bRetro.Width / ((Viewbox)wiz.bRetro.Parent).ActualWidth);
            // The front border takes the same thickness because both borders have the same size.
            wiz.bFronte.BorderThickness = wiz.bRetro.BorderThickness;

            ListBox lb = wiz.LBgrafiche;
            ListBox lb2 = wiz.LBgrafiche2;
            // One GraficheModel is shared by both lists, so the code below reaches the same model
            // through either LBgrafiche or LBgrafiche2.
            lb2.DataContext = lb.DataContext = new ViewModel.GraficheModel();


            // Times New Roman is always index 0, which is the id that the reset paths assign, and
            // fonts embedded under ./resources/ follow.
            wiz.fonts.Clear();
            wiz.fonts.Add(new FontFamily("Times New Roman"));
            foreach (var fontType in Fonts.GetTypefaces(new Uri("pack://application:,,,/"), "./resources/"))
            {
                // Several typefaces can share one family, so a family already in the list is
                // skipped.
                if (!wiz.fonts.Contains(fontType.FontFamily))
                {
                    wiz.fonts.Add(fontType.FontFamily);
                }
            }

            // Runs last because it reads Container.ActualWidth and needs the canvases already laid
            // out.
            wiz.InitFaceOff(Container, Faceoff);
            return wiz;
        }

        /// <summary>
        /// Sets the splitter and inputs from Faceoff, then builds the canvas content for the
        /// current mode in one dispatcher block that disables the UI and shows a wait panel while
        /// it runs.
        /// </summary>
        private void InitFaceOff(Grid Container, FaceOff Faceoff)
        {
            // Dedication margins: 4 cm ≈ 151.18 px from the left and 5 cm ≈ 188.98 px from the
            // bottom.
            left = 4.0 * DPIBase / 2.54;
            bottom = 5.0 * DPIBase / 2.54;
            // A wide container gives the splitter 60% of its width after removing 100 px, so 1300
            // px gives (1300 - 100) * 0.6 = 720. Narrower containers get 565.
            if (Container.ActualWidth > 800)
            {
                double w = (Container.ActualWidth - 100.0) * 60.0 / 100.0;
                sp1.SplitterDistance = new SplitContainer.SplitterDistance(w);
            }
            else
                sp1.SplitterDistance = new SplitContainer.SplitterDistance(565);
            comboBox1.ItemsSource = fonts;
            // An id at or past the end of the font list falls back to 0, so the
            // fonts[Faceoff.IdFont] lookups below stay in range.
            if (Faceoff.IdFont >= fonts.Count) Faceoff.IdFont = 0;
            comboBox1.SelectedIndex = Faceoff.IdFont;
            textBox1.Text = Faceoff.Riga1;
            textBox2.Text = Faceoff.Riga2;

            cbSelTipoIniziali.SelectedIndex = Faceoff.IdColoreIniziale;
            txt1Nome.Text = Faceoff.Nome1;
            txt2Nome.Text = Faceoff.Nome2;

            txt1Iniziale.Text = Faceoff.Iniziali1;
            txt2Iniziale.Text = Faceoff.Iniziali2;

            // Invoke runs the block at Background priority and returns only when it has finished,
            // so pending higher-priority work such as layout runs first.
            Dispatcher.Invoke(new Action(() =>
            {
                brdMain.IsEnabled = false;
                bAttesa.Visibility = Visibility.Visible;
                bblocca.Visibility = Visibility.Visible;
                // The blocking panel and the disabled left column stay in place for classic mode;
                // only the custom branch below lifts them.
                gSx.IsEnabled = false;
                ((ViewModel.GraficheModel)LBgrafiche.DataContext).GetFaceOffGrafichePro();

                // 0 and 8721 both mean the custom layout and take backgrounds from
                // FaceOffGrafiche. Every other value takes the list from GetFaceOffClassicoNew. In
                // both cases an unknown IdGrafica falls back to the first entry.
                if (Faceoff.IdFormato == 0 || Faceoff.IdFormato == 8721)
                {
                    grafica = ((ViewModel.GraficheModel)LBgrafiche.DataContext).FaceOffGrafiche.Where(x => x.IDGrafica == Faceoff.IdGrafica).FirstOrDefault();
                    if (grafica == null) grafica = ((ViewModel.GraficheModel)LBgrafiche.DataContext).FaceOffGrafiche[0];
                }
                else
                {
                   List<GraficaWithImage> faceoffClassico= ((ViewModel.GraficheModel)LBgrafiche2.DataContext).GetFaceOffClassicoNew();
                    grafica = faceoffClassico.Where(x => x.IDGrafica == Faceoff.IdGrafica).FirstOrDefault();
                    if (grafica == null) grafica = faceoffClassico[0];
                }

                // Drawn before other elements are added; its very low z-index keeps it under
                // everything anyway.
                AggiornaSfondo();

                ((ViewModel.GraficheModel)LBgrafiche.DataContext).GetGraficheDediche();

                if (Faceoff.IdFormato == 0 || Faceoff.IdFormato == 8721)
                {
                    bblocca.Visibility = System.Windows.Visibility.Collapsed;
                    gSx.IsEnabled = true;
                    // The placeholder comes before the photo because LoadFotoFaceoff looks for it.
                    AddSegnaposto();
                    // The photo and the logo are reloaded only when their saved file still exists
                    // on disk.
                    if (!string.IsNullOrEmpty(Faceoff.PathFoto) && File.Exists(Faceoff.PathFoto.Trim())) LoadFotoFaceoff();
                    // IDPosLogo 0 checks rb2 and 1 checks rb1. rb1_Checked ignores these changes
                    // because the buttons aren't focused.
                    rb2.IsChecked = Faceoff.IDPosLogo == 0;
                    rb1.IsChecked = Faceoff.IDPosLogo == 1;
                    if (!string.IsNullOrEmpty(Faceoff.PathLogo) && File.Exists(Faceoff.PathLogo.Trim())) LoadLogo();
                    dedica = ((ViewModel.GraficheModel)LBgrafiche.DataContext).GraficheDediche.Where(x => x.IDGrafica == Faceoff.IdGraficaDedica).FirstOrDefault();
                    // An unknown dedication id falls back to the first one in the shared model.
                    if (dedica == null) dedica = ((ViewModel.GraficheModel)LBgrafiche2.DataContext).GraficheDediche[0];
                    textBox1.FontFamily = fonts[Faceoff.IdFont];
                    textBox2.FontFamily = fonts[Faceoff.IdFont];
                    // setText also places the dedication graphic, so dedica and the text boxes'
                    // fonts must be set first.
                    setText();
                    // A stored 0 becomes 8721 once the custom layout has been built.
                    Faceoff.IdFormato = 8721;
                }
                else
                {
                    //modalità faceoff classico non mostro il carosello dei testi e dei loghi
                    ZoomEffect("FIN");
                    // In classic mode the initials panel is shown and the initials are drawn
                    // instead of the text lines.
                    gridFaceoffIniziali.Visibility = Visibility.Visible;
                    setIniziali();
                }
                // The wait panel is removed only after all elements have been added.
                bAttesa.Visibility = Visibility.Collapsed;
                brdMain.IsEnabled = true;
            }), DispatcherPriority.Background);
        }

        /// <summary>
        /// The IsLoaded check ignores selection changes made while the control is still starting
        /// up. After loading, every change rewrites IdFont and redraws the text.
        /// </summary>
        private void comboBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.IsLoaded)
            {
                Faceoff.IdFont = comboBox1.SelectedIndex;
                textBox1.FontFamily = fonts[Faceoff.IdFont];
                textBox2.FontFamily = fonts[Faceoff.IdFont];
                setText();
            }
        }

        /// <summary>
        /// Validates a custom faceoff, saves the photo crop, finalizes the elements, serializes the
        /// front canvas into Faceoff.XAML, raises ApplicaModifiche and removes the wizard.
        /// </summary>
        private void Applica_Click(object sender, RoutedEventArgs e)
        {
            #region Controlli per le informazioni prima di salvare gli elementi sulla pagina
            // A 0 format is stored as 8721, so the checks below treat it as a custom faceoff.
            if (Faceoff.IdFormato == 0) Faceoff.IdFormato = 8721;//assegno l'id di personalizzazione faceoff
            if (Faceoff.IdFormato == 8721)
            {
                // A missing photo only asks for confirmation; answering No cancels the apply.
                if (string.IsNullOrEmpty(Faceoff.PathFoto))
                {
                    if (MessageBox.Show("Attenzione! Non hai selezionato nessuna foto\nContinuo senza foto?", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) return;
                }
                // Apply is refused only when all three text lines and the photo path are empty.
                if (string.IsNullOrEmpty(Faceoff.Riga1) && string.IsNullOrEmpty(Faceoff.Riga2) && string.IsNullOrEmpty(Faceoff.Riga3) && string.IsNullOrEmpty(Faceoff.PathFoto))
                {
                    MessageBox.Show("Attenzione! Non hai personalizzato il tuo faceoff?", "Errore", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    Mouse.OverrideCursor = null;
                    return;
                }
            }
            #endregion

                Mouse.OverrideCursor = Cursors.Wait;

                // The photo's shown rectangle and real size are stored as six semicolon-separated
                // numbers (x;y;shown width;shown height;real width;real height), and
                // LoadFotoFaceoff passes that string back when the photo is reloaded.
                ZentazoElement hi = (ZentazoElement)getElement(2);
                if (hi != null)
                {
                    Faceoff.RectAreaFoto = hi.XPxShow.ToString() + ";" + hi.YPxShow.ToString() + ";" + hi.WidthPxShow.ToString() + ";" + hi.HeightPxShow.ToString() + ";" + hi.WidthPxSReali.ToString() + ";" + hi.HeightPxReali.ToString();
                }

                // Begin and End are called as a pair on the front canvas, together with the photo
                // list bound to Fotos.
                PManager.BeginFinalizeElements((Canvas)bFronte.Child, "FaceOffPro", ((ViewModel.FotosVM)Fotos.DataContext).Fotos);
                PManager.EndFinalizeElements();

                // Only the front canvas is serialized; the back canvas is used only for preview.
                // The first replace renames every occurrence of "fx_RegolazioneColore". The second
                // drops a colour-adjustment effect with neutral values, but only where the markup
                // matches that exact text.
                string xaml = System.Windows.Markup.XamlWriter.Save((Canvas)bFronte.Child);
                xaml = xaml.Replace("fx_RegolazioneColore", "Nulla");
                xaml = xaml.Replace("<Grid.Effect><sel:RegolazioneColore Brightness=\"0\" Contrast=\"1\" Temperature=\"0\" Saturation=\"1\" /></Grid.Effect>", "");

                Faceoff.XAML = xaml;
                Faceoff.DesMese = "Faceoff Pro";
                // The size is recomputed from the model in centimetres and then passed through
                // DimSafe before it is stored.
                Faceoff.Width = Faceoff.Modello.SuperficieCM.Width * DPIBase / 2.54;
                Faceoff.Height = Faceoff.Modello.SuperficieCM.Height * DPIBase / 2.54;
                Faceoff.FaceoffStyle = FaceOff.StyleType.JalreTix;
                Faceoff.Width = Utility.DimSafe(Faceoff.Width);
                Faceoff.Height = Utility.DimSafe(Faceoff.Height);
                // The event fires while the wizard is still in the container, and the removal
                // follows.
                if (ApplicaModifiche != null) ApplicaModifiche(this, new EventArgs());

                Container.Children.Remove(this);
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// After the user confirms, copies the listed fields back from FaceoffBK, removes the
        /// wizard and raises AnnullaModifiche. Faceoff.XAML is left as it was, because only apply
        /// writes it.
        /// </summary>
        private void Annulla_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Annullo tutte le modifiche che hai fatto", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) return;

            Faceoff.IDPosLogo = FaceoffBK.IDPosLogo;
            Faceoff.IdFont = FaceoffBK.IdFont;
            Faceoff.IdGrafica = FaceoffBK.IdGrafica;
            Faceoff.IdFormato = FaceoffBK.IdFormato;
            Faceoff.IdGraficaDedica = FaceoffBK.IdGraficaDedica;
            Faceoff.PathFoto = FaceoffBK.PathFoto;
            Faceoff.PathLogo = FaceoffBK.PathLogo;
            Faceoff.RectAreaFoto = FaceoffBK.RectAreaFoto;
            Faceoff.KeyLogo = FaceoffBK.KeyLogo;
            Faceoff.KeyFoto = FaceoffBK.KeyFoto;
            Faceoff.Riga1 = FaceoffBK.Riga1;
            Faceoff.Riga2 = FaceoffBK.Riga2;
            Faceoff.Nome1 = FaceoffBK.Nome1;
            Faceoff.Nome2 = FaceoffBK.Nome2;
            Faceoff.Iniziali1 = FaceoffBK.Iniziali1;
            Faceoff.Iniziali2 = FaceoffBK.Iniziali2;


            Faceoff.IdColoreIniziale = FaceoffBK.IdColoreIniziale;

            Container.Children.Remove(this);

            if (AnnullaModifiche != null) AnnullaModifiche(this, new EventArgs());
        }

        #region Grafiche Sfondo
        /// <summary>
        /// Clicking a graphic's border sets grafica. If that graphic is already selected, the
        /// selection is cleared and set again so that SelectionChanged fires and AggiornaSfondo
        /// redraws it.
        /// </summary>
        private void Grafica_Click(object sender, MouseButtonEventArgs e)
        {
            if (((Border)sender).DataContext is GraficaWithImage)
            {
                grafica = (GraficaWithImage)((Border)sender).DataContext;
                if (LBgrafiche.SelectedItem == grafica)
                {
                    LBgrafiche.SelectedItem = null;
                    LBgrafiche.SelectedItem = grafica;
                }
            }
        }
        /// <summary>
        /// Adds an empty text element through AddText; the xaml argument is not read.
        /// </summary>
        private void InitFaceoff(string xaml)
        {
            AddText();
        }
        /// <summary>
        /// Makes sure the manager targets the front canvas, then adds an empty text element at 0,0
        /// and returns it.
        /// </summary>
        private ZentazoElement AddText()
        {
            if (PManager.CVSParent == null)
                PManager.CVSParent = (Canvas)bFronte.Child;

            return PManager.AggiungiElemento("", new _xy(0, 0), ZentazoElementType.Text);
        }
        /// <summary>
        /// Returns the first matching child of the front canvas, or null. Type 0 finds a text
        /// element, 1 an image with a non-zero IdClipArt (the dedication graphic), 2 an image
        /// flagged IsFotoFaceOff (the photo), and -1 the placeholder.
        /// </summary>
        private object getElement(int type)
        {
            foreach (UIElement el in ((Canvas)bFronte.Child).Children)
            {
                if (el is ZentazoElement)
                {
                    if (type == 0)
                    {
                        if (((ZentazoElement)el).TypeElement != ZentazoElementType.Text) continue;
                        return (ZentazoElement)el;
                    }
                    else if (type == 1)
                    {
                        if (((ZentazoElement)el).TypeElement != ZentazoElementType.Image || ((ZentazoElement)el).IdClipArt == 0) continue;
                        return (ZentazoElement)el;
                    }
                    else if (type == 2)
                    {
                        if (((ZentazoElement)el).TypeElement != ZentazoElementType.Image || !((ZentazoElement)el).IsFotoFaceOff) continue;
                        return (ZentazoElement)el;
                    }
                }
                else if (el is ZentazoSegnaPosto && type == -1)
                {
                    return (ZentazoSegnaPosto)el;
                }
            }
            return null;
        }
        /// <summary>
        /// Shows the hint labels for empty boxes, finds or creates the text element, lets
        /// AggiornaDedica size and place it over the dedication graphic, then fills it with Riga1
        /// and Riga2 as two centred 26 pt paragraphs.
        /// </summary>
        private void setText()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            // A hint label is shown only while its text box is empty.
            if (textBox1.Text != "")
                txt1.Visibility = System.Windows.Visibility.Collapsed;
            else
                txt1.Visibility = System.Windows.Visibility.Visible;
            if (textBox2.Text != "")
                txt2.Visibility = System.Windows.Visibility.Collapsed;
            else
                txt2.Visibility = System.Windows.Visibility.Visible;

            ZentazoElement HTxt;
            HTxt = (ZentazoElement)getElement(0);
            if (HTxt == null)
            {
                if (PManager.CVSParent == null)
                    PManager.CVSParent = (Canvas)bFronte.Child;
                // A newly created text element hides its selector so it can't be picked as an
                // editable item.
                HTxt = PManager.AggiungiElemento("", new _xy(0, 0), ZentazoElementType.Text); HTxt.HideSelector();
            }

            // Runs before the text is set because it resizes, moves and rotates the text element
            // to fit the dedication graphic.
            AggiornaDedica(HTxt);
            FlowDocument fd = new FlowDocument();

            // Passing Riga1 through a StringBuilder turns a null line into an empty string.
            Paragraph paragraph = new Paragraph(new Run(new System.Text.StringBuilder(Faceoff.Riga1).ToString())) { FontFamily = fonts[Faceoff.IdFont], FontSize = 26.0, TextAlignment = System.Windows.TextAlignment.Center };
            fd.LineHeight = 1.0;
            fd.Blocks.Add(paragraph);
            paragraph = new Paragraph(new Run(Faceoff.Riga2)) { FontFamily = fonts[Faceoff.IdFont], FontSize = 26.0, TextAlignment = System.Windows.TextAlignment.Center };
            fd.Blocks.Add(paragraph);
            HTxt.SetText(fd);

            // A z-index of 200 puts the text above the dedication graphic (0) and the background
            // (Int32.MinValue / 2). Turning off hit testing lets clicks pass through it.
            Panel.SetZIndex(HTxt, 200);
            HTxt.IsHitTestVisible = false;
            Mouse.OverrideCursor = null;
        }
        /// <summary>
        /// Classic-mode drawing: finds or creates the text element, fixes it at 450x200 at
        /// 1820,1300, and writes "Iniziali1 Iniziali2" in 132 pt using the first font found under
        /// FontCopertine. The text is gold when IdColoreIniziale is 0 and silver otherwise.
        /// </summary>
        private void setIniziali()
        {
            if (Faceoff == null) return;

            Mouse.OverrideCursor = Cursors.Wait;

            ObservableCollection<FontFamily> fontsCopertine = new ObservableCollection<FontFamily>();

            // The font list is rebuilt on every call, and index 0 has to exist for the paragraph
            // below.
            foreach (var fontType in Fonts.GetTypefaces(new Uri("pack://application:,,,/"), "./resources/FontCopertine/"))
            {
                if (!fontsCopertine.Contains(fontType.FontFamily))
                    fontsCopertine.Add(fontType.FontFamily);
            }


            ZentazoElement HTxt;
            HTxt = (ZentazoElement)getElement(0);
            if (HTxt == null)
            {
                if (PManager.CVSParent == null)
                    PManager.CVSParent = (Canvas)bFronte.Child;
                HTxt = PManager.AggiungiElemento("", new _xy(0, 0), ZentazoElementType.Text); HTxt.HideSelector();
            }

            HTxt.ResizeElemento(new Size(450, 200), new _xy(0, 0));
            Canvas.SetLeft(HTxt, 1820);
            Canvas.SetTop(HTxt, 1300);

            FlowDocument fd = new FlowDocument();

            Paragraph paragraph = new Paragraph(new Run(new System.Text.StringBuilder(Faceoff.Iniziali1 + " " + Faceoff.Iniziali2).ToString())) { FontFamily = fontsCopertine[0], FontSize = 132.0, TextAlignment = TextAlignment.Center, Foreground = Faceoff.IdColoreIniziale == 0 ? Brushes.Gold : Brushes.Silver };
            fd.LineHeight = 1.0;
            fd.Blocks.Add(paragraph);

            HTxt.SetText(fd);

            Panel.SetZIndex(HTxt, 200);
            HTxt.IsHitTestVisible = false;
            Mouse.OverrideCursor = null;
        }
        /// <summary>
        /// Finds or creates the dedication graphic on the front canvas, scales it to dedica.WidthCM
        /// with its aspect ratio kept, anchors it at the left margin above the bottom margin, then
        /// fits txt to it and records the dedication id.
        /// </summary>
        private ZentazoElement AggiornaDedica(ZentazoElement txt)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            ZentazoElement HFirma;

            HFirma = (ZentazoElement)getElement(1);
            if (HFirma == null)
            {
                // A new graphic is created from the thumbnail file of dedica and placed at left,
                // bottom before it is resized below.
                HFirma = PManager.AggiungiElementoClipArt(System.IO.Path.Combine(FileTypeInfo.GetDirectory(dedica.GraficaInfo.TipoFile, TipoFileDownload.Miniatura), dedica.GraficaInfo.NomeFile), new _xy(left, bottom), ZentazoElementType.Image, dedica.IDGrafica.ToString(), "");
            }
            else
            {
                // A NaN, infinite or zero content height would make the ratio below unusable, so
                // the graphic is rebuilt from its file.
                if (Double.IsNaN(HFirma.HeightContent) || Double.IsInfinity(HFirma.HeightContent) || HFirma.HeightContent == 0)
                {
                    ((Canvas)bFronte.Child).Children.Remove(HFirma);
                    HFirma = PManager.AggiungiElementoClipArt(System.IO.Path.Combine(FileTypeInfo.GetDirectory(dedica.GraficaInfo.TipoFile, TipoFileDownload.Miniatura), dedica.GraficaInfo.NomeFile), new _xy(left, bottom), ZentazoElementType.Image, dedica.IDGrafica.ToString(), "");
                }
                // A graphic that is reused keeps its position, but its id and source are switched
                // to the current dedica.
                HFirma.IdClipArt = dedica.IDGrafica;
                HFirma.PathSource = System.IO.Path.Combine(FileTypeInfo.GetDirectory(dedica.GraficaInfo.TipoFile, TipoFileDownload.Miniatura), dedica.GraficaInfo.NomeFile);
            }

            ((Canvas)bFronte.Child).InvalidateArrange();
            ((Canvas)bFronte.Child).InvalidateMeasure();
            ((Canvas)bFronte.Child).UpdateLayout();

            // Example: content of 400x200 gives a ratio of 2. A WidthCM of 10 gives roww ≈ 377.95
            // and rowh ≈ 188.98. With Faceoff.Height 1000 and bottom ≈ 188.98, Top = 1000 -
            // (188.98 + 188.98) ≈ 622.05.
            double ratio = HFirma.WidthContent / HFirma.HeightContent;
            double roww = dedica.WidthCM * this.DPIBase / 2.54;
            double rowh = (roww) / ratio;
            double Top = Faceoff.Height;
            Top -= rowh + bottom;

            HFirma.WidthContent = roww;
            HFirma.HeightContent = rowh;
            HFirma.Position = new _xy(left, Top);
            // After resizing, the graphic is marked not dirty and made click-through, and a
            // z-index of 0 keeps it under the text.
            HFirma.DirtySource(false);
            HFirma.IsHitTestVisible = false;
            Panel.SetZIndex(HFirma, 0);

            if (!string.IsNullOrEmpty(dedica.TextLayout))
            {
                string[] layout = dedica.TextLayout.Split(';');
                // The layout is applied only when the product of the two sizes is above zero.
                if ((HFirma.WidthContent * HFirma.HeightContent) > 0)
                {
                    txt.ResizeElemento(new Size(HFirma.WidthContent + Convert.ToDouble(layout[2]), HFirma.HeightContent + Convert.ToDouble(layout[3])), new _xy(0, 0));
                    Canvas.SetLeft(txt, (HFirma.Position.X + Convert.ToDouble(layout[0])));
                    Canvas.SetTop(txt, (HFirma.Position.Y + Convert.ToDouble(layout[1])));
                    txt.Angle = Convert.ToDouble(layout[4]);
                }
            }
            else
            {
                // Without a layout, the text is inset by 16 px on each side (32 px narrower and
                // shorter) and starts 120 px below the graphic's top.
                txt.WidthContent = HFirma.WidthContent - 16 - 16;
                txt.HeightContent = HFirma.HeightContent - 16 - 16;
                txt.Position = new _xy(HFirma.Position.X + 16, HFirma.Position.Y + 120);
            }

            Faceoff.IdGraficaDedica = dedica.IDGrafica;
            Mouse.OverrideCursor = null;
            return HFirma;
        }
        /// <summary>
        /// Replaces the background graphic on both canvases with grafica's thumbnail. The front
        /// copy fills the Faceoff surface; the back canvas is first resized to its border less 8 px
        /// and its copy fills that. Finally IdGrafica is recorded.
        /// </summary>
        private void AggiornaSfondo()
        {
            // With no graphic chosen, the canvases are left untouched.
            if (grafica == null) return;
            Mouse.OverrideCursor = Cursors.Wait;

            // Matches are collected first and removed afterwards, because the Children collection
            // can't change while it is being enumerated.
            List<UIElement> listdelete = new List<UIElement>();
            foreach (UIElement el in ((Canvas)bFronte.Child).Children)
            {
                if (el is GraficaSfondo)
                {
                    listdelete.Add(el);
                }
            }
            foreach (UIElement el in listdelete)
            {
                ((Canvas)bFronte.Child).Children.Remove(el);
            }
            listdelete.Clear();
            foreach (UIElement el in ((Canvas)bRetro.Child).Children)
            {
                if (el is GraficaSfondo)
                {
                    listdelete.Add(el);
                }
            }
            foreach (UIElement el in listdelete)
            {
                ((Canvas)bRetro.Child).Children.Remove(el);
            }
            string file = System.IO.Path.Combine(FileTypeInfo.GetDirectory(grafica.GraficaInfo.TipoFile, TipoFileDownload.Miniatura), grafica.GraficaInfo.NomeFile);
            GraficaSfondo CVSsfondo = new GraficaSfondo(grafica.IDGrafica.ToString(), file);
            CVSsfondo.Layout = GraficheLayout.Pieno;
            CVSsfondo.Width = Faceoff.Width;
            CVSsfondo.Height = Faceoff.Height;
            CVSsfondo.Reflection = false;
            // A z-index of Int32.MinValue / 2 puts the background under every other element.
            Panel.SetZIndex(CVSsfondo, Int32.MinValue / 2);

            // Toggling visibility and forcing a layout pass runs the graphic's layout before it is
            // added to the canvas.
            CVSsfondo.Visibility = Visibility.Collapsed; CVSsfondo.Visibility = Visibility.Visible;
            CVSsfondo.InvalidateArrange();
            CVSsfondo.InvalidateMeasure();
            CVSsfondo.UpdateLayout();

            ((Canvas)bFronte.Child).Children.Add(CVSsfondo);

            ((Canvas)bRetro.Child).Width = bRetro.ActualWidth - 8;
            ((Canvas)bRetro.Child).Height = bRetro.ActualHeight - 8;


            // Clipping keeps the back preview inside its border.
            bRetro.ClipToBounds = true;
            bRetro.SnapsToDevicePixels = true;

            GraficaSfondo CVSsfondo2 = new GraficaSfondo(grafica.IDGrafica.ToString(), file);
            CVSsfondo2.Layout = GraficheLayout.Pieno;
            CVSsfondo2.Width = ((Canvas)bRetro.Child).Width;
            CVSsfondo2.Height = ((Canvas)bRetro.Child).Height;
            CVSsfondo2.Reflection = false;
            Panel.SetZIndex(CVSsfondo2, Int32.MinValue / 2);
            ((Canvas)bRetro.Child).Children.Add(CVSsfondo2);

            Faceoff.IdGrafica = grafica.IDGrafica;
            Mouse.OverrideCursor = null;
        }
        /// <summary>
        /// Moves to the next background and stops at the last. Setting SelectedItem redraws through
        /// LBgrafiche_SelectionChanged. If grafica isn't in the list, IndexOf returns -1, so p + 1
        /// = 0 selects the first entry.
        /// </summary>
        private void btnavanti_Click(object sender, RoutedEventArgs e)
        {
            if (grafica == null && ((ViewModel.GraficheModel)LBgrafiche.DataContext).FaceOffGrafiche.Count > 0)
                grafica = ((ViewModel.GraficheModel)LBgrafiche.DataContext).FaceOffGrafiche[0];
            if (grafica != null)
            {
                int p = ((ViewModel.GraficheModel)LBgrafiche.DataContext).FaceOffGrafiche.IndexOf(grafica);
                if ((p + 1) < ((ViewModel.GraficheModel)LBgrafiche.DataContext).FaceOffGrafiche.Count)
                {
                    grafica = ((ViewModel.GraficheModel)LBgrafiche.DataContext).FaceOffGrafiche[p + 1];
                    LBgrafiche.ScrollIntoView(grafica);
                }
                LBgrafiche.SelectedItem = grafica;
            }
        }
        /// <summary>
        /// Moves to the previous background and stays on the first. Setting SelectedItem redraws
        /// through LBgrafiche_SelectionChanged.
        /// </summary>
        private void btnindietro_Click(object sender, RoutedEventArgs e)
        {
            if (grafica == null && ((ViewModel.GraficheModel)LBgrafiche.DataContext).FaceOffGrafiche.Count > 0)
                grafica = ((ViewModel.GraficheModel)LBgrafiche.DataContext).FaceOffGrafiche[0];
            if (grafica != null)
            {
                int p = ((ViewModel.GraficheModel)LBgrafiche.DataContext).FaceOffGrafiche.IndexOf(grafica);
                if ((p - 1) >= 0)
                {
                    grafica = ((ViewModel.GraficheModel)LBgrafiche.DataContext).FaceOffGrafiche[p - 1];
                    LBgrafiche.ScrollIntoView(grafica);
                }
                LBgrafiche.SelectedItem = grafica;
            }
        }

        /// <summary>
        /// Redraws from the grafica field, which Grafica_Click and the arrow buttons set before the
        /// selection changes.
        /// </summary>
        private void LBgrafiche_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.IsLoaded) AggiornaSfondo();
        }

        /// <summary>
        /// Shared by both text boxes: the sender's name, compared without regard to case, decides
        /// which hint label to hide.
        /// </summary>
        private void txt1_GotFocus(object sender, RoutedEventArgs e)
        {
            if (((TextBox)sender).Name.ToLower() == textBox1.Name.ToLower()) txt1.Visibility = Visibility.Collapsed;
            if (((TextBox)sender).Name.ToLower() == textBox2.Name.ToLower()) txt2.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// A box left empty shows its hint again when it loses focus.
        /// </summary>
        private void textBox1_LostFocus(object sender, RoutedEventArgs e)
        {
            if (((TextBox)sender).Text.Length == 0)
            {
                if (((TextBox)sender).Name.ToLower() == textBox1.Name.ToLower()) txt1.Visibility = Visibility.Visible;
                if (((TextBox)sender).Name.ToLower() == textBox2.Name.ToLower()) txt2.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Works like btnavanti_Click but for dedications. LBgrafiche2_SelectionChanged then
        /// redraws the text and its graphic.
        /// </summary>
        private void btnavanti2_Click(object sender, RoutedEventArgs e)
        {
            if (dedica == null && ((ViewModel.GraficheModel)LBgrafiche2.DataContext).GraficheDediche.Count > 0)
                dedica = ((ViewModel.GraficheModel)LBgrafiche2.DataContext).GraficheDediche[0];
            if (dedica != null)
            {
                int p = ((ViewModel.GraficheModel)LBgrafiche2.DataContext).GraficheDediche.IndexOf(dedica);
                if ((p + 1) < ((ViewModel.GraficheModel)LBgrafiche2.DataContext).GraficheDediche.Count)
                {
                    dedica = ((ViewModel.GraficheModel)LBgrafiche2.DataContext).GraficheDediche[p + 1];
                    LBgrafiche2.ScrollIntoView(dedica);
                }
                LBgrafiche2.SelectedItem = dedica;
            }
        }

        /// <summary>
        /// Steps back through the dedications and stays on the first. The selection change triggers
        /// the redraw.
        /// </summary>
        private void btnindietro2_Click(object sender, RoutedEventArgs e)
        {
            if (dedica == null && ((ViewModel.GraficheModel)LBgrafiche2.DataContext).GraficheDediche.Count > 0)
                dedica = ((ViewModel.GraficheModel)LBgrafiche2.DataContext).GraficheDediche[0];
            if (dedica != null)
            {
                int p = ((ViewModel.GraficheModel)LBgrafiche2.DataContext).GraficheDediche.IndexOf(dedica);
                if ((p - 1) >= 0)
                {
                    dedica = ((ViewModel.GraficheModel)LBgrafiche2.DataContext).GraficheDediche[p - 1];
                    LBgrafiche2.ScrollIntoView(dedica);
                }
                LBgrafiche2.SelectedItem = dedica;
            }
        }
        #endregion
        #region Inserimento foto
        /// <summary>
        /// Lets the user pick exactly one picture from the PC to use as the logo. When a file is
        /// picked, the old logo elements are removed first, while PathLogo still names the old
        /// file. LoadLogo runs whether or not a file was picked.
        /// </summary>
        private void OpenAddFoto()
        {
            var fpp = EsploraFoto.FotoModelProperty.FotoModelPropertyFactory();
            fpp.NumFotoCount = 1;
            fpp.LockNumFotoCount = true;
            List<string> fotos = EsploraFoto.MainExploraFoto.SelezionaFotoFromPC(App.h5Main, fpp).ToList();
            if (fotos.Count > 0)
            {
                ResetLogo();
                Faceoff.PathLogo = fotos[0];
            }
            LoadLogo();
        }
        /// <summary>
        /// Removes from both canvases every element whose PathSource equals the current PathLogo,
        /// so it must run before PathLogo changes.
        /// </summary>
        private void ResetLogo()
        {
            if (Faceoff.PathLogo == "") return;

            Mouse.OverrideCursor = Cursors.Wait;

            List<ZentazoElement> listdelete = new List<ZentazoElement>();
            foreach (UIElement el in ((Canvas)bFronte.Child).Children)
            {
                if (el is ZentazoElement && ((ZentazoElement)el).PathSource == Faceoff.PathLogo)
                {
                    listdelete.Add((ZentazoElement)el);
                }
            }
            foreach (ZentazoElement el in listdelete)
            {
                ((Canvas)bFronte.Child).Children.Remove(el);
            }
            listdelete = new List<ZentazoElement>();
            foreach (UIElement el in ((Canvas)bRetro.Child).Children)
            {
                if (el is ZentazoElement && ((ZentazoElement)el).PathSource == Faceoff.PathLogo)
                {
                    listdelete.Add((ZentazoElement)el);
                }
            }
            foreach (ZentazoElement el in listdelete)
            {
                ((Canvas)bRetro.Child).Children.Remove(el);
            }


            Mouse.OverrideCursor = null;
        }
        /// <summary>
        /// Shows the logo preview and adds two logo elements that share a new GUID key: one stays
        /// on the front canvas, the other is moved to the back. Both are 2 cm (≈75.59 px) high,
        /// with the width taken from the image's aspect ratio.
        /// </summary>
        private void LoadLogo()
        {
            if (string.IsNullOrEmpty(Faceoff.PathLogo)) return;
            Mouse.OverrideCursor = Cursors.Wait;

            imgLogo.Source = ImageUtility.ImageManipulation.ImageFromString(Faceoff.PathLogo);
            string FLGuid = Guid.NewGuid().ToString();

            ZentazoElement hi = PManager.AggiungiElemento(Faceoff.PathLogo, new _xy(20, 20), ZentazoElementType.Image, FLGuid, false);
            Size si = ImageHelper.GetDimensions(Faceoff.PathLogo);
            double ratio = si.Width / si.Height;
            double rowh = 2 * DPIBase / 2.54;
            double roww = rowh * ratio;
            hi.WidthContent = roww;
            hi.HeightContent = rowh;
            // IDPosLogo 0 centres the logo in the right half and any other value in the left half,
            // two logo heights above the bottom. For example, with Width 1000 and roww 150, value
            // 0 gives x = 500 + (500 - 150) / 2 = 675.
            hi.Position = new _xy((Faceoff.IDPosLogo == 0 ? Faceoff.Width / 2 : 0) + (Faceoff.Width / 2 - (roww)) / 2, Faceoff.Height - rowh * 2);
            hi.LockElement = true;

            // PManager always adds to the front canvas, so this second copy is taken off its
            // parent and put on the back canvas.
            ZentazoElement hf = PManager.AggiungiElemento(Faceoff.PathLogo, new _xy(20, 20), ZentazoElementType.Image, FLGuid, false);
            hf.WidthContent = roww;
            hf.HeightContent = rowh;
            hf.Position = new _xy((Faceoff.IDPosLogo == 0 ? Faceoff.Width / 2 : 0) + (Faceoff.Width / 2 - (roww)) / 2, Faceoff.Height - rowh * 2);
            hf.LockElement = true;
            ((Canvas)hf.Parent).Children.Remove(hf);
            ((Canvas)bRetro.Child).Children.Add(hf);

            Mouse.OverrideCursor = null;
        }


        /// <summary>
        /// Takes the selected dedication and redraws, which rebuilds the dedication graphic and the
        /// text over it.
        /// </summary>
        private void LBgrafiche2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.IsLoaded)
            {
                if (LBgrafiche2.SelectedItem is GraficaWithImage) dedica = (GraficaWithImage)LBgrafiche2.SelectedItem;
                setText();
            }
        }

        /// <summary>
        /// Only typing into a focused box writes Riga1 or Riga2 and redraws. Text set from code, as
        /// during init and reset, isn't written back.
        /// </summary>
        private void textBox1_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (((TextBox)sender).IsFocused)
            {
                if (((TextBox)sender).Name.ToLower() == textBox1.Name.ToLower()) Faceoff.Riga1 = ((TextBox)sender).Text;
                if (((TextBox)sender).Name.ToLower() == textBox2.Name.ToLower()) Faceoff.Riga2 = ((TextBox)sender).Text;
                setText();
            }
        }

        /// <summary>
        /// Opens the logo picker.
        /// </summary>
        private void TextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            OpenAddFoto();
        }

        /// <summary>
        /// Selecting a photo stores its path and key and deletes the current photo element.
        /// RectAreaFoto is cleared so the new photo doesn't inherit the previous crop.
        /// </summary>
        private void Fotos_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Fotos.SelectedItem is PhotoBrowser)
            {
                Faceoff.PathFoto = ((PhotoBrowser)Fotos.SelectedItem).FullPath;
                Faceoff.KeyFoto = ((PhotoBrowser)Fotos.SelectedItem).KeyFile;

                ZentazoElement hi = (ZentazoElement)getElement(2);
                if (hi != null) hi.EliminaElement();
                Faceoff.RectAreaFoto = "";
                LoadFotoFaceoff();
            }
        }

        /// <summary>
        /// Makes sure the placeholder exists, then adds the photo with the saved RectAreaFoto,
        /// which is either empty or the six-number string written by Applica_Click.
        /// </summary>
        private void LoadFotoFaceoff()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            //controlla prima se esiste il segnaposto
            ZentazoSegnaPosto segnposto = (ZentazoSegnaPosto)getElement(-1);
            if (segnposto == null) AddSegnaposto();

            PManager.AggiungiElementoFaceoff(Faceoff.PathFoto, new _xy(20, 20), ZentazoElementType.Image, Faceoff.KeyFoto, true, Faceoff.RectAreaFoto);
        }

        #endregion
        #region salvataggio faceoff
        /// <summary>
        /// Asks for confirmation before clearing the page.
        /// </summary>
        private void Cancella_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Vuoi pulire la pagina del faceoff ", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) return;
            PulisciFaceoff();
        }

        /// <summary>
        /// Resets to an empty custom faceoff (format 8721): it clears the fields, inputs and both
        /// canvases, then re-adds the placeholder, selects the first background and dedication, and
        /// redraws.
        /// </summary>
        private void PulisciFaceoff()
        {
            gSx.IsEnabled = true;
            bblocca.Visibility = System.Windows.Visibility.Collapsed;
            Mouse.OverrideCursor = Cursors.Wait;

            gridFaceoffIniziali.Visibility = Visibility.Collapsed;
            // Undoes the "FIN" zoom that classic mode sets. It has no effect when no zoom is
            // active.
            ZoomEffect("F-");
            Faceoff.IdFont = 0;
            Faceoff.IdGrafica = 0;
            Faceoff.IdGraficaDedica = 0;
            Faceoff.IdFormato = 8721;
            Faceoff.PathFoto = "";
            Faceoff.PathLogo = "";
            Faceoff.RectAreaFoto = "";
            Faceoff.KeyLogo = "";
            Faceoff.KeyFoto = "";
            Faceoff.Riga1 = "";
            Faceoff.Riga2 = "";

            Faceoff.Nome1 = "";
            Faceoff.Nome2 = "";
            Faceoff.Iniziali1 = "";
            Faceoff.Iniziali2 = "";
            txt1Nome.Clear();
            txt2Nome.Clear();
            txt1Iniziale.Clear();
            txt2Iniziale.Clear();
            // When the index changes, CbSelTipoIniziali_SelectionChanged writes IdColoreIniziale
            // and draws initials; the canvas clear below removes them.
            cbSelTipoIniziali.SelectedIndex = 0;

            imgLogo.Source = null;
            textBox1.Text = "";
            textBox2.Text = "";
            txt1.Visibility = Visibility.Visible;
            txt2.Visibility = Visibility.Visible;
            // When the index changes, comboBox1_SelectionChanged sets IdFont to 0 and redraws; the
            // clear below discards that text too.
            comboBox1.SelectedIndex = 0;
            ((Canvas)bFronte.Child).Children.Clear();
            ((Canvas)bRetro.Child).Children.Clear();
            AddSegnaposto();

            // grafica is assigned before SelectedItem, so the selection handler redraws the new
            // background.
            LBgrafiche.SelectedItem = grafica = ((ViewModel.GraficheModel)LBgrafiche.DataContext).FaceOffGrafiche[0];

            // The dedication list is loaded on demand, because index 0 is read right after.
            if (((ViewModel.GraficheModel)LBgrafiche.DataContext).GraficheDediche.Count == 0) ((ViewModel.GraficheModel)LBgrafiche.DataContext).GetGraficheDediche();
            LBgrafiche2.SelectedItem = dedica = ((ViewModel.GraficheModel)LBgrafiche.DataContext).GraficheDediche[0];

            // Called directly, because SelectionChanged doesn't fire when the first background was
            // already selected.
            AggiornaSfondo();
            setText();

            Mouse.OverrideCursor = null;
        }
        /// <summary>
        /// Adds the photo placeholder, 13x17 cm by default or 17x13 cm when half the width is at
        /// least the height, centred in the right half. Example: Width 1600 and Height 700 give
        /// 642.52x491.34 at x = 800 + (800 - 642.52) / 2 ≈ 878.74 and y = (700 - 491.34) / 2 ≈
        /// 104.33.
        /// </summary>
        private void AddSegnaposto()
        {
            double sp1p = 13 * DPIBase / 2.54;
            double sp2p = 17 * DPIBase / 2.54;
            if (Faceoff.Width / 2 >= Faceoff.Height)
            {
                sp1p = 17 * DPIBase / 2.54;
                sp2p = 13 * DPIBase / 2.54;
            }
            ZentazoSegnaPosto hs = PManager.AggiungiSegnaposto(new System.Windows.Point((Faceoff.Width / 2) + ((Faceoff.Width / 2) - (sp1p)) / 2, (Faceoff.Height - sp2p) / 2), Utility.SizeSafe(sp1p, sp2p));
            // The placeholder gets an effect name with a null effect.
            GarbeRel.InfoTopEffect iefocus = new GarbeRel.InfoTopEffect(); iefocus.Effect = null; iefocus.DisplayName = "ombra + bordino";
            hs.NomeEffect = iefocus.DisplayName;
            hs.MediaEffect = iefocus.Effect;
        }
        #endregion
        #region proprietà colonna di sinistra mostra/nascondi
        /// <summary>
        /// The sender's Tag string is passed as the zoom code.
        /// </summary>
        private void Zoom_Click(object sender, RoutedEventArgs e)
        {
            ZoomEffect(((FrameworkElement)sender).Tag.ToString());
        }
        /// <summary>
        /// Switches the split layout. "F+" collapses the left column to 1 px and gives the front
        /// all the height. "FIN" sets the left column to 380 px. "R+" collapses both splitters to
        /// show the back. "F-" and any other code restore the saved width and split the height in
        /// half. A zoom code runs only while spw is 0 and a restore only while it isn't, so
        /// repeated calls do nothing.
        /// </summary>
        public void ZoomEffect(string value)
        {
            ZoomedValue = value;
           
            if (ZoomedValue == "F+")
            {
                if (spw == 0)
                {
                    z1.Visibility = Visibility.Collapsed;
                    z2.Visibility = Visibility.Visible;
                    this.gComandi.Visibility = Visibility.Hidden;
                    // Saves the current width so that a later restore can put it back; a non-zero
                    // spw also marks that a zoom is active.
                    spw = sp1.SplitterDistance.Value;
                    sp1.SplitterDistance = new SplitContainer.SplitterDistance(1);
                    spw2 = -1;
                    sp2.SplitterDistance = new SplitContainer.SplitterDistance(sp1.ActualHeight);
                }
            }
            else if (ZoomedValue == "FIN")
            {
                if (spw == 0)
                {
                    z1.Visibility = Visibility.Collapsed;
                    z2.Visibility = Visibility.Collapsed;
                    spw = sp1.SplitterDistance.Value;
                    sp1.SplitterDistance = new SplitContainer.SplitterDistance(380);
                    // spw2 is only recorded; every restore sets sp2 to half the height.
                    spw2 = -1;
                    sp2.SplitterDistance = new SplitContainer.SplitterDistance(sp1.ActualHeight);
                }
            }
            else if (ZoomedValue == "F-")
            {
                if (spw != 0)
                {
                    this.gComandi.Visibility = Visibility.Visible;
                    z1.Visibility = Visibility.Visible;
                    z2.Visibility = Visibility.Collapsed;
                    sp1.SplitterDistance = new SplitContainer.SplitterDistance(spw);
                    spw = 0;
                    sp2.SplitterDistance = new SplitContainer.SplitterDistance(sp1.ActualHeight / 2.0);
                    spw2 = 0;
                }
            }
            else if (ZoomedValue == "R+")
            {
                if (spw == 0)
                {
                    this.gComandi.Visibility = Visibility.Hidden;
                    z3.Visibility = Visibility.Collapsed;
                    z4.Visibility = Visibility.Visible ;
                    spw = sp1.SplitterDistance.Value;
                    sp1.SplitterDistance = new SplitContainer.SplitterDistance(1);
                    // Only "R+" saves sp2's real distance.
                    spw2 = sp2.SplitterDistance.Value;
                    sp2.SplitterDistance = new SplitContainer.SplitterDistance(1);
                }
            }
            else
            {
                // Every code other than the four named ones restores like "F-" but swaps z3 and z4
                // instead of z1 and z2.
                if (spw != 0)
                {
                    this.gComandi.Visibility = Visibility.Visible;
                    z3.Visibility = Visibility.Visible;
                    z4.Visibility = Visibility.Collapsed;
                    sp1.SplitterDistance = new SplitContainer.SplitterDistance(spw);
                    spw = 0;
                    sp2.SplitterDistance = new SplitContainer.SplitterDistance(sp1.ActualHeight / 2.0);
                    spw2 = 0;
                }
            }
        }

        /// <summary>
        /// Responds only to a focused button after loading, which rules out the changes InitFaceOff
        /// makes. rb2 checked means position 0, otherwise 1, and the logo is removed and redrawn at
        /// the new side.
        /// </summary>
        private void rb1_Checked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded && ((RadioButton)sender).IsFocused)
            {
                if (rb2.IsChecked.Value) Faceoff.IDPosLogo = 0; else Faceoff.IDPosLogo = 1;
                ResetLogo();
                LoadLogo();
            }
        }

        /// <summary>
        /// After confirmation, clears the custom content and both canvases and switches to the
        /// first classic background with format 6034. It then applies the "FIN" layout and shows
        /// the initials panel while the left column stays blocked.
        /// </summary>
        private void ClassicoAvorio_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Attenzione! Passando in modalità Faceoff classico avorio perderai tutte le modifiche fatte finora\nContinuo?", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) return;

            bblocca.Visibility = System.Windows.Visibility.Visible;
            gSx.IsEnabled = false;

            Faceoff.IdFont = 0;
            Faceoff.IdGrafica = 0;
            Faceoff.IdGraficaDedica = 0;
            Faceoff.PathFoto = "";
            Faceoff.PathLogo = "";
            Faceoff.RectAreaFoto = "";
            Faceoff.KeyLogo = "";
            Faceoff.KeyFoto = "";
            Faceoff.Riga1 = "";
            Faceoff.Riga2 = "";

            imgLogo.Source = null;
            textBox1.Text = "";
            textBox2.Text = "";

            Faceoff.Nome1 = "";
            Faceoff.Nome2 = "";
            Faceoff.Iniziali1 = "";
            Faceoff.Iniziali2 = "";
            txt1Nome.Clear();
            txt2Nome.Clear();
            txt1Iniziale.Clear();
            txt2Iniziale.Clear();
            cbSelTipoIniziali.SelectedIndex = 0;

            txt1.Visibility = Visibility.Visible;
            txt2.Visibility = Visibility.Visible;
            comboBox1.SelectedIndex = 0;
            ((Canvas)bFronte.Child).Children.Clear();
            ((Canvas)bRetro.Child).Children.Clear();

            List<GraficaWithImage> faceoffClassico= ((ViewModel.GraficheModel)LBgrafiche2.DataContext).GetFaceOffClassicoNew();
            grafica = faceoffClassico[0];

            AggiornaSfondo();

            // Set after AggiornaSfondo. The value is any format other than 0 or 8721, so
            // InitFaceOff takes the classic branch when the wizard reopens.
            Faceoff.IdFormato = 6034;//modalità faceoff classico avorio

            ZoomEffect("FIN");
            gridFaceoffIniziali.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Same as ClassicoAvorio_Click but uses the second classic background and format 6031, so
        /// the classic list needs at least two entries.
        /// </summary>
        private void ClassicoNero_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Attenzione! Passando in modalità Faceoff classico nero perderai tutte le modifiche fatte finora\nContinuo?", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) return;

            bblocca.Visibility = System.Windows.Visibility.Visible;
            gSx.IsEnabled = false;

            Faceoff.IdFont = 0;
            Faceoff.IdGrafica = 0;
            Faceoff.IdGraficaDedica = 0;
            Faceoff.PathFoto = "";
            Faceoff.PathLogo = "";
            Faceoff.RectAreaFoto = "";
            Faceoff.KeyLogo = "";
            Faceoff.KeyFoto = "";
            Faceoff.Riga1 = "";
            Faceoff.Riga2 = "";

            imgLogo.Source = null;
            textBox1.Text = "";
            textBox2.Text = "";

            Faceoff.Nome1 = "";
            Faceoff.Nome2 = "";
            Faceoff.Iniziali1 = "";
            Faceoff.Iniziali2 = "";
            txt1Nome.Clear();
            txt2Nome.Clear();
            txt1Iniziale.Clear();
            txt2Iniziale.Clear();
            cbSelTipoIniziali.SelectedIndex = 0;

            txt1.Visibility = Visibility.Visible;
            txt2.Visibility = Visibility.Visible;
            comboBox1.SelectedIndex = 0;
            ((Canvas)bFronte.Child).Children.Clear();
            ((Canvas)bRetro.Child).Children.Clear();

           List<GraficaWithImage> faceoffClassico= ((ViewModel.GraficheModel)LBgrafiche2.DataContext).GetFaceOffClassicoNew();
            grafica = faceoffClassico[1];

            AggiornaSfondo();

            Faceoff.IdFormato = 6031;//modalità faceoff classico nero

            ZoomEffect("FIN");
            gridFaceoffIniziali.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// ResetLogo matches elements by PathLogo, so it must run before the path is cleared.
        /// </summary>
        private void Eliminalogo_Click(object sender, RoutedEventArgs e)
        {
            ResetLogo();
            Faceoff.PathLogo = "";
            Faceoff.KeyLogo = "";
            imgLogo.Source = null;
        }

        /// <summary>
        /// Rotates the photo element by 90 degrees, then copies its PathSource and KeyFile into
        /// Faceoff so they follow whatever the element now points to.
        /// </summary>
        private void Ruota_Click(object sender, RoutedEventArgs e)
        {
            ZentazoElement hi = (ZentazoElement)getElement(2);
            if (hi != null)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                hi.RuotaElement(90.0);
                Faceoff.PathFoto = hi.PathSource;
                Faceoff.KeyFoto = hi.KeyFile;
                Mouse.OverrideCursor = null;
            }
        }



        #endregion

        /// <summary>
        /// A click on the blocking panel in classic mode offers to switch to the custom layout
        /// through PulisciFaceoff. The message names the black variant only for 6031.
        /// </summary>
        private void bblocca_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (MessageBox.Show("Sei in modalità Faceoff Classico " + (Faceoff.IdFormato == 6031 ? "Nero" : "Avortio") + Environment.NewLine + "Vuoi passare alla modalità personalizzata?", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) return; ;
            PulisciFaceoff();
        }

        /// <summary>
        /// Each time the initials panel shows or hides, its boxes and colour choice are refilled
        /// from Faceoff.
        /// </summary>
        private void GridFaceoffIniziali_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (Faceoff != null)
            {
                txt1Nome.Text = Faceoff.Nome1;
                txt2Nome.Text = Faceoff.Nome2;
                txt1Iniziale.Text = Faceoff.Iniziali1;
                txt2Iniziale.Text = Faceoff.Iniziali2;
                cbSelTipoIniziali.SelectedIndex = Faceoff.IdColoreIniziale;
            }
        }

        /// <summary>
        /// The null check skips changes that arrive before the factory has set Faceoff. Otherwise
        /// the colour index is stored and the initials are redrawn.
        /// </summary>
        private void CbSelTipoIniziali_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Faceoff != null)
            {
                Faceoff.IdColoreIniziale = cbSelTipoIniziali.SelectedIndex;
                setIniziali();
            }
        }

        private void TxtlinkScopriIniziali_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Returns the first character, upper-cased and followed by a dot, when it is an ASCII
        /// letter, and an empty string otherwise. For example "  mario" gives "M.", "1abc" gives ""
        /// and "Élise" gives "", because the pattern only allows a-z and A-Z.
        /// </summary>
        private string GetIniziale(string input)
        {
            input = input.Trim();
            if (input != "" && input.Length > 0 && Regex.IsMatch(input.Substring(0, 1), "^[a-zA-Z]+$")) return input.Substring(0, 1).ToUpper() + ".";
            return "";
        }

        /// <summary>
        /// Only typing into the focused box updates Nome1 and derives Iniziali1 into both Faceoff
        /// and its box. The canvas is redrawn only by Enter or by a colour change.
        /// </summary>
        private void Txt1Nome_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (Faceoff != null)
            {
                if (!txt1Nome.IsFocused)
                {
                    return;
                }
                Faceoff.Nome1 = txt1Nome.Text;
                Faceoff.Iniziali1 = txt1Iniziale.Text = GetIniziale(txt1Nome.Text);
            }
        }

        /// <summary>
        /// Shared by both name boxes: Enter moves focus to the other box and redraws the initials
        /// from the current Faceoff values.
        /// </summary>
        private void Txt1Nome_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (((TextBox)sender).Name == "txt1Nome")
                {
                    txt2Nome.Focus();
                }
                else if (((TextBox)sender).Name == "txt2Nome")
                {
                    txt1Nome.Focus();
                }
                setIniziali();
            }
        }

        /// <summary>
        /// Same as Txt1Nome_TextChanged for the second name: only a focused box updates Nome2 and
        /// Iniziali2.
        /// </summary>
        private void Txt2Nome_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (Faceoff != null)
            {
                if (!txt2Nome.IsFocused)
                {
                    return;
                }
                Faceoff.Nome2 = txt2Nome.Text;
                Faceoff.Iniziali2 = txt2Iniziale.Text = GetIniziale(txt2Nome.Text);
            }
        }
    }
}
