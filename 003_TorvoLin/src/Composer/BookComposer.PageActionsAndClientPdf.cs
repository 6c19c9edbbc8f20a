/*
 * Edits and exports the composer's current page and builds a client PDF. deletePage, EseguiCopia,
 * EseguiPaste and LoadFotoQuadro work on Libro.Pagine[PageIndex] through PManager, and each marks
 * PManager modified when it changes the page. AggiornaStatoIndicatori turns PageIndex and the
 * book's page types into the page labels and thumbnail. Whole pages travel through the clipboard
 * as XAML text prefixed with "{PageXaml}" and the 'æ' separator. creaPDFFromFiles builds a PDF
 * from chosen JPEG files in one pass. creaPage96 renders ListaPagine into the shared pdfClient one
 * page per dispatcher callback, then closes it and offers the file for saving.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Controls.Primitives;
using System.IO;
using System.Data;
using System.Data.SqlTypes;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Ink;
using System.Windows.Media.Effects;
using System.Windows.Annotations;

using System.Windows.Xps.Packaging;
using System.Windows.Xps.Serialization;

using Microsoft.Win32;
using iTextSharp.text.pdf;


using GarbeRel;

using CommonData;

using TorvoLin;
using CalroBex.LibriElement;
using System.Windows.Threading;
using System.Windows.Documents;

namespace TorvoLin.Composer
{
    /// <summary>
    /// Interaction logic for BookComposer.xaml
    /// </summary>
    public partial class BookComposer : Window
    {
        #region Dichiarazioni
        /// <summary>
        /// Removes the current page when the book has more counted pages than pagineObbligatorie;
        /// otherwise, when reset is true, clears the page's contents. Answering No to either
        /// confirmation returns without touching PManager. When neither branch runs, the modified
        /// flags at the end are still set.
        /// </summary>
        private void deletePage(bool reset = true)
        {
            // On a locked book, both removal and clearing are disabled behind a message.
            if (Libro.IsLibroBloccoto)
            {
                MessageBox.Show("Funzione non attiva per questo prodotto");
                return;
            }
            // In wizard mode, deletion is blocked once the wizard reports its face-off or page
            // elements as compiled.
            if (wizardagenda > 0)
            {
                if(PManager.IsWizardCompiled(new List<ZentazoElementType>() { ZentazoElementType.WE_FACEOFF, ZentazoElementType.WE_PAGINA }) )
                {
                    MessageBox.Show("Funzione non attiva per questo prodotto");
                    return ;
                }
            }
            // Counts pages excluding one for the cover and one for the face-off if any exist. For
            // example, cover + face-off + 20 pages gives 22 - 1 - 1 = 20.
            int divisoreMinimo ;
            divisoreMinimo = Libro.Pagine.Count;
            divisoreMinimo = divisoreMinimo + ((Libro.Pagine.Count(page => page is Copertina ) > 0) ? -1 : 0);
            divisoreMinimo = divisoreMinimo + ((Libro.Pagine.Count(page => page is FaceOff) > 0) ? -1 : 0);
            // Removal needs a valid PageIndex and a current page that is neither cover nor
            // face-off; a cover or face-off always falls to the clearing branch.
            if (Libro.pagineObbligatorie < divisoreMinimo &&  Libro.Pagine.Count > PageIndex &&  !(Libro.Pagine[PageIndex] is Copertina) && !(Libro.Pagine[PageIndex] is FaceOff))
            {
                if (MessageBox.Show("Vuoi che elimino la pagina selezionata?", "Conferna", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;
                if (PManager != null)
                {
                    // The page is reset while it is still in Libro.Pagine, before RemoveAt drops
                    // it.
                    ResetPagina(Libro.Pagine[PageIndex], true);
                }
                Libro.Pagine.RemoveAt(PageIndex);

                // The thumbnail at the same index is removed so Miniature stays aligned with
                // Libro.Pagine.
                Miniature.DeleteMiniatura(PageIndex);
                // After deleting the last page, the index steps back onto the new last page. For
                // example, with 10 pages and index 9, 9 pages remain and the index becomes 8.
                if (PageIndex > Libro.Pagine.Count - 1)
                    PageIndex--;
                LoadPage(Libro.Pagine[PageIndex].XAML,PageIndex );

                // True asks the indicators to reload the thumbnail image as well.
                AggiornaStatoIndicatori(true);            
            }
            else if (reset)
            {
                if (MessageBox.Show("Vuoi che cancello tutti gli elementi dalla pagina selezionata?", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;

                // A face-off page has every text, font, graphic, photo and logo field blanked or
                // zeroed and its state set to None; idprimadedica is cleared with it.
                if (Libro.Pagine[PageIndex] is  FaceOff)
                {
                    ((FaceOff)Libro.Pagine[PageIndex]).Riga1 = "";
                    ((FaceOff)Libro.Pagine[PageIndex]).Riga2 = "";
                    ((FaceOff)Libro.Pagine[PageIndex]).IdFont = 0;
                    ((FaceOff)Libro.Pagine[PageIndex]).IdGrafica = 0;
                    ((FaceOff)Libro.Pagine[PageIndex]).PathFoto = "";
                    ((FaceOff)Libro.Pagine[PageIndex]).PageStato = IStatoPage.None;
                    ((FaceOff)Libro.Pagine[PageIndex]).IdFormato = 0;
                    ((FaceOff)Libro.Pagine[PageIndex]).Iniziali1 = "";
                    ((FaceOff)Libro.Pagine[PageIndex]).Iniziali2 = "";
                    ((FaceOff)Libro.Pagine[PageIndex]).Nome1 = "";
                    ((FaceOff)Libro.Pagine[PageIndex]).Nome2 = "";
                    ((FaceOff)Libro.Pagine[PageIndex]).IDPosLogo = 0;
                    ((FaceOff)Libro.Pagine[PageIndex]).IdGraficaDedica = 0;
                    ((FaceOff)Libro.Pagine[PageIndex]).PathLogo = "";
                    ((FaceOff)Libro.Pagine[PageIndex]).RectAreaFoto = "" ;
                    ((FaceOff)Libro.Pagine[PageIndex]).KeyLogo = "";
                    ((FaceOff)Libro.Pagine[PageIndex]).KeyFoto = "";
                    ((FaceOff)Libro.Pagine[PageIndex]).IdColoreIniziale = 0;
                    idprimadedica = 0;
                }

                if (PManager != null)
                    ResetPagina(Libro.Pagine[PageIndex], true);
                RefreshPagina(PageIndex);

                // Only after the refresh does a face-off get the empty-canvas XAML, and the active
                // order's IDFaceOffPers is set to 0.
                if (Libro.Pagine[PageIndex] is FaceOff)
                {
                    Libro.Pagine[PageIndex].XAML = XamlCanvasVuoto;
                    App.ActiveOrdine.IDFaceOffPers = 0 ;
                }
            }

            // LastIDFinalize is set to -100 together with the modified flag on every path that
            // reaches here.
            if (PManager != null)
            {
                PManager.Modified = true;
                PManager.LastIDFinalize = -100;
            }
        }

        /// <summary>
        /// Chooses what to copy from the element holding keyboard focus. The page canvas or any
        /// other element copies the whole page XAML; a BRDSelect copies the selected elements
        /// through PManager.
        /// </summary>
        private void EseguiCopia()
        {
            IInputElement dataReceived = Keyboard.FocusedElement;
            if (dataReceived is Canvas)
            {
                // Accepts the canvas only when its parent is the Border named "brdCanvas", meaning
                // the page surface itself.
                if (((Canvas)dataReceived).Parent != null && ((Canvas)dataReceived).Parent is Border &&  ((Canvas)dataReceived).Parent.GetValue(Border.NameProperty).ToString() == "brdCanvas")
                {
                    // When the manager reports unsaved changes, the page is refreshed before its
                    // stored XAML is read.
                    if (PManager.Modified)
                        RefreshPagina(PageIndex);
                    // Page copy and page paste both require brdCanvas to have a context menu.
                    if (brdCanvas.ContextMenu != null)
                    {
                        // The "{PageXaml}æ" prefix is the marker EseguiPaste splits on to
                        // recognise a whole-page payload.
                        Clipboard.SetData(DataFormats.Xaml, "{PageXaml}æ" + Libro.Pagine[PageIndex].XAML);
                    }
                }
            }
            else if (dataReceived is BRDSelect)
            {
                PManager.CopiaElementi(false);
            }
            else
            {
                // With no element selected, unsaved changes are refreshed into the page first; the
                // page XAML is copied either way.
                if (PManager.SelectedElement.Count == 0 && PManager.Modified)
                    RefreshPagina(PageIndex);
                if (brdCanvas.ContextMenu != null)
                {
                    Clipboard.SetData(DataFormats.Xaml, "{PageXaml}æ" + Libro.Pagine[PageIndex].XAML);
                }
            }
        }

        /// <summary>
        /// Reads the clipboard's XAML text and splits it on 'æ'. For example,
        /// "{PageXaml}æ&lt;Canvas/&gt;" gives ["{PageXaml}", "&lt;Canvas/&gt;"], and the second
        /// part replaces the current page. Any non-null clipboard data marks the page modified,
        /// even when neither marker matched.
        /// </summary>
        private void EseguiPaste()
        {
            var dataReceived = Clipboard.GetData(DataFormats.Xaml);
            if (dataReceived != null)
            {
                var strings = dataReceived.ToString().Split('æ');
                if (strings[0] == "{PageXaml}" && brdCanvas.ContextMenu != null)
                {
                    LoadPage(strings[1], PageIndex);
                    if (PManager != null)
                    {
                        // After loading a pasted page, locked elements are removed. A spine is
                        // also removed unless the target page is a cover.
                        PManager.EliminaElementiLock();
                        if (Libro.Pagine[PageIndex].Tipo != BaseType.copertina)
                        {
                            PManager.EliminaDorso();
                        }
                    }
                    Clipboard.SetData(DataFormats.Xaml, "{PageXaml}æ" + strings[1]);
                }
                // For an "{Elements}" payload the split text is not used; PManager.IncollaElementi
                // performs the paste itself.
                if (strings[0] == "{Elements}" && PManager != null)
                    PManager.IncollaElementi(false);
                if (PManager != null)
                {
                    PManager.Modified = true;
                    PManager.LastIDFinalize = -100;
                }
            }
        }

        /// <summary>
        /// Writes the page position labels for PageIndex. nInterni counts pages whose Tipo is not
        /// interno, and the shown number is PageIndex - nInterni + 1. For example, with a cover, a
        /// face-off and 20 interno pages, index 2 shows 1 "di {20}". An out-of-range index returns
        /// before any label changes.
        /// </summary>
        private void AggiornaStatoIndicatori(bool imgok)
        {
            // pospagina is reloaded on each call because a face-off check below may switch it from
            // Destra to Sinistra for this call only.
            pospagina = Libro.PosPrimaPagina;
            if (PageIndex < 0 ||  PageIndex > Libro.Pagine.Count - 1) return;

            int nInterni;
            nInterni = (Libro.Pagine.Count - (from x in Libro.Pagine where x.Tipo == BaseType.interno select x).Count());

            string pag = (PageIndex - nInterni + 1).ToString();
            if (Libro.Pagine[PageIndex].Tipo == BaseType.copertina) pag = "Copertina";
            if (Libro.Pagine[PageIndex].Tipo == BaseType.faceoff) pag = "FaceOff";
            txtPage.Text = pag;
            txtAPage.Text = "di {" + (Libro.Pagine.Count - nInterni).ToString() + "}";
            if (PageIndex == -1) PageIndex = 0;
            if (Libro.Pagine.Count <= PageIndex) return;
            if (Libro.Pagine[PageIndex] is Copertina)
            {
                txtPageD.Text = "Copertina";
            }
            else if (Libro.Pagine[PageIndex] is FaceOff)
            {
                txtPageD.Text = "FaceOff";
            }
            else
            {
                // Computes the side for books with a first-page position. np starts at PageIndex,
                // gains 1 for a cover with spine (conDorso), and loses the face-off count. With
                // Destra an odd np is right and an even one left; Sinistra reverses this. For
                // example, Destra, conDorso, one face-off and index 3 give np 3 and "Pagina 3
                // Destra".
                if (pospagina == CalroBex.PosPrimaPagina.Destra || pospagina == CalroBex.PosPrimaPagina.Sinistra)
                {
                    string pd = "";
                    int np = PageIndex;
                    if (Libro.CopertinaType == CommonData.CopertinaTypes.conDorso) np++;
                    int pf = (from x in Libro.Pagine where x.Tipo == BaseType.faceoff select x).Count<PageBase>();
                    var ff = (from x in Libro.Pagine where x.Tipo == BaseType.faceoff select x).FirstOrDefault<PageBase>();
                    // A single-style face-off with a format set makes a Destra book number its
                    // sides as Sinistra.
                    if (ff != null && (ff as FaceOff).IdFormato > 0 && (ff as FaceOff).FaceoffStyle == FaceOff.StyleType.Unico && pospagina == CalroBex.PosPrimaPagina.Destra) pospagina = CalroBex.PosPrimaPagina.Sinistra;
                    np = np - pf;
                    if (pospagina == CalroBex.PosPrimaPagina.Destra)
                    {
                        pd = "Destra";
                        if (np % 2 == 0) pd = "Sinistra";
                    }
                    else if (pospagina == CalroBex.PosPrimaPagina.Sinistra)
                    {
                        pd = "Sinistra";
                        if (np % 2 == 0) pd = "Destra";
                    }
                    txtPageD.Text = "Pagina " + np.ToString() + " " + pd;
                }
                else
                {
                    if (Libro.pagineTotali == 1)
                    {
                        // With pagineTotali == 1, each item shows as a print number 2n-1; for
                        // example, n = 3 shows "Stampa 5".
                        txtPageD.Text = "Stampa " + ((PageIndex - nInterni + 1) * 2 - 1);
                    }
                    else
                    {
                        // Normale and Personalizzato show one page per item. The other four
                        // dividers show two pages per item and double the total; for example, n =
                        // 3 shows "Pagine 5 e 6" and 20 items show "di {40}".
                        switch (OrdineLibro.Info.DivisorePagine)
                        {
                            case IDivisorePagine.Normale:
                            case IDivisorePagine.Personalizzato:
                                txtPageD.Text = "Pagina  " + (PageIndex - nInterni + 1).ToString();
                                break;
                            case IDivisorePagine.Fotoproc:
                            case IDivisorePagine.BrevettoPhone:
                            case IDivisorePagine.Media:
                            case IDivisorePagine.MediaGrande:
                                txtPageD.Text = "Pagine " + ((PageIndex - nInterni + 1) * 2 - 1) + " e " + ((PageIndex - nInterni + 1) * 2) ;
                                txtAPage.Text = "di {" + ((Libro.Pagine.Count - nInterni) * 2).ToString()+ "}";
                                break;
                        }
                    }
                }
            }
            if (showinternoesterno)
            {
                if (txtPage.Text == "Copertina")
                {
                    txtPage.Text = "Interno";
                }
                else
                {
                    txtPage.Text = "Esterno";
                }
            }
            // The thumbnail is only reloaded when imgok is true.
            if (imgok)
                imgCurrentPage.Source = Miniature.MiniaturaImage(PageIndex);

            // A book with a single mandatory page shows no page description.
            if(Libro.pagineObbligatorie == 1)
                txtPageD.Text = "";

            // txtPage ends up mirroring txtPageD. txtAPage is hidden when pag names the cover or
            // face-off, which follows the page's Tipo.
            txtPage.Text = txtPageD.Text ;
            txtAPage.Visibility = pag == "Copertina" | pag == "FaceOff" ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// Rebuilds the current page as a photo-frame layout. It remembers the existing frame photo
        /// (an Image whose placeholder name starts with "SP_FQ_") and the background graphics,
        /// resets the page, and re-adds that photo. It then adds a new "SP_FQ_" placeholder, moves
        /// the photo's effects onto it, removes the old backgrounds and restores or replaces them
        /// according to BordoFotoQuadro.
        /// </summary>
        private void LoadFotoQuadro(TipoBordoFotoQuadro BordoFotoQuadro = TipoBordoFotoQuadro.None)
        {
            RefreshPagina(PageIndex);
            ZentazoElement helSFQ = null;
            List<TorvoLin.GraficheElement.GraficaSfondo> bordiDaEliminare = new List<TorvoLin.GraficheElement.GraficaSfondo>();
            // The loop stops at the first frame photo, so background graphics placed after it in
            // Children are not collected.
            foreach (object child in ((Canvas)brdCanvas.Child).Children)
            {
                if (child is ZentazoElement)
                {
                    if (((ZentazoElement)child).TypeElement == ZentazoElementType.Image)
                    {
                        if (!string.IsNullOrEmpty(((ZentazoElement)child).NomeSegnaposto))
                        {
                            if (((ZentazoElement)child).NomeSegnaposto.StartsWith("SP_FQ_"))
                            {
                                helSFQ = (ZentazoElement)child;
                                break;
                            }
                        }
                    }
                }
                if (child is TorvoLin.GraficheElement.GraficaSfondo)
                {
                    bordiDaEliminare.Add((TorvoLin.GraficheElement.GraficaSfondo)child);
                }
            }

            // ConGrafica is true for None, White and Black; any other value gives a placeholder
            // covering the whole canvas and no added background.
            bool ConGrafica = true;
            switch (BordoFotoQuadro)
            {
                case TipoBordoFotoQuadro.None:
                case TipoBordoFotoQuadro.White:
                case TipoBordoFotoQuadro.Black:
                    ConGrafica = true;
                    break;
                default:
                    ConGrafica = false;
                    break;
            }

            // The frame photo and backgrounds were collected above so they survive this reset and
            // can be re-added afterwards.
            ResetPagina(Libro.Pagine[PageIndex], true);
            PManager.ResetLayOut(false);
            ZentazoElement elX = null;

            if (helSFQ != null)
            {
                // Looks up the old photo in the photo tab's list by full path. If found, the photo
                // is marked used, re-added at the origin with its key file, and its QR text is
                // copied. If not found, no image is re-added.
                FolderBrowser.PhotoBrowser current = ((TorvoLin.ViewModel.FotosVM)tabFoto.DataContext).Fotos.Where(x => x.FullPath == helSFQ.PathSource).FirstOrDefault();
                if (current != null)
                {
                    current.SetUsed(1, Libro.NascondiFotoUsate);
                    elX = PManager.AggiungiElemento(helSFQ.PathSource, new Point(0, 0), ZentazoElementType.Image, current.KeyFile);
                    elX.TestoQRCode = current.TestoQRCode;
                }
            }

            // The "N" format gives 32 hex digits without hyphens, so each placeholder name is
            // unique and still matches the "SP_FQ_" prefix on the next call.
            string nomeSegnaposto = "SP_FQ_" + Guid.NewGuid().ToString("N");
            ArrangeCrocini(PageIndex);
            AggiornaDimensioneCanvas(false);
            ZentazoSegnaPosto SFQ;
            // White, Black, and None with earlier backgrounds place the placeholder on
            // PManager.AreaInnerRossa. None without backgrounds uses the full brdCanvas size at
            // the origin.
            if (ConGrafica)
            {
                if (BordoFotoQuadro == TipoBordoFotoQuadro.None)
                {
                    if (bordiDaEliminare.Count > 0)
                    {
                        SFQ = PManager.AggiungiSegnaposto(new Point(PManager.AreaInnerRossa.Left, PManager.AreaInnerRossa.Top), Utility.SizeSafe(PManager.AreaInnerRossa.Width, PManager.AreaInnerRossa.Height), nomeSegnaposto, true);
                    }
                    else
                    {
                        SFQ = PManager.AggiungiSegnaposto(new Point(0, 0), Utility.SizeSafe(brdCanvas.Width, brdCanvas.Height), nomeSegnaposto, true);
                    }
                }
                else
                {
                    SFQ = PManager.AggiungiSegnaposto(new Point(PManager.AreaInnerRossa.Left, PManager.AreaInnerRossa.Top), Utility.SizeSafe(PManager.AreaInnerRossa.Width, PManager.AreaInnerRossa.Height), nomeSegnaposto, true);
                }
            }
            else
            {
                SFQ = PManager.AggiungiSegnaposto(new Point(0, 0), Utility.SizeSafe(brdCanvas.Width, brdCanvas.Height), nomeSegnaposto, true);
            }
            if (chkSegnaposto.IsChecked != true)
            {
                chkSegnaposto.IsChecked = true;
            }
            // Effects go from the old photo to the placeholder, then from the placeholder to the
            // re-added photo, and are then cleared from the placeholder.
            if (helSFQ != null)
            {
                helSFQ.SetDataEffectToHS(SFQ);
                if (elX != null)
                    elX.SetDataEffectFromHS(SFQ);
                helSFQ = null;
                SFQ.ClearDataEffect();
            }
            PManager.LoadImgToSegnaposto();

            foreach (TorvoLin.GraficheElement.GraficaSfondo bd in bordiDaEliminare)
            {
                bd.EliminaGrafica();
            }

            // For None, each removed background is recreated from its own Brush, scaled to the
            // canvas's actual size, with its menu disabled.
            if (BordoFotoQuadro == TipoBordoFotoQuadro.None)
            {
                foreach (TorvoLin.GraficheElement.GraficaSfondo bd in bordiDaEliminare)
                {
                    TorvoLin.GraficheElement.GraficaSfondo gs = new TorvoLin.GraficheElement.GraficaSfondo(bd.Brush);
                    {
                        gs.Layout = GraficheLayout.Scalato;
                        gs.Width = Utility.DimSafe(brdCanvas.ActualWidth );
                        gs.Height = Utility.DimSafe(brdCanvas.ActualHeight);
                        gs.Reflection = false;
                    }
                    if (gs != null)
                    {
                        gs.Layout = GraficheLayout.Scalato;
                        gs.DisableMenu = true;
                        PManager.CVSParent.Children.Add(gs);
                    }
                }
            }
            TorvoLin.GraficheElement.GraficaSfondo bo = null;
            // Black and White add a solid background of that colour sized to the canvas, replacing
            // the removed ones.
            if (BordoFotoQuadro == TipoBordoFotoQuadro.Black)
            {
                bo = new TorvoLin.GraficheElement.GraficaSfondo(new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black))
                {
                    Layout = GraficheLayout.Scalato,
                    Width = Utility.DimSafe(brdCanvas.ActualWidth),
                    Height = Utility.DimSafe(brdCanvas.ActualHeight),
                    Reflection = false,
                };
            }
            if (BordoFotoQuadro == TipoBordoFotoQuadro.White)
            {
                bo = new TorvoLin.GraficheElement.GraficaSfondo(new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White))
                {
                    Layout = GraficheLayout.Scalato,
                    Width = Utility.DimSafe(brdCanvas.ActualWidth),
                    Height = Utility.DimSafe(brdCanvas.ActualHeight),
                    Reflection = false,
                };
            }
            if (bo != null)
            {
                bo.Layout = GraficheLayout.Scalato;
                bo.DisableMenu = true;
                PManager.CVSParent.Children.Add(bo);
            }
        }

        /// <summary>
        /// Writes image as a single-frame file at pathFile, choosing the encoder from
        /// preferredFormat, which is matched case-insensitively and includes the leading dot
        /// (".JPG" selects JPEG). An existing file is deleted first and delete errors are ignored.
        /// With a null image the old file is deleted and nothing is written.
        /// </summary>
        internal void SaveImageData(BitmapImage image, string preferredFormat, string pathFile)
        {
            if (File.Exists(pathFile))
            {
                try
                {
                    File.Delete(pathFile);
                }
                catch { }
            }
            BitmapEncoder encoder = null;

            switch (preferredFormat.ToLower())
            {
                case ".jpg":
                case ".jpeg":
                    encoder = new JpegBitmapEncoder();
                    break;
                case ".bmp":
                    encoder = new BmpBitmapEncoder();
                    break;
                case ".png":
                    encoder = new PngBitmapEncoder();
                    break;
                case ".tif":
                case ".tiff":
                    encoder = new TiffBitmapEncoder();
                    break;
                case ".gif":
                    encoder = new GifBitmapEncoder();
                    break;
                case ".wmp":
                    encoder = new WmpBitmapEncoder();
                    break;
            }
            if (image != null)
            {
                // FileMode.Create truncates the file if the earlier delete failed.
                using (var stream = new FileStream(pathFile , FileMode.Create, FileAccess.Write))
                {
                    encoder.Frames.Add(BitmapFrame.Create(image));
                    encoder.Save(stream);
                    stream.Close();
                    stream.Dispose();
                }
            }
        }
        #endregion

        /// <summary>
        /// Builds a PDF with one page per chosen JPEG in the OutPut folder under DirectoryBase,
        /// copies it to where the user picks, then deletes that folder. Page size assumes 300 DPI:
        /// pixels / 300 * 2.54 cm * 28.3464567 pt/cm, that is pixels * 72 / 300. For example,
        /// 3000x2000 px becomes 720x480 pt. Files that fail to load are skipped silently.
        /// </summary>
        private void creaPDFFromFiles()
        {
            string tempDir = Path.Combine(OrdineLibro.DirectoryBase, "OutPut");
            if (!Directory.Exists(tempDir))
            {
                Directory.CreateDirectory(tempDir);
            }

            var openDialog = new OpenFileDialog();
            openDialog.Filter = "Immagini|*.jpg";
            openDialog.Multiselect = true;
            if (!openDialog.ShowDialog().Value)
                return;

            var fileList = openDialog.FileNames.ToList();
            // A fresh Document is created here, so the IsOpen check always binds a writer to
            // output.pdf and opens it.
            iTextSharp.text.Document pdfClient = new iTextSharp.text.Document();
            if (!pdfClient.IsOpen())
            {
                PdfWriter.GetInstance(pdfClient, new FileStream(Path.Combine(tempDir, "output.pdf"), FileMode.Create));
                pdfClient.Open();
            }

            foreach (string fileItem in fileList)
            {
                try
                {
                    iTextSharp.text.Image pagina = iTextSharp.text.Image.GetInstance(fileItem);
                    // The page size is set before NewPage because iTextSharp applies a new size to
                    // the next page it starts.
                    pdfClient.SetPageSize(new iTextSharp.text.Rectangle((float)(pagina.Width / 300f * 2.54 * 28.3464567), (float)(pagina.Height / 300f * 2.54 * 28.3464567)));
                    // Zero margins, position (0,0) and ScaleToFit to the page size make each image
                    // fill its page exactly.
                    pdfClient.SetMargins(0, 0, 0, 0);
                    pdfClient.NewPage();
                    pagina.SetAbsolutePosition(0, 0);
                    pagina.ScaleToFit(pdfClient.PageSize.Width, pdfClient.PageSize.Height);
                    pdfClient.Add(pagina);
                }
                catch (Exception)
                {
                }
            }
            // Closing finishes and releases output.pdf so it can be copied below.
            pdfClient.Close();

            var saveDialog = new SaveFileDialog();
            saveDialog.Filter = "File PDF Client|*.pdf";
            saveDialog.FileName = "output.pdf";

            if (saveDialog.ShowDialog().Value && File.Exists(Path.Combine(tempDir, "output.pdf")))
            {
                File.Copy(Path.Combine(tempDir, "output.pdf"), saveDialog.FileName, true);
            }

            if (Directory.Exists(tempDir))
            {
                try
                {
                    Directory.Delete(tempDir, true);
                }
                catch { }
            }
        }

        /// <summary>
        /// Handles one step of the client PDF export. It takes the first page of ListaPagine,
        /// renders it at DPIBase to a JPEG at quality 70 in OutPut, adds that image as a PDF page,
        /// removes the page from the list and posts itself again. When the list is empty it closes
        /// pdfClient, offers the file for saving, deletes OutPut, sets IsHitTestVisible back to
        /// true and hides the progress bar. pdfClient, ListaPagine and idPage are shared across
        /// calls.
        /// </summary>
        private void creaPage96()
        {
            {
                string tempDir = Path.Combine(OrdineLibro.DirectoryBase, "OutPut");
                if (ListaPagine.Count == 0)
                {
                    pdfClient.Close();
                    var saveDialog = new SaveFileDialog();
                    saveDialog.Filter = "File PDF Client|*.pdf";
                    saveDialog.FileName = "output.pdf";

                    if (saveDialog.ShowDialog().Value && File.Exists(Path.Combine(tempDir, "output.pdf")))
                    {
                        File.Copy(Path.Combine(tempDir, "output.pdf"), saveDialog.FileName, true);
                    }

                    if (Directory.Exists(tempDir))
                    {
                        try
                        {
                            Directory.Delete(tempDir, true);
                        }
                        catch { }
                    }
                    IsHitTestVisible = true;
                    pbProgress.Visualizza(Visibility.Collapsed);
                    pbProgress.Value = 0;
                    return;
                }

                PageBase page = ListaPagine[0];
                int DPI = (int)DPIBase;
                // Converts the model's surface from centimetres to pixels as cm * DPIBase / 2.54.
                // For example, 21 cm at 300 DPI gives about 2480 px.
                page.Width = Utility.DimSafe(page.Modello.SuperficieCM.Width * DPIBase / 2.54);
                page.Height = Utility.DimSafe(page.Modello.SuperficieCM.Height * DPIBase / 2.54);

                if (page.Width == 0)
                {
                    page.Width = Utility.DimSafe(page.Modello.SuperficieCM.Width * DPIBase / 2.54);
                }
                if (page.Height == 0)
                {
                    page.Height = Utility.DimSafe(page.Modello.SuperficieCM.Height * DPIBase / 2.54);
                }

                Size size = Utility.SizeSafe(page.Width, page.Height);

                Canvas newCurrentPage = TorvoLin.LibriElement.PageBaseManager.LoadPage(page, DPI, new TorvoLin.Manager.SyncManager());

                if (!Directory.Exists(tempDir))
                {
                    Directory.CreateDirectory(tempDir);
                }

                // The writer is bound on the first page only; later calls reuse the open document.
                if (!pdfClient.IsOpen())
                {
                    PdfWriter.GetInstance(pdfClient, new FileStream(Path.Combine(tempDir, "output.pdf"), FileMode.Create));
                    pdfClient.Open();
                }
                // The JPEG is named from idPage padded to four digits; for example, 7 becomes
                // "0007.jpg".
                RenteTor.DrawManager.CanvasToImageFile(Path.Combine(tempDir, idPage.ToString().PadLeft(4, '0') + ".jpg"), newCurrentPage, size, size,
                    0, RenteTor.DrawManager.PageArea.Page, DPI, 70, false);

                try
                {
                    iTextSharp.text.Image pagina = iTextSharp.text.Image.GetInstance(Path.Combine(tempDir, idPage.ToString().PadLeft(4, '0') + ".jpg"));
                    // Dividing by DPIBase rather than 300 makes the PDF page match the model's
                    // physical size. For example, 2480 px at 300 DPI gives about 595 pt, which is
                    // 21 cm.
                    pdfClient.SetPageSize(new iTextSharp.text.Rectangle((float)(pagina.Width / DPIBase * 2.54 * 28.3464567), (float)(pagina.Height / DPIBase * 2.54 * 28.3464567)));
                    pdfClient.SetMargins(0, 0, 0, 0);
                    pdfClient.NewPage();
                    pagina.SetAbsolutePosition(0, 0);
                    pagina.ScaleToFit(pdfClient.PageSize.Width, pdfClient.PageSize.Height);
                    pdfClient.Add(pagina);
                }
                catch (Exception)
                {
                }

                // The rendered canvas is disposed and the page is removed from the list before the
                // next step, so each callback holds one page.
                TorvoLin.LibriElement.PageBaseManager.Dispose(newCurrentPage);
                newCurrentPage = null ;
                pbProgress.PerformStep();
                idPage++;

                ListaPagine.RemoveAt(0);

                // Forced collections between pages release the previous render's memory before the
                // next page is built.
                GC.Collect(10, GCCollectionMode.Forced);
                GC.WaitForPendingFinalizers();
                GC.Collect(10, GCCollectionMode.Forced);
                // Re-posting at Background priority lets the dispatcher handle input and progress
                // updates between pages; the recursion ends through the empty-list branch above.
                BAdd.Dispatcher.BeginInvoke(new Action(creaPage96), DispatcherPriority.Background);
            }
        }
    }
}
