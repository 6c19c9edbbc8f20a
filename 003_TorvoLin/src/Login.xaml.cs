using System.Windows;
using System.Windows.Input;

namespace TorvoLin
{
    /// <summary>
    /// Sign-in dialog: asks user and password and signs in through UtenteManager.DoLogin (002's
    /// Authenticate). Closes with DialogResult true on success, false when cancelled; on a refused
    /// sign-in it stays open and shows why. VerificaDaticompleti is passed on as the check for a
    /// complete address; "Ricorda la password" sets loginData.SalvaPassword.
    /// </summary>
    public partial class Login : Window
    {
        private readonly bool verificaDaticompleti;

        public Login(bool VerificaDaticompleti)
        {
            InitializeComponent();
            verificaDaticompleti = VerificaDaticompleti;
            txtUser.Text = App.MySettings.utenteManager.GetUser();
            cbSalvaPassword.IsChecked = App.MySettings.utenteManager.loginData.SalvaPassword;
        }

        private void btAccedi_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtUser.Text) || string.IsNullOrEmpty(txtPassword.Password))
            {
                Errore("Inserire utente e password");
                return;
            }
            int esito;
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                esito = App.MySettings.utenteManager.DoLogin(txtUser.Text.Trim(), txtPassword.Password, verificaDaticompleti, true, "", "");
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
            if (esito > 0)
            {
                // Settings.Save keeps the password only when asked to, for the silent sign-in at the next start.
                App.MySettings.utenteManager.loginData.SalvaPassword = cbSalvaPassword.IsChecked == true;
                DialogResult = true;
                return;
            }
            if (esito == -10)
                Errore("Account non ancora attivo");
            else if (esito == -50)
                Errore("Dati anagrafici incompleti: completare il profilo utente");
            else if (esito == -1000)
                Errore("Servizio non raggiungibile, riprovare più tardi");
            else
                Errore("Utente o password errati");
        }

        private void btAnnulla_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void Errore(string testo)
        {
            txtErrore.Text = testo;
            txtErrore.Visibility = Visibility.Visible;
        }
    }
}
