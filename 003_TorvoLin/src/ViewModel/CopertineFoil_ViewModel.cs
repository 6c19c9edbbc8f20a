/*
 * Holds the choices for a foil-printed book cover: a cover material with separate front and back
 * colours, a spine material with its colour, and a keepsake clipart with its text colour.
 * CaricaListaMateriali fills the three lists from App.Listino and App.ListinoGrafiche for a book
 * format and selects the first entry of each. The material setters then build private copies
 * (CopertinaFronte, CopertinaRetro, Dorso), and the colours are chosen from those copies. The Set
 * methods restore saved choices by name, so they must run after the load because they search the
 * loaded lists and copies.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using TorvoLin;
using TorvoLin.ViewModel;
using CalroBex;

namespace TorvoLin.ViewModel
{
    public class CopertineFoil_ViewModel : Base_ViewModel
    {
        /// <summary>
        /// Entry picked from MaterialiDorsi; Dorso holds the copy whose colours are actually
        /// chosen.
        /// </summary>
        CalroBex.DorsoIEN selectedMaterialeDorso;
        public ObservableCollection<FontFamily> FontsCopertine { get { return fontsCopertine; } }
        /// <summary>
        /// Filled once by the constructor, with one entry per font family.
        /// </summary>
        private ObservableCollection<FontFamily> fontsCopertine = new ObservableCollection<FontFamily>();
        /// <summary>
        /// Starts as an empty object, so SelectedInserto is only null if null is assigned to it.
        /// </summary>
        InsertoObject selectedInserto = new InsertoObject();

        /// <summary>
        /// Set by CaricaListaMateriali and joined with an inserto size by the three Selectable
        /// checks at the end of the class.
        /// </summary>
        private string formatoLibro = "";

        public CopertineFoil_ViewModel()
        {
            // Typefaces from both resource folders are merged. FontFamily compares by family, so
            // several typefaces of one family, or a family in both folders, give a single entry.
            foreach (Typeface typeface in Fonts.GetTypefaces((new Uri("pack://application:,,,/")), @"./resources/FontCopertine/"))
            {

                if (!fontsCopertine.Contains(typeface.FontFamily)) fontsCopertine.Add(typeface.FontFamily);             
            }
            foreach (Typeface typeface in Fonts.GetTypefaces((new Uri("pack://application:,,,/")), @"./resources/fontgoogle/"))
            {

                if (!fontsCopertine.Contains(typeface.FontFamily)) fontsCopertine.Add(typeface.FontFamily);
            }
            // These two entries last only until CaricaListaMateriali clears the list and reloads
            // it from the price list.
            materialiCopertine.Add(new OggettoIEN { Nome = "EcoPelle", Prezzo = 50, NomeCommerciale = "Eopelle", Marca = "Jalretix" });
            materialiCopertine.Add(new OggettoIEN { Nome = "Tessuto", Prezzo = 25, NomeCommerciale = "tessuto A56", Marca = "IEN" });

        }

        /// <summary>
        /// Looks up the clipart by Nome, and the setter may pick that clip's first colour. When the
        /// clip has a colour list, that colour is then replaced by the one named NomeColore, or by
        /// null if no colour has that name. An unknown clip name clears the clipart selection.
        /// </summary>
        public void SetRicordo(string NomeClip, string NomeColore)
        {

            SelectedClipArtRicordo = Cliparts.Where(x => x.Nome == NomeClip).FirstOrDefault();
            if (SelectedClipArtRicordo != null) SelectedClipArtRicordo.IsSelect = true;
            if (SelectedClipArtRicordo != null)
            {
                if (SelectedClipArtRicordo.Colori != null)
                    SelectedColor = SelectedClipArtRicordo.Colori.Where(x => x.Nome == NomeColore).FirstOrDefault();
                if (SelectedColor != null) SelectedColor.IsSelect = true;
            }

            NotifyPropertyChanged("IsSelect");
            NotifyPropertyChanged("IsSelect");
        }

        public void SetMaterialeCopertina(string MaterialeCopertina, string Marca)
        {
            // A name and brand that match no entry in the list leave the current material.
            var materiale = MaterialiCopertine.Where(x => x.NomeCommerciale == MaterialeCopertina && x.Marca == Marca).FirstOrDefault();
            if (materiale == null)
                return;
            // Going through the property rebuilds the front and back copies and resets both faces
            // to their first colour.
            SelectedMaterialeCopertina = materiale;
            SelectedMaterialeCopertina.IsSelect = true;

            NotifyPropertyChanged("IsSelect");
        }








        /// <summary>
        /// Front colour, chosen among CopertinaFronte's copied colours rather than from the
        /// material list.
        /// </summary>
        OggettoIEN selectedCopertinaFronte;
        /// <summary>
        /// Requires CopertinaFronte, which exists only after a cover material is selected. The old
        /// choice loses its flag first. An unknown name falls back to the first colour, so with
        /// three colours it selects colour one, and an empty colour list leaves no selection.
        /// </summary>
        public void SetCopertinaFronte(string ColoreCopertinaFronte)
        {
            if (SelectedCopertinaFronte != null)
            {
                SelectedCopertinaFronte.IsSelect = false;
                NotifyPropertyChanged("IsSelect");
            }
            SelectedCopertinaFronte = copertinaFronte.Colori.Where(x => x.NomeCommerciale == ColoreCopertinaFronte).FirstOrDefault();

            if (SelectedCopertinaFronte == null && copertinaFronte.Colori.Count > 0 ) SelectedCopertinaFronte = copertinaFronte.Colori[0];
            if (SelectedCopertinaFronte != null) SelectedCopertinaFronte.IsSelect = true;
            NotifyPropertyChanged("IsSelect");
            NotifyPropertyChanged("Preview");
        }


        /// <summary>
        /// Back colour, kept apart from the front so the two faces can differ.
        /// </summary>
        OggettoIEN selectedcopertinaRetro;
        /// <summary>
        /// Same lookup and fallback as SetCopertinaFronte, run on CopertinaRetro; the second
        /// IsSelect notification is raised only when the flag actually changes.
        /// </summary>
        public void SetCopertinaRetro(string ColoreCopertinaRetro)
        {
            if (SelectedCopertinaRetro != null)
            {
                SelectedCopertinaRetro.IsSelect = false;
                NotifyPropertyChanged("IsSelect");
            }

            SelectedCopertinaRetro = CopertinaRetro.Colori.Where(x => x.NomeCommerciale == ColoreCopertinaRetro).FirstOrDefault();


            if (SelectedCopertinaRetro == null && CopertinaRetro.Colori.Count > 0) SelectedCopertinaRetro = CopertinaRetro.Colori[0];
            if (SelectedCopertinaRetro != null && !SelectedCopertinaRetro.IsSelect)
            {
                SelectedCopertinaRetro.IsSelect = true;
                NotifyPropertyChanged("IsSelect");
            }

            NotifyPropertyChanged("Preview");
        }

        /// <summary>
        /// A material not in materialiDorsi leaves the selection unchanged; otherwise the setter
        /// rebuilds Dorso and selects its first colour.
        /// </summary>
        public void SetMaterialeDorso(string MaterialeDorso, string Marca)
        {
            var materiale = materialiDorsi.Where(x => x.NomeCommerciale == MaterialeDorso && x.Marca == Marca).FirstOrDefault();
            if (materiale == null)
                return;
            SelectedMaterialeDorso = materiale;
            SelectedMaterialeDorso.IsSelect = true;
            NotifyPropertyChanged("IsSelect");

        }

        /// <summary>
        /// Spine colour, chosen among Dorso's copied colours.
        /// </summary>
        OggettoIEN selectedDorso;
        /// <summary>
        /// Needs Dorso, which is built once a spine material is selected. A colour name that isn't
        /// found falls back to the first colour, and an empty list leaves none. Assigning through
        /// SelectedDorso also refreshes the price.
        /// </summary>
        public void SetDorsoInserto(string ColoreDorso)
        {
            if (SelectedDorso != null)
            {
                SelectedDorso.IsSelect = false;
                NotifyPropertyChanged("IsSelect");
            }


            SelectedDorso = dorso.Colori.Where(x => x.NomeCommerciale == ColoreDorso).FirstOrDefault();


            if (SelectedDorso == null && dorso.Colori.Count > 0) SelectedDorso = dorso.Colori[0];
            if (SelectedDorso != null) SelectedDorso.IsSelect = true;
            NotifyPropertyChanged("IsSelect");
            NotifyPropertyChanged("Preview");
        }

        public void SetColoreRicamo(string ColoreRicamo)
        {
        }

        /// <summary>
        /// Only the two materials are summed. A cover at 50 plus a spine at 10 gives 60, an unset
        /// material counts as 0, and the chosen colours are not part of the sum.
        /// </summary>
        public double PrezzoTotale
        {
            get
            {
                double prezzoRet = 0;
                if (selectedMaterialeCopertina != null) prezzoRet += selectedMaterialeCopertina.Prezzo;
                if (selectedMaterialeDorso != null) prezzoRet += selectedMaterialeDorso.Prezzo;
                return prezzoRet;
            }
        }

        /// <summary>
        /// Checks the choices in a fixed order and reports only the first one missing. The clipart,
        /// its colour and the inserto are not checked.
        /// </summary>
        public bool IsCompleted()
        {
            if (selectedMaterialeCopertina == null)
            {
                MessageBox.Show("Seleziona il materiale della plancia", "Avviso", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            if (selectedCopertinaFronte == null)
            {
                MessageBox.Show("Seleziona il colore del fronte copertina", "Avviso", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            if (SelectedCopertinaRetro == null)
            {
                MessageBox.Show("Seleziona il colore del retro copertina", "Avviso", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            if (selectedMaterialeDorso == null)
            {
                MessageBox.Show("Seleziona il materiale del dorso", "Avviso", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            if (selectedDorso == null)
            {
                MessageBox.Show("Seleziona il colore del dorso", "Avviso", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }

            return true;

        }
        /// <summary>
        /// Called by both material setters and by SelectedDorso so that bindings read PrezzoTotale
        /// again.
        /// </summary>
        public void AggiornaPrezzo()
        {
            NotifyPropertyChanged("PrezzoTotale");
        }



        public CalroBex.DorsoIEN SelectedMaterialeDorso
        {
            get { return selectedMaterialeDorso; }
            // A null value only clears the material; Dorso and SelectedDorso keep their last
            // values.
            set
            {
                selectedMaterialeDorso = value;

                if (selectedMaterialeDorso != null)
                {
                    // The spine and its colours are new objects, so IsSelect flags set on them
                    // never reach the entries in MaterialiDorsi. Each colour copy takes only
                    // Image, Preview, Nome and NomeCommerciale.
                    dorso = new DorsoIEN
                    {
                        Image = selectedMaterialeDorso.Image,
                        Marca = selectedMaterialeDorso.Marca,
                        Materia = selectedMaterialeDorso.Materia,
                        CodiceListino = selectedMaterialeDorso.CodiceListino,
                        Nome = selectedMaterialeDorso.Nome,
                        NomeCommerciale = selectedMaterialeDorso.NomeCommerciale,
                        InsertoNonDisponibileFormati = selectedMaterialeDorso.InsertoNonDisponibileFormati

                    };
                    foreach (CalroBex.OggettoIEN o in selectedMaterialeDorso.Colori)
                    {
                        dorso.Colori.Add(new CalroBex.OggettoIEN { Image = o.Image, Preview = o.Preview, Nome = o.Nome, NomeCommerciale = o.NomeCommerciale });
                    }
                    // The first colour becomes the default; a material with no colours leaves no
                    // spine colour, which IsCompleted then reports.
                    if (dorso.Colori.Count >= 1)
                    {
                        SelectedDorso = dorso.Colori[0];
                        SelectedDorso.IsSelect = true;

                    }
                    else
                        SelectedDorso = null;
                }

                NotifyPropertyChanged("SelectedMaterialeDorso");
                NotifyPropertyChanged("Dorso");
                NotifyPropertyChanged("IsSelect");
                NotifyPropertyChanged("Preview");
                AggiornaPrezzo();
            }
        }


        CalroBex.OggettoIEN selectedMaterialeCopertina;
        public CalroBex.OggettoIEN SelectedMaterialeCopertina
        {
            get { return selectedMaterialeCopertina; }
            // A null value clears the material but keeps the previous copies and colour choices.
            set
            {
                selectedMaterialeCopertina = value;

                if (selectedMaterialeCopertina != null)
                {
                    // Front and back get separate copies, each with its own colour objects, so a
                    // flag or choice on one face affects neither the other face nor the list
                    // entry.
                    copertinaFronte = new OggettoIEN
                    {
                        Image = selectedMaterialeCopertina.Image,
                        Marca = selectedMaterialeCopertina.Marca,
                        Nome = selectedMaterialeCopertina.Nome,
                        NomeCommerciale = selectedMaterialeCopertina.NomeCommerciale,
                        CodiceListino = selectedMaterialeCopertina.CodiceListino,
                        Prezzo = selectedMaterialeCopertina.Prezzo
                    };
                    copertinaRetro = new OggettoIEN
                    {
                        Image = selectedMaterialeCopertina.Image,
                        Marca = selectedMaterialeCopertina.Marca,
                        Nome = selectedMaterialeCopertina.Nome,
                        CodiceListino = selectedMaterialeCopertina.CodiceListino,
                        NomeCommerciale = selectedMaterialeCopertina.NomeCommerciale,
                        Prezzo = selectedMaterialeCopertina.Prezzo
                    };

                    foreach (CalroBex.OggettoIEN o in selectedMaterialeCopertina.Colori)
                    {
                        copertinaFronte.Colori.Add(new OggettoIEN { Image = o.Image, Preview = o.Preview, Nome = o.Nome, NomeCommerciale = o.NomeCommerciale });
                        copertinaRetro.Colori.Add(new OggettoIEN { Image = o.Image, Preview = o.Preview, Nome = o.Nome, NomeCommerciale = o.NomeCommerciale });
                    }
                    // Each face starts on the first colour; a material without colours leaves both
                    // faces without a selection.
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

        CalroBex.OggettoIEN copertinaFronte;
        public CalroBex.OggettoIEN CopertinaFronte
        {
            get { return copertinaFronte; }
            set
            {
                copertinaFronte = value;
                NotifyPropertyChanged("CopertinaFronte");
            }
        }

        CalroBex.OggettoIEN copertinaRetro;
        public CalroBex.OggettoIEN CopertinaRetro
        {
            get { return copertinaRetro; }
            set
            {
                copertinaRetro = value;
                NotifyPropertyChanged("CopertinaRetro");
            }
        }

        CalroBex.DorsoIEN dorso;
        public CalroBex.DorsoIEN Dorso
        {
            get
            {
                return dorso;
            }
            set
            {
                dorso = value;
                NotifyPropertyChanged("Dorso");
            }
        }

        ColoreTestoRicordo selectedColor;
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

        ClipArtRicordo selectedClipArtRicordo;
        public ClipArtRicordo SelectedClipArtRicordo
        {
            get { return selectedClipArtRicordo; }
            set
            {

                // When the selection is cleared, the old clipart's image is refreshed and the chosen
                // colour is reset.
                if (value == null && SelectedClipArtRicordo != null)
                {
                    CommonData.FileDownloadInfo oldClip = SelectedClipArtRicordo.Clipart;
                    SelectedClipArtRicordo.Clipart = null;
                    SelectedClipArtRicordo.Clipart = oldClip;
                    SelectedColor = null;
                }
                // Switching straight from one clip to another keeps the current colour, even one
                // from the previous clip's list; only clearing the selection resets it.
                selectedClipArtRicordo = value;
                if (SelectedClipArtRicordo != null)
                {
                    // Clipart stays null while the default colour is picked and the selection is
                    // announced, and is put back afterwards.
                    CommonData.FileDownloadInfo cliptemp = SelectedClipArtRicordo.Clipart;
                    SelectedClipArtRicordo.Clipart = null;
                    if (SelectedColor == null)
                    {
                        // The first colour is taken only when none is chosen yet, as on the first
                        // selection or after a reset.
                        if (selectedClipArtRicordo.Colori.Count > 0) SelectedColor = selectedClipArtRicordo.Colori[0];
                    }
                    NotifyPropertyChanged("SelectedClipArtRicordo");
                    SelectedClipArtRicordo.Clipart = cliptemp;
                }
                else NotifyPropertyChanged("SelectedClipArtRicordo");

            }
        }

        public CalroBex.OggettoIEN SelectedCopertinaFronte
        {
            get { return selectedCopertinaFronte; }
            set
            {
                selectedCopertinaFronte = value;
                NotifyPropertyChanged("SelectedCopertinaFronte");
            }
        }

        public CalroBex.OggettoIEN SelectedCopertinaRetro
        {
            get { return selectedcopertinaRetro; }
            set
            {
                selectedcopertinaRetro = value;
                NotifyPropertyChanged("SelectedCopertinaRetro");
            }
        }

        /// <summary>
        /// Unlike the other colour setters, this one also refreshes the price.
        /// </summary>
        public CalroBex.OggettoIEN SelectedDorso
        {
            get
            {
                return selectedDorso;
            }
            set
            {
                selectedDorso = value;
                NotifyPropertyChanged("SelectedDorso");
                AggiornaPrezzo();
            }
        }

        private ListaMaterialiIEN materialiCopertine = new ListaMaterialiIEN();
        public ListaMaterialiIEN MaterialiCopertine
        {
            get
            {
                return materialiCopertine;
            }
        }

        private ListaClipartRicordi cliparts = new ListaClipartRicordi();
        public ListaClipartRicordi Cliparts
        {
            get
            {
                return cliparts;
            }
        }


        /// <summary>
        /// Reloads all three lists for the given format. For each non-empty list, the first entry
        /// is selected through its setter, which rebuilds the copies. An empty list keeps the
        /// previous selection, which may then belong to an earlier format.
        /// </summary>
        public void CaricaListaMateriali(string Formato)
        {
            // Stored first so the inserto checks read the new format.
            this.FormatoLibro = Formato;
            MaterialiCopertine.Clear();
            MaterialiCopertine.CaricaDaNodi(App.Listino.GetCopertineIEN("TipografiaæCopertineFoilæMaterialiCopertine", Formato)?.Cast<OggettoIEN>(), "");
            if (MaterialiCopertine.Count >= 1)
            { SelectedMaterialeCopertina = MaterialiCopertine[0]; }

            MaterialiDorsi.Clear();
            MaterialiDorsi.CaricaDaNodi(App.Listino.GetDorsoCopertineRicami("TipografiaæCopertineFoilæMaterialiCopertine", Formato)?.Cast<DorsoIEN>(), "");
            if (MaterialiDorsi.Count >= 1)
            { SelectedMaterialeDorso = materialiDorsi[0]; }


            Cliparts.Clear();
            Cliparts.CaricaDaNodi(App.ListinoGrafiche.GetClipartCopertineRicordi(@"GraficheCopertineFoil", Formato)?.Cast<ClipArtRicordo>(), "");
            if (Cliparts.Count >= 1)
            { SelectedClipArtRicordo = Cliparts[0]; }


        }


        ListaMaterialiDorsiIEN materialiDorsi = new ListaMaterialiDorsiIEN();
        public ListaMaterialiDorsiIEN MaterialiDorsi
        {
            get
            {
                return materialiDorsi;
            }
        }

        public InsertoObject SelectedInserto
        {
            get { return selectedInserto; }
            set
            {
                selectedInserto = value;
                NotifyPropertyChanged("SelectedInserto");
                // The dependent display flags and Formato are announced only for a non-null
                // inserto.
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
        /// Example: with FormatoLibro "30x30", the spine material's InsertoNonDisponibileFormati is
        /// searched for "30x30-9x9;", and a match makes the 9x9 inserto unavailable. The check
        /// reads SelectedMaterialeDorso, so a spine material must be selected.
        /// </summary>
        public bool Inserto9x9Selectable
        {
            get
            {
                return !SelectedMaterialeDorso.InsertoNonDisponibileFormati.Contains(FormatoLibro + "-9x9;");
            }
        }
        /// <summary>
        /// Same check for the 7x17 inserto, using the "-7x17;" suffix.
        /// </summary>
        public bool Inserto7x17Selectable
        {
            get
            {
                return !SelectedMaterialeDorso.InsertoNonDisponibileFormati.Contains(FormatoLibro + "-7x17;");
            }
        }
        /// <summary>
        /// Same check for the 4x20 inserto, using the "-4x20;" suffix.
        /// </summary>
        public bool Inserto4x20Selectable
        {
            get
            {
                return !SelectedMaterialeDorso.InsertoNonDisponibileFormati.Contains(FormatoLibro + "-4x20;");
            }
        }

    }
}
