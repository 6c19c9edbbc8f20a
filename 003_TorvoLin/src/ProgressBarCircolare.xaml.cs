/*
 * Draws a ring-shaped progress indicator as a single Path on the canvas named cvs. Setting Valore,
 * directly or through the half-second animation in AnimaValore, runs ComputeViewModelProperties
 * and then AddPathToCanvas. The first derives the sweep angle from Valore between Minimum and
 * Maximum, along with the centre, the outer and inner radii, the fraction and the two time
 * strings; the second rebuilds the Path with ConstructPath. The control is its own DataContext and
 * raises PropertyChanged for the derived values, so bindings inside it resolve against those
 * values. A resize updates Diametro and redraws only when a path is already on the canvas.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace TorvoLin
{
    /// <summary>
    /// Logica di interazione per ProgressBarCircolare.xaml
    /// </summary>
    public partial class ProgressBarCircolare : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Private and registered without metadata, so Diametro stays at 0 until the first
        /// SizeChanged sets it to the shorter side of the control.
        /// </summary>
        private static DependencyProperty DiametroProperty = DependencyProperty.Register(
                                "Diametro",
                                typeof(double),
                                typeof(ProgressBarCircolare));
        /// <summary>
        /// Ring thickness in device-independent units; its callback only moves the inner element's
        /// margin, while the drawn band picks up the new thickness at the next recompute.
        /// </summary>
        public static DependencyProperty SpessoreBordoProperty = DependencyProperty.Register(
                                "SpessoreBordo",
                                typeof(double),
                                typeof(ProgressBarCircolare),
                                new PropertyMetadata(OnSpessoreBordoChanged)
                                {
                                    DefaultValue = 0d
                                });
        /// <summary>
        /// Written by ComputeViewModelProperties as a fraction (Angle / 360); its instance callback
        /// is empty, so setting it from outside changes nothing on screen.
        /// </summary>
        public static DependencyProperty PercentualeProperty = DependencyProperty.Register(
                                "Percentuale",
                                typeof(double),
                                typeof(ProgressBarCircolare),
                                new PropertyMetadata(OnPercentualeChanged) { DefaultValue = 0d });
        /// <summary>
        /// Chooses between the percentage text and the time text; the constructor applies the
        /// default, because no callback runs for a default value.
        /// </summary>
        public static DependencyProperty TimeIsVisibleProperty = DependencyProperty.Register(
                                "TimeIsVisible",
                                typeof(bool),
                                typeof(ProgressBarCircolare),
                                new PropertyMetadata(OnTimeIsVisibleChanged) { DefaultValue = false });
        public static DependencyProperty TimeBeginIsVisibleProperty = DependencyProperty.Register(
                               "TimeBeginIsVisible",
                               typeof(bool),
                               typeof(ProgressBarCircolare),
                               new PropertyMetadata(OnTimeBeginIsVisibleChanged) { DefaultValue = true });
        public static DependencyProperty TimeEndIsVisibleProperty = DependencyProperty.Register(
                               "TimeEndIsVisible",
                               typeof(bool),
                               typeof(ProgressBarCircolare),
                               new PropertyMetadata(OnTimeEndIsVisibleChanged) { DefaultValue = true });
        /// <summary>
        /// TimeStart and TimeEnd have no callback and are overwritten on every recompute, so values
        /// set from outside last only until Valore next changes.
        /// </summary>
        public static DependencyProperty TimeStartProperty = DependencyProperty.Register(
                               "TimeStart",
                               typeof(string),
                               typeof(ProgressBarCircolare),
                               new PropertyMetadata() { DefaultValue = "00:00:00" });
        public static DependencyProperty TimeEndProperty = DependencyProperty.Register(
                               "TimeEnd",
                               typeof(string),
                               typeof(ProgressBarCircolare),
                               new PropertyMetadata() { DefaultValue = "00:00:00" });
        /// <summary>
        /// The default of -1 lets the first assignment of most values count as a change, so it
        /// reaches OnValoreChanged; every animation tick also passes through that callback.
        /// </summary>
        public static DependencyProperty ValoreProperty = DependencyProperty.Register(
                                "Valore",
                                typeof(double),
                                typeof(ProgressBarCircolare),
                                new PropertyMetadata(OnValoreChanged) { DefaultValue = -1d });
        /// <summary>
        /// Minimum and Maximum default to 0 and their difference is the divisor of Angle, so they
        /// must be set to different values before Valore changes.
        /// </summary>
        public static DependencyProperty MinimumProperty = DependencyProperty.Register(
                                "Minimum",
                                typeof(double),
                                typeof(ProgressBarCircolare));
        public static DependencyProperty MaximumProperty = DependencyProperty.Register(
                                "Maximum",
                                typeof(double),
                                typeof(ProgressBarCircolare));
        /// <summary>
        /// The default brush lives in static metadata, so every instance that never sets Fill
        /// shares that one brush.
        /// </summary>
        public static DependencyProperty FillProperty = DependencyProperty.Register(
                                "Fill",
                                typeof(Brush),
                                typeof(ProgressBarCircolare),
                                new PropertyMetadata(OnFillChanged)
                                {
                                    DefaultValue = new SolidColorBrush(Colors.Black)
                                });
        /// <summary>
        /// Start offset of the arc in degrees, clockwise from the top; a change only redraws with
        /// the current derived values and does not recompute them.
        /// </summary>
        public static readonly DependencyProperty RotationAngleProperty = DependencyProperty.Register("RotationAngle", typeof(double), typeof(ProgressBarCircolare),
            new PropertyMetadata(OnDependencyPropertyChanged));

        double Diametro
        {
            get { return (double)GetValue(DiametroProperty); }
            set { SetValue(DiametroProperty, value); }
        }
        public double SpessoreBordo
        {
            get { return (double)GetValue(SpessoreBordoProperty); }
            set { SetValue(SpessoreBordoProperty, value); }
        }
        public double Percentuale
        {
            get { return (double)GetValue(PercentualeProperty); }
            set { SetValue(PercentualeProperty, value); }
        }
        public bool TimeBeginIsVisible
        {
            get { return (bool)GetValue(TimeBeginIsVisibleProperty); }
            set { SetValue(TimeBeginIsVisibleProperty, value); }
        }
        public bool TimeEndIsVisible
        {
            get { return (bool)GetValue(TimeEndIsVisibleProperty); }
            set { SetValue(TimeEndIsVisibleProperty, value); }
        }
        public bool TimeIsVisible
        {
            get { return (bool)GetValue(TimeIsVisibleProperty); }
            set { SetValue(TimeIsVisibleProperty, value); }
        }
        public string TimeStart
        {
            get { return (string)GetValue(TimeStartProperty); }
            set { SetValue(TimeStartProperty, value); }
        }
        public string TimeEnd
        {
            get { return (string)GetValue(TimeEndProperty); }
            set { SetValue(TimeEndProperty, value); }
        }
        public double Valore
        {
            get { return (double)GetValue(ValoreProperty); }
            set { SetValue(ValoreProperty, value); }
        }
        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }
        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }
        public Brush Fill
        {
            get { return (Brush)GetValue(FillProperty); }
            set { SetValue(FillProperty, value); }
        }
        public double RotationAngle
        {
            get { return (double)GetValue(RotationAngleProperty); }
            set { SetValue(RotationAngleProperty, value); }
        }

        /// <summary>
        /// View Model Properties
        /// </summary>

        private double _angle;
        /// <summary>
        /// Copy of Fill kept by OnFillChanged for ConstructPath; the constructor copies the default.
        /// </summary>
        private Brush RealFill;
        /// <summary>
        /// Backing fields for the derived values bound by the view; they are set only by
        /// ComputeViewModelProperties.
        /// </summary>
        private double _centreX;
        private double _centreY;
        private double _radius;
        private double _innerRadius;

        /// <summary>
        /// Every set raises PropertyChanged, even when the value is unchanged.
        /// </summary>
        public double Radius
        {
            get { return _radius; }
            set { _radius = value; OnPropertyChanged("Radius"); }
        }
        public double InnerRadius
        {
            get { return _innerRadius; }
            set { _innerRadius = value; OnPropertyChanged("InnerRadius"); }
        }
        public double CentreX
        {
            get { return _centreX; }
            set { _centreX = value; OnPropertyChanged("CentreX"); }
        }
        public double CentreY
        {
            get { return _centreY; }
            set { _centreY = value; OnPropertyChanged("CentreY"); }
        }
        public double Angle
        {
            get { return _angle; }
            set { _angle = value; OnPropertyChanged("Angle"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Copying the handler into a local first is not needed here, because WPF handlers run on
        /// the UI thread.
        /// </summary>
        protected void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        /// <summary>
        /// Each static callback casts the sender to this control and forwards the typed new value
        /// to an instance method of the same name.
        /// </summary>
        private static void OnSpessoreBordoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProgressBarCircolare c = (ProgressBarCircolare)d;
            double value = (double)e.NewValue;
            c.OnSpessoreBordoChanged(value);
        }
        private void OnPercentualeChanged(double value)
        {
        }
        private static void OnPercentualeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProgressBarCircolare c = (ProgressBarCircolare)d;
            double value = (double)e.NewValue;
            c.OnPercentualeChanged(value);
        }
        private void OnSpessoreBordoChanged(double value)
        {
            // The inner element's margin is one unit less than the thickness, e.g. SpessoreBordo
            // 10 gives a margin of 9 on every side, and 0 gives a margin of -1.
            this.inner.Margin = new Thickness(value - 1d);
        }
        private static void OnValoreChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProgressBarCircolare c = (ProgressBarCircolare)d;
            double value = (double)e.NewValue;
            c.OnValoreChanged(value);
        }
        /// <summary>
        /// The order matters: the derived values must be current before AddPathToCanvas builds the
        /// Path from them.
        /// </summary>
        private void OnValoreChanged(double value)
        {
            ComputeViewModelProperties();
            AddPathToCanvas();
        }
        private static void OnFillChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProgressBarCircolare c = (ProgressBarCircolare)d;
            Brush value = (Brush)e.NewValue;
            c.OnFillChanged(value);
        }
        private static void OnDependencyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProgressBarCircolare c = (ProgressBarCircolare)d;
            c.AddPathToCanvas();
        }
        private static void OnTimeIsVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProgressBarCircolare c = (ProgressBarCircolare)d;
            bool value = (bool)e.NewValue;
            c.OnTimeIsVisibleChanged(value);
        }
        private static void OnTimeBeginIsVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProgressBarCircolare c = (ProgressBarCircolare)d;
            bool value = (bool)e.NewValue;
            c.OnTimeBeginIsVisibleChanged(value);
        }
        private static void OnTimeEndIsVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProgressBarCircolare c = (ProgressBarCircolare)d;
            bool value = (bool)e.NewValue;
            c.OnTimeEndIsVisibleChanged(value);
        }

        private void OnTimeIsVisibleChanged(bool value)
        {
            // The percentage and time texts are mutually exclusive: exactly one of them is
            // visible.
            txtPerc.Visibility = !value ? Visibility.Visible : Visibility.Collapsed;
            txtTime.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
        }
        private void OnTimeBeginIsVisibleChanged(bool value)
        {
            tstart.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
        }
        private void OnTimeEndIsVisibleChanged(bool value)
        {
            // The end label and its companion element tdesend are shown and hidden together.
            tdesend.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            tend.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
        }
        private void OnFillChanged(Brush value)
        {
            RealFill = value;
        }

        /// <summary>
        /// Animates Valore from its current value to the target over 0.5 s, accelerating for the
        /// first half. With the default FillBehavior the animation keeps holding its end value, so
        /// a later direct assignment to Valore stays hidden behind it until another AnimaValore
        /// call.
        /// </summary>
        public void AnimaValore(double valore)
        {
            Storyboard storyboard = new Storyboard();
            DoubleAnimation animatevalue = new DoubleAnimation();
            animatevalue.Duration = TimeSpan.FromSeconds(0.5);
            animatevalue.From = Valore;
            animatevalue.AccelerationRatio = 0.5;
            animatevalue.To = valore;
            Storyboard.SetTargetProperty(animatevalue, new PropertyPath(ProgressBarCircolare.ValoreProperty));
            storyboard.Children.Add(animatevalue);
            this.BeginStoryboard(storyboard);
        }

        private void ComputeViewModelProperties()
        {
            // Compute ViewModel properties.
            this.InvalidateMeasure();
            // Forcing a layout pass makes ActualWidth and ActualHeight current before the centre
            // is taken from them.
            this.InvalidateArrange();
            this.UpdateLayout();

            // Whole quotient by 60, then the remainder padded to two digits, e.g. Valore 135 gives
            // "2h:15'".
            this.TimeStart = ((int)(this.Valore / 60d)).ToString() + "h:" + ((int)(this.Valore % 60)).ToString().PadLeft(2, '0') + "'";
            // The same format for what is left up to Maximum, e.g. Maximum 180 and Valore 135
            // leave 45, giving "0h:45'".
            this.TimeEnd = ((int)((this.Maximum - this.Valore) / 60)).ToString() + "h:" + ((int)((this.Maximum - this.Valore) % 60)).ToString().PadLeft(2, '0') + "'";
            // Linear map onto degrees, e.g. Minimum 0, Maximum 180 and Valore 135 give 270. A
            // Valore above Maximum yields more than 360, which ConstructPath draws as a full ring.
            this.Angle = (this.Valore - this.Minimum) * 360d / (this.Maximum - this.Minimum);
            // The centre comes from the actual size rather than Diametro, so in a non-square
            // control the ring stays centred along the longer side.
            this.CentreX = this.ActualWidth / 2d;
            this.CentreY = this.ActualHeight / 2d;
            this.Radius = this.Diametro / 2d;
            // This simplifies to Radius minus SpessoreBordo, e.g. Diametro 100 and thickness 10
            // give Radius 50 and InnerRadius 40.
            this.InnerRadius = this.Radius * (this.Diametro - 2d * this.SpessoreBordo) / this.Diametro;
            // Angle 270 gives 0.75.
            this.Percentuale = (this.Angle / 360d);
        }

        private void AddPathToCanvas()
        {
            // Clearing first keeps exactly one Path on the canvas, which UserControl_SizeChanged
            // relies on when it checks for children.
            this.cvs.Children.Clear();
            // The percent format multiplies by 100 and uses the current culture, e.g. 0.75 gives
            // "75%" and 0.33333 gives "33.33%".
            string tt = (this.Angle / 360d).ToString("#0.##%");
            Path path = ConstructPath();
            ToolTipService.SetToolTip(path, tt);
            this.cvs.Children.Add(path);
        }
        /// <summary>
        /// Subtracting 90 puts 0 degrees at the top, and because WPF's y axis points down, growing
        /// angles turn clockwise: angle 0 with radius 50 gives about (0, -50), and angle 90 gives
        /// (50, 0). The result is relative to the origin; callers offset it by the centre.
        /// </summary>
        private Point ComputeCartesianCoordinate(double angle, double radius)
        {
            // convert to radians
            double angleRad = (Math.PI / 180.0) * (angle - 90);

            double x = radius * Math.Cos(angleRad);
            double y = radius * Math.Sin(angleRad);

            return new Point(x, y);
        }
        private Path ConstructPath()
        {
            // An arc whose start and end coincide draws nothing, so a full turn is built from two
            // concentric ellipses, and EvenOdd turns the inner one into a hole.
            if (this.Angle >= 360)
            {
                return new Path
                {
                    Fill = this.RealFill,
                    Stroke = this.Foreground,
                    StrokeThickness = 1d,
                    Data = new GeometryGroup
                    {
                        FillRule = FillRule.EvenOdd,
                        Children = new GeometryCollection
                        {
                            new EllipseGeometry
                            {
                                Center = new Point(this.CentreX, this.CentreY),
                                RadiusX = this.Radius,
                                RadiusY = this.Radius
                            },
                            new EllipseGeometry
                            {
                                Center = new Point(this.CentreX, this.CentreY),
                                RadiusX =  this.InnerRadius,
                                RadiusY =  this.InnerRadius
                            }
                        }
                    }
                };
            }
            else
            {
                // Each endpoint is measured from RotationAngle and then shifted to the centre; the
                // end points sit Angle degrees further on.
                Point startInner = ComputeCartesianCoordinate(this.RotationAngle, this.InnerRadius);
                startInner.Offset(this.CentreX, this.CentreY);

                Point endInner = ComputeCartesianCoordinate(this.RotationAngle + this.Angle, this.InnerRadius);
                endInner.Offset(this.CentreX, this.CentreY);

                Point startOuter = ComputeCartesianCoordinate(this.RotationAngle, this.Radius);
                startOuter.Offset(this.CentreX, this.CentreY);

                Point endOuter = ComputeCartesianCoordinate(this.RotationAngle + this.Angle, this.Radius);
                endOuter.Offset(this.CentreX, this.CentreY);

                // The two endpoints alone fit two possible arcs, so sweeps over 180 degrees must
                // ask for the large one, e.g. Angle 270 sets it.
                bool greaterThan180 = this.Angle > 180;

                // Both arcs are circles, so each radius serves as both the X and Y size.
                Size outerSize = new Size(this.Radius, this.Radius);
                Size innerSize = new Size(this.InnerRadius, this.InnerRadius);

                // The outline runs inner start, outer start, clockwise along the outer edge, down
                // to the inner end, and counterclockwise back, enclosing the band. With Angle 0
                // both arcs have zero length and only the radial line is stroked.
                PathFigure figure = new PathFigure
                {
                    StartPoint = startInner,
                    Segments = new PathSegmentCollection
                    {
                        // Line from the inner start to the outer start
                        new LineSegment { Point = startOuter },
                        // Arc from the outer start to the position of the point rotated by Angle
                        new ArcSegment { 
                            Point = endOuter,
                            Size = outerSize, 
                            IsLargeArc = greaterThan180, 
                            SweepDirection = SweepDirection.Clockwise
                        },       
                        // Line from the outer end to the inner end
                        new LineSegment { Point = endInner }, 
                        // Arc from inner end back to the inner start
                        new ArcSegment { 
                            Point = startInner, 
                            Size = innerSize, 
                            IsLargeArc = greaterThan180,
                            SweepDirection = SweepDirection.Counterclockwise
                        }       
                    }
                };

                // The fill comes from RealFill and the outline from the control's Foreground, one
                // unit wide.
                return new Path
                {
                    Fill = this.RealFill,
                    Stroke = this.Foreground,
                    StrokeThickness = 1d,
                    Data = new PathGeometry
                    {
                        Figures = new PathFigureCollection { figure }
                    }
                };
            }
        }

        /// <summary>
        /// InitializeComponent must run first so the named elements exist; the visibility and fill
        /// handlers are then applied to the default values, which raise no change callbacks.
        /// </summary>
        public ProgressBarCircolare()
        {
            // The named elements txtPerc, tstart, tend and cvs exist only after this call.
            InitializeComponent();

            this.OnTimeIsVisibleChanged(TimeIsVisible);
            this.OnTimeBeginIsVisibleChanged(TimeBeginIsVisible);
            this.OnTimeEndIsVisibleChanged(TimeEndIsVisible);
            this.OnFillChanged(Fill);

            // This replaces any inherited DataContext, so bindings placed on the control from
            // outside also resolve against the control itself.
            this.DataContext = this;
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The ring uses the shorter side, e.g. a 200 by 120 control gives Diametro 120.
            this.Diametro = Math.Min(this.ActualHeight, this.ActualWidth);
            // Nothing is drawn on resize until a Valore change has put the first path on the
            // canvas.
            if (this.cvs.Children.Count > 0)
            {
                ComputeViewModelProperties();
                AddPathToCanvas();
            }
        }
    }
}
