/*
 * Handles clicks on the main window and moves book projects in and out as password-protected zip
 * archives. On import, _zipBGWorker_DoWork extracts an archive on a BackgroundWorker while
 * zip_ExtractProgress drives the progress bar. _zipBGWorker_RunWorkerCompleted then checks the
 * folder with checkPathImport, creates an order and plans the copies with GeneraLista. A second
 * worker, workerObject_DoWork, runs the copies, and workerObject_RunWorkerCompleted opens the
 * book. On export, the shared Files list of source/target pairs is read from the front, images are
 * resized when fileUsed asks for it, and the files are packed into export.zip, which the user
 * saves under a chosen name. Worker threads update the UI only through the Dispatcher.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using CommonData;
using TorteNex;
using TorvoLin.LibriElement;
using TorvoLin.Manager;
using TorvoLin.Store2;
using TorvoLin.Store2.Services;
using ImageUtility;
using Microsoft.Win32;
using PatternGenerator;
using CalroBex.LibriElement;
using CalroBex.StoreElement;
using MultiFotoFXLibrary;
using GarbeRel;
using System.Windows.Interop;
using BRTPudoSelect;
using Ionic.Zip;
using System.Windows.Shapes;


namespace TorvoLin
{
    public partial class H5Main : Window
    {
        #region EventHandler Principale

        private void TuoiLibri_Click(object sender, RoutedEventArgs e)
        {           
            ShowLibriSalvati(false, false, false);
        }

        private void cbLibSalv_Click(object sender, RoutedEventArgs e)
        {
            // The saved-books view opens only when CheckPackInCorso returns false, and unlike
            // TuoiLibri_Click it passes true as the second flag.
            if (!CheckPackInCorso()) { this.ShowLibriSalvati(false, true, false); }
        }

        private void tbSito_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The IsBrivobex build opens a fixed shop address; the other builds go through TServices.
            if (!App.IsBrivobex)
            {
                // The leading ~ path is passed unchanged to TServices.OpenBrowser; the first
                // argument is false here, while the orders page passes true.
                String strRequest = "~/Default.aspx";
                TServices.OpenBrowser(false, strRequest);
            }
            else
            {
                Process.Start("http://shop.example/Default.aspx");
            }
        }

        private void tbChat_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Delegates to the chat control's own handler, passing on the same sender and event
            // args.
            pyChat.btnChat_MouseLeftButtonDown(sender, e);
        }

        private void tbOrdini_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!App.IsBrivobex)
            {
                String strRequest = "~/AreaClienti/utente/elencoordini.aspx";
                TServices.OpenBrowser(true, strRequest);
            }
            else
            {
                // DateTime.Today is midnight of the current day, so the appended tick count
                // changes once a day and gives a different URL each day.
                Process.Start("http://shop.example/default.aspx?nocache=" + DateTime.Today.Ticks.ToString());
            }
        }

        private void tbAttPromo_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            wpromozioni.Apri(this);
        }

        private void tbCheckPromoAtt_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ShowStorePromo();
        }

        private void Copertina_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The backup runs only on a double-click made while left Ctrl is held down; any other
            // click on the cover does nothing here.
            if (Keyboard.IsKeyDown(Key.LeftCtrl))
                if (e.ClickCount == 2)
                {
                    //Inizializzazioni
                    if (((FrameworkElement)(sender)).DataContext == null) { return; }
                    // Both guards return without a message when the clicked element has no
                    // DataContext or is not bound to an Ordine.
                    if (((FrameworkElement)(sender)).DataContext is Ordine == false) { return; }

                    if (MessageBox.Show("Eseguire backup per controllo libro", "conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    { return; }

                    Ordine ordL = (Ordine)((FrameworkElement)(sender)).DataContext;

                    // Backups go into a bklibri folder under HaltoFolderBase, which is created the
                    // first time it is needed.
                    string strDirPath = System.IO.Path.Combine(CommonData.HaltoPath.HaltoFolderBase, "bklibri");
                    if (!Directory.Exists(strDirPath))
                    {
                        Directory.CreateDirectory(strDirPath);
                    }


                    // The last backslash-separated segment of DirectoryBase names the backup
                    // folder, e.g. a DirectoryBase of C:\data\libri\123 gives bklibri\123.
                    strDirPath = System.IO.Path.Combine(strDirPath, ordL.DirectoryBase.Split('\\')[ordL.DirectoryBase.Split('\\').Length - 1]);
                    // An existing backup of the same book is deleted first; if the delete fails
                    // the error is only traced and the existing folder is reused.
                    if (Directory.Exists(strDirPath))
                    {
                        try
                        {
                            Directory.Delete(strDirPath, true);
                        }
                        catch (Exception ex)
                        {
                            Trace.TraceError(ex.Message + Environment.NewLine + ex.StackTrace);
                        }
                    }
                    if (!Directory.Exists(strDirPath))
                    {
                        Directory.CreateDirectory(strDirPath);
                    }





                    // The book XML keeps its file name in the backup folder. File.Copy is called
                    // without overwrite, so it throws when the file is still there, as it is after
                    // a failed delete.
                    String newfile = System.IO.Path.Combine(strDirPath, new FileInfo(ordL.FileLibro.FileName).Name);
                    File.Copy(ordL.FileLibro.FileName, newfile);

                    // The copied XML is parsed and each page is loaded into a Canvas so its image
                    // elements can be found. Their source files are copied flat into the backup
                    // folder with overwrite, so two images with the same name from different
                    // folders end up as one file.
                    Libro newLibro = LibroManager.ReadFromXML(newfile);
                    SyncManager sm = new SyncManager();
                    foreach (PageBase pb in newLibro.Pagine)
                    {
                        Canvas h5p = PageBaseManager.LoadPage(pb, sm);
                        foreach (object o in h5p.Children)
                        {
                            if (o is GarbeRel.ZentazoElement)
                            {
                                ZentazoElement he = (ZentazoElement)o;
                                if (he.TypeElement == GarbeRel.ZentazoElementType.ImageElement)
                                {
                                    String wppath = System.IO.Path.Combine(strDirPath, new FileInfo(he.PathSource).Name);
                                    File.Copy(he.PathSource, wppath, true);
                                }
                            }
                        }
                    }



                    // The message appears only after every page has been scanned and every image
                    // copied.
                    MessageBox.Show("fine copia");
                }
        }

        private void btGuardaProdotti_MouseLeftButtonDown(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            // Opens the store view with the "Store" argument.
            ShowStore("Store");
        }
        #endregion

        #region ImportExport
        /// <summary>
        /// Returns the full path of the project XML in path, or an empty string when the folder
        /// can't be imported. A valid folder needs a Miniature subfolder holding _min.xps and an
        /// XML file whose name without extension parses as an Int32, e.g. 1234.xml. Only the first
        /// match in Directory.GetFiles order is used, and its number later becomes the order id.
        /// </summary>
        string checkPathImport(string path)
        {
            if (!Directory.Exists(System.IO.Path.Combine(path, "Miniature")))
            {
                return "";
            }

            if (!File.Exists(System.IO.Path.Combine(System.IO.Path.Combine(path, "Miniature"), "_min.xps")))
            {
                return "";
            }

            String[] listFile = Directory.GetFiles(path, "*.xml");
            String pathXml = "";
            foreach (String filenameXml in listFile)
            {
                System.IO.FileInfo fi = new System.IO.FileInfo(filenameXml);
                int convint = 0;
                // Removing the extension leaves the base name: 12.xml passes, while libro.xml or
                // 12a.xml fail to parse and are skipped.
                if (Int32.TryParse(fi.Name.Replace(fi.Extension, ""), out convint))
                {
                    pathXml = fi.FullName;
                    break;
                }
            }

            return pathXml;
        }

        // Progress event occurs when the worker object calls the 
        // ReportProgress method - notifies the interface that the 
        // process is complete to a certain degree. 
        private void _zipBGWorker_ProgressChanged(object sender,
        ProgressChangedEventArgs e)
        {
            // Display the completion
            // percentage in ProgressBar.
            pbImport.Value = e.ProgressPercentage;
        }

        // Event occurs when the worker object completes its 
        // operation or gets canceled. 
        private void _zipBGWorker_RunWorkerCompleted(object sender,
        RunWorkerCompletedEventArgs e)
        {
            // Errors rethrown by _zipBGWorker_DoWork arrive here in e.Error; the overlay is hidden
            // and nothing is imported.
            if (e.Error != null)
            {
                brdloadFoto.Visibility = Visibility.Hidden;
                MessageBox.Show("Errore durante l'estrazione dell'archivio: " + e.Error.Message);
                return;
            }
            // The extraction folder in pathUnzip is checked only after extraction has finished, so
            // a partial or wrong archive fails here with a message.
            String pathXml = checkPathImport(pathUnzip);
            if (pathXml == "")
            {
                MessageBox.Show("La directory selezionata non contiene i file per l'import");
                return;
            }
            txtImpExp.Text = "Sto importando i file del tuo progetto";
            this.imgImp.Source = ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/sfoglialibro.png");

            FileInfo fi = new FileInfo(pathXml);
            // The XML base name, e.g. 1234, becomes the id passed to CreaOrdine. A null order
            // stops the import and shows that id to the user with an IDF prefix.
            String filenameXml = fi.Name.Replace(fi.Extension, "");
            Ordine newOrd = CreaOrdine(Convert.ToInt32(filenameXml));
            if (newOrd == null)
            {
                MessageBox.Show("Errore durante la creazione dell'export contattare il call-center e riferire il seguente codice: IDF" + filenameXml);
                return;
            }
            // Both lists are emptied first because GeneraLista appends to Files and skips any
            // source already in FilesAdd.
            Files.Clear();
            FilesAdd.Clear();

            // The new order becomes the active one and is flagged as imported before copying
            // starts, because workerObject_RunWorkerCompleted reads App.ActiveOrdine.
            App.ActiveOrdine = newOrd;
            App.ActiveOrdine.IsImported = true;
            // The wait cursor stays on until workerObject_RunWorkerCompleted or the error path in
            // workerObject_DoWork clears it.
            Mouse.OverrideCursor = Cursors.Wait;
            // Planning starts from the XML's folder, so the whole extracted tree, Miniature
            // included, is mirrored under the order's DirectoryBase.
            GeneraLista(fi.DirectoryName, newOrd.DirectoryBase);

            BackgroundWorker workerObject = new BackgroundWorker();
            pbImport.Value = 0;
            // The bar maximum is the number of planned copies, and each copy in
            // workerObject_DoWork adds one to the value.
            pbImport.Maximum = Files.Count();

            workerObject.WorkerSupportsCancellation = true;
            // For the background worker object: 
            // Specify the method that will execute the background operation
            // and the event handler for the completion notification.
            workerObject.DoWork += new DoWorkEventHandler(workerObject_DoWork);
            workerObject.RunWorkerCompleted += new RunWorkerCompletedEventHandler(workerObject_RunWorkerCompleted);

            // RunWorkerAsync returns at once; progress is shown through Dispatcher calls inside
            // DoWork, not through ReportProgress.
            workerObject.RunWorkerAsync();
        }

        private void _zipBGWorker_DoWork(object sender,
        DoWorkEventArgs e)
        {
            // Argument holds the archive path and the extraction directory. 
            List<String> args = ((Object[])e.Argument).Cast<String>().ToList<String>();
            String zipFile = args[0];
            String directoryUnzip = args[1];
            try
            {

                using (ZipFile zip = ZipFile.Read(zipFile))
                {
                    // The UI setup is queued to the dispatcher because DoWork runs off the UI
                    // thread. The bar starts scaled to the entry count, and zip_ExtractProgress
                    // later switches it to a 0–100 scale.
                    this.Dispatcher.BeginInvoke(new Action(
                        () =>
                        {
                            brdloadFoto.Visibility = Visibility.Visible;
                            txtImpExp.Text = "Sto estraendo i file dall'archivio";
                            pbImport.Maximum = zip.Entries.Count;
                            pbImport.Value = 0;
                            txtpbApp.Text = (pbImport.Value / pbImport.Maximum).ToString("P0");
                        }));

                    zip.CompressionLevel = Ionic.Zlib.CompressionLevel.Level1;
                    // The same HaltoPassword.ZipPassword that the export code sets when saving is
                    // used to read the entries.
                    zip.Password = HaltoPassword.ZipPassword;
                    zip.ExtractProgress += new EventHandler<ExtractProgressEventArgs>(zip_ExtractProgress);
                    // An empty target means the current directory. The resolved base always ends
                    // with a separator, so the prefix test below can't match a sibling folder such
                    // as C:\out2 when the base is C:\out.
                    String baseFull = System.IO.Path.GetFullPath(String.IsNullOrEmpty(directoryUnzip) ? "." : directoryUnzip);
                    if (!baseFull.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                    {
                        baseFull += System.IO.Path.DirectorySeparatorChar;
                    }
                    foreach (ZipEntry entry in zip.Entries.ToList())
                    {
                        // Each entry name is resolved against the base, and any entry whose full
                        // path falls outside it is skipped; e.g. ..\x.txt under C:\out resolves to
                        // C:\x.txt and is not extracted.
                        String entryFull = System.IO.Path.GetFullPath(System.IO.Path.Combine(baseFull, entry.FileName));
                        if (!entryFull.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }
                        // Existing files are overwritten without a prompt, and each entry's byte
                        // progress is reported through zip_ExtractProgress.
                        entry.Extract(directoryUnzip, ExtractExistingFileAction.OverwriteSilently);
                    }

                }
            }
            catch (Exception ex)
            {
                // The error is traced and rethrown, so the BackgroundWorker hands it to
                // _zipBGWorker_RunWorkerCompleted in e.Error.
                System.Diagnostics.Trace.TraceError("Errore H5Main Unzip: " + ex.Message);
                throw;
            }
        }
        void zip_ExtractProgress(object sender, ExtractProgressEventArgs e)
        {
            // Events without a byte total are ignored, which also avoids dividing by zero.
            // Otherwise the bar shows the current entry on a 0–100 scale, e.g. 250 of 1000 bytes
            // sets 25 and the label reads 25%.
            if (e.TotalBytesToTransfer > 0)
            {
                this.Dispatcher.BeginInvoke(new Action(
                       () =>
                       {
                           pbImport.Maximum = 100;
                           pbImport.Value = (Convert.ToInt32(100 * e.BytesTransferred / e.TotalBytesToTransfer));
                           txtpbApp.Text = (pbImport.Value / pbImport.Maximum).ToString("P0");
                       }));
            }
        }

        // Event occurs when the worker object completes its 
        // operation or gets canceled. 
        private void workerObject_RunWorkerCompleted(object sender,
        RunWorkerCompletedEventArgs e)
        {
            // The cursor is reset before the error check so it is cleared on both the failure and
            // the success path.
            Mouse.OverrideCursor = null;
            if (e.Error != null)
            {
                brdloadFoto.Visibility = Visibility.Hidden;
                MessageBox.Show("Errore durante l'importazione: " + e.Error.Message);
                return;
            }
            // The imported order is marked as modified. When a WizardFiabaViewModel exists and its
            // IDFormato matches the order's, the customer name is built from the wizard's Nome and
            // Cognome.
            App.ActiveOrdine.Modificato = true;
            if (App.WizardFiabaViewModel != null)
            {
                if (App.ActiveOrdine.IDFormato == App.WizardFiabaViewModel.IDFormato)
                {
                    App.ActiveOrdine.NomeClienteBRIVOBEX = "Fiaba di " + App.WizardFiabaViewModel.Nome + " " + App.WizardFiabaViewModel.Cognome; 
                }
            }
            // The imported order is handed to ModificaLibro, and only after that is the overlay
            // hidden.
            ModificaLibro(App.ActiveOrdine, "", false, -1);
            brdloadFoto.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Only restores the cursor and hides the overlay; e.Error is not checked here.
        /// </summary>
        void workerObject_RunExpWorkerCompleted(object sender,
        RunWorkerCompletedEventArgs e)
        {
            Mouse.OverrideCursor = null;
            brdloadFoto.Visibility = Visibility.Hidden;
        }

        private void workerObject_DoWork(object sender, DoWorkEventArgs e)
        {

            try
            {
                // The counter only sets how many passes run. Each pass copies Files[0] from source
                // to target with overwrite, then removes it, so the list is empty at the end if
                // nothing fails.
                for (int i = Files.Count; i > 0; i--)
                {
                    this.Dispatcher.BeginInvoke(new Action(
                       () =>
                       {
                           pbImport.Value++;
                           pbImport.Maximum = Files.Count;
                           txtpbApp.Text = (pbImport.Value / pbImport.Maximum).ToString("P0");
                       }));
                    File.Copy(Files[0][0], Files[0][1], true);
                    Files.RemoveAt(0);
                }
            }

            catch (Exception ex)
            {
                // Errors are traced, the UI is reset through the dispatcher, and the exception is
                // rethrown so workerObject_RunWorkerCompleted sees it in e.Error. The files not
                // yet copied stay in Files.
                System.Diagnostics.Trace.TraceError("Errore H5Main Import: " + ex.Message);
                System.Diagnostics.Trace.WriteLine(ex);
                this.Dispatcher.BeginInvoke(new Action(
                       () =>
                       {
                           Mouse.OverrideCursor = null;
                           brdloadFoto.Visibility = Visibility.Hidden;
                       }));
                throw;
            }
        }
        /// <summary>
        /// Runs on the calling thread. Each pending file is copied, its bytes are read (resized
        /// when fileUsed asks for it) and keyed by its path relative to the first target's folder.
        /// The result is zipped with the archive password into export.zip in that folder, and a
        /// save dialog offers to copy it out as a .pys file.
        /// </summary>
        private void ExportExecute()
        {
            String s = "";
            try
            {

                Dictionary<String, Byte[]> DFile = new Dictionary<String, Byte[]>();
                String path = "";
                for (int i = Files.Count; i > 0; i--)
                {
                    System.Diagnostics.Trace.TraceInformation(Files[0][1] + " Count down: " + Files.Count.ToString());
                    File.Copy(Files[0][0], Files[0][1], true);
                    if (path == "")
                    {
                        // The folder of the first target becomes the root. Each key is the target
                        // path with that root text removed, e.g. root C:\w and target
                        // C:\w\img\a.jpg give \img\a.jpg.
                        path = new FileInfo(Files[0][1]).DirectoryName;
                    }

                    s = Files[0][1].Replace(path, "");
                    // A key already seen is skipped after its file is copied, so the first file
                    // for a given relative path is the one that gets zipped.
                    if (DFile.ContainsKey(s))
                    {
                        Files.RemoveAt(0);
                        continue;
                    }
                    Byte[] result = null;
                    // Resizing applies only when fileUsed has an entry for the source path with
                    // DoResize set, and ScaleImage reads the target copy. A null stream falls
                    // through to reading the file unchanged.
                    if (fileUsed.ContainsKey(Files[0][0]) && fileUsed[Files[0][0]].DoResize)
                    {
                        System.Drawing.Size imSize = new System.Drawing.Size();

                        using (MemoryStream memStream = (MemoryStream)ImageManipulation.ScaleImage(Files[0][1],
                                                                                          fileUsed[Files[0][0]].PixelResizeWidth,
                                                                                          fileUsed[Files[0][0]].PixelResizeHeight,
                                                                                          fileUsed[Files[0][0]].JPGQuality,
                                                                                          ref imSize, fileUsed[Files[0][0]].IsMultifoto))
                        {
                            if (memStream != null)
                            {
                                result = memStream.ToArray();
                                memStream.Close();
                                memStream.Dispose();
                            }
                        }
                    }
                    if (result == null)
                    {
                        // Fallback path: the target file is read into a buffer the size of the
                        // file.
                        using (FileStream fs = new FileStream(Files[0][1], FileMode.Open))
                        {
                            result = new byte[fs.Length];
                            fs.Read(result, 0, result.Length);
                            fs.Close();
                        }
                    }

                    if (!DFile.ContainsKey(s))
                    {
                        DFile.Add(s, result);
                    }
                    Files.RemoveAt(0);
                }
                System.Diagnostics.Trace.TraceInformation("File Caricati");
                using (ZipFile zip = new ZipFile())
                {
                    zip.SaveProgress += new EventHandler<SaveProgressEventArgs>(zip_SaveProgress);
                    zip.CompressionLevel = Ionic.Zlib.CompressionLevel.Level1;
                    zip.Password = HaltoPassword.ZipPassword;
                    foreach (String item in DFile.Keys)
                    {
                        s = item;
                        // Keys come from a dictionary and are already unique, so this lookup only
                        // adds an entry whose name is not yet in the archive.
                        if (zip.Entries.Where(x => x.FileName == item).FirstOrDefault() == null)
                        {
                            zip.AddEntry(item, DFile[item]);
                        }
                    }
                    // The archive is written next to the copied files and then copied with
                    // overwrite to the chosen path; cancelling the dialog leaves only the working
                    // export.zip.
                    zip.Save(System.IO.Path.Combine(path, "export.zip"));
                }
                System.Diagnostics.Trace.TraceInformation("Zip Saved");
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Title = "Salva il file di export del libro";
                sfd.FileName = "export.pys";
                if (sfd.ShowDialog().Value)
                {
                    File.Copy(System.IO.Path.Combine(path, "export.zip"), sfd.FileName, true);
                }
            }

            catch (Exception ex)
            {
                // s holds the last key or entry name handled, so the message names the file being
                // processed when the error happened. The error is not rethrown.
                MessageBox.Show("Errore H5Main Export 2: file: " + s +
                    Environment.NewLine + ex.Message);
                System.Diagnostics.Trace.TraceError("Errore H5Main Export: " + ex.Message);
                System.Diagnostics.Trace.WriteLine(ex);
                this.Dispatcher.BeginInvoke(new Action(
                       () =>
                       {
                           Mouse.OverrideCursor = null;
                           brdloadFoto.Visibility = Visibility.Hidden;
                       }));
            }
        }

        /// <summary>
        /// Background-thread counterpart of ExportExecute. It rewrites the copied target file when
        /// an image is resized, instead of keeping bytes in memory, and adds each target file to
        /// the zip once, under its folder relative to the root. The archive is saved with Zip64
        /// when needed.
        /// </summary>
        private void workerObjectExp_DoWork(object sender, DoWorkEventArgs e)
        {

            try
            {
                using (ZipFile zip = new ZipFile())
                {

                    List<String> savedFile = new List<string>();

                    zip.SaveProgress += new EventHandler<SaveProgressEventArgs>(zip_SaveProgress);
                    zip.CompressionLevel = Ionic.Zlib.CompressionLevel.Level1;
                    zip.Password = HaltoPassword.ZipPassword;

                    String path = "";
                    for (int i = Files.Count; i > 0; i--)
                    {
                        System.Diagnostics.Trace.TraceInformation(Files[0][1] + " Count down: " + Files.Count.ToString());
                        this.Dispatcher.BeginInvoke(new Action(
                           () =>
                           {
                               // Each file moves the bar by one against the maximum set by the
                               // caller, and the label shows the ratio as a whole percentage.
                               pbImport.Value++;
                               txtpbApp.Text = (pbImport.Value / pbImport.Maximum).ToString("P0");
                           }));
                        File.Copy(Files[0][0], Files[0][1], true);
                        if (path == "")
                        {
                            path = new FileInfo(Files[0][1]).DirectoryName;
                        }

                        String s = Files[0][1].Replace(path, "");
                        

                        if (fileUsed.ContainsKey(Files[0][0]) && fileUsed[Files[0][0]].DoResize)
                        {
                            System.Drawing.Size imSize = new System.Drawing.Size();

                            using (MemoryStream memStream = (MemoryStream)ImageManipulation.ScaleImage(Files[0][1],
                                                                                              fileUsed[Files[0][0]].PixelResizeWidth,
                                                                                              fileUsed[Files[0][0]].PixelResizeHeight,
                                                                                              fileUsed[Files[0][0]].JPGQuality,
                                                                                              ref imSize, fileUsed[Files[0][0]].IsMultifoto))
                            {
                                if (memStream != null)
                                {
                                    // A resized image is written back over the copy only when
                                    // ScaleImage reports a positive width and height; otherwise
                                    // the error is traced and the copy is zipped without resizing.
                                    if (imSize.Width > 0 && imSize.Height > 0)
                                    {
                                        System.Diagnostics.Trace.TraceInformation(Files[0][1] + " Resized");
                                        using (FileStream fileTowrite = new FileStream(Files[0][1], FileMode.Create, FileAccess.Write))
                                        {
                                            byte[] bytes = new byte[memStream.Length];

                                            memStream.Seek(0, SeekOrigin.Begin);
                                            memStream.Read(bytes, 0, bytes.Length);

                                            fileTowrite.Write(bytes, 0, bytes.Length);
                                            fileTowrite.Dispose();
                                            fileTowrite.Close();
                                            bytes = null;
                                        }
                                        memStream.Close();
                                        memStream.Dispose();
                                    }
                                    else
                                    {
                                        System.Diagnostics.Trace.TraceError("Errore nel resize w:" + imSize.Width.ToString() +
                                                                            " h: " + imSize.Height.ToString());
                                    }
                                }
                                else
                                {
                                    System.Diagnostics.Trace.TraceError("Errore nel resize");
                                }
                            }
                        }

                        // savedFile holds the target paths already added, so a target listed twice
                        // is zipped once. If AddFile fails, the file path is shown and the loop
                        // goes on.
                        if (!savedFile.Contains(Files[0][1]))
                        {
                            try
                            {
                                System.Diagnostics.Trace.TraceInformation(Files[0][1] + " Added ");
                                savedFile.Add(Files[0][1]);                                
                                String saveDirectory = System.IO.Path.GetDirectoryName(Files[0][1]);                                
                                // The entry's folder inside the archive is the target's directory
                                // with the root text removed, e.g. C:\w\img gives \img, and files
                                // directly in C:\w go to the archive root.
                                zip.AddFile(Files[0][1], saveDirectory.Replace(path, ""));
                            }
                            catch
                            {
                                MessageBox.Show(Files[0][1]);
                            }
                        }
                        Files.RemoveAt(0);
                    }
                    System.Diagnostics.Trace.TraceInformation("File Caricati");
                    // AsNecessary writes Zip64 extensions only when sizes or entry counts exceed
                    // the classic zip limits.
                    zip.UseZip64WhenSaving = Zip64Option.AsNecessary;
                    zip.Save(System.IO.Path.Combine(path, "export.zip"));
                    System.Diagnostics.Trace.TraceInformation("Zip Saved");
                    SaveFileDialog sfd = new SaveFileDialog();
                    sfd.Title = "Salva il file di export del libro";
                    sfd.FileName = "export.pys";
                    bool? dialogResult = false;
                    // The save dialog has to run on the UI thread, so Dispatcher.Invoke blocks the
                    // worker until the user answers.
                    this.Dispatcher.Invoke(new Action(() => { dialogResult = sfd.ShowDialog(); }));
                    if (dialogResult.Value)
                    {
                        File.Copy(System.IO.Path.Combine(path, "export.zip"), sfd.FileName, true);
                    }
                }
            }

            catch (Exception ex)
            {
                // Errors are shown, traced and followed by a UI reset, but they are not rethrown,
                // so a completion handler would see no error.
                MessageBox.Show("Errore H5Main Export 1: " + ex.Message);
                System.Diagnostics.Trace.TraceError("Errore H5Main Export: " + ex.Message);
                System.Diagnostics.Trace.WriteLine(ex);
                this.Dispatcher.BeginInvoke(new Action(
                       () =>
                       {
                           Mouse.OverrideCursor = null;
                           brdloadFoto.Visibility = Visibility.Hidden;
                       }));
            }
        }

        void zip_SaveProgress(object sender, SaveProgressEventArgs e)
        {
            // Progress is shown only once a total exists and at least one entry has been saved.
            // The first such event changes the label and sets the bar maximum to the entry total;
            // later events only move the value.
            if (e.EntriesTotal != 0 && e.EntriesSaved != 0)
            {
                this.Dispatcher.BeginInvoke(new Action(
                   () =>
                   {
                       if (txtImpExp.Text != "Sto creando l'archivio")
                       {
                           txtImpExp.Text = "Sto creando l'archivio";
                           pbImport.Maximum = e.EntriesTotal;
                       }

                       pbImport.Value = e.EntriesSaved;
                       txtpbApp.Text = (pbImport.Value / pbImport.Maximum).ToString("P0");
                   }));
            }
        }

        /// <summary>
        /// Walks sourceDir recursively and appends one (source, target) pair per file to Files,
        /// mirroring the folder tree under targetDir and creating each target folder along the way.
        /// FilesAdd records the sources so no file is listed twice. Nothing is copied here; e.g.
        /// X\Miniature\_min.xps is paired with targetDir\Miniature\_min.xps.
        /// </summary>
        private void GeneraLista(
            string sourceDir, string targetDir)
        {
            if (!Directory.Exists(targetDir))
            {
                Directory.CreateDirectory(targetDir);
            }

            foreach (string file in Directory.GetFiles(sourceDir))
            {
                if (!FilesAdd.Contains(file))
                {
                    Files.Add(new string[] { file, System.IO.Path.Combine(targetDir, System.IO.Path.GetFileName(file)) });
                    FilesAdd.Add(file);
                }
            }

            foreach (string subDir in Directory.GetDirectories(sourceDir))
            {
                GeneraLista(subDir, System.IO.Path.Combine(targetDir, System.IO.Path.GetFileName(subDir)));
            }
        }
        #endregion

    }
}
