/*
 * Turns mouse drags and wheel turns into a rotation of brdAngle, shows that angle rounded in
 * txtAngle, and exposes it as the Angle property. Pressing the left button captures the mouse and
 * records a start vector and the rotation already applied. Moving while captured adds the swept
 * angle to that starting rotation, and releasing the button ends capture. The Loaded handler
 * installs the first RotateTransform, which the wheel and button-down handlers cast and read, so
 * it has to run before either of them.
 */
using System;
using System.Windows.Input;
using System.Windows;
using System.Windows.Media;

namespace EffectLibrary
{
    /// <summary>
    /// Interaction logic for anglemap.xaml
    /// </summary>
    public partial class angleMap
    {
        #region Properties
        /// <summary>
        /// Gets or sets the angle, in degrees, shown by this control.
        /// </summary>
        public double Angle
        {
            get
            {
                return (double)GetValue(AngleProperty);
            }
            set
            {
                // AngleChanged is raised on every assignment through this setter, including each
                // intermediate write in the mouse handlers, even when the value is unchanged;
                // SetValue calls made elsewhere, such as by bindings, do not raise it.
                SetValue(AngleProperty, value);
                if (AngleChanged != null)
                    AngleChanged(this);
            }
        }

        /// <summary>
        /// The dependency property for Angle. 
        /// </summary>
        public static readonly DependencyProperty AngleProperty = DependencyProperty.Register("Angle", typeof(double), typeof(angleMap));

        #endregion

        #region Events
        /// <summary>
        /// A delegate to represent an AngleChanged event.
        /// </summary>
        /// <param name="sender">The control that raised the event.</param>
        public delegate void IAngleChanged(object sender);

        /// <summary>
        /// An event raised when the angle changes.
        /// </summary>
        public event IAngleChanged AngleChanged;

        #endregion

        public angleMap()
        {
            InitializeComponent();
        }

        Point pAngle;
        Vector startVector;
        double initiaangle;

        private void Angle_MouseMove(object sender, MouseEventArgs e)
        {
            // Only the element that took capture in Ellipse_MouseLeftButtonDown drives the angle,
            // so hovering with no button held does nothing.
            if (Mouse.Captured!=(UIElement)sender)
                return;
            Vector test = Point.Subtract(e.GetPosition(ptAngle), new Point(18, 18));
            // AngleBetween returns a signed angle in degrees between -180 and 180, measured from
            // the vector recorded at button-down.
            Angle = Vector.AngleBetween(startVector, test);

            Angle += initiaangle;
            // The transform gets the unwrapped sum and only Angle is wrapped below; a start
            // rotation of 350 plus a 30 degree drag gives a transform of 380, an Angle of 20 and
            // the text "20°", while exactly 360 stays 360.
            brdAngle.RenderTransform = new RotateTransform(Angle);

            while (Angle > 360)
            {
                Angle -= 360;
            }
            while (Angle < 0)
            {
                Angle += 360;
            }
            txtAngle.Text = Math.Round(Angle).ToString() + "°";

            pAngle = e.GetPosition(ptAngle);
            e.Handled = true;
        }

        private void brdAngle_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // e.Delta / 120 is integer division, so a delta of 120 adds one degree and any delta
            // smaller than 120 in size adds nothing.
            Angle = ((RotateTransform)brdAngle.RenderTransform).Angle + e.Delta / 120;
            brdAngle.RenderTransform = new RotateTransform(Angle);
           // Wraps to 0 up to 359 on rounded values: 359.6 plus one notch gives 360.6, which
           // rounds to 361, so Angle becomes 1 and the text reads "1°".
           while(Math.Round(Angle) < 0){
                Angle = Math.Round(Angle) + 360;
            }
           while (Math.Round(Angle) >= 360)
            {
                 Angle = Math.Round(Angle) - 360;
            
           }
            txtAngle.Text = Math.Round(Angle).ToString() + "°";
            

            pAngle = e.GetPosition(ptAngle);
        }
        private void Ellipse_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Mouse.Capture((UIElement)sender);
            pAngle = e.GetPosition(ptAngle);
            // The offset from (18,18) in ptAngle coordinates is the reference that MouseMove
            // measures each new position against.
            startVector = Point.Subtract(pAngle, new Point(18, 18));


            // Keeping the current rotation lets a new drag continue from the angle already shown
            // instead of jumping back to zero.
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
            
            // Creates the RotateTransform that the wheel and button-down handlers cast, then wraps
            // Angle in the same way as MouseMove.
            brdAngle.RenderTransform = new RotateTransform(Angle);
            while (Angle > 360)
            {
                Angle -= 360;
            }
            while (Angle < 0)
            {
                Angle += 360;
            }
            txtAngle.Text = Math.Round(Angle).ToString() + "°";
        }

       


    }
}
