/*
 * Waiting indicator with a TextColorBrush dependency property, black by default, that is pushed
 * onto the wait element's Foreground whenever it changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace CommonData.WaitControl
{
    public partial class WaitAnimation : UserControl
    {
        public static DependencyProperty TextColorBrushProperty =
            DependencyProperty.Register("TextColorBrush", typeof(SolidColorBrush), typeof(WaitAnimation), new PropertyMetadata(new SolidColorBrush(Colors.Black), OnTextColorBrushChanged));

        public SolidColorBrush TextColorBrush
        {
            get { return (SolidColorBrush)GetValue(TextColorBrushProperty); }
            set { SetValue(TextColorBrushProperty, value); }
        }

        /// <summary>
        /// Runs only when the value changes, so until TextColorBrush is set the wait element keeps
        /// the foreground from its markup rather than the black default.
        /// </summary>
        private static void OnTextColorBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            WaitAnimation Istanza = (WaitAnimation)d;
            SolidColorBrush TargetProperty = (SolidColorBrush)e.NewValue;

            Istanza.wait.Foreground = TargetProperty;
        }

        public WaitAnimation()
        {
            InitializeComponent();
        }
    }
}
