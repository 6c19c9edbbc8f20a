/*
 * Dialog listing up to three earlier saves of an order's book file, each with its age, and
 * returning the path of the save the user picks. Open fills the buttons and blocks in ShowDialog,
 * and the click handlers set FileToOpen before closing the dialog through DialogResult.
 */
namespace TorvoLin.View
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.IO;

    /// <summary>
    /// Interaction logic for SalvataggioPrecedente.xaml
    /// </summary>
    public partial class SalvataggioPrecedente : Window
    {
        public SalvataggioPrecedente()
        {
            InitializeComponent();
        }

        public string FileToOpen { get; set; }
        string rev1 { get; set; }
        string rev2 { get; set; }
        string rev3 { get; set; }

        /// <summary>
        /// Save paths sit beside the book file with "rev1", "rev2" and "rev3" inserted before the
        /// extension, so C:\x\libro.pdf gives C:\x\librorev1.pdf. It returns "" without showing the
        /// dialog when rev1 is missing, whatever rev2 and rev3 are. After the dialog closes it
        /// returns FileToOpen, which no handler sets when the user cancels.
        /// </summary>
        public string Open(CalroBex.StoreElement.Ordine ord)
        {
            string fileLibroSenzaEstensione = Path.GetFileNameWithoutExtension(ord.FileLibro.FileName);
            string est = Path.GetExtension(ord.FileLibro.FileName);
            string dirprinc = Path.GetDirectoryName(ord.FileLibro.FileName);

            rev1 = Path.Combine(dirprinc, fileLibroSenzaEstensione + "rev1" + est);
            rev2 = Path.Combine(dirprinc, fileLibroSenzaEstensione + "rev2" + est);
            rev3 = Path.Combine(dirprinc, fileLibroSenzaEstensione + "rev3" + est);

            // Only rev1 decides whether the dialog opens at all.
            if (File.Exists(rev1))
            {
                DateTime dt = File.GetLastWriteTime(rev1);
                // The age uses local time on both sides, because File.GetLastWriteTime and
                // DateTime.Now both return local time.
                TimeSpan ts = DateTime.Now - dt;
                bt1.Visibility = Visibility.Visible;

                if (ts.TotalHours < 1)
                {
                    bt1.Content = "Salvataggio 1: " + ts.Minutes + " minuti fa";
                }
                else if (ts.TotalHours > 24)
                {
                    // An age of 30 hours gives TotalHours 30, so this shows "1 giorni e 6 ore fa".
                    bt1.Content = "Salvataggio 1: " + ts.Days + " giorni e " + ts.Hours + " ore fa";
                }
                else
                {
                    // An age of 2 h 15 min shows "2 ore e 15 minuti fa".
                    bt1.Content = "Salvataggio 1: " + ts.Hours + " ore e " + ts.Minutes + " minuti fa";
                }
            }
            else
            {
                MessageBox.Show("Non sono presenti salvataggi precedenti per questo ordine.");
                return "";
            }

            if (File.Exists(rev2))
            {
                DateTime dt = File.GetLastWriteTime(rev2);
                TimeSpan ts = DateTime.Now - dt;
                bt2.Visibility = Visibility.Visible;

                if (ts.TotalHours < 1)
                {
                    bt2.Content = "Salvataggio 2: " + ts.Minutes + " minuti fa";
                }
                else if (ts.TotalHours > 24)
                {
                    bt2.Content = "Salvataggio 2: " + ts.Days + " giorni e " + ts.Hours + " ore fa";
                }
                else
                {
                    bt2.Content = "Salvataggio 2: " + ts.Hours + " ore e " + ts.Minutes + " minuti fa";
                }
            }
            else
            {
                // A missing second or third save only hides its button.
                bt2.Visibility = Visibility.Hidden;
            }

            if (File.Exists(rev3))
            {
                DateTime dt = File.GetLastWriteTime(rev3);
                TimeSpan ts = DateTime.Now - dt;
                bt3.Visibility = Visibility.Visible;

                if (ts.TotalHours < 1)
                {
                    bt3.Content = "Salvataggio 3: " + ts.Minutes + " minuti fa";
                }
                else if (ts.TotalHours > 24)
                {
                    bt3.Content = "Salvataggio 3: " + ts.Days + " giorni e " + ts.Hours + " ore fa";
                }
                else
                {
                    bt3.Content = "Salvataggio 3: " + ts.Hours + " ore e " + ts.Minutes + " minuti fa";
                }
            }
            else
            {
                bt3.Visibility = Visibility.Hidden;
            }

            // ShowDialog blocks here until a handler sets DialogResult or the window is closed.
            this.ShowDialog();
            return FileToOpen;
        }

        private void Annulla_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the dialog and leaves FileToOpen unchanged.
            this.DialogResult = false;
        }

        private void rev1_Click(object sender, RoutedEventArgs e)
        {
            FileToOpen = rev1;
            // Setting DialogResult to true closes the dialog, so Open returns rev1.
            this.DialogResult = true;
            
        }

        private void rev2_Click(object sender, RoutedEventArgs e)
        {
            FileToOpen = rev2;
            this.DialogResult = true;
        }

        private void rev3_Click(object sender, RoutedEventArgs e)
        {
            FileToOpen = rev3;
            this.DialogResult = true;
        }
    }
}
