/*
 * A dial control whose Angle dependency property turns brdAngle and is shown rounded in txtAngle.
 * The angle can be set by dragging the ellipse, by the mouse wheel or by typing. Mouse-down
 * captures the mouse and records the starting vector and rotation, and mouse-move rotates relative
 * to them. Every assignment to Angle through its property raises AngleChanged, so one move can
 * raise several events, including unwrapped intermediate values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace TorvoLin.MyUserControl
{
    /// <summary>
    /// Interaction logic for angleMap.xaml
    /// </summary>
    public partial class angleMap
    {
        Point pAngle;
        /// <summary>
        /// Set on mouse-down and read during the drag: the pointer's start direction and the dial's
        /// rotation at that moment.
        /// </summary>
        Vector startVector;
        double initiaangle;

        #region ANGLE
        public static readonly DependencyProperty AngleProperty = DependencyProperty.Register("Angle", typeof(Double), typeof(angleMap));
        public event IAngleChanged AngleChanged;
        public angleMap()
        {
            InitializeComponent();
        }

        public double Angle
        {
            get { return (Double)GetValue(AngleProperty); }
            // AngleChanged fires only for assignments through this CLR setter. A binding or a
            // direct SetValue on AngleProperty bypasses it.
            set
            {

                SetValue(AngleProperty, value);
                // The event carries the value just stored.
                if (AngleChanged != null)
                {
                    AngleChanged(this, value);
                }

            }
        }

        #endregion

        public delegate void IAngleChanged(object sender, double AngleValue);

        private void Angle_MouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.Captured != sender as Ellipse)
                return;

            // The pointer direction is measured from the point (18,18) in ptAngle coordinates,
            // which serves as the pivot.
            Vector currVector = Point.Subtract(e.GetPosition(ptAngle), new Point(18, 18));
            // AngleBetween returns signed degrees in -180..180. Adding the starting rotation gives
            // the new rotation, so a start of 30 swept 45 degrees clockwise gives 75.
            Angle = Vector.AngleBetween(startVector, currVector);
            Angle = Angle + initiaangle;
            // The transform takes the unwrapped angle before Angle is folded into 0..360. For
            // example 370 becomes 10 and -20 becomes 340.
            brdAngle.RenderTransform = new RotateTransform(Angle);

            while (Angle > 360)
                Angle -= 360;
            while (Angle < 0)
                Angle += 360;

            txtAngle.Text = Math.Round(Angle).ToString();
            pAngle = e.GetPosition(ptAngle);

            e.Handled = true;
        }

        private void brdAngle_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Integer division makes one standard wheel notch of 120 equal one degree, and a delta
            // below 120 adds nothing. The base is the current transform, not the Angle property.
            Angle = ((RotateTransform)brdAngle.RenderTransform).Angle + (e.Delta / 120);
            brdAngle.RenderTransform = new RotateTransform(Angle);
            // The wrap uses rounded values, so 359.6 rounds to 360 and becomes 0, keeping the
            // shown text in 0..359.
            while (Math.Round(Angle) < 0)
                Angle = Math.Round(Angle) + 360;
            while (Math.Round(Angle) >= 360)
                Angle = Math.Round(Angle) - 360;

            txtAngle.Text = Math.Round(Angle).ToString();
            pAngle = e.GetPosition(ptAngle);
        }

        private void Ellipse_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Capture keeps MouseMove events coming when the pointer leaves the ellipse.
            // Angle_MouseMove ignores moves unless this ellipse holds the capture.
            Mouse.Capture(sender as Ellipse);

            pAngle = e.GetPosition(ptAngle);
            startVector = Point.Subtract(pAngle, new Point(18, 18));
            initiaangle = ((RotateTransform)brdAngle.RenderTransform).Angle;

            e.Handled = true;
        }

        private void Ellipse_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Mouse.Capture(null);
            e.Handled = true;
        }

        private void slidebar_Loaded(object sender, RoutedEventArgs e)
        {
            brdAngle.RenderTransform = new RotateTransform(Angle);
            while (Angle > 360)
                Angle -= 360;
            while (Angle < 0)
                Angle += 360;

            txtAngle.Text = Math.Round(Angle).ToString();
        }

        private void txtAngle_TextChanged(object sender, TextChangedEventArgs e)
        {
            // While a drag is in progress the drag itself writes txtAngle, so the text is not
            // parsed back here.
            if (Mouse.Captured == elps)
                return;

            double singleVal = 0;
            // Text that fails to parse sets the angle to 0. A typed value is applied without being
            // wrapped into 0..360.
            Double.TryParse(txtAngle.Text, out singleVal);

            Angle = singleVal;
            brdAngle.RenderTransform = new RotateTransform(Angle);

        }


    }
}
