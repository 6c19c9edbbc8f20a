/*
 * Holds the greeting-card theme list for one format and the chosen theme and graphic, whose
 * setters raise change notifications. CaricaListaTemi empties the list before refilling it from
 * the application's graphics list.
 */
using System.Linq;
using CalroBex;

namespace TorvoLin.ViewModel
{
    public class BigliettiAuguriVM : Base_ViewModel
    {
        ListaTemiBiglietti temiBiglietti = new ListaTemiBiglietti();
        public ListaTemiBiglietti TemiBiglietti { get { return temiBiglietti; } }

        TemaBiglietto selectTema = null;
        public TemaBiglietto SelectedTema { get { return selectTema; } set { selectTema = value; this.NotifyPropertyChanged("SelectedTema"); } }
        GraficaBiglietto selectGrafica = null;
        public GraficaBiglietto SelectedGrafica { get { return selectGrafica; } set { selectGrafica = value; this.NotifyPropertyChanged("SelectedGrafica"); } }

        public void CaricaListaTemi(string Formato)
        {
            this.TemiBiglietti.Clear();
            // A null result from GetTemiBiglietti reaches CaricaDaNodi as null through the ?.
            // operator.
            this.TemiBiglietti.CaricaDaNodi(App.ListinoGrafiche.GetTemiBiglietti("GraficheDiServizioEdizioniæTemiBiglietti", Formato)?.Cast<TemaBiglietto>(), "");
        }
    }
}
