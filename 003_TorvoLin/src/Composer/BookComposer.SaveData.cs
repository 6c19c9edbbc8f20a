/*
 * Saves the book open in the composer and refreshes the order that owns it. Before saving it
 * requires a Cornice on the active order when Libro.Property.QuadroCopertina is set, and lets the
 * user stop when a calendar page lacks a Datario. It then goes through the pages: unnamed pages
 * get a name, a personalised Standard FaceOff may be rebuilt around graphic 13749, and substituted
 * file paths are rewritten inside page XAML. Next it writes the photo, PDF and map lists and the
 * thumbnails, saves the book XML, rotates revision copies, reloads the book from disk and copies
 * its counters onto OrdineLibro. After a successful save it raises EndPersonalizzaLibro, may set
 * up the accessory ribbon, and may render a gadget preview image.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using CalroBex.LibriElement;
using CalroBex;
using CalroBex.StoreElement;
using System.IO;
using System.Windows.Threading;
using TorvoLin.Threading;
using TorvoLin.ViewModel;
using TorvoLin.Composer;
using System.Xml.Serialization;
using System.Diagnostics;
using CommonData;
using System.Windows.Markup;
using System.Windows.Controls.Primitives;
using FolderBrowser;
using TorteNex;
using ShaderEffectLibrary;
using RenteTor;
using Ionic.Zip;
using IxtaVo;
using TorvoLin.GraficheElement;
using GarbeRel;
using ImageUtility;
using TorvoLin.Manager;

using Utility = CommonData.Utility;

namespace TorvoLin.Composer
{
    /// <summary>
    /// Interaction logic for BookComposer.xaml
    /// </summary>
    public partial class BookComposer : System.Windows.Window
    {
        /// <summary>
        /// Returns false when the user goes off to add a missing Datario or when an exception
        /// interrupts saving, and true otherwise. The accessory-ribbon step after the save runs
        /// only when withInfo is true and a product was found.
        /// </summary>
        private bool EseguiSalvataggioDati(bool withInfo = false)
        {
            if (Libro.Property.QuadroCopertina != null)
            {
                // The prompt and the frame picker repeat until a Cornice is set on the active
                // order; the loop has no other exit, so saving cannot continue without one.
                while (App.ActiveOrdine.Cornice == null)
                {
                    MessageBox.Show("Scegli la cornice per questo prodotto");
                    SelezionaCorniceQuadroLibro();
                }
            }

            // The product is looked up before anything is saved because the cover thumbnail, the
            // accessory step and the gadget preview use it later. It may be null, and the
            // accessory and gadget steps check for that.
            CalroBex.ProductInfo prod = App.storeViewModel.GetFormato(CommonData.SilverFormatiFallBack.GetIDFormato(this.FormatoCorrente), OrdineLibro.Info.Index);

            if (wizardcalendario || wizardcalendarioscl)
            {
                if (!calendariosenzadatario)
                {
                    foreach (PageBase page in Libro.Pagine)
                    {
                        // Page 0 is exempt only when calendariosenzadatarioincopertina is set. The
                        // test searches the serialized XAML text for the marker rather than the
                        // loaded elements.
                        if ((Libro.Pagine.IndexOf(page) != 0) || (!calendariosenzadatarioincopertina))
                        {
                            if (!page.XAML.Contains("TypeElement=\"Datario\""))
                            {
                                // Answering No skips only this page, and the check moves on to the
                                // next one. Answering Yes returns before anything is written or
                                // finalised.
                                if (MessageBox.Show("Attenzione! Stai creando un calendario ma a pagina " + (Libro.Pagine.IndexOf(page) + 1) + " non hai inserito alcun datario" + Environment.NewLine + "Vuoi inserirlo ora?", "Attenzione", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                                {
                                    menu.SelectedItem = tabStrumenti;
                                    MessageBox.Show("Per inserire un Datario fai click su tasto [Datario] presente in [Strumenti]");
                                    return false;
                                }
                            }
                        }
                    }
                }
            }

            // The progress window is closed in the finally block on every way out of the try,
            // including the return inside the catch.
            Threading.Loading loading = new Threading.Loading { TestoLoad = "Salvataggio in corso" };
            bool salvataggioRiuscito = false;
            try
            {
                loading.Width = Utility.DimSafe(ActualWidth);
                loading.Height = Utility.DimSafe(ActualHeight);
                loading.Show();

                // Runs for the page being edited before the loop below reads each page's XAML.
                FinalizePagina(PageIndex, false);

                if (IsVisible)
                {
                    loading.Owner = this;
                }
                loading.Topmost = false;

                // The FaceOff fields on the order are reset here and rebuilt from the pages. If no
                // page is a FaceOff, these reset values are what gets saved.
                OrdineLibro.HasFaceOffPers = false;
                OrdineLibro.VisibileInLista = true;
                OrdineLibro.IDFInizialiFaceoff = 0;
                OrdineLibro.ScriptInizialiFaceoff = "";

                List<string[]> paginecambiate = new List<string[]>();

                foreach (CalroBex.LibriElement.PageBase page in Libro.Pagine)
                {
                    // A page without a name gets a new GUID string as its name.
                    if (String.IsNullOrEmpty(page.NomePagina))
                    {
                        page.NomePagina = Guid.NewGuid().ToString();
                    }



                    if (page is FaceOff)
                    {
                        // A FaceOff whose XAML equals the empty canvas counts as not personalised,
                        // so its IDs are cleared on both the active order and OrdineLibro.
                        if (page.XAML == XamlCanvasVuoto)
                        {
                            App.ActiveOrdine.IDFaceOffPers = 0;
                            OrdineLibro.HasFaceOffPers = false;
                            OrdineLibro.IDFaceOffPers = 0;
                        }
                        else
                        {
                            OrdineLibro.HasFaceOffPers = true;
                            OrdineLibro.IDFaceOffPers = ((FaceOff)page).IdFormato;

                            // When the active order has no FaceOff ID, the format ID just copied
                            // from the page is replaced with this fixed ID.
                            if (App.ActiveOrdine.IDFaceOffPers == 0)
                                OrdineLibro.IDFaceOffPers = 8721;

                            // For GiftBox the ID comes from idprimadedica, and break leaves the
                            // whole page loop. This page then skips path substitution and its list
                            // entry, and later pages are not processed at all.
                            if (Libro.Property.HasFaceOffPers == TipoFaceOff.GiftBox)
                            {
                                OrdineLibro.IDFaceOffPers = idprimadedica;
                                break;
                            }

                            // The first test reads the active order's ID and the second reads
                            // OrdineLibro's.
                            if (App.ActiveOrdine.IDFaceOffPers == 6031 || OrdineLibro.IDFaceOffPers == 6034)
                            {
                                OrdineLibro.IDFInizialiFaceoff = Libro.Property.IDFInizialiFaceoff;
                                // Missing initials are written back to the page as empty strings,
                                // so the script then holds plain spaces where the names would be.
                                if (string.IsNullOrEmpty(((FaceOff)page).Iniziali1))
                                    ((FaceOff)page).Iniziali1 = "";
                                if (string.IsNullOrEmpty(((FaceOff)page).Iniziali2))
                                    ((FaceOff)page).Iniziali2 = "";


                                // Example: Iniziali1 "A", Iniziali2 "B" and IdColoreIniziale 0
                                // give "A B colore oro". Any other colour ID gives "A B colore
                                // argento".
                                OrdineLibro.ScriptInizialiFaceoff = ((FaceOff)page).Iniziali1 + " " + ((FaceOff)page).Iniziali2 + (((FaceOff)page).IdColoreIniziale == 0 ? " colore oro" : " colore argento");

                            }

                            // For a non-Standard FaceOff, a Personalizzato style turns
                            // HasFaceOffPers back off. Only the Standard type reaches the rebuild
                            // below.
                            if (Libro.Property.HasFaceOffPers != TipoFaceOff.Standard)
                            {
                                if (((FaceOff)page).FaceoffStyle == FaceOff.StyleType.Personalizzato)
                                {
                                    OrdineLibro.HasFaceOffPers = false;
                                }
                            }
                            else
                            {
                                if ((((FaceOff)page).FaceoffStyle == FaceOff.StyleType.Personalizzato))
                                {
                                    if (((FaceOff)page).PathFoto == null)
                                        ((FaceOff)page).PathFoto = "";
                                    // The page is rebuilt when it is not already on graphic 13749
                                    // or has no photo path. A page with both is left unchanged.
                                    if ((((FaceOff)page).IdGrafica != 13749) || (((FaceOff)page).PathFoto == ""))
                                    {
                                        SyncManager sync = new SyncManager();
                                        // The page is loaded into a new canvas and then cleared,
                                        // so the rebuilt page holds only the background graphic
                                        // added below; every earlier element of this page is
                                        // dropped.
                                        Canvas parent = LibriElement.PageBaseManager.LoadPage(Libro.Pagine[Libro.Pagine.IndexOf(page)], true, sync);
                                        parent.Children.Clear();

                                        // Page size in pixels is centimetres times DPIBase divided
                                        // by 2.54. For example, a 21 cm side at 300 gives 21 * 300
                                        // / 2.54 ≈ 2480. Measure and Arrange give the detached
                                        // canvas a layout before it is drawn and serialized.
                                        parent.Measure(Utility.SizeSafe(Libro.Pagine[Libro.Pagine.IndexOf(page)].Modello.SuperficieCM.Width * DPIBase / 2.54, Libro.Pagine[Libro.Pagine.IndexOf(page)].Modello.SuperficieCM.Height * DPIBase / 2.54));
                                        parent.Arrange(new Rect(Utility.SizeSafe(Libro.Pagine[Libro.Pagine.IndexOf(page)].Modello.SuperficieCM.Width * DPIBase / 2.54, Libro.Pagine[Libro.Pagine.IndexOf(page)].Modello.SuperficieCM.Height * DPIBase / 2.54)));

                                        ((GraficheModel)LBgrafiche.DataContext).GetFaceOffGrafiche();
                                        // If the list has no graphic with this ID, the rebuild is
                                        // skipped and the page keeps its original XAML.
                                        GraficaWithImage gi = ((GraficheModel)LBgrafiche.DataContext).FaceOffGrafiche.Where(x => x.IDGrafica == 13749).FirstOrDefault();

                                        if (gi != null)
                                        {
                                            string phpath = System.IO.Path.Combine(FileTypeInfo.GetDirectory(gi.GraficaInfo.TipoFile, TipoFileDownload.Grafiche), gi.GraficaInfo.NomeFile);
                                            ((FaceOff)page).IdGrafica = gi.IDGrafica;
                                            GraficaSfondo gr = new GraficaSfondo(gi.IDGrafica.ToString(), phpath)
                                            {
                                                Layout = GraficheLayout.Adatta,
                                                Width = Utility.DimSafe(page.Modello.SuperficieCM.Width * DPIBase / 2.54),
                                                Height = Utility.DimSafe(page.Modello.SuperficieCM.Height * DPIBase / 2.54),
                                                Reflection = false
                                            };
                                            parent.Children.Add(gr);

                                            // The manager is flagged as modified while the rebuilt
                                            // page is rendered. The finally block clears the flag
                                            // only after the whole save succeeds.
                                            PManager.Modified = true;

                                            List<FrameworkElement> temp = new List<FrameworkElement>();
                                            PManager.ShowCanvasStampa(parent, System.Windows.Visibility.Collapsed, ref temp);
                                            // The thumbnail is drawn between two ShowCanvasStampa
                                            // calls, one with Collapsed and one with Visible. The
                                            // overlay elements listed here and, for
                                            // black-and-white books, a monochrome effect are
                                            // passed in with it.
                                            Miniature.SetMiniatura(Libro.Pagine.IndexOf(page), parent, MiniatureLibrary.Miniatura.ITipoMiniatura.Libro, Utility.SizeSafe(Libro.Pagine[Libro.Pagine.IndexOf(page)].Modello.SuperficieCM.Width * DPIBase / 2.54, Libro.Pagine[Libro.Pagine.IndexOf(page)].Modello.SuperficieCM.Height * DPIBase / 2.54), Libro.Pagine[Libro.Pagine.IndexOf(page)].DesMese, GetModeDrawPage(Libro.Pagine.IndexOf(page)), new List<FrameworkElement>() { brdCrocini.Parent as FrameworkElement, maskCopertina.IsVisible ? maskCopertina : null, rsctIncertezza, rsctIncertezzap }, Libro.Property.IsBlackWhite ? new Monocromatico() : null);
                                            PManager.ShowCanvasStampa(parent, System.Windows.Visibility.Visible, ref temp);

                                            // The manager's canvas is swapped to the rebuilt one
                                            // so that EndFinalizeElements works on it. The
                                            // previous canvas is kept so it can be put back into
                                            // brdCanvas after serialization.
                                            var gridParent = PManager.CVSParent;

                                            PManager.CVSParent = parent;
                                            PManager.EndFinalizeElements();

                                            // Selectors are collected first and removed after the
                                            // loop, because removing items from Children while
                                            // enumerating it would break the enumeration.
                                            List<DragSelector> selectors = new List<DragSelector>();
                                            foreach (object o in parent.Children)
                                            {
                                                if (o is DragSelector)
                                                {
                                                    selectors.Add((DragSelector)o);
                                                }
                                                if (o is GraficaSfondo)
                                                {
                                                    ((GraficaSfondo)o).FinalizeGrafica();
                                                }
                                            }

                                            foreach (DragSelector dr in selectors)
                                            {
                                                parent.Children.Remove(dr);
                                            }

                                            string xam = System.Windows.Markup.XamlWriter.Save(parent);
                                            brdCanvas.Child = gridParent;
                                            // The colour-adjustment effect name is replaced in the
                                            // markup, and a neutral effect block (brightness 0,
                                            // contrast 1, temperature 0, saturation 1) is removed,
                                            // so the stored page carries neither.
                                            xam = xam.Replace("fx_RegolazioneColore", "Nulla");
                                            xam = xam.Replace("<Grid.Effect><sel:RegolazioneColore Brightness=\"0\" Contrast=\"1\" Temperature=\"0\" Saturation=\"1\" /></Grid.Effect>", "");
                                            
                                            // The rebuilt markup and its pixel size are written
                                            // back to the page in Libro. Zoom is copied only when
                                            // the manager exists.
                                            Libro.Pagine[Libro.Pagine.IndexOf(page)].XAML = xam;
                                            Libro.Pagine[Libro.Pagine.IndexOf(page)].Width = Utility.DimSafe(((FaceOff)page).Modello.SuperficieCM.Width * DPIBase / 2.54);
                                            Libro.Pagine[Libro.Pagine.IndexOf(page)].Height = Utility.DimSafe(((FaceOff)page).Modello.SuperficieCM.Height * DPIBase / 2.54);
                                            if (PManager != null)
                                            {
                                                Libro.Pagine[Libro.Pagine.IndexOf(page)].Zoom = PManager.ZoomFactor;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (lsPathDaSostituire.Count > 0)
                    {
                        foreach (string[] pathsostituzione in lsPathDaSostituire)
                        {
                            // Each path is first unescaped and then escaped again, so a value that
                            // is already "&amp;" does not become "&amp;amp;". The list entries are
                            // changed in place, so this must stay repeatable when the next page
                            // reuses them.
                            if (pathsostituzione[0].Contains("&amp;"))
                                pathsostituzione[0] = pathsostituzione[0].Replace("&amp;", "&");
                            if (pathsostituzione[0].Contains("&"))
                                pathsostituzione[0] = pathsostituzione[0].Replace("&", "&amp;");
                            if (pathsostituzione[1].Contains("&amp;"))
                                pathsostituzione[1] = pathsostituzione[1].Replace("&amp;", "&");
                            if (pathsostituzione[1].Contains("&"))
                                pathsostituzione[1] = pathsostituzione[1].Replace("&", "&amp;");
                            // The replacement works on the raw XAML text, so both paths must match
                            // their XML-escaped form there.
                            page.XAML = page.XAML.Replace(pathsostituzione[0], pathsostituzione[1]);
                        }
                    }

                    paginecambiate.Add(new string[] { Libro.Pagine.IndexOf(page).ToString(), page.XAML, page.Tipo.ToString() });
                }


                // The photo, PDF and map lists are written as XML files in the order's base
                // directory.
                FotosManager.SerializeFoto(System.IO.Path.Combine(App.ActiveOrdine.DirectoryBase, "listaFoto.xml"), (FotosVM)tabFoto.DataContext);
                PDFManager.SerializePDF(System.IO.Path.Combine(App.ActiveOrdine.DirectoryBase, "listaPDF.xml"), (PDFVM)tabPDF.DataContext);


                ElementManager.SerializeFotoMaps(System.IO.Path.Combine(App.ActiveOrdine.DirectoryBase, "FotoMaps.xml"));

                // The thumbnail folder is created when it is missing. All thumbnails then go into
                // a single _min.xps file inside it.
                if (!Directory.Exists(this.MiniatureFolder))
                {
                    Directory.CreateDirectory(this.MiniatureFolder);
                }
                Miniature.SaveIntoFile(System.IO.Path.Combine(this.MiniatureFolder, "_min.xps"));


                ///////backup
                Exiting = true;
                // Writes the whole book to the order's book file. The revision copies below are
                // made from files on disk after this write.
                LibroManager.SaveXML(App.ActiveOrdine.FileLibro.FileName, Libro);

                // Revision copies are shifted from the oldest down. For book.xml, bookrev2.xml is
                // copied over bookrev3.xml, then bookrev1.xml over bookrev2.xml; going downward
                // moves each copy before it is overwritten. Missing source files are skipped.
                // Replace removes every ".xml" in the path, not only the extension.
                for (int i = 3; i > 1; i--)
                {
                    string toinfo = OrdineLibro.FileLibro.FileName.Replace(".xml", "") + "rev" + i + ".xml";
                    string frominfo = OrdineLibro.FileLibro.FileName.Replace(".xml", "") + "rev" + (i - 1) + ".xml";
                    if (File.Exists(frominfo))
                    {
                        FileInfo file = new FileInfo(frominfo);
                        file.CopyTo(toinfo, true);
                    }
                }

                OrdineLibro.LibriPocket = Libro.LibriPockets;



                FileInfo file2 = new FileInfo(App.ActiveOrdine.FileLibro.FileName);
                // The file just saved becomes rev1, so rev1 matches the current book while rev2
                // and rev3 hold what rev1 and rev2 held before.
                file2.CopyTo(App.ActiveOrdine.FileLibro.FileName.Replace(".xml", "") + "rev1.xml", true);

                // Libro is replaced by the book read back from disk. From here on the in-memory
                // book is the saved one, and references to the old object no longer match Libro.
                Libro = LibroManager.ReadFromXML(App.ActiveOrdine.FileLibro.FileName);


                CreaMiniaturaCopertina(prod);
                OrdineLibro.PathMiniaturaCopertina = OrdineLibro.PathImmagineCopertina;

                // The editor reloads the page at the same PageIndex from the reloaded book.
                LoadPage(Libro.Pagine[PageIndex].XAML, PageIndex);
                OrdineLibro.Modificato = true;
                // Page counts and cover flags on the order are recomputed from the reloaded book,
                // and the order is marked modified with the current time.
                OrdineLibro.NumeroPagineLibro = Libro.PagineCompilate;
                OrdineLibro.NumeroPagineCompilate = Libro.NumeroPagineCompilate();
                OrdineLibro.IsCopertinaCompilata = Libro.IsCopertinaCompilata;
                OrdineLibro.CopertinaPresenteCompilata = Libro.CopertinaPresenteCompilata();

                OrdineLibro.DataUltimaModifica = DateTime.Now;
                salvataggioRiuscito = true;


            }
            catch (Exception ex)
            {
                // Any exception stops the save and returns false. Files written before the
                // failure, such as the lists or the book XML, stay on disk.
                Trace.TraceError("008: Errore su SalvataggiDati");
                Trace.Write(ex);
                return false;
            }
            finally
            {
                // The modified flag is cleared only when the save succeeded.
                if (salvataggioRiuscito)
                    PManager.Modified = false;
                loading.Close();
            }

            // Exiting is set just before the book is written. If saving threw, the method has
            // already returned false and the event does not fire.
            if (Exiting && EndPersonalizzaLibro != null)
            {
                EndPersonalizzaLibro(this, new EventArgs());
            }

            if (prod != null && withInfo)
            {
                // All three accessory menu entries start collapsed. They are shown again only when
                // the product detail title, compared in lower case, matches one of the two cases
                // below.
                m_accessori.Visibility = Visibility.Collapsed;
                m_accessoria.Visibility = Visibility.Collapsed;
                m_accessori_ftq.Visibility = Visibility.Collapsed;

                if (prod.ItemDettaglio != null)
                {
                    if (prod.ItemDettaglio.Titolo.ToLower() == "cornice")
                    {
                        var AccessoriCommand = this.FindResource("AccessoriCommand");
                        if (AccessoriCommand != null && AccessoriCommand is Microsoft.Windows.Controls.Ribbon.RibbonCommand)
                        {
                            ((Microsoft.Windows.Controls.Ribbon.RibbonCommand)AccessoriCommand).LabelTitle = "Cornici";
                            ((Microsoft.Windows.Controls.Ribbon.RibbonCommand)AccessoriCommand).ToolTipTitle = "Tipo cornice";
                            ((Microsoft.Windows.Controls.Ribbon.RibbonCommand)AccessoriCommand).ToolTipDescription = "Scegli e aggiungi al tuo prodotto la cornice che desideri";
                        }

                        m_accessori.Visibility = Visibility.Visible;
                        m_accessoria.Visibility = Visibility.Visible;
                        m_accessori_ftq.Visibility = Visibility.Visible;

                        if (tabAccessori.Visibility == Visibility.Collapsed)
                            tabAccessori.Visibility = Visibility.Visible;
                    }

                    // For a border colour the ftq entry stays collapsed, and only the other two
                    // entries are shown.
                    if (prod.ItemDettaglio.Titolo.ToLower() == "colore bordo")
                    {
                        var AccessoriCommand = this.FindResource("AccessoriCommand");
                        if (AccessoriCommand != null && AccessoriCommand is Microsoft.Windows.Controls.Ribbon.RibbonCommand)
                        {
                            ((Microsoft.Windows.Controls.Ribbon.RibbonCommand)AccessoriCommand).LabelTitle = "Colore bordo";
                            ((Microsoft.Windows.Controls.Ribbon.RibbonCommand)AccessoriCommand).ToolTipTitle = "Colore bordatura";
                            ((Microsoft.Windows.Controls.Ribbon.RibbonCommand)AccessoriCommand).ToolTipDescription = "Scegli e aggiungi al tuo prodotto il colore del bordo che desideri";
                        }
                        m_accessori.Visibility = Visibility.Visible;
                        m_accessoria.Visibility = Visibility.Visible;
                        m_accessori_ftq.Visibility = Visibility.Collapsed;

                        if (tabAccessori.Visibility == Visibility.Collapsed)
                            tabAccessori.Visibility = Visibility.Visible;
                    }
                }

                // When no accessory applies, the order's sub-detail and title suffix are cleared,
                // so both titles become the book name followed by a space. Otherwise the accessory
                // chooser opens.
                if (m_accessori.Visibility != Visibility.Visible)
                {
                    OrdineLibro.IDSubDettordine = 0;
                    OrdineLibro.DesTitoloInfo = "";


                    Title = "Composer" + " - " + Libro.Nome + " " + OrdineLibro.DesTitoloInfo;

                    OrdineLibro.Info.Titolo = Libro.Nome + " " + OrdineLibro.DesTitoloInfo;
                }
                else
                {
                    OpenSceltaAccessorio();
                }
            }
            
            // Preview rendering is for gadget composers whose gadget type does not contain
            // "composer". This reads prod.ItemInfo, so it is skipped when prod is null.
            if (IsGadgetComposer && prod != null && ! prod.ItemInfo.TipoComposerGadget.ToLower().Contains("composer"))
            {
                
                // The graphic lookup runs only when the first page has a nonzero top graphic ID.
                if (Libro.Pagine[0].IDGraficaBRIVOBEXTop != 0)
                {
                    GraficaWithImage GrImg = null;

                    // Graphics come from the regular model unless the book has a locked element,
                    // in which case the lock model is searched. The regular image list is filled
                    // from the first BRIVOBEX category when it has not been loaded yet.
                    if (App.graficheModel != null && Libro.Property.ElementoBloccato == null)
                    {

                        // When the image list has not been loaded yet, it is filled from the first
                        // category so the lookup below has something to search.
                        if (App.graficheModel.GraficheImage == null && App.graficheModel.CategorieCalendariBRIVOBEX.Count > 0)
                            App.graficheModel.SetDataImage(App.graficheModel.CategorieCalendariBRIVOBEX[0].CategoryPath);


                        GrImg = (from GraficaWithImage x in App.graficheModel.GraficheImage where x.IDGrafica == Libro.Pagine[0].IDGraficaBRIVOBEXTop select x).FirstOrDefault();

                    }

                    // The lock model is searched only when the regular lookup found nothing and
                    // the book has a locked element.
                    if (GrImg == null && Libro.Property.ElementoBloccato != null)
                    {
                        GrImg = (from GraficaWithImage x in App.graficheLockModel.GraficheLockImage where x.IDGrafica == Libro.Pagine[0].IDGraficaBRIVOBEXTop select x).FirstOrDefault();
                    }

                    if (GrImg != null)
                    {
                        Image bi = new Image();


                        FileDownloadInfo di = new FileDownloadInfo();

                        di.NomeFile = System.IO.Path.Combine(FileTypeInfo.GetDirectory(GrImg.GraficaInfo.TipoFile, TipoFileDownload.Grafiche), GrImg.GraficaInfo.NomeFile);
                        di.TipoFile = SyncFileType.Graphic;
                        PhotoLoader.Loader.SetDisplayOption(bi, PhotoLoader.DisplayOptions.Grafica);
                        // The loader is given the source only when the graphic file is not on
                        // disk, and the call is made while holding the lock on this window.
                        if (!File.Exists(di.NomeFile))
                        {
                            lock (this)
                            {
                                PhotoLoader.Loader.SetSource(bi, di);
                            }
                        }
                    }
                }

                var direcInfo = new System.IO.DirectoryInfo(App.ActiveOrdine.DirectoryBase);
                // Example: an order folder named ord5 and IDFormato 42 give GADGET_ord5_42.jpg
                // inside that folder.
                string dirpath = System.IO.Path.Combine(App.ActiveOrdine.DirectoryBase, "GADGET_" + direcInfo.Name + "_" + OrdineLibro.IDFormato + ".jpg");

                // The DPI comes from page idPage, but the size comes from page 0. Pixels are cm /
                // 2.54 * dpi, so a 10 by 15 cm page at 300 DPI gives about 1181 by 1772.
                double dpi =Libro.Pagine[idPage].Modello.DPI;
                Size dimimg = new Size(Libro.Pagine[0].Modello.SuperficieCM.Width / 2.54 * dpi, Libro.Pagine[0].Modello.SuperficieCM.Height / 2.54 * dpi);

                // Page 0 is loaded at that DPI, truncated to an integer, and its whole area is
                // drawn at the computed size into the file named above.
                Canvas c = LibriElement.PageBaseManager.LoadPage(Libro.Pagine[0], (int)dpi, new SyncManager());
                DrawManager.CanvasToImageFile(dirpath, c, dimimg, dimimg, 0, DrawManager.PageArea.All, (int)dpi);
                OrdineLibro.VisibileInLista = true;
            }

            // Reached only when saving succeeded. A declined calendar check or a failed save
            // returns false.
            return true;
        }
    }
}
