using System.Windows;

namespace TorvoLin
{
    /// <summary>
    /// Modal window holding the frame and passe-partout composer of a book-frame order.
    /// </summary>
    public partial class wquadrolibro : Window
    {
        public wquadrolibro()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opens the composer on the active order's book and returns when the user closes it; the
        /// composer saves the choices on the active order before it raises ChiudiClick.
        /// </summary>
        public static void OpenQuadroLibro(Window owner, CalroBex.LibriElement.Libro libro)
        {
            wquadrolibro w = new wquadrolibro();
            w.Owner = owner;
            w.composer.InitComposer(libro);
            w.ShowDialog();
        }

        private void composer_ChiudiClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
