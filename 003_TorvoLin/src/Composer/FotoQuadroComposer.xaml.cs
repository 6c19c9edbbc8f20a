/*
 * WPF user control where the user picks one photo, places it in a single-page framed print and
 * sets that print's frame, mat, border, glass and stand before it goes to the cart or back to a
 * box flow. InitComposer must run first: it binds an order, builds the one-page Libro, sizes the
 * canvas and fills the accessory lists and the price summary. A placeholder or visibility change
 * opens the photo picker, which loads photos in background batches (OpenAddFoto, then AddFoto,
 * then ArrangeFototessera) into the shared ElementManager on the canvas. Rotation and border
 * choices rebuild that placement through LoadFotoQuadro. Confirming runs saveLibro, which writes
 * the page XAML, the thumbnails, a rendered JPEG and the accessory IDs into the order, then raises
 * CarrelloClick or ScatolaClick.
 */
namespace TorvoLin.Composer
{
    using CommonData;
    using EsploraFoto;
    using FolderBrowser;
    using FxTool.DataModel;
    using FxTool.VM;
    using TorvoLin.ViewModel;
    using GarbeRel;
    using RenteTor;
    using ImageUtility;
    using MiniatureLibrary;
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
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Markup;
    using System.Windows.Media.Imaging;
    using System.Windows.Threading;
    using TorvoLin.Manager;

    public partial class FotoQuadroComposer : UserControl
    {
        /// <summary>
        /// Signature shared by the ChiudiClick, CarrelloClick and ScatolaClick events; ScatolaClick
        /// passes a boxed int as sender instead of a control.
        /// </summary>
        public delegate void ClickHandler(object sender, RoutedEventArgs e);

        public FotoQuadroComposer()
        {
            this.InitializeComponent();
            // View models are created only at run time, so the designer can load the control
            // without the app's data. The cornice, bordi and passepartout lists all share one
            // CopertineVM through their parent Borders, so InitComposer fills each list through
            // that one instance.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                ((Border)lbCornice.Parent).DataContext = new CopertineVM();
                ((Border)lbBordi.Parent).DataContext = ((Border)lbPassepartout.Parent).DataContext = ((Border)lbCornice.Parent).DataContext;
                this.DataContext = new FotosVM();
                this.grPreventivo.DataContext = new RiepilogoList();
                this.lsEffFQ.DataContext = new EffettiVM(TagFxCategoria.Standard);
            }
        }

        public void ShowAggiornamentoInCorso(bool on)
        {
            // Dispatcher.Invoke runs the busy-state change on the UI thread and waits for it, so
            // background threads may call this method.
            this.Dispatcher.Invoke(new Action(() =>
            {
                Behaviors101.BusyIndicatorBehavior.SetBusyState(this.GLoad, new Behaviors101.InfoProgress("Elaborazione in corso...", on));
            }));
        }

        #region methods

        private void OpenAddFoto()
        {
            // The loader stays visible on the success path and is hidden only when
            // ArrangeFototessera runs after the last batch.
            bload.Visibility = Visibility.Visible;
            FotoModelProperty fa = FotoModelProperty.FotoModelPropertyFactory();
            // Locks the picker to a single photo, because the print holds exactly one image.
            fa.LockNumFotoCount = true;
            fa.NumFotoCount = 1;

            List<string> target = MainExploraFoto.SelezionaFotoFromPC(App.h5Main, fa).ToList<string>();

            txtTitolo.Text = activeOrdine.Info.Titolo;

            // A non-empty choice replaces the whole list: clear it, let the LoadFoto dialog
            // resolve the files modally, then set the batch range to cover every loaded photo.
            if (target.Count > 0)
            {
                ((FotosVM)this.DataContext).FotoPrint.Clear();
                LoadFoto l = new LoadFoto(target, false);

                l.ShowDialog();
                this.FotoLoaded = l.FotoLoaded;
                inizio = 0;
                fine = FotoLoaded.Count;
                Mouse.OverrideCursor = Cursors.Wait;
                // Batches are queued at Background priority so the UI keeps rendering between
                // groups of 50 photos; the early return keeps the cancel branch below from
                // running.
                listPhoto.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => { AddFoto(); }));

                return;
            }

            bload.Visibility = Visibility.Collapsed;
            // Nothing was chosen and the list is empty. In cart mode (title "carrello", any case)
            // the composer closes itself by raising ChiudiClick with null sender and args.
            if (((FotosVM)this.DataContext).FotoPrint.Count == 0)
            {
                ((FotosVM)this.DataContext).FotoPrint.Clear();
                ((FotosVM)this.DataContext).Notifica("Ordinabile");
                if (this.titleTastoCarello.ToLower() == "carrello")
                {
                    this.txtTitolo.Text = "";
                    if (ChiudiClick != null)
                    {
                        ChiudiClick(null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Batch cursor for AddFoto: inizio is the next index to add and fine the count;
        /// OpenAddFoto and UserControl_IsVisibleChanged reset both before queuing work.
        /// </summary>
        int inizio = 0;
        int fine = 0;
        private void AddFoto()
        {
            // Adds at most 50 photos per call and then requeues itself. Example with fine = 120:
            // the passes cover 0–49, 50–99 and 100–119; inizio then becomes 150, which is not
            // below 120, so ArrangeFototessera runs.
            if (inizio < fine)
            {
                double finefor = fine - inizio;
                if (finefor > 50)
                {
                    finefor = inizio + 50;
                }
                else
                {
                    finefor = fine;
                }

                for (int i = inizio; i < finefor; i++)
                {
                    originalSize = ImageHelper.GetDimensions(FotoLoaded[i].FullPath);


                    // Every entry gets the same format size, scaled from the fixed 3.5 by 4.5
                    // aspect ratio; the dimensions read just above are not used for it.
                    szFormatoExt = ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float)(3.5 / 4.5), 1), 0, 0, true);


                    // Paths already in the list are not added twice; their paths are collected in
                    // fotodoppie.
                    if (((FotosVM)this.DataContext).FotoPrint.Where(x => x.FullPath == FotoLoaded[i].FullPath).FirstOrDefault() == null)
                    {
                        ((FotosVM)this.DataContext).FotoPrint.Add(new PhotoPrint { WidthFormato = szFormatoExt.Width, HeightFormato = szFormatoExt.Height, FullPath = FotoLoaded[i].FullPath, ShowPath = FotoLoaded[i].PathShow });
                    }
                    else
                    {
                        fotodoppie.Add(FotoLoaded[i].FullPath);
                    }
                }

                inizio = inizio + 50;
                // Requeued through the dispatcher rather than looping, so each batch yields to
                // layout and input.
                listPhoto.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => { AddFoto(); }));
            }
            else
            {
                // All batches are done, so the loaded photos are placed on the canvas.
                ArrangeFototessera();
            }
        }

        /// <summary>
        /// Places the first listed photo into a fresh full-canvas placeholder and then checks its
        /// quality. Called after the batches finish, after the cart reload and when the control
        /// becomes visible with no order files.
        /// </summary>
        private void ArrangeFototessera(bool dacarrello = false)
        {
            bload.Visibility = Visibility.Collapsed;
            view.Visibility = Visibility.Visible;
            txtTitolo.Text = activeOrdine.Info.Titolo;
            Mouse.OverrideCursor = null;
            if (((FotosVM)this.DataContext).FotoPrint.Count > 0)
            {
                ((FotosVM)this.DataContext).SelectedPhoto = ((FotosVM)this.DataContext).FotoPrint[0];
            }

            // A locked element in the book overrides the default 3.5/4.5 ratio.
            if (Libro != null)
            {
                if (Libro.Property.ElementoBloccato != null)
                {
                    ratio = Libro.Property.ElementoBloccato.Rapporto;
                }
            }


            // Created here only if InitComposer has not already made one; the canvas child becomes
            // the manager's drawing surface.
            if (Manager == null)
            {
                Manager = new ElementManager(TipiComposizione.Personalizzata);
                ElementManager.PathActiveOrdine = activeOrdine.DirectoryBase;

                Manager.CVSParent = (Canvas)brdCanvas.Child;
            }

            // Placeholder names carry the SP_FQ_ prefix, which LoadFotoQuadro and BRuotaFoto_Click
            // use to find the photo element again; the GUID keeps each name unique.
            string name = "SP_FQ_" + Guid.NewGuid().ToString("N");
            // Clearing every element and the layout first means repeated calls never stack photos
            // or placeholders.
            Manager.EliminaAllElementi(true);
            Manager.ResetLayOut(false);
            ZentazoSegnaPosto hes = Manager.AggiungiSegnapostoInserisci(new Point(0, 0), CommonData.Utility.SizeSafe(brdCanvas.Width, brdCanvas.Height), name, true);
            // Removing before adding keeps exactly one subscription even if the same placeholder
            // instance is returned again.
            hes.SegnaPostoClick -= new ZentazoSegnaPosto.ClickHandler(hes_SegnaPostoClick);
            hes.SegnaPostoClick += new ZentazoSegnaPosto.ClickHandler(hes_SegnaPostoClick);
            if (((FotosVM)this.DataContext).FotoPrint.Count > 0)
            {
                // Only the first photo is placed, as a FotoCorrente element; LoadImgToSegnaposto
                // then fits it into the placeholder.
                this.hel = Manager.AggiungiElemento(((FotosVM)this.DataContext).FotoPrint[0].FullPath, new Point(20, 20), ZentazoElementType.FotoCorrente, "", true);

                this.Manager.LoadImgToSegnaposto();

                // A non-empty VBordo means the product has a border option, so the photo is
                // unlocked and IsFotoFaceOff is set, as LoadFotoQuadro also does.
                if (VBordo.ToLower() != "")
                {
                    hel.Bloccato = false;
                    hel.IsFotoFaceOff = true;
                }


            }
            this.grLowQuality.Visibility = Visibility.Collapsed;
            // A low-quality photo is removed from the canvas at once; answering Yes reopens the
            // picker, otherwise the canvas is left without the photo.
            if (hel != null && this.Manager.LowQuality())
            {
                this.Manager.EliminaAllElementi(true);

                if (MessageBox.Show("Attenzione la foto che hai selezionato è di bassa qualità."
          + Environment.NewLine + "Per ordinare questo prodotto devi cambiare foto" + Environment.NewLine + "La vuoi cambiare adesso?",
          "Attenzione", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                {
                    this.OpenAddFoto();
                }
            }
        }

        /// <summary>
        /// Rebuilds the list from an order that already has files: a single entry pointing at the
        /// "0000" entry under the order directory, then the normal placement.
        /// </summary>
        private void AddFotoCarrello()
        {
            // N0 formats the total with group separators and no decimals, e.g. 1234 becomes
            // "1,234" under an English culture.
            txtTitolo.Text = ((FotosVM)this.DataContext).TotFoto.ToString("N0") + " " + activeOrdine.Info.Titolo;
            Mouse.OverrideCursor = null;
            ((FotosVM)this.DataContext).FotoPrint.Clear();

            string dir = Path.Combine(activeOrdine.DirectoryBase, "0000");

            originalSize = ImageHelper.GetDimensions(dir);

            szFormatoExt = ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float)(3.5 / 4.5), 1), 0, 0, true);
            ((FotosVM)this.DataContext).FotoPrint.Add(new PhotoPrint { WidthFormato = szFormatoExt.Width, HeightFormato = szFormatoExt.Height, FullPath = dir, ShowPath = dir });

            this.ArrangeFototessera(true);
        }

        /// <summary>
        /// The add-photo button opens the same picker as a click on the placeholder.
        /// </summary>
        private void BAddFoto_Click(object sender, RoutedEventArgs e)
        {
            this.OpenAddFoto();
        }

        /// <summary>
        /// One handler serves several buttons, chosen by Tag: "0" adds a copy, "1" removes a copy,
        /// "2" removes the photo and "3" opens the crop tool over the whole list.
        /// </summary>
        private void baddmin_Click(object sender, RoutedEventArgs e)
        {
            int val;

            if (((Button)sender).Tag.ToString() == "0")
            {
                PhotoPrint doc = (PhotoPrint)((Button)sender).DataContext;
                val = doc.Copie;
                doc.Copie = val + 1;
            }

            if (((Button)sender).Tag.ToString() == "1")
            {
                PhotoPrint doc = (PhotoPrint)((Button)sender).DataContext;
                val = doc.Copie;
                doc.Copie = val - 1;
            }

            if (((Button)sender).Tag.ToString() == "2")
            {
                ((FotosVM)this.DataContext).FotoPrint.Remove(((Button)sender).DataContext as PhotoPrint);
            }
            // Crop collects only photos whose file exists and whose pixel size is non-zero, passes
            // the index of the clicked photo as the one to open, and gets one crop rect back per
            // photo.
            if (((Button)sender).Tag.ToString() == "3")
            {
                List<Size> listPhoto = new List<Size>();
                List<string> ListSource = new List<string>();
                List<Rect> listRectCrop = new List<Rect>();
                List<Rect> pdfCrop = new List<Rect>();


                foreach (PhotoPrint pp in ((FotosVM)this.DataContext).FotoPrint)
                {
                    if (File.Exists(pp.FullPath) && (pp.WidthPXReali * pp.HeightPXReali) > 0)
                    {
                        listPhoto.Add(CommonData.Utility.SizeSafe(pp.WidthPXReali, pp.HeightPXReali));
                        ListSource.Add(pp.FullPath);
                        listRectCrop.Add(pp.RCrop);
                    }
                }
                if (ListSource.Count > 0)
                {
                    pdfCrop = H5Main.CropFoto(listPhoto, ListSource, ((PhotoPrint)((Button)sender).DataContext).RapportoFormato, activeOrdine.NodoFormato.PixYellow, false, false, false, ((FotosVM)this.DataContext).FotoPrint.IndexOf(((PhotoPrint)((Button)sender).DataContext)), listRectCrop);
                    // Only photos whose rect changed are reloaded, so unchanged thumbnails are not
                    // decoded again.
                    for (int i = 0; i < pdfCrop.Count; i++)
                    {
                        if (((FotosVM)this.DataContext).FotoPrint[i].RCrop != pdfCrop[i])
                        {
                            ((FotosVM)this.DataContext).FotoPrint[i].RCrop = pdfCrop[i];
                            ((FotosVM)this.DataContext).FotoPrint[i].LoadImage();
                        }
                    }
                }
            }

            // Every action updates the title count and calls Notifica for Ordinabile and
            // FotoBordoBianco, since any of them can change both.
            this.txtTitolo.Text = ((FotosVM)this.DataContext).TotFoto.ToString("N0") + " " + activeOrdine.Info.Titolo;
            ((FotosVM)this.DataContext).Notifica("Ordinabile");

            ((FotosVM)this.DataContext).Notifica("FotoBordoBianco");
        }

        /// <summary>
        /// Shared confirm path: refuses while the low-quality warning is shown or the list is
        /// empty, otherwise saves the order and hands control to whichever event the host
        /// subscribed.
        /// </summary>
        private void clickCarrello(object sender, RoutedEventArgs e)
        {
            if (this.grLowQuality.Visibility == Visibility.Visible)
            {
                MessageBox.Show("La foto scelta è di bassa qualità cambia la foto per proseguire", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            if (((FotosVM)this.DataContext).FotoPrint.Count == 0)
            {
                MessageBox.Show("Devi inserire una foto per proseguire", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            Mouse.OverrideCursor = Cursors.Wait;
            // Wait cursor around the save, which renders images and writes several files.
            this.saveLibro();
            Mouse.OverrideCursor = null;
            ((FotosVM)this.DataContext).FotoPrint.Clear();
            // With no ScatolaClick subscriber the control is in cart mode and raises
            // CarrelloClick. Otherwise it hides itself and raises ScatolaClick with 1 to report
            // that the box was confirmed.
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
                // The parent must be a Grid or the cast throws. Hosted in the grid named
                // GridFotoQuadroComposer it is hidden through the main window; anywhere else it
                // just collapses.
                if (((Grid)this.Parent).Name == "GridFotoQuadroComposer")
                {
                    App.h5Main.HideFotoQuadroComposer();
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

        /// <summary>
        /// The add-to-cart button uses the same confirm path as clickCarrello.
        /// </summary>
        private void BAddCarrello_Click(object sender, RoutedEventArgs e)
        {
            this.clickCarrello(sender, e);
        }

        /// <summary>
        /// Cancel path. It asks for confirmation in cart mode, and in box mode when the title
        /// mentions "scatola"; answering No leaves everything as it is.
        /// </summary>
        private void BChiudi_Click(object sender, RoutedEventArgs e)
        {
            if (this.titleTastoCarello.ToLower() == "carrello")
            {
                if (MessageBox.Show("Il tuo ordine non sarà aggiunto al carrello continuare?", "Conferma",
                                        MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    return;
                }
            }
            else
            {
                if (this.titleTastoCarello.ToLower().Contains("scatola"))
                {
                    if (MessageBox.Show("Vuoi continuare la composizione del libro senza scatola?", "Conferma",
                                        MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    {
                        return;
                    }
                }
            }
            ((FotosVM)this.DataContext).FotoPrint.Clear();
            ((FotosVM)this.DataContext).Notifica("Ordinabile");
            this.txtTitolo.Text = "";
            // Same event split as clickCarrello, but ScatolaClick gets 0 to report that the box
            // was skipped.
            if (ScatolaClick == null)
            {
                if (ChiudiClick != null)
                {
                    ChiudiClick(sender, e);
                }
            }
            else
            {
                App.h5Main.HideFotoQuadroComposer();

                if (ScatolaClick != null)
                {
                    ScatolaClick(0, e);
                }

            }
        }

        /// <summary>
        /// Thumbnail store for the book's pages; slot 0 holds the single print page and is later
        /// written out as _min.xps.
        /// </summary>
        private MiniatureControl mnmanager = new MiniatureControl();

        /// <summary>
        /// Renders the live view into the order's cover image at the pixel size of thumbnail 0.
        /// That thumbnail must already exist and be a BitmapImage, so saveLibro calls SetMiniatura
        /// first.
        /// </summary>
        private void CreaMiniaturaCopertina(CalroBex.ProductInfo info, string MiniatureFolder)
        {
            Image backgroung = new Image();
            backgroung.Source = mnmanager.MiniaturaImage(0);

            VisualBrush brush = new VisualBrush();
            // A VisualBrush paints a live copy of the view; UniformToFill fills the border
            // completely and crops any overflow.
            brush.Visual = view;
            brush.Stretch = Stretch.UniformToFill;


            Canvas cnv = new Canvas();


            Border brd = new Border() { BorderBrush = new SolidColorBrush(Colors.DimGray), BorderThickness = new Thickness(0), Background = brush };
            brd.Width = CommonData.Utility.DimSafe(((BitmapImage)backgroung.Source).PixelWidth);
            brd.Height = CommonData.Utility.DimSafe(((BitmapImage)backgroung.Source).PixelHeight);

            // The border is arranged before rendering so the brush is drawn at the new size.
            brd.InvalidateArrange();
            brd.UpdateLayout();


            cnv.Children.Add(brd);

            DrawManager.CanvasToImageFile(activeOrdine.PathImmagineCopertina, cnv, CommonData.Utility.SizeSafe(((BitmapImage)backgroung.Source).PixelWidth, ((BitmapImage)backgroung.Source).PixelHeight), CommonData.Utility.SizeSafe(((BitmapImage)backgroung.Source).PixelWidth, ((BitmapImage)backgroung.Source).PixelHeight), 0, DrawManager.PageArea.FullWithBleed, DPIBase);
        }

        /// <summary>
        /// Saves the composition into the order. Begin/EndFinalizeElements bracket the thumbnail
        /// and cover rendering, and the XAML is captured only after EndFinalizeElements.
        /// </summary>
        private void saveLibro()
        {
            string pat = Path.Combine(activeOrdine.DirectoryBase, "Miniature");
            this.Manager.BeginFinalizeElements("Fototessera", null);

            Libro.Pagine[0].PageStato = CalroBex.LibriElement.IStatoPage.Compilata;
            // The thumbnail is sized from the surface in centimetres at 96 DPI (cm × 96 / 2.54)
            // and gets a monochrome effect when the book is black and white.
            this.mnmanager.SetMiniatura(0, (FrameworkElement)this.brdCanvas.Child, MiniatureLibrary.Miniatura.ITipoMiniatura.Singola, CommonData.Utility.SizeSafe(Libro.Pagine[0].Modello.SuperficieCM.Width * DPIBase / 2.54, Libro.Pagine[0].Modello.SuperficieCM.Height * DPIBase / 2.54), Libro.Pagine[0].DesMese, ModePage.Single, new List<FrameworkElement>() { null }, Libro.Property.IsBlackWhite ? (Effect)new Monocromatico() : null);

            if (!Directory.Exists(pat))
            {
                Directory.CreateDirectory(pat);
            }


            CalroBex.ProductInfo info = App.storeViewModel.GetFormato(SilverFormatiFallBack.GetIDFormato(this.Libro.Formato), this.activeOrdine.Info.Index);


            CreaMiniaturaCopertina(info, pat);

            this.Manager.EndFinalizeElements();

            // The finished canvas is stored as XAML in page 0, with its size, so the page can be
            // rebuilt later.
            string XAML_ = XamlWriter.Save((Canvas)brdCanvas.Child);
            Libro.Pagine[0].XAML = XAML_;
            Libro.Pagine[0].Width = CommonData.Utility.DimSafe(brdCanvas.ActualWidth);
            Libro.Pagine[0].Height = CommonData.Utility.DimSafe(brdCanvas.ActualHeight);
            this.mnmanager.SaveIntoFile(System.IO.Path.Combine(pat, "_min.xps"));


            LibroManager.SaveXML(activeOrdine.FileLibro.FileName, this.Libro);
            // Shifts existing revision copies before anything is overwritten, oldest first. For
            // "ordine.xml": rev = 3 copies ordinerev2.xml over ordinerev3.xml, then rev = 2 copies
            // ordinerev1.xml over ordinerev2.xml. Descending order keeps each copy from being
            // overwritten before it has moved on.
            for (int rev = 3; rev > 1; rev--)
            {
                string fileRev = activeOrdine.FileLibro.FileName.Replace(".xml", "") + "rev" + rev.ToString() + ".xml";
                string filePrecedente = activeOrdine.FileLibro.FileName.Replace(".xml", "") + "rev" + (rev - 1).ToString() + ".xml";
                if (File.Exists(filePrecedente))
                {
                    new FileInfo(filePrecedente).CopyTo(fileRev, true);
                }
            }

            // Order metadata is refreshed from the saved book so lists and counts reflect the new
            // page.
            activeOrdine.PathMiniaturaCopertina = activeOrdine.PathImmagineCopertina;
            activeOrdine.Modificato = true;
            activeOrdine.VisibileInLista = false;
            activeOrdine.NumeroPagineLibro = Libro.PagineCompilate;
            activeOrdine.NumeroPagineCompilate = Libro.NumeroPagineCompilate();
            activeOrdine.IsCopertinaCompilata = Libro.IsCopertinaCompilata;
            activeOrdine.CopertinaPresenteCompilata = Libro.CopertinaPresenteCompilata();
            string libro = Path.Combine(activeOrdine.DirectoryBase, "fotoquadro.jpg");

            double dpi = Libro.Pagine[0].Modello.DPI;

            // Output pixels are centimetres / 2.54 × page DPI, e.g. 30 cm at 300 DPI is about 3543
            // px. Border products render the larger surface rather than the sheet.
            Size sz = new Size((Libro.Pagine[0].Modello.FoglioCM.Width) / 2.54 * dpi, (Libro.Pagine[0].Modello.FoglioCM.Height) / 2.54 * dpi);
            if(VBordo != "")
            {
                sz= new Size((Libro.Pagine[0].Modello.SuperficieCM.Width) / 2.54 * dpi, (Libro.Pagine[0].Modello.SuperficieCM.Height) / 2.54 * dpi);
            }
            // The page is rebuilt from the saved XAML at print DPI and rendered to fotoquadro.jpg.
            Canvas cv = LibriElement.PageBaseManager.LoadPage(Libro.Pagine[0], (int)dpi, new Manager.SyncManager());
            DrawManager.CanvasToImageFile(libro, cv, sz, sz, 0, DrawManager.PageArea.FullWithBleed, (int)dpi);

            // The rendered JPEG replaces all order files as the single item to print, full-frame
            // (crop rect 0,0,1,1) and one copy.
            activeOrdine.Files.Clear();


            activeOrdine.Files.Add(new H5FileInfo() { PixelWidth = sz.Width, PixelHeight = sz.Height, PixelResizeWidth = sz.Width, PixelResizeHeight = sz.Height, PixResize = activeOrdine.NodoFormato.PixResize, FileName = libro, FileShow = libro, AreaCrop = new Rect(0, 0, 1, 1), NumCopie = 1 });

            AccessorioProfessionaleCompleto aps = null;


            // Frame and mat IDs are written only when something is selected in those lists.
            if (lbCornice.SelectedItem != null)
            {
                aps = (AccessorioProfessionaleCompleto)lbCornice.SelectedItem;
                activeOrdine.AssignCornice(CopertineManager.GetCopertina(aps.IDFormato), aps.IDColore);
            }

            if (lbPassepartout.SelectedItem != null)
            {
                aps = (AccessorioProfessionaleCompleto)lbPassepartout.SelectedItem;
                activeOrdine.IDSubDettordine = aps.IDFormato;
            }

            // Glass and stand are written only when checked and offered by the product.
            // InitComposer always unchecks and hides the glass row. IsChecked.Value throws if the
            // box is ever in its null state.
            if (ckVetro.IsChecked.Value && this.formatoProdotto.VetroDettaglio != null)
            {
                activeOrdine.IDVetroSintetico = this.formatoProdotto.VetroDettaglio.IDFormatoDaOrdinare;
            }

            if (ckSupporto.IsChecked.Value && this.formatoProdotto.SupportoDettaglio != null)
            {
                activeOrdine.IDSupportoTavolo = this.formatoProdotto.SupportoDettaglio.IDFormatoDaOrdinare;
            }

            activeOrdine.NumeroCopie = 1;
        }

        /// <summary>
        /// On hide the canvas is emptied. On show the placement is rebuilt, either from scratch or
        /// from the order's saved files, and the recommended format is marked again.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                view.Visibility = Visibility.Collapsed;
                bload.Visibility = Visibility.Collapsed;

                if (!this.IsVisible)
                {
                    ((Canvas)this.brdCanvas.Child).Children.Clear();
                }

                if (this.IsVisible)
                {
                    if (!DesignerProperties.GetIsInDesignMode(this))
                    {

                        // No files means a new composition; saved files mean an order reopened
                        // from the cart, reloaded through AddFotoCarrello.
                        if (activeOrdine.Files.Count == 0)
                        {
                            this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => { ArrangeFototessera(); }));
                        }
                        else
                        {
                            
                            ((FotosVM)this.DataContext).FotoPrint.Clear();
                            ((FotosVM)this.DataContext).Notifica("Ordinabile");
                            this.txtTitolo.Text = "";
                            this.txtTitolo.Text = activeOrdine.Info.Titolo;
                            FotoLoadedCarrello = activeOrdine.Files;
                            inizio = 0;
                            fine = this.FotoLoadedCarrello.Count;
                            Mouse.OverrideCursor = Cursors.Wait;

                            listPhoto.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => { AddFotoCarrello(); }));
                        }
                    }

                    if (App.storeViewModel.AllFormati == null)
                    {
                        App.storeViewModel.LoadFormati(false, false);
                    }


                    // The " (Consigliato)" suffix is removed from the previous pick before a new
                    // one is chosen, so repeated showings never add it twice to a shared format
                    // name.
                    if (this.FormatoMigliore != null)
                    {
                        this.FormatoMigliore.Nome = this.FormatoMigliore.Nome.Replace(" (Consigliato)", ""); ;

                    }
                    if (activeOrdine.NodoFormato == null)
                    {
                        activeOrdine.NodoFormato = App.Listino.GetNodoByFormato(activeOrdine.IDFormato);
                    }

                    // App.LinkFormati maps this order's format to its recommended format; the
                    // first match in AllFormati gets the suffix.
                    if (App.LinkFormati.ContainsKey(activeOrdine.NodoFormato.Formato))
                    {
                        FormatoMigliore = App.storeViewModel.AllFormati.Where(x => (x.NodoFormato).Formato == App.LinkFormati[activeOrdine.NodoFormato.Formato]).FirstOrDefault();
                        if (FormatoMigliore != null)
                        {
                            FormatoMigliore.Nome = FormatoMigliore.Nome + " (Consigliato)";
                        }
                    }

                }
            }
        }

        /// <summary>
        /// A double click opens the crop tool for that photo, except in Brivobex mode.
        /// </summary>
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // ClickCount 2 tells a double click from the single click that also reaches this
            // handler.
            if (e.ClickCount == 2)
            {
                Size SizeMapped = CommonData.Utility.SizeSafe(((PhotoPrint)(((Image)sender).DataContext)).WidthPXReali, ((PhotoPrint)(((Image)sender).DataContext)).HeightPXReali);

                string paso_ = ((PhotoPrint)(((Image)sender).DataContext)).FullPath;
                if (!App.IsBrivobex)
                {
                    ((PhotoPrint)(((Image)sender).DataContext)).RCrop = H5Main.CropFoto(SizeMapped, paso_, ((PhotoPrint)(((Image)sender).DataContext)).RapportoFormato, activeOrdine.NodoFormato.PixYellow, false,true,true); ;

                }
            }
        }

        /// <summary>
        /// Typing in a copies box can change both flags, so both are updated on every key release.
        /// </summary>
        private void Copie_KeyUp(object sender, KeyEventArgs e)
        {
            ((FotosVM)this.DataContext).Notifica("FotoBordoBianco");
            ((FotosVM)this.DataContext).Notifica("Ordinabile");
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // IsLoaded skips the Ordinabile call for text set while the control is still loading;
            // the title still reflects the current total.
            if (((FrameworkElement)sender).IsLoaded)
            {
                ((FotosVM)this.DataContext).Notifica("Ordinabile");
            }
            this.txtTitolo.Text = ((FotosVM)this.DataContext).TotFoto.ToString("N0") + " " + activeOrdine.Info.Titolo;
        }
        #endregion methods

        #region prop

        /// <summary>
        /// Shared format size written by AddFoto and AddFotoCarrello into every PhotoPrint they
        /// create.
        /// </summary>
        private System.Drawing.SizeF szFormatoExt;
        private Size originalSize;
        /// <summary>
        /// Photos resolved by the LoadFoto dialog; AddFoto reads them by index.
        /// </summary>
        private List<FotoElement> FotoLoaded = new List<FotoElement>();
        private List<H5FileInfo> FotoLoadedCarrello = new List<H5FileInfo>();
        /// <summary>
        /// Paths skipped by AddFoto because they were already in the list.
        /// </summary>
        private List<string> fotodoppie = new List<string>();
        /// <summary>
        /// Recommended format currently marked with " (Consigliato)"; kept so the suffix can be
        /// removed on the next showing.
        /// </summary>
        private ProductInfo FormatoMigliore;
        
        /// <summary>
        /// Default ratio, replaced by the locked element's ratio in ArrangeFototessera.
        /// </summary>
        private double ratio = (3.5 / 4.5);
        private bool notask = false;
        /// <summary>
        /// Border choice: "" when the product has no border option, otherwise the lowercase name of
        /// the chosen colour, with "nessuno" meaning no coloured border.
        /// </summary>
        private string VBordo = "Nessuno";
        #endregion prop

        private void listPhoto_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Crop callback from ElementManager. A null option gives a crop at the photo's own ratio
        /// (width / height pixels); otherwise the option must be a boxed double used as a fixed
        /// ratio, or the cast throws.
        /// </summary>
        private void PManager_OnRitagliaElement(ZentazoElement el, object option)
        {
            if (option == null)
            {
                el.RectCrop = H5Main.CropFoto(CommonData.Utility.SizeSafe(el.WidthPxReali, el.HeightPxReali), el.PathSource, el.WidthPxReali / el.HeightPxReali, el.MegaPixelFoto(), true, false, false);
            }
            else
            {
                el.RectCrop = H5Main.CropFoto(el.GetCropSize, el.PathSource, (double)option, el.MegaPixelFoto(), false, false, false);
            }
            el.ArrangeRitaglia();
            // Marks the manager modified and resets LastIDFinalize to -100 after the crop changes.
            if (this.Manager != null)
            {
                this.Manager.Modified = true;
                this.Manager.LastIDFinalize = -100;
            }
        }

        /// <summary>
        /// Single element manager for the canvas, created lazily by InitComposer or
        /// ArrangeFototessera and kept for the life of the control.
        /// </summary>
        ElementManager Manager;

        public event ClickHandler ChiudiClick;

        public event ClickHandler CarrelloClick;

        /// <summary>
        /// Having a subscriber switches the control into box mode; see clickCarrello and
        /// BChiudi_Click.
        /// </summary>
        public event ClickHandler ScatolaClick;

        private List<ZentazoElement> ls = new List<ZentazoElement>();

        ProductInfo formatoProdotto = null;
        CalroBex.StoreElement.Ordine activeOrdine = null;
        CalroBex.LibriElement.Libro Libro = null;
        /// <summary>
        /// Current photo element; LoadFotoQuadro and BRuotaFoto_Click find it by its SP_FQ_
        /// placeholder name.
        /// </summary>
        ZentazoElement hel;
        /// <summary>
        /// Screen DPI used for every centimetre-to-pixel conversion on the canvas.
        /// </summary>
        private int DPIBase = 96;

        private string titleTastoCarello = "Carrello";
        /// <summary>
        /// Binds the control to an order and must run before it is shown. TitleTastoCarello picks
        /// cart or box mode, and prezzopromo, when zero or more, replaces the list price in the
        /// summary.
        /// </summary>
        public void InitComposer(CalroBex.StoreElement.Ordine Ordine, string TitleTastoCarello = "Carrello", double prezzopromo = -1)
        {
            hel = null;
            this.titleTastoCarello = TitleTastoCarello;
            this.txtCarrello.Text = this.titleTastoCarello;


            // Titles other than "Carrello" derive the close label by turning verbs into "Senza",
            // e.g. "Aggiungi scatola" becomes "Senza scatola".
            if (this.titleTastoCarello.ToLower() != "carrello")
            {
                if (this.titleTastoCarello.ToLower().Contains("scatola"))
                {
                    this.txtRuota.Text = "Ruota scatola";
                }
                this.txtClose.Text = this.titleTastoCarello.Replace("Seleziona", "Senza").Replace("Aggiungi", "Senza").Replace("Conferma", "Senza");
                if (this.titleTastoCarello.ToLower().Contains("scatola"))
                {
                    this.txtTitoloRiepilogo.Text = "Importo Scatola";
                }

                ((FotosVM)this.DataContext).FotoPrint.Clear();
            }


            if (txtCarrello.Text == "")
            {
                txtCarrello.Text = "Carrello";
            }

            if (txtClose.Text == "")
            {
                txtClose.Text = "Chiudi";
            }


            this.activeOrdine = Ordine;
            // The price-list node is resolved lazily because later steps read NodoFormato.
            if (this.activeOrdine.NodoFormato == null)
            {
                this.activeOrdine.NodoFormato = App.Listino.GetNodoByFormato(this.activeOrdine.IDFormato);
            }

            
            formatoProdotto = App.storeViewModel.GetFormato(this.activeOrdine.IDFormato);


            // An unknown format stops here, so the book, canvas and manager are left as they were.
            if (formatoProdotto == null)
            {
                return;
            }
            ((RiepilogoList)this.grPreventivo.DataContext).AggiornaRiepilogo(0, formatoProdotto.ItemInfo.Titolo
                , prezzopromo >= 0 ? prezzopromo : formatoProdotto.ItemInfo.Prezzo);

            // Each accessory row is shown only if the product defines it, and its open/close
            // toggle only if it lists variants.
            this.grdCornice.Visibility = formatoProdotto.CorniceDettaglio != null ? Visibility.Visible : Visibility.Collapsed;
            if (grdCornice.Visibility == Visibility.Visible)
            {
                this.ckOCCornice.Visibility = formatoProdotto.CorniceDettaglio.IDFormati.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                this.ckOCCornice.IsOpened = formatoProdotto.CorniceDettaglio.IDFormati.Count > 0;
            }

            this.grdPassepartout.Visibility = formatoProdotto.PassepartoutDettaglio != null ? Visibility.Visible : Visibility.Collapsed;


            if (this.grdPassepartout.Visibility == Visibility.Visible)
            {
                this.ckOCPassepartout.Visibility = formatoProdotto.PassepartoutDettaglio.IDFormati.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                if (formatoProdotto.PassepartoutDettaglio.IDFormati.Count > 0)
                {
                    // Mat variants become list items that share the accessory's price and title
                    // and differ by colour, image and format ID.
                    List<AccessorioProfessionaleCompleto> a = new List<AccessorioProfessionaleCompleto>();
                    foreach (var v in formatoProdotto.PassepartoutDettaglio.IDFormati)
                    {
                        a.Add(new AccessorioProfessionaleCompleto { DesColore = v.Titolo, Prezzo = formatoProdotto.PassepartoutDettaglio.Prezzo, Image = v.ImgFrame, IDFormato = v.IDFormato, Nome = formatoProdotto.PassepartoutDettaglio.Titolo });
                    }

                    ((CopertineVM)((Border)this.lbPassepartout.Parent).DataContext).Passepartout = a;
                }
            }
            this.grdBordo.Visibility = formatoProdotto.BordoDettaglio != null ? Visibility.Visible : Visibility.Collapsed;
            if (this.grdBordo.Visibility == Visibility.Visible)
            {
                // Border variants are built the same way and the border list starts open.
                List<AccessorioProfessionaleCompleto> a = new List<AccessorioProfessionaleCompleto>();
                foreach (var v in formatoProdotto.BordoDettaglio.IDFormati)
                {
                    a.Add(new AccessorioProfessionaleCompleto { DesColore = v.Titolo, Prezzo = formatoProdotto.BordoDettaglio.Prezzo, Image = v.ImgFrame, IDFormato = v.IDFormato, Nome = formatoProdotto.BordoDettaglio.Titolo });
                }

                ((CopertineVM)((Border)this.lbBordi.Parent).DataContext).Bordi = a;
                this.ckOCBordo.IsOpened = true;
            }

            this.grdVetro.Visibility = formatoProdotto.VetroDettaglio != null ? Visibility.Visible : Visibility.Collapsed;
            if (this.grdVetro.Visibility == Visibility.Visible)
            {
                // A mandatory glass is checked and made unclickable.
                this.ckVetro.IsHitTestVisible = !formatoProdotto.VetroDettaglio.Obbligatorio;
                this.ckVetro.IsChecked = formatoProdotto.VetroDettaglio.Obbligatorio;
                this.ckOCVetro.Visibility = formatoProdotto.VetroDettaglio.IDFormati.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            }
            // These two lines override the setup above, so the glass row is always unchecked and
            // hidden.
            this.ckVetro.IsChecked = false;
            this.grdVetro.Visibility = Visibility.Collapsed;

            this.grdSupporto.Visibility = formatoProdotto.SupportoDettaglio != null ? Visibility.Visible : Visibility.Collapsed;
            if (this.grdSupporto.Visibility == Visibility.Visible)
            {
                this.ckSupporto.IsHitTestVisible = !formatoProdotto.SupportoDettaglio.Obbligatorio;
                this.ckSupporto.IsChecked = formatoProdotto.SupportoDettaglio.Obbligatorio;
                this.ckOCSupporto.Visibility = formatoProdotto.SupportoDettaglio.IDFormati.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            }


            // The frame list is then rebuilt from the price-list node, and the frame row is hidden
            // if that yields no frames.
            this.gridAccessori.Visibility = Visibility.Collapsed;

            ((CopertineVM)((Border)this.lbCornice.Parent).DataContext).CorniciComplete = CopertineManager.GetCorniciProComplete(
                this.activeOrdine.NodoFormato, "", "", TipoAccessorio.Cornici, null);
            this.grdCornice.Visibility = ((CopertineVM)((Border)this.lbCornice.Parent).DataContext).CorniciComplete.Count == 0 ? Visibility.Collapsed : Visibility.Visible;

            // One book is created per call; each page gets a fresh GUID name.
            Libro = LibroManager.CreateLibro(App.Listino, this.activeOrdine.IDFormato, App.IsBrivobex, activeOrdine.RuotaMisure, activeOrdine.Copertina, null);

            foreach (var v in Libro.Pagine)
            {
                v.NomePagina = Guid.NewGuid().ToString();
            }

            #region setCanvas
            string Name = ".PaginaSingola";
            // Centimetres to screen pixels at 96 DPI: a 30 cm surface is 30 × 96 / 2.54 ≈ 1133.9
            // px. The surface (SuperficieCM) sizes the masks and items, the sheet (FoglioCM) sizes
            // the canvas.
            double widthFormato = CommonData.Utility.DimSafe(Libro.Pagine[0].Modello.SuperficieCM.Width * DPIBase / 2.54);
            double widthPagina = CommonData.Utility.DimSafe(Libro.Pagine[0].Modello.FoglioCM.Width * DPIBase / 2.54);
            double heightFormato = CommonData.Utility.DimSafe(Libro.Pagine[0].Modello.SuperficieCM.Height * DPIBase / 2.54);
            double heightPagina = CommonData.Utility.DimSafe(Libro.Pagine[0].Modello.FoglioCM.Height * DPIBase / 2.54);

            if(formatoProdotto.ItemInfo != null)
            {
                brdCornice.Padding = new Thickness(formatoProdotto.ItemInfo.SpessoreCornice * DPIBase / 2.54);
            }

            // A square print looks the same rotated, so the rotate button is hidden.
            if (widthFormato == heightFormato)
            {
                BRuota.Visibility = Visibility.Collapsed;
            }
            else
            {
                BRuota.Visibility = Visibility.Visible;
            }
            ((RotateTransform)this.maskPassepartout.RenderTransform).Angle = 0;
            ((RotateTransform)this.maskCopertina.RenderTransform).Angle = 0;
            brdCanvas.Height = heightPagina;
            brdCanvas.Width = widthPagina;
            maskPassepartout.Height = heightFormato;
            maskPassepartout.Width = widthFormato;

            this.Itemx.Height = heightFormato;
            this.Itemx.Width = widthFormato;
            this.Itemx.InvalidateMeasure();
            this.Itemx.InvalidateArrange();
            this.Itemx.UpdateLayout();

            this.Item1.Height = heightFormato;
            this.Item1.Width = widthFormato;
            this.Item1.InvalidateMeasure();
            this.Item1.InvalidateArrange();
            this.Item1.UpdateLayout();

            Size SizeCrop = CommonData.Utility.SizeSafe(brdCanvas.Width, brdCanvas.Height);
            Size SizeFoto = CommonData.Utility.SizeSafe(Libro.Pagine[Libro.Pagine.Count - 1].Modello.SuperficieCM.Width * DPIBase / 2.54, Libro.Pagine[Libro.Pagine.Count - 1].Modello.SuperficieCM.Height * DPIBase / 2.54);
            string[] dami = new string[] { Libro.Pagine.Count.ToString() + Name };
            // Empty thumbnails, one per page, are prepared at canvas size with the last page's
            // surface as photo size.
            mnmanager.LoadMiniatureVuote(Libro.Pagine.Count, (FrameworkElement)this.brdCanvas.Child, dami, SizeCrop, SizeFoto);
            #endregion setCanvas

            #region aggiunta effetti per fotoquadro


            // The manager is created once; IsTemaComposition and PathActiveOrdine are static, so
            // they apply to every ElementManager. The crop handler is attached only here.
            if (Manager == null)
            {
                Manager = new ElementManager(TipiComposizione.Personalizzata);
                ElementManager.IsTemaComposition = true;
                Manager.OnRitagliaElement -= new ElementManager.RitagliaElementDelegate(PManager_OnRitagliaElement);
                Manager.OnRitagliaElement += new ElementManager.RitagliaElementDelegate(PManager_OnRitagliaElement);
                ElementManager.PathActiveOrdine = activeOrdine.DirectoryBase;

                Manager.CVSParent = (Canvas)brdCanvas.Child;
                Manager.EliminaAllElementi(true);
                Manager.ResetLayOut(false);
            }

            string name = "SP_FQ_" + Guid.NewGuid().ToString("N");
            // A placeholder the size of the sheet is added; clicking it opens the picker.
            ZentazoSegnaPosto hes = Manager.AggiungiSegnapostoInserisci(new Point(0, 0), CommonData.Utility.SizeSafe(widthPagina, heightPagina), name, true);

            hes.SegnaPostoClick -= new ZentazoSegnaPosto.ClickHandler(hes_SegnaPostoClick);
            hes.SegnaPostoClick += new ZentazoSegnaPosto.ClickHandler(hes_SegnaPostoClick);

            #endregion aggiunta effetti per fotoquadro


            // The shared graphics lock model is created if it does not exist yet.
            if (App.graficheLockModel == null)
            {
                App.graficheLockModel = new GraficheLockModel();
            }

            // Border products start with "Nessuno", clear the order files and lay out the border
            // frame; other products keep VBordo empty.
            VBordo = "";
            if(this.grdBordo.Visibility == Visibility.Visible)
            {
                VBordo = "Nessuno";
                activeOrdine.Files.Clear();
                LoadFotoQuadro(VBordo);
            }
        }

        /// <summary>
        /// Clicking an empty placeholder opens the photo picker.
        /// </summary>
        private void hes_SegnaPostoClick(object sender, RoutedEventArgs e)
        {
            OpenAddFoto();
        }

        #region setorto albums
        /// <summary>
        /// The frame toggle animates the frame list at the default height.
        /// </summary>
        private void CheckOpenClose_OpenClose(object sender, MyUserControl.CheckOpenClose.RoutedEventOpenCloseArgs e)
        {
            ApriChiudiList((Border)lbCornice.Parent, e.IsOpened);
        }

        /// <summary>
        /// Animates height from 0 to maxHeight and opacity from 0 to 1 over 300 ms, or back. WPF
        /// animations hold their final value, so a later local Height assignment has no visible
        /// effect.
        /// </summary>
        private void ApriChiudiList(FrameworkElement elemento, bool apri, double maxHeight = 315)
        {
            System.Windows.Media.Animation.DoubleAnimation ApriH = new System.Windows.Media.Animation.DoubleAnimation();
            ApriH.Duration = new System.Windows.Duration(new TimeSpan(0, 0, 0, 0, 300));

            System.Windows.Media.Animation.DoubleAnimation ApriO = new System.Windows.Media.Animation.DoubleAnimation();
            ApriO.Duration = new System.Windows.Duration(new TimeSpan(0, 0, 0, 0, 300));
            if (apri)
            {
                ApriH.From = 0;
                ApriH.To = maxHeight;

                ApriO.From = 0;
                ApriO.To = 1;
            }
            else
            {
                ApriH.From = maxHeight;
                ApriH.To = 0;

                ApriO.From = 1;
                ApriO.To = 0;
            }
            elemento.BeginAnimation(Grid.HeightProperty, ApriH);
            elemento.BeginAnimation(Grid.OpacityProperty, ApriO);
        }

        /// <summary>
        /// Frame choice: summary slot 2, then the overlay image is found by matching the item's
        /// IDColore against the frame variants' IDFormato.
        /// </summary>
        private void lbCornice_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems == null)
            {
                return;
            }
            if (e.AddedItems.Count == 0)
            {
                return;
            }

            AccessorioProfessionaleCompleto accessorio = (AccessorioProfessionaleCompleto)e.AddedItems[0];
            ((RiepilogoList)this.grPreventivo.DataContext).AggiornaRiepilogo(2, accessorio.Nome + " " + accessorio.DesColore, accessorio.Prezzo);


            CommonData.StoreElement.SubItemsFormato correctelement = formatoProdotto.CorniceDettaglio == null ? null : formatoProdotto.CorniceDettaglio.IDFormati.Where(x => x.IDFormato == accessorio.IDColore).FirstOrDefault();
            if (correctelement == null)
            {
                return;
            }

            FileDownloadInfo fi = correctelement.ImgFrame;
            // An image not yet on disk is fetched as an HTTP resource through PhotoLoader; a local
            // file is loaded directly.
            if (!File.Exists(fi.NomeFile))
            {
                fi.TipoFile = SyncFileType.HttpResorce;
                PhotoLoader.Loader.SetSource(this.maskCopertina, fi);
            }
            else
            {
                this.maskCopertina.Source = ImageManipulation.ImageFromString(fi.NomeFile, false);
            }
            this.maskCopertina.InvalidateMeasure();
            this.maskCopertina.InvalidateArrange();

            this.maskCopertina.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Border choice stores the lowercase colour and rebuilds the layout only when the border
        /// row is visible and the manager exists.
        /// </summary>
        private void lbBordo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems == null)
            {
                return;
            }
            if (e.AddedItems.Count == 0)
            {
                return;
            }

            AccessorioProfessionaleCompleto accessorio = (AccessorioProfessionaleCompleto)e.AddedItems[0];
            if (this.grdBordo.IsVisible)
            {
                VBordo = accessorio.DesColore.ToLower();
                if(this.Manager != null)
                {
                    LoadFotoQuadro(accessorio.DesColore.ToLower());
                }
            }
        }

        /// <summary>
        /// Mat choice: summary slot 1, and the overlay comes from the item's own image, local or
        /// downloaded as for the frame.
        /// </summary>
        private void lbPassepartout_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems == null)
            {
                return;
            }
            if (e.AddedItems.Count == 0)
            {
                return;
            }

            AccessorioProfessionaleCompleto accessorio = (AccessorioProfessionaleCompleto)e.AddedItems[0];
            ((RiepilogoList)this.grPreventivo.DataContext).AggiornaRiepilogo(1, accessorio.NomeCompleto + " " + accessorio.DesColore, accessorio.Prezzo);

            FileDownloadInfo fi = accessorio.Image;
            if (!File.Exists(fi.NomeFile))
            {
                fi.TipoFile = SyncFileType.HttpResorce;
                PhotoLoader.Loader.SetSource(this.maskPassepartout, fi);
            }
            else
            {
                this.maskPassepartout.Source = ImageManipulation.ImageFromString(fi.NomeFile, false);
            }
            this.maskPassepartout.InvalidateMeasure();
            this.maskPassepartout.InvalidateArrange();

            this.maskPassepartout.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Mat and border lists open to 207 px instead of the default.
        /// </summary>
        private void ckOCPassepartout_OpenClose(object sender, MyUserControl.CheckOpenClose.RoutedEventOpenCloseArgs e)
        {
            ApriChiudiList((Border)lbPassepartout.Parent, e.IsOpened, 207);
        }

        /// <summary>
        /// Glass summary updates only once the control is loaded.
        /// </summary>
        private void ckVetro_Checked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
            {
                ((RiepilogoList)this.grPreventivo.DataContext).AggiornaRiepilogo(3, formatoProdotto.VetroDettaglio.Titolo, formatoProdotto.VetroDettaglio.Prezzo);
            }
        }

        private void ckVetro_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
            {
                ((RiepilogoList)this.grPreventivo.DataContext).RemoveRiepilogo(3);
            }
        }
        #endregion setorto albums
        #region effetti per fotoquadro
        /// <summary>
        /// Applies the clicked effect to every element on the canvas by selecting all. "Nessuno"
        /// hides the adjustment panel; any other effect binds it to the first element's effect.
        /// </summary>
        private void ApplicaFXFotoQuadro(object sender, MouseButtonEventArgs e)
        {
            this.Manager.SelectAll();
            AppEffetti app = (AppEffetti)((FrameworkElement)sender).DataContext;

            foreach (ZentazoElement el in Manager.SelectedElement)
            {
                el.ApplicaEffettoFX(app);
            }

            if (app.tagFxApp == TagFxApp.Nessuno)
            {
                this.brdRegolaEffect.Visibility = Visibility.Collapsed;
                return;
            }
            else
            {
                if (Manager.SelectedElement.Count > 0)
                {
                    this.brdRegolaEffect.DataContext = Manager.SelectedElement[0].GetEffetto();
                }
                this.brdRegolaEffect.Visibility = Visibility.Visible;
            }
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            this.brdRegolaEffect.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Removes the effect through the manager and closes the adjustment panel.
        /// </summary>
        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            this.Manager.EliminaEffetto();
            this.brdRegolaEffect.Visibility = Visibility.Collapsed;
        }

        #endregion effetti per fotoquadro

        /// <summary>
        /// Swaps portrait and landscape: the surface width and height swap, and the sheet rect
        /// swaps X with Y and width with height, e.g. a 30 × 40 cm surface becomes 40 × 30. Masks
        /// toggle between 0 and 90 degrees.
        /// </summary>
        private void BRuota_Click(object sender, RoutedEventArgs e)
        {
            Libro.Pagine[0].QuadroRuotato = !Libro.Pagine[0].QuadroRuotato;
            float appo = Libro.Pagine[0].Modello.SuperficieCM.Width;
            float heightformato = Libro.Pagine[0].Modello.SuperficieCM.Height;
            System.Drawing.RectangleF appo1 = Libro.Pagine[0].Modello.FoglioCM;
            Libro.Pagine[0].Modello.SuperficieCM = new System.Drawing.SizeF(heightformato, appo);
            Libro.Pagine[0].Modello.FoglioCM = new System.Drawing.RectangleF(appo1.Y, appo1.X, appo1.Height, appo1.Width);

            #region setCanvas
            double widthFormato = CommonData.Utility.DimSafe(Libro.Pagine[0].Modello.SuperficieCM.Width * DPIBase / 2.54);
            double widthPagina = CommonData.Utility.DimSafe(Libro.Pagine[0].Modello.FoglioCM.Width * DPIBase / 2.54);
            double heightFormato = CommonData.Utility.DimSafe(Libro.Pagine[0].Modello.SuperficieCM.Height * DPIBase / 2.54);
            double heightPagina = CommonData.Utility.DimSafe(Libro.Pagine[0].Modello.FoglioCM.Height * DPIBase / 2.54);

            double angle = ((RotateTransform)this.maskPassepartout.RenderTransform).Angle == 90 ? 0 : 90;
            ((RotateTransform)this.maskPassepartout.RenderTransform).Angle = angle;
            ((RotateTransform)this.maskCopertina.RenderTransform).Angle = angle;
            // The canvas takes the sheet size first; LoadFotoQuadro then resizes it to the surface
            // when a border is set.
            brdCanvas.Height = heightPagina;
            brdCanvas.Width = widthPagina;
            brdCanvas.InvalidateMeasure();
            brdCanvas.InvalidateArrange();
            brdCanvas.UpdateLayout();
            this.Item1.Height = heightFormato;
            this.Item1.Width = widthFormato;
            this.Item1.InvalidateMeasure();
            this.Item1.InvalidateArrange();
            this.Item1.UpdateLayout();

            this.Itemx.Height = heightFormato;
            this.Itemx.Width = widthFormato;
            this.Itemx.InvalidateMeasure();
            this.Itemx.InvalidateArrange();
            this.Itemx.UpdateLayout();
            #endregion setCanvas
            LoadFotoQuadro(VBordo);
        }

        /// <summary>
        /// Lays the photo out for a border choice. An empty bordo uses the whole canvas; otherwise
        /// the canvas takes the surface size and the photo area is the sheet centred inside it.
        /// </summary>
        private void LoadFotoQuadro(string bordo)
        {
            this.brdOut.Visibility = Visibility.Collapsed;
            Rect RectX = new Rect(0, 0, brdCanvas.Width, brdCanvas.Height);
            if (bordo != "")
            {
                double widthFormato = CommonData.Utility.DimSafe(Libro.Pagine[0].Modello.SuperficieCM.Width * DPIBase / 2.54);
                double widthPagina = CommonData.Utility.DimSafe(Libro.Pagine[0].Modello.FoglioCM.Width * DPIBase / 2.54);
                double heightFormato = CommonData.Utility.DimSafe(Libro.Pagine[0].Modello.SuperficieCM.Height * DPIBase / 2.54);
                double heightPagina = CommonData.Utility.DimSafe(Libro.Pagine[0].Modello.FoglioCM.Height * DPIBase / 2.54);

                brdCanvas.Height = heightFormato;
                brdCanvas.Width = widthFormato;
                brdCanvas.InvalidateMeasure();
                brdCanvas.InvalidateArrange();
                brdCanvas.UpdateLayout();

                Item1.Height = heightFormato;
                Item1.Width = widthFormato;
                Item1.InvalidateMeasure();
                Item1.InvalidateArrange();
                Item1.UpdateLayout();

                Itemx.Height = heightFormato;
                Itemx.Width = widthFormato;
                Itemx.InvalidateMeasure();
                Itemx.InvalidateArrange();
                Itemx.UpdateLayout();

                // Centres the sheet in the surface: with a 1511.8 px surface and a 1133.9 px
                // sheet, X = (1511.8 − 1133.9) / 2 ≈ 188.9, before DimSafe. brdOut draws a 5 px
                // red outline just inside that area.
                RectX = new Rect((widthFormato - widthPagina) / 2, (heightFormato - heightPagina) / 2, widthPagina, heightPagina);
                this.brdOut.Margin = new Thickness(RectX.X + 5, RectX.Y + 5, RectX.X + 5, RectX.Y + 5);
                this.brdOut.BorderThickness = new Thickness(5);
                this.brdOut.BorderBrush = Brushes.Red;
                // White or black fills the border area; "nessuno" is transparent and gives the
                // photo the whole canvas.
                if (bordo.ToLower() == "bianco")
                {
                    ((Canvas)this.brdCanvas.Child).Background = Brushes.White;
                }else if (bordo.ToLower() == "nero")
                {
                    ((Canvas)this.brdCanvas.Child).Background = Brushes.Black;
                }
                else if (bordo.ToLower() == "nessuno")
                {
                    ((Canvas)this.brdCanvas.Child).Background = Brushes.Transparent;
                    RectX = new Rect(0, 0, brdCanvas.Width, brdCanvas.Height);
                }
                this.brdOut.Visibility = Visibility.Visible;
            }
            // Finds the photo by its SP_FQ_ placeholder name; if none is found, hel keeps its
            // previous value, and only null stops here.
            foreach(var v in ((Canvas)this.brdCanvas.Child).Children)
            {
                if(v is ZentazoElement)
                {
                    if((v as ZentazoElement).TypeElement == ZentazoElementType.FotoCorrente)
                    {
                        if (!string.IsNullOrEmpty((v as ZentazoElement).NomeSegnaposto))
                        {
                            if ((v as ZentazoElement).NomeSegnaposto.StartsWith("SP_FQ_"))
                            {
                                this.hel = (v as ZentazoElement);
                                break;
                            }

                        }
                    }
                }
            }
            if(hel == null)
            {
                return;
            }

            // The layout is reset and a new placeholder is added at the photo area with a full
            // crop, so the image is fitted again to the new size.
            this.Manager.ResetLayOut(false);
            string name = "SP_FQ_" + Guid.NewGuid().ToString("N");
            hel.RectCrop = new Rect(0, 0, 1, 1);
            hel.ArrangeRitaglia();
            ZentazoSegnaPosto hes1 = Manager.AggiungiSegnapostoInserisci(new Point(RectX.X, RectX.Y), CommonData.Utility.SizeSafe(RectX.Width, RectX.Height), name, true);
            hes1.SegnaPostoClick -= new ZentazoSegnaPosto.ClickHandler(hes_SegnaPostoClick);
            hes1.SegnaPostoClick += new ZentazoSegnaPosto.ClickHandler(hes_SegnaPostoClick);
            this.Manager.LoadImgToSegnaposto();
            if (bordo.ToLower() != "")
            {
                hel.IsFotoFaceOff = true;
            }
            this.grLowQuality.Visibility = Visibility.Collapsed;
            // The same low-quality rule as ArrangeFototessera: the photo is removed and the user
            // may pick another.
            if (this.Manager.LowQuality())
            {
                this.Manager.EliminaAllElementi(true);

                if (MessageBox.Show("Attenzione la foto che hai selezionato è di bassa qualità." 
                    + Environment.NewLine +"Per ordinare questo prodotto devi cambiare foto" +Environment.NewLine +"La vuoi cambiare adesso?",
                    "Attenzione", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                {
                    this.OpenAddFoto();
                }
            }

        }

        /// <summary>
        /// Stand summary uses slot 4 and updates only once loaded.
        /// </summary>
        private void ckSupporto_Checked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
            {
                ((RiepilogoList)this.grPreventivo.DataContext).AggiornaRiepilogo(4, formatoProdotto.SupportoDettaglio.Titolo, formatoProdotto.SupportoDettaglio.Prezzo);
            }
        }

        private void ckSupporto_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
            {
                ((RiepilogoList)this.grPreventivo.DataContext).RemoveRiepilogo(4);
            }
        }

        /// <summary>
        /// The border toggle animates the border list at 207 px.
        /// </summary>
        private void ckOCBordo_OpenClose(object sender, MyUserControl.CheckOpenClose.RoutedEventOpenCloseArgs e)
        {
            ApriChiudiList((Border)lbBordi.Parent, e.IsOpened, 207);
        }

        /// <summary>
        /// Rotates the photo element, found by its SP_FQ_ placeholder name, by 90 degrees; the
        /// frame does not change.
        /// </summary>
        private void BRuotaFoto_Click(object sender, RoutedEventArgs e)
        {
            foreach (var v in ((Canvas)this.brdCanvas.Child).Children)
            {
                if (v is ZentazoElement)
                {
                    if ((v as ZentazoElement).TypeElement == ZentazoElementType.FotoCorrente)
                    {
                        if (!string.IsNullOrEmpty((v as ZentazoElement).NomeSegnaposto))
                        {
                            if ((v as ZentazoElement).NomeSegnaposto.StartsWith("SP_FQ_"))
                            {
                                this.hel = (v as ZentazoElement);
                                break;
                            }

                        }
                    }
                }
            }
            if (this.hel != null)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                this.hel.RuotaElement(90);
                Mouse.OverrideCursor = null;
            }
        }

        private void BRuotaQuadro_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
