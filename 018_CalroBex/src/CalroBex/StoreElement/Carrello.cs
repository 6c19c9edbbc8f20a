/*
 * Holds one shopping cart: an ID, creation and change dates, and an observable list of orders. The
 * orders can be rebuilt from saved books by matching DirectoryBase, refreshed in place one at a
 * time, stripped of web gadgets, or cleared together with the ID.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace CalroBex.StoreElement
{
    public class Carrello : INotifyPropertyChanged
    {

        public Carrello()
        {
            Ordini = new ObservableCollection<CalroBex.StoreElement.Ordine>();
        }

        #region [ -------    INotifyPropertyChanged Members     ------- ]

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void NotifyPropertyChanged(String strInfo)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(strInfo));
            }
        }
        #endregion

        /// <summary>
        /// Private auto-property used as the backing store for IDCarrello.
        /// </summary>
        private string idCarrello { get; set; }

        public string IDCarrello
        {
            get { return idCarrello; }
            set
            {
                idCarrello = value;
                NotifyPropertyChanged("IDCarrello");
            }
        }

        public DateTime DataCreazione { get; set; }

        public DateTime DataUltimaModifica { get; set; }

        public void EliminaGadgetWeb()
        {
            if (Ordini == null)
                return;
            // Matches are collected into a list first, because removing from the collection while
            // enumerating it would throw. This checks the order's own IsGadgetWeb, while
            // LibriSalvati checks Info.
            Ordini.Where(x=>x.IsGadgetWeb).ToList().ForEach( x => Ordini.Remove(x));
        }

        private ObservableCollection<Ordine> ordini;

        public ObservableCollection<CalroBex.StoreElement.Ordine> Ordini
        {
            get { return ordini; }
            set
            {
                ordini = value;
                NotifyPropertyChanged("Ordini");
            }
        }

        public void Clear()
        {
            Ordini.Clear();
            // Goes through the property, so bindings are told that the ID changed.
            IDCarrello = "";
        }

        /// <summary>
        /// crea listaordini alla struttura carrello partendo dalla la directory dei download di jalretix
        /// </summary>
        /// <param name="OrdiniSalvati"></param>
        public void CaricaOrdini(LibriSalvati OrdiniSalvati)
        {
            // Deferred query over the current list; ToList below runs it before Ordini is
            // replaced, so it sees the cart's own paths.
            var listPath = Ordini.Cast<Ordine>().Select(ord => ord.DirectoryBase);
            // The orders read from the cart file are replaced by their saved books (as CarrelliUpload does).
            Ordini = new ObservableCollection<Ordine>(OrdiniSalvati.Ordini.Cast<Ordine>().Where(ord => listPath.Contains(ord.DirectoryBase)).ToList());
        }

        /// <summary>
        /// Finds the first order with the same DirectoryBase and copies five fields into it. The
        /// existing instance is kept, so views bound to it stay attached. With no match, nothing
        /// changes.
        /// </summary>
        public void UpdateOrdine(Ordine ordine)
        {
            foreach (var o in Ordini)
            {
                if (o.DirectoryBase == ordine.DirectoryBase)
                {
                    o.Files = ordine.Files;
                    o.IDFormato = ordine.IDFormato;
                    o.Info = ordine.Info;
                    o.Inviato = ordine.Inviato;
                    o.NumeroCopie = ordine.NumeroCopie;
                    break;
                }

            }
        }
    }
}
