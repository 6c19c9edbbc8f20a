/*
 * Observable list of clipart entries that can be filled in bulk from any sequence.
 */
using System.Collections.ObjectModel;

namespace CalroBex
{
    public class ListaClipartRicordi : ObservableCollection<ClipArtRicordo>
    {
        /// <summary>
        /// Appends each item in order without clearing first; a null sequence leaves the list
        /// unchanged.
        /// </summary>
        public void CaricaDaNodi(System.Collections.Generic.IEnumerable<ClipArtRicordo> dati, string tagDefault = "")
        {
            if (dati == null)
                return;
            foreach (var d in dati)
            {
                Add(d);
            }
        }
    }
}
