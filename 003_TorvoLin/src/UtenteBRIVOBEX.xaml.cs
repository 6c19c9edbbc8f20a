using System.Windows;

namespace TorvoLin
{
    /// <summary>
    /// Asks the shop staff for the customer's name of an order: on OK the name goes to
    /// App.MySettings.DatiPagamento.NomeSpedizione and the "correction" choice to
    /// App.MySettings.utenteManager.RichiediCorrezione, and the dialog closes with true.
    /// </summary>
    public partial class UtenteBRIVOBEX : Window
    {
        public UtenteBRIVOBEX()
        {
            InitializeComponent();
            chkCorrezione.IsChecked = App.MySettings.utenteManager.RichiediCorrezione;
        }

        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtNome.Text))
            {
                MessageBox.Show("Inserire il nome del cliente", "Attenzione");
                return;
            }
            App.MySettings.DatiPagamento.NomeSpedizione = txtNome.Text.Trim();
            App.MySettings.utenteManager.RichiediCorrezione = chkCorrezione.IsChecked == true;
            DialogResult = true;
        }
    }
}
