/*
 * Overlay picker for design styles, backed by a GraficheDesignVM. OpenWizardGraficaDesign chooses
 * the cover or page layout from Title, attaches the control to a parent Grid, loads graphics for a
 * tag, and then shows either an animated intro panel (pop) or the main list directly;
 * CreaOra_Click moves from the intro to the list. Selecting a graphic moves the category list to
 * that graphic's category, and picking a category scrolls the graphic list to its first graphic.
 * LsCatGrafiche.Tag is a one-shot flag shared by those two handlers, so that a category change
 * caused by a graphic selection does not also scroll. Select removes the control and raises
 * SelectedGraficaDesign with the chosen graphic; Annulla raises ClickAnnulla first.
 */
using TorvoLin.ViewModel;
using CalroBex;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace TorvoLin.MyUserControl
{
    /// <summary>
    /// Logica di interazione per wizardgraficadesign.xaml
    /// </summary>
    public partial class wizardgraficadesign : UserControl
    {
        public delegate void RoutedEventClickHandler(object sender, RoutedEventArgs e);

        public static readonly RoutedEvent RoutedEventSelectedGraficaDesign = EventManager.RegisterRoutedEvent("SelectedGraficaDesign", RoutingStrategy.Bubble, typeof(RoutedEventClickHandler), typeof(wizardgraficadesign));
        public event RoutedEventClickHandler SelectedGraficaDesign
        {
            add
            {
                AddHandler(RoutedEventSelectedGraficaDesign, value);
            }
            remove
            {

                RemoveHandler(RoutedEventSelectedGraficaDesign, value);
            }
        }

        public static readonly RoutedEvent RoutedEventAnnulla = EventManager.RegisterRoutedEvent("ClickAnnulla", RoutingStrategy.Bubble, typeof(RoutedEventClickHandler), typeof(wizardgraficadesign));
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

        public wizardgraficadesign()
        {
            InitializeComponent();
            // The intro panel starts visible; OpenWizardGraficaDesign collapses it when pop is
            // false.
            introGrid.Visibility = System.Windows.Visibility.Visible;

        }

        /// <summary>
        /// Makes the element's parent visible, then fades the element from opacity 0 to 1 while
        /// scaling it from 0.5 to 1 over 180 ms; the parent must be a FrameworkElement, and any
        /// existing RenderTransform is replaced.
        /// </summary>
        void showSuggerimento(FrameworkElement element)
        {
            ((FrameworkElement)element.Parent).Visibility = System.Windows.Visibility.Visible;

            ScaleTransform scale = new ScaleTransform(1, 1, 1, 1);
            // An origin of (0.5, 0.5) makes the scale grow from the element's centre rather than
            // its top-left corner.
            element.RenderTransformOrigin = new Point(0.5, 0.5);
            element.RenderTransform = scale;

            DoubleAnimation opacityAnimation = new DoubleAnimation();
            opacityAnimation.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 180));
            opacityAnimation.From = 0;
            opacityAnimation.To = 1;
            DoubleAnimation scaleAnimation = new DoubleAnimation();
            scaleAnimation.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 180));
            scaleAnimation.From = 0.5;
            scaleAnimation.To = 1;

            element.BeginAnimation(FrameworkElement.OpacityProperty, opacityAnimation);
            // The same animation instance drives ScaleX and ScaleY, so the element grows evenly in
            // both directions.
            element.RenderTransform.BeginAnimation(ScaleTransform.ScaleXProperty, scaleAnimation);
            element.RenderTransform.BeginAnimation(ScaleTransform.ScaleYProperty, scaleAnimation);
        }
        public bool OpenWizardGraficaDesign(FrameworkElement Padre, string TagTema, bool pop, string Title, bool HideNoGrazie = false)
        {
            txtTitle1.Text = "Seleziona lo stile della tua " + Title;
            // Title is compared in lower case, so "Copertina" also selects the cover layout, and
            // txtTitle1 then reads "Seleziona lo stile della tua Copertina"; any other title
            // selects the page layout.
            if (Title.ToLower() == "copertina")
            {
                txtTitleCopertina.Visibility = Visibility.Visible;
                txtTitlePagina.Visibility = Visibility.Collapsed;
                grdCopertina.Visibility = Visibility.Visible;
                grdPagina.Visibility = Visibility.Collapsed;
            }
            else
            {
                txtTitleCopertina.Visibility = Visibility.Collapsed;
                txtTitlePagina.Visibility = Visibility.Visible;
                grdCopertina.Visibility = Visibility.Collapsed;
                grdPagina.Visibility = Visibility.Visible;
            }

            // bno is only ever collapsed here; when HideNoGrazie is false, its current visibility
            // is left as it is.
            if (HideNoGrazie)
            {
                bno.Visibility = Visibility.Collapsed;
            }

            if (Padre is Grid)
            {
                ((Grid)Padre).Children.Add(this);
                System.Windows.Controls.Grid.SetRowSpan(this, ((Grid)Padre).RowDefinitions.Count);
                System.Windows.Controls.Grid.SetColumnSpan(this, ((Grid)Padre).ColumnDefinitions.Count);
            }

            ((GraficheDesignVM)DataContext).CaricaListaGrafiche(TagTema);


            // With pop, the list stays hidden behind the animated intro until CreaOra_Click shows
            // it; without pop, the list shows at once.
            if (pop)
            {

                mainGrid.Visibility = System.Windows.Visibility.Collapsed;

                showSuggerimento(introGrid);
            }
            else
            {
                mainGrid.Visibility = System.Windows.Visibility.Visible;
                introGrid.Visibility = System.Windows.Visibility.Collapsed;
            }
            return true;
        }


        private void Annulla_Click(object sender, RoutedEventArgs e)
        {
            if (RoutedEventAnnulla != null)
            {
                // Raised before Dispose, while the control is still in the tree, so ancestors of
                // the overlay receive the bubbling event.
                this.RaiseEvent(new RoutedEventArgs(wizardgraficadesign.RoutedEventAnnulla));
            }
            Dispose();

        }

        public void Dispose()
        {
            ((Grid)this.Parent).Children.Remove(this);
        }

        private void Select_Click(object sender, RoutedEventArgs e)
        {
            // A graphic must be selected before the control can be closed with a result.
            if (((GraficheDesignVM)DataContext).SelectedGrafica == null)
            {
                MessageBox.Show("Seleziona lo stile della tua copertina", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            if (RoutedEventSelectedGraficaDesign != null)
            {
                // Removal happens before raising, so only handlers attached to this control
                // through SelectedGraficaDesign see the event, with the chosen graphic as
                // e.Source.
                Dispose();
                this.RaiseEvent(new RoutedEventArgs(wizardgraficadesign.RoutedEventSelectedGraficaDesign, ((GraficheDesignVM)DataContext).SelectedGrafica));
            }
        }

        private void Indietro_Click(object sender, RoutedEventArgs e)
        {


        }

        private void lsGrafica_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clears IsSelect on deselected graphics and sets it on newly selected ones; every
            // item is cast to GraficaDesign.
            foreach (GraficaDesign item in e.RemovedItems)
            {
                item.IsSelect = false;
            }
            foreach (GraficaDesign item in e.AddedItems)
            {
                item.IsSelect = true;
                // change is true when no category is selected or the selected category's Name
                // differs from the graphic's Categoria; for example, picking a graphic of category
                // A while B is selected moves the category to A.
                bool change = false;
                if (((GraficheDesignVM)LsCatGrafiche.DataContext).SelectedCatGrafica != null)
                {
                    if (((GraficheDesignVM)LsCatGrafiche.DataContext).SelectedCatGrafica.Name != item.Categoria)
                        change = true;
                }
                else
                {
                    change = true;
                }
                if (change)
                {
                    // Setting the flag before changing the category tells
                    // lsCatGrafica_SelectionChanged, if that change reaches the category list's
                    // selection, to skip its scroll so the graphic the user just picked stays in
                    // view; FirstOrDefault gives null when no category has that name.
                    LsCatGrafiche.Tag = true;
                    ((GraficheDesignVM)LsCatGrafiche.DataContext).SelectedCatGrafica = ((GraficheDesignVM)LsCatGrafiche.DataContext).ListaCatGrafiche.Where(x => x.Name == item.Categoria).FirstOrDefault();
                }
            }
        }


        /// <summary>
        /// Leaves the intro and shows the main border and the graphic list.
        /// </summary>
        private void CreaOra_Click(object sender, RoutedEventArgs e)
        {
            introGrid.Visibility = System.Windows.Visibility.Collapsed;
            mainBorder.Visibility = System.Windows.Visibility.Visible;
            mainGrid.Visibility = Visibility.Visible;

        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Se c'è una grafica in quella categoria, allora gila "scrolliamo"
        /// </summary>
        private void lsCatGrafica_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Tag is null only for category changes that were not started by
            // lsGrafica_SelectionChanged, so only those scroll the graphic list to the first
            // graphic of the chosen category.
            if (LsCatGrafiche.Tag == null && ((GraficheDesignVM)LsCatGrafiche.DataContext).SelectedCatGrafica != null)
            {
                // Runs only when a category is selected; a cleared selection skips the scroll.
                var el = ((GraficheDesignVM)LsCatGrafiche.DataContext).ListaGrafiche.Where(x => x.Categoria == ((GraficheDesignVM)LsCatGrafiche.DataContext).SelectedCatGrafica.Name).FirstOrDefault();
                LsGrafiche.ScrollIntoView(el);
            }
            // The flag is cleared on every pass, so it suppresses at most one category change.
            LsCatGrafiche.Tag = null;
        }

    }
}
