/*
 * Lets the user design a foil-line photo-book cover: choose cover and spine materials and colours,
 * a clipart layout, up to three text lines and a date, preview them scaled on a front panel, and
 * save the result as a CopertinaProPersonalizzata on the active order or pocket. Three static
 * factories size a new instance to a host Grid, call the matching Load overload and add it on top
 * of that grid. The view model in DataContext holds the lists and selections. The Formato field
 * and tipoComposer are shared by every handler. Tag holds the host (a Grid, a SceltaCopertine or a
 * CarrelloView) and decides where closing or confirming navigates. Both closing paths end by
 * raising CopertineFoilComposerClosed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CommonData;
using CalroBex;
using TorvoLin.ViewModel;


namespace TorvoLin.MyUserControl
{
    /// <summary>
    /// Logica di interazione per CopertineFoilComposer.xaml
    /// </summary>
    public partial class CopertineFoilComposer : UserControl
    {
        /// <summary>
        /// All text rows and the date row start collapsed; CalcolaDimesioneFormato shows rows 1–3
        /// and the date only once a clipart with valid positions is selected. The limit of 13
        /// characters holds until a clipart's own MaxLength replaces it on the first three boxes.
        /// </summary>
        public CopertineFoilComposer()
        {
            InitializeComponent();
            stcRiga1.Visibility = System.Windows.Visibility.Collapsed;
            stcRiga2.Visibility = System.Windows.Visibility.Collapsed;
            stcRiga3.Visibility = System.Windows.Visibility.Collapsed;
            stcRiga4.Visibility = System.Windows.Visibility.Collapsed;
            stcData.Visibility = System.Windows.Visibility.Collapsed;
            txt1.MaxLength = 13;
            txt2.MaxLength = 13;
            txt3.MaxLength = 13;
            txt4.MaxLength = 13;


        }

        /// <summary>
        /// Raised at the end of Button_Click (after the user confirms) and of Conferma_Click, so
        /// the owner can react after the overlay has navigated away or removed itself.
        /// </summary>
        public event EventHandler CopertineFoilComposerClosed;


        /// <summary>
        /// Cover size as "WIDTHxHEIGHT" (for example "20x30"), set by each Load and parsed by
        /// CalcolaDimesioneFormato, which needs an 'x' in it before it runs.
        /// </summary>
        private string Formato = "";
        /// <summary>
        /// Decides where Conferma_Click stores the cover: Professionale writes to the active order;
        /// Genitori writes to the active pocket if there is one, otherwise to the active order.
        /// </summary>
        private TipoComposerCopertine tipoComposer = TipoComposerCopertine.Professionale;
        private bool nograzie = false;

        /// <summary>
        /// Both are emptied on every Load; whenever either holds text, choosing an item in the list
        /// tagged "Dorso" copies both onto the view model's SelectedInserto.
        /// </summary>
        private string nome1BK = "";
        private string nome2BK = "";
        /// <summary>
        /// Width and Height are copied from the host grid and Measure/Arrange run before Load, so
        /// ActualWidth/ActualHeight are already non-zero when Load sizes gridMaster and
        /// CalcolaDimesioneFormato measures grFronte. Tag is set only after Load, so the
        /// SceltaCopertine branch inside Load is not taken on this path. Spanning 100 rows and
        /// columns lets the control cover the whole grid, and Z-index 5000 keeps it above the other
        /// children. Because Tag is the grid, closing or confirming later removes the control from
        /// it.
        /// </summary>
        public static CopertineFoilComposer CreateCopertineFoilComposer(string Formato, TipoComposerCopertine Tipo, Grid mainGrid)
        {

            CopertineFoilComposer temp = new CopertineFoilComposer();
            temp.Width = mainGrid.ActualWidth;
            temp.Height = mainGrid.ActualHeight;
            temp.Measure(Utility.SizeSafe(temp.Width, temp.Height));
            temp.Arrange(new Rect(Utility.SizeSafe(temp.Width, temp.Height)));
            temp.Load(Formato, Tipo);
            temp.Tag = mainGrid;
            Grid.SetColumnSpan(temp, 100);
            Grid.SetRowSpan(temp, 100);
            Panel.SetZIndex(temp, 5000);//metto la panel al sopra dell'ordine in sezione
            mainGrid.Children.Add(temp);


            return temp;
            

        }

        /// <summary>
        /// Same setup as the format overload, but Load restores the custom cover already saved on
        /// the order, for editing it from the cart.
        /// </summary>
        public static CopertineFoilComposer CreateCopertineFoilComposer(CalroBex.StoreElement.Ordine ord, TipoComposerCopertine Tipo, Grid mainGrid)
        {

            CopertineFoilComposer temp = new CopertineFoilComposer();
            temp.Width = mainGrid.ActualWidth;
            temp.Height = mainGrid.ActualHeight;
            temp.Measure(Utility.SizeSafe(temp.Width, temp.Height));
            temp.Arrange(new Rect(Utility.SizeSafe(temp.Width, temp.Height)));
            temp.Load(ord, Tipo);
            temp.Tag = mainGrid;
            Grid.SetColumnSpan(temp, 100);
            Grid.SetRowSpan(temp, 100);
            Panel.SetZIndex(temp, 5000);//metto la panel al sopra dell'ordine in sezione
            mainGrid.Children.Add(temp);


            return temp;


        }

        /// <summary>
        /// Same setup as the other factories, but Load restores the custom cover saved on the
        /// pocket.
        /// </summary>
        public static CopertineFoilComposer CreateCopertineFoilComposer(CalroBex.LibriElement.Pocket pocket, TipoComposerCopertine Tipo, Grid mainGrid)
        {

            CopertineFoilComposer temp = new CopertineFoilComposer();
            temp.Width = mainGrid.ActualWidth;
            temp.Height = mainGrid.ActualHeight;
            temp.Measure(Utility.SizeSafe(temp.Width, temp.Height));
            temp.Arrange(new Rect(Utility.SizeSafe(temp.Width, temp.Height)));
            temp.Load(pocket, Tipo);
            temp.Tag = mainGrid;
            Grid.SetColumnSpan(temp, 100);
            Grid.SetRowSpan(temp, 100);
            Panel.SetZIndex(temp, 5000);//metto la panel al sopra dell'ordine in sezione
            mainGrid.Children.Add(temp);


            return temp;


        }


        /// <summary>
        /// The two special names are mapped, case-insensitively, to "20x30" and "30x30" so they can
        /// be split on 'x'; any other string is kept as given.
        /// </summary>
        public void Load(string Formato, TipoComposerCopertine Tipo)
        {
            if (Formato.ToLower() == "autore2030")
            {
                Formato = "20x30";
            }
            else if (Formato.ToLower() == "autore30")
            {
                Formato = "30x30";
            }
            // Clears state left by an earlier use of the same instance before loading a new
            // format.
            nome1BK = "";
            nome2BK = "";
            nograzie = false;
            tipoComposer = Tipo;
            brdRiepilogo.Visibility = System.Windows.Visibility.Collapsed;

            this.Formato = Formato;
            // Reached only when a caller set Tag to a SceltaCopertine before calling Load. The
            // chooser's selections are cleared first. If the chooser sits inside a BookComposer,
            // the chooser is hidden, this control is raised, and Tag is moved to the composer's
            // mainGrid. For Professionale, a second composer is also created over that grid. The
            // method then returns without loading materials into this instance.
            if (Tag is SceltaCopertine)
            {
                (((SceltaCopertine)Tag).DataContext as CopertineVM).SelectedCopertinaPro = null;
                (((SceltaCopertine)Tag).DataContext as CopertineVM).ColoriCopertinePro = null;
                (((SceltaCopertine)Tag).DataContext as CopertineVM).CopertinaSelezionata = null;

                
               

                // The parent search runs twice, once here as a test and again on the next line to
                // read mainGrid.
                if (CommonData.FindHelper.TryFindParent<Composer.BookComposer>((SceltaCopertine)Tag) != null)
                {
                    Grid mainGrid = CommonData.FindHelper.TryFindParent<Composer.BookComposer>((SceltaCopertine)Tag).mainGrid;
                    ((SceltaCopertine)Tag).Visibility = System.Windows.Visibility.Collapsed;
                    Panel.SetZIndex(this, 12000);

                    Tag = mainGrid;

                    if (tipoComposer == TipoComposerCopertine.Professionale)
                    {
                        // The new cover carries only the format and is assigned before the factory
                        // call, because Load(Ordine) reads Formato from
                        // OrdineCopertinaPersonalizzata.
                        App.ActiveOrdine.OrdineCopertinaPersonalizzata = new CopertinaProPersonalizzata
                        { Formato = Formato };
                        CreateCopertineFoilComposer(App.ActiveOrdine, TipoComposerCopertine.Full, mainGrid);
                    }

                    return;

                }
               
            }
          
            // Leaves 120 units of the control's height for the rest of the layout; for example, an
            // ActualHeight of 800 gives gridMaster 680.
            gridMaster.Height = this.ActualHeight - 120;
            // Text boxes and the date are cleared before the material list for the format is
            // loaded and the preview is laid out for that format.
            SetStatoComposer();
            (this.DataContext as CopertineFoil_ViewModel).CaricaListaMateriali(Formato);
            CalcolaDimesioneFormato(Formato);
        }


        /// <summary>
        /// Both the stock-cover reset and the restored values read App.ActiveOrdine, not ord; the
        /// factories pass App.ActiveOrdine, so on that path the two are the same object.
        /// </summary>
        public void Load(CalroBex.StoreElement.Ordine ord, TipoComposerCopertine Tipo)
        {//per la personalzione nel carrello
            nome1BK = "";
            nome2BK = "";
            nograzie = false;
            tipoComposer = Tipo;
            SetStatoComposer();

            // Clears the stock cover on the order so that only the custom one being edited stays
            // assigned.
            App.ActiveOrdine.AssignCopertina(null , 0);



            imgBack.Visibility = System.Windows.Visibility.Collapsed;
            brdRiepilogo.Visibility = System.Windows.Visibility.Collapsed;
            Formato = ord.OrdineCopertinaPersonalizzata.Formato;
            // ActualHeight is still zero if the control has not been laid out yet; the Height the
            // factory copied from the host grid is used in that case.
            if (ActualHeight > 0)
            {
                gridMaster.Height = this.ActualHeight - 120;
            }
            else
            {
                gridMaster.Height = Height - 120;
            }
           
            (DataContext as CopertineFoil_ViewModel).CaricaListaMateriali(Formato);
            CalcolaDimesioneFormato(Formato);

            // Saved choices are pushed back into the view model only when a cover material was
            // stored; otherwise the view model keeps the defaults from CaricaListaMateriali. Each
            // Set call gets the commercial names that Conferma_Click saved, with materials set
            // before their colours.
            if (!string.IsNullOrEmpty(App.ActiveOrdine.OrdineCopertinaPersonalizzata.MaterialeCopertina))
            {
                (DataContext as CopertineFoil_ViewModel).SetMaterialeCopertina(App.ActiveOrdine.OrdineCopertinaPersonalizzata.MaterialeCopertina, App.ActiveOrdine.OrdineCopertinaPersonalizzata.MarcaMaterialeCopertina);
                (DataContext as CopertineFoil_ViewModel).SetCopertinaFronte(App.ActiveOrdine.OrdineCopertinaPersonalizzata.ColoreCopertinaFronte);
                (DataContext as CopertineFoil_ViewModel).SetCopertinaRetro(App.ActiveOrdine.OrdineCopertinaPersonalizzata.ColoreCopertinaRetro);
                (DataContext as CopertineFoil_ViewModel).SetMaterialeDorso(App.ActiveOrdine.OrdineCopertinaPersonalizzata.MaterialeDorso, App.ActiveOrdine.OrdineCopertinaPersonalizzata.MarcaMaterialeDorso);
                (DataContext as CopertineFoil_ViewModel).SetDorsoInserto(App.ActiveOrdine.OrdineCopertinaPersonalizzata.ColoreDorsoInserto);
                (DataContext as CopertineFoil_ViewModel).SetColoreRicamo(App.ActiveOrdine.OrdineCopertinaPersonalizzata.ColoreRicamo);
                (DataContext as CopertineFoil_ViewModel).SetRicordo(App.ActiveOrdine.OrdineCopertinaPersonalizzata.ClipArt, App.ActiveOrdine.OrdineCopertinaPersonalizzata.ColoreFont);

                // The text lines are restored after SetStatoComposer emptied them. The date is not
                // written to txt4 directly: setting d1 raises D1_SelectedDateChanged, which fills
                // txt4.
                txt1.Text = App.ActiveOrdine.OrdineCopertinaPersonalizzata.Riga1;
                txt2.Text = App.ActiveOrdine.OrdineCopertinaPersonalizzata.Riga2;
                txt3.Text = App.ActiveOrdine.OrdineCopertinaPersonalizzata.Riga3;
                DateTime temp;
                // Saved dates use '.' separators (see D1_SelectedDateChanged) and are parsed with
                // the current culture; text that does not parse leaves the picker empty.
                if (DateTime.TryParse(App.ActiveOrdine.OrdineCopertinaPersonalizzata.Data.Trim(), out temp))
                {
                    d1.SelectedDate = temp;
                }
                else
                {
                    d1.SelectedDate = null;

                }

            }

        }

        /// <summary>
        /// Unlike the order overload, this one restores no text lines, date or embroidery colour.
        /// The pocket branch of Conferma_Click does not save text lines either.
        /// </summary>
        public void Load(CalroBex.LibriElement.Pocket pocket, TipoComposerCopertine Tipo)
        {//per la personalzione nel carrello
            nome1BK = "";
            nome2BK = "";
            nograzie = false;
            tipoComposer = Tipo;
            SetStatoComposer();

            // Clears the pocket's stock cover so that only the custom one being edited stays
            // assigned.
            App.ActivePocket.AssignCopertina(null, 0);



            imgBack.Visibility = System.Windows.Visibility.Collapsed;
            brdRiepilogo.Visibility = System.Windows.Visibility.Collapsed;
            Formato = pocket.CopertinaPersonalizzataPocket.Formato;
            if (ActualHeight > 0)
            {
                gridMaster.Height = this.ActualHeight - 120;
            }
            else
            {
                gridMaster.Height = Height - 120;
            }

            (DataContext as CopertineFoil_ViewModel).CaricaListaMateriali(Formato);
            CalcolaDimesioneFormato(Formato);

            // The restore is skipped when no cover material was saved, so a fresh pocket starts
            // from the view model defaults.
            if (!string.IsNullOrEmpty(pocket.CopertinaPersonalizzataPocket.MaterialeCopertina))
            {
                (DataContext as CopertineFoil_ViewModel).SetMaterialeCopertina(pocket.CopertinaPersonalizzataPocket.MaterialeCopertina, pocket.CopertinaPersonalizzataPocket.MarcaMaterialeCopertina);
                (DataContext as CopertineFoil_ViewModel).SetCopertinaFronte(pocket.CopertinaPersonalizzataPocket.ColoreCopertinaFronte);
                (DataContext as CopertineFoil_ViewModel).SetCopertinaRetro(pocket.CopertinaPersonalizzataPocket.ColoreCopertinaRetro);
                (DataContext as CopertineFoil_ViewModel).SetMaterialeDorso(pocket.CopertinaPersonalizzataPocket.MaterialeDorso, pocket.CopertinaPersonalizzataPocket.MarcaMaterialeDorso);
                (DataContext as CopertineFoil_ViewModel).SetDorsoInserto(pocket.CopertinaPersonalizzataPocket.ColoreDorsoInserto);

                (DataContext as CopertineFoil_ViewModel).SetRicordo(pocket.CopertinaPersonalizzataPocket.ClipArt, pocket.CopertinaPersonalizzataPocket.ColoreFont);

            }

        }


        /// <summary>
        /// Copies the list selection into each item's IsSelect flag. After a new clipart is picked,
        /// the preview is laid out again, because the clipart sets text positions, font sizes, font
        /// family, colours and text length.
        /// </summary>
        private void ListViewClipart_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            GetScaleFactor();
            foreach (ClipArtRicordo oggettoIEN in e.RemovedItems)
            {
                oggettoIEN.IsSelect = false;
            }

            foreach (ClipArtRicordo oggettoIEN in e.AddedItems)
            {
                oggettoIEN.IsSelect = true;

                CalcolaDimesioneFormato(Formato);
            }
        }

        /// <summary>
        /// The sender's Tag chooses the extra work to do. In the "Fronte" list, picking a colour
        /// also sets the back cover to the same commercial name, so the back follows the front. In
        /// the "Dorso" list, the stored names are copied back onto the insert.
        /// </summary>
        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            GetScaleFactor();
            foreach (OggettoIEN oggettoIEN in e.RemovedItems)
            {
                oggettoIEN.IsSelect = false;
            }

            foreach (OggettoIEN oggettoIEN in e.AddedItems)
            {
                oggettoIEN.IsSelect = true;
                if (((System.Windows.Controls.ListView)sender).Tag.ToString() == "Fronte")
                {
                    (DataContext as CopertineFoil_ViewModel).SetCopertinaRetro(oggettoIEN.NomeCommerciale);

                }
                else if (((System.Windows.Controls.ListView)sender).Tag.ToString() == "Dorso")
                {
                    if (nome1BK != "" || nome2BK != "")
                    {
                        (DataContext as CopertineFoil_ViewModel).SelectedInserto.Nome1 = nome1BK;
                        (DataContext as CopertineFoil_ViewModel).SelectedInserto.Nome2 = nome2BK;
                    }


                }

            }
        }

        /// <summary>
        /// Besides updating IsSelect, applies the chosen colour's brush to all four preview text
        /// blocks at once.
        /// </summary>
        private void ListViewColor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (ColoreTestoRicordo oggettoIEN in e.RemovedItems)
            {
                oggettoIEN.IsSelect = false;
            }

            foreach (ColoreTestoRicordo oggettoIEN in e.AddedItems)
            {
                oggettoIEN.IsSelect = true;
                txbRiga1.Foreground = txbRiga2.Foreground = txbRiga3.Foreground = txbRiga4.Foreground = oggettoIEN.Colore;
            }
        }


        /// <summary>
        /// Scales the preview to the format. Width and height are read from the Formato field.
        /// Values above 90 are divided by 10, so "300x300" is handled like "30x30". fattoreScala is
        /// the front panel's pixel width divided by ten times the format width. For "20x30" and a
        /// 400-pixel grFronte, that is 400 / 200 = 2, so a clipart LayoutClipart width of 50 is
        /// drawn 100 pixels wide. The border thickness is then set to 1 / GetScaleFactor().
        /// </summary>
        private void CalcolaDimesioneFormato(string InsertoFormato)
        {
            double widthF, heightF;



            double.TryParse(Formato.ToLower().Split('x')[0], out widthF);
            double.TryParse(Formato.ToLower().Split('x')[1], out heightF);

            if (widthF > 90)
            {
                widthF = widthF / 10.0;
                heightF = heightF / 10.0;

            }

            double fattoreScala = grFronte.ActualWidth / (widthF * 10);


            (viewCopertina.Child as Grid).Height = (viewCopertina.Child as Grid).ActualWidth / (widthF / heightF);

            // Everything below depends on the selected clipart; with none selected, only the
            // preview height and the borders are updated.
            if ((DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo != null)
            {
                imgClip.Width = (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.LayoutClipart.Width * fattoreScala;
                imgClip.Height = (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.LayoutClipart.Height * fattoreScala;
                Canvas.SetLeft(imgClip, (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.LayoutClipart.X * fattoreScala);
                Canvas.SetTop(imgClip, (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.LayoutClipart.Y * fattoreScala);

                // Sets the tops, widths and font sizes of the four text blocks from the clipart's
                // values and the same scale factor.
                AdattadimensioniRighe(fattoreScala);

                // A row whose clipart position is -1000 or lower is collapsed; stcRiga4 is not
                // changed here.
                stcRiga1.Visibility = ((DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.PosRiga1 > -1000 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed);
                stcRiga2.Visibility = ((DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.PosRiga2 > -1000 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed);
                stcRiga3.Visibility = ((DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.PosRiga3 > -1000 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed);
                stcData.Visibility = ((DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.PosData > -1000 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed);

                txbRiga3.FontSize = (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.FontSizeRiga3 * fattoreScala;
                txbRiga4.FontSize = (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.FontSizeData * fattoreScala;

                // Compares the part after '#' in each font's name with the clipart's FontFamily,
                // ignoring spaces, so "#My Font" matches "MyFont". The first match is applied to
                // all four text blocks.
                foreach (FontFamily item in (DataContext as CopertineFoil_ViewModel).FontsCopertine)
                {
                    if (item.ToString().Split('#')[1].Replace(" ", "") == (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.FontFamily.Replace(" ", ""))
                    {
                        txbRiga1.FontFamily = txbRiga2.FontFamily = txbRiga3.FontFamily = txbRiga4.FontFamily = item;
                        break;
                    }
                }

                // TextBox.MaxLength only limits typing, so text already in the boxes is cut to the
                // new limit by hand. For example, a 15-character line under a limit of 12 keeps
                // its first 12 characters.
                txt1.MaxLength = txt2.MaxLength = txt3.MaxLength = (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.MaxLength;
                if (txt1.Text.Length > txt1.MaxLength)
                {
                    txt1.Text = txt1.Text.Substring(0, txt1.MaxLength);
                }
                if (txt2.Text.Length > txt2.MaxLength)
                {
                    txt2.Text = txt2.Text.Substring(0, txt2.MaxLength);
                }
                if (txt3.Text.Length > txt3.MaxLength)
                {
                    txt3.Text = txt3.Text.Substring(0, txt3.MaxLength);
                }

                (DataContext as CopertineFoil_ViewModel).SelectedColor = null;
                (DataContext as CopertineFoil_ViewModel).SelectedColor = (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.Colori[0];
                // Each text block is measured and arranged again straight away, so its new font,
                // size and width show in the same pass.
                txbRiga1.InvalidateMeasure();
                txbRiga1.InvalidateArrange();
                txbRiga1.UpdateLayout();

                txbRiga2.InvalidateMeasure();
                txbRiga2.InvalidateArrange();
                txbRiga2.UpdateLayout();

                txbRiga3.InvalidateMeasure();
                txbRiga3.InvalidateArrange();
                txbRiga3.UpdateLayout();

                txbRiga4.InvalidateMeasure();
                txbRiga4.InvalidateArrange();
                txbRiga4.UpdateLayout();

            }
            (grFronte.Parent as Border).BorderThickness = new Thickness(1 / GetScaleFactor());
            (grRetro.Parent as Border).BorderThickness = new Thickness(1 / GetScaleFactor());
            (grDorso.Parent as Border).BorderThickness = new Thickness(1 / GetScaleFactor());
        }

        /// <summary>
        /// The top of each text block is the clipart position multiplied by rapporto. Every block
        /// starts at left 0 and is as wide as the front panel, so each line spans the whole panel.
        /// The date block uses the larger of PosRiga1 and PosData, so it never sits above row 1.
        /// For example, PosRiga1 40 and PosData 30 with rapporto 2 put it at 80.
        /// </summary>
        private void AdattadimensioniRighe(double rapporto)
        {

            Canvas.SetTop(txbRiga1, (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.PosRiga1 * rapporto);

            Canvas.SetTop(txbRiga2, (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.PosRiga2 * rapporto);

            Canvas.SetTop(txbRiga3, (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.PosRiga3 * rapporto);

            Canvas.SetTop(txbRiga4, Math.Max((DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.PosRiga1, (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.PosData) * rapporto);


            Canvas.SetLeft(txbRiga1, 0);
            Canvas.SetLeft(txbRiga2, 0);
            Canvas.SetLeft(txbRiga3, 0);
            Canvas.SetLeft(txbRiga4, 0);


            txbRiga1.FontSize = (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.FontSizeRiga1 * rapporto;
            txbRiga2.FontSize = (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.FontSizeRiga2 * rapporto;
            txbRiga3.FontSize = (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.FontSizeRiga3 * rapporto;
            txbRiga4.FontSize = (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.FontSizeData * rapporto;

            txbRiga1.Width = grFronte.ActualWidth;
            txbRiga2.Width = grFronte.ActualWidth;
            txbRiga3.Width = grFronte.ActualWidth;
            txbRiga4.Width = grFronte.ActualWidth;

        }

        #region UI Events

        private void Inserto_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Gives the ratio between the width of viewCopertina and the natural width of its child.
        /// For example, 600 over 400 is 1.5, and CalcolaDimesioneFormato then uses 1 / 1.5 ≈ 0.67
        /// for the border thickness. Returns NaN when there is no child or the child is not a
        /// FrameworkElement.
        /// </summary>
        public double GetScaleFactor()
        {
            if ((viewCopertina.Child == null) || !(viewCopertina.Child is FrameworkElement))
            {
                return double.NaN;
            }
            FrameworkElement pagePanel = viewCopertina.Child as FrameworkElement;
            return viewCopertina.ActualWidth / pagePanel.ActualWidth;
        }

        /// <summary>
        /// Discards the cover after the user confirms, then navigates according to the host in Tag.
        /// Choosing No returns before anything changes, and the closed event is not raised.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            bool lineaFoil = false;
            if (MessageBox.Show("Attenzione! continuando tutte le modifiche e/o la copertina creata saranno eliminate." + Environment.NewLine + "Continuare?", "Conferma", System.Windows.MessageBoxButton.YesNo, MessageBoxImage.Question) == System.Windows.MessageBoxResult.No)
                return;

            // Professionale drops the order's custom cover. Genitori drops the pocket's cover, and
            // also the order's cover but only when its TipoCopertina is "Genitori". That second
            // case sets lineaFoil so the cart branch below reopens the cover chooser.
            if (tipoComposer == TipoComposerCopertine.Professionale)
                App.ActiveOrdine.OrdineCopertinaPersonalizzata = null;
            else if (tipoComposer == TipoComposerCopertine.Genitori)
            {
                if (App.ActivePocket != null)
                    App.ActivePocket.CopertinaPersonalizzataPocket = null;
                if (App.ActiveOrdine != null && App.ActiveOrdine.OrdineCopertinaPersonalizzata != null && App.ActiveOrdine.OrdineCopertinaPersonalizzata.TipoCopertina == "Genitori")
                {
                    App.ActiveOrdine.OrdineCopertinaPersonalizzata = null;
                    lineaFoil = true;
                }

            }

            // From the cart: Professionale goes back to the cover chooser. Otherwise, with a
            // pocket the cart is shown again; with only an order, the chooser is reopened only if
            // an order cover was dropped above.
            if (Tag is CarrelloView.CarrelloView)
            {
                if (tipoComposer == TipoComposerCopertine.Professionale)
                    App.h5Main.ShowSceltaCopertine(App.ActiveOrdine.NodoFormato, ProvenienzaOrdine.FromPreview);
                else if (App.ActivePocket != null)
                {
                    App.h5Main.ShowCarrello();
                }
                else if (App.ActiveOrdine != null)
                {
                    if(lineaFoil)
                    {
                        App.h5Main.ShowSceltaCopertine(App.ActiveOrdine.NodoFormato, ProvenienzaOrdine.FromPreview);

                    }
                }
                    
            }
            else if (Tag is Grid)
            {
                // An overlay made by a factory removes itself from the grid that hosts it. If the
                // grid in Tag is not its parent, nothing changes.
                if (Tag == Parent)
                {
                    (Parent as Grid).Children.Remove(this);
                    this.Visibility = System.Windows.Visibility.Collapsed;

                }

            }
            else // Dalla sceltaCopertine
            {


                // Any other host. With no format node on the order, or with no pocket, the overlay
                // grid is hidden and, if the host is a SceltaCopertine, its filters come back.
                // Otherwise the chooser is reopened for the order's or pocket's format.
                if (tipoComposer == TipoComposerCopertine.Professionale)
                {
                    if (App.ActiveOrdine.NodoFormato == null)
                    {
                        App.h5Main.GridCopertineFoil.Visibility = System.Windows.Visibility.Collapsed;
                        if (Tag is SceltaCopertine)
                        {
                            (Tag as SceltaCopertine).gridFiltri.Visibility = System.Windows.Visibility.Visible;
                            (Tag as SceltaCopertine).imgBack.Visibility = System.Windows.Visibility.Collapsed;
                        }
                    }
                    else
                        App.h5Main.ShowSceltaCopertine(App.ActiveOrdine.NodoFormato, ProvenienzaOrdine.NuovoOrdine);
                }
                else if (tipoComposer == TipoComposerCopertine.Genitori)
                {
                    if (App.ActivePocket == null)
                    {
                        App.h5Main.GridCopertineFoil.Visibility = System.Windows.Visibility.Collapsed;
                        if (Tag is SceltaCopertine)
                        {
                            (Tag as SceltaCopertine).gridFiltri.Visibility = System.Windows.Visibility.Visible;
                            (Tag as SceltaCopertine).imgBack.Visibility = System.Windows.Visibility.Collapsed;
                        }

                    }
                    else
                    {
                        // The format node is looked up in the price list from the pocket's
                        // IdFormato; if none is found, no navigation happens.
                        CalroBex.NodoValueFormatoInfo nd = App.Listino.GetNodoByFormato(App.ActivePocket.IdFormato);
                        if (nd != null)
                            App.h5Main.ShowSceltaCopertine(nd, ProvenienzaOrdine.FromPocket);
                    }
                }
            }
            // Raised for every path that got past the confirmation prompt.
            if (CopertineFoilComposerClosed != null)
            {
                CopertineFoilComposerClosed(this, new EventArgs());
            }
        }


        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Prices are recalculated only after the control is loaded, so combo selections made
            // while the control is being set up do not trigger pricing.
            if (IsLoaded)
                (DataContext as CopertineFoil_ViewModel).AggiornaPrezzo();
        }

        /// <summary>
        /// Checks the design before showing the summary panel; the cover is saved later by
        /// Conferma_Click. The view model's IsCompleted must pass first. Then, if any text box is
        /// visible, at least one of them must hold non-blank text.
        /// </summary>
        private void Aggiungi_Al_Carrello_Click(object sender, RoutedEventArgs e)
        {

            if (!(DataContext as CopertineFoil_ViewModel).IsCompleted())
                return;

            if (txt1.IsVisible || txt2.IsVisible || txt3.IsVisible || txt4.IsVisible)
            {
                if (txt1.Text.Trim() == "" && txt2.Text.Trim() == "" && txt3.Text.Trim() == "" && txt4.Text.Trim() == "")
                {
                    MessageBox.Show("Inserisci almeno un testo", "Avviso", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }
            }
            brdRiepilogo.Visibility = System.Windows.Visibility.Visible;

        }

        /// <summary>
        /// Leaves without saving: hides the overlay grid and, when hosted by a SceltaCopertine,
        /// shows its filters again and hides its back image.
        /// </summary>
        private void imgBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            App.h5Main.GridCopertineFoil.Visibility = System.Windows.Visibility.Collapsed;
            if (Tag is SceltaCopertine)
            {
                (Tag as SceltaCopertine).gridFiltri.Visibility = System.Windows.Visibility.Visible;
                (Tag as SceltaCopertine).imgBack.Visibility = System.Windows.Visibility.Collapsed;
            }


        }

        /// <summary>
        /// Saves the design. The chooser, when it is the host, gets the total price. The cover is
        /// written to the order or pocket according to tipoComposer. The follow-up then depends on
        /// the host. Every Selected* property of the view model read below must be non-null here.
        /// </summary>
        private void Conferma_Click(object sender, RoutedEventArgs e)
        {
            App.h5Main.GridCopertineFoil.Visibility = System.Windows.Visibility.Collapsed;
            if (Tag is SceltaCopertine)
            {
                ((Tag as SceltaCopertine).DataContext as CopertineVM).CopertinaPersSelezionata = new TorvoLin.Manager.CopertinaPersonalizzata();
                ((Tag as SceltaCopertine).DataContext as CopertineVM).CopertinaPersSelezionata.Prezzo = (DataContext as CopertineFoil_ViewModel).PrezzoTotale;
            }
            // The price comes from the view model's PrezzoTotale; this entry is attached to the
            // chooser's summary only when the chooser is the host.
            TorvoLin.Manager.AccessorioProfessionale accessorioPro = new Manager.AccessorioProfessionale()
            {
                Descrizione = "Copertina Linea Foil",
                IDFormato = 14316,
                Iniziali = null,
                Nome = "Copertina Linea Foil",
                Prezzo = (DataContext as CopertineFoil_ViewModel).PrezzoTotale
            };
            if (this.Tag is SceltaCopertine)
            {
                ((Tag as SceltaCopertine).DataContext as CopertineVM).SelectedRiepilogo.CopertinaPro = accessorioPro;
            }


            if (tipoComposer == TipoComposerCopertine.Professionale)
            {
                // Clears any stock cover on the order before the custom cover replaces it.
                App.ActiveOrdine.AssignCopertina(null, 0);


                App.ActiveOrdine.OrdineCopertinaPersonalizzata = new CopertinaProPersonalizzata()
                {
                    TipoCopertina = tipoComposer == TipoComposerCopertine.Professionale ? "Professionale" : tipoComposer == TipoComposerCopertine.Genitori ? "Genitori" : "Linea Foil",
                    Formato = Formato,
                    IDFormato = 14316,
                    ScriptFormato = (DataContext as CopertineFoil_ViewModel).FormatoLibro + (DataContext as CopertineFoil_ViewModel).SelectedMaterialeCopertina.CodiceListino + "PLANCIA|" + (DataContext as CopertineFoil_ViewModel).FormatoLibro,
                    MaterialeCopertina = (DataContext as CopertineFoil_ViewModel).SelectedMaterialeCopertina.NomeCommerciale,
                    MaterialeCopertinaCliente = (DataContext as CopertineFoil_ViewModel).SelectedMaterialeCopertina.Nome,
                    MaterialeDorso = (DataContext as CopertineFoil_ViewModel).SelectedMaterialeDorso.NomeCommerciale,
                    MaterialeDorsoCliente = (DataContext as CopertineFoil_ViewModel).SelectedMaterialeDorso.Nome,
                    MarcaMaterialeCopertina = (DataContext as CopertineFoil_ViewModel).SelectedMaterialeCopertina.Marca,
                    MarcaMaterialeDorso = (DataContext as CopertineFoil_ViewModel).SelectedMaterialeDorso.Marca,
                    ColoreCopertinaFronte = (DataContext as CopertineFoil_ViewModel).SelectedCopertinaFronte.NomeCommerciale,
                    ColoreCopertinaRetro = (DataContext as CopertineFoil_ViewModel).SelectedCopertinaRetro.NomeCommerciale,
                    ColoreDorsoInserto = (DataContext as CopertineFoil_ViewModel).SelectedDorso.NomeCommerciale,
                    ColoreCopertinaFronteCliente = (DataContext as CopertineFoil_ViewModel).SelectedCopertinaFronte.Nome,
                    ColoreCopertinaRetroCliente = (DataContext as CopertineFoil_ViewModel).SelectedCopertinaRetro.Nome,
                    ColoreDorsoInsertoCliente = (DataContext as CopertineFoil_ViewModel).SelectedDorso.Nome,
                    Stile = "Linea Foil",
                    Riga1 = txt1.Text.Trim(),
                    Riga2 = txt2.Text.Trim(),
                    Riga3 = txt3.Text.Trim(),
                    Data = txt4.Text.Trim(),
                    Font = (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.FontFamily,
                    ColoreFont = (DataContext as CopertineFoil_ViewModel).SelectedColor.Nome,
                    ClipArt = (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.Nome,


                };
            }
            else if (tipoComposer == TipoComposerCopertine.Genitori)
            {
                // A pocket takes priority over the order. The pocket record stores materials and
                // colours only, with no style, text lines, date, font, font colour or clipart.
                if (App.ActivePocket != null)
                {
                    App.ActivePocket.AssignCopertina(null, 0);
                    App.ActivePocket.CopertinaPersonalizzataPocket = new CopertinaProPersonalizzata()
                    {
                        TipoCopertina = tipoComposer == TipoComposerCopertine.Professionale ? "Professionale" : tipoComposer == TipoComposerCopertine.Genitori ? "Genitori" : "Linea Foil",
                        Formato = Formato,
                        IDFormato = 14316,
                        ScriptFormato = (DataContext as CopertineFoil_ViewModel).FormatoLibro + (DataContext as CopertineFoil_ViewModel).SelectedMaterialeCopertina.CodiceListino + "PLANCIA|" + (DataContext as CopertineFoil_ViewModel).FormatoLibro,
                        MaterialeCopertina = (DataContext as CopertineFoil_ViewModel).SelectedMaterialeCopertina.NomeCommerciale,
                        MaterialeDorso = (DataContext as CopertineFoil_ViewModel).SelectedMaterialeDorso.NomeCommerciale,
                        MaterialeCopertinaCliente = (DataContext as CopertineFoil_ViewModel).SelectedMaterialeCopertina.Nome,
                        MaterialeDorsoCliente = (DataContext as CopertineFoil_ViewModel).SelectedMaterialeDorso.Nome,
                        MarcaMaterialeCopertina = (DataContext as CopertineFoil_ViewModel).SelectedMaterialeCopertina.Marca,
                        MarcaMaterialeDorso = (DataContext as CopertineFoil_ViewModel).SelectedMaterialeDorso.Marca,
                        ColoreCopertinaFronte = (DataContext as CopertineFoil_ViewModel).SelectedCopertinaFronte.NomeCommerciale,
                        ColoreCopertinaRetro = (DataContext as CopertineFoil_ViewModel).SelectedCopertinaRetro.NomeCommerciale,
                        ColoreDorsoInserto = (DataContext as CopertineFoil_ViewModel).SelectedDorso.NomeCommerciale,
                        ColoreCopertinaFronteCliente = (DataContext as CopertineFoil_ViewModel).SelectedCopertinaFronte.Nome,
                        ColoreCopertinaRetroCliente = (DataContext as CopertineFoil_ViewModel).SelectedCopertinaRetro.Nome,
                        ColoreDorsoInsertoCliente = (DataContext as CopertineFoil_ViewModel).SelectedDorso.Nome,

                    };

                }
                else if (App.ActiveOrdine != null)
                {
                    // Without a pocket, the Genitori cover goes on the order with the same full
                    // set of fields as the Professionale branch.
                    App.ActiveOrdine.AssignCopertina(null, 0);
                    App.ActiveOrdine.OrdineCopertinaPersonalizzata = new CopertinaProPersonalizzata()
                    {
                        TipoCopertina = tipoComposer == TipoComposerCopertine.Professionale ? "Professionale" : tipoComposer == TipoComposerCopertine.Genitori ? "Genitori" : "Linea Foil",
                        Formato = Formato,
                        IDFormato = 14316,
                        ScriptFormato = (DataContext as CopertineFoil_ViewModel).FormatoLibro + (DataContext as CopertineFoil_ViewModel).SelectedMaterialeCopertina.CodiceListino + "PLANCIA|" + (DataContext as CopertineFoil_ViewModel).FormatoLibro,
                        MaterialeCopertina = (DataContext as CopertineFoil_ViewModel).SelectedMaterialeCopertina.NomeCommerciale,
                        MaterialeDorso = (DataContext as CopertineFoil_ViewModel).SelectedMaterialeDorso.NomeCommerciale,
                        MaterialeCopertinaCliente = (DataContext as CopertineFoil_ViewModel).SelectedMaterialeCopertina.Nome,
                        MaterialeDorsoCliente = (DataContext as CopertineFoil_ViewModel).SelectedMaterialeDorso.Nome,
                        MarcaMaterialeCopertina = (DataContext as CopertineFoil_ViewModel).SelectedMaterialeCopertina.Marca,
                        MarcaMaterialeDorso = (DataContext as CopertineFoil_ViewModel).SelectedMaterialeDorso.Marca,
                        ColoreCopertinaFronte = (DataContext as CopertineFoil_ViewModel).SelectedCopertinaFronte.NomeCommerciale,
                        ColoreCopertinaRetro = (DataContext as CopertineFoil_ViewModel).SelectedCopertinaRetro.NomeCommerciale,
                        ColoreDorsoInserto = (DataContext as CopertineFoil_ViewModel).SelectedDorso.NomeCommerciale,
                        ColoreCopertinaFronteCliente = (DataContext as CopertineFoil_ViewModel).SelectedCopertinaFronte.Nome,
                        ColoreCopertinaRetroCliente = (DataContext as CopertineFoil_ViewModel).SelectedCopertinaRetro.Nome,
                        ColoreDorsoInsertoCliente = (DataContext as CopertineFoil_ViewModel).SelectedDorso.Nome,
                        Stile = "Linea Foil",
                        Riga1 = txt1.Text.Trim(),
                        Riga2 = txt2.Text.Trim(),
                        Riga3 = txt3.Text.Trim(),
                        Data = txt4.Text.Trim(),
                        Font = (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.FontFamily,
                        ColoreFont = (DataContext as CopertineFoil_ViewModel).SelectedColor.Nome,
                        ClipArt = (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.Nome,


                    };


                }
            }

            // The host checks are separate ifs run after saving. A SceltaCopertine assigns the
            // cover, a cart view is shown again, and an overlay created by a factory removes
            // itself. Then the closed event is raised.
            if (Tag is SceltaCopertine)
            {
                (Tag as SceltaCopertine).AssegnaCopertinaPro(false);
            }
            if (Tag is CarrelloView.CarrelloView)
            {

                    App.h5Main.ShowCarrello();

            }

            if (Tag is Grid && Tag == Parent)
            {
                (Parent as Grid).Children.Remove(this);
                this.Visibility = System.Windows.Visibility.Collapsed;

            }
            if (CopertineFoilComposerClosed != null)
            {
                CopertineFoilComposerClosed(this, new EventArgs());
            }
        }

        private void Annulla_Click(object sender, RoutedEventArgs e)
        {
            // Hides the summary only; all selections and texts are kept.
            brdRiepilogo.Visibility = System.Windows.Visibility.Collapsed;
        }


        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Opens the link's address through the operating system.
            System.Diagnostics.Process.Start(e.Uri.ToString());
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Shows every child of gridColorCopertine again and empties all four text boxes and the
        /// date. txt4 is cleared here directly because D1_SelectedDateChanged ignores a null date.
        /// </summary>
        private void SetStatoComposer()
        {
            foreach ( UIElement grd in  gridColorCopertine.Children)
            {
                grd.Visibility = System.Windows.Visibility.Visible;
            }

            txt1.Text = "";
            txt2.Text = "";
            txt3.Text = "";
            txt4.Text = "";
            d1.SelectedDate = null;
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {

        }
        #endregion

        private void Txt1_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void D1_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            if (d1.SelectedDate != null)
            {
                // Writes the picked date into the fourth line as a short date in the current
                // culture with '/' replaced by '.'; in a culture whose short date is dd/MM/yyyy,
                // the slashes become dots. A null date is ignored; Path_MouseLeftButtonUp clears
                // both the picker and the text.
                txt4.Text = d1.SelectedDate.Value.ToShortDateString().Replace("/", ".");
            }
        }

        /// <summary>
        /// Each selection is set to null and then to the first item of its list, so the
        /// reassignment counts as a change even when the first item was already selected. A list
        /// that is missing or empty leaves its selection null. Texts are then cleared and the
        /// preview is laid out again.
        /// </summary>
        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo = null;
            (DataContext as CopertineFoil_ViewModel).SelectedMaterialeCopertina = null;
            (DataContext as CopertineFoil_ViewModel).SelectedMaterialeDorso = null;

            if ((DataContext as CopertineFoil_ViewModel).Cliparts != null && (DataContext as CopertineFoil_ViewModel).Cliparts.Count > 0)
            {
                (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo = (DataContext as CopertineFoil_ViewModel).Cliparts[0];
            }

            if ((DataContext as CopertineFoil_ViewModel).MaterialiCopertine != null && (DataContext as CopertineFoil_ViewModel).MaterialiCopertine.Count > 0)
            {
                (DataContext as CopertineFoil_ViewModel).SelectedMaterialeCopertina = (DataContext as CopertineFoil_ViewModel).MaterialiCopertine[0];
            }

            if ((DataContext as CopertineFoil_ViewModel).MaterialiDorsi != null && (DataContext as CopertineFoil_ViewModel).MaterialiDorsi.Count > 0)
            {
                (DataContext as CopertineFoil_ViewModel).SelectedMaterialeDorso = (DataContext as CopertineFoil_ViewModel).MaterialiDorsi[0];
            }

            SetStatoComposer();
            CalcolaDimesioneFormato(Formato);

        }

        /// <summary>
        /// Changes the selected clipart's layout by the step stored in the clicked button's Tag. A
        /// Tag that is not a whole number gives 0 and changes nothing. Each checked box from cb1 to
        /// cb12 changes one value and shows the new value in its text box. A clipart must be
        /// selected.
        /// </summary>
        private void Aumenta_Click(object sender, RoutedEventArgs e)
        {
            int step;
            int.TryParse((sender as System.Windows.Controls.Button).Tag.ToString(), out step);


            if(cb1.IsChecked.Value)
            {
                (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.PosRiga1 += step;
                txtYR1.Text = (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.PosRiga1.ToString();

            }

            if (cb2.IsChecked.Value)
            {
                (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.PosRiga2 += step;
                txtYR2.Text = (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.PosRiga2.ToString();

            }

            if (cb3.IsChecked.Value)
            {
                (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.PosRiga3 += step;
                txtYR3.Text = (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.PosRiga3.ToString();
            }

            if (cb4.IsChecked.Value)
            {
                (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.PosData += step;
                txtYR4.Text = (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.PosData.ToString();
            }

            if (cb5.IsChecked.Value)
            {
                (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.FontSizeRiga1 += step;
                txtFR1.Text = (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.FontSizeRiga1.ToString();
            }

            if (cb6.IsChecked.Value)
            {
                (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.FontSizeRiga2 += step;
                txtFR2.Text = (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.FontSizeRiga2.ToString();
            }

            if (cb7.IsChecked.Value)
            {
                (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.FontSizeRiga3 += step;
                txtFR3.Text = (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.FontSizeRiga3.ToString();
            }

            if (cb8.IsChecked.Value)
            {
                (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.FontSizeData += step;
                txtFData.Text = (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.FontSizeData.ToString();
            }


            //imgclipòarrt ratio
            Rect widthHeight = (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.LayoutClipart;
            // Rect is a value type, so widthHeight is a copy; the changes take effect only when it
            // is assigned back to LayoutClipart below. The ratio is taken before any change, so
            // width and height move together. With width 100, height 50 and a step of 10, cb11
            // gives 110 by 55, and cb12 gives 120 by 60.
            double imgRatio = widthHeight.Width / widthHeight.Height;

            if (cb9.IsChecked.Value)
            {
                widthHeight.X += step;
                txtXClip.Text = widthHeight.X.ToString();
            }
            if (cb10.IsChecked.Value)
            {
                widthHeight.Y += step;
                txtYClip.Text = widthHeight.Y.ToString();
            }
            if (cb11.IsChecked.Value)
            {
                widthHeight.Width += step;
                widthHeight.Height += (step / imgRatio);
                txtWClip.Text = widthHeight.Width.ToString();
                txtHClip.Text = widthHeight.Height.ToString();
            }
            if (cb12.IsChecked.Value)
            {
                widthHeight.Height += step;
                widthHeight.Width += (step * imgRatio);
                txtWClip.Text = widthHeight.Width.ToString();
                txtHClip.Text = widthHeight.Height.ToString();
            }

            (DataContext as CopertineFoil_ViewModel).SelectedClipArtRicordo.LayoutClipart = widthHeight;






            // Lays out the preview again so the changed positions, sizes and clipart box show at
            // once.
            CalcolaDimesioneFormato(Formato);




        }

        private void Txt1_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Clears both the date picker and the fourth line, since setting the picker to null does
        /// not clear the text.
        /// </summary>
        private void Path_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            d1.SelectedDate = null;
            txt4.Text = "";
        }

        /// <summary>
        /// Switches the preview between front and back. The button's caption names the side it
        /// switches to, and txtCopLato names the side being shown. On the back, the text blocks and
        /// clipart are Hidden (they keep their space) and b3 is dimmed and disabled. Any caption
        /// other than "retro", in any case, switches back to the front.
        /// </summary>
        private void Cambia_Lato_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as Button).Content.ToString().ToLower() == "retro")
            {
                (sender as Button).Content = "Fronte";
                txtCopLato.Text = "Retro";
                txbRiga1.Visibility = txbRiga2.Visibility = txbRiga3.Visibility = txbRiga4.Visibility = imgClip.Visibility = System.Windows.Visibility.Hidden;
                b3.Opacity = 0.7;
                b3.IsEnabled = false;
            }
            else
            {
                (sender as Button).Content = "Retro";
                txtCopLato.Text = "Fronte";
                txbRiga1.Visibility = txbRiga2.Visibility = txbRiga3.Visibility = txbRiga4.Visibility = imgClip.Visibility = System.Windows.Visibility.Visible;
                b3.Opacity = 1;
                b3.IsEnabled = true;
            }
        }
    }
}
