/*
 * Overlay control with accept and decline buttons. OpenBoxPrimaDelCarrello adds it to a Grid
 * parent, sleeps 500 ms and, for id 0, brings gridInserto in with a fade and scale. Each button
 * raises its routed event and then calls Dispose, which removes the control from the Grid and
 * raises OnDispose. The hyperlink always opens the same page.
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
    /// Interaction logic for boxprimadelcarrello.xaml
    /// </summary>
    public partial class boxprimadelcarrello : UserControl
    {

        /// <summary>
        /// These events have the same names as in boxfriendbook. Because the owner type differs,
        /// both registrations succeed.
        /// </summary>
        public static readonly RoutedEvent ClickEventCreaOra =
                             EventManager.RegisterRoutedEvent("ClickCreaOra",
                             RoutingStrategy.Bubble, typeof(RoutedEventClickHandler), typeof(boxprimadelcarrello));

        public static readonly RoutedEvent ClickEventNoGrazie =
                     EventManager.RegisterRoutedEvent("ClickNoGrazie",
                     RoutingStrategy.Bubble, typeof(RoutedEventClickHandler), typeof(boxprimadelcarrello));

        /// <summary>
        /// Bubbling event raised by Dispose after the control has left its Grid.
        /// </summary>
        public static readonly RoutedEvent DisposeEvent =
                     EventManager.RegisterRoutedEvent("OnDispose",
                     RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(boxprimadelcarrello));


        public delegate void RoutedEventClickHandler(object sender, RoutedEventArgs e);


        public boxprimadelcarrello()
        {
            // The whole content starts hidden and becomes visible only via showSuggerimento.
            InitializeComponent();
            ((FrameworkElement)this.Content).Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Makes the parent visible and animates the element for 250 ms: opacity from 0 to 1, scale
        /// from half size to full size around its centre.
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
        /// Reverses the visible state left by showSuggerimento: the parent is hidden and the
        /// element is fully transparent.
        /// </summary>
        private void hiddenSuggerimento(FrameworkElement element)
        {
            (element.Parent as FrameworkElement).Visibility = Visibility.Hidden;
            element.Opacity = 0;
        }

        /// <summary>
        /// Attaches only to a Grid parent, and returns true either way. Any id other than 0 leaves
        /// gridInserto unshown.
        /// </summary>
        public bool OpenBoxPrimaDelCarrello(int id,FrameworkElement Padre)
        {

            if (Padre is Grid)
            {
                (Padre as Grid).Children.Add(this);
                // A row span of 100 makes the overlay cover all rows of the parent Grid.
                Grid.SetRowSpan(this, 100);
            }

            // Halts the calling thread for half a second.
            Thread.Sleep(500);

            if (id == 0)
                showSuggerimento(gridInserto);

            return true;
        }

        public event RoutedEventClickHandler ClickCreaOra
        {
            add { AddHandler(ClickEventCreaOra, value); }
            remove { RemoveHandler(ClickEventCreaOra, value); }
        }
        public event RoutedEventClickHandler ClickNoGrazie
        {
            add { AddHandler(ClickEventNoGrazie, value); }
            remove { RemoveHandler(ClickEventNoGrazie, value); }
        }

        public event RoutedEventHandler OnDispose
        {
            add { AddHandler(DisposeEvent, value); }
            remove { RemoveHandler(DisposeEvent, value); }
        }

        /// <summary>
        /// The event is raised first, while the control is still in the tree, so handlers on
        /// ancestors receive it before removal.
        /// </summary>
        private void NoGrazie_Click(object sender, RoutedEventArgs e)
        {
            if (ClickEventNoGrazie != null)
                RaiseEvent(new RoutedEventArgs(ClickEventNoGrazie));

            Dispose();

        }
        /// <summary>
        /// Parent must be a Grid. Since removal precedes the raise, OnDispose is delivered only to
        /// handlers on this control.
        /// </summary>
        private void Dispose()
        {
            (Parent as Grid).Children.Remove(this);

            if (DisposeEvent != null)
                RaiseEvent(new RoutedEventArgs(DisposeEvent));
        }

        /// <summary>
        /// Raises the accept event while attached, then removes the control.
        /// </summary>
        private void CreaOra_Click(object sender, RoutedEventArgs e)
        {
            if (ClickEventCreaOra != null)
                RaiseEvent(new RoutedEventArgs(ClickEventCreaOra));
            Dispose();
        }
        /// <summary>
        /// Always opens the same relative page.
        /// </summary>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            TServices.OpenBrowser(false, "libri/info/gold.aspx");
        }
    }
}
