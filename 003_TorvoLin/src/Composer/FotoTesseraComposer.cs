/*
 * Lets the user pick one photo, frame it with a fixed-ratio crop on screen and place it on a print
 * page, either as a grid of identical copies or inside a downloaded book layout. When the control
 * is shown it either opens the picker or reloads the photo and crop saved in the order folder.
 * Loading runs in dispatcher batches that end in ArrangeFototessera, which sizes the preview,
 * centers or restores the crop frame and builds the page. Mouse handlers change the margins of
 * brdCrop, and RefreshCrop or RefreshCropResize turn them into the fraction rectangle _ResultOK
 * that is pushed to each element in ls. Checkout either renders the page to an image with the crop
 * stored beside it, or saves the book page with its miniatures, and then raises CarrelloClick; the
 * Libro field, assigned only by InitComposer, chooses between these two paths throughout.
 */
using FolderBrowser;
using TorvoLin.ViewModel;
using CalroBex;
using CalroBex.LibriElement;
using CalroBex.LayoutElement;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using GarbeRel;
using ShaderEffectLibrary;
using System.Windows.Media.Effects;
using PhotoLoader;
using MiniatureLibrary;
using CommonData;
using ImageUtility;
using CalroBex.StoreElement;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;

namespace TorvoLin.Composer
{
	/// <summary>
	/// Interaction logic for FotoTesseraComposer.xaml
	/// </summary>
    public partial class FotoTesseraComposer : UserControl 
    {
        /// <summary>
        /// Signature shared by both events; it matches a routed click handler, so button arguments
        /// can be passed straight through to the host.
        /// </summary>
        public delegate void ClickHandler(object sender, RoutedEventArgs e);
        /// <summary>
        /// Raised after the user confirms closing, or when the picker is cancelled with nothing
        /// loaded, in which case OpenAddFoto passes null sender and arguments.
        /// </summary>
        public event ClickHandler ChiudiClick;
        /// <summary>
        /// Raised at the end of clickCarrello after the order file or the book page has been
        /// written, unless the quality check returned first.
        /// </summary>
        public event ClickHandler CarrelloClick;

        // Dimensione In pixel
        int DPIBase = 96;

        // Gestore della libreria di elementi
        ElementManager Manager;

        // Miniature delle copertine
        MiniatureControl mnmanager = new MiniatureControl();

        //contiene stato caricamento
        int inizio, fine;
        /// <summary>
        /// Photos returned by the LoadFoto dialog; inizio and fine, declared above, bound the slice
        /// of this list that AddFoto still has to add.
        /// </summary>
        List<FotoElement> FotoLoaded = new List<FotoElement>();
        /// <summary>
        /// Receives the order's file list when the control is shown with files already in the
        /// order, and fine is then set from its count.
        /// </summary>
        List<H5FileInfo> FotoLoadedCarrello = new List<H5FileInfo>();


        /// <summary>
        /// Full paths that AddFoto skipped because the view model already held a photo with the
        /// same path.
        /// </summary>
        List<string> fotodoppie = new List<string>();

        /// <summary>
        /// Format size for the crop ratio, stored as WidthFormato and HeightFormato on each
        /// PhotoPrint created in this class.
        /// </summary>
        System.Drawing.SizeF szFormatoExt;
        /// <summary>
        /// Width divided by height of the crop frame. ArrangeFototessera resets it to this default
        /// and then takes the locked element's Rapporto when that is non-zero, and the corner drags
        /// use it to keep the frame's shape.
        /// </summary>
        double ratio = 0.7777777777777778;

        /// <summary>
        /// Pixel width and height of the photo being framed, read from its file; the quality checks
        /// multiply them and compare the product with mpx.
        /// </summary>
        System.Windows.Size originalSize;
        /// <summary>
        /// Mouse position relative to brInquadra at the previous drag step; each move handler
        /// replaces it, so every step works with the delta since the last event rather than since
        /// the press.
        /// </summary>
        Point startPoint = new Point(0,0);

        /// <summary>
        /// Format recommended for the current order; its name carries the " (Consigliato)" suffix
        /// while it is held here, and the suffix is stripped before a new one is chosen.
        /// </summary>
        ProductInfo FormatoMigliore;

        /// <summary>
        /// Crop margins as fractions of the displayed frame: X and Y are the left and top
        /// fractions, and Width and Height hold the right and bottom fractions.
        /// </summary>
        Rect _Result = new Rect(0.0, 0.0, 1f, 1f);

        /// <summary>
        /// The same crop in the form assigned to RectCrop on the page elements, built from _Result
        /// by RefreshCrop and RefreshCropResize.
        /// </summary>
        Rect _ResultOK = new Rect(0.0, 0.0, 1f, 1f);

        /// <summary>
        /// Added to the bottom margin of the two lower handles in place of the fixed -10 used by
        /// the upper ones.
        /// </summary>
        double offset;
        
        /// <summary>
        /// Minimum pixel area, width times height, that both the whole photo and the part left
        /// inside the crop must reach.
        /// </summary>
        double mpx = 219712.93942587884;

        /// <summary>
        /// Image elements placed on the page by CreaFotoTessera or ElaboraLayout; each crop applied
        /// to the page is copied into every one of them.
        /// </summary>
        List<ZentazoElement> ls = new List<ZentazoElement>();

        bool notask = false;

        /// <summary>
        /// Book created by InitComposer. While it is null the control works in plain mode with a
        /// fixed grid of copies; otherwise it fills the locked layout and saves the book at
        /// checkout.
        /// </summary>
        Libro Libro;

        bool isMouseDown = false;
        /// <summary>
        /// Sets a new FotosVM as DataContext, which the rest of the class casts back to FotosVM,
        /// and hides both loading indicators; the design-mode check keeps the XAML designer from
        /// running this setup.
        /// </summary>
        public FotoTesseraComposer()
        {
            InitializeComponent();
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                this.DataContext = new FotosVM();

               
               
                GLoad.Visibility = System.Windows.Visibility.Collapsed;
                BLoad.Visibility = System.Windows.Visibility.Collapsed;

                


            }
            

        }
        /// <summary>
        /// Apre la finestra per aggiungere foto da pc
        /// </summary>
        private void OpenAddFoto()
        {
            
            // Hides the resize quality hint left over from an earlier crop before a new pick
            // starts.
            brdquality.Visibility = System.Windows.Visibility.Collapsed;


            // The picker is locked to a single photo, so at most one path comes back.
            EsploraFoto.FotoModelProperty info = EsploraFoto.FotoModelProperty.FotoModelPropertyFactory();
            info.NumFotoCount = 1;
            info.LockNumFotoCount = true;

            List<string> lst = EsploraFoto.MainExploraFoto.SelezionaFotoFromPC(App.h5Main,
                info
                ).
                ToList();


            txtTitolo.Text = App.ActiveOrdine.Info.Titolo;
        


            // A non-empty pick replaces whatever was shown: the list is cleared, the LoadFoto
            // dialog runs modally, and its FotoLoaded list becomes the source that AddFoto reads.
            if (lst.Count > 0)
            {
                grdFoto.Visibility = System.Windows.Visibility.Hidden;
                ((FotosVM)this.DataContext).FotoPrint.Clear();

                LoadFoto window = new LoadFoto(lst, false);

                GLoad.Visibility = System.Windows.Visibility.Collapsed;

                BLoad.Visibility = System.Windows.Visibility.Visible;
                window.ShowDialog();
                FotoLoaded = window.FotoLoaded;

                // The range runs from 0 to 1, so AddFoto adds only the first loaded photo.
                inizio = 0;
                fine = 1;

                pgFoto.Text = "";

                // The wait cursor stays on until ArrangeFototessera clears it at the end of
                // loading.
                Mouse.OverrideCursor = Cursors.Wait;


                // Queuing AddFoto at Background priority lets the dialog close and the layout
                // render before photos are added; AddFoto then keeps queuing itself until it is
                // done.
                listPhoto.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
                {
                    AddFoto();

                }));
            }
            else
            {
                // With nothing picked and nothing already loaded, the composer clears itself and
                // raises ChiudiClick so the host can close it; photos that were already loaded are
                // kept as they are.
                if (((FotosVM)this.DataContext).FotoPrint.Count == 0)
                {
                    ((FotosVM)this.DataContext).FotoPrint.Clear();
                    ((FotosVM)this.DataContext).Notifica("Ordinabile");
                    txtTitolo.Text = "";
                    if (ChiudiClick != null)
                    {
                        ChiudiClick(null, null);
                    }
                }

            }

        }
        /// <summary>
        /// Aggiunge le foto da pc.
        /// </summary>
        private void AddFoto()
        {
            // Each call handles one batch and queues the next, which keeps the UI thread
            // responsive; once inizio reaches fine, the crop screen is laid out.
            if (inizio < fine)
            {

                // This batch ends at most 50 items past inizio. For example, with fine = 120 the
                // batches cover 0 to 50, 50 to 100 and 100 to 120.
                double conta = fine - inizio;
                if (conta > 50)
                {
                    conta = inizio + 50;

                }
                else
                {
                    conta = fine;

                }

                for (int i = inizio; i < conta; i++)
                {
                    // originalSize is overwritten for each photo, so after the loop it holds the
                    // size of the last photo in the batch.
                    originalSize = FolderBrowser.ImageHelper.GetDimensions(FotoLoaded[i].FullPath, 0);
                    szFormatoExt = ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float)0.777777777777778, 1), 0, 0, true);

                    // A photo whose FullPath is already in FotoPrint is not added again but
                    // recorded in fotodoppie.
                    if (((FotosVM)this.DataContext).FotoPrint.Where(x => x.FullPath == FotoLoaded[i].FullPath).FirstOrDefault() == null)
                    {
                        ((FotosVM)this.DataContext).FotoPrint.Add(new
                            PhotoPrint()
                            {
                                WidthFormato = szFormatoExt.Width,
                                HeightFormato = szFormatoExt.Height,
                                FullPath = FotoLoaded[i].FullPath,
                                ShowPath = FotoLoaded[i].PathShow
                            });
                    }
                    else
                    {
                        fotodoppie.Add(FotoLoaded[i].FullPath);
                    }
                }

                // Progress shows the share done before this batch; with fine = 120 it reads 0, 42
                // and 83 percent across the three calls.
                pgFoto.Text = ((double)inizio / fine).ToString("p0");

                GLoad.Visibility = System.Windows.Visibility.Visible;
                // Stepping by a fixed 50 can move inizio past fine, which still ends the loop
                // because the check at the top only tests inizio < fine.
                inizio += 50;


                listPhoto.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
                {
                    AddFoto();

                }));
            }
            else
            {

                offset = -10;
                // Runs only after the last batch, so FotoPrint is complete when ArrangeFototessera
                // selects its first item.
                ArrangeFototessera();


            }
        }
        /// <summary>
        /// Lays out the crop screen for the first photo in FotoPrint and then builds the page.
        /// FotoPrint must not be empty because its first item becomes the selected photo.
        /// dacarrello means the photo came back from the order folder, so the crop saved in info.py
        /// is restored.
        /// </summary>
        private void ArrangeFototessera(bool dacarrello=false)
        {
            // The bottom handles use -10 here, the same as the top ones.
            offset =-10;

            brdbadquality.Visibility = System.Windows.Visibility.Collapsed;

            // The warning appears when the whole photo has fewer pixels than mpx; clickCarrello
            // refuses to continue while it is visible.
            if (originalSize.Width * originalSize.Height < mpx)
            {
                brdbadquality.Visibility = System.Windows.Visibility.Visible;

            }


            // The title shows the photo count from the view model ahead of the order title.
            txtTitolo.Text = ((FotosVM)this.DataContext).TotFoto.ToString("N0") + " " + App.ActiveOrdine.Info.Titolo;

                ((FotosVM)this.DataContext).Notifica("FotoBordoBianco");
                ((FotosVM)this.DataContext).Notifica("Ordinabile");

                BLoad.Visibility = System.Windows.Visibility.Collapsed;


                Mouse.OverrideCursor = null;
                ((FotosVM)this.DataContext).SelectedPhoto =((FotosVM)this.DataContext).FotoPrint[0];
                grdFoto.Visibility = System.Windows.Visibility.Visible;

                // The photo's aspect ratio is scaled into a box 420 wide and 60 less than the
                // grid's current height. The result sizes the preview and every overlay, so crop
                // margins in display units line up with the picture.
                System.Drawing.SizeF scaled = ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float)(originalSize.Width / originalSize.Height), 1), 420, grdFoto.ActualHeight - 60, true);
                double imH = scaled.Height;
                double imW = scaled.Width;

                imOri.Width = imW;
                imOri.Height = imH;

                brInquadra.Width = imW;
                brInquadra.Height = imH;
                brdCrop.Width = imW;
                brdCrop.Height = imH;

                // Maximum sizes are pinned as well, including the parent grid, so layout cannot
                // make the overlays larger than the image.
                imOri.MaxWidth = imW;
                imOri.MaxHeight = imH;
                brInquadra.MaxWidth = imW;
                brInquadra.MaxHeight = imH;
                brdCrop.MaxWidth = imW;
                brdCrop.MaxHeight = imH;
                brdShow.MaxWidth = imW;
                brdShow.MaxHeight = imH;
                ((Grid)imOri.Parent).MaxWidth = imW;
                ((Grid)imOri.Parent).MaxHeight = imH;

                    // The ratio returns to the default each time, so a value from an earlier book
                    // does not carry over when Libro is null or has no Rapporto.
                    ratio = 0.7777777777777778;

                if (Libro != null && Libro.Property.ElementoBloccato!=null && Libro.Property.ElementoBloccato.Rapporto != 0)
                {
                    ratio = Libro.Property.ElementoBloccato.Rapporto;
                }

                    // A frame of the chosen ratio is fitted inside the displayed image.
                    scaled = ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float)ratio, 1), imW, imH, true);



                    // The leftover space is split evenly between the two sides, which centers the
                    // frame, and Math.Max keeps a margin at zero on any axis where the frame is
                    // larger. For example, a 245 by 315 frame inside a 420 by 315 image gives 87.5
                    // left and right and 0 top and bottom.
                    brdCrop.BorderThickness = new System.Windows.Thickness(Math.Max(imW - scaled.Width, 0) / 2, Math.Max(imH - scaled.Height, 0) / 2, Math.Max(imW - scaled.Width, 0) / 2, Math.Max(imH - scaled.Height, 0) / 2);

                // se è caricato il file info.py
                if (dacarrello && File.Exists(Path.Combine(App.ActiveOrdine.DirectoryBase, "info.py")))
                {

                        // The file holds the Thickness that clickCarrello serialized as XML. DTDs
                        // are prohibited and no resolver is set. If reading fails, the centered
                        // frame computed above is kept.
                        XmlSerializer NewXml = new XmlSerializer(typeof(Thickness));
                        using (StreamReader fReader = new StreamReader(Path.Combine(App.ActiveOrdine.DirectoryBase, "info.py")))
                        {
                            try
                            {
                                brdCrop.BorderThickness = (Thickness)NewXml.Deserialize(System.Xml.XmlReader.Create(fReader, new System.Xml.XmlReaderSettings() { DtdProcessing = System.Xml.DtdProcessing.Prohibit, XmlResolver = null }));
                            }
                            catch { }

                        }
                    



                }

                // Passes the margins through RefreshCrop, so _ResultOK and the handle positions
                // match the frame before any element uses them.
                RefreshCrop(brdCrop.BorderThickness.Left, brdCrop.BorderThickness.Top, brdCrop.BorderThickness.Right, brdCrop.BorderThickness.Bottom);

                // In plain mode the grid of copies is built here, now that the selected photo is
                // set.
                if (Libro == null)
                {
                    CreaFotoTessera();
                }

                // After a reload from the order folder, the restored crop is applied to every
                // element so the page matches what was checked out. The same test as above is
                // repeated because the elements exist only after CreaFotoTessera has run.
                if (dacarrello && File.Exists(Path.Combine(App.ActiveOrdine.DirectoryBase, "info.py")))
                {
                        foreach (ZentazoElement hh in ls)
                        {
                            hh.RectCrop = _ResultOK;
                            hh.ArrangeRitaglia();
                        }
                    

                }


                // In book mode the photo goes into the locked layout through ElaboraLayout instead
                // of the grid.
                if (Libro != null)
                {
                    ElaboraLayout();

                }




        }
        /// <summary>
        /// Reloads the single photo that clickCarrello copied into the order folder as "0000" and
        /// lays it out with dacarrello set, so the saved crop frame comes back.
        /// </summary>
        private void AddFotoCarrello()
        {


            txtTitolo.Text = ((FotosVM)this.DataContext).TotFoto.ToString("N0") + " " + App.ActiveOrdine.Info.Titolo;

            BLoad.Visibility = System.Windows.Visibility.Collapsed;


            Mouse.OverrideCursor = null;
            ((FotosVM)this.DataContext).FotoPrint.Clear();

            // Because the name is fixed, only this one copy is loaded, however many files the
            // order lists.
            string path=Path.Combine(App.ActiveOrdine.DirectoryBase, "0000");
            originalSize = FolderBrowser.ImageHelper.GetDimensions(path, 0);

   


            szFormatoExt = ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float)0.777777777777778, 1), 0, 0, true);



            ((FotosVM)this.DataContext).FotoPrint.Add(new
                PhotoPrint()
                {
                    WidthFormato = szFormatoExt.Width,
                    HeightFormato = szFormatoExt.Height,
                    FullPath = path,
                    ShowPath = path
                });

            offset = -20;
            ArrangeFototessera(true);
        }


        #region Events

        private void BAddFoto_Click(object sender, RoutedEventArgs e)
        {
            OpenAddFoto();



        }

        /// <summary>
        /// Shared handler for the per-photo buttons, with the button Tag selecting the action: 0
        /// adds a copy, 1 removes one, 2 drops the photo and 3 opens the crop tool over all photos.
        /// For every tag, the title and the Ordinabile and FotoBordoBianco notifications are
        /// refreshed afterwards.
        /// </summary>
        private void baddmin_Click(object sender, RoutedEventArgs e)
        {

            if (((FrameworkElement)sender).Tag.ToString() == "0")
            {
                PhotoPrint photoPrint = (PhotoPrint)((FrameworkElement)sender).DataContext;
                int numfoto = photoPrint.Copie;
                photoPrint.Copie = numfoto + 1;

            }
            if (((FrameworkElement)sender).Tag.ToString() == "1")
            {

                PhotoPrint photoPrint = (PhotoPrint)((FrameworkElement)sender).DataContext;
                int numfoto = photoPrint.Copie;
                photoPrint.Copie = numfoto - 1;

            }
            if (((FrameworkElement)sender).Tag.ToString() == "2")
            {

                ((FotosVM)this.DataContext).FotoPrint.Remove(((PhotoPrint)((FrameworkElement)sender).DataContext));


            }
            if (((FrameworkElement)sender).Tag.ToString() == "3")
            {


                
                System.Windows.Size originalSizeR = CommonData.Utility.SizeSafe(((PhotoPrint)((FrameworkElement)sender).DataContext).WidthPXReali, ((PhotoPrint)((FrameworkElement)sender).DataContext).HeightPXReali);
                string path = ((PhotoPrint)((FrameworkElement)sender).DataContext).FullPath;

                List<System.Windows.Size> originalSizeList = new List<System.Windows.Size>();

                List<string> pathList = new List<string>();
                List<System.Windows.Rect> initialCrop = new List<System.Windows.Rect>();
                List<System.Windows.Rect> crops = new List<System.Windows.Rect>();


                // Only photos whose file exists and whose pixel area is positive are sent to the
                // crop tool, together with their current crops.
                foreach (PhotoPrint photo in ((FotosVM)this.DataContext).FotoPrint)
                {
                    if (File.Exists(photo.FullPath) && (photo.WidthPXReali * photo.HeightPXReali) > 0)
                    {
                        originalSizeList.Add(CommonData.Utility.SizeSafe(photo.WidthPXReali, photo.HeightPXReali));

                        pathList.Add(photo.FullPath);
                        initialCrop.Add(photo.RCrop);
                    }
                }

                if (pathList.Count > 0)
                {
                        // The clicked photo's ratio and its index in FotoPrint are passed to the
                        // tool, which returns a list of crop rectangles.
                        crops = H5Main.CropFoto(originalSizeList, pathList, ((PhotoPrint)((FrameworkElement)sender).DataContext).RapportoFormato, App.ActiveOrdine.NodoFormato.PixYellow, false, false, false, ((FotosVM)this.DataContext).FotoPrint.IndexOf(((PhotoPrint)((FrameworkElement)sender).DataContext)), initialCrop, false);
                   
                    for (int i = 0; i < crops.Count; i++)
                    {
                        // Only a photo whose crop actually changed gets the new rectangle and
                        // reloads its image.
                        if (((FotosVM)this.DataContext).FotoPrint[i].RCrop != crops[i])
                        {
                            ((FotosVM)this.DataContext).FotoPrint[i].RCrop = crops[i];
                            ((FotosVM)this.DataContext).FotoPrint[i].LoadImage();

                        }
                    }
           

                }
                

            }

            txtTitolo.Text = ((FotosVM)this.DataContext).TotFoto.ToString("N0") + " " + App.ActiveOrdine.Info.Titolo;

            ((FotosVM)this.DataContext).Notifica("Ordinabile");
            ((FotosVM)this.DataContext).Notifica("FotoBordoBianco");
        }

        /// <summary>
        /// Checks out the current page. In plain mode it writes the photo, its crop and a rendered
        /// sheet into the order folder as the order's only file; in book mode it saves the book
        /// page. CarrelloClick is raised only when neither early return is taken.
        /// </summary>
        private void clickCarrello(object sender, RoutedEventArgs e)
        {
            #region foto
            // A photo below the pixel minimum is refused before anything is written.
            if (brdbadquality.IsVisible)
            {
                MessageBox.Show("Questa foto non può essere usata non soddisfa i requisiti di qualità");
                return;
            }
            if (Libro == null)
            {


                // The copy count carries over to the new file only when the order held exactly one
                // file, which is what this method writes.
                int numCopie = 1;
                if (App.ActiveOrdine.Files.Count == 1)
                {
                    numCopie = App.ActiveOrdine.Files[0].NumCopie;
                }
                App.ActiveOrdine.Files.Clear();

                if (((FotosVM)this.DataContext).SelectedPhoto == null)
                {
                    return;
                }


                // The photo is copied under the fixed name "0000" that AddFotoCarrello reloads.
                // The copy is skipped when the selected photo already is that file, as it is after
                // a reload.
                string tobecopy = System.IO.Path.Combine(App.ActiveOrdine.DirectoryBase, "0000");
                if (tobecopy != ((FotosVM)this.DataContext).SelectedPhoto.FullPath)
                {
                    File.Copy(((FotosVM)this.DataContext).SelectedPhoto.FullPath, tobecopy, true);
                }

                // salva info foto
                XmlSerializer serializer = new XmlSerializer(typeof(Thickness));
                // The crop margins are written as XML to info.py, so ArrangeFototessera can
                // restore the same frame later.
                using (StreamWriter fWriter = new StreamWriter(System.IO.Path.Combine(App.ActiveOrdine.DirectoryBase, "info.py")))
                {
                    serializer.Serialize(fWriter, brdCrop.BorderThickness);
                }

                string sheetPath = System.IO.Path.Combine(App.ActiveOrdine.DirectoryBase, "ft001.jpg");
                // The page canvas is rendered to ft001.jpg at 300 DPI; this sheet, not the
                // original photo, becomes the order file.
                RenteTor.DrawManager.CanvasToImageFile(sheetPath, (Canvas)brdCanvas.Child, CommonData.Utility.SizeSafe(brdCanvas.ActualWidth, brdCanvas.Height), CommonData.Utility.SizeSafe(brdCanvas.ActualWidth, brdCanvas.ActualHeight), 0, RenteTor.DrawManager.PageArea.Centro, 300, 0, false, false);



                // Pixel sizes are the canvas size scaled from 96 to 300 DPI; for example, a canvas
                // 480 units wide gives 1500 pixels. AreaCrop covers the whole sheet because the
                // crop is already drawn into it.
                App.ActiveOrdine.Files.Add(

                        new H5FileInfo()
                        {
                            PixelWidth = (brdCanvas.ActualWidth * 300 / 96),
                            PixelHeight = (brdCanvas.ActualHeight * 300 / 96),
                            PixelResizeWidth = (brdCanvas.ActualWidth * 300 / 96),
                            PixelResizeHeight = (brdCanvas.ActualHeight * 300 / 96),
                            PixResize = App.ActiveOrdine.NodoFormato.PixResize,
                            FileName = sheetPath,
                            FileShow = sheetPath,
                            AreaCrop = new System.Windows.Rect(0, 0, 1, 1),
                            NumCopie=numCopie
                        }

                    );
                App.ActiveOrdine.NumeroCopie = 1;



                ((FotosVM)this.DataContext).FotoPrint.Clear();
                ((FotosVM)this.DataContext).Notifica("Ordinabile");
                txtTitolo.Text = "";
            }
            else // foto tessera
            {

                // In book mode the page and its miniatures are saved by saveLibro.
                saveLibro();
            }
            #endregion
            
            if (CarrelloClick != null)
            {
                CarrelloClick(sender, e);
            }
        }

        /// <summary>
        /// Button handler that forwards to clickCarrello, which passes the same sender and
        /// arguments on to CarrelloClick.
        /// </summary>
        private void BAddCarrello_Click(object sender, RoutedEventArgs e)
        {
            clickCarrello(sender,e);


        }

  

        /// <summary>
        /// Asks for confirmation; only on Yes are the photos and title cleared and ChiudiClick
        /// raised, otherwise nothing changes.
        /// </summary>
        private void BChiudi_Click(object sender, RoutedEventArgs e)
        {

            if (MessageBox.Show("Il tuo ordine non sarà aggiunto al carrello continuare?", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                ((FotosVM)this.DataContext).FotoPrint.Clear();
                ((FotosVM)this.DataContext).Notifica("Ordinabile");
                txtTitolo.Text = "";

                if (ChiudiClick != null)
                {
                    ChiudiClick(sender, e);
                }
            }
        }

        /// <summary>
        /// Runs on every show and hide. Hiding clears the page canvas, while showing either starts
        /// a new selection or reloads from the order folder, and then refreshes the recommended
        /// format.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // In book mode the canvas is kept while visible, so the elements placed by
                // InitComposer survive; in plain mode it is cleared every time.
                if (Libro == null || !this.IsVisible)
                {
                    ((Canvas)brdCanvas.Child).Children.Clear();
                }

                grdFoto.Visibility = System.Windows.Visibility.Hidden;

                if (this.IsVisible)
                {
                    // An order with no files starts with the picker, queued so the control
                    // finishes becoming visible first.
                    if (App.ActiveOrdine.Files.Count == 0)
                    {
                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
                        {
                            OpenAddFoto();

                        }));
                    }
                    else
                    {
                        ((FotosVM)this.DataContext).FotoPrint.Clear();
                        ((FotosVM)this.DataContext).Notifica("Ordinabile");
                        txtTitolo.Text = "";

                        GLoad.Visibility = System.Windows.Visibility.Collapsed;
                        BLoad.Visibility = System.Windows.Visibility.Visible;

                        txtTitolo.Text = App.ActiveOrdine.Info.Titolo;
                        FotoLoadedCarrello = App.ActiveOrdine.Files;

                        inizio = 0;
                        fine = FotoLoadedCarrello.Count;

                        pgFoto.Text = "";

                        Mouse.OverrideCursor = Cursors.Wait;

                        listPhoto.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
                        {
                            AddFotoCarrello();

                        }));
                    }

                    // The format list is loaded on first use because the lookup below reads
                    // AllFormati.
                    if (App.storeViewModel.AllFormati == null)
                    {
                        App.storeViewModel.LoadFormati(false, false);
                    }

                    // The suffix is removed from the previous recommendation first, so showing the
                    // control again does not add it twice.
                    if (FormatoMigliore != null)
                    {
                        FormatoMigliore.Nome = FormatoMigliore.Nome.Replace(" (Consigliato)", "");
                    }

                    if (App.ActiveOrdine.NodoFormato == null)
                    {
                        App.ActiveOrdine.NodoFormato = App.Listino.GetNodoByFormato(App.ActiveOrdine.IDFormato);
                    }

                    // LinkFormati maps the order's format to a recommended one. If that format is
                    // found in AllFormati its name gets the suffix; otherwise FormatoMigliore
                    // becomes null.
                    if (App.LinkFormati.ContainsKey(App.ActiveOrdine.NodoFormato.Formato))
                    {
                        FormatoMigliore = App.storeViewModel.AllFormati.Where(x => x.NodoFormato.Formato == App.LinkFormati[App.ActiveOrdine.NodoFormato.Formato]).FirstOrDefault();
                        if (FormatoMigliore != null)
                        {
                            FormatoMigliore.Nome += " (Consigliato)";
                        }
                    }
                }
            }
        }

        private void listPhoto_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }



        #endregion 

        /// <summary>
        /// Salva la pagina composta nel libro e crea le miniature.
        /// </summary>
        private void saveLibro()
        {
            // The miniature folder lives under the order directory and is created before the
            // miniature file is written.
            string miniatureFolder = Path.Combine(App.ActiveOrdine.DirectoryBase, "Miniature");

            // The page is marked complete, and its miniature is captured between
            // BeginFinalizeElements and EndFinalizeElements.
            Manager.BeginFinalizeElements("Fototessera", null);
            Libro.Pagine[0].PageStato = IStatoPage.completa;

            // The size in screen units comes from the page surface in centimetres as width * 96 /
            // 2.54, so 10 cm gives about 377.95. The mask is included only while it is visible,
            // and a monochrome effect is added when the book is black and white.
            mnmanager.SetMiniatura(0, (Canvas)brdCanvas.Child, Miniatura.ITipoMiniatura.Fototessera,
                CommonData.Utility.SizeSafe(Libro.Pagine[0].Modello.SuperficieCM.Width * DPIBase / 2.54, Libro.Pagine[0].Modello.SuperficieCM.Height * DPIBase / 2.54),
                Libro.Pagine[0].DesMese, ModePage.Singola,
                new List<FrameworkElement>() { maskCopertina.IsVisible ? maskCopertina : null },
                Libro.Property.IsBlackWhite ? new Monocromatico() : null);
            Manager.EndFinalizeElements();

            // The canvas content is stored as XAML on the page together with its rendered size.
            string xaml = System.Windows.Markup.XamlWriter.Save((Canvas)brdCanvas.Child);
            Libro.Pagine[0].XAML = xaml;
            Libro.Pagine[0].Width = CommonData.Utility.DimSafe(brdCanvas.ActualWidth);
            Libro.Pagine[0].Height = CommonData.Utility.DimSafe(brdCanvas.ActualHeight);

            if (!Directory.Exists(miniatureFolder))
            {
                Directory.CreateDirectory(miniatureFolder);
            }
            mnmanager.SaveIntoFile(Path.Combine(miniatureFolder, "_min.xps"));

            LibroManager.SaveXML(App.ActiveOrdine.FileLibro.FileName, Libro);

            // mantiene le revisioni precedenti del libro
            string fileBase = App.ActiveOrdine.FileLibro.FileName.Replace(".xml", "");
            // Revision copies shift up one step, starting from the highest so nothing is
            // overwritten before it has been copied: rev2 goes to rev3, then rev1 goes to rev2.
            // For book.xml the copies are bookrev2.xml and bookrev3.xml, and a source that does
            // not exist is skipped.
            for (int rev = 3; rev > 1; rev--)
            {
                string fileRev = fileBase + "rev" + rev.ToString() + ".xml";
                string filePrev = fileBase + "rev" + (rev - 1).ToString() + ".xml";
                if (File.Exists(filePrev))
                {
                    new FileInfo(filePrev).CopyTo(fileRev, true);
                }
            }

            // Format data for the cover miniature is looked up from the book's format id and the
            // order index.
            ProductInfo formato = App.storeViewModel.GetFormato(SilverFormatiFallBack.GetIDFormato(Libro.Formato), App.ActiveOrdine.Info.Index);
            CreaMiniaturaCopertina(formato, miniatureFolder);

            // The order's flags are updated to match the saved book, and the cover miniature path
            // points at the image that CreaMiniaturaCopertina has just written.
            App.ActiveOrdine.PathMiniaturaCopertina = App.ActiveOrdine.PathImmagineCopertina;
            App.ActiveOrdine.Modificato = true;
            App.ActiveOrdine.VisibileInLista = false;
            App.ActiveOrdine.NumeroPagineLibro = Libro.PagineCompilate;
            App.ActiveOrdine.NumeroPagineCompilate = Libro.NumeroPagineCompilate();
            App.ActiveOrdine.IsCopertinaCompilata = Libro.IsCopertinaCompilata;
            App.ActiveOrdine.CopertinaPresenteCompilata = Libro.CopertinaPresenteCompilata();
        }

        /// <summary>
        /// Crea le immagini della copertina a partire dalla prima miniatura
        /// </summary>
        private void CreaMiniaturaCopertina(ProductInfo info, string MiniatureFolder)
        {
            // The first miniature must be a BitmapImage, or the cast below fails.
            Image imgMiniatura = new Image();
            imgMiniatura.Source = mnmanager.MiniaturaImage(0);
            BitmapImage bmp = (BitmapImage)imgMiniatura.Source;
            System.Windows.Size sizeMiniatura = CommonData.Utility.SizeSafe(bmp.PixelWidth, bmp.PixelHeight);

            Canvas cvs = new Canvas();

            // Two outline borders each cover half the miniature width, and the right one is placed
            // at that half. For example, with an 800 pixel miniature both are 400 wide and the
            // right one starts at 400.
            Border brdSinistra = new Border() { BorderBrush = new SolidColorBrush(Colors.DimGray), BorderThickness = new Thickness(2) };
            brdSinistra.Width = CommonData.Utility.DimSafe(bmp.PixelWidth / 2);
            brdSinistra.Height = CommonData.Utility.DimSafe(bmp.PixelHeight);
            brdSinistra.InvalidateArrange();
            brdSinistra.UpdateLayout();

            Border brdDestra = new Border() { BorderBrush = new SolidColorBrush(Colors.DimGray), BorderThickness = new Thickness(0, 2, 2, 2) };
            brdDestra.Width = CommonData.Utility.DimSafe(bmp.PixelWidth / 2);
            brdDestra.Height = CommonData.Utility.DimSafe(bmp.PixelHeight);
            Canvas.SetLeft(brdDestra, brdDestra.Width);
            brdDestra.InvalidateArrange();
            brdDestra.UpdateLayout();

            cvs.Children.Add(imgMiniatura);
            // The full miniature, without outlines, is written to the order's cover image path.
            RenteTor.DrawManager.CanvasToImageFile(App.ActiveOrdine.PathImmagineCopertina, cvs, sizeMiniatura, sizeMiniatura, 0, RenteTor.DrawManager.PageArea.Centro, DPIBase, 0, false, false);

            string pathAnteriore = Path.Combine(MiniatureFolder, "COPA.jpg");
            string pathPosteriore = Path.Combine(MiniatureFolder, "COPP.jpg");

            // For fixed covers with no spine width, the front and back are each drawn from the
            // full miniature with a full-width outline; with a spine, the front comes from the
            // right half and the back from the left half.
            if (Libro.Property.TipoCopertina.ToLower() == "fixed")
            {
                if (Libro.Copertina.DorsoCM.Width == 0f)
                {
                    cvs.Children.Add(brdSinistra);
                    brdSinistra.Width = CommonData.Utility.DimSafe(bmp.PixelWidth);
                    RenteTor.DrawManager.CanvasToImageFile(pathAnteriore, cvs, sizeMiniatura, sizeMiniatura, 0, RenteTor.DrawManager.PageArea.Centro, DPIBase, 0, false, false);

                    cvs.Children.Remove(brdSinistra);
                    brdDestra.Width = CommonData.Utility.DimSafe(bmp.PixelWidth);
                    cvs.Children.Add(brdDestra);
                    Canvas.SetLeft(brdDestra, brdDestra.Width);
                    brdDestra.Width = CommonData.Utility.DimSafe(bmp.PixelWidth);
                    RenteTor.DrawManager.CanvasToImageFile(pathPosteriore, cvs, sizeMiniatura, sizeMiniatura, 0, RenteTor.DrawManager.PageArea.Centro, DPIBase, 0, false, false);
                    return;
                }

                cvs.Children.Add(brdSinistra);
                cvs.Children.Add(brdDestra);
                RenteTor.DrawManager.CanvasToImageFile(pathAnteriore, cvs, sizeMiniatura, sizeMiniatura, 0, RenteTor.DrawManager.PageArea.Destra, DPIBase, 0, false, false);
                RenteTor.DrawManager.CanvasToImageFile(pathPosteriore, cvs, sizeMiniatura, sizeMiniatura, 0, RenteTor.DrawManager.PageArea.Sinistra, DPIBase, 0, false, false);
                return;
            }

            // Other covers are split in the same way only for multi-page products that are neither
            // calendars nor tagged Photocard; anything else gets only a front image taken from the
            // center and no back image.
            bool isPhotocard = info.Tags.Contains("Photocard");
            if (Libro.pagineObbligatorie > 1 && !Libro.IsCalendario && !isPhotocard)
            {
                cvs.Children.Add(brdSinistra);
                cvs.Children.Add(brdDestra);
                RenteTor.DrawManager.CanvasToImageFile(pathAnteriore, cvs, sizeMiniatura, sizeMiniatura, 0, RenteTor.DrawManager.PageArea.Destra, DPIBase, 0, false, false);
                RenteTor.DrawManager.CanvasToImageFile(pathPosteriore, cvs, sizeMiniatura, sizeMiniatura, 0, RenteTor.DrawManager.PageArea.Sinistra, DPIBase, 0, false, false);
                return;
            }

            RenteTor.DrawManager.CanvasToImageFile(pathAnteriore, cvs, sizeMiniatura, sizeMiniatura, 0, RenteTor.DrawManager.PageArea.Centro, DPIBase, 0, false, false);
        }

        /// <summary>
        /// Prepares book mode: it creates the book for the order's format, sizes the canvas to the
        /// first page, loads the first lock graphic as a mask and starts fetching the layout. Until
        /// it runs, Libro stays null and the control works in plain mode. It dereferences the
        /// locked element and at least one lock graphic.
        /// </summary>
        public void InitComposer()
        {
            if (App.ActiveOrdine.NodoFormato == null)
            {
                App.ActiveOrdine.NodoFormato = App.Listino.GetNodoByFormato(App.ActiveOrdine.IDFormato);

            }

            Libro = LibroManager.CreateLibro(App.Listino, App.ActiveOrdine.IDFormato, App.IsBrivobex, App.ActiveOrdine.RuotaMisure, App.ActiveOrdine.Copertina, null);

            foreach (PageBase pag in Libro.Pagine)
            {
                // Each page gets a new GUID as its name.
                pag.NomePagina = Guid.NewGuid().ToString();
            }





            string des = ".Calendario";

            // The canvas size is the first page's surface converted from centimetres at 96 DPI;
            // the last page's size is used as the resize size for the miniatures.
            brdCanvas.Width = CommonData.Utility.DimSafe(Libro.Pagine[0].Modello.SuperficieCM.Width * DPIBase / 2.54);
            brdCanvas.Height = CommonData.Utility.DimSafe(Libro.Pagine[0].Modello.SuperficieCM.Height * DPIBase / 2.54);

            System.Windows.Size sizeImportantePagina = CommonData.Utility.SizeSafe(brdCanvas.Width, brdCanvas.Height);
            System.Windows.Size resizeImportantePagina = CommonData.Utility.SizeSafe(Libro.Pagine[Libro.Pagine.Count - 1].Modello.SuperficieCM.Width * DPIBase / 2.54, Libro.Pagine[Libro.Pagine.Count - 1].Modello.SuperficieCM.Height * DPIBase / 2.54);

            #region crea miniatura
            // One empty miniature is prepared per page, all drawn from the page canvas.
            mnmanager.LoadMiniatureVuote(Libro.Pagine.Count, (Canvas)brdCanvas.Child, new string[] { Libro.Pagine.Count.ToString() + des }, sizeImportantePagina, resizeImportantePagina);
            #endregion

            BFronteRetro.Visibility = System.Windows.Visibility.Visible;


            // The lock model is shared through App and created once, then loaded with the graphics
            // of the locked element's category.
            if(App.graficheLockModel==null)
            {
                App.graficheLockModel=new TorvoLin.ViewModel.GraficheLockModel();
            }
            App.graficheLockModel.SetDataImage("ModelsSilver" + NodoManager.Separatore + Libro.Property.ElementoBloccato.GraficheCategory, 0, 0);

           

		


            // The element manager is created once and reused; when first created it is bound to
            // the canvas and all its elements and layout are cleared.
            if (Manager == null)
            {
                Manager = new ElementManager(TipiComposizione.Layout);
                ElementManager.PathActiveOrdine = App.ActiveOrdine.DirectoryBase;
                Manager.CVSParent = (Canvas)brdCanvas.Child;
                Manager.EliminaAllElementi(true);

                Manager.ResetLayOut(false, false);
            }

            FileDownloadInfo ff = new FileDownloadInfo();
            // The first lock graphic becomes the mask over the page; RetroFronte_Click later
            // switches between it and the second one.
            ff.NomeFile = Path.Combine(FileTypeInfo.GetDirectory(App.graficheLockModel.GraficheLockImage[0].GraficaInfo.TipoFile, TipoFileDownload.ImagesGrafiche), App.graficheLockModel.GraficheLockImage[0].GraficaInfo.NomeFile);
            ff.TipoFile = SyncFileType.image;

                 Loader.SetSource(maskCopertina, ff );
            maskCopertina.InvalidateMeasure();
            maskCopertina.InvalidateArrange();

            maskCopertina.Visibility = System.Windows.Visibility.Visible;

            // scarica layout 
            ScaricaLayout(App.graficheLockModel.GraficheLockImage[0].LayoutInfo);



            // save id grafica brivobex
            Libro.Pagine[0].IDGraficaBRIVOBEXTop= App.graficheLockModel.GraficheLockImage[0].IDGrafica;
        }

        /// <summary>
        /// Finds the layout file in the graphics folder and loads it, downloading it first if it is
        /// not on disk. The work runs on a separate task, so the caller returns before the layout
        /// reaches the canvas.
        /// </summary>
        public void ScaricaLayout(CommonData.FileDownloadInfo layout)
        {
            System.Threading.Tasks.Task t = new System.Threading.Tasks.Task(() =>
            {


                    string DirFile = System.IO.Path.Combine(new string[] { FileTypeInfo.GetDirectory(layout.TipoFile, TipoFileDownload.ImagesGrafiche) });
                    DirFile = System.IO.Path.Combine(DirFile, layout.NomeFile);

             
                    if (!File.Exists(DirFile))
                    {
                        try
                        {
                            // Download errors are only traced, and the layout then is not loaded.
                            App.ScaricaFile(new FileDownloadInfo() { NomeFile = DirFile, IDFile = layout.IDFile, TipoFile = layout.TipoFile }, DirFile, Download_DownloadComplete);
                        }
                        catch (Exception ec)
                        {
                            System.Diagnostics.Trace.TraceError("Errore download listino: " + ec.Message);
                            System.Diagnostics.Trace.WriteLine(ec);
                        }
                    }
                    else
                    {
                        // When the file is already on disk it is loaded straight from this task's
                        // thread.
                        caricalayoutsync(DirFile);
                    }

                });
            t.Start();
        }

        /// <summary>
        /// Download completion callback: it unsubscribes itself from App.Download so it runs only
        /// once, then loads the downloaded file, swallowing any error.
        /// </summary>
        void Download_DownloadComplete(object sender, FileTransfer.Download.DownloadFileCompleteEventArgs e)
        {
           
            try
            {
                App.Download.DownloadComplete-=Download_DownloadComplete;
                caricalayoutsync(e.DownloadedFile.NomeFile);
            }
            catch (Exception)
            {
                
            }
        }
        /// <summary>
        /// Reads the layout folder and picks the layout for the file on the calling thread, then
        /// applies it through the dispatcher because the manager and canvas belong to the UI
        /// thread. Nothing happens when no layout matches the file.
        /// </summary>
        void caricalayoutsync(string NomeFile)
        {
            LayOutManager LayOutMgr = new LayOutManager();

            LayOutMgr.LoadDataFromPath(System.IO.Path.GetDirectoryName(NomeFile));

            // carica il layout
            CalroBex.LayoutElement.LY selLayout = LayOutMgr.GetFromPath(NomeFile);
            if (selLayout != null)
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {

                    // The layout is reset first; then the graphic is drawn at the canvas's current
                    // size and the placeholders are filled with images.
                    Manager.ResetLayOut(false, false);
                    selLayout.CaricaGrafica(Manager, CommonData.Utility.SizeSafe(brdCanvas.ActualWidth, brdCanvas.ActualHeight));
                    Manager.LoadImgToSegnaposto(false);

                }));
            }
        }

        /// <summary>
        /// Crea la grafica fototessera
        /// </summary>
        private void CreaFotoTessera()
        {
            // In plain mode the manager is created here when needed and bound to the page canvas.
            if (Manager == null)
            {
                Manager = new ElementManager(TipiComposizione.Layout);
                ElementManager.PathActiveOrdine = App.ActiveOrdine.DirectoryBase;
                Manager.CVSParent = (Canvas)brdCanvas.Child;
            }

            // The canvas is emptied in plain mode before the new grid is built.
            if (Libro == null)
            {
                ((Canvas)brdCanvas.Child).Children.Clear();
            }
            
            // Fixed slot size and paddings, in screen units.
            double w = 132.28346456692913;
            double h = 170.07874015748033;
            double paddingtop=75.59055118110236;
            double paddingleft=37.79527559055118;

            // The area left after the paddings is divided into two columns and three rows.
            double spaziow = (brdCanvas.ActualWidth - paddingtop) / 2;
            double spazioh = (brdCanvas.ActualHeight - paddingleft) / 3;



            // Each of the six cells gets an image element of the selected photo and a placeholder
            // centered in the cell, at x = paddingtop / 2 + j * spaziow + (spaziow - w) / 2. For
            // example, on a canvas 480 wide spaziow is about 202.2, so the two columns start at
            // about 72.8 and 275.0.
            for (int i = 0; i < 3; i++)
            {

                for (int j = 0; j < 2; j++)
                {
                    // The new elements are appended to ls, so later crop changes reach them.
                    ls.Add( Manager.AggiungiElemento( ((FotosVM)this.DataContext).SelectedPhoto.FullPath,new Point(100,100), ZentazoElementType.Image, ""));
                    Manager.AggiungiSegnaposto(new Point(paddingtop / 2 + j * spaziow + (spaziow - w) / 2, paddingleft / 2 + i * spazioh + (spazioh - h) / 2), CommonData.Utility.SizeSafe(w, h));
                }
            }



            // Placeholders are filled with the elements, then the selection is cleared and every
            // swap control is hidden, so no copy appears selected or editable.
            Manager.LoadImgToSegnaposto(false);
            if (Manager.SelectedElement != null && Manager.SelectedElement.Count >= 1)
            {
                Manager.SelectedElement[0].IsSelected = false;

            }

            foreach (ZentazoElement hh in ls)
            {
                hh.GetImgSwap().Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Fills the locked layout in book mode. When the locked element sets both MaxFoto and
        /// RepeatFoto, all image elements are removed and MaxFoto * RepeatFoto copies of the first
        /// photo are added, for example 2 * 3 = 6. The copies are added only if the manager counts
        /// no photos after clearing, and ls is rebuilt to hold them.
        /// </summary>
        private void ElaboraLayout()
        {
            if (Libro.Property.ElementoBloccato != null && Libro.Property.ElementoBloccato.MaxFoto != 0 && Libro.Property.ElementoBloccato.RepeatFoto != 0)
            {
                Manager.EliminaAllZentazoElement();
                ls.Clear();

                if (Manager.CountFoto(false).Count == 0)
                {
                    for (int i = 0; i < Libro.Property.ElementoBloccato.MaxFoto; i++)
                    {
                        for (int r = 0; r < Libro.Property.ElementoBloccato.RepeatFoto; r++)
                        {
                            ls.Add(Manager.AggiungiElemento(((FotosVM)this.DataContext).FotoPrint[0].FullPath, new Point(20, 20), ZentazoElementType.Image, "", true));

                        }
                    }
                    Manager.LoadImgToSegnaposto(false);

                }



            }
        }





        /// <summary>
        /// Applies margins l, t, r, b in display units with no quality check. Negatives are clamped
        /// to 0, the two fraction rectangles are updated, and the corner handles and the inner
        /// outline move to match. It returns false only if applying the values throws.
        /// </summary>
        private bool RefreshCrop(double l, double t, double r, double b)
        {
            
            l = Math.Max(l, 0);
            r = Math.Max(r, 0);
            t = Math.Max(t, 0);
            b = Math.Max(b, 0);

            // Each margin is divided by the frame's size on its axis; for example, a left margin
            // of 87.5 on a frame 420 wide gives about 0.208.
            Rect ToResult = new Rect(l / brdCrop.Width, t / brdCrop.Height, r / brdCrop.Width, b / brdCrop.Height);

            _Result = ToResult;
            // This converts the margin fractions into a crop rect. The origin is the left and top
            // fraction; Width and Height hold the right and bottom edges (1 minus the right or
            // bottom fraction), as the readers of RectCrop expect. For example, margins 0.1, 0, 0.2,
            // 0 give a Rect of (0.1, 0, 0.8, 1).
            _ResultOK = new Rect(_Result.Left, _Result.Top, 1 - _Result.Width, 1 - _Result.Height);

            try
            {
                     brdCrop.BorderThickness = new Thickness(l, t, r, b);

                     // The handles sit 10 units outside each corner of the crop, shifted by the
                     // margins, with the bottom ones using offset instead of -10. After that, the
                     // inner outline gets a 1 unit line only on the sides whose margin rounds
                     // above zero.
                     TopLeft.Margin = new Thickness(-10 + brdCrop.BorderThickness.Left, -10 + brdCrop.BorderThickness.Top, 0, 0);
                     TopRight.Margin = new Thickness(0, -10 + brdCrop.BorderThickness.Top, -10 + brdCrop.BorderThickness.Right, 0);
                     BottomLeft.Margin = new Thickness(-10 + brdCrop.BorderThickness.Left, 0, 0, offset + brdCrop.BorderThickness.Bottom);
                     BottomRight.Margin = new Thickness(0, 0, -10 + brdCrop.BorderThickness.Right, offset + brdCrop.BorderThickness.Bottom);
                     ((Border)brdCrop.Child).BorderThickness = new Thickness(Math.Round(brdCrop.BorderThickness.Left) > 0 ? 1 : 0, Math.Round(brdCrop.BorderThickness.Top) > 0 ? 1 : 0, Math.Round(brdCrop.BorderThickness.Right) > 0 ? 1 : 0, Math.Round(brdCrop.BorderThickness.Bottom) > 0 ? 1 : 0);

                 return true;
            }
            catch
            {
                return false;
            }



        }


        /// <summary>
        /// Performs the same update as RefreshCrop, but first checks that the crop still keeps at
        /// least mpx pixels of the original photo. If it does not, nothing changes, the quality
        /// hint is shown and the method returns false.
        /// </summary>
        private bool RefreshCropResize(double l, double t, double r, double b)
        {
            l = Math.Max(l, 0);
            r = Math.Max(r, 0);
            t = Math.Max(t, 0);
            b = Math.Max(b, 0);

            Rect ToResult = new Rect(l / brdCrop.Width, t / brdCrop.Height, r / brdCrop.Width, b / brdCrop.Height);

            // The pixels left on each axis are the original size minus both margin fractions of
            // it, truncated. For example, a photo 1000 pixels wide with fractions 0.25 and 0.15
            // leaves wt = 600.
            double wt = (int)(originalSize.Width - (originalSize.Width * ToResult.Left + originalSize.Width * ToResult.Width));

            double ht = (int)(originalSize.Height - (originalSize.Height * ToResult.Top + originalSize.Height * ToResult.Height));

            // The hint is shown only when the whole-photo warning is not already visible.
            if (((int)(wt * ht)) < mpx)
            {

                if (!brdbadquality.IsVisible)
                {
                    brdquality.Visibility = System.Windows.Visibility.Visible;
                }
                return false;
            }


            // A passing check hides the hint again before the margins are applied.
            brdquality.Visibility = System.Windows.Visibility.Collapsed;


            _Result = ToResult;
            _ResultOK = new Rect(_Result.Left, _Result.Top, 1 - _Result.Width, 1 - _Result.Height);


            brdCrop.BorderThickness = new Thickness(l, t, r, b);

            TopLeft.Margin = new Thickness(-10 + brdCrop.BorderThickness.Left, -10 + brdCrop.BorderThickness.Top, 0, 0);
            TopRight.Margin = new Thickness(0, -10 + brdCrop.BorderThickness.Top, -10 + brdCrop.BorderThickness.Right, 0);
            BottomLeft.Margin = new Thickness(-10 + brdCrop.BorderThickness.Left, 0, 0, offset + brdCrop.BorderThickness.Bottom);
            BottomRight.Margin = new Thickness(0, 0, -10 + brdCrop.BorderThickness.Right, offset + brdCrop.BorderThickness.Bottom);
            ((Border)brdCrop.Child).BorderThickness = new Thickness(Math.Round(brdCrop.BorderThickness.Left) > 0 ? 1 : 0, Math.Round(brdCrop.BorderThickness.Top) > 0 ? 1 : 0, Math.Round(brdCrop.BorderThickness.Right) > 0 ? 1 : 0, Math.Round(brdCrop.BorderThickness.Bottom) > 0 ? 1 : 0);

            return true;

        }

        /// <summary>
        /// Saves a copy of the selected photo turned 90 degrees clockwise under
        /// Service\FotoRuotate\&lt;angle&gt; in the order folder and returns its path. A copy
        /// already at that path is reused without being rotated again.
        /// </summary>
        private string RotateAndSaveImage()
        {
            string path = ((FotosVM)this.DataContext).SelectedPhoto.FullPath;
            FileInfo finf = new FileInfo(path);
            // The path is split on backslashes, Windows style, to get the parent folder name and
            // the file name.
            string[] sp = finf.FullName.Split('\\');
            // The angle starts at 90 and adds the parent folder's name when it parses as a number,
            // so rotating a copy that already sits in a "90" folder gives 180; a non-numeric
            // folder adds 0.
            int alfa = 90;
            if(sp.Length>2)
            {
                for (int i = sp.Length-2; i <sp.Length-1; i++)
                {
                    int t = 0;
                    int.TryParse(sp[i], out t);
                    alfa +=t ;
                }
            }

            // The angle wraps once past 360, so a copy in the "270" folder goes to 0.
            if(alfa>=360)
            {
                alfa -=360;
            }
            

            path = System.IO.Path.Combine(App.ActiveOrdine.DirectoryBase, "Service");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            path = System.IO.Path.Combine(path, "FotoRuotate");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            path = System.IO.Path.Combine(path, alfa.ToString());
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            // The file keeps its original name inside the angle folder.
            path = System.IO.Path.Combine(path, sp[sp.Length-1]);

            if (!File.Exists(path))
            {
                using (System.Drawing.Image img = System.Drawing.Image.FromFile(((FotosVM)this.DataContext).SelectedPhoto.FullPath))
                {
                    // The save format follows the extension; anything other than png, gif, tif or
                    // tiff is saved as JPEG.
                    System.Drawing.Imaging.ImageFormat format = System.Drawing.Imaging.ImageFormat.Jpeg;

                    if ((System.IO.Path.GetExtension(path).ToLower() == ".png"))
                    {
                        format = System.Drawing.Imaging.ImageFormat.Png;
                    }
                    if ((System.IO.Path.GetExtension(path).ToLower() == ".gif"))
                    {
                        format = System.Drawing.Imaging.ImageFormat.Gif;
                    }
                    if ((System.IO.Path.GetExtension(path).ToLower() == ".tif"))
                    {
                        format = System.Drawing.Imaging.ImageFormat.Tiff;
                    }
                    if ((System.IO.Path.GetExtension(path).ToLower() == ".tiff"))
                    {
                        format = System.Drawing.Imaging.ImageFormat.Tiff;
                    }
                    // The rotation applies to the image loaded from the selected photo, which may
                    // itself be a rotated copy, so repeated clicks add up.
                    img.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);

                    img.Save(path, format);
                }

            }

            return path;

        }

        /// <summary>
        /// Replaces the photo with its rotated copy, reads the new pixel size and lays out the crop
        /// screen again, which recenters the frame.
        /// </summary>
        private void RuotaFoto_Click(object sender, RoutedEventArgs e)
        {
            string path=RotateAndSaveImage();
            originalSize = FolderBrowser.ImageHelper.GetDimensions(path, 0);
            szFormatoExt = ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float)ratio, 1), 0, 0, true);

            ((FotosVM)this.DataContext).FotoPrint.Clear();
            ((FotosVM)this.DataContext).FotoPrint.Add(new
                PhotoPrint()
                {
                    WidthFormato = szFormatoExt.Width,
                    HeightFormato = szFormatoExt.Height,
                    FullPath = path,
                    ShowPath = path
                });

            ArrangeFototessera();
        }

        /// <summary>
        /// Switches the page mask between the first and second lock graphics, so two lock graphics
        /// must exist. The button Tag holds the label of the next action: a Tag containing "retro"
        /// shows the back and then switches to the front label.
        /// </summary>
        private void RetroFronte_Click(object sender, RoutedEventArgs e)
        {
            FileDownloadInfo ff = new FileDownloadInfo();

            if (BFronteRetro.Tag.ToString().ToLower().Contains("retro"))
            {
                ff.NomeFile = Path.Combine(FileTypeInfo.GetDirectory(App.graficheLockModel.GraficheLockImage[1].GraficaInfo.TipoFile, TipoFileDownload.ImagesGrafiche), App.graficheLockModel.GraficheLockImage[1].GraficaInfo.NomeFile);
                ff.TipoFile = SyncFileType.image;
                BFronteRetro.Tag = "Mostra il fronte";

            }
            else
            {
                ff.NomeFile = Path.Combine(FileTypeInfo.GetDirectory(App.graficheLockModel.GraficheLockImage[0].GraficaInfo.TipoFile, TipoFileDownload.ImagesGrafiche), App.graficheLockModel.GraficheLockImage[0].GraficaInfo.NomeFile);
                ff.TipoFile = SyncFileType.image;
                BFronteRetro.Tag="Mostra il retro";
            }

            Loader.SetSource(maskCopertina,ff);
            maskCopertina.InvalidateMeasure();
            maskCopertina.InvalidateArrange();
            maskCopertina.Visibility = System.Windows.Visibility.Visible;


        }

        

        #region crop
        /// <summary>
        /// A double-click on a photo opens the single-photo crop tool and stores the result in its
        /// RCrop; nothing happens when App.IsBrivobex is set.
        /// </summary>
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {

                System.Windows.Size originalSizeR = CommonData.Utility.SizeSafe(((PhotoPrint)((FrameworkElement)sender).DataContext).WidthPXReali, ((PhotoPrint)((FrameworkElement)sender).DataContext).HeightPXReali);
                string path = ((PhotoPrint)((FrameworkElement)sender).DataContext).FullPath;

                if (!App.IsBrivobex)
                {
                    ((PhotoPrint)((FrameworkElement)sender).DataContext).RCrop = H5Main.CropFoto(originalSizeR, path, ((PhotoPrint)((FrameworkElement)sender).DataContext).RapportoFormato, App.ActiveOrdine.NodoFormato.PixYellow,false,true, true);
                }

            }
        }



        /// <summary>
        /// Starts panning the crop frame: the sender captures the mouse so moves outside it still
        /// arrive, and the start point is taken relative to brInquadra.
        /// </summary>
        private void brdShow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            brdCrop.Cursor = App.openHand;
            Mouse.Capture(sender as UIElement);
            startPoint = e.GetPosition(brInquadra);

        }

        /// <summary>
        /// Ends the pan by releasing capture, which also stops the move handler from acting.
        /// </summary>
        private void brdShow_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            brdCrop.Cursor = Cursors.Arrow;
            Mouse.Capture(null);
        }

        /// <summary>
        /// While captured, moves the frame by the mouse delta without changing its size; on each
        /// axis the delta is added to one margin and subtracted from the opposite one.
        /// </summary>
        private void brdShow_MouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.Captured == sender)
            {
                Point p = e.GetPosition(brInquadra);

                double varX = p.X - startPoint.X;
                double varY = p.Y - startPoint.Y;

                double l = brdCrop.BorderThickness.Left;
                double r = brdCrop.BorderThickness.Right;

                double t = brdCrop.BorderThickness.Top;
                double b = brdCrop.BorderThickness.Bottom;

                // The start point is updated at once, so the next event measures from here.
                startPoint = e.GetPosition(brInquadra);

                // A step on an axis is dropped if it would push the shrinking margin below zero.
                // For example, with left 30 and right 10, a move of +15 is ignored, while +8 gives
                // left 38 and right 2.
                if (varX > 0)
                {
                    if (r - varX >= 0)
                    {
                        r = (r - varX);
                        l = (l + varX);
                    }
                }
                else
                {
                    if ((l + varX) >= 0)
                    {
                        r = (r - varX);
                        l = (l + varX);
                    }

                }


                if (varY > 0)
                {
                    if (b - varY >= 0)
                    {
                        b = b - varY;
                        t = t + varY;
                    }
                }
                else
                {
                    if ((t + varY) >= 0)
                    {
                        b = b - varY;
                        t = t + varY;
                    }
                }

                // Uses RefreshCrop without the pixel check because panning keeps the crop size
                // unchanged.
                RefreshCrop(l, t, r, b);
            }
        }

        /// <summary>
        /// Resizes from the top-left corner while keeping the frame ratio. The horizontal delta
        /// moves the left margin, and the top margin by delta / ratio; then the vertical delta
        /// moves the top margin, and the left margin by delta * ratio. The handler acts only while
        /// this handle holds mouse capture.
        /// </summary>
        private void TopLeft_MouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.Captured == sender)
            {
                Point p = e.GetPosition(brInquadra);


                // Deltas are rounded to whole units.
                double varX =Math.Round(p.X - startPoint.X,0);
                double varY = Math.Round(p.Y - startPoint.Y,0);




                startPoint = e.GetPosition(brInquadra);

                double l = brdCrop.BorderThickness.Left;
                double r = brdCrop.BorderThickness.Right;
                double t = brdCrop.BorderThickness.Top;
                double b = brdCrop.BorderThickness.Bottom;

                // With ratio 0.7778, a horizontal step of 7 adds 7 to the left margin and 9 to the
                // top; a vertical step of 9 then adds 9 to the top and 7 to the left.
                l = l + varX;
                // Any negative margin abandons the rest of this step.
                if (l < 0)
                {
                    return;
                }
                if (ratio != 0)
                {
                    t = t + varX / ratio;
                }
                if (t < 0)
                {
                    return;
                }
                // If the first pass fails the pixel check, the vertical pass is skipped as well.
                bool isOK = RefreshCropResize(l, t, r, b);
                if (!isOK)
                {
                    return;
                }



                // The second pass starts from the margins that the first pass actually applied.
                l = brdCrop.BorderThickness.Left;
                r = brdCrop.BorderThickness.Right;
                t = brdCrop.BorderThickness.Top;
                b = brdCrop.BorderThickness.Bottom;

                t = t + varY;
                if (t < 0)
                {
                    return;
                }
                if (ratio != 0)
                {
                    l = l + varY * ratio;
                }
                if (l < 0)
                {
                    return;
                }
                l = Math.Max(l, 0);
                RefreshCropResize(l, t, r, b);
            }
        }

        /// <summary>
        /// Mirror of the top-left resize for the right edge; the horizontal delta is negated
        /// because dragging right shrinks the right margin.
        /// </summary>
        private void TopRight_MouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.Captured == sender)
            {
                Point p = e.GetPosition(brInquadra);

                double varX = Math.Round(p.X - startPoint.X,0) * -1;
                double varY = Math.Round(p.Y - startPoint.Y,0);


                startPoint = e.GetPosition(brInquadra);

                double l = brdCrop.BorderThickness.Left;
                double r = brdCrop.BorderThickness.Right;
                double t = brdCrop.BorderThickness.Top;
                double b = brdCrop.BorderThickness.Bottom;

                r = r + varX;
                if (r < 0)
                {
                    return;
                }
                if (ratio != 0)
                {
                    t = t + varX / ratio;
                }
                if (t < 0)
                {
                    return;
                }
                bool isOK = RefreshCropResize(l, t, r, b);
                if (!isOK)
                {
                    return;
                }



                l = brdCrop.BorderThickness.Left;
                r = brdCrop.BorderThickness.Right;
                t = brdCrop.BorderThickness.Top;
                b = brdCrop.BorderThickness.Bottom;

                t = t + varY;
                if (t < 0)
                {
                    return;
                }
                if (ratio != 0)
                {
                    r = r + varY * ratio;
                }
                if (r < 0)
                {
                    return;
                }
                r = Math.Max(r, 0);
                RefreshCropResize(l, t, r, b);
            }
        }

        /// <summary>
        /// Resizes from the bottom-left corner in a single pass driven by the vertical delta,
        /// negated because dragging down shrinks the bottom margin; the left margin follows by
        /// delta * ratio.
        /// </summary>
        private void BottomLeft_MouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.Captured == sender)
            {
                Point p = e.GetPosition(brInquadra);

               double varX =  Math.Round(p.X - startPoint.X,0);
               double varY = Math.Round(p.Y - startPoint.Y,0) * -1;


                startPoint = e.GetPosition(brInquadra);

                double l = brdCrop.BorderThickness.Left;
                double r = brdCrop.BorderThickness.Right;
                double t = brdCrop.BorderThickness.Top;
                double b = brdCrop.BorderThickness.Bottom;

                b = b + varY;
                if (b < 0)
                {
                    return;
                }
                if (ratio != 0)
                {
                    l = l + varY * ratio;
                }
                if (l < 0)
                {
                    return;
                }
                l = Math.Max(l, 0);
                RefreshCropResize(l, t, r, b);
            }
        }

        /// <summary>
        /// Mirror of the top-left resize for the bottom-right corner, with both deltas negated
        /// because dragging right or down shrinks those margins.
        /// </summary>
        private void BottomRight_MouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.Captured == sender)
            {
                Point p = e.GetPosition(brInquadra);

                double varX = Math.Round(p.X - startPoint.X,0) * -1;
                double varY = Math.Round(p.Y - startPoint.Y,0) * -1;


                startPoint = e.GetPosition(brInquadra);

                double l = brdCrop.BorderThickness.Left;
                double r = brdCrop.BorderThickness.Right;
                double t = brdCrop.BorderThickness.Top;
                double b = brdCrop.BorderThickness.Bottom;

                r = r + varX;
                if (r < 0)
                {
                    return;
                }
                if (ratio != 0)
                {
                    b = b + varX / ratio;
                }
                if (b < 0)
                {
                    return;
                }
                bool isOK = RefreshCropResize(l, t, r, b);
                if (!isOK)
                {
                    return;
                }



                l = brdCrop.BorderThickness.Left;
                r = brdCrop.BorderThickness.Right;
                t = brdCrop.BorderThickness.Top;
                b = brdCrop.BorderThickness.Bottom;

                b = b + varY;
                if (b < 0)
                {
                    return;
                }
                if (ratio != 0)
                {
                    r = r + varY * ratio;
                }
                if (r < 0)
                {
                    return;
                }
                r = Math.Max(r, 0);
                RefreshCropResize(l, t, r, b);
            }
        }



        #endregion

        /// <summary>
        /// Each key released in a copies box raises the FotoBordoBianco and Ordinabile
        /// notifications on the view model again.
        /// </summary>
        private void Copie_KeyUp(object sender, KeyEventArgs e)
        {
            ((FotosVM)this.DataContext).Notifica("FotoBordoBianco");

            ((FotosVM)this.DataContext).Notifica("Ordinabile");
        }

        /// <summary>
        /// Ordinabile is raised only once the box is loaded, while the title with the photo count
        /// is refreshed on every change.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (((FrameworkElement)sender).IsLoaded)
            {
                ((FotosVM)this.DataContext).Notifica("Ordinabile");
            }

            txtTitolo.Text = ((FotosVM)this.DataContext).TotFoto.ToString("N0") + " " + App.ActiveOrdine.Info.Titolo;

        }

        /// <summary>
        /// Applies the current crop to every element in ls and has each one recompute its cropped
        /// image.
        /// </summary>
        private void BElaboraFoto_Click(object sender, RoutedEventArgs e)
        {

            foreach (ZentazoElement haltoele in ls)
            {
                haltoele.RectCrop = _ResultOK;
                haltoele.ArrangeRitaglia();
            }

        }

    }
}
