using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace TorvoLin
{
    /// <summary>
    /// Logica di interazione per inforecuperacomposizione.xaml
    /// </summary>
    public partial class InfoRecupera : Window
    {
        /// <summary>
        /// Stays at its default value if the window is closed with Annulla, because only btok_Click
        /// assigns it.
        /// </summary>
        public IRecuperoProject RecuperoProject { get; private set; }
        /// <summary>
        ///  Inizializzo la finestra per il recupero della composizione.
        /// </summary>
        public InfoRecupera()
        {
            InitializeComponent();
            

            // The border starts hidden so it does not flash at full opacity before OpenWindow
            // fades it in from 0.
            this.infoBorder.Opacity = 0;
            
        }
        #region window_ContentRendered
        /// <summary>
        /// Lancio l'animazione quando il contenuto è renderizzato.
        /// </summary>
        private void window_ContentRendered(object sender, EventArgs e)
        {
            (this.FindResource("OpenWindow") as Storyboard).Begin();
            // "Recupera" is the preselected choice, so OK pressed without touching anything
            // recovers the composition.
            this.rbPrima.IsChecked = true;
            this.rbDopo.IsChecked = false;
        }
        #endregion

        #region Chiudi_Click
        /// <summary>
        /// Chiudo la finestra.
        /// </summary>
        private void Chiudi_Click(object sender, RoutedEventArgs e)
        {
            (this.FindResource("CloseWindow") as Storyboard).Begin();
        }

        #endregion

        #region Storyboard_Completed
        /// <summary>
        /// Chiudo la finestra quando il completed dell'animazione.
        /// </summary>
        private void Storyboard_Completed(object sender, EventArgs e)
        {
            // Called when CloseWindow ends; every close path waits for the fade-out.
            this.Close();
        }
        #endregion

        #region btok_Click
        /// <summary>
        /// Prima di chiudere assegno la selezione fatta dall'utente.
        /// </summary>
        private void btok_Click(object sender, RoutedEventArgs e)
        {
            // The two checks are independent ifs; if neither button is checked, RecuperoProject
            // keeps its previous value.
            if (this.rbPrima.IsChecked == true)
            {
                this.RecuperoProject = IRecuperoProject.Recupera;
            }
            if (this.rbDopo.IsChecked == true)
            {
                this.RecuperoProject = IRecuperoProject.None;
            }

            (this.FindResource("CloseWindow") as Storyboard).Begin();
        }
        #endregion
    }
}
