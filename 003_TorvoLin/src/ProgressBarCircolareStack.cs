/*
 * Draws a ring-shaped progress arc on the canvas `cvs` and shows Italian "hours and minutes" texts
 * for elapsed and remaining time. Setting Valore, directly or through the storyboard in
 * AnimaValore, runs ComputeViewModelProperties, which derives the time strings and the geometry
 * (Angle, centre, radii), and then AddPathToCanvas, which replaces the canvas content with one
 * Path built from those values. The geometry values are plain CLR properties that raise
 * PropertyChanged, and DataContext is the control itself. A size change updates Diametro and
 * redraws only once a path already exists. The visibility properties show or hide named elements
 * in the markup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Shapes;

namespace TorvoLin
{
    /// <summary>
    /// Logica di interazione per ProgressBarCircolareStack.xaml
    /// </summary>
    public partial class ProgressBarCircolareStack : UserControl, INotifyPropertyChanged
    {

        /// <summary>
        /// Sweep of the arc in degrees, derived from where Valore lies between Minimum and Maximum;
        /// 360 or more draws a full ring.
        /// </summary>
        private double _angle;
        /// <summary>
        /// Copy of the Fill brush, kept by OnFillChanged and the constructor; ConstructPath paints
        /// with this field rather than reading Fill.
        /// </summary>
        private Brush RealFill;
        private double _centreX;
        private double _centreY;
        private double _radius;
        private double _innerRadius;

        /// <summary>
        /// Not public and registered without metadata, so it starts at 0. UserControl_SizeChanged
        /// sets it to the smaller of the actual width and height.
        /// </summary>
        static DependencyProperty DiametroProperty = DependencyProperty.Register("Diametro", typeof(double), typeof(ProgressBarCircolareStack));

        private double Diametro
        {
            get { return (double)GetValue(DiametroProperty); }
            set { SetValue(DiametroProperty, value); }
        }

        /// <summary>
        /// Ring thickness, used for InnerRadius and, through the callback, for the margin of the
        /// `inner` element.
        /// </summary>
        public static DependencyProperty SpessoreBordoProperty = DependencyProperty.Register("SpessoreBordo", typeof(double), typeof(ProgressBarCircolareStack), new PropertyMetadata(default(double), OnSpessoreBordoChanged));

        public double SpessoreBordo
        {
            get { return (double)GetValue(SpessoreBordoProperty); }
            set { SetValue(SpessoreBordoProperty, value); }
        }

        static void OnSpessoreBordoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var progessBarCircolarestack = (ProgressBarCircolareStack)d;
            var SpessoreBordo = (double)e.NewValue;
            progessBarCircolarestack.OnSpessoreBordoChanged(SpessoreBordo);
        }

        public static DependencyProperty Testo1Property = DependencyProperty.Register("Testo1", typeof(string), typeof(ProgressBarCircolareStack), new PropertyMetadata(""));

        public string Testo1
        {
            get { return (string)GetValue(Testo1Property); }
            set { SetValue(Testo1Property, value); }
        }

        public static DependencyProperty Testo2Property = DependencyProperty.Register("Testo2", typeof(string), typeof(ProgressBarCircolareStack), new PropertyMetadata(""));

        public string Testo2
        {
            get { return (string)GetValue(Testo2Property); }
            set { SetValue(Testo2Property, value); }
        }

        /// <summary>
        /// Written by ComputeViewModelProperties as a fraction (0.25 for a quarter turn). Its
        /// instance callback is empty.
        /// </summary>
        public static DependencyProperty PercentualeProperty = DependencyProperty.Register("Percentuale", typeof(double), typeof(ProgressBarCircolareStack), new PropertyMetadata(default(double), OnPercentualeChanged));

        public double Percentuale
        {
            get { return (double)GetValue(PercentualeProperty); }
            set { SetValue(PercentualeProperty, value); }
        }

        static void OnPercentualeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var progessBarCircolareStack = (ProgressBarCircolareStack)d;
            var Percentuale = (double)e.NewValue;
            progessBarCircolareStack.OnPercentualeChanged(Percentuale);
        }

        /// <summary>
        /// Defaults to false, but callbacks do not fire for defaults, so the constructor applies
        /// the initial state.
        /// </summary>
        public static DependencyProperty TimeIsVisibleProperty = DependencyProperty.Register("TimeIsVisible", typeof(bool), typeof(ProgressBarCircolareStack), new PropertyMetadata(default(bool), OnTimeIsVisibleChanged));

        public bool TimeBeginIsVisible
        {
            get { return (bool)GetValue(TimeBeginIsVisibleProperty); }
            set { SetValue(TimeBeginIsVisibleProperty, value); }
        }

        /// <summary>
        /// Defaults to true, so `tstart` is shown until the property is set otherwise.
        /// </summary>
        public static DependencyProperty TimeBeginIsVisibleProperty = DependencyProperty.Register("TimeBeginIsVisible", typeof(bool), typeof(ProgressBarCircolareStack), new PropertyMetadata(true, OnTimeBeginIsVisibleChanged));

        public bool TimeEndIsVisible
        {
            get { return (bool)GetValue(TimeEndIsVisibleProperty); }
            set { SetValue(TimeEndIsVisibleProperty, value); }
        }

        public static DependencyProperty TimeEndIsVisibleProperty = DependencyProperty.Register("TimeEndIsVisible", typeof(bool), typeof(ProgressBarCircolareStack), new PropertyMetadata(true, OnTimeEndIsVisibleChanged));
        

        public bool TimeIsVisible
        {
            get { return (bool)GetValue(TimeIsVisibleProperty); }
            set { SetValue(TimeIsVisibleProperty, value); }
        }

        private static void OnTimeIsVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var progessBarCircolarestack = (ProgressBarCircolareStack)d;
            var TimeIsVisible = (bool)e.NewValue;
            progessBarCircolarestack.OnTimeIsVisibleChanged(TimeIsVisible);
        }

        private static void OnTimeBeginIsVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var progessBarCircolarestack = (ProgressBarCircolareStack)d;
            var TimeBeginIsVisible = (bool)e.NewValue;
            progessBarCircolarestack.OnTimeBeginIsVisibleChanged(TimeBeginIsVisible);
        }
        private static void OnTimeEndIsVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var progessBarCircolarestack = (ProgressBarCircolareStack)d;
            var TimeEndIsVisible = (bool)e.NewValue;
            progessBarCircolarestack.OnTimeEndIsVisibleChanged(TimeEndIsVisible);
        }
        /// <summary>
        /// The "00:00:00" default holds only until the first Valore change, which overwrites it
        /// with text such as "2 ore e 05 minuti".
        /// </summary>
        public static DependencyProperty TimeStartProperty = DependencyProperty.Register("TimeStart", typeof(string), typeof(ProgressBarCircolareStack), new PropertyMetadata("00:00:00"));

        public string TimeStart
        {
            get { return (string)GetValue(TimeStartProperty); }
            set { SetValue(TimeStartProperty, value); }
        }

        public static DependencyProperty TimeEndProperty = DependencyProperty.Register("TimeEnd", typeof(string), typeof(ProgressBarCircolareStack), new PropertyMetadata("00:00:00"));

        public string TimeEnd
        {
            get { return (string)GetValue(TimeEndProperty); }
            set { SetValue(TimeEndProperty, value); }
        }

        

        /// <summary>
        /// Interpreted as minutes by ComputeViewModelProperties. The default of -1 means a first
        /// assignment of 0 is still a change, so the callback runs and the ring is drawn.
        /// </summary>
        public static DependencyProperty ValoreProperty = DependencyProperty.Register("Valore", typeof(double), typeof(ProgressBarCircolareStack), new PropertyMetadata(-1d, OnValoreChanged));

        public double Valore
        {
            get { return (double)GetValue(ValoreProperty); }
            set { SetValue(ValoreProperty, value); }
        }

        /// <summary>
        /// Angle divides by Maximum minus Minimum, so the two must differ before Valore is set;
        /// both default to 0.
        /// </summary>
        public static DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(double), typeof(ProgressBarCircolareStack));

        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public static DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(double), typeof(ProgressBarCircolareStack));

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public static DependencyProperty FillProperty = DependencyProperty.Register("Fill", typeof(Brush), typeof(ProgressBarCircolareStack), new PropertyMetadata(new SolidColorBrush(Colors.Black), OnFillChanged));

        public Brush Fill
        {
            get { return (Brush)GetValue(FillProperty); }
            set { SetValue(FillProperty, value); }
        }

        private static void OnFillChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProgressBarCircolareStack progressBar = (ProgressBarCircolareStack)d;
            Brush fill = (Brush)e.NewValue;
            progressBar.OnFillChanged(fill);
        }

        private static void OnValoreChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProgressBarCircolareStack progressBar = (ProgressBarCircolareStack)d;
            double valore = (double)e.NewValue;
            progressBar.OnValoreChanged(valore);
        }

        /// <summary>
        /// Start offset of the arc in degrees, clockwise from the top. A change only redraws with
        /// the Angle and radii already computed.
        /// </summary>
        public static readonly DependencyProperty RotationAngleProperty = DependencyProperty.Register("RotationAngle", typeof(double), typeof(ProgressBarCircolareStack), new PropertyMetadata(OnDependencyPropertyChanged));

        public double RotationAngle
        {
            get { return (double)GetValue(RotationAngleProperty); }
            set { SetValue(RotationAngleProperty, value); }
        }

        /// <summary>
        /// Radius and the following geometry properties notify through INotifyPropertyChanged, so
        /// bindings on the control itself (DataContext = this) see every recomputation.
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
        protected void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }

        /// <summary>
        /// One storyboard reused by every AnimaValore call; its children are cleared each time, so
        /// only the latest animation is kept.
        /// </summary>
        private Storyboard sb = new Storyboard();

        #region  OnXXXChanged event
        private void OnPercentualeChanged(Double value)
        {
        }
        /// <summary>
        /// The margin is one less than the thickness, e.g. SpessoreBordo 10 gives a margin of 9 on
        /// every side.
        /// </summary>
        private void OnSpessoreBordoChanged(Double value)
        {
            inner.Margin = new System.Windows.Thickness(value - 1);
        }

        /// <summary>
        /// The order matters: AddPathToCanvas reads Angle, CentreX/Y and the radii, which must be
        /// recomputed first.
        /// </summary>
        private void OnValoreChanged(double value)
        {
            ComputeViewModelProperties();
            AddPathToCanvas();
        }

        /// <summary>
        /// The two elements are mutually exclusive: true shows `txtTime` and hides `tcompleted`,
        /// false does the opposite.
        /// </summary>
        private void OnTimeIsVisibleChanged(bool value)
        {
            tcompleted.Visibility = value == false ? Visibility.Visible : Visibility.Collapsed;
            txtTime.Visibility = value == true ? Visibility.Visible : Visibility.Collapsed;
        }
        private void OnTimeBeginIsVisibleChanged(bool value)
        {
            tstart.Visibility = (value == true) ? Visibility.Visible : Visibility.Collapsed;
        }
        private void OnTimeEndIsVisibleChanged(bool value)
        {

            tdesend.Visibility = (value == true ) ? Visibility.Visible : Visibility.Collapsed;
            tend.Visibility = (value == true) ? Visibility.Visible : Visibility.Collapsed;
        }
        private void OnFillChanged(Brush value)
        {
            RealFill = value;
        }

        #endregion 
        #region Animation

        /// <summary>
        /// Animates Valore from 0 to the target over half a second, accelerating through the first
        /// half. Each animated step fires OnValoreChanged and redraws the ring.
        /// </summary>
        public void AnimaValore(double valore)
        {
            sb.Children.Clear();

            DoubleAnimation d = new DoubleAnimation();

            d.Duration = TimeSpan.FromSeconds(.5);
            d.From = 0;
            d.AccelerationRatio = .5;
            d.To = valore;

            Storyboard.SetTargetProperty(d, new PropertyPath("Valore"));

            sb.Children.Add(d);

            if (valore == 0)
            {
                // An animated value overrides a local value, so the running storyboard is removed
                // before Valore is set to 0 directly. The 0-to-0 storyboard then starts as well.
                sb.Remove();
                Valore = 0;
            }

            this.BeginStoryboard(sb);
        }
        #endregion
        #region Helper methods
        private void ComputeViewModelProperties()
        {
            // Forces a layout pass so ActualWidth and ActualHeight are current before CentreX and
            // CentreY are taken from them.
            this.InvalidateMeasure();
            this.InvalidateArrange();
            this.UpdateLayout();

            
            // Valore 125 gives h 2 and m 5, hence "2 ore e 05 minuti". Valore 60 gives "1 ora "
            // with no minutes part, and Valore 5 gives "05 minuti".
            int h = (int)(Valore / 60);
            int m = (int)(Valore) % 60;
            TimeStart = h > 0 ? h.ToString() + (h > 1 ? " ore " : " ora ") : "";
            if (TimeStart != "" && m > 0)
            {
                TimeStart = TimeStart + " e " + m.ToString().PadLeft(2, '0') + " minuti";
            }
            else if (TimeStart == "")
            {
                TimeStart = m.ToString().PadLeft(2, '0') + " minuti";
            }
            // Remaining minutes are Maximum minus Valore. With Maximum 180 and Valore 125 that is
            // 55: h 0, m 55, label "mancano" and text "55 minuti al termine". Exactly 1 hour or at
            // most 1 minute keeps the singular "manca".
            h = (int)((Maximum - Valore) / 60);
            m = (int)(Maximum - Valore) % 60;
            tdesend.Text = "manca";
            if (h > 1 ||(h==0 && m>1))
            {
                tdesend.Text = "mancano";
            }
            TimeEnd = h > 0 ? h.ToString() + " ore " : "";
            if (TimeEnd != "" && m > 0)
            {
                TimeEnd = TimeEnd + " e " + m.ToString().PadLeft(2, '0') + " minuti";
            }
            else if (TimeEnd == "")
            {
                TimeEnd = m.ToString().PadLeft(2, '0') + " minuti";
            }
            if (TimeEnd !="")
            {
                TimeEnd = TimeEnd + " al termine";
            }

           


            // With Minimum 0, Maximum 180 and Valore 45 the angle is 90, so Percentuale is 0.25.
            Angle = (Valore - Minimum) * 360 / (Maximum - Minimum);
            CentreX = this.ActualWidth / 2;
            CentreY = this.ActualHeight / 2;
            // InnerRadius works out to Radius minus SpessoreBordo: Diametro 200 and thickness 20
            // give Radius 100 and InnerRadius 80.
            Radius = Diametro / 2;
            InnerRadius = Radius * (Diametro - (2 * SpessoreBordo)) / Diametro;
            Percentuale = Angle / 360;
        }

        /// <summary>
        /// Use this method to add a new path to the Canvas and add the necessary tooltip
        /// </summary>
        private void AddPathToCanvas()
        {
            // Clearing first keeps exactly one path on the canvas.
            cvs.Children.Clear();
            // The "#0.##%" format multiplies by 100, so an Angle of 90 shows "25%".
            var tt = (Angle / 360).ToString("#0.##%");
            var path = ConstructPath();
            ToolTipService.SetToolTip(path, tt);
            cvs.Children.Add(path);
        }

        /// <summary>
        /// This method computes the new position for a given angle and a radius. nasty trigonometry function to do the job in good way
        /// </summary>
        /// <param name="angle"></param>
        /// <param name="radius"></param>
        /// <returns></returns>
        private Point ComputeCartesianCoordinate(double angle, double radius)
        {
            // convert to radians
            double angleRad = (Math.PI / 180.0) * (angle - 90);

            //x = r cos(alfa)
            double x = radius * Math.Cos(angleRad);
            //y = r sin(alfa)
            double y = radius * Math.Sin(angleRad);

            // Subtracting 90 puts 0° at the top. Because WPF's y axis points down, growing angles
            // move clockwise: angle 90 with radius 10 gives (10, 0), and angle 0 gives (0, -10).
            // The point is relative to the origin, and callers offset it by the centre.
            return new Point(x, y);
        }

        private Path ConstructPath()
        {
            // An arc whose start and end coincide draws nothing, so a full turn is drawn as two
            // concentric ellipses. The EvenOdd rule leaves the inner disc unfilled.
            if (Angle >= 360)
            {
                return new Path
                {
                    Fill = RealFill,
                    Stroke = Foreground,
                    StrokeThickness = .5,
                    
                    Data = new GeometryGroup
                    {
                        FillRule = FillRule.EvenOdd,
                        Children = new GeometryCollection
                        {
                            new EllipseGeometry
                            {
                                Center = new Point(CentreX, CentreY),
                                RadiusX = Radius,
                                RadiusY = Radius
                            },
                            new EllipseGeometry
                            {
                                Center = new Point(CentreX, CentreY),
                                RadiusX = InnerRadius,
                                RadiusY = InnerRadius
                            }                            
                        }
                    }
                };
            }

            // All four corners are computed around the origin and then shifted by the control's
            // centre.
            var innerArcStart = ComputeCartesianCoordinate(RotationAngle, InnerRadius);
            innerArcStart.Offset(CentreX, CentreY);
            var innerArcEnd = ComputeCartesianCoordinate(RotationAngle + Angle, InnerRadius);
            innerArcEnd.Offset(CentreX, CentreY);

            var outerArcStart = ComputeCartesianCoordinate(RotationAngle, Radius);
            outerArcStart.Offset(CentreX, CentreY);
            var outerArcEnd = ComputeCartesianCoordinate(RotationAngle + Angle, Radius);
            outerArcEnd.Offset(CentreX, CentreY);

            // An ArcSegment between two points has a short and a long solution, so sweeps over
            // 180° must request the large one.
            var isLargeArc = Angle > 180.0;

            var outerArcSize = new Size(Radius, Radius);
            var innerArcSize = new Size(InnerRadius, InnerRadius);

            // Traces the band as one closed shape: out from the inner start to the outer start,
            // clockwise along the outer edge, in to the inner end, then counterclockwise back
            // along the inner edge. With RotationAngle 0 and Angle 90 it covers the top-right
            // quarter.
            var pf = new PathFigure
            {
                StartPoint = innerArcStart,
                Segments = new PathSegmentCollection
                {
                    new LineSegment
                    {
                        Point = outerArcStart
                    },

                    new ArcSegment
                    {
                        Point = outerArcEnd,
                        Size = outerArcSize,
                        IsLargeArc = isLargeArc,
                        SweepDirection = SweepDirection.Clockwise,
                        RotationAngle = 0
                    },

                    new LineSegment
                    {
                        Point = innerArcEnd
                    },

                    new ArcSegment
                    {
                        Point = innerArcStart,
                        Size = innerArcSize,
                        IsLargeArc = isLargeArc,
                        SweepDirection = SweepDirection.Counterclockwise,
                        RotationAngle = 0
                    },
                }
            };
            var geometry = new PathGeometry() { Figures = new PathFigureCollection() { pf } };

            return new Path
            {
                Fill = RealFill,
                Stroke = Foreground,
                StrokeThickness = .5,

                Data = geometry
            };
        }
        #endregion

        /// <summary>
        /// Redraws only. Angle and the radii are not recomputed here, so they reflect the last
        /// Valore or size change.
        /// </summary>
        private static void OnDependencyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProgressBarCircolareStack).AddPathToCanvas();
        }

        public ProgressBarCircolareStack()
        {
            InitializeComponent();

            // Change callbacks do not run for default values, so the initial visibility and fill are
            // applied here by hand.
            OnTimeIsVisibleChanged(TimeIsVisible);
            OnTimeBeginIsVisibleChanged(TimeBeginIsVisible);
            OnTimeEndIsVisibleChanged(TimeEndIsVisible);
            OnFillChanged(Fill);
            // Lets bindings in the markup resolve Radius, CentreX and the other properties on this
            // control.
            DataContext = this;
        }
        /// <summary>
        /// The smaller side becomes the diameter so the ring fits. Before anything has been drawn
        /// the canvas is empty and a resize does nothing.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Diametro = Math.Min(ActualHeight, ActualWidth);

            if (cvs.Children.Count > 0)
            {
                ComputeViewModelProperties();
                AddPathToCanvas();
            }
        }
       

       
    }
}
