/*
 * Holds the user's choices for a keepsake book cover in WPF: the cover material with separate
 * front and back colours, the spine material and colour, a clipart with its text colour, and the
 * fonts for cover text. CaricaListaMateriali fills the material, spine and clipart lists for a
 * book format from App.Listino and App.ListinoGrafiche, and preselects the first entry of each.
 * Choosing a material builds new colour objects for that choice. The Set methods then look up a
 * saved choice by name. PrezzoTotale adds up the two chosen material prices, and IsCompleted
 * checks that every required choice is present.
 */
using CalroBex;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace TorvoLin.ViewModel
{
    public class CopertineRicordi_ViewModel : Base_ViewModel
    {
        private DorsoIEN selectedMaterialeDorso;

        /// <summary>
        /// Selected spine material from MaterialiDorsi. Setting it rebuilds Dorso and preselects
        /// that spine's first colour.
        /// </summary>
        public DorsoIEN SelectedMaterialeDorso
        {
            get { return selectedMaterialeDorso; }
            set
            {
                selectedMaterialeDorso = value;
                if (selectedMaterialeDorso != null)
                {
                    // Builds a new DorsoIEN and new OggettoIEN colours instead of reusing the
                    // catalogue entry, so the IsSelect flags set on these colours belong only to
                    // this view model's copy. Prezzo is not carried over, and PrezzoTotale reads
                    // the price from the catalogue entry instead. When value is null, this block
                    // is skipped and the previous copy and its selected colour stay as they were.
                    dorso = new DorsoIEN() { Image = selectedMaterialeDorso.Image, Marca = selectedMaterialeDorso.Marca, Materia = selectedMaterialeDorso.Materia, CodiceListino = selectedMaterialeDorso.CodiceListino, Nome = selectedMaterialeDorso.Nome, NomeCommerciale = selectedMaterialeDorso.NomeCommerciale, InsertoNonDisponibileFormati= selectedMaterialeDorso.InsertoNonDisponibileFormati };
                    foreach (OggettoIEN colore in selectedMaterialeDorso.Colori)
                        dorso.Colori.Add(new OggettoIEN() { Image = colore.Image, Preview = colore.Preview, Nome = colore.Nome, NomeCommerciale = colore.NomeCommerciale });
                    if (dorso.Colori.Count >= 1)
                    {
                        SelectedDorso = dorso.Colori[0];
                        SelectedDorso.IsSelect = true;
                    }
                    else
                        SelectedDorso = null;
                }
                NotifyPropertyChanged("SelectedMaterialeDorso");
                // The backing field was written directly, so the change for Dorso is raised here
                // by hand.
                NotifyPropertyChanged("Dorso");
                NotifyPropertyChanged("IsSelect");
                NotifyPropertyChanged("Preview");
                // A new spine material changes the total, so bindings on PrezzoTotale are told to
                // refresh.
                AggiornaPrezzo();
            }
        }

        private OggettoIEN selectedMaterialeCopertina;

        /// <summary>
        /// Selected cover material. Setting it rebuilds the front and back colour sets and
        /// preselects their first colours. A null value leaves both previous copies in place.
        /// </summary>
        public OggettoIEN SelectedMaterialeCopertina
        {
            get { return selectedMaterialeCopertina; }
            set
            {
                selectedMaterialeCopertina = value;
                if (selectedMaterialeCopertina != null)
                {
                    // Front and back get two separate copies with separate colour objects, so each
                    // side keeps its own selected colour and IsSelect state.
                    copertinaFronte = new OggettoIEN() { Image = selectedMaterialeCopertina.Image, Marca = selectedMaterialeCopertina.Marca, Nome = selectedMaterialeCopertina.Nome, NomeCommerciale = selectedMaterialeCopertina.NomeCommerciale, CodiceListino = selectedMaterialeCopertina.CodiceListino, Prezzo = selectedMaterialeCopertina.Prezzo };
                    copertinaRetro = new OggettoIEN() { Image = selectedMaterialeCopertina.Image, Marca = selectedMaterialeCopertina.Marca, Nome = selectedMaterialeCopertina.Nome, CodiceListino = selectedMaterialeCopertina.CodiceListino, NomeCommerciale= selectedMaterialeCopertina.NomeCommerciale, Prezzo = selectedMaterialeCopertina.Prezzo };
                    foreach (OggettoIEN colore in selectedMaterialeCopertina.Colori)
                    {
                        copertinaFronte.Colori.Add(new OggettoIEN() { Image = colore.Image, Preview = colore.Preview, Nome = colore.Nome, NomeCommerciale = colore.NomeCommerciale });
                        copertinaRetro.Colori.Add(new OggettoIEN() { Image = colore.Image, Preview = colore.Preview, Nome = colore.Nome, NomeCommerciale = colore.NomeCommerciale });
                    }
                    // The first colour of each side is preselected, so a material change never
                    // leaves a side with a colour from the previous material. With no colours, the
                    // side has no colour selected.
                    if (copertinaFronte.Colori.Count >= 1)
                    {
                        SelectedCopertinaFronte = copertinaFronte.Colori[0];
                        SelectedCopertinaFronte.IsSelect = true;
                    }
                    else
                        SelectedCopertinaFronte = null;
                    if (copertinaRetro.Colori.Count >= 1)
                    {
                        SelectedCopertinaRetro = copertinaRetro.Colori[0];
                        SelectedCopertinaRetro.IsSelect = true;
                    }
                    else
                        SelectedCopertinaRetro = null;
                }
                NotifyPropertyChanged("SelectedMaterialeCopertina");
                NotifyPropertyChanged("CopertinaFronte");
                NotifyPropertyChanged("CopertinaRetro");
                NotifyPropertyChanged("IsSelect");
                NotifyPropertyChanged("IsSelect");
                NotifyPropertyChanged("Preview");
                NotifyPropertyChanged("Preview");
                AggiornaPrezzo();
            }
        }

        /// <summary>
        /// Font families for cover text, filled once in the constructor. The getter always returns
        /// the same collection instance.
        /// </summary>
        public ObservableCollection<FontFamily> FontsCopertine
        {
            get { return fontsCopertine; }
        }

        ObservableCollection<FontFamily> fontsCopertine = new ObservableCollection<FontFamily>();

        /// <summary>
        /// Front side built from the selected cover material, with its own copied colour list.
        /// SetCopertinaFronte searches this list.
        /// </summary>
        OggettoIEN copertinaFronte;

        public OggettoIEN CopertinaFronte
        {
            get { return copertinaFronte; }
            set
            {
                copertinaFronte = value;
                NotifyPropertyChanged("CopertinaFronte");
            }
        }

        OggettoIEN copertinaRetro;

        public OggettoIEN CopertinaRetro
        {
            get { return copertinaRetro; }
            set
            {
                copertinaRetro = value;
                NotifyPropertyChanged("CopertinaRetro");
            }
        }

        /// <summary>
        /// Spine built from the selected spine material. SelectedDorso and SetDorsoInserto pick
        /// from its Colori.
        /// </summary>
        DorsoIEN dorso;

        public DorsoIEN Dorso
        {
            get { return dorso; }
            set
            {
                dorso = value;
                NotifyPropertyChanged("Dorso");
            }
        }

        private ColoreTestoRicordo selectedColor;

        /// <summary>
        /// Text colour for the clipart, taken from the chosen clipart's Colori.
        /// </summary>
        public ColoreTestoRicordo SelectedColor
        {
            get { return selectedColor; }
            set
            {
                selectedColor = value;
                NotifyPropertyChanged("SelectedColor");
                NotifyPropertyChanged("Preview");
            }
        }

        private ClipArtRicordo selectedClipArtRicordo;

        /// <summary>
        /// Selected clipart. When a clipart is set, the text colour is kept if one is already
        /// chosen. Otherwise it falls back to the clipart's first colour.
        /// </summary>
        public ClipArtRicordo SelectedClipArtRicordo
        {
            get { return selectedClipArtRicordo; }
            set
            {

                // Clearing to null only acts when a clipart was chosen before. It holds that
                // clipart's Clipart as null while the change is raised, then sets it back, and
                // drops the text colour.
                if (value == null && SelectedClipArtRicordo != null)
                {
                    var precedente = SelectedClipArtRicordo;
                    var clipartPrecedente = precedente.Clipart;
                    SelectedClipArtRicordo.Clipart = null;
                    SelectedColor = null;
                    selectedClipArtRicordo = value;
                    NotifyPropertyChanged("SelectedClipArtRicordo");
                    precedente.Clipart = clipartPrecedente;
                }
                selectedClipArtRicordo = value;
                // While the change is raised, the clipart's Clipart is held as null and then put
                // back. Bindings that react to this notification therefore read it as null.
                if (SelectedClipArtRicordo != null)
                {
                    var temp = SelectedClipArtRicordo.Clipart;
                    SelectedClipArtRicordo.Clipart = null;
                    // When switching from one clipart to another, a colour that is already chosen
                    // stays, even if the new clipart does not list it.
                    if (SelectedColor == null && selectedClipArtRicordo.Colori.Count > 0)
                        SelectedColor = selectedClipArtRicordo.Colori[0];
                    NotifyPropertyChanged("SelectedClipArtRicordo");
                    SelectedClipArtRicordo.Clipart = temp;
                }
            }
        }

        /// <summary>
        /// Starts as a new object, so SelectedInserto is not null until something sets it.
        /// </summary>
        InsertoObject selectedInserto = new InsertoObject();

        private OggettoIEN selectedCopertinaFronte;

        /// <summary>
        /// Front colour. Unlike SelectedDorso, setting it does not refresh PrezzoTotale.
        /// </summary>
        public OggettoIEN SelectedCopertinaFronte
        {
            get { return selectedCopertinaFronte; }
            set
            {
                selectedCopertinaFronte = value;
                NotifyPropertyChanged("SelectedCopertinaFronte");
            }
        }
        private OggettoIEN selectedcopertinaRetro;

        public OggettoIEN SelectedCopertinaRetro
        {
            get { return selectedcopertinaRetro; }
            set
            {
                selectedcopertinaRetro = value;
                NotifyPropertyChanged("SelectedCopertinaRetro");
            }
        }
        private OggettoIEN selectedDorso;

        /// <summary>
        /// Spine colour. Its setter calls AggiornaPrezzo, so the total is refreshed on every
        /// change.
        /// </summary>
        public OggettoIEN SelectedDorso
        {
            get { return selectedDorso; }
            set
            {
                selectedDorso = value;
                NotifyPropertyChanged("SelectedDorso");
                AggiornaPrezzo();
            }
        }

        string formatoLibro = "";


        /// <summary>
        /// Cover materials for the current format. The constructor adds two fixed entries, and
        /// CaricaListaMateriali clears them.
        /// </summary>
        ListaMaterialiIEN materialiCopertine = new ListaMaterialiIEN();

        public ListaMaterialiIEN MaterialiCopertine
        {
            get { return materialiCopertine; }
        }

        ListaClipartRicordi cliparts = new ListaClipartRicordi();

        public ListaClipartRicordi Cliparts
        {
            get { return cliparts; }
        }

        /// <summary>
        /// Reloads all three lists for a book format. Each list is cleared, loaded, and then its
        /// first entry is assigned through the matching property. That assignment runs the copy and
        /// preselect logic of the setter. If a list comes back empty, the previous selection for it
        /// is not cleared.
        /// </summary>
        public void CaricaListaMateriali(string Formato)
        {
            // The format is stored first so that the Inserto*Selectable checks use the new format.
            FormatoLibro = Formato;
            MaterialiCopertine.Clear();
            MaterialiCopertine.CaricaDaNodi(App.Listino.GetCopertineIEN("TipografiaæCopertineRicordiæMaterialiCopertine", Formato)?.Cast<OggettoIEN>(), "");
            if (MaterialiCopertine.Count >= 1)
                SelectedMaterialeCopertina = MaterialiCopertine[0];
            MaterialiDorsi.Clear();
            MaterialiDorsi.CaricaDaNodi(App.Listino.GetDorsoCopertineRicami("TipografiaæCopertineRicordiæMaterialiCopertine", Formato)?.Cast<DorsoIEN>(), "");
            if (MaterialiDorsi.Count >= 1)
                SelectedMaterialeDorso = materialiDorsi[0];
            // The clipart list comes from App.ListinoGrafiche rather than App.Listino.
            Cliparts.Clear();
            Cliparts.CaricaDaNodi(App.ListinoGrafiche.GetClipartCopertineRicordi("GraficheCopertineRicordi", Formato)?.Cast<ClipArtRicordo>(), "");
            if (Cliparts.Count >= 1)
                SelectedClipArtRicordo = Cliparts[0];
        }


        ListaMaterialiDorsiIEN materialiDorsi = new ListaMaterialiDorsiIEN();

        public ListaMaterialiDorsiIEN MaterialiDorsi
        {
            get { return materialiDorsi; }
        }

        /// <summary>
        /// The Show* and Formato notifications are raised only for a non-null value.
        /// </summary>
        public InsertoObject SelectedInserto
        {
            get { return selectedInserto; }
            set
            {
                selectedInserto = value;
                NotifyPropertyChanged("SelectedInserto");
                if (selectedInserto != null)
                {
                    NotifyPropertyChanged("ShowColors");
                    NotifyPropertyChanged("ShowInserto4x20");
                    NotifyPropertyChanged("ShowInserto7x17");
                    NotifyPropertyChanged("ShowInserto9x9");
                    NotifyPropertyChanged("ShowInsertoInziali");
                    NotifyPropertyChanged("ShowInsertoNomeCompleto");
                    NotifyPropertyChanged("Formato");
                }
            }
        }

        public string FormatoLibro
        {
            get { return formatoLibro; }
            set
            {
                formatoLibro = value;
                NotifyPropertyChanged("FormatoLibro");
            }
        }
        /// <summary>
        /// Spine inserts are blocked by format and size through a text list. For example, with
        /// FormatoLibro "X", this returns false when InsertoNonDisponibileFormati contains
        /// "X-9x9;". SelectedMaterialeDorso is read with no null check, so a spine material must be
        /// chosen first.
        /// </summary>
        public bool Inserto9x9Selectable
        {
            get
            {
               return !(SelectedMaterialeDorso.InsertoNonDisponibileFormati.Contains(FormatoLibro+"-9x9;"));
            }
        }
        public bool Inserto7x17Selectable
        {
            get
            {
                return !(SelectedMaterialeDorso.InsertoNonDisponibileFormati.Contains(FormatoLibro + "-7x17;"));
            }
        }
        public bool Inserto4x20Selectable
        {
            get {
                return !(SelectedMaterialeDorso.InsertoNonDisponibileFormati.Contains(FormatoLibro + "-4x20;"));
            }
        }
        /// <summary>
        /// Loads font families from two pack resource folders. The Contains check skips a family
        /// that is already listed, for example one with several typefaces or one present in both
        /// folders. It then adds two cover materials with fixed prices.
        /// </summary>
        public CopertineRicordi_ViewModel()
        {
            foreach (Typeface typeface in Fonts.GetTypefaces(new Uri("pack://application:,,,/"), "./resources/FontCopertine/"))
                if (!fontsCopertine.Contains(typeface.FontFamily))
                    fontsCopertine.Add(typeface.FontFamily);

            foreach (Typeface typeface in Fonts.GetTypefaces(new Uri("pack://application:,,,/"), "./resources/fontgoogle/"))
                if (!fontsCopertine.Contains(typeface.FontFamily))
                    fontsCopertine.Add(typeface.FontFamily);

            MaterialiCopertine.Add(new OggettoIEN { Nome = "EcoPelle", Prezzo = 50, NomeCommerciale= "Eopelle", Marca ="Jalretix"});
            MaterialiCopertine.Add(new OggettoIEN { Nome = "Tessuto", Prezzo = 25, NomeCommerciale = "tessuto A56", Marca="IEN" });
        }

        /// <summary>
        /// Restores a saved clipart and text colour by name. FirstOrDefault takes the first match.
        /// If no clipart matches, the property is set to null, and the setter's clearing branch
        /// also drops the text colour.
        /// </summary>
        public void SetRicordo(string NomeClip, string NomeColore)
        {
            SelectedClipArtRicordo = Cliparts.Where(x => x.Nome == NomeClip).FirstOrDefault();
            if (SelectedClipArtRicordo != null)
                SelectedClipArtRicordo.IsSelect = true;
            if (SelectedClipArtRicordo != null)
            {
                // The setter may already have preselected the first colour. This lookup overrides
                // it and yields null when no colour has the given name. If Colori is null, the
                // setter's choice stays.
                if(SelectedClipArtRicordo.Colori!=null)
                    SelectedColor = SelectedClipArtRicordo.Colori.Where(x => x.Nome == NomeColore).FirstOrDefault();
                if (SelectedColor != null)
                    SelectedColor.IsSelect = true;
            }
            NotifyPropertyChanged("IsSelect");
            NotifyPropertyChanged("IsSelect");
        }
        /// <summary>
        /// Restores a cover material by trade name and brand. IsSelect is set on the catalogue
        /// entry, while the setter gives the front and back sides fresh colour copies with their
        /// first colours preselected.
        /// </summary>
        public void SetMaterialeCopertina(string MaterialeCopertina,string Marca)
        {
            SelectedMaterialeCopertina = MaterialiCopertine.Where(x => x.NomeCommerciale == MaterialeCopertina && x.Marca==Marca).FirstOrDefault();
            if (SelectedMaterialeCopertina != null)
                SelectedMaterialeCopertina.IsSelect = true;
            NotifyPropertyChanged("IsSelect");
        }
        /// <summary>
        /// Restores the front colour by trade name from the front copy. The old colour is unmarked
        /// first, so only one front colour carries IsSelect. copertinaFronte must exist, which
        /// means a cover material must already be chosen.
        /// </summary>
        public void SetCopertinaFronte(string ColoreCopertinaFronte)
        {
            if (SelectedCopertinaFronte != null)
            {
                SelectedCopertinaFronte.IsSelect = false;
                NotifyPropertyChanged("IsSelect");
            }
            SelectedCopertinaFronte = copertinaFronte.Colori.Where(x => x.NomeCommerciale == ColoreCopertinaFronte).FirstOrDefault();
            // An unknown name falls back to the first colour. For example, a saved colour that no
            // longer appears in the list still yields the first one, and the result is null only
            // when the list is empty.
            if (SelectedCopertinaFronte == null && copertinaFronte.Colori.Count > 0)
                SelectedCopertinaFronte = copertinaFronte.Colori[0];
            if (SelectedCopertinaFronte != null)
                SelectedCopertinaFronte.IsSelect = true;
            NotifyPropertyChanged("IsSelect");
            NotifyPropertyChanged("Preview");
        }
        /// <summary>
        /// Same lookup and fallback as the front side, but on the back copy. The IsSelect change is
        /// raised only when the flag actually goes from false to true.
        /// </summary>
        public void SetCopertinaRetro(string ColoreCopertinaRetro)
        {
            if (SelectedCopertinaRetro != null)
            {
                SelectedCopertinaRetro.IsSelect = false;
                NotifyPropertyChanged("IsSelect");
            }
            SelectedCopertinaRetro = CopertinaRetro.Colori.Where(x => x.NomeCommerciale == ColoreCopertinaRetro).FirstOrDefault();
            if (SelectedCopertinaRetro == null && CopertinaRetro.Colori.Count > 0)
                SelectedCopertinaRetro = CopertinaRetro.Colori[0];
            if (SelectedCopertinaRetro != null && SelectedCopertinaRetro.IsSelect == false)
            {
                SelectedCopertinaRetro.IsSelect = true;
                NotifyPropertyChanged("IsSelect");
            }
            NotifyPropertyChanged("Preview");
        }


        /// <summary>
        /// Restores a spine material by trade name and brand. The setter rebuilds Dorso and
        /// preselects its first colour before this method marks the catalogue entry.
        /// </summary>
        public void SetMaterialeDorso(string MaterialeDorso,string Marca)
        {
            SelectedMaterialeDorso = MaterialiDorsi.Where(x => x.NomeCommerciale == MaterialeDorso && x.Marca==Marca).FirstOrDefault();
            if (SelectedMaterialeDorso != null)
                SelectedMaterialeDorso.IsSelect = true;
            NotifyPropertyChanged("IsSelect");
        }

        /// <summary>
        /// Restores the spine colour by trade name, falling back to the first colour. Because this
        /// goes through SelectedDorso, the price notification is raised as well.
        /// </summary>
        public void SetDorsoInserto(string ColoreDorso)
        {
            if (SelectedDorso != null)
            {
                SelectedDorso.IsSelect = false;
                NotifyPropertyChanged("IsSelect");
            }
            SelectedDorso = dorso.Colori.Where(x => x.NomeCommerciale == ColoreDorso).FirstOrDefault();
            if (SelectedDorso == null && dorso.Colori.Count > 0)
                SelectedDorso = dorso.Colori[0];
            if (SelectedDorso != null)
                SelectedDorso.IsSelect = true;
            NotifyPropertyChanged("IsSelect");
            NotifyPropertyChanged("Preview");
        }

        public void SetColoreRicamo(string ColoreRicamo)
        {

        }

        /// <summary>
        /// Adds the cover material price to the spine material price. Both are read from the
        /// catalogue entries, and colours add nothing. For example, a cover with Prezzo 50 and a
        /// spine with Prezzo 10 give 60. With neither chosen, the total is 0.
        /// </summary>
        public double PrezzoTotale
        {
            get
            {
                double result = 0;
                if (selectedMaterialeCopertina != null)
                {
                    result += selectedMaterialeCopertina.Prezzo;
                }
                if (SelectedMaterialeDorso != null)
                {
                    result += selectedMaterialeDorso.Prezzo;
                }
                return result;
            }
        }

        /// <summary>
        /// Checks the choices in this order: cover material, front colour, back colour, spine
        /// material, spine colour. It shows a warning box only for the first missing choice and
        /// returns false, so one call reports at most one problem.
        /// </summary>
        public bool IsCompleted()
        {
            if (selectedMaterialeCopertina == null)
            {
                MessageBox.Show("Seleziona il materiale della plancia", "Avviso", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            if (selectedCopertinaFronte == null)
            {
                MessageBox.Show("Seleziona il colore del fronte copertina", "Avviso", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            if (SelectedCopertinaRetro == null)
            {
                MessageBox.Show("Seleziona il colore del retro copertina", "Avviso", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            if (selectedMaterialeDorso == null)
            {
                MessageBox.Show("Seleziona il materiale del dorso", "Avviso", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            if (selectedDorso == null)
            {
                MessageBox.Show("Seleziona il colore del dorso", "Avviso", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Raises the change for PrezzoTotale, which has no setter. It is called from the two
        /// material setters and from SelectedDorso.
        /// </summary>
        public void AggiornaPrezzo()
        {
            NotifyPropertyChanged("PrezzoTotale");
        }
    }
}
