/*
 * Rebuilds the first cart's order list from the saved books, then places each order's insert order
 * directly after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace CalroBex.StoreElement
{
    public class CarrelliUpload
    {
        public CarrelliUpload()
        {
            CarrelliUp = new List<Carrello>();
        }

        public List<Carrello> CarrelliUp { get; set; }

        public void CaricaOrdini(LibriSalvati OrdiniSalvati)
        {
            if (CarrelliUp.Count == 0)
                return;
            // Only the first cart is read, and an empty cart list returns above. The path query is
            // deferred but runs inside ToList before the list is replaced.
            IEnumerable<String> listPath = CarrelliUp[0].Ordini.Cast<Ordine>().Select(ord => ord.DirectoryBase);

            var v = OrdiniSalvati.Ordini.Cast<Ordine>().Where(ord => listPath.Contains(ord.DirectoryBase));

            ObservableCollection<Ordine> ords = new ObservableCollection<Ordine>();
            v.ToList().ForEach(x => ords.Add(x));

            CarrelliUp[0].Ordini = ords;

            // Iterates a snapshot because inserts go into the same collection. An unset insert
            // flag counts as true. E.g. orders A, B where A has an insert become A, insert, B; an
            // insert of the last order is appended.
            foreach (Ordine o in ords.ToList())
            {
                // gestire gli inserti
                var inserisci = (o.OrdineInsertoInserito.HasValue) ? o.OrdineInsertoInserito.Value : true;
                if (o.OrdineInserto != null && inserisci)
                {
                    int index = CarrelliUp[0].Ordini.IndexOf(o) + 1;
                    if (index < CarrelliUp[0].Ordini.Count)
                    {
                        CarrelliUp[0].Ordini.Insert(index, o.OrdineInserto);
                    }
                    else
                        CarrelliUp[0].Ordini.Add(o.OrdineInserto);
                }
            }
        }
    }
}
