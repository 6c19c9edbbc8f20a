/*
 * Handles the main window's actions for exporting a book project into a standalone folder,
 * importing a .pys or .zip archive, downloading order photos from a server, changing or cloning a
 * product format, and small menu commands. The export handler walks every page of the active
 * order's book, repairs photo paths, and collects fonts and graphic ids. It then fills the shared
 * Files list with source and destination pairs and starts a BackgroundWorker. Import resets a
 * temporary unzip folder and hands the chosen path to another BackgroundWorker. The server
 * download runs as a task, and its progress events are sent back to the UI thread through the
 * Dispatcher.
 */
using CommonData;
using TorvoLin.Composer;
using GarbeRel;
using ImageUtility;
using Microsoft.Win32;
using CalroBex;
using CalroBex.StoreElement;
using System;

using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using SWin = System.Windows;
using System.ComponentModel;
using TorvoLin.Manager;
using System.Diagnostics;
using System.Windows.Threading;
using TorvoLin.GraficheElement;
using System.Threading.Tasks;
using Ionic.Zip;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;
using System.Windows.Data;

using System.Linq;
using CalroBex.LibriElement;
using TorvoLin.Server;

namespace TorvoLin
{
    /// <summary>
    /// Logica di interazione per H5Main.xaml
    /// </summary>
    public partial class H5Main : Window
    {
        #region Export

        /// <summary>
        /// Builds the copy plan for exporting the active order. The clicked element's Tag ("0", "1"
        /// or "2") selects the list variant passed to FotosManager and the icon shown. The method
        /// prepares a fresh folder under bklibri, scans every page, and queues photos, PDFs,
        /// graphics and font files into Files as {source, destination} pairs. It then starts a
        /// BackgroundWorker, and any early return leaves that worker unstarted.
        /// </summary>
        private void btEsporta_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            brdHelpSave.Visibility = Visibility.Collapsed;
            // fileUsed is cleared so entries from an earlier export do not mix with this one; it
            // is keyed by photo path, so each path is recorded once.
            fileUsed.Clear();

            Ordine ord = App.ActiveOrdine;

            // Without an active order nothing is exported and no folder is touched.
            if (ord == null)
                return;

            //cartella dell'ordine
            string orddir = Path.Combine(HaltoPath.HaltoFolderBase, "bklibri");
            if (!Directory.Exists(orddir))
                Directory.CreateDirectory(orddir);
            // The destination folder is named after the last segment of the project folder; for
            // example, DirectoryBase C:\Progetti\Ord42 gives bklibri\Ord42.
            orddir = Path.Combine(orddir, ord.DirectoryBase.Split('\\')[ord.DirectoryBase.Split('\\').Length - 1]);
            // A leftover folder from an earlier export is removed so its stale files are not
            // exported again; if the delete fails the error is only traced, and the export
            // continues into the existing folder.
            if (Directory.Exists(orddir))
            {
                try
                {
                    Directory.Delete(orddir, true);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceError(ex.Message + Environment.NewLine + ex.StackTrace);
                }
            }


            //Se non esiste creo artella libro temporaneo per esportazione file briciola
            if (!Directory.Exists(orddir))
                Directory.CreateDirectory(orddir);

            string newLibroXml = Path.Combine(orddir, new FileInfo(ord.FileLibro.FileName).Name);

            // The book is read again from its XML file, so the scan sees the last saved state; a
            // null result means the file could not be read, and the export stops with a message.
            Libro lib = LibroManager.ReadFromXML(ord.FileLibro.FileName);

            if (lib == null)
            {
                MessageBox.Show("Errore nella lettura del progetto " + ord.FileLibro.FileName, "Errore", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            // fonts collects families used by text elements, TTF the distinct font file paths
            // resolved from them, and Grafiche the ids of graphics, masks and cliparts; Grafiche
            // may hold duplicates, which FilesAdd filters out later.
            List<FontFamily> fonts = new List<FontFamily>();
            List<string> TTF = new List<string>();

            List<int> Grafiche = new List<int>();
            Manager.SyncManager mngr = new Manager.SyncManager();

            #region elimina riferimenti cartella libro temporanea

            //tolgo il libro da salvare dal locale
            for (int i = 0; i < lib.Pagine.Count; i++)
            {
                // Each page is loaded with its background so that GraficaSfondo children are
                // visited as well as the ZentazoElement children.
                Canvas _page = LibriElement.PageBaseManager.LoadPageConSfondo(lib.Pagine[i]);
                foreach (FrameworkElement fr in _page.Children)
                {
                    if (fr is ZentazoElement)
                    {
                        
                        ZentazoElement hl = (ZentazoElement)fr;
                        // Only photos that are not cliparts (IdClipArt is 0) have file paths to
                        // repair and record.
                        if (hl.TypeElement == ZentazoElementType.Foto
                            && hl.IdClipArt == 0)
                        {
                            // A photo outside the project folder (compared case-insensitively) is
                            // redirected to a copy in the project subfolder of the same name, if
                            // such a copy exists; D:\Foto\Mare\a.jpg with project C:\P\Ord1 is
                            // checked as C:\P\Ord1\Mare\a.jpg.
                            if (hl.PathSource != "" &&
                                !hl.PathSource.ToLower().Contains(ord.DirectoryBase.ToLower()))
                            {

                                string[] appe = Path.GetDirectoryName(hl.PathSource).Split('\\');
                                if (File.Exists(Path.Combine(ord.DirectoryBase, appe[appe.Length - 1], Path.GetFileName(hl.PathSource))))
                                {
                                    // PathShow is moved along only when it pointed at the original
                                    // file; multi-photo elements instead show the .tmb file beside
                                    // the new source.
                                    if (hl.PathSource == hl.PathShow)
                                        hl.PathShow = Path.Combine(ord.DirectoryBase, appe[appe.Length - 1], Path.GetFileName(hl.PathSource));
                                    hl.PathSource = Path.Combine(ord.DirectoryBase, appe[appe.Length - 1], Path.GetFileName(hl.PathSource));

                                    if (hl.IsMultiFoto)
                                        hl.PathShow = Path.ChangeExtension(hl.PathSource, ".tmb");
                                }
                            }

                            // A source that still does not exist is looked for by file name, first
                            // in the project root and then in HaltoFotoScioltePath; if neither has
                            // it, the whole export is abandoned before any file is queued or
                            // copied.
                            if (hl.PathSource != "" &&
                              !File.Exists(hl.PathSource))
                            {
                                //controllo in cartella corrente, nel caso spostato nella cartella Fotografie del disco C:
                                string foto = Path.Combine(ord.DirectoryBase, Path.GetFileName(hl.PathSource));

                                if (!File.Exists(foto))
                                {
                                    foto = Path.Combine(HaltoPath.HaltoFotoScioltePath, Path.GetFileName(hl.PathSource));

                                    if (!File.Exists(foto))
                                    {
                                        MessageBox.Show("Il file: " + hl.PathSource + " è stato spostato e/o rinominato\nExport interrotto.",
                                            "Errore",
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Hand);

                                        return;
                                    }
                                }
                                hl.PathSource = foto;
                            }

                            // The resize target converts the element's size from centimetres to
                            // pixels at the model resolution, taken per inch: 10 cm at 300 gives
                            // 10 × 300 / 2.54 ≈ 1181 px. A photo used on several pages keeps the
                            // sizes of its first placement.
                            if (!fileUsed.ContainsKey(hl.PathSource))
                                fileUsed.Add(hl.PathSource, new FileTransferInfo()
                                {
                                    IDFoto = 0,
                                    IDFotoPubblicazione = 0,
                                    DoResize = hl.VerificaQualityPage,
                                    IsMultifoto = hl.IsMultiFoto,
                                    PixelWidth = hl.WidthPxReali,
                                    PixelHeight = hl.HeightPxReali,
                                    PixelResizeWidth = (hl.DimCM.Width * lib.Pagine[i].Modello.QRisoluzione) / 2.54,
                                    PixelResizeHeight = (hl.DimCM.Height * lib.Pagine[i].Modello.QRisoluzione) / 2.54,
                                    TipologiaFile = TipoFile.Foto
                                });
                        }

                        #region recupero font usati
                        //controllo font
                        if (hl.TypeElement == ZentazoElementType.Testo)
                            hl.EstraiFont(ref fonts);
                        #endregion

                        #region raccolgo anche le cliparts
                        // Every non-zero graphic, mask or clipart id is queued, whatever the
                        // element type.
                        if (hl.IdGrafica > 0)
                            Grafiche.Add(hl.IdGrafica);
                        if (hl.IdMaschera > 0)
                            Grafiche.Add(hl.IdMaschera);
                        if (hl.IdClipArt > 0)
                            Grafiche.Add(hl.IdClipArt);
                        #endregion
                    }
                    else if (fr is GraficaSfondo)
                    {
                        #region e anche grafica sfondo
                        GraficaSfondo g = (GraficaSfondo)fr;
                        int idGr = 0;

                        // IdGrafica is a string here; a value that does not parse leaves idGr at
                        // 0, so that background adds nothing.
                        int.TryParse(g.IdGrafica, out idGr);

                        if (idGr > 0)
                            Grafiche.Add(idGr);
                        #endregion
                    }
                }
            }

            #region font
            // FontManager data is loaded only when at least one text element uses a font.
            if (fonts.Count > 0)
            {
                FontManager.LoadData();
                List<string> fts = null;
                foreach (System.Windows.Media.FontFamily fm in fonts)
                {
                    // Family names containing '#' are WPF location-qualified references and are
                    // not looked up in FontManager; each file it returns for the other families
                    // enters TTF only once.
                    if (!fm.ToString().Contains("#"))
                    {
                        foreach (string fml in fm.FamilyNames.Values)
                        {
                            fts = FontManager.GetFontFile(fml);
                        }

                        if (fts != null)
                        {
                            foreach (string fl in fts)
                            {
                                if (!TTF.Contains(fl))
                                    TTF.Add(fl);
                            }
                        }
                    }
                }
            }
            #endregion
            #endregion

            #region aggiungo file al nuovo libro e lo salvo
            // Files is the shared queue that the export worker reads after this method returns;
            // clearing it drops pairs left over from an earlier run.
            Files.Clear();
            txtImpExp.Text = "Sto esportando i file del tuo progetto";
            #endregion

            #region salvo le foto relative alle pagine, raccolgo tutti i file in una lista
            //file quello dal quale estrarre lista

            //scarico la lista foto
            lib = null;

            FilesAdd.Clear();
            // GeneraLista is expected to leave listaFoto.xml in the project folder; if the file is
            // absent, the project folder is reported as missing or inaccessible and the export
            // stops before the worker starts.
            GeneraLista(ord.DirectoryBase, orddir);

            if (!File.Exists(Path.Combine(ord.DirectoryBase, "listaFoto.xml")))
            {
                MessageBox.Show("Attenzione la cartella del progetto: " + ord.DirectoryBase + " è mancante o inaccessibile", "Errore",
        MessageBoxButton.OK,
        MessageBoxImage.Hand);

                return;
            }

            // Each item holds two paths, item[0] and item[1], and each is copied into an export
            // subfolder named after its own parent folder; FilesAdd stops a source from being
            // queued twice. The flag passed to GetFoto is true only for the element tagged "1".
            foreach (string[] item in FotosManager.GetFoto(Path.Combine(ord.DirectoryBase, "listaFoto.xml"),
                ((FrameworkElement)sender).Tag.ToString() == "1"))
            {
                if (!FilesAdd.Contains(item[0]))
                {
                    string[] sourcepath = Path.GetDirectoryName(item[0]).Split('\\');
                    //verifico che sia presente un path e non la stringa ormai vecchia tmp o fotoruotate
                    if (sourcepath.Contains("Service") && sourcepath.Contains("FotoRuotate"))
                        continue;
                    //creo la cartella dentro orddir
                    if (!Directory.Exists(Path.Combine(orddir, sourcepath[sourcepath.Length - 1])))
                        Directory.CreateDirectory(Path.Combine(orddir, sourcepath[sourcepath.Length - 1]));

                    // Destination example: C:\P\Ord1\Mare\a.jpg goes to orddir\Mare\a.jpg.
                    Files.Add(new string[] { item[0], Path.Combine(orddir, 
                        sourcepath[sourcepath.Length - 1],new FileInfo(item[0]).Name) });


                    FilesAdd.Add(item[0]);
                }

                if (!FilesAdd.Contains(item[1]))
                {
                    //sorgente+modello=destinazione

                    string[] destpath = Path.GetDirectoryName(item[1]).Split('\\');
                    //verifico che sia presente un path e non la stringa ormai vecchia tmp o fotoruotate
                    if (!destpath.Contains("Service") || !destpath.Contains("FotoRuotate"))
                    {
                        //nelle directory?
                        if (!Directory.Exists(Path.Combine(orddir, destpath[destpath.Length - 1])))
                            Directory.CreateDirectory(Path.Combine(orddir, destpath[destpath.Length - 1]));
                        Files.Add(new string[] { item[1],  Path.Combine(orddir,
                           destpath[destpath.Length - 1], new FileInfo(item[1]).Name) });
                        FilesAdd.Add(item[1]);
                    }
                }
            }

            // PDFs listed in listapdf.xml go straight into the root of the export folder and lose
            // their subfolder.
            foreach (string item in PDFManager.GetPDFPath(Path.Combine(ord.DirectoryBase, "listapdf.xml")))
            {
                if (!FilesAdd.Contains(item))
                {
                    string nome = new FileInfo(item).Name;
                    Files.Add(new string[] { item, Path.Combine(orddir, nome) });

                    FilesAdd.Add(item);
                }
            }

            #endregion

            #region salvo le grafiche
            string orig;
            string mask;
            if (Grafiche.Count > 0)
            {
                foreach (int gf in Grafiche)
                {
                    // Both graphics folders are created for every id, even when the id has no
                    // mask; CreateDirectory on an existing folder does nothing, so repeating it
                    // has no effect.
                    Directory.CreateDirectory(Path.Combine(orddir, "grService", "grService_Grafiche"));
                    Directory.CreateDirectory(Path.Combine(orddir, "grService", "grService_Maschere"));

                    // SyncManager turns an id into an original path and a mask path; a null or
                    // empty path is skipped, and FilesAdd keeps a graphic used by several elements
                    // from being queued more than once.
                    mngr.GetGraficaPath(gf, out orig, out mask);

                    if (!string.IsNullOrEmpty(orig) && !FilesAdd.Contains(orig))
                    {

                        Files.Add(new string[] { orig, Path.Combine(orddir, "grService", "grService_Grafiche", new FileInfo(orig).Name) });
                        FilesAdd.Add(orig);
                    }

                    if (!string.IsNullOrEmpty(mask) && !FilesAdd.Contains(mask))
                    {
                        Files.Add(new string[] { mask, Path.Combine(orddir, "grService", "grService_Maschere", new FileInfo(mask).Name) });
                        FilesAdd.Add(mask);
                    }
                }
            }
            #endregion

            // Fonts go to a Font subfolder that is recreated from scratch; a failed delete is
            // traced and the existing folder is reused.
            if (TTF.Count > 0)
            {
                string fontDir = Path.Combine(orddir, "Font");
                if (Directory.Exists(fontDir))
                {
                    try
                    {
                        Directory.Delete(fontDir, true);
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.TraceError(ex.Message + Environment.NewLine + ex.StackTrace);
                    }
                }
                if (!Directory.Exists(fontDir))
                    Directory.CreateDirectory(fontDir);

                foreach (string ft in TTF)
                {
                    Files.Add(new string[] { ft, Path.Combine(fontDir, new FileInfo(ft).Name) });
                }
            }

            //istanzio graphic

            if (((FrameworkElement)sender).Tag.ToString() == "0")
                imgImp.Source = (ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/blue_blog.png"));
            // A Tag outside "0" to "2" leaves the previous icon in place.
            if (((FrameworkElement)sender).Tag.ToString() == "1")
                imgImp.Source = (ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/cd_py.png"));
            if (((FrameworkElement)sender).Tag.ToString() == "2")
                imgImp.Source = (ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/skydrive.png"));

            #region asincrona
            // The order is stored back as the active order before the background copy starts.
            App.ActiveOrdine = ord;

            Mouse.OverrideCursor = Cursors.Wait;

            brdloadFoto.Visibility = Visibility.Visible;

            // The worker receives no argument, so its handlers depend on the shared Files list;
            // pbImport.Maximum equals the number of queued pairs, so the bar is full when Value
            // reaches that count.
            BackgroundWorker worker = new BackgroundWorker();
            pbImport.Value = 0;
            pbImport.Maximum = Files.Count();
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += new DoWorkEventHandler(workerObjectExp_DoWork);
            worker.RunWorkerCompleted +=
                new RunWorkerCompletedEventHandler(workerObject_RunExpWorkerCompleted);

            worker.RunWorkerAsync();

            #endregion
        }

        private void btOpEsporta_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }

        #region salvataggio globale/parziale
        private void CloseHelpSave_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            brdHelpSave.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Sets the help text from the hovered element's Tag; a missing Tag or an unknown value
        /// leaves the text unchanged.
        /// </summary>
        private void SaveHelpToolTip(object sender, MouseEventArgs e)
        {

            if (((FrameworkElement)sender).Tag == null)
                return;

            if (((FrameworkElement)sender).Tag.ToString() == "0")
                txtSaveToolTip.Text = "Eseguo l'export completo del tuo progetto per usarlo su un'altro PC";

            if (((FrameworkElement)sender).Tag.ToString() == "1")
                txtSaveToolTip.Text = "Eseguo l'export completo del tuo progetto per creare un CD/DVD da inviare a JalreTix.it";

            if (((FrameworkElement)sender).Tag.ToString() == "2")
                txtSaveToolTip.Text = "Eseguo l'export completo del tuo progetto per condividerlo su SKYDRIVE";
        }
        #endregion

        #endregion

        private void ApriSalvataggioPrecedente_Click(object sender, RoutedEventArgs e)
        {

            // The button's Tag carries the order; the dialog returns a string, and only a
            // non-empty value reopens the book through ModificaLibro.
            Ordine ord = (Ordine)((Button)sender).Tag;

            string value = new View.SalvataggioPrecedente() { WindowStartupLocation = WindowStartupLocation.CenterOwner, Owner = this }.Open(ord);

            if (!string.IsNullOrEmpty(value))
            {
                ModificaLibro(ord, value, false);
            }
        }




        private void Anteprima_Click(object sender, RoutedEventArgs e)
        {
            // The book is loaded from the order's saved XML and shown in a modal preview window
            // owned by this one.
            new AnteprimaLibro(LibroManager.ReadFromXML(((Ordine)(sender as Button).Tag).FileLibro.FileName))
            { Owner = this}.ShowDialog();
        }

        #region Cambio Formato
        private void BtnCFScegli_Click(object sender, RoutedEventArgs e)
        {
            // Clicks on items with no bound ProductInfo are ignored.
            if (((FrameworkElement)sender).DataContext == null)
                return;
            ProductInfo pr = ((ProductInfo)((FrameworkElement)sender).DataContext);
            CambiaFormato(pr);
        }

        private void TextBlockCF_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void imgEuroCF_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Shows the change-format panel with the store formats that can take the order's book. The
        /// panel is hidden first, so a null order or a discontinued format leaves it closed. The
        /// order is kept in the panel's Tag.
        /// </summary>
        private void OpenCambioFormato(Ordine ord, string tag0 = "")
        {
            brdCambioFormato.Visibility = Visibility.Collapsed;

            if (ord == null)
                return;

            brdCambioFormato.Tag = ord;

            ProductInfo formatoCorrente = App.GetFormato(ord);

            if (formatoCorrente == null)
            {
                MessageBox.Show("Il formato del suo libro non è più disponibile ");
                return;
            }

            //attenzione prodotti possono droppare rimovendosi da pagina acquisto
            double rapportoCorrente = formatoCorrente.PaginaWidth * 2.0 / formatoCorrente.PagineHeight;

            // The ratio is that of the open spread, two pages wide: a 20 × 30 cm page gives 40 /
            // 30 ≈ 1.333. A candidate is kept when its ratio lies within 0.05 of that, its format
            // differs, its photographic flag matches and its first page sits in the same position.
            var result = new ObservableCollection<ProductInfo>(

                from x in App.storeViewModel.AllFormati
                where
                    Math.Abs((x.PaginaWidth * 2 / x.PagineHeight) - rapportoCorrente) <= 0.05 &&
                    x.NodoFormato.Formato != formatoCorrente.NodoFormato.Formato &&
                    x.NodoFormato.Fotografico == formatoCorrente.NodoFormato.Fotografico &&
                    x.ItemInfo.PosPrimaPagina == formatoCorrente.ItemInfo.PosPrimaPagina
                select x);

            // Formats carrying any excluded tag are removed one tag at a time, and each pass
            // builds a new collection from the previous one.
            result = new ObservableCollection<ProductInfo>(
                    from x in result
                    where !x.Tags.Contains("Pocket")
                    select x);

            result = new ObservableCollection<ProductInfo>(
                from x in result
                where !x.Tags.Contains("Fotocollage")
                select x);
            result = new ObservableCollection<ProductInfo>(
                 from x in result
                 where !x.Tags.Contains("teleFotoQuadri")
                 select x);
            result = new ObservableCollection<ProductInfo>(
                from x in result
                where !x.Tags.Contains("telePannelliTelati")
                select x);
            result = new ObservableCollection<ProductInfo>(
               from x in result
               where !x.Tags.Contains("fotoCollagePVC")
               select x);
            result = new ObservableCollection<ProductInfo>(
               from x in result
               where !x.Tags.Contains("teleStampa")
               select x);
            result = new ObservableCollection<ProductInfo>(
               from x in result
               where !x.Tags.Contains("teleFotoArazzi")
               select x);
            result = new ObservableCollection<ProductInfo>(
               from x in result
               where !x.Tags.Contains("nocambioformato")
               select x);
            // Any non-empty tag0 narrows the list to formats whose Tag0 is "genitori", ignoring
            // case; the value of tag0 itself is never compared.
            if (tag0 != "")
                result = new ObservableCollection<ProductInfo>(
               from x in result
               where x.Tag0.ToLower() == "genitori"
               select x);


            ICollectionView view; // The ICollectionView object is returned by the CollectionViewSource  property.
            // Only lists of more than 10 formats are grouped by Gruppo, with groups ordered by
            // title descending and then by DesPagine ascending; smaller lists are bound as they
            // are, in query order.
            if (result.Count > 10)
            {
                // The CollectionViewSource manages the view (how the data is sorted
                // and filtered, down to which records are visible and their order).

                view = CollectionViewSource.GetDefaultView(result);
                view.GroupDescriptions.Add(new PropertyGroupDescription("Gruppo"));

                // Add the sort description with a descending order.
                view.SortDescriptions.Add(new SortDescription("Gruppo.Titolo", ListSortDirection.Descending));
                // Add the sort description with an ascending order by DesPagine.
                view.SortDescriptions.Add(new SortDescription("DesPagine", ListSortDirection.Ascending));
                listaFormati.ItemsSource = view;
            }
            else
            {
                listaFormati.ItemsSource = result;
            }

            brdCambioFormato.Visibility = Visibility.Visible;
            // The inner border fades from transparent to opaque over 500 ms.
            DoubleAnimation da = new DoubleAnimation();
            da.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 500));
            da.From = 0;
            da.To = 1;
            (((Border)brdCambioFormato.Child)).BeginAnimation(UIElement.OpacityProperty, da);
        }

        private void ChiudiCF_Click(object sender, RoutedEventArgs e)
        {
            brdCambioFormato.Visibility = Visibility.Collapsed;
        }
        #endregion

        private void apridafile_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {

            ImportaLibro("");
        }

      
        /// <summary>
        /// Imports an exported project from filepys, or from a file picked in a dialog when filepys
        /// is empty. The unzip folder under HaltoFolderBase is emptied first, and a failed delete
        /// is traced while the folder is reused. Cancelling the dialog leaves filepys empty, so no
        /// worker starts.
        /// </summary>
        public void ImportaLibro(string filepys = "")
        {

            isExport = true;

            //resetto per default visibility
            pbImport.Value = 0;

            Microsoft.Win32.OpenFileDialog od = new Microsoft.Win32.OpenFileDialog();
            od.DefaultExt = "pys";
            od.Filter = "File export py|*.pys|File compressi|*.zip|File archivio|*.zip;*.pys";

            string tmpDirZip = Path.Combine(HaltoPath.HaltoFolderBase, "unzip");

            if (Directory.Exists(tmpDirZip))
            {
                try
                {
                    Directory.Delete(tmpDirZip, true);
                }
                catch (Exception debug)
                {
                    Trace.TraceError(debug.Message + Environment.NewLine + debug.StackTrace);
                }
            }
            if (!Directory.Exists(tmpDirZip))
                Directory.CreateDirectory(tmpDirZip);

            if (filepys == "")
            {
                if (od.ShowDialog().Value)
                {
                    filepys = od.FileName;
                }
                else
                    tmpDirZip = "";
            }

            //apro
            if (filepys != "")
            {

                // The worker receives the archive path and the unzip folder in a three-slot array;
                // the third slot stays null.
                object[] tmp = new object[3];
                tmp[0] = filepys;
                tmp[1] = tmpDirZip;


                // Each call replaces the field with a new worker, which reports progress and
                // cannot be cancelled.
                _zipBGWorker = new BackgroundWorker();
                _zipBGWorker.WorkerSupportsCancellation = false;
                _zipBGWorker.WorkerReportsProgress = true;
                _zipBGWorker.DoWork += _zipBGWorker_DoWork;
                _zipBGWorker.RunWorkerCompleted += _zipBGWorker_RunWorkerCompleted;
                _zipBGWorker.ProgressChanged += _zipBGWorker_ProgressChanged;
                _zipBGWorker.RunWorkerAsync(tmp);
            }
        }

        #region download server
        private void CloseServer_Click(object sender, RoutedEventArgs e)
        {
            brdServer.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Downloads an order's photos into HaltoOrdiniServer; the order id must parse as an
        /// integer, or nothing starts.
        /// </summary>
        private void DownloadServer_Click(object sender, RoutedEventArgs e)
        {
            int iddett = 0;
            if (!int.TryParse(serv_dett.Text.Trim(), out iddett))
            {
                MessageBox.Show("IdDett ordine non valido");
                return;
            }

            progressServer.Value = 0;
            lbServerInfo.Text = "Download in corso...";

            ServerFotoManager mngr = new ServerFotoManager();
            // DownloadFoto runs on a task, so these events can be raised off the UI thread; each
            // handler therefore sends its update through Dispatcher.BeginInvoke.
            mngr.DownloadFileCompleted += mngr_DownloadFileCompleted;
            mngr.SetMaximum += mngr_SetMaximum;
            mngr.StepIt += mngr_StepIt;

            // Credentials are read from the text boxes here, on the UI thread, before the task
            // starts.
            string user = serv_user.Text;
            string pwd = serv_pwd.Text;

            Task.Factory.StartNew(() =>
            {
                mngr.DownloadFoto(iddett, user, pwd, HaltoPath.HaltoOrdiniServer, "", "");
            });
        }

        private void mngr_StepIt(object sender, EventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Each StepIt event moves the bar one step toward the maximum set by SetMaximum.
                progressServer.Value++;
            }));
        }

        private void mngr_SetMaximum(object sender, EventArgsInt e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                progressServer.Maximum = e.Valore;
            }));
        }

        private void mngr_DownloadFileCompleted(object sender, EventArgsInfoFile e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Completion fills the bar whatever number of steps has arrived.
                progressServer.Value = progressServer.Maximum;
                lbServerInfo.Text = "Download completo";
            }));
        }

        private void server_Click(object sender, RoutedEventArgs e)
        {
            brdServer.Visibility = Visibility.Visible;
        }
        private void lbOpen_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start("explorer.exe", HaltoPath.HaltoOrdiniServer);
        }

        private void btServerTool_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            brdServer.Visibility = Visibility.Visible;
        }

        #endregion

        /// <summary>
        /// Children[0] of GridLoCreiamoNoiComposer must be a LoCreiamoNoiComposer, or the cast
        /// throws.
        /// </summary>
        public void RefreshCopertinaValigiaLoCreamoNoi()
        {
            ((LoCreiamoNoiComposer)GridLoCreiamoNoiComposer.Children[0]).AggiornaCopertinaValigia();
        }

        private void Iniziale_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ShowIniziale();
        }

        #region menu
        private void logOut_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            // Logging out clears the login data held in App.MySettings, restores the Login label
            // and hides the logout entry.
            App.MySettings.utenteManager.loginData.User = "";
            App.MySettings.utenteManager.loginData.Password = "";
            App.MySettings.utenteManager.loginData.IDUtente = 0;
            App.MySettings.utenteManager.loginData.EmailGoogle = "";
            App.MySettings.utenteManager.loginData.NominativoGoogle = "";
            txtloguser.Text = "Login";
            logOut.Visibility = Visibility.Collapsed;
        }

        private void MostraUpload_Click(object sender, RoutedEventArgs e)
        {
            App.NavigatoreVM.AddNodo("Invio Ordine", true);
        }

        private void Info_Click(object sender, RoutedEventArgs e)
        {
            about.OpenAbout();
        }

        private void Login_Click(object sender, RoutedEventArgs e)
        {
            DoLogin();
        }
        #endregion

        private void Promozioni_Click(object sender, SWin.RoutedEventArgs e)
        {
            ShowStorePromo();
        }

          
        private void ClonaFormato_Click(object sender, RoutedEventArgs e)
        {
            // The clone button reaches its order through its DataContext.
            Ordine ord = (Ordine)(sender as System.Windows.Controls.Button).DataContext;
            ClonaFormato(ord);
        }

        /// <summary>
        /// Missing store data, a null order or a format no longer in the store stops the clone;
        /// only the last case shows a message.
        /// </summary>
        private void ClonaFormato(Ordine ord)
        {
            if (App.storeViewModel == null)
                return;
            if (App.storeViewModel.AllFormati == null)
                return;
            if (ord == null)
                return;

            ProductInfo formatoCorrente = App.GetFormato(ord);

            if (formatoCorrente == null)
            {
                System.Windows.MessageBox.Show("Il prodotto scelto potrebbe non essere più in produzione, contatta il nostro custumer care per maggiori informazioni");
                return;
            }

            ClonaFormato(formatoCorrente, ord);
        }

        /// <summary>
        /// Creates a new order for the same product, copies the old project folder into it, and
        /// carries over page counts and cover state before opening it with ModificaLibro. The cover
        /// thumbnail path is taken from the old order's cover image path, and the saved-books list
        /// is refreshed only if that file exists.
        /// </summary>
        private void ClonaFormato(ProductInfo info, Ordine oldord)
        {
            Mouse.OverrideCursor = Cursors.Wait;

            Ordine ord = InitH5MIProduct(info.ItemInfo);
            CopyDir.CopyAll(new DirectoryInfo(oldord.DirectoryBase), new DirectoryInfo(ord.DirectoryBase));

            ord.Modificato = true;

            ord.NumeroPagineLibro = oldord.NumeroPagineLibro;
            ord.NumeroPagineCompilate = oldord.NumeroPagineCompilate;
            ord.IsCopertinaCompilata = oldord.IsCopertinaCompilata;
            ord.CopertinaPresenteCompilata = oldord.CopertinaPresenteCompilata;
            ord.PathMiniaturaCopertina = oldord.PathImmagineCopertina;
            ModificaLibro(ord, "", info.ItemInfo.IsComposerGadget);



            Mouse.OverrideCursor = null;

            if (File.Exists(ord.PathMiniaturaCopertina))
                ShowLibriSalvati(false, false);
        }
    }
}
