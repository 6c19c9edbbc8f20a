/*
 * Shows a text value in a label with an optional connector graphic beside it, and animates parts
 * of its content. Two dependency properties, Text and ConnectorType, each forward changes through
 * a static callback to an instance method that updates the named elements l1, g1 and b1. A click
 * handler toggles the width of the findChild panel and swaps which of the clicked panel's first
 * two children is shown. When the control's visibility changes, its content fades in.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace TorvoLin.Composer
{
    /// <summary>
    /// Lógica de interacción para pricecontrol.xaml
    /// </summary>
    public partial class pricecontrol : UserControl
    {
        /// <summary>
        /// The instance handlers are called directly here because WPF runs change callbacks only on
        /// real changes, not for default values. They must come after InitializeComponent, since
        /// l1, g1 and b1 are created there.
        /// </summary>
        public pricecontrol()
        {
            InitializeComponent();
            OnTextChanged(Text);
            OnConnectorTypeChanged(ConnectorType);
        }

        /// <summary>
        /// Defaults to an empty string, so l1 starts empty unless Text is set.
        /// </summary>
        public static DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(pricecontrol), new PropertyMetadata("", OnTextChanged));
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        /// <summary>
        /// Routes WPF's static change notification to the instance that owns the changed value.
        /// </summary>
        static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as pricecontrol).OnTextChanged((string)e.NewValue);
        }     
        void OnTextChanged(string text)
        {
            l1.Text = text;
        }


        /// <summary>
        /// Defaults to None, which the constructor applies as the collapsed connector with the
        /// larger font.
        /// </summary>
        public static DependencyProperty ConnectorTypeProperty = DependencyProperty.Register("ConnectorType", typeof(ConnectorTypes), typeof(pricecontrol), new PropertyMetadata(ConnectorTypes.None, OnConnectorTypeChanged));
        public ConnectorTypes ConnectorType
        {
            get { return (ConnectorTypes)GetValue(ConnectorTypeProperty); }
            set { SetValue(ConnectorTypeProperty, value); }
        }
        static void OnConnectorTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as pricecontrol).OnConnectorTypeChanged((ConnectorTypes)e.NewValue);
        }
        void OnConnectorTypeChanged(ConnectorTypes connector)
        {
            // Every connector type starts from the visible connector grid and a font size of 14;
            // only None raises the size to 18.
            g1.Visibility = System.Windows.Visibility.Visible;
            FontSize = 14;
            // Middle and End only set the height of the horizontal line; None collapses
            // the grid.
            switch (connector)
            {
                case (ConnectorTypes.None):
                    FontSize = 18;
                    g1.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                case (ConnectorTypes.Middle):
                    b1.Height = 20;
                    break;
                case (ConnectorTypes.End):
                    b1.Height = 10;
                    break;
            }
        }

        /// <summary>
        /// Each click toggles findChild between zero width and the width of its content, animated
        /// over 500 ms.
        /// </summary>
        private void DettaglioImporto_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var s1 = sender as FrameworkElement;
            var actualwidth = findChild.Width;
            double requestedwith = 0;
            // Only a zero width gets a nonzero target: the sum of each child's ActualWidth plus
            // its left and right margins. For example, two children 40 wide with 5 on each side
            // give 100. Any other width animates back to 0.
            if (actualwidth == 0)
            {
                foreach (var item in findChild.Children)
                    requestedwith += ((FrameworkElement)item).ActualWidth + ((FrameworkElement)item).Margin.Left + ((FrameworkElement)item).Margin.Right;                
            }
            DoubleAnimation frameChangeAnim = new DoubleAnimation();
            frameChangeAnim.Duration = new Duration(TimeSpan.FromMilliseconds(500));
            frameChangeAnim.From = actualwidth;
            frameChangeAnim.To = requestedwith;
            // The animation holds the Width property after it ends, so a later click reads the
            // animated value through findChild.Width.
            findChild.BeginAnimation(FrameworkElement.WidthProperty, frameChangeAnim);
            (sender as StackPanel).Children[1].Visibility = (sender as StackPanel).Children[0].IsVisible?Visibility.Visible:Visibility.Collapsed;
            (sender as StackPanel).Children[0].Visibility = (sender as StackPanel).Children[0].IsVisible ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// The fade runs only when the content's own Visibility is Visible. It restarts from 0 to 1
        /// opacity over 300 ms each time this handler passes that check.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (((FrameworkElement)Content).Visibility == Visibility.Visible)
            {
                DoubleAnimation frameChangeAnim = new DoubleAnimation();
                frameChangeAnim.Duration = new Duration(TimeSpan.FromMilliseconds(300));
                frameChangeAnim.From = 0;
                frameChangeAnim.To = 1;
                ((FrameworkElement)Content).BeginAnimation(FrameworkElement.OpacityProperty, frameChangeAnim);
            }
        }

        public enum ConnectorTypes
        {
            None,
            Middle,
            End
        }
    }
}
