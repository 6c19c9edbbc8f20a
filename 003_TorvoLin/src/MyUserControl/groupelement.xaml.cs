/*
 * A user control for one category group, showing the GruppoCategoria held in its DataContext.
 * Setting ItemsSource moves the collection-change subscription to the new collection and
 * recomputes visibility. A category shows only when it matches the current navigator node and at
 * least one of its elements matches a store format. The first visible element of the matching
 * store group is then auto-selected. Clicking an element selects it in the store groups and raises
 * the bubbling Selected routed event.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.Specialized;
using System.Windows.Input;
using CommonData.StoreElement;

namespace TorvoLin.MyUserControl
{
    public partial class groupelement : UserControl
    {
        /// <summary>
        /// Registered under the name "Selected" with a bubble strategy, so ancestors of the control
        /// can handle clicks on its elements.
        /// </summary>
        public static readonly RoutedEvent SeletedEvent =
             EventManager.RegisterRoutedEvent(
                 "Selected",
                 RoutingStrategy.Bubble,
                 typeof(RoutedEventHandler), typeof(groupelement));

        public event RoutedEventHandler OnSeletedEvent
        {
            add { AddHandler(SeletedEvent, value); }
            remove { RemoveHandler(SeletedEvent, value); }
        }

        /// <summary>
        /// A change to this value runs OnItemsSourcePropertyChanged, which is how SyncShowCategoria
        /// gets called from this code.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(groupelement), 
            new PropertyMetadata(OnItemsSourcePropertyChanged));

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        private static void OnItemsSourcePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var c = sender as groupelement;
            if (c != null)
            {
                c.OnItemsSourceChanged((IEnumerable)e.OldValue, (IEnumerable)e.NewValue);
            }
        }

        /// <summary>
        /// Unsubscribes from the replaced collection and subscribes to the new one. A null or
        /// non-notifying value just skips its step, and visibility is resynchronized either way.
        /// </summary>
        private void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            var oldValueINotifyCollectionChanged = oldValue as INotifyCollectionChanged;
            if (null != oldValueINotifyCollectionChanged)
            {
                oldValueINotifyCollectionChanged.CollectionChanged -= newValueINotifyCollectionChanged_CollectionChanged;
            }
            var newValueINotifyCollectionChanged = newValue as INotifyCollectionChanged;
            if (null != newValueINotifyCollectionChanged)
            {
                newValueINotifyCollectionChanged.CollectionChanged += newValueINotifyCollectionChanged_CollectionChanged;
            }

            this.SyncShowCategoria();
        }

        void newValueINotifyCollectionChanged_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// The DataContext is cast directly to GruppoCategoria, so it must be one before
        /// ItemsSource is set.
        /// </summary>
        private void SyncShowCategoria()
        {
            var cat = (GruppoCategoria)this.DataContext;

            // Sezione and the node Titolo are compared after lowercasing both, so "Foto" and
            // "FOTO" match.
            cat.IsVisible = cat.Sezione.ToLower() == App.NavigatoreVM.CurrentNodo.Titolo.ToLower();

            //Nasconde la categoria quando non ce sono associati elementi
            if (cat.IsVisible)
            {
                cat.IsVisible = true;
                // Stays true only if no element finds a matching format, and in that case the
                // whole category is hidden.
                bool nasconditutto = true;

                foreach (var item in cat.Elements)
                {
                    // An element counts as available when at least one format carries both its
                    // TagIdentificativo and its TagExtra tags.
                    if (App.storeViewModel.AllFormati.Where(x => x.Tags.Contains(item.TagIdentificativo) &&  x.Tags.Contains(item.TagExtra)).FirstOrDefault() != null)
                    {
                        nasconditutto = false;
                        item.IsVisible = true;
                    }
                    else
                        item.IsVisible = false;
                }

                if (nasconditutto)
                    cat.IsVisible = false;
            }

            //Seleziona automaticamente la prima cosa visibile
            if (cat.IsVisible)
            {
                // The lookup uses the store's own group with the same Sezione, compared
                // case-sensitively here. Its first visible element is selected unless it is
                // already selected.
                var catorg = App.storeViewModel.GruppiIdentificativi.Where(x => x.Sezione == cat.Sezione).FirstOrDefault();
                if (catorg != null)
                {
                    var needselect = catorg.Elements.Where(x => x.IsVisible).FirstOrDefault();
                    if (needselect != null && needselect.IsSelected == false)
                        needselect.IsSelected = true;
                }
            }

            //This ensure that the category always shows even if there are no elements INTO
            if (this.Parent != null && ((FrameworkElement)this.Parent).Visibility == Visibility.Collapsed)
                ((FrameworkElement)this.Parent).Visibility = Visibility.Visible;
        }

        public static DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(Boolean), typeof(groupelement), new PropertyMetadata(true));
        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        public static DependencyProperty ColorToProperty = DependencyProperty.Register("ColorTo", typeof(Color), typeof(groupelement), new PropertyMetadata(Color.FromArgb(255,243,94,21)));
        public Color ColorTo
        {
            get { return (Color)GetValue(ColorToProperty); }
            set { SetValue(ColorToProperty, value); }
        }

        public static DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(String), typeof(groupelement), new PropertyMetadata("", OnTitleChanged));
        public String Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        private static void OnTitleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((groupelement)d).OnTitleChanged((string)e.NewValue);
        }

        private void OnTitleChanged(string text)
        {
            // A blank or whitespace-only title leaves ltitle as it was.
            if (text.Trim() == "")
                return;

            // Capitalizes the first letter and lowercases the rest, so "fOTO" becomes "Foto".
            ltitle.Text = text.Substring(0, 1).ToUpper();
            if (text.Length > 1)
                ltitle.Text += text.Substring(1).ToLower();
        }

        public groupelement()
        {
            InitializeComponent();
        }

        private void txt_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The sender's DataContext must be a GruppoCategoriaElement. The store selection is
            // updated before the event is raised, so handlers already see the new selection.
            App.storeViewModel.GruppiIdentificativi.SelectElement((GruppoCategoriaElement)((FrameworkElement)sender).DataContext);

            if (SeletedEvent != null)
            {
                RoutedEventArgs newEventArgs = new RoutedEventArgs(groupelement.SeletedEvent);
                // Source is set to the clicked data item rather than the visual element.
                newEventArgs.Source = ((FrameworkElement)sender).DataContext;
                RaiseEvent(newEventArgs);
            }
        }
    }
}
