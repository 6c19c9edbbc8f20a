/*
 * Keeps the book composer's cover overlay, page thumbnails, spine width and logo areas in step
 * with the book model (Libro) and the active order. AggiornaMaskCopertina picks the overlay image
 * for a page from several sources in turn. It can start a download through Loader and subscribe
 * Download_DownloadProgress, which re-shows the overlay and clears fileMaskCopertina once a
 * download reaches 100%. SyncMiniature re-renders or deletes thumbnails until their count matches
 * the page count. DorsoWidth resizes the cover model around the spine and returns a width in
 * pixels. addRectLogo uses sinktobrush to draw the logo rectangles on the crop-mark grid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.IO;
using System.Xml.Linq;
using System.Windows.Threading;

using CommonData;
using CommonData.StoreElement;
using ImageUtility;
using PhotoLoader;
using PyInfoData;

using TorvoLin.ViewModel;
using TorvoLin.Manager;
using CalroBex;
using CalroBex.StoreElement;
using CalroBex.LibriElement;
using MiniatureLibrary;
using System.Drawing;
using FileTransfer;
using ShaderEffectLibrary;
using GarbeRel;
using System.Runtime.Remoting;
using Image = System.Windows.Controls.Image;
using Size = System.Windows.Size;
using Brush = System.Windows.Media.Brush;
using Path = System.IO.Path;

using Utility = CommonData.Utility;

namespace TorvoLin.Composer {
    /// <summary>
    /// Interaction logic for BookComposer.xaml
    /// </summary>
    public partial class BookComposer : Window, System.IDisposable {

        /// <summary>
        /// Subscribed by AggiornaMaskCopertina whenever an overlay is chosen; it acts only at 100%
        /// progress and then unsubscribes, so each subscription is handled once.
        /// </summary>
        void Download_DownloadProgress(object sender, FileTransfer.Download.DownloadFileProgressEventArgs e)
        {
            if (e.ProgressPercentange >= 100)
            {
                Loader.downloader.DownloadProgress -= Download_DownloadProgress;

                // && binds tighter than ||, so the overlay is re-shown when the file now exists,
                // or on the cover page (index 0) while a pending name is still recorded.
                if (File.Exists(fileMaskCopertina) || PageIndex == 0 && fileMaskCopertina != "")
                {
                    maskCopertina.Visibility = System.Windows.Visibility.Visible;
                    rsctIncertezza.Visibility = System.Windows.Visibility.Visible;
                    rsctIncertezzap.Visibility = System.Windows.Visibility.Collapsed;
                    viewMessageBottom.Visibility = System.Windows.Visibility.Collapsed;
                    viewMessageTop.Visibility = System.Windows.Visibility.Collapsed;
                    viewMessageLeft.Visibility = System.Windows.Visibility.Collapsed;
                    viewMessageRight.Visibility = System.Windows.Visibility.Collapsed;
                }

                // Cleared in every case at 100%, so a later completed download cannot re-show the
                // overlay until AggiornaMaskCopertina records a new file name.
                fileMaskCopertina = "";
            }
        }

        /// <summary>
        /// Runs only when the page count and the thumbnail count differ. Missing thumbnails are
        /// rendered from the extra pages, and surplus ones are removed from the end.
        /// </summary>
        private void SyncMiniature()
        {
            if (Libro.Pagine.Count != Miniature.Count)
            {
                
                // Answering No returns before any change, so both lists stay misaligned and
                // Modified is not set.
                if (MessageBox.Show("Sembra che dall'ultima volta ci sia un disallinemento di pagine.\nRiprovo ad allinearle?", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    return;
                }

                if (Libro.Pagine.Count > Miniature.Count)
                {
                    // Only the pages past the last existing thumbnail are rendered; indexes
                    // already present are not redrawn.
                    for (int i = Miniature.Count; i < Libro.Pagine.Count; i++)
                    {
                        // Each page is loaded into its own throwaway canvas, not into the
                        // on-screen editor canvas.
                        Canvas cnv = TorvoLin.LibriElement.PageBaseManager.LoadPage(Libro.Pagine[i],(int) DPIBase,new TorvoLin.Manager.SyncManager());

                        // Converts the page surface from centimetres to pixels: 21 cm at a DPIBase
                        // of 300 gives 21 / 2.54 * 300 ≈ 2480 px.
                        Size size = new Size(Libro.Pagine[i].Modello.SuperficieCM.Width / 2.54 * DPIBase, Libro.Pagine[i].Modello.SuperficieCM.Height / 2.54 * DPIBase);
                        cnv.Arrange(new Rect(0, 0, size.Width, size.Height));
                        cnv.Measure(Utility.SizeSafe(size.Width, size.Height));
                        // Thumbnail layout follows the order's page divider: Left by default,
                        // Right for Retro or QueryRetro, Full for Fronte. Calendars always end up
                        // Left because that check comes last and overrides the others.
                        Miniatura.ITipoMiniatura typeMiniatura = Miniatura.ITipoMiniatura.Left;

                        if (App.ActiveOrdine.Info.DivisorePagine == IDivisorePagine.Retro || OrdineLibro.Info.DivisorePagine == IDivisorePagine.QueryRetro)
                        {
                            typeMiniatura = Miniatura.ITipoMiniatura.Right;
                        }

                        if (App.ActiveOrdine.Info.DivisorePagine == IDivisorePagine.Fronte)
                        {
                            typeMiniatura = Miniatura.ITipoMiniatura.Full;
                        }

                        if (Libro.IsCalendario)
                        {
                            typeMiniatura = Miniatura.ITipoMiniatura.Left;
                        }

                        List<FrameworkElement> lstElementRemoveFinalize = new List<FrameworkElement>();
                        // Called with Collapsed before the snapshot and with Visible after it,
                        // sharing the same list by ref, so the two calls bracket the thumbnail
                        // render.
                        PManager.ShowCanvasStampa(cnv, Visibility.Collapsed, ref lstElementRemoveFinalize);


                        // The list names overlay elements to leave out of the thumbnail; the cover
                        // mask is in it only while visible, otherwise the entry is null.
                        // Black-and-white books get a Monocromatico effect.
                        Miniature.SetMiniatura(i, cnv,typeMiniatura , size, Libro.Pagine[i].DesMese, GetModeDrawPage(i),new List<FrameworkElement>() { brdCrocini.Parent as FrameworkElement, maskCopertina.IsVisible == true ? maskCopertina : null, rsctIncertezza, rsctIncertezzap }, Libro.Property.IsBlackWhite == true ? new Monocromatico() : null);

                        PManager.ShowCanvasStampa(cnv, Visibility.Visible, ref lstElementRemoveFinalize);



                        //faccio terminare eventuali operazioni in corso su questi elementi
                        foreach (var element in cnv.Children)
                        {
                            // Each ZentazoElement is finalized before the children are cleared, so
                            // no work on it is left running once the canvas is dropped.
                            if (element is ZentazoElement)
                            {
                                ((ZentazoElement)element).BeginFinalize();
                                ((ZentazoElement)element).EndFinalize();
                            }
                        }

                        cnv.Children.Clear();
                        cnv = null;
                    }
                }
                else if (Libro.Pagine.Count < Miniature.Count)
                {
                    // Deletes from the end, one at a time, until the counts match, so the first
                    // thumbnails keep their indexes.
                    while (Miniature.Count != Libro.Pagine.Count)
                    {
                        Miniature.DeleteMiniatura(Miniature.Count - 1);
                    }
                }

                // Flags the composition as changed after either path, since the thumbnail set now
                // differs from what was last saved.
                if (PManager != null)
                {
                    PManager.Modified = true;
                }
            }
        }

        /// <summary>
        /// Chooses the overlay for page index in fixed stages: locked-element setup, the order or
        /// page cover, the page's top graphic, the order's top graphic, and finally the sub-format
        /// mask. ismaskon records whether any stage found an image, and that decides the final
        /// visibility and the download subscription.
        /// </summary>
        private void AggiornaMaskCopertina(int index)
        {
            // Set by every stage that assigns an overlay; later stages test it or simply overwrite
            // the Source.
            bool ismaskon = false;

            // The overlay never takes mouse input, so clicks reach the page elements underneath.
            maskCopertina.IsHitTestVisible = false;


            //se l'elemento è bloccato allora non mostro mascheratura e carico sfondo
            if (Libro.Property.ElementoBloccato != null)
            {
                if (Libro.Property.ElementoBloccato.UsePageIndex)
                {
                    // With a page-indexed lock, the lock graphics are loaded and the crop marks,
                    // caption and edge messages are hidden, keeping only the uncertainty rectangle
                    // with no margin.
                    LoadGraficheLock(index);

                    brdCrocini.Visibility = System.Windows.Visibility.Collapsed;
                    rsctIncertezza.Margin = new Thickness(0);
                    rsctIncertezza.Visibility = System.Windows.Visibility.Visible;
                    rsctIncertezzap.Visibility = System.Windows.Visibility.Collapsed;
                    viewMessageBottom.Visibility = System.Windows.Visibility.Collapsed;
                    viewMessageTop.Visibility = System.Windows.Visibility.Collapsed;
                    viewMessageLeft.Visibility = System.Windows.Visibility.Collapsed;
                    viewMessageRight.Visibility = System.Windows.Visibility.Collapsed;
                    maskCopertina.Stretch = Stretch.UniformToFill;
                    txtCaption.Visibility = System.Windows.Visibility.Collapsed;
                }

                // Without OnlyCopertina the lock graphic may go on any page; with it, only on a
                // Copertina page.
                bool iscopertina = true;
                if (Libro.Property.ElementoBloccato.OnlyCopertina)
                {
                    iscopertina = Libro.Pagine[index] is Copertina;
                }

                // Only the first locked graphic is assigned, and only when the page has none yet
                // (IDGraficaBRIVOBEXTop == 0), so an existing choice is kept.
                if (App.graficheLockModel != null && App.graficheLockModel.GraficheLockImage != null && App.graficheLockModel.GraficheLockImage.Count > 0 & iscopertina == true
                    && Libro.Pagine[index].IDGraficaBRIVOBEXTop == 0)
                {
                    // Only the first image of the lock model is used.
                    Libro.Pagine[index].IDGraficaBRIVOBEXTop = App.graficheLockModel.GraficheLockImage[0].IDGrafica;
                    if (brdFotoLockHelp.IsVisible == false && IsGadgetComposer == false)
                    {
                        // The help panel is not reopened when already visible, and never in the
                        // gadget composer.
                        SetPageFotoLock(false);
                    }
                }
            }


            //recupero dalla pagina se prodotto fotolibro analogico oppure sfondo salvato su PDF
            //recupero dal carrello ordine
            //modifica ordine in carrello
            if ((App.ActiveOrdine.IDCopertina != 0 || Libro.Pagine[index].IDGraficaTop != 0) && ElementManager.IsDesignComposition == false)
            {
                if (Libro.Pagine[index].Tipo == BaseType.Copertina)
                {

                    // On a cover page, the page's graphic is replaced by the order's cover ID
                    // whenever the two differ and the order has one.
                    if (App.ActiveOrdine.IDCopertina != Libro.Pagine[index].IDGraficaTop && OrdineLibro.IDCopertina != 0)
                    {
                        Libro.Pagine[index].IDGraficaTop = OrdineLibro.IDCopertina;
                    }

                    // A fresh CopertineVM is created on each call, so the overlay's data context
                    // always reflects the current selection.
                    maskCopertina.DataContext = new CopertineVM();
                    ((CopertineVM)maskCopertina.DataContext).CopertinaSelezionata = CopertineManager.GetCopertina(Libro.Pagine[index].IDGraficaTop);
                    if (((CopertineVM)maskCopertina.DataContext).ShowMaskCopertinaPro(App.Listino.GetNodoByFormato(Libro.Formato)) == true)
                    {
                        CopertineVM cvm = ((CopertineVM)maskCopertina.DataContext);
                        // The mask is looked up by the grandparent node of the selected cover
                        // together with the format's price-list node.
                        Nodo categoriecopertina = (Nodo)cvm.CopertinaSelezionata.Parent.Parent;
                        FileDownloadInfo filecopertina = CopertineManager.GetMaskCopertina(App.Listino.GetNodoByFormato(Libro.Formato), categoriecopertina);

                        if (filecopertina != null)
                        {
                            // Recorded before SetSource so Download_DownloadProgress can tell
                            // whether this file arrived.
                            fileMaskCopertina = filecopertina.NomeFile;
                            lock (this)
                            {
                                Loader.SetSource(maskCopertina, filecopertina);
                            }

                            ismaskon = true;
                            maskCopertina.InvalidateMeasure();
                            maskCopertina.InvalidateArrange();
                            maskCopertina.Visibility = System.Windows.Visibility.Visible;
                            brdCrocini.Visibility = System.Windows.Visibility.Collapsed;
                            rsctIncertezza.Margin = new Thickness(0);
                            rsctIncertezza.Visibility = System.Windows.Visibility.Visible;
                            rsctIncertezzap.Visibility = System.Windows.Visibility.Collapsed;
                            viewMessageBottom.Visibility = System.Windows.Visibility.Collapsed;
                            viewMessageTop.Visibility = System.Windows.Visibility.Collapsed;
                            viewMessageLeft.Visibility = System.Windows.Visibility.Collapsed;
                            viewMessageRight.Visibility = System.Windows.Visibility.Collapsed;
                        }
                    }
                }
                else
                {
                    // Non-cover pages in this branch get no overlay, and ismaskon stays false.
                    maskCopertina.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            else if (Libro.Pagine[PageIndex].IDGraficaBRIVOBEXTop != 0)
            {
                // The page's top-graphic ID is resolved first in the graphics price list.
                GraficaWithImage gi = App.ListinoGrafiche.GetGraficaElements(Libro.Pagine[index].IDGraficaBRIVOBEXTop);

                //se non trovo l'immagine con il codice cercoin "per esempio" quella già caricate
                if (gi == null && App.graficheModel != null)
                {
                    // Falls back to the loaded graphics model only when no element is locked. If
                    // it has no images yet, the first calendar category is loaded first.
                    if (Libro.Property.ElementoBloccato == null)
                    {
                        if (App.graficheModel.GraficheImage == null && App.graficheModel.CategorieCalendariBRIVOBEX.Count > 0)
                        {
                            App.graficheModel.SetDataImage(App.graficheModel.CategorieCalendariBRIVOBEX[0].CategoryPath);
                        }
                        gi = App.graficheModel.GraficheImage.Where(x => x.IDGrafica == Libro.Pagine[index].IDGraficaBRIVOBEXTop).FirstOrDefault();
                    }
                }

                if (gi == null  && !string.IsNullOrWhiteSpace(Libro.PagineLockate))
                {
                    // A further lookup is made only when PagineLockate contains the page index
                    // followed by ";".
                    if (Libro.PagineLockate.Contains(index + ";"))
                    {
                        gi = App.ListinoGrafiche.GetGraficaElements(Libro.Pagine[index].IDGraficaBRIVOBEXTop);
                    }
                }



                if (gi != null)
                {
                    FileDownloadInfo f = new FileDownloadInfo();

                    //posso avere solo una lock senza mascherina per questo ci deve essere il controllo sulla maschera null
                    if (gi.Maschera2Info == null)
                    {
                        f.NomeFile = Path.Combine(FileTypeInfo.GetDirectory(gi.GraficaInfo.TipoFile), gi.GraficaInfo.NomeFile);
                        f.TipoFile = SyncFileType.LocalFile;
                    }
                    else
                    {
                        Image immagine = new Image();
                        FileDownloadInfo graficaFile = new FileDownloadInfo();
                        graficaFile.NomeFile = Path.Combine(FileTypeInfo.GetDirectory(gi.GraficaInfo.TipoFile), gi.GraficaInfo.NomeFile);
                        graficaFile.TipoFile = SyncFileType.LocalFile;
                        immagine.SetDisplayOption(DisplayOptions.AutoDownloadFromUrl);
                        if (!File.Exists(graficaFile.NomeFile))
                        {
                            lock (this)
                            {
                                Loader.SetSource(immagine, graficaFile);
                            }
                        }

                        f.NomeFile = Path.Combine(FileTypeInfo.GetDirectory(gi.Maschera2Info.TipoFile), gi.Maschera2Info.NomeFile);
                        f.TipoFile = SyncFileType.LocalFileMask;
                    }



                    ismaskon = true;

                    // A missing file is downloaded through Loader as LocalFile and its name
                    // recorded for the progress handler; a file already on disk is decoded
                    // directly.
                    if (!File.Exists(f.NomeFile))
                    {
                        maskCopertina.Visibility = System.Windows.Visibility.Visible;
                        f.TipoFile = SyncFileType.LocalFile;
                        fileMaskCopertina = f.NomeFile;
                        lock (this)
                        {
                            Loader.SetSource(maskCopertina, f);
                        }
                    }
                    else
                    {
                        maskCopertina.Source = ImageUtility.ImageManipulation.ImageFromString(f.NomeFile);
                    }

                    maskCopertina.InvalidateMeasure();
                    maskCopertina.InvalidateArrange();
                    maskCopertina.Visibility = System.Windows.Visibility.Visible;

                    // Selecting an overlay here also checks the BCompoaser toggle.
                    BCompoaser.IsChecked = true;
                }
                else if (string.IsNullOrEmpty(Libro.Pagine[PageIndex].NomeGraficaTop) == false)
                {
                    FileDownloadInfo f = new FileDownloadInfo();
                    // The path is built from the order's NomeGraficaTop, although the branch is
                    // entered by the page's NomeGraficaTop.
                    f.NomeFile = Path.Combine(FileTypeInfo.GetDirectory(SyncFileType.LocalFile), OrdineLibro.Info.NomeGraficaTop);
                    f.TipoFile = SyncFileType.LocalFile;

                    maskCopertina.Stretch = Stretch.Fill;
                    ismaskon = true;

                    if (!File.Exists(f.NomeFile))
                    {
                        // Same download-or-load-from-disk choice as above, with the overlay
                        // stretched to fill.
                        fileMaskCopertina = f.NomeFile;
                        f.TipoFile = SyncFileType.LocalFile;
                        fileMaskCopertina = f.NomeFile;
                        lock (this)
                        {
                            Loader.SetSource(maskCopertina, f);
                        }
                    }
                    else
                    {
                        maskCopertina.Source = ImageUtility.ImageManipulation.ImageFromString(f.NomeFile);
                    }
                    maskCopertina.Visibility = System.Windows.Visibility.Visible;
                }
            }


            // An order-level top graphic is applied after all earlier stages, so it replaces any
            // Source they set.
            if (App.ActiveOrdine != null && App.ActiveOrdine.Info != null && App.ActiveOrdine.Info.IDGraficaTop != 0)
            {
                FileDownloadInfo f = new FileDownloadInfo();
                f.NomeFile = Path.Combine(FileTypeInfo.GetDirectory(SyncFileType.LocalFile), OrdineLibro.Info.NomeGraficaTop);
                f.TipoFile = SyncFileType.LocalFile;

                ismaskon = true;

                if (!File.Exists(f.NomeFile))
                {
                    f.TipoFile = SyncFileType.LocalFile;
                    fileMaskCopertina = f.NomeFile;
                    lock (this)
                    {
                        Loader.SetSource(maskCopertina, f);
                    }
                }
                else
                {
                    maskCopertina.Source = ImageUtility.ImageManipulation.ImageFromString(f.NomeFile);
                }

                maskCopertina.Stretch = Stretch.Fill;

                maskCopertina.InvalidateMeasure();
                maskCopertina.InvalidateArrange();

                brdCrocini.Visibility = System.Windows.Visibility.Collapsed;
                rsctIncertezza.Margin = new Thickness(0);
                rsctIncertezza.Visibility = System.Windows.Visibility.Visible;
                rsctIncertezzap.Visibility = System.Windows.Visibility.Collapsed;
                viewMessageBottom.Visibility = System.Windows.Visibility.Collapsed;
                viewMessageTop.Visibility = System.Windows.Visibility.Collapsed;
                viewMessageLeft.Visibility = System.Windows.Visibility.Collapsed;
                viewMessageRight.Visibility = System.Windows.Visibility.Collapsed;


                maskCopertina.Visibility = System.Windows.Visibility.Visible;
            }


            // The sub-format's ImgMaskOn is used only when no earlier stage produced an overlay.
            if (ismaskon == false)
            {

                SubItemsFormato SubFormato = GetSubDettSelected(FormatoCorrente);

                if (SubFormato != null && SubFormato.ImgMaskOn != null
                    && string.IsNullOrEmpty(SubFormato.ImgMaskOn.NomeFile) == false)
                {
                    ismaskon = true;

                    maskCopertina.Stretch = Stretch.Fill;


                    Loader.SetSource(maskCopertina, SubFormato.ImgMaskOn);
                    maskCopertina.Visibility = Visibility.Visible;
                    brdCrocini.Visibility = System.Windows.Visibility.Collapsed;
                    rsctIncertezza.Margin = new Thickness(0);
                    rsctIncertezza.Visibility = Visibility.Visible;
                    rsctIncertezzap.Visibility = Visibility.Collapsed;
                    viewMessageBottom.Visibility = System.Windows.Visibility.Collapsed;
                    viewMessageTop.Visibility = System.Windows.Visibility.Collapsed;
                    viewMessageLeft.Visibility = Visibility.Collapsed;
                    viewMessageRight.Visibility = System.Windows.Visibility.Collapsed;

                    // The opacity-mask file is passed to Loader with an Image that is never shown.
                    if (SubFormato.ImgOpacityMask != null)
                        Loader.SetSource(new Image(), SubFormato.ImgOpacityMask);
                }
            }


            // With no overlay, the mask and the delete-background control are hidden and no file
            // is left pending. Otherwise the progress handler is subscribed so a pending download
            // can re-show the overlay when it finishes.
            if (ismaskon == false)
            {
                maskCopertina.Visibility = System.Windows.Visibility.Collapsed;
                Elimina_Sfondo.Visibility = System.Windows.Visibility.Collapsed;
                fileMaskCopertina = "";
            }
            else
            {
                Loader.downloader.DownloadProgress += Download_DownloadProgress;
                maskCopertina.InvalidateMeasure();
                maskCopertina.InvalidateArrange();
                maskCopertina.Visibility = System.Windows.Visibility.Visible;
                Elimina_Sfondo.Visibility = System.Windows.Visibility.Visible;
            }

            // An empty page opened while the theme tab is visible resets the product theme to the
            // first model.
            if (tabTema.Visibility == System.Windows.Visibility.Visible && Libro.Pagine[PageIndex].PageStato == IStatoPage.Empity)
            {
                App.storeViewModel.TemaProdotto = App.storeViewModel.TemaModelli[0];
            }

            // Calendars always use UniformToFill, whatever stretch an earlier stage set.
            if (Libro.IsCalendario)
            {
                maskCopertina.Stretch = Stretch.UniformToFill;
            }

            // When the photo-frame tab is visible it is selected and the lock-graphics tab is
            // hidden.
            if ( tabFotoquadro.Visibility == System.Windows.Visibility.Visible)
            {
                tabGraficheLock.Visibility = System.Windows.Visibility.Collapsed;
                menu.SelectedItem = tabFotoquadro;
            }

           // With a locked element the object group is shown, except on the cover page (index 0)
           // of an OnlyCopertina lock and on any other page that does not allow text boxes.
           if (Libro.Property.ElementoBloccato != null)
            {
                grpObj.Visibility = System.Windows.Visibility.Visible;

                if (Libro.Property.ElementoBloccato.OnlyCopertina && PageIndex == 0)
                {
                    grpObj.Visibility = System.Windows.Visibility.Collapsed;
                }

                if (PageIndex != 0 && !Libro.Property.ElementoBloccato.AddTextBox)
                {
                    grpObj.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Sets the current FaceOff page's format to a fixed ID when esito is true, or to 0 when
        /// false, and refreshes its thumbnail. The page at PageIndex must be a FaceOff, otherwise
        /// the casts below throw.
        /// </summary>
        private void faceoffgriffecomposer_SyncPrimaDedica(object sender, bool esito)
        {
            idprimadedica = 10135;
            if (!esito)
            {
                idprimadedica = 0;
            }


            List<FrameworkElement> lstElementRemoveFinalize = new List<FrameworkElement>();
            PManager.ShowCanvasStampa((Canvas)brdCanvas.Child, Visibility.Collapsed, ref lstElementRemoveFinalize);


            // The thumbnail is taken from the live editor canvas, with the same excluded overlays
            // as in SyncMiniature.
            Miniature.SetMiniatura(PageIndex, (Canvas)brdCanvas.Child, Miniatura.ITipoMiniatura.FaceOffPrimaDedica, Utility.SizeSafe(brdCanvas.Width, brdCanvas.Height), "", GetModeDrawPage(PageIndex), new List<FrameworkElement>() { brdCrocini.Parent as FrameworkElement, maskCopertina.IsVisible == true ? maskCopertina : null, rsctIncertezza, rsctIncertezzap }, Libro.Property.IsBlackWhite == true ? new Monocromatico() : null);


            PManager.ShowCanvasStampa((Canvas)brdCanvas.Child, Visibility.Visible, ref lstElementRemoveFinalize);


            ((FaceOff)Libro.Pagine[PageIndex]).IdFormato = idprimadedica;
            ((FaceOff)Libro.Pagine[PageIndex]).FaceoffStyle = FaceOff.StyleType.FaceoffPrimaDedica;
        }


        /// <summary>
        /// Constant zero.
        /// </summary>
        double spessore
        {
            get { return 0d; }
        }

        /// <summary>
        /// For the cover (index 0) it computes the spine width, resizes the cover model and returns
        /// the spine in pixels. For other pages it returns a fixed value chosen by the order's page
        /// divider. An index outside the pages returns 0 before any model or UI change.
        /// </summary>
        double DorsoWidth(int index)
        {
            if (index < 0 || index > Libro.Pagine.Count - 1)
                return 0d;

            double totalWidth = 0d;


            // A cover type of "no" skips all spine and cover sizing; comparisons ignore case.
            if (Libro.Property != null && Libro.Property.TipoCopertina.ToLower() != "no")
            {

                double w = 0;
                double h = 0;
                if (Libro.Property.TipoCopertina.ToLower() != "fixed")
                {
                    // For any type other than "rig" and "morb", DorsoRigido keeps whatever value
                    // it already holds before it is added below.
                    if (Libro.Property.TipoCopertina.ToLower() == "rig")
                    {
                        DorsoRigido = 4; //3mm pvc
                        w = MCopRigidaW;
                        h = MCopRigidaH;
                    }
                    else if (Libro.Property.TipoCopertina.ToLower() == "morb")
                    {
                        DorsoRigido = 0;
                        w = 0;
                        h = 0;
                    }

                    //spessore dorso calcolato
                    totalWidth = (float)Libro.getSpessoreDorso(App.Listino) + DorsoRigido;

                    // "step" covers ignore the calculated thickness: 5 when there are 20 pages or
                    // fewer besides the cover, 10 otherwise.
                    if (Libro.Property.TipoCopertina.ToLower() == "step")
                    {
                        DorsoRigido = 0;
                        w = 0;
                        h = 0;


                        if ((Libro.Pagine.Count - 1) <= 20)
                        {
                            totalWidth = 5;
                        }
                        else 
                        {
                            totalWidth =10;
                        }


                    }
                }
                // Only the cover page is resized, using the spine computed above.
                if (index == 0)
                {
                    //recupero il formato singola pagina + spazio tra le pagine 
                    SizeF sizec = new SizeF();
                    if (Libro.Property.TipoCopertina.ToLower() != "fixed")
                    {
                        // Page 1 is the reference page, or page 2 when page 1 is a FaceOff.
                        int vv = 1;

                        if (Libro.Pagine.Count > 1 && Libro.Pagine[1] is FaceOff)
                        {
                            vv++;
                        }

                        // copertinaWidth and copertinaHeight are filled only while still NaN, so
                        // the first values found are kept on later calls. The width is doubled
                        // when the first position holds a cover spread.
                        if (double.IsNaN(copertinaWidth) && vv < Libro.Pagine.Count)
                        {
                            copertinaWidth = CommonData.Utility.DimSafe(Libro.Pagine[vv].Modello.SuperficieCM.Width);
                            if (Libro.PosPrimaPagina == PosPrimaPagina.CopertinaPagina || Libro.PosPrimaPagina == PosPrimaPagina.SoloCopertina)
                                copertinaWidth *= 2;
                        }

                        if (double.IsNaN(copertinaHeight) && vv < Libro.Pagine.Count)
                            copertinaHeight = Libro.Pagine[vv].Modello.SuperficieCM.Height;

                        if (!double.IsNaN(copertinaWidth) && !double.IsNaN(copertinaHeight))
                        {
                            // Cover = page width + spine in cm + rigid-cover extra. A 21 cm page
                            // doubled to 42, with a 12 mm spine, gives 42 + 1.2 + MCopRigidaW.
                            sizec = new SizeF((float)copertinaWidth + (float)(totalWidth / 10d) + 0 + (float)w, (float)copertinaHeight + 0 + (float)h);

                            Libro.Copertina.Modello.SuperficieCM = sizec;
                            // The sheet keeps its offset and shrinks by that offset on both sides,
                            // so the margins stay equal.
                            Libro.Copertina.Modello.FoglioCM = new RectangleF(Libro.Copertina.Modello.FoglioCM.Location, new SizeF(sizec.Width - Libro.Copertina.Modello.FoglioCM.Left * 2, sizec.Height - Libro.Copertina.Modello.FoglioCM.Top * 2));
                        }
                    }
                    else
                    {
                        //già definita a questa misura il tutto
                        totalWidth = Libro.Copertina.DorsoCM.Width * 10;
                    }


                    // Puts the cover object into slot 0 so the page list uses the resized cover.
                    Libro.Pagine[0] = Libro.Copertina;

                }
            }


            // Both customise buttons are hidden and the crop marks rearranged only once the window
            // is loaded.
            if (IsLoaded == true)
            {
                btnPersDorso.Visibility = System.Windows.Visibility.Collapsed;
                btnPersCornice.Visibility = System.Windows.Visibility.Collapsed;
                ArrangeCrocini(index);
            }

            if (index == 0 && Libro.Property.TipoCopertina.ToLower() != "no")
            {
                // Stored on the cover model in centimetres: 12 mm becomes 1.2.
                Libro.Pagine[0].Modello.DorsoWidth = CommonData.Utility.DimSafe(totalWidth / 10d);

                if (Libro.Pagine[0].Modello.DorsoWidth > 0)
                {
                    // The spine button appears only for a non-zero spine. The frame button
                    // replaces it only in theme composition with a cover frame defined.
                    btnPersDorso.Visibility = System.Windows.Visibility.Visible;
                }

                if (Libro.Property.QuadroCopertina != null)
                {
                    if (ElementManager.IsTemaComposition == true)
                    {
                        btnPersCornice.Visibility = System.Windows.Visibility.Visible;
                        btnPersDorso.Visibility = System.Windows.Visibility.Collapsed;

                    }
                    else
                    {
                        btnPersCornice.Visibility = System.Windows.Visibility.Collapsed;
                    }
                }
                else
                {
                    btnPersCornice.Visibility = System.Windows.Visibility.Collapsed;
                }

                // Converts millimetres to pixels: 12 mm at a DPIBase of 300 gives 1.2 * 300 / 2.54
                // ≈ 141.7.
                return (totalWidth / 10d) * DPIBase / 2.54;
            }

            // Non-cover pages, and a cover of type "no", get a constant per divider. With more
            // than one page, Fronte, QueryRetro and FronteRetro each have their own value, and 50
            // applies otherwise.
            if (Libro.Pagine.Count > 1)
            {

                if (App.ActiveOrdine.Info.DivisorePagine == IDivisorePagine.Fronte)
                {
                    return 1;
                }


                if (App.ActiveOrdine.Info.DivisorePagine == IDivisorePagine.QueryRetro)
                {
                    return 1.25;
                }

                if (App.ActiveOrdine.Info.DivisorePagine == IDivisorePagine.FronteRetro)
                {
                    return 75.600;
                }

                return 50;//mm
            }
            else
            {
                if (App.ActiveOrdine.Info.DivisorePagine == IDivisorePagine.FronteRetro)
                {
                    return 75.600;
                }

                if (App.ActiveOrdine.Info.DivisorePagine == IDivisorePagine.Rilegatura)
                {
                    return 55;//mm
                }
            }

            return 0;
        }





        /// <summary>
        /// Turns an image name from the application's Images folder into an ImageBrush. An empty
        /// name, or an image that fails to load, yields the crop-mark border brush, which
        /// addRectLogo detects by reference.
        /// </summary>
        private Brush sinktobrush(string sink)
        {
            if (sink == "") return brdCrocini.BorderBrush;

            Uri uri = new Uri("pack://application:,,,/TorvoLin;component/Images/" + sink);
            BitmapImage i = new BitmapImage();
            
            
            i.BeginInit();
            i.CreateOptions = BitmapCreateOptions.DelayCreation |
                BitmapCreateOptions.IgnoreColorProfile;
            // OnLoad reads the whole image at load time, so the brush does not keep the resource
            // stream open.
            i.CacheOption = BitmapCacheOption.OnLoad;
            i.UriSource = uri;
            i.EndInit();

            // A frozen image cannot change afterwards, which lets WPF share it without tracking
            // changes.
            if (i.CanFreeze)
            {
                i.Freeze();
            }

            try
            {
                // Reading Width forces the delayed image to decode inside the try, so a missing or
                // unreadable resource falls into the catch instead of failing later.
                double s = i.Width;

                return new ImageBrush(i);

            }

            catch
            {
                return brdCrocini.BorderBrush;
            }

        }
        /// <summary>
        /// Redraws the logo areas on the crop-mark grid. A null list returns at once, leaving the
        /// previous rectangles in place.
        /// </summary>
        private void addRectLogo(List<DataRect> ls)
        {

            if (ls == null)
            {
                return;
            }

            //cancello precendenti
            List<UIElement> childremove = new List<UIElement>();
            // The children are copied first because the grid's collection cannot be changed while
            // it is being enumerated.
            foreach (UIElement el in gridCrocini.Children)
            {
                childremove.Add(el);
            }

            foreach (FrameworkElement el in childremove)
            {
                // Only elements this method added, whose tag contains "sysbrd", are removed.
                if (el.Tag != null && el.Tag.ToString().Contains("sysbrd"))
                {
                    gridCrocini.Children.Remove(el);
                }
            }


            // Areas are drawn on a Copertina page, on the first page of a calendar or agenda, or
            // on any page when InfoLogoBarcode is set.
            if (Libro.Pagine[PageIndex] is Copertina || ((PageIndex == 0 && Libro.IsCalendario)
                || ((PageIndex == 0 && Libro.IsAgenda || Libro.InfoLogoBarcode))))
            {
                foreach (var datirect in ls.Where(x => x.IsEmpity == false))
                {

                    Border dt = new Border();
                    // The tag number is the area's position in the whole list, empty areas
                    // included.
                    dt.Tag = "sysbrd" + ls.IndexOf(datirect);
                    dt.VerticalAlignment = VerticalAlignment.Top;
                    dt.HorizontalAlignment = HorizontalAlignment.Left;
                    Grid.SetColumn(dt, 1);
                    Grid.SetRow(dt, 1);

                    gridCrocini.Children.Add(dt);
                    dt.ToolTip = "Le tue immagini in questa area saranno coperte dal logo Jalretix";

                    // Area offsets and sizes are in centimetres and converted to pixels: X = 2 at
                    // a DPIBase of 300 gives a 236 px left margin.
                    dt.Margin = new Thickness(datirect.Area.X * DPIBase / 2.54,
                                  datirect.Area.Y * DPIBase / 2.54, 0, 0);

                    dt.Width = Utility.DimSafe(datirect.Area.Width * DPIBase / 2.54);
                    dt.Height = Utility.DimSafe(datirect.Area.Height * DPIBase / 2.54);
                    dt.Background = sinktobrush(datirect.SynkableImage);

                    // A fallback brush means no image was found, so the area is outlined in red
                    // instead.
                    if (dt.Background == brdCrocini.BorderBrush)
                    {


                        // A NaN zoom is reset to 1 so the thickness below is a real number.
                        if (double.IsNaN(PManager.ZoomFactor))
                        {
                            PManager.ZoomFactor = 1;
                        }


                        // Dividing by the zoom keeps the outline about one screen pixel wide: at
                        // zoom 2 the thickness is 0.5.
                        dt.BorderThickness = new Thickness(1 / PManager.ZoomFactor);
                        dt.BorderBrush = new SolidColorBrush(Colors.Red);
                    }
                    else
                    {
                        // Areas that do have an image are hidden when the page asks to ignore the
                        // cover logo.
                        if (Libro.Pagine[PageIndex].IgnoraLogoCoverInfoAggiuntive)
                        {
                            dt.Visibility = System.Windows.Visibility.Collapsed;
                        }
                    }
                }
            }
        }
    }
}   
