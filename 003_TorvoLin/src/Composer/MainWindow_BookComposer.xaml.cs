/*
 * Handlers for the book composer window: page navigation, saving an order, closing the window,
 * photo-list context menu actions, and the background, clip-art and colour pickers. SaveCompleto
 * writes the photo and PDF lists to the order folder and reads the photo list back. It then copies
 * outside photos into that folder and rewrites the photo list, the FotoMaps file and the
 * view-model paths to point at the copies. Window_Closing first lets ClosePanelonTheTop dismiss
 * one open panel, then asks whether to save through EseguiSalvataggioDati. The picker handlers
 * share bmpGrafica, a snapshot of the clicked item, and pass their data as a dictionary keyed by
 * "py:" strings to DoDragDrop or straight to ApplicaSfondo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CommonData;
using FolderBrowser;
using TorvoLin.Manager;
using TorvoLin.MyUserControl;
using TorvoLin.ViewModel;
using GarbeRel;
using CalroBex;

namespace TorvoLin.Composer
{
    public partial class BookComposer
    {
        #region HEADER
        private void Indietro_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            GoToPage(PageDirection.Indietro);
        }

        private void Avanti_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            GoToPage(PageDirection.Avanti);
        }
        #endregion

        /// <summary>
        /// Saves the order by copying every photo from outside the order folder into that folder,
        /// then copying the PDFs, rewriting the photo list and the photo map on the way. It returns
        /// false when no order exists yet, when a listed photo or PDF is no longer on disk or when
        /// a photo cannot be copied into the order folder.
        /// Returning early leaves the progress bar hidden and hit testing back on, but the wait
        /// cursor set below stays in place.
        /// </summary>
        private bool SaveCompleto()
        {
            if (OrdineLibro == null) // esco se non è nemmeno partito
            {
                return false;
            }

            Mouse.OverrideCursor = Cursors.Wait;
            txtProgress.Text = "Salvataggio foto...";
            pbProgress.Padre = grdProgress;
            // Input to the window stays blocked while files are copied; every return path below
            // except the first one sets IsHitTestVisible back to true.
            IsHitTestVisible = false;
            pbProgress.Visualizza(Visibility.Visible);
            pbProgress.Value = 0;
            int cont = ((FotosVM) tabFoto.DataContext).Fotos.Count;
            cont += ((PDFVM) tabPDF.DataContext).PDFs.Count;

            // The extra 10 steps are spent at once after the two lists are serialised. For
            // example, 20 photos and 3 PDFs give a maximum of 33, and the bar stands at 10 before
            // the first photo is handled.
            pbProgress.Maximum = cont + 10;

            // Both lists are written from what the window currently holds, so the loop below works
            // on a fresh copy read back from disk rather than on the view-model objects.
            FotosManager.SerializeFoto(Path.Combine(OrdineLibro.DirectoryBase, "listaFoto.xml"), (FotosVM) tabFoto.DataContext);
            PDFManager.SerializePDF(Path.Combine(OrdineLibro.DirectoryBase, "listaPDF.xml"), (PDFVM) tabPDF.DataContext);

            pbProgress.PerformStep(10);

            // lstFileFoto is the list that gets rewritten after the loop, so path changes made to
            // its entries are what end up in listaFoto.xml.
            List<objSerialize> lstFileFoto = FotosManager.GetFoto(Path.Combine(OrdineLibro.DirectoryBase, "listaFoto.xml"));
            cbNascondiFoto.IsChecked = Libro.NascondiFotoUsate;
            List<string> lstPDFPath = PDFManager.GetPDFPath(Path.Combine(OrdineLibro.DirectoryBase, "listapdf.xml"));
            // Photos are handled in list order, so an abort part-way through leaves the earlier
            // photos already copied and their map keys already moved, but listaFoto.xml and
            // FotoMaps.xml are not rewritten.
            foreach (objSerialize el in lstFileFoto)
            {
                if (el == null)
                {
                    continue;
                }
                if (!File.Exists(el.FullPath))
                {
                    IsHitTestVisible = true;
                    pbProgress.Visualizza(Visibility.Collapsed);
                    System.Windows.MessageBox.Show("Attenzione il file: " + el.FullPath + " è stato rinominato o spostato o eliminato, non posso continuare il salvataggio");
                    return false;
                }
                if (pbProgress != null)
                {
                    // One progress step is spent per photo that still exists, whether or not it
                    // ends up being copied.
                    pbProgress.PerformStep();
                    FileInfo fiFile = null;
                    if (el != null && !string.IsNullOrEmpty(el.FullPath))
                    {
                        fiFile = new FileInfo(el.FullPath);
                    }

                    if (fiFile != null)
                    {
                        // directory relativalmente alla cartella dell'ordine, sarà la cartella padre
                        var strDirFile = "";
                        try
                        {
                            // The target keeps only the photo's parent folder name. For example,
                            // C:\Foto\Mare\a.jpg splits into C:, Foto, Mare, a.jpg and gives
                            // Mare\a.jpg. C:\a.jpg gives the parent C:, which becomes
                            // disco_C\a.jpg.
                            string[] splitpath = fiFile.FullName.Split('\\');
                            string nameDir = splitpath[splitpath.Length - 2];
                            if (nameDir.Contains(":"))
                            {
                                nameDir = "disco_" + (nameDir.Split(':'))[0];
                            }
                            strDirFile = Path.Combine(nameDir, fiFile.Name);
                        }
                        catch
                        {
                            try
                            {
                                // This fallback is reached only when building the parent-folder
                                // path throws. If the fallback throws as well, the photo is
                                // skipped without being copied.
                                strDirFile = Path.Combine(fiFile.FullName, "DirSilver");
                            }
                            catch
                            {
                                continue;
                            }
                        }

                        // This is a plain substring test on the full path, so any photo whose path
                        // contains the order folder path is left where it is.
                        if (!fiFile.FullName.Contains(OrdineLibro.DirectoryBase))
                        {
                            string appoggioPath = Path.Combine(OrdineLibro.DirectoryBase, strDirFile);
                            // The pair is added with an empty new path before the outcome is
                            // known. The branches below either fill in its second element or
                            // remove the pair.
                            lsPathDaSostituire.Add(new[] {fiFile.FullName, ""});
                            fiFile = new FileInfo(appoggioPath);
                            // An existing copy is only recorded as the replacement, and the photo
                            // keeps its old path in the list. When no copy exists, only entries
                            // that are not multifoto are copied; a multifoto entry leaves its pair
                            // with an empty new path.
                            if (fiFile.Exists)
                            {
                                lsPathDaSostituire[lsPathDaSostituire.Count - 1][1] = appoggioPath;
                            }
                            else if (!el.IsMultifoto)
                            {
                                try
                                {
                                    // The parent-folder subfolder, such as Mare or disco_C, is
                                    // created inside the order folder on first use.
                                    if (!Directory.Exists(fiFile.DirectoryName))
                                    {
                                        Directory.CreateDirectory(fiFile.DirectoryName);
                                    }
                                    try
                                    {
                                        // The copy overwrites any file of the same name, so two
                                        // photos from different folders that share a parent-folder
                                        // name and file name map to one file.
                                        File.Copy(el.FullPath, appoggioPath, true);
                                        // The photo map key is moved from the old path to the new
                                        // one once the copy exists. This keeps the map pointing at
                                        // the order-local copy, and the whole map is re-serialised
                                        // after the loop.
                                        if (ElementManager.FotoMaps.ContainsKey(el.FullPath))
                                        {
                                            string bild = ElementManager.FotoMaps[el.FullPath];
                                            ElementManager.FotoMaps.Remove(el.FullPath);
                                            ElementManager.FotoMaps.Add(appoggioPath, bild);
                                        }
                                        // Only the first view-model photo with the same path is
                                        // updated. Its ShowPath follows the copy only when it
                                        // pointed at the full-size file, and PathCliente keeps the
                                        // original location only if it was still empty.
                                        var pbf = ((FotosVM) tabFoto.DataContext).Fotos.Where(x => x.FullPath == el.FullPath).FirstOrDefault();
                                        if (pbf != null)
                                        {
                                            if (pbf.ShowPath == pbf.FullPath)
                                            {
                                                pbf.ShowPath = appoggioPath;
                                            }
                                            if (String.IsNullOrEmpty(pbf.PathCliente))
                                            {
                                                pbf.PathCliente = pbf.FullPath;
                                            }
                                            pbf.FullPath = appoggioPath;
                                        }
                                        // The same ShowPath rule is applied to the list entry that
                                        // is re-serialised after the loop.
                                        if (el.ShowPath == el.FullPath)
                                        {
                                            el.ShowPath = appoggioPath;
                                        }
                                        el.FullPath = appoggioPath;

                                        // A pair whose old and new paths are equal is dropped, so
                                        // lsPathDaSostituire holds only real path changes.
                                        if (lsPathDaSostituire[lsPathDaSostituire.Count - 1][0] != appoggioPath)
                                        {
                                            lsPathDaSostituire[lsPathDaSostituire.Count - 1][1] = appoggioPath;
                                        }
                                        else
                                        {
                                            lsPathDaSostituire.RemoveAt(lsPathDaSostituire.Count - 1);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Trace.TraceError(ex.Message);
                                        // Rethrowing hands the error to the outer handler, which
                                        // drops the pending pair and ends the save.
                                        throw;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Trace.TraceError(ex.Message);
                                    // A photo that could not be copied stops the save; its pair
                                    // with no new path is dropped so no page loses the photo.
                                    lsPathDaSostituire.RemoveAt(lsPathDaSostituire.Count - 1);
                                    IsHitTestVisible = true;
                                    pbProgress.Visualizza(Visibility.Collapsed);
                                    System.Windows.MessageBox.Show(ex.Message + "\nIl file potrebbe essere aperto chiuderlo e riprovare ");
                                    return false;
                                }
                            }
                        }
                    }
                }
            }

            // risalvo la lista foto
            FotosManager.SerializeFoto(Path.Combine(OrdineLibro.DirectoryBase, "listaFoto.xml"), lstFileFoto);
            // risalvo la mappa foto
            ElementManager.SerializeFotoMaps(Path.Combine(OrdineLibro.DirectoryBase, "FotoMaps.xml"));

            // PDFs are copied only after both photo files are rewritten, so a missing PDF returns
            // false with the photo work already saved.
            foreach (string s in lstPDFPath)
            {
                if (!File.Exists(s))
                {
                    IsHitTestVisible = true;
                    pbProgress.Visualizza(Visibility.Collapsed);
                    System.Windows.MessageBox.Show("Attenzione il file: " + s + " è stato rinominato o spostato o eliminato, non posso continuare il salvataggio");
                    return false;
                }
                try
                {
                    // Each PDF goes into the root of the order folder under its own file name,
                    // overwriting any earlier copy.
                    File.Copy(s, Path.Combine(OrdineLibro.DirectoryBase, new FileInfo(s).Name), true);

                    pbProgress.PerformStep();
                }
                catch (Exception ex)
                {
                    // A PDF that cannot be copied only shows a message; the loop goes on without a
                    // progress step and the method can still return true.
                    System.Windows.MessageBox.Show(ex.Message + "\nIl file potrebbe essere aperto chiuderlo e riprovare ");
                }
            }

            IsHitTestVisible = true;
            pbProgress.Visualizza(Visibility.Collapsed);
            return true;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // When an inner panel was open, closing it is all this call does, and the window stays
            // open.
            if (ClosePanelonTheTop(e))
            {
                return;
            }

            if (Libro != null)
            {

                int cont = 0;
                List<string> lstPagineVuote = Libro.ContaPagineVuote(out cont);
                if (lstPagineVuote.Count > 0)
                {
                    string strMessaggioPagVuote = "";
                    foreach (string s in lstPagineVuote)
                    {
                        strMessaggioPagVuote += s + Environment.NewLine;
                    }
                }

                if (FileMancanti)
                {
                    // When files are missing, every thumbnail is selected in turn from page 0 to
                    // the last page before the save question below.
                    Miniature.SelezionaMiniatura(0);
                    for (int i = 1; i < Libro.Pagine.Count; i++)
                    {
                        Miniature.SelezionaMiniatura(i);
                    }
                }

                // The save question is asked only when the page manager reports changes, files are
                // missing or FaceOffOpen is set; otherwise the window closes without saving.
                if ((PManager.Modified) || FileMancanti || FaceOffOpen)
                {
                    if (FileMancanti == false)
                    {
                        DateTime t = DateTime.Now;
                        // Yes saves and closes unless the save fails, No closes without saving,
                        // and Cancel keeps the window open.
                        MessageBoxResult exit = System.Windows.MessageBox.Show("Rendere effettive le modifiche", "Conferma", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);

                        // The time the user took to answer is written to the trace log.
                        Trace.TraceInformation("Tempo trascorso decisione: " + (DateTime.Now - t).ToString());

                        if (exit == MessageBoxResult.Yes)
                        {
                            // A failed save keeps the window open so the user can deal with the
                            // problem.
                            if (!EseguiSalvataggioDati(false))
                            {
                                e.Cancel = true;
                                return;
                            }
                        }
                        else if (exit == MessageBoxResult.Cancel)
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                    else
                    {
                        // se ho singole foto mancanti è inutile salvare!!!
                        EseguiSalvataggioDati(false);
                    }
                }

                // Photo image sources are cleared and the lists unbound before the forced
                // collection, so the bitmaps they hold can be reclaimed.
                if (tabFoto.DataContext != null)
                {
                    foreach (PhotoBrowser pb in ((FotosVM)tabFoto.DataContext).Fotos)
                    {
                        pb.Source = null;
                    }
                }

                sfondiSelected.DataContext = null;
                brdSfondiJalretix.DataContext = null;
                brdLays.DataContext = null;


                if (tabFoto.DataContext != null)
                {
                    ((FotosVM)tabFoto.DataContext).Fotos.Clear();
                }
                // A full blocking collection followed by waiting for finalizers runs only when a
                // book was loaded.
                GC.Collect(10, GCCollectionMode.Forced);
                GC.WaitForPendingFinalizers();
            }
            // The stored font is reset on every close that gets this far, even when no book was
            // open.
            ElementManager.StoredFont = new Font();

        }

        /// <summary>
        /// Checks open panels in a fixed order, and the first one found is closed with the window
        /// close cancelled, so each close request dismisses one panel. It returns true when the
        /// close must stop.
        /// </summary>
        private bool ClosePanelonTheTop(CancelEventArgs e)
        {
            // The accessories box is removed from its parent grid rather than hidden, and popOpen
            // is cleared so it is not found again.
            if (popOpen != null && popOpen is boxaccessori && (((boxaccessori)popOpen).Visibility == Visibility.Visible))
            {
                (((boxaccessori)popOpen).Parent as Grid).Children.Remove(popOpen);
                popOpen = null;
                e.Cancel = true;
                return true;
            }

            if ((brdInfoMioDesign.IsVisible))
            {
                brdInfoMioDesign.Visibility = Visibility.Collapsed;
                e.Cancel = true;
                return true;
            }

            if ((brdSaveMioDesign.IsVisible))
            {
                brdSaveMioDesign.Visibility = Visibility.Collapsed;
                e.Cancel = true;
                return true;
            }

            if ((wizTemaDesign != null && wizTemaDesign.IsVisible))
            {
                // While obbligotemagraficadesign is set, the theme wizard stays visible and the
                // close is still cancelled, so the window cannot close until the wizard is done.
                if (!obbligotemagraficadesign)
                {
                    wizTemaDesign.Visibility = Visibility.Collapsed;
                    wizTemaDesign.Dispose();
                    
                }
                e.Cancel = true;
                return true;
            }

            if (qrcodecomposer.IsVisible)
            {
                qrcodecomposer.Visibility = Visibility.Collapsed;
                e.Cancel = true;
                return true;
            }

            // Any cover wizard that still exists is closed and released, whether or not it is
            // visible.
            if (wizCopertine != null)
            {
                wizCopertine.Close();
                wizCopertine = null;
                e.Cancel = true;
                return true;
            }

            if (brdApriSfondiLock.IsVisible)
            {
                brdApriSfondiLock.Visibility = Visibility.Collapsed;
                e.Cancel = true;
                return true;
            }
            if (brdPDFSave.IsVisible)
            {
                brdPDFSave.Visibility = Visibility.Collapsed;
                e.Cancel = true;
                return true;
            }
            if (brdAutoComponiOnePage.IsVisible)
            {
                brdAutoComponiOnePage.Visibility = Visibility.Collapsed;
                e.Cancel = true;
                return true;
            }

            if (brdAutocomposizione.IsVisible)
            {
                wizAutocomposizione.ClosePopUpAutocomposizione();
                e.Cancel = true;
                return true;
            }

            if (brdChiediSmart.IsVisible)
            {
                brdChiediSmart.Visibility = Visibility.Collapsed;
                e.Cancel = true;
                return true;
            }

            if (fcc != null)
            {
                if (fcc.IsVisible)
                {
                    // When fcc is showing one of these two zoom values, the first close only
                    // switches it to the matching other value and keeps fcc open.
                    if (fcc.ZoomedValue == "F+" || fcc.ZoomedValue == "R+")
                    {
                        fcc.ZoomEffect(fcc.ZoomedValue == "F+" ? "F-" : "R-");
                        e.Cancel = true;
                        return true;
                    }
                }

                // fcc is removed and cleared even when hidden, but the close is cancelled only if
                // it was visible. Returning here also skips the paper-change check below whenever
                // fcc existed.
                var closepanels = fcc.IsVisible;
                if (((Grid)fcc.Parent).Children.Contains(fcc))
                {
                    ((Grid)fcc.Parent).Children.Remove(fcc);
                }
                fcc = null;
                if (closepanels)
                {
                    e.Cancel = true;
                }
                return closepanels;
            }

            // Only the first ucCambioCarta among the main grid's children is checked, and it is
            // hidden if visible.
            if (GrMainComponent.Children.Count > 0)
            {
                Object el = null;
                foreach (object f in GrMainComponent.Children)
                {
                    if (f is ucCambioCarta)
                    {
                        el = f;
                        break;
                    }
                }
                if (el != null && el is ucCambioCarta && ((ucCambioCarta)el).IsVisible)
                {
                    ((ucCambioCarta)el).Visibility = Visibility.Collapsed;
                    e.Cancel = true;
                    return true;
                }
            }
            return false;
        }
        // MENù CONTESTUALE fotoCity
        private void AddFoto_Click(object sender, RoutedEventArgs e)
        {
            OpenAddFoto();
        }

        private void DelFoto_Click(object sender, RoutedEventArgs e)
        {
            // The loop always removes the first selected item and relies on its removal from the
            // bound collection also dropping it from SelectedItems; otherwise the loop would not
            // end.
            while (Fotos.SelectedItems.Count > 0)
            {
                ((FotosVM) Fotos.DataContext).Fotos.Remove((PhotoBrowser) Fotos.SelectedItems[0]);
            }
        }
        // fine MENù CONTESTUALE fotoCity
        private void Window_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void Copia_Click(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(PManager.CVSParent);
            EseguiCopia();
        }

        private void Incolla_Click(object sender, RoutedEventArgs e)
        {
            EseguiPaste();
        }

        private void ins_Click(object sender, RoutedEventArgs e)
        {
            // Photos are placed on a diagonal starting at (15,15), each 10 units right and down
            // from the previous one; the third photo lands at (35,35).
            System.Windows.Point p = new System.Windows.Point(15, 15);
            List<object> paths = new List<object>();
            foreach (PhotoBrowser fle in Fotos.SelectedItems)
            {
                if (fle.IsMultiFoto)
                {
                    // Entries flagged as multifoto are added as a PhotoUgc element, and the others
                    // go through AggiungiMultiFoto with their display path and a size from their
                    // pixel dimensions.
                    PManager.AggiungiElemento(fle.FullPath, p, GarbeRel.ZentazoElementType.PhotoUgc,
                        fle.KeyFile);
                }
                else
                {
                    PManager.AggiungiMultiFoto(fle.FullPath, fle.ShowPath, p, Utility.SizeSafe(fle.PxWidth, fle.PxHeight), fle.KeyFile);
                }
                p = new System.Windows.Point(p.X + 10, p.Y + 10);
                // Each path is paired with itself so the photo-state update receives the same
                // shape of data as an album drag.
                paths.Add(new string[] {fle.FullPath, fle.FullPath});
            }
            DragInfoEventArgs DI =
                new DragInfoEventArgs(DragInfoType.Album, paths);
            // The inserted photos are reported as an Album drag so their state is refreshed the
            // same way as after a drop, and the smart layouts are reloaded afterwards.
            AggiornaStatoFoto(DI, 1);
            CaricaSmartLayout();
            Fotos.SelectedItems.Clear();
        }

        #region Categoria colori
        private void CatColori_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (brdSfondiColore.DataContext == null)
            {
                return;
            }
            // Index 0 loads plain colours, 1 linear ones and 2 personal ones. Any other index,
            // including -1 when nothing is selected, falls back to plain colours.
            switch (((System.Windows.Controls.ListView)e.Source).SelectedIndex)
            {
                case 0://colori semplici
                    ((GraficheColorModel)brdSfondiColore.DataContext).RefreshData();
                    break;
                case 1:
                    ((GraficheColorModel)brdSfondiColore.DataContext).RefreshLinear();
                    break;
                case 2://colori personalizzati
                    ((GraficheColorModel)brdSfondiColore.DataContext).RefreshPersonal();
                    break;
                default:
                    ((GraficheColorModel)brdSfondiColore.DataContext).RefreshData();
                    break;
            }
            
        }

        #endregion
        private void gridSfondi_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void GraficheJalretix_Click(object sender, MouseButtonEventArgs e)
        {
            // The photo-background popup and the colour panel are closed so only the graphics
            // popup is showing.
            popHalto.IsOpen = false;
            brdSfondiColore.Visibility = Visibility.Collapsed;
            // The popup takes the width of the second column of gridSfondi and the full grid
            // height, and is placed relative to brdSegnaposto.
            pop.Width = Utility.DimSafe(gridSfondi.ColumnDefinitions[1].ActualWidth);
            pop.Height = Utility.DimSafe(gridSfondi.ActualHeight);
            pop.Placement = System.Windows.Controls.Primitives.PlacementMode.RelativePoint;
            pop.PlacementTarget = brdSegnaposto;
            pop.IsOpen = true;
            TorvoLin.ViewModel.GraficheCategory gc = ((TorvoLin.ViewModel.GraficheCategory)treevGrafiche.SelectedItem);
            // With no category selected, the first category in the tree is loaded.
            if (gc == null)
            {
                gc = (TorvoLin.ViewModel.GraficheCategory) treevGrafiche.Items[0];
            }

            App.graficheModel.SetDataImage(gc.CategoryPath);
        }

        private void GraficheColori_Click(object sender, RoutedEventArgs e)
        {
            pop.IsOpen = false;
            popHalto.IsOpen = false;
            brdSfondiColore.Visibility = Visibility.Visible;
        }

        #region Sfondi

        private void btnOpen_Click(object sender, RoutedEventArgs e)
        {
            // A height of exactly 160 is the state flag for the compact popup. This branch grows
            // it back to the grid height with the normal template, and the other branch shrinks it
            // with the large template and turns the button 180 degrees.
            if (pop.Height == 160)
            {
                pop.Height = Utility.DimSafe(gridSfondi.ActualHeight);
                btnOpen.RenderTransform = new RotateTransform(0);
                try
                {
                    // A template that cannot be found is ignored and the list keeps its current
                    // one.
                    LBgrafiche.ItemTemplate = (DataTemplate)FindResource("GraficaWithImageTemplate");
                }
                catch (Exception){}
            }
            else
            {
                try
                {
                    LBgrafiche.ItemTemplate = (DataTemplate)FindResource("GraficaWithImageTemplateLarge");
                }
                catch (Exception){}
                pop.Height = 160;
                btnOpen.RenderTransform = new RotateTransform(180);
            }
        }


        private void btnOpenClip_Click(object sender, RoutedEventArgs e)
        {
            // Works like btnOpen_Click, with 200 as the compact height and the menu height less 40
            // as the full height.
            if (popClip.Height == 200)
            {
                popClip.Height = Utility.DimSafe(menu.ActualHeight - 40);
                btnOpenClip.RenderTransform = new RotateTransform(0);
                try
                {
                    LBClip.ItemTemplate = (DataTemplate)FindResource("ClipArtWithImageTemplate");
                }
                catch (Exception){}
            }
            else
            {
                popClip.Height = 200;
                try
                {
                    LBClip.ItemTemplate = (DataTemplate)FindResource("ClipArtWithImageTemplateLarge");
                }
                catch (Exception){}
                btnOpenClip.RenderTransform = new RotateTransform(180);
            }
        }

        private void btnOpenClipFrasi_Click(object sender, RoutedEventArgs e)
        {
            // Same toggle as the clip-art popup, but the compact state uses the extra-large
            // template.
            if (popClipFrasi.Height == 200)
            {
                popClipFrasi.Height = Utility.DimSafe(menu.ActualHeight - 40);
                btnOpenClipFrasi.RenderTransform = new RotateTransform(0);
                try
                {
                    LBClipFrasi.ItemTemplate = (DataTemplate)FindResource("ClipArtWithImageTemplate");
                }
                catch (Exception){}
            }
            else
            {
                popClipFrasi.Height = 200;
                try
                {
                    LBClipFrasi.ItemTemplate = (DataTemplate)FindResource("ClipArtWithImageTemplateExtraLarge");
                }
                catch (Exception){}
                btnOpenClipFrasi.RenderTransform = new RotateTransform(180);
            }
        }

        private void treevGrafiche_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (e.NewValue == null)
            {
                return;
            }
            if (e.NewValue is TorvoLin.ViewModel.GraficheCategory)
            {
                App.graficheModel.SetDataImage(((TorvoLin.ViewModel.GraficheCategory)e.NewValue).CategoryPath);
            }
        }

        private void treevClip_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (e.NewValue == null)
            {
                return;
            }
            if (e.NewValue is TorvoLin.ViewModel.ClipArtCategory)
            {
                // Clip art and phrases share App.clipartModel; the second argument is false here
                // and true in the phrases handler.
                App.clipartModel.SetDataImage(((TorvoLin.ViewModel.ClipArtCategory)e.NewValue).CategoryPath, false);
            }
        }
        private void treevClipFrasi_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (e.NewValue == null)
            {
                return;
            }
            if (e.NewValue is TorvoLin.ViewModel.ClipArtCategory)
            {
                App.clipartModel.SetDataImage(((TorvoLin.ViewModel.ClipArtCategory)e.NewValue).CategoryPath, true);
            }
        }

        private void LBgrafiche_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.OriginalSource == null)
                    return;

                if (((FrameworkElement) e.OriginalSource).DataContext == null)
                    return;

                if (!(((FrameworkElement) e.OriginalSource).DataContext is CommonData.GraficaWithImage))
                    return;

                GraficaWithImage gra = (GraficaWithImage) ((FrameworkElement) e.OriginalSource).DataContext;
                if (gra == null)
                    return;

                // The clicked element is snapshotted at 96 dpi at its current size, with sizes
                // truncated to whole pixels, and kept in bmpGrafica.
                bmpGrafica = new RenderTargetBitmap((int) ((FrameworkElement) e.OriginalSource).ActualWidth,
                    (int) ((FrameworkElement) e.OriginalSource).ActualHeight, 96, 96, PixelFormats.Pbgra32);
                bmpGrafica.Render(((FrameworkElement) e.OriginalSource));

                Dictionary<string, List<object>> dataPassed = new Dictionary<string, List<object>>();

                // The payload is one string, the graphic id joined by NodoManager.Separatore to
                // its file path in the server-data folder, followed by the graphic object itself.
                dataPassed.Add("py:GraficheImage",
                    new List<object>() {
                        gra.IDGrafica.ToString() + CalroBex.NodoManager.Separatore +
                        Path.Combine(FileTypeInfo.GetDirectory(gra.GraficaInfo.TipoFile, TipoFileDownload.ServerData), gra.GraficaInfo.NomeFile),
                        gra
                    });
                // A double click applies the graphic at once as a TUTTA layout background, while a
                // single press starts a move drag that blocks until the drop ends.
                if (e.ClickCount == 2)
                {
                    RSfondo.Layout = GraficheLayout.TUTTA;
                    ApplicaSfondo(dataPassed);
                }
                else
                {
                    DragDropEffects dde = DragDropEffects.Move;
                    if (sender == null) return;
                    if (dataPassed == null) return;
                    DragDrop.DoDragDrop(((UIElement) sender), dataPassed, dde);
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError("013: LBgrafiche_PreviewMouseLeftButtonDown");
                Trace.Write(ex);
                DragDropEffects dde = DragDropEffects.None;
                DragDrop.DoDragDrop(brdCanvas, new Dictionary<string, List<object>>(), dde);
            }
        }

        private void LBClip_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (!(((FrameworkElement) e.OriginalSource).DataContext is CommonData.GraficaWithImage))
                    return;

                GraficaWithImage gra = (GraficaWithImage) ((FrameworkElement) e.OriginalSource).DataContext;
                if (gra == null)
                    return;

                bmpGrafica = new RenderTargetBitmap((int) ((FrameworkElement) e.OriginalSource).ActualWidth,
                    (int) ((FrameworkElement) e.OriginalSource).ActualHeight, 96, 96, PixelFormats.Pbgra32);
                bmpGrafica.Render(((FrameworkElement) e.OriginalSource)); 

                Dictionary<string, List<object>> dataPassed = new Dictionary<string, List<object>>();

                // Unlike backgrounds, clip art passes only the id and path string, with no object.
                dataPassed.Add("py:Clip",
                    new List<object>() {gra.IDGrafica.ToString() + CalroBex.NodoManager.Separatore + System.IO.Path.Combine(FileTypeInfo.GetDirectory(gra.GraficaInfo.TipoFile, TipoFileDownload.ServerData), gra.GraficaInfo.NomeFile)});

                // A double click on clip art does nothing; clip art can be placed only by
                // dragging.
                if (e.ClickCount == 2)
                {
                    return;
                }
                else
                {
                    DragDropEffects dde = DragDropEffects.Move;
                    if (sender == null) return;
                    if (dataPassed == null) return;
                    DragDrop.DoDragDrop(((UIElement) sender), dataPassed, dde);
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError("013: LBClip_PreviewMouseLeftButtonDown");
                Trace.Write(ex);
            }
        }

        private void ListBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            {
                Dictionary<string, List<object>> dataPassed = new Dictionary<string, List<object>>();
                if (e.ClickCount == 2)
                {
                    // The layout is set to TUTTA on any double click, before checking that a
                    // colour was hit.
                    RSfondo.Layout = GraficheLayout.TUTTA;
                    if (!(((FrameworkElement)e.OriginalSource).DataContext is CommonData.ColorCategory))
                        return;

                    CommonData.ColorCategory col = (CommonData.ColorCategory)((FrameworkElement)e.OriginalSource).DataContext;
                    if (col == null)
                        return;

                    // Only a double click takes a snapshot; a drag passes only the colour brush.
                    bmpGrafica = new RenderTargetBitmap((int)((FrameworkElement)e.OriginalSource).ActualWidth,
                        (int)((FrameworkElement)e.OriginalSource).ActualHeight, 96, 96, PixelFormats.Pbgra32);
                    bmpGrafica.Render(((FrameworkElement)e.OriginalSource));

                    dataPassed.Add("py:GraficheColor",
                        new List<object>() { col.ColorBrush });
                    ApplicaSfondo(dataPassed);
                }
                else
                {
                    if (!(((FrameworkElement)e.OriginalSource).DataContext is CommonData.ColorCategory))
                        return;

                    CommonData.ColorCategory col = (CommonData.ColorCategory)((FrameworkElement)e.OriginalSource).DataContext;
                    if (col == null)
                        return;

                    DragDropEffects dde = DragDropEffects.Move;
                    dataPassed.Add("py:GraficheColor",
                        new List<object>() { col.ColorBrush });
                    if (sender == null) return;
                    DragDrop.DoDragDrop(((UIElement)sender), dataPassed, dde);
                }
            }
        }
        
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {

            if (brdSfondiColore == null)
                return;

            if (TabSX == null)
                return;

            // The colour panel and the graphics popup are closed before the photo backgrounds are
            // shown.
            brdSfondiColore.Visibility = Visibility.Collapsed;

            if (tabFoto == null)
                return;

            if (tabFoto.DataContext == null)
                return;

            if (((FotosVM)tabFoto.DataContext).Fotos == null)
                return;

            if (pop != null)
                pop.IsOpen = false;

            try
            {
                // The background list is rebuilt only when its count differs from the photo list's
                // count, so a list of equal length is kept as is.
                if (((FotosVM)tabFoto.DataContext).Fotos.Count != ((FotosVM)tabFoto.DataContext).FotoSfondi.Count)
                {
                    if (((FotosVM)tabFoto.DataContext).FotoSfondi != null)
                        ((FotosVM)tabFoto.DataContext).FotoSfondi.Clear();

                    foreach (PhotoBrowser pb in ((FotosVM)tabFoto.DataContext).Fotos)
                    {
                        if (pb == null)
                            continue;
                        // Each copy is a separate PhotoBrowser with 80-pixel thumbnails and the
                        // same paths, so the background list does not share objects with the photo
                        // list.
                        PhotoBrowser pbloc = new PhotoBrowser();
                        if (pbloc == null)
                            continue;
                        pbloc.Loading = false;
                        pbloc.IsMultiFoto = pb.IsMultiFoto;
                        pbloc.DimThumb = 80;
                        pbloc.FullPath = pb.FullPath;
                        pbloc.ShowPath = pb.ShowPath;
                        pbloc.LoadFoto(true);
                        ((FotosVM)tabFoto.DataContext).FotoSfondi.Add(pbloc);
                    }
                    TabSX.SelectedIndex = 0;

                }

            }
            catch (Exception)
            { }


            if (popHalto != null)
            {
                // The popup is sized and placed the same way as the graphics popup in
                // GraficheJalretix_Click.
                popHalto.Width = Utility.DimSafe(gridSfondi.ColumnDefinitions[1].ActualWidth);
                popHalto.Height = Utility.DimSafe(gridSfondi.ActualHeight);
                popHalto.Placement = System.Windows.Controls.Primitives.PlacementMode.RelativePoint;
                popHalto.PlacementTarget = brdSegnaposto;
                popHalto.IsOpen = true;
            }
        }

        #endregion
    }
}
