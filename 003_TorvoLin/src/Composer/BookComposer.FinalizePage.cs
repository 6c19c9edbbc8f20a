/*
 * Takes the page open in the composer canvas and stores it in Libro.Pagine. It builds a label for
 * SetStatoPage, may rebuild the page thumbnail with Miniature.SetMiniatura, finalizes background
 * graphics, saves the canvas as XAML with XamlWriter, and records width, height and zoom. The two
 * FinalizePagina overloads follow this same path. The one with a nullable flag also skips repeat
 * calls through PManager.LastIDFinalize, removes DragSelector children and sizes the thumbnail
 * from the page model. The plain bool one sizes from the border and may leave the canvas attached.
 * Both read and clear the swapeseguito field, and GetModeDrawPage supplies each thumbnail's draw
 * mode.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using GarbeRel;
using CalroBex;
using CalroBex.LibriElement;
using CalroBex.StoreElement;
using Brushes = System.Windows.Media.Brushes;
using MessageBox = System.Windows.MessageBox;
using MiniatureLibrary;
using Line = System.Windows.Shapes.Line;
using Rectangle = System.Windows.Shapes.Rectangle;
using Point = System.Windows.Point;
using Size = System.Windows.Size;
using TorvoLin.GraficheElement;
using System.Printing;
using CommonData;
using System.Windows.Interop;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Shell;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using ShaderEffectLibrary;
using System.Windows.Controls.Primitives;
#pragma warning disable 1591

namespace TorvoLin.Composer {
    public partial class BookComposer {
        #region Metodi..

        /// <summary>
        /// Finalizes page Index from brdCanvas.Child into Libro.Pagine[Index]. It is chosen when
        /// called with one argument or with a bool? argument; a plain bool literal binds to the
        /// other overload because bool is an exact match there. setdim defaults to true, which
        /// makes it call setDimensionBook after the canvas is detached.
        /// </summary>
        private void FinalizePagina(int Index, bool? setdim = true) {
            // Out-of-range indexes return with nothing changed; with 12 pages, an Index of -1 or
            // 12 does nothing.
            if (Index < 0) return;
            if (Index > (Libro.Pagine.Count - 1)) return;
            if (Libro.Pagine[Index] is FaceOff) {
                // For these two format ids thumbnail regeneration is switched off. This runs
                // before the LastIDFinalize check, so the flag stays false even if that check
                // returns early. It goes back to true only at the end of the !swapeseguito block
                // below.
                if ((Libro.Pagine[Index] as FaceOff).IdFormato == 6031 || (Libro.Pagine[Index] as FaceOff).IdFormato == 6034) {
                    PManager.RicreaMiniatura = false;
                }
            }
            // Finalizing the same index twice in a row is skipped. LastIDFinalize is set only on
            // the success path, so after an error the same page can be finalized again.
            if(Index == PManager.LastIDFinalize) return;
            try {
                // With no canvas in the border there is nothing to save, and the page keeps its
                // previous XAML.
                if (brdCanvas.Child == null) return;
                
                ((Canvas)brdCanvas.Child).Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);

                // The label is 1-based. Index 4 on a plain page becomes "Pagina 5", and after the
                // suffix step it becomes "Pagina 5_<title>_4", ending with the zero-based index.
                string tipostato = "Pagina " + (Index + 1);

                if (Libro.Pagine[Index] is Copertina) {
                    tipostato = "Copertina";
                }

                if (Libro.Pagine[Index] is FaceOff) {

                    // Format id 10135 gets its own label; every other FaceOff is labelled
                    // "FaceOff". A FaceOff test coming after the Copertina test wins if both
                    // match.
                    if (((FaceOff)Libro.Pagine[Index]).IdFormato == 10135) {
                        tipostato = "Prima dedica";
                    } else {
                        tipostato = "FaceOff";
                    }
                }
                tipostato = tipostato + "_" + Miniature.MiniaturaTitle(Index) + "_" + Index;

                PManager.CVSParent = (Canvas)brdCanvas.Child;
                SetStatoPage(Libro.Pagine[Index], tipostato);

                // When swapeseguito is true, both the thumbnail and the XAML save are skipped for
                // this call. The field is cleared at the end of the success path, so only one
                // finalize is affected.
                if (!swapeseguito) {

                    // A thumbnail is rebuilt when the page was modified and regeneration is not
                    // suppressed. It is also rebuilt whenever FileMancanti is set, whatever the
                    // other two flags are.
                    if ((PManager.Modified && PManager.RicreaMiniatura) || FileMancanti) {
                        try {

                            ArrangeCrocini(Index);//non cancellare
                            //per farglielo misurare
                            if (!double.IsNaN(Libro.Pagine[Index].Modello.SuperficieCM.Width)) {
                                if (!double.IsNaN(Libro.Pagine[Index].Modello.SuperficieCM.Height)) {
                                    ((Canvas)brdCanvas.Child).Measure(Utility.SizeSafe(Libro.Pagine[Index].Modello.SuperficieCM.Width * DPIBase / 2.54, Libro.Pagine[Index].Modello.SuperficieCM.Height * DPIBase / 2.54));
                                    ((Canvas)brdCanvas.Child).Arrange(new Rect(Utility.SizeSafe(Libro.Pagine[Index].Modello.SuperficieCM.Width * DPIBase / 2.54, Libro.Pagine[Index].Modello.SuperficieCM.Height * DPIBase / 2.54)));
                                }
                            }


                            // With exactly this first command-line argument, a message box
                            // announces the thumbnail step. When there are no arguments, the
                            // Length test prevents the index read.
                            if (App.Args.Length > 0 && App.Args[0] == "mtvapenc") {
                                MessageBox.Show("Sto settando la miniatura");
                            }


                            // FaceOff pages pick the thumbnail kind from FaceoffStyle. Sticker and
                            // Wt_Guanciale pages get a thumbnail only while in Editor state; other
                            // styles always get one.
                            if (Libro.Pagine[Index] is FaceOff) {
                                if (((FaceOff)Libro.Pagine[Index]).FaceoffStyle == FaceOff.StyleType.Sticker) {
                                    if (Libro.Pagine[Index].PageStato == IStatoPage.Editor) {
                                        // For black-and-white books, the Monocromatico effect is
                                        // put on the live canvas as well as passed to
                                        // SetMiniatura. It is removed again right after the
                                        // capture.
                                        if (Libro.Property.IsBlackWhite) {
                                            ((Canvas)brdCanvas.Child).Effect = new Monocromatico();
                                        }

                                        var el = new List<FrameworkElement>();
                                        // Each thumbnail call follows the same bracket:
                                        // ShowCanvasStampa with Collapsed, then SetMiniatura, then
                                        // ShowCanvasStampa with Visible. The same list el goes by
                                        // ref to both calls, so whatever the first call records is
                                        // what the second receives. Keep the pair together when
                                        // editing a branch.
                                        PManager.ShowCanvasStampa((Canvas)brdCanvas.Child, Visibility.Collapsed, ref el);
                                        // The element list holds the parent of brdCrocini,
                                        // maskCopertina only while it is visible (otherwise a null
                                        // entry), and the two rsctIncertezza rectangles. The same
                                        // list shape is used in every branch.
                                        Miniature.SetMiniatura(Index, (Canvas)brdCanvas.Child,
                                            MiniatureLibrary.Miniatura.ITipoMiniatura.Ph_Faceoff,
                                            Utility.SizeSafe(Libro.Pagine[Index].Modello.SuperficieCM.Width * DPIBase / 2.54, Libro.Pagine[Index].Modello.SuperficieCM.Height * DPIBase / 2.54),
                                            Libro.Pagine[Index].DesMese, GetModeDrawPage(Index), new List<FrameworkElement>() {
                                        (FrameworkElement)brdCrocini.Parent,
                                        maskCopertina.IsVisible ? maskCopertina : null,
                                        rsctIncertezza,
                                        rsctIncertezzap
                                            },
                                            Libro.Property.IsBlackWhite ? new Monocromatico() : null);

                                        PManager.ShowCanvasStampa((Canvas)brdCanvas.Child, Visibility.Visible, ref el);
                                        ((Canvas)brdCanvas.Child).Effect = null;
                                    }

                                } else if (((FaceOff)Libro.Pagine[Index]).FaceoffStyle == FaceOff.StyleType.Wt_Guanciale) {
                                    if (Libro.Pagine[Index].PageStato == IStatoPage.Editor) {
                                        var el = new List<FrameworkElement>();
                                        PManager.ShowCanvasStampa((Canvas)brdCanvas.Child, Visibility.Collapsed, ref el);
                                        // Guanciale thumbnails are drawn with an empty caption
                                        // instead of DesMese.
                                        Miniature.SetMiniatura(Index, (Canvas)brdCanvas.Child,
                                            MiniatureLibrary.Miniatura.ITipoMiniatura.Ph_Guanciale, Utility.SizeSafe(Libro.Pagine[Index].Modello.SuperficieCM.Width * DPIBase / 2.54, Libro.Pagine[Index].Modello.SuperficieCM.Height * DPIBase / 2.54), "", GetModeDrawPage(Index), new List<FrameworkElement>() {
                                                (FrameworkElement)brdCrocini.Parent,
                                                maskCopertina.IsVisible ? maskCopertina : null,
                                                rsctIncertezza,
                                                rsctIncertezzap
                                            }, Libro.Property.IsBlackWhite ? new Monocromatico() : null);
                                        PManager.ShowCanvasStampa((Canvas)brdCanvas.Child, Visibility.Visible, ref el);
                                    }
                                } else {
                                    var el = new List<FrameworkElement>();
                                    PManager.ShowCanvasStampa((Canvas)brdCanvas.Child, Visibility.Collapsed, ref el);
                                    // Other FaceOff styles default to Ph_Faceoff. They switch to
                                    // Ph_FaceOffSingolo only when HasFaceOffPers is
                                    // FaceOffSingolo.
                                    MiniatureLibrary.Miniatura.ITipoMiniatura itpo = MiniatureLibrary.Miniatura.ITipoMiniatura.Ph_Faceoff;
                                    if (Libro.Property.HasFaceOffPers == TipoFaceOff.FaceOffSingolo) {
                                        itpo = MiniatureLibrary.Miniatura.ITipoMiniatura.Ph_FaceOffSingolo;
                                    }
                                    Miniature.SetMiniatura(Index, (Canvas)brdCanvas.Child, itpo, Utility.SizeSafe(Libro.Pagine[Index].Modello.SuperficieCM.Width * DPIBase / 2.54, Libro.Pagine[Index].Modello.SuperficieCM.Height * DPIBase / 2.54), "", GetModeDrawPage(Index), new List<FrameworkElement>() {
                                        (FrameworkElement)brdCrocini.Parent,
                                        maskCopertina.IsVisible? maskCopertina:null,
                                        rsctIncertezza,
                                        rsctIncertezzap
                                    }, Libro.Property.IsBlackWhite ? new Monocromatico() : null);
                                    PManager.ShowCanvasStampa((Canvas)brdCanvas.Child, Visibility.Visible, ref el);
                                }
                            } else {
                                // Covers are matched by type here, while the other overload treats
                                // index 0 as the cover.
                                if (Libro.Pagine[Index] is Copertina) {
                                    var el = new List<FrameworkElement>();
                                    PManager.ShowCanvasStampa((Canvas)brdCanvas.Child, Visibility.Collapsed, ref el);
                                    Miniature.SetMiniatura(Index, (Canvas)brdCanvas.Child, MiniatureLibrary.Miniatura.ITipoMiniatura.Ph_HybridBlackLine_LibroSx, Utility.SizeSafe(Libro.Pagine[Index].Modello.SuperficieCM.Width * DPIBase / 2.54, Libro.Pagine[Index].Modello.SuperficieCM.Height * DPIBase / 2.54), Libro.Pagine[Index].DesMese, GetModeDrawPage(Index), new List<FrameworkElement>() {
                                    (FrameworkElement)brdCrocini.Parent,
                                    maskCopertina.IsVisible ? maskCopertina : null,
                                    rsctIncertezza,
                                    rsctIncertezzap
                                }, Libro.Property.IsBlackWhite ? new Monocromatico() : null);
                                    PManager.ShowCanvasStampa((Canvas)brdCanvas.Child, Visibility.Visible, ref el);
                                } else if (App.ActiveOrdine.Info.DivisorePagine == IDivisorePagine.Buffer || OrdineLibro.Info.DivisorePagine == IDivisorePagine.Automatico) {
                                    // A non-empty caption box overwrites the page's DesMese before
                                    // the capture, so the new caption is both drawn and kept. An
                                    // empty box leaves DesMese as it was.
                                    if (txtCaption.Text != "") {
                                        Libro.Pagine[Index].DesMese = txtCaption.Text;
                                    }
                                    var el = new List<FrameworkElement>();
                                    PManager.ShowCanvasStampa((Canvas)brdCanvas.Child, Visibility.Collapsed, ref el);
                                    Miniature.SetMiniatura(Index, (Canvas)brdCanvas.Child, MiniatureLibrary.Miniatura.ITipoMiniatura.Ph_ClassicoSx, Utility.SizeSafe(Libro.Pagine[Index].Modello.SuperficieCM.Width * DPIBase / 2.54, Libro.Pagine[Index].Modello.SuperficieCM.Height * DPIBase / 2.54), Libro.Pagine[Index].DesMese, GetModeDrawPage(Index), new List<FrameworkElement>() {
                                    (FrameworkElement)brdCrocini.Parent,
                                    maskCopertina.IsVisible ? maskCopertina : null,
                                    rsctIncertezza,
                                    rsctIncertezzap
                                }, Libro.Property.IsBlackWhite ? new Monocromatico() : null);
                                    PManager.ShowCanvasStampa((Canvas)brdCanvas.Child, Visibility.Visible, ref el);
                                } else if (App.ActiveOrdine.Info.DivisorePagine == IDivisorePagine.Contiguo) {
                                    var el = new List<FrameworkElement>();
                                    PManager.ShowCanvasStampa((Canvas)brdCanvas.Child, Visibility.Collapsed, ref el);
                                    Miniature.SetMiniatura(Index, (Canvas)brdCanvas.Child, MiniatureLibrary.Miniatura.ITipoMiniatura.Ph_ContiguoSx, Utility.SizeSafe(Libro.Pagine[Index].Modello.SuperficieCM.Width * DPIBase / 2.54, Libro.Pagine[Index].Modello.SuperficieCM.Height * DPIBase / 2.54), Libro.Pagine[Index].DesMese, GetModeDrawPage(Index), new List<FrameworkElement>() {
                                    (FrameworkElement)brdCrocini.Parent,
                                    maskCopertina.IsVisible ? maskCopertina : null,
                                    rsctIncertezza,
                                    rsctIncertezzap
                                }, Libro.Property.IsBlackWhite ? new Monocromatico() : null);
                                    PManager.ShowCanvasStampa((Canvas)brdCanvas.Child, Visibility.Visible, ref el);
                                } else {
                                    var el = new List<FrameworkElement>();
                                    PManager.ShowCanvasStampa((Canvas)brdCanvas.Child, Visibility.Collapsed, ref el);
                                    Miniature.SetMiniatura(Index, (Canvas)brdCanvas.Child, MiniatureLibrary.Miniatura.ITipoMiniatura.Ph_ContiguoEmbedded, Utility.SizeSafe(Libro.Pagine[Index].Modello.SuperficieCM.Width * DPIBase / 2.54, Libro.Pagine[Index].Modello.SuperficieCM.Height * DPIBase / 2.54), Libro.Pagine[Index].DesMese, GetModeDrawPage(Index), new List<FrameworkElement>() {
                                    (FrameworkElement)brdCrocini.Parent,
                                    maskCopertina.IsVisible ? maskCopertina : null,
                                    rsctIncertezza,
                                    rsctIncertezzap
                                }, Libro.Property.IsBlackWhite ? new Monocromatico() : null);
                                    PManager.ShowCanvasStampa((Canvas)brdCanvas.Child, Visibility.Visible, ref el);
                                }
                                // The preview image is refreshed from the PageIndex field, not
                                // from the Index argument, and only for non-FaceOff pages.
                                imgCurrentPage.Source = Miniature.MiniaturaImage(PageIndex);
                            }
                        } catch (Exception e) {
                            // A failed thumbnail is only traced. Finalization goes on, and the
                            // page is still saved as XAML.
                            System.Diagnostics.Trace.TraceError("005: Errore su FinalizePagina");
                            System.Diagnostics.Trace.Write(e);
                        }
                    }
                    // Turns thumbnail regeneration back on after a call where the format check
                    // switched it off. When swapeseguito is set, this line is skipped and the flag
                    // keeps its value.
                    PManager.RicreaMiniatura = true;
                }

                PManager.EndFinalizeElements();

                // DragSelector children are collected first and removed after the loop, because
                // changing Children while enumerating it throws InvalidOperationException.
                List<DragSelector> removeSel = new List<DragSelector>();

                foreach (var item in ((Canvas)brdCanvas.Child).Children) {
                    if (item is DragSelector)
                        removeSel.Add((DragSelector)item);

                    // Each background graphic is finalized, and finding one marks the page
                    // ComposerFinalize. A canvas with no GraficaSfondo leaves PageStato as it was.
                    if (item is GraficaSfondo) {
                        ((GraficaSfondo)item).FinalizeGrafica();
                        Libro.Pagine[Index].PageStato = IStatoPage.ComposerFinalize;
                    }
                }

                foreach (DragSelector item in removeSel) {
                    ((Canvas)brdCanvas.Child).Children.Remove(item);
                }

                if (!swapeseguito) {
                    // Saving comes after EndFinalizeElements, the DragSelector removal and
                    // FinalizeGrafica, so the stored XAML reflects all three.
                    string s = XamlWriter.Save((Canvas)brdCanvas.Child);
                    // The canvas is detached before setDimensionBook runs. Width and Height are
                    // read afterwards, so the stored size is the one set for Index.
                    brdCanvas.Child = null;
                    // setdim must hold a value here. Reading Value on a null bool? throws
                    // InvalidOperationException, which the outer catch turns into an error page.
                    if (setdim.Value)
                        setDimensionBook(Index);
                    // Text edits on the saved markup: the name fx_RegolazioneColore becomes Nulla,
                    // and a Grid.Effect holding RegolazioneColore with exactly these four values
                    // is dropped. The match is literal, so any other value, attribute order or
                    // spacing leaves the effect in place.
                    s = s.Replace("fx_RegolazioneColore", "Nulla");
                    s = s.Replace("<Grid.Effect><sel:RegolazioneColore Brightness=\"0\" Contrast=\"1\" Temperature=\"0\" Saturation=\"1\" /></Grid.Effect>", "");
                    Libro.Pagine[Index].XAML = s;
                    Libro.Pagine[Index].Width = Utility.DimSafe(brdCanvas.Width);
                    Libro.Pagine[Index].Height = Utility.DimSafe(brdCanvas.Height);
                    Libro.Pagine[Index].Zoom = PManager.ZoomFactor;
                }
                // Set only on success, so the early return for a repeated index never hides a page
                // that failed.
                PManager.LastIDFinalize = Index;
                // Cleared even when the thumbnail and save were skipped, so a swap affects exactly
                // one finalize.
                swapeseguito = false;

            } catch (Exception e) {
                // On error, the page is marked Error, its XAML is replaced by XamlCanvasVuoto, and
                // Modified is set so the book counts as changed. swapeseguito and LastIDFinalize
                // are left as they were.
                System.Diagnostics.Trace.TraceError("006: Errore su FinalizePagina");
                System.Diagnostics.Trace.Write(e);
                MessageBox.Show("Attenzione si è verificato un errore in una pagina, controlla prima di salvare");
                Libro.Pagine[Index].PageStato = IStatoPage.Error;
                Libro.Pagine[Index].XAML = XamlCanvasVuoto;
                Libro.Pagine[Index].Width = Utility.DimSafe(brdCanvas.Width);
                Libro.Pagine[Index].Height = Utility.DimSafe(brdCanvas.Height);
                if (PManager != null)
                    Libro.Pagine[Index].Zoom = PManager.ZoomFactor;
                PManager.Modified = true;
            }
        }

        /// <summary>
        /// Overload chosen when the second argument is a plain bool. It has no bounds,
        /// LastIDFinalize or RicreaMiniatura checks and does not set CVSParent. It sizes the
        /// thumbnail from the border's laid-out size, keeps DragSelector children and never calls
        /// setDimensionBook. nullable decides whether the canvas is detached after saving.
        /// </summary>
        private void FinalizePagina(int Index, bool nullable) {
            try {
                if (brdCanvas.Child == null) return;
                ((Canvas)brdCanvas.Child).Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);

                string tipostato = "Pagina " + (Index + 1);

                if (Libro.Pagine[Index] is Copertina) {
                    tipostato = "Copertina";
                }

                // Every FaceOff is labelled "FaceOff" here, with no special label for format
                // 10135.
                if (Libro.Pagine[Index] is FaceOff) {
                    tipostato = "FaceOff";
                }
                tipostato = tipostato + "_" + Miniature.MiniaturaTitle(Index) + "_" + Index;

                SetStatoPage(Libro.Pagine[Index], tipostato);

                if (!swapeseguito) {
                    // Rebuilds whenever the page is modified or files are missing, with no
                    // RicreaMiniatura condition.
                    if (PManager.Modified || FileMancanti) {
                        try {
                            // Index 0 is treated as the cover by position, whatever type the page
                            // has.
                            if (Index == 0) { //prima copertina
                                var el = new List<FrameworkElement>();
                                PManager.ShowCanvasStampa((Canvas)brdCanvas.Child, Visibility.Collapsed, ref el);
                                // The size is brdCanvas.ActualWidth/ActualHeight, the border's
                                // laid-out size, not the model surface in centimetres.
                                Miniature.SetMiniatura(Index, (Canvas)brdCanvas.Child, MiniatureLibrary.Miniatura.ITipoMiniatura.Ph_HybridBlackLine_LibroSx, Utility.SizeSafe(brdCanvas.ActualWidth, brdCanvas.ActualHeight), Libro.Pagine[Index].DesMese, GetModeDrawPage(Index), new List<FrameworkElement>() {
                            (FrameworkElement)brdCrocini.Parent,
                            maskCopertina.IsVisible ? maskCopertina : null,
                            rsctIncertezza,
                            rsctIncertezzap
                        }, Libro.Property.IsBlackWhite ? new Monocromatico() : null);
                                PManager.ShowCanvasStampa((Canvas)brdCanvas.Child, Visibility.Visible, ref el);

                            } else if (App.ActiveOrdine.Info.DivisorePagine == IDivisorePagine.Buffer || OrdineLibro.Info.DivisorePagine == IDivisorePagine.Automatico) {
                                var el = new List<FrameworkElement>();
                                PManager.ShowCanvasStampa((Canvas)brdCanvas.Child, Visibility.Collapsed, ref el);
                                Miniature.SetMiniatura(Index, (Canvas)brdCanvas.Child,
                                    MiniatureLibrary.Miniatura.ITipoMiniatura.Ph_ClassicoSx,
                                    Utility.SizeSafe(brdCanvas.ActualWidth, brdCanvas.ActualHeight), Libro.Pagine[Index].DesMese,
                                    GetModeDrawPage(Index),
                                    new List<FrameworkElement>() {
                                    (FrameworkElement)brdCrocini.Parent,
                                    maskCopertina.IsVisible ? maskCopertina : null,
                                    rsctIncertezza,
                                    rsctIncertezzap
                                    },
                                    Libro.Property.IsBlackWhite ? new Monocromatico() : null);
                                PManager.ShowCanvasStampa((Canvas)brdCanvas.Child, Visibility.Visible, ref el);
                            } else if (App.ActiveOrdine.Info.DivisorePagine == IDivisorePagine.Contiguo) {
                                var el = new List<FrameworkElement>();
                                PManager.ShowCanvasStampa((Canvas)brdCanvas.Child, Visibility.Collapsed, ref el);
                                Miniature.SetMiniatura(Index, (Canvas)brdCanvas.Child, MiniatureLibrary.Miniatura.ITipoMiniatura.Ph_ContiguoSx, Utility.SizeSafe(brdCanvas.ActualWidth, brdCanvas.ActualHeight), Libro.Pagine[Index].DesMese, GetModeDrawPage(Index), new List<FrameworkElement>() {
                            (FrameworkElement)brdCrocini.Parent,
                            maskCopertina.IsVisible ? maskCopertina : null,
                            rsctIncertezza,
                            rsctIncertezzap
                        }, Libro.Property.IsBlackWhite ? new Monocromatico() : null);
                                PManager.ShowCanvasStampa((Canvas)brdCanvas.Child, Visibility.Visible, ref el);
                            } else if (Libro.IsCalendario) {
                                var el = new List<FrameworkElement>();
                                PManager.ShowCanvasStampa((Canvas)brdCanvas.Child, Visibility.Collapsed, ref el);
                                Miniature.SetMiniatura(Index, (Canvas)brdCanvas.Child, MiniatureLibrary.Miniatura.ITipoMiniatura.Ph_ContiguoSx, Utility.SizeSafe(brdCanvas.ActualWidth, brdCanvas.ActualHeight), Libro.Pagine[Index].DesMese, GetModeDrawPage(Index), new List<FrameworkElement>() {
                            (FrameworkElement)brdCrocini.Parent,
                            maskCopertina.IsVisible ? maskCopertina : null,
                            rsctIncertezza,
                            rsctIncertezzap
                        }, Libro.Property.IsBlackWhite ? new Monocromatico() : null);
                                PManager.ShowCanvasStampa((Canvas)brdCanvas.Child, Visibility.Visible, ref el);
                            } else {
                                var el = new List<FrameworkElement>();
                                PManager.ShowCanvasStampa((Canvas)brdCanvas.Child, Visibility.Collapsed, ref el);
                                Miniature.SetMiniatura(Index, (Canvas)brdCanvas.Child, MiniatureLibrary.Miniatura.ITipoMiniatura.Ph_ContiguoEmbedded, Utility.SizeSafe(brdCanvas.ActualWidth, brdCanvas.ActualHeight), Libro.Pagine[Index].DesMese, GetModeDrawPage(Index), new List<FrameworkElement>() {
                            (FrameworkElement)brdCrocini.Parent,
                            maskCopertina.IsVisible ? maskCopertina : null,
                            rsctIncertezza,
                            rsctIncertezzap
                        }, Libro.Property.IsBlackWhite ? new Monocromatico() : null);
                                PManager.ShowCanvasStampa((Canvas)brdCanvas.Child, Visibility.Visible, ref el);
                            }
                            // Refreshed for every page kind here, again from PageIndex rather than
                            // Index.
                            imgCurrentPage.Source = Miniature.MiniaturaImage(PageIndex);
                        } catch (Exception e) {
                            System.Diagnostics.Trace.TraceError("007: Errore su FinalizePagina");
                            System.Diagnostics.Trace.Write(e);
                        }
                    }
                }
                PManager.EndFinalizeElements();
                // Only GraficaSfondo children are finalized. PageStato is not changed, and any
                // DragSelector children stay in and are saved.
                foreach (var item in ((Canvas)brdCanvas.Child).Children) {
                    if (item is GraficaSfondo) {
                        ((GraficaSfondo)item).FinalizeGrafica();
                    }
                }

                if (!swapeseguito) {
                    string s = XamlWriter.Save((Canvas)brdCanvas.Child);
                    // When nullable is false, the canvas stays in the border after saving.
                    if (nullable) {
                        brdCanvas.Child = null;
                    }
                    s = s.Replace("fx_RegolazioneColore", "Nulla");
                    s = s.Replace("<Grid.Effect><sel:RegolazioneColore Brightness=\"0\" Contrast=\"1\" Temperature=\"0\" Saturation=\"1\" /></Grid.Effect>", "");
                    Libro.Pagine[Index].XAML = s;
                    // Width and Height come from the border's ActualWidth and ActualHeight; the
                    // other overload reads Width and Height after setDimensionBook.
                    Libro.Pagine[Index].Width = Utility.DimSafe(brdCanvas.ActualWidth);
                    Libro.Pagine[Index].Height = Utility.DimSafe(brdCanvas.ActualHeight);
                    if (PManager != null)
                        Libro.Pagine[Index].Zoom = PManager.ZoomFactor;
                }
                // LastIDFinalize is not touched, so this overload never affects the other one's
                // early return for a repeated index.
                swapeseguito = false;

            } catch (Exception e) {
                // Same error handling as the other overload, except that Modified is set before
                // the page fields are reset.
                System.Diagnostics.Trace.TraceError("007: Errore su FinalizePagina");
                System.Diagnostics.Trace.Write(e);
                MessageBox.Show("Attenzione si è verificato un errore in una pagina, controlla prima di salvare");
                Libro.Pagine[Index].PageStato = IStatoPage.Error;
                PManager.Modified = true;
                Libro.Pagine[Index].XAML = XamlCanvasVuoto;
                Libro.Pagine[Index].Width = Utility.DimSafe(brdCanvas.ActualWidth);
                Libro.Pagine[Index].Height = Utility.DimSafe(brdCanvas.ActualHeight);
                if (PManager != null)
                    Libro.Pagine[Index].Zoom = PManager.ZoomFactor;
            }
        }

        /// <summary>
        /// Chooses the thumbnail draw mode from the page position. The first inner page is index 1,
        /// or 0 when wizardagenda is positive. Only when PosPrimaPagina is Sx does that index give
        /// FrontPage and the last index give BackPage. Example with 10 pages, Sx and wizardagenda
        /// 0: index 1 is FrontPage, index 9 is BackPage, and indexes 0 and 2–8 are FaceOff. Any
        /// other PosPrimaPagina makes every index FaceOff.
        /// </summary>
        public MiniatureLibrary.ModePage GetModeDrawPage(int Index) {
            int indiceprima = 1;
            if (wizardagenda > 0) {
                indiceprima = 0;
            }

            // The FrontPage test runs first, so an index that is both first and last gets
            // FrontPage. For example, with 2 pages and wizardagenda 0, index 1 is FrontPage, not
            // BackPage.
            if (Index == indiceprima && Libro.PosPrimaPagina == PosPrimaPagina.Sx) {
                return MiniatureLibrary.ModePage.FrontPage;
            }
            if (Index == (Libro.Pagine.Count - 1) && Libro.PosPrimaPagina == PosPrimaPagina.Sx) {
                return MiniatureLibrary.ModePage.BackPage;
            }
            return MiniatureLibrary.ModePage.FaceOff;
        }
        #endregion

    }
}
