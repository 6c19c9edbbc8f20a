/*
 * A support chat button. Its URL is built from a base address chosen by connection type and, on
 * click, filled with the logged-in user's id, email and name. A click first asks for a login when
 * no credentials are stored, then starts a process with the finished URL. The control also holds
 * an embedded browser that is recreated when it has no page, shown once a page loads, and closed
 * with an animation when it navigates to nothing or to an address containing CLOSEWINDOW.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Diagnostics;
using TorvoLin.Store2.Services;
 
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace TorvoLin
{
    public partial class ucChat : UserControl
    {
        [DllImport("user32.dll", SetLastError = true)]
        internal static extern bool MoveWindow(IntPtr hWnd, int X, int Y, int nWidth, int nHeight, bool bRepaint);

        private string uriChatBase = "";
        private string uriChat = "";

        /// <summary>
        /// Starts as Reale; the constructor's switch reads it once to pick the base address.
        /// </summary>
        private TipoConnessione tipoConn = TipoConnessione.Reale;
        private enum TipoConnessione
        {
            Reale,
            Pompeo,
            Nemo,
            ww2,
            ww4,
        }

        public ucChat()
        {
            InitializeComponent();

            switch (tipoConn)
            {
                case TipoConnessione.Reale:
                    uriChatBase = "https://www.printshop.example";
                    break;
                case TipoConnessione.Nemo:
                    uriChatBase = "https://www.printshop.example";
                    break;
                case TipoConnessione.Pompeo:
                    // LAN test server: the ChatLanBaseUrl setting of the app.config (this machine by default).
                    uriChatBase = System.Configuration.ConfigurationManager.AppSettings["ChatLanBaseUrl"] ?? "http://127.0.0.1/";
                    break;
                case TipoConnessione.ww2:
                    uriChatBase = "http://ww2.printshop.example";
                    break;
                case TipoConnessione.ww4:
                    uriChatBase = "http://ww4.printshop.example";
                    break;
                default:
                    uriChatBase = "https://www.printshop.example";
                    break;
            }

            // Appends the chat page path with :idutente, :email and :nome placeholders that are
            // filled at click time. The dt value is the construction time in ticks, so it stays
            // fixed for the life of this control.
            uriChatBase = uriChatBase + "/assistenza/chatSilver.aspx?idutente=:idutente&email=:email&nome=:nome&dt=" + DateTime.Now.Ticks.ToString();
            LampeggiaChat();
        }

        private void Restore_Browser(bool force = false)
        {
            // Only a browser without a page is replaced; the new one starts hidden until
            // webBrowser_LoadCompleted shows it.
            if (webBrowser.Source == null)
            {

                webBrowser = new WebBrowser()
                {
                    Margin = new System.Windows.Thickness(5),
                    Visibility = Visibility.Hidden
                };
                webBrowser.LoadCompleted += webBrowser_LoadCompleted;
                boChat.Child = webBrowser;

                TServices.SuppressScriptErrors(webBrowser, true);
                // Navigation happens only after a click has built uriChat; until then the new
                // browser stays empty.
                if (!String.IsNullOrEmpty(uriChat))
                    webBrowser.Navigate(uriChat);
            }
        }

        private void LampeggiaChat()
        {
            var storyboard = this.FindResource("LampeggiaChat") as Storyboard;
            storyboard.Begin();
        }

        public void btnChat_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //Chiedo subito le credenziali se non le ho
            String nomeUtente = App.MySettings.utenteManager.GetUser();
            String pswCrypt = App.MySettings.utenteManager.GetPasswordCrypt();
            // If either the user name or the encrypted password is missing, DoLogin runs and both
            // are read again; if one is still missing, the method returns without opening the
            // chat.
            if (String.IsNullOrEmpty(nomeUtente) || String.IsNullOrEmpty(pswCrypt))
            {
                App.h5Main.DoLogin();
                nomeUtente = App.MySettings.utenteManager.GetUser();
                pswCrypt = App.MySettings.utenteManager.GetPasswordCrypt();
            }

            if (String.IsNullOrEmpty(nomeUtente) || String.IsNullOrEmpty(pswCrypt))
            {
                return;
            }
            // Plain text replacement fills the placeholders; for example, an id of 42 turns
            // idutente=:idutente into idutente=42. The result is kept in uriChat for
            // Restore_Browser.
            uriChat = uriChatBase
                .Replace(":idutente", App.MySettings.utenteManager.GetIDUtente().ToString())
                .Replace(":email", App.MySettings.utenteManager.Email)
                .Replace(":nome", App.MySettings.utenteManager.GetUser().ToString());

            // The chat is opened by starting a process from the URL, not by loading it into
            // webBrowser.
            Process pr = new Process()
            {
                StartInfo = new ProcessStartInfo(uriChat)
            };
            pr.Start();

        }

        private void Animation_Completed(object sender, EventArgs e)
        {
            Restore_Browser(tbAssistenza.Text == "Riduci");

        }

        private void webBrowser_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            bool CloseWindow = false;
            // A null source, or an address containing CLOSEWINDOW in any letter case, marks the
            // chat as finished.
            if (webBrowser.Source == null)
            {
                CloseWindow = true;
            }
            else if (webBrowser.Source.OriginalString.ToUpper().IndexOf("CLOSEWINDOW") >= 0)
            {
                CloseWindow = true;
            }
            // The close animation runs only while boChat's height is above 0, and tbAssistenza
            // goes back to its default text.
            if (boChat.Height > 0 & CloseWindow)
            {
                //chiudo Chat
                Storyboard storyboardB = this.FindResource("CloseChat") as Storyboard;
                tbAssistenza.Text = "Assistenza";
                storyboardB.Begin();
            }
        }
        private void webBrowser_LoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            // The waiting panel is swapped for the browser only after a page finishes loading.
            stackAttesa.Visibility = Visibility.Hidden;
            webBrowser.Visibility = Visibility.Visible;
        }

        private void Button_Click(object sender, MouseButtonEventArgs e)
        {
            Restore_Browser(true);
        }
    }
}
