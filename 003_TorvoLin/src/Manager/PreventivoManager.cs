using CalroBex;
using CalroBex.LibriElement;
using CalroBex.StoreElement;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace TorvoLin.Manager
{
    /// <summary>
    /// Holds no instance state; the only shared state is the static PreventivoVetrinaEnd event and
    /// the values written back onto Ordine objects and utenteManager.
    /// </summary>
    public static class PreventivoManager
    {


        /// <summary>
        /// Converts the caller's CommonData.DatiUtente into the IxtaVo.SolviMex.DatiUtente shape
        /// field by field and forwards it. The outcome is delivered only through
        /// ChecFormatiCompleted, never through a return value.
        /// </summary>
        public static void CheckFormatiAsync(CommonData.DatiUtente datiUtenteCommon, List<IxtaVo.SolviMex.PreventivoDettOrdine> dettOrdini, EventHandler<IxtaVo.SolviMex.CheckFormatiAttiviCompletedEventArgs> ChecFormatiCompleted )
        {
                   
            IxtaVo.Utility.CheckFormatiAsync(
                new IxtaVo.SolviMex.DatiUtente
                {
                    IDUtente = datiUtenteCommon.IDUtente,
                    User = datiUtenteCommon.User,
                    Password = datiUtenteCommon.Password,
                    EmailGoogle = datiUtenteCommon.EmailGoogle,
                    NominativoGoogle = datiUtenteCommon.NominativoGoogle
                }, dettOrdini, ChecFormatiCompleted);               
        }

        /// <summary>
        /// Same credential conversion as CheckFormatiAsync, plus payment data, the row list and the
        /// voucher code. An empty string is always passed as the last argument to PreventivoAsync.
        /// The result arrives in PreventivoCompleted, which may be this class's private handler or
        /// one supplied by the caller.
        /// </summary>
        public static void CalcolaPreventivoAsync(CommonData.DatiUtente datiUtenteCommon, IxtaVo.SolviMex.DatiPagamento datiPagamento, List<IxtaVo.SolviMex.PreventivoDettOrdine> dettOrdini,EventHandler<IxtaVo.SolviMex.PreventivoV2CompletedEventArgs> PreventivoCompleted, string CodiceVoucher)
        {

            IxtaVo.Utility.PreventivoAsync(
                new IxtaVo.SolviMex.DatiUtente
                {
                    IDUtente = datiUtenteCommon.IDUtente,
                    User = datiUtenteCommon.User,
                    Password = datiUtenteCommon.Password,
                    EmailGoogle = datiUtenteCommon.EmailGoogle,
                    NominativoGoogle = datiUtenteCommon.NominativoGoogle
                }, datiPagamento, dettOrdini, PreventivoCompleted, CodiceVoucher, "");
        }

        /// <summary>
        /// Unlike the two methods above, this call is synchronous: it returns whatever
        /// InfoContrassegno returns for the converted credentials, with no handler involved.
        /// </summary>
        public static IxtaVo.SolviMex.EsitoContr CalcolaContrassegno(CommonData.DatiUtente datiUtenteCommon)
        {
            return(IxtaVo.Utility.InfoContrassegno(
                new IxtaVo.SolviMex.DatiUtente
                {
                    IDUtente = datiUtenteCommon.IDUtente,
                    User = datiUtenteCommon.User,
                    Password = datiUtenteCommon.Password,
                    EmailGoogle = datiUtenteCommon.EmailGoogle,
                    NominativoGoogle = datiUtenteCommon.NominativoGoogle
                }));
        }
                

        /// <summary>
        /// Raised only by PreventivoCompleted: once with EventArgsPreventivo carrying the result on
        /// success, or with null event args on any failure. Subscribers must therefore check e for
        /// null before reading Preventivo. Because the event is static, a handler stays attached,
        /// and its target stays referenced, until it is explicitly removed.
        /// </summary>
        public static event EventHandler<EventArgsPreventivo> PreventivoVetrinaEnd;

        /// <summary>
        /// Async quote for a single order. The result goes to the private PreventivoCompleted
        /// handler, so callers learn the outcome by subscribing to PreventivoVetrinaEnd before
        /// calling.
        /// </summary>
        public static void CalcolaPreventivoComposer(Ordine ord)
        {
       
            List<IxtaVo.SolviMex.PreventivoDettOrdine> dettOrdini = GetListaPreventiviDettOrd(ord);
            if (dettOrdini.Count > 0)
            {
                // Fixed payment defaults shared by all three async entry points: TipoPagamento
                // "CC", no alternative address and shipping type 0. The real payment data is used
                // only by the modal methods, which read it from ClientDatiPagamento.
                var datiPagamento = new IxtaVo.SolviMex.DatiPagamento { TipoPagamento = "CC", HasIndirizzoAlternativo = false, IDTipoSpedizione = 0 };
                CalcolaPreventivoAsync(
                    new CommonData.DatiUtente
                    {
                        IDUtente = App.MySettings.utenteManager.GetIDUtente(),
                        User = App.MySettings.utenteManager.GetUser(),
                        Password = App.MySettings.utenteManager.GetPasswordCrypt(),
                        EmailGoogle = App.MySettings.utenteManager.GetEmailGoogleCrypt(),
                        NominativoGoogle = App.MySettings.utenteManager.GetNominativoGoogle()
                    }, datiPagamento, dettOrdini,
                    PreventivoCompleted, "");
            }
                       
        }

        /// <summary>
        /// Cart-wide async quote. The caller's handler receives the result directly, so
        /// PreventivoVetrinaEnd is not raised and prepaid credit is not updated on this path.
        /// </summary>
        public static void CalcolaPreventivo(System.EventHandler<IxtaVo.SolviMex.PreventivoV2CompletedEventArgs> PreventivoCompletedCheck)
        {
                    
            List<IxtaVo.SolviMex.PreventivoDettOrdine> dettOrdini = new List<IxtaVo.SolviMex.PreventivoDettOrdine>();
            List<IxtaVo.SolviMex.PreventivoDettOrdine> dettOrdini2;

            // Each order may contribute zero rows (when skipped), its own rows, or its own rows
            // followed by its insert's rows.
            foreach (Ordine ord in App.CarrelloVM.ActiveCarrello.Ordini)
            {
                bool Inserisci = false;
                              
                if (ord.FormatoType == CommonData.TipoFormato.PageBook)
                {
                    if (ord.FileLibro != null && !String.IsNullOrEmpty(ord.FileLibro.FileName))
                    {
                        // Re-reads the saved project so the page counts used for pricing match the
                        // file. An unreadable project skips this order silently, whereas
                        // AvviaFormPreventivoCarrello aborts the whole quote in the same
                        // situation.
                        Libro libro = LibroManager.ReadFromXML(ord.FileLibro.FileName, false);
                        if (libro == null) continue;

                        // These assignments change the Ordine held in the cart, so the refreshed
                        // counts outlive this call.
                        ord.NumeroPagineLibro = libro.PagineCompilate;
                        ord.NumeroPagineCompilate = libro.NumeroPagineCompilate();
                        ord.IsCopertinaCompilata = libro.IsCopertinaCompilata;
                        ord.CopertinaPresenteCompilata= libro.CopertinaPresenteCompilata();

                    }
                    
                    // A PageBook with neither compiled pages nor book pages is left out
                    // completely, insert included.
                    if (ord.NumeroPagineCompilate == 0 && ord.NumeroPagineLibro == 0) continue;

                    // Inclusion flags are tri-state: null counts as included, otherwise the stored
                    // bool decides. The same rule is repeated for every optional sub-order in this
                    // class.
                    if (!ord.OrdineInsertoInserito.HasValue)
                        Inserisci = true;
                    else Inserisci = ord.OrdineInsertoInserito.Value;

                    if (ord.OrdineInserto != null && Inserisci)
                    {
                        // An empty insert causes `continue`, which skips the parent order as well,
                        // not just the insert.
                        if (ord.OrdineInserto.NumeroPagineCompilate == 0 && ord.OrdineInserto.NumeroPagineLibro == 0) continue;
                    }
                }

                
                // Builder rows for the order itself. Its insert is never produced by
                // GetListaPreventiviDettOrd and is added separately below.
                dettOrdini2 = GetListaPreventiviDettOrd(ord);
                dettOrdini.AddRange(dettOrdini2);

                // Recomputed here because the earlier computation ran only for PageBook orders,
                // yet the insert check applies to every format type.
                Inserisci = false;
                if (!ord.OrdineInsertoInserito.HasValue)
                    Inserisci = true;
                else Inserisci = ord.OrdineInsertoInserito.Value;

                if (ord.OrdineInserto != null && Inserisci)
                {
                    // The insert's NumeroCopie is overwritten with the parent's before building,
                    // so the insert is always quoted for the same number of copies, e.g. parent at
                    // 3 copies makes the insert 3. This change persists on the cart order.
                    ord.OrdineInserto.NumeroCopie = ord.NumeroCopie;
                    dettOrdini2 = GetListaPreventiviDettOrd(ord.OrdineInserto);
                    dettOrdini.AddRange(dettOrdini2);
                }
              
            }

            // If every order was skipped, nothing is sent and PreventivoCompletedCheck is never
            // called, so callers must not wait on it unconditionally.
            if (dettOrdini.Count > 0)
            {
                var datiPagamento = new IxtaVo.SolviMex.DatiPagamento { TipoPagamento = "CC", HasIndirizzoAlternativo = false, IDTipoSpedizione = 0 };

                CalcolaPreventivoAsync(
                    new CommonData.DatiUtente
                    {
                        IDUtente = App.MySettings.utenteManager.GetIDUtente(),
                        User = App.MySettings.utenteManager.GetUser(),
                        Password = App.MySettings.utenteManager.GetPasswordCrypt(),
                        EmailGoogle = App.MySettings.utenteManager.GetEmailGoogleCrypt(),
                        NominativoGoogle = App.MySettings.utenteManager.GetNominativoGoogle()
                    }, datiPagamento, dettOrdini,
                    PreventivoCompletedCheck,"");
            }
                       
        }

        /// <summary>
        /// Quotes a single format from raw numbers without any Ordine. NumeroPagine is sent as
        /// NumStampe and NumFiles is 0. IDClient is left at its default here, whereas builder rows
        /// set it to 1.
        /// </summary>
        public static void CalcolaPreventivoVetrina(int IDFormato, int NumeroCopie, int NumeroPagine, string ScriptFormato="")
        {
            List<IxtaVo.SolviMex.PreventivoDettOrdine> dettOrdini = new List<IxtaVo.SolviMex.PreventivoDettOrdine>();


            IxtaVo.SolviMex.PreventivoDettOrdine dettOrdine;

            // ScriptFormato defaults to an empty string when the caller omits it.
            dettOrdine = new IxtaVo.SolviMex.PreventivoDettOrdine { IDFormato = IDFormato, NumCopie = NumeroCopie, NumFiles = 0, NumStampe=NumeroPagine, ScriptFormato = ScriptFormato };
            dettOrdini.Add(dettOrdine);
                          
            if (dettOrdini.Count > 0)
            {
                var datiPagamento = new IxtaVo.SolviMex.DatiPagamento { TipoPagamento = "CC", HasIndirizzoAlternativo = false, IDTipoSpedizione = 0 };

                CalcolaPreventivoAsync(
                    new CommonData.DatiUtente
                    {
                        IDUtente = App.MySettings.utenteManager.GetIDUtente(),
                        User = App.MySettings.utenteManager.GetUser(),
                        Password = App.MySettings.utenteManager.GetPasswordCrypt(),
                        EmailGoogle = App.MySettings.utenteManager.GetEmailGoogleCrypt(),
                        NominativoGoogle = App.MySettings.utenteManager.GetNominativoGoogle()
                    }, datiPagamento, dettOrdini,
                    PreventivoCompleted, "");
            }
        }

        /// <summary>
        /// Completion handler for CalcolaPreventivoComposer and CalcolaPreventivoVetrina. Every
        /// failure is funnelled into the catch block, so subscribers see exactly one of two shapes:
        /// args with a result, or null args.
        /// </summary>
        private static void PreventivoCompleted(object sender, IxtaVo.SolviMex.PreventivoV2CompletedEventArgs e)
        {
            try
            {

                if (e != null)
                {
                    if (e.Result != null)
                    {
                        // Prepaid credit and its expiry are stored before the event is raised, so
                        // subscribers already see the updated values on utenteManager.
                        App.MySettings.utenteManager.CreditoPrepagato = e.Result.CreditoPrepagato;
                        App.MySettings.utenteManager.ScadenzaPrepagato= e.Result.DataScadenzaPrepagato;

                        PreventivoVetrinaEnd?.Invoke(null, new EventArgsPreventivo
                        {
                            Preventivo = e.Result
                        });
                    }
                    else
                    {
                        // Throwing here is only a way to reach the shared catch block; the message
                        // text is never read there.
                        throw new Exception("Errore nel calcolo del preventivo");
                    }
                }
                else
                {
                    // A null e takes the same failure route as a null Result.
                    throw new Exception("Errore nel calcolo del preventivo");
                }

            }
            catch (Exception)
            {
                // Any exception thrown by a subscriber during the success Invoke also lands here.
                // That causes a second raise of the event, this time with null args.
                PreventivoVetrinaEnd?.Invoke(null, null);
            }

        }

        /// <summary>
        /// Modal quote for one order. It returns true only when the dialog result is true. Importo
        /// is taken from the form whenever the form was opened, whatever the dialog outcome, and is
        /// set to 0 when no form is shown.
        /// </summary>
        public static bool AvviaFormPreventivoOrdine(ClientDatiPagamento clientDatiPagamento, Ordine ord, out double Importo)
        {
            
            // Payment data comes from the caller's ClientDatiPagamento instead of the fixed
            // defaults used by the async methods.
            IxtaVo.SolviMex.DatiPagamento datiPagamento = clientDatiPagamento.GetDatiPagamento();

            List<IxtaVo.SolviMex.PreventivoDettOrdine> dettOrdini = GetListaPreventiviDettOrd(ord);
            if (dettOrdini.Count > 0)
            {
                // Owned by the main window App.h5Main. The constructor argument is null here,
                // while the cart variant passes its attesacarello element.
                var formPreventivo = new Preventivo(null) { Owner = App.h5Main };
                // The first argument is false here; the cart methods pass the caller's IsPerOrdine
                // instead.
                bool? dialogResult = formPreventivo.OpenECalcolaPreventivo(false,
                    new CommonData.DatiUtente
                    {
                        IDUtente = App.MySettings.utenteManager.GetIDUtente(),
                        User = App.MySettings.utenteManager.GetUser(),
                        Password = App.MySettings.utenteManager.GetPasswordCrypt(),
                        EmailGoogle = App.MySettings.utenteManager.GetEmailGoogleCrypt(),
                        NominativoGoogle = App.MySettings.utenteManager.GetNominativoGoogle()
                    }, datiPagamento, dettOrdini);
                // Read after the dialog closes, so the value reflects the form's final state even
                // when the user cancelled.
                Importo = formPreventivo.Importo;

                // Both a null and a false dialog result map to false.
                if (dialogResult != null)
                {
                    if ((bool)dialogResult)
                    {
                        
                      return true;
                    }
                    else return false;
                }
                else return false;
            }
            Importo = 0;
            return false;
        }

        /// <summary>
        /// Turns one Ordine into pricing rows, always starting with the main-format row. Most
        /// accessory rows use ord.NumeroCopie, while the main row and the OrdineCopertina row use
        /// NumeroCopiePerCarrello. The method also writes to ord.OrdineFriend.NumeroCopie.
        /// </summary>
        private static List<IxtaVo.SolviMex.PreventivoDettOrdine> GetListaPreventiviDettOrd(Ordine ord)
        {
            List<IxtaVo.SolviMex.PreventivoDettOrdine> dettOrdini = new List<IxtaVo.SolviMex.PreventivoDettOrdine>();

            IxtaVo.SolviMex.PreventivoDettOrdine dettOrdine;

            // The main row carries the effective page count as NumStampe and ScriptTessile as the
            // format script. Every row built here sets IDClient to 1.
            dettOrdine = new IxtaVo.SolviMex.PreventivoDettOrdine { IDFormato = ord.IDFormatoOrdinabile, NumCopie = ord.NumeroCopiePerCarrello, NumFiles = 0, NumStampe = ord.GetNumeroPagineLibroEffettive(), IDClient = 1, ScriptFormato=ord.ScriptTessile };
            dettOrdini.Add(dettOrdine);

            //in caso di formato libro
            if (ord.FormatoType == CommonData.TipoFormato.PageBook)
            {
                // Accessory rows carry an ID, the parent's copy count and zero files and prints,
                // so they are priced per copy only.
                if (ord.IDFaceOffPers > 0)
                {
                    dettOrdine = new IxtaVo.SolviMex.PreventivoDettOrdine { IDFormato = ord.IDFaceOffPers, NumCopie = ord.NumeroCopie, NumFiles = 0, NumStampe = 0, IDClient = 1, ScriptFormato = ""};
                    dettOrdini.Add(dettOrdine);
                }

                if (ord.IDFInizialiFaceoff > 0)
                {
                    dettOrdine = new IxtaVo.SolviMex.PreventivoDettOrdine { IDFormato = ord.IDFInizialiFaceoff, NumCopie = ord.NumeroCopie, NumFiles = 0, NumStampe = 0, IDClient = 1, ScriptFormato = "" };
                    dettOrdini.Add(dettOrdine);
                }

                // A standard cover takes priority: the custom cover is considered only when
                // IDCopertina is not positive. Initials are priced only alongside a standard cover
                // and only when at least one of Nome1 or Nome2 is non-empty.
                if (ord.IDCopertina > 0)
                {
                    dettOrdine = new IxtaVo.SolviMex.PreventivoDettOrdine { IDFormato = ord.IDCopertina, NumCopie = ord.NumeroCopie, NumFiles = 0, NumStampe = 0, IDClient = 1, ScriptFormato = "" };
                    dettOrdini.Add(dettOrdine);

                    if (ord.IDFIniziali != 0 && (!String.IsNullOrEmpty(ord.Nome1) || !String.IsNullOrEmpty(ord.Nome2)))
                    {
                        dettOrdine = new IxtaVo.SolviMex.PreventivoDettOrdine { IDFormato = ord.IDFIniziali, NumCopie = ord.NumeroCopie, NumFiles = 0, NumStampe = 0, IDClient = 1, ScriptFormato = "" };
                        dettOrdini.Add(dettOrdine);
                    }
                }
                else if (ord.OrdineCopertinaPersonalizzata != null)
                {
                    // The custom cover row carries the ScriptFormato of
                    // OrdineCopertinaPersonalizzata.
                    dettOrdine = new IxtaVo.SolviMex.PreventivoDettOrdine { IDFormato = ord.OrdineCopertinaPersonalizzata.IDFormato, NumCopie = ord.NumeroCopie, NumFiles = 0, NumStampe = 0, IDClient = 1, ScriptFormato = ord.OrdineCopertinaPersonalizzata.ScriptFormato };
                    dettOrdini.Add(dettOrdine);
                }

                // Suitcase row, added only for a positive IDValigia, at the parent's copy count.
                if (ord.IDValigia > 0)
                {
                    dettOrdine = new IxtaVo.SolviMex.PreventivoDettOrdine { IDFormato = ord.IDValigia, NumCopie = ord.NumeroCopie, NumFiles = 0, NumStampe = 0, IDClient = 1, ScriptFormato = "" };
                    dettOrdini.Add(dettOrdine);
                }                

                // Each pocket book is priced on the parent's effective pages minus its master page
                // indices, e.g. 40 effective pages and 4 indices give NumStampe 36. Copies come
                // from the pocket itself, not from the parent order.
                foreach (Pocket lib in ord.LibriPocket)
                {
                    dettOrdine = new IxtaVo.SolviMex.PreventivoDettOrdine { IDFormato = lib.IdFormato, NumCopie = lib.Copie, NumFiles = 0, NumStampe = ord.GetNumeroPagineLibroEffettive()- (lib.IndiciPageBookMaster.Count), IDClient = 1 , ScriptFormato = "" };
                    dettOrdini.Add(dettOrdine);
                    
                    // The standard cover and the custom cover of a pocket are checked
                    // independently here, so both rows can be added. GetListaImportiDettOrd
                    // instead prefers the custom cover.
                    if (lib.IDCopertina > 0)
                    {
                        // This row leaves ScriptFormato at its default.
                        dettOrdine = new IxtaVo.SolviMex.PreventivoDettOrdine
                        {
                            IDFormato = lib.IDCopertina,
                            NumCopie = lib.Copie,
                            NumFiles = 0,
                            NumStampe = 0,
                            IDClient = 1
                        };
                        dettOrdini.Add(dettOrdine);
                    }
                    if (lib.CopertinaPersonalizzataPocket != null)
                    {
                        dettOrdine = new IxtaVo.SolviMex.PreventivoDettOrdine
                        {
                            IDFormato = lib.CopertinaPersonalizzataPocket.IDFormato,
                            NumCopie = lib.Copie,
                            NumFiles = 0,
                            NumStampe = 0,
                            IDClient = 1,
                            ScriptFormato = lib.CopertinaPersonalizzataPocket.ScriptFormato

                        };
                        dettOrdini.Add(dettOrdine);
                    }
                   
                }


                bool Inserisci = false;

                if (!ord.OrdineFriendInserito.HasValue)
                    Inserisci = true;
                else Inserisci = ord.OrdineFriendInserito.Value;

                // Friend copies are first raised to at least the parent's copies times CopieStep.
                // This change persists on the order.
                if (ord.OrdineFriend != null && Inserisci)
                {
                    // Example: parent NumeroCopie 2 and CopieStep 5 give a minimum of 10, so a
                    // friend order of 6 becomes 10 while 12 stays 12.
                    if (ord.OrdineFriend.NumeroCopie < ord.NumeroCopie * ord.OrdineFriend.Info.CopieStep)
                        ord.OrdineFriend.NumeroCopie = ord.NumeroCopie * ord.OrdineFriend.Info.CopieStep;

                    // The friend row always sends one print and no files.
                    dettOrdine = new IxtaVo.SolviMex.PreventivoDettOrdine { IDFormato = ord.OrdineFriend.IDFormato, NumCopie = ord.OrdineFriend.NumeroCopie, NumFiles = 0, NumStampe = 1, IDClient = 1, ScriptFormato = "" };
                    dettOrdini.Add(dettOrdine);
                }


                Inserisci = false;
                if (!ord.OrdineThankyouInserito.HasValue)
                    Inserisci = true;
                else Inserisci = ord.OrdineThankyouInserito.Value;
                if (ord.OrdineThankyou!=null && Inserisci)
                {
                    // The thank-you row is always priced as a single copy, with its file count and
                    // print count taken from the sub-order.
                    dettOrdine = new IxtaVo.SolviMex.PreventivoDettOrdine { IDFormato = ord.OrdineThankyou.IDFormato, NumCopie = 1, NumFiles = ord.OrdineThankyou.Files.Count, NumStampe = ord.OrdineThankyou.NumeroStampe, IDClient = 1, ScriptFormato = "" };
                    dettOrdini.Add(dettOrdine);
                }
              
                Inserisci = false;
                if (!ord.OrdineScatolaInserito.HasValue)
                    Inserisci = true;
                else Inserisci = ord.OrdineScatolaInserito.Value;

                if (ord.OrdineScatola != null && Inserisci)
                {
                    // The box row uses the parent's copy count. Its initials row below uses the
                    // box's own NumeroCopie and needs at least one of the two box names to be
                    // non-empty.
                    dettOrdine = new IxtaVo.SolviMex.PreventivoDettOrdine { IDFormato = ord.OrdineScatola.IDFormato, NumCopie = ord.NumeroCopie, NumFiles = ord.OrdineScatola.Files.Count, NumStampe = ord.OrdineScatola.NumeroStampe, IDClient = 1, ScriptFormato = "" };
                    dettOrdini.Add(dettOrdine);

                    if (ord.OrdineScatola.IDFInizialiScatola != 0)
                    {
                        if (!String.IsNullOrEmpty(ord.OrdineScatola.Nome1Scatola) || !String.IsNullOrEmpty(ord.OrdineScatola.Nome2Scatola))
                        {
                            dettOrdine = new IxtaVo.SolviMex.PreventivoDettOrdine { IDFormato = ord.OrdineScatola.IDFInizialiScatola, NumCopie = ord.OrdineScatola.NumeroCopie, NumFiles = 0, NumStampe = 0, IDClient = 1 , ScriptFormato = "" };
                            dettOrdini.Add(dettOrdine);
                        }
                    }
                }


                if (ord.OrdineCopertina != null)
                {
                    // The order-level cover sub-order is priced with the cart copy count and its
                    // own effective page count. No inclusion flag applies to it.
                    dettOrdine = new IxtaVo.SolviMex.PreventivoDettOrdine { IDFormato = ord.OrdineCopertina.IDFormato, NumCopie = ord.NumeroCopiePerCarrello, NumFiles = 0, NumStampe = ord.OrdineCopertina.GetNumeroPagineLibroEffettive(), IDClient = 1, ScriptFormato = "" };
                    dettOrdini.Add(dettOrdine);
                }

                // AccessorioFoil is dereferenced directly, so PageBook orders must have it set,
                // even when no foil is chosen (IDFoil 0).
                if (ord.AccessorioFoil.IDFoil > 0)
                {
                    dettOrdine = new IxtaVo.SolviMex.PreventivoDettOrdine { IDFormato = ord.AccessorioFoil.IDFoil, NumCopie = ord.NumeroCopie, NumFiles = 0, NumStampe = 0, IDClient = 1, ScriptFormato = "" };
                    dettOrdini.Add(dettOrdine);
                }
            }

           

            //cornice
            if (ord.IDCornice > 0)
            {
                // Frame, glass and table stand rows apply to every format type, not only to
                // PageBook orders.
                dettOrdine = new IxtaVo.SolviMex.PreventivoDettOrdine { IDFormato = ord.IDCornice, NumCopie = ord.NumeroCopie, IDClient = 1, ScriptFormato = "" };
                // For Foto orders with exactly one file, the frame copies are raised to that
                // file's copies when larger, e.g. NumeroCopie 1 and a file with 4 copies give 4
                // framed copies.
                if (ord.Info.FormatoType == CommonData.TipoFormato.Foto)
                    if (ord.Files.Count == 1)
                        if (ord.Files[0].NumCopie > dettOrdine.NumCopie)
                            dettOrdine.NumCopie = ord.Files[0].NumCopie;
                // Files and prints are set after the conditional copy adjustment because the
                // initializer above leaves them out.
                dettOrdine.NumFiles = 0;
                dettOrdine.NumStampe = 0;
                dettOrdini.Add(dettOrdine);
            }
            //vetro sintetico
            if (ord.IDVetroSintetico > 0)
            {
                // Synthetic glass row, added only for a positive IDVetroSintetico and priced per
                // copy.
                dettOrdine = new IxtaVo.SolviMex.PreventivoDettOrdine { IDFormato = ord.IDVetroSintetico, NumCopie = ord.NumeroCopie, NumFiles = 0, NumStampe = 0, IDClient = 1, ScriptFormato = ""  };
                dettOrdini.Add(dettOrdine);
            }

            // Table stand row, added only for a positive IDSupportoTavolo and priced per copy.
            if (ord.IDSupportoTavolo > 0)
            {
                dettOrdine = new IxtaVo.SolviMex.PreventivoDettOrdine { IDFormato = ord.IDSupportoTavolo, NumCopie = ord.NumeroCopie, NumFiles = 0, NumStampe = 0, IDClient = 1, ScriptFormato = "" };
                dettOrdini.Add(dettOrdine);
            }

            return dettOrdini;
        }

 
        /// <summary>
        /// Collects the order's Importo members that correspond to the rows
        /// GetListaPreventiviDettOrd would build, stamping each with the matching format ID. Unlike
        /// that builder, it also includes the insert's Importo. Cover initials here depend only on
        /// IDFIniziali and the names, not on a standard cover being present.
        /// </summary>
        public static List<Importo> GetListaImportiDettOrd(Ordine ord)
        {
            List<Importo> importiDettOrdini = new List<Importo>();
           
            
            // The main amount is always the first entry in the list.
            importiDettOrdini.Add(ord.ImportoDettordine);
            ord.ImportoDettordine.IDFormato = ord.IDFormatoOrdinabile;
            

            //in caso di formato libro
            if (ord.FormatoType == CommonData.TipoFormato.PageBook)
            {
                if (ord.IDFaceOffPers > 0)
                {
                    importiDettOrdini.Add(ord.ImportoFaceOff);
                    ord.ImportoFaceOff.IDFormato = ord.IDFaceOffPers;
                }
                if (ord.IDFInizialiFaceoff > 0)
                {
                    importiDettOrdini.Add(ord.ImportoInizialiFaceoff);
                    ord.ImportoInizialiFaceoff.IDFormato = ord.IDFInizialiFaceoff;
                }

                // Same cover priority as the row builder: the standard cover wins and the custom
                // cover is used only otherwise.
                if (ord.IDCopertina > 0)
                {
                    importiDettOrdini.Add(ord.ImportoCopertina);
                    ord.ImportoCopertina.IDFormato = ord.IDCopertina;
                }
                else if (ord.OrdineCopertinaPersonalizzata!=null)
                {
                    ord.ImportoCopertinaPersonalizzata.IDFormato = ord.OrdineCopertinaPersonalizzata.IDFormato;
                    importiDettOrdini.Add(ord.ImportoCopertinaPersonalizzata);
                }

                // Uses `> 0` and sits outside the cover branch, so initials are listed even for an
                // order that uses a custom cover.
                if (ord.IDFIniziali > 0)
                {
                    if (!String.IsNullOrEmpty(ord.Nome1) || !string.IsNullOrEmpty(ord.Nome2)) {
                        importiDettOrdini.Add(ord.ImportoIniziali);
                        ord.ImportoIniziali.IDFormato = ord.IDFIniziali;
                    }
                }

                if (ord.IDValigia > 0)
                {
                    importiDettOrdini.Add(ord.ImportoValigia);
                    ord.ImportoValigia.IDFormato = ord.IDValigia;
                }

                // For pocket books the custom cover is preferred over IDCopertina. Both cases
                // reuse the same lib.ImportoCopertina object, so at most one cover amount appears
                // per pocket.
                foreach (Pocket lib in ord.LibriPocket)
                {
                    lib.ImportoPocket.IDFormato = lib.IdFormato;
                    importiDettOrdini.Add(lib.ImportoPocket);

                    if (lib.CopertinaPersonalizzataPocket != null)
                    {
                        lib.ImportoCopertina.IDFormato = lib.CopertinaPersonalizzataPocket.IDFormato;
                        importiDettOrdini.Add(lib.ImportoCopertina);
                    }
                    else if (lib.IDCopertina > 0)
                    {
                        lib.ImportoCopertina.IDFormato = lib.IDCopertina;
                        importiDettOrdini.Add(lib.ImportoCopertina);
                    }
                }

                //insert
                bool Inserisci = false;
                // The same tri-state inclusion rule as the row builder, applied to the insert; the
                // row builder leaves this step to its callers.
                if (!ord.OrdineInsertoInserito.HasValue)
                    Inserisci = true;
                else Inserisci = ord.OrdineInsertoInserito.Value;
                if (ord.OrdineInserto != null && Inserisci)
                {
                    ord.OrdineInserto.ImportoDettordine.IDFormato = ord.OrdineInserto.IDFormato;
                    importiDettOrdini.Add(ord.OrdineInserto.ImportoDettordine);
                }



                
                //friend
                Inserisci = false;
                if (!ord.OrdineFriendInserito.HasValue)
                    Inserisci = true;
                else Inserisci = ord.OrdineFriendInserito.Value;
                if (ord.OrdineFriend != null && Inserisci)
                {
                    ord.OrdineFriend.ImportoDettordine.IDFormato = ord.OrdineFriend.IDFormato;
                    importiDettOrdini.Add(ord.OrdineFriend.ImportoDettordine);
                }

                //thank you
                Inserisci = false;
                if (!ord.OrdineThankyouInserito.HasValue)
                    Inserisci = true;
                else Inserisci = ord.OrdineThankyouInserito.Value;

                if (ord.OrdineThankyou != null && Inserisci)
                {
                    ord.OrdineThankyou.ImportoDettordine.IDFormato = ord.OrdineThankyou.IDFormato;
                    importiDettOrdini.Add(ord.OrdineThankyou.ImportoDettordine);
                }

                //scatola
                Inserisci = false;
                if (!ord.OrdineScatolaInserito.HasValue)
                    Inserisci = true;
                else Inserisci = ord.OrdineScatolaInserito.Value;

                if (ord.OrdineScatola != null && Inserisci)
                {
                    ord.OrdineScatola.ImportoDettordine.IDFormato = ord.OrdineScatola.IDFormato;
                    importiDettOrdini.Add(ord.OrdineScatola.ImportoDettordine);

                    // The box initials amount lives on the parent order (ImportoInizialiScatola),
                    // although its ID comes from the box sub-order.
                    if (ord.OrdineScatola.IDFInizialiScatola > 0)
                    {
                        if (!String.IsNullOrEmpty(ord.OrdineScatola.Nome1Scatola) || !String.IsNullOrEmpty(ord.OrdineScatola.Nome2Scatola))
                        {
                            importiDettOrdini.Add(ord.ImportoInizialiScatola);
                            ord.ImportoInizialiScatola.IDFormato = ord.OrdineScatola.IDFInizialiScatola;
                        }
                    }
                }
                if (ord.OrdineCopertina != null)
                {
                    ord.OrdineCopertina.ImportoDettordine.IDFormato = ord.OrdineCopertina.IDFormato;
                    importiDettOrdini.Add(ord.OrdineCopertina.ImportoDettordine);
                }
              
                //foil
                if (ord.AccessorioFoil.IDFoil > 0)
                {
                    importiDettOrdini.Add(ord.ImportoFoil);
                    ord.ImportoFoil.IDFormato = ord.AccessorioFoil.IDFoil;
                }

                
            }

            
            //cornice
            if (ord.IDCornice > 0)
            {
                importiDettOrdini.Add(ord.ImportoCornice);
                ord.ImportoCornice.IDFormato = ord.IDCornice;
            }

            //vetro sintetico
            if (ord.IDVetroSintetico > 0)
            {
                importiDettOrdini.Add(ord.ImportoVetroSintetico);
                ord.ImportoVetroSintetico.IDFormato = ord.IDVetroSintetico;
            }

            if (ord.IDSupportoTavolo > 0)
            {
                importiDettOrdini.Add(ord.ImportoSupportoTavolo);
                ord.ImportoSupportoTavolo.IDFormato = ord.IDSupportoTavolo;
            }

            return importiDettOrdini;
        }

        /// <summary>
        /// Row builder for a book described only by IDs and a page count. Book, cover and suitcase
        /// rows are fixed at one copy, and pocket rows use the full page count with no index
        /// subtraction. No IDClient or ScriptFormato is set. A null LibriPocket simply adds no
        /// pocket rows.
        /// </summary>
        private static List<IxtaVo.SolviMex.PreventivoDettOrdine> GetListaPreventiviDettOrdCreatoPerte(int idFormatoLibro,int NumeroPagineEffettivo, int idCopertina, int idValigia,Pockets LibriPocket)
        {
            List<IxtaVo.SolviMex.PreventivoDettOrdine> dettOrdini = new List<IxtaVo.SolviMex.PreventivoDettOrdine>();

            IxtaVo.SolviMex.PreventivoDettOrdine dettOrdine;

            dettOrdine = new IxtaVo.SolviMex.PreventivoDettOrdine { IDFormato = idFormatoLibro, NumCopie = 1, NumFiles = 0, NumStampe = NumeroPagineEffettivo};
            dettOrdini.Add(dettOrdine);

            if (idCopertina > 0)
            {
                dettOrdine = new IxtaVo.SolviMex.PreventivoDettOrdine { IDFormato = idCopertina, NumCopie = 1, NumFiles = 0, NumStampe = 0 };
                dettOrdini.Add(dettOrdine);
            }

            if (idValigia > 0)
            {
                dettOrdine = new IxtaVo.SolviMex.PreventivoDettOrdine { IDFormato = idValigia, NumCopie = 1, NumFiles = 0, NumStampe = 0 };
                dettOrdini.Add(dettOrdine);
            }

            if (LibriPocket != null)
            {
                foreach (Pocket lib in LibriPocket)
                {
                    dettOrdine = new IxtaVo.SolviMex.PreventivoDettOrdine { IDFormato = lib.IdFormato, NumCopie = lib.Copie, NumFiles = 0, NumStampe = NumeroPagineEffettivo };
                    dettOrdini.Add(dettOrdine);
                }
            }

            return dettOrdini;
        }

        /// <summary>
        /// Returns false as soon as any cart order lacks InfoGeneraliGraphics, and true otherwise,
        /// including for an empty cart.
        /// </summary>
        public static bool IsLoCreamoNoi()
        {
            foreach (Ordine ord in App.CarrelloVM.ActiveCarrello.Ordini)
            {
                if (ord.InfoGeneraliGraphics== null)
                {
                    return false;
                }
              
            }
            return true;
        }

        /// <summary>
        /// Modal cart-wide quote. On an unreadable project or an empty book it shows a message and
        /// returns false with Importo 0 before any form opens. This differs from CalcolaPreventivo,
        /// which silently skips such orders. attesacarello is forwarded to the Preventivo
        /// constructor.
        /// </summary>
        public static bool AvviaFormPreventivoCarrello(ClientDatiPagamento clientDatiPagamento, bool IsPerOrdine, out double Importo, FrameworkElement attesacarello=null)
        {
            IxtaVo.SolviMex.DatiPagamento datiPagamento = clientDatiPagamento.GetDatiPagamento();

            List<IxtaVo.SolviMex.PreventivoDettOrdine> dettOrdini = new List<IxtaVo.SolviMex.PreventivoDettOrdine>();

            List<IxtaVo.SolviMex.PreventivoDettOrdine> dettOrdini2;

            foreach (Ordine ord in App.CarrelloVM.ActiveCarrello.Ordini)
            {
                bool Inserisci = false;

                if (ord.FormatoType == CommonData.TipoFormato.PageBook)
                {
                    if (ord.FileLibro != null && !String.IsNullOrEmpty(ord.FileLibro.FileName))
                    {
                        // The page counts are refreshed from the saved file before validation, so
                        // an unsaved edit is not reflected in the check.
                        Libro libro = LibroManager.ReadFromXML(ord.FileLibro.FileName, false);
                        if (libro == null)
                        {
                            MessageBox.Show("Errore nel caricamento del progetto");
                            Importo = 0;
                            return false;
                        }

                        ord.NumeroPagineLibro = libro.PagineCompilate;
                        ord.NumeroPagineCompilate = libro.NumeroPagineCompilate();
                        ord.IsCopertinaCompilata = libro.IsCopertinaCompilata;
                        ord.CopertinaPresenteCompilata = libro.CopertinaPresenteCompilata();
                    }

                    // A book with neither compiled pages nor book pages stops the whole cart
                    // quote, not just this order.
                    if (ord.NumeroPagineCompilate == 0 && ord.NumeroPagineLibro == 0)
                    {
                        MessageBox.Show("Attenzione uno dei tuoi libri pesenta 0 pagine di 0 compilate\nApri la composizione scorri le pagine e fai salva");
                        Importo = 0;
                        return false;
                    }

                    if (!ord.OrdineInsertoInserito.HasValue)
                        Inserisci = true;
                    else Inserisci = ord.OrdineInsertoInserito.Value;

                    if (ord.OrdineInserto != null && Inserisci)
                    {
                        // The same zero-page rule applied to an included insert aborts the quote
                        // too.
                        if (ord.OrdineInserto.NumeroPagineCompilate == 0 && ord.OrdineInserto.NumeroPagineLibro == 0)
                        {
                            MessageBox.Show("Attenzione uno dei tuoi libri pesenta 0 pagine di 0 compilate\nApri la composizione scorri le pagine e fai salva");
                            Importo = 0;
                            return false;
                        }
                    }
                }

               
                dettOrdini2 = GetListaPreventiviDettOrd(ord);
                dettOrdini.AddRange(dettOrdini2);

                // Recomputed for all format types, because the PageBook block above may not have
                // run.
                Inserisci = false;
                if (!ord.OrdineInsertoInserito.HasValue)
                    Inserisci = true;
                else Inserisci = ord.OrdineInsertoInserito.Value;

                if (ord.OrdineInserto != null && Inserisci)
                {
                    // As in CalcolaPreventivo, the insert's copies are forced to match the
                    // parent's before its rows are built.
                    ord.OrdineInserto.NumeroCopie = ord.NumeroCopie;
                    dettOrdini2 = GetListaPreventiviDettOrd(ord.OrdineInserto);
                    dettOrdini.AddRange(dettOrdini2);
                }

                
            }
           

            // Reached with an empty list only when the cart has no orders; the method then returns
            // false with Importo 0.
            if (dettOrdini.Count > 0)
            {
                var formPreventivo = new Preventivo(attesacarello) { Owner = App.h5Main };
                bool? dialogResult = formPreventivo.OpenECalcolaPreventivo(IsPerOrdine,
                    new CommonData.DatiUtente
                    {
                        IDUtente = App.MySettings.utenteManager.GetIDUtente(),
                        User = App.MySettings.utenteManager.GetUser(),
                        Password = App.MySettings.utenteManager.GetPasswordCrypt(),
                        EmailGoogle = App.MySettings.utenteManager.GetEmailGoogleCrypt(),
                        NominativoGoogle = App.MySettings.utenteManager.GetNominativoGoogle()
                    }, datiPagamento, dettOrdini);
                // The form's amount is returned whether the user confirmed or cancelled.
                Importo = formPreventivo.Importo;
                if (dialogResult != null)
                {
                    if ((bool)dialogResult)
                    {
                        return true;
                    }
                    else return false;
                }
                else return false;
            }
            Importo = 0;
            return false;
        }

        /// <summary>
        /// Modal quote built from raw book parameters through GetListaPreventiviDettOrdCreatoPerte.
        /// The return and Importo rules match the other modal methods.
        /// </summary>
        public static bool AvviaFormPreventivoCarrelloCreatoPerte(ClientDatiPagamento clientDatiPagamento, bool IsPerOrdine, int idFormatoLibro, int NumeroPagineEffettivo, int idCopertina, int idValigia,Pockets LibriPocket, out double Importo)
        {
            IxtaVo.SolviMex.DatiPagamento datiPagamento = clientDatiPagamento.GetDatiPagamento();

            List<IxtaVo.SolviMex.PreventivoDettOrdine> dettOrdini = new List<IxtaVo.SolviMex.PreventivoDettOrdine>();

            // This list always has at least the book row, so the form is opened on every call.
            List<IxtaVo.SolviMex.PreventivoDettOrdine> dettOrdini2 = GetListaPreventiviDettOrdCreatoPerte(idFormatoLibro, NumeroPagineEffettivo, idCopertina, idValigia, LibriPocket);
            dettOrdini.AddRange(dettOrdini2);

            if (dettOrdini.Count > 0)
            {
                var formPreventivo = new Preventivo(null) { Owner = App.h5Main };
                bool? dialogResult = formPreventivo.OpenECalcolaPreventivo(IsPerOrdine,
                    new CommonData.DatiUtente
                    {
                        IDUtente = App.MySettings.utenteManager.GetIDUtente(),
                        User = App.MySettings.utenteManager.GetUser(),
                        Password = App.MySettings.utenteManager.GetPasswordCrypt(),
                        EmailGoogle = App.MySettings.utenteManager.GetEmailGoogleCrypt(),
                        NominativoGoogle = App.MySettings.utenteManager.GetNominativoGoogle()
                    }, datiPagamento, dettOrdini);
                Importo = formPreventivo.Importo;
                if (dialogResult != null)
                {
                    if ((bool)dialogResult)
                    {
                        return true;
                    }
                    else return false;
                }
                else return false;
            }
            Importo = 0;
            return false;
        }

    }
}
