using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;


namespace TorvoLin.Wizard.Facebook
{
    /// <summary>
    /// Interaction logic for titololibro.xaml
    /// </summary>
    public partial class TitoloLibro : UserControl,IWizardControl
    {
        public TitoloLibro()
        {
            InitializeComponent();
            Run r1 = new Run("  Inserisci un titolo al tuo libro");
            r1.Background = new SolidColorBrush(Colors.Transparent);
            r1.Foreground = new SolidColorBrush(Colors.White);
            r1.FontFamily = new FontFamily("lucida grande");
            r1.FontSize = 36;
            r1.FontWeight = FontWeights.Bold;
            titolo.Inlines.Add(r1);
        }

        private FrameworkElement winparent;

        public void EseguiAvanti()
        {
            // Completion is reported 500 ms later, after the wizard has moved on; the timer is
            // stopped on its first tick, so it reports only once.
            DispatcherTimer time = new DispatcherTimer();
            time.Interval = new TimeSpan(0, 0, 0, 0, 500);
            time.Tick += time_Tick;
            time.Start();
        }

        void time_Tick(object sender, EventArgs e)
        {
            ((DispatcherTimer)sender).Stop();
            ((DispatcherTimer)sender).Tick -= time_Tick;
            WinParent();
            // The current title text is the step result.
            wizard.InfoComplete(this, titololibro.Text);
        }

        public void EseguiIndietro()
        {
        }

        public void EseguiAnnulla()
        {
        }

        public FrameworkElement WinParent()
        {
            if (winparent == null)
            {
                winparent = (FrameworkElement)this.Parent;
                while (!(winparent is Window) && winparent != null)
                {
                    winparent = (FrameworkElement)winparent.Parent;

                }
            }
            return winparent;
        }

        //reset dei textbox, mi riferisco molto spesso allo stesso parent
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The cache is cleared because the page is re-hosted when the wizard navigates back to
            // it.
            winparent = null;
            // Forward stays disabled while the title is blank or equal to "Untitled Album"; back
            // is always disabled on this page.
            wizard.SetTasti(this,(titololibro.Text.Trim() != "" && titololibro.Text.Trim() != "Untitled Album"), false,true);
        }

        //gestisco i cambiamenti in modo tale da costringere l'utente a scegliere un titolo diverso da blank
        private void titololibro_TextChanged(object sender, TextChangedEventArgs e)
        {
            wizard.SetTasti(this, (titololibro.Text.Trim() != "" && titololibro.Text.Trim() != "Untitled Album"), false,true);
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
