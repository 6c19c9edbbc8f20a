/*
 * Dialog that asks where an item should be inserted and returns the answer through InfoPosizione.
 * It starts with the border invisible and Prima preselected. OK maps the checked radio button to
 * an InfoPosInsert value, while the close button stores None. Both buttons only start the
 * CloseWindow animation and leave the actual Close to the Completed handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace TorvoLin
{
    /// <summary>
    /// Logica di interazione per InfoPosizioneFile.xaml
    /// </summary>
    public partial class InfoPosizioneFile : Window
    {
        public InfoPosizioneFile()
        {
            InitializeComponent();           
            // Keeps the border hidden until ContentRendered begins the OpenWindow storyboard.
            infoBorder.Opacity = 0;
        }

        public InfoPosInsert InfoPosizione { get; private set; }

        void window_ContentRendered(object sender, EventArgs e)
        {
            ((Storyboard)this.FindResource("OpenWindow")).Begin();

            rbPrima.IsChecked = true;
            rbDopo.IsChecked = false;
            rbLibero.IsChecked = false;
            rbCoda.IsChecked = false;
            rbTesta.IsChecked = false;
        }

        private void Chiudi_Click(object sender, RoutedEventArgs e)
        {
            InfoPosizione = InfoPosInsert.None;
            ((Storyboard)this.FindResource("CloseWindow")).Begin();
        }

        private void Storyboard_Completed(object sender, EventArgs e)
        {
            Close();
        }

        private void btok_Click(object sender, RoutedEventArgs e)
        {
            // The checks are independent, so if several were checked the last match in this order
            // would win. With none checked, InfoPosizione keeps its previous value.
            if (rbPrima.IsChecked == true)
                InfoPosizione = InfoPosInsert.Prima;
            if (rbDopo.IsChecked == true)
                InfoPosizione = InfoPosInsert.Dopo;
            if (rbLibero.IsChecked == true)
                InfoPosizione = InfoPosInsert.Libero;
            if (rbCoda.IsChecked == true)
                InfoPosizione = InfoPosInsert.Coda;
            if (rbTesta.IsChecked == true)
                InfoPosizione = InfoPosInsert.Testa;       

            ((Storyboard)this.FindResource("CloseWindow")).Begin();
        }
    }
}
