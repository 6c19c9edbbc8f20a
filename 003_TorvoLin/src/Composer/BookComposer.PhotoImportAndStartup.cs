/*
 * Handles photo import and first-render setup for the book composer window. AddFotoToComposer runs
 * the modal LoadFoto dialog. It then turns each newly loaded file into a PhotoBrowser entry, with
 * a capture date and colour profile, in the FotosVM bound to tabFoto. Afterwards it opens
 * whichever wizard or prompt fits the product and whether this was the first import.
 * Window_ContentRendered collects the embedded fonts, sizes the page area, wires the
 * ElementManager events to handlers in this class and sets menu visibility by product type. The
 * ticket-theme and design wizards are created on first use and reused, and their apply and cancel
 * events come back through the handlers here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using CommonData;
using FolderBrowser;
using CalroBex;
using CalroBex.LibriElement;
using TorvoLin.Manager;
using FxTool.DataModel;
using FxTool;
using System.Windows.Automation;
using ImageUtility;
using System.Windows.Automation.Peers;
using System.Windows.Interop;
using System.Collections.Concurrent;
using WPFFolderBrowser;
using PatternGenerator;
using ImageMagick;
using TorvoLin.MyUserControl;
using GarbeRel;
using System.Net.Sockets;
using System.Windows.Media.TextFormatting;
using TorvoLin.ViewModel;



namespace TorvoLin.Composer
{
    public partial class BookComposer: System.Windows.Window
    {

        #region Routines Fotos

        /// <summary>
        /// Aggiunge le immagini all'elenco delle foto (listbox) 
        /// dalle ordinatore o dal percorso indicato, facendo resize se necessario
        /// </summary>
        /// <param name="ls">Elenco di immagini da aggiungere</param>
        /// 

        private void AddFotoToComposer(List<string> ls,bool invisibile,bool forcenothumb = false,string Categoria="")
        {
            // LoadFoto is shown modally, so everything below runs only after the dialog closes and
            // lf.FotoLoaded holds the files it produced; the list and the invisibile flag are
            // passed to it unchanged.
            LoadFoto lf = new LoadFoto(ls, invisibile);
            lf.ShowDialog();
            // Assisted composition is turned on for every import; the photo-frame and gadget path
            // near the end of the method turns it off again.
            AttivataComposizioneAssistita = true;

            bnoass.Visibility = Visibility.Collapsed;
            bass.Visibility = Visibility.Collapsed;

            // The help banner appears unless the remembered setting for CB00002 has NoAvviso set;
            // it then fades in over 500 ms from opacity 0 to 1 and the instructions panel is shown
            // as well.
            if (!(Remembermanager.GetRemember(CB00002.Name).NoAvviso))
            {
                brdChiediHelp.Visibility = Visibility.Visible;
                DoubleAnimation da = new DoubleAnimation();
                da.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 500));
                da.From = 0;
                da.To = 1;
                (brdChiediHelp.Child as Border).BeginAnimation(OpacityProperty, da);
                gistruzioni.Visibility = Visibility.Visible;
            }

            // index starts at the number of photos already listed, so new photos continue the
            // numbering: with 5 listed and 3 new ones, they get IndexPhoto 6, 7 and 8.
            int index = (tabFoto.DataContext as FotosVM).Fotos.Count;
            try
            {
                // The current list is written to listaFoto.xml before any new photo is added; any
                // failure is swallowed so the import still goes on.
                FotosManager.SerializeFoto(Path.Combine(OrdineLibro.DirectoryBase, "listaFoto.xml"),
                    (tabFoto.DataContext as FotosVM), null);
            }
            catch (Exception)
            {
            }

            // Reading the file just written gives the photo count before this import; countbefore
            // 0 marks a first import and gates the wizards opened after the loop.
            int countbefore = FotosManager.GetFoto(Path.Combine(OrdineLibro.DirectoryBase, "listaFoto.xml")).Count;

            cbNascondiFoto.IsChecked = Libro.NascondiFotoUsate;

            txtProgress.Text = "Load foto...";

            pbProgress.Padre = grdProgress;
            // Input to the window is blocked and the progress bar shown only for a visible import;
            // hit testing is restored after the loop in both cases.
            if (!invisibile)
            {
                this.IsHitTestVisible = false;
                pbProgress.Visualizza(Visibility.Visible);
            }

            pbProgress.Value = 0;
            // The bar advances one step per loaded file, skipped duplicates included, so it
            // reaches its maximum even when some files are not added.
            pbProgress.Maximum = lf.FotoLoaded.Count;

            foreach (FotoElement item in lf.FotoLoaded)
            {
                pbProgress.PerformStep();

                // A file whose FullPath is already in the list is skipped, so importing the same
                // files again adds nothing and does not advance index.
                if ((tabFoto.DataContext as FotosVM).Fotos.FirstOrDefault(
                    x => x.FullPath == item.FullPath) == null)
                {
                    index += 1;

                    PhotoBrowser pb;

                    // If building the entry with PathShow throws, it is built again with FullPath
                    // as the display path.
                    try
                    {
                        pb = new PhotoBrowser
                        {
                            Categoria = Categoria,
                            Loading = false,
                            DimThumb = 80,
                            FullPath = item.FullPath,
                            ShowPath = item.PathShow,
                        };
                    }
                    catch
                    {
                        pb = new PhotoBrowser
                        {
                            Categoria = Categoria,
                            Loading = false,
                            DimThumb = 80,
                            FullPath = item.FullPath,
                            ShowPath = item.FullPath,
                        };

                    }


                    pb.IndexPhoto = index;

                    // data stays empty until a capture date is found; an empty value after the
                    // EXIF steps switches to the file creation time.
                    string data = "";

                    try
                    {
                        if (pb.FullPath != "")
                        {
                            try
                            {
                                // Any exception while reading EXIF, including an unreadable file,
                                // leaves data empty and so selects the creation-time fallback.
                                ExifManager.ExifTagCollection exif =
                                    new ExifManager.ExifTagCollection(pb.FullPath);
                                if (exif != null && exif.Count() > 0)
                                {
                                    // tag EXIF DateTime
                                    ExifManager.ExifTag etag = exif[306];
                                    if (etag != null)
                                    {
                                        data = etag.Value.ToString();

                                        // The EXIF value is expected as year:month:day
                                        // hour:minute:second, so splitting on colon and space
                                        // gives up to six numeric pieces; missing or non-numeric
                                        // pieces stay 0.
                                        string[] pezzi = data.Split(':', ' ');

                                        int anno = 0;
                                        if (pezzi.Length > 0) int.TryParse(pezzi[0], out anno);

                                        int mese = 0;
                                        if (pezzi.Length > 1) int.TryParse(pezzi[1], out mese);

                                        int giorno = 0;
                                        if (pezzi.Length > 2) int.TryParse(pezzi[2], out giorno);

                                        int ore = 0;
                                        if (pezzi.Length > 3) int.TryParse(pezzi[3], out ore);

                                        int minuti = 0;
                                        if (pezzi.Length > 4) int.TryParse(pezzi[4], out minuti);

                                        int secondi = 0;
                                        if (pezzi.Length > 5) int.TryParse(pezzi[5], out secondi);

                                        // Reformatting happens only when year, month and day are
                                        // all positive; otherwise data keeps the EXIF text as
                                        // read. Out-of-range parts, such as a month of 13, make
                                        // the DateTime constructor throw and reset data to empty.
                                        if (anno > 0 && mese > 0 && giorno > 0)
                                        {
                                            try
                                            {
                                                DateTime dtFormat = new DateTime(anno,
                                                  mese,
                                                  giorno,
                                                  ore,
                                                  minuti,
                                                  secondi);

                                                // "dddd" writes the weekday name and "/" is the
                                                // culture's date separator, so this text depends on
                                                // the current culture.
                                                data = dtFormat.ToString("dddd dd/MM/yyyy HH:mm:ss");
                                            }
                                            catch
                                            {
                                                data = "";
                                            }
                                        }

                                    }

                                }
                            }
                            catch
                            {
                                data = "";
                            }
                        }
                    }
                    catch
                    {
                        data = "";
                    }

                    if (data == "")
                    {
                        // Uses the same format as the EXIF path, so both sources give comparable
                        // text in pb.Data.
                        data = new FileInfo(pb.FullPath).CreationTime.ToString("dddd dd/MM/yyyy HH:mm:ss");
                    }

                    pb.Data = data;

                    try
                    {
                        // Magick.NET reads the image. The description of an embedded colour
                        // profile is preferred, otherwise the colour space name is used, and the
                        // image is disposed as soon as the value is taken.
                        using (MagickImage m = new MagickImage(pb.FullPath))
                        {
                            pb.ProfiloColore = m.GetColorProfile() != null
                                ? m.GetColorProfile().Description
                                : m.ColorSpace.ToString();

                        }
                    }
                    catch
                    {
                        // Any read failure here, and an empty profile description just below, both
                        // end up as "sRGB".
                        pb.ProfiloColore = "sRGB";
                    }

                    if (pb.ProfiloColore == "")
                        pb.ProfiloColore = "sRGB";

                    // forcenothumb is passed through to the photo load; the entry joins the bound
                    // list only after its date and colour profile are set.
                    pb.LoadFoto(true, false, forcenothumb);

                    (tabFoto.DataContext as FotosVM).Fotos.Add(pb);



                }
            }
            this.IsHitTestVisible = true;
            pbProgress.Visualizza(Visibility.Collapsed);

            /* apertura automatica wizard per calendario */
            if(Libro.IsCalendario && countbefore == 0)
            {
                // Reached only on the first import into a calendar. When neither wizard flag is
                // set, the branch below places photos directly instead of opening a wizard.
                if (wizardcalendario || wizardcalendarioscl)
                {
                    // The BRIVOBEX wizard takes precedence: the standard calendar wizard shows only
                    // when BRIVOBEX is off.
                    if (wizardcalendario && !wizardcalendarioscl)
                    {
                        brdCalendariWizard.Visibility = Visibility.Visible;
                    }
                    if (wizardcalendarioscl)
                    {
                        wizBRIVOBEXCalendar.Visibility = Visibility.Visible;
                    }

                    // With calendarioHVOriginale, a landscape sheet (width greater than height)
                    // shows the PY graphic tree and list, and a portrait or square sheet shows the
                    // C pair. The first category of the shown tree is loaded into
                    // App.graficheModel, and the calendar photo, colour-category and
                    // colour-graphic lists are hidden in either case.
                    if (calendarioHVOriginale)
                    {
                        if (Libro.IsCalendario)
                        {

                            if (Libro.Pagine[0].Modello.FoglioCM.Width > Libro.Pagine[0].Modello.FoglioCM.Height)
                            {
                                treevGrafichePY.Visibility = Visibility.Visible;
                                LBgrafichePY.Visibility = Visibility.Visible;
                                treevGraficheC.Visibility = Visibility.Collapsed;
                                LBgraficheC.Visibility = Visibility.Collapsed;

                                if (treevGrafichePY.Items[0] != null && treevGrafichePY.Items[0] is GraficheCategory)
                                    App.graficheModel.SetDataImage(((GraficheCategory)treevGrafichePY.Items[0]).CategoryPath);
                            }
                            else
                            {
                                treevGrafichePY.Visibility = Visibility.Collapsed;
                                LBgrafichePY.Visibility = Visibility.Collapsed;
                                treevGraficheC.Visibility = Visibility.Visible;
                                LBgraficheC.Visibility = Visibility.Visible;

                                if (treevGraficheC.Items[0] != null && treevGraficheC.Items[0] is GraficheCategory)
                                    App.graficheModel.SetDataImage(((GraficheCategory)treevGraficheC.Items[0]).CategoryPath);
                            }
                        }
                        else
                        {
                            treevGrafichePY.Visibility = Visibility.Visible;
                            LBgrafichePY.Visibility = Visibility.Visible;
                        }
                        LBFotoCal.Visibility = Visibility.Collapsed;
                        CatColoriCal.Visibility = Visibility.Collapsed;
                        LBGraficheColori.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    /* calendario senza wizard */
                    if (Libro.Property.ElementoBloccato != null)
                    {
                        // Both limits must be non-zero. Each of the first MaxFoto photos is placed
                        // RepeatFoto times, e.g. MaxFoto 12 and RepeatFoto 2 adds 24 photo
                        // elements. With fewer photos loaded, only those are placed.
                        if (Libro.Property.ElementoBloccato.MaxFoto != 0 && Libro.Property.ElementoBloccato.RepeatFoto != 0)
                        {
                            /* ciclo caricamento */
                            for (int i = 0; i < Libro.Property.ElementoBloccato.MaxFoto && i < (tabFoto.DataContext as FotosVM).Fotos.Count; i++)
                            {
                                for (int j = 0; j < Libro.Property.ElementoBloccato.RepeatFoto; j++)
                                {
                                    (tabFoto.DataContext as FotosVM).Fotos[i].SetUsed(1, Libro.NascondiFotoUsate);
                                    // Each new element is put at (20, 20) and takes the photo's QR
                                    // text; LoadImgToSegnaposto then fits all placed photos into
                                    // the page placeholders.
                                    PManager.AggiungiElemento((tabFoto.DataContext as FotosVM).Fotos[i].FullPath, new Point(20, 20), ZentazoElementType.htPhoto, (tabFoto.DataContext as FotosVM).Fotos[i].KeyFile, true).TestoQRCode = (tabFoto.DataContext as FotosVM).Fotos[i].TestoQRCode;
                                }
                            }

                            PManager.LoadImgToSegnaposto(false);
                        }
                        // The composer toggle is switched on whenever a locked element exists,
                        // even when the limits were zero and no photo was placed.
                        if(!BCompoaser.IsChecked.Value)
                        {
                            BCompoaser.IsChecked = true;
                        }
                    }
                }
            }

            /* se sono nella prima pagina mostro temi boarding pass */
            if (countbefore == 0 && Libro.Pagine[0].PageStato == IStatoPage.EmptyPage)
            {
                // OpenWizardTemaBiglietti does nothing unless a ticket theme is set, so for other
                // products this call has no effect.
                OpenWizardTemaBiglietti();
            }

            /* se sono nella prima pagina mostro temi grafichedesign */
            if (countbefore == 0 && Libro.Pagine[0].PageStato == IStatoPage.EmptyPage && PageIndex == 0 && temagraficadesign != "")
            {
                // The design wizard replaces the smart composer, which also keeps the smart prompt
                // further down from appearing on this import.
                OpenWizardGraficheDesign();
                stcSmartComposer.Visibility = Visibility.Collapsed;
            }

            // The agenda wizard is shown only when the page manager reports that the date and
            // anniversary elements are not yet filled in.
            if (wizardagenda > 0)
            {
                List<ZentazoElementType> types = new List<ZentazoElementType>();
                types.Add(ZentazoElementType.htDate);
                types.Add(ZentazoElementType.htAnniversari);
                if (!PManager.IsWizardCompiled(types)) { wizAgenda.Visibility = Visibility.Visible; }
            }

            /* guarda se ci sono immagini che supportano la grafica in alto */
            if (OrdineLibro.Info.LIDGraficaTop != null && OrdineLibro.Info.LIDGraficaTop.Count > 0)
            {
                // The top-graphic selector is offered only when the order lists such images and
                // the current page is not already filled.
                if (Libro.Pagine[PageIndex].PageStato != IStatoPage.FilledPage)
                {
                    SelectGraficaTop.SetApplica(true);
                    SelectGraficaTop.Visibility = Visibility.Visible;
                    m_FBSfondi.Visibility = Visibility.Visible;
                }
            }

            TabSX.SelectedIndex = 0;


            pbFotoauto.Value = 0;

            // brdChiediAutoIns.Tag works as a one-shot request: if it was set before this import,
            // the auto-insert prompt is shown, and it is cleared right after so later imports do
            // not show it again.
            if (brdChiediAutoIns.Tag != null)
            {
                brdChiediAutoIns.Visibility = Visibility.Visible;
            }

            brdChiediAutoIns.Tag = null;

            (tabFoto.DataContext as FotosVM).Notifica();
            AggiornaDimensioneCanvas(false);

            // Photo frames and gadgets use a single placeholder covering the whole canvas instead
            // of assisted composition.
            if (FotoQuadro || IsGadgetComposer)
            {
                AttivataComposizioneAssistita = false;
                ImagesCheckHelp.Clear();
                if(tabTema.Visibility != Visibility.Visible)
                {
                    
                    // The "N" format gives 32 hex digits without dashes, so each placeholder name
                    // is unique.
                    String newsegna = "SP_FQ_" + Guid.NewGuid().ToString("N");

                    PManager.AggiungiSegnaposto(new Point(0, 0), Utility.SizeSafe(brdCanvas.Width, brdCanvas.Height), newsegna, true);
                    if (!chkSegnaposto.IsChecked.Value)
                    {
                        chkSegnaposto.IsChecked = true;
                    }
                    // With exactly one photo loaded and none on the page yet, that photo is placed
                    // and fitted into the new placeholder at once.
                    if ((tabFoto.DataContext as FotosVM).Fotos.Count == 1 && PManager.CountFoto(false).Count ==0)
                    {
                        (tabFoto.DataContext as FotosVM).Fotos[0].SetUsed(1, Libro.NascondiFotoUsate);
                        PManager.AggiungiElemento((tabFoto.DataContext as FotosVM).Fotos[0].FullPath, new Point(20, 20), ZentazoElementType.htPhoto, (tabFoto.DataContext as FotosVM).Fotos[0].KeyFile, true);
                        PManager.LoadImgToSegnaposto(false);
                    }
                }
                else
                {
                    // When the theme tab is visible, the menu switches to it instead of adding a
                    // placeholder.
                    menu.SelectedItem = tabTema;
                }
            }
            // The smart prompt fades in like the help banner, only on a first import while the
            // smart composer is still visible.
            if (countbefore == 0 && stcSmartComposer.Visibility == Visibility.Visible)
            {
                brdChiediSmart.Visibility = Visibility.Visible;
                DoubleAnimation da = new DoubleAnimation();
                da.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 500));
                da.From = 0;
                da.To = 1;
                (brdChiediSmart.Child as Border).BeginAnimation(OpacityProperty, da);
            }

            // The profile-photo warning follows FotosProfilo: it is shown with the list bound when
            // there are items, hidden when the list is empty, and left as it was when the list is
            // null.
            if ((tabFoto.DataContext as FotosVM).FotosProfilo != null)
            {
                if ((tabFoto.DataContext as FotosVM).FotosProfilo.Count > 0)
                {
                    LBFotosProfilo.ItemsSource = (tabFoto.DataContext as FotosVM).FotosProfilo;
                    brdAvvisoProfilo.Visibility = Visibility.Visible;
                }
                else
                {
                    brdAvvisoProfilo.Visibility = Visibility.Collapsed;
                }
            }

        }
        #endregion

        #region Routine Eventi Modale Temi
        /// <summary>
        /// Created on first use by OpenWizardTemaBiglietti and kept afterwards, so its two handlers
        /// are attached only once.
        /// </summary>
        MyUserControl.wizardfotobiglietti wizTemaBiglietti;

        private void OpenWizardTemaBiglietti()
        {
            // Nothing opens when temabiglietto is empty; otherwise the same instance is reopened
            // on mainGrid with that theme.
            if (temabiglietto != "")
            {
                if (wizTemaBiglietti == null)
                {                    
                    wizTemaBiglietti = new TorvoLin.MyUserControl.wizardfotobiglietti();
                    wizTemaBiglietti.SelectedBiglietto += new TorvoLin.MyUserControl.wizardfotobiglietti.RoutedEventClickHandler(WizTemaBiglietti_SelectedBiglietto);
                    wizTemaBiglietti.ClickAnnulla += new TorvoLin.MyUserControl.wizardfotobiglietti.RoutedEventClickHandler(WizTemaBiglietti_ClickAnnulla);
                }
                
                wizTemaBiglietti.OpenWizardBiglietti(mainGrid, temabiglietto);
                wizTemaBiglietti.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Created on first use like wizTemaBiglietti, with its apply and cancel handlers attached
        /// once.
        /// </summary>
        MyUserControl.wizardgraficadesign wizTemaDesign;

        private void OpenWizardGraficheDesign(bool pop = true)
        {
            if (temagraficadesign != "")
            {

                // For calendars the composer toggle is switched on; for every product the general
                // tab is selected before the wizard opens.
                if (Libro.IsCalendario)
                {
                    BCompoaser.IsChecked = true;
                }
                tabGenerale.IsSelected = true;                

                if (wizTemaDesign == null)
                {
                    wizTemaDesign = new TorvoLin.MyUserControl.wizardgraficadesign();
                    wizTemaDesign.SelectedGraficaDesign += new TorvoLin.MyUserControl.wizardgraficadesign.RoutedEventClickHandler(WizTemaDesign_SelectedGraficaDesign);
                    wizTemaDesign.ClickAnnulla += new TorvoLin.MyUserControl.wizardgraficadesign.RoutedEventClickHandler(WizTemaDesign_ClickAnnulla);
                }

                // The wizard opens only for a valid page index. size is the page surface in whole
                // pixels, width then height: 2480.4 by 3507.6 gives "2480X3508". The page kind is
                // sent as "Copertina" for a cover and "Pagina" otherwise, with pop and
                // obbligotemagraficadesign passed through.
                if (PageIndex >= 0)
                {
                    PageBase page = Libro.Pagine[PageIndex];
                    string size = ((int)Math.Round(page.Modello.SuperficiePx.Width, 0)).ToString() + "X" + ((int)Math.Round(page.Modello.SuperficiePx.Height, 0)).ToString();
                    wizTemaDesign.OpenWizardGraficaDesign(mainGrid, size, pop, (page.Tipo == BaseType.Cover ? "Copertina" : "Pagina"), obbligotemagraficadesign);
                    wizTemaDesign.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// evento del click annulla del wizard
        /// </summary>
        private void WizTemaDesign_ClickAnnulla(object sender, RoutedEventArgs e)
        {
                       
            wizTemaDesign.Visibility = Visibility.Collapsed;
            // Without a locked-pages list both flags are cleared, so cancelling leaves no theme or
            // design composition active.
            if (Libro.PagineLockate != null)
            {
                // A locked current page keeps both theme and design composition on after
                // cancelling.
                bool from_object = PaginaLockata(PageIndex);
                ElementManager.IsTemaComposition = from_object;
                ElementManager.IsDesignComposition = from_object;
            }
            else
            {
                ElementManager.IsTemaComposition = false;
                ElementManager.IsDesignComposition = false;
            }            

            //if non è attivo un tema magico mostro le varie opzioni 
            if (!ElementManager.IsDesignComposition)
            {
                stcSmartComposer.Visibility = Visibility.Visible;
            }

            // On the first page the design style panel is shown with the current design state,
            // labelled "Stile Pagina" unless that page is a cover; on any other page it is hidden.
            if (PageIndex == 0)
            {
                FXAPPTool.MostraCopertinaDesign(Visibility.Visible, ElementManager.IsDesignComposition, Libro.Pagine[PageIndex].Tipo != BaseType.Cover ? "Stile Pagina" : "Stile Copertina");
            }
            else
            {
                FXAPPTool.MostraCopertinaDesign(Visibility.Collapsed, false, "Stile Copertina");
            }
        }
        /// <summary>
        /// evento del click applica del wizard
        /// </summary>
        private void WizTemaDesign_SelectedGraficaDesign(object sender, System.Windows.RoutedEventArgs e)
        {
            // The wizard passes the chosen design as the event's OriginalSource, which is handed
            // to ApplicaGraficaDesign.
            ApplicaGraficaDesign((GraficaDesign)e.OriginalSource);
        }

        /// <summary>
        /// evento del click annulla del wizard
        /// </summary>
        private void WizTemaBiglietti_ClickAnnulla(object sender, System.Windows.RoutedEventArgs e)
        {
            // Cancelling the ticket-theme wizard while the first page is still empty closes the
            // whole composer window; once the page has content, cancelling does nothing here.
            if (Libro.Pagine[0].PageStato == IStatoPage.EmptyPage)
                Close();
        }
        /// <summary>
        /// evento del click applica del wizard
        /// </summary>
        private void WizTemaBiglietti_SelectedBiglietto(object sender, System.Windows.RoutedEventArgs e)
        {
            // Same OriginalSource hand-off as the design wizard, here with a GraficaBiglietto
            // passed to CreaBiglietto.
            CreaBiglietto((GraficaBiglietto)e.OriginalSource);
        }
        #endregion

        private void Fotos_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Mirrors the list box selection onto each PhotoBrowser's Selected flag, clearing
            // removed items first and then setting added ones.
            foreach (PhotoBrowser p in e.RemovedItems)
                p.Selected = false;
            foreach (PhotoBrowser p in e.AddedItems)
                p.Selected = true;
        }

        /// <summary>
        /// The colour comes from the button's Tag as hex text, and a six-digit value gets "FF"
        /// prepended for full opacity: "3366CC" becomes "FF3366CC". The brush is set on the second
        /// child of the button's StackPanel content, which must be a Border, and that same brush is
        /// returned.
        /// </summary>
        private Brush SetColorTagFont(Button b)
        {
            string color = "";

            if (b.Tag == null)
                color = "FFFF0000";

            if (b.Name.ToLower().Contains("dorso"))
                color = "FFFF0000";

            color = b.Tag.ToString();
            if (color.Length == 6)
                color = "FF" + color;

            ((b.Content as StackPanel).Children[1] as Border).Background =
                                        new SolidColorBrush(StringToColor(color));

            return ((b.Content as StackPanel).Children[1] as Border).Background;
        }
        ////// convert String to Color
        private Color StringToColor(string color)
        {
            // Reads four hex pairs in the order alpha, red, green, blue: "FF3366CC" gives A 255, R
            // 51, G 102, B 204. A string shorter than eight characters or with non-hex digits
            // throws inside the try and yields Red, and characters past the eighth are ignored.
            byte[] rgbvalues = new byte[4];

            try
            {
                rgbvalues[0] = byte.Parse(color.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                rgbvalues[1] = byte.Parse(color.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                rgbvalues[2] = byte.Parse(color.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
                rgbvalues[3] = byte.Parse(color.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
                return System.Windows.Media.Color.FromArgb(rgbvalues[0], rgbvalues[1], rgbvalues[2], rgbvalues[3]);
            }
            catch
            {
                return System.Windows.Media.Colors.Red;
            }

        }
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // Cleared first so the list is rebuilt rather than extended; each family from the
            // three embedded font folders is added once, even when several typefaces share it.
            Utility.FontEmbedded.Clear();
            foreach (System.Windows.Media.Typeface tf in Fonts.GetTypefaces(new System.Uri("pack://application:,,,/"),
                                                                            "./resources/fontcalendar/"))
            {
                if (!Utility.FontEmbedded.Contains(tf.FontFamily))
                    Utility.FontEmbedded.Add(tf.FontFamily);
            }

            foreach (System.Windows.Media.Typeface tf in Fonts.GetTypefaces(new System.Uri("pack://application:,,,/"),
                                                                            "./resources/fontcopertine/"))
            {
                if (!Utility.FontEmbedded.Contains(tf.FontFamily))
                    Utility.FontEmbedded.Add(tf.FontFamily);
            }

            foreach (System.Windows.Media.Typeface tf in Fonts.GetTypefaces(new System.Uri("pack://application:,,,/"),
                                                                               "./resources/fontgoogle/"))
            {
                if (!Utility.FontEmbedded.Contains(tf.FontFamily))
                    Utility.FontEmbedded.Add(tf.FontFamily);
            }

            InitComposer();
            dorso.Width = Utility.DimSafe(DorsoWidth(0));

            // The area is the second column's width and the container's height, each less 20 and
            // floored at 0, so the scroll area never gets a negative size.
            szArea = Utility.SizeSafe(Math.Max(gContainer.ColumnDefinitions[1].ActualWidth - 20, 0),
                              Math.Max(gContainer.ActualHeight - 20, 0));

            if (szArea.Width >= 0)
                gScroll.Width = Utility.DimSafe(szArea.Width);
            if (szArea.Height >= 0)
                gScroll.Height = Utility.DimSafe(szArea.Height);

            graficaPagina(PageIndex);


            // Every FrameworkElement directly inside gScroll takes the same size as gScroll
            // itself.
            foreach (var item in gScroll.Children)
                if (item is FrameworkElement)
                {
                    (item as FrameworkElement).Width = Utility.DimSafe(gScroll.Width);
                    (item as FrameworkElement).Height = Utility.DimSafe(gScroll.Height);
                }
            ap.FontSize = 50;
            aa.FontSize = 50;
            cp.FontSize = 50;
            ca.FontSize = 50;
            dp.FontSize = 56;
            cp.FontWeight = FontWeights.Bold;
            ca.FontWeight = FontWeights.Bold;
            dp.FontWeight = FontWeights.Bold;
            refreshZomFactor();
            // These subscriptions route PManager's composition, element, effect, drop, rotate,
            // delete, selection and action events, plus its undo/redo notices, into handlers of
            // this window.
            PManager.OnChangeTipoComposizione += new ElementManager.OnChangeTipoComposizioneDelegate(PManager_OnChangeTipoComposizione);
            PManager.OnEffectClick += new ElementManager.OnEffectClickDelegate(PManager_OnEffectClick);
            PManager.OnPersonalizzaCalendarioClick += new ElementManager.PersonalizzaElementoDelegate(PManager_OnPersonalizzaCalendarioClick);
            PManager.OnPersonalizzaDayCalendarioClick += new ElementManager.PersonalizzaElementoDelegate(PManager_OnPersonalizzaDayCalendarioClick);
            PManager.OnPersonalizzaBordoClick += new ElementManager.PersonalizzaElementoDelegate(PManager_OnPersonalizzaBordoClick);
            PManager.OnSelectedElement += new ElementManager.SelectedElementDelegate(PManager_OnSelectedElement);
            PManager.OnRitagliaElement += new ElementManager.RitagliaElementDelegate(PManager_OnRitagliaElement);

            PManager.OnKeyDown += new KeyEventHandler(PManager_OnKeyDown);

            PManager.OnDropEffect += new ElementManager.DropEffectDelegate(PManager_OnDropEffect);
            PManager.OnDeleteEffect += new ElementManager.DeleteEffectDelegate(PManager_OnDeleteEffect);
            PManager.OnDropExecute += new ElementManager.DropExecuteDelegate(PManager_OnDropExecute);
            PManager.OnRotateFotoExecute += new ElementManager.RotateExecuteDelegate(PManager_OnRotateFotoExecute);
            PManager.OnDeleteElement += new ElementManager.DeleteExecuteDelegate(PManager_OnDeleteElement);
            PManager.UnRedoManager.EnableDisableUndoRedoFeature += new EventHandler(PManager_EnableDisableUndoRedoFeature);
            PManager.UnRedoManager.UnReDoAdd += new UnReDo.DropExecuteDelegate(UnRedoManager_UnReDoAdd);
            PManager.UnRedoManager.UnReDoRemove += new UnReDo.DropExecuteDelegate(UnRedoManager_UnReDoRemove);
            PManager.OnSelectionChanged += new ElementManager.SelectionChangedDelegate(PManager_OnSelectionChanged);
            PManager.OnActionExecute += new ElementManager.ActionExecuteDelegate(PManager_OnActionExecute);
            //13/07/2015 se scatta l'on click dei margini mostro finestra info
            PManager.OnInfoMarginiActive += new EventHandler(PManager_OnInfoMarginiActive);

            //14/07/2015 se scatta l'oper del click alla lente
            PManager.OnInfoZentazoElement += new EventHandler(PManager_OnInfoHaltoElement);

            //15/09/2015 se scatta l'oper per cambiare il tipo di testo magico
            PManager.OnCambiaTestoMagico += new EventHandler(PManager_OnCambiaTestoMagico);
            //17/09/2015 se scatta l'oper per cambiare il qr code
            PManager.OnCambiaQRcode += new EventHandler(PManager_OnCambiaQRcode);


            // Each colour button shows its Tag colour on its swatch border through
            // SetColorTagFont.
            SetColorTagFont(BFontColor);
            SetColorTagFont(BBackColor);
            SetColorTagFont(BEviColor);
            SetColorTagFont(dorsoBFontColor);
            SetColorTagFont(dorsoBBackColor);
            // The PDF tab is hidden for format 7499, for single-page products and for calendars.
            if (Libro.Formato == 7499 || Libro.Pagine.Count == 1 || Libro.IsCalendario)
            {
                tabPDF.Visibility = Visibility.Collapsed;
            }

            m_wzag.Visibility = Visibility.Collapsed;
            GraficheCategory cat = null;

            // The category with this path is taken out of the shared graphics model for every
            // product and put back at the front only for agendas outside the calendar-wizard case.
            foreach (GraficheCategory cg in App.graficheModel.Categories)
            {
                if (cg.CategoryPath == "GraficheæAgende")
                {
                    cat = cg;
                    break;
                }
            }

            App.graficheModel.Categories.Remove(cat);

            // A calendar with a wizard hides only the auto-composition item. Agendas hide the
            // calendar items and show the agenda wizard item only with more than one page, and
            // other products hide both wizard items.
            if (Libro.IsCalendario && (wizardcalendario || wizardcalendarioscl))
            {
                m_autocp.Visibility = Visibility.Collapsed;
            }
            else
            {
                if (Libro.IsAgenda)
                {
                    if(cat!=null)
                        App.graficheModel.Categories.Insert(0, cat);
                    m_autocp.Visibility = Visibility.Collapsed;
                    m_wzcal.Visibility = Visibility.Collapsed;
                    m_dat_cal.Visibility = Visibility.Collapsed;
                    if (Libro.Pagine.Count > 1)
                    {
                        m_wzag.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        m_wzag.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    m_wzcal.Visibility = Visibility.Collapsed;
                    m_wzag.Visibility = Visibility.Collapsed;
                }
            }

            // Gadget composers hide all four of these menu items, whatever was set above.
            if (IsGadgetComposer)
            {
                m_autocp.Visibility = Visibility.Collapsed;
                m_wzcal.Visibility = Visibility.Collapsed;
                m_dat_cal.Visibility = Visibility.Collapsed;
                m_wzag.Visibility = Visibility.Collapsed;
            }

            // The wizard group is visible if any of its items is visible or, failing that, if the
            // smart composer is visible.
            g_wiz.Visibility = Visibility.Collapsed;
            foreach (object item in g_wiz.Items)
            {
                if (((FrameworkElement)item).Visibility == System.Windows.Visibility.Visible)
                {
                    g_wiz.Visibility = Visibility.Visible;
                    break;
                }
            }

            if (g_wiz.Visibility == System.Windows.Visibility.Collapsed && stcSmartComposer.Visibility == Visibility.Visible)
            {
                g_wiz.Visibility = Visibility.Visible;
            }

            /* se sono su copertina solo asatto */
            if (Libro.CopertinaType == CopertinaTypes.Fustella || Libro.CopertinaType == CopertinaTypes.SoloApertura)
            {
                m_txtdorso.Visibility = Visibility.Collapsed;
            }

            // In editoria mode or with a single page, non-calendar products start with the
            // composer toggle on, and a single page also hides the thumbnail index.
            if(editoria || Libro.Pagine.Count == 1)
            {
                if (!Libro.IsCalendario)
                {
                    BCompoaser.IsChecked = true;

                    if (Libro.Pagine.Count == 1)
                    {
                        Miniature.VisualizzaIndex = Visibility.Collapsed;
                    }
                }
            }

            // A TessileViewModelSimple context on the T-shirt preview also turns the composer
            // toggle on.
            if (bAnteprimaTShirt.DataContext is TessileViewModelSimple)
            {
                BCompoaser.IsChecked = true;
            }

            (brdApriSfondiLock.Child as FrameworkElement).Width = this.Width / 2;
            (brdApriSfondiLock.Child as FrameworkElement).HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
        }

        //15/09/2015 codice del click pulsante cambia qr
        private void PManager_OnCambiaQRcode(object sender, EventArgs e)
        {
            // The sender is the element whose button was clicked, and its QR text and source path
            // seed the QR composer.
            qrcodecomposer.InitQRCodeComposer(((ZentazoElement)sender).TestoQRCode, ((ZentazoElement)sender).PathSource);
        }

        //15/09/2015 codice del click pulsante cambia testo magico
        private void PManager_OnCambiaTestoMagico(object sender, EventArgs e)
        {
            // Senders that are not a ZentazoElement are ignored.
            if (sender is ZentazoElement)
            {
                OpenTestoMagico((ZentazoElement)sender);
            }
        }


        // un dispatch su composize cambia il testo di tipo comp
        private void PManager_OnChangeTipoComposizione()
        {
            // Only the three listed composition types change the label; any other value leaves the
            // previous text.
            switch (PManager.InfoTipoComposizione.TipoComposizione)
            {
                case TipiComposizione.Smart:
                    txtTipoComp.Text = " Smart ";
                    break;

                case TipiComposizione.Classica:
                    txtTipoComp.Text = " Classica ";
                    break;

                case TipiComposizione.Auto:
                    txtTipoComp.Text = " Auto ";
                    break;
            }

            // Forzo il reset, anche quando era già Auto 

            lyModel.NumeroImmaginiCorrenti = 0;
            // The composer toggle is switched on if it was off, then layouts are reloaded from
            // index 0 with the reset image count.
            if (!BCompoaser.IsChecked.Value)
            {
                BCompoaser.IsChecked = true;
            }

            loadLays(0);
        }

        private void PManager_OnDeleteEffect(string e)
        {
            // The selected effect is reset to none, and when a manager exists it is flagged
            // modified and its LastIDFinalize is set to -100.
            FXAPPTool.SetSelectedEffect(TagFxApp.Nothing, 0, 0);
            if (PManager != null)
            {
                PManager.Modified = true;
                PManager.LastIDFinalize = -100;
            }
        }


        /// <summary>
        /// evento dell'oggetto gestore plus elementi, mostra le info sulla foto quando viene cliccata la lente
        /// </summary>        
        private void PManager_OnInfoHaltoElement(object sender, EventArgs e)
        {
            // The sender is cast to ZentazoElement and shown in the photo info panel.
            winfofoto.ShowInfoFoto((ZentazoElement)sender);
        }
    }
}
