/*
 * Lets a user compose an embroidered personalised cover inside a WPF overlay. Materials and
 * colours are chosen through a CopertineRP_ViewModel held in DataContext, one of seven text styles
 * L01–L07 is picked, the preview is sized to the book's proportions, and the result is written
 * into App.ActiveOrdine or App.ActivePocket. A static factory places the control over a host Grid,
 * calls one of three Load overloads (format string, order or pocket) and stores the host in Tag.
 * Every Load sets tipoComposer and then calls SetStatoComposer, which resets the rows and
 * checkmarks that Load(Ordine) and Inserto_MouseLeftButtonUp later switch per style.
 * Aggiungi_Al_Carrello_Click validates the text and shows the summary; Conferma_Click saves the
 * cover and Button_Click discards it, and both then navigate by the type of Tag and raise
 * CopertineRicamiComposerClosed.
 */
#pragma warning disable 1591

using System;
using System.Linq;

namespace TorvoLin.MyUserControl {
    
    
    /// <summary>
    /// CopertineRicamiComposer
    /// </summary>
    public partial class CopertineRicamiComposer : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        /// <summary>
        /// Decides which record Conferma_Click writes (order or pocket) and whether
        /// SetStatoComposer shows the embroidery panel; it must be set before SetStatoComposer
        /// runs, which every Load overload does.
        /// </summary>
        private TipoComposerCopertine tipoComposer;
        
        /// <summary>
        /// Book format as "WxH", already mapped from the "autore" aliases by Load(string);
        /// CalcolaDimesioneFormato and CalcolaDimesione split it on 'x', so a value without an 'x'
        /// makes them throw.
        /// </summary>
        private string Formato = "";
        
        /// <summary>
        /// Reset to false by every Load overload.
        /// </summary>
        private bool nograzie = false;
        
        /// <summary>
        /// When either nome1BK or nome2BK is non-empty, choosing a new spine in the "Dorso" list
        /// copies both back onto SelectedInserto; every Load clears them to "".
        /// </summary>
        private string nome1BK = "";
        
        private string nome2BK = "";
        
        /// <summary>
        /// Starts in the L01 layout: two text rows, no third row, no date, L01 checkmark shown,
        /// every row limited to 13 characters.
        /// </summary>
        public CopertineRicamiComposer() {
            this.InitializeComponent();
            // Both date preview labels show today's date in the current culture's short format
            // until the user picks one.
            txtDataL04.Text = txtDataL03.Text = System.DateTime.Now.ToShortDateString();
            stcRiga2.Visibility = System.Windows.Visibility.Visible;
            stcRiga3.Visibility = System.Windows.Visibility.Collapsed;
            stcData.Visibility = System.Windows.Visibility.Collapsed;
            L01.Visibility = System.Windows.Visibility.Visible;
            L02.Visibility = System.Windows.Visibility.Collapsed;
            L03.Visibility = System.Windows.Visibility.Collapsed;
            L04.Visibility = System.Windows.Visibility.Collapsed;
            L05.Visibility = System.Windows.Visibility.Collapsed;
            L06.Visibility = System.Windows.Visibility.Collapsed;
            L07.Visibility = System.Windows.Visibility.Collapsed;
            txt1.MaxLength = 13;
            txt2.MaxLength = 13;
            txt3.MaxLength = 13;
        }
        
        /// <summary>
        /// Raised last by Button_Click (after a confirmed discard) and by Conferma_Click, after
        /// their navigation and self-removal; a declined discard raises nothing.
        /// </summary>
        public event System.EventHandler CopertineRicamiComposerClosed;

        /// <summary>
        /// Builds the composer as an overlay of mainGrid. Measure and Arrange run before Load so
        /// the control and its children already have ActualWidth/ActualHeight, which Load uses for
        /// gridMaster's height and the preview scale. Tag is assigned only after Load returns, so
        /// during this Load the Tag is still null. Spans of 100 rows and columns let the control
        /// cover the grid, and ZIndex 5000 puts it above the siblings before it is added.
        /// </summary>
        public static CopertineRicamiComposer CreateCopertineRicamiComposer(string Formato, TipoComposerCopertine Tipo, System.Windows.Controls.Grid mainGrid)
        {
            CopertineRicamiComposer copertineRicamiComposer = new CopertineRicamiComposer();
            copertineRicamiComposer.Width = mainGrid.ActualWidth;
            copertineRicamiComposer.Height = mainGrid.ActualHeight;
            copertineRicamiComposer.Measure(CommonData.Utility.SizeSafe(copertineRicamiComposer.Width, copertineRicamiComposer.Height));
            copertineRicamiComposer.Arrange(new System.Windows.Rect(CommonData.Utility.SizeSafe(copertineRicamiComposer.Width, copertineRicamiComposer.Height)));
            copertineRicamiComposer.Load(Formato, Tipo);
            copertineRicamiComposer.Tag = mainGrid;
            System.Windows.Controls.Grid.SetColumnSpan(copertineRicamiComposer, 100);
            System.Windows.Controls.Grid.SetRowSpan(copertineRicamiComposer, 100);
            System.Windows.Controls.Panel.SetZIndex(copertineRicamiComposer, 5000);
            mainGrid.Children.Add(copertineRicamiComposer);
            return copertineRicamiComposer;
        }

        /// <summary>
        /// Same placement steps as the Formato overload; only the Load overload called differs,
        /// here restoring an order's saved cover.
        /// </summary>
        public static CopertineRicamiComposer CreateCopertineRicamiComposer(CalroBex.StoreElement.Ordine ord, TipoComposerCopertine Tipo, System.Windows.Controls.Grid mainGrid)
        {
            CopertineRicamiComposer copertineRicamiComposer = new CopertineRicamiComposer();
            copertineRicamiComposer.Width = mainGrid.ActualWidth;
            copertineRicamiComposer.Height = mainGrid.ActualHeight;
            copertineRicamiComposer.Measure(CommonData.Utility.SizeSafe(copertineRicamiComposer.Width, copertineRicamiComposer.Height));
            copertineRicamiComposer.Arrange(new System.Windows.Rect(CommonData.Utility.SizeSafe(copertineRicamiComposer.Width, copertineRicamiComposer.Height)));
            copertineRicamiComposer.Load(ord, Tipo);
            copertineRicamiComposer.Tag = mainGrid;
            System.Windows.Controls.Grid.SetColumnSpan(copertineRicamiComposer, 100);
            System.Windows.Controls.Grid.SetRowSpan(copertineRicamiComposer, 100);
            System.Windows.Controls.Panel.SetZIndex(copertineRicamiComposer, 5000);
            mainGrid.Children.Add(copertineRicamiComposer);
            return copertineRicamiComposer;
        }
        
        /// <summary>
        /// Same placement steps as the Formato overload; here Load restores the pocket's saved
        /// cover.
        /// </summary>
        public static CopertineRicamiComposer CreateCopertineRicamiComposer(CalroBex.LibriElement.Pocket pocket, TipoComposerCopertine Tipo, System.Windows.Controls.Grid mainGrid)
        {
            CopertineRicamiComposer copertineRicamiComposer = new CopertineRicamiComposer();
            copertineRicamiComposer.Width = mainGrid.ActualWidth;
            copertineRicamiComposer.Height = mainGrid.ActualHeight;
            copertineRicamiComposer.Measure(CommonData.Utility.SizeSafe(copertineRicamiComposer.Width, copertineRicamiComposer.Height));
            copertineRicamiComposer.Arrange(new System.Windows.Rect(CommonData.Utility.SizeSafe(copertineRicamiComposer.Width, copertineRicamiComposer.Height)));
            copertineRicamiComposer.Load(pocket, Tipo);
            copertineRicamiComposer.Tag = mainGrid;
            System.Windows.Controls.Grid.SetColumnSpan(copertineRicamiComposer, 100);
            System.Windows.Controls.Grid.SetRowSpan(copertineRicamiComposer, 100);
            System.Windows.Controls.Panel.SetZIndex(copertineRicamiComposer, 5000);
            mainGrid.Children.Add(copertineRicamiComposer);
            return copertineRicamiComposer;
        }
        
        /// <summary>
        /// Opens the composer for a bare format. The alias check ignores case: "Autore2030" becomes
        /// "20x30", "autore30" becomes "30x30", and any other value is used unchanged. A null
        /// Formato throws at ToLower.
        /// </summary>
        public void Load(string Formato, TipoComposerCopertine Tipo)
        {
            if (Formato.ToLower() == "autore2030")
                Formato = "20x30";
            else if (Formato.ToLower() == "autore30")
                Formato = "30x30";

            // Backup names and flags are cleared so nothing from a previous session leaks into
            // this one.
            nome1BK = "";
            nome2BK = "";
            nograzie = false;
            tipoComposer = Tipo;
            // The summary panel starts hidden; Aggiungi_Al_Carrello_Click is what shows it.
            this.brdRiepilogo.Visibility = System.Windows.Visibility.Collapsed;
            this.Formato = Formato;

            #region ORDINE CREATO DALL'ESTERNO DELLA SCELTA DI COPERTINE

            // Runs only when Tag already holds a SceltaCopertine before Load, which the factory
            // path never does because it sets Tag afterwards. The selection view's chosen cover
            // state is cleared, and the composer is handed over to the enclosing BookComposer.
            if(this.Tag is SceltaCopertine)
            {
                ((ViewModel.CopertineVM)((SceltaCopertine)this.Tag).DataContext).SelectedCopertinaPro = null;
                ((ViewModel.CopertineVM)((SceltaCopertine)this.Tag).DataContext).ColoriCopertinePro = null;
                ((ViewModel.CopertineVM)((SceltaCopertine)this.Tag).DataContext).CopertinaSelezionata = null;
                // If no BookComposer ancestor is found, execution falls through to the normal
                // setup below with Tag still the SceltaCopertine.
                TorvoLin.Composer.BookComposer bookComposer = CommonData.FindHelper.TryFindParent<TorvoLin.Composer.BookComposer>((SceltaCopertine)this.Tag);
                if(bookComposer != null)
                {
                    // From here this composer is raised above the page (ZIndex 12000) and
                    // retargeted to the BookComposer's grid, and the selection view is hidden.
                    System.Windows.Controls.Grid mainGrid = bookComposer.mainGrid;
                    ((SceltaCopertine)this.Tag).Visibility = System.Windows.Visibility.Collapsed;
                    System.Windows.Controls.Panel.SetZIndex(this, 12000);
                    this.Tag = mainGrid;
                    // Only the Professionale type starts a fresh order cover with this format and
                    // opens a second composer of type Full on the order; for other types nothing
                    // else is set up after the handover.
                    if (tipoComposer == TipoComposerCopertine.Professionale)
                    {
                        App.ActiveOrdine.OrdineCopertinaPersonalizzata = new CommonData.CopertinaProPersonalizzata() { Formato = Formato };
                        CreateCopertineRicamiComposer(App.ActiveOrdine, TipoComposerCopertine.Full, mainGrid);
                    }
                    // Returning here skips the preview sizing and material loading below for this
                    // instance.
                    return;
                }
            }

            #endregion

            // Leaves 120 units below the master grid; with an ActualHeight of 900 the grid gets
            // 780. It relies on the factory's earlier Arrange for a non-zero ActualHeight.
            gridMaster.Height = this.ActualHeight - 120;
            // Must follow the tipoComposer assignment above, because SetStatoComposer picks the
            // Genitori layout from it.
            SetStatoComposer();
            ((ViewModel.CopertineRP_ViewModel)this.DataContext).CaricaListaMateriali(Formato);
            // Materials are loaded into the ViewModel first; this call then sizes the preview and
            // sets Zoom, HeightFont and SelectedFont on the same ViewModel.
            CalcolaDimesioneFormato(Formato);

        }
        
        /// <summary>
        /// Reopens the order's saved cover for editing. The format comes from ord, but the saved
        /// choices are read from App.ActiveOrdine, so ord and App.ActiveOrdine are expected to
        /// carry the same cover.
        /// </summary>
        public void Load(CalroBex.StoreElement.Ordine ord, TipoComposerCopertine Tipo)
        {
            nome1BK = "";
            nome2BK = "";
            nograzie = false;
            tipoComposer = Tipo;
            // SetStatoComposer clears all text boxes and the date first; the saved values are
            // written back further down.
            SetStatoComposer();
            // The order's assigned cover is cleared with null and 0 before the personalised one is
            // loaded back.
            App.ActiveOrdine.AssignCopertina(null, 0);

            imgBack.Visibility = System.Windows.Visibility.Collapsed;
            brdRiepilogo.Visibility = System.Windows.Visibility.Collapsed;
            Formato = ord.OrdineCopertinaPersonalizzata.Formato;
            // ActualHeight is 0 when the control has not been laid out yet; the explicit Height
            // set by the factory from the host grid is used instead.
            if(this.ActualHeight > 0)
                gridMaster.Height = this.ActualHeight - 120;
            else
                gridMaster.Height = this.Height - 120;

            ((ViewModel.CopertineRP_ViewModel)this.DataContext).CaricaListaMateriali(Formato);

            // Sizing runs before the saved selections are applied, so SetFont below overrides the
            // default font chosen by CalcolaDimesioneFormato.
            CalcolaDimesioneFormato(Formato);

            // An empty MaterialeCopertina means no cover was saved; the composer then keeps the
            // default L01 state from SetStatoComposer.
            if (!string.IsNullOrEmpty(App.ActiveOrdine.OrdineCopertinaPersonalizzata.MaterialeCopertina))
            {
                ((ViewModel.CopertineRP_ViewModel)this.DataContext).SetMaterialeCopertina(App.ActiveOrdine.OrdineCopertinaPersonalizzata.MaterialeCopertina, App.ActiveOrdine.OrdineCopertinaPersonalizzata.MarcaMaterialeCopertina);
                ((ViewModel.CopertineRP_ViewModel)this.DataContext).SetCopertinaFronte(App.ActiveOrdine.OrdineCopertinaPersonalizzata.ColoreCopertinaFronte);
                ((ViewModel.CopertineRP_ViewModel)this.DataContext).SetCopertinaRetro(App.ActiveOrdine.OrdineCopertinaPersonalizzata.ColoreCopertinaRetro);
                ((ViewModel.CopertineRP_ViewModel)this.DataContext).SetMaterialeDorso(App.ActiveOrdine.OrdineCopertinaPersonalizzata.MaterialeDorso, App.ActiveOrdine.OrdineCopertinaPersonalizzata.MarcaMaterialeDorso);
                ((ViewModel.CopertineRP_ViewModel)this.DataContext).SetDorsoInserto(App.ActiveOrdine.OrdineCopertinaPersonalizzata.ColoreDorsoInserto);
                ((ViewModel.CopertineRP_ViewModel)this.DataContext).SetColoreRicamo(App.ActiveOrdine.OrdineCopertinaPersonalizzata.ColoreRicamo);
                ((ViewModel.CopertineRP_ViewModel)this.DataContext).SetFont(App.ActiveOrdine.OrdineCopertinaPersonalizzata.Font);

                // Riga1 and Riga2 fill both the initials boxes (used by L06/L07) and the regular
                // rows, because Conferma_Click stores whichever pair the style used into the same
                // fields.
                txtN1.Text = App.ActiveOrdine.OrdineCopertinaPersonalizzata.Riga1;
                txtN2.Text = App.ActiveOrdine.OrdineCopertinaPersonalizzata.Riga2;
                txt1.Text = App.ActiveOrdine.OrdineCopertinaPersonalizzata.Riga1;
                txt2.Text = App.ActiveOrdine.OrdineCopertinaPersonalizzata.Riga2;
                txt3.Text = App.ActiveOrdine.OrdineCopertinaPersonalizzata.Riga3;

                // Data is stored as text; an empty or unparsable value leaves the date picker with
                // no date.
                DateTime dataTmp = new DateTime();

                if (DateTime.TryParse(App.ActiveOrdine.OrdineCopertinaPersonalizzata.Data.Trim(), out dataTmp))
                    d1.SelectedDate = dataTmp;
                else
                    d1.SelectedDate = null;

                // Baseline before the style switch: all regular rows and the date shown, initials
                // rows hidden, no checkmark, centred text block with 4-unit side margins. Each
                // style branch then hides what it does not use.
                txt1.MaxLength = 13;
                txt2.MaxLength = 13;
                txt3.MaxLength = 13;
                stcRigaN1.Visibility = System.Windows.Visibility.Collapsed;
                stcRigaN2.Visibility = System.Windows.Visibility.Collapsed;
                stcRiga1.Visibility = System.Windows.Visibility.Visible;
                stcRiga2.Visibility = System.Windows.Visibility.Visible;
                stcRiga3.Visibility = System.Windows.Visibility.Visible;
                stcData.Visibility = System.Windows.Visibility.Visible;

                L01.Visibility = System.Windows.Visibility.Collapsed;
                L02.Visibility = System.Windows.Visibility.Collapsed;
                L03.Visibility = System.Windows.Visibility.Collapsed;
                L04.Visibility = System.Windows.Visibility.Collapsed;
                L05.Visibility = System.Windows.Visibility.Collapsed;
                L06.Visibility = System.Windows.Visibility.Collapsed;
                L07.Visibility = System.Windows.Visibility.Collapsed;
                layoutCop2.Margin = new System.Windows.Thickness(4, 0, 4, 0);
                layoutCop2.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                layoutCop2.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;

                // The stored style name selects the layout. A value outside L01–L07 keeps the
                // baseline with no checkmark visible, which Conferma_Click would later save as
                // "L01".
                if (App.ActiveOrdine.OrdineCopertinaPersonalizzata.Stile == "L01")
                {
                    txt1.MaxLength = 13;
                    txt2.MaxLength = 13;
                    txt3.MaxLength = 13;
                    // L01: two rows of 13 characters, no third row, no date.
                    stcRiga3.Visibility = System.Windows.Visibility.Collapsed;
                    stcData.Visibility = System.Windows.Visibility.Collapsed;
                    L01.Visibility = System.Windows.Visibility.Visible;
                }
                else if (App.ActiveOrdine.OrdineCopertinaPersonalizzata.Stile == "L02")
                {
                    // L02: all three rows, no date.
                    stcData.Visibility = System.Windows.Visibility.Collapsed;
                    L02.Visibility = System.Windows.Visibility.Visible;
                }
                else if (App.ActiveOrdine.OrdineCopertinaPersonalizzata.Stile == "L03")
                {
                    txt1.MaxLength = 13;
                    txt2.MaxLength = 13;
                    txt3.MaxLength = 13;
                    // L03: two rows plus the date.
                    stcRiga3.Visibility = System.Windows.Visibility.Collapsed;
                    L03.Visibility = System.Windows.Visibility.Visible;
                }
                else if (App.ActiveOrdine.OrdineCopertinaPersonalizzata.Stile == "L04")
                {
                    // L04: a single row of up to 26 characters plus the date.
                    txt1.MaxLength = 26;
                    txt2.MaxLength = 13;
                    txt3.MaxLength = 13;
                    stcRiga2.Visibility = System.Windows.Visibility.Collapsed;
                    stcRiga3.Visibility = System.Windows.Visibility.Collapsed;
                    L04.Visibility = System.Windows.Visibility.Visible;
                }
                else if (App.ActiveOrdine.OrdineCopertinaPersonalizzata.Stile == "L05")
                {
                    // L05: only the third row, 26 characters, with the text anchored to the bottom
                    // and a 10-unit bottom margin.
                    layoutCop2.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                    layoutCop2.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
                    layoutCop2.Margin = new System.Windows.Thickness(layoutCop2.Margin.Left, layoutCop2.Margin.Top, layoutCop2.Margin.Right, 10);
                    txt1.MaxLength = 13;
                    txt2.MaxLength = 13;
                    txt3.MaxLength = 26;
                    stcRiga2.Visibility = System.Windows.Visibility.Collapsed;
                    stcRiga1.Visibility = System.Windows.Visibility.Collapsed;
                    stcData.Visibility = System.Windows.Visibility.Collapsed;
                    L05.Visibility = System.Windows.Visibility.Visible;
                }
                else if (App.ActiveOrdine.OrdineCopertinaPersonalizzata.Stile == "L06")
                {
                    // L06: the two initials boxes, with the text block anchored bottom-right with
                    // 10-unit right and bottom margins.
                    txtN1.MaxLength = 13;
                    txtN2.MaxLength = 13;
                    stcRiga1.Visibility = System.Windows.Visibility.Collapsed;
                    stcRiga2.Visibility = System.Windows.Visibility.Collapsed;
                    stcRiga3.Visibility = System.Windows.Visibility.Collapsed;
                    stcRigaN1.Visibility = System.Windows.Visibility.Visible;
                    stcRigaN2.Visibility = System.Windows.Visibility.Visible;
                    stcData.Visibility = System.Windows.Visibility.Collapsed;
                    viewIniziali.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                    layoutCop2.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
                    layoutCop2.Margin = new System.Windows.Thickness(layoutCop2.Margin.Left, layoutCop2.Margin.Top, 10, 10);
                    layoutCop2.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                    L06.Visibility = System.Windows.Visibility.Visible;
                }
                else if (App.ActiveOrdine.OrdineCopertinaPersonalizzata.Stile == "L07")
                {
                    // L07: the two initials boxes with the initials view centred; the text block
                    // keeps its centred baseline position.
                    txtN1.MaxLength = 13;
                    txtN2.MaxLength = 13;
                    viewIniziali.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                    stcRiga1.Visibility = System.Windows.Visibility.Collapsed;
                    stcRiga2.Visibility = System.Windows.Visibility.Collapsed;
                    stcRiga3.Visibility = System.Windows.Visibility.Collapsed;
                    stcRigaN1.Visibility = System.Windows.Visibility.Visible;
                    stcRigaN2.Visibility = System.Windows.Visibility.Visible;
                    stcData.Visibility = System.Windows.Visibility.Collapsed;
                    L07.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Reopens a pocket's saved cover. Only materials and colours are restored here; the text
        /// boxes and date stay empty as SetStatoComposer left them.
        /// </summary>
        public void Load(CalroBex.LibriElement.Pocket pocket, TipoComposerCopertine Tipo)
        {

            nome1BK = "";
            nome2BK = "";
            nograzie = false;
            tipoComposer = Tipo;
            SetStatoComposer();
            // The pocket's assigned cover is cleared with null and 0, as the order overload does
            // for App.ActiveOrdine.
            App.ActivePocket.AssignCopertina(null, 0);

            imgBack.Visibility = System.Windows.Visibility.Collapsed;
            brdRiepilogo.Visibility = System.Windows.Visibility.Collapsed;
            Formato = pocket.CopertinaPersonalizzataPocket.Formato;

            // Same height fallback as Load(Ordine): explicit Height when the control has not been
            // laid out yet.
            if (this.ActualHeight > 0)
                gridMaster.Height = this.ActualHeight - 120;
            else
                gridMaster.Height = this.Height - 120;

            ((ViewModel.CopertineRP_ViewModel)this.DataContext).CaricaListaMateriali(Formato);

            CalcolaDimesioneFormato(Formato);

            // Saved selections are reapplied only when a cover material was stored.
            if (!string.IsNullOrEmpty(pocket.CopertinaPersonalizzataPocket.MaterialeCopertina))
            {

                ((ViewModel.CopertineRP_ViewModel)this.DataContext).SetMaterialeCopertina(pocket.CopertinaPersonalizzataPocket.MaterialeCopertina, pocket.CopertinaPersonalizzataPocket.MarcaMaterialeCopertina);
                ((ViewModel.CopertineRP_ViewModel)this.DataContext).SetCopertinaFronte(pocket.CopertinaPersonalizzataPocket.ColoreCopertinaFronte);
                ((ViewModel.CopertineRP_ViewModel)this.DataContext).SetCopertinaRetro(pocket.CopertinaPersonalizzataPocket.ColoreCopertinaRetro);
                ((ViewModel.CopertineRP_ViewModel)this.DataContext).SetMaterialeDorso(pocket.CopertinaPersonalizzataPocket.MaterialeDorso, pocket.CopertinaPersonalizzataPocket.MarcaMaterialeDorso);
                ((ViewModel.CopertineRP_ViewModel)this.DataContext).SetDorsoInserto(pocket.CopertinaPersonalizzataPocket.ColoreDorsoInserto);
            }
        }
        
        /// <summary>
        /// Mirrors the list selection onto each item's IsSelect flag so the item templates can show
        /// it. The sender's Tag tells which list fired, so every ListView wired to this handler
        /// needs a non-null Tag.
        /// </summary>
        private void ListView_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            GetScaleFactor();
            foreach (CalroBex.OggettoIEN item in e.RemovedItems)
            {
                item.IsSelect = false;
            }
            foreach (CalroBex.OggettoIEN item in e.AddedItems)
            {
                item.IsSelect = true;
                // Picking a front colour also sets the back colour to the same commercial name, so
                // front and back start out matched.
                if (((System.Windows.Controls.ListView)sender).Tag.ToString() == "Fronte")
                    ((ViewModel.CopertineRP_ViewModel)this.DataContext).SetCopertinaRetro(item.NomeCommerciale);
                else if (((System.Windows.Controls.ListView)sender).Tag.ToString() == "Dorso")
                {
                    // Restores the backed-up names onto the spine insert after a new spine is
                    // chosen; when both backups are empty the insert keeps its own names.
                    if (nome1BK != "" || nome2BK != "")
                    {
                        ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedInserto.Nome1 = nome1BK;
                        ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedInserto.Nome2 = nome2BK;
                    }

                }
            }
        }

        /// <summary>
        /// Keeps IsSelect in step with the embroidery colour list and switches each newly picked
        /// colour's Preview to its Preview1 image.
        /// </summary>
        private void ListViewColor_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            foreach (ViewModel.ColoriTestoInserto item in e.RemovedItems)
            {
                item.IsSelect = false;
            }
            foreach (ViewModel.ColoriTestoInserto item in e.AddedItems)
            {
                item.IsSelect = true;
                item.Preview = item.Preview1;
            }
        }

        /// <summary>
        /// Sizes the preview to the book's proportions. The width is two covers side by side, so
        /// for "20x30" the ratio is (20*2)/30, and a 600-wide preview gets 600 / 1.333 = 450 in
        /// height. Widths above 90 are taken as millimetres and both sides are divided by 10, so
        /// "200x300" behaves like "20x30". The parsed string is the Formato field, not the
        /// parameter.
        /// </summary>
        private void CalcolaDimesioneFormato(string InsertoFormato)
        {
            // Both sides come from the same 'x' split; a non-numeric part parses to 0, and a
            // height of 0 makes the divisor below infinite, so the preview height becomes 0.
            double larghezzaFormato = 0;
            double altezzaFormato = 0;
            double.TryParse(Formato.ToLower().Split('x')[0], out larghezzaFormato);
            double.TryParse(Formato.ToLower().Split('x')[1], out altezzaFormato);
            // The width alone decides the millimetre test, so both sides are divided together;
            // "300x300" becomes 30 by 30.
            if (larghezzaFormato > 90)
            {
                larghezzaFormato = larghezzaFormato / 10;
                altezzaFormato = altezzaFormato / 10;
            }

            ((System.Windows.Controls.Grid)viewCopertina.Child).Height = ((System.Windows.Controls.Grid)viewCopertina.Child).ActualWidth / ((larghezzaFormato * 2) / altezzaFormato);

            ((System.Windows.Controls.Border)grFronte.Parent).BorderThickness = new System.Windows.Thickness(1 / GetScaleFactor());
            ((System.Windows.Controls.Border)grRetro.Parent).BorderThickness = new System.Windows.Thickness(1 / GetScaleFactor());
            ((System.Windows.Controls.Border)grDorso.Parent).BorderThickness = new System.Windows.Thickness(1 / GetScaleFactor());

            // The spine insert is measured with the fixed "7x17" size here, while
            // Inserto_MouseLeftButtonUp passes the selected insert's own format.
            CalcolaDimesione("7x17");

            ((ViewModel.CopertineRP_ViewModel)this.DataContext).Zoom = GetScaleFactor();

            ((ViewModel.CopertineRP_ViewModel)this.DataContext).HeightFont = 2.5 * ((ViewModel.CopertineRP_ViewModel)this.DataContext).Zoom;
            ((ViewModel.CopertineRP_ViewModel)this.DataContext).HeightFont = 2.2 * ((ViewModel.CopertineRP_ViewModel)this.DataContext).Zoom;

            // Setting SelectedFont to null and then to the match forces a change notification even
            // when the same font was already selected. The match is the first font whose text
            // contains "#KuenstlerScript TwoBold"; with no match SelectedFont stays null.
            var f = ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedFont;
            ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedFont = null;
            ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedFont = ((ViewModel.CopertineRP_ViewModel)this.DataContext).FontsRicamo.Where(x => x.ToString().Contains("#KuenstlerScript TwoBold")).FirstOrDefault();

        }

        /// <summary>
        /// Parses the book format and the insert format into width and height values with the same
        /// 'x' split. The millimetre division here applies only to the book width, not to its
        /// height.
        /// </summary>
        private void CalcolaDimesione(string InsertoFormato)
        {
            // An empty Formato returns at once, before any Split could run on it.
            if (Formato == "")
                return;
            // A = larghezza di una rilegatura

            double larghezzaFormato = 0;
            double.TryParse(Formato.ToLower().Split('x')[0], out larghezzaFormato);
            if (larghezzaFormato > 90)
                larghezzaFormato = larghezzaFormato / 10;

            // B = altezza dei fogli
            double altezzaFormato = 0;
            double.TryParse(Formato.ToLower().Split('x')[1], out altezzaFormato);

            // C = larghezza dell'inserto
            double larghezzaInserto = 0;
            double.TryParse(InsertoFormato.ToLower().Split('x')[0], out larghezzaInserto);

            // D =  altezza dell'inserto
            double altezzaInserto = 0;
            double.TryParse(InsertoFormato.ToLower().Split('x')[1], out altezzaInserto);
        }

        /// <summary>
        /// Switches the text style when a style sample is clicked; the sample's Tag names the
        /// style. Everything is first reset to the baseline (all regular rows and the date,
        /// initials hidden, no checkmark, centred text), then the chosen style hides what it does
        /// not use and shows its checkmark.
        /// </summary>
        private void Inserto_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            layoutCop2.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            layoutCop2.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            txt1.MaxLength = 13;
            txt2.MaxLength = 13;
            txt3.MaxLength = 13;

            txtN1.MaxLength = 13;
            txtN2.MaxLength = 13;
            stcRigaN1.Visibility = System.Windows.Visibility.Collapsed;
            stcRigaN2.Visibility = System.Windows.Visibility.Collapsed;
            stcRiga1.Visibility = System.Windows.Visibility.Visible;
            stcRiga2.Visibility = System.Windows.Visibility.Visible;
            stcRiga3.Visibility = System.Windows.Visibility.Visible;
            stcData.Visibility = System.Windows.Visibility.Visible;

            L01.Visibility = System.Windows.Visibility.Collapsed;
            L02.Visibility = System.Windows.Visibility.Collapsed;
            L03.Visibility = System.Windows.Visibility.Collapsed;
            L04.Visibility = System.Windows.Visibility.Collapsed;
            L05.Visibility = System.Windows.Visibility.Collapsed;
            L06.Visibility = System.Windows.Visibility.Collapsed;
            L07.Visibility = System.Windows.Visibility.Collapsed;

            layoutCop2.Margin = new System.Windows.Thickness(4, 0, 4, 0);
            layoutCop2.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            layoutCop2.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;

            if (((System.Windows.FrameworkElement)sender).Tag.ToString() == "L01")
            {
                txt1.MaxLength = 13;
                txt2.MaxLength = 13;
                txt3.MaxLength = 13;
                stcRiga3.Visibility = System.Windows.Visibility.Collapsed;
                stcData.Visibility = System.Windows.Visibility.Collapsed;
                L01.Visibility = System.Windows.Visibility.Visible;
                // MaxLength only limits typing, not text already in the box, so text left over
                // from the 26-character L04 row is split: a 20-character first row keeps its first
                // 13 characters and the remaining 7 replace the second row.
                if (txt1.Text.Length > txt1.MaxLength)
                {
                    string testoRiga1 = txt1.Text;
                    txt1.Text = testoRiga1.Substring(0, txt1.MaxLength);
                    txt2.Text = testoRiga1.Substring(txt1.MaxLength);
                }
            }
            else if (((System.Windows.FrameworkElement)sender).Tag.ToString() == "L02")
            {
                stcData.Visibility = System.Windows.Visibility.Collapsed;
                L02.Visibility = System.Windows.Visibility.Visible;
                if (txt1.Text.Length > txt1.MaxLength)
                {
                    string testoRiga1 = txt1.Text;
                    txt1.Text = testoRiga1.Substring(0, txt1.MaxLength);
                    txt2.Text = testoRiga1.Substring(txt1.MaxLength);
                }
            }
            else if (((System.Windows.FrameworkElement)sender).Tag.ToString() == "L03")
            {
                txt1.MaxLength = 13;
                txt2.MaxLength = 13;
                txt3.MaxLength = 13;
                stcRiga3.Visibility = System.Windows.Visibility.Collapsed;
                L03.Visibility = System.Windows.Visibility.Visible;
                if (txt1.Text.Length > txt1.MaxLength)
                {
                    string testoRiga1 = txt1.Text;
                    txt1.Text = testoRiga1.Substring(0, txt1.MaxLength);
                    txt2.Text = testoRiga1.Substring(txt1.MaxLength);
                }
            }
            else if (((System.Windows.FrameworkElement)sender).Tag.ToString() == "L04")
            {
                txt1.MaxLength = 26;
                txt2.MaxLength = 13;
                txt3.MaxLength = 13;
                // L04 hides the second and third rows and allows 26 characters in the first row,
                // so no split is needed.
                stcRiga1.Visibility = System.Windows.Visibility.Visible;
                stcRiga2.Visibility = System.Windows.Visibility.Collapsed;
                stcRiga3.Visibility = System.Windows.Visibility.Collapsed;

                L04.Visibility = System.Windows.Visibility.Visible;
            }
            else if (((System.Windows.FrameworkElement)sender).Tag.ToString() == "L05")
            {
                // L05 keeps only the third row, with the text at the bottom and a 10-unit bottom
                // margin; HeightFont ends at 7.
                layoutCop2.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
                layoutCop2.Margin = new System.Windows.Thickness(layoutCop2.Margin.Left, layoutCop2.Margin.Top, layoutCop2.Margin.Right, 10);
                txt1.MaxLength = 13;
                txt2.MaxLength = 13;
                txt3.MaxLength = 26;
                stcRiga2.Visibility = System.Windows.Visibility.Collapsed;
                stcRiga1.Visibility = System.Windows.Visibility.Collapsed;
                stcData.Visibility = System.Windows.Visibility.Collapsed;
                L05.Visibility = System.Windows.Visibility.Visible;

                ((ViewModel.CopertineRP_ViewModel)this.DataContext).HeightFont = 9;
                ((ViewModel.CopertineRP_ViewModel)this.DataContext).HeightFont = 7;
            }
            else if (((System.Windows.FrameworkElement)sender).Tag.ToString() == "L06")
            {
                // L06 uses the initials boxes with the initials view aligned right and 10-unit
                // right and bottom margins. Unlike Load(Ordine), the text block's horizontal
                // alignment stays centred here.
                txtN1.MaxLength = 13;
                txtN2.MaxLength = 13;
                stcRiga1.Visibility = System.Windows.Visibility.Collapsed;
                stcRiga2.Visibility = System.Windows.Visibility.Collapsed;
                stcRiga3.Visibility = System.Windows.Visibility.Collapsed;
                stcRigaN1.Visibility = System.Windows.Visibility.Visible;
                stcRigaN2.Visibility = System.Windows.Visibility.Visible;
                stcData.Visibility = System.Windows.Visibility.Collapsed;
                viewIniziali.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                layoutCop2.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
                layoutCop2.Margin = new System.Windows.Thickness(layoutCop2.Margin.Left, layoutCop2.Margin.Top, 10, 10);

                ((ViewModel.CopertineRP_ViewModel)this.DataContext).HeightFont = 9;
                ((ViewModel.CopertineRP_ViewModel)this.DataContext).HeightFont = 7;
                L06.Visibility = System.Windows.Visibility.Visible;
            }
            else if (((System.Windows.FrameworkElement)sender).Tag.ToString() == "L07")
            {
                // L07 uses the initials boxes with the initials view centred and leaves the text
                // block's margin at the baseline.
                txtN1.MaxLength = 13;
                txtN2.MaxLength = 13;
                viewIniziali.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                stcRiga1.Visibility = System.Windows.Visibility.Collapsed;
                stcRiga2.Visibility = System.Windows.Visibility.Collapsed;
                stcRiga3.Visibility = System.Windows.Visibility.Collapsed;
                stcRigaN1.Visibility = System.Windows.Visibility.Visible;
                stcRigaN2.Visibility = System.Windows.Visibility.Visible;
                stcData.Visibility = System.Windows.Visibility.Collapsed;

                L07.Visibility = System.Windows.Visibility.Visible;
                ((ViewModel.CopertineRP_ViewModel)this.DataContext).HeightFont = 9;
                ((ViewModel.CopertineRP_ViewModel)this.DataContext).HeightFont = 7;
            }
            ((ViewModel.CopertineRP_ViewModel)this.DataContext).AggiornaPrezzo();
            // The price is recalculated for the new style, and the insert is then measured with
            // the selected insert's format. This throws if no insert is selected.
            CalcolaDimesione(((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedInserto.Formato);
        }

        /// <summary>
        /// Returns how many times wider viewCopertina is than its child: 800 over 400 gives 2. It
        /// returns NaN when there is no FrameworkElement child, and the result is infinite if the
        /// child's width is still 0.
        /// </summary>
        public double GetScaleFactor()
        {
            if (viewCopertina.Child == null || !(viewCopertina.Child is System.Windows.FrameworkElement)) return double.NaN;
            System.Windows.FrameworkElement f = viewCopertina.Child as System.Windows.FrameworkElement;
            return viewCopertina.ActualWidth / f.ActualWidth;
        }

        /// <summary>
        /// Discards the composed cover after a Yes/No confirmation, then leaves by way of the host
        /// stored in Tag. Answering No returns before anything is changed or any event is raised.
        /// </summary>
        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            bool canOpenScelMat = false;

            //dai l'alert a tutti che le modifiche verrano perse!! attenzione
            if(System.Windows.MessageBox.Show("Attenzione! continuando tutte le modifiche e/o la copertina creata saranno eliminate." + Environment.NewLine + "Continuare?", "Conferma", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.No)
            {
                return;
            }
           
            // Professionale clears the order's personalised cover; Genitori clears the pocket's
            // and, if present, the order's Genitori cover.
            if (tipoComposer == TipoComposerCopertine.Professionale)
            {
                App.ActiveOrdine.OrdineCopertinaPersonalizzata = null;
            }
            else if (tipoComposer == TipoComposerCopertine.Genitori)
            {
                if(App.ActivePocket != null)
                {
                    App.ActivePocket.CopertinaPersonalizzataPocket = null;
                }

                if (App.ActiveOrdine != null)
                {
                    // The comparison uses the enum name "Genitori", the same text Conferma_Click
                    // writes into TipoCopertina, so only a Genitori cover on the order is dropped
                    // and only then does canOpenScelMat become true.
                    if(App.ActiveOrdine.OrdineCopertinaPersonalizzata != null && App.ActiveOrdine.OrdineCopertinaPersonalizzata.TipoCopertina == TipoComposerCopertine.Genitori.ToString())
                    {
                        App.ActiveOrdine.OrdineCopertinaPersonalizzata = null;
                        canOpenScelMat = true; //nel caso di Genitori devo riaprire la selscion dei material perche il flow non è proprio UNISCO
                    }
                }
            }

            // Opened from the cart: Professionale returns to cover selection, a pocket returns to
            // the cart, and an order is sent back to cover selection only when its Genitori cover
            // was just dropped.
            if (this.Tag is TorvoLin.CarrelloView.CarrelloView)
            {
                if (tipoComposer == TipoComposerCopertine.Professionale)
                {
                    //caso in arrivo da Carrello Oridine
                    App.h5Main.ShowSceltaCopertine(App.ActiveOrdine.NodoFormato, CommonData.ProvenienzaOrdine.Carrello);
                }
                else if (App.ActivePocket != null)
                {
                    //caso del Genitori che sceglie la copertina da carrello torno al carrello
                    App.h5Main.ShowCarrello();
                }
                else if(App.ActiveOrdine != null)
                {
                    if(canOpenScelMat)
                    {
                        //caso del GENITORI che arriva da PIU' titoli quindi non mostro il carrello ma riapro il selection job
                        App.h5Main.ShowSceltaCopertine(App.ActiveOrdine.NodoFormato, CommonData.ProvenienzaOrdine.Carrello);
                    }
                        
                }
            }
            else if (this.Tag is System.Windows.Controls.Grid)
            {
                // The factory both stores mainGrid in Tag and adds the control to it, so Tag
                // equals Parent and the composer removes itself; with any other parent it stays in
                // place.
                if (this.Tag == this.Parent)
                {
                    ((System.Windows.Controls.Grid)this.Parent).Children.Remove(this);
                    this.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            else
            {
                // Any other host: when there is no order format (Professionale) or no pocket
                // (Genitori), the composer grid is hidden and a SceltaCopertine host gets its
                // filters back; otherwise cover selection is reopened for the format.
                if (tipoComposer == TipoComposerCopertine.Professionale)
                {
                    if (App.ActiveOrdine.NodoFormato == null)
                    {
                        App.h5Main.GridCopertineRicami.Visibility = System.Windows.Visibility.Collapsed;
                        if (this.Tag is SceltaCopertine)
                        {
                            ((SceltaCopertine)this.Tag).gridFiltri.Visibility = System.Windows.Visibility.Visible;
                            ((SceltaCopertine)this.Tag).imgBack.Visibility = System.Windows.Visibility.Collapsed;
                        }
                    }
                    else
                    {
                        App.h5Main.ShowSceltaCopertine(App.ActiveOrdine.NodoFormato, CommonData.ProvenienzaOrdine.SelectionJob);
                    }
                }
                else if (tipoComposer == TipoComposerCopertine.Genitori)
                {
                    if (App.ActivePocket == null)
                    {
                        App.h5Main.GridCopertineRicami.Visibility = System.Windows.Visibility.Collapsed;
                        
                        if (this.Tag is SceltaCopertine)
                        {
                            ((SceltaCopertine)this.Tag).gridFiltri.Visibility = System.Windows.Visibility.Visible;
                            ((SceltaCopertine)this.Tag).imgBack.Visibility = System.Windows.Visibility.Collapsed;
                        }
                    }
                    else
                    {
                        // The pocket's format id is looked up in the price list; when no node is
                        // found, no navigation happens, but the closed event is still raised.
                        CalroBex.NodoValueFormatoInfo nod = App.Listino.GetNodoByFormato(App.ActivePocket.IdFormato);
                        if (nod != null)
                        {
                            App.h5Main.ShowSceltaCopertine(nod, CommonData.ProvenienzaOrdine.Pocket);
                        }
                    }
                }
            }

            if (CopertineRicamiComposerClosed != null)
                CopertineRicamiComposerClosed(this, new EventArgs());
        }

        /// <summary>
        /// Recalculates the price when a combo changes, but only after the control is loaded, so
        /// selections set during construction and data binding do not trigger it.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (this.IsLoaded)
                ((ViewModel.CopertineRP_ViewModel)this.DataContext).AggiornaPrezzo();
        }

        /// <summary>
        /// Text checks apply only when the embroidery panel is shown, so Genitori covers go
        /// straight to the summary. Each style is identified by its visible checkmark, and the
        /// first line is required except for L05, which hides it.
        /// </summary>
        private void Aggiungi_Al_Carrello_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // brdinserto is hidden by SetStatoComposer for Genitori covers, which is what skips
            // every check below.
            if (brdinserto.Visibility == System.Windows.Visibility.Visible)
            {
                // The first-row check comes first for every style except L05, so the branches
                // below only run once the first row has text.
                if (!L05.IsVisible && txt1.Text.Trim() == "")
                {
                    System.Windows.MessageBox.Show("Inserire la prima riga");
                    txt1.Focus();
                    return;
                }
                else if (L01.IsVisible)
                {
                    // IsVisible is true only when the checkmark and all of its ancestors are
                    // actually shown, unlike the Visibility property that Conferma_Click reads.
                    if (txt2.Text.Trim() == "")
                    {
                        System.Windows.MessageBox.Show("Inserire la secoda riga");
                        txt2.Focus();
                        return;
                    }
                }
                else if (L02.IsVisible)
                {
                    // L02 needs both the second and the third row filled.
                    if (txt2.Text.Trim() == "")
                    {
                        System.Windows.MessageBox.Show("Inserire la secoda riga");
                        txt2.Focus();
                        return;
                    }
                    else if (txt3.Text.Trim() == "")
                    {
                        System.Windows.MessageBox.Show("Inserire la secoda riga");
                        txt3.Focus();
                        return;
                    }
                }
                else if (L03.IsVisible)
                {
                    // L03 needs the second row and a date; d1.Text is the date picker's text box,
                    // so a blank text counts as no date.
                    if (txt2.Text.Trim() == "")
                    {
                        System.Windows.MessageBox.Show("Inserire la secoda riga");
                        txt2.Focus();
                        return;
                    }
                    else if (d1.Text.Trim() == "")
                    {
                        System.Windows.MessageBox.Show("Inserire la data");
                        d1.Focus();
                        return;
                    }
                }
                else if (L04.IsVisible)
                {
                    // L04 has a single row, already checked above, and needs only a date.
                    if (d1.Text.Trim() == "")
                    {
                        System.Windows.MessageBox.Show("Inserire la data");
                        d1.Focus();
                        return;
                    }
                }
            }

            // Passing every check only opens the summary; nothing is saved until Conferma_Click.
            brdRiepilogo.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Back arrow: hides the composer grid in the main window and, when opened from a
        /// SceltaCopertine, brings its filter panel back and hides that view's own back arrow.
        /// </summary>
        private void imgBack_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            App.h5Main.GridCopertineRicami.Visibility = System.Windows.Visibility.Collapsed;
            
            //caso del back da scelta copertine, riporto ai filtri
            if (this.Tag is SceltaCopertine)
            {
                ((SceltaCopertine)this.Tag).gridFiltri.Visibility = System.Windows.Visibility.Visible;
                ((SceltaCopertine)this.Tag).imgBack.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Saves the composed cover. The summary price is stored on the selection view when Tag is
        /// a SceltaCopertine, then a CopertinaProPersonalizzata is built from the ViewModel
        /// selections and the visible style, and finally the composer closes through its host.
        /// </summary>
        private void Conferma_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            App.h5Main.GridCopertineRicami.Visibility = System.Windows.Visibility.Collapsed;

            if (this.Tag is SceltaCopertine)
            {
                ((ViewModel.CopertineVM)((SceltaCopertine)this.Tag).DataContext).CopertinaPersSelezionata = new Manager.CopertinaPersonalizzata();
                ((ViewModel.CopertineVM)((SceltaCopertine)this.Tag).DataContext).CopertinaPersSelezionata.Prezzo = ((ViewModel.CopertineRP_ViewModel)this.DataContext).PrezzoTotale;
            }

            // The accessory record carries the ViewModel's PrezzoTotale as its price and is
            // attached to the selection view's summary only when Tag is a SceltaCopertine.
            Manager.AccessorioProfessionale ap = new Manager.AccessorioProfessionale { Descrizione = "Copertina Ricami Preziosi", IDFormato = 13890, Iniziali = null, Nome = "Copertina Ricami Preziosi", Prezzo = ((ViewModel.CopertineRP_ViewModel)this.DataContext).PrezzoTotale };

            if (this.Tag is SceltaCopertine)
            {
                ((ViewModel.CopertineVM)((SceltaCopertine)this.Tag).DataContext).SelectedRiepilogo.CopertinaPro = ap;
            }

            // Inside this branch the TipoCopertina ternary always yields "Professionale", and in
            // the Genitori branches it always yields "Genitori".
            if (tipoComposer == TipoComposerCopertine.Professionale)
            {
                // Each text field depends on the visible checkmark. L06/L07 take Riga1 and Riga2
                // from the initials boxes, L05 stores an empty Riga1, L04 an empty Riga2, Riga3 is
                // kept only for L02 and L05, and Data only for L03 and L04. Stile is the first
                // visible checkmark, or "L01" if none is visible. Example: L04 with first row
                // "ABC" gives Riga1 "ABC", Riga2 "", Riga3 "" and Stile "L04". ScriptFormato is
                // FormatoLibro, CodiceListino, "PLANCIA|" and FormatoLibro again, so "F" and "C"
                // give "FCPLANCIA|F".
                App.ActiveOrdine.AssignCopertina(null, 0);
                App.ActiveOrdine.OrdineCopertinaPersonalizzata = new CommonData.CopertinaProPersonalizzata
                {
                    TipoCopertina = tipoComposer == TipoComposerCopertine.Professionale ? "Professionale" : tipoComposer == TipoComposerCopertine.Genitori ? "Genitori" : "Ricamo",
                    Formato = Formato,
                    IDFormato = 13890,
                    ScriptFormato = ((ViewModel.CopertineRP_ViewModel)this.DataContext).FormatoLibro + ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedMaterialeCopertina.CodiceListino +  "PLANCIA|" + ((ViewModel.CopertineRP_ViewModel)this.DataContext).FormatoLibro,
                    MaterialeCopertina = ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedMaterialeCopertina.NomeCommerciale,
                    MaterialeCopertinaCliente = ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedMaterialeCopertina.Nome,
                    MaterialeDorso = ((ViewModel.CopertineRP_ViewModel)DataContext).SelectedMaterialeDorso.NomeCommerciale,
                    MaterialeDorsoCliente = ((ViewModel.CopertineRP_ViewModel)DataContext).SelectedMaterialeDorso.Nome,
                    MarcaMaterialeCopertina = ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedMaterialeCopertina.Marca,
                    MarcaMaterialeDorso = ((ViewModel.CopertineRP_ViewModel)DataContext).SelectedMaterialeDorso.Marca,
                    ColoreCopertinaFronte = ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedCopertinaFronte.NomeCommerciale,
                    ColoreCopertinaRetro = ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedCopertinaRetro.NomeCommerciale,
                    ColoreDorsoInserto = ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedDorso.NomeCommerciale,
                    ColoreRicamo = ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedColorRicamo.Descrizione,
                    ColoreCopertinaFronteCliente = ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedCopertinaFronte.Nome,
                    ColoreCopertinaRetroCliente = ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedCopertinaRetro.Nome,
                    ColoreDorsoInsertoCliente = ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedDorso.Nome,
                    ColoreRicamoCliente = ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedColorRicamo.Descrizione,
                    Font = ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedFont.ToString(),
                    Riga1 = (L05.Visibility == System.Windows.Visibility.Visible) ? "" : (L06.Visibility == System.Windows.Visibility.Visible || L07.Visibility == System.Windows.Visibility.Visible) ? txtN1.Text.Trim() : txt1.Text.Trim(),
                    Riga2 = (L04.Visibility == System.Windows.Visibility.Visible) ? "" : (L06.Visibility == System.Windows.Visibility.Visible || L07.Visibility == System.Windows.Visibility.Visible) ? txtN2.Text.Trim() : txt2.Text.Trim(),
                    Riga3 = (L05.Visibility == System.Windows.Visibility.Visible || L02.Visibility == System.Windows.Visibility.Visible) ? txt3.Text.Trim() : "",
                    Data = (L03.Visibility == System.Windows.Visibility.Visible || L04.Visibility == System.Windows.Visibility.Visible) ? d1.Text.Trim() : "",
                    Stile = L01.Visibility == System.Windows.Visibility.Visible ? "L01" : L02.Visibility == System.Windows.Visibility.Visible ? "L02" : L03.Visibility == System.Windows.Visibility.Visible ? "L03" : L04.Visibility == System.Windows.Visibility.Visible ? "L04" : L05.Visibility == System.Windows.Visibility.Visible ? "L05" : L06.Visibility == System.Windows.Visibility.Visible ? "L06" : L07.Visibility == System.Windows.Visibility.Visible ? "L07" : "L01",
                };
            }
            else if (tipoComposer == TipoComposerCopertine.Genitori)
            {
                //collego la copertina all'ordine o pocket
                if (App.ActivePocket != null)
                {
                    // The pocket record stores materials and colours only: no embroidery colour,
                    // font, text rows, date or style, matching Load(Pocket), which restores only
                    // those fields. Any selection read below that is null makes this throw.
                    App.ActivePocket.AssignCopertina(null, 0);

                    App.ActivePocket.CopertinaPersonalizzataPocket = new CommonData.CopertinaProPersonalizzata
                    {
                        TipoCopertina = tipoComposer == TipoComposerCopertine.Professionale ? "Professionale" : tipoComposer == TipoComposerCopertine.Genitori ? "Genitori" : "Ricamo",
                        Formato = Formato,
                        IDFormato = 13890,
                        ScriptFormato = ((ViewModel.CopertineRP_ViewModel)this.DataContext).FormatoLibro + ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedMaterialeCopertina.CodiceListino + "PLANCIA|" + ((ViewModel.CopertineRP_ViewModel)this.DataContext).FormatoLibro,
                        MaterialeCopertina = ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedMaterialeCopertina.NomeCommerciale,
                        MaterialeDorso = ((ViewModel.CopertineRP_ViewModel)DataContext).SelectedMaterialeDorso.NomeCommerciale,
                        MaterialeCopertinaCliente = ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedMaterialeCopertina.Nome,
                        MaterialeDorsoCliente = ((ViewModel.CopertineRP_ViewModel)DataContext).SelectedMaterialeDorso.Nome,

                        MarcaMaterialeCopertina = ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedMaterialeCopertina.Marca,
                        MarcaMaterialeDorso = ((ViewModel.CopertineRP_ViewModel)DataContext).SelectedMaterialeDorso.Marca,
                        ColoreCopertinaFronte = ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedCopertinaFronte.NomeCommerciale,
                        ColoreCopertinaRetro = ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedCopertinaRetro.NomeCommerciale,
                        ColoreDorsoInserto = ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedDorso.NomeCommerciale,
                        ColoreCopertinaFronteCliente = ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedCopertinaFronte.Nome,
                        ColoreCopertinaRetroCliente = ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedCopertinaRetro.Nome,
                        ColoreDorsoInsertoCliente = ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedDorso.Nome,
                    };

                }
                else if (App.ActiveOrdine != null)
                {
                    // Without a pocket, the Genitori cover goes onto the order with the same full
                    // set of fields as the Professionale record, so Load(Ordine) can restore its
                    // text and style.
                    App.ActiveOrdine.AssignCopertina(null, 0);
                    App.ActiveOrdine.OrdineCopertinaPersonalizzata = new CommonData.CopertinaProPersonalizzata
                    {
                        TipoCopertina = tipoComposer == TipoComposerCopertine.Professionale ? "Professionale" : tipoComposer == TipoComposerCopertine.Genitori ? "Genitori" : "Ricamo",
                        Formato = Formato,
                        IDFormato = 13890,
                        ScriptFormato = ((ViewModel.CopertineRP_ViewModel)this.DataContext).FormatoLibro + ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedMaterialeCopertina.CodiceListino + "PLANCIA|" + ((ViewModel.CopertineRP_ViewModel)this.DataContext).FormatoLibro,
                        MaterialeCopertina = ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedMaterialeCopertina.NomeCommerciale,
                        MaterialeDorso = ((ViewModel.CopertineRP_ViewModel)DataContext).SelectedMaterialeDorso.NomeCommerciale,
                        MaterialeCopertinaCliente = ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedMaterialeCopertina.Nome,
                        MaterialeDorsoCliente = ((ViewModel.CopertineRP_ViewModel)DataContext).SelectedMaterialeDorso.Nome,

                        MarcaMaterialeCopertina = ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedMaterialeCopertina.Marca,
                        MarcaMaterialeDorso = ((ViewModel.CopertineRP_ViewModel)DataContext).SelectedMaterialeDorso.Marca,
                        ColoreCopertinaFronte = ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedCopertinaFronte.NomeCommerciale,
                        ColoreCopertinaRetro = ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedCopertinaRetro.NomeCommerciale,
                        ColoreDorsoInserto = ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedDorso.NomeCommerciale,
                        ColoreRicamo = ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedColorRicamo.Descrizione,
                        ColoreCopertinaFronteCliente = ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedCopertinaFronte.Nome,
                        ColoreCopertinaRetroCliente = ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedCopertinaRetro.Nome,
                        ColoreDorsoInsertoCliente = ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedDorso.Nome,
                        ColoreRicamoCliente = ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedColorRicamo.Descrizione,
                        Font = ((ViewModel.CopertineRP_ViewModel)this.DataContext).SelectedFont.ToString(),
                        Riga1 = (L05.Visibility == System.Windows.Visibility.Visible) ? "" : (L06.Visibility == System.Windows.Visibility.Visible || L07.Visibility == System.Windows.Visibility.Visible) ? txtN1.Text.Trim() : txt1.Text.Trim(),
                        Riga2 = (L04.Visibility == System.Windows.Visibility.Visible) ? "" : (L06.Visibility == System.Windows.Visibility.Visible || L07.Visibility == System.Windows.Visibility.Visible) ? txtN2.Text.Trim() : txt2.Text.Trim(),
                        Riga3 = (L05.Visibility == System.Windows.Visibility.Visible || L02.Visibility == System.Windows.Visibility.Visible) ? txt3.Text.Trim() : "",
                        Data = (L03.Visibility == System.Windows.Visibility.Visible || L04.Visibility == System.Windows.Visibility.Visible) ? d1.Text.Trim() : "",
                        Stile = L01.Visibility == System.Windows.Visibility.Visible ? "L01" : L02.Visibility == System.Windows.Visibility.Visible ? "L02" : L03.Visibility == System.Windows.Visibility.Visible ? "L03" : L04.Visibility == System.Windows.Visibility.Visible ? "L04" : L05.Visibility == System.Windows.Visibility.Visible ? "L05" : L06.Visibility == System.Windows.Visibility.Visible ? "L06" : L07.Visibility == System.Windows.Visibility.Visible ? "L07" : "L01",
                    };
                }
            }

            //hide main gride
            if (this.Tag is SceltaCopertine)
            {
                ((SceltaCopertine)this.Tag).AssegnaCopertinaPro(false);
            }

            // Opened from the cart, the cart view is shown again after saving.
            if (this.Tag is TorvoLin.CarrelloView.CarrelloView)
            {
                App.h5Main.ShowCarrello();
            }

            

            // As in Button_Click, the composer removes itself only when it is a direct child of
            // the grid held in Tag.
            if (this.Tag is System.Windows.Controls.Grid)
            {
                if (this.Tag == this.Parent)
                {
                    ((System.Windows.Controls.Grid)this.Parent).Children.Remove(this);
                    this.Visibility = System.Windows.Visibility.Collapsed;
                }
            }

            if (CopertineRicamiComposerClosed != null)
                CopertineRicamiComposerClosed(this, new EventArgs());
        }
        
        /// <summary>
        /// Closes the summary only; all selections and text stay as they are for further editing.
        /// </summary>
        private void Annulla_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            brdRiepilogo.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Passes the link's URI to Process.Start.
            System.Diagnostics.Process.Start(e.Uri.ToString());
        }

        private void UserControl_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Puts the editor into its starting state: text block centred with 4-unit side margins,
        /// every cover colour choice visible, all text and the date cleared, L01 layout with
        /// 13-character limits. tipoComposer must already be set because the Genitori check at the
        /// end depends on it.
        /// </summary>
        private void SetStatoComposer()
        {
            layoutCop2.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            layoutCop2.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            layoutCop2.Margin = new System.Windows.Thickness(4, 0, 4, 0);
            foreach (System.Windows.UIElement g in gridColorCopertine.Children)
                g.Visibility = System.Windows.Visibility.Visible;

            txt1.Text = "";
            txt2.Text = "";
            txt3.Text = "";
            txtN1.Text = "";
            txtN2.Text = "";
            d1.SelectedDate = null;
            // The date labels in the preview go back to today's date, even though the date picker
            // itself is cleared.
            txtDataL04.Text = txtDataL03.Text = System.DateTime.Now.ToShortDateString();
            stcRiga1.Visibility = System.Windows.Visibility.Visible;
            stcRiga2.Visibility = System.Windows.Visibility.Visible;
            stcRiga3.Visibility = System.Windows.Visibility.Collapsed;
            stcRigaN1.Visibility = System.Windows.Visibility.Collapsed;
            stcRigaN2.Visibility = System.Windows.Visibility.Collapsed;
            stcData.Visibility = System.Windows.Visibility.Collapsed;
            L01.Visibility = System.Windows.Visibility.Visible;
            L02.Visibility = System.Windows.Visibility.Collapsed;
            L03.Visibility = System.Windows.Visibility.Collapsed;
            L04.Visibility = System.Windows.Visibility.Collapsed;
            L05.Visibility = System.Windows.Visibility.Collapsed;
            L06.Visibility = System.Windows.Visibility.Collapsed;
            L07.Visibility = System.Windows.Visibility.Collapsed;
            txt1.MaxLength = 13;
            txt2.MaxLength = 13;
            txt3.MaxLength = 13;
            txtN1.MaxLength = 13;
            txtN2.MaxLength = 13;

            // Genitori covers hide the embroidery panel and every row except the first; other
            // types show the panel. Hiding brdinserto also turns off the text checks in
            // Aggiungi_Al_Carrello_Click.
            if(tipoComposer == TipoComposerCopertine.Genitori)
            {
                brdinserto.Visibility = System.Windows.Visibility.Collapsed;
                stcRiga2.Visibility = System.Windows.Visibility.Collapsed;
                stcRiga3.Visibility = System.Windows.Visibility.Collapsed;
                stcData.Visibility = System.Windows.Visibility.Collapsed;
                stcRigaN2.Visibility = System.Windows.Visibility.Collapsed;
                stcRigaN1.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                brdinserto.Visibility = System.Windows.Visibility.Visible;
            }
        }

        private void TextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
        }
        
        private void CheckBox_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Copies the initials boxes into the first two rows and builds the initials preview in
        /// txt4 from their first letters in upper case: "abc" and "def" give "A.D.", and an empty
        /// box adds nothing, so "abc" alone gives "A.".
        /// </summary>
        private void Txt1_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            txt1.Text = txtN1.Text;
            txt2.Text = txtN2.Text;
            txt4.Text = "";
            if (txtN1.Text != "")
                txt4.Text += txtN1.Text.Substring(0,1).ToUpper() + ".";
            if (txtN2.Text != "")
                txt4.Text += txtN2.Text.Substring(0, 1).ToUpper() + ".";
        }
    }
}

#pragma warning restore 1591
