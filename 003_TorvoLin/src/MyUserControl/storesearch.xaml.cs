/*
 * A search box control that registers a bubbling routed event named Search and exposes it through
 * the OnSearch event.
 */
using System.Windows;
using System.Windows.Controls;

namespace TorvoLin.MyUserControl
{
    /// <summary>
    /// Interaction logic for storesearch.xaml
    /// </summary>
    public partial class storesearch : UserControl
    {
        public event RoutedEventHandler OnSearch
        {
            add { this.AddHandler(SearchEvent, value); }
            remove { this.RemoveHandler(SearchEvent, value); }
        }
        /// <summary>
        /// Bubble routing lets handlers on containing elements receive Search.
        /// </summary>
        public static readonly RoutedEvent SearchEvent = EventManager.RegisterRoutedEvent("Search", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(storesearch));

        public storesearch()
        {
            InitializeComponent();
        }

        #region OnSearch
        private void m_txtTest_OnSearch(object sender, RoutedEventArgs e)
        {

        }

        #endregion
    }
}
