/*
 * Modal confirmation dialog owned by the main window that returns true from OK and false from
 * Cancel. Empty subtitle or description arguments keep the texts already set on the controls. In
 * the Brivobex build it shows that logo and a "don't warn again" checkbox when a subtitle is
 * given. The checkbox state is stored under the checkbox's name whichever button closes the
 * dialog.
 */
using System.Windows;
using System.Windows.Controls;
using WindowStyle = System.Windows.WindowStyle;
using ResizeMode = System.Windows.ResizeMode;
using System.Xml.Serialization;

namespace TorvoLin
{
    /// <summary>
    /// Interaction logic for accettazionenocorrezione.xaml
    /// </summary>
    public partial class accettazionenocorrezione : Window
    {
        public accettazionenocorrezione() : this("", "")
        {
        }
        public accettazionenocorrezione(string sottotitolo, string descrizione)
        {
            this.InitializeComponent();
            // The "don't show again" box appears only for Brivobex and only when a subtitle is given.
            CBRCORR001.Visibility = Visibility.Collapsed;
            if (App.IsBrivobex)
            {
                this.logopy.Source = ImageUtility.ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/brivobex128x128.png");
                if (sottotitolo != "")
                    CBRCORR001.Visibility = Visibility.Visible;
            }

            if (sottotitolo != "")
                this.txInfo_Copy.Text = sottotitolo;

            if (descrizione != "")
                this.tbUser.Text = descrizione;

            Owner = App.h5Main;
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        { 
            if (App.IsBrivobex)
            {
                // The value is stored even when the box was hidden because no subtitle was given.
                Manager.Remembermanager.GetRemember(CBRCORR001.Name).NoAvviso = CBRCORR001.IsChecked.Value;
            }
            this.DialogResult = true;
            Close();
        }
        private void Ann_Click(object sender, RoutedEventArgs e)
        {
            if (App.IsBrivobex)
            {
                Manager.Remembermanager.GetRemember(CBRCORR001.Name).NoAvviso = CBRCORR001.IsChecked.Value;
            }
            this.DialogResult = false;
            Close();        
        }

    }
}
