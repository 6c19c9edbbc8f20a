/*
 * Page that shows the store's photo-book designs, lets the user flip through sample pages inline,
 * opens a canvas or book-style preview of a theme, and adds a chosen format to the cart. The
 * constructor binds App.storeViewModel as DataContext, settles the print tag and, for "tele",
 * rebinds the list to the DataCVSM resource. Preview_Click looks up the clicked item's Titolo in
 * App.ThemesManager.Temi and, depending on the theme's TagStampa, fills either the canvas preview
 * (imgTela inside grdTela) or the paged book wrpTemi. Annulla_Click hides both previews and undoes
 * the canvas zoom. Every navigation goes through the Frame given to the constructor.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using WPFMitsuControls;

namespace TorvoLin.Store2
{
    /// <summary>
    /// Logica di interazione per StoreDesign.xaml
    /// </summary>
    public partial class StoreDesign : Page
    {
        /// <summary>
        /// Frame passed in by the caller; forward navigation to ProductInfoList and the back button
        /// both act on it.
        /// </summary>
        Frame StoreFrame;
        /// <summary>
        /// Starts true and becomes the result of App.h5Main.AggiornaDesign() only when the
        /// constructor finds ListaStoreDesign empty.
        /// </summary>
        public bool DesignOk { get; set; }
        private Brush opacitymask;
        /// <summary>
        /// Page index for the book preview; Preview_Click resets it to 0, so the first image of the
        /// theme is the one whose size drives the book layout.
        /// </summary>
        int indexPagina;
        /// <summary>
        /// Print tag used in the heading and in CollectionViewSource_Filter; the constructor sets
        /// it to the argument, or to "FotoLibri" when the argument is empty.
        /// </summary>
        private string TagStampa = "";
        public StoreDesign(Frame storeFrame, string TagStampa)
        {
            InitializeComponent();
            this.DataContext = App.storeViewModel;
            DesignOk = true;
            StoreFrame = storeFrame;
            wrpTemi.OnEndChangePage += new Book.EndChangePage(wrpTemi_OnEndChangePage);
            this.brdCover.OpacityMask = (Brush)this.FindResource("opacitydx");
            // The parameter shadows the field of the same name, so the default is written to the
            // parameter and copied into the field just below.
            if (TagStampa == "")
            {
                TagStampa = "FotoLibri";
            }
            this.TagStampa = TagStampa;
            // Only for "tele" (any case) is the list's ItemsSource replaced by a binding to the
            // DataCVSM resource; for any other tag it is left as it was.
            if (this.TagStampa.ToLower() == "tele")
            {
                System.Windows.Data.Binding b = new System.Windows.Data.Binding();
                b.Source = this.FindResource("DataCVSM");
                BindingOperations.SetBinding(this.lbStoreFotolibri, ListBox.ItemsSourceProperty, b);
            }
            this.LblIntestazione.Content = "Design per " + TagStampa;
            // Design data is loaded only when the view model's list is still empty, so later
            // visits reuse it and leave DesignOk true.
            if (App.storeViewModel.ListaStoreDesign.Count == 0)
            {
                DesignOk = App.h5Main.AggiornaDesign();
            }
        }

        /// <summary>
        /// Chooses the cover mask from the sheet index reached. Below 3 it uses the right-side
        /// mask, above half the item count minus 2 the left-side mask, and strictly between 3 and
        /// that limit none. Example with 20 items: the limit is 20/2-2 = 8, so index 2 gives
        /// opacitydx, 5 clears the mask and 9 gives opacitysx, while 3 and 8 match no rule and keep
        /// the previous mask.
        /// </summary>
        void wrpTemi_OnEndChangePage(int Index)
        {
            if (Index > 3 && Index < wrpTemi.GetItemsCount() / 2 - 2) this.brdCover.OpacityMask = null;
            if (Index < 3) this.brdCover.OpacityMask = (Brush)this.FindResource("opacitydx");
            if (Index > wrpTemi.GetItemsCount() / 2 - 2) this.brdCover.OpacityMask = (Brush)this.FindResource("opacitysx");
        }

        /// <summary>
        /// Copies the clicked design's LoCreamoNoi to the view model and filters formats by its
        /// TagDettaglio before navigating to its product list.
        /// </summary>
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            StoreFotolibriDM sfdm = (StoreFotolibriDM)((Border)sender).DataContext;
            App.storeViewModel.LoCreamoNoi = sfdm.LoCreamoNoi;
            ProductInfoList pil = new ProductInfoList(StoreFrame, sfdm, CommonData.StoreVisualization.Lista);
            App.storeViewModel.FiltraFormatiTag(sfdm.TagDettaglio, "", CommonData.StoreVisualization.Lista);
            StoreFrame.Navigate(pil);
        }

        private void LblSceltaConsiglio_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Controls.Label lbl = (System.Windows.Controls.Label)sender;
            // The label's Tag and Content become the two strings given to ProductInfoList; a label
            // with a null Tag throws on ToString.
            ProductInfoList pil = new ProductInfoList(StoreFrame, lbl.Tag.ToString(), lbl.Content.ToString(), CommonData.StoreVisualization.Lista);
            StoreFrame.Navigate(pil);
        }

        private void imgBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (StoreFrame.CanGoBack) StoreFrame.GoBack();
        }

        /// <summary>
        /// Hides both previews. If the canvas preview is zoomed (button Tag "1"), it first resets
        /// the Tag to "0", restores the zoom-in icon and animates back to scale 1, so the next
        /// preview opens unzoomed.
        /// </summary>
        private void Annulla_Click(object sender, RoutedEventArgs e)
        {
            this.brdPreview.Visibility = Visibility.Collapsed;
            if (this.brdPreviewTele.IsVisible && this.bzoomtele.Tag.ToString() == "1")
            {
                this.bzoomtele.Tag = "0";
                this.imgBtnTelaZoom.Source = ImageUtility.ImageManipulation.ImageFromString(@"pack://application:,,,/TorvoLin;component/Images/zoom_in.png");
                ZoomImage(false);
            }
            this.brdPreviewTele.Visibility = Visibility.Collapsed;
        }

        private void Preview_Click(object sender, RoutedEventArgs e)
        {
            // Forces a layout pass when the book control has not been laid out yet (ActualWidth
            // 0), before its size and pages are set below.
            if (this.wrpTemi.ActualWidth == 0)
            {
                this.wrpTemi.InvalidateArrange();
                this.wrpTemi.UpdateLayout();
            }
            // The theme is matched by Name against the clicked item's Titolo; with no match
            // SelectedTema becomes null and the method returns without showing anything.
            App.ThemesManager.SelectedTema = App.ThemesManager.Temi.Where(x => x.Name == ((StoreFotolibriDM)((FrameworkElement)sender).DataContext).Titolo).FirstOrDefault();

            if (App.ThemesManager.SelectedTema == null) return;
            // A non-empty TagStampa is read as a print size "WxH" in cm, split on X after
            // upper-casing, and selects the canvas preview; an empty one selects the book preview.
            if (App.ThemesManager.SelectedTema.TagStampa != "")
            {
                System.Windows.Point cEsp = new Point(380, 300);
                Size size = FolderBrowser.ImageHelper.GetDimensions(App.ThemesManager.SelectedTema.ListaPagine[0].Example);
                string[] dimstampa = App.ThemesManager.SelectedTema.TagStampa.ToUpper().Split('X');
                // The border width scales the print width by 275/180 and the height keeps the W:H
                // ratio. Example with "30x20": width = 275*30/180 ≈ 45.8 and height = 45.8/(30/20)
                // ≈ 30.6.
                double width = 275 * Convert.ToDouble(dimstampa[0]) / 180;
                (imgTela.Parent as Border).Width = width;
                (imgTela.Parent as Border).Height = width / (Convert.ToDouble(dimstampa[0]) / Convert.ToDouble(dimstampa[1]));
                // Centres the canvas horizontally on x=380 and puts its bottom at y=300, after
                // adding 22 to each dimension. With the 30x20 example, left ≈ 380-67.8/2 ≈ 346.1
                // and top ≈ 300-52.6 ≈ 247.4.
                Canvas.SetLeft(grdTela, cEsp.X - ((imgTela.Parent as Border).Width + 22) / 2);
                Canvas.SetTop(grdTela, cEsp.Y - ((imgTela.Parent as Border).Height + 22));
                txtWT.Text = dimstampa[0] + " cm";
                txtHT.Text = dimstampa[1] + " cm";
                imgTela.Source = ImageUtility.ImageManipulation.ImageFromString(App.ThemesManager.SelectedTema.ListaPagine[0].Example);
                this.brdPreviewTele.Visibility = Visibility.Visible;
            }
            else
            {
                indexPagina = 0;
                if (App.ThemesManager.SelectedTema != null)
                {
                    App.ThemesManager.SelectedImageTema = App.ThemesManager.SelectedTema.ListaPagine[this.indexPagina].Example;
                }
                this.txtTitolo.Text = "ANTEPRIMA LIBRO CON TEMA: " + App.ThemesManager.SelectedTema.Name.ToUpper();
                Size size = FolderBrowser.ImageHelper.GetDimensions(App.ThemesManager.SelectedImageTema);
                // The first image's pixel size goes through ImageGeometry.ScaleSize with 700 and
                // 480, and the result sets the book size; each BookPage below takes half that
                // width.
                System.Drawing.Size sz = ImageUtility.ImageGeometry.ScaleSize(new System.Drawing.Size((int)size.Width, (int)size.Height), 700, 480);
                this.wrpTemi.Width = sz.Width;
                this.wrpTemi.Height = sz.Height;
                this.brdCover.Height = this.wrpTemi.Height + 18;
                this.brdCover.Margin = new System.Windows.Thickness(0, 4, 0, -12);
                this.wrpTemi.Items.Clear();
                int tot = (App.ThemesManager.SelectedTema.ListaPagine.Count);
                // With single pages two images share a spread, so tot becomes the rounded-up half:
                // 7 images give 7%2 + 7/2 = 1 + 3 = 4 spreads. With double pages there is one
                // spread per image.
                if (App.ThemesManager.SelectedTema.PagineDoppie == false) tot = tot % 2 + tot / 2;
                for (int i = 0; i < tot; i++)
                {
                    // Spread 0 first adds the front cover from image 0. If that image's Name lacks
                    // "pagina", the loop skips the rest of this spread, so the cover image is not
                    // repeated as an inner page, and when tot is 1 no back cover is added.
                    if (i == 0)
                    {
                        this.wrpTemi.Items.Add(new BookPage { Width = this.wrpTemi.Width / 2, Height = this.wrpTemi.Height, PageDirection = BookPage.BookPageType.CopRight, WidthImage = size.Width, HeightImage = size.Height, PathImage = App.ThemesManager.SelectedTema.ListaPagine[0].Example });
                        if (!App.ThemesManager.SelectedTema.ListaPagine[0].Name.ToLower().Contains("pagina"))
                        {
                            continue;
                        }
                    }
                    // With double pages each spread shows the same image on the left and on the
                    // right page; with single pages it shows two consecutive images.
                    int sx = i, dx = i;
                    if (App.ThemesManager.SelectedTema.PagineDoppie == false)
                    {
                        // Example with 7 single images: i=1 shows images 1 and 2 and i=3 shows 5
                        // and 6, while at i=0 both sides use image 0.
                        sx = Math.Max(0, 2 * i - 1);
                        dx = Math.Min(2 * i, App.ThemesManager.SelectedTema.ListaPagine.Count - 1);
                    }
                    this.wrpTemi.Items.Add(new BookPage { Width = this.wrpTemi.Width / 2, Height = this.wrpTemi.Height, PageDirection = BookPage.BookPageType.Left, WidthImage = size.Width, HeightImage = size.Height, PathImage = App.ThemesManager.SelectedTema.ListaPagine[sx].Example });
                    this.wrpTemi.Items.Add(new BookPage { Width = this.wrpTemi.Width / 2, Height = this.wrpTemi.Height, PageDirection = BookPage.BookPageType.Right, WidthImage = size.Width, HeightImage = size.Height, PathImage = App.ThemesManager.SelectedTema.ListaPagine[dx].Example });
                    // After the last spread the back cover repeats image 0.
                    if (i == tot - 1)
                    {
                        this.wrpTemi.Items.Add(new BookPage { Width = this.wrpTemi.Width / 2, Height = this.wrpTemi.Height, PageDirection = BookPage.BookPageType.CopLeft, WidthImage = size.Width, HeightImage = size.Height, PathImage = App.ThemesManager.SelectedTema.ListaPagine[0].Example });
                    }
                }
                // Reopens the book on its first sheet each time the preview is shown.
                this.wrpTemi.CurrentSheetIndex = 0;
                this.brdPreview.Visibility = Visibility.Visible;
            }
        }

        private void btnindietro_Click(object sender, RoutedEventArgs e)
        {
            this.wrpTemi.AnimateToPreviousPage(true, 1000);
        }

        private void btnavanti_Click(object sender, RoutedEventArgs e)
        {
            this.wrpTemi.AnimateToNextPage(true, 1000);
        }

        /// <summary>
        /// Steps a design's thumbnail through its theme's page images. An image tagged "A" moves
        /// forward and any other tag moves back, with the position kept in the parent StackPanel's
        /// Tag, starting at 0. The index stays within 0..Count-1, so at either end the click
        /// re-sets the same image; with 3 pages at index 2, "A" stays at 2. Nothing happens when
        /// the parent is not a StackPanel or the theme is not found.
        /// </summary>
        private void stcMove_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if ((((Image)sender).Parent) is StackPanel)
            {
                StackPanel stack = (StackPanel)((Image)sender).Parent;
                if (stack.Tag == null) stack.Tag = 0;
                int indexImage1 = Convert.ToInt32(stack.Tag);
                Manager.Theme tema = App.ThemesManager.Temi.Where(x => x.Name == ((StoreFotolibriDM)((Image)sender).DataContext).Titolo).FirstOrDefault();
                if (tema == null) return;
                if (((Image)sender).Tag.ToString() == "A")
                {
                    if ((indexImage1 + 1) < tema.ListaPagine.Count) indexImage1 += 1;
                }
                else
                {
                    if (indexImage1 - 1 >= 0) indexImage1 -= 1;
                }
                ((StoreFotolibriDM)((Image)sender).DataContext).PathImg = tema.ListaPagine[indexImage1].Example;
                stack.Tag = indexImage1;
            }

        }

        /// <summary>
        /// Does nothing unless the button's DataContext is a StoreFotolibriDM with at least one
        /// format. With no selected format it picks the first one, then records the design's Titolo
        /// as TemaSelezionato before adding it to the cart as a photo book.
        /// </summary>
        private void Scegli_Click(object sender, RoutedEventArgs e)
        {
            if (!(((Button)(sender)).DataContext is StoreFotolibriDM)) return;
            if (((StoreFotolibriDM)((Button)(sender)).DataContext).ListaFormati.Count == 0) return;
            if (((StoreFotolibriDM)((Button)(sender)).DataContext).SelectedProdotto == null)
            {
                ((StoreFotolibriDM)((Button)(sender)).DataContext).SelectedProdotto = ((StoreFotolibriDM)((Button)(sender)).DataContext).ListaFormati[0];
            }
            ((StoreFotolibriDM)((Button)(sender)).DataContext).SelectedProdotto.TemaSelezionato = ((StoreFotolibriDM)((Button)(sender)).DataContext).Titolo;
            App.storeViewModel.AggiungiCarrello(((StoreFotolibriDM)((Button)(sender)).DataContext).SelectedProdotto, CommonData.TipoComposer.FotoLibro);
        }

        private void zoomtele_Click(object sender, RoutedEventArgs e)
        {
            // The button's Tag holds the zoom state as a string, "0" for normal and "1" for
            // zoomed; each click flips it, swaps the icon and runs the matching animation.
            // Annulla_Click reads the Tag of bzoomtele the same way.
            if (((Button)sender).Tag.ToString() == "0")
            {
                ((Button)sender).Tag = "1";
                this.imgBtnTelaZoom.Source = ImageUtility.ImageManipulation.ImageFromString(@"pack://application:,,,/TorvoLin;component/Images/zoom_out.png");
                ZoomImage(true);
            }
            else
            {
                ((Button)sender).Tag = "0";
                this.imgBtnTelaZoom.Source = ImageUtility.ImageManipulation.ImageFromString(@"pack://application:,,,/TorvoLin;component/Images/zoom_in.png");
                ZoomImage(false);
            }
        }

        private void Test_click(object sender, RoutedEventArgs e)
        {
            this.brdPreviewTele.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Animates grdTela's scale around its centre over 300 ms, 1→3 when outzoom is true and 3→1
        /// otherwise; this needs grdTela.RenderTransform to be a ScaleTransform. The border and
        /// shadow are removed first in both cases and put back (1 px, DimGray shadow) only when
        /// zooming back, right as that animation starts.
        /// </summary>
        private void ZoomImage(bool outzoom)
        {
            Storyboard mySB = new Storyboard();
            (imgTela.Parent as Border).BorderThickness = new Thickness(0);
            (imgTela.Parent as Border).Effect = null;
            this.grdTela.RenderTransformOrigin = new Point(0.5, 0.5);
            DoubleAnimation da = new DoubleAnimation();
            da.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 300));
            if (outzoom)
            {
                da.From = 1.0;
                da.To = 3.0;
            }
            else
            {
                da.From = 3.0;
                da.To = 1.0;
            }
            grdTela.RenderTransform.BeginAnimation(ScaleTransform.ScaleXProperty, da);
            grdTela.RenderTransform.BeginAnimation(ScaleTransform.ScaleYProperty, da);
            if (!outzoom)
            {
                (imgTela.Parent as Border).BorderThickness = new Thickness(1);
                (imgTela.Parent as Border).Effect =
                    new System.Windows.Media.Effects.DropShadowEffect { Color = Colors.DimGray };
            }
        }

        /// <summary>
        /// Accepts an item only when its TagDettaglio equals the page's TagStampa ignoring case;
        /// with "tele", an item tagged "Tele" passes and one tagged "FotoLibri" does not.
        /// </summary>
        private void CollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            if (TagStampa.ToLower() == ((StoreFotolibriDM)e.Item).TagDettaglio.ToLower())
            {
                e.Accepted = true;
            }
            else
            {
                e.Accepted = false;
            }
        }
    }
}
