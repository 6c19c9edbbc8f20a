/*
 * Lets the user edit an opacity mask as a linear or radial gradient and applies the result to the
 * assigned Element. Stops are small ellipses on two canvases, ptEllipse for linear and
 * radptEllipse for radial; dragging or adding one rebuilds the brush from each ellipse's
 * horizontal position and fill colour. The linear angle comes from rotating brdAngle by drag or
 * wheel, and the normalised value is written into txtAngle, which UpdateGradient parses back.
 * Mouse-down handlers capture the mouse and record the press position before the move handlers
 * run, and they share the selection in currentEllipse with the Delete key handler.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Animation;

namespace TorteNex
{
    public partial class UIOpacityGradient : UserControl
    {

        /// <summary>
        /// Selected stop marker, which the Delete key removes; set by adding a stop or clicking
        /// one, and cleared on deletion.
        /// </summary>
        private Ellipse currentEllipse;
        /// <summary>
        /// Last pointer position, relative to the active stop canvas, used as the reference for the
        /// next drag delta.
        /// </summary>
        private Point p;
        private Point pAngle;
        /// <summary>
        /// Vector from the dial centre (18,18) to the press point; angle drags are measured against
        /// it.
        /// </summary>
        private Vector startVector;

        /// <summary>
        /// brdAngle rotation at the moment of the press, so the drag angle is added to it rather
        /// than replacing it.
        /// </summary>
        private double initiaangle;



        public UIOpacityGradient()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only the setter is public; each gradient rebuild writes its brush to this element's
        /// OpacityMask when it is set.
        /// </summary>
        public UIElement Element
        { private get; set; }

        /// <summary>
        /// Replaced by a new brush on every rebuild, never modified in place.
        /// </summary>
        public Brush OpacityGradient { get; set; }

        #region Events


        /// <summary>
        /// Records both the stop-drag reference and the angle-drag start, so whichever move handler
        /// follows has a starting point.
        /// </summary>
        private void Ellipse_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Mouse.Capture((UIElement)sender);
            p = e.GetPosition(ptEllipse);
            pAngle = e.GetPosition(ptAngle);
            startVector = Point.Subtract(pAngle, new Point(18, 18));
            initiaangle = ((RotateTransform)brdAngle.RenderTransform).Angle;

            e.Handled = true;

        }

        private void EllipseRad_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Mouse.Capture((UIElement)sender);
            p = e.GetPosition(radptEllipse);
            e.Handled = true;

        }

        /// <summary>
        /// Focusing the control is what lets OpacityGradient_KeyDown receive Delete for the
        /// selected stop.
        /// </summary>
        private void currentEllipseRad_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Mouse.Capture((UIElement)sender);
            p = e.GetPosition(radptEllipse);
            currentEllipse = (Ellipse)sender;
            Keyboard.Focus(this);
            e.Handled = true;
        }
        
        private void currentEllipse_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Mouse.Capture((UIElement)sender);
            p = e.GetPosition(ptEllipse);
            currentEllipse = (Ellipse)sender;
            Keyboard.Focus(this);
            e.Handled = true;
        }

        /// <summary>
        /// Releasing capture ends the drag, because every move handler returns early unless its
        /// sender holds capture.
        /// </summary>
        private void Ellipse_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Mouse.Capture(null);
            e.Handled = true;

        }

        private void Ellipse_MouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.Captured != (UIElement)sender) return;
            // New left = old left plus the pointer's x movement; e.g. left 40, p.X 50, pointer now
            // at 57 gives 47.
            double dOffsetX = Canvas.GetLeft((UIElement)sender) - (p.X - e.GetPosition(ptEllipse).X);
            // The reference point is updated before the range checks, so movement past either end
            // is dropped and does not build up.
            p = e.GetPosition(ptEllipse);
            if (dOffsetX > 148) return;
            if (dOffsetX < 0) return;
            Canvas.SetLeft((UIElement)sender, dOffsetX);

            UpdateGradient();
            e.Handled = true;
        }


        private void EllipseRad_MouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.Captured != (UIElement)sender) return;
            double dOffsetX = Canvas.GetLeft((UIElement)sender) - (p.X - e.GetPosition(radptEllipse).X);
            p = e.GetPosition(radptEllipse);
            // The right limit follows the band width at run time, unlike the fixed 148 of the
            // linear track.
            if (dOffsetX > radBands.ActualWidth - 3) return;
            if (dOffsetX < 0) return;
            Canvas.SetLeft((UIElement)sender, dOffsetX);

            UpdateGradientRad();
            e.Handled = true;
        }

        private void Angle_MouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.Captured != (UIElement)sender) return;

            Vector p2 = Point.Subtract(e.GetPosition(ptAngle), new Point(18, 18));
            // Signed angle in degrees from the press vector to the current vector, so the dial
            // turns by how far the pointer swept around (18,18).
            double angle = Vector.AngleBetween(startVector, p2);

            angle += initiaangle;
            brdAngle.RenderTransform = new RotateTransform(angle);

            // Only the displayed text is normalised; e.g. initial 30 plus -50 gives -20, shown as
            // 340°, while the transform keeps -20.
            for (; angle > 360; angle -= 360) ;
            for (; angle < 0; angle += 360) ;
            txtAngle.Text = Math.Round(angle) + "°";
            pAngle = e.GetPosition(ptAngle);
            UpdateGradient();
            e.Handled = true;
        }

        private void brdAngle_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Delta is an int, so this is integer division: one 120-unit notch turns by 1 degree
            // and smaller deltas add nothing.
            double angle = ((RotateTransform)brdAngle.RenderTransform).Angle + e.Delta / 120;
            brdAngle.RenderTransform = new RotateTransform(angle);
            // Normalises on the rounded value, so 359.6 rounds to 360 and becomes 0, matching the
            // displayed integer.
            for (; Math.Round(angle) < 0; angle = Math.Round(angle) + 360) ;
            for (; Math.Round(angle) >= 360; angle = Math.Round(angle) - 360) ;
            txtAngle.Text = Math.Round(angle) + "°";
            pAngle = e.GetPosition(ptAngle);
            UpdateGradient();
        }

        private void Riempi_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Color clr = Colors.Transparent;

            // The grid's Tag picks the stop colour: "Pieno" gives opaque black, anything else
            // transparent.
            if (((Grid)sender).Tag.ToString() == "Pieno") clr = Colors.Black;
            AddEllipse(clr);
            UpdateGradient();
            e.Handled = true;
        }


        private void RiempiRad_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Color clr = Colors.Transparent;

            if (((Grid)sender).Tag.ToString() == "Pieno") clr = Colors.Black;
            AddEllipseRad(clr);
            UpdateGradientRad();
            e.Handled = true;
        }

        
        private void OpacityGradient_KeyDown(object sender, KeyEventArgs e)
        {
            if (currentEllipse != null)
            {
                // Read before removal, because the removed ellipse no longer has this canvas as
                // its parent.
                var isLinear = ((Canvas)currentEllipse.Parent).Name == "ptEllipse";
                if (e.Key == Key.Delete || e.Key == Key.Cancel)
                {
                    ((Canvas)currentEllipse.Parent).Children.Remove(currentEllipse);
                    currentEllipse = null;

                }
                // Runs on any key while a stop is selected, not only on delete.
                if (isLinear)
                    UpdateGradient();
                else
                    UpdateGradientRad();


            }
            // Focus is released after every key, so a further delete needs the stop to be clicked
            // again.
            Keyboard.Focus(null);
            

        }
        
         #endregion Events

         #region Metodi

        /// <summary>
        /// Maps an angle in degrees to a point on the edge of the unit square for the brush's
        /// relative coordinates. Angle 0 gives start (0,0.5) and end (1,0.5), left to right; angle
        /// 90 gives (0.5,0) to (0.5,1), top to bottom.
        /// </summary>
        private Point AngleToPoint(double angle, bool fIsEnd)
        {
            double targetAngle = (double)angle - 45;
            for (; targetAngle > 360; targetAngle -= 360) ;
            for (; targetAngle < 0; targetAngle += 360) ;
            // The end point is the start direction turned by 180 degrees, so start and end lie on
            // opposite edges.
            if (fIsEnd)
            {
                if (targetAngle + 180 > 360)
                    targetAngle -= 180;
                else
                    targetAngle += 180;
            }
            double x = 0;
            double y = 0;

            // x follows the square's perimeter: rising 0 to 1 over 0–90, 1 over 90–180, falling
            // over 180–270, 0 after.
            if (targetAngle >= 0 && targetAngle <= 90)
                x = targetAngle / 90;
            else if (targetAngle < 180)
                x = 1;
            else if (targetAngle < 270)
                x = 1 + ((targetAngle - 180) / 90) * -1;
            else
                x = 0;

            // Shifts the angle before reusing the same piecewise ramp, so y traces the perimeter
            // out of phase with x.
            if (targetAngle - 90 < 0)
                targetAngle = 360 - targetAngle;
            else
                targetAngle -= 90;
            if (targetAngle >= 0 && targetAngle <= 90)
                y = targetAngle / 90;
            else if (targetAngle < 180)
                y = 1;
            else if (targetAngle < 270)
                y = 1 + ((targetAngle - 180) / 90) * -1;
            else
                y = 0;

            return new Point(x, y);
        }

        private void UpdateGradient()
        {
            double dAngle = 0;
            // TryParse sets dAngle to 0 when the text is not a number, giving a left-to-right
            // gradient.
            double.TryParse(txtAngle.Text.Replace("°", ""), out dAngle);
            GradientStopCollection gsc = new GradientStopCollection();

            foreach (UIElement uie in ptEllipse.Children)
            {
                if (uie is Ellipse)
                {
                    Ellipse el = (Ellipse)uie;
                    double dLeft = Canvas.GetLeft(el);
                    // Offset is left position over canvas width, rounded to two places; e.g. 74
                    // over 160 gives 0.46.
                    dLeft = Math.Round(dLeft / ptEllipse.ActualWidth, 2);
                    if (dLeft < 0) dLeft = 0;
                    if (dLeft > 1) dLeft = 1;
                    // Stops are added in the canvas's child order; WPF sorts by offset when
                    // rendering, so markers can cross freely.
                    gsc.Add(new GradientStop(((SolidColorBrush)el.Fill).Color, dLeft));

                }

            }
            OpacityGradient = new LinearGradientBrush();
            ((LinearGradientBrush)OpacityGradient).StartPoint = AngleToPoint(dAngle, false);

            ((LinearGradientBrush)OpacityGradient).EndPoint = AngleToPoint(dAngle, true);
            ((LinearGradientBrush)OpacityGradient).GradientStops = gsc;
            if (Element != null)
                Element.OpacityMask = OpacityGradient;

        }

        private void UpdateGradientRad()
        {
            
            GradientStopCollection gsc = new GradientStopCollection();

            foreach (UIElement uie in radptEllipse.Children)
            {
                if (uie is Ellipse)
                {
                    Ellipse el = (Ellipse)uie;
                    double dLeft = Canvas.GetLeft(el);
                    dLeft = Math.Round(dLeft / radptEllipse.ActualWidth, 2);
                    if (dLeft < 0) dLeft = 0;
                    if (dLeft > 1) dLeft = 1;
                    gsc.Add(new GradientStop(((SolidColorBrush)el.Fill).Color, dLeft));

                }

            }
            OpacityGradient = new RadialGradientBrush();
            ((RadialGradientBrush)OpacityGradient).GradientStops = gsc;

            // Before Loaded the sliders are not read and the brush keeps RadialGradientBrush
            // defaults for radius, centre and origin.
            if (IsLoaded)
            {
               
                ((RadialGradientBrush)OpacityGradient).RadiusX = sldX.Value;
                ((RadialGradientBrush)OpacityGradient).RadiusY = sldY.Value;
                ((RadialGradientBrush)OpacityGradient).Center = new Point(sldIX.Value, sldIY.Value);
                ((RadialGradientBrush)OpacityGradient).GradientOrigin = new Point(sldEX.Value, sldEY.Value);
            }
            if (Element != null)
                Element.OpacityMask = OpacityGradient;

        }

        /// <summary>
        /// Creates a 12-pixel stop marker at left 25 and makes it the selection; the caller
        /// rebuilds the gradient afterwards.
        /// </summary>
        private void AddEllipse(Color c)
        {

             currentEllipse = new Ellipse();
            currentEllipse.Width = currentEllipse.Height = 12;
            currentEllipse.Stroke = new SolidColorBrush(Colors.White);
            currentEllipse.StrokeThickness = 2;
            Canvas.SetTop(currentEllipse, 6);
            Canvas.SetLeft(currentEllipse, 25);
            currentEllipse.Fill = new SolidColorBrush(c);
            // Preview events let the marker start, continue and end its own drag before the canvas
            // handles the same input.
            currentEllipse.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(currentEllipse_MouseLeftButtonDown);
            currentEllipse.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(Ellipse_MouseLeftButtonUp);
            currentEllipse.PreviewMouseMove += new MouseEventHandler(Ellipse_MouseMove);
            ptEllipse.Children.Add(currentEllipse);
        }

        

        /// <summary>
        /// Same as AddEllipse but wired to the radial handlers and canvas, so its drags update the
        /// radial brush.
        /// </summary>
        private void AddEllipseRad(Color c)
        {
            
            currentEllipse = new Ellipse();
            currentEllipse.Width = currentEllipse.Height = 12;
            currentEllipse.Stroke = new SolidColorBrush(Colors.White);
            currentEllipse.StrokeThickness = 2;
            Canvas.SetTop(currentEllipse, 6);
            Canvas.SetLeft(currentEllipse, 25);
            currentEllipse.Fill = new SolidColorBrush(c);
            currentEllipse.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(currentEllipseRad_MouseLeftButtonDown);
            currentEllipse.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(Ellipse_MouseLeftButtonUp);
            currentEllipse.PreviewMouseMove += new MouseEventHandler(EllipseRad_MouseMove);
            radptEllipse.Children.Add(currentEllipse);
        }
        
        #endregion Metodi
        
        #region checkbox events

        /// <summary>
        /// Linear mode selects the custom angle and hides brdAngledisable so the dial can be used.
        /// </summary>
        private void cbLinear_Checked(object sender, RoutedEventArgs e)
        {
            cbCustom.IsChecked = true;
            cbHorizzontal.IsChecked = false;
            cbVertical.IsChecked = false;
            brdAngledisable.Visibility = Visibility.Collapsed;
        }

        private void cbLinear_UnChecked(object sender, RoutedEventArgs e)
        {
            cbCustom.IsChecked = false;
            cbHorizzontal.IsChecked = false;
            cbVertical.IsChecked = false;
            brdAngledisable.Visibility = Visibility.Visible;
        }

        private void cbRadial_Checked(object sender, RoutedEventArgs e)
        {
            cbCustom.IsChecked = false;
            cbHorizzontal.IsChecked = false;
            cbVertical.IsChecked = false;
            brdAngledisable.Visibility = Visibility.Visible;
        }

        private void cbRadial_UnChecked(object sender, RoutedEventArgs e)
        {
            cbCustom.IsChecked = true;
            cbHorizzontal.IsChecked = false;
            cbVertical.IsChecked = false;
            brdAngledisable.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Makes the three direction boxes exclusive: only the box that raised the event stays
        /// checked.
        /// </summary>
        private void cbCustom_Checked(object sender, RoutedEventArgs e)
        {
            cbCustom.IsChecked = ((CheckBox)sender).Name == "cbCustom";
            cbHorizzontal.IsChecked = ((CheckBox)sender).Name == "cbHorizzontal";
            cbVertical.IsChecked = ((CheckBox)sender).Name == "cbVertical";
            // Checked can fire while the XAML is still loading, when this named field may not be
            // set yet.
            if (brdAngledisable != null)
            {
                if ((bool)cbCustom.IsChecked)
                    brdAngledisable.Visibility = Visibility.Collapsed;
                else
                    brdAngledisable.Visibility = Visibility.Visible;
                
            }
        }

        /// <summary>
        /// Any unchecked direction shows brdAngledisable until cbCustom is checked again.
        /// </summary>
        private void cbCustom_Unchecked(object sender, RoutedEventArgs e)
        {
            brdAngledisable.Visibility = Visibility.Visible;
        }

        #endregion checkbox events

        /// <summary>
        /// Rebuilds the radial brush so slider changes show at once.
        /// </summary>
        private void sldY_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            UpdateGradientRad();
        }

        /// <summary>
        /// Closes the other expander so only one mode panel is open; skipped during load to keep
        /// the XAML states.
        /// </summary>
        private void expRadial_Expanded(object sender, RoutedEventArgs e)
        {
            if (IsLoaded)
                expLinear.IsExpanded = false;
        }

        private void expLinear_Expanded(object sender, RoutedEventArgs e)
        {
            if (IsLoaded)
                expRadial.IsExpanded = false;
        }

        /// <summary>
        /// Runs in Loaded because radBands has no ActualWidth before layout; the first radial
        /// marker is set to the right drag limit.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Canvas.SetLeft(radptEllipse.Children[0], radBands.ActualWidth - 3);
        }

    }
    
}
