/*
 * Builds page thumbnails for the book, applies one chosen background to many pages at once, and
 * auto-fills pages with one photo each. NextPage and NextPageCalendar handle one page per call,
 * then re-queue themselves on the dispatcher at Background priority until the shared counter
 * idAggPage reaches Libro.Pagine.Count. applicasfondoatuttelepagine rewrites the stored XAML of
 * the affected pages, resets idAggPage to 0 and starts NextPage so every thumbnail is redrawn.
 * OnePhotoOnPage runs in two calls: the first shows its options panel, and the second adds pages,
 * places photos, renders thumbnails and saves each page's XAML.
 */
namespace TorvoLin.Composer
{
    public partial class BookComposer : System.Windows.Window, System.IDisposable, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
    {
        #region metodi locali

        /// <summary>
        /// Renders the thumbnail of the page at idAggPage, then schedules itself for the next
        /// index. Callers must set idAggPage before the first call; 0 redraws the whole book.
        /// </summary>
        private void NextPage()
        {
            // Stop condition of the dispatcher-driven loop. When idAggPage equals the page count,
            // the else branch ends the run.
            if (idAggPage < Libro.Pagine.Count)
            {
                // The wait cursor is set again on every step and is cleared only in the final else
                // branch, so it stays on for the whole run.
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                // The overlay and progress text are queued on the dispatcher rather than set
                // directly. The progress value is the share of pages processed so far, the index
                // divided by the page count.
                pbapplicasfondo.Dispatcher.BeginInvoke(new System.Action(delegate ()
                {
                    this.brdApplicasfondo.Visibility = System.Windows.Visibility.Visible;
                    ((System.Windows.Controls.Border)brdApplicasfondo.Child).Opacity = 1;
                    // Progress
                    progress.PercentValue = (idAggPage / (double)Libro.Pagine.Count);
                    txtpbApp.Text = (this.progress.PercentValue / 100).ToString("P0");
                }));
                #region se è una pagina
                // Cover and FaceOff pages get no thumbnail here, but the index still advances
                // below, so they are skipped rather than retried.
                if (!(Libro.Pagine[idAggPage] is CalroBex.LibriElement.Copertina) && !(Libro.Pagine[idAggPage] is CalroBex.LibriElement.FaceOff))
                {
                    System.Windows.Controls.Canvas canvasPage = this.brdCanvas.Child as System.Windows.Controls.Canvas;
                    // Builds a new canvas from the page's stored data at DPIBase. The live editor
                    // canvas is not used, so the page open in the editor is left as it is.
                    canvasPage = TorvoLin.LibriElement.PageBaseManager.LoadPage(Libro.Pagine[idAggPage], (int)DPIBase, new TorvoLin.Manager.SyncManager());
                    // Converts the page surface from centimetres to pixels: cm / 2.54 gives
                    // inches, times DPIBase gives pixels. A 21 cm width at 96 DPI gives 21 / 2.54
                    // × 96 ≈ 793.7 px.
                    System.Windows.Size size = new System.Windows.Size(Libro.Pagine[idAggPage].Modello.SuperficieCM.Width / 2.54 * DPIBase, Libro.Pagine[idAggPage].Modello.SuperficieCM.Height / 2.54 * DPIBase);
                    canvasPage.Arrange(new System.Windows.Rect(0, 0, size.Width, size.Height));
                    canvasPage.Measure(CommonData.Utility.SizeSafe(size.Width, size.Height));

                    // Chooses the thumbnail type. The first test reads OrdineLibro and the second
                    // reads App.ActiveOrdine. A calendar book overrides both and gets Pagina,
                    // which differs from NextPageCalendar.
                    MiniatureLibrary.Miniatura.ITipoMiniatura tipoMiniatura = MiniatureLibrary.Miniatura.ITipoMiniatura.Full;
                    if (TorvoLin.Composer.BookComposer.OrdineLibro.Info.DivisorePagine == CommonData.IDivisorePagine.UnFoglio || TorvoLin.Composer.BookComposer.OrdineLibro.Info.DivisorePagine == CommonData.IDivisorePagine.PhotoBook)
                    {
                        tipoMiniatura = MiniatureLibrary.Miniatura.ITipoMiniatura.Full;
                    }

                    if (App.ActiveOrdine.Info.DivisorePagine == CommonData.IDivisorePagine.DueFogliPerFoglio)
                    {
                        tipoMiniatura = MiniatureLibrary.Miniatura.ITipoMiniatura.SingolaPaginaLibro;
                    }

                    if (Libro.IsCalendario)
                    {
                        tipoMiniatura = MiniatureLibrary.Miniatura.ITipoMiniatura.Pagina;
                    }



                    // The Hidden and Visible calls to ShowCanvasStampa bracket SetMiniatura, and
                    // the same list instance goes to both by ref. They must stay paired and in
                    // this order.
                    System.Collections.Generic.List<System.Windows.FrameworkElement> elements = new System.Collections.Generic.List<System.Windows.FrameworkElement>();
                    PManager.ShowCanvasStampa(canvasPage, System.Windows.Visibility.Hidden, ref elements);
                    // Passes the page index, canvas, type, pixel size and month label. It also
                    // passes editor overlay elements, with maskCopertina only when visible and a
                    // null entry otherwise. Black-and-white books get a Monocromatico effect.
                    Miniature.SetMiniatura(idAggPage, canvasPage, tipoMiniatura, size, Libro.Pagine[idAggPage].DesMese, GetModeDrawPage(this.idAggPage), new System.Collections.Generic.List<System.Windows.FrameworkElement>() { this.brdCrocini.Parent as System.Windows.FrameworkElement, maskCopertina.IsVisible ? maskCopertina : null, this.rsctIncertezza, this.rsctIncertezzap }, this.Libro.Property.IsBlackWhite ? new ShaderEffectLibrary.Monocromatico() : null);

                    PManager.ShowCanvasStampa(canvasPage, System.Windows.Visibility.Visible, ref elements);
                    // Each ZentazoElement on the temporary canvas gets BeginFinalize then
                    // EndFinalize before the children are cleared. Enumeration finishes before
                    // Clear, so the collection is not changed while it is being iterated.
                    foreach (System.Windows.UIElement element in canvasPage.Children)
                    {
                        if (element is GarbeRel.ZentazoElement)
                        {
                            ((GarbeRel.ZentazoElement)element).BeginFinalize();
                            ((GarbeRel.ZentazoElement)element).EndFinalize();
                        }
                    }
                    // Emptying the temporary canvas releases its elements before the next page is
                    // loaded.
                    canvasPage.Children.Clear();
                    canvasPage = null;
                }
                #endregion
                // The increment must come before the re-queue, or the same page would be rendered
                // forever.
                idAggPage++;
                // Re-queues instead of looping, so each page is handled in its own dispatcher
                // turn. Input and rendering at higher priority can run between pages, and the call
                // stack does not grow with the page count.
                brdCanvas.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new NextPageDelegate(NextPage));
            }
            else
            {
                // Loop end: hides the progress overlay shown in each step and restores the default
                // cursor.
                this.brdApplicasfondo.Visibility = System.Windows.Visibility.Collapsed;
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Same per-page cycle as NextPage for calendar books. It shows no progress overlay, uses
        /// MesePdf as the calendar thumbnail type, and re-queues itself instead of NextPage.
        /// </summary>
        private void NextPageCalendar()
        {
            if (idAggPage < Libro.Pagine.Count)
            {
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                #region se è una pagina
                // Cover and FaceOff pages are skipped, but the index still advances.
                if (!(Libro.Pagine[idAggPage] is CalroBex.LibriElement.Copertina) && !(Libro.Pagine[idAggPage] is CalroBex.LibriElement.FaceOff))
                {
                    System.Windows.Controls.Canvas canvasPage = this.brdCanvas.Child as System.Windows.Controls.Canvas;
                    canvasPage = TorvoLin.LibriElement.PageBaseManager.LoadPage(Libro.Pagine[idAggPage], (int)DPIBase, new TorvoLin.Manager.SyncManager());
                    // Page size in pixels is centimetres / 2.54 × DPIBase, as in NextPage.
                    System.Windows.Size size = new System.Windows.Size(Libro.Pagine[idAggPage].Modello.SuperficieCM.Width / 2.54 * DPIBase, Libro.Pagine[idAggPage].Modello.SuperficieCM.Height / 2.54 * DPIBase);
                    canvasPage.Arrange(new System.Windows.Rect(0, 0, size.Width, size.Height));
                    canvasPage.Measure(CommonData.Utility.SizeSafe(size.Width, size.Height));
                    MiniatureLibrary.Miniatura.ITipoMiniatura tipoMiniatura = MiniatureLibrary.Miniatura.ITipoMiniatura.Full;
                    if (TorvoLin.Composer.BookComposer.OrdineLibro.Info.DivisorePagine == CommonData.IDivisorePagine.UnFoglio || TorvoLin.Composer.BookComposer.OrdineLibro.Info.DivisorePagine == CommonData.IDivisorePagine.PhotoBook)
                    {
                        tipoMiniatura = MiniatureLibrary.Miniatura.ITipoMiniatura.Full;
                    }

                    if (App.ActiveOrdine.Info.DivisorePagine == CommonData.IDivisorePagine.DueFogliPerFoglio)
                    {
                        tipoMiniatura = MiniatureLibrary.Miniatura.ITipoMiniatura.SingolaPaginaLibro;
                    }

                    // Calendar books get MesePdf thumbnails, overriding both order-based choices
                    // above.
                    if (Libro.IsCalendario)
                    {
                        tipoMiniatura = MiniatureLibrary.Miniatura.ITipoMiniatura.MesePdf;
                    }


                    // Hide, render, show: same bracket around SetMiniatura as in NextPage, with
                    // one shared list passed by ref.
                    System.Collections.Generic.List<System.Windows.FrameworkElement> elements = new System.Collections.Generic.List<System.Windows.FrameworkElement>();
                    PManager.ShowCanvasStampa(canvasPage, System.Windows.Visibility.Hidden, ref elements);
                    Miniature.SetMiniatura(idAggPage, canvasPage, tipoMiniatura, size, Libro.Pagine[idAggPage].DesMese, GetModeDrawPage(this.idAggPage), new System.Collections.Generic.List<System.Windows.FrameworkElement>() { this.brdCrocini.Parent as System.Windows.FrameworkElement, maskCopertina.IsVisible ? maskCopertina : null, this.rsctIncertezza, this.rsctIncertezzap }, this.Libro.Property.IsBlackWhite ? new ShaderEffectLibrary.Monocromatico() : null);
                    PManager.ShowCanvasStampa(canvasPage, System.Windows.Visibility.Visible, ref elements);

                    // Finalizes the loaded elements before clearing the temporary canvas.
                    foreach (System.Windows.UIElement element in canvasPage.Children)
                    {
                        if (element is GarbeRel.ZentazoElement)
                        {
                            ((GarbeRel.ZentazoElement)element).BeginFinalize();
                            ((GarbeRel.ZentazoElement)element).EndFinalize();
                        }
                    }
                    canvasPage.Children.Clear();
                    canvasPage = null;
                }
                #endregion
                // Advances and re-queues at Background priority until every page has been visited.
                idAggPage++;
                brdCanvas.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new NextPageDelegate(NextPageCalendar));
            }
            else
            {
                // Only the cursor is restored here. This loop never shows the background-progress
                // overlay.
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }

        #endregion
        #region metodi override

        /// <summary>
        /// Applies the background in dati to every other ordinary page. dati's first key picks the
        /// kind: image with uid, colour brush, or image by file name only. Afterwards it restarts
        /// thumbnail generation from page 0.
        /// </summary>
        public void applicasfondoatuttelepagine(System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<object>> dati)
        {

            // The checkbox and the three background-selection flags are reset before the empty
            // check, so the UI is reset even when dati is empty.
            this.cbsftutte.IsChecked = false;
            ((TorvoLin.ViewModel.SfondiModel)this.sfondiSelected.DataContext).ColoriSelected = false;
            ((TorvoLin.ViewModel.SfondiModel)this.sfondiSelected.DataContext).JalretixSelected = false;
            ((TorvoLin.ViewModel.SfondiModel)this.sfondiSelected.DataContext).PhotoSelected = false;

            // An empty dictionary means nothing to apply. The method returns before the prompt and
            // before any page is touched.
            if (dati.Count == 0)
                return;
            // Yes replaces backgrounds already present. No fills only pages without one. Cancel
            // returns and leaves every other page unchanged.
            System.Windows.MessageBoxResult result = System.Windows.MessageBox.Show("Hai scelto di applicare lo sfondo a tutte le pagine del libro.\n[Si] applica a tutte le pagine sostituendo gli sfondi già inseriti.\n[No] applica a tutte le pagine senza sfondo.\n[Annulla] applica solo a questa pagina", "Conferma", System.Windows.MessageBoxButton.YesNoCancel, System.Windows.MessageBoxImage.Question);
            if (result == System.Windows.MessageBoxResult.Cancel)
                return;
            // Only Yes sets replacement; No reaches here with false.
            bool SostituisciSfondiEsitenti = result == System.Windows.MessageBoxResult.Yes;
            this.pbapplicasfondo.Value = 0;
            TorvoLin.GraficheElement.GraficaSfondo grf = null;
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            TorvoLin.Manager.SyncManager sync = new TorvoLin.Manager.SyncManager();

            // Visits every page in book order. Covers, FaceOff pages and the page now open in the
            // editor (PageIndex) are left out.
            foreach (CalroBex.LibriElement.PageBase pg in this.Libro.Pagine)
            {
                // IndexOf is evaluated for each page to compare against PageIndex.
                if (!(pg is CalroBex.LibriElement.Copertina) && !(pg is CalroBex.LibriElement.FaceOff) && this.Libro.Pagine.IndexOf(pg) != this.PageIndex)
                {
                    // A page counts as having a background when its saved XAML text contains the
                    // GraficaSfondo closing tag. Without replacement, those pages are skipped.
                    if (!pg.XAML.Contains(":GraficaSfondo>") || SostituisciSfondiEsitenti)
                    {
                        // Loads the page through the background-specific loader, separate from the
                        // full LoadPage used for thumbnails.
                        System.Windows.Controls.Canvas canvasPage = TorvoLin.LibriElement.PageBaseManager.LoadPageXSfondo(pg);
                        // The editor border is resized to the page's pixel size. DimSafe wraps
                        // each value.
                        brdCanvas.Width = CommonData.Utility.DimSafe(pg.Modello.SuperficieCM.Width * this.DPIBase / 2.54);
                        brdCanvas.Height = CommonData.Utility.DimSafe(pg.Modello.SuperficieCM.Height * this.DPIBase / 2.54);
                        // Measure and Arrange run only when both centimetre dimensions are
                        // numbers. With NaN the canvas is used without a layout pass.
                        if (!double.IsNaN(pg.Modello.SuperficieCM.Width) && !double.IsNaN(pg.Modello.SuperficieCM.Height))
                        {
                            System.Windows.Size size = CommonData.Utility.SizeSafe(pg.Modello.SuperficieCM.Width * this.DPIBase / 2.54, pg.Modello.SuperficieCM.Height * this.DPIBase / 2.54);
                            canvasPage.Measure(size);
                            canvasPage.Arrange(new System.Windows.Rect(size));
                        }
                        // Only the first key of dati is read, and it is the same for every page.
                        // So either every eligible page gets a new background element, or grf
                        // stays null and no page changes.
                        if (System.Linq.Enumerable.ToList<string>(dati.Keys)[0] == "py:GraficheImage")
                        {
                            string keyFile = dati["py:GraficheImage"][0].ToString();
                            // The value is split on the first character of NodoManager.Separatore.
                            // Part 0 becomes the uid and part 1 the file name, and any later parts
                            // are dropped. A value with no separator makes index 1 fail.
                            string igUid = keyFile.Split(CalroBex.NodoManager.Separatore.ToCharArray()[0])[0];
                            string nomeFile = keyFile.Split(CalroBex.NodoManager.Separatore.ToCharArray()[0])[1];
                            grf = new TorvoLin.GraficheElement.GraficaSfondo(igUid, nomeFile) { Layout = CommonData.GraficheLayout.PageBackground, Width = CommonData.Utility.DimSafe(this.brdCanvas.ActualWidth), Height = CommonData.Utility.DimSafe(this.brdCanvas.ActualHeight), Reflection = false };
                        }
                        else if (System.Linq.Enumerable.ToList<string>(dati.Keys)[0] == "py:GraficheColor")
                        {
                            // For a colour, the first list item must be a Brush, or the cast
                            // throws.
                            grf = new TorvoLin.GraficheElement.GraficaSfondo((System.Windows.Media.Brush)dati["py:GraficheColor"][0]) { Layout = CommonData.GraficheLayout.PageBackground, Width = CommonData.Utility.DimSafe(this.brdCanvas.ActualWidth), Height = CommonData.Utility.DimSafe(this.brdCanvas.ActualHeight), Reflection = false };
                        }
                        else if (System.Linq.Enumerable.ToList<string>(dati.Keys)[0] == "py:GraficheHaltoImage")
                        {
                            // This key carries just a file name. The uid is fixed to "-1" for the
                            // GraficaSfondo constructor.
                            string nomeFile = dati["py:GraficheHaltoImage"][0].ToString();
                            string igUid = "-1";
                            grf = new TorvoLin.GraficheElement.GraficaSfondo(igUid, nomeFile) { Layout = CommonData.GraficheLayout.PageBackground, Width = CommonData.Utility.DimSafe(this.brdCanvas.ActualWidth), Height = CommonData.Utility.DimSafe(this.brdCanvas.ActualHeight), Reflection = false };
                        }
                        // grf is declared outside the loop. Once set, it is replaced by a fresh
                        // instance for each later page, so no instance is added to two canvases.
                        if (grf != null)
                        {
                            canvasPage.Children.Add(grf);
                            // The canvas, now holding the new background, is serialized with
                            // XamlWriter and becomes the page's stored XAML.
                            string xaml = System.Windows.Markup.XamlWriter.Save(canvasPage);
                            // Two text substitutions follow: the effect name fx_RegolazioneColore
                            // becomes "Nulla", and a Grid.Effect block with exactly these
                            // RegolazioneColore values is removed. Only that exact text, attribute
                            // order and spacing included, is matched.
                            xaml = xaml.Replace("fx_RegolazioneColore", "Nulla");
                            xaml = xaml.Replace("<Grid.Effect><sel:RegolazioneColore Brightness=\"0\" Contrast=\"1\" Temperature=\"0\" Saturation=\"1\" /></Grid.Effect>", "");
                            // Stores the XAML and the pixel size, computed as centimetres ×
                            // DPIBase / 2.54 through DimSafe.
                            pg.XAML = xaml;
                            pg.Width = CommonData.Utility.DimSafe(pg.Modello.SuperficieCM.Width * this.DPIBase / 2.54);
                            pg.Height = CommonData.Utility.DimSafe(pg.Modello.SuperficieCM.Height * this.DPIBase / 2.54);
                            // Zoom is copied only when a PManager exists; otherwise the page keeps
                            // its previous zoom.
                            if (this.PManager != null)
                                pg.Zoom = PManager.ZoomFactor;
                        }
                    }
                }
            }
            // Resets the shared counter so the NextPage chain redraws every thumbnail from the
            // first page, the edited pages included.
            this.idAggPage = 0;
            // Starts the chain at Background priority. This method returns before any thumbnail is
            // redrawn.
            brdCanvas.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new BookComposer.NextPageDelegate(NextPage));
        }



        /// <summary>
        /// Two-phase action. When the options panel is hidden, the call only shows it. When it is
        /// visible, the call hides it and fills pages with one photo each. tag is passed to each
        /// placed photo's Adatta.
        /// </summary>
        public void OnePhotoOnPage(string tag = "")
        {
            // First phase: shows the panel. Only the fill branch uses tag.
            if (!this.brdAutoComponiOnePage.IsVisible)
            {
                // When the composer toggle is checked, the menu switches to tabFotoquadro if
                // tabGenerale is collapsed, and to tabGenerale otherwise.
                if (BCompoaser.IsChecked.Value)
                    menu.SelectedValue = tabGenerale.Visibility == System.Windows.Visibility.Collapsed ? tabFotoquadro : tabGenerale as object;
                // The border becomes visible at once, and its child fades from 0 to 1 opacity over
                // 500 ms.
                this.brdAutoComponiOnePage.Visibility = System.Windows.Visibility.Visible;
                System.Windows.Media.Animation.DoubleAnimation animation = new System.Windows.Media.Animation.DoubleAnimation();
                animation.Duration = new System.Windows.Duration(new System.TimeSpan(0, 0, 0, 0, 500));
                animation.From = 0;
                animation.To = 1;
                ((System.Windows.Controls.Border)this.brdAutoComponiOnePage.Child).BeginAnimation(System.Windows.UIElement.OpacityProperty, animation);
            }
            else
            {
                // Second phase: hides the panel and runs the fill.
                this.brdAutoComponiOnePage.Visibility = System.Windows.Visibility.Hidden;
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                TorvoLin.Manager.SyncManager sync = new TorvoLin.Manager.SyncManager();
                int contFoto = 0;
                this.txtProgress.Text = "Generazione libro...";
                this.pbProgress.Padre = this.grdProgress;
                // Hit testing is turned off for the window during generation and turned back on at
                // the end.
                this.IsHitTestVisible = false;
                this.pbProgress.Visualizza(System.Windows.Visibility.Visible);
                pbProgress.Value = 0;
                // tot starts as the number of photos, or 0 when the photo tab's DataContext is not
                // a FotosVM. nFoto keeps that original count as an upper limit.
                int tot = this.tabFoto.DataContext as TorvoLin.ViewModel.FotosVM != null ? ((TorvoLin.ViewModel.FotosVM)this.tabFoto.DataContext).Fotos.Count : 0;
                int nFoto = tot;
                // totPag is the book's total page count, used as the ceiling for new pages.
                int totPag = this.Libro.pagineTotali;
                // With automatic cover insertion checked, one photo fewer goes to the pages
                // counted by tot.
                if (ckInsCopAuto.IsChecked.Value)
                    tot = tot - 1;

                //BisogniGenerano tanti nuovi oggetti
                if (this.Libro.pagineObbligatorie != this.Libro.pagineTotali)
                {
                    // Only when the mandatory and total page counts differ, a cover and a FaceOff
                    // page each add one slot to both tot and totPag.
                    if (Libro.CopertinaType != CommonData.CopertinaTypes.Nessuna)
                    {
                        tot = tot + 1;  // per copertina
                        totPag = totPag + 1;
                    }
                    if (Libro.Property.HasFaceOffPers != CommonData.TipoFaceOff.Nessuno)
                    {
                        tot = tot + 1;  // per faceoff
                        totPag = totPag + 1;
                    }

                    // Adds pages up to the smaller of tot and totPag. Example: 10 photos, auto
                    // cover off, a cover, no FaceOff, totPag 20 and 6 pages now: tot becomes 11
                    // and totPag 21, so 5 pages are added.
                    while (Libro.Pagine.Count < tot && Libro.Pagine.Count < totPag)       // aggiungo pagine in base alle foto 
                    {
                        //Aggiungo pagine
                        CalroBex.LibriElement.PageBase pg = new CalroBex.LibriElement.PageBase();
                        // The new page copies the model of the current last page, so Libro.Pagine
                        // must already hold at least one page.
                        pg.Modello = Libro.Pagine[Libro.Pagine.Count - 1].Modello.Clone();
                        pg.XAML = XamlCanvasVuoto;
                        pg.PageStato = CalroBex.LibriElement.IStatoPage.Vuota;
                        pg.NomePagina = System.Guid.NewGuid().ToString();
                        pg.IgnoraLogoCoverInfoAggiuntive = App.IsBrivobex;
                        Libro.Pagine.Add(pg);
                    }
                }


                // The progress bar counts all pages, including those that receive no photo.
                pbProgress.Maximum = Libro.Pagine.Count;
                foreach (CalroBex.LibriElement.PageBase pg in this.Libro.Pagine)
                {
                    pbProgress.PerformStep();
                    // Photos are placed in page order until contFoto reaches tot or nFoto,
                    // whichever is smaller. Later pages are still stepped through but left
                    // unchanged.
                    if (contFoto < tot && contFoto < nFoto)
                    {
                        System.Windows.Controls.Canvas canvasPage = null;
                        // For a FaceOff page, or a cover when auto cover is off, the only work is
                        // on the page open in the editor: its guide elements are removed. No photo
                        // is placed there, and contFoto does not advance.
                        if (pg is CalroBex.LibriElement.FaceOff)
                        {
                            if (Libro.Pagine.IndexOf(pg) == this.PageIndex)
                            {
                                System.Collections.Generic.List<System.Windows.UIElement> itemsOk = new System.Collections.Generic.List<System.Windows.UIElement>();
                                // Grid, selection border and Line elements are collected first and
                                // removed in a second loop, because the Children collection cannot
                                // change while it is being enumerated.
                                foreach (System.Windows.UIElement ele in ((System.Windows.Controls.Canvas)brdCanvas.Child).Children)
                                {
                                    if (ele is GarbeRel.griglia || ele is GarbeRel.BRDSelect || ele is System.Windows.Shapes.Line)
                                    {
                                        itemsOk.Add(ele);
                                    }
                                }
                                foreach (System.Windows.UIElement ele in itemsOk)
                                {
                                    ((System.Windows.Controls.Canvas)brdCanvas.Child).Children.Remove(ele);
                                }

                                canvasPage = (System.Windows.Controls.Canvas)this.brdCanvas.Child;
                            }
                        }
                        else if (pg is CalroBex.LibriElement.Copertina && !ckInsCopAuto.IsChecked.Value)
                        {
                            if (Libro.Pagine.IndexOf(pg) == this.PageIndex)
                            {
                                System.Collections.Generic.List<System.Windows.UIElement> itemsOk = new System.Collections.Generic.List<System.Windows.UIElement>();
                                foreach (System.Windows.UIElement ele in ((System.Windows.Controls.Canvas)brdCanvas.Child).Children)
                                {
                                    if (ele is GarbeRel.griglia || ele is GarbeRel.BRDSelect || ele is System.Windows.Shapes.Line)
                                    {
                                        itemsOk.Add(ele);
                                    }
                                }
                                foreach (System.Windows.UIElement ele in itemsOk)
                                {
                                    ((System.Windows.Controls.Canvas)brdCanvas.Child).Children.Remove(ele);
                                }
                                canvasPage = (System.Windows.Controls.Canvas)this.brdCanvas.Child;
                            }
                        }
                        else
                        {
                            // A cover reaches this branch when automatic cover insertion is
                            // checked. The page open in the editor reuses the live canvas; any
                            // other page is loaded into a new one.
                            if (Libro.Pagine.IndexOf(pg) == this.PageIndex)
                            {
                                canvasPage = this.brdCanvas.Child as System.Windows.Controls.Canvas;
                            }
                            else
                            {
                                // LoadPage is called here without a DPI. Measure and Arrange below
                                // use DPIBase only when both centimetre dimensions are numbers.
                                canvasPage = TorvoLin.LibriElement.PageBaseManager.LoadPage(pg, sync);
                                if (!double.IsNaN(pg.Modello.SuperficieCM.Width) && !double.IsNaN(pg.Modello.SuperficieCM.Height))
                                {
                                    System.Windows.Size size = CommonData.Utility.SizeSafe(pg.Modello.SuperficieCM.Width * CommonData.Utility.DimSafe(this.DPIBase) / 2.54, pg.Modello.SuperficieCM.Height * CommonData.Utility.DimSafe(this.DPIBase) / 2.54);
                                    canvasPage.Measure(size);
                                    canvasPage.Arrange(new System.Windows.Rect(size));
                                }
                            }



                            // Setting CVSParent makes PManager's next calls work on this canvas.
                            // It must come before ResetPagina and AggiungiElemento.
                            PManager.CVSParent = canvasPage;
                            ResetPagina(pg, true);
                            // Adds the photo at contFoto at point (50,50) as a PagePhoto with its
                            // key file. Adatta then fits it using tag.
                            GarbeRel.ZentazoElement curritem = PManager.AggiungiElemento(((TorvoLin.ViewModel.FotosVM)this.tabFoto.DataContext).Fotos[contFoto].FullPath, new System.Windows.Point(50, 50), GarbeRel.ZentazoElementType.PagePhoto, ((TorvoLin.ViewModel.FotosVM)this.tabFoto.DataContext).Fotos[contFoto].KeyFile);
                            curritem.Adatta(tag);
                            curritem.TestoQRCode = ((TorvoLin.ViewModel.FotosVM)this.tabFoto.DataContext).Fotos[contFoto].TestoQRCode;
                            ((TorvoLin.ViewModel.FotosVM)this.tabFoto.DataContext).Fotos[contFoto].SetUsed(1, this.Libro.NascondiFotoUsate);
                            // Builds the stored page name as label_title_index. Page index 3 gives
                            // "Pagina 4_" + title + "_3", and a cover gives "Copertina_" + title +
                            // "_" + index.
                            string NomePage = "Pagina " + (this.Libro.Pagine.IndexOf(pg) + 1).ToString();
                            if (pg is CalroBex.LibriElement.Copertina)
                            {
                                NomePage = "Copertina";
                            }
                            if (pg is CalroBex.LibriElement.FaceOff)
                            {
                                NomePage = "FaceOff";
                            }
                            NomePage = NomePage + "_" + Miniature.MiniaturaTitle(Libro.Pagine.IndexOf(pg)) + "_" + Libro.Pagine.IndexOf(pg);
                            SetStatoPage(pg, NomePage);

                            // In this method every layout other than UnFoglio, PhotoBook and
                            // DueFogliPerFoglio falls to Pagina. Calendars take MesePdf.
                            MiniatureLibrary.Miniatura.ITipoMiniatura tipoMiniatura = MiniatureLibrary.Miniatura.ITipoMiniatura.Full;

                            if (TorvoLin.Composer.BookComposer.OrdineLibro.Info.DivisorePagine == CommonData.IDivisorePagine.UnFoglio
                            || TorvoLin.Composer.BookComposer.OrdineLibro.Info.DivisorePagine == CommonData.IDivisorePagine.PhotoBook)
                            {
                                tipoMiniatura = MiniatureLibrary.Miniatura.ITipoMiniatura.Full;
                            }
                            else if (App.ActiveOrdine.Info.DivisorePagine == CommonData.IDivisorePagine.DueFogliPerFoglio)
                            {
                                tipoMiniatura = MiniatureLibrary.Miniatura.ITipoMiniatura.SingolaPaginaLibro;
                            }
                            else
                            {
                                tipoMiniatura = MiniatureLibrary.Miniatura.ITipoMiniatura.Pagina;
                            }

                            if (Libro.IsCalendario)
                            {
                                tipoMiniatura = MiniatureLibrary.Miniatura.ITipoMiniatura.MesePdf;
                            }


                            System.Collections.Generic.List<System.Windows.FrameworkElement> elements = new System.Collections.Generic.List<System.Windows.FrameworkElement>();
                            // Same hide, render, show bracket as in NextPage. The thumbnail size
                            // is centimetres × DimSafe(DPIBase) / 2.54.
                            PManager.ShowCanvasStampa(canvasPage, System.Windows.Visibility.Hidden, ref elements);
                            Miniature.SetMiniatura(Libro.Pagine.IndexOf(pg), canvasPage, tipoMiniatura, CommonData.Utility.SizeSafe(pg.Modello.SuperficieCM.Width * CommonData.Utility.DimSafe(this.DPIBase) / 2.54, pg.Modello.SuperficieCM.Height * CommonData.Utility.DimSafe(this.DPIBase) / 2.54), pg.DesMese, GetModeDrawPage(Libro.Pagine.IndexOf(pg)), new System.Collections.Generic.List<System.Windows.FrameworkElement>() { this.brdCrocini.Parent as System.Windows.FrameworkElement, maskCopertina.IsVisible ? maskCopertina : null, this.rsctIncertezza, this.rsctIncertezzap }, this.Libro.Property.IsBlackWhite ? new ShaderEffectLibrary.Monocromatico() : null);
                            PManager.ShowCanvasStampa(canvasPage, System.Windows.Visibility.Visible, ref elements);
                            // Elements are finalized through PManager before the canvas is
                            // serialized.
                            PManager.EndFinalizeElements();
                            // The XAML is saved with the same two text substitutions as the
                            // background method, then pixel size and zoom are stored.
                            string xaml = System.Windows.Markup.XamlWriter.Save(canvasPage);
                            xaml = xaml.Replace("fx_RegolazioneColore", "Nulla");
                            xaml = xaml.Replace("<Grid.Effect><sel:RegolazioneColore Brightness=\"0\" Contrast=\"1\" Temperature=\"0\" Saturation=\"1\" /></Grid.Effect>", "");
                            pg.XAML = xaml;
                            pg.Width = CommonData.Utility.DimSafe(pg.Modello.SuperficieCM.Width * this.DPIBase / 2.54);
                            pg.Height = CommonData.Utility.DimSafe(pg.Modello.SuperficieCM.Height * this.DPIBase / 2.54);
                            if (this.PManager != null)
                                pg.Zoom = PManager.ZoomFactor;
                            // Advances only when a photo was placed, so the next page gets the
                            // next photo.
                            contFoto++;
                        }
                    }
                }
                // Restores input and hides the progress bar. RefreshPagina then reloads the page
                // at PageIndex.
                this.IsHitTestVisible = true;
                this.pbProgress.Visualizza(System.Windows.Visibility.Collapsed);
                this.RefreshPagina(this.PageIndex);
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }


        #endregion
    }
}
