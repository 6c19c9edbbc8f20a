/*
 * Price amount meant for data binding. Every setter raises PropertyChanged. ImportoLordo is
 * computed and has no setter, so the ImportoNetto and Sconto setters also raise its name.
 */
using System;
using System.ComponentModel;


namespace CalroBex.StoreElement
{
    public class Importo : INotifyPropertyChanged
    {
        private PromoJson promoJS;
        private bool visible;

        public bool IsVisible
        {
            get { return visible; }
            set { visible = value; NotifyPropertyChanged("IsVisible"); }
        }


        private double importoNetto;
        private int idFormato;

        public int IDFormato
        {
            get { return idFormato; }
            set
            {
                idFormato = value;
                // Setting IDFormato to 0 zeroes the net amount and the discount, and their change
                // events fire before the one for IDFormato.
                if (idFormato == 0)
                {
                    ImportoNetto = 0;
                    Sconto = 0;
                }
                NotifyPropertyChanged("IDFormato");
            }
        }

        public double ImportoNetto
        {
            get { return importoNetto; }
            set { importoNetto = value; NotifyPropertyChanged("ImportoNetto"); NotifyPropertyChanged("ImportoLordo"); }
        }

        private double sconto;
        private bool visiblepromo;

        public double Sconto
        {
            get { return sconto; }
            set { sconto = value; NotifyPropertyChanged("Sconto"); NotifyPropertyChanged("ImportoLordo"); }
        }

 

        public double ImportoLordo
        {
            // The gross amount is net plus discount; net 18 and discount 2 give 20.
            get { return importoNetto + sconto; }
        }

        public PromoJson PromoJS
        {
            get { return promoJS; }
            set { promoJS = value; NotifyPropertyChanged("PromoJS"); }
        }

        public bool IsPromoVisible
        {
            get { return visiblepromo; }
            set { visiblepromo = value; NotifyPropertyChanged("IsPromoVisible"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void NotifyPropertyChanged(String strInfo)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(strInfo));
        }

    }
}
