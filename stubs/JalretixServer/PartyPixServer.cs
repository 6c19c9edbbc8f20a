// Stand-in for the event-album (PartyPix) web commands the program's ucpartypix sends to PartyPixBase, plain HTTP on a loopback
// address: /AppMobile/Command.aspx answers a PartyPixResponse in JSON, /AppMobile/MultiFoto.aspx takes one photo of an open
// upload and answers its id (a negative number on failure), its picture kept in the photo folder given (the file service's files/).
// It works on the event albums of the order-service stand-in's data.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;
using IxtaVo.SolviMex;

namespace JalretixServer
{
    [DataContract]
    public class PartyPixRisposta
    {
        [DataMember] public int IEsito;
        [DataMember] public string SEsito;
        [DataMember] public string CodiceEvento;
        [DataMember] public string DescEvento;
        [DataMember] public string DataStart;
        [DataMember] public string DataEnd;
        [DataMember] public string NomeOrganizzatore;
        [DataMember] public string ParamUpload;
    }

    public class PartyPixServer : IDisposable
    {
        private readonly JalretixStore store;
        private readonly string cartellaFoto;
        private readonly HttpListener listener = new HttpListener();
        private Thread thread;

        public PartyPixServer(string baseAddress, JalretixStore store, string cartellaFoto = null)
        {
            Uri u = new Uri(baseAddress);
            if (!IPAddress.IsLoopback(IPAddress.Parse(u.Host)))
                throw new ArgumentException("The stand-in listens on 127.0.0.1 only: " + baseAddress);
            this.store = store;
            this.cartellaFoto = cartellaFoto;
            listener.Prefixes.Add(baseAddress.TrimEnd('/') + "/AppMobile/");
        }

        public void Start()
        {
            listener.Start();
            thread = new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); }
                    catch (HttpListenerException) { return; }
                    catch (ObjectDisposedException) { return; }
                    catch (InvalidOperationException) { return; }
                    ThreadPool.QueueUserWorkItem(_ => Rispondi(ctx));
                }
            }) { IsBackground = true };
            thread.Start();
        }

        private void Rispondi(HttpListenerContext ctx)
        {
            string testo, tipo = "text/plain";
            try
            {
                NameValueCollection q = ctx.Request.QueryString;
                string pagina = ctx.Request.Url.AbsolutePath.TrimEnd('/');
                if (pagina.EndsWith("/Command.aspx", StringComparison.OrdinalIgnoreCase))
                {
                    tipo = "application/json";
                    MemoryStream m = new MemoryStream();
                    new DataContractJsonSerializer(typeof(PartyPixRisposta)).WriteObject(m, Comando(q));
                    testo = Encoding.UTF8.GetString(m.ToArray());
                }
                else if (pagina.EndsWith("/MultiFoto.aspx", StringComparison.OrdinalIgnoreCase))
                    testo = Foto(q, ctx.Request).ToString(CultureInfo.InvariantCulture);
                else
                {
                    ctx.Response.StatusCode = 404;
                    testo = "";
                }
            }
            catch (Exception ex)
            {
                ctx.Response.StatusCode = 500;
                testo = ex.Message;
            }
            byte[] b = Encoding.UTF8.GetBytes(testo);
            ctx.Response.ContentType = tipo + "; charset=utf-8";
            ctx.Response.ContentLength64 = b.Length;
            ctx.Response.OutputStream.Write(b, 0, b.Length);
            ctx.Response.Close();
        }

        private PartyPixRisposta Comando(NameValueCollection q)
        {
            lock (store.Lock)
            {
                if (q["auth"] != store.AuthPartyPix)
                    return Errore(-1, "Richiesta non autorizzata");
                string codice = q["codice"] ?? "";
                switch (q["cmd"])
                {
                    case "CodeValidation":
                    {
                        Evento e = PerCodice(codice);
                        return e == null ? Errore(-2, "Codice evento non valido") : e.Dati.Stato == 0 ? Errore(-3, "L'evento non è attivo") : Risposta(e, "OK");
                    }
                    case "StartUpload":
                    {
                        Evento e = PerCodice(codice);
                        if (e == null || e.Dati.Stato == 0)
                            return Errore(-2, "Codice evento non valido");
                        PartyPixRisposta r = Risposta(e, "Invio aperto");
                        r.ParamUpload = Guid.NewGuid().ToString("N");
                        store.InviiPartyPix[r.ParamUpload] = e;
                        return r;
                    }
                    case "EndUpload":
                    {
                        Evento e;
                        string sessione = q["ParamUpload"] ?? "";
                        if (!store.InviiPartyPix.TryGetValue(sessione, out e))
                            return Errore(-4, "Invio non trovato");
                        store.InviiPartyPix.Remove(sessione);
                        return Risposta(e, "Invio chiuso: " + e.Foto.Count + " foto nell'album");
                    }
                    case "Modify":
                    case "State":
                        return Modifica(q, codice);
                    default:
                        return Errore(-5, "Comando sconosciuto");
                }
            }
        }

        /// <summary>Creates (idevento 0) or changes an album of the user, or (State) turns it on or off.</summary>
        private PartyPixRisposta Modifica(NameValueCollection q, string codice)
        {
            // The client sends the plain password here; the data holds it as the client encrypts it.
            Utente u = store.PerNome(q["user"]);
            if (u == null || u.Password != store.Cripta(q["psw"]))
                return Errore(-6, "Utente non riconosciuto");
            int idEvento;
            int.TryParse(q["idevento"], out idEvento);
            Evento e = store.Eventi.FirstOrDefault(x => x.PartyPix && x.IDUtente == u.Profilo.IDUtente && x.Dati.IDEvento == idEvento);
            if (q["cmd"] == "State")
            {
                if (e == null)
                    return Errore(-7, "Evento non trovato");
                e.Dati.Stato = e.Dati.Stato == 0 ? 1 : 0;
                return Risposta(e, e.Dati.Stato == 0 ? "Evento disattivato" : "Evento attivato");
            }
            if (idEvento != 0 && e == null)
                return Errore(-7, "Evento non trovato");
            DateTime inizio, fine;
            if (!DateTime.TryParseExact(q["datainizio"], "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out inizio)
                || !DateTime.TryParseExact(q["datafine"], "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out fine) || fine < inizio)
                return Errore(-8, "Date dell'evento non valide");
            if (e == null)
            {
                codice = codice.Trim().ToUpperInvariant();
                if (codice != "" && PerCodice(codice) != null)
                    return Errore(-9, "Codice evento già in uso");
                int id = store.ProssimoEvento++;
                e = new Evento
                {
                    IDUtente = u.Profilo.IDUtente,
                    PartyPix = true,
                    Foto = new List<IDFotoAlbum>(),
                    Dati = new DatiEvento { IDEvento = id, IDAlbum = store.ProssimoAlbum++, CodiceEvento = codice != "" ? codice : "PPX-" + id, Stato = 1, iEsito = 1 },
                };
                store.Eventi.Add(e);
            }
            e.Dati.DescrizioneEvento = q["titolo"] ?? "";
            e.Dati.DataInizio = inizio;
            e.Dati.DataFine = fine;
            return Risposta(e, "Evento salvato");
        }

        /// <summary>One photo of an open upload (multipart/form-data, as WebClient.UploadFile sends it) joins the album.</summary>
        private int Foto(NameValueCollection q, HttpListenerRequest richiesta)
        {
            byte[] corpo;
            using (MemoryStream m = new MemoryStream())
            {
                richiesta.InputStream.CopyTo(m);
                corpo = m.ToArray();
            }
            lock (store.Lock)
            {
                Evento e;
                if (q["auth"] != store.AuthPartyPix || !store.InviiPartyPix.TryGetValue(q["IDSSID"] ?? "", out e))
                    return -1;
                // The part's headers end at the first blank line; the file name is in Content-Disposition. The picture runs
                // from there to the closing boundary (the body's first line, after a line break).
                string testo = Encoding.GetEncoding("ISO-8859-1").GetString(corpo);
                int fineIntestazione = testo.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                int nome = testo.IndexOf("filename=\"", StringComparison.Ordinal);
                if (fineIntestazione < 0 || nome < 0 || nome > fineIntestazione)
                    return -2;
                nome += "filename=\"".Length;
                string file = Path.GetFileName(testo.Substring(nome, testo.IndexOf('"', nome) - nome));
                if (cartellaFoto != null)
                {
                    int fineFoto = testo.LastIndexOf("\r\n" + testo.Substring(0, testo.IndexOf("\r\n", StringComparison.Ordinal)), StringComparison.Ordinal);
                    if (fineFoto < fineIntestazione + 4)
                        return -2;
                    using (FileStream f = File.Create(Path.Combine(cartellaFoto, file)))
                        f.Write(corpo, fineIntestazione + 4, fineFoto - fineIntestazione - 4);
                }
                IDFotoAlbum foto = new IDFotoAlbum { iIDFoto = store.ProssimaFoto++, NomeFoto = file };
                e.Foto.Add(foto);
                e.Dati.NumFoto = e.Foto.Count;
                return foto.iIDFoto;
            }
        }

        private Evento PerCodice(string codice)
        {
            return store.Eventi.FirstOrDefault(x => x.PartyPix && string.Equals(x.Dati.CodiceEvento, codice, StringComparison.OrdinalIgnoreCase));
        }

        private PartyPixRisposta Risposta(Evento e, string esito)
        {
            Utente organizzatore = store.Utenti.FirstOrDefault(x => x.Profilo.IDUtente == e.IDUtente);
            return new PartyPixRisposta
            {
                IEsito = 1,
                SEsito = esito,
                CodiceEvento = e.Dati.CodiceEvento,
                DescEvento = e.Dati.DescrizioneEvento,
                DataStart = e.Dati.DataInizio.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture),
                DataEnd = e.Dati.DataFine.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture),
                NomeOrganizzatore = organizzatore == null ? "" : organizzatore.Profilo.NomeUtente,
                ParamUpload = "",
            };
        }

        private static PartyPixRisposta Errore(int codice, string testo)
        {
            return new PartyPixRisposta { IEsito = codice, SEsito = testo };
        }

        public void Dispose()
        {
            try
            {
                listener.Close();
            }
            catch (ObjectDisposedException)
            {
            }
        }
    }
}
