/*
 * Lets the user pick one photo, frame a fixed 7:9 crop over it and lay it out as a sheet of
 * repeated copies that is rendered to an image and added to the active order. Loading runs in
 * dispatcher-background steps, through OpenAddFoto for a new photo or AddFotoCarrello when the
 * order already has files, and both end in ArrangeFototessera. That method sizes the preview, sets
 * the starting crop borders and rebuilds the sheet through CreaFotoTessera and ElaboraLayout. The
 * crop lives as brdCrop's BorderThickness: drag handlers change it, and RefreshCrop or
 * RefreshCropResize turn it into normalized rectangles. clickCarrello writes the photo copy, crop
 * and sheet to the order folder, then saveLibro stores the book model and thumbnails.
 * ElaboraLayout and saveLibro dereference Libro, which InitComposer builds.
 */
using EsploraFoto;
using TorteNex;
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
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml.Serialization;
namespace TorvoLin.Composer
{
  public partial class FotoTesseraComposer2 : UserControl
  {
    /// <summary>
    /// Raised when the composer is left without adding to the cart: after the confirmation in
    /// BChiudi_Click, or when OpenAddFoto gets no photo and the list is empty.
    /// </summary>
    public event FotoTesseraComposer2.ClickHandler ChiudiClick;
    /// <summary>
    /// Raised at the end of clickCarrello, after the sheet image and the book model have been
    /// saved.
    /// </summary>
    public event FotoTesseraComposer2.ClickHandler CarrelloClick;
    /// <summary>
    /// Photos returned by the LoadFoto dialog; AddFoto reads them by index between inizio and fine.
    /// </summary>
    private List<FotoElement> FotoLoaded = new List<FotoElement>();
    /// <summary>
    /// Holds the order's file list when the control is shown for an order that already has files.
    /// </summary>
    private List<H5FileInfo> FotoLoadedCarrello = new List<H5FileInfo>();
    /// <summary>
    /// Paths that AddFoto skipped because FotoPrint already held a photo with the same FullPath.
    /// </summary>
    private List<string> fotodoppie = new List<string>();
    private Point startPoint = new Point(0.0, 0.0);
    /// <summary>
    /// Batch cursor for AddFoto: index of the next photo to add. It moves forward by 50 per pass.
    /// </summary>
    private int inizio;
    /// <summary>
    /// Exclusive end of the photos AddFoto adds. OpenAddFoto sets it to 1, so only FotoLoaded[0] is
    /// added.
    /// </summary>
    private int fine;
    /// <summary>
    /// Format size computed from ratio by ScaleSizeF with zero bounds; copied into each
    /// PhotoPrint's WidthFormato and HeightFormato.
    /// </summary>
    private System.Drawing.SizeF szFormatoExt;
    /// <summary>
    /// Pixel size of the current source photo. The quality checks in ArrangeFototessera and
    /// RefreshCropResize measure against it.
    /// </summary>
    private Size originalSize;
    /// <summary>
    /// Crop borders as fractions of brdCrop's size: X holds left, Y holds top, Width holds right
    /// and Height holds bottom, not a real width and height.
    /// </summary>
    private Rect _Result = new Rect(0.0, 0.0, 1.0, 1.0);
    /// <summary>
    /// Rectangle derived from _Result in RefreshCrop and RefreshCropResize. It is assigned to each
    /// element's RectCrop.
    /// </summary>
    private Rect _ResultOK = new Rect(0.0, 0.0, 1.0, 1.0);
    /// <summary>
    /// Added to the bottom borders when the two lower corner handles are placed. ArrangeFototessera
    /// sets it to -10.
    /// </summary>
    private double offset;
    private ProductInfo FormatoMigliore;
    private bool notask;
    private bool isMouseDown;
    /// <summary>
    /// Width-to-height ratio of the crop frame (7:9). The corner handlers convert horizontal moves
    /// into vertical ones with it, and the reverse.
    /// </summary>
    private double ratio = 7.0 / 9.0;
    /// <summary>
    /// Minimum pixel area. A source photo, or a crop of it, below this area is refused by the
    /// quality checks.
    /// </summary>
    private double mpx = 219712.93942587884;
    /// <summary>
    /// Created once by InitComposer or CreaFotoTessera. It owns the photo elements and placeholders
    /// on brdCanvas's child canvas.
    /// </summary>
    private GarbeRel.ElementManager Manager;
    /// <summary>
    /// Photo elements currently on the sheet. CreaFotoTessera or ElaboraLayout refills it; the crop
    /// buttons push _ResultOK into each of them.
    /// </summary>
    private List<ZentazoElement> ls = new List<ZentazoElement>();
    private CalroBex.LibriElement.Libro Libro;
    /// <summary>
    /// Screen DPI used to turn page sizes in centimetres into pixels (cm × 96 / 2.54).
    /// </summary>
    private int DPIBase = 96;
    /// <summary>
    /// Holds the page thumbnails. InitComposer loads empty ones, saveLibro fills thumbnail 0, and
    /// CreaMiniaturaCopertina renders from it.
    /// </summary>
    private MiniatureControl mnmanager = new MiniatureControl();

    public FotoTesseraComposer2()
    {
      InitializeComponent();
      // In the designer the view model and the global App state are not set up, so all runtime
      // setup is skipped.
      if (DesignerProperties.GetIsInDesignMode(this))
        return;
      // Every handler casts DataContext to FotosVM, so this assignment must stay ahead of any
      // event.
      DataContext = new ViewModel.FotosVM();
      GLoad.Visibility = Visibility.Collapsed;
      BLoad.Visibility = Visibility.Collapsed;
    }

    /// <summary>
    /// Opens the PC photo picker, limited and locked to one photo, and either starts loading what
    /// was picked or closes the composer when nothing is available.
    /// </summary>
    private void OpenAddFoto()
    {
      this.brdquality.Visibility = Visibility.Collapsed;
      FotoModelProperty fotoModelProperty = FotoModelProperty.FotoModelPropertyFactory();
      fotoModelProperty.NumFotoCount = 1;
      fotoModelProperty.LockNumFotoCount = true;
      List<string> pickedPaths = EsploraFoto.MainExploraFoto.SelezionaFotoFromPC(App.h5Main, fotoModelProperty).ToList<string>();
      this.txtTitolo.Text = App.ActiveOrdine.Info.Titolo;
      // An empty pick while photos are already listed keeps the current work. An empty pick with
      // an empty list raises ChiudiClick and leaves.
      if (pickedPaths.Count > 0)
      {
        this.grdFoto.Visibility = Visibility.Hidden;
        ((ViewModel.FotosVM) this.DataContext).FotoPrint.Clear();
        LoadFoto loadFoto = new LoadFoto(pickedPaths, false);
        this.GLoad.Visibility = Visibility.Collapsed;
        this.BLoad.Visibility = Visibility.Visible;
        // ShowDialog is modal, so FotoLoaded is read only after the dialog has finished loading
        // the picked files.
        loadFoto.ShowDialog();
        this.FotoLoaded = loadFoto.FotoLoaded;
        this.inizio = 0;
        this.fine = 1;
        this.pgFoto.Text = "";
        // The wait cursor stays until ArrangeFototessera clears it at the end of the batched load.
        Mouse.OverrideCursor = Cursors.Wait;
        // Background priority lets the dialog close and the UI redraw before AddFoto runs on the
        // dispatcher.
        this.listPhoto.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => this.AddFoto()));
      }
      else
      {
        if (((ViewModel.FotosVM) this.DataContext).FotoPrint.Count != 0)
          return;
        ((ViewModel.FotosVM) this.DataContext).FotoPrint.Clear();
        ((ViewModel.FotosVM) this.DataContext).Notifica("Ordinabile");
        this.txtTitolo.Text = "";
        if (this.ChiudiClick == null)
          return;
        this.ChiudiClick(null, null);
      }
    }

    /// <summary>
    /// Adds photos from FotoLoaded to FotoPrint in batches, rescheduling itself on the dispatcher
    /// after each batch. When the cursor passes fine it hands over to ArrangeFototessera.
    /// </summary>
    private void AddFoto()
    {
      if (this.inizio < this.fine)
      {
        // The batch end is inizio + 50 when more than 50 photos remain, and fine otherwise. For
        // example, inizio 0 and fine 1 give a batch end of 1, so one pass adds only index 0.
        double batchEnd = fine - (double) this.inizio;
        if (batchEnd > 50.0)
          batchEnd = this.inizio + 50;
        else
          batchEnd = fine;
        for (int i = this.inizio; i < batchEnd; ++i)
        {
          // originalSize is overwritten for each photo, so after the loop it holds the size of the
          // last photo in the batch.
          this.originalSize = FolderBrowser.ImageHelper.GetDimensions(this.FotoLoaded[i].FullPath, 0);
          this.szFormatoExt = ImageUtility.ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float) this.ratio, 1f), new double?(0.0), new double?(0.0), true);
          // Paths already in FotoPrint are not added again but recorded in fotodoppie.
          if (((ViewModel.FotosVM) this.DataContext).FotoPrint.Where<ViewModel.PhotoPrint>(x => x.FullPath == this.FotoLoaded[i].FullPath).FirstOrDefault<ViewModel.PhotoPrint>() == null)
            ((ViewModel.FotosVM) this.DataContext).FotoPrint.Add(new ViewModel.PhotoPrint()
            {
              WidthFormato = (double) this.szFormatoExt.Width,
              HeightFormato = (double) this.szFormatoExt.Height,
              FullPath = this.FotoLoaded[i].FullPath,
              ShowPath = this.FotoLoaded[i].PathShow
            });
          else
            this.fotodoppie.Add(this.FotoLoaded[i].FullPath);
        }
        // Progress is computed before inizio moves forward, so the first pass shows 0% (0 / 1).
        this.pgFoto.Text = (inizio / (double) this.fine).ToString("p0");
        this.GLoad.Visibility = Visibility.Visible;
        this.inizio += 50;
        // Re-queues itself; the next call sees inizio ≥ fine and goes to the arrange branch.
        this.listPhoto.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => this.AddFoto()));
      }
      else
      {
        this.offset = -10.0;
        this.ArrangeFototessera();
      }
    }

    /// <summary>
    /// Sizes the preview and crop frame to the loaded photo, sets the starting crop, builds the
    /// sheet and applies the layout. With dacarrello it restores the crop saved by clickCarrello.
    /// </summary>
    private void ArrangeFototessera(bool dacarrello = false)
    {
      this.offset = -10.0;
      this.brdbadquality.Visibility = Visibility.Collapsed;
      // Shows the bad-quality banner when the source photo's pixel area is below mpx.
      // clickCarrello refuses to continue while this banner is visible.
      if (this.originalSize.Width * this.originalSize.Height < this.mpx)
        this.brdbadquality.Visibility = Visibility.Visible;
      this.txtTitolo.Text = ((ViewModel.FotosVM) this.DataContext).TotFoto.ToString("N0") + " " + App.ActiveOrdine.Info.Titolo;
      ((ViewModel.FotosVM) this.DataContext).Notifica("FotoBordoBianco");
      ((ViewModel.FotosVM) this.DataContext).Notifica("Ordinabile");
      this.BLoad.Visibility = Visibility.Collapsed;
      Mouse.OverrideCursor = null;
      ((ViewModel.FotosVM) this.DataContext).SelectedPhoto = ((ViewModel.FotosVM) this.DataContext).FotoPrint[0];
      this.grdFoto.Visibility = Visibility.Visible;
      // Fits the photo's aspect ratio within 420 wide and the grid's height less 60. The grid must
      // already be laid out for ActualHeight to be meaningful.
      System.Drawing.SizeF szWH = ImageUtility.ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float) (this.originalSize.Width / this.originalSize.Height), 1f), new double?(420), new double?(this.grdFoto.ActualHeight - 60.0), true);
      double height = (double) szWH.Height;
      double width = (double) szWH.Width;
      this.imOri.Width = width;
      this.imOri.Height = height;
      this.brInquadra.Width = width;
      this.brInquadra.Height = height;
      this.brdCrop.Width = width;
      this.brdCrop.Height = height;
      this.imOri.MaxWidth = width;
      this.imOri.MaxHeight = height;
      this.brInquadra.MaxWidth = width;
      this.brInquadra.MaxHeight = height;
      this.brdCrop.MaxWidth = width;
      this.brdCrop.MaxHeight = height;
      this.brdShow.MaxWidth = width;
      this.brdShow.MaxHeight = height;
      ((FrameworkElement)this.imOri.Parent).MaxWidth = width;
      ((FrameworkElement)this.imOri.Parent).MaxHeight = height;
      this.ratio = 7.0 / 9.0;
      System.Drawing.SizeF sizeF = ImageUtility.ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float) this.ratio, 1f), new double?(width), new double?(height), true);
      // Each border is half the gap between the preview and the 7:9 frame fitted into it, which
      // centres the crop. For example, if ScaleSizeF gives 233.33×300 for a 420×300 preview, left
      // and right get 93.33 each and top and bottom get 0.
      this.brdCrop.BorderThickness = new Thickness(Math.Max(width - (double) sizeF.Width, 0.0) / 2.0, Math.Max(height - (double) sizeF.Height, 0.0) / 2.0, Math.Max(width - (double) sizeF.Width, 0.0) / 2.0, Math.Max(height - (double) sizeF.Height, 0.0) / 2.0);
      // info.py holds the crop Thickness as XML, written by clickCarrello. If reading it throws,
      // the computed centred borders stay.
      if (dacarrello && File.Exists(Path.Combine(App.ActiveOrdine.DirectoryBase, "info.py")))
      {
        XmlSerializer xmlSerializer = new XmlSerializer(typeof (Thickness));
        using (StreamReader streamReader = new StreamReader(Path.Combine(App.ActiveOrdine.DirectoryBase, "info.py")))
        {
          try
          {
            this.brdCrop.BorderThickness = (Thickness) xmlSerializer.Deserialize(streamReader);
          }
          catch
          {
          }
        }
      }
      // Pushes the borders through RefreshCrop so _ResultOK and the corner handles match them
      // before the sheet is built.
      this.RefreshCrop(this.brdCrop.BorderThickness.Left, this.brdCrop.BorderThickness.Top, this.brdCrop.BorderThickness.Right, this.brdCrop.BorderThickness.Bottom);
      this.CreaFotoTessera();
      // Runs after CreaFotoTessera because only then does ls hold the new elements that receive
      // the restored crop.
      if (dacarrello && File.Exists(Path.Combine(App.ActiveOrdine.DirectoryBase, "info.py")))
      {
        foreach (ZentazoElement haltoElement in this.ls)
        {
          haltoElement.RectCrop = this._ResultOK;
          haltoElement.ArrangeRitaglia();
        }
      }
      // May replace the elements built by CreaFotoTessera when the book defines a locked element.
      this.ElaboraLayout();
    }

    /// <summary>
    /// Rebuilds the composer from the photo copy saved in the order folder as 0000 by
    /// clickCarrello, then arranges it with the saved crop.
    /// </summary>
    private void AddFotoCarrello()
    {
      this.txtTitolo.Text = ((ViewModel.FotosVM) this.DataContext).TotFoto.ToString("N0") + " " + App.ActiveOrdine.Info.Titolo;
      this.BLoad.Visibility = Visibility.Collapsed;
      Mouse.OverrideCursor = null;
      ((ViewModel.FotosVM) this.DataContext).FotoPrint.Clear();
      string path = Path.Combine(App.ActiveOrdine.DirectoryBase, "0000");
      this.originalSize = FolderBrowser.ImageHelper.GetDimensions(path, 0);
      // With zero bounds, ScaleSizeF is given only the 7:9 ratio, so the format size depends on
      // ratio alone.
      this.szFormatoExt = ImageUtility.ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float) this.ratio, 1f), new double?(0.0), new double?(0.0), true);
      ((ViewModel.FotosVM) this.DataContext).FotoPrint.Add(new ViewModel.PhotoPrint()
      {
        WidthFormato = (double) this.szFormatoExt.Width,
        HeightFormato = (double) this.szFormatoExt.Height,
        FullPath = path,
        ShowPath = path
      });
      this.offset = -20.0;
      this.ArrangeFototessera(true);
    }

    private void BAddFoto_Click(object sender, RoutedEventArgs e)
    {
      this.OpenAddFoto();
    }

    /// <summary>
    /// One handler serves the per-photo buttons, which are told apart by Tag: 0 adds a copy, 1
    /// removes a copy, 2 removes the photo, 3 opens the crop editor for the whole list.
    /// </summary>
    private void baddmin_Click(object sender, RoutedEventArgs e)
    {
      if (((FrameworkElement) sender).Tag.ToString() == "0")
      {
        ViewModel.PhotoPrint dataContext = (ViewModel.PhotoPrint) ((FrameworkElement) sender).DataContext;
        dataContext.Copie = dataContext.Copie + 1;
      }
      if (((FrameworkElement) sender).Tag.ToString() == "1")
      {
        ViewModel.PhotoPrint dataContext = (ViewModel.PhotoPrint) ((FrameworkElement) sender).DataContext;
        dataContext.Copie = dataContext.Copie - 1;
      }
      if (((FrameworkElement) sender).Tag.ToString() == "2")
        ((ViewModel.FotosVM) this.DataContext).FotoPrint.Remove((ViewModel.PhotoPrint) ((FrameworkElement) sender).DataContext);
      if (((FrameworkElement) sender).Tag.ToString() == "3")
      {
        CommonData.Utility.SizeSafe(((ViewModel.PhotoPrint) ((FrameworkElement) sender).DataContext).WidthPXReali, ((ViewModel.PhotoPrint) ((FrameworkElement) sender).DataContext).HeightPXReali);
        string fullPath = ((ViewModel.PhotoPrint) ((FrameworkElement) sender).DataContext).FullPath;
        List<Size> srcListSize = new List<Size>();
        List<string> srcListPath = new List<string>();
        List<Rect> initialCrop = new List<Rect>();
        // Only photos whose file exists and whose real pixel area is positive are passed to the
        // crop editor.
        foreach (ViewModel.PhotoPrint photoPrint in (Collection<ViewModel.PhotoPrint>) ((ViewModel.FotosVM) this.DataContext).FotoPrint)
        {
          if (File.Exists(photoPrint.FullPath) && photoPrint.WidthPXReali * photoPrint.HeightPXReali > 0.0)
          {
            srcListSize.Add(CommonData.Utility.SizeSafe(photoPrint.WidthPXReali, photoPrint.HeightPXReali));
            srcListPath.Add(photoPrint.FullPath);
            initialCrop.Add(photoPrint.RCrop);
          }
        }
        if (srcListPath.Count > 0)
        {
          // The clicked photo's index in FotoPrint is passed so the editor can start on it. The
          // crops it returns are written back by position in FotoPrint.
          List<Rect> crops = H5Main.CropFoto(srcListSize, srcListPath, ((ViewModel.PhotoPrint) ((FrameworkElement) sender).DataContext).RapportoFormato, App.ActiveOrdine.NodoFormato.PixYellow, false, false, false, ((ViewModel.FotosVM) this.DataContext).FotoPrint.IndexOf((ViewModel.PhotoPrint) ((FrameworkElement) sender).DataContext), initialCrop, false);
          for (int index = 0; index < crops.Count; ++index)
          {
            // Only photos whose crop actually changed get the new rectangle and a LoadImage call.
            if (((ViewModel.FotosVM) this.DataContext).FotoPrint[index].RCrop != crops[index])
            {
              ((ViewModel.FotosVM) this.DataContext).FotoPrint[index].RCrop = crops[index];
              ((ViewModel.FotosVM) this.DataContext).FotoPrint[index].LoadImage();
            }
          }
        }
      }
      // The title and the Ordinabile and FotoBordoBianco notifications are refreshed after every
      // button, since copies or the list may have changed.
      this.txtTitolo.Text = ((ViewModel.FotosVM) this.DataContext).TotFoto.ToString("N0") + " " + App.ActiveOrdine.Info.Titolo;
      ((ViewModel.FotosVM) this.DataContext).Notifica("Ordinabile");
      ((ViewModel.FotosVM) this.DataContext).Notifica("FotoBordoBianco");
    }

    /// <summary>
    /// Refuses photos below the quality threshold. Otherwise it replaces the order's files with a
    /// single rendered sheet, saves the crop and book model, and raises CarrelloClick.
    /// </summary>
    private void clickCarrello(object sender, RoutedEventArgs e)
    {
      if (this.brdbadquality.IsVisible)
      {
        MessageBox.Show("Questa foto non può essere usata non soddisfa i requisiti di qualità");
      }
      else
      {
        int numCopie = 1;
        // The copy count is carried over only when the order held exactly one file; otherwise it
        // is 1.
        if (App.ActiveOrdine.Files.Count == 1)
          numCopie = App.ActiveOrdine.Files[0].NumCopie;
        App.ActiveOrdine.Files.Clear();
        // Files has already been cleared at this point, so an exit here leaves the order with no
        // files.
        if (((ViewModel.FotosVM) this.DataContext).SelectedPhoto == null)
          return;
        string cartCopyPath = Path.Combine(App.ActiveOrdine.DirectoryBase, "0000");
        // The photo is copied to 0000 unless it already is that file, as after AddFotoCarrello;
        // AddFotoCarrello later reloads from this path.
        if (cartCopyPath != ((ViewModel.FotosVM) this.DataContext).SelectedPhoto.FullPath)
          File.Copy(((ViewModel.FotosVM) this.DataContext).SelectedPhoto.FullPath, cartCopyPath, true);
        XmlSerializer xmlSerializer = new XmlSerializer(typeof (Thickness));
        // Stores the crop borders as XML in info.py. ArrangeFototessera(true) reads them back when
        // the order is reopened.
        using (StreamWriter streamWriter = new StreamWriter(Path.Combine(App.ActiveOrdine.DirectoryBase, "info.py")))
          xmlSerializer.Serialize(streamWriter, brdCrop.BorderThickness);
        string sheetPath = Path.Combine(App.ActiveOrdine.DirectoryBase, "ft001.jpg");
        // Renders the sheet canvas to ft001.jpg at 300 DPI.
        DrawManager.CanvasToImageFile(sheetPath, (Canvas) this.brdCanvas.Child, CommonData.Utility.SizeSafe(this.brdCanvas.ActualWidth, this.brdCanvas.Height), CommonData.Utility.SizeSafe(this.brdCanvas.ActualWidth, this.brdCanvas.ActualHeight), 0, DrawManager.PageArea.Sigle, 300, 0, false, false);
        App.ActiveOrdine.Files.Add(new H5FileInfo()
        {
          PixelWidth = this.brdCanvas.ActualWidth * 300.0 / 96.0,
          PixelHeight = this.brdCanvas.ActualHeight * 300.0 / 96.0,
          PixelResizeWidth = this.brdCanvas.ActualWidth * 300.0 / 96.0,
          PixelResizeHeight = this.brdCanvas.ActualHeight * 300.0 / 96.0,
          PixResize = App.ActiveOrdine.NodoFormato.PixResize,
          FileName = sheetPath,
          FileShow = sheetPath,
          AreaCrop = new Rect(0.0, 0.0, 1.0, 1.0),
          NumCopie = numCopie
        });
        App.ActiveOrdine.NumeroCopie = 1;
        ((ViewModel.FotosVM) this.DataContext).FotoPrint.Clear();
        ((ViewModel.FotosVM) this.DataContext).Notifica("Ordinabile");
        this.txtTitolo.Text = "";
        // saveLibro reads brdCanvas and the elements, so it runs before anything tears down the
        // sheet.
        this.saveLibro();
        if (this.CarrelloClick == null)
          return;
        this.CarrelloClick(sender, e);
      }
    }

    private void BAddCarrello_Click(object sender, RoutedEventArgs e)
    {
      this.clickCarrello(sender, e);
    }

    private void BChiudi_Click(object sender, RoutedEventArgs e)
    {
      // Answering No keeps the composer open with its current state.
      if (MessageBox.Show("Il tuo ordine non sarà aggiunto al carrello continuare?", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
        return;
      ((ViewModel.FotosVM) this.DataContext).FotoPrint.Clear();
      ((ViewModel.FotosVM) this.DataContext).Notifica("Ordinabile");
      this.txtTitolo.Text = "";
      if (this.ChiudiClick == null)
        return;
      this.ChiudiClick(sender, e);
    }

    /// <summary>
    /// Renders the cover images from thumbnail 0: the full image to PathImmagineCopertina, then
    /// COPA.jpg and, for two-sided covers, COPP.jpg in the thumbnail folder. Each is framed by grey
    /// borders.
    /// </summary>
    private void CreaMiniaturaCopertina(ProductInfo info, string MiniatureFolder)
    {
      Image image = new Image();
      image.Source = this.mnmanager.MiniaturaImage(0);
      Canvas child = new Canvas();
      // Each border covers half the thumbnail width, and the right one has no left edge, so
      // together they draw two frames that meet at the middle.
      Border leftBorder = new Border();
      leftBorder.BorderBrush = new SolidColorBrush(Colors.DimGray);
      leftBorder.BorderThickness = new Thickness(2.0);
      leftBorder.Width = CommonData.Utility.DimSafe(((BitmapSource)image.Source).PixelWidth / 2);
      leftBorder.Height = CommonData.Utility.DimSafe(((BitmapSource)image.Source).PixelHeight);
      leftBorder.InvalidateArrange();
      leftBorder.UpdateLayout();
      Border rightBorder = new Border();
      rightBorder.BorderBrush = new SolidColorBrush(Colors.DimGray);
      rightBorder.BorderThickness = new Thickness(0.0, 2.0, 2.0, 2.0);
      rightBorder.Width = CommonData.Utility.DimSafe(((BitmapSource)image.Source).PixelWidth / 2);
      rightBorder.Height = CommonData.Utility.DimSafe(((BitmapSource)image.Source).PixelHeight);
      Canvas.SetLeft(rightBorder, rightBorder.Width);
      rightBorder.InvalidateArrange();
      rightBorder.UpdateLayout();
      child.Children.Add(image);
      // This render has only the image on the canvas; the borders are added later for the COPA and
      // COPP files.
      DrawManager.CanvasToImageFile(App.ActiveOrdine.PathImmagineCopertina, child, CommonData.Utility.SizeSafe(((BitmapSource)image.Source).PixelWidth, ((BitmapSource)image.Source).PixelHeight), CommonData.Utility.SizeSafe(((BitmapSource)image.Source).PixelWidth, ((BitmapSource)image.Source).PixelHeight), 0, DrawManager.PageArea.Sigle, this.DPIBase, 0, false, false);
      // A fixed cover is split by its spine width. With zero spine, COPA gets the left border
      // stretched to full width and COPP gets a full-width right border placed at Left equal to
      // that width. Otherwise both halves are rendered with the Dorso and destra page areas.
      if (this.Libro.Property.TipoCopertina.ToLower() == "fixed")
      {
        if ((double) this.Libro.Copertina.DorsoCM.Width == 0.0)
        {
          child.Children.Add(leftBorder);
          leftBorder.Width = CommonData.Utility.DimSafe(((BitmapSource)image.Source).PixelWidth);
          DrawManager.CanvasToImageFile(Path.Combine(MiniatureFolder, "COPA.jpg"), child, CommonData.Utility.SizeSafe(((BitmapSource)image.Source).PixelWidth, ((BitmapSource)image.Source).PixelHeight), CommonData.Utility.SizeSafe(((BitmapSource)image.Source).PixelWidth, ((BitmapSource)image.Source).PixelHeight), 0, DrawManager.PageArea.Sigle, this.DPIBase, 0, false, false);
          child.Children.Remove(leftBorder);
          rightBorder.Width = CommonData.Utility.DimSafe(((BitmapSource)image.Source).PixelWidth);
          child.Children.Add(rightBorder);
          Canvas.SetLeft(rightBorder, rightBorder.Width);
          rightBorder.Width = CommonData.Utility.DimSafe(((BitmapSource)image.Source).PixelWidth);
          DrawManager.CanvasToImageFile(Path.Combine(MiniatureFolder, "COPP.jpg"), child, CommonData.Utility.SizeSafe(((BitmapSource)image.Source).PixelWidth, ((BitmapSource)image.Source).PixelHeight), CommonData.Utility.SizeSafe(((BitmapSource)image.Source).PixelWidth, ((BitmapSource)image.Source).PixelHeight), 0, DrawManager.PageArea.Sigle, this.DPIBase, 0, false, false);
        }
        else
        {
          child.Children.Add(leftBorder);
          child.Children.Add(rightBorder);
          DrawManager.CanvasToImageFile(Path.Combine(MiniatureFolder, "COPA.jpg"), child, CommonData.Utility.SizeSafe(((BitmapSource)image.Source).PixelWidth, ((BitmapSource)image.Source).PixelHeight), CommonData.Utility.SizeSafe(((BitmapSource)image.Source).PixelWidth, ((BitmapSource)image.Source).PixelHeight), 0, DrawManager.PageArea.Dorso, this.DPIBase, 0, false, false);
          DrawManager.CanvasToImageFile(Path.Combine(MiniatureFolder, "COPP.jpg"), child, CommonData.Utility.SizeSafe(((BitmapSource)image.Source).PixelWidth, ((BitmapSource)image.Source).PixelHeight), CommonData.Utility.SizeSafe(((BitmapSource)image.Source).PixelWidth, ((BitmapSource)image.Source).PixelHeight), 0, DrawManager.PageArea.destra, this.DPIBase, 0, false, false);
        }
      }
      else
      {
        // A non-fixed cover gets the two-file split only for books with more than one required
        // page that are not calendars and whose format is not tagged Photocard. All others get a
        // single COPA render.
        bool isPhotocard = info.Tags.Contains("Photocard");
        if (this.Libro.pagineObbligatorie > 1 && !this.Libro.IsCalendario && !isPhotocard)
        {
          child.Children.Add(leftBorder);
          child.Children.Add(rightBorder);
          DrawManager.CanvasToImageFile(Path.Combine(MiniatureFolder, "COPA.jpg"), child, CommonData.Utility.SizeSafe(((BitmapSource)image.Source).PixelWidth, ((BitmapSource)image.Source).PixelHeight), CommonData.Utility.SizeSafe(((BitmapSource)image.Source).PixelWidth, ((BitmapSource)image.Source).PixelHeight), 0, DrawManager.PageArea.Dorso, this.DPIBase, 0, false, false);
          DrawManager.CanvasToImageFile(Path.Combine(MiniatureFolder, "COPP.jpg"), child, CommonData.Utility.SizeSafe(((BitmapSource)image.Source).PixelWidth, ((BitmapSource)image.Source).PixelHeight), CommonData.Utility.SizeSafe(((BitmapSource)image.Source).PixelWidth, ((BitmapSource)image.Source).PixelHeight), 0, DrawManager.PageArea.destra, this.DPIBase, 0, false, false);
        }
        else
          DrawManager.CanvasToImageFile(Path.Combine(MiniatureFolder, "COPA.jpg"), child, CommonData.Utility.SizeSafe(((BitmapSource)image.Source).PixelWidth, ((BitmapSource)image.Source).PixelHeight), CommonData.Utility.SizeSafe(((BitmapSource)image.Source).PixelWidth, ((BitmapSource)image.Source).PixelHeight), 0, DrawManager.PageArea.Sigle, this.DPIBase, 0, false, false);
      }
    }

    /// <summary>
    /// Saves the composed sheet into page 0 of Libro: thumbnail, XAML, size and XML file. It then
    /// rotates revision copies, renders the cover thumbnails and updates the order's flags and page
    /// counts.
    /// </summary>
    private void saveLibro()
    {
      string miniatureFolder = Path.Combine(App.ActiveOrdine.DirectoryBase, "Miniature");
      // The thumbnail is taken between BeginFinalizeElements and EndFinalizeElements, so the
      // elements are in their finalized state while they are drawn.
      this.Manager.BeginFinalizeElements("Fototessera", null);
      this.Libro.Pagine[0].PageStato = IStatoPage.Perfetta;
      this.mnmanager.SetMiniatura(0, (FrameworkElement) this.brdCanvas.Child, MiniatureLibrary.Miniatura.ITipoMiniatura.Prodotto, CommonData.Utility.SizeSafe(this.Libro.Pagine[0].Modello.SuperficieCM.Width * (double) this.DPIBase / 2.54, this.Libro.Pagine[0].Modello.SuperficieCM.Height * (double) this.DPIBase / 2.54), this.Libro.Pagine[0].DesMese, ModePage.Normal, new List<FrameworkElement>()
      {
        this.maskCopertina.IsVisible ?  maskCopertina : (FrameworkElement) null
      }, this.Libro.Property.IsBlackWhite ? new ShaderEffectLibrary.Monocromatico() : (Effect) null);
      this.Manager.EndFinalizeElements();
      // XamlWriter serializes the canvas child as it stands, so this must come after
      // EndFinalizeElements.
      string xaml = XamlWriter.Save(this.brdCanvas.Child);
      this.Libro.Pagine[0].XAML = xaml;
      this.Libro.Pagine[0].Width = CommonData.Utility.DimSafe(this.brdCanvas.ActualWidth);
      this.Libro.Pagine[0].Height = CommonData.Utility.DimSafe(this.brdCanvas.ActualHeight);
      if (!Directory.Exists(miniatureFolder))
        Directory.CreateDirectory(miniatureFolder);
      this.mnmanager.SaveIntoFile(Path.Combine(miniatureFolder, "_min.xps"));
      LibroManager.SaveXML(App.ActiveOrdine.FileLibro.FileName, this.Libro);
      // Runs with index 3 and then 2: rev2 is copied over rev3 before rev1 is copied over rev2, so
      // each older copy is kept. This loop never writes rev1 itself.
      for (int index = 3; index > 1; --index)
      {
        // Names are built by removing ".xml" from the book file name: book.xml gives bookrev3.xml
        // and bookrev2.xml.
        string targetPath = App.ActiveOrdine.FileLibro.FileName.Replace(".xml", "") + "rev" + index + ".xml";
        string sourcePath = App.ActiveOrdine.FileLibro.FileName.Replace(".xml", "") + "rev" + (index - 1) + ".xml";
        if (File.Exists(sourcePath))
          new FileInfo(sourcePath).CopyTo(targetPath, true);
      }
      // The format is looked up from the book's format ID and the order's Info.Index;
      // CreaMiniaturaCopertina reads its Tags.
      ProductInfo formato = App.storeViewModel.GetFormato(CommonData.SilverFormatiFallBack.GetIDFormato(this.Libro.Formato), App.ActiveOrdine.Info.Index);
      this.CreaMiniaturaCopertina(formato, miniatureFolder);
      App.ActiveOrdine.PathMiniaturaCopertina = App.ActiveOrdine.PathImmagineCopertina;
      App.ActiveOrdine.Modificato = true;
      App.ActiveOrdine.VisibileInLista = false;
      App.ActiveOrdine.NumeroPagineLibro = this.Libro.PagineCompilate;
      App.ActiveOrdine.NumeroPagineCompilate = this.Libro.NumeroPagineCompilate();
      App.ActiveOrdine.IsCopertinaCompilata = this.Libro.IsCopertinaCompilata;
      App.ActiveOrdine.CopertinaPresenteCompilata = this.Libro.CopertinaPresenteCompilata();
    }

    /// <summary>
    /// Runs on both show and hide. Either way it clears the sheet canvas and hides the photo grid.
    /// On show it starts loading and marks the recommended format.
    /// </summary>
    private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      if (DesignerProperties.GetIsInDesignMode(this))
        return;
      ((Panel) this.brdCanvas.Child).Children.Clear();
      this.grdFoto.Visibility = Visibility.Hidden;
      if (this.IsVisible)
      {
        // An order with no files opens the picker. Otherwise the existing files are reloaded
        // through AddFotoCarrello at background priority.
        if (App.ActiveOrdine.Files.Count == 0)
        {
          this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => this.OpenAddFoto()));
        }
        else
        {
          ((ViewModel.FotosVM) this.DataContext).FotoPrint.Clear();
          ((ViewModel.FotosVM) this.DataContext).Notifica("Ordinabile");
          this.txtTitolo.Text = "";
          this.GLoad.Visibility = Visibility.Collapsed;
          this.BLoad.Visibility = Visibility.Visible;
          this.txtTitolo.Text = App.ActiveOrdine.Info.Titolo;
          this.FotoLoadedCarrello = App.ActiveOrdine.Files;
          this.inizio = 0;
          this.fine = this.FotoLoadedCarrello.Count;
          this.pgFoto.Text = "";
          Mouse.OverrideCursor = Cursors.Wait;
          this.listPhoto.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => this.AddFotoCarrello()));
        }
        if (App.storeViewModel.AllFormati == null)
          App.storeViewModel.LoadFormati(false, false);
        // The " (Consigliato)" suffix is removed from the previously recommended format before a
        // new one is chosen, so the suffix is not added twice.
        if (this.FormatoMigliore != null)
          this.FormatoMigliore.Nome = this.FormatoMigliore.Nome.Replace(" (Consigliato)", "");
        if (App.ActiveOrdine.NodoFormato == null)
          App.ActiveOrdine.NodoFormato = App.Listino.GetNodoByFormato(App.ActiveOrdine.IDFormato);
        // Without a linked format the method returns here, and FormatoMigliore keeps its old
        // reference with the suffix removed.
        if (!App.LinkFormati.ContainsKey(App.ActiveOrdine.NodoFormato.Formato))
          return;
        // The recommended format is the first loaded format whose node matches the format linked
        // to the order's current one.
        this.FormatoMigliore = App.storeViewModel.AllFormati.Where<ProductInfo>(x => x.NodoFormato.Formato == App.LinkFormati[App.ActiveOrdine.NodoFormato.Formato]).FirstOrDefault<ProductInfo>();
        if (this.FormatoMigliore == null)
          return;
        this.FormatoMigliore.Nome += " (Consigliato)";
      }
    }

    /// <summary>
    /// On a double-click, opens the crop editor for the clicked photo and stores the returned
    /// rectangle in its RCrop.
    /// </summary>
    private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      if (e.ClickCount != 2)
        return;
      Size size = CommonData.Utility.SizeSafe(((ViewModel.PhotoPrint) ((FrameworkElement) sender).DataContext).WidthPXReali, ((ViewModel.PhotoPrint) ((FrameworkElement) sender).DataContext).HeightPXReali);
      string fullPath = ((ViewModel.PhotoPrint) ((FrameworkElement) sender).DataContext).FullPath;
      // Double-click recrop is disabled when App.IsBrivobex is set.
      if (App.IsBrivobex)
        return;
      ((ViewModel.PhotoPrint) ((FrameworkElement) sender).DataContext).RCrop = H5Main.CropFoto(size, fullPath, ((ViewModel.PhotoPrint) ((FrameworkElement) sender).DataContext).RapportoFormato, App.ActiveOrdine.NodoFormato.PixYellow, false, true, true);
    }

    private void Copie_KeyUp(object sender, KeyEventArgs e)
    {
      ((ViewModel.FotosVM) this.DataContext).Notifica("FotoBordoBianco");
      ((ViewModel.FotosVM) this.DataContext).Notifica("Ordinabile");
    }

    /// <summary>
    /// Ordinabile is notified only once the box is loaded; the title with the photo total is
    /// refreshed on every change.
    /// </summary>
    private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
    {
      if (((FrameworkElement) sender).IsLoaded)
        ((ViewModel.FotosVM) this.DataContext).Notifica("Ordinabile");
      this.txtTitolo.Text = ((ViewModel.FotosVM) this.DataContext).TotFoto.ToString("N0") + " " + App.ActiveOrdine.Info.Titolo;
    }

    private void listPhoto_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
    }

    /// <summary>
    /// Starts a pan of the crop frame: the border captures the mouse and the pointer position is
    /// taken relative to brInquadra.
    /// </summary>
    private void brdShow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      this.brdCrop.Cursor = App.openHand;
      Mouse.Capture((IInputElement) sender);
      this.startPoint = e.GetPosition(brInquadra);
    }

    private void brdShow_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      this.brdCrop.Cursor = Cursors.Arrow;
      Mouse.Capture(null);
    }

    /// <summary>
    /// Moves the crop frame without resizing it. Each move shifts one border by the delta and the
    /// opposite border by minus the delta. startPoint is then reset, so every event applies only
    /// the movement since the last one.
    /// </summary>
    private void brdShow_MouseMove(object sender, MouseEventArgs e)
    {
      if (Mouse.Captured != sender)
        return;
      Point position = e.GetPosition(brInquadra);
      double dx = position.X - this.startPoint.X;
      position = e.GetPosition(brInquadra);
      double dy = position.Y - this.startPoint.Y;
      double left = this.brdCrop.BorderThickness.Left;
      double right = this.brdCrop.BorderThickness.Right;
      double top = this.brdCrop.BorderThickness.Top;
      double bottom = this.brdCrop.BorderThickness.Bottom;
      position = e.GetPosition(brInquadra);
      this.startPoint = position;
      // A move is applied on an axis only if the border that shrinks stays at or above zero;
      // otherwise that axis does not move at all. For example, left 93 and right 93 with dx 10
      // give left 103 and right 83, while right 5 with dx 10 is refused.
      if (dx > 0.0)
      {
        if (right - dx >= 0.0)
        {
          right -= dx;
          left += dx;
        }
      }
      else if (left + dx >= 0.0)
      {
        right -= dx;
        left += dx;
      }
      if (dy > 0.0)
      {
        if (bottom - dy >= 0.0)
        {
          bottom -= dy;
          top += dy;
        }
      }
      else if (top + dy >= 0.0)
      {
        bottom -= dy;
        top += dy;
      }
      // Panning goes through RefreshCrop, which has no quality check, because the cropped area
      // does not change size.
      this.RefreshCrop(left, top, right, bottom);
    }

    /// <summary>
    /// Clamps the four borders to zero or more and converts them to fractions of brdCrop's size in
    /// _Result and _ResultOK. It then applies them to brdCrop and places the corner handles.
    /// Returns false if applying them throws.
    /// </summary>
    private bool RefreshCrop(double l, double t, double r, double b)
    {
      l = Math.Max(l, 0.0);
      r = Math.Max(r, 0.0);
      t = Math.Max(t, 0.0);
      b = Math.Max(b, 0.0);
      // Example: with brdCrop 420×300 and borders 93.33, 0, 93.33, 0, _Result is (0.222, 0, 0.222,
      // 0) and _ResultOK is (0.222, 0, 0.778, 1).
      this._Result = new Rect(l / this.brdCrop.Width, t / this.brdCrop.Height, r / this.brdCrop.Width, b / this.brdCrop.Height);
      this._ResultOK = new Rect(this._Result.Left, this._Result.Top, 1.0 - this._Result.Width, 1.0 - this._Result.Height);
      try
      {
        this.brdCrop.BorderThickness = new Thickness(l, t, r, b);
        // Each handle sits 10 units outside its corner. The bottom ones use offset instead of the
        // fixed -10.
        this.TopLeft.Margin = new Thickness(-10.0 + this.brdCrop.BorderThickness.Left, -10.0 + this.brdCrop.BorderThickness.Top, 0.0, 0.0);
        this.TopRight.Margin = new Thickness(0.0, -10.0 + this.brdCrop.BorderThickness.Top, -10.0 + this.brdCrop.BorderThickness.Right, 0.0);
        this.BottomLeft.Margin = new Thickness(-10.0 + this.brdCrop.BorderThickness.Left, 0.0, 0.0, this.offset + this.brdCrop.BorderThickness.Bottom);
        this.BottomRight.Margin = new Thickness(0.0, 0.0, -10.0 + this.brdCrop.BorderThickness.Right, this.offset + this.brdCrop.BorderThickness.Bottom);
        ((Border) this.brdCrop.Child).BorderThickness = new Thickness(Math.Round(this.brdCrop.BorderThickness.Left) > 0.0 ? 1.0 : 0.0, Math.Round(this.brdCrop.BorderThickness.Top) > 0.0 ? 1.0 : 0.0, Math.Round(this.brdCrop.BorderThickness.Right) > 0.0 ? 1.0 : 0.0, Math.Round(this.brdCrop.BorderThickness.Bottom) > 0.0 ? 1.0 : 0.0);
        return true;
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// Works like RefreshCrop, but first checks the pixel area the crop keeps from the original
    /// photo. If that area is below mpx, it shows the quality warning and returns false, leaving
    /// the crop unchanged.
    /// </summary>
    private bool RefreshCropResize(double l, double t, double r, double b)
    {
      l = Math.Max(l, 0.0);
      r = Math.Max(r, 0.0);
      t = Math.Max(t, 0.0);
      b = Math.Max(b, 0.0);
      Rect rect = new Rect(l / this.brdCrop.Width, t / this.brdCrop.Height, r / this.brdCrop.Width, b / this.brdCrop.Height);
      // Kept width is the original width less the left and right fractions of it, truncated to an
      // integer. For example, width 2000 with 100-unit borders on a 420-unit frame keeps 2000 −
      // 2000 × 0.476 ≈ 1047 pixels.
      double keptWidth = (int)((double)this.originalSize.Width - ((double)this.originalSize.Width * rect.Left + (double)this.originalSize.Width * rect.Width));
      double keptHeight = (int)((double)this.originalSize.Height - ((double)this.originalSize.Height * rect.Top + (double)this.originalSize.Height * rect.Height));
      if (keptWidth * keptHeight < this.mpx)
      {
        // The warning is not shown while the bad-quality banner for the whole photo is already
        // visible.
        if (!this.brdbadquality.IsVisible)
          this.brdquality.Visibility = Visibility.Visible;
        return false;
      }
      this.brdquality.Visibility = Visibility.Collapsed;
      this._Result = rect;
      this._ResultOK = new Rect(this._Result.Left, this._Result.Top, 1.0 - this._Result.Width, 1.0 - this._Result.Height);
      this.brdCrop.BorderThickness = new Thickness(l, t, r, b);
      this.TopLeft.Margin = new Thickness(-10.0 + this.brdCrop.BorderThickness.Left, -10.0 + this.brdCrop.BorderThickness.Top, 0.0, 0.0);
      this.TopRight.Margin = new Thickness(0.0, -10.0 + this.brdCrop.BorderThickness.Top, -10.0 + this.brdCrop.BorderThickness.Right, 0.0);
      this.BottomLeft.Margin = new Thickness(-10.0 + this.brdCrop.BorderThickness.Left, 0.0, 0.0, this.offset + this.brdCrop.BorderThickness.Bottom);
      this.BottomRight.Margin = new Thickness(0.0, 0.0, -10.0 + this.brdCrop.BorderThickness.Right, this.offset + this.brdCrop.BorderThickness.Bottom);
      ((Border) this.brdCrop.Child).BorderThickness = new Thickness(Math.Round(this.brdCrop.BorderThickness.Left) > 0.0 ? 1.0 : 0.0, Math.Round(this.brdCrop.BorderThickness.Top) > 0.0 ? 1.0 : 0.0, Math.Round(this.brdCrop.BorderThickness.Right) > 0.0 ? 1.0 : 0.0, Math.Round(this.brdCrop.BorderThickness.Bottom) > 0.0 ? 1.0 : 0.0);
      return true;
    }

    /// <summary>
    /// Resizes from the top-left corner while keeping the 7:9 ratio. The horizontal delta is
    /// applied first, moving left by dx and top by dx / ratio. The vertical delta is applied
    /// second, moving top by dy and left by dy × ratio. Each step is checked by RefreshCropResize.
    /// </summary>
    private void TopLeft_MouseMove(object sender, MouseEventArgs e)
    {
      if (Mouse.Captured != sender)
        return;
      Point position = e.GetPosition(brInquadra);
      // Deltas are rounded to whole units; startPoint is reset so the next event measures from
      // here.
      double dx = Math.Round(position.X - this.startPoint.X, 0);
      position = e.GetPosition(brInquadra);
      double dy = Math.Round(position.Y - this.startPoint.Y, 0);
      position = e.GetPosition(brInquadra);
      this.startPoint = position;
      double left = this.brdCrop.BorderThickness.Left;
      double right = this.brdCrop.BorderThickness.Right;
      double top = this.brdCrop.BorderThickness.Top;
      double bottom = this.brdCrop.BorderThickness.Bottom;
      double newLeft = left + dx;
      if (newLeft < 0.0)
        return;
      // Example: with ratio 7/9, dx 7 moves the top border by 9 so the frame stays 7:9.
      if (this.ratio != 0.0)
        top += dx / this.ratio;
      // If the horizontal step is refused, the vertical step is not tried.
      if (top < 0.0 || !this.RefreshCropResize(newLeft, top, right, bottom))
        return;
      // The second step reads the borders back from brdCrop, so it builds on the values the first
      // step accepted.
      double leftAfterX = this.brdCrop.BorderThickness.Left;
      double rightAfterX = this.brdCrop.BorderThickness.Right;
      double topAfterX = this.brdCrop.BorderThickness.Top;
      double bottomAfterX = this.brdCrop.BorderThickness.Bottom;
      double newTop = topAfterX + dy;
      if (newTop < 0.0)
        return;
      if (this.ratio != 0.0)
        leftAfterX += dy * this.ratio;
      if (leftAfterX < 0.0)
        return;
      this.RefreshCropResize(Math.Max(leftAfterX, 0.0), newTop, rightAfterX, bottomAfterX);
    }

    /// <summary>
    /// Same two-step resize as the top-left handle, for the top-right corner. dx is negated so that
    /// dragging right shrinks the right border, which enlarges the frame.
    /// </summary>
    private void TopRight_MouseMove(object sender, MouseEventArgs e)
    {
      if (Mouse.Captured != sender)
        return;
      Point position = e.GetPosition(brInquadra);
      double dx = Math.Round(position.X - this.startPoint.X, 0) * -1.0;
      position = e.GetPosition(brInquadra);
      double dy = Math.Round(position.Y - this.startPoint.Y, 0);
      position = e.GetPosition(brInquadra);
      this.startPoint = position;
      double left = this.brdCrop.BorderThickness.Left;
      double right = this.brdCrop.BorderThickness.Right;
      double top = this.brdCrop.BorderThickness.Top;
      double bottom = this.brdCrop.BorderThickness.Bottom;
      double newRight = right + dx;
      if (newRight < 0.0)
        return;
      if (this.ratio != 0.0)
        top += dx / this.ratio;
      if (top < 0.0 || !this.RefreshCropResize(left, top, newRight, bottom))
        return;
      double leftAfterX = this.brdCrop.BorderThickness.Left;
      double rightAfterX = this.brdCrop.BorderThickness.Right;
      double topAfterX = this.brdCrop.BorderThickness.Top;
      double bottomAfterX = this.brdCrop.BorderThickness.Bottom;
      double newTop = topAfterX + dy;
      if (newTop < 0.0)
        return;
      if (this.ratio != 0.0)
        rightAfterX += dy * this.ratio;
      if (rightAfterX < 0.0)
        return;
      this.RefreshCropResize(leftAfterX, newTop, Math.Max(rightAfterX, 0.0), bottomAfterX);
    }

    /// <summary>
    /// Resizes from the bottom-left corner in a single step from the vertical delta. dy is negated
    /// so that dragging up enlarges the bottom border, and left moves by dy × ratio.
    /// </summary>
    private void BottomLeft_MouseMove(object sender, MouseEventArgs e)
    {
      if (Mouse.Captured != sender)
        return;
      Point position = e.GetPosition(brInquadra);
      double dx = Math.Round(position.X - this.startPoint.X, 0);
      position = e.GetPosition(brInquadra);
      double dy = Math.Round(position.Y - this.startPoint.Y, 0) * -1.0;
      position = e.GetPosition(brInquadra);
      this.startPoint = position;
      double left = this.brdCrop.BorderThickness.Left;
      double right = this.brdCrop.BorderThickness.Right;
      double top = this.brdCrop.BorderThickness.Top;
      double newBottom = this.brdCrop.BorderThickness.Bottom + dy;
      if (newBottom < 0.0)
        return;
      if (this.ratio != 0.0)
        left += dy * this.ratio;
      if (left < 0.0)
        return;
      this.RefreshCropResize(Math.Max(left, 0.0), top, right, newBottom);
    }

    /// <summary>
    /// Two-step resize from the bottom-right corner. Both deltas are negated so that dragging right
    /// or down shrinks the right or bottom border, enlarging the frame.
    /// </summary>
    private void BottomRight_MouseMove(object sender, MouseEventArgs e)
    {
      if (Mouse.Captured != sender)
        return;
      Point position = e.GetPosition(brInquadra);
      double dx = Math.Round(position.X - this.startPoint.X, 0) * -1.0;
      position = e.GetPosition(brInquadra);
      double dy = Math.Round(position.Y - this.startPoint.Y, 0) * -1.0;
      position = e.GetPosition(brInquadra);
      this.startPoint = position;
      double left = this.brdCrop.BorderThickness.Left;
      double right = this.brdCrop.BorderThickness.Right;
      double top = this.brdCrop.BorderThickness.Top;
      double bottom = this.brdCrop.BorderThickness.Bottom;
      double newRight = right + dx;
      if (newRight < 0.0)
        return;
      if (this.ratio != 0.0)
        bottom += dx / this.ratio;
      if (bottom < 0.0 || !this.RefreshCropResize(left, top, newRight, bottom))
        return;
      double leftAfterX = this.brdCrop.BorderThickness.Left;
      double rightAfterX = this.brdCrop.BorderThickness.Right;
      double topAfterX = this.brdCrop.BorderThickness.Top;
      double bottomAfterX = this.brdCrop.BorderThickness.Bottom;
      double newBottom = bottomAfterX + dy;
      if (newBottom < 0.0)
        return;
      if (this.ratio != 0.0)
        rightAfterX += dy * this.ratio;
      if (rightAfterX < 0.0)
        return;
      this.RefreshCropResize(leftAfterX, topAfterX, Math.Max(rightAfterX, 0.0), newBottom);
    }

    /// <summary>
    /// Applies the current crop rectangle to every element on the sheet and has each one re-crop
    /// its image.
    /// </summary>
    private void BElaboraFoto_Click(object sender, RoutedEventArgs e)
    {
      foreach (ZentazoElement haltoElement in this.ls)
      {
        haltoElement.RectCrop = this._ResultOK;
        haltoElement.ArrangeRitaglia();
      }
    }

    /// <summary>
    /// Builds the book model for the order's format and sizes the sheet canvas from the first page,
    /// loading empty thumbnails for every page. The element manager is created only on the first
    /// call.
    /// </summary>
    public void InitComposer()
    {
      if (App.ActiveOrdine.NodoFormato == null)
        App.ActiveOrdine.NodoFormato = App.Listino.GetNodoByFormato(App.ActiveOrdine.IDFormato);
      this.Libro = CalroBex.LibriElement.LibroManager.CreateLibro(App.Listino, App.ActiveOrdine.IDFormato, App.IsBrivobex, App.ActiveOrdine.RuotaMisure, App.ActiveOrdine.Copertina, null);
      // Every page gets a fresh GUID as its name.
      foreach (PageBase pagina in this.Libro.Pagine)
        pagina.NomePagina = Guid.NewGuid().ToString();
      string nomeSfondo = ".PaginaSingola";
      // Page size in centimetres becomes pixels at DPIBase: a 10 cm page gives 10 × 96 / 2.54 ≈
      // 377.95 pixels.
      this.brdCanvas.Width = CommonData.Utility.DimSafe(this.Libro.Pagine[0].Modello.SuperficieCM.Width * (double) this.DPIBase / 2.54);
      this.brdCanvas.Height = CommonData.Utility.DimSafe(this.Libro.Pagine[0].Modello.SuperficieCM.Height * (double) this.DPIBase / 2.54);
      Size firstPageSize = CommonData.Utility.SizeSafe(this.brdCanvas.Width, this.brdCanvas.Height);
      Size lastPageSize = CommonData.Utility.SizeSafe(this.Libro.Pagine[this.Libro.Pagine.Count - 1].Modello.SuperficieCM.Width * (double) this.DPIBase / 2.54, this.Libro.Pagine[this.Libro.Pagine.Count - 1].Modello.SuperficieCM.Height * (double) this.DPIBase / 2.54);
      this.mnmanager.LoadMiniatureVuote(this.Libro.Pagine.Count, (FrameworkElement) this.brdCanvas.Child, new string[1]
      {
        this.Libro.Pagine.Count.ToString() + nomeSfondo
      }, firstPageSize, lastPageSize);
      // Later calls return here and reuse the existing manager and canvas binding.
      if (this.Manager != null)
        return;
      this.Manager = new GarbeRel.ElementManager(TipiComposizione.Composer);
      GarbeRel.ElementManager.PathActiveOrdine = App.ActiveOrdine.DirectoryBase;
      this.Manager.CVSParent = (Canvas) this.brdCanvas.Child;
      this.Manager.EliminaAllElementi(true);
      this.Manager.ResetLayOut(false, false);
    }

    /// <summary>
    /// Fills the sheet with a 3-row × 2-column grid of the selected photo. Each cell gets a photo
    /// element and a placeholder of fixed size, centred in its cell. The images are then loaded
    /// into the placeholders.
    /// </summary>
    private void CreaFotoTessera()
    {
      if (this.Manager == null)
      {
        this.Manager = new GarbeRel.ElementManager(TipiComposizione.Composer);
        GarbeRel.ElementManager.PathActiveOrdine = App.ActiveOrdine.DirectoryBase;
        this.Manager.CVSParent = (Canvas) this.brdCanvas.Child;
      }
      this.Manager.EliminaAllElementi(true);
      this.ls.Clear();
      if (this.Libro == null)
        ((Panel) this.brdCanvas.Child).Children.Clear();
      double slotWidth = 132.28346456692913;
      double slotHeight = 170.07874015748033;
      double marginX = 75.59055118110236;
      double marginY = 37.79527559055118;
      // Uses ActualWidth and ActualHeight, so the canvas must already be laid out. Half of each
      // margin goes before the first cell.
      double columnWidth = (this.brdCanvas.ActualWidth - marginX) / 2.0;
      double rowHeight = (this.brdCanvas.ActualHeight - marginY) / 3.0;
      for (int rowIndex = 0; rowIndex < 3; ++rowIndex)
      {
        for (int columnIndex = 0; columnIndex < 2; ++columnIndex)
        {
          this.ls.Add(this.Manager.AggiungiElemento(((ViewModel.FotosVM) this.DataContext).SelectedPhoto.FullPath, new Point(100.0, 100.0), ZentazoElementType.Foto, ""));
          // Example: with a canvas 400 wide, each column is (400 − 75.59) / 2 ≈ 162.2, and column
          // 0 starts at 37.8 + (162.2 − 132.28) / 2 ≈ 52.8, column 1 at ≈ 215.
          this.Manager.AggiungiSegnaposto(new Point((marginX / 2.0 + columnIndex * columnWidth + (columnWidth - slotWidth) / 2.0), (marginY / 2.0 + rowIndex * rowHeight + (rowHeight - slotHeight) / 2.0)), CommonData.Utility.SizeSafe(slotWidth, slotHeight));
        }
      }
      this.Manager.LoadImgToSegnaposto(false);
      // The first selected element is deselected, and every element's swap image is hidden.
      if (this.Manager.SelectedElement != null && this.Manager.SelectedElement.Count >= 1)
        this.Manager.SelectedElement[0].IsSelected = false;
      foreach (ZentazoElement haltoElement in this.ls)
        haltoElement.GetImgSwap().Visibility = Visibility.Collapsed;
    }

    /// <summary>
    /// When the book defines a locked element with nonzero MaxFoto and RepeatFoto, replaces the
    /// sheet's photo elements with MaxFoto × RepeatFoto copies of the first photo. Otherwise it
    /// leaves the CreaFotoTessera layout untouched.
    /// </summary>
    private void ElaboraLayout()
    {
      if (this.Libro.Property.ElementoBloccato == null || this.Libro.Property.ElementoBloccato.MaxFoto == 0 || this.Libro.Property.ElementoBloccato.RepeatFoto == 0)
        return;
      this.Manager.EliminaAllZentazoElement();
      this.ls.Clear();
      // If photos are still counted after the elements were removed, the method stops with ls
      // already empty.
      if (this.Manager.CountFoto(false).Count != 0)
        return;
      for (int fotoIndex = 0; fotoIndex < this.Libro.Property.ElementoBloccato.MaxFoto; ++fotoIndex)
      {
        // Example: MaxFoto 1 and RepeatFoto 6 add six elements, all showing FotoPrint[0].
        for (int repeatIndex = 0; repeatIndex < this.Libro.Property.ElementoBloccato.RepeatFoto; ++repeatIndex)
          this.ls.Add(this.Manager.AggiungiElemento(((ViewModel.FotosVM) this.DataContext).FotoPrint[0].FullPath, new Point(20.0, 20.0), ZentazoElementType.Foto, "", true));
      }
      this.Manager.LoadImgToSegnaposto(false);
    }

    /// <summary>
    /// Rotates the selected photo by a further 90 degrees and saves it under
    /// Service\FotoRuotate\&lt;angle&gt; in the order folder. It returns the rotated file's path
    /// and reuses an existing file with that name.
    /// </summary>
    private string RotateAndSaveImage()
    {
      string[] pathParts = new FileInfo(((ViewModel.FotosVM) this.DataContext).SelectedPhoto.FullPath).FullName.Split('\\');
      int angle = 90;
      if (pathParts.Length > 2)
      {
        // The loop runs once, on the parent folder's name. A numeric name adds its value, so a
        // photo already in ...\90\ becomes 180. A non-numeric name parses to 0 and gives 90.
        for (int index = pathParts.Length - 2; index < pathParts.Length - 1; ++index)
        {
          int result = 0;
          int.TryParse(pathParts[index], out result);
          angle += result;
        }
      }
      // One subtraction is enough because the angle starts at 90 and a previous rotation folder
      // holds at most 270, so 270 + 90 wraps to 0.
      if (angle >= 360)
        angle -= 360;
      string serviceFolder = Path.Combine(App.ActiveOrdine.DirectoryBase, "Service");
      if (!Directory.Exists(serviceFolder))
        Directory.CreateDirectory(serviceFolder);
      string rotatedFolder = Path.Combine(serviceFolder, "FotoRuotate");
      if (!Directory.Exists(rotatedFolder))
        Directory.CreateDirectory(rotatedFolder);
      string angleFolder = Path.Combine(rotatedFolder, angle.ToString());
      if (!Directory.Exists(angleFolder))
        Directory.CreateDirectory(angleFolder);
      string rotatedPath = Path.Combine(angleFolder, pathParts[pathParts.Length - 1]);
      // An existing file at the target path is returned without being rotated again.
      if (!File.Exists(rotatedPath))
      {
        using (System.Drawing.Image image = System.Drawing.Image.FromFile(((ViewModel.FotosVM) this.DataContext).SelectedPhoto.FullPath))
        {
          // The output format follows the file extension; anything other than png, gif, tif or
          // tiff is saved as JPEG.
          System.Drawing.Imaging.ImageFormat format = System.Drawing.Imaging.ImageFormat.Jpeg;
          if (Path.GetExtension(rotatedPath).ToLower() == ".png")
            format = System.Drawing.Imaging.ImageFormat.Png;
          if (Path.GetExtension(rotatedPath).ToLower() == ".gif")
            format = System.Drawing.Imaging.ImageFormat.Gif;
          if (Path.GetExtension(rotatedPath).ToLower() == ".tif")
            format = System.Drawing.Imaging.ImageFormat.Tiff;
          if (Path.GetExtension(rotatedPath).ToLower() == ".tiff")
            format = System.Drawing.Imaging.ImageFormat.Tiff;
          // The rotation is applied to the selected file itself, which may already be a rotated
          // copy, so repeated clicks add 90 degrees each time.
          image.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
          image.Save(rotatedPath, format);
        }
      }
      return rotatedPath;
    }

    /// <summary>
    /// Replaces the photo list with the rotated copy and re-arranges the preview, crop and sheet
    /// from scratch.
    /// </summary>
    private void RuotaFoto_Click(object sender, RoutedEventArgs e)
    {
      string path = this.RotateAndSaveImage();
      this.originalSize = FolderBrowser.ImageHelper.GetDimensions(path, 0);
      this.szFormatoExt = ImageUtility.ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float) this.ratio, 1f), new double?(0.0), new double?(0.0), true);
      ((ViewModel.FotosVM) this.DataContext).FotoPrint.Clear();
      ((ViewModel.FotosVM) this.DataContext).FotoPrint.Add(new ViewModel.PhotoPrint()
      {
        WidthFormato = (double) this.szFormatoExt.Width,
        HeightFormato = (double) this.szFormatoExt.Height,
        FullPath = path,
        ShowPath = path
      });
      this.ArrangeFototessera();
    }

    /// <summary>
    /// Signature of the ChiudiClick and CarrelloClick events; it matches a routed event handler so
    /// click arguments can be passed straight through.
    /// </summary>
    public delegate void ClickHandler(object sender, RoutedEventArgs e);
  }
}
