/*
 * Sets up and drives the book composer window: toolbar commands, drag-and-drop and tool-panel
 * event wiring, the spine and title editors for the cover, and the first load of an order into the
 * editor. InitComposer runs only once the window is loaded. It reads the order's directory
 * (photos, PDFs, pockets, preflight data, cached miniatures) into the view models and static
 * managers, then sets which accessory tabs and buttons are visible from the order options.
 * InitSfondoDrag rewires the canvas and tool events so that calling it more than once leaves one
 * subscription per handler. OpenTestoMagico renders the text from a dialog to PNG files and either
 * adds a new photo and element or refreshes the one being edited.
 */
namespace TorvoLin.Composer {
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using CommonData;
    using FolderBrowser;
    using TorteNex;
    using TorvoLin.Manager;
    using TorvoLin.ViewModel;
    using GarbeRel;
    using ImageUtility;
    using MiniatureLibrary;
    using CalroBex.LibriElement;

    public partial class BookComposer : Window {
        #region Command

        /// <summary>
        /// Undoes exactly one step, and only when a page manager exists and its undo stack reports
        /// that an undo is possible, so an empty history is a no-op.
        /// </summary>
        private void UndoCommandExecuted(object sender, RoutedEventArgs e) {
            if (PManager != null && PManager.UnRedoManager.IsUndoPossible) {
                PManager.UnRedoManager.Undo(1);
            }
        }

        /// <summary>
        /// Loads the pockets for the book's format in "Pocket" mode, passing whether the order has
        /// the pro pocket option, and unchecks the composer toggle before animating the pocket
        /// panel open.
        /// </summary>
        private void PocketCommandExecuted(object sender, RoutedEventArgs e) {
            PocketsManager.LoadPocketsAssociati(Libro.Formato, "Pocket", OrdineLibro.Info.HasPocketPro, true);
            if (BCompoaser.IsChecked.Value) {
                BCompoaser.IsChecked = false;
            }

            AnimaPanello(brdOpenPocket);
        }

        /// <summary>
        /// Same flow as the pocket command, but in "Genitori" mode with fixed flags instead of the
        /// order's pocket option; both commands share the brdOpenPocket panel.
        /// </summary>
        private void GenitoriCommandExecuted(object sender, RoutedEventArgs e) {
            PocketsManager.LoadPocketsAssociati(Libro.Formato, "Genitori", true, false);
            if (BCompoaser.IsChecked.Value) {
                BCompoaser.IsChecked = false;
            }

            AnimaPanello(brdOpenPocket);
        }

        #endregion

        /// <summary>
        /// Needs the bordered canvas to actually hold a Canvas, otherwise nothing is wired; each
        /// handler is removed before it is added, so repeated calls keep a single subscription
        /// instead of stacking duplicates that would fire twice.
        /// </summary>
        private void InitSfondoDrag() {
            if (brdCanvas.Child is Canvas == false) {
                return;
            }

            FXAPPTool.openMultiFoto -= this.FXAPPTool_openMultiFoto;
            FXAPPTool.IcoDoubleClick -= this.FXAPPTool_IcoDoubleClick;
            FXAPPTool.openMagicFoto -= this.FXAPPTool_openMagicFoto;
            FXAPPTool.openMagicTesto -= this.FXAPPTool_openMagicTesto;
            FXAPPTool.openActionFoto -= this.FXAPPTool_openActionFoto;
            FXAPPTool.openStileCopertina -= this.FXAPPTool_openStileCopertina;
            FXAPPTool.openFotoTesto -= this.FXAPPTool_openFotoTesto;
            // Clearing FirstTime here happens on every call, so it is already false by the time
            // the re-added tool events can fire.
            lyModel.FirstTime = false;
            FXAPPTool.effettiVM.EventRemoveEffect -= effettiVM_EventRemoveEffect;
            FXAPPTool.openMultiFoto += this.FXAPPTool_openMultiFoto;
            // The explicit EventHandler wrapper targets the same method as the removal above, so
            // the -= on the previous line matches it and the handler is not doubled.
            FXAPPTool.effettiVM.EventRemoveEffect += new EventHandler(effettiVM_EventRemoveEffect);

            // if inplace still exists remove open event
            FXAPPTool.OpenSettingFX -= this.FXAPPTool_OpenSettingFX;
            FXAPPTool.openMagicFoto += this.FXAPPTool_openMagicFoto;
            FXAPPTool.openMagicTesto += this.FXAPPTool_openMagicTesto;
            FXAPPTool.openActionFoto += this.FXAPPTool_openActionFoto;
            FXAPPTool.openStileCopertina += this.FXAPPTool_openStileCopertina;
            FXAPPTool.openFotoTesto += this.FXAPPTool_openFotoTesto;
            FXAPPTool.IcoDoubleClick += this.FXAPPTool_IcoDoubleClick;
            FXAPPTool.OpenSettingFX += this.FXAPPTool_OpenSettingFX;
            (brdCanvas.Child as Canvas).Drop -= this.BookComposer_Drop;
            // Page drags from the miniature strip are rewired with the same remove-then-add
            // pattern as the canvas drag events below.
            Miniature.DragPage -= this.Miniature_DragPage;
            (brdCanvas.Child as Canvas).DragEnter -= this.BookComposer_DragEnter;
            (brdCanvas.Child as Canvas).DragLeave -= this.BookComposer_DragLeave;
            (brdCanvas.Child as Canvas).DragOver -= this.BookComposer_DragOver;

            (brdCanvas.Child as Canvas).Drop += this.BookComposer_Drop;
            (brdCanvas.Child as Canvas).DragEnter += this.BookComposer_DragEnter;
            (brdCanvas.Child as Canvas).DragLeave += this.BookComposer_DragLeave;
            (brdCanvas.Child as Canvas).DragOver += this.BookComposer_DragOver;
            Miniature.DragPage += this.Miniature_DragPage;
        }

        private void FXAPPTool_openFotoTesto(object sender, EventArgs e) {
            this.OpenFotoTesto();
        }

        #region Dorso per Wizard
        /// <summary>
        /// Opens the spine editor only when the current page is the cover and the cover has a spine
        /// of at least 1 cm; either failed check shows a message and leaves the editor hidden.
        /// </summary>
        private void ShowDorsoComposer() {
            if (this.Libro.Pagine[PageIndex] is Copertina == false) {
                MessageBox.Show("Funzione disponibile solo per la copertina");
                return;
            }

            if (Libro.Copertina.DorsoCM.Width < 1) {
                MessageBox.Show("Funzione non disponibile per questo tipo di copertina");
                return;
            }

            #region modifica dorso
            // When a spine text element exists, its text, font, alignment and color are copied
            // into the editor controls; the element is deselected first so the canvas selection
            // does not compete with the editor.
            var tDorso = PManager.GetTestoDorso();
            if (tDorso != null) {
                tDorso.IsSelected = false;
                var tp = tDorso.GetElementoTextPath();
                if (tp != null) {
                    // The placeholder default text is shown as an empty field, so the user types
                    // over it instead of editing it.
                    if (tp.Text.Trim() != ElementManager.TextInfoDefault) {
                        this.txtDorso.Text = tp.Text;
                    }
                    else {
                        this.txtDorso.Clear();
                    }

                    this.DorsoFontCombo.SelectedItem = tp.FontFamily;
                    this.dorsobAlignLeft.IsChecked = tp.Allineamento == AlignmentX.Left;
                    this.dorsobAlignRight.IsChecked = tp.Allineamento == AlignmentX.Right;
                    this.dorsobAlignCenter.IsChecked = tp.Allineamento == AlignmentX.Center;
                    if (tp.Text.Trim() != ElementManager.TextInfoDefault) {
                        // The color is stored as an AARRGGBB hex string without the '#'; for
                        // placeholder text the tag falls back to opaque black "ff000000".
                        this.dorsoBFontColor.Tag = ((SolidColorBrush)tp.Fill).Color.ToString().Replace("#", "");
                    }
                    else {
                        this.dorsoBFontColor.Tag = "ff000000";
                    }

                    this.SetColorTagFont(this.dorsoBFontColor);
                    double hCM = tDorso.HeightContent;
                    // Converts the spine width from cm to pixels at DPIBase; for example at 96 dpi
                    // a 1.27 cm spine gives 48 px, and under 40 px the font-size selector is
                    // hidden.
                    double hPX = Libro.Copertina.DorsoCM.Width * DPIBase / 2.54;
                    if (hPX < 40) {
                        this.stkDimFont.Visibility = Visibility.Collapsed;
                    }
                    else {
                        this.stkDimFont.Visibility = Visibility.Visible;
                    }

                    // Ratio of the text content height to the spine width in pixels, truncated to
                    // two decimals: a content height of 24 over 48 px gives 0.50 and index 1,
                    // while 36 gives 0.75 and index 2. A ratio of 0 leaves the selection
                    // unchanged.
                    hPX = Math.Truncate(hCM * 100 / hPX) / 100;
                    if (hPX > 0 && hPX <= 0.50) {
                        this.cbDimFontDorso.SelectedIndex = 1;
                    }

                    if (hPX > 0.50 && hPX <= 0.75) {
                        this.cbDimFontDorso.SelectedIndex = 2;
                    }

                    if (hPX > 0.75) {
                        this.cbDimFontDorso.SelectedIndex = 3;
                    }

                    // A content height of exactly 30 overrides the ratio choice and selects the
                    // first entry.
                    if (hCM == 30) {
                        this.cbDimFontDorso.SelectedIndex = 0;
                    }
                }
            }
            #endregion
            this.brdDorsoComposer.Visibility = Visibility.Visible;
        }
        #endregion

        #region Dorso per il wizard per ordini in editoria
        /// <summary>
        /// Title editor for the cover: it rejects non-cover pages, then pre-fills the title box
        /// from the existing title element, clearing it when the element still holds the default
        /// title text.
        /// </summary>
        private void ShowTitleComposer() {
            if (this.Libro.Pagine[PageIndex] is Copertina == false) {
                MessageBox.Show("Funzione disponibile solo per la copertina");
                return;
            }

            #region visualizza impostazioni testo sul composer
            var tDorso = this.PManager.GetTextTitle();
            if (tDorso != null) {
                tDorso.IsSelected = false;
                var tp = tDorso.GetElementoTextPath();
                if (tp != null) {
                    if (tp.Text.Trim() != ElementManager.TextTitleDefault) {
                        this.txtTitle.Text = tp.Text;
                    }
                    else {
                        this.txtTitle.Clear();
                    }
                }
            }
            #endregion

            this.brdTitleComposer.Visibility = Visibility.Visible;
        }
        #endregion

        /// <summary>
        /// Only does anything in editoria mode; it scans the canvas for any element that is not a
        /// FrameUtili frame to decide a visibility, and falls back to showing the tabs when the
        /// canvas has no child.
        /// </summary>
        private void showTabs() {
            if (this.editoria) {
                Visibility v = Visibility.Collapsed;
                if (this.brdCanvas.Child != null) {
                    // The loop stops at the first element that is not a frame, since one such
                    // element is enough to make v Visible.
                    foreach (var item in (this.brdCanvas.Child as Canvas).Children) {
                        // fondo pagine
                        if (item is ZentazoElement) {
                            if ((item as ZentazoElement).TypeElement != ZentazoElementType.FrameUtili)
                            {
                                v = Visibility.Visible;
                                break;
                            }
                        }
                    }

                    if (this.editoria == false) {
                        this.showTabs(v);
                    }
                }
                else {
                    this.showTabs(Visibility.Visible);
                }
            }
        }

        /// <summary>
        /// Runs the whole order load only once the window is loaded; before that it returns
        /// immediately, so callers must invoke it again after loading.
        /// </summary>
        private void InitComposer() {
            if (this.IsLoaded == false) 
            {
                return;
            }

            // serve a nascondere la foto di background web perchè l'evento della tab è prioritario
            m_FBSfondi.Visibility = Visibility.Collapsed;

            // Resets the shared flag on the main app state each time the composer initializes.
            App.h5Main.GoToCarello = false;

            if (this.wizardgriffe) {
                double ratio;
                // Aspect ratio of the last page's model surface; for a double first page the width
                // is halved, so a 60x30 cm surface gives 2 normally and 1 for Doppia, and that
                // value opens the griffe composer.
                ratio = this.Libro.Pagine[this.Libro.Pagine.Count - 1].Modello.SuperficieCM.Width / this.Libro.Pagine[this.Libro.Pagine.Count - 1].Modello.SuperficieCM.Height;
                if (this.Libro.PosPrimaPagina == CalroBex.PosPrimaPagina.Doppia) {
                    ratio = this.Libro.Pagine[this.Libro.Pagine.Count - 1].Modello.SuperficieCM.Width / 2 / this.Libro.Pagine[this.Libro.Pagine.Count - 1].Modello.SuperficieCM.Height;
                }

                this.griffecomposer.OpenGriffeComposer(ratio);
            }

            // Mostra gli accessori in automatico se ancora nessuno è selezionato
            if (this.m_accessori.Visibility == Visibility.Visible && OrdineLibro.IDSubDettordine == 0 && this.Libro.Property.QuadroCopertina == null) {
                this.OpenSceltaAccessorio();
            }

            try {
                RandomLayoutCalendari.Add(1, 1);
                RandomLayoutCalendari.Add(2, 4);
                RandomLayoutCalendari.Add(3, 4);
                RandomLayoutCalendari.Add(4, 4);
                Miniature.SyncIndiciPocket += this.Miniature_SyncIndiciPocket;

                // All accessory buttons start collapsed; the order options below write their
                // intended visibility into each button's Tag rather than into Visibility.
                m_poket.Visibility = Visibility.Collapsed;
                BVisPocket.Visibility = Visibility.Collapsed;
                this.m_genitori.Visibility = Visibility.Collapsed;
                this.m_genitoria.Visibility = Visibility.Collapsed;
                this.m_genitori.Tag = Visibility.Collapsed;
                this.m_genitoria.Tag = Visibility.Collapsed;
                this.m_frienda.Visibility = Visibility.Collapsed;
                this.m_poketa.Visibility = Visibility.Collapsed;
                this.m_poketa.Tag = Visibility.Collapsed;
                this.m_copertina.Tag = Visibility.Collapsed;
                this.m_copertina.Visibility = Visibility.Collapsed;
                this.m_valigia.Visibility = Visibility.Collapsed;
                this.m_carta.Visibility = Visibility.Collapsed;
                this.m_carta.Tag = Visibility.Collapsed;
                this.brdSaveProgetto.Visibility = Visibility.Collapsed;

                // Without a book theme, accessory tabs depend on the order options; with a theme,
                // only the theme's cached miniature file is copied over.
                if (TemaLibro == null)
                {
                    this.tabAccessori.Visibility = Visibility.Collapsed;
                    if (OrdineLibro.Info.HasGenitori) {
                        this.m_genitori.Tag = Visibility.Visible;
                        this.m_genitoria.Tag = Visibility.Visible;
                    }

                    if (OrdineLibro.Info.HasPocket || OrdineLibro.Info.HasPocketPro) {
                        this.m_poket.Tag = Visibility.Visible;
                        this.m_poketa.Tag = Visibility.Visible;
                    }

                    if (OrdineLibro.CambioCarta) {
                        this.m_carta.Tag = Visibility.Visible;
                        this.m_cartaa.Tag = Visibility.Visible;
                    }

                    try 
                    {
                        // The format node is fetched from the price list only when the order lacks
                        // one, and is then reused by the cover and suitcase checks.
                        if(OrdineLibro.NodoFormato == null)
                        {
                            OrdineLibro.NodoFormato = App.Listino.GetNodoByFormato(this.FormatoCorrente);
                        }

                        if (OrdineLibro.HasVarieCopertine && wizardgriffe == false) {
                            this.m_copertina.Tag = Visibility.Visible;
                            this.m_copertinaa.Tag = Visibility.Visible;
                            // The suitcase button is enabled only when the format node has at
                            // least one suitcase and the order has several covers outside the
                            // griffe wizard.
                            if (TorvoLin.ViewModel.CopertineVM.GetValigeCount(OrdineLibro.NodoFormato) > 0) {
                                this.m_valigia.Tag = Visibility.Visible;
                                this.m_valigiaa.Tag = Visibility.Visible;
                            }
                        }
                    }
                    catch (Exception) { }

                    // The accessory tab and its grid are shown when at least one of the listed
                    // accessory buttons is currently visible.
                    if (this.m_genitoria.Visibility == Visibility.Visible || this.m_poketa.Visibility == Visibility.Visible || this.m_carta.Visibility == Visibility.Visible || this.m_copertina.Visibility == Visibility.Visible || this.m_valigia.Visibility == Visibility.Visible || this.m_accessori.Visibility == Visibility.Visible)
                    {
                        this.tabAccessori.Visibility = Visibility.Visible;
                        this.grAccessori.Visibility = Visibility.Visible;
                    }
                    
                    // The Pockets subfolder of the order directory is created if missing before
                    // pockets are read from the book; the pocket toggle appears only when at least
                    // one pocket was loaded. Errors are traced and not rethrown, so the load
                    // continues.
                    var posketFN = Path.Combine(OrdineLibro.DirectoryBase, "Pockets");
                    try {
                        if (!Directory.Exists(posketFN))
                        {
                            Directory.CreateDirectory(posketFN);
                        }

                        PocketsManager.LoadPocketsFromLibro(this.Libro, posketFN);
                        if (PocketsManager.Pockets.Count > 0) {
                            this.BVisPocket.Visibility = Visibility.Visible;
                        }
                    }
                    catch (Exception ex) {
                        Trace.TraceError("Errore nel caricamento dei pocket: " + ex.Message);
                        Trace.WriteLine(ex);
                    }

                    // Face-off graphics are refreshed from the graphics view model before one
                    // entry with a fixed graphic ID is looked up among them.
                    if (LBgrafiche != null && LBgrafiche.DataContext != null)
                    {
                        ((GraficheModel)LBgrafiche.DataContext).GetFaceOffGrafiche();
                    }

                    // If the entry is present, its downloaded file becomes the miniature face-off
                    // background, falling back to an image packaged in the application when the
                    // file is absent; if the entry is missing, the background is left untouched.
                    GraficaWithImage result = (LBgrafiche != null && LBgrafiche.DataContext != null) ? ((GraficheModel)LBgrafiche.DataContext).FaceOffGrafiche.Where(x => x.IDGrafica == 13749).FirstOrDefault() : null;
                    if (result != null) {
                        var filePath = Path.Combine(FileTypeInfo.GetDirectory(result.GraficaInfo.TipoFile, TipoFileDownload.FileText), result.GraficaInfo.NomeFile);
                        if (File.Exists(filePath)) {
                            Miniature.FaceOffBackGround = new ImageBrush(ImageManipulation.ImageFromString(filePath));
                        }
                        else {
                            Miniature.FaceOffBackGround = new ImageBrush(ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/31246.jpg"));
                        }
                    }
                }
                else
                {
                    // The theme's cached miniature file is copied next to the order only when the
                    // theme has one and the order does not, so the miniature step below then loads
                    // it from file instead of building empty miniatures.
                    string ps = Path.GetDirectoryName(TemaLibro.PathImage);
                    if (File.Exists(Path.Combine(ps, "_min.xps")) && File.Exists(Path.Combine(MiniatureFolder, "_min.xps")) == false)
                    {
                        if (Directory.Exists(MiniatureFolder) == false)
                        {
                            Directory.CreateDirectory(MiniatureFolder);
                        }

                        File.Copy(Path.Combine(ps, "_min.xps"), Path.Combine(MiniatureFolder, "_min.xps"), true);
                    }
                }

                // Points the shared static element manager at this order's directory and its photo
                // map, and loads the preflight data from the order folder, so other code reading
                // these statics sees the current order.
                GarbeRel.ElementManager.PathActiveOrdine = OrdineLibro.DirectoryBase;
                GarbeRel.ElementManager.InitFotoMaps(System.IO.Path.Combine(OrdineLibro.DirectoryBase, "FotoMaps.xml"));

                GarbeRel.ElementManager.PFVM = new CommonData.Manager.PreFlightVM();
                GarbeRel.ElementManager.PFVM.LoadData(Path.Combine(GarbeRel.ElementManager.PathActiveOrdine, "PreFlight.pyxml"));

                this.pbProgress.Value = 0;
                this.txtProgress.Text = "Sto caricando le tue foto";
                // The progress grid is lifted to Z-index 1000 and the window stops taking input
                // while photos are deserialized; the finally block restores the old Z-index, input
                // and progress bar even when deserialization throws.
                int z = Panel.GetZIndex(this.grdProgress);
                Panel.SetZIndex(this.grdProgress, 1000);
                this.pbProgress.Padre = this.grdProgress;
                this.IsHitTestVisible = false;
                this.pbProgress.Visualizza(Visibility.Visible);
                try {
                    this.pbProgress.Value = 0;
                    FotosManager.DeserializeFoto(Path.Combine(OrdineLibro.DirectoryBase, "listaFoto.xml"), (FotosVM)this.tabFoto.DataContext, this.pbProgress);
                    this.cbNascondiFoto.IsChecked = Libro.NascondiFotoUsate;
                } finally {
                    Panel.SetZIndex(this.grdProgress, z);
                    this.IsHitTestVisible = true;
                    this.pbProgress.Visualizza(Visibility.Collapsed);
                }

                // For any of the four descending photo orders, the sort button's first image is
                // swapped to the descending icon so it matches the restored order.
                if (((FotosVM)tabFoto.DataContext).ActualOrder == FotosVM.OrderBy.DateDescending ||
                    ((FotosVM)tabFoto.DataContext).ActualOrder == FotosVM.OrderBy.InsertDescending ||
                    ((FotosVM)tabFoto.DataContext).ActualOrder == FotosVM.OrderBy.NameDescending ||
                    ((FotosVM)tabFoto.DataContext).ActualOrder == FotosVM.OrderBy.InsBookDescending)
                {
                    ((Image)((StackPanel)this.BOrd.Content).Children[0]).Source = ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/sort_descend.png");
                }

                if (this.tabFoto.DataContext != null)
                {
                    // Assisted composition is enabled only when the deserialized photo list is not
                    // empty.
                    this.AttivataComposizioneAssistita = ((FotosVM)this.tabFoto.DataContext).Fotos.Count > 0;
                }

                PDFManager.DeserializePDF(Path.Combine(OrdineLibro.DirectoryBase, "listaPDF.xml"), (PDFVM)this.tabPDF.DataContext);

                this.m_addPfisse.Visibility = Visibility.Collapsed;

                // When every page is mandatory the add and delete page buttons are hidden, and the
                // fixed-page add button appears only if a format-change category is set.
                if (this.Libro.pagineObbligatorie == this.Libro.pagineTotali) {
                    if (this.CatCambioFormato > 0) {
                        this.m_addPfisse.Visibility = Visibility.Visible;
                    }

                    this.m_addP.Visibility = Visibility.Collapsed;
                    this.m_delP.Visibility = Visibility.Collapsed;
                }

                if (!Directory.Exists(this.MiniatureFolder))
                {
                    Directory.CreateDirectory(this.MiniatureFolder);
                }

                // Clip-art and phrase tabs are shown for unlocked books unless the composer is
                // both a photo-frame and a gadget composer, since either check alone makes them
                // visible.
                if (!Libro.IsLibroBloccoto) {
                    if (!FotoQuadro) {
                        tabClipArt.Visibility = Visibility.Visible;
                        tabClipFrasi.Visibility = Visibility.Visible;
                    }

                    if (!IsGadgetComposer) {
                        tabClipArt.Visibility = Visibility.Visible;
                        tabClipFrasi.Visibility = Visibility.Visible;
                    }
                }

                // Without a cached miniature file, empty miniatures are built from label entries;
                // each label gives a count and a page kind, and the counts add up to the page
                // count.
                if (!File.Exists(Path.Combine(MiniatureFolder, "_min.xps"))) {


                    string substrMin = GetTipoMiniatura();

                    Size sz = CommonData.Utility.SizeSafe(this.brdCanvas.ActualWidth, this.brdCanvas.ActualHeight);

                    // The surface size is the last page's model size converted from cm to pixels
                    // at DPIBase, the same conversion the spine editor uses.
                    Size SurfaceSize = CommonData.Utility.SizeSafe(this.Libro.Pagine[this.Libro.Pagine.Count - 1].Modello.SuperficieCM.Width * DPIBase / 2.54, this.Libro.Pagine[this.Libro.Pagine.Count - 1].Modello.SuperficieCM.Height * DPIBase / 2.54);
                    
                    if(this.Libro.Property != null)
                    {
                        // With a cover, the first label is the cover; a face-off type other than
                        // No or Gadget adds one face-off page, so a 22-page book with FaceOffPro
                        // gets "1.Copertina", "1.FaceOffPro" and 20 plus the miniature suffix.
                        if (this.Libro.Property.TipoCopertina.ToString().ToLower() != "no")
                        {
                            if (this.Libro.Property.HasFaceOffPers != TipoFaceOff.No && this.Libro.Property.HasFaceOffPers != TipoFaceOff.Gadget)
                            {
                                if (this.Libro.Property.HasFaceOffPers == TipoFaceOff.Griffe)
                                {
                                    Miniature.LoadMiniatureVuote(this.Libro.Pagine.Count, this.brdCanvas.Child as FrameworkElement, new string[] { "1.Copertina", "1.FaceOffGriffe", (this.Libro.Pagine.Count - 2).ToString() + substrMin }, sz, SurfaceSize);
                                }
                                else if (this.Libro.Property.HasFaceOffPers == TipoFaceOff.Pro)
                                {
                                    Miniature.LoadMiniatureVuote(this.Libro.Pagine.Count, this.brdCanvas.Child as FrameworkElement, new string[] { "1.Copertina", "1.FaceOffPro", (this.Libro.Pagine.Count - 2).ToString() + substrMin }, sz, SurfaceSize);
                                }
                                else
                                {
                                    Miniature.LoadMiniatureVuote(this.Libro.Pagine.Count, this.brdCanvas.Child as FrameworkElement, new string[] { "1.Copertina", "1.FaceOffFront", (this.Libro.Pagine.Count - 2).ToString() + substrMin }, sz, SurfaceSize);
                                }
                            }
                            else
                            {
                                Miniature.LoadMiniatureVuote(this.Libro.Pagine.Count, this.brdCanvas.Child as FrameworkElement, new string[] { "1.Copertina", (this.Libro.Pagine.Count - 1).ToString() + substrMin }, sz, SurfaceSize);
                            }
                        }
                        else
                        {
                            // Without a cover there is no cover label: the face-off page, if any,
                            // comes first and the rest count as normal pages, or all pages are
                            // normal when there is no face-off.
                            if (this.Libro.Property.HasFaceOffPers != TipoFaceOff.No && this.Libro.Property.HasFaceOffPers != TipoFaceOff.Gadget)
                            {
                                if (this.Libro.Property.HasFaceOffPers == TipoFaceOff.Griffe)
                                {
                                    Miniature.LoadMiniatureVuote(this.Libro.Pagine.Count, this.brdCanvas.Child as FrameworkElement, new string[] { "1.FaceOffGriffe", (this.Libro.Pagine.Count - 1).ToString() + substrMin }, sz, SurfaceSize);
                                }
                                else if (this.Libro.Property.HasFaceOffPers == TipoFaceOff.Pro)
                                {
                                    Miniature.LoadMiniatureVuote(this.Libro.Pagine.Count, this.brdCanvas.Child as FrameworkElement, new string[] { "1.FaceOffPro", (this.Libro.Pagine.Count - 1).ToString() + substrMin }, sz, SurfaceSize);
                                }
                                else
                                {
                                    Miniature.LoadMiniatureVuote(this.Libro.Pagine.Count, this.brdCanvas.Child as FrameworkElement, new string[] { "1.FaceOffFront", (this.Libro.Pagine.Count - 1).ToString() + substrMin }, sz, SurfaceSize);
                                }
                            }
                            else
                            {
                                Miniature.LoadMiniatureVuote(this.Libro.Pagine.Count, this.brdCanvas.Child as FrameworkElement, new string[] { this.Libro.Pagine.Count.ToString() + substrMin }, sz, SurfaceSize);
                            }
                        }
                    }
                    else
                    {
                        // When the book has no property set, the layout defaults to one cover plus
                        // the remaining pages.
                        Miniature.LoadMiniatureVuote(this.Libro.Pagine.Count, this.brdCanvas.Child as FrameworkElement, new string[] { "1.Copertina", (this.Libro.Pagine.Count - 1).ToString()+ substrMin }, sz, SurfaceSize);
                    }
                }
                else
                {
                    // A cached miniature file is loaded directly, passing the book's locked state.
                    this.Miniature.LoadFromFile(Path.Combine(MiniatureFolder, "_min.xps"), Libro.IsLibroBloccoto, "");
                }

                if (OrdineLibro.Info.LIDGraficaTop != null && OrdineLibro.Info.LIDGraficaTop.Count > 0) {
                    // Re-shows the web background button, hidden at the start of this method, when
                    // the order lists at least one top graphic.
                    this.m_FBSfondi.Visibility = Visibility.Visible;
                }

                // gestione fronti retro wizard
                if (this.Libro.Property != null && this.Libro.Property.TipoCopertina.ToString().ToLower() != "no") {
                    this.txtPageD.Text = "Copertina";
                }

                this.txtTitolo.Text = Libro.Nome;
            } finally {
                AggiornaDatiAccessori();

                PageIndex = 0;
            }
        }

        private void FXAPPTool_openMagicTesto(object sender, EventArgs e) {
            this.OpenTestoMagico();
        }

        private void FXAPPTool_openActionFoto(object sender, EventArgs e) {
            this.OpenActionFoto();
        }

        private void FXAPPTool_openStileCopertina(object sender, EventArgs e) {
            this.OpenWizardGraficheDesign(false);
        }

        #region Testo Magico
        /// <summary>
        /// Aggiunta testo magico
        /// </summary>
        /// <param name="he"></param>
        private void OpenTestoMagico(ZentazoElement he = null)
        {
            wtext fn = new wtext(he != null ? he.KeyFile : "");
            fn.Owner = this;
            fn.ShowDialog();
            // Photo selection is cleared after the dialog closes, whether or not a result was
            // produced.
            foreach (var item in ((FotosVM)Fotos.DataContext).Fotos)
            {
                item.Selected = false;
            }

            if (fn.CVSResult == null)
            {
                bGenera.Visibility = Visibility.Collapsed;
                return;
            }

            // The wait cursor is set only after the cancel check, and it is reset to the default
            // at the end of the method.
            Mouse.OverrideCursor = Cursors.Wait;
            // The result is hosted in a new Canvas of the same size so the draw manager can render
            // it.
            var cvs = new Canvas();
            cvs.Width = CommonData.Utility.DimSafe(fn.CVSResult.Width);
            cvs.Height = CommonData.Utility.DimSafe(fn.CVSResult.Height);
            cvs.Children.Add(fn.CVSResult);

            double dpix = DPIBase;
            Size p = CommonData.Utility.SizeSafe(fn.CVSResult.Width, fn.CVSResult.Height);
            var DirectoryBase = Path.Combine(OrdineLibro.DirectoryBase, "MFFile");
            if (!Directory.Exists(DirectoryBase))
            {
                Directory.CreateDirectory(DirectoryBase);
            }

            // New file key is the PNG count plus one followed by the current tick count; with 3
            // PNGs already present it starts with "4" and then the tick digits, and the same key
            // names the .tmb and .png files.
            string kk = (Directory.GetFiles(DirectoryBase, "*.png").Length + 1).ToString() + DateTime.Now.Ticks.ToString();
            string showPPath = Path.Combine(DirectoryBase, kk + ".tmb");
            string fullPath = Path.Combine(DirectoryBase, kk + ".png");

            // lavora ELU
            string[] msl = new string[0];
            if (he != null)
            {
                // When editing, the element key has the form "TM~key~id" (see below); the middle
                // part, stripped of ".png", replaces the new key so the existing files are
                // overwritten instead of new ones created.
                msl = he.KeyFile.Split('~');
                fullPath = fullPath.Replace(kk, msl[1].Replace(".png", ""));
                showPPath = showPPath.Replace(kk, msl[1].Replace(".png", ""));
            }

            // The thumbnail is rendered into an 800x600 target, while the full image uses the
            // canvas size for both source and target sizes.
            RenteTor.DrawManager.CanvasToImageFile(showPPath, cvs, p, CommonData.Utility.SizeSafe(800, 600), 0, RenteTor.DrawManager.PageArea.AreaGenerale, (int)dpix, true, false);
            bool jpg = true;
            RenteTor.DrawManager.CanvasToImageFile(fullPath, cvs, p, p, 0, RenteTor.DrawManager.PageArea.AreaGenerale, (int)dpix, true, jpg);

            if (he == null)
            {
                // The new photo's index is the current photo count plus one.
                int Index = ((FotosVM)tabFoto.DataContext).Fotos.Count;
                Index++;
                var tfoto = new PhotoBrowser()
                {
                    IsMultiFoto = true,
                    Loading = false,
                    DimThumb = 80,
                    FullPath = fullPath,
                    ShowPath = showPPath,
                    KeyFile = "TM" + '~' + kk + '~' + fn.TestoMagicID
                };
                tfoto.IndexPhoto = Index;
                var dd = new FileInfo(tfoto.FullPath).CreationTime.ToString("dddd dd/MM/yyyy HH:mm:ss");
                tfoto.Data = dd;
                tfoto.PxWidth = CommonData.Utility.DimSafe(fn.CVSResult.Width);
                tfoto.PxHeight = CommonData.Utility.DimSafe(fn.CVSResult.Height);
                tfoto.IsMultiFoto = true;
                tfoto.LoadFoto(false, true, false);
                ((FotosVM)tabFoto.DataContext).Fotos.Add(tfoto);
                ((System.Windows.Data.ListCollectionView)Fotos.ItemsSource).Refresh();

                // The new element is placed at (30, 30) with the rendered pixel size, then
                // deselected and reselected so it goes through a selection change and ends up
                // selected.
                var he2 = PManager.AggiungiMultiFoto(tfoto.FullPath, tfoto.ShowPath, new System.Windows.Point(30, 30), CommonData.Utility.SizeSafe(tfoto.PxWidth,tfoto.PxHeight), tfoto.KeyFile);

                he2.OrdinaAvantiTutto();
                bGenera.Visibility = Visibility.Collapsed;
                he2.IsSelected = false;
                he2.IsSelected = true;
            }
            else
            {
                // Looks up the photo entry by the element's old key; if none matches, nothing is
                // updated apart from the files already rendered above.
                var ph = ((FotosVM)tabFoto.DataContext).Fotos.Where(x => x.KeyFile == he.KeyFile).FirstOrDefault();
                if (ph != null)
                {
                    var dd = (new FileInfo(ph.FullPath)).CreationTime.ToString("dddd dd/MM/yyyy HH:mm:ss");
                    ph.Data = dd;
                    // The new key keeps the marker and file key from the old one and changes only
                    // the magic text ID.
                    ph.KeyFile = msl[0] + '~' + msl[1] + '~' + fn.TestoMagicID;
                    foreach (var item in Libro.Pagine)
                    {
                        item.XAML.Replace(he.KeyFile, ph.KeyFile);
                    }

                    ph.LoadFoto(false, true, false);
                    // The element takes the new key and redraws and re-renders its image from the
                    // rewritten files, and is marked modified.
                    he.KeyFile = ph.KeyFile;
                    he.DrawShowImage();
                    he.Modified = true;
                    he.RenderImage();
                    bGenera.Visibility = Visibility.Collapsed;
                    he.IsSelected = false;
                    he.IsSelected = true;
                    // Only the element on the current page is redrawn, so the message tells the
                    // user to open the other pages that use this text to see the change.
                    MessageBox.Show("Attenzione se hai inserito questo testo in altre pagine per vedere la modifica dovrai andare nella pagina dove è inserito");
                }
            }

            Mouse.OverrideCursor = null;
        }
        #endregion
    }
}
