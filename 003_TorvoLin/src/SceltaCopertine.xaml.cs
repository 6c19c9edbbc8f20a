/*
 * Runs the cover, box, case and frame steps of a book order on one control, with CopertineVM
 * holding the lists and selections. A Show method resets the screen, records the origin
 * (provenienzaOrdine) and preloads the order's current choice. The matching Avanti handler then
 * checks the pick and, depending on that origin, writes it to App.ActiveOrdine, its
 * InfoGeneraliGraphics or App.ActivePocket and returns there, or, for a new order, moves on to the
 * next step or calls CreaOrdineConScatola. The origin, Composer, OrdineScatola and imgBack's tag
 * carry state between calls, so a Show method has to run before any Avanti handler.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using TorvoLin.ViewModel;
using CommonData;
using TorvoLin.Composer;
using TorvoLin.Manager;
using TorvoLin.MyUserControl;
using CalroBex;
using CalroBex.StoreElement;

namespace TorvoLin
{
    /// <summary>
    /// Interaction logic for SceltaCopertine.xaml
    /// </summary>
    public partial class SceltaCopertine : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// View model for the whole control. It is the DataContext and holds every list and
        /// selection, and the Avanti handlers read the chosen cover, case, frame, initials and
        /// dedication from it.
        /// </summary>
        private CopertineVM CopertineViewModel;
        /// <summary>
        /// Composer kind forwarded to every CreaOrdineConScatola call. The EventArgsSceltaComposer
        /// overload of ShowCopertine copies it from the event, while the format overload sets
        /// NoScatola.
        /// </summary>
        private TipoComposer Composer;
        /// <summary>
        /// When true, imgBack is kept hidden. The Show methods set it true for origins that return
        /// to an earlier screen and false only for a fresh order. The filter handlers also force it
        /// true when imgBack's tag is "10".
        /// </summary>
        private bool notshowback;
        /// <summary>
        /// Origin of the current visit. Each Show method sets it, and every Avanti handler reads it
        /// to choose between writing back to the existing order and building a new one.
        /// </summary>
        public ProvenienzaOrdine  provenienzaOrdine { get; set; } 
        /// <summary>
        /// Product of the chosen book format. AssegnaCopertinaPro's new-order branch fetches it
        /// from App.Listino, or AvantiScatola_Click does when it is still null. ProseguiConValigia
        /// then passes it to CreaOrdineConScatola.
        /// </summary>
        private ProductInfo prod;
        /// <summary>
        /// Copy of AssegnaCopertinaPro's NoValigia argument, read later by ProseguiConValigia after
        /// the box step has finished.
        /// </summary>
        private bool nonval;
        /// <summary>
        /// Whether the box order counts as inserted. The box step sets it, and ClickScatola copies
        /// it onto App.ActiveOrdine and App.OrdineCreate.
        /// </summary>
        private bool OrdineScatolaInserito;
        /// <summary>
        /// Box order being built in the box step. ResetSceltaCopertine and ResetScatola set it back
        /// to null, and it is passed as is to every CreaOrdineConScatola call.
        /// </summary>
        private Ordine OrdineScatola = null;
        /// <summary>
        /// Builds the view model with this control as its argument and makes it the binding source.
        /// The design-material list and the back image stay collapsed until a step shows them.
        /// </summary>
        public SceltaCopertine()
        {
            InitializeComponent();
            // With App.IsBrivobex the prices are hidden. The "learn more" popups for initials then also
            // show no amount.
            if (App.IsBrivobex)
            {
                tbPrezzo.Visibility = Visibility.Collapsed;
                tbPrezzoValigia.Visibility = Visibility.Collapsed;
                txtPrezzoLibro.Visibility = Visibility.Collapsed;
                txtPrezzoValigia.Visibility = Visibility.Collapsed;
                txtPrezzoCopertina.Visibility = Visibility.Collapsed;
                txtPrezzoTotale.Visibility = Visibility.Collapsed;
                txtAsterisco.Visibility = Visibility.Collapsed;
                txtPrezzoScatola.Visibility = Visibility.Collapsed;
            }
            lbMaterialeDesign.Visibility = Visibility.Collapsed;
            imgBack.Visibility = Visibility.Collapsed;
            CopertineViewModel = new CopertineVM(this);
            this.DataContext = CopertineViewModel;
            // bordPrezzo binds to the SelectedRiepilogo object directly rather than to the view
            // model, so the price panel's bindings resolve against the summary.
            bordPrezzo.DataContext = CopertineViewModel.SelectedRiepilogo;
        }

        /// <summary>
        /// Clears the selected initials and box initials in the view model. It also empties cover,
        /// case, frame, cover initials and box initials on App.ActiveOrdine, using null with colour
        /// 0 as "no item" and 0 with empty names and type 0 as "no initials".
        /// </summary>
        public void  InitNuovoOrdine()
        {
            CopertineViewModel.InizialiScatolaSelezionate = null;
            CopertineViewModel.InizialiSelezionate = null;
            
          App.ActiveOrdine.AssignCopertina(null, 0);
          App.ActiveOrdine.AssignValigia(null, 0);
          App.ActiveOrdine.AssignCornice(null, 0);
          App.ActiveOrdine.AssignIniziali(0, "", "", 0);
          App.ActiveOrdine.AssignInizialiScatola(0, "", "", 0);

        }

        #region ShowCopertine
        /// <summary>
        /// Cover step opened from a composer event: the format comes from the event's
        /// Formato.NodoFormato and the composer kind from its Composer. Unlike the format overload,
        /// it does not load foil fonts, write back-history or change the summary icons.
        /// </summary>
        public void  ShowCopertine(EventArgsSceltaComposer SceltaComposer, ProvenienzaOrdine provenienza)
        {
            // Resetting first keeps selections from an earlier visit out of the InitCopertine call
            // below.
            ResetSceltaCopertine();

            this.Visibility = Visibility.Visible;
            imgBack.Visibility = Visibility.Collapsed;
            imgBack_Copy2.Visibility = Visibility.Visible;
            NodoValueFormatoInfo Formato =   SceltaComposer.Formato.NodoFormato;
            Composer = SceltaComposer.Composer;
            this.provenienzaOrdine = provenienza;
  
            btnVaiCarrello.Visibility = Visibility.Collapsed;
            btnVaiCarrelloVal.Visibility = Visibility.Collapsed;
            // Cart and sequencer origins preload the order's current cover and colour and show the
            // return-to-cart button. Pocket preloads the cover node that App.Listino finds for the
            // pocket's IDCopertina. Any other origin starts with nothing chosen.
            if (provenienzaOrdine == ProvenienzaOrdine.Carrello || provenienzaOrdine == ProvenienzaOrdine.QuadernoMagicoIndividuale)
            {
                CopertineViewModel.InitCopertine(Formato,App.ActiveOrdine.Copertina,App.ActiveOrdine.IDColoreCopertina);
                btnVaiCarrello.Visibility = Visibility.Visible;
            }
            else if (provenienzaOrdine == ProvenienzaOrdine.Pocket)
            {
                NodoValueFormatoInfo NodoCover = App.Listino.GetNodoByFormato(App.ActivePocket.IDCopertina);
                CopertineViewModel.InitCopertine(Formato,NodoCover,App.ActivePocket.IDColoreCopertina);
            }
            else
            {
                CopertineViewModel.InitCopertine(Formato, null, 0);
            }

            // WPF raises SelectionChanged only when the index actually changes. So when
            // lbCopertine already points at the preselected cover, the index is cleared and set
            // again to make the cover selection handler run for it. Example: cover at index 3
            // already selected goes 3 → -1 → 3.
            if (CopertineViewModel.SelectedCopertinaPro != null)
            {
                int index = lbCopertine.Items.IndexOf(CopertineViewModel.SelectedCopertinaPro);
                if (lbCopertine.SelectedIndex == index)
                {
                    lbCopertine.SelectedIndex = -1;
                    lbCopertine.SelectedIndex = index;
                }

            }
        }

        /// <summary>
        /// Fills the summary's book price and short title from H5Main.GetInfo, keyed by the format
        /// node's Formato value. The lookup is repeated once per property.
        /// </summary>
        private void setRiepilogoLibro(NodoValueFormatoInfo Formato)
        {
            CopertineViewModel.SelectedRiepilogo.PrezzoLibro = H5Main.GetInfo(Formato.Formato).ItemInfo.Prezzo;
            CopertineViewModel.SelectedRiepilogo.TitoloLibro = H5Main.GetInfo(Formato.Formato).ItemInfo.DesBreve;
        }

        /// <summary>
        /// Cover step for a book format. It preloads the current cover according to the origin,
        /// restores the order's initials and dedication into the controls, and reselects cover and
        /// colour in their lists so that their selection handlers run.
        /// </summary>
        public void  ShowCopertine(NodoValueFormatoInfo Formato, ProvenienzaOrdine provenienza)
        {
            setRiepilogoLibro(Formato);
            ResetSceltaCopertine();

            CopertineViewModel.LoadFontFoil();

            // Records this step under "Copertine"; ShowCornici later asks ConfirmHistoryBack about
            // the same key.
            CopertineViewModel.SelectedRiepilogo.WriteHistoryBack("Copertine");
            

            CopertineViewModel.SelectedRiepilogo.IcoBookVisible = System.Windows.Visibility.Visible;
            CopertineViewModel.SelectedRiepilogo.IcoFQVisible= System.Windows.Visibility.Collapsed;

            this.Visibility = Visibility.Visible;
            imgBack_Copy2.Visibility = Visibility.Visible;
            this.Composer = TipoComposer.NoScatola;
            this.provenienzaOrdine = provenienza;

            btnVaiCarrello.Visibility = Visibility.Collapsed;
            string isSelectedCopertina = "";
            // Every origin except the final else returns to an earlier screen, so notshowback
            // starts true and only the fresh-order branch clears it.
            notshowback = true;
            if (provenienzaOrdine == ProvenienzaOrdine.Carrello || provenienzaOrdine == ProvenienzaOrdine.QuadernoMagicoIndividuale || provenienzaOrdine ==  ProvenienzaOrdine.Fotoquadro || provenienzaOrdine ==      ProvenienzaOrdine.Scatola)
            {
                // For these origins, InfoGeneraliGraphics wins when present: its IDCopertina is
                // resolved with CopertineManager.GetCopertina and used with its own colour id.
                // Otherwise the order's own Copertina and IDColoreCopertina are used.
                if (App.ActiveOrdine.InfoGeneraliGraphics != null)
                {
                    isSelectedCopertina = CopertineViewModel.InitCopertine(Formato, CopertineManager.GetCopertina(App.ActiveOrdine.InfoGeneraliGraphics.IDCopertina), App.ActiveOrdine.InfoGeneraliGraphics.IDColoreCopertina);
                }
                else  
                {
                    isSelectedCopertina = CopertineViewModel.InitCopertine(Formato, App.ActiveOrdine.Copertina, App.ActiveOrdine.IDColoreCopertina);
                }

                if(CopertineViewModel.SelectedCopertinaPro != null)
                {
                    // When the preselected cover supports initials, the panel is shown. If the
                    // order already has initials, the names, initials and type go into both the
                    // text boxes and the summary's cover, and the summary icon is shown.
                    if (CopertineViewModel.SelectedCopertinaPro.Iniziali.Exist)
                    {
                        this.gridCopertineIniziali.Visibility = Visibility.Visible;
                        if (!string.IsNullOrEmpty(App.ActiveOrdine.InizialiComplete))
                        {
                            this.txt1Nome.Text = App.ActiveOrdine.Nome1;
                            this.txt2Nome.Text = App.ActiveOrdine.Nome2;

                            // Only non-blank names are copied. The initial is the first character
                            // of the trimmed name, upper-cased, plus a dot; unlike GetIniziale, it
                            // is not limited to letters. Example: " anna " gives name "anna" and
                            // initial "A.".
                            if(App.ActiveOrdine.Nome1 != null && App.ActiveOrdine.Nome1.Trim() != "")
                            {
                                CopertineViewModel.SelectedRiepilogo.CopertinaPro.Iniziali.Nome1 =  this.txt1Nome.Text = App.ActiveOrdine.Nome1.Trim();
                                CopertineViewModel.SelectedRiepilogo.CopertinaPro.Iniziali.Iniziali1 =  this.txt1Iniziale.Text =  App.ActiveOrdine.Nome1.Trim().Substring(0, 1).ToUpper() + "."; ;
                            }

                            if (App.ActiveOrdine.Nome2 != null && App.ActiveOrdine.Nome2.Trim() != "")
                            {
                                CopertineViewModel.SelectedRiepilogo.CopertinaPro.Iniziali.Nome2 = this.txt2Nome.Text = App.ActiveOrdine.Nome2.Trim();
                                CopertineViewModel.SelectedRiepilogo.CopertinaPro.Iniziali.Iniziali2 = this.txt2Iniziale.Text = App.ActiveOrdine.Nome2.Trim().Substring(0, 1).ToUpper() + ".";
                            }

                            // The combo index and the summary's TipologiaIniziali both take the
                            // order's IDTipologiaIniziali, so that id has to follow the order of
                            // the combo's items.
                            CopertineViewModel.SelectedRiepilogo.CopertinaPro.Iniziali.TipologiaIniziali = this.cbSelTipoIniziali.SelectedIndex = App.ActiveOrdine.IDTipologiaIniziali;

                            if (CopertineViewModel.SelectedRiepilogo != null)
                            {
                                CopertineViewModel.SelectedRiepilogo.RaisePropertyChangedEvent("TipologiaIniziali");
                            }

                            CopertineViewModel.SelectedRiepilogo.IcoInizialiVisible = System.Windows.Visibility.Visible;
                        }
                        else
                        {
                            CopertineViewModel.SelectedRiepilogo.IcoInizialiVisible = System.Windows.Visibility.Collapsed;
                        }
                    }
                    else
                    {
                        this.gridCopertineIniziali.Visibility = Visibility.Collapsed;
                    }

                    // The colour border is shown only when the chosen cover has at least one
                    // colour; this method never collapses it.
                    if (CopertineViewModel.ColoriCopertinePro != null && CopertineViewModel.ColoriCopertinePro.Count > 0)
                    {
                        bordCopertineColore.Visibility = System.Windows.Visibility.Visible;
                    }
                    // A stored dedication script is handed back to the view model through
                    // TraduciScriptDedica.
                    if (App.ActiveOrdine.ScriptDedica != null)
                    {
                        CopertineViewModel.TraduciScriptDedica(App.ActiveOrdine.ScriptDedica);
                    }
                }
                btnVaiCarrello.Visibility = Visibility.Visible;
            }
            else if (provenienzaOrdine == ProvenienzaOrdine.CopertinaValigia)
            {
                // This origin always reads InfoGeneraliGraphics, so it has to be non-null here.
                // isSelectedCopertina is not assigned on this path and stays "".
                CopertineViewModel.InitCopertine(Formato, CopertineManager.GetCopertina(App.ActiveOrdine.InfoGeneraliGraphics.IDCopertina), App.ActiveOrdine.InfoGeneraliGraphics.IDColoreCopertina);
                btnVaiCarrello.Visibility = Visibility.Visible;
            }
            else if (provenienzaOrdine == ProvenienzaOrdine.Pocket)
            {
                NodoValueFormatoInfo NodoCover = App.Listino.GetNodoByFormato(App.ActivePocket.IDCopertina);
                isSelectedCopertina = CopertineViewModel.InitCopertine(Formato, NodoCover, App.ActivePocket.IDColoreCopertina);
            }
            else
            {
                //se dal Carrello non ho scelto nè libro nè copertina, non so qual'è il Nodo di copertina selezionato, 
                //lo faccio selezionare al giurente dall'elenco
                isSelectedCopertina = CopertineViewModel.InitCopertine(Formato, null, 0);
                // A fresh order can go back to the filter list through imgBack, so the back image
                // is allowed here.
                notshowback = false;
            }

            if (notshowback)
            {
                this.imgBack.Visibility = Visibility.Collapsed;
            }

            // Same re-selection as in the other overload, extended to the colour list. The cover
            // is reset first because CopertinaPro_SelectionChanged clears lbColori. The colour is
            // then cleared and set again whenever it is found in the list (index 0 or higher).
            if (CopertineViewModel.SelectedCopertinaPro != null)
            {
                int indiceCopertina = lbCopertine.Items.IndexOf(CopertineViewModel.SelectedCopertinaPro);
                int indiceColore = lbColori.Items.IndexOf(CopertineViewModel.SelectedColoreCopertinaPro);
                if (lbCopertine.SelectedIndex == indiceCopertina)
                {
                    lbCopertine.SelectedIndex = -1;
                    lbCopertine.SelectedIndex = indiceCopertina;
                }
                if (indiceColore >= 0)
                {
                    lbColori.SelectedIndex = -1;
                    lbColori.SelectedIndex = indiceColore;
                }

            }
            // InitCopertine's result, compared without regard to case, controls the back-to-brands
            // button. For "plane" the button copies the return-to-cart button's visibility; for
            // anything else, including the "" left by the CopertinaValigia branch, it is hidden.
            if (isSelectedCopertina.ToLower() != "plane")
            {
                btnIndietroMarche.Visibility = Visibility.Collapsed;
            }
            else
            {
                btnIndietroMarche.Visibility = btnVaiCarrello.Visibility;
            }
        }

        /// <summary>
        /// Box step. It reuses this screen with the box list, puts any cover and case already on
        /// the order into the summary, and leaves only the box Avanti button visible.
        /// </summary>
        public void ShowScatola(NodoValueFormatoInfo Formato, ProvenienzaOrdine provenienza)
        {
            setRiepilogoLibro(Formato);
            ResetSceltaCopertine();
            CopertineViewModel.SelectedRiepilogo.IcoFQVisible = System.Windows.Visibility.Collapsed;
            CopertineViewModel.SelectedRiepilogo.IcoBookVisible= System.Windows.Visibility.Visible;
            this.Visibility = Visibility.Visible;
            imgBack_CopySc.Visibility = Visibility.Visible;
            btnVaiCarrelloSca.Visibility = Visibility.Collapsed;
            this.provenienzaOrdine = provenienza;

            // The summary's back-history records this visit under "Scatola".
            CopertineViewModel.SelectedRiepilogo.WriteHistoryBack("Scatola");

            notshowback = true;
            // The Lo creiamo noi composer keeps its box as a case (InfoGeneraliGraphics.IDValigia): the case step's
            // buttons write it there and hide the chooser again (their CopertinaValigia branches), "Torna al carrello" included.
            if (provenienzaOrdine == ProvenienzaOrdine.CopertinaValigia)
            {
                CopertineViewModel.InitValige(Formato, null, 0);
                btnVaiCarrelloVal.Visibility = Visibility.Visible;
                imgBack.Visibility = Visibility.Collapsed;
                // The early return skips the price panel, the default items and the Avanti-button
                // setup below.
                return;
            }
            // Cart-like origins get the return button for the box list. Pocket has no box step and
            // goes straight to the cart, although the rest of this method still runs afterwards.
            if (provenienzaOrdine == ProvenienzaOrdine.Carrello || provenienzaOrdine == ProvenienzaOrdine.QuadernoMagicoIndividuale || provenienzaOrdine == ProvenienzaOrdine.Fotoquadro || provenienzaOrdine == ProvenienzaOrdine.Scatola)
            {
                CopertineViewModel.InitScatole(Formato, null, 0);
                
                btnVaiCarrelloSca.Visibility = Visibility.Visible;
            }
            else if (provenienzaOrdine == ProvenienzaOrdine.Pocket)
            {
                App.h5Main.ShowCarrello();
            }
            else
            {
                CopertineViewModel.InitScatole(Formato, null, 0);
                notshowback = false;
            }
            
            if (notshowback)
            {
                this.imgBack.Visibility = Visibility.Collapsed;
            }

            // The filter handlers collapse bordPrezzo. It is shown again here because the box step
            // has no filters.
            if (this.bordPrezzo.Visibility == Visibility.Collapsed)
            {
                this.bordPrezzo.Visibility = Visibility.Visible;
            }

            // If the order already has a cover or case but the summary lacks it, the view model
            // fills the summary with the order's item and colour. For a case found this way,
            // brdCancellaValigia is hidden.
            if (App.ActiveOrdine.Copertina != null && CopertineViewModel.SelectedRiepilogo.CopertinaPro == null)
            {
                CopertineViewModel.SetCopertinaProByDefault(App.ActiveOrdine.Copertina, App.ActiveOrdine.IDColoreCopertina);
            }

            if (App.ActiveOrdine.Valigia != null && CopertineViewModel.SelectedRiepilogo.Valigia == null)
            {
                CopertineViewModel.SetValigiaProByDefault(App.ActiveOrdine.Valigia, App.ActiveOrdine.IDColoreValigia);
                brdCancellaValigia.Visibility = Visibility.Collapsed;

            }

            // All Avanti buttons are hidden first so that only the box one remains.
            nascondiTastiAvanti();
            btnAvantiScatola.Visibility = Visibility.Visible;

            // When the only box offered is a DTF box, the list is disabled. AvantiScatola_Click
            // then takes that single entry itself if nothing is selected.
            if (CopertineViewModel.ScatolePro.Count == 1 && CopertineViewModel.ScatolePro[0].IsDTF)
            {
                lbScatole.IsEnabled = false;
            }
        }

        /// <summary>
        /// Frame step. The view model's CopertinaSelezionata and the active order's cover and case
        /// ids are set to 0 before the frame list is built. Only the cart origin preloads the
        /// order's current frame and colour and offers the return button.
        /// </summary>
        public  void  ShowCornici(NodoValueFormatoInfo Formato, ProvenienzaOrdine provenienza)
        {
            // The summary's book line is refreshed only when ConfirmHistoryBack returns false for
            // "Copertine".
            if (!CopertineViewModel.SelectedRiepilogo.ConfirmHistoryBack("Copertine"))
            {
               setRiepilogoLibro(Formato);
            }
            
            ResetSceltaCopertine();
            CopertineViewModel.CopertinaSelezionata = null;
            App.ActiveOrdine.IDColoreCopertina = 0;
            App.ActiveOrdine.IDCopertina = 0;

            App.ActiveOrdine.IDValigia = 0;
            App.ActiveOrdine.IDColoreValigia = 0;

            // The summary switches from the book icon to the FQ icon and records this step as
            // "Cornici".
            CopertineViewModel.SelectedRiepilogo.IcoBookVisible = System.Windows.Visibility.Collapsed;
            CopertineViewModel.SelectedRiepilogo.IcoFQVisible = System.Windows.Visibility.Visible;

            CopertineViewModel.SelectedRiepilogo.WriteHistoryBack("Cornici");

            imgBack_Copy2.Visibility = Visibility.Visible;
            btnVaiCarrelloVal.Visibility = Visibility.Collapsed;
            this.provenienzaOrdine = provenienza;
            if (provenienzaOrdine == ProvenienzaOrdine.Carrello)
            {
                CopertineViewModel.InitCornici(Formato,App.ActiveOrdine.Cornice,App.ActiveOrdine.IDColoreCornice);
                btnVaiCarrelloVal.Visibility = Visibility.Visible;
            }
            else
            {
                CopertineViewModel.InitCornici(Formato,null,0);
            }
        }

        /// <summary>
        /// ShowImmagineCopertinaEasy's result decides whether the easy cover has a picture. Either
        /// the preview or the "not available" image is shown, and Avanti is enabled only when a
        /// picture exists.
        /// </summary>
        private void CopertinaEasy_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            bool val = CopertineViewModel.ShowImmagineCopertinaEasy();
            imgCopertina.Visibility = val ? Visibility.Visible : Visibility.Collapsed;
            imgCopertinaNonDisp.Visibility = !val ? Visibility.Visible : Visibility.Collapsed;
            btnAvanti.IsEnabled = val;
        }

        /// <summary>
        /// imgBack's Tag says where back leads. "1" returns to the brand and material filters, "2"
        /// goes from the case list back to the covers, and "3" goes from the case list back to the
        /// boxes. Branches "2" and "3" also set the tag for the next step back.
        /// </summary>
        private void imgBack_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (((System.Windows.FrameworkElement)sender).Tag.ToString() == "1")
            {
                //appena apro i filtri non deve c'è il bordo 
                this.bordPrezzo.Visibility = Visibility.Collapsed;
                
                
                // Brand, material and their three lists are cleared, so that picking the same
                // entry again raises a selection change.
                CopertineViewModel.SelectedMarca = null;
                CopertineViewModel.SelectedMateriale = null;

                lbMaterialeDesign.SelectedIndex = -1;
                lbMateriale.SelectedIndex = -1;
                lbMarche.SelectedIndex = -1;

                gridFiltri.Visibility = Visibility.Visible;

                imgBack.Visibility = Visibility.Collapsed;
            }
            else if (((System.Windows.FrameworkElement)sender).Tag.ToString() == "2")
            {
                // Rebuilds the cover list from the current format, cover and colour so the earlier
                // choice is preselected. The next back target becomes the filters only when a
                // brand or material is active or CanShowFiltri allows it.
                CopertineViewModel.InitCopertine(CopertineViewModel.FormatoLibro, CopertineViewModel.CopertinaSelezionata, CopertineViewModel.SelectedIDColoreCopertinaPro);

                if (CopertineViewModel.SelectedMarca != null || CopertineViewModel.SelectedMateriale != null || CopertineViewModel.CanShowFiltri)
                {
                    imgBack.Tag = "1";
                }
            }
            else if (((System.Windows.FrameworkElement)sender).Tag.ToString() == "3")
            {
                CopertineViewModel.InitScatole(CopertineViewModel.FormatoLibro, null, 0);
                // After going back to the boxes, the next back step leads to the covers.
                this.imgBack.Tag = "2";
            }
        }

        /// <summary>
        /// Avanti for the easy cover list. The cover is CopertinaSelezionata and its colour is
        /// always the easy item's IDColore. Edit origins write it back and return, CopertinaValigia
        /// writes to the graphics object and closes, and Pocket assigns it to the pocket. A new
        /// order goes to frames or straight to CreaOrdineConScatola with no case and no frame.
        /// </summary>
        private void Avanti_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (CopertineViewModel.SelectedCopertinaEasy == null)
            {
                System.Windows.MessageBox.Show("Seleziona prima una copertina");
                return;
            }

            if (provenienzaOrdine == ProvenienzaOrdine.Carrello || provenienzaOrdine == ProvenienzaOrdine.QuadernoMagicoIndividuale || provenienzaOrdine == ProvenienzaOrdine.Fotoquadro
                || provenienzaOrdine == ProvenienzaOrdine.Scatola)
            {
                // InfoGeneraliGraphics, when present, takes the ids and
                // RefreshCopertinaValigiaLoCreamoNoi redraws. Otherwise the cover goes onto the
                // order itself with AssignCopertina.
                if (App.ActiveOrdine.InfoGeneraliGraphics != null)
                {
                    App.ActiveOrdine.InfoGeneraliGraphics.IDCopertina = CopertineViewModel.CopertinaSelezionata.Formato;
                    App.ActiveOrdine.InfoGeneraliGraphics.IDColoreCopertina = CopertineViewModel.SelectedCopertinaEasy.IDColore;  

                    App.h5Main.RefreshCopertinaValigiaLoCreamoNoi();
                }
                else
                {
                    if (CopertineViewModel.SelectedIDColoreCopertinaPro > 0)
                    {
                        // DescColore is filled only for a positive colour id; 0 leaves the cover's
                        // description as it is.
                        CopertineViewModel.CopertinaSelezionata.DescColore = CopertineManager.GetColoreCopertina(CopertineViewModel.SelectedIDColoreCopertinaPro);
                    }
                    App.ActiveOrdine.AssignCopertina(CopertineViewModel.CopertinaSelezionata, CopertineViewModel.SelectedCopertinaEasy.IDColore);
                }

                // These are separate ifs, but provenienzaOrdine holds one value, so at most one
                // matches. Scatola hides only this control, while Fotoquadro hides its parent,
                // which has to be a UIElement.
                if (provenienzaOrdine == ProvenienzaOrdine.QuadernoMagicoIndividuale)
                {
                    App.h5Main.ShowSequenziatoreMM();
                }
                
                if (provenienzaOrdine == ProvenienzaOrdine.Carrello)
                {
                    App.h5Main.ShowCarrello();
                }
                
                if (provenienzaOrdine == ProvenienzaOrdine.Scatola)
                {
                    this.Visibility = Visibility.Collapsed;
                }
                if (provenienzaOrdine == ProvenienzaOrdine.Fotoquadro)
                {
                    ((UIElement)this.Parent).Visibility = Visibility.Collapsed;
                }
            }
            else if (provenienzaOrdine == ProvenienzaOrdine.CopertinaValigia)
            {
                App.ActiveOrdine.InfoGeneraliGraphics.IDCopertina = CopertineViewModel.CopertinaSelezionata.Formato;
                App.ActiveOrdine.InfoGeneraliGraphics.IDColoreCopertina = CopertineViewModel.SelectedCopertinaEasy.IDColore;  

                App.h5Main.RefreshCopertinaValigiaLoCreamoNoi();

                // The chooser is closed only after the graphics have been refreshed with the new
                // ids.
                App.h5Main.HideSceltaCopertine();
                
            }
            else if (provenienzaOrdine == ProvenienzaOrdine.Pocket)
            {
                App.ActivePocket.AssignCopertina(CopertineViewModel.CopertinaSelezionata, CopertineViewModel.SelectedCopertinaEasy.IDColore);
                App.h5Main.ShowCarrello();
            }
            else
            {
                // A product with a border that has at least one frame goes to the frame step
                // first; AvantiCornice_Click then creates the order with the frame included.
                if (App.Listino.GetRenderProduct(CopertineViewModel.FormatoLibro,App.IsBrivobex).Property.HasBordo &&
                   CopertineVM.GetCorniceCount(CopertineViewModel.FormatoLibro) > 0)
                {
                    CopertineViewModel.InitCornici(CopertineViewModel.FormatoLibro, null, 0);
                    return;
                }

                App.h5Main.CreaOrdineConScatola(App.Listino.GetRenderProduct(CopertineViewModel.FormatoLibro, App.IsBrivobex), CopertineViewModel.CopertinaSelezionata, CopertineViewModel.SelectedCopertinaEasy.IDColore, null, 0, Composer, null, 0, CopertineViewModel.InizialiSelezionate, CopertineViewModel.DedicaSelezionata, OrdineScatola, App.ActiveOrdine.OrdineCopertina);
            }
        }


        private void AvantiPro_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // NoValigia keeps its default of false on this path.
            AssegnaCopertinaPro();
        }

        /// <summary>
        /// Confirms the Pro cover. The checks run in order: cover and colour chosen, dedication
        /// filled when the foil panel is shown, initials complete and confirmed. Each failed check
        /// shows a message and returns before anything is written to the order. After that the
        /// choice is written back to the origin or the order is built.
        /// </summary>
        public void AssegnaCopertinaPro(bool NoValigia = false)
        {
            nonval = NoValigia;
            // IsSelectedCopertinaPro reports which part is missing, so the message names either
            // the cover or the colour.
            CopertinaProSelection result = CopertineViewModel.IsSelectedCopertinaPro;
            if (result == CopertinaProSelection.NonSelezionataCopertina)
            {
                System.Windows.MessageBox.Show("Seleziona prima una copertina");
                return;
            }
            else if (result == CopertinaProSelection.NonSelezionatoColore)
            {
                System.Windows.MessageBox.Show("Seleziona prima un colore");
                return;
            }
            //verifiche dedica
            if (bordFoil.Visibility == Visibility.Visible)
            {
                if (this.rFoil1.Text.Trim() == "" && this.rFoil3.Text.Trim() == "" && this.rFoil2.Text.Trim() == "")
                {
                    System.Windows.MessageBox.Show("Inserisci una dedica", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Warning);
                    if (stFoil1.Visibility == Visibility.Visible)
                    {
                        rFoil1.Focus();
                    }
                    else if (stFoil2.Visibility == Visibility.Visible)
                    {
                        rFoil2.Focus();
                    }
                    else if (stFoil3.Visibility == Visibility.Visible)
                    {
                        rFoil3.Focus();
                    }
                    return;
                }
                // The dedication keeps the rows untrimmed. It uses the selected font, or the
                // combo's first item when none is selected.
                CopertineViewModel.DedicaSelezionata = new Dedica() { Riga1 = rFoil1.Text, Riga2 = rFoil2.Text, Riga3 = rFoil3.Text, Font = this.cmbFontFoil.SelectedValue != null ? cmbFontFoil.SelectedValue.ToString() : this.cmbFontFoil.Items[0].ToString() };
            }
                //verifiche iniziali

            if (CopertineViewModel.SelectedCopertinaPro != null)
            {
                // Names are trimmed back into their boxes, then copied with their GetIniziale
                // initials and the type index onto the cover's Iniziali. The summary is notified
                // of the type.
                if (CopertineViewModel.SelectedCopertinaPro.Iniziali != null && CopertineViewModel.SelectedCopertinaPro.Iniziali.Exist)
                {
                    this.txt1Nome.Text = this.txt1Nome.Text.Trim();
                    this.txt2Nome.Text = this.txt2Nome.Text.Trim();

                    CopertineViewModel.SelectedCopertinaPro.Iniziali.Nome1 = this.txt1Nome.Text;
                    CopertineViewModel.SelectedCopertinaPro.Iniziali.Nome2 = this.txt2Nome.Text;
                    CopertineViewModel.SelectedCopertinaPro.Iniziali.Iniziali1 = GetIniziale(this.txt1Nome.Text);
                    CopertineViewModel.SelectedCopertinaPro.Iniziali.Iniziali2 = GetIniziale(this.txt2Nome.Text);
                    CopertineViewModel.SelectedCopertinaPro.Iniziali.TipologiaIniziali = this.cbSelTipoIniziali.SelectedIndex;

                    if (CopertineViewModel.SelectedRiepilogo != null)
                    {
                        CopertineViewModel.SelectedRiepilogo.RaisePropertyChangedEvent("TipologiaIniziali");
                    }

                    // When any initials exist, InizialiComplete has to be exactly four characters
                    // long; otherwise the user is asked for both names. Focus goes to the first
                    // name box if it is blank, else to the second. GetIniziale gives two
                    // characters, such as "M.", for a name starting with a letter and ""
                    // otherwise.
                    if (CopertineViewModel.SelectedCopertinaPro.Iniziali.InizialiComplete != "")
                    {
                        if (CopertineViewModel.SelectedCopertinaPro.Iniziali.InizialiComplete.Length != 4)
                        {
                            System.Windows.MessageBox.Show("Inserisci entrambi i nomi di cui vuoi far incidere le iniziali");
                            if (this.txt1Nome.Text.Trim() == "")
                            {
                                this.txt1Nome.Focus();
                            }
                            else
                            {
                                this.txt2Nome.Focus();
                            }
                            return;
                        }

                        // The prompt shows the initials script followed by the type: 0 incise, 1
                        // colore oro, 2 colore argento, any other value cucite. Answering No
                        // returns with nothing written.
                        if (MessageBox.Show(App.h5Main, "Confermi che desideri personalizzare la copertina  con le iniziali : "
                                                                        + Environment.NewLine + CopertineViewModel.SelectedCopertinaPro.Iniziali.InizialiScript +
                                                                        (CopertineViewModel.SelectedCopertinaPro.Iniziali.TipologiaIniziali == 0 ? " incise" :
                                                                        CopertineViewModel.SelectedCopertinaPro.Iniziali.TipologiaIniziali == 1 ? " colore oro" :
                                                                        CopertineViewModel.SelectedCopertinaPro.Iniziali.TipologiaIniziali == 2 ? " colore argento" : " cucite")
                                                                        , "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                        {
                            return;
                        }
                    }
                }
                if (CopertineViewModel.SelectedCopertinaPro != null)
                {
                    // The cover's Iniziali object becomes the selected initials, which
                    // AssignIniziali and CreaOrdineConScatola both read later.
                    CopertineViewModel.InizialiSelezionate = CopertineViewModel.SelectedCopertinaPro.Iniziali;
                }
            }



            // Edit origins follow the same write-back and return routing as Avanti_Click, but with
            // the Pro colour id. For a plain order they also store initials and dedication.
            if (provenienzaOrdine == ProvenienzaOrdine.Carrello || provenienzaOrdine == ProvenienzaOrdine.QuadernoMagicoIndividuale || provenienzaOrdine == ProvenienzaOrdine.Fotoquadro || provenienzaOrdine == ProvenienzaOrdine.Scatola)
            {

                if (App.ActiveOrdine.InfoGeneraliGraphics != null)
                {
                    App.ActiveOrdine.InfoGeneraliGraphics.IDCopertina = CopertineViewModel.CopertinaSelezionata.Formato;
                    App.ActiveOrdine.InfoGeneraliGraphics.IDColoreCopertina = CopertineViewModel.SelectedIDColoreCopertinaPro;
                    App.h5Main.RefreshCopertinaValigiaLoCreamoNoi();
                }
                else
                {
                    // An order with OrdineCopertinaPersonalizzata drops the colour id and the
                    // initials first, so AssignCopertina gets colour 0 and the initials are
                    // emptied below.
                    if (App.ActiveOrdine.OrdineCopertinaPersonalizzata != null)
                    {
                        CopertineViewModel.SelectedIDColoreCopertinaPro = 0;
                        CopertineViewModel.InizialiSelezionate = null;
                    }
                    if (CopertineViewModel.SelectedIDColoreCopertinaPro > 0)
                    {
                        CopertineViewModel.CopertinaSelezionata.DescColore = CopertineManager.GetColoreCopertina(CopertineViewModel.SelectedIDColoreCopertinaPro);
                    }

                    App.ActiveOrdine.AssignCopertina(CopertineViewModel.CopertinaSelezionata, CopertineViewModel.SelectedIDColoreCopertinaPro);

                

                    // Initials are written only when they have a non-zero IDFormato and at least
                    // one non-empty name. Every other case, including null, writes the empty
                    // initials (0, "", "", 0), which removes an earlier choice from the order.
                    if (CopertineViewModel.InizialiSelezionate != null)
                    {
                        if(CopertineViewModel.InizialiSelezionate.IDFormato != 0)
                        {
                            if (!string.IsNullOrEmpty(CopertineViewModel.InizialiSelezionate.Nome1) ||
                        !string.IsNullOrEmpty(CopertineViewModel.InizialiSelezionate.Nome2))
                            {
                                  App.ActiveOrdine.AssignIniziali(CopertineViewModel.InizialiSelezionate.IDFormato,
                                                CopertineViewModel.InizialiSelezionate.Nome1, CopertineViewModel.InizialiSelezionate.Nome2, CopertineViewModel.InizialiSelezionate.TipologiaIniziali);

                            }
                            else
                            {
                                  App.ActiveOrdine.AssignIniziali(0,"", "",  0);
                            }
                        }
                        else
                        {
                            
                            App.ActiveOrdine.AssignIniziali(0,"", "",  0);
                        }
                    }
                    else
                    {
                        App.ActiveOrdine.AssignIniziali(0,"", "", 0);
                    }

                    // The dedication is stored serialised, or as "" to clear any earlier one.
                    if (CopertineViewModel.DedicaSelezionata != null)
                    {
                        App.ActiveOrdine.AssignDedica(CopertineViewModel.DedicaSelezionata.Serialize());
                    }
                    else
                    {
                        App.ActiveOrdine.AssignDedica("");
                    }
                }

                if (provenienzaOrdine == ProvenienzaOrdine.QuadernoMagicoIndividuale)
                {
                    App.h5Main.ShowSequenziatoreMM();
                }
                else if (provenienzaOrdine == ProvenienzaOrdine.Carrello)
                {
                    App.h5Main.ShowCarrello();
                }
                else if (provenienzaOrdine == ProvenienzaOrdine.Scatola)
                {
                    this.Visibility = Visibility.Collapsed;
                }
                else if (provenienzaOrdine == ProvenienzaOrdine.Fotoquadro)
                {
                    ((UIElement)this.Parent).Visibility = Visibility.Collapsed;
                }
                
            }
            else if (provenienzaOrdine == ProvenienzaOrdine.CopertinaValigia)
            {
                App.ActiveOrdine.InfoGeneraliGraphics.IDCopertina = CopertineViewModel.CopertinaSelezionata.Formato;
                App.ActiveOrdine.InfoGeneraliGraphics.IDColoreCopertina = CopertineViewModel.SelectedIDColoreCopertinaPro;  

                App.h5Main.RefreshCopertinaValigiaLoCreamoNoi();
                App.h5Main.HideSceltaCopertine();
            }
            else if (provenienzaOrdine == ProvenienzaOrdine.Pocket)
            {
                App.ActivePocket.AssignCopertina(CopertineViewModel.CopertinaSelezionata, CopertineViewModel.SelectedIDColoreCopertinaPro);
                App.h5Main.ShowCarrello();
            }
            else
            {
                // When the foil panel is shown and its Tag holds the int 2, the order is created
                // at once with the current case and no frame. The unboxing cast needs the Tag to
                // be a boxed int.
                prod = App.Listino.GetRenderProduct(CopertineViewModel.FormatoLibro, App.IsBrivobex);
                if (bordFoil.Visibility == Visibility.Visible && (int)bordFoil.Tag == 2)
                {
                    App.h5Main.CreaOrdineConScatola(prod, CopertineViewModel.CopertinaSelezionata, CopertineViewModel.SelectedIDColoreCopertinaPro, CopertineViewModel.ValigiaSelezionata, CopertineViewModel.SelectedIDColoreValigiaPro, Composer, null,0 , CopertineViewModel.InizialiSelezionate, CopertineViewModel.DedicaSelezionata, OrdineScatola, App.ActiveOrdine.OrdineCopertina);
                    return;
                }
                CopertineViewModel.SelectedCopertinaPro = CopertineViewModel.SelectedCopertinaPro;

                int countValige = CopertineVM.GetValigeCount(CopertineViewModel.FormatoLibro);
            
                NoValigia = true;
                if (countValige > 0 && !NoValigia)
                {
                    CopertineViewModel.InitValige(CopertineViewModel.FormatoLibro, null, 0);
                    imgBack.Tag = "2";
                    if (!notshowback)
                    {
                        imgBack.Visibility = Visibility.Visible;
                    }
                     
                }
                else
                {
                    if (countValige <= 0)
                    {
                        CopertineViewModel.ValigiaSelezionata = null;
                        CopertineViewModel.SelectedIDColoreValigiaPro = 0;
                    }
                    // A product with a border and available frames continues to the frame step
                    // instead of creating the order.
                    if (App.Listino.GetRenderProduct(CopertineViewModel.FormatoLibro, App.IsBrivobex).Property.HasBordo &&
                    CopertineVM.GetCorniceCount(CopertineViewModel.FormatoLibro) > 0)
                    {
                        CopertineViewModel.InitCornici(CopertineViewModel.FormatoLibro, null, 0);
                        return;
                    }
                    // The dedication is rebuilt from the foil rows, or set to null when the panel
                    // is hidden, so a dedication from an earlier cover is not passed on.
                    if (bordFoil.Visibility == Visibility.Visible)
                    {
                        CopertineViewModel.DedicaSelezionata = new Dedica() { Riga1 = rFoil1.Text, Riga2 = rFoil2.Text, Riga3 = rFoil3.Text, Font = this.cmbFontFoil.SelectedValue != null ? cmbFontFoil.SelectedValue.ToString() : this.cmbFontFoil.Items[0].ToString() };
                    }
                    else
                    {
                        CopertineViewModel.DedicaSelezionata = null;
                    }
                    App.h5Main.CreaOrdineConScatola(prod, CopertineViewModel.CopertinaSelezionata, CopertineViewModel.SelectedIDColoreCopertinaPro, CopertineViewModel.ValigiaSelezionata, CopertineViewModel.SelectedIDColoreValigiaPro, Composer, null, 0, CopertineViewModel.InizialiSelezionate, CopertineViewModel.DedicaSelezionata, OrdineScatola, App.ActiveOrdine.OrdineCopertina);
                }
            }
        }

        /// <summary>
        /// Handles the photo-frame composer's ScatolaClick. It removes itself first, so each
        /// AvantiScatola_Click subscription fires once. A sender whose ToString is "0" means no
        /// box: the box state is reset and not marked inserted. Any other sender keeps
        /// OrdineScatola and marks it inserted. Both cases continue in ClickScatola.
        /// </summary>
        private void fotoQuadroComposer_ScatolaClick(System.Object sender, RoutedEventArgs e)
        {
            App.h5Main.fotoQuadroComposer.ScatolaClick -= fotoQuadroComposer_ScatolaClick;

            OrdineScatolaInserito = true;
            if (sender.ToString() == "0")
            {
                ResetScatola();
                OrdineScatolaInserito = false;
            }
            ClickScatola();
        }

        /// <summary>
        /// Same protocol for the box composer's ScatolaClick.
        /// </summary>
        private void scatolaComposer_ScatolaClick(System.Object sender, RoutedEventArgs e)
        {
            App.h5Main.scatoleComposer.ScatolaClick -= scatolaComposer_ScatolaClick;
            OrdineScatolaInserito = true;
            if (sender.ToString() == "0")
            {
                ResetScatola();
                OrdineScatolaInserito = false;
            }
            ClickScatola();
        }

        /// <summary>
        /// ShowScatola shows btnVaiCarrelloSca only for edit origins, so its IsVisible splits the
        /// paths. New orders go on through ProseguiConValigia. Edits copy the box order and its
        /// inserted flag onto App.ActiveOrdine, and onto App.OrdineCreate when present, then return
        /// to the origin. IsVisible is true only while the button and all its ancestors are
        /// displayed.
        /// </summary>
        private void ClickScatola()
        {
            if (!btnVaiCarrelloSca.IsVisible)
            {
                ProseguiConValigia();
            }
            else
            {
                App.ActiveOrdine.OrdineScatola = OrdineScatola;
                App.ActiveOrdine.OrdineScatolaInserito = OrdineScatolaInserito;

                if (App.OrdineCreate != null)
                {
                    App.OrdineCreate.OrdineScatola = OrdineScatola;
                    App.OrdineCreate.OrdineScatolaInserito = OrdineScatolaInserito;
                }
                if (provenienzaOrdine == ProvenienzaOrdine.QuadernoMagicoIndividuale)
                {
                    App.h5Main.ShowSequenziatoreMM();
                }
                else if (provenienzaOrdine == ProvenienzaOrdine.Carrello)
                {
                    App.h5Main.ShowCarrello();
                }
                else if (provenienzaOrdine == ProvenienzaOrdine.Scatola)
                {
                    this.Visibility = Visibility.Collapsed;
                }
                else if (provenienzaOrdine == ProvenienzaOrdine.Fotoquadro)
                {
                    ((UIElement)this.Parent).Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Ends the box step for a new order. A border product that has frames goes to the frame
        /// step. Otherwise the order is created from the cover, case, initials, dedication and box
        /// order chosen so far, using the prod field set earlier.
        /// </summary>
        private void ProseguiConValigia()
        { 
            int countValige =   CopertineVM.GetValigeCount(CopertineViewModel.FormatoLibro);
            countValige = 0;
            if (countValige > 0 && !nonval)
            {
                CopertineViewModel.InitValige(CopertineViewModel.FormatoLibro, null, 0);
                imgBack.Tag = "3";
                if (!notshowback)
                {
                    imgBack.Visibility = Visibility.Visible;
                }
              
            }
            else
            {
                if (countValige <= 0)
                {
                    CopertineViewModel.ValigiaSelezionata = null;
                    CopertineViewModel.SelectedIDColoreValigiaPro = 0;
                }
                if (App.Listino.GetRenderProduct(CopertineViewModel.FormatoLibro, App.IsBrivobex).Property.HasBordo &&
                CopertineVM.GetCorniceCount(CopertineViewModel.FormatoLibro) > 0)
                {
                    CopertineViewModel.InitCornici(CopertineViewModel.FormatoLibro, null, 0);
                    return;
                }
                App.h5Main.CreaOrdineConScatola(prod, CopertineViewModel.CopertinaSelezionata, CopertineViewModel.SelectedIDColoreCopertinaPro, CopertineViewModel.ValigiaSelezionata, CopertineViewModel.SelectedIDColoreValigiaPro, Composer, null, 0, CopertineViewModel.InizialiSelezionate, CopertineViewModel.DedicaSelezionata, OrdineScatola, App.ActiveOrdine.OrdineCopertina);
            }
        }

        /// <summary>
        /// Hides all five Avanti buttons so a step can show only its own.
        /// </summary>
        void nascondiTastiAvanti()
        {
            btnAvantiPro.Visibility = Visibility.Collapsed;
            btnAvanti.Visibility = Visibility.Collapsed;
            btnAvantiCornice.Visibility = Visibility.Collapsed;
            btnAvantiValigia.Visibility = Visibility.Collapsed;
            btnAvantiScatola.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Avanti for the case list. It checks case and colour, then routes by origin like the
        /// cover step, writing IDValigia and IDColoreValigia to the graphics object or calling
        /// AssignValigia. Pocket only returns to the cart and stores no case.
        /// </summary>
        private void AvantiValigiaPro_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            CopertinaProSelection result = CopertineViewModel.IsSelectedValigiaPro;
            if (result == CopertinaProSelection.NonSelezionataCopertina)
            {
                System.Windows.MessageBox.Show("Seleziona prima una valigia");
                return;
            }
            else if (result == CopertinaProSelection.NonSelezionatoColore)
            {
                System.Windows.MessageBox.Show("Seleziona prima un colore");
                return;
            }

            if (this.provenienzaOrdine == ProvenienzaOrdine.Carrello || provenienzaOrdine == ProvenienzaOrdine.QuadernoMagicoIndividuale || provenienzaOrdine == ProvenienzaOrdine.Fotoquadro || provenienzaOrdine == ProvenienzaOrdine.Scatola)
            {

                if (App.ActiveOrdine.InfoGeneraliGraphics != null)
                {
                    App.ActiveOrdine.InfoGeneraliGraphics.IDValigia = CopertineViewModel.ValigiaSelezionata.Formato;
                    App.ActiveOrdine.InfoGeneraliGraphics.IDColoreValigia = CopertineViewModel.SelectedIDColoreValigiaPro;
                    App.h5Main.RefreshCopertinaValigiaLoCreamoNoi();
                }
                else
                {
                    if (CopertineViewModel.SelectedIDColoreValigiaPro > 0)
                    {
                        CopertineViewModel.ValigiaSelezionata.DescColore = CopertineManager.GetColoreValigia(CopertineViewModel.SelectedIDColoreValigiaPro);
                    }

                    App.ActiveOrdine.AssignValigia(CopertineViewModel.ValigiaSelezionata, CopertineViewModel.SelectedIDColoreValigiaPro);
                }

                if (provenienzaOrdine == ProvenienzaOrdine.QuadernoMagicoIndividuale)
                {
                    App.h5Main.ShowSequenziatoreMM();
                }
                if (provenienzaOrdine == ProvenienzaOrdine.Carrello)
                {
                    App.h5Main.ShowCarrello();
                }
                if (provenienzaOrdine == ProvenienzaOrdine.Scatola)
                {
                    this.Visibility = Visibility.Collapsed;
                }
                if (provenienzaOrdine == ProvenienzaOrdine.Fotoquadro)
                {
                    ((UIElement)this.Parent).Visibility = Visibility.Collapsed;
                }
            }
            else if (provenienzaOrdine == ProvenienzaOrdine.CopertinaValigia)
            {
                App.ActiveOrdine.InfoGeneraliGraphics.IDValigia = CopertineViewModel.ValigiaSelezionata.Formato;
                App.ActiveOrdine.InfoGeneraliGraphics.IDColoreValigia = CopertineViewModel.SelectedIDColoreValigiaPro;
                App.h5Main.RefreshCopertinaValigiaLoCreamoNoi();
                App.h5Main.HideSceltaCopertine();
            }
            else if (provenienzaOrdine == ProvenienzaOrdine.Pocket)
            {
                App.h5Main.ShowCarrello();
            }
            else
            {
                // New order: the frame step comes first when available. Otherwise the dedication
                // is taken from the foil rows and the order is created with the chosen cover and
                // case.
                if (App.Listino.GetRenderProduct(CopertineViewModel.FormatoLibro, App.IsBrivobex).Property.HasBordo &&
                   CopertineVM.GetCorniceCount(CopertineViewModel.FormatoLibro) > 0)
                {
                    CopertineViewModel.InitCornici(CopertineViewModel.FormatoLibro, null, 0);
                    return;
                }
                if (bordFoil.Visibility == Visibility.Visible)
                {
                    CopertineViewModel.DedicaSelezionata = new Dedica() { Riga1 = foilRiga1.Text, Riga2 = foilRiga2.Text, Riga3 = foilRiga3.Text, Font = cmbFontFoil.SelectedValue.ToString() };
                }
                else
                {
                    CopertineViewModel.DedicaSelezionata = null;
                }
                App.h5Main.CreaOrdineConScatola(App.Listino.GetRenderProduct(CopertineViewModel.FormatoLibro,App.IsBrivobex), CopertineViewModel.CopertinaSelezionata, CopertineViewModel.SelectedIDColoreCopertinaPro, CopertineViewModel.ValigiaSelezionata, CopertineViewModel.SelectedIDColoreValigiaPro, Composer, null,0,CopertineViewModel.InizialiSelezionate, CopertineViewModel.DedicaSelezionata, OrdineScatola, App.ActiveOrdine.OrdineCopertina);

            }
        }

        /// <summary>
        /// Frame Avanti. Only the frame itself is checked; IsSelectedCornice's colour result is not
        /// tested. For a new order, the chosen frame and colour join the cover, case, initials and
        /// dedication in CreaOrdineConScatola.
        /// </summary>
        private void AvantiCornice_Click(object sender, System.Windows.RoutedEventArgs e)
        {

            CopertinaProSelection result = CopertineViewModel.IsSelectedCornice;
            if (result == CopertinaProSelection.NonSelezionataCopertina)
            {
                System.Windows.MessageBox.Show("Seleziona prima una cornice");
                return;
            }


            // Frames are written back for the cart, the sequencer and the CopertinaValigia origin.
            // Other origins create the order or return.
            if (this.provenienzaOrdine == ProvenienzaOrdine.Carrello || provenienzaOrdine == ProvenienzaOrdine.QuadernoMagicoIndividuale)
            {
                if (App.ActiveOrdine.InfoGeneraliGraphics != null)
                {
                    App.ActiveOrdine.InfoGeneraliGraphics.IDCornice = CopertineViewModel.CorniceSelezionata.Formato;
                    App.ActiveOrdine.InfoGeneraliGraphics.IDColoreCornice = CopertineViewModel.SelectedIDColoreCornice;
                    App.h5Main.RefreshCopertinaValigiaLoCreamoNoi();
                }
                else
                {
                    if (CopertineViewModel.SelectedIDColoreCornice > 0)
                    {
                        // The frame's colour description comes from
                        // CopertineManager.GetColoreCopertina, the same lookup used for covers.
                        CopertineViewModel.CorniceSelezionata.DescColore = CopertineManager.GetColoreCopertina(CopertineViewModel.SelectedIDColoreCornice);
                    }
                    
                    App.ActiveOrdine.AssignCornice(CopertineViewModel.CorniceSelezionata, CopertineViewModel.SelectedIDColoreCornice);
                }

                if (provenienzaOrdine == ProvenienzaOrdine.QuadernoMagicoIndividuale)
                {
                    App.h5Main.ShowSequenziatoreMM();
                }
               if (provenienzaOrdine == ProvenienzaOrdine.Carrello)
                {
                    App.h5Main.ShowCarrello();
                }
            }
            else if (provenienzaOrdine == ProvenienzaOrdine.CopertinaValigia)
            {
                App.ActiveOrdine.InfoGeneraliGraphics.IDCornice = CopertineViewModel.CorniceSelezionata.Formato;
                App.ActiveOrdine.InfoGeneraliGraphics.IDColoreCornice = CopertineViewModel.SelectedIDColoreCornice;
                App.h5Main.RefreshCopertinaValigiaLoCreamoNoi();
                App.h5Main.HideSceltaCopertine();
            }
            else if (provenienzaOrdine == ProvenienzaOrdine.Pocket)
            {
                App.h5Main.ShowCarrello();
            }
            else
            {
                App.h5Main.CreaOrdineConScatola(App.Listino.GetRenderProduct(CopertineViewModel.FormatoLibro, App.IsBrivobex), CopertineViewModel.CopertinaSelezionata, CopertineViewModel.SelectedIDColoreCopertinaPro, CopertineViewModel.ValigiaSelezionata, CopertineViewModel.SelectedIDColoreValigiaPro, Composer, CopertineViewModel.CorniceSelezionata, CopertineViewModel.SelectedIDColoreCornice, CopertineViewModel.InizialiSelezionate, CopertineViewModel.DedicaSelezionata, OrdineScatola, App.ActiveOrdine.OrdineCopertina);
            }
        }


        /// <summary>
        /// Cover selection handler. It hides the foil panel first, then does nothing more while the
        /// filter grid is open. Otherwise it shows the cover image and shows the initials panel
        /// only for a cover with Iniziali.Exist. Clearing lbColori keeps a colour from the previous
        /// cover from staying selected.
        /// </summary>
        private void CopertinaPro_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            bordFoil.Visibility = Visibility.Collapsed;
            if (gridFiltri.Visibility == Visibility.Visible)
            {
                return;
            }
            
            CopertineViewModel.ShowImmagineCopertinaPro();
            if (CopertineViewModel.SelectedCopertinaPro == null)
            {
                gridCopertineIniziali.Visibility = Visibility.Collapsed;
            }
            else if (CopertineViewModel.SelectedCopertinaPro.Iniziali.Exist)
            {
                gridCopertineIniziali.Visibility = Visibility.Visible;
            }
            else
            {
                gridCopertineIniziali.Visibility = Visibility.Collapsed;
            }
            
            lbColori.SelectedItem = null;
        }

        private void ColoreCopertinaPro_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            CopertineViewModel.ShowColoreCopertinaPro();
        }

        private void Border_MouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Brand filter handler. It clears material, cover and colour, refreshes the cover list and
        /// deselects it. When a brand is chosen, it closes the filter grid, shows the price panel
        /// and points imgBack back at the filters ("1"). The image stays hidden when notshowback is
        /// true, which tag "10" forces.
        /// </summary>
        private void FiltriMarche_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            gridFiltri.Visibility = Visibility.Visible;
            CopertineViewModel.SelectedMateriale = null;
            CopertineViewModel.SelectedCopertinaPro = null;
            CopertineViewModel.SelectedColoreCopertinaPro = null;

            CopertineViewModel.RefreshCopertine();
            lbCopertine.SelectedIndex = -1;
            if (CopertineViewModel.SelectedMarca != null)
            {
                gridFiltri.Visibility = Visibility.Collapsed;
                this.bordPrezzo.Visibility = Visibility.Visible;
                if (imgBack.Tag != null && imgBack.Tag.ToString() == "10")
                {
                    notshowback = true;
                }
                this.imgBack.Tag = "1";
                if (!notshowback)
                {
                    this.imgBack.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Material filter handler. It first empties cover and initials on the active order. "solo
        /// blocco" picks the block-only cover and runs the full confirmation in
        /// AssegnaCopertinaPro. The named lines open their own composer and reset the filters. Any
        /// other material refreshes the cover list.
        /// </summary>
        private void FiltriMateriale_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Returns at once without a material; the named-line branches below set
            // SelectedMateriale to null and clear lbMateriale themselves.
            if (CopertineViewModel.SelectedMateriale == null)
            {
                return;
            }
            App.ActiveOrdine.AssignCopertina(null, 0);
            App.ActiveOrdine.AssignIniziali(0, "", "", 0);

            gridFiltri.Visibility = Visibility.Collapsed;
            CopertineViewModel.SelectedMarca = null;
            switch (CopertineViewModel.SelectedMateriale.Nome.ToLower())
            {
                case "solo blocco":
                    CopertineViewModel.AssegnaCopertinaSoloBlocco();
                        AssegnaCopertinaPro(); 
                        
                    break;
                // A line and its "genitori" variant share one composer, with the name choosing
                // TipoComposerCopertine.Full or Genitori. The format string is the "Formato" node
                // of FormatoLibro, and the composer opens only when that node is non-null. Either
                // way, the filter state is cleared and the method returns before the back-image
                // setup.
                case "unica":
                case "unica genitori":
                    {
                        TipoComposerCopertine ctr = TipoComposerCopertine.Full;
                        if (CopertineViewModel.SelectedMateriale.Nome.ToLower() == "unica genitori")
                        {
                            ctr = TipoComposerCopertine.Genitori;
                        }
                        NodoValueString nd = (NodoValueString) CopertineViewModel.FormatoLibro.Nodes["Formato"];
                        if (nd != null)
                        {
                            App.h5Main.ShowCopertineIEN(ctr, nd.Valore, this);
                        }
                        CopertineViewModel.SelectedCopertinaPro = null;
                        CopertineViewModel.SelectedMarca = null;
                        CopertineViewModel.SelectedMateriale = null;
                        lbMaterialeDesign.SelectedIndex = -1;
                        lbMateriale.SelectedIndex = -1;
                        lbMarche.SelectedIndex = -1;
                    }
                    return;
                case "preziosi ricami":
                case "preziosi genitori":
                    {
                        // These lines start with a new, empty Iniziali as the selected initials;
                        // the "unica" branch leaves the previous value in place.
                        CopertineViewModel.InizialiSelezionate = new Iniziali();
                        TipoComposerCopertine ctr = TipoComposerCopertine.Full;
                        if (CopertineViewModel.SelectedMateriale.Nome.ToLower() == "preziosi genitori")
                        {
                            ctr = TipoComposerCopertine.Genitori;
                        }
                        NodoValueString nd = (NodoValueString) CopertineViewModel.FormatoLibro.Nodes["Formato"];
                        if (nd != null)
                        {
                            App.h5Main.ShowCopertineRicami(ctr, nd.Valore, this);
                        }
                        CopertineViewModel.SelectedCopertinaPro = null;
                        CopertineViewModel.SelectedMarca = null;
                        CopertineViewModel.SelectedMateriale = null;
                        lbMaterialeDesign.SelectedIndex = -1;
                        lbMateriale.SelectedIndex = -1;
                        lbMarche.SelectedIndex = -1;
                    }
                    return;
                case "linea design":
                case "linea design genitori":
                    {
                        CopertineViewModel.InizialiSelezionate=new Iniziali();
                        TipoComposerCopertine ctr = TipoComposerCopertine.Full;
                        if (CopertineViewModel.SelectedMateriale.Nome.ToLower() == "linea design genitori")
                        {
                            ctr = TipoComposerCopertine.Genitori;
                        }
                        NodoValueString nd = (NodoValueString) CopertineViewModel.FormatoLibro.Nodes["Formato"];
                        if (nd != null)
                        {
                            App.h5Main.ShowCopertineRicordi(ctr, nd.Valore, this);
                        }
                        CopertineViewModel.SelectedCopertinaPro = null;
                        CopertineViewModel.SelectedMarca = null;
                        CopertineViewModel.SelectedMateriale = null;
                        lbMaterialeDesign.SelectedIndex = -1;
                        lbMateriale.SelectedIndex = -1;
                        lbMarche.SelectedIndex = -1;

                    }
                    return;
                case "linea foil":
                case "linea foil genitori":
                    {
                        CopertineViewModel.InizialiSelezionate = new Iniziali();
                        TipoComposerCopertine ctr = TipoComposerCopertine.Full;
                        if (CopertineViewModel.SelectedMateriale.Nome.ToLower() == "linea foil genitori")
                        {
                            ctr = TipoComposerCopertine.Genitori;
                        }
                        NodoValueString nd = (NodoValueString) CopertineViewModel.FormatoLibro.Nodes["Formato"];
                        if (nd != null)
                        {
                            App.h5Main.ShowCopertineFoil(ctr, nd.Valore, this);
                        }
                        CopertineViewModel.SelectedCopertinaPro = null;
                        CopertineViewModel.SelectedMarca = null;
                        CopertineViewModel.SelectedMateriale = null;
                        lbMaterialeDesign.SelectedIndex = -1;
                        lbMateriale.SelectedIndex = -1;
                        lbMarche.SelectedIndex = -1;

                    }
                    return;
                default: CopertineViewModel.RefreshCopertine();
                    break;
                        
            }
            // Only "solo blocco" and ordinary materials reach this point. Back then leads to the
            // filters, and a tag of "10" makes notshowback true so the image stays hidden.
            if (imgBack.Tag != null && imgBack.Tag.ToString() == "10" )
            {
                notshowback = true;
            }
            this.imgBack.Tag = "1";
            if (!notshowback)
            {

                this.imgBack.Visibility = Visibility.Visible;
            }
        }

        private void ValigiaPro_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            CopertineViewModel.ShowImmagineValigiaPro();
            // The case colour is cleared so a colour from the previous case does not stay
            // selected.
            lbColoriValige.SelectedItem = null;
        }

        private void CornicePro_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            CopertineViewModel.ShowImmagineCornice();
        }

        private void ColoreValigiaPro_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            CopertineViewModel.ShowColoreValigiaPro();
        }

        /// <summary>
        /// Continue without a case. Edit origins zero the case ids in the graphics object, or call
        /// AssignValigia(null, 0), and return. A new order goes to frames when the product
        /// HasCornice and frames exist, otherwise the order is created with no case and no frame.
        /// </summary>
        private void AvantiSenzaValigiaPro_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.provenienzaOrdine == ProvenienzaOrdine.Carrello || provenienzaOrdine == ProvenienzaOrdine.QuadernoMagicoIndividuale || provenienzaOrdine == ProvenienzaOrdine.Fotoquadro || provenienzaOrdine == ProvenienzaOrdine.Scatola)
            {
                if (App.ActiveOrdine.InfoGeneraliGraphics != null)
                {
                    App.ActiveOrdine.InfoGeneraliGraphics.IDValigia = 0;
                    App.ActiveOrdine.InfoGeneraliGraphics.IDColoreValigia = 0;

                    App.h5Main.RefreshCopertinaValigiaLoCreamoNoi();
                }
                else
                {
                    App.ActiveOrdine.AssignValigia(null, 0);
                }

                if (provenienzaOrdine == ProvenienzaOrdine.Carrello)
                {
                    App.h5Main.ShowCarrello();
                }
                 if (provenienzaOrdine == ProvenienzaOrdine.QuadernoMagicoIndividuale)
                {
                    App.h5Main.ShowSequenziatoreMM();
                }

                if (provenienzaOrdine == ProvenienzaOrdine.Scatola)
                {
                    this.Visibility = Visibility.Collapsed;
                }
                if (provenienzaOrdine == ProvenienzaOrdine.Fotoquadro)
                {
                    ((UIElement)this.Parent).Visibility = Visibility.Collapsed;
                }
            }
            else if (provenienzaOrdine == ProvenienzaOrdine.CopertinaValigia)
            {
                App.ActiveOrdine.InfoGeneraliGraphics.IDValigia = 0;
                App.ActiveOrdine.InfoGeneraliGraphics.IDColoreValigia = 0;

                App.h5Main.RefreshCopertinaValigiaLoCreamoNoi();
                App.h5Main.HideSceltaCopertine();
            }
            else if (provenienzaOrdine == ProvenienzaOrdine.Pocket)
            {
                App.h5Main.ShowCarrello();
            }
            else
            {
                if (App.Listino.GetRenderProduct(CopertineViewModel.FormatoLibro, App.IsBrivobex).Property.HasCornice &&
                   CopertineVM.GetCorniceCount(CopertineViewModel.FormatoLibro) > 0)
                {
                    CopertineViewModel.InitCornici(CopertineViewModel.FormatoLibro, null, 0);
                    return;
                }
                App.h5Main.CreaOrdineConScatola(App.Listino.GetRenderProduct(CopertineViewModel.FormatoLibro, App.IsBrivobex), CopertineViewModel.CopertinaSelezionata, CopertineViewModel.SelectedIDColoreCopertinaPro, null, 0, Composer, null, 0, CopertineViewModel.InizialiSelezionate, CopertineViewModel.DedicaSelezionata, OrdineScatola, App.ActiveOrdine.OrdineCopertina);

            }
        }

        /// <summary>
        /// Continue without a frame. Edit origins zero IDCornice in the graphics object, or call
        /// AssignCornice(null, 0); CopertinaValigia also zeroes the frame colour. A new order is
        /// created with the selected cover and case and no frame.
        /// </summary>
        private void AvantiSenzaCornice_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.provenienzaOrdine == ProvenienzaOrdine.Carrello || provenienzaOrdine == ProvenienzaOrdine.QuadernoMagicoIndividuale)
            {
                if (App.ActiveOrdine.InfoGeneraliGraphics != null)
                {
                    App.ActiveOrdine.InfoGeneraliGraphics.IDCornice = 0;

                    App.h5Main.RefreshCopertinaValigiaLoCreamoNoi();
                }
                else
                {
                    App.ActiveOrdine.AssignCornice(null, 0);
                }

                if (provenienzaOrdine == ProvenienzaOrdine.Carrello)
                {
                    App.h5Main.ShowCarrello();
                }
               if (provenienzaOrdine == ProvenienzaOrdine.QuadernoMagicoIndividuale)
                {
                    App.h5Main.ShowSequenziatoreMM();
                }
            }  else if (provenienzaOrdine == ProvenienzaOrdine.CopertinaValigia)
            {
                App.ActiveOrdine.InfoGeneraliGraphics.IDCornice = 0;
                App.ActiveOrdine.InfoGeneraliGraphics.IDColoreCornice = 0;

                App.h5Main.RefreshCopertinaValigiaLoCreamoNoi();
                App.h5Main.HideSceltaCopertine();
            }
            else if (provenienzaOrdine == ProvenienzaOrdine.Pocket)
            {
                App.h5Main.ShowCarrello();
            }
            else
            {
                App.h5Main.CreaOrdineConScatola(App.Listino.GetRenderProduct(CopertineViewModel.FormatoLibro, App.IsBrivobex), CopertineViewModel.CopertinaSelezionata, CopertineViewModel.SelectedIDColoreCopertinaPro, CopertineViewModel.ValigiaSelezionata, CopertineViewModel.SelectedIDColoreValigiaPro, Composer, null, 0, CopertineViewModel.InizialiSelezionate, CopertineViewModel.DedicaSelezionata, OrdineScatola, App.ActiveOrdine.OrdineCopertina);
            }
        }

        private void CoordValigia_Click(object sender, MouseButtonEventArgs e)
        {
            CopertineViewModel.GoToValigiaCoordinata();
        }


        private void ChiudiZoom_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The zoomed picture is dropped from the view model before the overlay is hidden.
            CopertineViewModel.ToZoomImage = null;
            this.gridZoom.Visibility = Visibility.Collapsed;
        }

        private void ZoomCopertina_Click(object sender, MouseButtonEventArgs e)
        {
            CopertineViewModel.ZoomCopertinaImage();
        }

        private void ZoomValigia_Click(object sender, MouseButtonEventArgs e)
        {
            CopertineViewModel.ZoomValigiaImage();
        }

        /// <summary>
        /// Return-to-origin without saving. CopertinaValigia closes the chooser, Scatola hides this
        /// control, Fotoquadro hides its parent and the sequencer origin reopens the sequencer.
        /// Every other origin, Pocket and new orders included, goes to the cart.
        /// </summary>
        private void VaiCarrello_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (provenienzaOrdine == ProvenienzaOrdine.CopertinaValigia)
            {
                App.h5Main.HideSceltaCopertine();
            }
            else
            { 
                if (provenienzaOrdine == ProvenienzaOrdine.QuadernoMagicoIndividuale)
                {
                    App.h5Main.ShowSequenziatoreMM();
                }
                else if (provenienzaOrdine == ProvenienzaOrdine.Scatola)
                {
                    this.Visibility = Visibility.Collapsed;
                }
                else if (provenienzaOrdine == ProvenienzaOrdine.Fotoquadro)
                {
                    ((UIElement)this.Parent).Visibility = Visibility.Collapsed;
                }
                else
                {
                    App.h5Main.ShowCarrello();
                }
            }
        }

        private void Image_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Removing the case clears only the view model's case, selection and colour list; the
            // order changes only when an Avanti handler runs.
            CopertineViewModel.ValigiaSelezionata = null;
            CopertineViewModel.SelectedValigiaPro = null;
            CopertineViewModel.ColoriValigiePro = null;
        }

        private void DelCornice_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Same as for the case: frame, selection and colour list are cleared in the view model
            // only.
            CopertineViewModel.CorniceSelezionata = null;
            CopertineViewModel.SelectedCornice = null;
            CopertineViewModel.ColoriCorniciPro = null;
        }

        private void ColoreCorniciPro_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            CopertineViewModel.ShowColoreCorniciPro();
        }

        /// <summary>
        /// Puts the screen into a blank state before a Show method. The price panel gets Z-index
        /// 3000 in its panel, the foil panel is hidden, all eight initials boxes are emptied, and
        /// the chained assignment sets all twelve lists to -1. The box order and the view model's
        /// selections, colour ids and previews are cleared. CopertinaSelezionata,
        /// ValigiaSelezionata, CorniceSelezionata, InizialiSelezionate and the summary keep their
        /// values.
        /// </summary>
        public void  ResetSceltaCopertine()
        {
            Canvas.SetZIndex(this.bordPrezzo, 3000);
            lbMaterialeDesign.Visibility = Visibility.Collapsed;
            bordFoil.Visibility = Visibility.Collapsed;
            txt1Nome.Text = txt2Nome.Text = txt1Iniziale.Text = txt2Iniziale.Text = txt1InizialeScatola.Text = txt2InizialeScatola.Text = txt1NomeScatola.Text = txt2NomeScatola.Text = "";


            lbColori.SelectedIndex = lbColoriScatole.SelectedIndex = lbColoriValige.SelectedIndex = lbCopertine.SelectedIndex
                = lbCornice.SelectedIndex = lbCorniciColori.SelectedIndex = lbMarche.SelectedIndex = lbMateriale.SelectedIndex = lbMaterialeDesign.SelectedIndex = lbScatole.SelectedIndex
                = lbValigie.SelectedIndex = lbCopertineeasy.SelectedIndex = -1;
            this.OrdineScatola = null;
            CopertineViewModel.SelectedBordo = null;
            CopertineViewModel.SelectedColoreCopertinaPro = null;
            CopertineViewModel.SelectedColoreCornicePro = null;
            CopertineViewModel.SelectedColoreScatolaPro = null;
            CopertineViewModel.SelectedColoreValigiaPro = null;
            CopertineViewModel.SelectedCopertinaEasy = null;
            CopertineViewModel.SelectedCopertinaImage = null;
            CopertineViewModel.SelectedCopertinaPro = null;
            CopertineViewModel.SelectedCornice = null;
            CopertineViewModel.SelectedCorniceCompleta = null;
            CopertineViewModel.SelectedCorniceImage = null;
            CopertineViewModel.SelectedIDColoreCopertinaPro = 0;
            CopertineViewModel.SelectedIDColoreCornice = 0;
            CopertineViewModel.SelectedIDColoreScatollaPro = 0;
            CopertineViewModel.SelectedIDColoreValigiaPro = 0;
            CopertineViewModel.SelectedMarca = null;
            CopertineViewModel.SelectedMateriale = null;
            CopertineViewModel.SelectedPassepartout = null;
            CopertineViewModel.SelectedScatolaPro = null;
            CopertineViewModel.SelectedScatolaImage = null;
            CopertineViewModel.SelectedValigiaImage = null;
            CopertineViewModel.SelectedValigiaPro = null;
        }

        /// <summary>
        /// Runs on every visibility change, shown or hidden. It closes both initials popups and the
        /// back image, resets the summary's back-history, clears the box selection and removes both
        /// composer subscriptions. A composer event therefore no longer reaches this control once
        /// it has been shown or hidden again. The foil rows and font are emptied whenever the foil
        /// panel is collapsed.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            brdInizialiInfo.Visibility = Visibility.Collapsed;
            brdInizialiScatolaInfo.Visibility = Visibility.Collapsed;

            imgBack.Visibility = Visibility.Collapsed;

            CopertineViewModel.SelectedRiepilogo.ResetStoriaBack();

            if (CopertineViewModel != null)
            {
                CopertineViewModel.ScatolaSelezionata = null;
                lbScatole.SelectedIndex = -1;

            }
            App.h5Main.fotoQuadroComposer.ScatolaClick -= fotoQuadroComposer_ScatolaClick;
            App.h5Main.scatoleComposer.ScatolaClick -= scatolaComposer_ScatolaClick;
            if (this.bordFoil.Visibility == Visibility.Collapsed)
            {
                foilRiga1.Text = foilRiga2.Text = foilRiga3.Text = "";
                this.cmbFontFoil.SelectedIndex = -1;
            }
        }


        /// <summary>
        /// Box Avanti. It takes the selected box, or the only one offered, and handles any name
        /// containing "nessuna scatola" (any case) as no box. Composer boxes reuse the order's box
        /// order or start a new one, DTF boxes open the design editor and plain boxes get their
        /// initials. Composer and plain box orders are flagged hidden and kept out of the list.
        /// Composer boxes then continue in their composer, plain ones through ClickScatola.
        /// </summary>
        private void AvantiScatola_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Only AssegnaCopertinaPro's new-order branch sets prod, so it is fetched here when
            // still null, for ProseguiConValigia.
            if (this.prod == null)
            {
                this.prod = App.Listino.GetRenderProduct(CopertineViewModel.FormatoLibro, App.IsBrivobex);
            }
            if (CopertineViewModel.SelectedScatolaPro == null)
            {
                if (CopertineViewModel.ScatolePro.Count == 1)
                {
                    CopertineViewModel.SelectedScatolaPro = CopertineViewModel.ScatolePro[0];
                }
                else 
                {
                    MessageBox.Show("Seleziona una scatola", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }

            if (CopertineViewModel.SelectedScatolaPro.NomeCompleto.ToLower().Contains("nessuna scatola"))
            {
                NessunaScatola();
                return;
            }

            if (CopertineViewModel.SelectedScatolaPro != null)
            {
                if (CopertineViewModel.SelectedScatolaPro.IsComposer)
                {
                    // A composer box of the same format keeps the existing box order with its
                    // edits. A different format asks first, and on Yes replaces it with a new
                    // order from CreaOrdine; No returns with nothing changed.
                    if (App.ActiveOrdine.OrdineScatola != null)
                    {
                        if (App.ActiveOrdine.OrdineScatola.IDFormato != CopertineViewModel.SelectedScatolaPro.IDFormato)
                        {
                            if (MessageBox.Show("Hai selezionato un nuovo modelle di scatola continuando le modifiche fatte al precedente modello saranno perse." + Environment.NewLine + "Continuare?", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                            {
                                return;
                            }
                            OrdineScatola = App.h5Main.CreaOrdine(CopertineViewModel.SelectedScatolaPro.IDFormato);
                        }
                        else
                        {
                            OrdineScatola = App.ActiveOrdine.OrdineScatola;
                        }
                    }
                    else
                    {
                        OrdineScatola = App.h5Main.CreaOrdine(CopertineViewModel.SelectedScatolaPro.IDFormato);
                    }
                }
                else if (CopertineViewModel.SelectedScatolaPro.IsDTF)
                {
                    // DTF box: a bare order with the box's description, format id, node and empty
                    // box initials. Its ScatolaDesignPro is taken from the active order's box
                    // order when there is one, so an earlier design is kept. Price (from the box
                    // entry) and Formato (from the box node through GetFormatoCopertina) are set
                    // anew even on a reused design. The design editor then takes over.
                    OrdineScatola = new Ordine();
                    OrdineScatola.Info = new ItemInformation() { Descrizione = CopertineViewModel.SelectedScatolaPro.NomeCompleto, IDFormato = CopertineViewModel.SelectedScatolaPro.IDFormato };
                    OrdineScatola.NodoFormato = App.Listino.GetNodoByFormato(CopertineViewModel.SelectedScatolaPro.IDFormato);
                    OrdineScatola.AssignInizialiScatola(0, "", "", 0);
                    OrdineScatola.OrdineScatolaDesignPro = (OrdineScatola.OrdineScatolaDesignPro == null) ? new ScatolaDesignPro() : OrdineScatola.OrdineScatolaDesignPro;
                    if (App.ActiveOrdine.OrdineScatola != null && App.ActiveOrdine.OrdineScatola.OrdineScatolaDesignPro != null)
                    {
                        OrdineScatola.OrdineScatolaDesignPro = App.ActiveOrdine.OrdineScatola.OrdineScatolaDesignPro;
                    }
                    OrdineScatola.OrdineScatolaDesignPro.Prezzo = CopertineViewModel.SelectedScatolaPro.Prezzo;
                    OrdineScatola.OrdineScatolaDesignPro.Formato = CopertineManager.GetFormatoCopertina(OrdineScatola.NodoFormato);

                    App.h5Main.ShowScatoleDesign(TipoComposerCopertine.Scatola, OrdineScatola,this);
                    return;
                }
                else
                {
                    //scatola normale
                    OrdineScatola = new Ordine();
                    OrdineScatola.Info = new ItemInformation() { Descrizione = CopertineViewModel.SelectedScatolaPro.NomeCompleto, IDFormato = CopertineViewModel.SelectedScatolaPro.IDFormato };
                    OrdineScatola.NodoFormato = App.Listino.GetNodoByFormato(CopertineViewModel.SelectedScatolaPro.IDFormato);

                    // Plain box initials follow the same rule as cover initials: they are written
                    // only when the box supports initials and at least one name is non-empty,
                    // otherwise the empty initials are used.
                    if (CopertineViewModel.SelectedScatolaPro.InizialiScatola != null)
                    {
                        if (CopertineViewModel.SelectedScatolaPro.InizialiScatola.Exist)
                        {
                            if (!string.IsNullOrEmpty(CopertineViewModel.SelectedScatolaPro.InizialiScatola.Nome1) ||
                        !string.IsNullOrEmpty(CopertineViewModel.SelectedScatolaPro.InizialiScatola.Nome2))
                            {
                                OrdineScatola.AssignInizialiScatola(CopertineViewModel.SelectedScatolaPro.InizialiScatola.IDFormato,
                                                CopertineViewModel.SelectedScatolaPro.InizialiScatola.Nome1, CopertineViewModel.SelectedScatolaPro.InizialiScatola.Nome2, CopertineViewModel.SelectedScatolaPro.InizialiScatola.TipologiaIniziali);

                            }
                            else
                            {
                                OrdineScatola.AssignInizialiScatola(0, "", "", 0);
                            }
                        }
                        else
                        {
                            OrdineScatola.AssignInizialiScatola(0, "", "", 0);
                        }
                    }
                    else
                    {
                        OrdineScatola.AssignInizialiScatola(0, "", "", 0);
                    }
                }
               
            }
            if (OrdineScatola != null)
            {
                OrdineScatola.Hidden = true;
                OrdineScatola.VisibileInLista = false;
            }
            if (CopertineViewModel.SelectedScatolaPro != null)
            {
                if (CopertineViewModel.SelectedScatolaPro.IsComposer)
                {
                    // The product's tags choose the editor: "SCTComposer" opens the box composer,
                    // "FQComposer" the photo-frame composer. Without product info, or with neither
                    // tag, nothing further happens. The composer's ScatolaClick resumes the flow
                    // later.
                    ProductInfo prodf = App.GetFormato(OrdineScatola);
                    if (prodf == null)
                    {
                        return;
                    }
                    if (prodf.Tags.Contains("SCTComposer"))
                    {
                        App.h5Main.scatoleComposer.InitComposer(OrdineScatola, "Conferma scatola", CopertineViewModel.SelectedScatolaPro.Prezzo);
                        App.h5Main.scatoleComposer.ScatolaClick += scatolaComposer_ScatolaClick;
                        // The box composer is shown through ShowScatoleComposer when its parent
                        // grid is GridScatoleComposer, and is made visible in every case.
                        if (((Grid)App.h5Main.scatoleComposer.Parent).Name == "GridScatoleComposer")
                        {
                            App.h5Main.ShowScatoleComposer(Visibility.Visible);
                        }
                        App.h5Main.scatoleComposer.Visibility = Visibility.Visible;
                        return;
                    }
                    else if (prodf.Tags.Contains("FQComposer"))
                    {
                        App.h5Main.fotoQuadroComposer.InitComposer(OrdineScatola, "Conferma scatola", CopertineViewModel.SelectedScatolaPro.Prezzo);
                        App.h5Main.fotoQuadroComposer.ScatolaClick += fotoQuadroComposer_ScatolaClick;
                        
                        // The photo-frame composer goes through ShowFotoQuadroComposer when hosted
                        // in GridFotoQuadroComposer; otherwise only its own visibility is set.
                        if (((Grid)App.h5Main.fotoQuadroComposer.Parent).Name == "GridFotoQuadroComposer")
                        {
                            App.h5Main.ShowFotoQuadroComposer(Visibility.Visible);
                        }
                        else
                        {
                            App.h5Main.fotoQuadroComposer.Visibility = Visibility.Visible;
                        }
                        return;
                    }
                }
                else
                {
                    //scatola normale
                    OrdineScatolaInserito = true;
                    // A plain box needs no editing, so it counts as inserted and the flow
                    // continues at once.
                    ClickScatola();
                }
            }
        }

        private void AvantiSenzaScatolaPro_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            NessunaScatola();
        }

        /// <summary>
        /// Clears the box and continues through ClickScatola: new orders go on toward the frame or
        /// order creation, while cart-like origins drop the box from the order too and go back where
        /// they came from.
        /// </summary>
        private void NessunaScatola()
        {
            // ResetScatola runs first, so ClickScatola stores a null box order and a false
            // inserted flag.
            ResetScatola();
            ClickScatola();
        }

        private void ColoreScatolaPro_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {

        }

        private void DelScatola_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ResetScatola();
        }

        /// <summary>
        /// Clears box selection, colour list, box order and inserted flag; on its own it writes
        /// nothing to the order.
        /// </summary>
        private void ResetScatola()
        {

            CopertineViewModel.ScatolaSelezionata = null;
            CopertineViewModel.SelectedScatolaPro = null;
            CopertineViewModel.ColoriScatolePro = null;
            OrdineScatola = null;
            OrdineScatolaInserito = false;
        }

        /// <summary>
        /// Box selection handler. It shows the box image, clears the colour and shows the initials
        /// panel only when the box supports initials. The Avanti caption, "Componi" or "Seleziona",
        /// shows whether AvantiScatola_Click will open a composer.
        /// </summary>
        private void ScatolaPro_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            CopertineViewModel.ShowImmagineScatolaPro();
            lbColoriScatole.SelectedItem = null;
            gridScatolaIniziali.Visibility = System.Windows.Visibility.Collapsed;

            if (CopertineViewModel.SelectedScatolaPro != null)
            {
                if (CopertineViewModel.SelectedScatolaPro.InizialiScatola.Exist)
                {
                    gridScatolaIniziali.Visibility = Visibility.Visible;
                }
                else
                {
                    this.gridScatolaIniziali.Visibility = Visibility.Collapsed;
                }
                if (CopertineViewModel.SelectedScatolaPro.IsComposer)
                {
                    btnAvantiScatola.Content = "Componi";
                }
                else
                {
                    btnAvantiScatola.Content = "Seleziona";
                }
            }
        }

        private void ZoomScatola_Click(object sender, MouseButtonEventArgs e)
        {
            CopertineViewModel.ZoomValigiaImage();
        }

        /// <summary>
        /// Text set by code, such as the refill in GridCopertineIniziali_IsVisibleChanged, is
        /// ignored because the box is not focused; only typing updates Nome1 and its initial.
        /// Examples: "  luca" gives "L.", "3x" gives "". The summary icon shows while either
        /// initial is non-empty.
        /// </summary>
        private void Txt1Nome_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (!this.txt1Nome.IsFocused)
            {
                return;
            }
            if (CopertineViewModel.SelectedCopertinaPro != null && CopertineViewModel.SelectedCopertinaPro.Iniziali.Exist)
            {
                CopertineViewModel.SelectedCopertinaPro.Iniziali.Nome1 = this.txt1Nome.Text;
                CopertineViewModel.SelectedCopertinaPro.Iniziali.Iniziali1 = this.txt1Iniziale.Text = GetIniziale(this.txt1Nome.Text);

                if (txt1Iniziale.Text != "" || txt2Iniziale.Text != "")
                {
                    CopertineViewModel.SelectedRiepilogo.IcoInizialiVisible = System.Windows.Visibility.Visible;
                }
                else
                {
                    CopertineViewModel.SelectedRiepilogo.IcoInizialiVisible = System.Windows.Visibility.Collapsed;
                }
            }
            if (CopertineViewModel.SelectedRiepilogo != null)
            {
                CopertineViewModel.SelectedRiepilogo.RaisePropertyChangedEvent("TipologiaIniziali");
            }
        }

        /// <summary>
        /// Box counterpart of Txt1Nome_TextChanged: typing updates InizialiScatola.Nome1 and its
        /// initial and toggles the box-initials icon.
        /// </summary>
        private void Txt1NomeScatola_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (!txt1NomeScatola.IsFocused)
            {
                return;
            }
            if (CopertineViewModel.SelectedScatolaPro != null && CopertineViewModel.SelectedScatolaPro.InizialiScatola.Exist)
            {
                CopertineViewModel.SelectedScatolaPro.InizialiScatola.Nome1 = this.txt1NomeScatola.Text;
                CopertineViewModel.SelectedScatolaPro.InizialiScatola.Iniziali1 = this.txt1InizialeScatola.Text = GetIniziale(this.txt1NomeScatola.Text);

                if (txt1InizialeScatola.Text != "" || txt2InizialeScatola.Text != "")
                {
                    CopertineViewModel.SelectedRiepilogo.IcoInizialiScatolaVisible = System.Windows.Visibility.Visible;
                }
                else
                {
                    CopertineViewModel.SelectedRiepilogo.IcoInizialiScatolaVisible = System.Windows.Visibility.Collapsed;
                }
            }
            if (CopertineViewModel.SelectedRiepilogo != null)
            {
                CopertineViewModel.SelectedRiepilogo.RaisePropertyChangedEvent("TipologiaInizialiScatola");
            }
        }

        /// <summary>
        /// Returns the upper-cased first character plus a dot when the trimmed text starts with an
        /// ASCII letter, else "". Examples: " marco" gives "M."; "élodie" gives "" because the
        /// pattern accepts only a-z and A-Z; "" gives "".
        /// </summary>
        private string GetIniziale(string input)
        {
            input = input.Trim();
            if (input != "" && input.Length > 0 && System.Text.RegularExpressions.Regex.IsMatch(input.Substring(0, 1), @"^[a-zA-Z]+$"))
            {
                return input.Substring(0, 1).ToUpper() + ".";
            }

            return "";
        }

        /// <summary>
        /// Same handling as Txt1Nome_TextChanged, for the second name.
        /// </summary>
        private void Txt2Nome_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (!this.txt2Nome.IsFocused)
            {
                return;
            }
            if (CopertineViewModel.SelectedCopertinaPro != null && CopertineViewModel.SelectedCopertinaPro.Iniziali.Exist)
            {
                CopertineViewModel.SelectedCopertinaPro.Iniziali.Nome2 = this.txt2Nome.Text;
                CopertineViewModel.SelectedCopertinaPro.Iniziali.Iniziali2 = this.txt2Iniziale.Text = GetIniziale(this.txt2Nome.Text);

                if (txt1Iniziale.Text != "" || txt2Iniziale.Text != "")
                {
                    CopertineViewModel.SelectedRiepilogo.IcoInizialiVisible = System.Windows.Visibility.Visible;
                }
                else
                {
                    CopertineViewModel.SelectedRiepilogo.IcoInizialiVisible = System.Windows.Visibility.Collapsed;
                }
            }
            if (CopertineViewModel.SelectedRiepilogo != null)
            {
                CopertineViewModel.SelectedRiepilogo.RaisePropertyChangedEvent("TipologiaIniziali");
            }
        }

        private void Txt2NomeScatola_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (!txt2NomeScatola.IsFocused)
            {
                return;
            }
            if (CopertineViewModel.SelectedScatolaPro != null && CopertineViewModel.SelectedScatolaPro.InizialiScatola.Exist)
            {
                CopertineViewModel.SelectedScatolaPro.InizialiScatola.Nome2 = this.txt2NomeScatola.Text;
                CopertineViewModel.SelectedScatolaPro.InizialiScatola.Iniziali2 = this.txt2InizialeScatola.Text = GetIniziale(this.txt2NomeScatola.Text);

                if (txt1InizialeScatola.Text != "" || txt2InizialeScatola.Text != "")
                {
                    CopertineViewModel.SelectedRiepilogo.IcoInizialiScatolaVisible = System.Windows.Visibility.Visible;
                }
                else
                {
                    CopertineViewModel.SelectedRiepilogo.IcoInizialiScatolaVisible = System.Windows.Visibility.Collapsed;
                }
            }
            if (CopertineViewModel.SelectedRiepilogo != null)
            {
                CopertineViewModel.SelectedRiepilogo.RaisePropertyChangedEvent("TipologiaInizialiScatola");
            }
        }

        /// <summary>
        /// Shared Enter handler for the four name boxes: Enter moves focus to the other name of the
        /// same pair, cover or box. Other keys are left alone.
        /// </summary>
        private void Txt1Nome_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (((TextBox)sender).Name == "txt1Nome")
                {
                    txt2Nome.Focus();
                }
                else if (((TextBox)sender).Name == "txt2Nome")
                {
                    txt1Nome.Focus();
                }
                else if (((TextBox)sender).Name == "txt1NomeScatola")
                {
                    txt2NomeScatola.Focus();
                }
                else if (((TextBox)sender).Name == "txt2NomeScatola")
                {
                    txt1NomeScatola.Focus();
                }
            }
        }

        /// <summary>
        /// Each time the cover initials panel is shown or hidden, the summary icon is recomputed;
        /// it is visible only with complete initials. On show, the boxes and type are refilled from
        /// the cover's Iniziali. On hide, only the text boxes are cleared and the model keeps its
        /// values.
        /// </summary>
        private void GridCopertineIniziali_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            CopertineViewModel.SelectedRiepilogo.IcoInizialiVisible = System.Windows.Visibility.Collapsed;

            if (CopertineViewModel.SelectedCopertinaPro != null && CopertineViewModel.SelectedCopertinaPro.Iniziali != null && CopertineViewModel.SelectedCopertinaPro.Iniziali.Exist && CopertineViewModel.SelectedCopertinaPro.Iniziali.InizialiComplete != "")
            {
                CopertineViewModel.SelectedRiepilogo.IcoInizialiVisible = System.Windows.Visibility.Visible;
            }

            if (gridCopertineIniziali.IsVisible)
            {
                if (CopertineViewModel.SelectedCopertinaPro != null && CopertineViewModel.SelectedCopertinaPro.Iniziali != null
                    && CopertineViewModel.SelectedCopertinaPro.Iniziali.Exist)
                {
                    txt1Nome.Text = CopertineViewModel.SelectedCopertinaPro.Iniziali.Nome1;
                    txt2Nome.Text = CopertineViewModel.SelectedCopertinaPro.Iniziali.Nome2;
                    txt1Iniziale.Text = CopertineViewModel.SelectedCopertinaPro.Iniziali.Iniziali1;
                    txt2Iniziale.Text = CopertineViewModel.SelectedCopertinaPro.Iniziali.Iniziali2;
                    cbSelTipoIniziali.SelectedIndex = CopertineViewModel.SelectedCopertinaPro.Iniziali.TipologiaIniziali;
                }
            }
            else
            {
                txt1Iniziale.Clear();
                txt1Nome.Clear();
                txt2Iniziale.Clear();
                txt2Nome.Clear();
            }
        }

        /// <summary>
        /// Box counterpart: the box-initials icon and boxes follow InizialiScatola in the same way.
        /// </summary>
        private void GridScatolaIniziali_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            CopertineViewModel.SelectedRiepilogo.IcoInizialiScatolaVisible = System.Windows.Visibility.Collapsed;
            if (CopertineViewModel.SelectedScatolaPro != null && CopertineViewModel.SelectedScatolaPro.InizialiScatola != null && CopertineViewModel.SelectedScatolaPro.InizialiScatola.Exist && CopertineViewModel.SelectedScatolaPro.InizialiScatola.InizialiComplete != "")
            {
                CopertineViewModel.SelectedRiepilogo.IcoInizialiScatolaVisible = System.Windows.Visibility.Visible;
            }

            if (gridScatolaIniziali.IsVisible)
            {
                if (CopertineViewModel.SelectedScatolaPro != null && CopertineViewModel.SelectedScatolaPro.InizialiScatola != null
                 && CopertineViewModel.SelectedScatolaPro.InizialiScatola.Exist)
                {
                    txt1NomeScatola.Text = CopertineViewModel.SelectedScatolaPro.InizialiScatola.Nome1;
                    txt2NomeScatola.Text = CopertineViewModel.SelectedScatolaPro.InizialiScatola.Nome2;
                    txt1InizialeScatola.Text = CopertineViewModel.SelectedScatolaPro.InizialiScatola.Iniziali1;
                    txt2InizialeScatola.Text = CopertineViewModel.SelectedScatolaPro.InizialiScatola.Iniziali2;
                    cbSelTipoInizialiScatola.SelectedIndex = CopertineViewModel.SelectedScatolaPro.InizialiScatola.TipologiaIniziali;
                }
            }
            else
            {
                txt1InizialeScatola.Clear();
                txt1NomeScatola.Clear();
                txt2InizialeScatola.Clear();
                txt2NomeScatola.Clear();
            }
        }

        /// <summary>
        /// Deletes the cover initials both in the model, through Iniziali.Clear, and in the four
        /// text boxes, then hides the summary icon.
        /// </summary>
        private void InizialiDel_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            CopertineViewModel.SelectedCopertinaPro.Iniziali.Clear();
            this.txt1Nome.Clear();
            this.txt2Nome.Clear();
            this.txt1Iniziale.Clear();
            this.txt2Iniziale.Clear();

            CopertineViewModel.SelectedRiepilogo.IcoInizialiVisible = System.Windows.Visibility.Collapsed;
        }

        private void InizialiScatolaDel_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            CopertineViewModel.SelectedScatolaPro.InizialiScatola.Clear();
            this.txt1NomeScatola.Clear();
            this.txt2NomeScatola.Clear();
            this.txt1InizialeScatola.Clear();
            this.txt2InizialeScatola.Clear();

            CopertineViewModel.SelectedRiepilogo.IcoInizialiScatolaVisible = System.Windows.Visibility.Collapsed;

        }

        /// <summary>
        /// The amount is added only outside IsBrivobex.
        /// </summary>
        private void TxtlinkScopriIniziali_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The text is reset first so an amount shown for an earlier cover does not stay in the
            // popup.
            txtCostoIniziali.Text = "* Costo aggiuntivo ";

            if (!App.IsBrivobex)
            {
                this.txtCostoIniziali.Text = "* Costo aggiuntivo di " + CopertineViewModel.SelectedCopertinaPro.Iniziali.Prezzo.ToString("C2");
            }
            brdInizialiInfo.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Box counterpart: the amount, the box initials price formatted "C2" (currency, two
        /// decimals, current culture), is added only outside IsBrivobex.
        /// </summary>
        private void TxtlinkScopriInizialiScatola_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            txtCostoInizialiScatola.Text = "* Costo aggiuntivo ";
            
            if (!App.IsBrivobex)
            {
                this.txtCostoInizialiScatola.Text = "* Costo aggiuntivo di " + CopertineViewModel.SelectedScatolaPro.InizialiScatola.Prezzo.ToString("C2");
            }
            brdInizialiScatolaInfo.Visibility = Visibility.Visible;
        }


        private void TxtlinkAnteprimaIniziali_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Closes all three info popups: cover initials, box initials and dedication.
        /// </summary>
        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            brdInizialiInfo.Visibility = System.Windows.Visibility.Collapsed;
            brdInizialiScatolaInfo.Visibility = System.Windows.Visibility.Collapsed;
            this.brdInfoDedica.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// While the panel is visible, a new initials type is stored on the cover's Iniziali and
        /// the preview initials are tinted: index 1 and index 2 each get their own fixed colour,
        /// any other index a third one. In AssegnaCopertinaPro's prompt, 1 is "colore oro" and 2 is
        /// "colore argento". The summary is notified.
        /// </summary>
        private void CbSelTipoIniziali_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (gridCopertineIniziali.IsVisible)
            {
                if (CopertineViewModel.SelectedCopertinaPro != null && CopertineViewModel.SelectedCopertinaPro.Iniziali != null && CopertineViewModel.SelectedCopertinaPro.Iniziali.Exist)
                {
                    CopertineViewModel.SelectedCopertinaPro.Iniziali.TipologiaIniziali = cbSelTipoIniziali.SelectedIndex;
                    if (cbSelTipoIniziali.SelectedIndex == 1)
                    {

                        txt1Iniziale.Foreground = txt2Iniziale.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#9e7300"));

                    }
                    else if (cbSelTipoIniziali.SelectedIndex == 2)
                    {

                        txt1Iniziale.Foreground = txt2Iniziale.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#929292"));

                    }
                    else
                    {
                        txt1Iniziale.Foreground = txt2Iniziale.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF000000"));

                    }

                    if (CopertineViewModel.SelectedRiepilogo != null)
                    {
                        CopertineViewModel.SelectedRiepilogo.RaisePropertyChangedEvent("TipologiaIniziali");
                    }
                }
            }
        }

        /// <summary>
        /// Box version: index 0 gets the first fixed colour, index 1 the second and any other index
        /// the third. The type is stored on InizialiScatola.
        /// </summary>
        private void CbSelTipoInizialiScatola_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (gridScatolaIniziali.IsVisible)
            {
                if (CopertineViewModel.SelectedScatolaPro != null && CopertineViewModel.SelectedScatolaPro.InizialiScatola != null && CopertineViewModel.SelectedScatolaPro.InizialiScatola.Exist)
                {
                    CopertineViewModel.SelectedScatolaPro.InizialiScatola.TipologiaIniziali = cbSelTipoInizialiScatola.SelectedIndex;
                    if (cbSelTipoInizialiScatola.SelectedIndex == 0)
                    {

                        txt1InizialeScatola.Foreground = txt2InizialeScatola.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#9e7300"));

                    }
                    else if (cbSelTipoInizialiScatola.SelectedIndex == 1)
                    {

                        txt1InizialeScatola.Foreground = txt2InizialeScatola.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#929292"));

                    }
                    else
                    {
                        txt1InizialeScatola.Foreground = txt2InizialeScatola.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF000000"));

                    }

                    if (CopertineViewModel.SelectedRiepilogo != null)
                    {
                        CopertineViewModel.SelectedRiepilogo.RaisePropertyChangedEvent("TipologiaInizialiScatola");
                    }
                }
            }
        }

        /// <summary>
        /// Clicking the cover that is already selected clears and resets the index, so
        /// CopertinaPro_SelectionChanged runs again for it.
        /// </summary>
        private void LbCopertine_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (CopertineViewModel.SelectedCopertinaPro != null)
            {
                int index = lbCopertine.Items.IndexOf(CopertineViewModel.SelectedCopertinaPro);
                if (lbCopertine.SelectedIndex == index)
                {
                    lbCopertine.SelectedIndex = -1;
                    lbCopertine.SelectedIndex = index;
                }

            }
        }




        /// <summary>
        /// Applies the embedded foil font at the combo's index, so Utility.FontFoilEmbedded has to
        /// list fonts in the combo's order. Nothing happens before loading, while the combo is
        /// hidden, or with index -1, as left by UserControl_IsVisibleChanged.
        /// </summary>
        private void CmbFontFoil_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (this.IsLoaded && cmbFontFoil.IsVisible && cmbFontFoil.SelectedIndex >= 0)
            {
                this.rFoil1.FontFamily = this.rFoil2.FontFamily = this.rFoil3.FontFamily = Utility.FontFoilEmbedded[cmbFontFoil.SelectedIndex];
            }

        }
        #endregion
        private void Image_MouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            // Shows the dedication info popup; Button_Click closes it.
            this.brdInfoDedica.Visibility = System.Windows.Visibility.Visible;
        }



        private void BordFoil_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Opens the filters from scratch: like imgBack with tag "1", it hides the price panel and
        /// clears brand, material and their lists, but it leaves the back image as it is.
        /// </summary>
        private void VaiATutte_Click(object sender, RoutedEventArgs e)
        {
            this.bordPrezzo.Visibility = Visibility.Collapsed;
            CopertineViewModel.SelectedMarca = null;
            CopertineViewModel.SelectedMateriale = null;
            lbMaterialeDesign.SelectedIndex = -1;
            lbMateriale.SelectedIndex = -1;
            lbMarche.SelectedIndex = -1;
            gridFiltri.Visibility = Visibility.Visible;
        }
    }
}
