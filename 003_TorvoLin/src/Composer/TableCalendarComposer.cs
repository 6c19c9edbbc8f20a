/*
 * Builds a 13-photo wall calendar (a cover plus twelve months) in a WPF user control and writes it
 * out as a book of pages. Photos come from the disk picker or are restored from the order's
 * FotoDesk.xml. They are fed in batches of 50 into three FotosVM collections: FotoPrint holds the
 * ordered cover and month slots, FotoPrintDesk holds the whole pool and Fotos holds the browser
 * thumbnails. Drag and drop between pool and slots swaps or replaces entries. SaveCalendario needs
 * a chosen background in gfCalendar and the Libro created when the control becomes visible. It
 * lays out every page, serializes FotoDesk.xml and saves the book with rolling revision copies.
 */
using CommonData;
using EffectLibrary;
using TorvoLin.ViewModel;
using GarbeRel;
using ImageUtility;
using CalroBex;
using CalroBex.LibriElement;
using CalroBex.StoreElement;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using SizeF = System.Drawing.SizeF;

namespace TorvoLin.Composer
{
    /// <summary>
    /// Logica di interazione per TableCalendarComposer.xaml
    /// </summary>
    public partial class TableCalendarComposer : UserControl
    {
        /// <summary>
        /// proprietà numerica che indica continuamente atua il caricamento delle foto
        /// </summary>
        int inizio;
        /// <summary>
        /// proprietà numerica che indica quanto eè lunga la collezione delle foto da caricare
        /// </summary>
        int fine;
        /// <summary>
        /// dimnesioni della foto nel fromato caricato cosi da poter creare delle thumbnails coerenti nella loro apparenza
        /// </summary>
        SizeF szFormato;
        /// <summary>
        /// proprietà che raccoglie le foto caricate dal pc
        /// </summary>
        List<FotoElement> FotoLoaded = new List<FotoElement>();
        /// <summary>
        /// proprietà che raccoglie le foto caricate nel carrello
        /// </summary>
        List<H5FileInfo> FotoLoadedCarrello = new List<H5FileInfo>();
        /// <summary>
        /// proprietà che raccole i dati da utilizzaree per l'imposizione delle foto all'interno del formato e per il corretto funzionamento di questa
        /// </summary>
        double[] angoli = new double[1];
        /// <summary>
        /// proprietà che definisce l'angolo che indica l'orientamento della foto nel item per il diaplay del formato
        /// </summary>
        Random rdm = new Random();
        /// <summary>
        /// proprietà che raccole i dati da utilizzaree per l'imposizione delle foto all'interno del formato e per il corretto funzionamento di questa
        /// </summary>
        List<string> fotodoppie = new List<string>();
        /// <summary>
        /// proprietà che raccole i dati da utilizzaree per l'imposizione delle foto all'interno del formato e per il corretto funzionamento di questa
        /// </summary>
        object[] gfCalendar;
        /// <summary>
        /// proprietà che raccole i dati da utilizzaree per l'imposizione delle foto all'interno del formato e per il corretto funzionamento di questa
        /// </summary>
        int MeseCalendar = 1;
        /// <summary>
        /// proprietà che raccole i dati da utilizzaree per l'imposizione delle foto all'interno del formato e per il corretto funzionamento di questa
        /// </summary>
        string PathGrafica = "";
        /// <summary>
        /// proprietà che raccole i dati da utilizzaree per l'imposizione delle foto all'interno del formato e per il corretto funzionamento di questa
        /// </summary>
        int yearCalendar = DateTime.Now.Year;
        /// <summary>
        /// proprietà che raccole i dati da utilizzaree per l'imposizione delle foto all'interno del formato e per il corretto funzionamento di questa
        /// </summary>
        ProductInfo FormatoMigliore;
        /// <summary>
        /// proprietà che raccole i dati da utilizzaree per l'imposizione delle foto all'interno del formato e per il corretto funzionamento di questa
        /// </summary>
        Libro Libro;
        /// <summary>
        /// proprietà che raccole i dati da utilizzaree per l'imposizione delle foto all'interno del formato e per il corretto funzionamento di questa
        /// </summary>
        FxTool.MultiFoto mf;
        /// <summary>
        /// proprietà che raccole i dati da utilizzaree per l'imposizione delle foto all'interno del formato e per il corretto funzionamento di questa
        /// </summary>
        double DPIBase = 96;
        /// <summary>
        /// proprietà del puntatoore del mouse per indicare le trascinamento
        /// </summary>
        Border breset = null;
        /// <summary>
        /// proprietà che indica se il salvataggio risulta andato a buon fine
        /// </summary>
        bool saveok = false;
        /// <summary>
        /// evento di chiusura della pagina
        /// </summary>
        public event ClickHandler ChiudiClick;
        /// <summary>
        /// evento di passaggio al carrello
        /// </summary>
        public event ClickHandler CarrelloClick;
        /// <summary>
        /// delegata per lo scatenamento dell'evento del clikc
        /// </summary>
        /// <param name="sender">oggetto che ha scatenato l'evento</param>
        /// <param name="e">argomenti nella routet paassati</param>
        public delegate void ClickHandler(object sender, RoutedEventArgs e);

        public TableCalendarComposer()
        {
            InitializeComponent();
            // A fresh GraficheModel is put on App for every control instance.
            // UserControl_IsVisibleChanged later refreshes it and binds LBgrafichePY and
            // treevGrafichePYTable to it.
            App.graficheModel = new ViewModel.GraficheModel();

            grDesk.Visibility = System.Windows.Visibility.Hidden;

            // Every handler below casts DataContext to FotosVM, so this assignment has to happen
            // before any of them can run.
            DataContext = new FotosVM();

            // GLoad and BLoad are the loading indicators. They stay hidden until a batch load
            // starts in OpenAddFoto or in the restore path of UserControl_IsVisibleChanged.
            GLoad.Visibility = Visibility.Hidden;
            BLoad.Visibility = Visibility.Hidden;
            lbFotoTrailer.DataContext = new FxTool.VM.MultiFotoVM(false);

            LBGraficheColori.DataContext = new ViewModel.GraficheColorModel();

            ///Personalizazzione degli stili dei font per i calendari
            CommonData.Utility.FontEmbedded.Clear();
            // Typefaces from three embedded resource folders are merged into the shared
            // FontEmbedded list. A family shows up once per typeface (for example regular and
            // bold), so the Contains check keeps each FontFamily once. The list is cleared first,
            // so building a second control does not grow it with the same families again.
            foreach (System.Windows.Media.Typeface t in System.Windows.Media.Fonts.GetTypefaces(new Uri("pack://application:,,,/"), "./resources/fontcalendar/"))
            {
                if (!CommonData.Utility.FontEmbedded.Contains(t.FontFamily))
                { CommonData.Utility.FontEmbedded.Add(t.FontFamily); }
            }
            foreach (System.Windows.Media.Typeface t in System.Windows.Media.Fonts.GetTypefaces(new Uri("pack://application:,,,/"), "./resources/fontcopertine/"))
            {
                if (!CommonData.Utility.FontEmbedded.Contains(t.FontFamily))
                { CommonData.Utility.FontEmbedded.Add(t.FontFamily); }
            }
            foreach (System.Windows.Media.Typeface t in System.Windows.Media.Fonts.GetTypefaces(new Uri("pack://application:,,,/"), "./resources/fontgoogle/"))
            {
                if (!CommonData.Utility.FontEmbedded.Contains(t.FontFamily))
                { CommonData.Utility.FontEmbedded.Add(t.FontFamily); }
            }

            ///Adeguano il calendario da creare in base all'anno in corso
            if (DateTime.Now.Month < 9)
            {
                // Before September the current year is the default and the next year is the
                // alternative; from September on the two swap. Example: in October of year Y,
                // yearCalendar becomes Y+1, bYear carries Tag Y+1 and bnewYear carries Tag Y.
                // These Tags are the years that BAddCarrello_Click reads back with
                // Convert.ToInt32.
                this.yearCalendar = DateTime.Now.Year;
                this.bYear.Tag = DateTime.Now.Year;
                this.bYear.Content = "Anno in corso (" + DateTime.Now.Year + ")";

                this.bnewYear.Tag = DateTime.Now.Year + 1;
                this.bnewYear.Content = "Anno " + (DateTime.Now.Year + 1).ToString();

                this.txtAnnoSelect.Text = "Anno selezionato " + yearCalendar.ToString();

            }
            else
            {
                // Same assignments as the branch above with the two years exchanged, so in both
                // branches bYear shows the preselected year.
                this.yearCalendar = DateTime.Now.Year + 1;
                this.bYear.Tag = DateTime.Now.Year + 1;
                this.bYear.Content = "Anno " + (DateTime.Now.Year + 1).ToString();

                this.bnewYear.Tag = DateTime.Now.Year;
                this.bnewYear.Content = "Anno in corso (" + DateTime.Now.Year.ToString() + ")";

                this.txtAnnoSelect.Text = "Anno selezionato " + yearCalendar.ToString();

            }

            // selAnno mirrors yearCalendar. BAddCarrello_Click and the restore path keep it in
            // step when the year changes.
            this.selAnno.Text = yearCalendar.ToString();
        }

        public void ShowAggiornamentoInCorso()
        {
            // Puts GLoad into the busy state through the attached BusyIndicatorBehavior.
            Behaviors101.BusyIndicatorBehavior.SetBusyState(GLoad, new Behaviors101.InfoProgress(true, true));
        }

        /// <summary>
        /// Opens the photo picker with no count limit (NumFotoCount 0, unlocked). The chosen files
        /// are loaded through the modal LoadFoto dialog, and then the batched AddFoto loop starts.
        /// When nothing is picked and no slot exists yet, the title is cleared and ChiudiClick asks
        /// the host to close the control. When slots already hold photos, a cancelled pick leaves
        /// everything as it was.
        /// </summary>
        private void OpenAddFoto()
        {
            EsploraFoto.FotoModelProperty proprieta = EsploraFoto.FotoModelProperty.FotoModelPropertyFactory();
            proprieta.NumFotoCount = 0;
            proprieta.LockNumFotoCount = false;
            List<string> Sel = EsploraFoto.MainExploraFoto.SelezionaFotoFromPC(Window.GetWindow(this), proprieta).ToList<string>();

            // New selections use a 110 px thumbnail box, while the restore path uses 190 px.
            ScalaDimensioneThumb(110);
            txtTitolo.Text = App.ActiveOrdine.Info.Titolo;

            if (Sel.Count > 0)
            {
                //Inizio Caricamento
                LoadFoto lf = new LoadFoto(Sel, false);
                GLoad.Visibility = Visibility.Hidden;
                BLoad.Visibility = Visibility.Visible;

                // ShowDialog blocks until LoadFoto finishes, so FotoLoaded is complete when it is
                // read on the next line.
                lf.ShowDialog();
                FotoLoaded = lf.FotoLoaded;
                // inizio and fine are the cursor and the end of the batch loop shared with
                // AddFoto. Resetting them here runs the loop over the new selection only, while
                // slots and pool already filled are kept.
                inizio = 0;
                fine = FotoLoaded.Count;
                pgFoto.Text = "";

                // The wait cursor set here is cleared by AddFoto after its last batch. AddFoto is
                // queued at Background priority, so rendering and input are handled between
                // batches.
                Mouse.OverrideCursor = Cursors.Wait;
                listPhoto.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, () => { AddFoto(); });
                return;

            }
            else
            {
                if (((FotosVM)DataContext).FotoPrint.Count == 0)
                {
                    ((FotosVM)DataContext).FotoPrint.Clear();
                    txtTitolo.Text = "";
                    if (ChiudiClick != null)
                        ChiudiClick.Invoke(null, null);
                }
            }
        }

        private void ScalaDimensioneThumb(int dim)
        {
            // Builds a reference size with the format's XProp:YProp ratio and height 1, then lets
            // ScaleSizeF fit it into a dim by dim box. The division is done in double, so a 3:2
            // format gives 1.5 × 1 as input. The resulting szFormato supplies WidthFormato and
            // HeightFormato to each new PhotoPrint, so thumbnails share the format's shape.
            szFormato = ImageGeometry.ScaleSizeF(new SizeF((float)(App.ActiveOrdine.NodoFormato.XProp / (double)App.ActiveOrdine.NodoFormato.YProp), 1), dim, dim, true);
        }

        /// <summary>
        /// Handles one batch of at most 50 entries of FotoLoaded starting at inizio, then queues
        /// itself again until inizio reaches fine. Trace with fine = 120: the batches cover 0–49,
        /// 50–99 and 100–119, and inizio ends at 150. The fourth call then runs the completion
        /// branch. With addMesi false, new photos go only to the pool and the browser, not to the
        /// month slots.
        /// </summary>
        private void AddFoto(bool addMesi = true)
        {
            double max;
            if (inizio < fine)
            {
                // max first holds how many entries are left. It is then reused as the exclusive
                // end index of this batch: with 20 left it becomes fine, otherwise inizio + 50.
                max = fine - inizio;
                if (max > 50)//batch di 50
                    max = inizio + 50;
                else
                    max = fine;


                for (int i = inizio; i < max; i++)
                {
                    ///Se non esiste lo aggiungo
                    if (((FotosVM)DataContext).FotoPrint.Where(x => x.FullPath == FotoLoaded[i].FullPath).FirstOrDefault() == null)
                    {
                        // A path already present in FotoPrint is added nowhere and is only
                        // recorded in fotodoppie. Otherwise, while fewer than 13 slots exist, the
                        // photo also becomes the next slot, titled by position (slot 0 Copertina,
                        // 1 Gennaio up to 12 Dicembre). Every new photo goes to FotoPrintDesk and
                        // to the Fotos browser.
                        if (((FotosVM)DataContext).FotoPrint.Count < 13 & addMesi)
                        {
                            ((FotosVM)DataContext).FotoPrint.Add(new ViewModel.PhotoPrint() { WidthFormato = szFormato.Width, HeightFormato = szFormato.Height, FullPath2 = FotoLoaded[i].FullPath, ShowPath = FotoLoaded[i].PathShow, Stretch = Stretch.Fill });
                            ((FotosVM)DataContext).FotoPrint[((FotosVM)DataContext).FotoPrint.Count - 1].Titolo = GetTitolo(((FotosVM)DataContext).FotoPrint.Count - 1);
                        }
                        ((FotosVM)DataContext).FotoPrintDesk.Add(new ViewModel.PhotoPrint() { WidthFormato = szFormato.Width, HeightFormato = szFormato.Height, FullPath = FotoLoaded[i].FullPath, ShowPath = FotoLoaded[i].PathShow, Stretch = Stretch.Fill, Angle = angoli[rdm.Next(angoli.Length)] });

                        FolderBrowser.PhotoBrowser img;
                        try
                        {
                            // If building the browser item from PathShow throws, it is rebuilt
                            // with FullPath used for both paths. One unreadable preview path then
                            // does not stop the batch.
                            img = new FolderBrowser.PhotoBrowser() { Loading = false, DimThumb = 80, FullPath = FotoLoaded[i].FullPath, ShowPath = FotoLoaded[i].PathShow };
                        }
                        catch
                        {
                            img = new FolderBrowser.PhotoBrowser() { Loading = false, DimThumb = 80, FullPath = FotoLoaded[i].FullPath, ShowPath = FotoLoaded[i].FullPath };
                        }
                        img.LoadFoto();
                        ((FotosVM)DataContext).Fotos.Add(img);
                    }
                    else
                    {
                        fotodoppie.Add(FotoLoaded[i].FullPath);
                    }
                }

                // Progress is inizio/fine before the cursor moves, formatted as a whole
                // percentage. With fine = 120 the batches show 0%, about 42% (50/120) and about
                // 83% (100/120).
                pgFoto.Text = (Convert.ToDouble(inizio) / Convert.ToDouble(fine)).ToString("p0");
                GLoad.Visibility = Visibility.Visible;
                inizio = inizio + 50;
                // grDesk becomes visible once the first batch is in the pool. Re-queueing through
                // BeginInvoke makes each batch a separate dispatcher operation instead of one long
                // blocking loop.
                listPhoto.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, () => { grDesk.Visibility = Visibility.Visible; AddFoto(); });
                return;
            }
            else
            {
                // Completion branch. The header shows how many of the 13 slots are filled, BLoad
                // is hidden, the cursor set in OpenAddFoto is restored and FotosVM is notified of
                // OrdinabileCalendario.
                txtTitolo.Text = App.ActiveOrdine.Info.Titolo + " Foto " + ((FotosVM)DataContext).TotFoto.ToString("N0") + " di 13 ";
                BLoad.Visibility = Visibility.Hidden;
                Mouse.OverrideCursor = null;
                ((FotosVM)DataContext).Notifica("OrdinabileCalendario");
            }
        }

        private string GetTitolo(int id)
        {
            // Maps a slot index to its Italian label: 0 is the cover and 1 to 12 are January to
            // December. Any other index gets an empty title. Callers pass the position in
            // FotoPrint, so a title follows the slot's place in the list, not the photo. This is
            // why deletes and inserts retitle by index.
            switch (id)
            {
                case 0:
                    return "Copertina";

                case 1:
                    return "Gennaio";

                case 2:
                    return "Febbraio";

                case 3:
                    return "Marzo";

                case 4:
                    return "Aprile";

                case 5:
                    return "Maggio";

                case 6:
                    return "Giugno";

                case 7:
                    return "Luglio";

                case 8:
                    return "Agosto";

                case 9:
                    return "Settembre";

                case 10:
                    return "Ottobre";

                case 11:
                    return "Novembre";

                case 12:
                    return "Dicembre";
                default:
                    return "";
            }
        }

        private void AddFotoCarrello()
        {
            // Restore counterpart of AddFoto. It walks FotoLoadedCarrello (the H5FileInfo list
            // read from FotoDesk.xml) in batches of 50, using the same inizio/fine cursor and
            // re-queueing. There is no 13-slot cap and no duplicate check here, so FotoPrint
            // receives the serialized slots in their saved order.
            if (inizio < fine)
            {
                double max = fine - inizio;
                if (max > 50)//batch di 50
                    max = inizio + 50;
                else
                    max = fine;

                // Each entry keeps its saved crop, copy count and multifoto flag. It is titled by
                // its final position, so the saved order decides which photo is the cover and
                // which one belongs to each month.
                for (int i = inizio; i < max; i++)
                {
                    H5FileInfo fileH5 = FotoLoadedCarrello[i];
                    ((FotosVM)DataContext).FotoPrint.Add(new ViewModel.PhotoPrint() { IsMultifoto = fileH5.IsMultifoto, WidthFormato = szFormato.Width, HeightFormato = szFormato.Height, ShowPath = fileH5.FileShow, RCrop = fileH5.AreaCrop, Copie = fileH5.NumCopie, FullPath2 = fileH5.FileName });
                    ((FotosVM)DataContext).FotoPrint[((FotosVM)DataContext).FotoPrint.Count - 1].Titolo = GetTitolo(((FotosVM)DataContext).FotoPrint.Count - 1);

                    FolderBrowser.PhotoBrowser img = new FolderBrowser.PhotoBrowser() { Loading = false, DimThumb = 80, FullPath = fileH5.FileName, ShowPath = fileH5.FileShow, IsMultiFoto = fileH5.IsMultifoto };
                    if (img != null)
                    {
                        img.LoadFoto();
                        ((FotosVM)DataContext).Fotos.Add(img);
                    }
                }
                // Same progress display and Background re-queue as in AddFoto. Progress again
                // shows the share done before this batch.
                pgFoto.Text = (Convert.ToDouble(inizio) / Convert.ToDouble(fine)).ToString("p0");
                GLoad.Visibility = Visibility.Visible;
                inizio = inizio + 50;
                listPhoto.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, () => { AddFotoCarrello(); });
                return;
            }
            else
            {
                // The final step notifies both FotoBordoBianco and OrdinabileCalendario, hides
                // BLoad and clears the wait cursor set by the restore path of
                // UserControl_IsVisibleChanged.
                txtTitolo.Text = ((FotosVM)DataContext).TotFoto.ToString("N0") + " " + App.ActiveOrdine.Info.Titolo;
                ((FotosVM)DataContext).Notifica("FotoBordoBianco");
                ((FotosVM)DataContext).Notifica("OrdinabileCalendario");
                BLoad.Visibility = Visibility.Hidden;
                Mouse.OverrideCursor = null;
            }
        }

       

        #region Event Handler

        private void BAddFoto_Click(object sender, RoutedEventArgs e)
        {
            // Runs the same picker flow as on first opening. FotoLoaded is replaced, but existing
            // slots and pool entries are kept and new photos are appended after them.
            OpenAddFoto();
        }

        private void baddmin_Click(object sender, RoutedEventArgs e)
        {
            // One handler for the four buttons of a slot, told apart by Tag: 0 adds a copy, 1
            // removes a copy, 2 deletes the slot, 3 recomputes crops. Tag is compared through
            // ToString, so a string "0" and a number 0 in XAML both match.
            if (((Button)sender).Tag.ToString() == "0") //Plus
            {
                ((ViewModel.PhotoPrint)((Button)sender).DataContext).Copie++;
            }
            if (((Button)sender).Tag.ToString() == "1") //Minus
            {
                ((ViewModel.PhotoPrint)((Button)sender).DataContext).Copie--;
            }
            if (((Button)sender).Tag.ToString() == "2") //Delete
            {
                ((FotosVM)DataContext).FotoPrint.Remove((ViewModel.PhotoPrint)((Button)sender).DataContext);
                // After a delete, every remaining slot is retitled by its new index. Example:
                // removing Febbraio at index 2 moves Marzo to index 2, where it is titled
                // Febbraio. The months stay in sequence and the last month title drops off.
                for (int t = 0; t < ((FotosVM)DataContext).FotoPrint.Count; t++)
                    ((FotosVM)DataContext).FotoPrint[t].Titolo = GetTitolo(t);
            }
            if (((Button)sender).Tag.ToString() == "3") //Aggiorna
            {
                //verifico la dimensione della foto
                Utility.SizeSafe(((ViewModel.PhotoPrint)((Button)sender).DataContext).WidthPXReali, ((ViewModel.PhotoPrint)((Button)sender).DataContext).HeightPXReali);
                // Crop recomputation. The real pixel size, path and current crop of every slot are
                // gathered in FotoPrint order. H5Main.CropFoto receives them with the clicked
                // slot's format ratio, the format's PixYellow and the clicked slot's index. The
                // lists run in parallel, so cropPos[i] belongs to FotoPrint[i].
                string fotoSelected = ((ViewModel.PhotoPrint)((Button)sender).DataContext).FullPath;
                List<Size> dimensioniFoto = new List<Size>();
                List<string> immagini = new List<string>();
                List<Rect> cropfoto = new List<Rect>();
                List<Rect> cropPos = new List<Rect>();

                foreach (ViewModel.PhotoPrint pp in ((FotosVM)DataContext).FotoPrint)
                {
                    dimensioniFoto.Add(Utility.SizeSafe(pp.WidthPXReali, pp.HeightPXReali));
                    immagini.Add(pp.FullPath);
                    cropfoto.Add(pp.RCrop);
                }

                cropPos = H5Main.CropFoto(dimensioniFoto, immagini, ((ViewModel.PhotoPrint)((Button)sender).DataContext).RapportoFormato, App.ActiveOrdine.NodoFormato.PixYellow, false, false, true, ((FotosVM)DataContext).FotoPrint.IndexOf((ViewModel.PhotoPrint)((Button)sender).DataContext), cropfoto, false);

                // Only slots whose crop actually changed get the new rectangle and reload their
                // image. Unchanged slots are left alone.
                for (int i = 0; i < cropPos.Count; i++)
                {
                    if (((FotosVM)DataContext).FotoPrint[i].RCrop != cropPos[i])
                    {
                        ((FotosVM)DataContext).FotoPrint[i].RCrop = cropPos[i];
                        ((FotosVM)DataContext).FotoPrint[i].LoadImage();
                    }
                }
            }
            // Runs for every Tag. The header shows the updated total and the order state is
            // notified again.
            txtTitolo.Text = ((FotosVM)DataContext).TotFoto.ToString("N0") + " " + App.ActiveOrdine.Info.Titolo;
            ((FotosVM)DataContext).Notifica("OrdinabileCalendario");
        }

        private void treevGrafiche_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<Object> e)
        {
            // A cleared selection is ignored. Only a GraficheCategory node loads its category's
            // images into the shared graficheModel; other node types do nothing.
            if (e.NewValue == null)
            {
                return;
            }

            if (e.NewValue is ViewModel.GraficheCategory)
            {
                App.graficheModel.SetDataImage(((ViewModel.GraficheCategory)e.NewValue).CategoryPath);
                return;

            }
        }

        private void LBgraficheC_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count == 0)
            {
                return;
            }

            // Turns the selected item into the gfCalendar triple used by saving and preview: index
            // 0 is the graphic id as text, index 1 the file path, index 2 the Brush. A plain
            // colour leaves id and path null. A local photo uses id "-1" and UniformToFill. A
            // library graphic uses its IDGrafica, a path under the remote-file directory of its
            // file type, and Fill. An item of any other type leaves gfCalendar as it was.
            if (e.AddedItems[0] is ColorCategory)
            {
                gfCalendar = new object[] { null, null, ((ColorCategory)e.AddedItems[0]).ColorBrush };
            }

            if (e.AddedItems[0] is FolderBrowser.PhotoBrowser)
            {
                gfCalendar = new object[3];
                gfCalendar[0] = "-1";
                gfCalendar[1] = ((FolderBrowser.PhotoBrowser)e.AddedItems[0]).FullPath;
                gfCalendar[2] = new ImageBrush(ImageManipulation.ImageFromString(gfCalendar[1].ToString())) { Stretch = Stretch.UniformToFill };
            }

            if (e.AddedItems[0] is CommonData.GraficaWithImage)
            {
                CommonData.GraficaWithImage gWI = e.AddedItems[0] as CommonData.GraficaWithImage;

                gfCalendar = new object[3];
                gfCalendar[0] = gWI.IDGrafica.ToString();
                gfCalendar[1] = System.IO.Path.Combine(CommonData.FileTypeInfo.GetDirectory(((CommonData.GraficaWithImage)e.AddedItems[0]).GraficaInfo.TipoFile, CommonData.TipoFileDownload.RemoteFile),
                    ((CommonData.GraficaWithImage)e.AddedItems[0]).GraficaInfo.NomeFile);
                gfCalendar[2] = new ImageBrush(ImageManipulation.ImageFromString(gfCalendar[1].ToString())) { Stretch = Stretch.Fill };
            }

            AggiornaGraficaSelezionata();
        }

        private void AggiornaGraficaSelezionata()
        {
            // Shows the chosen background in selColor. The brush is copied with XamlClone before
            // its Stretch is forced to UniformToFill, so the ImageBrush kept in gfCalendar[2]
            // keeps the Stretch it was built with.
            if (gfCalendar.Length > 2)
            {
                if (gfCalendar[2] != null)
                {
                    selColor.Background = CommonData.CloneManager.XamlClone<System.Windows.Media.Brush>(gfCalendar[2] as System.Windows.Media.Brush);
                    if (selColor.Background is System.Windows.Media.ImageBrush)
                    {
                        (selColor.Background as System.Windows.Media.ImageBrush).Stretch = Stretch.UniformToFill;
                    }
                }
            }
        }

        private void GraficheJalretixCal_Click(object sender, RoutedEventArgs e)
        {
            // Switches the side panel to graphics: it reloads the images of the first tree
            // category when that is a GraficheCategory, shows the tree and its list, hides the
            // colour lists and flips which toggle button is visible.
            if (treevGrafichePYTable.Items[0] != null)
            {
                if (treevGrafichePYTable.Items[0] is ViewModel.GraficheCategory)
                    App.graficheModel.SetDataImage(((ViewModel.GraficheCategory)treevGrafichePYTable.Items[0]).CategoryPath);
            }

            treevGrafichePYTable.Visibility = System.Windows.Visibility.Visible;
            LBgrafichePY.Visibility = System.Windows.Visibility.Visible;
            CatColoriCal.Visibility = System.Windows.Visibility.Hidden;
            LBGraficheColori.Visibility = System.Windows.Visibility.Hidden;
            bcolori.Visibility = System.Windows.Visibility.Visible;
            bgrafiche.Visibility = System.Windows.Visibility.Hidden;
        }

        private void GraficheColoriCal_Click(object sender, RoutedEventArgs e)
        {
            // Inverse of GraficheJalretixCal_Click: shows the colour categories and swatches,
            // hides the graphics tree and list, and swaps the two toggle buttons back.
            treevGrafichePYTable.Visibility = System.Windows.Visibility.Hidden;
            LBgrafichePY.Visibility = System.Windows.Visibility.Hidden;
            CatColoriCal.Visibility = System.Windows.Visibility.Visible;
            LBGraficheColori.Visibility = System.Windows.Visibility.Visible;

            bcolori.Visibility = System.Windows.Visibility.Hidden;
            bgrafiche.Visibility = System.Windows.Visibility.Visible;
        }

        private void CatColori_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The IsLoaded and DataContext checks keep this from touching the colour model while
            // the list is still being set up. After that, index 0 reloads with RefreshData, 1 with
            // RefreshLinear and 2 with RefreshPersonal; any other index falls back to RefreshData.
            if (!CatColoriCal.IsLoaded)
            {
                return;
            }

            if (LBGraficheColori.DataContext == null)
            {
                return;
            }

            switch (((System.Windows.Controls.ListView)e.Source).SelectedIndex)
            {
                case 0:
                    ((ViewModel.GraficheColorModel)LBGraficheColori.DataContext).RefreshData();
                    break;

                case 1:
                    ((ViewModel.GraficheColorModel)LBGraficheColori.DataContext).RefreshLinear();
                    break;

                case 2:
                    ((ViewModel.GraficheColorModel)LBGraficheColori.DataContext).RefreshPersonal();
                    break;
                default:
                    ((ViewModel.GraficheColorModel)LBGraficheColori.DataContext).RefreshData();
                    break;
            }
        }

        /// <summary>
        /// Composes every page of Libro from the slots in FotoPrint, writes FotoDesk.xml and the
        /// book XML, and updates the order record. It needs gfCalendar to be set; otherwise it
        /// shows a message and returns false. It also needs the Libro created by
        /// UserControl_IsVisibleChanged. With clear true the in-memory collections are emptied
        /// afterwards, as when handing over to the cart; BSave_Click passes false to keep editing.
        /// On success it sets saveok, which BChiudi_Click checks.
        /// </summary>
        private bool SaveCalendario(bool clear=true)
        {
            //confermo la visualizzazione del libro in lista prodotti
            App.ActiveOrdine.VisibileInLista = true;
            // PathActiveOrdine is static on ElementManager, so it is set to the order directory
            // before elements are created. Button_Click sets it to an empty string for previews.
            ElementManager.PathActiveOrdine = App.ActiveOrdine.DirectoryBase;
            //Serializzo le informazioni delle foto caricate all'interno dell'ordine

            if (gfCalendar == null)
            {
                MessageBox.Show("Selezionare lo sfondo per il calendario");
                return false;
            }

            // FotoDesk.xml in the order directory is the file UserControl_IsVisibleChanged checks
            // to choose between starting fresh and restoring.
            string FileFoto = System.IO.Path.Combine(App.ActiveOrdine.DirectoryBase, "FotoDesk.xml");
            List<H5FileInfo> files = new List<H5FileInfo>();

            txtProgress.Text = "Composizione in corso...";
            pbProgress.Padre = grdProgress;
            pbProgress.Visualizza(Visibility.Visible);
            pbProgress.Value = 0;
            // One step is taken before the page loop and one for each page, hence Pagine.Count + 1
            // as Maximum.
            pbProgress.Maximum = Libro.Pagine.Count + 1;



            ///componi qui il libro
            foreach (var foto in ((FotosVM)DataContext).FotoPrint)
            {
                // Each slot becomes an H5FileInfo carrying real and cropped pixel sizes, crop
                // rectangle, copy count and multifoto flag. AddFotoCarrello reads these same
                // fields back when the order is reopened.
                files.Add(new H5FileInfo() { PixelWidth = foto.WidthPXReali, PixelHeight = foto.HeightPXReali, PixelResizeWidth = foto.WidthCropped, PixelResizeHeight = foto.HeightCropped, PixResize = App.ActiveOrdine.NodoFormato.PixResize, FileName = foto.FullPath, FileShow = foto.ShowPath, AreaCrop = foto.RCrop, NumCopie = foto.Copie, IsMultifoto = foto.IsMultifoto });
            }

            // The pool, the background triple and the ordered slots are written into one file,
            // which holds what the restore path needs to rebuild the editor.
            Manager.FotosManager.SerializeFotoDesk(FileFoto, ((FotosVM)DataContext).FotoPrintDesk, gfCalendar, files);

            ///Creo i comandi per la grafica da mettere
            ElementManager em = new ElementManager(TipiComposizione.Catalogo);
            Manager.SyncManager sm = new Manager.SyncManager();

            ///preparo il xmal di base di ogni pagina
            string xamlTemplate = System.Windows.Markup.XamlWriter.Save(new Canvas() { Background = new SolidColorBrush(Colors.Transparent) });
            // Every page starts from the XAML of an empty transparent Canvas. MeseCalendar
            // restarts at 1, so the first page with a calendar gets January.
            MeseCalendar = 1;

            int fotoIndex = 0;
            pbProgress.PerformStep();

            // Computed once here and used for every calendar page. Anteprima repeats the same
            // index mapping, so the two places must change together.
            int themeCalendar = TemaCalendario.SelectedIndex;
            if (themeCalendar == 6)//locale
            {
                themeCalendar = 7;
            }

            // Pages map to photos like this. Page 0 (cover) uses photo 0. Each odd page (month
            // back) and the even page after it (month front, with calendar) share the same photo.
            // So pages 1 and 2 use photo 1, pages 3 and 4 use photo 2, and so on. The month list
            // therefore needs at least (Pagine.Count + 1) / 2 entries, or FotoPrint[fotoIndex] runs
            // past the end.
            foreach (PageBase pagina in Libro.Pagine)
            {
                ViewModel.PhotoPrint foto = ((FotosVM)DataContext).FotoPrint[fotoIndex];
                // Page sizes are converted from centimetres as cm × 96 / 2.54. A 30 × 20 cm page
                // becomes about 1133.9 × 755.9 pixels, the canvas size used for the background and
                // all placements below.
                double wDeskCalendar = pagina.Modello.SuperficieCM.Width * DPIBase / 2.54;
                double hDeskCalendar = pagina.Modello.SuperficieCM.Height * DPIBase / 2.54;

                pagina.XAML = xamlTemplate;

                // LoadPage builds the Canvas from the template just assigned. The ElementManager
                // is bound to it and emptied, so a page composed by an earlier save is rebuilt
                // from scratch instead of collecting duplicate elements.
                Canvas elemento = LibriElement.PageBaseManager.LoadPage(pagina, sm);
                em.CVSParent = elemento;
                em.EliminaAllElementi(true);

                double width = pagina.Modello.SuperficieCM.Width * DPIBase / 2.54;
                double height = pagina.Modello.SuperficieCM.Height * DPIBase / 2.54;
                // Measure and Arrange run only for non-NaN dimensions, which gives the canvas a
                // real size before elements are placed on it.
                if (!Double.IsNaN((double)pagina.Modello.SuperficieCM.Width))
                {
                    if (!Double.IsNaN((double)pagina.Modello.SuperficieCM.Height))
                    {
                        elemento.Measure(Utility.SizeSafe(pagina.Modello.SuperficieCM.Width * DPIBase / 2.54, pagina.Modello.SuperficieCM.Height * DPIBase / 2.54));
                        elemento.Arrange(new Rect(Utility.SizeSafe(pagina.Modello.SuperficieCM.Width * DPIBase / 2.54, pagina.Modello.SuperficieCM.Height * DPIBase / 2.54)));
                    }
                }

                ///carico la grafica di sfondo della pagina libro
                if (gfCalendar != null)
                {
                    GraficheElement.GraficaSfondo cornice = null;
                    // An ImageBrush in slot 2 means a picture background, which is built from id
                    // and path. Any other brush, such as a colour, is passed in directly. Both are
                    // sized to the full page.
                    if (gfCalendar[2] is ImageBrush)
                    {
                        cornice = new GraficheElement.GraficaSfondo(gfCalendar[0].ToString(), gfCalendar[1].ToString()) { Layout = CommonData.GraficheLayout.Uniform, Width = wDeskCalendar, Height = hDeskCalendar, Reflection = false };
                    }
                    else
                    {
                        cornice = new GraficheElement.GraficaSfondo((Brush)gfCalendar[2]) { Layout = CommonData.GraficheLayout.Uniform, Width = wDeskCalendar, Height = hDeskCalendar, Reflection = false };
                    }
                    if (cornice != null)
                    {
                        // ZIndex Int32.MinValue / 2 places the background below children with a
                        // higher ZIndex, including those left at the default of 0.
                        Canvas.SetZIndex(cornice, Int32.MinValue / 2);
                        elemento.Children.Add(cornice);
                    }
                }
                Size rFoto = Utility.SizeSafe(0, 0);
                Point startPosFoto = new Point(0, 0);
                // Cover and odd pages (the back of each month). The photo is fitted into the page
                // less 3 cm on each axis (1 cm for a multifoto) and centred. On the 30 × 20 cm
                // example the box is about 1020.5 × 642.5 pixels, and the start point is half the
                // leftover space on each side.
                if (Libro.Pagine.IndexOf(pagina) == 0 | Libro.Pagine.IndexOf(pagina) % 2 != 0)// se è la copertina o un numero dispari
                {
                    double distH = 3;
                    double distW = 3;
                    if (foto.IsMultifoto)
                    {
                        distW = 1;
                        distH = 1;
                    }


                    SizeF fixSize = ImageGeometry.ScaleSizeF(new SizeF((float)foto.WidthPXReali, (float)foto.HeightPXReali), wDeskCalendar - (distW * DPIBase / 2.54), hDeskCalendar - (distH * DPIBase / 2.54), true);

                    rFoto = Utility.SizeSafe(fixSize.Width, fixSize.Height);
                    startPosFoto = new Point((wDeskCalendar - rFoto.Width) / 2, (hDeskCalendar - rFoto.Height) / 2);
                }
                else
                {
                    // Even pages from 2 on (the front of each month). The photo is fitted into a
                    // box 9 cm wide and 12 cm tall, because distH is passed as the width; a
                    // multifoto gets 12 × 12 cm. The box sits 1 cm (about 37.8 pixels) from the
                    // left edge, or at the edge for a multifoto, and is centred vertically. The
                    // right side stays free for the calendar grid.
                    double distH = 9;
                    double distW = 12;
                    if (foto.IsMultifoto)
                    {
                        distH = 12;
                        distW = 12;
                    }
                    SizeF fixSize = ImageGeometry.ScaleSizeF(new SizeF((float)foto.WidthPXReali, (float)foto.HeightPXReali), distH * DPIBase / 2.54, distW * DPIBase / 2.54, true);

                    rFoto = Utility.SizeSafe(fixSize.Width, fixSize.Height);
                    startPosFoto = new Point((DPIBase / 2.54), (hDeskCalendar - rFoto.Height) / 2);

                    if (foto.IsMultifoto)
                    {
                        startPosFoto = new Point(0, (hDeskCalendar - rFoto.Height) / 2);
                    }
                }

                // fotoIndex advances only after an even page has been built. For page 0 this moves
                // to photo 1. For page 2k it moves on to the next month's photo.
                if (Libro.Pagine.IndexOf(pagina) % 2 == 0)
                {
                    ///se è dispari vuol dire che è la seconda pagina e quindi si sposta più avanti nell'array
                    fotoIndex++;
                }

                ///aggiungo la foto della pagina
                if (foto.IsMultifoto)
                {
                    var h = em.AggiungiMultiFoto(foto.FullPath, foto.ShowPath, startPosFoto, Utility.SizeSafe(rFoto.Width, rFoto.Height), foto.KeyFile);
                    // Size and position are set again after creation and the layout is forced, so
                    // the element carries the computed geometry when it is finalised and
                    // serialised.
                    h.WidthContent = rFoto.Width;
                    h.HeightContent = rFoto.Height;
                    h.Position = startPosFoto;
                    h.InvalidateArrange();
                    h.UpdateLayout();
                }
                else
                {
                    // KeyFile is created once per PhotoPrint and kept on it, so the same slot
                    // reuses its element key on later saves.
                    if (foto.KeyFile == null) { foto.KeyFile = Guid.NewGuid().ToString(); }
                    var h = em.AggiungiElemento(foto.FullPath, startPosFoto, ZentazoElementType.Foto, foto.KeyFile);
                    h.WidthContent = rFoto.Width;
                    h.HeightContent = rFoto.Height;
                    h.Position = startPosFoto;
                    h.InvalidateArrange();
                    h.UpdateLayout();
                    //aggiungo un bordino bianco           
                    InfoTopEffect infoEffects = new InfoTopEffect();
                    // The white border is an InfoTopEffect with no Effect object, only the white
                    // colour and the display name bordino.
                    infoEffects.Effect = null;
                    infoEffects.Colore = Colors.White;
                    infoEffects.DisplayName = "bordino";
                    h.ApplicaEffetto(infoEffects);
                }

                ///aggiungo il calendario
                if (Libro.Pagine.IndexOf(pagina) > 0 && Libro.Pagine.IndexOf(pagina) % 2 == 0) ///ma aggiungo solo da il mese di gennaio
                {
                    // A calendar grid goes only on month fronts: page 2 for January, 4 for
                    // February and so on. The element is created from a semicolon string of year,
                    // month, theme and fixed trailing values. It is sized to 9 × 9 cm and placed
                    // 0.8 cm from the right edge, centred vertically. On the 30 × 20 cm page: 9 cm
                    // ≈ 340.2 px, so x ≈ 1133.9 − (340.2 + 30.2) ≈ 763.5 and y ≈ (755.9 − 340.2) /
                    // 2 ≈ 207.9. MeseCalendar then advances by one.
                    var datario = em.AggiungiElemento(yearCalendar.ToString() + ";" + MeseCalendar.ToString() + ";" + themeCalendar.ToString() + ";2;1;True", new Point(100, 100), ZentazoElementType.Datario, "");
                    datario.WidthContent = 9 * DPIBase / 2.54;
                    datario.HeightContent = 9 * DPIBase / 2.54;
                    datario.setDimDatario();
                    datario.Position = new Point(wDeskCalendar - (datario.WidthContent + 0.8 * DPIBase / 2.54), (hDeskCalendar - datario.HeightContent) / 2);
                    datario.InvalidateArrange();
                    datario.UpdateLayout();
                    datario.PersonalizzaCalendario(themeCalendar, TipoNotazione.Anno, yearCalendar, MeseCalendar, true);
                    MeseCalendar++;
                }



                // BeginFinalizeElements and EndFinalizeElements are called as a pair before the
                // canvas is turned into XAML, so the elements are in their finalised state when
                // saved.
                em.BeginFinalizeElements("", null);
                em.EndFinalizeElements();


                // The page keeps its composed XAML, is marked CompilataVerificata and takes its
                // model's pixel size. Zoom is copied from the ElementManager.
                string xamlPage = System.Windows.Markup.XamlWriter.Save(elemento);
                pagina.XAML = xamlPage;
                pagina.PageStato = IStatoPage.CompilataVerificata;
                pagina.Width = pagina.Modello.SuperficieCM.Width * DPIBase / 2.54;
                pagina.Height = pagina.Modello.SuperficieCM.Height * DPIBase / 2.54;
                pagina.PageStato = IStatoPage.CompilataVerificata;
                if (em != null)
                    pagina.Zoom = em.ZoomFactor;

                pbProgress.PerformStep();

            }



            // The book is saved first, then the revision copies are rotated. The loop runs with i
            // = 3 and then 2, copying rev2 to rev3 and rev1 to rev2; the file just saved then
            // becomes rev1. Going from the highest number down moves each copy before it is
            // overwritten. For FileName libro.xml the copies are librorev1.xml to librorev3.xml,
            // and rev1 equals the current save.
            LibroManager.SaveXML(App.ActiveOrdine.FileLibro.FileName, Libro);

            for (int i = 3; i > 1; i--)
            {
                string fileName = App.ActiveOrdine.FileLibro.FileName.Replace(".xml", "") + "rev" + i.ToString() + ".xml";
                string prevfileName = App.ActiveOrdine.FileLibro.FileName.Replace(".xml", "") + "rev" + (i - 1).ToString() + ".xml";

                if (System.IO.File.Exists(prevfileName))
                {
                    System.IO.FileInfo info = new System.IO.FileInfo(prevfileName);
                    info.CopyTo(fileName, true);
                }
            }
            {
                System.IO.FileInfo info = new System.IO.FileInfo(App.ActiveOrdine.FileLibro.FileName);
                info.CopyTo(App.ActiveOrdine.FileLibro.FileName.Replace(".xml", "") + "rev1.xml", true);
            }


            // The page counts come from the composed book. The order copy count is set to 1 here,
            // apart from the per-slot Copie values written to FotoDesk.xml.
            App.ActiveOrdine.NumeroPagineLibro = Libro.PagineCompilate;
            App.ActiveOrdine.NumeroPagineCompilate = Libro.NumeroPagineCompilate();
            App.ActiveOrdine.NumeroCopie = 1;

            //Scrivo l'anno scelto per il calendario
            App.ActiveOrdine.AnnoCalendario = yearCalendar;
            // Year and style text are stored on the order. The restore path reads AnnoCalendario
            // back when it is not 0, and StileCalendario when it is not empty.
            App.ActiveOrdine.StileCalendario = TemaCalendario.Text;
            //Forzo il libro come prodotto finito
            App.ActiveOrdine.TrattaComeLibro = true;

            pbProgress.Visualizza(Visibility.Collapsed);

            //Svuoto i dati in memoria
            if (clear)
            {
                ((FotosVM)DataContext).FotoPrint.Clear();
                ((FotosVM)DataContext).FotoPrintDesk.Clear();
                ((FotosVM)DataContext).Fotos.Clear();
                ((FotosVM)DataContext).Notifica("OrdinabileCalendario");

                // grDesk is hidden only when the collections are cleared, since the pool is then
                // empty.
                grDesk.Visibility = System.Windows.Visibility.Hidden;
                txtTitolo.Text = "";

            }
            App.ActiveOrdine.VisibileInLista = true;
            // Once a save has succeeded, BChiudi_Click closes without asking for confirmation.
            saveok = true;
            return true;
        }

        private void clickCarrello(object sender, RoutedEventArgs e)
        {
            // The save runs with clearing, and CarrelloClick is raised only when it returns true.
            // A missing background therefore keeps the user on this page.
            if (SaveCalendario())
                if (CarrelloClick != null)
                    CarrelloClick.Invoke(sender, e);
        }

        private Canvas Anteprima(string foto, string titolo, bool isRetro = false)
        {
            ///stabilisco la pagina del mese
            int pagina = 0;
            // Builds a one-page preview Canvas for the slot with path foto and title titolo, using
            // the same layout rules as SaveCalendario. The month name gives both the index into
            // Libro.Pagine and the calendar month: Gennaio is 1, Dicembre 12, and any other title,
            // such as the cover, is 0. The cover is forced to the back layout, so it gets no
            // calendar. For months, isRetro selects the back layout and false the front layout
            // with the calendar.
            if (titolo.ToLower().Trim() == "gennaio") pagina = 1;
            else
            if (titolo.ToLower().Trim() == "febbraio") pagina = 2;
            else
            if (titolo.ToLower().Trim() == "marzo") pagina = 3;
            else
            if (titolo.ToLower().Trim() == "aprile") pagina = 4;
            else
            if (titolo.ToLower().Trim() == "maggio") pagina = 5;
            else
            if (titolo.ToLower().Trim() == "giugno") pagina = 6;
            else
            if (titolo.ToLower().Trim() == "luglio") pagina = 7;
            else
            if (titolo.ToLower().Trim() == "agosto") pagina = 8;
            else
            if (titolo.ToLower().Trim() == "settembre") pagina = 9;
            else
            if (titolo.ToLower().Trim() == "ottobre") pagina = 10;
            else
            if (titolo.ToLower().Trim() == "novembre") pagina = 11;
            else
            if (titolo.ToLower().Trim() == "dicembre") pagina = 12;

            //il retro vale solo per il mese tranne che per la copertina
            if (pagina == 0)
                isRetro = true;

            // No suffix is added for the cover. Months get the back or front view label shown
            // above the preview.
            this.txtTitoloAnteprima.Text = titolo + ((pagina == 0) ? "" : isRetro ? " - vista posteriore" : " - vista frontale");


            ///Creo i comandi per la grafica da mettere
            ElementManager em = new ElementManager(TipiComposizione.Catalogo);
            Manager.SyncManager sm = new Manager.SyncManager();

            ///preparo il xmal di base di ogni pagina
            string xamlTemplate = System.Windows.Markup.XamlWriter.Save(new Canvas() { Background = new SolidColorBrush(Colors.Transparent) });

            // The page object at this index is reused and its XAML is reset to the empty template,
            // the same reset SaveCalendario does before composing.
            PageBase i = Libro.Pagine[pagina];
            // The slot is found by FullPath. If the same photo fills two slots, the first match in
            // FotoPrint is used.
            ViewModel.PhotoPrint fotoPrint = ((FotosVM)DataContext).FotoPrint.Where(x => x.FullPath == foto).FirstOrDefault();
            double wDeskCalendar = i.Modello.SuperficieCM.Width * DPIBase / 2.54;
            double hDeskCalendar = i.Modello.SuperficieCM.Height * DPIBase / 2.54;

            i.XAML = xamlTemplate;

            Canvas elemento = LibriElement.PageBaseManager.LoadPage(i, sm);
            em.CVSParent = elemento;
            em.EliminaAllElementi(true);


            double width = i.Modello.SuperficieCM.Width * DPIBase / 2.54;
            double height = i.Modello.SuperficieCM.Height * DPIBase / 2.54;

            width = wDeskCalendar;
            height = hDeskCalendar;

            ///carico la grafica di sfondo della pagina libro
            if (gfCalendar != null)
            {
                GraficheElement.GraficaSfondo cornice = null;
                if (gfCalendar[2] is ImageBrush)
                {
                    cornice = new GraficheElement.GraficaSfondo(gfCalendar[0].ToString(), gfCalendar[1].ToString()) { Layout = CommonData.GraficheLayout.Uniform, Width = width, Height = height, Reflection = false };
                }
                else
                {
                    cornice = new GraficheElement.GraficaSfondo((Brush)gfCalendar[2]) { Layout = CommonData.GraficheLayout.Uniform, Width = width, Height = height, Reflection = false };
                }
                if (cornice != null)
                {
                    Canvas.SetZIndex(cornice, Int32.MinValue / 2);
                    elemento.Children.Add(cornice);
                }
            }
            Size rFoto = Utility.SizeSafe(0, 0);
            Point startPosFoto = new Point(0, 0);
            // Back and cover layout: the page less the margin, centred, as in SaveCalendario.
            if (pagina == 0 || isRetro)///se è la copertina o un numero dispari
            {
                double distH = 3;
                double distW = 3;
                if (fotoPrint.IsMultifoto)
                {
                    distW = 1;
                    distH = 1;
                }


                SizeF fixSize = ImageGeometry.ScaleSizeF(new SizeF((float)fotoPrint.WidthPXReali, (float)fotoPrint.HeightPXReali), width - (distW * DPIBase / 2.54), height - (distW * DPIBase / 2.54), true);

                rFoto = Utility.SizeSafe(fixSize.Width, fixSize.Height);
                startPosFoto = new Point((width - rFoto.Width) / 2, (height - rFoto.Height) / 2);
                if (fotoPrint.IsMultifoto)
                {
                    startPosFoto = new Point((width - rFoto.Width) / 2, (height - rFoto.Height) / 2);
                }

            }
            else
            {
                // Front layout: a 9 × 12 cm box (12 × 12 for a multifoto), 1 cm from the left or
                // at the edge for a multifoto, as in SaveCalendario.
                double distH = 9;
                double distW = 12;
                if (fotoPrint.IsMultifoto)
                {
                    distH = 12;
                    distW = 12;
                }
                SizeF fixSize = ImageGeometry.ScaleSizeF(new SizeF((float)fotoPrint.WidthPXReali, (float)fotoPrint.HeightPXReali), distH * DPIBase / 2.54, distW * DPIBase / 2.54, true);

                rFoto = Utility.SizeSafe(fixSize.Width, fixSize.Height);
                startPosFoto = new Point((DPIBase / 2.54), (height - rFoto.Height) / 2);
                if (fotoPrint.IsMultifoto)
                {
                    startPosFoto = new Point(0, (height - rFoto.Height) / 2);
                }
            }


            ///aggiungo la foto della pagina
            if (fotoPrint.IsMultifoto)
            {
                var h = em.AggiungiMultiFoto(fotoPrint.FullPath, fotoPrint.ShowPath, startPosFoto, Utility.SizeSafe(rFoto.Width, rFoto.Height), fotoPrint.KeyFile);
                h.WidthContent = rFoto.Width;
                h.HeightContent = rFoto.Height;
                h.Position = startPosFoto;
                h.InvalidateArrange();
                h.UpdateLayout();
            }
            else
            {
                // Unlike SaveCalendario, a normal photo is added with its FullPath as the element
                // key, so the preview neither creates nor changes KeyFile.
                var h = em.AggiungiElemento(fotoPrint.FullPath, startPosFoto, ZentazoElementType.Foto, fotoPrint.FullPath);
                h.WidthContent = rFoto.Width;
                h.HeightContent = rFoto.Height;
                h.Position = startPosFoto;
                h.InvalidateArrange();
                h.UpdateLayout();
                //aggiungo un bordino bianco           
                InfoTopEffect infoEffects = new InfoTopEffect();
                infoEffects.Effect = null;
                infoEffects.Colore = Colors.White;
                infoEffects.DisplayName = "bordino";
                h.ApplicaEffetto(infoEffects);
            }

            ///aggiungo il calendario
            if (!isRetro)
            {
                // Front view only. The calendar uses pagina directly as the month, with the same
                // theme index mapping as SaveCalendario.
                int themeCalendar = TemaCalendario.SelectedIndex;
                if (themeCalendar == 6)//locale
                {
                    themeCalendar = 7;
                }

                var datario = em.AggiungiElemento(yearCalendar.ToString() + ";" + pagina.ToString() + ";" + themeCalendar.ToString() + ";2;1;True", new Point(100, 100), ZentazoElementType.Datario, "");
                datario.WidthContent = 9 * DPIBase / 2.54;
                datario.HeightContent = 9 * DPIBase / 2.54;
                datario.setDimDatario();
                datario.Position = new Point(width - (datario.WidthContent + 0.8 * DPIBase / 2.54), (height - datario.HeightContent) / 2);
                datario.InvalidateArrange();
                datario.UpdateLayout();
                datario.PersonalizzaCalendario(themeCalendar, TipoNotazione.Anno, yearCalendar, pagina, true);
            }

            // The canvas gets an explicit size, so its host lays it out at the page's pixel size.
            elemento.Width = width;
            elemento.Height = height;

            return elemento;
        }

        private void BAddCarrello_Click(object sender, RoutedEventArgs e)
        {
            // Reads the year from the pressed button's Tag; the constructor stores the two
            // candidate years in the Tags of bYear and bnewYear. The year becomes yearCalendar, is
            // shown in both labels, and the year panel closes.
            yearCalendar = Convert.ToInt32(((Button)sender).Tag.ToString());
            txtAnnoSelect.Text = "Anno selezionato " + yearCalendar.ToString();

            selAnno.Text = yearCalendar.ToString();

            brdSceltaAnno.Visibility = Visibility.Hidden;
        }

        private void BChiudi_Click(object sender, RoutedEventArgs e)
        {
            //metto il controllo per le le modifiche non salvate all'ordine
            if (!saveok)
            {
                if (MessageBox.Show("Le modifiche all'ordine non saranno salvate continuare?", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    return;
                }
            }

            ((FotosVM)DataContext).FotoPrint.Clear();
            txtTitolo.Text = "";
            if (ChiudiClick != null)
                ChiudiClick.Invoke(sender, e);
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //prelevo i dati dalla composizione
            string FileFotoDesk = System.IO.Path.Combine(App.ActiveOrdine.DirectoryBase, "FotoDesk.xml");

            if (this.IsLoaded)
            {
                gAnteprima.Visibility = Visibility.Hidden;
                ((FotosVM)DataContext).FotoPrint.Clear();
                ((FotosVM)DataContext).FotoPrintDesk.Clear();
                ((FotosVM)DataContext).Fotos.Clear();
                // With gfCalendar null, saving or previewing requires a new background choice,
                // unless the restore path below rebuilds it.
                gfCalendar = null;
                LBgrafichePY.SelectedIndex = -1;
                LBGraficheColori.SelectedIndex = -1;
            }

            if (this.IsVisible)
            {
                // Libro is rebuilt from the price list and the order's format each time the
                // control is shown. SaveCalendario and Anteprima read its pages.
                Libro = LibroManager.CreateLibro(App.Listino, App.ActiveOrdine.IDFormato, App.IsBrivobex, false, App.ActiveOrdine.Copertina, null);

                if (!System.IO.File.Exists(FileFotoDesk))
                {
                    // A fresh order stays out of the product list until SaveCalendario sets
                    // VisibileInLista. OpenAddFoto is queued at Background priority, so it runs
                    // after the control has become visible.
                    App.ActiveOrdine.VisibileInLista = false;
                    txtAddCarrello.Text = "Aggiungi al Carrello";

                    grDesk.Visibility = System.Windows.Visibility.Hidden;
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, () => { OpenAddFoto(); });
                }
                else
                {
                    //confermo la visualizzazione del libro in lista prodotti
                    App.ActiveOrdine.VisibileInLista = true;
                    // A stored year of 0 means none was saved, so the default chosen in the
                    // constructor stays.
                    if (App.ActiveOrdine.AnnoCalendario != 0)
                    {
                        yearCalendar = App.ActiveOrdine.AnnoCalendario;
                        txtAnnoSelect.Text = "Anno selezionato " + yearCalendar.ToString();
                    }
                    if (!string.IsNullOrEmpty(App.ActiveOrdine.StileCalendario))
                    {
                        selStile.Text = App.ActiveOrdine.StileCalendario;
                    }

                    this.selAnno.Text = yearCalendar.ToString();

                    txtAddCarrello.Text = "Aggiungi il Carrello";

                    grDesk.Visibility = System.Windows.Visibility.Visible;
                    txtProgress.Text = "Sto caricando le tue foto";
                    pbProgress.Padre = grdProgress;
                    pbProgress.Visualizza(Visibility.Visible);
                    pbProgress.Value = 0;

                    // DeserializeFotoDesk fills FotoPrintDesk and reports progress on pbProgress.
                    // Only index 0 of the returned PhotoPrintDesks is read, for the background and
                    // the slot files.
                    PhotoPrintDesks photoDesks = Manager.FotosManager.DeserializeFotoDesk(FileFotoDesk, ((FotosVM)DataContext).FotoPrintDesk, pbProgress);

                    ///carico la grafica dal deserializzatore
                    gfCalendar = new object[] { photoDesks[0].IDGrafica, photoDesks[0].PathGrafica, photoDesks[0].GraficaColore };
                    // When a path was saved, the brush is rebuilt from it with the same Stretch
                    // rules as LBgraficheC_SelectionChanged: id "-1" (a local photo) uses
                    // UniformToFill and library graphics use Fill. For a colour background the
                    // path is null and the saved GraficaColore stays as the brush.
                    if (gfCalendar[1] != null)
                    {
                        if (gfCalendar[0].ToString() == "-1")
                        {
                            gfCalendar[2] = new ImageBrush(ImageManipulation.ImageFromString(gfCalendar[1].ToString())) { Stretch = Stretch.UniformToFill };
                        }
                        else
                        {
                            gfCalendar[2] = new ImageBrush(ImageManipulation.ImageFromString(gfCalendar[1].ToString())) { Stretch = Stretch.Fill };
                        }
                    }
                    AggiornaGraficaSelezionata();

                    pbProgress.Visualizza(Visibility.Collapsed);

                    ((FotosVM)DataContext).FotoPrint.Clear();
                    ((FotosVM)DataContext).Notifica("OrdinabileCalendario");
                    // FotoPrint was emptied just above, so the replayed slots are not appended to
                    // leftovers. BLoad shows the loading indicator until AddFotoCarrello finishes.
                    this.txtTitolo.Text = "";
                    this.GLoad.Visibility = Visibility.Hidden;
                    this.BLoad.Visibility = Visibility.Visible;

                    // Same computation as ScalaDimensioneThumb, with a 190 px box.
                    szFormato = ImageGeometry.ScaleSizeF(new SizeF((float)(App.ActiveOrdine.NodoFormato.XProp / (double)App.ActiveOrdine.NodoFormato.YProp), 1), 190, 190, true);
                    txtTitolo.Text = App.ActiveOrdine.Info.Titolo;

                    // The batch cursor is reset over the saved slot list before the first
                    // AddFotoCarrello call.
                    FotoLoadedCarrello = photoDesks[0].Files;
                    inizio = 0;
                    fine = FotoLoadedCarrello.Count;
                    pgFoto.Text = "";


                    Mouse.OverrideCursor = Cursors.Wait;
                    listPhoto.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, () => { AddFotoCarrello(); });
                }

                //refresh dei formati per l'abbamento prescelto
                if (App.storeViewModel.AllFormati == null)
                {
                    // Formats are loaded on demand. CheckBox_Checked and CheckBox_Unchecked use
                    // the same guard before reading AllFormati.
                    App.storeViewModel.LoadFormati(false);
                }

                // The suffix is stripped from the previous recommendation before a new one is
                // marked. Without this step the ProductInfo name would gain another "
                // (Consigliato)" each time the control is shown. App.LinkFormati maps the current
                // format to the recommended one, which is then looked up in AllFormati.
                if (FormatoMigliore != null)
                    FormatoMigliore.Nome = FormatoMigliore.Nome.Replace(" (Consigliato)", "");
                if (App.LinkFormati.ContainsKey(App.ActiveOrdine.NodoFormato.Formato))
                {
                    FormatoMigliore = App.storeViewModel.AllFormati.Where(x => x.NodoFormato.Formato == App.LinkFormati[App.ActiveOrdine.NodoFormato.Formato]).FirstOrDefault();
                    if (FormatoMigliore != null)
                        FormatoMigliore.Nome = FormatoMigliore.Nome + " (Consigliato)";
                }

                //grafica o colori
                App.graficheModel.RefreshData("Grafiche", true);
                // The graphics lists are rebound to the refreshed model and show the images of the
                // first tree category.
                LBgrafichePY.DataContext = App.graficheModel;
                treevGrafichePYTable.DataContext = App.graficheModel;
                App.graficheModel.SetDataImage(((ViewModel.GraficheCategory)treevGrafichePYTable.Items[0]).CategoryPath);
            }
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Ignored while hidden. Otherwise every monthly format from the store is listed, with
            // no proportion filter and no recommended entry on top.
            if (!this.IsVisible)
            {
                return;
            }

            ((FotosVM)DataContext).FormatiCollection.Clear();

            if (App.storeViewModel.AllFormati == null)
            {
                App.storeViewModel.LoadFormati(false);
            }

            foreach (var item in App.storeViewModel.AllFormati.Where(x => x.ItemInfo.FormatoType == TipoFormato.Mensile).ToList())
            {
                ((FotosVM)DataContext).FormatiCollection.Add(item);
            }
        }
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.IsVisible)
            {
                return;
            }
            // Lists only monthly formats of one proportion, with the recommended format first. The
            // default is 4:3, but a current format with XProp 4 switches the list to 3:2. Example:
            // a current 4 × 3 format lists 3:2 formats, and any other XProp lists 4:3 ones. The
            // recommended format is skipped by name in the loop and inserted at the top, so it
            // appears once.
            int pxDim = 4;
            int pyDim = 3;

            if (App.ActiveOrdine.NodoFormato.XProp == 4)
            {
                pxDim = 3;
                pyDim = 2;
            }

            ((FotosVM)DataContext).FormatiCollection.Clear();

            if (App.storeViewModel.AllFormati == null)
            {
                App.storeViewModel.LoadFormati(false);
            }

            foreach (var item in App.storeViewModel.AllFormati.Where(x => x.ItemInfo.FormatoType == TipoFormato.Mensile && x.NodoFormato.XProp == pxDim && x.NodoFormato.YProp == pyDim).ToList())
            {
                if (FormatoMigliore == null || FormatoMigliore.Nome != item.Nome)
                {
                    ((FotosVM)DataContext).FormatiCollection.Add(item);
                }
            }

            if (FormatoMigliore != null)
                ((FotosVM)DataContext).FormatiCollection.Insert(0, FormatoMigliore);
        }

        private void CambiaFormato(ProductInfo Formato)
        {

            // Moves the last order in App.ActiveLibriSalvati to the chosen format (its id and a
            // cloned ItemInfo). It then reloads NodoFormato on App.ActiveOrdine from the price
            // list and moves the (Consigliato) mark as in UserControl_IsVisibleChanged.
            App.ActiveLibriSalvati.Ordini[App.ActiveLibriSalvati.Ordini.Count - 1].IDFormato = Formato.ItemInfo.IDFormato;
            App.ActiveLibriSalvati.Ordini[App.ActiveLibriSalvati.Ordini.Count - 1].Info = Formato.ItemInfo.Clona();
            App.ActiveOrdine.NodoFormato = App.Listino.GetNodoByFormato(App.ActiveOrdine.Info.IDFormato);

            if (FormatoMigliore != null)
                FormatoMigliore.Nome = FormatoMigliore.Nome.Replace(" (Consigliato)", "");
            if (App.LinkFormati.ContainsKey(App.ActiveOrdine.NodoFormato.Formato))
            {
                FormatoMigliore = App.storeViewModel.AllFormati.Where(x => x.NodoFormato.Formato == App.LinkFormati[App.ActiveOrdine.NodoFormato.Formato]).FirstOrDefault();
                if (FormatoMigliore != null)
                    FormatoMigliore.Nome = FormatoMigliore.Nome + " (Consigliato)";
            }
        }

        private void BComponi_Click(object sender, RoutedEventArgs e)
        {
        }

        ///Metodo invocato al termine del lavoro di composizione del multifoto
        void MultiFotoControl_MultyFotoCreato(object sender, EventArgs e)
        {
            // Handles a finished multifoto; the sender is the composed Canvas. The canvas is
            // rendered twice into the order's MFFile folder, and the result is added at the head
            // of the pool and, while fewer than 13 slots exist, as a new slot. The multifoto
            // window is then closed. An exception is only traced, together with the file names
            // built so far.
            string filename = "";
            try
            {
                #region Carica la multifoto nel catalogatore

                if (sender != null)
                {
                    //svuoto la fotoBrowser per cambio contesto

                    foreach (FolderBrowser.PhotoBrowser Img in ((FotosVM)DataContext).Fotos)
                    {
                        // Selections in the photo browser are cleared before the new multifoto is
                        // added.
                        Img.Selected = false;
                    }

                    Canvas canvasMF = (Canvas)sender;

                    Canvas mfCanvas = new Canvas();
                    mfCanvas.Width = canvasMF.Width;
                    mfCanvas.Height = canvasMF.Height;

                    // A WPF element can have only one parent. The canvas is therefore detached
                    // from its Viewbox before it is placed in mfCanvas for rendering; otherwise
                    // Children.Add would throw.
                    if (canvasMF.Parent is Viewbox)
                    {
                        ((Viewbox)canvasMF.Parent).Child = null;
                    }

                    mfCanvas.Children.Add(canvasMF);
                    double DPIRender = this.DPIBase;

                    Size canvasSize = new Size(canvasMF.Width, canvasMF.Height);

                    string MFDir = System.IO.Path.Combine(App.ActiveOrdine.DirectoryBase, "MFFile");
                    if (!System.IO.Directory.Exists(MFDir))
                        System.IO.Directory.CreateDirectory(MFDir);

                    // The file number is the count of .png files plus one, zero-padded to five
                    // digits, then raised while a .tmb with that number exists. Example: three
                    // PNGs give 00004; if 00004.tmb is already there, 00005 is tried next.
                    int MFIndex = System.IO.Directory.GetFiles(MFDir, "*.png").Length + 1;
                    string FullPath = System.IO.Path.Combine(MFDir, MFIndex.ToString().PadLeft(5, '0') + ".tmb");
                    string ShowPath = System.IO.Path.Combine(MFDir, MFIndex.ToString().PadLeft(5, '0') + ".png");

                    while (System.IO.File.Exists(FullPath))
                    {
                        MFIndex++;
                        FullPath = System.IO.Path.Combine(MFDir, MFIndex.ToString().PadLeft(5, '0') + ".tmb");
                        ShowPath = System.IO.Path.Combine(MFDir, MFIndex.ToString().PadLeft(5, '0') + ".png");
                    }

                    // The .tmb image is rendered with an 800 × 600 target size and the .png at the
                    // canvas's own size, both at DPIBase.
                    RenteTor.DrawManager.CanvasToImageFile(FullPath, mfCanvas, canvasSize, Utility.SizeSafe(800, 600), 0, RenteTor.DrawManager.PageArea.All, (int)DPIRender, true, false);
                    RenteTor.DrawManager.CanvasToImageFile(ShowPath, mfCanvas, canvasSize, canvasSize, 0, RenteTor.DrawManager.PageArea.All, (int)DPIRender, true, true);

                    filename = FullPath + System.Environment.NewLine + ShowPath;


                    int index = ((FotosVM)DataContext).Fotos.Count;
                    index++;
                    FolderBrowser.PhotoBrowser multiFoto = new FolderBrowser.PhotoBrowser() { IsMultiFoto = true, Loading = false, DimThumb = 80, FullPath = ShowPath, ShowPath = FullPath, IndexPhoto = index };
                    string data = new System.IO.FileInfo(multiFoto.FullPath).CreationTime.ToString("dddd dd/MM/yyyy HH:mm:ss");
                    multiFoto.Data = data;
                    multiFoto.PxWidth = canvasMF.Width;
                    multiFoto.PxHeight = canvasMF.Height;
                    ((FotosVM)DataContext).FotoPrintDesk.Insert(0, new ViewModel.PhotoPrint() { IsMultifoto = true, WidthFormato = szFormato.Width, HeightFormato = szFormato.Height, FullPath = ShowPath, ShowPath = FullPath, Stretch = Stretch.Fill, Angle = angoli[rdm.Next(angoli.Length)] });
                    // The pool entry was inserted at index 0, so the new multifoto shows first;
                    // its FullPath is the .png and its ShowPath the .tmb. A slot is added only
                    // while fewer than 13 exist, and it is titled by position.
                    if (((FotosVM)DataContext).FotoPrint.Count < 13)
                    {
                        ((FotosVM)DataContext).FotoPrint.Add(new ViewModel.PhotoPrint() { IsMultifoto = true, WidthFormato = szFormato.Width, HeightFormato = szFormato.Height, ShowPath = FullPath, Copie = 1, FullPath2 = ShowPath });
                        ((FotosVM)DataContext).FotoPrint[((FotosVM)DataContext).FotoPrint.Count - 1].Titolo = GetTitolo(((FotosVM)DataContext).FotoPrint.Count - 1);
                        ((FotosVM)DataContext).Notifica("OrdinabileCalendario");
                    }
                    
                    // mf is the window opened by AppEffetti_MouseLeftButtonDown. It is closed here
                    // after a successful render, not on the exception path.
                    if (mf != null)
                        mf.Close();
                }


                #endregion
            }
            catch (Exception ex)
            {
                Trace.TraceError("Errore in MultiFoto: " + System.Environment.NewLine + filename + System.Environment.NewLine + ex.StackTrace);
            }
        }

        private void listPhoto_DragOver(object sender, DragEventArgs e)
        {
            // Auto-scrolls the list during a drag. Within 20 pixels of the top or bottom edge,
            // each DragOver moves the ScrollViewer by 5 pixels.
            ListBox myListbox_ = sender as ListBox;
            ScrollViewer myScrollViewer_ = (ScrollViewer)FindChild(myListbox_, typeof(ScrollViewer));
            Point pos = e.GetPosition(myListbox_);
            if (pos.Y < 20) // Top of visible list ?
            {
                //scroll up 
                myScrollViewer_.ScrollToVerticalOffset(myScrollViewer_.VerticalOffset - 5);
            }
            if (pos.Y > myListbox_.RenderSize.Height - 20) //Bottom of visible list?
            {
                //scroll down
                myScrollViewer_.ScrollToVerticalOffset(myScrollViewer_.VerticalOffset + 5);
            }
        }

        public DependencyObject FindChild(DependencyObject o, Type childType)
        {
            // Depth-first search of the visual tree for a child whose exact runtime type equals
            // childType, so derived types do not match. Returns null when o is null or has no
            // children.
            DependencyObject foundChild = null;
            if (o != null)
            {
                int childrenCount = VisualTreeHelper.GetChildrenCount(o);
                for (int i = 0; i < childrenCount; i++)
                {
                    var child = VisualTreeHelper.GetChild(o, i);
                    // If the child is not of the request child type child
                    if (child.GetType() != childType)
                    {
                        // recursively drill down the tree
                        foundChild = FindChild(child, childType);
                    }
                    else
                    {
                        // If the child type is found break
                        foundChild = child;
                        break;
                    }
                }
            }
            return foundChild;
        }

        private void Image_MouseLeftButtonDownDesk(object sender, MouseButtonEventArgs e)
        {
            //mette un puntatore personalizzato per lo spostamento
            CursorManager.CursorHelper.CreateCursor((FrameworkElement)sender, ((ViewModel.PhotoPrint)((FrameworkElement)sender).DataContext).ShowPath);

            Dictionary<string, List<string>> data = new Dictionary<string, List<string>>();
            data.Add("fotos", new List<string>());
            data["fotos"].Add(((ViewModel.PhotoPrint)((FrameworkElement)sender).DataContext).FullPath);
            data["fotos"].Add(((ViewModel.PhotoPrint)((FrameworkElement)sender).DataContext).ShowPath);
            data["fotos"].Add("DESK");
            data["fotos"].Add("");

            DragDropEffects allowedEffects = DragDropEffects.Move;
            DragDrop.DoDragDrop((UIElement)sender, data, allowedEffects); // Show the drag cursor
        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //mette un puntatore personalizzato per lo spostamento
            CursorManager.CursorHelper.CreateCursor((FrameworkElement)sender, ((ViewModel.PhotoPrint)((FrameworkElement)sender).DataContext).ShowPath);

            Dictionary<string, List<string>> data = new Dictionary<string, List<string>>();
            data.Add("fotos", new List<string>());
            data["fotos"].Add(((ViewModel.PhotoPrint)((FrameworkElement)sender).DataContext).FullPath);
            data["fotos"].Add(((ViewModel.PhotoPrint)((FrameworkElement)sender).DataContext).ShowPath);
            data["fotos"].Add("NODESK");
            data["fotos"].Add(((ViewModel.PhotoPrint)((FrameworkElement)sender).DataContext).Titolo);

            DragDropEffects allowedEffects = DragDropEffects.Move;
            DragDrop.DoDragDrop((UIElement)sender, data, allowedEffects); // Show the drag cursor
        }

        private void Border_DragEnter(object sender, DragEventArgs e)
        {
            ((Border)sender).Effect = null;

            // Highlights a slot in red while a photo other than its own is dragged over it, and
            // remembers that slot in breset so UpdateStatoDrop can reset it after the drop. If
            // GetData throws, a message is shown; a null or keyless payload is ignored.
            Dictionary<string, List<string>> data = null;
            try
            {
                data = (Dictionary<string, List<string>>)e.Data.GetData(typeof(Dictionary<string, List<string>>));
            }
            catch
            {
                MessageBox.Show("Invalid element");
            }

            if (data == null)
                return;

            if (data.Keys.Count == 0)
                return;

            if (data.Keys.ToList()[0] == "fotos")
            {
                if (data["fotos"][0] != ((ViewModel.PhotoPrint)((Border)sender).DataContext).FullPath)
                {
                    ((Border)sender).Effect = new System.Windows.Media.Effects.DropShadowEffect()
                    {
                        Color = Colors.Red,
                        BlurRadius = 6,
                        ShadowDepth = 0
                    };

                    ((Border)sender).BorderBrush = new SolidColorBrush(Colors.Red);
                    ((Border)sender).Opacity = .5;
                    breset = (Border)sender;
                }
            }
            // Else... it's not a valid format!
        }

        private void Border_DragLeave(object sender, DragEventArgs e)
        {
            ((Border)sender).BorderBrush = new SolidColorBrush(Colors.Black);
            ((Border)sender).Effect = null;
            ((Border)sender).Opacity = 1;
        }

        private void FotoDrop(object sender, DragEventArgs e)
        {
            // Drop onto a month slot. From the pool (DESK), the target slot is replaced by a new
            // PhotoPrint for the dragged photo that keeps the target's title. From another slot,
            // the two entries swap places and titles.
            Dictionary<string, List<string>> data = null;
            try
            {
                data = (Dictionary<string, List<string>>)e.Data.GetData(typeof(Dictionary<string, List<string>>));
            }
            catch
            {
                MessageBox.Show("Invalid element");
            }

            if (data == null)
                return;

            if (data.Keys.Count == 0)
                return;

            if (data.Keys.ToList()[0] == "fotos")
            {
                string fotopath = data["fotos"][0];
                bool desk = data["fotos"][2] == "DESK";

                ViewModel.PhotoPrint fotoCorrente = (ViewModel.PhotoPrint)((FrameworkElement)sender).DataContext;
                string titoloCorrente = fotoCorrente.Titolo;
                ViewModel.PhotoPrint fotoAttuale;

                if (desk)
                    fotoAttuale = ((FotosVM)DataContext).FotoPrintDesk.Where(x => x.FullPath == fotopath).FirstOrDefault();
                else
                    fotoAttuale = ((FotosVM)DataContext).FotoPrint.Where(x => x.FullPath == fotopath).FirstOrDefault();

                string titoloAttuale = fotoAttuale.Titolo;

                if (fotoCorrente == null)
                    return;
                if (fotoAttuale == null)
                    return;

                int indiceCurrent = ((FotosVM)DataContext).FotoPrint.IndexOf(fotoCorrente);
                int indiceAttuale = 0;

                if (desk)
                {
                    ViewModel.PhotoPrint newFoto = new ViewModel.PhotoPrint() { Titolo = fotoCorrente.Titolo, IsMultifoto = fotoAttuale.IsMultifoto, WidthFormato = szFormato.Width, HeightFormato = szFormato.Height, FullPath2 = fotoAttuale.FullPath, ShowPath = fotoAttuale.ShowPath, Stretch = Stretch.Fill };

                    ((FotosVM)DataContext).FotoPrint.RemoveAt(indiceCurrent);
                    ((FotosVM)DataContext).FotoPrint.Insert(indiceCurrent, newFoto);
                }
                else
                {
                    // Swap trace with the target at 2 and the source at 5. RemoveAt(2) and
                    // Insert(2, source) leave the source at both 2 and 5. RemoveAt(5) then drops
                    // the old copy, and Insert(5, target) completes the swap. Titles are swapped
                    // as well, so each index keeps its month label.
                    indiceAttuale = ((FotosVM)DataContext).FotoPrint.IndexOf(fotoAttuale);

                    fotoCorrente.Index = indiceAttuale;
                    fotoAttuale.Index = indiceCurrent;

                    fotoCorrente.Titolo = titoloAttuale;
                    fotoAttuale.Titolo = titoloCorrente;

                    ((FotosVM)DataContext).FotoPrint.RemoveAt(indiceCurrent);
                    ((FotosVM)DataContext).FotoPrint.Insert(indiceCurrent, fotoAttuale);

                    ((FotosVM)DataContext).FotoPrint.RemoveAt(indiceAttuale);
                    ((FotosVM)DataContext).FotoPrint.Insert(indiceAttuale, fotoCorrente);
                }

                // Clears the red highlight left by Border_DragEnter.
                UpdateStatoDrop();

                e.Handled = true;

            }
        }

        private void UpdateStatoDrop()
        {
            // Resets the border recorded in breset, if there is one, and forgets it.
            if (breset != null)
            {
                breset.BorderBrush = new SolidColorBrush(Colors.Black);
                breset.Effect = null;
                breset.Opacity = 1;
                breset = null;
            }
        }

        private void FotoDropDesk(object sender, DragEventArgs e)
        {
            // Drop onto a pool photo. From a month slot (NODESK), that slot, found by path and
            // title, is replaced by a new PhotoPrint for the pool photo that keeps the slot's
            // title. From another pool photo, the two swap places and titles in FotoPrintDesk with
            // the same remove-and-insert steps as FotoDrop.
            Dictionary<string, List<string>> data = null;
            try
            {
                data = (Dictionary<string, List<string>>)e.Data.GetData(typeof(Dictionary<string, List<string>>));
            }
            catch
            {
                MessageBox.Show("Invalid element");
            }

            if (data == null)
                return;

            if (data.Keys.Count == 0)
                return;

            if (data.Keys.ToList()[0] == "fotos")
            {
                bool MultiDesk = data["fotos"][2] == "NODESK";
                string fotopath = data["fotos"][0];
                string titolo = data["fotos"][3];

                ViewModel.PhotoPrint fotoCorrente = (ViewModel.PhotoPrint)((FrameworkElement)sender).DataContext;
                string titoloCorrente = fotoCorrente.Titolo;

                ViewModel.PhotoPrint fotoAttuale;

                if (MultiDesk)
                {
                    // Matching on the title as well picks the exact slot that was dragged when one
                    // photo fills several months.
                    fotoAttuale = ((FotosVM)DataContext).FotoPrint.Where(x => x.FullPath == fotopath && x.Titolo == titolo).FirstOrDefault();
                }
                else
                {
                    fotoAttuale = ((FotosVM)DataContext).FotoPrintDesk.Where(x => x.FullPath == fotopath).FirstOrDefault();
                }

                string titoloAttuale = fotoAttuale.Titolo;

                if (fotoCorrente == null)
                    return;
                if (fotoAttuale == null)
                    return;

                if (!MultiDesk)
                {
                    int indiceCurrent = ((FotosVM)DataContext).FotoPrintDesk.IndexOf(fotoCorrente);
                    int indiceAttuale = ((FotosVM)DataContext).FotoPrintDesk.IndexOf(fotoAttuale);

                    fotoCorrente.Index = indiceAttuale;
                    fotoAttuale.Index = indiceCurrent;

                    fotoCorrente.Titolo = titoloAttuale;
                    fotoAttuale.Titolo = titoloCorrente;

                    ((FotosVM)DataContext).FotoPrintDesk.RemoveAt(indiceCurrent);
                    ((FotosVM)DataContext).FotoPrintDesk.Insert(indiceCurrent, fotoAttuale);

                    ((FotosVM)DataContext).FotoPrintDesk.RemoveAt(indiceAttuale);
                    ((FotosVM)DataContext).FotoPrintDesk.Insert(indiceAttuale, fotoCorrente);
                }
                else
                {
                    int indiceCurrent = ((FotosVM)DataContext).FotoPrint.IndexOf(fotoAttuale);

                    ViewModel.PhotoPrint newFoto = new ViewModel.PhotoPrint() { Titolo = fotoAttuale.Titolo, IsMultifoto = fotoCorrente.IsMultifoto, WidthFormato = szFormato.Width, HeightFormato = szFormato.Height, FullPath2 = fotoCorrente.FullPath, ShowPath = fotoCorrente.ShowPath, Stretch = Stretch.Fill };

                    ((FotosVM)DataContext).FotoPrint.RemoveAt(indiceCurrent);
                    ((FotosVM)DataContext).FotoPrint.Insert(indiceCurrent, newFoto);
                }

                UpdateStatoDrop();

                e.Handled = true;

            }
        }

        private void AppEffetti_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Opens a new multifoto window and wires MultyFotoCreato to
            // MultiFotoControl_MultyFotoCreato. It preselects the effect of the clicked item and
            // shares this control's FotosVM, so the tool sees the loaded photos. The -= before +=
            // keeps the handler attached once. ShowDialog blocks until the window closes.
            mf = new FxTool.MultiFoto(false);

            ///Agganci l'evento del multifoto completato
            mf.MultiFotoControl.MultyFotoCreato -= MultiFotoControl_MultyFotoCreato;
            mf.MultiFotoControl.MultyFotoCreato += MultiFotoControl_MultyFotoCreato;

            if (sender != null)
            {
                mf.MultiFotoControl.SelectedEffetto((FxTool.DataModel.AppMultiFotoDM)((FrameworkElement)sender).DataContext);
            }

            mf.MultiFotoControl.DataContextFotos = this.DataContext;
            mf.ShowDialog();
        }

        private void FotoInsert_Click(object sender, RoutedEventArgs e)
        {
            // Adds the clicked pool photo as the next slot while fewer than 13 exist, titled by
            // position. At 13 slots it tells the user to drag onto a month instead.
            if (!(((FrameworkElement)sender).DataContext is ViewModel.PhotoPrint))
                return;

            ViewModel.PhotoPrint foto = (ViewModel.PhotoPrint)((FrameworkElement)sender).DataContext;

            if (foto == null)
                return;

            if (((FotosVM)DataContext).FotoPrint.Count < 13)
            {
                ((FotosVM)DataContext).FotoPrint.Add(new ViewModel.PhotoPrint() { IsMultifoto = foto.IsMultifoto, WidthFormato = szFormato.Width, HeightFormato = szFormato.Height, ShowPath = foto.ShowPath, Copie = 1, FullPath2 = foto.FullPath });
                ((FotosVM)DataContext).FotoPrint[((FotosVM)DataContext).FotoPrint.Count - 1].Titolo = GetTitolo(((FotosVM)DataContext).FotoPrint.Count - 1);
                ((FotosVM)DataContext).Notifica("OrdinabileCalendario");
            }
            else
            {
                MessageBox.Show("Hai raggiunto il numero di pagine disponibili. Per cambiare foto trascinala su un mese o copertina");
            }

        }

        #endregion

        private void BGoCarrello_Click(object sender, RoutedEventArgs e)
        {
            // Asks the user to confirm the selected year before saving and going to the cart.
            // brdSceltaAnno.Tag is cleared, since Button_Click sets it to Anteprima.
            ElementManager.PathActiveOrdine = App.ActiveOrdine.DirectoryBase;

            //chiedo se è giusta la scelta dell'anno per il calendario selezionato con anche valutazione dell'anno
            // attualmente inserito
            brdSceltaAnno.Tag = null;
            if (MessageBox.Show("Per il calendario hai selezionato l'anno " + yearCalendar.ToString() + " confermi?", "Conferma anno", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }

            clickCarrello(sender, e);
        }

        private void Bann_Click(object sender, RoutedEventArgs e)
        {
            // Cancels the year panel without changing yearCalendar.
            this.brdSceltaAnno.Tag = null;

            this.brdSceltaAnno.Visibility = Visibility.Hidden;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Opens the preview for a slot, which requires a background first. The slot path goes
            // into view.Tag and the title into gAnteprima.Tag, so Retro_Click and Fronte_Click can
            // rebuild the same page. The front/back buttons are hidden for the cover, which has a
            // single view.
            if (gfCalendar == null)
            {
                MessageBox.Show("Selezionare lo sfondo per il calendario");
                return;
            }

            ///atteriro l'anteprima della pagina selezionata
            ElementManager.PathActiveOrdine = "";
            string foto = ((ViewModel.PhotoPrint)((System.Windows.Controls.Button)sender).DataContext).FullPath;
            string titolo = ((ViewModel.PhotoPrint)((System.Windows.Controls.Button)sender).DataContext).Titolo;
            this.view.Tag = foto;
            this.gAnteprima.Tag = titolo;
            if (titolo.ToLower().Trim() != "copertina")
            {
                ((FrameworkElement)this.bfronte.Parent).Visibility = Visibility.Visible;
            }
            else
            {
                ((FrameworkElement)this.bfronte.Parent).Visibility = Visibility.Hidden;
            }

            this.brdSceltaAnno.Tag = "Anteprima";
            this.view.Child = Anteprima(this.view.Tag.ToString(), this.gAnteprima.Tag.ToString());
            this.gAnteprima.Visibility = Visibility.Visible;
        }

        private void Retro_Click(object sender, RoutedEventArgs e)
        {
            // Rebuilds the preview of the slot stored by Button_Click, in back view.
            this.view.Child = Anteprima(this.view.Tag.ToString(), this.gAnteprima.Tag.ToString(), true);
        }

        private void Fronte_Click(object sender, RoutedEventArgs e)
        {
            // Rebuilds the same slot's preview in front view, with the calendar grid.
            this.view.Child = Anteprima(this.view.Tag.ToString(), this.gAnteprima.Tag.ToString());
        }

        private void Chiudi_Click(object sender, RoutedEventArgs e)
        {
            this.gAnteprima.Visibility = Visibility.Hidden;
        }

        private void BAnno_Click(object sender, RoutedEventArgs e)
        {
            this.brdSceltaAnno.Visibility = Visibility.Visible;
        }

        private void ButtonRuota_Click(object sender, RoutedEventArgs e)
        {
            // Rotates the source file of a slot by 90 degrees; multifoto slots are refused. The
            // work is queued at Background priority, so the Waiting indicator set on the slot can
            // appear first. Afterwards the slot is replaced at the same index by a new PhotoPrint
            // for the pool photo, so its thumbnail is built again from the rotated file.
            ViewModel.PhotoPrint ph = (ViewModel.PhotoPrint)((FrameworkElement)sender).DataContext;

            if (ph == null)
                return;
            //verifico se la foto è multifoto e mi fermo non posso ruotarle
            if (ph.IsMultifoto)
            {
                MessageBox.Show("Le foto generate con gli effetti multifoto non possono essere ruotati");
                return;
            }

            ph.Waiting = System.Windows.Visibility.Visible;
            // The pool entry with the same path supplies the file to rotate. When there is none,
            // the method returns before anything is queued.
            ViewModel.PhotoPrint phdesk = ((FotosVM)DataContext).FotoPrintDesk.Where(x => x.FullPath == ph.FullPath).FirstOrDefault();

            if (phdesk == null)
                return;
            listPhoto.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                () =>
                {
                    string foto = RotateAndSaveImage(phdesk.FullPath);
                    int ix = ((FotosVM)DataContext).FotoPrint.IndexOf(ph);

                    phdesk = ((FotosVM)DataContext).FotoPrintDesk.Where(x => x.FullPath == foto).FirstOrDefault();

                    if (phdesk == null)
                        return;

                    ((FotosVM)DataContext).FotoPrint.Remove(ph);
                    ((FotosVM)DataContext).FotoPrint.Insert(ix, new ViewModel.PhotoPrint() { IsMultifoto = phdesk.IsMultifoto, WidthFormato = szFormato.Width, HeightFormato = szFormato.Height, ShowPath = phdesk.ShowPath, Copie = 1, FullPath2 = phdesk.FullPath, Stretch = Stretch.Fill });
                    ((FotosVM)DataContext).FotoPrint[ix].Titolo = GetTitolo(ix);
                    ((FotosVM)DataContext).Notifica("OrdinabileCalendario");

                    ph.Waiting = System.Windows.Visibility.Collapsed;
                }
            );
        }

        string RotateAndSaveImage(string PathSource)
        {
            // Rotates an image file 90° clockwise in place and returns the same path. The pixels
            // are copied into a Bitmap and the loaded Image is disposed before saving, because an
            // Image from FromFile keeps its file locked. The format follows the extension,
            // compared in lower case: .png, .gif and .tif/.tiff map to their formats, and anything
            // else is saved as JPEG. On an error a message is shown and the path is still
            // returned, so the caller refreshes the slot from the unrotated file.
            try
            {
                using (System.Drawing.Image file = System.Drawing.Image.FromFile(PathSource))
                {
                    using (System.Drawing.Bitmap img = new System.Drawing.Bitmap(file))
                    {
                        file.Dispose();

                        System.Drawing.Imaging.ImageFormat type = System.Drawing.Imaging.ImageFormat.Jpeg;

                        if (System.IO.Path.GetExtension(PathSource).ToLower() == ".png")
                        {
                            type = System.Drawing.Imaging.ImageFormat.Png;
                        }

                        if (System.IO.Path.GetExtension(PathSource).ToLower() == ".gif")
                        {
                            type = System.Drawing.Imaging.ImageFormat.Gif;
                        }

                        if (System.IO.Path.GetExtension(PathSource).ToLower() == ".tif")
                        {
                            type = System.Drawing.Imaging.ImageFormat.Tiff;
                        }

                        if (System.IO.Path.GetExtension(PathSource).ToLower() == ".tiff")
                        {
                            type = System.Drawing.Imaging.ImageFormat.Tiff;
                        }

                        img.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                        img.Save(PathSource, type);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Errore: " + ex.Message + Environment.NewLine + "Rotazione non possibile elimina la foto ruotala con un software esterno e ricaricala già ruotata");
            }

            return PathSource;
        }

        private void TemaCalendario_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Copies the chosen theme's text to selStile. SaveCalendario separately stores
            // TemaCalendario.Text as StileCalendario.
            if (e.AddedItems.Count > 0)
            {
                if (((ComboBoxItem)e.AddedItems[0]).Content != null)
                    this.selStile.Text = ((ComboBoxItem)e.AddedItems[0]).Content.ToString();
            }
        }

        private void BSave_Click(object sender, RoutedEventArgs e)
        {
            // Saves without clearing, so editing continues and CarrelloClick is not raised.
            SaveCalendario(false);
        }
    }
}
