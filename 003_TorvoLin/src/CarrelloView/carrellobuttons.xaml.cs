/*
 * Implements a second variant of the clickable icon-and-title WPF user control, built the same way
 * as carrellobutton. Dependency properties with change callbacks forward through static handlers
 * to instance methods, which update named elements such as ltitle, tptitle, imgToolTip, ltooltip,
 * grMain and bico. Unlike carrellobutton, it adds FontTitleSize and ColorFrom, neither with a
 * callback, keeps the title's original case in ltitle, leaves font sizes alone when orientation
 * changes, and never touches a border. Releasing the left mouse button raises the bubbling Click
 * routed event.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;


namespace TorvoLin.CarrelloView
{
    /// <summary>
    /// Interaction logic for carrellobuttons.xaml
    /// </summary>
    public partial class carrellobuttons : UserControl
    {
        public carrellobuttons()
        {
            // The named elements used below exist only after InitializeComponent, so the text
            // resets must follow it.
            InitializeComponent();

            this.ltitle.Text = "";
            this.tptitle.Text = "";
            // This local FontSize overrides any inherited value; unlike carrellobutton, no
            // callback here copies it into the title label.
            this.FontSize = 9;

        }
        /// <summary>
        /// Click handlers are added to and removed from the routed-event system through ClickEvent,
        /// so XAML and code subscriptions share one store.
        /// </summary>
        public event RoutedEventClickHandler Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }

         /// <summary>
         /// Handlers for Click must match this signature, taking a sender and plain
         /// RoutedEventArgs.
         /// </summary>
         public delegate void RoutedEventClickHandler(object sender, RoutedEventArgs e);
         // Create a custom routed event by first registering a RoutedEventID
        // This event uses the bubbling routing strategy
        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent(
            "Click", RoutingStrategy.Bubble,
            typeof(RoutedEventClickHandler), typeof(carrellobuttons));

    

        #region Imagesource
        public ImageSource ImageSource
        {
            get { return (ImageSource)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        /// <summary>
        /// The callback runs only on an actual value change, so setting null while the value is
        /// already null has no effect.
        /// </summary>
        public static DependencyProperty ImageSourceProperty =
            DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(carrellobuttons), new PropertyMetadata(null, OnImageSourceChanged));

        private static void OnImageSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((carrellobuttons)d).OnImageSourceChanged((ImageSource)e.NewValue);
        }
        /// <summary>
        /// Passing null clears the image.
        /// </summary>
        private void OnImageSourceChanged(ImageSource source)
        {
            imgToolTip.Source = source;
        }
        #endregion
        #region FontTitleSize
        public double FontTitleSize
        {
            get { return (double)GetValue(FontTitleSizeProperty); }
            set { SetValue(FontTitleSizeProperty, value); }
        }

        /// <summary>
        /// The default is written as 9.0 because a metadata default must match the registered
        /// double type exactly; an int 9 would make registration throw. No callback exists, and the
        /// code-behind never reads this value.
        /// </summary>
        public static DependencyProperty FontTitleSizeProperty =
            DependencyProperty.Register("FontTitleSize", typeof(double), typeof(carrellobuttons), new PropertyMetadata(9.0));

        #endregion
        #region colorTo
        public Color ColorTo
        {
            get { return (Color)GetValue(ColorToProperty); }
            set { SetValue(ColorToProperty, value); }
        }

        /// <summary>
        /// No change callback; the code-behind does not read this colour.
        /// </summary>
        public static DependencyProperty ColorToProperty =
            DependencyProperty.Register("ColorTo", typeof(Color), typeof(carrellobuttons), new PropertyMetadata(Colors.Orange ));

        #endregion
        #region colorFrom
        public Color ColorFrom
        {
            get { return (Color)GetValue(ColorFromProperty); }
            set { SetValue(ColorFromProperty, value); }
        }

        /// <summary>
        /// Like ColorTo, this has no callback and is not read in the code-behind.
        /// </summary>
        public static DependencyProperty ColorFromProperty =
            DependencyProperty.Register("ColorFrom", typeof(Color), typeof(carrellobuttons), new PropertyMetadata(Colors.Black));

        #endregion

        #region Orientation
        /// <summary>
        /// The registered name is "Orientation", which is what XAML bindings and styles must use,
        /// whatever the wrapper's spelling.
        /// </summary>
        public Orientation Orentation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        public static DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(carrellobuttons), new PropertyMetadata(Orientation.Vertical, OnOrientationChanged));

        private static void OnOrientationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((carrellobuttons)d).OnOrientationChanged((Orientation)e.NewValue);
        }
        /// <summary>
        /// No callback runs for the default Vertical value, so grid rows or columns are rebuilt
        /// only once Orentation changes.
        /// </summary>
        private void OnOrientationChanged(Orientation orientation)
        {
            // Clearing both collections keeps rows and columns from different layouts from
            // coexisting after a switch.
            this.grMain.RowDefinitions.Clear();
            this.grMain.ColumnDefinitions.Clear();

            if (this.Orentation == System.Windows.Controls.Orientation.Vertical)
            {
                this.grMain.RowDefinitions.Add(new RowDefinition());
                this.grMain.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                this.ltitle.VerticalAlignment = VerticalAlignment.Bottom;
                this.ltitle.HorizontalAlignment = HorizontalAlignment.Center;
                this.bico.Margin = new Thickness(2, 2, 2, 2);
            }
            else
            {
                this.grMain.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
                // As the only star column, this one takes all the remaining width whatever its 0.1
                // factor.
                this.grMain.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.1, GridUnitType.Star) });
                this.ltitle.VerticalAlignment = VerticalAlignment.Center;
                // The horizontal branch leaves the title's HorizontalAlignment and font size
                // unchanged, so the values from an earlier vertical layout carry over.
                this.bico.Margin = new Thickness(2, 2, 2, 2);
            }
        }
        #endregion
        #region Title
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public static DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(carrellobuttons), new PropertyMetadata(null, OnTitleChanged));

        private static void OnTitleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((carrellobuttons)d).OnTitleChanged((string)e.NewValue);
        }

        private void OnTitleChanged(string text)
        {
            // Null or whitespace-only titles are ignored, keeping the previous label texts.
            if (text == null || text.Trim() == "") { return; }
            // The text is shown unchanged, whereas tptitle is normalised: "sHOP" gives ltitle
            // "sHOP" and tptitle "Shop". A leading space in the input becomes the first character
            // of tptitle.
            this.ltitle.Text = text;

            this.tptitle.Text = text.Substring(0, 1).ToUpper();
            if (text.Trim().Length >= 1)
            {
                this.tptitle.Text += text.Substring(1).ToLower();
            }
        }
        #endregion
        #region OverrideSize
        public bool OverrideSize
        {
            get { return (bool)GetValue(OverrideSizeProperty); }
            set { SetValue(OverrideSizeProperty, value); }
        }

        public static DependencyProperty OverrideSizeProperty =
            DependencyProperty.Register("OverrideSize", typeof(bool), typeof(carrellobuttons), new PropertyMetadata(false, OnOverrideSizeChanged));

        private static void OnOverrideSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((carrellobuttons)d).OnOverrideSizeChanged((bool)e.NewValue);
        }

        private void OnOverrideSizeChanged(bool overridesize)
        {
           
            // Only turning the flag on acts; turning it off restores neither the margin nor the
            // minimum sizes.
            if (overridesize)
            {
                this.bico.Margin = new Thickness(1, 1, 1, 1);
                // NaN means no explicit Height or Width, so only sizes that were set explicitly
                // are copied into MinHeight and MinWidth.
                if (!double.IsNaN(this.Height))
                {
                    this.MinHeight = this.Height;
                }
                if (!double.IsNaN(this.Width))
                {
                    this.MinWidth = this.Width;
                }
            }
        }
        #endregion
        #region ToosTip
        public string ToolTipText
        {
            get { return (string)GetValue(ToolTipTextProperty); }
            set { SetValue(ToolTipTextProperty, value); }
        }

        public static DependencyProperty ToolTipTextProperty =
            DependencyProperty.Register("ToolTipText", typeof(string), typeof(carrellobuttons), new PropertyMetadata("", OnToolTipTextChanged));

        private static void OnToolTipTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((carrellobuttons)d).OnToolTipTextChanged((string)e.NewValue);
        }

        private void OnToolTipTextChanged(string text)
        {
            // Blank text keeps the existing tooltip text; the "" default never reaches this
            // method.
            if (text == null || text.Trim() == "") { return; }
            this.ltooltip.Text = text;
        }

        #endregion



        /// <summary>
        /// Each left-button release raises Click, which then bubbles to the control's ancestors.
        /// </summary>
        private void UserControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (null != ClickEvent)
            {
                RaiseEvent(new RoutedEventArgs(ClickEvent));
            }
        }
    }
}
