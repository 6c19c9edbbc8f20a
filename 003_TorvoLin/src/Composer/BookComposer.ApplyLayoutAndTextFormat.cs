/*
 * Rebuilds the current page when a layout is applied, and handles the window's controls for text
 * formatting, colours, bullets and numbering, the layout panel, the explore tab, PDF dragging and
 * the start choice of the wizard. ApplicaLayout sorts the canvas children into lists by kind,
 * resets the page, adds the used photos back through PManager, loads the layout graphics, and then
 * puts the kept elements back before it applies effects and marks the layout as selected. The font
 * handlers store the chosen value with ElementManager.SetStoredFont and apply it to the first
 * selected element through UpdateText, with font sizes divided by PManager.ZoomFactor. The
 * handlers share PManager, Libro.Pagine[PageIndex], the Canvas in brdCanvas.Child and the lyModel
 * view model.
 */
using CommonData;
using FolderBrowser;
using TorvoLin.GraficheElement;
using TorvoLin.Manager;
using TorvoLin.ViewModel;
using GarbeRel;
using CalroBex;
using CalroBex.LibriElement;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;



namespace TorvoLin.Composer
{
    /// <summary>
    /// Interaction logic for BookComposer.xaml
    /// </summary>
    public partial class BookComposer : Window
    {
        #region Formato

        /// <summary>
        /// Replaces the layout of the page at PageIndex with selLayout and keeps the page's text,
        /// photo, clip-art and background elements. Passing null clears the layout and re-adds only
        /// the used photos. Every failure is caught and shown in a message box.
        /// </summary>
        private void ApplicaLayout(CalroBex.LayoutElement.LY selLayout)
        {
            // Step holds the last stage reached. The catch block shows it next to the stack trace,
            // so "7" in the message means the failure came from CaricaGrafica or the size
            // calculation before it.
            string Step = "0";
            try
            {
                // The wait cursor is cleared in the finally block, so it is reset after a failure
                // and after the early return for a null layout.
                Mouse.OverrideCursor = Cursors.Wait;
                List<TorvoLin.GraficheElement.GraficaSfondo> ListSfondo = new List<GraficaSfondo>();
                List<ZentazoElement> ListTesto = new List<ZentazoElement>();
                List<ZentazoElement> ListFoto = new List<ZentazoElement>();
                List<ZentazoElement> ListClipArt = new List<ZentazoElement>();
                List<ZentazoElement> ListMF = new List<ZentazoElement>();
                List<ZentazoElement> ListGeneric = new List<ZentazoElement>();
                Step = "1";
                // brdCanvas.Child must be a Canvas, or the cast throws and the catch block reports
                // step 1. Children of any other kind, and ZentazoElement types not tested below,
                // go into no list and are not added back later in this method.
                foreach (object obj in ((System.Windows.Controls.Canvas)brdCanvas.Child).Children)
                {
                    // The type tests are separate ifs, so an object matching several of them is
                    // added to each list that matches.
                    if (obj is GraficaSfondo)
                        ListSfondo.Add((GraficaSfondo)obj);
                    if (obj is ZentazoElement)
                    {
                        // Text boxes with no text (TestoAssente) are left out and are not restored
                        // after the reset.
                        if ((obj as ZentazoElement).TypeElement == ZentazoElementType.CasellaTesto &&
                            !(obj as ZentazoElement).TestoAssente())
                            ListTesto.Add((ZentazoElement)obj);
                        // Adesivo and Contenidore elements share ListClipArt and are restored
                        // together in the same layer.
                        if ((obj as ZentazoElement).TypeElement == ZentazoElementType.Adesivo)
                        {
                            ListClipArt.Add((obj as ZentazoElement));
                        }
                        if ((obj as ZentazoElement).TypeElement == ZentazoElementType.Contenidore)
                        {
                            ListClipArt.Add((obj as ZentazoElement));
                        }
                        // Photos split three ways: multi-photo frames go to ListMF, single photos
                        // with a non-zero IdClipArt go to ListFoto, and the rest go to
                        // ListGeneric. ListGeneric supplies frame settings to the re-added images
                        // but is never put back on the canvas.
                        if ((obj as ZentazoElement).TypeElement == ZentazoElementType.Foto)
                        {
                            if ((obj as ZentazoElement).IsMultiFoto)
                                ListMF.Add((obj as ZentazoElement));
                            else
                            {
                                if ((obj as ZentazoElement).IdClipArt != 0)
                                    ListFoto.Add((obj as ZentazoElement));
                                else
                                    ListGeneric.Add((obj as ZentazoElement));
                            }
                        }
                    }
                }
                Step = "2";
                List<string> ImgsUsed = new List<string>();
                // The paths of the photos in use are read before ResetPagina runs, so the loop at
                // step 5 can add them back afterwards.
                ImgsUsed.AddRange(PManager.CountFoto(true));

                Step = "3";
                ResetPagina(Libro.Pagine[PageIndex], false);
                Step = "4";

                Step = "5";
                foreach (string item in ImgsUsed)
                {
                    // Looks up the browser entry whose FullPath equals the used path. When none
                    // matches, the element is added with a null KeyFile.
                    FolderBrowser.PhotoBrowser pb = (((TorvoLin.ViewModel.FotosVM)tabFoto.DataContext).Fotos.Where(x => x.FullPath == item).FirstOrDefault());
                    // Every used image is added at the origin (0,0). LoadImgToSegnaposto, called
                    // later, runs once the layout has been loaded.
                    ZentazoElement he = PManager.AggiungiElemento(item, new Point(0, 0), ZentazoElementType.Foto, pb != null ? pb.KeyFile : null);
                    // Each used image takes the frame, mask and graphic id of the first remaining
                    // generic photo slot, and that slot is then removed. Once the generic slots run
                    // out, further images keep their default settings.
                    if (ListGeneric.Count > 0)
                    {
                        he.IdGrafica = ListGeneric[0].IdGrafica;
                        he.PathCornice = ListGeneric[0].PathCornice;
                        he.PathMaschera = ListGeneric[0].PathMaschera;
                        ListGeneric.RemoveAt(0);
                    }
                }

                Step = "6";
                // Runs after the images are added again. On a null layout the method returns here,
                // so the collected backgrounds, texts, multi-photo frames, photos and clip art are
                // not put back on the canvas.
                PManager.ResetLayOut(false, false);

                if (selLayout == null)
                    return;

                Step = "7";
                // The layout graphics are sized to the canvas's current ActualWidth and
                // ActualHeight, passed through Utility.SizeSafe.
                selLayout.CaricaGrafica(PManager, Utility.SizeSafe(brdCanvas.ActualWidth, brdCanvas.ActualHeight));
                Step = "8";

                // A default background is built only in the Smart composition (LibroSingolo),
                // whose chosen background colour is the brush, on a page with no background left.
                if (ListSfondo.Count == 0 && PManager.InfoTipoComposizione.TipoComposizione == TipiComposizione.LibroSingolo
                    && PManager.InfoTipoComposizione.BrushSfondo != null)
                {
                    // The background fills the canvas at its current size, with the values passed
                    // through Utility.DimSafe, and it has no reflection.
                    GraficaSfondo grafico = new GraficaSfondo(PManager.InfoTipoComposizione.BrushSfondo)
                    {
                        Layout = GraficheLayout.Detach,
                        Width = Utility.DimSafe(brdCanvas.ActualWidth),
                        Height = Utility.DimSafe(brdCanvas.ActualHeight),
                        Reflection = false,
                    };
                    grafico.Layout = GraficheLayout.Detach;
                    // The element menu is set up only when ZoomFactor is a number; a NaN zoom
                    // leaves it without InitMenu.
                    if (!double.IsNaN(PManager.ZoomFactor))
                        grafico.InitMenu(PManager.ZoomFactor);
                    // Backgrounds get a disabled menu while a book theme (TemaLibro) is set.
                    if (TemaLibro != null)
                        grafico.DisableMenu = true;
                    ListSfondo.Add(grafico);
                }
                Step = "9";
                // Elements are added back in the order backgrounds, texts, multi-photo frames,
                // photos, clip art. For equal Panel.ZIndex values, WPF draws later canvas children
                // on top, so clip art ends up above photos and backgrounds end up at the bottom.
                foreach (GraficaSfondo item in ListSfondo)
                {
                    ((System.Windows.Controls.Canvas)brdCanvas.Child).Children.Add(item);
                }

                foreach (ZentazoElement item in ListTesto)
                {
                    ((System.Windows.Controls.Canvas)brdCanvas.Child).Children.Add(item);
                }

                foreach (ZentazoElement item in ListMF)
                {
                    ((System.Windows.Controls.Canvas)brdCanvas.Child).Children.Add(item);
                }
                foreach (ZentazoElement item in ListFoto)
                {
                    ((System.Windows.Controls.Canvas)brdCanvas.Child).Children.Add(item);
                }
                foreach (ZentazoElement item in ListClipArt)
                {
                    ((System.Windows.Controls.Canvas)brdCanvas.Child).Children.Add(item);
                }
                // Every background now on the canvas, including any added by CaricaGrafica, is
                // sized from the page surface in centimetres, converted to pixels as cm × DPIBase
                // / 2.54. With a DPIBase of 96, a 21 cm width gives 21 × 96 / 2.54 ≈ 793.7.
                foreach (object obj in ((System.Windows.Controls.Canvas)brdCanvas.Child).Children)
                {
                    if (obj is GraficaSfondo)
                        ((GraficaSfondo)obj).InitGrafica(Utility.SizeSafe((Libro.Pagine[PageIndex].Modello.SuperficieCM.Width * DPIBase) / 2.54, (Libro.Pagine[PageIndex].Modello.SuperficieCM.Height * DPIBase) / 2.54));
                }
                Step = "10";
                // Fills the placeholders only now, after the layout graphics and the re-added
                // elements are on the canvas.
                PManager.LoadImgToSegnaposto(false);
                Step = "11";
                ImagesCheckHelp.Clear();
                Step = "12";
                // In the Smart composition (LibroSingolo) the layout list is not reloaded here.
                if (PManager.InfoTipoComposizione.TipoComposizione != TipiComposizione.LibroSingolo)
                    loadLays();
                // Each effect is found by its display name in the effect view model. The three
                // flags are checked on their own, so with all of them set the three effects are
                // applied one after another in this order. If no entry matches a name,
                // FirstOrDefault passes null to ApplicaEffettoDesign.
                if (lyModel.BordoEffect)
                    PManager.ApplicaEffettoDesign(((EffectVM)brdEffect.DataContext).TopEffect.Where(x => x.DisplayName == "Bordino bianco").FirstOrDefault());
                if (lyModel.OmbraEffect)
                    PManager.ApplicaEffettoDesign(((EffectVM)brdEffect.DataContext).TopEffect.Where(x => x.DisplayName == "Ombra").FirstOrDefault());
                if (lyModel.BordoOmbraEffect)
                    PManager.ApplicaEffettoDesign(((EffectVM)brdEffect.DataContext).TopEffect.Where(x => x.DisplayName == "Ombra + bordino").FirstOrDefault());
                // The theme from TemiPop.Tag is applied only while FirstTime is still false.
                // FirstTime is then set to true even when TuttiEffect is off, so later layout
                // changes skip this block.
                if (!lyModel.FirstTime)
                {
                    if (lyModel.TuttiEffect)
                        ApplicaTema((TorvoLin.ViewModel.Tema)TemiPop.Tag);
                    lyModel.FirstTime = true;
                }
                Step = "13";
                // The page records lyModel.SelectedLayout, not the selLayout argument. The list
                // selection below is matched against this stored value through PathSource.
                Libro.Pagine[PageIndex].Layout = lyModel.SelectedLayout;
                // Seleziona il layout applicato nell'elenco
                var sl = (from x in lyModel.Layouts where x.PathSource == Libro.Pagine[PageIndex].Layout select x).FirstOrDefault();
                // Every layout is cleared before the match is marked, so at most one entry stays
                // selected, and none when no PathSource matches.
                foreach (var layout in this.lyModel.Layouts)
                    layout.Selected = false;
                if (sl != null)
                    sl.Selected = true;
                Step = "14";
            }

            catch (Exception ex)
            {
                MessageBox.Show("Operazione fallita. " + Step + Environment.NewLine + ex.StackTrace + "Chiudere e riprovare");
            }
            finally
            {
                Mouse.OverrideCursor = null;
                // In the Smart composition the layout tab is reselected even when applying the
                // layout failed.
                if (PManager.InfoTipoComposizione.TipoComposizione == TipiComposizione.LibroSingolo)
                    menu.SelectedItem = tabLY;
            }
        }//end


        #endregion

        #region layout

        /// <summary>
        /// Closing the layout panel goes back to the general tab.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            menu.SelectedItem = tabGenerale;
        }

        /// <summary>
        /// Removes the page's layout. The page's Layout becomes an empty string and no entry in the
        /// layout list is left selected.
        /// </summary>
        private void delLY_Click(object sender, MouseButtonEventArgs e)
        {
            PManager.ResetLayOut(false, false);

            Libro.Pagine[PageIndex].Layout = "";

            foreach (var layout in lyModel.Layouts)
                layout.Selected = false;
        }

        /// <summary>
        /// Toggles the layout area between 92 and 200 pixels high. Any other current height, such
        /// as 150, goes to 92.
        /// </summary>
        private void btnLYOpen_Click(object sender, MouseButtonEventArgs e)
        {
            if (lyData.Height == 92.0)
                lyData.Height = 200.0;
            else
                lyData.Height = 92.0;
        }

        #endregion

        #region Generale

        /// <summary>
        /// Writes the picked colour into the button's Tag as hex with the '#' removed ("#FFFF0000"
        /// becomes "FFFF0000") and gets the brush back from SetColorTagFont. With no selection only
        /// the button is updated. Otherwise the button that opened the popup decides what the first
        /// selected element gets: BFontColor sets the text colour, BEviColor sets the text
        /// background at half opacity, and any other button sets the element's background.
        /// </summary>
        private void popColor_Closed(object sender, EventArgs e)
        {
            (popColor.PlacementTarget as System.Windows.Controls.Button).Tag = ColorPicker.Color.ToString().Replace("#", "");
            Brush br = SetColorTagFont(popColor.PlacementTarget as System.Windows.Controls.Button);
            if (PManager.SelectedElement.Count == 0)
                return;
            GarbeRel.ZentazoElement el = PManager.SelectedElement[0];
            if (el != null)
            {
                if ((popColor.PlacementTarget as System.Windows.Controls.Button).Name == "BFontColor")
                {
                    el.UpdateText(TextElement.ForegroundProperty, br);
                }
                else if ((popColor.PlacementTarget as System.Windows.Controls.Button).Name == "BEviColor")
                {
                    br.Opacity = 0.5;
                    el.UpdateText(TextElement.BackgroundProperty, br);
                }
                else
                    el.UpdateBack(br);
            }
        }

        /// <summary>
        /// Only the tag and brush of the spine button that opened the popup are updated. No element
        /// on the page is changed here.
        /// </summary>
        private void dorsopopColor_Closed(object sender, EventArgs e)
        {
            (dorsopopColor.PlacementTarget as System.Windows.Controls.Button).Tag = dorsoColorPicker.Color.ToString().Replace("#", "");
            Brush br = SetColorTagFont(dorsopopColor.PlacementTarget as System.Windows.Controls.Button);
        }

        /// <summary>
        /// For BFontColor a missing Tag defaults to "FFFF0000". Any other button that uses this
        /// handler needs a Tag already, since Tag.ToString() is called. The popup opens anchored on
        /// the clicked button, and closing it runs popColor_Closed.
        /// </summary>
        private void BFontColor_Click(object sender, RoutedEventArgs e)
        {
            string Tag = "";
            if ((sender as System.Windows.Controls.Button).Name == "BFontColor")
            {
                if ((sender as System.Windows.Controls.Button).Tag == null)
                    (sender as System.Windows.Controls.Button).Tag = "FFFF0000";
                else if ((sender as System.Windows.Controls.Button).Tag == null)
                    (sender as System.Windows.Controls.Button).Tag = "FFFFFFFF";
            }
            Tag = (sender as System.Windows.Controls.Button).Tag.ToString();
            ColorPicker.Color = StringToColor(Tag);
            popColor.PlacementTarget = sender as System.Windows.Controls.Button;
            popColor.IsOpen = true;
        }

        /// <summary>
        /// Same flow as BFontColor_Click, for the spine colour: the picker is seeded from the Tag
        /// and dorsopopColor opens anchored on the button.
        /// </summary>
        private void dorsoBFontColor_Click(object sender, RoutedEventArgs e)
        {
            string Tag = "";
            if ((sender as System.Windows.Controls.Button).Name == "dorsoBFontColor")
            {
                if ((sender as System.Windows.Controls.Button).Tag == null)
                    (sender as System.Windows.Controls.Button).Tag = "FFFF0000";
                else if ((sender as System.Windows.Controls.Button).Tag == null)
                    (sender as System.Windows.Controls.Button).Tag = "FFFFFFFF";
            }
            Tag = (sender as System.Windows.Controls.Button).Tag.ToString();
            dorsoColorPicker.Color = StringToColor(Tag);
            dorsopopColor.PlacementTarget = sender as System.Windows.Controls.Button;
            dorsopopColor.IsOpen = true;
        }

        /// <summary>
        /// Does the same as dorsoBFontColor_Click, including the "FFFF0000" default for the button
        /// named dorsoBFontColor.
        /// </summary>
        private void DorsoBFontColor_Click(object sender, RoutedEventArgs e)
        {
            string Tag = "";
            if ((sender as System.Windows.Controls.Button).Name == "dorsoBFontColor")
            {
                if ((sender as System.Windows.Controls.Button).Tag == null)
                    (sender as System.Windows.Controls.Button).Tag = "FFFF0000";
                else if ((sender as System.Windows.Controls.Button).Tag == null)
                    (sender as System.Windows.Controls.Button).Tag = "FFFFFFFF";
            }
            Tag = (sender as System.Windows.Controls.Button).Tag.ToString();
            dorsoColorPicker.Color = StringToColor(Tag);
            dorsopopColor.PlacementTarget = sender as System.Windows.Controls.Button;
            dorsopopColor.IsOpen = true;
        }

        /// <summary>
        /// Sets the zoom slider to 0.8 and turns off both scroll bars. gScroll's parent must be a
        /// ScrollViewer, or the cast throws.
        /// </summary>
        private void btnZoom(object sender, RoutedEventArgs e)
        {
            slZoom.Value = 0.8;
            ((ScrollViewer)gScroll.Parent).HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            ((ScrollViewer)gScroll.Parent).VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
        }
        #endregion

        #region Blocchi
        /// <summary>
        /// Grid visibility follows the checkbox through PManager.ShowGriglia; chkGrid_Unchecked
        /// sets it back to false.
        /// </summary>
        private void chkGrid_Checked(object sender, RoutedEventArgs e)
        {
            PManager.ShowGriglia = true;
        }

        private void chkGrid_Unchecked(object sender, RoutedEventArgs e)
        {
            PManager.ShowGriglia = false;
        }
        #endregion

        #region BORDER

        private void TabSX_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Fires when the explore tab becomes selected from another tab or from no previous
            // selection.
            if (e.AddedItems.Count > 0 && e.AddedItems[0] == tabExplora &&
                (e.RemovedItems.Count == 0 || e.RemovedItems[0] != tabExplora))
            {
                // When the canvas is empty, the page is loaded from its stored XAML first. A
                // failed load is ignored, and LoadFromCVS then receives whatever brdCanvas.Child
                // holds.
                if (brdCanvas.Child == null)
                {
                    try
                    {
                        LoadPage(Libro.Pagine[PageIndex].XAML, PageIndex, true);
                    }
                    catch (Exception) { /*non faccio nulla... non viene caricata la pagina*/}
                }
                (tabExplora.DataContext as ExploraVM).LoadFromCVS((System.Windows.Controls.Canvas)brdCanvas.Child);
            }
        }

        #endregion

        #region PDFControll

        /// <summary>
        /// Starts a move drag when the press lands on a PDF item. The data is a dictionary with one
        /// key, "py:FilePDF", that maps to a one-item list holding the file path. DoDragDrop
        /// returns only when the drag ends.
        /// </summary>
        private void PDFs_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as ListBox).DataContext is PDFVM && (e.OriginalSource as FrameworkElement).DataContext is objPDF)
            {
                string path = ((e.OriginalSource as FrameworkElement).DataContext as objPDF).File;
                DragDropEffects eff = DragDropEffects.Move;
                System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<object>> f = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<object>>();
                f.Add("py:FilePDF", new List<object>() { path });
                if (sender != null)
                    DragDrop.DoDragDrop((DependencyObject)sender, f, eff);
            }
        }
        #endregion

        #region WIZARD

        /// <summary>
        /// Resets the auto-insert progress bar and keeps the book theme in brdChiediAutoIns.Tag
        /// before the add-photo dialog opens.
        /// </summary>
        private void IniziaDalleFoto_Click(object sender, RoutedEventArgs e)
        {
            pbFotoauto.Value = 0;
            brdChiediAutoIns.Tag = TemaLibro;
            brdChiedi.Visibility = System.Windows.Visibility.Collapsed;
            OpenAddFoto();
        }

        private void IniziaDaiFile_Click(object sender, RoutedEventArgs e)
        {
            brdChiedi.Visibility = System.Windows.Visibility.Collapsed;
            OpenAddfile();
        }

        /// <summary>
        /// Closes the start question without choosing photos or files. For calendars, and only when
        /// wizardcalendario is set and wizardcalendarioscl is not, the calendar wizard opens with
        /// the graphic tree chosen by sheet orientation: landscape (width greater than height) uses
        /// the PY tree, and any other sheet uses the C tree. The first category of the chosen tree
        /// is then loaded. In both wizard cases the first category of the C tree ends up selected.
        /// </summary>
        private void Annulla_Click(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = null;
            brdChiedi.Visibility = System.Windows.Visibility.Collapsed;
            if(Libro.IsCalendario == true)
            {
                if(wizardcalendario == true || wizardcalendarioscl == true)
                {
                    if (wizardcalendario == true && wizardcalendarioscl == false)
                    {
                        brdCalendariWizard.Visibility = System.Windows.Visibility.Visible;
                        if (Libro.IsCalendario == true)
                        {
                            if (Libro.Pagine[0].Modello.FoglioCM.Width > Libro.Pagine[0].Modello.FoglioCM.Height)
                            {
                                treevGrafichePY.Visibility = System.Windows.Visibility.Visible;
                                LBgrafichePY.Visibility = System.Windows.Visibility.Visible;
                                treevGraficheC.Visibility = System.Windows.Visibility.Collapsed;
                                LBgraficheC.Visibility = System.Windows.Visibility.Collapsed;

                                if (treevGrafichePY.Items[0] != null && treevGrafichePY.Items[0] is GraficheCategory)
                                {
                                    App.graficheModel.SetDataImage(((GraficheCategory)treevGrafichePY.Items[0]).CategoryPath);
                                }
                            }
                            else
                            {
                                treevGrafichePY.Visibility = System.Windows.Visibility.Collapsed;
                                LBgrafichePY.Visibility = System.Windows.Visibility.Collapsed;
                                treevGraficheC.Visibility = System.Windows.Visibility.Visible;
                                LBgraficheC.Visibility = System.Windows.Visibility.Visible;

                                if (treevGraficheC.Items[0] != null && treevGraficheC.Items[0] is GraficheCategory)
                                {
                                    App.graficheModel.SetDataImage(((GraficheCategory)treevGraficheC.Items[0]).CategoryPath);
                                }
                            }
                        }
                        else
                        {
                            treevGrafichePY.Visibility = System.Windows.Visibility.Visible;
                            LBgrafichePY.Visibility = System.Windows.Visibility.Visible;
                        }
                        LBFotoCal.Visibility = System.Windows.Visibility.Collapsed;
                        CatColoriCal.Visibility = System.Windows.Visibility.Collapsed;
                        LBGraficheColori.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    if (wizardcalendarioscl == true)
                    {
                        wizBRIVOBEXCalendar.Visibility = System.Windows.Visibility.Visible;
                    }
                    (treevGraficheC.Items[0] as GraficheCategory).IsSelected = true;
                }
            }
            // The top-graphics picker and the backgrounds browser are shown when the order lists
            // top graphics and the current page is not marked invalid.
            if (OrdineLibro.Info.LIDGraficaTop != null && OrdineLibro.Info.LIDGraficaTop.Count > 0 &&
                Libro.Pagine[PageIndex].PageStato != IStatoPage.InvalidPage)
            {
                SelectGraficaTop.SetApplica(true);
                SelectGraficaTop.Visibility = System.Windows.Visibility.Visible;
                m_FBSfondi.Visibility = System.Windows.Visibility.Visible;
            }

            // The graphics-design wizard opens by itself only when a theme or design is required,
            // listaFoto.xml in the order folder holds no photos, and the first page is still
            // empty.
            if (obbligotemagraficadesign)
            {
                if (TorvoLin.Manager.FotosManager.GetFoto(System.IO.Path.Combine(OrdineLibro.DirectoryBase, "listaFoto.xml")).Count == 0)
                {
                    if (PageIndex == 0)
                    {
                        if (Libro.Pagine[PageIndex].PageStato == IStatoPage.Empty)
                        {
                            OpenWizardGraficheDesign(true);
                        }
                    }
                }
            }
        }
        #endregion

        #region Font

        /// <summary>
        /// Adds an empty text box at (20,20). On page index 1 it goes to the right half instead, at
        /// half the canvas width plus 20. The font comes from the font combo, and the size defaults
        /// to 12 when none is selected. The size is divided by ZoomFactor, so 12 at a zoom of 0.8
        /// gives 15.
        /// </summary>
        private void CasellaDiTesto_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            GarbeRel.ZentazoElement h = null;
            if (PageIndex != 1)
            {
                h = PManager.AggiungiElemento("", new Point(20, 20), ZentazoElementType.CasellaTesto, "");
            }
            else
            {
                h = PManager.AggiungiElemento("", new Point((brdCanvas.ActualWidth / 2) + 20, 20), ZentazoElementType.CasellaTesto, "");
            }
            FontFamily fam = (FontFamily)FontCombo.SelectedItem;
            double size = 12;
            if (FontSizeCombo.SelectedItem != null)
                size = (double)FontSizeCombo.SelectedItem;
            if (h != null)
            {
                h.UpdateText(TextElement.FontFamilyProperty, fam);
                h.UpdateText(TextElement.FontSizeProperty, size / PManager.ZoomFactor);
            }

        }

        /// <summary>
        /// The button is checked only when the range has one set, non-null value equal to
        /// expectedValue. A range with mixed formatting returns UnsetValue and leaves the button
        /// unchecked.
        /// </summary>
        private void UpdateItemCheckedState(ToggleButton button, DependencyProperty formattingProperty, Object expectedValue, TextRange txt)
        {
            Object currentValue = txt.GetPropertyValue(formattingProperty);
            button.IsChecked =
              currentValue != DependencyProperty.UnsetValue
              && currentValue != null
              && currentValue.Equals(expectedValue);
        }

        /// <summary>
        /// The states of bold, italic and underline are read from the three toggle buttons and
        /// stored as defaults for new text even when nothing is selected. Then all three are
        /// applied to the first selected element.
        /// </summary>
        private void bbold_Click(object sender, RoutedEventArgs e)
        {
            ElementManager.SetStoredFont(TextElement.FontWeightProperty, bbold.IsChecked.Value ? FontWeights.Bold : FontWeights.Normal);
            ElementManager.SetStoredFont(TextElement.FontStyleProperty, bitalic.IsChecked.Value ? FontStyles.Italic : FontStyles.Normal);
            ElementManager.SetStoredFont(Inline.TextDecorationsProperty, bunderline.IsChecked.Value ? TextDecorations.Underline : null);

            if (PManager.SelectedElement.Count == 0)
                return;
            ZentazoElement el = PManager.SelectedElement[0];
            if (el != null)
            {
                el.UpdateText(TextElement.FontWeightProperty, bbold.IsChecked == true ? FontWeights.Bold : FontWeights.Normal);
                el.UpdateText(TextElement.FontStyleProperty, bitalic.IsChecked == true ? FontStyles.Italic : FontStyles.Normal);
                el.UpdateText(Inline.TextDecorationsProperty, bunderline.IsChecked == true ? TextDecorations.Underline : null);
            }
        }

        /// <summary>
        /// The alignment is chosen by the sender's name. A name not listed keeps Left. Nothing is
        /// stored as a default here; only the first selected element changes.
        /// </summary>
        private void bAlignLeft_Click(object sender, RoutedEventArgs e)
        {
            TextAlignment tmpAlign = TextAlignment.Left;
            if ((sender as RadioButton).Name == "bAlignLeft")
                tmpAlign = TextAlignment.Left;
            if ((sender as RadioButton).Name == "bAlignCenter")
                tmpAlign = TextAlignment.Center;
            if ((sender as RadioButton).Name == "bAlignRight")
                tmpAlign = TextAlignment.Right;
            if ((sender as RadioButton).Name == "bAlignJustify")
                tmpAlign = TextAlignment.Justify;
            if (PManager.SelectedElement.Count == 0)
                return;
            ZentazoElement h = PManager.SelectedElement[0];
            if (h != null)
                h.UpdateText(Block.TextAlignmentProperty, tmpAlign);
        }
        #endregion

        #region Bullet Numbering

        private void bNumbers_Click(object sender, RoutedEventArgs e)
        {
            popNumb.PlacementTarget = bNumbers;
            popNumb.IsOpen = true;
        }

        /// <summary>
        /// Maps the clicked item's Tag to a numbering style: 0 decimal, 1 lower latin, 2 upper
        /// latin, 3 lower roman, 4 upper roman, 5 none. Other numbers give none, and a null Tag
        /// converts to 0, which is decimal. With no selection the numbering button is unchecked
        /// again.
        /// </summary>
        private void Numbers_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            popNumb.IsOpen = false;
            if (PManager.SelectedElement.Count == 0)
            {
                bNumbers.IsChecked = false;
                return;
            }
            ZentazoElement el = PManager.SelectedElement[0];
            int i = Convert.ToInt32((sender as FrameworkElement).Tag);
            TextMarkerStyle a = TextMarkerStyle.None;
            switch (i)
            {
                case 0:
                    a = TextMarkerStyle.Decimal;
                    break;
                case 1:
                    a = TextMarkerStyle.LowerLatin;
                    break;
                case 2:
                    a = TextMarkerStyle.UpperLatin;
                    break;
                case 3:
                    a = TextMarkerStyle.LowerRoman;
                    break;
                case 4:
                    a = TextMarkerStyle.UpperRoman;
                    break;
                case 5:
                    a = TextMarkerStyle.None;
                    break;
            }
            if (el != null)
                el.UpdateBullets(a);
        }

        /// <summary>
        /// Any press on the grid closes both the numbering and the bullet popups.
        /// </summary>
        private void Grid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            popNumb.IsOpen = false;
            popBull.IsOpen = false;

        }

        /// <summary>
        /// Maps the Tag to a bullet style: 0 disc, 1 box, 2 circle, 3 square, 4 none. Other numbers
        /// give none. With no selection the bullets button is unchecked again.
        /// </summary>
        private void Bullet_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            popBull.IsOpen = false;
            if (PManager.SelectedElement.Count == 0)
            {
                bBullets.IsChecked = false;
                return;
            }
            ZentazoElement el = PManager.SelectedElement[0];
            int i = Convert.ToInt32((sender as FrameworkElement).Tag);
            TextMarkerStyle a = TextMarkerStyle.None;
            switch (i)
            {
                case 0:
                    a = TextMarkerStyle.Disc;
                    break;
                case 1:
                    a = TextMarkerStyle.Box;
                    break;
                case 2:
                    a = TextMarkerStyle.Circle;
                    break;
                case 3:
                    a = TextMarkerStyle.Square;
                    break;
                case 4:
                    a = TextMarkerStyle.None;
                    break;
            }
            if (el != null)
                el.UpdateBullets(a);
        }

        private void bBullets_Click(object sender, RoutedEventArgs e)
        {
            popBull.PlacementTarget = bBullets;
            popBull.IsOpen = true;
        }

        #endregion

        /// <summary>
        /// Selection changes that happen before the window has loaded are ignored. The new family
        /// is stored for new text and then applied to the first selected element. Any exception,
        /// such as an item that is not a FontFamily, is swallowed.
        /// </summary>
        private void FontCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!IsLoaded)
                return;
            try
            {
                if (e.AddedItems.Count > 0)
                {
                    FontFamily fam = (FontFamily)e.AddedItems[0];
                    GarbeRel.ElementManager.SetStoredFont(TextElement.FontFamilyProperty, fam);
                    if (PManager.SelectedElement.Count == 0)
                        return;
                    ZentazoElement el = PManager.SelectedElement[0];
                    if (el != null)
                        el.UpdateText(TextElement.FontFamilyProperty, fam);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The stored default keeps the size as chosen, while the selected element gets it divided
        /// by ZoomFactor, so 24 at a zoom of 2 becomes 12. The combo items must be doubles, or the
        /// cast throws.
        /// </summary>
        private void FontSizeCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!IsLoaded)
                return;
            if (e.AddedItems.Count == 0)
                return;
            double size = (double)e.AddedItems[0];
            GarbeRel.ElementManager.SetStoredFont(TextElement.FontSizeProperty, size);
            if (PManager.SelectedElement.Count == 0)
                return;

            ZentazoElement el = PManager.SelectedElement[0];
            if (el != null)
                el.UpdateText(TextElement.FontSizeProperty, size / PManager.ZoomFactor);
        }
    }
}
