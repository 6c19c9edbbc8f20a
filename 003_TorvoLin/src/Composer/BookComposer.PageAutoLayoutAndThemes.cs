/*
 * Fills book pages automatically and handles the composer's theme and layout pickers. With no
 * wizard theme, SetPageAuto fills the current page, takes the next page id from
 * autocomposizioneToken.PageAutocomposizione, selects that page's thumbnail and calls itself
 * again; SetPageFotoLock does the same while no lock graphic exists. Photos and wizard themes are
 * matched to pages at PageIndex minus offsetfaceoff, a shift that becomes 1 once a face-off page
 * has been met. Composition type and smart background go to PManager.InfoTipoComposizione and are
 * mirrored into InfoTipoComposizioneBK. The theme list handlers apply a background graphic through
 * ApplicaSfondo, then the theme's first layout through LoadTemaLayout.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Collections.Generic;
using System.Linq;
using CalroBex.LibriElement;
using FolderBrowser;
using System.Windows.Controls.Primitives;
using System.Xml.Schema;
using System.IO;
using CalroBex;
using ImageUtility;
using System.Drawing.Imaging;
using System.Windows.Interop;
using System.Printing;
using GarbeRel;
using CalroBex.LayoutElement;
using SE = ShaderEffectLibrary;
using FacebookPhotoControl;
using TorvoLin.MyUserControl;
using System.Collections.Concurrent;
using TorvoLin.GraficheElement;
using System.Windows.Media.Effects;
using TorvoLin.ViewModel;
using myModel = TorvoLin.ViewModel;
using CommonData.StoreElement;
using CommonData;
using myWiz = TorvoLin.MyUserControl.wizardautocomposizione;

namespace TorvoLin.Composer
{
    /// <summary>
    /// Interaction logic for BookComposer.xaml
    /// </summary>
    public partial class BookComposer : Window, IDisposable
    {
        #region SetPageAuto

        /// <summary>
        /// set the layout per la pagina corrente
        /// </summary>
        void SetPageAuto(bool randomize = true)
        {
            // Adds a trace line to xmalTextBox. Every step of the chain writes here, so the order
            // in which pages were handled can be followed.
            xmalTextBox.Text = xmalTextBox.Text + "SetPageAuto " + PageIndex.ToString() + "\n";
            AggiornaDimensioneCanvas(true);

            // The wizard's view model holds the user's choices. Its composition type and smart
            // background are copied to both PManager info objects, so the working copy and the BK
            // copy agree before any element is added.
            TorvoLin.MyUserControl.ComposerViewModel comModel = (TorvoLin.MyUserControl.ComposerViewModel)wizAutocomposizione.DataContext;

            PManager.InfoTipoComposizione.TipoComposizione = comModel.TipoComposizione;
            PManager.InfoTipoComposizione.BrushSfondo = comModel.SmartComposerBackground;
            PManager.InfoTipoComposizioneBK.TipoComposizione = comModel.TipoComposizione;
            PManager.InfoTipoComposizioneBK.BrushSfondo = comModel.SmartComposerBackground;

            //Temi
            if (comModel.TemaSelezionatoAll.Count == 0)
            {
                // With no theme chosen in the wizard, the special modes fill the page.
                // OnePhotoOnAllPage gives every page one photo, in either a frame-sized
                // placeholder or one that covers the whole surface.
                if (comModel.SpecialMode == TorvoLin.MyUserControl.ComposerViewModel.SpecialModes.OnePhotoOnAllPage)
                {
                    PhotoBrowser foto = null;
                    // The photo index trails PageIndex by offsetfaceoff. Once a face-off page has
                    // set the shift to 1, the next page takes the photo the face-off skipped: with
                    // a face-off at page 0, page 1 gets photo 0. An index outside the photo list
                    // leaves foto null, so the page gets no placeholder, but the queue still
                    // advances below.
                    int indx = PageIndex - offsetfaceoff;
                    if (indx >= 0 && indx < ((myModel.FotosVM)tabFoto.DataContext).Fotos.Count)
                    {
                        foto = ((myModel.FotosVM)tabFoto.DataContext).Fotos[indx];
                    }
                    // A face-off page never receives a photo. It sets the shift, so the pages
                    // after it use photo indices one lower.
                    if (Libro.Pagine[PageIndex].Tipo == BaseType.FaceOff)
                    {
                        foto = null;
                        offsetfaceoff = 1;
                    }
                    if (foto != null)
                    {
                        // Marks the photo as used and passes the book's hide-used-photos setting.
                        foto.SetUsed(1, Libro.NascondiFotoUsate);
                        // Interior pages with FrameWithLayout get a placeholder sized from the
                        // cover sheet. All other pages get a placeholder that covers the page
                        // surface from the origin.
                        if (Libro.Pagine[PageIndex].Tipo == BaseType.Interno && FrameWithLayout)
                        {
                            // The frame placeholder is the cover sheet plus 0.5 cm, converted from
                            // cm to pixels with DPIBase / 2.54, and centred on the cover surface.
                            // For example, at DPIBase 300 a 20 cm sheet gives (20 + 0.5) * 300 /
                            // 2.54 ≈ 2421 px. When the sheet plus margin is wider than the
                            // surface, (surfaceWidth - frameWidth) / 2 is negative and the
                            // placeholder overhangs both edges equally.
                            double frameWidth = (Libro.Copertina.Modello.FoglioCM.Width + 0.5) * DPIBase / 2.54;
                            double frameHeight = (Libro.Copertina.Modello.FoglioCM.Height + 0.5) * DPIBase / 2.54;
                            double surfaceWidth = Libro.Copertina.Modello.SuperficieCM.Width * DPIBase / 2.54;
                            double surfaceHeight = Libro.Copertina.Modello.SuperficieCM.Height * DPIBase / 2.54;
                            ZentazoSegnaPosto fSeg1 = PManager.AggiungiSegnaposto(new Point(((surfaceWidth - frameWidth) / 2), ((surfaceHeight - frameHeight) / 2)), new System.Windows.Size(frameWidth, frameHeight));

                            // FrameBlackAndWhite adds the Monocromatico shader to the frame
                            // placeholder and sets both the effect name and the effect object.
                            if (FrameBlackAndWhite)
                            {
                                fSeg1.NomeEffect = "Monocromatico";
                                fSeg1.MediaEffect = new SE.Monocromatico();
                            }
                        }
                        else
                        {
                            // The full-surface placeholder is the surface size in cm times DPIBase
                            // / 2.54. For example, a 30 cm width at DPIBase 300 gives about 3543
                            // px.
                            PManager.AggiungiSegnaposto(new Point(0, 0),
                                new System.Windows.Size((double)Libro.Pagine[PageIndex].Modello.SuperficieCM.Width * DPIBase / 2.54,
                                             (double)Libro.Pagine[PageIndex].Modello.SuperficieCM.Height * DPIBase / 2.54));
                        }

                        // Interior pages also get the title text when TextTitle is set. Its
                        // location, font size and stroke thickness are converted to pixels at
                        // DPIBase, and the new element is linked back to PManager.
                        if (Libro.Pagine[PageIndex].Tipo == BaseType.Interno && TextTitle != null)
                        {
                            ZentazoElement fx = PManager.AggiungiTextPath(ElementManager.TextTitleDefault, TextTitle.GetLocationPixel(DPIBase)
                                                                , ZentazoElementType.PathGeometry, 1, new FontFamily("Arial"),
                                                                TextTitle.GetValorePixel(TextTitle.TypeDimension.FontSize, DPIBase),
                                                                TextTitle.GetValorePixel(TextTitle.TypeDimension.StrokeThickness, DPIBase),
                                                                TextTitle.GetBrush(TextTitle.TypeBrush.Stroke),
                                                                TextTitle.GetBrush(TextTitle.TypeBrush.Fill), System.Windows.Media.AlignmentX.Center);
                            fx.ImpostaHW(TextTitle.GetValorePixel(TextTitle.TypeDimension.FontSize, DPIBase), TextTitle.GetValorePixel(TextTitle.TypeDimension.StrokeThickness, DPIBase));
                            fx.SetManager(PManager);
                        }

                        // Placeholder display is switched on before the photo is added, if it was
                        // off.
                        if (!chkSegnaposto.IsChecked.Value)
                        {
                            chkSegnaposto.IsChecked = true;
                        }
                        // The photo is added at the origin. LoadImgToSegnaposto then moves the
                        // images into the placeholders just created.
                        PManager.AggiungiElemento(foto.FullPath, new Point(0, 0), ZentazoElementType.Foto, foto.KeyFile);
                        PManager.LoadImgToSegnaposto(false);
                    }
                }
                // OnePhotoInnerPage uses the same photo choice and face-off handling as above, but
                // sizes the placeholder according to the page type.
                if (comModel.SpecialMode == TorvoLin.MyUserControl.ComposerViewModel.SpecialModes.OnePhotoInnerPage)
                {
                    PhotoBrowser foto = null;
                    int indx = PageIndex - offsetfaceoff;
                    if (indx >= 0 && indx < ((myModel.FotosVM)tabFoto.DataContext).Fotos.Count)
                    {
                        foto = ((myModel.FotosVM)tabFoto.DataContext).Fotos[indx];
                    }
                    if (Libro.Pagine[PageIndex].Tipo == BaseType.FaceOff)
                    {
                        foto = null;
                        offsetfaceoff = 1;
                    }
                    if (foto != null)
                    {
                        foto.SetUsed(1, Libro.NascondiFotoUsate);
                        System.Drawing.SizeF sizeSegnaposto = new System.Drawing.SizeF((float)(Libro.Pagine[PageIndex].Modello.SuperficieCM.Width * DPIBase / 2.54)
                                                              , (float)(Libro.Pagine[PageIndex].Modello.SuperficieCM.Height * DPIBase / 2.54));
                        // Non-interior pages get a placeholder shaped by the photo. ScaleSizeF
                        // scales the photo's pixel size against the surface size, and the
                        // placeholder takes that size, centred by half the leftover space on each
                        // axis.
                        if (Libro.Pagine[PageIndex].Tipo != BaseType.Interno)
                        {
                            System.Drawing.SizeF sizeFoto = ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float)foto.PxWidth, (float)foto.PxHeight), sizeSegnaposto.Width, sizeSegnaposto.Height, true);
                            PManager.AggiungiSegnaposto(new Point((sizeSegnaposto.Width - sizeFoto.Width) / 2, (sizeSegnaposto.Height - sizeFoto.Height) / 2),
                                new System.Windows.Size(sizeFoto.Width, sizeFoto.Height));
                        }
                        else if (FrameWithLayout)
                        {
                            // Interior pages with FrameWithLayout use the same cover-sheet frame
                            // as in OnePhotoOnAllPage.
                            double frameWidth = (Libro.Copertina.Modello.FoglioCM.Width + 0.5) * DPIBase / 2.54;
                            double frameHeight = (Libro.Copertina.Modello.FoglioCM.Height + 0.5) * DPIBase / 2.54;
                            double surfaceWidth = Libro.Copertina.Modello.SuperficieCM.Width * DPIBase / 2.54;
                            double surfaceHeight = Libro.Copertina.Modello.SuperficieCM.Height * DPIBase / 2.54;
                            ZentazoSegnaPosto fSeg1 = PManager.AggiungiSegnaposto(new Point(((surfaceWidth - frameWidth) / 2), ((surfaceHeight - frameHeight) / 2)), new System.Windows.Size(frameWidth, frameHeight));
                            if (FrameBlackAndWhite)
                            {
                                fSeg1.NomeEffect = "Monocromatico";
                                fSeg1.MediaEffect = new SE.Monocromatico();
                            }
                        }
                        else
                        {
                            // Otherwise the placeholder covers the whole page surface.
                            PManager.AggiungiSegnaposto(new Point(0, 0),
                                new System.Windows.Size(sizeSegnaposto.Width, sizeSegnaposto.Height));
                        }

                        if (!chkSegnaposto.IsChecked.Value)
                        {
                            chkSegnaposto.IsChecked = true;
                        }
                        PManager.AggiungiElemento(foto.FullPath, new Point(0, 0), ZentazoElementType.Foto, foto.KeyFile);
                        PManager.LoadImgToSegnaposto(false);
                    }
                }
                // Whatever the special mode, the next page id is taken from the front of the queue
                // and removed, so each queued id is handled once.
                if (autocomposizioneToken.PageAutocomposizione.Count > 0)
                {
                    int id = autocomposizioneToken.PageAutocomposizione[0];
                    autocomposizioneToken.PageAutocomposizione.RemoveAt(0);
                    xmalTextBox.Text = xmalTextBox.Text + "Tema selezionato vuoto " + id.ToString() + "\n";
                    // An id inside the book advances the progress bar, selects that page's
                    // thumbnail and runs SetPageAuto again. The chain ends when the queue is
                    // empty.
                    if (id < Libro.Pagine.Count)
                    {
                        pbProgressExt.PerformStep();
                        Miniature.SelezionaMiniatura(id);
                        SetPageAuto(true);
                    }
                }
                else
                {
                    // An empty queue finishes the run. The lock helper is reset, the load and lock
                    // flags are cleared, the window accepts hit testing again, the view moves with
                    // TuttoDietro, the composer toggle is released and the cursor override is
                    // cleared.
                    ResetHelpFotoLock(true);
                    xmalTextBox.Text = xmalTextBox.Text + "Finito autocomposizioneToken.PageAutocomposizione.Count <= 0 - pageindex = "
                        + PageIndex.ToString() + " brdFotoLockHelp.IsVisible = " + brdFotoLockHelp.IsVisible.ToString() +
                        " cbTemiAuto.IsChecked = " + cbTemiAuto.IsChecked.Value.ToString() + "\n";

                    autocomposizioneToken.LoadFotoInSegnaposto = false;
                    cbFotoInsLock.IsChecked = false;
                    cbTemiAuto.IsChecked = false;
                    this.IsHitTestVisible = true;
                    GoToPage(PageDirection.TuttoDietro);
                    BCompoaser.IsChecked = false;

                    Mouse.OverrideCursor = null;
                }
            }
            else
            {
                // With themes chosen, a face-off page gets no theme. The shift is set to 1, and
                // the next queued page is selected and handled in its place.
                if (Libro.Pagine[PageIndex] is FaceOff)
                {
                    offsetfaceoff = 1;
                    int id = autocomposizioneToken.PageAutocomposizione[0];
                    autocomposizioneToken.PageAutocomposizione.RemoveAt(0);
                    xmalTextBox.Text = xmalTextBox.Text + "Faceoff " + id.ToString() + "\n";
                    Miniature.SelezionaMiniatura(id);
                    SetPageAuto(true);
                    return;
                }
                cbTemiAuto.IsChecked = true;
                // This page's theme sits at PageIndex - offsetfaceoff in the wizard's list. Its
                // graphic is looked up by IDGrafica among the "Grafiche" catalogue entries, given
                // the theme's first layout, and passed to CaricaAutocomposizioneInfo.
                GraficaWithImage graf = App.ListinoGrafiche.GetListaGrafiche("Grafiche", "").Cast<GraficaWithImage>().Where(x => x.IDGrafica == comModel.TemaSelezionatoAll[PageIndex - offsetfaceoff].IDGrafica).FirstOrDefault<GraficaWithImage>();
                graf.LayoutInfo = comModel.TemaSelezionatoAll[PageIndex - offsetfaceoff].Layouts[0].LayoutTema;
                CaricaAutocomposizioneInfo(graf, true, "", true);
            }
        }
        #endregion

        #region SetPageFotoLock

        /// <summary>
        /// Applies a photo-lock graphic to the current page. It picks one entry of
        /// App.graficheLockModel.GraficheLockImage, shows its image in maskCopertina and passes the
        /// entry to CaricaAutocomposizioneInfo.
        /// </summary>
        void SetPageFotoLock(bool randomize = true)
        {
            // Index 0 is used unless there is more than one lock graphic and randomize is true. In
            // that case a random index is drawn.
            int indexrnd = 0;
            if (App.graficheLockModel.GraficheLockImage.Count > 1 & randomize)
            {
                indexrnd = new Random().Next(App.graficheLockModel.GraficheLockImage.Count - 1);
            }
            // With no lock graphics, the next queued page is selected and the method retries. When
            // the queue is empty the method returns.
            if (App.graficheLockModel.GraficheLockImage.Count == 0)
            {
                if (autocomposizioneToken.PageAutocomposizione.Count == 0)
                {
                    return;
                }
                int id = autocomposizioneToken.PageAutocomposizione[0];
                autocomposizioneToken.PageAutocomposizione.RemoveAt(0);
                Miniature.SelezionaMiniatura(id);
                SetPageFotoLock();
                return;
            }

            CommonData.FileDownloadInfo key = new CommonData.FileDownloadInfo();
            // The image path is the download directory for the graphic's file type joined with its
            // file name.
            key.NomeFile = System.IO.Path.Combine(CommonData.FileTypeInfo.GetDirectory(App.graficheLockModel.GraficheLockImage[indexrnd].GraficaInfo.TipoFile, TipoFileDownload.Files), App.graficheLockModel.GraficheLockImage[indexrnd].GraficaInfo.NomeFile);
            // If the file is not on disk, the key is marked as a Url download, the path is kept in
            // fileMaskCopertina, and PhotoLoader fills maskCopertina under a lock on this window.
            // A file that is on disk is loaded directly.
            if (!System.IO.File.Exists(key.NomeFile))
            {
                key.TipoFile = SyncFileType.Url;
                fileMaskCopertina = key.NomeFile;
                lock (this)
                    PhotoLoader.Loader.SetSource(maskCopertina, key);
            }
            else
            {
                maskCopertina.Source = ImageManipulation.ImageFromString(key.NomeFile, false);
            }

            // The mask is remeasured and shown whichever way its source was set.
            maskCopertina.InvalidateMeasure();
            maskCopertina.InvalidateArrange();
            maskCopertina.Visibility = Visibility.Visible;

            CaricaAutocomposizioneInfo(App.graficheLockModel.GraficheLockImage[indexrnd], true, "", true);
        }

        #endregion

        #region Event Handler

        private void AnnullaFotoLockIns_Click(object sender, RoutedEventArgs e)
        {
            // Cancels photo-lock insertion: resets the helper with false, then removes every photo
            // that has no placeholder.
            ResetHelpFotoLock(false);
            PManager.EliminaFotoSenzaSegnaposto();
        }
                
        private void pcornice_click(object sender, RoutedEventArgs e)
        {
            SelezionaCorniceQuadroLibro();
        }

        private void txtTipoComposer_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Changes are ignored until the window has loaded.
            if (!this.IsLoaded)
            {
                return;
            }

            // Index 0 selects Smart and index 1 selects Classico. Any other index keeps the
            // current type, which is still copied to the BK info along with the background.
            if (txtTipoComposer.SelectedIndex == 0)
            {
                PManager.InfoTipoComposizione.TipoComposizione = TipiComposizione.Smart;
            }
            else if (txtTipoComposer.SelectedIndex == 1)
            {
                PManager.InfoTipoComposizione.TipoComposizione = TipiComposizione.Classico;
            }

            //sincronizza le info anche su quello di bk
            if (PManager != null)
                if (PManager.InfoTipoComposizione != null)
                    if (PManager.InfoTipoComposizioneBK != null)
                    {
                        PManager.InfoTipoComposizioneBK.TipoComposizione = PManager.InfoTipoComposizione.TipoComposizione;
                        PManager.InfoTipoComposizioneBK.BrushSfondo = PManager.InfoTipoComposizione.BrushSfondo;
                    }
        }
        
        /// <summary>
        /// Menu apri composizione
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ApriComposizione_Click(object sender, RoutedEventArgs e)
        {
            // The wizard receives the number of interior pages, the number of cover pages, the
            // photo count, and the width-to-height ratio of the last page's surface (30 by 20 cm
            // gives 1.5). It also gets the visibilities of m_addP and m_delP, with no automatic
            // start.
            wizAutocomposizione.OpenPopUpAutocomposizione(Libro.Pagine.Where(x => x.Tipo == BaseType.Interno).ToList().Count,
                                                          Libro.Pagine.Where(x => x.Tipo == BaseType.Copertina).ToList().Count,
                                                          ((TorvoLin.ViewModel.FotosVM)tabFoto.DataContext).Fotos.Count,
                                                          Libro.Pagine[Libro.Pagine.Count - 1].Modello.SuperficieCM.Width / Libro.Pagine[Libro.Pagine.Count - 1].Modello.SuperficieCM.Height,
                                                          new System.Windows.Visibility[] { m_addP.Visibility, m_delP.Visibility},
                                                          StartAutomatico.None);
        }

        #endregion

        #region Composer

        /// <summary>
        /// The event Select a tipo composizione
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void wac_SelectedTipoComposizione(object sender, RoutedEventSelectedTipoComposizioneEventArgs e)
        {
            // Before composing, the view moves off a face-off page: forward when it is page 0,
            // back otherwise.
            if (Libro.Pagine[PageIndex] is FaceOff)
            {
                if (PageIndex == 0)
                {
                    GoToPage(PageDirection.Avanti);
                }
                else
                {
                    GoToPage(PageDirection.Indietro);
                }
            }
            // Classic is checked by default. Only the Smart case switches the two toggles.
            ly_compclass.IsChecked = true;
            ly_compsmart.IsChecked = false;

            // Background graphics on the canvas are collected first, so the Smart case can remove
            // them when a smart background is set.
            List<GraficaSfondo> lst = new List<GraficaSfondo>();
            foreach (var c in ((Canvas)brdCanvas.Child).Children)
            {
                if (c is GraficaSfondo)
                    lst.Add((GraficaSfondo)c);
            }

            ActualTipoComposizione = e.TipoComposizione;
            // The layout choice compares the photo count, with zero counted as one, against the
            // placeholder count. When they differ, the layout is reset and NumeroImmaginiCorrenti
            // is cleared so a layout for that many photos is loaded. For example, 3 photos on 2
            // placeholders causes a reset, while an empty page with one placeholder keeps its
            // layout.
            int elements = PManager.CountFoto(false).Count;
            int seg = PManager.CountSegnaposto();
            if (elements == 0)
            {
                elements = 1;
            }
            if (seg != elements)
            {
                PManager.ResetLayOut(false, false);
                lyModel.NumeroImmaginiCorrenti = 0;
            }
            switch (e.TipoComposizione)
            {
                case TipiComposizione.Smart:
                    txtTipoComp.Text = " Smart ";
                    ly_compclass.IsChecked = false;
                    ly_compsmart.IsChecked = true;

                    PManager.InfoTipoComposizione.TipoComposizione = TipiComposizione.Smart;
                    PManager.InfoTipoComposizione.BrushSfondo = e.SmartComposerBackground;

                    // Con uno sfondo smart eliminiamo lo sfondo grafico presente nella pagina
                    if (PManager.InfoTipoComposizione.BrushSfondo != null)
                    {
                        foreach (var vv in lst)
                        {
                            vv.EliminaGrafica();
                        }
                    }

                    // A new layout is loaded only after a reset. loadLays fills lyModel.Layouts
                    // for the photo count. If none are found, the handler returns here and skips
                    // the BK sync and the composer toggle below. When the store has any web
                    // layouts, the first one is applied instead of the first local one.
                    if (lyModel.NumeroImmaginiCorrenti == 0)
                    {
                        loadLays(elements);
                        if (lyModel.Layouts.Count == 0)
                        {
                            return;
                        }
                        LY ly1 = lyModel.lyManager.GetFromPath(lyModel.Layouts[0].PathSource);
                        if (App.storeViewModel.LaysWeb.Count > 0)
                        {
                            ApplicaLayOutWeb(App.storeViewModel.LaysWeb[0]);
                        }
                        else
                        {
                            ApplicaLayout(ly1);
                        }
                    }
                    // The three effect toggles work as one choice. The event's option checks one
                    // toggle and clears the other two. If no option matches, all three keep their
                    // current states.
                    if (e.SmartComposerOption == SmartComposerOptions.Bordo)
                    {
                        ly_bordo.IsChecked = true;
                        ly_ombra.IsChecked = false;
                        ly_bordoombra.IsChecked = false;
                    }
                    if (e.SmartComposerOption == SmartComposerOptions.Ombra)
                    {
                        ly_ombra.IsChecked = true;
                        ly_bordo.IsChecked = false;
                        ly_bordoombra.IsChecked = false;
                    }
                    if (e.SmartComposerOption == SmartComposerOptions.OmbraConBordo)
                    {
                        ly_bordoombra.IsChecked = true;
                        ly_ombra.IsChecked = false;
                        ly_bordo.IsChecked = false;
                    }
                    // The model flags copy the toggles. VuotoEffect is set only when none of the
                    // three is on.
                    lyModel.BordoEffect = ly_bordo.IsChecked.Value;
                    lyModel.OmbraEffect = ly_ombra.IsChecked.Value;
                    lyModel.BordoOmbraEffect = ly_bordoombra.IsChecked.Value;
                    lyModel.VuotoEffect = false;
                    if (lyModel.OmbraEffect == false && lyModel.BordoEffect == false && lyModel.BordoOmbraEffect == false)
                    {
                        lyModel.VuotoEffect = true;
                    }
                    // Each active flag applies the design effect whose display name matches, taken
                    // from the effect list.
                    if (lyModel.BordoEffect)
                    {
                        PManager.ApplicaEffettoDesign(((TorvoLin.ViewModel.EffectVM)brdEffect.DataContext).TopEffect.Where(x => x.DisplayName == "Bordino bianco").FirstOrDefault());
                    }
                    if (lyModel.OmbraEffect)
                    {
                        PManager.ApplicaEffettoDesign(((TorvoLin.ViewModel.EffectVM)brdEffect.DataContext).TopEffect.Where(x => x.DisplayName == "Ombra").FirstOrDefault());
                    }
                    if (lyModel.BordoOmbraEffect)
                    {
                        PManager.ApplicaEffettoDesign(((TorvoLin.ViewModel.EffectVM)brdEffect.DataContext).TopEffect.Where(x => x.DisplayName == "Ombra + bordino").FirstOrDefault());
                    }
                    break;
                case TipiComposizione.Classico:
                    txtTipoComp.Text = " Classica ";
                    // Classic composition drops the smart background, then loads a layout the same
                    // way as Smart.
                    PManager.InfoTipoComposizione.TipoComposizione = TipiComposizione.Classico;
                    PManager.InfoTipoComposizione.BrushSfondo = null;

                    if (lyModel.NumeroImmaginiCorrenti == 0)
                    {
                        loadLays(elements);
                        if (lyModel.Layouts.Count == 0)
                        {
                            return;
                        }
                        LY ly1 = lyModel.lyManager.GetFromPath(lyModel.Layouts[0].PathSource);
                        if (App.storeViewModel.LaysWeb.Count > 0)
                        {
                            ApplicaLayOutWeb(App.storeViewModel.LaysWeb[0]);
                        }
                        else
                        {
                            ApplicaLayout(ly1);
                        }
                    }
                    break;
                case TipiComposizione.Auto:
                    // Auto only updates the label.
                    txtTipoComp.Text = " Auto ";
                    break;
            }

            //sincronizza le info anche su quello di bk
            if (PManager != null)
                if (PManager.InfoTipoComposizione != null)
                    if (PManager.InfoTipoComposizioneBK != null)
                    {
                        PManager.InfoTipoComposizioneBK.TipoComposizione = PManager.InfoTipoComposizione.TipoComposizione;
                        PManager.InfoTipoComposizioneBK.BrushSfondo = PManager.InfoTipoComposizione.BrushSfondo;
                    }

            // Outside the special modes, the composer toggle is switched on once the composition
            // type is chosen.
            if (((TorvoLin.MyUserControl.ComposerViewModel)wizAutocomposizione.DataContext).SpecialMode == TorvoLin.MyUserControl.ComposerViewModel.SpecialModes.None)
            {
                if (BCompoaser.IsChecked.Value == false)
                    BCompoaser.IsChecked = true;
            }
        }

        #endregion Composer

        #region Private
        void treevTemi_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!this.IsLoaded)
            {
                return;
            }
            if (tabTemi.Visibility == System.Windows.Visibility.Collapsed)
            {
                return;
            }
            if (Libro != null)
            {
                // Loads the theme models for interior pages or for covers, depending on the
                // current page type. This runs only after the window has loaded and while the
                // themes tab is visible.
                App.storeViewModel.LoadTmModels((Libro.Pagine[PageIndex].Tipo == BaseType.Interno) ? ModelliType.PaginaInterna : ModelliType.Copertina);
            }
        }

        private void lbSfondiTemi_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!this.IsLoaded)
            {
                return;
            }
            if (tabTemi.Visibility == System.Windows.Visibility.Collapsed)
            {
                return;
            }
            if (e.AddedItems.Count == 0)
            {
                return;
            }
            // The first newly selected theme is used. Its layouts are loaded into the store view
            // model before its graphic is read.
            TemaInfoModelli tm = (TemaInfoModelli)e.AddedItems[0];
            App.storeViewModel.LoadTmLayout(tm);
            GraficaWithImage gr = tm.Grafica;
            if (gr == null)
                return;
            
            // A snapshot of the element that raised the event is rendered into bmpGrafica at 96
            // DPI. Its size is the element's actual size, truncated to whole pixels.
            bmpGrafica = new RenderTargetBitmap((int)(e.OriginalSource as FrameworkElement).ActualWidth
                , (int)(e.OriginalSource as FrameworkElement).ActualHeight,
                96, 96, PixelFormats.Pbgra32);
            bmpGrafica.Render(e.OriginalSource as FrameworkElement);                      

            Dictionary<string, List<object>> essApp = new Dictionary<string, List<object>>();
            // ApplicaSfondo takes a map keyed "py:GraficheImage". Its list holds the graphic id
            // and file path joined by NodoManager.Separatore, followed by the graphic itself. The
            // background layout is set to BORDER before the call.
            essApp.Add("py:GraficheImage",
                                    new List<object> { gr.IDGrafica.ToString() + NodoManager.Separatore
                                    + (System.IO.Path.Combine(FileTypeInfo.GetDirectory(gr.GraficaInfo.TipoFile,TipoFileDownload.Files)
                                        , gr.GraficaInfo.NomeFile)), gr });
            RSfondo.Layout = CommonData.GraficheLayout.BORDER;

            ApplicaSfondo(essApp);

            // The theme's first layout, if it has one, is applied after the background.
            if (tm.Layouts.Count > 0)
            {
                LoadTemaLayout(tm.Layouts[0]);
            }
        }

        private void lbSfondiTema_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!this.IsLoaded)
            {
                return;
            }

            try
            {
                // noRefreshInApplicaSfondo is raised before ApplicaSfondo runs. An exception from
                // any step below ends the handler with no further action.
                noRefreshInApplicaSfondo = true;
                if (tabTema.Visibility == System.Windows.Visibility.Collapsed)
                {
                    return;
                }
                if (e.AddedItems.Count == 0)
                {
                    return;
                }
                // Follows the same steps as lbSfondiTemi_SelectionChanged, for the tabTema list
                // and without the bitmap snapshot.
                TemaInfoModelli tm = (TemaInfoModelli)e.AddedItems[0];
                App.storeViewModel.LoadTmLayout(tm);
                GraficaWithImage gr = tm.Grafica;
                if (gr == null)
                    return;
                
                Dictionary<string, List<object>> essApp = new Dictionary<string, List<object>>();
                essApp.Add("py:GraficheImage",
                                    new List<object> { gr.IDGrafica.ToString() + NodoManager.Separatore
                                    + (System.IO.Path.Combine(FileTypeInfo.GetDirectory(gr.GraficaInfo.TipoFile,TipoFileDownload.Files)
                                        , gr.GraficaInfo.NomeFile)), gr });
                RSfondo.Layout = CommonData.GraficheLayout.BORDER;

                ApplicaSfondo(essApp);

                if (tm.Layouts.Count > 0)
                {
                    LoadTemaLayout(tm.Layouts[0]);
                }
            }
            catch (Exception)
            { }
        }

        private void temiLayout_select(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count == 0)
            {
                return;
            }
            // Applies the first newly selected layout.
            LoadTemaLayout((TemaLayout)e.AddedItems[0]);            
        }

        private void LoadTemaLayout(TemaLayout lay)
        {
            // A new LayOutManager loads every layout in the layout file's folder, so the file can
            // be looked up by its path. If the lookup returns null, the page is left unchanged.
            CalroBex.LayoutElement.LayOutManager loadmanager = new CalroBex.LayoutElement.LayOutManager();
            loadmanager.LoadDataFromPath(System.IO.Path.GetDirectoryName(lay.LayoutTema.NomeFile));
            LY ly = loadmanager.GetFromPath(lay.LayoutTema.NomeFile);
            if (ly != null)
            {
                // PManager is marked modified and its layout is reset. The new layout's graphics
                // are then placed at the canvas size, which SizeSafe builds from the canvas's
                // actual width and height.
                PManager.LastIDFinalize = -100;
                PManager.Modified = true;
                PManager.ResetLayOut(true, false);

                ly.CaricaGrafica(PManager, Utility.SizeSafe(brdCanvas.ActualWidth, brdCanvas.ActualHeight));
                // Loaded images go into the new placeholders, and photos left without one are
                // removed.
                PManager.LoadImgToSegnaposto(false);
                PManager.EliminaFotoSenzaSegnaposto();
            }
        }

        private void OpenDelFoto()
        {
            // With the composer on, the menu first moves to tabGenerale, or to tabFotoquadro when
            // tabGenerale is collapsed. The photo deletion panel is then shown and bound to the
            // same photo view model as tabFoto.
            if (BCompoaser.IsChecked.Value)
            {
                menu.SelectedValue = tabGenerale.Visibility == Visibility.Collapsed ? tabFotoquadro : tabGenerale;
            }
            brdDelFoto.Visibility = System.Windows.Visibility.Visible;
            DelFotos.DataContext = tabFoto.DataContext;
        }

        #endregion

    }
}
