/*
 * A WPF dialog whose info border starts fully transparent and is animated by the infoAnima
 * storyboard once the window content first renders; both buttons simply close it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace TorvoLin
{
    /// <summary>
    /// Interaction logic for BorderDialog.xaml
    /// </summary>
    public partial class BorderDialog 
    {
        public BorderDialog()
        {
            InitializeComponent();
            // With opacity 0 set here, the border stays invisible until window_ContentRendered
            // starts infoAnima.
            this.infoBorder.Opacity = 0;
        }

        private void window_ContentRendered(object sender, EventArgs e)
        {
            Storyboard infoAnima = (Storyboard)this.FindResource("infoAnima");
            infoAnima.Begin();
        }

        private void btCanc_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            // Behaves the same as cancel: it closes without setting DialogResult.
            this.Close();
        }

        private void window_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
