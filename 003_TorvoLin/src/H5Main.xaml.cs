/*
 * Main application window: its constructor registers the window in App and connects the app-wide
 * view models to it. It then fills menus, radio buttons and visibility from App.MySettings and
 * other App flags, and starts the software update check. The order methods route a chosen product
 * in one of three ways: to the cart, to the gadget view, or to a cover, box or frame picker.
 * Otherwise they build an Ordine, store it in App.OrdineCreate and open it with ModificaLibro.
 * They share App.ActiveOrdine, whose pending cover orders decide which picker opens and are
 * cleared once a boxed order is built.
 */
namespace TorvoLin
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using CommonData;
    using CommonData.NodoElements;
    using EffectLibrary;
    using EsploraFoto;
    using TorteNex;
    using TorvoLin.Manager;
    using TorvoLin.MyUserControl;
    using TorvoLin.Properties;
    using CalroBex;
    using CalroBex.StoreElement;

    using TorvoLin.ViewModel;
    using TorvoLin.Store2;
    using ImageUtility;

    /// <summary>
    /// Interaction logic for H5Main.xaml
    /// </summary>
    public partial class H5Main : Window
    {
        #region MEMBRI DELLA CLASSE ***************************************************************************************
        public OrdiniUploadManager UploadManager;

        private H5MItem ActiveItem;
        /// <summary>
        /// Used as the DataContext of the notification popup's parent element, which the
        /// constructor sets, so bindings in the popup read from this instance.
        /// </summary>
        public NotificheViewModel Notifiche = new NotificheViewModel();
        double wMin;
        double hMin;
        bool isExport = false;
        private List<Ordine> lsorderschange = new List<Ordine>();

        TorteNex.H5Productview Productview = new TorteNex.H5Productview();
        string tag0 = "";

        /// <summary>
        /// Each entry is a string array rather than a single path; the shape of each array is set
        /// by the code that fills the list.
        /// </summary>
        private List<string[]> Files = new List<string[]>();
        private List<string> FilesAdd = new List<string>();
        /// <summary>
        /// Built once, when the window is created, as the "unzip" subfolder of
        /// ZentazoPath.ZentazoFolderBase.
        /// </summary>
        private string pathUnzip = Path.Combine(ZentazoPath.ZentazoFolderBase, "unzip");

        /// <summary>
        /// Keyed by string, so adding the same key twice through Dictionary.Add throws.
        /// </summary>
        Dictionary<string, FileTransferInfo> fileUsed = new Dictionary<string, FileTransferInfo>();
        Ordine ordPanel;
        int idPanel;
        System.Windows.Threading.DispatcherTimer dispatcherTimer = new System.Windows.Threading.DispatcherTimer();
        private BackgroundWorker _zipBGWorker;
        #endregion

        public bool GoToCarello { get; set; }

        public H5Main()
        {
            InitializeComponent();
            // Registered before the view models' Init calls and before any order method runs,
            // because CreaLibroNuovo reaches the cover picker through App.h5Main rather than
            // through this.
            App.h5Main = this;
            // Subscribed before the Home node is added, so the handler is already in place for any
            // update that adding it raises.
            App.NavigatoreVM.NavigatoreAggiornato += new EventHandler(NavigatoreVM_NavigatoreAggiornato);
            App.NavigatoreVM.AddNodo("Home", true);

            PopNotification.PlacementTarget = imgNotification;
            ((FrameworkElement)PopNotification.Parent).DataContext = Notifiche;

            App.CarrelloVM.Init(this);
            App.GadgetViewM.Init(this);
            App.BrowserViewM.Init(this);

            // The FTP mode setting is copied into the static Utility flag, and the two radio
            // buttons are set as exact opposites so one of them is always checked.
            Utility.FTPPassiveMode = App.MySettings.FTPPassiveMode;
            ftpmodepassive.IsChecked = Utility.FTPPassiveMode;
            ftpmodeattive.IsChecked = !Utility.FTPPassiveMode;

            // Only the text up to the first '»' is shown, with the separator added back. For
            // example, "Consegna in 5 giorni » dettagli" becomes "Consegna in 5 giorni »". A link
            // with no '»' leaves tbTempi unchanged.
            string tempiConsegna = App.storeViewModel.LinksSilver.GetLink("TempiConsegna");
            if (tempiConsegna != "" && tempiConsegna.Contains("»"))
            {
                tbTempi.Text = tempiConsegna.Split(new char[] { '»' })[0] + "»";
            }

            // The link is fetched a second time here; an empty link hides the delivery-times
            // button whatever tbTempi holds.
            btempi.Visibility = App.storeViewModel.LinksSilver.GetLink("TempiConsegna") == "" ? Visibility.Collapsed : Visibility.Visible;

            // The privacy button starts hidden and is shown only while the ReadPrivacy setting is
            // false.
            bPrivacy.Visibility = Visibility.Collapsed;
            if (!App.MySettings.ReadPrivacy)
            {
                bPrivacy.Visibility = Visibility.Visible;
            }

            acMode.Visibility = Visibility.Collapsed;
            // The mode is forced to User just before the switch, so acUser is the radio button
            // that ends up checked.
            App.MySettings.AutoComposizioneMode = Manager.Settings.AutoComposizioneModes.User;
            menuModOrd.Visibility = Visibility.Visible;

            switch (App.MySettings.AutoComposizioneMode)
            {
                case Manager.Settings.AutoComposizioneModes.CreatoXTe:
                    acCreatoxte.IsChecked = true;
                    break;
                case Manager.Settings.AutoComposizioneModes.User:
                    acUser.IsChecked = true;
                    break;
            }

            // The FTP radio choice follows App.FTPActive, and Utility.ForzaFTP is set to a fixed
            // non-empty value only in the FTP case. It is emptied again further down when
            // App.IsBrivobex is set.
            if (App.FTPActive)
            {
                httptransfer.IsChecked = false;
                ftptransfer.IsChecked = true;
                Utility.ForzaFTP = "508";
            }
            else
            {
                httptransfer.IsChecked = true;
                ftptransfer.IsChecked = false;
                Utility.ForzaFTP = "";
            }

            // Each top-level MenuItem is keyed by its Name, or by its Header text when Name is
            // empty. Only keys not yet in App.SilverMenu are added, so entries already there keep
            // their Enabled, Visible and SvuotaCarrello values. Items that are not MenuItem, such
            // as separators, are skipped.
            foreach (object item in MenuPrincipale.Items)
            {
                if (item is MenuItem)
                {
                    string nomeMenu = ((MenuItem)item).Name.ToString();
                    if (nomeMenu == "")
                    {
                        nomeMenu = ((MenuItem)item).Header.ToString();
                    }

                    if (!App.SilverMenu.ContainsKey(nomeMenu))
                    {
                        App.SilverMenu.Add(nomeMenu, new SilverMenuItem() { Name = nomeMenu, Enabled = true, SvuotaCarrello = false, Visible = true });
                    }
                }
            }

            bypassproxy.Header = "Non usare impostazioni proxy";
            // The existence of a marker file named "bypassproxy" in the base folder decides which
            // header the proxy toggle shows; the file's content is not read.
            if (File.Exists(Path.Combine(ZentazoPath.ZentazoFolderBase, "bypassproxy")))
            {
                bypassproxy.Header = "Usa impostazioni proxy";
            }

            if (App.IsServer)
            {
                btServerTool.Visibility = Visibility.Visible;
            }
            else
            {
                btServerTool.Visibility = Visibility.Collapsed;
            }

            if (App.IsBrivobex)
            {
                btPromo.Visibility = Visibility.Collapsed;
                ftptransfer.Visibility = Visibility.Collapsed;
                Utility.ForzaFTP = "";
                Icon = ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/brivobex128x128.ico");
            }

            // CorrezioneMenu values 0, 1 and 2 each check one of three radio buttons; any other
            // value leaves all three unchecked.
            rbCr1.IsChecked = App.MySettings.CorrezioneMenu == 0;
            rbCr2.IsChecked = App.MySettings.CorrezioneMenu == 1;
            rbCr3.IsChecked = App.MySettings.CorrezioneMenu == 2;

            brdServer.Visibility = Visibility.Collapsed;
            btcopertine.Visibility = Visibility.Collapsed;

            // Both branches set the window Title and show exactly one of the two top images, so
            // the header always matches the mode chosen here.
            if (App.IsBrivobex)
            {
                tbChat.Visibility = Visibility.Collapsed;
                tbAttPromo.Visibility = Visibility.Collapsed;
                tbCheckPromoAtt.Visibility = Visibility.Collapsed;
                tbSito.Visibility = Visibility.Collapsed;
                brivobexImgTop.Visibility = Visibility.Visible;
                pyImgTop.Visibility = Visibility.Collapsed;
                Title = "BRIVOBEX SILVER";
                pyChat.Visibility = Visibility.Collapsed;
            }
            else
            {
                brivobexImgTop.Visibility = Visibility.Collapsed;
                pyImgTop.Visibility = Visibility.Visible;
                Title = "JALRETIX SILVER";
            }

            // The DataContext is assigned before InizializzazioniVisuali runs, so that method
            // already sees App.mainViewModel as the window's data.
            this.DataContext = App.mainViewModel;
            InizializzazioniVisuali();

            // Handlers are attached before the forced check below, so the events of the first
            // check reach them.
            automaticUpdater1.DownloadingOrExtractingFailed += automaticUpdater1_DownloadingOrExtractingFailed;
            automaticUpdater1.CheckingFailed += automaticUpdater1_CheckingFailed;
            automaticUpdater1.UpdateAvailable += automaticUpdater1_UpdateAvailable;
            automaticUpdater1.ReadyToBeInstalled += automaticUpdater1_ReadyToBeInstalled;
            automaticUpdater1.ProgressChanged += automaticUpdater1_ProgressChanged;

            automaticUpdater1.Translation.AlreadyUpToDate = "Il software è già aggiornato";
            automaticUpdater1.Translation.ChangesInVersion = "Cambiamenti in questa versione";
            automaticUpdater1.Translation.Checking = "Sto controllando la disponibilità di aggiornamenti";
            automaticUpdater1.Translation.CheckForUpdatesMenu = "Aggiorna software";
            automaticUpdater1.Translation.Downloading = "Sto scaricando l'aggiornamento";
            automaticUpdater1.Translation.Extracting = "Sto estraendo l'aggiornamento";
            automaticUpdater1.Translation.UpdateAvailable = "E' disponibile un aggiornamento";
            automaticUpdater1.Translation.UpdateFailed = "Update fallito";
            automaticUpdater1.Translation.UpdateNowButton = "Aggiorna adesso";
            automaticUpdater1.Translation.InstallOnNextStart = "L'aggiornamento verrà installato al prossimo riavvio";
            automaticUpdater1.Translation.SuccessfullyUpdated = "L'aggiornamento è stato installato correttamente";
            // Linking the updater to updSoftware lets that menu item show the update state and
            // start checks.
            automaticUpdater1.MenuItem = updSoftware;

            // Errors from reading the version or from starting the update check are only traced,
            // so the constructor goes on and the window still opens.
            try
            {
                tbVersione.Text = "Versione: " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                automaticUpdater1.UpdateType = wyDay.Controls.UpdateType.CheckAndDownload;
                // A check is forced only when the updater is idle; if a step is already in
                // progress, the running step is left alone.
                if (automaticUpdater1.UpdateStepOn == wyDay.Controls.UpdateStepOn.Nothing)
                {
                    automaticUpdater1.ForceCheckForUpdate(true);
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError("Errore H5Main costruttore: " + ex.Message);
                Trace.WriteLine(ex);
            }

            // The list is cleared, then filled with the distinct font families found in the
            // embedded resources/fontfoil folder. The Contains test stops a family from being
            // added twice when several of its typefaces, such as bold and italic, are found.
            Utility.FontFoilEmbedded.Clear();
            foreach (Typeface typeface in Fonts.GetTypefaces(new Uri("pack://application:,,,/"), "./resources/fontfoil/"))
            {
                if (!Utility.FontFoilEmbedded.Contains(typeface.FontFamily))
                {
                    Utility.FontFoilEmbedded.Add(typeface.FontFamily);
                }
            }

            // Loaded is attached last, so H5Main_Loaded runs only after all of the setup above has
            // finished.
            this.Loaded += new RoutedEventHandler(H5Main_Loaded);
        }

        /// <summary>
        /// Routes a product chosen in the store. Composer gadgets and non-standard formats go to
        /// CreaNuovoOrdine, and web gadgets open the gadget view. Standard formats become an
        /// EasyComposer order that goes straight into the cart.
        /// </summary>
        private void CreaLibroNuovo(EventArgsSceltaComposer e)
        {
            // The cover picker is reset for a new order only when it exists and already has a
            // DataContext; otherwise it is left as it is.
            if (App.h5Main.sceltaCopertine != null
                && App.h5Main.sceltaCopertine.DataContext != null)
            {
                App.h5Main.sceltaCopertine.InitNuovoOrdine();
            }

            if (e.Formato.ItemInfo.IsComposerGadget)
            {
                this.CreaNuovoOrdine(e);

                return;
            }

            if (e.Formato.ItemInfo.IsGadgetWeb)
            {
                ShowGadgets();
                App.GadgetViewM.Go(e.Formato);

                return;
            }

            if (e.Formato.ItemInfo.FormatoType == TipoFormato.Standard)
            {
                Ordine ord = this.InitH5MIProduct(e.Formato.ItemInfo);
                ord.TypeComposer = TipoComposer.EasyComposer;

                // An order the cart already holds is neither added again nor followed by showing
                // the cart. When AddAlCarrello returns false, the method stops before the cart is
                // shown.
                if (!App.CarrelloVM.IsOrdinePresent(ord))
                {
                    if (!this.AddAlCarrello(ord, true))
                    {
                        return;
                    }

                    ShowCarrello();
                }
            }
            else
            {
                this.CreaNuovoOrdine(e);
            }
        }

        /// <summary>
        /// For the EasyComposer, a format node with a cover child opens the cover picker, or the
        /// box picker when a cover order is already pending. A format node with a frame child opens
        /// the frame picker. Otherwise, and always for WizardGriffe formats, the order is created
        /// at once. For the ScatolaComposer, a cover child opens the cover picker and otherwise the
        /// order is created. The "Lo creiamo noi" flow (FlussoCopertina) has its order created at once;
        /// ModificaLibro opens LoCreiamoNoiComposer for it, where cover and box are chosen. Any other
        /// composer does nothing.
        /// </summary>
        private void CreaNuovoOrdine(EventArgsSceltaComposer tipoComposer)
        {
            if (tipoComposer.Composer == TipoComposer.EasyComposer)
            {
                // Any one of the three cover child nodes is enough to treat the format as having a
                // cover choice.
                if (tipoComposer.Formato.NodoFormato.Nodes.FindChildByName("VarieCopertine") != null
                    || tipoComposer.Formato.NodoFormato.Nodes.FindChildByName("VarieCopertineNew") != null
                    || tipoComposer.Formato.NodoFormato.Nodes.FindChildByName("VarieCopertineFoil") != null)
                {
                    if (tipoComposer.Formato.ItemInfo.WizardGriffe)
                    {
                        this.CreaOrdine(tipoComposer.Formato, null, 0, null, 0, tipoComposer.Composer, null, 0);
                        return;
                    }

                    // A cover order still pending on App.ActiveOrdine means the cover step is
                    // done, so the box picker opens next.
                    if (App.ActiveOrdine.OrdineCopertina != null)
                    {
                        this.ShowSceltaScatole(tipoComposer.Formato.NodoFormato, ProvenienzaOrdine.Negozio);
                    }
                    else
                    {
                        this.ShowSceltaCopertine(tipoComposer.Formato.NodoFormato, ProvenienzaOrdine.Negozio);
                    }
                }
                else if (tipoComposer.Formato.NodoFormato.Nodes.FindChildByName("VarieCornici") != null)
                {
                    this.ShowSceltaCornici(tipoComposer.Formato.NodoFormato, ProvenienzaOrdine.Negozio);
                }
                else
                {
                    this.CreaOrdine(tipoComposer.Formato, null, 0, null, 0, tipoComposer.Composer, null, 0);
                }

            }
            else if (tipoComposer.Composer == TipoComposer.ScatolaComposer)
            {
                if (tipoComposer.Formato.NodoFormato.Nodes.FindChildByName("VarieCopertine") != null
                    || tipoComposer.Formato.NodoFormato.Nodes.FindChildByName("VarieCopertineNew") != null
                    || tipoComposer.Formato.NodoFormato.Nodes.FindChildByName("VarieCopertineFoil") != null)
                {
                    this.ShowSceltaCopertine(tipoComposer, ProvenienzaOrdine.Negozio);
                }
                else
                {
                    this.CreaOrdine(tipoComposer.Formato, null, 0, null, 0, tipoComposer.Composer, null, 0);
                }
            }
            else if (tipoComposer.Composer == TipoComposer.FlussoCopertina)
            {
                this.CreaOrdine(tipoComposer.Formato, null, 0, null, 0, tipoComposer.Composer, null, 0);
            }
        }

        /// <summary>
        /// Builds the order from the product's ItemInfo and copies the chosen theme and rotation.
        /// The pickers' choices go in, with null and 0 when a part is not used. The order is
        /// published as App.OrdineCreate before ModificaLibro opens it with index -1.
        /// </summary>
        public void CreaOrdine(ProductInfo prodotto, NodoValueFormatoInfo Copertina, int IDColoreCopertina, NodoValueFormatoInfo Valigia, int IDColoreValigia, TipoComposer tipoComposer, NodoValueFormatoInfo Cornice, int IDColoreCornice)
        {
            Ordine ord = this.InitH5MIProduct(prodotto.ItemInfo);

            ord.TemaSelezionato = prodotto.TemaSelezionato;
            ord.RuotaMisure = prodotto.RuotaMisureFormato;
            // The format's minimum copy count overrides the copy count only when it is above 1.
            // With NMinCopie 3 the order starts at 3 copies; with 0 or 1, NumeroCopie keeps the
            // value InitH5MIProduct gave it.
            if (prodotto.NodoFormato.NMinCopie > 1)
            {
                ord.NumeroCopie = prodotto.NodoFormato.NMinCopie;
            }

            ord.AssignCopertina(Copertina, IDColoreCopertina);
            ord.AssignValigia(Valigia, IDColoreValigia);
            ord.AssignCornice(Cornice, IDColoreCornice);
            ord.TypeComposer = tipoComposer;

            App.OrdineCreate = ord;
            this.ModificaLibro(ord, "", prodotto.ItemInfo.IsComposerGadget, -1);
        }

        /// <summary>
        /// Same setup as CreaOrdine, plus initials, dedication and the box and cover orders. It
        /// also moves the pending custom cover from App.ActiveOrdine onto the new order.
        /// </summary>
        public void CreaOrdineConScatola(ProductInfo prodotto, NodoValueFormatoInfo Copertina, int IDColoreCopertina, NodoValueFormatoInfo Valigia, int IDColoreValigia, TipoComposer tipoComposer, NodoValueFormatoInfo Cornice, int IDColoreCornice, Iniziali Iniziali, Dedica Dedica, Ordine Scatola = null, Ordine OrdineCopertina = null)
        {
            Ordine ord = this.InitH5MIProduct(prodotto.ItemInfo);

            ord.TemaSelezionato = prodotto.TemaSelezionato;
            ord.RuotaMisure = prodotto.RuotaMisureFormato;
            if (prodotto.NodoFormato.NMinCopie > 1)
            {
                ord.NumeroCopie = prodotto.NodoFormato.NMinCopie;
            }

            ord.AssignCopertina(Copertina, IDColoreCopertina);
            ord.AssignValigia(Valigia, IDColoreValigia);
            ord.AssignCornice(Cornice, IDColoreCornice);

            if (Iniziali != null)
            {
                // Initials are kept only when Exist is true and at least one name is non-empty.
                // Nome1 "A" with Nome2 "" is kept; otherwise, and when Iniziali is null, they are
                // reset to format 0 with empty names and type 0.
                if (Iniziali.Exist && (!string.IsNullOrEmpty(Iniziali.Nome1) || !string.IsNullOrEmpty(Iniziali.Nome2)))
                {
                    ord.AssignIniziali(Iniziali.IDFormato, Iniziali.Nome1, Iniziali.Nome2, Iniziali.TipologiaIniziali);
                }
                else
                {
                    ord.AssignIniziali(0, "", "", 0);
                }
            }
            else
            {
                ord.AssignIniziali(0, "", "", 0);
            }

            if (Dedica != null)
            {
                // The dedication is stored in serialized form, and an empty string stands for no
                // dedication.
                ord.AssignDedica(Dedica.Serialize());
            }
            else
            {
                ord.AssignDedica("");
            }
            ord.OrdineScatola = Scatola;
            ord.TypeComposer = tipoComposer;
            ord.OrdineCopertina = OrdineCopertina;

            // The new order keeps the cover order it was handed (null on the store's path).
            App.OrdineCreate = ord;
            // The custom cover must be copied before the lines below clear it, or the new order
            // would lose it. After clearing, a later CreaNuovoOrdine finds no pending cover order
            // and opens the cover picker rather than the box picker.
            ord.OrdineCopertinaPersonalizzata = App.ActiveOrdine.OrdineCopertinaPersonalizzata;

            App.ActiveOrdine.OrdineCopertina = null;
            App.ActiveOrdine.OrdineCopertinaPersonalizzata = null;

            this.ModificaLibro(ord, "", prodotto.ItemInfo.IsComposerGadget, -1);
        }

        /// <summary>
        /// Looks up the first store format whose number matches. If none matches, it tells the user
        /// and returns null, so callers must check for null. The order it returns is neither stored
        /// in App.OrdineCreate nor opened.
        /// </summary>
        public Ordine CreaOrdine(int formato)
        {
            ProductInfo pi = App.storeViewModel.AllFormati.Where(x => x.NodoFormato.Formato == formato).FirstOrDefault();
            if (pi == null)
            {
                MessageBox.Show(string.Format("Il formato di questo libro non è più presente nel nostro listino."), "Formato non presente", MessageBoxButton.OK);
                return null;
            }
            else
            {
                return InitH5MIProduct(pi.ItemInfo);
            }          
        }

        /// <summary>
        /// Same lookup as CreaOrdine(int) with no message box; it returns null when the format
        /// number is not in App.storeViewModel.AllFormati.
        /// </summary>
        public static ProductInfo GetInfo(int formato)
        {
            return App.storeViewModel.AllFormati.Where(x => x.NodoFormato.Formato == formato).FirstOrDefault();
        }
    }
}
