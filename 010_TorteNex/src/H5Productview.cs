namespace TorteNex
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Anteprima di un prodotto con il pulsante per tornare allo Store.
    /// </summary>
    public class H5Productview : UserControl
    {
        /// <summary>
        /// Delegato per il click sul pulsante Store.
        /// </summary>
        public delegate void StoreClickEventHandler(object sender, EventArgs e);

        /// <summary>
        /// Delegato per il doppio click su una pagina dell'anteprima; sender è la pagina.
        /// </summary>
        public delegate void PageDoubleClickEventHandler(object sender, MouseButtonEventArgs e);

        /// <summary>
        /// Occorre quando si effettua un click sul pulsante Store.
        /// </summary>
        public event StoreClickEventHandler StoreClick;

        /// <summary>
        /// Occorre quando si effettua un doppio click su una pagina dell'anteprima.
        /// </summary>
        public event PageDoubleClickEventHandler PageDoubleClick;

        /// <summary>
        /// Initializes a new instance of the <see cref="H5Productview"/> class.
        /// </summary>
        public H5Productview()
        {
            Button store = new Button();
            store.Content = "Store";
            store.HorizontalAlignment = HorizontalAlignment.Right;
            store.Margin = new Thickness(4);
            store.Click += new RoutedEventHandler(store_Click);
            this.Content = store;
        }

        /// <summary>
        /// Chiude l'anteprima.
        /// </summary>
        public void ClosePreview()
        {
            this.Visibility = Visibility.Collapsed;
        }

        private void store_Click(object sender, RoutedEventArgs e)
        {
            if (this.StoreClick != null)
            {
                this.StoreClick.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
