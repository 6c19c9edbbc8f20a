/*
 * Keeps the saved books as orders, with counts for display and removal of web gadgets that were
 * not made in the composer.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using System.Linq;

namespace CalroBex.StoreElement
{
    public class LibriSalvati
    {
        public LibriSalvati()
        {
            Ordini = new ObservableCollection<Ordine>();
        }

        public bool Caricato { get; set; }
        public DateTime DataCreazione { get; set; }

        public DateTime DataUltimaModifica { get; set; }

        public string LibriCount
        {
            get
            {
                // Returns "" for an empty list, so a bound label shows nothing rather than 0.
                if (Ordini.Count > 0)
                    return Ordini.Count.ToString();
                else
                    return "";
            }
        }

        public int LibriAttiviCount
        {
            get
            {
                // Counts visible orders not yet sent. Together with LibriOrdinatiCount (visible
                // and sent) it sums to OrdiniLibriCount; e.g. 4 visible orders with 1 sent give 3
                // and 1.
                return Ordini.Where(x => x.VisibileInLista && !x.Inviato).ToList().Count;
            }
        }

        public int OrdiniLibriCount
        {
            get
            {
                return Ordini.Where(x => x.VisibileInLista).ToList().Count;
            }
        }

        public int LibriOrdinatiCount
        {
            get
            {
                return Ordini.Where(x => x.VisibileInLista && x.Inviato == true).ToList().Count;
            }
        }

        public void EliminaGadgetWeb()
        {
            if (Ordini == null)
                return;
            // A ToList snapshot is taken because removing while enumerating would throw. Each
            // order's Info must be set.
            Ordini.Where(x => x.Info.IsGadgetWeb && x.Info.IsComposerGadget==false).ToList().ForEach(x => Ordini.Remove(x));
        }

        public ObservableCollection<Ordine> Ordini { get; set; }
    }
}
