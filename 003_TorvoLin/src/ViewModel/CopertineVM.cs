/*
 * Runs a WPF selection wizard inside a SceltaCopertine window for one book formato. It fills
 * EasyCopertina and AccessorioProfessionale lists from CopertineManager, App.Listino and
 * App.storeViewModel, then shows and hides the window's grids, buttons and texts directly as the
 * user moves through the Copertine, Scatole, Valige and Cornici steps. InitCopertine, InitScatole,
 * InitValige and InitCornici each store FormatoLibro and reset their own step. The Selected*
 * setters write each pick into the shared SelectedRiepilogo and reveal that step's Avanti button.
 * The ShowImmagine* methods resolve a chosen IDFormato into catalogue nodes, such as
 * NodoCopertinaSelezionata, which later calls like InitValige's GetCoordinatoValigia lookup read.
 * ScatolePro should be loaded before ValigePro so that RemoveScatoleDoppie can drop shared
 * entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using TorvoLin.Manager;
using System.Windows;
using CalroBex;
using System.Globalization;
using System.Windows.Media;
using CommonData;
using CommonData.NodoElements;
using System.Windows.Controls;
using TorteNex;
using System.Text.RegularExpressions;

namespace TorvoLin.ViewModel
{
    /// <summary>
    /// Keeps the whole selection state of one SceltaCopertine window and drives that window's
    /// controls through formSceltaCopertine. Every member that touches formSceltaCopertine
    /// therefore needs the form-taking constructor. Bound views follow the changes through
    /// PropertyChanged, raised by RaisePropertyChangedEvent.
    /// </summary>
    public class CopertineVM : INotifyPropertyChanged
    {

        /// <summary>
        /// Builds the CopertinaSoloBlocco placeholder and loads each Easy list and the TwinSet list
        /// once. InitCopertine can then point CopertineEasy at one of these ready lists for each
        /// formato instead of asking CopertineManager again.
        /// </summary>
        public CopertineVM(SceltaCopertine formSceltaCopertine)
        {
            this.formSceltaCopertine = formSceltaCopertine;
            CopertinaSoloBlocco = new AccessorioProfessionale();
            CopertinaSoloBlocco.Nome = "Solo blocco";
            CopertinaSoloBlocco.IDFormato = 2117;
            CopertineEasy4 = CopertineManager.GetListaColoriEasy4();
            CopertineEasy3 = CopertineManager.GetListaColoriEasy3();
            CopertineEasy1 = CopertineManager.GetListaColoriEasy1();
            CopertineEasy2 = CopertineManager.GetListaColoriEasy2();
            CopertineEasy5 = CopertineManager.GetListaColoriEasy5();
            CopertineTwinSet = CopertineManager.GetListaTwinSet();
        }

        /// <summary>
        /// Leaves formSceltaCopertine and CopertinaSoloBlocco null and fills only CopertineEasy,
        /// with the Easy1 list. AttivaPannelloCornice is the only UI helper here that checks for a
        /// null form, so the Init*, Show* and most setter paths throw a NullReferenceException on
        /// an instance built this way.
        /// </summary>
        public CopertineVM()
        {
            CopertineEasy = CopertineManager.GetListaColoriEasy1();
        }
        public bool ShowFiltri { get; set; }
        /// <summary>
        /// Returns false when CopertinePro is null. Otherwise it is true only above 20 entries: 21
        /// entries give true and 20 give false. InitCopertine uses the same 20 threshold when it
        /// decides whether to open the filter grid.
        /// </summary>
        public bool CanShowFiltri
        {
            get
            {
                if (CopertinePro == null) return false;
                return CopertinePro.Count > 20;
            }
        }
        public List<EasyCopertina> CopertineEasy1 { get; set; }
        public List<EasyCopertina> CopertineEasy3 { get; set; }
        public List<EasyCopertina> CopertineEasy4 { get; set; }
        public List<EasyCopertina> CopertineEasy5 { get; set; }
        /// <summary>
        /// Neither filter raises a change event. RefreshCopertine and RefreshValige read only their
        /// Nome, and a null filter is sent as an empty string, meaning no filter. InitCopertine
        /// does not clear them.
        /// </summary>
        public Filtro SelectedMateriale { get; set; }
        public Filtro SelectedMarca { get; set; }

        private List<Filtro> listaMateriali;
        /// <summary>
        /// Like every list property below, the setter stores the given reference and raises
        /// PropertyChanged with its own name. Changes made in place, such as the Remove and Clear
        /// calls elsewhere in this class, raise no event.
        /// </summary>
        public List<Filtro> ListaMateriali
        {
            get { return listaMateriali; }
            set
            {
                listaMateriali = value;
                RaisePropertyChangedEvent("ListaMateriali");
            }
        }

        private List<Filtro> listaMaterialiDesign;
        public List<Filtro> ListaMaterialiDesign
        {
            get { return listaMaterialiDesign; }
            set
            {
                listaMaterialiDesign = value;
                RaisePropertyChangedEvent("ListaMaterialiDesign");
            }
        }

        private List<Filtro> listaMarche;
        public List<Filtro> ListaMarche
        {
            get { return listaMarche; }
            set
            {
                listaMarche = value;
                RaisePropertyChangedEvent("ListaMarche");
            }
        }

        private List<EasyCopertina> copertineEasy;
        /// <summary>
        /// Shows the list in the easy grid. InitCopertine assigns one of the preloaded lists by
        /// reference, so CopertineEasy and, for example, CopertineEasy4 are then the same list
        /// object.
        /// </summary>
        public List<EasyCopertina> CopertineEasy
        {
            get { return copertineEasy; }
            set
            {
                copertineEasy = value;
                RaisePropertyChangedEvent("CopertineEasy");
            }
        }

        private List<AccessorioProfessionale> copertinePro;
        public List<AccessorioProfessionale> CopertinePro
        {
            get { return copertinePro; }
            set
            {
                copertinePro = value;
                RaisePropertyChangedEvent("CopertinePro");
            }
        }

        /// <summary>
        /// Filled by LoadScatole. RemoveScatoleDoppie also reads it, to drop from ValigePro any
        /// entry with the same IDFormato, so its contents shape the Valige list too.
        /// </summary>
        private List<AccessorioProfessionale> scatolePro;
        public List<AccessorioProfessionale> ScatolePro
        {
            get { return scatolePro; }
            set
            {
                scatolePro = value;
                RaisePropertyChangedEvent("ScatolePro");
            }
        }


        private List<AccessorioProfessionale> valigePro;
        public List<AccessorioProfessionale> ValigePro
        {
            get { return valigePro; }
            set
            {
                valigePro = value;
                RaisePropertyChangedEvent("ValigePro");
            }
        }

        private List<AccessorioProfessionale> cornici;
        public List<AccessorioProfessionale> Cornici
        {
            get { return cornici; }
            set
            {
                cornici = value;
                RaisePropertyChangedEvent("Cornici");
            }
        }

        private List<AccessorioProfessionaleCompleto> corniciComplete;
        public List<AccessorioProfessionaleCompleto> CorniciComplete
        {
            get { return corniciComplete; }
            set
            {
                corniciComplete = value;
                RaisePropertyChangedEvent("CorniciComplete");
            }
        }

        private List<AccessorioProfessionaleCompleto> bordi;
        public List<AccessorioProfessionaleCompleto> Bordi
        {
            get { return bordi; }
            set
            {
                bordi = value;
                RaisePropertyChangedEvent("Bordi");
            }
        }

        private List<AccessorioProfessionaleCompleto> passepartout;
        public List<AccessorioProfessionaleCompleto> Passepartout
        {
            get { return passepartout; }
            set
            {
                passepartout = value;
                RaisePropertyChangedEvent("Passepartout");
            }
        }


        private AccessorioProfessionale valigiaCoordinata;
        /// <summary>
        /// Set by InitValige only when GetCoordinatoValigia finds a match for the selected
        /// Copertina node. GoToValigiaCoordinata reads its IDFormato and throws if it was never
        /// set.
        /// </summary>
        public AccessorioProfessionale ValigiaCoordinata
        {
            get { return valigiaCoordinata; }
            set
            {
                valigiaCoordinata = value;
                RaisePropertyChangedEvent("ValigiaCoordinata");
            }
        }

        private String materialeCopertina;
        /// <summary>
        /// Filled by ShowImmagineCopertinaPro from the selected node. The out value in
        /// InitCopertine goes to a local variable of the same name, not to this property.
        /// </summary>
        public String MaterialeCopertina
        {
            get { return materialeCopertina; }
            set
            {
                materialeCopertina = value;
                RaisePropertyChangedEvent("MaterialeCopertina");
            }
        }
        /// <summary>
        /// Created only by the form-taking constructor, with a fixed Nome and IDFormato. Its
        /// IDFormato is the only part read, by AssegnaCopertinaSoloBlocco.
        /// </summary>
        private AccessorioProfessionale CopertinaSoloBlocco;

        private SceltaCopertine formSceltaCopertine;

        /// <summary>
        /// Switches the state to CopertinaSoloBlocco. It empties the colour list, so
        /// IsSelectedCopertinaPro will not wait for a colour, and resolves CopertinaSelezionata
        /// from the fixed IDFormato. It then writes the current SelectedCopertinaPro, whatever it
        /// holds, into the summary. It throws if the instance came from the parameterless
        /// constructor.
        /// </summary>
        public void AssegnaCopertinaSoloBlocco()
        {
            if (ColoriCopertinePro != null)
            {
                // Clear works in place and raises no event, so a bound colour list keeps the same
                // reference with zero items.
                ColoriCopertinePro.Clear();
            }
            CopertinaSelezionata = CopertineManager.GetCopertina(CopertinaSoloBlocco.IDFormato);

            SelectedRiepilogo.CopertinaPro = SelectedCopertinaPro;
        }

        public List<EasyCopertina> CopertineEasy2 { get; set; }

        public List<EasyCopertina> CopertineTwinSet { get; set; }

        /// <summary>
        /// Integer from the chosen Easy node, or 0 when InitCopertine finds none.
        /// ShowImmagineCopertinaEasy passes it to CopertineManager.GetCopertina.
        /// </summary>
        public int IDFormatoCopertineEasy { get; set; }

        public CalroBex.NodoValueFormatoInfo FormatoLibro { get; set; }

        /// <summary>
        /// Prepares the Copertine step. It resets the window, finds the price-list child of
        /// FormatoLibro, and then follows one of three paths: the easy grid, the foil professional
        /// grid, or the filtered professional grid. It returns the vecchiaCopertina text reported
        /// by GetCopertineValigePro, which is empty unless the third path runs. It throws when the
        /// formato has no Copertine child.
        /// </summary>
        public string InitCopertine(NodoValueFormatoInfo FormatoLibro, NodoValueFormatoInfo CopertinaDefault, int ColoreDefault)
        {
            String vecchiaCopertina = "";
            // Clears both list selections and hides the buttons of every other step, whatever
            // their state from a previous step. The branch chosen below then shows only the
            // controls its own grid needs.
            formSceltaCopertine.lbCopertine.SelectedIndex = -1;
            formSceltaCopertine.lbCopertineeasy.SelectedIndex = -1;
            formSceltaCopertine.btnNoCornice.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.btnAvantiCornice.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.btnNoValigia.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.btnAvantiPro.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.panTempoEvasione.Visibility = System.Windows.Visibility.Visible;
            formSceltaCopertine.btnAvantiValigia.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.btnNoScatola.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.btnAvantiScatola.Visibility = System.Windows.Visibility.Collapsed;
            // A zero colour id makes IsSelectedCopertinaPro return NonSelezionatoColore while the
            // chosen node offers colours, until ShowColoreCopertinaPro stores a real id.
            SelectedIDColoreCopertinaPro = 0;
            formSceltaCopertine.tbTitle.Text = "SCELTA COPERTINA";
            formSceltaCopertine.bordCopertineColore.Visibility = System.Windows.Visibility.Hidden;
            formSceltaCopertine.bordPrezzo.Visibility = System.Windows.Visibility.Collapsed;

            // Clears the Scatole selection unless the active order already has an inserted box.
            // Because || short-circuits, OrdineScatolaInserito.Value is read only when
            // OrdineScatola is not null.
            if (App.ActiveOrdine.OrdineScatola == null || !App.ActiveOrdine.OrdineScatolaInserito.Value)
            {
                formSceltaCopertine.lbScatole.SelectedIndex = -1;
            }
            ResetPannello();
            // Resets the foil state before choosing a branch. With isFoil at 0 and an empty font
            // combo, LoadFontFoil refills the fonts only when the foil branch below sets isFoil
            // again.
            CopertineManager.isFoil = 0;
            formSceltaCopertine.cmbFontFoil.Items.Clear();
            ShowFiltri = false;
            this.FormatoLibro = FormatoLibro;
            // Tries four child names in a fixed order and keeps the first one found. For example,
            // a formato with both VarieCopertine and VarieCopertineFoil uses VarieCopertine.
            var childListino = FormatoLibro.Nodes.FindChildByName("VarieCopertineColor");
            if (childListino == null)
            {
                childListino = FormatoLibro.Nodes.FindChildByName("VarieCopertine");
            }
            if (childListino == null)
            {
                childListino = FormatoLibro.Nodes.FindChildByName("VarieCopertineNew");
            }
            if (childListino == null)
            {
                childListino = FormatoLibro.Nodes.FindChildByName("VarieCopertineFoil");
            }
            // If none of the four names exists, the caller gets a plain Exception with a
            // user-facing message and the rest of the step is not set up.
            if (childListino == null)
            {
                throw new Exception("Questo libro non ha copertine personalizzate");
            }
            // Enters the easy path when the formato itself has Easy3, or when childListino has
            // Easy4, Easy2, Easy or TwinSet. A childListino that has only Easy5 does not match
            // here and falls to the professional branches.
            if (FormatoLibro.Nodes.FindChildByName("Easy3") != null || childListino.Nodes.FindChildByName("Easy4") != null || childListino.Nodes.FindChildByName("Easy2") != null || childListino.Nodes.FindChildByName("Easy") != null || childListino.Nodes.FindChildByName("TwinSet") != null)
            {
                formSceltaCopertine.gridEasy.Visibility = System.Windows.Visibility.Visible;
                formSceltaCopertine.bordPrezzoEasy.Visibility = System.Windows.Visibility.Collapsed;
                formSceltaCopertine.gridProfessional.Visibility = System.Windows.Visibility.Collapsed;
                formSceltaCopertine.gridFiltri.Visibility = System.Windows.Visibility.Collapsed;
                formSceltaCopertine.bordPrezzo.Visibility = System.Windows.Visibility.Visible;
                formSceltaCopertine.gridProfessionalValige.Visibility = System.Windows.Visibility.Collapsed;
                formSceltaCopertine.gridProfessionalCornice.Visibility = System.Windows.Visibility.Collapsed;
                formSceltaCopertine.gridProfessionalScatole.Visibility = System.Windows.Visibility.Collapsed;
                // Easy2 wins over every other marker. Each matched node must be a NodoValueInt,
                // because its Valore becomes IDFormatoCopertineEasy; any other node type throws
                // InvalidCastException.
                var copertina = childListino.Nodes.FindChildByName("Easy2");
                if (copertina != null)
                {
                    CopertineEasy = CopertineEasy2;
                    IDFormatoCopertineEasy = ((NodoValueInt)copertina).Valore;
                }
                else
                {
                    copertina = childListino.Nodes.FindChildByName("Easy");
                    if (copertina != null)
                    {
                        // With the generic Easy marker, the list depends on markers on the
                        // formato, not on childListino, in the order Easy5, Easy4, Easy3. For
                        // example, a formato with both Easy4 and Easy3 gets CopertineEasy4. With
                        // none of them it gets CopertineEasy1.
                        if (FormatoLibro.Nodes.FindChildByName("Easy5") != null)
                        {
                            CopertineEasy = CopertineEasy5;
                        }else if (FormatoLibro.Nodes.FindChildByName("Easy4") != null)
                        {
                            CopertineEasy = CopertineEasy4;
                        }else if (FormatoLibro.Nodes.FindChildByName("Easy3") != null)
                        {
                            CopertineEasy = CopertineEasy3;
                        }else
                        {
                            CopertineEasy = CopertineEasy1;
                        }
                       
                        IDFormatoCopertineEasy = ((NodoValueInt)copertina).Valore;
                    }
                    else
                    {
                        copertina = childListino.Nodes.FindChildByName("Easy4");
                        if (copertina != null)
                        {
                            CopertineEasy = CopertineEasy4;
                            IDFormatoCopertineEasy = ((NodoValueInt)copertina).Valore;
                        }
                        else
                        {
                            copertina = childListino.Nodes.FindChildByName("Easy5");
                            if (copertina != null)
                            {
                                CopertineEasy = CopertineEasy5;
                                IDFormatoCopertineEasy = ((NodoValueInt)copertina).Valore;
                            }
                            else
                            {
                                copertina = childListino.Nodes.FindChildByName("TwinSet");
                                if (copertina != null)
                                {
                                    CopertineEasy = CopertineTwinSet;
                                    IDFormatoCopertineEasy = ((NodoValueInt)copertina).Valore;
                                }
                                else
                                {
                                    // Reached only when the formato had Easy3 but childListino has
                                    // none of the markers. The ID becomes 0 and CopertineEasy
                                    // keeps its previous list.
                                    IDFormatoCopertineEasy = 0;
                                }
                            }
                        }
                    }

                }
                
            }
            else
            {
                // Foil formati use the professional grid without filters. The Foil node must be a
                // NodoValueInt, and its Valore is stored in the shared CopertineManager.isFoil,
                // which later gates LoadFontFoil, ShowColoreCopertinaPro and TraduciScriptDedica.
                if (childListino.Nodes.FindChildByName("Foil") != null)
                {
                    formSceltaCopertine.btnAvantiPro.Visibility = System.Windows.Visibility.Visible;
                    formSceltaCopertine.gridEasy.Visibility = System.Windows.Visibility.Collapsed;
                    formSceltaCopertine.gridProfessional.Visibility = System.Windows.Visibility.Visible;
                    formSceltaCopertine.gridProfessionalScatole.Visibility = System.Windows.Visibility.Collapsed;
                    formSceltaCopertine.gridProfessionalValige.Visibility = System.Windows.Visibility.Collapsed;
                    formSceltaCopertine.gridProfessionalCornice.Visibility = System.Windows.Visibility.Collapsed;
                    CopertineManager.isFoil = ((NodoValueInt)childListino.Nodes.FindChildByName("Foil")).Valore;
                    CopertinePro = CopertineManager.GetCopertineFoil(FormatoLibro);
                    LoadFontFoil();
                    formSceltaCopertine.gridFiltri.Visibility = System.Windows.Visibility.Collapsed;
                    // Preselects the default by IDFormato. If nothing matches, FirstOrDefault
                    // yields null and the setter only raises its event. The colour name comes from
                    // the numeric ColoreDefault.
                    if (CopertinaDefault != null)
                    {
                        SelectedCopertinaPro = CopertinePro.FirstOrDefault(x =>  x.IDFormato == CopertinaDefault.Formato);
                        formSceltaCopertine.lbCopertine.ScrollIntoView(SelectedCopertinaPro);
                        SelectedColoreCopertinaPro = CopertineManager.GetColoreCopertina(ColoreDefault);
                    }
                    // A single available entry is always selected, even over a default chosen
                    // above.
                    if (CopertinePro.Count == 1)
                    {
                        SelectedCopertinaPro = CopertinePro[0];
                    }
                }
                else
                {
                    // The professional path for non-foil formati. It loads the full unfiltered
                    // list together with the Marche and Materiali filters and the vecchiaCopertina
                    // text.
                    formSceltaCopertine.btnAvantiPro.Visibility = System.Windows.Visibility.Visible;
                    formSceltaCopertine.gridEasy.Visibility = System.Windows.Visibility.Collapsed;
                    formSceltaCopertine.gridProfessional.Visibility = System.Windows.Visibility.Visible;
                    formSceltaCopertine.gridProfessionalScatole.Visibility = System.Windows.Visibility.Collapsed;
                    formSceltaCopertine.gridProfessionalValige.Visibility = System.Windows.Visibility.Collapsed;
                    formSceltaCopertine.gridProfessionalCornice.Visibility = System.Windows.Visibility.Collapsed;
                    List<Filtro> marche;
                    List<Filtro> materiali;
                    List<Filtro> materialiDesign = new List<Filtro>();
                    // This local shadows the MaterialeCopertina property, so the out value from
                    // GetCopertineValigePro is discarded here.
                    String materialeCopertina = "";
                    CopertinePro = CopertineManager.GetCopertineValigePro(FormatoLibro, "", "", TipoAccessorio.Copertine, out marche, out materiali, out materialeCopertina, out vecchiaCopertina);
                    ListaMarche = marche;
                    Boolean nascondipersonalizzate = false;
                    // Compares case-insensitively. In this case the Materiali filter list is
                    // rebuilt and the extra Design filters are prepared.
                    if (vecchiaCopertina.ToLower()=="plane")
                    {
                        // Matches the name ignoring case and spaces, so both "Conciana Turale" and
                        // "concianaturale" match. When nothing matches, Remove receives null and
                        // the list is unchanged.
                        materiali.Remove(materiali.Where(x => x.Nome.ToLower().Replace(" ","")=="concianaturale").FirstOrDefault());
                        materiali.Add(new Filtro { Nome = "Solo blocco", Image = new FileDownloadInfo { IDFile = 31919, NomeFile = "31919.png", TipoFile = SyncFileType.Redresso } });
                        // Adding this entry first keeps index 1 valid for every Insert(1, …)
                        // below, which would throw ArgumentOutOfRangeException on an empty list.
                        materialiDesign.Add(new Filtro { Nome = "Iniziali Incise", Image = new FileDownloadInfo { IDFile = 42627, NomeFile = "42627.png", TipoFile = SyncFileType.Redresso } });
                        // Each pair of checks adds at most one Design filter, with the generic or
                        // Autore node winning over the Genitori node. Every insert goes to index
                        // 1, so later groups end up before earlier ones. For example, Unica plus
                        // Linea Foil gives [Iniziali Incise, Linea Foil, Unica].
                        if (FormatoLibro.Nodes.FindChildByName("CopertinaPersonalizzata") != null)
                        {
                            nascondipersonalizzate = true;
                            materialiDesign.Insert(1, new Filtro { Nome = "Unica", Image = new FileDownloadInfo { IDFile = 46451, NomeFile = "46451.png", TipoFile = SyncFileType.Redresso } });
                        }
                        else if (FormatoLibro.Nodes.FindChildByName("CopertinaPersonalizzataGenitori") != null)
                        {
                            nascondipersonalizzate = true;
                            materialiDesign.Insert(1, new Filtro { Nome = "Unica Genitori", Image = new FileDownloadInfo { IDFile = 46451, NomeFile = "46451.png", TipoFile = SyncFileType.Redresso } });
                        }
                        if (FormatoLibro.Nodes.FindChildByName("CopertinaRicamiPreziosi") != null || FormatoLibro.Nodes.FindChildByName("CopertinaRicamiPreziosiAutore") != null)
                        {
                            nascondipersonalizzate = true;
                            materialiDesign.Insert(1, new Filtro { Nome = "Preziosi Ricami", Image = new FileDownloadInfo { IDFile = 46600, NomeFile = "46600.png", TipoFile = SyncFileType.Redresso } });
                        }
                        else if (FormatoLibro.Nodes.FindChildByName("CopertinaRicamiPreziosiGenitori") != null)
                        {
                            nascondipersonalizzate = true;
                            materialiDesign.Insert(1, new Filtro { Nome = "Preziosi Genitori", Image = new FileDownloadInfo { IDFile = 46600, NomeFile = "46600.png", TipoFile = SyncFileType.Redresso } });
                        }
                        if (FormatoLibro.Nodes.FindChildByName("CopertinaDTF") != null || FormatoLibro.Nodes.FindChildByName("CopertinaDTFAutore") != null)
                        {
                            nascondipersonalizzate = true;
                            materialiDesign.Insert(1, new Filtro { Nome = "Linea Design", Image = new FileDownloadInfo { IDFile = 50179, NomeFile = "50179.png", TipoFile = SyncFileType.Redresso } });
                        }
                        else if (FormatoLibro.Nodes.FindChildByName("CopertinaDTFGenitori") != null)
                        {
                            nascondipersonalizzate = true;
                            materialiDesign.Insert(1, new Filtro { Nome = "Linea Design Genitori", Image = new FileDownloadInfo { IDFile = 50179, NomeFile = "50179.png", TipoFile = SyncFileType.Redresso } });
                        }
                        if (FormatoLibro.Nodes.FindChildByName("CopertinaFOILAutore") != null || FormatoLibro.Nodes.FindChildByName("CopertinaFOIL") != null)
                        {
                            nascondipersonalizzate = true;
                            materialiDesign.Insert(1, new Filtro { Nome = "Linea Foil", Image = new FileDownloadInfo { IDFile = 52475, NomeFile = "52475.png", TipoFile = SyncFileType.Redresso } });
                        }
                        else if (FormatoLibro.Nodes.FindChildByName("CopertinaFOILGenitori") != null)
                        {
                            nascondipersonalizzate = true;
                            materialiDesign.Insert(1, new Filtro { Nome = "Linea Foil Genitori", Image = new FileDownloadInfo { IDFile = 52475, NomeFile = "52475.png", TipoFile = SyncFileType.Redresso } });
                        }
                        formSceltaCopertine.btnIndietroMarche.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        formSceltaCopertine.btnIndietroMarche.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    // An active order that already has a Copertina with a positive colour id
                    // cancels the forced filter view, so the default selection below can be shown
                    // directly.
                    if (App.ActiveOrdine.Copertina != null && App.ActiveOrdine.IDColoreCopertina > 0)
                    {
                        nascondipersonalizzate = false;
                    }
                    ListaMateriali = materiali;
                    ListaMaterialiDesign = materialiDesign;
                    // Only the plane case fills materialiDesign, so the Design list is visible
                    // only there.
                    if (ListaMaterialiDesign.Count > 0)
                    {
                        formSceltaCopertine.lbMaterialeDesign.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        formSceltaCopertine.lbMaterialeDesign.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    
                    // && binds tighter than ||, so the filter grid opens when there are more than
                    // 20 entries and no default, or whenever nascondipersonalizzate is set. With
                    // 25 entries and a default, filters stay hidden unless a Design flag was set.
                    // The price border is shown only when the filter grid is not.
                    if (CopertinePro.Count > 20 && CopertinaDefault == null || nascondipersonalizzate)
                    {
                        ShowFiltri = true;
                        formSceltaCopertine.gridFiltri.Visibility = System.Windows.Visibility.Visible;
                        formSceltaCopertine.bordPrezzo.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    else
                    {
                        formSceltaCopertine.gridFiltri.Visibility = System.Windows.Visibility.Collapsed;
                        formSceltaCopertine.bordPrezzo.Visibility = System.Windows.Visibility.Visible;
                    }
                    // Applies the default and then shows its colour image. ShowColoreCopertinaPro
                    // returns early if the colour name is empty.
                    if (CopertinaDefault != null)
                    {
                        SetCopertinaProByDefault(CopertinaDefault, ColoreDefault);
                        formSceltaCopertine.lbCopertine.ScrollIntoView(SelectedCopertinaPro);
                        ShowColoreCopertinaPro();
                    }
                    if (CopertinePro.Count == 1)
                    {
                        SelectedCopertinaPro = CopertinePro[0];
                    }
                }
            }
            // Empty on the easy and foil paths, because only GetCopertineValigePro fills it.
            return vecchiaCopertina;
        }



        /// <summary>
        /// Loads ValigePro on first use, with no filters and the stored FormatoLibro, pruning
        /// entries shared with ScatolePro. It then selects the entry matching the default formato
        /// and converts the numeric colour into its name. If there is no match, the selection is
        /// null, which also clears SelectedRiepilogo.Valigia.
        /// </summary>
        public void SetValigiaProByDefault(NodoValueFormatoInfo ValigiaDefault, int ColoreDefault)
        {
            if (ValigePro == null)
            {
                List<Filtro> marche;
                List<Filtro> materiali;
                String materialeCopertina = "";
                String vecchiaCopertina = "";
                ValigePro = CopertineManager.GetCopertineValigePro(FormatoLibro, "", "", TipoAccessorio.Valige, out marche, out materiali,out materialeCopertina,out vecchiaCopertina);
                RemoveScatoleDoppie();
            }
            SelectedValigiaPro = ValigePro.FirstOrDefault(x => x.IDFormato == ValigiaDefault.Formato);
            SelectedColoreValigiaPro = CopertineManager.GetColoreValigia(ColoreDefault);

        }

        /// <summary>
        /// Removes from ValigePro, for each box in ScatolePro, the first entry with the same
        /// IDFormato. For example, ScatolePro [10] and ValigePro [10, 11] leave ValigePro [11]. A
        /// second 10 in ValigePro would stay. ValigePro must not be null when ScatolePro has
        /// entries.
        /// </summary>
        private void RemoveScatoleDoppie()
        {
            if (ScatolePro != null && ScatolePro.Count > 0)
            {
                foreach (var item in ScatolePro)
                {
                    var trovataDoppia = ValigePro.Where(x => x.IDFormato == item.IDFormato).FirstOrDefault();
                    if (trovataDoppia != null)
                    {
                        ValigePro.Remove(trovataDoppia);
                    }
                }
            }
        }
        /// <summary>
        /// Loads CopertinePro without filters only when it is still null, then selects the entry
        /// whose IDFormato equals the default Formato and sets the colour name from the numeric id.
        /// An existing filtered list is searched as it is.
        /// </summary>
        public void SetCopertinaProByDefault(NodoValueFormatoInfo CopertinaDefault, int ColoreDefault)
        {
            if (CopertinePro == null)
            {
                List<Filtro> marche;
                List<Filtro> materiali;
                String materialeCopertina = "";
                String vecchiaCopertina = "";
                CopertinePro = CopertineManager.GetCopertineValigePro(FormatoLibro, "", "", TipoAccessorio.Copertine, out marche, out materiali,out materialeCopertina,out vecchiaCopertina);
            }
            SelectedCopertinaPro = CopertinePro.FirstOrDefault(x => x.IDFormato == CopertinaDefault.Formato);
            SelectedColoreCopertinaPro = CopertineManager.GetColoreCopertina(ColoreDefault);
        }

        /// <summary>
        /// Loads ScatolePro for FormatoLibro if needed, then matches against
        /// App.ActiveOrdine.OrdineScatola.IDFormato rather than the passed default. The active
        /// order must therefore have an OrdineScatola.
        /// </summary>
        public void SetScatoleByDefault(NodoValueFormatoInfo ScatolaDefault, int ColoreDefault)
        {
            if (ScatolePro == null)
            {
                LoadScatole(FormatoLibro);
            }
            SelectedScatolaPro = ScatolePro.FirstOrDefault(x => x.IDFormato == App.ActiveOrdine.OrdineScatola.IDFormato);
        }

        /// <summary>
        /// Prepares the Scatole step. It rebuilds ScatolePro, shows only the Scatole grid and
        /// resets that panel. It then picks a selection in three passes, default, first entry and
        /// active order, each replacing the one before. If the last pass finds no match, the
        /// summary is left without a box.
        /// </summary>
        public void InitScatole(NodoValueFormatoInfo FormatoLibro, NodoValueFormatoInfo ScatolaDefault, int ColoreDefault)
        {
            // Clearing the old list in place keeps a stale list from showing if LoadScatole
            // throws. On success, LoadScatole assigns a new list anyway.
            if (scatolePro != null) scatolePro.Clear();
            LoadScatole(FormatoLibro);
            
            formSceltaCopertine.bordFoil.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.btnAvantiPro.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.panTempoEvasione.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.btnAvantiScatola.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.bordScatoleColore.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.bordPrezzoScatole.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.btnNoValigia.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.btnNoCornice.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.btnAvantiCornice.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.btnAvantiValigia.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.btnNoScatola.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.btnAvantiScatola.Visibility = System.Windows.Visibility.Collapsed;
            ShowFiltri = false;
            this.FormatoLibro = FormatoLibro;
            RaisePropertyChangedEvent("ScatolePro");
            formSceltaCopertine.gridEasy.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.gridProfessional.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.gridProfessionalScatole.Visibility = System.Windows.Visibility.Visible;
            formSceltaCopertine.gridProfessionalCornice.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.gridProfessionalValige.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.tbTitle.Text = "SCELTA SCATOLA ";
            formSceltaCopertine.txtSelScatola.Text = "SELEZIONA LA SCATOLA DESIDERATA";
            formSceltaCopertine.gridFiltri.Visibility = System.Windows.Visibility.Collapsed;
            // ResetPannelloScatole sets SelectedScatolaPro to null, which also nulls
            // SelectedRiepilogo.Scatola, before any default is applied.
            ResetPannelloScatole();
            if (ScatolaDefault != null)
            {
                SelectedScatolaPro = ScatolePro.FirstOrDefault(x => x.IDFormato == ScatolaDefault.Formato);
                formSceltaCopertine.lbScatole.ScrollIntoView(SelectedScatolaPro);
            }
            // Any non-empty list makes its first entry the selection, replacing the default found
            // just above. Because LoadScatole sorts IsDTF entries first, this is an IsDTF box when
            // one exists.
            if (ScatolePro.Count >= 1)
            {
                SelectedScatolaPro = ScatolePro[0];
            }
            if(App.ActiveOrdine != null && App.ActiveOrdine.OrdineScatola != null && App.ActiveOrdine.OrdineScatola.IDFormato != 0)
            {
                // Passing through null runs the setter with null first, which clears
                // SelectedRiepilogo.Scatola, before the order's IDFormato is matched. If no entry
                // matches, both stay null.
                SelectedScatolaPro = null;
                SelectedScatolaPro = ScatolePro.FirstOrDefault(x => x.IDFormato == App.ActiveOrdine.OrdineScatola.IDFormato);
                // A non-zero initials id copies both names from the order. Each name is reduced to
                // an initial by GetIniziale, for example "anna" becomes "A.". The order's initials
                // type is stored too. This code assumes the matched entry exists.
                if(App.ActiveOrdine.OrdineScatola.IDFInizialiScatola != 0)
                {
                    SelectedScatolaPro.InizialiScatola.Nome1 = App.ActiveOrdine.OrdineScatola.Nome1Scatola;
                    SelectedScatolaPro.InizialiScatola.Iniziali1 = GetIniziale(SelectedScatolaPro.InizialiScatola.Nome1);

                    SelectedScatolaPro.InizialiScatola.Nome2 = App.ActiveOrdine.OrdineScatola.Nome2Scatola;
                    SelectedScatolaPro.InizialiScatola.Iniziali2 = GetIniziale(SelectedScatolaPro.InizialiScatola.Nome2);

                    SelectedScatolaPro.InizialiScatola.TipologiaIniziali = App.ActiveOrdine.OrdineScatola.IDTipologiaInizialiScatola;
                    // Collapsing the grid and then showing it again leaves gridScatolaIniziali
                    // visible with the restored initials.
                    formSceltaCopertine.gridScatolaIniziali.Visibility = Visibility.Collapsed;
                    formSceltaCopertine.gridScatolaIniziali.Visibility = Visibility.Visible;
                }
            }            
            if(SelectedScatolaPro == null)
            {                
                SelectedRiepilogo.Scatola = null;
            }

        }

        /// <summary>
        /// Trims the name and returns its first character in upper case followed by a dot, only
        /// when that character is an ASCII letter. For example, "  luca" gives "L.", while "1x" or
        /// "Élia" give an empty string. Input must not be null, because Trim is called first.
        /// </summary>
        private string GetIniziale(string input)
        {
            input = input.Trim();

            if (input != "" && input.Length>0 && Regex.IsMatch(input.Substring(0, 1), "^[a-zA-Z]+$"))
            {
                return input.Substring(0, 1).ToUpper() + ".";
            }

            return "";
        }
        /// <summary>
        /// Builds ScatolePro from three sources: the product's FormatoScatola entries found in the
        /// store, catalogue Scatole whose formato name ends with this book's material code, and,
        /// for goldboxdesign, only the product itself. Duplicate IDFormato values are skipped. The
        /// result is ordered with IsDTF entries first.
        /// </summary>
        public void LoadScatole(NodoValueFormatoInfo FormatoLibro)
        {
            List<AccessorioProfessionale> scatole = new List<AccessorioProfessionale>();
            // The render product supplies FormatoScatola and NodoFormato, which are used below.
            var prod = App.Listino.GetRenderProduct(FormatoLibro, App.IsBrivobex);
            var nodoListinoScatole = App.Listino.Root.Nodes.FindChildByName("AccessoriLibriPro");
            Nodo nodoScatole = null;
            // goldboxdesign formati skip the catalogue Scatole node completely. Their list is
            // rebuilt at the end from the product itself.
            if (nodoListinoScatole != null && FormatoLibro.FamigliaFormato.ToLower() != "goldboxdesign")
            {
                nodoScatole = nodoListinoScatole.Nodes.FindChildByName("Scatole");
            }

            foreach (var item in prod.FormatoScatola)
            {
                var i = App.storeViewModel.AllFormati.Where(x => x.ItemInfo.IDFormato == item.IDFormato).FirstOrDefault();
                if (i != null)
                {
                        // A store entry's price wins when it is zero or more, and only a negative
                        // price falls back to the store's catalogue price. For example, -1 uses
                        // ItemInfo.Prezzo, and 0 stays 0. IsComposer and IsDTF are always opposite
                        // and depend on the "IsDTF" tag.
                        scatole.Add(new AccessorioProfessionale
                        {
                            Descrizione = i.Nome,
                            IDFormato = i.ItemInfo.IDFormato,
                            Nome = i.Nome,
                            Prezzo = item.Prezzo >=0?item.Prezzo:i.ItemInfo.Prezzo,
                            IsComposer = i.Tags.Contains("IsDTF") ? false : true,
                            IsDTF = i.Tags.Contains("IsDTF") ? true : false,
                            InizialiScatola = new Iniziali()
                            {
                                Exist = false
                            }
                        });
                }
            }
            var materialecop = CopertineManager.GetFormatoCopertina(FormatoLibro);
            // Turns the Copertina formato code into the suffix that box names are matched against.
            // "BookGold" is removed before B is replaced, so its letters survive unchanged. For
            // example, "ARTB12" becomes "ARTX12" and then "X12".
            materialecop = materialecop.Replace("BookGold", "").Replace("B", "X").Replace("F","X").Replace("f", "x").Replace("ART", "");
            if (nodoScatole != null)
            {
                foreach (Nodo item in nodoScatole.Nodes)
                {
                    Iniziali iniziali = new Iniziali
                    {
                        Exist = false
                    };
                    // One Iniziali object is created per catalogue item and shared by every box
                    // added from that item's Formati, so editing initials on one box changes them
                    // on its siblings. Prezzo is preferred over PrezzoPieno. Each child found must
                    // be of the cast type.
                    if (item.Nodes.FindChildByName("Iniziali") != null)
                    {
                        var nodoIniziali = item.Nodes.FindChildByName("Iniziali");
                        if (nodoIniziali.Nodes.FindChildByName("IDFormato") != null)
                        {
                            iniziali.IDFormato = ((NodoValueInt)nodoIniziali.Nodes.FindChildByName("IDFormato")).Valore;
                        }
                        if (nodoIniziali.Nodes.FindChildByName("Prezzo") != null)
                        {
                            iniziali.Prezzo = ((NodoValueFloat)nodoIniziali.Nodes.FindChildByName("Prezzo")).Valore;
                        }
                        else if (nodoIniziali.Nodes.FindChildByName("PrezzoPieno") != null)
                        {
                            iniziali.Prezzo = ((NodoValueFloat)nodoIniziali.Nodes.FindChildByName("PrezzoPieno")).Valore;
                        }
                        iniziali.Exist = true;
                    }
                    // Every item must have a Formati child whose children are
                    // NodoValueFormatoInfo. A missing child throws NullReferenceException, and
                    // another node type throws InvalidCastException.
                    var formati = item.Nodes.FindChildByName("Formati");
                    foreach (NodoValueFormatoInfo NodoFormato in formati.Nodes)
                    {
                        // An alternative suffix from GetFormatoInverso, used only when the direct
                        // suffix did not match this formato.
                        var materialeCopCorretto = CopertineManager.GetFormatoInverso(materialecop);
                        // Case-insensitive suffix test. For example, "ScatolaX12" ends with "x12"
                        // once both are lower-cased, so it is added unless that IDFormato is
                        // already in the list.
                        if (NodoFormato.Name.ToLower().EndsWith(materialecop.ToLower()) )
                        {
                            if (scatole.ToList().Where(x => x.IDFormato == NodoFormato.Formato).ToList().Count == 0)
                            {
                                scatole.Add(new AccessorioProfessionale
                                {
                                    Nome = NodoFormato.NomeFormato,
                                    IDFormato = NodoFormato.Formato,
                                    Prezzo = NodoFormato.Prezzo,
                                    IsComposer = false,
                                    InizialiScatola = iniziali
                                    
                                });
                            }
                            // An empty alternative suffix switches off the second test for this
                            // formato, so a direct match is never checked twice.
                            materialeCopCorretto = "";
                        }
                        // The second chance for formati whose name ends with the inverse code. It
                        // uses the same duplicate check and the same shared Iniziali object.
                        if (materialeCopCorretto != "" && scatole.ToList().Where(x => x.IDFormato == NodoFormato.Formato).ToList().Count == 0 && NodoFormato.Name.ToLower().EndsWith(materialeCopCorretto.ToLower()))
                        {
                            scatole.Add(new AccessorioProfessionale
                            {
                                Nome = NodoFormato.NomeFormato,
                                IDFormato = NodoFormato.Formato,
                                Prezzo = NodoFormato.Prezzo,
                                IsComposer = false,
                                InizialiScatola = iniziali
                            });
                        }
                    }
                }
            }
            // For goldboxdesign the product's own formato becomes the only entry, at its catalogue
            // price. If the store does not list it, ScatolePro ends up empty.
            if(FormatoLibro.FamigliaFormato.ToLower()== "goldboxdesign")
            {
                scatole.Clear();
                var i = App.storeViewModel.AllFormati.Where(x => x.ItemInfo.IDFormato == prod.NodoFormato.Formato).FirstOrDefault();
                if (i != null)
                {                    
                        scatole.Add(new AccessorioProfessionale
                        {
                            Descrizione = i.Nome,
                            IDFormato = i.ItemInfo.IDFormato,
                            Nome = i.Nome,
                            Prezzo = i.ItemInfo.Prezzo,
                            IsComposer = i.Tags.Contains("IsDTF") ? false : true,
                            IsDTF =  i.Tags.Contains("IsDTF") ? true : false,
                            InizialiScatola = new Iniziali()
                            {
                                Exist = false
                            }
                        });                    
                }
            }
            // OrderBy is stable, so IsDTF entries come first while each group keeps the order in
            // which it was added.
            ScatolePro = scatole.OrderBy(x => x.IsDTF?0:1).ToList();
        }

        /// <summary>
        /// Prepares the Valige step. It loads the unfiltered ValigePro, removes entries that are
        /// also boxes, sets titles from the material name and picks a selection: default, then a
        /// single entry, then the entry matching the current Copertina. Without any selection the
        /// summary is left without a Valigia.
        /// </summary>
        public void InitValige(NodoValueFormatoInfo FormatoLibro, NodoValueFormatoInfo ValigiaDefault, int ColoreDefault)
        {            
            formSceltaCopertine.bordFoil.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.btnAvantiPro.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.panTempoEvasione.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.btnAvantiValigia.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.bordValigeColore.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.bordPrezzoValige.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.btnNoCornice.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.btnAvantiCornice.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.btnNoScatola.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.btnAvantiScatola.Visibility = System.Windows.Visibility.Collapsed;
            ShowFiltri = false;
            this.FormatoLibro = FormatoLibro;
            formSceltaCopertine.gridEasy.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.gridProfessional.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.gridProfessionalValige.Visibility = System.Windows.Visibility.Visible;
            formSceltaCopertine.gridFiltriValige.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.gridProfessionalCornice.Visibility = System.Windows.Visibility.Collapsed;
            List<Filtro> marche;
            List<Filtro> materiali;
            String materialeCopertina = "";
            String vecchiaCopertina = "";
            // The material name from this call ends up in both titles, upper-cased. The Marche and
            // Materiali lists replace the ones from the Copertine step, since both steps share
            // those properties.
            ValigePro = CopertineManager.GetCopertineValigePro(FormatoLibro, "", "", TipoAccessorio.Valige, out marche, out materiali,out materialeCopertina,out vecchiaCopertina);
            RemoveScatoleDoppie();
            formSceltaCopertine.tbTitle.Text = "SCELTA " + materialeCopertina.ToUpper();
            formSceltaCopertine.txtSelValigia.Text = "SELEZIONA LA " + materialeCopertina.ToUpper() + " DESIDERATA";
            ListaMarche = marche;
            ListaMateriali = materiali;
            ResetPannelloValige();
            // The default also brings its colour and colour image. ShowColoreValigiaPro clears the
            // colour name when its id resolves to 0.
            if (ValigiaDefault != null)
            {
                SelectedValigiaPro = ValigePro.FirstOrDefault(x => x.IDFormato == ValigiaDefault.Formato);
                formSceltaCopertine.lbValigie.ScrollIntoView(SelectedValigiaPro);
                SelectedColoreValigiaPro = CopertineManager.GetColoreValigia(ColoreDefault);
                ShowColoreValigiaPro();
            }
            // A single entry always wins over a default chosen above.
            if (valigePro.Count == 1)
            {
                SelectedValigiaPro = valigePro[0];
            }
            // With no selection yet, it looks up the Valigia matching the chosen Copertina node,
            // so a ShowImmagine* call for the Copertina must have set NodoCopertinaSelezionata
            // first. On a match, the Copertina colour is reused and the match is stored in
            // ValigiaCoordinata for GoToValigiaCoordinata.
            if (SelectedValigiaPro == null && NodoCopertinaSelezionata != null)
            {
                var copertinaByValigia = CopertineManager.GetCoordinatoValigia(NodoCopertinaSelezionata, CopertineManager.GetFormatoCopertina(FormatoLibro));
                if(copertinaByValigia != null) {
                    SelectedValigiaPro = ValigePro.FirstOrDefault(x => x.IDFormato == copertinaByValigia.Formato);
                    SelectedColoreValigiaPro = SelectedColoreCopertinaPro;
                    formSceltaCopertine.lbValigie.ScrollIntoView(SelectedValigiaPro);
                    ValigiaCoordinata = SelectedValigiaPro;
                    formSceltaCopertine.gridValigiaCoordinata.Visibility = System.Windows.Visibility.Visible;
                }
                    else
                {
                    formSceltaCopertine.gridValigiaCoordinata.Visibility = System.Windows.Visibility.Collapsed;
                }

            }
            else
            {
                formSceltaCopertine.gridValigiaCoordinata.Visibility = System.Windows.Visibility.Collapsed;
            }
            if(SelectedValigiaPro == null)
            {
                
                SelectedRiepilogo.Valigia = null;
            }
            formSceltaCopertine.btnAvantiScatola.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.btnAvantiValigia.Visibility = System.Windows.Visibility.Visible;
            formSceltaCopertine.btnAvantiCornice.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.btnAvanti.Visibility = System.Windows.Visibility.Collapsed;
            // Sets the attached Panel.ZIndex on the Avanti button to 100, so the panel draws it
            // above lower-index siblings.
            Panel.SetZIndex(formSceltaCopertine.btnAvantiValigia, 100);
        }

        /// <summary>
        /// Prepares the Cornici step. It loads Cornici without filters, shows only the Cornici
        /// grid, resets that panel and applies an optional default with its colour image. Both the
        /// price border and the button that goes on without a Cornice are always shown when it
        /// finishes.
        /// </summary>
        public void InitCornici(NodoValueFormatoInfo FormatoLibro, NodoValueFormatoInfo CorniceDefault, int ColoreDefault)
        {
            formSceltaCopertine.bordFoil.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.tbTitle.Text = "SCELTA CORNICI";
            this.FormatoLibro = FormatoLibro;

            // Replaces the list on every call, so a Cornici selection made earlier is not kept in
            // the new list.
            Cornici = CopertineManager.GetCorniciPro(FormatoLibro, "", "", TipoAccessorio.Cornici);

            formSceltaCopertine.gridEasy.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.gridProfessional.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.gridProfessionalValige.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.gridFiltriValige.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.gridProfessionalCornice.Visibility = System.Windows.Visibility.Visible;
            formSceltaCopertine.btnNoValigia.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.btnAvantiValigia.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.btnNoCornice.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.btnAvantiPro.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.bordPrezzo.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.btnNoScatola.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.btnAvantiScatola.Visibility = System.Windows.Visibility.Collapsed;

            ResetPannelloCornici();

            if (CorniceDefault != null)
            {
                SelectedCornice = Cornici.FirstOrDefault(x => x.IDFormato == CorniceDefault.Formato);
                formSceltaCopertine.lbValigie.ScrollIntoView(SelectedCornice);
                SelectedColoreCornicePro = CopertineManager.GetColoreCopertina(ColoreDefault);
                ShowColoreCorniciPro();
            }

            formSceltaCopertine.bordPrezzo.Visibility = System.Windows.Visibility.Visible;
            formSceltaCopertine.btnNoCornice.Visibility = System.Windows.Visibility.Visible;
            formSceltaCopertine.btnAvantiCornice.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Selects the stored ValigiaCoordinata and copies the current Copertina colour name onto
        /// the Valigia. ValigiaCoordinata must have been set by InitValige.
        /// </summary>
        public void GoToValigiaCoordinata()
        {
            SelectedValigiaPro = ValigePro.FirstOrDefault(x => x.IDFormato == ValigiaCoordinata.IDFormato);
            SelectedColoreValigiaPro = SelectedColoreCopertinaPro;
            formSceltaCopertine.lbValigie.ScrollIntoView(SelectedValigiaPro);
        }

        /// <summary>
        /// Reloads CopertinePro with the chosen Marca and Materiale names, or empty strings when
        /// none are chosen. The list is replaced even when it comes back empty.
        /// </summary>
        public void RefreshCopertine()
        {
            List<Filtro> marche;
            List<Filtro> materiali;
            String Marca = "";
            if (SelectedMarca != null)
            {
                Marca = SelectedMarca.Nome;
            }
            String Materiale = "";
            if (SelectedMateriale != null)
            {
                Materiale = SelectedMateriale.Nome;
            }
            String materialeCopertina = "";
            String vecchiaCopertina = "";
            CopertinePro = CopertineManager.GetCopertineValigePro(FormatoLibro, Marca, Materiale, TipoAccessorio.Copertine, out marche, out materiali, out materialeCopertina, out vecchiaCopertina);

            // An empty result with at least one filter shows a warning, clears both filters and
            // their list selections, and keeps the filter grid open so the user can choose again.
            // An empty result without filters simply hides the grid.
            if (CopertinePro.Count == 0)
            {
                if (Marca != "" || Materiale != "")
                {

                    MessageBox.Show("Per la categoria scelta non ci sono prodotti disponibili cambia categoria", "Attenzione", MessageBoxButton.OK, MessageBoxImage.Warning);

                    formSceltaCopertine.bordPrezzo.Visibility = Visibility.Collapsed;
                    SelectedMarca = null;
                    SelectedMateriale = null;
                    formSceltaCopertine.lbMateriale.SelectedIndex = -1;
                    formSceltaCopertine.lbMarche.SelectedIndex = -1;
                    formSceltaCopertine.gridFiltri.Visibility = Visibility.Visible;
                    formSceltaCopertine.imgBack.Visibility = Visibility.Collapsed;
                    // The Back image is hidden, and this fixed Tag value is left for the handlers
                    // that read it.
                    formSceltaCopertine.imgBack.Tag = "10";
                    return;
                }
            }

            formSceltaCopertine.gridFiltri.Visibility = System.Windows.Visibility.Collapsed;

        }

        /// <summary>
        /// Works like RefreshCopertine for ValigePro, using the same SelectedMarca and
        /// SelectedMateriale. There is no empty-result warning, and box duplicates are pruned after
        /// every reload.
        /// </summary>
        public void RefreshValige()
        {
            List<Filtro> marche;
            List<Filtro> materiali;
            String Marca = "";
            if (SelectedMarca != null)
            {
                Marca = SelectedMarca.Nome;
            }
            String Materiale = "";
            if (SelectedMateriale != null)
            {
                Materiale = SelectedMateriale.Nome;
            }
            String materialeCopertina = "";
            String vecchiaCopertina = "";
            ValigePro = CopertineManager.GetCopertineValigePro(FormatoLibro, Marca, Materiale, TipoAccessorio.Valige, out marche, out materiali,out materialeCopertina,out vecchiaCopertina);
            RemoveScatoleDoppie();
            formSceltaCopertine.gridFiltri.Visibility = System.Windows.Visibility.Collapsed;

        
        }

        /// <summary>
        /// Counts all Valige for a formato without touching any instance. The count is taken before
        /// any duplicate removal, so it can be higher than what InitValige later shows. A null list
        /// counts as 0.
        /// </summary>
        public static int GetValigeCount(NodoValueFormatoInfo FormatoLibro)
        {
            List<Filtro> marche;
            List<Filtro> materiali;
            String materialeCopertina = "";
            String vecchiaCopertina = "";
            var copertinePro = CopertineManager.GetCopertineValigePro(FormatoLibro, "", "", TipoAccessorio.Valige, out marche, out materiali,out materialeCopertina,out vecchiaCopertina);
            if (copertinePro != null)
            {
                return copertinePro.Count;
            }
            return 0;
        }

        /// <summary>
        /// Counts Cornici for a formato without filters, treating a null list as 0.
        /// </summary>
        public static int GetCorniceCount(NodoValueFormatoInfo FormatoLibro)
        {
            var copertinePro = CopertineManager.GetCorniciPro(FormatoLibro, "", "", TipoAccessorio.Cornici);
            if (copertinePro != null)
            {
                return copertinePro.Count;
            }
            return 0;
        } 

        /// <summary>
        /// Setting a non-null Easy entry reveals the Avanti button. Setting null, as ResetPannello
        /// does, only raises the event.
        /// </summary>
        public EasyCopertina SelectedCopertinaEasy
        {
            get
            {
                return selectedCopertinaEasy;
            }
            set
            {
                selectedCopertinaEasy = value;
                RaisePropertyChangedEvent("SelectedCopertinaEasy");
                if (selectedCopertinaEasy != null)
                {
                    AttivaPannelloEasy();
                }
            }
        }

        /// <summary>
        /// Starts as an empty Riepilogo, so every Selected* setter has a target before anything is
        /// assigned.
        /// </summary>
        Riepilogo selectedRiepilogo = new Riepilogo();
        public Riepilogo SelectedRiepilogo
        {
            get
            {
                return selectedRiepilogo;
            }
            set
            {
                selectedRiepilogo = value;
                RaisePropertyChangedEvent("SelectedRiepilogo");
            }
        }


        /// <summary>
        /// Only a non-null Copertina is copied into the summary. Clearing the selection leaves the
        /// summary's previous CopertinaPro in place, unlike the Valigia, Scatola and Cornice
        /// setters, which copy null as well.
        /// </summary>
        public AccessorioProfessionale SelectedCopertinaPro
        {
            get
            {
                return selectedCopertinaPro;
            }
            set
            {
                
                selectedCopertinaPro = value;
                RaisePropertyChangedEvent("SelectedCopertinaPro");
                if (selectedCopertinaPro != null)
                {
                    SelectedRiepilogo.CopertinaPro = selectedCopertinaPro;
                    RaisePropertyChangedEvent("SelectedRiepilogo");
                    AttivaPannelloPro();
                }
            }
        }

        /// <summary>
        /// Copies the value into the summary even when it is null, which drops a Valigia from the
        /// summary. Only a non-null value reveals the Valigia Avanti button.
        /// </summary>
        public AccessorioProfessionale SelectedValigiaPro
        {
            get
            {
                return selectedValigiaPro;
            }
            set
            {
                selectedValigiaPro = value;
                RaisePropertyChangedEvent("SelectedValigiaPro");
                if (SelectedRiepilogo != null)
                {
                    SelectedRiepilogo.Valigia = selectedValigiaPro;
                }
                RaisePropertyChangedEvent("SelectedRiepilogo");

                if (selectedValigiaPro != null)
                {
                    AttivaPannelloValigePro();
                }
            }
        }
        /// <summary>
        /// Copies even null into the summary, as ResetPannelloScatole does on purpose. A non-null
        /// box reveals the Scatole Avanti button.
        /// </summary>
        public AccessorioProfessionale SelectedScatolaPro
        {
            get
            {
                return selectedScatola;
            }
            set
            {
                selectedScatola = value;
                RaisePropertyChangedEvent("SelectedScatolaPro");
                if (SelectedRiepilogo != null)
                {
                    SelectedRiepilogo.Scatola = selectedScatola;
                }
                RaisePropertyChangedEvent("SelectedRiepilogo");
                if (selectedScatola != null)
                {
                    AttivaPannelloScatola();
                }
            }
        }

        /// <summary>
        /// Shares SelectedRiepilogo.Cornice with SelectedCorniceCompleta, so whichever is set last
        /// is what the summary holds.
        /// </summary>
        public AccessorioProfessionale SelectedCornice
        {
            get
            {
                return selectedCornice;
            }
            set
            {
                selectedCornice = value;
                RaisePropertyChangedEvent("SelectedCornice");
                if (SelectedRiepilogo != null)
                {
                    SelectedRiepilogo.Cornice = selectedCornice;
                }
                RaisePropertyChangedEvent("SelectedRiepilogo");

                if (selectedCornice != null)
                {
                    AttivaPannelloCornice();
                }
            }
        }

        public AccessorioProfessionale SelectedCorniceCompleta
        {
            get
            {
                return selectedCorniceCompleta;
            }
            set
            {
                selectedCorniceCompleta = value;
                RaisePropertyChangedEvent("SelectedCorniceCompleta");
                if (SelectedRiepilogo != null)
                {
                    SelectedRiepilogo.Cornice = selectedCorniceCompleta;
                }
                RaisePropertyChangedEvent("SelectedRiepilogo");

                if (selectedCorniceCompleta != null)
                {
                    AttivaPannelloCornice();
                }
            }
        }

        /// <summary>
        /// Unlike the other selections, Passepartout and Bordo are not copied into
        /// SelectedRiepilogo.
        /// </summary>
        public AccessorioProfessionale SelectedPassepartout
        {
            get
            {
                return selectedPassepartout;
            }
            set
            {
                selectedPassepartout = value;
                RaisePropertyChangedEvent("SelectedPassepartout");
            }
        }

        public AccessorioProfessionale SelectedBordo
        {
            get
            {
                return selectedBordo;
            }
            set
            {
                selectedBordo = value;
                RaisePropertyChangedEvent("SelectedBordo");
            }
        }

        /// <summary>
        /// Each Attiva* helper shows its step's Avanti button and hides that step's introductory
        /// panel. The matching Reset* helper does the opposite.
        /// </summary>
        private void AttivaPannelloEasy()
        {
            formSceltaCopertine.btnAvanti.Visibility = System.Windows.Visibility.Visible;
            formSceltaCopertine.grIniziale.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void AttivaPannelloPro()
        {
            formSceltaCopertine.btnAvantiPro.Visibility = System.Windows.Visibility.Visible;
            formSceltaCopertine.grInizialePro.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void AttivaPannelloValigePro()
        {
            formSceltaCopertine.btnAvantiValigia.Visibility = System.Windows.Visibility.Visible;
            formSceltaCopertine.grInizialeProValigia.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void AttivaPannelloScatola()
        {
            formSceltaCopertine.btnAvantiScatola.Visibility = System.Windows.Visibility.Visible;
            formSceltaCopertine.grInizialeProScatola.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// The only helper that tolerates a missing window, so SelectedCornice can be set on an
        /// instance from the parameterless constructor.
        /// </summary>
        private void AttivaPannelloCornice()
        {
            if (formSceltaCopertine == null) return;
            formSceltaCopertine.btnAvantiCornice.Visibility = System.Windows.Visibility.Visible;
            formSceltaCopertine.grInizialeCornice.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Nulling SelectedCopertinaEasy through its setter does not call AttivaPannelloEasy, so
        /// the Avanti button stays hidden.
        /// </summary>
        private void ResetPannello()
        {
            SelectedCopertinaEasy = null;
            SelectedCopertinaImage = null;
            formSceltaCopertine.btnAvanti.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.grIniziale.Visibility = System.Windows.Visibility.Visible;
        }

        private void ResetPannelloValige()
        {
            SelectedValigiaImage= null;
            formSceltaCopertine.btnAvantiValigia.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.grInizialeProValigia.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Unlike the other Reset* helpers, this one also clears the selection, and through it
        /// SelectedRiepilogo.Scatola.
        /// </summary>
        private void ResetPannelloScatole()
        {
            SelectedScatolaImage = null;
            SelectedScatolaPro = null;
            formSceltaCopertine.btnAvantiScatola.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.grInizialeProScatola.Visibility = System.Windows.Visibility.Visible;
        }

        private void ResetPannelloCornici()
        {
            SelectedCorniceImage = null;
            formSceltaCopertine.btnAvantiCornice.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.grInizialeCornice.Visibility = System.Windows.Visibility.Visible;
        }

        private EasyCopertina selectedCopertinaEasy = null;
        private AccessorioProfessionale selectedCopertinaPro = null;
        private AccessorioProfessionale selectedValigiaPro = null;
        private AccessorioProfessionale selectedScatola = null;
        private AccessorioProfessionale selectedCornice = null;

        private AccessorioProfessionale selectedCorniceCompleta = null;

        private AccessorioProfessionale selectedPassepartout = null;

        private AccessorioProfessionale selectedBordo = null;

        private FileDownloadInfo selectedCopertinaImage = null;
        public FileDownloadInfo SelectedCopertinaImage
        {
            get
            {
                return selectedCopertinaImage;
            }
            set
            {
                selectedCopertinaImage = value;
                RaisePropertyChangedEvent("SelectedCopertinaImage");
            }
        }

        private FileDownloadInfo maskCopertinaImage = null;
        public FileDownloadInfo MaskCopertinaImage
        {
            get
            {
                return maskCopertinaImage;
            }
            set
            {
                maskCopertinaImage = value;
                RaisePropertyChangedEvent("MaskCopertinaImage");
            }
        }


        private FileDownloadInfo toZoomImage = null;
        public FileDownloadInfo ToZoomImage
        {
            get
            {
                return toZoomImage;
            }
            set
            {
                toZoomImage = value;
                RaisePropertyChangedEvent("ToZoomImage");
            }
        }

        private FileDownloadInfo selectedValigiaImage = null;
        public FileDownloadInfo SelectedValigiaImage
        {
            get
            {
                return selectedValigiaImage;
            }
            set
            {
                selectedValigiaImage = value;
                RaisePropertyChangedEvent("SelectedValigiaImage");

            }
        }

        private FileDownloadInfo selectedScatolaImage = null;
        public FileDownloadInfo SelectedScatolaImage
        {
            get
            {
                return selectedScatolaImage;
            }
            set
            {
                selectedScatolaImage = value;
                RaisePropertyChangedEvent("SelectedScatolaImage");
            }
        }

        private FileDownloadInfo selectedCorniceImage = null;
        public FileDownloadInfo SelectedCorniceImage
        {
            get
            {
                return selectedCorniceImage;
            }
            set
            {
                selectedCorniceImage = value;
                RaisePropertyChangedEvent("SelectedCorniceImage");
            }
        }

        /// <summary>
        /// Resolves the easy formato into CopertinaSelezionata and its grandparent node, then looks
        /// up the image for the chosen colour. It returns false when nothing is chosen or no image
        /// exists. IDFormatoCopertineEasy must resolve to a node with two parent levels.
        /// </summary>
        internal bool ShowImmagineCopertinaEasy()
        {
            if (SelectedCopertinaEasy == null) return false;
            CopertinaSelezionata = CopertineManager.GetCopertina(IDFormatoCopertineEasy);
            // The grandparent node is kept because colour, image and matching-Valigia lookups
            // elsewhere in this class read NodoCopertinaSelezionata.
            NodoCopertinaSelezionata = (Nodo)CopertinaSelezionata.Parent.Parent;
            var img = CopertineManager.GetImmagineCopertina(SelectedCopertinaEasy.IDColore, NodoCopertinaSelezionata);
            if (img != null)
            {
                SelectedCopertinaImage = img.Image;
            }
            else
            {
                SelectedCopertinaImage = null;
                return false;
            }
            // The price appears only above zero and is formatted in Italian currency. For example,
            // 12.5 becomes "Prezzo: 12,50 €". At zero the border keeps whatever visibility it had.
            if (CopertinaSelezionata.Prezzo > 0)
            {
                formSceltaCopertine.bordPrezzoEasy.Visibility = System.Windows.Visibility.Visible;
                formSceltaCopertine.tbPrezzoEasy.Text = string.Format(new CultureInfo("it-IT"), "Prezzo: {0:C}", CopertinaSelezionata.Prezzo);
            }
            return true;
        }

        /// <summary>
        /// Applies the chosen colour name. It stores its numeric id, resolves the Copertina node if
        /// not already done, loads the colour list when it is missing or empty, and shows the
        /// colour image or the no-image text. On foil formati it also fills the text lines from the
        /// colour's foil set.
        /// </summary>
        internal void ShowColoreCopertinaPro()
        {
            if (String.IsNullOrEmpty(SelectedColoreCopertinaPro)) return;
            SelectedIDColoreCopertinaPro = CopertineManager.GetColoreCopertina(SelectedColoreCopertinaPro);
            // Resolves the node only when no formato was resolved before, for example when a
            // default is applied before any ShowImmagineCopertinaPro call.
            if (CopertinaSelezionata == null && SelectedCopertinaPro != null)
            {
                CopertinaSelezionata = CopertineManager.GetCopertina(SelectedCopertinaPro.IDFormato);
                NodoCopertinaSelezionata = (Nodo)CopertinaSelezionata.Parent.Parent;
            }

            if (ColoriCopertinePro == null)
            {
                ColoriCopertinePro = CopertineManager.GetColoriAccessorio(NodoCopertinaSelezionata);
            }
            if (ColoriCopertinePro.Count == 0)
            {
                ColoriCopertinePro = CopertineManager.GetColoriAccessorio(NodoCopertinaSelezionata);
            }

            // A missing image shows the no-image text instead of an empty frame. Either way, the
            // Avanti button is shown, because a colour has been chosen.
            var img = CopertineManager.GetImmagineColore(SelectedColoreCopertinaPro, NodoCopertinaSelezionata);
            if (img != null)
            {
                SelectedCopertinaImage = img.Image;
                formSceltaCopertine.tbImgCopNonPresente.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                SelectedCopertinaImage = null;
                formSceltaCopertine.tbImgCopNonPresente.Visibility = System.Windows.Visibility.Visible;
            }
            formSceltaCopertine.btnAvantiPro.Visibility = System.Windows.Visibility.Visible;
            formSceltaCopertine.bordFoil.Visibility = System.Windows.Visibility.Collapsed;
            // The foil border starts hidden and is shown only for a non-zero isFoil with a foil
            // set for this colour. Each of up to three lines appears only if its Riga node exists,
            // and each must be a NodoValueString.
            if (CopertineManager.isFoil > 0)
            {
                var setFoil = CopertineManager.GetNodoSetFoil(SelectedColoreCopertinaPro, NodoCopertinaSelezionata);
                if (setFoil != null)
                {
                    formSceltaCopertine.bordFoil.Visibility = System.Windows.Visibility.Visible;
                    formSceltaCopertine.bordFoil.Tag = CopertineManager.isFoil;
                    var childFoil = setFoil.Nodes.FindChildByName("Riga1");
                    formSceltaCopertine.stFoil1.Visibility = Visibility.Collapsed;
                    formSceltaCopertine.stFoil2.Visibility = Visibility.Collapsed;
                    formSceltaCopertine.stFoil3.Visibility = Visibility.Collapsed;
                    if (childFoil != null)
                    {
                        formSceltaCopertine.stFoil1.Visibility = Visibility.Visible;
                        formSceltaCopertine.foilRiga1.Text = ((NodoValueString)childFoil).Valore;
                    }
                    childFoil = setFoil.Nodes.FindChildByName("Riga2");
                    if (childFoil != null)
                    {
                        formSceltaCopertine.stFoil2.Visibility = Visibility.Visible;
                        formSceltaCopertine.foilRiga2.Text = ((NodoValueString)childFoil).Valore;
                    }
                    childFoil = setFoil.Nodes.FindChildByName("Riga3");
                    if (childFoil != null)
                    {
                        formSceltaCopertine.stFoil3.Visibility = Visibility.Visible;
                        formSceltaCopertine.foilRiga3.Text = ((NodoValueString)childFoil).Valore;
                    }
                    LoadFontFoil();
                }
            }

        }

        /// <summary>
        /// Restores a saved dedication text. It first rebuilds the foil panel exactly as
        /// ShowColoreCopertinaPro does, then deserializes the script and copies its font and three
        /// trimmed lines into the foil editor. A null Dedica leaves the editor as it was.
        /// </summary>
        public void TraduciScriptDedica(string ScriptDedica)
        {
            formSceltaCopertine.bordFoil.Visibility = System.Windows.Visibility.Collapsed;
            if (CopertineManager.isFoil > 0)
            {
                var setFoil = CopertineManager.GetNodoSetFoil(SelectedColoreCopertinaPro, NodoCopertinaSelezionata);
                if (setFoil != null)
                {
                    formSceltaCopertine.bordFoil.Visibility = System.Windows.Visibility.Visible;
                    formSceltaCopertine.bordFoil.Tag = CopertineManager.isFoil;
                    var childFoil = setFoil.Nodes.FindChildByName("Riga1");
                    formSceltaCopertine.stFoil1.Visibility = Visibility.Collapsed;
                    formSceltaCopertine.stFoil2.Visibility = Visibility.Collapsed;
                    formSceltaCopertine.stFoil3.Visibility = Visibility.Collapsed;
                    if (childFoil != null)
                    {
                        formSceltaCopertine.stFoil1.Visibility = Visibility.Visible;
                        formSceltaCopertine.foilRiga1.Text = ((NodoValueString)childFoil).Valore;
                    }
                    childFoil = setFoil.Nodes.FindChildByName("Riga2");
                    if (childFoil != null)
                    {
                        formSceltaCopertine.stFoil2.Visibility = Visibility.Visible;
                        formSceltaCopertine.foilRiga2.Text = ((NodoValueString)childFoil).Valore;
                    }
                    childFoil = setFoil.Nodes.FindChildByName("Riga3");
                    if (childFoil != null)
                    {
                        formSceltaCopertine.stFoil3.Visibility = Visibility.Visible;
                        formSceltaCopertine.foilRiga3.Text = ((NodoValueString)childFoil).Valore;
                    }
                    LoadFontFoil();
                }
            }
            var dedica = Dedica.Deserialize(ScriptDedica);
            if (dedica != null)
            {
                // Finds the saved font by case-insensitive name. Combo items are built by
                // LoadFontFoil in the same order as Utility.FontFoilEmbedded, so the selected
                // index also picks the matching FontFamily.
                for (int i = 0; i < formSceltaCopertine.cmbFontFoil.Items.Count; i++)
                {
                    if (formSceltaCopertine.cmbFontFoil.Items[i].ToString().ToLower() == dedica.Font.ToLower())
                    {
                        formSceltaCopertine.cmbFontFoil.SelectedIndex = i;
                        break;
                    }
                }
                formSceltaCopertine.rFoil1.Text = dedica.Riga1.Trim();
                formSceltaCopertine.rFoil2.Text = dedica.Riga2.Trim();
                formSceltaCopertine.rFoil3.Text = dedica.Riga3.Trim();
                formSceltaCopertine.rFoil1.FontFamily = formSceltaCopertine.rFoil2.FontFamily = formSceltaCopertine.rFoil3.FontFamily = Utility.FontFoilEmbedded[formSceltaCopertine.cmbFontFoil.SelectedIndex];
            }
        }

        /// <summary>
        /// Fills the font combo only once per Copertine step and only for foil formati.
        /// InitCopertine clears the items, so the next foil step fills them again. All three text
        /// lines start in the first font.
        /// </summary>
        public void LoadFontFoil()
        {
            if (CopertineManager.isFoil == 0)
                return;
            if (formSceltaCopertine.cmbFontFoil.Items.Count == 0)
            {
                foreach (var item in Utility.FontFoilEmbedded)
                {
                    // Keeps the text after the first '#', so a source such as "./Fonts/#Alpha" is
                    // listed as "Alpha". A font with no '#' would throw IndexOutOfRangeException.
                    formSceltaCopertine.cmbFontFoil.Items.Add(item.ToString().Split('#')[1]);
                }
                formSceltaCopertine.rFoil1.FontFamily = Utility.FontFoilEmbedded[0];
                formSceltaCopertine.rFoil2.FontFamily = Utility.FontFoilEmbedded[0];
                formSceltaCopertine.rFoil3.FontFamily = Utility.FontFoilEmbedded[0];
            }
        }

        /// <summary>
        /// Stores the Cornice colour id and shows its image from NodoCorniceSelezionata, which
        /// ShowImmagineCornice sets. An empty colour name does nothing.
        /// </summary>
        internal void ShowColoreCorniciPro()
        {
            if (String.IsNullOrEmpty(SelectedColoreCornicePro)) return;
            SelectedIDColoreCornice = CopertineManager.GetColoreCopertina(SelectedColoreCornicePro);

            var img = CopertineManager.GetImmagineColore(SelectedColoreCornicePro, NodoCorniceSelezionata);
            if (img != null)
            {
                SelectedCorniceImage = img.Image;
                formSceltaCopertine.tbImgCorniceNonPresente.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                SelectedCorniceImage = null;
                formSceltaCopertine.tbImgCorniceNonPresente.Visibility = System.Windows.Visibility.Visible;
            }
            formSceltaCopertine.btnAvantiCornice.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Stores the Valigia colour id. If that id is 0, the colour name is emptied before the
        /// image lookup, so the stored colour and the image stay consistent. The Avanti button is
        /// shown either way.
        /// </summary>
        internal void ShowColoreValigiaPro()
        {
            if (String.IsNullOrEmpty(SelectedColoreValigiaPro)) return;
            SelectedIDColoreValigiaPro = CopertineManager.GetColoreValigia(SelectedColoreValigiaPro);
            if (SelectedIDColoreValigiaPro == 0) { SelectedColoreValigiaPro = ""; }

            var img = CopertineManager.GetImmagineColore(SelectedColoreValigiaPro, NodoValigiaSelezionata);
            if (img != null)
            {
                SelectedValigiaImage = img.Image;               
                formSceltaCopertine.tbImgValigiaNonPresente.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                SelectedValigiaImage = null;
                formSceltaCopertine.tbImgValigiaNonPresente.Visibility = System.Windows.Visibility.Visible;
            }
            formSceltaCopertine.btnAvantiValigia.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Runs when a new Copertina is chosen. It clears the image and the colour choice, resolves
        /// the formato and its grandparent node, then loads the plain image, colour list, material,
        /// delivery time and price. It throws if the formato has no node two levels up.
        /// </summary>
        internal void ShowImmagineCopertinaPro()
        {
            SelectedCopertinaImage = null;
            if (SelectedCopertinaPro == null) return;
            // Clearing the colour here makes IsSelectedCopertinaPro ask for a new colour whenever
            // the new Copertina offers colours.
            SelectedColoreCopertinaPro = "";
            SelectedIDColoreCopertinaPro = 0;
            CopertinaSelezionata = CopertineManager.GetCopertina(SelectedCopertinaPro.IDFormato);
            NodoCopertinaSelezionata = (Nodo)CopertinaSelezionata.Parent.Parent;
            // Colour id 0 asks for the image without a colour. If there is none, the zoom panel is
            // hidden, but the no-image text stays collapsed.
            var img = CopertineManager.GetImmagineCopertina(0, CopertinaSelezionata);
            if (img != null)
            {
                formSceltaCopertine.tbImgCopNonPresente.Visibility = System.Windows.Visibility.Collapsed;
                formSceltaCopertine.panZoomCopertina.Visibility = System.Windows.Visibility.Visible;
                SelectedCopertinaImage = img.Image;
            }
            else
            {
                formSceltaCopertine.tbImgCopNonPresente.Visibility = System.Windows.Visibility.Collapsed;
                formSceltaCopertine.panZoomCopertina.Visibility = System.Windows.Visibility.Collapsed;
                SelectedCopertinaImage = null;
            }
            // Replaced on every new Copertina. A non-empty list shows the colour border, while
            // Hidden keeps its layout space when there are no colours.
            ColoriCopertinePro = CopertineManager.GetColoriAccessorio(NodoCopertinaSelezionata);
            MaterialeCopertina = CopertineManager.GetMateriale(NodoCopertinaSelezionata);
            formSceltaCopertine.tbTempoEvasione.Text = CopertineManager.GetGiorniEvasione(NodoCopertinaSelezionata);
            if (formSceltaCopertine.tbTempoEvasione.Text == "")
            {
                formSceltaCopertine.panTempoEvasione.Visibility = Visibility.Collapsed;
            }
            else
            {
                formSceltaCopertine.panTempoEvasione.Visibility = Visibility.Visible;
            }
            if (ColoriCopertinePro.Count > 0)
            {
                formSceltaCopertine.bordCopertineColore.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                formSceltaCopertine.bordCopertineColore.Visibility = System.Windows.Visibility.Hidden;
            }
            // The price border is kept hidden while the filter grid is open, as InitCopertine also
            // does.
            if (formSceltaCopertine.gridFiltri.Visibility != Visibility.Visible)
            {
                formSceltaCopertine.bordPrezzo.Visibility = System.Windows.Visibility.Visible;
            }
            formSceltaCopertine.btnAvantiPro.Visibility = System.Windows.Visibility.Visible;


            // A zero price reads "Incluso". Any other price is formatted with it-IT currency, for
            // example 30 becomes "Prezzo: 30,00 €".
            if (CopertinaSelezionata.Prezzo == 0)
            {
                formSceltaCopertine.tbPrezzo.Text = "Incluso";
            }
            else
            {
                formSceltaCopertine.tbPrezzo.Text = string.Format(new CultureInfo("it-IT"), "Prezzo: {0:C}", CopertinaSelezionata.Prezzo);
            }
            formSceltaCopertine.btnAvantiPro.Visibility = System.Windows.Visibility.Visible;
        }

        internal bool ShowMaskCopertinaPro(NodoValueFormatoInfo idFormato)
        {
            return true;
        }


        /// <summary>
        /// Works like ShowImmagineCopertinaPro for the Valigia. It clears the colour, resolves
        /// ValigiaSelezionata and its grandparent node, shows the plain image or the no-image text,
        /// loads the colours that IsSelectedValigiaPro depends on, and fills the price text.
        /// </summary>
        internal void ShowImmagineValigiaPro()
        {

            if (SelectedValigiaPro == null) return;
            SelectedColoreValigiaPro = "";
            SelectedIDColoreValigiaPro = 0;
            ValigiaSelezionata = CopertineManager.GetCopertina(SelectedValigiaPro.IDFormato);
            NodoValigiaSelezionata = (Nodo)ValigiaSelezionata.Parent.Parent;
            var img = CopertineManager.GetImmagineValigia(0, NodoValigiaSelezionata);
            if (img != null)
            {
                formSceltaCopertine.tbImgValigiaNonPresente.Visibility = System.Windows.Visibility.Collapsed;
                formSceltaCopertine.panZoomValigia.Visibility = System.Windows.Visibility.Visible;
                SelectedValigiaImage = img.Image;
            }
            else
            {
                formSceltaCopertine.tbImgValigiaNonPresente.Visibility = Visibility.Visible;
                formSceltaCopertine.panZoomValigia.Visibility = System.Windows.Visibility.Collapsed;
                SelectedValigiaImage = null;
            }
            ColoriValigiePro = CopertineManager.GetColoriAccessorio(NodoValigiaSelezionata);
            if (ColoriValigiePro.Count > 0)
            {
                formSceltaCopertine.bordValigeColore.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                formSceltaCopertine.bordValigeColore.Visibility = System.Windows.Visibility.Collapsed;
            }
            formSceltaCopertine.btnAvantiValigia.Visibility = System.Windows.Visibility.Visible;
            if (ValigiaSelezionata.Prezzo == 0)
            {
                formSceltaCopertine.tbPrezzoValigia.Text = "Incluso";
            }
            else
            {
                formSceltaCopertine.tbPrezzoValigia.Text = string.Format(new CultureInfo("it-IT"), "Prezzo: {0:C}", ValigiaSelezionata.Prezzo);
            }
            formSceltaCopertine.btnAvantiValigia.Visibility = System.Windows.Visibility.Visible;
        }


        /// <summary>
        /// Resolves the box through App.Listino rather than CopertineManager, and keeps only the
        /// direct parent as NodoScatolaSelezionata. The colour border is always hidden, and the
        /// price is shown as with the other steps.
        /// </summary>
        internal void ShowImmagineScatolaPro()
        {
            if (SelectedScatolaPro == null) return;
            SelectedColoreScatolaPro = "";
            SelectedIDColoreScatollaPro = 0;
            formSceltaCopertine.bordPrezzo.Visibility = System.Windows.Visibility.Visible;
            ScatolaSelezionata = App.Listino.GetNodoByFormato(SelectedScatolaPro.IDFormato);
            NodoScatolaSelezionata = (Nodo)ScatolaSelezionata.Parent;

            var img = CopertineManager.GetImmagineScatola(0, ScatolaSelezionata);

            if (img != null)
            {
                formSceltaCopertine.tbImgScatolaNonPresente.Visibility = System.Windows.Visibility.Collapsed;
                formSceltaCopertine.panZoomScatola.Visibility = System.Windows.Visibility.Visible;
                SelectedScatolaImage = img.Image;
            }
            else
            {
                formSceltaCopertine.tbImgScatolaNonPresente.Visibility = System.Windows.Visibility.Visible;
                formSceltaCopertine.panZoomScatola.Visibility = System.Windows.Visibility.Collapsed;
                SelectedScatolaImage = null;
            }
            formSceltaCopertine.bordScatoleColore.Visibility = System.Windows.Visibility.Collapsed;
            formSceltaCopertine.btnAvantiScatola.Visibility = System.Windows.Visibility.Visible;

            if (ScatolaSelezionata.Prezzo == 0)
            {
                formSceltaCopertine.tbPrezzoScatola.Text = "Incluso";
            }
            else
            {
                formSceltaCopertine.tbPrezzoScatola.Text = string.Format(new CultureInfo("it-IT"), "Prezzo: {0:C}", ScatolaSelezionata.Prezzo);
            }


            formSceltaCopertine.btnAvantiScatola.Visibility = System.Windows.Visibility.Visible;
        }


        /// <summary>
        /// Resolves the Cornice formato and its grandparent node, which ShowColoreCorniciPro needs
        /// later, then shows the plain image and loads the colour list. It does nothing without a
        /// selected Cornice.
        /// </summary>
        internal void ShowImmagineCornice()
        {
            if (SelectedCornice == null) return;
            CorniceSelezionata = CopertineManager.GetCopertina(SelectedCornice.IDFormato);
            NodoCorniceSelezionata = (Nodo)CorniceSelezionata.Parent.Parent;
            var img = CopertineManager.GetImmagineCornice(CorniceSelezionata, 0);
            if (img != null)
            {
                formSceltaCopertine.tbImgCorniceNonPresente.Visibility = System.Windows.Visibility.Collapsed;
                SelectedCorniceImage = img.Image;
            }
            else
            {
                formSceltaCopertine.tbImgCorniceNonPresente.Visibility = Visibility.Visible;
                SelectedCorniceImage = null;
            }
            ColoriCorniciPro = CopertineManager.GetColoriAccessorio(NodoCorniceSelezionata);
            formSceltaCopertine.btnAvantiCornice.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Reports three states. Without any formato it is NonSelezionataCopertina. If the formato
        /// offers colours and none is stored, it is NonSelezionatoColore; otherwise it is
        /// Selezionata. A null or empty colour list never asks for a colour, so
        /// AssegnaCopertinaSoloBlocco's cleared list counts as complete.
        /// </summary>
        public CopertinaProSelection IsSelectedCopertinaPro
        {
            get
            {
                if (CopertinaPersSelezionata == null && CopertinaSelezionata == null) return CopertinaProSelection.NonSelezionataCopertina;
                if (ColoriCopertinePro != null && ColoriCopertinePro.Count > 0)
                {
                    if (SelectedIDColoreCopertinaPro == 0)
                    {
                        return CopertinaProSelection.NonSelezionatoColore;
                    }
                }
                return CopertinaProSelection.Selezionata;
            }
        }

        /// <summary>
        /// In this class ValigiaSelezionata and ColoriValigiePro are assigned together in
        /// ShowImmagineValigiaPro. The Count read below relies on that order, because a null colour
        /// list would throw.
        /// </summary>
        public CopertinaProSelection IsSelectedValigiaPro
        {
            get
            {
                if (ValigiaSelezionata == null) return CopertinaProSelection.NonSelezionataCopertina;
                if (ColoriValigiePro.Count > 0)
                {
                    if (SelectedIDColoreValigiaPro == 0)
                    {
                        return CopertinaProSelection.NonSelezionatoColore;
                    }
                }
                return CopertinaProSelection.Selezionata;
            }
        }


        /// <summary>
        /// Only checks that a formato was resolved. The Cornice colour is never required.
        /// </summary>
        public CopertinaProSelection IsSelectedCornice
        {
            get
            {
                if (CorniceSelezionata == null) return CopertinaProSelection.NonSelezionataCopertina;
                return CopertinaProSelection.Selezionata;
            }
        }
        public int SelectedIDColoreCornice { get; set; }
        private string selectedColoreCornicePro = null;
        public string SelectedColoreCornicePro
        {
            get
            {
                return selectedColoreCornicePro;
            }
            set
            {
                selectedColoreCornicePro = value;
                RaisePropertyChangedEvent("SelectedColoreCornicePro");
            }
        }
        public int SelectedIDColoreCopertinaPro { get; set; }
        private string selectedColoreCopertinaPro = null;
        /// <summary>
        /// Reading the value also cuts off any " con dedica " suffix and stores the shortened name
        /// without raising an event. For example, "Blu con dedica X" is returned, and kept, as
        /// "Blu".
        /// </summary>
        public string SelectedColoreCopertinaPro
        {
            get { 
                if(!String.IsNullOrEmpty(selectedColoreCopertinaPro)){
                    if (selectedColoreCopertinaPro.Contains(" con dedica ")) {
                        selectedColoreCopertinaPro = selectedColoreCopertinaPro.Substring(0, selectedColoreCopertinaPro.IndexOf(" con dedica "));
                    }
                    
                }
                return selectedColoreCopertinaPro; 
            }
            set
            {
                selectedColoreCopertinaPro = value;
                RaisePropertyChangedEvent("SelectedColoreCopertinaPro");
            }
        }

        public int SelectedIDColoreScatollaPro { get; set; }
        private string selectedColoreScatolaPro = null;
        public string SelectedColoreScatolaPro
        {
            get
            {
                return selectedColoreScatolaPro;
            }
            set
            {
                selectedColoreScatolaPro = value;
                RaisePropertyChangedEvent("SelectedColoreValigiaPro");
            }
        }


        public int SelectedIDColoreValigiaPro { get; set; }
        private string selectedColoreValigiaPro = null;
        public string SelectedColoreValigiaPro
        {
            get
            {
                return selectedColoreValigiaPro;
            }
            set
            {
                selectedColoreValigiaPro = value;
                RaisePropertyChangedEvent("SelectedColoreValigiaPro");
            }
        }
        private List<String> coloriCopertinePro;
        public List<String> ColoriCopertinePro
        {
            get
            {
                return coloriCopertinePro;
            }
            set
            {
                coloriCopertinePro = value;
                RaisePropertyChangedEvent("ColoriCopertinePro");
            }
        }

        private List<String> coloriCorniciPro;
        public List<String> ColoriCorniciPro
        {
            get
            {
                return coloriCorniciPro;
            }
            set
            {
                coloriCorniciPro = value;
                RaisePropertyChangedEvent("ColoriCorniciPro");
            }
        }

        private List<String> coloriValigiePro;
        public List<String> ColoriValigiePro
        {
            get
            {
                return coloriValigiePro;
            }
            set
            {
                coloriValigiePro = value;
                RaisePropertyChangedEvent("ColoriValigiePro");
            }
        }

        private List<String> coloriScatolePro;
        public List<String> ColoriScatolePro
        {
            get
            {
                return coloriScatolePro;
            }
            set
            {
                coloriScatolePro = value;
                RaisePropertyChangedEvent("ColoriScatolePro");
            }
        }

        public CopertinaPersonalizzata CopertinaPersSelezionata { get; set; }

        /// <summary>
        /// Catalogue nodes resolved by the ShowImmagine* methods. The Nodo* properties hold the
        /// parent used for colour, image and foil lookups. They are public and are not reset
        /// between steps.
        /// </summary>
        public NodoValueFormatoInfo CopertinaSelezionata { get; set; }

        public CalroBex.Nodo NodoCopertinaSelezionata { get; set; }

        public NodoValueFormatoInfo ValigiaSelezionata { get; set; }
        
        public CalroBex.Nodo NodoValigiaSelezionata { get; set; }

        public NodoValueFormatoInfo CorniceSelezionata { get; set; }

        public CalroBex.Nodo NodoCorniceSelezionata { get; set; }

        public NodoValueFormatoInfo ScatolaSelezionata { get; set; }

        public CalroBex.Nodo NodoScatolaSelezionata { get; set; }

        public Iniziali InizialiSelezionate { get; set; }

        public Iniziali InizialiScatolaSelezionate { get; set; }

        public Dedica DedicaSelezionata { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing until a view subscribes. The property name passed in must match the bound
        /// property exactly, or the view won't refresh.
        /// </summary>
        public void RaisePropertyChangedEvent(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Each Zoom* method shows the zoom grid and copies the current image into ToZoomImage,
        /// only when an image exists. Otherwise the grid stays as it was.
        /// </summary>
        internal void ZoomCopertinaImage()
        {
            if (SelectedCopertinaImage != null)
            {
                formSceltaCopertine.gridZoom.Visibility = Visibility.Visible;
                ToZoomImage = SelectedCopertinaImage;
            }
        }

        internal void ZoomValigiaImage()
        {
            if (SelectedValigiaImage != null)
            {
                formSceltaCopertine.gridZoom.Visibility = Visibility.Visible;
                ToZoomImage = SelectedValigiaImage;
            }
        }

        internal void ZoomScatolaImage()
        {
            if (SelectedScatolaImage != null)
            {
                formSceltaCopertine.gridZoom.Visibility = Visibility.Visible;
                ToZoomImage = SelectedScatolaImage;
            }
        }
    }

}
