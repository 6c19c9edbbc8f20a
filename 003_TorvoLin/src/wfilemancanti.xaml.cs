/*
 * Shows a list of file names in a dialog and returns the user's Yes or No choice. openDialog
 * builds the window owned by the main window, fills txtFiles, blocks in ShowDialog and then reads
 * the result field. That field stays No if the window is closed without pressing either button.
 */
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TorvoLin
{
    /// <summary>
    /// Logica di interazione per wfilemancanti.xaml
    /// </summary>
    public partial class wfilemancanti : Window
    {
        MessageBoxResult result = MessageBoxResult.No;
        public wfilemancanti()
        {
            InitializeComponent();
        }

        public static MessageBoxResult openDialog(string files)
        {
            // The nested initializer sets txtFiles.Text after the constructor has run
            // InitializeComponent, so the control already exists.
            wfilemancanti GF = new wfilemancanti() { Owner = App.h5Main, txtFiles = { Text = files } };
            GF.ShowDialog();
            return GF.result;
        }

        private void SI_CLIK(object sender, RoutedEventArgs e)
        {
            result = MessageBoxResult.Yes;
            this.Close();
        }
        private void NO_CLIK(object sender, RoutedEventArgs e)
        {
            result = MessageBoxResult.No;
            this.Close();
        }

        private void TextBlock_Click(object sender, MouseButtonEventArgs e)
        {
            // Creates the folder first so it exists when Explorer is asked to open it.
            if (!Directory.Exists(CommonData.ZentazoPath.ZentazoFotoScioltePath))
            {
                Directory.CreateDirectory(CommonData.ZentazoPath.ZentazoFotoScioltePath);
            }
            Process.Start("explorer.exe", CommonData.ZentazoPath.ZentazoFotoScioltePath);
        }

    }
}
