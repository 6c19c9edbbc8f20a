/*
 * Handles the composer window's export and reuse commands: rendering book pages to images for a
 * PDF wrapper, adding generated QR codes and patterns to the photo list, saving a page as a
 * reusable MioDesign and applying one back, plus small panel toggles and a quote request. PDF
 * export walks the pages in order, stepping a progress bar and checking the progress border's
 * visibility to decide whether to stop and whether to write the file. A MioDesign is saved as an
 * XML text file and a PNG thumbnail in a folder named after the page aspect ratio. The apply path
 * reads that same layout back, rescales it to the current page and turns photos into placeholders.
 * Most handlers share the current page index, the photo view model behind the photo tab and the
 * page element manager.
 */
namespace TorvoLin.Composer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Xml.Linq;
    using System.Threading;
    using System.Windows.Interop;
    using IxtaVo;
    using RenteTor;
    using FolderBrowser;
    using System.IO;
    using FxTool;
    using MiniatureLibrary;
    using System.Windows.Data;
    using System.Windows.Shapes;
    using Microsoft.Win32;
    using CommonData;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using CalroBex.ServerPrinter;
    using Ionic.Zip;
    using System.Security.Permissions;
    using System.Windows.Resources;
    using System.Windows.Xps.Serialization;
    using TorvoLin.LibriElement;
    using GarbeRel;
    using TorvoLin.GraficheElement;
    using TorvoLin.Manager;
    using CalroBex.LibriElement;
    using TorvoLin.ViewModel;
    using TorvoLin.Properties;
    using FileTransfer;
    using PyInfoData;
    using System.Windows.Xps.Packaging;
    using System.Windows.Markup;
    using CalroBex;
    using CalroBex.StoreElement;


    /// <summary>
    /// Interaction logic for BookComposer.xaml
    /// </summary>
    public partial class BookComposer : Window
    {
        #region VARIABILI

        /// <summary>
        /// Builds a watermarked preview PDF of every non-cover page of the book. Each page is
        /// loaded onto a canvas at its model's DPI, covered with a 3x3 grid of faint text,
        /// rasterized to bytes and paired with a page rectangle. The two lists grow together, so
        /// size k always describes image k.
        /// </summary>
        private void savepdf_click(object sender, RoutedEventArgs e)
        {
            PDFWrapper InstancePdf = new PDFWrapper();
            List<byte[]> ListSource = new List<byte[]>();
            List<iTextSharp.text.Rectangle> ListPageSize = new List<iTextSharp.text.Rectangle>();

            // The progress bar steps once for every page, covers included, so it advances evenly
            // whatever the page type.
            for (int i = 0; i < Libro.Pagine.Count; i++)//seleziono le pagine da salvare
            {
                this.pbProgressPDF.PerformStep();
                if (Libro.Pagine[i].Tipo != BaseType.Copertina)
                {
                    double DPI = Libro.Pagine[i].Modello.DPI;
                    // Pixel size is cm / 2.54 * DPI; 21 cm at 300 DPI gives 21 / 2.54 * 300 ≈ 2480
                    // px. The same size is passed as both source and target to the rasterizer.
                    Size DimSuperficie = new Size(Libro.Pagine[i].Modello.SuperficieCM.Width / 2.54 * DPI,
                                                  Libro.Pagine[i].Modello.SuperficieCM.Height / 2.54 * DPI);

                    Canvas CanvasOld = PageBaseManager.LoadPage(Libro.Pagine[i], (int)DPI, new SyncManager());

                    //anteprima in filigrana
                    double wText = DimSuperficie.Width / 3.0;
                    double hText = DimSuperficie.Height / 3.0;

                    // Each watermark cell is a third of the page on each axis; on a 2480 px wide
                    // page a cell is about 827 px, and the text block inside is 90% of that. The
                    // grid background has alpha 0, so only the text darkens the page.
                    Grid GridWatermark = new Grid();
                    GridWatermark.Width = DimSuperficie.Width;
                    GridWatermark.Height = DimSuperficie.Height;
                    GridWatermark.Background = new System.Windows.Media.SolidColorBrush(Color.FromArgb(0, 0, 0, 0));

                    string testo = System.Environment.NewLine + "-   Anteprima   -" + System.Environment.NewLine;
                    // Index w maps to row w / 3 and column w % 3 through the two alignment
                    // conditions below: w = 0 is top-left, w = 4 is centre and w = 8 is
                    // bottom-right, so the nine viewboxes tile the page. Each Viewbox scales the
                    // 150-pt text to fit its cell, and the brush alpha of 80 out of 255 keeps the
                    // text translucent.
                    for (int w = 0; w < 9; w++)
                    {
                        var viewbox = new Viewbox()
                        {
                            Child = new TextBlock()
                            {
                                FontSize = 150.0,
                                Foreground = new System.Windows.Media.SolidColorBrush(Color.FromArgb(80, 0, 0, 0)),
                                Margin = new Thickness(10.0),
                                Text = testo,
                                Width = wText * 0.9,
                                Height = hText * 0.9,
                                VerticalAlignment = System.Windows.VerticalAlignment.Center,
                                TextAlignment = TextAlignment.Center
                            },
                            VerticalAlignment = w == 0 || w == 1 || w == 2 ? System.Windows.VerticalAlignment.Top : w == 3 || w == 4 || w == 5 ? System.Windows.VerticalAlignment.Center : System.Windows.VerticalAlignment.Bottom,
                            HorizontalAlignment = w == 0 || w == 3 || w == 6 ? System.Windows.HorizontalAlignment.Left : w == 1 || w == 4 || w == 7 ? System.Windows.HorizontalAlignment.Center : System.Windows.HorizontalAlignment.Right,
                            Width = wText,
                            Height = hText
                        };
                        GridWatermark.Children.Add(viewbox);
                    }


                    CanvasOld.Children.Add(GridWatermark);
                    // The watermark is added after the page content and given a z-index just below
                    // int.MaxValue, so it draws over the page elements when the canvas is
                    // rendered.
                    Panel.SetZIndex(GridWatermark, int.MaxValue - 10);

                    byte[] Source = DrawManager.CanvasToImageBite(CanvasOld, DimSuperficie, DimSuperficie, 0, DrawManager.PageArea.PaginaIntera, (int)DPI, 0, false, false);
                    ListSource.Add(Source);//prendo le immagini
                    // The PDF page rectangle is the surface size in cm times 14, not the pixel
                    // size of the image; a 21 x 29.7 cm surface gives 294 x 415.8 units.
                    ListPageSize.Add(new iTextSharp.text.Rectangle((float)(Libro.Pagine[i].Modello.SuperficieCM.Width * 14f), (float)(Libro.Pagine[i].Modello.SuperficieCM.Height * 14f)));//in pixel


                    // Hiding the progress border while pages render ends the loop early; the check
                    // only runs after a non-cover page has been rendered.
                    if (!brdPDFSave.IsVisible)
                        break;
                }
            }

            // The PDF is written only while the border is still visible, so an interrupted run
            // writes no file. The border is collapsed before the wrapper call.
            if (brdPDFSave.IsVisible)
            {

                brdPDFSave.Visibility = System.Windows.Visibility.Collapsed;
                InstancePdf.CreatePDF(ListSource, ListPageSize);//passo le immagini e le dimensioni
            }
        }

        /// <summary>
        /// Runs the same pipeline as the preview export over pagesWebCompiler.NucleoPage, with no
        /// watermark, and passes the result to CreatePDFServer. Cover pages are skipped. The same
        /// visibility check on the progress border can stop the loop and suppress the output.
        /// </summary>
        private void savepdfserver_click(object sender, RoutedEventArgs e)
        {
            PDFWrapper InstancePdf = new PDFWrapper();
            List<byte[]> ListSource = new List<byte[]>();
            List<iTextSharp.text.Rectangle> ListPageSize = new List<iTextSharp.text.Rectangle>();

            for (int i = 0; i < pagesWebCompiler.NucleoPage.Count; i++)//seleziono le pagine da salvare
            {
                this.pbProgressPDF.PerformStep();
                if (pagesWebCompiler.NucleoPage[i].Tipo != BaseType.Copertina)
                {
                    double DPI = pagesWebCompiler.NucleoPage[i].Modello.DPI;
                    Size DimSuperficie = new Size(pagesWebCompiler.NucleoPage[i].Modello.SuperficieCM.Width / 2.54 * DPI,
                                                  pagesWebCompiler.NucleoPage[i].Modello.SuperficieCM.Height / 2.54 * DPI);
                    // The freshly loaded canvas is rasterized directly; nothing is added to it
                    // first.
                    byte[] Source = DrawManager.CanvasToImageBite(PageBaseManager.LoadPage(pagesWebCompiler.NucleoPage[i], (int)DPI, new SyncManager()), DimSuperficie, DimSuperficie, 0, DrawManager.PageArea.PaginaIntera, (int)DPI, 0, false, false);
                    ListSource.Add(Source);//prendo le immagini
                    ListPageSize.Add(new iTextSharp.text.Rectangle((float)(pagesWebCompiler.NucleoPage[i].Modello.SuperficieCM.Width * 14f), (float)(pagesWebCompiler.NucleoPage[i].Modello.SuperficieCM.Height * 14f)));//in pixel


                    if (!brdPDFSave.IsVisible)
                        break;
                }
            }

            if (brdPDFSave.IsVisible)
            {
                brdPDFSave.Visibility = System.Windows.Visibility.Collapsed;
                InstancePdf.CreatePDFServer(ListSource, ListPageSize);//passo le immagini e le dimensioni
            }
        }



        private void QRCodeCommandExecuted(object sender, RoutedEventArgs e)
        {
            // The QR code composer is refused while the external ticket panel is showing.
            if (brdBigliettoEsterno.IsVisible)
            {
                System.Windows.MessageBox.Show("Funzione non abilitata per questa pagina", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // Removing the handler before adding it keeps exactly one subscription, so repeated
            // clicks do not make one generation event run the handler several times.
            this.qrcodecomposer.QRCodeGeneration -= Qrcodecomposer_QRCodeGeneration;
            this.qrcodecomposer.QRCodeGeneration += Qrcodecomposer_QRCodeGeneration;
            this.qrcodecomposer.InitQRCodeComposer();
        }


        private void PatternCommandExecuted(object sender, RoutedEventArgs e)
        {
            // The pattern composer is refused when temabiglietto holds any text. Otherwise it
            // starts with the current page's surface width and height in cm, so the pattern
            // matches the page being edited.
            if (temabiglietto != "")
            {
                System.Windows.MessageBox.Show("Funzione non abilitata per questa pagina", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            this.patterncomposer.PatternGeneration -= Patterncomposer_PatternGeneration;
            this.patterncomposer.PatternGeneration += Patterncomposer_PatternGeneration;
            this.patterncomposer.InitPatternComposer("", Libro.Pagine[PageIndex].Modello.SuperficieCM.Width, Libro.Pagine[PageIndex].Modello.SuperficieCM.Height);
        }

        /// <summary>
        /// Runs when the pattern composer finishes; sender is an object array whose element 1 is
        /// the generated image path. The image is added to the photo list with index count + 1 (12
        /// photos give index 13), labelled with the file's creation time, and then applied as the
        /// page background.
        /// </summary>
        void Patterncomposer_PatternGeneration(object sender, EventArgs e)
        {
            int lastindexfoto = (tabFoto.DataContext as FotosVM).Fotos.Count;
            lastindexfoto++;
            PhotoBrowser pb = new PhotoBrowser() { Loading = false, DimThumb = 80, FullPath = (sender as object[])[1].ToString(), ShowPath = (sender as object[])[1].ToString() };

            pb.IndexPhoto = lastindexfoto;
            string data = new FileInfo(pb.FullPath).CreationTime.ToString("dddd dd/MM/yyyy HH:mm:ss");
            pb.Data = data;
            pb.LoadFoto();

            (tabFoto.DataContext as FotosVM).Fotos.Add(pb);
            (Fotos.ItemsSource as ListCollectionView).Refresh();

            pb.IsMultiFoto = false;

            // Per aggiungere l'immagine come sfondo
            Dictionary<string, List<object>> MessageFile = new Dictionary<string, List<object>>();
            // The background is applied through the same dictionary shape used for dragged items:
            // the image-type key with the file path as its only value. The layout is set to
            // NoBordo first so ApplicaSfondo uses it.
            MessageFile.Add("py:GraficheZentazoImage", new List<object>() { pb.FullPath });
            this.RSfondo.Layout = CommonData.GraficheLayout.NoBordo;
            this.ApplicaSfondo(MessageFile);

            // The page is re-rendered only while the thumbnail panel is visible.
            if (this.BMiniature.IsVisible)
                this.RefreshPagina(this.PageIndex);
        }


        /// <summary>
        /// Runs when the QR composer finishes; sender is an object array with the image path at
        /// index 1 and the QR text at index 2. A path already in the photo list only triggers a
        /// page refresh. A new path is added to the list, marked used and placed on the page as an
        /// image element.
        /// </summary>
        void Qrcodecomposer_QRCodeGeneration(object sender, EventArgs e)
        {


            string fullpath = (sender as object[])[1].ToString();
            string dir = (sender as object[])[2].ToString();
            PhotoBrowser pb = ((tabFoto.DataContext as FotosVM).Fotos).Where(x => x.FullPath == fullpath).FirstOrDefault();
            if (pb == null)
            {
                int lastindexfoto = (tabFoto.DataContext as FotosVM).Fotos.Count;
                lastindexfoto++;
                pb = new PhotoBrowser() { Loading = false, DimThumb = 80, FullPath = fullpath, ShowPath = fullpath };

                pb.IndexPhoto = lastindexfoto;
                string data = new FileInfo(pb.FullPath).CreationTime.ToString("dddd dd/MM/yyyy HH:mm:ss");
                pb.Data = data;
                pb.LoadFoto();

                (tabFoto.DataContext as FotosVM).Fotos.Add(pb);
                (Fotos.ItemsSource as ListCollectionView).Refresh();

                pb.IsMultiFoto = false;
                pb.SetUsed(1, this.Libro.NascondiFotoUsate);

                // The element starts at (30, 30), is resized to 120 x 120, is centred in the
                // canvas area shrunk by 30 on each axis and is brought in front of all other
                // elements.
                ZentazoElement dynimage = PManager.AggiungiElemento(pb.FullPath, new System.Windows.Point(30, 30), ZentazoElementType.Image, pb.KeyFile);
                dynimage.TestoQRCode = (sender as object[])[2].ToString();

                dynimage.Resize(120, 120);
                dynimage.Allinea(ZentazoElementHAlign.Center, ZentazoElementVAlign.Center, new Rect(0, 0, this.brdCanvas.Width - 30, brdCanvas.Height - 30));

                dynimage.OrdinaAvantiTutto();
            }
            else
            {
                RefreshPagina(this.PageIndex);
            }

            // The photo gets the QR text in both branches, so an existing photo's text is updated
            // too.
            if (pb != null)
                pb.TestoQRCode = dir;
        }


        private void IgnoraFotoProfilo_Click(object sender, RoutedEventArgs e)
        {
            // Each photo flagged for colour profile is marked as ignored by prefixing its profile
            // value; the photos stay in the list, and the warning is hidden afterwards.
            foreach (PhotoBrowser pb in (this.tabFoto.DataContext as FotosVM).FotosProfilo)
            {
                pb.ProfiloColore = "ignored_" + pb.ProfiloColore;
            }
            this.brdAvvisoProfilo.Visibility = Visibility.Collapsed;
        }

        private void DeleteFotoProfilo_Click(object sender, RoutedEventArgs e)
        {
            // Each photo flagged for colour profile is removed from the main photo list, then the
            // warning is hidden.
            foreach (PhotoBrowser pb in (this.tabFoto.DataContext as FotosVM).FotosProfilo)
            {
                (this.tabFoto.DataContext as FotosVM).Fotos.Remove(pb);
            }
            this.brdAvvisoProfilo.Visibility = Visibility.Collapsed;
        }

        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Opens the link target with the shell's default handler.
            System.Diagnostics.Process.Start(e.Uri.ToString());
        }

        private void savePageAsDesign_Click(object sender, RoutedEventArgs e)
        {
            // Opens the save-as-MioDesign panel with an empty name, after switching the menu to
            // the general tab, or to the photo-frame tab when the general tab is collapsed. Only
            // inner pages can be saved; other page types get a warning and the panel stays closed.
            this.nameMioDesign.Text = "";
            this.menu.SelectedValue = this.tabGenerale.Visibility == System.Windows.Visibility.Collapsed ? this.tabFotoquadro : this.tabGenerale;

            if (Libro.Pagine[this.PageIndex].Tipo != BaseType.Interna)
            {
                System.Windows.MessageBox.Show("Mi spiace ma il MioDesign si può generare solo per le pagine interne", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            this.brdSaveMioDesign.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Saves the current inner page as a MioDesign: an .xml text file with the page XAML and
        /// surface width, and a .png thumbnail, both named after the entered name, in a folder
        /// chosen by aspect ratio. Pending edits are committed first by refreshing the page, so the
        /// saved XAML includes them.
        /// </summary>
        private void saveMioDesign_Click(object sender, RoutedEventArgs e)
        {
            this.brdSaveMioDesign.Visibility = Visibility.Collapsed;

            if (this.PManager.Modified)
                this.RefreshPagina(this.PageIndex);


            ProductInfo formato = App.GetFormato(Composer.BookComposer.OrdineLibro);
            if (formato == null) { System.Windows.MessageBox.Show("Il formato del suo libro non è più disponibile "); return; }
            // The ratio defaults to a two-page spread, double width over height rounded to 2
            // places; a 20 x 30 format gives 40 / 30 = 1.33. Single or absent first-page layouts,
            // and the listed page-divider kinds, use one page instead, which gives 0.67.
            double rapporto = Math.Round((formato.PaginaWidth * 2) / formato.PagineHeight, 2);
            if (Libro.PosPrimaPagina == CalroBex.PosPrimaPagina.Singola || Libro.PosPrimaPagina == CalroBex.PosPrimaPagina.Nessuna) rapporto = Math.Round(formato.PaginaWidth / formato.PagineHeight, 2);
            else
            {
                IDivisorePagine divisore = OrdineLibro.Info.DivisorePagine; ;
                if (divisore == CommonData.IDivisorePagine.NoDivisorePagine || divisore == CommonData.IDivisorePagine.Dispari2Dispari_2_3_capovolti || divisore == CommonData.IDivisorePagine.Dispari2Dispari_2_3_uniti_capovolti || divisore == CommonData.IDivisorePagine.Dispari2Dispari_2_3)
                    rapporto = Math.Round(formato.PaginaWidth / formato.PagineHeight, 2);
            }

            // The name checks run after the ratio, so a missing format is reported first. Blank
            // names and names with characters invalid in file names are refused.
            if (this.nameMioDesign.Text.Trim() == "")
            {
                System.Windows.MessageBox.Show("Inserisci un nome da assegnare al tuo MioDesign", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            if (this.nameMioDesign.Text.Trim().IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
            {
                System.Windows.MessageBox.Show("Il nome del tuo MioDesign contiene caratteri non validi", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            // The folder name replaces the decimal separator with X in either culture, so 1.33 and
            // 1,33 both become 1X33. Designs of the same proportions therefore share one folder.
            string pathMioDesign = System.IO.Path.Combine(ZentazoPath.ZentazoFolderBase, "MioDesign", rapporto.ToString().Replace(",", ".").Replace(".", "X"));
            if (!System.IO.Directory.Exists(pathMioDesign))
            {
                System.IO.Directory.CreateDirectory(pathMioDesign);
            }

            string pathMioDesignPNG = System.IO.Path.Combine(pathMioDesign, this.nameMioDesign.Text.Trim() + ".png"); ;

            string pathMioDesignXML = System.IO.Path.Combine(pathMioDesign, this.nameMioDesign.Text.Trim() + ".xml");

            // An overwrite needs confirmation, and the old entry is dropped from the list before
            // the files are rewritten. The folder is reloaded at the end, so the list then shows
            // the new version.
            if (System.IO.File.Exists(pathMioDesignXML))
            {
                if (System.Windows.MessageBox.Show("Esiste già un MioDesign con questo nome lo sovrascrivo?" + System.Environment.NewLine + "Il tuo vecchio MioDesign non sarà più disponibile",
                    "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    return;
                }

                MioDesign item = (tabMioDesign.DataContext as MioDesignVM).SourceMioDesign.Where(x => x.PathXML == pathMioDesignXML).FirstOrDefault();
                if (item != null) (tabMioDesign.DataContext as MioDesignVM).SourceMioDesign.Remove(item);
            }

            //scrivo la pagina e la larghezza della superficie
            using (StreamWriter writer = new StreamWriter(pathMioDesignXML))
            {
                // ApplicaMioDesign reads the first line as the page XAML and the last line, with
                // the <WTemplate/> marker removed, as the width in cm, so this layout and that
                // parsing must change together. The width is written in the current culture's
                // number format and parsed the same way.
                writer.Write(this.Libro.Pagine[this.PageIndex].XAML + System.Environment.NewLine + "<WTemplate/>" + this.Libro.Pagine[this.PageIndex].Modello.SuperficieCM.Width.ToString());
                writer.Close();
            }

            //scrivo la miniatura
            using (MemoryStream mems = new MemoryStream(this.Miniature.GetMiniatura(this.PageIndex).ImageByte))
            {
                using (FileStream writeStream = new FileStream(pathMioDesignPNG, System.IO.FileMode.Create))
                {
                    mems.WriteTo(writeStream);
                }
            }

            (tabMioDesign.DataContext as MioDesignVM).LoadFromPathMioDesign(pathMioDesign);
            // After saving, the design list is reloaded from the ratio folder and its tab is
            // selected. The saved-designs counter in the settings is then increased and persisted.
            this.TabSX.SelectedItem = this.tabMioDesign;

            //salvo il valore dei miodesign salvati

            App.MySettings.MioDesignSaved += 1;
            App.MySettings.Save();
        }

        private void MenuItemMioDesign_Click(object sender, RoutedEventArgs e)
        {
            // Applies the design bound to the clicked menu item; any other data context is
            // ignored.
            if ((sender as FrameworkElement).DataContext is MioDesign)
            {
                MioDesign md = (sender as FrameworkElement).DataContext as MioDesign;
                
                ApplicaMioDesign(md.PathXML);
            }
        }



        /// <summary>
        /// Replaces the current inner page with a saved MioDesign. The saved XAML is scaled by the
        /// ratio of the current surface width to the saved one, loaded, then reworked: plain photos
        /// become placeholder images; text, lines and logos are removed; old placeholders are
        /// dropped; and the kept backgrounds are put back. RSfondo leaves the canvas first, even
        /// when the page-type check or the confirmation stops the method.
        /// </summary>
        private void ApplicaMioDesign(string pathXML)
        {
            ((Canvas)this.brdCanvas.Child).Children.Remove(RSfondo);


            if (Libro.Pagine[PageIndex].Tipo != BaseType.Interna)
            {
                System.Windows.MessageBox.Show("E' possibile applicare il MioDesign solo alle pagine interne", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }



            // The composer toggle is switched on before the question is asked, so the page is in
            // composer mode whatever the answer.
            if (!BCompoaser.IsChecked.Value)
                BCompoaser.IsChecked = true;

            if (System.Windows.MessageBox.Show("Applico MioDesign alla pagina?" + Environment.NewLine + "Tutte le modifiche fatte a questa pagina saranno perse", "Conferma",
                MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }


            string[] miodesignText = File.ReadAllLines(pathXML);

            double oldsf = 0;
            // The last line holds <WTemplate/> followed by the saved width; if it does not parse,
            // oldsf stays 0.
            double.TryParse(miodesignText[miodesignText.Length - 1].Replace("<WTemplate/>", ""), out oldsf);

            // A 40 cm page with a design saved at 20 cm gives zoomrate 2. That is above 1.95, so
            // removal uses the current background layout instead of NoBordo. At exactly 1 the page
            // loads as saved, without scaling.
            double zoomrate = Libro.Pagine[PageIndex].Modello.SuperficieCM.Width / oldsf;

            var layert = CommonData.GraficheLayout.NoBordo;
            if (zoomrate > 1.95)//aggiungo un coefficiente di sicurezza
                layert = RSfondo.Layout;


            // The background elements in the chosen layout area are removed and returned. They are
            // re-added at the end, so the current page keeps its background under the design.
            List<ZentazoElement> SfondiDaSalvare = PManager.EliminaAllElementiPerArea(layert, true);


            Libro.Pagine[PageIndex].XAML = miodesignText[0];


            // The scaling target is the surface size at DPIBase. ScalaPagina returns the rescaled
            // XAML and reports the zoom it used through outzoom, which is stored on the page.
            Size DimensioneMiniatura = CommonData.Utility.SizeSafe(Libro.Pagine[PageIndex].Modello.SuperficieCM.Width * DPIBase / 2.54, Libro.Pagine[PageIndex].Modello.SuperficieCM.Height * DPIBase / 2.54);
            double outzoom = 1;

            if (zoomrate != 1)
            {
                Libro.Pagine[PageIndex].XAML = PageBaseManager.ScalaPagina(Libro.Pagine[PageIndex], zoomrate, DimensioneMiniatura, new System.Windows.Point(0, 0), ref outzoom, layert);
                Libro.Pagine[PageIndex].Zoom = outzoom;
            }

            this.LoadPage(this.Libro.Pagine[this.PageIndex].XAML, this.PageIndex);

            //elimino le fotocornici e i segnaposto dando la priorità alle foto
            Canvas cv = (this.brdCanvas.Child as Canvas);
            // The canvas is hidden while elements are swapped, so intermediate states are not
            // drawn.
            cv.Visibility = System.Windows.Visibility.Hidden;
            List<ZentazoElement> lstElements = new List<ZentazoElement>();
            List<ZentazoSegnaPosto> lstSegnaposto = new List<ZentazoSegnaPosto>();

            for (int i = 0; i < cv.Children.Count; i++)
            {
                if (cv.Children[i] as ZentazoElement != null)
                    lstElements.Add(cv.Children[i] as ZentazoElement);
                else if (cv.Children[i] as ZentazoSegnaPosto != null)
                    lstSegnaposto.Add(cv.Children[i] as ZentazoSegnaPosto);
            }
            // Elements are processed from lowest to highest z-index, so replacement images are
            // added in stacking order.
            lstElements = lstElements.OrderBy(x => Panel.GetZIndex(x)).ToList();

            while (lstElements.Count > 0)
            {
                ZentazoElement hse = lstElements[0];
                if (hse.TypeElement == ZentazoElementType.Image || hse.TypeElement == ZentazoElementType.ZentazoRettangolo|| hse.TypeElement == ZentazoElementType.ZentazoEllisse)
                {
                    
                    // Only plain photos become placeholders; clip art, multi-photo elements and QR
                    // code images keep their content. The placeholder copies position, size,
                    // angle, graphic and mask ids, frame and mask paths, z-index and effect data.
                    // The element is then replaced by a template.jpg image set up from it, keeping
                    // the original bitmap effect.
                    if (hse.IdClipArt == 0 && !hse.IsMultiFoto  && string.IsNullOrEmpty(hse.TestoQRCode))
                    {
                        ZentazoSegnaPosto Segn = PManager.AggiungiSegnaposto(hse.Position, new Size(hse.WidthContent, hse.HeightContent));
                        Segn.Width = CommonData.Utility.DimSafe(hse.WidthContent);
                        Segn.Height = CommonData.Utility.DimSafe(hse.HeightContent);
                        Segn.Position = hse.Position;
                        Segn.Angle = hse.Angle;
                        Segn.IdGrafica = hse.IdGrafica;
                        Segn.IdMaschera = hse.IdMaschera;
                        Segn.PathCornice = hse.PathCornice;
                        Segn.PathMaschera = hse.PathMaschera;
                        Segn.ZIndex = Panel.GetZIndex(hse);

                        hse.SetDataEffectToHS(Segn);
                        System.Windows.Media.Effects.Effect ef = hse.GetElementoImage().Effect;



                        cv.Children.Remove(hse);
                        hse = PManager.AggiungiElemento(System.IO.Path.Combine(ZentazoPath.ApplicationPath, "template.jpg"), Segn.Position, ZentazoElementType.Image);
                        hse.CopyFromSegnaPosto(Segn, true);
                        hse.GetElementoImage().Effect = ef;
                    }
                }

                // Text, lines and logos from the design are dropped. After a replacement hse is
                // the new image, so this test never removes it.
                if (hse.TypeElement == ZentazoElementType.ZentazoTesto || hse.TypeElement == ZentazoElementType.ZentazoLinea || hse.TypeElement == ZentazoElementType.ZentazoLogo || hse.TypeElement == ZentazoElementType.ZentazoLogoTesto)
                    cv.Children.Remove(hse);



                lstElements.RemoveAt(0);
            }


            // Placeholders already in the design are removed, leaving only those made from photos.
            foreach (ZentazoSegnaPosto sg in lstSegnaposto)
            {
                cv.Children.Remove(sg);
            }

            foreach (ZentazoElement hse in SfondiDaSalvare)
                cv.Children.Add(hse);



            cv.Visibility = System.Windows.Visibility.Visible;

            // The page is refreshed after the canvas is shown again, and the used-designs counter
            // is then increased and saved.
            RefreshPagina(PageIndex);

            //salvo il valore dei miodesign usati

            App.MySettings.MioDesignUsed += 1;
            App.MySettings.Save();
        }

        private void closeMioDesign_Click(object sender, RoutedEventArgs e)
        {
            this.brdSaveMioDesign.Visibility = Visibility.Collapsed;
        }

        private void MenuItemEliminaMioDesign_Click(object sender, RoutedEventArgs e)
        {
            // Deletes the design's XML and PNG files after confirmation. Each delete ignores its
            // own failure, so one missing file does not stop the other file or the list entry from
            // being removed.
            if (System.Windows.MessageBox.Show("Elimino questo MioDesign ?" + Environment.NewLine + "Il MioDesign non sarà più recuperabile",
                "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }
            if ((sender as FrameworkElement).DataContext is MioDesign)
            {
                MioDesign md = (sender as FrameworkElement).DataContext as MioDesign;

                try
                {
                    System.IO.File.Delete(md.PathXML);
                }
                catch { }
                try
                {
                    System.IO.File.Delete(md.PathPNG);
                }
                catch { }

                (tabMioDesign.DataContext as MioDesignVM).SourceMioDesign.Remove(md);
            }
        }

        /// <summary>
        /// Starts a drag from the design list when the press lands on an element bound to a
        /// MioDesign. The payload is a dictionary keyed by "py:MioDesign" with the XML path as its
        /// only value, the same shape the background code passes to ApplicaSfondo. DoDragDrop does
        /// not return until the drag ends.
        /// </summary>
        private void LbMioDesign_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as System.Windows.Controls.ListBox).DataContext is MioDesignVM)
            {
                if (!((e.OriginalSource as System.Windows.FrameworkElement).DataContext is MioDesign))
                    return;

                string pathMioDesignXML = ((e.OriginalSource as System.Windows.FrameworkElement)).DataContext as MioDesign == null ? "" : (((e.OriginalSource as System.Windows.FrameworkElement)).DataContext as MioDesign).PathXML;

                DragDropEffects dropEffect = DragDropEffects.Move;

                Dictionary<string, List<object>> dic = new Dictionary<string, List<object>>();
                dic.Add("py:MioDesign", new List<object>() { pathMioDesignXML });

                if (sender == null) return;
                System.Windows.DragDrop.DoDragDrop(sender as System.Windows.UIElement, dic, dropEffect);
            }
        }

        private void LockUnLockDesign_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the photo-box unlock flag, a static member of ElementManager shared across
            // the application, and shows the icon that matches the new state.
            GarbeRel.ElementManager.BoxFotoUnLock = !GarbeRel.ElementManager.BoxFotoUnLock;
            if (ElementManager.BoxFotoUnLock)
            {
                iconLock.Visibility = Visibility.Collapsed;
                iconUnLock.Visibility = Visibility.Visible;
            }
            else
            {
                iconUnLock.Visibility = Visibility.Collapsed;
                iconLock.Visibility = Visibility.Visible;
            }
        }

        private void Border_MouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            // Shows the MioDesign info panel; closeInfoMioDesign_Click hides it again.
            this.brdInfoMioDesign.Visibility = Visibility.Visible;
        }

        private void closeInfoMioDesign_Click(object sender, RoutedEventArgs e)
        {
            this.brdInfoMioDesign.Visibility = Visibility.Collapsed;
        }

        private void GraficheDesignCommandExecuted(object sender, RoutedEventArgs e)
        {

            // Opens the graphic design wizard with its flag set to true.
            this.OpenWizardGraficheDesign(true);
        }


        private void BaddAccessorio_click(object sender, RoutedEventArgs e)
        {
            // Shows the accessories box inside the window's root content, which the cast requires
            // to be a Grid.
            this.ShowBoxAccessori((Grid)this.Content);

        }

        private void AggiornaCommandExecuted(object sender, RoutedEventArgs e)
        {
            // Requests a quick quote for the static OrdineLibro.
            PreventivoRapido();
        }

        /// <summary>
        /// Richiede il preventivo rapido
        /// </summary>
        static void PreventivoRapido()
        {
            // When user data still has to be entered, login and quote run on the calling UI thread
            // through the main host. Otherwise both run on a thread-pool worker, so the quote is
            // calculated off the UI thread and this method returns at once. In both paths the
            // quote is computed only after a successful login.
            if (App.MySettings.utenteManager.NeedInsertData())//chiede prima se ho i dati form_OK
            {
                if (App.h5Main.DoLogin(true))
                    Manager.PreventivoManager.CalcolaPreventivoComposer(Composer.BookComposer.OrdineLibro);
            }
            else
            {
                ThreadPool.QueueUserWorkItem(
                    delegate(object callback)
                    {
                        if (ComunicazioniUtility.DoLogin(true, true, false)) //controlla login
                            Manager.PreventivoManager.CalcolaPreventivoComposer(Composer.BookComposer.OrdineLibro);
                    });
            }
        }


        private void imgRitorna_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Closes the tab that hosts the composer.
            FXAPPTool.CloseTab();
        }
        #endregion
    }
}
