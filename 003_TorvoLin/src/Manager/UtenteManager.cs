/*
 * Holds the user's address, billing and tax profile, and the login credentials kept in loginData.
 * DoLogin authenticates through IxtaVo.Utility.Authenticate and copies the returned profile into
 * the properties. The password is stored encrypted: GetPassword decrypts it and the DoLogin
 * overload encrypts it again before the call. Country names come from a static cache that Address
 * fills on first use. AttiVaPromozione reads its credentials from App.MySettings.utenteManager
 * rather than from this instance.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml;
using CommonData;
using Newtonsoft.Json;
using IxtaVo;
using SolviMex = IxtaVo.SolviMex;

namespace TorvoLin.Manager
{
    [Serializable()]
    public class UtenteManager
    {
        /// <summary>
        /// Keeps the user name, the encrypted password, the Google email and name, and both IDs.
        /// DoLogin writes it and the Get methods read it.
        /// </summary>
        public DatiUtente loginData = new DatiUtente();

        public UtenteManager() { }

        public string NomeUtente { get; set; }
        public string Citta { get; set; }

        public string Cap { get; set; }

        public string Civico { get; set; }

        public string Presso { get; set; }

        public string Prov { get; set; }

        public string Indirizzo { get; set; }

        public string Nazione { get; set; }

        public string Telefono { get; set; }

        public string Cellulare { get; set; }

        public string Fax { get; set; }

        public string RagioneSociale { get; set; }

        public string CittaFattura { get; set; }

        public string CapFattura { get; set; }
        public string CivicoFattura { get; set; }

        public string ProvFattura { get; set; }

        public string IndirizzoFattura { get; set; }

        /// <summary>
        /// Builds a multi-line label from name, street, locality and country name, dropping empty
        /// parts. Example: Cap "20100", Citta "Milano" and Prov "MI" give the locality line "20100
        /// - Milano (MI)". When Presso is set, the street line becomes Indirizzo + " presso: " +
        /// Presso.
        /// </summary>
        public string Address
        {
            get
            {
                if (Nazioni == null)
                    Nazioni = new Dictionary<int, string>();
                // The cache is loaded from the embedded Nazioni.xml only while it is empty. Each
                // Nazione element needs an integer IDNazione and a Descrizione, and a repeated ID
                // makes Dictionary.Add throw.
                if (Nazioni.Count == 0)
                {
                    var sri = System.Windows.Application.GetResourceStream(new Uri("pack://application:,,,/TorvoLin;component/Data/Nazioni.xml"));
                    var xdoc = new XmlDocument();
                    xdoc.Load(sri.Stream);
                    sri.Stream.Close();
                    var list = xdoc.GetElementsByTagName("Nazione");
                    for (int i = 0; i < list.Count; i++)
                    {
                        Nazioni.Add(Convert.ToInt32(list[i].Attributes["IDNazione"].Value), list[i].Attributes["Descrizione"].Value);
                    }
                }
                string returnstring = (!string.IsNullOrEmpty(this.Cap) ? this.Cap + " - " : "") +
                                      (!string.IsNullOrEmpty(this.Citta) ? this.Citta + " " : "") +
                                      (!string.IsNullOrEmpty(this.Prov) ? "(" + this.Prov + ") " : "");
                string indirizzo = (string.IsNullOrEmpty(this.Presso) ? this.Indirizzo : this.Indirizzo + " presso: " + this.Presso);
                // An IDNazione missing from the cache leaves the country line empty, and the final
                // Trim removes the trailing newlines.
                returnstring = (NomeUtente) + Environment.NewLine + indirizzo + Environment.NewLine + returnstring.Trim() + Environment.NewLine + (Nazioni.ContainsKey(this.IDNazione) ? Nazioni[this.IDNazione] : "");
                return returnstring.Trim();
            }
        }

        /// <summary>
        /// Static, so every instance shares this one cache.
        /// </summary>
        public static Dictionary<int, string> Nazioni { get; set; }

        public string PartitaIVA { get; set; }

        public string CodiceFiscale { get; set; }

        public string Email { get; set; }

        public double CreditoPrepagato { get; set; }

        public int IDNazione { get; set; }

        public int IDUtenteCheck { get; set; }

        public string CodiceUnivocoFE { get; set; }

        public string Emailpec { get; set; }

        public bool IsPA { get; set; }

        public DateTime ScadenzaPrepagato { get; set; }
        /// <summary>
        /// Static and shared. DoLogin sets it the first time a login ends with IDUtente -10, and
        /// later -10 logins then return IDUtenteCheck instead.
        /// </summary>
        public static bool NonChiedereAttivazione { get; set; }

        public string GetUser()
        {
            return loginData.User;
        }

        public string GetEmailGoogleCrypt()
        {
            // An empty Google email is returned as empty instead of being encrypted.
            if (loginData.EmailGoogle == "") return "";
            return CryptManager.Encrypt(loginData.EmailGoogle, "CRYPT_KEY_PLACEHOLDER");
        }

        public string GetEmailGoogle()
        {
            return loginData.EmailGoogle;
        }

        public string GetNominativoGoogle()
        {
            return loginData.NominativoGoogle;
        }

        public SolviMex.AuthInfo GetProfilo()
        {
            // Cellulare maps to Gsm and Telefono to Tel. IDUtenteCheck fills both IDUtente and
            // iIDUtenteCheck, and Email is not passed.
            return new SolviMex.AuthInfo
            {
                Cap = Cap,
                Citta = Citta,
                Civico = Civico,
                CodiceFiscale = CodiceFiscale,
                Fax = Fax,
                Gsm = Cellulare,
                IDNazione = IDNazione,
                Indirizzo = Indirizzo,
                Nazione = Nazione,
                PartitaIVA = PartitaIVA,
                Presso = Presso,
                Prov = Prov,
                Tel = Telefono,
                CodiceUnivocoFE = CodiceUnivocoFE,
                EmailPec = Emailpec,
                IsPA = IsPA,
                IDUtente = IDUtenteCheck,
                iIDUtenteCheck = IDUtenteCheck,
                NomeUtente =  NomeUtente,
            };
        }

        public int GetIDUtente()
        {
            // Falls back to the check ID when IDUtente is zero or negative. For example, IDUtente
            // -50 with IDUtenteCheck 123 returns 123.
            if (loginData.IDUtente <= 0)
                return loginData.IDUtenteCheck;
            return loginData.IDUtente;
        }

        public string GetPassword()
        {
            if (loginData.Password == "") return "";
            return CryptManager.Decrypt(loginData.Password, "CRYPT_KEY_PLACEHOLDER");
        }

        public string GetPasswordCrypt()
        {
            return loginData.Password;
        }


        public bool NeedInsertData()
        {
            // Data is needed only when there is no Google email and either the user name or the
            // password is missing.
            if ((string.IsNullOrEmpty(loginData.User) || string.IsNullOrEmpty(loginData.Password)) && string.IsNullOrEmpty(loginData.EmailGoogle)) return true;
            return false;
        }

        public int DoLogin(bool ConfermaOrdine, bool segnalaerrore)
        {
            // Returns 0 without calling the service when credentials are incomplete and there is
            // no Google email. Otherwise the decrypted password is passed on, and the overload
            // encrypts it again.
            if (string.IsNullOrWhiteSpace(GetUser()) || string.IsNullOrWhiteSpace(GetPassword()))
            {
                if(string.IsNullOrWhiteSpace(GetEmailGoogle()))
                    return 0;
            }
            return DoLogin(GetUser(), GetPassword(), ConfermaOrdine, segnalaerrore, GetEmailGoogle(), GetNominativoGoogle());
        }

        /// <summary>
        /// Returns -1000 for any error other than "skiperrore". With "skiperrore" nothing is
        /// updated and the previous loginData.IDUtente is returned. On success it returns the
        /// possibly adjusted IDUtente.
        /// </summary>
        public int DoLogin(string user, string password, bool Confermaordine, bool segnalaerrore, string EmailGoogle,
            string NominativoGoogle)
        {
            var psw = CryptManager.Encrypt(password, "CRYPT_KEY_PLACEHOLDER");
            var EmailGoogPsw = "";
            if (!string.IsNullOrEmpty(EmailGoogle))
            {
                EmailGoogPsw = CryptManager.Encrypt(EmailGoogle, "CRYPT_KEY_PLACEHOLDER");
            }
            string err = "";
            string baseaddress = "";
            var ai = IxtaVo.Utility.Authenticate(user, psw, out err, out baseaddress, EmailGoogPsw,  NominativoGoogle, segnalaerrore, "");
            if (err == "") //nessun errore
            {
                // Both IDs are overwritten from the response on every successful call, before any
                // other checks.
                loginData.IDUtente = ai.IDUtente;
                loginData.IDUtenteCheck = ai.iIDUtenteCheck;
                // The profile is copied only when either ID is positive. The user name stored is
                // the response's NomeUtente when iTipologiaUtente is 50, else the name passed in.
                if (loginData.IDUtente > 0 || ai.iIDUtenteCheck > 0)
                {
                    PartitaIVA = ai.PartitaIVA;
                    CodiceFiscale = ai.CodiceFiscale;
                    CodiceUnivocoFE = ai.CodiceUnivocoFE;
                    Emailpec = ai.EmailPec;
                    IsPA = ai.IsPA;
                    IDNazione = ai.IDNazione;
                    loginData.User =  ai.iTipologiaUtente == 50 ? ai.NomeUtente: user;

                    loginData.Password = psw;
                    Email = ai.email;
                    NomeUtente = ai.NomeUtente;
                    Citta = ai.Citta;
                    Civico = ai.Civico;
                    Indirizzo = ai.Indirizzo;
                    Cap = ai.Cap;
                    Prov = ai.Prov;
                    Presso = ai.Presso;
                    
                    IDUtenteCheck = ai.iIDUtenteCheck;
                    // The EmailGoogle and NominativoGoogle parameters are overwritten here, so the
                    // values passed in only feed the authentication call.
                    EmailGoogle = ai.iTipologiaUtente == 50 ? ai.email : ""; //UTENTE GOOGLE
                    NominativoGoogle = ai.NomeUtente;
                   
                    loginData.EmailGoogle = EmailGoogle;
                    loginData.NominativoGoogle = NominativoGoogle;
                    // Any empty part among Indirizzo, Citta, Prov, Civico and Cap marks the login
                    // with IDUtente -50.
                    if (string.IsNullOrEmpty(Indirizzo) || string.IsNullOrEmpty(Citta) || string.IsNullOrEmpty(Prov)
                        || string.IsNullOrEmpty(Civico) ||
                        string.IsNullOrWhiteSpace(Cap))
                    {
                        loginData.IDUtente = -50;
                    }
                }
                // -50 can come from the marking above or from the service itself. Unless an order
                // is being confirmed, IDUtente is replaced by the check ID. For example, with
                // Confermaordine false and IDUtenteCheck 77 the call returns 77, so -50 reaches
                // the caller only when an order is being confirmed.
                if (loginData.IDUtente == -50)
                {
                    loginData.User =  ai.iTipologiaUtente == 50 ? ai.email : user;

                    loginData.Password = psw;
                    loginData.EmailGoogle = ai.iTipologiaUtente == 50 ? ai.email : ai.email; //UTENTE GOOGLE
                    loginData.NominativoGoogle = NominativoGoogle;
                    if (!Confermaordine)
                    {
                        loginData.IDUtente = ai.iIDUtenteCheck;
                    }
                }
                // The first -10 result is returned as is and sets the static flag. Later ones
                // return IDUtenteCheck.
                if (loginData.IDUtente == -10)
                {
                    if (NonChiedereAttivazione) return loginData.IDUtenteCheck;
                    NonChiedereAttivazione = true;
                }
            }
            if (err != "")
            {

                if (err == "time error")
                {
                    return -1000;
                }
                else if (err != "skiperrore")
                {
                    return -1000;
                }
            }
            return loginData.IDUtente;
        }

        public ResponsePromozione AttiVaPromozione(DatiUtente datiUtenteCommon,string seriale, string codice )
        {
            // Starts from the data passed in. If the global manager lacks a user name or encrypted
            // password, a login through App.h5Main is triggered and the re-read values replace
            // User and Password.
            var datiUtenteWCF = new SolviMex.DatiUtente()
            {
                IDUtente = datiUtenteCommon.IDUtente,
                User = datiUtenteCommon.User,
                Password = datiUtenteCommon.Password,
                EmailGoogle = datiUtenteCommon.EmailGoogle,
                NominativoGoogle = datiUtenteCommon.NominativoGoogle
            };

            var responsePromozione = new ResponsePromozione();
            var user = App.MySettings.utenteManager.GetUser();
            var pwd = App.MySettings.utenteManager.GetPasswordCrypt();
            if (string.IsNullOrEmpty(user) || string.IsNullOrEmpty(pwd))
            {
                App.h5Main.DoLogin();
                user = App.MySettings.utenteManager.GetUser();
                pwd = App.MySettings.utenteManager.GetPasswordCrypt();
                datiUtenteWCF.User = user;
                datiUtenteWCF.Password = pwd;
            }
                
            
            var IDUtente = App.MySettings.utenteManager.GetIDUtente();
            // The service is called only with a non-negative ID and both credentials present.
            // Otherwise the default response comes back, with Response NonValido and IDFormato 0.
            if (IDUtente >= 0 && !string.IsNullOrEmpty(user) && !string.IsNullOrEmpty(pwd))
            {
                var ep  = IxtaVo.Utility.AttivaPromozione(IDUtente, seriale, codice, datiUtenteWCF);
                responsePromozione.CodeEsitoPromo = ep.CodeEsitoPromo;
                responsePromozione.DescrPromo = ep.DescPromozione;
                responsePromozione.DEsitoPromo = ep.DescEsitoPromo;
                // A positive IDFormato means the promotion was activated, and a DescEsitoPromo of
                // "KK" marks it as AttivatoNonGoduto.
                if (ep.IDFormato > 0)
                {
                    responsePromozione.IDFormato = ep.IDFormato;
                    if (ep.DescEsitoPromo == "KK")
                    {
                        responsePromozione.Response = ResponsePromozione.TypeResponse.AttivatoNonGoduto;
                    }
                    else
                    {
                        responsePromozione.Response = ResponsePromozione.TypeResponse.Attivato;
                    }
                }
                else 
                {
                    // Shows the service's outcome text in a modal box, which blocks until it is
                    // closed, before returning NonValido.
                    MessageBox.Show(ep.DescEsitoPromo);
                    responsePromozione.Response = ResponsePromozione.TypeResponse.NonValido;
                }
            }

            return responsePromozione;
        }
        public bool RichiediCorrezione { get; set; }

        /// <summary>
        /// Result handed back by AttiVaPromozione. IDFormato is set only on activation, and the
        /// code and description fields are copied from the service.
        /// </summary>
        public class ResponsePromozione
        {
            public int IDFormato { get; set; }
            public TypeResponse Response { get; set; }
            public int CodeEsitoPromo { get; set; }
            public string DEsitoPromo { get; set; }
            public string DescrPromo { get; set; }

            /// <summary>
            /// NonValido is 0, so a response that was never filled reads as NonValido.
            /// </summary>
            public enum TypeResponse
            {
                NonValido = 0,
                Attivato = 1,
                AttivatoNonGoduto = 2,

            }
        }
    }
    
}
