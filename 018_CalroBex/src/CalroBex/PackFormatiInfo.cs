/*
 * Tracks how many copies of one format in a pack have been made against how many are needed, and
 * turns that into a status text, colour and opacity for display. Only ActualCopie raises
 * notifications. It announces itself and every derived status property, so a view refreshes them
 * together.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using CalroBex.StoreElement;

namespace CalroBex
{
    public class PackFormatiInfo : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void NotifyPropertyChanged(String strInfo)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(strInfo));
            }
        }

        private int _ActualCopie;
        public int IDFormato { get; set; }

        public int NumCopie { get; set; }

        public int ActualCopie
        {
            get
            {
                return _ActualCopie;
            }

            set
            {
                _ActualCopie = value;

                // The four names after ActualCopie are computed from it; announcing them here
                // keeps the bound status in step.
                NotifyPropertyChanged("ActualCopie");
                NotifyPropertyChanged("IsCompleto");
                NotifyPropertyChanged("Stato");
                NotifyPropertyChanged("StatoColor");
                NotifyPropertyChanged("StatoOpacity");
            }
        }

        public string Stato
        {
            get
            {
                if (!IsCompleto)
                    return "Incompleto";
                else
                    return "Completo";
            }
        }

        public bool IsCompleto
        {
            // Complete once the actual count reaches the required one. With NumCopie 3, an
            // ActualCopie of 2 gives "Incompleto", red and opacity 1; an ActualCopie of 3 or more
            // gives "Completo", green and opacity 0.5.
            get { return ActualCopie >= NumCopie; }
        }

        public Brush StatoColor
        {
            get
            {
                if (!IsCompleto)
                    return Brushes.Red;
                else
                    return Brushes.Green;
            }
        }

        public double StatoOpacity
        {
            get
            {
                if (!IsCompleto)
                    return 1;
                else
                    return 0.5;
            }
        }

        public ProductInfo Formato { get; set; }
        public Ordine Ordine { get; set; }
    }
}
