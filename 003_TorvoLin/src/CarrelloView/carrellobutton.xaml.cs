/*
 * Implements a clickable WPF user control that shows an icon, a title and a tooltip, all driven by
 * dependency properties. Each property that has a change callback goes through a static handler,
 * which casts the sender to carrellobutton and calls an instance method. That method writes into
 * named elements such as ltitle, tptitle, imgToolTip, ltooltip, grMain, bico and bborder. The
 * Orentation callback rebuilds grMain's rows or columns and sets the title font, while Title fills
 * both ltitle and tptitle. Releasing the left mouse button raises the bubbling Click routed event,
 * which callers subscribe to through the Click CLR event.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;


namespace TorvoLin.CarrelloView
{
    /// <summary>
    /// Interaction logic for carrellobutton.xaml
    /// </summary>
    public partial class carrellobutton : UserControl
    {
        public carrellobutton()
        {
            // InitializeComponent must run first because it creates the named elements that the
            // next lines write to; touching them earlier would throw a NullReferenceException.
            InitializeComponent();

            this.ltitle.Text = "";
            this.tptitle.Text = "";
            // This local FontSize of 9 overrides any inherited value, and the Title and
            // Orientation callbacks copy it into ltitle, so it is the starting size for both
            // layouts.
            this.FontSize = 9;

        }
        /// <summary>
        /// CLR wrapper over ClickEvent, so handlers can be attached with += in code or as Click in
        /// XAML; they are stored by the routed-event system, not in a field.
        /// </summary>
        public event RoutedEventClickHandler Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }

         public delegate void RoutedEventClickHandler(object sender, RoutedEventArgs e);
         // Create a custom routed event by first registering a RoutedEventID
        // This event uses the bubbling routing strategy
        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent(
            "Click", RoutingStrategy.Bubble,
            typeof(RoutedEventClickHandler), typeof(carrellobutton));

    

        #region Imagesource
        public ImageSource ImageSource
        {
            get { return (ImageSource)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        /// <summary>
        /// Change callbacks fire only when the effective value changes, so assigning null (the
        /// default) again does nothing.
        /// </summary>
        public static DependencyProperty ImageSourceProperty =
            DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(carrellobutton), new PropertyMetadata(null, OnImageSourceChanged));

        private static void OnImageSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((carrellobutton)d).OnImageSourceChanged((ImageSource)e.NewValue);
        }
        /// <summary>
        /// A null source clears the image.
        /// </summary>
        private void OnImageSourceChanged(ImageSource source)
        {
            imgToolTip.Source = source;
        }
        #endregion

        #region colorTo
        public Color ColorTo
        {
            get { return (Color)GetValue(ColorToProperty); }
            set { SetValue(ColorToProperty, value); }
        }

        /// <summary>
        /// No change callback, and the code-behind never reads this value.
        /// </summary>
        public static DependencyProperty ColorToProperty =
            DependencyProperty.Register("ColorTo", typeof(Color), typeof(carrellobutton), new PropertyMetadata(Colors.Orange));

        #endregion
        #region Orientation
        /// <summary>
        /// The property is registered as "Orientation", so XAML bindings and styles use that name
        /// even though the CLR wrapper is spelled Orentation.
        /// </summary>
        public Orientation Orentation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        public static DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(carrellobutton), new PropertyMetadata(Orientation.Vertical, OnOrientationChanged));

        private static void OnOrientationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((carrellobutton)d).OnOrientationChanged((Orientation)e.NewValue);
        }
        /// <summary>
        /// Vertical is the default and the callback does not run for an unchanged value, so this
        /// layout code first runs when Orentation is set to Horizontal or later switched back.
        /// </summary>
        private void OnOrientationChanged(Orientation orientation)
        {
            // Both collections are cleared so that switching orientation never leaves rows from
            // one layout alongside columns from the other.
            this.grMain.RowDefinitions.Clear();
            this.grMain.ColumnDefinitions.Clear();

            if (this.Orentation == System.Windows.Controls.Orientation.Vertical)
            {
                this.grMain.RowDefinitions.Add(new RowDefinition());
                this.grMain.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                this.ltitle.VerticalAlignment = VerticalAlignment.Bottom;
                this.ltitle.HorizontalAlignment = HorizontalAlignment.Center;
                this.ltitle.FontSize = 9;
                this.bico.Margin = new Thickness(2, 2, 2, 2);
            }
            else
            {
                this.grMain.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
                // This is the only star column, so it takes all the remaining width; the 0.1
                // factor matters only relative to other star columns.
                this.grMain.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.1, GridUnitType.Star) });
                this.ltitle.VerticalAlignment = VerticalAlignment.Center;
                // The title follows FontSize but is raised to at least 12: with the constructor's
                // 9 the label shows at 12, while a FontSize of 14 stays 14. HorizontalAlignment is
                // not set here, so it keeps its previous value.
                this.ltitle.FontSize = this.FontSize;
                if (this.ltitle.FontSize < 12)
                { this.ltitle.FontSize = 12; }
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
            DependencyProperty.Register("Title", typeof(string), typeof(carrellobutton), new PropertyMetadata(null, OnTitleChanged));

        private static void OnTitleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((carrellobutton)d).OnTitleChanged((string)e.NewValue);
        }

        private void OnTitleChanged(string text)
        {
            // Brush does not overload ==, so this is a reference test: only the shared
            // Brushes.Transparent instance matches. It runs before the empty-text check, so even a
            // blank title removes the border.
            if (this.BorderBrush == Brushes.Transparent)
            {
                this.bborder.BorderThickness = new Thickness(0);
            }
            // A null or whitespace-only title leaves the previous texts in place.
            if (text == null || text.Trim() == "") { return; }
            // Example: "SHOP" gives ltitle "shop" and tptitle "Shop". The first character is taken
            // from the untrimmed text, so a leading space stays as the first character of tptitle.
            this.ltitle.Text = text.ToLower();
            // Each title change resets the label size to the plain FontSize, which replaces the
            // minimum of 12 that the horizontal layout applied earlier.
            this.ltitle.FontSize = this.FontSize;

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
            DependencyProperty.Register("OverrideSize", typeof(bool), typeof(carrellobutton), new PropertyMetadata(false, OnOverrideSizeChanged));

        private static void OnOverrideSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((carrellobutton)d).OnOverrideSizeChanged((bool)e.NewValue);
        }

        private void OnOverrideSizeChanged(bool overridesize)
        {
            // Only the change to true does anything; setting the property back to false leaves the
            // margin and minimum sizes as they are.
            if (overridesize)
            {
                this.bico.Margin = new Thickness(1, 1, 1, 1);
                // Height and Width are NaN when no explicit size was set, so only explicit sizes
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
            DependencyProperty.Register("ToolTipText", typeof(string), typeof(carrellobutton), new PropertyMetadata("", OnToolTipTextChanged));

        private static void OnToolTipTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((carrellobutton)d).OnToolTipTextChanged((string)e.NewValue);
        }

        private void OnToolTipTextChanged(string text)
        {
            // Blank text is ignored and the previous tooltip text stays; the default "" never
            // triggers this callback.
            if (text == null || text.Trim() == "") { return; }
            this.ltooltip.Text = text;
        }

        #endregion



        /// <summary>
        /// Raises Click on each left-button release over the control, and the event bubbles up from
        /// here through the element tree.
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
