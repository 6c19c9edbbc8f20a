/*
 * Fills a list with the image files of the GraficaTop folder and shows each one as an
 * 80-pixel-wide picture. Picking one raises the bubbling SelectGrafica event with the id parsed
 * from the file name, the file name and the checkbox state. The selection is then cleared, so the
 * same graphic can be picked again. SetApplica controls whether the apply-to-every-page choice is
 * offered.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CommonData;

namespace TorvoLin.Composer
{
    /// <summary>
    /// Arguments of SelectGraficaTopControl.SelectGrafica: the chosen top graphic and whether it
    /// goes on every page.
    /// </summary>
    public class RoutedEventSelectGraficaArgs : RoutedEventArgs
    {
        /// <summary>
        /// The values are fixed at construction, because the setters are private.
        /// </summary>
        public RoutedEventSelectGraficaArgs(RoutedEvent routedEvent, int idGraficaTop, string nomeGraficaTop, bool applicaTutte)
            : base(routedEvent)
        {
            IDGraficaTop = idGraficaTop;
            NomeGraficaTop = nomeGraficaTop;
            ApplicaTutte = applicaTutte;
        }

        public int IDGraficaTop { get; private set; }
        public string NomeGraficaTop { get; private set; }
        public bool ApplicaTutte { get; private set; }
    }

    /// <summary>
    /// List of the top graphics downloaded into the GraficaTop folder; clicking one raises
    /// SelectGrafica. The file name (without extension) carries the graphic id.
    /// </summary>
    public class SelectGraficaTopControl : UserControl
    {
        public delegate void RoutedEventSelectGraficaHandler(object sender, RoutedEventSelectGraficaArgs e);

        /// <summary>
        /// Bubble routing lets handlers on ancestor elements receive the selection.
        /// </summary>
        public static readonly RoutedEvent SelectGraficaEvent = EventManager.RegisterRoutedEvent(
            "SelectGrafica", RoutingStrategy.Bubble, typeof(RoutedEventSelectGraficaHandler), typeof(SelectGraficaTopControl));

        public event RoutedEventSelectGraficaHandler SelectGrafica
        {
            add { AddHandler(SelectGraficaEvent, value); }
            remove { RemoveHandler(SelectGraficaEvent, value); }
        }

        private readonly ListBox lbGrafiche = new ListBox();
        private readonly CheckBox chkTutte = new CheckBox() { Content = "Applica a tutte le pagine" };

        public SelectGraficaTopControl()
        {
            lbGrafiche.SelectionChanged += (s, e) =>
            {
                string file = lbGrafiche.SelectedItem as string;
                // Clearing the selection fires SelectionChanged again with no item. Returning here
                // keeps the event from being raised twice.
                if (file == null)
                    return;
                int id;
                // A failed parse leaves the id at 0. For example, "125.png" gives 125 and
                // "logo.png" gives 0.
                int.TryParse(Path.GetFileNameWithoutExtension(file), out id);
                // IsChecked is nullable, and comparing it with true treats null as not checked.
                RaiseEvent(new RoutedEventSelectGraficaArgs(SelectGraficaEvent, id, Path.GetFileName(file), chkTutte.IsChecked == true));
                lbGrafiche.SelectedItem = null;
            };
            FrameworkElementFactory img = new FrameworkElementFactory(typeof(Image));
            // A binding with no path binds the item itself, the file path string, to Image.Source.
            img.SetBinding(Image.SourceProperty, new System.Windows.Data.Binding());
            img.SetValue(WidthProperty, 80.0);
            lbGrafiche.ItemTemplate = new DataTemplate() { VisualTree = img };
            StackPanel sp = new StackPanel();
            sp.Children.Add(chkTutte);
            sp.Children.Add(lbGrafiche);
            Content = sp;
        }

        /// <summary>Reloads the graphics from the GraficaTop folder.</summary>
        public void Init()
        {
            string dir = FileTypeInfo.GetDirectory(SyncFileType.GraficaTop);
            // Extensions are compared in lower case, so ".PNG" matches. A missing folder sets
            // ItemsSource to null, and the list shows nothing.
            lbGrafiche.ItemsSource = Directory.Exists(dir)
                ? Directory.GetFiles(dir).Where(f => new[] { ".png", ".jpg", ".jpeg" }.Contains(Path.GetExtension(f).ToLower())).ToList()
                : null;
        }

        /// <summary>Shows or hides the "apply to every page" choice.</summary>
        public void SetApplica(bool on)
        {
            chkTutte.Visibility = on ? Visibility.Visible : Visibility.Collapsed;
            // Hiding the choice also unchecks it, so a hidden checkbox can never make a selection
            // apply to every page.
            if (!on)
                chkTutte.IsChecked = false;
        }
    }
}
