/*
 * Sends orders to a remote service from a background thread and reports the result through an
 * event. A public call stores the user and payment data in fields, sets a flag that picks one of
 * two branches, and starts a single BackgroundWorker with the list of orders. In the send branch
 * the worker turns each order's files and optional extras into cart lines, posts them to a cart it
 * obtains first, and then places the order. In the other branch it uploads the photo list of an
 * existing order detail. The worker leaves its result in a shared field, which the completion
 * handler copies into the event arguments, so the fields must not change while a run is in
 * progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace IxtaVo.Ordine
{
    /// <summary>
    /// Holds one worker and one set of per-run fields, so only one order or update can be in flight
    /// at a time; starting another while the worker is busy makes RunWorkerAsync throw
    /// InvalidOperationException.
    /// </summary>
    public class OrdinaManager
    {
        /// <summary>
        /// Created once in the constructor and reused for every run. Its completion handler runs on
        /// the thread that started it when that thread has a synchronization context, as a Windows
        /// Forms UI thread does.
        /// </summary>
        private BackgroundWorker backWorker;
        /// <summary>
        /// Passed unchanged to the final order call and tested by the debug message. It starts at 1
        /// and only EffettuaOrdine replaces it, so ModificaOrdine leaves the last value in place.
        /// </summary>
        private Int32 correzione = 1;
        /// <summary>
        /// Chooses the branch in DoWork: true builds the cart and places the order, false updates
        /// the photos of an existing order detail. DoWork sets it back to true when it finishes
        /// without an exception.
        /// </summary>
        private bool invioordine = true;

        /// <summary>
        /// Result shared between the worker and the completion handler. Each public call replaces
        /// it with a fresh object before starting. The send branch replaces it again with the
        /// service reply only at its very end, so an exception before that point leaves the fresh
        /// object in place.
        /// </summary>
        private SolviMex.EsitoOrdine webEsitoOrdine;
        /// <summary>
        /// User data from the last public call, sent with the cart lookup, with every add-to-cart
        /// call and with the final order or update call.
        /// </summary>
        private SolviMex.DatiUtente datiUtente;
        /// <summary>
        /// Payment data used only by the final order call; ModificaOrdine does not reset it, so it
        /// keeps the previous run's value.
        /// </summary>
        private SolviMex.DatiPagamento datiPagamento;

        /// <summary>
        /// Raised from the completion handler with a copy of four result fields. When nothing is
        /// subscribed no event is raised and the result is not kept anywhere else.
        /// </summary>
        public event EventHandler<EsitoOrdine> OrdineComplete;

        public OrdinaManager()
        {
            this.backWorker = new BackgroundWorker();
            // The handlers are attached once here; attaching them again for each run would make
            // every handler fire once per attachment.
            this.backWorker.DoWork += new DoWorkEventHandler(backWorker_DoWork);
            this.backWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backWorker_RunWorkerCompleted);
        }

        /// <summary>
        /// Starts a full order: stores the correzione value, the user data and the payment data,
        /// clears any previous result and lets the worker build the cart and place the order. It
        /// returns at once, and the outcome arrives later through OrdineComplete.
        /// </summary>
        public void EffettuaOrdine(List<OrdineInfo> ordini, SolviMex.DatiUtente DatiUtente, SolviMex.DatiPagamento DatiPagamento, Int32 Correzione)
        {
            this.correzione = Correzione;
            this.invioordine = true;
            this.webEsitoOrdine = new SolviMex.EsitoOrdine();
            this.datiUtente = DatiUtente;
            this.datiPagamento = DatiPagamento;
            // The list is handed to the worker as its argument, so the caller should leave it
            // unchanged until OrdineComplete fires. The worker also sets IDSubDettOrdine back to
            // zero on these orders.
            this.backWorker.RunWorkerAsync(ordini);
        }
        /// <summary>
        /// Starts a photo update for an existing order. The list must hold at least one item,
        /// because the first order's IDs, page count, format and delete flag drive the whole
        /// update. An empty list throws here, on the caller's thread, before the worker starts.
        /// </summary>
        public void ModificaOrdine(List<OrdineInfo> ordini, SolviMex.DatiUtente DatiUtente)
        {
            this.invioordine = false;
            this.webEsitoOrdine = new SolviMex.EsitoOrdine();
            this.webEsitoOrdine.IDOrdine = ordini[0].IDOrdine;
            // Preset status. The worker overwrites it with the update reply when that call
            // returns, and the completion handler overwrites it with -1 on an exception.
            this.webEsitoOrdine.Esito = 5000;
            // Only the user data is replaced here; the correzione and payment fields keep their
            // previous values, but this branch does not read them.
            this.datiUtente = DatiUtente;
            this.backWorker.RunWorkerAsync(ordini);
        }

        /// <summary>
        /// Runs after DoWork ends, whether it returned or threw. An exception from the worker,
        /// including one thrown by a service call, is reported only as Esito -1; the message fields
        /// keep whatever the result object already held.
        /// </summary>
        void backWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if(e.Error != null)
            {
                this.webEsitoOrdine.Esito = -1;
            }

            if( this.OrdineComplete != null)
            {
                // The event gets a new object built from the service result, so subscribers never
                // hold the object the worker wrote into.
                this.OrdineComplete(this, new EsitoOrdine
                {
                    Esito = this.webEsitoOrdine.Esito,
                    IDOrdine = this.webEsitoOrdine.IDOrdine,
                    MessaggioErrore = this.webEsitoOrdine.MessaggioErrore,
                    MessaggioErroreWeb = this.webEsitoOrdine.MessaggioErroreWeb
                });
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. It reads the branch flag and the user and payment fields
        /// set by the public call, calls the service synchronously and leaves its result in
        /// webEsitoOrdine. Exceptions are not caught here; they reach the completion handler as
        /// e.Error.
        /// </summary>
        void backWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Receives the proxy address from the factory through its out parameter.
            string urlProxy = "";
            // Maximum number of page lines in one add-to-cart call; longer runs of page lines are
            // split into batches of this size.
            int pagination = 20;

            List<OrdineInfo> ordini = (List<OrdineInfo>)e.Argument;

            // The first argument is true unless a file named bypassproxy exists in the base
            // folder, so creating that file changes it to false for this run.
            var web = IxtaVo.WcfJalretixFactory.GetWcfJalretixService(!File.Exists(Path.Combine(CommonData.ZentazoPath.ZentazoFolderBase, "bypassproxy")), out urlProxy, "");

            if (this.invioordine)
            {
                // Web-format orders with a positive FormatoWebIDCarrello2Dett go to the cart
                // lookup as gadget details with their copy counts. Other orders are not part of
                // this array and reach the cart only through the lines built below.
                SolviMex.DettOrdineGadget[] dettaglio = ordini.Where(ord => ord.IsFormatoWeb && ord.FormatoWebIDCarrello2Dett > 0)
                    .Select(ord => new SolviMex.DettOrdineGadget() { IDDettCarrello = ord.FormatoWebIDCarrello2Dett, NumCopie = ord.NumeroCopie }).ToArray();

                // Every line built below carries this cart ID, so this call must return before any
                // line can be added.
                int idcarrello = web.H_GetOrCreateIDCarrelloV3(this.datiUtente.IDUtente, this.datiUtente, dettaglio);

                // Buffer reused for the lines of one block. It is cleared between blocks so that
                // no line is sent twice.
                List<SolviMex.Carrello2Dett> carrello2Dett = new List<SolviMex.Carrello2Dett>();
                SolviMex.Carrello2Dett Carrello2Dett;
                CommonData.FileTransferInfo fileInfo;

                foreach (OrdineInfo ordine in ordini)
                {
                    int parentAggiunge = 0;
                    int Parent = ordine.Parent;
                    // The index i counts every file, .xcpl files included, and becomes
                    // IndexPagina, so page indices can have gaps where .xcpl files sit between
                    // pages.
                    for (int i = 0; i < ordine.Files.Count; i++)
                    {
                        fileInfo = ordine.Files[i];

                        // .xcpl files are matched case-insensitively and kept out of the page
                        // lines. The custom cover, pocket cover and design box blocks look them up
                        // by name instead.
                        if (!(fileInfo.FileName.ToLower().EndsWith(".xcpl")))
                        {
                            Carrello2Dett = new SolviMex.Carrello2Dett();
                            Carrello2Dett.Parent = Parent + parentAggiunge;

                            // The page block moves the counter on its last page line, so .xcpl
                            // files after the pages do not leave the next block on the pages' Parent.
                            if (!ordine.Files.Skip(i + 1).Any(f => !f.FileName.ToLower().EndsWith(".xcpl")))
                            {
                                parentAggiunge++;
                            }

                            // Only the first page line of the order carries IDSubDettOrdine. The
                            // value is cleared on the order object right after, which also changes
                            // the caller's OrdineInfo.
                            if(ordine.IDSubDettOrdine != 0)
                            {
                                Carrello2Dett.IDDettFormatoGadgets = ordine.IDSubDettOrdine;
                                ordine.IDSubDettOrdine = 0;
                            }

                            Carrello2Dett.IndexPagina = i;

                            // These fields are filled the same way on every line of every block
                            // below, apart from IdFormato, IdFoto, NomeFile, NumCopie and the
                            // script.
                            Carrello2Dett.IDCarrello2 = idcarrello;
                            Carrello2Dett.IdFormato = ordine.IDFormato;
                            Carrello2Dett.IdFoto = fileInfo.IDFoto;
                            Carrello2Dett.NomeFile = Path.GetFileName(fileInfo.FileName);
                            Carrello2Dett.NumCopie = fileInfo.NumCopie;
                            Carrello2Dett.PixelWidth = (int)fileInfo.PixelWidth;
                            Carrello2Dett.PixelHeight = (int)fileInfo.PixelHeight;
                            Carrello2Dett.TipologiaBox = 0;
                            Carrello2Dett.tagIdentificativoOrdine = CommonData.Costanti.CARRELLO_IDENTIFICATIVO_ORDINE;
                            Carrello2Dett.ScriptFormato = "";

                            // Only the three Lab send types pass through as their numeric value;
                            // every other type is sent as -1.
                            if (fileInfo.TipoInvio == CommonData.tagTipoInvio.LabApp || fileInfo.TipoInvio == CommonData.tagTipoInvio.LabCorso || fileInfo.TipoInvio == CommonData.tagTipoInvio.LabNegozio)
                            {
                                Carrello2Dett.TipoInvio = (int)fileInfo.TipoInvio;
                            }
                            else
                            {
                                Carrello2Dett.TipoInvio = -1;
                            }

                            // ScriptTessile rides only on the line for file index 0. If the first
                            // file is an .xcpl file, no page line carries it.
                            if (!string.IsNullOrEmpty(ordine.ScriptTessile) && i == 0)
                            {
                                Carrello2Dett.ScriptFormato = ordine.ScriptTessile;
                            }


                            Carrello2Dett.pathFoto = "";
                            // Each page line reports NumeroPagineLibro, the same value for every
                            // file of the order.
                            Carrello2Dett.NumeroFogliProdotto = ordine.NumeroPagineLibro;
                            carrello2Dett.Add(Carrello2Dett);
                        }
                    }

                    // Lines without a photo ID are dropped before sending. Stepping i back after
                    // RemoveAt keeps the loop on the element that moved into the freed slot, so
                    // two photo-less lines in a row are both removed. The Parent offset already
                    // moved for these lines stays moved.
                    for (int i = 0; i < carrello2Dett.Count; i++)
                    {
                        if (carrello2Dett[i].IdFoto == 0)
                        {
                            carrello2Dett.RemoveAt(i);
                            i--;
                        }
                    }


                    // The number of batches is the line count divided by the batch size, rounded
                    // up. 45 lines give 45 / 20 = 2, plus one for the remainder of 5, so 3
                    // batches. 40 lines give exactly 2, and an empty list gives 0 and no call.
                    int totale = carrello2Dett.Count / pagination;
                    if ((carrello2Dett.Count % pagination) != 0)
                        totale++;

                    int Maxvalue = pagination;

                    for (int i = 0; i < totale; i++)
                    {
                        if ((i * pagination) + Maxvalue > carrello2Dett.Count)
                        {
                            Maxvalue = carrello2Dett.Count - (i * pagination);
                        }

                        web.H_AddToCarrelloV2(idcarrello, carrello2Dett.GetRange(i * pagination, Maxvalue).ToArray(), this.datiUtente);
                    }

                    // Emptied so that the page lines just sent do not go out again with the cover
                    // block.
                    carrello2Dett.Clear();

                    // Cover block. The cover line, its optional IDColoreCopertina line and its
                    // optional initials line are sent together in one call, and none of them
                    // carries a photo. NumeroFogliProdotto takes the copy count here, not the page
                    // count.
                    if(ordine.IDFormatoCopertina > 0)
                    {
                        Carrello2Dett = new SolviMex.Carrello2Dett();
                        Carrello2Dett.Parent = Parent + parentAggiunge;
                        parentAggiunge++;

                        Carrello2Dett.IndexPagina = 0;

                        Carrello2Dett.IDCarrello2 = idcarrello;
                        Carrello2Dett.IdFormato = ordine.IDFormatoCopertina;
                        Carrello2Dett.IdFoto = 0;
                        Carrello2Dett.NomeFile = "";
                        Carrello2Dett.NumCopie = ordine.NumeroCopie;
                        Carrello2Dett.PixelWidth = 0;
                        Carrello2Dett.PixelHeight = 0;
                        Carrello2Dett.TipologiaBox = 0;
                        Carrello2Dett.tagIdentificativoOrdine = CommonData.Costanti.CARRELLO_IDENTIFICATIVO_ORDINE;
                        Carrello2Dett.ScriptFormato = "";
                        Carrello2Dett.pathFoto = "";
                        Carrello2Dett.NumeroFogliProdotto = ordine.NumeroCopie;

                        carrello2Dett.Add(Carrello2Dett);

                        // An IDColoreCopertina line is only sent when the order also has a cover.
                        if (ordine.IDColoreCopertina > 0)
                        {
                            Carrello2Dett = new SolviMex.Carrello2Dett();
                            Carrello2Dett.Parent = Parent + parentAggiunge;
                            parentAggiunge++;

                            Carrello2Dett.IndexPagina = 0;

                            Carrello2Dett.IDCarrello2 = idcarrello;
                            Carrello2Dett.IdFormato = ordine.IDColoreCopertina;
                            Carrello2Dett.IdFoto = 0;
                            Carrello2Dett.NomeFile = "";
                            Carrello2Dett.NumCopie = ordine.NumeroCopie;
                            Carrello2Dett.PixelWidth = 0;
                            Carrello2Dett.PixelHeight = 0;
                            Carrello2Dett.TipologiaBox = 0;
                            Carrello2Dett.tagIdentificativoOrdine = CommonData.Costanti.CARRELLO_IDENTIFICATIVO_ORDINE;
                            Carrello2Dett.ScriptFormato = "";
                            Carrello2Dett.pathFoto = "";
                            Carrello2Dett.NumeroFogliProdotto = ordine.NumeroCopie;

                            carrello2Dett.Add(Carrello2Dett);

                            // ScriptDedica is attached to the IDColoreCopertina line, and only
                            // when that line exists.
                            if (!string.IsNullOrEmpty(ordine.ScriptDedica))
                            {
                                Carrello2Dett.ScriptFormato = ordine.ScriptDedica;
                            }
                        }

                        // The initials also depend on a cover being present, and they take
                        // ScriptIniziali as their format script.
                        if (ordine.IDFIniziali > 0)
                        {
                            Carrello2Dett = new SolviMex.Carrello2Dett();
                            Carrello2Dett.Parent = Parent + parentAggiunge;
                            parentAggiunge++;

                            Carrello2Dett.IndexPagina = 0;

                            Carrello2Dett.IDCarrello2 = idcarrello;
                            Carrello2Dett.IdFormato = ordine.IDFIniziali;
                            Carrello2Dett.IdFoto = 0;
                            Carrello2Dett.NomeFile = "";
                            Carrello2Dett.NumCopie = ordine.NumeroCopie;
                            Carrello2Dett.PixelWidth = 0;
                            Carrello2Dett.PixelHeight = 0;
                            Carrello2Dett.TipologiaBox = 0;
                            Carrello2Dett.tagIdentificativoOrdine = CommonData.Costanti.CARRELLO_IDENTIFICATIVO_ORDINE;
                            Carrello2Dett.ScriptFormato = ordine.ScriptIniziali;
                            Carrello2Dett.pathFoto = "";
                            Carrello2Dett.NumeroFogliProdotto = ordine.NumeroCopie;

                            carrello2Dett.Add(Carrello2Dett);
                        }

                        web.H_AddToCarrelloV2(idcarrello, carrello2Dett.ToArray(), this.datiUtente);
                    }

                    // Cleared whether or not the cover block ran, so the next block always starts
                    // from an empty buffer.
                    carrello2Dett.Clear();


                    // Custom cover. It takes the first .xcpl file of the order as its photo, or no
                    // photo when there is none, and it is sent in its own call.
                    if (ordine.IDFormatoCopertinaPrersonalizzata > 0)
                    {
                        fileInfo = ordine.Files.Where(x => x.FileName.ToLower().EndsWith(".xcpl")).FirstOrDefault();

                        Carrello2Dett = new SolviMex.Carrello2Dett();
                        Carrello2Dett.Parent = Parent + parentAggiunge;
                        parentAggiunge++;

                        Carrello2Dett.IndexPagina = 0;

                        Carrello2Dett.IDCarrello2 = idcarrello;
                        Carrello2Dett.IdFormato = ordine.IDFormatoCopertinaPrersonalizzata;
                        Carrello2Dett.IDDettFormatoGadgets = 0;
                            if (fileInfo != null)
                            {
                                Carrello2Dett.IdFoto = fileInfo.IDFoto;
                                Carrello2Dett.NomeFile = Path.GetFileName(fileInfo.FileName);
                            }
                            else
                            {
                                Carrello2Dett.IdFoto = 0;
                                Carrello2Dett.NomeFile = "";
                            }

                        Carrello2Dett.NumCopie = ordine.NumeroCopie;
                        Carrello2Dett.PixelWidth = 0;
                        Carrello2Dett.PixelHeight = 0;
                        Carrello2Dett.TipologiaBox = 0;
                        Carrello2Dett.tagIdentificativoOrdine = CommonData.Costanti.CARRELLO_IDENTIFICATIVO_ORDINE;
                        Carrello2Dett.ScriptFormato = ordine.ScriptCopertinaPrersonalizzata;
                        Carrello2Dett.pathFoto = "";
                        Carrello2Dett.NumeroFogliProdotto = ordine.NumeroCopie;
                        // The line is sent with the order's base Parent rather than the offset
                        // value assigned above, while the offset still advances, so the next block
                        // starts one value further on.
                        Carrello2Dett.Parent = Parent;
                        carrello2Dett.Add(Carrello2Dett);

                        web.H_AddToCarrelloV2(idcarrello, carrello2Dett.ToArray(), this.datiUtente);
                    }

                    carrello2Dett.Clear();

                    // IDFormatoValigia block: its line and an optional IDColoreValigia line go out
                    // together in one call.
                    if (ordine.IDFormatoValigia > 0)
                    {
                        Carrello2Dett = new SolviMex.Carrello2Dett();
                        Carrello2Dett.Parent = Parent + parentAggiunge;
                        parentAggiunge++;

                        Carrello2Dett.IndexPagina = 0;

                        Carrello2Dett.IDCarrello2 = idcarrello;
                        Carrello2Dett.IdFormato = ordine.IDFormatoValigia;
                        Carrello2Dett.IdFoto = 0;
                        Carrello2Dett.NomeFile = "";
                        Carrello2Dett.NumCopie = ordine.NumeroCopie;
                        Carrello2Dett.PixelWidth = 0;
                        Carrello2Dett.PixelHeight = 0;
                        Carrello2Dett.TipologiaBox = 0;
                        Carrello2Dett.tagIdentificativoOrdine = CommonData.Costanti.CARRELLO_IDENTIFICATIVO_ORDINE;
                        Carrello2Dett.ScriptFormato = "";
                        Carrello2Dett.pathFoto = "";
                            Carrello2Dett.NumeroFogliProdotto = ordine.NumeroCopie;

                        carrello2Dett.Add(Carrello2Dett);


                        if (ordine.IDColoreValigia > 0)
                        {
                            Carrello2Dett = new SolviMex.Carrello2Dett();
                            Carrello2Dett.Parent = Parent + parentAggiunge;
                            parentAggiunge++;

                            Carrello2Dett.IndexPagina = 0;

                            Carrello2Dett.IDCarrello2 = idcarrello;
                            Carrello2Dett.IdFormato = ordine.IDColoreValigia;
                            Carrello2Dett.IdFoto = 0;
                            Carrello2Dett.NomeFile = "";
                            Carrello2Dett.NumCopie = ordine.NumeroCopie;
                            Carrello2Dett.PixelWidth = 0;
                            Carrello2Dett.PixelHeight = 0;
                            Carrello2Dett.TipologiaBox = 0;
                            Carrello2Dett.tagIdentificativoOrdine = CommonData.Costanti.CARRELLO_IDENTIFICATIVO_ORDINE;
                            Carrello2Dett.ScriptFormato = "";
                            Carrello2Dett.pathFoto = "";
                            Carrello2Dett.NumeroFogliProdotto = ordine.NumeroCopie;

                            carrello2Dett.Add(Carrello2Dett);
                        }

                        web.H_AddToCarrelloV2(idcarrello, carrello2Dett.ToArray(), this.datiUtente);
                    }

                    carrello2Dett.Clear();

                    // IDFaceOffPers block. Its line is sent at once, and the IDFInizialiFaceoff
                    // line, if any, follows in a separate call after the buffer is cleared, so the
                    // two never share a request.
                    if (ordine.IDFaceOffPers > 0)
                    {
                        Carrello2Dett = new SolviMex.Carrello2Dett();
                        Carrello2Dett.Parent = Parent + parentAggiunge;
                        parentAggiunge++;

                        Carrello2Dett.IndexPagina = 0;

                        Carrello2Dett.IDCarrello2 = idcarrello;
                        Carrello2Dett.IdFormato = ordine.IDFaceOffPers;
                        Carrello2Dett.IdFoto = 0;
                        Carrello2Dett.NomeFile = "";
                        Carrello2Dett.NumCopie = ordine.NumeroCopie;
                        Carrello2Dett.PixelWidth = 0;
                        Carrello2Dett.PixelHeight = 0;
                        Carrello2Dett.TipologiaBox = 0;
                        Carrello2Dett.tagIdentificativoOrdine = CommonData.Costanti.CARRELLO_IDENTIFICATIVO_ORDINE;
                        Carrello2Dett.ScriptFormato = "";
                        Carrello2Dett.pathFoto = "";
                        Carrello2Dett.NumeroFogliProdotto = ordine.NumeroCopie;

                        carrello2Dett.Add(Carrello2Dett);

                        web.H_AddToCarrelloV2(idcarrello, carrello2Dett.ToArray(), this.datiUtente);

                        if (ordine.IDFInizialiFaceoff > 0)
                        {
                            carrello2Dett.Clear();

                            Carrello2Dett = new SolviMex.Carrello2Dett();
                            Carrello2Dett.Parent = Parent + parentAggiunge;
                            parentAggiunge++;

                            Carrello2Dett.IndexPagina = 0;

                            Carrello2Dett.IDCarrello2 = idcarrello;
                            Carrello2Dett.IdFormato = ordine.IDFInizialiFaceoff;
                            Carrello2Dett.IdFoto = 0;
                            Carrello2Dett.NomeFile = "";
                            Carrello2Dett.NumCopie = ordine.NumeroCopie;
                            Carrello2Dett.PixelWidth = 0;
                            Carrello2Dett.PixelHeight = 0;
                            Carrello2Dett.TipologiaBox = 0;
                            Carrello2Dett.tagIdentificativoOrdine = CommonData.Costanti.CARRELLO_IDENTIFICATIVO_ORDINE;
                            Carrello2Dett.ScriptFormato = ordine.ScriptInizialiFaceoff;
                            Carrello2Dett.pathFoto = "";
                            Carrello2Dett.NumeroFogliProdotto = ordine.NumeroCopie;

                            carrello2Dett.Add(Carrello2Dett);

                            web.H_AddToCarrelloV2(idcarrello, carrello2Dett.ToArray(), this.datiUtente);
                        }
                    }

                    carrello2Dett.Clear();

                    // A single line in which IDColoreCornice travels in IDDettFormatoGadgets
                    // instead of on a line of its own.
                    if (ordine.IDFormatoCornice > 0)
                    {
                        Carrello2Dett = new SolviMex.Carrello2Dett();
                        Carrello2Dett.Parent = Parent + parentAggiunge;
                        parentAggiunge++;

                        Carrello2Dett.IndexPagina = 0;

                        Carrello2Dett.IDCarrello2 = idcarrello;
                        Carrello2Dett.IdFormato = ordine.IDFormatoCornice;
                        Carrello2Dett.IDDettFormatoGadgets = ordine.IDColoreCornice;
                        Carrello2Dett.IdFoto = 0;
                        Carrello2Dett.NomeFile = "";
                        Carrello2Dett.NumCopie = ordine.NumeroCopie;
                        Carrello2Dett.PixelWidth = 0;
                        Carrello2Dett.PixelHeight = 0;
                        Carrello2Dett.TipologiaBox = 0;
                        Carrello2Dett.tagIdentificativoOrdine = CommonData.Costanti.CARRELLO_IDENTIFICATIVO_ORDINE;
                        Carrello2Dett.ScriptFormato = "";
                        Carrello2Dett.pathFoto = "";
                        Carrello2Dett.NumeroFogliProdotto = ordine.NumeroCopie;

                        carrello2Dett.Add(Carrello2Dett);

                        web.H_AddToCarrelloV2(idcarrello, carrello2Dett.ToArray(), this.datiUtente);
                    }

                    carrello2Dett.Clear();

                    // This line and the IDSupportoTavolo line below are single lines with the
                    // order's copy count, each sent alone in its own call.
                    if (ordine.IDVetroSintetico > 0)
                    {
                        Carrello2Dett = new SolviMex.Carrello2Dett();
                        Carrello2Dett.Parent = Parent + parentAggiunge;
                        parentAggiunge++;

                        Carrello2Dett.IndexPagina = 0;

                        Carrello2Dett.IDCarrello2 = idcarrello;
                        Carrello2Dett.IdFormato = ordine.IDVetroSintetico;
                        Carrello2Dett.IdFoto = 0;
                        Carrello2Dett.NomeFile = "";
                        Carrello2Dett.NumCopie = ordine.NumeroCopie;
                        Carrello2Dett.PixelWidth = 0;
                        Carrello2Dett.PixelHeight = 0;
                        Carrello2Dett.TipologiaBox = 0;
                        Carrello2Dett.tagIdentificativoOrdine = CommonData.Costanti.CARRELLO_IDENTIFICATIVO_ORDINE;
                        Carrello2Dett.ScriptFormato = "";
                        Carrello2Dett.pathFoto = "";
                        Carrello2Dett.NumeroFogliProdotto = ordine.NumeroCopie;

                        carrello2Dett.Add(Carrello2Dett);

                        web.H_AddToCarrelloV2(idcarrello, carrello2Dett.ToArray(), this.datiUtente);
                    }

                    carrello2Dett.Clear();

                    if (ordine.IDSupportoTavolo > 0)
                    {
                        Carrello2Dett = new SolviMex.Carrello2Dett();
                        Carrello2Dett.Parent = Parent + parentAggiunge;
                        parentAggiunge++;

                        Carrello2Dett.IndexPagina = 0;

                        Carrello2Dett.IDCarrello2 = idcarrello;
                        Carrello2Dett.IdFormato = ordine.IDSupportoTavolo;
                        Carrello2Dett.IdFoto = 0;
                        Carrello2Dett.NomeFile = "";
                        Carrello2Dett.NumCopie = ordine.NumeroCopie;
                        Carrello2Dett.PixelWidth = 0;
                        Carrello2Dett.PixelHeight = 0;
                        Carrello2Dett.TipologiaBox = 0;
                        Carrello2Dett.tagIdentificativoOrdine = CommonData.Costanti.CARRELLO_IDENTIFICATIVO_ORDINE;
                        Carrello2Dett.ScriptFormato = "";
                        Carrello2Dett.pathFoto = "";
                        Carrello2Dett.NumeroFogliProdotto = ordine.NumeroCopie;

                        carrello2Dett.Add(Carrello2Dett);

                        web.H_AddToCarrelloV2(idcarrello, carrello2Dett.ToArray(), this.datiUtente);
                    }

                    // Pockets. For each pocket the same page files are sent again under the
                    // pocket's own format and copy count, followed by that pocket's cover. The
                    // Parent offsets keep counting up from the blocks above, so every pocket gets
                    // new values.
                    if (ordine.LibriPocket.Count > 0)
                    {
                        carrello2Dett.Clear();
                        foreach (CalroBex.LibriElement.Pocket p in ordine.LibriPocket)
                        {
                            carrello2Dett.Clear();
                            for (int i = 0; i < ordine.Files.Count; i++)
                            {
                                fileInfo = ordine.Files[i];

                                if (!(fileInfo.FileName.ToLower().EndsWith(".xcpl")))
                                {
                                    Carrello2Dett = new SolviMex.Carrello2Dett();
                                    Carrello2Dett.Parent = Parent + parentAggiunge;

                                    // The same last-page test as in the main pages, so the
                                    // pocket's cover takes the next Parent value.
                                    if (!ordine.Files.Skip(i + 1).Any(f => !f.FileName.ToLower().EndsWith(".xcpl")))
                                    {
                                        parentAggiunge++;
                                    }

                                    Carrello2Dett.IndexPagina = i;
                                    Carrello2Dett.IDCarrello2 = idcarrello;

                                    // Pocket pages use the pocket's format and copies instead of
                                    // the order's. TipoInvio, IDDettFormatoGadgets and
                                    // ScriptTessile are not set on these lines.
                                    Carrello2Dett.IdFormato = p.IdFormato;
                                    Carrello2Dett.IdFoto = fileInfo.IDFoto;
                                    Carrello2Dett.NomeFile = Path.GetFileName(fileInfo.FileName);
                                    Carrello2Dett.NumCopie = p.Copie;
                                    Carrello2Dett.PixelWidth = (int)fileInfo.PixelWidth;
                                    Carrello2Dett.PixelHeight = (int)fileInfo.PixelHeight;
                                    Carrello2Dett.TipologiaBox = 0;
                                    Carrello2Dett.tagIdentificativoOrdine = CommonData.Costanti.CARRELLO_IDENTIFICATIVO_ORDINE;
                                    Carrello2Dett.ScriptFormato = "";

                                    // The line for file index 0 carries the pocket script: the
                                    // non-empty IndiciPageBookMaster entries joined by "|", then
                                    // "||" and XamlCopertina. Entries "3", "" and "7" with
                                    // XamlCopertina X give "3|7||X". With no non-empty entry the
                                    // script is "||X".
                                    if (i == 0)
                                    {
                                        string s = "";
                                        foreach (string st in p.IndiciPageBookMaster)
                                        {
                                            if (!string.IsNullOrEmpty(st))
                                            {
                                                s += st + "|";
                                            }
                                        }
                                        // Removes the trailing separator left by the loop. It is
                                        // skipped when nothing was added, so an empty string is
                                        // never shortened.
                                        if (s.Length > 0)
                                        {
                                            s = s.Remove(s.Length - 1);
                                        }

                                        Carrello2Dett.ScriptFormato += s;
                                        Carrello2Dett.ScriptFormato += "||" + p.XamlCopertina;
                                    }

                                    Carrello2Dett.pathFoto = "";
                                    // The pocket page count is NumeroPagineLibro minus the number
                                    // of IndiciPageBookMaster entries, empty entries included: 40
                                    // pages and 3 entries give 37.
                                    Carrello2Dett.NumeroFogliProdotto = ordine.NumeroPagineLibro - p.IndiciPageBookMaster.Count;
                                    carrello2Dett.Add(Carrello2Dett);
                                }
                            }

                            // The same removal of photo-less lines and the same batching as the
                            // main pages, done for each pocket.
                            for (int i = 0; i < carrello2Dett.Count; i++)
                            {
                                if (carrello2Dett[i].IdFoto == 0)
                                {
                                    carrello2Dett.RemoveAt(i);
                                    i--;
                                }
                            }

                            totale = carrello2Dett.Count / pagination;
                            if ((carrello2Dett.Count % pagination) != 0)
                                totale++;

                            // Reset for each pocket, because the previous pocket's last batch may
                            // have left it smaller than the batch size.
                            Maxvalue = pagination;

                            for (int i = 0; i < totale; i++)
                            {
                                if ((i * pagination) + Maxvalue > carrello2Dett.Count)
                                {
                                    Maxvalue = carrello2Dett.Count - (i * pagination);
                                }

                                web.H_AddToCarrelloV2(idcarrello, carrello2Dett.GetRange(i * pagination, Maxvalue).ToArray(), this.datiUtente);
                            }

                            carrello2Dett.Clear();

                            // A standard pocket cover takes precedence. The custom pocket cover is
                            // used only when IDCopertina is not set, and then it takes the pocket's
                            // own .xcpl file, numbered from 1 by its place in the list (for example
                            // "12gen002_coppers.xcpl" for the second pocket, format 12).
                            if (p.IDCopertina > 0)
                            {
                                Carrello2Dett = new SolviMex.Carrello2Dett();
                                Carrello2Dett.Parent = Parent + parentAggiunge;
                                parentAggiunge++;

                                Carrello2Dett.IndexPagina = 0;

                                Carrello2Dett.IDCarrello2 = idcarrello;
                                Carrello2Dett.IdFormato = p.IDCopertina;
                                Carrello2Dett.IdFoto = 0;
                                Carrello2Dett.NomeFile = "";
                                Carrello2Dett.NumCopie = p.Copie;
                                Carrello2Dett.PixelWidth = 0;
                                Carrello2Dett.PixelHeight = 0;
                                Carrello2Dett.TipologiaBox = 0;
                                Carrello2Dett.tagIdentificativoOrdine = CommonData.Costanti.CARRELLO_IDENTIFICATIVO_ORDINE;
                                Carrello2Dett.ScriptFormato = "";
                                Carrello2Dett.pathFoto = "";
                                Carrello2Dett.NumeroFogliProdotto = p.Copie;

                                carrello2Dett.Add(Carrello2Dett);

                                // An IDColoreCopertina line for the pocket is sent only together
                                // with a standard pocket cover, in the same call.
                                if (p.IDColoreCopertina > 0)
                                {
                                    Carrello2Dett = new SolviMex.Carrello2Dett();
                                    Carrello2Dett.Parent = Parent + parentAggiunge;
                                    parentAggiunge++;

                                    Carrello2Dett.IndexPagina = 0;

                                    Carrello2Dett.IDCarrello2 = idcarrello;
                                    Carrello2Dett.IdFormato = p.IDColoreCopertina;
                                    Carrello2Dett.IdFoto = 0;
                                    Carrello2Dett.NomeFile = "";
                                    Carrello2Dett.NumCopie = p.Copie;
                                    Carrello2Dett.PixelWidth = 0;
                                    Carrello2Dett.PixelHeight = 0;
                                    Carrello2Dett.TipologiaBox = 0;
                                    Carrello2Dett.tagIdentificativoOrdine = CommonData.Costanti.CARRELLO_IDENTIFICATIVO_ORDINE;
                                    Carrello2Dett.ScriptFormato = "";
                                    Carrello2Dett.pathFoto = "";
                                    Carrello2Dett.NumeroFogliProdotto = p.Copie;

                                    carrello2Dett.Add(Carrello2Dett);
                                }
                                web.H_AddToCarrelloV2(idcarrello, carrello2Dett.ToArray(), this.datiUtente);
                            }
                            else if (p.CopertinaPersonalizzataPocket != null)
                            {
                                // The pattern is compared with the lower-cased file name. Because
                                // IndexOf returns the first matching entry, the same pocket object
                                // listed twice would get the number of its first position.
                                fileInfo = ordine.Files.Where(x => x.FileName.ToLower().EndsWith(p.IdFormato + "gen" + (ordine.LibriPocket.IndexOf(p) + 1).ToString().PadLeft(3, '0') + "_coppers.xcpl")).FirstOrDefault();

                                Carrello2Dett = new SolviMex.Carrello2Dett();
                                Carrello2Dett.Parent = Parent + parentAggiunge;
                                parentAggiunge++;

                                Carrello2Dett.IndexPagina = 0;
                                Carrello2Dett.IDCarrello2 = idcarrello;

                                // The format and script come from CopertinaPersonalizzataPocket,
                                // and the copies come from the pocket, not from the order.
                                Carrello2Dett.IdFormato = p.CopertinaPersonalizzataPocket.IDFormato;
                                if (fileInfo != null)
                                {
                                    Carrello2Dett.IdFoto = fileInfo.IDFoto;
                                    Carrello2Dett.NomeFile = Path.GetFileName(fileInfo.FileName);
                                }
                                else
                                {
                                    Carrello2Dett.IdFoto = 0;
                                    Carrello2Dett.NomeFile = "";
                                }

                                Carrello2Dett.NumCopie = p.Copie;
                                Carrello2Dett.PixelWidth = 0;
                                Carrello2Dett.PixelHeight = 0;
                                Carrello2Dett.TipologiaBox = 0;
                                Carrello2Dett.tagIdentificativoOrdine = CommonData.Costanti.CARRELLO_IDENTIFICATIVO_ORDINE;
                                Carrello2Dett.ScriptFormato = p.CopertinaPersonalizzataPocket.ScriptFormato;

                                Carrello2Dett.pathFoto = "";
                                Carrello2Dett.NumeroFogliProdotto = p.Copie;

                                carrello2Dett.Add(Carrello2Dett);
                                web.H_AddToCarrelloV2(idcarrello, carrello2Dett.ToArray(), this.datiUtente);
                            }
                        }
                    }

                    carrello2Dett.Clear();

                    // IDFormatoFoil line: it carries ScriptFormatoFoil and is sent alone.
                    if (ordine.IDFormatoFoil > 0)
                    {
                        Carrello2Dett = new SolviMex.Carrello2Dett();
                        Carrello2Dett.Parent = Parent + parentAggiunge;
                        parentAggiunge++;

                        Carrello2Dett.IndexPagina = 0;

                        Carrello2Dett.IDCarrello2 = idcarrello;
                        Carrello2Dett.IdFormato = ordine.IDFormatoFoil;
                        Carrello2Dett.IdFoto = 0;
                        Carrello2Dett.NomeFile = "";
                        Carrello2Dett.NumCopie = ordine.NumeroCopie;
                        Carrello2Dett.PixelWidth = 0;
                        Carrello2Dett.PixelHeight = 0;
                        Carrello2Dett.TipologiaBox = 0;
                        Carrello2Dett.tagIdentificativoOrdine = CommonData.Costanti.CARRELLO_IDENTIFICATIVO_ORDINE;
                        Carrello2Dett.ScriptFormato = ordine.ScriptFormatoFoil;
                        Carrello2Dett.pathFoto = "";
                        Carrello2Dett.NumeroFogliProdotto = ordine.NumeroCopie;

                        carrello2Dett.Add(Carrello2Dett);

                        web.H_AddToCarrelloV2(idcarrello, carrello2Dett.ToArray(), this.datiUtente);
                    }

                    carrello2Dett.Clear();

                    // An accessory adds a line for the order's own format. With a design box set,
                    // that line takes its <IDFormatoScatolaDesign>scatola_coppers.xcpl file as its
                    // photo. Initials for the box go in the
                    // same call.
                    if (ordine.IsAccessorio)
                    {
                        Carrello2Dett = new SolviMex.Carrello2Dett();
                        Carrello2Dett.Parent = Parent + parentAggiunge;
                        parentAggiunge++;

                        Carrello2Dett.IndexPagina = 0;

                        Carrello2Dett.IDCarrello2 = idcarrello;
                        Carrello2Dett.IdFormato = ordine.IDFormato;
                        Carrello2Dett.IdFoto = 0;
                        Carrello2Dett.NomeFile = "";

                        // Without a matching design file the line carries no photo, the same as
                        // when no design box is set.
                        if (ordine.IDFormatoScatolaDesign > 0)
                        {
                            fileInfo = ordine.Files.Where(x => x.FileName.ToLower().EndsWith(ordine.IDFormatoScatolaDesign + "scatola_coppers.xcpl")).FirstOrDefault();
                            if(fileInfo != null)
                            {
                                Carrello2Dett.IdFoto = fileInfo.IDFoto;
                                Carrello2Dett.NomeFile = Path.GetFileName(fileInfo.FileName);
                            }
                            else
                            {
                                Carrello2Dett.IdFoto = 0;
                                Carrello2Dett.NomeFile = "";
                            }
                        }

                        Carrello2Dett.NumCopie = ordine.NumeroCopie;
                        Carrello2Dett.PixelWidth = 0;
                        Carrello2Dett.PixelHeight = 0;
                        Carrello2Dett.TipologiaBox = 0;
                        Carrello2Dett.tagIdentificativoOrdine = CommonData.Costanti.CARRELLO_IDENTIFICATIVO_ORDINE;
                        Carrello2Dett.ScriptFormato = "";
                        Carrello2Dett.pathFoto = "";
                        Carrello2Dett.NumeroFogliProdotto = ordine.NumeroCopie;

                        carrello2Dett.Add(Carrello2Dett);

                        // The IDFInizialiScatola line of an accessory goes out in the same call as
                        // the accessory line, with no photo of its own.
                        if (ordine.IDFInizialiScatola > 0)
                        {
                            Carrello2Dett = new SolviMex.Carrello2Dett();
                            Carrello2Dett.Parent = Parent + parentAggiunge;
                            parentAggiunge++;

                            Carrello2Dett.IndexPagina = 0;

                            Carrello2Dett.IDCarrello2 = idcarrello;
                            Carrello2Dett.IdFormato = ordine.IDFInizialiScatola;
                            Carrello2Dett.IdFoto = 0;
                            Carrello2Dett.NomeFile = "";
                            Carrello2Dett.NumCopie = ordine.NumeroCopie;
                            Carrello2Dett.PixelWidth = 0;
                            Carrello2Dett.PixelHeight = 0;
                            Carrello2Dett.TipologiaBox = 0;
                            Carrello2Dett.tagIdentificativoOrdine = CommonData.Costanti.CARRELLO_IDENTIFICATIVO_ORDINE;
                            Carrello2Dett.ScriptFormato = ordine.ScriptInizialiScatola;
                            Carrello2Dett.pathFoto = "";
                            Carrello2Dett.NumeroFogliProdotto = ordine.NumeroCopie;

                            carrello2Dett.Add(Carrello2Dett);
                        }

                        web.H_AddToCarrelloV2(idcarrello, carrello2Dett.ToArray(), this.datiUtente);
                    }
                    else
                    {
                        // Without an accessory, the IDFInizialiScatola line is still sent, alone
                        // in its call, and here it takes the design file as its photo when one is
                        // found.
                        carrello2Dett.Clear();

                        if (ordine.IDFInizialiScatola > 0)
                        {
                            Carrello2Dett = new SolviMex.Carrello2Dett();
                            Carrello2Dett.Parent = Parent + parentAggiunge;
                            parentAggiunge++;

                            Carrello2Dett.IndexPagina = 0;

                            Carrello2Dett.IDCarrello2 = idcarrello;
                            Carrello2Dett.IdFormato = ordine.IDFInizialiScatola;
                            Carrello2Dett.IdFoto = 0;
                            Carrello2Dett.NomeFile = "";
                            if (ordine.IDFormatoScatolaDesign > 0)
                            {
                                fileInfo = ordine.Files.Where(x => x.FileName.ToLower().EndsWith(ordine.IDFormatoScatolaDesign + "scatola_coppers.xcpl")).FirstOrDefault();
                                if (fileInfo != null)
                                {
                                    Carrello2Dett.IdFoto = fileInfo.IDFoto;
                                    Carrello2Dett.NomeFile = Path.GetFileName(fileInfo.FileName);
                                }
                                else
                                {
                                    Carrello2Dett.IdFoto = 0;
                                    Carrello2Dett.NomeFile = "";
                                }
                            }

                            Carrello2Dett.NumCopie = ordine.NumeroCopie;
                            Carrello2Dett.PixelWidth = 0;
                            Carrello2Dett.PixelHeight = 0;
                            Carrello2Dett.TipologiaBox = 0;
                            Carrello2Dett.tagIdentificativoOrdine = CommonData.Costanti.CARRELLO_IDENTIFICATIVO_ORDINE;
                            Carrello2Dett.ScriptFormato = ordine.ScriptInizialiScatola;
                            Carrello2Dett.pathFoto = "";
                            Carrello2Dett.NumeroFogliProdotto = ordine.NumeroCopie;

                            carrello2Dett.Add(Carrello2Dett);

                            web.H_AddToCarrelloV2(idcarrello, carrello2Dett.ToArray(), this.datiUtente);
                        }
                    }

                    // Cleared at the end of every order so the next order's page lines start from
                    // an empty buffer.
                    carrello2Dett.Clear();
                }

                // When a file named debugscl exists in the application folder, a message box shows
                // whether correzione is 0 before the order is placed. The box is shown from the
                // worker thread and holds the run until it is closed.
                if (File.Exists(Path.Combine(CommonData.ZentazoPath.ApplicationPath, "debugscl")))
                {
                    if (this.correzione == 0)
                    {
                        MessageBox.Show("Non esegue la correzione");
                    }
                    else
                    {
                        MessageBox.Show("Esegue la correzione");
                    }
                }
                

                // Places the order for the whole cart with the payment data, the configured
                // IDVersione, the correzione value and the voucher code. The reply replaces the
                // result object, so the completion handler reports the service's own status and
                // messages.
                this.webEsitoOrdine = web.H_OrdineWebV3(this.datiUtente, this.datiPagamento, IxtaVo.Properties.Settings.Default.IDVersione, this.correzione, CommonData.Utility.CodiceVoucher);
            }
            else
            {
                // Update branch: no cart is built. Every file of every order, .xcpl files
                // included, becomes one photo entry with its ID, file name, print count and pixel
                // size.
                List<SolviMex.ElencoSubDettOrdine> ElencoDettFoto = new List<SolviMex.ElencoSubDettOrdine>();
                foreach (OrdineInfo ordine in ordini)
                {
                    for (int i = 0; i < ordine.Files.Count; i++)
                    {
                        SolviMex.ElencoSubDettOrdine el = new SolviMex.ElencoSubDettOrdine();
                        CommonData.FileTransferInfo fileInfo = ordine.Files[i];

                        el.iIDFoto = fileInfo.IDFoto;
                        el.NomeFoto = Path.GetFileName(fileInfo.FileName);
                        el.NumStampe = fileInfo.NumCopie;
                        el.iPixelW = (int)fileInfo.PixelWidth;
                        el.iPixelH = (int)fileInfo.PixelHeight;

                        ElencoDettFoto.Add(el);
                    }
                }


                SolviMex.EsitoInfoDettOrdine info = null;
                SolviMex.EsitoInfo infoXml = null;
                // The detail info is fetched for the first order only. Its page count, format and
                // check flag are then overwritten with the first order's own values before the
                // info is sent back.
                info = web.GetInfoDettOrdine(this.datiUtente.IDUtente, this.datiUtente, ordini[0].IDOrdine, ordini[0].IDDettOrdine);
                info.iNumeroPagine = ordini[0].NumeroPagineLibro;
                info.iIDFormato = ordini[0].IDFormato;
                info.bEseguiCheck = ordini[0].CancellaFiles;

                // The same CancellaFiles value goes both as a direct argument and inside the info
                // as bEseguiCheck.
                infoXml = web.UpdateFotoDettOrdine(this.datiUtente.IDUtente, this.datiUtente, ordini[0].IDOrdine, ordini[0].IDDettOrdine, ordini[0].CancellaFiles, ElencoDettFoto.ToArray(), info);
                // A negative status shows the service's message from the worker thread. The status
                // is stored in either case and reaches the event.
                if (infoXml.iEsito < 0)
                {
                    MessageBox.Show(infoXml.sEsito);
                }
                this.webEsitoOrdine.Esito = infoXml.iEsito;
            }
            // Reached only when no exception was thrown; each public call sets the flag itself
            // before starting anyway.
            this.invioordine = true;
        }
    }
}
