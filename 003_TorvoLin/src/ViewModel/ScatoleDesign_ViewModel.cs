/*
 * Holds the choices for a box design: a cover material with separate front and back copies, a
 * spine material, keepsake clip art with its text colour, an insert and the book format, plus the
 * fonts offered for the cover. Picking a cover or spine material builds fresh copies of the
 * material and its colours and preselects the first colour. CaricaListaMateriali sets the
 * FormatoLibro that the insert availability getters test against the spine material's
 * InsertoNonDisponibileFormati. PrezzoTotale is assigned from outside; AggiornaPrezzo only
 * announces it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media.Media3D;
using System.Net.NetworkInformation;
using System.Windows;


using CalroBex;

namespace TorvoLin.ViewModel
{
    public class ScatoleDesign_ViewModel : Base_ViewModel
    {
        /// <summary>
        /// Font families for cover text. The constructor fills this list and nothing else in this
        /// class changes it.
        /// </summary>
        private ObservableCollection<System.Windows.Media.FontFamily> fontsCopertine = new ObservableCollection<System.Windows.Media.FontFamily>();
        public ObservableCollection<System.Windows.Media.FontFamily> FontsCopertine
        {
            get { return  fontsCopertine; }
        }

        private DorsoIEN selectedMaterialeDorso;
        private InsertoObject selectedInserto = new InsertoObject();
        private OggettoIEN selectedMaterialeCopertina;
        private OggettoIEN copertinaFronte;
        private OggettoIEN copertinaRetro;
        private DorsoIEN dorso;
        private ColoreTestoRicordo selectedColor;
        private ClipArtRicordo selectedClipArtRicordo;
        private OggettoIEN selectedCopertinaFronte;
        private OggettoIEN selectedcopertinaRetro;
        private OggettoIEN selectedDorso;
        private string formatoLibro = "";

        private ListaMaterialiIEN materialiCopertine = new ListaMaterialiIEN();
        private ListaClipartRicordi cliparts = new ListaClipartRicordi();
        private ListaMaterialiDorsiIEN materialiDorsi = new ListaMaterialiDorsiIEN();

        public ScatoleDesign_ViewModel()
        {

            // Both folders are read from the application's own pack resources. Several typefaces,
            // such as regular, bold and italic, can share one family, so the Contains check keeps
            // each family only once.
            foreach (var type in System.Windows.Media.Fonts.GetTypefaces(new Uri("pack://application:,,,/"), "./resources/FontCopertine/"))
            {
                if (!fontsCopertine.Contains(type.FontFamily))
                {
                    fontsCopertine.Add(type.FontFamily);
                }
            }

            // A family equal to one already listed from the first folder is skipped.
            foreach (var type in System.Windows.Media.Fonts.GetTypefaces(new Uri("pack://application:,,,/"), "./resources/fontgoogle/"))
            {
                if (!fontsCopertine.Contains(type.FontFamily))
                {
                    fontsCopertine.Add(type.FontFamily);
                }
            }
        }

        /// <summary>
        /// Restores a keepsake selection from names. A clip-art name with no match passes null to
        /// SelectedClipArtRicordo, which clears the previous choice. Assigning a match may already
        /// pick the clip's first colour. When Colori is not null, the lookup by NomeColore then
        /// replaces that colour, and a colour name with no match leaves SelectedColor null.
        /// </summary>
        public void SetRicordo(string NomeClip, string NomeColore)
        {
            SelectedClipArtRicordo = Cliparts.Where(x => x.Nome == NomeClip).FirstOrDefault();
            if(SelectedClipArtRicordo != null)
            {
                SelectedClipArtRicordo.IsSelect = true;
            }
            if(SelectedClipArtRicordo != null)
            {
                if (SelectedClipArtRicordo.Colori != null)
                {
                    SelectedColor = SelectedClipArtRicordo.Colori.Where(x => x.Nome == NomeColore).FirstOrDefault();
                }
                if(SelectedColor != null)
                {
                    SelectedColor.IsSelect = true;
                }
            }
            // These IsSelect notifications are raised on this view model, not on the clip-art or
            // colour objects whose IsSelect was set.
            NotifyPropertyChanged("IsSelect");
            NotifyPropertyChanged("IsSelect");
        }

        /// <summary>
        /// Plain auto-property: setting it raises no notification, so AggiornaPrezzo is what
        /// announces a new value.
        /// </summary>
        public double PrezzoTotale { get; set; }

        /// <summary>
        /// Returns true whatever has been chosen.
        /// </summary>
        public bool IsCompleted()
        {
            return true;
        }

        public void AggiornaPrezzo()
        {
            NotifyPropertyChanged("PrezzoTotale");
        }

        /// <summary>
        /// Works on copies: the chosen material and each of its colours are copied into new objects
        /// held in Dorso. The IsSelect flag set below therefore marks a copy, not an object
        /// reachable from the value passed in.
        /// </summary>
        public DorsoIEN SelectedMaterialeDorso
        {
            get { return selectedMaterialeDorso; }
            set {
                selectedMaterialeDorso = value;
                if (selectedMaterialeDorso != null)
                {
                    // Assigns the field rather than Dorso, so the Dorso notification is raised
                    // once below with the others. A null value skips this block and leaves the
                    // previous copy in Dorso.
                    dorso = new DorsoIEN()
                    {
                        Image = selectedMaterialeDorso.Image,
                        Marca = selectedMaterialeDorso.Marca,
                        Materia = selectedMaterialeDorso.Materia,
                        CodiceListino = selectedMaterialeDorso.CodiceListino,
                        Nome = selectedMaterialeDorso.Nome,
                        NomeCommerciale = selectedMaterialeDorso.NomeCommerciale,
                        InsertoNonDisponibileFormati = selectedMaterialeDorso.InsertoNonDisponibileFormati
                    };
                    foreach (OggettoIEN itm in selectedMaterialeDorso.Colori)
                    {
                        dorso.Colori.Add(new OggettoIEN() { 
                            Image = itm.Image,
                            Preview = itm.Preview,
                            Nome = itm.Nome,
                            NomeCommerciale = itm.NomeCommerciale,
                        });
                    }
                    // The first colour becomes the default spine colour. SelectedDorso's setter
                    // also calls AggiornaPrezzo, so when a colour exists the price is announced
                    // twice.
                    if (dorso.Colori.Count >= 1)
                    {
                        SelectedDorso = dorso.Colori[0];
                        SelectedDorso.IsSelect = true;

                    }

                }

                NotifyPropertyChanged("SelectedMaterialeDorso");
                NotifyPropertyChanged("Dorso");
                NotifyPropertyChanged("IsSelect");
                NotifyPropertyChanged("Preview");
                AggiornaPrezzo();
            }
        }

        /// <summary>
        /// Front and back get separate copies of the material and of every colour, so selecting a
        /// colour on one side never marks the other. Prezzo is copied onto both cover objects but
        /// not onto their colour items.
        /// </summary>
        public OggettoIEN SelectedMaterialeCopertina {
            get { return selectedMaterialeCopertina; }
            set {
                selectedMaterialeCopertina = value;

                if (selectedMaterialeCopertina != null)
                {
                    copertinaFronte = new OggettoIEN()
                    {
                        Image = selectedMaterialeCopertina.Image,
                        Marca = selectedMaterialeCopertina.Marca,
                        Nome = selectedMaterialeCopertina.Nome,
                        NomeCommerciale = selectedMaterialeCopertina.NomeCommerciale,
                        CodiceListino = selectedMaterialeCopertina.CodiceListino,
                        Prezzo = selectedMaterialeCopertina.Prezzo
                    };
                    copertinaRetro = new OggettoIEN()
                    {
                        Image = selectedMaterialeCopertina.Image,
                        Marca = selectedMaterialeCopertina.Marca,
                        Nome = selectedMaterialeCopertina.Nome,
                        CodiceListino = selectedMaterialeCopertina.CodiceListino,
                        NomeCommerciale = selectedMaterialeCopertina.NomeCommerciale,
                        Prezzo = selectedMaterialeCopertina.Prezzo
                    };

                    foreach (OggettoIEN itm in selectedMaterialeCopertina.Colori)
                    {
                        copertinaFronte.Colori.Add(new OggettoIEN()
                        {
                            Image = itm.Image,
                            Preview = itm.Preview,
                            Nome = itm.Nome,
                            NomeCommerciale = itm.NomeCommerciale,
                        });
                        copertinaRetro.Colori.Add(new OggettoIEN()
                        {
                            Image = itm.Image,
                            Preview = itm.Preview,
                            Nome = itm.Nome,
                            NomeCommerciale = itm.NomeCommerciale,
                        });
                    }

                    // Each side preselects its own first colour. With an empty colour list, the
                    // previous selections stay.
                    if (copertinaFronte.Colori.Count >= 1)
                    {
                        SelectedCopertinaFronte = copertinaFronte.Colori[0];

                        SelectedCopertinaFronte.IsSelect = true;
                    }

                    if (copertinaRetro.Colori.Count >= 1)
                    {
                        SelectedCopertinaRetro = copertinaRetro.Colori[0];

                        SelectedCopertinaRetro.IsSelect = true;
                    }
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

        public OggettoIEN CopertinaFronte
        {
            get { return copertinaFronte; }
            set { copertinaFronte = value;
            NotifyPropertyChanged("CopertinaFronte");
            }
        }

        public OggettoIEN CopertinaRetro
        {
            get { return copertinaRetro; }
            set { copertinaRetro = value;
            NotifyPropertyChanged("CopertinaRetro");
            }
        }

        
        public DorsoIEN Dorso
        {
            get { return dorso; }
            set { dorso = value;
            NotifyPropertyChanged("Dorso");
            }
        }

        /// <summary>
        /// Announces Preview as well as SelectedColor, so anything bound to Preview is re-read when
        /// the text colour changes.
        /// </summary>
        public ColoreTestoRicordo SelectedColor
        {
            get { return selectedColor; }
            set { selectedColor = value; NotifyPropertyChanged("SelectedColor"); NotifyPropertyChanged("Preview"); }

        }

        public ClipArtRicordo SelectedClipArtRicordo
        {
            get { return selectedClipArtRicordo; }
            set {
                // Before a null selection is stored, the previous clipart's Clipart is set to null
                // and the text colour is cleared. The previous Clipart is put back once the
                // null selection has been notified.
                ClipArtRicordo precedente = null;
                CommonData.FileDownloadInfo clipPrecedente = null;
                if (value == null)
                {
                    if (SelectedClipArtRicordo != null)
                    {
                        precedente = SelectedClipArtRicordo;
                        clipPrecedente = SelectedClipArtRicordo.Clipart;
                        SelectedClipArtRicordo.Clipart = null;
                        SelectedColor = null;
                    }
                }


                selectedClipArtRicordo = value;
                // Only a null assignment that replaces an existing selection reaches this
                // notification. Assigning null when nothing was selected raises no notification at
                // all.
                if (precedente != null)
                {
                    NotifyPropertyChanged("SelectedClipArtRicordo");
                    precedente.Clipart = clipPrecedente;
                }
                // For a real selection, the same emptying runs on the new item: its Clipart is
                // saved and set to null, the notification fires, and the saved Clipart is put
                // back.
                if (SelectedClipArtRicordo != null)
                {
                    // workaround di un baco sul binding che non viene effettuato sugli oggetti del dictionary
                    CommonData.FileDownloadInfo i = selectedClipArtRicordo.Clipart;
                    SelectedClipArtRicordo.Clipart = null;
                    // An already chosen colour is kept. Only when SelectedColor is null does the
                    // new clip art's first colour become the default, for example after a null
                    // assignment has cleared it.
                    if (SelectedColor == null && selectedClipArtRicordo.Colori.Count > 0)
                    {
                        SelectedColor = selectedClipArtRicordo.Colori[0];
                    }
                    NotifyPropertyChanged("SelectedClipArtRicordo");
                    SelectedClipArtRicordo.Clipart = i;
                }
            }
        }

        public OggettoIEN SelectedCopertinaFronte
        {
            get { return selectedCopertinaFronte; }
            set { selectedCopertinaFronte = value;
            NotifyPropertyChanged("SelectedCopertinaFronte");
            }
        }

        public OggettoIEN SelectedCopertinaRetro
        {
            get { return selectedcopertinaRetro; }
            set { selectedcopertinaRetro = value;
            NotifyPropertyChanged("SelectedCopertinaRetro");
            }
        }

        /// <summary>
        /// Changing the spine colour also refreshes the price notification; the cover colour
        /// setters do not.
        /// </summary>
        public OggettoIEN SelectedDorso
        {
            get { return selectedDorso; }
            set { selectedDorso = value;
            NotifyPropertyChanged("SelectedDorso");
             AggiornaPrezzo(); 
            }
        }

        public ListaMaterialiIEN MaterialiCopertine
        {
            get
            {
                return materialiCopertine;
            }
        }

        public ListaClipartRicordi Cliparts
        {
            get { return cliparts; }
        }

        /// <summary>
        /// Sets FormatoLibro first, then reloads only the clip art for that format;
        /// MaterialiCopertine is emptied and not refilled here. If the format has no clip art,
        /// Cliparts ends up empty but SelectedClipArtRicordo keeps its previous object.
        /// </summary>
        public void CaricaListaMateriali(string Formato)
        {
            FormatoLibro = Formato;

            MaterialiCopertine.Clear();
            Cliparts.Clear();

            // The explicit cast throws InvalidCastException at run time if the returned object is
            // not a sequence of ClipArtRicordo.
            Cliparts.CaricaDaNodi((IEnumerable<ClipArtRicordo>)App.ListinoGrafiche.GetClipartScatoleDesign("GraficheCopertineRicordi", Formato), "");
            if(Cliparts.Count >= 1)
            {
                // Going through the setter also picks the clip's first colour when no colour is
                // selected.
                SelectedClipArtRicordo = Cliparts[0];
            }
        }

        public ListaMaterialiDorsiIEN MaterialiDorsi
        {
            get
            {
                return materialiDorsi;
            }
        }

        /// <summary>
        /// Starts as a new InsertoObject rather than null. The Show* and Formato notifications are
        /// raised only for a non-null value.
        /// </summary>
        public InsertoObject SelectedInserto
        {
            get
            {
                return selectedInserto;
            }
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

        /// <summary>
        /// Read by the three Inserto*Selectable getters; starts as the empty string.
        /// </summary>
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
        /// Each getter asks whether InsertoNonDisponibileFormati contains the current format joined
        /// to the size and a semicolon; for FormatoLibro "30x30", this one looks for "30x30-9x9;"
        /// and returns false when it is found. SelectedMaterialeDorso must not be null here, or
        /// reading throws NullReferenceException.
        /// </summary>
        public bool Inserto9x9Selectable
        {
            get
            {
                return (!SelectedMaterialeDorso.InsertoNonDisponibileFormati.Contains(FormatoLibro + "-9x9;"));
            }
        }

        public bool Inserto7x17Selectable
        {
            get
            {
                return (!SelectedMaterialeDorso.InsertoNonDisponibileFormati.Contains(FormatoLibro + "-7x17;"));
            }
        }

        /// <summary>
        /// Same test with the "-4x20;" key; like the other two, it is computed afresh on every
        /// read.
        /// </summary>
        public bool Inserto4x20Selectable
        {
            get
            {
                return (!SelectedMaterialeDorso.InsertoNonDisponibileFormati.Contains(FormatoLibro + "-4x20;"));
            }
        }
    }
}
