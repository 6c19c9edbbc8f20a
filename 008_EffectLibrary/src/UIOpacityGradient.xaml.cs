/*
 * Turns draggable ellipses and an angle dial into a LinearGradientBrush that is published through
 * the OpacityGradient dependency property. Each Ellipse on the ptEllipse canvas is a gradient
 * stop: its fill colour is the stop colour and its horizontal position becomes the offset. The
 * dial is brdAngle, which is rotated by dragging around ptAngle or with the mouse wheel. The
 * normalized angle is written into txtAngle, and UpdateGradient reads it back from there, so that
 * text is the only place the angle is kept. Every handler that changes a stop or the angle calls
 * UpdateGradient afterwards to rebuild the brush.
 */
using System;
using System.Collections.Generic;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;

namespace EffectLibrary
{
    /// <summary>
    /// Logica di interazione per UIOpacityGradient.xaml
    /// </summary>
    public partial class UIOpacityGradient : UserControl
    {
        #region  Data

        public static readonly DependencyProperty OpacityGradientProperty;

        static UIOpacityGradient()
        {
            // Registered with no metadata, so the default value is null until UpdateGradient first
            // runs from UserControl_Loaded.
            OpacityGradientProperty =
                DependencyProperty.Register("OpacityGradient", typeof(Brush),
                typeof(UIOpacityGradient));
        }

        #endregion

        public UIOpacityGradient()
        {
            InitializeComponent();
        }

        public UIElement Element
        {
            private get; set;
        }

        public Brush OpacityGradient
        {
            get
            {
                return (Brush)GetValue(OpacityGradientProperty);
            }
            set
            {
                SetValue(OpacityGradientProperty, value);
            }
        }

        /// <summary>
        /// The stop selected most recently, either by a click or by creation in AddEllipse; KeyDown
        /// deletes this one.
        /// </summary>
        private Ellipse currentEllipse;

        /// <summary>
        /// Last mouse position in ptEllipse coordinates, used as the reference for the next drag
        /// delta.
        /// </summary>
        private Point p = new Point();
        private Point pAngle = new Point();
        /// <summary>
        /// Vector from the dial centre (18,18) to the point where the angle drag began; drag angles
        /// are measured from it.
        /// </summary>
        private Vector startVector;
        /// <summary>
        /// Rotation of brdAngle when the angle drag began, so that the drag adds to the existing
        /// angle.
        /// </summary>
        private double initiaangle;

        #region Mouse Events
        /// <summary>
        /// Starts an angle drag, which is why it records the dial state as well as capturing the
        /// mouse for the move handlers.
        /// </summary>
        private void Ellipse_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Mouse.Capture((UIElement)sender);
            p = e.GetPosition(ptEllipse);
            pAngle = e.GetPosition(ptAngle);
            startVector = Point.Subtract(pAngle, new Point(18, 18));
            initiaangle = ((RotateTransform)(brdAngle.RenderTransform)).Angle;
            e.Handled = true;
        }

        private void currentEllipse_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Mouse.Capture((UIElement)sender);
            p = e.GetPosition(ptEllipse);
            currentEllipse = (Ellipse)sender;
            // Keyboard focus on the control lets OpacityGradient_KeyDown receive Delete for this
            // stop.
            Keyboard.Focus(this);
            e.Handled = true;
        }

        private void Ellipse_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Mouse.Capture(null);
            e.Handled = true;
        }

        private void Ellipse_MouseMove(object sender, MouseEventArgs e)
        {

            // Moves are ignored unless this ellipse holds the capture taken on mouse down, so
            // hovering does nothing.
            if (Mouse.Captured != (UIElement)sender) return;

            double newleft = Canvas.GetLeft((UIElement)sender) - (p.X - e.GetPosition(ptEllipse).X);

            // The reference point is updated before the range check, so a rejected move does not
            // make the ellipse jump later by the accumulated distance.
            p = e.GetPosition(ptEllipse);

            // Keeps the stop between 4 and 174 on the canvas; a move past either limit is dropped
            // rather than clamped.
            if (newleft > 174) return;
            if (newleft < 4) return;


            Canvas.SetLeft((UIElement)sender, newleft);

            UpdateGradient();

            e.Handled = true;

        }

        private void Angle_MouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.Captured != (UIElement)sender) return;

            Vector v = Point.Subtract(e.GetPosition(ptAngle), new Point(18, 18));
            // Signed angle between the start vector and the current one, so dragging either way
            // around the centre turns the dial in that direction.
            Double angle = Vector.AngleBetween(startVector, v);

            angle += initiaangle;

            // The transform keeps the raw angle, which can fall outside 0..360; only the text is
            // normalized. Example: initial 350 plus a 30° drag gives a transform of 380 and the
            // text "20°".
            brdAngle.RenderTransform = new RotateTransform(angle);

            // The loop uses > rather than >=, so exactly 360 stays 360.
            while (angle > 360)
                angle -= 360;

            while (angle < 0)
                angle += 360;

            txtAngle.Text = Math.Round(angle).ToString() + "°";

            pAngle = e.GetPosition(ptAngle);



            UpdateGradient();

            e.Handled = true;
        }

        private void brdAngle_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // e.Delta is an int, so e.Delta / 120 is integer division: one standard notch (120)
            // turns 1°, and a delta below 120 turns nothing.
            double angle = ((RotateTransform)(brdAngle.RenderTransform)).Angle + e.Delta / 120;

            brdAngle.RenderTransform = new RotateTransform(angle);

            // Normalizes the rounded value into [0, 360) for the text only; the transform keeps
            // the unnormalized angle.
            while (Math.Round(angle) < 0)
                angle = (double)Math.Round(angle) + 360;

            while (Math.Round(angle) >= 360)
                angle = (double)Math.Round(angle) - 360;

            txtAngle.Text = Math.Round(angle).ToString() + "°";

            pAngle = e.GetPosition(ptAngle);

            UpdateGradient();

        }

        #endregion

        private void Riempi_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Color c = Colors.Transparent;

            // A Tag of "Pieno" adds an opaque black stop; any other tag adds a transparent one.
            if (((Grid)sender).Tag.ToString() == "Pieno")
            {
                c = Colors.Black;
            }

            AddEllipse(c);

            UpdateGradient();


            e.Handled = true;
        }

        private void OpacityGradient_KeyDown(object sender, KeyEventArgs e)
        {
            if (currentEllipse != null)
            {
                // Only Delete or Cancel remove the stop, but the gradient is rebuilt after any
                // key.
                if (e.Key == Key.Delete | e.Key == Key.Cancel)
                {
                    ((Canvas)currentEllipse.Parent).Children.Remove(currentEllipse);
                }

                UpdateGradient();
            }


            // Focus is released after every key, so a further key press has no effect until a stop
            // is clicked again.
            Keyboard.Focus(null);
        }


        #region Helper Transformations
        /// <summary>
        /// Maps an angle to a point on the unit square's edge. The end point is the opposite edge,
        /// reached by adding 180. Example for angle 0: newangle is 315, which gives start (0, 0.5),
        /// and the end at 135 gives (1, 0.5), so the gradient runs left to right. Angle 90 gives
        /// (0.5, 0) to (0.5, 1), so it runs top to bottom.
        /// </summary>
        private Point AngleToPoint(double angle, bool fIsEnd)
        {

            // The 45° offset aligns the four corners of the square with the edges of the piecewise
            // ramps below.
            double newangle = angle - 45;

            while (newangle > 360)
                newangle -= 360;

            while (newangle < 0)
                newangle += 360;


            if (fIsEnd)
            {
                if ((newangle + 180) > 360)
                    newangle -= 180;
                else
                    newangle += 180;
            }

            // Each coordinate follows the same ramp: it rises from 0 to 1 over the first 90°,
            // stays 1, falls back to 0, then stays 0.
            double sx = 0;
            double sy = 0;

            //x
            if (newangle >= 0 && newangle <= 90)
                sx = newangle / 90;
            else if (newangle < 180)
                sx = 1;
            else if (newangle < 270)
                sx = 1 + (newangle - 180) / 90 * -1;
            else sx = 0;

            //y
            if ((newangle - 90) < 0)
                newangle = 360 - newangle;
            else
                newangle = newangle - 90;

            // For y the ramp is shifted by 90°. Angles below 90 are mapped to 270..360, so they
            // land on the flat 0 part.
            if (newangle >= 0 && newangle <= 90)
                sy = newangle / 90;
            else if (newangle < 180)
                sy = 1;
            else if (newangle < 270)
                sy = 1 + (newangle - 180) / 90 * -1;
            else sy = 0;

            return new Point(sx, sy);
        }
        #endregion

        #region Gradient Updaters
        public void UpdateGradient()
        {
            double angle = 0;
            // A failed parse leaves angle at 0, which gives a horizontal gradient.
            double.TryParse(txtAngle.Text.Replace("°", ""), out angle);
            GradientStopCollection stops = new GradientStopCollection();

            // Only Ellipse children become stops, in canvas child order. Each Fill must be a
            // SolidColorBrush or the cast throws.
            foreach (object o in ptEllipse.Children)
            {
                if (o is Ellipse)
                {
                    Ellipse e = (Ellipse)o;

                    double left = Canvas.GetLeft(e);
                    // Offset is the position divided by 154 and rounded to two places. Example: 77
                    // gives 0.5 and 4 gives 0.03, while 174 gives 1.13, which the clamp below
                    // lowers to 1.
                    left = Math.Round(left / 154, 2);

                    if (left < 0)
                        left = 0;

                    if (left > 1)
                        left = 1;

                    stops.Add(new GradientStop(((SolidColorBrush)e.Fill).Color, left));
                }
            }

            // The new brush is assigned first and then configured through the property getter, so
            // it always reaches the property empty before its points and stops are set.
            OpacityGradient = new LinearGradientBrush();

            ((LinearGradientBrush)OpacityGradient).StartPoint = AngleToPoint(angle, false);
            ((LinearGradientBrush)OpacityGradient).EndPoint = AngleToPoint(angle, true); ;
            ((LinearGradientBrush)OpacityGradient).GradientStops = stops;
        }
        #endregion

        #region Gradient Ellipse Creators
        /// <summary>
        /// New stops appear at a fixed position of 25, which gives an offset of 0.16.
        /// </summary>
        private void AddEllipse(Color c)
        {
            AddEllipse(c, 25);
        }

        /// <summary>
        /// Also makes the new ellipse the current selection. Preview events are used so the ellipse
        /// handles its own press, drag and release before they bubble.
        /// </summary>
        private void AddEllipse(Color c, double left)
        {
            currentEllipse = new Ellipse();
            currentEllipse.Width = currentEllipse.Height = 12;

            currentEllipse.Stroke = new SolidColorBrush(Colors.White);
            currentEllipse.StrokeThickness = 2;

            Canvas.SetTop(currentEllipse, 6);
            Canvas.SetLeft(currentEllipse, left);

            currentEllipse.Fill = new SolidColorBrush(c);
            
            currentEllipse.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(currentEllipse_MouseLeftButtonDown);
            currentEllipse.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(Ellipse_MouseLeftButtonUp);
            currentEllipse.PreviewMouseMove += new MouseEventHandler(Ellipse_MouseMove);
            
            ptEllipse.Children.Add(currentEllipse);
        }
        #endregion

        /// <summary>
        /// Linear mode switches to the custom choice and clears horizontal and vertical, collapsing
        /// brdAngledisable.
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
        /// Shared by several checkboxes: the sender's Name decides which of the three stays
        /// checked, which makes them mutually exclusive.
        /// </summary>
        private void cbCustom_Checked(object sender, RoutedEventArgs e)
        {
            cbCustom.IsChecked = ((CheckBox)sender).Name == "cbCustom";
            cbHorizzontal.IsChecked = ((CheckBox)sender).Name == "cbHorizzontal";
            cbVertical.IsChecked = ((CheckBox)sender).Name == "cbVertical";

            // Guards against this handler running before brdAngledisable has been assigned.
            if (brdAngledisable != null)
                if (cbCustom.IsChecked == true)
                    brdAngledisable.Visibility = Visibility.Collapsed;
                else
                    brdAngledisable.Visibility = Visibility.Visible;
        }

        private void cbCustom_Unchecked(object sender, RoutedEventArgs e)
        {
            brdAngledisable.Visibility = Visibility.Visible;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Moves the first child of ptEllipse to the right-hand limit, then adds a black stop
            // at the left-hand limit, so the control starts with a two-stop gradient.
            Canvas.SetLeft(ptEllipse.Children[0], 174);

            AddEllipse(Colors.Black,4);

            UpdateGradient();
        }
    }
}
