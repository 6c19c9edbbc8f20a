/*
 * Lets the user compose a personalised cover (cover and spine materials, front, back and spine
 * colours, a clip-art layout, up to three text lines and a date), previews it, and stores it on
 * the active order or pocket. The static factory methods size the control to a host grid, load it
 * from a format string, an order or a pocket, and add it on top of that grid. Each Load resets the
 * text fields, loads the materials for the format and lays out the preview through
 * CalcolaDimesioneFormato, which scales the selected clip art's layout values to the preview. Tag
 * is shared state: it holds whichever host opened the control (a Grid, a SceltaCopertine or a
 * CarrelloView) and decides where Button_Click and Conferma_Click navigate. Both of those handlers
 * end by raising CopertineRicordiComposerClosed.
 */
using CommonData;
using TorvoLin.Composer;
using TorvoLin.Manager;
using TorvoLin.ViewModel;
using CalroBex;
using CalroBex.LibriElement;
using CalroBex.StoreElement;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;


namespace TorvoLin.MyUserControl
{
    public partial class CopertineRicordiComposer : UserControl
    {
        /// <summary>
        /// Raised at the end of both Button_Click (discard) and Conferma_Click (confirm), after the
        /// order or pocket has been updated and any host navigation has run.
        /// </summary>
        public event EventHandler CopertineRicordiComposerClosed;
        /// <summary>
        /// Builds a composer for a bare format string and shows it over mainGrid. The control takes
        /// the grid's current ActualWidth and ActualHeight, is measured and arranged at that size,
        /// is loaded, and only then gets Tag and is added to the grid's children.
        /// </summary>
        public static CopertineRicordiComposer CreateCopertineRicordiComposer(string Formato, TipoComposerCopertine Tipo, Grid mainGrid)
        {
            CopertineRicordiComposer copertineComposer = new CopertineRicordiComposer();
            copertineComposer.Width = mainGrid.ActualWidth;
            copertineComposer.Height = mainGrid.ActualHeight;
            // Measure and Arrange run before the control is in the visual tree so that it already
            // has an ActualHeight when Load sets gridMaster's height from it.
            copertineComposer.Measure(CommonData.Utility.SizeSafe(copertineComposer.Width, copertineComposer.Height));
            copertineComposer.Arrange(new Rect(CommonData.Utility.SizeSafe(copertineComposer.Width, copertineComposer.Height)));
            copertineComposer.Load(Formato, Tipo);
            // Tag is set after Load, so Load never sees a SceltaCopertine host on this path.
            // Button_Click and Conferma_Click later compare Tag with Parent before removing the
            // control from this grid.
            copertineComposer.Tag = mainGrid;
            // Spans of 100 columns and rows make the control cover the whole grid for any grid
            // with up to 100 columns and rows.
            Grid.SetColumnSpan(copertineComposer, 100);
            Grid.SetRowSpan(copertineComposer, 100);
            // Z-index 5000 keeps the composer above the grid's other children. Load raises it to
            // 12000 when it replaces a SceltaCopertine.
            Panel.SetZIndex(copertineComposer, 5000);
            mainGrid.Children.Add(copertineComposer);
            return copertineComposer;
        }
        /// <summary>
        /// Same steps as the format overload, but loads from an order.
        /// ord.OrdineCopertinaPersonalizzata must already be set, because Load reads its Formato.
        /// </summary>
        public static CopertineRicordiComposer CreateCopertineRicordiComposer(Ordine ord, TipoComposerCopertine Tipo, Grid mainGrid)
        {
            CopertineRicordiComposer copertineComposer = new CopertineRicordiComposer();
            copertineComposer.Width = mainGrid.ActualWidth;
            copertineComposer.Height = mainGrid.ActualHeight;
            copertineComposer.Measure(CommonData.Utility.SizeSafe(copertineComposer.Width, copertineComposer.Height));
            copertineComposer.Arrange(new Rect(CommonData.Utility.SizeSafe(copertineComposer.Width, copertineComposer.Height)));
            copertineComposer.Load(ord, Tipo);
            copertineComposer.Tag = mainGrid;
            Grid.SetColumnSpan(copertineComposer, 100);
            Grid.SetRowSpan(copertineComposer, 100);
            Panel.SetZIndex(copertineComposer, 5000);
            mainGrid.Children.Add(copertineComposer);
            return copertineComposer;
        }
        /// <summary>
        /// Pocket variant of the factory. pocket.CopertinaPersonalizzataPocket must already be set,
        /// because Load reads its Formato.
        /// </summary>
        public static CopertineRicordiComposer CreateCopertineRicordiComposer(Pocket pocket, TipoComposerCopertine Tipo, Grid mainGrid)
        {
            CopertineRicordiComposer copertineComposer = new CopertineRicordiComposer();
            copertineComposer.Width = mainGrid.ActualWidth;
            copertineComposer.Height = mainGrid.ActualHeight;
            copertineComposer.Measure(CommonData.Utility.SizeSafe(copertineComposer.Width, copertineComposer.Height));
            copertineComposer.Arrange(new Rect(CommonData.Utility.SizeSafe(copertineComposer.Width, copertineComposer.Height)));
            copertineComposer.Load(pocket, Tipo);
            copertineComposer.Tag = mainGrid;
            Grid.SetColumnSpan(copertineComposer, 100);
            Grid.SetRowSpan(copertineComposer, 100);
            Panel.SetZIndex(copertineComposer, 5000);
            mainGrid.Children.Add(copertineComposer);
            return copertineComposer;
        }
        #region Ctor

        /// <summary>
        /// Every text row and the date row start collapsed. CalcolaDimesioneFormato later shows
        /// only the rows whose position in the selected clip art is above -1000. The 13-character
        /// limit holds until a clip art sets its own MaxLength on txt1 to txt3; txt4 keeps 13.
        /// </summary>
        public CopertineRicordiComposer()
        {
            InitializeComponent();
            this.stcRiga1.Visibility = Visibility.Collapsed;
            this.stcRiga2.Visibility = Visibility.Collapsed;
            this.stcRiga3.Visibility = Visibility.Collapsed;
            this.stcRiga4.Visibility = Visibility.Collapsed;
            this.stcData.Visibility = Visibility.Collapsed;


            this.txt1.MaxLength = 13;
            this.txt2.MaxLength = 13;
            this.txt3.MaxLength = 13;
            this.txt4.MaxLength = 13;
        }

        #endregion

        #region Variabili

        /// <summary>
        /// Kind of cover being composed. It decides whether Conferma_Click writes to the order or
        /// the pocket, and where Button_Click navigates.
        /// </summary>
        private TipoComposerCopertine tipoComposer;
        /// <summary>
        /// Width-by-height string such as "20x30". CalcolaDimesioneFormato parses it, and
        /// Conferma_Click copies it into the saved cover.
        /// </summary>
        private string Formato = "";
        private bool nograzie;
        /// <summary>
        /// Spine names that ListView_SelectionChanged copies back into SelectedInserto when a spine
        /// item is picked. Every Load resets both to "".
        /// </summary>
        private string nome1BK = "";
        private string nome2BK = "";
        /// <summary>
        /// Holds the date text while the date row is hidden, so CalcolaDimesioneFormato can put it
        /// back into txt4 when a clip art shows the row again. D1_SelectedDateChanged also sets it.
        /// </summary>
        private string datavalue = "";
        #endregion



        #region Metodi
        /// <summary>
        /// Opens the composer for a format string. Example: "Autore2030" becomes "20x30" and
        /// "autore30" becomes "30x30". When Tag is already a SceltaCopertine inside a BookComposer,
        /// the method hands the work to a new Full-type composer on the main grid and returns.
        /// Otherwise it sizes the editing area, clears the texts, loads the materials for the
        /// format and lays out the preview.
        /// </summary>
        public void Load(string Formato, TipoComposerCopertine Tipo)
        {
            // The comparison ignores case; any other format string passes through unchanged.
            if (Formato.ToLower() == "autore2030")
            {
                Formato = "20x30";
            }
            else if (Formato.ToLower() == "autore30")
            {
                Formato = "30x30";
            }
            // Resets the per-session fields so that nothing from an earlier cover carries over.
            nome1BK = "";
            nome2BK = "";
            nograzie = false;
            tipoComposer = Tipo;
            this.brdRiepilogo.Visibility = System.Windows.Visibility.Collapsed;
            // The parameter shadows the field, so this line copies the possibly remapped format
            // into the field that CalcolaDimesioneFormato and Conferma_Click read.
            this.Formato = Formato;

            // This branch runs only if the caller set Tag before calling Load. The factory methods
            // set Tag afterwards, so they never enter it.
            if ((this.Tag is SceltaCopertine))
            {
                (((SceltaCopertine)Tag).DataContext as CopertineVM).SelectedCopertinaPro = null;
                (((SceltaCopertine)Tag).DataContext as CopertineVM).ColoriCopertinePro = null;
                (((SceltaCopertine)Tag).DataContext as CopertineVM).CopertinaSelezionata = null;
                // Without a BookComposer ancestor, the code falls through to the normal sizing and
                // loading below.
                BookComposer parent = FindHelper.TryFindParent<BookComposer>((SceltaCopertine)Tag);
                if (parent != null)
                {
                    // The SceltaCopertine is hidden and Tag is retargeted to the BookComposer's
                    // main grid, so later close and confirm handlers treat this composer as hosted
                    // by a Grid.
                    Grid mainGrid = parent.mainGrid;
                    ((SceltaCopertine)Tag).Visibility = Visibility.Collapsed;
                    // Z-index 12000 lifts this control above siblings placed at the factory's
                    // 5000.
                    Panel.SetZIndex(this, 12000);
                    Tag = mainGrid;

                    if (tipoComposer == TipoComposerCopertine.Professionale)
                    {
                        // A new cover holding only the format is put on the active order, because
                        // the Full composer created next loads from App.ActiveOrdine and reads
                        // OrdineCopertinaPersonalizzata.Formato.
                        App.ActiveOrdine.OrdineCopertinaPersonalizzata = new CopertinaProPersonalizzata()
                        {
                            Formato = Formato,
                        };
                        CreateCopertineRicordiComposer(App.ActiveOrdine, TipoComposerCopertine.Full, mainGrid);
                    }
                    else if (tipoComposer == TipoComposerCopertine.Professionale)
                    {
                        App.ActivePocket.CopertinaPersonalizzataPocket = new CopertinaProPersonalizzata()
                        {
                            Formato = Formato,
                        };
                        CreateCopertineRicordiComposer(App.ActiveOrdine, TipoComposerCopertine.Full, mainGrid);
                    }
                    // Returns before this instance's own preview is sized or filled; the user
                    // edits in the new composer.
                    return;
                }
            }

            // Relies on the ActualHeight produced by the factory's Measure and Arrange, and leaves
            // 120 units of the control's height outside gridMaster.
            this.gridMaster.Height = this.ActualHeight - 120;
            // Texts and date are cleared before the materials are loaded and the preview is
            // rebuilt.
            SetStatoComposer();
            (this.DataContext as CopertineRicordi_ViewModel).CaricaListaMateriali(Formato);
            // CalcolaDimesioneFormato reads the Formato field assigned above.
            CalcolaDimesioneFormato(Formato);

        }
        /// <summary>
        /// Reopens an order's custom cover. The format comes from ord, while the stored choices are
        /// read from App.ActiveOrdine.OrdineCopertinaPersonalizzata. If that cover has a cover
        /// material, the materials, colours, clip art, text lines and date are pushed back into the
        /// view model and the controls.
        /// </summary>
        public void Load(CalroBex.StoreElement.Ordine ord, TipoComposerCopertine Tipo)
        {
            nome1BK = "";
            nome2BK = "";
            nograzie = false;
            tipoComposer = Tipo;
            SetStatoComposer();
            App.ActiveOrdine.AssignCopertina(null, 0);
            imgBack.Visibility = System.Windows.Visibility.Collapsed;
            this.brdRiepilogo.Visibility = System.Windows.Visibility.Collapsed;
            Formato = ord.OrdineCopertinaPersonalizzata.Formato;
            // ActualHeight is 0 until the control has been arranged, so the method falls back to
            // the explicit Height that the factory copied from the host grid.
            if (this.ActualHeight > 0)
            {
                this.gridMaster.Height = this.ActualHeight - 120;
            }
            else
            {
                this.gridMaster.Height = this.Height - 120;
            }


            (this.DataContext as CopertineRicordi_ViewModel).CaricaListaMateriali(Formato);
            CalcolaDimesioneFormato(Formato);
            // The blank cover created by Load(string) carries only Formato, so it skips this block
            // and the composer opens empty apart from the material list.
            if (!string.IsNullOrEmpty(App.ActiveOrdine.OrdineCopertinaPersonalizzata.MaterialeCopertina))
            {
                (this.DataContext as CopertineRicordi_ViewModel).SetMaterialeCopertina(App.ActiveOrdine.OrdineCopertinaPersonalizzata.MaterialeCopertina, App.ActiveOrdine.OrdineCopertinaPersonalizzata.MarcaMaterialeCopertina);
                (this.DataContext as CopertineRicordi_ViewModel).SetCopertinaFronte(App.ActiveOrdine.OrdineCopertinaPersonalizzata.ColoreCopertinaFronte);
                (this.DataContext as CopertineRicordi_ViewModel).SetCopertinaRetro(App.ActiveOrdine.OrdineCopertinaPersonalizzata.ColoreCopertinaRetro);
                (this.DataContext as CopertineRicordi_ViewModel).SetMaterialeDorso(App.ActiveOrdine.OrdineCopertinaPersonalizzata.MaterialeDorso, App.ActiveOrdine.OrdineCopertinaPersonalizzata.MarcaMaterialeDorso);
                (this.DataContext as CopertineRicordi_ViewModel).SetDorsoInserto(App.ActiveOrdine.OrdineCopertinaPersonalizzata.ColoreDorsoInserto);
                (this.DataContext as CopertineRicordi_ViewModel).SetColoreRicamo(App.ActiveOrdine.OrdineCopertinaPersonalizzata.ColoreRicamo);
                (this.DataContext as CopertineRicordi_ViewModel).SetRicordo(App.ActiveOrdine.OrdineCopertinaPersonalizzata.ClipArt, App.ActiveOrdine.OrdineCopertinaPersonalizzata.ColoreFont);

                // Text lines are copied back as plain strings. The date is parsed instead, so txt4
                // is filled only through d1's SelectedDateChanged handler.
                this.txt1.Text = App.ActiveOrdine.OrdineCopertinaPersonalizzata.Riga1;
                this.txt2.Text = App.ActiveOrdine.OrdineCopertinaPersonalizzata.Riga2;
                this.txt3.Text = App.ActiveOrdine.OrdineCopertinaPersonalizzata.Riga3;
                DateTime tempData;
                // TryParse uses the current culture. Text that does not parse clears the picker,
                // and txt4 stays empty from SetStatoComposer.
                if (DateTime.TryParse(App.ActiveOrdine.OrdineCopertinaPersonalizzata.Data.Trim(), out tempData))
                {
                    this.d1.SelectedDate = tempData;
                }
                else
                {
                    this.d1.SelectedDate = null;
                }
            }

        }
        /// <summary>
        /// Pocket counterpart of the order overload. It restores the materials, colours and clip
        /// art but no text lines or date, so those stay empty after SetStatoComposer.
        /// </summary>
        public void Load(CalroBex.LibriElement.Pocket pocket, TipoComposerCopertine Tipo)
        {
            nome1BK = "";
            nome2BK = "";
            nograzie = false;
            tipoComposer = Tipo;
            SetStatoComposer();
            App.ActivePocket.AssignCopertina(null, 0);
            imgBack.Visibility = System.Windows.Visibility.Collapsed;
            this.brdRiepilogo.Visibility = System.Windows.Visibility.Collapsed;
            // The pocket's custom cover must already exist, because its Formato drives the
            // material list and the preview size.
            Formato = pocket.CopertinaPersonalizzataPocket.Formato;
            if (this.ActualHeight > 0)
            {
                this.gridMaster.Height = this.ActualHeight - 120;
            }
            else
            {
                this.gridMaster.Height = this.Height - 120;
            }


            (this.DataContext as CopertineRicordi_ViewModel).CaricaListaMateriali(Formato);
            CalcolaDimesioneFormato(Formato);
            // As in the order overload, a cover without a material name leaves the composer at its
            // default state.
            if (!string.IsNullOrEmpty(pocket.CopertinaPersonalizzataPocket.MaterialeCopertina))
            {
                (this.DataContext as CopertineRicordi_ViewModel).SetMaterialeCopertina(pocket.CopertinaPersonalizzataPocket.MaterialeCopertina, pocket.CopertinaPersonalizzataPocket.MarcaMaterialeCopertina);
                (this.DataContext as CopertineRicordi_ViewModel).SetCopertinaFronte(pocket.CopertinaPersonalizzataPocket.ColoreCopertinaFronte);
                (this.DataContext as CopertineRicordi_ViewModel).SetCopertinaRetro(pocket.CopertinaPersonalizzataPocket.ColoreCopertinaRetro);
                (this.DataContext as CopertineRicordi_ViewModel).SetMaterialeDorso(pocket.CopertinaPersonalizzataPocket.MaterialeDorso, pocket.CopertinaPersonalizzataPocket.MarcaMaterialeDorso);
                (this.DataContext as CopertineRicordi_ViewModel).SetDorsoInserto(pocket.CopertinaPersonalizzataPocket.ColoreDorsoInserto);
                (this.DataContext as CopertineRicordi_ViewModel).SetRicordo(pocket.CopertinaPersonalizzataPocket.ClipArt, pocket.CopertinaPersonalizzataPocket.ColoreFont);
            }

        }
        /// <summary>
        /// Clears IsSelect on the clip arts that left the selection and sets it on the new ones. It
        /// then lays out the preview again, so positions, fonts, visible rows and text limits
        /// follow the new clip art.
        /// </summary>
        private void ListViewClipart_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            double rapporto = this.GetScaleFactor();
            foreach (var item in e.RemovedItems)
            {
                (item as ClipArtRicordo).IsSelect = false;
            }
            foreach (var item in e.AddedItems)
            {
                (item as ClipArtRicordo).IsSelect = true;
                CalcolaDimesioneFormato(Formato);
            }
        }
        /// <summary>
        /// Shared handler for the material lists; the ListView's Tag names the list that fired.
        /// Picking an item in the "Fronte" list also sets the back colour to the same commercial
        /// name. Picking in the "Dorso" list restores the saved spine names into SelectedInserto
        /// when either name is non-empty.
        /// </summary>
        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            double rapporto = this.GetScaleFactor();
            foreach (var item in e.RemovedItems)
            {
                (item as OggettoIEN).IsSelect = false;
            }
            foreach (var item in e.AddedItems)
            {
                (item as OggettoIEN).IsSelect = true;
                if ((sender as ListView).Tag.ToString() == "Fronte")
                {
                    (this.DataContext as CopertineRicordi_ViewModel).SetCopertinaRetro((item as OggettoIEN).NomeCommerciale);
                }
                else if ((sender as ListView).Tag.ToString() == "Dorso")
                {
                    // Both names empty means there is nothing to restore, so the insert keeps
                    // whatever names it already has.
                    if (nome1BK != "" || nome2BK != "")
                    {
                        (this.DataContext as CopertineRicordi_ViewModel).SelectedInserto.Nome1 = nome1BK;
                        (this.DataContext as CopertineRicordi_ViewModel).SelectedInserto.Nome2 = nome2BK;
                    }
                }
            }
        }
        /// <summary>
        /// Marks the colours the same way as the clip arts, and paints all four preview text blocks
        /// with the newly selected colour's brush.
        /// </summary>
        private void ListViewColor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (var item in e.RemovedItems)
            {
                (item as ColoreTestoRicordo).IsSelect = false;
            }
            foreach (var item in e.AddedItems)
            {
                (item as ColoreTestoRicordo).IsSelect = true;
                // One brush is shared by the three text rows and the date row, so all four always
                // show the same colour.
                this.txbRiga1.Foreground = this.txbRiga2.Foreground = this.txbRiga3.Foreground = this.txbRiga4.Foreground = (item as ColoreTestoRicordo).Colore;

            }
        }
        /// <summary>
        /// Parses Formato as width x height and derives rapporto, the number of preview units per
        /// layout unit. It then sizes the preview to the format's aspect ratio and places the clip
        /// art and text rows from the selected clip art's layout multiplied by rapporto. Example:
        /// "20x30" with a front 400 wide gives rapporto = 400/(20*10) = 2, so a clip art at X 15
        /// lands at 30. A child grid 600 wide gets height 600/(20/30) = 900.
        /// </summary>
        private void CalcolaDimesioneFormato(string InsertoFormato)
        {
            double Altezza;
            double Larghezza;
            // Parsing ignores case, so "20X30" also works. A format without an 'x' makes the [1]
            // index throw; a side that is not a number parses as 0.
            double.TryParse(Formato.ToLower().Split('x')[0], out Larghezza);
            double.TryParse(Formato.ToLower().Split('x')[1], out Altezza);

            // A width above 90 is taken to be in millimetres and both sides are scaled down, so
            // "200x300" becomes 20x30.
            if (Larghezza > 90)
            {
                Larghezza = Larghezza / 10;
                Altezza = Altezza / 10;
            }

            // Layout values stored in a clip art use a scale on which the front is Larghezza × 10
            // units wide.
            double rapporto = this.grFronte.ActualWidth / (Larghezza * 10);

            (this.viewCopertina.Child as Grid).Height = (this.viewCopertina.Child as Grid).ActualWidth / (Larghezza / Altezza);


            // Without a selected clip art, only the face border thickness at the end of the method
            // is updated.
            if ((this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo != null)
            {
                this.imgClip.Width = ((this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.LayoutClipart.Width) * rapporto;
                this.imgClip.Height = (this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.LayoutClipart.Height * rapporto;
                Canvas.SetLeft(this.imgClip, (this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.LayoutClipart.X * rapporto);
                Canvas.SetTop(this.imgClip, (this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.LayoutClipart.Y * rapporto);
                AdattadimensioniRighe(rapporto);
                // A position of -1000 or lower marks a row as unused in this clip art, and its
                // panel collapses.
                this.stcRiga1.Visibility = ((this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.PosRiga1 > -1000) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                this.stcRiga2.Visibility = ((this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.PosRiga2 > -1000) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                this.stcRiga3.Visibility = ((this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.PosRiga3 > -1000) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                this.stcData.Visibility = ((this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.PosData > -1000) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                this.txbRiga3.FontSize = (this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.FontSizeRiga3 * rapporto;
                this.txbRiga4.FontSize = (this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.FontSizeData * rapporto;

                // Matches the clip art's FontFamily name against the part of each available font's
                // name after '#', ignoring spaces. If no font matches, the text blocks keep their
                // previous font. A font name with no '#' makes the [1] index throw.
                foreach (FontFamily item in (this.DataContext as CopertineRicordi_ViewModel).FontsCopertine)
                {
                    if (item.ToString().Split('#')[1].Replace(" ", "") == (this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.FontFamily.Replace(" ", ""))
                    {
                        this.txbRiga1.FontFamily = this.txbRiga2.FontFamily = this.txbRiga3.FontFamily = this.txbRiga4.FontFamily = item;
                        break;
                    }
                }
                // While the date row is hidden, its text is parked in datavalue and txt4 is
                // cleared, so Conferma_Click (which saves txt4) stores no date. Once the row is
                // visible again, the parked text comes back.
                if (this.stcData.Visibility == Visibility.Collapsed)
                {
                    if (this.txt4.Text != "")
                    {
                        this.datavalue = this.txt4.Text;
                        this.txt4.Text = "";
                    }
                }
                else
                {
                    if (datavalue != "")
                    {
                        this.txt4.Text = datavalue;
                    }
                }
                // MaxLength only limits typing, so text already longer than the clip art's limit
                // is cut here. For example, 15 characters with a limit of 12 keeps the first 12.
                this.txt1.MaxLength = this.txt2.MaxLength = this.txt3.MaxLength = (this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.MaxLength;
                if (this.txt1.Text.Length > this.txt1.MaxLength)
                {
                    this.txt1.Text = this.txt1.Text.Substring(0, this.txt1.MaxLength);
                }
                if (this.txt2.Text.Length > this.txt2.MaxLength)
                {
                    this.txt2.Text = this.txt2.Text.Substring(0, this.txt2.MaxLength);
                }
                if (this.txt3.Text.Length > this.txt3.MaxLength)
                {
                    this.txt3.Text = this.txt3.Text.Substring(0, this.txt3.MaxLength);
                }
                (this.DataContext as CopertineRicordi_ViewModel).SelectedColor = null;
                (this.DataContext as CopertineRicordi_ViewModel).SelectedColor = (this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.Colori[0];
                // Each text block is measured and arranged again right away, so the new font, size
                // and position show without waiting for the next layout pass.
                this.txbRiga1.InvalidateMeasure();
                this.txbRiga1.InvalidateArrange();
                this.txbRiga1.UpdateLayout();
                this.txbRiga2.InvalidateMeasure();
                this.txbRiga2.InvalidateArrange();
                this.txbRiga2.UpdateLayout();
                this.txbRiga3.InvalidateMeasure();
                this.txbRiga3.InvalidateArrange();
                this.txbRiga3.UpdateLayout();
                this.txbRiga4.InvalidateMeasure();
                this.txbRiga4.InvalidateArrange();
                this.txbRiga4.UpdateLayout();
            }

            (this.grFronte.Parent as Border).BorderThickness = new Thickness(1 / this.GetScaleFactor());
            (this.grRetro.Parent as Border).BorderThickness = new Thickness(1 / this.GetScaleFactor());
            (this.grDorso.Parent as Border).BorderThickness = new Thickness(1 / this.GetScaleFactor());
        }
        /// <summary>
        /// Places the four rows vertically from the clip art's positions times rapporto. The date
        /// row uses the larger of PosRiga1 and PosData, so it is never placed above row 1. For
        /// example, PosRiga1 50 and PosData 30 with rapporto 2 put the date at 100. Every row
        /// starts at the front's left edge and is as wide as the front.
        /// </summary>
        private void AdattadimensioniRighe(double rapporto)
        {
            Canvas.SetTop(this.txbRiga1, (this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.PosRiga1 * rapporto);
            Canvas.SetTop(this.txbRiga2, (this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.PosRiga2 * rapporto);
            Canvas.SetTop(this.txbRiga3, (this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.PosRiga3 * rapporto);
            Canvas.SetTop(this.txbRiga4, Math.Max((this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.PosRiga1, (this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.PosData) * rapporto);

            Canvas.SetLeft(this.txbRiga1, 0);
            Canvas.SetLeft(this.txbRiga2, 0);
            Canvas.SetLeft(this.txbRiga3, 0);
            Canvas.SetLeft(this.txbRiga4, 0);

            this.txbRiga1.FontSize = (this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.FontSizeRiga1 * rapporto;
            this.txbRiga2.FontSize = (this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.FontSizeRiga2 * rapporto;
            this.txbRiga3.FontSize = (this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.FontSizeRiga3 * rapporto;
            this.txbRiga4.FontSize = (this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.FontSizeData * rapporto;

            this.txbRiga1.Width = this.grFronte.ActualWidth;
            this.txbRiga2.Width = this.grFronte.ActualWidth;
            this.txbRiga3.Width = this.grFronte.ActualWidth;
            this.txbRiga4.Width = this.grFronte.ActualWidth;


        }

        private void Inserto_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Ratio of viewCopertina's on-screen width to its child's layout width. For example, 300
        /// shown for a child 600 wide gives 0.5. CalcolaDimesioneFormato sets each face border to 1
        /// / this value (here 2), so the border is drawn about one unit wide after scaling. Returns
        /// NaN when there is no FrameworkElement child.
        /// </summary>
        public double GetScaleFactor()
        {
            if (this.viewCopertina.Child == null || !(this.viewCopertina.Child is FrameworkElement))
                return double.NaN;

            var child = this.viewCopertina.Child as FrameworkElement;
            return this.viewCopertina.ActualWidth / child.ActualWidth;

        }
        #endregion

        /// <summary>
        /// Discards the cover after the user confirms. A Professionale composer clears the order's
        /// cover. A Genitori composer clears the pocket's cover, and also the order's cover if that
        /// one was saved as a Genitori cover. It then navigates according to the host in Tag, and
        /// finally raises the closed event.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Boolean rifaCarrello = false;
            // Answering No leaves everything unchanged; only Yes continues.
            if (System.Windows.MessageBox.Show("Attenzione! continuando tutte le modifiche e/o la copertina creata saranno eliminate.\r\nContinuare?", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }
            
            if (tipoComposer == TipoComposerCopertine.Professionale)
            {
                // This branch requires App.ActiveOrdine to be non-null.
                App.ActiveOrdine.OrdineCopertinaPersonalizzata = null;
            }
            else if (tipoComposer == TipoComposerCopertine.Genitori)
            {
                if (App.ActivePocket != null)
                {
                    App.ActivePocket.CopertinaPersonalizzataPocket = null;
                }
                if (App.ActiveOrdine != null)
                {
                    if (App.ActiveOrdine.OrdineCopertinaPersonalizzata != null)
                    {
                        // Compares the stored TipoCopertina with the enum name; Conferma_Click
                        // stores "Genitori" for this type, so a cover saved from a Genitori
                        // composer matches.
                        if (App.ActiveOrdine.OrdineCopertinaPersonalizzata.TipoCopertina == TipoComposerCopertine.Genitori.ToString())
                        {
                            App.ActiveOrdine.OrdineCopertinaPersonalizzata = null;
                            // Records that the order's cover was removed, so the cart path below
                            // reopens cover selection for the order.
                            rifaCarrello = true;
                        }
                    }
                }
            }

            // Hosts are tested in this order: cart view, then a Grid, then, for any other host
            // such as SceltaCopertine, by composer type.
            if (this.Tag is CarrelloView.CarrelloView)
            {
                if (tipoComposer == TipoComposerCopertine.Professionale)
                {
                    // A Professionale composer opened from the cart goes back to cover selection
                    // for the order's format.
                    App.h5Main.ShowSceltaCopertine(App.ActiveOrdine.NodoFormato, ProvenienzaOrdine.Carrello);

                }
                else
                {
                    if (App.ActivePocket != null)
                    {
                        App.h5Main.ShowCarrello();
                    }
                    else if (App.ActiveOrdine != null)
                    {
                        // With an order but no pocket, the cart only reopens cover selection when
                        // a Genitori cover was actually removed; otherwise nothing is shown.
                        if (rifaCarrello)
                        {
                            App.h5Main.ShowSceltaCopertine(App.ActiveOrdine.NodoFormato, ProvenienzaOrdine.Carrello);
                        }
                    }
                }
            }
            else if (this.Tag is Grid)
            {
                // The composer removes itself only when the Tag grid is its real parent, as set up
                // by the factory methods, and is also collapsed.
                if (this.Tag == this.Parent)
                {
                    (this.Parent as Grid).Children.Remove(this);
                    this.Visibility = Visibility.Collapsed;
                }
            }
            else if (tipoComposer == TipoComposerCopertine.Professionale)
            {
                // With no format node on the order, the composer area is hidden and the
                // SceltaCopertine filters come back; with a node, cover selection opens for that
                // format.
                if (App.ActiveOrdine.NodoFormato == null)
                {
                    App.h5Main.GridCopertineRicordi.Visibility = Visibility.Collapsed;
                    if (this.Tag is SceltaCopertine)
                    {
                        (this.Tag as SceltaCopertine).gridFiltri.Visibility = Visibility.Visible;
                        (this.Tag as SceltaCopertine).imgBack.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    App.h5Main.ShowSceltaCopertine(App.ActiveOrdine.NodoFormato, ProvenienzaOrdine.Ordine);
                }
            }
            else if (tipoComposer == TipoComposerCopertine.Genitori)
            {
                if (App.ActivePocket == null)
                {
                    App.h5Main.GridCopertineRicordi.Visibility = Visibility.Collapsed;
                    if (this.Tag is SceltaCopertine)
                    {
                        (this.Tag as SceltaCopertine).gridFiltri.Visibility = Visibility.Visible;
                        (this.Tag as SceltaCopertine).imgBack.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    // The pocket's format id is looked up in the price list. If no node is found,
                    // no navigation happens.
                    NodoValueFormatoInfo n = App.Listino.GetNodoByFormato(App.ActivePocket.IdFormato);
                    if (n != null)
                    {
                        App.h5Main.ShowSceltaCopertine(n, ProvenienzaOrdine.Pocket);
                    }
                }
            }
            
            // The closed event fires on every path past the confirmation dialog, whatever the
            // host.
            if(CopertineRicordiComposerClosed!=null )
            {
                CopertineRicordiComposerClosed.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// The price is recalculated only once the control is loaded, which skips the selection
        /// changes raised while it is still initialising.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.IsLoaded)
            {
                (this.DataContext as CopertineRicordi_ViewModel).AggiornaPrezzo();
            }
        }

        /// <summary>
        /// Shows the summary panel only when the view model reports the composition complete;
        /// otherwise the click does nothing.
        /// </summary>
        private void Aggiungi_Al_Carrello_Click(object sender, RoutedEventArgs e)
        {
            if (!((CopertineRicordi_ViewModel)DataContext).IsCompleted())
                return;

            this.brdRiepilogo.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Hides the composer area and, for a SceltaCopertine host, brings its filters back and
        /// hides its back image.
        /// </summary>
        private void imgBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            App.h5Main.GridCopertineRicordi.Visibility = Visibility.Collapsed;
            if (this.Tag is SceltaCopertine)
            {
                (this.Tag as SceltaCopertine).gridFiltri.Visibility = Visibility.Visible;
                (this.Tag as SceltaCopertine).imgBack.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Saves the composition. The price goes into the SceltaCopertine's view model as a
        /// CopertinaPersonalizzata and as an accessory in its summary. Then a
        /// CopertinaProPersonalizzata is built from the view model's selections and the trimmed
        /// text boxes, and stored on the order or the pocket. The selected cover material, spine
        /// material, colours, clip art and text colour are all dereferenced, so each must be set.
        /// Afterwards the method navigates by host and raises the closed event.
        /// </summary>
        private void Conferma_Click(object sender, RoutedEventArgs e)
        {
            CopertineRicordi_ViewModel vm = this.DataContext as CopertineRicordi_ViewModel;
            App.h5Main.GridCopertineRicordi.Visibility = Visibility.Collapsed;
            if (this.Tag is SceltaCopertine)
            {
                ((this.Tag as SceltaCopertine).DataContext as CopertineVM).CopertinaPersSelezionata = new CopertinaPersonalizzata();
                ((this.Tag as SceltaCopertine).DataContext as CopertineVM).CopertinaPersSelezionata.Prezzo = vm.PrezzoTotale;
            }
            // Accessory entry carrying the view model's total price, written to the
            // SceltaCopertine summary below.
            AccessorioProfessionale copertina = new AccessorioProfessionale()
            {
                Descrizione = "Copertina Linea Design",
                IDFormato = 14089,
                Iniziali = null,
                Nome = "Copertina Linea Design",
                Prezzo = vm.PrezzoTotale,
            };
            if (this.Tag is SceltaCopertine)
            {
                ((this.Tag as SceltaCopertine).DataContext as CopertineVM).SelectedRiepilogo.CopertinaPro = copertina;
            }

            // Professionale maps to "Professionale", Genitori to "Genitori", and any other type to
            // the third string. Button_Click compares this stored value with the enum name.
            string tipoCopertina = tipoComposer == TipoComposerCopertine.Professionale ? "Professionale" : (tipoComposer == TipoComposerCopertine.Genitori ? "Genitori" : "Linea Design");
            OggettoIEN dorso = vm.SelectedMaterialeDorso;

            if (tipoComposer == TipoComposerCopertine.Professionale)
            {
                App.ActiveOrdine.AssignCopertina(null, 0);
                // ScriptFormato joins FormatoLibro, the cover material's CodiceListino, the
                // literal "PLANCIA|" and FormatoLibro again; for example, FormatoLibro "A" and
                // code "B" give "ABPLANCIA|A". Fields ending in Cliente take each item's Nome,
                // while the others take NomeCommerciale.
                App.ActiveOrdine.OrdineCopertinaPersonalizzata = new CopertinaProPersonalizzata()
                {
                    TipoCopertina = tipoCopertina,
                    Formato = Formato,
                    IDFormato = 14089,
                    ScriptFormato = vm.FormatoLibro + vm.SelectedMaterialeCopertina.CodiceListino + "PLANCIA|" + vm.FormatoLibro,
                    MaterialeCopertina = vm.SelectedMaterialeCopertina.NomeCommerciale,
                    MaterialeCopertinaCliente = vm.SelectedMaterialeCopertina.Nome,
                    MaterialeDorso = dorso.NomeCommerciale,
                    MaterialeDorsoCliente = dorso.Nome,
                    MarcaMaterialeCopertina = vm.SelectedMaterialeCopertina.Marca,
                    MarcaMaterialeDorso = dorso.Marca,
                    ColoreCopertinaFronte = vm.SelectedCopertinaFronte.NomeCommerciale,
                    ColoreCopertinaRetro = vm.SelectedCopertinaRetro.NomeCommerciale,
                    ColoreDorsoInserto = vm.SelectedDorso.NomeCommerciale,
                    ColoreCopertinaFronteCliente = vm.SelectedCopertinaFronte.Nome,
                    ColoreCopertinaRetroCliente = vm.SelectedCopertinaRetro.Nome,
                    ColoreDorsoInsertoCliente = vm.SelectedDorso.Nome,
                    Stile = "Linea Design",
                    Riga1 = this.txt1.Text.Trim(),
                    Riga2 = this.txt2.Text.Trim(),
                    Riga3 = this.txt3.Text.Trim(),
                    Data = this.txt4.Text.Trim(),
                    Font = vm.SelectedClipArtRicordo.FontFamily,
                    ColoreFont = vm.SelectedColor.Nome,
                    ClipArt = vm.SelectedClipArtRicordo.Nome,
                };
            }
            else if (tipoComposer == TipoComposerCopertine.Genitori)
            {
                // For Genitori the pocket takes priority. When both a pocket and an order are
                // active, only the pocket receives the cover.
                if (App.ActivePocket != null)
                {
                    App.ActivePocket.AssignCopertina(null, 0);
                    App.ActivePocket.CopertinaPersonalizzataPocket = new CopertinaProPersonalizzata()
                    {
                        TipoCopertina = tipoCopertina,
                        Formato = Formato,
                        IDFormato = 14089,
                        ScriptFormato = vm.FormatoLibro + vm.SelectedMaterialeCopertina.CodiceListino + "PLANCIA|" + vm.FormatoLibro,
                        MaterialeCopertina = vm.SelectedMaterialeCopertina.NomeCommerciale,
                        MaterialeDorso = dorso.NomeCommerciale,
                        MaterialeCopertinaCliente = vm.SelectedMaterialeCopertina.Nome,
                        MaterialeDorsoCliente = dorso.Nome,
                        MarcaMaterialeCopertina = vm.SelectedMaterialeCopertina.Marca,
                        MarcaMaterialeDorso = dorso.Marca,
                        ColoreCopertinaFronte = vm.SelectedCopertinaFronte.NomeCommerciale,
                        ColoreCopertinaRetro = vm.SelectedCopertinaRetro.NomeCommerciale,
                        ColoreDorsoInserto = vm.SelectedDorso.NomeCommerciale,
                        ColoreCopertinaFronteCliente = vm.SelectedCopertinaFronte.Nome,
                        ColoreCopertinaRetroCliente = vm.SelectedCopertinaRetro.Nome,
                        ColoreDorsoInsertoCliente = vm.SelectedDorso.Nome,
                        Stile = "Linea Design",
                        Riga1 = this.txt1.Text.Trim(),
                        Riga2 = this.txt2.Text.Trim(),
                        Riga3 = this.txt3.Text.Trim(),
                        Data = this.txt4.Text.Trim(),
                        Font = vm.SelectedClipArtRicordo.FontFamily,
                        ColoreFont = vm.SelectedColor.Nome,
                        ClipArt = vm.SelectedClipArtRicordo.Nome,
                    };
                }
                else if (App.ActiveOrdine != null)
                {
                    App.ActiveOrdine.AssignCopertina(null, 0);
                    App.ActiveOrdine.OrdineCopertinaPersonalizzata = new CopertinaProPersonalizzata()
                    {
                        TipoCopertina = tipoCopertina,
                        Formato = Formato,
                        IDFormato = 14089,
                        ScriptFormato = vm.FormatoLibro + vm.SelectedMaterialeCopertina.CodiceListino + "PLANCIA|" + vm.FormatoLibro,
                        MaterialeCopertina = vm.SelectedMaterialeCopertina.NomeCommerciale,
                        MaterialeDorso = dorso.NomeCommerciale,
                        MaterialeCopertinaCliente = vm.SelectedMaterialeCopertina.Nome,
                        MaterialeDorsoCliente = dorso.Nome,
                        MarcaMaterialeCopertina = vm.SelectedMaterialeCopertina.Marca,
                        MarcaMaterialeDorso = dorso.Marca,
                        ColoreCopertinaFronte = vm.SelectedCopertinaFronte.NomeCommerciale,
                        ColoreCopertinaRetro = vm.SelectedCopertinaRetro.NomeCommerciale,
                        ColoreDorsoInserto = vm.SelectedDorso.NomeCommerciale,
                        ColoreCopertinaFronteCliente = vm.SelectedCopertinaFronte.Nome,
                        ColoreCopertinaRetroCliente = vm.SelectedCopertinaRetro.Nome,
                        ColoreDorsoInsertoCliente = vm.SelectedDorso.Nome,
                        Stile = "Linea Design",
                        Riga1 = this.txt1.Text.Trim(),
                        Riga2 = this.txt2.Text.Trim(),
                        Riga3 = this.txt3.Text.Trim(),
                        Data = this.txt4.Text.Trim(),
                        Font = vm.SelectedClipArtRicordo.FontFamily,
                        ColoreFont = vm.SelectedColor.Nome,
                        ClipArt = vm.SelectedClipArtRicordo.Nome,
                    };
                }
            }

            // A SceltaCopertine host is told to assign the new professional cover; a cart host is
            // shown again.
            if (this.Tag is SceltaCopertine)
            {
                (this.Tag as SceltaCopertine).AssegnaCopertinaPro(false);
            }
            if (this.Tag is CarrelloView.CarrelloView)
            {
                App.h5Main.ShowCarrello();
            }
            // As in Button_Click, the composer removes itself only from the grid that is both its
            // Tag and its parent.
            if (this.Tag is Grid && this.Tag == this.Parent)
            {
                (this.Parent as Grid).Children.Remove(this);
                this.Visibility = Visibility.Collapsed;
            }
            if (CopertineRicordiComposerClosed != null)
            {
                CopertineRicordiComposerClosed.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Hides the summary panel without saving anything.
        /// </summary>
        private void Annulla_Click(object sender, RoutedEventArgs e)
        {
            this.brdRiepilogo.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Opens the link's URI through Process.Start, which hands it to the system's default
        /// handler.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            System.Diagnostics.Process.Start(e.Uri.ToString());
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Makes every child of the colour grid visible and clears the four text boxes, the parked
        /// date text and the date picker. Clearing datavalue as well stops CalcolaDimesioneFormato
        /// from restoring an old date into txt4.
        /// </summary>
        private void SetStatoComposer()
        {
            foreach (UIElement item in this.gridColorCopertine.Children)
			{
                item.Visibility=  Visibility.Visible;
			}
            this.txt1.Text = "";
            this.txt2.Text = "";
            this.txt3.Text = "";
            this.txt4.Text = "";
            this.datavalue = "";
            this.d1.SelectedDate = null;
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void Txt1_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Writes the picked date, in the culture's short date format with '/' replaced by '.',
        /// into both txt4 and datavalue. Clearing the picker leaves txt4 as it is;
        /// Path_MouseLeftButtonUp is what clears the date.
        /// </summary>
        private void D1_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.d1.SelectedDate.HasValue)
            {
                this.datavalue = this.txt4.Text = this.d1.SelectedDate.Value.ToShortDateString().Replace("/", ".");
            }
        }

        /// <summary>
        /// Puts the clip art, cover material and spine material back to the first item of each
        /// list, or leaves them null when a list is null or empty. It then clears the texts and
        /// lays out the preview again.
        /// </summary>
        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            (this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo = null;
            (this.DataContext as CopertineRicordi_ViewModel).SelectedMaterialeCopertina = null;
            (this.DataContext as CopertineRicordi_ViewModel).SelectedMaterialeDorso = null;
            if ((this.DataContext as CopertineRicordi_ViewModel).Cliparts != null)
            {
                if ((this.DataContext as CopertineRicordi_ViewModel).Cliparts.Count > 0)
                {
                    (this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo = (this.DataContext as CopertineRicordi_ViewModel).Cliparts[0];
                }
            }
            if ((this.DataContext as CopertineRicordi_ViewModel).MaterialiCopertine != null)
            {
                if ((this.DataContext as CopertineRicordi_ViewModel).MaterialiCopertine.Count > 0)
                {
                    (this.DataContext as CopertineRicordi_ViewModel).SelectedMaterialeCopertina = (this.DataContext as CopertineRicordi_ViewModel).MaterialiCopertine[0];
                }
            }
            if ((this.DataContext as CopertineRicordi_ViewModel).MaterialiDorsi != null)
            {
                if ((this.DataContext as CopertineRicordi_ViewModel).MaterialiDorsi.Count > 0)
                {
                    (this.DataContext as CopertineRicordi_ViewModel).SelectedMaterialeDorso = (this.DataContext as CopertineRicordi_ViewModel).MaterialiDorsi[0];
                }
            }
            
            SetStatoComposer();
            CalcolaDimesioneFormato(Formato);            
        }

        /// <summary>
        /// The step comes from the button's Tag; text that is not a number gives 0. Each ticked box
        /// adds the step to one layout value of the selected clip art (row positions, font sizes,
        /// clip art X, Y and size) and shows the new value in its text box. The changes are made on
        /// the selected clip art object itself, and the preview is laid out again at the end.
        /// </summary>
        private void Aumenta_Click(object sender, RoutedEventArgs e)
        {
            int passo = 0;
            int.TryParse((sender as Button).Tag.ToString(), out passo);
            if (this.cb1.IsChecked.Value)
            {
                (this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.PosRiga1 += passo;
                this.txtYR1.Text = (this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.PosRiga1.ToString();
            }
            if (this.cb2.IsChecked.Value)
            {
                (this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.PosRiga2 += passo;
                this.txtYR2.Text = (this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.PosRiga2.ToString();
            }
            if (this.cb3.IsChecked.Value)
            {
                (this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.PosRiga3 += passo;
                this.txtYR3.Text = (this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.PosRiga3.ToString();
            }
            if (this.cb4.IsChecked.Value)
            {
                (this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.PosData += passo;
                this.txtYR4.Text = (this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.PosData.ToString();
            }
            if (this.cb5.IsChecked.Value)
            {
                (this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.FontSizeRiga1 += passo;
                this.txtFR1.Text = (this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.FontSizeRiga1.ToString();
            }
            if (this.cb6.IsChecked.Value)
            {
                (this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.FontSizeRiga2 += passo;
                this.txtFR2.Text = (this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.FontSizeRiga2.ToString();
            }
            if (this.cb7.IsChecked.Value)
            {
                (this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.FontSizeRiga3 += passo;
                this.txtFR3.Text = (this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.FontSizeRiga3.ToString();
            }
            if (this.cb8.IsChecked.Value)
            {
                (this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.FontSizeData += passo;
                this.txtFData.Text = (this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.FontSizeData.ToString();
            }
            // Rect is a struct, so q is a copy; the changes take effect only when q is written
            // back to LayoutClipart after the checks.
            Rect q = (this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.LayoutClipart;
            // The aspect ratio is taken before any change, so resizing keeps proportions. For
            // example, width 100 and height 50 with a step of 10 become 110 by 55.
            Double aspectRatio = q.Width / q.Height;
            if (this.cb9.IsChecked.Value)
            {                
                q.X += passo;
                this.txtXClip.Text = q.X.ToString();
            }
            if (this.cb10.IsChecked.Value)
            {                                
                q.Y += passo;
                this.txtYClip.Text = q.Y.ToString();
            }
            if (this.cb11.IsChecked.Value)
            {
                q.Width += passo;
                q.Height += (passo / aspectRatio);
                this.txtWClip.Text = q.Width.ToString();
                this.txtHClip.Text = q.Height.ToString();
            }
            if (this.cb12.IsChecked.Value)
            {
                q.Height += passo;
                // When height is the driver, width follows: height 50 and width 100 with a step of
                // 10 become 60 by 120.
                q.Width += (passo * aspectRatio);
                this.txtWClip.Text = q.Width.ToString();
                this.txtHClip.Text = q.Height.ToString();
            }


            (this.DataContext as CopertineRicordi_ViewModel).SelectedClipArtRicordo.LayoutClipart = q;
            // Lays out the preview again so the edited layout values appear at once.
            CalcolaDimesioneFormato(Formato);
        }

        private void Txt1_KeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// Clears the date everywhere: picker, txt4 and the parked copy, so no later layout pass
        /// restores it.
        /// </summary>
        private void Path_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.d1.SelectedDate = null;
            this.txt4.Text = "";
            this.datavalue = "";
        }

        /// <summary>
        /// The button always shows the side it will switch to, and txtCopLato shows the current
        /// side. On the back, the text rows and clip art are hidden (Hidden keeps their space) and
        /// b3 is dimmed and disabled.
        /// </summary>
        private void Cambia_Lato_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as Button).Content.ToString().ToLower() == "retro")
            {
                (sender as Button).Content = "Fronte";
                this.txtCopLato.Text = "Retro";
                this.txbRiga1.Visibility = this.txbRiga2.Visibility = this.txbRiga3.Visibility = this.txbRiga4.Visibility = this.imgClip.Visibility = Visibility.Hidden;
                this.b3.Opacity = 0.7;
                this.b3.IsEnabled = false;
            }
            else
            {
                (sender as Button).Content = "Retro";
                this.txtCopLato.Text = "Fronte";
                this.txbRiga1.Visibility = this.txbRiga2.Visibility = this.txbRiga3.Visibility = this.txbRiga4.Visibility = this.imgClip.Visibility = Visibility.Visible;
                this.b3.Opacity = 1.0;
                this.b3.IsEnabled = true;
            }
        }

        /// <summary>
        /// Replaces Formato with the typed text and lays out the preview again. Text without an 'x'
        /// makes CalcolaDimesioneFormato throw.
        /// </summary>
        private void Ridimensiona_Click(object sender, RoutedEventArgs e)
        {
            this.Formato = this.txtFormatoResize.Text;
            this.CalcolaDimesioneFormato(this.txtFormatoResize.Text);
        }
    }
}
