/*
 * Draws the background and surrounding chrome of the book composer for one page index, and holds
 * the window constructor and many fields shared across the partial class. graficaPagina picks the
 * spine (dorso) and canvas brushes from window resources, based on whether the page is the cover,
 * the order's page-divider style and the first-page position. It then sizes the spine and toggles
 * the front/back, locked-graphics and retro overlays. RefreshPagina and TrasformaPaginaCopertina
 * finalize a page, load the target page's XAML through getXamlByIndex, resize the book and reapply
 * the grid brush, with finally blocks that reset the wait cursor and tab state. The constructor
 * builds the view models, binds them to controls and starts the 100 ms CheckRealTime timer.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.IO;
using ImageUtility;
using PhotoLoader;
using System.Threading;
using ShaderEffectLibrary;
using System.Printing;
using System.Windows.Xps.Packaging;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using TorvoLin.ViewModel;
using CommonData;
using FolderBrowser;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using CalroBex.LibriElement;
using TorvoLin.Manager;
using CalroBex;
using MiniatureLibrary;
using System.Windows.Xps;
using System.Security.Principal;
using Ionic.Zip;
using System.Windows.Media.Effects;
using System.Windows.Shell;
using System.Timers;
using Newtonsoft.Json;
using System.ServiceModel.Channels;
using IxtaVo;
using MultiFotoFXLibrary;
using TorvoLin.GraficheElement;
using System.Windows.Controls.Primitives;
using System.Drawing;
using BRTPudoSelect;
using FileTransfer;
using WPFFolderBrowser;

using Point = System.Windows.Point;
using UIElement = System.Windows.UIElement;
using Size = System.Windows.Size;
using BaseType = CalroBex.LibriElement.BaseType;
using Brush = System.Windows.Media.Brush;
using Brushes = System.Windows.Media.Brushes;
using Image = System.Windows.Controls.Image;
using Timer = System.Timers.Timer;
using TorvoLin.Server;
using System.Xaml;
using System.Windows.Markup;
using System.Windows.Interop;
using TorvoLin;
using PyInfoData;
using System.Collections.Concurrent;


using DFoto = System.Drawing.Image;
using Path = System.IO.Path;
using DColor = System.Drawing.Color;
using Utility = CommonData.Utility;

namespace TorvoLin.Composer
{
    /// <summary>
    /// Logica di interazione per BookComposer.xaml
    /// </summary>
    public partial class BookComposer : Window
    {
        /// <summary>
        /// Read once from Resolution.DPI when the window is constructed, so a later change to
        /// Resolution.DPI does not reach this field.
        /// </summary>
        private double DPIBase = Resolution.DPI;
        AutocomposizioneInfo autocomposizioneToken = new AutocomposizioneInfo();

        /// <summary>
        /// Sets up the page chrome for Index without touching the page content, which LoadPage
        /// handles. Its steps run in sequence and later assignments override earlier ones, so the
        /// final spine and canvas brush depend on which of the checks below matched last.
        /// </summary>
        private void graficaPagina(int Index)
        {
            object resourceValue = null;

            // An index past the end returns before anything is hidden, so the adjustment panels
            // keep their state. A negative index hides them first and only then returns.
            if (Index > Libro.Pagine.Count - 1)
            {
                return;
            }

            BRegolazioni.Visibility = System.Windows.Visibility.Hidden;
            brdRegolaEffect.Visibility = System.Windows.Visibility.Hidden;
            stackOriginal.Visibility = System.Windows.Visibility.Hidden;

            if (Index < 0)
            {
                return;
            }
            // Page 0 is drawn as a cover unless TipoCopertina equals "no" in any letter case.
            // FindResource throws when the key is missing, so the null-and-type checks below only
            // guard against a resource that is not a Brush.
            if (Index == 0 && Libro.Property.TipoCopertina.ToLower() != "no")
            {
                dorso.Visibility = Visibility.Visible;
                resourceValue = this.FindResource("CentroCopertina");
                if (resourceValue != null && resourceValue is Brush)
                {
                    dorso.Background = (Brush)resourceValue;
                }

                resourceValue = this.FindResource("SfondoCopertina");
                if (resourceValue != null && resourceValue is Brush)
                {
                    brdCanvas.Background = (Brush)resourceValue;
                }

                brdinfocopertina.Visibility = Visibility.Visible;
            }
            else
            {
                // Interior pages start from the CentroPagina/SfondoPagina brushes. Each divider
                // check below may replace them, and the later checks (first page on the left,
                // Formato 7499) can hide the spine whatever divider was chosen.
                brdinfocopertina.Visibility = Visibility.Hidden;
                dorso.Visibility = Visibility.Visible;
                resourceValue = this.FindResource("CentroPagina");
                if (resourceValue != null && resourceValue is Brush)
                {
                    dorso.Background = (Brush)resourceValue;
                }

                resourceValue = this.FindResource("SfondoPagina");
                if (resourceValue != null && resourceValue is Brush)
                {
                    brdCanvas.Background = (Brush)resourceValue;
                }

                // A plain line divider keeps the spine visible with its own brush and forces the
                // canvas to white.
                if (App.ActiveOrdine.Info.DivisorePagine == IDivisorePagine.Linea)
                {
                    resourceValue = this.FindResource("CentroPaginaLinea");
                    if (resourceValue != null && resourceValue is Brush)
                    {
                        dorso.Background = (Brush)resourceValue;
                    }

                    brdCanvas.Background = new SolidColorBrush(Colors.White);
                }

                if (App.ActiveOrdine.Info.DivisorePagine == IDivisorePagine.LineaOrizzontale)
                {
                    resourceValue = this.FindResource("CentroPaginaLineaOrizzontale");
                    if (resourceValue != null && resourceValue is Brush)
                    {
                        dorso.Background = (Brush)resourceValue;
                    }

                    brdCanvas.Background = new SolidColorBrush(Colors.White);
                }

                // NoLinea hides the spine entirely, and the canvas becomes plain white.
                if (App.ActiveOrdine.Info.DivisorePagine == IDivisorePagine.NoLinea)
                {
                    dorso.Visibility = Visibility.Hidden;
                    brdCanvas.Background = new SolidColorBrush(Colors.White);
                }


                // A book whose first page starts on the left hides the spine. Because this runs
                // before the Spirale and NastroColorato checks, those can still assign a spine
                // brush, but the spine stays hidden.
                if (Libro.PosPrimaPagina == PosPrimaPagina.InizioBassoSx || Libro.PosPrimaPagina == PosPrimaPagina.InizioAltoSx)
                {
                    dorso.Visibility = System.Windows.Visibility.Hidden;
                    brdCanvas.Background = new SolidColorBrush(Colors.White);
                }



                if (App.ActiveOrdine.Info.DivisorePagine == IDivisorePagine.Spirale)
                {
                    resourceValue = this.FindResource("CentroPaginaSpirale");
                    if (resourceValue != null && resourceValue is Brush)
                    {
                        dorso.Background = (Brush)resourceValue;
                    }
                }
                    // NastroColorato reuses the cover's CentroCopertina brush for the spine on
                    // interior pages.
                    if (App.ActiveOrdine.Info.DivisorePagine == IDivisorePagine.NastroColorato)
                {
                    resourceValue = this.FindResource("CentroCopertina");
                    if (resourceValue != null && resourceValue is Brush)
                    {
                        dorso.Background = (Brush)resourceValue;
                    }
                    brdCanvas.Background = new SolidColorBrush(Colors.White);
                }

                // A Formato of exactly 7499 hides the spine and whitens the canvas regardless of
                // the divider set above.
                if (Libro.Formato == 7499)
                {
                    dorso.Visibility = System.Windows.Visibility.Hidden;
                    brdCanvas.Background = new SolidColorBrush(Colors.White);
                }
            }
            // A background image clears the canvas brush to transparent, overriding every brush
            // chosen above. Only the zero-width-spine branch further down paints the image onto
            // the canvas itself.
            if (Libro.Property.BackgroundImage != null)
            {
                brdCanvas.Background = new SolidColorBrush(Colors.Transparent);
            }
            // These four overlays are hidden on every call and re-shown below only for the pages
            // that need them, so nothing carries over from the previously shown page.
            brdCartellinaEsterno.Visibility = System.Windows.Visibility.Hidden;
            brdCartellinaInterno.Visibility = System.Windows.Visibility.Hidden;
            brdFronte.Visibility = System.Windows.Visibility.Hidden;
            brdRetro.Visibility = System.Windows.Visibility.Hidden;

            // For every divider except the horizontal one the spine is a vertical strip whose
            // width comes from DorsoWidth. When DimSafe yields exactly 1, it is divided by the
            // zoom factor, so with ZoomFactor 2 the strip becomes 0.5 wide. With no PManager the
            // divisor is 1.
            if (App.ActiveOrdine.Info.DivisorePagine != IDivisorePagine.LineaOrizzontale)
            {
                // IsVisible, unlike Visibility, is also false when an ancestor is hidden, in which
                // case the spine keeps its previous size.
                if (dorso.IsVisible)
                {
                    dorso.Width = Utility.DimSafe(DorsoWidth(Index));
                    if (dorso.Width == 1)
                    {
                        dorso.Width = Utility.DimSafe(DorsoWidth(Index)) / (PManager != null ? PManager.ZoomFactor : 1);
                    }
                    dorso.Height = brdCanvas.Height;
                }
            }
            else
            {
                // With a horizontal divider the spine runs across the full canvas width, and its
                // thickness is the DorsoWidth value divided by the zoom factor. Index 0 then shows
                // the outer card overlay and index 1 the inner one.
                dorso.Height = Utility.DimSafe(DorsoWidth(Index)) / (PManager != null ? PManager.ZoomFactor : 1);
                dorso.Width = brdCanvas.Width;
                dorso.Visibility = System.Windows.Visibility.Visible;
                if (Index == 0)
                {
                    brdCartellinaEsterno.Visibility = System.Windows.Visibility.Visible;
                }
                if (Index == 1)
                {
                    brdCartellinaInterno.Visibility = System.Windows.Visibility.Visible;
                }
            }

            // In inside/outside mode the labels are pinned to the top and made click-through. The
            // else branch only resets the text, so alignment and hit-testing set here stay in
            // place for later pages.
            if (showinternoesterno)
            {
                txtFronte.Text = "INTERNO";
                txtRetro.Text = "ESTERNO NON PERSONALIZZABILE";
                ((Viewbox)txtFronte.Parent).VerticalAlignment = System.Windows.VerticalAlignment.Top;
                ((Viewbox)txtRetro.Parent).VerticalAlignment = System.Windows.VerticalAlignment.Top;
                ((Viewbox)txtFronte.Parent).IsHitTestVisible = false;
                ((Viewbox)txtRetro.Parent).IsHitTestVisible = false;
            }
            else
            {
                txtFronte.Text = "FRONTE";
                txtRetro.Text = "RETRO";
            }

            // Even indices are fronts and odd ones backs, so index 3 shows the retro overlay.
            if (showfronteretro || showinternoesterno)
            {
                if (Index % 2 == 0)
                {
                    brdFronte.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    brdRetro.Visibility = System.Windows.Visibility.Visible;
                }
            }
            // ind is the page that gets the left-side retro badge. It is page 1 normally and page
            // 0 when wizardagenda is positive.
            int ind = 1;
            if (wizardagenda > 0)
            {
                ind = 0;
            }
            // With the first page at top right, the page at ind shows badge child 0 aligned left,
            // and the last page shows child 1 aligned right. Every other page falls through to the
            // locked-element logic.
            if (Index == ind && Libro.PosPrimaPagina == CalroBex.PosPrimaPagina.InizioAltoDx)
            {
                brdPageRetro.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                ((Grid)brdPageRetro.Child).Children[0].Visibility = System.Windows.Visibility.Visible;
                ((Grid)brdPageRetro.Child).Children[1].Visibility = System.Windows.Visibility.Hidden;
                brdPageRetro.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                if (Index == Libro.Pagine.Count - 1 && Libro.PosPrimaPagina == CalroBex.PosPrimaPagina.InizioAltoDx)
                {
                    brdPageRetro.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                    ((Grid)brdPageRetro.Child).Children[0].Visibility = System.Windows.Visibility.Hidden;
                    ((Grid)brdPageRetro.Child).Children[1].Visibility = System.Windows.Visibility.Visible;
                    brdPageRetro.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    // A locked element restricts editing. When OnlyCopertina is false it applies
                    // to every page; when true it applies only to pages that are Copertina
                    // instances.
                    if (Libro.Property.ElementoBloccato != null)
                    {
                        if (!Libro.Property.ElementoBloccato.OnlyCopertina || (Libro.Property.ElementoBloccato.OnlyCopertina && Libro.Pagine[Index] is Copertina))
                        {
                            // On a cover under a cover-only lock the insert-lock checkbox is
                            // hidden; in every other locked case it is shown.
                            if (Libro.Property.ElementoBloccato.OnlyCopertina && Libro.Pagine[Index] is Copertina)
                            {
                                cbFotoInsLock.Visibility = Visibility.Hidden;
                            }
                            else
                            {
                                cbFotoInsLock.Visibility = Visibility.Visible;
                            }
                            // Outside the gadget composer, the locked-graphics tab is selected for
                            // editable books. A cover with FrameWithLayout hides that tab again
                            // and falls back to the general tab. A fully locked book always goes
                            // to the general tab.
                            if (!IsGadgetComposer)
                            {
                                if (!Libro.IsLibroBloccoto)
                                {
                                    tabGraficheLock.Visibility = System.Windows.Visibility.Visible;
                                    if (!tabGraficheLock.IsSelected)
                                    {
                                        tabGraficheLock.IsSelected = true;
                                    }
                                    if (Libro.Pagine[Index] is Copertina)
                                    {
                                        if (FrameWithLayout)
                                        {
                                            tabGraficheLock.Visibility = System.Windows.Visibility.Hidden;
                                            tabGenerale.IsSelected = true;
                                        }
                                    }
                                }
                                else
                                {
                                    tabGenerale.IsSelected = true;
                                }
                            }
                            // MiniatureManager.Modificabile is set true here and reset to false
                            // below only when the page turns into a fixed retro/outside page.
                            LoadGraficheLock(Index);

                            MiniatureManager.Modificabile = true;
                            // When the lock model holds no images after LoadGraficheLock and no
                            // CodeFiaba is set, the page is frozen. It is labelled RETRO or
                            // ESTERNO through DesMese, marked Pronta, thumbnails become
                            // non-editable, and the cover mask takes mouse input.
                            if (App.graficheLockModel.GraficheLockImage.Count == 0)
                            {
                                if (string.IsNullOrEmpty(Libro.Property.ElementoBloccato.CodeFiaba))
                                {
                                    brdPageRetro.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                                    // An empty temabiglietto shows the left retro badge. Any
                                    // ticket theme instead stretches a transparent outside-ticket
                                    // border over the page.
                                    if (temabiglietto == "")
                                    {
                                        ((Grid)brdPageRetro.Child).Children[0].Visibility = System.Windows.Visibility.Visible;
                                        Libro.Pagine[Index].DesMese = "RETRO";
                                        ((Grid)brdPageRetro.Child).Children[1].Visibility = System.Windows.Visibility.Hidden;
                                        ((Grid)brdPageRetro.Child).Children[1].Visibility = System.Windows.Visibility.Hidden;
                                        brdPageRetro.Visibility = System.Windows.Visibility.Visible;
                                    }
                                    else
                                    {
                                        brdBigliettoEsterno.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                                        Libro.Pagine[Index].DesMese = "ESTERNO";
                                        brdBigliettoEsterno.Background = Brushes.Transparent;
                                        brdBigliettoEsterno.Visibility = System.Windows.Visibility.Visible;
                                    }

                                    Libro.Pagine[Index].PageStato = IStatoPage.Pronta;
                                    MiniatureManager.Modificabile = false;
                                    maskCopertina.IsHitTestVisible = true;
                                }
                            }
                            else
                            {
                                // Lock images are present, so the page stays editable and both
                                // fixed-page overlays are hidden.
                                brdBigliettoEsterno.Visibility = Visibility.Hidden;
                                brdPageRetro.Visibility = Visibility.Hidden;
                            }
                        }
                        else
                        {
                            // When the lock does not cover this page, the selection leaves the
                            // locked-graphics tab before that tab is hidden, so no hidden tab
                            // stays selected.
                            brdBigliettoEsterno.Visibility = Visibility.Hidden;
                            brdPageRetro.Visibility = Visibility.Hidden;
                            if (tabGraficheLock.IsSelected)
                            {
                                tabGenerale.IsSelected = true;
                            }
                            tabGraficheLock.Visibility = Visibility.Hidden;
                        }
                    }
                    else
                    {
                        brdBigliettoEsterno.Visibility = System.Windows.Visibility.Hidden;
                        brdPageRetro.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
            }
            // When the mandatory page count equals the total, badge child 0 is forced on and child
            // 1 off. This runs after every branch above, so it also overrides the right-side
            // variant chosen for the last page.
            if (Libro.pagineObbligatorie == Libro.pagineTotali)
            {
                ((Grid)brdPageRetro.Child).Children[0].Visibility = System.Windows.Visibility.Visible;
                ((Grid)brdPageRetro.Child).Children[1].Visibility = System.Windows.Visibility.Hidden;
            }

            // A zero-width spine hides the spine and the cover info panel. If the book has a
            // background image, it is loaded and painted directly as the canvas brush.
            if (dorso.Width == 0)
            {
                dorso.Visibility = System.Windows.Visibility.Hidden;
                brdCanvas.Background = new SolidColorBrush(Colors.White);
                brdinfocopertina.Visibility = System.Windows.Visibility.Hidden;
                if (Libro.Property.BackgroundImage != null)
                {
                    Image img = new Image();
                    FileDownloadInfo fdi = new FileDownloadInfo();
                    // The image path combines the directory for the image's file type under
                    // GraficheInterne with its file name.
                    fdi.NomeFile = System.IO.Path.Combine(FileTypeInfo.GetDirectory(Libro.Property.BackgroundImage.TipoFile, TipoFileDownload.GraficheInterne), Libro.Property.BackgroundImage.NomeFile);
                    fdi.TipoFile = SyncFileType.Grafiche;
                    Loader.SetDisplayOption(img, DisplayOptions.NOCACHE);
                    // The loader is asked for the file only when it is not yet on disk.
                    // ImageFromString then reads the same path in either case.
                    if (!File.Exists(fdi.NomeFile))
                    {
                        lock (this)
                        {
                            Loader.SetSource(img, fdi);
                        }
                    }
                    brdCanvas.Background = new ImageBrush(ImageManipulation.ImageFromString(fdi.NomeFile, false));
                }
            }
            // The effect is cleared first so the previous page's effect does not persist. When
            // both flags are set, the tonality effect assigned last replaces the monochrome one.
            brdCanvas.Effect = null;
            if (Libro.Property.IsBlackWhite)
            {
                brdCanvas.Effect = new Monocromatico();
            }
            if (Libro.Property.TonalityEffectPage != null)
            {
                brdCanvas.Effect = new Tonalita()
                {
                    Toned = 0,
                    Desaturation = 0.4,
                    LightColor = System.Windows.Media.Color.FromArgb(255, 236, 220, 197)
                };
            }
        }

        /// <summary>
        /// Returns the stored XAML for Index, or an empty string for any index outside the page
        /// list. With 4 pages, index 4 or -1 both give "".
        /// </summary>
        private string getXamlByIndex(int Index)
        {
            if (Index < 0)
            {
                return "";
            }
            if (Libro.Pagine.Count - 1 < Index)
            {
                return "";
            }
            return Libro.Pagine[Index].XAML;
        }

        /// <summary>
        /// Reloads the page at Index in place: it clears photo help marks, finalizes that same page
        /// unless a PDF import just happened, then reloads its XAML and book dimensions. The
        /// PDFImport flag is consumed here, so it skips only one finalize.
        /// </summary>
        private void RefreshPagina(int Index)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                foreach (PhotoBrowser ph in ((FotosVM)tabFoto.DataContext).Fotos)
                {
                    ph.HelpSelected = false;
                }
                ImagesCheckHelp.Clear();
                AggiornaStatoIndicatori(true);
                if (!PDFImport)
                {
                    FinalizePagina(Index, true);
                }
                else
                {
                    PDFImport = false;
                }
                LoadPage(getXamlByIndex(Index), Index);
                setDimensionBook(Index);
                // The page manager's canvas root becomes the border's child. It receives keyboard
                // focus only when one exists.
                brdCanvas.Child = PManager.CVSParent;
                if (brdCanvas.Child != null)
                {
                    Keyboard.Focus(brdCanvas.Child);
                }
                // With the grid option on, the canvas gets the GridBrush background. Any
                // exception, including a missing resource key, is swallowed so the page still
                // shows without the grid.
                if (chkGrid.IsChecked.Value)
                {
                    try
                    {
                        object resource = this.FindResource("GridBrush");
                        if (resource != null && resource is Brush)
                        {
                            ((Canvas)brdCanvas.Child).Background = (Brush)resource;
                        }
                    }
                    catch (Exception) { }
                }
            }
            finally
            {
                // The finally block runs even if loading fails. It reads PageIndex rather than the
                // Index argument. A loaded cover mask that is not showing hides the content tabs
                // on a cover page with QuadroCopertina, restores them on other pages, or shows the
                // mask when the page has a top graphic ID.
                if (maskCopertina.Source != null && !maskCopertina.IsVisible)
                {
                    if (Libro.Property.QuadroCopertina != null)
                    {
                        if (Libro.Pagine[PageIndex].Tipo == BaseType.Copertina)
                        {
                            tabPDF.Visibility = Visibility.Hidden;
                            tabSfondi.Visibility = Visibility.Hidden;
                            tabLY.Visibility = Visibility.Hidden;
                            tabClipArt.Visibility = Visibility.Hidden;
                            tabClipFrasi.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            maskCopertina.Visibility = Visibility.Hidden;
                            tabPDF.Visibility = Visibility.Visible;
                            tabSfondi.Visibility = Visibility.Visible;
                            tabLY.Visibility = Visibility.Visible;
                            tabClipArt.Visibility = Visibility.Visible;
                            tabClipFrasi.Visibility = Visibility.Visible;
                        }
                    }
                    else if (Libro.Pagine[PageIndex].IDGraficaTop != 0 || Libro.Pagine[PageIndex].IDGraficaBRIVOBEXTop != 0)
                    {
                        maskCopertina.Visibility = Visibility.Visible;
                    }
                }
                // Any ticket theme keeps the backgrounds tab hidden whatever the branch above
                // decided.
                if (temabiglietto != "")
                {
                    tabSfondi.Visibility = Visibility.Hidden;
                }
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Moves the composer from oldIndex to Index: it redraws the chrome, finalizes the old page
        /// when the index changed, loads the new page and restores the composition settings. The
        /// early returns sit inside try, so the finally block still resets the cursor and
        /// composition info.
        /// </summary>
        private void TrasformaPaginaCopertina(int Index, int oldIndex)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                if (Index > Libro.Pagine.Count - 1)
                {
                    return;
                }

                if (Index < 0)
                {
                    return;
                }

                // The chrome for the target page is drawn before the old page is finalized and the
                // new content is loaded.
                graficaPagina(Index);

                foreach (PhotoBrowser ph in ((FotosVM)tabFoto.DataContext).Fotos)
                {
                    ph.HelpSelected = false;
                }
                ImagesCheckHelp.Clear();
                AggiornaStatoIndicatori(true);

                // The old page is finalized only on a real index change without a pending PDF
                // import. Otherwise PDFImport is cleared, which also happens when Index equals
                // oldIndex.
                if (!PDFImport && Index != oldIndex)
                {
                    FinalizePagina(oldIndex, true);
                }
                else
                {
                    PDFImport = false;
                }

                // Moving between pages of different type, such as from the cover at index 0 to an
                // interior page, resets the layout model's current image count.
                if (Index != oldIndex && Libro.Pagine[Index].Tipo != Libro.Pagine[oldIndex].Tipo)
                {
                    if (lyModel != null)
                        lyModel.NumeroImmaginiCorrenti = 0;
                }

                // Crop marks are arranged for the new index before its XAML is loaded.
                ArrangeCrocini(Index);

                LoadPage(getXamlByIndex(Index), Index);
                setDimensionBook(Index);

                Keyboard.Focus(brdCanvas.Child);

                if (chkGrid.IsChecked.Value)
                {
                    try
                    {
                        object resource = this.FindResource("GridBrush");
                        if (resource != null && resource is Brush)
                        {
                            ((Canvas)brdCanvas.Child).Background = (Brush)resource;
                        }
                    }
                    catch (Exception) { }
                }
            }
            finally
            {

                // The working composition info is restored from its backup copy. The label maps
                // Smart, Classica and Auto to padded names and shows any other value by its enum
                // name, so Compatta becomes "Compatta".
                if (PManager != null && PManager.InfoTipoComposizione != null && PManager.InfoTipoComposizioneBK != null)
                {
                    PManager.InfoTipoComposizione.BrushSfondo = PManager.InfoTipoComposizioneBK.BrushSfondo;
                    PManager.InfoTipoComposizione.TipoComposizione = PManager.InfoTipoComposizioneBK.TipoComposizione;
                    txtTipoComp.Text = PManager.InfoTipoComposizione.TipoComposizione switch { GarbeRel.TipiComposizione.Smart => " Smart ", GarbeRel.TipiComposizione.Classica => " Classica ", GarbeRel.TipiComposizione.Auto => " Auto ", var altro => altro.ToString() };

                }
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Write-only switch for assisted composition. Turning it on marks every non-multi-photo
        /// item as Help. Turning it off clears Help and HelpSelected on all photos and empties
        /// ImagesCheckHelp.
        /// </summary>
        private bool AttivataComposizioneAssistita
        {
            set
            {
                _AttivataComposizioneAssistita = value;
                if (_AttivataComposizioneAssistita)
                {
                    foreach (var item in ((FotosVM)tabFoto.DataContext).Fotos)
                    {
                        if (!item.IsMultiFoto)
                        {
                            item.Help = true;
                        }
                    } 
                }
                else
                {
                    foreach (var item in ((FotosVM)tabFoto.DataContext).Fotos)
                    {
                        item.Help = false;
                        item.HelpSelected = false;
                    }
                    ImagesCheckHelp.Clear();
                }

            }
        }
        /// <summary>
        /// Emptied on every page refresh, page change and when assisted composition is switched
        /// off.
        /// </summary>
        private List<string> ImagesCheckHelp = new List<string>();

        private double DorsoRigido = 6;

        /// <summary>
        /// Fires every 100 ms once enabled in the constructor. A System.Timers.Timer raises Elapsed
        /// on a thread-pool thread, not on the UI thread.
        /// </summary>
        Timer CheckRealTime = new Timer(100);
        public int IDPaginaPreflight = -1;

        ViewModel.LayoutModel lyModel = new ViewModel.LayoutModel();
        RectSfondo RSfondo = new RectSfondo();

        /// <summary>
        /// Built from OrdineLibro.DirectoryBase at construction, so it does not follow later
        /// changes to that value.
        /// </summary>
        string MiniatureFolder = System.IO.Path.Combine(OrdineLibro.DirectoryBase, "Miniature");
        /// <summary>
        /// NaN until a cover size is assigned, so a plain comparison with any number is false while
        /// unset.
        /// </summary>
        double copertinaWidth = Double.NaN;
        double copertinaHeight = Double.NaN;

        string XamlCanvasVuoto = "";

        TorvoLin.Manager.PocketsManager PocketsManager = new TorvoLin.Manager.PocketsManager();


        string temabiglietto = "";
        string temagraficadesign = "";

        private int AnnoCalendar = 2013;



        private int MeseCalendar = 1;
        private string oldPageLoad = "";
        private string fileMaskCopertina = "";
        bool ricarica = true;
        private string textCrocini = "";
        private Dictionary<string, List<string[]>> dicgrafichecalendari = new Dictionary<string, List<string[]>>();

        private List<CalroBex.LibriElement.PageBase> listPage = new List<CalroBex.LibriElement.PageBase>();
        private Dictionary<CalroBex.LibriElement.PageBase, List<string>> listPdfPage = new Dictionary<CalroBex.LibriElement.PageBase, List<string>>();
        double distanzaCalendario = 37.79527559055118;

        private int numfoto = 1;

        Dictionary<int, int> RandomLayoutCalendari = new Dictionary<int, int>();


        ProgressVM progress = new ProgressVM();
        int IDDecorazioni = -1;
        int idprimadedica = 10135;

        GarbeRel.TipiComposizione actualTipoComposizione = GarbeRel.TipiComposizione.Compatta;
        List<string> PDFRasterize = new List<string>();

        List<CalroBex.LibriElement.PageBase> ListaPagine = new List<CalroBex.LibriElement.PageBase>();
        public int DPIResolution = 96;
        System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();

        private Size szArea = Utility.SizeSafe(0, 0);

        string cambiocopertina = "";
        string pathLayotSelected = "";

        Dictionary<string, FileTransferInfo> fileUsed = new Dictionary<string, FileTransferInfo>();
        List<string[]> lsPathDaSostituire = new List<string[]>();

        bool effectclick = true;
        Point effectPoint = new Point(0, 0);
        /// <summary>
        /// Two flags, indexed 0 and 1.
        /// </summary>
        bool[] loadAutoIns = new bool[2];

        int oldidinfo = -1;

        /// <summary>
        /// InitializeComponent must run first, since the named controls used below are null before
        /// it.
        /// </summary>
        public BookComposer()
        {
            InitializeComponent();
            // Optional panels start hidden and are shown later only when an order needs them.
            tabAccessori.Visibility = System.Windows.Visibility.Hidden;
            grAccessori.Visibility = System.Windows.Visibility.Hidden;

            m_poket.Visibility = System.Windows.Visibility.Hidden;
            BVisPocket.Visibility = System.Windows.Visibility.Hidden;
            m_genitori.Visibility = System.Windows.Visibility.Hidden;
            m_friend.Visibility = System.Windows.Visibility.Hidden;
            lbPocketsAst.Visibility = System.Windows.Visibility.Hidden;
            m_genitoria.Visibility = System.Windows.Visibility.Hidden;
            m_frienda.Visibility = System.Windows.Visibility.Hidden;
            m_poketa.Visibility = System.Windows.Visibility.Hidden;
            m_copertina.Visibility = System.Windows.Visibility.Hidden;
            m_valigia.Visibility = System.Windows.Visibility.Hidden;
            m_carta.Visibility = System.Windows.Visibility.Hidden;
            m_copertinaa.Visibility = System.Windows.Visibility.Hidden;
            m_valigiaa.Visibility = System.Windows.Visibility.Hidden;
            m_cartaa.Visibility = System.Windows.Visibility.Hidden;
            lbPocketsAst.DataContext = PocketsManager;
            lbPocketsAsb.DataContext = PocketsManager;
            FontCombo.DataContext = new FontsVM();
            DorsoFontCombo.DataContext = FontCombo.DataContext;
            tabFoto.DataContext = new FotosVM();
            // App.CurrentFotos refers to the Fotos collection of the same view model that backs
            // the photo tab, the warning border and the popup below.
            App.CurrentFotos = ((FotosVM)tabFoto.DataContext).Fotos;
            brdAvvisoProfilo.DataContext = tabFoto.DataContext;
            tabExplora.DataContext = new ExploraVM();
            tabMioDesign.DataContext = new MioDesignVM();
            ((Image)((StackPanel)BOrd.Content).Children[0]).Source = ImageUtility.ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/sort_ascend.png");
            menu.Visibility = Visibility.Hidden;
            controlpanel.Visibility = Visibility.Hidden;
            tabServer.Visibility = System.Windows.Visibility.Hidden;
            tabClipArt.Visibility = System.Windows.Visibility.Hidden;
            // The composer subscribes to the child control's first-dedication sync event here.
            faceoffgriffecomposer.SyncPrimaDedica += new FaceOffGriffeComposer.SyncPrimaDedicaDelegate(faceoffgriffecomposer_SyncPrimaDedica);
            tabPDF.DataContext = new TorvoLin.ViewModel.PDFVM();
            popEffect.Placement = System.Windows.Controls.Primitives.PlacementMode.RelativePoint;
            popEffect.PlacementTarget = brdSegnaposto2;
            popZentazo.DataContext = tabFoto.DataContext;

            // Thumbnail manager notifications for load completion and per-page progress are wired
            // before any page is shown.
            Miniature.Caricato += new EventHandler(Miniature_Caricato);

            Miniature.PageProgress += new MiniatureLibrary.MiniatureManager.ProgressPageDelegate(Miniature_PageProgress);
            // The Elapsed handler is attached before Enabled is set, so no tick is raised without
            // it.
            CheckRealTime.Elapsed += new ElapsedEventHandler(CheckRealTime_Elapsed);
            CheckRealTime.Enabled = true;
            TorvoLin.ViewModel.GraficheColorModel gmcolor = new ViewModel.GraficheColorModel();

            // These app-wide models are replaced each time a composer is constructed. The
            // DataContext assignments below must follow this step, otherwise controls would bind
            // to the models of a previous window.
            App.graficheModel = new ViewModel.GraficheModel();
            App.clipartModel = new ViewModel.ClipArtModel();
            App.graficheLockModel = new ViewModel.GraficheLockModel();
            txtTemaCal.Visibility = System.Windows.Visibility.Hidden;

            accessoridet.SubDettOrdineConfirm += new EventHandler(accessoridet_SubDettOrdineConfirm);
            sbloccaelemento.Visibility = Visibility.Hidden;

            App.TemiViewModel = new ViewModel.TemiModel();
            sfondiSelected.DataContext = new SfondiModel();
            brdSfondiColore.DataContext = gmcolor;
            brdSfondiJalretix.DataContext = App.graficheModel;
            brdSfondiJalretixC.DataContext = App.graficheModel;
            wizBRIVOBEXCalendar.DataContext = App.graficheModel;
            wizAgenda.DataContext = App.graficheModel;
            brdClipJalretix.DataContext = App.clipartModel;
            brdClipFrasiJalretix.DataContext = App.clipartModel;
            brdGraficheLock.DataContext = App.graficheLockModel;
            LBGraficheLock.DataContext = App.graficheLockModel;
            brdApriSfondiLock.DataContext = App.graficheLockModel;
            LBClip.DataContext = App.clipartModel;
            treevClip.DataContext = App.clipartModel;
            LBClipFrasi.DataContext = App.clipartModel;
            treevClipFrasi.DataContext = App.clipartModel;
            LBgrafichePY.DataContext = App.graficheModel;
            treevGrafichePY.DataContext = App.graficheModel;
            LBGraficheColori.DataContext = gmcolor;
            brdAutoIns.DataContext = App.TemiViewModel;
            brdLays.DataContext = lyModel;
            lywrapc.DataContext = lyModel;
            // App.storeViewModel is not created in this constructor, so it must already be
            // non-null when the window is built.
            lywrapWeb.DataContext = App.storeViewModel.LaysWeb;
            FontCombo.SelectedItem = this.FontFamily;
            // Fixed font-size choices. The window's current FontSize is preselected only if it
            // equals one of these values exactly.
            FontSizeCombo.ItemsSource = new List<double>() { 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28, 36, 48, 54, 60, 66, 72, 80, 86, 96, 110, 128, 144, 160, 180, 250 };
            FontSizeCombo.SelectedItem = this.FontSize;
            TorvoLin.ViewModel.EffectVM ev = new ViewModel.EffectVM();
            brdEffect.DataContext = ev;
            pbapplicasfondo.DataContext = progress;
            PDFIstruction.Visibility = System.Windows.Visibility.Hidden;
            // Removing each handler before adding it keeps at most one subscription per handler.
            // Removing a handler that is not attached does nothing.
            FXAPPTool.MenuBarClick -= new EventHandler<TorvoLin.LaboratorioEffetti.EventArgsMB>(FXAPPTool_MenuBarClick);
            FXAPPTool.MenuBarClick += new EventHandler<TorvoLin.LaboratorioEffetti.EventArgsMB>(FXAPPTool_MenuBarClick);
            FXAPPTool.OpenFxClick -= new EventHandler<EventArgs>(FXAPPTool_OpenFxClick);
            FXAPPTool.OpenFxClick += new EventHandler<EventArgs>(FXAPPTool_OpenFxClick);
            btnBarraEffetti.Visibility = System.Windows.Visibility.Hidden;
        }
    }
}
