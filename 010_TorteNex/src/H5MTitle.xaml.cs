namespace TorteNex
{
    using System.Windows;
    using Behaviors101;

    /// <summary>
    /// Definisce l'icona per aprire / chiudere l'oggetto H5Menu
    /// </summary>
    public partial class H5MTitle
    {
        /// <summary>
        /// Definisce la definizione per la Dependency Property <see cref="TitleProperty"/>.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(H5MTitle), new FrameworkPropertyMetadata("Titolo"));

        /// <summary>
        /// Definizione del delegato per il cambio di stato del menu (esteso o ridotto).
        /// </summary>
        /// <param name="sender">chi ha generato l'evento.</param>
        /// <param name="e">Tipo di evento.</param>
        public delegate void CollapseChangedEventHandler(object sender, CommonData.CollapseEventArg e);


        /// <summary>
        /// Definisce la definizione per la Dependency Property <see cref="ButtonTextProperty"/>.
        /// </summary>
        public static readonly DependencyProperty ButtonTextProperty =
            DependencyProperty.Register("ButtonText", typeof(string), typeof(H5MTitle), new FrameworkPropertyMetadata(""));

        /// <summary>
        /// Bound through BooleanToVisibilityConverter: false collapses the title button.
        /// </summary>
        public static readonly DependencyProperty ButtonVisibleProperty =
            DependencyProperty.Register("ButtonVisible", typeof(bool), typeof(H5MTitle), new PropertyMetadata(false));

        /// <summary>
        /// Initializes a new instance of the <see cref="H5MTitle"/> class.
        /// </summary>
        public H5MTitle()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Occorre quando si effettua un click sul pulsante del titolo.
        /// </summary>
        public event RoutedEventHandler ButtonClick;
        /// <summary>
        /// Gets or sets the title of the Menu.
        /// </summary>
        /// <value>The title.</value>
        public string Title
        {
            get { return (string)this.GetValue(TitleProperty); }
            set { this.SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Avvia il Wheel di caricamento.     
        /// </summary>
        public void AvviaWait()
        {
            // Busy state is set on the gridWait cell placed next to the button in the title bar.
            BusyIndicatorBehavior.SetBusyState(this.gridWait, new InfoProgress(true, false));
        }

        /// <summary>
        /// Ferma il Wheel di caricamento.     
        /// </summary>
        public void StopWait()
        {
            BusyIndicatorBehavior.SetBusyState(this.gridWait, new InfoProgress(false, false));
        }

        /// <summary>
        /// Ottiene o imposta il testo del pulsante del titolo.      
        /// </summary>
        /// <value>Testo del pulsante.</value>
        public string ButtonText
        {
            get { return (string)this.GetValue(ButtonTextProperty); }
            set { this.SetValue(ButtonTextProperty, value); }
        }

        /// <summary>
        /// Mirrors ButtonVisibleProperty; H5Menu binds its own ButtonVisible to it.
        /// </summary>
        public bool ButtonVisible
        {
            get { return (bool)this.GetValue(ButtonVisibleProperty); }
            set { this.SetValue(ButtonVisibleProperty, value); }
        }

        private void img_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            /*    Nessun codice da inserire in questo metodo   */
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.ButtonClick != null)
            {
                // Subscribers receive this title as the sender, not the button.
                this.ButtonClick.Invoke(this, new RoutedEventArgs());
            }
        }
    }
}
