/*
 * A popup wizard that lets the user pick how a photo book is composed (classic, smart or
 * automatic), works out how many photos the chosen themes can hold, assigns page layouts and then
 * asks the host to build the book. OpenPopUpAutocomposizione resets the ComposerViewModel held as
 * DataContext and fades the control in. IDSchermata on that view model tracks the wizard step and
 * drives the back and forward buttons: 0 for the initial choice, 1 for Smart, 2 for the automatic
 * (EasyComposer) setup and 3 once the photo counts are computed. CalcolaFotoBoxTema loads the
 * theme models into tmAll and fills TemaSelezionatoAll. ShuffleTema then reworks that list before
 * CreaAutoComposizione_Click hands it to the downloader. When the download ends, or nothing needs
 * downloading, the popup closes, CreaAutoComposizioneClick is raised and a bubbling
 * SelectedTipoComposizione event reports the choice, while page and photo changes go to the host
 * through the bubbling WAClick event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using TorvoLin.ViewModel;
using CalroBex;
using CommonData;
using GarbeRel;
using System.Windows.Media;
using System.Windows.Input;
using TorvoLin.Manager;
using System.IO;

namespace TorvoLin.MyUserControl
{
    /// <summary>
    /// Interaction logic for wizardautocomposizione.xaml
    /// </summary>
    public partial class wizardautocomposizione : UserControl
    {
        /// <summary>
        /// Cache of page layouts keyed by the number of photo boxes they hold; AddTemaSelect fills
        /// it on first use and it lives as long as the control, so later shuffles reuse the loaded
        /// lists.
        /// </summary>
        Dictionary<int, ObservableCollection<LayOutElement>> Layouts = new Dictionary<int, ObservableCollection<LayOutElement>>();
        /// <summary>
        /// For each box count, the position of the layout last handed out from Layouts; ShuffleTema
        /// clears it so every shuffle restarts the rotation from the first layout.
        /// </summary>
        Dictionary<int, int> ActualLayoutIndex = new Dictionary<int, int>();

        /// <summary>
        /// Theme models loaded by CalcolaFotoBoxTema; ShuffleTema reads it, so CalcolaFotoBoxTema
        /// must have run before a composition is created.
        /// </summary>
        private ObservableCollection<TemaInfoModelli> tmAll;

        public wizardautocomposizione()
        {
            InitializeComponent();

            // Starts fully transparent; OpenPopUpAutocomposizione fades it in.
            Opacity = 0;

            // Every handler below casts DataContext to ComposerViewModel, so this object must
            // remain the data context for the control's lifetime.
            DataContext = new ComposerViewModel();

            // The theme browser binds to the shared store view model instead, where SelectedTema
            // and TemiComposer live.
            brdTemi.DataContext = App.storeViewModel;

            // When the graphics download finishes, downloader_EndDowload closes the popup and
            // hands off to the host.
            downloader.EndDowload += downloader_EndDowload;

            ((FrameworkElement)prodMode.Parent).Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Final step of a composition: hides the popup with a fade, raises
        /// CreaAutoComposizioneClick, then raises SelectedTipoComposizione, so hosts see the
        /// compose request before the type report. CreaAutoComposizione_Click starts either path
        /// into here only when CreaAutoComposizioneClick has a subscriber.
        /// </summary>
        private void downloader_EndDowload(object sender, EventArgs e)
        {
            ((FrameworkElement)Parent).Visibility = Visibility.Collapsed;

            DoubleAnimation animation = new DoubleAnimation();
            animation.Duration = new Duration(TimeSpan.FromMilliseconds(500));
            animation.From = 1;
            animation.To = 0;

            this.BeginAnimation(OpacityProperty, animation);

            CreaAutoComposizioneClick(this, new RoutedEventArgs());

            if (SelectedTipoComposizioneEvent != null) RaiseSelectedTipoComposizioneEvent(SelectedTipoComposizioneEvent);
        }

        #region COMPOSIZIONE AUTOMATICA

        /// <summary>
        /// Bubbling routed event that reports the chosen composition type, smart option and
        /// background to ancestors; it is raised whenever ClosePopUpAutocomposizione or
        /// downloader_EndDowload runs.
        /// </summary>
        public static readonly RoutedEvent SelectedTipoComposizioneEvent = EventManager.RegisterRoutedEvent("SelectedTipoComposizione", RoutingStrategy.Bubble, typeof(RoutedEventSelectedTipoComposizioneHandler), typeof(wizardautocomposizione));
        public event RoutedEventSelectedTipoComposizioneHandler SelectedTipoComposizione 
        {
            add { AddHandler(SelectedTipoComposizioneEvent, value); }
            remove { RemoveHandler(SelectedTipoComposizioneEvent, value); }
        }

        public delegate void RoutedEventSelectedTipoComposizioneHandler(object sender, RoutedEventSelectedTipoComposizioneEventArgs e);


        /// <summary>
        /// Bubbling routed event through which the wizard asks the host to add or remove photos or
        /// pages; afterwards the wizard re-reads NumPage and NumCop from the view model, as
        /// CalcolaFotoBoxTema does.
        /// </summary>
        public static readonly RoutedEvent WAClickEvent = EventManager.RegisterRoutedEvent("WAClick", RoutingStrategy.Bubble, typeof(RoutedEventClickHandler), typeof(wizardautocomposizione));
        public event RoutedEventClickHandler WAClick
        {
            add { AddHandler(WAClickEvent, value); }
            remove { RemoveHandler(WAClickEvent, value); }
        }
        public delegate void RoutedEventClickHandler(object sender, RoutedEventClickEventArgs e);

        /// <summary>
        /// Plain CLR event the host subscribes to in order to build the book;
        /// CreaAutoComposizione_Click does nothing unless it has a subscriber.
        /// </summary>
        public event RoutedEventHandler CreaAutoComposizioneClick;

        /// <summary>
        /// Only the title changes with the type; Automatica has no case of its own and gets the
        /// same title as the initial choice.
        /// </summary>
        void ShowAutocomposizione(TipiComposizione tipoComposizione = TipiComposizione.None)
        {
            switch (tipoComposizione)
            {
                case TipiComposizione.Smart :
                    txtTitolo.Text = "Tipo composizione Smart";
                    break;
                case TipiComposizione.EasyComposer:
                    txtTitolo.Text = "Tipo composizione Automatica";
                    break;
                default:
                    txtTitolo.Text = "Hai 3 modi per creare il tuo fotolibro";
                    break;
            }
        }

        /// <summary>
        /// Apre la maschera di composizione automatica 
        /// </summary>
        /// <param name="numcop">Numero di copertine presenti</param>
        /// <param name="numpage">Numero di pagine da inserire</param>
        /// <param name="numfoto">Numero di foto della sorgente</param>
        /// <param name="vis">Mode di visibilita dei pulsanti </param>
        public void OpenPopUpAutocomposizione(int numcop,int numpage, int numfoto, double pageratio, Visibility[] vis,StartAutomatico startAutomatico=StartAutomatico.None)
        {
            //Impostazioni iniziali
            downloader.Visibility = Visibility.Collapsed;


            // Navigation buttons stay hidden on the initial choice screen; the Normale start below
            // shows them again.
            bavanti.Visibility = Visibility.Hidden;
            bindietro.Visibility = Visibility.Hidden;

            ((ComposerViewModel)DataContext).PageRatio = pageratio;
            ((ComposerViewModel)DataContext).NumPage = numpage;
            ((ComposerViewModel)DataContext).NumCop = numcop;
            ((ComposerViewModel)DataContext).NumFotoSelect = numfoto;
            ((ComposerViewModel)DataContext).IDSchermata = 0;
            ((ComposerViewModel)DataContext).TipoComposizione = TipiComposizione.None;
            ((ComposerViewModel)DataContext).SmartComposerOption = SmartComposerOptions.None;
            ((ComposerViewModel)DataContext).SmartComposerBackground = null;

            // vis[0] drives the add-page button and vis[1] the delete-page button, which appears
            // only alongside add; vis[1] is read only when vis[0] is Visible, so a one-element
            // array is enough otherwise.
            BAddPage.Visibility = vis[0];
            if (BAddPage.Visibility == Visibility.Visible) 
                BEliminaPage.Visibility = vis[1];
            else
                BEliminaPage.Visibility = Visibility.Collapsed;

            //Determino la modalità   
            switch (startAutomatico)
            {
                // No preset mode: open on the initial choice of three composition modes, with
                // IDSchermata left at 0.
                case StartAutomatico.None:
                    ShowAutocomposizione();
                    break;
                // Skips the chooser and opens straight on the automatic (EasyComposer) step, just
                // as if the user had picked it.
                case StartAutomatico.Normale:
                    bindietro.Visibility = Visibility.Visible;
                    bavanti.Visibility = Visibility.Visible;
                    ((ComposerViewModel)DataContext).IDSchermata = 2;
                    ((ComposerViewModel)DataContext).TipoComposizione = TipiComposizione.EasyComposer;
                    ShowAutocomposizione(TipiComposizione.EasyComposer);
                    break;
                // One photo per page: selects the theme whose category matches case-insensitively,
                // computes the boxes and closes; the return skips the fade-in below. If no
                // category matches, SelectedTema is assigned null.
                case StartAutomatico.OnePage:
                    App.storeViewModel.SelectedTema = App.storeViewModel.TemiComposer.Where(x => x.NomeCat.ToLower() == "speciali - 1 foto per pagina").FirstOrDefault();
                    CalcolaFotoBoxTema();
                    ClosePopUpAutocomposizione();
                    return;
            }

            ((FrameworkElement)Parent).Visibility = System.Windows.Visibility.Visible;

            // Fade-in over 500 ms, matching the 500 ms fade-out used when closing.
            DoubleAnimation animation = new DoubleAnimation();
            animation.Duration = new Duration(TimeSpan.FromMilliseconds(500));
            animation.From = 0;
            animation.To = 1;
            this.BeginAnimation(OpacityProperty, animation);
        }

        /// <summary>
        /// Chiude la maschera di composizione attraverso un'animazione
        /// </summary>
        public void ClosePopUpAutocomposizione()
        {
            ((FrameworkElement)Parent).Visibility = Visibility.Collapsed;

            // The parent is hidden at once and the opacity animates back to 0, then the current
            // type is reported to ancestors.
            DoubleAnimation animation = new DoubleAnimation();
            animation.Duration = new Duration(TimeSpan.FromMilliseconds(500));
            animation.From = 1;
            animation.To = 0;
            this.BeginAnimation(OpacityProperty, animation);

            if (SelectedTipoComposizioneEvent != null) RaiseSelectedTipoComposizioneEvent(SelectedTipoComposizioneEvent);
        }

             /// <summary>
             /// Copies the type, smart option and background from the view model into the event
             /// args at raise time, so handlers see the values as they stand when the popup closes.
             /// </summary>
             void RaiseSelectedTipoComposizioneEvent(RoutedEvent e)
        {
            RoutedEventSelectedTipoComposizioneEventArgs roue = new RoutedEventSelectedTipoComposizioneEventArgs(e)
            {
                TipoComposizione = ((ComposerViewModel)DataContext).TipoComposizione,
                SmartComposerOption = ((ComposerViewModel)DataContext).SmartComposerOption,
                SmartComposerBackground = ((ComposerViewModel)DataContext).SmartComposerBackground
            };
            RaiseEvent(roue);
        }

        /// <summary>
        /// Wraps the requested operation in the args; WPF runs routed-event handlers synchronously
        /// inside RaiseEvent, which is what lets callers read updated counts right after raising.
        /// </summary>
        void RaiseWAClickEvent(RoutedEvent e, ClickOperations clickOperation)
        {
            RoutedEventClickEventArgs roue = new RoutedEventClickEventArgs(e)
            {
                ClickOperation = clickOperation
            };
            RaiseEvent(roue);
        }

        /// <summary>
        /// Gestisce il tipo di composizione da avviare
        /// </summary>
        private void BAutoComposer_Click(object sender, RoutedEventArgs e)
        {

            // Each choice starts with the navigation buttons hidden; the automatic and smart
            // choices show them again.
            bavanti.Visibility = Visibility.Hidden;
            bindietro.Visibility = Visibility.Hidden;

            //Automatica
            if (((mainbutton)sender).Title.ToLower() == "classica")
            {
                ((ComposerViewModel)DataContext).TipoComposizione = TipiComposizione.Automatica;
                ((ComposerViewModel)DataContext).IDSchermata = 0;
                // Classic maps to TipiComposizione.Automatica and needs no further step, so the
                // popup closes immediately and the type is reported.
                ShowAutocomposizione(TipiComposizione.Automatica);
                ClosePopUpAutocomposizione();
            }

            //Smart
            if (((mainbutton)sender).Title.ToLower() == "automatica")
            {
                // The "automatica" title maps to EasyComposer and moves to step 2, where the user
                // picks a theme.
                bindietro.Visibility = Visibility.Visible;
                bavanti.Visibility = Visibility.Visible;
                ((ComposerViewModel)DataContext).IDSchermata = 2;
                ((ComposerViewModel)DataContext).TipoComposizione = TipiComposizione.EasyComposer;
                ShowAutocomposizione(TipiComposizione.EasyComposer);
            }
            //Smart
            else if (((mainbutton)sender).Title.ToLower() == "smart")
            {
                // Smart resets the smart option to None and highlights the first option before
                // showing step 1.
                SetStatoOptionSmart(this.autocompsmart1);

                bindietro.Visibility = Visibility.Visible;
                bavanti.Visibility = Visibility.Visible;
                ((ComposerViewModel)DataContext).IDSchermata = 1;
                ((ComposerViewModel)DataContext).TipoComposizione = TipiComposizione.Smart;
                ShowAutocomposizione(TipiComposizione.Smart);
            }
        }

        //PER IL SISTEMA EASY
        void ShuffleTema()
        {
            // Rebuilds the page entries of TemaSelezionatoAll from the loaded themes and the
            // auto-composition mode; clearing the rotation state makes each shuffle hand out
            // layouts from the first one again.
            ActualLayoutIndex.Clear();

            //All'avvio ridimensiona la lista dei temi in base al numero di copertine che ci sono nell'album
            //se ci sono copertine la prima pagina è quella della copertina quindi non la devo cambiare. Se il numero di copertine è maggiore delle pagine scelte il tema viene inserito SOLO nelle copertine

            //Se è stato già generato era stata disegata anche la copertina, devo procedere a sostituire il tema solo alle altre pagine
            ((ComposerViewModel)DataContext).OpzioneComposer = ComposerViewModel.OpzioniComposer.None;

            // tmTmp collects the page entries that follow the covers; numberFotoCopertina ends up
            // as the box count of the last cover's first layout.
            List<TemaInfoModelli> tmTmp = new List<TemaInfoModelli>();
            int numberFotoCopertina = 0;

            Random r = new Random();

            //Non ci sono temi scelti Registro in maniera arbitaria 1 o 3 press
            if (tmAll.Count == 0)
            {
                // With no theme models, the special mode comes only from the selected theme's
                // name; any other name leaves SpecialMode as it was, and the pages are left to an
                // erase-all request.
                if (App.storeViewModel.SelectedTema.Nome == "1 foto per pagina")
                    ((ComposerViewModel)DataContext).SpecialMode = ComposerViewModel.SpecialModes.OnePhotoOnAllPage;
                if (App.storeViewModel.SelectedTema.Nome == "Adatta foto a pagina")
                    ((ComposerViewModel)DataContext).SpecialMode = ComposerViewModel.SpecialModes.OnePhotoInnerPage;

                ((ComposerViewModel)DataContext).SmartComposerOption = SmartComposerOptions.None;
                ((ComposerViewModel)DataContext).OpzioneComposer = ComposerViewModel.OpzioniComposer.EraseAll;
                return;
            }

            //copio le copertine nella lista appoggio
            for (int i = 0; i < ((ComposerViewModel)DataContext).TemaSelezionatoAll.Count; i++)
            {
                // Entries with an index below NumCop are covers and stay in place; everything
                // after them is copied to tmTmp.
                if (((ComposerViewModel)DataContext).NumCop > i)
                    numberFotoCopertina = ((ComposerViewModel)DataContext).TemaSelezionatoAll[i].Layouts[0].NumBox;
                else
                    tmTmp.Add(((ComposerViewModel)DataContext).TemaSelezionatoAll[i]);
            }

            //Se la lista è vuota popolo la lista dei temi con tutti i temi della categoria selezionata
            //Scelgo temi che hanno aree per pagina minore
            if ((tmTmp.Count == 0) && (App.MySettings.AutoComposizioneMode == Settings.AutoComposizioneModes.User))
            {
                // User mode with no preset pages: generate one entry per page, choosing a box
                // count for each so the total spreads the photos not placed on the cover.
                List<TemaInfoModelli> tm = tmAll.Where(x => x.Type == ModelliType.Composer).ToList();
                //Conto il numero di aree inserite per fare la media
                int areeMedia = numberFotoCopertina;
                int mediaIndice = 0;

                LayoutModel ly = new LayoutModel();
                // Example: 50 photos, 2 on the cover and 10 pages give numfotoaree = 48 / 10 = 4
                // per page and islimit = 48 - 40 = 8 leftover photos to spread.
                int numfotoaree = (((ComposerViewModel)DataContext).NumFotoSelect - numberFotoCopertina) / ((ComposerViewModel)DataContext).NumPage;
                int islimit = ((ComposerViewModel)DataContext).NumFotoSelect - numberFotoCopertina - (((ComposerViewModel)DataContext).NumPage * numfotoaree);
                int incr = numfotoaree;

                int increment = 0;
                int howIncrement = 0;
                int increpages = 0;
                int njump = 0;

                // Every page but the last gets a computed count; the last takes whatever photos
                // remain, below.
                for (int i = 0; i < ((ComposerViewModel)DataContext).NumPage - 1; i++)
                {
                    increpages = numfotoaree;

                    if (mediaIndice >= tm.Count) mediaIndice = 0;

                    // r.Next(10) draws 0 to 9; draws 1 to 4 start or close a swing, and a swing is
                    // forced when njump reaches 4, so runs of unchanged pages stay short.
                    int estrazione = r.Next(10);
                    //Aprovo 1 volta su 3 un incremento
                    if ((estrazione >= 1 && estrazione <= 4) || njump == 4)
                    {
                        // Swings come in pairs: the first sets a random offset of 0 to
                        // numfotoaree-1, negative for draws up to 3 and positive otherwise, and
                        // the next swing applies the opposite offset and clears it. Example:
                        // numfotoaree 4 and offset 3 drawn with estrazione 2 give one page 4-3 = 1
                        // and a later page 4+3 = 7, keeping the pair's total at 8.
                        if (increment == 0)
                        {
                            increment = r.Next(incr);
                            if (estrazione == 1 || estrazione <= 3) increment *= -1;
                            increpages = numfotoaree + increment;

                            // Keeps a swung page at no fewer than 1 box.
                            if (increpages <= 0)
                            {
                                increment = (numfotoaree - 1) * -1;
                                increpages = 1;
                            }
                        }
                        else
                        {
                            increpages = numfotoaree + (increment * -1);
                            increment = 0;
                        }

                        njump = 0;
                    }
                    njump++;

                    // Pages left at the base count take part of the leftover islimit: a draw of 0
                    // to 3 adds 1, 2, 3 or nothing, and only while at least one leftover photo
                    // would still remain. Example: islimit 8 and an extra of 3 give the page 4+3 =
                    // 7 and leave islimit at 5.
                    if (islimit > 0 && increpages == numfotoaree)
                    {
                        estrazione = r.Next(4);
                        int value = 0;

                        if (estrazione == 0)
                            value = 1;
                        else if (estrazione == 1)
                            value = 2;
                        else if (estrazione == 2)
                            value = 3;

                        if ((islimit - value) > 0)
                        {
                            increpages = numfotoaree + value;
                            islimit = islimit - value;
                        }
                    }

                    // Each page count is kept between 1 and 10 boxes before it joins the running
                    // total.
                    if (increpages == 0) increpages = 1;
                    if (increpages > 10) increpages = 10;

                    // areeMedia accumulates the boxes assigned so far, starting from the cover's
                    // boxes; AddTemaSelect returns the next theme index, which the check at the
                    // top of the loop wraps to 0 past the end of tm.
                    areeMedia += increpages;
                    mediaIndice = AddTemaSelect(tm, mediaIndice, ly, increpages);
                }

                //Evitiamo che ci siano troppi riquadri
                // foto totali - foto aree = foto in aere dell'ultima
                increpages = ((ComposerViewModel)DataContext).NumFotoSelect - areeMedia;
                //Se una pagina ha + di 10 foto va in crash
                if (increpages <= 0) increpages = 1;
                // The last page gets the photos not yet assigned, kept within 1 to 10. Example
                // continued: if the first nine pages took 36 boxes, 50 - (2 + 36) = 12 is cut to
                // 10.
                if (increpages > 10) increpages = 10;
                // Wraps the theme index here as well, because AddTemaSelect indexes its list
                // without checking bounds.
                if (mediaIndice >= tm.Count) mediaIndice = 0;
                mediaIndice = AddTemaSelect(tm, mediaIndice, ly, increpages);
                ((ComposerViewModel)DataContext).SmartComposerOption = SmartComposerOptions.OmbraConBordo;
                ((ComposerViewModel)DataContext).OpzioneComposer = ComposerViewModel.OpzioniComposer.EraseAll;

                int pagecount = 0;
                foreach (TemaInfoModelli tmi in ((ComposerViewModel)DataContext).TemaSelezionatoAll)
                {
                    pagecount += tmi.Layouts[0].NumBox;
                }


                return;

            }
            else
            {
                //altrimenti il tema viene scelto arbitrariamente
                int i = r.Next(tmAll.Where(x => x.Type == ModelliType.Composer).ToList().Count);
                // Otherwise the existing page entries are rotated: starting from a random index,
                // drawn over the count of Composer themes in tmAll but wrapped against tmTmp, each
                // page after the covers takes the next tmTmp entry. Example: three entries and a
                // draw of 1 give the order 1, 2, 0; a draw of 5 wraps to 0 at once.
                for (int p = ((ComposerViewModel)DataContext).NumCop; p < ((ComposerViewModel)DataContext).TemaSelezionatoAll.Count; p++)
                {
                    if (i >= tmTmp.Count)
                        i = 0;
                    ((ComposerViewModel)DataContext).TemaSelezionatoAll[p] = tmTmp[i];
                    i++;
                }
            }
        }

        /// <summary>
        /// Appends one page entry built from theme tmTmp[idTema], with a single layout of
        /// numbermedia boxes, and returns idTema + 1; the caller must keep idTema inside the list.
        /// Layouts are handed out in rotation per box count, so successive pages with the same
        /// count take successive layouts.
        /// </summary>
        private int AddTemaSelect(List<TemaInfoModelli> tmTmp,int idTema, LayoutModel lyModel, int numbermedia)
        {
            TemaInfoModelli tme = tmTmp[idTema];
            // The copy keeps the theme's graphic identity but starts with an empty layout list, so
            // none of the source theme's layouts are carried over.
            TemaInfoModelli tm = new TemaInfoModelli { IDGrafica = tme.IDGrafica, Grafica = tme.Grafica, Type = tme.Type, Layouts = new List<TemaLayout>() };
            string nomefile = "info.xml";
            // First request for this box count: load the page layouts for the current page ratio
            // and cache them.
            if (!Layouts.ContainsKey(numbermedia))
            {
                //carico tutti i layout di quella pagina
                lyModel.LoadLayout(((ComposerViewModel)DataContext).PageRatio, 0, 0, CalroBex.LayoutElement.ITypeLy.Pagina, "", numbermedia, false, false);
                Layouts.Add(numbermedia, new ObservableCollection<TorvoLin.ViewModel.LayOutElement>());
                for (int i = 0; i < lyModel.Layouts.Count - 1; i++)
                {
                    Layouts[numbermedia].Add(lyModel.Layouts[i]);
                }
            }

            // A new box count starts at -1 so the increment below hands out index 0 first; past
            // the end of the cached list the index wraps to 0.
            if (!ActualLayoutIndex.ContainsKey(numbermedia)) ActualLayoutIndex.Add(numbermedia, -1);

            ActualLayoutIndex[numbermedia]++;
            if (ActualLayoutIndex[numbermedia] >= Layouts[numbermedia].Count)
                ActualLayoutIndex[numbermedia] = 0;
            

            // Reloads the layouts and derives a layout file name from the chosen layout's source:
            // the "._5." and "._3." markers are collapsed and the extension becomes .xml; the loop
            // repeats while the result is still info.xml.
            while (nomefile=="info.xml")
            {
                lyModel.LoadLayout(((ComposerViewModel)DataContext).PageRatio, 0, 0, CalroBex.LayoutElement.ITypeLy.Pagina, "", numbermedia, false, false);

                FileInfo fn = new FileInfo(lyModel.Layouts[ActualLayoutIndex[numbermedia]].PathSource);
                nomefile = fn.Name.Replace("._5.", ".").Replace("._3.", ".").Replace(fn.Extension, ".xml");
            }


            // The layout is referenced by that name under the Preferiti folder, as a layout-type
            // FileDownloadInfo.
            tm.Layouts.Add(new TemaLayout() { NumBox = numbermedia, LayoutTema = new FileDownloadInfo() { TipoFile = SyncFileType.Layout, NomeFile = @"Preferiti\" + nomefile } });

            idTema++;

            ((ComposerViewModel)DataContext).TemaSelezionatoAll.Add(tm);
            return idTema;
        }

        /// <summary>
        /// 2 tipi di richiesta per il Selezione Autocomposizione : 
        /// - modalità smart :  chiudo la maschera
        /// - modalità automatica : calcolo le foto per i temi e passo allo step successivo
        /// </summary>
        void SelezionaAutoComposizione_Click(object sender, RoutedEventArgs e)
        {
            // Step 1 (Smart) has nothing to compute, so confirming closes the popup and reports
            // the type.
            if (((ComposerViewModel)DataContext).IDSchermata == 1)
            {
                ClosePopUpAutocomposizione();
            }
            // Step 2 (automatic): compute the boxes for the chosen theme and move to step 3, where
            // only the back button remains.
            if (((ComposerViewModel)DataContext).IDSchermata == 2)
            {
                CalcolaFotoBoxTema();
                bindietro.Visibility = Visibility.Visible;
                bavanti.Visibility = Visibility.Collapsed;
                ((ComposerViewModel)DataContext).IDSchermata = 3;
                ((ComposerViewModel)DataContext).TipoComposizione = TipiComposizione.EasyComposer;
            }
        }

        private void CalcolaFotoBoxTema()
        {
            // nbox becomes the minimum number of photos the result can hold and minbox, when
            // non-zero, the maximum; both go to AggiornaBoxTemi at the end.
            int nbox = 0;
            int minbox= 0;

            // Reloads the theme models on each call, replacing tmAll for the next ShuffleTema.
            tmAll = App.storeViewModel.LoadTmModelsCalculate();

            // No theme models: plan one photo per page and cover, asking the host for pages until
            // there are as many boxes as selected photos.
            if (tmAll.Count == 0)
            {
                // Chiamo il gestore delle pagine automatico 
                ((ComposerViewModel)DataContext).TemaSelezionatoAll = new List<TemaInfoModelli>();

                minbox = 0;
                nbox = ((ComposerViewModel)DataContext).NumPage + ((ComposerViewModel)DataContext).NumCop;
                // Example: 30 photos with 20 pages and 1 cover start at 21 boxes, and pages are
                // requested one at a time until the count reaches 30.
                while (((ComposerViewModel)DataContext).NumFotoSelect > nbox)
                {
                    int pastnbox = nbox;

                    if (WAClickEvent != null) RaiseWAClickEvent(WAClickEvent, ClickOperations.AddPageNoMessage);

                    // The count is re-read after the event, so a page counts only if a WAClick
                    // handler actually added one; an unchanged count ends the loop, with a warning
                    // only when photos are still left over.
                    nbox = ((ComposerViewModel)DataContext).NumPage + ((ComposerViewModel)DataContext).NumCop;

                    //caso in cui non ho più possibilià di aggiungere pagine
                    if (pastnbox == nbox)
                    {
                        //caso in  cui posso ancora inserire
                        if (((ComposerViewModel)DataContext).NumFotoSelect <= nbox) break;

                        //non ho foto sufficienti per non usarle tutte
                        MessageBox.Show("Il numero di foto selezionato è maggiore del numero di pagine a disposizione.\nNon potrò usare tutte le foto");
                        break;
                    }
                }
                // This path skips step 3: the popup closes and composition starts at once with the
                // planned pages.
                ClosePopUpAutocomposizione();
                //andiamo alla maschera dell'easy composer o le altre modalità
                CreaAutoComposizione_Click(bcrea, null);
            }
            else
            {
                // Otherwise rebuild the selected themes: when there are covers, the cover theme
                // goes first and its first layout's boxes start the count.
                if (((ComposerViewModel)DataContext).TemaSelezionatoAll == null)
                    ((ComposerViewModel)DataContext).TemaSelezionatoAll = new List<TemaInfoModelli>();

                ((ComposerViewModel)DataContext).TemaSelezionatoAll.Clear();
                if (((ComposerViewModel)DataContext).NumCop > 0)
                {
                    ((ComposerViewModel)DataContext).TemaSelezionatoAll.Add(tmAll.Where(x => x.Type == ModelliType.Cover).FirstOrDefault());
                    nbox = ((ComposerViewModel)DataContext).TemaSelezionatoAll[0].Layouts[0].NumBox;
                }


                //In base alla welcome pass decide quale composizione attuare
                //1 randomica altrimenti uguale per tutte le pagine
                if (App.MySettings.AutoComposizioneMode==Settings.AutoComposizioneModes.CreatoXTe)
                {
                    // Created-for-you mode: pages cycle through the Composer themes, and each full
                    // pass moves on to every theme's next layout; a theme with fewer layouts sends
                    // the layout index back to 0. Example: two themes and five pages give
                    // theme0/layout0, theme1/layout0, theme0/layout1, theme1/layout1,
                    // theme0/layout2, given at least three layouts in the first theme.
                    List<TemaInfoModelli> temiList = tmAll.Where(x => x.Type == ModelliType.Composer).ToList();
                    int tmaggiornato = 0;
                    int nbxmaggiornato = 0;
                    for (int i = 0; i < ((ComposerViewModel)DataContext).NumPage; i++)
                    {
                        if (tmaggiornato >= temiList.Count)
                        {
                            tmaggiornato = 0;
                            nbxmaggiornato++;
                        }
                        TemaInfoModelli tmTmp = temiList[tmaggiornato];

                        TemaInfoModelli tmAvanza = new TemaInfoModelli { IDGrafica = tmTmp.IDGrafica, Grafica = tmTmp.Grafica, Type = tmTmp.Type, Layouts = new List<TemaLayout>() };

                        //Se sono finiti i layout con nbxmaggiornato+1 riptiamo dai primi layout
                        if (nbxmaggiornato >= tmTmp.Layouts.Count) nbxmaggiornato = 0;

                        tmAvanza.Layouts.Add(tmTmp.Layouts[nbxmaggiornato]);
                        tmaggiornato++;

                        ((ComposerViewModel)DataContext).TemaSelezionatoAll.Add(tmAvanza);

                        // Each page adds its layout's box count, so nbox ends as the exact photo
                        // count while the maximum stays 0.
                        nbox += tmAvanza.Layouts[0].NumBox;
                    }
                }
                else if (App.MySettings.AutoComposizioneMode == Settings.AutoComposizioneModes.User)
                {
                    // User mode: ShuffleTema builds the pages later, so the range runs from one
                    // photo per page plus the cover up to eight per page. Example: 10 pages and a
                    // 2-box cover give 12 to 80.
                    nbox += ((ComposerViewModel)DataContext).NumPage;
                    minbox += ((ComposerViewModel)DataContext).NumPage * 8;
                }
            }


            
            AggiornaBoxTemi(nbox, minbox);
        }
        /// <summary>
        /// The clicked border's Tag picks which option is highlighted and is parsed as a
        /// SmartComposerOptions name, so each Tag must spell an enum member exactly. The option is
        /// set after SetStatoOptionSmart because that call resets it to None.
        /// </summary>
        private void autocompsmart1_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            //opzione smart

            if (((Border)sender).Tag.ToString() == "None")
                SetStatoOptionSmart(this.autocompsmart1);
            else if (((Border)sender).Tag.ToString() == "Bordo")
                SetStatoOptionSmart(this.autocompsmart2);
            else if (((Border)sender).Tag.ToString() == "Ombra")
                SetStatoOptionSmart(this.autocompsmart3);
            else if (((Border)sender).Tag.ToString() == "OmbraConBordo")
                SetStatoOptionSmart(this.autocompsmart4);


            ((ComposerViewModel)DataContext).SmartComposerOption = (SmartComposerOptions)Enum.Parse(typeof(SmartComposerOptions), ((FrameworkElement)sender).Tag.ToString());
        }

        /// <summary>
        /// Resets the option to None and the colour marker to the first swatch, then outlines only
        /// the given border in orange; callers set the real option afterwards.
        /// </summary>
        private void SetStatoOptionSmart(Border border)
        {
            ((ComposerViewModel)DataContext).SmartComposerOption = SmartComposerOptions.None;
            brdColorSelect.Margin = new Thickness(0, 0, 0, 0);

            autocompsmart1.BorderBrush = Brushes.Transparent;
            autocompsmart2.BorderBrush = Brushes.Transparent;
            autocompsmart3.BorderBrush = Brushes.Transparent;
            autocompsmart4.BorderBrush = Brushes.Transparent;
            border.BorderBrush = Brushes.Orange;
        }
        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The swatch's index in its StackPanel positions the marker at 45 pixels per swatch,
            // so the third swatch (index 2) gets a left margin of 90; its brush becomes the smart
            // background.
            int pos = ((StackPanel)((FrameworkElement)sender).Parent).Children.IndexOf((FrameworkElement)sender);
            brdColorSelect.Margin = new Thickness(pos * 45, 0, 0, 0);
            ((ComposerViewModel)DataContext).SmartComposerBackground = ((Border)sender).Background;
        }

        /// <summary>
        /// 2 modalità di richiesta per il pulsante : 
        /// - e' nella scelta del tipo di composizione o in modalità smart , ritorno alla schermata iniziale
        /// - e' in modalità selezione pagina , ritorno allo step precedente
        /// </summary>
        private void IndietroAutoComposizione_Click(object sender, RoutedEventArgs e)
        {
            // From steps 0 to 2, back returns to the initial choice; from step 3 it returns to the
            // automatic theme step.
            if (((ComposerViewModel)DataContext).IDSchermata <= 2)
            {
               
                txtTitolo.Text = "Hai 3 modi per creare il tuo fotolibro";
                ((ComposerViewModel)DataContext).IDSchermata = 0;
                bavanti.Visibility = Visibility.Hidden;
                bindietro.Visibility = Visibility.Hidden;
            }
            else if (((ComposerViewModel)DataContext).IDSchermata == 3)
            {
                bindietro.Visibility = Visibility.Visible;
                bavanti.Visibility = Visibility.Visible;
                ((ComposerViewModel)DataContext).IDSchermata = 2;
                ((ComposerViewModel)DataContext).TipoComposizione = TipiComposizione.EasyComposer;
                ShowAutocomposizione(TipiComposizione.EasyComposer);
            }
        }

        private void btnavanti_Click(object sender, RoutedEventArgs e)
        {

            // Moves the store's selected theme one forward and stays on the last one at the end;
            // if the selected theme is not in the list, IndexOf gives -1 and the first theme is
            // chosen.
            int ind = App.storeViewModel.TemiComposer.IndexOf(App.storeViewModel.SelectedTema);
            if (ind + 1 < App.storeViewModel.TemiComposer.Count) App.storeViewModel.SelectedTema = App.storeViewModel.TemiComposer[ind + 1];
            lbTemi.ScrollIntoView(lbTemi.SelectedItem);
        }

        private void btnindietro_Click(object sender, RoutedEventArgs e)
        {
            // Moves one back and stays on the first theme at the start; a theme not in the list
            // gives -1 and nothing changes.
            int ind = App.storeViewModel.TemiComposer.IndexOf(App.storeViewModel.SelectedTema);
            if (ind - 1 >= 0) App.storeViewModel.SelectedTema = App.storeViewModel.TemiComposer[ind - 1];
            lbTemi.ScrollIntoView(lbTemi.SelectedItem);
        }

        private void lbTemi_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Tag values "0" to "3" on the sender select add photo, delete photo, add page and delete
        /// page; any other Tag, or none, sends ClickOperations.None.
        /// </summary>
        private void WA_Click(object sender, RoutedEventArgs e)
        {
            ClickOperations clickOperation = ClickOperations.None;
            if (((FrameworkElement)sender).Tag != null)
            {
                if (((FrameworkElement)sender).Tag.ToString() == "0")
                    clickOperation = ClickOperations.AddFoto;
                if (((FrameworkElement)sender).Tag.ToString() == "1")
                    clickOperation = ClickOperations.DelFoto;
                if (((FrameworkElement)sender).Tag.ToString() == "2")
                    clickOperation = ClickOperations.AddPage;
                if (((FrameworkElement)sender).Tag.ToString() == "3")
                    clickOperation = ClickOperations.DelPage;
            }

            if (WAClickEvent != null)
            {
                RaiseWAClickEvent(WAClickEvent, clickOperation);
                // Page changes alter the photo range, so it is recomputed after the host has
                // handled the event; the view model then refreshes the auto-composition controls.
                if (clickOperation == ClickOperations.AddPage || clickOperation == ClickOperations.DelPage)
                {
                    CalcolaFotoBoxTema();
                }
                ((ComposerViewModel)DataContext).AggiornaControlliAutoComposizione();
            }


        }

        /// <summary>
        /// With no maximum (0), the range collapses to a single value and the maximum label is
        /// hidden.
        /// </summary>
        private void AggiornaBoxTemi(int minNumFoto, int maxNumFoto=0)
        {
            //Aggiorno il contantore delle foto
            if (maxNumFoto==0)
            {
                maxNumFoto = minNumFoto;
                txtFotoMax.Visibility = Visibility.Collapsed;
            } else
            {
                txtFotoMax.Visibility = Visibility.Visible;
            }

            ((ComposerViewModel)DataContext).NumFotoMin = minNumFoto;
            ((ComposerViewModel)DataContext).NumFotoMax = maxNumFoto;
        }

        /// <summary>
        /// Shuffles the pages, then downloads their graphics when there are any;
        /// downloader_EndDowload finishes the flow, either through the downloader's EndDowload or
        /// called directly when the list is empty.
        /// </summary>
        private void CreaAutoComposizione_Click(object sender, RoutedEventArgs e)
        {
            if (CreaAutoComposizioneClick != null)
            {

                ShuffleTema();

                if (((ComposerViewModel)DataContext).TemaSelezionatoAll.Count > 0)
                {
                    downloader.StartDowloadGrafiche(((ComposerViewModel)DataContext).TemaSelezionatoAll);
                }
                else
                {
                    downloader_EndDowload(sender, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Asks for one photo removal and refreshes the controls; unlike page changes, it does not
        /// recount the boxes.
        /// </summary>
        private void BElimina_Click(object sender, RoutedEventArgs e)
        {
            if (WAClickEvent != null)
                RaiseWAClickEvent(WAClickEvent, ClickOperations.DelFoto);

            ((ComposerViewModel)DataContext).AggiornaControlliAutoComposizione();
        }

        /// <summary>
        /// Acts only while the control is visible, so check-state changes made while it is hidden
        /// leave the saved mode alone; on step 3 the counts are recomputed for the new mode.
        /// </summary>
        private void toggleSwitch1_Checked(object sender, RoutedEventArgs e)
        {
            if (IsVisible)
            {
                App.MySettings.AutoComposizioneMode = Settings.AutoComposizioneModes.CreatoXTe;
                if (((ComposerViewModel)DataContext).IDSchermata == 3) CalcolaFotoBoxTema();
            }
        }

        /// <summary>
        /// Same as the checked handler, but switches to user mode.
        /// </summary>
        private void toggleSwitch1_Unchecked(object sender, RoutedEventArgs e)
        {
            if (IsVisible)
            {

                App.MySettings.AutoComposizioneMode = Settings.AutoComposizioneModes.User;
                if (((ComposerViewModel)DataContext).IDSchermata == 3) CalcolaFotoBoxTema();
            }
        }
        #endregion

    }
}
