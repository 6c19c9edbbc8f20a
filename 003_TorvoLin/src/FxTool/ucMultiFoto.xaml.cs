/*
 * Runs a two-step WPF picker for multi-photo effects. The choice grid lists effects from a
 * MultiFotoVM and shows the clicked effect's preview and required photo count. The generation grid
 * lets the user add photos through a folder browser and toggle them into a list of full paths.
 * Generating passes that list and the chosen AppMultiFotoDM to the matching MultiFotoFX method,
 * shows the returned canvas as a preview and keeps its XAML. Apply rebuilds a canvas from that
 * XAML and raises MultyFotoCreato with the canvas as sender. An effect must be chosen before
 * photos are toggled, and lbFotos must hold a FotosVM, set through DataContextFotos, before the
 * control loads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

using CommonData;
using ExifManager;
using FolderBrowser;

using FxTool.VM;
using FxTool.DataModel;
using TorvoLin.Composer;
using TorvoLin.ViewModel;
using MultiFotoFXLibrary;

namespace FxTool
{
    /// <summary>
    /// Interaction logic for ucMultiFoto.xaml
    /// </summary>
    public partial class ucMultiFoto : UserControl
    {
        #region variabili

        /// <summary>
        /// Cache for the host window, filled on first use by winMultiFoto.
        /// </summary>
        private Window winMF;
        /// <summary>
        /// Casts Parent to Window on first access, so the control must sit directly inside a Window
        /// when it closes or drags; any other parent makes the cast throw.
        /// </summary>
        private Window winMultiFoto { get { if (winMF == null) winMF = (Window)Parent; return winMF; } }

        /// <summary>
        /// View model bound as this control's DataContext; replaced as a whole by each LoadEffetti
        /// call.
        /// </summary>
        private MultiFotoVM multiFotoVM = null;
        /// <summary>
        /// Effect currently chosen; null until the user clicks an effect or SelectedEffetto is
        /// called. AddFotoInListaSelez reads its MinFoto and MaxFoto, so it must be set before any
        /// photo is toggled.
        /// </summary>
        AppMultiFotoDM multifotoSelected = null;
        /// <summary>
        /// Raised by Apply with the deserialized result canvas as sender; Apply reports an error
        /// instead when nothing is subscribed.
        /// </summary>
        public event EventHandler MultyFotoCreato;

        /// <summary>
        /// Effect generator built once in the constructor with the output folder and the progress
        /// bar from GetStrINIT.
        /// </summary>
        MultiFotoFX multiFotoFX;

        /// <summary>
        /// Full paths of the photos picked for the effect, in selection order and without
        /// duplicates, because AddFotoInListaSelez removes a path that is already present instead
        /// of adding it again. Null until the first toggle.
        /// </summary>
        List<string> listaFotoSelezionate;

        #endregion


        #region costruttori

        /// <summary>
        /// Parameterless form used by XAML; passes true as the `all` flag to LoadEffetti.
        /// </summary>
        public ucMultiFoto():this(true)
        {
            
        }

        /// <summary>
        /// Inizializza componente ucMultiFoto
        /// </summary>
        /// <param name="all"></param>
        public ucMultiFoto(bool all)
        {
            // Starts on the effect-choice grid with Apply hidden and no effect chosen; these
            // settings are repeated here so the initial state does not depend on the XAML
            // defaults.
            InitializeComponent();

            boApplica.Visibility = Visibility.Hidden;
            gridSceltaMF.Visibility = Visibility.Visible;
            gridGeneraMF.Visibility = Visibility.Hidden;
            multifotoSelected = null;

            // Effects must be loaded before the generator is created, although the two do not
            // depend on each other.
            LoadEffetti(all);

            // GetStrINIT reads prBAR, so it can only run after InitializeComponent has created the
            // named elements.
            multiFotoFX = new MultiFotoFX(GetStrINIT());

            
        }

        private MultiFotoFXLibrary.EffettiMF.MFStaticFunction.StrINIT GetStrINIT()
        {
            // Ends with a backslash so the library can append file names directly; an empty string
            // means the folder could not be prepared.
            string strtPath = "";
            try
            {
                strtPath = ZentazoPath.MFPath + @"\";
                if (!Directory.Exists(strtPath))
                {
                    Directory.CreateDirectory(strtPath);
                }
            }
            catch
            {
                // Any failure while building or creating the folder, for example an access error,
                // leaves PathMF empty rather than stopping the constructor.
                strtPath = "";
            }

            // Hands the library both the output folder and the progress bar, which lets the effect
            // methods report progress on prBAR.
            return new MultiFotoFXLibrary.EffettiMF.MFStaticFunction.StrINIT()
            {
                
                progressBar = prBAR,
                PathMF = strtPath
            };

        }
        #endregion




        #region Carica Effetti
        
        /// <summary>
        /// Gestione listaMultiFoto
        /// </summary>
        /// <param name="all"></param>
        public void LoadEffetti(bool all)
        {
            // Empties the previous list before replacing the view model, so anything still holding
            // that collection sees it cleared.
            if (multiFotoVM != null && multiFotoVM.ListaMultiFotoDM != null)
            {
                multiFotoVM.ListaMultiFotoDM.Clear();
            }

            // The `all` flag is passed unchanged to MultiFotoVM, which decides which effects to
            // list.
            multiFotoVM = new MultiFotoVM(all);
            // Resetting to null first makes every binding re-evaluate against the new view model.
            this.DataContext = null;
            this.DataContext = multiFotoVM;
        }
        
        #endregion

        #region SET FOTO SELEZIONATE

        /// <summary>
        /// Imposta l'effetto selezionato e passa alla scelta delle foto
        /// </summary>
        /// <param name="appMF"></param>
        public void SelectedEffetto(AppMultiFotoDM appMF)
        {
            // Skips the manual click on the effect list and moves straight to photo selection
            // through the same path as the Avanti button, which tolerates null arguments.
            multifotoSelected = appMF;
            boAvanti_MouseLeftButtonDown(null, null);
        }

        #endregion

        #region VisibilityGRID

        /// <summary>
        /// con questo metodo gestico la visibilty delle 2 grid principali dello user control
        /// </summary>
        /// <param name="gridVisible"></param>
        private void GestioneVisibilitaGRID(Grid gridVisible)
        {
            // Each switch between grids clears both error texts and the preview, so an old message
            // or canvas never shows on the other page.
            tbErrorAntep.Text = "";
            tbError.Text = "";
            vbAnteprima.Child = null;

            // Both grids are hidden before the target is shown, so exactly one ends up visible
            // whichever one is passed.
            gridSceltaMF.Visibility = Visibility.Hidden;
            gridGeneraMF.Visibility = Visibility.Hidden;

            gridVisible.Visibility = Visibility.Visible;
        }

        #endregion

        #region Conteggio foto selezionate
        
        /// <summary>
        /// Gestisce la visibilty dei bottono boDeselez e bottoSelez
        /// </summary>
        private void GestioneVisibilitaBtnSelez()
        {
            // Stays 0 when the list is null or empty, so the label reads zero instead of failing.
            int contaVisibilty = 0;

            if (listaFotoSelezionate == null || listaFotoSelezionate.Count == 0)
            {
                // Select-all stays available at every count; deselect-all appears only when at
                // least one photo is selected.
                boSelez.Visibility = Visibility.Visible;
                boDeselez.Visibility = Visibility.Hidden;
            }
            else
            {
                boSelez.Visibility = Visibility.Visible;
                boDeselez.Visibility = Visibility.Visible;

                contaVisibilty = listaFotoSelezionate.Count;
            }

            tbNFotoSelez.Text = "Foto selezionate: " + contaVisibilty.ToString();
        }
        
        #endregion

        #region Chiudi Finestra

        private void BtnChiudiGenera_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clears the selection before closing so the photos shared through lbFotos do not keep
            // their SelectedMF flags.
            DeselezionaTutto();
            winMultiFoto.Close();
        }

        #endregion



        #region GESTIONE EFFETTI
        
         #region CLICK grid ENTRA in Genera Multifoto

        private void boAvanti_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The error is written before returning, and GestioneVisibilitaGRID is never reached,
            // so the message stays on the choice grid.
            if (multifotoSelected == null)
            {
                tbErrorAntep.Text = "Devi selezionare un effetto";
                return;
            }

            GestioneVisibilitaGRID(gridGeneraMF);
            LblTitoloAnteprima.Content = "Scegli le foto per l'effetto " + multifotoSelected.Titolo;
            // Apply stays hidden until a generation succeeds and a preview exists.
            boApplica.Visibility = Visibility.Hidden;
        }

        #endregion

        #region CLICK btn ANNULLA in Genera Multifoto - chiude la finestra

        private void boAnnulla_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Cancel does the same as the close button: deselect everything, then close the host
            // window.
            BtnChiudiGenera_MouseLeftButtonDown(sender, e);
        }

        #endregion

        #region CLICK btn INDIETRO in ANTEPRIMA - torna indietro alla lista multiFoto

        private void boIndietro_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Returns to the effect list and clears the errors and the preview; the photo
            // selection is kept.
            GestioneVisibilitaGRID(gridSceltaMF);
        }
        
        #endregion     
        
        #region Attesa Elaborazione

        /// <summary>
        /// Gestione della visibilty delle grid di attesa
        /// </summary>
        /// <param name="vis"></param>
        private void OpenAttesa(bool vis)
        {
            // True shows the waiting overlay with a reset progress bar and hides Generate and
            // Apply so they cannot be clicked again during work; false reverses this.
            if (vis)
            {
                boAttesa.Visibility = Visibility.Visible;
                prBAR.Value = 0;
                prBAR.Visibility = Visibility.Visible;
                boGeneraEffetto.Visibility = boApplica.Visibility = Visibility.Hidden;
                try
                {
                    // Any failure while setting the wait cursor falls back to the normal cursor.
                    Mouse.OverrideCursor = Cursors.Wait;
                }
                catch
                {
                    Mouse.OverrideCursor = null;
                }
            }
            else
            {
                // Makes both Generate and Apply visible, so callers that need Apply hidden
                // afterwards must hide it again after this call.
                boAttesa.Visibility = Visibility.Collapsed;
                boGeneraEffetto.Visibility = boApplica.Visibility = Visibility.Visible;
                Mouse.OverrideCursor = null;
            }
        }

        #endregion


        #region Applica Effetto

        private void boApplica_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            OpenAttesa(true);
            // Apply reports no progress, so the bar shown by OpenAttesa is hidden again at once.
            prBAR.Visibility = Visibility.Collapsed;
            // With no subscriber there is nobody to receive the canvas, so the overlay is closed
            // and an error is shown.
            if (MultyFotoCreato == null)
            {
                OpenAttesa(false);
                tbError.Text = "L'effetto non è stato elaboratto. Riprovare. Grazie.";
            }
            else
            {
                // The pool thread only posts SetMultyFotoCreato's work back to the dispatcher.
                ThreadPool.QueueUserWorkItem(callback => SetMultyFotoCreato());
            }
        }

        

        private void SetMultyFotoCreato()
        {
            // Runs at Background priority on the UI thread, where the canvas must be created and
            // the controls updated.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                // Rebuilds the canvas from canvasXAML, the text saved by the last successful
                // GeneraEffetto, rather than reusing the preview canvas still attached to
                // vbAnteprima.
                Canvas myMultiFotoCanvas = new EsitoReturn().DeserializeCanvas(canvasXAML);
                MultyFotoCreato(myMultiFotoCanvas, new EventArgs());

                OpenAttesa(false);

                // Detaches the preview once the result has been handed to the subscriber.
                vbAnteprima.Child = null;

            }));
        }

        #endregion


        #region FUNZIONI grid e bottoni


        #region Per drag&drop grid
        /// <summary>
        /// Permette di spostare la finestra trascinado la grid Top
        /// </summary>
        private void bTop_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws when the left mouse button is no longer pressed; the exception is
            // ignored so a fast click does nothing.
            try
            {
                winMultiFoto.DragMove();
            }
            catch { }
        } 
        #endregion

        #region Effetto selezionato

        private void gridAppEffetti_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            tbErrorAntep.Text = "";
            // Each effect tile is a Grid whose DataContext is its AppMultiFotoDM; clicking one
            // only selects it and does not change page.
            multifotoSelected = (AppMultiFotoDM)((Grid)sender).DataContext;
            LblNomeEffetto.Content = multifotoSelected.Titolo;
            imgEffetto.Source = new BitmapImage(new Uri(multifotoSelected.PathAnteprima, UriKind.RelativeOrAbsolute));

            lblMinMaxFoto.Content = "Questo effetto richiede ";

            // With MinFoto 3 and MaxFoto 3 the label reads "Questo effetto richiede 3 foto"; with
            // 2 and 4 it reads "Questo effetto richiede da 2 a 4 foto".
            if (multifotoSelected.MinFoto == multifotoSelected.MaxFoto)
            {
                lblMinMaxFoto.Content += multifotoSelected.MinFoto.ToString();
            }
            else
            {
                lblMinMaxFoto.Content += "da " + multifotoSelected.MinFoto.ToString() + " a " + multifotoSelected.MaxFoto.ToString();
            }

            lblMinMaxFoto.Content += " foto";

        }

        #endregion

        #region Seleziona Foto

        private void boAddFoto_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Opens the folder browser on ZentazoPath.ReservedPath; Combine with a single argument
            // returns it unchanged.
            FolderBrowserDialog fBrowser = new FolderBrowserDialog(Path.Combine(ZentazoPath.ReservedPath));

            // Modal, so FotoSelezionate is read only after the dialog closes.
            fBrowser.ShowDialog();
            if (fBrowser.FotoSelezionate.Count > 0)
            {
                List<string> ListFileCanvasXamlPath = new List<string>();

                foreach (PhotoBrowser p in fBrowser.FotoSelezionate)
                {
                    ListFileCanvasXamlPath.Add(p.FullPath);
                }


                // Loads the chosen files through a second modal dialog; only the entries it
                // returns in FotoLoaded are added to the list.
                TorvoLin.LoadFoto load = new TorvoLin.LoadFoto(ListFileCanvasXamlPath, false);
                load.ShowDialog();


                // New photos continue the numbering after the existing ones: with 3 photos already
                // listed, two loaded photos get IndexPhoto 4 and 5.
                int indice = ((FotosVM)lbFotos.DataContext).Fotos.Count;
                PhotoBrowser pBrowser = null;
                foreach (FotoElement image in load.FotoLoaded)
                {
                    indice += 1;
                    pBrowser = new PhotoBrowser
                    {
                        Loading = false,
                        DimThumb = 80,
                        FullPath = image.FullPath,
                        ShowPath = image.PathShow
                    };
                    pBrowser.IndexPhoto = indice;

                    string scatto = "";
                    #region GetDataExif

                    // Works out the shot date from EXIF when possible; scatto stays empty whenever
                    // that fails.
                    try
                    {
                        if (pBrowser.FullPath != "")
                        {
                            try
                            {
                                ExifTagCollection exiCollection = new ExifTagCollection(pBrowser.FullPath);
                                if (exiCollection != null && exiCollection.Count() > 0)
                                {
                                    // Data e ora dello scatto
                                    ExifTag exiTag = exiCollection[306];
                                    // An EXIF date text splits on colons and spaces into year,
                                    // month, day, hour, minute and second; each missing or
                                    // non-numeric part stays 0.
                                    if (exiTag != null)
                                    {
                                        scatto = exiTag.Value.ToString();

                                        string[] D = scatto.Split(new Char[] { ':', ' ' });

                                        int anno = 0;

                                        if (D.Length > 0)
                                        {
                                            Int32.TryParse(D[0], out anno);
                                        }

                                        int mese = 0;
                                        if (D.Length > 1)
                                        {
                                            Int32.TryParse(D[1], out mese);
                                        }
                                        int giorno = 0;
                                        if (D.Length > 2)
                                        {
                                            Int32.TryParse(D[2], out giorno);
                                        }
                                        int ora = 0;
                                        if (D.Length > 3)
                                        {
                                            Int32.TryParse(D[3], out ora);
                                        }
                                        int minuto = 0;
                                        if (D.Length > 4)
                                        {
                                            Int32.TryParse(D[4], out minuto);
                                        }
                                        int secondo = 0;
                                        if (D.Length > 5)
                                        {
                                            Int32.TryParse(D[5], out secondo);
                                        }

                                        // A date is built only when year, month and day are all
                                        // positive; otherwise scatto keeps the raw tag text.
                                        if (anno > 0 && mese > 0 && giorno > 0)
                                        {
                                            // Out-of-range parts, such as month 13, make this
                                            // constructor throw; the catch below then empties
                                            // scatto so the file date is used instead.
                                            DateTime dateTime = new DateTime(anno, mese, giorno, ora, minuto, secondo);


                                            scatto = dateTime.ToString("dddd dd/MM/yyyy HH:mm:ss");

                                        }
                                    }

                                }
                            }
                            catch
                            {
                                scatto = "";
                            }
                        }
                    }
                    catch
                    {
                        scatto = "";
                    }

                    // Without a usable EXIF date, the file's creation time is shown in the same
                    // format.
                    if (scatto == "")
                    {
                        scatto = new FileInfo(pBrowser.FullPath).CreationTime.ToString("dddd dd/MM/yyyy HH:mm:ss");
                    }
                    pBrowser.Data = scatto;
                    #endregion

                    // Loads the thumbnail before the photo is shown and selected.
                    pBrowser.LoadFoto(true);

                    #region Carica la foto direttamente nella lista Foto selezionate
                    // Each added photo goes through the normal toggle, so it is selected unless it
                    // already was (then it is deselected) or the effect's maximum is already
                    // reached (then it stays unselected).
                    AddFotoInListaSelez(pBrowser);

                    #endregion
                    ((FotosVM)lbFotos.DataContext).Fotos.Add(pBrowser);
                }

                // Scrolls to the last photo added in this batch.
                if (pBrowser != null)
                {
                    lbFotos.ScrollIntoView(pBrowser);
                }
            }
            ((FotosVM)lbFotos.DataContext).Notifica();
            ((FotosVM)lbFotos.DataContext).Notifica("FotoSingle");
        }

        #endregion

        #region Click btn APPLICA --> GENERA EFFETTO  (Avvia Thread)

        private void boGeneraEffetto_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                tbError.Text = "";
                vbAnteprima.Child = null;

                // A null list and an empty list give the same message; in both cases Apply is
                // hidden so a stale preview cannot be applied.
                if (listaFotoSelezionate == null)
                {
                    boApplica.Visibility = Visibility.Hidden;
                    tbError.Text = "Devi selezionare le foto, per creare l'effetto";
                    return;
                }

                if (listaFotoSelezionate.Count == 0)
                {
                    boApplica.Visibility = Visibility.Hidden;
                    tbError.Text = "Devi selezionare le foto, per creare l'effetto";
                    return;
                }

                // Only checks that some photo is selected; the effect reports its own errors
                // through EsitoReturn.
                GeneraEffetto(multifotoSelected);
            }
            catch (Exception ex)
            {
                // Rethrows with the original message and stack trace joined into the new
                // exception's message.
                throw new Exception(ex.Message + " - - " + ex.StackTrace);
            }
        }
        
        #endregion

        #region METODO GeneraEffetto
        
        /// <summary>
        /// Genera l'effetto selezionato con le foto scelte e ne mostra l'anteprima
        /// </summary>
        /// <param name="appMultiFotoDM"></param>
        private void GeneraEffetto(AppMultiFotoDM appMultiFotoDM)
        {
            // The new thread only hands the whole job to the application dispatcher with Invoke,
            // so generation and all UI updates run on the UI thread while this thread waits.
            Thread threadElaboraMF = new Thread(delegate()
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() =>
                {

                    // Opens the overlay within the same dispatcher call, so the wait cursor and
                    // hidden buttons apply for the whole generation.
                    OpenAttesa(true);

                    #region SWITCH Seleziona Effetto e chiama generazione effetto
                    // Replaced by the effect's own result in every case except the default, which
                    // marks this object as failed.
                    EsitoReturn er = new EsitoReturn();

                    // Each effect tag maps to the MultiFotoFX method of the same name, which
                    // receives the same path list and effect descriptor.
                    switch (appMultiFotoDM.tagFxApp)
                    {
                        case TagFxApp.CoverFlow:

                            er = multiFotoFX.CoverFlow(listaFotoSelezionate, appMultiFotoDM);
                            break;

                        case TagFxApp.FotoApp:

                            er = multiFotoFX.FotoApp(listaFotoSelezionate, appMultiFotoDM);
                            break;

                        case TagFxApp.FotoBlock:

                            er = multiFotoFX.FotoBlock(listaFotoSelezionate, appMultiFotoDM);

                            break;

                        case TagFxApp.Sparigliate:

                            er = multiFotoFX.Sparigliate(listaFotoSelezionate, appMultiFotoDM);

                            break;
                        case TagFxApp.Sparse:

                            er = multiFotoFX.Sparse(listaFotoSelezionate, appMultiFotoDM);

                            break;
                        case TagFxApp.MuroDiFoto:

                            er = multiFotoFX.MuroDiFoto(listaFotoSelezionate, appMultiFotoDM);

                            break;
                        case TagFxApp.Foto2x2:

                            er = multiFotoFX.Foto2x2(listaFotoSelezionate, appMultiFotoDM);

                            break;
                        case TagFxApp.FotoBandiere:

                            er = multiFotoFX.FotoBandiere(listaFotoSelezionate, appMultiFotoDM);

                            break;
                        case TagFxApp.BlackWall:

                            er = multiFotoFX.BlackWall(listaFotoSelezionate, appMultiFotoDM);

                            break;
                        case TagFxApp.Sfere:

                            er = multiFotoFX.Sfere(listaFotoSelezionate, appMultiFotoDM);

                            break;
                        case TagFxApp.Onde:

                            er = multiFotoFX.Onde(listaFotoSelezionate, appMultiFotoDM);

                            break;
                        case TagFxApp.Gocce:

                            er = multiFotoFX.Gocce(listaFotoSelezionate, appMultiFotoDM);

                            break;

                        default:
                            // A negative iEsito is the failure signal that the check after the
                            // switch tests for.
                            er.iEsito = -1;
                            er.sEsito = "selezionare l'effetto da realizzare. Grazie.";
                            break;
                    }

                    #endregion

                    // Closed before the result is read; because this also makes Apply visible, the
                    // failure branch hides it again.
                    OpenAttesa(false);

                    #region Gestione errori nella realizzazione effetto e loro visualizzazione

                    // On failure the message from the library is shown and no preview or XAML is
                    // kept; the return only leaves the dispatched action.
                    if (er.iEsito < 0)
                    {
                        boApplica.Visibility = Visibility.Hidden;
                        tbError.Text = er.sEsito;
                        return;
                    }
                    else
                    {
                        // On success the live canvas becomes the preview, and its XAML is saved
                        // for Apply to rebuild later.
                        boApplica.Visibility = Visibility.Visible;
                        vbAnteprima.Child = er.MyCanvas;
                        canvasXAML = er.CanvasXAML;
                        
                    }



                    #endregion
                }));
            });

            // These lines are important to add in your code,
            // A single threaded apartment state (STA) is the 
            // threading model used for all WPF applications.
            threadElaboraMF.SetApartmentState(ApartmentState.STA);
            // The thread is set to STA before Start, as SetApartmentState requires.
            threadElaboraMF.Start();
        }
        #endregion     
        
        #endregion

        #region SELEZIONE FOTO PER CREAZIONE MULTIFOTO

        /// <summary>
        /// Gestione grafica della foto selezionata per effetto e del comtarore delle foto seelezionate
        /// </summary>
        /// <param name="phBrowser"> oggetto PhotoBrowser selezuiomato</param>
        private void AddFotoInListaSelez(PhotoBrowser phBrowser)
        {
            // The hint is cleared first, so any branch below that sets no text leaves it empty.
            lblMinMaxInfo.Content = "";

            if (listaFotoSelezionate == null)
                listaFotoSelezionate = new List<string>();

            // The same call both selects and deselects: a path already in the list is removed and
            // its photo unmarked, otherwise it is added and marked.
            if (listaFotoSelezionate.Contains(phBrowser.FullPath))
            {
                phBrowser.SelectedMF = false;
                listaFotoSelezionate.Remove(phBrowser.FullPath);
            }
            else
            {
                phBrowser.SelectedMF = true;
                listaFotoSelezionate.Add(phBrowser.FullPath);
            }


            // Worked case with MinFoto 3 and MaxFoto 5: 1 selected reads "altre 2", 2 reads
            // "l'ultima foto", 3 hits the minimum branch, 4 the sufficient branch, 5 the maximum
            // branch, and a 6th is removed at once.
            if (listaFotoSelezionate.Count < multifotoSelected.MinFoto)
            {
                // Number still missing, always at least 1 in this branch.
                int toFind = multifotoSelected.MinFoto - listaFotoSelezionate.Count;

                if (toFind == 1)
                {
                    lblMinMaxInfo.Content = "devi selezionare l'ultima foto";
                }
                else
                {
                    lblMinMaxInfo.Content = "devi selezionare altre " + toFind.ToString() + " foto";
                }
            }
            else if (listaFotoSelezionate.Count == multifotoSelected.MinFoto)
            {
                if (multifotoSelected.MinFoto == multifotoSelected.MaxFoto)
                {
                    lblMinMaxInfo.Content = "Hai raggiunto il numero di foto richieste: " + listaFotoSelezionate.Count.ToString();
                }
                else
                {
                    lblMinMaxInfo.Content = "Hai raggiunto il numero minimo di foto richieste: " + listaFotoSelezionate.Count.ToString();
                }


            }
            else if (listaFotoSelezionate.Count == multifotoSelected.MaxFoto)
            {
                if (multifotoSelected.MinFoto == multifotoSelected.MaxFoto)
                {
                    lblMinMaxInfo.Content = "Hai raggiunto il numero di foto richieste: " + listaFotoSelezionate.Count.ToString();
                }
                else
                {
                    lblMinMaxInfo.Content = "Hai raggiunto il numero massimo di foto richieste: " + listaFotoSelezionate.Count.ToString();
                }
            }
            else if (listaFotoSelezionate.Count >= multifotoSelected.MinFoto && listaFotoSelezionate.Count <= multifotoSelected.MaxFoto)
            {
                if (multifotoSelected.MinFoto == multifotoSelected.MaxFoto)
                {
                    lblMinMaxInfo.Content = "Hai raggiunto il numero di foto richieste: " + listaFotoSelezionate.Count.ToString();
                }
                else if (listaFotoSelezionate.Count == multifotoSelected.MaxFoto)
                {
                    lblMinMaxInfo.Content = "Hai raggiunto il numero massimo di foto richieste: " + listaFotoSelezionate.Count.ToString();
                }
                else
                {
                    lblMinMaxInfo.Content = "Hai raggiunto un numero sufficiente di foto: " + listaFotoSelezionate.Count.ToString();
                }

            }
            else if (listaFotoSelezionate.Count > multifotoSelected.MaxFoto)
            {
                phBrowser.SelectedMF = false;
                listaFotoSelezionate.Remove(phBrowser.FullPath);

                if (multifotoSelected.MinFoto == multifotoSelected.MaxFoto)
                {
                    lblMinMaxInfo.Content = "Ho selezionato le " + listaFotoSelezionate.Count.ToString() + " foto richieste.";
                }
                else
                {
                    lblMinMaxInfo.Content = "Ho selezionato il numero massimo di foto richieste: " + listaFotoSelezionate.Count.ToString();
                }
            }

            // Refreshes the buttons and the counter after every toggle, including the one that was
            // rolled back.
            GestioneVisibilitaBtnSelez();
        }       

        #endregion

        #region GESTIONE SELEZIONA  TUTTE LE FOTO in genera multifoto

        /// <summary>
        /// Deseleziona tutte le foto in genera multifoto
        /// </summary>
        private void DeselezionaTutto()
        {
            // Walks FotoSingle, so lbFotos.DataContext must already be a FotosVM; this runs on
            // Loaded as well.
            foreach (PhotoBrowser phBrowser in ((FotosVM)this.lbFotos.DataContext).FotoSingle)
            {
                phBrowser.SelectedMF = false;
            }

            // The list may still be null if no photo was ever toggled.
            if (listaFotoSelezionate != null)
                listaFotoSelezionate.Clear();
            GestioneVisibilitaBtnSelez();
        }
        
        /// <summary>
        /// seleziona tutte le foto in genera multifoto
        /// </summary>
        private void SelezionaTutto()
        {

            // The list is emptied first so each AddFotoInListaSelez call below adds, not removes.
            if (listaFotoSelezionate != null)
                listaFotoSelezionate.Clear();

            // Photos are added in list order until MaxFoto is reached; later ones are toggled on
            // and immediately rolled back, so with MaxFoto 4 and 6 photos only the first 4 stay
            // selected.
            foreach (PhotoBrowser phBrowser in ((FotosVM)this.lbFotos.DataContext).FotoSingle)
            {
                phBrowser.SelectedMF = true;
                AddFotoInListaSelez(phBrowser);
            }
            GestioneVisibilitaBtnSelez();
        }
        
        #region Deseleziona e seleziona tutte le foto

        #region Load
        /// <summary>
        /// deseleziona tutte le foto
        /// </summary>
        private void boDeselez_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DeselezionaTutto();
        }

        /// <summary>
        /// al caricamento deseleziona tutte le foto in genera multifoto
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Every load starts with nothing selected, even when the shared photo list kept flags
            // from an earlier use.
            DeselezionaTutto();
        } 
        #endregion
        #endregion

        #endregion

        #endregion

        private void boSelez_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SelezionaTutto();

        }

        #region DataContextFotos
        /// <summary>
        /// Binding source of the photo list; the code casts it to FotosVM, so only that type should
        /// be assigned.
        /// </summary>
        public object DataContextFotos
        {
            set { lbFotos.DataContext = value; }
            get { return lbFotos.DataContext; }
        }
        #endregion

        /// <summary>
        /// Each photo tile is a Border whose DataContext is its PhotoBrowser; a click toggles that
        /// photo with the same limits as the other paths.
        /// </summary>
        private void boFotoSel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (sender == null)
                return;
            PhotoBrowser pBrowser = (PhotoBrowser)((Border)sender).DataContext;
            if (pBrowser == null)
                return;

            AddFotoInListaSelez(pBrowser);

            
        }


        /// <summary>
        /// XAML of the last successful preview, null until one succeeds; SetMultyFotoCreato turns
        /// it back into a canvas when Apply is clicked.
        /// </summary>
        private string canvasXAML;


    }

}
