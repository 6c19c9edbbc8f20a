/*
 * Hosts a web browser control that becomes visible after it completes a navigation. The back
 * handler calls App.h5Main.ShowStore with "Store", and the test button calls EndGadgetPers on
 * App.GadgetViewM with zeros and an empty string.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Navigation;

namespace TorvoLin.View
{
    /// <summary>
    /// Interaction logic for BrowserView.xaml
    /// </summary>
    public partial class BrowserView : UserControl
    {
        public BrowserView()
        {
            this.InitializeComponent();
            this.wb.Navigated += new NavigatedEventHandler(wb_Navigated);
        }

        void wb_Navigated(object sender, NavigationEventArgs e)
        {
            // Until the first Navigated event, wb keeps whatever visibility the XAML gives it.
            this.wb.Visibility = Visibility.Visible;
        }

       

        private void Back_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            App.h5Main.ShowStore("Store");
        }

        private void test_Click(object sender, RoutedEventArgs e)
        {


            App.GadgetViewM.EndGadgetPers(0, 0, 0, "");
        }





    }
}
