/*
 * Provides a WPF control that composes a single framed photo product for an order and saves it as
 * a one-page book. InitComposer must run first: it stores the order, creates or reads the Libro,
 * sets up the ElementManager on the canvas and places a placeholder. Showing the control then
 * loads pictures. Choosing photos runs OpenAddFoto, then AddFoto in batches, then
 * ArrangeFototessera, which puts the first photo into the placeholder. The cart button saves
 * through saveLibro and raises CarrelloClick or ScatolaClick; closing raises ChiudiClick or
 * ScatolaClick. The handlers share activeOrdine, Libro, Manager, hel and fileLibro, and several
 * read activeOrdine without a null check.
 */
using Behaviors101;
using CommonData;
using CommonData.StoreElement;
using EsploraFoto;
using FolderBrowser;
using FxTool.DataModel;
using FxTool.VM;
using TorvoLin.GraficheElement;
using TorvoLin.LibriElement;
using TorvoLin.Manager;
using TorvoLin.MyUserControl;
using TorvoLin.ViewModel;
using GarbeRel;
using RenteTor;
using ImageUtility;
using MiniatureLibrary;
using static MiniatureLibrary.Miniatura;
using CalroBex;
using CalroBex.LibriElement;
using CalroBex.StoreElement;
using ShaderEffectLibrary;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.Windows.Input;
using SizeF = System.Drawing.SizeF;
using RectangleF = System.Drawing.RectangleF;

namespace TorvoLin.Composer
{
    /// <summary>
    /// Interaction logic for ScatoleComposer.xaml
    /// </summary>
    public partial class ScatoleComposer : UserControl
    {
        public delegate void ClickHandler(object sender, RoutedEventArgs e);
        /// <summary>
        /// Raised when the control closes without saving; OpenAddFoto raises it with a null sender
        /// and null arguments, so handlers must accept both.
        /// </summary>
        public event ClickHandler ChiudiClick;
        public event ClickHandler CarrelloClick;
        /// <summary>
        /// When a handler is attached it takes over from the other two events: it receives the
        /// boxed int 1 as sender after a save and 0 after closing.
        /// </summary>
        public event ClickHandler ScatolaClick;
        /// <summary>
        /// Photos returned by the LoadFoto dialog; AddFoto reads them by index between inizio and
        /// fine.
        /// </summary>
        List<FotoElement> FotoLoaded = new List<FotoElement>();
        List<H5FileInfo> FotoLoadedCarrello = new List<H5FileInfo>();
        /// <summary>
        /// inizio is the index of the next batch to add and fine is the exclusive end; both are
        /// reset before each batched load.
        /// </summary>
        int inizio;
        int fine;
        SizeF szFormatoExt;
        Size originalSize;
        /// <summary>
        /// Collects the full paths that AddFoto skipped because FotoPrint already held a print with
        /// the same path.
        /// </summary>
        List<string> fotodoppie = new List<string>();
        /// <summary>
        /// 7.0 / 9.0 ≈ 0.7778; ArrangeFototessera replaces it with the locked element's Rapporto
        /// when the Libro has one.
        /// </summary>
        double ratio = 7.0 / 9.0;
        ProductInfo FormatoMigliore = null;
        List<ZentazoElement> ls = new List<ZentazoElement>();
        /// <summary>
        /// Pixels per inch used throughout to turn centimetres into device-independent pixels: px =
        /// cm * 96 / 2.54, so 10 cm gives about 377.95 px.
        /// </summary>
        int DPIBase = 96;
        /// <summary>
        /// Caption of the confirm button set by InitComposer; it is compared case-insensitively
        /// with "carrello" and checked for "scatola" to choose dialogs and close behaviour.
        /// </summary>
        string titleTastoCarello = "Carrello";
        bool notask = false;
        /// <summary>
        /// Created lazily by InitComposer or ArrangeFototessera and bound to the canvas inside
        /// brdCanvas; later calls reuse the same instance.
        /// </summary>
        ElementManager Manager;
        /// <summary>
        /// Path of an existing saved book; it stays empty when no saved file exists.
        /// ArrangeFototessera clears it, so only the first arrange after loading a saved book skips
        /// rebuilding the placeholder.
        /// </summary>
        string fileLibro = "";
        ProductInfo formatoProdotto;
        CalroBex.StoreElement.Ordine activeOrdine;
        MiniatureControl mnmanager = new MiniatureControl();
        CalroBex.LibriElement.Libro Libro;
        /// <summary>
        /// The image element currently inside the "SP_FQ_" placeholder. As a field it keeps its
        /// last value until InitComposer resets it to null.
        /// </summary>
        ZentazoElement hel;
        /// <summary>
        /// Border choice passed to LoadFotoQuadro; an empty string skips the border sizing, and
        /// comparisons are made on the lower-cased value.
        /// </summary>
        private string VBordo = "Nessuno";

        /// <summary>
        /// Outside design mode the constructor attaches the view models that the other handlers
        /// later cast back, so their types must not change: FotosVM for the control, CopertineVM on
        /// lbBordi's parent Border, RiepilogoList on grPreventivo and EffettiVM on lsEffFQ.
        /// </summary>
        public ScatoleComposer()
        {
            InitializeComponent();
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                DataContext = new FotosVM();

                Border rows = lbBordi.Parent as Border;
                rows.DataContext = new CopertineVM();
                grPreventivo.DataContext = new RiepilogoList();
                lsEffFQ.DataContext = new EffettiVM(TagFxCategoria.ND);
            }
        }

        /// <summary>
        /// Uses Dispatcher.Invoke so callers on other threads can toggle the busy indicator; the
        /// call blocks until the UI thread has run it.
        /// </summary>
        public void ShowAggiornamentoInCorso(bool on)
        {
            this.Dispatcher.Invoke(() =>
            {
                BusyIndicatorBehavior.SetBusyState(GLoad, new Behaviors101.InfoProgress("Elaborazione in corso...", on));
            });
        }
        /// <summary>
        /// Opens the photo picker and, if files come back, clears the print list, runs the LoadFoto
        /// dialog and then schedules AddFoto at Background priority. This lets the UI repaint while
        /// photos are added.
        /// </summary>
        private void OpenAddFoto()
        {
            bload.Visibility = Visibility.Visible;
            FotoModelProperty fmp = FotoModelProperty.FotoModelPropertyFactory();
            // The picker is configured with a locked photo count of 1.
            fmp.LockNumFotoCount = true;
           
            fmp.NumFotoCount = 1;
           
            List<string> files = MainExploraFoto.SelezionaFotoFromPC(App.h5Main, fmp).ToList();
            
            txtTitolo.Text = activeOrdine.Info.Titolo;
            // An empty selection hides the loader instead of loading. If the list is also empty
            // and the button is the cart caption, the title is cleared and ChiudiClick is raised
            // with null arguments.
            if (files.Count > 0)
            {
                (this.DataContext as FotosVM).FotoPrint.Clear();

                LoadFoto lf = new LoadFoto(files, false);
                lf.ShowDialog();
                FotoLoaded = lf.FotoLoaded;
                inizio = 0;
                // Sets up the full range for AddFoto, which walks it 50 entries per dispatcher
                // turn.
                fine = FotoLoaded.Count;
                Mouse.OverrideCursor = Cursors.Wait;
                this.listPhoto.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, () => AddFoto());
            }
            else
            {
                bload.Visibility = Visibility.Collapsed;
                if ((this.DataContext as FotosVM).FotoPrint.Count == 0)
                {
                    (this.DataContext as FotosVM).FotoPrint.Clear();

                    (this.DataContext as FotosVM).Notifica("Ordinabile");
                    if (titleTastoCarello.ToLower() == "carrello")
                    {
                        txtTitolo.Text = "";
                        if (ChiudiClick != null)
                        {
                            ChiudiClick(null, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds up to 50 photos per call and queues itself again until inizio passes fine, then
        /// calls ArrangeFototessera. With 120 photos the passes add 0–49, 50–99 and 100–119; the
        /// fourth call sees 150 ≥ 120 and arranges.
        /// </summary>
        private void AddFoto()
        {
            if (inizio < fine)
            {
                // When more than 50 remain, the bound becomes inizio + 50, an absolute index;
                // otherwise it is fine, so the last batch stops exactly at the end. Exactly 50
                // remaining takes the second branch.
                double maxelementi = (fine - inizio);
                if (maxelementi > 50)
                {
                    maxelementi = inizio + 50;
                }
                else
                {
                    maxelementi = fine;
                }
                for (int i = inizio; i < maxelementi; i++)
                {
                    originalSize = FolderBrowser.ImageHelper.GetDimensions(FotoLoaded[i].FullPath, 0);
                    // 0.7777778 is 7/9, the same aspect as the ratio field's starting value; the
                    // result does not depend on the photo, since the arguments are constants.
                    szFormatoExt = ImageGeometry.ScaleSizeF(new SizeF(0.7777778F, 1), 0, 0, true);
                    // Duplicates are detected by exact FullPath match against prints already in
                    // the list and are recorded in fotodoppie instead of being added.
                    if ((this.DataContext as FotosVM).FotoPrint.Where(x => x.FullPath == FotoLoaded[i].FullPath).FirstOrDefault() == null)
                    {
                        (this.DataContext as FotosVM).FotoPrint.Add(new PhotoPrint()
                        {
                            WidthFormato = szFormatoExt.Width,
                            HeightFormato = szFormatoExt.Height,
                            
                            FullPath = FotoLoaded[i].FullPath,
                            ShowPath = FotoLoaded[i].PathShow
                        }
                        );
                    }
                    else
                    {
                        fotodoppie.Add(FotoLoaded[i].FullPath);
                    }
                }
                // The step is always 50, so after the last short batch inizio passes fine and the
                // next call ends the loop.
                inizio = inizio + 50;
                this.listPhoto.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, () => AddFoto());
            }
            else
            {
                // Runs only once every batch has been queued and processed.
                ArrangeFototessera();
            }
        }
        /// <summary>
        /// Shows the composer, selects the first print and, unless a saved book is pending,
        /// rebuilds the canvas with one full-size placeholder holding the first photo. It then runs
        /// the quality check, which may wipe the canvas and reopen the picker.
        /// </summary>
        private void ArrangeFototessera(bool dacarrello = false)
        {

            bload.Visibility = Visibility.Collapsed;
            view.Visibility = Visibility.Visible;
            txtTitolo.Text = activeOrdine.Info.Titolo;
            Mouse.OverrideCursor = null;
            if ((DataContext as FotosVM).FotoPrint.Count > 0)
            {
                (DataContext as FotosVM).SelectedPhoto = (DataContext as FotosVM).FotoPrint[0];
            }

            // A locked element on the Libro overrides the ratio field.
            if (Libro != null)
             if (Libro.Property.ElementoBloccato != null)
             {
                 ratio = Libro.Property.ElementoBloccato.Rapporto;
             }

            // Covers the case where ArrangeFototessera runs before InitComposer has created the
            // manager; the manager built here gets no crop handler attached.
            if (Manager == null)
            {
                Manager = new ElementManager(TipiComposizione.LibroFotografico);
                ElementManager.PathActiveOrdine = activeOrdine.DirectoryBase;

                Manager.CVSParent = brdCanvas.Child as Canvas;
            }

            grLowQuality.Visibility = Visibility.Collapsed;
            // With no saved book, every element is removed and a new placeholder is created with a
            // fresh "SP_FQ_" name, which LoadFotoQuadro and BRuotaFoto_Click later search for by
            // prefix.
            if (fileLibro == "")
            {
                string nome="SP_FQ_" + Guid.NewGuid().ToString("N");
                this.Manager.EliminaAllElementi(true);

                this.Manager.ResetLayOut(false, false);
                ZentazoSegnaPosto hes = this.Manager.AggiungiSegnapostoInserisci(new Point(0, 0), CommonData.Utility.SizeSafe(brdCanvas.Width, brdCanvas.Height), nome,true);
                // Removing before adding keeps exactly one subscription even if the same
                // placeholder instance were returned again.
                hes.SegnaPostoClick -= new ZentazoSegnaPosto.ClickHandler(hes_SegnaPostoClick);
                hes.SegnaPostoClick += new ZentazoSegnaPosto.ClickHandler(hes_SegnaPostoClick);

                if ((this.DataContext as FotosVM).FotoPrint.Count > 0)
                {
                    // Only the first print is placed; LoadImgToSegnaposto then moves the added
                    // image into the placeholder.
                    hel = this.Manager.AggiungiElemento((this.DataContext as FotosVM).FotoPrint[0].FullPath, new Point(20, 20), ZentazoElementType.Image);

                    this.Manager.LoadImgToSegnaposto();
                    // A non-empty border choice unlocks the element and sets IsFotoFaceOff.
                    if (VBordo.ToLower() != "")
                    {
                        
                        hel.Bloccato = false;
                        hel.IsFotoFaceOff = true;
                    }
                }
                
                // hel can still point to an element from an earlier call when no print existed
                // here. When LowQuality() reports true, all elements are removed and a Yes answer
                // reopens the picker, which can restart this whole flow.
                if(hel!=null)
                    if (this.Manager.LowQuality())
                    {
                        this.Manager.EliminaAllElementi(true);
                        if (MessageBox.Show("Attenzione la foto che hai selezionato è di bassa qualità." + Environment.NewLine + "Per ordinare questo prodotto devi cambiare foto" + Environment.NewLine + "La vuoi cambiare adesso?", "Attenzione", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                        {
                            OpenAddFoto();
                        }
                    }
            }
            else
            {
                // When a saved book was loaded, its canvas came from LoadPage, so this call only
                // clears the marker and keeps that layout.
                fileLibro = "";
            }
        }
        /// <summary>
        /// Builds a one-item print list from the order's stored image and arranges it; the title is
        /// prefixed with the FotosVM photo total formatted with N0.
        /// </summary>
        private void AddFotoCarrello()
        {
            txtTitolo.Text = (this.DataContext as FotosVM).TotFoto.ToString("N0") + " " + activeOrdine.Info.Titolo;
            Mouse.OverrideCursor = null;
            (this.DataContext as FotosVM).FotoPrint.Clear();

            // The print comes from the file named "0000" in the order's base directory;
            // originalSize is read from it but the print size uses the fixed 7/9 aspect.
            string file = System.IO.Path.Combine(activeOrdine.DirectoryBase,"0000");
            originalSize = FolderBrowser.ImageHelper.GetDimensions(file, 0);
            szFormatoExt = ImageGeometry.ScaleSizeF(new SizeF(0.7777778F, 1), 0, 0, true);
            (this.DataContext as FotosVM).FotoPrint.Add(new PhotoPrint()
            {
                WidthFormato = szFormatoExt.Width,
                HeightFormato = szFormatoExt.Height,
               
                FullPath = file,
                ShowPath = file ,
            }
            );

            ArrangeFototessera(true);
        }

        private void BAddFoto_Click(object sender, RoutedEventArgs e)
        {
           
            OpenAddFoto();
            

        }



        /// <summary>
        /// The button's Tag picks the action: "0" adds a copy, "1" removes a copy, "2" removes the
        /// print and "3" reruns cropping for all prints. The title and the "Ordinabile" and
        /// "FotoBordoBianco" notifications are refreshed afterwards in every case.
        /// </summary>
        private void baddmin_Click(object sender, RoutedEventArgs e)
        {
            // Tag must be set on every sender, since ToString() is called on it without a null
            // check.
            if ((sender as FrameworkElement).Tag.ToString() == "0")
            {
                (((sender as FrameworkElement).DataContext as PhotoPrint)).Copie = (((sender as FrameworkElement).DataContext as PhotoPrint)).Copie + 1;
            }
            if ((sender as FrameworkElement).Tag.ToString() == "1")
            {
                (((sender as FrameworkElement).DataContext as PhotoPrint)).Copie = (((sender as FrameworkElement).DataContext as PhotoPrint)).Copie - 1;
            }
            if ((sender as FrameworkElement).Tag.ToString() == "2")
            {
                (this.DataContext as FotosVM).FotoPrint.Remove((sender as FrameworkElement).DataContext as PhotoPrint);

            }
            // Only prints whose file exists and whose real pixel area is positive go into the
            // batch crop, along with their current crop rectangles.
            if ((sender as FrameworkElement).Tag.ToString() == "3")
            {
                List<Size> oz = new List<Size>();
                List<string> pt = new List<string>();
                List<Rect> orda = new List<Rect>();
                List<Rect> newrda = new List<Rect>();

                foreach (PhotoPrint ph in (this.DataContext as FotosVM).FotoPrint)
                {
                    if (File.Exists(ph.FullPath))
                    {
                        if ((ph.WidthPXReali * ph.HeightPXReali) > 0)
                        {
                            oz.Add(CommonData.Utility.SizeSafe(ph.WidthPXReali, ph.HeightPXReali));
                            pt.Add(ph.FullPath);
                            orda.Add(ph.RCrop);
                        }
                    }
                }

                if (pt.Count > 0)
                {
                    // The crop ratio comes from the clicked print, and its index in FotoPrint is
                    // passed along with the existing rectangles.
                    newrda = H5Main.CropFoto(oz, pt, ((sender as FrameworkElement).DataContext as PhotoPrint).RapportoFormato,
                   activeOrdine.NodoFormato.PixYellow, false, false, false, (this.DataContext as FotosVM).FotoPrint.IndexOf((sender as FrameworkElement).DataContext as PhotoPrint), orda);

                    // Results are matched to FotoPrint by position; only rectangles that differ
                    // are assigned and reloaded, so unchanged images are not reloaded.
                    int j = 0;
                    foreach (Rect r in newrda)
                    {
                        if ((this.DataContext as FotosVM).FotoPrint[j].RCrop != r)
                        {
                            (this.DataContext as FotosVM).FotoPrint[j].RCrop = r;
                            (this.DataContext as FotosVM).FotoPrint[j].LoadImage();
                        }
                        j++;
                    }
                }

            }
            // N0 formats the total with group separators and no decimals in the current culture,
            // so 1234 photos show as "1,234" under an English culture.
            txtTitolo.Text = (this.DataContext as FotosVM).TotFoto.ToString("N0") + " " + activeOrdine.Info.Titolo;
            (this.DataContext as FotosVM).Notifica("Ordinabile");
            (this.DataContext as FotosVM).Notifica("FotoBordoBianco");
        }

        /// <summary>
        /// Refuses to continue while the quality warning is visible or no print exists. Otherwise
        /// it saves, clears the list and raises either CarrelloClick or, when ScatolaClick has a
        /// handler, hides the control and raises ScatolaClick with sender 1.
        /// </summary>
        private void clickCarrello(object sender, RoutedEventArgs e)
        {
            if (grLowQuality.Visibility == Visibility.Visible)
            {
                MessageBox.Show("La foto scelta è di bassa qualità cambia la foto per proseguire", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if ((this.DataContext as FotosVM).FotoPrint.Count == 0)
            {
                MessageBox.Show("Devi inserire una foto per proseguire", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            Mouse.OverrideCursor = Cursors.Wait;

            // saveLibro runs with the wait cursor set and reads the current canvas, so it must
            // finish before the print list is cleared.
            saveLibro();
            Mouse.OverrideCursor = null;

            (this.DataContext as FotosVM).FotoPrint.Clear();

            if (ScatolaClick == null)
            {
                if (CarrelloClick != null)
                {
                    CarrelloClick(sender, e);
                }
            }
            else
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // The parent must be a Grid: a different parent makes the cast yield null and the
                // Name access throws.
                if ((this.Parent as Grid).Name == "GridScatoleQuadroComposer")
                {
                    App.h5Main.HideScatoleComposer();
                }
                else
                {
                    this.Visibility = Visibility.Collapsed;
                }                    
                Mouse.OverrideCursor = null;
                if (ScatolaClick != null)
                {
                    ScatolaClick(1, e);
                }
            }
        }

        private void BAddCarrello_Click(object sender, RoutedEventArgs e)
        {
            clickCarrello(sender, e);
        }

        /// <summary>
        /// Asks for confirmation according to the button caption: the cart caption warns that
        /// nothing is added, a caption containing "scatola" asks about continuing without it, and
        /// any other caption closes without asking. A No answer leaves everything unchanged.
        /// </summary>
        private void BChiudi_Click(object sender, RoutedEventArgs e)
        {
            if (titleTastoCarello.ToLower() == "carrello")
            {
                if (MessageBox.Show("Il tuo ordine non sarà aggiunto al carrello continuare?", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    return;
                }
            }
            else
            {
                if (titleTastoCarello.ToLower().Contains("scatola"))
                {
                    if (MessageBox.Show("Vuoi continuare la composizione del libro senza scatola?", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    {
                        return;
                    }
                }
            }
            (this.DataContext as FotosVM).FotoPrint.Clear();

            (this.DataContext as FotosVM).Notifica("Ordinabile");
            txtTitolo.Text = "";
            this.Visibility = Visibility.Collapsed;

            // Mirrors clickCarrello: ChiudiClick is raised only when no ScatolaClick handler
            // exists; otherwise the control is hidden through the host and ScatolaClick receives
            // 0.
            if (ScatolaClick == null)
            {
                if (ChiudiClick != null)
                {
                    ChiudiClick(sender, e);
                }
            }
            else
            {
                App.h5Main.HideScatoleComposer();
                if (ScatolaClick != null)
                {
                    ScatolaClick(0, e);
                }
            }



        }

        /// <summary>
        /// Renders the composer view into the cover image path at the pixel size of miniature 0, so
        /// SetMiniatura must have produced that bitmap first.
        /// </summary>
        private void CreaMiniaturaCopertina(ProductInfo info, string MiniatureFolder)
        {
            Image img = new Image();
            // The thumbnail source must be a BitmapImage; the later casts read its PixelWidth and
            // PixelHeight.
            img.Source = mnmanager.MiniaturaImage(0);

            // A VisualBrush with UniformToFill paints the live view, filling the page and cropping
            // any overflow.
            VisualBrush vb = new VisualBrush();
            vb.Visual = view;
            vb.Stretch = Stretch.UniformToFill;

            Canvas MiniatureCanvas = new Canvas();
            Border pagina = new Border()
            {
                BorderBrush = new SolidColorBrush(Colors.DimGray),
                BorderThickness = new Thickness(0),
                Background = vb
            };
            // DimSafe is applied to the pixel sizes before they become layout dimensions.
            pagina.Width = CommonData.Utility.DimSafe((img.Source as BitmapImage).PixelWidth);
            pagina.Height = CommonData.Utility.DimSafe((img.Source as BitmapImage).PixelHeight);
         
            pagina.InvalidateArrange();
            // UpdateLayout forces measure and arrange now, so the border has its size before it is
            // rendered.
            pagina.UpdateLayout();

            MiniatureCanvas.Children.Add(pagina);
         
            DrawManager.CanvasToImageFile(this.activeOrdine.PathImmagineCopertina, MiniatureCanvas, CommonData.Utility.SizeSafe((img.Source as BitmapImage).PixelWidth, (img.Source as BitmapImage).PixelHeight), CommonData.Utility.SizeSafe((img.Source as BitmapImage).PixelWidth, (img.Source as BitmapImage).PixelHeight), 0, RenteTor.DrawManager.PageArea.All, DPIBase, 0, false, false);
        }


        /// <summary>
        /// Writes the composed page back into the Libro and to disk: it sets thumbnails and the
        /// cover image, serializes the canvas to XAML, saves the XML and rotates the revision
        /// copies. It then writes a 200×200 preview and updates the order's counters and flags.
        /// </summary>
        private void saveLibro()
        {
           
            String MiniatureFolder = Path.Combine(activeOrdine.DirectoryBase, "Miniature");

            // The thumbnail is captured between BeginFinalizeElements and EndFinalizeElements,
            // while the canvas XAML is serialized only after EndFinalizeElements.
            this.Manager.BeginFinalizeElements("Fototessera", null);
            Libro.Pagine[0].PageStato = IStatoPage.Caricata;
            // The thumbnail size is the page surface in pixels: a 30×40 cm surface gives about
            // 1133.9×1511.8 px at 96 DPI. A black-and-white book gets a Monocromatico effect.
            mnmanager.SetMiniatura(0, brdCanvas.Child as Canvas, ITipoMiniatura.Personalizzata, CommonData.Utility.SizeSafe(Libro.Pagine[0].Modello.SuperficieCM.Width * DPIBase / 2.54, Libro.Pagine[0].Modello.SuperficieCM.Height * DPIBase / 2.54), Libro.Pagine[0].DesMese, ModePage.Pagina, new List<FrameworkElement>() { null }, Libro.Property.IsBlackWhite ? new Monocromatico() : null);
            if (!Directory.Exists(MiniatureFolder))
                Directory.CreateDirectory(MiniatureFolder);
            // info and the miniature folder are passed to CreaMiniaturaCopertina, which renders
            // from the view and from thumbnail 0.
            ProductInfo info = App.storeViewModel.GetFormato(SilverFormatiFallBack.GetIDFormato(Libro.Formato), activeOrdine.Info.Index);
            CreaMiniaturaCopertina(info, MiniatureFolder);

            this.Manager.EndFinalizeElements();

            // XamlWriter.Save stores the canvas and its children as markup; LoadPage later
            // rebuilds the page from this string.
            String XAML = XamlWriter.Save(brdCanvas.Child as Canvas);
            Libro.Pagine[0].XAML = XAML;
            Libro.Pagine[0].Width = CommonData.Utility.DimSafe(brdCanvas.ActualWidth);
            Libro.Pagine[0].Height = CommonData.Utility.DimSafe(brdCanvas.ActualHeight);

            mnmanager.SaveIntoFile(Path.Combine(MiniatureFolder, "_min.xps"));
            LibroManager.SaveXML(this.activeOrdine.FileLibro.FileName, Libro);
           // Runs from 3 down to 2, so rev2 is copied over rev3 before rev1 is copied over rev2;
           // counting up would copy rev1 into both. Missing sources are skipped, and the copies
           // overwrite existing files.
           for (int i = 3; i > 1; i--)
            {
                string newfile = this.activeOrdine.FileLibro.FileName.Replace(".xml", "") + "rev" + i.ToString() + ".xml";
                string old = this.activeOrdine.FileLibro.FileName.Replace(".xml", "") + "rev" + (i - 1).ToString() + ".xml";
                if (File.Exists(old))
                {
                    FileInfo fi = new FileInfo(old);
                    fi.CopyTo(newfile, true);
                }
            }
           

            activeOrdine.PathMiniaturaCopertina = this.activeOrdine.PathImmagineCopertina;
            SizeF szimmagine=new SizeF(200,200);
           
            // The preview uses the CutRectangle page area at a fixed 96 DPI.
            DrawManager.CanvasToImageFile(Path.Combine(MiniatureFolder, "COPA.jpg"), (brdCanvas.Child as Canvas), CommonData.Utility.SizeSafe(szimmagine.Width, szimmagine.Height), CommonData.Utility.SizeSafe(szimmagine.Width, szimmagine.Height), 0, RenteTor.DrawManager.PageArea.CutRectangle, 96, 0, false, false);

            activeOrdine.Modificato = true;
            activeOrdine.VisibileInLista = false;
            activeOrdine.NumeroPagineLibro = Libro.PagineCompilate;
            activeOrdine.NumeroPagineCompilate = Libro.NumeroPagineCompilate();
            activeOrdine.IsCopertinaCompilata = Libro.IsCopertinaCompilata;
            activeOrdine.CopertinaPresenteCompilata = Libro.CopertinaPresenteCompilata();

            // The order is marked modified, hidden from the list and set to one copy.
            activeOrdine.NumeroCopie = 1;
        }

        /// <summary>
        /// Hiding the control clears the canvas. Showing it reloads photos, either arranging an
        /// empty order or loading the cart image, and then refreshes the suggested format.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                view.Visibility = Visibility.Collapsed;
                bload.Visibility = Visibility.Collapsed;
                // The canvas is emptied on hide; InitComposer or the reload below must rebuild it.
                if (!this.IsVisible)
                {
                    (brdCanvas.Child as Canvas).Children.Clear();
                }

                if (this.IsVisible)
                {
                    if (!DesignerProperties.GetIsInDesignMode(this))
                    {
                        // With no files the arrange runs directly; otherwise the list is reset and
                        // AddFotoCarrello is queued at Background priority under a wait cursor,
                        // which ArrangeFototessera later clears.
                        if (activeOrdine.Files.Count == 0)
                        {
                            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, () => ArrangeFototessera());
                        }
                        else
                        {
                            (DataContext as FotosVM).FotoPrint.Clear();
                            (this.DataContext as FotosVM).Notifica("Ordinabile");
                            txtTitolo.Text = "";
                            txtTitolo.Text = activeOrdine.Info.Titolo;
                            // The order's file list and range are stored, but AddFotoCarrello
                            // builds its print from the "0000" file.
                            FotoLoadedCarrello = activeOrdine.Files;
                            inizio = 0;
                            fine = FotoLoadedCarrello.Count;
                            Mouse.OverrideCursor = Cursors.Wait;
                            this.listPhoto.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, () => AddFotoCarrello());
                        }
                    }
                    if (App.storeViewModel.AllFormati == null)
                    {
                        App.storeViewModel.LoadFormati(false, false);
                    }
                    // The earlier suggestion loses its " (Consigliato)" suffix before a new one is
                    // chosen, so repeated showings do not append it twice.
                    if (FormatoMigliore != null)
                    {
                        FormatoMigliore.Nome = FormatoMigliore.Nome.Replace(" (Consigliato)", "");
                    }

                    if (activeOrdine.NodoFormato == null)
                    {
                        activeOrdine.NodoFormato = App.Listino.GetNodoByFormato(activeOrdine.IDFormato);
                    }

                    // App.LinkFormati maps the current format to a suggested one; the first
                    // matching entry in AllFormati gets the suffix. A format missing from the map
                    // leaves no suggestion marked.
                    if (App.LinkFormati.ContainsKey(activeOrdine.NodoFormato.Formato))
                    {

                        FormatoMigliore = App.storeViewModel.AllFormati.Where(x => x.NodoFormato.Formato == App.LinkFormati[activeOrdine.NodoFormato.Formato]).FirstOrDefault();
                        if (FormatoMigliore != null)
                            FormatoMigliore.Nome += " (Consigliato)";
                    }

                }
            }
        }

        /// <summary>
        /// A double click opens cropping for the print, except when App.IsBrivobex is set. The
        /// local originalSize hides the field of the same name.
        /// </summary>
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {

                Size originalSize = CommonData.Utility.SizeSafe(((sender as Image).DataContext as PhotoPrint).WidthPXReali, ((sender as Image).DataContext as PhotoPrint).HeightPXReali);
                string path = ((sender as Image).DataContext as PhotoPrint).FullPath;
                if (!App.IsBrivobex)
                {
                    ((sender as Image).DataContext as PhotoPrint).RCrop  = H5Main.CropFoto(originalSize, path, ((sender as Image).DataContext as PhotoPrint).RapportoFormato,
                      activeOrdine.NodoFormato.PixYellow, false, true, true);
                }
            }
        }

        /// <summary>
        /// Refreshes the "FotoBordoBianco" and "Ordinabile" bindings after every key release in the
        /// copies box.
        /// </summary>
        private void Copie_KeyUp(object sender, KeyEventArgs e)
        {
            (this.DataContext as FotosVM).Notifica("FotoBordoBianco");
            (this.DataContext as FotosVM).Notifica("Ordinabile");
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // IsLoaded keeps the notification from firing while the box is still being built; the
            // title refresh runs either way.
            if ((sender as FrameworkElement).IsLoaded)
                (this.DataContext as FotosVM).Notifica("Ordinabile");
            txtTitolo.Text = (this.DataContext as FotosVM).TotFoto.ToString("N0") + " " + activeOrdine.Info.Titolo;

        }

        private void listPhoto_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Crop handler attached by InitComposer. With a null option the ratio comes from the
        /// element's own pixels; otherwise option must be a boxed double, since the explicit cast
        /// throws on any other type.
        /// </summary>
        private void PManager_OnRitagliaElement(ZentazoElement el,object option)
        {
            // For a 4000×3000 element the null branch crops at ratio 4000/3000 ≈ 1.333.
            if (option == null)
            {
                el.RectCrop = H5Main.CropFoto(CommonData.Utility.SizeSafe(el.WidthPxReali, el.HeightPxReali),
                    el.PathSource, el.WidthPxReali / el.HeightPxReali, (el.MegaPixelFoto()), true, false, false);
            }
            else
            {
                el.RectCrop = H5Main.CropFoto(el.GetCropSize, el.PathSource, (double)option, (el.MegaPixelFoto()), false, false, false);
            }
            el.ArrangeRitaglia();
            if (Manager != null)
            {
                Manager.Modified = true;
                // Marks the manager as changed and sets LastIDFinalize to -100.
                Manager.LastIDFinalize = -100;
            }

        }

        /// <summary>
        /// Must run before the control is shown. It sets up the buttons and price summary, loads
        /// the format, builds the border choices and creates or reads the Libro. It then either
        /// restores the saved page or builds a fresh placeholder. A null format returns early,
        /// leaving Libro and Manager as they were.
        /// </summary>
        public void InitComposer(CalroBex.StoreElement.Ordine Ordine, string TitleTastoCarello = "Carrello", double prezzopromo = -1)
        {
            hel = null;
            titleTastoCarello = TitleTastoCarello;
            txtCarrello.Text = titleTastoCarello;
            if (titleTastoCarello.ToLower() != "carrello")
            {
                // Any other caption becomes the close caption by replacing the verbs, so "Aggiungi
                // scatola" becomes "Senza scatola".
                txtClose.Text = titleTastoCarello.Replace("Seleziona", "Senza").Replace("Aggiungi", "Senza").Replace("Conferma", "Senza");
                if (titleTastoCarello.ToLower().Contains("scatola"))
                {
                    txtTitoloRiepilogo.Text = "Importo Scatola";
                }
                (this.DataContext as FotosVM).FotoPrint.Clear();
            }
            if (txtCarrello.Text == "")
            {
                txtCarrello.Text = "Carrello";
            }
            if (txtClose.Text == "")
            {
                txtClose.Text = "Chiudi";
            }
            activeOrdine = Ordine;
            if (activeOrdine.NodoFormato == null)
            {
                activeOrdine.NodoFormato = App.Listino.GetNodoByFormato(activeOrdine.IDFormato);
            }

            // A missing format ends setup here; the summary, border list and Libro are not
            // refreshed.
            formatoProdotto = App.storeViewModel.GetFormato(activeOrdine.IDFormato);
            if (formatoProdotto == null)
                return;
            (this.grPreventivo.DataContext as RiepilogoList).AggiornaRiepilogo(0, formatoProdotto.ItemInfo.Titolo, (prezzopromo>=0)?prezzopromo:formatoProdotto.ItemInfo.Prezzo);
            // The border panel is always made visible, so the check below always passes.
            grdBordo.Visibility = Visibility.Visible;

            if (grdBordo.Visibility == Visibility.Visible)
            {
                // The three border entries are built in code with image file names fetched by
                // address; "Nessuno" and "Nero" share IDFormato 1741.
                List<AccessorioProfessionaleCompleto> apc = new List<AccessorioProfessionaleCompleto>();
                FileDownloadInfo fi = new FileDownloadInfo() { NomeFile = "40454.png", TipoFile = SyncFileType.Address };
                apc.Add(new AccessorioProfessionaleCompleto() { DesColore = "Nessuno", Prezzo = 0, Image = fi, IDFormato = 1741, Nome = "Bordo" });
                fi = new FileDownloadInfo() { NomeFile = "40455.png", TipoFile = SyncFileType.Address };
                apc.Add(new AccessorioProfessionaleCompleto() { DesColore = "Bianco", Prezzo = 0, Image = fi, IDFormato = 1735, Nome = "Bordo" });
                fi = new FileDownloadInfo() { NomeFile = "40456.png", TipoFile = SyncFileType.Address };
                apc.Add(new AccessorioProfessionaleCompleto() { DesColore = "Nero", Prezzo = 0, Image = fi, IDFormato = 1741, Nome = "Bordo" });
                ((lbBordi.Parent as Border).DataContext as CopertineVM).Bordi = apc;

                ckOCBordo.IsOpened = true;
            }

            string sp = ".PaginaSingola";
           
            string nomeSegnapostoQuadro = "";
            // fileLibro keeps the saved path only when it is non-empty and the file exists;
            // otherwise a new Libro is created with fresh GUID page names.
            if (activeOrdine.FileLibro!=null)
                if (activeOrdine.FileLibro.FileName != "")
                {
                    fileLibro = activeOrdine.FileLibro.FileName;
                }
            if (fileLibro != "")
            {
                if (!File.Exists(fileLibro))
                {
                    fileLibro = "";
                }
            }
            if (fileLibro == "")
            {
                Libro = LibroManager.CreateLibro(App.Listino, activeOrdine.IDFormato, App.IsBrivobex, activeOrdine.RuotaMisure, activeOrdine.Copertina, null);
                foreach (PageBase pagina in Libro.Pagine)
                {
                    pagina.NomePagina = System.Guid.NewGuid().ToString();
                }
                nomeSegnapostoQuadro = "SP_FQ_" + Guid.NewGuid().ToString("N");
            }
            else
            {
                Libro = LibroManager.ReadFromXML(fileLibro);
            }
            // FoglioCM is converted to pixels with the 96/2.54 factor, so 20 cm gives about 755.9
            // px.
            double widthpaper = CommonData.Utility.DimSafe(Libro.Pagine[0].Modello.FoglioCM.Width * DPIBase / 2.54);
            double heightpaper = CommonData.Utility.DimSafe(Libro.Pagine[0].Modello.FoglioCM.Height * DPIBase / 2.54);
            // The if statement governs only the padding line; the lines after it run whether or
            // not ItemInfo is null.
            if (formatoProdotto.ItemInfo != null)
                brdCornice.Padding = new Thickness(formatoProdotto.ItemInfo.SpessoreCornice * DPIBase / 2.54);
                Size sz = CommonData.Utility.SizeSafe(brdCanvas.Width, brdCanvas.Height);
                // The last page's surface size is passed to the thumbnail manager, while the other
                // pages use the canvas size.
                Size ultima = CommonData.Utility.SizeSafe(Libro.Pagine[Libro.Pagine.Count - 1].Modello.SuperficieCM.Width * DPIBase / 2.54, Libro.Pagine[Libro.Pagine.Count - 1].Modello.SuperficieCM.Height * DPIBase / 2.54);
               
                mnmanager.LoadMiniatureVuote(Libro.Pagine.Count, brdCanvas.Child as Canvas, new string[] { Libro.Pagine.Count.ToString() + sp }, sz, ultima);

                // A Manager that already exists keeps its earlier handlers and canvas, and no
                // placeholder is added by this block.
                if (Manager == null)
                {
                    Manager = new ElementManager(TipiComposizione.LibroFotografico);
                    ElementManager.IsTemaComposition = true;
                    // Removing first makes sure the crop handler is attached only once.
                    Manager.OnRitagliaElement -= new ElementManager.RitagliaElementDelegate(PManager_OnRitagliaElement);
                    Manager.OnRitagliaElement += new ElementManager.RitagliaElementDelegate(PManager_OnRitagliaElement);

                    ElementManager.PathActiveOrdine = activeOrdine.DirectoryBase;

                    Manager.CVSParent = brdCanvas.Child as Canvas;
                    // On a new book the placeholder covers the paper size.
                    if (fileLibro == "")
                    {
                        this.Manager.EliminaAllElementi(true);

                        this.Manager.ResetLayOut(false, false);
                        this.Manager.AggiungiSegnapostoInserisci(new Point(0, 0), CommonData.Utility.SizeSafe(widthpaper, heightpaper), nomeSegnapostoQuadro,true);
                    }
                }

                // A saved book replaces the canvas with its stored XAML. A new one resets VBordo
                // to "Nessuno", since the border panel is visible, and lays out the photo area.
                if (fileLibro != "")
                {

                    (brdCanvas.Child as Canvas).Children.Clear();
                    LoadPage(Libro.Pagine[0].XAML, 0, true);
                }
                else
                {
                    if (App.graficheLockModel == null)
                        App.graficheLockModel = new GraficheLockModel();
                    VBordo = "";
                    if (grdBordo.Visibility == Visibility.Visible)
                    {
                        VBordo = "Nessuno";
                    }
                    LoadFotoQuadro(VBordo);
                }
        }



        /// <summary>
        /// Rebuilds brdCanvas from stored XAML for one page, sizes it to the page surface and adds
        /// the first non-empty element's photo to FotoPrint. It then initializes images, grid,
        /// graphics sync and page activation on the manager.
        /// </summary>
        private void LoadPage(string xaml, int Index, bool noinit)
        {
            // An empty XAML string leaves the current canvas and manager untouched.
            if (xaml == "")
            {
                return;
            }
            this.Manager.CVSParent = brdCanvas.Child as Canvas;
            // The Manager's parent canvas is set before the new page is created.
            brdCanvas.Child = PageBaseManager.LoadPage(this.Libro, xaml, Index, this.Manager, !noinit);
            double w1 = Libro.Pagine[Index].Modello.SuperficieCM.Width *
                  DPIBase / 2.54;
            double h1 = Libro.Pagine[Index].Modello.SuperficieCM.Height *
                DPIBase / 2.54;
            brdCanvas.Width = w1;
            brdCanvas.Height = h1;

            Visibility v = Visibility.Collapsed;
            // v turns Visible at the first non-empty element, so only that element's photo is
            // added to FotoPrint.
            foreach (var item in (brdCanvas.Child as Canvas).Children)
            {
                if (item is GraficaSfondo)
                {
                    (item as GraficaSfondo).InitMenu(this.Manager.ZoomFactor);
                    (item as GraficaSfondo).DisableMenu = (Libro.Formato == 7499);
                    (item as GraficaSfondo).DisableMenu = true;
                }
                if (v == Visibility.Collapsed)
                    if (item is ZentazoElement)
                    {
                        if ((item as ZentazoElement).TypeElement != ZentazoElementType.Empty)
                        {
                            v = Visibility.Visible;
                            // Only existing source files are added, and a path already in
                            // FotoPrint is not added again.
                            if ((item as ZentazoElement).PathSource != "" && File.Exists((item as ZentazoElement).PathSource))
                            {
                                originalSize = FolderBrowser.ImageHelper.GetDimensions((item as ZentazoElement).PathSource, 0);
                                szFormatoExt = ImageGeometry.ScaleSizeF(new SizeF(0.7777778F, 1), 0, 0, true);
                                if ((this.DataContext as FotosVM).FotoPrint.Where(x => x.FullPath == (item as ZentazoElement).PathSource).FirstOrDefault() == null)
                                {
                                    (this.DataContext as FotosVM).FotoPrint.Add(new PhotoPrint()
                                    {
                                        WidthFormato = szFormatoExt.Width,
                                        HeightFormato = szFormatoExt.Height,
                                       
                                        FullPath = (item as ZentazoElement).PathSource,
                                        ShowPath = (item as ZentazoElement).PathShow
                                    }
                                    );
                                }
                            }
                        }
                    }
            }
            this.Manager.InitImage();
            this.Manager.InitGriglia(w1, h1);
            this.Manager.SincronizzaGrafiche(new TorvoLin.Manager.SyncManager());
            this.Manager.AttivaPagina();
        }

        /// <summary>
        /// Clicking the empty placeholder opens the photo picker, like the add-photo button.
        /// </summary>
        private void hes_SegnaPostoClick(object sender, RoutedEventArgs e)
        {
            OpenAddFoto();
        }

        private void CheckOpenClose_OpenClose(object sender, CheckOpenClose.RoutedEventOpenCloseArgs e)
        {

        }

        /// <summary>
        /// Animates height between 0 and maxHeight and opacity between 0 and 1 over 300 ms. The
        /// animations keep their final values, so later direct Height sets do not show until they
        /// are removed.
        /// </summary>
        private void ApriChiudiList(FrameworkElement elemento, bool apri,double maxHeight=315)
        {
            DoubleAnimation dam = new DoubleAnimation();
            dam.Duration =new Duration(new TimeSpan(0, 0, 0, 0, 300));
            DoubleAnimation dao = new DoubleAnimation();
            dao.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 300));
            if (apri)
            {
                dam.From = 0;
                dam.To = maxHeight;
                dao.From =0;
                dao.To = 1;
            }
            else
            {
               dam.From =maxHeight;
               dam.To = 0;
               dao.From =1;
               dao.To = 0;
            }
            elemento.BeginAnimation(FrameworkElement.HeightProperty, dam);
            elemento.BeginAnimation(FrameworkElement.OpacityProperty, dao);
        }

        /// <summary>
        /// Adds the chosen frame to summary slot 2 and loads its frame image, looking it up by
        /// IDColore in the format's frame details. An unknown colour keeps the price line but
        /// leaves the image unchanged.
        /// </summary>
        private void lbCornice_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems == null)
                return;
            if (e.AddedItems.Count == 0)
                return;
            var acc = (AccessorioProfessionaleCompleto)e.AddedItems[0];
            (grPreventivo.DataContext as RiepilogoList).AggiornaRiepilogo(2, acc.Nome + " " + acc.DesColore, acc.Prezzo);
            SubItemsFormato si = formatoProdotto.CorniceDettaglio.IDFormati.Where(x => x.IDFormato == acc.IDColore).FirstOrDefault();
            if (si == null)
                return;
            // When NomeFile is not a local file the image is fetched by address through
            // PhotoLoader; otherwise it is read from disk.
            FileDownloadInfo fi = si.ImgFrame;
            if (!File.Exists(fi.NomeFile))
            {
                fi.TipoFile = SyncFileType.Address;
                PhotoLoader.Loader.SetSource(maskCopertina, fi);
            }
            else
            {
                maskCopertina.Source = ImageManipulation.ImageFromString(fi.NomeFile);
            }
            maskCopertina.InvalidateMeasure();
            maskCopertina.InvalidateArrange();
            maskCopertina.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Rebuilds the photo layout with the chosen border, passing its lower-cased colour name.
        /// Nothing happens when the panel is hidden or Manager does not exist yet.
        /// </summary>
        private void lbBordo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems == null)
                return;
            if (e.AddedItems.Count == 0)
                return;
            var acc = (AccessorioProfessionaleCompleto)e.AddedItems[0];
            if (grdBordo.IsVisible)
                if (Manager != null)
                    LoadFotoQuadro(acc.DesColore.ToLower());
        }

        private void ckOCPassepartout_OpenClose(object sender, CheckOpenClose.RoutedEventOpenCloseArgs e)
        {

        }

        /// <summary>
        /// IsLoaded keeps the XAML's initial IsChecked state from adding a price line; slot 3 pairs
        /// with the removal in ckVetro_Unchecked.
        /// </summary>
        private void ckVetro_Checked(object sender, RoutedEventArgs e)
        {
            if (IsLoaded)
                (grPreventivo.DataContext as RiepilogoList).AggiornaRiepilogo(3, formatoProdotto.VetroDettaglio.Titolo, formatoProdotto.VetroDettaglio.Prezzo);
        }

        private void ckVetro_Unchecked(object sender, RoutedEventArgs e)
        {
            if (IsLoaded)
                (grPreventivo.DataContext as RiepilogoList).RemoveRiepilogo(3);
        }

        /// <summary>
        /// The chosen effect is applied to every element, since all are selected first. The ND tag
        /// hides the adjustment panel; other tags bind it to the first element's effect.
        /// </summary>
        private void ApplicaFXFotoQuadro(object sender, MouseButtonEventArgs e)
        {
            Manager.SelectAll();
            AppEffetti appfx = (sender as Border).DataContext as AppEffetti;

            foreach (var el in Manager.SelectedElement)
            {
                el.ApplicaEffettoFX(appfx);
            }
            if (appfx.tagFxApp == TagFxApp.ND)
            {
                brdRegolaEffect.Visibility = Visibility.Collapsed;
            }
            else
            {
                if (Manager.SelectedElement.Count > 0)
                    brdRegolaEffect.DataContext = Manager.SelectedElement[0].GetEffetto();
                brdRegolaEffect.Visibility = Visibility.Visible;
            }


        }

        /// <summary>
        /// Closes the effect adjustment panel without changing the effect.
        /// </summary>
        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            brdRegolaEffect.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Removes the effect through the manager, then closes the panel.
        /// </summary>
        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            Manager.EliminaEffetto();
            brdRegolaEffect.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Lays out the photo area for a border choice. It centres the paper rectangle on the
        /// surface, sets the canvas colour, resets the photo's crop, adds a new placeholder and
        /// runs the quality check. Any non-empty bordo sizes the canvas; only "bianco", "nero" and
        /// "nessuno" set a colour. It returns true on every path.
        /// </summary>
        private bool LoadFotoQuadro(string bordo)
        {
            brdOut.Visibility = Visibility.Collapsed;
            // With an empty bordo the placeholder covers the whole current canvas.
            Rect rectfoglio = new Rect(0, 0, brdCanvas.Width, brdCanvas.Height);
            if (bordo != "")
            {
                double wi = CommonData.Utility.DimSafe(Libro.Pagine[0].Modello.SuperficieCM.Width * DPIBase / 2.54);
                double widthpaper = CommonData.Utility.DimSafe(Libro.Pagine[0].Modello.FoglioCM.Width * DPIBase / 2.54);
                double he = CommonData.Utility.DimSafe(Libro.Pagine[0].Modello.SuperficieCM.Height * DPIBase / 2.54);
                double heightpaper = CommonData.Utility.DimSafe(Libro.Pagine[0].Modello.FoglioCM.Height * DPIBase / 2.54);
                brdOut.Height = heightpaper;
                brdOut.Width = widthpaper;
               
                brdCanvas.Height = he;
                brdCanvas.Width = wi;
                brdCanvas.InvalidateMeasure();
                brdCanvas.InvalidateArrange();
                brdCanvas.UpdateLayout();
                // The paper is centred on the surface: a 400×500 surface with 360×460 paper gives
                // the rectangle (20, 20, 360, 460).
                rectfoglio = new Rect((wi - widthpaper) / 2, (he - heightpaper) / 2, widthpaper, heightpaper);
                // The red outline sits 5 px inside the paper edge on every side and is 5 px thick.
                brdOut.Margin = new Thickness(rectfoglio.X + 5, rectfoglio.Y + 5, rectfoglio.X + 5, rectfoglio.Y + 5);
                brdOut.BorderThickness = new Thickness(5);
                brdOut.BorderBrush = Brushes.Red;
                
                if (bordo.ToLower()=="bianco")
                {
                    (brdCanvas.Child as Canvas).Background =Brushes.White;
                }
                else if (bordo.ToLower() == "nero")
                {
                    (brdCanvas.Child as Canvas).Background = Brushes.Black;
                }
                else if (bordo.ToLower() == "nessuno")
                {
                    (brdCanvas.Child as Canvas).Background = Brushes.Transparent;
                    // "nessuno" uses the full surface with a transparent background.
                    rectfoglio= new Rect(0, 0, brdCanvas.Width, brdCanvas.Height);
                }

                
                    brdOut.Visibility = Visibility.Visible;

            }

            // The existing photo is found by the "SP_FQ_" name prefix; when none matches, hel
            // keeps its previous value.
            foreach (var item in (brdCanvas.Child as Canvas).Children)
            {
                if (item is ZentazoElement)
                {
                    if ((item as ZentazoElement).TypeElement == ZentazoElementType.Image)
                    {
                        if (!string.IsNullOrEmpty((item as ZentazoElement).NomeSegnaposto))
                        {
                            if ((item as ZentazoElement).NomeSegnaposto.StartsWith("SP_FQ_"))
                            {
                                hel = item as ZentazoElement;
                                break;
                            }
                        }
                    }
                }
            }

                    // Only placeholders are removed, so the photo element survives and gets a new
                    // placeholder below.
                    this.Manager.EliminaSoloSegnaposto();
             
          
            this.Manager.ResetLayOut(false, false);
            string nomeSegnapostoQuadro = "SP_FQ_" + Guid.NewGuid().ToString("N");
            // Rect(0, 0, 1, 1) resets the crop to the whole image before it is fitted to the new
            // area.
            if(hel!=null)
                {
                    hel.RectCrop = new Rect(0, 0, 1, 1);
                hel.ArrangeRitaglia();
                }
                
                // The placeholder gets a fresh "SP_FQ_" name so later prefix searches still find
                // the photo.
                ZentazoSegnaPosto hes = this.Manager.AggiungiSegnapostoInserisci(new Point(rectfoglio.X, rectfoglio.Y), CommonData.Utility.SizeSafe(rectfoglio.Width, rectfoglio.Height), nomeSegnapostoQuadro,true);
                hes.SegnaPostoClick -= new ZentazoSegnaPosto.ClickHandler(hes_SegnaPostoClick);
                hes.SegnaPostoClick += new ZentazoSegnaPosto.ClickHandler(hes_SegnaPostoClick);
               
                // Moves the image into the new placeholder before IsFotoFaceOff is set on it.
                this.Manager.LoadImgToSegnaposto();
                if (bordo.ToLower() != "")
                {
                    if (hel != null)
                    hel.IsFotoFaceOff = true;
                }
            grLowQuality.Visibility = Visibility.Collapsed;
            // A LowQuality() result removes every element and offers to reopen the picker, as in
            // ArrangeFototessera.
            if (this.Manager.LowQuality())
            {
                this.Manager.EliminaAllElementi(true);
                if (MessageBox.Show("Attenzione la foto che hai selezionato è di bassa qualità." + Environment.NewLine + "Per ordinare questo prodotto devi cambiare foto" + Environment.NewLine + "La vuoi cambiare adesso?", "Attenzione", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {
                    OpenAddFoto();
                }
            }
            return true;

        }

        /// <summary>
        /// Support price goes to summary slot 4, matching the removal in ckSupporto_Unchecked;
        /// IsLoaded skips the initial state.
        /// </summary>
        private void ckSupporto_Checked(object sender, RoutedEventArgs e)
        {
            if (IsLoaded)
                (grPreventivo.DataContext as RiepilogoList).AggiornaRiepilogo(4, formatoProdotto.SupportoDettaglio.Titolo, formatoProdotto.SupportoDettaglio.Prezzo);
        }

        private void ckSupporto_Unchecked(object sender, RoutedEventArgs e)
        {
            if (IsLoaded)
                (grPreventivo.DataContext as RiepilogoList).RemoveRiepilogo(4);
        }

        /// <summary>
        /// Animates the border list's container to 207 px instead of the default 315.
        /// </summary>
        private void ckOCBordo_OpenClose(object sender, CheckOpenClose.RoutedEventOpenCloseArgs e)
        {
            ApriChiudiList(lbBordi.Parent as Border, e.IsOpened,207);
        }

    

        /// <summary>
        /// Finds the photo in the "SP_FQ_" placeholder and rotates it by 90 degrees with a wait
        /// cursor. If none is found, the hel field from an earlier call is rotated.
        /// </summary>
        private void BRuotaFoto_Click(object sender, RoutedEventArgs e)
        {
            foreach (var item in (brdCanvas.Child as Canvas).Children)
            {
                if (item is ZentazoElement)
                {
                    if ((item as ZentazoElement).TypeElement == ZentazoElementType.Image)
                    {
                        if (!string.IsNullOrEmpty((item as ZentazoElement).NomeSegnaposto))
                        {
                            if ((item as ZentazoElement).NomeSegnaposto.StartsWith("SP_FQ_"))
                            {
                                hel = item as ZentazoElement;
                                break;
                            }
                        }
                    }
                }
            }
            if (hel != null)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                hel.RuotaElement(90);
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Swaps the page's width and height, then rebuilds the layout with the current border.
        /// </summary>
        private void BRuota_Click(object sender, RoutedEventArgs e)
        {
            Libro.Pagine[0].QuadroRuotato = !Libro.Pagine[0].QuadroRuotato;
            float wi = Libro.Pagine[0].Modello.SuperficieCM.Width;
            float he = Libro.Pagine[0].Modello.SuperficieCM.Height;
            RectangleF rcf = Libro.Pagine[0].Modello.FoglioCM;
            // A 30×40 cm surface becomes 40×30.
            Libro.Pagine[0].Modello.SuperficieCM = new SizeF(he, wi);
            

            // X with Y and width with height are swapped, so the sheet (1, 2, 28, 38) becomes (2,
            // 1, 38, 28).
            Libro.Pagine[0].Modello.FoglioCM = new RectangleF(rcf.Y, rcf.X, rcf.Height, rcf.Width);
            Libro.Pagine[0].QuadroRuotato = !Libro.Pagine[0].QuadroRuotato;

            // Relayout uses VBordo, which holds the value set by InitComposer, since a change in
            // the border list does not update it.
            LoadFotoQuadro(VBordo);
        }
    }
}
