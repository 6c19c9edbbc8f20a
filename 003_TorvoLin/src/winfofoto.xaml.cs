/*
 * Modal dialog that shows a GarbeRel.ZentazoElement through its DataContext. It can open the file
 * named in `txtNameFile` or show it selected in Explorer; both actions check that the file still
 * exists and otherwise report it as moved or renamed.
 */
using System.Windows;
using System.Windows.Controls;

namespace TorvoLin
{
    /// <summary>
    /// Logica di interazione per winfofoto.xaml
    /// </summary>
    public partial class winfofoto
    {
        public winfofoto()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ShowDialog blocks until the window closes.
        /// </summary>
        public static void ShowInfoFoto(GarbeRel.ZentazoElement el)
        {
            var wiif = new winfofoto();
            wiif.DataContext = el;
            wiif.ShowDialog();
        }

        

        /// <summary>
        /// Only closes the window; nothing is written back here.
        /// </summary>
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
                // "/select," opens the containing folder with the file highlighted, and the quotes
                // keep paths with spaces intact.
                string argument = "/select, \"" + txtNameFile.Text + "\"";

                System.Diagnostics.Process.Start("explorer.exe", argument);
            }
            else
                MessageBox.Show("Il file: " + txtNameFile.Text + " è stato spostato e/o rinominato");
        }
    }
}
