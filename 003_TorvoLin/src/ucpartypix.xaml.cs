/*
 * Runs the event photo screens. A manager lists their events from a service, creates, edits or
 * switches events on and off, and downloads an album's photos into a local folder. A participant
 * validates an event code, accepts the usage notice, picks photos from the PC and uploads them one
 * at a time. State is shared through the static PartyPixManager (its PartyPixModel, the last
 * JsonResponse and the StopInvio flag) and through the FotosVM that backs gfoto. Every server call
 * is asynchronous: a click starts a request, and its completion handler updates the UI or starts
 * the next step, as the upload chain does by calling back into UploadPicture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommonData;
using System.IO;
using System.Windows.Media;
using IxtaVo.SolviMex;
using System.Windows.Threading;
using System.Threading.Tasks;
using CalroBex;
using TorvoLin.Composer;
using System.Windows.Media.Animation;

namespace TorvoLin
{
    public partial class ucPartyPix : UserControl
    {
        /// <summary>
        /// Static downloader shared by the progress, completion and cancel handlers. DownLoadFoto
        /// replaces it with a new instance on each call, so those handlers act on the latest one.
        /// </summary>
        static FileTransfer.Download.Downloader Download;
        /// <summary>
        /// Album subfolder that DownLoadFoto computes. Download_DownloadProgress opens it once the
        /// last file is counted.
        /// </summary>
        private string folderdestination = "";
        /// <summary>
        /// Photos returned by the LoadFoto dialog. AddFoto reads them in batches of 50, moving from
        /// inizio up to fine.
        /// </summary>
        List<Composer.FotoElement> FotoLoaded = new List<Composer.FotoElement>();
        List<CalroBex.StoreElement.H5FileInfo> FotoLoadedCarrello = new List<CalroBex.StoreElement.H5FileInfo>();
        /// <summary>
        /// Paths that AddFoto found already in FotoPrint. They are collected over all batches and
        /// handled together after the last one.
        /// </summary>
        List<string> fotodoppie = new List<string>();
        /// <summary>
        /// Batch cursor for AddFoto: inizio is the first index of the next batch, fine is the total
        /// count of FotoLoaded.
        /// </summary>
        int inizio, fine;
        /// <summary>
        /// Records which action opened the consent notice. True means the code entry box and false
        /// means an album's upload button. Chiudi_Informativa reads it to resume the right path.
        /// </summary>
        bool informativaDaCodice;
        /// <summary>
        /// Thumbnail size set by ScalaDimensioneThumb and copied into every PhotoPrint that AddFoto
        /// creates.
        /// </summary>
        System.Drawing.SizeF szFormato;
        /// <summary>
        /// Terms of use and privacy notice in Italian, as static HTML. The constructor loads it
        /// into the wb browser shown in the consent panel.
        /// </summary>
        const string html = "<HTML>\r\n"
+ "<head>\r\n"
+ "  <style>\r\n"
+ "    h1{font-size:20px;}\r\n"
+ "    p{font-size:14px;}\r\n"
+ "    li{font-size:14px;}\r\n"
+ "  </style>\r\n"
+ "</head>\r\n"
+ "<body>\r\n"
+ "<br />\r\n"
+"<h1>Termini d'uso</h1>\r\n"
+"<p>\r\n"
+"Partypix e' una applicazione che consente di condividere le immagini di un evento specifico.\r\n"
+"<br />\r\n"
+ "L'evento e' creato da un 'Event Manager', da ora chiamato brevemente Manager, che distribuisce il codice di accesso ai partecipanti che invieranno le immagini all'account del Manager.<br />\r\n"
+ "<br />\r\n"
+ "Il Manager e' l'unico che ha l'accesso alle immagini; potra' visualizzarle e selezionarle a suo piacimento.<br />\r\n"
+ "<br />\r\n"
+ "La visualizzazione delle immagini e' preclusa ai partecipanti i quali accettano che i loro scatti, dopo l'invio, rientrino nell'esclusiva disponibilita' del Manager, al quale accordano 'autorizzazione al loro utilizzo e/o alla loro pubblicazione.<br />\r\n"
+ "<br />\r\n"
+ "I partecipanti si impegnano a non realizzare scatti per i quali si possano ravvisare atti osceni e/o pornografici, che possano ledere eo infangare l'immagine o il nome delle persone in genere.<br />\r\n"
+ "<br />\r\n"
+ "Il Manager potra' disporre delle immagini inviate per creare fotolibri, stamparle e vendere le stampe a terzi. Il Manager non potra' vendere le immagini in qualsiasi forma digitale ne' potra' cederli a terzi per la vendita.<br />\r\n"
+ "<br />\r\n"
+ "La responsabilita' del trattamento delle immagini e' del Manager che ha creato l'evento, che, insieme ai partecipanti, manleva Jalretix.it da qualunque responsabilita' diretta ed indiretta.<br />\r\n"
+ "<br />\r\n"
+ "Le immagini saranno presenti sui server Jalretix.it per un periodo massimo di 6 mesi.<br />\r\n"
+ "<br />\r\n"
+ "Decorso tale periodo Jalretix.it potra' provvedere alla loro cancellazione senza ulteriori avvisi e/o comunicazioni al Manager.<br />\r\n"
+ "<br />\r\n"
+ "Approvando questo form i Partecipanti che scaricano la applicazione PartyPix sono consapevoli che la responsabilita' della gestione e della privacy delle immagini inviate e' del Manager dell'evento.<br />\r\n"
+ "<br />\r\n"
+ "L'utilizzo di questa applicazione e' gratuito e nessuno potra' richiedere un pagamento.<br />\r\n"
+ "</p>\r\n"
+ "\r\n"
+ "<h1>Privacy</h1> \r\n"
+ "\r\n"
+ "<p>\r\n"
+ "Jalretix.it  salvaguarda i tuoi dati utilizzando i migliori accorgimenti di security.<br />\r\n"
+ "<br />\r\n"
+ "Le foto esposte sul sito web sono protette da password e saranno visibile soltanto all'utente<br />\r\n"
+ "<br />\r\n"
+ "Non saranno consentite pubblicazioni e stampe - che inoltre provocheranno l'immediata cancellazione dal sito web - da parte di coloro che trasmetteranno immagini contenenti le seguenti caratteristiche:\r\n"
+ "</p>\r\n"
+ "\r\n"
+ "<ul>\r\n"
+ "<li>offendano la dignita' della persona;</li>\r\n"
+ "<li>abbiano contenuti osceni e che comunque violino il punto precedente;</li>\r\n"
+ "<li>risultino diffamatorie, o invasive della privacy di altra persona;</li>\r\n"
+ "<li>siano di contenuto personale, protetto da copyright;</li>\r\n"
+ "<li>abbiano contenuti razzisti.</li>\r\n"
+ "<li>tutte le immagini che in generale offendano la morale.</li>\r\n"
+ "</ul>\r\n"
+ "\r\n"
+ "<br />\r\n"
+ "\r\n"
+ "<p>\r\n"
+ "Jalretix.it si riserva ogni ampio diritto di cancellare e/o non pubblicare tutte le immagini che risultino anche parzialmente o velatamente identificabili nei punti sopra indicati. Non sara' consentito inoltre pubblicare link sovrapposti alle foto pubblicate negli album l'utente avra' comunque sia la possibilita' di cancellare le immagini presenti nei propri album che di ritirare l'accesso ad eventuale album a terzi cancellandolo nell'apposito form. Non e' altresi' consentito pubblicare immagini che violino la legge che tutela il diritto di copyright e/o diffamino e/o offendano terze parti sia esse persone fisiche che giuridiche.\r\n"
+ "</p>\r\n"
+ "\r\n"
+ "<br />\r\n"
+ "<br />\r\n"
+ "\r\n"
+ "\r\n"
+ "</body>"
+ "\r\n"
+ "</HTML>";

        /// <summary>
        /// Also used as the refresh path for the list of events.
        /// </summary>
        public ucPartyPix()
        {
            // Builds the XAML tree first, because the lines below use named elements.
            this.InitializeComponent();
            // Puts a new model into the static PartyPixManager.PartyPixModel. The static
            // GetListaEventiCompleted and the upload code reach the model through that static
            // slot, so they work on the most recently built control's model.
            PartyPixManager.PartyPixModel = new PartyPixModel();
            DataContext = PartyPixManager.PartyPixModel;
            // gfoto and gTitoloeFoto share one FotosVM, so the title area sees the same photo
            // list.
            gfoto.DataContext = new ViewModel.FotosVM();
            gTitoloeFoto.DataContext = gfoto.DataContext;
            gAttesa.Visibility = Visibility.Visible;
            wb.NavigateToString(html);
        }

        private void Store_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Goes back to the main start screen and hides the upload animation panel.
            App.h5Main.ShowIniziale();
            PanelFoto.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Hides the command, download, upload and photo panels, then shows only the download grid.
        /// Sets the default event dates and loads the manager's events.
        /// </summary>
        public void StartScreen()
        {
            gCommand.Visibility = Visibility.Collapsed;
            gDowload.Visibility = Visibility.Collapsed;
            gUpload.Visibility = Visibility.Collapsed;
            PanelFoto.Visibility = Visibility.Collapsed;
            ShowGrid(gDowload);
            // The default range runs from today to four days ahead, with time set to midnight. Any
            // exception from setting the dates is ignored so that loading events still runs.
            try
            {
                CalStart.SelectedDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                CalEnd.SelectedDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day).AddDays(4);
            }
            catch { }
            VisualizzaEventi();
        }

        /// <summary>
        /// Clears the album list and shows the wait state before the request, so stale albums are
        /// not shown while it runs.
        /// </summary>
        public void VisualizzaEventi()
        {
            // versione wcf
            PartyPixManager.PartyPixModel.ShowAttesa = System.Windows.Visibility.Visible;
            PartyPixManager.PartyPixModel.PartyPixAlbums.Clear();
            // A TypeShowPartypix of 1 gives tiles in a wrap panel with no header. Any other value
            // gives a list with a header row and two alternating row styles. view_Click applies
            // the same two layouts.
            if (App.MySettings.TypeShowPartypix == 1) // tipo tile
            {
                lbAlbums.ItemsPanel = (ItemsPanelTemplate)this.FindResource("WrapPanelLayout");
                lbAlbums.ItemTemplate = (DataTemplate)this.FindResource("AlbumTemplate");
                lbAlbums.AlternationCount = 0;
                header.Visibility = Visibility.Collapsed;
            }
            else
            {
                header.Visibility = Visibility.Visible;
                lbAlbums.ItemsPanel = (ItemsPanelTemplate)this.FindResource("StackPanelLayout");
                lbAlbums.AlternationCount = 2;
                lbAlbums.ItemTemplate = (DataTemplate)this.FindResource("AlbumTemplate2");
            }
            // Sends the current user's credentials. GetListaEventiCompleted fills PartyPixAlbums
            // when the reply arrives.
            PartyPixModel.GetListaEventiAsync(new IxtaVo.SolviMex.DatiUtente()
            {
                IDUtente = App.MySettings.utenteManager.GetIDUtente(),
                User = App.MySettings.utenteManager.GetUser(),
                Password = App.MySettings.utenteManager.GetPasswordCrypt(),
                EmailGoogle = App.MySettings.utenteManager.GetEmailGoogleCrypt(),
                NominativoGoogle = App.MySettings.utenteManager.GetNominativoGoogle()
            }, GetListaEventiCompleted);
        }


        /// <summary>
        /// Static, so it works only through PartyPixManager.PartyPixModel. It hides the wait state
        /// first, so the spinner closes on success and on failure alike.
        /// </summary>
        private static void GetListaEventiCompleted(object sender, IxtaVo.SolviMex.GetListaEventiCompletedEventArgs e)
        {
            PartyPixManager.PartyPixModel.ShowAttesa = Visibility.Collapsed;
            try
            {
                // A null argument or null result is turned into an exception, so the catch below
                // shows one message for every failure case.
                if (e != null && e.Result != null)
                {
                    List<DatiEvento> lstEventi = e.Result.ToList<DatiEvento>();
                    // Clears again on arrival, so that two overlapping refreshes cannot leave the
                    // list with duplicate albums.
                    PartyPixManager.PartyPixModel.PartyPixAlbums.Clear();
                    foreach (DatiEvento dEvento in lstEventi)
                    {

                        // Maps each service record to an album. A Stato of 0 becomes false and any
                        // other number becomes true.
                        PartyPixManager.PartyPixModel.PartyPixAlbums.Add(
                               new AlbumPartyPix
                               {
                                   IDAlbum = dEvento.IDAlbum,
                                   Titolo = dEvento.DescrizioneEvento,
                                   DataInizio = dEvento.DataInizio,
                                   DataFine = dEvento.DataFine,
                                   NumFoto = dEvento.NumFoto,
                                   IDEvento = dEvento.IDEvento,
                                   CodiceEvento = dEvento.CodiceEvento,
                                   Stato = dEvento.Stato == 0 ? false : true
                               }

                        );
                    }
                }
                else
                {
                    throw new Exception("Errore nella richiesta eventi");
                }
                // ApriDataEvento is set by Crea_Click. The event data panel opens once after this
                // load, and the flag is reset so later refreshes do not reopen it.
                if (PartyPixManager.PartyPixModel.ApriDataEvento)
                {
                    PartyPixManager.PartyPixModel.ShowDataEvento = Visibility.Visible;
                }
                PartyPixManager.PartyPixModel.ApriDataEvento = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
        }
        /// <summary>
        /// Resets both bars first. pbcmbForm shows the percent of the current file and pbcmbForm2
        /// counts finished files. An empty list returns before any dialog opens.
        /// </summary>
        public void DownLoadFoto(List<IDFotoAlbum> ls)
        {
            pbcmbForm.Value = 0;
            pbcmbForm.Maximum = 100;
            pbcmbForm2.Value = 0;
            txtFoto.Text = "";
            if (ls.Count == 0) return;
            Download = new FileTransfer.Download.Downloader(true);
            pbcmbForm2.Maximum = ls.Count;
            WPFFolderBrowser.WPFFolderBrowserDialog fb = new WPFFolderBrowser.WPFFolderBrowserDialog("Salva foto evento");
            fb.InitialDirectory = App.MySettings.SelectedPathPartyPix;
            // The chosen folder is saved to settings even when no album is selected.
            if (fb.ShowDialog() == true)
            {
                App.MySettings.SelectedPathPartyPix = fb.FileName;
                folderdestination = fb.FileName;
                // Files go to a subfolder named from the album title plus its ID, passed through
                // MakeSafeFilename. For example, title "Festa" with ID 12 gives a name built from
                // "Festa12".
                if (PartyPixModel.SelectedAlbum != null)
                    folderdestination = System.IO.Path.Combine(folderdestination,
                            CommonData.Utility.MakeSafeFilename(PartyPixModel.SelectedAlbum.Titolo + PartyPixModel.SelectedAlbum.IDAlbum.ToString()));
                else
                    return;
                // If the folder already holds files, the user must confirm. The whole folder is
                // then deleted, including one that has only subfolders, and errors are ignored.
                // CreateDirectory then ensures it exists.
                if (Directory.Exists(folderdestination))
                {
                    if (Directory.GetFiles(folderdestination).Length > 0)
                        if (MessageBox.Show("La cartella " + folderdestination + " contiene già dei file continuando li cancellerò.\nContinuo?", "Cancella file", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) return;
                    try
                    {
                        Directory.Delete(folderdestination, true);
                    }
                    catch { };
                }
                Directory.CreateDirectory(folderdestination);
                // Shows the download overlay. It is hidden when the count is complete, on error,
                // or by Annulla_Click.
                grdAgg.Visibility = System.Windows.Visibility.Visible;
                // Runs on a worker task. It attaches the handlers to the new Downloader and queues
                // one entry per photo, each forced into folderdestination.
                Task t = new Task(() =>
                {
                    try
                    {
                        Download.DownloadComplete += Download_DownloadComplete;
                        Download.DownloadProgress += Download_DownloadProgress;
                        foreach (IDFotoAlbum dfile in ls)
                        {
                            Download.Add(new FileDownloadInfo
                            {
                                IDFile = dfile.iIDFoto,
                                NomeFile = dfile.NomeFoto,
                                TipoFile = CommonData.SyncFileType.album,
                                User = App.MySettings.utenteManager.GetUser(),
                                PasswordCrypt = App.MySettings.utenteManager.GetPasswordCrypt(),
                                TipoFileDwnld = TipoFileDownload.Foto,
                                ForcePathFolder = folderdestination
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.TraceError("Errore download listino: " + ex.Message);
                        System.Diagnostics.Trace.WriteLine(ex);
                        grdAgg.Visibility = System.Windows.Visibility.Collapsed;
                    }
                });
                t.Start();
            }
        }
        /// <summary>
        /// Called per progress report of the current file. A report of 100 clears the file bar and
        /// counts one more finished file.
        /// </summary>
        void Download_DownloadProgress(object sender, FileTransfer.Download.DownloadFileProgressEventArgs e)
        {
            pbcmbForm.Value = e.ProgressPercentange;
            if (e.ProgressPercentange == 100)
            {
                pbcmbForm.Value = 0;
                pbcmbForm2.Value += 1;
            }
            // Shows a one-based position. With 3 files and one finished, Value is 1 and the text
            // reads "2 di 3".
            txtFoto.Text = (pbcmbForm2.Value + 1).ToString("N0") + " di " + pbcmbForm2.Maximum.ToString("N0");
            // When the finished count reaches the list size, the overlay closes and the user may
            // open the destination folder in the shell.
            if (pbcmbForm2.Value == pbcmbForm2.Maximum)
            {
                grdAgg.Visibility = System.Windows.Visibility.Collapsed;
                if (MessageBox.Show("Ho scaricato tutte le foto.\nvado nella cartella di destinazione", "Dowload completed", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    System.Diagnostics.Process.Start(folderdestination);
                }
            }
        }
        /// <summary>
        /// Unsubscribes itself on its first call. After that, completion of the whole batch is
        /// detected only through the progress count.
        /// </summary>
        void Download_DownloadComplete(object sender, FileTransfer.Download.DownloadFileCompleteEventArgs e)
        {
            try
            {
                Download.DownloadComplete -= Download_DownloadComplete;
            }
            catch (Exception)
            {
                grdAgg.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Completion of GetListaFotoAsync, started by scaricaFoto. A good result goes to
        /// DownLoadFoto; anything else hides the overlay and shows the error text.
        /// </summary>
        private void GetListaIDFotoCompleted(object sender, IxtaVo.SolviMex.GetListaIDFotoCompletedEventArgs e)
        {
            try
            {
                if (e != null && e.Result != null)     // verifico se connessione riuscita
                {
                    List<IxtaVo.SolviMex.IDFotoAlbum> ls = e.Result.ToList<IDFotoAlbum>();
                    DownLoadFoto(ls);
                }
                else
                {
                    grdAgg.Visibility = System.Windows.Visibility.Collapsed;
                    throw new Exception("Errore nella richiesta foto");
                }
            }
            catch (Exception ex)
            {
                grdAgg.Visibility = System.Windows.Visibility.Collapsed;
                MessageBox.Show(ex.Message);
                return;
            }
        }

        /// <summary>
        /// Switches the album layout for this session only, without saving it. A Tag of "1" gives
        /// tiles and any other Tag gives the list.
        /// </summary>
        private void view_Click(object sender, RoutedEventArgs e)
        {
            if (sender is FrameworkElement)
            {
                FrameworkElement fr = sender as FrameworkElement;
                if (fr.Tag != null)
                {
                    if (fr.Tag.ToString() == "1")
                    {
                        lbAlbums.ItemsPanel = (ItemsPanelTemplate)this.FindResource("WrapPanelLayout");
                        lbAlbums.ItemTemplate = (DataTemplate)this.FindResource("AlbumTemplate");
                        lbAlbums.AlternationCount = 0;
                        header.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        header.Visibility = Visibility.Visible;
                        lbAlbums.ItemsPanel = (ItemsPanelTemplate)this.FindResource("StackPanelLayout");
                        lbAlbums.AlternationCount = 2;
                        lbAlbums.ItemTemplate = (DataTemplate)this.FindResource("AlbumTemplate2");
                    }
                }
            }
        }

        /// <summary>
        /// Takes the album from the clicked element's DataContext and asks the service for its
        /// photo IDs. GetListaIDFotoCompleted continues the chain.
        /// </summary>
        private void scaricaFoto(FrameworkElement frameworkelement)
        {
            ((PartyPixModel)DataContext).GetListaFotoAsync(new IxtaVo.SolviMex.DatiUtente()
            {
                IDUtente = App.MySettings.utenteManager.GetIDUtente(),
                User = App.MySettings.utenteManager.GetUser(),
                Password = App.MySettings.utenteManager.GetPasswordCrypt(),
                EmailGoogle = App.MySettings.utenteManager.GetEmailGoogleCrypt(),
                NominativoGoogle = App.MySettings.utenteManager.GetNominativoGoogle()
            }, ((AlbumPartyPix)(frameworkelement.DataContext)).IDAlbum, GetListaIDFotoCompleted);
        }


        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // SelectedAlbum has to be set before the download, because DownLoadFoto names the
            // target folder from it.
            PartyPixModel.SelectedAlbum = (AlbumPartyPix)((FrameworkElement)sender).DataContext;
            if (PartyPixModel.SelectedAlbum == null) return;
            scaricaFoto((FrameworkElement)sender);
        }

        private void Annulla_Click(object sender, RoutedEventArgs e)
        {
            // Stops every transfer of the current Downloader and detaches its completion handler
            // before hiding the overlay.
            Download.CloseAll();
            Download.DownloadComplete -= Download_DownloadComplete;
            grdAgg.Visibility = System.Windows.Visibility.Collapsed;
            grdAgg.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Saves the settings panel. rbgrid stores 0 and rbtile stores 1. If neither is checked the
        /// old layout value stays. The new layout shows on the next VisualizzaEventi.
        /// </summary>
        private void Applica_Click(object sender, RoutedEventArgs e)
        {
            grdSetting.Visibility = System.Windows.Visibility.Collapsed;
            App.MySettings.SelectedPathPartyPix = txtPath.Text;
            if (rbgrid.IsChecked == true)
            { App.MySettings.TypeShowPartypix = 0; }
            if (rbtile.IsChecked == true)
            { App.MySettings.TypeShowPartypix = 1; }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog fb = new System.Windows.Forms.FolderBrowserDialog();
            // Cancelling the dialog leaves the path box unchanged.
            if (fb.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
            txtPath.Text = fb.SelectedPath;
        }

        private void AnnullaS_Click(object sender, RoutedEventArgs e)
        {
            grdSetting.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void setting_Click(object sender, RoutedEventArgs e)
        {
            // Loads the stored path and layout into the settings panel before showing it.
            txtPath.Text = App.MySettings.SelectedPathPartyPix;
            rbgrid.IsChecked = App.MySettings.TypeShowPartypix == 0 ? true : false;
            grdSetting.Visibility = System.Windows.Visibility.Visible;
        }

        private void refresh_Click(object sender, RoutedEventArgs e)
        {
            VisualizzaEventi();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Starts reloading the events, then shows the download grid.
        /// </summary>
        private void Download_Click(object sender, RoutedEventArgs e)
        {
            VisualizzaEventi();
            ShowGrid(gDowload);
        }

        /// <summary>
        /// Only one of the three main grids is visible after this. PanelFoto and the overlays are
        /// not touched.
        /// </summary>
        void ShowGrid(Grid selectedgrid)
        {
            gDowload.Visibility = Visibility.Collapsed;
            gUpload.Visibility = Visibility.Collapsed;
            gCommand.Visibility = Visibility.Collapsed;
            selectedgrid.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Opens the upload grid in code entry state, with the confirmed event box hidden.
        /// </summary>
        private void Carica_Click(object sender, RoutedEventArgs e)
        {
            ShowGrid(gUpload);
            bInsCodice.Visibility = System.Windows.Visibility.Visible;
            bCodiceOk.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Confirms a typed event code. Empty or blank text only shows a message.
        /// Chiudi_Informativa also calls this method with null event args, which are not used.
        /// </summary>
        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (txtCode.Text.ToUpper().Trim() == "")
            {
                System.Windows.MessageBox.Show("Non hai inserito il codice");
                return;
            }
            // Without consent, the notice opens and the flag records that this path opened it.
            // After acceptance, Chiudi_Informativa calls this method again.
            if (!cbAutorizzo.IsChecked == true)
            {
                informativaDaCodice = true;
                gInformativa.Visibility = System.Windows.Visibility.Visible;
                return;
            }
            if (PartyPixManager.CanInvokeJsonCommand(PartyPixManager.RequestCommand.CodeValidation))
            {
                JsonCommand js = new JsonCommand();
                // The code is trimmed and upper-cased before sending, so " abc12 " is sent as
                // "ABC12".
                js.InvokeCommand(PartyPixManager.CreateQueryString(PartyPixManager.RequestCommand.CodeValidation, PartyPixManager.CodiceAuth, txtCode.Text.ToUpper().Trim()), JsonCommand_JsonResponseCompleted);
            }
        }
        /// <summary>
        /// Shared result handler for validating a typed code and an album's code. A negative IEsito
        /// shows SEsito and leaves the screen unchanged.
        /// </summary>
        private void JsonCommand_JsonResponseCompleted(object sender, JsonResponseEventArgs e)
        {
            if (e.Response.IEsito < 0) { System.Windows.MessageBox.Show(e.Response.SEsito); return; }
            // The stored reply provides ParamUpload for the upload URLs, and the saved event code
            // is used for the StartUpload and EndUpload requests.
            PartyPixManager.JsonResponse = e.Response;
            App.MySettings.PartyPixCode = e.Response.CodiceEvento;
            bInsCodice.Visibility = System.Windows.Visibility.Collapsed;
            nomeEvento.Text = e.Response.DescEvento;
            dataStart.Text = e.Response.DataStart;
            dataEnd.Text = e.Response.DataEnd;
            ShowGrid(gUpload);
            bCodiceOk.Visibility = System.Windows.Visibility.Visible;
        }


        /// <summary>
        /// Resets the upload side to a clean state. It clears the chosen photos, removes the
        /// temporary thumbnail folder with errors ignored, revokes consent, blanks the event fields
        /// and returns to the event list.
        /// </summary>
        private void CambiaCodice_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ((ViewModel.FotosVM)gfoto.DataContext).FotoPrint.Clear();
            ((ViewModel.FotosVM)gfoto.DataContext).Notifica("FotoExist");
            if (Directory.Exists(HaltoPath.HaltoTemporaryThumb))
            {
                try
                {
                    Directory.Delete(HaltoPath.HaltoTemporaryThumb, true);
                }
                catch { }
            }
            cbAutorizzo.IsChecked = false;
            bInsCodice.Visibility = System.Windows.Visibility.Visible;
            bCodiceOk.Visibility = System.Windows.Visibility.Collapsed;
            txtCode.Text = "";
            nomeEvento.Text = "";
            dataStart.Text = "";
            dataEnd.Text = "";
            VisualizzaEventi();
            ShowGrid(gDowload);
        }

        private void Select_Foto_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            OpenAddFoto();
        }
        /// <summary>
        /// Opens the PC photo picker for prints, with no count limit. The thumbnail size must be
        /// set before any batch runs, because AddFoto copies szFormato.
        /// </summary>
        void OpenAddFoto()
        {
            EsploraFoto.FotoModelProperty fmp = EsploraFoto.FotoModelProperty.FotoModelPropertyFactory();
            fmp.ImgType = ImagesType.Prints;
            fmp.NumFotoCount = 0;
            fmp.LockNumFotoCount = false;
            List<string> newfoto = EsploraFoto.MainExploraFoto.SelezionaFotoFromPC(App.h5Main, fmp).ToList<string>();
            ScalaDimensioneThumb(110);
            if (newfoto.Count > 0)
            {
                // LoadFoto runs as a modal dialog. Its FotoLoaded list is read only after it
                // closes.
                LoadFoto l = new LoadFoto(newfoto, false);
                GLoad.Visibility = System.Windows.Visibility.Collapsed;
                BLoad.Visibility = System.Windows.Visibility.Visible;
                l.ShowDialog();
                FotoLoaded = l.FotoLoaded;
                inizio = 0;
                fine = FotoLoaded.Count;
                pgFoto.Text = "";
                // The wait cursor stays until AddFoto finishes its last batch. The first batch is
                // queued at Background priority so the screen can redraw first.
                Mouse.OverrideCursor = Cursors.Wait;
                listPhoto.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                                () =>
                                {
                                    AddFoto();
                                });
            }
            else
            {
                // With nothing picked and no photos listed, the collection is cleared and
                // FotoExist is raised again so bound views refresh.
                if (((ViewModel.FotosVM)gfoto.DataContext).FotoPrint.Count == 0)
                {
                    ((ViewModel.FotosVM)gfoto.DataContext).FotoPrint.Clear();
                    ((ViewModel.FotosVM)gfoto.DataContext).Notifica("FotoExist");
                }
            }
        }
        /// <summary>
        /// Passes a 1.333 by 1 (4:3) aspect and a dim by dim box to ScaleSizeF, and stores the
        /// result for new thumbnails.
        /// </summary>
        void ScalaDimensioneThumb(int dim)
        {
            szFormato = ImageUtility.ImageGeometry.ScaleSizeF(new System.Drawing.SizeF(1.3333333333333333f, 1f), dim, dim, true);
        }
        /// <summary>
        /// Adds at most 50 photos per call, then queues itself at Background priority so the UI
        /// stays responsive between batches. With fine at 120, the batches cover 0–49, 50–99 and
        /// 100–119. The progress text shows 0, 42 and 83 percent, and the next call, with inizio at
        /// 150, runs the closing branch.
        /// </summary>
        void AddFoto()
        {
            if (inizio < fine)
            {
                // fotoDim is the end bound of this batch: inizio plus 50 when more than 50 remain,
                // otherwise fine.
                double fotoDim = fine - inizio;
                if (fotoDim > 50)
                {
                    fotoDim = inizio + 50;
                }
                else
                    fotoDim = fine;
                for (int i = inizio; i < fotoDim; i++)
                {
                    // Matches on FullPath. A photo already in the list, including one added
                    // earlier in this same run, goes to fotodoppie instead of being added again.
                    if (((ViewModel.FotosVM)gfoto.DataContext).FotoPrint.Where(x => x.FullPath == FotoLoaded[i].FullPath).FirstOrDefault() == null)
                    {
                        ((ViewModel.FotosVM)gfoto.DataContext).FotoPrint.Add(
                            new ViewModel.PhotoPrint
                            {
                                WidthFormato = szFormato.Width,
                                HeightFormato = szFormato.Height,
                                FullPath = FotoLoaded[i].FullPath,
                                ShowPath = FotoLoaded[i].PathShow,
                                Stretch = System.Windows.Media.Stretch.Fill
                            });
                    }
                    else
                        fotodoppie.Add(FotoLoaded[i].FullPath);
                }

                ((ViewModel.FotosVM)gfoto.DataContext).Notifica("FotoExist");
                // The percent is taken before inizio moves on, so it shows the share done before
                // this batch.
                pgFoto.Text = (inizio / (double)fine).ToString("p0");
                GLoad.Visibility = System.Windows.Visibility.Visible;
                inizio += 50;
                listPhoto.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                                () =>
                                {
                                    AddFoto();
                                });
            }
            else
            {
                // After the last batch, one question covers all duplicates. Yes adds one copy to
                // the existing item per duplicate entry, so a path seen twice gains two copies.
                if (fotodoppie.Count > 0)
                {
                    if (MessageBox.Show(fotodoppie.Count.ToString() + " foto già presente in questo ordine vuoi che ne aggiungo una copia", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        foreach (string path in fotodoppie)
                        {
                            ((ViewModel.FotosVM)gfoto.DataContext).FotoPrint.Where(x => x.FullPath == path).FirstOrDefault().Copie += 1;
                        }
                    }
                    fotodoppie.Clear();
                }
                BLoad.Visibility = System.Windows.Visibility.Collapsed;
                Mouse.OverrideCursor = null;
                ((ViewModel.FotosVM)gfoto.DataContext).Notifica("FotoExist");
            }
        }

        /// <summary>
        /// Runs on every show and hide. It deletes the temporary thumbnail folder and ignores
        /// errors.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (Directory.Exists(HaltoPath.HaltoTemporaryThumb))
            {
                try
                {
                    Directory.Delete(HaltoPath.HaltoTemporaryThumb, true);
                }
                catch { }
            }
        }

        private void Send_Foto_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            UploadPicture();
        }

        /// <summary>
        /// When StartUpload may be invoked, this method only resets PhotoIndex to 0 and requests
        /// it, and the response handler calls back in. Otherwise it sends the photo at PhotoIndex.
        /// </summary>
        void UploadPicture()
        {
            if (PartyPixManager.CanInvokeJsonCommand(PartyPixManager.RequestCommand.StartUpload))
            {
                PartyPixManager.PartyPixModel.PhotoIndex = 0;
                PartyPixManager.PartyPixModel.ShowAttesa = System.Windows.Visibility.Visible;
                JsonCommand js = new JsonCommand();
                js.InvokeCommand(PartyPixManager.CreateQueryString(PartyPixManager.RequestCommand.StartUpload, PartyPixManager.CodiceAuth,
                        App.MySettings.PartyPixCode), JsonCommandSendFoto_JsonResponseCompleted);
            }
            else
            {
                PartyPixManager.PartyPixModel.ShowAttesa = System.Windows.Visibility.Visible;
                pbFoto.Value = 0;
                pbFoto.Maximum = 100;
                // The total bar counts photos, and client_UploadProgressChanged adds the fraction
                // of the current file.
                pbTot.Maximum = ((ViewModel.FotosVM)gfoto.DataContext).FotoPrint.Count;
                PartyPixManager.PartyPixModel.Opacity = 0;
                imgInvio.Visibility = System.Windows.Visibility.Collapsed;
                // Shows the current photo and the next one for the send animation. The next one is
                // null for the last photo.
                PartyPixManager.PartyPixModel.ActualImage = ((ViewModel.FotosVM)gfoto.DataContext).FotoPrint[PartyPixManager.PartyPixModel.PhotoIndex].Source;
                if ((PartyPixManager.PartyPixModel.PhotoIndex + 1) < ((ViewModel.FotosVM)gfoto.DataContext).FotoPrint.Count)
                {
                    PartyPixManager.PartyPixModel.ActualImage2 = ((ViewModel.FotosVM)gfoto.DataContext).FotoPrint[PartyPixManager.PartyPixModel.PhotoIndex + 1].Source;
                }
                else
                {
                    PartyPixManager.PartyPixModel.ActualImage2 = null;
                }
                // Starting pose of the moving image. The progress handler moves it right and
                // straightens it.
                PartyPixManager.PartyPixModel.XPos = 0;
                PartyPixManager.PartyPixModel.XAngle = -9;
                imgInvio.Visibility = System.Windows.Visibility.Visible;
                PanelFoto.Visibility = System.Windows.Visibility.Visible;

                // The URL carries the auth code, the upload session from JsonResponse.ParamUpload,
                // and PROG set to the zero-based index, so the third photo is sent with PROG=2.
                PartyPixManager.UploadFile(PartyPixManager.httpBase + "/AppMobile/MultiFoto.aspx?auth=" + PartyPixManager.CodiceAuth + "&IDSSID=" + PartyPixManager.JsonResponse.ParamUpload + "&PROG=" + PartyPixManager.PartyPixModel.PhotoIndex.ToString(),
                            ((ViewModel.FotosVM)gfoto.DataContext).FotoPrint[PartyPixManager.PartyPixModel.PhotoIndex].FullPath, client_UploadProgressChanged, client_UploadFileCompleted);
            }
        }
        /// <summary>
        /// Reply to StartUpload. A negative IEsito shows its text. A reply with an event code is
        /// stored and the chain re-enters UploadPicture. An empty code ends the chain silently.
        /// </summary>
        private void JsonCommandSendFoto_JsonResponseCompleted(object sender, JsonResponseEventArgs e)
        {
            if (e.Response.IEsito < 0) { System.Windows.MessageBox.Show(e.Response.SEsito); return; }
            if (!string.IsNullOrEmpty(e.Response.CodiceEvento))
            {
                PartyPixManager.JsonResponse = e.Response;
                UploadPicture();
            }
        }

        /// <summary>
        /// Works from the byte counts of the current file. For 250,000 of 1,000,000 bytes the bar
        /// is 25 and XPos is 77.5, which is above 70, so the angle goes to 0. With PhotoIndex at 2,
        /// the total bar reads 2.25.
        /// </summary>
        void client_UploadProgressChanged(object sender, UploadProgressChangedEventArgs e)
        {
            pbFoto.Value = (e.BytesSent / (float)e.TotalBytesToSend) * 100;
            // KB here are thousands of bytes, with integer division.
            imgByte.Text = (e.BytesSent / 1000).ToString("N0") + " KB di " + (e.TotalBytesToSend / 1000).ToString("N0") + " KB";
            PartyPixManager.PartyPixModel.XPos = (pbFoto.Value * 310) / 100;
            if (PartyPixManager.PartyPixModel.XPos > 70)
            {
                PartyPixManager.PartyPixModel.XAngle = 0;
            }
            pbTot.Value = PartyPixManager.PartyPixModel.PhotoIndex + (pbFoto.Value / 100);
            // Opacity follows the percent only while it is at most 0.7. Once it passes that, it
            // stays until UploadPicture sets it back to 0 for the next photo.
            if (PartyPixManager.PartyPixModel.Opacity <= 0.7)
            {
                PartyPixManager.PartyPixModel.Opacity = (pbFoto.Value / 100);
            }
            totByte.Text = (PartyPixManager.PartyPixModel.PhotoIndex + 1).ToString() + " di " + pbTot.Maximum;
        }
        /// <summary>
        /// A pause set through StopInvio returns without moving PhotoIndex. Resuming calls
        /// UploadPicture, which sends the photo at that same index.
        /// </summary>
        void client_UploadFileCompleted(object sender, UploadFileCompletedEventArgs e)
        {
            if (PartyPixManager.StopInvio) return;
            // An error or cancellation closes the panel and stops the chain. The message is the
            // error text, or a fixed text for a cancel.
            if (e.Error != null || e.Cancelled)
            {
                PanelFoto.Visibility = System.Windows.Visibility.Collapsed;
                PartyPixManager.PartyPixModel.ShowAttesa = System.Windows.Visibility.Collapsed;
                MessageBox.Show(e.Error != null ? e.Error.Message : "Invio foto annullato");
                return;
            }
            byte[] result = e.Result;
            string strresult = System.Text.Encoding.Default.GetString(result);
            int esito = 0;
            // The server body is read as an integer. Unparsable text leaves esito at 0, which
            // counts as success. Only a negative number stops the chain; a message is shown
            // and the panel is closed.
            int.TryParse(strresult, out esito);
            if (esito >= 0)
            {
                // salvataggio riuscito
                if ((PartyPixManager.PartyPixModel.PhotoIndex + 1) < ((ViewModel.FotosVM)gfoto.DataContext).FotoPrint.Count)
                {
                    PartyPixManager.PartyPixModel.PhotoIndex += 1;
                    UploadPicture();
                }
                else
                {
                    // After the last photo, EndUpload is sent with the session's ParamUpload
                    // appended to the query.
                    if (PartyPixManager.CanInvokeJsonCommand(PartyPixManager.RequestCommand.EndUpload))
                    {
                        PanelFoto.Visibility = System.Windows.Visibility.Collapsed;
                        PartyPixManager.PartyPixModel.ShowAttesa = System.Windows.Visibility.Collapsed;
                        JsonCommand js = new JsonCommand();
                        js.InvokeCommand(PartyPixManager.CreateQueryString(PartyPixManager.RequestCommand.EndUpload, PartyPixManager.CodiceAuth,
                            App.MySettings.PartyPixCode) + "&ParamUpload=" + PartyPixManager.JsonResponse.ParamUpload,
                                JsonCommandFineSendFoto_JsonResponseCompleted);
                    }
                }
            }
            else
            {
                PanelFoto.Visibility = System.Windows.Visibility.Collapsed;
                PartyPixManager.PartyPixModel.ShowAttesa = System.Windows.Visibility.Collapsed;
                MessageBox.Show("Errore nell'invio della foto");
            }
        }
        /// <summary>
        /// Reply to EndUpload. On a good reply it clears the sent photos and shows the organizer's
        /// thank-you message.
        /// </summary>
        private void JsonCommandFineSendFoto_JsonResponseCompleted(object sender, JsonResponseEventArgs e)
        {
            if (e.Response.IEsito < 0) { System.Windows.MessageBox.Show(e.Response.SEsito); return; }
            if (!string.IsNullOrEmpty(e.Response.CodiceEvento))
            {
                PartyPixManager.JsonResponse = e.Response;
                ((ViewModel.FotosVM)gfoto.DataContext).FotoPrint.Clear();
                ((ViewModel.FotosVM)gfoto.DataContext).Notifica("FotoExist");
                System.Windows.MessageBox.Show(e.Response.NomeOrganizzatore + "\nti ringrazia per aver partecipato alla raccolta delle foto");
            }
        }

        /// <summary>
        /// The Tag holds the state: "0" means sending and "1" means paused. Pausing sets StopInvio;
        /// resuming clears it and restarts with the current photo.
        /// </summary>
        private void StartAndStop_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (((FrameworkElement)sender).Tag.ToString() == "0")
            {
                ((FrameworkElement)sender).Tag = "1";
                PartyPixManager.StopInvio = true;
                imgResume.Visibility = System.Windows.Visibility.Visible;
                imgPause.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                ((FrameworkElement)sender).Tag = "0";
                PartyPixManager.StopInvio = false;
                imgResume.Visibility = System.Windows.Visibility.Collapsed;
                imgPause.Visibility = System.Windows.Visibility.Visible;
                UploadPicture();
            }
        }

        /// <summary>
        /// The flag is read by GetListaEventiCompleted, which opens the event data panel after the
        /// list loads.
        /// </summary>
        private void Crea_Click(object sender, RoutedEventArgs e)
        {
            VisualizzaEventi();
            ShowGrid(gDowload);
            PartyPixManager.PartyPixModel.ApriDataEvento = true;
        }

        /// <summary>
        /// Creates an event from the calendars and the title. CheckEvento decides whether the
        /// request is sent. The code box text is passed along, and OpenCreaCodice leaves it empty
        /// for a new event.
        /// </summary>
        private void CreaModificaCodice_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            txtTitoloEvento.Focus();
            AlbumPartyPix ap = new AlbumPartyPix(CalStart.SelectedDate.Value, CalEnd.SelectedDate.Value, txtTitoloEvento.Text);

            if (!ap.CheckEvento())
                return;
            if (PartyPixManager.CanInvokeJsonCommand(PartyPixManager.RequestCommand.Modify))
            {
                JsonCommand js = new JsonCommand();
                js.InvokeCommand(PartyPixManager.CreateQueryString(PartyPixManager.RequestCommand.Modify, PartyPixManager.CodiceAuth, txtCodeCreate.Text,
                        App.MySettings.utenteManager.GetUser(), App.MySettings.utenteManager.GetPassword().ToString(), ap), JsonCommandCreate_JsonResponseCompleted);
            }
        }
        /// <summary>
        /// Shared by create, edit and state change. A returned event code fills the code box, and
        /// the list is reloaded after any non-negative result.
        /// </summary>
        private void JsonCommandCreate_JsonResponseCompleted(object sender, JsonResponseEventArgs e)
        {
            if (e.Response.IEsito < 0) { System.Windows.MessageBox.Show(e.Response.SEsito); return; }
            if (!string.IsNullOrEmpty(e.Response.CodiceEvento))
            {
                txtCodeCreate.Text = e.Response.CodiceEvento;
            }
            VisualizzaEventi();
        }

        private void CreaCodice_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            OpenCreaCodice();
        }
        /// <summary>
        /// Switches the event panel into create mode. The create button shows, the apply button
        /// hides, and the fields reset to an empty title, today to four days ahead, and no code.
        /// </summary>
        void OpenCreaCodice()
        {
            bApp.Visibility = Visibility.Collapsed;
            bCrea.Visibility = Visibility.Visible;
            txtTitoloEvento.Text = "";
            try
            {
                if (CalStart != null)
                    CalStart.SelectedDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                if (CalEnd != null)
                    CalEnd.SelectedDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day).AddDays(4);
            }
            catch { }
            txtCodeCreate.Text = "";
            PartyPixManager.PartyPixModel.ShowDataEvento = System.Windows.Visibility.Visible;

        }

        private void ChiudiDataEvento_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PartyPixManager.PartyPixModel.ShowDataEvento = System.Windows.Visibility.Collapsed;
        }

        private void Border_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// When a CalendarItem still holds mouse capture, the capture is released and the clicked
        /// element is sent a Click. Without this, the first click after choosing a date would not
        /// reach its target.
        /// </summary>
        private void CalStart_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Mouse.Captured is System.Windows.Controls.Primitives.CalendarItem)
            {
                Mouse.Capture(null);
                var source = e.OriginalSource as FrameworkElement;
                if (source != null)
                {
                    source.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
                }
            }
        }

        /// <summary>
        /// Switches the event panel into edit mode for the clicked album. The calendar dates are
        /// rebuilt from year, month and day, which drops the time of day.
        /// </summary>
        private void Mod_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            PartyPixModel.SelectedAlbum = (AlbumPartyPix)((FrameworkElement)sender).DataContext;
            if (PartyPixModel.SelectedAlbum == null) return;
            bApp.Visibility = Visibility.Visible;
            bCrea.Visibility = Visibility.Collapsed;

            txtTitoloEvento.Text = PartyPixModel.SelectedAlbum.Titolo;
            txtCodeCreate.Text = PartyPixModel.SelectedAlbum.CodiceEvento;
            CalStart.SelectedDate = PartyPixModel.SelectedAlbum.DataInizio;
            CalEnd.SelectedDate = PartyPixModel.SelectedAlbum.DataFine;
            if (CalStart != null)
                CalStart.SelectedDate = new DateTime(PartyPixModel.SelectedAlbum.DataInizio.Year, PartyPixModel.SelectedAlbum.DataInizio.Month, PartyPixModel.SelectedAlbum.DataInizio.Day);
            if (CalEnd != null)
                CalEnd.SelectedDate = new DateTime(PartyPixModel.SelectedAlbum.DataFine.Year, PartyPixModel.SelectedAlbum.DataFine.Month, PartyPixModel.SelectedAlbum.DataFine.Day);
            PartyPixManager.PartyPixModel.ShowDataEvento = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Saves edits to the selected event. The IDEvento taken from SelectedAlbum tells the
        /// service which event to change, and the code is sent empty.
        /// </summary>
        private void Applica_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            AlbumPartyPix ap = new AlbumPartyPix(CalStart.SelectedDate.Value, CalEnd.SelectedDate.Value, txtTitoloEvento.Text);
            ap.IDEvento = PartyPixModel.SelectedAlbum.IDEvento;
            if (!ap.CheckEvento())
            {
                PartyPixManager.PartyPixModel.ShowAttesa = System.Windows.Visibility.Collapsed;
                return;
            }
            if (PartyPixManager.CanInvokeJsonCommand(PartyPixManager.RequestCommand.Modify))
            {
                JsonCommand js = new JsonCommand();
                js.InvokeCommand(PartyPixManager.CreateQueryString(PartyPixManager.RequestCommand.Modify, PartyPixManager.CodiceAuth, "", App.MySettings.utenteManager.GetUser(), App.MySettings.utenteManager.GetPassword().ToString(), ap), JsonCommandCreate_JsonResponseCompleted);
            }

        }

        /// <summary>
        /// Switches an event on or off. A Tag of "0" sends Stato true and any other Tag sends
        /// false. The State command is sent once Modify may be invoked.
        /// </summary>
        private void ChangeStato_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            PartyPixModel.SelectedAlbum = (AlbumPartyPix)((FrameworkElement)sender).DataContext;
            if (PartyPixModel.SelectedAlbum == null) return;
            AlbumPartyPix ap = new AlbumPartyPix();
            ap.IDEvento = PartyPixModel.SelectedAlbum.IDEvento;
            ap.Stato = ((FrameworkElement)sender).Tag.ToString() == "0" ? true : false;
            if (PartyPixManager.CanInvokeJsonCommand(PartyPixManager.RequestCommand.Modify))
            {
                JsonCommand js = new JsonCommand();
                js.InvokeCommand(PartyPixManager.CreateQueryString(PartyPixManager.RequestCommand.State, PartyPixManager.CodiceAuth, "", App.MySettings.utenteManager.GetUser(), App.MySettings.utenteManager.GetPassword().ToString(), ap), JsonCommandCreate_JsonResponseCompleted);
            }
        }

        /// <summary>
        /// Opens the code print page through the shell, passing the event ID and code as query
        /// parameters.
        /// </summary>
        private void print_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            PartyPixModel.SelectedAlbum = (AlbumPartyPix)((FrameworkElement)sender).DataContext;
            if (PartyPixModel.SelectedAlbum == null) return;
            System.Diagnostics.Process.Start("www.jalretix.it/PartyPix/StampaCodice.aspx?ID="+PartyPixModel.SelectedAlbum.IDEvento.ToString()+"&codice="+PartyPixModel.SelectedAlbum.CodiceEvento);
        }

        private void Upload_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            PartyPixModel.SelectedAlbum = (AlbumPartyPix)((FrameworkElement)sender).DataContext;
            UploadFoto();
        }
        /// <summary>
        /// Upload path from an album row. It needs consent like the code box path, but marks the
        /// notice as opened from here, then validates the album's own code through the same result
        /// handler.
        /// </summary>
        void UploadFoto()
        {
            if (PartyPixModel.SelectedAlbum == null) return;
            if (!cbAutorizzo.IsChecked == true)
            {
                informativaDaCodice = false;
                gInformativa.Visibility = System.Windows.Visibility.Visible;
                return;
            }
            if (PartyPixManager.CanInvokeJsonCommand(PartyPixManager.RequestCommand.CodeValidation))
            {
                JsonCommand js = new JsonCommand();
                js.InvokeCommand(PartyPixManager.CreateQueryString(PartyPixManager.RequestCommand.CodeValidation, PartyPixManager.CodiceAuth, PartyPixModel.SelectedAlbum.CodiceEvento.ToString().ToUpper()), JsonCommand_JsonResponseCompleted);
            }
        }
        /// <summary>
        /// Shows the download grid, then reloads the events.
        /// </summary>
        private void ListaEventi_Click(object sender, RoutedEventArgs e)
        {
            ShowGrid(gDowload);
            VisualizzaEventi();
        }

        /// <summary>
        /// The Tag "0" button grants consent and retries the path that opened the notice. Any other choice
        /// leaves consent off.
        /// </summary>
        private void Chiudi_Informativa(object sender, RoutedEventArgs e)
        {
            // Only a Tag of exactly "0" checks the box. Every other Tag unchecks it.
            cbAutorizzo.IsChecked = ((Button)sender).Tag.ToString() == "0";
            if (cbAutorizzo.IsChecked == true)
            {
                if (informativaDaCodice)
                    Border_MouseLeftButtonUp(sender, null);
                else
                    UploadFoto();
            }
            else
                MessageBox.Show("Se non mi autorizzo al trattamento dei dati non potrò inviare le foto");
            // The notice closes on every choice, after any retried request has been started.
            gInformativa.Visibility = System.Windows.Visibility.Collapsed;
        }


    }
}
