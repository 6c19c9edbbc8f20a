/*
 * Opens an order in the editor that fits its kind, and handles what follows when that editor asks
 * to put the order in the cart. ModificaLibro stores the order in App.ActiveOrdine and then picks
 * a screen by the order's data: the textile wizard, the cover and circular flows, the photo-ID
 * composers, the print variants, easyprint, or the modal BookComposer. For the BookComposer,
 * shared window controls are moved into the composer's grids while its dialog is open and moved
 * back once it closes. bc_AddToCarrello is wired to the composer's AddToCarrello event and reads
 * App.ActiveOrdine, so it depends on ModificaLibro having set that first. The ShowBox methods put
 * overlay offers over a whole parent Grid, keep the order in the box's Tag for the click handlers,
 * and call CheckPannelli when a box is disposed.
 */
namespace TorvoLin
{
    using CommonData;
    using GarbeRel;
    using TorvoLin.Composer;
    using TorvoLin.Manager;
    using CommonData.Manager;
    using CalroBex;
    using System;
    using CalroBex.StoreElement;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using TorvoLin.MyUserControl;

    /// <summary>
    /// Logica di interazione per H5Main.xaml
    /// </summary>
    public partial class H5Main : Window
    {
        #region Public Method


        /// <summary>
        /// Every branch returns early except the BookComposer path, so the file check at the end
        /// only runs after the composer dialog has closed. revisioneDaAprire and idPaginapreflight
        /// are only passed on to BookComposer.OpenComposer.
        /// </summary>
        public void ModificaLibro(CalroBex.StoreElement.Ordine Ordine, string revisioneDaAprire = "", bool IsComposerGadget = false, int idPaginapreflight = -1)
        {
            App.ActiveOrdine = Ordine;
            // The order's own gadget flag can raise a false argument to true but never lowers a
            // true one; the flag decides whether an Easyprint order goes to ShowEasyPrint or on to
            // the book composer.
            if (!IsComposerGadget && Ordine.Info.IsComposerGadget)
            {
                IsComposerGadget = Ordine.Info.IsComposerGadget;
            }
            // A textile order with no saved script goes to the wizard first; one that has a script
            // falls through to the normal dispatch below. A non-textile order has its textile
            // script and preview cleared, so none are carried along.
            if (App.ActiveOrdine.Info.IsComposerTessile)
            {
                if (string.IsNullOrEmpty(App.ActiveOrdine.ScriptTessile))
                {
                    // NodoFormato is resolved before the wizard opens; the same lookup is repeated
                    // in later branches because each of them returns on its own.
                    App.ActiveOrdine.NodoFormato = App.Listino.GetNodoByFormato(App.ActiveOrdine.IDFormato);
                    wizardTessile.Open(App.ActiveOrdine.IDFormato);
                    ShowWizardTessile();
                    return;
                }
            }
            else
            {
                App.ActiveOrdine.AnteprimaScriptTessile = "";
                App.ActiveOrdine.ScriptTessile = "";
            }

            // Cover-flow and circular-flow orders open the ShowLoCreiamoNoi screen and never reach
            // the composers.
            if (App.ActiveOrdine.TypeComposer == TipoComposer.FlussoCopertina || App.ActiveOrdine.TypeComposer == TipoComposer.FlussoCircolare)
            {
                App.ActiveOrdine.NodoFormato = App.Listino.GetNodoByFormato(App.ActiveOrdine.IDFormato);
                ShowLoCreiamoNoi();
                return;
            }

            // formato can be null when the catalog has no entry for the order, so every tag test
            // checks for null first. The composer in GridFotoTessera2 is initialised before it is
            // shown, and the cast expects it to be the grid's first child.
            ProductInfo formato = App.GetFormato(App.ActiveOrdine);
            if (formato != null && formato.Tags.Contains("FotoTessera"))
            {
                ((FotoTesseraComposer2)GridFotoTessera2.Children[0]).InitComposer();
                ShowFotoTessera2();
                return;
            }
            else if (App.ActiveOrdine.FormatoType == TipoFormato.Print)
            {
                App.ActiveOrdine.NodoFormato = App.Listino.GetNodoByFormato(App.ActiveOrdine.IDFormato);
                // Print orders are hidden from the saved-orders list, except when App.IsBrivobex is
                // set.
                if (!App.IsBrivobex) App.ActiveOrdine.VisibileInLista = false;
                // These four format ids go straight to ShowInBoxPrint. Other print formats are
                // chosen by product tag, and when formato is null no screen opens, yet the method
                // still returns.
                if (App.ActiveOrdine.NodoFormato.Formato == 8941 || App.ActiveOrdine.NodoFormato.Formato == 8969 || App.ActiveOrdine.NodoFormato.Formato == 8976 || App.ActiveOrdine.NodoFormato.Formato == 8977)
                {
                    ShowInBoxPrint();
                }
                else if (formato != null)
                {
                    if (formato.Tags.Contains("FotoTessera"))
                    {
                        ShowFotoTessera();
                    }
                    else if (formato.Tags.Contains("SCTComposer"))
                    {
                        // The box editor gets the order's OrdineScatola. The button text is
                        // "Conferma scatola" only when the product has a BordoDettaglio; otherwise
                        // it is an empty string.
                        scatoleComposer.InitComposer(App.ActiveOrdine.OrdineScatola, formato.BordoDettaglio != null ? "Conferma scatola" : "", -1d);
                        ShowScatoleComposer(Visibility.Hidden);
                    }
                    else if (formato.Tags.Contains("FQComposer"))
                    {
                        fotoQuadroComposer.InitComposer(App.ActiveOrdine, formato.BordoDettaglio != null ? "Conferma scatola" : "", -1d);
                        ShowFotoQuadroComposer(Visibility.Hidden);
                    }
                    else ShowFotoPrint();
                }
                return;
            }
            else if (App.ActiveOrdine.FormatoType == TipoFormato.Easyprint && !IsComposerGadget)
            {
                App.ActiveOrdine.NodoFormato = App.Listino.GetNodoByFormato(App.ActiveOrdine.IDFormato);
                if (!App.IsBrivobex) App.ActiveOrdine.VisibileInLista = false;
                ShowEasyPrint();
                return;
            }
            else
            {
                // The wait cursor covers the opening of the composer; the finally block clears it
                // on every return and on exceptions.
                Mouse.OverrideCursor = Cursors.Wait;
                try
                {
                    string error = "";
                    int compribity = -1;
                    int libro = -1;
                    // The two values tell OpenComposer whether to start a new book or open a saved
                    // one. With no file, compribity gets the format id and libro stays -1; for
                    // IDFormato 123 this gives OpenComposer(123, -1, ...). With a file, compribity
                    // stays -1 and libro is 0.
                    if (!File.Exists(Ordine.FileLibro.FileName))
                    {
                        compribity = Ordine.IDFormato;
                    }
                    else
                    {
                        libro = 0;
                    }
                    // Titles containing "Minicalendario" use the first photo-ID composer and
                    // return before any BookComposer is opened.
                    if (Ordine.Info.Titolo.Contains("Minicalendario"))
                    {
                        if (!App.IsBrivobex) App.ActiveOrdine.VisibileInLista = false;
                        ((FotoTesseraComposer)GridFotoTessera.Children[0]).InitComposer();
                        ShowFotoTessera();
                        return;
                    }
                    else
                    {
                        // The using block disposes the composer once the dialog is done. isExport
                        // is passed in and reset at once, so one export request applies to a
                        // single opening.
                        using (BookComposer bc = BookComposer.OpenComposer(compribity, libro, this, out error, revisioneDaAprire, isExport, idPaginapreflight))
                        {
                            isExport = false;
                            // When the composer cannot be created, the error text from
                            // OpenComposer is shown and the method returns without the file check
                            // at the end.
                            if (bc == null)
                            {
                                MessageBox.Show(error);
                                return;
                            }
                            else
                            {
                                if (bc != null)
                                {
                                    // The flags record how far the move got, so afterwards only
                                    // what was really moved is put back. fatto is set once pyChat
                                    // has moved, parent keeps brdCarta's original Grid, and
                                    // PrefficiFatti is set only after all three panels have moved;
                                    // an exception part-way leaves the later flags unset.
                                    bool fatto = false;
                                    Grid parent = null;
                                    bool PrefficiFatti = false;
                                    try
                                    {
                                        // A WPF element can have only one logical parent, so each
                                        // control is removed from its current Grid before it is
                                        // added to one of the composer's grids.
                                        if (pyChat.Parent != null) ((Grid)pyChat.Parent).Children.Remove(pyChat);
                                        bc.GrChat.Children.Add(pyChat);
                                        fatto = true;
                                        parent = (Grid)brdCarta.Parent;
                                        parent.Children.Remove(brdCarta);
                                        bc.GrMainComponent.Children.Add(brdCarta);
                                        if (sceltaCopertine.Parent != null) ((Grid)sceltaCopertine.Parent).Children.Remove(sceltaCopertine);
                                        // The moved panels stay hidden inside the composer and are
                                        // made visible again when they are returned.
                                        sceltaCopertine.Visibility = Visibility.Hidden;
                                        bc.GrMainComponent.Children.Add(sceltaCopertine);
                                        if (fotoQuadroComposer.Parent != null) ((Grid)fotoQuadroComposer.Parent).Children.Remove(fotoQuadroComposer);
                                        fotoQuadroComposer.Visibility = Visibility.Hidden;
                                        bc.GrMainComponent.Children.Add(fotoQuadroComposer);
                                        if (scatoleComposer.Parent != null) ((Grid)scatoleComposer.Parent).Children.Remove(scatoleComposer);
                                        scatoleComposer.Visibility = Visibility.Hidden;
                                        bc.GrMainComponent.Children.Add(scatoleComposer);
                                        PrefficiFatti = true;
                                    }
                                    catch (Exception ex)
                                    {

                                    }


                                    // Handlers are attached before ShowDialog. The remove-then-add
                                    // on AddToCarrello leaves exactly one subscription of
                                    // bc_AddToCarrello. ShowDialog blocks until the composer
                                    // closes, so the restore steps below run after the user leaves
                                    // the editor.
                                    bc.EndPersonalizzaLibro += main_EndSave;
                                    bc.AddToCarrello -= new System.EventHandler(bc_AddToCarrello);
                                    bc.AddToCarrello += new System.EventHandler(bc_AddToCarrello);
                                    bc.ShowDialog();
                                    // pyChat is returned to mainGrid, whichever Grid held it
                                    // before the move.
                                    if (fatto)
                                    {
                                        try
                                        {
                                            if (pyChat.Parent != null) ((Grid)pyChat.Parent).Children.Remove(pyChat);
                                            mainGrid.Children.Add(pyChat);
                                        }
                                        catch (Exception ex)
                                        {

                                        }
                                    }
                                    // brdCarta goes back to the same Grid it was taken from, which
                                    // parent saved before the move.
                                    if (parent != null)
                                    {
                                        try
                                        {


                                            ((Grid)brdCarta.Parent).Children.Remove(brdCarta);
                                            parent.Children.Add(brdCarta);
                                            parent = null;
                                        }
                                        catch (Exception ex)
                                        {

                                        }
                                    }
                                    // The three panels go back to their own host grids and are
                                    // made visible again.
                                    if (PrefficiFatti)
                                    {
                                        try
                                        {
                                            sceltaCopertine.Visibility = Visibility.Visible;
                                            if (sceltaCopertine.Parent != null) ((Grid)sceltaCopertine.Parent).Children.Remove(sceltaCopertine);
                                            GridSceltaCopertine.Children.Add(sceltaCopertine);
                                            fotoQuadroComposer.Visibility = Visibility.Visible;
                                            if (fotoQuadroComposer.Parent != null) ((Grid)fotoQuadroComposer.Parent).Children.Remove(fotoQuadroComposer);
                                            GridFotoQuadroComposer.Children.Add(fotoQuadroComposer);
                                            scatoleComposer.Visibility = Visibility.Visible;
                                            if (scatoleComposer.Parent != null) ((Grid)scatoleComposer.Parent).Children.Remove(scatoleComposer);
                                            GridScatoleComposer.Children.Add(scatoleComposer);
                                        }
                                        catch (Exception ex)
                                        {

                                        }
                                    }

                                }

                            }
                        }
                    }
                }
                finally
                {
                    Mouse.OverrideCursor = null;
                }
            }
            // If the composer closed without writing the book file, the order is hidden from the
            // saved list and the saved-books caption is refreshed.
            if (!File.Exists(Ordine.FileLibro.FileName))
            {
                Ordine.VisibileInLista = false;
                AggiornaCaptionLibriSalvati();
            }
        }

        /// <summary>
        /// Runs when the composer raises AddToCarrello, and acts on App.ActiveOrdine rather than on
        /// the sender. A hidden order only opens the cart, after a warning in some cases; any other
        /// order is added or re-checked, then routed to the sequencer or the cart.
        /// </summary>
        private void bc_AddToCarrello(object sender, EventArgs e)
        {
            Mouse.OverrideCursor = null;
            Int32 startSize = App.CarrelloVM.ActiveCarrello.Ordini.Count;
            if (App.ActiveOrdine.Hidden)
            {
                // The warning appears only for a Foto order with no composer type that is not
                // complete. Gadget and photo-frame orders get the incomplete-composition text, and
                // every other such order gets the blank-pages text; in both cases the cart still
                // opens.
                if (App.ActiveOrdine.FormatoType == TipoFormato.Foto && App.ActiveOrdine.TypeComposer == TipoComposer.Nessuno && !App.ActiveOrdine.IsLibroCompleto)
                {
                    if (App.ActiveOrdine.Info.IsComposerGadget || App.ActiveOrdine.Info.IsFotoquadroComposer)
                    {
                        MessageBox.Show("La tua composizione risulta incompleta.\nPer ordinare questo prodotto è necessario completare tutti gli elementi che lo compongono.", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                    else
                    {
                        MessageBox.Show("Il tuo libro presenta delle pagine bianche. ", "Pagine bianche", MessageBoxButton.OK);
                    }
                }
                ShowCarrello();
                GoToCarello = false;
            }
            else
            {

                // An order not yet in the cart is added through AddAlCarrello, and a false result
                // stops here. With App.IsBrivobex set, the order's cart text is set to "Aggiungi"
                // before it is added.
                if (!App.CarrelloVM.IsOrdinePresent(App.ActiveOrdine))
                {
                    if (App.IsBrivobex)
                    {
                        App.ActiveOrdine.TestoCarrello = "Aggiungi";
                    }

                    if (!AddAlCarrello(App.ActiveOrdine, true)) return;
                }
                else
                {
                    // An order already in the cart goes through preflight again, unless a
                    // preflight is already open, in which case the handler stops. If
                    // PreFlight.pyxml in the order folder fails to load, this step is skipped and
                    // the flow goes on.
                    if (!App.PreflightIsOpen)
                    {
                        PreFlightVM vm = new PreFlightVM();
                        if (vm.LoadData(Path.Combine(App.ActiveOrdine.DirectoryBase, "PreFlight.pyxml")))
                        {
                            App.h5Main.LockMain(null, true);
                            PreFlightView pref = new PreFlightView(vm, false);
                            // The main window is locked while the preflight dialog is open and
                            // unlocked on both outcomes. Confirming goes on to the cart, while any
                            // other result removes the order from the cart without asking and
                            // stops.
                            if (pref.ShowDialog().Value)
                            {
                                App.PreflightIsOpen = false;
                                App.h5Main.LockMain(null, false);
                            }
                            else
                            {
                                App.CarrelloVM.EliminaOrdineNoAsk(App.ActiveOrdine);
                                App.h5Main.LockMain(null, false);
                                App.PreflightIsOpen = false;
                                return;
                            }
                        }

                    }
                    else
                    {
                        return;
                    }
                }

                // With no catalog entry, the handler stops after the cart work above. Multimateria
                // products open the sequencer for the order and not the cart.
                ProductInfo formato = App.GetFormato(App.ActiveOrdine);
                if (formato == null)
                {
                    return;
                }
                if (formato.Tags.Contains("Multimateria"))
                {
                    sequenziatore.InitSequenziatore(App.ActiveOrdine);
                    ShowSequenziatoreMM();
                    return;
                }
                // With App.IsBrivobex set and no request to open the cart, the cart is only refreshed
                // in place. Otherwise the cart screen opens and the request flag is cleared.
                if (App.IsBrivobex && !GoToCarello)
                {
                    AggiornaCarrello();
                }
                else
                {
                    ShowCarrello();
                    GoToCarello = false;
                }
            }

        }

        #endregion


        #region UI Event

        /// <summary>
        /// A click on the arrow deactivates the current ActiveItem, if one is set.
        /// </summary>
        private void BlockArrow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (ActiveItem != null)
            {
                ActiveItem.Disattiva();
            }
        }

        private void VaiAlCarrelloBRIVOBEX_Click(object sender, EventArgs e)
        {
            ShowCarrello();
        }

        private void H5MAIN_StateChanged(object sender, EventArgs e)
        {
        }

        private void H5MAIN_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// tag0 is set to "MagazineHQ" even when the method returns false. The return value says
        /// whether the box was opened. A null OrdineInsertoInserito counts as ordered: with
        /// OrdineInserto set and the flag null or true, no box is shown. With OrdineInserto null,
        /// the box can appear whatever the flag holds.
        /// </summary>
        private bool ShowBoxMagazineHQPrimaDelCarrello(FrameworkElement Parent, CalroBex.StoreElement.Ordine ordine)
        {
            tag0 = "MagazineHQ";
            if (!(Parent is Grid))
                return false;
            bool bOrdinato = false;
            if (!ordine.OrdineInsertoInserito.HasValue)
                bOrdinato = true;
            else
                bOrdinato = ordine.OrdineInsertoInserito.Value;
            if (ordine.OrdineInserto != null && bOrdinato)
                return false;
            ProductInfo product = App.GetFormato(ordine);
            if (product != null && product.ItemInfo.HasMagazineHQ != TipoInserto.Nessuno)
            {
                // The order goes in the box's Tag so bx_ClickMHQCreaOra can find which order gets
                // the HQ insert.
                boxmagazinehq bx = new boxmagazinehq();
                bx.ClickMHQCreaOra -= bx_ClickMHQCreaOra;
                bx.ClickMHQCreaOra += bx_ClickMHQCreaOra;
                bx.ClickMHQNoGrazie += bx_ClickMHQNoGrazie;
                bx.ClickMHQNoGrazie += bx_ClickMHQNoGrazie;
                bx.OnDispose -= Bx_OnDispose;
                bx.OnDispose += Bx_OnDispose;
                bx.Tag = ordine;
                // The box spans every row and column of the parent. A Grid with no definitions
                // reports 0, which is raised to 1 because a span must be at least 1. The maximum
                // ZIndex puts it over its siblings.
                int nRows = ((Grid)Parent).RowDefinitions != null ? ((Grid)Parent).RowDefinitions.Count : 1;
                int nCols = ((Grid)Parent).ColumnDefinitions != null ? ((Grid)Parent).ColumnDefinitions.Count : 1;
                if (nRows == 0) nRows = 1;
                if (nCols == 0) nCols = 1;
                Grid.SetColumnSpan(bx, nCols);
                Grid.SetRowSpan(bx, nRows);
                Panel.SetZIndex(bx, int.MaxValue);

                if (bx.OpenBoxMagazineHQ(0, Parent))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The box is shown only when the product has related tags and LoadData finds at least one
        /// related item. Unlike the other boxes it leaves tag0 as it is and sets no Tag, because
        /// its handler receives the chosen product through the event.
        /// </summary>
        private bool ShowBoxCorrelatiPrimaDelCarrello(FrameworkElement Parent, CalroBex.StoreElement.Ordine ordine)
        {

            if (!(Parent is Grid))
                return false;
            ProductInfo product = App.GetFormato(ordine);
            if (product != null && product.TagsCorrelati != null && product.TagsCorrelati.Count > 0)
            {

                boxcorrelati bc = new boxcorrelati();
                if (bc.LoadData(product.TagsCorrelati, product.ItemInfo.DesBreve) > 0)
                {
                    bc.ClickCorrelatiCreaOra -= bx_ClickCorrelatoCreaOra;
                    bc.ClickCorrelatiCreaOra += bx_ClickCorrelatoCreaOra;
                    bc.OnDispose -= Bx_OnDispose;
                    bc.OnDispose += Bx_OnDispose;
                    int nRows = ((Grid)Parent).RowDefinitions != null ? ((Grid)Parent).RowDefinitions.Count : 1;
                    int nCols = ((Grid)Parent).ColumnDefinitions != null ? ((Grid)Parent).ColumnDefinitions.Count : 1;
                    if (nRows == 0) nRows = 1;
                    if (nCols == 0) nCols = 1;
                    Grid.SetColumnSpan(bc, nCols);
                    Grid.SetRowSpan(bc, nRows);
                    Panel.SetZIndex(bc, int.MaxValue);

                    if (bc.OpenBoxCorrelati(0, Parent))
                        return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Whenever an offer box is disposed, CheckPannelli runs again with the idPanel and
        /// ordPanel values held by the window.
        /// </summary>
        private void Bx_OnDispose(object sender, RoutedEventArgs e)
        {
            CheckPannelli(idPanel, ordPanel);

        }

        /// <summary>
        /// The clicked related product arrives as the event's OriginalSource. A null product shows
        /// a message; any other product is added to the cart with no composer type.
        /// </summary>
        private void bx_ClickCorrelatoCreaOra(object sender, RoutedEventArgs e)
        {
            ProductInfo p = (ProductInfo)e.OriginalSource;
            if (p == null)
            {
                MessageBox.Show("Prodotto non trovato aggiorna il tuo listino o contatta il nostro servizio clienti ");
                return;
            }

            App.storeViewModel.AggiungiCarrello(p, TipoComposer.Nessuno, null);
        }

        /// <summary>
        /// Uses the same skip rule as the HQ box, but checks HasInserto and clears tag0. Accepting
        /// calls bx_ClickCreaOra, which adds a "MagazineGold" insert to the order held in Tag.
        /// </summary>
        private bool ShowBoxPrimaDelCarrello(FrameworkElement Parent, CalroBex.StoreElement.Ordine ordine)
        {
            tag0 = "";
            if (!(Parent is Grid))
                return false;
            bool bOrdinato = false;
            if (!ordine.OrdineInsertoInserito.HasValue)
                bOrdinato = true;
            else
                bOrdinato = ordine.OrdineInsertoInserito.Value;
            if (ordine.OrdineInserto != null && bOrdinato)
                return false;
            ProductInfo product = App.GetFormato(ordine);
            if (product != null && product.ItemInfo.HasInserto != TipoInserto.Nessuno)
            {

                boxprimadelcarrello bx = new boxprimadelcarrello();
                bx.ClickCreaOra -= bx_ClickCreaOra;
                bx.ClickCreaOra += bx_ClickCreaOra;
                bx.ClickNoGrazie += bx_ClickNoGrazie;
                bx.ClickCreaOra += bx_ClickNoGrazie;
                bx.OnDispose -= Bx_OnDispose;
                bx.OnDispose += Bx_OnDispose;
                bx.Tag = ordine;
                int nRows = ((Grid)Parent).RowDefinitions != null ? ((Grid)Parent).RowDefinitions.Count : 1;
                int nCols = ((Grid)Parent).ColumnDefinitions != null ? ((Grid)Parent).ColumnDefinitions.Count : 1;
                if (nRows == 0) nRows = 1;
                if (nCols == 0) nCols = 1;
                Grid.SetColumnSpan(bx, nCols);
                Grid.SetRowSpan(bx, nRows);
                Panel.SetZIndex(bx, int.MaxValue);
                if (bx.OpenBoxPrimaDelCarrello(0, Parent))
                    return true;
            }
            return false;
        }


        /// <summary>
        /// Here a null OrdineFriendInserito counts as already ordered, so the box only appears when
        /// the flag is explicitly false; OrdineFriend itself is not checked. Tag holds an array of
        /// the order and the product's TipoFriend.
        /// </summary>
        private bool ShowBoxFriendPrimaDelCarrello(FrameworkElement Parent, CalroBex.StoreElement.Ordine ordine)
        {
            tag0 = "";
            if (!(Parent is Grid))
                return false;

            bool bOrdinato = false;
            if (!ordine.OrdineFriendInserito.HasValue)
                bOrdinato = true;
            else
                bOrdinato = ordine.OrdineFriendInserito.Value;
            if (bOrdinato)
                return false;

            ProductInfo product = App.GetFormato(ordine);
            if (product != null && product.ItemInfo.HasFriend != TipoInserto.Nessuno)
            {
                boxfriendbook bx = new boxfriendbook();
                bx.ClickCreaOra -= bx_ClickCreaOraFriend;
                bx.ClickCreaOra += bx_ClickCreaOraFriend;
                bx.ClickNoGrazie += bx_ClickNoGrazie;
                bx.ClickCreaOra += bx_ClickNoGrazie;
                bx.OnDispose -= Bx_OnDispose;
                bx.OnDispose += Bx_OnDispose;
                bx.Tag = new object[] { ordine, product.ItemInfo.TipoFriend };
                int nRows = ((Grid)Parent).RowDefinitions != null ? ((Grid)Parent).RowDefinitions.Count : 1;
                int nCols = ((Grid)Parent).ColumnDefinitions != null ? ((Grid)Parent).ColumnDefinitions.Count : 1;
                if (nRows == 0) nRows = 1;
                if (nCols == 0) nCols = 1;
                Grid.SetColumnSpan(bx, nCols);
                Grid.SetRowSpan(bx, nRows);
                Panel.SetZIndex(bx, int.MaxValue);

                if (bx.OpenBoxFriendBook(0, Parent, product.ItemInfo.TipoFriend))
                    return true;
            }
            return false;
        }


        private void bx_ClickNoGrazie(object sender, RoutedEventArgs e)
        {
        }


        private void bx_ClickMHQNoGrazie(object sender, RoutedEventArgs e)
        {
        }


        /// <summary>
        /// The array is unpacked by position, so index 0 must stay the order and index 1 the
        /// TipoFriends, matching how ShowBoxFriendPrimaDelCarrello builds the Tag.
        /// </summary>
        private void bx_ClickCreaOraFriend(object sender, RoutedEventArgs e)
        {
            object[] tagArr = (object[])((boxfriendbook)sender).Tag;

            AggiungiFriendsBook((CalroBex.StoreElement.Ordine)tagArr[0], (TipoFriends)tagArr[1]);
        }

        /// <summary>
        /// The standard insert offer always adds the "MagazineGold" insert to the order kept in the
        /// box's Tag.
        /// </summary>
        private void bx_ClickCreaOra(object sender, RoutedEventArgs e)
        {
            AggiungiInserto((CalroBex.StoreElement.Ordine)((boxprimadelcarrello)sender).Tag, "MagazineGold");
        }

        /// <summary>
        /// The HQ offer adds the "MagazineHQ" insert to the order kept in its box's Tag.
        /// </summary>
        private void bx_ClickMHQCreaOra(object sender, RoutedEventArgs e)
        {
            AggiungiInserto((CalroBex.StoreElement.Ordine)((boxmagazinehq)sender).Tag, "MagazineHQ");
        }

        /// <summary>
        /// Only an explicit false passes the check: a lifted bool? comparison with null gives
        /// false, so a null flag shows the already-added message as well. After a success the flag
        /// is true, so later calls also take that branch.
        /// </summary>
        private static void AggiungiFriendsBook(CalroBex.StoreElement.Ordine ordine, TipoFriends tp)
        {
            if (ordine.OrdineFriendInserito == false)
            {
                if (App.GetFormato(ordine) == null)
                {
                    MessageBox.Show("Il formato del tuo libro non è più disponibile ");
                    return;
                }
                ProductInfo p = null;
                // Each friend type maps to the first catalog product with a matching Tag0. Any
                // other TipoFriends value, or no match in the catalog, leaves p null and shows the
                // not-found message.
                switch (tp)
                {
                    case TipoFriends.Free:
                        p = App.storeViewModel.AllFormati.Where(x => x.Tag0 == "FriendBook").FirstOrDefault();
                        break;
                    case TipoFriends.Prof20:
                        p = App.storeViewModel.AllFormati.Where(x => x.Tag0 == "FriendBookProf30x30").FirstOrDefault();
                        break;
                    case TipoFriends.Prof25:
                        p = App.storeViewModel.AllFormati.Where(x => x.Tag0 == "FriendBookProf30x40").FirstOrDefault();
                        break;
                }
                if (p == null)
                {
                    MessageBox.Show("Prodotto Friends' Books non trovato aggiorna il tuo listino o contatta il nostro servizio clienti ");
                    return;
                }

                // The friend order is cloned from the product's info and the parent order. The
                // flag is set on both the parent and the clone, and both changed properties are
                // notified so bound views refresh.
                ordine.OrdineFriend = OrdineManager.ClonaOrdineFriend(p.ItemInfo, ordine);
                ordine.OrdineFriendInserito = true;
                ordine.NotifyPropertyChanged("OrdineFriend");
                ordine.NotifyPropertyChanged("OrdineFriendInserito");
                ordine.OrdineFriend.OrdineFriendInserito = true;
            }
            else
            {
                MessageBox.Show("Friends' books già inseriti ");
            }
        }
    }
}
