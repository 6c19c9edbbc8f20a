/*
 * A WPF user control that lets the user pick or build a gradient brush and hands the result to its
 * host through OnBrushChanged. The GradientViewModel set as DataContext in the constructor holds
 * the current gradient type, the photo and the saved mask list, and handlers reach it by casting
 * DataContext. Brushes arrive by two paths: clicks on swatch Borders, and changes from gbar, which
 * pass through ChangeBrush so a linear brush becomes radial when the type is Radial. The swatch
 * loaders fill wrapGradient with Borders built in code, and SalvaClick adds gbar's brush to the
 * mask list and rewrites gradients.xml.
 */
using System.Windows;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media;

namespace TorvoLin.MyUserControl
{
    public partial class GradientControl {

        /// <summary>
        /// DataContext is set here, before any handler casts it to GradientViewModel; gbar can only
        /// be subscribed after InitializeComponent has created it from XAML.
        /// </summary>
        public GradientControl() {
            InitializeComponent();
            DataContext = new GradientViewModel();
            gbar.OnBrushChanged += gbar_OnBrushChanged;
        }

        /// <summary>
        /// Write-only: the image is passed to the view model and not kept here, and the cast throws
        /// if DataContext has been replaced by another type.
        /// </summary>
        public System.Windows.Media.ImageSource PathFoto { 
            set {
                ((GradientViewModel)this.DataContext).PathFoto = value; 
            } 
        }

        /// <summary>
        /// gbar's changes go through ChangeBrush rather than straight to OnBrushChanged, so the
        /// Radial conversion is applied before the host sees the brush.
        /// </summary>
        void gbar_OnBrushChanged(Brush Result){
            ChangeBrush(Result);
        }

        /// <summary>
        /// Null while nobody subscribes, which is why every place that raises it checks for null
        /// first.
        /// </summary>
        public event BrushChangedDelegate OnBrushChanged;

        #region loadgradient
        /// <summary>
        /// Adds twelve swatches: i takes 15, 30, 45, 60, 75 and 90 (105 ends the loop, so 100 is
        /// never used) in a pass fading downward, then the same six fading upward. For i = 45 the
        /// transparent stop sits at offset 0.45 and the label reads 55% (1 − 0.45 formatted with
        /// P0, in the current culture).
        /// </summary>
        private void loadStandardLinearGradientVerticale() {
            for (int i = 15; i <= 100; i += 15) {

                LinearGradientBrush lg = new LinearGradientBrush();
                lg.StartPoint = new Point(0.5, 0);
                lg.EndPoint = new Point(0.5, 1);

                GradientStopCollection gsc = new GradientStopCollection();
                gsc.Add(new GradientStop { Color = System.Windows.Media.Colors.Black, Offset = 0 });
                // Dividing by 100.0 keeps the offset fractional; integer i / 100 would be 0 for
                // every i in the loop.
                gsc.Add(new GradientStop { Color = System.Windows.Media.Colors.Transparent, Offset = i / 100.0 });
                lg.GradientStops = gsc;

                Border brd = new Border {
                    CornerRadius = new CornerRadius(5),
                    BorderThickness = new Thickness(1),
                    BorderBrush = System.Windows.Media.Brushes.Black,
                    Width = 50,
                    Height = 50,
                    Background = lg,
                    Margin = new Thickness(2)
                };
                TextBlock txt = new TextBlock {
                    Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(88, 0, 0, 0)),
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                    VerticalAlignment = System.Windows.VerticalAlignment.Center,
                    Foreground = System.Windows.Media.Brushes.White,
                    Text = (1- (i / 100.0)).ToString("P0")
                };
                // All swatches share one handler, which reads the brush back from the clicked
                // Border.
                brd.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(brd_MouseLeftButtonDown);
                // Swatches are appended, not replacing old ones; loadGradient clears wrapGradient
                // before calling a loader.
                this.wrapGradient.Items.Add(brd);
                
            }

            // Same offsets with StartPoint and EndPoint swapped, so the black end sits at the
            // bottom.
            for (int i = 15; i <= 100; i += 15) {

                LinearGradientBrush lg = new LinearGradientBrush();
                lg.StartPoint = new Point(0.5, 1);
                lg.EndPoint = new Point(0.5, 0);

                GradientStopCollection gsc = new GradientStopCollection();
                gsc.Add(new GradientStop { Color = System.Windows.Media.Colors.Black, Offset = 0 });
                gsc.Add(new GradientStop { Color = System.Windows.Media.Colors.Transparent, Offset = i / 100.0 });
                lg.GradientStops = gsc;

                Border brd = new Border {
                    CornerRadius = new CornerRadius(5),
                    BorderThickness = new Thickness(1),
                    BorderBrush = System.Windows.Media.Brushes.Black,
                    Width = 50,
                    Height = 50,
                    Background = lg,
                    Margin = new Thickness(2)
                };
                TextBlock txt = new TextBlock {
                    Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(88, 0, 0, 0)),
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                    VerticalAlignment = System.Windows.VerticalAlignment.Center,
                    Foreground = System.Windows.Media.Brushes.White,
                    Text = (1- (i / 100.0)).ToString("P0")
                };
                brd.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(brd_MouseLeftButtonDown);
                this.wrapGradient.Items.Add(brd);

            }
        }

        /// <summary>
        /// The sender is cast to Border, so this handler may only be attached to Border elements or
        /// the cast throws.
        /// </summary>
        void brd_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            if (OnBrushChanged != null) {
                // Template Borders carry a Gradiente as DataContext; code-built swatches give their
                // Background. The host is told only if something has subscribed.
                Gradiente grad = ((Border)sender).DataContext as Gradiente;
                if (grad != null)
                    OnBrushChanged(grad.Brush);
                else
                    OnBrushChanged(((Border)sender).Background);
            }
        }
        /// <summary>
        /// Horizontal counterpart of the vertical loader: six swatches black on the left, then six
        /// black on the right, with the same 15–90 offsets and labels.
        /// </summary>
        private void loadStandardLinearGradientHorizzontale() {
            for (int i = 15; i <= 100; i += 15) {

                LinearGradientBrush lg = new LinearGradientBrush();
                lg.StartPoint = new Point(0, 0.5);
                lg.EndPoint = new Point(1, 0.5);

                GradientStopCollection gsc = new GradientStopCollection();
                gsc.Add(new GradientStop { Color = System.Windows.Media.Colors.Black, Offset = 0 });
                gsc.Add(new GradientStop { Color = System.Windows.Media.Colors.Transparent, Offset = i / 100.0 });
                lg.GradientStops = gsc;

                Border brd = new Border {
                    CornerRadius = new CornerRadius(5),
                    BorderThickness = new Thickness(1),
                    BorderBrush = System.Windows.Media.Brushes.Black,
                    Width = 50,
                    Height = 50,
                    Background = lg,
                    Margin = new Thickness(2)
                };
                TextBlock txt = new TextBlock {
                    Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(88, 0, 0, 0)),
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                    VerticalAlignment = System.Windows.VerticalAlignment.Center,
                    Foreground = System.Windows.Media.Brushes.White,
                    Text = (1 - (i / 100.0)).ToString("P0")
                };
                brd.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(brd_MouseLeftButtonDown);
                this.wrapGradient.Items.Add(brd);
            }

            for (int i = 15; i <= 100; i += 15) {

                LinearGradientBrush lg = new LinearGradientBrush();
                lg.StartPoint = new Point(1, 0.5);
                lg.EndPoint = new Point(0, 0.5);

                GradientStopCollection gsc = new GradientStopCollection();
                gsc.Add(new GradientStop { Color = System.Windows.Media.Colors.Black, Offset = 0 });
                gsc.Add(new GradientStop { Color = System.Windows.Media.Colors.Transparent, Offset = i / 100.0 });
                lg.GradientStops = gsc;

                Border brd = new Border {
                    CornerRadius = new CornerRadius(5),
                    BorderThickness = new Thickness(1),
                    BorderBrush = System.Windows.Media.Brushes.Black,
                    Width = 50,
                    Height = 50,
                    Background = lg,
                    Margin = new Thickness(2)
                };
                TextBlock txt = new TextBlock {
                    Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(88, 0, 0, 0)),
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                    VerticalAlignment = System.Windows.VerticalAlignment.Center,
                    Foreground = System.Windows.Media.Brushes.White,
                    Text = (1 - (i / 100.0)).ToString("P0")
                };
                brd.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(brd_MouseLeftButtonDown);
                this.wrapGradient.Items.Add(brd);
            }
        }

        #endregion

        #region imgaddeffect


        /// <summary>
        /// 0 loads the vertical set and 1 the horizontal set; any other value leaves the list
        /// empty, because it was already cleared.
        /// </summary>
        private void loadGradient(int type) {
            this.wrapGradient.Items.Clear();

            switch (type) {
                case 0:
                    loadStandardLinearGradientVerticale();

                    break;

                case 1:

                    loadStandardLinearGradientHorizzontale();

                    break;
            }
        }
        #endregion

        /// <summary>
        /// The button's Tag comes from XAML as the string "0", "1" or "2" and is replaced by the
        /// matching GradientType. On later clicks Tag.ToString() gives the enum name, so no check
        /// matches and the stored enum is unboxed directly. Any other Tag makes the cast throw.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e) {

            if (((FrameworkElement)sender).Tag.ToString() == "0")
                ((FrameworkElement)sender).Tag = GradientType.Vertical;

            if (((FrameworkElement)sender).Tag.ToString() == "1")
                ((FrameworkElement)sender).Tag = GradientType.Horizontal;

            if (((FrameworkElement)sender).Tag.ToString() == "2")
                ((FrameworkElement)sender).Tag = GradientType.Angle;

            ((GradientViewModel)this.DataContext).CurrentGradientType = (GradientType)((FrameworkElement)sender).Tag;

            // Each type sets the caption, both angle controls (45 for Angle, 0 for Horizontal, 90
            // for Vertical) and whether the angle panel shows; only Angle shows it.
            switch (((GradientViewModel)this.DataContext).CurrentGradientType) {

                case GradientType.Angle:
                    txtTipoGradiente.Text = "con Angolo";
                    ucAngle.Angle = 45;
                    gbar.Angle = 45;
                    stAngle.Visibility = Visibility.Visible;
                    break;

                case GradientType.Horizontal:
                    txtTipoGradiente.Text = "Orizzontale";
                    ucAngle.Angle = 0;
                    gbar.Angle = 0;
                    stAngle.Visibility = Visibility.Hidden;
                    break;



                case GradientType.Vertical:
                    txtTipoGradiente.Text = "Verticale";
                    ucAngle.Angle = 90;
                    gbar.Angle = 90;
                    stAngle.Visibility = Visibility.Hidden;
                    break;
            }

        }

        /// <summary>
        /// The link's own text is the toggle state. Setting IsDemo to false before true makes it
        /// change even when it was already true.
        /// </summary>
        private void TextBlock_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            if (((TextBlock)sender).Text == "Come funziona?") {
                gTutorial.IsDemo = false;
                gTutorial.IsDemo = true;
                bTutorial.Visibility = Visibility.Visible;
                ((TextBlock)sender).Text = "Chiudi";
            } else {
                bTutorial.Visibility = Visibility.Collapsed;
                ((TextBlock)sender).Text = "Come funziona?";
            }
        }

        /// <summary>
        /// Only on the second tab, and only while gbar has no brush, is a starting two-point mask
        /// added, so coming back to the tab keeps a brush already being edited.
        /// </summary>
        private void TabControl_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
            if (((System.Windows.Controls.TabControl)sender).SelectedIndex == 1) {
                if (gbar.SelectedBrush == null) {
                    gbar.AddTwoPointMask(266);
                }
            }
        }

        /// <summary>
        /// Angles are folded below 180 for gbar: 200 becomes 20, 180 becomes 0, 90 stays 90.
        /// </summary>
        private void ucAngle_AngleChanged(object sender, double AngleValue) {
           gbar.Angle = AngleValue < 180 ? AngleValue : AngleValue - 180;
        }

        /// <summary>
        /// The cast requires gbar to hold a LinearGradientBrush; the mask is added with an empty
        /// name.
        /// </summary>
        private void SalvaClick(object sender, RoutedEventArgs e) {
            LinearGradientBrush lgBrush = (LinearGradientBrush)gbar.SelectedBrush;

            ((GradientViewModel)this.DataContext).GradientMasksList.Add(new GradientMask("", lgBrush));
            // The folder is created if missing, so Serialize has somewhere to write; each save
            // rewrites the whole list, not just the new mask.
            if (!Directory.Exists(CommonData.ZentazoPath.GradientPathGen)) {
                Directory.CreateDirectory(CommonData.ZentazoPath.GradientPathGen);

            }
            ((GradientViewModel)this.DataContext).GradientMasksList.Serialize(System.IO.Path.Combine(CommonData.ZentazoPath.GradientPathGen, "gradients.xml"));
        }

        /// <summary>
        /// Index 0 is the linear mode: its type buttons and help link show, the points panel hides,
        /// and the type is restored from the checked toggle. The checks run in order, so if several
        /// are checked the last one (Angle) wins, and a null IsChecked makes .Value throw. Any
        /// other index switches to Radial.
        /// </summary>
        private void showGradienti(int index) {
            if (index == 0) {
                grlintype.Visibility = Visibility.Visible;
                cmfun.Visibility = Visibility.Visible;
                stPoints.Visibility = Visibility.Collapsed;

                if (tgv.IsChecked.Value)
                    ((GradientViewModel)this.DataContext).CurrentGradientType = GradientType.Vertical;
                if (tgo.IsChecked.Value)
                    ((GradientViewModel)this.DataContext).CurrentGradientType = GradientType.Horizontal;
                if (tga.IsChecked.Value)
                    ((GradientViewModel)this.DataContext).CurrentGradientType = GradientType.Angle;
            }else{
                stPoints.Visibility = Visibility.Visible;
                cmfun.Visibility = Visibility.Collapsed;
                grlintype.Visibility = Visibility.Collapsed;
                ((GradientViewModel)this.DataContext).CurrentGradientType = GradientType.Radial;
            }
        }

      
        /// <summary>
        /// SelectionChanged can fire before the control has loaded; the guard skips those calls.
        /// </summary>
        private void tipoGradiente_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (this.IsLoaded) {
                showGradienti(tipoGradiente.SelectedIndex);
            }
        }

        /// <summary>
        /// Moving the origin slider rebuilds the brush from gbar's current one, so the new origin
        /// is applied at once.
        /// </summary>
        private void xorigin_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
            if (this.IsLoaded) {
                ChangeBrush(gbar.SelectedBrush);
            }
        }

        /// <summary>
        /// In Radial mode a RadialGradientBrush is made from the stops of the incoming brush, which
        /// must then be a LinearGradientBrush or the cast throws. Its origin and radii come from
        /// the four sliders, and the labels show them to one decimal, e.g. xorigin 0.5 and yorigin
        /// 0.25 give "Origine (0.5;0.3)" (decimal separator per culture). In the other modes the
        /// brush passes through unchanged.
        /// </summary>
        private void ChangeBrush(Brush brush) {
            Brush result;

            if (((GradientViewModel)this.DataContext).CurrentGradientType == GradientType.Radial) {
                orig.Text = "Origine (" + xorigin.Value.ToString("N1") + ";" + yorigin.Value.ToString("N1") + ")";
                ray.Text = "Raggio (" + xray.Value.ToString("N1") + ";" + yray.Value.ToString("N1") + ")";
                result = new RadialGradientBrush(((LinearGradientBrush)brush).GradientStops) { GradientOrigin = new Point(xorigin.Value, yorigin.Value), RadiusX = xray.Value, RadiusY = yray.Value};
            } else
                result = brush;


            if (OnBrushChanged != null) {
                OnBrushChanged(result);
            }
        }

        /// <summary>
        /// The signature OnBrushChanged handlers must match; they get the final brush, radial or
        /// not.
        /// </summary>
        public delegate void BrushChangedDelegate(Brush Result);

    }
}
