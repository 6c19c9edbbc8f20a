/*
 * Code-behind handlers for the book composer window: spine text and cover title, photo categories,
 * theme-driven automatic composition of every page, page serialization, cover background graphics,
 * element deletion and selection, and material choice. Most handlers go through the shared element
 * manager PManager, which works on whatever canvas is in PManager.CVSParent. Several handlers
 * create that manager on first use and attach it to the canvas hosted in brdCanvas. Automatic
 * composition points PManager at each page's canvas in turn, fills it from the book theme and the
 * photo list, and stores a thumbnail and serialized XAML for every page but the one on screen.
 * Dialog panels such as the spine, title and category panels are opened elsewhere; these handlers
 * apply or cancel them and then collapse them.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Shapes;
using ImageUtility;

using PhotoLoader;
using CalroBex;
using CalroBex.LibriElement;
using MultiFotoFXLibrary;
using FolderBrowser;
using MiniatureLibrary;
using TorvoLin.Manager;
using TorvoLin.ViewModel;
using GarbeRel;
using EffectLibrary;
using System.Printing;
using System.Windows.Markup;
using System.Windows.Documents;
using System.Collections.Concurrent;
using CommonData;

namespace TorvoLin.Composer {
    public partial class BookComposer : Window {
        #region "CLICKS CLICK"

        /// <summary>
        /// Shows the hint only when the click lands on the hosted canvas itself rather than on an
        /// element on it, and only while the canvas border has no context menu.
        /// </summary>
        void brdCanvas_MouseClick(object sender, MouseButtonEventArgs e) {
            if (e.Source == brdCanvas.Child && brdCanvas.ContextMenu == null) {
                MessageBox.Show("In questa pagina puoi solo trascinare le foto nei box dei layout");
            }
        }

        void chiudi_help_crocini(object sender, RoutedEventArgs e) {
            // The checkbox state is saved in the remember settings under the checkbox's own name,
            // so the choice outlives this panel; checking it also tells the user how to reopen the
            // hint.
            Manager.Remembermanager.GetRemember(CBIM001.Name).NoAvviso = CBIM001.IsChecked.Value;
            if (CBIM001.IsChecked.Value) {
                MessageBox.Show("Per rivedere questo messaggio fai click sul tasto in basso a sinistra [Info margini taglio]");
            }
            brdCrociniInfo.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Builds or updates the vertical spine text. Sizes come from the current page model in
        /// centimetres, converted to pixels as cm * DPIBase / 2.54; the usable spine length is 90%
        /// of the sheet height.
        /// </summary>
        private void btnAppDorso_Click(object sender, RoutedEventArgs e) {
            double wPixelPage = Libro.Pagine[this.PageIndex].Modello.SuperficieCM.Width * DPIBase / 2.54;
            double hPixelPage = Libro.Pagine[this.PageIndex].Modello.SuperficieCM.Height * DPIBase / 2.54;
            double hPixelfoglio = Libro.Pagine[this.PageIndex].Modello.FoglioCM.Height * DPIBase / 2.54 * 0.9;
            double wPixelDorso = Libro.Pagine[this.PageIndex].Modello.DorsoWidth * DPIBase / 2.54;
            if (GarbeRel.ElementManager.TextInfo == null) {
                GarbeRel.ElementManager.TextInfo = new GarbeRel.InfoTesto();
            }
            GarbeRel.ElementManager.TextInfo.Allineamento = System.Windows.TextAlignment.Center;
            double k = 1.0, k1 = 11.0;
            // Font size depends on the cover spine width. Above 2 cm, k = W / (W / 2) works out to
            // 2 and k1 is 12: a 3 cm spine gives 24 / ZoomFactor. A spine of exactly 1.5 cm gives
            // 16 / ZoomFactor, and any other width gives 11 / ZoomFactor.
            if (Libro.Copertina.DorsoCM.Width > 2) {
                k1 = 12.0;
                k = Libro.Copertina.DorsoCM.Width / (Libro.Copertina.DorsoCM.Width / 2);
            }
            if (Libro.Copertina.DorsoCM.Width == 1.5) {
                k1 = 16;
            }
            GarbeRel.ElementManager.TextInfo.Dimensione = k * k1 / PManager.ZoomFactor;
            this.bAlignCenter.IsChecked = true;


            GarbeRel.ZentazoElement txtdorso = PManager.GetTestoDorso();


            FontFamily fn = new FontFamily("Arial");
            if (this.DorsoFontCombo.SelectedItem != null) {
                fn = (FontFamily)this.DorsoFontCombo.SelectedItem;
            }
            AlignmentX aln = AlignmentX.Center;
            if (this.dorsobAlignLeft.IsChecked.Value) aln = AlignmentX.Left;
            if (this.dorsobAlignRight.IsChecked.Value) aln = AlignmentX.Right;
            double factor = 1;
            // The size combo item's Tag holds a percentage: a tag of "80" gives factor 0.8, so the
            // text box width becomes 80% of the spine width in pixels.
            if (this.cbDimFontDorso.SelectedItem != null) {
                factor = Convert.ToDouble(((ComboBoxItem)this.cbDimFontDorso.SelectedItem).Tag.ToString()) / 100.0;
            }
            wPixelDorso = wPixelDorso * factor;
            // A lower bound of 30 pixels keeps a very thin spine, or a small percentage, from
            // giving a text box narrower than that.
            if (wPixelDorso < 30) wPixelDorso = 30;
            Brush fillf = SetColorTagFont(this.dorsoBFontColor);
            Brush bordf = SetColorTagFont(this.dorsoBFontColor);
            // With no text typed, the default text is written back into the text box and both
            // brushes become a translucent black (alpha 100), so the placeholder looks different
            // from real spine text.
            if (this.txtDorso.Text.Trim() == "") {
                this.txtDorso.Text = GarbeRel.ElementManager.TextInfoDefault;
                fillf = new System.Windows.Media.SolidColorBrush(Color.FromArgb(100, 0, 0, 0));
                bordf = fillf;
            }
            // A new spine text is placed near the page centre, centred by the manager, then
            // rotated by -90 degrees so it runs along the spine. An existing one is only resized,
            // recentred and re-initialised with the new text, brushes, font and alignment; it is
            // not rotated again.
            if (txtdorso == null) {
                txtdorso = PManager.AggiungiTextPath(this.txtDorso.Text, new Point((wPixelPage - hPixelPage) / 2, (hPixelPage - 100) / 2), ZentazoElementType.TextPath, 1, fn, hPixelfoglio, wPixelDorso, fillf, bordf, aln);
                txtdorso.ImpostaHW(hPixelfoglio, wPixelDorso);
                PManager.AlignElement(txtdorso, ElementAlign.Centro, new Point(0, 0));
                txtdorso.RuotaElement(-90);
            }
            else {
                txtdorso.ImpostaHW(hPixelfoglio, wPixelDorso);
                PManager.AlignElement(txtdorso, ElementAlign.Centro, new Point(0, 0));
                txtdorso.InitTextPath(this.txtDorso.Text, 1, fillf, bordf, fn, 1, aln);
            }
            // The containment check stops the same element from entering the selection twice when
            // the panel is applied more than once.
            if (!PManager.SelectedElement.Contains(txtdorso)) {
                PManager.SelectedElement.Add(txtdorso);
            }
            this.brdDorsoComposer.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Applies the cover title. Location, font height, border size and brushes all come from
        /// TextTitle, converted to pixels at DPIBase. The font is always Arial and centred. An
        /// existing title is re-initialised in place; only a new one gets its size set and is bound
        /// to PManager.
        /// </summary>
        private void btnAppTitle_Click(object sender, RoutedEventArgs e) {
            GarbeRel.ZentazoElement txtTit = PManager.GetTextTitle();
            FontFamily fn = new FontFamily("Arial");
            AlignmentX aln = AlignmentX.Center;
            if (txtTit == null) {
                GarbeRel.ZentazoElement txtt = PManager.AggiungiTextPath(this.txtTitle.Text, TextTitle.GetLocationPixel(DPIBase), ZentazoElementType.TextTitle, 1, fn, TextTitle.GetValorePixel(CommonData.StoreElement.TextTitle.TypeDimension.FontHeight, DPIBase), TextTitle.GetValorePixel(CommonData.StoreElement.TextTitle.TypeDimension.Bord, DPIBase), TextTitle.GetBrush(CommonData.StoreElement.TextTitle.TypeBrush.Fill), TextTitle.GetBrush(CommonData.StoreElement.TextTitle.TypeBrush.Border), aln);
                txtt.ImpostaHW(TextTitle.GetValorePixel(CommonData.StoreElement.TextTitle.TypeDimension.FontHeight, DPIBase), TextTitle.GetValorePixel(CommonData.StoreElement.TextTitle.TypeDimension.Bord, DPIBase));
                txtt.SetManager(PManager);
                txtTit = txtt;
            }
            else {
                txtTit.InitTextPath(this.txtTitle.Text, 1, TextTitle.GetBrush(CommonData.StoreElement.TextTitle.TypeBrush.Fill), TextTitle.GetBrush(CommonData.StoreElement.TextTitle.TypeBrush.Border), fn, 1, aln);
            }
            if (!PManager.SelectedElement.Contains(txtTit)) {
                PManager.SelectedElement.Add(txtTit);
            }
            this.brdTitleComposer.Visibility = System.Windows.Visibility.Collapsed;
        }


        /// <summary>
        /// Cancel shared by the spine and title panels: it closes both without touching the page.
        /// </summary>
        private void btnAnnDorso_Click(object sender, RoutedEventArgs e) {
            this.brdDorsoComposer.Visibility = System.Windows.Visibility.Collapsed;
            this.brdTitleComposer.Visibility = System.Windows.Visibility.Collapsed;
        }

        #region "ELEMENTI DA FOTO SEGNAPOSTO"
        #region "MENU FOTO SEGNAPOSTO"
        void pdorso_click(object sender, RoutedEventArgs e) {
            ShowDorsoComposer();
        }
        void ptitle_click(object sender, RoutedEventArgs e) {
            ShowTitleComposer();
        }
        #endregion
        #endregion

        #region "TIPOLOGIA TABLE"
        void TableSelector_CloseTable(object sender, RoutedEventArgs e) {
            grdProvini.Visibility = System.Windows.Visibility.Collapsed;
        }
        #endregion


        private void btnMargini_click(object sender, RoutedEventArgs e) {
            brdCrociniInfo.Visibility = System.Windows.Visibility.Visible; ;
        }

        private void chiudi_apri_margini(object sender, RoutedEventArgs e) {
            // IsVisible is also false when an ancestor is hidden, so in that case this branch
            // shows both margin rectangles.
            if (rsctIncertezza.IsVisible) {
                rsctIncertezza.Visibility = System.Windows.Visibility.Collapsed;
                rsctIncertezzap.Visibility = System.Windows.Visibility.Collapsed;
            }
            else {
                rsctIncertezza.Visibility = System.Windows.Visibility.Visible;
                rsctIncertezzap.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// The Tag holds the photo list gathered by CambiaCategoria. A blank category leaves every
        /// photo unchanged, yet the panel still closes and the Tag is cleared.
        /// </summary>
        private void applicaCat_Click(object sender, RoutedEventArgs e) {
            if (this.brdCabiacat.Tag == null) {
                return;
            }
            List<PhotoBrowser> le = (List<PhotoBrowser>)this.brdCabiacat.Tag;
            foreach (PhotoBrowser ph in le) {
                if (this.catFoto.Text.Trim() != "") {
                    ph.Categoria = this.catFoto.Text;
                    // Only photos whose category was changed are deselected.
                    ph.Selected = false;
                }
            }
            this.brdCabiacat.Tag = null;
            ((ListCollectionView)this.Fotos.ItemsSource).Refresh();
            this.brdCabiacat.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void annullaCat_Click(object sender, RoutedEventArgs e) {
            this.brdCabiacat.Tag = null;
            this.brdCabiacat.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Collects the selected photos and works out the category shared by all of them. If photos
        /// A and B are both "Mare", the box shows "Mare". If they are "Mare" and "Monti", the
        /// marker string is set and later turned into a blank box. A blank first category followed
        /// by "Mare" gives "Mare", since an empty cat is replaced rather than compared.
        /// </summary>
        private void CambiaCategoria_Click(object sender, RoutedEventArgs e) {
            List<PhotoBrowser> le = new List<PhotoBrowser>();
            string cat = "";
            foreach (PhotoBrowser ph in ((FotosVM)this.tabFoto.DataContext).Fotos) {
                if (ph.Selected) {
                    le.Add(ph);
                    if (cat != ph.Categoria) {
                        if (cat == "") {
                            cat = ph.Categoria;
                        }
                        else {
                            cat = "X:(*):X";
                        }
                    }
                }
            }
            // When the menu was opened on a photo that is not part of the selection, the list is
            // reduced to that photo alone. A photo already in the list is added once more here.
            if (((FrameworkElement)sender).DataContext is PhotoBrowser) {
                PhotoBrowser item = (PhotoBrowser)((FrameworkElement)sender).DataContext;
                if (item != null) {
                    if (!le.Contains(item)) {
                        le.Clear();
                    }
                    le.Add(item);
                }
            }
            if (cat == "X:(*):X") {
                cat = "";
            }
            // The panel opens only when at least one photo is involved, and the list is handed to
            // applicaCat_Click through the panel's Tag.
            if (le.Count > 0) {
                this.brdCabiacat.Tag = le;
                this.catFoto.Text = cat;
                this.brdCabiacat.Visibility = System.Windows.Visibility.Visible;
            }
        }

        #region "AUTOCOMPOSER"
        private void FotoInAutomatico_Click(object sender, RoutedEventArgs e) {
            AutocomponiLibro();
        }

        /// <summary>
        /// Rebuilds every page from the book theme and fills its placeholders with photos in list
        /// order. The counter ifoto runs across pages, so page two starts with the first photo page
        /// one did not use. When photos run out, the remaining placeholders stay empty. The user
        /// must confirm first, because each page is reset.
        /// </summary>
        public void AutocomponiLibro() {
            if (MessageBox.Show("La funzione di autocomposizione annulla le eventuali modifiche che hai fatto finora.\nContinuo?", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == System.Windows.MessageBoxResult.No) {
                return;
            }
            string myle = "";
            Mouse.OverrideCursor = Cursors.Wait;
            SyncManager smanager = new SyncManager();
            // Progress maximum is pages + theme photo count + 5. The loop advances it one step per
            // page plus one step per placeholder on that page.
            pbFotoauto.Visualizza(System.Windows.Visibility.Visible);
            pbFotoauto.Value = 0;
            foreach (PhotoBrowser ph in ((FotosVM)this.LBFotos.DataContext).Fotos) {
                ph.HelpSelected = false;
            }
            ImagesCheckHelp.Clear();
            pbFotoauto.Maximum = Libro.Pagine.Count + TemaLibro.NumFoto + 5;
            int ifoto = 0;
            foreach (PageBase p in Libro.Pagine) {
                pbFotoauto.PerformStep();
                Canvas cvs;
                // The canvas on screen is put back into brdCanvas if nothing is hosted there,
                // before CVSParent is redirected to the page being composed.
                if (brdCanvas.Child == null) {
                    brdCanvas.Child = PManager.CVSParent;
                }
                // The page on screen is composed directly on its live canvas. Every other page is
                // loaded into its own canvas through the shared SyncManager.
                if (Libro.Pagine.IndexOf(p) == this.PageIndex) {
                    // siamo sulla pagina corrente
                    cvs = (Canvas)brdCanvas.Child;
                }
                else {
                    cvs = TorvoLin.LibriElement.PageBaseManager.LoadPage(p, smanager);
                }
                PManager.CVSParent = cvs;
                // Theme flags stay off while the page is reset and the layout graphics are loaded;
                // they are turned on just before photos are placed in the placeholders.
                GarbeRel.ElementManager.IsTemaComposition = false;
                GarbeRel.ElementManager.IsTemaLockato = false;
                ResetPagina(p, true);
                double wPixel = p.Modello.SuperficieCM.Width * DPIBase / 2.54;
                double hPixel = p.Modello.SuperficieCM.Height * DPIBase / 2.54;
                // The canvas is measured and arranged at the page size in pixels only when both
                // model dimensions are numbers, so a NaN size skips this layout pass.
                if (!Double.IsNaN(p.Modello.SuperficieCM.Width)) {
                    if (!Double.IsNaN(p.Modello.SuperficieCM.Height)) {
                        cvs.Measure(Utility.SizeSafe(p.Modello.SuperficieCM.Width * DPIBase / 2.54, p.Modello.SuperficieCM.Height * DPIBase / 2.54));
                        cvs.Arrange(new Rect(Utility.SizeSafe(p.Modello.SuperficieCM.Width * DPIBase / 2.54, p.Modello.SuperficieCM.Height * DPIBase / 2.54)));
                    }
                }
                this.PManager.ResetLayOut(false);
                GarbeRel.ElementManager.IsTemaComposition = false;
                GarbeRel.ElementManager.IsTemaLockato = false;
                // Theme pages are looked up by the book page index, so the theme list must hold at
                // least as many entries as the book has pages.
                getlayoutFromPath(TemaLibro.ListaPagine[Libro.Pagine.IndexOf(p)].Layout).CaricaGrafica(PManager, Utility.SizeSafe(wPixel, hPixel));
                int idg = TemaLibro.ListaPagine[Libro.Pagine.IndexOf(p)].IDGrafica;
                string colore = TemaLibro.ListaPagine[Libro.Pagine.IndexOf(p)].Background;
                // The background graphic comes from the theme page's graphic ID and colour. It is
                // stretched to the full page, has no reflection, and has its menu disabled while a
                // theme is set.
                TorvoLin.GraficheElement.GraficaSfondo grfSfondo = new TorvoLin.GraficheElement.GraficaSfondo(idg.ToString(), colore) {
                    Layout = GraficheLayout.Stretch,
                    Width = Utility.DimSafe(wPixel),
                    Height = Utility.DimSafe(hPixel),
                    Reflection = false
                };
                if (grfSfondo != null) {
                    grfSfondo.Layout = GraficheLayout.Stretch;
                    if (TemaLibro != null) {
                        grfSfondo.DisableMenu = true;
                    }
                    cvs.Children.Add(grfSfondo);
                }
                GarbeRel.ElementManager.IsTemaComposition = true;
                GarbeRel.ElementManager.IsTemaLockato = true;
                this.ImagesCheckHelp.Clear();
                // One photo path is queued for each placeholder the layout has. For example, 3
                // placeholders with ifoto at 10 and 12 photos queue photos 10 and 11, then stop.
                int ix = PManager.CountSegnaposto() ;
                for (int x = 0; x < ix; x++) {
                    if (ifoto > ((FotosVM)this.tabFoto.DataContext).Fotos.Count - 1) {
                        break;
                    }
                    this.ImagesCheckHelp.Add(((FotosVM)this.tabFoto.DataContext).Fotos[ifoto].FullPath);
                    ((FotosVM)this.tabFoto.DataContext).Fotos[ifoto].HelpSelected = true;
                    ifoto++;
                }
                foreach (string itemf in ImagesCheckHelp) {
                    PhotoBrowser pFoto = ((FotosVM)this.tabFoto.DataContext).Fotos.Where(x => x.FullPath == itemf).FirstOrDefault();
                    if (pFoto != null) {
                        // Each queued photo is marked as used, hiding it from the list when the
                        // book hides used photos, and is added to the page as an image element.
                        // LoadImgToSegnaposto then moves the added images into the placeholders.
                        pFoto.SetUsed(1, Libro.NascondiFotoUsate);
                    }
                    PManager.AggiungiElemento(itemf, new System.Windows.Point(0, 0), ZentazoElementType.Image, pFoto.KeyFile);
                }
                PManager.LoadImgToSegnaposto();
                pbFotoauto.PerformStep(ix);
                // Thumbnails and XAML are stored here only for pages other than the one on screen;
                // that page is redrawn by RefreshPagina at the end.
                if (Libro.Pagine.IndexOf(p) != this.PageIndex) {
                    string mypage = "Pagina " + (Libro.Pagine.IndexOf(p) + 1).ToString();
                    if (p is Copertina) {
                        mypage = "Copertina";
                    }
                    if (p is FaceOff) {
                        mypage = "FaceOff";
                    }
                    // The state name joins the kind of page, the thumbnail title and the
                    // zero-based index. Page index 4 gives "Pagina 5_<title>_4", and a cover at
                    // index 0 gives "Copertina_<title>_0".
                    mypage = mypage + "_" + Miniature.MiniaturaTitle(Libro.Pagine.IndexOf(p)) + "_" + Libro.Pagine.IndexOf(p).ToString();
                    SetStatoPage(p, mypage);
                    p.DesMese = myle;
                    // The thumbnail type starts as single. Dynamic left or right dividers give
                    // DoppiaDx, a fixed divider gives DoppiaSx, and a calendar book always ends
                    // with DoppiaSx because it is checked last.
                    MiniatureLibrary.Miniatura.ITipoMiniatura tp = Miniatura.ITipoMiniatura.Singola;
                    if (OrdineLibro.Info.DivisorePagine == CommonData.IDivisorePagine.DynamicLeft || OrdineLibro.Info.DivisorePagine == CommonData.IDivisorePagine.DynamicRight) {
                        tp = Miniatura.ITipoMiniatura.DoppiaDx;// ritorna a destra
                    }
                    if (OrdineLibro.Info.DivisorePagine == CommonData.IDivisorePagine.Fixed) {
                        tp = Miniatura.ITipoMiniatura.DoppiaSx; //ritorna a sinistra
                    }
                    if (Libro.IsCalendario) {
                        tp = Miniatura.ITipoMiniatura.DoppiaSx; //ritorna a sinistra
                    }
                    List<FrameworkElement> lef = new List<FrameworkElement>();
                    // calcolo il png
                    this.PManager.ShowCanvasStampa(cvs, Visibility.Collapsed, ref lef);
                    Miniature.SetMiniatura(Libro.Pagine.IndexOf(p), cvs, tp, Utility.SizeSafe(p.Modello.SuperficieCM.Width * DPIBase / 2.54, p.Modello.SuperficieCM.Height * DPIBase / 2.54), p.DesMese,
                        this.GetModeDrawPage(Libro.Pagine.IndexOf(p)), new List<FrameworkElement>() { this.brdCrocini.Parent as FrameworkElement, maskCopertina.IsVisible ? maskCopertina : null, this.rsctIncertezza, this.rsctIncertezzap },
                        Libro.Property.IsBlackWhite ? new ShaderEffectLibrary.Monocromatico() : null);
                    this.PManager.ShowCanvasStampa(cvs, Visibility.Visible, ref lef);// riattivo showcrociniestampa e altro
                    PManager.EndFinalizeElements();
                    // The canvas is serialized to XAML. Any fx_RegolazioneColore name is replaced
                    // with "Nulla", and a colour-adjustment Grid.Effect with neutral values is
                    // removed before the string is stored on the page.
                    string mioXaml = XamlWriter.Save(cvs);
                    mioXaml = mioXaml.Replace("fx_RegolazioneColore", "Nulla");
                    mioXaml = mioXaml.Replace("<Grid.Effect><sel:RegolazioneColore Brightness=\"0\" Contrast=\"1\" Temperature=\"0\" Saturation=\"1\" /></Grid.Effect>", "");
                    p.XAML = mioXaml;
                    // myle is never changed from its empty start value, so DesMese is always
                    // written as empty.
                    p.DesMese = myle;
                    // Page size in pixels and the current zoom are stored with the XAML.
                    p.Width = Utility.DimSafe(p.Modello.SuperficieCM.Width * DPIBase / 2.54);
                    p.Height = Utility.DimSafe(p.Modello.SuperficieCM.Height * DPIBase / 2.54);
                    if (this.PManager != null) {
                        p.Zoom = this.PManager.ZoomFactor;
                    }
                }
            }
            // Help highlights set during placement are cleared on every photo once all pages are
            // done.
            foreach (PhotoBrowser ph in ((FotosVM)this.LBFotos.DataContext).Fotos) {
                ph.HelpSelected = false;
            }
            this.RefreshPagina(this.PageIndex);
            Mouse.OverrideCursor = null;
            this.brdChiediAutoIns.Visibility = System.Windows.Visibility.Collapsed;
            PManager.SelectAll();
            PManager.AnnullaSelezione();
            ((FotosVM)this.LBFotos.DataContext).Notifica();
        }

        private void FotoManuale_Click(object sender, RoutedEventArgs e) {
            this.brdChiediAutoIns.Visibility = System.Windows.Visibility.Collapsed;
        }
        #endregion

        #region "Serializzo le pagine per la stampa a oggetto"
        /// <summary>
        /// Writes every page whose state is not Nulla to an XML file named after the book format in
        /// c:\temp. The start index is taken from the text box with Convert.ToInt32, which throws
        /// on text that is not a number. Init, Add and Finalize must run in this order.
        /// </summary>
        private void SerialPage_Click(object sender, RoutedEventArgs e) {
            CalroBex.ServerPrinter.PagineLibro pl = new CalroBex.ServerPrinter.PagineLibro();
            pl.NucleoPageSerializeInit("c:\\temp\\" + this.Libro.Formato + ".xml", Convert.ToInt32(this.txtStartindexSerialize.Text));
            foreach (PageBase p in this.Libro.Pagine) {
                if (p.PageStato != CalroBex.LibriElement.IStatoPage.Nulla) {
                    pl.NucleoPageSerializeAdd(p);
                }
            }
            pl.NucleoPageSerializeFinalize();
        }
        #endregion


        #region "SFONDO COPERTINA"

        private void IDCopertinaClick_Click(object sender, RoutedEventArgs e) {
            // The text "0" deletes the cover graphic and ignores the question. Any other text must
            // parse as an integer, or a message is shown and nothing changes.
            if (this.txtIdCopertina.Text == "0") {
                Libro.Pagine[this.PageIndex].IDGraficaTop = 0;
                Libro.Pagine[this.PageIndex].IDGraficaBRIVOBEXTop = 0;
                maskCopertina.Visibility = Visibility.Collapsed;
                PManager.Modified = true;
                MessageBox.Show("Grafica eliminata");
                return;
            }
            int idCopertina;
            if (!int.TryParse(this.txtIdCopertina.Text, out idCopertina)) {
                MessageBox.Show("ID grafica non valido");
                return;
            }
            // Yes stores the ID as the BRIVOBEX graphic. No stores it as the top graphic on a cover
            // page and as the BRIVOBEX graphic on any other page.
            if (MessageBox.Show("Grafica desig", "Conferma", MessageBoxButton.YesNo) == System.Windows.MessageBoxResult.Yes) {
                Libro.Pagine[this.PageIndex].IDGraficaBRIVOBEXTop = Convert.ToInt32(this.txtIdCopertina.Text);
            }
            else {
                if (Libro.Pagine[this.PageIndex] is Copertina) {
                    Libro.Pagine[this.PageIndex].IDGraficaTop = Convert.ToInt32(this.txtIdCopertina.Text);
                }
                else {
                    Libro.Pagine[this.PageIndex].IDGraficaBRIVOBEXTop = Convert.ToInt32(this.txtIdCopertina.Text);
                }
            }
            // After either choice the mask and the delete button are hidden. On a cover the mask
            // is rebuilt from IDGraficaTop, which a Yes answer leaves unchanged. Any other page
            // goes through AggiornaMaskCopertina.
            maskCopertina.Visibility = Visibility.Collapsed;
            Elimina_Sfondo.Visibility = Visibility.Collapsed;
            if (Libro.Pagine[this.PageIndex] is Copertina) {
                maskCopertina.DataContext = new CopertineVM();
                ((CopertineVM)maskCopertina.DataContext).CopertinaSelezionata = TorvoLin.Manager.CopertineManager.GetCopertina(Libro.Pagine[this.PageIndex].IDGraficaTop);
                FileDownloadInfo finfo = null;
                // The mask file is looked up from the grandparent node of the chosen cover
                // together with the order's format node. If the cover or either parent is missing,
                // or no file is found, the mask stays hidden.
                if (((CopertineVM)maskCopertina.DataContext).CopertinaSelezionata != null && ((CopertineVM)maskCopertina.DataContext).CopertinaSelezionata.Parent != null && ((CopertineVM)maskCopertina.DataContext).CopertinaSelezionata.Parent.Parent != null) {
                    finfo = TorvoLin.Manager.CopertineManager.GetMaskCopertina(App.Listino.GetNodoByFormato(OrdineLibro.IDFormato), (Nodo)((CopertineVM)maskCopertina.DataContext).CopertinaSelezionata.Parent.Parent);
                }
                if (finfo != null) {
                    Loader.SetSource(maskCopertina, finfo);
                    // With a cover mask shown, the crop marks, the inner margin rectangle and all
                    // four side messages are hidden. The outer margin rectangle is shown with its
                    // margin set to zero.
                    maskCopertina.Visibility = System.Windows.Visibility.Visible;
                    maskCopertina.InvalidateMeasure();
                    maskCopertina.InvalidateArrange();
                    this.brdCrocini.Visibility = System.Windows.Visibility.Collapsed;
                    rsctIncertezza.Margin = new Thickness(0);

                    rsctIncertezza.Visibility = System.Windows.Visibility.Visible;
                    rsctIncertezzap.Visibility = System.Windows.Visibility.Collapsed;
                    viewMessageBottom.Visibility = Visibility.Collapsed;
                    viewMessageTop.Visibility = Visibility.Collapsed;
                    viewMessageLeft.Visibility = Visibility.Collapsed;
                    viewMessageRight.Visibility = Visibility.Collapsed;
                }
            }
            else {
                this.AggiornaMaskCopertina(this.PageIndex);
                maskCopertina.Visibility = System.Windows.Visibility.Visible;
                maskCopertina.InvalidateMeasure();
                maskCopertina.InvalidateArrange();
            }
        }
        #endregion

        #region "TIPO COMPOSIZIONE"

        private GarbeRel.TipiComposizione ActualTipoComposizione {
            get { return actualTipoComposizione; }
            // Keeps the two composition menu items mutually exclusive: the smart item is checked
            // only for Smart, and every other type checks the classic item.
            set {
                ly_compclass.IsChecked = true;
                ly_compsmart.IsChecked = false;
                actualTipoComposizione = value;
                if (actualTipoComposizione == GarbeRel.TipiComposizione.Smart) {
                    ly_compclass.IsChecked = false;
                    ly_compsmart.IsChecked = true;
                }
            }
        }

        #endregion

        #region "TOGLI CLIPART"
        /// <summary>
        /// Deletes the element behind the context menu after confirmation. If no manager exists
        /// yet, one is created on the hosted canvas, forced to BoxToPath while the smart composer
        /// panel is hidden. Deletion works through the selection: it is cleared, only this element
        /// is marked, and EliminaElementi removes what is selected. The explorer list is then
        /// reloaded from the canvas.
        /// </summary>
        void MenuItem_Click(object sender, RoutedEventArgs e) {
            if (MessageBox.Show("Elimino l'elemento dalla pagina?", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == System.Windows.MessageBoxResult.No) {
                return;
            }

            if (((FrameworkElement)sender).DataContext is GarbeRel.ZentazoElement) {
                if (PManager == null) {
                    if (stcSmartComposer.Visibility == System.Windows.Visibility.Collapsed) {
                        this.ActualTipoComposizione = GarbeRel.TipiComposizione.BoxToPath;
                    }
                    PManager = new ElementManager(this.ActualTipoComposizione);
                    PManager.CVSParent = (Canvas)brdCanvas.Child;
                }
                PManager.AnnullaSelezione();
                ((GarbeRel.ZentazoElement)((FrameworkElement)sender).DataContext).SetManager(PManager);
                ((GarbeRel.ZentazoElement)((FrameworkElement)sender).DataContext).IsSelected = true;
                PManager.EliminaElementi();
                ((ExploraVM)tabExplora.DataContext).LoadFromCVS(PManager.CVSParent);
                PManager.Modified = true;
                PManager.LastIDFinalize = -100;
            }
        }
        /// <summary>
        /// Same selection-based deletion as MenuItem_Click, applied to the element held in
        /// ElementManager.LastZentazoElement. It does nothing when that is null, and it does not
        /// reload the explorer list.
        /// </summary>
        private void DeleteLastElement() {
            if (GarbeRel.ElementManager.LastZentazoElement == null) {
                return;
            }
            if (PManager == null) {
                if (stcSmartComposer.Visibility == System.Windows.Visibility.Collapsed) {
                    this.ActualTipoComposizione = GarbeRel.TipiComposizione.BoxToPath;
                }
                PManager = new ElementManager(this.ActualTipoComposizione);
                PManager.CVSParent = (Canvas)brdCanvas.Child;
            }
            PManager.AnnullaSelezione();
            GarbeRel.ElementManager.LastZentazoElement.SetManager(PManager);
            GarbeRel.ElementManager.LastZentazoElement.IsSelected = true;
            PManager.EliminaElementi();
            PManager.Modified = true;
            PManager.LastIDFinalize = -100;
        }
        #endregion
        #region "APRI FILE SORGENTE CLIPART"
        void MenuItemAPF_Click(object sender, RoutedEventArgs e) {
            if (((FrameworkElement)sender).DataContext is GarbeRel.ZentazoElement) {
                // The path is copied to the clipboard before the question, so it stays copied even
                // when the user answers No. Passing the folder to Process.Start opens it in the
                // shell.
                if (((GarbeRel.ZentazoElement)((FrameworkElement)sender).DataContext).PathSource != "") {
                    Clipboard.SetText(((GarbeRel.ZentazoElement)((FrameworkElement)sender).DataContext).PathSource);
                    if (MessageBox.Show("Apro la cartella di destinazione del file: " + ((GarbeRel.ZentazoElement)((FrameworkElement)sender).DataContext).PathSource, "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == System.Windows.MessageBoxResult.No) {
                        return;
                    }
                    Process.Start(System.IO.Path.GetDirectoryName(((GarbeRel.ZentazoElement)((FrameworkElement)sender).DataContext).PathSource));

                }
            }
        }
        /// <summary>
        /// Properties open only for elements that have a non-empty source path.
        /// </summary>
        void MenuItemProp_Click(object sender, RoutedEventArgs e) {
            if (((FrameworkElement)sender).DataContext is GarbeRel.ZentazoElement) {
                if (((GarbeRel.ZentazoElement)((FrameworkElement)sender).DataContext).PathSource != "") {
                    ((GarbeRel.ZentazoElement)((FrameworkElement)sender).DataContext).ShowProprieta();
                }
            }
        }
        #endregion

        #region "SELECT ELEMENT ICON IN MENU EXPLORER"
        /// <summary>
        /// Uses the same lazy manager creation as the delete handlers. Only the first newly
        /// selected item is bound to the manager and marked selected; earlier selections are not
        /// cleared here.
        /// </summary>
        void lbExplora_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (PManager == null) {
                if (stcSmartComposer.Visibility == System.Windows.Visibility.Collapsed) {
                    this.ActualTipoComposizione = GarbeRel.TipiComposizione.BoxToPath;
                }
                PManager = new ElementManager(this.ActualTipoComposizione);
                PManager.CVSParent = (Canvas)brdCanvas.Child;
            }
            if (e.AddedItems.Count > 0) {
                if (e.AddedItems[0] is GarbeRel.ZentazoElement) {
                    ((GarbeRel.ZentazoElement)e.AddedItems[0]).SetManager(PManager);
                    ((GarbeRel.ZentazoElement)e.AddedItems[0]).IsSelected = true;
                }
            }
        }
        #endregion

        #endregion

        #region "GRAPHIC MENAGEMENT"
        #region "ELIMINA SFONDO COPERTINA GRAFICA"
        /// <summary>
        /// Clears only the BRIVOBEX graphic ID of the current page; IDGraficaTop is left as it is.
        /// </summary>
        private void Elimina_Sfondo_Click(object sender, RoutedEventArgs e) {
            this.Libro.Pagine[this.PageIndex].IDGraficaBRIVOBEXTop = 0;
            this.maskCopertina.Source = null;
            this.maskCopertina.Visibility = Visibility.Collapsed;
            this.Elimina_Sfondo.Visibility = Visibility.Collapsed;
        }
        #endregion
        #endregion

        #region "MATERIALI"

        /// <summary>
        /// The material ID is always stored on the page. The label changes only when a product with
        /// that format ID is found in the store's material formats.
        /// </summary>
        private void SelezionaLaMateria(object sender, ucSelectMateria.RoutedEventSelectMateriaArgs e) {
            this.Libro.Pagine[this.PageIndex].Materiale = e.IDFMateria;
            ProductInfo pinf = App.storeViewModel.FormatiMateria.Where(x => x.ItemInfo.IDFormato == Libro.Pagine[this.PageIndex].Materiale).FirstOrDefault();
            if (pinf != null) {
                m_lblmateria.Content = pinf.ItemInfo.DesBreve;
            }
        }




        #endregion

        #region "EVENTI PER OTTIMIZZAZIONE CAMBIO LAYOUT PAGINE"
        private void sl_changed(object sender, RoutedPropertyChangedEventArgs<double> e) {
        }

        #endregion
       
    }
}
