/*
 * Fills a list view with four fixed page-layout choices, each with a title, description and
 * preview image path. The list is built once in the constructor and bound as the view's
 * ItemsSource, so the view shows exactly these entries.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Effects;

namespace TorvoLin
{
    /// <summary>
    /// Interaction logic for LayOut.xaml
    /// </summary>
    public partial class LayOut : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Backing list for the view. Because it is a plain List, items added after binding would
        /// not appear in the view without resetting ItemsSource.
        /// </summary>
        List<Layouts> lays = new List<Layouts>();
        public LayOut()
        {
            InitializeComponent();

            // Preview paths are absolute and point to a fixed folder, so an image appears only if
            // that file exists on the machine.
            lays.Add(new Layouts() { Titolo = "1 colonna", Descrizione = "Testo disposto su una sola colonna", FileName = @"C:\temp\lays\lay1.png" });
            lays.Add(new Layouts() { Titolo = "2 colonne", Descrizione = "Testo disposto su due colonna", FileName = @"C:\temp\lays\lay2.png" });
            lays.Add(new Layouts() { Titolo = "2 colonne ed 1 immagine", Descrizione = "Testo disposto su due colonne con una immagine", FileName = @"C:\temp\lays\lay3.png" });
            lays.Add(new Layouts() { Titolo = "2 colonne ed 2 immagine", Descrizione = "Testo disposto su due colonne con due immagine", FileName = @"C:\temp\lays\lay4.png" });


            // Binding happens after all four entries are added, so the view shows the full list on
            // first display.
            listView1.ItemsSource = lays;
        }

        private void listView1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

        }

        private void listView1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
          
        }
    }
}
