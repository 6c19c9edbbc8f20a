/*
 * Modal dialog bound to a FolderBrowser.PhotoBrowser. Besides opening or locating the file named
 * in `txtNameFile`, it lets the user pick a page, whose index ShowInfoFoto returns once the window
 * closes.
 */
using System.Windows;
using System.Windows.Controls;

namespace TorvoLin
{
    /// <summary>
    /// Logica di interazione per winfofotoload.xaml
    /// </summary>
    public partial class winfofotoload
    {
        public winfofotoload()
        {
            InitializeComponent();            
        }

        /// <summary>
        /// -1 means no page was chosen; only Vai_Click changes it.
        /// </summary>
        private int pagego = -1;

        /// <summary>
        /// ShowDialog blocks, so the returned value is final: the chosen index, or -1 if the window
        /// was closed another way.
        /// </summary>
        public static int ShowInfoFoto(FolderBrowser.PhotoBrowser el)
        {
            var wiif = new winfofotoload();
            wiif.DataContext = el;
            wiif.ShowDialog();
            return wiif.pagego;
        }

        

        private void Applica_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Apri_Click(object sender, RoutedEventArgs e)
        {
            if (System.IO.File.Exists(txtNameFile.Text))
                System.Diagnostics.Process.Start(txtNameFile.Text);
            else
                MessageBox.Show("Il file: "+txtNameFile.Text+" è stato spostato e/o rinominato");
        }
        private void Trova_Click(object sender, RoutedEventArgs e)
        {
            if (System.IO.File.Exists(txtNameFile.Text))
            {
                // The quoted path after "/select," makes Explorer open the folder with this file
                // selected, even if the path contains spaces.
                string argument = "/select, \"" + txtNameFile.Text + "\"";

                System.Diagnostics.Process.Start("explorer.exe", argument);
            }
            else
                MessageBox.Show("Il file: " + txtNameFile.Text + " è stato spostato e/o rinominato");
        }


       

        private void Vai_Click(object sender, RoutedEventArgs e)
        {
            // Expects the clicked button's DataContext to be a PageContainer, typically an item
            // from a list in the markup. Its Index is stored before closing so ShowInfoFoto can
            // return it.
            pagego = ((FolderBrowser.PageContainer)((Button)sender).DataContext).Index;
            Close();
        }
    }
    
}
