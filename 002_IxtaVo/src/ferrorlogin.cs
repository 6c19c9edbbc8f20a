using System;
using System.Windows;
using System.Windows.Controls;

namespace IxtaVo
{
    /// <summary>
    /// The window that reports a failed sign-in (ferrorlogin.xaml): who, on which system, the error and its inner error.
    /// The view has no class of its own, so the assembly holds no type derived from a WPF class and its types load
    /// where WPF is absent; only OpenWindow needs WPF.
    /// </summary>
    public static class ferrorlogin
    {
        public static void OpenWindow(string user, string os, string message, string innerMessage)
        {
            Window window = (Window)Application.LoadComponent(new Uri("/IxtaVo;component/src/ferrorlogin.xaml", UriKind.Relative));
            ((TextBlock)window.FindName("txtUtente")).Text = "Utente: " + user;
            ((TextBlock)window.FindName("txtSistema")).Text = "Sistema: " + os;
            ((TextBox)window.FindName("txtErrore")).Text = message;
            ((TextBox)window.FindName("txtErroreInterno")).Text = innerMessage;
            // The Cancel button closes the dialog.
            window.ShowDialog();
        }
    }
}
