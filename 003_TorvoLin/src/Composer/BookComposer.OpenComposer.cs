/*
 * Builds and configures a BookComposer window, either for a new book created from a format
 * (idformato other than -1) or for a saved project read from XML (idformato -1, optionally a
 * specific revision file). Once the book exists, OpenComposer looks up the product info for its
 * format and uses it to set many editor fields and to show or hide ribbon items and panels. It
 * then runs the init steps in a fixed order: LoadLibroNuovo for new books only, setDimensionBook,
 * InitSfondoDrag, then exactly one of initLibroBloccato, initLibroTema or initGraficaLock. Finally
 * it fills the year combos and may open a theme wizard or load a MioDesign folder. Shared state is
 * the static OrdineLibro, taken from App.ActiveOrdine at the start, plus several App-level view
 * models, one of which (WizardFiabaViewModel) is consumed by resetting its IDFormato. Failures
 * return null, usually with a message in MessaggioErrore.
 */
using CommonData;
using GarbeRel;
using TorvoLin.Manager;
using TorvoLin.ViewModel;
using ImageUtility;
using Microsoft.Win32;
using CalroBex;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using Bitmap = System.Drawing.Bitmap;
using Brushes = System.Windows.Media.Brushes;
using LibriElement = CalroBex.LibriElement;
using RibbonCommand = Microsoft.Windows.Controls.Ribbon.RibbonCommand;

namespace TorvoLin.Composer
{
    /// <summary>
    /// Interaction logic for BookComposer.xaml
    /// </summary>
    public partial class BookComposer : Window, IDisposable
    {
        /// <summary>
        /// Returns the ready window or null. MessaggioErrore is set on most null returns, but a
        /// failed XML read shows a MessageBox and leaves it empty. A negative pagina marks the
        /// editor as Nuovo. revisioneDaAprire replaces the order's file path when it is non-empty.
        /// isExport copies page counts into the order. idpreflight is only stored on the editor.
        /// </summary>
        public static BookComposer OpenComposer(int idformato, int pagina, Window Owner, out string MessaggioErrore, string revisioneDaAprire = "", bool isExport = false, int idpreflight = -1)
        {
            // OrdineLibro is static and every later step reads order data from it, so it must be
            // assigned before anything else; the rest of the method also reads App.ActiveOrdine
            // directly, which is the same object unless it changes in between.
            OrdineLibro = App.ActiveOrdine;
            MessaggioErrore = "";
            // The splash is closed first so that the dialogs and message boxes opened further down
            // are not hidden behind it.
            Manager.Splash.EndDisplay();

            // These static ElementManager flags are reset for each new composer, so values left by
            // a previous editing session do not apply to this one.
            ElementManager.BoxFotoUnLock = false;
            ElementManager.NoRatio = false;
            BookComposer NewEditor = new BookComposer();

            // The static event keeps a reference to this window for as long as the handler stays
            // attached.
            TorvoLin.Manager.PreventivoManager.PreventivoVetrinaEnd += NewEditor.PreventivoManager_PreventivoVetrinaEnd;
            // LibroPag is the default; only the new-book branch can switch it to QuadroPag or
            // SlidingBoxPag.
            NewEditor.ActualTipoComposizione = TipiComposizione.LibroPag;
            //viene nascosto o mostrato il menu in base al prodotto a cui viene associato il composer
            //quindi per ora per l'app solo scatola
            if (App.IsBrivobex) NewEditor.bonepSmart.Visibility = Visibility.Visible; else NewEditor.bonepSmart.Visibility = Visibility.Collapsed;
            // bonepSmart and bordSmarPadding are always toggled opposite to each other by
            // App.IsBrivobex.
            if (App.IsBrivobex) NewEditor.bordSmarPadding.Visibility = Visibility.Collapsed; else NewEditor.bordSmarPadding.Visibility = Visibility.Visible;
            NewEditor.spiraleverticale.Visibility = Visibility.Collapsed;
            NewEditor.tabMateria.Visibility = Visibility.Collapsed;

            // The code below treats a null TemaLibro as "no theme": rotation is not copied and the
            // face-off page may be added.
            NewEditor.TemaLibro = App.ThemesManager.Temi.GetTema(OrdineLibro.TemaSelezionato);

            NewEditor.Owner = Owner;

            //x ora disabilitto per ripristinare nel futuro
            NewEditor.brdCalendariWizard.Visibility = Visibility.Collapsed;
            NewEditor.brdDorsoComposer.Visibility = Visibility.Collapsed;


            // Any negative page index means a new book; zero or positive means an existing one.
            NewEditor.Nuovo = (pagina < 0);
            NewEditor.IDPaginaPreflight = idpreflight;

            // info stays null if GetFormato throws, because that catch discards the exception; a
            // null info later fails inside the big try block and ends in the "format not present"
            // return.
            ProductInfo info = null;
            if (App.IsBrivobex) NewEditor.txt1.Text = "BRIVOBEX";
            // -1 is the sentinel for "open the saved project of the active order" instead of
            // creating one from a format.
            if (idformato != -1)
            {
                NewEditor.FormatoCorrente = idformato;
                try
                {
                    // The stored format id is mapped through SilverFormatiFallBack.GetIDFormato
                    // before lookup, together with the order's Info.Index; a null result stops the
                    // opening with a message.
                    info = App.storeViewModel.GetFormato(SilverFormatiFallBack.GetIDFormato(NewEditor.FormatoCorrente), OrdineLibro.Info.Index);
                    if (info == null)
                    {
                        MessaggioErrore = "Il formato con cui è stato creato questo libro, non è più presente nel nostro listino.";
                        return null;
                    }
                }
                catch (Exception)
                {
                }
                // RuotaMisure is taken from the theme before CreateLibro, which receives it as an
                // argument.
                if (NewEditor.TemaLibro != null) OrdineLibro.RuotaMisure = NewEditor.TemaLibro.RotateMisure;


                // StartComposer "2" selects QuadroPag and "3" selects SlidingBoxPag; any other
                // value keeps LibroPag.
                if (App.StartComposer == "2")
                    NewEditor.ActualTipoComposizione = TipiComposizione.QuadroPag;
                else if (App.StartComposer == "3")
                    NewEditor.ActualTipoComposizione = TipiComposizione.SlidingBoxPag;


                // The new book is built from the price list, the format, the Brivobex flag, the
                // rotation flag and the order's cover and page-override settings.
                NewEditor.Libro = CalroBex.LibriElement.LibroManager.CreateLibro(App.Listino, NewEditor.FormatoCorrente, App.IsBrivobex, OrdineLibro.RuotaMisure, OrdineLibro.Copertina, OrdineLibro.OvveridePages);
                if (NewEditor.Libro.Property != null)
                {
                    int startIndex = 0;
                    // For any TipoCopertina other than "NO", a XAML clone of page 0 is appended at
                    // the end and startIndex becomes 1. Example: pages [A, B] become [A, B, A'],
                    // and a face-off inserted at index 1 gives [A, F, B, A'].
                    if (NewEditor.Libro.Property.TipoCopertina.ToString() != "NO")
                    {
                        CalroBex.LibriElement.PageBase nuovaPagina = CloneManager.XamlClone<CalroBex.LibriElement.PageBase>(NewEditor.Libro.Pagine[0]);
                        NewEditor.Libro.Pagine.Add(nuovaPagina);
                        startIndex++;
                    }
                    // The face-off page is only added when the order has no theme.
                    if (NewEditor.TemaLibro == null)
                    {
                        // Only HasFaceOffPers values other than NoPers and PagineIniziali add a
                        // FaceOff page here.
                        if (NewEditor.Libro.Property.HasFaceOffPers != TipoFaceOff.NoPers && NewEditor.Libro.Property.HasFaceOffPers != TipoFaceOff.PagineIniziali)
                        {
                            CalroBex.LibriElement.FaceOff faceoff = new CalroBex.LibriElement.FaceOff();

                            // The face-off copies page 0's Modello so it starts with the same
                            // surface and sheet sizes before any halving.
                            faceoff.Modello = NewEditor.Libro.Pagine[0].Modello.Clone();
                            NewEditor.Libro.Pagine.Insert(startIndex, faceoff);

                            if (NewEditor.Libro.Property.HasFaceOffPers == TipoFaceOff.SplitBook)
                            {
                                // For SplitBook, with a first page of NessunaDestra or Destra, the
                                // face-off just inserted (at startIndex) gets half its width.
                                // Example: SuperficieCM 40x20 becomes 20x20, and FoglioCM keeps X
                                // and Y but its width goes from 40 to 20.
                                if (info.ItemInfo.PosPrimaPagina == PosPrimaPagina.NessunaDestra || info.ItemInfo.PosPrimaPagina == PosPrimaPagina.Destra)
                                {
                                    NewEditor.Libro.Pagine[startIndex].Modello.SuperficieCM = new SizeF(faceoff.Modello.SuperficieCM.Width / 2, faceoff.Modello.SuperficieCM.Height);
                                    NewEditor.Libro.Pagine[startIndex].Modello.FoglioCM = new RectangleF(faceoff.Modello.FoglioCM.X,
                                    faceoff.Modello.FoglioCM.Y, faceoff.Modello.FoglioCM.Width / 2, faceoff.Modello.FoglioCM.Height);
                                }
                            }
                        }
                    }
                }

                // Every page of a new book, including the appended clone and the face-off, gets a
                // fresh GUID as NomePagina.
                NewEditor.Libro.Pagine.ForEach(x => x.NomePagina = Guid.NewGuid().ToString());
            }
            else
            {
                // The path comes from the order's file unless a revision path was passed in.
                string FileFotolibro = OrdineLibro.FileLibro.FileName;
                if (!string.IsNullOrEmpty(revisioneDaAprire))
                {
                    FileFotolibro = revisioneDaAprire;
                }


                NewEditor.Libro = CalroBex.LibriElement.LibroManager.ReadFromXML(FileFotolibro, false);
                if (NewEditor.Libro == null)
                {
                    // This failure path tells the user directly and returns null with
                    // MessaggioErrore still empty.
                    MessageBox.Show("Errore nel caricamento del progetto");
                    return null;
                }
                // On export, the order is marked as modified and receives the page counts and
                // cover-filled state of the loaded book; it is skipped when OrdineLibro is null.
                if (isExport)
                {
                    if (OrdineLibro != null)
                    {
                        OrdineLibro.Modificato = true;
                        OrdineLibro.NumeroPagineLibro = NewEditor.Libro.PagineCompilate;
                        OrdineLibro.NumeroPagineCompilate = NewEditor.Libro.NumeroPagineCompilate();
                        OrdineLibro.IsCopertinaCompilata = NewEditor.Libro.IsCopertinaCompilata;
                        OrdineLibro.CopertinaPresenteCompilata = NewEditor.Libro.CopertinaPresenteCompilata();
                    }
                }
                //Aggiorno i guid delle pagine
                if (NewEditor.Libro.Versione < 7)
                {
                    // In books older than version 7, pages whose NomePagina is null or empty get a
                    // new GUID; names that are already set are kept.
                    foreach (CalroBex.LibriElement.PageBase pag in NewEditor.Libro.Pagine)
                    {
                        // Null is turned into "" so that the single empty-string check below
                        // covers both cases.
                        if (pag.NomePagina == null) pag.NomePagina = "";
                        if (pag.NomePagina == "")
                            pag.NomePagina = Guid.NewGuid().ToString();
                    }
                }

                // With Left Alt held while opening, a .xaml file can replace one page's XAML.
                // Answering Yes selects index 1 and No selects index 0, and the question is asked
                // even if the file dialog was cancelled.
                if (Keyboard.IsKeyDown(Key.LeftAlt))
                {
                    Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

                    // Set filter for file extension and default file extension
                    dlg.Filter = "File xaml|*.xaml";
                    dlg.Title = "Seleziona i tuoi file PDF";
                    Nullable<bool> result = dlg.ShowDialog();
                    int ind = 0;
                    if (MessageBox.Show("Pagina", "Pagina o Copertina", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes) ind = 1;
                    if (result == true)
                    {
                        // If the chosen page is a FaceOff, the next page is used. Example: Yes
                        // with Pagine[1] a FaceOff replaces Pagine[2].
                        if (NewEditor.Libro.Pagine[ind] is CalroBex.LibriElement.FaceOff) ind++;
                        NewEditor.Libro.Pagine[ind].XAML = File.ReadAllText(dlg.FileName);
                    }
                }
                // Runs only when Left Alt is down and Keyboard.Modifiers equals exactly
                // ModifierKeys.Control. It writes one page's XAML to the chosen file, with Yes
                // selecting index 1 and No index 0. Unlike the import branch, the index is not
                // moved past a FaceOff.
                if (Keyboard.IsKeyDown(Key.LeftAlt) && Keyboard.Modifiers == ModifierKeys.Control)
                {
                    Microsoft.Win32.SaveFileDialog dlgSalva = new Microsoft.Win32.SaveFileDialog();

                    dlgSalva.Filter = "File xaml|*.xaml";
                    dlgSalva.Title = "Seleziona i tuoi file PDF";
                    Nullable<bool> resultSalva = dlgSalva.ShowDialog();
                    int indSalva = 0;
                    if (MessageBox.Show("Pagina", "Pagina o Copertina", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes) indSalva = 1;
                    if (resultSalva == true)
                    {
                        File.WriteAllText(dlgSalva.FileName, NewEditor.Libro.Pagine[indSalva].XAML);
                    }
                }

                if (NewEditor.Libro == null)
                {
                    MessaggioErrore = "Impossibile caricare il libro: " + FileFotolibro + ". Contattare l'assistenza clienti";
                    return null;
                }

                // For saved books the format comes from the file itself. The product lookup here
                // has no surrounding try, so an exception from it propagates to the caller.
                NewEditor.FormatoCorrente = NewEditor.Libro.Formato;
                info = App.storeViewModel.GetFormato(SilverFormatiFallBack.GetIDFormato(NewEditor.FormatoCorrente), OrdineLibro.Info.Index);


                // Books older than version 4 are refused with a support message. The check runs
                // only after the format lookup and the Alt-key hooks.
                if (NewEditor.Libro.Versione < 4)
                {
                    MessaggioErrore = "Attenzione il tuo fotolibro non è compatibile con la nuova versione: per aprirlo contatta il nostro supporto a: supporto@assistenza.example ";
                    return null;
                }
            }
            // This check covers CreateLibro returning null in the new-book branch.
            if (NewEditor.Libro == null)
            {
                MessaggioErrore = "Impossibile creare un nuovo libro";
                return null;
            }

            //Exception Wizard fiabe
            if (App.WizardFiabaViewModel != null)
            {
                // The fairy-tale wizard data applies only when its IDFormato matches the opened
                // format.
                if (App.WizardFiabaViewModel.IDFormato == NewEditor.FormatoCorrente)
                {
                    // Each page's XAML has the #protagonista#, #cognome# and #dedica# placeholders
                    // replaced with the wizard's values.
                    foreach (CalroBex.LibriElement.PageBase P in NewEditor.Libro.Pagine)
                    {
                        string t = P.XAML;
                        t = t.Replace("#protagonista#", App.WizardFiabaViewModel.Nome);
                        t = t.Replace("#cognome#", App.WizardFiabaViewModel.Cognome);
                        t = t.Replace("#dedica#", App.WizardFiabaViewModel.Dedica);
                        // A default lock element is created only once, on the first page, when
                        // none exists, and elementobloccatoFiabaVuoto records that it was created
                        // here; CodeFiaba is then rewritten with the same value on every page.
                        if (NewEditor.Libro.Property.ElementoBloccato == null)
                        {
                            NewEditor.elementobloccatoFiabaVuoto = true;
                            NewEditor.Libro.Property.ElementoBloccato = new CalroBex.LibriElement.LockElement() { GraficheCategory = "LibroFiabe", LockAll = true, UsePageIndex = true, MaxFoto = 0, RepeatFoto = 0, Rapporto = 2.7 };
                        }
                        NewEditor.Libro.Property.ElementoBloccato.CodeFiaba = App.WizardFiabaViewModel.CodeFiaba;
                        P.XAML = t;
                    }
                    NewEditor.Libro.IsLibroBloccoto = true;
                    // Setting IDFormato to 0 means the wizard data is applied only once; a later
                    // opening of the same format will not match again.
                    App.WizardFiabaViewModel.IDFormato = 0;
                    NewEditor.eseguisalvataggiofiaba = true;
                }
                else
                {
                    NewEditor.eseguisalvataggiofiaba = false;
                }
            }
            else
            {
                NewEditor.eseguisalvataggiofiaba = false;
            }
            // A null DesTitoloInfo is stored back on the order as "", so the window title and
            // Info.Titolo are both "Nome DesTitoloInfo".
            if (OrdineLibro.DesTitoloInfo == null)
                OrdineLibro.DesTitoloInfo = "";
            NewEditor.Title = "Composer - " + NewEditor.Libro.Nome + " " + OrdineLibro.DesTitoloInfo;
            OrdineLibro.Info.Titolo = NewEditor.Libro.Nome + " " + OrdineLibro.DesTitoloInfo;


            // Any exception in this block, including a null info or ItemInfo, ends in the "format
            // not present" message and a null return.
            try
            {
                NewEditor.Libro.PosPrimaPagina = info.ItemInfo.PosPrimaPagina;
                NewEditor.textCrocini = info.ItemInfo.TestoRitaglio;
                NewEditor.wizardcalendario = info.ItemInfo.WizardCalendario;
                // wizardcalendariodf is 1 when the product tags contain "DoubleFace", and 0
                // otherwise.
                NewEditor.wizardcalendariodf = info.Tags.Contains("DoubleFace") ? 1 : 0;
                // These take the first tag starting with "lays_" or "coplays_", or null when there
                // is none.
                NewEditor.Libro.TagLayoutPage = info.Tags.Where(x => x.StartsWith("lays_")).FirstOrDefault();
                NewEditor.Libro.TagLayoutCover = info.Tags.Where(x => x.StartsWith("coplays_")).FirstOrDefault();


                NewEditor.wizardagenda = info.ItemInfo.WizardAgenda;
                // Any non-zero wizardagenda removes the canvas context menu.
                if (NewEditor.wizardagenda != 0)
                {
                    NewEditor.brdCanvas.ContextMenu = null;
                }
                NewEditor.calendariosenzadatario = info.ItemInfo.CalendarioSenzaDatario;
                NewEditor.calendariosenzadatarioincopertina = info.ItemInfo.CalendarioSenzaDatarioInCopertina;
                NewEditor.showfronteretro = info.ItemInfo.ShowFronteRetro;
                NewEditor.temabiglietto = info.ItemInfo.TagTemaBiglietto;
                // A null temabiglietto becomes "" so the later comparisons against "" decide
                // whether the card menu and wizard are used.
                if (NewEditor.temabiglietto == null) NewEditor.temabiglietto = "";
                // With a card theme, column 1 of the brdGraficheLock grid sizes to its content and
                // the backgrounds tab is collapsed.
                if (NewEditor.temabiglietto != "")
                {
                    (NewEditor.brdGraficheLock.Child as Grid).ColumnDefinitions[1].Width = GridLength.Auto;
                    NewEditor.tabSfondi.Visibility = Visibility.Collapsed;
                }

                NewEditor.temagraficadesign = info.ItemInfo.TagGraficaDesign;
                NewEditor.obbligotemagraficadesign = info.ItemInfo.ObbligoGraficaDesign;
                if (NewEditor.temagraficadesign == null) NewEditor.temagraficadesign = "";

                // A mandatory design theme collapses the object groups and hides two controls.
                // Hidden, unlike Collapsed, keeps their space in the layout.
                if (NewEditor.obbligotemagraficadesign)
                {
                    NewEditor.grpObj.Visibility = Visibility.Collapsed;
                    NewEditor.grpObjs.Visibility = Visibility.Collapsed;
                    NewEditor.grpObjs2.Visibility = Visibility.Collapsed;
                    NewEditor.brdUnLockTemplate.Visibility = Visibility.Hidden;
                    NewEditor.btMioDesign.Visibility = Visibility.Hidden;
                }
                NewEditor.showinternoesterno = info.ItemInfo.ShowInternoEsterno;
                NewEditor.m_Biglietti.Visibility = (NewEditor.temabiglietto == "") ? Visibility.Collapsed : Visibility.Visible;
                NewEditor.m_Design.Visibility = (NewEditor.temagraficadesign == "") ? Visibility.Collapsed : Visibility.Visible;

                NewEditor.CornerRadius = info.ItemInfo.CornerRadius;
                NewEditor.wizardcalendarioscl = info.ItemInfo.WizardCalendarioBRIVOBEX;
                NewEditor.calendarioHV = info.ItemInfo.CalendarioHV;
                // calendarioHVOriginale keeps the value as loaded from the product, separately
                // from calendarioHV.
                NewEditor.calendarioHVOriginale = NewEditor.calendarioHV;
                NewEditor.calendarioHVN = info.ItemInfo.CalendarioHVN;
                
                NewEditor.wizardgriffe = false;
           
                // These visibilities are reset to defaults first; the accessory menus stay
                // collapsed unless the ItemDettaglio or QuadroCopertina blocks below show them.
                NewEditor.NotazioneCalendario.Visibility = Visibility.Visible;
                NewEditor.TipoCalendario.Visibility = Visibility.Collapsed;
                NewEditor.m_accessori.Visibility = Visibility.Collapsed;
                NewEditor.m_accessoria.Visibility = Visibility.Collapsed;
                NewEditor.m_accessori_ftq.Visibility = Visibility.Collapsed;
                NewEditor.brdNoSceltaFotoCal.Visibility = Visibility.Collapsed;
                NewEditor.brdNoSceltaDatario.Visibility = Visibility.Collapsed;
                if (info.ItemInfo.TipoComposerGadget!=null)
                {
                    // A TipoComposerGadget containing "no3d", in any letter case, hides m_previeq.
                    if(info.ItemInfo.TipoComposerGadget.ToLower().Contains("no3d"))
                        NewEditor.m_previeq.Visibility = Visibility.Collapsed;
                }
                NewEditor.CatCambioFormato = info.CatCambioFormato;
                // CatCambioFormato is kept only if another format exists with a different Formato,
                // the same category and more total pages. Example: the current format has category
                // 5 and 24 pages, and the other category-5 formats have 20 pages each; the count
                // is 0, so CatCambioFormato becomes 0.
                if (NewEditor.CatCambioFormato > 0)
                {
                    if (App.storeViewModel.AllFormati.Where(x => x.NodoFormato.Formato != info.NodoFormato.Formato && x.CatCambioFormato == info.CatCambioFormato && x.NumeroPagineTotali > info.NumeroPagineTotali).ToList().Count == 0)
                        NewEditor.CatCambioFormato = 0;
                }

                if (info.ItemDettaglio != null)
                {
                    // The shared AccessoriCommand resource is relabelled according to the
                    // lower-cased ItemDettaglio.Titolo, and every branch also makes tabAccessori
                    // visible.
                    var cmd = NewEditor.FindResource("AccessoriCommand");
                    if (info.ItemDettaglio.Titolo.ToLower() == "cornice")
                    {
                        if (cmd != null)
                            if (cmd is RibbonCommand)
                            {
                                ((RibbonCommand)cmd).LabelTitle = "Cornici";
                                ((RibbonCommand)cmd).ToolTipTitle = "Tipo cornice";
                                ((RibbonCommand)cmd).ToolTipDescription = "Scegli e aggiungi al tuo prodotto la cornice che desideri";
                            }
                        if (NewEditor.tabAccessori.Visibility == Visibility.Collapsed)
                            NewEditor.tabAccessori.Visibility = Visibility.Visible;
                    }
                    else if (info.ItemDettaglio.Titolo.ToLower() == "colore cover")
                    {
                        if (cmd != null)
                            if (cmd is RibbonCommand)
                            {
                                ((RibbonCommand)cmd).LabelTitle = "Cover";
                                ((RibbonCommand)cmd).ToolTipTitle = "Tipo cover";
                                ((RibbonCommand)cmd).ToolTipDescription = "Scegli un colore per la tua cover";
                            }
                        if (NewEditor.tabAccessori.Visibility == Visibility.Collapsed)
                            NewEditor.tabAccessori.Visibility = Visibility.Visible;
                    }
                    else if (info.ItemDettaglio.Titolo.ToLower() == "colore tazza")
                    {
                        if (cmd != null)
                            if (cmd is RibbonCommand)
                            {
                                if (info.ItemDettaglio.Titolo.ToLower().Contains("interno"))
                                    ((RibbonCommand)cmd).LabelTitle = "Interno";
                                else
                                    ((RibbonCommand)cmd).LabelTitle = "Tazza";

                                ((RibbonCommand)cmd).ToolTipTitle = info.ItemDettaglio.Titolo;
                                ((RibbonCommand)cmd).ToolTipDescription = "Scegli " + info.ItemDettaglio.Titolo.ToLower();
                            }
                        if (NewEditor.tabAccessori.Visibility == Visibility.Collapsed)
                            NewEditor.tabAccessori.Visibility = Visibility.Visible;
                    }
                    else if (info.ItemDettaglio.Titolo.ToLower() == "colore bordo")
                    {
                        if (cmd != null)
                            if (cmd is RibbonCommand)
                            {
                                ((RibbonCommand)cmd).LabelTitle = "Bordo";
                                ((RibbonCommand)cmd).ToolTipTitle = "Colore bordatura";
                                ((RibbonCommand)cmd).ToolTipDescription = "Scegli e aggiungi al tuo prodotto il colore del bordo che desideri";
                            }
                        if (NewEditor.tabAccessori.Visibility == Visibility.Collapsed)
                            NewEditor.tabAccessori.Visibility = Visibility.Visible;

                    }
                    else if (info.ItemDettaglio.Titolo.ToLower() == "colore retro")
                    {
                        if (cmd != null)
                            if (cmd is RibbonCommand)
                            {
                                ((RibbonCommand)cmd).LabelTitle = "Retro";
                                ((RibbonCommand)cmd).ToolTipTitle = "Colore retro";
                                ((RibbonCommand)cmd).ToolTipDescription = "Scegli e aggiungi al tuo prodotto il colore del retro che desideri";
                            }
                        if (NewEditor.tabAccessori.Visibility == Visibility.Collapsed)
                            NewEditor.tabAccessori.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        if (cmd != null)
                            if (cmd is RibbonCommand)
                            {
                                ((RibbonCommand)cmd).LabelTitle = "Colore";
                                ((RibbonCommand)cmd).ToolTipTitle = "Colore";
                                ((RibbonCommand)cmd).ToolTipDescription = "Scegli e aggiungi al tuo prodotto il colore che desideri";
                            }
                        if (NewEditor.tabAccessori.Visibility == Visibility.Collapsed)
                            NewEditor.tabAccessori.Visibility = Visibility.Visible;
                    }

                    // After any branch, the three accessory menus are shown and take their Title
                    // from the command's LabelTitle. The cast assumes the resource is a
                    // RibbonCommand.
                    NewEditor.m_accessori.Visibility = Visibility.Visible;
                    NewEditor.m_accessoria.Visibility = Visibility.Visible;
                    NewEditor.m_accessori_ftq.Visibility = Visibility.Visible;
                    NewEditor.m_accessori.Title = ((RibbonCommand)cmd).LabelTitle;
                    NewEditor.m_accessoria.Title = ((RibbonCommand)cmd).LabelTitle;
                    NewEditor.m_accessori_ftq.Title = ((RibbonCommand)cmd).LabelTitle;
                }

                //se il tem del formato prevede l'acquisto di un quadrocopertina
                if (info.Property.QuadroCopertina != null)
                {
                    // This block runs after the ItemDettaglio block, so a QuadroCopertina always
                    // leaves the label "Cornice".
                    var cmd = NewEditor.FindResource("AccessoriCommand");
                    if (cmd != null)
                        if (cmd is RibbonCommand)
                        {
                            ((RibbonCommand)cmd).LabelTitle = "Cornice";
                            ((RibbonCommand)cmd).ToolTipTitle = "Tipo cornice";
                            ((RibbonCommand)cmd).ToolTipDescription = "Scegli e aggiungi al tuo prodotto la cornice che desideri";
                        }
                    NewEditor.m_accessori.Visibility = Visibility.Visible;
                    NewEditor.m_accessoria.Visibility = Visibility.Visible;
                    NewEditor.m_accessori_ftq.Visibility = Visibility.Visible;
                    NewEditor.m_accessori.Title = ((RibbonCommand)cmd).LabelTitle;
                    NewEditor.m_accessoria.Title = ((RibbonCommand)cmd).LabelTitle;
                    NewEditor.m_accessori_ftq.Title = ((RibbonCommand)cmd).LabelTitle;
                    if (NewEditor.tabAccessori.Visibility == Visibility.Collapsed)
                        NewEditor.tabAccessori.Visibility = Visibility.Visible;
                }
                // The icon choice compares the lower-cased m_accessori_ftq.Title with "cornice".
                // Any other title, including the default empty one, gets the colour swatch.
                if (NewEditor.m_accessori_ftq.Title.ToLower() == "cornice")
                {
                    NewEditor.m_accessori.ImageSource = ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/Ribbon/File/Frame_Angle-icon.png");
                    NewEditor.m_accessoria.ImageSource = ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/Ribbon/File/Frame_Angle-icon.png");
                    NewEditor.m_accessori_ftq.ImageSource = ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/Ribbon/File/Frame_Angle-icon.png");
                }
                else
                {
                    NewEditor.m_accessori.ImageSource = ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/color_swatch.png");
                    NewEditor.m_accessoria.ImageSource = ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/color_swatch.png");
                    NewEditor.m_accessori_ftq.ImageSource = ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/color_swatch.png");
                }
                // rbaccess follows whatever visibility m_accessori_ftq ended up with.
                if (NewEditor.m_accessori_ftq.Visibility == Visibility.Collapsed)
                {
                    NewEditor.rbaccess.Visibility = Visibility.Collapsed;
                }
                else
                {
                    NewEditor.rbaccess.Visibility = Visibility.Visible;
                }

                // The Tag is cleared first, so only "Multimateria" products carry their IDFormato
                // there and call SetMateria.
                NewEditor.SelectMateria.Tag = null;
                if (info.Tags.Contains("Multimateria"))
                {
                    NewEditor.SelectMateria.Tag = info.ItemInfo.IDFormato;
                    NewEditor.SelectMateria.SetMateria(info.ItemInfo.IDFormato);
                }


                // calendarioHV swaps NotazioneCalendario for TipoCalendario; calendarioHVN
                // additionally hides the date and style stacks and shows brdNoSceltaFotoCal.
                if(NewEditor.calendarioHV)
                {
                    NewEditor.NotazioneCalendario.Visibility = Visibility.Collapsed;
                    NewEditor.TipoCalendario.Visibility = Visibility.Visible;
                    if (NewEditor.calendarioHVN)
                    {
                        NewEditor.stkDatario.Visibility = Visibility.Collapsed;
                        NewEditor.stkStile.Visibility = Visibility.Collapsed;
                        NewEditor.brdNoSceltaFotoCal.Visibility = Visibility.Visible;
                    }
                }
                if (NewEditor.calendariosenzadatario)
                {
                    NewEditor.brdNoSceltaDatario.Visibility = Visibility.Visible;
                }




                NewEditor.FrameWithLayout = info.FrameWithLayout;
                NewEditor.FrameBlackAndWhite = info.FrameBlackAndWhite;
                NewEditor.TextTitle = info.TextTitle;
                if (info.ItemInfo != null)
                {
                    OrdineLibro.Info.IDGraficaTop = info.ItemInfo.IDGraficaTop;
                    OrdineLibro.Info.NomeGraficaTop = info.ItemInfo.NomeGraficaTop;
                }

                //il barbatrupolo (menu di sx) può essere scelto quando il prodotto ha 3 gruppi di pagine
                //patchato solo per gli album
                NewEditor.stcSmartComposer.Visibility = Visibility.Visible;
                // The left smart composer panel is shown by default. It is collapsed for
                // PrimaPagina or ToePrimaUltimaPagina page dividers, or for books with a locked
                // element, agendas or calendars.
                if (info.ItemInfo.DivisorePagine == IDivisorePagine.PrimaPagina || info.ItemInfo.DivisorePagine == IDivisorePagine.ToePrimaUltimaPagina || NewEditor.Libro.Property.ElementoBloccato != null || NewEditor.Libro.IsAgenda || NewEditor.Libro.IsCalendario)
                {
                    NewEditor.stcSmartComposer.Visibility = Visibility.Collapsed;
                }

                // A box can be ordered whenever the product lists at least one FormatoScatola.
                NewEditor.ScatolaOrdinabile = info.FormatoScatola.Count > 0;
                NewEditor.Decorazioni = info.Decorazioni;
                NewEditor.Libro.DescrizioneMeseCalendario = info.DescrizioneMeseCalendario;
                NewEditor.Libro.InfoLogoBarcode = info.InfoLogoBarcode;

                NewEditor.identificaAmbiente(info.Tags);
                // The graphics list is refreshed with a calendar flag that is true if either
                // calendar wizard is active.
                App.graficheModel.RefreshData("Grafiche", NewEditor.wizardcalendario || NewEditor.wizardcalendarioscl);
                App.clipartModel.RefreshData("ClipArtSilver");
            }
            catch (Exception ex)
            {
                // The exception is only traced; the caller receives the generic "format not
                // present" message.
                Trace.TraceError("004: Errore su OpenComposer");
                Trace.Write(ex);

                MessaggioErrore = "Il formato con cui è stato creato questo libro, non è più presente nel nostro listino.";
                return null;
            }
            // The page index in the thumbnails is hidden only for the SinistraProdotto and
            // DestraProdotto first-page positions.
            if (NewEditor.Libro.PosPrimaPagina == PosPrimaPagina.SinistraProdotto || NewEditor.Libro.PosPrimaPagina == PosPrimaPagina.DestraProdotto)
            {
                NewEditor.Miniature.VisualizzaIndex = Visibility.Collapsed;
            }
            else
            {
                NewEditor.Miniature.VisualizzaIndex = Visibility.Visible;
            }


            NewEditor.AggiornaStatoIndicatori(false);
            // XamlCanvasVuoto holds the serialized XAML of an empty Canvas whose background is
            // white with alpha 0, which makes it fully transparent.
            NewEditor.XamlCanvasVuoto = XamlWriter.Save(new Canvas() { Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 255, 255, 255)) });

            // Only new books go through LoadLibroNuovo; setDimensionBook(0) and InitSfondoDrag run
            // for both new and saved books.
            if (idformato != -1)
            {
                NewEditor.LoadLibroNuovo();
            }
            NewEditor.setDimensionBook(0);
            NewEditor.InitSfondoDrag();
            try
            {
                // idprimadedica is set to 0 unless the active order's IDFaceOffPers is 10135. Any
                // exception, such as a null active order, also gives 0; otherwise the current
                // value is kept.
                if (App.ActiveOrdine.IDFaceOffPers != 10135)
                    NewEditor.idprimadedica = 0;
            }
            catch
            {
                NewEditor.idprimadedica = 0;
            }

            // Exactly one init path runs. A locked book, including one locked by the fairy-tale
            // wizard above, uses initLibroBloccato; a book without ElementoBloccato uses
            // initLibroTema; anything else uses initGraficaLock.
            if (NewEditor.Libro.IsLibroBloccoto)
            {
                NewEditor.initLibroBloccato();
            }
            else if (NewEditor.Libro.Property.ElementoBloccato == null)
            {
                NewEditor.initLibroTema();
            }
            else
            {
                NewEditor.initGraficaLock();
            }


            NewEditor.comboanno.Items.Clear();
            NewEditor.selcomboanno.Items.Clear();
            NewEditor.selcomboannoop.Items.Clear();
            // In months 1–6 the year combos list Y+1, Y and Y-1; in months 7–12 they list Y, Y+1
            // and Y+2, where Y is the current year. Example: in month 3 the first entry is next
            // year, while in month 9 it is the current year.
            if(DateTime.Now.Month <=6)
            {
                NewEditor.comboanno.Items.Add(new ComboBoxItem() { Content = DateTime.Now.Year + 1 });
                NewEditor.comboanno.Items.Add(new ComboBoxItem() { Content = DateTime.Now.Year });
                NewEditor.comboanno.Items.Add(new ComboBoxItem() { Content = DateTime.Now.Year - 1 });
                NewEditor.selcomboanno.Items.Add(new ComboBoxItem() { Content = DateTime.Now.Year + 1 });
                NewEditor.selcomboanno.Items.Add(new ComboBoxItem() { Content = DateTime.Now.Year  });
                NewEditor.selcomboanno.Items.Add(new ComboBoxItem() { Content = DateTime.Now.Year - 1 });
                NewEditor.selcomboannoop.Items.Add(new ComboBoxItem() { Content = DateTime.Now.Year + 1 });
                NewEditor.selcomboannoop.Items.Add(new ComboBoxItem() { Content = DateTime.Now.Year });
                NewEditor.selcomboannoop.Items.Add(new ComboBoxItem() { Content = DateTime.Now.Year - 1 });
            }
            else
            {
                NewEditor.comboanno.Items.Add(new ComboBoxItem() { Content = DateTime.Now.Year });
                NewEditor.comboanno.Items.Add(new ComboBoxItem() { Content = DateTime.Now.Year + 1 });
                NewEditor.comboanno.Items.Add(new ComboBoxItem() { Content = DateTime.Now.Year + 2 });
                NewEditor.selcomboanno.Items.Add(new ComboBoxItem() { Content = DateTime.Now.Year });
                NewEditor.selcomboanno.Items.Add(new ComboBoxItem() { Content = DateTime.Now.Year + 1 });
                NewEditor.selcomboanno.Items.Add(new ComboBoxItem() { Content = DateTime.Now.Year + 2 });
                NewEditor.selcomboannoop.Items.Add(new ComboBoxItem() { Content = DateTime.Now.Year });
                NewEditor.selcomboannoop.Items.Add(new ComboBoxItem() { Content = DateTime.Now.Year + 1 });
                NewEditor.selcomboannoop.Items.Add(new ComboBoxItem() { Content = DateTime.Now.Year + 2 });
            }


            // When ActualPackInfo is set, the cart buttons, the order group and the cart menus are
            // hidden.
            if (App.ActualPackInfo != null)
            {
                NewEditor.btnCarrello.Visibility = Visibility.Collapsed;
                NewEditor.btnCarrello2.Visibility = Visibility.Collapsed;
                NewEditor.rgOrdine.Visibility = Visibility.Collapsed;
                NewEditor.m_cartfq.Visibility = Visibility.Collapsed;
                NewEditor.m_cartp.Visibility = Visibility.Collapsed;
            }

            // For PagineIniziali books, IDFaceOffPers is forced to 6034 unless the active order
            // already has 6034 or OrdineLibro has 6031.
            if (NewEditor.Libro.Property.HasFaceOffPers == TipoFaceOff.PagineIniziali && App.ActiveOrdine.IDFaceOffPers != 6034 && OrdineLibro.IDFaceOffPers != 6031)
                OrdineLibro.IDFaceOffPers = 6034;


            // A textile preview view model is created and loaded only when the active order has a
            // non-empty AnteprimaScriptTessile.
            if (App.ActiveOrdine != null && App.ActiveOrdine.AnteprimaScriptTessile != null && App.ActiveOrdine.AnteprimaScriptTessile != "")
            {
                NewEditor.bAnteprimaTShirt.DataContext = new ViewModel.TessileViewModelSimple();
                ((ViewModel.TessileViewModelSimple)NewEditor.bAnteprimaTShirt.DataContext).LoadTessile(App.ActiveOrdine.AnteprimaScriptTessile);
            }

            // Saved books only (idformato -1): if no theme is stored on page 0, the card-theme
            // wizard opens, or failing that the design wizard.
            if (idformato < 0)
            {
                //Wizard Temi Bigliettni Visita

                if (NewEditor.temabiglietto != "")
                {
                    if (string.IsNullOrEmpty(NewEditor.Libro.Pagine[0].NomeTemaBiglietto))
                    {
                        NewEditor.OpenWizardTemaBiglietti();
                    }
                }
                else if (NewEditor.temagraficadesign != "")
                {
                    if (string.IsNullOrEmpty(NewEditor.Libro.Pagine[0].NomeTemaGraficaDesign))
                    {
                        NewEditor.OpenWizardGraficheDesign(true);
                    }
                }
            }

            //Aprire mio design dopo aver impostato pagine in base al formato

            if (info != null)
            {
                try
                {
                    // The ratio is the width of a two-page spread over the page height, rounded to
                    // 2 decimals. Example: width 20 and height 30 give 40/30 = 1.33.
                    double ratio = Math.Round((info.PaginaWidth * 2.0) / info.PagineHeight, 2);
                    
                    // Single-page products and the listed DivisorePagine values use one page width
                    // instead. With the same example, 20/30 gives 0.67.
                    if(NewEditor.Libro.PosPrimaPagina == PosPrimaPagina.SinistraProdotto || NewEditor.Libro.PosPrimaPagina == PosPrimaPagina.DestraProdotto)
                    {
                        ratio = Math.Round((info.PaginaWidth) / info.PagineHeight, 2);
                    }
                    else
                    {
                        if (OrdineLibro.Info.DivisorePagine == IDivisorePagine.PrimaPagina || OrdineLibro.Info.DivisorePagine == IDivisorePagine.Statico || OrdineLibro.Info.DivisorePagine == IDivisorePagine.ToePrimaPagina || OrdineLibro.Info.DivisorePagine == IDivisorePagine.ToePrimaUltimaPagina)
                        {
                            ratio = Math.Round((info.PaginaWidth) / info.PagineHeight, 2);
                        }
                    }

                    // The folder name is the ratio text with commas turned into dots and then dots
                    // into "X", so both "1.33" and "1,33" become "1X33" whatever the culture. The
                    // design is loaded only if that folder exists, and any error in this block is
                    // ignored, so it never stops the window from opening.
                    string mydesignPath = Path.Combine(CommonData.ZentazoPath.ZentazoFolderBase, "MioDesign", ratio.ToString().Replace(",", ".").Replace(".", "X"));
                    if (Directory.Exists(mydesignPath))
                    {
                        ((MioDesignVM)NewEditor.tabMioDesign.DataContext).LoadFromPathMioDesign(mydesignPath);
                    }
                }
                catch { }
            }

            // The window is returned configured but not shown; showing it is left to the caller.
            return NewEditor;
        }
    }
}
