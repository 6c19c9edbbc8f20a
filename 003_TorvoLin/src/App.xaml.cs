/*
 * Holds the application's shared state as static fields and properties, and starts the program.
 * The constructor turns on TLS 1.2, sets certificate validation, rotates the trace file, and fills
 * the cursors and the two format lookup tables. OnStartup then shows the splash screen and creates
 * the downloader and the store view model. It goes on to load the price list, the cart, the
 * graphics price list, the municipalities, the saved books and the upload carts, each in its own
 * try block so that one failure is only traced and the rest still load. Many properties create
 * their object on first read and keep it. SycCarrelli cleans the carts before an order is sent,
 * ReloadLibriSalvati rebuilds the saved-book list from the order folders on disk, and unhandled UI
 * exceptions are shown in a dialog and then marked handled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.DirectoryServices.AccountManagement;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using CalroBex.LibriElement;
using System.Xml.Linq;
using TorvoLin.Manager;
using CalroBex.StoreElement;
using CommonData;
using CalroBex;
using System.Windows.Resources;
using System.Windows.Threading;
using TorvoLin.MyUserControl;
using TorvoLin.Store;
using System.Windows.Input;
using System.Windows.Media.Animation;
using FxTool;
using Microsoft.Win32;
using System.Windows.Controls;
using static TorvoLin.MyUserControl.wizardfiaba;
using TorvoLin.Properties;
using FileTransfer.Download;
using TorvoLin.ViewModel;
using TorvoLin.Store2;
using System.Windows.Interop;

namespace TorvoLin
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        #region miei
        //contiene la lista dei vari comandi
        public static Dictionary<string, SilverMenuItem> SilverMenu = new Dictionary<string, SilverMenuItem>();
        /// <summary>
        /// Filled in the constructor with pairs entered in both directions, so looking up either id
        /// of a pair returns the other one: key 1 gives 19 and key 19 gives 1.
        /// </summary>
        public static Dictionary<int, int> LinkFormati =new Dictionary<int, int>();
        /// <summary>
        /// Maps a format id to a three-string array, filled in the constructor, for example 8039
        /// gives { "FULL", "40", "A5" }. The code here only stores the entries.
        /// </summary>
        public static Dictionary<int, string[]> EasyFormati = new Dictionary<int, string[]>();
        /// <summary>
        /// The presence of BRIVOBEX.dll next to the application is checked once and then cached. Setting
        /// the property changes the cached value but does not mark it as checked, so the first read
        /// after that still checks the file.
        /// </summary>
        public static bool IsBrivobex
        {
            get
            {
                // Both branches of the inner if/else assign isBrivobex, so the file check fully
                // replaces any value stored earlier by the setter.
                if (!isSetBrivobex)
                    if (File.Exists(Path.Combine(ZentazoPath.ApplicationPath, "BRIVOBEX.dll")))
                        isBrivobex = true;
                    else
                        isBrivobex = false;
                // Set after the check on every read, so File.Exists runs only on the first read,
                // or the first read after a set.
                isSetBrivobex = true;
                return isBrivobex;
            }
            set
            {
                isBrivobex = value;
            }
        }
        /// <summary>
        /// Unlike IsBrivobex, this checks for ServerTool.dll on every read.
        /// </summary>
        public static bool IsServer
        {
            get
            {
                // Nothing is cached, so each read touches the file system. A DLL added or removed
                // while the program runs changes the result.
                return File.Exists(Path.Combine(ZentazoPath.ApplicationPath, "ServerTool.dll"));
            }
        }
        //rappresenta il ViewModel particolare della collezione dei miei layout, contiene il layout in edit e lo stato attuale del docpage
        public static LayoutModel lyModel = new LayoutModel();
        /// <summary>
        /// Built during static initialisation from themes.xml under TemiPathGen, before any
        /// constructor or OnStartup code runs.
        /// </summary>
        public static ThemesManager ThemesManager = new ThemesManager(Path.Combine(ZentazoPath.TemiPathGen, "themes.xml"));

        public static MainViewModel mainViewModel = new MainViewModel();
        public static String StartComposer = "1";
        public static CarrelloViewModel CarrelloVM = new CarrelloViewModel();
        public static GadgetVM GadgetViewM = new GadgetVM();
        public static BrowserVM BrowserViewM = new BrowserVM();
        public static PromoManager ManagerPromo
        {
            get
            {
                // LoadData runs only on the first read and the instance is then kept. The promo
                // data therefore comes from Listino as it is at that moment, and later loads of
                // Listino are not picked up.
                if (managerPromo == null)
                {
                    managerPromo = new PromoManager();
                    managerPromo.LoadData(Listino);
                }
                return managerPromo;
            }
        }
        /// <summary>
        /// Created once and exposed read-only through LastPreventivo, so callers change its
        /// contents but cannot replace it.
        /// </summary>
        static PreventivoCarrello lastPreventivo = new PreventivoCarrello();

        public static TorvoLin.Manager.ComuniItaliaManager ComuniItaliaMng = new ComuniItaliaManager();
        public static TorvoLin.Manager.ListinoManager Listino = new ListinoManager();
        public static TorvoLin.Manager.ListinoGraficheManager ListinoGrafiche = new ListinoGraficheManager();
        public static bool Salvataggioincorso = false;
        public static H5Main h5Main { get; set; }
        public static List<string> PromoInCarrello = new List<string>();

        /// <summary>
        /// Expected number of help questions. MySettings regenerates the questions whenever the
        /// stored count differs from it.
        /// </summary>
        private const int question = 5;
        public static TorvoLin.Manager.Settings MySettings
        {
            get
            {
                if (settings == null)
                {
                    try
                    {
                        // Any exception while loading, such as a missing or unreadable settings
                        // file, falls back to a new default Settings object.
                        settings = TorvoLin.Manager.Settings.Load();
                    }
                    catch (Exception er)
                    {
                        // The message is kept only in a local variable, so a load failure is
                        // neither traced nor shown.
                        var s = er.Message;
                        settings = new TorvoLin.Manager.Settings();
                    }
                    // The Count == 0 case is already covered by the second test, since question is
                    // 5. A settings file with 3 saved questions, or with 6, gets a new set from
                    // GeneraHelpQuestion. Questions is assumed to be non-null here.
                    if (settings.Questions.Count == 0 || settings.Questions.Count != question)
                    {
                        settings.GeneraHelpQuestion();
                    }
                }
                return settings;
            }
        }
        public static bool PreflightIsOpen { get; set; }
        public static bool FTPActive { get; set; }
        public static bool WCFVersion { get; set; }
        public static string ListaFormatiClick {get;set;}

        public static UserPrincipal User;
        public static System.Windows.Input.Cursor openHand;
        public static System.Windows.Input.Cursor HighHand;
        public static GraficheLockModel graficheLockModel;
        public static ClipArtModel clipartModel;
        public static GraficheModel graficheModel;
        public static StoreViewModel storeViewModel;
        public static TemiModel TemiViewModel;
        public static WizardFiabaViewModel WizardFiabaViewModel { get; set; }
        public static PackInfo ActualPackInfo { get; set; }
        public static PreventivoCarrello LastPreventivo { get { return lastPreventivo; } }
        public static double PrezzoCreatoPerTe { get; set; }
        public static double ScontoCreatoPerTe { get; set; }
        static string versioneZentazo;
        public static string VersioneZentazo
        {
            get
            {
                // Computed from the executing assembly's version on the first read, or again after
                // the setter stores null or an empty string. Any other value set is returned as it
                // stands.
                if (string.IsNullOrEmpty(versioneZentazo))
                {
                    versioneZentazo = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                }
                return versioneZentazo;
            }
            set
            {
                versioneZentazo = value;
            }
        }
        public static string VersioneComuni { get; set; }
        public static string VersioneListino { get; set; }
        public static string VersioneGrafiche { get; set; }
        static LibriSalvati activeLibriSalvati;
        public static LibriSalvati ActiveLibriSalvati
        {
            get
            {
                // Created empty on first read. OnStartup replaces it with the list loaded from
                // _libSalvati.xml.
                if (activeLibriSalvati == null)
                {
                    activeLibriSalvati = new LibriSalvati();
                }
                return activeLibriSalvati;
            }
            set
            {
                activeLibriSalvati = value;
            }
        }
        static Ordine activeOrdine;
        public static Ordine ActiveOrdine
        {
            get
            {
                // Same lazy creation as ActiveLibriSalvati: a read never returns null, even after
                // null is set, because the next read creates a new Ordine.
                if (activeOrdine == null)
                {
                    activeOrdine = new Ordine();
                }
                return activeOrdine;
            }
            set
            {
                activeOrdine = value;
            }
        }
        public static void AddTraceInfo(string info)
        {
            Trace.TraceInformation(info);
        }

        public static void AddTraceWarning(string warn)
        {
            Trace.TraceWarning(warn);
        }

        /// <summary>
        /// When obj is given it is cast to List&lt;object&gt; and its first element is written.
        /// Callers must pass a list with at least one element, otherwise the cast or the index
        /// throws.
        /// </summary>
        public static void AddTraceError(string err, object obj = null)
        {
            Trace.TraceError(err);
            if (obj != null)
                Trace.Write(((List<object>)obj)[0]);
        }

        /// <summary>
        /// Turns Environment.OSVersion into a readable name. For example, Win32NT with version 6.1
        /// gives "7", which becomes "Windows 7" followed by the service pack when there is one. Any
        /// platform or version not listed gives an empty string.
        /// </summary>
        private string getOSInfo()
        {
            OperatingSystem os = Environment.OSVersion;
            Version vs = os.Version;
            string operatingSystem = "";
            if (os.Platform == PlatformID.Win32Windows)
            {
                switch (vs.Minor)
                {
                    case 0:
                        operatingSystem = "95";
                        break;
                    case 10:
                        if (vs.Revision.ToString() == "2222A")
                            operatingSystem = "98SE";
                        else
                            operatingSystem = "98";
                        break;
                    case 90:
                        operatingSystem = "Me";
                        break;
                }
            }
            else if (os.Platform == PlatformID.Win32NT)
            {
                switch (vs.Major)
                {
                    case 3:
                        operatingSystem = "NT 3.51";
                        break;
                    case 4:
                        operatingSystem = "NT 4.0";
                        break;
                    case 5:
                        if (vs.Minor == 0)
                            operatingSystem = "2000";
                        else
                            operatingSystem = "XP";
                        break;
                    case 6:
                        if (vs.Minor == 0)
                            operatingSystem = "Vista";
                        else if (vs.Minor == 1)
                            operatingSystem = "7";
                        else if (vs.Minor == 2)
                            operatingSystem = "8";
                        else
                            operatingSystem = "8.1";
                        break;
                    case 10:
                        operatingSystem = "10";
                        break;
                }
            }
            // The prefix and service pack are added only when a name was found, so unknown
            // versions stay "" rather than becoming "Windows ".
            if (operatingSystem != "")
            {
                operatingSystem = "Windows " + operatingSystem;
                if (os.ServicePack != "")
                    operatingSystem += " " + os.ServicePack;
            }
            return operatingSystem;
        }

        #endregion
        /// <summary>
        /// Created in OnStartup and shared with PhotoLoader, so ScaricaFile must not be called
        /// before startup has run.
        /// </summary>
        public static FileTransfer.Download.Downloader Download;

        /// <summary>
        /// Queues a file on Download; completato runs once, when the file named nomeFile
        /// completes, and completions for other files are ignored. The handler is subscribed
        /// before Add, so a download that finishes at once is not missed.
        /// </summary>
        public static void ScaricaFile(FileDownloadInfo info, string nomeFile, EventHandler<DownloadFileCompleteEventArgs> completato)
        {
            // Declared as null first so that the lambda can refer to its own delegate and
            // unsubscribe itself.
            EventHandler<DownloadFileCompleteEventArgs> handler = null;
            handler = (s, ev) =>
            {
                // Completions with null event data, a null file, or a different file name are
                // skipped, and the handler stays subscribed for them. Names are compared
                // case-insensitively, so "Foto.JPG" matches "foto.jpg".
                if (ev == null || ev.DownloadedFile == null || !string.Equals(ev.DownloadedFile.NomeFile, nomeFile, StringComparison.OrdinalIgnoreCase)) return;
                Download.DownloadComplete -= handler;
                completato(s, ev);
            };
            Download.DownloadComplete += handler;
            Download.Add(info);
        }

        public static System.Collections.ObjectModel.ObservableCollection<FolderBrowser.PhotoBrowser> CurrentFotos { get; set; }
        #region Ordine e libro in realizzazione
        static Ordine Ordinecreate;
        public static Ordine OrdineCreate
        {
            get
            {
                if (Ordinecreate == null)
                {
                    Ordinecreate = new Ordine();
                }
                return Ordinecreate;
            }
            set
            {
                Ordinecreate = value;
            }
        }
        static CarrelliUpload activeCarrelliUpload;
        public static CarrelliUpload ActiveCarrelliUpload
        {
            get
            {
                if (activeCarrelliUpload == null)
                {
                    activeCarrelliUpload = new CarrelliUpload();
                }
                return activeCarrelliUpload;
            }
            set
            {
                activeCarrelliUpload = value;
            }
        }
        public static Pocket ActivePocket { get; set; }
        /// <summary>
        /// Returns "" when the caller may go on, otherwise a message for the user. The first pass
        /// runs over the active cart: it fills in missing color descriptions, hides orders that
        /// cannot be sent on their own, collects the format ids of the visible orders and drops
        /// accessories with zero copies. Hidden orders are then removed from the upload carts and
        /// from the active cart. With verificaprodotti set, the method also checks the mix of
        /// formats and the inserts.
        /// </summary>
        public static string SycCarrelli(bool verificaprodotti=false)
        {
            List<int> formati = new List<int>();
            
            foreach (var item in CarrelloVM.ActiveCarrello.Ordini)
            {
                // A description is looked up only when it is missing and a color id above 0
                // exists. Lookup failures are swallowed, so the description simply stays empty.
                if (item.Copertina != null && string.IsNullOrEmpty(item.Copertina.DescColore) && item.IDColoreCopertina > 0)
                {
                    try
                    {
                        item.Copertina.DescColore = CopertineManager.GetColoreCopertina(item.IDColoreCopertina);
                    }
                    catch { }
                }
                if (item.Valigia != null && string.IsNullOrEmpty(item.Valigia.DescColore) && item.IDColoreValigia > 0)
                {
                    try
                    {
                        item.Valigia.DescColore = CopertineManager.GetColoreValigia(item.IDColoreValigia);
                    }
                    catch { }
                }
                if (item.LibriPocket != null)
                    foreach (var libr in item.LibriPocket)
                    {
                        if (libr.Copertina != null && string.IsNullOrEmpty(libr.Copertina.DescColore) && libr.IDColoreCopertina > 0)
                        {
                            try
                            {
                                libr.Copertina.DescColore = CopertineManager.GetColoreCopertina(libr.IDColoreCopertina);
                            }
                            catch { }
                        }
                    }
                // An order is hidden when it is flagged NonOrdinabileSolo, or when its format is
                // in FormatiNonRecuperabili. In the second case the flag is also set, so later
                // passes hide it directly. storeViewModel must already exist, which OnStartup
                // ensures.
                if (item.Info.NonOrdinabileSolo)
                {
                    item.Hidden = true;
                }
                else if (storeViewModel.FormatiNonRecuperabili.Contains(item.Info.IDFormato))
                {
                    item.Hidden = true;
                    item.Info.NonOrdinabileSolo = true;
                }
                // Only visible orders add their format, and each id is added once. This list is
                // used only by the single-product check that follows.
                if (!item.Hidden)
                    if (!formati.Contains(item.IDFormato))
                        formati.Add(item.IDFormato);
                // A zero-copy accessory is cleared together with its matching "inserito" value, so
                // the two never disagree.
                if (item.OrdineThankyou != null && item.OrdineThankyou.NumeroCopie == 0)
                {
                    item.OrdineThankyou = null;
                    item.OrdineThankyouInserito = null;
                }
                if (item.OrdineScatola != null && item.OrdineScatola.NumeroCopie == 0)
                {
                    item.OrdineScatola = null;
                    item.OrdineScatolaInserito = null;
                }

                if (item.OrdineCopertina != null && item.OrdineCopertina.NumeroCopie == 0)
                {
                    item.OrdineCopertina = null;
                }
            }
            // This return happens before any removal, so when it fires, the hidden orders are
            // still in the carts.
            if (formati.Contains(11851) && formati.Count > 1 && verificaprodotti)
                return "Attenzione non puoi ordinare altri prodotti insieme al Creato per te";
            foreach (var carr in ActiveCarrelliUpload.CarrelliUp)
            {
                // ToList takes a snapshot, so removing from carr.Ordini does not break the
                // enumeration. The same applies to the loops below.
                foreach (var ord in carr.Ordini.Where(x => x.Hidden).ToList())
                    carr.Ordini.Remove(ord);
                // Visible orders are judged by the same two rules as the active cart. The ones
                // that become hidden are removed in the same pass.
                foreach (var ord in carr.Ordini.Where(x => !x.Hidden).ToList())
                {

                    if (ord.Info.NonOrdinabileSolo)
                    {
                        ord.Hidden = true;
                    }
                    else if (storeViewModel.FormatiNonRecuperabili.Contains(ord.Info.IDFormato))
                    {
                        ord.Hidden = true;
                        ord.Info.NonOrdinabileSolo = true;
                    }
                    if (ord.Hidden)
                        carr.Ordini.Remove(ord);
                }
            }
            // Hidden orders are removed after the first loop has finished, so the active cart is
            // never changed while it is being enumerated.
            foreach (var item in CarrelloVM.ActiveCarrello.Ordini.Where(x => x.Hidden).ToList())
                CarrelloVM.ActiveCarrello.Ordini.Remove(item);
            // Without verificaprodotti the method only cleans the carts and never returns a
            // message.
            if (!verificaprodotti)
                return "";

            List<string> erroreInserto = new List<string>();
            foreach (var item in CarrelloVM.ActiveCarrello.Ordini)
            {
                if (item.OrdineInserto != null)
                {
                    // Assumes OrdineInsertoInserito has a value whenever OrdineInserto is set,
                    // because .Value is read directly.
                    if (item.OrdineInsertoInserito.Value)
                    {
                        // An insert with fewer than 3 filled pages is unmarked, so it is not sent,
                        // and its description is recorded once. For example, 2 filled pages set
                        // the flag to false.
                        if (item.OrdineInserto.NumeroPagineCompilate < 3)
                        {
                            item.OrdineInsertoInserito = false;
                            if (!erroreInserto.Contains(item.OrdineInserto.Info.Descrizione))
                                erroreInserto.Add(item.OrdineInserto.Info.Descrizione);
                        }
                    }
                }
            }
            if (erroreInserto.Count == 0)
                return "";
            // Joins the descriptions with "; ", so two inserts A and B give "A; B".
            string tag = "";
            for (int i = 0; i < erroreInserto.Count; i++)
            {
                if (tag != "")
                    tag += "; ";
                tag += erroreInserto[i];
            }
            return "I seguenti prodotti:" + Environment.NewLine + tag + Environment.NewLine + "non saranno inviati perchè non compilati\nContinuo?";
        }

        /// <summary>
        /// First matches the orderable format id and falls back to the plain format id. Returns
        /// null when neither id is among the store formats.
        /// </summary>
        public static ProductInfo GetFormato(Ordine Ordine)
        {
            var formato = App.storeViewModel.AllFormati.Where(x => x.NodoFormato.Formato == Ordine.IDFormatoOrdinabile).FirstOrDefault();
            if (formato == null)
                formato = App.storeViewModel.AllFormati.Where(x => x.NodoFormato.Formato == Ordine.IDFormato).FirstOrDefault();
            return formato;
        }

        /// <summary>
        /// Returns true at the first non-null order that has any of these: graphics info, a
        /// design-pro box, a format tagged GadgetOrdinabileDaSolo, book pages or files. Returns
        /// false for an empty cart or when no order qualifies.
        /// </summary>
        public static bool CarrelloOrdinabile()
        {
            foreach (var item in CarrelloVM.ActiveCarrello.Ordini)
            {
                if (item != null)
                {
                    if (item.InfoGeneraliGraphics != null)
                        return true;
                    if (item.OrdineScatolaDesignPro != null)
                        return true;
                    var f = GetFormato(item);
                    if (f != null && f.Tags.Contains("GadgetOrdinabileDaSolo"))
                        return true;
                    if (item.NumeroPagineLibro > 0 || item.Files.Count > 0)
                        return true;
                }
            }
            return false;
        }

        private void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {          
            // Clears any override cursor first, so a busy cursor does not stay on screen behind
            // the error dialog.
            Mouse.OverrideCursor = null; 
            // Exceptions whose lowercase message contains the graphics sync path get no dialog.
            // Every exception, shown or not, is marked handled, so the application keeps running.
            if (!e.Exception.Message.ToLower().Contains("sync\\grafiche\\grafiche"))
            {
                ErroreGrave er = new ErroreGrave();
                er.Owner = App.h5Main;
                er.Eccezione = e.Exception;
                er.ShowDialog();
                
            }
            e.Handled = true;
        }
        #endregion

        /// <summary>
        /// Backing fields for IsBrivobex. They start unchecked and false.
        /// </summary>
        private static bool isSetBrivobex = false;
        private static bool isBrivobex = false;

        public static ComuniItalia ComunidItalia;

        static CommonData.PromoManager managerPromo;
        static Manager.Settings settings;

        private void Application_Exit(object sender, ExitEventArgs e)
        {
           
        }

        /// <summary>
        /// Rebuilds the saved-book list from the subfolders of the Ordini folder. Each kept folder
        /// is turned back into an order through OrdineManager.RicreaOrdine. The result is saved to
        /// _libSalvati.xml, and then folders with no usable XML are deleted. The confirmation
        /// dialog appears even when this is called during startup.
        /// </summary>
        public static void ReloadLibriSalvati()
        {
            var directory = GetDirectory(H5SyncFileType.Ordini);
            ActiveLibriSalvati.Ordini.Clear(); 
            // Yes also takes in folders that contain a *.erase file. No skips them.
            var t = MessageBox.Show("Vuoi che cerco di recuperare anchei progetti che hai cancellato?", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question);
            bool recper = t == MessageBoxResult.Yes;

            List<string> delorder = new List<string>();
            string non = "";
            foreach (var dir in Directory.GetDirectories(directory))
            {
                if (recper || Directory.GetFiles(dir, "*.erase").Length == 0)
                {
                    // Leftover *.wrk files are deleted before reading. Delete failures are
                    // ignored.
                    var ff = Directory.GetFiles(dir, "*.wrk");
                    if (ff.Length != 0)
                    {
                        foreach (var sv in ff)
                        {
                            try
                            {
                                File.Delete(sv);
                            }
                            catch
                            { }
                        }
                    }
                    ff = Directory.GetFiles(dir, "*.xml");

                    // A folder with no usable XML file is queued for deletion, and the deletion
                    // happens only after the list has been saved.
                    if (ff.Length == 0)
                    {
                        delorder.Add(dir);
                        continue;
                    }
                    string _xmlFile = getXmlFile(ff);
                    if (_xmlFile == "")
                    {
                        delorder.Add(dir);
                        continue;
                    }
                    var filename = Path.GetFileNameWithoutExtension(_xmlFile);
                    int idformato = 0;
                    // The format id comes from the XML file name. For "123.v2.xml",
                    // GetFileNameWithoutExtension gives "123.v2", which does not parse, so the
                    // fallback splits the name relative to its folder on '.' and parses "123".
                    int.TryParse(filename, out idformato);
                    if (idformato == 0)
                        int.TryParse(_xmlFile.Replace(Directory.GetParent(_xmlFile).FullName+"\\","").Split('.')[0], out idformato);
                    // These notes only add to the report. The folder is still looked up in the
                    // store formats afterwards.
                    if (idformato == 0)
                        non +=" - "+ dir + " problema file  " + Environment.NewLine;
                    if (idformato == 11641)
                        non += " - " + dir + " magazine non recuperabile  " + Environment.NewLine;

                    if (idformato == 12073)
                        non += " - " + dir + " magazine non recuperabile  " + Environment.NewLine;
                    
                   
                    ProductInfo formatoOrdine = null;
                    // A format tagged "nonrecuperabile" is treated as not found, so the folder is
                    // reported as not in the price list.
                    formatoOrdine = App.storeViewModel.AllFormati.Where(x => x.NodoFormato.Formato == idformato).FirstOrDefault();
                    if (formatoOrdine != null)
                    {
                        if (formatoOrdine.Tags.Contains("nonrecuperabile"))
                            formatoOrdine = null;
                    }
                    if (formatoOrdine != null)
                    {
                        // The rebuilt order is marked modified and dated with the XML file's
                        // creation time. Each thumbnail path is set only when the file exists.
                        ActiveLibriSalvati.Ordini.Add(OrdineManager.RicreaOrdine(formatoOrdine.ItemInfo, dir));
                        ActiveLibriSalvati.Ordini[ActiveLibriSalvati.Ordini.Count - 1].Modificato = true;
                        ActiveLibriSalvati.Ordini[ActiveLibriSalvati.Ordini.Count - 1].DataCreazione = (new FileInfo(_xmlFile)).CreationTime;
                        string pathcopertina = Path.Combine(Directory.GetParent(_xmlFile).FullName, "Miniature\\copertina.jpg");
                        string pathcopertinaA = Path.Combine(Directory.GetParent(_xmlFile).FullName, "Miniature\\copertina.jpg");
                        string pathcopertinaP = Path.Combine(Directory.GetParent(_xmlFile).FullName, "Miniature\\copertina.jpg");
                        if (File.Exists(pathcopertina))
                            ActiveLibriSalvati.Ordini[ActiveLibriSalvati.Ordini.Count - 1].PathMiniaturaCopertina = pathcopertina;
                        if (File.Exists(pathcopertinaA))
                            ActiveLibriSalvati.Ordini[ActiveLibriSalvati.Ordini.Count - 1].PathMiniaturaCopertinaA = pathcopertinaA;
                        if (File.Exists(pathcopertinaP))
                            ActiveLibriSalvati.Ordini[ActiveLibriSalvati.Ordini.Count - 1].PathMiniaturaCopertinaP = pathcopertinaP;
                    }
                    else
                        non +=" - "+ dir + " formato non in listino  " + Environment.NewLine;
                }
            }
            // All problems found are shown together in a single message box.
            if (non != "")
                MessageBox.Show(non);
            ActiveLibriSalvati.Caricato = true;
            // Saved before the folder deletions below, so the list on disk no longer refers to
            // folders that are about to be removed.
            StoreHelper.LibriSalvatiToXML(ActiveLibriSalvati, GetDirectory(H5SyncFileType.Ordini) + "\\_libSalvati.xml");
            foreach (var dir in delorder)
            {
                // Deletes recursively, and failures are ignored, so a locked folder simply stays
                // on disk.
                try { Directory.Delete(dir, true); }
                catch { }
            }
        }

        static string getXmlFile(string[] files)
        {
            // Picks the first file whose extension is .xml and whose path does not contain ".wrk".
            // Returns "" when none matches.
            var fl= files.Where(x => (new FileInfo(x)).Extension.ToLower() == ".xml" && !x.ToLower().Contains(".wrk")).FirstOrDefault();
            if (fl != null)
                return fl.ToString();
            return "";
        }

        public static string[] Args { get; set; }
        protected override void OnStartup(StartupEventArgs e)
        {
            // The order of the steps below matters. Download must exist before PhotoLoader
            // receives it. storeViewModel must exist before the listino step reads AllFormati.
            // Saved books must be loaded before the upload carts, which take them as an argument.
            base.OnStartup(e);

            Args = e.Args;
            Splash.BeginDisplay();
            Splash.Loading("Avvio servizi...");
            // The downloader receives false when a specific local test file exists, and true
            // otherwise.
            Download = new FileTransfer.Download.Downloader(!File.Exists(@"c:\temppy\testpyconn.txt"));
            PhotoLoader.Loader.downloader = App.Download;
            Splash.Loading("Caricamento listino...");
            storeViewModel = new StoreViewModel();
            try
            {
                // Progress steps are written at error level. Each failure is traced with its
                // message and full exception, and startup moves on to the next step.
                Trace.TraceError("Caricamento listino");
                Listino.LoadFromXML(ZentazoPath.ListinoPath, new string[] { "listino" });
                int c = storeViewModel.AllFormati.Count;
            }
            catch (Exception exc)
            {
                Trace.TraceError("Non riesce a caricare il listino: " + exc.Message);
                Trace.WriteLine(exc);
            }
            try
            {
                Trace.TraceError("Caricamento carrello");
                CarrelloVM.LoadCarrello(false);
            }
            catch (Exception exc)
            {
                Trace.TraceError("Non riesce a caricare il carrello: " + exc.Message);
                Trace.WriteLine(exc);
            }
            try
            {
                Trace.TraceError("Caricamento listino grafiche");
                ListinoGrafiche.LoadFromXML(ZentazoPath.ListinoGrafichePath, new string[] { "listinografiche" });
                // A failure here only resets DetailsFormato to an empty list. The graphics price
                // list loaded just before is kept.
                try
                {
                    ListinoGrafiche.DetailsFormato = ListinoGrafiche.GetDetailsGruppiFormati("DetailsFormato");
                    // Detail lines are copied onto the matching format in every grouping, so one
                    // detail entry can update several groupings.
                    if (ListinoGrafiche.DetailsFormato != null && ListinoGrafiche.DetailsFormato.Count > 0)
                        if (Store.RaggruppamentiFormato.Raggruppamenti != null && Store.RaggruppamentiFormato.Raggruppamenti.Count > 0)
                            foreach (var det in ListinoGrafiche.DetailsFormato)
                            {
                                foreach (var rag in Store.RaggruppamentiFormato.Raggruppamenti)
                                {
                                    var f = rag.IDFormati.Where(x => x.IDFormato == det.IDFormato).FirstOrDefault();
                                    if (f != null)
                                    {
                                        f.RigaDettaglio1 = det.RigaDettaglio1;
                                        f.RigaDettaglio2 = det.RigaDettaglio2;
                                        f.PrezzoDettaglio2 = det.PrezzoDettaglio2;
                                        f.RigaDettaglio3 =det.RigaDettaglio3;
                                    }
                                }
                            }
                }
                catch
                {
                    ListinoGrafiche.DetailsFormato = new List<DetailsFormatoRaggruppato>();
                }
            }
            catch (Exception exc)
            {
                Trace.TraceError("Non riesce a caricare il listino grafiche: " + exc.Message);
                Trace.WriteLine(exc);
            }
            try
            {
                Trace.TraceError("Caricamento comuni");
                ComuniItaliaMng.CaricaComuni();
            }
            catch (Exception exc)
            {
                Trace.TraceError("Non riesce a caricare i comuni italiani: " + exc.Message);
                Trace.WriteLine(exc);
            }

            try
            {
                Trace.TraceError("Apri libri salvati");
                ActiveLibriSalvati = StoreHelper.LibriSalvatiFromXML(GetDirectory(H5SyncFileType.Ordini) + "\\_libSalvati.xml");
                // If the saved list is empty while order folders exist, the backup file is tried
                // first. If the list is still empty after that, it is rebuilt from the folders,
                // which asks the user a question.
                if (ActiveLibriSalvati.Ordini.Count == 0 && Directory.GetDirectories(GetDirectory(H5SyncFileType.Ordini)).Length > 0)
                {
                    if (File.Exists(GetDirectory(H5SyncFileType.Ordini) + "\\_libSalvati.xml.bak"))
                    {
                        try
                        {
                            ActiveLibriSalvati = StoreHelper.LibriSalvatiFromXML(GetDirectory(H5SyncFileType.Ordini) + "\\_libSalvati.xml.bak");
                        }
                        catch (Exception exc)
                        {
                            Trace.TraceError("Non riesce a caricare il _libSalvatibak: " + exc.Message);
                            Trace.WriteLine(exc);
                        }
                    }
                    if (ActiveLibriSalvati.Ordini.Count == 0 && Directory.GetDirectories(GetDirectory(H5SyncFileType.Ordini)).Length > 0)
                        ReloadLibriSalvati();
                }
            }
            catch (Exception exc)
            {
                Trace.TraceError("Non riesce a caricare il _libSalvati: " + exc.Message);
                Trace.WriteLine(exc);
            }

            try
            {
                // ActiveLibriSalvati is passed in, so this call must come after the saved books
                // are loaded.
                ActiveCarrelliUpload = StoreHelper.CarrelliUploadFromXML(GetDirectory(H5SyncFileType.Ordini) + "\\_upload.xml",ActiveLibriSalvati);
            }
            catch (Exception exc)
            {
                Trace.TraceError("Non riesce a caricare il _upload: " + exc.Message);
                Trace.WriteLine(exc);
            }

            Splash.Loading("Check Versione...");

            Splash.Loading("Buon lavoro....");
        }

        /// <summary>
        /// Creates the base folder and, for Ordini, its subfolder when they are missing, so callers
        /// always get a folder that exists. Every other type returns the base folder.
        /// </summary>
        public static string GetDirectory(H5SyncFileType DirType)
        {
            String BaseD = ZentazoPath.ZentazoFolderBase;
            if (!Directory.Exists(BaseD))
                Directory.CreateDirectory(BaseD);
            if (DirType == H5SyncFileType.Ordini)
            {
                String OrderPath = Path.Combine(BaseD, "Ordini");
                if (!Directory.Exists(OrderPath))
                    Directory.CreateDirectory(OrderPath);
                return OrderPath;
            }
            return BaseD;
        }

        public static bool AcceptAllCertifications(object sender, X509Certificate certification, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // A server certificate is accepted only when there are no SSL policy errors at all.
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        public App()
        {
            try
            {
                // The |= adds TLS 1.2 to the protocols already enabled without removing any of
                // them.
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(AcceptAllCertifications);
            }
            catch
            { }
            try
            {
                FileInfo fi = new FileInfo(CommonData.ZentazoPath.TracePath);

                // When the trace file is more than 15 days old by creation time, it is renamed
                // with the current tick count as a suffix. The File.Exists check prevents a move
                // when there is no trace file yet.
                if ((DateTime.Now - fi.CreationTime).Days > 15 && File.Exists(CommonData.ZentazoPath.TracePath))
                {
                    File.Move(CommonData.ZentazoPath.TracePath, CommonData.ZentazoPath.TracePath + DateTime.Now.Ticks.ToString());
                }
                Trace.Listeners.Add(new XmlWriterTraceListener(CommonData.ZentazoPath.TracePath));
                // AutoFlush writes each trace entry as it happens, so the log is complete even if
                // the process ends abruptly.
                Trace.AutoFlush = true;
            }
            catch (Exception)
            {
            }
            try
            {
                // If the current user cannot be resolved, the exception is ignored and User stays
                // null.
                User = UserPrincipal.Current;
            }
            catch (Exception)
            {
            }
            try
            {
                Trace.TraceInformation("Silver " + Assembly.GetExecutingAssembly().GetName().Version.ToString() + " partito");
                // Both cursors are built from embedded resources. If either fails, the catch skips
                // everything after it in this block, including the format tables.
                openHand = new System.Windows.Input.Cursor(new MemoryStream(TorvoLin.Properties.Resources.openHand));
                HighHand = new System.Windows.Input.Cursor(new MemoryStream(TorvoLin.Properties.Resources.highlight));
                ListaFormatiClick = "";
                FolderBrowser.FolderBrowserControl.CachePath = CommonData.ZentazoPath.ZentazoFolderBase;
                FolderBrowser.FolderBrowserControl.IsBRIVOBEX = App.IsBrivobex;

                // Dictionary.Add throws on a duplicate key, so these tables rely on the
                // constructor running only once per process.
                LinkFormati.Add(1, 19);
                LinkFormati.Add(19, 1);
                LinkFormati.Add(1745, 1281);
                LinkFormati.Add(1281, 1745);


                LinkFormati.Add(85, 2);
                LinkFormati.Add(2, 85);
                LinkFormati.Add(351, 420);
                LinkFormati.Add(420, 351);
                LinkFormati.Add(34, 65);
                LinkFormati.Add(65, 34);
                LinkFormati.Add(111, 118);
                LinkFormati.Add(118, 111);
                LinkFormati.Add(1724, 1725);
                LinkFormati.Add(1725, 1724);
                LinkFormati.Add(1735, 1736);
                LinkFormati.Add(1736, 1735);
                LinkFormati.Add(353, 3);
                LinkFormati.Add(3, 353);
                LinkFormati.Add(354, 15);
                LinkFormati.Add(15, 354);
                // Several ids map to identical arrays, for example 8969 and 8941. Each Add still
                // stores a separate array.
                EasyFormati.Add(8969,new string[]{"INBOX","49","13X17"});
                EasyFormati.Add(8941, new string[] { "INBOX", "49", "13X17" });
                EasyFormati.Add(8976, new string[] { "INBOX", "49", "13X19" });
                EasyFormati.Add(8977, new string[] { "INBOX", "49", "13X19" });
                
                EasyFormati.Add(8039, new string[] { "FULL", "40", "A5" });
                EasyFormati.Add(8213, new string[] { "FULL", "60", "A5" });
                EasyFormati.Add(8234, new string[] { "FULL", "80", "A5" });

                EasyFormati.Add(8292, new string[] { "COLOR", "40", "A5" });
                EasyFormati.Add(8337, new string[] { "COLOR", "60", "A5" });
                EasyFormati.Add(8338, new string[] { "COLOR", "80", "A5" });

                EasyFormati.Add(8414, new string[] { "COLOR", "40", "A4" });
                EasyFormati.Add(8415, new string[] { "COLOR", "60", "A4" });
                EasyFormati.Add(8416, new string[] { "COLOR", "80", "A4" });

                EasyFormati.Add(8375, new string[] { "GRIFFE", "40", "A5" });
                EasyFormati.Add(8376, new string[] { "GRIFFE", "60", "A5" });
                EasyFormati.Add(8377, new string[] { "GRIFFE", "80", "A5" });
                
                EasyFormati.Add(8331, new string[] { "GRIFFE", "40", "A4" });
                EasyFormati.Add(8332, new string[] { "GRIFFE", "60", "A4" });
                EasyFormati.Add(8333, new string[] { "GRIFFE", "80", "A4" });

                // Built from the same resource as openHand but as a separate Cursor object.
                GarbeRel.ElementManager.HandCursor = new Cursor(new MemoryStream(TorvoLin.Properties.Resources.openHand));
            }catch(Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
            }
        }

        /// <summary>
        /// Created during static initialisation, like the other shared view models.
        /// </summary>
        public static TorvoLin.MyUserControl.NavigatorViewModel NavigatoreVM=new NavigatorViewModel();
    }
}
