/*
 * Sends the queued cart orders one at a time. For each order it gathers the files the order needs,
 * uploads them and collects the order's data; after the last order, every collected order is
 * confirmed in one call. For book-like orders, the layout XML is copied to a work file, and the
 * work file's pages and pocket covers are scanned for pictures, PDFs, graphics and fonts. After
 * the upload, the file paths in the copy become ID markers and the copy is uploaded last. Uploads
 * run through an event-driven Uploader or, when App.FTPActive is set, through a synchronous
 * FTPManager loop. OrdineDaInviare, ActiveOrdine, LibroWRK, filesToUpload and Ordini carry state
 * between these steps, and AvviaUpload and AvviaUploadPerModifica reset it.
 */
using CommonData;
using FileTransfer.Upload;
using TorteNex;
using TorvoLin.GraficheElement;
using TorvoLin.LibriElement;
using TorvoLin.Threading;
using GarbeRel;
using ImageUtility;
using CalroBex;
using CalroBex.LibriElement;
using CalroBex.ServerPrinter;
using CalroBex.StoreElement;
using CalroBex.VisualElement;
using ElementoImage = CalroBex.VisualElement.ElementoImage;
using PyInfoData;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;

using System.Windows.Media.Imaging;
using TorvoLin.Data;
using TorvoLin.ViewModel;
using System.Windows.Threading;
using TorvoLin.Manager;
using System.Windows.Documents;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Diagnostics;


namespace TorvoLin.Manager
{
    /// <summary>
    /// Handles one send at a time, because the fields below all describe the order currently being
    /// sent. Starting a second send while one is running overwrites the first send's state.
    /// </summary>
    public class OrdiniUploadManager
    {
        /// <summary>
        /// Event-driven uploader used when App.FTPActive is false. Its progress and completion
        /// events are wired once in the constructor, so its UploadComplete always leads to
        /// upd_UploadComplete.
        /// </summary>
        private FileTransfer.Upload.Uploader fileUploader = new FileTransfer.Upload.Uploader();
        /// <summary>
        /// Files of the order being sent. InviaOrdineLibro fills it and the upload reads it.
        /// InvioFotoCompleto then replaces its content with the single work file, which is why
        /// FineInvioOrdine reads entry 0.
        /// </summary>
        private List<FileTransferInfo> filesToUpload = new List<FileTransferInfo>();
        /// <summary>
        /// Order data gathered across the orders of the cart. FineInvioOrdine and OrdFoto_Complete
        /// each add one entry, and the whole list is passed to EffettuaOrdine or ModificaOrdine
        /// after the last order.
        /// </summary>
        private Orders Ordini = new Orders();
        /// <summary>
        /// Work copy of the book being sent. It is null for orders that are not books, which makes
        /// InvioFotoCompleto take the non-book path; FineInvioOrdine resets it after use.
        /// </summary>
        private CalroBex.LibriElement.Libro LibroWRK = null;
        /// <summary>
        /// A new GUID for each order. It is stamped on every file of that order and on its work
        /// file, and is passed to the confirmation dialog.
        /// </summary>
        private string guidPubblicazione;
        /// <summary>
        /// Zero-based position of the order being sent, both in the first cart's Ordini and in
        /// listaOrdiniUpload. A value of zero also tells InviaOrdineLibro to open the loading
        /// window.
        /// </summary>
        private int OrdineDaInviare = 0;
        /// <summary>
        /// Order whose files are currently uploading; the completion handlers read it after the
        /// upload ends.
        /// </summary>
        private CalroBex.StoreElement.Ordine ActiveOrdine = null;
        /// <summary>
        /// Rows bound to the main window's upload list. The upload events update their progress
        /// fields through OrdineDaInviare.
        /// </summary>
        private TorvoLin.Data.ListaUploadOrdineInfo listaOrdiniUpload = null;
        private H5Main mainForm = null;
        /// <summary>
        /// Copied from the order's IsImported flag. When true, the check that compares each photo's
        /// aspect ratio with the stored one is skipped.
        /// </summary>
        private bool ignoraSWEsterno = false;
        /// <summary>
        /// File totals shown in FTP progress reports. totfiletransfer is advanced by
        /// FTPManager.UploadFile through a ref parameter passed from SendPhoto.
        /// </summary>
        private int totfile;
        private int totfiletransfer;
        private int totordertransfer;
        /// <summary>
        /// Folder prefix, ending before the "PDF\" segment, of a PDF path whose folder no longer
        /// exists. It is assigned only once and never cleared here, so it stays in effect for later
        /// pages and later orders, and every later PDF path is rebased from it.
        /// </summary>
        private String dirPDFNonTrovato = "";
        /// <summary>
        /// Name of the file SendPhoto is sending, copied into each FTP progress report.
        /// </summary>
        private String CurrentFile = "";

        #region Public Properties and Methods
        /// <summary>
        /// Restituisce la lista degli ordini fittizzi "Carrello" 
        /// esistenti o nuovi creati nell'invio...
        /// Messo pubblico cosi posso mandarlo indietro nel caso di annullato
        /// perché ho già creato degli ordini su FTP...
        /// </summary>
        public TorvoLin.Data.ListaUploadOrdineInfo ListaOrdiniUpload
        {
            get { return listaOrdiniUpload; }
        }
        #endregion

        /// <summary>
        /// The upload list is created here and bound to the main window once. Later code only
        /// clears and refills it, so the binding keeps showing the current rows; the uploader
        /// handlers are also attached only here.
        /// </summary>
        public OrdiniUploadManager(H5Main mainForm)
        {
            fileUploader.UploadProgress += upd_UploadProgress;
            fileUploader.UploadComplete += upd_UploadComplete;
            this.mainForm = mainForm;
            listaOrdiniUpload = new ListaUploadOrdineInfo();
            this.mainForm.lbOrdiniUpload.ItemsSource = listaOrdiniUpload;
        }

        /// <summary>
        /// Ends a send from the UI: the sending flag is cleared, the event-driven uploader is told
        /// to stop and the main window restores its state. The FTP loop does not read this; it
        /// stops on CommonData.Utility.StopFTPTransfer.
        /// </summary>
        public void CancelUpload()
        {
            App.mainViewModel.SendingOrder = false;
            fileUploader.CancelUpload();
            mainForm.UploadCancelled();
        }

        /// <summary>
        /// Starts sending the first queued cart. The counters and collected order data are reset,
        /// and each order's OrdineInserto, OrdineFriend, OrdineThankyou, OrdineScatola and
        /// OrdineCopertina are inserted as hidden orders right after it; then the first order is
        /// sent. Nothing happens when there is no cart or its order list is null.
        /// </summary>
        public void AvviaUpload()
        {
            OrdineDaInviare = 0;
            ActiveOrdine = null;
            Ordini.Clear();
            Ordini.NomeClienteBRIVOBEX = "";
            App.mainViewModel.SendingOrder = true;
            if (App.ActiveCarrelliUpload != null && App.ActiveCarrelliUpload.CarrelliUp != null && App.ActiveCarrelliUpload.CarrelliUp.Count > 0 && App.ActiveCarrelliUpload.CarrelliUp[0].Ordini != null)
            {
                
                // Iterates over a copy because companions are inserted into the same list inside
                // the loop; enumerating the live list would throw on the first insert. Because of
                // the copy, inserted companions are not scanned for companions of their own.
                foreach (var ordine in App.ActiveCarrelliUpload.CarrelliUp[0].Ordini.ToList())
                {
                    bool ins = false;
                    // A null inclusion flag counts as included; otherwise the flag's value
                    // decides. The same rule applies to the friend, thank-you and box flags below.
                    if (ordine.OrdineInsertoInserito.HasValue == false)
                    {
                        ins = true;
                    }
                    else
                        ins = ordine.OrdineInsertoInserito.Value;

                    // Contains keeps a companion from being added twice when the send restarts
                    // over a list that already holds it, as happens when AvviaUpload is called
                    // again after the missing-photo question.
                    if (ordine.OrdineInserto != null && ins == true && !App.ActiveCarrelliUpload.CarrelliUp[0].Ordini.Contains(ordine.OrdineInserto))
                    {
                        ordine.OrdineInserto.Hidden = true;
                        // Each companion goes right after its parent, so the one inserted last
                        // ends up nearest it. Example: a parent at 0 with OrdineInserto and
                        // OrdineCopertina first gets the insert at 1; the cover then goes to 1 and
                        // the insert moves to 2.
                        Int32 index = App.ActiveCarrelliUpload.CarrelliUp[0].Ordini.IndexOf(ordine) + 1;
                        // The index equals Count when the parent is the last order, and that case
                        // appends instead.
                        if (index < App.ActiveCarrelliUpload.CarrelliUp[0].Ordini.Count)
                            App.ActiveCarrelliUpload.CarrelliUp[0].Ordini.Insert(index, ordine.OrdineInserto);
                        else
                            App.ActiveCarrelliUpload.CarrelliUp[0].Ordini.Add(ordine.OrdineInserto);
                    }
                    ins = false;
                    if (ordine.OrdineFriendInserito.HasValue == false)
                    {
                        ins = true;
                    }
                    else
                        ins = ordine.OrdineFriendInserito.Value;
                    if (ordine.OrdineFriend != null && ins == true && !App.ActiveCarrelliUpload.CarrelliUp[0].Ordini.Contains(ordine.OrdineFriend))
                    {
                        ordine.OrdineFriend.Hidden = true;
                        // The friend companion is sent as a one-page order, whatever its own page
                        // counts were.
                        ordine.OrdineFriend.NumeroPagineCompilate = 1;
                        ordine.OrdineFriend.NumeroPagineLibro = 1;
                        Int32 index = App.ActiveCarrelliUpload.CarrelliUp[0].Ordini.IndexOf(ordine) + 1;
                        if (index < App.ActiveCarrelliUpload.CarrelliUp[0].Ordini.Count)
                            App.ActiveCarrelliUpload.CarrelliUp[0].Ordini.Insert(index, ordine.OrdineFriend);
                        else
                            App.ActiveCarrelliUpload.CarrelliUp[0].Ordini.Add(ordine.OrdineFriend);
                    }
                    ins = false;
                    if (ordine.OrdineThankyouInserito.HasValue == false)
                    {
                        ins = true;
                    }
                    else
                        ins = ordine.OrdineThankyouInserito.Value;
                    if (ordine.OrdineThankyou != null && ins == true && !App.ActiveCarrelliUpload.CarrelliUp[0].Ordini.Contains(ordine.OrdineThankyou))
                    {
                        ordine.OrdineThankyou.Hidden = true;
                        Int32 index = App.ActiveCarrelliUpload.CarrelliUp[0].Ordini.IndexOf(ordine) + 1;
                        if (index < App.ActiveCarrelliUpload.CarrelliUp[0].Ordini.Count)
                            App.ActiveCarrelliUpload.CarrelliUp[0].Ordini.Insert(index, ordine.OrdineThankyou);
                        else
                            App.ActiveCarrelliUpload.CarrelliUp[0].Ordini.Add(ordine.OrdineThankyou);
                    }
                    ins = false;
                    if (ordine.OrdineScatolaInserito.HasValue == false)
                    {
                        ins = true;
                    }
                    else
                        ins = ordine.OrdineScatolaInserito.Value;
                    if (ordine.OrdineScatola != null && ins == true && !App.ActiveCarrelliUpload.CarrelliUp[0].Ordini.Contains(ordine.OrdineScatola))
                    {
                        ordine.OrdineScatola.Hidden = true;
                        Int32 index = App.ActiveCarrelliUpload.CarrelliUp[0].Ordini.IndexOf(ordine) + 1;
                        if (index < App.ActiveCarrelliUpload.CarrelliUp[0].Ordini.Count)
                            App.ActiveCarrelliUpload.CarrelliUp[0].Ordini.Insert(index, ordine.OrdineScatola);
                        else
                            App.ActiveCarrelliUpload.CarrelliUp[0].Ordini.Add(ordine.OrdineScatola);
                    }

                    // OrdineCopertina has no inclusion flag, so it is added whenever present, and
                    // it takes the parent's copy count.
                    if (ordine.OrdineCopertina != null && !App.ActiveCarrelliUpload.CarrelliUp[0].Ordini.Contains(ordine.OrdineCopertina))
                    {
                        ordine.OrdineCopertina.Hidden = true;
                        ordine.OrdineCopertina.NumeroCopie = ordine.NumeroCopie;
                        Int32 index = App.ActiveCarrelliUpload.CarrelliUp[0].Ordini.IndexOf(ordine) + 1;
                        if (index < App.ActiveCarrelliUpload.CarrelliUp[0].Ordini.Count)
                            App.ActiveCarrelliUpload.CarrelliUp[0].Ordini.Insert(index, ordine.OrdineCopertina);
                        else
                            App.ActiveCarrelliUpload.CarrelliUp[0].Ordini.Add(ordine.OrdineCopertina);
                    }
                }
                // An exception from the first attempt leads to exactly one more attempt with the
                // same order. An exception from the second attempt leaves this method.
                try 
                {
                    InviaOrdineLibro(App.ActiveCarrelliUpload.CarrelliUp[0].Ordini[0]);
                }
                catch (Exception) 
                {
                    InviaOrdineLibro(App.ActiveCarrelliUpload.CarrelliUp[0].Ordini[0]);
                }
            }
        }

        /// <summary>
        /// Sends a single order outside the cart queue. The upload list is rebuilt with one row
        /// carrying idFileXML and cancellaFiles, so progress events update that row. For an order
        /// with IDOrdine or IDDettordine set, FineInvioOrdine and OrdFoto_Complete skip the
        /// next-order step and call ModificaOrdine.
        /// </summary>
        public void AvviaUploadPerModifica(CalroBex.StoreElement.Ordine ordine, Int32 idFileXML = 0, bool cancellaFiles = false)
        {            
            OrdineDaInviare = 0;
            ActiveOrdine = null;
            Ordini.Clear();
            Ordini.NomeClienteBRIVOBEX = "";
            App.mainViewModel.SendingOrder = true;
            this.listaOrdiniUpload.Clear();
            TorvoLin.Data.UploadOrdineInfo upinfo = new TorvoLin.Data.UploadOrdineInfo();
            upinfo.OrdineUpload = ordine;
            upinfo.IDFileXML = idFileXML;
            upinfo.CancellaFiles = cancellaFiles;

            listaOrdiniUpload.Add(upinfo);
            OrdineDaInviare = 0;
            App.NavigatoreVM.AddNodo("Invio Ordine", true);
            try 
            {
                InviaOrdineLibro(ordine);
            }
            catch (Exception) 
            {
                InviaOrdineLibro(ordine);
            }
        }

        /// <summary>
        /// Replaces every queued cart with a new cart holding only this order, rebuilds the upload
        /// rows and clears the cart view model's active cart.
        /// </summary>
        public void InserisciOrdineInListaUploadPerPubblicazione(CalroBex.StoreElement.Ordine ordine)
        {
            App.ActiveCarrelliUpload.CarrelliUp.Clear();
            CalroBex.StoreElement.Carrello cart = new CalroBex.StoreElement.Carrello();
            cart.Ordini.Add(ordine);
            App.ActiveCarrelliUpload.CarrelliUp.Add(cart);

            SincronizzaListaUpload();
            App.CarrelloVM.ActiveCarrello = null;
        }

        /// <summary>
        /// Queues only the cart view model's active cart, dropping any cart queued before.
        /// </summary>
        public void InserisciCarrelloInListaUpload()
        {
            App.ActiveCarrelliUpload.CarrelliUp.Clear();
            App.ActiveCarrelliUpload.CarrelliUp.Add(App.CarrelloVM.ActiveCarrello);
            SincronizzaListaUpload();
        }

        /// <summary>
        /// Appends a cart to those already queued. Only the first cart is sent and shown; after a
        /// successful confirmation, manager_OrdineComplete removes it and starts the next.
        /// </summary>
        public void InserisciCarrelloInListaUpload(Carrello Cart)
        {
            App.ActiveCarrelliUpload.CarrelliUp.Add(Cart);
            SincronizzaListaUpload();
        }

        /// <summary>
        /// Prepara i dati per l'invio creando o aggiornando quelli esistenti.
        /// Prende dal carrelloViewModel l'esatto ordine da inviare.
        /// </summary>
        public void SincronizzaListaUpload()
        {
            this.listaOrdiniUpload.Clear(); //Ogni volta che viene popolata pulisco la lista gia esistente..
            if (App.ActiveCarrelliUpload.CarrelliUp.Count > 0)
            {
                // Parent numbers group rows by order. Each order of the first cart gets parentR,
                // its companions follow in steps of 15, and parentR grows by 1000 per order.
                // Example: the first order gets 100000, its OrdineInserto 100015 and OrdineFriend
                // 100030; the second order gets 101000. The number is written onto the order and
                // later copied into OrdineInfo.Parent.
                Int32 parentR = 100000;
                
                foreach (var ordine in App.ActiveCarrelliUpload.CarrelliUp[0].Ordini)
                {
                    Int32 motherIndex = 0;

                    H5MItem item = new H5MItem(ordine.Info.Titolo);
                    item.MouseLeftButtonDown += new MouseButtonEventHandler(itemUploadOrdine_Click);
                    //Attenzione inseriamo prima il libro poi con una route impostiamo prima il mess. di conferma
                    TorvoLin.Data.UploadOrdineInfo upinfo = new TorvoLin.Data.UploadOrdineInfo();
                    upinfo.OrdineUpload = ordine;
                    upinfo.OrdineUpload.Parent = parentR + motherIndex;
                    motherIndex += 15;
                    this.listaOrdiniUpload.Add(upinfo);
                    bool ins = false;
                    if (ordine.OrdineInsertoInserito.HasValue == false)
                    {
                        ins = true;
                    }
                    else
                        ins = ordine.OrdineInsertoInserito.Value;
                    if (ordine.OrdineInserto != null && ins == true)
                    {
                        H5MItem itemfr = new H5MItem(ordine.Info.Titolo);
                        itemfr.MouseLeftButtonDown += new MouseButtonEventHandler(itemUploadOrdine_Click);
                        //Attenzione a non inviare un ordine formatoweb con una sola foto... è concesso solo ai libri personalizzati... fl fotolibro non conta di solito 
                        if (ordine.OrdineInserto.NumeroPagineCompilate >= 3)
                        {
                            TorvoLin.Data.UploadOrdineInfo upinfoflf = new TorvoLin.Data.UploadOrdineInfo();
                            upinfoflf.OrdineUpload = ordine.OrdineInserto;
                            upinfoflf.OrdineUpload.Parent = parentR + motherIndex;
                            motherIndex += 15;
                            this.listaOrdiniUpload.Add(upinfoflf);
                        }
                        else
                            System.Windows.MessageBox.Show("Attenzione un " + ordine.OrdineInserto.Info.Descrizione + " ha un numero di pagine compilate non valido e quindi non sarà aggiunto al carrello", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }

                    ins = false;
                    if (ordine.OrdineFriendInserito.HasValue == false)
                    {
                        ins = true;
                    }
                    else
                        ins = ordine.OrdineFriendInserito.Value;
                    if (ordine.OrdineFriend != null && ins == true)
                    {
                        H5MItem itemff = new H5MItem(ordine.Info.Titolo);
                        itemff.MouseLeftButtonDown += new MouseButtonEventHandler(itemUploadOrdine_Click);
                        TorvoLin.Data.UploadOrdineInfo upinfoff = new TorvoLin.Data.UploadOrdineInfo();
                        upinfoff.OrdineUpload = ordine.OrdineFriend;
                        upinfoff.OrdineUpload.Parent = parentR + motherIndex;
                        motherIndex += 15;
                        this.listaOrdiniUpload.Add(upinfoff);
                    }

                    ins = false;
                    if (ordine.OrdineThankyouInserito.HasValue == false)
                    {
                        ins = true;
                    }
                    else
                        ins = ordine.OrdineThankyouInserito.Value;
                    if (ordine.OrdineThankyou != null && ins == true)
                    {
                        H5MItem itemt = new H5MItem(ordine.Info.Titolo);
                        itemt.MouseLeftButtonDown += new MouseButtonEventHandler(itemUploadOrdine_Click);
                        TorvoLin.Data.UploadOrdineInfo upinfot = new TorvoLin.Data.UploadOrdineInfo();
                        upinfot.OrdineUpload = ordine.OrdineThankyou;
                        upinfot.OrdineUpload.Parent = parentR + motherIndex;
                        motherIndex += 15;
                        this.listaOrdiniUpload.Add(upinfot);
                    }

                    ins = false;
                    if (ordine.OrdineScatolaInserito.HasValue == false)
                    {
                        ins = true;
                    }
                    else
                        ins = ordine.OrdineScatolaInserito.Value;
                    if (ordine.OrdineScatola != null && ins == true)
                    {
                        H5MItem itemscatola = new H5MItem(ordine.OrdineScatola.Info.Titolo);
                        itemscatola.MouseLeftButtonDown += new MouseButtonEventHandler(itemUploadOrdine_Click);
                        TorvoLin.Data.UploadOrdineInfo upinfosca = new TorvoLin.Data.UploadOrdineInfo();
                        upinfosca.OrdineUpload = ordine.OrdineScatola;
                        upinfosca.OrdineUpload.Parent = parentR + motherIndex;
                        motherIndex += 15;
                        this.listaOrdiniUpload.Add(upinfosca);
                    }

                    // OrdineCopertina has no inclusion flag here either, so a present cover always
                    // gets its own row.
                    if (ordine.OrdineCopertina != null)
                    {
                        H5MItem itemcop = new H5MItem(ordine.OrdineCopertina.Info.Titolo);
                        itemcop.MouseLeftButtonDown += new MouseButtonEventHandler(itemUploadOrdine_Click);
                        TorvoLin.Data.UploadOrdineInfo upinfocop = new TorvoLin.Data.UploadOrdineInfo();
                        upinfocop.OrdineUpload = ordine.OrdineCopertina;
                        upinfocop.OrdineUpload.Parent = parentR + motherIndex;
                        motherIndex += 15;
                        this.listaOrdiniUpload.Add(upinfocop);
                    }

                    parentR += 1000;
                }
            }
        }

        /// <summary>
        /// Any click on an upload item only adds the navigation node of the send screen.
        /// </summary>
        void itemUploadOrdine_Click(object sender, MouseButtonEventArgs e)
        {
            App.NavigatoreVM.AddNodo("Invio Ordine", true);
        }

        /// <summary>
        /// Prepares and starts the upload of one order. A Libro or TrattaComeLibro order gets a
        /// fresh work copy of its layout, and every picture, PDF, graphic and font it uses is
        /// located, sized and listed in ordine.Files. The upload list is then chosen by format
        /// type, generated files are appended, each file is stamped with user, GUID and format
        /// data, and the upload starts. A failed check shows a message, closes the loading window
        /// and returns without uploading.
        /// </summary>
        private void InviaOrdineLibro(CalroBex.StoreElement.Ordine ordine)
        {
            ignoraSWEsterno = ordine.IsImported;
            Loading loading = null;

            // Only the first order of a send opens the loading window; later orders of the same
            // cart run without it.
            if (OrdineDaInviare == 0)
            {
                loading = new Loading();
                loading.Show("Caricamento ordini in corso");
            }

            // True while empty pages are still reported. It is local, so it starts true for every
            // order and is shared by the pocket-cover scan and the page scan of that order.
            bool EsisPagineVuote = true;

            if (ordine == null)
                return;

            // If the debug marker file exists, the diagnostic message boxes in this method are
            // shown.
            if (File.Exists(@"c:\temp\showdebug.txt"))
            {
                MessageBox.Show("inizio invia ordine");
            }

            if (ordine.FormatoType == TipoFormato.Libro || ordine.TrattaComeLibro)
            {
                if (File.Exists(@"c:\temp\showdebug.txt"))
                {
                    MessageBox.Show("crea il file wrk");
                }

                // Example: ...\album.xml becomes ...\album.wrk.xml. The rest of the send reads
                // this work copy and InvioFotoCompleto writes its path rewrites into it, so the
                // order's layout file itself is never written here.
                String wrkLibro = ordine.FileLibro.FileName.Replace(".xml", ".wrk.xml");
                if (File.Exists(wrkLibro)) //Devo cancellarlo perche al prossimo ordine senza ricaricare il libro e quindi non ricreando il file ripropone il libro modificato dall invio precedente
                {
                    try
                    {
                        File.Delete(wrkLibro);
                    }
                    catch
                    {
                    }
                }
                // A missing layout file ends the send silently. The wait cursor is cleared, the
                // loading window, if opened, is closed and sending mode is left.
                if (!File.Exists(ordine.FileLibro.FileName))
                {
                    if (loading != null)
                        loading.Close();
                    App.mainViewModel.SendingOrder = false;
                    System.Windows.Input.Mouse.OverrideCursor = null;
                    return;
                }

                // File.Copy without overwrite throws if the old work file could not be deleted
                // above, and that exception leaves this method.
                File.Copy(ordine.FileLibro.FileName, wrkLibro);

                // The work copy is parsed into LibroWRK, which the rest of the send reads and
                // edits. A null result stops the send with a message.
                LibroWRK = CalroBex.LibriElement.LibroManager.ReadFromXML(wrkLibro, true);

                if (LibroWRK == null)
                {
                    MessageBox.Show("Errore nella lettura del libro");
                    if (loading != null)
                        loading.Close();
                    App.mainViewModel.SendingOrder = false;
                    return;
                }

                //faccio il clear dei pocket poiche nel fl non esistono

                if (ordine.Info.Descrizione.ToLower().Contains("friend`s books"))
                {
                    LibroWRK.LibriPockets.Clear();
                }
                // One entry per source path, so a picture used on several pages is uploaded once
                // and later uses can only raise its target size.
                Dictionary<String, FileTransferInfo> listaFile = new Dictionary<String, FileTransferInfo>();
                ordine.Files.Clear();

                //AGGIUNTO PER EVITARE IL DOPPIONE NE FILE
                if (ordine.Files.Count > 0)
                {
                    foreach (var fr in ordine.getListaFileImmagini())
                    {
                        if (fr.PixelResizeWidth == 0)
                            fr.PixelResizeWidth = fr.PixelWidth;
                        if (fr.PixelResizeHeight == 0)
                            fr.PixelResizeHeight = fr.PixelHeight;

                        listaFile.Add(fr.FileName, new FileTransferInfo()
                        {
                            IDFoto = fr.GetIDFoto(),
                            PixelWidth = fr.PixelWidth,
                            PixelHeight = fr.PixelHeight,
                            PixelResizeWidth = fr.PixelResizeWidth,
                            PixelResizeHeight = fr.PixelResizeHeight,
                            DoResize = fr.DoResize
                        });

                    }
                }

                // Font names found in the page XAML; they are later added to the order as License
                // files.
                List<String> listaFontLibro = new List<string>();


                //Verifica File da uploadare nel PDF
                PDFVM libroPdf = new PDFVM();
                // A PDF list with missing files (DeserializePDF returns true) stops the send here.
                // Only when no PDF file is missing is the photo list checked for missing files; its
                // result also sets dr.
                var pdfexists = PDFManager.DeserializePDF(Path.Combine(ordine.DirectoryBase, "listaPDF.xml"), libroPdf);
                // dr stays OK when only the PDF check ran. A stop caused by missing PDFs therefore
                // returns to the cart instead of restarting.
                MessageBoxResult dr = MessageBoxResult.OK;
                if (pdfexists == false)
                    pdfexists = FotosManager.VerificaFileMancanti(Path.Combine(ordine.DirectoryBase, "listaFoto.xml"), out dr);
                if (pdfexists)
                {
                    if (loading != null)
                        loading.Close();
                    System.Windows.Input.Mouse.OverrideCursor = null;
                    // Yes restarts the whole send from AvviaUpload; any other answer returns to
                    // the cart.
                    if (dr == System.Windows.MessageBoxResult.Yes)
                    {
                        App.h5Main.carrelloView.FineInvio();
                        App.mainViewModel.SendingOrder = false;
                        mainForm.UploadCancelled();
                        this.AvviaUpload();
                    }
                    else
                    {
                        App.h5Main.carrelloView.FineInvio();
                        App.mainViewModel.SendingOrder = false;
                        mainForm.UploadCancelled();
                        mainForm.ShowCarrello();
                    }
                    return;
                }
                System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;

                // Carica i file per i fogli.. Foto e Grafica
                FotosVM libroFoto = new FotosVM();
                // Photo records are used below to detect files edited outside the program. With no
                // base folder the list stays empty, so no photo is checked.
                if (ordine.DirectoryBase != "")
                    FotosManager.DeserializeFoto(Path.Combine(ordine.DirectoryBase, "listaFoto.xml"), libroFoto);
				bool resize = false;
                // Pocket covers are sized at 300 pixels per inch, while pages use their model's
                // QRisoluzione instead.
                double QualityDefault = 300;

                //Copertine Pocket
                if (LibroWRK.LibriPockets != null)
                {
                    foreach (CalroBex.LibriElement.Pocket poc in LibroWRK.LibriPockets)
                    {
                        // A pocket without a custom cover has its cover XAML cleared, so the test
                        // below skips it and it contributes no files.
                        if (poc.CopertinaPers == false)
                            poc.XamlCopertina = "";

                        if (poc.XamlCopertina != null && poc.XamlCopertina != "")
                        {
                            resize = false;
                            SyncManager syncM = new SyncManager();
                            // The cover is rendered from its XAML at 300 per inch from
                            // PaginaWidth, which is given in 96-per-inch units. Example: a
                            // PaginaWidth of 960 gives 3000 pixels, used for both dimensions
                            // passed to SizeSafe. A null canvas stops the send.
                            Canvas cvcop = PageBaseManager.LoadPageFromXaml(poc.XamlCopertina, 300, CommonData.Utility.SizeSafe(poc.PaginaWidth * QualityDefault / 96, poc.PaginaWidth * QualityDefault / 96), syncM);
                            if (cvcop == null)
                            {
                                MessageBox.Show("Una o più pagine del libro risultano errate bisogna verificarle prima di poter inviare il libro");
                                if (loading != null)
                                    loading.Close();
                                System.Windows.Input.Mouse.OverrideCursor = null;
                                return;
                            }
                            // An empty canvas asks whether to stop. Yes ends the send here; No
                            // continues and then asks whether to stop asking for this order.
                            if (EsisPagineVuote == true && cvcop.Children.Count == 0)
                            {
                                //check sulle pagine vuote
                                MessageBox.Show("Una o più pagine del libro risultano vuote potrebbe essere un errore");
                                if (MessageBox.Show("Se vuoi verificare adesso e fermare l'invio fai click su [SI]" + Environment.NewLine + "Se le pagine vuote le vuoi fai click su [NO]", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
                                {
                                    if (loading != null)
                                        loading.Close();
                                    System.Windows.Input.Mouse.OverrideCursor = null;
                                    return;
                                }
                                else
                                {
                                    // The flag becomes false when that last question is answered
                                    // Yes, so later empty covers and pages of this order pass
                                    // without a question.
                                    EsisPagineVuote = MessageBox.Show("No chiedermelo più per questo prodotto", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == System.Windows.MessageBoxResult.No;
                                }
                            }
                            foreach (FrameworkElement page in cvcop.Children)
                            {

                                if (page is ZentazoElement)
                                {
                                    ZentazoElement he = (ZentazoElement)page;
                                    if (he.TypeElement == ZentazoElementType.PDF)
                                    {
                                        String dir = Path.GetDirectoryName(he.PathSource);
                                        String numero = Convert.ToInt32(Path.GetFileNameWithoutExtension(he.PathSource)).ToString();

                                        // A PDF element whose folder matches an entry of
                                        // listaPDF.xml is pointed at that entry's file.
                                        objPDF pdf = libroPdf.PDFs.Where(x => x.DirPDF == dir).FirstOrDefault();
                                        if (pdf != null)
                                        {
                                            he.PathSource = pdf.File;
                                        }
                                        if (he.PathSource != "")
                                        {
                                            if (!File.Exists(he.PathSource))
                                            {
                                                //cambiare la source
                                                String NewPath = Path.Combine(ordine.DirectoryBase, Path.GetFileName(he.PathSource));
                                                // The send goes on despite a missing PDF only when
                                                // the skippdfmancante marker file exists in the base
                                                // folder. The path is then set to the absent file,
                                                // and the File.Exists test below keeps it out of the
                                                // list.
                                                if (!File.Exists(NewPath) && !File.Exists(Path.Combine(HaltoPath.HaltoFolderBase, "skippdfmancante")))
                                                {
                                                    System.Windows.MessageBox.Show("Il file " + he.PathSource + " non è stato trovato. Impossibile proseguire");
                                                    if (loading != null)
                                                        loading.Close();
                                                    System.Windows.Input.Mouse.OverrideCursor = null;
                                                    return;
                                                }
                                                he.PathSource = NewPath;
                                                resize = true;
                                            }
                                            // Only existing files are listed. The target size is
                                            // the element's size in centimetres at 300 per inch;
                                            // example: 10 cm gives 10 × 300 / 2.54 ≈ 1181 pixels.
                                            if (!listaFile.ContainsKey(he.PathSource) && File.Exists(he.PathSource))
                                                listaFile.Add(he.PathSource, new FileTransferInfo()
                                                {
                                                    IDFoto = 0,
                                                    IDFotoPubblicazione = 0,
                                                    DoResize = false,
                                                    PixelWidth = he.WidthPxReali,
                                                    PixelHeight = he.HeightPxReali,
                                                    PixelResizeWidth = he.DimCM.Width * QualityDefault / 2.54,
                                                    PixelResizeHeight = he.DimCM.Height * QualityDefault / 2.54,
                                                    TipologiaFile = TipoFile.Photo,
                                                });
                                        }
                                    }
                                    if (he.TypeElement == ZentazoElementType.Image || he.TypeElement == ZentazoElementType.MultiFoto)
                                    {
                                        // Example: D:\Foto\Mare\img.jpg maps to
                                        // <DirectoryBase>\Mare\img.jpg. That copy is taken when
                                        // the original path lies outside the order folder and the
                                        // copy exists.
                                        String[] dirs = Path.GetDirectoryName(he.PathSource).Split('\\');
                                        String NewPath = Path.Combine(ordine.DirectoryBase, dirs[dirs.Length - 1], Path.GetFileName(he.PathSource));
                                        if (!he.PathSource.Contains(ordine.DirectoryBase))
                                        {
                                            if (File.Exists(NewPath))
                                            {
                                                he.PathSource = NewPath;
                                                resize = true;
                                            }
                                        }
                                        // Search order for a picture still missing: the order
                                        // folder itself, then the loose-photos folder. When
                                        // neither holds it, the send stops.
                                        if (!File.Exists(he.PathSource))
                                        {
                                            NewPath = Path.Combine(ordine.DirectoryBase, Path.GetFileName(he.PathSource));
                                            if (!File.Exists(NewPath))
                                            {
                                                NewPath = Path.Combine(HaltoPath.HaltoFotoScioltePath, Path.GetFileName(he.PathSource));
                                                if (!File.Exists(NewPath))
                                                {
                                                    System.Windows.MessageBox.Show("Il file " + he.PathSource + " non è stato trovato. Impossibile proseguire");
                                                    if (loading != null)
                                                        loading.Close();
                                                    System.Windows.Input.Mouse.OverrideCursor = null;
                                                    return;
                                                }

                                            }

                                            he.PathSource = NewPath;
                                            resize = true;
                                        }
                                        try
                                        {
                                            // External-edit check: multi-photo elements and
                                            // imported orders skip it.
                                            if (!he.IsMultiFoto && ignoraSWEsterno == false)
                                            {
                                                Size dim = FolderBrowser.ImageHelper.GetDimensions(he.PathSource);
                                                // The stored photo record is looked up by the
                                                // current path and then by the candidate paths used
                                                // for relocation. The last fallback matches by file
                                                // name alone, which can match a different photo with
                                                // the same name.
                                                FolderBrowser.PhotoBrowser pb = libroFoto.Fotos.Where(x => x.FullPath == he.PathSource).FirstOrDefault();
                                                if (pb == null)
                                                {
                                                    dirs = Path.GetDirectoryName(he.PathSource).Split('\\');
                                                    NewPath = Path.Combine(ordine.DirectoryBase, dirs[dirs.Length - 1], Path.GetFileName(he.PathSource));
                                                    pb = libroFoto.Fotos.Where(x => x.FullPath == NewPath).FirstOrDefault();
                                                    if (pb == null)
                                                    {
                                                        NewPath = Path.Combine(ordine.DirectoryBase, Path.GetFileName(he.PathSource));
                                                        pb = libroFoto.Fotos.Where(x => x.FullPath == NewPath).FirstOrDefault();

                                                        if (pb == null)
                                                        {
                                                            NewPath = Path.Combine(HaltoPath.HaltoFotoScioltePath, Path.GetFileName(he.PathSource));
                                                            pb = libroFoto.Fotos.Where(x => x.FullPath == NewPath).FirstOrDefault();

                                                            if (pb == null)
                                                            {
                                                                FileInfo fi = new FileInfo(he.PathSource);
                                                                NewPath = Path.Combine(ordine.DirectoryBase, fi.FullName.Replace(fi.Directory.Parent.FullName + "\\", ""));
                                                                pb = libroFoto.Fotos.Where(x => x.FullPath == NewPath).FirstOrDefault();
                                                                if (pb == null)
                                                                    pb = libroFoto.Fotos.Where(x => new FileInfo(x.FullPath).Name == new FileInfo(NewPath).Name).FirstOrDefault();
                                                            }
                                                        }

                                                    }
                                                }
                                                if (pb != null)
                                                {
                                                    // The send stops when the aspect ratio differs by
                                                    // more than 0.05. Example: a stored 1.5 against a
                                                    // file now 3000×2250 (1.333) gives 0.17. Any
                                                    // exception in this check is swallowed, and the
                                                    // picture is listed anyway.
                                                    double ratio = Math.Abs(pb.GetRatio() - (dim.Width / dim.Height));
                                                    if (Math.Round(ratio, 2) > 0.05)
                                                    {
                                                        System.Windows.Input.Mouse.OverrideCursor = null;
                                                        System.Windows.MessageBox.Show("Il file " + he.PathSource + " è stato modificato da un software esterno. Per inviare l'ordine verificare prima la composizione");
                                                        if (loading != null)
                                                            loading.Close();
                                                        System.Windows.Input.Mouse.OverrideCursor = null;
                                                        return;
                                                    }
                                                }
                                            }
                                        }
                                        catch
                                        {
                                        }

                                        // A picture already listed keeps its entry and only widens
                                        // its target, so the largest use on any cover wins. The
                                        // multi-photo flag takes the latest element's value.
                                        if (!listaFile.ContainsKey(he.PathSource))
                                            listaFile.Add(he.PathSource, new FileTransferInfo()
                                            {
                                                IDFoto = 0,
                                                IDFotoPubblicazione = 0,
                                                DoResize = he.VerificaQualityPage,
                                                IsMultifoto = he.IsMultiFoto,
                                                PixelWidth = he.WidthPxReali,
                                                PixelHeight = he.HeightPxReali,
                                                PixelResizeWidth = he.DimCM.Width * QualityDefault / 2.54,
                                                PixelResizeHeight = he.DimCM.Height * QualityDefault / 2.54,
                                                TipologiaFile = TipoFile.Photo,
                                            });
                                        else
                                        {
                                            if (listaFile[he.PathSource].PixelResizeWidth < he.DimCM.Width * QualityDefault / 2.54)
                                                listaFile[he.PathSource].PixelResizeWidth = he.DimCM.Width * QualityDefault / 2.54;
                                            if (listaFile[he.PathSource].PixelResizeHeight < he.DimCM.Height * QualityDefault / 2.54)
                                                listaFile[he.PathSource].PixelResizeHeight = he.DimCM.Height * QualityDefault / 2.54;
                                            listaFile[he.PathSource].IsMultifoto = he.IsMultiFoto;
                                        }
                                    }
                                }
                                if (page is GraficaSfondo)
                                {
                                    // Background graphics are resolved against the work file's
                                    // folder. A relocation sets resize, so the cover XAML is saved
                                    // again below.
                                    foreach (var el in Utility.ListImages((GraficaSfondo)page, new System.IO.FileInfo(wrkLibro).DirectoryName, ref resize))
                                    {
                                        if (!listaFile.ContainsKey(el.FileName))
                                        {
                                            // "-1" graphics are listed under their path with their
                                            // own print size. Other IdGrafica values are listed
                                            // under a key prefixed with NodoManager.Separatore;
                                            // those keys are skipped when ordine.Files is built,
                                            // so they are never uploaded, and InvioFotoCompleto
                                            // replaces their paths with an IdGrafica marker.
                                            if (((GraficaSfondo)page).IdGrafica == "-1")
                                            {
                                                if (!listaFile.ContainsKey(el.FileName))
                                                    listaFile.Add(el.FileName, new FileTransferInfo()
                                                    {
                                                        IDFoto = 0,
                                                        IDFotoPubblicazione = 0,
                                                        DoResize = el.VerificaQualityPage,
                                                        PixelWidth = el.WidthPxReali,
                                                        PixelHeight = el.HeightPxReali,
                                                        PixelResizeWidth = el.DimCM.Width * el.QualityPage / 2.54,
                                                        PixelResizeHeight = el.DimCM.Height * el.QualityPage / 2.54,
                                                        TipologiaFile = TipoFile.GraficaLibro
                                                    });
                                            }
                                            else
                                            {
                                                if (!listaFile.ContainsKey(NodoManager.Separatore + el.FileName))
                                                    listaFile.Add(NodoManager.Separatore + el.FileName, new FileTransferInfo()
                                                    {
                                                        IDFoto = 0,
                                                        IDFotoPubblicazione = 0,
                                                        DoResize = false,
                                                        PixelWidth = 0,
                                                        PixelHeight = 0,
                                                        PixelResizeWidth = 0,
                                                        PixelResizeHeight = 0,
                                                        TipologiaFile = TipoFile.GraficaLibro
                                                    });
                                            }
                                        }
                                        else
                                        {
                                            if (((GraficaSfondo)page).IdGrafica == "-1")
                                            {
                                                // A repeated use replaces the stored sizes only when
                                                // it needs more megapixels than the current entry.
                                                if (listaFile[el.FileName].MegaResizePixel < el.MegaPixelPage)
                                                {
                                                    listaFile[el.FileName].DoResize = el.VerificaQualityPage;
                                                    listaFile[el.FileName].PixelWidth = el.WidthPxReali;
                                                    listaFile[el.FileName].PixelHeight = el.HeightPxReali;
                                                    listaFile[el.FileName].PixelResizeWidth = el.DimCM.Width * el.QualityPage / 2.54;
                                                    listaFile[el.FileName].PixelResizeHeight = el.DimCM.Height * el.QualityPage / 2.54;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            //Se rilevato xaml con path differente salvo l'accoppiato
                            if (resize)
                                poc.XamlCopertina = System.Windows.Markup.XamlWriter.Save(cvcop);

                        }
                    }
                }


                if (File.Exists(@"c:\temp\showdebug.txt"))
                {
                    MessageBox.Show("inizio il ciclo pagine " + LibroWRK.Pagine.Count);
                }

                //Pagine del libro
                Int32 index = 0;
                for (int k = 0; k < LibroWRK.Pagine.Count; k++)
                {
                    resize = false;
                    Canvas cv = null;
                    String szName = "";
                    if (LibroWRK.Pagine[k].Tipo == BaseType.Cover)
                    {
                        index += 1;
                        szName = "Copertina";
                    }
                    else if (LibroWRK.Pagine[k].Tipo == BaseType.Front)
                    {
                        index += 1;
                        szName = "FaceOff";
                    }
                    else
                    {
                        szName = "Pagina " + (k - index + 1);
                    }
                    SyncManager syncMag = new SyncManager();
                    // Each page gets its own SyncManager and is rendered from its XAML. A page
                    // that cannot be rendered stops the send.
                    cv = PageBaseManager.LoadPage(LibroWRK.Pagine[k], syncMag, true);

                    if (cv == null)
                    {
                        MessageBox.Show("Una o più pagine del libro risultano errate bisogna verificarle prima di poter inviare il libro");
                        if (loading != null)
                            loading.Close();
                        System.Windows.Input.Mouse.OverrideCursor = null;
                        return;
                    }
                    if (EsisPagineVuote == true && cv.Children.Count == 0)
                    {
                        //check sulle pagine vuote
                        MessageBox.Show("Una o più pagine del libro risultano vuote potrebbe essere un errore");
                        if (MessageBox.Show("Se vuoi verificare adesso e fermare l'invio fai click su [SI]" + Environment.NewLine + "Se le pagine vuote le vuoi fai click su [NO]", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
                        {
                            if (loading != null)
                                loading.Close();
                            System.Windows.Input.Mouse.OverrideCursor = null;
                            return;
                        }
                        else
                        {
                            EsisPagineVuote = MessageBox.Show("No chiedermelo più per questo prodotto", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == System.Windows.MessageBoxResult.No;
                        }
                    }
                    foreach (FrameworkElement page in cv.Children)
                    {
                        if (page is ZentazoElement)
                        {
                            ZentazoElement he = (ZentazoElement)page;
                            if (he.TypeElement == ZentazoElementType.PDF)
                            {
                                String dir = Path.GetDirectoryName(he.PathSource);
                                String numero = Convert.ToInt32(Path.GetFileNameWithoutExtension(he.PathSource)).ToString();

                                // When the PDF folder no longer exists, the part of the path
                                // before the first "PDF\" is remembered and the folder is rebased
                                // onto the order folder. Example: E:\Old\PDF\3 with DirectoryBase
                                // C:\Ord\X stores E:\Old\ and gives C:\Ord\X\PDF\3.
                                if (!Directory.Exists(dir))
                                {
                                    if (dirPDFNonTrovato == "")
                                    {
                                        dirPDFNonTrovato = dir.Substring(0, dir.IndexOf("PDF\\"));
                                    }
                                    dir = Path.Combine(ordine.DirectoryBase, dir.Substring(dir.IndexOf("PDF\\")));
                                }
                                if (he.PathSource != "")
                                {
                                    // With a remembered prefix, every PDF path is rewritten, even
                                    // when its file exists. Without one, a missing file is looked
                                    // for by name in the order folder.
                                    if (!File.Exists(he.PathSource) || dirPDFNonTrovato != "")
                                    {
                                        //cambiare la source
                                        String NewPath = "";
                                        if (dirPDFNonTrovato != "")
                                        {
                                            // Example: E:\Old\PDF\3\007.png becomes
                                            // C:\Ord\X\PDF\3\007.png.
                                            NewPath = he.PathSource.Replace(dirPDFNonTrovato, ordine.DirectoryBase + "\\");
                                        }
                                        else
                                        {
                                            NewPath = Path.Combine(ordine.DirectoryBase, Path.GetFileName(he.PathSource));
                                            if (!File.Exists(NewPath) && !File.Exists(Path.Combine(HaltoPath.HaltoFolderBase, "skippdfmancante")))
                                            {
                                                MessageBox.Show("Il file " + he.PathSource + " non è stato trovato. Impossibile proseguire");
                                                if (loading != null)
                                                    loading.Close();
                                                System.Windows.Input.Mouse.OverrideCursor = null;
                                                return;
                                            }

                                        }
                                        he.PathSource = NewPath;
                                        resize = true;
                                    }
                                    dir = Path.GetDirectoryName(he.PathSource);

                                    // The PDF file itself is listed, not the page image; it is
                                    // found through listaPDF.xml by the image's folder. Without a
                                    // match, the send stops unless skippdfmancante exists.
                                    objPDF pdf = libroPdf.PDFs.Where(x => x.DirPDF == dir).FirstOrDefault();
                                    if (pdf == null && !File.Exists(Path.Combine(HaltoPath.HaltoFolderBase, "skippdfmancante")))
                                    {
                                        MessageBox.Show("Il file " + he.PathSource + " non è stato trovato. Impossibile proseguire");
                                        if (loading != null)
                                            loading.Close();
                                        System.Windows.Input.Mouse.OverrideCursor = null;
                                        return;
                                    }
                                    // PDF files are sized with the page model's QRisoluzione, are
                                    // never resized, and are marked TipoFile.Adobe.
                                    if (pdf != null && !listaFile.ContainsKey(pdf.File) && File.Exists(pdf.File))
                                        listaFile.Add(pdf.File, new FileTransferInfo()
                                        {
                                            IDFoto = 0,
                                            IDFotoPubblicazione = 0,
                                            DoResize = false,
                                            PixelWidth = he.WidthPxReali,
                                            PixelHeight = he.HeightPxReali,
                                            PixelResizeWidth = he.DimCM.Width * LibroWRK.Pagine[k].Modello.QRisoluzione / 2.54,
                                            PixelResizeHeight = he.DimCM.Height * LibroWRK.Pagine[k].Modello.QRisoluzione / 2.54,
                                            TipologiaFile = TipoFile.Adobe,
                                        });
                                }
                            }
                            if (he.TypeElement == ZentazoElementType.Image || he.TypeElement == ZentazoElementType.MultiFoto)
                            {
                                // Clip-art pictures are not listed; continue also skips the
                                // remaining type checks for this child.
                                if (he.IdClipArt > 0)
                                    continue;
                                if (he.PathSource != "")
                                {
                                    String[] dirs = Path.GetDirectoryName(he.PathSource).Split('\\');
                                    String NewPathInterno = Path.Combine(ordine.DirectoryBase, dirs[dirs.Length - 1], Path.GetFileName(he.PathSource));
                                    // A copy in the order folder under the same last folder name
                                    // wins over the original path, even when the original still
                                    // exists.
                                    if (File.Exists(NewPathInterno) && he.PathSource != NewPathInterno)
                                    {
                                        he.PathSource = NewPathInterno;
                                        resize = true;

                                    }
                                    if (!File.Exists(he.PathSource))
                                    {
                                        String NewPath = Path.Combine(ordine.DirectoryBase, Path.GetFileName(he.PathSource));
                                        if (!File.Exists(NewPath))
                                        {
                                            NewPath = Path.Combine(HaltoPath.HaltoFotoScioltePath, Path.GetFileName(he.PathSource));
                                            if (!File.Exists(NewPath))
                                            {
                                                MessageBox.Show("Il file " + he.PathSource + " non è stato trovato. Impossibile proseguire");
                                                if (loading != null)
                                                    loading.Close();
                                                System.Windows.Input.Mouse.OverrideCursor = null;
                                                return;
                                            }
                                        }
                                        // The relocated path sets resize, so the page XAML is
                                        // saved with it.
                                        he.PathSource = NewPath;
                                        resize = true;
                                    }
                                    try
                                    {
                                        // Same external-edit check as for pocket covers. Here a
                                        // mismatch opens winfofotoerroe.ShowInfoFoto with the page
                                        // name, thumbnail folder and measured size instead of a
                                        // plain message.
                                        if (!he.IsMultiFoto && ignoraSWEsterno == false)
                                        {
                                            Size dim = FolderBrowser.ImageHelper.GetDimensions(he.PathSource);
                                            FolderBrowser.PhotoBrowser pb = libroFoto.Fotos.Where(x => x.FullPath == he.PathSource).FirstOrDefault();
                                            if (pb == null)
                                            {
                                                String NewPath = Path.Combine(ordine.DirectoryBase, Path.GetFileName(he.PathSource));
                                                pb = libroFoto.Fotos.Where(x => x.FullPath == NewPath).FirstOrDefault(); 
                                                if (pb == null)
                                                {
                                                    NewPath = Path.Combine(HaltoPath.HaltoFotoScioltePath, Path.GetFileName(he.PathSource));
                                                    pb = libroFoto.Fotos.Where(x => x.FullPath == NewPath).FirstOrDefault();
                                                    if (pb == null)
                                                    {
                                                        FileInfo fi = new FileInfo(he.PathSource);
                                                        NewPath = Path.Combine(ordine.DirectoryBase, fi.FullName.Replace(fi.Directory.Parent.FullName + "\\", ""));
                                                        pb = libroFoto.Fotos.Where(x => x.FullPath == NewPath).FirstOrDefault();
                                                        if (pb == null)
                                                            pb = libroFoto.Fotos.Where(x => new FileInfo(x.FullPath).Name == new FileInfo(NewPath).Name).FirstOrDefault();
                                                    }                                                    
                                                }
                                            }

                                            if (pb != null)
                                            {
                                                double ratio = Math.Abs((pb.GetRatio() - (dim.Width / dim.Height)));
                                                if (Math.Round(ratio, 2) > 0.05)
                                                {
                                                    System.Windows.Input.Mouse.OverrideCursor = null;
                                                    winfofotoerroe.ShowInfoFoto(pb, Path.Combine(ordine.DirectoryBase, "Miniature"), k, "Il file " + he.PathSource + " è stato modificato da un software esterno. Per inviare l'ordine verificare prima la composizione", szName, dim);
                                                    if (loading != null)
                                                        loading.Close();
                                                    System.Windows.Input.Mouse.OverrideCursor = null;
                                                    return;
                                                }
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }

                                    if (!listaFile.ContainsKey(he.PathSource))
                                    {
                                        // Before a single photo is first listed, its real size is
                                        // read from the file. The element's stored size is
                                        // replaced only when the read gives a non-zero area.
                                        if (!he.IsMultiFoto)
                                        {
                                            Size dim = FolderBrowser.ImageHelper.GetDimensions(he.PathSource);
                                            if (dim.Width * dim.Height > 0)
                                            {
                                                he.WidthPxReali = dim.Width;
                                                he.HeightPxReali = dim.Height;
                                            }
                                        }
                                            listaFile.Add(he.PathSource, new FileTransferInfo()
                                        {
                                            IDFoto = 0,
                                            IDFotoPubblicazione = 0,
                                            DoResize = he.VerificaQualityPage,
                                            IsMultifoto = he.IsMultiFoto,
                                            PixelWidth = he.WidthPxReali,
                                            PixelHeight = he.HeightPxReali,
                                            PixelResizeWidth = he.DimCM.Width * LibroWRK.Pagine[k].Modello.QRisoluzione / 2.54,
                                            PixelResizeHeight = he.DimCM.Height * LibroWRK.Pagine[k].Modello.QRisoluzione / 2.54,
                                            TipologiaFile = TipoFile.Photo,
                                        });
                                    }
                                    else
                                    {
                                        // A picture used on several pages keeps the largest target
                                        // width and height. Example at 300 per inch: 8 cm gives
                                        // about 945 pixels and 12 cm about 1417, so 1417 stays.
                                        if (listaFile[he.PathSource].PixelResizeWidth < he.DimCM.Width * LibroWRK.Pagine[k].Modello.QRisoluzione / 2.54)
                                            listaFile[he.PathSource].PixelResizeWidth = he.DimCM.Width * LibroWRK.Pagine[k].Modello.QRisoluzione / 2.54;
                                        if (listaFile[he.PathSource].PixelResizeHeight < he.DimCM.Height * LibroWRK.Pagine[k].Modello.QRisoluzione / 2.54)
                                            listaFile[he.PathSource].PixelResizeHeight = he.DimCM.Height * LibroWRK.Pagine[k].Modello.QRisoluzione / 2.54;
                                        listaFile[he.PathSource].IsMultifoto = he.IsMultiFoto;
                                    }
                                }
                            }
                        }
                        if (page is GraficaSfondo)
                        {
                            // Graphics on pages follow the same rules as on pocket covers: only
                            // "-1" graphics keep sizes and are uploaded.
                            foreach (var el in Utility.ListImages((GraficaSfondo)page, new System.IO.FileInfo(wrkLibro).DirectoryName, ref resize))
                            {
                                if (!listaFile.ContainsKey(el.FileName))
                                {
                                    if (((GraficaSfondo)page).IdGrafica == "-1")
                                    {
                                        if (!listaFile.ContainsKey(el.FileName))
                                            listaFile.Add(el.FileName, new FileTransferInfo()
                                            {
                                                IDFoto = 0,
                                                IDFotoPubblicazione = 0,
                                                DoResize = el.VerificaQualityPage,
                                                PixelWidth = el.WidthPxReali,
                                                PixelHeight = el.HeightPxReali,
                                                PixelResizeWidth = el.DimCM.Width * el.QualityPage / 2.54,
                                                PixelResizeHeight = el.DimCM.Height * el.QualityPage / 2.54,
                                                TipologiaFile = TipoFile.GraficaLibro
                                            });
                                    }
                                    else
                                    {
                                        if (!listaFile.ContainsKey(NodoManager.Separatore + el.FileName))
                                            listaFile.Add(NodoManager.Separatore + el.FileName, new FileTransferInfo()
                                            {
                                                IDFoto = 0,
                                                IDFotoPubblicazione = 0,
                                                DoResize = false,
                                                PixelWidth = 0,
                                                PixelHeight = 0,
                                                PixelResizeWidth = 0,
                                                PixelResizeHeight = 0,
                                                TipologiaFile = TipoFile.GraficaLibro
                                            });
                                    }

                                }
                                else
                                {
                                    if (((GraficaSfondo)page).IdGrafica == "-1")
                                    {
                                        if (listaFile[el.FileName].MegaResizePixel < el.MegaPixelPage)
                                        {
                                            
                                            listaFile[el.FileName].DoResize = el.VerificaQualityPage;
                                            listaFile[el.FileName].PixelWidth = el.WidthPxReali;
                                            listaFile[el.FileName].PixelHeight = el.HeightPxReali;
                                            listaFile[el.FileName].PixelResizeWidth = el.DimCM.Width * el.QualityPage / 2.54;
                                            listaFile[el.FileName].PixelResizeHeight = el.DimCM.Height * el.QualityPage / 2.54;
                                        }
                                    }
                                }
                            }
                        }
                        if (page is RichTextBox)
                        {
                            // Pictures in rich text are keyed by the local path of their
                            // BitmapImage. ListImages returns only pictures whose source is a
                            // BitmapImage with a UriSource, so this cast holds.
                            foreach (var el in Utility.ListImages(((RichTextBox)page).Document))
                            {
                                if (!listaFile.ContainsKey(((BitmapImage)el.Source).UriSource.LocalPath))
                                    listaFile.Add(((BitmapImage)el.Source).UriSource.LocalPath, new FileTransferInfo()
                                    {
                                        IDFoto = 0,
                                        IDFotoPubblicazione = 0,
                                        DoResize = el.VerificaQualityPage,
                                        PixelWidth = el.WidthPxReali,//setto le dim real percentuali...
                                        PixelHeight = el.HeightPxReali,
                                        PixelResizeWidth = el.DimCM.Width * el.QualityPage / 2.54,
                                        PixelResizeHeight = el.DimCM.Height * el.QualityPage / 2.54,
                                        TipologiaFile = TipoFile.Photo
                                    });
                                else if (listaFile[((BitmapImage)el.Source).UriSource.LocalPath].MegaResizePixel < el.MegaPixelPage)
                                {
                                    listaFile[((BitmapImage)el.Source).UriSource.LocalPath].DoResize = el.VerificaQualityPage;
                                    listaFile[((BitmapImage)el.Source).UriSource.LocalPath].PixelWidth = el.WidthPxReali;
                                    listaFile[((BitmapImage)el.Source).UriSource.LocalPath].PixelHeight = el.HeightPxReali;
                                    listaFile[((BitmapImage)el.Source).UriSource.LocalPath].PixelResizeWidth = el.DimCM.Width * el.QualityPage / 2.54;
                                    listaFile[((BitmapImage)el.Source).UriSource.LocalPath].PixelResizeHeight = el.DimCM.Height * el.QualityPage / 2.54;
                                }
                            }
                        }
                        if (page is ElementoImage)
                        {
                            // A picture without a file name falls back to its source text or to a
                            // packaged placeholder pack URI. A pack URI is not a file path, so the
                            // File.Exists test later keeps the placeholder out of ordine.Files.
                            if (((ElementoImage)page).FileName == null)
                            {
                                if (((ElementoImage)page).Source != null)
                                    ((ElementoImage)page).FileName = ((ElementoImage)page).Source.ToString();
                                else
                                    ((ElementoImage)page).FileName = "pack://application:,,,/TorvoLin;component/Images/images.png";
                            }
                            if (!listaFile.ContainsKey(((ElementoImage)page).FileName))
                                listaFile.Add(((ElementoImage)page).FileName, new FileTransferInfo()
                                {
                                    IDFoto = 0,
                                    IDFotoPubblicazione = 0,
                                    DoResize = ((ElementoImage)page).VerificaQualityPage,
                                    PixelWidth = ((ElementoImage)page).WidthPxReali,
                                    PixelHeight = ((ElementoImage)page).HeightPxReali,
                                    PixelResizeWidth = ((ElementoImage)page).DimCM.Width * ((ElementoImage)page).QualityPage / 2.54,
                                    PixelResizeHeight = ((ElementoImage)page).DimCM.Height * ((ElementoImage)page).QualityPage / 2.54,
                                    TipologiaFile = TipoFile.Photo
                                });
                            else if (listaFile[((ElementoImage)page).FileName].MegaResizePixel < ((ElementoImage)page).MegaPixelPage)
                            {
                                listaFile[((ElementoImage)page).FileName].DoResize = ((ElementoImage)page).VerificaQualityPage;
                                listaFile[((ElementoImage)page).FileName].PixelWidth = ((ElementoImage)page).WidthPxReali;
                                listaFile[((ElementoImage)page).FileName].PixelHeight = ((ElementoImage)page).HeightPxReali;
                                listaFile[((ElementoImage)page).FileName].PixelResizeWidth = ((ElementoImage)page).DimCM.Width * ((ElementoImage)page).QualityPage / 2.54;
                                listaFile[((ElementoImage)page).FileName].PixelResizeHeight = ((ElementoImage)page).DimCM.Height * ((ElementoImage)page).QualityPage / 2.54;
                            }
                        }
                        if (page is ElementoContainer)
                        {
                            if (!listaFile.ContainsKey(((ElementoContainer)page).FileName))
                                listaFile.Add(((ElementoContainer)page).FileName, new FileTransferInfo()
                                {
                                    IDFoto = 0,
                                    IDFotoPubblicazione = 0,
                                    DoResize = ((ElementoContainer)page).VerificaQualityPage,
                                    PixelWidth = ((ElementoContainer)page).WidthPxReali,
                                    PixelHeight = ((ElementoContainer)page).HeightPxReali,
                                    PixelResizeWidth = ((ElementoContainer)page).DimCM.Width * ((ElementoContainer)page).QualityPage / 2.54,
                                    PixelResizeHeight = ((ElementoContainer)page).DimCM.Height * ((ElementoContainer)page).QualityPage / 2.54,
                                    TipologiaFile = TipoFile.Photo
                                });
                            else if (listaFile[((ElementoContainer)page).FileName].MegaResizePixel < ((ElementoContainer)page).MegaPixelPage)
                            {
                                listaFile[((ElementoContainer)page).FileName].DoResize = ((ElementoContainer)page).VerificaQualityPage;
                                listaFile[((ElementoContainer)page).FileName].PixelWidth = ((ElementoContainer)page).WidthPxReali;
                                listaFile[((ElementoContainer)page).FileName].PixelHeight = ((ElementoContainer)page).HeightPxReali;
                                listaFile[((ElementoContainer)page).FileName].PixelResizeWidth = ((ElementoContainer)page).DimCM.Width * ((ElementoContainer)page).QualityPage / 2.54;
                                listaFile[((ElementoContainer)page).FileName].PixelResizeHeight = ((ElementoContainer)page).DimCM.Height * ((ElementoContainer)page).QualityPage / 2.54;
                            }
                        }
                        if (page is GenericContainer)
                        {
                            // Only the content of a GenericContainer is inspected, using the same
                            // rules as the matching top-level types.
                            FrameworkElement fElement = ((GenericContainer)page).ContentElement;
                            if (fElement is RichTextBox)
                            {
                                foreach (var el in Utility.ListImages(((RichTextBox)fElement).Document))
                                {
                                    if (!listaFile.ContainsKey(((BitmapImage)el.Source).UriSource.LocalPath))
                                        listaFile.Add(((BitmapImage)el.Source).UriSource.LocalPath, new FileTransferInfo()
                                        {
                                            IDFoto = 0,
                                            IDFotoPubblicazione = 0,
                                            DoResize = el.VerificaQualityPage,
                                            PixelWidth = el.WidthPxReali,
                                            PixelHeight = el.HeightPxReali,
                                            PixelResizeWidth = el.DimCM.Width * el.QualityPage / 2.54,
                                            PixelResizeHeight = el.DimCM.Height * el.QualityPage / 2.54,
                                            TipologiaFile = TipoFile.Photo
                                        });
                                    else if (listaFile[((BitmapImage)el.Source).UriSource.LocalPath].MegaResizePixel < el.MegaPixelPage)
                                    {
                                        listaFile[((BitmapImage)el.Source).UriSource.LocalPath].DoResize = el.VerificaQualityPage;
                                        listaFile[((BitmapImage)el.Source).UriSource.LocalPath].PixelWidth = el.WidthPxReali;
                                        listaFile[((BitmapImage)el.Source).UriSource.LocalPath].PixelHeight = el.HeightPxReali;
                                        listaFile[((BitmapImage)el.Source).UriSource.LocalPath].PixelResizeWidth = el.DimCM.Width * el.QualityPage / 2.54;
                                        listaFile[((BitmapImage)el.Source).UriSource.LocalPath].PixelResizeHeight = el.DimCM.Height * el.QualityPage / 2.54;
                                    }
                                }
                            }
                            if (fElement is ElementoImage)
                            {
                                if (!listaFile.ContainsKey(((ElementoImage)fElement).FileName))
                                    listaFile.Add(((ElementoImage)fElement).FileName, new FileTransferInfo()
                                    {
                                        IDFoto = 0,
                                        IDFotoPubblicazione = 0,
                                        DoResize = ((ElementoImage)fElement).VerificaQualityPage,
                                        PixelWidth = ((ElementoImage)fElement).WidthPxReali,
                                        PixelHeight = ((ElementoImage)fElement).HeightPxReali,
                                        PixelResizeWidth = ((ElementoImage)fElement).DimCM.Width * ((ElementoImage)fElement).QualityPage / 2.54,
                                        PixelResizeHeight = ((ElementoImage)fElement).DimCM.Height * ((ElementoImage)fElement).QualityPage / 2.54,
                                        TipologiaFile = TipoFile.Photo
                                    });
                                else if (listaFile[((ElementoImage)fElement).FileName].MegaResizePixel < ((ElementoImage)fElement).MegaPixelPage)
                                {
                                    listaFile[((ElementoImage)fElement).FileName].DoResize = ((ElementoImage)fElement).VerificaQualityPage;
                                    listaFile[((ElementoImage)fElement).FileName].PixelWidth = ((ElementoImage)fElement).WidthPxReali;
                                    listaFile[((ElementoImage)fElement).FileName].PixelHeight = ((ElementoImage)fElement).HeightPxReali;
                                    listaFile[((ElementoImage)fElement).FileName].PixelResizeWidth = ((ElementoImage)fElement).DimCM.Width * ((ElementoImage)fElement).QualityPage / 2.54;
                                    listaFile[((ElementoImage)fElement).FileName].PixelResizeHeight = ((ElementoImage)fElement).DimCM.Height * ((ElementoImage)fElement).QualityPage / 2.54;
                                }
                            }
                            if (fElement is ElementoContainer)
                            {
                                if (!listaFile.ContainsKey(((ElementoContainer)fElement).FileName))
                                    listaFile.Add(((ElementoContainer)fElement).FileName, new FileTransferInfo()
                                    {
                                        IDFoto = 0,
                                        IDFotoPubblicazione = 0,
                                        DoResize = ((ElementoContainer)fElement).VerificaQualityPage,
                                        PixelWidth = ((ElementoContainer)fElement).WidthPxReali,
                                        PixelHeight = ((ElementoContainer)fElement).HeightPxReali,
                                        PixelResizeWidth = ((ElementoContainer)fElement).DimCM.Width * ((ElementoContainer)fElement).QualityPage / 2.54,
                                        PixelResizeHeight = ((ElementoContainer)fElement).DimCM.Height * ((ElementoContainer)fElement).QualityPage / 2.54,
                                        TipologiaFile = TipoFile.Photo
                                    });
                                else if (listaFile[((ElementoContainer)fElement).FileName].MegaResizePixel < ((ElementoContainer)fElement).MegaPixelPage)
                                {
                                    listaFile[((ElementoContainer)fElement).FileName].DoResize = ((ElementoContainer)fElement).VerificaQualityPage;
                                    listaFile[((ElementoContainer)fElement).FileName].PixelWidth = ((ElementoContainer)fElement).WidthPxReali;
                                    listaFile[((ElementoContainer)fElement).FileName].PixelHeight = ((ElementoContainer)fElement).HeightPxReali;
                                    listaFile[((ElementoContainer)fElement).FileName].PixelResizeWidth = ((ElementoContainer)fElement).DimCM.Width * ((ElementoContainer)fElement).QualityPage / 2.54;
                                    listaFile[((ElementoContainer)fElement).FileName].PixelResizeHeight = ((ElementoContainer)fElement).DimCM.Height * ((ElementoContainer)fElement).QualityPage / 2.54;
                                }
                            }
                        }
                        if (page is ElementoPDF)
                        {
                            // ElementoPDF entries are listed by path with no sizes, so they are
                            // sent as they are.
                            if (!listaFile.ContainsKey(((ElementoPDF)page).Path))
                                listaFile.Add(((ElementoPDF)page).Path, new FileTransferInfo()
                                {
                                    IDFoto = 0,
                                    IDFotoPubblicazione = 0,
                                    DoResize = false,
                                    PixelWidth = 0,
                                    PixelHeight = 0,
                                    PixelResizeWidth = 0,
                                    PixelResizeHeight = 0,
                                    TipologiaFile = TipoFile.Adobe
                                });

                        }
                    }
                    //Aggiorno il path del xaml
                    if (resize)
                        LibroWRK.Pagine[k].XAML = System.Windows.Markup.XamlWriter.Save(cv);

                    // Font del libro
                    FontManager.LoadData();
                    // LoadData runs before each page's fonts are read from its XAML, after any
                    // rewrite above. The names are gathered by reference into listaFontLibro.
                    FontManager.extraxtFont(LibroWRK.Pagine[k].XAML, ref listaFontLibro);
                }




                // ordine.Files is rebuilt from the dictionary; keys carrying
                // NodoManager.Separatore and paths that do not exist are dropped.
                ordine.Files.Clear();
                foreach (string file in listaFile.Keys)
                {
                    if (!file.Contains(NodoManager.Separatore))
                    {
                        if (File.Exists(file))
                        {
                            // The target size is used only when it is positive and smaller than
                            // the real size; otherwise the real size is kept. Example: a real
                            // width of 4000 with a target of 2362 gives 2362, while a target of
                            // 5000 or 0 gives 4000.
                            ordine.Files.Add(new H5FileInfo
                                {
                                    FileName = file,
                                    IDFoto = listaFile[file].GetIDFoto(),
                                    DoResize = listaFile[file].DoResize,
                                    IsMultifoto = listaFile[file].IsMultifoto,
                                    PixelWidth = listaFile[file].PixelWidth,
                                    PixelHeight = listaFile[file].PixelHeight,//setto le dim real percentuali...
                                    PixelResizeWidth = (listaFile[file].PixelResizeWidth < listaFile[file].PixelWidth && listaFile[file].PixelResizeWidth > 0) ? listaFile[file].PixelResizeWidth : listaFile[file].PixelWidth,
                                    PixelResizeHeight = (listaFile[file].PixelResizeHeight < listaFile[file].PixelHeight && listaFile[file].PixelResizeHeight > 0) ? listaFile[file].PixelResizeHeight : listaFile[file].PixelHeight,
                                    TipologiaFile = listaFile[file].TipologiaFile,
                                });
                        }
                    }
                }
                if (File.Exists(@"c:\temp\showdebug.txt"))
                {
                    MessageBox.Show("Foto rilevate " + listaFile.Count + " file ordine = " + ordine.Files.Count);
                }
                // Fonts are added as License files named by the font string, with no existence
                // check; SendPhoto uploads them with .fnt appended.
                foreach (String el in listaFontLibro)
                    ordine.Files.Add(new H5FileInfo
                    {
                        FileName = el,
                        IDFoto = 0,
                        IDFotoPubblicazione = 0,
                        TipologiaFile = TipoFile.License
                    });
            }
            else
            {
                // A non-book order clears LibroWRK, so InvioFotoCompleto goes straight to
                // OrdFoto_Complete.
                LibroWRK = null;
            }

            guidPubblicazione = Guid.NewGuid().ToString();

            // A missing format node is looked up from the book's Formato when a book was read, and
            // from the order's IDFormato otherwise. The product lookup below and JPGQuality both
            // need it.
            if (ordine.NodoFormato == null)
            {
                if (LibroWRK != null)
                {
                    ordine.NodoFormato = App.Listino.GetNodoByFormato(LibroWRK.Formato);
                }
                else
                {
                    ordine.NodoFormato = App.Listino.GetNodoByFormato(ordine.IDFormato);
                }
            }

            // Product data for this format. Its "clearpages" tag empties the upload list below,
            // while ordine.Files keeps its entries.
            ProductInfo pf = App.storeViewModel.AllFormati.Where(x => x.NodoFormato.Formato == ordine.NodoFormato.Formato).FirstOrDefault();

            // The upload list depends on the format type: Libro uses getListaFilePerUpload,
            // Accessorio uploads nothing of its own, and Fotolibro and Altro use
            // getListaFileImmagini. Generated files may be appended afterwards.
            if (ordine.FormatoType == TipoFormato.Libro)
            {
                filesToUpload = ordine.getListaFilePerUpload();
            }
            if (ordine.FormatoType == TipoFormato.Accessorio)
            {
                filesToUpload.Clear();
            }
            if (pf != null && pf.Tags.Contains("clearpages"))
            {
                filesToUpload.Clear();
            }
            if (ordine.FormatoType == TipoFormato.Fotolibro || ordine.FormatoType == TipoFormato.Altro)
            {
                filesToUpload = ordine.getListaFileImmagini();
                if (File.Exists(@"c:\temp\showdebug.txt"))
                {
                    MessageBox.Show("File to upload " + filesToUpload.Count);
                }

                if (ordine.FormatoType == TipoFormato.Altro)
                {
                    //InfoGenerali XML
                    if (ordine.InfoGeneraliGraphics != null)
                    {
                        // For Altro orders with InfoGeneraliGraphics, a summary XML named
                        // <IDFormato>_infogenerali.xml is written in the order folder, replacing
                        // any earlier one. It is then queued and added to ordine.Files.
                        String file = Path.Combine(ordine.DirectoryBase, ordine.IDFormato + "_infogenerali.xml");
                        using (FileStream filestr = new FileStream(file, FileMode.Create, FileAccess.ReadWrite))
                        {
                            using (XmlTextWriter writer = new XmlTextWriter(filestr, null))
                            {

                                writer.WriteStartDocument();
                                writer.Formatting = Formatting.Indented;
                                writer.WriteStartElement("InfoGenerali");
                                writer.WriteStartElement("Prodotto");
                                CommonData.Utility.ScriviNodoXml(writer, "IDFormato", ordine.Info.IDFormato.ToString());
                                CommonData.Utility.ScriviNodoXml(writer, "Titolo", ordine.Info.Titolo);
                                CommonData.Utility.ScriviNodoXml(writer, "NumeroPagine", ordine.InfoGeneraliGraphics.NumeroTotalePagine.ToString());
                                writer.WriteEndElement();

                                writer.WriteStartElement("Tema");
                                CommonData.Utility.ScriviNodoXml(writer, "IDTema", ordine.InfoGeneraliGraphics.IDTema.ToString());                               
                                CommonData.Utility.ScriviNodoXml(writer, "Titolo", ordine.InfoGeneraliGraphics.DesTema);
                                writer.WriteEndElement();

                                if (ordine.InfoGeneraliGraphics.IDCopertina > 0)
                                {
                                    writer.WriteStartElement("Copertina");
                                    CommonData.Utility.ScriviNodoXml(writer, "IDFormato", ordine.InfoGeneraliGraphics.IDCopertina.ToString());
                                    CommonData.Utility.ScriviNodoXml(writer, "DesCopertina", ordine.InfoGeneraliGraphics.DesCopertina);
                                    CommonData.Utility.ScriviNodoXml(writer, "IDColore", ordine.InfoGeneraliGraphics.IDColoreCopertina.ToString());
                                    CommonData.Utility.ScriviNodoXml(writer, "DesColore", ordine.InfoGeneraliGraphics.DesColoreCopertina);
                                    CommonData.Utility.ScriviNodoXml(writer, "Personalizzata", ordine.InfoGeneraliGraphics.HasCopertinaPersonalizzata.ToString());
                                    CommonData.Utility.ScriviNodoXml(writer, "TitoloCopertina", ordine.InfoGeneraliGraphics.TitoloCopertina);
                                    writer.WriteEndElement();
                                }

                                if (ordine.InfoGeneraliGraphics.IDValigia > 0)
                                {
                                    writer.WriteStartElement("Valigia");
                                    CommonData.Utility.ScriviNodoXml(writer, "IDFormato", ordine.InfoGeneraliGraphics.IDValigia.ToString());
                                    CommonData.Utility.ScriviNodoXml(writer, "DesValigia", ordine.InfoGeneraliGraphics.DesValigia);
                                    CommonData.Utility.ScriviNodoXml(writer, "IDColore", ordine.InfoGeneraliGraphics.IDColoreValigia.ToString());
                                    CommonData.Utility.ScriviNodoXml(writer, "DesColore", ordine.InfoGeneraliGraphics.DesColoreValigia);
                                    writer.WriteEndElement();
                                }

                                if (ordine.InfoGeneraliGraphics.IDCornice > 0)
                                {
                                    writer.WriteStartElement("Cornice");
                                    CommonData.Utility.ScriviNodoXml(writer, "IDFormato", ordine.InfoGeneraliGraphics.IDCornice.ToString());
                                    CommonData.Utility.ScriviNodoXml(writer, "DesCornice", ordine.InfoGeneraliGraphics.DesCornice);
                                    CommonData.Utility.ScriviNodoXml(writer, "IDColore", ordine.InfoGeneraliGraphics.IDColoreCornice.ToString());
                                    CommonData.Utility.ScriviNodoXml(writer, "DesColore", ordine.InfoGeneraliGraphics.DesColoreCornice);
                                    writer.WriteEndElement();
                                }

                                if (ordine.InfoGeneraliGraphics.Pockets != null && ordine.InfoGeneraliGraphics.Pockets.Count > 0)
                                {
                                    writer.WriteStartElement("Pockets");
                                    foreach (var poc in ordine.InfoGeneraliGraphics.Pockets)
                                    {
                                        writer.WriteStartElement("Pocket");
                                        CommonData.Utility.ScriviNodoXml(writer, "IDFormato", poc.IdFormato.ToString());
                                        CommonData.Utility.ScriviNodoXml(writer, "NumeroCopie", poc.Copie.ToString());
                                        writer.WriteEndElement();
                                    }
                                    writer.WriteEndElement();
                                }

                                if (ordine.InfoGeneraliGraphics.Pagamento != null)
                                {
                                    writer.WriteStartElement("Pagamento_Spedizione");
                                    CommonData.Utility.ScriviNodoXml(writer, "DesPagamento", ordine.InfoGeneraliGraphics.Pagamento.DesPagamento);
                                    CommonData.Utility.ScriviNodoXml(writer, "DesSpedizione", ordine.InfoGeneraliGraphics.Pagamento.DesSpedizione);
                                    CommonData.Utility.ScriviNodoXml(writer, "CapSpedizione", ordine.InfoGeneraliGraphics.Pagamento.CapSpedizione);
                                    CommonData.Utility.ScriviNodoXml(writer, "CittaSpedizione", ordine.InfoGeneraliGraphics.Pagamento.CittaSpedizione);
                                    CommonData.Utility.ScriviNodoXml(writer, "CodiceFiscale", ordine.InfoGeneraliGraphics.Pagamento.CodiceFiscale);
                                    CommonData.Utility.ScriviNodoXml(writer, "HasIndirizzoAlternativo", ordine.InfoGeneraliGraphics.Pagamento.HasIndirizzoAlternativo.ToString());
                                    CommonData.Utility.ScriviNodoXml(writer, "IDNazione", ordine.InfoGeneraliGraphics.Pagamento.IDNazione.ToString());
                                    CommonData.Utility.ScriviNodoXml(writer, "IDTipoSpedizione", ordine.InfoGeneraliGraphics.Pagamento.IDTipoSpedizione.ToString());
                                    CommonData.Utility.ScriviNodoXml(writer, "IndirizzoSpedizione", ordine.InfoGeneraliGraphics.Pagamento.IndirizzoSpedizione);
                                    CommonData.Utility.ScriviNodoXml(writer, "NazioneSpedizione", ordine.InfoGeneraliGraphics.Pagamento.NazioneSpedizione);
                                    CommonData.Utility.ScriviNodoXml(writer, "NomeSpedizione", ordine.InfoGeneraliGraphics.Pagamento.NomeSpedizione);
                                    CommonData.Utility.ScriviNodoXml(writer, "PartitaIVA", ordine.InfoGeneraliGraphics.Pagamento.PartitaIVA);
                                    CommonData.Utility.ScriviNodoXml(writer, "ProvinciaSpedizione", ordine.InfoGeneraliGraphics.Pagamento.ProvinciaSpedizione);
                                    CommonData.Utility.ScriviNodoXml(writer, "RichiediFattura", ordine.InfoGeneraliGraphics.Pagamento.RichiediFattura.ToString());
                                    CommonData.Utility.ScriviNodoXml(writer, "TipoPagamento", ordine.InfoGeneraliGraphics.Pagamento.TipoPagamento);
                                    writer.WriteEndElement();
                                }

                                writer.WriteStartElement("InfoFiles");
                                // Every upload entry must carry InfoFoto. A null entry or a
                                // missing InfoFoto throws, and the exception leaves
                                // InviaOrdineLibro with that message.
                                foreach (H5FileInfo fi in filesToUpload)
                                {
                                    if (fi == null)
                                        throw new Exception("Creato per te: nessun file da inviare");
                                    if (fi.InfoFoto == null)
                                        throw new Exception("Creato per te: informazioni compilate in modo errato");
                                    writer.WriteStartElement("File");
                                    CommonData.Utility.ScriviNodoXml(writer, "FileName", fi.FileName);
                                    CommonData.Utility.ScriviNodoXml(writer, "Tipologia", fi.TipologiaFile.ToString());
                                    CommonData.Utility.ScriviNodoXml(writer, "CodiceArticolo", fi.InfoFoto.CodiceArticolo);
                                    CommonData.Utility.ScriviNodoXml(writer, "Descrizione", fi.InfoFoto.Descrizione);
                                    CommonData.Utility.ScriviNodoXml(writer, "Note", fi.InfoFoto.Note);
                                    CommonData.Utility.ScriviNodoXml(writer, "Prezzo", fi.InfoFoto.Prezzo.ToString());
                                    CommonData.Utility.ScriviNodoXml(writer, "Importante", fi.InfoFoto.Importante.ToString());
                                    CommonData.Utility.ScriviNodoXml(writer, "PaginaIntera", fi.InfoFoto.PaginaIntera.ToString());
                                    CommonData.Utility.ScriviNodoXml(writer, "Copertina", fi.InfoFoto.IsCopertina.ToString());
                            
                                    writer.WriteEndElement();

                                }
                                writer.WriteEndElement();

                                writer.WriteEndElement();

                                writer.WriteEndDocument();
                                writer.Flush();
                                writer.Close();
                            }
                            filestr.Close();
                        }
                        filesToUpload.Add(new H5FileInfo()
                        {
                            TipologiaFile = TipoFile.Photo,
                            FileName = file,
                            NumCopie = 1,
                            TipoOrdine = TipoFormato.Accessorio,
                            TipoInvio = tagTipoInvio.Nessuno,
                        });
                        ordine.Files.Add((H5FileInfo)filesToUpload[filesToUpload.Count - 1]);
                    }

                    {
                        // If GADGET_<folder>_<IDFormato>.jpg exists in the order folder, it
                        // replaces every other file, including the summary XML. Example: folder
                        // C:\Ord\ABC and IDFormato 12 give GADGET_ABC_12.jpg.
                        DirectoryInfo dinfo = new DirectoryInfo(ordine.DirectoryBase);
                        String file = Path.Combine(ordine.DirectoryBase, "GADGET_" + dinfo.Name + "_" + ordine.IDFormato + ".jpg");
                        if (File.Exists(file))
                        {
                            filesToUpload.Clear();
                            filesToUpload.Add(new H5FileInfo()
                            {
                                TipologiaFile = TipoFile.Photo,
                                FileName = file,
                                NumCopie = 1,
                                TipoOrdine = TipoFormato.Accessorio,
                                TipoInvio = tagTipoInvio.Nessuno,
                            });
                            ordine.Files.Clear();
                            ordine.Files.Add((H5FileInfo)filesToUpload[filesToUpload.Count - 1]);
                        }

                    }
                }
            }

            if (ordine.OrdineCopertinaPersonalizzata != null)
            {
                // A custom cover is serialized to <IDFormato>_coppers.xcpl in the order folder and
                // added to both lists.
                String file = Path.Combine(ordine.DirectoryBase, ordine.IDFormato + "_coppers.xcpl");
                ordine.OrdineCopertinaPersonalizzata.Serialize(file);
                filesToUpload.Add(new H5FileInfo() {TipologiaFile = TipoFile.Photo, FileName = file, NumCopie = 1, TipoOrdine = TipoFormato.Accessorio, TipoInvio = tagTipoInvio.Nessuno });
                ordine.Files.Add((H5FileInfo)filesToUpload[filesToUpload.Count - 1]);
            }


            if (ordine.OrdineScatolaDesignPro != null)
            {
                // An order with OrdineScatolaDesignPro but no folder gets a new folder under the
                // orders directory, named by an upper-case GUID.
                if (ordine.DirectoryBase == null)
                {
                    var guid = System.Guid.NewGuid().ToString();
                    String dir = App.GetDirectory(H5SyncFileType.Ordini) + @"\" + guid.ToUpper();
                    if (!Directory.Exists(dir))
                        Directory.CreateDirectory(dir);
                    ordine.DirectoryBase = dir;
                }
               
                // Written as <IDFormato>scatola_coppers.xcpl, apart from the custom cover file, so an
                // order with both keeps each file and queues each once.
                String file = Path.Combine(ordine.DirectoryBase, ordine.IDFormato + "scatola_coppers.xcpl");
                ordine.OrdineScatolaDesignPro.Serialize(file);
                filesToUpload.Add(new H5FileInfo() { TipologiaFile = TipoFile.Photo, FileName = file, NumCopie = 1, TipoOrdine = TipoFormato.Accessorio, TipoInvio = tagTipoInvio.Nessuno });
                ordine.Files.Add((H5FileInfo)filesToUpload[filesToUpload.Count - 1]);
            }
            
            foreach (FileTransferInfo file in filesToUpload)
            {
                // Every queued file carries the user's credentials and account data for the
                // upload. InvioFotoCompleto and FineInvioOrdine blank them again afterwards.
                file.User = App.MySettings.utenteManager.GetUser();
                file.PasswordCrypt = App.MySettings.utenteManager.GetPasswordCrypt();
                file.AccountGoogle = App.MySettings.utenteManager.GetEmailGoogleCrypt();
                file.Nominativo = App.MySettings.utenteManager.GetNominativoGoogle();
                if (ordine.IDOrdine <= 0 && ordine.IDDettordine <= 0)
                {
                    // New orders choose the cut mode per file: Crop when the crop area starts away
                    // from the top-left (Left or Top above 0), else Rettangolo, or Automatico when
                    // TaglioAutomatico is set. Orders being modified use Nessuno.
                    file.TipoInvio = (((H5FileInfo)file).AreaCrop.Left > 0 || ((H5FileInfo)file).AreaCrop.Top > 0) ? tagTipoInvio.Crop : (((H5FileInfo)file).TaglioAutomatico == false ? tagTipoInvio.Rettangolo : tagTipoInvio.Automatico);
                }
                else
                    file.TipoInvio = tagTipoInvio.Nessuno;

                file.NumeroPagineLibro = ordine.GetNumeroPagineLibroEffettive();
                file.TipoOrdine = ordine.FormatoType;
                file.GUID = guidPubblicazione;
                file.IDFormato = ordine.IDFormatoOrdinabile;
                file.JPGQuality = ordine.GetNodoformato().JPEGQuality;

                // Fotolibro files keep their own copy counts, while all other formats take the
                // order's NumeroCopie.
                if (ordine.FormatoType != TipoFormato.Fotolibro)
                {
                    file.NumCopie = ordine.NumeroCopie;
                }
            }

            // Pockets are matched by position between the work book and the order, so
            // ordine.LibriPocket must have at least as many entries as LibroWRK.LibriPockets. A
            // standard cover copies its IDs; otherwise a custom cover is serialized and uploaded.
            if (ordine.FormatoType != TipoFormato.Fotolibro && LibroWRK != null && LibroWRK.LibriPockets != null && ordine.LibriPocket != null && LibroWRK.LibriPockets.Count > 0 && ordine.LibriPocket.Count > 0)
            {
                for (int kk = 0; kk < LibroWRK.LibriPockets.Count; kk++)
                {
                    if (ordine.LibriPocket[kk].IDCopertina > 0)
                    {
                        LibroWRK.LibriPockets[kk].IDCopertina = ordine.LibriPocket[kk].IDCopertina;
                        LibroWRK.LibriPockets[kk].IDColoreCopertina = ordine.LibriPocket[kk].IDColoreCopertina;
                    }
                    else if (ordine.LibriPocket[kk].CopertinaPersonalizzataPocket != null)
                    {
                        // Example: IdFormato 55 at kk = 0 gives 55gen001_coppers.xcpl.
                        String file = Path.Combine(ordine.DirectoryBase, ordine.LibriPocket[kk].IdFormato.ToString() + "gen" + (kk + 1).ToString().PadLeft(3, '0') + "_coppers.xcpl");
                        ordine.LibriPocket[kk].CopertinaPersonalizzataPocket.Serialize(file);
                        LibroWRK.LibriPockets[kk].CopertinaPersonalizzataPocket = ordine.LibriPocket[kk].CopertinaPersonalizzataPocket;
                        filesToUpload.Add(new H5FileInfo()
                        {
                            TipologiaFile = TipoFile.CopertinaLibro,
                            FileName = file,
                            NumCopie = 1,
                            TipoOrdine = TipoFormato.Accessorio,
                            TipoInvio = tagTipoInvio.Nessuno,
                            User = App.MySettings.utenteManager.GetUser(),
                            PasswordCrypt = App.MySettings.utenteManager.GetPasswordCrypt(),
                        });
                        ordine.Files.Add((H5FileInfo)filesToUpload[filesToUpload.Count - 1]);
                    }
                }
                // After the loop, the order's pockets are the work book's pockets, so the copied
                // cover data reaches FineInvioOrdine.
                ordine.LibriPocket = LibroWRK.LibriPockets;
            }

            ActiveOrdine = ordine;
            if (loading != null )
                loading.Close();

            for (int k = 0; k < filesToUpload.Count; k++)
            {
                // Entries naming the packaged placeholder image are removed; k-- keeps the loop on
                // the entry that moved into the freed slot.
                if ("/TorvoLin;component/Images/images.png" == filesToUpload[k].FileName)
                {
                    filesToUpload.RemoveAt(k);
                    k--;
                }
            }

            if (File.Exists(@"c:\temp\showdebug.txt")|| File.Exists(Path.Combine(HaltoPath.HaltoFolderBase, "logopt")))
            {
                MessageBox.Show("1. Caricato i File correttamente num files = " + filesToUpload.Count);
            }


            // Without FTP, the uploader runs and reports through events. With FTP, every step runs
            // here in order: pictures, InvioFotoCompleto to build the work file, then for Libro
            // orders the work file and FineInvioOrdine, each step checking StopFTPTransfer first.
            if (App.FTPActive == false)
                fileUploader.UploadFiles(filesToUpload);
            else
            {
                totfile = filesToUpload.Count;
                // The total also counts the work file when the order already has one.
                if (ActiveOrdine.FormatoType == TipoFormato.Libro)
                {
                    if (ActiveOrdine.FileLibroWrk != null)
                        totfile++;
                }
				totfiletransfer = 0;

                if (CommonData.Utility.StopFTPTransfer == false)
                    sendFileFTP(filesToUpload, ActiveOrdine.RichiediCorrezione, FTPClient_OnSendData, false);

                if (CommonData.Utility.StopFTPTransfer == false)
                    InvioFotoCompleto();

                if (ActiveOrdine.FormatoType == TipoFormato.Libro)
                {
                    if (ActiveOrdine.FileLibroWrk != null)
                    {
                        if (CommonData.Utility.StopFTPTransfer == false)
                            sendFileFTP(filesToUpload, ActiveOrdine.RichiediCorrezione, FTPClient_OnSendData, true);
                        if (CommonData.Utility.StopFTPTransfer == false)
                            FineInvioOrdine();
                    }
                }
                    
            }
        }

        /// <summary>
        /// Fills each FTP progress report from this class's counters and passes it to the cart view
        /// or the sequencer, whichever is visible. A zero total is replaced by the transferred
        /// count.
        /// </summary>
        void FTPClient_OnSendData(object sender, SendDataEventArgs e)
        {
            if (totfile == 0)
                totfile = totfiletransfer;
            e.NumeroFilesToTransfer = totfile;
            e.NumeroFilesTransfered = totfiletransfer;
            e.CurrentFile = CurrentFile;
            e.Titolo = ActiveOrdine.Info.DesBreve;
            // OrdineDaInviare is zero-based, so the first order is reported as 1.
            e.NumeroOrderTransfered = OrdineDaInviare+1;

            if (App.h5Main.carrelloView.IsVisible)
                App.h5Main.carrelloView.AggiornaDatiInvio(e);

            if (App.h5Main.sequenziatore.IsVisible)
                App.h5Main.sequenziatore.AggiornaDatiInvio(e);
        }

        /// <summary>
        /// Returns a width and height with the original aspect ratio whose product is pixResize:
        /// width = sqrt(ratio × pixResize) and height = sqrt(pixResize / ratio). Example: 4000×3000
        /// with 3,000,000 pixels gives a ratio of 1.333, a width of 2000 and a height of 1500.
        /// </summary>
        private Size GetNewSize(Size szOriginal, Double pixResize)
        {
            //Imposto la nuova misura in pixel mantenendo le proporzioni dell'immagine
            double hSize = 0;
            double aspecRatio = szOriginal.Width / szOriginal.Height;

            double lSize = Math.Sqrt(aspecRatio * pixResize);
            hSize = Math.Sqrt(pixResize / aspecRatio);

            return new Size(lSize, hSize);
        }

		/// <summary>
		/// Uploads each file in the list through FTPManager after connecting once. For each file it
		/// computes crop and scale, prepares a stream and calls SendPhoto until an ID comes back. A
		/// file left without an ID either asks the user to retry or throws. The ID is stored on the
		/// entry, and StopFTPTransfer ends the loop.
		/// </summary>
		private void sendFileFTP(List<FileTransferInfo> filesToUpload, bool correzione, EventHandler<SendDataEventArgs> SendData, bool last)
		{
            System.Drawing.Size newDimensioni = new System.Drawing.Size();
            System.Drawing.Size newDimensioni2 = new System.Drawing.Size();
            int id = 0;
            FTPManager.Connect();
            Int32 tentativi = 0;
            String exMessage = "";
            String displayName = "";
            bool error = false;
            for (int k = 0; k < filesToUpload.Count; k++)
			{
                FileTransferInfo f = filesToUpload[k];
                // A failure flag left by the previous file shows a message and ends the whole list
                // here.
                if (error == true)
                {
                    System.Windows.Forms.MessageBox.Show("Upload: " + displayName + " fallito prova a cambiare la modalità di invio FTP");
                    return;
                }
                displayName = f.FileName;
                // The condition tentativi++ < 5 is tested after each attempt without an ID, so a
                // file gets up to six tries.
                do
                {

                    error = false;
                    if (CommonData.Utility.StopFTPTransfer == true)
                    {
                        App.h5Main.carrelloView.FineInvio();
                        error = true;
                        break;
                    }
                    // A file no longer on disk throws at once, without retries.
                    if (!File.Exists(f.FileName))
                    {
                        App.h5Main.carrelloView.FineInvio();
                        error = true;
                        throw new Exception("Foto: " + Path.GetFileName(f.FileName) + " spostata e/o rinominata + ");
                    }
					// Crop extent in the crop rectangle's own units. A rectangle of (0,0,1,1)
					// gives 1 and 1, which counts as no crop below.
					double width = (((H5FileInfo)f).AreaCrop.Width - ((H5FileInfo)f).AreaCrop.Left);
					double height = (((H5FileInfo)f).AreaCrop.Height - ((H5FileInfo)f).AreaCrop.Top);

					// For files whose TipoOrdine is not Libro, the target is derived here: the
					// crop is converted to pixels and, when it exceeds PixResize, shrunk with
					// GetNewSize. Example: a 4000×3000 crop with PixResize 3,000,000 is 12,000,000
					// pixels, so the target becomes 2000×1500.
					if (f.TipoOrdine != TipoFormato.Libro) //setto ...
					{
						int iWidth = (int)f.PixelWidth;
						int iHeight = (int)f.PixelHeight;
						if (width != 1 || height != 1)
						{
							Rect rect = ((H5FileInfo)f).AreaCrop;
							System.Windows.Int32Rect rectToCrop = ImageManipulation.GetCropSize(iWidth, iHeight, rect.X, rect.Y, rect.Width, rect.Height);
							iWidth = rectToCrop.Width;
							iHeight = rectToCrop.Height;
						}
						if(iWidth * iHeight > ((H5FileInfo)f).PixResize)
						{
							Size size = GetNewSize(new Size(iWidth, iHeight), ((H5FileInfo)f).PixResize);
							iWidth = (int)size.Width;
							iHeight = (int)size.Height;
						}
						f.PixelResizeWidth = iWidth;
						f.PixelResizeHeight = iHeight;
					}

                    MemoryStream memoryStream = null;
                    Size dim = new Size((int)f.PixelWidth, (int)f.PixelHeight);

                    if (f.TipoOrdine != TipoFormato.Libro)
                    {
                        if (width != 1 || height != 1)
                        {
                            memoryStream = (MemoryStream)ImageManipulation.CropImage(f.FileName, ((H5FileInfo)f).AreaCrop.X, ((H5FileInfo)f).AreaCrop.Y, ((H5FileInfo)f).AreaCrop.Width, ((H5FileInfo)f).AreaCrop.Height);
                        }

                        // Scaling applies only when the target is positive and smaller on both
                        // axes; a cropped stream is scaled further. The reported size is the
                        // scaler's output, or the original size when that output is not positive.
                        if (f.PixelResizeWidth > 0 && f.PixelResizeWidth < f.PixelWidth && f.PixelResizeHeight < f.PixelHeight)
                        {
                            if (memoryStream != null)
                                memoryStream = (MemoryStream)ImageManipulation.ScaleImageStream(memoryStream, f.PixelResizeWidth, f.PixelResizeHeight, f.JPGQuality, ref newDimensioni);
                            else
                                memoryStream = (MemoryStream)ImageManipulation.ScaleImage(f.FileName, f.PixelResizeWidth, f.PixelResizeHeight, f.JPGQuality, ref newDimensioni);

                            if (memoryStream != null)
                            {
                                dim = new Size(newDimensioni.Width, newDimensioni.Height);
                                if (dim.Width <= 0 || dim.Height <= 0)
                                    dim = new Size(Convert.ToInt32(Math.Round(f.PixelWidth)), Convert.ToInt32(Math.Round(f.PixelHeight)));
                            }
                        }
                    }
                    else if (f.DoResize)
                    {
                        // Files whose TipoOrdine is Libro are scaled only when DoResize is set. On
                        // a scaling failure, the error is traced, the stream stays null so
                        // SendPhoto reads the original file, and the flag stops the list at the
                        // next file.
                        try
                        {
                            memoryStream = (MemoryStream)ImageManipulation.ScaleImage(f.FileName, f.PixelResizeWidth, f.PixelResizeHeight, f.JPGQuality, ref newDimensioni2, f.IsMultifoto);
                            if (memoryStream != null)
                            {
                                dim = new Size(newDimensioni2.Width, newDimensioni2.Height);
                                if (dim.Width <= 0 || dim.Height <= 0)
                                    dim = new Size(Convert.ToInt32(Math.Round(f.PixelWidth)), Convert.ToInt32(Math.Round(f.PixelHeight)));
                            }
                        }
                        catch (Exception exRes)
                        {
                            Trace.TraceError("Non riesce a ridimensionare la foto: " + exRes.Message);
                            Trace.WriteLine(f);
                            Trace.WriteLine(exRes);
                            error = true;


                        }
                    }

                    try
                    {
                        // For files whose TipoOrdine is not Libro, last is true only for the final
                        // entry of the list. Libro files keep the value the caller passed.
                        if (f.TipoOrdine != TipoFormato.Libro)
                        {
                            if (filesToUpload.Count - 1 == filesToUpload.IndexOf(f))
                                last = true;
                            else
                                last = false;
                        }

                        // These file kinds pass ignoraExistDB = true to FTPManager.UploadFile; all
                        // other kinds pass false.
                        bool ignoraExistDB = false;
                        switch (f.TipologiaFile)
                        { 
                            case TipoFile.CopertinaLibro:
                            case TipoFile.PrintingDirectorFavoriteOrder:
                            case TipoFile.PrintingDirectorConfirmationTemplate:
                            case TipoFile.FacebookImage:
                            case TipoFile.InstagramImage:
                            case TipoFile.OriginalFile:
                                ignoraExistDB = true;
                                break;
                            default:
                                break;
                        }
                        id = SendPhoto(f, dim, memoryStream, correzione, SendData, ref totfiletransfer, last, ignoraExistDB);
                    }
                    catch (Exception ex)
                    {
                        // A failed attempt closes its stream, keeps the error message for the
                        // decision below and counts as having no ID. The message box appears only
                        // when the logopt marker file exists.
                        if (memoryStream != null)
                            memoryStream.Close();
                        exMessage = ex.Message;
                        id = 0;
                        if(File.Exists(Path.Combine(HaltoPath.HaltoFolderBase, "logopt")))
                            System.Windows.Forms.MessageBox.Show(ex.Message);
                        error = true;
                    }

                    if (id != 0)
                        break;
                } while (tentativi++ < 5);

                // With no ID after the attempts, an error mentioning both "endpoint" and "soap"
                // lets the user retry the same file (k-- with the flag cleared) or stop the list
                // with No. Any other error throws with the file name and message.
                if (id <= 0)
                {
                    if (exMessage.ToLower().Contains("endpoint") && exMessage.ToLower().Contains("soap"))
                    {
                        if (System.Windows.Forms.MessageBox.Show("Si è verificato un errore durante l'invio della foto" + Environment.NewLine + "1) Vefifica che il tuo antivirus non blocchi la trasmissione del file" + Environment.NewLine + "2) Vefifica che la tua connessione ad internet sia attiva" + Environment.NewLine + "3) Se usi la WiFi ed è possibile collegati con un cavo di rete" + Environment.NewLine + "Provo a reinviare il file?","Attenzione", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
                            break;
                        k--;//riprovo lo stesso foglio
                        error = false;
                    }
                    else
                        throw new Exception("Foto: " + Path.GetFileName(f.FileName) + " non inviata correttamente: IDFoto: " + id + ". Exception: " + exMessage);
                }
                tentativi = 0;
                exMessage = "";

                // Secondaria uploads store the ID as IDFotoPubblicazione. Others store it as
                // IDFoto, which SendPhoto has already set.
                if (f.TipoInvio == tagTipoInvio.Secondaria)
                    f.IDFotoPubblicazione = id;
                else
                    f.IDFoto = id;

                if (CommonData.Utility.StopFTPTransfer == true)
                    break;
                Mouse.OverrideCursor = null;
            }
		}

        /// <summary>
        /// Reads the file into memory, uploads it under its file name and returns the server ID,
        /// which is also stored on the entry. A prepared stream, cropped or scaled, is used instead
        /// of the file and closed after copying. Multi-photo files are first decrypted with
        /// Security.DecryptImage, and if that fails the raw file is sent.
        /// </summary>
        private int SendPhoto(FileTransferInfo fileToUpload, Size imgUploadSize, MemoryStream streamModified, bool correzione, EventHandler<SendDataEventArgs> SendData, ref Int32 filetransfered, bool last, bool ignoraexistdb)
        {
            int idFoto = 0;

            // Recorded so that progress reports name the file in transit.
            this.CurrentFile = fileToUpload.FileName;

			String nomeFoto = Path.GetFileName(fileToUpload.FileName);
            // Example: a font entry named Arial is uploaded as Arial.fnt.
            if (fileToUpload.TipologiaFile == TipoFile.License)
                nomeFoto += ".fnt";
			using (Stream photoToUpload = new MemoryStream())
			{
				if (streamModified != null)
				{
					streamModified.Seek(0, System.IO.SeekOrigin.Begin);
					streamModified.CopyTo(photoToUpload);
					streamModified.Close();
					streamModified.Dispose();
				}
				else
				{
					if (fileToUpload.IsMultifoto == false)
					{
						using (Stream fileHTD = new FileStream(fileToUpload.FileName, FileMode.Open, FileAccess.Read))
						{
							fileHTD.Seek(0, System.IO.SeekOrigin.Begin);
							fileHTD.CopyTo(photoToUpload);
							fileHTD.Close();
							fileHTD.Dispose();
						}
					}
					else
					{
						using (FileStream f = new FileStream(fileToUpload.FileName, FileMode.Open, FileAccess.Read))
						{
							try
							{
								using (Stream fileHTD = Security.DecryptImage(f))
								{
									fileHTD.Seek(0, System.IO.SeekOrigin.Begin);
									fileHTD.CopyTo(photoToUpload);
									fileHTD.Close();
									fileHTD.Dispose();
								}
							}
							catch
							{
								f.Close();
								using (Stream fileHTD = new FileStream(fileToUpload.FileName, FileMode.Open, FileAccess.Read))
								{
									fileHTD.Seek(0, System.IO.SeekOrigin.Begin);
									fileHTD.CopyTo(photoToUpload);
									fileHTD.Close();
									fileHTD.Dispose();
								}
							}
						}
					}
				}
				// Rewound so the upload reads from the start; the copy left the position at the
				// end.
				photoToUpload.Position = 0;

                idFoto = FTPManager.UploadFile(nomeFoto, last, photoToUpload, imgUploadSize, correzione, (int)fileToUpload.TipoInvio, SendData, ref filetransfered, ignoraexistdb);

                

                photoToUpload.Close();
				photoToUpload.Dispose();
				fileToUpload.IDFoto = idFoto;

				return idFoto;
			}
        }
        #region ---Gestione eventi upload---

        /// <summary>
        /// Uploader completion for the pictures. A cancel or error ends the send through
        /// CheckEsitoInvio; otherwise the work-file phase starts.
        /// </summary>
        void upd_UploadComplete(object sender, UploadFileCompleteEventArgs e)
        {
            if (CheckEsitoInvio(e) == false)
                return;
            //Aggiorna le informazioni Foto quando tutte le foto del ordine sono state inviate...
            InvioFotoCompleto();
        }

        /// <summary>
        /// After the pictures are uploaded, each local path in a book's work copy is replaced by a
        /// marker for the uploaded ID. The copy is saved and becomes the only entry of
        /// filesToUpload for a second upload. Without FTP that upload starts here and ends in
        /// FineInvioOrdine; with FTP the caller sends it. Non-book and Fotolibro orders go to
        /// OrdFoto_Complete.
        /// </summary>
        private void InvioFotoCompleto()
        {
            if (LibroWRK != null && ActiveOrdine.FormatoType != TipoFormato.Fotolibro)
            {
                // Credentials are blanked on the uploaded entries now that their upload is over,
                // and their modification time is set to now.
                foreach (H5FileInfo H5file in filesToUpload)//filesToUpload sono i cover interne e photobook
                {
                    H5file.User = "";
                    H5file.PasswordCrypt = "";
                    H5file.AccountGoogle = "";
                    H5file.Nominativo = "";
                    H5file.DataUltimaModifica = DateTime.Now;
                }

                PDFVM libroPdf = new PDFVM();
                // The PDF list is reloaded, so PDF page images can be mapped to the uploaded PDF
                // files below.
                var pdfexists = PDFManager.DeserializePDF(Path.Combine(ActiveOrdine.DirectoryBase, "listaPDF.xml"), libroPdf);
                foreach (CalroBex.LibriElement.Pocket poc in LibroWRK.LibriPockets)
                {
                    if (poc.XamlCopertina != null && poc.XamlCopertina != "")
                    {
                        SyncManager syncC = new SyncManager();
                        Canvas cvcop = PageBaseManager.LoadPageFromXaml(poc.XamlCopertina, 300, CommonData.Utility.SizeSafe(poc.PaginaWidth * 300 / 96, poc.PaginaWidth * 300 / 96), syncC);

                        // In pocket cover XAML, graphics with an IdGrafica other than "-1" become
                        // an IdGrafica marker tagged ~grcpy. "-1" graphics and pictures become a
                        // marker of the uploaded ID and the book's Versione, but only when an
                        // uploaded entry has exactly that path.
                        foreach (GraficaSfondo graf in CommonData.Utility.FindVisualChildren<GraficaSfondo>(cvcop))
                        {
                            if (graf.IdGrafica != "-1")
                            {
                                if (graf.PathGrafica != "")
                                    poc.XamlCopertina = poc.XamlCopertina.Replace(graf.PathGrafica, ServerPrinter.WriteWordMarker(graf.IdGrafica, "~grcpy"));
                            }
                            else if (graf.IdGrafica == "-1" && graf.PathGrafica != null && graf.PathGrafica != "")
                            {
                                FileTransferInfo ft = filesToUpload.Where(x => x.FileName == graf.PathGrafica).FirstOrDefault();
                                if (ft != null)
                                    poc.XamlCopertina = poc.XamlCopertina.Replace(graf.PathGrafica, ServerPrinter.WriteWordMarker(ft.GetIDFoto().ToString(), LibroWRK.Versione));
                            }
                        }
                        foreach (ZentazoElement el in CommonData.Utility.FindVisualChildren<ZentazoElement>(cvcop))
                        {
                            if (el.PathSource != null && el.PathSource != "")
                            {
                                FileTransferInfo ft = filesToUpload.Where(x => x.FileName == el.PathSource).FirstOrDefault();
                                if (ft != null)
                                    poc.XamlCopertina = poc.XamlCopertina.Replace(el.PathSource, ServerPrinter.WriteWordMarker(ft.GetIDFoto().ToString(), LibroWRK.Versione));
                            }
                        }
                    }
                }

                // Each page's XAML is rewritten in two steps: graphic paths first, then the path
                // of every uploaded file. A failure in either step is swallowed, and that path
                // stays as it was.
                for (int i = 0; i < LibroWRK.Pagine.Count; i++)
                {
                    try
                    {
                        if (LibroWRK != null)
                        {
                            if (LibroWRK.Pagine[i].XAML.Contains("GraficaSfondo"))
                            {
                                Canvas cvS = (Canvas)TorvoLin.LibriElement.PageBaseManager.UIFrormXamlString(LibroWRK.Pagine[i].XAML, CalroBex.VisualElement.TypeShow.Pagina, LibroWRK.Pagine[i], false);
                                if (cvS != null)
                                {
                                    foreach (TorvoLin.GraficheElement.GraficaSfondo graf in CommonData.Utility.FindVisualChildren<TorvoLin.GraficheElement.GraficaSfondo>(cvS))
                                    {
                                        if (graf != null && graf.IdGrafica != "-1" && graf.PathGrafica != "")
                                        {
                                            // Inside page XAML, & is stored escaped as &amp;, so
                                            // the search string is escaped the same way before
                                            // replacing.
                                            LibroWRK.Pagine[i].XAML = LibroWRK.Pagine[i].XAML.Replace(graf.PathGrafica.Replace("&", "&amp;"), ServerPrinter.WriteWordMarker(graf.IdGrafica, "~grcpy"));
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }

                    foreach (H5FileInfo fi in filesToUpload)
                    {
                        try
                        {                      
                            // For a file that is a listed PDF, PNG names in the XAML are first
                            // unpadded (for example 007.png becomes 7.png). Then DirPDF followed
                            // by a backslash becomes the file's marker followed by Pagina.
                            objPDF pdf = libroPdf.PDFs.Where(x => x.File == fi.FileName).FirstOrDefault();
                            if (pdf != null)
                            {
                                //Sostituisco path pdf per i png
                                foreach (String fipng in Directory.GetFiles(pdf.DirPDF,"*.png").ToList())
                                {
                                    String dpng =  Path.GetDirectoryName(fipng);                            
                                    String nomepng = Convert.ToInt32(Path.GetFileNameWithoutExtension(fipng)).ToString() + ".png";
                                    nomepng = Path.Combine(dpng, nomepng);
                                    if (LibroWRK.Pagine[i].XAML.Contains(fipng))
                                    {
                                        LibroWRK.Pagine[i].XAML = LibroWRK.Pagine[i].XAML.Replace(fipng, nomepng);
                                    }
                                }
                                LibroWRK.Pagine[i].XAML = LibroWRK.Pagine[i].XAML.Replace(pdf.DirPDF + "\\", ServerPrinter.WriteWordMarker(fi.GetIDFoto().ToString(), LibroWRK.Versione) + @"Pagina");
                            }
                            else
                            {
                                Uri uri = new Uri(fi.FileName);
                                String file = Uri.UnescapeDataString(uri.AbsoluteUri.Replace("&", "&amp;"));
                                LibroWRK.Pagine[i].XAML = LibroWRK.Pagine[i].XAML.Replace("\"" + file + "\"", "\"" + ServerPrinter.WriteWordMarker(fi.GetIDFoto().ToString(), LibroWRK.Versione) + "\"");
                                file = uri.LocalPath.Replace("&", "&amp;");
                                LibroWRK.Pagine[i].XAML = LibroWRK.Pagine[i].XAML.Replace("\"" + file + "\"", "\"" + ServerPrinter.WriteWordMarker(fi.GetIDFoto().ToString(), LibroWRK.Versione) + "\"");
                                file = Uri.EscapeDataString(uri.AbsoluteUri.Replace("&", "&amp;"));
                                LibroWRK.Pagine[i].XAML = LibroWRK.Pagine[i].XAML.Replace("\"" + file + "\"", "\"" + ServerPrinter.WriteWordMarker(fi.GetIDFoto().ToString(), LibroWRK.Versione) + "\"");
                                file = Uri.EscapeDataString(uri.LocalPath.Replace("&", "&amp;"));
                                LibroWRK.Pagine[i].XAML = LibroWRK.Pagine[i].XAML.Replace("\"" + file + "\"", "\"" + ServerPrinter.WriteWordMarker(fi.GetIDFoto().ToString(), LibroWRK.Versione) + "\"");
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                // The edited book is saved over the work file, which is the file uploaded next.
                CalroBex.LibriElement.LibroManager.SaveToXML(ActiveOrdine.FileLibro.FileName.Replace(".xml", ".wrk.xml"), LibroWRK);

                filesToUpload.Clear();
                // The work-file entry copies the layout file's data but takes the work path. Its
                // IDs are zeroed so it is sent as a new file, and it shares the order's GUID.
                H5FileInfo fileW = new H5FileInfo();
                fileW.AreaCrop = ActiveOrdine.FileLibro.AreaCrop;
                fileW.DataUltimaModifica = ActiveOrdine.FileLibro.DataUltimaModifica;
                fileW.DoResize = ActiveOrdine.FileLibro.DoResize;
                fileW.FileName = ActiveOrdine.FileLibro.FileName.Replace(".xml", ".wrk.xml");
                fileW.FileShow = ActiveOrdine.FileLibro.FileShow;
                fileW.FileStream = ActiveOrdine.FileLibro.FileStream;
                fileW.GUID = ActiveOrdine.FileLibro.GUID;
                fileW.IDFormato = ActiveOrdine.IDFormatoOrdinabile;
                fileW.IDFoto = ActiveOrdine.FileLibro.IDFoto;
                fileW.IDFotoPubblicazione = ActiveOrdine.FileLibro.IDFotoPubblicazione;
                fileW.Ignora = ActiveOrdine.FileLibro.Ignora;
                fileW.JPGQuality = ActiveOrdine.FileLibro.JPGQuality;
                fileW.NumCopie = ActiveOrdine.FileLibro.NumCopie;
                fileW.NumeroPagineLibro = ActiveOrdine.FileLibro.NumeroPagineLibro;
                fileW.PixelHeight = ActiveOrdine.FileLibro.PixelHeight;
                fileW.PixelResizeHeight = ActiveOrdine.FileLibro.PixelResizeHeight;
                fileW.PixelResizeWidth = ActiveOrdine.FileLibro.PixelResizeWidth;
                fileW.PixelWidth = ActiveOrdine.FileLibro.PixelWidth;
                fileW.PixResize = ActiveOrdine.FileLibro.PixResize;
                fileW.TipoInvio = ActiveOrdine.FileLibro.TipoInvio;
                fileW.TipologiaFile = ActiveOrdine.FileLibro.TipologiaFile;
                fileW.TipoOrdine = ActiveOrdine.FileLibro.TipoOrdine;
                ActiveOrdine.FileLibroWrk = fileW;
                filesToUpload.Add(ActiveOrdine.FileLibroWrk);
                filesToUpload[0].IDFoto = 0;
                filesToUpload[0].IDFotoPubblicazione = 0;
                filesToUpload[0].User = App.MySettings.utenteManager.GetUser();
                filesToUpload[0].PasswordCrypt = App.MySettings.utenteManager.GetPasswordCrypt();
                filesToUpload[0].AccountGoogle = App.MySettings.utenteManager.GetEmailGoogleCrypt();
                filesToUpload[0].Nominativo = App.MySettings.utenteManager.GetNominativoGoogle();
                filesToUpload[0].TipoInvio = tagTipoInvio.Nessuno;
                filesToUpload[0].NumCopie = ActiveOrdine.NumeroCopie;
                filesToUpload[0].NumeroPagineLibro = ActiveOrdine.GetNumeroPagineLibroEffettive();
                filesToUpload[0].IDFormato = ActiveOrdine.IDFormatoOrdinabile;
                filesToUpload[0].GUID = guidPubblicazione;

                if (App.FTPActive == false)
                {
                    // A separate Uploader is used so its completion goes to updOrd_UploadComplete
                    // instead of the picture handler.
                    Uploader uploader = new Uploader();
                    uploader.UploadComplete += updOrd_UploadComplete;
                    uploader.UploadFile(filesToUpload[0]);
                }
            }
            else
            {
                OrdFoto_Complete();
            }
        }

        /// <summary>
        /// Uploader progress updates the row of the order being sent: ProgressFile is the current
        /// file's percentage and Progress the share of files done. Example: FileSending 2 of
        /// TotFiles 10 gives 20 and the label "3 di 10". Exceptions are swallowed.
        /// </summary>
        void upd_UploadProgress(object sender, UploadFileProgressEventArgs e)
        {
            try
            {
                if (listaOrdiniUpload.Count > OrdineDaInviare && OrdineDaInviare >= 0)
                {
                    listaOrdiniUpload[OrdineDaInviare].ProgressFile = e.ProgressPercentange;
                    listaOrdiniUpload[OrdineDaInviare].ProgressNumeroFile = e.ProgressPercentange.ToString() + "%";
                    listaOrdiniUpload[OrdineDaInviare].Progress = (e.FileSending * 100 / e.TotFiles);
                    listaOrdiniUpload[OrdineDaInviare].ProgressNumero = (e.FileSending + 1).ToString() + " di " + e.TotFiles.ToString();

                    // BeginInvoke runs the cursor change on the main window's dispatcher thread.
                    App.h5Main.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(delegate()
                    {
                        System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                    }));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Completion of the work-file upload; a null argument is ignored.
        /// </summary>
        void updOrd_UploadComplete(object sender, UploadFileCompleteEventArgs e)
        {
            if (e == null)
                return;
            if (CheckEsitoInvio(e) == false)
                return;
            FineInvioOrdine();
        }

        /// <summary>
        /// Records a finished book order: its data goes into an OrdineInfo added to Ordini, its row
        /// shows 100% and OrdineDaInviare advances. For new orders with more orders left in the
        /// first cart, the next order is sent and this returns. Otherwise all collected orders are
        /// confirmed through OrdinaManager, and manager_OrdineComplete handles the reply.
        /// </summary>
        private void FineInvioOrdine()
        {
            // The work-file entry is cleared of credentials except for the account name, and is
            // stamped with the current time.
            filesToUpload[0].User = "";
            filesToUpload[0].PasswordCrypt = "";
            filesToUpload[0].AccountGoogle = "";
            filesToUpload[0].Nominativo = App.MySettings.utenteManager.GetNominativoGoogle();
            (filesToUpload[0] as H5FileInfo).DataUltimaModifica = DateTime.Now;

            //Completo i dati dell'ordine ...
            if (ActiveOrdine == null)
                return;

            IxtaVo.Ordine.OrdineInfo OrdineInfo = new IxtaVo.Ordine.OrdineInfo();
            OrdineInfo.Parent = ActiveOrdine.Parent;
            OrdineInfo.Files = ActiveOrdine.getListaFilePerOrdine();

            OrdineInfo.IDFormato = ActiveOrdine.IDFormatoOrdinabile;

            OrdineInfo.IDOrdine = ActiveOrdine.IDOrdine;
            OrdineInfo.IDDettOrdine = ActiveOrdine.IDDettordine;
            OrdineInfo.CancellaFiles = ActiveOrdine.CancellaFiles;
            OrdineInfo.NumeroCopie = ActiveOrdine.NumeroCopie;
            OrdineInfo.NumeroPagineLibro = ActiveOrdine.GetNumeroPagineLibroEffettive();
            OrdineInfo.NomeClienteBRIVOBEX = ActiveOrdine.NomeClienteBRIVOBEX;
            OrdineInfo.RichiediCorrezione = ActiveOrdine.RichiediCorrezione;
            OrdineInfo.ScriptTessile = ActiveOrdine.ScriptTessile;
            // When App.IsBrivobex is set, a cart of a single order drops earlier collected
            // entries, and the order's customer name and correction choice become the settings
            // used for confirmation.
            if (App.IsBrivobex)
            {
                if (App.ActiveCarrelliUpload.CarrelliUp[0].Ordini.Count == 1)
                {
                    this.Ordini.Clear();
                }
                App.MySettings.DatiPagamento.NomeSpedizione = ActiveOrdine.NomeClienteBRIVOBEX;
                App.MySettings.utenteManager.RichiediCorrezione = ActiveOrdine.RichiediCorrezione;
            }

            if (ActiveOrdine.IDCopertina != 0)
            {
                OrdineInfo.IDFormatoCopertina = ActiveOrdine.IDCopertina;
                OrdineInfo.IDColoreCopertina = ActiveOrdine.IDColoreCopertina;
                OrdineInfo.ScriptDedica = ActiveOrdine.ScriptDedica;
            }

            if (ActiveOrdine.OrdineCopertinaPersonalizzata != null)
            {
                OrdineInfo.IDFormatoCopertinaPrersonalizzata = ActiveOrdine.OrdineCopertinaPersonalizzata.IDFormato;
                OrdineInfo.ScriptCopertinaPrersonalizzata = ActiveOrdine.OrdineCopertinaPersonalizzata.ScriptFormato;
            }

            if (ActiveOrdine.OrdineScatolaDesignPro != null)
            {
                OrdineInfo.IDFormatoScatolaDesign = ActiveOrdine.IDFormato;
                OrdineInfo.ScriptScatolaDesign = "";
            }


            if (ActiveOrdine.IDFIniziali != 0)
            {
                // Initials text example: Nome1 anna, Nome2 marco and IDTipologiaIniziali 1 give
                // "A. M. colore oro". Type 0 adds Incise, 2 adds colore argento, and any other
                // value adds Cucite.
                if (!string.IsNullOrEmpty(ActiveOrdine.Nome1) || !string.IsNullOrEmpty(ActiveOrdine.Nome2))
                {
                    OrdineInfo.IDFIniziali = ActiveOrdine.IDFIniziali;
                    OrdineInfo.ScriptIniziali = "";
                    if (!string.IsNullOrEmpty(ActiveOrdine.Nome1))
                    {
                        OrdineInfo.ScriptIniziali = ActiveOrdine.Nome1.Substring(0, 1).ToUpper() + ".";
                    }
                    if (!string.IsNullOrEmpty(ActiveOrdine.Nome2))
                    {
                        OrdineInfo.ScriptIniziali += " " + ActiveOrdine.Nome2.Substring(0, 1).ToUpper() + ".";
                    }
                    if (ActiveOrdine.IDTipologiaIniziali == 0)
                        OrdineInfo.ScriptIniziali += " Incise";
                    else if (ActiveOrdine.IDTipologiaIniziali == 1)
                        OrdineInfo.ScriptIniziali += " colore oro";
                    else if (ActiveOrdine.IDTipologiaIniziali == 2)
                        OrdineInfo.ScriptIniziali += " colore argento";
                    else
                        OrdineInfo.ScriptIniziali += " Cucite";
                }

            }

            if (ActiveOrdine.IDSubDettordine != 0)
                OrdineInfo.IDSubDettOrdine = ActiveOrdine.IDSubDettordine;

            if (ActiveOrdine.IDDettFormatoCopertina != 0)// Anomalia da verificare della macchina di stampa (Il libro flo viene deformato) ... utilizzare l'id riferito alla copertina...
                OrdineInfo.IDSubDettOrdine = ActiveOrdine.IDDettFormatoCopertina;

            if (ActiveOrdine.Valigia != null)
            {
                OrdineInfo.IDFormatoValigia = ActiveOrdine.Valigia.Formato;
                OrdineInfo.IDColoreValigia = ActiveOrdine.IDColoreValigia;
            }
            if (ActiveOrdine.Cornice != null)
            {
                OrdineInfo.IDFormatoCornice = ActiveOrdine.Cornice.Formato;
                OrdineInfo.IDColoreCornice = ActiveOrdine.IDColoreCornice;
            }
            if (ActiveOrdine.IDFInizialiScatola != 0)
            {
                // Box initials: type 0 adds colore oro and any other value adds colore argento.
                // Example: Nome1Scatola anna and Nome2Scatola marco with type 0 give "A. M. colore
                // oro".
                if (!string.IsNullOrEmpty(ActiveOrdine.Nome1Scatola) || !string.IsNullOrEmpty(ActiveOrdine.Nome2Scatola))
                {
                    OrdineInfo.IDFInizialiScatola = ActiveOrdine.IDFInizialiScatola;
                    OrdineInfo.ScriptInizialiScatola = "";
                    if (!string.IsNullOrEmpty(ActiveOrdine.Nome1Scatola))
                    {
                        OrdineInfo.ScriptInizialiScatola = ActiveOrdine.Nome1Scatola.Substring(0, 1).ToUpper() + ".";
                    }
                    if (!string.IsNullOrEmpty(ActiveOrdine.Nome2Scatola))
                    {
                        OrdineInfo.ScriptInizialiScatola += " " + ActiveOrdine.Nome2Scatola.Substring(0, 1).ToUpper() + ".";
                    }
                    if (ActiveOrdine.IDTipologiaInizialiScatola == 0)
                        OrdineInfo.ScriptInizialiScatola += " colore oro";
                    else
                        OrdineInfo.ScriptInizialiScatola += " colore argento";
                }
            }

            if (ActiveOrdine.IDFInizialiFaceoff != 0)
            {
                OrdineInfo.IDFInizialiFaceoff = ActiveOrdine.IDFInizialiFaceoff;
                OrdineInfo.ScriptInizialiFaceoff = "";
                if (ActiveOrdine.ScriptInizialiFaceoff != "")
                {
                    OrdineInfo.ScriptInizialiFaceoff = ActiveOrdine.ScriptInizialiFaceoff;
                }
            }
            // With a custom face-off, the fixed ID 8721 is used when the format has no
            // AccessoriSilver/FaceOffSilverGriffe node and no ID was set. Without one, an
            // AccessoriSilver/FaceOffSilverStandard node supplies the ID, 6034 by default; with no
            // such node, no face-off ID is sent.
            if (ActiveOrdine.HasFaceOffPers)
            {
                CalroBex.Nodo nodofp = CalroBex.NodoManager.GetNodoByName(ActiveOrdine.NodoFormato, "AccessoriSilver");
                if (nodofp != null)
                    nodofp = CalroBex.NodoManager.GetNodoByName(nodofp, "FaceOffSilverGriffe");
                if (nodofp == null && ActiveOrdine.IDFaceOffPers == 0)
                    ActiveOrdine.IDFaceOffPers = 8721;
                OrdineInfo.IDFaceOffPers = ActiveOrdine.IDFaceOffPers;
            }
            else
            {
                CalroBex.Nodo nodofc = CalroBex.NodoManager.GetNodoByName(ActiveOrdine.NodoFormato, "AccessoriSilver");
                if (nodofc != null)
                    nodofc = CalroBex.NodoManager.GetNodoByName(nodofc, "FaceOffSilverStandard");
                if (nodofc != null)
                {
                    if (ActiveOrdine.IDFaceOffPers == 0)
                        ActiveOrdine.IDFaceOffPers = 6034;
                    OrdineInfo.IDFaceOffPers = ActiveOrdine.IDFaceOffPers;
                }
            }

            if (ActiveOrdine.AccessorioFoil != null && ActiveOrdine.AccessorioFoil.IDFoil > 0)
            {
                OrdineInfo.IDFormatoFoil = ActiveOrdine.AccessorioFoil.IDFoil;
                OrdineInfo.ScriptFormatoFoil = ActiveOrdine.AccessorioFoil.GetScript();

            }
            OrdineInfo.LibriPocket = ActiveOrdine.LibriPocket;
            // Cleared so the next order does not reuse this book's work copy.
            LibroWRK = null;

            //dati formatoweb
            OrdineInfo.IsFormatoWeb = ActiveOrdine.IsFormatoWeb;
            OrdineInfo.FormatoWebIDCarrello2Dett = ActiveOrdine.FormatoWebIDCarrello2Dett;

            Ordini.Add(OrdineInfo);

            // The row is checked against Count before being marked complete; the index then
            // advances to the next order.
            if (this.listaOrdiniUpload.Count > OrdineDaInviare)
            {
                this.listaOrdiniUpload[OrdineDaInviare].Progress = 100;
                this.listaOrdiniUpload[OrdineDaInviare].ProgressFile = 100;
                this.listaOrdiniUpload[OrdineDaInviare].ProgressNumeroFile = "100";
            }
            OrdineDaInviare++;

            //Controllo sull'invio successivo...
            if (ActiveOrdine.IDOrdine <= 0 && ActiveOrdine.IDDettordine <= 0)
            {

                // Only new orders chain to the next order of the first cart, with the same single
                // retry as AvviaUpload.
                if (App.ActiveCarrelliUpload != null && App.ActiveCarrelliUpload.CarrelliUp != null && OrdineDaInviare < App.ActiveCarrelliUpload.CarrelliUp[0].Ordini.Count)
                {
                    try
                    {
                        InviaOrdineLibro(App.ActiveCarrelliUpload.CarrelliUp[0].Ordini[OrdineDaInviare]);
                    }
                    catch (Exception ee)
                    {
                        InviaOrdineLibro(App.ActiveCarrelliUpload.CarrelliUp[0].Ordini[OrdineDaInviare]);
                    }
                    return;
                }
            }

            //WCF Comunication ...
            IxtaVo.Ordine.OrdinaManager manager = new IxtaVo.Ordine.OrdinaManager();
            IxtaVo.SolviMex.DatiUtente datiUtente = new IxtaVo.SolviMex.DatiUtente();
            datiUtente.IDUtente = App.MySettings.utenteManager.GetIDUtente();
            datiUtente.User = App.MySettings.utenteManager.GetUser();
            datiUtente.Password = App.MySettings.utenteManager.GetPasswordCrypt();
            datiUtente.EmailGoogle = App.MySettings.utenteManager.GetEmailGoogleCrypt();
            datiUtente.NominativoGoogle = App.MySettings.utenteManager.GetNominativoGoogle();
            manager.OrdineComplete += manager_OrdineComplete;
            // The correction request from the settings is passed as 1 or 0.
            int c = 1;
            if (App.MySettings.utenteManager.RichiediCorrezione == false)
                c = 0;
            else
                c = 1;
            wait.BeginDisplay("Conferma ordine in corso...");
            // New orders are placed together with the payment data, while orders being modified
            // send only the collected list.
            if (ActiveOrdine.IDOrdine <= 0 && ActiveOrdine.IDDettordine <= 0)
                manager.EffettuaOrdine(Ordini, datiUtente, App.MySettings.DatiPagamento.GetDatiPagamento(), c);
            else
                manager.ModificaOrdine(Ordini, datiUtente);
        }

        /// <summary>
        /// Records a finished non-book order the same way FineInvioOrdine does, with its picture
        /// files, the accessory flag and fewer extras. It then chains to the next order or confirms
        /// all collected orders.
        /// </summary>
        void OrdFoto_Complete()
        {
            IxtaVo.Ordine.OrdineInfo OrdineInfo = new IxtaVo.Ordine.OrdineInfo();
            OrdineInfo.Parent = ActiveOrdine.Parent;
            OrdineInfo.IsAccessorio = ActiveOrdine.FormatoType == TipoFormato.Accessorio;
            OrdineInfo.Files = ActiveOrdine.getListaFileImmagini();

            OrdineInfo.IDFormato = ActiveOrdine.IDFormatoOrdinabile;

            OrdineInfo.IDSubDettOrdine = ActiveOrdine.IDSubDettordine;
            OrdineInfo.IDOrdine = ActiveOrdine.IDOrdine;
            OrdineInfo.IDDettOrdine = ActiveOrdine.IDDettordine;
            OrdineInfo.CancellaFiles = ActiveOrdine.CancellaFiles;
            //Cornice e copertina personalizzata

            if (ActiveOrdine.Cornice != null)
            {
                OrdineInfo.IDFormatoCornice = ActiveOrdine.Cornice.Formato;
                OrdineInfo.IDColoreCornice = ActiveOrdine.IDColoreCornice;
            }

            if (ActiveOrdine.OrdineCopertinaPersonalizzata != null)
            {
                OrdineInfo.IDFormatoCopertinaPrersonalizzata = ActiveOrdine.OrdineCopertinaPersonalizzata.IDFormato;
                OrdineInfo.ScriptCopertinaPrersonalizzata = ActiveOrdine.OrdineCopertinaPersonalizzata.ScriptFormato;
            }

            if (ActiveOrdine.OrdineScatolaDesignPro != null)
            {
                OrdineInfo.IDFormatoScatolaDesign = ActiveOrdine.IDFormato;
                OrdineInfo.ScriptScatolaDesign = "";
            }


            if (ActiveOrdine.IDFInizialiScatola != 0)
            {
                if (!string.IsNullOrEmpty(ActiveOrdine.Nome1Scatola) || !string.IsNullOrEmpty(ActiveOrdine.Nome2Scatola))
                {
                    OrdineInfo.IDFInizialiScatola = ActiveOrdine.IDFInizialiScatola;
                    OrdineInfo.ScriptInizialiScatola = "";
                    if (!string.IsNullOrEmpty(ActiveOrdine.Nome1Scatola))
                    {
                        OrdineInfo.ScriptInizialiScatola = ActiveOrdine.Nome1Scatola.Substring(0, 1).ToUpper() + ".";
                    }
                    // Here the space before the second initial is added only when a first initial
                    // exists. Example: Nome2Scatola marco alone gives "M. colore oro".
                    if (!string.IsNullOrEmpty(ActiveOrdine.Nome2Scatola))
                    {
                        if (OrdineInfo.ScriptInizialiScatola != "")
                            OrdineInfo.ScriptInizialiScatola += " ";
                        OrdineInfo.ScriptInizialiScatola += ActiveOrdine.Nome2Scatola.Substring(0, 1).ToUpper() + ".";
                    }
                    if (ActiveOrdine.IDTipologiaInizialiScatola == 0)
                        OrdineInfo.ScriptInizialiScatola += " colore oro";
                    else
                        OrdineInfo.ScriptInizialiScatola += " colore argento";
                }
            }
            if (ActiveOrdine.IDFInizialiFaceoff != 0)
            {
                OrdineInfo.IDFInizialiFaceoff = ActiveOrdine.IDFInizialiFaceoff;
                OrdineInfo.ScriptInizialiFaceoff = "";
                if (ActiveOrdine.ScriptInizialiFaceoff != "")
                {
                    OrdineInfo.ScriptInizialiFaceoff = ActiveOrdine.ScriptInizialiFaceoff;
                }
            }

            if (ActiveOrdine.IDVetroSintetico > 0)
            {
                OrdineInfo.IDVetroSintetico = ActiveOrdine.IDVetroSintetico;
            }
            if (ActiveOrdine.IDSupportoTavolo > 0)
            {
                OrdineInfo.IDSupportoTavolo = ActiveOrdine.IDSupportoTavolo;
            }


            // One copy by default; formato-web and accessory orders use the order's NumeroCopie
            // instead.
            OrdineInfo.NumeroCopie = 1;
            OrdineInfo.NomeClienteBRIVOBEX = ActiveOrdine.NomeClienteBRIVOBEX;
            OrdineInfo.RichiediCorrezione = ActiveOrdine.RichiediCorrezione;
            if (App.IsBrivobex)
            {
                if (App.ActiveCarrelliUpload.CarrelliUp[0].Ordini.Count == 1)
                {
                    this.Ordini.Clear();
                }
                App.MySettings.DatiPagamento.NomeSpedizione = ActiveOrdine.NomeClienteBRIVOBEX;
                App.MySettings.utenteManager.RichiediCorrezione = ActiveOrdine.RichiediCorrezione;
            }

            // Altro orders report one page, and all others report zero.
            if (ActiveOrdine.FormatoType == TipoFormato.Altro)
            {
                OrdineInfo.NumeroPagineLibro = 1;
            }
            else
            {
                OrdineInfo.NumeroPagineLibro = 0;
            }

            //dati formatoweb
            OrdineInfo.IsFormatoWeb = ActiveOrdine.IsFormatoWeb;
            OrdineInfo.FormatoWebIDCarrello2Dett = ActiveOrdine.FormatoWebIDCarrello2Dett;

            if (OrdineInfo.IsFormatoWeb || OrdineInfo.IsAccessorio)
            {
                OrdineInfo.NumeroCopie = ActiveOrdine.NumeroCopie;
            }

            Ordini.Add(OrdineInfo);

            this.listaOrdiniUpload[OrdineDaInviare].Progress = 100;
            this.listaOrdiniUpload[OrdineDaInviare].ProgressFile = 100;
            this.listaOrdiniUpload[OrdineDaInviare].ProgressNumeroFile = "100";
            OrdineDaInviare++;

            // For a new order, next order of the same cart, if any. Otherwise, every collected
            // order is confirmed, as a new order or as a modification.
            if (ActiveOrdine.IDOrdine <= 0 && ActiveOrdine.IDDettordine <= 0 && OrdineDaInviare < App.ActiveCarrelliUpload.CarrelliUp[0].Ordini.Count)
            {
                try
                {
                    InviaOrdineLibro(App.ActiveCarrelliUpload.CarrelliUp[0].Ordini[OrdineDaInviare]);
                }
                catch (Exception ee)
                {
                    InviaOrdineLibro(App.ActiveCarrelliUpload.CarrelliUp[0].Ordini[OrdineDaInviare]);
                }
                return;
            }

            IxtaVo.Ordine.OrdinaManager manager = new IxtaVo.Ordine.OrdinaManager();
            IxtaVo.SolviMex.DatiUtente datiUtente = new IxtaVo.SolviMex.DatiUtente();
            datiUtente.IDUtente = App.MySettings.utenteManager.GetIDUtente();
            datiUtente.User = App.MySettings.utenteManager.GetUser();
            datiUtente.Password = App.MySettings.utenteManager.GetPasswordCrypt();
            datiUtente.EmailGoogle = App.MySettings.utenteManager.GetEmailGoogleCrypt();
            datiUtente.NominativoGoogle = App.MySettings.utenteManager.GetNominativoGoogle();
            manager.OrdineComplete += manager_OrdineComplete;
            int c = 1;
            if (App.MySettings.utenteManager.RichiediCorrezione == false)
                c = 0;
            else
                c = 1;
            wait.BeginDisplay("Conferma ordine in corso...");
            if (ActiveOrdine.IDOrdine <= 0 && ActiveOrdine.IDDettordine <= 0)
                manager.EffettuaOrdine(Ordini, datiUtente, App.MySettings.DatiPagamento.GetDatiPagamento(), c);
            else
                manager.ModificaOrdine(Ordini, datiUtente);
        }

        /// <summary>
        /// Cancello lista finito l'update
        /// </summary>
        public void ClearOrdiniUpload()
        {
            App.ActiveCarrelliUpload.CarrelliUp.Clear();
            this.listaOrdiniUpload.Clear();
        }

        /// <summary>
        /// Server reply for the confirmed orders. For new orders, success marks the rows as sent,
        /// and then either the send finishes (no carts left) or the first cart is removed and the
        /// next starts. Failure shows the error and resets the rows. Modified orders clear their
        /// IDs and return to the start screen in both cases.
        /// </summary>
        private void manager_OrdineComplete(object sender, IxtaVo.Ordine.EsitoOrdine e)
        {
            wait.EndDisplay();
            App.mainViewModel.SendingOrder = false;
            if (ActiveOrdine.IDOrdine <= 0 && ActiveOrdine.IDDettordine <= 0)
            {
                CommonData.tagTipoInvio tipoWeb = CommonData.tagTipoInvio.Nessuno;
                foreach (Carrello cc in App.ActiveCarrelliUpload.CarrelliUp)
                {
                    foreach (Ordine o in cc.Ordini)
                    {
                        // Zeroes the IDs of the layout and work files of every queued order, so a
                        // later send of these books starts without them.
                        o.FileLibro.IDFoto = 0;
                        o.FileLibro.IDFotoPubblicazione = 0;
                        if (o.FileLibroWrk != null)
                        {
                            o.FileLibroWrk.IDFoto = 0;
                            o.FileLibroWrk.IDFotoPubblicazione = 0;
                        }
                    }
                }


                App.h5Main.carrelloView.FineInvio();
                ConfermaOrdine c_ordine = new ConfermaOrdine();
                System.Windows.Input.Mouse.OverrideCursor = null;
                if (e.Esito == 0)
                {
                    foreach (var up in this.listaOrdiniUpload)
                    {
                        up.OrdineUpload.Inviato = true;
                    }
                    // With exactly one cart, clearing leaves none and the check below ends the
                    // send. With more than one, the first cart is removed and at least one remains
                    // for CarrelliUp[0].
                    if (App.ActiveCarrelliUpload.CarrelliUp.Count == 1)
                    {
                        ClearOrdiniUpload();
                        mainForm.AggiornaCaptionLibriSalvati();
                    }

                    // The confirmation dialog is skipped when App.IsBrivobex is set; a plain
                    // success message is shown at the end instead.
                    if (!App.IsBrivobex)
                        c_ordine.ShowDialogOk(e.IDOrdine, tipoWeb, App.MySettings.DatiPagamento.GetDatiPagamento(), guidPubblicazione);




                    if (App.ActiveCarrelliUpload.CarrelliUp.Count == 0)
                    {
                        if (App.IsBrivobex)
                            System.Windows.MessageBox.Show("Il tuo invio è avvenuto con successo");

                        // Every order of the active cart gets its button text set back to Aggiungi
                        // before the cart is cleared.
                        if (App.CarrelloVM.ActiveCarrello != null)
                        foreach (var ordineTelaio in App.CarrelloVM.ActiveCarrello.Ordini)
                        {
                            ordineTelaio.TestoCarrello = "Aggiungi";
                        }
                        if (App.CarrelloVM.ActiveCarrello != null)
                        App.CarrelloVM.Clear(false);
                        mainForm.ShowIniziale();
                        return;
                    }


                    App.ActiveCarrelliUpload.CarrelliUp.RemoveAt(0);
                    if (App.ActiveCarrelliUpload != null && App.ActiveCarrelliUpload.CarrelliUp != null && App.ActiveCarrelliUpload.CarrelliUp[0].Ordini != null)
                    {
                        OrdineDaInviare = 0;
                        SincronizzaListaUpload();
                        App.NavigatoreVM.AddNodo("Invio Ordine", true);
                        try
                        {
                            InviaOrdineLibro(App.ActiveCarrelliUpload.CarrelliUp[0].Ordini[0]);
                        }
                        catch (Exception ee)
                        {
                            InviaOrdineLibro(App.ActiveCarrelliUpload.CarrelliUp[0].Ordini[0]);
                        }
                    }
                }
                else
                {
                    c_ordine.ShowDialogErrore(e.MessaggioErrore, tipoWeb);
                    this.listaOrdiniUpload.ResettaInvio();
                }
            }
            else
            {
                // For modifications, the success message shows only when Esito is 0. Both outcomes
                // clear the order's IDs and the cart and return to the start screen.
                if (e.Esito == 0)
                {
                    MessageBox.Show("Il tuo invio è avvenuto con successo");
                    ActiveOrdine.IDDettordine = 0;
                    ActiveOrdine.IDOrdine = 0;
                    App.CarrelloVM.Clear(false);
                    mainForm.ShowIniziale();
                    System.Windows.Input.Mouse.OverrideCursor = null;
                    return;
                }
                ActiveOrdine.IDDettordine = 0;
                ActiveOrdine.IDOrdine = 0;
                App.CarrelloVM.Clear(false);
                mainForm.ShowIniziale();
                System.Windows.Input.Mouse.OverrideCursor = null;
            }


        }
        #endregion
        #region ---Utility---
        /// <summary>
        /// Controlla se e' stato annullato o se c'e' stato un errore.
        /// </summary>
        /// <param name="e">Oggetto UploadFileCompleteEventArgs</param>
        /// <returns>True se l'esito e' andato a buon fine</returns>
        private bool CheckEsitoInvio(UploadFileCompleteEventArgs e)
        {
            // Returns false for a cancelled or failed upload after restoring the UI. A cancel
            // shows a notice; an error shows its message when one is present and also returns to
            // the cart.
            if (e.EsitoUpload == UploadFotoEsito.Cancellato || e.EsitoUpload == UploadFotoEsito.Errore)
            {
                App.mainViewModel.SendingOrder = true;
                if (e.EsitoUpload == UploadFotoEsito.Cancellato)
                {
                    System.Windows.MessageBox.Show("Ordine annullato dall'utente", "Annullato", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    App.mainViewModel.SendingOrder = false;
                    mainForm.UploadCancelled();
                    return false;
                }
                if (e.ex != null)
                {
                    System.Windows.MessageBox.Show("Si è verificato un errore durante l'invio: " + e.ex.Message, "Errore", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                App.mainViewModel.SendingOrder = false;
                mainForm.UploadCancelled();
                mainForm.ShowCarrello();
                return false;
            }
            return true;
        }
        #endregion

        /// <summary>
        /// The pictures a page holds inside a rich text or a background graphic, listed for the
        /// upload with their print size.
        /// </summary>
        private static class Utility
        {
            /// <summary>
            /// Pictures placed in the text (block or inline containers) that come from a file.
            /// </summary>
            public static List<CalroBex.VisualElement.ElementoImage> ListImages(FlowDocument document)
            {
                var immagini = new List<CalroBex.VisualElement.ElementoImage>();
                // Only top-level blocks are read: images directly in a BlockUIContainer or in an
                // inline container of a Paragraph. Nested sections and lists are not walked.
                foreach (Block blocco in document.Blocks)
                {
                    if (blocco is BlockUIContainer)
                        AggiungiImmagine(((BlockUIContainer)blocco).Child, immagini);
                    else if (blocco is Paragraph)
                        foreach (Inline elemento in ((Paragraph)blocco).Inlines)
                            if (elemento is InlineUIContainer)
                                AggiungiImmagine(((InlineUIContainer)elemento).Child, immagini);
                }
                return immagini;
            }

            private static void AggiungiImmagine(UIElement child, List<CalroBex.VisualElement.ElementoImage> immagini)
            {
                // Only an Image whose source is a BitmapImage with a UriSource is added. A plain
                // Image is wrapped in a new ElementoImage with that source and its size.
                var img = child as Image;
                var bi = img == null ? null : img.Source as BitmapImage;
                if (bi == null || bi.UriSource == null)
                    return;
                var el = img as CalroBex.VisualElement.ElementoImage;
                if (el == null)
                    el = new CalroBex.VisualElement.ElementoImage() { Source = bi, Width = img.Width, Height = img.Height };
                // An empty FileName takes the local path of the source URI, the same path
                // InviaOrdineLibro uses as the key.
                if (string.IsNullOrEmpty(el.FileName))
                    el.FileName = bi.UriSource.LocalPath;
                immagini.Add(el);
            }

            /// <summary>
            /// The picture of a background graphic at the graphic's size. A file no longer at its
            /// path is looked for by name in the book's folder; when found there the graphic is
            /// pointed at it and resize is set, so the caller saves the page again.
            /// </summary>
            public static List<CalroBex.VisualElement.ElementoImage> ListImages(GraficaSfondo grafica, string directory, ref bool resize)
            {
                var immagini = new List<CalroBex.VisualElement.ElementoImage>();
                string path = grafica.PathGrafica;
                // An empty path gives an empty list, so nothing is listed for this graphic.
                if (string.IsNullOrEmpty(path))
                    return immagini;
                if (!File.Exists(path))
                {
                    string newPath = Path.Combine(directory, Path.GetFileName(path));
                    if (File.Exists(newPath))
                    {
                        grafica.PathGrafica = newPath;
                        path = newPath;
                        resize = true;
                    }
                }
                // A Width or Height left as NaN (automatic size) falls back to the laid-out size.
                var el = new CalroBex.VisualElement.ElementoImage()
                {
                    FileName = path,
                    Width = double.IsNaN(grafica.Width) ? grafica.ActualWidth : grafica.Width,
                    Height = double.IsNaN(grafica.Height) ? grafica.ActualHeight : grafica.Height,
                };
                if (File.Exists(path))
                {
                    // The real size is read from the file without validating the image data; for
                    // bitmaps, PhysicalDimension is in pixels. A file still missing keeps the
                    // element's default real size but is still returned.
                    using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                    using (System.Drawing.Image image = System.Drawing.Image.FromStream(fs, false, false))
                    {
                        el.WidthPxReali = image.PhysicalDimension.Width;
                        el.HeightPxReali = image.PhysicalDimension.Height;
                    }
                }
                immagini.Add(el);
                return immagini;
            }
        }
    }
}
