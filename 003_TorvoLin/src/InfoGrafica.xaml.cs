/*
 * Dialog that asks for a graphics layout, left, right or full, and leaves the answer in
 * infoGrafica for the caller to read once the window has closed. Full is preselected when the
 * content first renders. OK stores the checked option, Chiudi stores NonAssegnato, and both close
 * through the closing animation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalroBex;
using System.Windows.Media.Animation;
using CommonData;
using CalroBex.VisualElement;

namespace TorvoLin
{
    /// <summary>
    /// Logica di interazione per InfoGrafica.xaml
    /// </summary>
    public partial class InfoGrafica : Window
    {
        public GraficheLayout infoGrafica { get; private set; }
        public InfoGrafica()
        {
            InitializeComponent();
            infoBorder.Opacity = 0;
           
        }

        private void window_ContentRendered(object sender, EventArgs e)
        {
            ((Storyboard)FindResource("OpenWindow")).Begin();
            rbSinistra.IsChecked = false;
            rbDestra.IsChecked = false;
            rbFull.IsChecked = true;

        }

        private void Chiudi_Click(object sender, RoutedEventArgs e)
        {
            // Cancel reports NonAssegnato instead of leaving an earlier choice in place.
            infoGrafica = GraficheLayout.NonAssegnato;
            ((Storyboard)FindResource("CloseWindow")).Begin();
        }

        private void Storyboard_Completed(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// If no option is checked, infoGrafica keeps its previous value.
        /// </summary>
        private void btok_Click(object sender, RoutedEventArgs e)
        {
            if (rbSinistra.IsChecked==true)
            {
                infoGrafica = GraficheLayout.Sinistra;
            }
            if (rbDestra.IsChecked == true)
            {
                infoGrafica = GraficheLayout.Destra;
            }
            if (rbFull.IsChecked == true)
            {
                infoGrafica = GraficheLayout.Full;
            }
            ((Storyboard)FindResource("CloseWindow")).Begin();


        }
    }
}
