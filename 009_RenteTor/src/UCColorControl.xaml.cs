/*
 * Implements a WPF color picker built around the SelectedColor dependency property. A
 * brightness/saturation canvas (BWLayer), a hue strip (Rainbow), RGB and alpha sliders, a percent
 * box, a hex box and a screen eyedropper all feed a new color into that property. Its change
 * callback repaints bColor and raises SelectedColorChanged. Only while bColor is not loaded does
 * the callback also call AggiornaValori to push the color back into the sliders, hex text, preview
 * hue and both pointers; once loaded, the canvas and eyedropper handlers call AggiornaValori
 * themselves. LastPointBWLayer carries the last canvas point between the canvas handlers,
 * AggiornaPreviewColor and SetColorFromRainbow.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Text.RegularExpressions;
using System.Windows.Input;

namespace RenteTor
{
    /// <summary>
    /// Use the 'SelectedColorChanged' event to retrieve color changes.
    /// </summary>
    public partial class ucColorControl : UserControl
    {
        /// <summary>
        /// Handlers receive this control as sender and the new SelectedColor value.
        /// </summary>
        public delegate void SelectedColorChangedDelegate(object sender, Color colore);

        public ucColorControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raised after every change of SelectedColor, including changes made by code or by the
        /// control's own sliders, but not when a value equal to the current one is assigned.
        /// </summary>
        public event SelectedColorChangedDelegate SelectedColorChanged;

        #region IsColorBrush

        /// <summary>
        /// The callback runs only when the value actually changes, so with the default of true
        /// nothing is shown or hidden until IsColorBrush is set to false.
        /// </summary>
        public static DependencyProperty IsColorBrushProperty = DependencyProperty.Register("IsColorBrush", typeof(bool),
               typeof(ucColorControl), new PropertyMetadata(true, new PropertyChangedCallback(OnIsColorBrushChanged)));

        public bool IsColorBrush
        {
            get { return (bool)GetValue(IsColorBrushProperty); }
            set { SetValue(IsColorBrushProperty, value); }
        }

        private static void OnIsColorBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ucColorControl colorControl = (ucColorControl)d;
            bool isOnlyColorChanged = (bool)e.NewValue;
            colorControl.OnIsColorBrushChanged(isOnlyColorChanged);
        }

        /// <summary>
        /// False collapses the color panels and the RGB and hex rows; true makes the same elements
        /// visible again. No other element is touched here.
        /// </summary>
        private void OnIsColorBrushChanged(bool isColorBrush)
        {
            if (!isColorBrush)
            {
                stColore.Visibility = gCanvasColor.Visibility = gRainbowColor.Visibility = SSBlue.Visibility = SSGreen.Visibility = SSRed.Visibility = SSHex.Visibility = Visibility.Collapsed;
            }
            else
            {
                stColore.Visibility = gCanvasColor.Visibility = gRainbowColor.Visibility = SSBlue.Visibility = SSGreen.Visibility = SSRed.Visibility = SSHex.Visibility = Visibility.Visible;
            }
        }

        #endregion // IsColorBrush

        #region SelectedColor
        /// <summary>
        /// Defines the SelectedColor property that is returned as the selected color.
        /// </summary>
        public static DependencyProperty SelectedColorProperty = DependencyProperty.Register("SelectedColor", typeof(Color),
            typeof(ucColorControl), new PropertyMetadata(Color.FromArgb(0, 0, 0, 0), new PropertyChangedCallback(OnSelectedColorChanged)));

        // .Net Property wrapper
        /// <summary>
        /// The SelectedColor property returns the color selected through the control.
        /// </summary>
        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        /// <summary>
        /// The default SelectedColor is fully transparent black (0,0,0,0); WPF calls this only when
        /// the new value differs from the old one.
        /// </summary>
        private static void OnSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ucColorControl colorControl = (ucColorControl)d;
            Color color = (Color)e.NewValue;
            colorControl.OnSelectedColorChanged(color);
        }

        private void OnSelectedColorChanged(Color selectedColor)
        {
            //Aggiorniamo il colore
            bColor.Background = new SolidColorBrush(SelectedColor);

            // Once bColor is loaded, syncing the sliders and pointers is left to the caller. A
            // slider edit therefore only sets SelectedColor and does not rewrite all the sliders
            // in turn.
            if (!bColor.IsLoaded)
            {
                AggiornaValori();
            }

            // If someone is listening to our changes then notify them.
            if (SelectedColorChanged != null)
                SelectedColorChanged(this, selectedColor);
        }
        #endregion    

        #region "Utility"

        /// <summary>
        /// Copies the channels into the sliders; alpha is mapped from 0–255 to a 0–1 slider value,
        /// e.g. 128 gives about 0.502.
        /// </summary>
        private void AggiornaSlider()
        {
            sRed.Value = SelectedColor.R;
            sGreen.Value = SelectedColor.G;
            sBlue.Value = SelectedColor.B;
            SlAlpha.Value = SelectedColor.A / 255.0;
        }

        /// <summary>
        /// Derives the pure hue by stretching the channels so the largest becomes 255 and the
        /// smallest 0, with the middle channel scaled between them. For example, (200,100,50) gives
        /// (255,85,0). It then writes the hex text and moves ColorPointer to match the color.
        /// </summary>
        private void AggiornaPreviewColor()
        {
            byte[] RGB = new byte[3] { SelectedColor.R, SelectedColor.G, SelectedColor.B };
            byte Max = Math.Max(RGB[0], Math.Max(RGB[1], RGB[2]));
            byte Min = Math.Min(RGB[0], Math.Min(RGB[1], RGB[2]));
            byte[] PureRGB = new byte[3];

            for (int Index = 0; Index < 3; ++Index)
            {
                if (RGB[Index] == Max)
                    PureRGB[Index] = 0xff;
                else if (RGB[Index] == Min)
                    PureRGB[Index] = 0x00;
                else
                    PureRGB[Index] = (byte)(255.0 * (RGB[Index] - Min) / (Max - Min));
            }
            // When channels 0 and 1 or 1 and 2 end up equal, the preview keeps its previous hue.
            // For a gray, every channel equals Max, so all become 0xFF and the update is skipped.
            if (PureRGB[0] != PureRGB[1] && PureRGB[1] != PureRGB[2])
                PreviewColor.Color = Color.FromArgb((byte)(SlAlpha.Value * 255), PureRGB[0], PureRGB[1], PureRGB[2]);

            // Builds #AARRGGBB with two uppercase digits per byte, e.g. A=255 and R=10 give
            // "FF0A…".
            string _Color = string.Empty;
            _Color = SelectedColor.A.ToString("X").PadLeft(2, '0');
            _Color += SelectedColor.R.ToString("X").PadLeft(2, '0');
            _Color += SelectedColor.G.ToString("X").PadLeft(2, '0');
            _Color += SelectedColor.B.ToString("X").PadLeft(2, '0');


            
            txtHEX.Text = "#" + _Color;

            // The canvas is taken as 120×120. For black, Min/Max is 0/0, so X is NaN and is reset
            // to 0, which puts the pointer at (0,120).
            Point p = PointFromColor(SelectedColor, 120, 120);

            if (double.IsNaN(p.X)) p.X = 0;
            if (double.IsNaN(p.Y)) p.Y = 0;

            // Stored so that a later hue pick from the rainbow strip knows where the canvas point
            // sits.
            LastPointBWLayer = new Point(p.X, p.Y);

            Canvas.SetLeft(ColorPointer, p.X - ColorPointer.Width / 2);
            Canvas.SetTop(ColorPointer, p.Y - ColorPointer.Height / 2);        }

        /// <summary>
        /// Maps the hue to a top margin on a 120-high strip split into sixths, running red, yellow,
        /// green, cyan, blue, magenta and back to red. When several channels tie for the maximum,
        /// the later checks overwrite the earlier ones. For pure red (255,0,0) the result is
        /// 120·0·0.167−2 = −2. For yellow (255,255,0) both the R and G branches give about 18.
        /// </summary>
        public void AggiornaRaibowPoiner()
        {
            Thickness T = new Thickness();

            byte Max = Math.Max(SelectedColor.R, Math.Max(SelectedColor.G, SelectedColor.B));
            byte Min = Math.Min(SelectedColor.R, Math.Min(SelectedColor.G, SelectedColor.B));

            if (SelectedColor.R == Max)
            {
                if (SelectedColor.B > Min)
                    T.Top = 120 * (0.833 + (Max - SelectedColor.B) / (double)(Max - Min) * 0.167) - 2;
                else
                    T.Top = 120 * ((SelectedColor.G - Min) / (double)(Max - Min)) * 0.167 - 2;
            }

            if (SelectedColor.G == Max)
            {
                if (SelectedColor.R > Min)
                    T.Top = 120 * (0.167 + (Max - SelectedColor.R) / (double)(Max - Min) * 0.166) - 2;
                else
                    T.Top = 120 * (0.333 + (SelectedColor.B - Min) / (double)(Max - Min) * 0.167) - 2;
            }

            if (SelectedColor.B == Max)
            {
                if (SelectedColor.G > Min)
                    T.Top = 120 * (0.5 + (Max - SelectedColor.G) / (double)(Max - Min) * 0.167) - 2;
                else
                    T.Top = 120 * (0.667 + (SelectedColor.R - Min) / (double)(Max - Min) * 0.166) - 2;
            }

            // A gray has Max equal to Min, so every branch divides 0 by 0 and yields NaN, which is
            // replaced by 0.
            if (double.IsNaN(T.Top))
                T.Top = 0;

            RainbowPointer.Margin = T;
        }

        #endregion // Utility

        /// <summary>
        /// The alpha slider runs from 0 to 1 and the value is truncated to a byte, e.g. 0.5·255 =
        /// 127.5 becomes 127.
        /// </summary>
        private void sTrasp_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            SelectedColor = Color.FromArgb((byte)(e.NewValue * 255), SelectedColor.R, SelectedColor.G, SelectedColor.B);
        }

        /// <summary>
        /// Ignores text changes made while the box lacks focus, such as text set by code.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!((TextBox)sender).IsFocused) return;


            string sP = ((TextBox)sender).Text.Replace("%", "").Trim();

            double perc = 0;
            // "50%" parses to 50 and gives an alpha value of 0.5. Unparsable text leaves perc at 0
            // and sets alpha to 0.
            double.TryParse(sP, out perc);
            
            SlAlpha.Value = perc / 100;

        }


        #region "ColorLayer"

        /// <summary>
        /// Held in BWLayer pixel coordinates. The mouse handlers set it without clamping.
        /// </summary>
        Point LastPointBWLayer;

        /// <summary>
        /// X falls as the min/max ratio rises, and Y falls as the brightest channel rises. For
        /// (200,100,50) with w=h=120, X = 120−50/200·120 = 90 and Y = 120−200/255·120 ≈ 25.9.
        /// </summary>
        public Point PointFromColor(Color c, double w, double h)
        {
            Point p = new Point();
            byte M = Math.Max(c.R, Math.Max(c.G, c.B));
            byte m = Math.Min(c.R, Math.Min(c.G, c.B));
            p.X = w - ((double)m / M * w);
            p.Y = h - ((double)M / 255 * h);
            return p;
        }

        private void BWLayer_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton != MouseButton.Left) return;

            // Capturing the mouse keeps move events arriving while the button is held, even
            // outside the canvas.
            BWLayer.CaptureMouse();

            LastPointBWLayer = new Point(e.GetPosition(BWLayer).X, e.GetPosition(BWLayer).Y);

            // Both axes are flipped so that the bottom-right corner maps to (0,0). Out-of-range
            // values are clamped here, whereas MouseMove drops them.
            float yy = (float)(1 - (e.GetPosition(BWLayer).Y / BWLayer.ActualHeight));
            float xx = (float)(1 - (e.GetPosition(BWLayer).X / BWLayer.ActualWidth));

            if (yy > 1) yy = 1;
            if (yy < 0) yy = 0;

            if (xx > 1) xx = 1;
            if (xx < 0) xx = 0;

            SetColorFromBWLayer(new Point(xx, yy));
        }

        private void BWLayer_MouseMove(object sender, MouseEventArgs e)
        {
            if (!BWLayer.IsMouseCaptured) return;
            LastPointBWLayer = new Point(e.GetPosition(BWLayer).X, e.GetPosition(BWLayer).Y);

            float yy = (float)(1 - (e.GetPosition(BWLayer).Y / BWLayer.ActualHeight));
            float xx = (float)(1 - (e.GetPosition(BWLayer).X / BWLayer.ActualWidth));

            // A drag beyond the canvas edges leaves the color unchanged instead of pinning it to
            // the edge.
            if (yy > 1) return;
            if (yy < 0) return;

            if (xx > 1) return;
            if (xx < 0) return;

            SetColorFromBWLayer(new Point(xx, yy));
        }

        private void BWLayer_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton != MouseButton.Left) return;
            BWLayer.ReleaseMouseCapture();
        }

        /// <summary>
        /// Requires ColorLayer.Fill to be a LinearGradientBrush with at least two stops, or the
        /// cast or index throws. x blends from stop 1's color (x=0) to stop 0's color (x=1), then y
        /// scales the result toward black. With stop 1 at (255,0,0), stop 0 at (255,255,255) and
        /// x=y=0.5, the color is (127,63,63).
        /// </summary>
        private void SetColorFromBWLayer(Point p)
        {
            LinearGradientBrush Gradient = (LinearGradientBrush)ColorLayer.Fill;
            GradientStop Opaque = Gradient.GradientStops[1];
            GradientStop transparent = Gradient.GradientStops[0];
            float y = (float)p.Y;
            float x = (float)p.X;
            float r;
            float g;
            float b;

            r = y * ((transparent.Color.R - Opaque.Color.R) * x + Opaque.Color.R);
            g = y * ((transparent.Color.G - Opaque.Color.G) * x + Opaque.Color.G);
            b = y * ((transparent.Color.B - Opaque.Color.B) * x + Opaque.Color.B);

            // Alpha comes from the alpha slider, so picking on the canvas keeps the current
            // transparency.
            SelectedColor = Color.FromArgb((byte)(SlAlpha.Value * 255), (byte)r, (byte)g, (byte)b);

            AggiornaValori();

            // AggiornaValori moves ColorPointer to the position computed from the color. These
            // lines put it back exactly under the mouse.
            Canvas.SetLeft(ColorPointer, LastPointBWLayer.X - ColorPointer.Width / 2);
            Canvas.SetTop(ColorPointer, LastPointBWLayer.Y - ColorPointer.Height / 2);


        }

        #endregion // ColorLayer

        #region "Rainbow"

        private void Rainbow_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton != MouseButton.Left) return;


            // Capture lets dragging continue while the pointer is outside the strip.
            Mouse.Capture(Rainbow);
            SetColorFromRainbow(e);
        }

        private void Rainbow_MouseMove(object sender, MouseEventArgs e)
        {
            if (!Rainbow.IsMouseCaptured) return;

            float y = (float)(e.GetPosition(Rainbow).Y / Rainbow.ActualHeight);
            if (y > 1) return;
            if (y < 0) return;
            

            SetColorFromRainbow(e);
        }

        private void Rainbow_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton != MouseButton.Left) return;
            if (!Rainbow.IsMouseCaptured) return;
            Rainbow.ReleaseMouseCapture();
        }

        /// <summary>
        /// Finds the first gradient stop whose offset is at least y and interpolates linearly from
        /// the stop before it. With stops at 0 (255,0,0) and 0.167 (255,255,0), y≈0.0835 gives a
        /// local fraction of 0.5 and the hue (255,127,0). If y lies past every offset, the hue
        /// stays black.
        /// </summary>
        private void SetColorFromRainbow(MouseEventArgs e)
        {
            GradientStopCollection gsc = ((LinearGradientBrush)Rainbow.Fill).GradientStops;
            float y = (float)(e.GetPosition(Rainbow).Y / Rainbow.ActualHeight);
            if (y > 1) y = 1;
            if (y < 0) y = 0;

            float r = 0;
            float g = 0;
            float b = 0;

            for (int i = 1; i < gsc.Count; i++)
            {
                if (y <= gsc[i].Offset)
                {

                    y = (float)((y - gsc[i - 1].Offset) / Math.Abs(gsc[i].Offset - gsc[i - 1].Offset));

                    r = (gsc[i].Color.R - gsc[i - 1].Color.R) * y + gsc[i - 1].Color.R;
                    g = (gsc[i].Color.G - gsc[i - 1].Color.G) * y + gsc[i - 1].Color.G;
                    b = (gsc[i].Color.B - gsc[i - 1].Color.B) * y + gsc[i - 1].Color.B;
                    break;
                }
            }


            Color c = Color.FromRgb((byte)r, (byte)g, (byte)b);

            byte[] RGB = new byte[3] { c.R, c.G, c.B };
            PreviewColor.Color = c;
            RainbowPointer.Margin = new Thickness(0, e.GetPosition(Rainbow).Y - ColorPointer.Height / 2, 0, 0);

            byte Max = Math.Max(SelectedColor.R, Math.Max(SelectedColor.G, SelectedColor.B));
            byte Min = Math.Min(SelectedColor.R, Math.Min(SelectedColor.G, SelectedColor.B));

            // Rescales the hue to the current color's Min and Max, so the hue changes while
            // saturation and brightness stay put. For a current color of (200,100,50), the hue
            // (255,127,0) becomes (200,124,50).
            for (int i = 0; i < 3; ++i)
            {
                if (RGB[i] == 0xff)
                    RGB[i] = Max;
                else
                    if (RGB[i] == 0x00)
                        RGB[i] = Min;
                    else
                    {
                        double Luminance = RGB[i] / 255.0;
                        RGB[i] = (byte)(Min + (Max - Min) * Luminance);
                    }
            }

            y = (float)(1 - (LastPointBWLayer.Y / BWLayer.ActualHeight));
            float x = (float)(1 - (LastPointBWLayer.X / BWLayer.ActualWidth));

            if (y > 1) y = 1;
            if (y < 0) y = 0;

            if (x > 1) x = 1;
            if (x < 0) x = 0;

            // Color.FromRgb sets alpha to 255, so a pick from the rainbow yields an opaque color
            // and moves the alpha slider to 1.
            SelectedColor = Color.FromArgb(c.A, RGB[0], RGB[1], RGB[2]);

            // Setting the sliders fires sRed_ValueChanged with values equal to SelectedColor, so
            // no further change or event results.
            sRed.Value = SelectedColor.R;
            sGreen.Value = SelectedColor.G;
            sBlue.Value = SelectedColor.B;
            SlAlpha.Value = SelectedColor.A / 255.0;

        }

        #endregion // Rainbow

        private void Button_Click(object sender, RoutedEventArgs e)
        {

        }

        #region "ColorPickup"
        /// <summary>
        /// The cursor image is read from resource bytes. Capturing on bbbb keeps move events coming
        /// while the pointer travels across the whole screen.
        /// </summary>
        private void bbbb_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Mouse.OverrideCursor = new Cursor(new MemoryStream(RenteTor.Properties.Resources.pickup));
            Mouse.Capture(bbbb);
        }


        private void bbbb_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            // Restores the normal cursor and releases capture, which ends the sampling in
            // bbbb_MouseMove.
            Mouse.OverrideCursor = null;
            Mouse.Capture(null);
        }

        /// <summary>
        /// On each move during capture, copies the single screen pixel under the pointer into a 1×1
        /// bitmap and takes its ARGB as the new color. PointToScreen supplies the screen
        /// coordinates CopyFromScreen expects.
        /// </summary>
        private void bbbb_MouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.Captured == bbbb)
            {
                using (System.Drawing.Bitmap sc = new System.Drawing.Bitmap(1, 1))
                {
                    using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(sc))
                    {
                        Point p = bbbb.PointToScreen(e.GetPosition(bbbb));

                        g.CopyFromScreen((int)p.X, (int)p.Y, 0, 0, new System.Drawing.Size(1, 1));

                        System.Drawing.Color pixelColor = sc.GetPixel(0, 0);
                        SelectedColor = Color.FromArgb(pixelColor.A, pixelColor.R, pixelColor.G, pixelColor.B);
                        AggiornaValori();

                        sc.Dispose();
                        g.Dispose();

                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// The sliders are updated first. Each update fires sRed_ValueChanged, which rebuilds the
        /// same color, so no extra change occurs. Then the hex text, preview and canvas pointer are
        /// updated, and finally the rainbow pointer.
        /// </summary>
        public void AggiornaValori()
        {
            sRed.Value = SelectedColor.R;
            sGreen.Value = SelectedColor.G;
            sBlue.Value = SelectedColor.B;
            SlAlpha.Value = SelectedColor.A / 255.0;
            AggiornaPreviewColor();
            AggiornaRaibowPoiner();


        }

        /// <summary>
        /// Shared by the three RGB sliders, whose Tag ("R", "G" or "B") picks the channel to
        /// replace. A slider without a Tag throws here. The double is truncated, e.g. 127.9 becomes
        /// 127. Alpha is kept.
        /// </summary>
        private void sRed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            byte R = SelectedColor.R;
            byte G = SelectedColor.G;
            byte B = SelectedColor.B;

            if (((Slider)sender).Tag.ToString() == "R") R = (byte)e.NewValue;
            if (((Slider)sender).Tag.ToString() == "G") G = (byte)e.NewValue;
            if (((Slider)sender).Tag.ToString() == "B") B = (byte)e.NewValue;

            SelectedColor = Color.FromArgb(SelectedColor.A, R, G, B);

        }

        /// <summary>
        /// Enter moves focus to the next element instead of being passed on to the box.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                TraversalRequest tRequest = new TraversalRequest(FocusNavigationDirection.Next);

                // Gets the element with keyboard focus.
                UIElement keyboardFocus = Keyboard.FocusedElement as UIElement;

                // Change keyboard focus.
                if (keyboardFocus != null)
                {
                    keyboardFocus.MoveFocus(tRequest);
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// Accepts the color with or without '#' and digits only. Six digits are read as RRGGBB
        /// with alpha FF, and eight as AARRGGBB. Seven or more than eight digits take alpha from
        /// the first digit alone ("F" becomes 0x0F) and the color from the last six. Fewer than six
        /// are silently ignored.
        /// </summary>
        private void txtHEX_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (!txtHEX.IsFocused) return;

                try
                {
                    string _Color = txtHEX.Text;
                    string _Alpha = "0xFF";

                    if (!_Color.Contains("#")) _Color = "#" + _Color;

                    if (!Regex.IsMatch(_Color.Replace("#", ""), @"\A\b[0-9a-fA-F]+\b\Z"))
                    {
                        MessageBox.Show("Codice colore non valido");
                        return;
                    }

                    if (_Color.Length > 7)
                    {
                        if (_Color.Length == 9)
                            _Alpha = "0x" + _Color.Substring(1, 2);
                        else
                            _Alpha = "0x" + _Color.Substring(1, 1).PadLeft(2, '0');

                        _Color = "#" + _Color.Substring(_Color.Length - 6, 6);
                    }

                    if (_Color.Length < 7) return;

                    Color c = (Color)ColorConverter.ConvertFromString(_Color);
                    // The converter sets alpha to 255 for #RRGGBB; this replaces it with the
                    // parsed alpha. Convert.ToByte accepts the "0x" prefix when the base is 16.
                    c.A = Convert.ToByte(_Alpha, 16);

                    SelectedColor = c;
                }
                catch (Exception ex)
                {
                    // Any parse or conversion failure is reported to the user instead of
                    // propagating, and SelectedColor stays unchanged.
                    MessageBox.Show(ex.Message);
                }
            }
        }



    }
}
