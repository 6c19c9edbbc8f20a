/*
 * Holds the active cart and runs its whole life cycle. LoadCarrello reads it once from _cart.xml
 * and refreshes promo texts and pocket covers from the catalogue. AggiungiOrdine merges or appends
 * an order and persists it through SaveCarrello, while the delete and Clear methods remove orders
 * and reset the last quote. OrdinaCarrello runs the send in a fixed order: customer names in shop
 * mode, CheckCarrelloIniziali, login, PreventivoCarrello, voucher, CheckCarrelloFinali, then
 * queuing uploads. Shared state is reached through static App members, including App.CarrelloVM,
 * which several methods use instead of this, and through the DataLoaded flag, which gates both
 * loading and saving.
 */
using System;
using System.Linq;
using CommonData.NodoElements;
using TorvoLin.Manager;

namespace TorvoLin.ViewModel
{
    /// <summary>
    /// View model for the cart: it loads and saves the cart XML, adds and removes orders, checks
    /// copy limits and covers before ordering, and queues the cart for upload. In shop mode
    /// (App.IsBrivobex) the cart is split into one upload per customer name.
    /// </summary>
    public class CarrelloViewModel
    {
        /// <summary>
        /// Backing field for DataLoaded, read and written only under lock(this). It becomes true
        /// once LoadCarrello reads the file. SaveCarrello writes only while it is true, so a save
        /// before the first load cannot overwrite the file with the empty cart created by the
        /// constructor.
        /// </summary>
        private bool dataLoaded;
        /// <summary>
        /// Backing field of ActiveCarrello. The getter replaces a null value with a new empty cart.
        /// </summary>
        private CalroBex.StoreElement.Carrello activeCarrello;

        /// <summary>
        /// Set by Init. AggiungiOrdine uses it to show the cart, and OrdinaCarrello uses it for
        /// login and the upload manager, so Init must run before either of them.
        /// </summary>
        public H5Main main { get; set; }

        public void Init(H5Main main)
        {
            this.main = main;
        }

        /// <summary>
        /// Not serialized. PreventivoCarrello copies it back from the payment settings when the
        /// user cancels the payment dialog.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public TorvoLin.Manager.Prepagato ValorePrepagato { get; set; }

        /// <summary>
        /// No method of this class assigns it. The out parameter and the local variable named
        /// Importo in PreventivoCarrello and OrdinaCarrello are separate variables.
        /// </summary>
        public double Importo { get; set; }
        public double ImportoCalcolato { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public bool DataLoaded { get { lock (this) { return dataLoaded; } } set { lock (this) { dataLoaded = value; } } }

        public CarrelloViewModel()
        {
            // Starts with an empty cart, so ActiveCarrello is usable before LoadCarrello has read
            // anything.
            ActiveCarrello = new CalroBex.StoreElement.Carrello();
        }

        /// <summary>
        /// The last quote is reset on every call. The file is read only when DataLoaded is false
        /// and forzaCaricamento is false: the first default call loads, later calls only reset, and
        /// a call with true reads nothing.
        /// </summary>
        public void LoadCarrello(bool forzaCaricamento = false)
        {
            App.LastPreventivo.ResetPreventivo(true);
            if (!DataLoaded && !forzaCaricamento)
            {
                // The flag is raised before reading, so the file is read at most once while the
                // flag stays true.
                DataLoaded = true;

                // The cart is read from _cart.xml in the Ordini sync directory, together with the
                // saved books in App.ActiveLibriSalvati.
                ActiveCarrello = TorvoLin.Manager.StoreHelper.CarrelloFromXML(App.GetDirectory(H5SyncFileType.Ordini) + @"\_cart.xml", App.ActiveLibriSalvati);
                foreach (var ord in ActiveCarrello.Ordini)
                {
                    var formato = ord.GetNodoformato();
                    // The current catalogue product is matched by IDFormato. Its promo text
                    // replaces the saved one only when the product exists and the text is
                    // non-empty; otherwise the text stored in the file stays.
                    var newProdotto = App.storeViewModel.AllFormati.Where(x => x.ItemInfo.IDFormato == ord.IDFormato).FirstOrDefault();
                    if (newProdotto != null && !String.IsNullOrEmpty(newProdotto.ItemInfo.TestoPromoCarrello))
                    {
                        ord.Info.TestoPromoCarrello = newProdotto.ItemInfo.TestoPromoCarrello;
                    }
                    foreach (var p in ord.LibriPocket)
                    {
                        // An IDCopertina of 0 means no cover was chosen. Only pockets that have an
                        // ID but no cover object get the cover node resolved from the price list.
                        if (p.Copertina == null && p.IDCopertina != 0)
                        {
                            p.Copertina = App.Listino.GetNodoByFormato(p.IDCopertina);
                        }
                    }


                }
            }
        }

        /// <summary>
        /// Orders are treated as the same when their DirectoryBase matches, so two distinct Ordine
        /// objects for one project directory count as one.
        /// </summary>
        public bool IsOrdinePresent(CalroBex.StoreElement.Ordine ord)
        {
            return (ActiveCarrello.Ordini.Where(x => x.DirectoryBase == ord.DirectoryBase).FirstOrDefault()) != null;
        }

        /// <summary>
        /// True when no order uses one of the six listed IDFormatoOrdinabile values while its
        /// ScriptTessile is empty. An empty cart gives true.
        /// </summary>
        public bool IsTessileOK()
        {
            return ActiveCarrello.Ordini.Where(x => (x.IDFormatoOrdinabile == 13973 || x.IDFormatoOrdinabile == 13972 || x.IDFormatoOrdinabile == 13680 || x.IDFormatoOrdinabile == 13681 || x.IDFormatoOrdinabile == 13682 || x.IDFormatoOrdinabile == 13690) && String.IsNullOrEmpty(x.ScriptTessile)).Count() <= 0;
        }

        /// <summary>
        /// In shop mode nothing is quoted: it returns true and Importo stays 0. Otherwise, without
        /// ClientDatiPagamento, the PagamentoSpedizione dialog runs first and the quote uses the
        /// payment data in settings. When client data is passed, it is quoted directly. False means
        /// the dialog was cancelled or the quote form failed.
        /// </summary>
        public bool PreventivoCarrello(bool IsPerOrdine, out double Importo, System.Windows.FrameworkElement attesacarello = null, TorvoLin.Manager.ClientDatiPagamento ClientDatiPagamento = null)
        {
            // An out parameter must be assigned before any return, and this value is the one shop
            // mode returns.
            Importo = 0;
            if (!App.IsBrivobex)
            {
                if (ClientDatiPagamento == null)
                {
                    var pagamento = new PagamentoSpedizione(Manager.PreventivoManager.IsLoCreamoNoi());
                    if (pagamento.ShowDialog().Value == false)
                    {
                        ValorePrepagato = App.MySettings.DatiPagamento.ValorePrepagato;
                        return false;
                    }
                    else
                    {
                        if (!TorvoLin.Manager.PreventivoManager.AvviaFormPreventivoCarrello(App.MySettings.DatiPagamento, IsPerOrdine, out Importo, attesacarello))
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    if (!TorvoLin.Manager.PreventivoManager.AvviaFormPreventivoCarrello(ClientDatiPagamento, IsPerOrdine, out Importo, attesacarello))
                    {
                        return false;
                    }
                }

            }

            return true;
        }


        public bool AggiungiOrdine(CalroBex.StoreElement.Ordine ord, bool single, bool showcarrello = true)
        {
            var nodoFormato = ord.GetNodoformato();
            // The quote is reset before any check, so even a rejected add clears it.
            App.LastPreventivo.ResetPreventivo(false);
            // If the order's format is no longer in the price list, the user is told and the cart
            // is left unchanged.
            if (nodoFormato == null)
            {
                System.Windows.MessageBox.Show("Il formato con cui è stato personalizzato questo libro non è più presente nel nostro litino", "Formato non trovato", System.Windows.MessageBoxButton.OK);
                return false;
            }
            // Incomplete books without a composer get two treatments. Gadget and photo-frame
            // composers are refused outright. Any other incomplete book is added only if the user
            // confirms that the blank pages are acceptable.
            if (ord.FormatoType == CommonData.TipoFormato.Libro && ord.TypeComposer == CommonData.TipoComposer.NessunComposer && ord.IsLibroCompleto == false)
            {
                if (ord.Info.IsComposerGadget || ord.Info.IsFotoquadroComposer)
                {
                    System.Windows.MessageBox.Show("La tua composizione risulta incompleta.\nPer ordinare questo prodotto è necessario completare tutti gli elementi che lo compongono.", "Attenzione", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                    return false;
                }
                if (System.Windows.MessageBox.Show("Il tuo libro presenta delle pagine bianche. Vuoi proseguire lo stesso ed aggiungerlo al carrello?", "Pagine bianche", System.Windows.MessageBoxButton.YesNo) != System.Windows.MessageBoxResult.Yes)
                {
                    return false;
                }
            }

            // The first add gives the cart an upper-case GUID and a creation date. Every later add
            // only updates the last-modified date.
            if (String.IsNullOrEmpty(ActiveCarrello.IDCarrello))
            {
                ActiveCarrello.IDCarrello = System.Guid.NewGuid().ToString().ToUpper();
                ActiveCarrello.DataCreazione = DateTime.Now;
            }
            else
            {
                ActiveCarrello.DataUltimaModifica = DateTime.Now;
            }


            var Tags = nodoFormato.Nodes.FindChildByName("Tags");
            var forceadd = false;
            if (Tags != null && Tags is CalroBex.NodoValueString)
            {
                // forceadd is true when the format's Tags string contains FotoTessera or
                // OverrideCopieCarrello. It disables both merging and copy incrementing.
                forceadd = ((CalroBex.NodoValueString)Tags).Valore.Contains("FotoTessera") || ((CalroBex.NodoValueString)Tags).Valore.Contains("OverrideCopieCarrello");
            }

            // Prints, and gadgets that are neither web gadgets nor handled as books, can be merged
            // into an existing order of the same format.
            if (ord.FormatoType == CommonData.TipoFormato.Stampa || (ord.FormatoType == CommonData.TipoFormato.Gadget && !ord.Info.IsGadgetWeb && !ord.TrattaComeLibro))
            {
                if (!forceadd && !ord.Info.IsFotoquadroComposer)
                {
                    if (!ActiveCarrello.Ordini.Contains(ord))
                    {
                        // Merging appends the new order's Files to the first order with the same
                        // IDFormato, and the new object itself is not added. Example: the cart
                        // holds A with format 42 and 3 files; adding B with format 42 and 2 files
                        // leaves only A, now with 5 files.
                        var orderfounded = ActiveCarrello.Ordini.FirstOrDefault(x => x.IDFormato == ord.IDFormato);
                        if (App.IsBrivobex)
                        {
                            // In shop mode a merge also requires the same NomeClienteBRIVOBEX, so
                            // different customers' prints stay in separate orders.
                            orderfounded = ActiveCarrello.Ordini.FirstOrDefault(x => (x.IDFormato == ord.IDFormato) && (x.NomeClienteBRIVOBEX == ord.NomeClienteBRIVOBEX));
                        }

                        if (orderfounded != null)
                        {
                            orderfounded.Files.AddRange(ord.Files);
                        }
                        else
                        {
                            ActiveCarrello.Ordini.Add(ord);
                        }
                    }
                }
                else
                {
                    // When an order with the same DirectoryBase exists, and the order has no
                    // composer, is not a gadget and is not forced, one copy is added (for example
                    // 2 becomes 3). Every other case leaves the cart as it is, without a message.
                    if (IsOrdinePresent(ord))
                    {
                        if (ord.TypeComposer == CommonData.TipoComposer.NessunComposer && ord.FormatoType != CommonData.TipoFormato.Gadget && !forceadd)
                        {
                            ord.NumeroCopie++;
                            ord.AggiornaCampo("NumeroCopiePerCarrello");
                            System.Windows.MessageBox.Show("L'ordine è già presente nel carrello. E' stata aggiunta una copia.", "Ordine già presente nel carrello", System.Windows.MessageBoxButton.OK);
                            // Remove and then Add swaps the stored instance for ord, which carries
                            // the new count, and moves it to the end of the list.
                            ActiveCarrello.Ordini.Remove(ActiveCarrello.Ordini.Where(x => x.DirectoryBase == ord.DirectoryBase).FirstOrDefault());
                            ActiveCarrello.Ordini.Add(ord);
                        }

                    }
                    else
                    {
                        ActiveCarrello.Ordini.Add(ord);
                    }
                }
            }
            else
            {   /// Altri formati (libri, pocket e foto editing)
                // Uses the same rule as the duplicate branch above: a match by DirectoryBase only
                // raises the copy count, and everything else is appended.
                if (IsOrdinePresent(ord))
                {
                    if (ord.TypeComposer == CommonData.TipoComposer.NessunComposer && ord.FormatoType != CommonData.TipoFormato.Gadget && !forceadd)
                    {
                        ord.NumeroCopie++;
                        ord.AggiornaCampo("NumeroCopiePerCarrello");
                        System.Windows.MessageBox.Show("L'ordine è già presente nel carrello. E' stata aggiunta una copia.", "Ordine già presente nel carrello", System.Windows.MessageBoxButton.OK);
                        ActiveCarrello.Ordini.Remove(ActiveCarrello.Ordini.Where(x => x.DirectoryBase == ord.DirectoryBase).FirstOrDefault());
                        ActiveCarrello.Ordini.Add(ord);
                    }

                }
                else
                {
                    ActiveCarrello.Ordini.Add(ord);
                }
            }
            if (App.IsBrivobex)
            {
                ord.ShowCarrello = true;
                if (!String.IsNullOrEmpty(ord.ChiaveMultimateria))
                {
                    // The part of ChiaveMultimateria before the first '_' is taken as the
                    // DirectoryBase of a parent order, whose customer name this order inherits.
                    // For example "ABC_2" looks up the parent "ABC".
                    var parentOrd = App.CarrelloVM.ActiveCarrello.Ordini.Where(x => x.DirectoryBase == ord.ChiaveMultimateria.Split('_')[0]).FirstOrDefault();
                    if (parentOrd != null)
                    {
                        ord.NomeClienteBRIVOBEX = parentOrd.NomeClienteBRIVOBEX;
                    }
                }
                // The shipping name in settings is cleared first, so that after the dialog it
                // holds only what the user typed. Cancelling leaves the order without a customer
                // name.
                if (String.IsNullOrEmpty(ord.NomeClienteBRIVOBEX))
                {
                    App.MySettings.DatiPagamento.NomeSpedizione = "";
                    var utente = new UtenteBRIVOBEX();
                    if (utente.ShowDialog().Value)
                    {
                        ord.NomeClienteBRIVOBEX = App.MySettings.DatiPagamento.NomeSpedizione;
                        ord.RichiediCorrezione = App.MySettings.utenteManager.RichiediCorrezione;
                    }
                }
                // Uses whatever name is in settings at this point: the one just entered if the
                // dialog ran, otherwise the value left there earlier.
                ord.BackupFotoBRIVOBEX(App.MySettings.DatiPagamento.NomeSpedizione);

                // The cart button shows "Elimina" in shop mode and "In Carrello" otherwise. The
                // delete methods set it back to "Aggiungi".
                ord.TestoCarrello = "Elimina";
            }
            else
            {
                ord.TestoCarrello = "In Carrello";
            }
            ord.IsSelezionato = false;
            // SaveCarrello writes the file only when the cart has already been loaded.
            SaveCarrello();
            // & on two bools gives the same result as && here; the cart opens only for single adds
            // that asked to show it.
            if (single & showcarrello)
            {
                main.ShowCarrello();
            }
            return true;
        }

        /// <summary>
        /// Only book orders are checked, and the first failure sets the message and stops the
        /// check. The order of checks is: format exists, minimum copies, maximum copies, copy step,
        /// cover, and then each pocket book.
        /// </summary>
        public bool CheckCarrelloIniziali(out string ErrorMessage)
        {
            ErrorMessage = "";
            foreach (var ord in ActiveCarrello.Ordini)
            {
                if (ord.FormatoType == CommonData.TipoFormato.Libro)
                {
                    if (ord.GetNodoformato() == null)
                    {
                        ErrorMessage = "Il formato con cui è stato personalizzato il libro " + ord.Info.Titolo + " non è più presente nel nostro listino";
                        return false;
                    }
                    if (ord.Info.CopieFronteRetro)
                    {

                        // For two-sided copies the check fails only when both pages times copies
                        // and plain copies are below NMinCopie. Example with a minimum of 10 and 3
                        // pages: 2 copies gives 6 and 2, so it fails; 4 copies gives 12, so it
                        // passes.
                        if ((ord.NumeroPagineCompilate * ord.NumeroCopie < ord.GetNodoformato().NMinCopie) && (ord.NumeroCopie < ord.GetNodoformato().NMinCopie))
                        {
                            ErrorMessage = "Il numero minimo di copie per il formato " + ord.Info.Titolo + " è " + ord.GetNodoformato().NMinCopie.ToString();
                            return false;
                        }
                    }
                    else
                    {
                        if (ord.NumeroCopie < ord.GetNodoformato().NMinCopie)
                        {
                            ErrorMessage = "Il numero minimo di copie per il formato " + ord.Info.Titolo + " è " + ord.GetNodoformato().NMinCopie.ToString();
                            return false;
                        }
                    }
                    if (ord.NumeroCopie > ord.GetNodoformato().NMaxCopie)
                    {
                        ErrorMessage = "Il numero massimo di copie per il formato " + ord.Info.Titolo + " è " + ord.GetNodoformato().NMaxCopie.ToString();
                        return false;
                    }
                    // A CopieStep of 0 or less disables the rule. With a step of 5, 12 copies
                    // fails because 12 % 5 = 2.
                    if ((ord.Info.CopieStep > 0) && ((ord.NumeroCopie % ord.Info.CopieStep) != 0))
                    {
                        ErrorMessage = "Il numero di copie ordinabili per il formato " + ord.Info.Titolo + " deve essere un multiplo di " + ord.Info.CopieStep;
                        return false;
                    }
                    var cop1 = ord.GetNodoformato().Nodes.FindChildByName("VarieCopertine");
                    var cop2 = ord.GetNodoformato().Nodes.FindChildByName("VarieCopertineFoil");
                    var cop3 = ord.GetNodoformato().Nodes.FindChildByName("VarieCopertineNew");
                    // If the format has any of the three cover nodes, a cover is required. A
                    // non-zero IDCopertina, a cover order or a custom cover each satisfies it.
                    if ((cop1 != null || cop2 != null || cop3 != null) && (ord.IDCopertina == 0 && ord.OrdineCopertina == null && ord.OrdineCopertinaPersonalizzata == null))
                    {
                        ErrorMessage = "Non è stata selezionata alcuna copertina per il libro " + ord.GetNodoformato().NomeFormato + ". Cliccare sul tasto Copertina per selezionarne una";
                        return false;
                    }

                    foreach (var p in ord.LibriPocket)
                    {
                        var fi = App.Listino.GetNodoByFormato(p.IdFormato);
                        // A pocket whose format is missing from the price list is skipped and
                        // raises no error.
                        if (fi != null)
                        {
                            var cop11 = fi.Nodes.FindChildByName("VarieCopertine");
                            var cop12 = fi.Nodes.FindChildByName("VarieCopertineFoil");
                            var cop13 = fi.Nodes.FindChildByName("VarieCopertineNew");
                            if ((cop11 != null || cop12 != null || cop13 != null) && (p.IDCopertina == 0 && p.CopertinaPersonalizzataPocket == null))
                            {
                                ErrorMessage = "Non è stata selezionata alcuna copertina per il libro pocket " + fi.NomeFormato + ". Cliccare sul tasto Copertina per selezionarne una";
                                return false;
                            }
                            if (p.Copie < fi.NMinCopie)
                            {
                                ErrorMessage = "Il numero minimo di copie per il libro pocket " + fi.NomeFormato + " è " + fi.NMinCopie.ToString();
                                return false;
                            }

                            // For pockets the copy step comes from the rendered product's info,
                            // not from the pocket record.
                            var prod = App.Listino.GetRenderProduct(fi, App.IsBrivobex);
                            if ((prod.ItemInfo.CopieStep > 0) && ((p.Copie % prod.ItemInfo.CopieStep) != 0))
                            {
                                ErrorMessage = "Il numero di copie ordinabili per il libro pocket " + fi.NomeFormato + " deve essere un multiplo di " + prod.ItemInfo.CopieStep;
                                return false;
                            }

                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns null when Sottonodo is missing, and otherwise a list that may be empty. Two
        /// levels below Sottonodo, each node with a Formati child matches when one of its entries
        /// is an int equal to Formato or a node whose text is "_" plus Formato. Formato 42 matches
        /// 42 or "_42". Matching nodes must be NodoValueFormatoInfo, otherwise the cast throws. A
        /// node that matches twice is added twice.
        /// </summary>
        public System.Collections.Generic.List<int> FindAccessorio(int Formato, string Sottonodo)
        {
            System.Collections.Generic.List<int> ret = new System.Collections.Generic.List<int>();
            var nodoT = App.Listino.Root.Nodes.FindChildByName(Sottonodo);
            if (nodoT == null)
            {
                return null;
            }
            foreach (var tino in nodoT.Nodes)
            {
                foreach (var nodo in ((CalroBex.Nodo)tino).Nodes)
                {
                    var nodoFormati = ((CalroBex.Nodo)nodo).Nodes.FindChildByName("Formati");
                    if (nodoFormati != null)
                    {
                        foreach (var f in nodoFormati.Nodes)
                        {
                            if (f is CalroBex.NodoValueInt)
                            {
                                {
                                    if (((CalroBex.NodoValueInt)f).Valore == Formato)
                                    {
                                        ret.Add(((CalroBex.NodoValueFormatoInfo)nodo).Formato);
                                    }
                                }
                            }
                            else if (f is CalroBex.Nodo)
                            {
                                if (((CalroBex.Nodo)f).Text == "_" + Formato.ToString())
                                {
                                    ret.Add(((CalroBex.NodoValueFormatoInfo)nodo).Formato);
                                }
                            }
                        }
                    }
                }
            }
            return ret;
        }

        public void OrdinaCarrello(System.Windows.FrameworkElement carrello)
        {
            // Outside shop mode only one send may run at a time. Shop mode can queue more carts
            // while a send is still running.
            if (!App.IsBrivobex && App.mainViewModel.SendingOrder)
            {
                System.Windows.MessageBox.Show("Stai già inviando un ordine. Attendi il suo caricamento per inviarne un altro.", "Attenzione");
                return;
            }
            if (ActiveCarrello.Ordini.Count > 0)
            {
                if (App.IsBrivobex)
                {

                    foreach (var ord in ActiveCarrello.Ordini)
                    {
                        // IsAddCarrello is reset here so that the grouping loop below sees every
                        // order as ungrouped. This loop fills missing customer names the same way
                        // AggiungiOrdine does.
                        ord.IsAddCarrello = false;
                        if (!String.IsNullOrEmpty(ord.ChiaveMultimateria))
                        {
                            var parentOrd = App.CarrelloVM.ActiveCarrello.Ordini.Where(x => x.DirectoryBase == ord.ChiaveMultimateria.Split('_')[0]).FirstOrDefault();
                            if (parentOrd != null)
                            {
                                ord.NomeClienteBRIVOBEX = parentOrd.NomeClienteBRIVOBEX;
                            }
                        }
                        if (String.IsNullOrEmpty(ord.NomeClienteBRIVOBEX))
                        {
                            App.MySettings.DatiPagamento.NomeSpedizione = "";
                            var utente = new UtenteBRIVOBEX();
                            if (utente.ShowDialog().Value)
                            {
                                ord.NomeClienteBRIVOBEX = App.MySettings.DatiPagamento.NomeSpedizione;
                                ord.RichiediCorrezione = App.MySettings.utenteManager.RichiediCorrezione;
                            }
                        }
                    }
                }

                var errorMessage = "";
                if (!CheckCarrelloIniziali(out errorMessage))
                {
                    System.Windows.MessageBox.Show(errorMessage, "Attenzione");
                    return;
                }


                if (!main.DoLogin(false, true))
                {
                    return;
                }


                double Importo;
                // No client data is passed, so outside shop mode the payment dialog appears. In
                // shop mode it returns true and Importo is 0.
                if (!App.CarrelloVM.PreventivoCarrello(true, out Importo))
                {//Nel caso in cui non abbia la possibilità di inserire l'ordine
                    return;
                }


                // The voucher is cleared on every send, and set unless a quote found the active
                // promo code not applicable. Null (not quoted since the last reset; the confirming
                // quote started above answers later, and quotes with the code) sends it too.
                CommonData.Utility.CodiceVoucher = "";
                if (App.MySettings.CodicePromoAttivato != null && !String.IsNullOrEmpty(App.MySettings.CodicePromoAttivato.CodicePromo))
                {
                    if (App.MySettings.CodicePromoAttivato.IsPromoApplicabile != false)
                    {
                        CommonData.Utility.CodiceVoucher = App.MySettings.CodicePromoAttivato.CodicePromo;
                    }
                }


                errorMessage = "";
                // The credit check uses the payment type as it stands before shop mode overrides
                // it just below.
                if (!CheckCarrelloFinali(Importo, out errorMessage))
                {
                    System.Windows.MessageBox.Show(errorMessage, "Attenzione");
                    return;
                }

                if (App.IsBrivobex)
                {
                    // Shop-mode orders are always sent with payment type "CONTR" and shipping ID
                    // 0.
                    App.MySettings.DatiPagamento.TipoPagamento = "CONTR";
                    App.MySettings.DatiPagamento.IDTipoSpedizione = 0;
                }

                if (!App.IsBrivobex)
                {
                    // Outside shop mode the whole cart becomes one upload, and the method returns
                    // here, before the navigation node is added and before AvviaUpload.
                    main.UploadManager.InserisciCarrelloInListaUpload();
                    return;
                }
                else
                {
                    // The upload list is cleared before grouping orders by customer.
                    App.ActiveCarrelliUpload.CarrelliUp.Clear();
                    // Each order that is not yet grouped starts a cart holding every order with
                    // the same customer name. Setting IsAddCarrello on them makes later iterations
                    // skip them. Example: names X, Y, X give two carts, {1, 3} and {2}.
                    for (int j = 0; j < App.CarrelloVM.ActiveCarrello.Ordini.Count; j++)
                    {
                        var ord = App.CarrelloVM.ActiveCarrello.Ordini[j];
                        if (!ord.IsAddCarrello)
                        {


                            if (!App.mainViewModel.SendingOrder)
                            {

                                var tempCarrello = new CalroBex.StoreElement.Carrello();
                                // Each per-customer cart gets its own upper-case GUID and creation
                                // time.
                                tempCarrello.IDCarrello = System.Guid.NewGuid().ToString().ToUpper();
                                tempCarrello.DataCreazione = System.DateTime.Now;

                                foreach (var ordp in App.CarrelloVM.ActiveCarrello.Ordini.Where(x => x.NomeClienteBRIVOBEX == ord.NomeClienteBRIVOBEX).ToList())
                                {

                                    // Guards against adding the same order twice to one temporary
                                    // cart.
                                    if (!tempCarrello.Ordini.Contains(ordp))
                                    {
                                        tempCarrello.Ordini.Add(ordp);
                                    }
                                    ordp.IsAddCarrello = true;
                                }
                                main.UploadManager.InserisciCarrelloInListaUpload(tempCarrello);
                            }
                            else
                            {
                                bool giaInviato = false;
                                // While a send is running, an order marked Inviato is skipped when
                                // some cart already in CarrelliUp does not contain it.
                                foreach (var carrelloU in App.ActiveCarrelliUpload.CarrelliUp)
                                {
                                    var founded = carrelloU.Ordini.Where(x => x.DirectoryBase == App.CarrelloVM.ActiveCarrello.Ordini[j].DirectoryBase).FirstOrDefault();
                                    if (founded == null)
                                    {
                                        if (App.CarrelloVM.ActiveCarrello.Ordini[j].Inviato)
                                        {
                                            // An order already sent is not grouped again.
                                            giaInviato = true;
                                        }
                                    }
                                }
                                if (giaInviato)
                                {
                                    continue;
                                }
                                var tempCarrello = new CalroBex.StoreElement.Carrello();
                                tempCarrello.IDCarrello = System.Guid.NewGuid().ToString().ToUpper();
                                tempCarrello.DataCreazione = System.DateTime.Now;

                                foreach (var ordp in App.CarrelloVM.ActiveCarrello.Ordini.Where(x => x.NomeClienteBRIVOBEX == ord.NomeClienteBRIVOBEX).ToList())
                                {

                                    if (!tempCarrello.Ordini.Contains(ordp))
                                    {
                                        tempCarrello.Ordini.Add(ordp);
                                    }
                                    ordp.IsAddCarrello = true;
                                }
                                main.UploadManager.InserisciCarrelloInListaUpload(tempCarrello);
                            }
                        }
                    }

                }

                App.NavigatoreVM.AddNodo("Invio Ordine", true);
                // Upload starts only when no send is already in progress.
                if (!(App.mainViewModel.SendingOrder))
                {
                    main.UploadManager.AvviaUpload();
                }

            }
            else
            {
                System.Windows.MessageBox.Show("Nessun ordine presente nel carrello", "Attenzione");
            }
        }

        /// <summary>
        /// Only prepaid ("PREPAG") payments are checked. The order fails when the credit is below
        /// Importo; for example 25.50 against a credit of 20 fails. Both amounts are formatted as
        /// currency in the current culture.
        /// </summary>
        private bool CheckCarrelloFinali(double Importo, out string errorMessage)
        {
            errorMessage = "";
            if (App.MySettings.DatiPagamento.TipoPagamento == "PREPAG")
            {
                if (App.MySettings.utenteManager.CreditoPrepagato < Importo)
                {
                    errorMessage = String.Format(System.Globalization.CultureInfo.CurrentCulture.NumberFormat, "Non hai credito sufficiente per effettuare l'ordine. L'importo dell'ordine è {0:C}, mentre il tuo credito ammonta a {1:C}", Importo, App.MySettings.utenteManager.CreditoPrepagato);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// After the user confirms, the order's button text and copy count (back to 1) are restored
        /// so the object can be added again. The quote is reset. SaveCarrello is not called.
        /// </summary>
        public void EliminaOrdine(CalroBex.StoreElement.Ordine ord)
        {
            if (System.Windows.MessageBox.Show("Sei sicuro di volere eliminare questo prodotto?", "Elimina prodotto", System.Windows.MessageBoxButton.YesNo) == System.Windows.MessageBoxResult.Yes)
            {
                App.LastPreventivo.ResetPreventivo(false);
                ord.TestoCarrello = "Aggiungi";
                ord.NumeroCopie = 1;
                ActiveCarrello.Ordini.Remove(ord);
            }
        }
        /// <summary>
        /// Removes the order without asking. Unlike EliminaOrdine, it keeps NumeroCopie as it is.
        /// </summary>
        public void EliminaOrdineNoAsk(CalroBex.StoreElement.Ordine ord)
        {
            ord.TestoCarrello = "Aggiungi";
            App.LastPreventivo.ResetPreventivo(false);
            ActiveCarrello.Ordini.Remove(ord);
        }


        public CalroBex.StoreElement.Carrello ActiveCarrello
        {
            get
            {
                // Lazily creates an empty cart, so reads never return null even after null has
                // been assigned.
                if (activeCarrello == null)
                {
                    activeCarrello = new CalroBex.StoreElement.Carrello();
                }
                return activeCarrello;
            }
            set { activeCarrello = value; }
        }

        internal void SaveCarrello()
        {
            // App.SycCarrelli(false) runs on every call. The XML is written only once DataLoaded
            // is true.
            App.SycCarrelli(false);
            if (DataLoaded)
            {
                TorvoLin.Manager.StoreHelper.CarrelloToXML(ActiveCarrello, App.GetDirectory(H5SyncFileType.Ordini) + @"\_cart.xml");
            }
        }

        internal bool IsEmpty()
        {
            return ActiveCarrello.Ordini.Count == 0;
        }

        /// <summary>
        /// Empties App.CarrelloVM's cart and resets the quote. With Ask, a Yes/No prompt runs
        /// first, and answering No returns false with nothing changed. SaveCarrello is not called.
        /// </summary>
        internal bool Clear(bool Ask)
        {
            if (Ask)
            {
                if (System.Windows.MessageBox.Show("Sei sicuro di volere eliminare questo prodotto?", "Elimina prodotto", System.Windows.MessageBoxButton.YesNo) == System.Windows.MessageBoxResult.Yes)
                {
                    App.LastPreventivo.ResetPreventivo(false);
                    App.CarrelloVM.ActiveCarrello.Clear();
                    return true;
                }
            }
            else
            {
                App.LastPreventivo.ResetPreventivo(false);
                App.CarrelloVM.ActiveCarrello.Clear();
                return true;
            }
            return false;
        }
    }
}
