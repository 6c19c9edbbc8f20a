/*
 * Extends the base product object with a priority, three insert prices keyed by insert size, a
 * text of formats in which the insert is unavailable, and a list of insert styles with their
 * colours. It reuses the base class's NotifyPropertyChanged, so every setter here announces its
 * property through the same PropertyChanged event.
 */
using CommonData;
namespace CalroBex
{
    public class DorsoIEN : OggettoIEN
    {
        #region PRIVATE DATA
        private double prezzoInserto9x9;
        private double prezzoInserto7x17;
        private double prezzoInserto4x20;
        private int priorita;
        private string insertoNonDisponibileFormati;



        #endregion

        #region Property

        /// <summary>
        /// Get/Set Property Priority
        /// </summary>
        public int Priorita
        {
            // This Priorita hides the one declared in OggettoIEN. Code that holds the object as an
            // OggettoIEN reads and writes the base field instead, so the two values can differ
            // depending on the reference type used.
            get { return priorita; }
            set
            {
                priorita = value;
                NotifyPropertyChanged("Priorita");
            }
        }

        /// <summary>
        /// Get/Set Property PrezzoInserto9x9
        /// </summary>
        public double PrezzoInserto9x9
        {
            get { return prezzoInserto9x9; }
            set
            {
                prezzoInserto9x9 = value;
                NotifyPropertyChanged("PrezzoInserto9x9");
            }
        }


        /// <summary>
        /// Get/Set Property PrezzoInserto7x17
        /// </summary>
        public double PrezzoInserto7x17
        {
            get { return prezzoInserto7x17; }
            set
            {
                prezzoInserto7x17 = value;
                NotifyPropertyChanged("PrezzoInserto7x17");
            }
        }

        /// <summary>
        /// Get/Set Property PrezzoInserto4x20
        /// </summary>
        public double PrezzoInserto4x20
        {
            get { return prezzoInserto4x20; }
            set
            {
                prezzoInserto4x20 = value;
                NotifyPropertyChanged("PrezzoInserto4x20");
            }
        }

        /// <summary>
        /// Created once and exposed get-only, so the style list is filled in place and never
        /// replaced.
        /// </summary>
        private ListaStileInsertoIEN stiliInsertoIEN = new ListaStileInsertoIEN();

        /// <summary>
        /// Get Property StiliInsertoIEN
        /// </summary>
        public ListaStileInsertoIEN StiliInsertoIEN
        {
            get { return stiliInsertoIEN; }

        }

        /// <summary>
        /// Get/Set Property InsertoNonDisponibileFormati
        /// </summary>
        public string InsertoNonDisponibileFormati
        {
            get { return insertoNonDisponibileFormati; }
            set
            {
                insertoNonDisponibileFormati = value;
                NotifyPropertyChanged("InsertoNonDisponibileFormati");
            }
        }


        #endregion
    }
}
