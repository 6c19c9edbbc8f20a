/*
 * A modal pocket cover editor. The caller sets PageSize, XAML and Manager before showing the
 * window, because the Loaded handler reads all three. Salva replaces XAML with the serialized
 * canvas. Annulla leaves XAML untouched and sets Manager.Modified to false. Closing from the title
 * bar changes neither XAML nor Modified.
 */
using System.Windows;
using System.Windows.Controls;
using GarbeRel;
using TorvoLin.LibriElement;

namespace TorvoLin.Composer
{
    /// <summary>
    /// Modal editor of a pocket's cover: loads XAML into a canvas of PageSize driven by Manager;
    /// Salva writes the edited canvas back to XAML, Annulla leaves XAML as it was and clears
    /// Manager.Modified.
    /// </summary>
    public class PocketComposer : Window
    {
        private Canvas canvas;
        /// <summary>
        /// The Viewbox scales the canvas to fit the window and keeps its aspect ratio. For example,
        /// a 2000×1000 page is shown 2:1 at whatever size fits.
        /// </summary>
        private readonly Viewbox area = new Viewbox();

        public Size PageSize { get; set; }
        public string XAML { get; set; }
        public ElementManager Manager { get; set; }

        public PocketComposer()
        {
            Title = "Pocket";
            Width = 900;
            Height = 700;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Button salva = new Button() { Content = "Salva", Width = 90, Margin = new Thickness(4) };
            salva.Click += (s, e) =>
            {
                XAML = PageBaseManager.XamlFromUI(canvas);
                Close();
            };
            Button annulla = new Button() { Content = "Annulla", Width = 90, Margin = new Thickness(4) };
            annulla.Click += (s, e) =>
            {
                Manager.Modified = false;
                Close();
            };
            StackPanel buttons = new StackPanel() { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(salva);
            buttons.Children.Add(annulla);
            DockPanel dp = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Bottom);
            dp.Children.Add(buttons);
            dp.Children.Add(area);
            Content = dp;
            Loaded += PocketComposer_Loaded;
        }

        private void PocketComposer_Loaded(object sender, RoutedEventArgs e)
        {
            // Empty or null XAML gives a blank canvas. Otherwise LoadFromXaml rebuilds the saved
            // content with Manager.
            canvas = string.IsNullOrEmpty(XAML) ? new Canvas() : PageBaseManager.LoadFromXaml(XAML, Manager, false);
            // Only for the blank canvas is the manager's CVSParent set here.
            if (string.IsNullOrEmpty(XAML))
                Manager.CVSParent = canvas;
            // The canvas is sized to PageSize in both cases, so the saved XAML always has the page
            // dimensions.
            canvas.Width = PageSize.Width;
            canvas.Height = PageSize.Height;
            canvas.Background = System.Windows.Media.Brushes.White;
            // Without AllowDrop, drag-and-drop onto the page would not reach the canvas.
            canvas.AllowDrop = true;
            area.Child = canvas;
        }
    }
}
