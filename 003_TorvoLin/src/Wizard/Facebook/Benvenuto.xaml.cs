/*
 * Shows the opening page of the Facebook book wizard: a styled title, a click-to-start overlay and
 * entry animations. On load the page subscribes to GraficheModel.DownloadGraficheCompleted and
 * asks GraficheModel to load from the web with a fixed key string. When the download finishes, the
 * files it received are reported to the hosting wizard as this step's result. Clicking the overlay
 * starts three storyboards and hides the overlay. When the animation completes, the wizard's
 * buttons are set so that Avanti and Annulla work and Indietro stays disabled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using TorvoLin.ViewModel;
using CommonData;


namespace TorvoLin.Wizard.Facebook
{
    /// <summary>
    /// Interaction logic for benvenuto.xaml
    /// </summary>
    public partial class Benvenuto : UserControl,IWizardControl
    {
        public Benvenuto()
        {
            InitializeComponent();
            // The title is built in code as a Run appended to titolo's inlines, with a transparent
            // background and white bold 36-point text.
            Run r1 = new Run("  Il libro con le foto di facebook");
            r1.Background = new SolidColorBrush(Colors.Transparent );
            r1.Foreground = new SolidColorBrush(Colors.White);
            r1.FontFamily = new FontFamily("lucida grande");
            r1.FontSize = 36;
            r1.FontWeight = FontWeights.Bold;
            titolo.Inlines.Add(r1);
            txtBenvenuto.FontFamily = new FontFamily("lucida grande");
            txtMsg.FontFamily = new FontFamily("lucida grande");
        }

        private FrameworkElement winparent;

        public void EseguiAvanti()
        {
        }

        public void EseguiIndietro()
        {
        }

        public void EseguiAnnulla()
        {
        }
        private void GraficheModel_DownloadGraficheCompleted(object sender, EventArgsInfoFile e)
        {
            wizard.InfoComplete(this, e.Files);
        }

        public FrameworkElement WinParent()
        {
            // The result is cached in winparent. The walk climbs Parent links, casting each one to
            // FrameworkElement, until it reaches a Window or runs out of parents, so it returns
            // null when the control is not inside a window.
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

        //propietà della casella di testo nella quale viene inserita il messaggio di benvenuto
        public string MSGBenvenuto
        {
            get
            {
                return this.txtBenvenuto.Text;
            }
            set
            {
                this.txtBenvenuto.Text = value;
            }
        }

        //metodo per l'avvio dell'animazione della finestra
        public void startAnimation()
        {

            Storyboard sb = (Storyboard)this.FindResource("dinos");
            sb.Begin();
            sb = (Storyboard)this.FindResource("txts");
            sb.Begin();
            sb = (Storyboard)this.FindResource("txts2");
            sb.Begin();

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Clearing the cache makes the next WinParent call search the tree again from the
            // current parent.
            winparent = null;
            GraficheModel.DownloadGraficheCompleted += new EventHandler<EventArgsInfoFile>(GraficheModel_DownloadGraficheCompleted);
            GraficheModel.LoadFromWeb("GraficheDiServizioEdizioniæFacebook");
        }

        //gestisco il click della finestra
        private void Grid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            startAnimation();
            ((Grid)sender).Visibility = Visibility.Collapsed;

        }

        private void DoubleAnimation_Completed(object sender, EventArgs e)
        {
            wizard.SetTasti(this, true, false, true);
        }
    }
}
