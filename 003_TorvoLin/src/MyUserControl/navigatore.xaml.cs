/*
 * Breadcrumb bar bound to the shared App.NavigatoreVM. It listens to both view model events to
 * update the back button, the parent title and the current title. Clicking a trail item or the
 * back area first raises a bubbling CheckNavigator event. Its Source is the second-to-last node,
 * or the only node. Handlers can then set NavigatoreVM.Cancel to true. If Cancel is false, the
 * trail is trimmed and a bubbling Click event reports the target node.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TorvoLin.MyUserControl
{
    /// <summary>
    /// Interaction logic for navigatore.xaml
    /// </summary>
    public partial class navigatore : UserControl
    {
        public delegate void RoutedEventClickHandler(object sender, RoutedEventArgs e);

        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(RoutedEventClickHandler), typeof(navigatore));
        public static readonly RoutedEvent CheckNavigatorEvent = EventManager.RegisterRoutedEvent("CheckNavigator", RoutingStrategy.Bubble, typeof(RoutedEventClickHandler), typeof(navigatore));

        public event RoutedEventClickHandler Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }

        public event RoutedEventClickHandler CheckNavigator
        {
            add { AddHandler(CheckNavigatorEvent, value); }
            remove { RemoveHandler(CheckNavigatorEvent, value); }
        }

        public navigatore()
        {
            InitializeComponent();
            DataContext = App.NavigatoreVM;
            App.NavigatoreVM.NavigatoreAggiornato += NavigatoreVM_NavigatoreAggiornato;
            App.NavigatoreVM.TitoloNavigatoreAggiornato+=Titolo_NavigatoreAggiornato;
        }

        /// <summary>
        /// With one node the back control is hidden and ignores hits. txtNodoCorrente shows the
        /// parent (second-to-last) title; with one node it keeps its earlier text. CurrentNodo is
        /// used without a null check because this event fires only after the last node was marked
        /// Current.
        /// </summary>
        private void NavigatoreVM_NavigatoreAggiornato(object sender, System.EventArgs e)
        {
            //La visibilit del bottone indietro in base al tipo di attore chiamante
            if (App.NavigatoreVM.NavigatorTree.Count == 1)
            {
                this.backControl.Visibility = System.Windows.Visibility.Collapsed;
                this.backControl.IsHitTestVisible = false;
            }
            else
            {
                this.backControl.IsHitTestVisible = true;
                this.backControl.Visibility = System.Windows.Visibility.Visible;
            }

            if (App.NavigatoreVM.NavigatorTree.Count >= 2)
            {
                this.txtNodoCorrente.Text = App.NavigatoreVM.NavigatorTree[App.NavigatoreVM.NavigatorTree.Count - 2].Titolo;
            }
            
            titolo.Text = App.NavigatoreVM.CurrentNodo.Titolo;
            // The title text is left blank when the current node is titled "PartyPix".
            if (App.NavigatoreVM.CurrentNodo.Titolo == "PartyPix")
                titolo.Text = "";
        }     

        /// <summary>
        /// Raised by AddNodo without a refresh, where CurrentNodo can be null, hence the check.
        /// Back button visibility is not updated on this path.
        /// </summary>
        private void Titolo_NavigatoreAggiornato(object sender, System.EventArgs e) {
            if (App.NavigatoreVM.NavigatorTree.Count >= 2)
                this.txtNodoCorrente.Text = App.NavigatoreVM.NavigatorTree[App.NavigatoreVM.NavigatorTree.Count - 2].Titolo;            
           
            if (App.NavigatoreVM.CurrentNodo != null)
            {
                titolo.Text = App.NavigatoreVM.CurrentNodo.Titolo;
                if (App.NavigatoreVM.CurrentNodo.Titolo == "PartyPix")
                    titolo.Text = "";
            }
        }

        /// <summary>
        /// Rebuilds the trail from its titles up to and including the clicked node. Example:
        /// A&gt;B&gt;C, click B gives A&gt;B. AddPath creates new elements, so Click's Source is
        /// the clicked element from the old trail, not the one now in it. If the sender's
        /// DataContext is not a NavigatorElement, every title is kept.
        /// </summary>
        void StackPanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (CheckNavigatorEvent != null)
                RaiseEvent(new RoutedEventArgs(CheckNavigatorEvent) { Source = App.NavigatoreVM.NavigatorTree.Count>1? App.NavigatoreVM.NavigatorTree[App.NavigatoreVM.NavigatorTree.Count-2]:App.NavigatoreVM.NavigatorTree[App.NavigatoreVM.NavigatorTree.Count - 1] });

            if (!App.NavigatoreVM.Cancel)
            {
                var elencovoci = new List<string>();
                foreach (NavigatorElement ne in App.NavigatoreVM.NavigatorTree)
                {
                    elencovoci.Add(ne.Titolo);
                    if (((FrameworkElement)sender).DataContext is NavigatorElement && ((NavigatorElement)((FrameworkElement)sender).DataContext).Titolo == ne.Titolo)
                        break;
                }

                App.NavigatoreVM.AddPath(elencovoci.ToArray());

            if (ClickEvent != null)
                RaiseEvent(new RoutedEventArgs(ClickEvent) { Source = ((FrameworkElement)sender).DataContext });
            }
        }

        /// <summary>
        /// Back steps one node out after the CheckNavigator veto check. Click's Source is the new
        /// last node, e.g. trail A&gt;B&gt;C becomes A&gt;B and Source is B.
        /// </summary>
        private void back_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (CheckNavigatorEvent != null)
                RaiseEvent(new RoutedEventArgs(CheckNavigatorEvent) { Source = App.NavigatoreVM.NavigatorTree.Count > 1 ? App.NavigatoreVM.NavigatorTree[App.NavigatoreVM.NavigatorTree.Count - 2] : App.NavigatoreVM.NavigatorTree[App.NavigatoreVM.NavigatorTree.Count - 1] });

            if (!App.NavigatoreVM.Cancel)
            {
                if (ClickEvent != null)
                {
                    // When the trail held one node it is now empty, and no Click is raised.
                    App.NavigatoreVM.RemoveLastNodo();
                    if (App.NavigatoreVM.NavigatorTree.Count > 0)
                        RaiseEvent(new RoutedEventArgs(ClickEvent) { Source = App.NavigatoreVM.NavigatorTree[App.NavigatoreVM.NavigatorTree.Count - 1] });

                }
            }
        }  
    }
}
