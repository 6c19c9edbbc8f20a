/*
 * A WPF button-like user control that shows an icon, a title, a tooltip and a notification badge
 * in one of three prepared layouts. gMain is the vertical layout; gMainV or gMainVR is the
 * horizontal one, chosen by OrientationAlign. Most dependency properties have change callbacks
 * that copy their value straight into named XAML elements, so those elements follow a property
 * only when it actually changes, not when it keeps its default. A left-button release raises the
 * bubbling Click event. Disabling the control puts a shader effect on the icon borders and turns
 * hit testing off. Becoming visible animates the badge in when a notification is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace TorvoLin.MyUserControl
{
    /// <summary>
    /// Logica di interazione per mainbutton.xaml
    /// </summary>
    public partial class mainbutton : UserControl
    {
        #region "event dichiarazione"

        /// <summary>
        /// Click uses the plain RoutedEventArgs shape. It is raised from
        /// UserControl_MouseLeftButtonUp and bubbles up through the element tree, so ancestors can
        /// handle clicks from any number of these buttons.
        /// </summary>
        public delegate void RoutedEventClickHandler(object sender, RoutedEventArgs e);
        // Create a custom routed event by first registering a Windows Presentation Foundation (WPF) routed event.
        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent(
            "Click", RoutingStrategy.Bubble, typeof(RoutedEventClickHandler), typeof(mainbutton));


        // Provide CLR accessors for the event 
        public event RoutedEventClickHandler Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }
        #endregion 
        #region "proprietà dipendenti"
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }
        /// <summary>
        /// This property has no change callback, so nothing in this class pushes its value into an
        /// element; the default is a uniform radius of 5.
        /// </summary>
        public static DependencyProperty CornerRadiusProperty =
    DependencyProperty.Register("CornerRadius", typeof(CornerRadius),
    typeof(mainbutton), new PropertyMetadata(new CornerRadius(5)));

        public Stretch Stretch
        {
            get { return (Stretch)GetValue(StretchProperty); }
            set { SetValue(StretchProperty, value); }
        }
        public static DependencyProperty StretchProperty =
    DependencyProperty.Register("Stretch", typeof(Stretch),
    typeof(mainbutton), new PropertyMetadata(Stretch.Uniform));
        public HorizontalAlignment OrientationAlign
        {
            get { return (HorizontalAlignment)GetValue(OrientationAlignProperty); }
            set { SetValue(OrientationAlignProperty, value); }
        }

        /// <summary>
        /// OrientationAlign is read only inside OnOrientationChanged and has no callback of its
        /// own. Changing it after Orientation has been set has no effect until Orientation changes
        /// again.
        /// </summary>
        public static DependencyProperty OrientationAlignProperty =
    DependencyProperty.Register("OrientationAlign", typeof(HorizontalAlignment),
    typeof(mainbutton), new PropertyMetadata(HorizontalAlignment.Left));



        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// The default is Vertical, and WPF does not run the callback for a default value. Until
        /// Orientation is set to Horizontal, the three grids keep the visibility they start with.
        /// </summary>
        public static DependencyProperty OrientationProperty =
    DependencyProperty.Register("Orientation", typeof(Orientation),
    typeof(mainbutton), new PropertyMetadata(Orientation.Vertical, new PropertyChangedCallback(OnOrientationChanged)));

        private static void OnOrientationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as mainbutton).OnOrientationChanged((Orientation)e.NewValue);
        }

        /// <summary>
        /// Hidden, not Collapsed, is used for the grids: they stay invisible but still take part in
        /// layout.
        /// </summary>
        private void OnOrientationChanged(Orientation source)
        {
            if (source == Orientation.Vertical)
            {
                gMain.Visibility = System.Windows.Visibility.Visible;
                gMainV.Visibility = System.Windows.Visibility.Hidden;
                gMainVR.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                // For example, Orientation set to Horizontal with OrientationAlign Right makes
                // gMainVR visible and hides gMain.
                if (this.OrientationAlign == HorizontalAlignment.Left)
                {
                    gMainV.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    gMainVR.Visibility = System.Windows.Visibility.Visible;
                }
                gMain.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        public ImageSource ImageSource
        {
            get { return (ImageSource)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        public static DependencyProperty ImageSourceProperty =
        DependencyProperty.Register("ImageSource", typeof(ImageSource),
        typeof(mainbutton), new PropertyMetadata(null, new PropertyChangedCallback(OnImageSourceChanged)));

        private static void OnImageSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as mainbutton).OnImageSourceChanged((ImageSource)e.NewValue);
        }

        /// <summary>
        /// A new ImageSource is applied only to imgToolTip by this callback.
        /// </summary>
        private void OnImageSourceChanged(ImageSource source)
        {
            imgToolTip.Source = source;
        } 


        public Color ColorTo
        {
            get { return (Color)GetValue(ColorToProperty); }
            set { SetValue(ColorToProperty, value); }
        }

        /// <summary>
        /// This property has no callback, so nothing here applies it. The default colour is fully
        /// opaque (alpha 255).
        /// </summary>
        public static DependencyProperty ColorToProperty =
    DependencyProperty.Register("ColorTo", typeof(Color),
    typeof(mainbutton), new PropertyMetadata(System.Windows.Media.Color.FromArgb(255, 243, 94, 21)));

        public Brush BorderBrushUp
        {
            get { return (Brush)GetValue(BorderBrushUpProperty); }
            set { SetValue(BorderBrushUpProperty, value); }
        }

        public static DependencyProperty BorderBrushUpProperty =
        DependencyProperty.Register("BorderBrushUp", typeof(Brush),
        typeof(mainbutton), new PropertyMetadata(System.Windows.Media.Brushes.Transparent));

        public bool OverrideSize
        {
            get { return (bool)GetValue(OverrideSizeProperty); }
            set { SetValue(OverrideSizeProperty, value); }
        }

        public static DependencyProperty OverrideSizeProperty =
    DependencyProperty.Register("OverrideSize", typeof(bool),
    typeof(mainbutton), new PropertyMetadata(false, new PropertyChangedCallback(OnOverrideSizeChanged)));

        private static void OnOverrideSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as mainbutton).OnOverrideSizeChanged((bool)e.NewValue);
        }

        /// <summary>
        /// Only a change to true does anything: the three icon borders get a 1-pixel margin.
        /// Setting the property back to false does not restore margins, rows or minimum sizes.
        /// </summary>
        private void OnOverrideSizeChanged(bool overridesize)
        {
            if (overridesize)
            {
                this.bicoV.Margin = this.bicoVR.Margin = this.bico.Margin = new Thickness(1);

                // OnlyIcon is read at the moment OverrideSize changes, so the order in which the
                // two are set decides which branch runs. Also, a later OnlyIcon change rewrites
                // the Height of row 0, replacing the 0.35 star row set here with 0 or 36 pixels.
                if (!OnlyIcon)
                {
                    // The whole RowDefinition object is replaced in both rows. For example, if row
                    // 1 is also star-sized at 1, the grid's height splits 0.35 : 1 : 0.55 across
                    // rows 0 to 2.
                    this.gMain.RowDefinitions[0] = new RowDefinition() { Height = new GridLength(0.35d, GridUnitType.Star) };
                    gMain.RowDefinitions[2] = new RowDefinition() { Height = new GridLength(0.55d, GridUnitType.Star) };
                }
                else
                {
                    // With only an icon shown, the minimum sizes are cleared so the borders can
                    // shrink along with a small button.
                    bico.MinWidth = this.bicoV.MinWidth = this.bicoVR.MinWidth = 0;
                    bico.MinHeight = this.bicoV.MinHeight = this.bicoVR.MinHeight = 0;
                }
            }
        }

        public double OverrideFontSize
        {
            get { return (double)GetValue(OverrideFontSizeProperty); }
            set { SetValue(OverrideFontSizeProperty, value); }
        }

        public static DependencyProperty OverrideFontSizeProperty =
    DependencyProperty.Register("OverrideFontSize", typeof(double),
    typeof(mainbutton), new PropertyMetadata(18d, new PropertyChangedCallback(OnOverrideFontSizeChanged)));

        private static void OnOverrideFontSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as mainbutton).OnOverrideFontSizeChanged((double)e.NewValue);
        }

        /// <summary>
        /// The size goes to all three title labels so every layout matches. The default of 18 never
        /// triggers this callback, so the labels keep their XAML size until a different value is
        /// set.
        /// </summary>
        private void OnOverrideFontSizeChanged(double overridesize)
        {
            ltitle.FontSize = overridesize;
            ltitleV.FontSize = overridesize;
            ltitleVR.FontSize = overridesize;
        } 


        public bool OnlyIcon
        {
            get { return (bool)GetValue(OnlyIconProperty); }
            set { SetValue(OnlyIconProperty, value); }
        }

        public static DependencyProperty OnlyIconProperty =
    DependencyProperty.Register("OnlyIcon", typeof(bool),
    typeof(mainbutton), new PropertyMetadata(false, new PropertyChangedCallback(OnOnlyIconChanged)));

        private static void OnOnlyIconChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as mainbutton).OnOnlyIconChanged((bool)e.NewValue);
        }

        /// <summary>
        /// Hides or shows the titles and bline elements of all three layouts together. Row 0 of
        /// gMain drops to 0 pixels when only the icon is shown, or goes back to the fixed 36 pixels
        /// that the constructor also sets.
        /// </summary>
        private void OnOnlyIconChanged(bool soloicona)
        {
            if (soloicona)
            {
                ltitle.Visibility = System.Windows.Visibility.Collapsed;
                bline.Visibility = System.Windows.Visibility.Collapsed;

                ltitleV.Visibility = System.Windows.Visibility.Collapsed;
                blineV.Visibility = System.Windows.Visibility.Collapsed;

                ltitleVR.Visibility = System.Windows.Visibility.Collapsed;
                blineVR.Visibility = System.Windows.Visibility.Collapsed;

                gMain.RowDefinitions[0].Height = new GridLength(0d);
            }
            else
            {
                ltitle.Visibility = System.Windows.Visibility.Visible;
                bline.Visibility = System.Windows.Visibility.Visible;

                ltitleV.Visibility = System.Windows.Visibility.Visible;
                blineV.Visibility = System.Windows.Visibility.Visible;

                ltitleVR.Visibility = System.Windows.Visibility.Visible;
                blineVR.Visibility = System.Windows.Visibility.Visible;

                gMain.RowDefinitions[0].Height = new GridLength(36d);
            }
        }



        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public static DependencyProperty TitleProperty =
    DependencyProperty.Register("Title", typeof(string),
    typeof(mainbutton), new PropertyMetadata("", new PropertyChangedCallback(OnTitleChanged)));

        private static void OnTitleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as mainbutton).OnTitleChanged((string)e.NewValue);
        }

        /// <summary>
        /// Null, whitespace-only or empty titles leave the previous text unchanged.
        /// </summary>
        private void OnTitleChanged(string text)
        {
            // The check uses the trimmed text, but the formatting below uses the untrimmed text.
            // For example, "  save" passes the check and comes out as "  save", because its first
            // character is a space.
            if (text == null || text.Trim() == "")
            {
                return;
            }
            // The first character is upper-cased and the rest lower-cased, both with the current
            // culture. For example, "SAVE file" becomes "Save file" in ltitle and tptitle.
            this.ltitle.Text = text.Substring(0, 1).ToUpper();
            tptitle.Text = text.Substring(0, 1).ToUpper();
            if (text.Trim().Length >= 1)
            {
                this.ltitle.Text += text.Substring(1).ToLower();
                tptitle.Text += text.Substring(1).ToLower();
            }
            // The horizontal labels copy ltitle after it has been formatted, so all three layouts
            // show the same text; tptitle is kept separately.
            ltitleVR.Text = ltitleV.Text = ltitle.Text;
        }

        public string ToolTipText
        {
            get { return (string)GetValue(ToolTipTextProperty); }
            set { SetValue(ToolTipTextProperty, value); }
        }

        public static DependencyProperty ToolTipTextProperty =
    DependencyProperty.Register("ToolTipText", typeof(string),
    typeof(mainbutton), new PropertyMetadata("", new PropertyChangedCallback(OnToolTipTextChanged)));

        private static void OnToolTipTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as mainbutton).OnToolTipTextChanged((string)e.NewValue);
        }

        private void OnToolTipTextChanged(string text)
        {
            // Null becomes "" first so the Trim call below cannot fail on null.
            if (string.IsNullOrEmpty(text))
            {
                text = "";
            }
            // A blank tooltip falls back to the raw Title property, not the formatted label text.
            // For example, ToolTipText " " with Title "SAVE" shows "SAVE".
            if (text.Trim() == "")
            {
                text = this.Title;
            }
            ltooltip.Text = text;
            // The standard ToolTip is assigned only while none is set. Later changes update
            // ltooltip but leave an existing ToolTip unchanged. The initial show delay is 1000 ms.
            if (this.ToolTip == null)
            {
                this.ToolTip = text;
                ToolTipService.SetInitialShowDelay(this, 1000);
            }
        }

        public string ToolTipNotification
        {
            get { return (string)GetValue(ToolTipNotificationProperty); }
            set { SetValue(ToolTipNotificationProperty, value); }
        }

        public static DependencyProperty ToolTipNotificationProperty =
    DependencyProperty.Register("ToolTipNotification", typeof(string),
    typeof(mainbutton), new PropertyMetadata(null, new PropertyChangedCallback(OnToolTipNotificationChanged)));

        private static void OnToolTipNotificationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as mainbutton).OnToolTipNotificationChanged((string)e.NewValue);
        }

        /// <summary>
        /// A non-blank value puts the text on the badge's tooltip and sets Notification to "i",
        /// which shows the badge through OnNotificationChanged. A blank value returns early and
        /// clears neither of them.
        /// </summary>
        private void OnToolTipNotificationChanged(string text)
        {
            if (text == null || text.Trim() == "")
            {
                return;
            }
            this.btNotification.ToolTip = text;
            Notification = "i";
        }

        public string Notification
        {
            get { return (string)GetValue(NotificationProperty); }
            set { SetValue(NotificationProperty, value); }
        }

        public static DependencyProperty NotificationProperty =
    DependencyProperty.Register("Notification", typeof(string),
    typeof(mainbutton), new PropertyMetadata("", new PropertyChangedCallback(OnNotificationChanged)));

        private static void OnNotificationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as mainbutton).OnNotificationChanged((string)e.NewValue);
        }

        /// <summary>
        /// A null or blank Notification hides the badge.
        /// </summary>
        private void OnNotificationChanged(string text)
        {
            // The badge is shown whenever Notification has non-blank text, and the text is written
            // into tbNotification.
            if (text == null || text.Trim() == "")
            {
                btNotification.Visibility = System.Windows.Visibility.Collapsed;
                return;
            }
            btNotification.Visibility = System.Windows.Visibility.Visible;
            tbNotification.Text = text;
        }
        #endregion
        public mainbutton()
        {
            InitializeComponent();
            // "" equals the default, so WPF does not run OnNotificationChanged here. The next line
            // hides the badge explicitly for that reason.
            this.Notification = "";
            btNotification.Visibility = System.Windows.Visibility.Collapsed;
            // OnlyIcon defaults to false and its callback never runs for the default, so row 0
            // gets the same 36-pixel height that the non-icon branch would set.
            this.gMain.RowDefinitions[0].Height = new GridLength(36d);
        }

        /// <summary>
        /// Click is raised on every left-button release this handler receives, whether or not the
        /// press started on the control. While the control is disabled, hit testing is off, so no
        /// click reaches it.
        /// </summary>
        private void UserControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (ClickEvent != null)
                this.RaiseEvent(new RoutedEventArgs(mainbutton.ClickEvent));
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsVisible)
            {
                // When ToolTipText is exactly "", the ToolTip is dropped each time the control
                // becomes visible, including one assigned directly to ToolTip.
                if (this.ToolTipText == "")
                    this.ToolTip = null;
                if (Notification != null && Notification.Trim() != "")
                {
                    // One animation from 0 to 1 over 250 ms drives opacity and both scale axes, so
                    // the badge fades in and grows from nothing at the same pace. The scale
                    // animations expect btNotification's RenderTransform to be a ScaleTransform.
                    DoubleAnimation ds = new DoubleAnimation();
                    ds.Duration = new TimeSpan(0, 0, 0, 0, 250);
                    ds.From = 0;
                    ds.To = 1;
                    btNotification.BeginAnimation(OpacityProperty, ds);
                    btNotification.RenderTransform.BeginAnimation(ScaleTransform.ScaleXProperty, ds);
                    btNotification.RenderTransform.BeginAnimation(ScaleTransform.ScaleYProperty, ds);
                }
            }
        }

        private void UserControl_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // When the control is disabled, one new effect instance from ShaderEffectLibrary is
            // shared by all three icon borders, and hit testing is turned off so mouse input no
            // longer reaches the control. Re-enabling removes the effect and restores hit testing.
            if (!(bool)e.NewValue)
            {
                this.bico.Effect = this.bicoV.Effect = this.bicoVR.Effect 
                    = new ShaderEffectLibrary.Monocromatico();
                this.IsHitTestVisible = false;
            }
            else
            {
                this.bico.Effect = this.bicoV.Effect = this.bicoVR.Effect = null;
                this.IsHitTestVisible = true;
            }
        }
    }
}
