namespace TorteNex
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using CalroBex.StoreElement;

    /// <summary>
    /// Elemento del menu H5Menu: mostra un titolo e, una volta cliccato, resta evidenziato
    /// finché non viene disattivato.
    /// </summary>
    public class H5MItem : ContentControl
    {
        /// <summary>
        /// Definisce la definizione per la Dependency Property <see cref="TitleProperty"/>.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(H5MItem), new FrameworkPropertyMetadata(""));

        /// <summary>
        /// Sfondo dell'elemento attivo.
        /// </summary>
        private static readonly Brush ActiveBackground = new SolidColorBrush(Color.FromArgb(0x40, 0x4A, 0x90, 0xD9));

        /// <summary>
        /// Initializes a new instance of the <see cref="H5MItem"/> class.
        /// </summary>
        public H5MItem()
        {
            this.Background = Brushes.Transparent;
            this.Cursor = Cursors.Hand;
            this.Padding = new Thickness(6, 3, 6, 3);
            TextBlock txt = new TextBlock();
            txt.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding("Title") { Source = this });
            this.Content = txt;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="H5MItem"/> class with its title.
        /// </summary>
        public H5MItem(string Title)
            : this()
        {
            this.Title = Title;
        }

        /// <summary>
        /// Ottiene o imposta il titolo mostrato.
        /// </summary>
        public string Title
        {
            get { return (string)this.GetValue(TitleProperty); }
            set { this.SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// L'ordine a cui l'elemento si riferisce.
        /// </summary>
        public Ordine Ordine { get; set; }

        /// <summary>
        /// Indica se l'elemento è quello attivo (evidenziato).
        /// </summary>
        public bool Attivo { get; private set; }

        /// <summary>
        /// Evidenzia l'elemento.
        /// </summary>
        public void Attiva()
        {
            this.Attivo = true;
            this.Background = ActiveBackground;
        }

        /// <summary>
        /// Toglie l'evidenziazione all'elemento.
        /// </summary>
        public void Disattiva()
        {
            this.Attivo = false;
            this.Background = Brushes.Transparent;
        }

        /// <summary>
        /// Il click rende attivo l'elemento; l'evento prosegue verso chi lo gestisce.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            this.Attiva();
            base.OnMouseLeftButtonDown(e);
        }
    }
}
