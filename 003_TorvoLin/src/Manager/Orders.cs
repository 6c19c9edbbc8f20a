/*
 * Orders is a list of order info that carries a customer name. IPageInfo turns a page range typed
 * by the user into a list of page numbers. Settings is the application state saved as XML. Load
 * reads the settings file or falls back to defaults. Save blanks login data that must not persist
 * and then writes the whole object, which includes the payment data, the active promo code and the
 * remembers list.
 */
namespace TorvoLin.Manager
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;
    using IxtaVo.Ordine;
    using IxtaVo;
    using TorvoLin;
    using CalroBex;
    using System.Windows.Controls;
    using System.IO;


    public class Orders : List<OrdineInfo>
    {
        public string NomeClienteBRIVOBEX { get; set; }

    }

  /// <summary>
  /// Intervallo can be set from outside but read only here, so its text is always consumed through
  /// the parsing in getIntervallo().
  /// </summary>
  public class IPageInfo
    {
        private string _Intervallo;

        public IPageInfo()
        {
            Operation = OptPage.None;
        }

        public OptPage Operation { get; set; }

        public int NumeroPagine { get; set; }

        public ETipoPagina TipoPagina { get; set; }

        public ETipoPosizione TipoPosizione { get; set; }

        public string Intervallo
        {
            private get
            {
                return _Intervallo;
            }
            set
            {
                _Intervallo = value;
            }
        }

        /// <summary>
        /// Splits one dash-joined part and adds each span between neighbouring numbers, skipping
        /// pages already present. "3-5" adds 3, 4 and 5. "2-4-7" adds 2 to 4, then 5 to 7. "5-3"
        /// adds nothing for 5..3 and then only 3. An empty piece, as from a leading "-", makes
        /// Convert.ToInt32 throw a FormatException.
        /// </summary>
        private void getIntervallo(string str, ref List<int> pages)
        {
            string[] arstr = str.Trim().Split('-');

            for (int i = 0; i < arstr.Length; i++)
            {
                int i1 = Convert.ToInt32(arstr[i]);
                int i2 = Convert.ToInt32(arstr[i]);
                if (i + 1 < arstr.Length)
                {

                    i2 = Convert.ToInt32(arstr[i + 1]);
                }

                for (int j = i1; j <= i2; j++)
                {
                    if (!pages.Contains(j))
                    {
                        pages.Add(j);
                    }
                }
            }
        }

        /// <summary>
        /// Returns page numbers in the order they are typed, without sorting or duplicates. For
        /// example, "1-3, 5 8" normalizes to "1-3,5 8", splits on the space and then on the comma,
        /// and yields 1, 2, 3, 5, 8. Null or blank text gives an empty list.
        /// </summary>
        public List<int> getIntervallo()
        {
            if (Intervallo == null) Intervallo = "";
            List<int> pages = new List<int>();
            // Each Replace runs once, so three spaces shrink only to two; the empty tokens this
            // leaves after splitting are skipped further down.
            string intervallo = Intervallo.Trim().Replace("  ", " ").Replace(", ", ",").Replace(" ,", ",").Replace("- ", "-").Replace(" -", "-");

            if (intervallo == "")
            {
                return pages;
            }

            else
            {
                int i = 0;
                // A single positive number returns at once. Zero, negatives and anything that is
                // not a plain number go on to the full parse.
                int.TryParse(intervallo.Trim(), out i);
                if (i > 0)
                {
                    pages.Add(i);
                }


                else
                {

                    // Only one trailing separator is dropped, so "3-" parses as 3.
                    if (intervallo.Substring(intervallo.Length - 1) == "-" || intervallo.Substring(intervallo.Length - 1) == ",")
                    {
                        intervallo = intervallo.Substring(0, intervallo.Length - 1);
                    }

                    // A separator next to another one collapses: "1,-4" becomes "1,4" and "2-,5"
                    // becomes "2-5".
                    intervallo = intervallo.Replace(",-", ",");
                    intervallo = intervallo.Replace("-,", "-");
                    intervallo = intervallo.Trim().Replace("  ", " ").Replace(", ", ",").Replace(" ,", ",").Replace("- ", "-").Replace(" -", "-");
                    string[] arintervallo = intervallo.Split(' ');
                    foreach (string str in arintervallo)
                    {
                        if (str == "") continue;

                        if (str.Contains(','))
                        {
                            string[] arstr = str.Split(',');
                            for (int j = 0; j < arstr.Length; j++)
                            {

                                if (arstr[j].Trim() == "") continue;

                                if (arstr[j].Contains('-'))
                                {
                                    getIntervallo(arstr[j], ref pages);
                                }
                                else
                                {
                                    // A part that is not a number makes Convert.ToInt32 throw, and
                                    // this method does not catch it.
                                    if (!pages.Contains(Convert.ToInt32(arstr[j])))
                                    {
                                        pages.Add(Convert.ToInt32(arstr[j]));
                                    }
                                }
                            }
                        }
                        else if (str.Contains('-'))
                        {
                            getIntervallo(str, ref pages);
                        }
                        else
                        {
                            if (!pages.Contains(Convert.ToInt32(str)))
                            {
                                pages.Add(Convert.ToInt32(str));
                            }
                        }
                    }


                }
                return pages;
            }
        }
    }


    [Serializable]
    public class Settings
    {
        // [ENUM Modalità composizione automatica 22.03.2012]
        public enum AutoComposizioneModes
        {
            CreatoXTe = 0,
            User = 1
        }
        private AutoComposizioneModes _AutoComposizioneMode;
        private bool _ReadPrivacy;
        private bool _FTPPassiveMode;

        /// <summary>
        /// Public fields are written and read by XmlSerializer together with the public properties.
        /// </summary>
        public List<HelpQuestion> Questions = new List<HelpQuestion>();
        private bool _MostraCopertina = true;
        public List<string> LayoutCategories = new List<string>();
        public List<CommonData.ColorCategory> SfondiColors = new List<CommonData.ColorCategory>();
        public List<CommonData.Photo> SfondiImage = new List<CommonData.Photo>();

        public string PartyPixCode { get; set; }

        /// <summary>
        /// Se true le connessioni FTP verranno eseguite in modalità passiva
        /// </summary>
        public bool FTPPassiveMode
        {
            get { return _FTPPassiveMode; }
            set { _FTPPassiveMode = value; }
        }

        // [Costruttore 22.03.2012]
        public Settings()
        {
            // Load's XmlSerializer also runs this constructor, so these defaults, including
            // IDNazione 17 on the payment data, are in place before stored values are assigned.
            // Values missing from the file keep them.
            utenteManager = new UtenteManager();
            DatiPagamento = new ClientDatiPagamento();
            DatiPagamento.IDNazione = 17;

            // CorrezioneMenu is always 0 at this point, so under App.IsBrivobex it starts at 1
            // unless the loaded file assigns another value.
            if (App.IsBrivobex && CorrezioneMenu == 0)
            {
                CorrezioneMenu = 1;
            }
        }

        // [Propertes 22.03.2012]
        public AutoComposizioneModes AutoComposizioneMode { get { return _AutoComposizioneMode; } set { _AutoComposizioneMode = value; } }
        public bool ReadPrivacy { get { return _ReadPrivacy; } set { _ReadPrivacy = value; } }

        public int CorrezioneMenu { get; set; }

        public string FacebookToken { get; set; }

        public string SelectedPathPartyPix { get; set; }

        public int TypeShowPartypix { get; set; }

        public DateTime TokenExpiration { get; set; }

        public UtenteManager utenteManager { get; set; }

        public int MioDesignSaved { get; set; }

        public int MioDesignUsed { get; set; }

        public ClientDatiPagamento DatiPagamento { get; set; }

        /// <summary>
        /// Reads and writes go to Remembermanager.Remembers rather than to a field of this
        /// instance, so saving and loading work on that list.
        /// </summary>
        public List<Remember> Remembers { get { return Remembermanager.Remembers; } set { Remembermanager.Remembers = value; } }

        public bool MostraCopertina
        {
            get
            {
                return _MostraCopertina;
            }
            set
            {
                _MostraCopertina = value;
            }
        }

        private CodicePromoAttivato codicePromoAttivato = new CodicePromoAttivato();
        public CodicePromoAttivato CodicePromoAttivato
        {
            get { return codicePromoAttivato; }
            set { codicePromoAttivato = value; }
        }

        // [Save security 22.03.2012]
        public void Save()
        {
            // These changes are made to the live loginData before it is written, so they remain in
            // memory after Save returns. The password is kept only when SalvaPassword is set; the
            // Google email and name are always blanked. FileMode.Create replaces any earlier file.
            if (!utenteManager.loginData.SalvaPassword) utenteManager.loginData.Password = "";
            utenteManager.loginData.EmailGoogle = "";
            utenteManager.loginData.NominativoGoogle = "";
            XmlSerializer serializer = new XmlSerializer(typeof(Settings));
            using (FileStream f = new FileStream(CommonData.ZentazoPath.SettingsPath, FileMode.Create))
            {
                serializer.Serialize(f, this);
            }

        }

        // [Load security 22.03.2012]
        public static Settings Load()
        {
            // A missing file yields fresh defaults. A file that cannot be deserialized throws to
            // the caller.
            if (!File.Exists(CommonData.ZentazoPath.SettingsPath))
            {
                return new Settings();
            }
            Settings sett;
            XmlSerializer serializer = new XmlSerializer(typeof(Settings));
            using (FileStream f = new FileStream(CommonData.ZentazoPath.SettingsPath, FileMode.Open))
            {
                sett = (Settings)serializer.Deserialize(f);
            }
            return sett;
        }

        // [Generazione help question 22.03.2012]
        public void GeneraHelpQuestion()
        {
            // Clearing first keeps repeated calls from adding the five messages twice.
            Questions.Clear();
            Questions.Add(new HelpQuestion(true, "Non era tua intezione cancellare l'elemento?\nNon temere premi la combinazione di tasti [Control + Z] ed io recupererò il tuo lavoro"));
            Questions.Add(new HelpQuestion(true, "Ottimo! Hai importato i tuoi documenti e/o le tue foto. Ora trascinale nelle pagine del libro ed io farò il resto..."));
            Questions.Add(new HelpQuestion(true, "Per aiutarti ho attivato la funzione autozoom\nQuesto significa che quando farai click in una casella di testo la pagina del libro sarà ingrandita.\nSe vuoi disattivare questa funzione fai click su uno dei tasti raffiguranti lle pagine del libro.\rRicorda finchè il  tasto che hai premuto resta illuminato la funzione di autozoom sarà disattivata"));
            Questions.Add(new HelpQuestion(true, "Hai selezionato il tema di layout [tema]\nSe in futuro non vuoi che il tuo layout assumi questo valore assicurati che il nella lista dei temi sia selezionata la voce [Tutti]."));
            Questions.Add(new HelpQuestion(true, "Qual è l'area della pagina che sarà stampata?\n\n Tutto ciò che si trova oltre la linea di tratteggio rossa sarà tagiata in fase di costruzione del libro.\n\n la zona compresa nella parte roso sotto la linea rossa tratteggiata potrebbe essere persa in fase di costruzione e/o rilegatura del libro.\nQuindi se vuoi che la tua immagine sia al vivo non lascare nessun bordo bianco "));
        }

        // [Generazione categorie layout disponibili 31.05.2012]
        public void GeneraLayoutCategories()
        {
            // Resets the list to the single "Generico" category.
            LayoutCategories.Clear();
            LayoutCategories.Add("Generico");
        }

    }

    
}
