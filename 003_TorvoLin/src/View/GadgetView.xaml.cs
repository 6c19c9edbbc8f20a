/*
 * Control that hosts a web browser view with links back to the store and to the end of gadget
 * personalisation.
 */
namespace TorvoLin.View
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;
    using System.Xml.Serialization;

    /// <summary>
    /// Interaction logic for GadgetView.xaml
    /// </summary>
    public partial class GadgetView : UserControl
    {
        public GadgetView()
        {
            InitializeComponent();
            wb.Navigated += new System.Windows.Navigation.NavigatedEventHandler(wb_Navigated);
            // The link starts hidden, and wb becomes visible only in wb_Navigated, after a
            // navigation completes.
            txtLink.Visibility = Visibility.Hidden;
        }

        private void wb_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            wb.Visibility = Visibility.Visible;
        }

        private void Back_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            App.h5Main.ShowStore("Store");
        }

        private void test_Click(object sender, RoutedEventArgs e)
        {
            // Passes zeros and an empty string to EndGadgetPers.
            App.GadgetViewM.EndGadgetPers(0, 0, 0, "");
        }
    }
}
