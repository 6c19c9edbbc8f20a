/*
 * Handles editing of a single book page in the composer window. It opens a face-off page in one of
 * three ways: a wizard overlay, a modal composer dialog, or an in-place griffe composer. It also
 * seeds an empty face-off canvas with a placeholder and two text boxes, and it holds the toolbar,
 * zoom, assistant and photo-insertion handlers. Almost every method reads the page through
 * PageIndex and Libro.Pagine and works on the page canvas through PManager, so PageIndex must
 * point at an existing page first. Sizes in centimetres become pixels as cm * DPIBase / 2.54; for
 * example, 2 cm at a DPIBase of 96 is about 75.6 px.
 */
using CommonData;
using TorvoLin.GraficheElement;
using TorvoLin.Manager;
using TorvoLin.MyUserControl;
using GarbeRel;
using MiniatureLibrary;
using CalroBex.LibriElement;
using CalroBex.StoreElement;
using ShaderEffectLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace TorvoLin.Composer {
	/// <summary>
	/// Interaction logic for BookComposer.xaml
	/// </summary>
	public partial class BookComposer : Window {
		#region Metodi
        /// <summary>
        /// Opens the page for editing. An Index of -1 keeps the current PageIndex. Face-off pages
        /// always return before the end, and so do covers with IDCopertina 2117. Any other page, or
        /// an index out of range, only reaches the final step that checks BCompoaser.
        /// </summary>
        private void ApriModificaPagina(int Index = -1)
        {
            if (Index >= 0 && this.PageIndex != Index)
                this.PageIndex = Index;

            if (PageIndex >= 0 && Libro.Pagine.Count > PageIndex)
            {
                #region Face Off
                // This branch covers face-off pages in the Wizard and Supporto style modes. The
                // Griffe mode is handled by the next block, which sizes the canvas itself.
                if ((Libro.Pagine[PageIndex] is FaceOff) && Libro.Property.HasFaceOffPers != TipoFaceOff.Griffe)
                {
                    // With no loaded photos and a face-off that is not graphics-only, the user is
                    // asked to add photos. Yes opens the add dialog and goes on even if nothing is
                    // added; No aborts without opening anything.
                    if (((TorvoLin.ViewModel.FotosVM)this.tabFoto.DataContext).Fotos.Count == 0 && !Libro.Property.FaceOffSoloGrafica)
                    {
                        if (MessageBox.Show("Non ci sono foto disponibili per personalizzare il faceoff. Vuoi aggiungere le foto adesso?",
                                "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                            OpenAddFoto();
                        else
                            return;
                    }

                    if (Libro.Property.HasFaceOffPers == TipoFaceOff.Wizard)
                    {
                        // The wizard is an overlay on mainGrid that shares the photo view model.
                        // Its results arrive later through the two handlers, and this path then
                        // falls through to the return below.
                        fcc = TorvoLin.MyUserControl.wizardfaceoff.OpenWizardFaceoff(this.mainGrid, this.Libro.Pagine[PageIndex] as FaceOff, Libro.Property.ImportoInizialiFaceoff);
                        fcc.DataContext = this.tabFoto.DataContext;
                        fcc.ApplicaModifiche += new EventHandler(WizardFaceOff_Conferma);
                        fcc.AnnullaModifiche += new EventHandler(WizardFaceOff_Annulla);
                    }
                    else
                    {
                        (this.Libro.Pagine[PageIndex] as FaceOff).AbilitaDedica = true;
                        // The stored page XAML is loaded onto the canvas before the composer is
                        // built. This lets CreaFaceoff and the composer see the current content.
                        LoadPage(Libro.Pagine[PageIndex].XAML, PageIndex);
                        // This branch runs only when the mode is not Wizard, so the second
                        // argument here is always false.
                        faceoffcomposer fofc = new faceoffcomposer(this.Libro.Pagine[PageIndex] as FaceOff, Libro.Property.HasFaceOffPers == TipoFaceOff.Wizard, Libro.Property.FaceOffSoloGrafica);

						FaceOffOpen = true;
						fofc.Owner = this;
						// CalcolaSize fills Size96, and CreaFaceoff reads it on the next lines, so
						// this call must come first.
						fofc.CalcolaSize(this.Libro.Pagine[PageIndex].Modello.SuperficieCM.Height, this.Libro.Pagine[PageIndex].Modello.DPI, Libro.Property.HasFaceOffPers == TipoFaceOff.Wizard);
                        fofc.Manager = PManager;
                        // Seeds the canvas only when PManager holds no items. isright is false, so
                        // the text boxes go on the left side.
                        CreaFaceoff(fofc.Size96, "bustaavorio.png", true, false);
                        // The composer is given the canvas after seeding, so it edits that same
                        // Canvas instance.
                        fofc.FaceOffCVS = brdCanvas.Child as Canvas;
                        fofc.DataContext = tabFoto.DataContext;

                        // ShowDialog blocks until the composer closes; every step below reads what
                        // the dialog left behind.
                        fofc.ShowDialog();

                        AggiornaDatiAccessori();
                        
                        // Copies the format the user picked in the composer onto the page.
                        // Otherwise the page gets idprimadedica back.
                        if (Libro.Pagine[PageIndex] is FaceOff && Libro.Property.HasFaceOffPers != TipoFaceOff.Griffe)
                            (Libro.Pagine[PageIndex] as FaceOff).IdFormato = fofc.IDFormatoFaceOff;
                        else
                            (Libro.Pagine[PageIndex] as FaceOff).IdFormato = idprimadedica;

                        // Runs only when the canvas changed. It applies the design effect named
                        // "WA", or null when there is none, then reloads the stored XAML if the
                        // user cancelled or refreshes the page if not. It then marks the page as
                        // modified and rebuilds its final thumbnail.
                        if (PManager.Modified)
                        {//modificato
                            PManager.ApplicaEffettoDesign(((ViewModel.EffectVM)(this.brdEffect.DataContext)).TopEffect.Where(x => x.Name == "WA").FirstOrDefault());
                            if (fofc.AnnullaModifiche)
                                LoadPage(getXamlByIndex(PageIndex), PageIndex);
                            else
                                RefreshPagina(PageIndex);

                            (Libro.Pagine[PageIndex] as FaceOff).PageStato = IStatoPage.Modificato;
                            // Resizes the border only when its Width or Height is NaN; see
                            // AggiornaDimensioneCanvas.
                            AggiornaDimensioneCanvas();

                            if (fofc.DrawCVS != null)
                            {
                                // The composer's drawing canvas is measured and arranged at the
                                // page canvas size so the thumbnail renders at that size. The
                                // crop-mark container, the cover mask when visible and the two
                                // uncertainty rectangles are passed as elements to exclude. A
                                // monochrome effect is passed for black-and-white books.
                                fofc.DrawCVS.Measure(Utility.SizeSafe(brdCanvas.Width, brdCanvas.Height));
                                fofc.DrawCVS.Arrange(new Rect(0, 0, brdCanvas.Width, brdCanvas.Height));
                                Miniature.SetMiniatura(this.PageIndex, fofc.DrawCVS, Miniatura.ITipoMiniatura.finale, Utility.SizeSafe(brdCanvas.Width, brdCanvas.Height), "",
                                    GetModeDrawPage(this.PageIndex), new List<FrameworkElement>() { brdCrocini.Parent as FrameworkElement, maskCopertina.IsVisible ? maskCopertina : null, rsctIncertezza, rsctIncertezzap }, Libro.Property.IsBlackWhite ? new Monocromatico() : null);
                            }
                            else
                            {
                                //APPOGGIO
                                fofc.DrawCVS = new Canvas();
                                // With no drawing canvas, an empty Canvas is used just for the
                                // thumbnail call and then set back to null. DrawCVS therefore
                                // stays null afterwards.
                                fofc.DrawCVS.Measure(Utility.SizeSafe(brdCanvas.Width, brdCanvas.Height));
                                fofc.DrawCVS.Arrange(new Rect(0, 0, brdCanvas.Width, brdCanvas.Height));
                                Miniature.SetMiniatura(this.PageIndex, fofc.DrawCVS, Miniatura.ITipoMiniatura.finale, Utility.SizeSafe(brdCanvas.Width, brdCanvas.Height), "",
                                    GetModeDrawPage(this.PageIndex), new List<FrameworkElement>() { brdCrocini.Parent as FrameworkElement, maskCopertina.IsVisible ? maskCopertina : null, rsctIncertezza, rsctIncertezzap }, Libro.Property.IsBlackWhite ? new Monocromatico() : null);
                                fofc.DrawCVS = null;
                            }
                        }

                        // Runs whether or not the canvas changed, so closing the composer always
                        // sets Modified and RicreaMiniatura. For format ids 6031 and 6034,
                        // LastIDFinalize also records this page index.
                        if ((Libro.Pagine[PageIndex] as FaceOff).IdFormato == 6031 || (Libro.Pagine[PageIndex] as FaceOff).IdFormato == 6034)
                        {
                            PManager.Modified = true;
                            PManager.LastIDFinalize = PageIndex;
                            PManager.RicreaMiniatura = true;
                        }
                        else
                        {
                            PManager.Modified = true;
                            PManager.RicreaMiniatura = true;
                        }
                    }
                    // The return skips the BCompoaser step at the end of the method for every
                    // face-off in these modes.
                    return;
                }


                //personalizzato
                if ((Libro.Pagine[PageIndex] is FaceOff) && Libro.Property.HasFaceOffPers == TipoFaceOff.Griffe)
                {
                    // The width comes from the current page, but the height comes from the last
                    // page of the book. With DPIBase at 96 and a surface 21 cm wide, the width is
                    // 21 * 96 / 2.54 ≈ 793.7 px.
                    System.Windows.Size toadd = Utility.SizeSafe(Libro.Pagine[PageIndex].Modello.SuperficieCM.Width * DPIBase / 2.54, Libro.Pagine[Libro.Pagine.Count-1].Modello.SuperficieCM.Height * DPIBase / 2.54);
                    // The mode here is Griffe, so the last argument is always false.
                    faceoffgriffecomposer.CalcolaSize(this.Libro.Pagine[PageIndex].Modello.SuperficieCM.Height, this.Libro.Pagine[PageIndex].Modello.DPI, Libro.Property.HasFaceOffPers == TipoFaceOff.Wizard);
                    faceoffgriffecomposer.Manager = PManager;
                    
                    // The outer grid gets 40 px more than the page surface in each direction,
                    // while the border matches the surface exactly.
                    this.grdCanvas.Width = Utility.DimSafe(Libro.Pagine[PageIndex].Modello.SuperficieCM.Width * DPIBase / 2.54 + 40);
                    this.grdCanvas.Height = Utility.DimSafe(Libro.Pagine[PageIndex].Modello.SuperficieCM.Height * DPIBase / 2.54 + 40);
                    this.brdCanvas.Width = Utility.DimSafe(Libro.Pagine[PageIndex].Modello.SuperficieCM.Width * DPIBase / 2.54);
                    this.brdCanvas.Height = Utility.DimSafe(Libro.Pagine[PageIndex].Modello.SuperficieCM.Height * DPIBase / 2.54);
                    // The canvas is sized before this call because the seeded boxes are placed
                    // from brdCanvas.Width and Height. isright true puts the text boxes at the
                    // right edge.
                    CreaFaceoff(faceoffgriffecomposer.Size96, "bustaavorio.png", false, true);
                    faceoffgriffecomposer.OpenGriffeComposer(toadd, (CalroBex.LibriElement.FaceOff)this.Libro.Pagine[PageIndex], (Canvas)this.brdCanvas.Child);
					// Modified is set without any check, and the return skips the BCompoaser step.
					PManager.Modified = true;
                    return;
                }
                #endregion
                #region Copertina
                if (Libro.Pagine[PageIndex] is CalroBex.LibriElement.Copertina)
                {
                    // A cover with IDCopertina 2117 only shows a message that it cannot be
                    // customised, and editing stops there.
                    if (OrdineLibro.IDCopertina == 2117)
                    {
                        MessageBox.Show("Hai scelto solo blocco la copertina non può essere personalizzata");
                        return;
                    }
                }
                #endregion
            }
            // Reached by ordinary pages, by allowed covers and by an index out of range.
            this.BCompoaser.IsChecked = true;
        }

        /// <summary>
        /// The size is recomputed from the page surface only when it is unset or when forced.
        /// double.Equals treats NaN as equal to NaN, which == does not, so this check does detect
        /// the Auto (NaN) size.
        /// </summary>
        private void AggiornaDimensioneCanvas(bool forzadimensione = false)
        {
            // For example, a 29.7 cm high surface at a DPIBase of 96 gives 29.7 * 96 / 2.54 ≈
            // 1122.5 px.
            if (this.brdCanvas.Width.Equals(double.NaN) || this.brdCanvas.Height.Equals(double.NaN) || forzadimensione)
            {
                this.brdCanvas.Width = Utility.DimSafe(Libro.Pagine[PageIndex].Modello.SuperficieCM.Width * DPIBase / 2.54);
                this.brdCanvas.Height = Utility.DimSafe(Libro.Pagine[PageIndex].Modello.SuperficieCM.Height * DPIBase / 2.54);
            }
        }

        /// <summary>
        /// Seeds an empty face-off canvas and always removes griglia children. The caller must size
        /// the canvas and set PageIndex to a FaceOff page first.
        /// </summary>
        public void CreaFaceoff(System.Windows.Size sz, string clipart, bool confoto, bool isright, int idfoverride = 0)
        {
            // A page with no format gets a default from the mode: 6034 for Supporto, 10135 for
            // Griffe and 8721 otherwise. Supporto's default therefore never passes the seeding
            // check below.
            if ((Libro.Pagine[PageIndex] as FaceOff).IdFormato == 0)
            {
                if (Libro.Property.HasFaceOffPers == TipoFaceOff.Supporto)
                    (Libro.Pagine[PageIndex] as FaceOff).IdFormato = 6034;
                else if (Libro.Property.HasFaceOffPers == TipoFaceOff.Griffe)
                    (Libro.Pagine[PageIndex] as FaceOff).IdFormato = 10135;
                else
                    (Libro.Pagine[PageIndex] as FaceOff).IdFormato = 8721;
            }

            int idformato = (Libro.Pagine[PageIndex] as FaceOff).IdFormato;
            // A non-zero idfoverride changes only this call's choice; it is never stored on the
            // page.
            if (idfoverride != 0)
                idformato = idfoverride;

            // Only an empty canvas is seeded, so reopening an edited face-off keeps its content.
            if (PManager.CountItem() == 0)
            {
                if (idformato == 8721 || idformato == 10135)
                {
                    // The placeholder is centred in the right half at x = W/2 + (W/2 -
                    // sz.Width)/2. For W = 1000 and sz.Width = 300, x = 500 + 100 = 600, so it
                    // spans 600 to 900 inside the 500 to 1000 half; y is centred the same way.
                    // Griffe mode gets no placeholder.
                    if (Libro.Property.HasFaceOffPers != TipoFaceOff.Griffe)
                        PManager.AggiungiSegnaposto(new Point(brdCanvas.Width / 2 + (brdCanvas.Width / 2 - sz.Width) / 2, (brdCanvas.Height - sz.Height) / 2), 
                            Utility.SizeSafe(sz.Width, sz.Height));//segnaposto
                    
                    // The placeholder checkbox is forced on after seeding.
                    if (!this.chkSegnaposto.IsChecked.Value)
                        this.chkSegnaposto.IsChecked = true;

                    // The box starts 2 cm from the left. On the right side it starts at W - 13 cm,
                    // so the 11 cm box ends 2 cm from the right edge.
                    double posx = 2d * DPIBase / 2.54;
                    if (isright)
                        posx = this.brdCanvas.Width - (2 * DPIBase / 2.54 + 11 * DPIBase / 2.54);//segnaposto
                    // The first text box is added 11.5 cm above the bottom and then moved by
                    // ResizeElemento. Outside Griffe it becomes 11 x 8 cm, 9.5 cm above the
                    // surface height; in Griffe it becomes 11 x 4 cm, 6 cm above the canvas
                    // height.
                    ZentazoElement h = PManager.AggiungiElemento("", new Point(posx, brdCanvas.Height - 11.5 * DPIBase / 2.54), GarbeRel.ZentazoElementType.text, "");
                    if (Libro.Property.HasFaceOffPers != TipoFaceOff.Griffe)
                        h.ResizeElemento(Utility.SizeSafe(11d * DPIBase / 2.54, 8 * DPIBase / 2.54), new Point(posx, Libro.Pagine[PageIndex].Modello.SuperficieCM.Height * DPIBase / 2.54 - 9.5 * DPIBase / 2.54)); //segnaposto
                    else
                        h.ResizeElemento(Utility.SizeSafe(11d * DPIBase / 2.54, 4 * DPIBase / 2.54), new Point(posx, brdCanvas.Height - 6 * DPIBase / 2.54)); //segnaposto

                    // Outside Griffe the box shows the clipart image from the application
                    // resources and gets a dim-gray drop shadow. In Griffe it gets a white
                    // background and the named effect below.
                    if (Libro.Property.HasFaceOffPers != TipoFaceOff.Griffe)
                        h.Background = new ImageBrush(ImageUtility.ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/" + clipart));
                    else
                        h.Background = System.Windows.Media.Brushes.White;

                    if (Libro.Property.HasFaceOffPers != TipoFaceOff.Griffe)
                        h.Effect = new DropShadowEffect() { Color = Colors.DimGray };

                    FlowDocument fd = new FlowDocument();
                    // The text set is five line breaks followed by a period. EliminaDecorator runs
                    // after the text is set.
                    Paragraph p = new Paragraph(new Run(System.Environment.NewLine + System.Environment.NewLine + System.Environment.NewLine + System.Environment.NewLine + System.Environment.NewLine + "."));
                    fd.Blocks.Add(p);
                    h.SetText(fd);
                    h.EliminaDecorator();

                    if (Libro.Property.HasFaceOffPers == TipoFaceOff.Griffe)
                    {
                        // Only the display name is set; the Effect is left null on purpose before
                        // it is applied.
                        GarbeRel.InfoTopEffect ite = new GarbeRel.InfoTopEffect();
                        ite.Effect = null;
                        ite.DisplayName = "ombra + bordino";
                        h.ApplicaEffetto(ite);
                    }

                    posx = 2d * DPIBase / 2.54;
                    if (isright)
                        posx = this.brdCanvas.Width - (2 * DPIBase / 2.54 + 11 * DPIBase / 2.54);//segnaposto
                    // The second text box uses the same left-or-right rule. Outside Griffe it is
                    // 9.5 x 3 cm, 6 cm above the surface height; in Griffe it is 11 x 4 cm, 5 cm
                    // above it. Its font is 20, or 25 in Griffe, and its background is cleared.
                    h = PManager.AggiungiElemento("", new Point(posx, brdCanvas.Height - 6 * DPIBase / 2.54), GarbeRel.ZentazoElementType.text, "");
                    if (Libro.Property.HasFaceOffPers != TipoFaceOff.Griffe)
                        h.ResizeElemento(Utility.SizeSafe(9.5 * DPIBase / 2.54, 3 * DPIBase / 2.54), new Point(posx, Libro.Pagine[PageIndex].Modello.SuperficieCM.Height * DPIBase / 2.54 - 6 * DPIBase / 2.54));//segnaposto
                    else
                        h.ResizeElemento(Utility.SizeSafe(11d * DPIBase / 2.54, 4 * DPIBase / 2.54), new Point(posx, Libro.Pagine[PageIndex].Modello.SuperficieCM.Height * DPIBase / 2.54 - 5 * DPIBase / 2.54));//segnaposto

                    h.FontSize = 20;
                    if (Libro.Property.HasFaceOffPers == TipoFaceOff.Griffe)
                        h.FontSize = 25;
                    h.Background = null;

                    PManager.Modified = true;
                    // LastIDFinalize is set to -100 only when seeding happened.
                    PManager.LastIDFinalize = -100;
                }
            }

            //zombie
            System.Collections.Generic.List<griglia> ListaDaEliminare = new System.Collections.Generic.List<griglia>();
            // The griglia children are collected first and removed afterwards, because removing
            // from Children inside a foreach over it would throw. This runs on every call, even
            // when nothing was seeded.
            foreach (Object o in (brdCanvas.Child as Canvas).Children)
                if (o is griglia)
                    ListaDaEliminare.Add(o as griglia);

            foreach(griglia g in ListaDaEliminare)
                (brdCanvas.Child as Canvas).Children.Remove(g);
		}


        private void ApriRegolazioni_Click(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            // The border's Tag holds a Visibility value to restore; a null Tag leaves it
            // unchanged.
            if (brdRegolaEffect.Tag != null)
            {
                brdRegolaEffect.Visibility = (System.Windows.Visibility)brdRegolaEffect.Tag;
            }
        }

        private void Button_Click_3(System.Object sender, RoutedEventArgs e)
        {
            AlignHaltoElement(sender);
        }

        /// <summary>
        /// The sender's Tag is an index into the ElementAlign values in the order Enum.GetValues
        /// returns them. Only Sinistra and Destra get a horizontal offset; every other alignment
        /// passes (0,0).
        /// </summary>
        private void AlignHaltoElement(Object sender)
        {
            ElementAlign[] eav = new ElementAlign[Enum.GetValues(typeof(ElementAlign)).Length];
            Enum.GetValues(typeof(ElementAlign)).CopyTo(eav, 0);
            System.Drawing.RectangleF foglio = Libro.Pagine[PageIndex].Modello.FoglioCM;
            System.Drawing.SizeF superficie = Libro.Pagine[PageIndex].Modello.SuperficieCM;
            Point adj = new Point(0, 0);

            double extrapos = 0;
            // When brdap is visible, half its height is added as extra horizontal shift.
            if (brdap.IsVisible)
                extrapos = brdap.Height / 2;

            // Sinistra: x = -((surface.Width - foglio.Right) in px)/2 + dorso.Width/4 - extrapos.
            // For example, a surface of 42 cm, Right at 40 cm and DPIBase 96 give -75.6/2 = -37.8
            // px before the spine term.
            if (eav[Convert.ToInt32(((System.Windows.FrameworkElement)sender).Tag)] == ElementAlign.Sinistra)
                adj = new Point(-((superficie.Width - foglio.Right) * DPIBase / 2.54) / 2 + dorso.Width / 4 - extrapos, 0);
            // Destra: x = (foglio.Left in px)/2 - dorso.Width/4 + extrapos, which mirrors the left
            // case.
            if (eav[Convert.ToInt32(((System.Windows.FrameworkElement)sender).Tag)] == ElementAlign.Destra)
                adj = new Point(foglio.Left * DPIBase / 2.54 / 2 - dorso.Width / 4 + extrapos, 0);

            PManager.AlignElement(eav[Convert.ToInt32(((System.Windows.FrameworkElement)sender).Tag)], adj);
        }

        private void Size_Click(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            // The sender's Tag string is passed to the page manager as it stands.
            PManager.ResizeElement(((System.Windows.FrameworkElement)sender).Tag.ToString());
        }

        private void FrontBack_Click(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            PManager.FrontBack(((System.Windows.FrameworkElement)sender).Tag.ToString());
        }

        #region ScrollViewer
        private void slZoom_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Slider ValueChanged can fire while the window is still being built, so the zoom is
            // applied only once it is loaded.
            if (this.IsLoaded)
            {
                ((System.Windows.Controls.ScrollViewer)this.gScroll.Parent).HorizontalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Auto;
                ((System.Windows.Controls.ScrollViewer)this.gScroll.Parent).VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Auto;

                //setta//
                this.gScroll.Width = Utility.DimSafe(szArea.Width * e.NewValue);
                // The zoom scales szArea by the slider value; for example, 800 x 600 at 1.5
                // becomes 1200 x 900. Every FrameworkElement child is then stretched to the same
                // size.
                this.gScroll.Height = Utility.DimSafe(szArea.Height * e.NewValue);

                foreach (Object o in this.gScroll.Children)
                {
                    if (o is FrameworkElement)
                    {
                        (o as FrameworkElement).Width = Utility.DimSafe(gScroll.Width);

                        (o as FrameworkElement).Height = Utility.DimSafe(gScroll.Height);
                    }
                }
            }
        }
        #endregion

        #region Assistente
        private void AiutoFoto_MouseLeftButtonUp(System.Object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Agenda books skip the photo assistant entirely.
            if (Libro.IsAgenda)
                return;
            
            // On page 0 the view moves forward one page before the composer is checked.
            if (!BCompoaser.IsChecked.Value && PageIndex == 0)
                this.GoToPage(PageDirection.Avanti);

            BCompoaser.IsChecked = true;

            if (((FolderBrowser.PhotoBrowser)((System.Windows.FrameworkElement)sender).DataContext).HelpSelected)
            {
                // Clicking toggles the photo: its path is added to or removed from
                // ImagesCheckHelp, and HelpSelected is kept in step.
                ImagesCheckHelp.Remove(((FolderBrowser.PhotoBrowser)((System.Windows.FrameworkElement)sender).DataContext).FullPath);
                ((FolderBrowser.PhotoBrowser)((System.Windows.FrameworkElement)sender).DataContext).HelpSelected = false;
            }
            else
            {
                ImagesCheckHelp.Add(((FolderBrowser.PhotoBrowser)((System.Windows.FrameworkElement)sender).DataContext).FullPath);
                ((FolderBrowser.PhotoBrowser)((System.Windows.FrameworkElement)sender).DataContext).HelpSelected = true;
            }

            // When help-selected photos plus photos already on the page add up to more than zero,
            // the layout suggestions are reloaded. Otherwise the tabs are shown again with the
            // general tab selected.
            if (((TorvoLin.ViewModel.FotosVM)(this.tabFoto.DataContext)).FotoForHelp + PManager.CountFoto(false).Count > 0)
            {
                this.menu.InvalidateArrange();
                this.menu.InvalidateMeasure();
                if (BCompoaser.IsChecked.Value)
                    this.menu.SelectedItem = this.tabLY;
                loadLays();
            }
            else
            {
                this.showTabs();
                this.menu.SelectedItem = this.tabGenerale;
            }
        }
        
        private void Assistenza_Click(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            // Only while the prompt is visible: it is hidden, and the CB00002 checkbox state is
            // stored as NoAvviso in the entry keyed by that checkbox's name.
            if (this.brdChiediHelp.IsVisible)
            {
                this.brdChiediHelp.Visibility = System.Windows.Visibility.Collapsed;
                TorvoLin.Manager.Remembermanager.GetRemember(this.CB00002.Name).NoAvviso = this.CB00002.IsChecked.Value;
            }
        }

        private void NonAssistenza_Click(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            // Declining turns assisted composition off and hides the prompt.
            this.AttivataComposizioneAssistita = false;
            this.brdChiediHelp.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void BRatio_Click(System.Object sender, System.Windows.RoutedEventArgs e)
        {
        }
        #endregion
        
        private void OkHelpLayout_Click(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            this.brdHelpLayout.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void lywrap_SelectionChanged(System.Object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Selecting the layout item whose image path contains "info.png" shows the layout help
            // panel.
            if (lywrap.SelectedItem != null && (lywrap.SelectedItem as TorvoLin.ViewModel.LayOutElement).PathSource.Contains("info.png"))
                this.brdHelpLayout.Visibility = System.Windows.Visibility.Visible;
        }

        private void Grafiche_SelectionChanged(System.Object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // With Ctrl held, selecting a graphic copies its IDGrafica to the clipboard as text.
            if (System.Windows.Input.Keyboard.IsKeyDown(Key.LeftCtrl) || System.Windows.Input.Keyboard.IsKeyDown(Key.RightCtrl))
                if (LBgrafiche.SelectedItem != null)
                {
                    Clipboard.SetText(((this.LBgrafiche.SelectedItem as CommonData.GraficaWithImage).IDGrafica).ToString());
                }
        }

        private void LBClip_SelectionChanged(System.Object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // With Ctrl held, selecting a clip shows its name, its path and the name with the
            // extension changed to .xml.
            if (System.Windows.Input.Keyboard.IsKeyDown(Key.LeftCtrl) || System.Windows.Input.Keyboard.IsKeyDown(Key.RightCtrl))
                if (LBClip.SelectedItem != null)
                {
                    MessageBox.Show((this.LBClip.SelectedItem as CommonData.GraficaWithImage).Nomegrafica + Environment.NewLine +
                        (this.LBClip.SelectedItem as CommonData.GraficaWithImage).GraficaSilverPath + System.Environment.NewLine +
                        System.IO.Path.ChangeExtension((this.LBClip.SelectedItem as CommonData.GraficaWithImage).Nomegrafica, ".xml"));
                }
        }
		
		private void AddSegnaPosto(System.Windows.Point Position, double WidthContent, double HeightContent, double Angle)
		{
			// The placeholder is added straight to PManager.CVSParent rather than through
			// AggiungiElemento; its sizes pass through DimSafe.
			GarbeRel.ZentazoSegnaPosto hsp = new GarbeRel.ZentazoSegnaPosto();
			hsp.Width = Utility.DimSafe(WidthContent);
			hsp.Height = Utility.DimSafe(HeightContent);
            hsp.Position = Position;
			hsp.Angle = Angle;
			this.PManager.CVSParent.Children.Add(hsp);
		}
        
        private void AddSegnaPostoTesto(System.Windows.Point Position, double WidthContent, double HeightContent, double Angle)
        {
            // The text placeholder goes through the page manager. Only a positive angle rotates
            // it, the position is set again after rotating, and BeginFinalize follows.
            GarbeRel.ZentazoElement h = PManager.AggiungiElemento("", Position, GarbeRel.ZentazoElementType.text, "");    
            h.ImpostaHW(WidthContent, HeightContent);
            if (Angle > 0)
                h.RuotaElement(Angle);//segnaposto
            h.Position = Position;
            h.BeginFinalize();
        }

        private void Window_PreviewKeyDown(System.Object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (System.Windows.Input.Keyboard.IsKeyDown(Key.LeftCtrl) || System.Windows.Input.Keyboard.IsKeyDown(Key.RightCtrl))
            {
                // Ctrl+P switches BRatio between Hidden and Visible. Hidden keeps its layout
                // space.
                if (e.Key == Key.P)
                {
                    if (this.BRatio.IsVisible)
                        this.BRatio.Visibility = System.Windows.Visibility.Hidden;
                    else
                        this.BRatio.Visibility = System.Windows.Visibility.Visible;
                }
                else if (e.Key == Key.Q)
                {
                    // Ctrl+Q enables all twelve str controls.
                    this.str0.IsEnabled = this.str1.IsEnabled  = this.str2.IsEnabled  = this.str3.IsEnabled = true;
                    this.str4.IsEnabled = this.str5.IsEnabled = this.str6.IsEnabled = this.str7.IsEnabled = true;
                    this.str8.IsEnabled = this.str00.IsEnabled = this.str01.IsEnabled = this.str02.IsEnabled = true;
                }
            }
        }
		#endregion

        #region inserimento driv foto
        private void FotoInsert_Click(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            // When a design theme is mandatory and no empty placeholders remain, the photo is not
            // inserted.
            if (obbligotemagraficadesign && PManager != null && PManager.ContaSegnapostoVuoti() <= 0)
                return;

            if (((System.Windows.FrameworkElement)sender).DataContext is FolderBrowser.PhotoBrowser)
            {
                // The photo is added at (20,20), marked as used with the hide-used setting, and
                // the photo list is notified of the change.
                ZentazoElement h = PManager.AggiungiElemento(((FolderBrowser.PhotoBrowser)((System.Windows.FrameworkElement)sender).DataContext).FullPath, new Point(20, 20), ZentazoElementType.image, ((FolderBrowser.PhotoBrowser)((System.Windows.FrameworkElement)sender).DataContext).KeyFile, true);

                ((FolderBrowser.PhotoBrowser)((System.Windows.FrameworkElement)sender).DataContext).SetUsed(1, Libro.NascondiFotoUsate);
                ((TorvoLin.ViewModel.FotosVM)Fotos.DataContext).Notifica();

                // A non-null Tag fits the image to "half" and aligns it, using the same Tag as the
                // ElementAlign index.
                if (((System.Windows.FrameworkElement)sender).Tag != null)
                {
                    h.Adatta("half");
                    AlignHaltoElement(sender);
                }

                // Layouts are reloaded only when the layout tab is open. The page is refreshed
                // only when thumbnails are visible.
                if (this.menu.SelectedItem == this.tabLY)
                    loadLays();

                if (BMiniature.IsVisible)
                    RefreshPagina(PageIndex);
            }
        }

        private void FotoSfondo_Click(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            if (((System.Windows.FrameworkElement)sender).DataContext is FolderBrowser.PhotoBrowser)
            {
                Dictionary<string, List<object>> py = new Dictionary<string, List<object>>();
                // The photo path goes into the parameter list under the key
                // "py:GraficheHaltoImage". The Drappeggiato layout is set before ApplicaSfondo
                // runs.
                py.Add("py:GraficheHaltoImage", new List<object>() { ((FolderBrowser.PhotoBrowser)((System.Windows.FrameworkElement)sender).DataContext).FullPath });

                RSfondo.Layout = GraficheLayout.Drappeggiato;
                ApplicaSfondo(py);

                if (BMiniature.IsVisible)
                    RefreshPagina(PageIndex);
            }
        }
        
        private void AvantiAssistito_Click(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            // Assisted composition is turned on, both choice buttons are hidden and the
            // instructions are shown.
            this.AttivataComposizioneAssistita = true;

            this.bnoass.Visibility = System.Windows.Visibility.Collapsed;
            this.bass.Visibility = System.Windows.Visibility.Collapsed;
            this.gistruzioni.Visibility = System.Windows.Visibility.Visible;
        }
        #endregion
	}
}
