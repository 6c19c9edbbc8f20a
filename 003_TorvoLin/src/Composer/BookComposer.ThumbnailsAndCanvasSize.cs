/*
 * Handles the book composer window's page thumbnails and the sizing of its editing canvas. When
 * the thumbnail strip reports it has loaded and holds none, each book page is rendered onto a
 * canvas at its physical size to rebuild the thumbnails, with placeholder thumbnails as the
 * fallback if rendering throws; the gallery is then synced and shown and the first preview
 * selected. A per-page progress callback drives the progress bar and gives calendar books their
 * month labels. setDimensionBook sizes the canvas grid, rulers and decoration strips from a
 * reference page's size in centimetres, converted to pixels as cm * DPIBase / 2.54. The remaining
 * handlers resize the effects tool panel, show the cover mask, enable Paste from the clipboard,
 * and build the lazily created element manager bound to the canvas inside brdCanvas.
 */
#region Librerie
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.IO;

using CommonData;
using FileTransfer.Upload;
using CalroBex.LibriElement;
using MiniatureLibrary;
using FileTransfer;
using TorvoLin.Manager;
using ShaderEffectLibrary;
using CalroBex.StoreElement;
using FileTransfer.Download;
using System.Windows.Resources;
using System.Windows.Xps.Serialization;
using CalroBex;
using System.Windows.Shapes;
using System.Xml.Serialization;
using System.Xml.XPath;
using ImageUtility;
using GarbeRel;

#endregion

using Utility = CommonData.Utility;

namespace TorvoLin.Composer
{
    /// <summary>
    /// Interaction logic for BookComposer.xaml
    /// </summary>
    public partial class BookComposer : Window, IDisposable
    {
        /// <summary>
        /// Only a string sender equal to "open" expands the panel; any other sender, including a
        /// non-string one, takes the closing branch. Expanding shrinks row 0 to 50 px and hands the
        /// freed height to row 3 and the tool: with row 0 at 300 and row 3 at 200, row 0 becomes 50
        /// and row 3 and the tool become 450. Closing gives rows 0 and 3 back 0.45 star each and
        /// sets the tool to 44% of the grid's current height.
        /// </summary>
        private void FXAPPTool_OpenFxClick(object sender, EventArgs e)
        {
            string type = "";
            if (sender is string)
                type = sender.ToString();

            if (type == "open") //apro
            {
                Grid g = (Grid)FXAPPTool.Parent;
                // Row 0's height is read before it is set to 50, so the difference still reflects
                // the old layout.
                double old = g.RowDefinitions[0].ActualHeight;
                g.RowDefinitions[0].Height = new GridLength(50);
                FXAPPTool.Height = g.RowDefinitions[3].ActualHeight + (old - 50);
                g.RowDefinitions[3].Height = new GridLength(g.RowDefinitions[3].ActualHeight + (old - 50));
                imgRitorna.Visibility = Visibility.Visible;
            }
            else  //Chiudo
            {
                imgRitorna.Visibility = Visibility.Collapsed;
                Grid g = (Grid)FXAPPTool.Parent;
                g.RowDefinitions[0].Height = new GridLength(0.45, GridUnitType.Star);
                FXAPPTool.Height = g.ActualHeight * 44 / 100;
                g.RowDefinitions[3].Height = new GridLength(0.45, GridUnitType.Star);
            }
        }

        private void accessoridet_SubDettOrdineConfirm(object sender, EventArgs e)
        {
            // Nothing happens unless the selected sub-detail for the current format has a mask
            // image with a file name; no earlier state is undone otherwise.
            var item = GetSubDettSelected(this.FormatoCorrente);

            if (item != null && item.ImgMaskOn != null && !string.IsNullOrEmpty(item.ImgMaskOn.NomeFile))
            {
                maskCopertina.Stretch = System.Windows.Media.Stretch.Fill;

                PhotoLoader.Loader.SetSource(maskCopertina, item.ImgMaskOn);

                maskCopertina.Visibility = System.Windows.Visibility.Visible;
                if (item.ImgOpacityMask != null)
                {
                    PhotoLoader.Loader.SetSource(new Image(), item.ImgOpacityMask);
                }

                // With the mask shown, the crop-mark border, the second uncertainty rectangle and
                // the four side messages are hidden, and the first rectangle is shown with no
                // margin.
                this.brdCrocini.Visibility = System.Windows.Visibility.Collapsed;
                this.rsctIncertezza.Margin = new Thickness(0);
                this.rsctIncertezza.Visibility = System.Windows.Visibility.Visible;
                this.rsctIncertezzap.Visibility = System.Windows.Visibility.Collapsed;
                this.viewMessageBottom.Visibility = System.Windows.Visibility.Collapsed;
                this.viewMessageTop.Visibility = System.Windows.Visibility.Collapsed;
                this.viewMessageLeft.Visibility = System.Windows.Visibility.Collapsed;
                this.viewMessageRight.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        void bc_downloader_DownloadComplete(object sender, DownloadFileCompleteEventArgs e)
        {
            // The handler detaches itself first, so each subscription produces one run.
            PhotoLoader.Loader.downloader.DownloadComplete -= new EventHandler<DownloadFileCompleteEventArgs>(bc_downloader_DownloadComplete);
            maskCopertina.Stretch = System.Windows.Media.Stretch.Fill;
            // Layout is invalidated so the mask is measured and arranged again at Fill stretch.
            maskCopertina.InvalidateMeasure();
            maskCopertina.InvalidateArrange();
            maskCopertina.Visibility = System.Windows.Visibility.Visible;
        }

        void FXAPPTool_MenuBarClick(object sender, TorvoLin.LaboratorioEffetti.EventArgsMB e)
        {
            // The effects bar button is hidden on every click; only Chiusura shows it again, so an
            // unmatched MBType leaves it hidden.
            btnBarraEffetti.Visibility = System.Windows.Visibility.Collapsed;
            switch (e.MBType)
            {
                case TorvoLin.LaboratorioEffetti.MBType.Chiusura:
                    btnBarraEffetti.Visibility = System.Windows.Visibility.Visible;
                    FXAPPTool.Visibility = System.Windows.Visibility.Collapsed;
                    // The three cases resize the tool to 0 when closing, 20 when hiding and 210
                    // when showing it.
                    ResizeFxAppTool(0);
                    break;
                case TorvoLin.LaboratorioEffetti.MBType.Nascondi:
                    ResizeFxAppTool(20);
                    break;
                case TorvoLin.LaboratorioEffetti.MBType.Mostra:
                    ResizeFxAppTool(210);
                    break;
                default:
                    break;
            }
        }

        #region Private
        /// <summary>
        /// Every read forces ActualTipoComposizione to Utente while stcSmartComposer is collapsed,
        /// even when the manager already exists. The manager is built on first read with the
        /// composition type current at that moment, so later type changes reach it only if a new
        /// one is assigned through the setter. brdCanvas.Child must be a Canvas or the cast throws.
        /// </summary>
        private GarbeRel.ElementManager PManager
        {
            get
            {
                if (this.stcSmartComposer.Visibility == System.Windows.Visibility.Collapsed)
                    ActualTipoComposizione = GarbeRel.TipiComposizione.Utente;

                if (pManager == null)
                    pManager = new GarbeRel.ElementManager(ActualTipoComposizione) { CVSParent = (Canvas)this.brdCanvas.Child };
                return pManager;
            }
            set
            {
                pManager = value;
            }
        }

        private void Miniature_PageProgress(ProgressPageEventArgs e)
        {
            
            txtProgress.Text = "Sto aprendo il tuo progetto";
            // The first call, with the overlay not yet visible, shows the bar at 0 and blocks
            // input to the window.
            if (!grdProgress.IsVisible)
            {
                pbProgress.Padre = this.grdProgress;
                this.IsHitTestVisible = false;
                pbProgress.Visualizza(Visibility.Visible);
                pbProgress.Value = 0;
            }
            else if (pbProgress.Value >= pbProgress.Maximum)
            {
                this.IsHitTestVisible = true;
                pbProgress.Visualizza(System.Windows.Visibility.Collapsed);
            }

            pbProgress.Maximum = e.TotPage;
            if (pbProgress.Maximum == 0) // mai 0, exception
                pbProgress.Maximum = 1;

            // e.Index is zero-based, so the value counts finished pages: index 4 of 10 gives 5 of
            // 10.
            pbProgress.Value = e.Index + 1;

            Miniatura mini = this.Miniature.GetMiniatura(e.Index);

            // An empty list means a non-calendar book gets no month labels unless
            // DescrizioneMeseCalendario supplies them.
            string[] mesiCalendario = new string[0];

            if (Libro.IsCalendario)
            {
                mesiCalendario = new string[] { "GENNAIO", "FEBBRAIO", "MARZO", "APRILE", "MAGGIO", "GIUGNO", "LUGLIO", "AGOSTO", "SETTEMBRE", "OTTOBRE", "NOVEMBRE", "DICEMBRE" };

                // The labels depend on the page count: 13 adds the cover, 14 the cover and back
                // cover, 1, 2, 3, 4 and 6 split the year into equal spans (4 pages give three
                // months each), and 25 is a cover plus back and front for each month. Any other
                // count keeps the plain twelve-month list.
                if (Libro.Pagine.Count == 13)
                    mesiCalendario = new string[] { "COPERTINA", "GENNAIO", "FEBBRAIO", "MARZO", "APRILE", "MAGGIO", "GIUGNO", "LUGLIO", "AGOSTO", "SETTEMBRE", "OTTOBRE", "NOVEMBRE", "DICEMBRE" };

                else if (Libro.Pagine.Count == 14)
                    mesiCalendario = new string[] { "COPERTINA", "RETRO-COP", "GENNAIO", "FEBBRAIO", "MARZO", "APRILE", "MAGGIO", "GIUGNO", "LUGLIO", "AGOSTO", "SETTEMBRE", "OTTOBRE", "NOVEMBRE", "DICEMBRE" };

                else if (Libro.Pagine.Count == 1)
                    mesiCalendario = new string[] {"GEN-DIC"};

                else if (Libro.Pagine.Count == 2)
                    mesiCalendario = new string[] { "GEN-GIU", "LUG-DIC"};

                else if (Libro.Pagine.Count == 3)
                    mesiCalendario = new string[] { "GEN-APR", "MAG-AGO", "SET-DIC"};

                else if (Libro.Pagine.Count == 4)
                    mesiCalendario = new string[] { "GEN-MAR", "APR-GIU", "LUG-SET", "OTT-DIC"};

                else if (Libro.Pagine.Count == 6)
                    mesiCalendario = new string[] { "GEN-FEB", "MAR-APR", "MAG-GIU", "LUG-AGO", "SET-OTT", "NOV-DIC"};
                else if (Libro.Pagine.Count == 25)
                    mesiCalendario = new string[] {"COPERTINA", "GEN-RETRO", "GEN-FRONTE", "FEB-RETRO", "FEB-FRONTE", "MAR-RETRO", "MAR-FRONTE", "APR-RETRO", "APR-FRONTE", "MAG-RETRO", "MAG-FRONTE", "GIU-RETRO", "GIU-FRONTE", "LUG-RETRO", "LUG-FRONTE", "AGO-RETRO", "AGO-FRONTE", "SET-RETRO", "SET-FRONTE", "OTT-RETRO", "OTT-FRONTE", "NOV-RETRO", "NOV-FRONTE", "DIC-RETRO", "DIC-FRONTE" };
            }

            if (!string.IsNullOrEmpty(Libro.DescrizioneMeseCalendario)) //Override dei mesi calendario
            {
                // The override applies to any book, calendar or not: "A;B;C" yields three labels.
                mesiCalendario = Libro.DescrizioneMeseCalendario.Split(';');
            }

            if (mesiCalendario.Length > 0)
            {
                // A thumbnail that already has a label keeps it.
                if (mini.MeseCalendario == "")
                {
                    mini.MeseCalendario = mesiCalendario[e.Index];
                }

                // Labels go to pages by position on every call; labels past the page count are
                // dropped, and pages past the label count keep their DesMese.
                for (int i = 0; i < mesiCalendario.Length; i++)
                {
                    if (Libro.Pagine.Count > i)
                    {
                        Libro.Pagine[i].DesMese = mesiCalendario[i];
                    }
                }
            }
        }

        /// <summary>
        /// Runs on a timer thread. The clipboard and the menu item may only be used on the UI
        /// thread, so the work is posted through the Dispatcher. Paste is enabled when the clipboard
        /// holds text, an image or XAML.
        /// </summary>
        private void CheckRealTime_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Clipboard checks stop at the first format found, since each later query runs only
            // while ActivePaste is still false.
            this.Dispatcher.BeginInvoke(new Action(delegate ()
            {
                bool ActivePaste = Clipboard.ContainsText();

                if (!ActivePaste)
                    ActivePaste = Clipboard.ContainsImage();

                if (!ActivePaste)
                    ActivePaste = Clipboard.ContainsData(DataFormats.Xaml);

                this.m_paste.IsEnabled = ActivePaste;
            }));
        }
        #endregion

        private void Miniature_Caricato(object sender, EventArgs e)
        {
            // Thumbnails are rebuilt only when the loaded strip is empty; erroreminiature records
            // that this happened.
            if (Miniature.Count <= 0)
            {
                erroreminiature = true;
                int ZOrder = Panel.GetZIndex(this.grdProgress);
                try
                {
                    txtProgress.Text = "Sto ricreando le miniature";
                    // The overlay is raised to Z 1000 so it covers the window during the rebuild;
                    // its previous Z-order is restored in both the catch and the finally.
                    Panel.SetZIndex(this.grdProgress, 1000);
                    pbProgress.Padre = this.grdProgress;
                    this.IsHitTestVisible = false;
                    pbProgress.Visualizza(Visibility.Visible);
                    pbProgress.Value = 0;
                    pbProgress.Maximum = Libro.Pagine.Count;

                    SyncManager Sincronizzatore = new SyncManager();
                    foreach (var page in Libro.Pagine)
                    {
                        // Each page is loaded at 96 dpi into a detached canvas, then measured and
                        // arranged at its physical size, since a canvas outside the visual tree
                        // gets no layout of its own. A 21 cm wide page with DPIBase 96 becomes 21
                        // * 96 / 2.54 ≈ 793.7 px.
                        Canvas pagina = TorvoLin.LibriElement.PageBaseManager.LoadPage(page, 96, Sincronizzatore);
                        pagina.Measure(CommonData.Utility.SizeSafe(page.Modello.SuperficieCM.Width * DPIBase / 2.54, page.Modello.SuperficieCM.Height * DPIBase / 2.54));
                        pagina.Arrange(new Rect(0, 0, page.Modello.SuperficieCM.Width * DPIBase / 2.54, page.Modello.SuperficieCM.Height * DPIBase / 2.54));

                        // Covers get Cop and FaceOff pages get FaceOff. Other pages start as Pag,
                        // and the later checks override it in order (Verso, Retro, then
                        // Calendario), so a calendar page is always Calendario.
                        Miniatura.ITipoMiniatura tipoMini = Miniatura.ITipoMiniatura.FaceOff;

                        if (page is Copertina)
                            tipoMini = Miniatura.ITipoMiniatura.Cop;
                        else if (page is FaceOff)
                            tipoMini = Miniatura.ITipoMiniatura.FaceOff;
                        else
                        {
                            tipoMini = Miniatura.ITipoMiniatura.Pag;  //Pagina Interna Normale
                            if (App.ActiveOrdine.Info.DivisorePagine == IDivisorePagine.NoDivisore || OrdineLibro.Info.DivisorePagine == IDivisorePagine.NoNoNo)
                                tipoMini = Miniatura.ITipoMiniatura.Verso;

                            if (App.ActiveOrdine.Info.DivisorePagine == IDivisorePagine.DivisorePagina)
                                tipoMini = Miniatura.ITipoMiniatura.Retro;

                            if (Libro.IsCalendario)
                                tipoMini = Miniatura.ITipoMiniatura.Calendario;  //Pagina Calendario
                        }

                        // The two ShowCanvasStampa calls bracket SetMiniatura, first with
                        // Collapsed and then with Visible, sharing one Ele2Hide list passed by
                        // ref.
                        List<FrameworkElement> Ele2Hide = new List<FrameworkElement>();
                        this.PManager.ShowCanvasStampa(pagina, Visibility.Collapsed, ref Ele2Hide);
                        // The thumbnail gets the page index, its pixel size, month label, draw
                        // mode and overlay list. The mask is in the list only while visible, with
                        // a null entry otherwise, and the monochrome effect applies only to
                        // black-and-white books.
                        Miniature.SetMiniatura(Libro.Pagine.IndexOf(page), pagina, tipoMini, Utility.SizeSafe(page.Modello.SuperficieCM.Width * DPIBase / 2.54, page.Modello.SuperficieCM.Height * DPIBase / 2.54), page.DesMese, this.GetModeDrawPage(Libro.Pagine.IndexOf(page)), new List<FrameworkElement>() { (FrameworkElement)brdCrocini.Parent, (maskCopertina.IsVisible ? maskCopertina : null), rsctIncertezza, rsctIncertezzap }, (Libro.Property.IsBlackWhite) ? (new Monocromatico()) : null);
                        this.PManager.ShowCanvasStampa(pagina, Visibility.Visible, ref Ele2Hide);
                        pbProgress.PerformStep();
                    }
                }
                catch (Exception ex)
                {
                    // If any page fails, the overlay is put back and placeholder thumbnails
                    // replace the rebuilt ones; the finally block repeats the restore.
                    Panel.SetZIndex(this.grdProgress, ZOrder);
                    this.IsHitTestVisible = true;
                    pbProgress.Visualizza(System.Windows.Visibility.Collapsed);
                    CreaMiniatureVuote();
                }
                finally
                {
                    Panel.SetZIndex(this.grdProgress, ZOrder);
                    this.IsHitTestVisible = true;
                    pbProgress.Visualizza(System.Windows.Visibility.Collapsed);
                }
            }

            // Sync runs only when thumbnails exist, but the gallery is shown in every case.
            if (Miniature.Count > 0)
                SyncMiniature();
            
            
            this.Miniature.ShowGallery();

            // Front/back descriptions take precedence over inside/outside ones.
            if (showfronteretro)
            {
                this.Miniature.SetDescrizioneFronteRetro();
            }
            else if (showinternoesterno)
            {
                this.Miniature.SetDescrizioneInternoEsterno();
            }

            if (Libro.IsLibroBloccoto)
            {
                this.Miniature.SetSoloLettura();
            }

            // Clearing the override restores the normal cursor for the whole application.
            System.Windows.Input.Mouse.OverrideCursor = null;

            if (Miniature.Count > 0)
                imgCurrentPage.Source = Miniature.MiniaturaImage(0);

            // The flag is cleared before the save, so this save is attempted at most once, and
            // only for orders whose state id is 1; the order is also hidden from the list.
            if (eseguisalvataggiofiaba && App.ActiveOrdine.Info.IdStatoOrder == 1)
            {
                OrdineLibro.VisibileInLista = false;
                eseguisalvataggiofiaba = false;
                try
                {
                    EseguiSalvataggioDati(false);
                }
                catch
                { }
            }
            // The photo panel is opened only after the gallery and first preview are ready.
            OpenPannelloFoto();
        }

        private void CreaMiniatureVuote()
        {
            // Placeholder labels are a leading "1." entry for each special page followed by the
            // count of remaining pages with TipoM appended. A 25-page book with cover and no
            // FaceOff gives { "1.Copertina", "24" + TipoM }; adding a FaceOff gives a second "1."
            // entry and "23" + TipoM.
            string TipoM = GetTipoMiniatura();

            Size BoardDim = CommonData.Utility.SizeSafe(brdCanvas.ActualWidth, brdCanvas.ActualHeight);
            // The maximum page size comes from the last page, so the book needs at least one page.
            Size MaxPageDim = CommonData.Utility.SizeSafe(Libro.Pagine[Libro.Pagine.Count - 1].Modello.SuperficieCM.Width * DPIBase / 2.54, Libro.Pagine[Libro.Pagine.Count - 1].Modello.SuperficieCM.Height * DPIBase / 2.54);

            // A null Property is treated like a book with a cover and no FaceOff.
            if (Libro.Property != null)
            {
                // The cover type is compared to "no" case-insensitively through its string form.
                if (Libro.Property.TipoCopertina.ToString().ToLower() != "no")
                {
                    // Any HasFaceOffPers value other than No, Nessuno, FaceOffGriffe and
                    // FaceOffPro falls through to the FaceOffFront label.
                    if (Libro.Property.HasFaceOffPers == TipoFaceOff.No || Libro.Property.HasFaceOffPers == TipoFaceOff.Nessuno)
                    {
                        Miniature.LoadMiniatureVuote(Libro.Pagine.Count, (Canvas)this.brdCanvas.Child, new string[] { "1.Copertina", (Libro.Pagine.Count - 1) + TipoM }, BoardDim, MaxPageDim);
                    }
                    else if (Libro.Property.HasFaceOffPers == TipoFaceOff.FaceOffGriffe)
                    {
                        Miniature.LoadMiniatureVuote(Libro.Pagine.Count, (Canvas)this.brdCanvas.Child, new string[] { "1.Copertina", "1.FaceOffGriffe", (Libro.Pagine.Count - 2) + TipoM }, BoardDim, MaxPageDim);
                    }
                    else if (Libro.Property.HasFaceOffPers == TipoFaceOff.FaceOffPro)
                    {
                        Miniature.LoadMiniatureVuote(Libro.Pagine.Count, (Canvas)this.brdCanvas.Child, new string[] { "1.Copertina", "1.FaceOffPro", (Libro.Pagine.Count - 2) + TipoM }, BoardDim, MaxPageDim);
                    }
                    else
                    {
                        Miniature.LoadMiniatureVuote(Libro.Pagine.Count, (Canvas)this.brdCanvas.Child, new string[] { "1.Copertina", "1.FaceOffFront", (Libro.Pagine.Count - 2) + TipoM }, BoardDim, MaxPageDim);
                    }
                }
                else
                {
                    if (Libro.Property.HasFaceOffPers == TipoFaceOff.No || Libro.Property.HasFaceOffPers == TipoFaceOff.Nessuno)
                    {
                        Miniature.LoadMiniatureVuote(Libro.Pagine.Count, (Canvas)this.brdCanvas.Child, new string[] { Libro.Pagine.Count + TipoM }, BoardDim, MaxPageDim);
                    }
                    else if (Libro.Property.HasFaceOffPers == TipoFaceOff.FaceOffGriffe)
                    {
                        Miniature.LoadMiniatureVuote(Libro.Pagine.Count, (Canvas)this.brdCanvas.Child, new string[] { "1.FaceOffGriffe", (Libro.Pagine.Count - 1) + TipoM }, BoardDim, MaxPageDim);
                    }
                    else if (Libro.Property.HasFaceOffPers == TipoFaceOff.FaceOffPro)
                    {
                        Miniature.LoadMiniatureVuote(Libro.Pagine.Count, (Canvas)this.brdCanvas.Child, new string[] { "1.FaceOffPro", (Libro.Pagine.Count - 1) + TipoM }, BoardDim, MaxPageDim);
                    }
                    else
                    {
                        Miniature.LoadMiniatureVuote(Libro.Pagine.Count, (Canvas)this.brdCanvas.Child, new string[] { "1.FaceOffFront", (Libro.Pagine.Count - 1) + TipoM }, BoardDim, MaxPageDim);
                    }
                }
            }
            else
            {
                Miniature.LoadMiniatureVuote(Libro.Pagine.Count, (Canvas)this.brdCanvas.Child, new string[] { "1.Copertina", (Libro.Pagine.Count - 1) + TipoM }, BoardDim, MaxPageDim);
            }

        }
        #region Managers

        void RulerMouseMove(Point p)
        {
        }
        #endregion

        private void brdCanvas_PreviewMouseMove(object sender, MouseEventArgs e)
        {
        }

        private void setDimensionBook(int Index)
        {
            // The method returns early when the current PageIndex is past Index, when Index is
            // negative, or, in a multi-page book, when Index is beyond the last page.
            if (PageIndex > Index)
                return;

            if (Index < 0)
                return;

            if (Libro.Pagine.Count > 1 && Index > Libro.Pagine.Count - 1)
                return;

            // The reference page is 0 for the cover and 1 for every interior page, so all interior
            // pages share the second page's size; a one-page book always uses page 0.
            if (Index != 0)
                Index = 1; //Cerco la prima per prendere le dimensioni default, con monopagina prendo la prima

            if (Libro.Pagine.Count == 1)  //Monopagina
                Index = 0;

            // A FaceOff reference moves on to the next page: Index 7, with page 1 a FaceOff, ends
            // on page 2.
            if (Libro.Pagine[Index] is FaceOff)
            {
                Index = Index + 1;
            }

            // Both ruler containers are shown again and the decoration rows reset to 20 px with no
            // images, so a previous page's decorations do not carry over.
            if (((FrameworkElement)this.hruler.Parent).Visibility == System.Windows.Visibility.Collapsed)
                ((FrameworkElement)this.hruler.Parent).Visibility = System.Windows.Visibility.Visible;

            if (((FrameworkElement)this.hrulers.Parent).Visibility == System.Windows.Visibility.Collapsed)
                ((FrameworkElement)this.hrulers.Parent).Visibility = System.Windows.Visibility.Visible;

            brdDecorationsUp.Visibility = System.Windows.Visibility.Collapsed;
            brdDecorationsDown.Visibility = System.Windows.Visibility.Collapsed;
            grdCanvasRows0.Height = new GridLength(Math.Max(20, 0));
            grdCanvasRows2.Height = new GridLength(Math.Max(20, 0));
            brdDecorationsDownImage.Source = null;
            brdDecorationsUpImage.Source = null;

            btnPersTitolo.Visibility = System.Windows.Visibility.Collapsed;
            // The title button appears only when the reference page is a cover and TextTitle is
            // set.
            if (Libro.Pagine[Index] is Copertina && TextTitle != null)
            {
                btnPersTitolo.Visibility = System.Windows.Visibility.Visible;
            }

            if (Decorazioni != null && this.PageIndex >= 0)
            {
                // The downloader is created once and reused for every later page.
                if (this.DecorazioniDownLoader == null)
                    DecorazioniDownLoader = new FileTransfer.Download.Downloader(false);

                // For each decoration of the current page the strip row becomes at least 20 px
                // (Math.Max with its height), the matching ruler is hidden and the strip is shown.
                List<Decoration> L = Decorazioni.GetDecorationByIdPagina(this.PageIndex);
                foreach (var item in L)
                {
                    PositionsDecors p = item.Position;

                    switch (p)
                    {
                        case PositionsDecors.Sopra: //Sopra
                            grdCanvasRows0.Height = new GridLength(Math.Max(20, item.Height));
                            brdDecorationsUp.Height = grdCanvasRows0.Height.Value;
                            ((FrameworkElement)this.hruler.Parent).Visibility = Visibility.Collapsed;
                            brdDecorationsUp.Visibility = Visibility.Visible;
                            // IsVisible also depends on the element's ancestors, so no image is
                            // loaded while the strip cannot be displayed.
                            if (brdDecorationsUp.IsVisible)
                            {
                                // Only the top strip records its page index in IDDecorazioni.
                                IDDecorazioni = PageIndex;
                                // The top strip shows the previous page: its own decoration image
                                // when that page is locked, taken from the local original folder
                                // if the file exists or downloaded otherwise, and the previous
                                // page's thumbnail when it is not locked.
                                if (Libro.Pagine[PageIndex - 1].PageStato == IStatoPage.Locked)  //Pagina bloccata ho la miniatura
                                {
                                    if (item.ImgDecorazione != null)
                                    {
                                        var Directory1 = CommonData.FileTypeInfo.GetDirectory(item.ImgDecorazione.TipoFile, TipoFileDownload.Original);
                                        string FullFilename1 = System.IO.Path.Combine(Directory1, item.ImgDecorazione.NomeFile);

                                        if (File.Exists(FullFilename1))
                                        {
                                            brdDecorationsUpImage.Source = ImageUtility.ImageManipulation.ImageFromString(FullFilename1);
                                        }
                                        else
                                        {
                                            brdDecorationsUpImage.Source = ImageUtility.ImageManipulation.ImageFromString(DecorazioniDownLoader.DownloadFile(item.ImgDecorazione));
                                        }
                                    }
                                }
                                else //pagina libera o aperta, ritaglio miniatura
                                {
                                    brdDecorationsUpImage.Source = Miniature.GetMiniatura(PageIndex - 1).Image;
                                }
                            }
                            break;
                       
                        case PositionsDecors.Sotto: //Sotto
                            grdCanvasRows2.Height = new GridLength(Math.Max(20, item.Height));
                            brdDecorationsDown.Height = grdCanvasRows2.Height.Value;
                            brdDecorationsDown.Visibility = Visibility.Visible;
                            ((FrameworkElement)this.hrulers.Parent).Visibility = Visibility.Collapsed;
                            if (brdDecorationsDown.IsVisible)
                            {
                                // The bottom strip follows the same rules with the next page.
                                if (Libro.Pagine[PageIndex + 1].PageStato == IStatoPage.Locked)  //Pagina bloccata ho la miniatura
                                {
                                    if (item.ImgDecorazione != null)
                                    {
                                        var Directory2 = CommonData.FileTypeInfo.GetDirectory(item.ImgDecorazione.TipoFile, TipoFileDownload.Original);
                                        string FullFilename2 = System.IO.Path.Combine(Directory2, item.ImgDecorazione.NomeFile);

                                        if (File.Exists(FullFilename2))
                                        {
                                            brdDecorationsDownImage.Source = ImageUtility.ImageManipulation.ImageFromString(FullFilename2);
                                        }
                                        else
                                        {
                                            brdDecorationsDownImage.Source = ImageUtility.ImageManipulation.ImageFromString(DecorazioniDownLoader.DownloadFile(item.ImgDecorazione));
                                        }
                                    }
                                }
                                else //pagina libera o aperta
                                {
                                    brdDecorationsDownImage.Source = Miniature.GetMiniatura(PageIndex + 1).Image;
                                }
                            }
                            
                            break;

                        default:
                            break;
                    }
                }
            }

            // Width is the page in pixels plus 40; height adds both decoration rows. A 20 × 20 cm
            // page at DPIBase 96 with no decorations gives 755.9 + 40 = 795.9 wide and 755.9 + 20
            // + 20 = 795.9 high.
            grdCanvas.Width = Utility.DimSafe((double)Libro.Pagine[Index].Modello.SuperficieCM.Width * DPIBase / 2.54 + 40);

            grdCanvas.Height = Utility.DimSafe((double)Libro.Pagine[Index].Modello.SuperficieCM.Height * DPIBase / 2.54
                               + grdCanvasRows0.Height.Value + grdCanvasRows2.Height.Value);

            // Rulers take the page size directly in centimetres, not pixels.
            this.hruler.Length = (double)Libro.Pagine[Index].Modello.SuperficieCM.Width;
            this.vruler.Length = (double)Libro.Pagine[Index].Modello.SuperficieCM.Height;

            this.hrulers.Length = (double)Libro.Pagine[Index].Modello.SuperficieCM.Width;
            this.vrulerd.Length = (double)Libro.Pagine[Index].Modello.SuperficieCM.Height;

            // Photo and page quality thresholds always come from the last page, whatever Index is.
            PManager.QualityFoto = Libro.Pagine[Libro.Pagine.Count - 1].Modello.RRisoluzione;
            PManager.QualityPage = Libro.Pagine[Libro.Pagine.Count - 1].Modello.QRisoluzione;
        }

        private void refreshZomFactor()
        {
            // Layout is forced in order on gScroll, its first child (which must be a Viewbox) and
            // the Viewbox's child, so the ActualWidth values read next are current.
            this.gScroll.InvalidateArrange();
            this.gScroll.InvalidateMeasure();
            this.gScroll.UpdateLayout();
            Viewbox v = (Viewbox)this.gScroll.Children[0];
            v.InvalidateArrange();
            v.InvalidateMeasure();
            v.UpdateLayout();
            FrameworkElement f = v.Child as FrameworkElement;
            f.InvalidateArrange();
            f.InvalidateMeasure();
            f.UpdateLayout();

            // The zoom is displayed width over natural width: 600 / 1200 = 0.5.
            double ZoomFactor = v.ActualWidth / (double)f.ActualWidth;
            this.PManager.ZoomFactor = ZoomFactor;
            // Stroke thickness is the inverse of the zoom, so the rectangles stay about one screen
            // pixel wide: 2 units at zoom 0.5 render as 1.
            rsctIncertezza.StrokeThickness = 1 / ZoomFactor;
            rsctIncertezzap.StrokeThickness = 1 / ZoomFactor;
        }

        /// <summary>
        /// Only FaceOff pages get a label; any other page, or a case no branch matches, returns an
        /// empty string. An empty canvas or IdFormato 0 yields a "to customise" text; otherwise
        /// fixed IDFaceOffPers values map to fixed labels, and the FaceOffGriffe check comes only
        /// after those IDs.
        /// </summary>
        private string CheckFaceOFF(CalroBex.LibriElement.PageBase item)
        {
            if (item is FaceOff)
            {
                if (item.XAML == XamlCanvasVuoto || (item as FaceOff).IdFormato == 0)
                {
                    if (App.ActiveOrdine.IDFaceOffPers == 0)
                    {
                        return "Faceoff da personalizzare";
                    }
                    else if (Libro.Property.HasFaceOffPers == TipoFaceOff.FaceOffGriffe)
                    {
                        return "Prima dedica da personalizzare";
                    }
                }
                else
                {
                    if (App.ActiveOrdine.IDFaceOffPers == 0 || App.ActiveOrdine.IDFaceOffPers == 8721)
                    {
                        return "Faceoff personalizzato";
                    }
                    else if (App.ActiveOrdine.IDFaceOffPers == 6031)
                    {
                        return "Faceoff Nero";
                    }
                    else if (App.ActiveOrdine.IDFaceOffPers == 6034)
                    {
                        return "Faceoff Avorio";
                    }
                    else if (Libro.Property.HasFaceOffPers == TipoFaceOff.FaceOffGriffe)
                    {
                        return "Prima dedica personalizzato";
                    }
                }
            }

            return "";
        }
    }
}
