/*
 * Lets the user put the content pages of a saved book into a print sequence and choose a material
 * for each one, then splits the book into one single-page sub-order per content page and sends
 * them through the cart. InitSequenziatore must run first: it loads the book XML and its thumbnail
 * images and binds a SeqPageVM whose BookPage and BookBoxes lists the handlers edit. Drag and
 * drop, the automatic sequence and the material combo boxes link a page to a box through a shared
 * MMOrder and copy MMOrder and Materiale into the book's PageBase objects. Quote and order buttons
 * run ControlliOK, then CreaOrdiniMultimateria, then the cart. The fields lbr, lspagine,
 * skipComboBox_SelectionChanged and clearcarello carry state between these steps.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Markup;
using System.IO;
using System.Windows.Media;
using System.Windows.Input;
using System.Linq;
using System.Windows.Xps;
using CommonData;
using ImageUtility;
using CalroBex;
using CalroBex.LibriElement;
using CalroBex.StoreElement;

namespace TorvoLin
{
    // <summary>
    // Interaction logic for SequeziatoreMM.xaml
    // </summary>
    public partial class SequeziatoreMM : UserControl
    {
        /// <summary>
        /// Book read from ordine.FileLibro in InitSequenziatore; its PageBase objects receive
        /// MMOrder and Materiale and are saved back by CreaOrdiniMultimateria and
        /// SaveProgress_Click.
        /// </summary>
        private Libro lbr;
        /// <summary>
        /// Thumbnails taken from the order's Miniature/_min.xps, one per page in lbr.Pagine order,
        /// covers included, so content pages are found by their position among all pages.
        /// </summary>
        private List<BitmapImage> lspagine;
        /// <summary>
        /// Main order being split; null until InitSequenziatore runs, which several handlers check
        /// for.
        /// </summary>
        private Ordine ordine;
        /// <summary>
        /// Single instance reused by CreaMiniaturaMM to build the _min.xps of every sub-order.
        /// </summary>
        private MiniatureLibrary.MiniatureControl mnmanager = new MiniatureLibrary.MiniatureControl();
        private bool modificato;

        /// <summary>
        /// Resolution used for all rendering here and to turn centimetres into pixels (cm * 96 /
        /// 2.54).
        /// </summary>
        private int DPIBase = 96;
        /// <summary>
        /// While true, ComboBox_SelectionChanged does nothing, so selection changes raised by
        /// binding or by bulk updates don't run limit checks or dialogs; InitSequenziatore sets it
        /// and UserControl_IsVisibleChanged clears it once the control is visible.
        /// </summary>
        private bool skipComboBox_SelectionChanged;

        /// <summary>
        /// Only Move is offered when a page is dragged onto a box.
        /// </summary>
        private DragDropEffects allowedEffects = DragDropEffects.Move;

        /// <summary>
        /// When true, the next visibility change empties the cart and drops this book's sub-orders;
        /// OrdinaCarrello sets it to false when FTP is not active, so that change keeps them.
        /// </summary>
        private bool clearcarello = true;

        /// <summary>
        /// False when CreaOrdiniMultimateria stopped before creating every sub-order.
        /// </summary>
        private bool ordiniMMCreati;

        public SequeziatoreMM()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Writes a sub-order's thumbnails for one page into MiniatureFolder: copertina.jpg and
        /// _min.xps without frames, then COPA.jpg and COPP.jpg, the left and right page areas of
        /// the framed canvas; CreaOrdiniMultimateria then points the sub-order at these file names.
        /// </summary>
        private void CreaMiniaturaMM(string MiniatureFolder, PageBase item, int idPaginaIniziale)
        {
            if (!Directory.Exists(MiniatureFolder)) Directory.CreateDirectory(MiniatureFolder);
            Image img = new Image();
            // Position among all pages, which already counts the covers, because lspagine holds an
            // image for every page, covers included.
            int index = lbr.Pagine.IndexOf(item);
            if (index >= 0 && index < lspagine.Count) img.Source = lspagine[index];

            Canvas retVisual = new Canvas();

            Border leftBorder = new Border();
            leftBorder.BorderBrush = new SolidColorBrush(Colors.DimGray);
            leftBorder.BorderThickness = new Thickness(2);
            // Each frame covers half the image width and its full height, so the two frames split
            // the image into left and right halves; e.g. a 1000x700 thumbnail gives two 500x700
            // frames.
            leftBorder.Width = Utility.DimSafe(((BitmapImage)img.Source).PixelWidth / 2);
            leftBorder.Height = Utility.DimSafe(((BitmapImage)img.Source).PixelHeight);
            leftBorder.InvalidateArrange();
            leftBorder.UpdateLayout();

            Border rightBorder = new Border();
            rightBorder.BorderBrush = new SolidColorBrush(Colors.DimGray);
            rightBorder.BorderThickness = new Thickness(0, 2, 2, 2);
            rightBorder.Width = Utility.DimSafe(((BitmapImage)img.Source).PixelWidth / 2);
            rightBorder.Height = Utility.DimSafe(((BitmapImage)img.Source).PixelHeight);
            // The right frame starts where the left one ends, and it has no left edge, so the
            // middle line is drawn once.
            Canvas.SetLeft(rightBorder, rightBorder.Width);
            rightBorder.InvalidateArrange();
            rightBorder.UpdateLayout();

            retVisual.Children.Add(img);

            // Prepares one empty miniature slot with the double-page layout; SetMiniatura below
            // fills slot 0.
            mnmanager.LoadMiniatureVuote(1, new Canvas(), new[] { "1.PaginaDoppiaLinea" }, new Size(800, 600), new Size(800, 600));
            // Rendered before the frames are added, so copertina.jpg shows the bare image.
            RenteTor.DrawManager.CanvasToImageFile(Path.Combine(MiniatureFolder, "copertina.jpg"), retVisual, Utility.SizeSafe(((BitmapImage)img.Source).PixelWidth, ((BitmapImage)img.Source).PixelHeight), Utility.SizeSafe(((BitmapImage)img.Source).PixelWidth, ((BitmapImage)img.Source).PixelHeight), 0, RenteTor.DrawManager.PageArea.pagina, DPIBase);
            // The miniature is sized from the page model surface in centimetres; e.g. a 21 cm
            // width gives 21 * 96 / 2.54 ≈ 794 pixels.
            mnmanager.SetMiniatura(0, retVisual, MiniatureLibrary.Miniatura.ITipoMiniatura.StaticJPG, Utility.SizeSafe(item.Modello.SuperficieCM.Width * DPIBase / 2.54, item.Modello.SuperficieCM.Height * DPIBase / 2.54),
                "", MiniatureLibrary.ModePage.Insert, new List<FrameworkElement> { null });
            mnmanager.SaveIntoFile(Path.Combine(MiniatureFolder, "_min.xps"));

            // Frames go in only after copertina.jpg and _min.xps are written, so they appear only
            // in COPA.jpg and COPP.jpg.
            retVisual.Children.Add(leftBorder);
            retVisual.Children.Add(rightBorder);

            // Same canvas, but only the left area (sin) goes to COPA.jpg and only the right area
            // (dex) to COPP.jpg on the next line.
            RenteTor.DrawManager.CanvasToImageFile(Path.Combine(MiniatureFolder, "COPA.jpg"), retVisual, Utility.SizeSafe(((BitmapImage)img.Source).PixelWidth, ((BitmapImage)img.Source).PixelHeight), Utility.SizeSafe(((BitmapImage)img.Source).PixelWidth, ((BitmapImage)img.Source).PixelHeight), 0, RenteTor.DrawManager.PageArea.sin, DPIBase);

            RenteTor.DrawManager.CanvasToImageFile(Path.Combine(MiniatureFolder, "COPP.jpg"), retVisual, Utility.SizeSafe(((BitmapImage)img.Source).PixelWidth, ((BitmapImage)img.Source).PixelHeight), Utility.SizeSafe(((BitmapImage)img.Source).PixelWidth, ((BitmapImage)img.Source).PixelHeight), 0, RenteTor.DrawManager.PageArea.dex, DPIBase);

        }

        /// <summary>
        /// Loads the order's book and thumbnails, rebuilds the list of multi-material formats
        /// allowed for this order and binds a new SeqPageVM as DataContext; it must run before any
        /// other handler here.
        /// </summary>
        public void InitSequenziatore(Ordine ordine)
        {
            // Keeps the page count, because CreaOrdiniMultimateria later overwrites
            // NumeroPagineLibro with 1.
            ordine.NumeroPagineLibroBK = ordine.NumeroPagineLibro;
            this.ordine = ordine;
            string minfolder = Path.Combine(ordine.DirectoryBase, "Miniature");
            // Thumbnail list must match lbr.Pagine position by position, since later code indexes
            // it with page positions.
            lspagine = MiniatureLibrary.MiniatureManager.EstraiMiniature(Path.Combine(minfolder, "_min.xps"));

            SeqPageVM trans = new SeqPageVM();
            lbr = LibroManager.ReadFromXML(ordine.FileLibro.FileName, false);
            App.storeViewModel.FormatiMateria.Clear();

            
            // Only multi-material products whose Tags contain this order's IDFormato as text are
            // offered as page materials.
            foreach (ProductInfo p in App.storeViewModel.AllFormati.Where(x => x.IsMultiMateriale == true && x.Tags.Contains(ordine.IDFormato.ToString())).ToList())
            {
                App.storeViewModel.FormatiMateria.Add(p);
            }

            btAcc.IsEnabled = false;
            btVal.IsEnabled = false;

            // Accessory and case buttons stay disabled unless the order has several covers; cases
            // also need at least one case for the format node.
            if (this.ordine.HasVarieCopertine)
            {
                btAcc.IsEnabled = true;
                if (ViewModel.CopertineVM.GetValigeCount(this.ordine.NodoFormato) > 0)
                {
                    btVal.IsEnabled = true;
                }
            }

            // Blocks the combo handler while LoadPage and binding set initial selections.
            skipComboBox_SelectionChanged = true;
            trans.LoadPage(lbr, lspagine);
            // Removes any cursor override left in place before this control got the order.
            Mouse.OverrideCursor = null;
            DataContext = trans;
        }

        /// <summary>
        /// Ends the capture taken on mouse down, so a plain click starts no drag.
        /// </summary>
        private void ContentPresenter_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Mouse.Capture(null);
        }

        /// <summary>
        /// A drag starts only while the mouse is held on this element, that is, captured by
        /// ContentPresenter_PreviewMouseLeftButtonDown and not yet released.
        /// </summary>
        private void ContentPresenter_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.Captured != (UIElement) sender)
                return;
            // Payload is a dictionary keyed "pagina" holding the dragged SeqPage; Border_Drop
            // reads it back by type and key.
            Dictionary<string, SeqPage> dict = new Dictionary<string, SeqPage>();
            dict.Add("pagina", (SeqPage) ((FrameworkElement) sender).DataContext);
            DragDrop.DoDragDrop((UIElement)sender, dict, allowedEffects);
        }

        /// <summary>
        /// Capturing here lets PreviewMouseMove tell a press on this element from a drag that
        /// started elsewhere.
        /// </summary>
        private void ContentPresenter_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Mouse.Capture((UIElement) sender);
        }

        /// <summary>
        /// Places the dragged page into the target box: both get the box's 1-based position as
        /// MMOrder, which links the pair, and the box takes the page's thumbnail.
        /// </summary>
        private void Border_Drop(object sender, DragEventArgs e)
        {
            Dictionary<string, SeqPage> vincolo = null;

            try
            {
                // If the data can't be read as the dictionary, a message is shown and vincolo
                // stays null, so the method returns below.
                vincolo =
                    (Dictionary<string, SeqPage>)e.Data.GetData(typeof(Dictionary<string, SeqPage>));
            }
            catch
            { MessageBox.Show("Invalid element"); }


            if (vincolo == null)
                return;

            if (vincolo.Keys.Count == 0) return;
            // A box that already holds a page (non-zero MMOrder) takes no second page.
            if (((SeqPage)((FrameworkElement)sender).DataContext).MMOrder!=0) return;
            if (vincolo.Keys.ToList()[0] == "pagina")
            {
                // Position is 1-based; e.g. dropping on the third box gives MMOrder 3, which is
                // also what Pagina.MMOrder gets, and what CreaOrdiniMultimateria sorts by.
                int n = ((SeqPageVM) DataContext).BookBoxes.IndexOf((SeqPage) ((FrameworkElement) sender).DataContext) + 1;
                
                // Setting both the SeqPage and its PageBase keeps the view and the book that is
                // saved the same.
                vincolo["pagina"].MMOrder = n;
                vincolo["pagina"].Pagina.MMOrder = n;
                vincolo["pagina"].Notifica("Pagina");
                vincolo["pagina"].Notifica("BoxPieno");
                vincolo["pagina"].Notifica("MMOrder");

                ((SeqPage)((FrameworkElement)sender).DataContext).Image = lspagine[vincolo["pagina"].IndexPagina-1];
                ((SeqPage)((FrameworkElement)sender).DataContext).MMOrder = n;
                ((SeqPage)((FrameworkElement)sender).DataContext).Notifica("Image");
                ((SeqPage)((FrameworkElement)sender).DataContext).Notifica("MMOrder");
                ((SeqPage)((FrameworkElement)sender).DataContext).Notifica("BoxVuoto");
                ((SeqPage)((FrameworkElement)sender).DataContext).Notifica("BoxPieno");

                ((SeqPageVM)DataContext).NotificaTotali();
            }
        }

        /// <summary>
        /// Empties the clicked box: finds the page whose PageBase MMOrder equals the box's, clears
        /// that page's position and material in both view and book, then clears the box.
        /// </summary>
        private void DeleteImg(object sender, MouseButtonEventArgs e)
        {
            int pos = ((SeqPage)((FrameworkElement) sender).DataContext).MMOrder;
            SeqPage valore=null;
            // Match is on Pagina.MMOrder, the value Border_Drop and the automatic sequence write.
            foreach (SeqPage item in ((SeqPageVM)DataContext).BookPage)
            {
                if (item.Pagina.MMOrder == pos)
                {
                    valore = item;
                    break;
                }
            }
            // Pagina.Materiale is reset too, so ControlliOK will again report the page as lacking
            // a material.
            valore.MMOrder = 0;
            valore.SelectedMateriale = null;
            valore.Pagina.MMOrder = 0;
            valore.Pagina.Materiale = 0;
            valore.Notifica("BoxVuoto");
            valore.Notifica("BoxPieno");
            valore.Notifica("MMOrder");

            ((SeqPage) ((FrameworkElement) sender).DataContext).SelectedMateriale = null;
            ((SeqPage) ((FrameworkElement) sender).DataContext).MMOrder = 0;
            ((SeqPage) ((FrameworkElement) sender).DataContext).Notifica("MMOrder");
            ((SeqPage) ((FrameworkElement) sender).DataContext).Notifica("BoxVuoto");
            ((SeqPage) ((FrameworkElement) sender).DataContext).Notifica("BoxPieno");
            ((SeqPageVM) DataContext).NotificaTotali();
        }

        /// <summary>
        /// Applies the material chosen in a box: checks the per-material limit, sets image opacity
        /// for empty materials, shows the material's message and copies the choice to the linked
        /// page.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Hidden combos and the skip flag are ignored, so selection changes from binding or
            // bulk updates don't run checks.
            if (!((FrameworkElement) sender).IsVisible)
                return;
            if (skipComboBox_SelectionChanged) return;
            if (!(((FrameworkElement) sender).DataContext is SeqPage)) return;
            SeqPage itemBox=null;
            // The linked page is the BookPage entry whose SeqPage.MMOrder equals the box's.
            foreach (SeqPage item in ((SeqPageVM)DataContext).BookPage)
            {
                if (((SeqPage)((FrameworkElement)sender).DataContext).MMOrder == item.MMOrder)
                {
                    itemBox = item;
                    break;
                }
            }
            if (itemBox == null) return;
            if (((SeqPage)((FrameworkElement)sender).DataContext).SelectedMateriale == null) return;

            // Limit check, opacity and message run only once the combo is loaded; before that only
            // the copy to the page and NotificaTotali below run.
            if (((FrameworkElement) sender).IsLoaded)
            {
                // When the limit for this material is reached, the box gets a placeholder MatPage
                // with a prompt text and the combo goes back to the previous MatPage, or to no
                // selection.
                if (!((SeqPageVM) DataContext).IsMateriaSelezionabile(
                    ((SeqPage) ((FrameworkElement) sender).DataContext).SelectedMateriale))
                {
                    MessageBox.Show("Hai raggiunto il numero massimo di " +
                                    ((SeqPage) ((FrameworkElement) sender).DataContext).SelectedMateriale.Desbreve);
                    (sender as ComboBox).SelectedItem = null;
                    ((SeqPage) ((FrameworkElement) sender).DataContext).SelectedMateriale = new MatPage
                                                                                            {
                                                                                                Desbreve =
                                                                                                    " Scegli il materiale della pagina"
                                                                                            };
                    // RemovedItems holds the earlier selection; when it has none or is not a
                    // MatPage, the combo is cleared with index -1.
                    if (e.RemovedItems.Count > 0)
                    {
                        if (e.RemovedItems[0] is MatPage)
                            (sender as ComboBox).SelectedItem = (MatPage) e.RemovedItems[0];
                        else
                            (sender as ComboBox).SelectedIndex = -1;
                    }
                    else
                        (sender as ComboBox).SelectedIndex = -1;
                    return;
                }

                // An empty-page material (IsVuoto) hides the thumbnail in the box and in the page
                // list; any other material shows it fully.
                if (((SeqPage) ((FrameworkElement) sender).DataContext).SelectedMateriale.IsVuoto)
                {
                   ((SeqPage) ((FrameworkElement) sender).DataContext).ImageOpacity = 0;
                   itemBox.ImageOpacity = 0;
                }

                else
                {
                    ((SeqPage)((FrameworkElement)sender).DataContext).ImageOpacity = 1;
                    itemBox.ImageOpacity = 1;
                }

                // Shows the material's note if it has one, e.g. a production notice.
                if (!string.IsNullOrEmpty(((SeqPage) ((FrameworkElement) sender).DataContext).SelectedMateriale.Messaggio))
                    MessageBox.Show(((SeqPage) ((FrameworkElement) sender).DataContext).SelectedMateriale.Messaggio);
            }

            // Only materials with a non-zero IDFormato are copied to the page.
            if (((SeqPage) ((FrameworkElement) sender).DataContext).SelectedMateriale.IDFormato != 0)
            {
                itemBox.SelectedMateriale = ((SeqPage)((FrameworkElement)sender).DataContext).SelectedMateriale;
            }
            ((SeqPageVM) DataContext).NotificaTotali();
        }

        /// <summary>
        /// Gets a quote: checks the sequence, builds the sub-orders, then needs a login before
        /// asking the cart for the price.
        /// </summary>
        private void PreventivoCarrello_Click(object sender, RoutedEventArgs e)
        {
            if (!ControlliOK()) return;
            CreaOrdiniMultimateria();
            // Stops when a material product was not found; sub-orders made before that stay in the
            // cart.
            if (!ordiniMMCreati) return;
            // Without a successful login no quote is asked for.
            if (!App.h5Main.DoLogin())
                return;

            double costo;
            App.CarrelloVM.PreventivoCarrello(false, out costo, null, null);
        }

        /// <summary>
        /// Places the order: same checks and sub-order build as the quote, then sends the cart.
        /// </summary>
        private void OrdinaCarrello_Click(object sender, RoutedEventArgs e)
        {
            if (!ControlliOK()) return;
            // Clears the send progress panel before the build starts.
            FineInvio();
            CreaOrdiniMultimateria();
            if (!ordiniMMCreati) return;
            OrdinaCarrello();
        }

        /// <summary>
        /// Returns true only when every content page (not Copertina or FaceOff) has a position and
        /// a material; otherwise it lists the problems in the alert panel and fades it in.
        /// </summary>
        private bool ControlliOK()
        {
            // Page numbers count content pages only, from 1; e.g. with a cover then three pages,
            // the third content page is reported as n° 3.
            int pg = 1;
            string msg = "";
            foreach (PageBase item in lbr.Pagine)
            {
                // Covers and FaceOff pages don't need a position or material.
                if (!(item is Copertina) && !(item is FaceOff))
                {
                    if (item.MMOrder == 0)
                        msg += "la pagina n° " + pg.ToString() + " non è stata messa in sequenza" + Environment.NewLine;
                    if (item.Materiale == 0)
                        msg += "per la pagina n° " + pg.ToString() + " non è stato inserito Il materiale" +
                               Environment.NewLine;
                    pg++;
                }
            }
            if (msg != "")
            {
                brdMsg.Opacity = 0;
                alertmsg.Text = msg;
                brdMsg.Visibility = Visibility.Visible;
                // Fades the alert from 0 to 1 opacity over 500 ms, speeding up during the first
                // half (AccelerationRatio 0.5).
                Storyboard stbd = new Storyboard();
                DoubleAnimation da = new DoubleAnimation();
                da.Duration = TimeSpan.FromMilliseconds(500);
                da.From = 0;
                da.AccelerationRatio = 0.5;
                da.To = 1;
                Storyboard.SetTargetProperty(da, new PropertyPath("Opacity"));
                stbd.Children.Add(da);
                brdMsg.BeginStoryboard(stbd);
                return false;
            }
            return true;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            brdMsg.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Puts each content page into the box at the same position, keeping the book's order, and
        /// restores any material already on the page.
        /// </summary>
        private void CompletaSequenzaAutomatica_Click(object sender, RoutedEventArgs e)
        {
            // Blocks the combo handler while selections are set in bulk; it is set back to false
            // at the end.
            skipComboBox_SelectionChanged = true;
            int i = 0;
            int offset = 0;
            // i counts content pages and indexes BookBoxes and BookPage; offset counts all pages,
            // covers too, and indexes lspagine. E.g. with [Copertina, P1, P2], P1 gets MMOrder 1
            // and lspagine[1], and P2 gets MMOrder 2 and lspagine[2].
            foreach (PageBase item in lbr.Pagine)
            {
                if (item is Copertina || item is FaceOff)
                    offset++;
                else
                {
                    ((SeqPageVM) DataContext).BookBoxes[i].MMOrder = i + 1;
                    ((SeqPageVM) DataContext).BookPage[i].MMOrder = i + 1;
                    // Material is looked up among the box's own Materiali by IDFormato; with no
                    // match FirstOrDefault leaves null.
                    if (item.Materiale != 0)
                    {
                        ((SeqPageVM) DataContext).BookBoxes[i].SelectedMateriale =
                            ((SeqPageVM) DataContext).BookBoxes[i].Materiali.Where(
                                x => x.IDFormato == item.Materiale).FirstOrDefault();
                        ((SeqPageVM)DataContext).BookPage[i].SelectedMateriale =
                           ((SeqPageVM)DataContext).BookBoxes[i].Materiali.Where(
                               x => x.IDFormato == item.Materiale).FirstOrDefault();
                    }
                    else
                    {
                        ((SeqPageVM)DataContext).BookBoxes[i].SelectedMateriale = null;
                        ((SeqPageVM)DataContext).BookPage[i].SelectedMateriale = null;
                    }
                    // Writing the position into the PageBase too makes it part of what is saved
                    // and sorted later.
                    item.MMOrder = i + 1;
                    ((SeqPageVM) DataContext).BookBoxes[i].Notifica("BoxVuoto");
                    ((SeqPageVM) DataContext).BookBoxes[i].Notifica("BoxPieno");
                    ((SeqPageVM) DataContext).BookBoxes[i].Notifica("MMOrder");
                    ((SeqPageVM)DataContext).BookBoxes[i].Image = lspagine[offset];

                    ((SeqPageVM)DataContext).BookBoxes[i].Notifica("Image");

                    ((SeqPageVM) DataContext).BookPage[i].Notifica("MMOrder");
                    ((SeqPageVM) DataContext).BookPage[i].Notifica("BoxVuoto");
                    ((SeqPageVM) DataContext).BookPage[i].Notifica("BoxPieno");
                    ((SeqPageVM) DataContext).NotificaTotali();
                    i++;
                    offset++;
                }
            }
            // Combo handling resumes only once every box has been filled.
            skipComboBox_SelectionChanged = false;
        }

        /// <summary>
        /// Splits the book into sub-orders: saves the book, puts the main order in the cart, then
        /// for each content page in MMOrder order makes a one-page book and order for the chosen
        /// material, with thumbnails, replacing any earlier sub-order with the same key.
        /// </summary>
        private void CreaOrdiniMultimateria()
        {
            pbElaborazione.Padre = grdCreaMM;
            pbElaborazione.Value = 0;
            pbElaborazione.Minimum = 0;
            // Progress advances once per page, covers included, so the maximum is the full page
            // count.
            pbElaborazione.Maximum = lbr.Pagine.Count;

            // Saves positions and materials before building anything.
            LibroManager.SaveXML(ordine.FileLibro.FileName, lbr);
            App.CarrelloVM.Clear(false);
            int copie = 0;
            // Copy count falls back to 1 when the text is not a number or is not positive; e.g.
            // "abc" or "-3" give 1, which is also written back to the text box.
            int.TryParse(txtCopie.Text, out copie);
            if (copie <= 0) copie = 1;
            txtCopie.Text = copie.ToString();

            ordine.NumeroCopie = copie;
            // The main order now stands for one page; the original count is kept in
            // NumeroPagineLibroBK by InitSequenziatore.
            ordine.NumeroPagineLibro = 1;
            App.CarrelloVM.AggiungiOrdine(ordine, false, true);
            pbElaborazione.Visualizza(Visibility.Visible);
            
            // Counts the covers met so far.
            int idPaginaIniziale = 0; //la prima pagina ha id 0 tenendo conto l'uso nelle copertine
            // Sorting by MMOrder makes sub-orders follow the sequence the user built; covers and
            // FaceOff pages only move the progress bar and the counter.
            foreach (PageBase item in lbr.Pagine.OrderBy(x => x.MMOrder))
            {
                pbElaborazione.PerformStep(1);
                if (item is Copertina)
                {
                    idPaginaIniziale++;
                    continue;
                }
                if (item is FaceOff)
                {
                    idPaginaIniziale++;
                    continue;
                }

                // An unnamed page gets the base directory plus its four-digit position; e.g.
                // position 7 gives a suffix of "0007".
                if (item.NomePagina == null)
                    item.NomePagina = ordine.DirectoryBase + lbr.Pagine.LastIndexOf(item).ToString("D4");

                // Key ties the sub-order to this book and page; UserControl_IsVisibleChanged
                // removes sub-orders whose key starts with the same DirectoryBase.
                string chiaveMultimateria = ordine.DirectoryBase + "_" + item.NomePagina;

                // An earlier sub-order with the same key is replaced: its directory is deleted,
                // with errors ignored, and it is removed from the saved orders.
                Ordine ordineEsistente = App.ActiveLibriSalvati.Ordini.Where(x => x.ChiaveMultimateria == chiaveMultimateria).FirstOrDefault();
                if (ordineEsistente != null)
                {
                    try
                    {
                        Directory.Delete(ordineEsistente.DirectoryBase, true);
                    }
                    catch { }
                    App.ActiveLibriSalvati.Ordini.Remove(ordineEsistente);
                }

                // The product is found by matching the page's Materiale to the format node.
                ProductInfo prod =
                    App.storeViewModel.AllFormati.Where(x => x.NodoFormato.Formato == item.Materiale).FirstOrDefault();

                // A missing product stops the build with ordiniMMCreati false; sub-orders already
                // added stay in the cart and in the saved orders.
                if (prod == null)
                {
                    MessageBox.Show(
                        "Il prodotto scelto potrebbe non essere più in produzione, contatta il nostro custumer care per maggiori informazioni");
                    pbElaborazione.Visualizza(Visibility.Collapsed);
                    ordiniMMCreati = false;
                    return;
                }

                // The sub-order is hidden from the order list and carries the key.
                Ordine ordinetemp = Manager.OrdineManager.CreaNuovoOrdine(prod.ItemInfo);
                ordinetemp.VisibileInLista = false;
                ordinetemp.ChiaveMultimateria = chiaveMultimateria;

                // A new book for the product's format; its first page is replaced below by a copy
                // of the source page.
                Libro newlibrotemp = LibroManager.CreateLibro(App.Listino, prod.ItemInfo.IDFormato, App.IsBrivobex, false,
                    ordinetemp.Copertina, null);
                // A fresh PageBase copies the layout, graphics, size and state fields of the
                // source page; Modello is cloned, not shared.
                PageBase pagina = new PageBase();
                pagina.Modello = item.Modello.Clone();
                pagina.XAML = item.XAML;
                pagina.PageStato = item.PageStato;
                pagina.NomePagina = item.NomePagina;
                pagina.IDGraficaTop = item.IDGraficaTop;
                pagina.IDGraficaBRIVOBEXTop = item.IDGraficaBRIVOBEXTop; 
                pagina.DesMese = item.DesMese; 
                pagina.Height = item.Height;
                pagina.Layout = item.Layout;
                pagina.NomeGraficaTop = item.NomeGraficaTop;
                pagina.Width = item.Width;
                pagina.Zoom = item.Zoom;
                pagina.Tipo = item.Tipo;
                pagina.IgnoraLogoCoverInfoAggiuntive = item.IgnoraLogoCoverInfoAggiuntive;
                newlibrotemp.Pagine[0] = pagina;

                // Products flagged for empty pages get a transparent blank canvas instead of the
                // page content.
                if (prod.IsPaginaMMVuota)
                    newlibrotemp.Pagine[0].XAML = XamlWriter.Save(new Canvas() { Background = new SolidColorBrush(Colors.Transparent) });

                LibroManager.SaveXML(ordinetemp.FileLibro.FileName, newlibrotemp);

                // The sub-order takes the main order's copy count and its page counts from the new
                // book.
                ordinetemp.NumeroCopie = ordine.NumeroCopie;
                ordinetemp.Modificato = true;
                ordinetemp.NumeroPagineLibro = newlibrotemp.PagineCompilate;
                ordinetemp.NumeroPagineCompilate = newlibrotemp.NumeroPagineCompilate();
                ordinetemp.IsCopertinaCompilata = newlibrotemp.IsCopertinaCompilata;
                ordinetemp.CopertinaPresenteCompilata = newlibrotemp.CopertinaPresenteCompilata();
                var minfolder = Path.Combine(ordinetemp.DirectoryBase, "Miniature");


                // Thumbnails are made from the source page's image in lspagine.
                CreaMiniaturaMM(minfolder, item, idPaginaIniziale);
                
                // These three names are the files CreaMiniaturaMM writes.
                ordinetemp.PathMiniaturaCopertina = Path.Combine(minfolder, "copertina.jpg");
                ordinetemp.PathMiniaturaCopertinaA = Path.Combine(minfolder, "COPA.jpg");
                ordinetemp.PathMiniaturaCopertinaP = Path.Combine(minfolder, "COPP.jpg");


                App.ActiveLibriSalvati.Ordini.Add(ordinetemp);
                App.CarrelloVM.AggiungiOrdine(ordinetemp, false, true);
            }
            // Reached only when every content page got a sub-order.
            ordiniMMCreati = true;
            pbElaborazione.Visualizza(Visibility.Collapsed);
        }

        /// <summary>
        /// Lowers the copy count by one, never below 1; unreadable text counts as 0 and so becomes
        /// 1.
        /// </summary>
        private void btnI_Click(object sender, RoutedEventArgs e)
        {
            int copie = 0;
            int.TryParse(txtCopie.Text, out copie);
            copie--;
            if (copie <= 0) copie = 1;
            txtCopie.Text = copie.ToString();
        }

        /// <summary>
        /// Raises the copy count by one; unreadable text counts as 0 and so becomes 1.
        /// </summary>
        private void btnA_Click(object sender, RoutedEventArgs e)
        {
            int copie = 0;
            int.TryParse(txtCopie.Text, out copie);
            copie++;
            if (copie <= 0) copie = 1;
            txtCopie.Text = copie.ToString();
        }

        /// <summary>
        /// Runs on both show and hide; before InitSequenziatore, with no order, it does nothing.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (ordine == null)
                return;
            
            // Unless OrdinaCarrello asked to keep them, the cart is emptied and every saved order
            // whose key starts with this book's directory is removed.
            if (clearcarello)
            {
                App.CarrelloVM.Clear(false);
                // ToList copies the matches first so the collection can be changed while looping.
                foreach (Ordine item in App.ActiveLibriSalvati.Ordini.Where(x => x.ChiaveMultimateria.ToString().StartsWith(ordine.DirectoryBase)).ToList())
                    App.ActiveLibriSalvati.Ordini.Remove(item);
            }
            // The keep request holds for this one change only.
            clearcarello = true;
            // Combo handling starts only once the control is visible, after the initial bindings.
            if (IsVisible)
                skipComboBox_SelectionChanged = false;
        }

        /// <summary>
        /// Raises the stop flag for the FTP transfer and resets the progress panel.
        /// </summary>
        private void AnnullaInvioFTP_Click(object sender, RoutedEventArgs e)
        {
            Utility.StopFTPTransfer = true;
            FineInvio();
        }

        #region invio

        /// <summary>
        /// Asks about photo correction according to settings, records the choice, resets the
        /// progress bars and sends the cart.
        /// </summary>
        private void OrdinaCarrello()
        {
            // Without active FTP, the next visibility change keeps the cart and sub-orders.
            if (!App.FTPActive)
                clearcarello = false;
            // With setting 1 and no IsBrivobex, answering No sets Correzione; setting 2 always
            // sets it; with IsBrivobex, the remembered CBRCORR001 choice decides and overrides
            // both.
            bool Correzione = false;
            if (!App.IsBrivobex && App.MySettings.CorrezioneMenu == 1)
            {
                if (MessageBox.Show("Vuoi che eseguo la correzione per le foto che stai inviando?", "Conferma",
                        MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    Correzione = true;
                }
            }
            if (App.MySettings.CorrezioneMenu == 2)
                Correzione = true;
            if (App.IsBrivobex)
            {
                Correzione = !TorvoLin.Manager.Remembermanager.GetRemember("CBRCORR001").NoAvviso;
            }
            // When Correzione is set, the acceptance dialog must be confirmed to continue and
            // RichiediCorrezione becomes false; otherwise RichiediCorrezione is true.
            if (Correzione)
            {
                var acc = new accettazionenocorrezione();
                if (!acc.ShowDialog().Value)
                    return;
                App.MySettings.utenteManager.RichiediCorrezione = false;
            }
            else
            {
                App.MySettings.utenteManager.RichiediCorrezione = true;
            }

            // File progress is hosted in grdAgg; maxima are set as data arrives.
            pbFile.Padre = grdAgg;
            pbFile.Value = 0;
            pbFile.Minimum = 0;
            pbOrder.Value = 0;
            pbOrder.Minimum = 0;

            // The cart takes this control for the send.
            App.CarrelloVM.OrdinaCarrello(this);
        }

        /// <summary>
        /// Starts a send: resets the panel, clears the stop flag, shows file progress and disables
        /// the main menu until FineInvio.
        /// </summary>
        public void AggiornaDatiInvio()
        {
            FineInvio();
            Utility.StopFTPTransfer = false;
            pbFile.Visualizza(Visibility.Visible);

            App.h5Main.MenuPrincipale.IsEnabled = false;
        }

        /// <summary>
        /// Ends or resets a send: clears texts and thumbnail, sets every bar to 0 of 1, enables the
        /// main menu and marks no order as sending.
        /// </summary>
        public void FineInvio()
        {
            pbFile.Visualizza(Visibility.Collapsed);
            txtTitle.Text = "";
            txtnomefile.Text = "";
            txtnomefile.ToolTip = "";
            txtdimfile.Text = "";

            txtnumfile.Text = "";
            txtnumorder.Text = "";

            imgOrder.Source = null;

            // Maximum 1 with value 0 shows empty bars until new data comes.
            pbFile.Maximum = 1;
            pbOrder.Maximum = 1;
            pbCarrello.Maximum = 1;

            pbFile.Value = 0;
            pbOrder.Value = 0;
            pbCarrello.Value = 0;

            App.h5Main.MenuPrincipale.IsEnabled = true;
            App.mainViewModel.SendingOrder = false;
        }


        /// <summary>
        /// Updates the send panel from one progress report: thumbnail, title, file name and sizes,
        /// counters and three bars for file, order and cart.
        /// </summary>
        public void AggiornaDatiInvio(SendDataEventArgs e)
        {
            // The thumbnail reloads only when images aren't ignored and the file differs from the
            // one shown; a failed load shows the packaged noimage.jpg.
            if (!cbignoraimage.IsChecked.Value && txtnomefile.Text != Path.GetFileName(e.CurrentFile))
            {
                try
                {
                    imgOrder.Source = ImageUtility.ImageManipulation.ImageFromStringWithotException(e.CurrentFile, 150);
                }
                catch
                {
                    imgOrder.Source =
                        ImageUtility.ImageManipulation.ImageFromString(
                            "pack://application:,,,/TorvoLin;component/Images/noimage.jpg");
                }
            }

            if (txtTitle.Text != e.Titolo)
            {
                txtTitle.Text = e.Titolo;
            }

            txtnomefile.Text = Path.GetFileName(e.CurrentFile);
            txtnomefile.ToolTip = e.CurrentFile;
            // Sizes are shown in KB with no decimals; e.g. 524288 bytes shows as 512 KB.
            txtdimfile.Text = (e.DimensioneFileInviata/1024d).ToString("N0") + " KB di " +
                              (e.DimensioneFileTotale/1024d).ToString("N0") + " KB";

            txtnumfile.Text = "Files inviati " + e.NumeroFilesTransfered + " di " + e.NumeroFilesToTransfer;
            txtnumorder.Text = "Invio prodotti " + e.NumeroOrderTransfered + " di " +
                               App.CarrelloVM.ActiveCarrello.Ordini.Count;

            pbFile.Maximum = e.DimensioneFileTotale;
            pbOrder.Maximum = e.NumeroFilesToTransfer;
            pbCarrello.Maximum = App.CarrelloVM.ActiveCarrello.Ordini.Count;

            pbFile.Value = e.DimensioneFileInviata;
            // Order bar is files done plus the share of the current file; e.g. 2 files done and
            // half of the third gives 2.5.
            pbOrder.Value = e.NumeroFilesTransfered + (pbFile.Value/pbFile.Maximum);
            // Cart bar treats NumeroOrderTransfered as the order now being sent, counted from 1;
            // e.g. order 2 with 2.5 of 5 files gives 1.5 of the order count.
            pbCarrello.Value =e.NumeroOrderTransfered-1 + (pbOrder.Maximum>0?pbOrder.Value/pbOrder.Maximum:0);
        }

        #endregion

        /// <summary>
        /// Saves the current positions and materials without building any sub-order.
        /// </summary>
        private void SaveProgress_Click(object sender, RoutedEventArgs e)
        {
            LibroManager.SaveXML(ordine.FileLibro.FileName, lbr);
        }

        /// <summary>
        /// Clears the whole sequence: every box and page in the view, and MMOrder and Materiale on
        /// every PageBase of the book, covers included.
        /// </summary>
        private void EliminaSequenzaAutomatica_Click(object sender, RoutedEventArgs e)
        {

            // Boxes get back full opacity too, since an empty-page material set it to 0.
            foreach (SeqPage item in ((SeqPageVM)DataContext).BookBoxes)
            {
                item.SelectedMateriale = null;
                item.MMOrder = 0;
                item.ImageOpacity = 1;
                item.Notifica("MMOrder");
                item.Notifica("BoxVuoto");
                item.Notifica("BoxPieno");

            }
            // Pages also reset their PageBase, so the cleared state is what gets saved.
            foreach(SeqPage item in ((SeqPageVM)DataContext).BookPage)
            {
                item.ImageOpacity = 1;
                item.SelectedMateriale = null;
                item.MMOrder = 0;
                item.Pagina.MMOrder = 0;
                item.Pagina.Materiale = 0;
                item.Notifica("MMOrder");
                item.Notifica("BoxVuoto");
                item.Notifica("BoxPieno");
            }

            ((SeqPageVM)DataContext).NotificaTotali();

            foreach (PageBase item in lbr.Pagine)
            {
                item.MMOrder = 0;
                item.Materiale = 0;
            }
        }

        /// <summary>
        /// Goes back to the start screen.
        /// </summary>
        private void Chiudi_Click(object sender, RoutedEventArgs e)
        {
            App.h5Main.ShowIniziale();
        }

        /// <summary>
        /// Opens cover selection for this order's format, taking the node from the product with the
        /// same IDFormato when the order has none.
        /// </summary>
        private void AccessoriProgress_Click(object sender, RoutedEventArgs e)
        {
            if (ordine == null)
                return;

            App.ActiveOrdine = ordine;
            var node = ordine.NodoFormato;
            if (node == null)
            {
                ProductInfo prd =
                    App.storeViewModel.AllFormati.Where(x => x.ItemInfo.IDFormato == ordine.IDFormato).FirstOrDefault();
                if (prd != null)
                {
                    node = prd.NodoFormato;
                }
            }

            // Without a format node nothing opens.
            if (node == null)
                return;

            // Cart is emptied before leaving.
            App.CarrelloVM.Clear(false);
            App.h5Main.ShowSceltaCopertine(node, ProvenienzaOrdine.Libro);
        }

        /// <summary>
        /// Opens case selection for this order's format, with the same node fallback as
        /// AccessoriProgress_Click.
        /// </summary>
        private void ValigieProgress_Click(object sender, RoutedEventArgs e)
        {
            if (ordine == null)
                return;

            App.ActiveOrdine = ordine;
            var node = ordine.NodoFormato;
            if (node == null)
            {
                ProductInfo prd =
                    App.storeViewModel.AllFormati.Where(x => x.ItemInfo.IDFormato == ordine.IDFormato).FirstOrDefault();
                if (prd != null)
                {
                    node = prd.NodoFormato;
                }
            }

            if (node == null)
                return;

            App.CarrelloVM.Clear(false);
            App.h5Main.ShowSceltaScatole(node, ProvenienzaOrdine.Libro);

        }

        /// <summary>
        /// Empties the cart and opens the book editor for this order.
        /// </summary>
        private void Modifica_Click(object sender, RoutedEventArgs e)
        {
            App.CarrelloVM.Clear(false);
            App.h5Main.ModificaLibro(ordine, "", false, -1);
        }

        /// <summary>
        /// Refuses a drop on a box that already holds a page, matching the check in Border_Drop.
        /// </summary>
        private void Border_DragEnter(object sender, DragEventArgs e)
        {
            if (((SeqPage)((FrameworkElement)sender).DataContext).MMOrder != 0)
            {
                DragDropEffects dropEffects = DragDropEffects.None;
                e.Effects = dropEffects;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Cancels the drag whenever the sender's SeqPage already has a non-zero MMOrder.
        /// </summary>
        private void Border_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            if (((SeqPage)((FrameworkElement)sender).DataContext).MMOrder != 0)
            {
                e.Action = DragAction.Cancel;
            }
        }

        /// <summary>
        /// Keeps the no-drop effect while the pointer moves over a full box.
        /// </summary>
        private void Border_DragOver(object sender, DragEventArgs e)
        {
            if (((SeqPage)((FrameworkElement)sender).DataContext).MMOrder != 0)
            {
                DragDropEffects dropEffects = DragDropEffects.None;
                e.Effects = dropEffects;
                e.Handled = true;
            }
        }
    }
}
