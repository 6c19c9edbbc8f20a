/*
 * Runs a WPF dialog for composing a face-off page. The user picks a background graphic, can drop a
 * photo from the thumbnail list into a placeholder and pan it with two sliders, and types two
 * dedication lines in a chosen font. The constructor builds the graphic list and the starting
 * layout from the FaceOff it receives. The Manager and FaceOffCVS properties are then set, Manager
 * first because the FaceOffCVS setter writes Manager.Modified; the setter picks up the photo and
 * text elements already on the canvas. Background changes go through AggiornaSfondo, which
 * rewrites the canvas background element and IDFormatoFaceOff. Save writes the edits back into the
 * FaceOff and the canvas, exposes the preview canvas through DrawCVS and closes, while the
 * modificato flag drives the unsaved-changes prompt in Window_Closing.
 */
using CommonData;
using TorvoLin.GraficheElement;
using CalroBex.LibriElement;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using FolderBrowser;
using TorvoLin.ViewModel;
using GarbeRel;
using ImageUtility;
using Utility = CommonData.Utility;
using System.Text;


namespace TorvoLin.Composer
{
    /// <summary>
    /// Logica di interazione per faceoffcomposer.xaml
    /// </summary>
    public partial class faceoffcomposer : Window
    {
        #region Proprieta

        /// <summary>
        /// The FaceOff passed to the constructor. Save, Annulla and AggiornaSfondo write their
        /// results straight into this object.
        /// </summary>
        private CalroBex.LibriElement.FaceOff faceoff { get; set; }

        #endregion

        /// <summary>
        /// Filled by foto.GetRect(out ...) each time the photo is rendered. Its X and Y turn the
        /// photo offset into a 0..1 slider value, and a zero on an axis hides that slider.
        /// </summary>
        Point pMaxSize;
        private bool IsProfessionale;
        private bool IsSoloGrafica;
        private Canvas faceOffCVS;
        /// <summary>
        /// Drives the prompt in Window_Closing. SetStatoFaceoff sets it during construction, so
        /// closing without Save or Annulla asks for confirmation.
        /// </summary>
        private bool modificato = false;
        /// <summary>
        /// Photo size in pixels at 300 dpi, set by CalcolaSize and scaled to 96 dpi by Size96.
        /// </summary>
        private Size sz300 = Utility.SizeSafe(0, 0);
        /// <summary>
        /// Times New Roman is at index 0, followed by each distinct family found in the embedded
        /// resources folder. Combo box indexes and FaceOff.IdFont both index into this list.
        /// </summary>
        ObservableCollection<FontFamily> fonts = new ObservableCollection<FontFamily>();
        /// <summary>
        /// Thumbnail chosen by the last drop. Save and Annulla reset it to null.
        /// </summary>
        PhotoBrowser ft;
        /// <summary>
        /// Last ZentazoSegnaPosto found on the canvas during a drop; Manager.SegnaPostoToElemento
        /// builds the photo element from it.
        /// </summary>
        ZentazoSegnaPosto sn;
        /// <summary>
        /// Last text element with no background on the canvas. Save writes the two dedication lines
        /// into it.
        /// </summary>
        ZentazoElement txt;
        /// <summary>
        /// Photo element on the canvas, which the sliders move. Save refuses to finish in classic
        /// mode while it is null.
        /// </summary>
        ZentazoElement foto;
        /// <summary>
        /// Last graphic applied by AggiornaSfondo. Save reads its IDFormato.
        /// </summary>
        private GraficaWithImage uiGlobale;
        /// <summary>
        /// Format id of the result. The value 8721 is the default, graphics 5446 and 13749 map to
        /// 6031 and 6034, and a positive IDFormato on the graphic overrides both.
        /// </summary>
        public int IDFormatoFaceOff { get; set; }

        public faceoffcomposer(FaceOff PaginaFaceOff, bool IsProfessionale, bool IsSoloGrafica = false)
        {
            InitializeComponent();
            this.IsProfessionale = IsProfessionale;
            // The graphic list uses a different model query for professional and non-professional
            // books.
            LBgrafiche.DataContext = new GraficheModel();
            if (!IsProfessionale)
                ((GraficheModel) LBgrafiche.DataContext).GetFaceOffGrafiche();
            else
                ((GraficheModel) LBgrafiche.DataContext).GetFaceOffGrafichePro();
            this.IsSoloGrafica = IsSoloGrafica;
            this.faceoff = PaginaFaceOff;
            // The corner polygon is shown unless the FaceOff itself is professional.
            poliCorner.Visibility = Visibility.Visible ;
            if (this.faceoff.Professional)
                poliCorner.Visibility = System.Windows.Visibility.Hidden;
            if (this.faceoff.FaceoffStyle == CalroBex.LibriElement.FaceOff.StyleType.DesignEffect)
            {
                fc.Visibility = Visibility.Hidden;
                fpd.Visibility = Visibility.Visible;
            }
            // Manager and FaceOffCVS are still null at this point. The manager check is skipped,
            // and AggiornaSfondo only paints the preview polygon and records uiGlobale.
            SetStatoFaceoff(true);
            // A stored format other than 8721 forces the design layout with the classic list. The
            // second graphic is applied, or the first for format 6031, and only when the list has
            // more than one entry.
            if (this.faceoff.IdFormato > 0 && this.faceoff.IdFormato != 8721)
            {
                poliCorner.Visibility = Visibility.Hidden;
                fc.Visibility = Visibility.Hidden;
                fpd.Visibility = Visibility.Visible;
                LBgrafiche.ItemsSource = null;
                ((GraficheModel) LBgrafiche.DataContext).GetFaceOffClassico();
                LBgrafiche.ItemsSource = ((GraficheModel) LBgrafiche.DataContext).FaceOffGrafiche;
                if (((GraficheModel) LBgrafiche.DataContext).FaceOffGrafiche.Count > 1)
                {
                    if (this.faceoff.IdFormato == 6031)
                        AggiornaSfondo(((GraficheModel)LBgrafiche.DataContext).FaceOffGrafiche[0]);
                    else
                        AggiornaSfondo(((GraficheModel)LBgrafiche.DataContext).FaceOffGrafiche[1]);
                }
            }

            // The dedication fields are editable only when the FaceOff allows a dedication.
            textBox1.IsEnabled = this.faceoff.AbilitaDedica;
            textBox2.IsEnabled = this.faceoff.AbilitaDedica;
            comboBox1.IsEnabled = this.faceoff.AbilitaDedica;
            textBox1.Text = this.faceoff.Riga1;
            textBox2.Text = this.faceoff.Riga2;
            fonts.Clear();
            fonts.Add(new FontFamily("Times New Roman"));
            // Adds every embedded font family once; Contains skips families that have several
            // typefaces.
            foreach (var tf in Fonts.GetTypefaces(new Uri("pack://application:,,,/"), "./resources/"))
                if (!fonts.Contains(tf.FontFamily))
                    fonts.Add(tf.FontFamily);
            comboBox1.ItemsSource = fonts;
            // IdFont is stored as an index into this same list, so it restores the matching
            // family.
            comboBox1.SelectedIndex = this.faceoff.IdFont;

        }

        /// <summary>
        /// Get Draw canvas
        /// </summary>
        public Canvas DrawCVS { get; set; }

        /// <summary>
        /// Set Draw canvas
        /// </summary>
        public Canvas FaceOffCVS
        {
            set
            {
                // Scans every child of the canvas. The last placeholder element becomes foto and
                // the last text element with no background becomes txt. A background graphic
                // paints the preview polygon and resets the format to 8721.
                faceOffCVS = value;
                Manager.Modified = false;
                foreach (var f in faceOffCVS.Children)
                {
                    if (f is ZentazoElement)
                    {
                        if (((ZentazoElement)f).TypeElement == ZentazoElementType.Segnaposto)
                        {
                            foto = ((ZentazoElement)f);
                        }
                        if (((ZentazoElement)f).TypeElement == ZentazoElementType.Text && ((ZentazoElement)f).Background == null)
                        {
                            txt = ((ZentazoElement)f);
                        }
                    }
                    if (f is GraficheElement.GraficaSfondo)
                    {
                        poliGraph.Fill = new ImageBrush()
                        {
                            ImageSource =
                                ImageUtility.ImageManipulation.ImageFromString(
                                    ((GraficheElement.GraficaSfondo)f).PathGrafica)
                        };
                        IDFormatoFaceOff = 8721;
                    }
                }
                if (foto != null)
                {
                    // Renders the visible crop of the photo and fills pMaxSize with the pan range
                    // on each axis.
                    ImageDrop.Source = ImageUtility.ImageManipulation.ImageFromString(foto.PathShow, foto.GetRect(out pMaxSize));
                    if (pMaxSize.X > 0)
                    {
                        // The offset becomes a fraction of the range; for example, an X offset of
                        // 100 with a range of 400 gives 0.25.
                        sliderH.Value = foto.XPxShow / pMaxSize.X;
                        sliderH.Visibility = Visibility.Visible;
                        sliderH.IsEnabled = true;
                    }
                    else
                    {
                        sliderH.Value = 0;
                        sliderH.Visibility = Visibility.Hidden;
                        sliderH.IsEnabled = false;
                    }
                    if (pMaxSize.Y > 0)
                    {
                        sliderV.Value = foto.YPxShow / pMaxSize.Y;
                        sliderV.Visibility = Visibility.Visible;
                        sliderV.IsEnabled = true;
                    }
                    else
                    {
                        sliderV.Value = 0;
                        sliderV.Visibility = Visibility.Hidden;
                        sliderV.IsEnabled = false;
                    }
                }

            }
            get
            {
                return faceOffCVS;
            }
        }

        /// <summary>
        /// Get or Set the Element Manager
        /// </summary>
        public ElementManager Manager { get; set; }

        public bool AnnullaModifiche { get; set; }

        #region Save, Close and Undo
        /// <summary>
        /// Save all modificate
        /// </summary>
        /// <param name="sender"> </param>
        /// <param name="e"></param>
        private void SaveCommandExecuted(object sender, RoutedEventArgs e)
        {
            // IdGrafica is only set by AggiornaSfondo once a canvas exists, so this blocks saving
            // before any background has been applied.
            if (faceoff.IdGrafica == 0)
            {
                MessageBox.Show("Devi selezionare lo sfondo del faceoff");
                return;
            }
            // Classic mode keeps the photo and dedication. Graphic-only or design mode clears them
            // and strips everything from the canvas except the background.
            if (!IsSoloGrafica && fc.Visibility == Visibility.Visible)
            {
                if (foto == null)
                {
                    MessageBox.Show("Devi selezionare la foto da inserire nel faceoff");
                    return;
                }
                // A SelectedIndex of -1 (no selection) is stored as 0, the Times New Roman entry.
                faceoff.IdFont = comboBox1.SelectedIndex < 0 ? 0 : comboBox1.SelectedIndex;
                faceoff.Riga1 = textBox1.Text;
                faceoff.Riga2 = textBox2.Text;
                faceoff.PathFoto = foto.PathSource;
                
                if (txt != null)
                {
                    // The text element is selected only around SetText and deselected right after.
                    txt.IsSelected = true;
                    FlowDocument doc = new FlowDocument();
                    // Builds one centered 22-point paragraph per dedication line, both in the
                    // chosen font.
                    Paragraph p = new Paragraph(new Run((new StringBuilder(faceoff.Riga1)).ToString()))
                    {
                        FontFamily = fonts[faceoff.IdFont],
                        FontSize = 22,
                        TextAlignment = TextAlignment.Center
                    };
                    doc.Blocks.Add(p);
                    p = new Paragraph(new Run(faceoff.Riga2))
                    {
                        FontFamily = fonts[faceoff.IdFont],
                        FontSize = 22,
                        TextAlignment = TextAlignment.Center
                    };
                    doc.Blocks.Add(p);
                    txt.SetText(doc);
                    txt.IsSelected = false;
                }
            }
            else
            {
                faceoff.IdFont = 0;
                faceoff.Riga1 = "";
                faceoff.Riga2 = "";
                faceoff.PathFoto = "";
                comboBox1.SelectedIndex = 0;
                textBox1.Clear();
                textBox2.Clear();
                ImageDrop.Source = null;
                List<UIElement> rem = new List<UIElement>();
                // Removal is collected into a list first because the Children collection cannot
                // change while it is being enumerated.
                foreach (UIElement r in FaceOffCVS.Children)
                {
                    if (!(r is TorvoLin.GraficheElement.GraficaSfondo))
                        rem.Add(r);
                }
                foreach (var r in rem)
                    FaceOffCVS.Children.Remove(r);
                ft = null;
            }
            // LastIDFinalize is set to -100 here and in Annulla alike.
            Manager.Modified = true;
            Manager.LastIDFinalize = -100;
            // The style is set from the same visibility test as the branch above, so it matches
            // what was saved.
            if (!IsSoloGrafica && fc.Visibility == Visibility.Visible)
                faceoff.FaceoffStyle = CalroBex.LibriElement.FaceOff.StyleType.Classico;
            else
                faceoff.FaceoffStyle = CalroBex.LibriElement.FaceOff.StyleType.DesignEffect;
            // A positive format on the last graphic wins. Otherwise graphics 5446 and 13749 map to
            // fixed formats and their canvas content is cleared.
            if (uiGlobale.IDFormato > 0)
                this.IDFormatoFaceOff = uiGlobale.IDFormato;
            else if (faceoff.IdGrafica == 13749 || faceoff.IdGrafica == 5446)
            {
                if (faceoff.IdGrafica == 5446)
                    this.IDFormatoFaceOff = 6031;
                if (faceoff.IdGrafica == 13749)
                    this.IDFormatoFaceOff = 6034;
                FaceOffCVS.Children.Clear();
            }
            // Cleared before Close so Window_Closing does not ask about unsaved changes.
            modificato = false;
            // Hands the preview canvas out through DrawCVS.
            DrawCVS = cvsfaceoff;
            Close();
        }

        /// <summary>
        /// Close window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloseCommandExecuted(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Annulla tutte le modifiche apportate
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AnnullaCommandExecuted(object sender, RoutedEventArgs e)
        {
            // Empties the dedication, the photo and the whole canvas, background included, then
            // marks the manager modified. Clearing modificato lets Close skip the confirmation.
            comboBox1.SelectedIndex = 0;
            textBox1.Text = "";
            textBox2.Text = "";
            faceoff.Riga1 = "";
            faceoff.Riga2 = "";
            faceoff.PathFoto = "";
            ImageDrop.Source = null;
            FaceOffCVS.Children.Clear();
            ft = null;
            Manager.Modified = true;
            Manager.LastIDFinalize = -100;
            if (fc.IsVisible)
                faceoff.FaceoffStyle = CalroBex.LibriElement.FaceOff.StyleType.Classico;
            else
                faceoff.FaceoffStyle = CalroBex.LibriElement.FaceOff.StyleType.DesignEffect;
            modificato = false;
            Close();
        }
        #endregion

        # region Drag and Drop
        /// <summary>
        /// With the two handlers below, this forms a press-drag-release sequence. The thumbnail
        /// captures the mouse on button down, a move while captured starts the drag, and button up
        /// releases the capture.
        /// </summary>
        private void ContentPresenter_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Mouse.Capture(null);
        }

        private void ContentPresenter_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.Captured != (UIElement)sender)
                return;
            // The payload is a dictionary with the single key "fotos" holding the full path of the
            // dragged thumbnail; ImageDrop_Drop expects exactly this shape.
            var sendData = new Dictionary<string, List<string>>();
            sendData.Add("fotos", new List<string>());
            sendData["fotos"].Add(((PhotoBrowser)((FrameworkElement)sender).DataContext).FullPath);
            DragDropEffects dde = DragDropEffects.Move;
            // DoDragDrop blocks until the drop completes or is cancelled.
            DragDrop.DoDragDrop((DependencyObject)sender, sendData, dde);
        }

        private void ContentPresenter_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Mouse.Capture((UIElement)sender);
        }


        /// <summary>
        /// Setta la dimensione della foto secondo la dimensione passata
        /// </summary>
        /// <param name="cmH">Altezza in Cm</param>
        public void CalcolaSize(double cmH, int dpi, bool professionale)
        {
            // A dpi of 0 falls back to 300. Professional mode always uses 300 dpi and a fixed 15.8
            // x 20.8 cm size, which gives about 1866 x 2457 pixels.
            if (dpi == 0) dpi = 300;
            if (professionale)
            {
                dpi = 300;
                sz300 = Utility.SizeSafe(15.8 * dpi / 2.54D, 20.8 * dpi / 2.54);
            }
            else
            {
                double f = 0.6722540802823114;
                // The height is 60% of cmH at the given dpi, and the width is that height times
                // the fixed factor. For example, 20 cm at 300 dpi gives h of about 1417 and w of
                // about 953.
                double h = cmH * dpi / 2.54 * 60 / 100;
                double w = h * f;
                sz300 = Utility.SizeSafe(w, h);
            }
        }
        public Size Size96
        {
            get
            {
                // Rescales the 300-dpi size to 96 dpi; 1866 x 2457 becomes about 597 x 786.
                return Utility.SizeSafe((sz300.Width / 300) * 96, (sz300.Height / 300) * 96);
            }
        }

        /// <summary>
        /// Accepts only the "fotos" payload from the thumbnail list. Existing placeholder elements
        /// are removed, and the dropped photo is turned into a new element through the last
        /// ZentazoSegnaPosto found on the canvas.
        /// </summary>
        private void ImageDrop_Drop(object sender, DragEventArgs e)
        {
            Dictionary<string, List<string>> dati = null;


            try
            {

                // A payload of another type makes GetData fail or return null; either way the
                // method stops at the null check below.
                dati = (Dictionary<string, List<string>>)e.Data.GetData(typeof(Dictionary<string, List<string>>));

            }
            catch (Exception)
            {
                MessageBox.Show("Invalid element");

            }
            if (dati == null) return;

            if (dati.Keys.Count == 0) return;

            // Only the first key is examined, so the payload must carry "fotos" as its first key.
            if (dati.Keys.ToList()[0] == "fotos")
            {
                // Both sliders are disabled first; sliderH_ValueChanged does nothing while both
                // are disabled.
                sliderV.IsEnabled = false;
                sliderH.IsEnabled = false;
                // Looks up the dropped path among the thumbnails of the photo list view model.
                ft = ((FotosVM)Fotos.DataContext).Fotos.Where(x => x.FullPath == dati["fotos"][0]).FirstOrDefault();
                List<ZentazoElement> het = new List<ZentazoElement>();
                // Records the last placeholder as sn, collects every existing placeholder element
                // for removal and refreshes txt.
                foreach (var fo in FaceOffCVS.Children)
                {
                    if (fo is ZentazoSegnaPosto)
                    {
                        sn = (ZentazoSegnaPosto)fo;
                    }
                    if (fo is ZentazoElement)
                    {
                        if (((ZentazoElement)fo).TypeElement == ZentazoElementType.Segnaposto)
                        {
                            het.Add((ZentazoElement)fo);
                        }
                        if (((ZentazoElement)fo).TypeElement == ZentazoElementType.Text && ((ZentazoElement)fo).Background == null)
                        {
                            txt = ((ZentazoElement)fo);
                        }
                    }
                }
                if (het != null)

                    foreach (var f in het)
                    {
                        if (FaceOffCVS != null)
                            FaceOffCVS.Children.Remove(f);
                    }


                // Creates the new photo element from the placeholder sn and the chosen file. A
                // null result stops the drop with a message.
                foto = Manager.SegnaPostoToElemento(ft.FullPath, sn, ft.KeyFile);
                if (foto == null)
                {
                    MessageBox.Show("Errore imprevisto nella scelta della foto");
                    return;
                }
                try
                {
                    ImageDrop.Source = ImageUtility.ImageManipulation.ImageFromString(foto.PathShow, foto.GetRect(out pMaxSize));
                }
                catch
                {
                    MessageBox.Show("Errore imprevisto nel caricamento della foto");
                    return;
                }
                // Same slider setup as the FaceOffCVS setter: each axis with a pan range gets a
                // 0..1 value and is shown, and an axis without range is hidden.
                if (pMaxSize.X > 0)
                {
                    sliderH.Value = foto.XPxShow / pMaxSize.X;
                    sliderH.Visibility = Visibility.Visible;
                    sliderH.IsEnabled = true;
                }
                else
                {
                    sliderH.Value = 0;
                    sliderH.Visibility = Visibility.Hidden;
                    sliderH.IsEnabled = false;
                }
                if (pMaxSize.Y > 0)
                {
                    sliderV.Value = foto.YPxShow / pMaxSize.Y;
                    sliderV.Visibility = Visibility.Visible;
                    sliderV.IsEnabled = true;
                }
                else
                {
                    sliderV.Value = 0;
                    sliderV.Visibility = Visibility.Hidden;
                    sliderV.IsEnabled = false;
                }

                Manager.Modified = false;

            }
        }
        #endregion

        # region Slider Event
        private void sliderH_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Runs only after both sliders are loaded and while at least one is enabled, which
            // skips the resets made during a drop.
            if (sliderH.IsLoaded && sliderV.IsLoaded)
            {
                if (sliderV.IsEnabled || sliderH.IsEnabled)
                {
                    modificato = true;
                    // X minus newx equals slider value times (WidthPxShow - WidthContent), so the
                    // assignments below set the offset to that product, clamped to 0..range. For
                    // example, a range of 400 and a value of 0.25 give XPxShow 100.
                    double newx = foto.XPxShow - sliderH.Value * (foto.WidthPxShow - foto.WidthContent);
                    double newy = foto.YPxShow - sliderV.Value * (foto.HeightPxShow - foto.HeightContent);
                    if (foto.XPxShow - newx > foto.WidthPxShow - foto.WidthContent)
                        foto.XPxShow = foto.WidthPxShow - foto.WidthContent;
                    else
                        if (foto.XPxShow - newx < 0)
                            foto.XPxShow = 0;
                        else
                            foto.XPxShow -= newx;

                    if (foto.YPxShow - newy > foto.HeightPxShow - foto.HeightContent)
                        foto.YPxShow = foto.HeightPxShow - foto.HeightContent;
                    else
                        if (foto.YPxShow - newy < 0)
                            foto.YPxShow = 0;
                        else
                            foto.YPxShow -= newy;

                    // The source is marked dirty only when at least one axis actually moved.
                    if (newx != 0 || newy != 0)
                        foto.DirtySource(false);
                    // Re-renders the crop with the new offsets and refreshes pMaxSize.
                    ImageDrop.Source = ImageUtility.ImageManipulation.ImageFromString(foto.PathShow, foto.GetRect(out pMaxSize));
                    Manager.Modified = false;
                    modificato = true;
                }
            }
        }
        #endregion


        #region TextBox e Combobox

        private void comboBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Applies the chosen family to both text boxes so the preview matches the saved
            // IdFont.
            textBox1.FontFamily = fonts[comboBox1.SelectedIndex];
            textBox2.FontFamily = fonts[comboBox1.SelectedIndex];
            modificato = true;
        }
        #endregion

        private void CheckDesignEffect_MouseLeftBottonUp(object sender, MouseButtonEventArgs e)
        {
            // Passing false makes SetStatoFaceoff toggle between the classic and design layouts.
            SetStatoFaceoff(false);
        }

        /// <summary>
        /// Switches layout between classic, with the photo list, and design effect, with a larger
        /// graphic list and no photo panel, and applies the first suitable graphic. With init true
        /// the current layout is kept instead of toggled: design effect if the classic panel is
        /// hidden or graphic-only mode is set, classic otherwise. If the manager has no
        /// placeholders, the canvas is rebuilt through the owning BookComposer with the default
        /// format 8721.
        /// </summary>
        private void SetStatoFaceoff(bool init = false)
        {
            // Setting this here, together with the call in the constructor, means any window that
            // has been opened counts as modified.
            modificato = true;
            GraficaWithImage ui = null;
            if (Manager != null)
            {
                // An empty manager means there are no placeholders, so the canvas is emptied and
                // rebuilt. The rebuild happens only when the owner is a BookComposer and uses the
                // current Size96.
                if (Manager.CountSegnaposto() == 0)
                {
                    this.FaceOffCVS.Children.Clear();
                    if (this.Owner is BookComposer)
                        ((BookComposer)(this.Owner)).CreaFaceoff(Size96, "bustaavorio.png", true, false, 8721);
                }
            }
            // With init true this keeps the current layout, and with init false it flips it;
            // graphic-only mode always takes the design branch.
            if (IsSoloGrafica || ((fc.Visibility == Visibility.Visible) != init))
            {
                LBgrafiche.Height = 120;
                cvsfaceoff.Margin = new Thickness(224, 210, 0, 0);
                lanteprima.Margin = new Thickness(0, 220, 0, 0);
                brdFoto.Width = 100;
                brdFoto.Visibility = Visibility.Hidden;
                poliCorner.Visibility = Visibility.Hidden;
                fc.Visibility = Visibility.Hidden;
                fpd.Visibility = Visibility.Visible;
                LBgrafiche.ItemsSource = null;
                ((GraficheModel)LBgrafiche.DataContext).GetFaceOffClassico();
                LBgrafiche.ItemsSource = ((GraficheModel)LBgrafiche.DataContext).FaceOffGrafiche;
                // The design layout applies the second graphic of the classic list, and only when
                // the list has more than one entry.
                if (((GraficheModel)LBgrafiche.DataContext).FaceOffGrafiche.Count > 1)
                    ui = ((GraficheModel)LBgrafiche.DataContext).FaceOffGrafiche[1];
            }
            else
            {
                LBgrafiche.Height = 211;
                cvsfaceoff.Margin = new Thickness(224, 300, 0, 0);
                lanteprima.Margin = new Thickness(150, 3100, 0, 0);
                brdFoto.Visibility = Visibility.Visible;
                poliCorner.Visibility = Visibility.Visible;
                brdFoto.Width = 220;
                LBgrafiche.ItemsSource = null;
                ((GraficheModel)LBgrafiche.DataContext).GetFaceOffGrafiche();
                LBgrafiche.ItemsSource = ((GraficheModel)LBgrafiche.DataContext).FaceOffGrafiche;
                // The classic layout applies the first graphic when the list is not empty.
                if (((GraficheModel)LBgrafiche.DataContext).FaceOffGrafiche.Count > 0)
                    ui = ((GraficheModel)LBgrafiche.DataContext).FaceOffGrafiche[0];
                poliCorner.Visibility = Visibility.Visible;
                if (this.faceoff.Professional)
                    poliCorner.Visibility = System.Windows.Visibility.Hidden;
                fc.Visibility = Visibility.Visible;
                fpd.Visibility = Visibility.Hidden;
            }
            // When no graphic was picked, ui is null and AggiornaSfondo returns without changing
            // anything.
            AggiornaSfondo(ui);
        }

        #region Help

        private void textBox1_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Shared by both text boxes, which are told apart by name. While a box is not focused,
            // its hint label (txt1 or txt2) is shown only when the box is empty.
            TextBox t = (sender as TextBox);
            if (t.IsFocused == false)
            {
                if (t.Text.Length != 0)
                {
                    if (t.Name.ToLower() == "textbox1")
                        txt1.Visibility = Visibility.Hidden;
                    if (t.Name.ToLower() == "textbox2")
                        txt2.Visibility = Visibility.Hidden;

                }
                else
                {
                    if (t.Name.ToLower() == "textbox1")
                        txt1.Visibility = Visibility.Visible;
                    if (t.Name.ToLower() == "textbox2")
                        txt2.Visibility = Visibility.Visible;

                }
            }
            modificato = true;

        }

        /// <summary>
        /// AnnullaModifiche is reset on every close. Answering No cancels the close; answering Yes
        /// marks the edits as discarded.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            AnnullaModifiche = false;
            if (modificato)
            {
                MessageBoxResult dr;
                if ((dr = MessageBox.Show("Modifiche non salvate. Uscire senza salvare", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question)) == MessageBoxResult.No)
                {
                    e.Cancel = true;
                }
                else
                {
                    AnnullaModifiche = true;
                    // Ripristino formato faceoff
                    this.IDFormatoFaceOff = this.faceoff.IdFormato;
                }

            }
        }

        private void OkHelpLayout_Click(object sender, RoutedEventArgs e)
        {
            brdCose.Visibility = Visibility.Hidden;
        }

        
        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            brdCose.Visibility = Visibility.Visible;
        }
        #endregion

        /// <summary>
        /// Applies a graphic only when the clicked item is bound to a GraficaWithImage.
        /// </summary>
        private void Grafica_Click(object sender, MouseButtonEventArgs e)
        {

            if (((System.Windows.FrameworkElement)(sender)).DataContext is CommonData.GraficaWithImage)
            {
                GraficaWithImage ui = (GraficaWithImage)((System.Windows.FrameworkElement)(sender)).DataContext;
                AggiornaSfondo(ui);

            }


        }

        private void AggiornaSfondo(GraficaWithImage ui)
        {
            if (ui == null)
                return;
            uiGlobale = ui;
            // The file path is the download directory for the graphic's file type joined with its
            // file name.
            var n = System.IO.Path.Combine(CommonData.FileTypeInfo.GetDirectory(ui.GraficaInfo.TipoFile,
                           CommonData.TipoFileDownload.Server), ui.GraficaInfo.NomeFile);

            poliGraph.Fill = new System.Windows.Media.ImageBrush()
            {
                ImageSource =
                           ImageUtility.ImageManipulation.ImageFromString(n)
            };
            List<UIElement> rem = new List<UIElement>();
            // Without a canvas only the preview polygon and uiGlobale change; IdGrafica and the
            // format stay as they were.
            if (FaceOffCVS != null)
            {
                // Removes every existing background element, so the canvas holds at most one.
                foreach (var r in FaceOffCVS.Children)
                {
                    if (r is TorvoLin.GraficheElement.GraficaSfondo)
                        rem.Add((UIElement)r);
                }
                foreach (var r in rem)
                    FaceOffCVS.Children.Remove(r);
                this.faceoff.IdGrafica = ui.IDGrafica;
                // Sized from the model surface in cm at 96 dpi; for example, 15 cm becomes 15 * 96
                // / 2.54, or about 567 units.
                GraficheElement.GraficaSfondo gs = new GraficheElement.GraficaSfondo(ui.IDGrafica.ToString(), n)
                {
                    Layout = GraficheLayout.Stretched,
                    Width = this.faceoff.Modello.SuperficieCM.Width * 96 / 2.54,
                    Height = this.faceoff.Modello.SuperficieCM.Height * 96 / 2.54,
                    Reflection = false
                };
                // A very low ZIndex keeps the background behind every other child of the canvas.
                gs.SetValue(Panel.ZIndexProperty, Int32.MinValue / 2);
                FaceOffCVS.Children.Add(gs);
                // The format is resolved in order: the 8721 default, then the fixed mapping for
                // graphics 5446 and 13749, then a positive IDFormato on the graphic.
                IDFormatoFaceOff = 8721;
                if (this.faceoff.IdGrafica == 13749 || this.faceoff.IdGrafica == 5446)
                {
                    if (this.faceoff.IdGrafica == 5446)
                        this.IDFormatoFaceOff = 6031;
                    if (this.faceoff.IdGrafica == 13749)
                        this.IDFormatoFaceOff = 6034;
                }
                if (ui.IDFormato > 0)
                    this.IDFormatoFaceOff = ui.IDFormato;
                modificato = true;

            }
        }

        private void txt1_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox t = (sender as TextBox);

            // Hides the hint label of the box that gained focus.
            if (t.Name.ToLower() == "textbox1")
                txt1.Visibility = Visibility.Hidden;
            if (t.Name.ToLower() == "textbox2")
                txt2.Visibility = Visibility.Hidden;
        }

        private void textBox1_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox t = (sender as TextBox);

            // On leaving an empty box, its hint label is shown again.
            if (t.Text.Length == 0)
            {
                if (t.Name.ToLower() == "textbox1")
                    txt1.Visibility = Visibility.Visible;
                if (t.Name.ToLower() == "textbox2")
                    txt2.Visibility = Visibility.Visible;
            }
        }
    }
}
