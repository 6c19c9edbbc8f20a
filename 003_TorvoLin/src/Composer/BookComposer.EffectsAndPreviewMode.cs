/*
 * Code-behind handlers for the book composer window. They step the font size of selected text, lay
 * out the effects popup, and apply or remove effects on the selected elements. They also append a
 * blank page, open auto-composition, and switch between composer mode and preview mode. State is
 * shared through PManager (selection, zoom, Modified flag), Libro.Pagine with PageIndex, and the
 * effectclick flag. Entering composer mode takes 210 units of width from gScroll for FXAPPTool,
 * ResizeFxAppTool moves width between the two, and leaving gives it all back to gScroll, so their
 * widths always add up to the same total.
 */
using CommonData;
using FileTransfer;
using FxTool;
using TorteNex;
using GarbeRel;
using ImageUtility;
using MiniatureLibrary;
using Newtonsoft.Json;
using CalroBex.LibriElement;
using CalroBex.StoreElement;
using PyInfoData;
using PyXmlTranslator;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Runtime.Remoting.Messaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Xml.Xsl;

using Utility = CommonData.Utility;

namespace TorvoLin.Composer
{
    public partial class BookComposer : System.Windows.Window
    {

        #region Comportamento controlli

        /// <summary>
        /// The button's Tag picks the step: "+" adds 0.25 and any other tag subtracts 0.25. Only
        /// the first selected element is changed, and only when it is a text element. The step is
        /// applied in zoomed units: a stored size of 12 at ZoomFactor 2 reads as 24, becomes 24.25,
        /// and is stored as 24.25 / 2 = 12.125.
        /// </summary>
        private void RepeatButton_Click(object sender, RoutedEventArgs e)
        {
            double delta = 0.0;
            if (((FrameworkElement)sender).Tag.ToString() == "+")
                delta = 0.25;
            else
                delta = -0.25;

            if (PManager.SelectedElement == null)
                return;
            if (PManager.SelectedElement.Count == 0)
                return;
            ZentazoElement he = PManager.SelectedElement[0];
            if (he.TypeElement != ZentazoElementType.Testo)
                return;

            if (he != null)
            {
                object o = he.GetTextSelection().GetPropertyValue(TextElement.FontSizeProperty);

                // An unset value means there is no single font size to read, and the size is left
                // unchanged.
                if (o != DependencyProperty.UnsetValue)
                {
                    o = Convert.ToDouble(o) * PManager.ZoomFactor;
                    if (Convert.ToDouble(o) >= 0)
                        he.UpdateText(TextElement.FontSizeProperty, (Convert.ToDouble(o) + delta) / PManager.ZoomFactor);
                }
            }
        }

        /// <summary>
        /// A "TopTen" tag shows the top-effects list. Any other tag shows the regular list and is
        /// parsed as an ITipoEffetto member name to set the view model's family, so Enum.Parse
        /// throws if the tag is not such a name.
        /// </summary>
        private void FamilyEffect_Click(object sender, RoutedEventArgs e)
        {
            if (((Border)sender).Tag.ToString() == "TopTen")
            {
                LBTopEffect.Visibility = Visibility.Visible;
                LBEffect.Visibility = Visibility.Collapsed;
            }
            else
            {
                LBTopEffect.Visibility = Visibility.Collapsed;
                LBEffect.Visibility = Visibility.Visible;
                ((ViewModel.EffectVM)brdEffect.DataContext).EffectFamily = (GarbeRel.ITipoEffetto)Enum.Parse(typeof(GarbeRel.ITipoEffetto), ((Border)sender).Tag.ToString());
            }
        }

        #region effetti
        private void gridEffect_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // When the grid becomes visible, the popup is given the size of column 1 and the full
            // grid height, then anchored to brdSegnaposto2. It is closed before the changes and
            // reopened after them, so it opens again with the new size and placement.
            if (((Grid)sender).IsVisible)
            {
                popEffect.IsOpen = false;
                popEffect.Width = Utility.DimSafe(gridEffect.ColumnDefinitions[1].ActualWidth); ;
                popEffect.Height = Utility.DimSafe(gridEffect.ActualHeight); ;
                popEffect.Placement = System.Windows.Controls.Primitives.PlacementMode.RelativePoint;
                popEffect.PlacementTarget = brdSegnaposto2;
                popEffect.IsOpen = true;
            }


        }

        /// <summary>
        /// Same resize-and-reopen sequence as on visibility, so the popup follows the grid whenever
        /// the grid's size changes.
        /// </summary>
        private void gridEffect_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            popEffect.IsOpen = false;
            popEffect.Width = Utility.DimSafe(gridEffect.ColumnDefinitions[1].ActualWidth); ;
            popEffect.Height = Utility.DimSafe(gridEffect.ActualHeight); ;

            popEffect.Placement = System.Windows.Controls.Primitives.PlacementMode.RelativePoint;
            popEffect.PlacementTarget = brdSegnaposto2;
            popEffect.IsOpen = true;
        }

        private void btnOpenEff_Click(object sender, RoutedEventArgs e)
        {
            // A height of exactly 160 counts as the collapsed state. Clicking expands the popup
            // back to the grid height and clears the arrow's rotation; otherwise it collapses to
            // 160 and turns the arrow by 180 degrees.
            if (popEffect.Height == 160)
            {
                popEffect.Height = Utility.DimSafe(gridEffect.ActualHeight);

                btnOpenEff.RenderTransform = new RotateTransform(0);
            }
            else
            {
                popEffect.Height = 160;

                btnOpenEff.RenderTransform = new RotateTransform(180);
            }
        }

        private void LBEffetti_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only presses on an item bound to an EffectViewItem start anything.
            if (!(((FrameworkElement)e.OriginalSource).DataContext is EffectViewItem))
                return;

            // The flag is read only after the blocking drag below has returned. When it is still
            // true there, the press is handled as a plain click and applied directly.
            effectclick = true;

            Mouse.Capture(sender as UIElement);

            EffectViewItem evi = (EffectViewItem)((FrameworkElement)e.OriginalSource).DataContext;

            ((FrameworkElement)sender).GiveFeedback += new GiveFeedbackEventHandler(BookComposer_GiveFeedback);
            DragDropEffects finalDropEffect = DragDropEffects.Move;

            // The payload is a dictionary keyed "py:Effetti" that holds a one-item list with the
            // pressed effect.
            Dictionary<string, List<EffectViewItem>> dict = new Dictionary<string, List<EffectViewItem>> { { "py:Effetti", new List<EffectViewItem>() { evi } } };

            if (sender != null)
                DragDrop.DoDragDrop(sender as DependencyObject, dict, finalDropEffect);


            if (!effectclick)
                return;

            if (PManager.SelectedElement == null)
                return;

            if (PManager.SelectedElement.Count < 0)
                return;

            // Each selected element first loses its current effect and its active frame, and then
            // the pressed effect is applied to it.
            foreach (var item in PManager.SelectedElement)
            {
                item.Effect = null;
                item.CorniceAttiva = false;
                item.ApplicaEffetto(evi);

            }

        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // Only an uncheck made on the focused checkbox removes the effect. Unchecks made while
            // the box is not focused, such as the IsChecked = false set by other handlers here, do
            // not call EliminaEffetto a second time.
            if (!((FrameworkElement)sender).IsFocused)
                return;

            ((EffectViewItem)((FrameworkElement)sender).DataContext).IsChecked = false;
            // Effects are removed by name, using the Effect value's ToString, and the adjustment
            // panel is hidden because the effect it showed is gone.
            PManager.EliminaEffetto(((EffectViewItem)((FrameworkElement)sender).DataContext).Effect.ToString());
            brdRegolaEffect.Visibility = Visibility.Collapsed;

            ((ViewModel.EffectVM)brdEffect.DataContext).NotificaSelezionati();

        }

        private void LBEffectSel_KeyDown(object sender, KeyEventArgs e)
        {
            // Cancel or Delete on a list item bound to an EffectViewItem removes that effect in
            // the same way as unchecking its box.
            if (e.Key != Key.Cancel && e.Key != Key.Delete)
                return;

            if (!(e.OriginalSource is ListBoxItem))
                return;

            if (!(((ListBoxItem)e.OriginalSource).DataContext is EffectViewItem))
                return;

            string v = ((EffectViewItem)((ListBoxItem)e.OriginalSource).DataContext).Effect.ToString();

            ((EffectViewItem)((ListBoxItem)e.OriginalSource).DataContext).IsChecked = false;
            PManager.EliminaEffetto(v);
            brdRegolaEffect.Visibility = Visibility.Collapsed;

            ((ViewModel.EffectVM)brdEffect.DataContext).NotificaSelezionati();

        }

        private void LBEffectSel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {          
        }

        private void LBEffectSel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as ListBox).DataContext is ViewModel.EffectVM)
            {
                if (!(((FrameworkElement)e.OriginalSource).DataContext is EffectViewItem))
                    return;

                // The adjustment panel is shown or hidden according to the clicked item's
                // VisibleAdvanced. Its DataContext becomes the effect instance that PManager finds
                // under the same name.
                brdRegolaEffect.Visibility = (((FrameworkElement)e.OriginalSource).DataContext as EffectViewItem).VisibleAdvanced;
                brdRegolaEffect.DataContext = PManager.GetEffettoSelezionato((((FrameworkElement)e.OriginalSource).DataContext as EffectViewItem).Effect.ToString());


            }
        }


        #endregion

        #region smart composer

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {

            brdRegolaEffect.Visibility = Visibility.Collapsed;

        }

        /// <summary>
        /// Pulsante per aggiungere nuovo pagina ad un libro.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddPagina_Click(object sender, RoutedEventArgs e)
        {

            // The book is marked modified before the new page is appended at the end of
            // Libro.Pagine.
            PManager.Modified = true;
            PManager.LastIDFinalize = -100;
            Libro.Pagine.Add(new CalroBex.LibriElement.PageBase());

            // The new page copies its layout model from page 1, or from page 2 when page 1 is a
            // FaceOff, so the book needs at least 2 pages (3 in that case) or the indexing throws.
            int indexPagina1 = 1;

            if (Libro.Pagine[indexPagina1] is CalroBex.LibriElement.FaceOff)
                indexPagina1++;

            Libro.Pagine[Libro.Pagine.Count - 1].Modello = Libro.Pagine[indexPagina1].Modello;
            Libro.Pagine[Libro.Pagine.Count - 1].XAML = XamlCanvasVuoto;
            Libro.Pagine[Libro.Pagine.Count - 1].IgnoraLogoCoverInfoAggiuntive = App.IsBrivobex;
            Libro.Pagine[Libro.Pagine.Count - 1].PageStato = IStatoPage.PaginaDaElaborare;
            // A fresh GUID gives the new page a name that no other page has.
            Libro.Pagine[Libro.Pagine.Count - 1].NomePagina = System.Guid.NewGuid().ToString();

            // The empty thumbnail canvas takes the size of the composer canvas.
            Canvas canvasMiniaturaVuota = new Canvas();
            canvasMiniaturaVuota.Width = Utility.DimSafe(brdCanvas.ActualWidth);
            canvasMiniaturaVuota.Height = Utility.DimSafe(brdCanvas.ActualHeight);


            // The thumbnail type follows the page divider: none or transparent gives Pagina, inner
            // margin gives PaginaMargineInterno, and any other divider gives Step2Composer.
            if ((OrdineLibro.Info.DivisorePagine == IDivisorePagine.Nessuno) || (OrdineLibro.Info.DivisorePagine == IDivisorePagine.Trasparente))
                Miniature.AddMiniaturaVuota(canvasMiniaturaVuota, Utility.SizeSafe(canvasMiniaturaVuota.Width, canvasMiniaturaVuota.Height), Miniatura.ITipoMiniatura.Pagina);
            else
                if (OrdineLibro.Info.DivisorePagine == IDivisorePagine.MargineInterno)
                Miniature.AddMiniaturaVuota(canvasMiniaturaVuota, Utility.SizeSafe(canvasMiniaturaVuota.Width, canvasMiniaturaVuota.Height), Miniatura.ITipoMiniatura.PaginaMargineInterno);
            else
                Miniature.AddMiniaturaVuota(canvasMiniaturaVuota, Utility.SizeSafe(canvasMiniaturaVuota.Width, canvasMiniaturaVuota.Height), Miniatura.ITipoMiniatura.Step2Composer);


            GoToPage(PageDirection.Avanti);

        }

        #endregion

        #endregion

        #region eventi Finestra

        private void popup_Opned(object sender, EventArgs e)
        {
            // Remembers the popup that opened most recently.
            actualPop = (Popup)sender;
        }

        private void Window_Activated(object sender, EventArgs e)
        {

        }

        private void Window_Deactivated(object sender, EventArgs e)
        {

            NonTornareTabPrincipale = false;
        }

        /// <summary>
        /// Se l'utente modifica il valore della interlinea in quadro
        /// di testo, viene aggiornato con questo evento anche l'elemento.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void interlinea_ValueChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only the first selected element gets the new line spacing. Any exception,
                // including a null selection list, is caught and traced rather than stopping the
                // UI.
                if (PManager.SelectedElement.Count == 0)
                    return;

                ZentazoElement he = PManager.SelectedElement[0];


                if (he != null)
                {
                    he.Interlinea = interlinea.Value;
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError("014: Errore su interlinea_ValueChanged");
                Trace.Write(ex);
            }
        }

        private void EliminaEffetto_Click(object sender, RoutedEventArgs e)
        {
            string nomeEffetto = "";

            // Every selected effect is unchecked and removed. Each name is removed when the next
            // one is visited and the last one after the loops; top-effect entries, matched by
            // DisplayName, are visited after regular effects.
            foreach (var item in ((ViewModel.EffectVM)LBEffect.DataContext).EffettiSelezionati)
            {
                // The name held from the previous item is removed before it is replaced.
                if (nomeEffetto != "")
                    PManager.EliminaEffetto(nomeEffetto);
                nomeEffetto = item.Effect.ToString();
                item.IsChecked = false;

            }

            foreach (var item in ((ViewModel.EffectVM)LBEffect.DataContext).TopEffectSelezionati)
            {
                if (nomeEffetto != "")
                    PManager.EliminaEffetto(nomeEffetto);
                // Top effects are stored by DisplayName, not by the Effect value.
                nomeEffetto = item.DisplayName;
                item.IsChecked = false;
            }

            brdRegolaEffect.Visibility = Visibility.Collapsed;

            // Removes the last collected name, which no loop iteration removed.
            PManager.EliminaEffetto(nomeEffetto);

            ((ViewModel.EffectVM)brdEffect.DataContext).NotificaSelezionati();

            // The original-image panel and the adjustments panel are hidden along with the effect
            // adjustment panel.
            stackOriginal.Visibility = Visibility.Collapsed;
            BRegolazioni.Visibility = Visibility.Collapsed;

        }
        #endregion

        #region barra comporre
        private void openautocomposizione()
        {

            // When the book has a theme, the code resets the progress bar and shows only the
            // confirmation prompt; none of the page checks below run.
            if (TemaLibro != null)
            {
                pbFotoauto.Value = 0;
                brdChiediAutoIns.Visibility = Visibility.Visible;

                return;
            }

            // For an out-of-range page index nothing happens. Covers and FaceOff pages get a
            // message, because auto-composition is limited to inner pages.
            if (PageIndex >= Libro.Pagine.Count)
                return;

            if (Libro.Pagine[PageIndex] is CalroBex.LibriElement.Copertina)
            {
                System.Windows.MessageBox.Show("La funzione di autocomposizione è disponibile solo per le pagine interne");
                return;
            }

            if (Libro.Pagine[PageIndex] is CalroBex.LibriElement.FaceOff)
            {
                System.Windows.MessageBox.Show("La funzione di autocomposizione è disponibile solo per le pagine interne");
                return;
            }



            // Any open auto-insert panel is closed first, then the panel's content fades in from
            // opacity 0 to 1 over 500 ms.
            closeautoins();
            brdAutoIns.Visibility = Visibility.Visible;



            DoubleAnimation da = new DoubleAnimation();
            da.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 500));
            da.From = 0;
            da.To = 1;

            ((Border)brdAutoIns.Child).BeginAnimation(Border.OpacityProperty, da);

        }

        private void OpenAutoComposizioneFotoLock()
        {

            // Shows the locked-photo help and fades its grid in over 500 ms, using the same
            // animation as auto-composition.
            brdFotoLockHelp.Visibility = Visibility.Visible;

            DoubleAnimation da = new DoubleAnimation();
            da.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 500));
            da.From = 0;
            da.To = 1;

            ((System.Windows.Controls.Grid)brdFotoLockHelp.Child).BeginAnimation(Border.OpacityProperty, da);
        }

        private void BAuto_Click(object sender, RoutedEventArgs e)
        {

            openautocomposizione();
        }
        #endregion

        #region  Preview

        private void BCompoaser_Checked(object sender, RoutedEventArgs e)
        {
            // Entering composer mode hides all three mode buttons.
            BPreview.Visibility = Visibility.Collapsed;
            BCompoaser.Visibility = Visibility.Collapsed;
            BMiniature.Visibility = Visibility.Collapsed;


            if (TemaLibro == null)
            {
                // Without a theme, layout is forced first so that ActualWidth is current. The tool
                // panel is then set to 210 and gScroll loses that much: an ActualWidth of 1200
                // becomes 990. Each child is then stretched to the new width.
                gScroll.InvalidateMeasure();
                gScroll.InvalidateArrange();
                gScroll.UpdateLayout();

                FXAPPTool.Width = 210;

                gScroll.Width = Utility.DimSafe(gScroll.ActualWidth - FXAPPTool.Width);

                gScroll.InvalidateArrange();
                gScroll.UpdateLayout();

                foreach (FrameworkElement item in gScroll.Children)
                {
                    item.Width = Utility.DimSafe(gScroll.Width);
                    item.InvalidateArrange();
                    item.UpdateLayout();

                }
            }
            else
            {
                // With a theme, the PDF, background, layout and clip-art tabs are hidden.
                tabPDF.Visibility = Visibility.Collapsed;
                tabSfondi.Visibility = Visibility.Collapsed;
                tabLY.Visibility = Visibility.Collapsed;
                tabClipArt.Visibility = Visibility.Collapsed;
            }


            if (Libro.Property.QuadroCopertina != null)
            {
                // When the book has a cover frame, FaceOff pages also lose the phrases tab. Every
                // other page type hides the cover mask instead.
                if (Libro.Pagine[PageIndex].Tipo == BaseType.Faceoff)
                {
                    tabPDF.Visibility = Visibility.Collapsed;
                    tabSfondi.Visibility = Visibility.Collapsed;
                    tabLY.Visibility = Visibility.Collapsed;
                    tabClipArt.Visibility = Visibility.Collapsed;
                    tabClipFrasi.Visibility = Visibility.Collapsed;
                }
                else
                {
                    maskCopertina.Visibility = Visibility.Collapsed;
                }
            }

            // Books with mandatory design graphics lose six tabs, including tabMioDesign.
            if (this.obbligotemagraficadesign)
            {
                tabPDF.Visibility = Visibility.Collapsed;
                tabSfondi.Visibility = Visibility.Collapsed;
                tabLY.Visibility = Visibility.Collapsed;
                tabClipArt.Visibility = Visibility.Collapsed;
                tabClipFrasi.Visibility = Visibility.Collapsed;
                tabMioDesign.Visibility = Visibility.Collapsed;

            }

            ShowSelectMateria(PageIndex);
            AggiornaStatoIndicatori(false);

            // Tab choice happens in steps, and each later assignment overrides the earlier one:
            // first the theme tab if visible, then the locked-graphics rule, then the layout tab
            // for YesLite/YesFull, and last a fallback to tabGenerale.
            if (tabTema.Visibility == Visibility.Visible)
                menu.SelectedItem = tabTema;


            menu.Visibility = Visibility.Visible;
            controlpanel.Visibility = Visibility.Visible;

            // The locked-graphics rule applies only with a locked element, more than one locked
            // image and that tab not already selected. A FaceOff page that has a frame with layout
            // goes to tabGenerale; every other page goes to tabGraficheLock.
            if (Libro.Property.ElementoBloccato != null && App.graficheLockModel.GraficheLockImage.Count > 1 && menu.SelectedItem != tabGraficheLock)
            {
                menu.InvalidateArrange();
                menu.UpdateLayout();

                if (Libro.Pagine[PageIndex].Tipo == BaseType.Faceoff && !FrameWithLayout)
                    menu.SelectedItem = tabGraficheLock;
                else if (Libro.Pagine[PageIndex].Tipo == BaseType.Faceoff && FrameWithLayout)
                {
                    if (menu.SelectedItem != tabGenerale)
                        menu.SelectedItem = tabGenerale;
                }
                else
                    menu.SelectedItem = tabGraficheLock;


            }

            if (PManager.InfoTipoComposizione.TipoComposizione == TipiComposizione.YesLite || PManager.InfoTipoComposizione.TipoComposizione == TipiComposizione.YesFull)
            {
                menu.SelectedItem = tabLY;
                loadLays();
            }

            // In a locked book, a chosen tab that ended up collapsed is replaced by tabGenerale.
            if (menu.SelectedItem != null)
            {
                if (((FrameworkElement)menu.SelectedItem).Visibility == Visibility.Collapsed && Libro.IsLibroBloccoto)
                {
                    menu.SelectedItem = tabGenerale;
                }
            }

            // On the first page, the cover mask is refreshed when it is not already visible.
            if ((PageIndex == 0) && (!maskCopertina.IsVisible))
                AggiornaMaskCopertina(PageIndex);
        }



        /// <summary>
        /// Moves width between gScroll and the tool panel so that their sum stays the same. With
        /// gScroll at 990, a tool panel of 210 and width 300, gScroll becomes 990 + 210 - 300 = 900
        /// and the panel 300, still 1200 in total.
        /// </summary>
        private void ResizeFxAppTool(double width)
        {
            gScroll.Width = Utility.DimSafe(gScroll.ActualWidth + FXAPPTool.Width - width);

            FXAPPTool.Width = width;

            gScroll.InvalidateArrange();
            gScroll.UpdateLayout();

            foreach (FrameworkElement item in gScroll.Children)
            {
                item.Width = Utility.DimSafe(gScroll.Width);

                item.InvalidateArrange();
                item.UpdateLayout();

            }

        }

        private void BCompoaser_Unchecked(object sender, RoutedEventArgs e)
        {
            // Events raised before the window has loaded are ignored.
            if (!IsLoaded)
                return;

            // The general tab is chosen, except for photo-frame books in the gadget composer,
            // which get tabFotoquadro.
            if (!FotoQuadro)
            {
                menu.SelectedItem = tabGenerale;
            }
            else
            {
                if (!IsGadgetComposer)
                    menu.SelectedItem = tabGenerale;
                else
                    menu.SelectedItem = tabFotoquadro;
            }


            // The tool panel's whole width goes back to gScroll, and the panel is then set to 0
            // wide.
            gScroll.Width = Utility.DimSafe(gScroll.ActualWidth + FXAPPTool.Width);
            FXAPPTool.Width = 0;

            gScroll.InvalidateArrange();
            gScroll.UpdateLayout();

            foreach (FrameworkElement item in gScroll.Children)
            {
                item.Width = Utility.DimSafe(gScroll.Width);

                item.InvalidateArrange();
                item.UpdateLayout();

            }

            // The wizard bar is shown only if at least one of its items is visible or the smart
            // composer stack is visible.
            g_wiz.Visibility = Visibility.Collapsed;
            foreach (FrameworkElement wiza in g_wiz.Items)
            {
                if (wiza.Visibility == Visibility.Visible)
                {
                    g_wiz.Visibility = Visibility.Visible;
                    break;
                }
            }

            if (g_wiz.Visibility == Visibility.Collapsed && stcSmartComposer.Visibility == Visibility.Visible)
            {
                g_wiz.Visibility = Visibility.Visible;
            }

            // The access bar is shown only if at least one of its items is visible.
            rbaccess.Visibility = Visibility.Collapsed;
            foreach (FrameworkElement b in rbaccess.Items)
            {
                if (b.Visibility == Visibility.Visible)
                {
                    rbaccess.Visibility = Visibility.Visible;
                    break;
                }
            }



            // Only a modified page is redrawn, and in a locked book the thumbnails are set to
            // read-only.
            if (PManager.Modified)
                RefreshPagina(PageIndex);

            if (Libro.IsLibroBloccoto)
                Miniature.SetSoloLettura();


            // For a textile view model, the four print slots are cleared. The front is then drawn
            // from page 0 into the small or large slot, matching SelectedFronte
            // case-insensitively. The back is drawn from page 1 only when the book has more than
            // one page.
            if (bAnteprimaTShirt.DataContext != null && bAnteprimaTShirt.DataContext is ViewModel.TessileViewModelSimple)
            {
                bfronteLogo.Background = null;
                bfronteGrande.Background = null;
                bretroLogo.Background = null;
                bretroGrande.Background = null;

                bAnteprimaTShirt.Visibility = Visibility.Visible;
                if (((ViewModel.TessileViewModelSimple)bAnteprimaTShirt.DataContext).SelectedFronte.ToLower() == "piccola")
                    bfronteLogo.Background = new ImageBrush() { ImageSource = DisegnaImmagine(0) };
                else if (((ViewModel.TessileViewModelSimple)bAnteprimaTShirt.DataContext).SelectedFronte.ToLower() == "grande")
                    bfronteGrande.Background = new ImageBrush() { ImageSource = DisegnaImmagine(0) };

                if (Libro.Pagine.Count > 1)
                {
                    if (((ViewModel.TessileViewModelSimple)bAnteprimaTShirt.DataContext).SelectedRetro.ToLower() == "piccola")
                        bretroLogo.Background = new ImageBrush() { ImageSource = DisegnaImmagine(1) };
                    else if (((ViewModel.TessileViewModelSimple)bAnteprimaTShirt.DataContext).SelectedRetro.ToLower() == "grande")
                        bretroGrande.Background = new ImageBrush() { ImageSource = DisegnaImmagine(1) };
                }
            }

            // Preview mode hides the menu, the control panel and the preview and composer buttons,
            // and shows only the thumbnails button.
            menu.Visibility = Visibility.Collapsed;
            controlpanel.Visibility = Visibility.Collapsed;
            BPreview.Visibility = Visibility.Collapsed;
            BCompoaser.Visibility = Visibility.Collapsed;
            BMiniature.Visibility = Visibility.Visible;



        }
        #endregion

        #region Eventi Miniature ed organizzazione pagina
        /// <summary>
        /// Any page change reported by the thumbnails is forwarded to ApriModificaPagina with -1.
        /// </summary>
        private void Miniature_ModifiedPage(object sender, RoutedEventMiniaturaArgs e)
        {
            ApriModificaPagina(-1);



        }
        #endregion

    }
}
