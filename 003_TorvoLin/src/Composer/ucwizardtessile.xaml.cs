/*
 * Runs a wizard panel over a TessileViewModel that picks Taglia, Colore, Fronte and Retro options
 * for a format, and writes the result into App.ActiveOrdine. Open shows the panel, stores the
 * format id and loads the view model; Cancella reloads it and discards edits. Applica and Annulla
 * both hide the panel and raise ChiudiClick. Applica passes the format id and Annulla passes 0, so
 * listeners can tell which one closed the panel.
 */
using CommonData.Libro;
using TorvoLin.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace TorvoLin.Composer
{
    /// <summary>
    /// Interaction logic for ucWizardTessile.xaml
    /// </summary>
    public partial class ucWizardTessile : UserControl
    {
        public delegate void ClickHandler(object sender, RoutedEventArgs e);
        /// <summary>
        /// The sender argument is an int, the format id or 0, rather than a control, so handlers
        /// must not cast it to an element.
        /// </summary>
        public event ClickHandler ChiudiClick;
        /// <summary>
        /// Set only by Open and reused by Cancella and Applica. Before Open it is 0.
        /// </summary>
        private int IDFormato;

        public ucWizardTessile()
        {
            InitializeComponent();
            DataContext = new TessileViewModel();
        }

        private void BtnScegli_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = System.Windows.Visibility.Collapsed;
        }

        public void Open(int IDFormato)
        {
            this.Visibility = System.Windows.Visibility.Visible;
            this.IDFormato = IDFormato;
            ((TessileViewModel)DataContext).LoadTessile(IDFormato);
        }
        /// <summary>
        /// Clears the override pages and list visibility on the order before closing.
        /// </summary>
        private void Annulla_Click(object sender, RoutedEventArgs e)
        {
            App.ActiveOrdine.OvveridePages = null;
            App.ActiveOrdine.VisibileInLista = false;
            this.Visibility = Visibility.Collapsed;
            if (ChiudiClick != null)
                ChiudiClick(0, e);
        }

        private void Cancella_Click(object sender, RoutedEventArgs e)
        {
            ((TessileViewModel)DataContext).LoadTessile(IDFormato);
        }
        private void Applica_Click(object sender, RoutedEventArgs e)
        {
            // Replaces any earlier list. A side whose MisuraPagina is "0" adds no page, so the
            // list holds zero, one or two pages, front first.
            App.ActiveOrdine.OvveridePages = new System.Collections.Generic.List<OverridePage>();
            if (((TessileViewModel)DataContext).Fronte.MisuraPagina != "0")
                App.ActiveOrdine.OvveridePages.Add(new OverridePage(((TessileViewModel)DataContext).Fronte.MisuraPagina));
            if (((TessileViewModel)DataContext).Retro.MisuraPagina != "0")
                App.ActiveOrdine.OvveridePages.Add(new OverridePage(((TessileViewModel)DataContext).Retro.MisuraPagina));
            this.Visibility = Visibility.Collapsed;
            // Builds readable text. For example, Taglia M, Colore "Rosso" and Fronte/Retro
            // "Logo"/"Nessuna" give " Taglia: M - rosso stampa fr.: logo stampa re.: nessuna ".
            App.ActiveOrdine.NomeClienteBRIVOBEX = " Taglia: " + ((TessileViewModel)DataContext).Taglia.Valore
                + " - " + ((TessileViewModel)DataContext).Colore.Valore.ToLower()
                + " stampa fr.: " + ((TessileViewModel)DataContext).Fronte.Valore.ToLower()
                + " stampa re.: " + ((TessileViewModel)DataContext).Retro.Valore.ToLower() + " ";
            // Four Chiave=IDFormatoDettTessile pairs joined by "|" with no trailing separator, for
            // example "T=3|C=7|F=2|R=5".
            App.ActiveOrdine.ScriptTessile = ((TessileViewModel)DataContext).Taglia.Chiave + "=" + ((TessileViewModel)DataContext).Taglia.IDFormatoDettTessile.ToString() + "|"
                + ((TessileViewModel)DataContext).Colore.Chiave + "=" + ((TessileViewModel)DataContext).Colore.IDFormatoDettTessile.ToString() + "|"
                + ((TessileViewModel)DataContext).Fronte.Chiave + "=" + ((TessileViewModel)DataContext).Fronte.IDFormatoDettTessile.ToString() + "|"
                + ((TessileViewModel)DataContext).Retro.Chiave + "=" + ((TessileViewModel)DataContext).Retro.IDFormatoDettTessile.ToString();
            // Seven "|"-separated fields: the format id first, then the five selections and the
            // price.
            App.ActiveOrdine.AnteprimaScriptTessile =
                IDFormato.ToString() + "|"
                + ((TessileViewModel)DataContext).SelectedProdotto + "|"
                + ((TessileViewModel)DataContext).SelectedTaglia + "|"
                + ((TessileViewModel)DataContext).SelectedColore + "|"
                + ((TessileViewModel)DataContext).SelectedFronte + "|"
                + ((TessileViewModel)DataContext).SelectedRetro + "|"
                + ((TessileViewModel)DataContext).SelectedPrezzo;
            // Raised only after the order fields are written, so listeners see the applied values.
            if (ChiudiClick != null)
                ChiudiClick(IDFormato, e);
        }
    }
}
