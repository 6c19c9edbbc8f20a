/*
 * Runs the composer's auto-composition controls and the sorting of the photo list. The sliders and
 * radio buttons that set how many photos go on a calendar or page keep each other in step, and
 * they use keyboard focus to tell which one the user moved. Tema_Click fills the current page with
 * unused photos under a randomly picked layout. Tema_Click and ApplicaTema then apply a theme's
 * frame and background. Both share the field uiAutoIns with the download callback: whatever it
 * holds when SyncManager finishes is applied as the page background, and the callback then closes
 * the auto-insert panel.
 */
using CommonData;
using FolderBrowser;
using FxTool;
using TorvoLin.GraficheElement;
using TorvoLin.Manager;
using TorvoLin.ViewModel;
using GarbeRel;
using ImageUtility;
using CalroBex.LayoutElement;
using CalroBex.LibriElement;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;

namespace TorvoLin.Composer
{
    /// <summary>
    /// Logica di interazione per BookComposer.xaml
    /// </summary>
    public partial class BookComposer
    {
        #region //fotocalendario
        /// <summary>
        /// Turns the calendar slider position into one of five photo-count radio buttons, CRSF0 to
        /// CRSF4.
        /// </summary>
        private void CSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider s = (Slider)sender;
            // The maximum is forced to 40 on every change, so Value / 10 stays between 0 and 4.
            s.Maximum = 40;
            // Only a slider the user is dragging drives the radios. When CRSF0_Checked sets Value
            // itself, the slider is not focused, so the two handlers cannot bounce changes back
            // and forth.
            if (s.IsFocused)
                switch ((int)Math.Round(s.Value / 10, MidpointRounding.ToEven))
                {
                    // Banker's rounding picks the step: 25 gives 2.5, which rounds to 2 (CRSF2),
                    // while 35 gives 3.5, which rounds to 4 (CRSF4).
                    case 0:
                        CRSF0.IsChecked = true;
                        break;
                    case 1:
                        CRSF1.IsChecked = true;
                        break;
                    case 2:
                        CRSF2.IsChecked = true;
                        break;
                    case 3:
                        CRSF3.IsChecked = true;
                        break;
                    case 4:
                        CRSF4.IsChecked = true;
                        break;
                    default:
                        break;
                }
        }

        /// <summary>
        /// Shared Checked handler for the calendar radios. The Tag holds the number of photos per
        /// calendar page.
        /// </summary>
        private void CRSF0_Checked(object sender, RoutedEventArgs e)
        {
            int fotoCount = Convert.ToInt32(((RadioButton)sender).Tag);
            // Moves the slider to match the radio unless the slider itself caused this change. Tag
            // 3 puts the slider at 30.
            if (CSLSF != null && !CSLSF.IsFocused)
                CSLSF.Value = fotoCount * 10;
            NumFotoCalendario = fotoCount;
            // Dims every label, then brings the one named CTSF plus the count back to full
            // opacity.
            CTSF0.Opacity = 0.3;
            CTSF1.Opacity = 0.3;
            CTSF2.Opacity = 0.3;
            CTSF3.Opacity = 0.3;
            CTSF4.Opacity = 0.3;
            object o = this.FindName("CTSF" + fotoCount);
            if (o != null)
                ((FrameworkElement)o).Opacity = 1;
            // Layouts are reloaded for the new count only when it is above zero.
            if (NumFotoCalendario > 0)
            {
                loadLays(NumFotoCalendario);
            }
            SimulaPageCalendar(getDesRapportoCalendario(getTypeCalendarFromLayout()));
        }

        /// <summary>
        /// Shared Checked handler for the page radios. Tags run two higher than slider steps, so
        /// Tag 5 sets the slider to 30 and highlights TSF3.
        /// </summary>
        private void RSF0_Checked(object sender, RoutedEventArgs e)
        {
            int fotoCount = Convert.ToInt32(((RadioButton)sender).Tag);
            // As with the calendar slider, only a slider without focus is moved here, which avoids
            // a feedback loop with the slider's own handler.
            if (!SLSF.IsFocused)
                SLSF.Value = (fotoCount - 2) * 10;
            TSF0.Opacity = 0.3;
            TSF1.Opacity = 0.3;
            TSF2.Opacity = 0.3;
            TSF3.Opacity = 0.3;
            TSF4.Opacity = 0.3;
            TSF5.Opacity = 0.3;
            TSF6.Opacity = 0.3;
            TSF7.Opacity = 0.3;
            TSF8.Opacity = 0.3;
            object o = this.FindName("TSF" + (fotoCount - 2));
            if (o != null)
                ((FrameworkElement)o).Opacity = 1;
        }
        #endregion
        #region //tema
        /// <summary>
        /// Hides the auto-insert panel and resets its controls to the first choice, stops the
        /// progress bar and restores the normal cursor. It is called on every finishing or
        /// cancelling path.
        /// </summary>
        private void closeautoins()
        {
            this.brdAutoIns.Visibility = Visibility.Collapsed;
            this.brdAutoIns.Child.Opacity = 0;
            // Checking RSF0 while the slider has no focus also runs RSF0_Checked, which moves the
            // slider to step 0.
            this.RSF0.IsChecked = true;
            this.SLSF.Value = 0;
            this.pbAutoins.IsIndeterminate = false;
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Auto-composes the current page. It keeps the existing text, shadow and multi-photo
        /// elements, picks unused photos, chooses a random matching layout, then applies the
        /// clicked theme's frame and background, downloading their graphics when needed.
        /// </summary>
        private void Tema_Click(object sender, MouseButtonEventArgs e)
        {
            // The wait cursor stays until one of the return paths, or closeautoins, clears it.
            Mouse.OverrideCursor = Cursors.Wait;
            usaBordoEsfondo = false;
            loadAutoIns[0] = false;
            loadAutoIns[1] = false;
            // Collects the elements to put back after the layout is rebuilt: text elements that
            // hold text, multi-photo views and shadow elements.
            List<ZentazoElement> lsFVChange = new List<ZentazoElement>();
            List<ZentazoElement> lsText = new List<ZentazoElement>();
            List<ZentazoElement> lsMF = new List<ZentazoElement>();
            foreach (var item in ((Canvas)brdCanvas.Child).Children)
            {
                if (item is ZentazoElement)
                {
                    if (((ZentazoElement)item).TypeElement == ZentazoElementType.Testo && ((ZentazoElement)item).TestoAssente() == false)
                    {
                        lsText.Add((ZentazoElement)item);
                    }
                    if (((ZentazoElement)item).TypeElement == ZentazoElementType.FotoVista && ((ZentazoElement)item).IsMultiFoto)
                    {
                        lsMF.Add((ZentazoElement)item);
                    }
                    if (((ZentazoElement)item).TypeElement == ZentazoElementType.Ombreggiatura)
                    {
                        lsFVChange.Add((ZentazoElement)item);
                    }
                }
            }
            // When the page already has photos, the user must confirm before anything is reset.
            // Answering No leaves the page untouched.
            if ((PManager.CountFoto(false).Count > 0 && MessageBox.Show("Attivando l'autocomposizione saranno eliminate le foto già inserite su questa pagina. Continuo?", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No))
            {
                Mouse.OverrideCursor = null;
                return;
            }
            // The slider step plus 2 gives the photo count, so slider 0 asks for 2 photos and
            // slider 40 asks for 6.
            int nFoto = (int)Math.Round(SLSF.Value / 10, MidpointRounding.ToEven);
            nFoto += 2;
            //resetpagina
            ResetPagina(Libro.Pagine[PageIndex], true);
            // Clears the previous help marks so that only the photos picked below are flagged.
            foreach (PhotoBrowser pb in ((FotosVM)LBFotos.DataContext).Fotos)
            {
                pb.HelpSelected = false;
            }
            ImagesCheckHelp.Clear();
            // Walks the list in its current sort order and takes up to nFoto photos that are
            // unused and not multi-photo, remembering their paths in ImagesCheckHelp.
            foreach (PhotoBrowser pb in ((FotosVM)LBFotos.DataContext).Fotos)
            {
                if (nFoto == 0)
                    break;
                if (pb.Used == 0 && !pb.IsMultiFoto)
                {
                    ImagesCheckHelp.Add(pb.FullPath);
                    pb.HelpSelected = true;
                    nFoto--;
                }
            }
            // The count used for layout matching comes from the view model's FotoForHelp, not from
            // nFoto.
            int numFoto = ((FotosVM)tabFoto.DataContext).FotoForHelp;
            // With no photo available the user can open the add-photo flow. Declining closes the
            // panel instead.
            if (numFoto == 0)
            {
                if (MessageBox.Show("Non ci sono foto disponibili per l'auto composizione della pagina. Vuoi aggiungerne ancora?", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    OpenAddFoto();
                }
                else
                {
                    closeautoins();
                }
                Mouse.OverrideCursor = null;
                return;
            }
            //controllo orientamento pagina
            double AspectRatio = 0;
            // Page shape as width over height rounded to one decimal. A 30 by 20 cm surface gives
            // 1.5.
            AspectRatio = Math.Round((double)(Libro.Pagine[PageIndex].Modello.SuperficieCM.Width / Libro.Pagine[PageIndex].Modello.SuperficieCM.Height), 1);
            // A cover also passes the ratio of surface width to sheet width, and its spine width,
            // so that cover layouts can be matched.
            if (Libro.Pagine[PageIndex] is CalroBex.LibriElement.Copertina)
            {
                double aspectratiodorso = Math.Round((double)(Libro.Pagine[PageIndex].Modello.SuperficieCM.Width / Libro.Pagine[PageIndex].Modello.FoglioCM.Width), 1);
                double dorsowidth = Libro.Pagine[PageIndex].Modello.DorsoWidth;
                lyModel.LoadLayout(AspectRatio, aspectratiodorso, dorsowidth, CalroBex.LayoutElement.ITypeLy.Copertina, "", numFoto, true, false);
            }
            else
            {
                lyModel.LoadLayout(AspectRatio, 0, 0, CalroBex.LayoutElement.ITypeLy.Pagina, "", numFoto, true, false);
            }
            // When the first search returns exactly one layout, the search is repeated with the
            // seventh argument set to false.
            if (lyModel.Layouts.Count == 1)
            {
                if (Libro.Pagine[PageIndex] is CalroBex.LibriElement.Copertina)
                {
                    double aspectratiodorso = Math.Round((double)(Libro.Pagine[PageIndex].Modello.SuperficieCM.Width / Libro.Pagine[PageIndex].Modello.FoglioCM.Width), 1);
                    double dorsowidth = Libro.Pagine[PageIndex].Modello.DorsoWidth;
                    lyModel.LoadLayout(AspectRatio, aspectratiodorso, dorsowidth, CalroBex.LayoutElement.ITypeLy.Copertina, "", numFoto, false, false);
                }
                else
                {
                    lyModel.LoadLayout(AspectRatio, 0, 0, CalroBex.LayoutElement.ITypeLy.Pagina, "", numFoto, false, false);
                }
            }
            //crea comb random
            Random r = new Random();
            // Random.Next(n) returns 0 to n-1, so the index falls in 0..Count-1; with 4 layouts
            // any of the 4 is picked, and with a single layout the index is 0.
            if (lyModel.Layouts.Count == 0)
            {
                MessageBox.Show("Mi spiace ma non trovo layout da applicare per la tua autocomposizione prova a fare ricostruzione layout.\n se il problema persiste contatta il nostro customer care");
                Mouse.OverrideCursor = null;
                return;
            }
            // Picks the layout index at random. An empty list has already returned above, so Next
            // always gets a positive bound.
            int layoutIndex = r.Next(lyModel.Layouts.Count);
            List<int> idgSFondo = new List<int>();
            // Clears the theme's NumComb before GetCornice is called.
            if (((FrameworkElement)sender).DataContext is Tema)
                ((Tema)((FrameworkElement)sender).DataContext).NumComb = null;
            // Places each chosen photo at the origin, where the layout later positions it, and
            // marks it as used.
            foreach (string s in ImagesCheckHelp)
            {
                PhotoBrowser pb = ((FotosVM)tabFoto.DataContext).Fotos.Where(x => x.FullPath == s).FirstOrDefault();
                if (pb != null)
                {
                    pb.SetUsed(1, Libro.NascondiFotoUsate);
                }
                // pb.KeyFile is read here even though the null check above covers only the SetUsed
                // call.
                ZentazoElement fv = PManager.AggiungiElemento(s, new Point(0, 0), ZentazoElementType.FotoVista, pb.KeyFile);
                uiAutoIns = null;
                if (((FrameworkElement)sender).DataContext is Tema)
                {
                    // Each photo asks the theme for a frame. A frame path and a mask path each set
                    // the element's graphic ID, and that ID is queued for download.
                    uiAutoIns = ((Tema)((FrameworkElement)sender).DataContext).GetCornice();
                    if (uiAutoIns != null)
                    {
                        if (uiAutoIns.GraficaSilverPath != null && uiAutoIns.GraficaSilverPath != "")
                        {
                            fv.IdGrafica = uiAutoIns.IDGrafica;
                            fv.PathCornice = uiAutoIns.GraficaSilverPath;
                        }
                        if (uiAutoIns.MascheraSilverPath != null && uiAutoIns.MascheraSilverPath != "")
                        {
                            fv.IdGrafica = uiAutoIns.IDGrafica;
                            fv.PathMaschera = uiAutoIns.MascheraSilverPath;
                        }
                        idgSFondo.Add(fv.IdGrafica);
                    }
                }
            }
            // No frame graphics means the plain border-and-shadow effect will be used when a
            // background is downloaded.
            if (idgSFondo.Count == 0)
                usaBordoEsfondo = true;
            //fine creazione
            PManager.ResetLayOut(false, false);
            // Looks up the layout definition from the chosen entry's source path. A lookup that
            // finds nothing aborts with the same message as an empty list.
            string path = lyModel.Layouts[layoutIndex].PathSource;
            LY lm = lyModel.lyManager.GetFromPath(path);
            if (lm == null)
            {
                MessageBox.Show("Mi spiace ma non trovo layout da applicare per la tua autocomposizione prova a fare ricostruzione layout.\n se il problema persiste contatta il nostro customer care");
                Mouse.OverrideCursor = null;
                return;
            }
           
            //apply layout
            Libro.Pagine[PageIndex].Layout = path;
            // Marks only the applied layout as selected in the layout list.
            LayOutElement le = lyModel.Layouts.Where(x => x.PathSource == Libro.Pagine[PageIndex].Layout).FirstOrDefault();
            foreach (var item in lyModel.Layouts)
            {
                item.Selected = false;
            }
            if (le != null)
            {
                le.Selected = true;
            }
            // Builds the layout's graphics at the canvas's current size. The kept elements are
            // added after this, so they come later in the canvas children.
            lm.CaricaGrafica(PManager, CommonData.Utility.SizeSafe(brdCanvas.ActualWidth, brdCanvas.ActualHeight));
            foreach (ZentazoElement hv in lsText)
            {
                ((Canvas)brdCanvas.Child).Children.Add(hv);
            }
            foreach (ZentazoElement hv in lsFVChange)
            {
                ((Canvas)brdCanvas.Child).Children.Add(hv);
            }
            foreach (ZentazoElement hv in lsMF)
            {
                ((Canvas)brdCanvas.Child).Children.Add(hv);
            }
            // Loads the placed photos into the layout's placeholders, then clears the temporary
            // help marks and paths.
            PManager.LoadImgToSegnaposto(false);
            foreach (PhotoBrowser pb in ((FotosVM)tabFoto.DataContext).Fotos)
            {
                pb.HelpSelected = false;
            }
            ImagesCheckHelp.Clear();
            // Outside editoria mode the layout list is refreshed, and the layout tab is shown when
            // BCompoaser is checked.
            if (!editoria)
            {

                if (BCompoaser.IsChecked.Value)
                {
                    menu.SelectedItem = tabLY;
                }
                loadLays();
            }

            // uiAutoIns is reset here and then set to the theme's background. The download
            // callback applies whatever uiAutoIns holds, so it must be set before GetGrafiche is
            // called.
            uiAutoIns = null;
            if (((FrameworkElement)sender).DataContext is Tema)
            {
                ((Tema)((FrameworkElement)sender).DataContext).NumComb = null;
            }
            if (((FrameworkElement)sender).DataContext is Tema)
            {
                uiAutoIns = ((Tema)((FrameworkElement)sender).DataContext).GetSfondo();
                if (uiAutoIns != null)
                {
                    idgSFondo.Add(uiAutoIns.IDGrafica);
                }
            }
            // When any graphic is needed it is downloaded, and the callback finishes the page.
            // Otherwise the page is refreshed and the panel closed right away.
            if (idgSFondo.Count > 0)
            {
                // A background without frames also gets the design effect named "Ombra + bordino",
                // with the matching layout-model flags set.
                if (usaBordoEsfondo)
                {
                    lyModel.BordoEffect = false;
                    lyModel.OmbraEffect = false;
                    lyModel.BordoOmbraEffect = true;
                    lyModel.AltriEffect = false;
                    lyModel.VuotoEffect = false;
                    lyModel.TuttiEffect = false;
                    PManager.ApplicaEffettoDesign(((EffectVM)brdEffect.DataContext).TopEffect.Where(x => x.DisplayName == "Ombra + bordino").FirstOrDefault());
                }
                SyncManager sm = new SyncManager();
                sm.DownloadGraficheCompleted += new EventHandler<CommonData.EventArgsInfoFile>(syncCoAuto_DownloadGraficheCompleted);
                sm.GetGrafiche(idgSFondo);
            }
            else
            {
                RefreshPagina(PageIndex);
                closeautoins();
            }
        }
        /// <summary>
        /// Applies a theme's frame or mask to every single-photo view already on the canvas without
        /// changing the layout. It returns silently when the theme, canvas or canvas content is
        /// missing.
        /// </summary>
        private void ApplicaTema(Tema tema)
        {
            if (tema == null)
                return;
            if (brdCanvas == null)
                return;
            if (brdCanvas.Child == null)
                return;
            List<int> idgSFondo = new List<int>();
            // Left null when the loop ends, so the download callback applies no background and
            // only refreshes the graphics.
            uiAutoIns = null;
            tema.NumComb = null;
            foreach (var item in ((Canvas)brdCanvas.Child).Children)
            {
                if (item is ZentazoElement)
                {
                    ZentazoElement fv = (ZentazoElement)item;
                    if (fv.TypeElement == ZentazoElementType.FotoVista)
                    {
                        if (fv.TypeElement == ZentazoElementType.FotoVista && fv.IsMultiFoto == false)
                        {
                            // Each photo view asks the theme again for a frame. The element's
                            // graphic ID is queued whether or not a path was set.
                            uiAutoIns = tema.GetCornice();
                            if (uiAutoIns != null)
                            {
                                if (uiAutoIns.GraficaSilverPath != null && uiAutoIns.GraficaSilverPath != "")
                                {
                                    fv.IdGrafica = uiAutoIns.IDGrafica;
                                    fv.PathCornice = uiAutoIns.GraficaSilverPath;
                                }
                                if (uiAutoIns.MascheraSilverPath != null && uiAutoIns.MascheraSilverPath != "")
                                {
                                    fv.IdGrafica = uiAutoIns.IDGrafica;
                                    fv.PathMaschera = uiAutoIns.MascheraSilverPath;
                                }
                                idgSFondo.Add(fv.IdGrafica);
                            }
                        }
                    }
                }
            }
            uiAutoIns = null;
            // Photos that got frames trigger a download. With none, the border-and-shadow design
            // effect is applied instead, with no download.
            if (idgSFondo.Count > 0)
            {
                SyncManager sm = new SyncManager();
                sm.DownloadGraficheCompleted += new EventHandler<CommonData.EventArgsInfoFile>(syncCoAuto_DownloadGraficheCompleted);
                sm.GetGrafiche(idgSFondo);

            }
            else
            {
                lyModel.BordoEffect = false;
                lyModel.OmbraEffect = false;
                lyModel.BordoOmbraEffect = true;
                lyModel.AltriEffect = false;
                lyModel.VuotoEffect = false;
                lyModel.TuttiEffect = false;
                PManager.ApplicaEffettoDesign(((EffectVM)brdEffect.DataContext).TopEffect.Where(x => x.DisplayName == "Ombra + bordino").FirstOrDefault());

            }
        }

        /// <summary>
        /// Runs when SyncManager finishes downloading the requested graphics.
        /// </summary>
        private void syncCoAuto_DownloadGraficheCompleted(object sender, CommonData.EventArgsInfoFile e)
        {

            // The work is queued on the window's dispatcher at Loaded priority, so the canvas and
            // controls are changed from the UI thread.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
            {
                //aggiornamento grafiche
                PManager.UpdateGrafiche(new TorvoLin.Manager.SyncManager());
                // A non-null uiAutoIns at this point is the theme background chosen in Tema_Click.
                if (uiAutoIns != null)
                {
                    Dictionary<string, List<object>> fr = new Dictionary<string, List<object>>();
                    // The background is given as one entry under the key "py:GraficheImage": the
                    // graphic ID, the separator, and a file path made from the directory for the
                    // file type and the file name.
                    fr.Add("py:GraficheImage", new List<object>() { uiAutoIns.IDGrafica.ToString() + CalroBex.NodoManager.Separatore + Path.Combine(FileTypeInfo.GetDirectory(uiAutoIns.GraficaInfo.TipoFile), uiAutoIns.GraficaInfo.NomeFile) });
                    RSfondo.Layout = GraficheLayout.RettangoloSfondo;
                    ApplicaSfondo(fr);
                }
                // The panel is closed on both branches, which also restores the cursor.
                closeautoins();
            }));
        }
        /// <summary>
        /// Clicking label TSFn selects radio RSFn. Focusing the radio first takes focus off the
        /// slider, so RSF0_Checked moves the slider to match.
        /// </summary>
        private void TSF0_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            object o = this.FindName(((TextBlock)sender).Name.Replace("TSF", "RSF"));
            if (o != null)
            {
                ((RadioButton)o).Focus();
                ((RadioButton)o).IsChecked = true;
            }
        }
        private void CloseAutoIns_Click(object sender, MouseButtonEventArgs e)
        {
            closeautoins();
        }
        #endregion
        private void SmartComposerClose_Click(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Opens the auto-composition panel.
        /// </summary>
        private void SmartComposer_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            openautocomposizione();
        }
        
        #region //ordine
        /// <summary>
        /// Reverses the direction of the current sort while keeping its criterion, and switches the
        /// button icon to match.
        /// </summary>
        private void OrdinaFoto_Click(object sender, RoutedEventArgs e)
        {
            switch (((FotosVM)tabFoto.DataContext).ActualOrder)
            {
                // Every case swaps Ascending and Descending for the same criterion, so Date,
                // Insert, Name and InsBook each toggle between their two orders.
                case FotosVM.OrderBy.DateAscending:
                    ((FotosVM)tabFoto.DataContext).Sort(FotosVM.OrderBy.DateDescending);
                    ((Image)((StackPanel)BOrd.Content).Children[0]).Source = ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/sort_descend.png");
                    break;
                case FotosVM.OrderBy.DateDescending:
                    ((FotosVM)tabFoto.DataContext).Sort(FotosVM.OrderBy.DateAscending);
                    ((Image)((StackPanel)BOrd.Content).Children[0]).Source = ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/sort_ascend.png");
                    break;
                case FotosVM.OrderBy.InsertAscending:
                    ((FotosVM)tabFoto.DataContext).Sort(FotosVM.OrderBy.InsertDescending);
                    ((Image)((StackPanel)BOrd.Content).Children[0]).Source = ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/sort_descend.png");
                    break;
                case FotosVM.OrderBy.InsertDescending:
                    ((FotosVM)tabFoto.DataContext).Sort(FotosVM.OrderBy.InsertAscending);
                    ((Image)((StackPanel)BOrd.Content).Children[0]).Source = ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/sort_ascend.png");
                    break;
                case FotosVM.OrderBy.NameAscending:
                    ((FotosVM)tabFoto.DataContext).Sort(FotosVM.OrderBy.NameDescending);
                    ((Image)((StackPanel)BOrd.Content).Children[0]).Source = ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/sort_descend.png");
                    break;
                case FotosVM.OrderBy.NameDescending:
                    ((FotosVM)tabFoto.DataContext).Sort(FotosVM.OrderBy.NameAscending);
                    ((Image)((StackPanel)BOrd.Content).Children[0]).Source = ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/sort_ascend.png");
                    break;
                case FotosVM.OrderBy.InsBookAscending:
                    ((FotosVM)tabFoto.DataContext).Sort(FotosVM.OrderBy.InsBookDescending);
                    ((Image)((StackPanel)BOrd.Content).Children[0]).Source = ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/sort_descend.png");
                    break;
                case FotosVM.OrderBy.InsBookDescending:
                    ((FotosVM)tabFoto.DataContext).Sort(FotosVM.OrderBy.InsBookAscending);
                    ((Image)((StackPanel)BOrd.Content).Children[0]).Source = ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/sort_ascend.png");
                    break;
                // Any other order leaves the list and the icon unchanged.
                default:
                    break;
            }
        }


        #region //contextmenu
        /// <summary>
        /// Opens the sort-criterion menu on a plain click instead of a right click.
        /// </summary>
        private void OrderContext_Click(object sender, MouseButtonEventArgs e)
        {
            ((FrameworkElement)sender).ContextMenu.IsOpen = true;
        }
        /// <summary>
        /// Each menu item sorts ascending by its criterion, marks the project as modified and shows
        /// the ascending icon. OrdinaFoto_Click can then reverse it.
        /// </summary>
        private void OrderScatto_Click(object sender, RoutedEventArgs e)
        {
            ((FotosVM)tabFoto.DataContext).Sort(FotosVM.OrderBy.DateAscending);
            PManager.Modified = true;
            ((Image)((StackPanel)BOrd.Content).Children[0]).Source = ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/sort_ascend.png");
        }
        private void OrderIndex_Click(object sender, RoutedEventArgs e)
        {
            ((FotosVM)tabFoto.DataContext).Sort(FotosVM.OrderBy.InsertAscending);
            PManager.Modified = true;
            ((Image)((StackPanel)BOrd.Content).Children[0]).Source = ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/sort_ascend.png");
        }
        private void OrderNome_Click(object sender, RoutedEventArgs e)
        {
            ((FotosVM)tabFoto.DataContext).Sort(FotosVM.OrderBy.NameAscending);
            PManager.Modified = true;
            ((Image)((StackPanel)BOrd.Content).Children[0]).Source = ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/sort_ascend.png");
        }
        private void OrderFotoIns_Click(object sender, RoutedEventArgs e)
        {
            ((FotosVM)tabFoto.DataContext).Sort(FotosVM.OrderBy.InsBookAscending);
            PManager.Modified = true;
            ((Image)((StackPanel)BOrd.Content).Children[0]).Source = ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/sort_ascend.png");
        }
        #endregion
        #endregion
        #region //multifoto
        /// <summary>
        /// Opens the multi-photo tool as a modal dialog. When a preset arrives as the sender it is
        /// preselected.
        /// </summary>
        private void FXAPPTool_openMultiFoto(object sender, EventArgs e)
        {
            mf = new FxTool.MultiFoto();
            // Removing the handler before adding it keeps at most one subscription to the creation
            // event.
            mf.MultiFotoControl.MultyFotoCreato -= MultiFotoControl_MultyFotoCreato;
            mf.MultiFotoControl.MultyFotoCreato += MultiFotoControl_MultyFotoCreato;
            if (sender != null)
                mf.MultiFotoControl.SelectedEffetto((FxTool.DataModel.AppMultiFotoDM)sender);
            // The dialog gets the photo tab's view model as the photos it works on.
            mf.MultiFotoControl.DataContextFotos = tabFoto.DataContext;
            mf.ShowDialog();

        }
        #endregion
    }
}
