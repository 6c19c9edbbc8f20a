/*
 * Dialog for entering a title. The caller can preset Titolo, which reads and writes txtTitolo
 * directly, and reads it back after closing. The close button blanks Titolo, so an empty string
 * marks a cancel, while OK keeps the typed text. Both only start the CloseWindow animation, and
 * the window closes in the Completed handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace TorvoLin
{
    /// <summary>
    /// Logica di interazione per infosalvaconnome.xaml
    /// </summary>
    public partial class infosalvaconnome : Window
    {
        public string Titolo { get { return txtTitolo.Text; } set { txtTitolo.Text = value; } }

        public infosalvaconnome()
        {
            InitializeComponent();

            this.infoBorder.Opacity = 0;
        }

        void window_ContentRendered(object sender, EventArgs e)
        {
            ((Storyboard)this.FindResource("OpenWindow")).Begin();
        }

        private void Chiudi_Click(object sender, RoutedEventArgs e)
        {
            Titolo = "";
            ((Storyboard)this.FindResource("CloseWindow")).Begin();
        }

        private void Storyboard_Completed(object sender, EventArgs e)
        {
            Close();
        }

        private void Storyboard_Completed_1(object sender, EventArgs e)
        {
            // infoBorder.Effect must be a WarpEffect here. When the storyboard hooked to this
            // handler finishes, its parameters are put back to the fixed values below.
            var fx = (this.infoBorder.Effect as WarpShaderLibrary.WarpEffect);
            fx.U3 = 0.0;
            fx.U4 = 0.0;
            fx.D1 = 1.0;
            fx.D2 = 1.0;
            fx.R4 = 1.0;
            fx.R2 = 1.0;
            fx.R3 = 1.0;
            fx.R1 = 1.0;
        }

        private void btok_Click(object sender, RoutedEventArgs e)
        {
            ((Storyboard)this.FindResource("CloseWindow")).Begin();
        }
    }
}
