/*
 * Holds name/value link nodes. Load replaces the whole content with the given collection, and
 * GetLink returns the Valore of the first node whose Name matches, or an empty string when none
 * matches.
 */
using System.Collections.ObjectModel;
using System.Linq;
using CalroBex;

namespace TorvoLin.Data
{
    public class ListaLinkSilver : ObservableCollection<NodoValueString>
    {
        public string GetLink(string NomeLink) {
            var l = this.Where(x => x.Name == NomeLink).FirstOrDefault();
            if (l == null) {
                return "";
            }
            return l.Valore;
        }
        public void Load(ObservableCollection<NodoValueString> list) {
            // Because the list is cleared first, a null argument leaves it empty before the
            // foreach throws.
            this.Clear();
            foreach (var item in list) {
                base.Add(item);
            }
        }
    }
}
