// Stand-in for the order/account service IWcfJalretix: each operation answers from the request and the stand-in's own data
// (JalretixStore): users and their passwords, price table, the carts and orders it has taken, the photos registered with it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text;
using IxtaVo.SolviMex;

namespace JalretixServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, IncludeExceptionDetailInFaults = true)]
    public class JalretixService : IJalretixService
    {
        private readonly JalretixStore store;

        public JalretixService(JalretixStore store)
        {
            this.store = store;
        }

        public int PingV2()
        {
            return 1;
        }

        public string VersioneWCF()
        {
            return store.Versione;
        }

        public AuthInfo H_Authenticate(string user, string password)
        {
            lock (store.Lock)
            {
                Utente u = store.PerNome(user);
                return u == null || u.Password != password ? new AuthInfo() : Accesso(u);
            }
        }

        /// <summary>Sign-in by the account's e-mail, sent encrypted as the client encrypts passwords.</summary>
        public AuthInfo H_AuthenticateGoogle(string AccountGoogle, string Nominativo)
        {
            lock (store.Lock)
            {
                Utente u = store.PerEmail(store.Decripta(AccountGoogle));
                return u == null ? new AuthInfo() : Accesso(u);
            }
        }

        private static AuthInfo Accesso(Utente u)
        {
            AuthInfo a = Copia(u.Profilo);
            a.iIDUtenteCheck = a.IDUtente;
            a.iTipologiaUtente = 1;
            // An account not yet activated: -10, with the id in iIDUtenteCheck.
            if (!u.Attivo)
                a.IDUtente = -10;
            return a;
        }

        public EsitoInfo UpdateDatiUtente(int iIDUtente, DatiUtente datiUtente, AuthInfo datiUtenteUpdate)
        {
            lock (store.Lock)
            {
                Utente u = store.Verifica(iIDUtente, datiUtente);
                if (u == null || datiUtenteUpdate == null)
                    return new EsitoInfo { iEsito = -1, sEsito = "Utente non riconosciuto" };
                // A value the update does not send (null) keeps the stored one: the client's profile carries no e-mail.
                AuthInfo p = u.Profilo, n = datiUtenteUpdate;
                p.NomeUtente = n.NomeUtente ?? p.NomeUtente; p.email = n.email ?? p.email; p.Indirizzo = n.Indirizzo ?? p.Indirizzo;
                p.Civico = n.Civico ?? p.Civico; p.Cap = n.Cap ?? p.Cap; p.Citta = n.Citta ?? p.Citta; p.Prov = n.Prov ?? p.Prov;
                p.Presso = n.Presso ?? p.Presso; p.Nazione = n.Nazione ?? p.Nazione; p.IDNazione = n.IDNazione;
                p.Tel = n.Tel ?? p.Tel; p.Gsm = n.Gsm ?? p.Gsm; p.Fax = n.Fax ?? p.Fax; p.CodiceFiscale = n.CodiceFiscale ?? p.CodiceFiscale;
                p.PartitaIVA = n.PartitaIVA ?? p.PartitaIVA; p.CodiceUnivocoFE = n.CodiceUnivocoFE ?? p.CodiceUnivocoFE;
                p.EmailPec = n.EmailPec ?? p.EmailPec; p.IsPA = n.IsPA;
                return new EsitoInfo { iEsito = 1, sEsito = "Dati aggiornati" };
            }
        }

        public PreventivoEsito PreventivoV2(DatiUtente datiUtente, DatiPagamento datiPagamento, PreventivoDettOrdine[] listaOrdini, string CodiceVoucher)
        {
            lock (store.Lock)
            {
                PreventivoEsito esito = new PreventivoEsito { Esito = "OK", DataScadenzaPrepagato = DateTime.Today };
                double percento = 0;
                if (!string.IsNullOrEmpty(CodiceVoucher))
                {
                    // 301: the voucher applies (the only code the client takes as applicable).
                    if (store.Voucher.TryGetValue(CodiceVoucher, out percento))
                    {
                        esito.CodiceEsitoPromo = 301;
                        esito.DescEsitoPromo = "Voucher applicato: sconto " + percento.ToString(CultureInfo.InvariantCulture) + "%";
                    }
                    else
                    {
                        esito.CodiceEsitoPromo = -1;
                        esito.DescEsitoPromo = "Voucher non valido";
                    }
                }
                // One record per line, in the order of the request: "id|net|discount|promo JSON" ('#' in the JSON as '░'), '#' between records.
                double prodotti = 0, sconto = 0;
                List<string> formati = new List<string>();
                foreach (PreventivoDettOrdine riga in listaOrdini ?? new PreventivoDettOrdine[0])
                {
                    Formato f;
                    if (!store.Formati.TryGetValue(riga.IDFormato, out f) || !f.Attivo)
                    {
                        esito.Esito = "Formato " + riga.IDFormato + " non disponibile";
                        return esito;
                    }
                    double lordo = Math.Round(f.Prezzo * Math.Max(1, riga.NumCopie), 2);
                    double scontoRiga = Math.Round(lordo * percento / 100, 2);
                    prodotti += lordo;
                    sconto += scontoRiga;
                    string promo = scontoRiga > 0 ? "{\"Forecolor\":\"░FFFFFF\",\"Backcolor\":\"░C62828\",\"Title\":\"" + CodiceVoucher.ToUpperInvariant()
                        + " -" + percento.ToString(CultureInfo.InvariantCulture) + "%\"}" : "";
                    formati.Add(riga.IDFormato + "|" + Importo(lordo - scontoRiga) + "|" + Importo(scontoRiga) + "|" + promo);
                }
                sconto = Math.Round(sconto, 2);
                double spese = 0;
                if (datiPagamento != null)
                {
                    Spedizione sp;
                    if (store.Spedizioni.TryGetValue(datiPagamento.IDTipoSpedizione, out sp) && prodotti - sconto < sp.GratisDa)
                        spese = sp.Costo;
                    if (IsContrassegno(datiPagamento))
                        spese += store.CostoContrassegno;
                    esito.IDTipoSpeseSpedizione = datiPagamento.IDTipoSpedizione;
                    esito.PudoOK = !string.IsNullOrEmpty(datiPagamento.PudoID) && store.Pudo.Any(p => p.pudoIdField == datiPagamento.PudoID) ? 1 : 0;
                }
                esito.PrezzoNoSconto = Math.Round(prodotti, 2);
                esito.TotSconto = sconto;
                esito.PrezzoSiSconto = Math.Round(prodotti - sconto, 2);
                esito.SpeseSpediz = spese;
                esito.Importo = Math.Round(prodotti - sconto + spese, 2);
                esito.FormatiPreventivo = string.Join("#", formati);
                return esito;
            }
        }

        public ElencoCheckFormato[] CheckFormatiAttivi(int iIDUtente, DatiUtente datiUtente, ElencoCheckFormato[] myCheckList)
        {
            lock (store.Lock)
            {
                foreach (ElencoCheckFormato c in myCheckList ?? new ElencoCheckFormato[0])
                {
                    Formato f;
                    c.iAttivo = store.Formati.TryGetValue(c.iIDFormato, out f) && f.Attivo ? 1 : 0;
                }
                return myCheckList;
            }
        }

        public EsitoContr InfoContrassegno(int iIDUtente, DatiUtente datiUtente)
        {
            lock (store.Lock)
            {
                if (store.Verifica(iIDUtente, datiUtente) == null)
                    return new EsitoContr { iEsito = -1, DescEsito = "Utente non riconosciuto" };
                // 100: the client checks its order against the threshold less what the user's cash-on-delivery orders already hold.
                double somma = Math.Round(store.Ordini.Where(o => o.IDUtente == iIDUtente && IsContrassegno(o.Pagamento)).Sum(o => o.Importo), 2);
                return new EsitoContr
                {
                    iEsito = 100,
                    DescEsito = "Limite di spesa in contrassegno",
                    SogliaImportoContr = store.SogliaContrassegno,
                    SommaImportoContr = somma,
                };
            }
        }

        public EsitoInfoDataSpedizioneFormato GetInfoDataSpedizioneFormato(int IDFormato)
        {
            lock (store.Lock)
            {
                Formato f;
                if (!store.Formati.TryGetValue(IDFormato, out f))
                    return new EsitoInfoDataSpedizioneFormato { Esito = "Formato non trovato", DesGiornoCasa = "" };
                // Working days: Saturdays and Sundays are not counted.
                DateTime d = DateTime.Today;
                for (int i = 0; i < f.Giorni; )
                {
                    d = d.AddDays(1);
                    if (d.DayOfWeek != DayOfWeek.Saturday && d.DayOfWeek != DayOfWeek.Sunday)
                        i++;
                }
                return new EsitoInfoDataSpedizioneFormato
                {
                    Esito = "OK",
                    iGGCasa = f.Giorni,
                    iIDGruppo = f.Gruppo,
                    DataFuturaCasa = d,
                    DesGiornoCasa = CultureInfo.GetCultureInfo("it-IT").DateTimeFormat.GetDayName(d.DayOfWeek),
                };
            }
        }

        public int H_GetOrCreateIDCarrelloV3(int IdUtente, DatiUtente datiUtente, DettOrdineGadget[] dettGadget)
        {
            lock (store.Lock)
            {
                if (store.Verifica(IdUtente, datiUtente) == null)
                    return -1;
                Carrello c = store.Carrelli.FirstOrDefault(x => x.IDUtente == IdUtente);
                if (c == null)
                {
                    c = new Carrello { IDCarrello = store.ProssimoCarrello++, IDUtente = IdUtente };
                    store.Carrelli.Add(c);
                }
                // Lines already in the cart (web formats) take the copy count sent with them.
                foreach (DettOrdineGadget g in dettGadget ?? new DettOrdineGadget[0])
                {
                    Carrello2Dett riga = c.Righe.FirstOrDefault(r => r.IDCarrello2Dett == g.IDDettCarrello);
                    if (riga != null)
                        riga.NumCopie = g.NumCopie;
                }
                return c.IDCarrello;
            }
        }

        public void H_AddToCarrelloV2(int IdCarrello, Carrello2Dett[] dettCarrello, DatiUtente datiUtente)
        {
            lock (store.Lock)
            {
                Carrello c = store.Carrelli.FirstOrDefault(x => x.IDCarrello == IdCarrello);
                if (c == null || datiUtente == null || store.Verifica(c.IDUtente, datiUtente) == null)
                    throw new FaultException("Carrello " + IdCarrello + " non trovato");
                foreach (Carrello2Dett riga in dettCarrello ?? new Carrello2Dett[0])
                {
                    riga.IDCarrello2Dett = store.ProssimaRiga++;
                    riga.IDCarrello2 = IdCarrello;
                    c.Righe.Add(riga);
                }
            }
        }

        public EsitoOrdine H_OrdineWebV3(DatiUtente datiUtente, DatiPagamento datiPagamento, int iClientVersion, int iCorreggiOrdine, string CodiceVoucher)
        {
            lock (store.Lock)
            {
                if (datiUtente == null || store.Verifica(datiUtente.IDUtente, datiUtente) == null)
                    return new EsitoOrdine { Esito = -1, MessaggioErrore = "Utente non riconosciuto", MessaggioErroreWeb = "" };
                if (iClientVersion < store.VersioneMinima)
                    return new EsitoOrdine { Esito = -2, MessaggioErrore = "Versione del programma non più supportata: aggiornare il programma", MessaggioErroreWeb = "" };
                Carrello c = store.Carrelli.FirstOrDefault(x => x.IDUtente == datiUtente.IDUtente);
                if (c == null || c.Righe.Count == 0)
                    return new EsitoOrdine { Esito = -3, MessaggioErrore = "Il carrello è vuoto", MessaggioErroreWeb = "" };

                OrdineWeb o = new OrdineWeb
                {
                    IDOrdine = store.ProssimoOrdine++,
                    IDUtente = datiUtente.IDUtente,
                    IDCarrello = c.IDCarrello,
                    Data = DateTime.Now,
                    Pagamento = datiPagamento,
                    ClientVersion = iClientVersion,
                    Correzione = iCorreggiOrdine,
                    CodiceVoucher = CodiceVoucher,
                    Righe = c.Righe,
                };
                // One order line per product block (lines sharing Parent); its photos are the lines that carry one. The pages
                // of a product with sheets each carry the product's copies; other lines (prints) are copies each of their own.
                foreach (IGrouping<int, Carrello2Dett> blocco in c.Righe.GroupBy(r => r.Parent ?? 0))
                {
                    Carrello2Dett prima = blocco.First();
                    DettOrdine d = new DettOrdine
                    {
                        IDDettOrdine = store.ProssimoDettOrdine++,
                        IDFormato = prima.IdFormato,
                        NumeroCopie = prima.NumeroFogliProdotto > 1 ? blocco.Max(r => r.NumCopie) : blocco.Sum(r => r.NumCopie),
                        NumeroPagine = prima.NumeroFogliProdotto,
                    };
                    foreach (Carrello2Dett r in blocco.Where(r => r.IdFoto > 0))
                        d.Foto.Add(SubDett(r.IdFoto, r.NomeFile, r.NumCopie, r.PixelWidth ?? 0, r.PixelHeight ?? 0));
                    o.Dettagli.Add(d);
                }
                double percento;
                if (string.IsNullOrEmpty(CodiceVoucher) || !store.Voucher.TryGetValue(CodiceVoucher, out percento))
                    percento = 0;
                // Each line as the quote prices it: its amount less its own rounded discount.
                o.Importo = Math.Round(o.Dettagli.Sum(d => Math.Round(Prezzo(d.IDFormato) * Math.Max(1, d.NumeroCopie), 2)
                    - Math.Round(Math.Round(Prezzo(d.IDFormato) * Math.Max(1, d.NumeroCopie), 2) * percento / 100, 2)), 2);
                store.Ordini.Add(o);
                store.Carrelli.Remove(c);
                // 0: the order is placed (the client takes any other value as a failure).
                return new EsitoOrdine { Esito = 0, IDOrdine = o.IDOrdine, MessaggioErrore = "", MessaggioErroreWeb = "" };
            }
        }

        public EsitoInfoDettOrdine GetInfoDettOrdine(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine)
        {
            lock (store.Lock)
            {
                // Not modifiable: the client shows DescModificabile.
                if (store.Verifica(iIDUtente, datiUtente) == null)
                    return new EsitoInfoDettOrdine { iEsito = -1, sEsito = "Utente non riconosciuto", DescModificabile = "Utente non riconosciuto" };
                DettOrdine d = Dettaglio(iIDUtente, iIDOrdine, iIDettOrdine);
                if (d == null)
                    return new EsitoInfoDettOrdine { iEsito = -2, sEsito = "Ordine non trovato", DescModificabile = "Ordine non trovato" };
                return new EsitoInfoDettOrdine
                {
                    iEsito = 1,
                    sEsito = "OK",
                    iIDFormato = d.IDFormato,
                    iNumeroCopie = d.NumeroCopie,
                    iNumeroPagine = d.NumeroPagine,
                    iStatoOrdine = 1,
                    iStatoDettOrdine = 1,
                    bModificabile = true,
                    DescModificabile = "Modificabile",
                    bEseguiCheck = d.EseguiCheck,
                    dImportoDettOrdine = Prezzo(d.IDFormato) * Math.Max(1, d.NumeroCopie),
                };
            }
        }

        public EsitoInfo UpdateFotoDettOrdine(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine, bool bPulisciSubDett, ElencoSubDettOrdine[] myListFofo, EsitoInfoDettOrdine MyEsitoDettInfo)
        {
            lock (store.Lock)
            {
                if (store.Verifica(iIDUtente, datiUtente) == null)
                    return new EsitoInfo { iEsito = -1, sEsito = "Utente non riconosciuto" };
                DettOrdine d = Dettaglio(iIDUtente, iIDOrdine, iIDettOrdine);
                if (d == null)
                    return new EsitoInfo { iEsito = -2, sEsito = "Ordine non trovato" };
                if (bPulisciSubDett)
                    d.Foto.Clear();
                foreach (ElencoSubDettOrdine f in myListFofo ?? new ElencoSubDettOrdine[0])
                    d.Foto.Add(SubDett(f.iIDFoto, f.NomeFoto, f.NumStampe, f.iPixelW, f.iPixelH));
                if (MyEsitoDettInfo != null)
                {
                    d.NumeroPagine = MyEsitoDettInfo.iNumeroPagine;
                    d.IDFormato = MyEsitoDettInfo.iIDFormato;
                    d.EseguiCheck = MyEsitoDettInfo.bEseguiCheck;
                }
                // 0: the photos are changed (the client takes any other value as a failure, a negative one with its message).
                return new EsitoInfo { iEsito = 0, sEsito = "Foto aggiornate: " + d.Foto.Count };
            }
        }

        public ElencoSubDettOrdine[] GetListSubDettOrdine(int iIDUtente, DatiUtente datiUtente, int iIDOrdine, int iIDettOrdine)
        {
            lock (store.Lock)
            {
                DettOrdine d = store.Verifica(iIDUtente, datiUtente) == null ? null : Dettaglio(iIDUtente, iIDOrdine, iIDettOrdine);
                return d == null ? new ElencoSubDettOrdine[0] : d.Foto.ToArray();
            }
        }

        public EsitoConnectFTP RequestConnectFTP(int iIDUtente, DatiUtente datiUtente)
        {
            lock (store.Lock)
            {
                if (store.Verifica(iIDUtente, datiUtente) == null)
                    return new EsitoConnectFTP { iEsito = -1, DescEsito = "Utente non riconosciuto" };
                // The caller decrypts the three values and splits the connection string on '_'.
                return new EsitoConnectFTP
                {
                    iEsito = 1,
                    DescEsito = "OK",
                    Paramconnect = Cripta(store.FtpHost + "_" + store.FtpUser + "_" + store.FtpPassword),
                    PathSave_Root = Cripta(store.FtpRoot),
                    PathSave_Folder = Cripta(store.FtpRoot + "/" + iIDUtente),
                };
            }
        }

        public EsitoSendIDPhoto GetIDPhotoPy(int iIDUtente, DatiUtente datiUtente, SendIDPhoto datiPhoto)
        {
            lock (store.Lock)
            {
                if (store.Verifica(iIDUtente, datiUtente) == null)
                    return new EsitoSendIDPhoto { iEsito = -1, DescEsito = "Utente non riconosciuto" };
                if (datiPhoto == null || string.IsNullOrEmpty(datiPhoto.NomeFile))
                    return new EsitoSendIDPhoto { iEsito = -2, DescEsito = "Nome del file mancante" };
                Foto f = new Foto { IDFoto = store.ProssimaFoto++, IDUtente = iIDUtente, Dati = datiPhoto };
                store.Foto.Add(f);
                return new EsitoSendIDPhoto { iEsito = 1, DescEsito = "OK", iIDFoto = f.IDFoto };
            }
        }

        public int FotoExistDB(int iIDUtente, DatiUtente datiUtente, SendIDPhoto datiPhoto)
        {
            lock (store.Lock)
            {
                if (store.Verifica(iIDUtente, datiUtente) == null || datiPhoto == null)
                    return -1;
                Foto f = store.Foto.FirstOrDefault(x => x.IDUtente == iIDUtente && x.Dati.Dimensione == datiPhoto.Dimensione
                    && string.Equals(x.Dati.NomeFile, datiPhoto.NomeFile, StringComparison.OrdinalIgnoreCase));
                return f == null ? 0 : f.IDFoto;
            }
        }

        public int ChiudiInvioFileFTP(int iIDUtente, DatiUtente datiUtente, SendIDPhoto datiPhoto)
        {
            lock (store.Lock)
            {
                if (store.Verifica(iIDUtente, datiUtente) == null)
                    return -1;
                // Closes the send: every photo registered since the last close. Returns how many.
                List<Foto> aperte = store.Foto.Where(x => x.IDUtente == iIDUtente && !x.InvioChiuso).ToList();
                foreach (Foto f in aperte)
                    f.InvioChiuso = true;
                return aperte.Count;
            }
        }

        public EsitoPromozione AttivaPromozioneV3(string Seriale, string Codice, int iIDUtente, DatiUtente datiUtente)
        {
            lock (store.Lock)
            {
                if (store.Verifica(iIDUtente, datiUtente) == null)
                    return new EsitoPromozione { CodeEsitoPromo = -1, DescEsitoPromo = "Utente non riconosciuto", IDFormato = 0 };
                // A cart code typed whole comes split after its tenth character (wpromozioni): a voucher answers 300, the code
                // the window keeps for the cart.
                double percento;
                if (store.Voucher.TryGetValue(Seriale + Codice, out percento))
                {
                    string sconto = "Codice promozione valido: sconto " + percento.ToString(CultureInfo.InvariantCulture) + "% sull'ordine";
                    return new EsitoPromozione { CodeEsitoPromo = 300, DescEsitoPromo = sconto, DescPromozione = sconto, IDFormato = 0 };
                }
                Promozione p = store.Promozioni.FirstOrDefault(x => string.Equals(x.Seriale, Seriale, StringComparison.OrdinalIgnoreCase));
                if (p == null || !string.Equals(p.Codice, Codice, StringComparison.OrdinalIgnoreCase))
                    return new EsitoPromozione { CodeEsitoPromo = -2, DescEsitoPromo = "Seriale o codice non validi", IDFormato = 0 };
                if (p.IDUtenteAttivazione != 0)
                    return new EsitoPromozione { CodeEsitoPromo = -3, DescEsitoPromo = "Promozione già attivata", DescPromozione = p.Nome, IDFormato = 0 };
                if (p.Scadenza < DateTime.Today)
                    return new EsitoPromozione { CodeEsitoPromo = -4, DescEsitoPromo = "Promozione scaduta", DescPromozione = p.Nome, IDFormato = 0 };
                p.IDUtenteAttivazione = iIDUtente;
                p.DataAttivazione = DateTime.Now;
                return new EsitoPromozione { CodeEsitoPromo = 1, DescEsitoPromo = "Promozione attivata", DescPromozione = p.Descrizione, IDFormato = p.IDFormato };
            }
        }

        public YPromozioni2[] GetPromoComplete(int iIDUtente, DatiUtente datiUtente)
        {
            lock (store.Lock)
            {
                if (store.Verifica(iIDUtente, datiUtente) == null)
                    return new YPromozioni2[0];
                return store.Promozioni.Where(p => p.IDUtenteAttivazione == iIDUtente).Select(p => new YPromozioni2
                {
                    IDPLPromozione = p.IDPLPromozione,
                    NumeroSeriale = p.Seriale,
                    CodiceAttiv = p.Codice,
                    IDUtente = iIDUtente,
                    IDFormato = p.IDFormato,
                    Quantita = 1,
                    QuantitaMin = 1,
                    NomePromozione = p.Nome,
                    Descrizione1 = p.Descrizione,
                    DescWeb = p.Descrizione,
                    Categoria = p.Categoria,
                    NomePartner = p.Partner,
                    IDPartner = p.IDPartner,
                    DataStartPromo = p.DataAttivazione,
                    DataScadenzaPromo = p.Scadenza,
                    DataScadenzaAttivazione = p.Scadenza,
                }).ToArray();
            }
        }

        public Notifica[] GetNotificheUtente(int iIDUtente, DatiUtente datiUtente)
        {
            lock (store.Lock)
            {
                if (store.Verifica(iIDUtente, datiUtente) == null)
                    return new Notifica[0];
                List<Notifica> n = store.Notifiche.Where(x => x.Key == 0 || x.Key == iIDUtente).Select(x => x.Value).ToList();
                int ordini = store.Ordini.Count(o => o.IDUtente == iIDUtente);
                if (ordini > 0)
                    n.Add(new Notifica { Descrizione = "Ordini ricevuti", Occorrenza = ordini, Url = "" });
                Carrello c = store.Carrelli.FirstOrDefault(x => x.IDUtente == iIDUtente);
                if (c != null && c.Righe.Count > 0)
                    n.Add(new Notifica { Descrizione = "Articoli nel carrello", Occorrenza = c.Righe.Count, Url = "" });
                return n.ToArray();
            }
        }

        public Tessile[] GetInfoTessile(int IDFormato)
        {
            lock (store.Lock)
            {
                return store.Tessili.Where(t => t.IDParentFormato == IDFormato).ToArray();
            }
        }

        public PudoResponse GetListaPudoAll_V3(string zipCode, string city, string adress, int code, string paese, int numpudo, int km)
        {
            lock (store.Lock)
            {
                string country = string.IsNullOrEmpty(paese) ? "IT" : paese;
                PUSPudoPoint[] punti = store.Pudo
                    .Where(p => string.Equals(p.countryField, country, StringComparison.OrdinalIgnoreCase)
                        && (code <= 0 || p.idCourierField == code)
                        && (p.zipCodeField == zipCode || string.Equals(p.townField, city, StringComparison.OrdinalIgnoreCase)))
                    .OrderBy(p => p.zipCodeField == zipCode ? 0 : 1)
                    .Take(numpudo > 0 ? numpudo : int.MaxValue)
                    .ToArray();
                return new PudoResponse
                {
                    codeField = 0,
                    statusField = "OK",
                    messageField = punti.Length > 0 ? "OK" : "Nessun punto di ritiro trovato",
                    timestampField = DateTime.Now.ToString("s", CultureInfo.InvariantCulture),
                    pudoField = punti,
                };
            }
        }

        public bool IsEmailNonCertificata(string email)
        {
            int at = (email ?? "").LastIndexOf('@');
            if (at < 0)
                return true;
            string dominio = email.Substring(at + 1).Trim().ToLowerInvariant();
            lock (store.Lock)
            {
                return !store.DominiPec.Any(d => dominio == d || dominio.EndsWith("." + d));
            }
        }

        public void InviaSegnalazione(DatiUtente datiUtente, string cosafacevo, string testo, string stacktrace, string VersioneHalto)
        {
            lock (store.Lock)
            {
                store.Segnalazioni.Add(new Segnalazione
                {
                    IDUtente = datiUtente == null ? 0 : datiUtente.IDUtente,
                    CosaFacevo = cosafacevo,
                    Testo = testo,
                    StackTrace = stacktrace,
                    Versione = VersioneHalto,
                });
            }
        }

        public DatiEvento[] GetListaEventi(int iIDUtente, DatiUtente datiUtente, bool bPartyPix)
        {
            lock (store.Lock)
            {
                if (store.Verifica(iIDUtente, datiUtente) == null)
                    return new DatiEvento[0];
                return store.Eventi.Where(e => e.IDUtente == iIDUtente && e.PartyPix == bPartyPix).Select(e => e.Dati).ToArray();
            }
        }

        public IDFotoAlbum[] GetListaIDFoto(int iIDUtente, DatiUtente datiUtente, int iIDAlbum)
        {
            lock (store.Lock)
            {
                if (store.Verifica(iIDUtente, datiUtente) == null)
                    return new IDFotoAlbum[0];
                Evento e = store.Eventi.FirstOrDefault(x => x.IDUtente == iIDUtente && x.Dati.IDAlbum == iIDAlbum);
                return e == null ? new IDFotoAlbum[0] : e.Foto.ToArray();
            }
        }

        public void Vendi(VendiInfo infoVendita)
        {
            lock (store.Lock)
            {
                if (infoVendita == null || !store.Utenti.Any(u => u.Profilo.IDUtente == infoVendita.IDUtente))
                    throw new FaultException("Utente non riconosciuto");
                if (!store.Formati.ContainsKey(infoVendita.IDFormatoRiferimento))
                    throw new FaultException("Formato " + infoVendita.IDFormatoRiferimento + " non trovato");
                store.Vendite.Add(infoVendita);
            }
        }

        private DettOrdine Dettaglio(int idUtente, int idOrdine, int idDett)
        {
            OrdineWeb o = store.Ordini.FirstOrDefault(x => x.IDOrdine == idOrdine && x.IDUtente == idUtente);
            return o == null ? null : o.Dettagli.FirstOrDefault(d => d.IDDettOrdine == idDett);
        }

        private ElencoSubDettOrdine SubDett(int idFoto, string nome, int stampe, int w, int h)
        {
            return new ElencoSubDettOrdine
            {
                iIDSubDettOrdine = store.ProssimoSubDett++,
                iIDFoto = idFoto,
                NomeFoto = nome,
                NumStampe = stampe,
                iPixelW = w,
                iPixelH = h,
                iModificabile = 1,
                iStatoOrdine = 1,
            };
        }

        private static string Importo(double valore)
        {
            return valore.ToString("0.00", CultureInfo.InvariantCulture);
        }

        private double Prezzo(int idFormato)
        {
            Formato f;
            return store.Formati.TryGetValue(idFormato, out f) ? f.Prezzo : 0;
        }

        private static bool IsContrassegno(DatiPagamento p)
        {
            return p != null && string.Equals(p.TipoPagamento, "CONTR", StringComparison.OrdinalIgnoreCase);
        }

        private static AuthInfo Copia(AuthInfo p)
        {
            return new AuthInfo
            {
                IDUtente = p.IDUtente, NomeUtente = p.NomeUtente, email = p.email, Indirizzo = p.Indirizzo, Civico = p.Civico,
                Cap = p.Cap, Citta = p.Citta, Prov = p.Prov, Presso = p.Presso, Nazione = p.Nazione, IDNazione = p.IDNazione,
                Tel = p.Tel, Gsm = p.Gsm, Fax = p.Fax, CodiceFiscale = p.CodiceFiscale, PartitaIVA = p.PartitaIVA,
                CodiceUnivocoFE = p.CodiceUnivocoFE, EmailPec = p.EmailPec, IsPA = p.IsPA, EmailGoogle = p.EmailGoogle,
            };
        }

        /// <summary>
        /// Encrypts a value the way the program decrypts the upload grant (3DES, ECB, key = MD5 of the key text, Base64),
        /// with the key text of the stand-in's data.
        /// </summary>
        private string Cripta(string testo)
        {
            using (TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider())
            using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
            {
                des.Key = md5.ComputeHash(Encoding.ASCII.GetBytes(store.ChiaveFtp));
                des.Mode = CipherMode.ECB;
                byte[] b = Encoding.ASCII.GetBytes(testo);
                return Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(b, 0, b.Length));
            }
        }
    }
}
