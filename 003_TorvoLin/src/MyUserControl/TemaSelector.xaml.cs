/*
 * Lets the user step through themes held in the shared App.storeViewModel and reports Apply or
 * Cancel to ancestor elements. The grid's DataContext is that shared view model. LoadTemi refills
 * TemiInUso, and the forward and back buttons move SelectedTema by one position. The Applica and
 * Annulla buttons raise a bubbling TSClick routed event whose arguments carry the TSClicks value.
 */
using System.Windows;
using System.Windows.Controls;
using TorvoLin.Data;
using CalroBex;


namespace TorvoLin.MyUserControl
{    
    public partial class TemaSelector : System.Windows.Controls.UserControl
    {
        public delegate void RoutedEventClickHandler(object sender, RoutedEventTSClickEventArgs e);

        public TemaSelector()
        {
            InitializeComponent();
            mainGrid.DataContext = App.storeViewModel;           
        }

        /// <summary>
        /// Bubbles upward from this control, so any ancestor can handle TSClick.
        /// </summary>
        public static readonly RoutedEvent TSClickEvent = EventManager.RegisterRoutedEvent("TSClick", RoutingStrategy.Bubble, typeof(RoutedEventClickHandler), typeof(TemaSelector));

        public event RoutedEventClickHandler TSClick
        {
            add { AddHandler(TSClickEvent, value); }
            remove { RemoveHandler(TSClickEvent, value); }
        }

        void RaiseTSClickEvent(RoutedEvent e, TSClicks clickOperation)
        {
            RoutedEventTSClickEventArgs e1 = new RoutedEventTSClickEventArgs(e);
            e1.ClickOperation = clickOperation;
            RaiseEvent(e1);
        }

        /// <summary>
        /// Clears and refills the existing TemiInUso instead of assigning a new collection, so the
        /// instance already bound stays in place.
        /// </summary>
        public void LoadTemi(ListaTemi TemiForLoad)
        {
            App.storeViewModel.TemiInUso.Clear();
            foreach (TemiInfo ti in TemiForLoad)
            {
                App.storeViewModel.TemiInUso.Add(ti);
            }
        }

        /// <summary>
        /// IndexOf returns -1 when SelectedTema is not in the list, so forward then picks index 0.
        /// At the last theme, for example index 2 of 3, nothing changes.
        /// </summary>
        private void btnavanti_Click(object sender, RoutedEventArgs e)
        {
            int curIndex=App.storeViewModel.TemiInUso.IndexOf(App.storeViewModel.SelectedTema);
            if ((curIndex + 1) < App.storeViewModel.TemiInUso.Count)
                App.storeViewModel.SelectedTema = App.storeViewModel.TemiInUso[curIndex+1];
            lbTemi.ScrollIntoView(lbTemi.SelectedItem);
        }

        /// <summary>
        /// At index 0, or when the selection is not found (-1), the selection stays as it is.
        /// </summary>
        private void btnindietro_Click(object sender, RoutedEventArgs e)
        {
            int curIndex = App.storeViewModel.TemiInUso.IndexOf(App.storeViewModel.SelectedTema);
            if ((curIndex - 1) >= 0)
                App.storeViewModel.SelectedTema = App.storeViewModel.TemiInUso[curIndex - 1];
            lbTemi.ScrollIntoView(lbTemi.SelectedItem);
        }

        private void lbTemi_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Sets ClickOperation to Applica; Annulla_Click does the same with Annulla.
        /// </summary>
        private void Applica_Click(object sender, RoutedEventArgs e)
        {
            if (TSClickEvent != null)
            {
                RaiseTSClickEvent(TSClickEvent, TSClicks.Applica);
            }
        }

        private void Annulla_Click(object sender, RoutedEventArgs e)
        {
            if (TSClickEvent != null)
            {
                RaiseTSClickEvent(TSClickEvent, TSClicks.Annulla);
            }
        }       
    }

    

    public class RoutedEventTSClickEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Sets RoutedEvent here so RaiseEvent knows which event to route.
        /// </summary>
        public RoutedEventTSClickEventArgs(RoutedEvent e)
        {
            this.RoutedEvent = e;
        }

        public TSClicks ClickOperation { get; set; }
    }
}
