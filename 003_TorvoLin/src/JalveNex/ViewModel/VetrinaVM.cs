/*
 * Backs the store window: it holds the category tiles and several product lists and raises
 * PropertyChanged for the bindable ones. LoadFormati fills AllFormati once from the loaded price
 * list. FiltraFormati, FiltraFormatiTag and ListaFormatiStampa each pick a subset of AllFormati
 * and pass it to RaggruppaAggiungiFormti, which appends it while keeping one product per group.
 * Each filter method first triggers loading if needed and skips all work while DataLoaded is still
 * false.
 */
using CommonData;
using CommonData.StoreElement;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;

namespace JalveNex.ViewModel
{
    public class VetrinaVM : INotifyPropertyChanged
    {
        /// <summary>
        /// Set by FiltraFormatiTag to the tag last filtered on; VisualizzaCategorie resets it to an
        /// empty string.
        /// </summary>
        private string Tag;

        /// <summary>
        /// Each category gets a random start delay of 0 to 4 seconds (Next(5) returns 0..4) and X
        /// and Y shifts of +30 or -30, chosen by Next(10) &gt;= 5. The last line writes the backing
        /// field, so VisualizzazioneStoreChanged is not raised during construction.
        /// </summary>
        public VetrinaVM()
        {
            Random rRandom = new Random();
            Categorie = new CommonData.StoreElement.ListaCategorie();
            Categorie.Add(new CategoriaStore { Tag = "Incartha", ImagePath = "/TorvoLin;component/Images/Categorie/Categ_incartha.jpg", NomeCategoria = "Incartha", StartTimeAnimation = TimeSpan.FromSeconds(rRandom.Next(5)), AnimationXTraslation = (rRandom.Next(10)) >= 5 ? 30 : -30, AnimationYTraslation = (rRandom.Next(10)) >= 5 ? 30 : -30 });
            Categorie.Add(new CategoriaStore { Tag = "Professionali", ImagePath = "/TorvoLin;component/Images/Categorie/Categ_professionale.jpg", NomeCategoria = "Professionali", StartTimeAnimation = TimeSpan.FromSeconds(rRandom.Next(5)), AnimationXTraslation = (rRandom.Next(10)) >= 5 ? 30 : -30, AnimationYTraslation = (rRandom.Next(10)) >= 5 ? 30 : -30 });
            Categorie.Add(new CategoriaStore { Tag = "Editoria", ImagePath = "/TorvoLin;component/Images/Categorie/libro25x33.png", NomeCategoria = "Edizioni", StartTimeAnimation = TimeSpan.FromSeconds(rRandom.Next(5)), AnimationXTraslation = (rRandom.Next(10)) >= 5 ? 30 : -30, AnimationYTraslation = (rRandom.Next(10)) >= 5 ? 30 : -30 });
            Categorie.Add(new CategoriaStore { Tag = "Foto", VisualizzazioneStore = StoreVisualization.Foto, ImagePath = "/TorvoLin;component/Images/Categorie/libro25x33.png", NomeCategoria = "Foto", StartTimeAnimation = TimeSpan.FromSeconds(rRandom.Next(5)), AnimationXTraslation = (rRandom.Next(10)) >= 5 ? 30 : -30, AnimationYTraslation = (rRandom.Next(10)) >= 5 ? 30 : -30 });
            visualizzazioneStore = StoreVisualization.Formati;
        }

        /// <summary>
        /// Assigning this property directly raises no notification; only the Categorie wrapper
        /// below does.
        /// </summary>
        public ListaCategorie categorie { get; set; }
        public ListaCategorie Categorie
        {
            get { return categorie; }
            set
            {
                categorie = value;
                NotifyPropertyChanged("Categorie");
            }
        }

        private TorvoLin.Data.ListaProdottiVetrina allFormati;
        public TorvoLin.Data.ListaProdottiVetrina AllFormati
        {
            get
            {
                // The first read triggers a load; if the price list is not loaded yet, LoadFormati
                // returns early and this getter returns null.
                if (allFormati == null)
                    LoadFormati(false);
                return allFormati;
            }
            set
            {
                allFormati = value;
                NotifyPropertyChanged("AllFormati");
            }
        }

        private TorvoLin.Data.ListaProdottiVetrina formati;
        public TorvoLin.Data.ListaProdottiVetrina Formati
        {
            get
            {
                // Created empty on first read so LoadFormati and RaggruppaAggiungiFormti can
                // always append to it.
                if (formati == null)
                    formati = new TorvoLin.Data.ListaProdottiVetrina();

                return formati;
            }
            set
            {
                formati = value;
                NotifyPropertyChanged("Formati");
            }
        }

        private TorvoLin.Data.ListaProdottiVetrina formatistampa;
        public TorvoLin.Data.ListaProdottiVetrina FormatiStampa
        {
            get
            {
                if (formatistampa == null)
                    formatistampa = new TorvoLin.Data.ListaProdottiVetrina();

                return formatistampa;
            }
            set
            {
                formatistampa = value;
                NotifyPropertyChanged("FormatiStampa");
            }
        }

        private CalroBex.ProductInfo selectedFormato;
        public CalroBex.ProductInfo SelectedFormato
        {
            get
            {
                return selectedFormato;
            }
            set
            {
                selectedFormato = value;
                NotifyPropertyChanged("SelectedFormato");
            }
        }

        public bool DataLoaded { get; set; }

        public void LoadFormati(bool ForzaRefresh)
        {
            // Nothing can be read until the application's price list is loaded; DataLoaded stays
            // false, so later calls try again.
            if (!TorvoLin.App.Listino.IsListinoCaricato) return;
            // The body runs only when both DataLoaded and ForzaRefresh are false.
            if(!DataLoaded && !ForzaRefresh)
            {
                AllFormati = new TorvoLin.Data.ListaProdottiVetrina();
                // The ?. passes null on to CaricaDaNodi when GetListaElementi finds nothing; only
                // the photo section is loaded with the "Foto" argument.
                AllFormati.CaricaDaNodi(TorvoLin.App.Listino.GetListaElementi("Libri", 3, TorvoLin.App.IsBrivobex)?.Cast<CalroBex.ProductInfo>(), "");
                AllFormati.CaricaDaNodi(TorvoLin.App.Listino.GetListaElementi("Foto", 2, TorvoLin.App.IsBrivobex)?.Cast<CalroBex.ProductInfo>(), "Foto");
                AllFormati.CaricaDaNodi(TorvoLin.App.Listino.GetListaElementi("Tipografia", 1, TorvoLin.App.IsBrivobex)?.Cast<CalroBex.ProductInfo>(), "");
                // Groups are assigned only to the three sections loaded so far; the debug section
                // added below gets no group here.
                foreach (var item in allFormati)
                {
                    item.Gruppo = TorvoLin.Store.RaggruppamentiFormato.GetRaggruppamento(item.ItemInfo.IDFormato);
                }
                // The extra section is loaded only when a file named IsDebug exists in
                // ZentazoFolderBase.
                if (File.Exists(Path.Combine(ZentazoPath.ZentazoFolderBase, "IsDebug")))
                    AllFormati.CaricaDaNodi(TorvoLin.App.Listino.GetListaElementi("TipografiaInUscita", 1, TorvoLin.App.IsBrivobex)?.Cast<CalroBex.ProductInfo>(), "");
                //Allestimento  dei formati visulizzati
                foreach (var item in AllFormati)
                {
                    // Copies every product, without grouping, onto whatever Formati already holds.
                    Formati.Add(item);
                }
                DataLoaded = true;
            }          
        }

        public event EventHandler<EventArgsFormato> AggiuntoAlCarrello;

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        public void AggiungiCarrello(CalroBex.ProductInfo formato)
        {
            if (AggiuntoAlCarrello != null)
                AggiuntoAlCarrello(this, new EventArgsFormato(formato));
        }


        /// <summary>
        /// Filter keys are compared case-sensitively; any other value, including null, shows every
        /// product. "Easy" delegates to FiltraFormatiTag, which also sets VisualizzazioneStore to
        /// Formati.
        /// </summary>
        public void FiltraFormati(string filter)
        {
            if (!DataLoaded)
                LoadFormati(false);
            if(DataLoaded)
            {
                this.Formati.Clear();
                List<CalroBex.ProductInfo> result = null;
                if(filter == "rig")
                {
                    result = AllFormati.Where(x => x.Property.TipoCopertina == "RIG").ToList();
                }
                else if(filter == "morb")
                {
                    result = AllFormati.Where(x => x.Property.TipoCopertina == "MORB").ToList();
                }
                else if(filter == "orizz")
                {
                    result = AllFormati.Where(x => x.Property.Formato.WT > x.Property.Formato.HT).ToList();
                }
                else if (filter == "vert")
                {
                    result = AllFormati.Where(x => x.Property.Formato.WT < x.Property.Formato.HT).ToList();
                }
                else if (filter == "quadr")
                {
                    // A tolerance of 0.2 counts near-square sizes as square: WT 21.1 and HT 21.0
                    // differ by 0.1, so that product matches both "quadr" and "orizz".
                    result = AllFormati.Where(x => Math.Abs(x.Property.Formato.WT - x.Property.Formato.HT) < 0.2).ToList();
                }
                else if (filter == "facebook")
                {
                    result = AllFormati.Where(x => x.ItemInfo.Wizard  == "Facebook").ToList();
                }
                else if (filter == "ricette")
                {
                    result = AllFormati.Where(x => x.ItemInfo.Wizard == "Ricette").ToList();
                }
                else if(filter == "alltema")
                {
                    result = AllFormati.Where(x => !string.IsNullOrEmpty(x.ItemInfo.Wizard) ).ToList();
                }
                else if(filter == "Easy")
                {
                    FiltraFormatiTag(filter, StoreVisualization.Formati);
                    return;
                }
                else
                {
                    result = new List<CalroBex.ProductInfo>();
                    foreach (var item in AllFormati)
                        result.Add(item);
                }
                RaggruppaAggiungiFormti(result);

            }
        }
        //AA-043 Aggiunto parametro per la scelta del formato di stampa sia FB che Inst, sezione stampa sui social
        public void ListaFormatiStampa(string[] filters)
        {
            if (!DataLoaded)
                LoadFormati(false);
            if (DataLoaded)
            {
                this.FormatiStampa.Clear();
                List<CalroBex.ProductInfo> result = null;              

                // filters needs at least two entries; only the first two are compared with the
                // XProp text.
                result = AllFormati.Where(x => x.NodoFormato.XProp.ToString() == filters[0] || x.NodoFormato.XProp.ToString() == filters[1]).ToList();
                // RaggruppaAggiungiFormti always appends to Formati, so the field is pointed at
                // FormatiStampa for the call. The finally block restores the main list even if
                // grouping throws. Writing the field raises no PropertyChanged.
                var formatiPrincipali = formati;
                formati = FormatiStampa;
                try
                {
                    RaggruppaAggiungiFormti(result);
                }
                finally
                {
                    formati = formatiPrincipali;
                }
            }
        }

        public event EventHandler VisualizzazioneStoreChanged;
        private StoreVisualization visualizzazioneStore;
        public StoreVisualization VisualizzazioneStore
        {
            get { return visualizzazioneStore; }
            set
            {
                // The event fires only on a real change, and before the field is updated, so
                // handlers that read VisualizzazioneStore still see the old value.
                if (visualizzazioneStore != value && VisualizzazioneStoreChanged != null)
                    VisualizzazioneStoreChanged(this, new EventArgs());
                visualizzazioneStore = value;
            }
        }
        public void FiltraFormatiTag(string filter, StoreVisualization visualizzazioneStore)
        {
            if (!DataLoaded)
                LoadFormati(false);
            if (DataLoaded)
            {
                // This is set before grouping, because RaggruppaAggiungiFormti checks it to drop
                // Polaroid products in the Foto view.
                VisualizzazioneStore = visualizzazioneStore;
                Tag = filter;
                this.Formati.Clear();
                List<CalroBex.ProductInfo> result = null;
                result = AllFormati.Where(x => x.Tags.Contains(filter)).ToList();
                RaggruppaAggiungiFormti(result);

            }
        }
        /// <summary>
        /// Raggubba I Formti usando l'IDFormato(ProductInfo.Gruppo) come chiave
        /// </summary>
        /// <param name="listaFiltrata"></param>
        private void RaggruppaAggiungiFormti(List<CalroBex.ProductInfo> listaFiltrata)
        {
            // Groups already emitted, compared with Raggruppamento's Equals. The first product of
            // each group, in list order, is kept and later ones are skipped. Products with a null
            // Gruppo are always added.
            List<Raggruppamento> raggruppamenti = new List<Raggruppamento>();
            foreach (var item in listaFiltrata)
            {
                //Controllo cosi escludo la polaroid nell'albero store foto
                if (VisualizzazioneStore == StoreVisualization.Foto && item.ItemInfo.FormatoType == CommonData.TipoFormato.Polaroid)
                    continue;
                //Dupolicati eliminati anche per fotolibro
                if (item.Gruppo != null)
                {
                    
                    if (raggruppamenti.Contains(item.Gruppo))
                        continue;
                    raggruppamenti.Add(item.Gruppo);
                    // The kept product takes the group's title and subtitle. It is the same object
                    // held in AllFormati, so the change stays there too.
                    item.ItemInfo.Titolo = item.Gruppo.Titolo; //AA-112 La descrizione raggruppata
                    item.Descrizione = item.Gruppo.SottoTitolo;
                }
                // Appends without clearing; callers clear the target list first.
                Formati.Add(item);
            }
        }

        public int MyProperty { get; set; }    


        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        protected virtual void NotifyPropertyChanged(String strInfo)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(strInfo));
            }
        }

        /// <summary>
        /// Only the stored tag is cleared; the product lists and the view mode stay as they are.
        /// </summary>
        internal void VisualizzaCategorie()
        {
            Tag = "";
        }
    }
}
