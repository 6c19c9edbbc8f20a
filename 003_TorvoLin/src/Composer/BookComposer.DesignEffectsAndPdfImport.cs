/*
 * Handles the composer window's mouse, keyboard and progress events for design effects,
 * backgrounds, photo selection and dragging, and PDF page import. Effect and background clicks
 * toggle flags on shared models, then apply the matching TopEffect entry through PManager or open
 * the theme popup. Photo and effect drags carry a dictionary payload keyed "fotos" or
 * "py:Effetti". A PDF import pairs rasterized images with book pages, starts one thread per page,
 * and finishes in pbPDF_ValueChanged once the bar reaches its maximum. TRACE is defined so the
 * Trace calls in the import error path are compiled in.
 */
#define TRACE
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.Windows.Xps.Packaging;
using System.Windows.Threading;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Threading;
using System.ComponentModel;
using System.Text.RegularExpressions;
using CommonData;
using FolderBrowser;
using TorvoLin.ViewModel;
using GarbeRel;
using CalroBex;


using System.Diagnostics;

using TorvoLin.Manager;
using System.Windows.Interop;
using System.Windows.Media.Media3D;

using System.Windows.Resources;
using System.Runtime.Serialization.Json;
using System.Drawing.Printing;
using RenteTor;
namespace TorvoLin.Composer
{
    /// <summary>
    /// Finestra principale di JalreTix
    /// </summary>
    public partial class BookComposer
    {
        #region Effetto foto design

        /// <summary>
        /// Evento shose/chose effetto design
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void CheckDesignEffect_MouseLeftBottonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Resets PManager's design state before the flags are recomputed and an effect is
            // reapplied.
            PManager.ResetPerDesign();
            // Each of the six blocks has the same toggle rule: a flag that is off turns on only if
            // the sender's Tag matches its index, and a flag that is on is always turned off. At
            // most one flag ends up true per click. For example, with BordoEffect on, clicking Tag
            // "1" gives Bordo false and Ombra true, while clicking Tag "0" again leaves every flag
            // false.
            if (!lyModel.BordoEffect)
            {
                lyModel.BordoEffect = (sender as FrameworkElement).Tag.ToString() == "0";
            }
            else
                lyModel.BordoEffect = false;
            if (!lyModel.OmbraEffect)
            {
                lyModel.OmbraEffect = (sender as FrameworkElement).Tag.ToString() == "1";
            }
            else
                lyModel.OmbraEffect = false;
            if (!lyModel.BordoOmbraEffect)
            {
                lyModel.BordoOmbraEffect = (sender as FrameworkElement).Tag.ToString() == "2";
            }
            else
                lyModel.BordoOmbraEffect = false;
            if (!lyModel.VuotoEffect)
            {
                lyModel.VuotoEffect = (sender as FrameworkElement).Tag.ToString() == "3";
            }
            else
                lyModel.VuotoEffect = false;
            if (!lyModel.AltriEffect)
            {
                lyModel.AltriEffect = (sender as FrameworkElement).Tag.ToString() == "4";
            }
            else
                lyModel.AltriEffect = false;

            if (!lyModel.TuttiEffect)
            {
                lyModel.TuttiEffect = (sender as FrameworkElement).Tag.ToString() == "5";
            }
            else
                lyModel.TuttiEffect = false;

            // In "Tema >" mode the whole-theme option does not apply anything. It opens TemiPop
            // next to brdSelTemaGen, bound to App.TemiViewModel, and clears TuttiEffect so
            // ApplicaTema is not reached on this click.
            if (lyModel.TuttiEffect && lyModel.TuttiTitolo == "Tema >")
            {
                this.TemiPop.Placement = System.Windows.Controls.Primitives.PlacementMode.RelativePoint;
                this.TemiPop.DataContext = App.TemiViewModel;
                this.TemiPop.PlacementTarget = brdSelTemaGen;
                this.TemiPop.IsOpen = true;
                lyModel.TuttiEffect = false;
            }
            // Keeps one option always selected: when every flag is off, for example after clicking
            // the active one, VuotoEffect becomes the current choice.
            if (!lyModel.OmbraEffect && !lyModel.BordoEffect && !lyModel.BordoOmbraEffect && !lyModel.VuotoEffect && !lyModel.AltriEffect && !lyModel.TuttiEffect)
            {
                lyModel.VuotoEffect = true;
            }
            // Maps the active flag to a TopEffect entry by DisplayName. FirstOrDefault passes null
            // when no entry has that name. VuotoEffect and AltriEffect apply nothing here.
            if (lyModel.BordoEffect)
            {
                PManager.ApplicaEffettoDesign((brdEffect.DataContext as EffectVM).TopEffect.Where(x => x.DisplayName == "Bordino bianco").FirstOrDefault());
            }
            if (lyModel.OmbraEffect)
            {
                PManager.ApplicaEffettoDesign((brdEffect.DataContext as EffectVM).TopEffect.Where(x => x.DisplayName == "Ombra").FirstOrDefault());
            }
            if (lyModel.BordoOmbraEffect)
            {
                PManager.ApplicaEffettoDesign((brdEffect.DataContext as EffectVM).TopEffect.Where(x => x.DisplayName == "Ombra + bordino").FirstOrDefault());
            }
            if (lyModel.TuttiEffect)
            {
                // TemiPop.Tag holds the theme to apply; the as-cast gives null when Tag is not a
                // Tema.
                ApplicaTema(TemiPop.Tag as Tema);
            }
        }
        #endregion
        #region Cambio sfondo
        /// <summary>
        /// Cambio Sfondo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void CheckSfondo_MouseLeftBottonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Uses the same toggle rule as the design effects for the three background categories
            // (Tag "0", "1", "2") on the SfondiModel behind sfondiSelected.
            if (!(sfondiSelected.DataContext as SfondiModel).ColoriSelected)
            {
                (sfondiSelected.DataContext as SfondiModel).ColoriSelected = (sender as FrameworkElement).Tag.ToString() == "0";
            }
            else
                (sfondiSelected.DataContext as SfondiModel).ColoriSelected = false;
            if (!(sfondiSelected.DataContext as SfondiModel).JalretixSelected)
            {
                (sfondiSelected.DataContext as SfondiModel).JalretixSelected = (sender as FrameworkElement).Tag.ToString() == "1";
            }
            else
                (sfondiSelected.DataContext as SfondiModel).JalretixSelected = false;
            if (!(sfondiSelected.DataContext as SfondiModel).PhotoSelected)
            {
                (sfondiSelected.DataContext as SfondiModel).PhotoSelected = (sender as FrameworkElement).Tag.ToString() == "2";
            }
            else
                (sfondiSelected.DataContext as SfondiModel).PhotoSelected = false;
            // The "all" checkbox mirrors whether any background category is still selected after
            // the toggle.
            cbsftutte.IsChecked = (sfondiSelected.DataContext as SfondiModel).ColoriSelected || (sfondiSelected.DataContext as SfondiModel).JalretixSelected || (sfondiSelected.DataContext as SfondiModel).PhotoSelected;
        }
        #endregion

        #region Effetto drag
        /// <summary>
        /// Effetto drag design eena scrivania
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void EffectDesign_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Stays null for any Tag other than "0", "1" or "2", so the drag payload then carries
            // a null effect.
            InfoTopEffect effect = null;
            // Captures the mouse and stores effectPoint before the drag so later mouse handlers
            // see this element as the source.
            System.Windows.Input.Mouse.Capture(sender as IInputElement);
            effectPoint = e.GetPosition(sender as IInputElement);
            if ((sender as FrameworkElement).Tag.ToString() == "0")
            {
                effect = (brdEffect.DataContext as EffectVM).TopEffect.Where(x => x.DisplayName == "Bordino bianco").FirstOrDefault();
            }
            if ((sender as FrameworkElement).Tag.ToString() == "1")
            {
                effect = (brdEffect.DataContext as EffectVM).TopEffect.Where(x => x.DisplayName == "Ombra").FirstOrDefault();
            }
            if ((sender as FrameworkElement).Tag.ToString() == "2")
            {
                effect = (brdEffect.DataContext as EffectVM).TopEffect.Where(x => x.DisplayName == "Ombra + bordino").FirstOrDefault();
            }
            (sender as FrameworkElement).GiveFeedback += new GiveFeedbackEventHandler(BookComposer_GiveFeedback);
            DragDropEffects allowedEffects = DragDropEffects.Move;
            Dictionary<string, List<GarbeRel.EffectViewItem>> dataEffect = new Dictionary<string, List<EffectViewItem>>();
            // Drop targets look the effect up under the "py:Effetti" key as a one-item list.
            dataEffect.Add("py:Effetti", new List<GarbeRel.EffectViewItem>() { effect });
            if (sender == null)
                return;
            // DoDragDrop blocks until the drag ends, so the code below runs only after a drop or
            // cancel.
            DragDrop.DoDragDrop(sender as UIElement, dataEffect, allowedEffects);
            // effectclick is cleared by BookComposer_GiveFeedback whenever a Move effect is
            // reported. If it is still true, the press is treated as a click, and the effect goes
            // straight onto every selected element after its Effect and CorniceAttiva are reset.
            if (effectclick && PManager.SelectedElement != null && PManager.SelectedElement.Count >= 0)
            {
                foreach (ZentazoElement element in PManager.SelectedElement)
                {
                    element.Effect = null;
                    element.CorniceAttiva = false;
                    element.ApplicaEffetto(effect);
                }
            }
        }
        /// <summary>
        /// GiveFeedback fires repeatedly during the drag; a Move effect means the pointer is over a
        /// target that accepts the effect.
        /// </summary>
        void BookComposer_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            if (e.Effects == DragDropEffects.Move)
            {
                effectclick = false;
            }
        }
        #endregion

        #region MiniatureLibrary

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            brdChiediHelp.Visibility = Visibility.Hidden;
        }
        private void ZoomIn_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            MessageBox.Show("Resta fermo con il mouse sulla lente di ingrandimento per avere i dettagli della foto");
        }
        private void ZoomIn_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // openToolTip may not have been opened yet, hence the null check.
            if (openToolTip != null)
                openToolTip.IsOpen = false;
        }
        /// <summary>
        /// On release after a recorded press (fotoIsDown) with no Ctrl or Shift held, every other
        /// photo is deselected. A plain click on one item of a multi-selection therefore ends with
        /// only that item selected.
        /// </summary>
        private void ContentPresenter_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (fotoIsDown)
            {
               if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl) && !Keyboard.IsKeyDown(Key.LeftShift) && !Keyboard.IsKeyDown(Key.RightShift))
                    {
                for (int i = 0; i < (Fotos.DataContext as FotosVM).Fotos.Count; i++)
                {
                       
                            if ((Fotos.DataContext as FotosVM).Fotos[i] != (sender as FrameworkElement).DataContext)
                            {

                        (Fotos.DataContext as FotosVM).Fotos[i].Selected = false;
                    }
                }
                }
                // Cleared here so the collapse above happens once per press.
                fotoIsDown = false;
            }
            (sender as FrameworkElement).DataContext.GetType().GetProperty("Selected").SetValue((sender as FrameworkElement).DataContext, true, null);

            var o = ((FolderBrowser.PhotoBrowser)((System.Windows.FrameworkElement)sender).DataContext);

            // Pixel sizes are filled in on first use, and only for single photos. Multi-photo
            // items keep a zero width or height.
            if (o.PxWidth == 0 || o.PxHeight == 0)
            {
                if (!o.IsMultiFoto)
                {
                    var dimensions = ImageHelper.GetDimensions(o.FullPath, 0);
                    o.PxWidth = dimensions.Width;
                    o.PxHeight = dimensions.Height;
                }
            }
            // A photo whose FullPath no longer exists is reported and removed from the Fotos
            // collection.
            if (((System.Windows.FrameworkElement)sender).DataContext != null && !File.Exists((sender as FrameworkElement).DataContext.GetType().GetProperty("FullPath").GetValue((sender as FrameworkElement).DataContext, null) as string))
            {
                MessageBox.Show("la foto " + (sender as FrameworkElement).DataContext.GetType().GetProperty("FullPath").GetValue((sender as FrameworkElement).DataContext, null) + " è stata spostata e/o eliminata sarà pertanto eliminato dall'archivio delle foto");
                (Fotos.DataContext as FotosVM).Fotos.Remove((((System.Windows.FrameworkElement)sender).DataContext as FolderBrowser.PhotoBrowser));
                return;
            }
        }
        private void ContentPresenter_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {

        }
        /// <summary>
        /// A missing file is handled first and returns before any selection change or drag starts.
        /// </summary>
        private void ContentPresenter_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if ((sender as FrameworkElement).DataContext != null && !File.Exists((sender as FrameworkElement).DataContext.GetType().GetProperty("FullPath").GetValue((sender as FrameworkElement).DataContext, null) as string))
            {
                MessageBox.Show("la foto " + (sender as FrameworkElement).DataContext.GetType().GetProperty("FullPath").GetValue((sender as FrameworkElement).DataContext, null) + " è stata spostata e/o eliminata sarà pertanto eliminato dall'archivio delle foto");
                (Fotos.DataContext as FotosVM).Fotos.Remove((((System.Windows.FrameworkElement)sender).DataContext as FolderBrowser.PhotoBrowser));
                return;
            }

            // cnt and selected are read before anything changes, so the branch below depends on
            // the state at the moment of the press.
            int cnt = (Fotos.DataContext as FotosVM).Fotos.Where(x => x.Selected == true).ToList().Count;
            bool selected = (bool)(sender as FrameworkElement).DataContext.GetType().GetProperty("Selected").GetValue((sender as FrameworkElement).DataContext, null);

            // A plain press, with no Ctrl or Shift, clears every other photo first.
            if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl) && !Keyboard.IsKeyDown(Key.LeftShift) && !Keyboard.IsKeyDown(Key.RightShift))
            {
                for (int i = 0; i < (Fotos.DataContext as FotosVM).Fotos.Count; i++)
                {
                    if ((Fotos.DataContext as FotosVM).Fotos[i] != (sender as FrameworkElement).DataContext)
                    {
                        (Fotos.DataContext as FotosVM).Fotos[i].Selected = false;
                    }
                }
            }
            // A plain press on an item that was part of a multi-selection (cnt > 1) keeps it
            // selected; any other plain press toggles it. With Ctrl or Shift only this item is
            // toggled. For example, a plain press on the only selected photo (cnt 1) deselects it.
            if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl) && !Keyboard.IsKeyDown(Key.LeftShift) && !Keyboard.IsKeyDown(Key.RightShift))
            {
                if (cnt > 1 && selected)
                {
                    if (selected)
                    {
                        (sender as FrameworkElement).DataContext.GetType().GetProperty("Selected").SetValue((sender as FrameworkElement).DataContext, true, null);
                    }
                }
                else
                {
                    (sender as FrameworkElement).DataContext.GetType().GetProperty("Selected").SetValue((sender as FrameworkElement).DataContext, !(bool)(sender as FrameworkElement).DataContext.GetType().GetProperty("Selected").GetValue((sender as FrameworkElement).DataContext, null), null);
                }
            }
            else
            {
                (sender as FrameworkElement).DataContext.GetType().GetProperty("Selected").SetValue((sender as FrameworkElement).DataContext, !selected, null);
            }
            (Fotos.DataContext as FotosVM).Notifica("AttivaDeseleziona");
            // Records the start point and sets fotoIsDown so the mouse-up handler can collapse the
            // selection.
            startPointFoto = Mouse.GetPosition(e.Source as FrameworkElement);
            fotoIsDown = true;
            DragDropEffects allowedEffects = DragDropEffects.Move;
            // The "fotos" payload holds one array per selected photo. Multi-photo items give
            // [FullPath, ShowPath, width, height, KeyFile]. Single items give [FullPath, FullPath,
            // KeyFile, "", "~pyqrcode:" + TestoQRCode], so receivers must tell the two layouts
            // apart.
            Dictionary<string, List<string[]>> data = new Dictionary<string, List<string[]>>();
            data.Add("fotos", new List<string[]>());
            foreach (var p in (Fotos.DataContext as FotosVM).Fotos.Where(x => x.Selected == true))
            {
                if (p.IsMultiFoto == true)
                {
                    data["fotos"].Add(new string[] { p.FullPath, p.ShowPath, p.PxWidth.ToString(), p.PxHeight.ToString(), p.KeyFile });
                }
                else
                {
                    data["fotos"].Add(new string[] { p.FullPath, p.FullPath, p.KeyFile, "","~pyqrcode:"+p.TestoQRCode });
                }
            }
            //Se sender è null non deve fare il DragDrop.
            if (sender == null)
                return;
            // Builds a drag cursor from the photo's ShowPath. Exceptions from the cursor or the
            // drag are swallowed, leaving the selection as set above.
            try
            {
                CursorManager.CursorHelper.CreateCursor((FrameworkElement)sender, ((FolderBrowser.PhotoBrowser)((System.Windows.FrameworkElement)sender).DataContext).ShowPath);
                DragDrop.DoDragDrop(sender as UIElement, data, allowedEffects);
            }catch { }
        }
        #endregion
        #region FotoBrowser

        private void Button_Click_4(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Clears both Selected and HelpSelected on every photo of tabFoto's FotosVM, empties
        /// ImagesCheckHelp, then reloads the layouts through loadLays.
        /// </summary>
        private void Deselect_All_Click(object sender, RoutedEventArgs e)
        {
            foreach (FolderBrowser.PhotoBrowser el in (tabFoto.DataContext as FotosVM).Fotos)
            {
                el.Selected = false;
                el.HelpSelected = false;
            }
            ImagesCheckHelp.Clear();
            loadLays();
        }
        #endregion

        #region PDFPage
        /// <summary>
        /// Imports rasterized PDF images into book pages. It chooses the image list, adds pages if
        /// needed, assigns one or two images to each spread in listPdfPage, and prepares one
        /// QueuePlacement thread per non-cover page. Completion is handled in pbPDF_ValueChanged.
        /// </summary>
        private void PDFPage_Click(object sender, System.Windows.RoutedEventArgs e)
        {
                    try
                    {

                        PdfImportSetup setup = new PdfImportSetup();
                        setup.composer = this;
                        // Interval mode with an empty range falls back to importing every page.
                        if (!rbTutte.IsChecked.Value && textBox1.Text.Trim() == "")
                        {
                            rbTutte.IsChecked = true;
                        }
                                Mouse.OverrideCursor = Cursors.Wait;
                                // Placement starts at the current page index, moved from 0 to 1.
                                // endPage is two pages further on and only bounds the page-adding
                                // loop.
                                int startPage = PageIndex;
                                if (startPage == 0) startPage = 1;
                                int endPage = PageIndex + 2;
                                List<string> pgs = new List<string>();
                                double pageToPrintNumber;
                                int count;
                                List<System.Threading.Thread> LThreads;
                                int curPageCount;
                        // Carico le pagine da visualizzare nell'anteprima completo
                        if (rbTutte.IsChecked.Value)
                        {
                            // In "all" mode pgs refers to the PDFRasterize list itself rather than
                            // a copy.
                            pgs = PDFRasterize;
                        }
                        else
                        {
                            // Range numbers are 1-based; values outside 1..PDFRasterize.Count are
                            // dropped. For example, "2-4" with three rasterized pages keeps
                            // PDFRasterize[1] and PDFRasterize[2].
                            pgs.Clear();
                            Intervallo = textBox1.Text;
                            foreach (int itmpag in getIntervallo())
                                if (itmpag > 0 && itmpag <= PDFRasterize.Count)
                                    pgs.Add(PDFRasterize[itmpag - 1]);
                        }
                        // riempio le pagine prima di rigenerarle
                        pageToPrintNumber = Libro.pagineTotali;
                        // The page limit counts a front cover as an extra page.
                        if (Libro.Pagine[0] is CalroBex.LibriElement.Copertina)
                            pageToPrintNumber++;
                        // Adds pages at the end while the images exceed two per page from endPage
                        // onward and the book is below its limit. The condition re-reads
                        // Pagine.Count each pass. For example, with 5 pages, endPage 3 and 7
                        // images it runs while 7 > (Count − 3) × 2, stopping once Count is 7.
                        while ((pgs.Count > (Libro.Pagine.Count - endPage) * 2) && (Libro.Pagine.Count + 1 < pageToPrintNumber))
                        {
                            AddPage(Libro.Pagine.Count - 1, false);
                        }
                        //per forzare la rigenerazione delle pagine
                        listPage.Clear();
                        // listPdfPage maps each page to its [left, right] image pair and is
                        // rebuilt below.
                        listPdfPage.Clear();

                        pbPDF.Value = 0;
                        Mouse.OverrideCursor = Cursors.Wait;


                        // Page size comes from the first regular page, skipping a FaceOff at index
                        // 1.
                        count = 1;
                        //Controllo se la prima pagina è una copertina e se è apribile
                        if (Libro.Pagine[count] is CalroBex.LibriElement.FaceOff) count++;

                        // The width is half the sheet, converted from centimetres to pixels as cm
                        // × DPIBase / 2.54. For example, a 42 × 29.7 cm sheet at DPIBase 96 gives
                        // about 793.7 × 1122.5 pixels.
                        setup.pageWidth = (double)Libro.Pagine[count].Modello.FoglioCM.Width / 2 * DPIBase / 2.54;
                        setup.pageHeight = (double)Libro.Pagine[count].Modello.FoglioCM.Height * DPIBase / 2.54;

                        // Set high first, then replaced with the number of threads once they are
                        // known.
                        pbPDF.Maximum = 10000;

                        LThreads = new List<System.Threading.Thread>();
                        curPageCount = 0;
                        // Stops as soon as all images are assigned. Copertina pages get no image
                        // and no thread.
                        for (int i = startPage; i < Libro.Pagine.Count; i++)
                        {
                            PdfPageImport pageImport = new PdfPageImport();
                            pageImport.setup = setup;

                            if (curPageCount >= pgs.Count) break;

                            pageImport.item = Libro.Pagine[i];

                            if (!(pageImport.item is CalroBex.LibriElement.Copertina))
                            {
                                // Each page is sized as a full spread, twice the single-page
                                // width, passed through DimSafe.
                                Libro.Pagine[i].Width = (double)CommonData.Utility.DimSafe(pageImport.setup.pageWidth * 2);
                                Libro.Pagine[i].Height = (double)CommonData.Utility.DimSafe(pageImport.setup.pageHeight);
                                listPage.Add(pageImport.item);

                                //aggiunta della pagina per le tavole del catalogo
                                if (i == 1)
                                {
                                    // Page index 1 gets only a right image, the last page only a
                                    // left one, and other pages take two consecutive images, with
                                    // an empty right side once they run out. For example, images
                                    // [a, b, c] from page 1 give ["", a], then [b, c], and the
                                    // loop stops.
                                    listPdfPage.Add(pageImport.item, new List<string>() { "", pgs[curPageCount] });
                                }
                                else if (i == Libro.Pagine.Count - 1)
                                {
                                    listPdfPage.Add(pageImport.item, new List<string>() { pgs[curPageCount], "" });
                                }
                                else
                                {
                                    string pdf1 = pgs[curPageCount];
                                    curPageCount++;

                                    string pdf2 = "";
                                    if (curPageCount < pgs.Count)
                                        pdf2 = pgs[curPageCount];

                                    listPdfPage.Add(pageImport.item, new List<string>() { pdf1, pdf2 });
                                }
                                curPageCount++;

                                // Each page gets its own SyncManager and an unstarted thread, so
                                // nothing runs until the list is complete.
                                pageImport.sync = new SyncManager();
                                Thread t1 = new Thread(pageImport.QueuePlacement);
                                LThreads.Add(t1);
                            }
                        }
                        // pbPDF_ValueChanged ends the import when the bar reaches this count.
                        pbPDF.Maximum = LThreads.Count;

                        // With no page to fill, the help panel and wait cursor are removed and no
                        // thread is started.
                        if (listPage.Count == 0)
                        {
                            brdPDFHelp.Visibility = Visibility.Hidden;
                            Mouse.OverrideCursor = null;
                            return;
                        }
                        // All threads are started only after the page lists and progress maximum
                        // are set.
                        foreach (Thread t1 in LThreads)
                        {
                            t1.Start();
                        }


                    }
                    catch (Exception _err)
                    {
                        // Any exception during setup, including a malformed range from
                        // getIntervallo, ends here. The overlay and cursor are reset and a message
                        // is shown.
                        Trace.TraceError("015: Errore su PDFPage_Click");
                        Trace.Write(_err);
                        brdPDFHelp.Visibility = Visibility.Hidden;
                        Mouse.OverrideCursor = null;
                        MessageBox.Show("Impossibile importare le pagine PDF");
                    }
                


        }

        /// <summary>
        /// Holds the range text copied from textBox1 just before getIntervallo() parses it.
        /// </summary>
        private string Intervallo { get; set; }
        /// <summary>
        /// Splits on '-' and adds each inclusive range between consecutive numbers, skipping
        /// numbers already present. For example, "3-5" adds 3, 4, 5, and "2-4-6" adds 2 to 6. Given
        /// "5-3", the first pair adds nothing and only 3 is added. An empty or non-numeric part
        /// makes Convert.ToInt32 throw a FormatException.
        /// </summary>
        private void getIntervallo(string str, ref List<int> pages)
        {
            string[] strings = str.Trim().Split('-');

            for (int i = 0; i < strings.Length; i++)
            {
                int start = Convert.ToInt32(strings[i]);
                int end = Convert.ToInt32(strings[i]);
                if (i + 1 < strings.Length) end = Convert.ToInt32(strings[i + 1]);

                for (int j = start; j <= end; j++)
                {
                    if (!pages.Contains(j))
                        pages.Add(j);
                }
            }
        }
        /// <summary>
        /// Parses the text in Intervallo into page numbers in first-seen order without duplicates.
        /// For example, "1,3-5 8" gives [1, 3, 4, 5, 8].
        /// </summary>
        public List<int> getIntervallo()
        {
            // A null range is treated as empty.
            if (Intervallo == null) Intervallo = "";
            List<int> pages = new List<int>();


            // Pulizia caratteri
            string strToAnalyze = Intervallo.Trim()
                .Replace("  ", " ")
                .Replace(", ", ",")
                .Replace(" ,", ",")
                .Replace("- ", "-")
                .Replace(" -", "-");
            // Empty input yields an empty list, which the PDF import treats as no pages.
            if (strToAnalyze == "") return pages;


            // Se viene inserito un singolo numero, si torna questo valore
            int singlePage = 0;
            // A plain positive number returns at once. Text such as "2-4" fails to parse, leaves
            // singlePage at 0 and goes on to the range parsing below.
            int.TryParse(strToAnalyze.Trim(), out singlePage);
            // Zero or a negative value such as "-3" is not returned here and goes through the full
            // parsing.
            if (singlePage > 0)
            {
                pages.Add(singlePage);
                return pages;
            }


            // Se l'intervallo inizia o finisce con ", -" li rimuovo in quanto falserebbero il resultato
            if (strToAnalyze.Substring(strToAnalyze.Length - 1) == "-" ||
                strToAnalyze.Substring(strToAnalyze.Length - 1) == ",")
                strToAnalyze = strToAnalyze.Substring(0, strToAnalyze.Length - 1);


            // Collapses a dangling separator pair: "1,-3" becomes "1,3" and "2-,5" becomes "2-5".
            // The spacing cleanup is then repeated.
            strToAnalyze = strToAnalyze.Replace(",-", ",");
            strToAnalyze = strToAnalyze.Replace("-,", "-");
            strToAnalyze = strToAnalyze.Trim()
                .Replace("  ", " ")
                .Replace(", ", ",")
                .Replace(" ,", ",")
                .Replace("- ", "-")
                .Replace(" -", "-");
            //cpulitura testo

            foreach (string st in strToAnalyze.Split(' '))
            {
                // Consecutive spaces produce empty tokens, which are skipped.
                if (st == "") continue;
                // Comma lists are split further; parts containing a dash go through the range
                // helper and plain numbers are added once.
                if (st.Contains(','))
                {
                    string[] commaParts = st.Split(',');
                    for (int i1 = 0; i1 < commaParts.Length; i1++)
                    {
                        if (commaParts[i1].Trim() == "") continue;
                        if (commaParts[i1].Contains('-'))
                            getIntervallo(commaParts[i1], ref pages);
                        else if (!pages.Contains(Convert.ToInt32(commaParts[i1])))
                            pages.Add(Convert.ToInt32(commaParts[i1]));
                    }
                }
                else if (st.Contains('-'))
                    getIntervallo(st, ref pages);
                else if (!pages.Contains(Convert.ToInt32(st)))
                    pages.Add(Convert.ToInt32(st));

            }

            return pages;
        }
        /// <summary>
        /// Filters keys in the range textbox so only digits, commas, dashes and editing or
        /// navigation keys get through. Setting Handled blocks the key.
        /// </summary>
        private void TextBlock_KeyDown(object sender, KeyEventArgs e)
        {
            bool isNum = ((e.Key >= System.Windows.Input.Key.NumPad0) && (e.Key <= System.Windows.Input.Key.NumPad9));
            bool isUpNum = ((e.Key >= System.Windows.Input.Key.D0) && (e.Key <= System.Windows.Input.Key.D9));
            bool isComma = (e.Key == System.Windows.Input.Key.OemComma) || (e.Key == System.Windows.Input.Key.OemMinus) || (e.Key == System.Windows.Input.Key.Subtract);
            // A separator cannot start the text.
            if (isComma && textBox1.Text.Trim() == "")
            {
                e.Handled = true;
                return;
            }
            if (isComma)
            {
                // Only the last character is checked, so a separator right after another separator
                // is refused.
                if (textBox1.Text.Substring(textBox1.Text.Length - 1).Contains("-") || textBox1.Text.Substring(textBox1.Text.Length - 1).Contains(","))
                {
                    e.Handled = true;
                    return;
                }
            }
            // Digits and separators with any modifier are refused, so Shift+digit cannot type a
            // symbol.
            if (((isUpNum || isNum) || isComma) && Keyboard.Modifiers != ModifierKeys.None)
            {
                e.Handled = true;
                return;
            }
            // True for any modifier combination other than plain Shift, such as Ctrl+C, and for
            // the listed editing and navigation keys. These pass through unfiltered.
            bool isReservedNumKey =
                (Keyboard.Modifiers != ModifierKeys.None && Keyboard.Modifiers != ModifierKeys.Shift ||
                (
                (e.Key == Key.Back) ||
                (e.Key == Key.Delete) ||
                (e.Key == Key.Insert) ||
                (e.Key == Key.Down) ||
                (e.Key == Key.Left) ||
                (e.Key == Key.Right) ||
                (e.Key == Key.Up) ||
                (e.Key == Key.Tab) ||
                (e.Key == Key.Next) ||
                (e.Key == Key.Prior) ||
                (e.Key == Key.Return) ||
                (e.Key == Key.Enter) ||
                (e.Key == Key.Escape) ||
                (e.Key == Key.Home)) || e.Key == Key.End)
                ;

            // Shift with a letter falls through every test and is blocked.
            e.Handled = !(isReservedNumKey || isUpNum || isNum || isComma);
        }

        /// <summary>
        /// When the background-apply bar is full, the overlay is hidden, the bar and its percentage
        /// text are reset, and the cursor is restored.
        /// </summary>
        private void pbapplicasfondo_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (pbapplicasfondo.Value == pbapplicasfondo.Maximum)
            {
                brdApplicasfondo.Visibility = Visibility.Hidden;
                pbapplicasfondo.Value = 0;
                txtpbApp.Text = "0%";
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Switches the page-choice panel to range input, hiding both radio buttons and showing the
        /// label, textbox and OK button.
        /// </summary>
        private void rbIntervallo_Click(object sender, RoutedEventArgs e)
        {
            rbTutte.Visibility = Visibility.Hidden;
            rbIntervallo.Visibility = Visibility.Hidden;
            txBdespagine.Visibility = Visibility.Visible;
            textBox1.Visibility = Visibility.Visible;
            btnokdespagine.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Runs the import completion once the PDF bar reaches its maximum: it hides the overlay,
        /// resets the bar and restores the cursor.
        /// </summary>
        private void pbPDF_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (pbPDF.Value == pbPDF.Maximum)
            {
                brdPDFHelp.Visibility = Visibility.Hidden;
                pbPDF.Value = 0;
                Mouse.OverrideCursor = null;

                // Each page is saved as [index, XAML, Tipo] in listaFoto.xml under
                // OrdineLibro.DirectoryBase, together with tabFoto's FotosVM.
                List<string[]> listFoto = new List<string[]>();

                foreach (CalroBex.LibriElement.PageBase pb in Libro.Pagine)
                {
                    listFoto.Add(new string[] { Libro.Pagine.IndexOf(pb).ToString(), pb.XAML, pb.Tipo.ToString() });
                }

                FotosManager.SerializeFoto(System.IO.Path.Combine(OrdineLibro.DirectoryBase, "listaFoto.xml"), (tabFoto.DataContext as FotosVM), listFoto);
                // From page 0 the view moves forward to show the imported spreads; otherwise the
                // current page is redrawn.
                if (PageIndex == 0) GoToPage(PageDirection.Avanti);
                else RefreshPagina(PageIndex);
            }
        }

        /// <summary>
        /// Acts only while the instructions are visible: it hides them and stores the CB00003
        /// checkbox state as NoAvviso in the remembered entry keyed by the checkbox name.
        /// </summary>
        private void PDFIstruction_Close_Click(object sender, RoutedEventArgs e)
        {
            if (PDFIstruction.IsVisible)
            {
                PDFIstruction.Visibility = Visibility.Hidden;
                Remembermanager.GetRemember(CB00003.Name).NoAvviso = CB00003.IsChecked.Value;
            }
        }

        #endregion PDFPage

        #region Miniature Library

        /// <summary>
        /// deletePage works on PageIndex, so the event's index must be made current before the
        /// call.
        /// </summary>
        private void Miniature_DeletePage(object sender, MiniatureLibrary.RoutedEventMiniaturaArgs e)
        {
            if (PageIndex != e.SelectIndex)
                PageIndex = e.SelectIndex;
            deletePage(true);
        }

        /// <summary>
        /// Forces the maximum to 80. Only changes made while the slider has focus select a radio
        /// button. The value is divided by 10 and rounded half-to-even, so 25 selects RSF2 and 35
        /// selects RSF4.
        /// </summary>
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            (sender as Slider).Maximum = 80;
            if ((sender as Slider).IsFocused)
                switch ((int)Math.Round((sender as Slider).Value / 10, MidpointRounding.ToEven))
                {
                    case 0:
                        RSF0.IsChecked = true;
                        break;
                    case 1:
                        RSF1.IsChecked = true;
                        break;
                    case 2:
                        RSF2.IsChecked = true;
                        break;
                    case 3:
                        RSF3.IsChecked = true;
                        break;
                    case 4:
                        RSF4.IsChecked = true;
                        break;
                    case 5:
                        RSF5.IsChecked = true;
                        break;
                    case 6:
                        RSF6.IsChecked = true;
                        break;
                    case 7:
                        RSF7.IsChecked = true;
                        break;
                    case 8:
                        RSF8.IsChecked = true;
                        break;
                }
        }

        #endregion Miniature Library
    }
}
