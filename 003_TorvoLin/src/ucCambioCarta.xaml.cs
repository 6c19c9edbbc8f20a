/*
 * A panel for changing the paper of the active order. Initialize shows only the paper buttons that
 * the order's info lists, and a click stores the chosen paper and hides the control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System.DirectoryServices.AccountManagement;

namespace TorvoLin
{
    /// <summary>
    /// Interaction logic for ucCambioCarta.xaml
    /// </summary>
    public partial class ucCambioCarta : UserControl
    {
        public ucCambioCarta()
        {
            // Required to initialize variables
            InitializeComponent();
        }
        private void btOpaca_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The paper value comes from the clicked element's Tag, so that element needs a Tag; a
            // null Tag throws here.
            App.ActiveOrdine.Carta = ((sender as FrameworkElement).Tag.ToString());
            // This hides the whole control, while Initialize only makes brdCarta visible.
            Visibility = Visibility.Hidden;
        }

        public void Initialize()
        {
            bt1000.Visibility = Visibility.Hidden;
            btLucida.Visibility = Visibility.Hidden;
            // Prefix checks ignore letter case: any entry starting with silk shows bt1000, and any
            // starting with lucida shows btLucida. With no match, both stay hidden.
            foreach (string scarta in App.ActiveOrdine.Info.FormatiCarta)
            {
                if (scarta.ToLower().StartsWith("silk"))
                {
                    bt1000.Visibility = Visibility.Visible;
                }
                if (scarta.ToLower().StartsWith("lucida"))
                {
                    btLucida.Visibility = Visibility.Visible;
                }
            }
            brdCarta.Visibility = Visibility.Visible;
        }
    }
}
