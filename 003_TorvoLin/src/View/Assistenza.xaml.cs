/*
 * Hosts a window whose embedded browser opens a fixed chat page once the window has loaded, and
 * shows the tbLoad indicator until a navigation finishes. ShowAssistenza opens the window without
 * blocking the caller, and Chiudi closes it.
 */
using System.Windows;
using System.Windows.Controls;

namespace TorvoLin.View
{
    /// <summary>
    /// Logica di interazione per Assistenza.xaml
    /// </summary>
    public partial class Assistenza : Window
    {
        public Assistenza()
        {
            this.InitializeComponent();

            // Insert code required on object creation below this point.
            this.Loaded+=new RoutedEventHandler(Assistenza_Loaded);
        }

        void Assistenza_Loaded(object sender, RoutedEventArgs e)
        {
            tbLoad.Visibility= Visibility.Visible;
            
            // browser_Navigated hides the loading indicator that was made visible just before this
            // call.
            browser.Navigate("http://mobile.chat.example/DRDchat.aspx?auth=AUTH_TOKEN_PLACEHOLDER");
            browser.Navigated+=new System.Windows.Navigation.NavigatedEventHandler(browser_Navigated);
            
        }

        void browser_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            tbLoad.Visibility = Visibility.Collapsed;
        }

        public void ShowAssistenza() { Show(); }

        private void Chiudi_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
