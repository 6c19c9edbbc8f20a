/*
 * Shows a full-size overlay in which the user builds a custom book cover (cover and spine
 * materials, front, back and spine colours, and an optional insert with text) and stores the
 * result on the active order or pocket. A static CreateCopertineIENComposer overload sizes the
 * control to a host Grid, runs one layout pass, calls the matching Load and then adds the control
 * on top of the grid. Load resets the per-session fields, loads the material lists into the
 * CopertineIEN_ViewModel DataContext and sizes the preview, and it replays any saved choices. The
 * UI handlers then push choices into the view model and resize the insert preview through
 * CalcolaDimesione, which needs Formato to be set and uses GetScaleFactor. Conferma_Click copies
 * the view model into a CopertinaProPersonalizzata record and Button_Click discards it; both then
 * act on the host held in Tag and raise CopertineIENComposerClosed.
 */
using TorvoLin.ViewModel;
using CalroBex;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TorvoLin.MyUserControl
{
    /// <summary>
    /// Logica di interazione per CopertineIENComposer.xaml
    /// </summary>
    public partial class CopertineIENComposer : UserControl
    {
        /// <summary>
        /// Raised at the end of Button_Click and Conferma_Click, after the cover record and any
        /// navigation have been handled, so subscribers see the final state.
        /// </summary>
        public event EventHandler CopertineIENComposerClosed;

        /// <summary>
        /// Set by each Load; it decides which record Conferma_Click writes, which layout
        /// SetStatoComposer applies, and whether a front colour is copied to the back.
        /// </summary>
        TipoComposerCopertine tipoComposer;

        /// <summary>
        /// Set by CheckBox_Checked and cleared by CheckBox_Unchecked and by each Load; while it is
        /// true, ListView_SelectionChanged puts NoGrazie back on the insert after a spine choice.
        /// </summary>
        bool nograzie;

        /// <summary>
        /// Book size written as "BASExDIM", e.g. "300x300"; CalcolaDimesione returns early while it
        /// is empty, and both sizing methods expect an 'x' so that the split yields two parts.
        /// </summary>
        String Formato = "";

        /// <summary>
        /// Copies of the insert names taken while the user types; ListView_SelectionChanged writes
        /// them back after a spine choice when either one is non-empty, so typed names carry over.
        /// Each Load clears them.
        /// </summary>
        String nome1BK = "";
        String nome2BK = "";

        public CopertineIENComposer()
        {
            // The named elements used below, such as gridMaster, viewCopertina and brdInserto,
            // exist only after this call.
            InitializeComponent();
        }

        /// <summary>
        /// Overload for a bare format. It sizes the overlay to mainGrid's last laid-out size and
        /// forces a measure and arrange so that ActualHeight and the children's ActualWidth hold
        /// values before Load reads them. Spans of 100 let it cover every row and column, and the
        /// Z-index of 5000 lifts it above its siblings.
        /// </summary>
        public static CopertineIENComposer CreateCopertineIENComposer(String Formato, TipoComposerCopertine Tipo, Grid mainGrid)
        {
            CopertineIENComposer Copertine = new CopertineIENComposer();

            // ActualWidth and ActualHeight come from the grid's last layout pass and are 0 if the
            // grid has not been laid out yet.
            Copertine.Width = mainGrid.ActualWidth;
            Copertine.Height = mainGrid.ActualHeight;
            Copertine.Measure(CommonData.Utility.SizeSafe(Copertine.Width, Copertine.Height));
            Copertine.Arrange(new Rect(CommonData.Utility.SizeSafe(Copertine.Width, Copertine.Height)));
            // Load runs before Tag is assigned below, so the SceltaCopertine branch in Load does
            // not see mainGrid.
            Copertine.Load(Formato, Tipo);
            // Tag records the host grid; Button_Click and Conferma_Click remove the control only
            // when Tag equals Parent, which holds after the Add below.
            Copertine.Tag = mainGrid;
            Grid.SetColumnSpan(Copertine, 100);
            Grid.SetRowSpan(Copertine, 100);
            Panel.SetZIndex(Copertine, 5000);

            mainGrid.Children.Add(Copertine);

            return Copertine;
        }

        /// <summary>
        /// Overload for an order: same steps, but Load takes the format from the order's custom
        /// cover and restores the choices saved there.
        /// </summary>
        public static CopertineIENComposer CreateCopertineIENComposer(CalroBex.StoreElement.Ordine ord, TipoComposerCopertine Tipo, Grid mainGrid)
        {
            CopertineIENComposer Copertine = new CopertineIENComposer();

            Copertine.Width = mainGrid.ActualWidth;
            Copertine.Height = mainGrid.ActualHeight;
            Copertine.Measure(CommonData.Utility.SizeSafe(Copertine.Width, Copertine.Height));
            Copertine.Arrange(new Rect(CommonData.Utility.SizeSafe(Copertine.Width, Copertine.Height)));
            // Load runs before Tag and the Add, as in the other overloads.
            Copertine.Load(ord, Tipo);
            Copertine.Tag = mainGrid;
            Grid.SetColumnSpan(Copertine, 100);
            Grid.SetRowSpan(Copertine, 100);
            Panel.SetZIndex(Copertine, 5000);

            mainGrid.Children.Add(Copertine);

            return Copertine;
        }

        /// <summary>
        /// Overload for a pocket: same steps, with Load reading the pocket's
        /// CopertinaPersonalizzataPocket.
        /// </summary>
        public static CopertineIENComposer CreateCopertineIENComposer(CalroBex.LibriElement.Pocket pocket, TipoComposerCopertine Tipo, Grid mainGrid)
        {
            CopertineIENComposer Copertine = new CopertineIENComposer();

            Copertine.Width = mainGrid.ActualWidth;
            Copertine.Height = mainGrid.ActualHeight;
            Copertine.Measure(CommonData.Utility.SizeSafe(Copertine.Width, Copertine.Height));
            Copertine.Arrange(new Rect(CommonData.Utility.SizeSafe(Copertine.Width, Copertine.Height)));
            // Load runs before Tag and the Add, as in the other overloads.
            Copertine.Load(pocket, Tipo);
            Copertine.Tag = mainGrid;
            Grid.SetColumnSpan(Copertine, 100);
            Grid.SetRowSpan(Copertine, 100);
            Panel.SetZIndex(Copertine, 5000);

            mainGrid.Children.Add(Copertine);

            return Copertine;
        }

        /// <summary>
        /// Loads from a format string. When Tag is a SceltaCopertine inside a BookComposer, it
        /// clears that view's selection state, hides it and raises this control to Z-index 12000.
        /// It retargets Tag to the BookComposer's mainGrid and, for Professionale, seeds the active
        /// order with a cover holding only this format, opens a Full composer on that grid and
        /// returns. Otherwise it sizes gridMaster, loads the materials for the format and sizes the
        /// preview.
        /// </summary>
        public void Load(String Formato, TipoComposerCopertine Tipo)
        {
            nome1BK = "";
            nome2BK = "";

            nograzie = false;
            tipoComposer = Tipo;

            brdRiepilogo.Visibility = Visibility.Collapsed;
            this.Formato = Formato;

            if (Tag is SceltaCopertine)
            {
                (((SceltaCopertine)Tag).DataContext as CopertineVM).SelectedCopertinaPro = null;
                (((SceltaCopertine)Tag).DataContext as CopertineVM).ColoriCopertinePro = null;
                (((SceltaCopertine)Tag).DataContext as CopertineVM).CopertinaSelezionata = null;
                // The redirect happens only when a BookComposer ancestor exists; a SceltaCopertine
                // with no such ancestor falls through to the normal loading below.
                if (CommonData.FindHelper.TryFindParent<Composer.BookComposer>(Tag as SceltaCopertine) != null)
                {
                    // The ancestor is looked up again to get the grid the nested composer is
                    // attached to.
                    Grid g = (CommonData.FindHelper.TryFindParent<Composer.BookComposer>(Tag as SceltaCopertine).mainGrid);
                    (Tag as SceltaCopertine).Visibility = Visibility.Collapsed;
                    Panel.SetZIndex(this, 12000);
                    Tag = g;
                    if(tipoComposer == TipoComposerCopertine.Professionale)
                    {
                        // The record carries only Formato, which Load(Ordine, ...) of the nested
                        // composer reads as its format.
                        App.ActiveOrdine.OrdineCopertinaPersonalizzata = new CommonData.CopertinaProPersonalizzata() { Formato = Formato };
                        // The nested composer receives g as its Tag, so its own close and confirm
                        // remove it from g.
                        CopertineIENComposer.CreateCopertineIENComposer(App.ActiveOrdine, TipoComposerCopertine.Full, g);
                    }
                    // Returns before gridMaster is sized or any material list is loaded, so this
                    // instance has no lists of its own on this path.
                    return;
                }
            }
            // gridMaster gets the control height less 120; e.g. an ActualHeight of 900 gives 780.
            // This overload uses ActualHeight without the fallback to Height that the other two
            // use.
            gridMaster.Height = ActualHeight - 120;

            (this.DataContext as CopertineIEN_ViewModel).CaricaListaMateriali(Formato);

            // Sizes the preview only after the lists are loaded.
            CalcolaDimesioneFormato(Formato);

        }

        /// <summary>
        /// Loads from an order. It clears the active order's standard cover, takes the format from
        /// ord's custom cover (so OrdineCopertinaPersonalizzata must be non-null), sizes gridMaster
        /// and loads the lists. When a cover material is saved, it replays the choices read from
        /// App.ActiveOrdine rather than from ord, in this order: cover material, front, back, spine
        /// material, spine colour, insert. It then sizes the insert and sets the text-type radios.
        /// </summary>
        public void Load(CalroBex.StoreElement.Ordine ord, TipoComposerCopertine Tipo)
        {
            nome1BK = "";
            nome2BK = "";

            nograzie = false;
            tipoComposer = Tipo;
            // Drops any standard cover before the custom one is edited; Conferma_Click makes the
            // same call before storing.
            App.ActiveOrdine.AssignCopertina(null, 0);

            imgBack.Visibility = Visibility.Collapsed;
            brdRiepilogo.Visibility = Visibility.Collapsed;
            Formato = ord.OrdineCopertinaPersonalizzata.Formato;

            // ActualHeight is 0 before the control is laid out; the Height set by Create is used
            // then, e.g. 900 gives 780.
            if(ActualHeight>0)
            {
                gridMaster.Height = ActualHeight - 120;
            }
            else
            {
                gridMaster.Height = Height - 120;
            }

            (this.DataContext as CopertineIEN_ViewModel).CaricaListaMateriali(Formato);

            CalcolaDimesioneFormato(Formato);

            // Restores only when the saved cover names a material; a cover with an empty material
            // keeps the view model's defaults.
            if (!String.IsNullOrEmpty(App.ActiveOrdine.OrdineCopertinaPersonalizzata.MaterialeCopertina))
            {
                (this.DataContext as CopertineIEN_ViewModel).SetMaterialeCopertina(App.ActiveOrdine.OrdineCopertinaPersonalizzata.MaterialeCopertina, App.ActiveOrdine.OrdineCopertinaPersonalizzata.MarcaMaterialeCopertina);
                (this.DataContext as CopertineIEN_ViewModel).SetCopertinaFronte(App.ActiveOrdine.OrdineCopertinaPersonalizzata.ColoreCopertinaFronte);
                (this.DataContext as CopertineIEN_ViewModel).SetCopertinaRetro(App.ActiveOrdine.OrdineCopertinaPersonalizzata.ColoreCopertinaRetro);

                (this.DataContext as CopertineIEN_ViewModel).SetMaterialeDorso(App.ActiveOrdine.OrdineCopertinaPersonalizzata.MaterialeDorso, App.ActiveOrdine.OrdineCopertinaPersonalizzata.MarcaMaterialeDorso);
                (this.DataContext as CopertineIEN_ViewModel).SetDorsoInserto(App.ActiveOrdine.OrdineCopertinaPersonalizzata.ColoreDorsoInserto);

                (this.DataContext as CopertineIEN_ViewModel).SetInserto(App.ActiveOrdine.OrdineCopertinaPersonalizzata.Stile,
                    App.ActiveOrdine.OrdineCopertinaPersonalizzata.ColoreStile,
                    App.ActiveOrdine.OrdineCopertinaPersonalizzata.TipoInserto,
                    App.ActiveOrdine.OrdineCopertinaPersonalizzata.TipoScritta,
                    App.ActiveOrdine.OrdineCopertinaPersonalizzata.Nome1,
                    App.ActiveOrdine.OrdineCopertinaPersonalizzata.Nome2);

                // Sizes the insert from the restored format, overriding the "7x17" default set by
                // CalcolaDimesioneFormato above; SetInserto must leave SelectedInserto non-null
                // with a "BxD" format.
                CalcolaDimesione((this.DataContext as CopertineIEN_ViewModel).SelectedInserto.Formato);
                // TipoTesto 1 checks rIniziali and any other value checks rCompleto, the same 1/2
                // code the selection handlers write.
                rIniziali.IsChecked = ((this.DataContext as CopertineIEN_ViewModel).SelectedInserto.TipoTesto == 1);
                rCompleto.IsChecked = !rIniziali.IsChecked;
            }
        }

        /// <summary>
        /// Same as the order overload, but every saved value is read from the passed pocket's
        /// CopertinaPersonalizzataPocket, while the standard cover is cleared on App.ActivePocket.
        /// </summary>
        public void Load(CalroBex.LibriElement.Pocket pocket, TipoComposerCopertine Tipo)
        {
            nome1BK = "";
            nome2BK = "";

            nograzie = false;
            tipoComposer = Tipo;
            // Drops the pocket's standard cover before the custom one is edited.
            App.ActivePocket.AssignCopertina(null, 0);

            imgBack.Visibility = Visibility.Collapsed;
            brdRiepilogo.Visibility = Visibility.Collapsed;
            Formato = pocket.CopertinaPersonalizzataPocket.Formato;

            // Falls back to the Height set by Create while the control has no ActualHeight.
            if (ActualHeight > 0)
            {
                gridMaster.Height = ActualHeight - 120;
            }
            else
            {
                gridMaster.Height = Height - 120;
            }

            (this.DataContext as CopertineIEN_ViewModel).CaricaListaMateriali(Formato);

            CalcolaDimesioneFormato(Formato);

            // Restores only when the pocket's saved cover names a material.
            if (!String.IsNullOrEmpty(pocket.CopertinaPersonalizzataPocket.MaterialeCopertina))
            {
                (this.DataContext as CopertineIEN_ViewModel).SetMaterialeCopertina(pocket.CopertinaPersonalizzataPocket.MaterialeCopertina, pocket.CopertinaPersonalizzataPocket.MarcaMaterialeCopertina);
                (this.DataContext as CopertineIEN_ViewModel).SetCopertinaFronte(pocket.CopertinaPersonalizzataPocket.ColoreCopertinaFronte);
                (this.DataContext as CopertineIEN_ViewModel).SetCopertinaRetro(pocket.CopertinaPersonalizzataPocket.ColoreCopertinaRetro);

                (this.DataContext as CopertineIEN_ViewModel).SetMaterialeDorso(pocket.CopertinaPersonalizzataPocket.MaterialeDorso, pocket.CopertinaPersonalizzataPocket.MarcaMaterialeDorso);
                (this.DataContext as CopertineIEN_ViewModel).SetDorsoInserto(pocket.CopertinaPersonalizzataPocket.ColoreDorsoInserto);

                (this.DataContext as CopertineIEN_ViewModel).SetInserto(pocket.CopertinaPersonalizzataPocket.Stile,
                    pocket.CopertinaPersonalizzataPocket.ColoreStile,
                    pocket.CopertinaPersonalizzataPocket.TipoInserto,
                    pocket.CopertinaPersonalizzataPocket.TipoScritta,
                    pocket.CopertinaPersonalizzataPocket.Nome1,
                    pocket.CopertinaPersonalizzataPocket.Nome2);

                // Replaces the "7x17" default with the restored insert format.
                CalcolaDimesione((this.DataContext as CopertineIEN_ViewModel).SelectedInserto.Formato);
                rIniziali.IsChecked = ((this.DataContext as CopertineIEN_ViewModel).SelectedInserto.TipoTesto == 1);
                rCompleto.IsChecked = !rIniziali.IsChecked;
            }
        }

        /// <summary>
        /// Handles choices in the material and colour lists, which are told apart by each
        /// ListView's Tag. Removed and added OggettoIEN items get IsSelect cleared or set. For
        /// Genitori a front choice is copied to the back. A choice in the "Dorso" list puts the
        /// state held by this control back onto SelectedInserto: text type from the radios,
        /// NoGrazie for Genitori or when the checkbox is set, and any backed-up names.
        /// </summary>
        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            double dscale = GetScaleFactor();

            // The foreach cast requires every item in these lists to be an OggettoIEN.
            foreach (OggettoIEN d in e.RemovedItems)
                d.IsSelect = false;

            // Each ListView must carry a non-null Tag for the checks below.
            foreach (OggettoIEN a in e.AddedItems)
            {
                a.IsSelect = true;

                // For Genitori, choosing front colour X calls SetCopertinaRetro with X's
                // NomeCommerciale, so the back always matches. In that case the Dorso branch is
                // skipped, and a "Fronte" choice for any other type matches neither branch.
                if (tipoComposer == TipoComposerCopertine.Genitori && (sender as ListView).Tag.ToString() == "Fronte")
                {
                    //il retro deve essere sempre uguale al fronte
                    (this.DataContext as CopertineIEN_ViewModel).SetCopertinaRetro(a.NomeCommerciale);
                }
                else if ((sender as ListView).Tag.ToString() == "Dorso")
                {
                    (this.DataContext as CopertineIEN_ViewModel).SelectedInserto.TipoTesto = (rIniziali.IsChecked == true) ? 1 : 2;

                    // Genitori covers never keep an insert; SetStatoComposer also sets NoGrazie
                    // and hides the insert panel.
                    if (tipoComposer == TipoComposerCopertine.Genitori)(this.DataContext as CopertineIEN_ViewModel).SelectedInserto.NoGrazie = true;

                    // Only names typed since the last Load are restored; empty backups leave the
                    // insert's names as they are.
                    if (nome1BK != "" || nome2BK != "")
                    {
                        (this.DataContext as CopertineIEN_ViewModel).SelectedInserto.Nome1 = nome1BK;
                        (this.DataContext as CopertineIEN_ViewModel).SelectedInserto.Nome2 = nome2BK;
                    }

                    // nograzie is true only while the checkbox is checked.
                    if (nograzie)
                        (this.DataContext as CopertineIEN_ViewModel).SelectedInserto.NoGrazie = true;
                }
            }
        }

        /// <summary>
        /// Insert text colour list: flags the chosen ColoriTestoInserto and sets its preview image
        /// to match the current text type.
        /// </summary>
        private void ListViewColor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (ColoriTestoInserto d in e.RemovedItems)
                d.IsSelect = false;

            foreach (ColoriTestoInserto a in e.AddedItems)
            {
                a.IsSelect = true;
                // Initials use Preview1; full text uses Preview2, or Preview1 when Preview2 is
                // null.
                a.Preview = (rIniziali.IsChecked == true) ? a.Preview1 : (a.Preview2 == null ? a.Preview1 : a.Preview2);
            }
        }

        /// <summary>
        /// Sizes the book preview. It parses Formato, sets the preview grid's height so that its
        /// aspect matches an open cover two bases wide, and sets 1-pixel borders corrected for the
        /// container's scale. It then sizes the insert at "7x17". Example: "30x30" gives a ratio of
        /// (30*2)/30 = 2, so a preview grid 600 wide gets a height of 300.
        /// </summary>
        private void CalcolaDimesioneFormato(String InsertoFormato)
        {
            double dbase = 0;
            double ddim = 0;
            // TryParse leaves 0 when a part is not a number in the current culture.
            double.TryParse(Formato.ToLower().Split('x')[0], out dbase);
            double.TryParse(Formato.ToLower().Split('x')[1], out ddim);

            // Base values above 90 are read as tenths, so "300x300" becomes 30x30. The same rule is
            // repeated in CalcolaDimesione, and both copies must stay in step.
            if (dbase > 90)
            {
                // Both parts are divided, so the ratio below stays the same; e.g. "300x300" and
                // "30x30" both give 2.
                dbase = dbase / 10.0f;
                ddim = ddim / 10.0f;
            }

            (viewCopertina.Child as Grid).Height = (viewCopertina.Child as Grid).ActualWidth / ((dbase * 2) / ddim);

            (grFronte.Parent as Border).BorderThickness = new Thickness(1 / GetScaleFactor());
            (grRetro.Parent as Border).BorderThickness = new Thickness(1 / GetScaleFactor());
            (grDorso.Parent as Border).BorderThickness = new Thickness(1 / GetScaleFactor());

            // Every format load resets the insert preview to 7x17, whatever
            // SelectedInserto.Formato holds; the restore paths in Load then size it again from the
            // saved format.
            CalcolaDimesione("7x17");

        }


        //a33- dimensiona l'effettovisione sulla copertina del libro
        // quindi identifica se scelto 7x17, o 4x20/9*9
        private void CalcolaDimesione(String InsertoFormato)
        {
            // Until a Load sets Formato the field is empty and nothing is sized.
            if (Formato == "")
                return;

            // Only the base of the book is used; it is the length the front panel's width stands
            // for.
            double dbase = 0;
            double.TryParse(Formato.ToLower().Split('x')[0], out dbase);

            // Same tenths rule as in CalcolaDimesioneFormato; e.g. 300 becomes 30.
            if (dbase > 90)
                dbase = dbase/10.0f;

            double ddim = 0;
            double.TryParse(Formato.ToLower().Split('x')[1], out ddim);

            double dInsBase = 0;
            double.TryParse(InsertoFormato.ToLower().Split('x')[0], out dInsBase);

            double dInsDim = 0;
            double.TryParse(InsertoFormato.ToLower().Split('x')[1], out dInsDim);

            // The insert keeps its real proportion to the front panel. Example: book "300x300",
            // insert "7x17", grFronte 200 wide: base 30, height 200*7/30 ≈ 46.7, width 200*17/30 ≈
            // 113.3. Before layout grFronte's ActualWidth is 0 and the insert gets zero size.
            brdInserto.Height = ((grFronte.ActualWidth * dInsBase) / dbase);
            brdInserto.Width = ((grFronte.ActualWidth * dInsDim) / dbase);
            // Dividing by the scale factor keeps about 4 screen pixels of radius and 1 of border
            // once the container scales the content; e.g. a scale of 0.5 gives a radius of 8 in
            // content units. A NaN scale yields NaN values.
            brdInserto.CornerRadius = new CornerRadius(4 / GetScaleFactor());
            brdInserto.BorderThickness = new Thickness(1 / GetScaleFactor());
        }

        /// <summary>
        /// Clicking one of the insert-size borders: its Tag string, e.g. "9x9", becomes the insert
        /// format, the price is recomputed and the preview is resized.
        /// </summary>
        private void Inserto_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            (this.DataContext as CopertineIEN_ViewModel).SelectedInserto.Formato = (sender as Border).Tag.ToString();
            (this.DataContext as CopertineIEN_ViewModel).AggiornaPrezzo();

            CalcolaDimesione((this.DataContext as CopertineIEN_ViewModel).SelectedInserto.Formato);
        }

        /// <summary>
        /// Ratio of viewCopertina's rendered width to its child's width, i.e. how far the container
        /// scales the content; e.g. 300/600 = 0.5. Returns NaN when there is no FrameworkElement
        /// child, and the result is infinite while the child's width is 0.
        /// </summary>
        public double GetScaleFactor()
        {
            if (viewCopertina.Child == null || !(viewCopertina.Child is FrameworkElement)) return double.NaN;

            FrameworkElement fe = viewCopertina.Child as FrameworkElement;

            return viewCopertina.ActualWidth / fe.ActualWidth;
        }

        /// <summary>
        /// Sets nograzie so that later spine choices keep NoGrazie, then resizes the insert and
        /// reprices.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            nograzie = true;
            CalcolaDimesione((this.DataContext as CopertineIEN_ViewModel).SelectedInserto.Formato);
            (this.DataContext as CopertineIEN_ViewModel).AggiornaPrezzo();
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // Each radio button's Tag must parse as an integer; Convert.ToInt32 throws otherwise.
            Int32 iTipo = Convert.ToInt32((sender as RadioButton).Tag.ToString());

            // Skips the update while there is no insert yet.
            if ((this.DataContext as CopertineIEN_ViewModel).SelectedInserto != null)
            {
                (this.DataContext as CopertineIEN_ViewModel).SelectedInserto.TipoTesto = Convert.ToInt32((sender as RadioButton).Tag.ToString());
                // Writes the radio's Tag code into TipoTesto and resizes the insert with its
                // current format.
                CalcolaDimesione((this.DataContext as CopertineIEN_ViewModel).SelectedInserto.Formato);
            }
        }

        /// <summary>
        /// Reset button. After a Yes/No confirmation, it drops the custom cover for the current
        /// type, then acts on the host in Tag: the cart, a host Grid, or the cover-choice flow.
        /// Finally it raises the closed event. Answering No leaves everything unchanged.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Becomes true only when an order's Genitori cover is dropped; on the cart path it
            // decides whether cover choice is shown again.
            bool reinit = false;
            if (MessageBox.Show("Attenzione! continuando tutte le modifiche e/o la copertina creata saranno eliminate." + Environment.NewLine + "Continuare?", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                return;

            // Professionale drops the order's cover; Genitori drops the pocket's cover and also
            // the order's cover, but only when that one is of type "Genitori".
            if (tipoComposer == TipoComposerCopertine.Professionale)
            {
                App.ActiveOrdine.OrdineCopertinaPersonalizzata = null;
            }
            else if (tipoComposer == TipoComposerCopertine.Genitori)
            {
                // App.ActivePocket is null-checked here and below; the Professionale branch relies
                // on App.ActiveOrdine being set.
                if (App.ActivePocket != null)
                    App.ActivePocket.CopertinaPersonalizzataPocket = null;

                // A Professionale cover on the order stays in place when a Genitori composer is
                // reset.
                if (App.ActiveOrdine != null && App.ActiveOrdine.OrdineCopertinaPersonalizzata != null && App.ActiveOrdine.OrdineCopertinaPersonalizzata.TipoCopertina == "Genitori")
                {
                    App.ActiveOrdine.OrdineCopertinaPersonalizzata = null;
                    // Marks that an order cover was removed, which the cart branch checks.
                    reinit = true;
                }
            }

            // The checks run in order: cart host, then a Grid host (as set by Create), then the
            // composer type.
            if (Tag is CarrelloView.CarrelloView)
            {
                // From the cart, a Professionale cover goes back to cover choice for the order's
                // format, with Carrello as the origin.
                if (tipoComposer == TipoComposerCopertine.Professionale)
                {
                    App.h5Main.ShowSceltaCopertine(App.ActiveOrdine.NodoFormato, CommonData.ProvenienzaOrdine.Carrello);
                }
                else
                {
                    // A pocket takes precedence over an order; with a pocket, the cart is shown
                    // again.
                    if (App.ActivePocket != null)
                    {
                        // Returns to the cart after the pocket's cover is dropped.
                        App.h5Main.ShowCarrello();
                    }
                    else if (App.ActiveOrdine != null)
                    {
                        // When no Genitori order cover was removed, nothing is shown on this path.
                        if (reinit)
                            App.h5Main.ShowSceltaCopertine(App.ActiveOrdine.NodoFormato, CommonData.ProvenienzaOrdine.Carrello);
                    }

                }
            }
            else if (Tag is Grid)
            {
                // Removal happens only while Tag is still the direct parent; a Tag retargeted to
                // another grid leaves the control in place.
                if (Tag == Parent)
                {
                    (Parent as Grid).Children.Remove(this);
                    // Collapsing also fires IsVisibleChanged, which SetStatoComposer ignores while
                    // IsVisible is false.
                    this.Visibility = Visibility.Collapsed;
                }
            }
            else if (tipoComposer == TipoComposerCopertine.Professionale)
            {
                // With no NodoFormato there is no choice view to return to, so the main window's
                // composer grid is hidden and the host's filters are shown again.
                if (App.ActiveOrdine.NodoFormato == null)
                {
                    // Same as the back button's steps in imgBack_MouseLeftButtonDown.
                    App.h5Main.GridCopertineIEN.Visibility = Visibility.Collapsed;
                    if (Tag is SceltaCopertine)
                    {
                        (Tag as SceltaCopertine).gridFiltri.Visibility = Visibility.Visible;
                        (Tag as SceltaCopertine).imgBack.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    // Otherwise cover choice reopens for the order's format, with Composer as the
                    // origin.
                    App.h5Main.ShowSceltaCopertine(App.ActiveOrdine.NodoFormato, CommonData.ProvenienzaOrdine.Composer);
                }
            }
            else if (tipoComposer == TipoComposerCopertine.Genitori)
            {
                // With no pocket, the composer grid is hidden as in the Professionale branch.
                if (App.ActivePocket == null)
                {
                    App.h5Main.GridCopertineIEN.Visibility = Visibility.Collapsed;
                    if (Tag is SceltaCopertine)
                    {
                        (Tag as SceltaCopertine).gridFiltri.Visibility = Visibility.Visible;
                        (Tag as SceltaCopertine).imgBack.Visibility = Visibility.Collapsed;
                    }
                }
                else {

                    // A pocket has only IdFormato, so the price-list node is looked up; when none
                    // is found nothing is shown.
                    CalroBex.NodoValueFormatoInfo node = App.Listino.GetNodoByFormato(App.ActivePocket.IdFormato);
                    if (node != null)
                        App.h5Main.ShowSceltaCopertine(node, CommonData.ProvenienzaOrdine.CarrelloPocket);
                }
            }

            // Raised on every path past the confirmation, including those that navigate nowhere.
            if (CopertineIENComposerClosed != null)
                CopertineIENComposerClosed(this, new EventArgs());
        }

        /// <summary>
        /// Insert style combo. It resets the text radios, takes the insert format from the first
        /// size the style allows (checked in the order 7x17, 9x9, 4x20), sets TipoTesto, selects
        /// the style's first colour, resizes and reprices. Changes raised before the control is
        /// loaded are ignored.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsLoaded)
            {
                // Initials are chosen whenever the rIniziali button is visible, and full text
                // otherwise.
                rIniziali.IsChecked = rIniziali.IsVisible;
                rCompleto.IsChecked = !rIniziali.IsVisible;
                // When none of the three flags is set, Formato keeps its previous value.
                if ((DataContext as CopertineIEN_ViewModel).SelectedInserto.SelectedStileInserto.ShowInserto7x17)
                    (DataContext as CopertineIEN_ViewModel).SelectedInserto.Formato = "7x17";
                else if ((DataContext as CopertineIEN_ViewModel).SelectedInserto.SelectedStileInserto.ShowInserto9x9)
                    (DataContext as CopertineIEN_ViewModel).SelectedInserto.Formato = "9x9";
                else if ((DataContext as CopertineIEN_ViewModel).SelectedInserto.SelectedStileInserto.ShowInserto4x20)
                    (DataContext as CopertineIEN_ViewModel).SelectedInserto.Formato = "4x20";

                (DataContext as CopertineIEN_ViewModel).SelectedInserto.TipoTesto = (rIniziali.IsChecked == true) ? 1 : 2;
                (DataContext as CopertineIEN_ViewModel).SelectedInserto.SelectedStileInserto.SelectedColor = (DataContext as CopertineIEN_ViewModel).SelectedInserto.SelectedStileInserto.Colors[0];
                // Selecting Colors[0] above requires the style to have at least one colour.
                CalcolaDimesione((DataContext as CopertineIEN_ViewModel).SelectedInserto.Formato);
                (this.DataContext as CopertineIEN_ViewModel).AggiornaPrezzo();
            }
        }

        //a9-Se si preme su aggiungi il carrello
        private void Aggiungi_Al_Carrello_Click(object sender, RoutedEventArgs e)
        {
            // The view model's IsCompleted gates the summary; when it returns false nothing
            // happens.
            if (!(this.DataContext as CopertineIEN_ViewModel).IsCompleted())
                return;

            // The summary holds the Conferma and Annulla buttons handled below.
            brdRiepilogo.Visibility = Visibility.Visible;
        }

        /* Back button */
        private void imgBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Back: hides the composer grid and shows the host's filters again; no cover record
            // changes and the closed event is not raised.
            App.h5Main.GridCopertineIEN.Visibility = Visibility.Collapsed;
            if (Tag is SceltaCopertine)
            {
                (Tag as SceltaCopertine).gridFiltri.Visibility = Visibility.Visible;
                (Tag as SceltaCopertine).imgBack.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Confirm. It hides the composer grid and records the total price on the host's
        /// CopertineVM. It writes a full CopertinaProPersonalizzata to the order for Professionale,
        /// or to the pocket or else the order for Genitori. It then finishes according to the host
        /// in Tag and raises the closed event.
        /// </summary>
        private void Conferma_Click(object sender, RoutedEventArgs e)
        {
            // Hidden first, whatever host follows.
            App.h5Main.GridCopertineIEN.Visibility = Visibility.Collapsed;

            // A fresh CopertinaPersonalizzata carries the view model's PrezzoTotale.
            if (Tag is SceltaCopertine)
            {
                ((Tag as SceltaCopertine).DataContext as CopertineVM).CopertinaPersSelezionata = new TorvoLin.Manager.CopertinaPersonalizzata();
                ((Tag as SceltaCopertine).DataContext as CopertineVM).CopertinaPersSelezionata.Prezzo = (this.DataContext as CopertineIEN_ViewModel).PrezzoTotale;
            }

            // A summary accessory named "Copertina Unica", with the fixed IDFormato 13833 and the
            // same total, is put into the host's SelectedRiepilogo below.
            TorvoLin.Manager.AccessorioProfessionale copertinaPro = new TorvoLin.Manager.AccessorioProfessionale()
            {
                Descrizione = "Copertina Unica",
                IDFormato = 13833,
                Iniziali = null,
                Nome = "Copertina Unica",
                Prezzo = (this.DataContext as CopertineIEN_ViewModel).PrezzoTotale
            };

            // Only a SceltaCopertine host receives the summary accessory.
            if (Tag is SceltaCopertine)
            {
                ((Tag as SceltaCopertine).DataContext as CopertineVM).SelectedRiepilogo.CopertinaPro = copertinaPro;
            }

            // Only Professionale and Genitori write a record; for any other type, such as Full,
            // the cover data is not stored by this handler.
            if (tipoComposer == TipoComposerCopertine.Professionale)
            {

                // Clears the standard cover first, so only the custom one stays on the order.
                App.ActiveOrdine.AssignCopertina(null, 0);
                // ScriptFormato joins pipe-terminated codes: FormatoLibro + cover CodiceListino +
                // "PLANCIA", FormatoLibro + spine CodiceListino + "DORSO", and, when an insert is
                // present and NoGrazie is false, FormatoLibro + spine code + the upper-cased first
                // word of the style. E.g. "F", "A", "B" and style "abc def" give
                // "FAPLANCIA|FBDORSO|FBABC|". NomeCommerciale values go to the plain fields and
                // Nome values to the "Cliente" fields.
                App.ActiveOrdine.OrdineCopertinaPersonalizzata = new CommonData.CopertinaProPersonalizzata()
                {
                    TipoCopertina = (tipoComposer == TipoComposerCopertine.Professionale) ? "Professionale" : (tipoComposer == TipoComposerCopertine.Genitori) ? "Genitori" : "Ricamo",
                    Formato = Formato,
                    IDFormato = 13833,
                    ScriptFormato = (this.DataContext as CopertineIEN_ViewModel).FormatoLibro + (this.DataContext as CopertineIEN_ViewModel).SelectedMaterialeCopertina.CodiceListino + "PLANCIA|" +
                                        (this.DataContext as CopertineIEN_ViewModel).FormatoLibro + (DataContext as CopertineIEN_ViewModel).SelectedMaterialeDorso.CodiceListino + "DORSO|" +
                                        (((this.DataContext as CopertineIEN_ViewModel).SelectedInserto.IsPresente && (!(this.DataContext as CopertineIEN_ViewModel).SelectedInserto.NoGrazie)) ?
                                            (this.DataContext as CopertineIEN_ViewModel).FormatoLibro + (DataContext as CopertineIEN_ViewModel).SelectedMaterialeDorso.CodiceListino + (this.DataContext as CopertineIEN_ViewModel).SelectedInserto.SelectedStileInserto.Descrizione.Split(' ')[0].ToUpper() + "|"
                                         : ""),

                    MaterialeCopertina = (this.DataContext as CopertineIEN_ViewModel).SelectedMaterialeCopertina.NomeCommerciale,
                    MaterialeDorso = (DataContext as CopertineIEN_ViewModel).SelectedMaterialeDorso.NomeCommerciale,

                    MaterialeCopertinaCliente = (this.DataContext as CopertineIEN_ViewModel).SelectedMaterialeCopertina.Nome,
                    MaterialeDorsoCliente = (DataContext as CopertineIEN_ViewModel).SelectedMaterialeDorso.Nome,

                    MarcaMaterialeCopertina = (this.DataContext as CopertineIEN_ViewModel).SelectedMaterialeCopertina.Marca,
                    MarcaMaterialeDorso = (DataContext as CopertineIEN_ViewModel).SelectedMaterialeDorso.Marca,

                    ColoreCopertinaFronte = (this.DataContext as CopertineIEN_ViewModel).SelectedCopertinaFronte.NomeCommerciale,
                    ColoreCopertinaRetro = (this.DataContext as CopertineIEN_ViewModel).SelectedCopertinaRetro.NomeCommerciale,
                    ColoreDorsoInserto = (this.DataContext as CopertineIEN_ViewModel).SelectedDorso.NomeCommerciale,

                    ColoreCopertinaFronteCliente = (this.DataContext as CopertineIEN_ViewModel).SelectedCopertinaFronte.Nome,
                    ColoreCopertinaRetroCliente = (this.DataContext as CopertineIEN_ViewModel).SelectedCopertinaRetro.Nome,
                    ColoreDorsoInsertoCliente = (this.DataContext as CopertineIEN_ViewModel).SelectedDorso.Nome
                };

                // An empty TipoInserto means no insert; the insert fields are filled only when one
                // exists and NoGrazie is false.
                App.ActiveOrdine.OrdineCopertinaPersonalizzata.TipoInserto = "";
                if ((this.DataContext as CopertineIEN_ViewModel).SelectedInserto != null && !(this.DataContext as CopertineIEN_ViewModel).SelectedInserto.NoGrazie)
                {
                    // These are the fields that Load passes back through SetInserto when the cover
                    // is reopened.
                    App.ActiveOrdine.OrdineCopertinaPersonalizzata.TipoInserto = (this.DataContext as CopertineIEN_ViewModel).SelectedInserto.Formato;
                    App.ActiveOrdine.OrdineCopertinaPersonalizzata.Stile = (this.DataContext as CopertineIEN_ViewModel).SelectedInserto.SelectedStileInserto.Descrizione;
                    App.ActiveOrdine.OrdineCopertinaPersonalizzata.ColoreStile = (this.DataContext as CopertineIEN_ViewModel).SelectedInserto.SelectedStileInserto.SelectedColor.Descrizione;
                    App.ActiveOrdine.OrdineCopertinaPersonalizzata.TipoScritta = (this.DataContext as CopertineIEN_ViewModel).SelectedInserto.DesTipoTesto;
                    App.ActiveOrdine.OrdineCopertinaPersonalizzata.Nome1 = (this.DataContext as CopertineIEN_ViewModel).SelectedInserto.Nome1;
                    App.ActiveOrdine.OrdineCopertinaPersonalizzata.Nome2 = (this.DataContext as CopertineIEN_ViewModel).SelectedInserto.Nome2;
                }
            }
            else if (tipoComposer == TipoComposerCopertine.Genitori)
            {
                // A pocket takes precedence over an order; with neither set, nothing is stored.
                if (App.ActivePocket != null)
                {
                    // Clears the pocket's standard cover before storing the custom one.
                    App.ActivePocket.AssignCopertina(null, 0);
                    // Built the same way as the Professionale record, including ScriptFormato.
                    App.ActivePocket.CopertinaPersonalizzataPocket = new CommonData.CopertinaProPersonalizzata()
                    {
                        TipoCopertina = (tipoComposer == TipoComposerCopertine.Professionale) ? "Professionale" : (tipoComposer == TipoComposerCopertine.Genitori) ? "Genitori" : "Ricamo",
                        Formato = Formato,
                        IDFormato = 13833,
                        ScriptFormato = (this.DataContext as CopertineIEN_ViewModel).FormatoLibro + (this.DataContext as CopertineIEN_ViewModel).SelectedMaterialeCopertina.CodiceListino + "PLANCIA|" +
                                            (this.DataContext as CopertineIEN_ViewModel).FormatoLibro + (DataContext as CopertineIEN_ViewModel).SelectedMaterialeDorso.CodiceListino + "DORSO|" +
                                            (((this.DataContext as CopertineIEN_ViewModel).SelectedInserto.IsPresente && (!(this.DataContext as CopertineIEN_ViewModel).SelectedInserto.NoGrazie)) ?
                                                (this.DataContext as CopertineIEN_ViewModel).FormatoLibro + (DataContext as CopertineIEN_ViewModel).SelectedMaterialeDorso.CodiceListino + (this.DataContext as CopertineIEN_ViewModel).SelectedInserto.SelectedStileInserto.Descrizione.Split(' ')[0].ToUpper() + "|"
                                             : ""),

                        MaterialeCopertina = (this.DataContext as CopertineIEN_ViewModel).SelectedMaterialeCopertina.NomeCommerciale,
                        MaterialeDorso = (DataContext as CopertineIEN_ViewModel).SelectedMaterialeDorso.NomeCommerciale,

                        MaterialeCopertinaCliente = (this.DataContext as CopertineIEN_ViewModel).SelectedMaterialeCopertina.Nome,
                        MaterialeDorsoCliente = (DataContext as CopertineIEN_ViewModel).SelectedMaterialeDorso.Nome,

                        MarcaMaterialeCopertina = (this.DataContext as CopertineIEN_ViewModel).SelectedMaterialeCopertina.Marca,
                        MarcaMaterialeDorso = (DataContext as CopertineIEN_ViewModel).SelectedMaterialeDorso.Marca,

                        ColoreCopertinaFronte = (this.DataContext as CopertineIEN_ViewModel).SelectedCopertinaFronte.NomeCommerciale,
                        ColoreCopertinaRetro = (this.DataContext as CopertineIEN_ViewModel).SelectedCopertinaRetro.NomeCommerciale,
                        ColoreDorsoInserto = (this.DataContext as CopertineIEN_ViewModel).SelectedDorso.NomeCommerciale,

                        ColoreCopertinaFronteCliente = (this.DataContext as CopertineIEN_ViewModel).SelectedCopertinaFronte.Nome,
                        ColoreCopertinaRetroCliente = (this.DataContext as CopertineIEN_ViewModel).SelectedCopertinaRetro.Nome,
                        ColoreDorsoInsertoCliente = (this.DataContext as CopertineIEN_ViewModel).SelectedDorso.Nome
                    };
                    // As above, the insert fields are filled only when an insert exists and
                    // NoGrazie is false.
                    App.ActivePocket.CopertinaPersonalizzataPocket.TipoInserto = "";
                    // For Genitori, SetStatoComposer has set NoGrazie, so normally no insert
                    // fields are stored.
                    if ((this.DataContext as CopertineIEN_ViewModel).SelectedInserto != null && !(this.DataContext as CopertineIEN_ViewModel).SelectedInserto.NoGrazie)
                    {
                        App.ActivePocket.CopertinaPersonalizzataPocket.TipoInserto = (this.DataContext as CopertineIEN_ViewModel).SelectedInserto.Formato;
                        App.ActivePocket.CopertinaPersonalizzataPocket.Stile = (this.DataContext as CopertineIEN_ViewModel).SelectedInserto.SelectedStileInserto.Descrizione;
                        App.ActivePocket.CopertinaPersonalizzataPocket.ColoreStile = (this.DataContext as CopertineIEN_ViewModel).SelectedInserto.SelectedStileInserto.SelectedColor.Descrizione;
                        App.ActivePocket.CopertinaPersonalizzataPocket.TipoScritta = (this.DataContext as CopertineIEN_ViewModel).SelectedInserto.DesTipoTesto;
                        App.ActivePocket.CopertinaPersonalizzataPocket.Nome1 = (this.DataContext as CopertineIEN_ViewModel).SelectedInserto.Nome1;
                        App.ActivePocket.CopertinaPersonalizzataPocket.Nome2 = (this.DataContext as CopertineIEN_ViewModel).SelectedInserto.Nome2;
                    }
                }
                else if (App.ActiveOrdine != null)
                {
                    // With no pocket, the Genitori cover goes onto the active order.
                    App.ActiveOrdine.AssignCopertina(null, 0);
                    // Same record layout, tagged "Genitori".
                    App.ActiveOrdine.OrdineCopertinaPersonalizzata = new CommonData.CopertinaProPersonalizzata()
                    {
                        TipoCopertina = (tipoComposer == TipoComposerCopertine.Professionale) ? "Professionale" : (tipoComposer == TipoComposerCopertine.Genitori) ? "Genitori" : "Ricamo",
                        Formato = Formato,
                        IDFormato = 13833,
                        ScriptFormato = (this.DataContext as CopertineIEN_ViewModel).FormatoLibro + (this.DataContext as CopertineIEN_ViewModel).SelectedMaterialeCopertina.CodiceListino + "PLANCIA|" +
                                            (this.DataContext as CopertineIEN_ViewModel).FormatoLibro + (DataContext as CopertineIEN_ViewModel).SelectedMaterialeDorso.CodiceListino + "DORSO|" +
                                            (((this.DataContext as CopertineIEN_ViewModel).SelectedInserto.IsPresente && (!(this.DataContext as CopertineIEN_ViewModel).SelectedInserto.NoGrazie)) ?
                                                (this.DataContext as CopertineIEN_ViewModel).FormatoLibro + (DataContext as CopertineIEN_ViewModel).SelectedMaterialeDorso.CodiceListino + (this.DataContext as CopertineIEN_ViewModel).SelectedInserto.SelectedStileInserto.Descrizione.Split(' ')[0].ToUpper() + "|"
                                             : ""),

                        MaterialeCopertina = (this.DataContext as CopertineIEN_ViewModel).SelectedMaterialeCopertina.NomeCommerciale,
                        MaterialeDorso = (DataContext as CopertineIEN_ViewModel).SelectedMaterialeDorso.NomeCommerciale,

                        MaterialeCopertinaCliente = (this.DataContext as CopertineIEN_ViewModel).SelectedMaterialeCopertina.Nome,
                        MaterialeDorsoCliente = (DataContext as CopertineIEN_ViewModel).SelectedMaterialeDorso.Nome,

                        MarcaMaterialeCopertina = (this.DataContext as CopertineIEN_ViewModel).SelectedMaterialeCopertina.Marca,
                        MarcaMaterialeDorso = (DataContext as CopertineIEN_ViewModel).SelectedMaterialeDorso.Marca,

                        ColoreCopertinaFronte = (this.DataContext as CopertineIEN_ViewModel).SelectedCopertinaFronte.NomeCommerciale,
                        ColoreCopertinaRetro = (this.DataContext as CopertineIEN_ViewModel).SelectedCopertinaRetro.NomeCommerciale,
                        ColoreDorsoInserto = (this.DataContext as CopertineIEN_ViewModel).SelectedDorso.NomeCommerciale,

                        ColoreCopertinaFronteCliente = (this.DataContext as CopertineIEN_ViewModel).SelectedCopertinaFronte.Nome,
                        ColoreCopertinaRetroCliente = (this.DataContext as CopertineIEN_ViewModel).SelectedCopertinaRetro.Nome,
                        ColoreDorsoInsertoCliente = (this.DataContext as CopertineIEN_ViewModel).SelectedDorso.Nome
                    };
                    // Insert fields follow the same NoGrazie rule.
                    App.ActiveOrdine.OrdineCopertinaPersonalizzata.TipoInserto = "";
                    if ((this.DataContext as CopertineIEN_ViewModel).SelectedInserto != null && !(this.DataContext as CopertineIEN_ViewModel).SelectedInserto.NoGrazie)
                    {
                        App.ActiveOrdine.OrdineCopertinaPersonalizzata.TipoInserto = (this.DataContext as CopertineIEN_ViewModel).SelectedInserto.Formato;
                        App.ActiveOrdine.OrdineCopertinaPersonalizzata.Stile = (this.DataContext as CopertineIEN_ViewModel).SelectedInserto.SelectedStileInserto.Descrizione;
                        App.ActiveOrdine.OrdineCopertinaPersonalizzata.ColoreStile = (this.DataContext as CopertineIEN_ViewModel).SelectedInserto.SelectedStileInserto.SelectedColor.Descrizione;
                        App.ActiveOrdine.OrdineCopertinaPersonalizzata.TipoScritta = (this.DataContext as CopertineIEN_ViewModel).SelectedInserto.DesTipoTesto;
                        App.ActiveOrdine.OrdineCopertinaPersonalizzata.Nome1 = (this.DataContext as CopertineIEN_ViewModel).SelectedInserto.Nome1;
                        App.ActiveOrdine.OrdineCopertinaPersonalizzata.Nome2 = (this.DataContext as CopertineIEN_ViewModel).SelectedInserto.Nome2;
                    }
                }
            }

            // Lets the cover-choice view take up the custom cover just stored.
            if (Tag is SceltaCopertine)
                (Tag as SceltaCopertine).AssegnaCopertinaPro(false);

            // A cart host returns to the cart.
            if (Tag is CarrelloView.CarrelloView)
                App.h5Main.ShowCarrello();

            // These host checks are separate ifs, not an else-if chain as in Button_Click.
            if (Tag is Grid)
            {
                if (Tag == Parent)
                {
                    (Parent as Grid).Children.Remove(this);
                    this.Visibility = Visibility.Collapsed;
                }
            }

            // Raised after the record is stored and the host updated.
            if (CopertineIENComposerClosed != null)
                CopertineIENComposerClosed(this, new EventArgs());
        }

        /// <summary>
        /// Closes the summary without storing anything; the composer stays open with its choices.
        /// </summary>
        private void Annulla_Click(object sender, RoutedEventArgs e)
        {
            brdRiepilogo.Visibility = Visibility.Collapsed;
        }

        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Opens the link's URI with the system's default handler.
            System.Diagnostics.Process.Start(e.Uri.ToString());
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // tipoComposer is set by Load, so the layout is reapplied each time the control
            // becomes visible.
            if (IsVisible)
            {
                SetStatoComposer();
            }
        }

        /// <summary>
        /// Makes every colour-grid child and the insert panel visible, then adjusts them for the
        /// type. Professionale sets its titles and two equal star columns. Genitori sets its
        /// titles, collapses column 0 and its children, hides the insert and sets NoGrazie on
        /// SelectedInserto, which must therefore be non-null.
        /// </summary>
        private void SetStatoComposer()
        {
            // Showing everything first means that a Professionale load after a Genitori one brings
            // column 0 back.
            foreach (object child in gridColorCopertine.Children)
                (child as UIElement).Visibility = Visibility.Visible;

            // Shown again here because the Genitori branch hides it.
            brdinserto.Visibility = Visibility.Visible;

            if (tipoComposer == TipoComposerCopertine.Professionale)
            {
                txtTitolo.Text = "Componi la tua copertina personalizzata";
                txtTitoloMD.Text = "Materiale dorso e inserto";
                txtTitoloDI.Text = "Dorso e inserto";
                txtTitoloCF.Text = "Fronte";
                // Equal star values split the width in half; e.g. 800 wide gives 400* and 400*. A
                // width of 0 gives two 0* columns.
                gridColorCopertine.ColumnDefinitions[0].Width = new GridLength((gridColorCopertine.ActualWidth / 2), GridUnitType.Star);
                gridColorCopertine.ColumnDefinitions[1].Width = new GridLength((gridColorCopertine.ActualWidth / 2), GridUnitType.Star);
            }
            else if (tipoComposer == TipoComposerCopertine.Genitori)
            {
                txtTitolo.Text = "Componi la tua copertina personalizzata per i libri genitori";
                txtTitoloMD.Text = "Materiale dorso";
                txtTitoloDI.Text = "Dorso";
                txtTitoloCF.Text = "Fronte e retro";
                // An Auto column with collapsed children takes no space.
                gridColorCopertine.ColumnDefinitions[0].Width = new GridLength(0, GridUnitType.Auto);
                foreach (object child in gridColorCopertine.Children)
                    if (Grid.GetColumn((UIElement)child) == 0)
                        (child as UIElement).Visibility = Visibility.Collapsed;

                // As the only star column left, column 1 takes all the remaining width.
                gridColorCopertine.ColumnDefinitions[1].Width = new GridLength((gridColorCopertine.ActualWidth / 2), GridUnitType.Star);
                // No insert for Genitori; Conferma_Click and ListView_SelectionChanged read
                // NoGrazie for the same rule.
                brdinserto.Visibility = Visibility.Collapsed;
                (this.DataContext as CopertineIEN_ViewModel).SelectedInserto.NoGrazie = true;
            }
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Backs up only text the user types into a focused box, not changes made in code such
            // as SetInserto during Load.
            if (IsVisible && (sender as TextBox).IsFocused && (this.DataContext as CopertineIEN_ViewModel).SelectedInserto != null)
            {
                // Reads the view model's current names rather than the TextBox text.
                nome1BK = (this.DataContext as CopertineIEN_ViewModel).SelectedInserto.Nome1;
                nome2BK = (this.DataContext as CopertineIEN_ViewModel).SelectedInserto.Nome2;
            }
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            (DataContext as CopertineIEN_ViewModel).AggiornaPrezzo();
            // Unlike CheckBox_Checked, this handler reprices without resizing the insert.
            nograzie = false;
        }
    }
}
