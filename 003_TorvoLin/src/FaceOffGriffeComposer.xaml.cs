/*
 * Lets the user compose a dedication page, the "face-off", from a chosen background graphic, a
 * font and three text lines, and writes the result back into a FaceOff record and its canvas.
 * OpenGriffeComposer must run first: it loads the background list, calls SetFaceOff to bind the
 * record and canvas, sizes the preview and fills the inputs. Clicking a graphic swaps the canvas
 * background at once. Confirming copies the lines into the canvas text element, and cancelling
 * wipes both record and canvas. Each outcome is reported through SyncPrimaDedica.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using GarbeRel;

namespace TorvoLin
{
    /// <summary>
    /// Interaction logic for FaceOffGriffeComposer.xaml
    /// </summary>
    public partial class FaceOffGriffeComposer : UserControl
    {
        /// <summary>
        /// Canvas text element that receives the dedication lines on save; chosen in SetFaceOff and
        /// used only by SaveToAccessorioFoil.
        /// </summary>
        ZentazoElement txt;
        CalroBex.LibriElement.FaceOff faceoff { get; set; }
        Canvas faceOffCVS { get; set; }
        /// <summary>
        /// Binds the record and its canvas that saving, cancelling and Grafiche_Click all use, so
        /// it must run before any of them.
        /// </summary>
        void SetFaceOff(CalroBex.LibriElement.FaceOff faceoff, Canvas cvs)
        {
            this.faceOffCVS = cvs;
            Manager.Modified = false;

            // Picks the text element with no background as the dedication text. If several
            // qualify, the last one wins; if none does, txt is null and saving writes no
            // text.
            this.txt = null;
            foreach (var it in faceOffCVS.Children)
            {
                if (it is ZentazoElement && ((ZentazoElement)it).TypeElement == ZentazoElementType.Text && ((ZentazoElement)it).Background == null)
                {
                    this.txt = (ZentazoElement)it;
                }
            }

            this.faceoff = faceoff;


            riga1griffe.Text = faceoff.Riga1;
            riga2griffe.Text = faceoff.Riga2;
            riga3griffe.Text = faceoff.Riga3;

            // The list is rebuilt on every call: Times New Roman at index 0, then each family
            // found in the application's resources folder in enumeration order, skipping repeats.
            // IdFont is stored as an index into this list, so it maps back to the same font only
            // while this order stays the same.
            fonts.Clear();
            fonts.Add(new FontFamily("Times New Roman"));
            foreach (System.Windows.Media.Typeface typeface in System.Windows.Media.Fonts.GetTypefaces(new Uri("pack://application:,,,/"), "./resources/"))
            {
                if (!fonts.Contains(typeface.FontFamily))
                    fonts.Add(typeface.FontFamily);
            }
            combofontgriffe.ItemsSource = this.fonts;
            // An IdFont past the end of the list leaves no selection, and SaveToAccessorioFoil
            // then stores 0, the first font.
            combofontgriffe.SelectedIndex = faceoff.IdFont;
        }

        public FaceOffGriffeComposer()
        {
            InitializeComponent();
        }

        ObservableCollection<FontFamily> fonts = new ObservableCollection<FontFamily>();
        /// <summary>
        /// Target size in pixels at 300 dpi; it stays zero until CalcolaSize runs and is read only
        /// through Size96.
        /// </summary>
        Size sz300 = CommonData.Utility.SizeSafe(0, 0);

        /// <summary>
        /// Copies the inputs into the record and rebuilds the canvas text from them.
        /// </summary>
        void SaveToAccessorioFoil()
        {
            // With no background chosen, nothing is saved and the control stays visible.
            // btnCopGriffe_Click then raises no event, because IdGrafica is still 0.
            if (faceoff.IdGrafica == 0)
            {
                MessageBox.Show("Devi selezionare lo sfondo per la pagina della prima dedica");
                return;
            }

            // No selection (-1) is stored as font 0, so the fonts lookups below stay in range.
            faceoff.IdFont = combofontgriffe.SelectedIndex >= 0 ? combofontgriffe.SelectedIndex : 0;
            faceoff.Riga1 = riga1griffe.Text;
            faceoff.Riga2 = riga2griffe.Text;
            faceoff.Riga3 = riga3griffe.Text;
            if (txt != null)
            {
                // txt is marked selected while SetText replaces its content, and deselected right
                // after.
                txt.IsSelected = true;
                FlowDocument doc = new FlowDocument();
                // Each line becomes its own centered paragraph in the chosen font at size 25; an
                // empty line still yields an empty paragraph, so the three-line layout keeps its
                // shape.
                Paragraph p = new Paragraph(new Run(new StringBuilder(faceoff.Riga1).ToString()));
                p.FontFamily = fonts[faceoff.IdFont];
                p.FontSize = 25;
                p.TextAlignment = TextAlignment.Center;
                doc.LineHeight = 1;
                doc.Blocks.Add(p);

                p = new Paragraph(new Run(faceoff.Riga2));
                p.FontFamily = fonts[faceoff.IdFont];
                p.FontSize = 25;
                p.TextAlignment = TextAlignment.Center;
                doc.Blocks.Add(p);

                p = new Paragraph(new Run(faceoff.Riga3));
                p.FontFamily = fonts[faceoff.IdFont];
                p.FontSize = 25;
                p.TextAlignment = TextAlignment.Center;
                doc.Blocks.Add(p);
                txt.SetText(doc);
                txt.IsSelected = false;
            }
            // The control hides only after a successful save; the early return above leaves it
            // open.
            Visibility = System.Windows.Visibility.Collapsed;
        }

        public GarbeRel.ElementManager Manager { get; set; }

        /// <summary>
        /// Sets sz300. A dpi of 0 means 300, and professional mode ignores cmH and dpi and uses a
        /// fixed 15.8 by 20.8 cm page: about 1866.1 by 2456.7 pixels.
        /// </summary>
        public void CalcolaSize(double cmH, int dpi, bool professionale)
        {
            if (dpi == 0)
                dpi = 300;

            if (professionale)
            {
                dpi = 300;
                sz300 = CommonData.Utility.SizeSafe(15.8 * dpi / 2.54, 20.8 * dpi / 2.54);
                return;
            }

            // Otherwise the height is 60% of cmH in pixels and the width is that height times
            // 2048/3046 (about 0.672). For example, cmH 25.4 at 300 dpi gives H = 3000 × 0.6 =
            // 1800 and a width of about 1210.2.
            double sup = 2048d / 3046d;
            double H = cmH * dpi / 2.54 * 60d / 100d;
            sz300 = CommonData.Utility.SizeSafe(H * sup, H);
        }

        public Size Size96
        {
            get
            {
                // Rescales the 300-dpi pixels to 96 per inch, for example a height of 1800 becomes
                // 1800 / 300 × 96 = 576.
                return CommonData.Utility.SizeSafe(sz300.Width / 300 * 96, sz300.Height / 300 * 96);
            }
        }

        /// <summary>
        /// Entry point that shows the composer; size is the full page size in display units.
        /// </summary>
        public void OpenGriffeComposer(Size size, CalroBex.LibriElement.FaceOff faceoff, Canvas cvs)
        {
            LBgrafiche.DataContext = new ViewModel.GraficheModel();

            ((ViewModel.GraficheModel)LBgrafiche.DataContext).GetFaceOffGrafiche();

            LBgrafiche.ItemsSource = ((ViewModel.GraficheModel)LBgrafiche.DataContext).FaceOffGrafiche;
            griffeq.Visibility = System.Windows.Visibility.Visible;
            SetFaceOff(faceoff,cvs);
            
            // The view gets a copy of the page size scaled against 380 by 440 by ScaleSizeF, while
            // the border keeps the full size.
            System.Drawing.SizeF sz = ImageUtility.ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float)size.Width, (float)size.Height), 380, 440, true);
            viewCopertinaGriffe3.Width = sz.Width;
            viewCopertinaGriffe3.Height = sz.Height;
            brdCopertinaGriffe3.Width = size.Width;
            brdCopertinaGriffe3.Height = size.Height;

            riga1griffe.TextAlignment = TextAlignment.Center;
            riga2griffe.TextAlignment = TextAlignment.Center;
            riga3griffe.TextAlignment = TextAlignment.Center;

            // Text frame of 11 by 4 cm with a 1 cm margin and a 0.1 cm border, in 96-per-inch
            // units: about 415.7 by 151.2, margin 37.8.
            txtFrame.Width = 11 * 96 / 2.54;
            txtFrame.Margin = new Thickness(1 * 96 / 2.54);
            txtFrame.Height = 4 * 96 / 2.54;

            ((Border)txtFrame.Children[0]).BorderThickness = new Thickness(0.1 * 96 / 2.54);
            ((Border)txtFrame.Children[0]).Background = System.Windows.Media.Brushes.White;

            Visibility = System.Windows.Visibility.Visible;

            // Writes the same values SetFaceOff already set, after the control is made visible.
            riga1griffe.Text= faceoff.Riga1;
            riga2griffe.Text = faceoff.Riga2;
            riga3griffe.Text = faceoff.Riga3;
            combofontgriffe.SelectedIndex = faceoff.IdFont;
            // Restores the preview of a saved background. If the id is not among the loaded
            // graphics, the preview background is left as it was.
            if (faceoff.IdGrafica > 0)
            {
                var grafica = ((ViewModel.GraficheModel)LBgrafiche.DataContext).FaceOffGrafiche.Where(x => x.IDGrafica == faceoff.IdGrafica).FirstOrDefault();
                if (grafica != null)
                {
                    string PathGrafica = System.IO.Path.Combine(CommonData.FileTypeInfo.GetDirectory(grafica.GraficaInfo.TipoFile), grafica.GraficaInfo.NomeFile);
                    brdCopertinaGriffe3.Background = new ImageBrush(ImageUtility.ImageManipulation.ImageFromString(PathGrafica));
                }
            }
        }

        private void CopertineEasy_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Cancel: clears the record's fields and the preview, then reports false.
        /// </summary>
        private void btnAnnCopGriffe_Click(object sender, RoutedEventArgs e)
        {
            brdCopertinaGriffe3.Background = new SolidColorBrush(Colors.White);
            Visibility = System.Windows.Visibility.Collapsed;
            faceoff.IdGrafica = 0;
            faceoff.IdFont = 0;
            faceoff.Riga1 = "";
            faceoff.Riga2 = "";
            faceoff.Riga3 = "";
            faceoff.PathFoto = "";
            // Removes every canvas child, including the text element and any background.
            faceOffCVS.Children.Clear();
            combofontgriffe.SelectedIndex = 0;
        
            riga1griffe.Clear();
            riga2griffe.Clear();
            riga3griffe.Clear();
            if (SyncPrimaDedica != null)
                SyncPrimaDedica(sender, false);
        }

        private void btnCopGriffe_Click(object sender, RoutedEventArgs e)
        {
            SaveToAccessorioFoil();
            // True is reported only when the save went through, which the IdGrafica check reveals
            // because SaveToAccessorioFoil returns early only when it is 0.
            if (SyncPrimaDedica != null && faceoff.IdGrafica != 0)
                SyncPrimaDedica(sender, true);
        }

        /// <summary>
        /// Clicking a graphic updates the preview and the canvas at once, before any save.
        /// </summary>
        private void Grafiche_Click(object sender, MouseButtonEventArgs e)
        {
            if (((FrameworkElement)sender).DataContext is CommonData.GraficaWithImage)
            {
                var gra = (CommonData.GraficaWithImage)((FrameworkElement)sender).DataContext;
                string PathGrafica = System.IO.Path.Combine(CommonData.FileTypeInfo.GetDirectory(gra.GraficaInfo.TipoFile), gra.GraficaInfo.NomeFile);
                brdCopertinaGriffe3.Background = new ImageBrush(ImageUtility.ImageManipulation.ImageFromString(PathGrafica));

                // Matches are collected first and removed afterwards, because removing from
                // Children inside the foreach over it would modify the collection being enumerated
                // and throw.
                List<UIElement> todel = new List<UIElement>();
                foreach (var it in faceOffCVS.Children)
                {
                    if (it is TorvoLin.GraficheElement.GraficaSfondo)
                        todel.Add((UIElement)it);
                }

                foreach (var it in todel)
                {
                    faceOffCVS.Children.Remove(it);
                }
                faceoff.IdGrafica = gra.IDGrafica;
                TorvoLin.GraficheElement.GraficaSfondo sfondo = new TorvoLin.GraficheElement.GraficaSfondo(gra.IDGrafica.ToString(), PathGrafica);
                sfondo.Layout = CommonData.GraficheLayout.stretchUniformToFill;
                // The model's surface in cm is converted to 96-per-inch units, for example 15 cm
                // becomes about 566.9.
                sfondo.Width = faceoff.Modello.SuperficieCM.Width * 96 / 2.54;
                sfondo.Height = faceoff.Modello.SuperficieCM.Height * 96 / 2.54;
                sfondo.Reflection = false;
                // A very low z-index keeps the background behind canvas children with a higher
                // z-index.
                Panel.SetZIndex(sfondo, -1073741824);
                faceOffCVS.Children.Add(sfondo);
            }
        }

        private void comboBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // When SelectedIndex is -1, for example after the font list is cleared, the lookup
            // throws and the catch leaves the fonts as they were.
            try
            {
                riga1griffe.FontFamily = fonts[combofontgriffe.SelectedIndex];
                riga2griffe.FontFamily = fonts[combofontgriffe.SelectedIndex];
                riga3griffe.FontFamily = fonts[combofontgriffe.SelectedIndex];
            }
            catch
            {
            }
        }

        private void riga1griffe_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Focus moves on when the line reaches its MaxLength, so typing flows into the next
            // line.
            if (riga1griffe.Text.Length == riga1griffe.MaxLength)
                riga2griffe.Focus();
        }

        private void riga2griffe_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (riga2griffe.Text.Length == riga2griffe.MaxLength)
                riga3griffe.Focus();
        }

        private void riga1griffe_KeyDown(object sender, KeyEventArgs e)
        {
            // Return moves focus 1→2→3 and wraps back to the first line; checking every box lets
            // the same handler serve whichever line has focus.
            if (e.Key == Key.Return)
            {
                if (riga1griffe.IsFocused)
                    riga2griffe.Focus();
                else if (riga2griffe.IsFocused)
                    riga3griffe.Focus();
                else
                    riga1griffe.Focus();
            }
        }

        /// <summary>
        /// esito is true after a successful save and false after cancel.
        /// </summary>
        public delegate void SyncPrimaDedicaDelegate(object sender, bool esito);
        public event SyncPrimaDedicaDelegate SyncPrimaDedica;
    }
}
