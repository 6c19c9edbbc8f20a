/*
 * Holds the display data of one store showcase entry and the list of product formats it offers.
 * Most properties are plain fields, and only PathImg and SelectedProdotto raise PropertyChanged,
 * so bindings refresh for those two alone. The constructor that takes a format string builds
 * ListaFormati by looking up each id in App.storeViewModel.AllFormati and preselects the first
 * match.
 */
using System;
using System.ComponentModel;
using System.Linq;
using TorvoLin.Data;
using CalroBex;
using CommonData;

namespace TorvoLin.Store2
{
    public class StoreFotolibriDM : INotifyPropertyChanged
    {
        private String pathImg;
        private String titolo;
        private String tagCategoriaStore;
        private string linkweb;
        private string descLinkWeb;
        private bool locreamonoi;
        private bool newProduct;
        /// <summary>
        /// Created once and exposed read-only through ListaFormati, so callers fill or clear this
        /// same instance.
        /// </summary>
        private ListaProdottiVetrina listaFormati = new ListaProdottiVetrina();
        private String tagDettaglio;
        private String tagGruppo;
        private String subTitolo;
        private String subsubTitolo;
        private CalroBex.ProductInfo selectedProdotto;
        public FileDownloadInfo FamigliaFormatoImg { get; set; }

        public String DescLinkWeb
        {
            get
            {
                return descLinkWeb;
            }
            set
            {
                descLinkWeb = value;
            }
        }

        public String Linkweb
        {
            get
            {
                return linkweb;
            }
            set
            {
                linkweb = value;
            }
        }

        public String TagCategoriaStore
        {
            get
            {
                return tagCategoriaStore;
            }
            set
            {
                tagCategoriaStore = value;
            }
        }

        public String SubTitolo
        {
            get
            {
                return subTitolo;
            }
            set
            {
                subTitolo = value;
            }
        }

        public String SubSubTitolo
        {
            get
            {
                return subsubTitolo;
            }
            set
            {
                subsubTitolo = value;
            }
        }

        public String TagDettaglio
        {
            get
            {
                return tagDettaglio;
            }
            set
            {
                tagDettaglio = value;
            }
        }

        public String Titolo
        {
            get
            {
                return titolo;
            }
            set
            {
                titolo = value;
            }
        }

        public String PathImg
        {
            get
            {
                return pathImg;
            }
            set
            {
                pathImg = value;
                NotifyPropertyChanged("PathImg");
            }
        }

        public String TagGruppo
        {
            get
            {
                return tagGruppo;
            }
            set
            {
                tagGruppo = value;
            }
        }

        public bool LoCreamoNoi
        {
            get { return locreamonoi; }
            set
            {
                locreamonoi = value;
            }
        }

        public bool NewProduct
        {
            get { return newProduct; }
            set
            {
                newProduct = value;
            }
        }

        public ListaProdottiVetrina ListaFormati
        {
            get
            {
                return listaFormati;
            }
        }

        public CalroBex.ProductInfo SelectedProdotto
        {
            get { return selectedProdotto; }
            set
            {
                selectedProdotto = value;
                NotifyPropertyChanged("SelectedProdotto");
            }
        }

        public StoreFotolibriDM()
        {
        }

        /// <summary>
        /// formati is a ';'-separated list of IDFormato values and must not be null. For example,
        /// with "12;40;7" where 40 has no match in AllFormati, ListaFormati gets the products for
        /// 12 and 7, and selectedProdotto gets the one for 12. Unknown ids are skipped, and a
        /// repeated id adds the same product twice.
        /// </summary>
        public StoreFotolibriDM(String formati)
        {
            listaFormati.Clear();

            String[] arrformati = formati.Split(new char[] { ';' });

            for (int i = 0; i < arrformati.Length; i++)
            {
                String formato = arrformati[i];
                // The id is compared as text, so each entry must equal IDFormato.ToString()
                // exactly, with no spaces. When several formats share an id, the first one in
                // AllFormati wins.
                ProductInfo p = App.storeViewModel.AllFormati.Where(x => x.ItemInfo.IDFormato.ToString() == formato).FirstOrDefault();

                if (p != null)
                {
                    if (selectedProdotto == null)
                    {
                        // Set through the field, so no PropertyChanged is raised while the object
                        // is being constructed.
                        selectedProdotto = p;
                    }

                    listaFormati.Add(p);
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void NotifyPropertyChanged(String strInfo)
        {
            // Nothing is raised when no handler is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(strInfo));
            }
        }
    }
}
