/*
 * Appends LayoutWebInfo items to an observable list so bound views see each one; a null source
 * adds nothing.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CalroBex;

namespace TorvoLin.Data
{
    public class ListaLayotWeb : ObservableCollection<LayoutWebInfo>
    {
        public void CaricaDaNodi(IEnumerable<LayoutWebInfo> dati, string tagDefault = "") {
            if (dati == null) {
                return;
            }

            // Existing items are kept, and new ones follow them.
            foreach (var p in dati) {
                base.Add(p);
            }
        }
    }
}
