/*
 * Describes one pocket of an order: its two price amounts, copy counts, page size and chosen
 * cover. Only the four properties with explicit setters raise PropertyChanged; the auto-properties
 * change without notice. Pockets is simply a list of them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using CalroBex.StoreElement;

namespace CalroBex.LibriElement
{
    public class Pocket: INotifyPropertyChanged
    {
        private CommonData.CopertinaProPersonalizzata copertinaPersonalizzataPocket;
        private NodoValueFormatoInfo copertina;
        private List<string> indiciPageBookMaster = new List<string>();
        private Importo importoPocket = new Importo();
        private Importo importoCopertina = new Importo();
        
        public Pocket()
        {
        }

        #region IPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Tests the event for null before invoking it, so raising a change with no subscribers
        /// does nothing.
        /// </summary>
        protected virtual void NotifyPropertyChanged(String strInfo)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(strInfo));
        }
        #endregion

        /// <summary>
        /// There is no setter, so each Pocket owns its list and callers fill it in place.
        /// </summary>
        public List<string> IndiciPageBookMaster { get { return indiciPageBookMaster; } }
        public Importo ImportoPocket { get { return importoPocket; } set { importoPocket = value; NotifyPropertyChanged("ImportoPocket"); } }
        public Importo ImportoCopertina { get { return importoCopertina; } set { importoCopertina = value; NotifyPropertyChanged("ImportoCopertina"); } }
        public bool Modificabile { get; set; }
        public bool CopertinaPers { get; set; }
        public int StepCopie { get; set; }
        public int Copie { get; set; }
        public int IdFormato { get; set; }
        public string XamlCopertina { get; set; }
        public double PaginaWidth { get; set; }
        public double PaginaHeight { get; set; }
        public CommonData.CopertinaProPersonalizzata CopertinaPersonalizzataPocket { get { return copertinaPersonalizzataPocket; } set { copertinaPersonalizzataPocket = value; NotifyPropertyChanged("CopertinaPersonalizzataPocket"); } }
        /// <summary>
        /// Copertina is left out of the XML; only the ids that AssignCopertina derives from it are
        /// saved.
        /// </summary>
        [XmlIgnore]
        public NodoValueFormatoInfo Copertina { get { return copertina; } set { copertina = value; NotifyPropertyChanged("Copertina"); } }
        public int IDColoreCopertina { get; set; }
        public int IDCopertina { get; set; }

        /// <summary>
        /// Copertina is assigned first, so a handler for its change event still sees the previous
        /// IDCopertina. A null node sets IDCopertina to 0.
        /// </summary>
        public void AssignCopertina(NodoValueFormatoInfo nodoValueFormatoInfo , int IDColoreCopertina )
        {           
            this.Copertina = nodoValueFormatoInfo;
            if (nodoValueFormatoInfo != null)
            {
                this.IDCopertina = nodoValueFormatoInfo.Formato;
            }
            else
                this.IDCopertina = 0;

            this.IDColoreCopertina = IDColoreCopertina;          
        }
    }

    /// <summary>
    /// A list of Pocket that adds no members of its own.
    /// </summary>
    public class Pockets : List<Pocket>
    {
    }
}
