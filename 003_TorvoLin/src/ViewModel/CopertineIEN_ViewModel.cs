/*
 * A view model for choosing the materials and colors of the `CopertinaFronte`, `CopertinaRetro`
 * and `Dorso` parts, plus an optional insert, and for showing a running total price.
 * `CaricaListaMateriali` fills both material lists from `App.Listino` and selects the first entry
 * of each. Those property setters build private working copies (`copertinaFronte`,
 * `copertinaRetro`, `dorso`), rebuild `selectedInserto` from the chosen spine's insert styles, and
 * preselect the first color. The `Set*` methods restore saved choices by commercial name and only
 * work after the matching material has been set. `PrezzoTotale` is computed on read,
 * `AggiornaPrezzo` tells bindings to re-read it, and `IsCompleted` checks the choices in a fixed
 * order before the user can continue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroBex;
using System.Windows;

namespace TorvoLin.ViewModel
{
    public class CopertineIEN_ViewModel : Base_ViewModel
    {
        /// <summary>
        /// Seeds two materials and three insert styles so the view has something to show before
        /// `CaricaListaMateriali` runs. Both seeds are discarded later: `CaricaListaMateriali`
        /// clears `MaterialiCopertine`, and the `SelectedMaterialeDorso` setter replaces
        /// `selectedInserto` with a new object.
        /// </summary>
        public CopertineIEN_ViewModel()
        {
            MaterialiCopertine.Add(new CalroBex.OggettoIEN()
                {
                    Nome = "EcoPelle",
                    Prezzo = 50,
                    NomeCommerciale = "Eopelle",
                    Marca = "Jalretix"
                });
             MaterialiCopertine.Add(new CalroBex.OggettoIEN()
                {
                    Nome = "Tessuto",
                    Prezzo = 25,
                    NomeCommerciale = "tessuto A56",
                    Marca = "IEN"
                });

            selectedInserto.ListStileInserto.Add(new StileInserto()
            {
                ID = 1,
                Descrizione = "Ricamato",
                Prezzo = 5
            });
            // Indexing with `Count - 1` targets the style added just above, so each group of
            // colors attaches to the style created right before it.
            selectedInserto.ListStileInserto[selectedInserto.ListStileInserto.Count - 1].Colors.Add(new ColoriTestoInserto() { ID = 1, Descrizione = "Bianco",DesColore="#FFFFFF" });
            selectedInserto.ListStileInserto[selectedInserto.ListStileInserto.Count - 1].Colors.Add(new ColoriTestoInserto() { ID = 2, Descrizione = "Rosso", DesColore = "#FF0000" });
            selectedInserto.ListStileInserto.Add(new StileInserto()
            {
                ID = 2,
                Descrizione = "Stampato",
                Prezzo = 3
            });
            selectedInserto.ListStileInserto[selectedInserto.ListStileInserto.Count - 1].Colors.Add(new ColoriTestoInserto() { ID = 4, Descrizione = "Oro", DesColore = "Gold" });
            selectedInserto.ListStileInserto[selectedInserto.ListStileInserto.Count - 1].Colors.Add(new ColoriTestoInserto() { ID = 4, Descrizione = "Argento", DesColore = "Silver" });
            
            // This style gets no colors, so selecting it leaves `SelectedColor` null in
            // `SetInserto`.
            selectedInserto.ListStileInserto.Add(new StileInserto()
            {
                ID = 3,
                Descrizione = "Inciso",
                Prezzo = 3
            });

            
        }
        
        /// <summary>
        /// Looks up a material by both commercial name and brand, since either one alone may
        /// repeat. If nothing matches, the current selection is left untouched. Assigning the
        /// property runs the full setter, which rebuilds the front and back copies and their color
        /// lists.
        /// </summary>
        public void SetMaterialeCopertina(string MaterialeCopertina, string Marca)
        {
            
            var materiale = MaterialiCopertine.Where(x => x.NomeCommerciale == MaterialeCopertina && x.Marca == Marca).FirstOrDefault();
            if (materiale == null)
                return;
            SelectedMaterialeCopertina = materiale;
            SelectedMaterialeCopertina.IsSelect = true;
            NotifyPropertyChanged("IsSelect");
        }


        /// <summary>
        /// Restores the front color by commercial name. The color is looked up in the
        /// `copertinaFronte` copy, so `SelectedMaterialeCopertina` must already be set or
        /// `copertinaFronte` is null. The previous choice is unflagged first so only one color
        /// shows as selected. If the name is not found, the first color is used; for example, an
        /// unknown name with three colors available picks index 0.
        /// </summary>
        public void SetCopertinaFronte(string ColoreCopertinaFronte)
        {
            if (SelectedCopertinaFronte != null)
            {
                SelectedCopertinaFronte.IsSelect = false;
                NotifyPropertyChanged("IsSelect");
            }
            
            SelectedCopertinaFronte = copertinaFronte.Colori.Where(x => x.NomeCommerciale == ColoreCopertinaFronte).FirstOrDefault();
            if (SelectedCopertinaFronte == null && copertinaFronte.Colori.Count > 0)
            {
                SelectedCopertinaFronte = copertinaFronte.Colori[0];
            }

            if (SelectedCopertinaFronte != null)
            {
                SelectedCopertinaFronte.IsSelect = true;
            }
                NotifyPropertyChanged("IsSelect");
                NotifyPropertyChanged("Preview");
        }


        /// <summary>
        /// Same lookup and fallback as `SetCopertinaFronte`, but on the separate back copy. Here
        /// `IsSelect` is only raised when the flag actually flips from false to true.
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
            {
                SelectedCopertinaRetro = CopertinaRetro.Colori[0];
            }

            if (SelectedCopertinaRetro != null && SelectedCopertinaRetro.IsSelect == false)
            {
                SelectedCopertinaRetro.IsSelect = true;
                NotifyPropertyChanged("IsSelect");
            }

            NotifyPropertyChanged("Preview");
        }



        /// <summary>
        /// Matches on commercial name and brand. Assigning `SelectedMaterialeDorso` resets any
        /// insert choices, because its setter builds a fresh `InsertoObject`; so call this before
        /// `SetInserto`.
        /// </summary>
        public void SetMaterialeDorso(string MaterialeDorso, string Marca)
        {
            var materiale = MaterialiDorsi.Where(x => x.NomeCommerciale == MaterialeDorso && x.Marca==Marca).FirstOrDefault();
            if (materiale == null)
                return;
            SelectedMaterialeDorso = materiale;
            SelectedMaterialeDorso.IsSelect = true;
            NotifyPropertyChanged("IsSelect");
        }
        /// <summary>
        /// Restores the spine color from the `dorso` copy, with the same unflag, lookup and
        /// first-color fallback as the cover methods. Assigning `SelectedDorso` also refreshes the
        /// price.
        /// </summary>
        public void SetDorsoInserto(string ColoreDorso)
        {
            if (SelectedDorso != null)
            {
                SelectedDorso.IsSelect = false;
                NotifyPropertyChanged("IsSelect");
            }
            SelectedDorso = Dorso.Colori.Where(x => x.NomeCommerciale == ColoreDorso).FirstOrDefault();
            if (SelectedDorso == null && Dorso.Colori.Count > 0)
            {
                SelectedDorso = Dorso.Colori[0];
            }

            if (SelectedDorso != null)
            {
                SelectedDorso.IsSelect = true;
            }
            NotifyPropertyChanged("IsSelect");
            NotifyPropertyChanged("Preview");
        }

        /// <summary>
        /// An empty or null `Stile` means no insert: `NoGrazie` becomes true, and `PrezzoTotale`
        /// then leaves out the style price. Otherwise the style is found by `Descrizione` and its
        /// color by `ColoreStile`. Either lookup may end up null without stopping the remaining
        /// assignments.
        /// </summary>
        public void SetInserto(string Stile,string ColoreStile,string TipoInserto, string TipoScritta, string Nome1, string Nome2)
        {
            if (!string.IsNullOrEmpty(Stile))
            {
                selectedInserto.NoGrazie = false;
                selectedInserto.SelectedStileInserto = selectedInserto.ListStileInserto.Where(x => x.Descrizione == Stile).FirstOrDefault();
                if (selectedInserto.SelectedStileInserto != null)
                    selectedInserto.SelectedStileInserto.SelectedColor = selectedInserto.SelectedStileInserto.Colors.Where(x => x.Descrizione == ColoreStile).FirstOrDefault();
                // The comparison ignores case through `ToLower`: "Iniziali" or "INIZIALI" gives 1,
                // and any other text gives 2.
                selectedInserto.TipoTesto = ((TipoScritta.ToLower() == "iniziali") ? 1 : 2);
                selectedInserto.Nome1 = Nome1;
                selectedInserto.Nome2 = Nome2;
                selectedInserto.Formato = TipoInserto;

                // `selectedInserto` is changed through the field rather than the property, so the
                // view-facing names are raised here by hand.
                NotifyPropertyChanged("Nome");
                NotifyPropertyChanged("ShowColors");
                NotifyPropertyChanged("ShowInserto4x20");
                NotifyPropertyChanged("ShowInserto7x17");
                NotifyPropertyChanged("ShowInserto9x9");
                NotifyPropertyChanged("ShowInsertoInziali");
                NotifyPropertyChanged("ShowInsertoNomeCompleto");
                NotifyPropertyChanged("Formato");
            }
            else
            {
                selectedInserto.NoGrazie = true;
            }
            AggiornaPrezzo();
        }
        
        /// <summary>
        /// Computed on every read, never stored, which is why `AggiornaPrezzo` only needs to raise
        /// a change notice. Example: a cover `Prezzo` of 50, a spine `Prezzo` of 20 and a style
        /// `Prezzo` of 5 with `NoGrazie` false gives 75. With `NoGrazie` true the total is 70. Any
        /// null part adds 0.
        /// </summary>
        public double PrezzoTotale
        {
            get
            {
                double prezzoTotale = 0;
                if (selectedMaterialeCopertina != null)
                {
                    prezzoTotale = prezzoTotale + selectedMaterialeCopertina.Prezzo;
                }
                if (selectedMaterialeDorso != null)
                {
                    prezzoTotale = prezzoTotale + selectedMaterialeDorso.Prezzo;
                }
                if (selectedInserto.SelectedStileInserto != null && !selectedInserto.NoGrazie)
                {
                    prezzoTotale = prezzoTotale + selectedInserto.SelectedStileInserto.Prezzo;
                }
                return prezzoTotale;
            }
        }

        private CalroBex.DorsoIEN selectedMaterialeDorso = null;
        /// <summary>
        /// The setter expects a non-null value, because it reads the value's fields at once.
        /// </summary>
        public CalroBex.DorsoIEN SelectedMaterialeDorso
        {
            get { return selectedMaterialeDorso; }
            set
            {
                selectedMaterialeDorso = value;

                // Builds a working copy so that selection flags set on the copy's colors never
                // touch the objects in `MaterialiDorsi`. Each color keeps only its image, preview
                // and names.
                dorso = new DorsoIEN()
                { Image = selectedMaterialeDorso.Image, Marca = selectedMaterialeDorso.Marca, Materia=selectedMaterialeDorso.Materia,
                    CodiceListino = selectedMaterialeDorso.CodiceListino, Nome = selectedMaterialeDorso.Nome, NomeCommerciale = selectedMaterialeDorso.NomeCommerciale, 
                    Prezzo = selectedMaterialeDorso.Prezzo, PrezzoInserto9x9=selectedMaterialeDorso.PrezzoInserto9x9,
                    PrezzoInserto4x20=selectedMaterialeDorso.PrezzoInserto4x20,PrezzoInserto7x17=selectedMaterialeDorso.PrezzoInserto7x17,
                     InsertoNonDisponibileFormati = selectedMaterialeDorso.InsertoNonDisponibileFormati
                };
                foreach (OggettoIEN o in selectedMaterialeDorso.Colori)
                    dorso.Colori.Add(  new OggettoIEN
                        {
                            Image = o.Image,
                            Preview=o.Preview,
                            Nome = o.Nome,
                            NomeCommerciale = o.NomeCommerciale,
                        });

                // Replaces the whole insert state, dropping the seeded styles and any earlier user
                // choices. The prices are read through `Dorso`, which returns the `dorso` copy
                // built just above, so this step must come after it.
                selectedInserto = new InsertoObject();
                selectedInserto.Prezzi = new Dictionary<string, double>();
                selectedInserto.Prezzi.Add("9x9", Dorso.PrezzoInserto9x9);
                selectedInserto.Prezzi.Add("7x17", Dorso.PrezzoInserto7x17);
                selectedInserto.Prezzi.Add("4x20", Dorso.PrezzoInserto4x20);

                // Every copied style gets `ID` 1, so only `Descrizione` tells them apart;
                // `SetInserto` looks styles up by that.
                foreach (StileInsertoIEN i in selectedMaterialeDorso.StiliInsertoIEN)
                {
                    selectedInserto.ListStileInserto.Add(new StileInserto()
                    {
                        ID = 1,
                        Descrizione = i.Nome,
                        Prezzo = i.Prezzo,
                        InsertiNO = i.FormatiNonDisponibili,
                        Iniziali=i.Iniziali,
                        Completo=i.Completo
                    });
                    foreach (ColoreStileInsertoIEN c in i.ColoristiliInsertoIEN)
                    { 
                        
                        selectedInserto.ListStileInserto[selectedInserto.ListStileInserto.Count - 1].Colors.Add(new ColoriTestoInserto() {
                            ID = 1, Descrizione = c.Nome,DesColore=c.Colore,
                            Preview1=c.Preview,Preview2=c.Preview2
                        });
                    }
                }


                // Preselects the first style and its first color, so a spine with at least one
                // styled insert always starts with a price-bearing style.
                if (selectedInserto.ListStileInserto.Count > 0)
                {
                    selectedInserto.SelectedStileInserto = selectedInserto.ListStileInserto[0];
                    if (selectedInserto.SelectedStileInserto.Colors.Count > 0)
                    {
                        selectedInserto.SelectedStileInserto.SelectedColor = SelectedInserto.SelectedStileInserto.Colors[0];
                    }
                }



                // Assigning `SelectedDorso` also calls `AggiornaPrezzo`. A spine with no colors
                // leaves `SelectedDorso` null, which later makes `IsCompleted` fail.
                if (dorso.Colori.Count >= 1)
                {
                    SelectedDorso = dorso.Colori[0];
                    SelectedDorso.IsSelect = true;
                }
                else
                {
                    SelectedDorso = null;
                }

                NotifyPropertyChanged("SelectedMaterialeDorso");
                NotifyPropertyChanged("Dorso");
                NotifyPropertyChanged("IsSelect");
                NotifyPropertyChanged("Preview");
                NotifyPropertyChanged("SelectedInserto");
                NotifyPropertyChanged("TipoTesto");
                AggiornaPrezzo();
            }
        }

        private CalroBex.OggettoIEN selectedMaterialeCopertina = null;
        /// <summary>
        /// Like the spine setter, this expects a non-null value. The front and back get separate
        /// copies, including separate color objects, so picking a front color does not mark the
        /// same color as chosen on the back.
        /// </summary>
        public CalroBex.OggettoIEN SelectedMaterialeCopertina
        {
            get { return selectedMaterialeCopertina; }
            set
            {
                selectedMaterialeCopertina = value;

                copertinaFronte = new OggettoIEN() 
                { Image = selectedMaterialeCopertina.Image, Marca = selectedMaterialeCopertina.Marca, 
                    Nome = selectedMaterialeCopertina.Nome, NomeCommerciale = selectedMaterialeCopertina.NomeCommerciale, 
                    CodiceListino = selectedMaterialeCopertina.CodiceListino, Prezzo = selectedMaterialeCopertina.Prezzo };

                copertinaRetro = new OggettoIEN() 
                { Image = selectedMaterialeCopertina.Image, Marca = selectedMaterialeCopertina.Marca,
                    Nome = selectedMaterialeCopertina.Nome, CodiceListino = selectedMaterialeCopertina.CodiceListino, 
                    NomeCommerciale = selectedMaterialeCopertina.NomeCommerciale, Prezzo = selectedMaterialeCopertina.Prezzo };
                foreach (OggettoIEN o in selectedMaterialeCopertina.Colori)
                {
                    copertinaFronte.Colori.Add(new OggettoIEN
                        {
                            Image = o.Image,
                            Preview = o.Preview,
                            Nome = o.Nome,
                            NomeCommerciale = o.NomeCommerciale,
                        });
                    copertinaRetro.Colori.Add(new OggettoIEN
                    {
                        Image = o.Image,
                        Preview = o.Preview,
                        Nome = o.Nome,
                        NomeCommerciale = o.NomeCommerciale,
                    });
                }

                    

                // Both sides start on the first color. With an empty color list each side is null,
                // which `IsCompleted` reports.
                if (copertinaFronte.Colori.Count >= 1)
                {
                    SelectedCopertinaFronte = copertinaFronte.Colori[0];
                    SelectedCopertinaFronte.IsSelect = true;
                }
                else
                {
                    SelectedCopertinaFronte = null;
                }
                if (copertinaRetro.Colori.Count >= 1)
                {
                    SelectedCopertinaRetro = copertinaRetro.Colori[0];
                    SelectedCopertinaRetro.IsSelect = true;
                 }
                else
                {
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
        private CalroBex.OggettoIEN copertinaFronte = null;
        public CalroBex.OggettoIEN CopertinaFronte
        {
            get { return copertinaFronte; }
            set
            {
                copertinaFronte = value;
                NotifyPropertyChanged("CopertinaFronte");
            }
        }
        private CalroBex.OggettoIEN copertinaRetro = null;
        public CalroBex.OggettoIEN CopertinaRetro
        {
            get { return copertinaRetro; }
            set
            {
                copertinaRetro = value;
                NotifyPropertyChanged("CopertinaRetro");
            }
        }
        private CalroBex.DorsoIEN dorso = null;
        public CalroBex.DorsoIEN Dorso
        {
            get { return dorso; }
            set
            {
                dorso = value;
                NotifyPropertyChanged("Dorso");
            }
        }
        //fronte
        private CalroBex.OggettoIEN selectedCopertinaFronte = null;
        public CalroBex.OggettoIEN SelectedCopertinaFronte
        {
            get { return selectedCopertinaFronte; }
            set
            {
                selectedCopertinaFronte = value;
                NotifyPropertyChanged("SelectedCopertinaFronte");
            }
        }
        //retro
        private CalroBex.OggettoIEN selectedcopertinaRetro=null;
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
        /// Changing the spine color refreshes the total even though the color itself adds no price
        /// in `PrezzoTotale`.
        /// </summary>
        private CalroBex.OggettoIEN selectedDorso= null;
        public CalroBex.OggettoIEN SelectedDorso
        {
            get { return selectedDorso; }
            set
            {
                selectedDorso = value;
                NotifyPropertyChanged("SelectedDorso");
                AggiornaPrezzo();
            }
        }
                
        /// <summary>
        /// The checks run in a fixed order, and the first failure shows its own warning and returns
        /// false. So a user missing both the cover material and the spine color only hears about
        /// the cover first. Insert checks apply only when `IsPresente` is true.
        /// </summary>
        public bool IsCompleted()
        { 
            if(selectedMaterialeCopertina == null)
            {
                MessageBox.Show("Seleziona il materiale della plancia", "Avviso",MessageBoxButton.OK,MessageBoxImage.Exclamation);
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

            if (selectedInserto != null && selectedInserto.IsPresente)
            {
                if (selectedInserto.SelectedStileInserto == null)
                {
                    MessageBox.Show("Seleziona lo stile dell'inserto", "Avviso", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }
                // `Nome1` and `Nome2` must be non-null here, because `Trim` is called on them
                // directly.
                if (selectedInserto.Nome1.Trim() == "")
                {
                    MessageBox.Show("Inserisci il primo nome", "Avviso", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }
                // A missing `Nome2` is optional. Answering Yes returns false so the user can go
                // back and type it; answering No falls through to true.
                if (selectedInserto.Nome2.Trim() == "")
                {
                   if( MessageBox.Show("Non hai inseito il secondo nome." + Environment.NewLine + "Vuoi inserirlo ora?", "Avviso", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                       return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Stores the format first, because the `Inserto*Selectable` properties read
        /// `FormatoLibro`. Each list is cleared and refilled in place, so bindings keep the same
        /// collection instance. Selecting index 0 triggers the heavy setters. If a loaded list is
        /// empty, the earlier selection and its copies are left as they were.
        /// </summary>
        public void CaricaListaMateriali(string Formato)
        {
            FormatoLibro=Formato;

            MaterialiCopertine.Clear();


            // The same catalog key is passed to both loaders; only the getter method differs
            // between materials and spines.
            MaterialiCopertine.CaricaDaNodi((IEnumerable<CalroBex.OggettoIEN>)App.Listino.GetCopertineIEN("TipografiaæCopertineIenæMaterialiCopertine", Formato), "");
            if (MaterialiCopertine.Count >= 1)
            {
                SelectedMaterialeCopertina = MaterialiCopertine[0];
            }
            MaterialiDorsi.Clear();
            MaterialiDorsi.CaricaDaNodi((IEnumerable<DorsoIEN>)App.Listino.GetDorsoCopertineIEN("TipografiaæCopertineIenæMaterialiCopertine", Formato), "");
            if (MaterialiDorsi.Count >= 1)
            {
                SelectedMaterialeDorso = materialiDorsi[0];
            } 
        }

        private CalroBex.ListaMaterialiIEN materialiCopertine = new ListaMaterialiIEN();
        public CalroBex.ListaMaterialiIEN MaterialiCopertine
        {
            get
            {
                return materialiCopertine;
            }
        }

        private CalroBex.ListaMaterialiDorsiIEN materialiDorsi = new ListaMaterialiDorsiIEN();
        public CalroBex.ListaMaterialiDorsiIEN MaterialiDorsi
        {
            get
            {
                return materialiDorsi;
            }
        }



        /// <summary>
        /// Starts non-null so the constructor and `PrezzoTotale` can use it before any spine is
        /// chosen.
        /// </summary>
        private InsertoObject selectedInserto=new InsertoObject();
        public InsertoObject SelectedInserto
        {
            get { return selectedInserto; }
            // The setter only raises the view-related names when the new value is non-null.
            set
            {
                selectedInserto = value;
                NotifyPropertyChanged("SelectedInserto");
                if(selectedInserto != null)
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

        private string formatoLibro ="";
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
        /// Checks whether a text like `FormatoLibro` + "-9x9;" appears in the spine's list of
        /// unavailable formats. For example, a format "A4" looks for "A4-9x9;"; if that text is
        /// present, the size cannot be selected. `SelectedMaterialeDorso` must be set first.
        /// </summary>
        public bool Inserto9x9Selectable
        {

            get
            {
               return !SelectedMaterialeDorso.InsertoNonDisponibileFormati.Contains(FormatoLibro+"-9x9;");
            }
        }

        /// <summary>
        /// Same substring test as `Inserto9x9Selectable`, with the "-7x17;" suffix.
        /// </summary>
        public bool Inserto7x17Selectable
        {

            get
            {
              return !SelectedMaterialeDorso.InsertoNonDisponibileFormati.Contains(FormatoLibro + "-7x17;");
            }
        }

        /// <summary>
        /// Same substring test, with the "-4x20;" suffix.
        /// </summary>
        public bool Inserto4x20Selectable
        {
            get
            {
               return !SelectedMaterialeDorso.InsertoNonDisponibileFormati.Contains(FormatoLibro + "-4x20;");
            }
        }
        

      
       
        /// <summary>
        /// `PrezzoTotale` has no backing field, so raising its name is all it takes to make
        /// bindings recompute the sum.
        /// </summary>
        public void AggiornaPrezzo()
        {
            NotifyPropertyChanged("PrezzoTotale");
        }
        

        
    }
}
