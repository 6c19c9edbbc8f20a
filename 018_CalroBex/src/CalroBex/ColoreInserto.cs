/*
 * Models insert styles and their colours as a two-level tree. Each StileInsertoIEN carries a name,
 * price, initials, full text and a string of formats where it is unavailable, plus its own colour
 * list. Each colour entry carries a colour string, a name and two preview files. The collection
 * types derive from ObservableCollection, so lists bound in the view update as items are added or
 * removed. The string and price setters raise change notification; the preview properties raise
 * none.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;
using CommonData;
namespace CalroBex
{
    public class StileInsertoIEN : INotifyPropertyChanged
    {
        #region PRIVATE DATA
        private string nome;
        private double prezzo;
        private string iniziali;
        private string completo;
        private string formatiNonDisponibili;
        #endregion

        #region Public Properties

        /// <summary>
        /// Get/Set Property Name
        /// </summary>
        public string Nome
        {
            get { return nome; }
            set
            {
                nome = value;
                NotifyPropertyChanged("Nome");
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
        /// Created with the style and exposed get-only, so each style owns a single colour list for
        /// its lifetime; callers add colours to it instead of assigning a new list.
        /// </summary>
        private ListaColoriStileInsertoIEN coloristiliInsertoIEN = new ListaColoriStileInsertoIEN();

        /// <summary>
        /// Get Property ColoristiliInsertoIEN
        /// </summary>
        public ListaColoriStileInsertoIEN ColoristiliInsertoIEN
        {
            get { return coloristiliInsertoIEN; }

        }

        /// <summary>
        /// Get/Set Property Iniziali
        /// </summary>
        public string Iniziali
        {
            get
            {
                return iniziali;
            }
            set
            {
                iniziali = value;
                NotifyPropertyChanged("Iniziali");
            }
        }

        /// <summary>
        /// Get/Set Property Completo
        /// </summary>
        public string Completo
        {
            get
            {
                return completo;
            }
            set
            {
                completo = value;
                NotifyPropertyChanged("Completo");
            }
        }

        /// <summary>
        /// Get/Set Property FormatiNonDisponibili
        /// </summary>
        public string FormatiNonDisponibili
        {
            get { return formatiNonDisponibili; }
            set
            {
                formatiNonDisponibili = value;
                NotifyPropertyChanged("FormatiNonDisponibili");
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <param name="strInfo"></param>
        protected virtual void NotifyPropertyChanged(string strInfo)
        {
            // The null-conditional call raises the event only when at least one handler is
            // attached, so an unbound instance can change properties freely.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(strInfo));
        }

        #endregion


    }

    /// <summary>
    /// Named collection of styles; DorsoIEN exposes one of these as StiliInsertoIEN. The empty
    /// constructor adds nothing beyond ObservableCollection's own.
    /// </summary>
    public class ListaStileInsertoIEN : ObservableCollection<StileInsertoIEN>
    {
        public ListaStileInsertoIEN()
        {
        }

    }


    public class ListaColoriStileInsertoIEN : ObservableCollection<ColoreStileInsertoIEN>
    {
        public ListaColoriStileInsertoIEN()
        {
        }

    }

    /// <summary>
    /// One colour option of a style. Colore is kept as a plain string and is not converted to a
    /// brush here.
    /// </summary>
    public class ColoreStileInsertoIEN : INotifyPropertyChanged
    {
        #region PRIVATE DATA

        private string colore;
        private string nome;



        #endregion

        #region Public Properties
        /// <summary>
        /// Get/Set Property Colore
        /// </summary>
        public string Colore
        {
            get { return colore; }
            set
            {
                colore = value;
                NotifyPropertyChanged("Colore");
            }
        }



        /// <summary>
        /// Get/Set Property Nome
        /// </summary>
        public string Nome
        {
            get { return nome; }
            set
            {
                nome = value;
                NotifyPropertyChanged("Nome");
            }
        }

        /// <summary>
        /// Preview and Preview2 are auto-properties, so assigning them raises no PropertyChanged,
        /// and a bound image updates only if the view rereads the object.
        /// </summary>
        public FileDownloadInfo Preview { get; set; }

        /// <summary>
        /// Get/Set Property Preview2
        /// </summary>
        public FileDownloadInfo Preview2 { get; set; }



        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <param name="strInfo"></param>
        protected virtual void NotifyPropertyChanged(string strInfo)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(strInfo));
        }

        #endregion

    }
}
