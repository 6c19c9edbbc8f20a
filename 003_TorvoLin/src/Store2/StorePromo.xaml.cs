/*
 * Loads the signed-in user's active promotions into a bindable list, lets the user activate a
 * coupon-style promotion, and then starts composing the linked product in the cart, in the
 * fairy-tale wizard or in the browser. The constructor hides the wizard overlay and installs a
 * PromoAttiveVM as DataContext. LoadPromozioniAttive logs in, either on the calling thread or on a
 * thread-pool thread, and then calls PopolaPromozioniAttive. That method queues the fetch and the
 * list filling onto the page's dispatcher. PromoAttiva wraps one YPromozioni2 and derives
 * captions, visibilities and validity text from its category and fields. btnUtilizza_Click stores
 * the chosen product in selFormato, which the wizard's create callback reads later.
 */
namespace TorvoLin.Store2
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using CommonData;
    using TorvoLin.Manager;
    using TorvoLin.Store2.Services;
    using IxtaVo;
    using IxtaVo.SolviMex;
    using System.Collections.ObjectModel;
    using System.Windows.Threading;
    using CalroBex;
    /// <summary>
    /// Interaction logic for StorePromo.xaml
    /// </summary>
    public partial class StorePromo : Page
    {
        /// <summary>
        /// Frame that hosts this page; the back button navigates it back.
        /// </summary>
        private Frame StoreFrame;
        /// <summary>
        /// Product chosen by the last click on a row button; wizardfiaba_CreaFiabiaClick reads its
        /// IDFormato, and it is null when the format is not in the local catalogue.
        /// </summary>
        ProductInfo selFormato;

        /// <summary>
        /// Costruttore del catalogo promozioni
        /// </summary>
        /// <param name="storeFrame"></param>
        public StorePromo(Frame storeFrame)
        {
            // Must run before LoadPromozioniAttive, which sets the visibility of named elements
            // declared in the XAML.
            this.InitializeComponent();
            
            this.StoreFrame = storeFrame;

            // Carico le promozioni attive dell'utente
            LoadPromozioniAttive();
            // The wizard overlay starts hidden, with its parent collapsed from view and opacity at
            // 0, so showSuggerimento can fade it in from zero.
            hiddenSuggerimento(gridWizardFiaba);
            // Setting the view model after the load call still works: PopolaPromozioniAttive only
            // queues its work with Dispatcher.BeginInvoke, so the queued action runs after the
            // constructor returns. Without this assignment, the cast to PromoAttiveVM in that
            // action would yield null and the Clear call would throw.
            this.DataContext = new PromoAttiveVM();
        }

        /// <summary>
        /// Popola l'elenco delle promozioni attive dopo aver eseguito il login
        /// </summary>
        private void LoadPromozioniAttive()
        {
            // The buttons and the empty-list message stay hidden until the list is known.
            // PopolaPromozioniAttive shows the two buttons again, and shows the message when
            // nothing comes back.
            boShowPromo.Visibility = tbNoPromoAttive.Visibility = boAttivaPromo.Visibility = System.Windows.Visibility.Hidden;

            // Messaggio di avviso per il caricamento
            tbCaricamento.Visibility = System.Windows.Visibility.Visible;
            // Carico il catalogo dei formati per avere il frame da mostrare anche nelle promozioni se l'utente non è loggato
            App.storeViewModel.LoadFormati(false, false);


            // Verifico se l'utente è loggato
            if (App.MySettings.utenteManager.NeedInsertData())
            {

                // When user data must be entered, login runs interactively on this thread. If it
                // fails, the method returns with the loading text still visible and the buttons
                // still hidden.
                if (!App.h5Main.DoLogin(true))
                    return;

                // Popolo le promozioni
                PopolaPromozioniAttive();

            }
            else
            {
                // Popolo le promozioni
                ThreadPool.QueueUserWorkItem((callback) =>
                {
                    // Tento il login standard
                    if (ComunicazioniUtility.DoLogin(true, true, false, true))
                    {

                        // PopolaPromozioniAttive can be called from this pool thread because it
                        // does all its UI work inside an action queued on the page's dispatcher.
                        // If the login fails, nothing is populated.
                        PopolaPromozioniAttive();
                    }
                });
            }
        }

        /// <summary>
        /// Attiva la singola promozione
        /// </summary>
        /// <param name="promo"></param>
        /// <returns>true se la promozione è stata attivata</returns>
        private bool AttivaPromoCoupon(YPromozioni2 promo)
        {
            // Atttivo la promozione per l'utente
            CommonData.DatiUtente datiUtente = new CommonData.DatiUtente()
            {
                IDUtente = App.MySettings.utenteManager.GetIDUtente(),
                User = App.MySettings.utenteManager.GetUser(),
                Password = App.MySettings.utenteManager.GetPasswordCrypt(),
                EmailGoogle = App.MySettings.utenteManager.GetEmailGoogleCrypt(),
                NominativoGoogle = App.MySettings.utenteManager.GetNominativoGoogle()
            };


            // Sends the current credentials with the promotion's trimmed serial number and
            // activation code. The response carries a TypeResponse and the IDFormato of the
            // product unlocked by the promotion.
            TorvoLin.Manager.UtenteManager.ResponsePromozione oresponse = App.MySettings.utenteManager.AttiVaPromozione(datiUtente, promo.NumeroSeriale.Trim(), promo.CodiceAttiv.Trim());

            string msg = "";
            // NonValido returns false with no message. Attivato and AttivatoNonGoduto only choose
            // the message prefix. Any other response leaves msg empty and continues to the format
            // check.
            switch (oresponse.Response)
            {
                case TorvoLin.Manager.UtenteManager.ResponsePromozione.TypeResponse.NonValido:
                    return false;

                case TorvoLin.Manager.UtenteManager.ResponsePromozione.TypeResponse.Attivato:
                    msg = "Complimenti hai attivato la promo per";
                    break;

                case TorvoLin.Manager.UtenteManager.ResponsePromozione.TypeResponse.AttivatoNonGoduto:
                    msg = "Promo attiva per";
                    break;

            }

            // The method returns true only when IDFormato is positive and H5Main.GetInfo finds the
            // product. For example, an Attivato response with IDFormato 0 returns false and shows
            // no message.
            int IDFormato = oresponse.IDFormato;
            if (IDFormato > 0)
            {
                // Carico le informazioni del formato
                ProductInfo pInfo = TorvoLin.H5Main.GetInfo(IDFormato);
                if (pInfo == null)
                {
                    // The format ID is shown to the user so it can be quoted when reporting the
                    // failure.
                    MessageBox.Show("Attenzione il tuo codice ha generato un errore inaspettato.\nContatta la nostra assistenza e comunica questo codice: " + IDFormato.ToString());
                    return false;
                }
                // For example, prefix "Promo attiva per" and title "Fiaba" produce "Promo attiva
                // per FIABA".
                MessageBox.Show(msg + " " + pInfo.ItemInfo.Titolo.ToUpper(), "Info", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);

            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Popola l'elenco delle promozioni attive dell'utente
        /// </summary>
        private void PopolaPromozioniAttive()
        {
            // Scateno la chiamata in base thread per l'elenco
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                // Reaching this point means login succeeded, so the activation and show buttons
                // become usable.
                boAttivaPromo.Visibility = boShowPromo.Visibility = System.Windows.Visibility.Visible;
                // Carico la lista delle promozioni attive per l'utente
                 CommonData.DatiUtente datiUtente = new CommonData.DatiUtente()
                {
                    IDUtente = App.MySettings.utenteManager.GetIDUtente(),
                    User = App.MySettings.utenteManager.GetUser(),
                    Password = App.MySettings.utenteManager.GetPasswordCrypt(),
                    EmailGoogle = App.MySettings.utenteManager.GetEmailGoogleCrypt(),
                    NominativoGoogle = App.MySettings.utenteManager.GetNominativoGoogle()
                };
                // The same credentials are copied into the IxtaVo.SolviMex DatiUtente type that
                // GetPromozioniDiUtente takes.
                IxtaVo.SolviMex.DatiUtente du = new IxtaVo.SolviMex.DatiUtente()
                {
                    IDUtente = datiUtente.IDUtente,
                    User =datiUtente.User,
                    Password =datiUtente.Password ,
                    EmailGoogle = datiUtente.EmailGoogle,
                    NominativoGoogle =datiUtente.NominativoGoogle
                };
                // The list is cleared before refilling, so repeated calls replace the rows instead
                // of appending to them.
                YPromozioni2[] listapromo = IxtaVo.Utility.GetPromozioniDiUtente(App.MySettings.utenteManager.GetIDUtente(), du);
                (DataContext as PromoAttiveVM).PromoAttive.Clear();
                // A null result shows the same "no active promotions" message as an empty array.
                if (listapromo == null)
                {
                    tbNoPromoAttive.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    if (listapromo == null)
                        listapromo = new YPromozioni2[0];

                    // controllo se sono rimaste delle promozioni attive
                    if (listapromo.Count() == 0)
                    {
                        tbNoPromoAttive.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        // Loading text stays up while the rows are built. It is hidden again when
                        // the action ends, on every path.
                        tbCaricamento.Visibility = System.Windows.Visibility.Visible;

                        List<YPromozioni2> yPromoCancella = new List<YPromozioni2>();

                        // Popolo la lista delle promozioni
                        foreach (YPromozioni2 actpromo in listapromo)
                        {
                            // Possibilmente mostro il frame del formato fra gli asset caricati

                            FileDownloadInfo frameImage = null;
                            // Each row takes its product text from DescWeb, or from NomePromozione
                            // when DescWeb is null or empty. Inizio is filled only when the start
                            // date is later than now, and it is "" otherwise. That choice decides
                            // the Validita wording.
                            ProductInfo pInfo = App.storeViewModel.GetFormato(actpromo.IDFormato);
                            // The lookup uses the format catalogue loaded in LoadPromozioniAttive.
                            // When the format is found, its frame image is shown on the row.
                            // Otherwise ImgFrame stays null.
                            if (pInfo != null)
                            {
                                yPromoCancella.Add(actpromo);
                                frameImage = pInfo.ItemInfo.ImgFrame;
                            }
                            else
                            {
                                actpromo.Bruciato = 1;

                                yPromoCancella.Add(actpromo);
                            }
                            (DataContext as PromoAttiveVM).PromoAttive.Add(new PromoAttiva()
                            {
                                yPromo = actpromo,
                                Prodotto = !string.IsNullOrEmpty(actpromo.DescWeb) ?actpromo.DescWeb : actpromo.NomePromozione,
                                Titolo = actpromo.Descrizione1,
                                ImgFrame = frameImage,
                                IdFormato = actpromo.IDFormato,
                                Scadenza = actpromo.DataScadenzaPromo.ToShortDateString(),
                                Inizio = actpromo.DataStartPromo > DateTime.Now ? actpromo.DataStartPromo.ToShortDateString() : "",
                                Categoria = actpromo.Categoria
                            });
                        }
                    }
                }
                // Runs whether the list was null, empty or filled.
                tbCaricamento.Visibility = System.Windows.Visibility.Hidden;
            }));
        }

        private void imgBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // When the frame has no history, the click does nothing.
            if (StoreFrame.CanGoBack)
                StoreFrame.GoBack();
        }

        private void boShowPromo_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            

        }

        private void boAttivaPromo_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The app-relative path is passed unchanged to TServices.OpenBrowser.
            string url = "~/areaclienti/silver/attivapromo.aspx";
            TServices.OpenBrowser(true,url);

        }

        private void btnUtilizza_Click(object sender, RoutedEventArgs e)
        {
            // Composing starts for "Ordina" rows. For "Attiva" rows it starts only after a
            // successful activation and a Yes answer.
            bool bcreaformato = true;

            Button c =(Button)sender;
            // Each row button's DataContext is the PromoAttiva bound to that row.
            int idformato = (c.DataContext as PromoAttiva).yPromo.IDFormato; 
            this.selFormato = App.storeViewModel.GetFormato(idformato);

            // The branch is keyed on the caption from TestoTasto, which is " Attiva " while the
            // category contains "da attivare". Trim and ToLower make that caption equal "attiva".
            if (c.Content.ToString().Trim().ToLower() == "attiva")
            {
                bcreaformato = false;
                if (AttivaPromoCoupon((c.DataContext as PromoAttiva).yPromo))
                {
                    // After a successful activation the category is rewritten whatever the answer
                    // is. Replacing "da attivare" with "attiva" raises Categoria, so TestoTasto
                    // becomes " Ordina " and ShowCodicePromo collapses.
                    if (MessageBox.Show("Vuoi passare alla composizione del tuo prodotto", "Info", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Asterisk) == System.Windows.MessageBoxResult.Yes)
                        bcreaformato = true;
                    (c.DataContext as PromoAttiva).Categoria = (c.DataContext as PromoAttiva).Categoria.Replace("da attivare", "attiva");
                }
            }
            if (bcreaformato)
            {
                // When the format is missing from the local catalogue, composing moves to the web
                // page. For example, idformato 42 gives the query "idf=42".
                if (this.selFormato == null)
                {
                    string Page = @"default.aspx";
                    string queryparam = @"idf=" + idformato.ToString();
                    TorvoLin.Store2.Services.TServices.OpenBrowser(true, Page, queryparam);
                    return;
                }

                // Products with a fairy-tale wizard open the overlay first, and creation continues
                // in wizardfiaba_CreaFiabiaClick. All other products go straight to the cart with
                // TipoComposer.Normale.
                if (selFormato.ItemInfo.HasWizardFiaba)
                {
                    wzFiabe.InitWizard();
                   
                    showSuggerimento(gridWizardFiaba);
                }
                else
                {
                    App.storeViewModel.AggiungiCarrello(this.selFormato, TipoComposer.Normale, null);
                }
            }
                
            
        }

        private void AttivaPromozioni_Click(object sender, RoutedEventArgs e)
        {
            // Opens the promotion activation window, passing the main H5 instance.
            wpromozioni.Apri(App.h5Main);
        }

        private void Promozioni_Click(object sender, RoutedEventArgs e)
        {

            // The PROMO=0 parameter is part of the path string itself, and this call passes false
            // as the first argument to OpenBrowser, unlike the other browser calls here.
            string Page = @"~/promozioni/promozioni.aspx?PROMO=0";
            TServices.OpenBrowser(false, Page);
     
        }

        private void Page_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Mirrors the page's visibility into the store view model: Visible when shown,
            // Collapsed when hidden. The update is skipped while the view model does not exist
            // yet.
            if (App.storeViewModel != null)
                App.storeViewModel.PromozioniVisibili = ((bool)e.NewValue == true ? Visibility.Visible : Visibility.Collapsed);
        }

        #region Suggerimenti & Animazioni

        /// <summary>
        /// effetto standard Animazione visibilità layer people
        /// </summary>
        /// <param name="element"></param>
        private void showSuggerimento(FrameworkElement element)
        {
            (element.Parent as UIElement).Visibility = Visibility.Visible;

            // A new ScaleTransform replaces any existing RenderTransform on every call. The origin
            // at 0.5, 0.5 makes the element grow from its centre.
            ScaleTransform myScale = new ScaleTransform(1, 1, 1, 1);
            element.RenderTransformOrigin = new Point(0.5, 0.5);
            element.RenderTransform = myScale;
            DoubleAnimation daopacity = new DoubleAnimation();
            // Opacity goes from 0 to 1 over 250 ms while the scale goes from 0.5 to 1 over the
            // same time.
            daopacity.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 250));
            daopacity.From = 0;
            daopacity.To = 1;

            DoubleAnimation da = new DoubleAnimation();
            da.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 250));
            da.From = 0.5;
            da.To = 1;

            element.BeginAnimation(UIElement.OpacityProperty, daopacity);
            // One animation drives both axes, so the element grows evenly.
            element.RenderTransform.BeginAnimation(ScaleTransform.ScaleXProperty, da);
            element.RenderTransform.BeginAnimation(ScaleTransform.ScaleYProperty, da);
        }
        private void hiddenSuggerimento(FrameworkElement element)
        {
            (element.Parent as UIElement).Visibility = Visibility.Hidden;

            // Resets opacity so the next fade starts from transparent.
            element.Opacity = 0;
        }
        #endregion

        private void wizardfiaba_CreaFiabiaClick(object sender, RoutedEventArgs e)
        {
            hiddenSuggerimento(gridWizardFiaba);
            // The sender is the wizard's view model. It is kept on App so the book import and
            // later steps can read it.
            App.WizardFiabaViewModel = (TorvoLin.MyUserControl.wizardfiaba.WizardFiabaViewModel)sender;

            App.h5Main.ShowLibriSalvati(false, false, false);

            // selFormato was set to a non-null product by btnUtilizza_Click before the overlay was
            // shown. The saved-books view is opened before the wizard's file is imported.
            App.WizardFiabaViewModel.IDFormato = selFormato.ItemInfo.IDFormato;
            App.h5Main.ImportaLibro(App.WizardFiabaViewModel.File);
        }

        private void wizardfiaba_CloseFiabiaClick(object sender, RoutedEventArgs e)
        {
            // Closing the wizard only hides the overlay; selFormato keeps its value.
            hiddenSuggerimento(gridWizardFiaba);
        }
    }

    /// <summary>
    /// View model for the page; it exposes only the list of promotion rows.
    /// </summary>
    public class PromoAttiveVM : INotifyPropertyChanged
    {
        /// <summary>
        /// Created once and exposed without a setter, so bindings always see the same instance.
        /// Clear and Add on it refresh the list through ObservableCollection notifications.
        /// </summary>
        private ObservableCollection<PromoAttiva> promoattive = new ObservableCollection<PromoAttiva>();
        public ObservableCollection<PromoAttiva> PromoAttive
        {
            get
            {
                return promoattive;
            }

        }
        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChangedEvent(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }

    /// <summary>
    /// One promotion row. It keeps display values set by the page and derives the rest from yPromo
    /// and categoria.
    /// </summary>
    public class PromoAttiva : INotifyPropertyChanged
    {
        string titolo;
        /// <summary>
        /// Default category until the page assigns Categoria from the promotion.
        /// </summary>
        string categoria= "Offerte attive";
        string scadenza;
        string inizio;
        string prodotto;
        int idformato;
        FileDownloadInfo image;

        public YPromozioni2 yPromo
        {
            get;
            set;
        }
        
        public string Categoria
        {
            get
            {
                return categoria;
            }
            set
            {
                // Every property whose getter reads categoria is notified along with it, so the
                // caption and code visibility refresh after the click handler rewrites the
                // category.
                categoria = value;
                RaisePropertyChangedEvent("Categoria");
                RaisePropertyChangedEvent("ShowCodicePromo");
                RaisePropertyChangedEvent("NomePartner");
                RaisePropertyChangedEvent("ShowPartner");
                RaisePropertyChangedEvent("TestoTasto");
            }
        }

        public string Titolo
        {
            get
            {
                return titolo;
            }
            set
            {
                titolo = value;
                RaisePropertyChangedEvent("Titolo");
                RaisePropertyChangedEvent("SerialePromo");
                RaisePropertyChangedEvent("CodiceAttiv");
               
            }
        }

        public string NomePartner
        {
            get
            {
               // NomePartner, CodiceAttiv and SerialePromo read yPromo directly, so yPromo must be
               // set before any binding reads them. The page sets it in the row initializer.
               return yPromo.NomePartner;
            }
         
        }

        public string CodiceAttiv
        {
            get
            {
                return yPromo.CodiceAttiv;
            }

        }
        public string SerialePromo
        {
            get
            {
                return yPromo.NumeroSeriale;
            }

        }

        public Visibility ShowPartner
        {
            get
            {
                // Only an empty string collapses the partner; a null name returns Visible.
                if (NomePartner == "")
                    return Visibility.Collapsed;

                return Visibility.Visible;
              
            }
        }

        public Visibility ShowCodicePromo
        {
            get
            {
                // The check ignores case. For example, "Offerte da attivare" shows the code, and
                // "Offerte attiva" hides it.
                if (!categoria.ToLower().Contains("da attivare"))
                    return Visibility.Collapsed;

                return Visibility.Visible;
            }
        }
        public string TestoTasto
        {
            get
            {
                // The spaces pad the caption. btnUtilizza_Click trims and lowercases it before
                // comparing.
                if (!categoria.ToLower().Contains("da attivare"))
                    return " Ordina ";

                return " Attiva ";
            }
        }

        public Visibility ShowTastoOrdina
        {
            get
            {
                // The order button is shown only for the "jalretix silver" client type. The
                // comparison ignores case.
                if(yPromo.DesTipoClient.ToLower() != "jalretix silver")
                    return Visibility.Collapsed;

                return Visibility.Visible;
            }
        }

        public string DesTipoClient
        {
            get
            {
                // For that client type the text is empty. Otherwise it reads "solo per " followed
                // by the type, for example "solo per X" for DesTipoClient "X".
                if (yPromo.DesTipoClient.ToLower() == "jalretix silver")
                    return "";
                
                return "solo per " + yPromo.DesTipoClient;
            }
           
        }

        public string Prodotto
        {
            get
            {
                return prodotto;
            }
            set
            {
                prodotto = value;
                RaisePropertyChangedEvent("Prodotto");
            }
        }
     
    

        public string Scadenza
        {
            get
            {
                return scadenza;
            }
            set
            {
                // Validita is built from scadenza, so it is notified too.
                scadenza = value;
                RaisePropertyChangedEvent("Scadenza");
                RaisePropertyChangedEvent("Validita");
            }
        }

        public string Inizio
        {
            get
            {
                return inizio;
            }
            set
            {
                // Validita depends on inizio as well, so it is notified too.
                inizio = value;
                RaisePropertyChangedEvent("Inizio");
                RaisePropertyChangedEvent("Validita");
            }
        }

        public string Validita
        {
            get
            {
                if (inizio == "")
                    return string.Format("Scadenza: {0}", scadenza);

                return string.Format("Valida dal {0} al {1}", inizio, scadenza);
            }
        }
        public FileDownloadInfo ImgFrame
        {
            get
            {
                return image;
            }
            set
            {
                image = value;
                RaisePropertyChangedEvent("ImgFrame");
            }
        }

        public int IdFormato
        {
            get
            {
                return idformato;
            }
            set
            {
                idformato = value;
                RaisePropertyChangedEvent("IdFormato");
            }
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Shared helper behind every setter's change notifications. It does nothing when no
        /// handler is attached.
        /// </summary>
        private void RaisePropertyChangedEvent(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
