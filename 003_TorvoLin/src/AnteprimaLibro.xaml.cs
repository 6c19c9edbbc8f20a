/*
 * Builds a page-flip preview of a photo book, rendering one page at a time so the window stays
 * responsive while a progress panel fills. The constructor sizes the book control from the main
 * window and the book's page and cover sizes in centimetres. It binds the list of page borders as
 * the control's item source and starts the first AddPage call. Each AddPage renders one page to a
 * bitmap, wraps it in one or more clipped borders and appends them. It then re-queues itself on
 * the dispatcher until every page is done. Two-page spreads and a cover with a spine are split
 * into halves by clipping the same bitmap with different alignments and negative margins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using TorvoLin.Manager;
using RenteTor;
using CalroBex;
using CalroBex.LibriElement;

namespace TorvoLin
{
    /// <summary>
    /// Interaction logic for AnteprimaLibro.xaml
    /// </summary>
    public partial class AnteprimaLibro : Window
    {

        /// <summary>
        /// Back half of a cover with a spine, built while the cover is processed but appended only
        /// after all other pages, so it lands last in the book.
        /// </summary>
        private Border copertinaposteriore;

        private CalroBex.LibriElement.Libro Libro;
        /// <summary>
        /// True when the book's first page is placed left or right, meaning each page fills one
        /// side instead of a whole spread.
        /// </summary>
        private bool monopagina = false;
        /// <summary>
        /// Requests one blank page before the first non-cover page, so a book starting on the right
        /// has its first page on the right; cleared once used.
        /// </summary>
        private bool paginabianca = false;
        /// <summary>
        /// Sheet shown once the book has more than one item; 1 when a placeholder replaces a
        /// non-customisable cover.
        /// </summary>
        private int startindex = 0;
        /// <summary>
        /// Index into Libro.Pagine of the next page AddPage will render.
        /// </summary>
        private int index = 0;
        private List<Border> pagine = new List<Border>();
        /// <summary>
        /// All three sizes start at the main window's size; sizeBook is reduced and later tracks
        /// the book control, the other two are replaced from the book's measurements.
        /// </summary>
        private Size sizeBook = CommonData.Utility.SizeSafe(App.h5Main.ActualWidth, App.h5Main.ActualHeight);
        private Size sizepagina = CommonData.Utility.SizeSafe(App.h5Main.ActualWidth, App.h5Main.ActualHeight);
        private Size sizecopertina = CommonData.Utility.SizeSafe(App.h5Main.ActualWidth, App.h5Main.ActualHeight);
        private SyncManager sync = new SyncManager();

        /// <summary>
        /// Alignment for the next single page; flipped after each page in single-page mode.
        /// </summary>
        private HorizontalAlignment align = HorizontalAlignment.Right;

        public AnteprimaLibro(CalroBex.LibriElement.Libro Libro)
        {
            InitializeComponent();

            // Leaves a 150-pixel margin around the book inside the main window's area.
            sizeBook.Width -= 150;
            sizeBook.Height -= 150;

            // Caps the space at 1024x768, then fits a 1024x768 size into it to get the control's
            // starting size.
            Size dsize = CommonData.Utility.SizeSafe(Math.Min(1024, sizeBook.Width), Math.Min(768, sizeBook.Height));
            System.Drawing.SizeF sbook = ImageUtility.ImageGeometry.ScaleSizeF(new System.Drawing.SizeF(1024, 768), dsize.Width, dsize.Height, true);
            book.Width = sbook.Width;
            book.Height = sbook.Height;

            this.Libro = Libro;
            pbanteprime.Maximum = Libro.Pagine.Count;

            monopagina = Libro.PosPrimaPagina == PosPrimaPagina.Sinistra || Libro.PosPrimaPagina == PosPrimaPagina.Destra;
            paginabianca = Libro.PosPrimaPagina == PosPrimaPagina.Destra;

            // With a cover first, the cover spans front and back (width doubled) and the inner
            // pages take their size from the second page, so the book needs at least two pages
            // here.
            if (Libro.Pagine[0] is CalroBex.LibriElement.Copertina)
            {
                // Centimetres to pixels at 96 DPI: cm * 96 / 2.54, e.g. 21 cm -> 21 * 96 / 2.54 ≈
                // 793.7 px.
                sizecopertina = CommonData.Utility.SizeSafe((Libro.Pagine[0].Modello.SuperficieCM.Width * 2) * 96 / 2.54, Libro.Pagine[0].Modello.SuperficieCM.Height * 96 / 2.54);
                sizepagina = CommonData.Utility.SizeSafe(Libro.Pagine[1].Modello.SuperficieCM.Width * 96 / 2.54, Libro.Pagine[1].Modello.SuperficieCM.Height * 96 / 2.54);
            }

            else
            {
                sizecopertina = CommonData.Utility.SizeSafe(Libro.Pagine[0].Modello.SuperficieCM.Width * 96 / 2.54, Libro.Pagine[0].Modello.SuperficieCM.Height * 96 / 2.54);
                sizepagina = CommonData.Utility.SizeSafe(Libro.Pagine[0].Modello.SuperficieCM.Width * 96 / 2.54, Libro.Pagine[0].Modello.SuperficieCM.Height * 96 / 2.54);
            }

            System.Drawing.SizeF s = ImageUtility.ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float)sizepagina.Width, (float)sizepagina.Height), book.Width, book.Height, true);
            
            System.Drawing.SizeF scop = ImageUtility.ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float)sizecopertina.Width, (float)sizecopertina.Height), book.Width, book.Height, true);

            System.Drawing.SizeF dimensione = new System.Drawing.SizeF(s.Width, s.Height);
            // A cover with a spine drives the control size; otherwise the inner page size does.
            if (Libro.Copertina.DorsoCM.Width != 0)
            {
                dimensione.Width = scop.Width;
                dimensione.Height = scop.Height;
            }

            book.Width = dimensione.Width;
            book.Height = dimensione.Height;
            sizeBook = CommonData.Utility.SizeSafe(dimensione.Width, dimensione.Height);
            // The wait cursor stays until the last queued AddPage call finds no pages left and
            // clears it.
            Mouse.OverrideCursor = Cursors.Wait;
            book.ItemsSource = null;
            // The list is bound before any page exists; AddPage appends borders to it afterwards.
            book.ItemsSource = pagine;

            // A cover type of "no" puts a text-only placeholder in the first slot and sets
            // startindex so the view opens past it.
            if (Libro.Property.TipoCopertina.ToString().ToLower() == "no")
            {
                startindex = 1;
                Viewbox view = new Viewbox()
                {
                    Width = (book.Width / 2) * 0.50,
                    Height = book.Height * 0.50,
                    VerticalAlignment = VerticalAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Center,

                };

                TextBlock text = new TextBlock()
                {

                    Text = "Copertina non personalizzabile",

                };
                view.Child = text;
                Border testo = new Border()
                {

                    Child = view,
                    VerticalAlignment = VerticalAlignment.Center,
                    Background = new SolidColorBrush(Colors.White),
                    BorderBrush = new SolidColorBrush(Colors.DimGray),
                    BorderThickness = new Thickness(2),
                    Width = book.Width / 2,
                    Height = book.Height,
                    HorizontalAlignment = HorizontalAlignment.Right
                };
                pagine.Add(testo);

            }
            AddPage();

        }

        /// <summary>
        /// Renders Libro.Pagine[index], appends its border(s) to pagine, then queues itself at
        /// Background priority. One page per dispatcher pass lets layout and the progress bar
        /// update between pages. Past the last page it appends the deferred back cover, hides the
        /// progress panel and restores the cursor.
        /// </summary>
        private void AddPage()
        {

            if (index >= Libro.Pagine.Count)
            {
                if (copertinaposteriore != null)
                {
                    pagine.Add(copertinaposteriore);
                }



                brdanteprime.Visibility = Visibility.Hidden;
                Mouse.OverrideCursor = null;
                return;
            }

            Border b = new Border();
            b.VerticalAlignment = VerticalAlignment.Center;
            b.Background = new SolidColorBrush(Colors.White);
            b.BorderBrush = new SolidColorBrush(Colors.DimGray);
            b.BorderThickness = new Thickness(1);
            b.VerticalAlignment = VerticalAlignment.Center;
            

            Canvas c = TorvoLin.LibriElement.PageBaseManager.LoadPage(Libro.Pagine[index], 96, sync);
            // Reset to the control's size on every call, since the halvings below would otherwise
            // accumulate from page to page.
            sizeBook.Width = book.Width;
            sizeBook.Height = book.Height;
            // A cover without a spine and any page in single-page mode fit into half the book
            // width; a spine cover and two-page spreads fit into the full width.
            if (Libro.Pagine[index] is CalroBex.LibriElement.Copertina)
            {
                if (Libro.Copertina.DorsoCM.Width == 0)
                {
                    sizeBook.Width /= 2;
                }
            }
            else
            {
                if (monopagina)
                    sizeBook.Width /= 2;
            }
            BitmapImage img = DrawManager.CanvasToImage(c, CommonData.Utility.SizeSafe(Libro.Pagine[index].Modello.SuperficieCM.Width * 96 / 2.54, Libro.Pagine[index].Modello.SuperficieCM.Height * 96 / 2.54), sizepagina, 0, DrawManager.PageArea.Foto, 96, 0);
            double width = img.Width;
            double height = img.Height;
            // Fits the rendered bitmap into the target area; fscale is the displayed size of the
            // whole bitmap, before any halving below.
            System.Drawing.SizeF fscale = ImageUtility.ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float)width, (float)height), sizeBook.Width, sizeBook.Height, true);
            
            if (Libro.Pagine[index] is CalroBex.LibriElement.Copertina)
            {
                Image im = new Image();
                im.Width = fscale.Width;
                im.Height = fscale.Height;
                im.Stretch = Stretch.Fill;
                im.Source = img;
                b.Child = im;
              
                b.Width = fscale.Width;
                b.Height = fscale.Height;
                b.BorderThickness = new Thickness(2);
                b.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                // Halving the border and shifting the image left by that width shows only the
                // right half of the cover. For example, fscale.Width 800 gives a 400-wide border
                // showing bitmap pixels 400 to 800.
                if (Libro.Copertina.DorsoCM.Width != 0)
                {
                    b.Width /= 2;
                    im.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    im.Margin = new Thickness(-b.Width, 0, 0, 0);
                }
                b.ClipToBounds = true;

                pagine.Add(b);

               
                // Queued on the dispatcher; each update adds one and shows Value / Maximum as a
                // whole percent, e.g. 3 of 12 gives 25 %.
                pbanteprime.Dispatcher.BeginInvoke(new Action(() =>
                {
                    brdanteprime.Visibility = Visibility.Visible;
                    (brdanteprime.Child as Border).Opacity = 1;
                    pbanteprime.Value++;
                    txtpbApp.Text = (pbanteprime.Value / pbanteprime.Maximum).ToString("P0");
                }));


                // Same bitmap with no margin and a half-width clipped border, so this border shows
                // the left half of the cover.
                if (Libro.Copertina.DorsoCM.Width != 0)
                {
                    copertinaposteriore = new Border()
                    {

                        VerticalAlignment = VerticalAlignment.Center,
                        Background = new SolidColorBrush(Colors.White),
                        BorderBrush = new SolidColorBrush(Colors.DimGray),
                        BorderThickness = new Thickness(2),

                    };

                    Image image = new Image();
                    image.Width = fscale.Width;
                    image.Height = fscale.Height;
                    image.Stretch = Stretch.Fill;
                    image.Source = img;
                    copertinaposteriore.Child = image;
                    image.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    copertinaposteriore.Width = fscale.Width / 2;
                    copertinaposteriore.Height = fscale.Height;
                    copertinaposteriore.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;

                    copertinaposteriore.ClipToBounds = true;
                }

            }
            else
            {
                // Inserted once, before the first inner page, with the same size as the page.
                if (paginabianca)
                {
                    paginabianca = false;

                    Border borderbianco = new Border()
                    {

                        VerticalAlignment = VerticalAlignment.Center,
                        Background = new SolidColorBrush(Colors.White),
                        BorderBrush = new SolidColorBrush(Colors.DimGray),
                        BorderThickness = new Thickness(1),
                        Width = fscale.Width,
                        Height = fscale.Height,
                        HorizontalAlignment = System.Windows.HorizontalAlignment.Left
                    };
                    borderbianco.ClipToBounds = true;
                    pagine.Add(borderbianco);

                }

                System.Windows.Controls.Image im = new Image();
                im.Width = fscale.Width;
                im.Height = fscale.Height;
                im.Stretch = Stretch.Fill;
                im.Source = img;
                b.Child = im;

                b.Width = fscale.Width;
                b.Height = fscale.Height;
                b.HorizontalAlignment = align;
                b.ClipToBounds = true;

                pagine.Add(b);

                pbanteprime.Dispatcher.BeginInvoke(new Action(() =>
                {
                    brdanteprime.Visibility = Visibility.Visible;
                    (brdanteprime.Child as Border).Opacity = 1;
                    pbanteprime.Value++;
                    txtpbApp.Text = (pbanteprime.Value / pbanteprime.Maximum).ToString("P0");
                }));
                // For two-page spreads the bitmap is shown twice. Border b, halved, clips it to
                // one half. aggiungi shifts the same bitmap left by its width to show the right
                // half.
                if (!monopagina)
                {
                    b.Width = b.Width / 2;
                    Border aggiungi = new Border()
                    {

                        VerticalAlignment = VerticalAlignment.Center,
                        Background = new SolidColorBrush(Colors.White),
                        BorderBrush = new SolidColorBrush(Colors.DimGray),
                        BorderThickness = new Thickness(1),
                        Width = b.Width,
                        Height = b.Height,
                       
                    };

                    Image image = new Image();
                    image.Width = fscale.Width;
                    image.Height = fscale.Height;
                    image.Stretch = Stretch.Fill;
                    image.Source = img;
                    image.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    aggiungi.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    image.Margin = new Thickness(-aggiungi.Width, 0, 0, 0);
                    aggiungi.ClipToBounds = true;
                    aggiungi.Child = image;

                   
                    // Wrapper sized to half the book, which is the full width in spread mode since
                    // sizeBook was not halved.
                    Border aggiungiBbianco = new Border()
                    {

                        Width = sizeBook.Width / 2,
                        Height = sizeBook.Height
                    };
                    aggiungiBbianco.Child = aggiungi;
                    pagine.Add(aggiungiBbianco);
                }
                else
                {
                    // In single-page mode consecutive pages alternate right and left alignment,
                    // starting from right.
                    if (align == System.Windows.HorizontalAlignment.Right)
                        align = HorizontalAlignment.Left;
                    else align = HorizontalAlignment.Right;
                }



            }

            // Keeps the view on startindex while pages arrive, which skips the placeholder when
            // one was added.
            if (book.Items.Count > 1)
            {
                book.CurrentSheetIndex = startindex;
            }


            index++;
            book.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => { AddPage(); }));
        }





        private void Window_ContentRendered(object sender, EventArgs e)
        {

        }

        private void btninizio_Click(object sender, RoutedEventArgs e)
        {
            book.CurrentSheetIndex = 0;
        }

        private void btnfine_Click(object sender, RoutedEventArgs e)
        {
            // Integer division of the item count by two, e.g. 9 items -> sheet 4.
            book.CurrentSheetIndex = book.GetItemsCount() / 2;
        }

        private void btnChiudi_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }


        private void btnindietro_Click(object sender, RoutedEventArgs e)
        {
            // Animated turn with a duration argument of 1000.
            book.AnimateToPreviousPage(true, 1000);
        }

        private void btnavanti_Click(object sender, RoutedEventArgs e)
        {
            book.AnimateToNextPage(true, 1000);
        }
    }
}
