/*
 * Provides a toggle whose IsOpened state flips on each left-button release handled by
 * Grid_MouseLeftButtonUp, and reports that state through the bubbling OpenClose routed event. The
 * mouse handler toggles the dependency property, the property-changed callback runs, and
 * RaiseEventOpenClose sends args carrying the new state. Because the event is raised from the
 * property callback rather than from the click, setting IsOpened from code or a binding raises it
 * too. It fires only when the value really changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TorvoLin.MyUserControl
{
    /// <summary>
    /// Logica di interazione per checkopenclose.xaml
    /// </summary>
    public partial class CheckOpenClose : UserControl
    {
        public delegate void RoutedEventOpenCloseHandler(object sender, RoutedEventOpenCloseArgs e);
        public static readonly RoutedEvent OpenCloseEvent = EventManager.RegisterRoutedEvent("OpenClose", RoutingStrategy.Bubble, typeof(RoutedEventOpenCloseHandler), typeof(CheckOpenClose));
        public event RoutedEventOpenCloseHandler OpenClose
        {
            add { AddHandler(OpenCloseEvent, value); }
            remove { RemoveHandler(OpenCloseEvent, value); }
        }
        /// <summary>
        /// Event arguments that carry the IsOpened value read at the moment the event is raised, so
        /// handlers need not query the sender.
        /// </summary>
        public class RoutedEventOpenCloseArgs : RoutedEventArgs
        {
            public RoutedEventOpenCloseArgs(RoutedEvent e)
            {
                RoutedEvent = e;
            }
            public Boolean IsOpened { get; set; }
        }
        public bool IsOpened
        {
            get { return (bool)GetValue(IsOpenedProperty); }
            set { SetValue(IsOpenedProperty, value); }
        }

        public static DependencyProperty IsOpenedProperty =
    DependencyProperty.Register("IsOpened", typeof(bool),
    typeof(CheckOpenClose), new PropertyMetadata(false, new PropertyChangedCallback(OnIsOpnedChanged)));

        /// <summary>
        /// WPF calls this static callback for any instance whose IsOpened changes; it forwards the
        /// call to that instance, which raises OpenClose.
        /// </summary>
        private static void OnIsOpnedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as CheckOpenClose).OnIsOpnedChanged();
        }

        private void OnIsOpnedChanged()
        {
            if (OpenCloseEvent != null)
            {
                RaiseEventOpenClose(OpenCloseEvent);
            }
        }

        public CheckOpenClose()
        {
            InitializeComponent();
        }

        private void Grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            IsOpened = !IsOpened;
        }

        private void RaiseEventOpenClose(RoutedEvent e)
        {
            // The event object is built after the property has changed, so IsOpened here is the
            // new value. For example, a click on a closed control sends true.
            RoutedEventOpenCloseArgs arg = new RoutedEventOpenCloseArgs(e) { IsOpened = IsOpened };
            RaiseEvent(arg);
        }
    }
}
