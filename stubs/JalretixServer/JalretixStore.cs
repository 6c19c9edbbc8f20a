// Stand-in for the order/account service IWcfJalretix: the data it answers from (JalretixData.xml) and what it takes
// from the client while it runs (profiles, carts, orders, photos, promotions, reports, sales).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using IxtaVo.SolviMex;

namespace JalretixServer
{
    public class Utente
    {
        public string User;
        public AuthInfo Profilo;
        public string Password;
        public bool Attivo;
    }

    public class Formato
    {
        public int IDFormato;
        public string Descrizione;
        public double Prezzo;
        public bool Attivo;
        public int Giorni;
        public int Gruppo;
    }

    public class Spedizione
    {
        public int IDTipoSpedizione;
        public double Costo;
        public double GratisDa;
    }

    public class Promozione
    {
        public int IDPLPromozione;
        public string Seriale;
        public string Codice;
        public int IDFormato;
        public string Nome;
        public string Descrizione;
        public string Categoria;
        public string Partner;
        public int IDPartner;
        public DateTime Scadenza;
        public int IDUtenteAttivazione;
        public DateTime DataAttivazione;
    }

    public class Carrello
    {
        public int IDCarrello;
        public int IDUtente;
        public List<Carrello2Dett> Righe = new List<Carrello2Dett>();
    }

    public class DettOrdine
    {
        public int IDDettOrdine;
        public int IDFormato;
        public int NumeroCopie;
        public int NumeroPagine;
        public bool EseguiCheck;
        public List<ElencoSubDettOrdine> Foto = new List<ElencoSubDettOrdine>();
    }

    public class OrdineWeb
    {
        public int IDOrdine;
        public int IDUtente;
        public int IDCarrello;
        public DateTime Data;
        public DatiPagamento Pagamento;
        public int ClientVersion;
        public int Correzione;
        public string CodiceVoucher;
        public double Importo;
        public List<Carrello2Dett> Righe = new List<Carrello2Dett>();
        public List<DettOrdine> Dettagli = new List<DettOrdine>();
    }

    public class Foto
    {
        public int IDFoto;
        public int IDUtente;
        public SendIDPhoto Dati;
        public bool InvioChiuso;
    }

    public class Evento
    {
        public int IDUtente;
        public bool PartyPix;
        public DatiEvento Dati;
        public List<IDFotoAlbum> Foto;
    }

    public class Segnalazione
    {
        public int IDUtente;
        public string CosaFacevo;
        public string Testo;
        public string StackTrace;
        public string Versione;
    }

    public class JalretixStore
    {
        public readonly object Lock = new object();

        public string Versione;
        public int VersioneMinima;
        public double SogliaContrassegno;
        public double CostoContrassegno;
        public string FtpHost, FtpUser, FtpPassword, FtpRoot, ChiaveFtp, ChiaveUtenti, AuthPartyPix;

        public readonly List<Utente> Utenti = new List<Utente>();
        public readonly Dictionary<int, Formato> Formati = new Dictionary<int, Formato>();
        public readonly Dictionary<int, Spedizione> Spedizioni = new Dictionary<int, Spedizione>();
        public readonly Dictionary<string, double> Voucher = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
        public readonly List<Promozione> Promozioni = new List<Promozione>();
        public readonly List<Tessile> Tessili = new List<Tessile>();
        public readonly List<PUSPudoPoint> Pudo = new List<PUSPudoPoint>();
        public readonly List<string> DominiPec = new List<string>();
        public readonly List<KeyValuePair<int, Notifica>> Notifiche = new List<KeyValuePair<int, Notifica>>();
        public readonly List<Evento> Eventi = new List<Evento>();

        public readonly List<Carrello> Carrelli = new List<Carrello>();
        public readonly List<OrdineWeb> Ordini = new List<OrdineWeb>();
        public readonly List<Foto> Foto = new List<Foto>();
        public readonly List<Segnalazione> Segnalazioni = new List<Segnalazione>();
        public readonly List<VendiInfo> Vendite = new List<VendiInfo>();
        /// <summary>Open event-album uploads: the session (ParamUpload) and the album it fills.</summary>
        public readonly Dictionary<string, Evento> InviiPartyPix = new Dictionary<string, Evento>();

        public int ProssimoCarrello = 1000, ProssimoOrdine = 5000, ProssimoDettOrdine = 1, ProssimoSubDett = 1, ProssimaRiga = 1, ProssimaFoto = 90000, ProssimoEvento = 100, ProssimoAlbum = 600;

        public static JalretixStore Load(string path)
        {
            XElement root = XDocument.Load(path).Root;
            JalretixStore s = new JalretixStore();
            s.Versione = (string)root.Attribute("versione");
            s.VersioneMinima = (int)root.Attribute("versioneMinima");
            s.SogliaContrassegno = D(root, "sogliaContrassegno");
            s.CostoContrassegno = D(root, "costoContrassegno");
            s.FtpHost = (string)root.Attribute("ftpHost");
            s.FtpUser = (string)root.Attribute("ftpUser");
            s.FtpPassword = (string)root.Attribute("ftpPassword");
            s.FtpRoot = (string)root.Attribute("ftpRoot");
            s.ChiaveFtp = (string)root.Attribute("chiaveFtp");
            s.ChiaveUtenti = (string)root.Attribute("chiaveUtenti");
            s.AuthPartyPix = (string)root.Attribute("authPartyPix");

            foreach (XElement u in root.Element("utenti").Elements("utente"))
            {
                s.Utenti.Add(new Utente
                {
                    User = (string)u.Attribute("User"),
                    Password = (string)u.Attribute("Password"),
                    Attivo = (bool)u.Attribute("attivo"),
                    Profilo = new AuthInfo
                    {
                        IDUtente = (int)u.Attribute("IDUtente"),
                        NomeUtente = (string)u.Attribute("NomeUtente"),
                        email = (string)u.Attribute("email"),
                        Indirizzo = (string)u.Attribute("Indirizzo"),
                        Civico = (string)u.Attribute("Civico"),
                        Cap = (string)u.Attribute("Cap"),
                        Citta = (string)u.Attribute("Citta"),
                        Prov = (string)u.Attribute("Prov"),
                        Nazione = (string)u.Attribute("Nazione"),
                        IDNazione = (int)u.Attribute("IDNazione"),
                        Tel = (string)u.Attribute("Tel"),
                    }
                });
            }
            foreach (XElement f in root.Element("formati").Elements("formato"))
            {
                Formato fo = new Formato
                {
                    IDFormato = (int)f.Attribute("IDFormato"),
                    Descrizione = (string)f.Attribute("descrizione"),
                    Prezzo = D(f, "prezzo"),
                    Attivo = (bool)f.Attribute("attivo"),
                    Giorni = (int)f.Attribute("giorni"),
                    Gruppo = (int)f.Attribute("gruppo"),
                };
                s.Formati[fo.IDFormato] = fo;
            }
            foreach (XElement sp in root.Element("spedizioni").Elements("spedizione"))
            {
                Spedizione x = new Spedizione { IDTipoSpedizione = (int)sp.Attribute("IDTipoSpedizione"), Costo = D(sp, "costo"), GratisDa = D(sp, "gratisDa") };
                s.Spedizioni[x.IDTipoSpedizione] = x;
            }
            foreach (XElement v in root.Element("vouchers").Elements("voucher"))
                s.Voucher[(string)v.Attribute("codice")] = D(v, "sconto");
            foreach (XElement p in root.Element("promozioni").Elements("promozione"))
            {
                s.Promozioni.Add(new Promozione
                {
                    IDPLPromozione = (int)p.Attribute("IDPLPromozione"),
                    Seriale = (string)p.Attribute("seriale"),
                    Codice = (string)p.Attribute("codice"),
                    IDFormato = (int)p.Attribute("IDFormato"),
                    Nome = (string)p.Attribute("nome"),
                    Descrizione = (string)p.Attribute("descrizione"),
                    Categoria = (string)p.Attribute("categoria"),
                    Partner = (string)p.Attribute("partner"),
                    IDPartner = (int)p.Attribute("IDPartner"),
                    Scadenza = DateTime.Parse((string)p.Attribute("scadenza"), CultureInfo.InvariantCulture),
                });
            }
            foreach (XElement t in root.Element("tessili").Elements("tessile"))
            {
                s.Tessili.Add(new Tessile
                {
                    IDParentFormato = (int)t.Attribute("IDFormato"),
                    IDFormatoDettTessile = (int)t.Attribute("IDFormatoDettTessile"),
                    IDParent = (int)t.Attribute("IDParent"),
                    Chiave = (string)t.Attribute("Chiave"),
                    Etichetta = (string)t.Attribute("Etichetta"),
                    Valore = (string)t.Attribute("Valore"),
                    Prezzo = D(t, "Prezzo"),
                    MisuraPagina = (string)t.Attribute("MisuraPagina"),
                });
            }
            foreach (XElement p in root.Element("pudo").Elements("punto"))
            {
                PUSPointHour[] orari = p.Elements("orario").Select(o => new PUSPointHour
                {
                    dayOfWeekField = (int)o.Attribute("giorno"),
                    openTimeField = (string)o.Attribute("apertura"),
                    closeTimeField = (string)o.Attribute("chiusura"),
                    time1Field = (string)o.Attribute("apertura"),
                    time2Field = (string)o.Attribute("chiusura"),
                    dayTimeField = (string)o.Attribute("apertura") + "-" + (string)o.Attribute("chiusura"),
                    desAperturaField = "",
                    desGiornoField = CultureInfo.GetCultureInfo("it-IT").DateTimeFormat.GetDayName((DayOfWeek)((int)o.Attribute("giorno") % 7)),
                    enabledField = true,
                    openField = true,
                }).ToArray();
                s.Pudo.Add(new PUSPudoPoint
                {
                    pudoIdField = (string)p.Attribute("pudoId"),
                    idCourierField = (int)p.Attribute("courier"),
                    courierField = (string)p.Attribute("courier"),
                    pointNameField = (string)p.Attribute("nome"),
                    streetField = (string)p.Attribute("via"),
                    streetNumberField = (string)p.Attribute("civico"),
                    zipCodeField = (string)p.Attribute("cap"),
                    townField = (string)p.Attribute("citta"),
                    countryField = (string)p.Attribute("paese"),
                    latitudeField = (string)p.Attribute("lat"),
                    longitudeField = (string)p.Attribute("lng"),
                    enabledField = true,
                    hoursField = orari,
                    hoursDistinctField = orari,
                });
            }
            foreach (XElement d in root.Element("pec").Elements("dominio"))
                s.DominiPec.Add(((string)d.Attribute("nome")).ToLowerInvariant());
            foreach (XElement n in root.Element("notifiche").Elements("notifica"))
                s.Notifiche.Add(new KeyValuePair<int, Notifica>((int)n.Attribute("IDUtente"),
                    new Notifica { Descrizione = (string)n.Attribute("descrizione"), Url = (string)n.Attribute("url"), Occorrenza = 1 }));
            foreach (XElement e in root.Element("eventi").Elements("evento"))
            {
                List<IDFotoAlbum> foto = e.Elements("foto").Select(f => new IDFotoAlbum { iIDFoto = (int)f.Attribute("IDFoto"), NomeFoto = (string)f.Attribute("nome") }).ToList();
                DatiEvento ev = new DatiEvento
                {
                    IDEvento = (int)e.Attribute("IDEvento"),
                    CodiceEvento = (string)e.Attribute("codice"),
                    DescrizioneEvento = (string)e.Attribute("descrizione"),
                    IDAlbum = (int)e.Attribute("IDAlbum"),
                    DataInizio = DateTime.Parse((string)e.Attribute("inizio"), CultureInfo.InvariantCulture),
                    DataFine = DateTime.Parse((string)e.Attribute("fine"), CultureInfo.InvariantCulture),
                    NumFoto = foto.Count,
                    Stato = 1,
                    iEsito = 1,
                };
                s.Eventi.Add(new Evento { IDUtente = (int)e.Attribute("IDUtente"), PartyPix = (bool)e.Attribute("partypix"), Dati = ev, Foto = foto });
            }
            return s;
        }

        static double D(XElement e, string name)
        {
            return double.Parse((string)e.Attribute(name), CultureInfo.InvariantCulture);
        }

        /// <summary>The user these credentials name: same id and the password it holds; null otherwise.</summary>
        public Utente Verifica(int idUtente, DatiUtente dati)
        {
            if (dati == null)
                return null;
            Utente u = Utenti.FirstOrDefault(x => x.Profilo.IDUtente == idUtente);
            if (u == null || u.Password != dati.Password || (dati.IDUtente != 0 && dati.IDUtente != idUtente))
                return null;
            return u;
        }

        public Utente PerNome(string user)
        {
            return Utenti.FirstOrDefault(x => string.Equals(x.User, user, StringComparison.OrdinalIgnoreCase));
        }

        public Utente PerEmail(string email)
        {
            return Utenti.FirstOrDefault(x => string.Equals(x.Profilo.email, email, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The client's encryption of passwords and e-mails (3DES, ECB, key = MD5 of chiaveUtenti, Base64 of the ASCII text).
        /// </summary>
        public string Cripta(string testo)
        {
            using (TripleDESCryptoServiceProvider des = Des())
            {
                byte[] b = Encoding.ASCII.GetBytes(testo ?? "");
                return Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(b, 0, b.Length));
            }
        }

        /// <summary>The text of a value encrypted as the client does; null when it is not one.</summary>
        public string Decripta(string cifrato)
        {
            try
            {
                using (TripleDESCryptoServiceProvider des = Des())
                {
                    byte[] b = Convert.FromBase64String(cifrato ?? "");
                    return Encoding.ASCII.GetString(des.CreateDecryptor().TransformFinalBlock(b, 0, b.Length));
                }
            }
            catch (FormatException)
            {
                return null;
            }
            catch (CryptographicException)
            {
                return null;
            }
        }

        private TripleDESCryptoServiceProvider Des()
        {
            TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider { Mode = CipherMode.ECB };
            using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
                des.Key = md5.ComputeHash(Encoding.ASCII.GetBytes(ChiaveUtenti));
            return des;
        }
    }
}
