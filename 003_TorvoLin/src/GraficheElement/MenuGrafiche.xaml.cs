/*
 * A small menu control that attaches itself to a GraficaSfondo and turns user input into calls on
 * that background. Setting the private Sfondo property inserts the control into the background's
 * Grid. From then on every button handler, the opacity slider and the context menu act on that one
 * GraficaSfondo. When the context menu opens, it enables all entries and then disables those that
 * the current layout, or the number of backgrounds on the Canvas, rules out. The info button
 * reports which kind of brush fills the background and, for images, the catalogue categories the
 * image sits under.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TorvoLin.GraficheElement
{
    /// <summary>
    /// Interaction logic for MenuGrafiche.xaml
    /// </summary>
    public partial class MenuGrafiche : UserControl
    {
        /// <summary>
        /// Backing field for Sfondo; it stays null until the constructor assigns it.
        /// </summary>
        private GraficaSfondo _Sfondo;

        private GraficaSfondo Sfondo
        {
            get { return _Sfondo; }
            // Setting the background also adds this control to it, so the background's Content
            // must be a Grid. A second assignment would add the same element again, which WPF
            // refuses while the element still has a parent.
            set
            {
                _Sfondo = value;
                ((Grid)_Sfondo.Content).Children.Add(this);
            }
        }

        public MenuGrafiche(GraficaSfondo Sfondo, bool sx)
        {
            InitializeComponent();
            this.Sfondo = Sfondo;

            // When sx is false the menu moves to the bottom-right corner of the background;
            // otherwise its alignment is left unchanged.
            if (!sx)
            {
                this.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
                this.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            }
        }

        /// <summary>
        /// Pagina singola doppia
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PagDoppia_Click(object sender, RoutedEventArgs e)
        {
            Sfondo.PaginaDoppia();
        }

        //Pagina sinistra
        private void PagSin_Click(object sender, RoutedEventArgs e)
        {
            Sfondo.PaginaSinistra();
        }

        /// <summary>
        /// Pagina destra
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PagDx_Click(object sender, RoutedEventArgs e)
        {
            Sfondo.PaginaDestra();
        }

        /// <summary>
        /// Speculare
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Rifletti_Click(object sender, RoutedEventArgs e)
        {
            Sfondo.Speculare();
        }

        /// <summary>
        /// Inverti verticalmente
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Inverti_Click(object sender, RoutedEventArgs e)
        {
            Sfondo.invertiGrafiche();
        }

        /// <summary>
        /// Riflesso
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Riflesso_Click(object sender, RoutedEventArgs e)
        {
            // Each click flips Reflection, so two clicks restore the starting state.
            Sfondo.Reflection = !Sfondo.Reflection;
        }

        /// <summary>
        /// Apertura della contextMenu condizionata
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            // Every entry is re-enabled first, so that items disabled on an earlier opening do not
            // stay disabled; every item must be a MenuItem for the cast to succeed.
            for (int i = 0; i < ContextMenu.Items.Count; i++)
            {
                ((MenuItem)ContextMenu.Items[i]).IsEnabled = true;
            }
            // Counts the GraficaSfondo siblings on the parent Canvas, which requires Sfondo's
            // parent to be a Canvas; with fewer than two, entry 5 is disabled.
            int conta = 0;
            foreach (UIElement item in ((Canvas)Sfondo.Parent).Children)
            {
                if (item is GraficaSfondo)
                    conta++;
            }
            if (conta < 2)
                ((MenuItem)ContextMenu.Items[5]).IsEnabled = false;
            //Nel caso le sfondo sia relativa a una Singola
            switch (Sfondo.Layout)
            {
                // Entry indexes follow the menu's item order: PE disables entry 1, PD entry 3 and
                // PN entry 2, while B leaves every entry enabled.
                case CommonData.GraficheLayout.PE:
                    ((MenuItem)ContextMenu.Items[1]).IsEnabled = false;
                    break;
                case CommonData.GraficheLayout.PD:
                    ((MenuItem)ContextMenu.Items[3]).IsEnabled = false;
                    break;
                case CommonData.GraficheLayout.PN:
                    ((MenuItem)ContextMenu.Items[2]).IsEnabled = false;
                    break;
                case CommonData.GraficheLayout.B:
                    break;
            }
        }

        /// <summary>
        /// Elimina la grafica dal canvas
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Elimina_Click(object sender, RoutedEventArgs e)
        {
            Sfondo.EliminaGrafica();
        }

        private void Menu_Click(object sender, RoutedEventArgs e)
        {
            // Opens the context menu from an ordinary click on the menu button.
            ContextMenu.IsOpen = true;
        }

        /// <summary>
        /// Incapsulamento dei valori di opacita'
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Every slider movement is written straight to the background's Opacity, so the slider
            // and the background stay in step.
            Sfondo.Opacity = e.NewValue;
        }

        /// <summary>
        /// Caricamento dello slider
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void slider_Loaded(object sender, RoutedEventArgs e)
        {
            ((Slider)sender).Value = Sfondo.Opacity;
        }

        private void Info_Click(object sender, RoutedEventArgs e)
        {
            // Returns without a message when no background is attached.
            if (Sfondo == null)
                return;
            // The three brush checks are independent ifs; a brush of any other type, or an
            // ImageBrush without a usable id, shows no message.
            if (Sfondo.Brush is SolidColorBrush)
            {

                MessageBox.Show("Sfondo colore;\nPulsante: Colori;\nCategoria:Tinta Unita", "Info Sfondo", MessageBoxButton.OK, MessageBoxImage.Information);
            }

            if (Sfondo.Brush is LinearGradientBrush)
            {
                MessageBox.Show("Sfondo gradiente;\nPulsante: Colori;\nCategoria:Gradiente", "Info Sfondo", MessageBoxButton.OK, MessageBoxImage.Information);
            }

            // An IdGrafica that is empty or "-1" skips the catalogue lookup; any other value must
            // be a valid integer for Convert.ToInt32.
            if (Sfondo.Brush is ImageBrush && Sfondo.IdGrafica != "" && Sfondo.IdGrafica!="-1")
            {
                int idGrafica = Convert.ToInt32(Sfondo.IdGrafica);
                // FullPath is split on backslashes, and the loop bound drops the last segment.
                // Segments named root or grafiche, in any letter case, are skipped. The first
                // remaining name becomes Categoria and each later one Subcategoria; for example,
                // Root\Grafiche\Fiori\Rose\Foto yields Categoria: Fiori and Subcategoria: Rose.
                string[] nomi = App.ListinoGrafiche.GetNodoByIDGrafica(idGrafica).FullPath.Split('\\');
                string messageCategoria = "";
                for (int i = 0; i < nomi.Length - 1; i++)
                {
                    string nome = nomi[i];
                    if (nome.ToLower() != "root" && nome.ToLower() != "grafiche")
                    {
                        // Once the text already holds the word Categoria, every further name is
                        // labelled Subcategoria.
                        if (!messageCategoria.Contains("Categoria"))
                        {
                            messageCategoria += "Categoria: " + nome + Environment.NewLine;
                        }
                        else
                        {
                            messageCategoria += "Subcategoria: " + nome + Environment.NewLine;
                        }
                    }
                }
                 
                MessageBox.Show("Sfondo grafica;\nPulsante: Grafiche;\n" + messageCategoria, "Info Sfondo", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }
    }
}
