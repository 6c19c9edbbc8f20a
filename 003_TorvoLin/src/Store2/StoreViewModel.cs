/*
 * Backs the store screens. The constructor fills the fixed category tiles. Each Load method fills
 * its own catalogue list once and skips the work on later calls. LoadFormati reads every
 * price-list section from App.Listino into allFormati, plus the themes, packs, tales and links,
 * and sets DataLoaded. The filter methods (FiltraFormatiTag, ListaFormatiStampa) then pick from
 * allFormati and send the result through RaggruppaAggiungiFormati into the formati field, keeping
 * one entry per group. A second set of methods fills template and layout collections from
 * SelectedTema and queues layout downloads through App.Download.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using CalroBex;
using TorvoLin.Data;
using System.Windows.Input;


namespace TorvoLin.Store2
{
    /// <summary>
    /// Shared state that matters when changing this class: allFormati is the only source the
    /// filters read, the formati field is the target RaggruppaAggiungiFormati writes to, and
    /// DataLoaded decides whether AllFormati, the filters and GetFormato trigger LoadFormati.
    /// Property changes are announced through NotifyPropertyChanged, but only for the setters that
    /// call it.
    /// </summary>
    public class StoreViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Set to true at the end of LoadStoreCategoria, so a second call adds no duplicate tiles
        /// to listaStoreCategoria.
        /// </summary>
        private bool isLoaded_ListaStoreCateg;
        private List<StoreCategoria> listaStoreCategoria;
        private List<string> listaTagCategoriaLibri;
        private List<string> listaTagCategoriaCalendari;
        private List<string> listaTagCategoriaAccesori;
        private List<StoreFotolibriDM> listaStoreDesign;
        private List<StoreFotolibriDM> listaStoreIncartha;
        private List<StoreFotolibriDM> listaStoreFotolibri;
        private List<StoreFotolibriDM> listaStoreCalendari;
        private List<StoreFotolibriDM> listaStoreAccessori;
        private List<StoreFotolibriDM> listaStoreCatDesign;
        private List<StoreFotolibriDM> listaStoreFotoRegali;
        private List<StoreCategoria> listaStoreGadget;

        /// <summary>
        /// Receives the menu groups that have no TagExtra while LoadFormati runs, keyed by Sezione
        /// plus Titolo. Adding to it raises no PropertyChanged; only replacing the whole list
        /// through GruppiIdentificativi does.
        /// </summary>
        private CommonData.StoreElement.ListaGruppiIdentificativi gruppiIdentificativi = new CommonData.StoreElement.ListaGruppiIdentificativi();

        /// <summary>
        /// The setter announces the new collection. Items added to the current collection are
        /// reported by the ObservableCollection itself.
        /// </summary>
        private ObservableCollection<CalroBex.StoreElement.Ordine> currentProject = new ObservableCollection<CalroBex.StoreElement.Ordine>();
        public ObservableCollection<CalroBex.StoreElement.Ordine> CurrentProject
        {
            get { return currentProject; }
            set
            {
                currentProject = value;
                NotifyPropertyChanged("CurrentProject");
            }
        }

        /// <summary>
        /// The currently chosen format. Exposed through SelectedFormato, which raises a change
        /// notification.
        /// </summary>
        CalroBex.ProductInfo selectedFormato;
        /// <summary>
        /// Master list of every format read by LoadFormati. All filters select from it, and
        /// BRIVOBEX builds have their NoBRIVOBEX items removed from it.
        /// </summary>
        ListaProdottiVetrina allFormati;
        /// <summary>
        /// Visible results (formati), plus side lists for related, material and print formats.
        /// ListaFormatiStampa points formati at formatistampa for a moment, so
        /// RaggruppaAggiungiFormati writes wherever formati points at call time.
        /// </summary>
        ListaProdottiVetrina formati, formatiCorrelati, formatiMateria, formatistampa;

        /// <summary>
        /// Current view mode. FiltraFormatiTag sets it, and RaggruppaAggiungiFormati reads it to
        /// leave out Pack formats in the MutipleFormat view.
        /// </summary>
        CommonData.StoreVisualization visualizzazioneStore = CommonData.StoreVisualization.Default;

        /// <summary>
        /// Links read from the price list in LoadFormati. If loading leaves it null, a single-entry
        /// list is created in its place.
        /// </summary>
        ListaLinkSilver links = new ListaLinkSilver();
        ListaLayotWeb laysWeb = new ListaLayotWeb();
        /// <summary>
        /// Packs are reloaded and re-sorted by Priorita each time LoadFormati runs its load branch.
        /// </summary>
        ListaPack packs = new ListaPack();
        /// <summary>
        /// temi holds the standard themes. temiComposer (below) holds a copy of temi plus the
        /// special themes, and LoadFormati rebuilds both.
        /// </summary>
        ListaTemi temi = new ListaTemi();
        ListaFiabe fiabeComposer = new ListaFiabe();
        /// <summary>
        /// bannerList and bannerListv are filled by LoadBanner and LoadBannerCarrello. Neither
        /// method clears its list before loading.
        /// </summary>
        ListaBanner bannerList = new ListaBanner();
        ListaBanner bannerListv = new ListaBanner();
        ListaTemi temiComposer = new ListaTemi();
        ListaTemi temiInUso = new ListaTemi();
        TemiInfo selectedTema = new TemiInfo();
        FiabaInfo selectedFiaba = new FiabaInfo();
        /// <summary>
        /// tmModels is filled by LoadTmModels, tmLayout by LoadTmLayout and tmaModels by
        /// LoadTemaModelli. Each method clears its own collection first.
        /// </summary>
        ObservableCollection<TemaInfoModelli> tmModels = new ObservableCollection<TemaInfoModelli>();
        ObservableCollection<TemaLayout> tmLayout = new ObservableCollection<TemaLayout>();
        ObservableCollection<TemaInfoModelli> tmaModels = new ObservableCollection<TemaInfoModelli>();
        TemaInfoModelli tmaProdotto = new TemaInfoModelli();

        /// <summary>
        /// Starts collapsed. The setter notifies so bound promotion elements can appear or hide.
        /// </summary>
        Visibility promozioniVisibili = Visibility.Collapsed;
        public Visibility PromozioniVisibili
        {
            get { return promozioniVisibili; }
            set
            {
                promozioniVisibili = value;
                NotifyPropertyChanged("PromozioniVisibili");
            }
        }

        /// <summary>
        /// Format IDs seeded with two entries. LoadFormati adds the IDFormato of every format
        /// tagged "nonrecuperabile" and skips IDs already present.
        /// </summary>
        List<int> formatiNonRecuperabili = new List<int>() { 11641, 12073 };
        /// <summary>
        /// Default group read by ListaStoreGadgetRichiesti. A gadget category is kept when its
        /// TagGruppo or its Titolo equals this value.
        /// </summary>
        string gadgetTagGruppo = "Richiesti";

        /// <summary>
        /// Builds the fixed lists. The fields are still null when the constructor starts, so each
        /// null check is true here and every list is created.
        /// </summary>
        public StoreViewModel()
        {
            // LoadStoreCategoria adds to the list, so the list has to exist before that call.
            if (listaStoreCategoria == null)
            {
                listaStoreCategoria = new List<StoreCategoria>();
                LoadStoreCategoria();
            }

            // The order of these tags sets the order of the tiles LoadStoreFotolibri builds. A tag
            // with no matching branch there adds no tile.
            if (listaTagCategoriaLibri == null)
            {
                listaTagCategoriaLibri = new List<string>();
                listaTagCategoriaLibri.Add("Incartha");
                listaTagCategoriaLibri.Add("QuadroLibro");
                listaTagCategoriaLibri.Add("Fotografici");
                listaTagCategoriaLibri.Add("Professionali");
                listaTagCategoriaLibri.Add("Le Scatole");

            }

            // LoadStoreCalendari maps each of these display tags to its own store tag, for example
            // "Incartha" to "CalendarioIncartha".
            if (listaTagCategoriaCalendari == null)
            {
                listaTagCategoriaCalendari = new List<string>();
                listaTagCategoriaCalendari.Add("Incartha");
                listaTagCategoriaCalendari.Add("Fotografici");
                listaTagCategoriaCalendari.Add("In Tela");
                listaTagCategoriaCalendari.Add("Diari ed Agende");
            }

            // One generator for all categories. Each category gets a start delay of 0 to 4 whole
            // seconds from r.Next(5). Each axis gets +30 when r.Next(10) returns 5 to 9 and -30
            // when it returns 0 to 4, so both signs are about equally likely.
            Random r = new Random();

            // Only the "Foto" category sets VisualizzazioneStore to MutipleFormat; the others keep
            // that property's default. "Editoria" uses a display name, "Edizioni", that differs
            // from its tag.
            Categorie = new CommonData.StoreElement.ListaCategorie() {
                new CommonData.StoreElement.CategoriaStore {
                    Tag = "Incartha" , ImagePath = "/TorvoLin;component/Images/Categorie/Categ_incartha.jpg",
                    NomeCategoria = "Incartha",
                    StartTimeAnimation = new TimeSpan(0, 0, r.Next(5)),
                    AnimationXTraslation = r.Next(10)>= 5 ? 30 : -30,
                    AnimationYTraslation = r.Next(10)>= 5 ? 30 : -30
                },
                new CommonData.StoreElement.CategoriaStore {
                    Tag = "QuadroLibro" , ImagePath = "/TorvoLin;component/Images/Categorie/Categ_incartha.jpg",
                    NomeCategoria = "QuadroLibro",
                    StartTimeAnimation = new TimeSpan(0, 0, r.Next(5)),
                    AnimationXTraslation = r.Next(10)>= 5 ? 30 : -30,
                    AnimationYTraslation = r.Next(10)>= 5 ? 30 : -30
                },
                new CommonData.StoreElement.CategoriaStore {
                    Tag = "Professionali" , ImagePath = "/TorvoLin;component/Images/Categorie/Categ_professionale.jpg",
                    NomeCategoria = "Professionali",
                    StartTimeAnimation = new TimeSpan(0, 0, r.Next(5)),
                    AnimationXTraslation = r.Next(10)>= 5 ? 30 : -30,
                    AnimationYTraslation = r.Next(10)>= 5 ? 30 : -30
                },new CommonData.StoreElement.CategoriaStore {
                    Tag = "Editoria" , ImagePath = "/TorvoLin;component/Images/Categorie/libro25x33.png",
                    NomeCategoria = "Edizioni",
                    
                    StartTimeAnimation = new TimeSpan(0, 0, r.Next(5)),
                    AnimationXTraslation = r.Next(10)>= 5 ? 30 : -30,
                    AnimationYTraslation = r.Next(10)>= 5 ? 30 : -30
                },new CommonData.StoreElement.CategoriaStore {
                    Tag = "Foto" , VisualizzazioneStore = CommonData.StoreVisualization.MutipleFormat, ImagePath = "/TorvoLin;component/Images/Categorie/libro25x33.png",
                    NomeCategoria = "Foto",
                    
                    StartTimeAnimation = new TimeSpan(0, 0, r.Next(5)),
                    AnimationXTraslation = r.Next(10)>= 5 ? 30 : -30,
                    AnimationYTraslation = r.Next(10)>= 5 ? 30 : -30
                }
            };

            // The field initializer already holds Default, so the view mode is still Default after
            // construction.
            visualizzazioneStore = CommonData.StoreVisualization.Default;
        }

        /// <summary>
        /// Builds a menu group from parallel arrays: Items[i] is paired with ItemsTag[i]. ItemsTag
        /// must be at least as long as Items or indexing throws. Only the first element gets
        /// IsSelected, set to First, and only when at least one element was added. The group starts
        /// expanded and passes tagExtra to both the group and every element.
        /// </summary>
        static CommonData.StoreElement.GruppoCategoria CreaCategoriaGruppo(string Titolo, string Sezione, string[] Items, string[] ItemsTag, bool First = false, string tagExtra = "")
        {
            CommonData.StoreElement.GruppoCategoria catgroup = new CommonData.StoreElement.GruppoCategoria() { Titolo = Titolo, Sezione = Sezione, TagExtra = tagExtra,  IsExpanded = true };
            for (int i = 0; i < Items.Length; i++)
            {
                catgroup.AddElement(Items[i], ItemsTag[i], tagExtra);
            }

            // With empty Items there is no element to select, so the guard avoids an index
            // exception.
            if (catgroup.Elements.Count > 0)
                catgroup.Elements[0].IsSelected = First;
            return catgroup;
        }

        /// <summary>
        /// Plain flag with no notification. LoadStoreCategoria sets it through this property.
        /// </summary>
        public bool IsLoaded_ListaStoreCateg { get { return isLoaded_ListaStoreCateg; } set { isLoaded_ListaStoreCateg = value; } }

        /// <summary>
        /// Changing this value changes the next result of ListaStoreGadgetRichiesti, which filters
        /// on each read, but it raises no notification.
        /// </summary>
        public string GadgetTagGruppo
        {
            get { return gadgetTagGruppo; }
            set { gadgetTagGruppo = value; }
        }
        #region Classi Sotre Categoria

        /// <summary>
        /// Returns the live list, so callers that add to it change the tiles shown.
        /// </summary>
        public List<StoreCategoria> ListaStoreCategoria
        {
            get
            {
                return listaStoreCategoria;
            }
            set
            {
                listaStoreCategoria = value;
            }
        }

        public List<string> ListaTagCategoriaLibri
        {
            get
            {
                return listaTagCategoriaLibri;
            }
        }

        public List<string> ListaTagCategoriaCalendari
        {
            get
            {
                return listaTagCategoriaCalendari;
            }
        }

        /// <summary>
        /// Read-only view of listaTagCategoriaAccesori.
        /// </summary>
        public List<string> ListaTagCategoriaAccesori
        {
            get
            {
                return listaTagCategoriaAccesori;
            }
        }

        /// <summary>
        /// Raised by GoBack. With no subscriber nothing happens.
        /// </summary>
        public event EventHandler OnBack;

        /// <summary>
        /// Adds the category tiles in display order. The isLoaded_ListaStoreCateg flag keeps a
        /// second call from adding them again.
        /// </summary>
        private void LoadStoreCategoria()
        {
            if (!isLoaded_ListaStoreCateg)
            {
                // Stampe and Fotolibri always come first. The next two tiles swap places with the
                // season, Fotoregali follows, and the non-BRIVOBEX tiles come last.
                listaStoreCategoria.Add(new StoreCategoria() { PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreCategorie/stampe.png", Titolo = "Stampe", TagStoreCateg = TagStoreCat.tagStampe });
                listaStoreCategoria.Add(new StoreCategoria() { PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreCategorie/fotolibri.png", Titolo = "Fotolibri", TagStoreCateg = TagStoreCat.tagFotolibri });


                // DateTime.Now includes the time of day, while the bounds are midnight. So the
                // window covers 1 November to 31 December, 1 January to 14 February, and only the
                // midnight instant of 15 February.
                DateTime oggi = DateTime.Now;
                // Example: on 20 December the first test holds, so Calendari & Agende comes before
                // Foto Arredo. On 10 March both tests fail, so Foto Arredo comes first. The same
                // two tiles are added either way; only their order changes.
                if (oggi >= new DateTime(oggi.Year, 11, 1) || oggi <= new DateTime(oggi.Year, 2, 15))
                {
                    listaStoreCategoria.Add(new StoreCategoria() { PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreCategorie/Calendari.png", Titolo = "Calendari & Agende", TagStoreCateg = TagStoreCat.tagCalendari });
                    listaStoreCategoria.Add(new StoreCategoria() { PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreCategorie/tele.png", Titolo = "Foto Arredo", TagStoreCateg = TagStoreCat.tagTele });
                }
                else
                {
                    listaStoreCategoria.Add(new StoreCategoria() { PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreCategorie/tele.png", Titolo = "Foto Arredo", TagStoreCateg = TagStoreCat.tagTele });
                    listaStoreCategoria.Add(new StoreCategoria() { PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreCategorie/Calendari.png", Titolo = "Calendari & Agende", TagStoreCateg = TagStoreCat.tagCalendari });
                }                
                // Fotoregali comes after the two seasonal tiles on every build, before the
                // conditional block.
                listaStoreCategoria.Add(new StoreCategoria() { PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreCategorie/Gadget.png", Titolo = "Fotoregali", TagStoreCateg = TagStoreCat.tagGadget });
                // BRIVOBEX builds omit Card&Box, Fashion and Pack.
                if (!App.IsBrivobex)
                {
                    listaStoreCategoria.Add(new StoreCategoria() { PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreCategorie/card-box.png", Titolo = "Card&Box", TagStoreCateg = TagStoreCat.tagAccessori });
                    listaStoreCategoria.Add(new StoreCategoria() { PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreCategorie/fashion.png", Titolo = "Fashion", TagStoreCateg = TagStoreCat.tagFashion });
                    listaStoreCategoria.Add(new StoreCategoria() { PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreCategorie/packstampe.png", Titolo = "Pack", TagStoreCateg = TagStoreCat.tagPack });
                }

                // Set only after every tile is added. Later calls skip the whole block.
                IsLoaded_ListaStoreCateg = true;
            }
        }

        /// <summary>
        /// Filled by LoadStoreGadget and null until then.
        /// </summary>
        public List<StoreFotolibriDM> ListaStoreFotoRegali
        {
            get
            {
                return listaStoreFotoRegali;
            }
            set
            {
                listaStoreFotoRegali = value;
            }
        }

        /// <summary>
        /// Initialized to an empty list by LoadStoreFotolibri. Nothing in this class adds to it.
        /// </summary>
        public List<StoreFotolibriDM> ListaStoreDesign
        {
            get
            {
                return listaStoreDesign;
            }
            set
            {
                listaStoreDesign = value;
            }
        }

        /// <summary>
        /// Property name differs from its field, listaStoreCatDesign. LoadStoreFotolibri assigns it
        /// through this setter.
        /// </summary>
        public List<StoreFotolibriDM> ListaCatStoreDesign
        {
            get
            {
                return listaStoreCatDesign;
            }
            set
            {
                listaStoreCatDesign = value;
            }
        }

        /// <summary>
        /// Null until LoadStoreFotolibri runs with the "Incartha" tag present.
        /// </summary>
        public List<StoreFotolibriDM> ListaStoreIncartha
        {
            get
            {
                return listaStoreIncartha;
            }
            set
            {
                listaStoreIncartha = value;
            }
        }

        public List<StoreFotolibriDM> ListaStoreFotolibri
        {
            get
            {
                return listaStoreFotolibri;
            }
            set
            {
                listaStoreFotolibri = value;
            }
        }

        public List<StoreFotolibriDM> ListaStoreCalendari
        {
            get
            {
                return listaStoreCalendari;
            }
            set
            {
                listaStoreCalendari = value;
            }
        }

        public List<StoreFotolibriDM> ListaStoreAccessori
        {
            get
            {
                return listaStoreAccessori;
            }
            set
            {
                listaStoreAccessori = value;
            }
        }

        /// <summary>
        /// Builds the photobook tiles and the detailed list of the Incartha lines once. Only
        /// listaStoreFotolibri is null-checked, so all four lists are created together on the first
        /// call and left as they are afterwards.
        /// </summary>
        public void LoadStoreFotolibri()
        {
            if (listaStoreFotolibri == null)
            {
                // These four assignments come before the loop because the Incartha branch writes
                // into listaStoreIncartha while listaStoreFotolibri is being filled.
                listaStoreFotolibri = new List<StoreFotolibriDM>();
                listaStoreIncartha = new List<StoreFotolibriDM>();
                listaStoreDesign = new List<StoreFotolibriDM>();
                ListaCatStoreDesign = new List<StoreFotolibriDM>();

                // Walks the tags in listaTagCategoriaLibri order, so the tile order follows the
                // constructor's list.
                for (int i = 0; i < listaTagCategoriaLibri.Count; i++)
                {
                    // Adds one top-level tile plus the detailed entries. Every entry carries a
                    // TagGruppo. The "Best Buy" group repeats Gold, Crystal and Silver Book, which
                    // reappear under the cover groups below. The first entry of each TagGruppo
                    // carries a FamigliaFormatoImg descriptor.
                    if (listaTagCategoriaLibri[i] == "Incartha")
                    {
                        // The top-level tile keeps the list's tag as TagCategoriaStore. Its Titolo
                        // is written with different capitals ("inCartha").
                        listaStoreFotolibri.Add(new StoreFotolibriDM() { PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreFotolibri/librincartha.png", Titolo = "inCartha", TagCategoriaStore = listaTagCategoriaLibri[i],
                            Linkweb = "~/libri/incartha.aspx", DescLinkWeb = "Trovi tutte le informazioni sui fotolibri InCartha cliccando qui"
                        });
                        //Fotolibri Gold
                        listaStoreIncartha.Add(new StoreFotolibriDM()
                        {
                            PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/store_libri_incartha/goldmagazine.png",
                            Titolo = "Gold", TagCategoriaStore = listaTagCategoriaLibri[i],
                            Linkweb = "~/libri/incartha.aspx",
                            DescLinkWeb = "Trovi tutte le informazioni sui fotolibri InCartha cliccando qui",
                            TagDettaglio = "Gold",
                            SubTitolo = "Copertina Rigida",
                            TagGruppo = "Best Buy",
                            FamigliaFormatoImg = new CommonData.FileDownloadInfo() { NomeFile = "50145.png", TipoFile = CommonData.SyncFileType.CommonDate }
                        });
                        //Fotolibri Crystal
                        listaStoreIncartha.Add(new StoreFotolibriDM()
                        {
                            PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/store_libri_incartha/crystal.png",
                            Titolo = "Crystal", TagCategoriaStore = listaTagCategoriaLibri[i],
                            Linkweb = "~/libri/incartha.aspx",
                            DescLinkWeb = "Trovi tutte le informazioni sui fotolibri InCartha cliccando qui",
                            TagDettaglio = "Crystal",
                            SubTitolo = "Copertina Rigida",
                            TagGruppo = "Best Buy"
                        });
                        //Fotolibri SilverBook
                        listaStoreIncartha.Add(new StoreFotolibriDM()
                        {
                            PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/store_libri_incartha/silverbook.png",
                            Titolo = "Silver Book", TagCategoriaStore = listaTagCategoriaLibri[i],
                            Linkweb = "~/libri/incartha.aspx",
                            DescLinkWeb = "Trovi tutte le informazioni sui fotolibri InCartha cliccando qui",
                            TagDettaglio = "SilverBook",
                            SubTitolo = "Copertina Morbida",
                            TagGruppo = "Best Buy"
                        });
                        #region per filtri

                        //Fotolibri Gold
                        listaStoreIncartha.Add(new StoreFotolibriDM()
                        {
                            PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/store_libri_incartha/goldmagazine.png",
                            Titolo = "Gold", TagCategoriaStore = listaTagCategoriaLibri[i],
                            Linkweb = "~/libri/incartha.aspx",
                            DescLinkWeb = "Trovi tutte le informazioni sui fotolibri InCartha cliccando qui",
                            SubTitolo = "Copertina Rigida",
                            TagDettaglio = "Gold",
                            TagGruppo = "Copertina Rigida",
                            FamigliaFormatoImg = new CommonData.FileDownloadInfo() { NomeFile = "50146.png", TipoFile = CommonData.SyncFileType.CommonDate }
                        });
                        //Fotolibri Crystal
                        listaStoreIncartha.Add(new StoreFotolibriDM()
                        {
                            PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/store_libri_incartha/crystal.png",
                            Titolo = "Crystal", TagCategoriaStore = listaTagCategoriaLibri[i],
                            Linkweb = "~/libri/incartha.aspx",
                            DescLinkWeb = "Trovi tutte le informazioni sui fotolibri InCartha cliccando qui",
                            SubTitolo = "Copertina Rigida",
                            TagDettaglio = "Crystal",
                            TagGruppo = "Copertina Rigida"
                        });
                        //Fotolibri Color
                        listaStoreIncartha.Add(new StoreFotolibriDM()
                        {
                            PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/store_libri_incartha/color.png",
                            Titolo = "Color", TagCategoriaStore = listaTagCategoriaLibri[i],
                            Linkweb = "~/libri/incartha.aspx",
                            DescLinkWeb = "Trovi tutte le informazioni sui fotolibri InCartha cliccando qui",
                            SubTitolo = "Copertina Rigida",
                            TagDettaglio = "Color",
                            TagGruppo = "Copertina Rigida"
                        });

                        // Entries from here on belong to the filter groups. The same product can
                        // appear in more than one TagGruppo: Silver Book appears under "Best Buy"
                        // and "Copertina Morbida".
                        listaStoreIncartha.Add(new StoreFotolibriDM()
                        {
                            PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/store_libri_incartha/Decor.png",
                            Titolo = "Decor", TagCategoriaStore = listaTagCategoriaLibri[i],
                            Linkweb = "~/libri/incartha.aspx",
                            DescLinkWeb = "Trovi tutte le informazioni sui fotolibri InCartha cliccando qui",
                            SubTitolo = "Copertina Rigida",
                            TagDettaglio = "Decor",
                            TagGruppo = "Copertina Rigida"
                        });
                        // QuadroLibro carries its own Linkweb and DescLinkWeb and sets no
                        // SubTitolo, unlike its neighbours.
                        listaStoreIncartha.Add(new StoreFotolibriDM()
                        {
                            PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/store_libri_incartha/quadrolibro.png",
                            Titolo = "QuadroLibro", TagCategoriaStore = listaTagCategoriaLibri[i], TagDettaglio = "QuadroLibro", Linkweb = "~/libri/quadrolibro.aspx",
                            DescLinkWeb = "Trovi tutte le informazioni sui quadro-libri cliccando qui",
                            TagGruppo = "Copertina Rigida"
                        });
                        // TagDettaglio "FiabaIncartha" differs from the title "Fiabe". Code that
                        // selects by TagDettaglio must use this value.
                        listaStoreIncartha.Add(new StoreFotolibriDM()
                        {
                            PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/store_libri_incartha/fiabe.png",
                            Titolo = "Fiabe", TagCategoriaStore = listaTagCategoriaLibri[i],
                            Linkweb = "~/libri/incartha.aspx",
                            DescLinkWeb = "Trovi tutte le informazioni sui fotolibri InCartha cliccando qui",
                            SubTitolo = "Copertina Rigida",
                            TagDettaglio = "FiabaIncartha",
                            TagGruppo = "Copertina Rigida",
                        });
                        // TagDettaglio "SoloPlus" differs from the title "Plus". This is the first
                        // entry of "Copertina Morbida", so it carries that group's
                        // FamigliaFormatoImg.
                        listaStoreIncartha.Add(new StoreFotolibriDM()
                        {
                            PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/store_libri_incartha/plus.png",
                            Titolo = "Plus", TagCategoriaStore = listaTagCategoriaLibri[i],
                            Linkweb = "~/libri/incartha.aspx",
                            DescLinkWeb = "Trovi tutte le informazioni sui fotolibri InCartha cliccando qui",
                            SubTitolo = "Copertina Morbida",
                            TagDettaglio = "SoloPlus",
                            TagGruppo = "Copertina Morbida",
                            FamigliaFormatoImg = new CommonData.FileDownloadInfo() { NomeFile = "50147.png", TipoFile = CommonData.SyncFileType.CommonDate }
                        });
                        // The TagDettaglio values in this group are "SilverPlus", "SilverBook" and
                        // "IncarthaEasy"; the titles contain spaces or other words.
                        listaStoreIncartha.Add(new StoreFotolibriDM()
                        {
                            PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/store_libri_incartha/silverplus.png",
                            Titolo = "Silver Plus", TagCategoriaStore = listaTagCategoriaLibri[i],
                            Linkweb = "~/libri/incartha.aspx",
                            DescLinkWeb = "Trovi tutte le informazioni sui fotolibri InCartha cliccando qui",
                            SubTitolo = "Copertina Morbida",
                            TagDettaglio = "SilverPlus",
                            TagGruppo = "Copertina Morbida"
                        });
                        //Fotolibri SilverBook
                        listaStoreIncartha.Add(new StoreFotolibriDM()
                        {
                            PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/store_libri_incartha/silverbook.png",
                            Titolo = "Silver Book", TagCategoriaStore = listaTagCategoriaLibri[i],
                            Linkweb = "~/libri/incartha.aspx",
                            DescLinkWeb = "Trovi tutte le informazioni sui fotolibri InCartha cliccando qui",
                            SubTitolo = "Copertina Morbida",
                            TagDettaglio = "SilverBook",
                            TagGruppo = "Copertina Morbida"
                        });
                        //Fotolibri easy
                        listaStoreIncartha.Add(new StoreFotolibriDM()
                        {
                            PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/store_libri_incartha/easy.png",
                            Titolo = "Easy book", TagCategoriaStore = listaTagCategoriaLibri[i],
                            Linkweb = "~/libri/incartha.aspx",
                            DescLinkWeb = "Trovi tutte le informazioni sui fotolibri InCartha cliccando qui",
                            SubTitolo = "Copertina Morbida",
                            TagDettaglio = "IncarthaEasy",
                            TagGruppo = "Copertina Morbida"
                        });
                        //Fotolibri superior
                        listaStoreIncartha.Add(new StoreFotolibriDM()
                        {
                            PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/store_libri_incartha/superior.png",
                            Titolo = "Superior", TagCategoriaStore = listaTagCategoriaLibri[i],
                            Linkweb = "~/libri/incartha.aspx",
                            DescLinkWeb = "Trovi tutte le informazioni sui fotolibri InCartha cliccando qui",
                            SubTitolo = "Copertina Rigida",
                            TagDettaglio = "GoldSuperior",
                            TagGruppo = "Panoramici",
                            FamigliaFormatoImg = new CommonData.FileDownloadInfo() { NomeFile = "50148.png", TipoFile = CommonData.SyncFileType.CommonDate }
                        });
                        //Fotolibri autore
                        listaStoreIncartha.Add(new StoreFotolibriDM()
                        {
                            PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/store_libri_incartha/autore.png",
                            Titolo = "Autore", TagCategoriaStore = listaTagCategoriaLibri[i],
                            Linkweb = "~/libri/incartha.aspx",
                            DescLinkWeb = "Trovi tutte le informazioni sui fotolibri InCartha cliccando qui",
                            SubTitolo = "Copertina Rigida",
                            TagDettaglio = "IncarthaAutore",
                            TagGruppo = "Panoramici"
                        });
                        #endregion
                    }
                    else if (listaTagCategoriaLibri[i] == "CreatoPerTe")
                    {
                        // Sets LoCreamoNoi to false explicitly. The other tiles leave it at its
                        // default.
                        listaStoreFotolibri.Add(new StoreFotolibriDM() {
                            PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/Creatodate_bollino144.png", Titolo = "Creato per te", TagCategoriaStore = listaTagCategoriaLibri[i],
                            Linkweb = "~/servizi/creatoperte.aspx", DescLinkWeb = "Trovi tutte le informazioni sul creato per te cliccando qui",
                            LoCreamoNoi = false
                        });

                    }
                    else if (listaTagCategoriaLibri[i] == "Fotografici")
                    {
                        // Fotografici gets a single tile and no detailed sub-list.
                        listaStoreFotolibri.Add(new StoreFotolibriDM() {
                            PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreFotolibri/librifotografici.png", Titolo = "Fotografici", TagCategoriaStore = listaTagCategoriaLibri[i],
                            Linkweb = "~/libri/fotografici.aspx", DescLinkWeb = "Trovi tutte le informazioni sui fotolibri Fotografici cliccando qui"
                        });
                    }
                    else if (listaTagCategoriaLibri[i] == "Professionali")
                    {
                        // Professionali and Le Scatole have no DescLinkWeb, so that property keeps
                        // its default.
                        listaStoreFotolibri.Add(new StoreFotolibriDM() { PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreFotolibri/libriprofessionali.png", Titolo = "Professionali", TagCategoriaStore = listaTagCategoriaLibri[i], Linkweb = "~/libri/professionali.aspx" });
                    }
                    else if (listaTagCategoriaLibri[i] == "Le Scatole")
                    {
                        listaStoreFotolibri.Add(new StoreFotolibriDM() { PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreFotolibri/scatole.png", Titolo = "Le Scatole", TagCategoriaStore = listaTagCategoriaLibri[i], Linkweb = "~/fotolibro-professionale/copertine/scatole.aspx" });
                    }
                }
            }
        }

        /// <summary>
        /// Builds the calendar tiles once; later calls find the list already set and return. Unlike
        /// the photobook tiles, each tile gets a store tag of its own rather than the display tag.
        /// </summary>
        public void LoadStoreCalendari()
        {
            if (listaStoreCalendari == null)
            {
                listaStoreCalendari = new List<StoreFotolibriDM>();

                for (int i = 0; i < listaTagCategoriaCalendari.Count; i++)
                {
                    // The display tag and the store tag differ. "Incartha" becomes
                    // "CalendarioIncartha", and "Fotografici" becomes "CalendarioFotografico".
                    if (listaTagCategoriaCalendari[i] == "Incartha")
                    {
                        listaStoreCalendari.Add(new StoreFotolibriDM() { PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreCalendari/calincartha.png", Titolo = "inCartha", TagCategoriaStore = "CalendarioIncartha", Linkweb = "~/calendari/cal_incartha.aspx", DescLinkWeb = "Trovi tutte le informazioni sui calendari InCartha cliccando qui" });
                    }
                    else if (listaTagCategoriaCalendari[i] == "Fotografici")
                    {
                        listaStoreCalendari.Add(new StoreFotolibriDM() { PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreCalendari/calfotografici.png", Titolo = "Fotografici", TagCategoriaStore = "CalendarioFotografico", Linkweb = "~/calendari/fotografici.aspx", DescLinkWeb = "Trovi tutte le informazioni sui calendari Fotografici cliccando qui" });
                    }
                    else if (listaTagCategoriaCalendari[i] == "In Tela" && !App.IsBrivobex)
                    {
                        // Skipped in BRIVOBEX builds, so those builds list one tile fewer.
                        listaStoreCalendari.Add(new StoreFotolibriDM() { PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreCalendari/canvas.png", Titolo = "In Tela", TagCategoriaStore = "CalendarioIntela", Linkweb = "~/calendari/professionali.aspx" });
                    }
                    else if (listaTagCategoriaCalendari[i] == "Mirai")
                    {
                        listaStoreCalendari.Add(new StoreFotolibriDM() { PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreCalendari/calmirai.png", Titolo = "Mirai", TagCategoriaStore = "CalendarioMirai", Linkweb = "~/calendari/professionali.aspx" });
                    }
                    else if (listaTagCategoriaCalendari[i] == "Diari ed Agende")
                    {
                        // Display tag "Diari ed Agende" becomes title "Diari e Agende" and store
                        // tag "DiarioAgenda".
                        listaStoreCalendari.Add(new StoreFotolibriDM() { PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreCalendari/diari.png", Titolo = "Diari e Agende", TagCategoriaStore = "DiarioAgenda", Linkweb = "~/calendari/professionali.aspx" });
                    }
                }
            }
        }

        /// <summary>
        /// Only creates an empty list on the first call and adds no tiles.
        /// </summary>
        public void LoadStoreAccesori()
        {
            if (listaStoreAccessori == null)
            {
                listaStoreAccessori = new List<StoreFotolibriDM>();
            }
        }

        /// <summary>
        /// Filters the gadget categories by GadgetTagGruppo and sorts them by Ordine, then Titolo.
        /// It expects listaStoreGadget to be set and non-empty, and at least one category to match,
        /// because both index reads use Count - 1.
        /// </summary>
        public List<StoreCategoria> ListaStoreGadgetRichiesti
        {
            get
            {
                // The last stored category is renamed before filtering so the "Vari Gadget" clause
                // matches it. The rename changes the shared StoreCategoria object, not a copy.
                if (listaStoreGadget[listaStoreGadget.Count - 1].Titolo == "Altri Gadget")
                    listaStoreGadget[listaStoreGadget.Count - 1].Titolo = "Vari Gadget";

                // A category is kept when its group or title equals GadgetTagGruppo, or when it is
                // titled "Vari Gadget" or "Tutti". Within equal Ordine values the title sort puts
                // "Vari Gadget" after titles starting with earlier letters. Under its original
                // name "Altri Gadget" it would sort near the front.
                var results = listaStoreGadget.Where(x => x.TagGruppo == GadgetTagGruppo || x.Titolo ==  GadgetTagGruppo || x.Titolo == "Vari Gadget" || x.Titolo == "Tutti").OrderBy(x => x.Ordine).ThenBy(x => x.Titolo).ToList();
                // The name is set back only when that category lands last in the sorted results.
                // Otherwise the shared object keeps the title "Vari Gadget".
                if (results[results.Count - 1].Titolo == "Vari Gadget")
                    results[results.Count - 1].Titolo = "Altri Gadget";

                return results;
            }
            set
            {
                listaStoreGadget = value;
            }
        }
        /// <summary>
        /// Returns a newly sorted list on every read. Adding to or removing from the result leaves
        /// the stored list unchanged, while changes to the StoreCategoria items it holds are
        /// shared.
        /// </summary>
        public List<StoreCategoria> ListaStoreGadget
        {
            get
            {
                return listaStoreGadget.OrderBy(x => x.Ordine).ThenBy(x => x.Titolo).ToList();
            }
            set
            {
                listaStoreGadget = value;
            }
        }

        /// <summary>
        /// Builds the gift tiles once, grouped by TagGruppo: Cover, Casa, Ufficio, Fashion, Giochi
        /// and Decorazioni. A later call finds the list set and returns.
        /// </summary>
        internal void LoadStoreGadget()
        {
            if (listaStoreFotoRegali == null)
            {
                listaStoreFotoRegali = new List<StoreFotolibriDM>();
                // Most entries use "FotoRegali" as TagCategoriaStore. The key rings, home decor
                // and pins-and-magnets entries use their own store tags.
                listaStoreFotoRegali.Add(new StoreFotolibriDM()
                {
                    PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreGadget/coveriphone.png",
                    Titolo = "Cover iPhone", TagCategoriaStore = "FotoRegali",
                    Linkweb = "~/libri/incartha.aspx",
                    DescLinkWeb = "Trovi tutte le informazioni sui fotolibri InCartha cliccando qui",
                    TagDettaglio = "Cover iPhone",
                    SubTitolo = "Iphone",
                    TagGruppo = "Cover",
                    FamigliaFormatoImg = new CommonData.FileDownloadInfo() { NomeFile = "50772.png", TipoFile = CommonData.SyncFileType.CommonDate }
                });
                listaStoreFotoRegali.Add(new StoreFotolibriDM()
                {
                    PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreGadget/coversamsung.png",
                    Titolo = "Cover Samsung", TagCategoriaStore = "FotoRegali",
                    Linkweb = "~/libri/incartha.aspx",
                    DescLinkWeb = "Trovi tutte le informazioni sui fotolibri InCartha cliccando qui",
                    TagDettaglio = "Cover Samsung",
                    SubTitolo = "Samsung",
                    TagGruppo = "Cover"

                });
                listaStoreFotoRegali.Add(new StoreFotolibriDM()
                {
                    PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreGadget/coverhuawei.png",
                    Titolo = "Cover Huawei", TagCategoriaStore = "FotoRegali",
                    Linkweb = "~/libri/incartha.aspx",
                    DescLinkWeb = "Trovi tutte le informazioni sui fotoregali",
                    TagDettaglio = "Cover Huawei",
                    SubTitolo = "Huawei",
                    TagGruppo = "Cover"
                });
                listaStoreFotoRegali.Add(new StoreFotolibriDM()
                {
                    PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreGadget/altri_cover.png",
                    Titolo = "Cover Varie", TagCategoriaStore = "FotoRegali",
                    Linkweb = "~/libri/incartha.aspx",
                    DescLinkWeb = "Trovi tutte le informazioni sui fotoregali",
                    TagDettaglio = "Cover Varie",
                    SubTitolo = "Varie",
                    TagGruppo = "Cover"
                });
                listaStoreFotoRegali.Add(new StoreFotolibriDM()
                {
                    PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreGadget/Tazza.png",
                    Titolo = "Tazze", TagCategoriaStore = "FotoRegali",
                    Linkweb = "~/libri/incartha.aspx",
                    DescLinkWeb = "Trovi tutte le informazioni sui fotolibri InCartha cliccando qui",
                    TagDettaglio = "Tazze",
                    SubTitolo = "Tazze",
                    TagGruppo = "Casa",
                    FamigliaFormatoImg = new CommonData.FileDownloadInfo() { NomeFile = "50773.png", TipoFile = CommonData.SyncFileType.CommonDate }
                });
                listaStoreFotoRegali.Add(new StoreFotolibriDM()
                {
                    PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreGadget/Cuscino.png",
                    Titolo = "Cuscini", TagCategoriaStore = "FotoRegali",
                    Linkweb = "~/libri/incartha.aspx",
                    DescLinkWeb = "Trovi tutte le informazioni sui fotolibri InCartha cliccando qui",
                    TagDettaglio = "Cuscini",
                    SubTitolo = "Cuscini",
                    TagGruppo = "Casa"
                });
                listaStoreFotoRegali.Add(new StoreFotolibriDM()
                {
                    PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreGadget/Cucina1.png",
                    Titolo = "Cucina", TagCategoriaStore = "FotoRegali",
                    Linkweb = "~/libri/incartha.aspx",
                    DescLinkWeb = "Trovi tutte le informazioni sui fotolibri InCartha cliccando qui",
                    TagDettaglio = "Cucina",
                    SubTitolo = "Cucina",
                    TagGruppo = "Casa"
                });
                // Portachiavi is listed under both "Casa" and "Ufficio". Tazze is listed under
                // both as well, each time as a separate object.
                listaStoreFotoRegali.Add(new StoreFotolibriDM()
                {
                    PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreGadget/portachiavi.png",
                    Titolo = "Portachiavi", TagCategoriaStore = "Portachiavi",
                    Linkweb = "~/libri/incartha.aspx",
                    DescLinkWeb = "Trovi tutte le informazioni sui fotolibri InCartha cliccando qui",
                    TagDettaglio = "Portachiavi",
                    SubTitolo = "Portachiavi",
                    TagGruppo = "Casa"
                });
                listaStoreFotoRegali.Add(new StoreFotolibriDM()
                {
                    PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreGadget/zerbini.png",
                    Titolo = "Accessori Casa", TagCategoriaStore = "HomeDecor",
                    Linkweb = "~/libri/incartha.aspx",
                    DescLinkWeb = "Trovi tutte le informazioni sui fotolibri InCartha cliccando qui",
                    TagDettaglio = "HomeDecor",
                    SubTitolo = "Zerbini",
                    TagGruppo = "Casa"
                });
                // The first entry of each TagGruppo carries a FamigliaFormatoImg descriptor. Under
                // "Ufficio" the second entry, Borracce, carries the same file name too.
                listaStoreFotoRegali.Add(new StoreFotolibriDM()
                {
                    PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreGadget/Tazza.png",
                    Titolo = "Tazze", TagCategoriaStore = "FotoRegali",
                    Linkweb = "~/libri/incartha.aspx",
                    DescLinkWeb = "Trovi tutte le informazioni sui fotolibri InCartha cliccando qui",
                    TagDettaglio = "Tazze",
                    SubTitolo = "Tazze",
                    TagGruppo = "Ufficio",
                    FamigliaFormatoImg = new CommonData.FileDownloadInfo() { NomeFile = "50774.png", TipoFile = CommonData.SyncFileType.CommonDate }
                });
                listaStoreFotoRegali.Add(new StoreFotolibriDM()
                {
                    PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreGadget/borracce.png",
                    Titolo = "Borracce", TagCategoriaStore = "FotoRegali",
                    Linkweb = "~/libri/incartha.aspx",
                    DescLinkWeb = "Trovi tutte le informazioni sui fotolibri InCartha cliccando qui",
                    TagDettaglio = "Borraccia",
                    SubTitolo = "Borracce",
                    TagGruppo = "Ufficio",
                    FamigliaFormatoImg = new CommonData.FileDownloadInfo() { NomeFile = "50774.png", TipoFile = CommonData.SyncFileType.CommonDate }
                });
                listaStoreFotoRegali.Add(new StoreFotolibriDM()
                {
                    PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreGadget/mousepad2.png",
                    Titolo = "Mouse Pad", TagCategoriaStore = "FotoRegali",
                    Linkweb = "~/libri/incartha.aspx",
                    DescLinkWeb = "Trovi tutte le informazioni sui fotolibri InCartha cliccando qui",
                    TagDettaglio = "Mouse Pad",
                    SubTitolo = "Mouse Pad",
                    TagGruppo = "Ufficio"
                });
                listaStoreFotoRegali.Add(new StoreFotolibriDM()
                {
                    PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreGadget/portachiavi.png",
                    Titolo = "Portachiavi", TagCategoriaStore = "Portachiavi",
                    Linkweb = "~/libri/incartha.aspx",
                    DescLinkWeb = "Trovi tutte le informazioni sui fotolibri InCartha cliccando qui",
                    TagDettaglio = "Portachiavi",
                    SubTitolo = "Portachiavi",
                    TagGruppo = "Ufficio"
                });
                listaStoreFotoRegali.Add(new StoreFotolibriDM()
                {
                    PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreGadget/catmagnetiespille.png",
                    Titolo = "Spille e magneti", TagCategoriaStore = "Spille e magneti",
                    Linkweb = "~/libri/incartha.aspx",
                    DescLinkWeb = "Trovi tutte le informazioni sui fotolibri InCartha cliccando qui",
                    TagDettaglio = "Spille e magneti",
                    SubTitolo = "Spille e magneti",
                    TagGruppo = "Ufficio"
                });
                listaStoreFotoRegali.Add(new StoreFotolibriDM()
                {
                    PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreGadget/tshirt.png",
                    Titolo = "T-Shirt", TagCategoriaStore = "FotoRegali",
                    Linkweb = "~/libri/incartha.aspx",
                    DescLinkWeb = "Trovi tutte le informazioni sui fotolibri InCartha cliccando qui",
                    TagDettaglio = "T-Shirt",
                    SubTitolo = "T-Shirt",
                    TagGruppo = "Fashion",
                    FamigliaFormatoImg = new CommonData.FileDownloadInfo() { NomeFile = "50775.png", TipoFile = CommonData.SyncFileType.CommonDate }
                });
                listaStoreFotoRegali.Add(new StoreFotolibriDM()
                {
                    PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreGadget/borsa.png",
                    Titolo = "Borse e Zaini", TagCategoriaStore = "FotoRegali",
                    Linkweb = "~/libri/incartha.aspx",
                    DescLinkWeb = "Trovi tutte le informazioni sui fotolibri InCartha cliccando qui",
                    TagDettaglio = "Borse e Zaini",
                    SubTitolo = "Borse e Zaini",
                    TagGruppo = "Fashion"
                });
                listaStoreFotoRegali.Add(new StoreFotolibriDM()
                {
                    PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreGadget/puzzle2.png",
                    Titolo = "Puzzle", TagCategoriaStore = "FotoRegali",
                    Linkweb = "~/libri/incartha.aspx",
                    DescLinkWeb = "Trovi tutte le informazioni sui fotolibri InCartha cliccando qui",
                    TagDettaglio = "Puzzle",
                    SubTitolo = "Puzzle",
                    TagGruppo = "Giochi",
                    FamigliaFormatoImg = new CommonData.FileDownloadInfo() { NomeFile = "50776.png", TipoFile = CommonData.SyncFileType.CommonDate }
                });
                listaStoreFotoRegali.Add(new StoreFotolibriDM()
                {
                    PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreGadget/peluche.png",
                    Titolo = "Peluches", TagCategoriaStore = "FotoRegali",
                    Linkweb = "~/libri/incartha.aspx",
                    DescLinkWeb = "Trovi tutte le informazioni sui fotolibri InCartha cliccando qui",
                    TagDettaglio = "Peluche",
                    SubTitolo = "Peluche",
                    TagGruppo = "Giochi"
                });
                listaStoreFotoRegali.Add(new StoreFotolibriDM()
                {
                    PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreGadget/natale2.png",
                    Titolo = "Natale", TagCategoriaStore = "FotoRegali",
                    Linkweb = "~/libri/incartha.aspx",
                    DescLinkWeb = "Trovi tutte le informazioni sui fotolibri InCartha cliccando qui",
                    TagDettaglio = "Natale",
                    SubTitolo = "Natale",
                    TagGruppo = "Decorazioni",
                    FamigliaFormatoImg = new CommonData.FileDownloadInfo() { NomeFile = "50777.png", TipoFile = CommonData.SyncFileType.CommonDate }
                });
                listaStoreFotoRegali.Add(new StoreFotolibriDM()
                {
                    PathImg = @"pack://application:,,,/TorvoLin;component/Store2/Images/StoreGadget/halloween.png",
                    Titolo = "Halloween", TagCategoriaStore = "FotoRegali",
                    Linkweb = "~/libri/incartha.aspx",
                    DescLinkWeb = "Trovi tutte le informazioni sui fotolibri InCartha cliccando qui",
                    TagDettaglio = "Halloween",
                    SubTitolo = "Halloween",
                    TagGruppo = "Decorazioni"
                });
            }
        }

        /// <summary>
        /// Plain auto-properties below raise no change notifications, so bound views do not see new
        /// values.
        /// </summary>
        public CalroBex.ProductInfo SelectedProduct { get; set; }

        public CommonData.StoreElement.GruppoCategoria CategoriaIncartha { get; set; }

        public CommonData.StoreElement.GruppoCategoria CategoriaFotoRegali { get; set; }

        /// <summary>
        /// The setter notifies; Add and Remove calls on the existing list do not.
        /// </summary>
        public CommonData.StoreElement.ListaGruppiIdentificativi GruppiIdentificativi { get { return this.gruppiIdentificativi; } set { this.gruppiIdentificativi = value; NotifyPropertyChanged("GruppiIdentificativi"); } }

        /// <summary>
        /// Lower-case auto-property that backs Categorie. Assigning it directly skips the
        /// notification that Categorie raises.
        /// </summary>
        public CommonData.StoreElement.ListaCategorie categorie { get; set; }
        public CommonData.StoreElement.ListaCategorie Categorie { get { return this.categorie; } set { this.categorie = value; NotifyPropertyChanged("Categorie"); } }
        #endregion

        #region "TipografiaElementii"

        /// <summary>
        /// Read-only accessors for the lists filled by LoadFormati, LoadLaysWeb and the banner
        /// loaders. The lists are replaced only when links is null after loading.
        /// </summary>
        public ListaLinkSilver LinksSilver { get { return this.links; } }
        public ListaLayotWeb LaysWeb { get { return this.laysWeb; } }
        public ListaPack Packs { get { return this.packs; } }
        public ListaTemi Temi { get { return this.temi; } }
        public ListaFiabe FiabeComposer { get { return this.fiabeComposer; } }
        public ListaBanner BannerList { get { return this.bannerList; } }
        public ListaBanner BannerListV { get { return this.bannerListv; } }
        public ListaTemi TemiComposer { get { return this.temiComposer; } }
        public ListaTemi TemiInUso { get { return this.temiInUso; } }

        /// <summary>
        /// The selected theme drives LoadTmModels, getMinMaxNumBox and LoadTmModelsCalculate.
        /// </summary>
        public TemiInfo SelectedTema
        {
            get
            {
                return selectedTema;
            }
            set
            {
                selectedTema = value;
                // Exceptions thrown by PropertyChanged subscribers are caught and dropped, so the
                // setter never fails once the field is assigned.
                try
                {

                    NotifyPropertyChanged("SelectedTema");
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Same pattern as SelectedTema: the value is stored first, then any handler exception
        /// during notification is discarded.
        /// </summary>
        public FiabaInfo SelectedFiaba
        {
            get
            {
                return selectedFiaba;
            }
            set
            {
                selectedFiaba = value;
                try
                {

                    NotifyPropertyChanged("SelectedFiaba");
                }
                catch (Exception)
                {
                }
            }
        }

        public ObservableCollection<TemaInfoModelli> TemiModelli
        {
            get { return tmModels; }
        }

        public ObservableCollection<TemaLayout> TemiLayout
        {
            get { return tmLayout; }
        }

        /// <summary>
        /// Clears tmaModels and refills it with the theme models registered for idformato in
        /// BookFormats.ListTemiProdotti. Each model gets its matching graphic attached, or null
        /// when none matches. Returns true only when at least one model was added. Example: a
        /// format with no entry leaves the collection empty and returns false.
        /// </summary>
        public bool LoadTemaModelli(int idformato)
        {
            tmaModels.Clear();
            // Reads the graphics list once per call, so the loop below matches IDs against one
            // in-memory list.
            List<CommonData.GraficaWithImage> grafiche = App.ListinoGrafiche.GetListaGrafiche("Grafiche").Cast<CommonData.GraficaWithImage>().ToList();

            if (CommonData.BookFormats.ListTemiProdotti.ContainsKey(idformato))
            {
                foreach (var item in CommonData.BookFormats.ListTemiProdotti[idformato])
                {
                    // Writes Grafica onto the objects stored in the shared dictionary, so the
                    // graphic stays attached for later readers of that dictionary.
                    item.Grafica = grafiche.Where(x => x.IDGrafica == item.IDGrafica).FirstOrDefault();
                    // TemaModelli returns tmaModels, so this adds to the collection cleared at the
                    // start.
                    TemaModelli.Add(item);
                }
            }

            return tmaModels.Count > 0 ? true : false;
        }

        /// <summary>
        /// Lista di tutti i template selezionti
        /// </summary>
        public ObservableCollection<TemaInfoModelli> TemaModelli
        {
            get { return tmaModels; }
        }

        /// <summary>
        /// Raises two notifications: one for the property and one for the name
        /// "TemaProdotto.Layouts".
        /// </summary>
        public TemaInfoModelli TemaProdotto
        {
            get
            {
                return tmaProdotto;
            }
            set
            {
                tmaProdotto = value;

                NotifyPropertyChanged("TemaProdotto");
                NotifyPropertyChanged("TemaProdotto.Layouts");
            }
        }

        /// <summary>
        /// For each layout of Modello: adds it to tmLayout, moves its NomeFile into the local
        /// folder for its TipoFile, and takes IDFile from the file name. Then it queues a download
        /// when the file is missing, or parses the layout at once when it exists. The file name
        /// without ".xml" must be an integer, or Convert.ToInt32 throws.
        /// </summary>
        public void LoadTmLayout(TemaInfoModelli Modello)
        {
            // Cleared first because DownloadTema_DownloadComplete matches finished downloads
            // against tmLayout. Only layouts of the current model are accepted.
            tmLayout.Clear();

            foreach (var item in Modello.Layouts)
            {
                tmLayout.Add(item);
                // The destination folder comes only from TipoFile, so every layout of one type
                // lands in the same directory.
                string DirDestinazione = Path.Combine(CommonData.FileTypeInfo.GetDirectory(item.LayoutTema.TipoFile, CommonData.TipoFileDownload.Default));
                // FileInfo.Name drops any folder part. Example: "temi/1234.xml" gives "1234.xml",
                // IDFile 1234, and NomeFile becomes the destination folder joined with "1234.xml".
                string file = new FileInfo(item.LayoutTema.NomeFile).Name;
                item.LayoutTema.IDFile = Convert.ToInt32(file.Replace(".xml", ""));

                // The path is rewritten on the shared TemaLayout object. The completion handler
                // and its all-files-present check rely on this local path.
                item.LayoutTema.NomeFile = Path.Combine(DirDestinazione, file);
                if (!File.Exists(item.LayoutTema.NomeFile))
                {
                    // Removing the handler before adding it keeps one subscription, however many
                    // layouts are missing.
                    App.Download.DownloadComplete -= DownloadTema_DownloadComplete;
                    App.Download.DownloadComplete += DownloadTema_DownloadComplete;
                    App.Download.Add(item.LayoutTema);
                }
                else
                {
                    // Layout already on disk: loads its folder and looks the file up. getGrafica
                    // is called only when a layout is found.
                    CalroBex.LayoutElement.LayOutManager lm = new CalroBex.LayoutElement.LayOutManager();
                    lm.LoadDataFromPath(Path.GetDirectoryName(item.LayoutTema.NomeFile));
                    CalroBex.LayoutElement.LY p = lm.GetFromPath(item.LayoutTema.NomeFile);
                    if (p != null)
                    {
                        p.getGrafica();
                    }
                }
            }
        }

        /// <summary>
        /// Parses a downloaded layout and loads its graphics; other downloads are ignored. The
        /// handler unsubscribes itself once every layout of the model is on disk.
        /// </summary>
        private void DownloadTema_DownloadComplete(object sender, FileTransfer.Download.DownloadFileCompleteEventArgs e)
        {
            // Ignores results with no file name and downloads whose IDFile matches no layout in
            // tmLayout, including downloads started elsewhere.
            if (string.IsNullOrEmpty(e.DownloadedFile.NomeFile) || !tmLayout.Any(x => x.LayoutTema.IDFile == e.DownloadedFile.IDFile))
                return;
            // Same loading steps as the on-disk branch of LoadTmLayout, applied to the file just
            // downloaded.
            CalroBex.LayoutElement.LayOutManager lm = new CalroBex.LayoutElement.LayOutManager();
            lm.LoadDataFromPath(Path.GetDirectoryName(e.DownloadedFile.NomeFile));
            CalroBex.LayoutElement.LY p = lm.GetFromPath(e.DownloadedFile.NomeFile);
            if (p != null)
            {
                p.getGrafica();
            }
            // The check uses the NomeFile paths that LoadTmLayout rewrote. With tmLayout empty,
            // All returns true and the handler unsubscribes.
            if (tmLayout.All(x => File.Exists(x.LayoutTema.NomeFile)))
                App.Download.DownloadComplete -= DownloadTema_DownloadComplete;
        }

        /// <summary>
        /// Rebuilds tmModels from the selected theme's models of type tipo. Models that share an
        /// IDGrafica are merged into one entry whose Layouts concatenate theirs. Example: Template
        /// models with IDGrafica 7, 7 and 9 give two entries; entry 7 holds the layouts of both
        /// models. With no theme selected, tmModels is left unchanged.
        /// </summary>
        public void LoadTmModels(ModelliType tipo)
        {
            if (selectedTema == null)
                return;

            tmModels.Clear();
            var grafiche = App.ListinoGrafiche.GetListaGrafiche("Grafiche").Cast<CommonData.GraficaWithImage>().ToList();
            // Merging looks only at models of the requested type, so the Type test in the lookup
            // below is always met.
            var mods = selectedTema.Modelli.Where(x => x.Type == tipo).ToList();
            foreach (var item in mods)
            {
                TemaInfoModelli temp = tmModels.Where(x => x.IDGrafica == item.IDGrafica && x.Type == item.Type).FirstOrDefault();
                if (temp == null)
                {
                    temp = new TemaInfoModelli();
                    temp.Layouts = new List<TemaLayout>();
                    temp.Type = item.Type;
                    temp.IDGrafica = item.IDGrafica;
                    tmModels.Add(temp);
                    // The entry added just above is the last one, so this finds the graphic for
                    // temp.IDGrafica, or leaves null when none matches.
                    temp.Grafica = grafiche.Where(x => x.IDGrafica == tmModels[tmModels.Count - 1].IDGrafica).FirstOrDefault();
                }
                // Layouts are appended in model order, so the first model's layouts come first.
                temp.Layouts.AddRange(item.Layouts);
            }
        }
        /// <summary>
        /// Works out the photo range of the selected theme for NumPage pages. The cover box count
        /// comes from the first layout of the first cover model. The per-page minimum and maximum
        /// are the smallest and largest NumBox across all template layouts. Example: cover 1,
        /// template boxes 2 to 4, NumPage 20 gives minNumFoto 41, maxNumFoto 81, and returns {1, 2,
        /// 4}.
        /// </summary>
        public int[] getMinMaxNumBox(int NumPage, out int minNumFoto, out int maxNumFoto)
        {
            int NumBoxCopertine = 0; int minNfoto = int.MaxValue; int maxNfoto = 0;
            // Requires a selected theme. With no cover model the cover count stays 0; with a cover
            // model, its Layouts must not be empty.
            var copGraf = selectedTema.Modelli.Where(x => x.Type == ModelliType.Copertine).FirstOrDefault();
            if (copGraf != null)
            {
                NumBoxCopertine = copGraf.Layouts[0].NumBox;
            }

            var tempGraf = selectedTema.Modelli.Where(x => x.Type == ModelliType.Template).ToList();

            foreach (var item in tempGraf)
            {
                // Min and Max throw on an empty Layouts list, so each template model needs at
                // least one layout.
                int LocalMin = item.Layouts.Min(x => x.NumBox);
                minNfoto = LocalMin < minNfoto ? LocalMin : minNfoto;
                int LocalMax = item.Layouts.Max(x => x.NumBox);
                maxNfoto = LocalMax > maxNfoto ? LocalMax : maxNfoto;

            }

            // Cover boxes are counted once, not once per page: total = cover + per-page NumBox ×
            // NumPage.
            minNumFoto = NumBoxCopertine + (minNfoto * NumPage);
            maxNumFoto = NumBoxCopertine + (maxNfoto * NumPage);

            // Array order is cover boxes, per-page minimum, per-page maximum.
            return new[] { NumBoxCopertine, minNfoto, maxNfoto };
        }
        /// <summary>
        /// Returns a new collection with one entry per model of the selected theme, across all
        /// types and without merging, each with its graphic attached. tmModels is not touched. With
        /// no theme it returns an empty collection.
        /// </summary>
        public ObservableCollection<TemaInfoModelli> LoadTmModelsCalculate()
        {
            ObservableCollection<TemaInfoModelli> TempTemaModelli = new ObservableCollection<TemaInfoModelli>();
            var grafiche = App.ListinoGrafiche.GetListaGrafiche("Grafiche").Cast<CommonData.GraficaWithImage>().ToList();
            if (selectedTema != null)
            {
                foreach (var item in selectedTema.Modelli)
                {
                    TemaInfoModelli temp = new TemaInfoModelli();
                    temp.Layouts = new List<TemaLayout>();
                    temp.Type = item.Type;
                    temp.IDGrafica = item.IDGrafica;
                    temp.Grafica = grafiche.Where(x => x.IDGrafica == item.IDGrafica).FirstOrDefault();
                    // Copies the layout references into a new list, so adding to temp.Layouts
                    // leaves the theme's model unchanged. The TemaLayout objects are shared.
                    temp.Layouts.AddRange(item.Layouts);
                    TempTemaModelli.Add(temp);
                }
            }
            return TempTemaModelli;
        }
        #endregion

        #region "Proprietà e metodi libri/FF"

        /// <summary>
        /// Returns the live list, and LoadFormati adds to it.
        /// </summary>
        public List<int> FormatiNonRecuperabili { get { return this.formatiNonRecuperabili; } }

        /// <summary>
        /// Reading this calls LoadFormati(false) whenever DataLoaded is false. A load that throws
        /// before its end leaves DataLoaded false, so the next read tries again.
        /// </summary>
        public ListaProdottiVetrina AllFormati
        {
            get
            {
                if (allFormati == null || !DataLoaded) LoadFormati(false);
                return allFormati;
            }
            set
            {
                allFormati = value;
                NotifyPropertyChanged("AllFormati");
            }
        }
        public ListaProdottiVetrina Formati
        {
            get
            {
                // Each of these side lists is created empty when first read, so callers never get
                // null.
                if (formati == null) formati = new ListaProdottiVetrina();
                return formati;
            }
            set
            {
                formati = value;
                NotifyPropertyChanged("Formati");
            }
        }
        public ListaProdottiVetrina FormatiCorrelati
        {
            get
            {
                if (formatiCorrelati == null) formatiCorrelati = new ListaProdottiVetrina();
                return formatiCorrelati;
            }
            set
            {
                formatiCorrelati = value;
                NotifyPropertyChanged("FormatiCorrelati");
            }
        }

        public ListaProdottiVetrina FormatiMateria
        {
            get
            {
                if (formatiMateria == null) formatiMateria = new ListaProdottiVetrina();
                return formatiMateria;
            }

            set
            {
                formatiMateria = value;
                NotifyPropertyChanged("FormatiMateria");
            }
        }

        public ListaProdottiVetrina FormatiStampa
        {
            get
            {
                if (formatistampa == null) formatistampa = new ListaProdottiVetrina();
                return formatistampa;
            }
            set
            {
                formatistampa = value;
                NotifyPropertyChanged("FormatiStampa");
            }
        }

        /// <summary>
        /// Stores the chosen format and notifies. Nothing in this class reads it.
        /// </summary>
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

        /// <summary>
        /// True only after a LoadFormati run reaches its last line. AllFormati, the filters and
        /// GetFormato read it to decide whether to load.
        /// </summary>
        public bool DataLoaded { get; set; }
        /// <summary>
        /// Reads every store section from the price list. ForzaRefresh true on its own skips
        /// loading, because the guard needs both flags false. forzatutto clears both, so
        /// LoadFormati(x, true) always rebuilds. A rebuild starts from a fresh allFormati, while
        /// the themes, packs and tales are cleared and refilled.
        /// </summary>
        public void LoadFormati(bool ForzaRefresh, bool forzatutto = false)
        {
            // Chained assignment: DataLoaded and ForzaRefresh both become false, so the guard
            // below passes.
            if (forzatutto)
                DataLoaded = ForzaRefresh = false;

            if (!DataLoaded && !ForzaRefresh)
            {
                // A new list rather than Clear, so a list captured earlier through AllFormati
                // keeps its old contents.
                allFormati = new ListaProdottiVetrina();
                // Sections are appended in this order. The last argument gives an extra value per
                // section: "Foto" for photos, "Genitori" for parent formats, empty for the rest.
                allFormati.CaricaDaNodi(App.Listino.GetListaElementi("Libri", (int)CommonData.FamigliaFormato.Fotolibro, App.IsBrivobex) as IEnumerable<ProductInfo>, string.Empty);
                allFormati.CaricaDaNodi(App.Listino.GetListaElementi("Foto", (int)CommonData.FamigliaFormato.Foto, App.IsBrivobex) as IEnumerable<ProductInfo>, "Foto");
                allFormati.CaricaDaNodi(App.Listino.GetListaElementi("Tipografia", (int)CommonData.FamigliaFormato.Stampati, App.IsBrivobex) as IEnumerable<ProductInfo>, string.Empty);
                allFormati.CaricaDaNodi(App.Listino.GetListaElementi("GadgetSilver", (int)CommonData.FamigliaFormato.Foto, App.IsBrivobex) as IEnumerable<ProductInfo>, string.Empty);
                allFormati.CaricaDaNodi(App.Listino.GetListaElementi("FormatiGenitori", (int)CommonData.FamigliaFormato.Stampati, App.IsBrivobex) as IEnumerable<ProductInfo>, "Genitori");
                allFormati.CaricaDaNodi(App.Listino.GetListaElementi("Tipografia2", (int)CommonData.FamigliaFormato.Stampati, App.IsBrivobex) as IEnumerable<ProductInfo>, string.Empty);
                allFormati.CaricaDaNodi(App.Listino.GetListaElementi("GadgetPers", (int)CommonData.FamigliaFormato.Foto, App.IsBrivobex) as IEnumerable<ProductInfo>, string.Empty);
                allFormati.CaricaDaNodi(App.Listino.GetListaElementi("LibriPocket", (int)CommonData.FamigliaFormato.Stampati, App.IsBrivobex) as IEnumerable<ProductInfo>, string.Empty);
                allFormati.CaricaDaNodi(App.Listino.GetListaElementi("Gadgets", (int)CommonData.FamigliaFormato.Foto, App.IsBrivobex) as IEnumerable<ProductInfo>, string.Empty);


                try
                {
                    // pr and sc receive the price and discount from the first GetTemi call, and
                    // those values go to App. The second call may change the locals, but they are
                    // not stored again.
                    double pr = 0, sc = 0;
                    temi.Clear();
                    temi.CaricaDaNodi(App.Listino.GetTemi("TipografiaæTemiSilver", ref pr, ref sc) as IEnumerable<TemiInfo>, "");
                    App.PrezzoCreatoPerTe = pr;
                    App.ScontoCreatoPerTe = sc;

                    // temiComposer gets every standard theme first, then the special themes, so
                    // standard themes keep their place ahead of the specials.
                    temiComposer.Clear();
                    foreach (var item in temi)
                    {
                        temiComposer.Add(item);
                    }
                    // A failure anywhere in this block is swallowed. The lists keep whatever was
                    // added before the exception, and the load carries on.
                    temiComposer.CaricaDaNodi(App.Listino.GetTemi("TipografiaæTemiSilverSpeciali", ref pr, ref sc) as IEnumerable<TemiInfo>, "");

                }
                catch
                {
                }

                try
                {
                    // A failing links read is swallowed and leaves the existing list in place.
                    links.Load(App.Listino.GetLinks("TipografiaæLinksSilver"));
                }
                catch (Exception)
                {
                }

                #region "create LinkSilver Link"
                // Fallback list holding one "Pagamento" entry.
                if (links == null)
                {
                    links = new ListaLinkSilver();
                    links.Add(new NodoValueString { Name = "Pagamento", Valore = @"http://pay.store.example/?IDOrdine=" });
                }
                #endregion


                // A file named "IsDebug" in the base folder adds two more sections to allFormati.
                // They still pass through the BRIVOBEX removal and the grouping below.
                if (File.Exists(Path.Combine(CommonData.HaltoPath.HaltoFolderBase, "IsDebug")))
                {
                    allFormati.CaricaDaNodi(App.Listino.GetListaElementi("TipografiaInUscita", (int)CommonData.FamigliaFormato.Stampati, App.IsBrivobex) as IEnumerable<ProductInfo>, string.Empty);
                    allFormati.CaricaDaNodi(App.Listino.GetListaElementi("InUscita", (int)CommonData.FamigliaFormato.Foto, App.IsBrivobex) as IEnumerable<ProductInfo>, string.Empty);
                }
                #region "create packages Link"
                // Two pack sections are merged, then the list is rebuilt sorted by Priorita,
                // lowest first.
                try
                {
                    packs.Clear();
                    packs.CaricaDaNodi(App.Listino.GetPack("EventiAltroæPackages2") as IEnumerable<PackInfo>, string.Empty);
                    packs.CaricaDaNodi(App.Listino.GetPack("TipografiaæPackages") as IEnumerable<PackInfo>, string.Empty);
                
                    // ToList takes a snapshot before Clear, so the re-add loop does not enumerate
                    // the list it changes.
                    var p = packs.OrderBy(x => x.Priorita).ToList();
                    packs.Clear();
                    foreach (var item in p)
                    {
                        packs.Add(item);
                    }
                }
                catch
                {
                }
                #endregion

                #region "create fiabecomposer Link"
                // Tales are cleared and reloaded; a failure leaves the list empty or partly
                // filled.
                try
                {
                    fiabeComposer.Clear();
                    fiabeComposer.CaricaDaNodi(App.Listino.GetFiabe("TipografiaæFiabe") as IEnumerable<FiabaInfo>, string.Empty);
                }
                catch
                {
                } 
                #endregion

                // Formats flagged NoBRIVOBEX are removed only after every section, including the debug
                // ones, has been loaded. They are gathered first and removed afterwards so the
                // list is not changed while it is being enumerated.
                if(App.IsBrivobex)
                {
                    ListaProdottiVetrina temp = new ListaProdottiVetrina();
                    foreach (var item in allFormati)
                    {
                        if (item.NoBRIVOBEX)
                        {
                            temp.Add(item);
                        }
                    }
                    foreach (var item in temp)
                    {
                        allFormati.Remove(item);
                    }
                }
                // Groups are assigned after BRIVOBEX removal and before filtering.
                // RaggruppaAggiungiFormati depends on item.Gruppo being set.
                CreaGruppi();

                // Formati ends up holding every format, ungrouped, until the first filter call
                // replaces it.
                Formati.Clear();
                foreach (var item in allFormati)
                {
                    // Collects the IDFormato of "nonrecuperabile" formats. The Contains test keeps
                    // IDs unique across repeated loads.
                    if (item.Tags.Contains("nonrecuperabile") && !FormatiNonRecuperabili.Contains(item.ItemInfo.IDFormato)) FormatiNonRecuperabili.Add(item.ItemInfo.IDFormato);
                    Formati.Add(item);
                }

                // Menu categories without TagExtra become identification groups; those with
                // TagExtra are matched against the two named properties. A TagExtra other than
                // "Incartha" or "FotoRegali" is ignored.
                var cat = App.Listino.GetCategorieSilver("TipografiaæCategorieMenu");
                foreach (var item in cat)
                {
                    if (string.IsNullOrEmpty(item.TagExtra))
                    {
                        #region "Creazione Gruppi"
                        try
                        {
                            // The key is Sezione and Titolo joined with no separator, so "A"+"BC"
                            // and "AB"+"C" count as the same group.
                            object o = GruppiIdentificativi.Where(x => x.Sezione + x.Titolo == item.Sezione + item.Titolo).FirstOrDefault();
                            CommonData.StoreElement.GruppoCategoria gc = null;
                            if (o is CommonData.StoreElement.GruppoCategoria)
                                gc = (CommonData.StoreElement.GruppoCategoria)o;

                            // The older group with the same key is removed before the new one is
                            // added, so the last category read for a key wins.
                            if (gc != null) // se esiste già un gruppo con quel nome cancella il vecchio
                                if (GruppiIdentificativi.Contains(gc))
                                    GruppiIdentificativi.Remove(gc);

                            GruppiIdentificativi.Add(item);
                        }
                        catch
                        {
                        }
                        #endregion
                        // Skips the TagExtra checks: a category with empty TagExtra cannot match
                        // "Incartha" or "FotoRegali".
                        continue;
                    }

                    // If several categories carry the same TagExtra, the last one read is kept.
                    if (item.TagExtra == "Incartha")
                        CategoriaIncartha = item;
                    else if (item.TagExtra == "FotoRegali")
                        CategoriaFotoRegali = item;
                }
                // Reached only when no exception escapes the calls above that sit outside try
                // blocks.
                DataLoaded = true;
            }
        }

        /// <summary>
        /// Loads the web layouts for a tag and keeps only those with foto photo boxes. "coplays_"
        /// is stripped before "lays_": in the other order "coplays_x" would become "copx". Example:
        /// "coplays_cuori" reads the section ending "cuori". Exceptions are swallowed, leaving the
        /// list empty or partly filtered.
        /// </summary>
        public void LoadLaysWeb(string tag, int foto = 1)
        {
            try
            {
                LaysWeb.Clear();
                LaysWeb.CaricaDaNodi(App.Listino.GetLayoutWeb("TipografiaæLayoutWebæ" + tag.Replace("coplays_", "").Replace("lays_", "")) as IEnumerable<LayoutWebInfo>, "");

                // Removes one non-matching layout per pass until none remain. Example with foto 2:
                // box counts 1, 2, 3, 2 end as 2, 2.
                while (LaysWeb.Where(x => x.NumBoxPhoto != foto).Count() > 0)
                    if (LaysWeb.Where(x => x.NumBoxPhoto != foto).FirstOrDefault() != null)
                        LaysWeb.Remove(LaysWeb.Where(x => x.NumBoxPhoto != foto).FirstOrDefault());
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Assigns each format its group by IDFormato. RaggruppaAggiungiFormati shows formats with
        /// a null Gruppo individually. LoadFormati calls this after the BRIVOBEX removal, so
        /// removed formats are not touched.
        /// </summary>
        public void CreaGruppi()
        {
            foreach (var item in allFormati)
            {
                item.Gruppo = TorvoLin.Store.RaggruppamentiFormato.GetRaggruppamento(item.ItemInfo.IDFormato);
            }
        }

        /// <summary>
        /// Appends the cart banners. No Clear is called first, and exceptions are swallowed.
        /// </summary>
        public void LoadBannerCarrello()
        {
            try
            {
                bannerListv.CaricaDaNodi(App.Listino.GetBannerInfo("TipografiaæBannerSilverCarrello") as IEnumerable<BannerInfo>, string.Empty);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Appends the main store banners. As with LoadBannerCarrello, no Clear is called first,
        /// and exceptions are swallowed.
        /// </summary>
        public void LoadBanner()
        {
            try
            {
                bannerList.CaricaDaNodi(App.Listino.GetBannerInfo("TipografiaæBannerSilver") as IEnumerable<BannerInfo>, string.Empty);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Carries the composer type, the format and an optional cover format to subscribers.
        /// </summary>
        public event EventHandler<CommonData.EventArgsSceltaComposer> AggiuntoAlCarrello;

        /// <summary>
        /// Only raises AggiuntoAlCarrello. With no subscriber nothing happens.
        /// </summary>
        public void AggiungiCarrello(CalroBex.ProductInfo formato, CommonData.TipoComposer tipoComposer, CalroBex.ProductInfo formatoCopertina = null)
        {
            if (AggiuntoAlCarrello != null)
                AggiuntoAlCarrello.Invoke(this, new CommonData.EventArgsSceltaComposer(tipoComposer, formato, formatoCopertina));
        }

        public void FiltraFormati(string filter)
        {
        }

        /// <summary>
        /// Fills FormatiStampa with formats whose XProp text equals filters[0] or filters[1];
        /// filters needs at least two entries. Formats are ordered by Priorita, highest first, in
        /// every build, and grouped the same way as in FiltraFormatiTag. If LoadFormati fails, the
        /// method does nothing.
        /// </summary>
        public void ListaFormatiStampa(string[] filters)
        {
            // Loads once if needed. The second test skips the work when the load did not complete.
            if (!DataLoaded) LoadFormati(false);
            if (DataLoaded)
            {
                FormatiStampa.Clear();

                List<CalroBex.ProductInfo> Filtrati = null;
                // Unlike FiltraFormatiTag, this ordering ignores PrioritaBRIVOBEX. It also keeps
                // formats that have a design.
                Filtrati = AllFormati.Where(x => x.NodoFormato.XProp.ToString() == filters[0] || x.NodoFormato.XProp.ToString() == filters[1]).OrderByDescending(x => x.Priorita).ToList();

                // RaggruppaAggiungiFormati writes to Formati, which returns the field formati.
                // Pointing the field at FormatiStampa sends the grouped output there. Restoring
                // the field afterwards leaves the visible list unchanged.
                ListaProdottiVetrina formatiVisibili = formati;
                formati = FormatiStampa;
                // The pack exclusion inside uses the current VisualizzazioneStore, because this
                // method does not set it.
                RaggruppaAggiungiFormati(Filtrati);
                formati = formatiVisibili;
            }
        }

        public event EventHandler VisualizzazioneStoreChanged;

        /// <summary>
        /// The setter acts only on a real change. It then raises PropertyChanged with the name
        /// "IsFotoProduct" and raises VisualizzazioneStoreChanged.
        /// </summary>
        public CommonData.StoreVisualization VisualizzazioneStore
        {
            get { return visualizzazioneStore; }
            set
            {
                if (visualizzazioneStore != value)
                {
                    visualizzazioneStore = value;
                    NotifyPropertyChanged("IsFotoProduct");
                    if (VisualizzazioneStoreChanged != null)
                        VisualizzazioneStoreChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Last tag passed to FiltraFormatiTag. VisualizzaCategorie clears it.
        /// </summary>
        string actualTag = "";
        public string ActualTag
        {
            get { return actualTag; }
        }


        /// <summary>
        /// RaggruppaAggiungiFormati overwrites both flags each time it adds a new group. They end
        /// up holding the last such group's values, and false under BRIVOBEX.
        /// </summary>
        bool locreamonoi = false, visionatore = false;
        public bool LoCreamoNoi
        {
            get { return locreamonoi; }
            set { locreamonoi = value; }
        }

        public bool Visionatore
        {
            get { return visionatore; }
            set { visionatore = value; }
        }

        /// <summary>
        /// Overload with no format-ID restriction: the empty list skips the ID filter.
        /// </summary>
        public void FiltraFormatiTag(string filter, string filter1, CommonData.StoreVisualization visualizzazioneStore)
        {
            FiltraFormatiTag(filter, filter1, visualizzazioneStore, new List<int>()); 
        }


        /// <summary>
        /// Rebuilds Formati from allFormati for one filter tag. Special tags select by wizard,
        /// price range, cover type, orientation or publishing property; any other tag matches Tags,
        /// plus filter1 when given. Formats with a design are left out in most branches. A
        /// non-empty formati argument keeps only those format IDs, and the result is grouped in
        /// priority order.
        /// </summary>
        public void FiltraFormatiTag(string filter, string filter1, CommonData.StoreVisualization visualizzazioneStore, List<int>  formati)
        {
            // An empty tag returns before anything changes, so Formati, ActualTag and the view
            // mode keep their values.
            if (string.IsNullOrEmpty(filter)) return;

            if (!DataLoaded) LoadFormati(false);
            if (DataLoaded)
            {
                // The view mode is set before grouping because RaggruppaAggiungiFormati reads it.
                VisualizzazioneStore = visualizzazioneStore;
                actualTag = filter;
                // Cleared before filtering, so a tag that reaches no branch leaves Filtrati null
                // and the view empty. An example is an "ediztag_" value other than the five
                // handled.
                Formati.Clear();

                List<CalroBex.ProductInfo> Filtrati = null;
                // "IncarthaMorbidi" keeps soft-cover Incartha books without a design, plus any
                // "StampeLibro_incartha" or "vintage_incartha" format whether or not it has a
                // design. "tuttilibri", in any case, keeps every Incartha format, and Fotografici
                // formats only when they have no design.
                if (filter == "facebook")
                    Filtrati = AllFormati.Where(x => x.ItemInfo.Wizard == "Facebook" && x.HasDesign == false).ToList();
                else if (filter == "ricette")
                    Filtrati = AllFormati.Where(x => x.ItemInfo.Wizard == "Ricette" && x.HasDesign == false).ToList();
                else if (filter == "alltema")
                    Filtrati = AllFormati.Where(x => !string.IsNullOrEmpty(x.ItemInfo.Wizard) && x.HasDesign == false).ToList();
                else
                {
                    // The recursive call passes "Easys" with Default visualization. It drops
                    // filter1 and the format-ID list, then returns so the outer call adds nothing
                    // more.
                    if (filter == "Easy") // corregge il tag easys
                    {
                        FiltraFormatiTag("Easys", "", CommonData.StoreVisualization.Default);
                        return;
                    }
                    else if (filter.Length > 3 && filter.ToLower().Substring(0, 4) == "euro")
                    {
                        // Expects "euroFROM_TO" with two integers, otherwise int.Parse or the
                        // index throws. Example: "euro20_40" gives 20 and 40. It keeps formats
                        // that carry at least one book category tag and cost 20 to 40 inclusive.
                        string[] numbers = filter.Replace("euro", "").Split('_');
                        int prezzoDA = int.Parse(numbers[0].ToString());
                        int prezzoA = int.Parse(numbers[1].ToString());

                        Filtrati = AllFormati.Where(x => listaTagCategoriaLibri.Intersect(x.Tags).ToList().Count > 0 && x.ItemInfo.Prezzo >= prezzoDA && x.ItemInfo.Prezzo <= prezzoA && x.HasDesign == false).ToList();
                    }
                    else
                        if (filter == "IncarthaMorbidi")
                        Filtrati = AllFormati.Where(x => ((x.Tags.Contains("Incartha") && x.Tags.Contains("CopMorbida") && x.HasDesign == false) || x.Tags.Contains("StampeLibro_incartha")) || x.Tags.Contains("vintage_incartha")).ToList();
                    else if (filter == "IncarthaRigidi")
                        Filtrati = AllFormati.Where(x => x.Tags.Contains("Incartha") && !x.Tags.Contains("CopMorbida") && x.HasDesign == false).ToList();
                    else if (filter == "IncarthaVerticali")
                        Filtrati = AllFormati.Where(x => x.Tags.Contains("Incartha") && x.Tags.Contains("vert") && x.HasDesign == false).ToList();
                    else if (filter == "IncarthaOrizzontali")
                        Filtrati = AllFormati.Where(x => x.Tags.Contains("Incartha") && x.Tags.Contains("orizz") && x.HasDesign == false).ToList();
                    else if (filter == "incPagineVariabili")
                        Filtrati = AllFormati.Where(x => x.Tags.Contains("Incartha") && x.NumeroPagineOpzionali != x.NumeroPagineTotali && x.HasDesign == false).ToList();
                    else if (filter == "IncarthaQuadrati")
                        Filtrati = AllFormati.Where(x => x.Tags.Contains("Incartha") && x.Tags.Contains("quadr") && x.HasDesign == false).ToList();
                    else if (filter == "IncarthaSpeciali")
                        Filtrati = AllFormati.Where(x => x.Tags.Contains("Incartha") && (x.Tags.Contains("GoldSuperior") || x.Nome.Contains("Artista") || x.Nome.Contains("Autore") || x.Nome.Contains("Anniversario") || x.Nome.Contains("Style")) && x.HasDesign == false).ToList();

                    else if (filter.ToLower() == "tuttilibri")
                        Filtrati = AllFormati.Where(x => x.Tags.Contains("Incartha") || (x.Tags.Contains("Fotografici") && x.HasDesign == false)).ToList();


                    else if (filter.Length > 6 && filter.ToLower().Substring(0, 7) == "ediztag")
                    {
                        // Prefix and sub-filter are compared in lower case. Each branch needs the
                        // "Editoria" tag plus a paper format (A4, A5, 17x24) or a print type
                        // (black and white, colour).
                        if (filter.ToLower() == "ediztag_formatoa4")
                            Filtrati = AllFormati.Where(x => x.Tags.Contains("Editoria") && x.Property.FormatoCarta == "A4" && x.HasDesign == false).ToList();
                        else if (filter.ToLower() == "ediztag_formatoa5")
                            Filtrati = AllFormati.Where(x => x.Tags.Contains("Editoria") && x.Property.FormatoCarta == "A5" && x.HasDesign == false).ToList();
                        else if (filter.ToLower() == "ediztag_biancoenero")
                            Filtrati = AllFormati.Where(x => x.Tags.Contains("Editoria") && x.Property.TipoStampa == CalroBex.LibriElement.ITipoStampa.BiancoNero && x.HasDesign == false).ToList();
                        else if (filter.ToLower() == "ediztag_colore")
                            Filtrati = AllFormati.Where(x => x.Tags.Contains("Editoria") && x.Property.TipoStampa == CalroBex.LibriElement.ITipoStampa.Colore && x.HasDesign == false).ToList();
                        else if (filter.ToLower() == "ediztag_17x24")
                            Filtrati = AllFormati.Where(x => x.Tags.Contains("Editoria") && x.Property.FormatoCarta == "17x24" && x.HasDesign == false).ToList();


                    }
                    else if (string.IsNullOrEmpty(filter1))
                        Filtrati = AllFormati.Where(x => x.Tags.Contains(filter) && x.HasDesign == false).ToList();
                    else
                        Filtrati = AllFormati.Where(x => x.Tags.Contains(filter) && x.Tags.Contains(filter1) && x.HasDesign == false).ToList();

                }

                // Here formati is this method's List<int> parameter, which hides the field of the
                // same name. Entries are compared with NodoFormato.Formato.
                if(formati.Count > 0 && Filtrati != null)
                {
                    Filtrati = Filtrati.Where(x => formati.Contains(x.NodoFormato.Formato) && x.HasDesign == false).ToList();
                }

                // Sorting before grouping makes the highest-priority format of each group its
                // representative. BRIVOBEX builds use PrioritaBRIVOBEX, so they can show a
                // different representative.
                if(Filtrati !=null)
                {
                    // BRIVOBEX builds rank by their own priority field, so the representative of each
                    // group can differ from the standard build.
                    if (App.IsBrivobex)
                    {
                        RaggruppaAggiungiFormati(Filtrati.OrderByDescending(x => x.PrioritaBRIVOBEX).ToList());
                    }
                    else
                    {
                        RaggruppaAggiungiFormati(Filtrati.OrderByDescending(x => x.Priorita).ToList());
                    }
                }
            }
        }

        /// <summary>
        /// Adds formats to Formati in the order given, one entry per group. The first format of a
        /// group becomes its representative and takes the group's title and subtitle; later members
        /// only update the group's values. Formats without a group are all added. In the
        /// MutipleFormat view, Pack formats are skipped.
        /// </summary>
        private void RaggruppaAggiungiFormati(List<CalroBex.ProductInfo> listaFiltrata)
        {
            // Collects the groups already represented in this call only. Each call starts empty,
            // so a group's price and flags are reset from its first member every time.
            List<CommonData.StoreElement.Raggruppamento> ListaGruppi = new List<CommonData.StoreElement.Raggruppamento>();
            foreach (var item in listaFiltrata)
            {
                // Either condition lets the item through: in any view other than MutipleFormat
                // every format passes; in that view, Pack formats are dropped.
                if (VisualizzazioneStore != CommonData.StoreVisualization.MutipleFormat || item.ItemInfo.FormatoType != CommonData.TipoFormato.Pack)
                {
                    if (item.Gruppo != null)
                    {
                        // A group already represented only updates its shared values. Its price
                        // drops to the cheapest member: members at 30 and 25 leave the group at
                        // 25. The LoCreamoNoi and Visionatore flags can only be switched on, never
                        // off, and stay off under BRIVOBEX.
                        if (ListaGruppi.Contains(item.Gruppo))
                        {
                            if (item.Gruppo.Prezzo > item.ItemInfo.Prezzo) item.Gruppo.Prezzo = item.ItemInfo.Prezzo;
                            if (item.LoCreamoNoi && item.Gruppo.LoCreamoNoi == false) item.Gruppo.LoCreamoNoi = !App.IsBrivobex ? item.LoCreamoNoi : false;
                            if (item.Visionatore && item.Gruppo.Visionatore == false) item.Gruppo.Visionatore = !App.IsBrivobex ? item.Visionatore : false;
                            continue;
                        }
                        // First member of its group: the group's price starts at this member's
                        // price. Example: members in order at 18, 22, 15 leave the group at 15.
                        ListaGruppi.Add(item.Gruppo);
                        item.Gruppo.Prezzo = item.ItemInfo.Prezzo;
                        // Writes the group's title onto the shared ItemInfo and Descrizione, so
                        // the format keeps these texts in later lists too.
                        item.ItemInfo.Titolo = item.Gruppo.Titolo;
                        item.Descrizione = item.Gruppo.SottoTitolo;
                        // Chained assignment: sets both the group flag and the view model's
                        // LoCreamoNoi. Under BRIVOBEX both are false.
                        item.Gruppo.LoCreamoNoi = LoCreamoNoi = !App.IsBrivobex ? item.LoCreamoNoi : false;
                        item.Gruppo.Visionatore = Visionatore = !App.IsBrivobex ? item.Visionatore : false;
                    }
                        // Sits outside the Gruppo check, so formats without a group are added as
                        // well as each group's first member.
                        Formati.Add(item);
                }
            }
        }
        #endregion

        public int MyProperty { get; set; }

        #region PROPERTY CHANGED
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name; with no subscriber nothing happens.
        /// </summary>
        protected virtual void NotifyPropertyChanged(string strInfo)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(strInfo));
        }
        #endregion

        /// <summary>
        /// Clearing the tag marks the categories view as active, so ActualTag reads empty until the
        /// next filter call.
        /// </summary>
        internal void VisualizzaCategorie()
        {
            actualTag = "";
        }

        /// <summary>
        /// Forwards the back request to OnBack subscribers.
        /// </summary>
        internal void GoBack()
        {
            if (OnBack != null)
                OnBack(this, new EventArgs());
        }       

        /// <summary>
        /// Equivalent to calling GetFormato with index 0: returns the first format whose
        /// NodoFormato.Formato matches.
        /// </summary>
        internal CalroBex.ProductInfo GetFormato(int idFormato)
        {
            return GetFormato(idFormato, 0);
        }

        /// <summary>
        /// Looks formats up by NodoFormato.Formato, not by ItemInfo.IDFormato, loading data first
        /// if needed. Example: GetFormato(100, 2) returns the format 100 entry whose Index is 2.
        /// Without such an entry it returns the first format 100, and null when format 100 is
        /// absent.
        /// </summary>
        internal CalroBex.ProductInfo GetFormato(int idFormato, int index)
        {
            if (!DataLoaded) LoadFormati(false);
            if (index == 0) return AllFormati.Where(x => x.NodoFormato.Formato == idFormato).FirstOrDefault();
            else
            {
                // Index 0 never reaches here, so an entry whose Index is 0 is found only through
                // the first-match path.
                CalroBex.ProductInfo f = AllFormati.Where(x => x.NodoFormato.Formato == idFormato && x.ItemInfo.Index == index).FirstOrDefault();
                if (f == null)
                    return AllFormati.Where(x => x.NodoFormato.Formato == idFormato).FirstOrDefault();

                return f;
            }
        }
    }
}
