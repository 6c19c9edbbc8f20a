/*
 * Guides the choice of a textile product. LoadTessile fetches the rows for a format, copies them
 * all into ProdottiTessili and sorts them by Chiave into sizes, colours, and front and back print
 * options. Choosing a size then rebuilds the colour and print lists from the rows attached to that
 * size. Once every choice is made, SelectedPrezzo sums the prices, and reading it raises
 * MessaggioAlert, whose getter sets CreaOra. NodoFormato must be set, normally by LoadTessile,
 * before the image paths or SelectedProdotto are read.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;
using CalroBex;
using System.Windows;

namespace TorvoLin.ViewModel
{
    /// <summary>
    /// Implements INotifyPropertyChanged itself and raises every event through
    /// RaisePropertyChangedEvent.
    /// </summary>
    public class TessileViewModel : INotifyPropertyChanged
    {
        
        /// <summary>
        /// Holds a copy of every row of the loaded format, and Taglia rebuilds the other lists from
        /// it. Each list getter returns the same collection instance, so bound views follow Clear
        /// and Add without a property notification.
        /// </summary>
        public ObservableCollection<Tessile> ProdottiTessili { get { return prodottiTessili; } }
        public ObservableCollection<Tessile> Taglie { get { return taglie; } }
        public ObservableCollection<Tessile> Colori { get { return colori; } }
        public ObservableCollection<Tessile> StampaFronte { get { return stampaFronte; } }
        public ObservableCollection<Tessile> StampaRetro { get { return stampaRetro; } }

        public Tessile Taglia
        {
            get
            {
                return taglia;
            }

            set
            {
                // Setting null only raises the notifications; the lists and the other selections
                // keep their contents.
                taglia = value;
                if (taglia != null)
                {
                    // Earlier choices are cleared first because they belong to the previous size.
                    // Each setter raises its own notifications.
                    Retro = null;
                    Fronte = null;
                    Colore = null;
                    colori.Clear();
                    stampaFronte.Clear();
                    stampaRetro.Clear();
                    // A row belongs to the size when its IDParent equals the size's
                    // IDFormatoDettTessile. Its Chiave is compared in lower case, so Colore and
                    // colore both count.
                    foreach (var item in this.prodottiTessili.Where(x => x.IDParent == taglia.IDFormatoDettTessile).ToList())
                    {
                        if (item.Chiave.ToLower() == "colore")
                        {
                            // Options are unique by Valore and the first row wins: two colour rows
                            // for this size with the same Valore but prices 2 and 3 leave one
                            // entry priced 2.
                            if (this.colori.Where(x => x.Valore == item.Valore).Count() == 0)
                                this.colori.Add(new Tessile()
                                                    {
                                                        Chiave = item.Chiave,
                                                        Etichetta = item.Etichetta,
                                                        IDFormatoDettTessile = item.IDFormatoDettTessile,
                                                        IDParent = item.IDParent,
                                                        IDParentFormato = item.IDParentFormato,
                                                        Prezzo = item.Prezzo,
                                                        Valore = item.Valore,
                                                        MisuraPagina = item.MisuraPagina
                                                    });
                        }

                        if (item.Chiave.ToLower() == "pagina1")
                        {
                            if (this.stampaFronte.Where(x => x.Valore == item.Valore).Count() == 0)
                                this.stampaFronte.Add(new Tessile()
                                                            {
                                                                Chiave = item.Chiave,
                                                                Etichetta = item.Etichetta,
                                                                IDFormatoDettTessile = item.IDFormatoDettTessile,
                                                                IDParent = item.IDParent,
                                                                IDParentFormato = item.IDParentFormato,
                                                                Prezzo = item.Prezzo,
                                                                Valore = item.Valore,
                                                                MisuraPagina = item.MisuraPagina
                                                            });
                        }

                        if (item.Chiave.ToLower() == "pagina2")
                        {
                            if (this.stampaRetro.Where(x => x.Valore == item.Valore).Count() == 0)
                                this.stampaRetro.Add(new Tessile()
                                                        {
                                                            Chiave = item.Chiave,
                                                            Etichetta = item.Etichetta,
                                                            IDFormatoDettTessile = item.IDFormatoDettTessile,
                                                            IDParent = item.IDParent,
                                                            IDParentFormato = item.IDParentFormato,
                                                            Prezzo = item.Prezzo,
                                                            Valore = item.Valore,
                                                            MisuraPagina = item.MisuraPagina
                                                        });
                        }
                    }

                    // When the size has no front print rows, every pagina1 row of the format is
                    // offered regardless of parent. Colours get no such fallback, so a size
                    // without colour rows leaves the colour list empty.
                    if (stampaFronte.Count == 0)
                    {
                        //Prendo nella lista generale
                        foreach (var item in this.prodottiTessili.Where(x => x.Chiave.ToLower() == "pagina1").ToList())
                        {
                            if (this.stampaFronte.Where(x => x.Valore == item.Valore).Count() == 0)
                                this.stampaFronte.Add(new Tessile()
                                                        {
                                                            Chiave = item.Chiave,
                                                            Etichetta = item.Etichetta,
                                                            IDFormatoDettTessile = item.IDFormatoDettTessile,
                                                            IDParent = item.IDParent,
                                                            IDParentFormato = item.IDParentFormato,
                                                            Prezzo = item.Prezzo,
                                                            Valore = item.Valore,
                                                            MisuraPagina = item.MisuraPagina
                                                        });
                        }
                    }

                    // The back print list gets the same fallback from all pagina2 rows of the
                    // format.
                    if (stampaRetro.Count == 0)
                    {
                        //Prendo nella lista generale
                        foreach (var item in this.prodottiTessili.Where(x => x.Chiave.ToLower() == "pagina2").ToList())
                        {
                            if (this.stampaRetro.Where(x => x.Valore == item.Valore).Count() == 0)
                                this.stampaRetro.Add(new Tessile()
                                                        {
                                                            Chiave = item.Chiave,
                                                            Etichetta = item.Etichetta,
                                                            IDFormatoDettTessile = item.IDFormatoDettTessile,
                                                            IDParent = item.IDParent,
                                                            IDParentFormato = item.IDParentFormato,
                                                            Prezzo = item.Prezzo,
                                                            Valore = item.Valore,
                                                            MisuraPagina = item.MisuraPagina
                                                        });
                        }
                    }
                    // A list with exactly one option has it selected at once, and that also
                    // updates the price and the message.
                    if (stampaFronte.Count == 1)
                        this.Fronte = stampaFronte[0];
                    if (stampaRetro.Count == 1)
                        this.Retro = stampaRetro[0];
                    // The colour list is not cleared on a size change unless the size is set,
                    // and the colour choice is reset together with it.
                    if (this.colori.Count == 1)
                        this.Colore = this.colori[0];

                }
                // Raising SelectedPrezzo makes views re-read it, and its getter in turn raises
                // MessaggioAlert.
                this.RaisePropertyChangedEvent("SelectedTaglia");
                this.RaisePropertyChangedEvent("SelectedPrezzo");
            }
        }
        /// <summary>
        /// A colour change alters the total price, so SelectedPrezzo is notified along with
        /// SelectedColore.
        /// </summary>
        public Tessile Colore
        {
            get { return colore; }
            set
            {
                colore = value; 
                RaisePropertyChangedEvent("SelectedColore");
                RaisePropertyChangedEvent("SelectedPrezzo");
            }
        }

        /// <summary>
        /// Empty string when no colour is chosen, otherwise the colour's Valore. The other Selected
        /// strings below follow the same rule.
        /// </summary>
        public String SelectedColore
        {
            get
            {
                if (colore == null)
                {
                    return "";
                }
                else
                    return colore.Valore;
                
            }
        }

        public String SelectedTaglia
        {
            get
            {
                if (taglia == null)
                {
                    return "";
                }
                else
                    return taglia.Valore;
            }
        }

        public String SelectedFronte
        {
            get
            {
                if (fronte == null)
                {
                    return "";
                }
                else
                    return fronte.Valore;
            }
        }
        public String SelectedRetro
        {
            get
            {
                if (retro == null)
                {
                    return "";
                }
                else
                    return retro.Valore;
            }
        }

        /// <summary>
        /// Resource path built from the format and the front option. If the format prints as 12 and
        /// Valore is grande, it is /TorvoLin;component/Images/Tessile/12-fronte-grande.png. With no
        /// front choice, nessuna takes the place of the value. Needs NodoFormato set.
        /// </summary>
        public String SelectedImageFronte
        {
            get
            {
                return dirbase + this.NodoFormato.Formato.ToString() + "-fronte-" + (fronte != null ? fronte.Valore : "nessuna") + ".png";
            }
        }
        public String SelectedImageRetro
        {
            get
            {
                return dirbase + this.NodoFormato.Formato.ToString() + "-retro-" + (retro != null ? retro.Valore : "nessuna") + ".png";
            }
        }

        public Tessile Fronte
        {
            get { return fronte; }
            // Besides the price, the front choice changes its image path, so that is notified too.
            set { fronte = value; RaisePropertyChangedEvent("SelectedFronte"); RaisePropertyChangedEvent("SelectedPrezzo"); RaisePropertyChangedEvent("SelectedImageFronte"); }
        }
        public Tessile Retro
        {
            get { return retro; }
            set { retro = value; RaisePropertyChangedEvent("SelectedRetro"); RaisePropertyChangedEvent("SelectedPrezzo"); RaisePropertyChangedEvent("SelectedImageRetro"); }
        }
        /// <summary>
        /// Assigning raises no notification; LoadTessile raises SelectedProdotto itself after
        /// setting it.
        /// </summary>
        public NodoValueFormatoInfo NodoFormato { get { return nodoFormato; } set { nodoFormato = value; } }
        /// <summary>
        /// Checks run in order and the first missing choice gives the message. The getter also
        /// writes CreaOra: false on entry, and true only when size, colour, front and back are all
        /// set and the two MisuraPagina values are not both 0.
        /// </summary>
        public String MessaggioAlert
        {
            get
            {
                CreaOra = false;
                if (this.taglia == null)
                    return "Seleziona la taglia desiderata";
                if (this.colore == null)
                    return "Seleziona Il colore desiderato";
                if (this.Fronte == null && this.Retro == null)
                    return "Seleziona la dimensione di stampa per il fronte e/o il retro";
                if (this.Fronte != null && this.Retro == null)
                    return "Seleziona la dimensione di stampa per il retro";
                if (this.Fronte == null && this.Retro != null)
                    return "Seleziona la dimensione di stampa per il fronte";
                // Both print options may be chosen yet both carry MisuraPagina 0; at least one
                // must differ from 0.
                if (this.Fronte != null && this.Retro != null && this.Fronte.MisuraPagina == "0" && this.Retro.MisuraPagina == "0")
                    return "Seleziona almeno una dimensione di stampa piccola o grande";
                CreaOra = true;
                return "Fai click sul tasto [Crea] e componi il tuo prodotto";
            }
        }

        /// <summary>
        /// Returns an empty string under the same conditions in which MessaggioAlert leaves CreaOra
        /// false. The two lists of checks must stay alike, or a price could show while CreaOra is
        /// false.
        /// </summary>
        public String SelectedPrezzo
        {
            get
            {
                // Raised before the checks so bound views re-read the message, which refreshes
                // CreaOra whenever the price is re-read.
                RaisePropertyChangedEvent("MessaggioAlert");
                if (this.taglia == null)
                    return "";
                if (this.colore == null)
                    return "";
                if (this.Fronte == null && this.Retro == null)
                    return "";
                if (this.Fronte != null && this.Retro == null)
                    return "";
                if (this.Fronte == null && this.Retro != null)
                    return "";
                if (this.Fronte != null && this.Retro != null && this.Fronte.MisuraPagina == "0" && this.Retro.MisuraPagina == "0")
                    return "";

                // Sums the active order's base price with the size, colour, front and back prices,
                // formatted as currency with two decimals in the current culture. For example, 10
                // + 2 + 0 + 3 + 1 gives 16 shown as a two-decimal amount.
                return (App.ActiveOrdine.Info.PrezzoTessile + taglia.Prezzo + this.colore.Prezzo + this.Fronte.Prezzo + this.Retro.Prezzo).ToString("C2");
            }
        }

        /// <summary>
        /// Written by the MessaggioAlert getter on every read, as well as through the public
        /// setter.
        /// </summary>
        bool creaOra = false;
        public bool CreaOra { get { return creaOra; } set { creaOra = value; RaisePropertyChangedEvent("CreaOra"); } }

        /// <summary>
        /// Short description of the loaded format node; needs NodoFormato set.
        /// </summary>
        public String SelectedProdotto
        {
            get
            {
                return this.NodoFormato.DescBreve;
            }
        }

        /// <summary>
        /// Rows come from the IDFormato argument, while NodoFormato comes from the active order's
        /// IDFormato.
        /// </summary>
        public void LoadTessile(int IDFormato)
        {
            this.NodoFormato = App.Listino.GetNodoByFormato(App.ActiveOrdine.IDFormato);
            var listTessiliDB = IxtaVo.Utility.GetTessiles(IDFormato);
            // All lists are emptied before refilling so options from an earlier format do not
            // remain.
            this.prodottiTessili.Clear();
            this.taglie.Clear();
            this.colori.Clear();
            this.stampaFronte.Clear();
            this.StampaRetro.Clear();

            foreach (var item in listTessiliDB)
            {
                this.prodottiTessili.Add(new Tessile()
                                            {
                                                Chiave = item.Chiave,
                                                Etichetta = item.Etichetta,
                                                IDFormatoDettTessile = item.IDFormatoDettTessile,
                                                IDParent = item.IDParent,
                                                IDParentFormato = item.IDParentFormato,
                                                Prezzo = item.Prezzo,
                                                Valore = item.Valore,
                                                MisuraPagina = item.MisuraPagina
                                            });
                // A size is added for every taglia row without checking duplicates. Colours and
                // prints are unique by Valore across all rows of the format, whatever their
                // parent, so before a size is chosen every option of the format is listed.
                if (item.Chiave.ToLower() == "taglia")
                {
                    this.taglie.Add(new Tessile()
                                        {
                                            Chiave = item.Chiave,
                                            Etichetta = item.Etichetta,
                                            IDFormatoDettTessile = item.IDFormatoDettTessile,
                                            IDParent = item.IDParent,
                                            IDParentFormato = item.IDParentFormato,
                                            Prezzo = item.Prezzo,
                                            Valore = item.Valore,
                                            MisuraPagina = item.MisuraPagina
                                        });
                }

                if (item.Chiave.ToLower() == "colore")
                {
                    if (this.colori.Where(x => x.Valore == item.Valore).Count() == 0)
                        this.colori.Add(new Tessile()
                            {
                                Chiave = item.Chiave,
                                Etichetta = item.Etichetta,
                                IDFormatoDettTessile = item.IDFormatoDettTessile,
                                IDParent = item.IDParent,
                                IDParentFormato = item.IDParentFormato,
                                Prezzo = item.Prezzo,
                                Valore = item.Valore,
                                MisuraPagina = item.MisuraPagina
                            });
                }

                if (item.Chiave.ToLower() == "pagina1")
                {
                    if (this.stampaFronte.Where(x => x.Valore == item.Valore).Count() == 0)
                        this.stampaFronte.Add(new Tessile()
                            {
                                Chiave = item.Chiave,
                                Etichetta = item.Etichetta,
                                IDFormatoDettTessile = item.IDFormatoDettTessile,
                                IDParent = item.IDParent,
                                IDParentFormato = item.IDParentFormato,
                                Prezzo = item.Prezzo,
                                Valore = item.Valore,
                                MisuraPagina = item.MisuraPagina
                            });
                }

                if (item.Chiave.ToLower() == "pagina2")
                {
                    if (this.stampaRetro.Where(x => x.Valore == item.Valore).Count() == 0)
                        this.stampaRetro.Add(new Tessile()
                            {
                                Chiave = item.Chiave,
                                Etichetta = item.Etichetta,
                                IDFormatoDettTessile = item.IDFormatoDettTessile,
                                IDParent = item.IDParent,
                                IDParentFormato = item.IDParentFormato,
                                Prezzo = item.Prezzo,
                                Valore = item.Valore,
                                MisuraPagina = item.MisuraPagina
                            });
                }
            }

            // Setting Taglia to null leaves the lists as just built. The other selections are
            // cleared, then any list with a single option gets it selected.
            Taglia = null;
            Colore = null;
            Fronte = null;
            Retro = null;
            if (this.stampaFronte.Count == 1)
                Fronte = this.stampaFronte[0];
            if (this.stampaRetro.Count == 1)
                Retro = this.stampaRetro[0];
            if (colori.Count == 1)
                Colore = colori[0];

            // These notifications cover values changed without their own event, such as
            // SelectedProdotto after NodoFormato was replaced.
            RaisePropertyChangedEvent("SelectedTaglia");
            RaisePropertyChangedEvent("SelectedColore");
            RaisePropertyChangedEvent("SelectedFronte");
            RaisePropertyChangedEvent("SelectedRetro");
            RaisePropertyChangedEvent("SelectedProdotto");

        }

        /// <summary>
        /// Created once and never replaced, which the list getters rely on.
        /// </summary>
        ObservableCollection<Tessile> prodottiTessili = new ObservableCollection<Tessile>();
        ObservableCollection<Tessile> taglie = new ObservableCollection<Tessile>();
        ObservableCollection<Tessile> colori = new ObservableCollection<Tessile>();
        ObservableCollection<Tessile> stampaFronte = new ObservableCollection<Tessile>();
        ObservableCollection<Tessile> stampaRetro = new ObservableCollection<Tessile>();
        /// <summary>
        /// The current choices. Null means nothing is chosen and makes the matching Selected string
        /// empty.
        /// </summary>
        Tessile taglia;
        Tessile colore;
        Tessile fronte;
        Tessile retro;

        /// <summary>
        /// WPF pack URI prefix for image resources in the TorvoLin assembly.
        /// </summary>
        String dirbase = "/TorvoLin;component/Images/Tessile/";

        NodoValueFormatoInfo nodoFormato = null;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        private void RaisePropertyChangedEvent(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
