/*
 * Shows a small waiting window whose text blinks, and turns on the wait cursor while the window is
 * loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TorvoLin.Threading
{
    /// <summary>
    /// Interaction logic for Loading.xaml
    /// </summary>
    public partial class Loading : Window
    {
        public Loading()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Optional message, read in Window_Loaded, where it replaces any text that Show(string)
        /// put in txt.
        /// </summary>
        public string TestoLoad { get; set; }
        public void Show(string message)
        {
            txt.Text = message;
            base.Show();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The wait cursor is cleared again in Window_Unloaded, so it lasts as long as the
            // window is loaded.
            Mouse.OverrideCursor = Cursors.Wait;

            if (TestoLoad != null)
                txt.Text = TestoLoad;

            System.Windows.Media.Animation.DoubleAnimation DAnimation = new System.Windows.Media.Animation.DoubleAnimation();
            DAnimation.AutoReverse = true;
            DAnimation.Duration = TimeSpan.FromSeconds(0.2);
            DAnimation.From = 1.0;
            DAnimation.To = 0;
            System.Windows.Media.Animation.Storyboard sb = new System.Windows.Media.Animation.Storyboard();
            sb.Children.Add(DAnimation);
            System.Windows.Media.Animation.Storyboard.SetTargetName(DAnimation, "txt");
            System.Windows.Media.Animation.Storyboard.SetTargetProperty(DAnimation,
                    new PropertyPath(System.Windows.Controls.TextBlock.OpacityProperty));
            // Each cycle fades txt from 1 to 0 in 0.2 s and back, taking 0.4 s, so the 3-second
            // repeat gives about seven and a half blinks.
            sb.RepeatBehavior = new System.Windows.Media.Animation.RepeatBehavior(TimeSpan.FromSeconds(3));
            sb.Begin(this);
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = null;
        }
    }
}
