/*
 * Lets the user view and edit one canvas element's position, size, rotation, flip scales and
 * opacity, in pixels or millimetres, and restore it on cancel. Assigning SelectedElement snapshots
 * the element into an OriginalStatus and fills the text boxes and sliders. The PreviewKeyDown,
 * LostFocus and slider handlers then write edits straight to the element, and the size handlers
 * refresh all eight size fields from it. Chiudi_Click writes the snapshot back before the closing
 * animation, while btok_Click keeps the edits. SelectedElement must be set before the window is
 * used, and the element's RenderTransform must be a TransformGroup with a RotateTransform at index
 * 0 and a ScaleTransform at index 1.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using CommonData;
using System.Timers;
using CalroBex;
using CalroBex.VisualElement;

namespace TorvoLin
{
    public partial class InfoElement : Window
    {
        /// <summary>
        /// Element being edited, null until SelectedElement is assigned; actKey and
        /// textBox9_PreviewKeyDown check it for null, while the other handlers that touch it expect
        /// it to be set.
        /// </summary>
        FrameworkElement selectedElement;
        public FrameworkElement SelectedElement {

            get { return selectedElement; }

            set
            {

                selectedElement = value;
                // The snapshot is taken on each assignment so Chiudi_Click can restore exactly
                // this state; size comes from ActualWidth/ActualHeight, the rendered size, and the
                // casts throw InvalidCastException if the transform group is not ordered rotate
                // then scale.
                original = new OriginalStatus(Canvas.GetLeft(selectedElement), Canvas.GetTop(selectedElement), selectedElement.ActualWidth, selectedElement.ActualHeight,
                  ((RotateTransform)((TransformGroup)selectedElement.RenderTransform).Children[0]).Angle,
                  new Point(((ScaleTransform)((TransformGroup)selectedElement.RenderTransform).Children[1]).ScaleX, ((ScaleTransform)((TransformGroup)selectedElement.RenderTransform).Children[1]).ScaleY),
                  selectedElement.Opacity, selectedElement.OpacityMask);
                textBox1.Text = Math.Round(original.X, 2).ToString();
                textBox2.Text = Math.Round(original.Y, 2).ToString();
                textBox3.Text = Math.Round(original.Width, 2).ToString();
                textBox4.Text = Math.Round(original.Height, 2).ToString();
                // Fields 5 to 8 show millimetres: WPF units are 96 per inch and an inch is 25.4
                // mm, so 96 px shows as 25.4 and 378 px as 100.01; textBox5 is rounded to whole
                // millimetres here, the other three to two decimals.
                textBox5.Text = Math.Round(original.X / 96 * 25.4, 0).ToString();
                textBox6.Text = Math.Round(original.Y / 96 * 25.4, 2).ToString();
                textBox7.Text = Math.Round(original.Width / 96 * 25.4, 2).ToString();
                textBox8.Text = Math.Round(original.Height / 96 * 25.4, 2).ToString();
                textBox9.Text = original.Rotate.ToString();
                // Setting a slider to a value different from its current one raises its
                // ValueChanged handler, which writes that same scale back to the element.
                slider1.Value = original.FlipXY.X;
                slider2.Value = original.FlipXY.Y;

            }
        }

        /// <summary>
        /// Value holder for the state captured when an element is selected; FlipXY packs the
        /// ScaleTransform's ScaleX and ScaleY into a Point's X and Y.
        /// </summary>
        public class OriginalStatus
        {
            public OriginalStatus() { }

            public double X { get; set; }
            public double Y { get; set; }
            public double Width { get; set; }
            public double Height { get; set; }
            public double Rotate { get; set; }
            public Point FlipXY { get; set; }
            public double Opacity { get; set; }
            public Brush OpacityMask { get; set; }
            public OriginalStatus(double x, double y, double w, double h, double r, Point flipxy, double opacity, Brush opacitymask) {
                X = x;
                Y = y;
                Width = w;
                Height = h;
                Rotate = r;
                FlipXY = flipxy;
                Opacity = opacity;
                OpacityMask = opacitymask;
            }

        }
     
        /// <summary>
        /// Set only by the SelectedElement setter; its Width/Height ratio is the aspect ratio kept
        /// when images and containers are resized.
        /// </summary>
        OriginalStatus original;
        public InfoElement()
        {
            // InitializeComponent must run first because it creates infoBorder and its Effect from
            // the XAML; that Effect must be a WarpShaderLibrary.WarpEffect or the casts below
            // throw, and these starting parameters are later replaced by Storyboard_Completed_1.
            InitializeComponent();

            ((WarpShaderLibrary.WarpEffect)infoBorder.Effect).U3 = 0.1;
            ((WarpShaderLibrary.WarpEffect)infoBorder.Effect).U4 = 0.05;
            ((WarpShaderLibrary.WarpEffect)infoBorder.Effect).D1 = 0.0;
            ((WarpShaderLibrary.WarpEffect)infoBorder.Effect).D2 = 0.2;
            ((WarpShaderLibrary.WarpEffect)infoBorder.Effect).R4 = 0.0;
            ((WarpShaderLibrary.WarpEffect)infoBorder.Effect).R2 = 0.0;
            ((WarpShaderLibrary.WarpEffect)infoBorder.Effect).R3 = 0.0;
            ((WarpShaderLibrary.WarpEffect)infoBorder.Effect).R1 = 0.0;

        }

        /// <summary>
        /// Starts the opening animation once the window content has rendered for the first time.
        /// </summary>
        private void window_ContentRendered(object sender, EventArgs e)
        {
            ((Storyboard)FindResource("OpenWindow")).Begin();
        }

        /// <summary>
        /// Cancel: writes every snapshotted value back, undoing edits made through the fields and
        /// sliders, then starts the closing animation; the window itself is closed by
        /// Storyboard_Completed, not here.
        /// </summary>
        private void Chiudi_Click(object sender, RoutedEventArgs e)
        {
            // Width and Height are restored from the ActualWidth/ActualHeight captured at
            // selection, so an element that was auto-sized ends up with explicit values.
            selectedElement.Height = original.Height;
            selectedElement.Width = original.Width;
            Canvas.SetTop(selectedElement, original.Y);
            Canvas.SetLeft(selectedElement, original.X);
            ((RotateTransform)((TransformGroup)selectedElement.RenderTransform).Children[0]).Angle = original.Rotate;
            ((ScaleTransform)((TransformGroup)selectedElement.RenderTransform).Children[1]).ScaleX=original.FlipXY.X;
            ((ScaleTransform)((TransformGroup)selectedElement.RenderTransform).Children[1]).ScaleY = original.FlipXY.Y;
            // Mask and opacity are restored as well, which undoes slider3 changes.
            selectedElement.OpacityMask = original.OpacityMask;
            selectedElement.Opacity = original.Opacity;
            ((Storyboard)FindResource("CloseWindow")).Begin();
        }

        /// <summary>
        /// Closes the window only when its storyboard finishes, so the closing animation plays to
        /// the end first.
        /// </summary>
        private void Storyboard_Completed(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// When its storyboard completes, sets the warp effect's parameters to the values below,
        /// replacing those set in the constructor.
        /// </summary>
        private void Storyboard_Completed_1(object sender, EventArgs e)
        {
            ((WarpShaderLibrary.WarpEffect)infoBorder.Effect).U3 = 0;
            ((WarpShaderLibrary.WarpEffect)infoBorder.Effect).U4 = 0;
            ((WarpShaderLibrary.WarpEffect)infoBorder.Effect).D1 = 1.0;
            ((WarpShaderLibrary.WarpEffect)infoBorder.Effect).D2 = 1.0;
            ((WarpShaderLibrary.WarpEffect)infoBorder.Effect).R4 = 1;
            ((WarpShaderLibrary.WarpEffect)infoBorder.Effect).R2 = 1;
            ((WarpShaderLibrary.WarpEffect)infoBorder.Effect).R3 = 1;
            ((WarpShaderLibrary.WarpEffect)infoBorder.Effect).R1 = 1;

        }

        /// <summary>
        /// Confirm: leaves the element with its edited values and only starts the closing
        /// animation.
        /// </summary>
        private void btok_Click(object sender, RoutedEventArgs e)
        {
            ((Storyboard)FindResource("CloseWindow")).Begin();
        }

        /// <summary>
        /// Decrements whichever pixel field has focus on Left or Up, in the text only; the element
        /// is not touched. Text that fails to parse is rewritten as 0, and width or height stops at
        /// 1, since w = 1 gives w - 1 = 0, which fails the &gt; 0 test. All four fields are
        /// rewritten whatever the key.
        /// </summary>
        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {

            double x = 0, y = 0, w = 0, h = 0;
            double.TryParse(textBox1.Text, out x);
            double.TryParse(textBox2.Text, out y);
            double.TryParse(textBox3.Text, out w);
            double.TryParse(textBox4.Text, out h);
            if (e.Key == Key.Left || e.Key == Key.Up)
            {
                if (textBox1.IsFocused) x--;
                if (textBox2.IsFocused) y--;
                if (textBox3.IsFocused) { if (w - 1 > 0) w--; }
                if (textBox4.IsFocused) { if (h - 1 > 0) h--; }
            }
            textBox1.Text = x.ToString();
            textBox2.Text = y.ToString();
            textBox3.Text = w.ToString();
            textBox4.Text = h.ToString();
        }

        private void textBox1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Pixel fields move by 1 unit per arrow press.
            actKey(sender, e, 1);
        }

        /// <summary>
        /// Shared arrow-key handler for the size fields: convert is the step in pixels per press, 1
        /// for the pixel fields and 96/25.4 (about 3.78, one millimetre) for the millimetre ones.
        /// It changes the element directly according to which field has focus, then refreshes all
        /// eight fields.
        /// </summary>
        private void actKey(object sender, KeyEventArgs e, double convert)
        {
            if (selectedElement != null)
            {
                double deltaX = 0, deltaY = 0;
                switch (e.Key)
                {
                    case Key.Return:
                        {
                            // Return moves focus to the next control, so the field loses focus and
                            // its LostFocus handler can apply the typed text; the deltas stay 0,
                            // so only the refresh below runs.
                            var controlWithFocus = sender as FrameworkElement;
                            controlWithFocus.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                            break;
                        }

                    // Left and Up both shrink, Right and Down both grow; the same step goes on
                    // both axes and the focused field decides which one is used.
                    case Key.Left:
                    case Key.Up:
                        {
                            deltaY = -convert;
                            deltaX = -convert;
                            break;
                        }
                    case Key.Right:
                    case Key.Down:
                        {
                            deltaY = convert;
                            deltaX = convert;
                            break;
                        }
                    // Any other key returns at once, leaving the character to the text box and the
                    // fields unrefreshed.
                    default:
                        return;
                }
                if (deltaY != 0 || deltaX != 0)
                {
                    if (selectedElement != null)
                    {
                        if (textBox1.IsFocused || textBox5.IsFocused)
                        {
                            Canvas.SetLeft(selectedElement, Canvas.GetLeft(selectedElement) + deltaX);
                        }
                        if (textBox2.IsFocused || textBox6.IsFocused)
                        {
                            Canvas.SetTop(selectedElement, Canvas.GetTop(selectedElement) + deltaY);
                        }
                        if (textBox3.IsFocused || textBox7.IsFocused)
                        {
                            selectedElement.Width += deltaX;
                            if (selectedElement is ElementoImage || selectedElement is ElementoContainer)
                            {
                                // Images and containers keep the original aspect ratio: with a 200
                                // x 100 original (ratio 2), a width step of +1 adds 1 / 2 = 0.5 to
                                // the height.
                                deltaY = deltaX / (original.Width / original.Height);
                                selectedElement.Height += deltaY;
                            }
                        }
                        if (textBox4.IsFocused || textBox8.IsFocused)
                        {
                            selectedElement.Height += deltaY;
                            if (selectedElement is ElementoImage || selectedElement is ElementoContainer)
                            {
                                // The same ratio in reverse: a height step of +1 on a 200 x 100
                                // original adds 1 * 2 = 2 to the width.
                                deltaX = deltaY * (original.Width / original.Height);
                                selectedElement.Width += deltaX;
                            }
                        }
                    }
                }
                // The size fields are read back from ActualWidth/ActualHeight, and the millimetre
                // fields are rounded to whole numbers here.
                textBox1.Text = Math.Round(Canvas.GetLeft(selectedElement), 2).ToString();
                textBox2.Text = Math.Round(Canvas.GetTop(selectedElement), 2).ToString();
                textBox3.Text = Math.Round(selectedElement.ActualWidth, 2).ToString();
                textBox4.Text = Math.Round(selectedElement.ActualHeight, 2).ToString();
                textBox5.Text = Math.Round(Canvas.GetLeft(selectedElement) / 96 * 25.4).ToString();
                textBox6.Text = Math.Round(Canvas.GetTop(selectedElement) / 96 * 25.4).ToString();
                textBox7.Text = Math.Round(selectedElement.ActualWidth / 96 * 25.4).ToString();
                textBox8.Text = Math.Round(selectedElement.ActualHeight / 96 * 25.4).ToString();
            }
        }

        /// <summary>
        /// Applies the typed pixel values when a pixel field loses focus. Left and top are always
        /// taken from fields 1 and 2, while size is applied only when the sender is textBox3 or
        /// textBox4. Text that fails to parse becomes 0.
        /// </summary>
        private void textBox1_LostFocus(object sender, RoutedEventArgs e)
        {
            double b1 = 0, b2 = 0;
            double.TryParse(textBox1.Text, out b1);
            Canvas.SetLeft(selectedElement, b1);
            double.TryParse(textBox2.Text, out b2);
            Canvas.SetTop(selectedElement, b2);
          
            if (sender==textBox3)
            {
                double.TryParse(textBox3.Text, out b1);
                selectedElement.Width = b1;
                if (selectedElement is ElementoImage || selectedElement is ElementoContainer)
                {
                    // Height follows from the typed width and the original ratio: typing 300 on a
                    // 200 x 100 original gives 300 / 2 = 150; other element types take the height
                    // field as typed.
                    b1 = b1/ (original.Width / original.Height);
                } else
                 double.TryParse(textBox4.Text, out b1);
                selectedElement.Height = b1;
            } else if (sender == textBox4)
            {
                double.TryParse(textBox4.Text, out b2);
                selectedElement.Height=b2;
                if (selectedElement is ElementoImage || selectedElement is ElementoContainer)
                {
                    // Width follows from the typed height: 50 on a 200 x 100 original gives 50 * 2
                    // = 100.
                    b2 =b2* (original.Width / original.Height);
                } else
                    double.TryParse(textBox3.Text, out b2);
                selectedElement.Width = b2;
            }
            // Unlike actKey, this refresh reads Width/Height, the values just assigned.
            textBox1.Text = Math.Round(Canvas.GetLeft(selectedElement), 2).ToString();
            textBox2.Text = Math.Round(Canvas.GetTop(selectedElement), 2).ToString();
            textBox3.Text = Math.Round(selectedElement.Width, 2).ToString();
            textBox4.Text = Math.Round(selectedElement.Height, 2).ToString();
            textBox5.Text = Math.Round(Canvas.GetLeft(selectedElement) / 96 * 25.4).ToString();
            textBox6.Text = Math.Round(Canvas.GetTop(selectedElement) / 96 * 25.4).ToString();
            textBox7.Text = Math.Round(selectedElement.Width / 96 * 25.4).ToString();
            textBox8.Text = Math.Round(selectedElement.Height / 96 * 25.4).ToString();
        }

        /// <summary>
        /// Pressing the mouse anywhere on the window lets the user drag the window.
        /// </summary>
        private void win_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void textBox5_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Millimetre fields move by 96/25.4 pixels, one millimetre, per arrow press.
            actKey(sender, e, 96d / 25.4);
        }

        /// <summary>
        /// Applies the millimetre fields whichever one lost focus, converting each by × 96 / 25.4,
        /// so 25.4 mm becomes 96 px. Position and width are always written from fields 5 to 7, and
        /// text that fails to parse becomes 0.
        /// </summary>
        private void textBox5_LostFocus(object sender, RoutedEventArgs e)
        {
            double b1 = 0, b2 = 0;
            double.TryParse(textBox5.Text, out b1);
            Canvas.SetLeft(selectedElement, b1 * 96 / 25.4);
            double.TryParse(textBox6.Text, out b2);
            Canvas.SetTop(selectedElement, b2 * 96 / 25.4);
            double.TryParse(textBox7.Text, out b1);
            selectedElement.Width = b1 * 96 / 25.4;
            if (selectedElement is ElementoImage || selectedElement is ElementoContainer)
            {
                // The ratio is applied in millimetres before conversion: 50 mm wide on a 200 x 100
                // original gives 25 mm, about 94.49 px, high.
                b1 = b1 / (original.Width / original.Height);
            }
            else {
                 double.TryParse(textBox8.Text, out b1);
             }
       

            selectedElement.Height = b1 * 96 / 25.4;
           
            textBox1.Text = Math.Round(Canvas.GetLeft(selectedElement), 2).ToString();
            textBox2.Text = Math.Round(Canvas.GetTop(selectedElement), 2).ToString();
            textBox3.Text = Math.Round(selectedElement.Width, 2).ToString();
            textBox4.Text = Math.Round(selectedElement.Height, 2).ToString();
            textBox5.Text = Math.Round(Canvas.GetLeft(selectedElement) / 96 * 25.4).ToString();
            textBox6.Text = Math.Round(Canvas.GetTop(selectedElement) / 96 * 25.4).ToString();
            textBox7.Text = Math.Round(selectedElement.Width / 96 * 25.4).ToString();
            textBox8.Text = Math.Round(selectedElement.Height / 96 * 25.4).ToString();

        }

        /// <summary>
        /// Rotates by one degree per arrow press, Left/Up subtracting and Right/Down adding
        /// (positive angles turn clockwise in WPF); Return moves focus on, and other keys are left
        /// to the text box.
        /// </summary>
        private void textBox9_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (selectedElement != null)
            {
                double delta = 0;
                switch (e.Key)
                {
                    case Key.Return:
                        {
                            var controlWithFocus = sender as FrameworkElement;
                            controlWithFocus.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                            break;
                        }

                    case Key.Left:
                    case Key.Up:
                        {
                            delta = -1;
                            break;
                        }
                    case Key.Right:
                    case Key.Down:
                        {
                            delta = 1;
                            break;
                        }
                    default:
                        return;
                }
                if (delta != 0)
                {
                    double angle = ((RotateTransform)((TransformGroup)selectedElement.RenderTransform).Children[0]).Angle + delta;
                    // Keeps the angle in [0, 360): 0 - 1 = -1 becomes 359, and 359 + 1 = 360
                    // becomes 0.
                    for (; angle < 0; angle += 360)
                        ;
                    for (; angle >= 360; angle -= 360)
                        ;

                    ((RotateTransform)((TransformGroup)selectedElement.RenderTransform).Children[0]).Angle = angle;
                    textBox9.Text = angle.ToString();
                }
            }

        }

        private void textBox9_LostFocus(object sender, RoutedEventArgs e)
        {
            double delta = 0;
            // Text that fails to parse gives 0. C# % keeps the dividend's sign, so -370 % 360 is
            // -10, which the loop turns into 350, and 725 gives 5; the text box itself is not
            // rewritten.
            double.TryParse(textBox9.Text, out delta);
            delta %= 360;
            for (; delta < 0; delta += 360)
                        ;
                    for (; delta >= 360; delta -= 360)
                        ;

            ((RotateTransform)((TransformGroup)selectedElement.RenderTransform).Children[0]).Angle = delta;
        }

        /// <summary>
        /// Writes the slider value straight into ScaleX; a negative value mirrors the element
        /// horizontally.
        /// </summary>
        private void slider1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ((ScaleTransform)((TransformGroup)selectedElement.RenderTransform).Children[1]).ScaleX=e.NewValue;
        }

        /// <summary>
        /// Same as slider1 for ScaleY, where a negative value mirrors vertically.
        /// </summary>
        private void slider2_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ((ScaleTransform)((TransformGroup)selectedElement.RenderTransform).Children[1]).ScaleY = e.NewValue;
        }

        private void slider3_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Opacity is written directly; Chiudi_Click restores the snapshotted value.
            selectedElement.Opacity = e.NewValue;
        }
    }
}
