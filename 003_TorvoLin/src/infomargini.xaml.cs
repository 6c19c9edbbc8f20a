using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace TorvoLin
{
    /// <summary>
    /// Logica di interazione per infomargini.xaml
    /// </summary>
    public partial class Infomargini : Window
    {
        /// <summary>
        ///  Inizializzo la finestra.
        /// </summary>
        public Infomargini()
        {
            InitializeComponent();


            // The border is hidden until OpenWindow fades it in, which avoids a flash before the
            // animation.
            this.infoBorder.Opacity = 0;

        }
        /// <summary>
        /// Restituisce la tipologia di margini scelta.
        /// </summary>
        public IInfoMarginiDoc InfoMarginiDoc { get; private set; }
        #region window_ContentRendered
        /// <summary>
        /// Lancio l'animazione quando il contenuto è renderizzato.
        /// </summary>
        private void window_ContentRendered(object sender, EventArgs e)
        {
            (this.FindResource("OpenWindow") as Storyboard).Begin();
            // "Sezione aurea" is the default, so OK with no change gives Aurea.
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
            // Cancelling sets None explicitly, so the caller can tell a cancel apart from a choice
            // made with OK.
            this.InfoMarginiDoc = IInfoMarginiDoc.None;
            (this.FindResource("CloseWindow") as Storyboard).Begin();
        }
        #endregion

        #region Storyboard_Completed
        /// <summary>
        /// Chiudo la finestra quando il completed dell'animazione.
        /// </summary>
        private void Storyboard_Completed(object sender, EventArgs e)
        {
            // Called when CloseWindow ends, so the window closes only after the fade-out.
            this.Close();
        }
        #endregion

        #region btok_Click
        /// <summary>
        /// Prima di chiudere assegno la selezione fatta dall'utente.
        /// </summary>
        private void btok_Click(object sender, RoutedEventArgs e)
        {
            // If neither radio button is checked, InfoMarginiDoc keeps whatever value it had
            // before.
            if (this.rbPrima.IsChecked == true)
            {
                this.InfoMarginiDoc = IInfoMarginiDoc.Aurea;
            }
            if (this.rbDopo.IsChecked == true)
            {
                this.InfoMarginiDoc = IInfoMarginiDoc.Custom;
            }

            (this.FindResource("CloseWindow") as Storyboard).Begin();
        }
        #endregion
    }
}
