/*
 * Holds shared data types for a photo and print workflow: two observable lists of font family
 * names, a settings holder for a print format, per-photo metadata, a small ID/name record, and an
 * FTP client. The longer font list combines fixed names with the families of font files embedded
 * under the application's resources/FontFiabe folder, skipping names already present. The FTP
 * client keeps host, credentials and passive mode from construction. Every operation builds a
 * fresh FtpWebRequest into instance fields that the other methods also overwrite, so one instance
 * serves one call at a time. Most FTP failures are written to the console and turned into an empty
 * or default result; uploads show a message box instead, and a download failure after copying has
 * begun deletes the partial file and rethrows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Media;
using System.Windows.Interop;
using System.IO;
using System.Net;
using static CommonData.BookFormats;
using System.Windows.Media.TextFormatting;
using System.Linq;

namespace CommonData
{
    /// <summary>
    /// Observable collection of font family names, so a bound WPF list sees every Add. The fixed
    /// names are added first, then the families found in the embedded font folder.
    /// </summary>
    public class ListFontCompatibili : System.Collections.ObjectModel.ObservableCollection<string>
    {
        /// <summary>
        /// Builds the list once per instance. The fixed names go in without any duplicate check,
        /// and the embedded fonts are appended after them, so their families always come last.
        /// </summary>
        public ListFontCompatibili()
        {
            this.Add("18thCentury");
            this.Add("3 of 9 Barcode");
            this.Add("ABSALOM");
            this.Add("Academy Engraved LET Plain");
            this.Add("AcadEref");
            this.Add("adelia");
            this.Add("Admiration Pains");
            this.Add("AdvC128a");
            this.Add("AdvC128b");
            this.Add("AdvC128c");
            this.Add("AdvC128d");
            this.Add("AdvC128e");
            this.Add("AdvC128f");
            this.Add("Agency FB");
            this.Add("Aharoni");
            this.Add("AIGDT");
            this.Add("Aldhabi");
            this.Add("Algerian");
            this.Add("ALIBI");
            this.Add("Alice in Wonderland");
            this.Add("Alien Encounters");
            this.Add("Allura");
            this.Add("Almonte Snow");
            this.Add("Amatic");
            this.Add("Amatic SC");
            this.Add("Amaze");
            this.Add("AmdtSymbols");
            this.Add("AMGDT");
            this.Add("Andalus");
            this.Add("Angsana New");
            this.Add("AngsanaUPC");
            this.Add("Antatomy");
            this.Add("Aparajita");
            this.Add("AR BLANCA");
            this.Add("AR CENA");
            this.Add("Arabic Typesetting");
            this.Add("Arial");
            this.Add("Arial Rounded MT");
            this.Add("Arial Unicode MS");
            this.Add("Arimo");
            this.Add("Arioso");
            this.Add("Asimov");
            this.Add("Audiowide");
            this.Add("Baby Kruffy");
            this.Add("Bad Script");
            this.Add("Balloon");
            this.Add("Bambina");
            this.Add("Bambino");
            this.Add("BankGothic Lt BT");
            this.Add("BankGothic Md BT");
            this.Add("Bankir-Retro");
            this.Add("Baroque Script");
            this.Add("Baskerville Old Face");
            this.Add("Batang");
            this.Add("BatangChe");
            this.Add("BATAVIA");
            this.Add("Bauhaus 93");
            this.Add("Bauhaus Md BT");
            this.Add("Baveuse");
            this.Add("Bayday");
            this.Add("Bayou Cowboy");
            this.Add("Before the Rain");
            this.Add("Before the Rain Swashes DEMO");
            this.Add("Before_Attack");
            this.Add("Bell MT");
            this.Add("Belwe Lt BT");
            this.Add("Berlin Sans FB");
            this.Add("Bernard MT");
            this.Add("Bharatic-Font");
            this.Add("Bharatic-Font(W)");
            this.Add("Bicho*");
            this.Add("Blackadder ITC");
            this.Add("Blade Runner Movie Font");
            this.Add("BloomingGrove");
            this.Add("BloomingGroveAltBold");
            this.Add("BloomingGroveAlternate Alternate");
            this.Add("BloomingGroveBold");
            this.Add("Blossom");
            this.Add("BN Jinx");
            this.Add("BN Machine");
            this.Add("Bobcat");
            this.Add("Bodoni MT");
            this.Add("Bodoni MT Poster");
            this.Add("Bombay");
            this.Add("Bomberman");
            this.Add("Book Antiqua");
            this.Add("Bookman Old Style");
            this.Add("Bookshelf Symbol 7");
            this.Add("Boomerang");
            this.Add("Boopee");
            this.Add("Bradley Hand ITC");
            this.Add("Bradstone-Parker Script Limited Free Version");
            this.Add("Britannic");
            this.Add("Broadway");
            this.Add("Brody");
            this.Add("BrodyD");
            this.Add("Browallia New");
            this.Add("BrowalliaUPC");
            this.Add("Brush Script MT");
            this.Add("Brush Script Std");
            this.Add("bubblegums");
            this.Add("Budmo Jiggler");
            this.Add("Buxton Sketch");
            this.Add("Caflisch Script Pro");
            this.Add("calendar note tfb");
            this.Add("Calibri");
            this.Add("Californian FB");
            this.Add("Calisto MT");
            this.Add("Calligraffiti");
            this.Add("Cambria");
            this.Add("Cambria Math");
            this.Add("Candara");
            this.Add("Candles");
            this.Add("Candy Round BTN");
            this.Add("Candy Round BTN Lt");
            this.Add("CandyTime");
            this.Add("carbono");
            this.Add("caricature");
            this.Add("Carton Six");
            this.Add("CASMIRA");
            this.Add("Castellar");
            this.Add("Casual");
            this.Add("Caveat");
            this.Add("Centaur");
            this.Add("Century");
            this.Add("Century Gothic");
            this.Add("Century Schoolbook");
            this.Add("chalkboard");
            this.Add("Charlemagne Std");
            this.Add("Cheeseburger");
            this.Add("Cheri");
            this.Add("Cheri Liney");
            this.Add("Chewy");
            this.Add("Chiller");
            this.Add("Chinyen");
            this.Add("ChopinScript");
            this.Add("Churli_Cute");
            this.Add("CityBlueprint");
            this.Add("CK Quick");
            this.Add("codygraff");
            this.Add("Colonna MT");
            this.Add("Comic Sans MS");
            this.Add("CommercialPi BT");
            this.Add("CommercialScript BT");
            this.Add("Complex");
            this.Add("ConcursoItalian BTN");
            this.Add("ConcursoItalian BTN BoldOblique");
            this.Add("Coneria Script Demo");
            this.Add("Consolas");
            this.Add("Constantia");
            this.Add("CookieMonster");
            this.Add("Cookies");
            this.Add("Cooper");
            this.Add("Cooper Std");
            this.Add("Copperplate Gothic");
            this.Add("Corbel");
            this.Add("Cordia New");
            this.Add("CordiaUPC");
            this.Add("CountryBlueprint");
            this.Add("Courgette");
            this.Add("Courier New");
            this.Add("Cracked Johnnie");
            this.Add("Credit Valley");
            this.Add("Creepygirl");
            this.Add("Croobie");
            this.Add("Crown Doodle {denne}");
            this.Add("Curlz MT");
            this.Add("Dancing Script");
            this.Add("DaunPenh");
            this.Add("David");
            this.Add("Dawning of a New Day");
            this.Add("DejaVu Sans");
            this.Add("DejaVu Sans Mono");
            this.Add("DejaVu Serif");
            this.Add("DFKai-SB");
            this.Add("DilleniaUPC");
            this.Add("DJB It's My Birthday");
            this.Add("DokChampa");
            this.Add("Dotum");
            this.Add("DotumChe");
            this.Add("Ebrima");
            this.Add("Edwardian Script ITC");
            this.Add("Elegant-Script");
            this.Add("Elephant");
            this.Add("Enchanted Prairie Dog");
            this.Add("English111 Vivace BT");
            this.Add("Engravers MT");
            this.Add("Eras ITC");
            this.Add("Estrangelo Edessa");
            this.Add("Ethnocentric");
            this.Add("EucrosiaUPC");
            this.Add("Euphemia");
            this.Add("FangSong");
            this.Add("Felix Titling");
            this.Add("FiatAdvert01B Rg");
            this.Add("Fiolex Girls");
            this.Add("FlemishScript BT");
            this.Add("Footlight MT");
            this.Add("Foreground Font");
            this.Add("Forte");
            this.Add("fotograami-hearts01");
            this.Add("Franklin Gothic");
            this.Add("Franklin Gothic Book");
            this.Add("FrankRuehl");
            this.Add("FreesiaUPC");
            this.Add("Freestyle Script");
            this.Add("French Script MT");
            this.Add("Gabriola");
            this.Add("Gabriela");
            this.Add("Gadugi");
            this.Add("Gamaja Flower");
            this.Add("Garamond");
            this.Add("Gautami");
            this.Add("Georgia");
            this.Add("Gigi");
            this.Add("Gill Sans");
            this.Add("Gill Sans MT");
            this.Add("Gisha");
            this.Add("Global Monospace");
            this.Add("Global Sans Serif");
            this.Add("Global Serif");
            this.Add("Global User Interface");
            this.Add("Gloria Hallelujah");
            this.Add("Gloucester MT");
            this.Add("Goudy Old Style");
            this.Add("Goudy Stout");
            this.Add("Gulim");
            this.Add("GulimChe");
            this.Add("Gungsuh");
            this.Add("GungsuhChe");
            this.Add("Haettenschweiler");
            this.Add("Harlow Solid");
            this.Add("Harrington");
            this.Add("High Tower Text");
            this.Add("Highlight LET Plain");
            this.Add("Homemade Apple");
            this.Add("I Love What You Do!!..");
            this.Add("Impact");
            this.Add("Imprint MT Shadow");
            this.Add("Indie Flower");
            this.Add("Informal Roman");
            this.Add("IrisUPC");
            this.Add("Iskoola Pota");
            this.Add("Italianno");
            this.Add("JasmineUPC");
            this.Add("Javanese Text");
            this.Add("Jellyka - Love and Passion");
            this.Add("John Handy LET Plain");
            this.Add("Jokerman");
            this.Add("Jokerman LET Plain");
            this.Add("Juice ITC");
            this.Add("KaiTi");
            this.Add("Kalinga");
            this.Add("Karine aime les Chocolats");
            this.Add("Kartika");
            this.Add("Kaushan Script");
            this.Add("KG Flavor And Frames Six");
            this.Add("KG Only*Hope");
            this.Add("Khmer UI");
            this.Add("Kiss Me Quick");
            this.Add("Kitten Swash");
            this.Add("KodchiangUPC");
            this.Add("Kokila");
            this.Add("Kristen ITC");
            this.Add("Kunstler Script");
            this.Add("La Bamba LET Plain");
            this.Add("Lao UI");
            this.Add("Latha");
            this.Add("Lato");
            this.Add("Leelawadee");
            this.Add("Leelawadee UI");
            this.Add("Levenim MT");
            this.Add("Libre Bodoni");
            this.Add("LilyUPC");
            this.Add("Lobster");
            this.Add("Lobster 1.4");
            this.Add("Love Moment");
            this.Add("Lucida Bright");
            this.Add("Lucida Calligraphy");
            this.Add("Lucida Console");
            this.Add("Lucida Fax");
            this.Add("Lucida Handwriting");
            this.Add("Lucida Sans");
            this.Add("Lucida Sans Typewriter");
            this.Add("Lucida Sans Unicode");
            this.Add("Luna's Handwriting");
            this.Add("Magneto");
            this.Add("Maiandra GD");
            this.Add("Malgun Gothic");
            this.Add("Mangal");
            this.Add("Marlett");
            this.Add("Matura MT Script Capitals");
            this.Add("Meiryo");
            this.Add("Meiryo UI");
            this.Add("Mekanik LET Plain");
            this.Add("Microsoft Himalaya");
            this.Add("Microsoft JhengHei");
            this.Add("Microsoft JhengHei UI");
            this.Add("Microsoft New Tai Lue");
            this.Add("Microsoft PhagsPa");
            this.Add("Microsoft Sans Serif");
            this.Add("Microsoft Tai Le");
            this.Add("Microsoft Uighur");
            this.Add("Microsoft YaHei");
            this.Add("Microsoft YaHei UI");
            this.Add("Microsoft Yi Baiti");
            this.Add("Milano LET Plain");
            this.Add("MingLiU");
            this.Add("MingLiU_HKSCS");
            this.Add("MingLiU_HKSCS-ExtB");
            this.Add("MingLiU-ExtB");
            this.Add("Miriam");
            this.Add("Miriam Fixed");
            this.Add("Miss Smarty Pants");
            this.Add("Miss Smarty Pants Skinny");
            this.Add("Mistral");
            this.Add("Modern No. 20");
            this.Add("Mongolian Baiti");
            this.Add("Monotype Corsiva");
            this.Add("MoolBoran");
            this.Add("More Enchanted Prairie Dog");
            this.Add("MS Gothic");
            this.Add("MS Mincho");
            this.Add("MS Outlook");
            this.Add("MS PGothic");
            this.Add("MS PMincho");
            this.Add("MS Reference Sans Serif");
            this.Add("MS Reference Specialty");
            this.Add("MS UI Gothic");
            this.Add("MT Extra");
            this.Add("MV Boli");
            this.Add("Myanmar Text");
            this.Add("Nanum Pen");
            this.Add("Narkisim");
            this.Add("Niagara Engraved");
            this.Add("Niagara Solid");
            this.Add("Nirmala UI");
            this.Add("NSimSun");
            this.Add("Nyala");
            this.Add("OCR A");
            this.Add("Odessa LET Plain");
            this.Add("Oh Balloney");
            this.Add("Old English Text MT");
            this.Add("One Stroke Script LET Plain");
            this.Add("Onyx");
            this.Add("Orange LET Plain");
            this.Add("Palace Script MT");
            this.Add("Palatino Linotype");
            this.Add("Papa Bear");
            this.Add("Papyrus");
            this.Add("Parchment");
            this.Add("Perpetua");
            this.Add("Perpetua Titling MT");
            this.Add("Plantagenet Cherokee");
            this.Add("Playbill");
            this.Add("PMingLiU");
            this.Add("PMingLiU-ExtB");
            this.Add("Poor Richard");
            this.Add("Pristina");
            this.Add("Pump LET Plain");
            this.Add("Quicksand");
            this.Add("Quicksand Light");
            this.Add("Quixley LET Plain");
            this.Add("Raavi");
            this.Add("Rage");
            this.Add("Rage LET Plain");
            this.Add("Ravie");
            this.Add("Roboto");
            this.Add("Rockwell");
            this.Add("Rod");
            this.Add("Ruach LET Plain");
            this.Add("Run");
            this.Add("Sacramento");
            this.Add("Sakkal Majalla");
            this.Add("Satisfy");
            this.Add("Script MT");
            this.Add("Scruff LET Plain");
            this.Add("Segoe Print");
            this.Add("Segoe Script");
            this.Add("Segoe UI");
            this.Add("Segoe UI Emoji");
            this.Add("Segoe UI Symbol");
            this.Add("Shonar Bangla");
            this.Add("Showcard Gothic");
            this.Add("Shruti");
            this.Add("SimHei");
            this.Add("Simplified Arabic");
            this.Add("Simplified Arabic Fixed");
            this.Add("SimSun");
            this.Add("SimSun-ExtB");
            this.Add("Sitka Banner");
            this.Add("Sitka Display");
            this.Add("Sitka Heading");
            this.Add("Sitka Small");
            this.Add("Sitka Subheading");
            this.Add("Sitka Text");
            this.Add("Smudger LET Plain");
            this.Add("Snap ITC");
            this.Add("Stencil");
            this.Add("Summer Icons");
            this.Add("Super Webcomic Bros.");
            this.Add("Sylfaen");
            this.Add("Symbol");
            this.Add("Tahoma");
            this.Add("Tangerine");
            this.Add("Tapis");
            this.Add("Tempus Sans ITC");
            this.Add("Thinking Of Betty");
            this.Add("Times New Roman");
            this.Add("Tiranti Solid LET Plain");
            this.Add("Traditional Arabic");
            this.Add("Trebuchet MS");
            this.Add("Tunga");
            this.Add("Tw Cen MT");
            this.Add("University Roman LET Plain");
            this.Add("Urdu Typesetting");
            this.Add("us election");
            this.Add("Utsaah");
            this.Add("Vani");
            this.Add("VBdingsTwo");
            this.Add("Verdana");
            this.Add("Victorian LET Plain");
            this.Add("Vijaya");
            this.Add("Viner Hand ITC");
            this.Add("Vineta BT");
            this.Add("Vivaldi");
            this.Add("Vladimir Script");
            this.Add("Vrinda");
            this.Add("Walt Disney Script");
            this.Add("Walter");
            this.Add("Waltograph");
            this.Add("Waltograph UI");
            this.Add("Webdings");
            this.Add("Wendy LP");
            this.Add("Westwood LET Plain");
            this.Add("Wide Latin");
            this.Add("Windsong");
            this.Add("Wingdings");
            this.Add("Wingdings 2");
            this.Add("Wingdings 3");
            this.Add("Words");
            this.Add("Yu Gothic");
            this.Add("Yu Mincho");
            // Enumerates the typefaces of font files packed as application resources in the
            // resources/FontFiabe folder. It yields one Typeface per face, so a family with
            // regular, bold and italic files shows up several times.
            var gt = Fonts.GetTypefaces(new Uri(@"pack://application:,,,/"), @"./resources/FontFiabe/");
            // Every face is visited, but the Contains check below keeps each family name at most
            // once.
            foreach (var Typeface in gt)
            {
                // A family loaded from a resource location has a Source of the form
                // location#Family Name. Splitting on '#' and taking the last part keeps only the
                // family name; for a Source ending in "/FontFiabe/#Chewy" the parts are the
                // location and "Chewy". A Source with no '#' gives a one-element array, and that
                // whole string is used.
                string[] nome = Typeface.FontFamily.Source.Split('#');
                // Skips families already in the fixed list or added by an earlier face. "Lobster"
                // is already present, so an embedded Lobster file adds nothing. The comparison is
                // ordinal and case-sensitive, so "chewy" and "Chewy" would both stay.
                if (!this.Contains(nome[nome.Length - 1]))
                    this.Add(nome[nome.Length - 1]);
            }

        }
    }

    /// <summary>
    /// A shorter fixed set of font family names in its own observable collection. It does not scan
    /// the embedded font folder, so only these names appear in it.
    /// </summary>
    public class ListFontCompatibiliAmazon : System.Collections.ObjectModel.ObservableCollection<string>
    {
        /// <summary>
        /// Fills the list with its fixed names on construction; nothing is added or checked later.
        /// </summary>
        public ListFontCompatibiliAmazon()
        {
            this.Add("Allura");
            this.Add("Audiowide");
            this.Add("Bad Script");
            this.Add("Bangers");
            this.Add("Chewy");
            this.Add("Courgette");
            this.Add("Dancing Script");
            this.Add("Gloria Hallelujah");
            this.Add("Homemade Apple");
            this.Add("Lato");
            this.Add("Roboto");
            this.Add("Sacramento");
            this.Add("Satisfy");
        }
    }

    /// <summary>
    /// Settings for one print format: dimensions, cover and inner-block types, twin options,
    /// barcode placement, output paths and resolutions. Some members are plain fields rather than
    /// properties.
    /// </summary>
    public class InfoFormato
    {
        /// <summary>
        /// Sets the defaults a new format starts from. Dimensioni, TipoCopertina, the paths and
        /// NomeFormato are not set here and keep their type defaults until assigned.
        /// </summary>
        public InfoFormato()
        {
            // SizeF takes width first, so the cover starts at width 45 and height 32.
            CopertinaCM = new SizeF(45, 32);
            PosizioneCodiceBarre = CodBarrePos.Vicino;
            Tipo = Tipologia.Edizioni;
            // Default resolution for the inner block. Unlike the cover value, it can be changed
            // through its setter.
            DPINucleo = 300;
            TipoNucleo = tagTipoNucleo.Cartoncino;
        }
        /// <summary>
        /// Public field, not a property, so WPF data binding, which resolves properties, cannot
        /// target it; the same holds for the two PathStampa fields and CopertinaCM.
        /// </summary>
        public string NomeFormato;
        public Formato Dimensioni { get; set; }
        public tagTipoCopertina TipoCopertina { get; set; }
        public Tipologia Tipo { get; set; }
        public bool Gemellato { get; set; }
        /// <summary>
        /// Stored on its own; nothing in this class ties it to Gemellato.
        /// </summary>
        public int NumGemelli { get; set; }
        public CodBarrePos PosizioneCodiceBarre { get; set; }
        /// <summary>
        /// Output paths for the inner block and the cover, stored here for other code to read and
        /// write.
        /// </summary>
        public string PathStampaNucleo;
        public string PathStampaCopertina;
        public double DPINucleo { get; set; }
        /// <summary>
        /// Read-only value derived from TipoCopertina alone, with no backing field, so it follows
        /// any later change of the cover type. tcCartoncino gives 300, tcFotografica gives 254, and
        /// every other cover type gives 300.
        /// </summary>
        public double DPICopertina
        {
            get
            {
                // The first and last branches return the same number, so only tcFotografica
                // changes the result.
                if (TipoCopertina == tagTipoCopertina.tcCartoncino)
                    return (300);
                else
                    if (TipoCopertina == tagTipoCopertina.tcFotografica)
                    return (254);
                else
                    return 300;
            }
        }
        public tagTipoNucleo TipoNucleo { get; set; }

        public bool InvioInvertito { get; set; }
        /// <summary>
        /// Public field holding the cover size, set to 45 by 32 in the constructor.
        /// </summary>
        public SizeF CopertinaCM;
    }

    /// <summary>
    /// Per-photo metadata: price, article code, description, note and three flags.
    /// </summary>
    public class FotoInfo
    {
        /// <summary>
        /// Every string starts as "" rather than null, so a new instance can be read or
        /// concatenated without null checks until a caller assigns null.
        /// </summary>
        public FotoInfo()
        {
            // decimal.Zero keeps the price as an exact decimal zero.
            Prezzo = decimal.Zero;
            CodiceArticolo = "";
            Descrizione = "";
            Note = "";
            Importante = false;
            PaginaIntera = false;
            IsCopertina = false;
        }
        public decimal Prezzo { get; set; }
        public string CodiceArticolo { get; set; }
        public string Descrizione { get; set; }
        public string Note { get; set; }
        public bool Importante { get; set; }
        public bool PaginaIntera { get; set; }
        public bool IsCopertina { get; set; }
    }

    /* The following class manages custom ftp functions such as
        uploading, downloading, file delete, file rename, directory creation.
        getFileCreatedDateTime method uses MDTM FTP command which is not a standard
        command. Modified FTP servers only support this command.
        host: <ftp server ip>
        user: <ftp server user>
        pass: <ftp server password>
    */

    public class FTPClient
    {
        /// <summary>
        /// Host, user name and password used to build every request URI and credential. They are
        /// set once in the constructor and never changed.
        /// </summary>
        private string host = null;
        private string user = null;
        private string pass = null;
        /// <summary>
        /// Request, response and stream are kept as fields rather than locals, so each method
        /// overwrites what the previous call left here. Two calls running at the same time on one
        /// instance would use each other's objects.
        /// </summary>
        private FtpWebRequest ftpRequest = null;
        private FtpWebResponse ftpResponse = null;
        private Stream ftpStream = null;
        /// <summary>
        /// Starts at 2048 bytes, the chunk size for downloads. The upload method raises it to 8192
        /// for good, so a download run after any upload on the same instance also reads in
        /// 8192-byte chunks.
        /// </summary>
        private int bufferSize = 2048;

        /* Construct Object */
        public FTPClient(string hostIP, string userName, string password)
            : this(hostIP, userName, password, Utility.FTPPassiveMode)
        {
        }
        /// <summary>
        /// The initial true is always replaced: the four-argument constructor assigns its argument,
        /// and the three-argument one passes the current Utility.FTPPassiveMode value through to
        /// it.
        /// </summary>
        private bool passivemode = true;

        /// <summary>
        /// Only stores the values; no connection is made until an operation is called.
        /// </summary>
        public FTPClient(string hostIP, string userName, string password, bool passiveMode)
        {
            host = hostIP;
            user = userName;
            pass = password;
            passivemode = passiveMode;
        }

        /* Download File */
        public void DownloadFile(string remoteFile, string localFile)
        {
            // Splits failures into two phases. While this flag is false, any exception (bad URI,
            // login, missing remote file, opening the local file) is logged and swallowed, and the
            // method returns normally. Once it is true, exceptions propagate to the caller,
            // because the outer catch filter then no longer matches.
            bool trasferimentoIniziato = false;
            try
            {
                /* Create an FTP Request */
                ftpRequest = (FtpWebRequest)FtpWebRequest.Create(new Uri("ftp://" + host + "/" + remoteFile, UriKind.RelativeOrAbsolute));

                /* Log in to the FTP Server with the User Name and Password Provided */
                ftpRequest.Credentials = new NetworkCredential(user, pass);

                /* When in doubt, use these options */
                ftpRequest.UseBinary = true;
                // Passive mode has the client open the data connection; active mode has the server
                // connect back to the client. The choice comes from construction.
                ftpRequest.UsePassive = passivemode;
                // KeepAlive leaves the control connection open after the request, so later
                // requests to the same server can reuse it.
                ftpRequest.KeepAlive = true;

                /* Specify the Type of FTP Request */
                ftpRequest.Method = WebRequestMethods.Ftp.DownloadFile;

                /* Establish Return Communication with the FTP Server */
                ftpResponse = (FtpWebResponse)ftpRequest.GetResponse();

                /* Get the FTP Server's Response Stream */
                ftpStream = ftpResponse.GetResponseStream();

                /* Open a File Stream to Write the Downloaded File */
                FileStream localFileStream = new FileStream(localFile, FileMode.Create);

                /* Buffer for the Downloaded Data */
                byte[] byteBuffer = new byte[bufferSize];

                /* Download the File by Writing the Buffered Data Until the Transfer is Complete */
                trasferimentoIniziato = true;
                // The copy loop has its own handler so that a failure mid-copy can remove the
                // partial local file before the error leaves the method.
                try
                {
                    // Read returns up to bufferSize bytes and 0 only at the end of the data, which
                    // is the loop's stop condition.
                    int bytesRead = ftpStream.Read(byteBuffer, 0, bufferSize);
                    while (bytesRead > 0)
                    {
                        // Writes only the bytes actually read, since the last chunk is usually
                        // shorter than the buffer.
                        localFileStream.Write(byteBuffer, 0, bytesRead);
                        bytesRead = ftpStream.Read(byteBuffer, 0, bufferSize);
                    }
                }
                catch (Exception ex)
                {
                    // On a failure during copying, everything is closed before deleting, because
                    // the local file cannot be deleted while its own FileStream is still open.
                    Console.WriteLine(ex.ToString());
                    localFileStream.Close();
                    ftpStream.Close();
                    ftpResponse.Close();
                    ftpRequest = null;
                    // FileMode.Create truncated or created the local file earlier, so a failed
                    // download leaves no local file at all, even if one existed before.
                    File.Delete(localFile);
                    // Rethrows the original exception; with the flag already true, the outer
                    // filter lets it pass through to the caller.
                    throw;
                }

                /* Resource Cleanup */
                localFileStream.Close();
                // Normal cleanup after a complete copy. An exception here also reaches the caller,
                // since the flag is already set.
                ftpStream.Close();
                ftpResponse.Close();
                ftpRequest = null;
            }
            catch (Exception ex) when (!trasferimentoIniziato) { Console.WriteLine(ex.ToString()); }
            // Reached after a completed download or after a swallowed early failure; the two look
            // the same to the caller.
            return;
        }

        /* Upload File */
        public bool UploadFile(string remoteFile, string localFile, ref int filetransfer, out long dimFile)
        {
            // Opens the local file for reading and hands the stream to the stream overload.
            // FileMode.Open throws if the file is missing, and that exception is raised outside
            // any try, so it reaches the caller instead of a message box.
            bool retvalue = true;
            using (FileStream localFileStream = new FileStream(localFile, FileMode.Open))
            {
                // The overload closes the stream on success; the using block disposes it in every
                // case, including early returns.
                retvalue = this.UploadFile(remoteFile, localFileStream, ref filetransfer, out dimFile);
                localFileStream.Close();
            }
            return retvalue;
        }

        /// <summary>
        /// Raised before each chunk is written, with a null sender. Handlers run synchronously
        /// inside the upload loop, so a slow handler slows the transfer.
        /// </summary>
        public event EventHandler<SendDataEventArgs> OnSendData;

        /// <summary>
        /// Copies a stream to the server in 8192-byte chunks. It returns true and increments
        /// filetransfer only when every byte was written and the streams were closed. A stop
        /// request or any exception returns false, and filetransfer stays unchanged.
        /// </summary>
        public bool UploadFile(string remoteFile, Stream localFileStream, ref int filetransfer, out long dimFile)
        {
            // dimFile starts at 0 so every path assigns the out parameter; it is reset to 0 on
            // exceptions but keeps the full length if the transfer is stopped.
            dimFile = 0;
            // Sets the shared chunk size that later downloads on this instance also use.
            bufferSize = 8192;

            /* Create an FTP Request */
            try
            {
                // Same URI rule as the download: host and remote path joined with a single '/'.
                ftpRequest = (FtpWebRequest)WebRequest.Create(new Uri("ftp://" + host + "/" + remoteFile, UriKind.RelativeOrAbsolute));

                /* Log in to the FTP Server with the User Name and Password Provided */
                ftpRequest.Credentials = new NetworkCredential(user, pass);

                /* When in doubt, use these options */
                ftpRequest.UseBinary = true;
                ftpRequest.UsePassive = passivemode;
                ftpRequest.KeepAlive = true;

                /* Specify the Type of FTP Request */
                ftpRequest.Method = WebRequestMethods.Ftp.UploadFile;

                /* Establish Return Communication with the FTP Server */
                ftpStream = ftpRequest.GetRequestStream();

                // Length requires a seekable stream. A stream that cannot report its length throws
                // here, and the outer catch reports it and returns false.
                dimFile = localFileStream.Length;
                /* Buffer for the Uploaded Data */
                byte[] byteBuffer = new byte[bufferSize];
                // The first chunk is read before the loop, so an empty stream skips the loop,
                // writes nothing, and still counts as a successful upload.
                int bytesSent = localFileStream.Read(byteBuffer, 0, bufferSize);
                // Running total of bytes sent so far, reported through OnSendData. It is an int,
                // like the total passed with it.
                int Cumsize = 0;
                /* Upload the File by Sending the Buffered Data Until the Transfer is Complete */
                try
                {
                    // Stops when Read returns 0, meaning the whole stream has been consumed.
                    while (bytesSent != 0)
                    {
                        // Checked before each chunk, so a stop request takes effect within one
                        // chunk. The method returns false without incrementing filetransfer and
                        // without the normal close calls.
                        if(Utility.StopFTPTransfer){
                            return false;
                        }
                        // The total is updated before the write, so each event reports the bytes
                        // including the chunk about to be sent. For a 20000-byte file the events
                        // carry 8192, 16384 and 20000.
                        Cumsize += bytesSent;
                        if (OnSendData != null)
                        {
                            // dimFile is cast to int, so a length above int.MaxValue wraps in the
                            // default unchecked context and reports a wrong total.
                            OnSendData(null, new SendDataEventArgs() { DimensioneFileTotale = (int)dimFile, DimensioneFileInviata = Cumsize });
                        }
                        ftpStream.Write(byteBuffer, 0, bytesSent);
                        bytesSent = localFileStream.Read(byteBuffer, 0, bufferSize);
                    }
                }
                catch (Exception ex)
                {
                    // A write or read failure mid-transfer resets the size, shows the exception
                    // text in a message box and reports failure.
                    dimFile = 0;
                    System.Windows.MessageBox.Show(ex.ToString());
                    return false;
                }

                /* Resource Cleanup */
                localFileStream.Close();
                // Closing the request stream completes the upload on the server side. The local
                // stream was closed just before, so it is closed here even when the caller passed
                // it in.
                ftpStream.Close();
                ftpRequest = null;
                // Counts finished uploads across calls; the caller owns the counter and can pass
                // the same variable to each upload.
                filetransfer += 1;
            }
            catch (Exception ex)
            {
                // Failures before the copy loop, such as URI, connection, login or a non-seekable
                // stream, are reported the same way as mid-transfer ones.
                dimFile = 0;
                System.Windows.MessageBox.Show(ex.ToString());
                return false;
            }
            return true;
        }

        /* Delete File */
        public void delete(string remoteFile)
        {
            // Deletes one remote file. Any failure, such as a missing file or a refused login, is
            // only written to the console, so the caller cannot tell success from failure.
            try
            {
                /* Create an FTP Request */
                ftpRequest = (FtpWebRequest)FtpWebRequest.Create(new Uri("ftp://" + host + "/" + remoteFile, UriKind.RelativeOrAbsolute));

                /* Log in to the FTP Server with the User Name and Password Provided */
                ftpRequest.Credentials = new NetworkCredential(user, pass);

                /* When in doubt, use these options */
                ftpRequest.UseBinary = true;
                // Same connection options as every other operation, so behavior does not depend on
                // the operation used.
                ftpRequest.UsePassive = passivemode;
                ftpRequest.KeepAlive = true;

                /* Specify the Type of FTP Request */
                ftpRequest.Method = WebRequestMethods.Ftp.DeleteFile;

                /* Establish Return Communication with the FTP Server */
                ftpResponse = (FtpWebResponse)ftpRequest.GetResponse();

                /* Resource Cleanup */
                ftpResponse.Close();
                // The request is cleared after use, but the closed response stays in the shared
                // field until the next call replaces it.
                ftpRequest = null;
            }
            catch (Exception ex) { Console.WriteLine(ex.ToString()); }
            return;
        }

        /* Rename File */
        public void rename(string currentFileNameAndPath, string newFileName)
        {
            // Renames a remote file. The first argument is the path of the file as joined to the
            // host; the second is passed unchanged to RenameTo. Errors are only logged.
            try
            {
                /* Create an FTP Request */
                ftpRequest = (FtpWebRequest)FtpWebRequest.Create(new Uri("ftp://" + host + "/" + currentFileNameAndPath, UriKind.RelativeOrAbsolute));

                /* Log in to the FTP Server with the User Name and Password Provided */
                ftpRequest.Credentials = new NetworkCredential(user, pass);

                /* When in doubt, use these options */
                ftpRequest.UseBinary = true;
                // Passive mode comes from construction, as for every operation.
                ftpRequest.UsePassive = passivemode;
                ftpRequest.KeepAlive = true;

                /* Specify the Type of FTP Request */
                ftpRequest.Method = WebRequestMethods.Ftp.Rename;

                /* Rename the File */
                ftpRequest.RenameTo = newFileName;

                /* Establish Return Communication with the FTP Server */
                ftpResponse = (FtpWebResponse)ftpRequest.GetResponse();

                /* Resource Cleanup */
                ftpResponse.Close();
                // Clears the shared request field after a successful rename.
                ftpRequest = null;
            }
            catch (Exception ex) { Console.WriteLine(ex.ToString()); }
            return;
        }

        /* Create a New Directory on the FTP Server */
        public string createDirectory(string newDirectory)
        {
            // Creates one remote directory. It returns the argument on success and "" on any
            // failure, which includes a directory that already exists if the server refuses to
            // create it again.
            try
            {
                /* Create an FTP Request */
                ftpRequest = (FtpWebRequest)FtpWebRequest.Create(new Uri("ftp://" + host + "/" + newDirectory, UriKind.RelativeOrAbsolute));

                /* Log in to the FTP Server with the User Name and Password Provided */
                ftpRequest.Credentials = new NetworkCredential(user, pass);

                /* When in doubt, use these options */
                ftpRequest.UseBinary = true;
                // Same options as the other requests; a directory request moves no file data.
                ftpRequest.UsePassive = passivemode;
                ftpRequest.KeepAlive = true;

                /* Specify the Type of FTP Request */
                ftpRequest.Method = WebRequestMethods.Ftp.MakeDirectory;

                /* Establish Return Communication with the FTP Server */
                ftpResponse = (FtpWebResponse)ftpRequest.GetResponse();

                /* Resource Cleanup */
                ftpResponse.Close();
                // The request field is cleared only on success; on failure the catch returns with
                // it still set.
                ftpRequest = null;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                // An empty string signals failure, so callers can compare the result with "" or
                // with the name they passed.
                return "";
            }
            // Returns the same string the caller passed, not a path reported by the server.
            return newDirectory;
        }

        /* Get the Date/Time a File was Created */
        public string getFileCreatedDateTime(string fileName)
        {
            // Reads the server's timestamp for a file. If the response text is empty, the
            // LastModified value is used, formatted as 14 digits from year down to second. Any
            // failure gives "".
            try
            {
                /* Create an FTP Request */
                ftpRequest = (FtpWebRequest)FtpWebRequest.Create(new Uri("ftp://" + host + "/" + fileName, UriKind.RelativeOrAbsolute));

                /* Log in to the FTP Server with the User Name and Password Provided */
                ftpRequest.Credentials = new NetworkCredential(user, pass);

                /* When in doubt, use these options */
                ftpRequest.UseBinary = true;
                // Same passive-mode choice as the other operations.
                ftpRequest.UsePassive = passivemode;
                ftpRequest.KeepAlive = true;

                /* Specify the Type of FTP Request */
                ftpRequest.Method = WebRequestMethods.Ftp.GetDateTimestamp;

                /* Establish Return Communication with the FTP Server */
                ftpResponse = (FtpWebResponse)ftpRequest.GetResponse();

                /* Establish Return Communication with the FTP Server */
                ftpStream = ftpResponse.GetResponseStream();

                /* Get the FTP Server's Response Stream */
                StreamReader ftpReader = new StreamReader(ftpStream);

                /* Store the Raw Response */
                string fileInfo = null;

                /* Read the Full Response Stream */
                try { fileInfo = ftpReader.ReadToEnd(); }
                catch (Exception ex) { Console.WriteLine(ex.ToString()); }
                // FtpWebRequest answers MDTM in LastModified and leaves the stream empty.
                if (string.IsNullOrEmpty(fileInfo)) fileInfo = ftpResponse.LastModified.ToString("yyyyMMddHHmmss");

                /* Resource Cleanup */
                ftpReader.Close();
                // Closed in reverse order of opening: reader, response stream, then response.
                ftpStream.Close();
                ftpResponse.Close();
                ftpRequest = null;

                /* Return File Created Date Time */
                return fileInfo;
            }
            catch (Exception ex) { Console.WriteLine(ex.ToString()); }

            /* Return an empty string if Exception */
            return "";
        }

        /* Get the Size of a File */
        public string getFileSize(string fileName)
        {
            // Reads a file's size as text. The response stream is tried first; if it yields
            // nothing, ContentLength is used, so a 20000-byte file gives "20000". Any failure
            // gives "".
            try
            {
                /* Create an FTP Request */
                ftpRequest = (FtpWebRequest)FtpWebRequest.Create(new Uri("ftp://" + host + "/" + fileName, UriKind.RelativeOrAbsolute));

                /* Log in to the FTP Server with the User Name and Password Provided */
                ftpRequest.Credentials = new NetworkCredential(user, pass);

                /* When in doubt, use these options */
                ftpRequest.UseBinary = true;
                // Same passive-mode choice as the other operations.
                ftpRequest.UsePassive = passivemode;
                ftpRequest.KeepAlive = true;

                /* Specify the Type of FTP Request */
                ftpRequest.Method = WebRequestMethods.Ftp.GetFileSize;

                /* Establish Return Communication with the FTP Server */
                ftpResponse = (FtpWebResponse)ftpRequest.GetResponse();

                /* Establish Return Communication with the FTP Server */
                ftpStream = ftpResponse.GetResponseStream();

                /* Get the FTP Server's Response Stream */
                StreamReader ftpReader = new StreamReader(ftpStream);

                /* Store the Raw Response */
                string fileInfo = null;

                /* Read the Full Response Stream */
                try
                {
                    // Peek returns -1 when no more characters are available, so an empty stream
                    // leaves fileInfo null and the fallback below is used.
                    while (ftpReader.Peek() != -1)
                    {
                        // ReadToEnd consumes everything, so the loop body runs at most once.
                        fileInfo = ftpReader.ReadToEnd();
                    }
                }
                catch (Exception ex) { Console.WriteLine(ex.ToString()); }
                // FtpWebRequest answers SIZE in ContentLength and leaves the stream empty.
                if (string.IsNullOrEmpty(fileInfo)) fileInfo = ftpResponse.ContentLength.ToString();

                /* Resource Cleanup */
                ftpReader.Close();
                // The response is still open when ContentLength is read just above, and is closed
                // only afterward.
                ftpStream.Close();
                ftpResponse.Close();
                ftpRequest = null;

                /* Return File Size */
                return fileInfo;
            }
            catch (Exception ex) { Console.WriteLine(ex.ToString()); }

            /* Return an empty string if Exception */
            return "";
        }

        /* List Directory Contents File/Folder Name Only */
        public string[] directoryListSimple(string directory)
        {
            // Lists names only in a directory. Each line of the reply is joined with '|' and split
            // again, so the result ends with an extra "" element. Replies "a.jpg" and "b.jpg" give
            // "a.jpg|b.jpg|" and then ["a.jpg", "b.jpg", ""].
            try
            {
                /* Create an FTP Request */
                ftpRequest = (FtpWebRequest)FtpWebRequest.Create(new Uri("ftp://" + host + "/" + directory, UriKind.RelativeOrAbsolute));

                /* Log in to the FTP Server with the User Name and Password Provided */
                ftpRequest.Credentials = new NetworkCredential(user, pass);

                /* When in doubt, use these options */
                ftpRequest.UseBinary = true;
                // Same passive-mode choice as the other operations.
                ftpRequest.UsePassive = passivemode;
                ftpRequest.KeepAlive = true;

                /* Specify the Type of FTP Request */
                ftpRequest.Method = WebRequestMethods.Ftp.ListDirectory;

                /* Establish Return Communication with the FTP Server */
                ftpResponse = (FtpWebResponse)ftpRequest.GetResponse();

                /* Establish Return Communication with the FTP Server */
                ftpStream = ftpResponse.GetResponseStream();

                /* Get the FTP Server's Response Stream */
                StreamReader ftpReader = new StreamReader(ftpStream);

                /* Store the Raw Response */
                string directoryRaw = null;

                /* Read Each Line of the Response and Append a Pipe to Each Line for Easy Parsing */
                try
                {
                    // Reads line by line until Peek reports no more characters. A name that itself
                    // contains '|' would be split into two entries later.
                    while (ftpReader.Peek() != -1)
                    {
                        // Concatenating onto null treats it as empty, so the first line starts the
                        // string without a leading separator.
                        directoryRaw += ftpReader.ReadLine() + "|";
                    }
                }
                catch (Exception ex) { Console.WriteLine(ex.ToString()); }

                /* Resource Cleanup */
                ftpReader.Close();
                // The reply has been read fully into directoryRaw, so the network objects can be
                // closed before parsing.
                ftpStream.Close();
                ftpResponse.Close();
                ftpRequest = null;

                /* Return the Directory Listing as a string Array by Parsing 'directoryRaw' with the Delimiter you Append (I use | in This Example) */
                try
                {
                    // If the reply had no lines, directoryRaw is still null and Split throws. The
                    // exception is logged and the method falls through to the one-element result
                    // below.
                    string[] directoryList = directoryRaw.Split("|".ToCharArray());
                    return directoryList;
                }
                catch (Exception ex) { Console.WriteLine(ex.ToString()); }
            }
            catch (Exception ex) { Console.WriteLine(ex.ToString()); }

            /* Return an empty string Array if Exception */
            string[] empty = { "" };
            // Every failure path returns an array holding one "", not an empty array, so callers
            // should not take Length as the number of entries.
            return empty;
        }

        /* List Directory Contents in Detail (Name, Size, Created, etc.) */
        public string[] directoryListDetailed(string directory)
        {
            // Same procedure as the name-only listing, but asks for the detailed listing. Each
            // element is one raw server line, whose layout depends on the server, and a trailing
            // "" follows the last line.
            try
            {
                /* Create an FTP Request */
                ftpRequest = (FtpWebRequest)FtpWebRequest.Create(new Uri("ftp://" + host + "/" + directory, UriKind.RelativeOrAbsolute));

                /* Log in to the FTP Server with the User Name and Password Provided */
                ftpRequest.Credentials = new NetworkCredential(user, pass);

                /* When in doubt, use these options */
                ftpRequest.UseBinary = true;
                // Same passive-mode choice as the other operations.
                ftpRequest.UsePassive = passivemode;
                ftpRequest.KeepAlive = true;

                /* Specify the Type of FTP Request */
                ftpRequest.Method = WebRequestMethods.Ftp.ListDirectoryDetails;

                /* Establish Return Communication with the FTP Server */
                ftpResponse = (FtpWebResponse)ftpRequest.GetResponse();

                /* Establish Return Communication with the FTP Server */
                ftpStream = ftpResponse.GetResponseStream();

                /* Get the FTP Server's Response Stream */
                StreamReader ftpReader = new StreamReader(ftpStream);

                /* Store the Raw Response */
                string directoryRaw = null;

                /* Read Each Line of the Response and Append a Pipe to Each Line for Easy Parsing */
                try
                {
                    // Reads until no more characters are available, one reply line per iteration.
                    while (ftpReader.Peek() != -1)
                    {
                        // Same '|' joining as the name-only listing; a line containing '|' would
                        // be split.
                        directoryRaw += ftpReader.ReadLine() + "|";
                    }
                }
                catch (Exception ex) { Console.WriteLine(ex.ToString()); }

                /* Resource Cleanup */
                ftpReader.Close();
                // Cleanup happens before parsing, as in the name-only listing.
                ftpStream.Close();
                ftpResponse.Close();
                ftpRequest = null;

                /* Return the Directory Listing as a string Array by Parsing 'directoryRaw' with the Delimiter you Append (I use | in This Example) */
                try
                {
                    // A null directoryRaw from an empty reply throws here and falls through to the
                    // one-element result.
                    string[] directoryList = directoryRaw.Split("|".ToCharArray());
                    return directoryList;
                }
                catch (Exception ex) { Console.WriteLine(ex.ToString()); }
            }
            catch (Exception ex) { Console.WriteLine(ex.ToString()); }

            /* Return an empty string Array if Exception */
            string[] empty = { "" };
            // Same failure result as the name-only listing: an array with one "".
            return empty;
        }
    }

    /// <summary>
    /// Plain record pairing a numeric identifier with a name, with no logic or validation.
    /// </summary>
    public class Grafica
    {
        /// <summary>
        /// Int32 is the same type as int; there are no defaults beyond the type defaults, so the ID
        /// starts at 0 and the name at null.
        /// </summary>
        public Int32 IDGrafica { get; set; }
        public string Nomegrafica { get; set; }
    }
}
