/*
 * Holds the selection state for a cover configuration screen: a cover material with separate front
 * and back colours, a spine material and colour, an embroidery font and colour, an insert, and a
 * price total. CaricaListaMateriali loads the cover list, the spine list and the embroidery
 * colours for a format. It selects the first entry of each, and the property setters turn that
 * into per-side working copies with their first colours selected. The Set* methods then choose
 * materials, colours and fonts by name, and raise Preview, IsSelect and PrezzoTotale so bound
 * views refresh. IsCompleted walks the choices in a fixed order and warns about the first missing
 * one.
 */
using CalroBex;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace TorvoLin.ViewModel
{
    public class CopertineRP_ViewModel : Base_ViewModel
    {
        /// <summary>
        /// Chosen entry of MaterialiCopertine; its Prezzo is one of the two terms in PrezzoTotale.
        /// </summary>
        OggettoIEN selectedMaterialeCopertina;
                
        /// <summary>
        /// Chosen entry of MaterialiDorsi; dorso below is a copy of it, rebuilt each time this
        /// changes, and SetDorsoInserto searches that copy's Colori.
        /// </summary>
        DorsoIEN selectedMaterialeDorso;
        DorsoIEN dorso;
        
        /// <summary>
        /// Two separate copies of the chosen cover material, each with its own Colori list, so the
        /// front and back colours carry independent IsSelect flags.
        /// </summary>
        OggettoIEN copertinaFronte;
        OggettoIEN copertinaRetro;

        ColoriTestoInserto selectedColor;

        FontFamily selectedFont;

        /// <summary>
        /// Created non-null and filled with styles by the constructor, so the insert checks in
        /// IsCompleted run unless a caller assigns null.
        /// </summary>
        InsertoObject selectedInserto = new InsertoObject();

        OggettoIEN selectedCopertinaFronte;
        OggettoIEN selectedcopertinaRetro;
        OggettoIEN selectedDorso;
        /// <summary>
        /// Filled once by the constructor with distinct font families from the application's packed
        /// font resources.
        /// </summary>
        ObservableCollection<FontFamily> fontsRicamo = new ObservableCollection<FontFamily>();
     
        /// <summary>
        /// Heights used until SelectedFont matches a recognised family; a family that matches no
        /// rule leaves whatever values were set last.
        /// </summary>
        double heightFont = 3;
        double heightFontD = 2.5;
        double zoom = 1;

        ObservableCollection<ColoriTestoInserto> colors = new ObservableCollection<ColoriTestoInserto>();
        
        /// <summary>
        /// Inserto*Selectable appends a size suffix such as "-9x9;" to this value and looks the
        /// result up in the spine material's InsertoNonDisponibileFormati.
        /// </summary>
        string formatoLibro = "";

        ListaMaterialiIEN materialiCopertine = new ListaMaterialiIEN();
        ListaMaterialiDorsiIEN materialiDorsi = new ListaMaterialiDorsiIEN();

        public CopertineRP_ViewModel()
        {
            // Each font file can yield several typefaces of one family, which is why the Contains
            // check below keeps the list free of duplicate families.
            foreach (Typeface font in Fonts.GetTypefaces(new Uri(@"pack://application:,,,/"), "./resources/FontCopertine/"))
            {
                // Keeps only families whose name ends with or contains one of eight fixed names;
                // every other typeface is skipped.
                if (font.FontFamily.ToString().EndsWith("KuenstlerScript TwoBold") ||
                    font.FontFamily.ToString().EndsWith("Folio") ||
                    font.FontFamily.ToString().Contains("OPTIFrench") ||
                    font.FontFamily.ToString().Contains("OPTISicilia") ||
                    font.FontFamily.ToString().EndsWith("CrestwoodW01-Regular") ||
                    font.FontFamily.ToString().EndsWith("Monogram kk sc") ||
                    font.FontFamily.ToString().EndsWith("Amazone") ||
                    font.FontFamily.ToString().EndsWith("Times New Roman"))
                {

                    if (!fontsRicamo.Contains(font.FontFamily))
                    {
                        
                       fontsRicamo.Add(font.FontFamily);
                        

                        // The family matching the first name becomes the default font; going
                        // through the setter also sets HeightFont to 10 and HeightFontD to 8.
                        if (font.FontFamily.ToString().EndsWith("KuenstlerScript TwoBold")) SelectedFont = fontsRicamo[fontsRicamo.Count - 1];
                    }

                }

            }

            // Two fixed entries keep the list non-empty before CaricaListaMateriali runs; that
            // method clears them.
            materialiCopertine.Add(new OggettoIEN() { Nome = "EcoPelle", Prezzo = 50, NomeCommerciale = "Eopelle", Marca = "Jalretix" });
            materialiCopertine.Add(new OggettoIEN() { Nome = "Tessuto", Prezzo = 25, NomeCommerciale = "tessuto A56", Marca = "IEN"});

            // Each Colors list is attached to the style just added by indexing the last element,
            // so the third style ends with no colours.
            SelectedInserto.ListStileInserto.Add(new StileInserto() { ID = 1, Descrizione = "Ricamato", Prezzo = 5 });
            SelectedInserto.ListStileInserto[SelectedInserto.ListStileInserto.Count - 1].Colors.Add(new ColoriTestoInserto() { ID = 1, Descrizione = "Bianco", DesColore = "#FFFFFF" });
            SelectedInserto.ListStileInserto[SelectedInserto.ListStileInserto.Count - 1].Colors.Add(new ColoriTestoInserto() { ID = 2, Descrizione = "Rosso", DesColore = "#FF0000" });

            SelectedInserto.ListStileInserto.Add(new StileInserto() { ID = 2, Descrizione = "Stampato", Prezzo = 3 });
            SelectedInserto.ListStileInserto[SelectedInserto.ListStileInserto.Count - 1].Colors.Add(new ColoriTestoInserto() { ID = 4, Descrizione = "Oro", DesColore = "Gold" });
            SelectedInserto.ListStileInserto[SelectedInserto.ListStileInserto.Count - 1].Colors.Add(new ColoriTestoInserto() { ID = 4, Descrizione = "Argento", DesColore = "Silver" });
            SelectedInserto.ListStileInserto.Add(new StileInserto() { ID = 3, Descrizione = "Inciso", Prezzo = 3 });
            
        }

        public void SetMaterialeCopertina(string MaterialeCopertina, string Marca)
        {
            // A name and brand missing from MaterialiCopertine leave the current material.
            var materiale = MaterialiCopertine.Where(x => x.NomeCommerciale == MaterialeCopertina && x.Marca==Marca).FirstOrDefault();
            if (materiale == null)
                return;
            // The setter discards both side copies and reselects their first colours, so
            // SetCopertinaFronte and SetCopertinaRetro must run after this to keep a named colour.
            SelectedMaterialeCopertina = materiale;
            SelectedMaterialeCopertina.IsSelect = true;
            NotifyPropertyChanged("IsSelect");
        }

        /// <summary>
        /// Needs a cover material first, because copertinaFronte is only built by the
        /// SelectedMaterialeCopertina setter. The old colour is unflagged before the lookup, so
        /// only one item in the copy stays flagged.
        /// </summary>
        public void SetCopertinaFronte(string ColoreCopertinaFronte)
        {
            if(SelectedCopertinaFronte!=null)
            {
                SelectedCopertinaFronte.IsSelect = false;
                NotifyPropertyChanged("IsSelect");
            }
            // Matches on NomeCommerciale within the front copy. With colours A and B and the name
            // "C", nothing matches and the next line falls back to A. An empty list leaves the
            // selection null.
            SelectedCopertinaFronte = copertinaFronte.Colori.Where(x => x.NomeCommerciale == ColoreCopertinaFronte).FirstOrDefault();
            if (SelectedCopertinaFronte == null && copertinaFronte.Colori.Count > 0)
                SelectedCopertinaFronte = copertinaFronte.Colori[0];

            if (SelectedCopertinaFronte != null)
                SelectedCopertinaFronte.IsSelect = true;
            NotifyPropertyChanged("IsSelect");

            NotifyPropertyChanged("Preview");
        }
        public void SetCopertinaRetro(string ColoreCopertinaRetro)
        {
            if (SelectedCopertinaRetro != null)
            {
                SelectedCopertinaRetro.IsSelect = false;
                NotifyPropertyChanged("IsSelect");
            }
            // Same lookup and fallback as the front, but against the separate back copy, so the
            // two sides can end with different colours.
            SelectedCopertinaRetro = CopertinaRetro.Colori.Where(x => x.NomeCommerciale == ColoreCopertinaRetro).FirstOrDefault();
            if (SelectedCopertinaRetro == null && CopertinaRetro.Colori.Count > 0)
                SelectedCopertinaRetro = CopertinaRetro.Colori[0];

            // IsSelect is raised here only when the flag actually changes from false to true.
            if (SelectedCopertinaRetro != null && !SelectedCopertinaRetro.IsSelect)
            {
                SelectedCopertinaRetro.IsSelect = true;
                NotifyPropertyChanged("IsSelect");
            }
            NotifyPropertyChanged("Preview");

        }

        public void SetMaterialeDorso(string MaterialeDorso, string Marca)
        {
            // As with the cover material, an unknown name or brand leaves the current material.
            var materiale = MaterialiDorsi.Where(x => x.NomeCommerciale == MaterialeDorso && x.Marca==Marca).FirstOrDefault();
            if (materiale == null)
                return;
            SelectedMaterialeDorso = materiale;
            SelectedMaterialeDorso.IsSelect = true;
            NotifyPropertyChanged("IsSelect");
        }

        /// <summary>
        /// Mirrors SetCopertinaFronte over the spine copy built by SelectedMaterialeDorso, which
        /// must have been set before this runs.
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
            // Matches on Descrizione; an unknown name sets the selection to null, and the setter
            // still raises Preview.
            SelectedColorRicamo = ColoriRicamo.Where(x => x.Descrizione == ColoreRicamo).FirstOrDefault();
        }

        public void SetFont(string Font)
        {
            // Compares against the FontFamily's full ToString text, which is why the constructor
            // tests names with EndsWith and Contains. A name that matches nothing sets null, and
            // the setter then returns before changing any heights.
            SelectedFont = FontsRicamo.Where(x => x.ToString() == Font).FirstOrDefault<FontFamily>();
        }

        /// <summary>
        /// Adds the Prezzo of the chosen cover and spine materials, and a missing one counts as
        /// zero. Example: cover 50 with no spine material gives 50. Colours, font and insert do not
        /// change the total, and it is recomputed on every read.
        /// </summary>
        public double PrezzoTotale
        {
            get
            {
                double prezzo = 0;
                if (selectedMaterialeCopertina != null)
                    prezzo += selectedMaterialeCopertina.Prezzo;
                if (selectedMaterialeDorso != null)
                    prezzo += selectedMaterialeDorso.Prezzo;
                return prezzo;
            }

        }

        /// <summary>
        /// Checks run in this order and stop at the first missing choice, which is shown as a
        /// warning and returns false.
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
            if (SelectedInserto != null)
            {
                if (SelectedInserto.IsPresente)
                {
                    if (SelectedInserto.SelectedStileInserto == null)
                    {
                        MessageBox.Show("Seleziona lo stile dell'inserto", "Avviso", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }
                    if (SelectedInserto.Nome1.Trim() == "")
                    {
                        MessageBox.Show("Inserisci il primo nome", "Avviso", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }
                    // A blank second name only asks: Yes returns false so the user can fill it in,
                    // and No falls through to true.
                    if (SelectedInserto.Nome2.Trim() == "")
                    {
                        if (MessageBox.Show("Non hai inseito il secondo nome." + Environment.NewLine + "Vuoi inserirlo ora?", "Avviso", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                            return false;
                    }
                }
            }
            return true;
        }

        public void AggiornaPrezzo()
        {
            // Only raises the notification; PrezzoTotale computes its value on each read, so
            // nothing is cached.
            NotifyPropertyChanged("PrezzoTotale");
        }

        #region Properties

        public DorsoIEN SelectedMaterialeDorso
        {
            get { return selectedMaterialeDorso; }
            // The value's members are read right away, so assigning null throws.
            set
            {
                selectedMaterialeDorso = value;
                // The copy takes descriptive fields and InsertoNonDisponibileFormati but no
                // Prezzo; the price is still read from selectedMaterialeDorso.
                dorso = new DorsoIEN() { Image = selectedMaterialeDorso.Image, Marca = selectedMaterialeDorso.Marca, Materia = selectedMaterialeDorso.Materia, CodiceListino = selectedMaterialeDorso.CodiceListino, Nome = selectedMaterialeDorso.Nome, NomeCommerciale = selectedMaterialeDorso.NomeCommerciale, InsertoNonDisponibileFormati = selectedMaterialeDorso.InsertoNonDisponibileFormati };
                
                foreach (OggettoIEN og in selectedMaterialeDorso.Colori)
                {
                    // Only Image, Preview, Nome and NomeCommerciale are copied, so setting
                    // IsSelect on the copy never touches the items in MaterialiDorsi.
                    dorso.Colori.Add(new OggettoIEN() { Image = og.Image, Preview = og.Preview,Nome = og.Nome, NomeCommerciale = og.NomeCommerciale });
                }

                // An empty colour list leaves SelectedDorso null, and IsCompleted then reports the
                // spine colour as missing.
                if (dorso.Colori.Count >= 1)
                {
                    SelectedDorso = dorso.Colori[0];
                    SelectedDorso.IsSelect = true;
                }
                else
                    SelectedDorso = null;


                NotifyPropertyChanged("SelectedMaterialeDorso");
                NotifyPropertyChanged("Dorso");
                NotifyPropertyChanged("IsSelect");
                NotifyPropertyChanged("Preview");

                AggiornaPrezzo();
            }

        }


        public OggettoIEN SelectedMaterialeCopertina
        {
            get { return selectedMaterialeCopertina; }
            set
            {
                selectedMaterialeCopertina = value;
                // Front and back are built as separate objects from the same source, so a colour
                // choice on one side never moves the other.
                copertinaFronte = new OggettoIEN() { Image = selectedMaterialeCopertina.Image, Marca = selectedMaterialeCopertina.Marca, Nome = selectedMaterialeCopertina.Nome, NomeCommerciale = selectedMaterialeCopertina.NomeCommerciale, CodiceListino = selectedMaterialeCopertina.CodiceListino, Prezzo = selectedMaterialeCopertina.Prezzo };
                copertinaRetro = new OggettoIEN() { Image = selectedMaterialeCopertina.Image, Marca = selectedMaterialeCopertina.Marca, Nome = selectedMaterialeCopertina.Nome,  CodiceListino = selectedMaterialeCopertina.CodiceListino,NomeCommerciale = selectedMaterialeCopertina.NomeCommerciale, Prezzo = selectedMaterialeCopertina.Prezzo };
                foreach (OggettoIEN og in selectedMaterialeCopertina.Colori)
                {
                    copertinaFronte.Colori.Add(new OggettoIEN() { Image = og.Image, Preview = og.Preview,Nome = og.Nome, NomeCommerciale = og.NomeCommerciale });
                    copertinaRetro.Colori.Add(new OggettoIEN() { Image = og.Image, Preview = og.Preview,Nome = og.Nome, NomeCommerciale = og.NomeCommerciale });
                }

                // Each side independently selects its first colour, or null when the material has
                // none.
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
        /// Replacing the copy here leaves SelectedCopertinaFronte unchanged; only the
        /// SelectedMaterialeCopertina setter reselects a colour.
        /// </summary>
        public OggettoIEN CopertinaFronte
        {
            get { return copertinaFronte; }
            set { 
                copertinaFronte = value;
                NotifyPropertyChanged("CopertinaFronte");
            }
        }

        public OggettoIEN CopertinaRetro
        {
            get { return copertinaRetro; }
            set { 
                copertinaRetro = value;
                NotifyPropertyChanged("CopertinaRetro");
            }
        }

        public DorsoIEN Dorso
        {
            get { return dorso; }
            set { 
                dorso = value;
                NotifyPropertyChanged("Dorso");
            }
        }

        public ColoriTestoInserto SelectedColorRicamo
        {
            get { return selectedColor; }
            set
            {
                selectedColor = value;
                NotifyPropertyChanged("SelectedColorRicamo");
                NotifyPropertyChanged("Preview");
            
            }
        }

        public ObservableCollection<FontFamily> FontsRicamo { 
        get{
             return fontsRicamo;
        } 
        }

        /// <summary>
        /// The null check and return come after the notification, so clearing the font still
        /// updates bindings but keeps the last heights.
        /// </summary>
        public FontFamily SelectedFont
        {
            get { return selectedFont;}
            set 
            {
                selectedFont = value;
                NotifyPropertyChanged("SelectedFont");
                if (selectedFont == null)
                    return;
                // Rules are tested in order and the first substring found wins: the first two
                // rules set 8 and 5, the third sets 10 and 8.
                if (selectedFont.ToString().Contains("Folio"))
                {
                    HeightFont = 8;
                    HeightFontD = 5;

                    return;
                }
                if (selectedFont.ToString().Contains("Times"))
                {
                    HeightFont = 8;
                    HeightFontD = 5;

                    return;
                }

                else if (selectedFont.ToString().Contains("KuenstlerScript"))
                {
                    HeightFont = 10;
                    HeightFontD = 8;
                }

            }

        }

        public double HeightFont {
            get
            {
                return heightFont;
            }

            set
            {
                heightFont = value;
                NotifyPropertyChanged("HeightFont");
            }
        }

        public double HeightFontD
        {
            get
            {
                return heightFontD;
            }

            set
            {
                heightFontD = value;
                NotifyPropertyChanged("HeightFontD");
            }
        }

        /// <summary>
        /// The setter raises no notification, so bindings read the value only when they first bind.
        /// </summary>
        public double Zoom
        {
            get { return zoom; }
            set { zoom = value; }
        }

        /// <summary>
        /// Cleared and refilled by CaricaListaMateriali only when the colour source returns at
        /// least one entry; otherwise the previous colours stay.
        /// </summary>
        public ObservableCollection<ColoriTestoInserto> ColoriRicamo
        {
            get { return colors; }
        }
        



        public OggettoIEN SelectedCopertinaFronte
        {
            get { return selectedCopertinaFronte; }
            set { selectedCopertinaFronte = value; NotifyPropertyChanged("SelectedCopertinaFronte");}
            
        }

        public OggettoIEN SelectedCopertinaRetro
        {
            get { return selectedcopertinaRetro; }
            set { 
                selectedcopertinaRetro = value;
                NotifyPropertyChanged("SelectedCopertinaRetro");
            }
        }

        public OggettoIEN SelectedDorso
        {
            get { return selectedDorso; }
            set
            {
                selectedDorso = value;
                NotifyPropertyChanged("SelectedDorso");
                // The spine colour change also raises PrezzoTotale, though the total reads only
                // the two materials.
                AggiornaPrezzo();
            }
        }

        public ListaMaterialiIEN MaterialiCopertine { get { return materialiCopertine; } }
        public void CaricaListaMateriali(string Formato)
        {
            // FormatoLibro is set first because the Inserto*Selectable properties read it together
            // with the spine material chosen below.
            FormatoLibro = Formato;
            materialiCopertine.Clear();
            // The ?. passes null to CaricaDaNodi when the source returns nothing. If the list ends
            // empty, no new selection is made and the previous one stays.
            materialiCopertine.CaricaDaNodi(App.Listino.GetCopertineIEN("TipografiaæCopertineRicamiPreziosiæMaterialiCopertine", Formato)?.Cast<OggettoIEN>(), "");
            if(materialiCopertine.Count>=1) SelectedMaterialeCopertina = materialiCopertine[0];

            
            materialiDorsi.Clear();
            materialiDorsi.CaricaDaNodi(App.Listino.GetDorsoCopertineRicami("TipografiaæCopertineRicamiPreziosiæMaterialiCopertine", Formato)?.Cast<DorsoIEN>(), "");
            // Selecting the first spine material runs its setter, which rebuilds Dorso and selects
            // its first colour.
            if(materialiDorsi.Count>=1) SelectedMaterialeDorso = materialiDorsi[0];

            ListaMaterialiDorsiIEN temp = new ListaMaterialiDorsiIEN();
            temp.CaricaDaNodi(App.Listino.GetColoriRicami("TipografiaæCopertineRicamiPreziosiæMaterialiCopertine", Formato)?.Cast<DorsoIEN>(), "");
            if (temp.Count > 0)
            {
                ColoriRicamo.Clear();
                // Colours come only from the first style of the first loaded entry; each one gets
                // ID 1 and takes its name, colour and two previews.
                foreach(ColoreStileInsertoIEN c in temp[0].StiliInsertoIEN[0].ColoristiliInsertoIEN)
                {
                    ColoriRicamo.Add(new ColoriTestoInserto() { ID=1,Descrizione = c.Nome, DesColore = c.Colore, Preview1 = c.Preview, Preview2=c.Preview2 });
                }
                // The first loaded colour becomes the default embroidery colour.
                if (ColoriRicamo.Count > 0)
                    SelectedColorRicamo = ColoriRicamo[0];
            }

        }
        public ListaMaterialiDorsiIEN MaterialiDorsi { get { return materialiDorsi; } }
        


        #endregion

        /// <summary>
        /// Assigning null raises only SelectedInserto and skips the Show* and Formato
        /// notifications.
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
            get
            {
                return formatoLibro;
            }
            set
            {
                formatoLibro = value;
                NotifyPropertyChanged("FormatoLibro");
            }
        }

        public bool Inserto9x9Selectable
        {
            get
            {
                // Returns false when InsertoNonDisponibileFormati contains FormatoLibro followed
                // by "-9x9;". Example: FormatoLibro "30x30" looks for "30x30-9x9;". A spine
                // material must be selected, because SelectedMaterialeDorso is dereferenced here.
                return !SelectedMaterialeDorso.InsertoNonDisponibileFormati.Contains(FormatoLibro + "-9x9;");
            }
        }
        
        public bool Inserto7x17Selectable
        {
            get
            {
                // Same lookup with the "-7x17;" suffix.
                return !SelectedMaterialeDorso.InsertoNonDisponibileFormati.Contains(FormatoLibro + "-7x17;");
            }
        }
        public bool Inserto4x20Selectable
        {
            get
            {
                // Same lookup with the "-4x20;" suffix.
                return !SelectedMaterialeDorso.InsertoNonDisponibileFormati.Contains(FormatoLibro + "-4x20;");
            }
        }
    }

    
}
