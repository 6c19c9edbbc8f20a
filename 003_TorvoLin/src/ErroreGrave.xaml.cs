using System;
using System.Windows;

namespace TorvoLin
{
    /// <summary>
    /// Dialog shown for an exception nobody handled: its message and, below, the full details
    /// (which can be copied to the clipboard).
    /// </summary>
    public partial class ErroreGrave : Window
    {
        private Exception eccezione;

        public ErroreGrave()
        {
            InitializeComponent();
        }

        public Exception Eccezione
        {
            get { return eccezione; }
            set
            {
                eccezione = value;
                txtMessaggio.Text = value == null ? "" : value.Message;
                txtDettaglio.Text = value == null ? "" : value.ToString();
            }
        }

        private void btCopia_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Clipboard.SetText(txtDettaglio.Text);
            }
            catch (Exception)
            {
            }
        }

        private void btChiudi_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
