/*
 * Runs the quote and confirmation dialog for the cart. OpenECalcolaPreventivo stores the user,
 * payment and order details in fields and starts an asynchronous format check. That check's
 * callback, CheckFormatiCompleted, either stops at a format no longer active or calls
 * CalcolaPreventivo. CalcolaPreventivo starts the asynchronous quote and blocks in ShowDialog,
 * while PreventivoCompleted fills the window and the shared App state (LastPreventivo, CarrelloVM,
 * MySettings) from the reply and btOk_Click logs in and sets the dialog result. After the dialog
 * returns, CalcolaPreventivo starts the upload when an order was confirmed and copies the final
 * amount into the cart.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommonData;
using TorvoLin.Manager;
using CalroBex.StoreElement;
using Newtonsoft.Json;
using IxtaVo;
using SolviMex = IxtaVo.SolviMex;
using System.Runtime;
using Behaviors101;

namespace TorvoLin
{
    /// <summary>
    /// Logica di interazione per Preventivo.xaml
    /// </summary>
    public partial class Preventivo : Window
    {
       
        #region field
        /// <summary>
        /// Optional element whose busy indicator mirrors this window's. When set, the main border
        /// is hidden and the window closes itself after the quote reply.
        /// </summary>
        private FrameworkElement attesacarello;
        /// <summary>
        /// Amount shown as due. It is reset to 0 at the start of each calculation and set from the
        /// server reply, net of the prepaid share.
        /// </summary>
        private double PrezzoDaPagare;
        DatiUtente datiUtente;
        bool IsConfermaOrdine;
        SolviMex.DatiPagamento datiPagamento;
        List<SolviMex.PreventivoDettOrdine> dettOrdini;
        /// <summary>
        /// Defaults for the cash-on-delivery threshold and fee; both are replaced by server values
        /// when CalcolaContrassegno returns iEsito 100.
        /// </summary>
        double SogliaContrassegno = 250;
        double SpesaContrassegno = 200;
        /// <summary>
        /// Copied from datiPagamento in CalcolaPreventivo and read back in PreventivoCompleted to
        /// decide whether the cash-on-delivery limit applies.
        /// </summary>
        string tipoPagamento = "";
       
        #endregion

        /// <summary>
        /// Passing a non-null element switches the window to its waiting layout, with brdMain
        /// hidden and gridAttesa2 shown.
        /// </summary>
        public Preventivo(FrameworkElement attesacarello=null)
        {           
            InitializeComponent();
            if (App.IsBrivobex)
            {
                logopy.Source = ImageUtility.ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/brivobex128x128.png");
            }
            this.attesacarello = attesacarello;
            if (attesacarello != null)
            {
                brdMain.Visibility = Visibility.Hidden;
                gridAttesa2.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Final amount, reset to 0 when a new calculation begins and written in CalcolaPreventivo
        /// after the dialog closes.
        /// </summary>
        public double Importo{get; set;}
       
        /// <summary>
        /// Returns true as soon as the format check has been started, without waiting for it; the
        /// dialog itself is shown later from the check's callback. If starting the check throws,
        /// the quote is computed directly with no format check.
        /// </summary>
        public bool? OpenECalcolaPreventivo( bool IsConfermaOrdine, DatiUtente datiUtente, SolviMex.DatiPagamento datiPagamento, List<SolviMex.PreventivoDettOrdine> dettOrdini)
        {
            this.IsConfermaOrdine = IsConfermaOrdine;
            this.datiUtente = datiUtente;
            this.datiPagamento = datiPagamento;
            this.dettOrdini = dettOrdini;
            this.Importo = 0;
            
         
            try
            {

                PreventivoManager.CheckFormatiAsync(datiUtente, dettOrdini, CheckFormatiCompleted);
                   
            }
            catch 
            {
                CalcolaPreventivo();
            }
                
            
            return true;
        }

        /// <summary>
        /// Sets the titles for a confirmation or a plain quote and rejects cash on delivery with an
        /// unsupported shipping type. It then starts the quote request and blocks in ShowDialog
        /// until the window closes, while the reply is handled by PreventivoCompleted.
        /// </summary>
        private bool? CalcolaPreventivo()
        {
            this.PrezzoDaPagare = 0;
            brdtxInfo.Visibility = Visibility.Hidden ;

            if (this.IsConfermaOrdine)
            {
                txPrev.Text = "Conferma ordine";
                txtbtOk.Text = "Conferma";
            }
            else
            {
                txPrev.Text = "Preventivo";
                txtbtOk.Text = "OK";
            }
         

            this.tipoPagamento = this.datiPagamento.TipoPagamento;
            // Cash on delivery is accepted only with shipping type 2 or 0; any other type returns
            // false before the quote request is sent or the dialog is shown.
            if (datiPagamento.TipoPagamento == "CONTR" && datiPagamento.IDTipoSpedizione != 2 && datiPagamento.IDTipoSpedizione != 0)
            {
                MessageBox.Show("Per tipo pagamento CONTRASSEGNO è ammesso solo pagameto con CORRIERE");
                return false;
            }
            // Stays empty when no promo code is active, so the request is sent without one.
            string Codpromo = "";
            if (App.MySettings.CodicePromoAttivato != null)
            {
                Codpromo = App.MySettings.CodicePromoAttivato.CodicePromo;

            }
            PreventivoManager.CalcolaPreventivoAsync(datiUtente, datiPagamento,dettOrdini, PreventivoCompleted, Codpromo);
            bool? res = this.ShowDialog();

            // Only a confirmed order closed with true updates the sending data and starts the
            // upload. Which view is updated depends on which one is visible, and with FTP inactive
            // a navigation node is added instead.
            if (IsConfermaOrdine && res.Value)
            {
                if (App.FTPActive == true)
                {
                    if (App.h5Main.carrelloView.IsVisible)
                    {
                        App.h5Main.carrelloView.AggiornaDatiInvio();
                    }
                    else if (App.h5Main.sequenziatore.IsVisible)
                    {
                        App.h5Main.sequenziatore.AggiornaDatiInvio();
                    }
                }
                else
                {
                    App.NavigatoreVM.AddNodo("Invio Ordine", true) ;
                }

                App.h5Main.UploadManager.AvviaUpload();
            }

            this.Importo = PrezzoDaPagare;
            App.CarrelloVM.Importo = this.Importo;


            // The prepaid share is the smaller of the cart amount and the prepaid total: an amount
            // of 80 with a total of 50 gives 50, and an amount of 30 gives 30.
            App.MySettings.DatiPagamento.ValorePrepagato.QuotaPrepagato = App.CarrelloVM.Importo <= App.MySettings.DatiPagamento.ValorePrepagato.TotalePrepagato ? App.CarrelloVM.Importo :
                                                                            App.MySettings.DatiPagamento.ValorePrepagato.TotalePrepagato;
            App.CarrelloVM.ImportoCalcolato = App.CarrelloVM.Importo;
            App.CarrelloVM.ValorePrepagato = App.LastPreventivo.ValorePrepagato = App.MySettings.DatiPagamento.ValorePrepagato;
            return res;
        }

        /// <summary>
        /// Reports only the first format found with iAttivo 0 and returns without computing the
        /// quote, so the dialog is not shown in that case. Any exception while reading the result
        /// is ignored, and the quote is then computed as if every format were active.
        /// </summary>
        void CheckFormatiCompleted(object sender, SolviMex.CheckFormatiAttiviCompletedEventArgs e)
        {
            try
            {
                var Errate = e.Result;
                foreach (var item in Errate)
                {
                    if (item.iAttivo == 0)
                    {
                        // Looks up the format's description in the store catalogue; if none is
                        // found, the message shows just the format id.
                        var elemento=App.storeViewModel.AllFormati.Where(f => f.ItemInfo.IDFormato == item.iIDFormato).FirstOrDefault();
                        if (elemento!=null)
                        {
                            MessageBox.Show(elemento.Descrizione + " (" + item.iIDFormato.ToString() + ") non è più in produzione eliminarlo o sostituirlo");
                        }
                        else
	                    {
                            MessageBox.Show(@"Il prodotto " + item.iIDFormato + @" non è più in produzione eliminarlo o sostituirlo. per maggiori informazione rivolgersi a supporto@assistenza.example");
                        }
                        
                        return;

                    }
                }
            }
            catch
            {
            }
            this.CalcolaPreventivo();

        }
        /// <summary>
        /// Runs when the quote reply arrives. It first re-enables OK and clears every busy
        /// indicator, so the window leaves its waiting state even on error. An error esito or a
        /// missing result is turned into an exception and ends in the catch, which shows the
        /// message and disables OK.
        /// </summary>
        void PreventivoCompleted(object sender, SolviMex.PreventivoV2CompletedEventArgs e)
        {
            this.btOk.IsEnabled = true;
            gridAttesa.SetBusyState(new InfoProgress(false));
            gridAttesa2.SetBusyState(new InfoProgress(false));
            if (attesacarello != null)
            {
                attesacarello.SetBusyState(new InfoProgress(false));
            }
           
            try
            {
                // Reset before parsing, so the gift discount collected below is a fresh sum for
                // this reply.
                App.LastPreventivo.TotScontoGift = 0;
                if (e != null)
                {
                    if (e.Result != null)
                    {
                        // Any esito other than "OK", compared after trimming and upper-casing,
                        // aborts with the server's text.
                        if (e.Result.Esito.Trim().ToUpper() != "OK")
                        {
                            throw new Exception("Attenzione errore nel calcolo del preventivo " + Environment.NewLine + e.Result.Esito.Trim());
                        }

                        
                        if (App.MySettings.CodicePromoAttivato != null && !string.IsNullOrEmpty(App.MySettings.CodicePromoAttivato.CodicePromo))
                        {
                            // Promo result code 301 is the only one treated as applicable; any
                            // other code shows the server's description as a warning.
                            App.MySettings.CodicePromoAttivato.IsPromoApplicabile = (e.Result.CodiceEsitoPromo == 301);
                            if (!App.MySettings.CodicePromoAttivato.IsPromoApplicabile.Value)
                            {
                                // Codice Esito Promo e Descrizione Esito Promo (da mostrare all'utente).
                                App.MySettings.CodicePromoAttivato.DescEsitoPromo = e.Result.DescEsitoPromo;
                                MessageBox.Show(App.MySettings.CodicePromoAttivato.DescEsitoPromo, "Attenzione", MessageBoxButton.OK, MessageBoxImage.Warning);
                            }
                        }
                        if (!string.IsNullOrEmpty(e.Result.FormatiPreventivo))
                        {
                            // Records are separated by '#' and fields within a record by '|':
                            // format id, net amount, discount and an optional promo JSON. In that
                            // JSON, '░' stands for '#' so it cannot split the record. Empty
                            // records, such as one after a trailing separator, are skipped.
                            string[] FormatiPreventivo = e.Result.FormatiPreventivo.Trim().Split('#');
                            var Importi = new List<Importo>();
                            // Builds the local amount rows in cart order, and the records are
                            // matched against them in that same order.
                            foreach (var item in App.CarrelloVM.ActiveCarrello.Ordini)
                            {
                                Importi.AddRange(PreventivoManager.GetListaImportiDettOrd(item));
                            }
                            // x advances only when a record's format id equals that of Importi[x],
                            // and a record that does not match is skipped without advancing.
                            // Example: rows 5 and 7 with records 5, 9, 7 fill row 5, skip 9 and
                            // fill row 7.
                            int x = 0;
                            foreach (var item in FormatiPreventivo)
                            {
                                if (item.Trim()=="")
	                            {
		                            continue;
	                            }
                                string[] dati = item.Trim().Split('|');
                                if (x<Importi.Count)
                                {
                                    if (Importi[x].IDFormato.ToString() == dati[0])
                                    {
                                        Importi[x].PromoJS= null;
                                        double ImportoNetto = 0;
                                        // Amounts use a dot as decimal separator and are parsed
                                        // with the invariant culture; on failure the value stays 0.
                                        double.TryParse(dati[1], NumberStyles.Float, CultureInfo.InvariantCulture, out ImportoNetto);
                                        Importi[x].ImportoNetto = ImportoNetto;
                                        ImportoNetto = 0;
                                        double.TryParse(dati[2], NumberStyles.Float, CultureInfo.InvariantCulture, out ImportoNetto);
                                        Importi[x].Sconto = ImportoNetto;
                                        // A matched record with fewer than four fields throws
                                        // here, and the outer catch shows it as the error.
                                        if (dati[3]!="")
                                        {
                                            Importi[x].PromoJS = JsonConvert.DeserializeObject<PromoJson>(dati[3].Replace("░" , "#"));

                                        }
                                        x++;
                                    }
                                }
                                // Records with this format id add their discount to TotScontoGift
                                // whether or not they matched a row; an unparsable discount adds
                                // 0.
                                if (dati[0] == "13173")//Gift ha formato irregolare
                                {
                                    double scontogift;
                                    App.LastPreventivo.TotScontoGift += double.TryParse(dati[2], NumberStyles.Float, CultureInfo.InvariantCulture, out scontogift) ?  scontogift : 0;
                                }

                            }
                            foreach (Ordine item in App.CarrelloVM.ActiveCarrello.Ordini)
                            {
                                // Orders whose recomputed total equals their gross amount rounded
                                // to two decimals get MostraImporti(false, false).
                                if (0 + item.CalcolaImportoGenerale() == Math.Round(item.ImportoDettordine.ImportoLordo,2))
                                {
                                    item.MostraImporti(false , false);
                                }
                            }
                        }
                        // Set from the server amount here, then overwritten below with the amount
                        // net of the prepaid share.
                        this.PrezzoDaPagare = e.Result.Importo;
                        App.CarrelloVM.Importo = PrezzoDaPagare;
                        App.MySettings.utenteManager.CreditoPrepagato = e.Result.CreditoPrepagato;
                        App.MySettings.utenteManager.ScadenzaPrepagato = e.Result.DataScadenzaPrepagato;

                        PreventivoEsitoClient preventivoEsito = new PreventivoEsitoClient()
                        {
                             CodiceEsitoPromo = e.Result.CodiceEsitoPromo,
                             CreditoPrepagato = e.Result.CreditoPrepagato,
                             DataScadenzaPrepagato = e.Result.DataScadenzaPrepagato,
                             DescEsitoPromo = e.Result.DescEsitoPromo,
                             Esito = e.Result.Esito,
                             ExtensionData = e.Result.ExtensionData,
                             FormatiPreventivo = e.Result.FormatiPreventivo,
                             IDTipoSpeseSpedizione = e.Result.IDTipoSpeseSpedizione,
                             Importo = e.Result.Importo,
                             ImportoClient = e.Result.Importo,
                             PrezzoNoSconto = e.Result.PrezzoNoSconto,
                             PudoOK = e.Result.PudoOK,
                             QuotaPrepagato = e.Result.QuotaPrepagato,
                             QuotaPrepagatoClient = e.Result.QuotaPrepagato,
                             TotalePrepagato = e.Result.TotalePrepagato,
                             TotRimborso = e.Result.TotRimborso,
                             TotSconto =  e.Result.TotSconto,
                             SpeseSpediz=e.Result.SpeseSpediz
                        };
                        
                        // With UsaPrepagato "0" the prepaid share is zeroed, so ImportoCalcolato
                        // equals the full amount. An amount of 80 with a share of 30 gives 50 to
                        // pay, or 80 when prepaid credit is not used.
                        if (App.MySettings.DatiPagamento.UsaPrepagato == "0")
                        {
                            preventivoEsito.QuotaPrepagatoClient = 0;
                            preventivoEsito.PrepagatoIsVisible = false;
                        }
                        else
                        {
                            preventivoEsito.PrepagatoIsVisible = true;
                        }
                        this.PrezzoDaPagare = preventivoEsito.ImportoCalcolato;
                        // The window binds to this object, so the displayed values come from the
                        // reply through PreventivoEsitoClient.
                        this.DataContext = preventivoEsito;

                        App.LastPreventivo.CreditoPrepagato = e.Result.CreditoPrepagato;
                        App.LastPreventivo.DataScadenzaPrepagato = e.Result.DataScadenzaPrepagato;
                        App.LastPreventivo.Importo = e.Result.Importo;
                        App.LastPreventivo.PrezzoNoSconto = e.Result.PrezzoNoSconto;
                        App.LastPreventivo.PrezzoSiSconto = e.Result.PrezzoSiSconto;
                        App.LastPreventivo.SpeseSpediz = e.Result.SpeseSpediz;
                        App.LastPreventivo.TotRimborso = e.Result.TotRimborso;
                        // The gift discount summed from the records is excluded from the total
                        // discount kept in LastPreventivo.
                        App.LastPreventivo.TotSconto = e.Result.TotSconto - App.LastPreventivo.TotScontoGift;
                        // A shipping type that differs from the requested one is reported as
                        // changed, and posting is then disabled in LastPreventivo.
                        if ( App.MySettings.DatiPagamento.IDTipoSpedizione != e.Result.IDTipoSpeseSpedizione)
                        {
                            MessageBox.Show("La modalità di spedizione [POSTA] non può essere applicata al tuo ordine, è stata modificata con spedizione [CORRIERE]",  "Attenzione", MessageBoxButton.OK, MessageBoxImage.Information);
                            App.LastPreventivo.DisabilitaPosta = true;
                        }
                        // PudoOK 0 clears the pickup point with a warning. PudoOK 2 clears it too,
                        // with a warning only when idCourierField is 10.
                        if (App.MySettings.DatiPagamento.BRTPudo != null && e.Result.PudoOK == 0)
                        {
                            MessageBox.Show("Gli articoli nel tuo carrello non sono compatibili con la consegna presso il FermoPoint", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Warning);
                            App.MySettings.DatiPagamento.BRTPudo = null;
                        }
                        else if (App.MySettings.DatiPagamento.BRTPudo != null && e.Result.PudoOK==2)
                        {
                            if (App.MySettings.DatiPagamento.BRTPudo.idCourierField == 10 && e.Result.PudoOK == 2)
                            {
                                MessageBox.Show("Gli articoli nel tuo carrello non sono compatibili con la consegna presso il FermoPoint InPost", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Warning);
                            }
                            
                            App.MySettings.DatiPagamento.BRTPudo = null;
                        }
                        try
                        {
                            // Creates the prepaid data when it is missing. Existing data is
                            // updated only if the server total changed, with the share capped at
                            // the amount: a total of 50 and an amount of 80 give a share of 50.
                            // Any exception replaces it with an empty Prepagato and zeroes the
                            // totals in LastPreventivo.
                            if (App.MySettings.DatiPagamento.ValorePrepagato == null)
                            {
                                App.MySettings.DatiPagamento.ValorePrepagato = new TorvoLin.Manager.Prepagato
                                {
                                    TotalePrepagato = e.Result.TotalePrepagato,
                                    QuotaPrepagato = e.Result.QuotaPrepagato,
                                    UsaPrepagatoOK = (e.Result.TotalePrepagato > 0 && e.Result.QuotaPrepagato > 0) ? true : false
                                };
                            }
                            else if (App.MySettings.DatiPagamento.ValorePrepagato.TotalePrepagato != e.Result.TotalePrepagato)
                            {
                                App.MySettings.DatiPagamento.ValorePrepagato.TotalePrepagato = e.Result.TotalePrepagato;
                                App.MySettings.DatiPagamento.ValorePrepagato.QuotaPrepagato = (e.Result.Importo > e.Result.TotalePrepagato) ? e.Result.TotalePrepagato : e.Result.Importo;
                                App.MySettings.DatiPagamento.ValorePrepagato.UsaPrepagatoOK = (e.Result.TotalePrepagato > 0 && e.Result.QuotaPrepagato > 0) ? true : false;
                            }
                        }
                        catch
                        {
                            App.MySettings.DatiPagamento.ValorePrepagato = new TorvoLin.Manager.Prepagato();
                            App.LastPreventivo.TotalePrepagato = 0;
                            App.LastPreventivo.QuotaPrepagato = 0;
                        }
                      
                        App.LastPreventivo.ValorePrepagato = App.MySettings.DatiPagamento.ValorePrepagato;
                        App.LastPreventivo.IDSpedizione = e.Result.IDTipoSpeseSpedizione;
                        App.LastPreventivo.IDPagamento = datiPagamento.TipoPagamento;
                        #region check Contrassegno

                        this.txInfo.Text = "";
                        // Checks the cash-on-delivery limit, which applies only when
                        // CalcolaContrassegno returns iEsito 100. With a returned threshold of
                        // 250, a fee of 200 and 60 due, (250 - 200) - 60 = -10, so the order is
                        // refused as exceeding the limit by 10.
                        if (this.tipoPagamento == "CONTR")
                        {
                            var e2 = PreventivoManager.CalcolaContrassegno(datiUtente);
                            if (e2.iEsito == 100)
                            {
                                this.SogliaContrassegno = e2.SogliaImportoContr;
                                this.SpesaContrassegno = e2.SommaImportoContr;
                                var DiffImporto = (SogliaContrassegno - SpesaContrassegno) - this.PrezzoDaPagare;
                                if (DiffImporto < 0)
                                {
                                    throw new Exception("Attenzione non puoi ordinare in Contrassegno il tuo limite di spesa è " + SogliaContrassegno.ToString("C2") + " con quest'ordine superi il limite di " + (DiffImporto * -1).ToString("C2") + " per continuare cambia metodo di pagamento");
                                }
                            }

                        }
                        #endregion

                    }
                    else
                    {
                        throw new Exception("Errore nel calcolo del preventivo");
                    }
                }
                else
                {
                    throw new Exception("Errore nel calcolo del preventivo");
                }
            }
            catch (Exception ex)
            {
                // In waiting mode, the stored quote is also reset and the error shown in a message
                // box, since the window is about to close.
                brdtxInfo.Visibility = Visibility.Visible;
                if (attesacarello != null)
                {
                    App.LastPreventivo.ResetPreventivo(false);
                    System.Windows.MessageBox.Show(ex.Message, "Errore", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
                this.txInfo.Text = ex.Message;
                this.btOk.IsEnabled = false;

            }
            finally {
                // In waiting mode the window closes after every reply, successful or not.
                if (attesacarello != null)
                {
                   this.Close();
                 }
               }
           
        }       

        /// <summary>
        /// OK stays disabled from load until PreventivoCompleted re-enables it.
        /// </summary>
        private void window_Loaded(object sender, RoutedEventArgs e)
        {
            gridAttesa.SetBusyState(new InfoProgress(true,false));
            gridAttesa2.SetBusyState(new InfoProgress("Calcolo preventivo...", true));
            
            if (attesacarello != null)
            {
                attesacarello.SetBusyState(new InfoProgress(true, false));
               
            }
          

            this.txInfo.Text = "Calcolo preventivo in corso...";
            this.btOk.IsEnabled = false;

        }

        private void btAnnulla_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false; ;
        }

        /// <summary>
        /// Opens a ConfermaOrdine window with fixed arguments, including the amount 123456 and no
        /// sending type.
        /// </summary>
        private void provapag_Click(object sender, RoutedEventArgs e)
        {
            ConfermaOrdine po = new ConfermaOrdine();
            po.ShowDialogOk(123456, tagTipoInvio.Nessuno, App.MySettings.DatiPagamento, "");
        }
        /// <summary>
        /// Setting DialogResult closes the dialog with the login outcome, and a positive return
        /// code counts as success. Code -50 opens the profile dialog and, unless that returns
        /// false, logs in again, where only a negative code gives false. Code -10 reports an
        /// inactive account, and any other non-positive code gives false.
        /// </summary>
        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            int doLoginAttivaRetCode = App.MySettings.utenteManager.DoLogin(true , true);
            bool isok = (doLoginAttivaRetCode > 0);

            if (doLoginAttivaRetCode == -50)
            {
                MessageBox.Show("Completa i tuoi dati di registrazione inserendo tutti i dati necessari alla spedizione del tuo ordine");
                profiloutente pr = new profiloutente();
                App.MySettings.utenteManager.GetProfilo();
                isok = true;
                if (pr.ShowDialog()==false)
                {
                    isok = false;
                }
                if (isok)
	            {
                    doLoginAttivaRetCode = App.MySettings.utenteManager.DoLogin(true , true);
                    if (doLoginAttivaRetCode < 0)
                    {
                        isok = false;
                    }
                }
                

            }

            else if (doLoginAttivaRetCode == -10)//account non attivato
            {
                MessageBox.Show(this, "Ciao! Il tuo account non è ancora attivo.\r\n\r\nPer poter utilizzare al meglio i nostri servizi di stampa è necessario confermare il link di attivazione contenuto nell'email che ti è stata inviata precedentemente.\r\n\r\nAttivati per usufruire di tutti i nostri servizi e vantaggi", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Information);
                isok = false;
            }
            this.DialogResult = isok;



            
        }


        private void preventivoPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        /// <summary>
        /// Clears the waiting element's busy state however the window is closed.
        /// </summary>
        private void window_Closed(object sender, EventArgs e)
        {
            if (attesacarello != null)
            {
                attesacarello.SetBusyState(new InfoProgress(false));

            }
        }

       

       
    }
    /// <summary>
    /// Extends the service result with client-side values. ImportoCalcolato is ImportoClient minus
    /// QuotaPrepagatoClient, and PreventivoCompleted uses it as the amount due.
    /// </summary>
    internal class PreventivoEsitoClient : SolviMex.PreventivoEsito
    {
        public double QuotaPrepagatoClient { get; set; }
        public double ImportoClient { get; set; }
        public double ImportoCalcolato
        {
            get { return ImportoClient - QuotaPrepagatoClient; }
        }
        private bool prepagatoIsVisible;
        public bool PrepagatoIsVisible
        {
            get { return prepagatoIsVisible; }
            set { prepagatoIsVisible = value; }
        }
    }
}
