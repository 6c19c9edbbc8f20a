/*
 * Works as a linear gradient editor: each Ellipse on the ptEllipse canvas is a gradient stop whose
 * Canvas.Left in the range 0 to 148 is its offset, and the rotation of brdAngle, shown as text in
 * txtAngle, sets the direction. Dragging, wheel, key and check box handlers move stops, turn the
 * dial or pick a preset, then call UpdateGradient. UpdateGradient reads the angle back from
 * txtAngle, builds a new LinearGradientBrush into LinearGradient and shows it on anteprima.
 * currentEllipse is the selection shared by the colour picker, the Delete key and the placement of
 * new stops.
 */
namespace TorteNex
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Shapes;

    /// <summary>
    /// Interaction logic for LinearColorGradient.xaml
    /// </summary>
    public partial class LinearColorGradient : UserControl
    {
        /// <summary>
        /// Horrizontal forces angle 0, Vertical forces 90, and Custom uses the angle typed in
        /// txtAngle.
        /// </summary>
        private enum ITypeGradient { Vertical, Horrizontal, Custom };

        Ellipse currentEllipse;
        /// <summary>
        /// Last pointer position relative to ptEllipse, so each move applies only the change since
        /// the previous event.
        /// </summary>
        Point p;
        Point pAngle;
        /// <summary>
        /// Vector from the dial centre (18,18) to the press point; drag rotation is measured
        /// against it.
        /// </summary>
        Vector startVector;
        /// <summary>
        /// Dial rotation at press time, so a drag adds its turn to the existing angle.
        /// </summary>
        double initiaangle = 0;

        

        private ITypeGradient TypeGradient = ITypeGradient.Custom;
        
        public LinearColorGradient()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stays null until the first UpdateGradient after Loaded, then gets a new brush on every
        /// update.
        /// </summary>
        public Brush LinearGradient { get; set; }

        private void Ellipse_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Mouse.Capture((UIElement)sender);
            currentEllipse = (Ellipse)sender;
            colorDesign.SelectedColor = ((SolidColorBrush)currentEllipse.Fill).Color;
            p = e.GetPosition(ptEllipse);
            pAngle = e.GetPosition(ptAngle);
            startVector = Point.Subtract(pAngle, new Point(18, 18));

            // Needs brdAngle.RenderTransform to be a RotateTransform; the angle handlers only ever
            // assign one.
            initiaangle = ((RotateTransform)brdAngle.RenderTransform).Angle;

            e.Handled = true;
        }

        private void currentEllipse_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Pressing a stop selects it and takes keyboard focus so a following key press can act
            // on it.
            Mouse.Capture((UIElement)sender);
            p = e.GetPosition(ptEllipse);
            currentEllipse = (Ellipse)sender;
            Keyboard.Focus(this);
            colorDesign.SelectedColor = ((SolidColorBrush)currentEllipse.Fill).Color;
            e.Handled = true;
        }

        private void Ellipse_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Ends the drag, because the move handlers ignore events unless the sender holds the
            // capture.
            Mouse.Capture(null);
            e.Handled = true;
        }

        private void Ellipse_MouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.Captured != (UIElement)sender)
                return;
            // Example: stop at 50, p.X was 60, pointer now at 65, so left becomes 50 - (60 - 65) =
            // 55.
            double left = Canvas.GetLeft((UIElement)sender) - (p.X - e.GetPosition(ptEllipse).X);
            // p is updated even when the move is rejected, so motion past an end is dropped and
            // the stop follows again as soon as the pointer returns.
            p = e.GetPosition(ptEllipse);
            if (left > 148)
                return;
            if (left < 0)
                return;
            Canvas.SetLeft((UIElement)sender, left);

            UpdateGradient();
            e.Handled = true;
        }

  



        private void Angle_MouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.Captured != (UIElement)sender)
                return;
            
            Vector Step = Point.Subtract(e.GetPosition(ptAngle), new Point(18, 18));
            // Signed angle between -180 and 180 degrees; with start (10,0), current (0,10) and
            // initiaangle 30, the result is 120.
            double angle = Vector.AngleBetween(startVector, Step);
            angle += initiaangle;
            // The transform keeps the raw angle while the text is folded into 0 to 360; for
            // example 370 shows as "10°".
            brdAngle.RenderTransform = new RotateTransform(angle);
            while (angle > 360)
            {
                angle -= 360;
            }
            while (angle < 0)
            {
                angle += 360;
            }
            txtAngle.Text = Math.Round(angle).ToString() + "°";
            pAngle = e.GetPosition(ptAngle);
            UpdateGradient();
            e.Handled = true;
        }
        private void brdAngle_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            
            // Delta and 120 are integers, so one standard notch of 120 turns the dial by one
            // degree and smaller deltas by none.
            double angle = ((RotateTransform)brdAngle.RenderTransform).Angle + e.Delta / 120;
            brdAngle.RenderTransform = new RotateTransform(angle);
            // Folds the rounded angle into 0 to 359 for the text, which UpdateGradient reads back.
            while (Math.Round(angle) < 0)
                angle = Math.Round(angle) + 360;
            while (Math.Round(angle) >= 360)
                angle = Math.Round(angle) - 360;
            txtAngle.Text = Math.Round(angle).ToString() + "°";
            pAngle = e.GetPosition(ptAngle);
            UpdateGradient();
            
        }

        private void Riempi_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // New stop takes the picker colour; AddEllipse already refreshes, so this second call
            // repeats the same result.
            AddEllipse(colorDesign.SelectedColor);
            UpdateGradient();
            e.Handled = true;
        }

        private void OpacityGradient_KeyDown(object sender, KeyEventArgs e)
        {
            if (currentEllipse != null)
            {
                // After a removal the ellipse has no parent, so a second Delete does nothing.
                if (currentEllipse.Parent != null)
                {
                    if ((e.Key == Key.Delete) || (e.Key == Key.Cancel))
                    {
                        ((Canvas)currentEllipse.Parent).Children.Remove(currentEllipse);
                    }
                }

                UpdateGradient();
            }
            // Any key then drops keyboard focus.
            Keyboard.Focus(null);
        }


        /// <summary>
        /// Maps an angle in degrees to a point on the edge of the unit square; the end point is the
        /// start rotated by 180. Angle 0 gives (0,0.5) to (1,0.5); angle 90 gives (0.5,0) to
        /// (0.5,1).
        /// </summary>
        public static Point AngleToPoint(double angle, bool fIsEnd)
        {
            // The 45 degree shift makes angle 0 fall on the middle of the left edge.
            double ang_mod = (double)angle - 45;
            while (ang_mod > 360)
                ang_mod -= 360;
            while (ang_mod < 0)
                ang_mod += 360;
            if (fIsEnd)
            {
                if (ang_mod + 180 > 360)
                    ang_mod -= 180;
                else
                    ang_mod += 180;
            }
            double x, y;
            
            if (ang_mod >= 0 && ang_mod <= 90)
                x = ang_mod / 90;
            else if (ang_mod < 180)
                x = 1;
            else if (ang_mod < 270)
                x = 1 + ((ang_mod - 180) / 90 * -1);
            else
                x = 0;
            
            // Shifts the angle a quarter turn so the same piecewise ramp yields y; for ang_mod
            // under 90, y comes out as 0.
            if ((ang_mod - 90) < 0)
                ang_mod = 360 - ang_mod;
            else
                ang_mod = ang_mod - 90;

            if (ang_mod >= 0 && ang_mod <= 90)
                y = ang_mod / 90;
            else if (ang_mod < 180)
                y = 1;
            else if (ang_mod < 270)
                y = 1 + ((ang_mod - 180) / 90 * -1);
            else
                y = 0;
            return new Point(x, y);
        }

        private void UpdateGradient()
        {
            // Named elements and the size of ptEllipse are only relied on once loaded.
            if (!this.IsLoaded)
                return;
            double angle = 0;

            // Text that fails to parse leaves angle at 0.
            double.TryParse(txtAngle.Text.Replace("°", ""), out angle);
            
            GradientStopCollection gradientStops = new GradientStopCollection();
            foreach (object child in ptEllipse.Children)
            {
                if (child is Ellipse)
                {
                    Ellipse ellipse = (Ellipse)child;
                    double position = Canvas.GetLeft(ellipse);
                    // Arrotondiamo alla seconda cifra dopo la virgola// per risolvere i problemi di risoluzione dello schermo
                    position = Math.Round((position / 148), 2);
                    if (position < 0)
                        position = 0;
                    if (position > 1)
                        position = 1;
                    gradientStops.Add(new GradientStop(((SolidColorBrush)ellipse.Fill).Color, position));
                }
            }
            // A preset overrides the parsed angle.
            switch (TypeGradient)
            {
                case ITypeGradient.Vertical: angle = 90; break;
                case ITypeGradient.Horrizontal: angle = 0; break;
                default:break;
            }

            // A new brush each time, so holders of an earlier LinearGradient keep the old one.
            LinearGradient = new LinearGradientBrush();
            
            ((LinearGradientBrush)LinearGradient).StartPoint = AngleToPoint(angle, false);
            ((LinearGradientBrush)LinearGradient).EndPoint = AngleToPoint(angle, true);
            ((LinearGradientBrush)LinearGradient).GradientStops = gradientStops;
            anteprima.Fill = LinearGradient;
        }

        

        private void AddEllipse(Color c)
        {
            // With no selection the first stop sits at 2.
            double left = 2;
            
            if (currentEllipse != null)
            {
                left = Canvas.GetLeft(currentEllipse);
                // Places the stop 6 to the right of the selection, or 6 to the left when that
                // passes 148; for example 146 gives 152, then 140.
                left += 6;
                if (left > 148)
                    left -= 12;
            }

            currentEllipse = new Ellipse();
            currentEllipse.Width = currentEllipse.Height = 12;
            currentEllipse.Stroke = new SolidColorBrush(Colors.White);
            currentEllipse.StrokeThickness = 2;
            Canvas.SetTop(currentEllipse, 6);
            Canvas.SetLeft(currentEllipse, left);
            currentEllipse.Fill = new SolidColorBrush(c);
            // Stops made here get the select, release and drag handlers; the new stop also becomes
            // the selection.
            currentEllipse.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.currentEllipse_MouseLeftButtonDown);
            currentEllipse.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(this.Ellipse_MouseLeftButtonUp);
            currentEllipse.PreviewMouseMove += new MouseEventHandler(this.Ellipse_MouseMove);
            ptEllipse.Children.Add(currentEllipse);
            UpdateGradient();
        }

        private void cbLinear_Checked(object sender, RoutedEventArgs e)
        {
            // Forces the Custom preset and collapses brdAngledisable.
            cbCustom.IsChecked = true;
            cbHorizzontal.IsChecked = false;
            cbVertical.IsChecked = false;
            brdAngledisable.Visibility = System.Windows.Visibility.Collapsed;
            UpdateGradient();
        }

        /// <summary>
        /// Clears all three presets and shows brdAngledisable; TypeGradient keeps its last value.
        /// </summary>
        private void cbLinear_UnChecked(object sender, RoutedEventArgs e)
        {
            cbCustom.IsChecked = false;
            cbHorizzontal.IsChecked = false;
            cbVertical.IsChecked = false;
            brdAngledisable.Visibility = System.Windows.Visibility.Visible;
            UpdateGradient();
        }

        private void cbRadial_Checked(object sender, RoutedEventArgs e)
        {
            cbCustom.IsChecked = false;
            cbHorizzontal.IsChecked = false;
            cbVertical.IsChecked = false;
            brdAngledisable.Visibility = System.Windows.Visibility.Visible;
            
            UpdateGradient();
        }

        /// <summary>
        /// Shared by the three preset boxes: the sender's box is checked and the other two are
        /// cleared.
        /// </summary>
        private void cbCustom_Checked(object sender, RoutedEventArgs e)
        {
            cbCustom.IsChecked = ((CheckBox)sender).Name == "cbCustom";
            cbHorizzontal.IsChecked = ((CheckBox)sender).Name == "cbHorizzontal";
            cbVertical.IsChecked = ((CheckBox)sender).Name == "cbVertical";
            // Skips the preset change when the handler runs before brdAngledisable is assigned.
            if (brdAngledisable != null)
            {
                if (cbCustom.IsChecked.Value)
                {
                    brdAngledisable.Visibility = System.Windows.Visibility.Collapsed;
                    TypeGradient = ITypeGradient.Custom;
                }
                else
                {
                    brdAngledisable.Visibility = System.Windows.Visibility.Visible;
                    if (cbHorizzontal.IsChecked.Value)
                        TypeGradient = ITypeGradient.Horrizontal;
                    else if (cbVertical.IsChecked.Value)
                        TypeGradient = ITypeGradient.Vertical;
                    else
                    {
                       // A sender with none of the three names falls back to Custom.
                       cbCustom.IsChecked = true;
                    }
                }
                
            }

            UpdateGradient();
        }

        private void cbCustom_Unchecked(object sender, RoutedEventArgs e)
        {
            // Only shows brdAngledisable; TypeGradient is left unchanged.
            brdAngledisable.Visibility = System.Windows.Visibility.Visible;
        }

        private void colorDesign_ColorChanged(object sender, EffectLibrary.colorpicker.EventArgs<Color> e)
        {
            // Recolours the selected stop; with no selection the change is ignored.
            if (currentEllipse != null)
            {
                currentEllipse.Fill = new SolidColorBrush(colorDesign.SelectedColor);
                UpdateGradient();
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // First update that passes the IsLoaded check.
            UpdateGradient();
        }
       
    }
}
