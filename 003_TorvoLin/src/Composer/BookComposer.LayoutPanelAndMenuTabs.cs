/*
 * Drives the composer's side menu by turning clicks and drags in its lists into actions on the
 * current page, Libro.Pagine[PageIndex]. Photo tiles and layout tiles either act at once or start
 * a drag whose data is a dictionary mapping a "py:" key to a list holding one path; the drop side
 * reads that key. Opening the layouts tab runs loadLays, which works out a photo count, chooses
 * between the web layout list and the local one, asks lyModel to load candidates that match the
 * page's aspect ratio, and marks the page's current layout. The lockMenuTab flag, set from outside
 * this code, makes the next tab change snap back once. getlayoutFromPath reads one layout XML file
 * into an LY, counting its image and text boxes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Xml;
using CommonData;
using TorvoLin.MyUserControl;
using TorvoLin.ViewModel;
using CalroBex.LayoutElement;

namespace TorvoLin.Composer
{
    /// <summary>
    /// Interaction logic for BookComposer.xaml
    /// </summary>
    public partial class BookComposer : Window
    {
        /// <summary>
        /// Runs on the preview (tunnelling) event, so it sees the press before the list changes its
        /// selection. Only a press on an element whose DataContext is a PhotoBrowser gets past the
        /// checks below; anything else returns without side effects.
        /// </summary>
        private void LBFotos_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            
            // Check whether this attempt to drag a list item is permitted. 
            if (e.OriginalSource == null)
                return;
            if (((FrameworkElement)e.OriginalSource).DataContext == null)
                return;
            if (!(((FrameworkElement)e.OriginalSource).DataContext is FolderBrowser.PhotoBrowser))
                return;            
            // Asset cannot be null after the type test above, so the null check that follows never
            // returns.
            FolderBrowser.PhotoBrowser Asset = (FolderBrowser.PhotoBrowser)((FrameworkElement)e.OriginalSource).DataContext;

            if (Asset == null)
                return;
            // Takes a 96-DPI snapshot of the pressed element, at its on-screen size, and stores it
            // in the bmpGrafica field. This happens before the double-click check, so it runs on
            // every accepted press.
            bmpGrafica = new RenderTargetBitmap((int)((FrameworkElement)e.OriginalSource).ActualWidth,
                                                (int)((FrameworkElement)e.OriginalSource).ActualHeight,
                                                96d, 96d, /*DPI and DPI*/
                                                PixelFormats.Pbgra32 /*32 bites Pixel Format*/);

            bmpGrafica.Render((FrameworkElement)e.OriginalSource);
            // The payload carries only the photo's full path, under the "py:GraficheHaltoImage"
            // key, in the same dictionary-of-lists shape that the layout drag uses.
            Dictionary<string, List<object>> dict = new Dictionary<string, List<object>>();
            dict.Add("py:GraficheHaltoImage", new List<object>() { Asset.FullPath });

            // On a double-click the photo becomes the page background, stretched, through the same
            // dictionary that a drop would deliver, and no drag starts.
            if (e.ClickCount == 2)
            {
                RSfondo.Layout = GraficheLayout.Stretched;
                ApplicaSfondo(dict);
                return;
            }

            DragDropEffects dde = DragDropEffects.Move;
            if (sender == null)
                return;
            // DoDragDrop blocks until the drop finishes or is cancelled. The sender is the list,
            // so the drag starts from it rather than from the pressed item.
            DragDrop.DoDragDrop((UIElement)sender, dict, dde);
            
        }

        /// <summary>
        /// Toggles the backgrounds popup between a fixed height of 160 and the full height of
        /// gridSfondi. The button is turned 180 degrees when the popup is collapsed to 160 and 0
        /// degrees when it is expanded. Because the test is an exact comparison with 160, any other
        /// height is treated as expanded.
        /// </summary>
        private void btnOpenSH_Click(object sender, RoutedEventArgs e)
        {
            if (popHalto.Height == 160)
            {
                popHalto.Height = Utility.DimSafe(gridSfondi.ActualHeight);
                btnOpenSH.RenderTransform = new System.Windows.Media.RotateTransform(0);
            }
            else
            {
                popHalto.Height = 160;
                btnOpenSH.RenderTransform = new System.Windows.Media.RotateTransform(180);
            }

        }

        private void TabItem_MouseUp(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Reloads the layouts using the computed photo count (0 means "count it") and then
        /// refreshes the layout view with ShowLayout(false).
        /// </summary>
        private void loadLays()
        {
            loadLays(0);
            ShowLayout(false);
        }

        /// <summary>
        /// With numf &gt; 0 the layout list is built for exactly numf photos and the first layout
        /// is selected. With numf &lt;= 0 the count comes from the photos in use plus the
        /// assisted-composition images, and the layout already stored on the page is highlighted.
        /// </summary>
        private void loadLays(int numf)
        {
            // The gadget composer has no layout list, so the method returns before it touches any
            // state.
            if (this.IsGadgetComposer)
                return;
            ((FotosVM)tabFoto.DataContext).Notifica("AttivaDeseleziona");
            lyMsg.Visibility = Visibility.Collapsed;

            int NFotoR = 0;
            if (numf > 0)
                NFotoR = numf;
            else
                NFotoR = PManager.CountFoto(true).Count + ImagesCheckHelp.Count;

            // With no photos the count becomes 1, so layouts for a single photo are offered
            // instead of an empty list.
            if (NFotoR == 0)
                NFotoR = 1;

            // The wait cursor is cleared in the finally block, so it is also cleared on the early
            // return when PageIndex is out of range and when an exception is thrown.
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

            string traceData = DateTime.Now.ToLongTimeString() + Environment.NewLine;

            try
            {
                if (NFotoR <= 0)
                {
                    showTabs(Visibility.Visible);
                    if (this.lywrapc.IsVisible)
                    {
                        lyModel.Layouts.Clear();
                    }
                }
                else
                {
                    showTabs(Visibility.Visible);

                    // The web layout tag for pages is used only when the current page is not a
                    // cover, and the cover tag only when it is one. When neither tag applies,
                    // LaysWeb keeps whatever it already held.
                    if (!string.IsNullOrEmpty(this.Libro.TagLayoutPage))
                        if(!(this.Libro.Pagine[PageIndex] is CalroBex.LibriElement.Copertina))
                            App.storeViewModel.LoadLaysWeb(this.Libro.TagLayoutPage, NFotoR);
                        
                    if (!string.IsNullOrEmpty(this.Libro.TagLayoutCover))
                        if(this.Libro.Pagine[PageIndex] is CalroBex.LibriElement.Copertina)
                            App.storeViewModel.LoadLaysWeb(this.Libro.TagLayoutCover, NFotoR);                    

                    // A non-empty web list hides the local layout panel (lywrap) and shows the web
                    // one (lywrapWeb); otherwise the local panel is shown. Only one of the two is
                    // visible after this block.
                    if (App.storeViewModel.LaysWeb.Count > 0)
                    {
                        if(!this.lywrapWeb.IsVisible)
                            this.lywrapWeb.Visibility = Visibility.Visible;
                        this.lywrap.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        if(!this.lywrap.IsVisible)
                            this.lywrap.Visibility = Visibility.Visible;
                        this.lywrapWeb.Visibility = Visibility.Collapsed;
                    }
                    

                    string chvn = "";

                    // Stops when PageIndex lies outside the page list, before any
                    // Pagine[PageIndex] lookup further down; the finally block still restores the
                    // cursor.
                    if (PageIndex < 0 || PageIndex > Libro.Pagine.Count - 1)
                        return;

                    double ratioPage =  0;
                    // The page's aspect ratio, width over height of SuperficieCM, rounded to one
                    // decimal so that layouts can be matched by ratio. For example, a 30 x 20 cm
                    // surface gives 1.5, and 21 x 29.7 cm gives 0.707, which rounds to 0.7.
                    ratioPage = Math.Round(this.Libro.Pagine[PageIndex].Modello.SuperficieCM.Width / this.Libro.Pagine[PageIndex].Modello.SuperficieCM.Height, 1);
                   

                    // Setting the current count to 0 for covers means the test below differs for
                    // any NFotoR of 1 or more, so cover layouts are reloaded on every call.
                    if (this.Libro.Pagine[PageIndex] is CalroBex.LibriElement.Copertina)
                        lyModel.NumeroImmaginiCorrenti = 0;

                    

                    // For ordinary pages the candidates are reloaded only when the photo count has
                    // changed. With 3 photos and NumeroImmaginiCorrenti already 3, the list is
                    // kept and only the selection below is refreshed.
                    if (NFotoR != lyModel.NumeroImmaginiCorrenti)
                    {
                        if (this.Libro.Pagine[PageIndex] is CalroBex.LibriElement.Copertina)
                        {
                            // ratioCover is the surface width divided by the sheet width, rounded
                            // to one decimal, and ratioCoverB is the raw spine width, DorsoWidth.
                            // Both are passed to LoadLayout along with the page ratio.
                            double ratioCover = Math.Round(this.Libro.Pagine[PageIndex].Modello.SuperficieCM.Width / this.Libro.Pagine[PageIndex].Modello.FoglioCM.Width, 1);
                            double ratioCoverB = this.Libro.Pagine[PageIndex].Modello.DorsoWidth;

                            // In free composition (Libera) the smart generator runs first, so
                            // LoadLayout sees the generated layouts together with the stored ones.
                            if (PManager.InfoTipoComposizione.TipoComposizione == GarbeRel.TipiComposizione.Libera)
                                lyModel.lyManager.SmartLayoutGenerator(Libro.Formato, Libro.Pagine[PageIndex], chvn, NFotoR, DPIBase, 0, 0);
                            this.lyModel.LoadLayout(ratioPage, ratioCover, ratioCoverB, CalroBex.LayoutElement.ITypeLy.Copertina, chvn, NFotoR, this.Libro.IsCalendario, PManager.InfoTipoComposizione.TipoComposizione == GarbeRel.TipiComposizione.Libera);
                        }
                        else
                        {
                            // isCAL chooses the calendar variant: "NO" for a calendar book with
                            // neither wizard flag set, "H" or "V" from the TipoCalendario
                            // selection, and "HVN" while the calendar wizard border is visible.
                            // The later checks override the earlier ones, and calendarioHVN with
                            // the wizard hidden resets it to "".
                            string isCAL = "";
                            if (this.Libro.IsCalendario && (this.wizardcalendario == false) && this.wizardcalendarioscl == false)
                                isCAL = "NO";
                            if (calendarioHVOriginale && calendarioHVOriginale)
                            {
                                if (TipoCalendario.SelectedIndex == 0)
                                    isCAL = "H";
                                else
                                    isCAL = "V";
                            }
                            if (calendarioHVN)
                            {
                                if (this.brdCalendariWizard.IsVisible)
                                    isCAL = "HVN";
                                else
                                    isCAL = "";
                            }

                            // A non-empty isCAL uses the calendar overload of LoadLayout. That
                            // branch does not call SmartLayoutGenerator, even in free composition.
                            if (isCAL != "")
                                this.lyModel.LoadLayout(ratioPage, 0, 0, CalroBex.LayoutElement.ITypeLy.Pagina, chvn, NFotoR, false, isCAL, this.Libro.IsCalendario, PManager.InfoTipoComposizione.TipoComposizione == GarbeRel.TipiComposizione.Libera);
                            else
                            {
                                if (PManager.InfoTipoComposizione.TipoComposizione == GarbeRel.TipiComposizione.Libera)
                                    lyModel.lyManager.SmartLayoutGenerator(Libro.Formato, Libro.Pagine[PageIndex], chvn, NFotoR, DPIBase, 0, 0);
                                this.lyModel.LoadLayout(ratioPage, 0, 0, CalroBex.LayoutElement.ITypeLy.Pagina, chvn, NFotoR, this.Libro.IsCalendario, PManager.InfoTipoComposizione.TipoComposizione == GarbeRel.TipiComposizione.Libera);
                            }

                            
                        }
                         
                    }


                    traceData = traceData + DateTime.Now.ToLongTimeString() + Environment.NewLine;
                    // Finds the candidate whose PathSource equals the layout path stored on the
                    // page. The result is null when the page has no layout or its layout is not in
                    // the list.
                    var itemNS = lyModel.Layouts.Where(x => x.PathSource == this.Libro.Pagine[PageIndex].Layout).FirstOrDefault();
                    
                    traceData = traceData + DateTime.Now.ToLongTimeString() + Environment.NewLine;
                    // Clears every highlight first, so at most one layout ends up marked as
                    // selected.
                    foreach (var ly in lyModel.Layouts)
                        ly.Selected = false;
                    traceData = traceData + DateTime.Now.ToLongTimeString() + Environment.NewLine;
                    // An explicit photo count means a new list was asked for, so its first entry
                    // is selected and also written to lyModel.SelectedLayout. Otherwise only the
                    // highlight of the page's own layout is restored, and SelectedLayout is left
                    // unchanged.
                    if (numf > 0)
                    {
                        if (lyModel.Layouts.Count > 0)
                        {
                            lyModel.Layouts[0].Selected = true;
                            lyModel.SelectedLayout = lyModel.Layouts[0].PathSource;
                        }
                    }
                    else
                    {
                        if (itemNS != null)
                            itemNS.Selected = true;
                    }
                    
                    
                }
                  
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private void animate_Completed(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Reacts when the side menu switches tabs. It first hides the layout panels, then either
        /// undoes the change once (lockMenuTab) or prepares the newly shown tab.
        /// </summary>
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles up from the lists and combo boxes inside the tabs; only the
            // menu's own tab change goes on.
            if (e.OriginalSource != sender)
                return;
            if (this.IsLoaded)
            {
                // Hidden only once the window has loaded. On the layouts tab, ShowLayout and
                // loadLays can make a panel visible again.
                brdLays.Visibility = Visibility.Collapsed;
                lywrap.Visibility = Visibility.Collapsed;
            }
            // The flag is cleared before the previous tab is reselected, so it blocks exactly one
            // change. The SelectionChanged raised by that reselection goes through the normal path
            // below.
            if (lockMenuTab)
            {
                lockMenuTab = false;
                if (e.RemovedItems.Count > 0)
                    menu.SelectedItem = e.RemovedItems[0];
                return;
            }
            


            if (e.AddedItems.Count == 0)
                return;
            if (!(e.AddedItems[0] is TabItem))
                return;
            TabItem SelTab = (TabItem)e.AddedItems[0];
            // tiposfondo chooses which background command runs when the backgrounds tab opens: 0
            // for colour, 1 for graphics, 2 for photo. Any other value runs none of them.
            if (SelTab == tabSfondi)
            {
                if (tiposfondo == 0)
                    SfColorCommandExecuted(m_sf_color, null);
                if (tiposfondo == 1)
                    SfGraficheCommandExecuted(m_sf_grafiche, null);
                if (tiposfondo == 2)
                    SfFotoCommandExecuted(m_sf_foto, null);

            }
            // In free composition loadLays is skipped, and only ShowLayout(false) refreshes the
            // panel.
            if (SelTab == tabLY && menu.IsVisible)
            {
                if(this.PManager.InfoTipoComposizione.TipoComposizione != GarbeRel.TipiComposizione.Libera)
                    loadLays();
                ShowLayout(false);
            }

            if (SelTab == tabClipArt)
            {
                // Clears the shared clip-art image collection before the popup opens, so images
                // from the last category do not show while the new ones load.
                if (App.clipartModel.ClipArtImage != null)
                    App.clipartModel.ClipArtImage.Clear();

                // The popup is sized from the menu, 18 narrower and 40 shorter, and placed
                // relative to the placeholder border.
                popClip.Width = Utility.DimSafe(menu.ActualWidth - 18);
                popClip.Height = Utility.DimSafe(menu.ActualHeight - 40);
                // No placement, nothing happens
                popClip.Placement = System.Windows.Controls.Primitives.PlacementMode.RelativePoint;
                popClip.PlacementTarget = brdSegnapostoClip;

                popClip.IsOpen = true;
                btnOpenClip.RenderTransform = new System.Windows.Media.RotateTransform(0);

                try
                {
                    // The template lookup is wrapped so that a missing resource does not stop the
                    // popup from opening. The same lookup is repeated below without a guard.
                    LBClip.ItemTemplate = (DataTemplate)this.FindResource("ClipArtWithImageTemplate");
                }
                catch(Exception)
                {
                    
                }
                
                // ContainerFromItem gives null when nothing is selected or the container has not
                // been generated yet. A selected item is deselected but kept as the category to
                // load; otherwise the first top-level item's container is used, which assumes the
                // tree has at least one item.
                TreeViewItem selectedItem = treevClip.ItemContainerGenerator.ContainerFromItem(treevClip.SelectedItem) as TreeViewItem;
                if (selectedItem != null)
                    selectedItem.IsSelected = false;
                else
                    selectedItem = treevClip.ItemContainerGenerator.ContainerFromItem(treevClip.Items[0]) as TreeViewItem;
                if (selectedItem != null)
                {
                    try
                    {
                        // Loads the images of the chosen category into App.clipartModel. Any
                        // failure, including a DataContext that is not a ClipArtCategory, is
                        // swallowed, and the list simply stays empty.
                        App.clipartModel.SetDataImage(((ClipArtCategory)selectedItem.DataContext).CategoryPath, false);
                    }
                    catch
                    { }
                }

                // Setting DataContext to null and then back, and doing the same with ItemTemplate,
                // forces WPF to rebind and rebuild the items. Assigning the same object again
                // would raise no change.
                LBClip.DataContext = null;
                LBClip.DataContext = App.clipartModel;
                LBClip.ItemTemplate = null;
                LBClip.ItemTemplate = (DataTemplate)this.FindResource("ClipArtWithImageTemplate");

                
            }
            if (SelTab == tabClipFrasi)
            {

                if (App.clipartModel.ClipArtImage != null)
                    App.clipartModel.ClipArtImage.Clear();

                // Deselects any selected phrase category before the popup opens.
                TreeViewItem selectedItem = treevClipFrasi.ItemContainerGenerator.ContainerFromItem(treevClipFrasi.SelectedItem) as TreeViewItem;
                if (selectedItem != null)
                    selectedItem.IsSelected = false;

                popClipFrasi.Width = Utility.DimSafe(menu.ActualWidth - 18);
                popClipFrasi.Height = Utility.DimSafe(menu.ActualHeight - 40);
                // No placement, nothing happens
                popClipFrasi.Placement = System.Windows.Controls.Primitives.PlacementMode.RelativePoint;
                popClipFrasi.PlacementTarget = brdSegnapostoClipFrasi;

                popClipFrasi.IsOpen = true;
                btnOpenClipFrasi.RenderTransform = new System.Windows.Media.RotateTransform(0);

                // When the step above cleared the selection, this lookup finds no container and
                // falls back to the first top-level category, so the phrases tab opens on that
                // category.
                selectedItem = treevClipFrasi.ItemContainerGenerator.ContainerFromItem(treevClipFrasi.SelectedItem) as TreeViewItem;
                if (selectedItem != null)
                    selectedItem.IsSelected = false;
                else
                    selectedItem = treevClipFrasi.ItemContainerGenerator.ContainerFromItem(treevClipFrasi.Items[0]) as TreeViewItem;
                if (selectedItem != null)
                {
                    try
                    {
                        App.clipartModel.SetDataImage(((ClipArtCategory)selectedItem.DataContext).CategoryPath, false);
                    }
                    catch
                    { }
                }

            
                // Same rebinding as for the clip-art list, here with a guard in case the template
                // resource is missing.
                try
                {
                    LBClipFrasi.DataContext = null;
                    LBClipFrasi.DataContext = App.clipartModel;
                    LBClipFrasi.ItemTemplate = null;
                    LBClipFrasi.ItemTemplate = (DataTemplate)this.FindResource("ClipArtWithImageTemplate");
                }
                catch (Exception)
                {

                }
                


            }

            if (SelTab == tabProf)
            {
                // Binds the colour-adjustment panel to the first selected element's adjustment
                // settings. With no selection the panel keeps its previous DataContext.
                if (PManager.SelectedElement.Count > 0)
                {
                    this.GRegola.DataContext = PManager.SelectedElement[0].GetRegolazioneColore();
                }
            }
        }

        /// <summary>
        /// Reads a layout XML file in one forward pass. An element named proprieta or struttura
        /// switches the reader into that section, and the following elements are then read as
        /// properties or as structure. FileShare.ReadWrite lets the file be opened while another
        /// process has it open for writing. A malformed number parses as 0, while an unknown enum
        /// name makes Enum.Parse throw; the using block still disposes the stream.
        /// </summary>
        private LY getlayoutFromPath(string item)
        {
            LY newL = null;
            using (FileStream stream =
                                new FileStream(item, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) //file opened successfully
            {
                // Each LY starts as a page layout (ITypeLy.Pagina); only a tipoly element can
                // change that.
                newL = new LY();
                newL.FileName = item;
                newL.Tipo = ITypeLy.Pagina;
                
                

                System.Xml.XmlTextReader XMLLy = new XmlTextReader(stream);
                // With no resolver, external references in the file are not fetched.
                XMLLy.XmlResolver = null;
                bool isProp = false;
                bool isStr = false;

                while (!XMLLy.EOF)
                {
                    XMLLy.Read();
                    // Text, whitespace and end-tag nodes other than named elements have an empty
                    // Name and are skipped. The xml declaration and the usrlayout root are skipped
                    // by name.
                    if (XMLLy.Name == "")
                        continue;
                    if (XMLLy.Name.ToLower() == "xml" || XMLLy.Name.ToLower() == "usrlayout")
                        continue;
                    #region Inizio del file e riepilogo lavoro
                    if (XMLLy.Name.ToLower() == "proprieta")
                    {
                        isProp = true;
                        isStr = false;
                    }
                    else if (XMLLy.Name.ToLower() == "struttura")
                    {
                        isProp = false;
                        isStr = true;
                    }
                    else if (isProp)
                    {

                        if (XMLLy.Name.ToLower() == "rapportoly")
                        {
                            double val = 0;
                            // A comma is replaced with the current culture's decimal separator
                            // before TryParse. In a culture that uses "." the text "1,5" becomes
                            // "1.5" and parses as 1.5. If parsing fails, val stays 0.
                            double.TryParse(XMLLy.ReadElementContentAsString().Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), out val);
                            newL.Rapporto = val;
                        }
                        else if (XMLLy.Name.ToLower() == "tipoly")
                        {
                            string TipoL = XMLLy.ReadElementContentAsString();
                            // In the properties section any value other than "Copertina" leaves
                            // the type as it was. In the structure section, tipoly is parsed as
                            // the name of an ITypeLy value instead.
                            if (TipoL == "Copertina")
                                newL.Tipo = ITypeLy.Copertina;
                        }
                        else if(XMLLy.Name.ToLower() == "preferito")
                        {
                            // The mere presence of a preferito element marks the layout as a
                            // favourite; its content is not read.
                            newL.Preferito = true;
                        }
                        else if(XMLLy.Name.ToLower() == "dorsocop")
                        {
                            double val = 0;
                            double.TryParse(XMLLy.ReadElementContentAsString().Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), out val);
                            newL.DorsoCop = val;
                        }
                        else if(XMLLy.Name.ToLower() == "risvolto")
                        {
                            double val = 0;
                            double.TryParse(XMLLy.ReadElementContentAsString().Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), out val);
                            newL.Risvolto = val;
                        }

                    }
                    else if (isStr)
                    {
                        if (XMLLy.Name.ToLower() == "tema")
                        {
                            string Tema = XMLLy.ReadElementContentAsString();
                            
                            newL.Tema = Tema;
                        }
                        else if (XMLLy.Name.ToLower() == "tipoly")
                        {                            
                            newL.Tipo = (ITypeLy)Enum.Parse(typeof(ITypeLy), XMLLy.ReadElementContentAsString());
                        }
                        else
                        {
                            if (XMLLy.Name.ToLower() == "elemento")
                            {
                                // An elemento with attributes starts a new LYElement whose type is
                                // the enum name held in its first attribute, and the image and
                                // text box counters grow by type. The fields read below always go
                                // to the last LYElement added, so a field met before any elemento
                                // would index -1 and throw.
                                if (XMLLy.AttributeCount > 0)
                                {
                                    newL.LYElements.Add(new LYElement());
                                    newL.LYElements[newL.LYElements.Count - 1].Type = (ILYType)Enum.Parse(typeof(ILYType), XMLLy.GetAttribute(0));
                                    switch (newL.LYElements[newL.LYElements.Count - 1].Type)
                                    {
                                        case ILYType.Immagine:
                                            newL.NumBoxImmagine++;
                                            break;
                                        case ILYType.Testo:
                                            newL.NumBoxTesto++;
                                            break;
                                    }
                                }
                                continue;
                            }
                            // ReadElementContentAsString leaves the reader on the node after the
                            // end tag. Because the checks are chained ifs rather than else-ifs, a
                            // sibling that follows directly (for example x after rapporto) is
                            // handled in the same pass instead of being skipped by the next Read.
                            // The continue applies only when that next node has the same name
                            // again.
                            if (XMLLy.Name.ToLower() == "rapporto")
                            {
                                double val = 0;
                                double.TryParse(XMLLy.ReadElementContentAsString().Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), out val);
                                newL.LYElements[newL.LYElements.Count - 1].Rapporto = val;
                                if (XMLLy.Name.ToLower() == "rapporto")
                                    continue;
                            }
                            if (XMLLy.Name.ToLower() == "x")
                            {
                                double val = 0;
                                double.TryParse(XMLLy.ReadElementContentAsString().Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), out val);
                                newL.LYElements[newL.LYElements.Count - 1].X = val;
                                if (XMLLy.Name.ToLower() == "x")
                                    continue;
                            }
                            if (XMLLy.Name.ToLower() == "y")
                            {
                                double val = 0;
                                double.TryParse(XMLLy.ReadElementContentAsString().Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), out val);
                                newL.LYElements[newL.LYElements.Count - 1].Y = val;
                                if (XMLLy.Name.ToLower() == "y")
                                    continue;
                            }
                            if (XMLLy.Name.ToLower() == "width")
                            {
                                double val = 0;
                                double.TryParse(XMLLy.ReadElementContentAsString().Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), out val);
                                newL.LYElements[newL.LYElements.Count - 1].Width = val;
                                if (XMLLy.Name.ToLower() == "width")
                                    continue;
                            }
                            if (XMLLy.Name.ToLower() == "rotate")
                            {
                                double val = 0;
                                double.TryParse(XMLLy.ReadElementContentAsString().Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), out val);
                                newL.LYElements[newL.LYElements.Count - 1].Rotate = val;
                                if (XMLLy.Name.ToLower() == "rotate")
                                    continue;
                            }
                            if (XMLLy.Name.ToLower() == "isunderback")
                            {
                                bool val = false;
                                bool.TryParse(XMLLy.ReadElementContentAsString(), out val);
                                newL.LYElements[newL.LYElements.Count - 1].IsUnderBack = val;
                                if (XMLLy.Name.ToLower() == "isunderback")
                                    continue;
                            }
                            // datario is stored on the layout itself, not on the current element.
                            if (XMLLy.Name.ToLower() == "datario")
                            {
                                string datario = XMLLy.ReadElementContentAsString();
                                newL.Datario = datario;
                                if (XMLLy.Name.ToLower() == "datario")
                                    continue;
                            }
                            if (XMLLy.Name.ToLower() == "xaml")
                            {
                                string content = XMLLy.ReadElementContentAsString();
                                newL.LYElements[newL.LYElements.Count - 1].Xaml = content;
                                // The box counts come from occurrences of the tag text in the
                                // XAML: the removed length divided by the length of the tag. Two
                                // ":RectToImage " tags (13 characters each) remove 26 characters,
                                // and 26 / 13 = 2. These are plain assignments, so they replace
                                // the counts taken from elemento types and from any earlier xaml
                                // block.
                                newL.NumBoxImmagine = (content.Length - content.Replace(":RectToImage ", "").Length) / (":RectToImage ".Length);
                                newL.NumBoxTesto = (content.Length - content.Replace(":ElementoTesto ", "").Length) / (":ElementoTesto ".Length);
                                // If placeholders are present (ZentazoSegnaPosto, or HaltoSegnaPosto in layouts
                                // written under the old name), their count replaces the RectToImage count as
                                // the number of image boxes.
                                if(content.Contains(":ZentazoSegnaPosto") || content.Contains(":HaltoSegnaPosto"))
                                    newL.NumBoxImmagine = (content.Length - content.Replace(":ZentazoSegnaPosto ", "").Length) / (":ZentazoSegnaPosto ".Length) + (content.Length - content.Replace(":HaltoSegnaPosto ", "").Length) / (":HaltoSegnaPosto ".Length);
                            }
                        }
                    }
                    #endregion 
                }



                return newL;
            }
        }
        private void lywrapWeb_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            
            
            // Applies the clicked web layout at once. The grid's DataContext is cast without a
            // check, so it has to be a LayoutWebInfo.
            this.ApplicaLayOutWeb((CalroBex.LayoutWebInfo)((Grid)sender).DataContext);

           
        }
        /// <summary>
        /// Handles a click on a local layout tile. It records the choice, then either applies it
        /// directly (assisted composition outside the calendar wizard) or starts a drag that
        /// carries the layout path.
        /// </summary>
        private void lywrap_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (lyModel == null)
                return;
            if (lyModel.lyManager == null)
                return;
            if (!(((Grid)sender).DataContext is LayOutElement))
                return;
            LayOutElement currentL = (LayOutElement)((Grid)sender).DataContext;
            lyModel.SelectedLayout =currentL.PathSource;

            // While the page has empty placeholders, the chosen path is also kept in
            // pathLayotSelected.
            if (PManager.ContaSegnapostoVuoti() > 0)
            {
                pathLayotSelected = lyModel.SelectedLayout;
            }

            // Ctrl+click only shows the XML path of the layout file, with its extension changed to
            // .xml, and does nothing else.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                MessageBox.Show(Path.ChangeExtension(lyModel.SelectedLayout, ".xml"));
                return;
            }

            // Returns without acting when the manager cannot resolve the path to an LY.
            LY thisLy = lyModel.lyManager.GetFromPath(lyModel.SelectedLayout.ToString());
            if (thisLy == null)
                return;

            if (tabFoto == null)
                return;
            if (tabFoto.DataContext == null)
                return;
            int fotoHelp = ((FotosVM)tabFoto.DataContext).FotoForHelp;

            if (this._AttivataComposizioneAssistita && (this.brdCalendariWizard.IsVisible == false))
            {
                // In assisted composition the first web layout, if there is one, takes precedence
                // over the tile that was clicked.
                if (App.storeViewModel.LaysWeb.Count > 0)
                {
                    ApplicaLayOutWeb(App.storeViewModel.LaysWeb[0]);
                    return;
                }
                else
                {
                    this.ApplicaLayout(thisLy);
                }
            }
            else            
            {
                // Inside the calendar wizard the layout is written straight onto the current page,
                // and the highlight is moved to it the same way as in loadLays. A drag still
                // starts afterwards.
                if (this.brdCalendariWizard.IsVisible)
                {
                    this.Libro.Pagine[this.PageIndex].Layout = lyModel.SelectedLayout;
                    var itemNS = lyModel.Layouts.Where(x => x.PathSource == this.Libro.Pagine[this.PageIndex].Layout).FirstOrDefault();
                    foreach (var ly in lyModel.Layouts)
                        ly.Selected = false;

                    if (itemNS != null)
                        itemNS.Selected = true;
                }
                
                DragDropEffects dde = DragDropEffects.Move;
                Dictionary<string, List<object>> dict = new Dictionary<string, List<object>>();
                // The drag payload is the layout path under "py:LayOut", in the same
                // dictionary-of-lists shape that photo drags use.
                dict.Add("py:LayOut", new List<object>() { lyModel.SelectedLayout.ToString() });
                if(sender == null)
                    return;
                DragDrop.DoDragDrop((UIElement)sender, dict, dde);
            }
        }
    }
}
