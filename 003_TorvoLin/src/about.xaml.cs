using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace TorvoLin
{
    /// <summary>
    /// Logica di interazione per about.xaml
    /// </summary>
    public partial class about : Window
    {

        /// <summary>
        /// Dialog showing the program, price-list and graphics version strings; the logo is swapped
        /// only when App.IsBrivobex is set.
        /// </summary>
        public about()
        {
            InitializeComponent();
            if (App.IsBrivobex)
            {
                logopy.Source = ImageUtility.ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/brivobex128x128.png");
            }
            // Owner must be set before ShowDialog so CenterOwner in the XAML has a window to
            // center on.
            this.Owner = App.h5Main;
            txtVer.Text = App.VersioneZentazo;
            txtLis.Text = App.VersioneListino;
            txtGra.Text = App.VersioneGrafiche;
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        /// <summary>
        /// Blocks until OK sets DialogResult or the window is closed.
        /// </summary>
        public static void OpenAbout()
        {
            about f = new about();
            f.ShowDialog();
        }

        /// <summary>
        /// A Hyperlink inside a plain Window does not navigate by itself, so the URI is handed to
        /// the shell and the event marked handled.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
    }
}
