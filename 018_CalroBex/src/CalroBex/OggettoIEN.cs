/*
 * Base model for a selectable product: name, commercial name, price, brand, material, price-list
 * code, priority, a colour list and two image files. Each field-backed setter raises
 * PropertyChanged with its own name. Selection also raises the computed visibility. The two image
 * properties are plain auto-properties. DorsoIEN derives from this class and uses the same
 * protected notifier.
 */
using System;
using System.ComponentModel;
using CommonData;
using System.Windows;
namespace CalroBex
{
    public class OggettoIEN : INotifyPropertyChanged
    {


        #region PRIVATE DATA
        private String nome;
        private String nomecommercciale;
        private double prezzo;
        private String marca;
        private String materia;
        private String codiceListino;
        private bool isSelect;
        private int priorita;
        #endregion


        #region PUBLIC METHODS
        /// <summary>
        /// Get/Set Property Name
        /// </summary>
        public String Nome
        {
            get { return nome; }
            set
            {
                nome = value;
                NotifyPropertyChanged("Nome");
            }
        }

        /// <summary>
        /// Get/Set Property Nome Commerciale
        /// </summary>
        public String NomeCommerciale
        {
            get { return nomecommercciale; }
            set
            {
                nomecommercciale = value;
                NotifyPropertyChanged("NomeCommerciale");
            }
        }


        /// <summary>
        /// Get/Set Property Prezzo
        /// </summary>
        public double Prezzo
        {
            get { return prezzo; }
            set
            {
                prezzo = value;
                NotifyPropertyChanged("Prezzo");
            }
        }

        /// <summary>
        /// Get/Set Property Materia
        /// </summary>
        public String Materia
        {
            get { return materia; }
            set
            {
                materia = value;
                NotifyPropertyChanged("Materia");
            }
        }

        /// <summary>
        /// Get/Set Property Codice Listino
        /// </summary>
        public String CodiceListino
        {
            get { return codiceListino; }
            set
            {
                codiceListino = value;
                NotifyPropertyChanged("CodiceListino");
            }
        }

        /// <summary>
        /// Get/Set Property Marca
        /// </summary>
        public String Marca
        {
            get { return marca; }
            set
            {
                marca = value;
                NotifyPropertyChanged("Marca");
            }
        }

        /// <summary>
        /// Get/Set Property Select
        /// </summary>
        public bool IsSelect
        {
            get { return isSelect; }
            set
            {
                isSelect = value;
                NotifyPropertyChanged("IsSelect");
                // IsVisible has no setter and reads IsSelect, so it is announced here; without it,
                // a bound element would keep its old visibility.
                NotifyPropertyChanged("IsVisible");
            }
        }

        /// <summary>
        /// Get Property IsVisible
        /// </summary>
        public Visibility IsVisible
        {
            get
            {
                // false gives Collapsed, so a hidden item frees its layout space; true gives
                // Visible.
                if (IsSelect == false)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }

        /// <summary>
        /// Get/Set Property Priority
        /// </summary>
        public int Priorita
        {
            // DorsoIEN declares its own Priorita that hides this one, so which value is read
            // depends on whether the object is held as an OggettoIEN or as a DorsoIEN.
            get { return priorita; }
            set
            {
                priorita = value;
                NotifyPropertyChanged("Priorita");
            }
        }

        /// <summary>
        /// Created with the object and exposed get-only, so the list is filled in place and
        /// bindings to it stay valid.
        /// </summary>
        private ListaMaterialiIEN colori = new ListaMaterialiIEN();

        /// <summary>
        /// Get Property Colori
        /// </summary>
        public ListaMaterialiIEN Colori
        {
            get { return colori; }
        }

        /// <summary>
        /// Get/Set Property Image
        /// </summary>
        public FileDownloadInfo Image { get; set; }


        /// <summary>
        /// Like Image above, this is an auto-property, so assigning it raises no PropertyChanged.
        /// </summary>
        public FileDownloadInfo Preview { get; set; }



        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <param name="strInfo"></param>
        protected virtual void NotifyPropertyChanged(String strInfo)
        {
            // Raises the event only when a handler is attached; it is virtual so a subclass can
            // add work around each notification.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(strInfo));
        }

        #endregion
    }
}
