/*
 * Accept-or-decline overlay. OpenBoxMagazineHQ places it in a Grid parent, waits half a second
 * and, when id is 0, fades and scales gridInserto in. The two buttons raise ClickMHQCreaOra or
 * ClickMHQNoGrazie, then Dispose detaches the control and raises OnDispose. The hyperlink opens
 * one fixed page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Threading;
using TorvoLin.Store2.Services;


namespace TorvoLin.MyUserControl
{
    /// <summary>
    /// Interaction logic for boxmagazinehq.xaml
    /// </summary>
    public partial class boxmagazinehq : UserControl
    {

        /// <summary>
        /// The MHQ prefix keeps these CLR event names distinct. Registration is unique only per
        /// owner type, so this would not clash with similar controls anyway.
        /// </summary>
        public static readonly RoutedEvent ClickEventMHQCreaOra =
                             EventManager.RegisterRoutedEvent("ClickMHQCreaOra",
                             RoutingStrategy.Bubble, typeof(RoutedEventClickHandler), typeof(boxmagazinehq));

        public static readonly RoutedEvent ClickEventMHQNoGrazie =
                     EventManager.RegisterRoutedEvent("ClickMHQNoGrazie",
                     RoutingStrategy.Bubble, typeof(RoutedEventClickHandler), typeof(boxmagazinehq));

        /// <summary>
        /// The name OnDispose is also registered by other box controls; that is allowed because
        /// each uses a different owner type.
        /// </summary>
        public static readonly RoutedEvent DisposeEvent =
                     EventManager.RegisterRoutedEvent("OnDispose",
                     RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(boxmagazinehq));


        public delegate void RoutedEventClickHandler(object sender, RoutedEventArgs e);


        public boxmagazinehq()
        {
            // The content stays hidden until showSuggerimento shows the parent of gridInserto.
            InitializeComponent();
            ((FrameworkElement)this.Content).Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Over 250 ms, opacity goes from 0 to 1 and both scale axes go from 0.5 to 1, centred on
        /// the element because the origin is set to (0.5, 0.5).
        /// </summary>
        private void showSuggerimento(FrameworkElement element)
        {

            (element.Parent as FrameworkElement).Visibility = Visibility.Visible;

            ScaleTransform scale = new ScaleTransform(1, 1, 1, 1);
            element.RenderTransformOrigin = new Point(0.5, 0.5);
            element.RenderTransform = scale;

            DoubleAnimation animation = new DoubleAnimation();
            animation.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 250));
            animation.From = 0;
            animation.To = 1;

            DoubleAnimation animationScale = new DoubleAnimation();
            animationScale.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 250));
            animationScale.From = 0.5;
            animationScale.To = 1;


            element.BeginAnimation(FrameworkElement.OpacityProperty, animation);
            element.RenderTransform.BeginAnimation(ScaleTransform.ScaleXProperty, animationScale);
            element.RenderTransform.BeginAnimation(ScaleTransform.ScaleYProperty, animationScale);

        }
        /// <summary>
        /// Hides the parent and zeroes the opacity, so the element looks the same as before the
        /// fade-in.
        /// </summary>
        private void hiddenSuggerimento(FrameworkElement element)
        {
            (element.Parent as FrameworkElement).Visibility = Visibility.Hidden;
            element.Opacity = 0;
        }

        /// <summary>
        /// Always returns true. A non-Grid Padre leaves the control detached, while the id check
        /// and animation still run.
        /// </summary>
        public bool OpenBoxMagazineHQ(int id,FrameworkElement Padre)
        {

            if (Padre is Grid)
            {
                (Padre as Grid).Children.Add(this);
                // Spans up to 100 rows of the parent Grid so the overlay covers them.
                Grid.SetRowSpan(this, 100);
            }

            // The calling thread stops here for 500 ms.
            Thread.Sleep(500);

            if (id == 0)
                showSuggerimento(gridInserto);

            return true;
        }

        public event RoutedEventClickHandler ClickMHQCreaOra
        {
            add { AddHandler(ClickEventMHQCreaOra, value); }
            remove { RemoveHandler(ClickEventMHQCreaOra, value); }
        }
        public event RoutedEventClickHandler ClickMHQNoGrazie
        {
            add { AddHandler(ClickEventMHQNoGrazie, value); }
            remove { RemoveHandler(ClickEventMHQNoGrazie, value); }
        }
        /// <summary>
        /// Raises the decline event before Dispose, while the control can still bubble it to its
        /// parent.
        /// </summary>
        private void NoGrazie_Click(object sender, RoutedEventArgs e)
        {
            if (ClickEventMHQNoGrazie != null)
                RaiseEvent(new RoutedEventArgs(ClickEventMHQNoGrazie));

            Dispose();

        }

        public event RoutedEventHandler OnDispose
        {
            add { AddHandler(DisposeEvent, value); }
            remove { RemoveHandler(DisposeEvent, value); }
        }
        /// <summary>
        /// Throws if the parent is not a Grid. OnDispose is raised after detaching, so only
        /// handlers on this control receive it.
        /// </summary>
        private void Dispose()
        {
            (Parent as Grid).Children.Remove(this);

            if (DisposeEvent != null)
                RaiseEvent(new RoutedEventArgs(DisposeEvent));
        }

        private void CreaOra_Click(object sender, RoutedEventArgs e)
        {
            if (ClickEventMHQCreaOra != null)
                RaiseEvent(new RoutedEventArgs(ClickEventMHQCreaOra));
            Dispose();
        }
        /// <summary>
        /// The page does not depend on any state.
        /// </summary>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            TServices.OpenBrowser(false, "libri/info/gold.aspx");
        }

    }
}
