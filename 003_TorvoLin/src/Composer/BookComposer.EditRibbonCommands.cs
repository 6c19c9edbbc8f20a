/*
 * Handles the ribbon and toolbar commands of the BookComposer window. Each Executed handler sends
 * a UI command to the page manager (PManager), to the static text state of
 * GarbeRel.ElementManager, to the page of Libro.Pagine at PageIndex, or to an overlay panel it
 * makes visible. The three Closed handlers detach themselves from the child composer that raised
 * them and then call AggiornaDatiAccessori. PageIndex picks the page being edited, and PManager
 * holds its elements and its Modified flag. Before rendering, handlers that preview a page
 * finalize and/or refresh an edited page so the render matches the edits. They then convert
 * centimetres to 96-DPI pixels, load the page into a canvas, rasterize it and dispose the canvas.
 */
using CommonData;
using EffectLibrary;
using Newtonsoft.Json;
using PhotoLoader;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using System.Windows.Threading;
using System.Xml.Linq;
using System.Xml.Serialization;

#pragma warning disable 1591

namespace TorvoLin.Composer
{
    /// <summary>
    /// Interaction logic for BookComposer.xaml
    /// </summary>
    public partial class BookComposer : Window, IDisposable, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
    {
        /// <summary>
        /// Detaches itself from copertineRicordiComposer before refreshing accessory data, so the
        /// same composer instance cannot invoke this handler again. Removing it through a new
        /// delegate works because delegates compare equal by target and method.
        /// </summary>
        public void CopertineRicordiComposer_CopertineRicordiComposerClosed(object sender, System.EventArgs e)
        {
            if (this.copertineRicordiComposer != null)
            {
                this.copertineRicordiComposer.CopertineRicordiComposerClosed -= new System.EventHandler(this.CopertineRicordiComposer_CopertineRicordiComposerClosed);
            }

            AggiornaDatiAccessori();
        }
        /// <summary>
        /// Same pattern as the handler above, applied to the box design composer: it unsubscribes
        /// first, then refreshes accessory data.
        /// </summary>
        public void ScatoleDesignComposer_Closed(object sender, System.EventArgs e)
        {
            if (this.scatoleDesignComposer != null)
            {
                this.scatoleDesignComposer.ScatoleDesignComposerClosed -= new System.EventHandler(this.ScatoleDesignComposer_Closed);
            }

            AggiornaDatiAccessori();
        }
        /// <summary>
        /// Unsubscribes from the foil composer and refreshes accessory data. If the active order
        /// still has no cover afterwards, it restarts the cover command.
        /// </summary>
        public void CopertineFoilComposer_CopertineFoilComposerClosed(object sender, System.EventArgs e)
        {
            if (this.copertineFoilComposer != null)
            {
                this.copertineFoilComposer.CopertineFoilComposerClosed -= new System.EventHandler(this.CopertineFoilComposer_CopertineFoilComposerClosed);
            }

            AggiornaDatiAccessori();

            // A cover counts as missing only when both IDCopertina is 0 and there is no custom
            // cover. For example, IDCopertina 0 with a custom cover set does not reopen the
            // command.
            if (App.ActiveOrdine.IDCopertina == 0 && App.ActiveOrdine.OrdineCopertinaPersonalizzata == null)
            {
                this.CopertinaCommandExecuted(sender, new System.Windows.RoutedEventArgs());
            }
        }
        #region Gestione commands
        /// <summary>
        /// Copies the cover chosen in the wizard onto the book order.
        /// </summary>
        private void WizardCopertinaCompleted(object sender, WizardCopertinaEventArgs e)
        {

            OrdineLibro.OrdineCopertina = e.OrdineCopertina;
        }
        private void CopyCommandExecuted(object sender, RoutedEventArgs e)
        {
            EseguiCopia();
        }
        /// <summary>
        /// Cuts only when keyboard focus is on a BRDSelect. With focus anywhere else the command
        /// does nothing.
        /// </summary>
        private void CutCommandExecuted(object sender, RoutedEventArgs e)
        {
            if (Keyboard.FocusedElement is GarbeRel.BRDSelect)
            {
                PManager.TagliaElementi();
            }
        }
        private void TextMagicCommandExecuted(object sender, RoutedEventArgs e)
        {
            FXAPPTool.TestoMagicClik();
        }
        /// <summary>
        /// Adds a new text element whose style comes from the shared StoredFont. TextInfo is set
        /// before AggiungiElemento because the new element takes its alignment and size from it.
        /// </summary>
        private void TextCommandExecuted(object sender, RoutedEventArgs e)
        {
            // TextInfo is a static shared object, so it is created on first use and reused by
            // later text elements.
            if (GarbeRel.ElementManager.TextInfo == null)
            {
                GarbeRel.ElementManager.TextInfo = new GarbeRel.InfoTesto();
            }

            GarbeRel.ElementManager.TextInfo.Allineamento = TextAlignment.Left;
            // The stored size is divided by the zoom while the combo shows the raw font size. With
            // Size 12 and ZoomFactor 2, Dimensione becomes 6 and the combo shows "12".
            GarbeRel.ElementManager.TextInfo.Dimensione = GarbeRel.ElementManager.StoredFont.Size / this.PManager.ZoomFactor;
            this.bAlignLeft.IsChecked = true;
            this.FontSizeCombo.Text = GarbeRel.ElementManager.StoredFont.Size.ToString();
            // On a Copertina page the defaults become centred and 8 points larger. With Size 12
            // and zoom 2, Dimensione is 20 / 2 = 10 and the combo shows "20".
            if (this.Libro.Pagine[this.PageIndex] is CalroBex.LibriElement.Copertina)
            {
                GarbeRel.ElementManager.TextInfo.Allineamento = TextAlignment.Center;
                GarbeRel.ElementManager.TextInfo.Dimensione = (GarbeRel.ElementManager.StoredFont.Size + 8d) / this.PManager.ZoomFactor;
                this.FontSizeCombo.Text = (GarbeRel.ElementManager.StoredFont.Size + 8d).ToString();
                this.bAlignCenter.IsChecked = true;
            }

            // In gadget mode the alignment is always centred, overriding both branches above.
            if (IsGadgetComposer)
            {
                GarbeRel.ElementManager.TextInfo.Allineamento = TextAlignment.Center;
            }

            // The element starts 40 pixels from the top-left with empty text. It is selected at
            // once so the toolbar acts on it.
            GarbeRel.ZentazoElement elem = this.PManager.AggiungiElemento("", new Point(40, 40), GarbeRel.ZentazoElementType.TextElement, "");
            elem.IsSelected = true;
            // When the back page is shown on the left, the element moves to the right edge while
            // keeping the same 40 margin. With a canvas 800 wide and content 200 wide, x = 800 -
            // 240 = 560.
            if (this.brdPageRetro.IsVisible && this.brdPageRetro.HorizontalAlignment == System.Windows.HorizontalAlignment.Left)
            {
                elem.Position = new Point((this.brdCanvas.ActualWidth - (elem.WidthContent + 40)), 40);
            }

            // Matches fonts by their string form. If no item matches, the combo keeps its current
            // selection.
            foreach (FontFamily font in this.FontCombo.Items)
            {
                if (font.ToString() == GarbeRel.ElementManager.StoredFont.FontFamily.ToString())
                {
                    this.FontCombo.SelectedItem = font;
                    break;
                }
            }

            this.bbold.IsChecked = GarbeRel.ElementManager.StoredFont.Bold;
            this.bitalic.IsChecked = GarbeRel.ElementManager.StoredFont.Italic;
            this.bunderline.IsChecked = GarbeRel.ElementManager.StoredFont.Underline;
            // Gadgets get the text at the bottom centre of the canvas. The rectangle uses the
            // declared Width/Height, not ActualWidth as the retro case does.
            if (IsGadgetComposer)
            {
               elem.Allinea(GarbeRel.ZentazoElementHAlign.Center,
                GarbeRel.ZentazoElementVAlign.Bottom, new System.Windows.Rect(new Point(0, 0), Utility.SizeSafe(this.brdCanvas.Width, this.brdCanvas.Height)));
            }
            // The stored font is applied last, after position and alignment are final.
            elem.UpdateTextFromStoredFont();
        }
        /// <summary>
        /// Requires at least one image in the selection. The border dialog receives the whole
        /// PManager and can act on the selection itself.
        /// </summary>
        private void BorderControlCommandExecuted(object sender, RoutedEventArgs e)
        {
            if (this.PManager.SelectedElement.Where(x => x.TypeElement == GarbeRel.ZentazoElementType.ImageElement).ToList().Count == 0)
            {
                System.Windows.MessageBox.Show("Seleziona almeno una foto");
                return;
            }
            wbordercontrol.ShowBorderControl(this, this.PManager);
        }
        /// <summary>
        /// Same image check as the border command, then opens the gradient dialog on the page
        /// manager.
        /// </summary>
        private void GradientCommandExecuted(object sender, RoutedEventArgs e)
        {
            if (this.PManager.SelectedElement.Where(x => x.TypeElement == GarbeRel.ZentazoElementType.ImageElement).ToList().Count == 0)
            {
                System.Windows.MessageBox.Show("Seleziona almeno una foto");
                return;
            }
            wgradiente.ShowGradient(this, this.PManager);
        }
        /// <summary>
        /// The check only asks that some selected element be an image. The colour adjustment is
        /// applied to the first selected element.
        /// </summary>
        private void RegolaCommandExecuted(object sender, RoutedEventArgs e)
        {
            if (this.PManager.SelectedElement.Where(x => x.TypeElement == GarbeRel.ZentazoElementType.ImageElement).ToList().Count == 0)
            {
                System.Windows.MessageBox.Show("Seleziona una foto");
                return;
            }
            this.PManager.SelectedElement[0].AutoRegolazioneColore();

        }
        /// <summary>
        /// After resetting, the GRegola panel is rebound to the element's new adjustment values so
        /// its controls show the reset state.
        /// </summary>
        private void ResetRegolaCommandExecuted(object sender, RoutedEventArgs e)
        {
            if (this.PManager.SelectedElement.Where(x => x.TypeElement == GarbeRel.ZentazoElementType.ImageElement).ToList().Count == 0)
            {
                System.Windows.MessageBox.Show("Seleziona una foto");
                return;
            }
            this.PManager.SelectedElement[0].ResetRegolazioneColore();
            this.GRegola.DataContext = this.PManager.SelectedElement[0].GetRegolazioneColore();
        }
        private void SeppiaCommandExecuted(object sender, RoutedEventArgs e)
        {
            System.Windows.MessageBox.Show("Funzione in fase di implementazione");
        }
        /// <summary>
        /// Disabled when the product forces a design graphic. Otherwise the calendar tool panel is
        /// hidden and the calendar options panel is shown.
        /// </summary>
        private void DatarioCommandExecuted(object sender, RoutedEventArgs e)
        {

            if (this.obbligotemagraficadesign)
            {
                System.Windows.MessageBox.Show(this, "Per questo prodotto la funzione è disabilitata", "Info", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            if (this.CalendarioToolCommand.Visibility == Visibility.Visible)
            {
                this.CalendarioToolCommand.Visibility = Visibility.Collapsed;
            }
            this.CalendarioOptionCommand.Visibility = Visibility.Visible;
        }
        private void AgendaCommandExecuted(object sender, RoutedEventArgs e)
        {
            this.wizAgenda.Visibility = Visibility.Visible;
        }
        private void TextDorsoCommandExecuted(object sender, RoutedEventArgs e)
        {
            ShowDorsoComposer();
        }
        /// <summary>
        /// Deletes the selected elements only when focus is on a BRDSelect and a page manager
        /// exists.
        /// </summary>
        private void DelCommandExecuted(object sender, RoutedEventArgs e)
        {
            if (Keyboard.FocusedElement is GarbeRel.BRDSelect && this.PManager != null)
            {
                this.PManager.EliminaElementi();
            }
        }
        /// <summary>
        /// Shows the format-change panel. Candidates are formats that differ from the current one
        /// but share its Fotografico flag and PosPrimaPagina and carry the "teleFotoQuadri" tag.
        /// </summary>
        private void CambioFormatoCommandExecuted(object sender, RoutedEventArgs e)
        {
            this.txtTitleCF.Text = "Seleziona il formato";
            CalroBex.ProductInfo formatoCorrente = App.storeViewModel.AllFormati.Where(x => x.NodoFormato.Formato == this.Libro.Formato).FirstOrDefault();
            // If Libro.Formato is no longer among the store formats, the user is told and no panel
            // opens.
            if (formatoCorrente == null)
            {
                System.Windows.MessageBox.Show("Il formato del suo libro non è più disponibile ");
                return;
            }

            float ratio = (float)(formatoCorrente.PaginaWidth * 2 / formatoCorrente.PagineHeight);
            ObservableCollection<CalroBex.ProductInfo> lentina = new ObservableCollection<CalroBex.ProductInfo>(App.storeViewModel.AllFormati.Where(x =>
                x.NodoFormato.Formato != formatoCorrente.NodoFormato.Formato
                && x.NodoFormato.Fotografico == formatoCorrente.NodoFormato.Fotografico
                && x.ItemInfo.PosPrimaPagina == formatoCorrente.ItemInfo.PosPrimaPagina
                && x.Tags.Contains("teleFotoQuadri")).ToList());

            // Long lists are grouped by Tag1 and sorted by ascending price. With 12 candidates the
            // list is grouped; with 10 it is shown as a flat list.
            if (lentina.Count > 10)
            {
                // A new collection is built on each call, so its default view is also new and the
                // group and sort descriptions do not pile up over repeated calls.
                ICollectionView view = CollectionViewSource.GetDefaultView(lentina);

                view.GroupDescriptions.Add(new PropertyGroupDescription("Tag1"));
                view.SortDescriptions.Add(new SortDescription("ItemInfo.Prezzo", ListSortDirection.Ascending));

                this.listaFormati.ItemsSource = view;
            }
            else
            {
                this.listaFormati.ItemsSource = lentina;
            }

            this.brdCambioFormato.Visibility = Visibility.Visible;
            // Fades the panel's inner Border from transparent to opaque over 500 ms after the
            // outer panel becomes visible.
            DoubleAnimation da = new DoubleAnimation();
            da.Duration = new Duration(new
            TimeSpan(0, 0, 0, 0, 500));
            da.From = 0;
            da.To = 1;
            (this.brdCambioFormato.Child as Border).BeginAnimation(OpacityProperty, da);
        }
        /// <summary>
        /// Opens the fixed-page format picker as a CambioFormatoControl laid over the main grid.
        /// Its OnSelect and OnClose events remove it again.
        /// </summary>
        private void CambioFormatoPagineFisseCommandExecuted(object sender, RoutedEventArgs e)
        {
            this.txtTitleCF.Text = "Seleziona il formato con il numero di pagine che desideri";
            CalroBex.ProductInfo formatoCorrente = App.storeViewModel.AllFormati.Where(x => x.NodoFormato.Formato == this.Libro.Formato).FirstOrDefault();
            if (formatoCorrente == null)
            {
                System.Windows.MessageBox.Show("Il formato del suo libro non è più disponibile ");
                return;
            }

            this.txtTitleCF.Text = "Seleziona il formato con il numero di pagine che desideri";

            if (formatoCorrente == null)
            {
                System.Windows.MessageBox.Show("Il formato del suo libro non è più disponibile ");
                return;
            }

            // Spanning 100 rows and columns at ZIndex 500 lets the control cover the whole
            // mainGrid above its other children, since Grid clamps spans to the cells it has.
            CambioFormatoControl cbf = new CambioFormatoControl();
            Grid.SetColumn(cbf, 0);
            Grid.SetColumnSpan(cbf, 100);
            Grid.SetRow(cbf, 0);
            Grid.SetRowSpan(cbf, 100);
            Panel.SetZIndex(cbf, 500);
            mainGrid.Children.Add(cbf);
            cbf.OnSelect += cbf_OnSelect;
            cbf.OnClose += cbf_OnClose;
            // Handlers are attached before LoadDati, so the control is fully wired when it
            // receives the current format.
            cbf.LoadDati(formatoCorrente);
        }
        /// <summary>
        /// The sender is an object array: index 0 is the picker control and index 1 is the chosen
        /// ProductInfo. The control is removed from its Grid before the new format is applied.
        /// </summary>
        private void cbf_OnSelect(object sender, System.EventArgs e)
        {
            Grid gr = (Grid)(((FrameworkElement)((object[])sender)[0]).Parent);
            gr.Children.Remove((UIElement)((object[])sender)[0]);
            CambiaFormatoPagFisse((CalroBex.ProductInfo)((object[])sender)[1]);
        }
        /// <summary>
        /// Here the sender is the picker control itself, which is simply removed from its parent
        /// Grid.
        /// </summary>
        private void cbf_OnClose(object sender, System.EventArgs e)
        {
            Grid gr = (Grid)(((FrameworkElement)sender).Parent);
            gr.Children.Remove((UIElement)sender);
        }
        /// <summary>
        /// The Tag of the clicked element must hold a numeric string. It is parsed and cast to
        /// TipoBordoFotoQuadro before the page is reloaded with that border.
        /// </summary>
        private void BordoCommandExecuted(object sender, RoutedEventArgs e)
        {
            LoadFotoQuadro((TipoBordoFotoQuadro)Convert.ToInt32(((FrameworkElement)e.OriginalSource).Tag.ToString()));
        }
        /// <summary>
        /// Rotates the current frame by toggling QuadroRuotato and transposing its geometry. A
        /// surface of 30x20 becomes 20x30, and a sheet of (1,2,28,16) becomes (2,1,16,28). Running
        /// it twice restores the original.
        /// </summary>
        private void RuotaCommandExecuted(object sender, RoutedEventArgs e)
        {
            this.Libro.Pagine[this.PageIndex].QuadroRuotato = !this.Libro.Pagine[this.PageIndex].QuadroRuotato;
            float w = this.Libro.Pagine[this.PageIndex].Modello.SuperficieCM.Width;
            float h = this.Libro.Pagine[this.PageIndex].Modello.SuperficieCM.Height;
            System.Drawing.RectangleF inpage = this.Libro.Pagine[this.PageIndex].Modello.FoglioCM;
            float wi = this.Libro.Pagine[this.PageIndex].Modello.SuperficieCM.Height;
            this.Libro.Pagine[this.PageIndex].Modello.SuperficieCM = new System.Drawing.SizeF(h, w);
            this.Libro.Pagine[this.PageIndex].Modello.FoglioCM = new System.Drawing.RectangleF(inpage.Y, inpage.X, inpage.Height, inpage.Width);
            // Reloads the page with no border after the sizes change.
            this.LoadFotoQuadro(TipoBordoFotoQuadro.None);
        }
        private void DelPageCommandExecuted(object sender, RoutedEventArgs e)
        {
            this.deletePage(true);
        }
        /// <summary>
        /// Clears the current page after a series of checks. An agenda whose notes or date elements
        /// are filled in is blocked, and so is any page with a ticket theme. A locked book skips
        /// the erase itself, but the mask and wizard steps at the end still run.
        /// </summary>
        private void ErasePageCommandExecuted(object sender, RoutedEventArgs e)
        {


            if (wizardagenda > 0)
            {
                List<GarbeRel.ZentazoElementType> wizardTypes = new List<GarbeRel.ZentazoElementType>();
                wizardTypes.Add(GarbeRel.ZentazoElementType.PageNotes);
                wizardTypes.Add(GarbeRel.ZentazoElementType.Datario);
                if (this.PManager.IsWizardCompiled(wizardTypes))
                {
                    System.Windows.MessageBox.Show("Funzione non attiva per questo prodotto");
                    return;
                }
            }

            if (this.temabiglietto != "")
            {
                System.Windows.MessageBox.Show("Funzione non attiva per questo pagina");
                return;
            }
            if (!this.Libro.IsLibroBloccoto)
            {
                bool deleteall = true;
                // For a page built from a predefined design, a Yes removes every element and turns
                // off design and theme mode. It also unlocks the page and clears its top graphics
                // and mask, and sets deleteall to false so the second question is skipped.
                if (GarbeRel.ElementManager.IsDesignComposition && !this.obbligotemagraficadesign && System.Windows.MessageBox.Show("Per questa pagina hai selezionato uno stile predefinito vuoi eliminarlo e comporre la pagina in maniera autonoma?",
                        "Conferna", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    if (PManager != null)
                    {
                        PManager.EliminaAll(false);
                    }
                    deleteall = false;
                    GarbeRel.ElementManager.IsDesignComposition = false;
                    GarbeRel.ElementManager.IsTemaComposition = false;
                    // PagineLockate is a ';'-separated list of page indexes. With "1;3;5;" and
                    // PageIndex 3 it becomes "1;5;". Empty entries are dropped and each kept entry
                    // gets its trailing ';' back.
                    this.Libro.PagineLockate = string.Concat(this.Libro.PagineLockate.Split(';').Where(x => x != "" && x != this.PageIndex.ToString()).Select(x => x + ";"));
                    FXAPPTool.MostraCopertinaDesign(this.Libro.Pagine[this.PageIndex].Tipo == CalroBex.LibriElement.BaseType.Copertina ? Visibility.Visible : Visibility.Visible, false
                        , this.Libro.Pagine[this.PageIndex].Tipo != CalroBex.LibriElement.BaseType.Copertina ? "Stile Pagina" : "Stile Copertina");
                    this.maskCopertina.Source = null;
                    this.Libro.Pagine[this.PageIndex].IDGraficaBRIVOBEXTop = 0;
                    this.Libro.Pagine[this.PageIndex].IDGraficaTop = 0;
                }
                // In the ordinary case the user must confirm again, and answering No leaves the
                // page untouched.
                if (deleteall && System.Windows.MessageBox.Show("Vuoi che cancello tutti gli elementi dalla pagina selezionata?", "Conferna", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    return;
                }
                if (PManager != null)
                {
                    // These manager flags are set before ResetPagina empties the page.
                    PManager.Modified = true;
                    PManager.LastIDFinalize = -100;
                }
                if (this.PManager != null)
                {
                    ResetPagina(Libro.Pagine[PageIndex], true);

                }
            }



            // Shows the cover mask again if it still has an image but is hidden. After the design
            // branch above cleared its source, it stays hidden.
            if (this.maskCopertina.Source != null && this.maskCopertina.IsVisible == false)
            {
                this.maskCopertina.Visibility = Visibility.Visible;
            }
            // Products that force a design graphic reopen the graphics wizard at once, so the page
            // gets a new design.
            if (this.obbligotemagraficadesign)
            {
                OpenWizardGraficheDesign(false);
            }
        }
        /// <summary>
        /// Sets ricarica when the thumbnail's page type differs from the current page type. Any
        /// error there is swallowed, and ricarica then keeps its previous value.
        /// </summary>
        private void ModifiedCommandExecuted(object sender, RoutedEventArgs e)
        {
            try
            {

                if (Miniature.SeletedIndex >= 0 && Miniature.SeletedIndex < Libro.Pagine.Count)
                {
                    this.ricarica = Libro.Pagine[Miniature.SeletedIndex].Tipo != Libro.Pagine[PageIndex].Tipo;

                }
            }
            catch (Exception)
            {
            }

            int idpage = this.Miniature.SeletedIndex;
            // With no thumbnail selected (index -1), the first page is used.
            if (idpage < 0)
            {
                idpage = 0;
            }
            this.Miniature.SelezionaMiniatura(idpage);
            ApriModificaPagina(-1);
        }
        #region pulsanti modalita semplice
        /// <summary>
        /// Loads the themes into the apply-theme panel at opacity 0 and fades it in over 500 ms. If
        /// BCompoaser is checked, the menu first switches to the general tab, or to the frame tab
        /// when the general tab is collapsed.
        /// </summary>
        private void TemaCommandSpecialExecuted(object sender, RoutedEventArgs e)
        {
            this.tmsApplicaTema.Opacity = 0;
            this.tmsApplicaTema.LoadTemi(App.storeViewModel.Temi);
            if ((bool)this.BCompoaser.IsChecked)
            {
                this.menu.SelectedValue = this.tabGenerale.Visibility == Visibility.Collapsed ? this.tabFotoquadro : this.tabGenerale;
            }
            this.brdApplicaTema.Visibility = Visibility.Visible;
            DoubleAnimation da = new DoubleAnimation();
            da.Duration = new Duration(new
            TimeSpan(0, 0, 0, 0, 500));
            da.From = 0;
            da.To = 1;
            this.tmsApplicaTema.BeginAnimation(OpacityProperty, da);
        }
        /// <summary>
        /// Opens the auto-composition popup with the number of Copertina pages, the number of
        /// Contenuto pages, the photo count and the width-to-height ratio of the last page. A 30x20
        /// cm last page gives 1.5. The popup also gets the visibility of the add and delete page
        /// buttons.
        /// </summary>
        private void AutoCommandExecuted(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any exception, such as an empty page list or a tabFoto DataContext that is not a
                // FotosVM, is swallowed and the popup stays closed.
                wizAutocomposizione.OpenPopUpAutocomposizione(Libro.Pagine.Where(x => x.Tipo == CalroBex.LibriElement.BaseType.Copertina).ToList().Count, Libro.Pagine.Where(x => x.Tipo == CalroBex.LibriElement.BaseType.Contenuto).ToList().Count
                     , ((TorvoLin.ViewModel.FotosVM)this.tabFoto.DataContext).Fotos.Count, this.Libro.Pagine[this.Libro.Pagine.Count - 1].Modello.SuperficieCM.Width / this.Libro.Pagine[this.Libro.Pagine.Count - 1].Modello.SuperficieCM.Height
                     , new Visibility[] { this.m_addP.Visibility, this.m_delP.Visibility }, TorvoLin.MyUserControl.StartAutomatico.None);
            }
            catch (Exception)
            {
            }
        }
        private void ProviniCommandExecuted(object sender, RoutedEventArgs e)
        {
            this.grdProvini.Visibility = Visibility.Visible;
        }
        #endregion
        #region Barra Strumenti Dx
        /// <summary>
        /// Sets the two layout toggles so only the classic one is checked. It then sends the choice
        /// through wac_SelectedTipoComposizione, the same path a selection in that control takes.
        /// </summary>
        private void ComposerClassicaCommandSpecialExecuted(object sender, RoutedEventArgs e)
        {
            TorvoLin.MyUserControl.RoutedEventSelectedTipoComposizioneEventArgs args = new TorvoLin.MyUserControl.RoutedEventSelectedTipoComposizioneEventArgs(null);
            this.ly_compclass.IsChecked = true;
            this.ly_compsmart.IsChecked = false;
            args.TipoComposizione = GarbeRel.TipiComposizione.Classica;
            wac_SelectedTipoComposizione(sender, args);
        }
        /// <summary>
        /// Smart counterpart of the command above: only the smart toggle is checked, and Smart is
        /// passed on.
        /// </summary>
        private void ComposerSmartCommandSpecialExecuted(object sender, RoutedEventArgs e)
        {
            TorvoLin.MyUserControl.RoutedEventSelectedTipoComposizioneEventArgs args = new TorvoLin.MyUserControl.RoutedEventSelectedTipoComposizioneEventArgs(null);
            this.ly_compclass.IsChecked = false;
            this.ly_compsmart.IsChecked = true;
            args.TipoComposizione = GarbeRel.TipiComposizione.Smart;
            wac_SelectedTipoComposizione(sender, args);
        }
        private void AutoCommandSpecialExecuted(object sender, RoutedEventArgs e)
        {
            openautocomposizione();
        }
        private void AddPageCommandExecuted(object sender, RoutedEventArgs e)
        {
            AddPage(PageIndex, true);
        }
        private void ChangeMateriaCommandExecuted(object sender, RoutedEventArgs e)
        {
            this.SelectMateria.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Clears the current page's material by setting Materiale to 0 and updates the label to
        /// match.
        /// </summary>
        private void DelMateriaCommandExecuted(object sender, RoutedEventArgs e)
        {
            this.Libro.Pagine[this.PageIndex].Materiale = 0;
            this.m_lblmateria.Content = "Nessuna materia selezionata";

        }
        /// <summary>
        /// Builds a bitmap preview of the current frame page. A modified page is finalized and
        /// refreshed first so the preview matches the edits.
        /// </summary>
        private void ThumbFotoQuadroCommandExecuted(object sender, RoutedEventArgs e)
        {
            if (PManager != null && PManager.Modified)
            {
                FinalizePagina(PageIndex, false);
                RefreshPagina(PageIndex);
            }
            int pageindex = this.PageIndex;
            double zoomPreview = 96;
            // Centimetres become pixels at 96 DPI through cm / 2.54 * 96. A 30 cm width gives
            // about 1133.9 px.
            Size pageSize = Utility.SizeSafe(Libro.Pagine[pageindex].Modello.SuperficieCM.Width / 2.54 * zoomPreview, Libro.Pagine[pageindex].Modello.SuperficieCM.Height / 2.54 * zoomPreview);
            Rect PageLayout = new Rect(Libro.Pagine[pageindex].Modello.FoglioCM.X / 2.54 * zoomPreview, Libro.Pagine[pageindex].Modello.FoglioCM.Y / 2.54 * zoomPreview, Libro.Pagine[pageindex].Modello.FoglioCM.Width / 2.54 * zoomPreview, Libro.Pagine[pageindex].Modello.FoglioCM.Height / 2.54 * zoomPreview);
            RenteTor.DrawManager.PageArea pageArea = RenteTor.DrawManager.PageArea.None;
            var wCanvas = TorvoLin.LibriElement.PageBaseManager.LoadPage(Libro.Pagine[pageindex], (int)zoomPreview, new TorvoLin.Manager.SyncManager());
            SolidColorBrush backgroundColor = null;
            Image fotoInMaschera = null;
            CommonData.StoreElement.SubItemsFormato tipo = this.GetSubDettSelected(FormatoCorrente);
            // When the selected format variant has a mask image, the mask is drawn over the page
            // at the highest Z index. The background is chosen from words in the variant title.
            if (tipo != null && tipo.ImgMaskOn != null && !string.IsNullOrEmpty(tipo.ImgMaskOn.NomeFile))
            {
                Image imgMask = new Image();
                imgMask.Width = pageSize.Width;
                imgMask.Height = pageSize.Height;
                imgMask.Stretch = Stretch.Fill;
                imgMask.Source = this.maskCopertina.Source;
                imgMask.Visibility = Visibility.Visible;
                Panel.SetZIndex(imgMask, int.MaxValue);
                wCanvas.Children.Add(imgMask);
                // The title checks run in order and later matches win. A title holding both "nero"
                // and "trasparente" gets the translucent black (alpha 44).
                if (tipo.Titolo.ToLower().Contains("nero"))
                {
                    backgroundColor = new SolidColorBrush(Colors.Black);
                }
                if (tipo.Titolo.ToLower().Contains("bianco"))
                {
                    backgroundColor = new SolidColorBrush(Colors.White);
                }

                if (tipo.Titolo.ToLower().Contains("trasparente"))
                {
                    backgroundColor = new SolidColorBrush(Color.FromArgb(44, 0, 0, 0));
                }

                // A separate image is loaded from ImgOpacityMask only when that file has a
                // non-zero ID. Otherwise the dialog gets null.
                if (tipo.ImgOpacityMask.IDFile != 0)
                {
                    fotoInMaschera = new Image();
                    Loader.SetSource(fotoInMaschera, tipo.ImgOpacityMask);

                }
            }
            // The canvas is disposed right after rasterizing, since only the bitmap is passed to
            // the preview dialog.
            BitmapImage imgBitmap = RenteTor.DrawManager.CanvasToImage(wCanvas, pageSize, pageSize, 0, pageArea, (int)zoomPreview, 0);
            TorvoLin.LibriElement.PageBaseManager.Dispose(wCanvas);
            wpreviewfotoquadro.OpenDialog(imgBitmap, pageSize, PageLayout, backgroundColor, fotoInMaschera);

        }

        /// <summary>
        /// Disegna l'immagine di una pagina
        /// </summary>
        /// <param name="idPage">index della pagina da diseggnare</param>
        /// <returns>BitmapImage</returns>

        private BitmapImage DisegnaImmagine(int idPage)
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            try
            {
                // Only the page open in PManager can hold unsaved edits, so finalize and refresh
                // run only when idPage is the current page.
                if (PManager != null && PManager.Modified && idPage == PageIndex)
                {

                    FinalizePagina(PageIndex, false);



                    System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

                    RefreshPagina(PageIndex);


                    System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                }
                double zoomPreview = 96;
                Size pageSize = Utility.SizeSafe(Libro.Pagine[idPage].Modello.SuperficieCM.Width / 2.54 * zoomPreview, Libro.Pagine[idPage].Modello.SuperficieCM.Height / 2.54 * zoomPreview);
                Rect PageLayout = new Rect(Libro.Pagine[idPage].Modello.FoglioCM.X / 2.54 * zoomPreview, Libro.Pagine[idPage].Modello.FoglioCM.Y / 2.54 * zoomPreview, Libro.Pagine[idPage].Modello.FoglioCM.Width / 2.54 * zoomPreview, Libro.Pagine[idPage].Modello.FoglioCM.Height / 2.54 * zoomPreview);
                RenteTor.DrawManager.PageArea pageArea = RenteTor.DrawManager.PageArea.None;
                var wCanvas = TorvoLin.LibriElement.PageBaseManager.LoadPage(Libro.Pagine[idPage], (int)zoomPreview, new TorvoLin.Manager.SyncManager());
                BitmapImage imgBitmap = RenteTor.DrawManager.CanvasToImagePNG(wCanvas, pageSize, pageSize, 0, pageArea, (int)zoomPreview, 0);
                TorvoLin.LibriElement.PageBaseManager.Dispose(wCanvas);
                System.Windows.Input.Mouse.OverrideCursor = null;
                return imgBitmap;
            }
            catch
            {
                System.Windows.Input.Mouse.OverrideCursor = null;
                return null;
            }
        }
        /// <summary>
        /// Apre la finestra di anteprima del libro
        /// </summary>
        private void ThumbCommandExecuted(object sender, RoutedEventArgs e)
        {
            if (PManager != null && PManager.Modified)
            {
                RefreshPagina(PageIndex);
            }
            if (App.Args.Length > 0)
            {
                return;
            }

            AnteprimaLibro ant = new AnteprimaLibro(Libro);
            ant.Owner = this;
            ant.ShowDialog();

        }
        /// <summary>
        /// Starts PDF generation. It creates a new iTextSharp document and resets the page counter,
        /// then blocks hit testing on the window and sets the progress bar maximum to the page
        /// count.
        /// </summary>
        private void PDFClientCommandExecuted(object sender, RoutedEventArgs e)
        {
            pdfClient = new iTextSharp.text.Document();
            idPage = 0;
            pbProgress.Padre = grdProgress;
            this.IsHitTestVisible = false;
            txtProgress.Text = "Generazione output... ";
            pbProgress.Visualizza(Visibility.Visible);
            pbProgress.Value = 0;
            pbProgress.Maximum = Libro.Pagine.Count;
            // ListaPagine gets a snapshot of the book's pages for the page-by-page generation that
            // follows.
            ListaPagine.Clear();
            foreach (CalroBex.LibriElement.PageBase p in Libro.Pagine)
            {
                ListaPagine.Add(p);
            }

            // creaPage96 is queued at Background priority, which runs after the dispatcher's
            // rendering work, so the progress panel can appear before generation starts.
            this.BAdd.Dispatcher.BeginInvoke(new Action(creaPage96), DispatcherPriority.Background, null);
        }
        private void PDFFileClientCommandExecuted(object sender, RoutedEventArgs e)
        {
            creaPDFFromFiles();
        }
        private void PasteCommandExecuted(object sender, RoutedEventArgs e)
        {
            EseguiPaste();
        }
        /// <summary>
        /// Redoes exactly one step, and only when a manager exists and reports that redo is
        /// possible.
        /// </summary>
        private void RedoCommandExecuted(object sender, RoutedEventArgs e)
        {
            if (PManager != null && PManager.UnRedoManager.IsRedoPossible)
            {
                PManager.UnRedoManager.Redo(1);
            }
        }
        #endregion
        #endregion
    }
}
