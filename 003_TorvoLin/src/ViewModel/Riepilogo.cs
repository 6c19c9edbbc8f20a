/*
 * Order summary bound by the UI: it holds a book price and title plus up to four optional extras
 * (CopertinaPro, Valigia, Cornice, Scatola), and derives initials labels, per-item icon
 * visibilities and a running Totale from them. Each extra's setter toggles its own icon and raises
 * Totale, so bindings refresh the total whenever an extra changes. A private navigation history
 * string, fed by WriteHistoryBack, decides through IcoBookVisible which group of extras is kept,
 * and that setter clears the others. ConfirmHistoryBack and ResetStoriaBack read and empty that
 * history.
 */
using System;
using System.Windows;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using TorvoLin.Manager;
using System.Linq;

namespace TorvoLin.ViewModel
{
    public class Riepilogo : INotifyPropertyChanged
    {
        #region Proprieta

        AccessorioProfessionale _CopertinaPro;
        /// <summary>
        /// Returns empty text unless a cover is set, it has Iniziali, and those initials exist;
        /// otherwise it returns the initials' own text.
        /// </summary>
        public string InizialiComplete
        {
            get
            {
                if (CopertinaPro == null) return "";
                if (CopertinaPro.Iniziali == null) return "";
                if (!CopertinaPro.Iniziali.Exist) return "";
                return CopertinaPro.Iniziali.InizialiComplete;
            }
        }

        /// <summary>
        /// Same guard chain as InizialiComplete, applied to Scatola.InizialiScatola.
        /// </summary>
        public string InizialiScatolaComplete
        {
            get
            {
                if (Scatola == null) return "";
                if (Scatola.InizialiScatola == null) return "";
                if (!Scatola.InizialiScatola.Exist) return "";
                return Scatola.InizialiScatola.InizialiComplete;
            }
        }

        /// <summary>
        /// Maps TipologiaIniziali codes 0 to 3 to a display label. Any other code, or a missing
        /// cover or initials, gives empty text.
        /// </summary>
        public string TipologiaIniziali
        {
            get
            {
                if (CopertinaPro == null) return "";
                if (CopertinaPro.Iniziali == null) return "";
                if (!CopertinaPro.Iniziali.Exist) return "";
                switch (CopertinaPro.Iniziali.TipologiaIniziali)
                {
                    case 0:
                        return "Iniziali incise";
                    case 1:
                        return "Iniziali colore oro";
                    case 2:
                        return "Iniziali colore argento";
                    case 3:
                        return "Iniziali cucite";
                }

                return "";
            }
        }

        public string TipologiaInizialiScatola
        {

            get
            {
                if (Scatola == null) return "";
                if (Scatola.InizialiScatola == null) return "";
                if (!Scatola.InizialiScatola.Exist) return "";
                // Only two labels here: 0 gives the gold label, and every other code, such as 1 or
                // 3, gives the silver one.
                if (Scatola.InizialiScatola.TipologiaIniziali != 0)
                    return "Iniziali colore argento";
                else
                    return "Iniziali colore oro";
            }
        }

        /// <summary>
        /// Has no initializer, so it starts as the Visibility default, Visible, without the
        /// clearing in the setter having run.
        /// </summary>
        private System.Windows.Visibility _icoBookVisible;
        public System.Windows.Visibility IcoBookVisible
        {
            get { return _icoBookVisible; }
            set
            {
                _icoBookVisible = value;
                RaisePropertyChangedEvent("IcoBookVisible");

                // Visible keeps CopertinaPro and drops Cornice, Valigia and Scatola; any other
                // value keeps Cornice and drops the other three. Each null assignment goes through
                // that item's setter, which collapses its icon and raises Totale.
                if (_icoBookVisible == Visibility.Visible)
                {
                    // Writes the field directly, so IcoFQVisible is raised once, after both
                    // branches, rather than from its setter.
                    _icoFQVisible = Visibility.Collapsed;
                    Cornice = null;
                    Valigia = null;
                    Scatola = null;
                }
                else
                {
                    _icoFQVisible = Visibility.Visible;
                    Scatola = null;
                    Valigia = null;
                    CopertinaPro = null;
                }
                RaisePropertyChangedEvent("IcoFQVisible");
            }
        }

        public System.Windows.Visibility IcoFQVisible
        {
            get { return _icoFQVisible; }
            set { _icoFQVisible = value; RaisePropertyChangedEvent("IcoFQVisible"); }
        }
        /// <summary>
        /// Starts collapsed, as do all the item and initials icons below.
        /// </summary>
        private System.Windows.Visibility _icoFQVisible = System.Windows.Visibility.Collapsed;
        private System.Windows.Visibility _icoCopertinaVisible = System.Windows.Visibility.Collapsed;
        public System.Windows.Visibility IcoCorniceVisible
        {
            get { return _icoCorniceVisible; }
            set { _icoCorniceVisible = value; RaisePropertyChangedEvent("IcoCorniceVisible"); }
        }
        private System.Windows.Visibility _icoCorniceVisible = System.Windows.Visibility.Collapsed;

        public System.Windows.Visibility IcoScatolaVisible
        {
            get { return _icoscatolaVisible; }
            set { _icoscatolaVisible = value; RaisePropertyChangedEvent("IcoScatolaVisible"); }
        }
        private System.Windows.Visibility _icoscatolaVisible = System.Windows.Visibility.Collapsed;

        public System.Windows.Visibility IcoCopertinaVisible
        {
            get { return _icoCopertinaVisible; }
            set { _icoCopertinaVisible = value; RaisePropertyChangedEvent("IcoCopertinaVisible"); }
        }
        private System.Windows.Visibility _icoValigiaVisible = System.Windows.Visibility.Collapsed;
        public System.Windows.Visibility IcoValigiaVisible
        {
            get { return _icoValigiaVisible; }
            set { _icoValigiaVisible = value;RaisePropertyChangedEvent("IcoValigiaVisible"); }
        }

        /// <summary>
        /// Setting this also raises InizialiComplete and Totale so bindings re-read them, although
        /// neither getter reads this field.
        /// </summary>
        public System.Windows.Visibility IcoInizialiVisible
        {
            get
            {
                return _icoInizialiVisible;
            }
            set
            {
                _icoInizialiVisible = value;
                RaisePropertyChangedEvent("IcoInizialiVisible");
                RaisePropertyChangedEvent("InizialiComplete");
                RaisePropertyChangedEvent("Totale");

            }
        }

        /// <summary>
        /// Scatola counterpart of IcoInizialiVisible.
        /// </summary>
        public System.Windows.Visibility IcoInizialiScatolaVisible
        {
            get
            {
                return _icoInizialiScatolaVisible;
            }
            set
            {
                _icoInizialiScatolaVisible = value;
                RaisePropertyChangedEvent("IcoInizialiScatolaVisible");
                RaisePropertyChangedEvent("InizialiScatolaComplete");
                RaisePropertyChangedEvent("Totale");

            }
        }

        private System.Windows.Visibility _icoInizialiVisible = System.Windows.Visibility.Collapsed;
        private System.Windows.Visibility _icoInizialiScatolaVisible = System.Windows.Visibility.Collapsed;

        string titoloLibro = "";
        public string TitoloLibro
        {
            get { return titoloLibro; }
            set { titoloLibro = value; RaisePropertyChangedEvent("TitoloLibro"); }
        }

        /// <summary>
        /// Private history of visited views, each entry prefixed with "~". It starts null and is
        /// treated as empty by every method that reads it.
        /// </summary>
        string StoriaGoBack
        {
            get;
            set;
        }

        double prezzoLibro;
        public double PrezzoLibro
        {
            get { return prezzoLibro; }
            // Also raises Totale, because Totale is derived from this price.
            set
            {
                prezzoLibro = value;
                RaisePropertyChangedEvent("PrezzoLibro");
                RaisePropertyChangedEvent("Totale");
            }
        }

        AccessorioProfessionale _Valigia;
        AccessorioProfessionale _Scatola;
        /// <summary>
        /// The icon is collapsed first and made visible only for a non-null value, so it follows
        /// whether a Cornice is set. Totale is raised because it sums the extras.
        /// </summary>
        public AccessorioProfessionale Cornice
        {
            get { return _Cornice; }
            set
            {
                IcoCorniceVisible = Visibility.Collapsed;
                _Cornice = value;
                if (_Cornice != null)
                    IcoCorniceVisible = Visibility.Visible;

                RaisePropertyChangedEvent("Cornice");
                RaisePropertyChangedEvent("Totale");

            }
        }
        AccessorioProfessionale _Cornice;

        
        /// <summary>
        /// Same icon pattern as Cornice, and it also raises InizialiComplete, whose value depends
        /// on this cover's Iniziali.
        /// </summary>
        public AccessorioProfessionale CopertinaPro
        {
            get { return _CopertinaPro; }
            set
            {
                IcoCopertinaVisible = Visibility.Collapsed;
                _CopertinaPro = value;
                if (_CopertinaPro != null)
                    IcoCopertinaVisible = Visibility.Visible;

                RaisePropertyChangedEvent("CopertinaPro");
                RaisePropertyChangedEvent("InizialiComplete");
                RaisePropertyChangedEvent("Totale");
            }
        }

        /// <summary>
        /// Same icon pattern as Cornice.
        /// </summary>
        public AccessorioProfessionale Valigia
        {
            get { return _Valigia; }
            set
            {
                IcoValigiaVisible = Visibility.Collapsed;
                _Valigia = value;
                RaisePropertyChangedEvent("Valigia");
                if (_Valigia != null)
                    IcoValigiaVisible = Visibility.Visible;
                RaisePropertyChangedEvent("Totale");
            }
        }
        /// <summary>
        /// Same icon pattern as Cornice, and it also raises InizialiScatolaComplete, which reads
        /// this item's initials.
        /// </summary>
        public AccessorioProfessionale Scatola
        {
            get { return _Scatola; }
            set
            {
                IcoScatolaVisible = Visibility.Collapsed;
                _Scatola = value;
                RaisePropertyChangedEvent("Scatola");
                if (_Scatola != null)
                    IcoScatolaVisible = Visibility.Visible;
                RaisePropertyChangedEvent("InizialiScatolaComplete");
                RaisePropertyChangedEvent("Totale");
            }
        }

        /// <summary>
        /// Sum of the book price and each non-null extra's price; under App.IsBrivobex only the book
        /// price counts. Initials add their price only when they exist and their text is not empty.
        /// Example: book 30, cover 10, initials 5, frame 8 gives 53.
        /// </summary>
        public double Totale
        {
            get
            {
                var retVal = PrezzoLibro;

                if (CopertinaPro != null && !App.IsBrivobex)
                {
                    retVal += CopertinaPro.Prezzo;

                    // As in InizialiComplete, a cover with null Iniziali adds nothing here.
                    if (CopertinaPro.Iniziali != null && CopertinaPro.Iniziali.Exist && CopertinaPro.Iniziali.InizialiComplete != "")
                    {
                        retVal += CopertinaPro.Iniziali.Prezzo;
                    }
                }

                if (Valigia != null && !App.IsBrivobex)
                    retVal += Valigia.Prezzo;

                if (Cornice != null && !App.IsBrivobex)
                    retVal += Cornice.Prezzo;

                if (Scatola != null && !App.IsBrivobex)
                {
                    retVal += Scatola.Prezzo;

                    // Reads Scatola.InizialiScatola, as InizialiScatolaComplete does; a null
                    // InizialiScatola adds nothing.
                    if (Scatola.InizialiScatola != null && Scatola.InizialiScatola.Exist && Scatola.InizialiScatola.InizialiComplete != "")
                    {
                        retVal += Scatola.InizialiScatola.Prezzo;
                    }
                }
                return retVal;
            }
        }
        #endregion

        #region PropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Public, so other code can announce changes on this object; it does nothing when no
        /// handler is attached.
        /// </summary>
        public void RaisePropertyChangedEvent(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        /// <summary>
        /// Appends "~" + from unless the history already contains it, then recomputes
        /// IcoBookVisible. Contains is a substring test, so a name that is part of an earlier entry
        /// is not added again. Because IcoBookVisible is set on every call, each call also clears
        /// one group of extras. Example: from an empty history, "Copertine" gives "~Copertine" and
        /// Visible, dropping Cornice, Valigia and Scatola; a later call with "X" gives
        /// "~Copertine~X" and is still Visible.
        /// </summary>
        public void WriteHistoryBack(string from)
        {
            if (StoriaGoBack == null)
                StoriaGoBack = "";
            if (StoriaGoBack.Contains(from) == false)
            {
                StoriaGoBack = StoriaGoBack + "~" + from;
            }
            if (StoriaGoBack.Contains("Copertine") || StoriaGoBack.Contains("Valige"))
                IcoBookVisible = Visibility.Visible;
            else
                IcoBookVisible = Visibility.Collapsed;
        }

        /// <summary>
        /// True when from occurs anywhere in the history, using the same substring test; a null
        /// history is first set to empty.
        /// </summary>
        public bool ConfirmHistoryBack(string from)
        {
            if (StoriaGoBack == null)
                StoriaGoBack = "";

            return StoriaGoBack.Contains(from);
        }

        /// <summary>
        /// Empties the history without touching IcoBookVisible or the extras; the next
        /// WriteHistoryBack recomputes them.
        /// </summary>
        public void ResetStoriaBack()
        {
            StoriaGoBack = "";
        }
    }
}
