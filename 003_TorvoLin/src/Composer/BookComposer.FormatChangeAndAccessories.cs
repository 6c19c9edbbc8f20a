/*
 * Partial window logic for the book composer that handles changing the product format, applying
 * top graphics and effects, and keeping the accessories summary list in sync with the order. A
 * format change builds a fresh book from the price list and copies its properties onto the
 * existing Libro object; the fixed-page variant instead keeps existing pages and only appends the
 * missing ones. The accessories summary is rebuilt by AggiornaDatiAccessori from OrdineLibro,
 * App.OrdineCreate and PocketsManager, and it also writes some summary texts back into
 * OrdineLibro. Several visibility-change handlers trigger that rebuild, and the showaccessori flag
 * stops it from running inside itself. The measurement handlers convert pixel sizes at 96 dpi into
 * the centimetre surfaces stored on each page model.
 */
using CommonData;
using GarbeRel;
using CalroBex;
using CalroBex.LibriElement;
using CalroBex.StoreElement;
using InstagramPhotoControl;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using FolderBrowser;
using WPFFolderBrowser;
using TorvoLin.Manager;
using TorvoLin.ViewModel;
using TorvoLin.MyUserControl;
using static MiniatureLibrary.Miniatura;
using FxTool.DataModel;
using FxTool;

using TorvoLin.GraficheElement;
using res = TorvoLin.Properties.Resources;

namespace TorvoLin.Composer
{
    /// <summary>
    /// Logica di interazione per BookComposer.xaml
    /// </summary>
    public partial class BookComposer : Window
    {
        #region evento on/off fotoquadro
        /// <summary>
        /// Applies the effect bound to the clicked element's DataContext, which must be an
        /// AppEffetti, to every currently selected element.
        /// </summary>
        private void ApplicaFXFotoQuadro(object sender, MouseButtonEventArgs e)
        {
            // An empty selection only produces a warning; with no selected elements the loop below
            // has nothing to apply.
            if (this.PManager.SelectedElement.Count == 0)
                 MessageBox.Show("Non hai selezionato alcuna foto. Seleziona prima una foto e poi premi sull'effetto che desideri");

            foreach (ZentazoElement item in PManager.SelectedElement)
            {
                // The sender's DataContext is cast directly, so a control bound to anything other
                // than AppEffetti throws here.
                item.ApplicaEffettoFX((FxTool.DataModel.AppEffetti)((FrameworkElement)sender).DataContext);
            }
        }
        #endregion

        /// <summary>
        /// Shows the photo-frame tabs; events raised before the window has loaded are ignored so
        /// initial XAML state does not trigger the tab logic.
        /// </summary>
        private void toggleSwitch1_Checked(object sender, RoutedEventArgs e)
        {
            //show per fotoframe
            if (!this.IsLoaded)
                return;

            showFotoQyadroTabs(true, false);
        }

        /// <summary>
        /// Counterpart of the Checked handler: hides the photo-frame tabs, with the same guard
        /// against events raised before load.
        /// </summary>
        private void toggleSwitch1_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.IsLoaded)
                return;

            showFotoQyadroTabs(false, false);
        }

        /// <summary>
        /// Closes the format-change panel and, when the delete-photo panel is also open, closes it
        /// too and resyncs the auto-composition wizard.
        /// </summary>
        private void ChiudiCF_Click(object sender, RoutedEventArgs e)
        {
            brdCambioFormato.Visibility = System.Windows.Visibility.Collapsed;
            if (this.brdDelFoto.IsVisible)
            {
                this.brdDelFoto.Visibility = System.Windows.Visibility.Collapsed;
                ((ComposerViewModel)this.wizAutocomposizione.DataContext).NumFotoSelect = ((FotosVM)this.tabFoto.DataContext).Fotos.Count;
                ((ComposerViewModel)this.wizAutocomposizione.DataContext).AggiornaControlliAutoComposizione();
}
        }

        /// <summary>
        /// Handler for choosing a format in the change-format list; items with no bound ProductInfo
        /// are ignored.
        /// </summary>
        private void BtnCFScegli_Click(object sender, RoutedEventArgs e)
        {
            if(((FrameworkElement)sender).DataContext == null)
                return;

            CalroBex.ProductInfo info = (ProductInfo)((FrameworkElement)sender).DataContext;
            CambiaFormato(info);
        }

        /// <summary>
        /// Full format change: the current book's pages and cover are replaced by those of a newly
        /// created book, so existing page content is not carried over.
        /// </summary>
        void CambiaFormato(ProductInfo info)
        {
            brdCambioFormato.Visibility = System.Windows.Visibility.Collapsed;

            // The wait cursor stays set until just before saving and is cleared explicitly; an
            // exception in between would leave it set.
            Mouse.OverrideCursor = Cursors.Wait;

            // A fresh book for the chosen format ID is generated from the price list only as a
            // source of properties; it is never assigned to Libro itself.
            CalroBex.LibriElement.Libro newlibro = CalroBex.LibriElement.LibroManager.CreateLibro(App.Listino, info.ItemInfo.IDFormato, App.IsBrivobex, false, null, null);
            // Wall formats use the short description as their title.
            if (info.ItemInfo.FormatoType == TipoFormato.Wall)
                info.ItemInfo.Titolo = info.ItemInfo.DesBreve;

            // The order keeps its own clone of the item info, and the title is copied again after
            // cloning so the Wall title override above is kept.
            OrdineLibro.Info = info.ItemInfo.Clona();
            OrdineLibro.Info.Titolo = info.ItemInfo.Titolo;

            FormatoCorrente = info.ItemInfo.IDFormato;

            // Properties are copied one by one onto the existing Libro instance instead of
            // replacing the object, so anything holding a reference to Libro sees the new format.
            Libro.Formato = newlibro.Formato;
            Libro.Titolo = newlibro.Titolo;
            Libro.Nome = newlibro.Nome;
            Libro.MaxCopie = newlibro.MaxCopie;
            Libro.MinCopie = newlibro.MinCopie;
            Libro.Property = newlibro.Property;
            Libro.Wizard = newlibro.Wizard;
            Libro.Copertina = newlibro.Copertina;
            // Pages and cover are taken wholesale from the new book, unlike CambiaFormatoPagFisse
            // which keeps the existing ones.
            Libro.Pagine = newlibro.Pagine;
            Libro.pagineObbligatorie = newlibro.pagineObbligatorie;
            Libro.pagineTotali = newlibro.pagineTotali;
            Libro.pagineMax = newlibro.pagineMax;

            // After the swap the zoom is recomputed for the new page size and the photo frame is
            // reloaded with no border.
            refreshZomFactor();
            LoadFotoQuadro(BookComposer.TipoBordoFotoQuadro.None);

            this.Title = "Composer - " + Libro.Nome + " " + OrdineLibro.DesTitoloInfo;

            AggiornaStatoIndicatori(false);
            txtTitolo.Text = Libro.Nome;
            Mouse.OverrideCursor = null;
            // The window title, indicators and title box are refreshed before the data is saved
            // with the new format.
            this.EseguiSalvataggioDati(true);
        }
        /// <summary>
        /// Format change that keeps the existing pages and cover design and only appends the pages
        /// the new format has beyond the current count.
        /// </summary>
        void CambiaFormatoPagFisse(ProductInfo info)
        {
            Mouse.OverrideCursor = Cursors.Wait;

            CalroBex.LibriElement.Libro newlibro = CalroBex.LibriElement.LibroManager.CreateLibro(App.Listino, info.ItemInfo.IDFormato, App.IsBrivobex, false, null, null);
            if (info.ItemInfo.FormatoType == TipoFormato.Wall)
                info.ItemInfo.Titolo = info.ItemInfo.DesBreve;

            OrdineLibro.Info = info.ItemInfo.Clona();
            OrdineLibro.Info.Titolo = info.ItemInfo.Titolo;

            // Hides the add-fixed-pages control when no other format in the same change category
            // offers more total pages than the chosen one, so no further upgrade is available.
            if(App.storeViewModel.AllFormati.Where(x=>x.NodoFormato.Formato != info.NodoFormato.Formato && x.CatCambioFormato == info.CatCambioFormato && x.NumeroPagineTotali > info.NumeroPagineTotali).ToList().Count == 0)
            {
                this.m_addPfisse.Visibility = System.Windows.Visibility.Collapsed;
            }
            FormatoCorrente = info.ItemInfo.IDFormato;

            Libro.Formato = newlibro.Formato;
            Libro.Titolo = newlibro.Titolo;
            Libro.Nome = newlibro.Nome;
            Libro.MaxCopie = newlibro.MaxCopie;
            Libro.MinCopie = newlibro.MinCopie;
            Libro.Property = newlibro.Property;
            Libro.Wizard = newlibro.Wizard;

            // Only Page-type pages are counted. Example: 20 current Page pages and a new book with
            // 24 pages append newlibro pages at indexes 20 to 23, four pages in total.
            int npag = Libro.Pagine.Where(x => x.Tipo == BaseType.Page).ToList().Count;
            for (int i = 0; i < newlibro.Pagine.Count - npag; i++)
            {
                // The page object from the new book is appended, then a canvas sized to its
                // surface is built to generate its thumbnail.
                Libro.Pagine.Add(newlibro.Pagine[npag + i]);
                Canvas cv = new Canvas();
                // Page size in pixels is centimetres divided by 2.54 and multiplied by DPIBase; at
                // 96 DPI a 30 cm width gives about 1134 px.
                Size ss = new Size((Libro.Pagine[Libro.Pagine.Count - 1].Modello.SuperficieCM.Width / 2.54) * DPIBase,
                    (Libro.Pagine[Libro.Pagine.Count - 1].Modello.SuperficieCM.Height / 2.54) * DPIBase);

                cv.Arrange(new Rect(0, 0, ss.Width, ss.Height));
                cv.Measure(Utility.SizeSafe(ss.Width, ss.Height));
                // The empty thumbnail style follows the order's page divisor: Eight and Twelve use
                // the eight-up green style, Six uses the six-up style, and any other divisor uses
                // the plain green one.
                if(OrdineLibro.Info.DivisorePagine == IDivisorePagine.Eight || OrdineLibro.Info.DivisorePagine == IDivisorePagine.Twelve)
                    Miniature.AddMiniaturaVuota(cv, Utility.SizeSafe(ss.Width, ss.Height), ITipoMiniatura.GreenUpEight);
                else if(OrdineLibro.Info.DivisorePagine == IDivisorePagine.Six)
                    Miniature.AddMiniaturaVuota(cv, Utility.SizeSafe(ss.Width, ss.Height), ITipoMiniatura.GreenUpSix);
                else
                    Miniature.AddMiniaturaVuota(cv, Utility.SizeSafe(ss.Width, ss.Height), ITipoMiniatura.Verde);
            }

            //copertina solo cambio xaml
            string xamlscatola = "";
            // The cover object is replaced with the new format's cover but keeps the old cover
            // XAML, so the user's cover design survives. If either cover is null, the old cover
            // stays untouched.
            if (this.Libro.Copertina != null && newlibro.Copertina != null)
            {
                xamlscatola = Libro.Copertina.XAML;
                Libro.Copertina = newlibro.Copertina;
                Libro.Copertina.XAML = xamlscatola;
            }
            // Page limits always come from the new format so later checks validate against it.
            Libro.pagineObbligatorie = newlibro.pagineObbligatorie;
            Libro.pagineTotali = newlibro.pagineTotali;
            Libro.pagineMax = newlibro.pagineMax;

            refreshZomFactor();
            this.Title = "Composer - " + Libro.Nome + " " + OrdineLibro.DesTitoloInfo;

            AggiornaStatoIndicatori(false);
            txtTitolo.Text = Libro.Nome;
            Mouse.OverrideCursor = null;
            this.EseguiSalvataggioDati(true);
        }
        /// <summary>
        /// Applies the chosen top graphic as a background either to every page or only to the
        /// current page, rebuilding each affected page around a photo placeholder.
        /// </summary>
        private void SelectGraficaTop_SelectGrafica(object sender, RoutedEventSelectGraficaArgs e)
        {
            string IDGrafica = e.IDGraficaTop.ToString();
            // The graphic file path is the GraficaTop sync folder combined with the file name
            // carried by the event.
            string FullName = Path.Combine(FileTypeInfo.GetDirectory(SyncFileType.GraficaTop), e.NomeGraficaTop);


            // The current page is refreshed before the loop, which reloads pages into the shared
            // brdCanvas one at a time.
            this.RefreshPagina(PageIndex);

            //metto top in ogni pagina che trovo
            foreach (PageBase item in Libro.Pagine)
            {
                // ApplicaTutte selects all pages; otherwise only the page whose index equals
                // PageIndex is processed.
                if ((e.ApplicaTutte) || (Libro.Pagine.IndexOf(item) == PageIndex))
                {
                    // Cover and FaceOff pages never receive a top graphic.
                    if (item is Copertina || item is FaceOff)
                        continue;

                    // Each page is loaded into the shared brdCanvas, so all later steps work on
                    // the canvas of the page being processed.
                    LoadPage(item.XAML, Libro.Pagine.IndexOf(item));

                    // The canvas is sized in pixels from the page surface in centimetres, and it
                    // is measured and arranged only when both dimensions are numbers.
                    brdCanvas.Width = Utility.DimSafe(item.Modello.SuperficieCM.Width * DPIBase / 2.54);
                    brdCanvas.Height = Utility.DimSafe(item.Modello.SuperficieCM.Height * DPIBase / 2.54);
                    if (!double.IsNaN(item.Modello.SuperficieCM.Width) && !double.IsNaN(item.Modello.SuperficieCM.Height))
                    {
                        ((Canvas)brdCanvas.Child).Measure(Utility.SizeSafe(item.Modello.SuperficieCM.Width * DPIBase / 2.54, item.Modello.SuperficieCM.Height * DPIBase / 2.54));
                        ((Canvas)brdCanvas.Child).Arrange(new Rect(Utility.SizeSafe(item.Modello.SuperficieCM.Width * DPIBase / 2.54, item.Modello.SuperficieCM.Height * DPIBase / 2.54)));
                    }

                    // This value is used as the inset of the placeholder from the inner red area's
                    // left and top, and twice over to shrink its size.
                    double widthImageSG = 37.79527559055118;
                    double heightImageSG = 37.79527559055118;

                    // Existing elements are copied to a list first because ResetPagina below
                    // clears the canvas, and they are added back afterwards.
                    List<ZentazoElement> LstElement = new List<ZentazoElement>();
                    foreach (object obj in ((Canvas)brdCanvas.Child).Children)
                    {
                        if (obj is ZentazoElement)
                            LstElement.Add((ZentazoElement)obj);
                    }

                    // Layout and page are reset before the saved elements are put back, so the
                    // page ends up with its old elements plus the placeholder and background added
                    // below.
                    PManager.ResetLayOut(false, false);
                    ResetPagina(item, true);

                    foreach (ZentazoElement itemh in LstElement)
                    {
                        ((Canvas)brdCanvas.Child).Children.Add(itemh);

                        if (itemh.TypeElement == ZentazoElementType.Photo)
                        {
                            // Re-added photos are marked as used in the photo browser, matched by
                            // full path; photos not found in the browser are skipped.
                            PhotoBrowser ph = ((FotosVM)tabFoto.DataContext).Fotos.Where(x => x.FullPath == itemh.PathSource).FirstOrDefault();

                            if (ph != null)
                                ph.SetUsed(1, Libro.NascondiFotoUsate);
                        }
                    }

                    // The square placeholder has a side equal to the inner area height minus twice
                    // the inset. Example: a 500 px inner height gives a side of about 424 px.
                    PManager.AggiungiSegnaposto(new Point((PManager.AreaInnerRossa.Left + widthImageSG), PManager.AreaInnerRossa.Top + widthImageSG), Utility.SizeSafe((PManager.AreaInnerRossa.Height - (heightImageSG * 2)), (PManager.AreaInnerRossa.Height - (heightImageSG * 2))));

                    // The placeholder checkbox is turned on if it was off, so placeholders are
                    // shown after the graphic is applied.
                    if (!chkSegnaposto.IsChecked.Value)
                        chkSegnaposto.IsChecked = true;

                    PManager.LoadImgToSegnaposto(false);
                    // The background graphic is sized to the canvas's actual size and laid out
                    // with the page ratio, then added after the elements and the page is
                    // refreshed.
                    GraficaSfondo newgrafica = new GraficaSfondo(IDGrafica, FullName);
                    newgrafica.Layout = GraficheLayout.SfondoRapportoPagina;
                    newgrafica.Width = Utility.DimSafe(brdCanvas.ActualWidth);
                    newgrafica.Height = Utility.DimSafe(brdCanvas.ActualHeight);
                    newgrafica.Reflection = false;

                    if (newgrafica != null)
                    {
                        ((Canvas)brdCanvas.Child).Children.Add(newgrafica);
                        RefreshPagina(Libro.Pagine.IndexOf(item));
                    }
                }
            }
        }
        
        /// <summary>
        /// Runs when a watched panel (for example the cover chooser) changes visibility: it clears
        /// the main grid background, recalculates the cover if needed and refreshes the
        /// accessories.
        /// </summary>
        private void BookComposer_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (GrMainComponent != null)
                GrMainComponent.Background = null;

            // For a SceltaCopertine sender the handler unsubscribes itself, so it reacts to one
            // visibility change per subscription.
            if (sender != null && sender is SceltaCopertine)
            {
                ((SceltaCopertine)sender).IsVisibleChanged -= BookComposer_IsVisibleChanged;
            }

            // The cover is recalculated only when the ordered cover's extended description differs
            // from the stored cambiocopertina value.
            if (OrdineLibro != null && OrdineLibro.Copertina != null && !string.IsNullOrEmpty(OrdineLibro.Copertina.DescEstesa) && this.cambiocopertina != OrdineLibro.Copertina.DescEstesa)
                RicalcolaCopertina();
            
            AggiornaDatiAccessori();
        }

        /// <summary>
        /// One-shot handler: it detaches itself from the sender on the first visibility change,
        /// then refreshes the accessories list.
        /// </summary>
        private void cc_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ((FrameworkElement)sender).IsVisibleChanged -= cc_IsVisibleChanged;
            AggiornaDatiAccessori();
        }

        /// <summary>
        /// Refreshes the accessories list on every visibility change of the sender, without
        /// detaching.
        /// </summary>
        private void acc_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            AggiornaDatiAccessori();
        }

        /// <summary>
        /// Returns the extended description of the price-list node for the given format ID, or an
        /// empty string when no node is found.
        /// </summary>
        string GetDescrizioneAccesorioByID(int idAccessorio)
        {
            CalroBex.NodoValueFormatoInfo node = App.Listino.GetNodoByFormato(idAccessorio);
            if (node != null)
                return node.DescEstesa;
            return "";
        }

        /// <summary>
        /// Rebuilds the lsaccessori summary: the book name first, then one " - " line per cover,
        /// initials, faceoff, box, parents or pocket books, paper and frame, each only when its
        /// menu tag marks it visible.
        /// </summary>
        private void AggiornaDatiAccessori()
        {
            if (!this.IsLoaded)
                return;

            // Re-entrancy guard: a call that arrives while the flag is set clears the flag and
            // returns without rebuilding, and the flag is cleared again at the end of a normal
            // run.
            if (showaccessori)
            {
                showaccessori = false;
                return;
            }

            showaccessori = true;
            // The add-accessory button is hidden until the end, where it is shown only if entries
            // beyond the book name were added.
            BAddAccessorio.Visibility = Visibility.Collapsed;
            lsaccessori.Items.Clear();
            string output = "";
            //Libro nome e copie

            lsaccessori.Items.Add(Libro.Nome);
            // Menu items store their visibility in Tag; a section runs only when Tag holds
            // Visibility.Visible.
            if (m_copertina.Tag is Visibility && (Visibility)m_copertina.Tag == Visibility.Visible)
            {
                // Default text, kept when no cover ID is set and the custom cover ID matches none
                // of the known values below.
                output = "Copertina non selezionata";
                if (OrdineLibro.IDCopertina != 0)
                {
                    output = GetDescrizioneAccesorioByID(OrdineLibro.IDCopertina);
                    lsaccessori.Items.Add(" - " + output);
                    if (OrdineLibro.IDColoreCopertina != 0)
                    {
                        // The colour line is added only when the colour ID maps to a non-empty
                        // description.
                        output = TorvoLin.Manager.CopertineManager.GetColoreCopertina(OrdineLibro.IDColoreCopertina);//decrizione colore dell'id
                        if (output != "")
                            lsaccessori.Items.Add(" - Colore copertina " + output);
                    }

                    //nascondo la pupanga a scelta
                    object sceltaCopertine = null;
                    // Once a cover is chosen, the cover chooser overlay, if present in the main
                    // grid, is hidden.
                    foreach (object item in GrMainComponent.Children)
                    {
                        if (item is SceltaCopertine)
                        {
                            sceltaCopertine = item;
                            break;
                        }
                    }
                    if (sceltaCopertine != null)
                        ((SceltaCopertine)sceltaCopertine).Visibility = System.Windows.Visibility.Collapsed;
                }
                else if (OrdineLibro.OrdineCopertinaPersonalizzata != null)
                {
                    // Specific custom-cover format IDs map to fixed labels; any other ID keeps the
                    // default "Copertina non selezionata" text.
                    if (OrdineLibro.OrdineCopertinaPersonalizzata.IDFormato == 13833)
                        output = "Copertina Unica";
                    else if (OrdineLibro.OrdineCopertinaPersonalizzata.IDFormato == 13890)
                        output = "Copertina Preziosi Ricami";
                    else if (OrdineLibro.OrdineCopertinaPersonalizzata.IDFormato == 14089)
                        output = "Copertina Linea Design";
                    else if (OrdineLibro.OrdineCopertinaPersonalizzata.IDFormato == 14316)
                        output = "Copertina Linea Foil";
                    lsaccessori.Items.Add(" - " + output);
                    //nascondo la pupanga a scelta
                    object sceltaCopertine = null;
                    foreach (object item in GrMainComponent.Children)
                    {
                        if (item is SceltaCopertine)
                        {
                            sceltaCopertine = item;
                            break;
                        }
                    }
                    if (sceltaCopertine != null)
                        ((SceltaCopertine)sceltaCopertine).Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    // With neither a cover ID nor a custom cover, the cover selection command
                    // runs, the flag is cleared and the method returns, so no further sections are
                    // listed on this pass.
                    if (output == "Copertina non selezionata")
                    {
                        CopertinaCommandExecuted(null, null);
                        this.showaccessori = false;
                        return;
                    }
                    lsaccessori.Items.Add(" - " + output);
                }


                if (OrdineLibro.InizialiComplete != "")
                {
                    // Initials type 0 gives engraved, 1 gold, 2 silver, and any other value
                    // stitched; for example "AB" with type 1 lists "AB iniziali su copertina
                    // colore oro".
                    output = OrdineLibro.InizialiComplete + (OrdineLibro.IDTipologiaIniziali == 0 ? " iniziali su copertina incise" : OrdineLibro.IDTipologiaIniziali == 1 ? " iniziali su copertina colore oro" : OrdineLibro.IDTipologiaIniziali == 2 ? " iniziali colore su copertina argento" : " iniziali cucite");
                    lsaccessori.Items.Add(" - " + output);
                }
            }
            //**entro nel faceoff select inserimento def
            OrdineLibro.TestoFaceoff = "";
            // Only the first third of the pages is searched (30 pages give indexes 0 to 9),
            // stopping at the first Dedica page.
            for (int i = 0; i < (Libro.Pagine.Count / 3); i++)
            {
                if (Libro.Pagine[i].Tipo == BaseType.Dedica)
                {
                    // The faceoff text is stored on the order and listed only when CheckFaceOFF
                    // returns non-empty text; the order's faceoff text is always reset first.
                    output = CheckFaceOFF(Libro.Pagine[i]);

                    if (output == "")
                        break;

                    OrdineLibro.TestoFaceoff = output;
                    lsaccessori.Items.Add(" - " + output);

                    break;
                }
            }
            //fine test faceoff
            if (ScatolaOrdinabile)
            {
                output = "Scatola non selezionata";
                // The box description comes from the book's own box order if inserted, otherwise
                // from App.OrdineCreate's box, otherwise "Scatola non selezionata". The word
                // "Valigia" is removed from descriptions.
                if (OrdineLibro.OrdineScatola != null && OrdineLibro.OrdineScatolaInserito.Value)
                {
                    output = OrdineLibro.OrdineScatola.Info.Descrizione.Replace("Valigia", "");
                    lsaccessori.Items.Add(" - " + output);
                    if (OrdineLibro.OrdineScatola.InizialiScatolaComplete != "")
                    {
                        // Box initials type 0 means gold, and any other value means silver.
                        output = OrdineLibro.OrdineScatola.InizialiScatolaComplete + (OrdineLibro.OrdineScatola.IDTipologiaInizialiScatola == 0 ? " iniziali su scatola colore oro" : " iniziali su scatola colore argento");
                        lsaccessori.Items.Add(" - " + output);
                    }
                }
                else if (App.OrdineCreate.OrdineScatola != null && App.OrdineCreate.OrdineScatolaInserito.Value)
                {
                    // Same listing as above, but for the box held on the global order.
                    output = App.OrdineCreate.OrdineScatola.Info.Descrizione.Replace("Valigia", "");
                    lsaccessori.Items.Add(" - " + output);
                    if (App.OrdineCreate.OrdineScatola.InizialiScatolaComplete != "")
                    {
                        output = App.OrdineCreate.OrdineScatola.InizialiScatolaComplete + (App.OrdineCreate.OrdineScatola.IDTipologiaInizialiScatola == 0 ? " iniziali su scatola colore oro" : " iniziali su scatola colore argento");
                        lsaccessori.Items.Add(" - " + output);
                    }
                }
                else
                {
                    lsaccessori.Items.Add(" - " + output);
                }
            }

            // Parents books are the pockets whose format Tag0 equals "genitori" ignoring case; the
            // pocket section below lists every other pocket, so each pocket lands in exactly one
            // section.
            if (m_genitoria.Tag is Visibility && (Visibility)m_genitoria.Tag == Visibility.Visible)
            {
                output = "";
                foreach (TorvoLin.Manager.RenderPocket item in PocketsManager.Pockets)
                {
                    // Each matching pocket adds "Title copie: N; ", so two books give text such as
                    // "A copie: 2; B copie: 1; ".
                    if (item.Formato.Tag0.ToLower() == "genitori")
                        output += item.Titolo + " copie: " + item.Copie.ToString() + "; ";
                }
                if (output != "")
                {
                    OrdineLibro.TestoTitoloGenitori = output;
                    lsaccessori.Items.Add(" - " + output);
                }
                else
                {
                    // When no parents books exist, the order still gets a placeholder text, but
                    // nothing is listed.
                    OrdineLibro.TestoTitoloGenitori = "Nessun libro genitori";
                }
            }

            // Pocket section: every pocket whose Tag0 is not "genitori", in the same "Title copie:
            // N; " format.
            if (m_poketa.Tag is Visibility && (Visibility)m_poketa.Tag == Visibility.Visible)
            {
                output = "";
                foreach (TorvoLin.Manager.RenderPocket item in PocketsManager.Pockets)
                {
                    if (item.Formato.Tag0.ToLower() != "genitori")
                        output += item.Titolo + " copie: " + item.Copie.ToString() + "; ";
                }
                if (output != "")
                {
                    OrdineLibro.TestoTitoloPocket = output;
                    lsaccessori.Items.Add(" - " + output);
                }
                else
                {
                    OrdineLibro.TestoTitoloPocket = "Nessun libro pocket";
                }
            }

            if (m_carta.Tag is Visibility && (Visibility)m_carta.Tag == Visibility.Visible)
            {
                output = "";
                // An empty paper choice defaults to "Carta satinata"; a set value is trimmed
                // before being listed and stored on the order.
                if (!String.IsNullOrEmpty(OrdineLibro.Carta))
                {
                    output = OrdineLibro.Carta.Trim();
                }
                else
                {
                    output = "Carta satinata";
                }

                if (output != "")
                {
                    lsaccessori.Items.Add(" - " + output);
                    OrdineLibro.TestoTitoloCarta = output;
                }
            }

            // The frame section also needs the book property QuadroCopertina to be set, not just
            // the visible menu tag.
            if (m_accessori.Tag is Visibility && (Visibility)m_accessori.Tag == Visibility.Visible && Libro.Property.QuadroCopertina != null)
            {
                output = "Cornice non selezionata";
                if (OrdineLibro.IDCornice != 0)
                {
                    output = GetDescrizioneAccesorioByID(OrdineLibro.IDCornice);
                    lsaccessori.Items.Add(" - " + output);
                    if (OrdineLibro.IDColoreCornice != 0)
                    {
                        // The frame colour description is listed as its own line after the frame
                        // name.
                        output = TorvoLin.Manager.CopertineManager.GetColoreCopertina(OrdineLibro.IDColoreCornice);//decrizione colore dell'id
                        lsaccessori.Items.Add(" - " + output);
                    }
                }
                else
                {
                    lsaccessori.Items.Add(" - " + output);
                }
            }

            // The first item is always the book name, so more than one item means at least one
            // accessory line was added.
            if (lsaccessori.Items.Count > 1)
                BAddAccessorio.Visibility = Visibility.Visible;

            showaccessori = false;
        }

        /// <summary>
        /// For a photo with QR text, opens the QR composer; otherwise lists the pages whose XAML
        /// contains the photo key, shows the info window and jumps to the page it returns.
        /// </summary>
        private void InfoFoto_Click(object sender, RoutedEventArgs e)
        {
            if (((FrameworkElement)sender).DataContext is PhotoBrowser)
            {
                PhotoBrowser ph = ((PhotoBrowser)((FrameworkElement)sender).DataContext);
                if (!String.IsNullOrEmpty(ph.TestoQRCode))
                {
                    qrcodecomposer.InitQRCodeComposer(ph.TestoQRCode, ph.FullPath);
                }
                else
                {
                    if (ph != null)
                    {
                        if (!BMiniature.IsVisible)
                        {
                            // The current page is refreshed only when the thumbnail view is not
                            // visible.
                            RefreshPagina(PageIndex);
                        }
                        try
                        {
                            ph.ListaPagine.Clear();
                            int cop = 0;
                            int fof = 0;
                            if (!string.IsNullOrEmpty(ph.KeyFile))
                            {
                                int d = 1;
                                if (Libro != null && Libro.Pagine != null)
                                {
                                    foreach (PageBase item in Libro.Pagine)
                                    {
                                        if (item is Copertina)
                                            cop = 1;
                                        if (item is FaceOff)
                                            fof = 1;

                                        // Example: cover at position 0, faceoff at 1 and the photo
                                        // on position 2 gives d = 3 and label "Pagina 1" with
                                        // Index 2.
                                        if (item.XAML.Contains(ph.KeyFile))
                                        {
                                            if (item is Copertina)
                                                ph.ListaPagine.Add(new PageContainer() { Titolo = "Copertina;", Index = (d - 1) });
                                            else if (item is FaceOff)
                                                ph.ListaPagine.Add(new PageContainer() { Titolo = "FaceOff;", Index = (d - 1) });
                                            else
                                                ph.ListaPagine.Add(new PageContainer() { Titolo = "Pagina " + (d - cop - fof).ToString(), Index = (d - 1) });
                                        }
                                        d++;
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                        // Any exception while building the page list is ignored, and the info
                        // window is still shown with whatever was collected.
                        int tempIndex = winfofotoload.ShowInfoFoto(ph);
                        // A non-negative return different from the current page switches on the
                        // composer view and selects that page's thumbnail.
                        if (tempIndex >= 0 && PageIndex != tempIndex)
                        {
                            if (!BCompoaser.IsChecked.Value)
                                BCompoaser.IsChecked = true;
                            Miniature.SelezionaMiniatura(tempIndex);
                        }
                    }
                }
            }
        }

        private void GL_Click(object sender, RoutedEventArgs e)
        {
            // Gradient, border and colour tools all need at least one selected element of Photo
            // type and show a message otherwise.
            if(this.PManager.SelectedElement.Where(x=>x.TypeElement == ZentazoElementType.Photo).ToList().Count == 0)
            {
                MessageBox.Show("Seleziona almeno una foto");
                return;
            }
            wgradiente.ShowGradient(this, PManager);
        }

        /// <summary>
        /// Placeholder handler for features without behaviour: it only shows a message.
        /// </summary>
        private void No_Funzione(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("Implementazione in corso");
        }

        /// <summary>
        /// Opens the border tool for the current selection, requiring at least one selected photo
        /// like the gradient tool.
        /// </summary>
        private void BordoPro_Click(object sender, RoutedEventArgs e)
        {
            if (this.PManager.SelectedElement.Where(x => x.TypeElement == ZentazoElementType.Photo).ToList().Count == 0)
            {
                MessageBox.Show("Seleziona almeno una foto");
                return;
            }
            wbordercontrol.ShowBorderControl(this, PManager);
        }

        /// <summary>
        /// Opens the colour adjustment tool under the same selected-photo requirement.
        /// </summary>
        private void RegolaPro_Click(object sender, RoutedEventArgs e)
        {
            if (this.PManager.SelectedElement.Where(x => x.TypeElement == ZentazoElementType.Photo).ToList().Count == 0)
            {
                MessageBox.Show("Seleziona almeno una foto");
                return;
            }
            wregolazionecolorecontrol.ShowRecolazioneColoreControl(this, PManager);
        }
        #region setta misure in pixel
        /// <summary>
        /// Applies the pixel sizes typed in the cover and page boxes to every cover and regular
        /// page; FaceOff pages keep their size.
        /// </summary>
        private void SettaMisure_Click(object sender, RoutedEventArgs e)
        {
            float widthpag = 0;
            float heightpag = 0;
            //cerco la pagina
            for (int i = 0; i < Libro.Pagine.Count; i++)
            {
                if (Libro.Pagine[i] is Copertina)
                {
                    // A text that fails to parse yields 0, giving a zero-sized surface.
                    float.TryParse(w_miscop.Text, out widthpag);
                    float.TryParse(h_miscop.Text, out heightpag);
                    
                    // Setting a custom cover size clears the spine rectangle and switches the
                    // cover type to "NO".
                    Libro.Copertina.DorsoCM =new System.Drawing.RectangleF(0,0,0,0);
                    Libro.Property.TipoCopertina = "NO";//tipo copertina speciale!
                }
                else if(Libro.Pagine[i] is FaceOff)
                {
                    continue;
                }
                else
                {
                    float.TryParse(w_mispag.Text, out widthpag);
                    float.TryParse(h_mispag.Text, out heightpag);
                }
                //Supequificie cm a 96 dpi
                Libro.Pagine[i].Modello.SuperficieCM = new System.Drawing.SizeF((float)(widthpag / 96) * 2.54F,  (float)(heightpag / 96) * 2.54F);
                Libro.Pagine[i].Modello.FoglioCM = new System.Drawing.RectangleF(0, 0, (float)(widthpag / 96) * 2.54F, (float)(heightpag / 96) * 2.54F);
            }
            RefreshPagina(PageIndex);
        }

        /// <summary>
        /// Fills the size boxes from the clicked photo and the photo two positions after it,
        /// applies the sizes to all pages as SettaMisure_Click does, then composes the PDF from the
        /// clicked photo's index.
        /// </summary>
        private void SetmisuraCopertina_Click(object sender, RoutedEventArgs e)
        {
            if (((FrameworkElement)sender).DataContext is PhotoBrowser)
            {
                PhotoBrowser ph = ((PhotoBrowser)((FrameworkElement)sender).DataContext);
                if (ph != null)
                {
                    // Cover width is twice the photo width plus 1060 px; a 3000 px wide photo
                    // gives 7060.
                    w_miscop.Text = (ph.PxWidth * 2 + 1060).ToString();
                    h_miscop.Text = ph.PxHeight.ToString();
                }
                int imgselect = ((FotosVM)Fotos.DataContext).Fotos.IndexOf(ph);

                // The page size comes from the photo two positions later, at double its width; if
                // that index is past the end, the page boxes keep their previous values.
                ph = imgselect + 2 < ((FotosVM)Fotos.DataContext).Fotos.Count ? ((FotosVM)Fotos.DataContext).Fotos[imgselect+2] : null;
                if (ph != null)
                {
                    w_mispag.Text = (ph.PxWidth * 2).ToString();
                    h_mispag.Text = ph.PxHeight.ToString();
                }

                float widthpag = 0;
                float heightpag = 0;
                //cerco la pagina
                for (int i = 0; i < Libro.Pagine.Count; i++)
                {
                    if (Libro.Pagine[i] is Copertina)
                    {
                        float.TryParse(w_miscop.Text, out widthpag);
                        float.TryParse(h_miscop.Text, out heightpag);

                        Libro.Copertina.DorsoCM = new System.Drawing.RectangleF(0, 0, 0, 0);
                        Libro.Property.TipoCopertina = "NO";//tipo copertina speciale!
                    }
                    else if (Libro.Pagine[i] is FaceOff)
                    {
                        continue;
                    }
                    else
                    {
                        float.TryParse(w_mispag.Text, out widthpag);
                        float.TryParse(h_mispag.Text, out heightpag);
                    }
                    //Supequificie cm a 96 dpi
                    Libro.Pagine[i].Modello.SuperficieCM = new System.Drawing.SizeF((float)(widthpag / 96) * 2.54F, (float)(heightpag / 96) * 2.54F);
                    Libro.Pagine[i].Modello.FoglioCM = new System.Drawing.RectangleF(0, 0, (float)(widthpag / 96) * 2.54F, (float)(heightpag / 96) * 2.54F);
                }
                // PDF composition starts from the clicked photo's index in the photo list.
                ComponiPDFMAC(imgselect);
            }
        }
        #endregion
    }



}
