/*
 * Handles drag and drop in the book composer window. Dropping onto a page thumbnail does one of
 * three things: it reorders pages, it loads that page for a dragged photo, or it loads the page
 * and applies a dragged background or design. Dragging over the page canvas shows the RSfondo
 * overlay, whose Layout follows the pointer, and a drop on the canvas picks clip art, backgrounds,
 * layouts, PDF import or designs from the payload's first dictionary key. DragEnter adds RSfondo
 * to the canvas, DragOver updates its Layout, and DragLeave or ApplicaSfondo removes it again.
 * ApplicaSfondo reads the Layout that DragOver last set to decide which existing backgrounds to
 * delete and where the new one goes. ScaricaLayout gets a layout preview on a background task and
 * passes the local or downloaded file to caricalayoutsync.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using CalroBex;
using CalroBex.LibriElement;
using GarbeRel;
using System.IO;
using TorvoLin.ViewModel;
using Stream = System.IO.Stream;
using System.Threading.Tasks;
using ImageUtility;
using System.Windows.Media.Animation;
using MiniatureLibrary;
using TorvoLin.Manager;
using System.Diagnostics;
using TorvoLin.GraficheElement;
namespace TorvoLin.Composer
{
    public partial class BookComposer : Window
    {
        /// <summary>
        /// Runs when something is dropped on a page thumbnail, where e.OldIndex is the dragged
        /// thumbnail and e.CurrentIndex the one under the drop. A Dictionary&lt;string, int&gt;
        /// payload swaps pages, a photo-path payload loads the target page for autocomposition, and
        /// a graphics payload loads the target page and applies a background or design to it.
        /// </summary>
        private void Miniature_DragPage(object sender, PageDragEventArgs e)
        {
            
            // Agenda and calendar products refuse every kind of thumbnail drop, including
            // graphics, because this check runs before the payload is read.
            if (Libro.IsAgenda || Libro.IsCalendario)
            {
                MessageBox.Show("Per questo prodotto non puoi effettuare lo scambio pagina");
                return;
            }
            // A negative source index is clamped to 0 so the Libro.Pagine lookups in the swap
            // condition below do not go out of range.
            if (e.OldIndex < 0) e.OldIndex = 0;

            // Exactly one of these four is expected to end up non-null; they are tried in this
            // order and each later read happens only when all earlier ones returned null.
            Dictionary<string, List<object>> dati = null;
            Dictionary<string, List<string>> datiok = null;
            Dictionary<string, int> datiswap = null;
            Dictionary<string, List<string[]>> PathFoto = null;
            try
            {
                dati = (Dictionary<string, List<object>>)e.Event.Data.GetData(typeof(Dictionary<string, List<object>>));
                if (dati == null)
                    datiok = (Dictionary<string, List<string>>)e.Event.Data.GetData(typeof(Dictionary<string, List<string>>));
                if (datiok == null && dati == null)
                    datiswap = (Dictionary<string, int>)e.Event.Data.GetData(typeof(Dictionary<string, int>));
                if (datiswap == null && datiok == null && dati == null)
                    PathFoto = (Dictionary<string, List<string[]>>)e.Event.Data.GetData(typeof(Dictionary<string, List<string[]>>));
            }
            catch (Exception error)
            {
                Trace.TraceError("009: Errore su DragMiniatura");
                Trace.Write(error);
            }

            // None of the four payload types matched, so the drop is not one this handler
            // understands.
            if (dati == null && datiok == null && datiswap == null && PathFoto == null) return;

            // The swap happens only when the book is not locked, source and target differ, and
            // neither page is a cover (Copertina) or a FaceOff page, so those pages keep their
            // positions.
            if (datiswap != null && e.OldIndex != e.CurrentIndex && !Libro.IsLibroBloccoto && !(Libro.Pagine[e.OldIndex] is CalroBex.LibriElement.Copertina) && !(Libro.Pagine[e.OldIndex] is CalroBex.LibriElement.FaceOff) && !(Libro.Pagine[e.CurrentIndex] is CalroBex.LibriElement.Copertina) && !(Libro.Pagine[e.CurrentIndex] is CalroBex.LibriElement.FaceOff))
            {
                // Both pages are captured by reference before the list changes, because removing
                // one shifts the indices of everything after it.
                PageBase currentpage = Libro.Pagine[e.OldIndex];
                PageBase newpage = Libro.Pagine[e.CurrentIndex];
                // The moved page lands just before the target page. With pages A–G, old 2 (C) and
                // current 5 (F): removing C puts F at 4, inserting at 4 gives A B D E C F G.
                // Moving F from 5 to 2 gives A B F C D E G.
                Libro.Pagine.Remove(currentpage);
                Libro.Pagine.Insert(Libro.Pagine.IndexOf(newpage), currentpage);
                // The thumbnail strip is swapped with the same indices so it stays in step with
                // Libro.Pagine.
                Miniature.SwapMiniatura(e.OldIndex, e.CurrentIndex);
                // Marks the project as changed and sets swapeseguito, which other parts of the
                // composer read after a swap.
                PManager.Modified = true;
                this.swapeseguito = true;
                Miniature.SelezionaMiniatura(e.CurrentIndex);
            }
            else if (PathFoto != null)
            {
                // A dragged photo first makes the target page current: its thumbnail is selected,
                // the canvas is cleared and the page XAML is reloaded, sized and decorated.
                Miniature.SelezionaMiniatura(e.CurrentIndex);
                brdCanvas.Child = null;
                LoadPage(Libro.Pagine[e.CurrentIndex].XAML, e.CurrentIndex);
                setDimensionBook(e.CurrentIndex);
                graficaPagina(e.CurrentIndex);
                AggiornaStatoIndicatori(false);
                this.setDimensionBook(e.CurrentIndex);
                // With a locked-graphics model present the photo drop is refused, and the composer
                // toggle is checked before returning.
                if (App.graficheLockModel.GraficheLockImage != null)
                {
                    MessageBox.Show("operazione non consentita");
                    this.BCompoaser.IsChecked = true;
                    return;
                }
                // Drop position and thumbnail size are read from the Border that raised the event,
                // so the sender must be a Border whose DataContext is a Miniatura.
                var dp = e.Event.GetPosition((Border)sender);
                var sizef = ((Border)sender).ActualHeight;
                var sizel = ((Border)sender).ActualWidth;
                var rateo = brdCanvas.ActualWidth / sizel;
                List<UIElement> UIBK = new List<UIElement>();
                List<UIElement> UIFR = new List<UIElement>();
                var min = (Miniatura)((Border)sender).DataContext;
                // ODrag on the thumbnail model is reset to 0 at the start of the drop; it is set
                // to 0.5 only after autocomposition starts.
                min.ODrag = 0;
                if (App.graficheLockModel.GraficheLockImage != null && PManager.CountFoto(false).Count == 0 && App.graficheLockModel.GraficheLockImage.Count > 0)
                    {
                        int projid = 0;
                        // With more than one locked graphic, one is picked at random; with exactly
                        // one, index 0 is used.
                        if (App.graficheLockModel.GraficheLockImage.Count > 1)
                            projid = new Random().Next(App.graficheLockModel.GraficheLockImage.Count - 1);
                        CommonData.FileDownloadInfo di = new CommonData.FileDownloadInfo();
                        di.NomeFile = System.IO.Path.Combine(CommonData.FileTypeInfo.GetDirectory(App.graficheLockModel.GraficheLockImage[projid].GraficaInfo.TipoFile, CommonData.TipoFileDownload.GrafichePreview),App.graficheLockModel.GraficheLockImage[0].GraficaInfo.NomeFile);
                        
                        // A preview missing on disk is loaded asynchronously through PhotoLoader,
                        // and its path is kept in fileMaskCopertina. An existing file is loaded
                        // into maskCopertina at once.
                        if (!System.IO.File.Exists(di.NomeFile))
                        {
                            di.TipoFile = CommonData.SyncFileType.Grafiche;
                            this.fileMaskCopertina = di.NomeFile; 
                            lock (this)
                            {   
                                PhotoLoader.Loader.SetSource(this.maskCopertina, di);
                            }
                        }
                        else
                        {
                            maskCopertina.Source = ImageUtility.ImageManipulation.ImageFromString(di.NomeFile, false);
                        }
                        // The mask is re-measured and made visible whichever loading path was
                        // taken above.
                        this.maskCopertina.InvalidateMeasure();
                        this.maskCopertina.InvalidateArrange();
                        this.maskCopertina.Visibility = Visibility.Visible;
                        // Starts autocomposition with the chosen graphic, using the first path of
                        // the first entry under the "fotos" key as the photo.
                        CaricaAutocomposizioneInfo(App.graficheLockModel.GraficheLockImage[projid], true, PathFoto["fotos"][0][0], true);
                        min.ODrag = 0.5;
                    }
                    else this.BCompoaser.IsChecked = true;
                // The photo branch always returns here, so the composer-toggle logic that follows
                // other branches does not apply to it.
                return;
      
            }
            else
            {
           
                // For a background or design payload, the target page is loaded as the current
                // page first, so the graphic is applied to that page rather than to the one being
                // edited.
                Miniature.SelezionaMiniatura(e.CurrentIndex);
                brdCanvas.Child = null;

                LoadPage(Libro.Pagine[e.CurrentIndex].XAML, e.CurrentIndex);
                setDimensionBook(e.CurrentIndex);
                graficaPagina(e.CurrentIndex);
                AggiornaStatoIndicatori(false);
                this.setDimensionBook(e.CurrentIndex);
                if (dati != null)
                {
                    var min = (Miniatura)((Border)sender).DataContext;

                    min.ODrag = 0;
                    // Only the first dictionary key is examined; Contains matches any key that
                    // starts with the graphics prefix, such as image, colour or halftone
                    // backgrounds.
                    if (dati.Keys.ToList()[0].Contains("py:Grafiche"))
                    {
                        // A thumbnail drop has no pointer position on the canvas, so the layout is
                        // forced to full-width (Orizzontale) before ApplicaSfondo reads it.
                        this.RSfondo.Layout = CommonData.GraficheLayout.Orizzontale;
                        ApplicaSfondo(dati); 
                    }
                    else if (dati.Keys.ToList()[0].Contains("py:MioDesign"))
                    {
                        ApplicaMioDesign(dati["py:MioDesign"][0].ToString());
              
                    }
                    
                }
            }
        }

        /// <summary>
        /// Runs while a payload is dragged over the page canvas and updates RSfondo.Layout, which
        /// ApplicaSfondo later uses to place the background. Only Dictionary&lt;string,
        /// List&lt;object&gt;&gt; payloads are considered.
        /// </summary>
        private void BookComposer_DragOver(object sender, DragEventArgs e)
        {
            Dictionary<string, List<object>> dati = null;
            try
            {
                dati = (Dictionary<string, List<object>>)e.Data.GetData(typeof(Dictionary<string, List<object>>));
            }
            catch (Exception error)
            {
                Trace.TraceError("010: Errore su BookComposer_DragOver");
                Trace.Write(error);
                return;
            }

            if (dati == null) return;

            if (dati.Keys.ToList()[0].Contains("py:Grafiche"))
            {
                // Splits the canvas into three equal vertical strips. For a 900-wide canvas these
                // are x 0–300, 300–600 and 600–900.
                Rect[] rect = new Rect[] { new Rect(0, 0, brdCanvas.ActualWidth / 3, brdCanvas.ActualHeight),
                                            new Rect(brdCanvas.ActualWidth / 3, 0, brdCanvas.ActualWidth / 3, brdCanvas.ActualHeight),
                                            new Rect( 2 * (brdCanvas.ActualWidth / 3), 0, brdCanvas.ActualWidth / 3, brdCanvas.ActualHeight)
                                         };
                // The pointer position is taken relative to the inner Canvas, so brdCanvas.Child
                // must be a Canvas here.
                var pt = e.GetPosition((Canvas)brdCanvas.Child);
                // On any page other than index 0, a book whose first page is placed left or right
                // only allows full-width backgrounds.
                if (PageIndex != 0)
                {
                    if (Libro.PosPrimaPagina == PosPrimaPagina.Sinistra || Libro.PosPrimaPagina == PosPrimaPagina.Destra)
                    {
                        this.RSfondo.Layout = CommonData.GraficheLayout.Orizzontale ;
                        return;
                    }
                }
                // Books with a vertical page divider also only allow full-width backgrounds,
                // whatever the pointer position.
                if (OrdineLibro.Info.DivisorePagine == CommonData.IDivisorePagine.Verticale || OrdineLibro.Info.DivisorePagine == CommonData.IDivisorePagine.VerticalePiatto) 
                {
                    this.RSfondo.Layout = CommonData.GraficheLayout.Orizzontale;
                    return;
                }  
                // The first strip that contains the point wins. Rect.Contains includes edges, so x
                // = 300 on a 900-wide canvas picks strip 0, not strip 1.
                for (int i = 0; i < rect.Length; i++)
                {
                    if (rect[i].Contains(pt))
                    {
                        // The left strip maps to DxCent and the right strip to SxCent; the middle
                        // strip means full width.
                        switch (i)
                        {
                            case 0: 
                                this.RSfondo.Layout = CommonData.GraficheLayout.DxCent;
                                break;
                            case 1:
                                this.RSfondo.Layout = CommonData.GraficheLayout.Orizzontale;
                                break;
                            case 2: 
                                this.RSfondo.Layout = CommonData.GraficheLayout.SxCent;
                                break;
                            default:
                                this.RSfondo.Layout = CommonData.GraficheLayout.Nessuno;
                                break;
                        }
                        break;
                    }
                    else
                        this.RSfondo.Layout = CommonData.GraficheLayout.Nessuno;
                }
            }
            // Design payloads always use a full-width layout, whatever the pointer position.
            if (dati.Keys.ToList()[0].Contains("py:MioDesign"))
            {
                Rect[] rect = new Rect[] { new Rect(0, 0, brdCanvas.ActualWidth, brdCanvas.ActualHeight)};     
                this.RSfondo.Layout = CommonData.GraficheLayout.Orizzontale;
                return;
            }
        }

        /// <summary>
        /// Takes the overlay off the canvas when the drag leaves the canvas, so it does not stay
        /// visible.
        /// </summary>
        private void BookComposer_DragLeave(object sender, DragEventArgs e)
        {
            ((Canvas)brdCanvas.Child).Children.Remove(this.RSfondo);
        }

        /// <summary>
        /// Shows the RSfondo overlay when a background or design payload enters the canvas.
        /// </summary>
        private void BookComposer_DragEnter(object sender, DragEventArgs e)
        {
            ((Canvas)brdCanvas.Child).Children.Remove(this.RSfondo);
            Dictionary<string, List<object>> dati = null;
            try
            {
                dati = (Dictionary<string, List<object>>)e.Data.GetData(typeof(Dictionary<string, List<object>>));
            }
            catch (Exception error)
            {
                Trace.TraceError("011: Errore su BookComposer_DragEnter");
                Trace.Write(error);
            }

            if (dati == null) return;
            // Only graphics and design payloads get the overlay; clip art, layouts and PDFs do
            // not.
            if (!dati.Keys.ToList()[0].Contains("py:Grafiche") && !dati.Keys.ToList()[0].Contains("py:MioDesign")) return;

            // The overlay is drawn above every other canvas element.
            Panel.SetZIndex(RSfondo, int.MaxValue);
            ((Border)RSfondo.Content).Margin = new System.Windows.Thickness(30 / PManager.ZoomFactor);
            ((Border)RSfondo.Content).BorderThickness = new System.Windows.Thickness(1 / PManager.ZoomFactor);

            ((Canvas)brdCanvas.Child).Children.Add(this.RSfondo);

        }

        /// <summary>
        /// Handles a drop on the page canvas and chooses the action from the payload's first key.
        /// Any exception in the outer block ends in a message box and not a crash.
        /// </summary>
        private void BookComposer_Drop(object sender, DragEventArgs e)
        {
            try
            {

                Dictionary<string, List<object>> dati = null;
                try
                {
                    dati = (Dictionary<string, List<object>>)e.Data.GetData(typeof(Dictionary<string, List<object>>));
                }
                catch (Exception error)
                {
                    Trace.TraceError("012: Errore su BookComposer_Drop");
                    Trace.Write(error);
                }

                if (dati == null) return;

                // Stops on an empty dictionary, since each branch below reads the first key by
                // index.
                if (dati.Keys.Count == 0) return;
                if (dati.Keys.ToList()[0].Contains("py:Clip"))
                {
                    // Clip art is added only outside design-composition mode, but the event is
                    // marked handled either way.
                    if (!ElementManager.IsDesignComposition)
                    {
                        try
                        {
                            // The clip string is split on 'æ': part 1 is passed as the first
                            // argument and part 0 as the fourth. The drop point, taken relative to
                            // the canvas child, places the new image.
                            PManager.AggiungiElementoClipArt(dati["py:Clip"][0].ToString().Split('æ')[1], e.GetPosition(brdCanvas.Child), ZentazoElementType.Image, dati["py:Clip"][0].ToString().Split('æ')[0], "");
                        }
                        catch
                        {
                            MessageBox.Show("err 1-1");
                        }
                    }
                    e.Handled = true;
                }

                    else if (dati.Keys.ToList()[0].Contains("py:Grafiche"))
                    {
                        try
                        {
                            ApplicaSfondo(dati);
                        }
                        catch
                        {
                            MessageBox.Show("err 1-1");
                        }
                        e.Handled = true;
                    }

                else if (dati.Keys.ToList()[0].Contains("py:LayOut"))
                {
                    // Applies a layout in this order: the old layout is cleared, the new one is
                    // loaded at the canvas size, and images are put into its placeholders.
                    PManager.ResetLayOut(false, false);
                    lyModel.lyManager.GetFromPath(dati["py:LayOut"][0].ToString()).CaricaGrafica(PManager, CommonData.Utility.SizeSafe(brdCanvas.ActualWidth, brdCanvas.ActualHeight));
                    PManager.LoadImgToSegnaposto(false);
                    // Records the layout path on the current page, then selects only the matching
                    // entry in the layout list.
                    Libro.Pagine[PageIndex].Layout = dati["py:LayOut"][0].ToString();
                    var selectedLayout = lyModel.Layouts.Where(x => x.PathSource == Libro.Pagine[PageIndex].Layout).FirstOrDefault();
                    foreach (var l in lyModel.Layouts)
                        l.Selected = false;
                    if (selectedLayout != null)
                        selectedLayout.Selected = true;
                }
                else if (dati.Keys.ToList()[0].Contains("py:FilePDF"))
                {
                    // Starts each PDF drop with an empty PDFRasterize list.
                    PDFIstruction.Visibility = Visibility.Collapsed;
                    PDFRasterize.Clear();
                    var pdfsel = ((PDFVM)tabPDF.DataContext).PDFs.Where(x => x.File == dati["py:FilePDF"][0].ToString()).FirstOrDefault();
                    if (pdfsel != null)
                    {
                        // An empty DirPDF means this PDF was never rasterized, so a modal LoadPDF
                        // dialog renders it at half the canvas width and the base DPI.
                        if (pdfsel.DirPDF == "")
                        {
                            LoadPDF lpdf = new LoadPDF();
                            lpdf.FileName = dati["py:FilePDF"][0].ToString();
                            lpdf.LibroSize = CommonData.Utility.SizeSafe(brdCanvas.Width / 2, brdCanvas.Height);
                            lpdf.DPIPagina = (int)this.DPIBase;
                            lpdf.Owner = this;
                            lpdf.ShowDialog();

                            PDFRasterize = lpdf.PDFRasterize;
                            
                            // The output directory is remembered only if the dialog produced at
                            // least one page, so a cancelled or failed run is retried on the next
                            // drop.
                            if (PDFRasterize.Count > 0)
                                pdfsel.DirPDF = lpdf.dirPdf;
                        }
                        else
                        {
                            // An already rasterized PDF reuses every file in its directory as the
                            // page list.
                            foreach (var f in Directory.GetFiles(pdfsel.DirPDF))
                                PDFRasterize.Add(f);
                        }

                    }

                    var numpa = PageIndex;
                    // PDFImport is true only when there are pages to import.
                    if (PDFRasterize.Count > 0)
                        PDFImport = true;
                    else
                        PDFImport = false;
                    numpa = PageIndex;
                    // Resets the import panel to "all pages", with the range controls hidden, then
                    // shows the help panel.
                    rbTutte.IsChecked = true;
                    textBox1.Clear();

                    rbTutte.Visibility = Visibility.Visible;
                    rbIntervallo.Visibility = Visibility.Visible;
                    txBdespagine.Visibility = Visibility.Collapsed;
                    textBox1.Visibility = Visibility.Collapsed;
                    btnokdespagine.Visibility = Visibility.Collapsed;
                    brdPDFHelp.Visibility = Visibility.Visible;
                    nomefile.Text = "Il tuo documento è formato da ";

                    {
                        // Uses the singular word for exactly one page and the plural otherwise.
                        if (PDFRasterize.Count == 1)
                            nomefile.Text += PDFRasterize.Count.ToString() + " Pagina";
                        else
                            nomefile.Text += PDFRasterize.Count.ToString() + " Pagine";

                        // Fades the help panel in from fully transparent to opaque over 500 ms.
                        System.Windows.Media.Animation.DoubleAnimation doubleAnimation = new DoubleAnimation();
                        doubleAnimation.Duration = new System.Windows.Duration(new TimeSpan(0, 0,0,0, 500));
                        doubleAnimation.From = 0;
                        doubleAnimation.To = 1;
                        ((Border)brdPDFHelp.Child).BeginAnimation(UIElement.OpacityProperty, doubleAnimation); 
                    }

                }
                else if (dati.Keys.ToList()[0].Contains("py:MioDesign"))
                {
                    ApplicaMioDesign(dati["py:MioDesign"][0].ToString());
                }

                // After any handled drop, the composer toggle is switched on if it is off.
                if (!this.BCompoaser.IsChecked.Value)
                    BCompoaser.IsChecked = true;
            }
            catch
            {
                MessageBox.Show("err 1-1");
            }
        }

        /// <summary>
        /// Adds a background to the current page from a graphics payload and returns it, or returns
        /// null when nothing was added. Every exit path here, including the exception catch, takes
        /// the RSfondo overlay off the canvas.
        /// </summary>
        GraficheElement.GraficaSfondo ApplicaSfondo(Dictionary<string, List<object>> dati)
        {
            try
            {
                // Refuses a missing payload or book, a locked book, a page without canvas content,
                // or design-composition mode.
                if (dati == null || dati.Count == 0 || Libro == null || Libro.IsLibroBloccoto || brdCanvas.Child == null || ElementManager.IsDesignComposition)
                {
                    if (RSfondo != null)
                        ((Canvas)brdCanvas.Child).Children.Remove(RSfondo);
                    return null;
                }
             
                GraficheElement.GraficaSfondo bk = null;
                // With the "apply to all pages" box checked, the background is first applied
                // across the book, and this cannot start from the cover.
                if (cbsftutte.IsChecked.Value)
                { 
                    if (Libro.Pagine[PageIndex] is Copertina)
                    {
                        MessageBox.Show("Funzione applica sfondo a tutte le pagine non disponibile in copertina.\nSe vuoi applicare lo sfondo a tutte le pagine devi iniziare dalla prima pagina del libro ");
                        if (RSfondo != null)
                            ((Canvas)brdCanvas.Child).Children.Remove(RSfondo);
                        return null;
                    }
                    applicasfondoatuttelepagine(dati);
                    // After the whole-book pass, the current page is also treated as full width.
                    RSfondo.Layout = CommonData.GraficheLayout.Orizzontale;
                    // A FaceOff page gets nothing more once the whole-book pass has run.
                    if (Libro.Pagine[PageIndex] is FaceOff)
                        return null;
                }
                // Existing backgrounds are collected first and deleted afterwards, so the Children
                // collection is not changed while it is being enumerated.
                List<GraficheElement.GraficaSfondo> lstbg = new List<GraficaSfondo>();
                foreach (var v in ((Canvas)brdCanvas.Child).Children)
                    if (v is GraficaSfondo)
                        lstbg.Add((GraficaSfondo)v);
                // SxCent deletes SxCent and full-width backgrounds, DxCent deletes DxCent and
                // full-width ones, and full width deletes them all. Nessuno and other layouts
                // delete nothing, so the new background is added beside the old ones.
                if (lstbg.Count > 0)
                    switch (RSfondo.Layout)
                    {
                        case CommonData.GraficheLayout.SxCent:
                            foreach (GraficheElement.GraficaSfondo gb in lstbg)
                                if (gb!=null)
                                    if (gb.Layout == CommonData.GraficheLayout.SxCent|| gb.Layout == CommonData.GraficheLayout.Orizzontale)
                                        gb.EliminaGrafica();
                            break;
                        case CommonData.GraficheLayout.DxCent:
                            foreach (GraficheElement.GraficaSfondo gb in lstbg)
                                if (gb != null)
                                if (gb.Layout == CommonData.GraficheLayout.DxCent || gb.Layout == CommonData.GraficheLayout.Orizzontale)
                                    gb.EliminaGrafica();
                            break;
                        case CommonData.GraficheLayout.Orizzontale:
                            foreach (GraficheElement.GraficaSfondo gb in lstbg)
                                if (gb != null)
                                    gb.EliminaGrafica();
                            break;
                    }

                if (dati.Keys != null && dati.Keys.ToList()[0] != null)
                {
                    if (dati.Keys.ToList()[0] == "py:GraficheImage")
                    {

                        if (dati["py:GraficheImage"][0] != null)
                        {
                            try
                            {
                                // The value is split on the first character of
                                // NodoManager.Separatore: part 0 (fileimgout) is later parsed as
                                // an integer ID and part 1 is the image file.
                                var files = dati["py:GraficheImage"][0].ToString();
                                string fileimgout = files.Split(CalroBex.NodoManager.Separatore.ToCharArray()[0])[0];
                                string fileimg = files.Split(CalroBex.NodoManager.Separatore.ToCharArray()[0])[1];

                                // A second list element is read as CommonData.GraficaWithImage.
                                // When it has a layout, the image becomes the page mask and
                                // autocomposition starts instead of adding a background.
                                if (dati["py:GraficheImage"].Count > 1)
                                {
                                    if (((CommonData.GraficaWithImage)dati["py:GraficheImage"][1]).HasLayout)
                                    {
                                        
                                        CommonData.FileDownloadInfo di = new CommonData.FileDownloadInfo();
                                        di.NomeFile = fileimg;
                                        di.TipoFile = CommonData.SyncFileType.Grafiche;
                                        // A missing file is loaded asynchronously into
                                        // maskCopertina through PhotoLoader; an existing file is
                                        // set as the mask source at once.
                                        if (!System.IO.File.Exists(di.NomeFile))
                                        {
                                            di.TipoFile = CommonData.SyncFileType.Grafiche;
                                            this.fileMaskCopertina = di.NomeFile;
                                            lock (this)
                                            {
                                                PhotoLoader.Loader.SetSource(this.maskCopertina, di);
                                            }
                                        }
                                        else
                                        

                                            maskCopertina.Source = ImageUtility.ImageManipulation.ImageFromString(di.NomeFile, false);
                                            
                                            // Only the source assignment above belongs to the
                                            // else. These lines run in both cases, so the mask is
                                            // shown and the page's top-graphic ID is parsed from
                                            // fileimgout either way.
                                            maskCopertina.Visibility = Visibility.Visible;
                                            maskCopertina.InvalidateMeasure();
                                            maskCopertina.InvalidateArrange();
                                            maskCopertina.Stretch = System.Windows.Media.Stretch.Fill;
                                            Libro.Pagine[PageIndex].IDGraficaBRIVOBEXTop = Convert.ToInt32(fileimgout);
                                        
                                        Elimina_Sfondo.Visibility = Visibility.Visible;
                                        // Autocomposition starts with an empty photo path, and the
                                        // method returns null because no background element was
                                        // added.
                                        CaricaAutocomposizioneInfo((CommonData.GraficaWithImage)dati["py:GraficheImage"][1], true, "", true);
                                        if (this.RSfondo != null)
                                            ((Canvas)brdCanvas.Child).Children.Remove(this.RSfondo);
                                        return null; 
                                    }
                                // Without a layout, or without a second element, the image becomes
                                // a background the size of the canvas.
                                bk = new GraficheElement.GraficaSfondo(fileimgout, fileimg)
                                {
                                    Layout = CommonData.GraficheLayout.Orizzontale, 
                                    Width = CommonData.Utility.DimSafe(brdCanvas.ActualWidth),
                                    Height = CommonData.Utility.DimSafe(brdCanvas.ActualHeight),
                                    Reflection = false
                                    };
                                }
                                else
                                    bk = new GraficheElement.GraficaSfondo(fileimgout, fileimg)
                                    {
                                        Layout = CommonData.GraficheLayout.Orizzontale,
                                        Width = CommonData.Utility.DimSafe(brdCanvas.ActualWidth),
                                        Height = CommonData.Utility.DimSafe(brdCanvas.ActualHeight),
                                        Reflection = false
                                    };
                            }
                            catch (Exception) { }
                        }
                    }
                    else if (dati.Keys.ToList()[0] == "py:GraficheColor")
                    {
                        // A colour payload must hold a Brush; a wrong type throws in the cast, the
                        // exception is swallowed, and no background is added.
                        if (dati["py:GraficheColor"][0] != null)
                        {
                            try
                            {
                                bk = new GraficheElement.GraficaSfondo((System.Windows.Media.Brush)dati["py:GraficheColor"][0])
                                {
                                    Layout = CommonData.GraficheLayout.Orizzontale,
                                    Width = CommonData.Utility.DimSafe(brdCanvas.ActualWidth),
                                    Height = CommonData.Utility.DimSafe(brdCanvas.ActualHeight),
                                    Reflection = false
                                };
                            }
                            catch (Exception) { }
                        }

                    }
                    else if (dati.Keys.ToList()[0] == "py:GraficheHaltoImage")
                    {
                        if (dati["py:GraficheHaltoImage"][0] != null)
                        {
                            try
                            {
                                var files = dati["py:GraficheHaltoImage"][0].ToString();
                                // Halftone images have no ID, so "-1" is passed in place of one.
                                string fileimgout = "-1";
                                bk = new GraficheElement.GraficaSfondo(fileimgout, files)
                                {
                                    Layout = CommonData.GraficheLayout.Orizzontale,
                                    Width = CommonData.Utility.DimSafe(brdCanvas.ActualWidth),
                                    Height = CommonData.Utility.DimSafe(brdCanvas.ActualHeight),
                                    Reflection = false
                                };
                            }
                            catch (Exception) { }
                        }
                    }

                    // Nothing is added when no known key matched or the element failed to build.
                    if (bk != null)
                    {
                        ((Canvas)brdCanvas.Child).Children.Add(bk);
                        // The Layout is overwritten after the element is added, using the value
                        // DragOver last set on RSfondo, so the initializer's full-width value is
                        // only a default.
                        bk.Layout = RSfondo.Layout;
                        // The element's menu is built for the current zoom, and it is disabled
                        // when the book has a theme.
                        bk.InitMenu(PManager.ZoomFactor);
                        if (TemaLibro != null)
                            bk.DisableMenu = true;
                        // Marks the project as changed.
                        PManager.Modified = true;
                        PManager.LastIDFinalize = -100;
                    }
                }

                if (RSfondo != null)
                    ((Canvas)brdCanvas.Child).Children.Remove(RSfondo);

                // noRefreshInApplicaSfondo skips the page refresh for one call only, because it is
                // reset to false right after.
                if (!noRefreshInApplicaSfondo)
                    RefreshPagina(PageIndex);

                noRefreshInApplicaSfondo = false;
                return bk;
            }
            catch (Exception) { }
            return null;
        }

        /// <summary>
        /// Makes sure a layout preview file is on disk, then loads it through caricalayoutsync. The
        /// work runs on a task stored in autocomposizioneToken.MainTask.
        /// </summary>
        public void ScaricaLayout(CommonData.FileDownloadInfo layout, bool addfoto = false, string pathFoto = "")
        {
            Func<object, int> OttieniListinoInfo = (object obj) =>
            {
                // Path.Combine with a single element returns the preview directory for the
                // layout's file type, and the layout file name is then appended to it.
                string nomefile = System.IO.Path.Combine(new string[] { CommonData.FileTypeInfo.GetDirectory(layout.TipoFile, CommonData.TipoFileDownload.GrafichePreview) });
                nomefile = System.IO.Path.Combine(nomefile, layout.NomeFile);
                // A missing file is downloaded with Download_DownloadComplete as the callback.
                // That callback reads AddFoto and DragPathFoto from autocomposizioneToken, not
                // this method's addfoto and pathFoto arguments.
                if (!File.Exists(nomefile))
                {
                    try
                    {
                        App.ScaricaFile(new CommonData.FileDownloadInfo() { NomeFile = nomefile, IDFile = layout.IDFile, TipoFile = layout.TipoFile }, nomefile, Download_DownloadComplete);
                    }
                    catch (Exception e)
                    {
                        // A failed download request is only written to the trace, and the lambda
                        // still returns normally.
                        System.Diagnostics.Trace.TraceError("Errore download listino: " + e.Message);
                        System.Diagnostics.Trace.WriteLine(e);
                    }
                }
                else
                {
                    // An existing preview is loaded directly from this background task with the
                    // caller's arguments.
                    caricalayoutsync(nomefile, addfoto, pathFoto, true);
                }

                // The return value only satisfies the Func<object, int> shape that
                // Task<int>.Factory.StartNew needs.
                return 0;

            };
            autocomposizioneToken.MainTask = Task<int>.Factory.StartNew(OttieniListinoInfo, 0);



        }

        /// <summary>
        /// Runs when a layout preview download finishes and loads the downloaded file as a layout.
        /// </summary>
        void Download_DownloadComplete(object sender, FileTransfer.Download.DownloadFileCompleteEventArgs e)
        {
            try
            {
                // The handler unsubscribes itself first, so it reacts to one completed download
                // per subscription.
                App.Download.DownloadComplete -= new EventHandler<FileTransfer.Download.DownloadFileCompleteEventArgs>(Download_DownloadComplete);
                // The load is queued on the main window's dispatcher, so caricalayoutsync runs on
                // the UI thread. Errors raised before queuing are swallowed.
                App.h5Main.Dispatcher.BeginInvoke(new Action(() =>
                {
                    caricalayoutsync(e.DownloadedFile.NomeFile, autocomposizioneToken.AddFoto, autocomposizioneToken.DragPathFoto, true);
                }));
            }
            catch (Exception)
            { }
        }

    }
}
