/*
 * Two-step overlay picker for greeting-card themes and then graphics, driven by a
 * BigliettiAuguriVM DataContext that every handler casts to. OpenWizardBiglietti places the
 * control over a parent Grid, shows the theme list, clears the chosen graphic and asks the view
 * model to load themes for a tag. Select_Click first moves from the theme list to the graphic
 * list, then removes the control and raises SelectedBiglietto carrying the chosen graphic. Annulla
 * raises ClickAnnulla and removes the control. The two SelectionChanged handlers copy list
 * selection into the items' IsSelect flags.
 */
using TorvoLin.ViewModel;
using CalroBex;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Shapes;

namespace TorvoLin.MyUserControl
{
    /// <summary>
    /// Logica di interazione per wizardfotobiglietti.xaml
    /// </summary>
    public partial class wizardfotobiglietti : UserControl
    {
        public delegate void RoutedEventClickHandler(object sender, RoutedEventArgs e);

        /// <summary>
        /// Select_Click removes the control before raising this event, so at that point only
        /// handlers attached to the control itself through SelectedBiglietto are on the route;
        /// handlers on former ancestors don't run.
        /// </summary>
        public static readonly RoutedEvent RoutedEventSelectedBiglietto = EventManager.RegisterRoutedEvent("SelectedBiglietto", RoutingStrategy.Bubble, typeof(RoutedEventClickHandler), typeof(wizardfotobiglietti));
        public event RoutedEventClickHandler SelectedBiglietto
        {
            add
            {
                AddHandler(RoutedEventSelectedBiglietto, value);
            }
            remove
            {

                RemoveHandler(RoutedEventSelectedBiglietto, value);
            }
        }

        public static readonly RoutedEvent RoutedEventAnnulla = EventManager.RegisterRoutedEvent("ClickAnnulla", RoutingStrategy.Bubble, typeof(RoutedEventClickHandler), typeof(wizardfotobiglietti));
        public event RoutedEventClickHandler ClickAnnulla
        {
            add
            {
                AddHandler(RoutedEventAnnulla, value);
            }
            remove
            {
                RemoveHandler(RoutedEventAnnulla, value);
            }
        }
        public wizardfotobiglietti()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Returns true in every case; when Padre is not a Grid, the control is not added anywhere,
        /// but the lists and themes are still reset and loaded.
        /// </summary>
        public bool OpenWizardBiglietti(FrameworkElement Padre, string TagTema)
        {
            if (Padre is Grid)
            {
                ((Grid)Padre).Children.Add(this);
                // Spanning every row and column makes the control cover the whole parent grid as
                // an overlay.
                System.Windows.Controls.Grid.SetRowSpan(this, ((Grid)Padre).RowDefinitions.Count);
                System.Windows.Controls.Grid.SetColumnSpan(this, ((Grid)Padre).ColumnDefinitions.Count);
            }
            // Puts the control in step one, theme selection, even on an instance that was opened
            // before.
            lsTemi.Visibility = System.Windows.Visibility.Visible;
            lsGrafica.Visibility = System.Windows.Visibility.Collapsed;
            ((BigliettiAuguriVM)DataContext).SelectedGrafica = null;
            ((BigliettiAuguriVM)DataContext).CaricaListaTemi(TagTema);
            return true;
        }


        private void Annulla_Click(object sender, RoutedEventArgs e)
        {
            if (RoutedEventAnnulla != null)
            {
                // Raised while the control is still in the parent grid, so ancestors on the bubble
                // route receive it before Dispose removes it.
                this.RaiseEvent(new RoutedEventArgs(wizardfotobiglietti.RoutedEventAnnulla));
            }
            Dispose();

        }

        /// <summary>
        /// Despite its name, this only detaches the control from its parent Grid and releases
        /// nothing; it assumes Parent is a Grid.
        /// </summary>
        void Dispose()
        {
            ((Grid)this.Parent).Children.Remove(this);
        }

        private void Select_Click(object sender, RoutedEventArgs e)
        {
            // Nothing can be chosen until a theme is selected, whichever step is showing.
            if (((BigliettiAuguriVM)DataContext).SelectedTema == null)
            {
                MessageBox.Show("Seleziona il tema del tuo biglietto", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }


            // With a theme but no graphic, the first press moves from the theme list to the
            // graphic list; a press while the graphic list is already showing only warns.
            if (((BigliettiAuguriVM)DataContext).SelectedGrafica == null)
            {
                if (lsTemi.Visibility == System.Windows.Visibility.Visible)
                {
                    lsTemi.Visibility = System.Windows.Visibility.Collapsed;
                    lsGrafica.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    MessageBox.Show("Seleziona la grafica del tuo biglietto", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
                return;

            }

            if (RoutedEventSelectedBiglietto != null)
            {
                // The chosen graphic is passed as the event's Source, so handlers read it from
                // e.Source; removal happens first, so the overlay is gone when handlers run.
                Dispose();
                this.RaiseEvent(new RoutedEventArgs(wizardfotobiglietti.RoutedEventSelectedBiglietto, ((BigliettiAuguriVM)DataContext).SelectedGrafica));
            }
        }

        /// <summary>
        /// Clears IsSelect on items leaving the selection, then sets it on items entering it; the
        /// foreach cast assumes every list item is a TemaBiglietto.
        /// </summary>
        private void LsTemi_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (TemaBiglietto item in e.RemovedItems)
            {
                item.IsSelect = false;
            }
            foreach (TemaBiglietto item in e.AddedItems)
            {
                item.IsSelect = true;
            }

        }

        /// <summary>
        /// Back to step one; clearing SelectedGrafica makes the next Select press move to the
        /// graphic list again rather than finish.
        /// </summary>
        private void Indietro_Click(object sender, RoutedEventArgs e)
        {
            lsTemi.Visibility = System.Windows.Visibility.Visible;
            lsGrafica.Visibility = System.Windows.Visibility.Collapsed;
            ((BigliettiAuguriVM)DataContext).SelectedGrafica = null;
        }

        /// <summary>
        /// Sets IsEsterno to true only when the clicked shape's Tag reads exactly "Esterno"; any
        /// other tag sets it to false, so two shapes bound to the same graphic act as a two-way
        /// switch.
        /// </summary>
        private void Ellipse_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ((GraficaBiglietto)((Shape)sender).DataContext).IsEsterno = ((Shape)sender).Tag.ToString() == "Esterno";
        }

        /// <summary>
        /// The preview grid follows the view model's SelectedGrafica rather than e.AddedItems: it
        /// shows only when a graphic is selected and that graphic has a Preview, and stays
        /// collapsed otherwise.
        /// </summary>
        private void lsGrafica_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (GraficaBiglietto item in e.RemovedItems)
            {
                item.IsSelect = false;
            }
            foreach (GraficaBiglietto item in e.AddedItems)
            {
                item.IsSelect = true;
            }
            if (((BigliettiAuguriVM)DataContext).SelectedGrafica != null)
            {
                if (((BigliettiAuguriVM)DataContext).SelectedGrafica.Preview != null)
                {
                    gridPreview.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    gridPreview.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            else
            {
                gridPreview.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Following the link only hides the preview; e.Handled is not set here.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            gridPreview.Visibility = System.Windows.Visibility.Collapsed;
        }


    }
}
