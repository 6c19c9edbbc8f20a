/*
 * Runs a crop dialog: the photo is shown in imgBase under a Border, brdCrop, whose BorderThickness
 * is the strip cut away on each side, so the opening in the middle is the crop. Dragging the
 * border moves that opening and dragging a handle resizes it; both go through RefreshCrop or
 * RefreshCropResize, which write the margins, reposition all eight handles and store the margins
 * as fractions in _Result. The mode chosen in Ratio_Checked or Ruota_Click sets ratio, which
 * corner drags keep, and RefreshCropResize refuses any size whose pixel count in the original
 * image falls below Mpx. Callers set originalSize, Rapporto and the flags before PathFoto, and for
 * several photos set PathFotoS, originalSizes and Results before StartIndex. Apply, paging and the
 * arrow keys store the converted crop into Results at the current index, while Chiudi empties that
 * list.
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
using SizeF = System.Drawing.SizeF;
using System.Diagnostics;
using ImageUtility;
using System.Windows.Media.Animation;
using CommonData;
using MultiFotoFXLibrary;

namespace TorvoLin
{
    /// <summary>
    /// Interaction logic for WCropFoto.xaml
    /// </summary>
    public partial class WCropFoto : Window
    {
        /// <summary>
        /// Paths that carried the marker token in PathFotoS, keyed by the path with the marker
        /// removed; PathFoto reads it to decide whether to show the bbandebianche button.
        /// </summary>
        Dictionary<string, bool> bandebianche = new Dictionary<string, bool>();
        private Size MaxSize { get;set;}
        /// <summary>
        /// Width-to-height ratio that corner drags keep while resizing; 0 means free, and then a
        /// corner drag moves only its own two edges.
        /// </summary>
        double ratio = 1;
        double lratiobk;
        double ratiobk;
        /// <summary>
        /// Setting the index also rewrites the counter label, so PathFotoS must already be set:
        /// with 12 photos and index 2 the text reads "Foto 03 di 12", the number padded to as many
        /// digits as the total has.
        /// </summary>
        public int StartIndex
        {
            get { return startindex; }
            set { startindex = value;
            FotoCount.Text = "Foto " + (startindex + 1).ToString().PadLeft(PathFotoS.Count.ToString().Length,'0') + " di " + PathFotoS.Count.ToString();
            ((System.Windows.Controls.StackPanel)FotoCount.Parent).Visibility = Visibility.Visible;
            }
          
        }
        /// <summary>
        /// Minimum pixel count, width times height in the original image, that a resized crop must
        /// keep; RefreshCropResize compares it with a plain pixel product, so it is a count of
        /// pixels, not millions.
        /// </summary>
        public double Mpx { get; set; }
        /// <summary>
        /// Stays -1 until StartIndex is set; PathFoto and the "ritaglia" mode switch to the
        /// Rapporto-shaped fill display only when it is not -1.
        /// </summary>
        int startindex = -1;
        public WCropFoto()
        {
            InitializeComponent();
            
            // The quality warning and the photo counter start hidden; the counter appears once
            // StartIndex is assigned and the warning only when RefreshCropResize rejects a size.
            // The grid is then made focusable and focused so Grid_KeyDown gets arrow keys without
            // a click first.
            this.brdquality.Visibility = Visibility.Hidden;
            ((System.Windows.Controls.StackPanel)FotoCount.Parent).Visibility = Visibility.Hidden;

            ((Grid)this.Content).Focusable = true;
            ((Grid)this.Content).Focus();



        }

        /// <summary>
        /// Last pointer position in the parent's coordinates; every move handler replaces it after
        /// reading it, so each delta is the distance since the previous event, not since the press.
        /// </summary>
        Point startPoint = new Point(0, 0);
        
        /// <summary>
        /// Capturing the pointer keeps mouse events going to the pressed element even when the
        /// pointer leaves it, and each MouseMove handler acts only while its own sender holds the
        /// capture.
        /// </summary>
        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            brdCrop.Cursor = App.openHand;
            Mouse.Capture((IInputElement)sender);
            startPoint = e.GetPosition(((FrameworkElement)sender).Parent as IInputElement);
        }

        /// <summary>
        /// Releasing capture ends the drag; focus goes back to the grid so the arrow keys keep
        /// reaching Grid_KeyDown afterwards.
        /// </summary>
        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            brdCrop.Cursor = Cursors.Arrow;
            Mouse.Capture(null);
            ((Grid)this.Content).Focusable = true;
            ((Grid)this.Content).Focus();

        }

        /// <summary>
        /// Moves the crop without resizing it: whatever is added to one margin is taken from the
        /// opposite one. Example: left 50, right 100 and the pointer 30 px to the right give left
        /// 80, right 70, so the crop width stays the same.
        /// </summary>
        private void Border_MouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.Captured == sender)
            {

                
                Point pos = e.GetPosition(((FrameworkElement)sender).Parent as IInputElement);
                double dx = pos.X - startPoint.X;
                double dy = pos.Y - startPoint.Y;
                double l = brdCrop.BorderThickness.Left;
                double r = brdCrop.BorderThickness.Right;
                double t = brdCrop.BorderThickness.Top;
                double b = brdCrop.BorderThickness.Bottom;
                startPoint = e.GetPosition(((FrameworkElement)sender).Parent as IInputElement);
                // A move that would push the opposite margin below zero is refused for that axis
                // instead of clamped; since startPoint is already updated, that distance is
                // dropped, while the other axis still moves.
                if (dx > 0)
                {
                    if (r - dx >= 0)
                    {
                        r -= dx;
                        l += dx;
                    }
                   
                }
                else
                {
                    if (l + dx >= 0)
                    {
                        r -= dx;
                        l += dx;
                    }
                       
                }
                if (dy > 0)
                {
                    if (b - dy >= 0)
                    {
                        b -= dy;
                        t += dy;
                    }
                }
                else
                {
                    if (t + dy >= 0)
                    {
                    b -= dy;
                    t += dy;
                    }
                   
                }
                // RefreshCrop is enough here because the size does not change, so the Mpx check in
                // RefreshCropResize is not needed.
                RefreshCrop(l, t, r, b);

            }
        }
        /// <summary>
        /// The crop accepted by Apply or paging, in the converted form built in BApplica_Click;
        /// before either runs it is (0, 0, 1, 1).
        /// </summary>
        public Rect Result
        {
            get { return _ResultOk; }
        }
        /// <summary>
        /// Optional per-photo list supplied by the caller; Apply and paging write into it at
        /// StartIndex, so it needs an entry for every index reached.
        /// </summary>
        public List<Rect> Results { get; set; }
        /// <summary>
        /// Live crop as fractions of brdCrop's size: X and Y hold the left and top margins, and
        /// Width and Height hold the right and bottom margins, not the crop's size.
        /// </summary>
        Rect _Result = new Rect(0, 0, 1, 1);
        Rect _ResultOk = new Rect(0, 0, 1, 1);
        /// <summary>
        /// Closing this way empties the caller's Results list, so crops stored while paging are
        /// discarded as well.
        /// </summary>
        void BChiudi_Click(object sender, RoutedEventArgs e)
        {
            if (Results != null) Results.Clear();
            Close();
        }

        /// <summary>
        /// Converts the margin fractions to left, top and the positions of the right and bottom
        /// edges: left margin 0.1 and right margin 0.2 give X 0.1 and Width 0.8.
        /// </summary>
        void BApplica_Click(object sender, RoutedEventArgs e)
        {
            _ResultOk = new Rect(_Result.Left, _Result.Top, 1 - _Result.Width, 1 - _Result.Height);
            if (Results!=null)Results[StartIndex]= _ResultOk;
            Close();
        }

        /// <summary>
        /// Horizontal and vertical movement are applied as two separate resizes, each moving its
        /// own edge and then the paired edge through ratio. Example with ratio 1.5: 30 px to the
        /// right gives dx -30, so the right margin drops by 30 and the bottom one by 20, growing
        /// the crop.
        /// </summary>
        private void BottomRight_MouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.Captured == sender)
            {
                Point pos = e.GetPosition(((FrameworkElement)sender).Parent as IInputElement);
                 // Negated because moving right or down shrinks the right and bottom margins;
                 // deltas are rounded to whole pixels.
                 double dx = (Math.Round(pos.X - startPoint.X,0))*-1;
                double dy = (Math.Round(pos.Y - startPoint.Y, 0)) * -1;
                startPoint = e.GetPosition(((FrameworkElement)sender).Parent as IInputElement);
                double l = brdCrop.BorderThickness.Left;
                double r = brdCrop.BorderThickness.Right;
                double t = brdCrop.BorderThickness.Top;
                double b = brdCrop.BorderThickness.Bottom;
                r += dx;
                if (r < 0) return;
                if (ratio != 0) b += dx / ratio;
                if (b < 0) return;
                // If the horizontal resize is refused, the vertical one is skipped too; otherwise
                // the margins are read again so the second step builds on what was applied.
                if (!RefreshCropResize(l, t, r, b)) return;
                l = brdCrop.BorderThickness.Left;
                r = brdCrop.BorderThickness.Right;
                t = brdCrop.BorderThickness.Top;
                b = brdCrop.BorderThickness.Bottom;
                // Vertical step: the bottom margin grows by dy and the right by dy × ratio; with
                // ratio 0 only the bottom edge moves.
                b += dy;
                if (b < 0) return;
                if (ratio != 0) r += dy*ratio;
                if (r < 0) return;
                r = Math.Max(r, 0);
                RefreshCropResize(l, t, r, b);
               
                

            }
        }
        /// <summary>
        /// Applies margins with no pixel-count check and returns false for any negative margin,
        /// leaving the view as it was; the drag move and the initial centring use it.
        /// </summary>
        private bool RefreshCrop(double l,double t, double r,double b)
        {
            if (l < 0 || r < 0 || t < 0 || b < 0) return false;
            // Example: a 600 px wide border with a left margin of 60 gives X 0.1.
            Rect res = new Rect(l / brdCrop.Width, t / brdCrop.Height, r / brdCrop.Width, b / brdCrop.Height);
            _Result = res;
            try
            {
                // Each handle is placed from the new margins and shifted 10 px; afterwards the
                // inner border gets a 1 px line only on sides whose margin rounds above 0, so
                // sides touching the image edge have no line.
                brdCrop.BorderThickness = new Thickness(l, t, r, b);
                TopMiddle.Margin = new Thickness(-10 + brdCrop.BorderThickness.Left, -10 + brdCrop.BorderThickness.Top, -10 + brdCrop.BorderThickness.Right, -10 - brdCrop.BorderThickness.Bottom);
                LeftMiddle.Margin = new Thickness(-10 + brdCrop.BorderThickness.Left, -10 + brdCrop.BorderThickness.Top, -10 + brdCrop.BorderThickness.Right, -10 + brdCrop.BorderThickness.Bottom);
                RightMiddle.Margin = new Thickness(-10 + brdCrop.BorderThickness.Left, -10 + brdCrop.BorderThickness.Top, -10 + brdCrop.BorderThickness.Right, -10 + brdCrop.BorderThickness.Bottom);
                BottomMiddle.Margin = new Thickness(-10 + brdCrop.BorderThickness.Left, -10 - brdCrop.BorderThickness.Top, -10 + brdCrop.BorderThickness.Right, -10 + brdCrop.BorderThickness.Bottom);
                TopLeft.Margin = new Thickness(-10 + brdCrop.BorderThickness.Left, -10 + brdCrop.BorderThickness.Top, 0, 0);
                TopRight.Margin = new Thickness(0, -10 + brdCrop.BorderThickness.Top, -10 + brdCrop.BorderThickness.Right, 0);
                BottomLeft.Margin = new Thickness(-10 + brdCrop.BorderThickness.Left, 0, 0, -10 + brdCrop.BorderThickness.Bottom);
                BottomRight.Margin = new Thickness(0, 0, -10 + brdCrop.BorderThickness.Right, -10 + brdCrop.BorderThickness.Bottom);
                ((Border)brdCrop.Child).BorderThickness = new Thickness(Math.Round(brdCrop.BorderThickness.Left) > 0 ? 1 : 0, Math.Round(brdCrop.BorderThickness.Top) > 0 ? 1 : 0, Math.Round(brdCrop.BorderThickness.Right) > 0 ? 1 : 0, Math.Round(brdCrop.BorderThickness.Bottom) > 0 ? 1 : 0);
                return true;
            }
            catch { return false; }
        }
        /// <summary>
        /// Same layout as RefreshCrop, but first checks how many pixels the crop keeps in the
        /// original image; below Mpx it shows brdquality and returns false without touching _Result
        /// or the view. It does not test for negative margins, so each caller checks them first.
        /// </summary>
        private bool RefreshCropResize(double l, double t, double r, double b)
            {
                Rect res = new Rect(l / brdCrop.Width, t / brdCrop.Height, r / brdCrop.Width, b / brdCrop.Height);
                // Example: original 4000 px wide, border 600, left and right margins 150 each give
                // fractions 0.25 and a width of 4000 − (1000 + 1000) = 2000; the int cast
                // truncates.
                double width = (int)(originalSize.Width - (originalSize.Width * res.Left + originalSize.Width * res.Width));
                double height = (int)(originalSize.Height - (originalSize.Height * res.Top + originalSize.Height * res.Height));
                // With a height of 3000 that crop keeps 6,000,000 pixels, so an Mpx of 8,000,000
                // rejects it.
                if (width * height < Mpx)
                {
                    brdquality.Visibility = Visibility.Visible; return false;
                }
                else
                    brdquality.Visibility = Visibility.Hidden;
                _Result = res;

                brdCrop.BorderThickness = new Thickness(l, t, r, b);
                TopMiddle.Margin = new Thickness(-10 + brdCrop.BorderThickness.Left, -10 + brdCrop.BorderThickness.Top, -10 + brdCrop.BorderThickness.Right, -10 - brdCrop.BorderThickness.Bottom);
                LeftMiddle.Margin = new Thickness(-10 + brdCrop.BorderThickness.Left, -10 + brdCrop.BorderThickness.Top, -10 + brdCrop.BorderThickness.Right, -10 + brdCrop.BorderThickness.Bottom);
                RightMiddle.Margin = new Thickness(-10 + brdCrop.BorderThickness.Left, -10 + brdCrop.BorderThickness.Top, -10 + brdCrop.BorderThickness.Right, -10 + brdCrop.BorderThickness.Bottom);
                BottomMiddle.Margin = new Thickness(-10 + brdCrop.BorderThickness.Left, -10 - brdCrop.BorderThickness.Top, -10 + brdCrop.BorderThickness.Right, -10 + brdCrop.BorderThickness.Bottom);
                TopLeft.Margin = new Thickness(-10 + brdCrop.BorderThickness.Left, -10 + brdCrop.BorderThickness.Top, 0, 0);
                TopRight.Margin = new Thickness(0, -10 + brdCrop.BorderThickness.Top, -10 + brdCrop.BorderThickness.Right, 0);
                BottomLeft.Margin = new Thickness(-10 + brdCrop.BorderThickness.Left, 0, 0, -10 + brdCrop.BorderThickness.Bottom);
                BottomRight.Margin = new Thickness(0, 0, -10 + brdCrop.BorderThickness.Right, -10 + brdCrop.BorderThickness.Bottom);
                ((Border)brdCrop.Child).BorderThickness = new Thickness(Math.Round(brdCrop.BorderThickness.Left) > 0 ? 1 : 0, Math.Round(brdCrop.BorderThickness.Top) > 0 ? 1 : 0, Math.Round(brdCrop.BorderThickness.Right) > 0 ? 1 : 0, Math.Round(brdCrop.BorderThickness.Bottom) > 0 ? 1 : 0);
                return true;
            
        }

        /// <summary>
        /// Same two-step scheme as BottomRight, mirrored: dx is not negated because moving right
        /// widens the left margin, and the vertical step changes the left margin by dy × ratio.
        /// </summary>
        private void BottomLeft_MouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.Captured == sender)
            {
                Point pos = e.GetPosition(((FrameworkElement)sender).Parent as IInputElement);
                double dx = (Math.Round(pos.X - startPoint.X, 0)) ;
                double dy = (Math.Round(pos.Y - startPoint.Y, 0)) * -1;
                startPoint = e.GetPosition(((FrameworkElement)sender).Parent as IInputElement);
                double l = brdCrop.BorderThickness.Left;
                double r = brdCrop.BorderThickness.Right;
                double t = brdCrop.BorderThickness.Top;
                double b = brdCrop.BorderThickness.Bottom;
                l += dx;
                if (l < 0) return;
                if (ratio != 0) b += dx / ratio;
                if (b < 0) return;
                if (!RefreshCropResize(l, t, r, b)) return;
                l = brdCrop.BorderThickness.Left;
                r = brdCrop.BorderThickness.Right;
                t = brdCrop.BorderThickness.Top;
                b = brdCrop.BorderThickness.Bottom;
                b += dy;
                if (b < 0) return;
                if (ratio != 0) l += dy * ratio;
                if (l < 0) return;
                l = Math.Max(l, 0);
                RefreshCropResize(l, t, r, b);
                
            }
        }

        /// <summary>
        /// Neither delta is negated: moving right or down widens the left and top margins and
        /// shrinks the crop. The horizontal step pairs left with top through ratio, the vertical
        /// step top with left.
        /// </summary>
        private void TopLeft_MouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.Captured == sender)
            {
                Point pos = e.GetPosition(((FrameworkElement)sender).Parent as IInputElement);
                double dx = Math.Round(pos.X - startPoint.X, 0);
                double dy = Math.Round(pos.Y - startPoint.Y, 0);
                startPoint = e.GetPosition(((FrameworkElement)sender).Parent as IInputElement);
                double l = brdCrop.BorderThickness.Left;
                double r = brdCrop.BorderThickness.Right;
                double t = brdCrop.BorderThickness.Top;
                double b = brdCrop.BorderThickness.Bottom;
                l += dx;
                if (l < 0) return;
                if (ratio != 0) t += dx / ratio;
                if (t < 0) return;
                if (!RefreshCropResize(l, t, r, b)) return;
                l = brdCrop.BorderThickness.Left;
                r = brdCrop.BorderThickness.Right;
                t = brdCrop.BorderThickness.Top;
                b = brdCrop.BorderThickness.Bottom;
                t += dy;
                if (t < 0) return;
                if (ratio != 0) l += dy * ratio;
                if (l < 0) return;
                l = Math.Max(l, 0);
                RefreshCropResize(l, t, r, b);

            }
        }

        /// <summary>
        /// Only dx is negated, since moving right narrows the right margin while moving down widens
        /// the top one; right and top are paired through ratio.
        /// </summary>
        private void TopRight_MouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.Captured == sender)
            {
                Point pos = e.GetPosition(((FrameworkElement)sender).Parent as IInputElement);
                double dx = (Math.Round(pos.X - startPoint.X, 0))*-1;
                double dy = (Math.Round(pos.Y - startPoint.Y, 0));
                startPoint = e.GetPosition(((FrameworkElement)sender).Parent as IInputElement);
                double l = brdCrop.BorderThickness.Left;
                double r = brdCrop.BorderThickness.Right;
                double t = brdCrop.BorderThickness.Top;
                double b = brdCrop.BorderThickness.Bottom;
                r += dx;
                if (r < 0) return;
                if (ratio != 0) t += dx / ratio;
                if (t < 0) return;
                if (!RefreshCropResize(l, t, r, b)) return;
                l = brdCrop.BorderThickness.Left;
                r = brdCrop.BorderThickness.Right;
                t = brdCrop.BorderThickness.Top;
                b = brdCrop.BorderThickness.Bottom;
                t += dy;
                if (t < 0) return;
                if (ratio != 0) r += dy * ratio;
                if (r < 0) return;
                r = Math.Max(r, 0);
                RefreshCropResize(l, t, r, b);

            }
        }

        /// <summary>
        /// Applies the mode named in the sender's Tag, compared in lower case. It shows the crop
        /// and corner handles and hides the edge handles, which only "libero" shows again, then
        /// resizes the image and border and centres a crop of the chosen ratio with equal margins
        /// on opposite sides.
        /// </summary>
        private void Ratio_Checked(object sender, RoutedEventArgs e)
        {
            TopMiddle.Visibility = Visibility.Hidden;
            LeftMiddle.Visibility = Visibility.Hidden;
            RightMiddle.Visibility = Visibility.Hidden;
            BottomMiddle.Visibility = Visibility.Hidden;
            TopLeft.Visibility = Visibility.Visible;
            TopRight.Visibility = Visibility.Visible;
            BottomLeft.Visibility = Visibility.Visible;
            BottomRight.Visibility = Visibility.Visible;
            brdCrop.Visibility = Visibility.Visible;
            bool banda = false;
            // "ritaglia" rebuilds the layout PathFoto builds, from Rapporto and the Rotate and
            // InvertiFormato flags, without looking at the current rotation of brd.
            if (((FrameworkElement)sender).Tag.ToString().ToLower() == "ritaglia")
            {
                double olratio = originalSize.Width / originalSize.Height;
                // With Rotate, a portrait image's ratio is taken as height over width, so the
                // value compared is at least 1.
                if (Rotate && olratio < 1) { olratio = originalSize.Height / originalSize.Width; }
                imgBase.Stretch = Stretch.Uniform;
                SizeF s = ImageGeometry.ScaleSizeF(new SizeF((float)originalSize.Width, (float)originalSize.Height), 600, 600, true);
                // In list mode without Rotate, an image whose shape differs from Rapporto by more
                // than 0.05 is shown at Rapporto's shape, filled and clipped through
                // UniformToFill.
                if (startindex != -1 && !Rotate && Math.Abs(olratio - Rapporto) > 0.05)
                {
                    s = ImageGeometry.ScaleSizeF(new SizeF((float)Rapporto, 1), 600, 600, true);
                    imgBase.Stretch = Stretch.UniformToFill;
                }
                imgBase.Width = (int)s.Width;
                imgBase.Height = (int)s.Height;
                brdCrop.Width = (int)imgBase.Width;
                brdCrop.Height = (int)imgBase.Height;
                ratio = Rapporto;

                if (Rotate)
                {
                    if (imgBase.Width > imgBase.Height && !InvertiFormato)
                    {
                        s = ImageGeometry.ScaleSizeF(new SizeF((float)Rapporto, 1), brdCrop.Width, brdCrop.Height, true);
                    }
                    else
                    {
                        // Example: Rapporto 1.5 gives ratio 0.67, and the crop is sized from a 1
                        // by 1.5 shape.
                        ratio = Math.Round(1 / ratio, 2);
                        s = ImageGeometry.ScaleSizeF(new SizeF(1, (float)Rapporto), brdCrop.Width, brdCrop.Height, true);
                    }
                }
                else
                {
                    s = ImageGeometry.ScaleSizeF(new SizeF((float)Rapporto, 1), brdCrop.Width, brdCrop.Height, true);
                }
                
                
                s = new SizeF((float)s.Width, (float)s.Height);
                MaxSize = Utility.SizeSafe(s.Width, s.Height);
                // Equal margins centre the crop: a 600×400 border with s at 400×400 gives margins
                // 100, 0, 100, 0.
                RefreshCrop((brdCrop.Width - (int)s.Width) / 2, (brdCrop.Height - (int)s.Height) / 2, (brdCrop.Width - (int)s.Width) / 2, (brdCrop.Height - (int)s.Height) / 2);
            }
            else
            {
                // Bands mode shows no crop and sets ratio 0; further down _Result becomes (-1, -1,
                // 0, 0), which Apply turns into (-1, -1, 1, 1), unlike any margin-based crop,
                // whose X and Y are never negative.
                if (((FrameworkElement)sender).Tag.ToString().ToLower() == "bandebianche")
                {
                    ratio = 0;
                    banda = true;
                    brdCrop.Visibility = Visibility.Hidden;
                    TopLeft.Visibility = Visibility.Hidden;
                    TopRight.Visibility = Visibility.Hidden;
                    BottomLeft.Visibility = Visibility.Hidden;
                    BottomRight.Visibility = Visibility.Hidden;
                }
                if (((FrameworkElement)sender).Tag.ToString().ToLower() == "originale")
                {
                    ratio = Rapporto;
                }
                if (((FrameworkElement)sender).Tag.ToString().ToLower() == "libero")
                {
                    ratio = 0;
                    TopMiddle.Visibility = Visibility.Visible;
                    LeftMiddle.Visibility = Visibility.Visible;
                    RightMiddle.Visibility = Visibility.Visible;
                    BottomMiddle.Visibility = Visibility.Visible;
                }
                if (((FrameworkElement)sender).Tag.ToString().ToLower() == "quadrato") { ratio = 1; }
                // Fixed ratios are width over height, e.g. 4:3 gives 1.333.
                if (((FrameworkElement)sender).Tag.ToString().ToLower() == "4:3") { ratio = 4.0 / 3; }
                if (((FrameworkElement)sender).Tag.ToString().ToLower() == "3:2") { ratio = 3.0 / 2; }
                if (((FrameworkElement)sender).Tag.ToString().ToLower() == "16:9") { ratio = 16.0 / 9; }

                // While brd is turned 90 degrees the chosen ratio is inverted, so 16:9 becomes
                // 0.5625; free ratio 0 is left alone.
                if (Convert.ToInt32(((RotateTransform)brd.RenderTransform).Angle / 90) == 1 && ratio != 0) { ratio = 1 / ratio; }

                double otherratio = originalSize.Width / originalSize.Height;
                if (Rotate && otherratio < 1) { otherratio = originalSize.Height / originalSize.Width; }
                imgBase.Stretch = Stretch.Uniform;
                try
                {
                    SizeF s = ImageGeometry.ScaleSizeF(new SizeF((float)originalSize.Width, (float)originalSize.Height), 600, 600, true);
                    // With ratio 0 the sizes of imgBase and brdCrop are not changed and s stays
                    // the image scaled into the 600×600 box.
                    if (ratio != 0)
                    {
                        // Here the fill display is used when the chosen ratio is within 0.05 of
                        // the image's own, the reverse of the test in "ritaglia" and PathFoto.
                        if (Math.Abs(otherratio - ratio) <= 0.05)
                        {
                            s = ImageGeometry.ScaleSizeF(new SizeF((float)ratio, 1), 600, 600, true);
                            imgBase.Stretch = Stretch.UniformToFill;
                        }

                        imgBase.Width = s.Width;
                        imgBase.Height = s.Height;
                        brdCrop.Width = imgBase.Width;
                        brdCrop.Height = imgBase.Height;
                        if (Rotate)
                        {
                            if (imgBase.Width > imgBase.Height)
                            {
                                s = ImageGeometry.ScaleSizeF(new SizeF((float)ratio, 1), brdCrop.Width, brdCrop.Height, true);
                            }
                            else
                            {
                                // Rounded to one decimal, unlike the two used by "ritaglia": 1.5
                                // becomes 0.7.
                                ratio = Math.Round(1 / ratio, 1);
                                s = ImageGeometry.ScaleSizeF(new SizeF((float)ratio, 1), brdCrop.Width, brdCrop.Height, true);
                            }
                        }
                        else
                        {
                            s = ImageGeometry.ScaleSizeF(new SizeF((float)ratio, 1), brdCrop.Width, brdCrop.Height, true);
                        }
                    }
                    s = new SizeF((float)s.Width, (float)s.Height);
                    MaxSize = Utility.SizeSafe(s.Width, s.Height);
                    // Centring is skipped in bands mode, where no crop is shown.
                    if (!banda)
                        RefreshCrop((brdCrop.Width - s.Width) / 2, (brdCrop.Height - s.Height) / 2, (brdCrop.Width - s.Width) / 2, (brdCrop.Height - s.Height) / 2);
                    else
                        _Result = new Rect(-1, -1, 0, 0);
                }
                catch (Exception e1)
                {
                    // Errors are only traced; whatever was already applied to the view remains.
                    Trace.TraceError("Errore in ratio_check" + Environment.NewLine + e1.StackTrace);
                }
            }

        }

        /// <summary>
        /// Toggles the view between 0 and 90 degrees, keeping the state in the button's Tag: 0 or
        /// no Tag turns it, any other value turns it back. It then rebuilds the layout as the
        /// non-"ritaglia" branch of Ratio_Checked does and recentres the crop, so the previous crop
        /// position is lost.
        /// </summary>
        private void Ruota_Click(object sender, RoutedEventArgs e)
        {

            int angle = Convert.ToInt32(((Button)sender).Tag);
            if (angle == 0) angle = 1;
            else angle = 0;


            brd.RenderTransform = new RotateTransform(angle * 90);
            ((Button)sender).Tag = angle;
            // Turning the view swaps width and height, so the ratio is inverted; ratio 0
            // (free) stays 0 and takes the free branch below.
            if (ratio != 0) ratio = 1 / ratio;
            double otherratio = originalSize.Width / originalSize.Height;
            if (Rotate && otherratio < 1) { otherratio = originalSize.Height / originalSize.Width; }
            imgBase.Stretch = Stretch.Uniform;
            SizeF s = ImageGeometry.ScaleSizeF(new SizeF((float)originalSize.Width, (float)originalSize.Height), 600, 600, true);
            if (ratio != 0)
            {
                if (Math.Abs(otherratio - ratio) <= 0.05)
                {
                    s = ImageGeometry.ScaleSizeF(new SizeF((float)ratio, 1), 600, 600, true);
                    imgBase.Stretch = Stretch.UniformToFill;
                }

                imgBase.Width = s.Width;
                imgBase.Height = s.Height;
                brdCrop.Width = imgBase.Width;
                brdCrop.Height = imgBase.Height;
                if (Rotate)
                {
                    if (imgBase.Width > imgBase.Height)
                    {
                        s = ImageGeometry.ScaleSizeF(new SizeF((float)ratio, 1), brdCrop.Width, brdCrop.Height, true);
                    }
                    else
                    {
                        ratio = Math.Round(1 / ratio, 1);
                        s = ImageGeometry.ScaleSizeF(new SizeF((float)ratio, 1), brdCrop.Width, brdCrop.Height, true);
                    }
                }
                else
                {
                    s = ImageGeometry.ScaleSizeF(new SizeF((float)ratio, 1), brdCrop.Width, brdCrop.Height, true);
                }
            }
            else
            {
                // Free ratio: s is the image scaled into the current border size, and the crop is
                // centred over that area.
                s = ImageGeometry.ScaleSizeF(new SizeF((float)originalSize.Width, (float)originalSize.Height), brdCrop.Width, brdCrop.Height, true);
            }
            s = new SizeF((float)s.Width, (float)s.Height);
            MaxSize = Utility.SizeSafe(s.Width, s.Height);
            RefreshCrop((brdCrop.Width - s.Width) / 2, (brdCrop.Height - s.Height) / 2, (brdCrop.Width - s.Width) / 2, (brdCrop.Height - s.Height) / 2);
        }

        /// <summary>
        /// Moves only the top edge, ignoring ratio; moving the pointer down widens the top margin
        /// and shrinks the crop.
        /// </summary>
        private void TopMiddle_MouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.Captured == sender)
            {
                Point pos = e.GetPosition(((FrameworkElement)sender).Parent as IInputElement);
                double dy = Math.Round(pos.Y - startPoint.Y, 0);
                startPoint = e.GetPosition(((FrameworkElement)sender).Parent as IInputElement);

                double l = brdCrop.BorderThickness.Left;
                double r = brdCrop.BorderThickness.Right;
                double t = brdCrop.BorderThickness.Top;
                double b = brdCrop.BorderThickness.Bottom;
                t += dy;
                if (t < 0) return;
                RefreshCropResize(l, t, r, b);

            }
        }

        private void BottomMiddle_MouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.Captured == sender)
            {
                Point pos = e.GetPosition(((FrameworkElement)sender).Parent as IInputElement);
                // Negated because moving down narrows the bottom margin and grows the crop.
                double dy = Math.Round(pos.Y - startPoint.Y, 0) * -1;
                startPoint = e.GetPosition(((FrameworkElement)sender).Parent as IInputElement);

                double l = brdCrop.BorderThickness.Left;
                double r = brdCrop.BorderThickness.Right;
                double t = brdCrop.BorderThickness.Top;
                double b = brdCrop.BorderThickness.Bottom;
                b += dy;
                if (b < 0) return;
                RefreshCropResize(l, t, r, b);

            }
        }
        /// <summary>
        /// Write-only: loads the photo and resets the crop to Rapporto, as the "ritaglia" mode
        /// does. It reads originalSize, Rapporto, Rotate and InvertiFormato, so these must be set
        /// first; an empty string is ignored.
        /// </summary>
        public string PathFoto
        {
            set
            {
                if (value == "")
                    return;
                bbandebianche.Visibility = Visibility.Hidden;
                BitmapImage bmi = new BitmapImage();
                bmi.BeginInit();
                // OnLoad reads the whole image during EndInit, so the file is not kept open, and
                // IgnoreImageCache makes WPF read it again instead of reusing a cached copy.
                bmi.CacheOption = BitmapCacheOption.OnLoad;
                bmi.CreateOptions = BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile | BitmapCreateOptions.IgnoreImageCache;
                bmi.UriSource = new Uri(value);

                bmi.EndInit();
                imgBase.Source = bmi;
                // The image's shape comes from originalSize, not from the loaded bitmap.
                double otherratio = originalSize.Width / originalSize.Height;
                if (Rotate && otherratio < 1) { otherratio = originalSize.Height / originalSize.Width; }
                imgBase.Stretch = Stretch.Uniform;
                SizeF s = ImageGeometry.ScaleSizeF(new SizeF((float)originalSize.Width, (float)originalSize.Height), 600, 600, true);
                if (startindex != -1 && !Rotate && Math.Abs(otherratio - Rapporto) > 0.05)
                {
                    s = ImageGeometry.ScaleSizeF(new SizeF((float)Rapporto, 1), 600, 600, true);
                    imgBase.Stretch = Stretch.UniformToFill;
                }
                bool banda = false;
                // Paths missing from the dictionary count as unmarked.
                if (bandebianche.ContainsKey(value))
                {
                    banda = bandebianche[value];
                }
                
            // The band button appears only for marked paths whose shape differs from Rapporto by
            // more than 0.02.
            if (Math.Abs(otherratio- Rapporto)>0.02 & banda)
                {
                    
                    bbandebianche.Visibility = Visibility.Visible;
                }
                imgBase.Width = (int)s.Width;
                imgBase.Height = (int)s.Height;
                brdCrop.Width = (int)imgBase.Width;
                brdCrop.Height = (int)imgBase.Height;
                ratio = Rapporto;
                
                if (Rotate)
                    {
                    if (imgBase.Width > imgBase.Height && !InvertiFormato)
                    {
                        s = ImageGeometry.ScaleSizeF(new SizeF((float)Rapporto, 1), brdCrop.Width, brdCrop.Height, true);
                    }
                    else
                    {
                        ratio = Math.Round(1 / ratio, 2);
                        s = ImageGeometry.ScaleSizeF(new SizeF(1, (float)Rapporto), brdCrop.Width, brdCrop.Height, true);
                    }
                }
                else
                {
                    s = ImageGeometry.ScaleSizeF(new SizeF((float)Rapporto, 1), brdCrop.Width, brdCrop.Height, true);
                }
                
               
                lratiobk = otherratio;
                ratiobk = ratio;
                s = new SizeF((float)s.Width,(float)s.Height);
                MaxSize = Utility.SizeSafe(s.Width, s.Height);
                RefreshCrop((brdCrop.Width - (int)s.Width) / 2, (brdCrop.Height - (int)s.Height) / 2, (brdCrop.Width - (int)s.Width) / 2, (brdCrop.Height - (int)s.Height) / 2);
            }
        }

        /// <summary>
        /// Target width-to-height ratio used for the initial crop and by the "originale" and
        /// "ritaglia" modes.
        /// </summary>
        public double Rapporto { get; set; }

        /// <summary>
        /// When true, a portrait image's ratio is taken as height over width, and the crop's shape
        /// follows the displayed image's orientation.
        /// </summary>
        public bool Rotate { get; set; }

        public bool InvertiFormato { get; set; }

        /// <summary>
        /// Moves only the left edge, ignoring ratio; moving the pointer right widens the left
        /// margin.
        /// </summary>
        private void LeftMiddle_MouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.Captured == sender)
            {
                Point pos = e.GetPosition(((FrameworkElement)sender).Parent as IInputElement);
                double dx = Math.Round(pos.X - startPoint.X, 0);
                startPoint = e.GetPosition(((FrameworkElement)sender).Parent as IInputElement);

                double l = brdCrop.BorderThickness.Left;
                double r = brdCrop.BorderThickness.Right;
                double t = brdCrop.BorderThickness.Top;
                double b = brdCrop.BorderThickness.Bottom;
                l += dx;
                if (l < 0) return;
                RefreshCropResize(l, t, r, b);

            }
        }

        private void RightMiddle_MouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.Captured == sender)
            {
                Point pos = e.GetPosition(((FrameworkElement)sender).Parent as IInputElement);
                // Negated because moving right narrows the right margin and grows the crop.
                double dx = Math.Round(pos.X - startPoint.X, 0) * -1;
                startPoint = e.GetPosition(((FrameworkElement)sender).Parent as IInputElement);

                double l = brdCrop.BorderThickness.Left;
                double r = brdCrop.BorderThickness.Right;
                double t = brdCrop.BorderThickness.Top;
                double b = brdCrop.BorderThickness.Bottom;
                r += dx;
                if (r < 0) return;
                RefreshCropResize(l, t, r, b);

            }
        }
        /// <summary>
        /// The caller's own list; the setter of PathFotoS edits its entries in place.
        /// </summary>
        List<string> pathFotoS;
     
        /// <summary>
        /// Original pixel sizes in the same order as PathFotoS; NextFoto copies the entry at the
        /// new index into originalSize before loading.
        /// </summary>
        public List<System.Windows.Size> originalSizes { get; set; }
        /// <summary>
        /// The setter removes the marker token from each path containing it, writing the cleaned
        /// path back into the caller's list, and records that path in bandebianche; ContainsKey
        /// keeps a repeated path from throwing.
        /// </summary>
        public List<string> PathFotoS
        {
            set
            {
                pathFotoS = value;
                for (int i = 0; i < pathFotoS.Count; i++)
                {
                    if (pathFotoS[i].Contains("#bB-8152-bB#"))
                    {
                        pathFotoS[i] = pathFotoS[i].Replace("#bB-8152-bB#", "");
                        if (!bandebianche.ContainsKey(pathFotoS[i]))
                        {
                            bandebianche.Add(pathFotoS[i], true);
                        }
                    }
                }
            }
            get
            {
                return pathFotoS;
            }
        }

        /// <summary>
        /// Pixel size of the photo shown: RefreshCropResize scales margin fractions by it, and the
        /// layout code takes the image's shape from it.
        /// </summary>
        public Size originalSize
        {
            get;set;
         }

        /// <summary>
        /// Tag "I" steps back one photo; any other Tag steps forward.
        /// </summary>
        private void FotoNext_Click(object sender, RoutedEventArgs e)
        {
            int value = 1;
            if(((FrameworkElement)sender).Tag.ToString()=="I")
            {
                value = value * -1;

            }
            value = StartIndex + value;
            NextFoto(value);

        }

        /// <summary>
        /// Saves the current crop at the current index exactly as Apply does, then switches photo;
        /// a target before 0 or past the last photo does nothing, not even the save. originalSize
        /// is set before PathFoto because PathFoto reads it.
        /// </summary>
        private void NextFoto(int value)
        {
            if (PathFotoS == null) return;
            if (value >= 0 && value < PathFotoS.Count)
            {
                _ResultOk = new Rect(_Result.Left, _Result.Top, 1 - _Result.Width, 1 - _Result.Height);
                if (Results != null) Results[StartIndex] = _ResultOk;
              
                StartIndex = value;
                originalSize = originalSizes[StartIndex];

                PathFoto = PathFotoS[StartIndex];

            }
        }

        /// <summary>
        /// Right and Left page through the photos, and the key is marked handled so it is not
        /// routed any further.
        /// </summary>
        private void Grid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Right)
            {
                NextFoto(StartIndex + 1);
                e.Handled = true;
                return;
            }
            if (e.Key == Key.Left)
            {
                NextFoto(StartIndex - 1);
                e.Handled = true;
                return;
            }
        }

      
    }
}
