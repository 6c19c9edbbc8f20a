/*
 * Left-hand button strip tied to one ZentazoElement, which the constructor stores and every method
 * uses. Its two click handlers forward to the element's EffectClick and PersonalizzaBordo.
 * SetQuality recolours and relabels a quality badge (brdQuality with txtQuality), and hides the
 * badge when the element carries a shape or QR text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace GarbeRel
{
    /// <summary>
    /// Interaction logic for PulsantieraSinistra.xaml
    /// </summary>
    public partial class PulsantieraSinistra : UserControl
    {

        ZentazoElement el;
        public PulsantieraSinistra(ZentazoElement el)
        {
            InitializeComponent();
            this.el = el;
        }

        /// <summary>
        /// Passing false shows a green border and a semi-transparent green text background (alpha
        /// 100 of 255) reading " Alta qualità ". Passing true shows the red " Bassa qualità "
        /// version.
        /// </summary>
        public void SetQuality(bool Quality)
        {
            // Both badge parts ignore hit testing, so clicks pass through them to whatever lies
            // beneath.
            brdQuality.IsHitTestVisible = false;
            txtQuality.IsHitTestVisible = false;
            if (!Quality)
            {
                brdQuality.BorderBrush = new SolidColorBrush(Colors.Green);
                txtQuality.Background = new SolidColorBrush(Color.FromArgb((100), (0), (255), (0)));
                txtQuality.Text = " Alta qualità ";
            }
            else
            {
                brdQuality.BorderBrush = new SolidColorBrush(Colors.Red);
                txtQuality.Background = new SolidColorBrush(Color.FromArgb((100), (255), (0), (0)));
                txtQuality.Text = " Bassa qualità ";
            }


            // The border is made visible only while this strip is itself hit-test visible, and the
            // checks below can still collapse it.
            if (this.IsHitTestVisible)
            {
                this.brdQuality.Visibility = Visibility.Visible;
            }

            // A non-empty Forma or TestoQRCode collapses both border and text, overriding the
            // branch above. A null value also counts here, because null != "" is true.
            if (el.Forma != "")
            {
                brdQuality.Visibility = Visibility.Collapsed;
                txtQuality.Visibility = Visibility.Collapsed;
            }

            if (el.TestoQRCode != "")
            {
                brdQuality.Visibility = Visibility.Collapsed;
                txtQuality.Visibility = Visibility.Collapsed;
            }
        }



        private void BEffect_Click(object sender, RoutedEventArgs e)
        {
            el.EffectClick();
        }

        private void BFrame_Click(object sender, RoutedEventArgs e)
        {
            el.PersonalizzaBordo();
        }

    }
}
