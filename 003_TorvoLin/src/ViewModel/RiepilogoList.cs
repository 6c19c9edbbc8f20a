/*
 * Keeps an ID-ordered list of summary lines, each an ObjRiepilogo with ID, description and price,
 * plus a Totale that sums their prices. AggiornaRiepilogo inserts or updates a line by ID, and
 * RemoveRiepilogo deletes one. Both finish in AggiornaDati, which re-sorts when needed and raises
 * Totale. Changing an item's Prezzo directly does not raise this list's Totale.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace TorvoLin.ViewModel
{
    public class RiepilogoList : INotifyPropertyChanged
    {
        public ObservableCollection<ObjRiepilogo> ListaAccessori
        {
            get { return listaAccessori; }
        }
        ObservableCollection<ObjRiepilogo> listaAccessori = new ObservableCollection<ObjRiepilogo>();

        public void AggiornaRiepilogo(int id, string descrizione, double prezzo)
        {
            var remove = listaAccessori.Where(x => x.ID == id).FirstOrDefault();
            bool nuovo = false;
            if (remove == null)
            {
                // A new line starts with ID -1 until the assignment below; the sort runs after
                // that, so it sees the real ID.
                remove = new ObjRiepilogo();
                listaAccessori.Add(remove);
                nuovo = true;
            }

            remove.ID = id;
            remove.Descrizione = descrizione;
            remove.Prezzo = prezzo;
            AggiornaDati(nuovo);
        }

        /// <summary>
        /// Rebuilding by Clear and Add keeps the same collection instance, so bindings to
        /// ListaAccessori stay attached; it raises a reset followed by one add per line.
        /// </summary>
        private void AggiornaDati(bool ricalcola = false)
        {
            if (ricalcola)
            {
                var ordinata = listaAccessori.OrderBy(x => x.ID).ToList();
                listaAccessori.Clear();
                foreach (var a in ordinata)
                {
                    listaAccessori.Add(a);
                }
            }
            RaisePropertyChangedEvent("Totale");
        }

        /// <summary>
        /// Removes only the first line with that ID, and raises Totale even when nothing was found.
        /// </summary>
        public void RemoveRiepilogo(int id)
        {
            var remove = listaAccessori.Where(x => x.ID == id).FirstOrDefault();
            if (remove != null)
            {
                listaAccessori.Remove(remove);
            }
            AggiornaDati(false);
        }

        /// <summary>
        /// Sum of every line's Prezzo, 0 when the list is empty; unlike Riepilogo.Totale, it
        /// ignores App.IsBrivobex.
        /// </summary>
        public double Totale
        {
            get
            {
                var tot = 0.0;
                foreach (var a in listaAccessori)
                {
                    tot += a.Prezzo;
                }

                return tot;
            }
        }


        #region PropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChangedEvent(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion



    }

    public class ObjRiepilogo : INotifyPropertyChanged
    {
        public int ID
        {
            get { return id; }
            set { id = value; RaisePropertyChangedEvent("ID"); }
        }
        int id = -1;

        /// <summary>
        /// Also raises PrezzoPY, which is formatted from this value.
        /// </summary>
        public double Prezzo
        {
            get { return prezzo; }
            set { prezzo = value; RaisePropertyChangedEvent("Prezzo");
                RaisePropertyChangedEvent("PrezzoPY");
            }
        }
        double prezzo;

        /// <summary>
        /// Price as currency text in the current culture, or empty under App.IsBrivobex.
        /// </summary>
        public string PrezzoPY
        {
            get
            {
                if (App.IsBrivobex) return "";
                return this.Prezzo.ToString("C2");
            }
        }

        public string Descrizione
        {
            get { return descrizione; }
            set { descrizione = value; RaisePropertyChangedEvent("Descrizione"); }
        }
        string descrizione = "";

        #region PropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChangedEvent(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

    }
}
