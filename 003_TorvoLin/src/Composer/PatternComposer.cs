/*
 * A pattern panel that stays hidden until InitPatternComposer stores the text and the two
 * dimensions and shows it. Genera asks Generator for a pattern of the chosen type and saves its
 * high-resolution image as a PNG in the temp Pattern folder. It then hides the panel and raises
 * PatternGeneration. Annulla only hides the panel, and no event is raised.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using PatternGenerator;

namespace TorvoLin.Composer
{
    /// <summary>
    /// Pattern panel of the book composer: builds a pattern image with PatternGenerator for the
    /// page size and raises PatternGeneration with sender object[] { pattern, saved image path }.
    /// </summary>
    public class PatternComposer : UserControl
    {
        public event EventHandler PatternGeneration;

        private readonly ComboBox cbTipo = new ComboBox();
        private readonly TextBox txtTesto = new TextBox();
        private float widthCM;
        private float heightCM;

        public PatternComposer()
        {
            Visibility = Visibility.Collapsed;
            // The combo lists every PatternTypes value, with the first one preselected, so
            // SelectedItem has a value when Genera casts it.
            cbTipo.ItemsSource = Enum.GetValues(typeof(PatternTypes));
            cbTipo.SelectedIndex = 0;
            Button genera = new Button() { Content = "Genera" };
            genera.Click += (s, e) => Genera();
            Button annulla = new Button() { Content = "Annulla" };
            annulla.Click += (s, e) => Visibility = Visibility.Collapsed;
            StackPanel sp = new StackPanel();
            sp.Children.Add(cbTipo);
            sp.Children.Add(txtTesto);
            sp.Children.Add(genera);
            sp.Children.Add(annulla);
            Content = sp;
        }

        /// <summary>
        /// The values are kept as given and passed unchanged to CreaPattern.
        /// </summary>
        public void InitPatternComposer(string testo, float width, float height)
        {
            txtTesto.Text = testo;
            widthCM = width;
            heightCM = height;
            Visibility = Visibility.Visible;
        }

        private void Genera()
        {
            Pattern pattern = new Generator().CreaPattern((PatternTypes)cbTipo.SelectedItem, txtTesto.Text, widthCM, heightCM);
            // When no pattern or no image comes back, the panel stays open and no event is raised.
            if (pattern == null || pattern.ImageHightResolution == null)
                return;
            string dir = Path.Combine(Path.GetTempPath(), "Pattern");
            Directory.CreateDirectory(dir);
            // The "N" format gives 32 hex digits with no hyphens. Each run writes a new file, and
            // earlier files stay in the folder.
            string path = Path.Combine(dir, Guid.NewGuid().ToString("N") + ".png");
            pattern.ImageHightResolution.Save(path, System.Drawing.Imaging.ImageFormat.Png);
            Visibility = Visibility.Collapsed;
            // The sender is the array, not the control, so handlers must cast sender to object[]
            // and read the pattern at index 0 and the path at index 1.
            PatternGeneration?.Invoke(new object[] { pattern, path }, EventArgs.Empty);
        }
    }
}
