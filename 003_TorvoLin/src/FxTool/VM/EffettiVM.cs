/*
 * Backs an effects picker: it builds a fixed catalog of photo effects (shader instances, icon
 * paths, flags and category tags), loads category lists for frames, filters and masks through
 * NodoFunction, and keeps a favourites list saved as XML. The first constructor fills every list
 * in order: favourites from the file, then the catalog, the three category lists, then the top and
 * trending lists; the second fills only the mask categories. The current family and category tags
 * decide what the bound properties return: GetListaIcoFX picks the icon list for the family, and
 * AppEffettiList filters the catalog by the category. Choosing a category or the most-used entry
 * rebuilds ListaAppIcone and raises GetListaIcoFX so bindings re-read it. IsSelected flags across
 * the catalog, icons and favourites are cleared together before one is set. Favourites are added
 * from drag-and-drop payloads or removed by key, and each change rewrites the whole file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using FxTool.DataModel;
using System.Windows;
using System.Windows.Media.Effects;
using TorvoLin.LaboratorioEffetti.Function;
using ShaderEffectLibrary;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using CommonData;

namespace FxTool.VM
{
    public class EffettiVM : INotifyPropertyChanged
    {
        /// <summary>
        /// File name only; getFullPath_FileEffetti joins it to the effects directory to get the
        /// favourites file read by GetXML and written by SaveListaPreferiti.
        /// </summary>
        private static string nomeFileXML_Preferiti = "XML_DM.fxdm";
        /// <summary>
        /// Static field initializers run in textual order, so each root must stay declared above
        /// the paths built from it, or the concatenation would see null and drop the prefix.
        /// </summary>
        private static string rootFileICO 					= "pack://application:,,,/TorvoLin;component/";			
        private static string pathIcoEffetti 			= rootFileICO 	    + "icoEffetti/";
        /// <summary>
        /// Root for the PNG resources; the frame, filter, effect and mask folders below are all
        /// appended to it, and only the effects folder is used in the catalog here.
        /// </summary>
        private static string rootFilePNG = "pack://application:,,,/TorvoLin;component/PngFX/";
        private static string pathCornici = rootFilePNG + "Cornici/";
        private static string pathFiltriPNG = rootFilePNG + "Filtri/";
        private static string pathEffettiPNG = rootFilePNG + "Effetti/";
        private static string pathMascherePNG = rootFilePNG + "Maschere/";

        #region "NodoFunction" 
        public enum tagTipoLista { listEffetti, listCornici, listMaschere, listMultyFoto }

        /// <summary>
        /// Holds the full, unfiltered catalog built by CreaAppEffettiList; code that must touch
        /// every effect regardless of category reads this field, not the property.
        /// </summary>
        private ObservableCollection<AppEffetti> appEffettiList = null;
        public ObservableCollection<AppEffetti> AppEffettiList
        {
            // Reading the property never returns null: a missing catalog gives a fresh empty
            // collection and an empty one is returned as is.
            get
            {
                if (appEffettiList == null)
                    return new ObservableCollection<AppEffetti>();

                if (appEffettiList.Count == 0)
                    return appEffettiList;

                // Keeps only effects tagged with the current category, sorted by PrioritaViraggi
                // then PrioritaSpeciali; with BiancoeNero, Seppia (1) comes before Invecchiato (2)
                // and Schiarisci (4).
                var listTemp = appEffettiList
                                     .Where(x => x.ListTagFxCategoria.Contains(tag_FxCategoria))
                                     .OrderBy(y => y.PrioritaViraggi)
                                     .ThenBy(k => k.PrioritaSpeciali)
                                     .ToList();              

                // Each read builds a new collection, so adding to or removing from the result
                // leaves the catalog unchanged, while setting IsSelected on an item changes the
                // same object held in the catalog.
                ObservableCollection<AppEffetti> listaOsb = new ObservableCollection<AppEffetti>();
                listTemp.ForEach(x =>
                {
                    listaOsb.Add(x);
                });             
                return listaOsb;
            }
          
            set
            {
                appEffettiList = value;
            }
        }

        /// <summary>
        /// Last frame and mask IDs passed to SetSelectedEffect; CreaAppItemList uses IDGraSelected
        /// to mark the matching icon again after it rebuilds the icon list.
        /// </summary>
        private int IDGraSelected = 0;
        private int IDMaskSelected = 0;

        /// <summary>
        /// Text colour of the most-used entry; an empty value reads back as Black, and the setter
        /// raises the change so the bound text repaints.
        /// </summary>
        private string colorPiuUsati;
        public string ColorPiuUsati
        {
            get {
                if (string.IsNullOrEmpty(colorPiuUsati))
                    colorPiuUsati = "Black";
                return colorPiuUsati; }
            set {
                colorPiuUsati = value;
                OnPropertyChanged("ColorPiuUsati"); }
        }
       
        /// <summary>
        /// Colour given to the active category text and to the most-used entry; ResetColorText puts
        /// everything back to Black first.
        /// </summary>
        private string colorCatText = "DarkOrange";

        /// <summary>
        /// Supplies the category lists, icon lists and top/trending lists; both constructors create
        /// it before anything else because every populate method calls into it.
        /// </summary>
        private NodoFunction nodoFunction;
       
        public ObservableCollection<CategoriaDettDM> ListaCategorieDett_Cornici { get; set; }
        public ObservableCollection<CategoriaDettDM> ListaCategorieDett_Filtri { get; set; }
        public ObservableCollection<CategoriaDettDM> ListaCategorieDett_Maschere { get; set; }
        public ObservableCollection<AppEffetti> ListaAppIcone { get; set; }
        public ObservableCollection<AppEffetti> ListaPreferiti { get; set; }
        public ObservableCollection<AppEffetti> ListaIsTop { get; set; }
        public ObservableCollection<AppEffetti> ListaDiTendenza { get; set; }

        /// <summary>
        /// Filled only by CaricaLista, which adds its items later on the dispatcher rather than
        /// inside the call.
        /// </summary>
        private ObservableCollection<AppEffetti> _ListaMagicIcone = new ObservableCollection<AppEffetti>();
        public ObservableCollection<AppEffetti> ListaMagicIcone
        {
            get { return _ListaMagicIcone; }
            set { _ListaMagicIcone = value; }
        }

        /// <summary>
        ///  Inizializza la sola Lista principale dei Filtri x[Main]
        /// </summary>
        /// <param name="tagCatFxStart"></param>
        public EffettiVM(TagFxCategoria tagCatFxStart)
        {
            // Any exception while building the lists ends up in an error dialog instead of
            // escaping the constructor, so the instance may exist with some lists still null.
            try
            {
                this.nodoFunction = new NodoFunction();
                this.tag_FxFamiglia = TagFxFamiglia.no_selezionato;
                this.tag_FxCategoria = tagCatFxStart;
                // Runs after the category tag is set; AppEffettiList reads it to filter the
                // catalog once the lists exist.
                this.CreaAppListe();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\n\n" + ex.StackTrace, "Errore", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        ///  Crea la lista delle Categorie di Maschere
        /// </summary>
        /// <param name="tagCatFxStart"></param>
        public EffettiVM(TagFxFamiglia tagCatFxStart)
        {
            try
            {
                // Builds only the mask categories: favourites, the catalog and the frame and
                // filter lists stay null, so members that read them directly need the first
                // constructor.
                this.nodoFunction = new NodoFunction();
                this.tag_FxFamiglia = tagCatFxStart;
                PopolaCategorieDettMaschere();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\n\n" + ex.StackTrace, "Errore", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #region Metodi slider

        /// <summary>
        /// Makes sure the effects directory exists and returns the favourites file path inside it,
        /// for example EffettiPath + "\\" + "XML_DM.fxdm".
        /// </summary>
        private static string getFullPath_FileEffetti()
        {
            string fullPath = "";
            try
            {
                string appBasePath = CommonData.ZentazoPath.EffettiPath + "\\";
                if (!System.IO.Directory.Exists(appBasePath))
                    System.IO.Directory.CreateDirectory(appBasePath);

                fullPath = appBasePath + nomeFileXML_Preferiti;
            }
            catch (Exception)
            {
                // Any failure, including the directory creation, yields an empty string, which
                // both SaveListaPreferiti and GetXML take as the signal to do nothing.
                fullPath = "";
            }
            return fullPath;
        }

       
        /// <summary>
        /// Returns how many categories the current family has; each branch reads its list directly,
        /// so the matching populate method must have run first, and families without a category
        /// list give 0.
        /// </summary>
        public int GetQtaActualFamiglieDett()
        {
            if (tag_FxFamiglia == TagFxFamiglia.cornici) return ListaCategorieDett_Cornici.Count;
            else if (tag_FxFamiglia == TagFxFamiglia.filtri) return ListaCategorieDett_Filtri.Count;
            else if (tag_FxFamiglia == TagFxFamiglia.maschere) return ListaCategorieDett_Maschere.Count;
            else return 0;
        }

        /// <summary>
        /// Crea la lista degli Effetti [apps]
        /// </summary> 
        private void CreaAppListe()
        {
            try
            {
                // Favourites load first and the catalog before the top/trending step, which passes
                // appEffettiList to NodoFunction; an exception is swallowed here and skips every
                // later step.
                LoadListaPreferiti();
                CreaAppEffettiList();
                PopolaCategorieDettCornici();
                PopolaCategorieDettFiltri();
                PopolaCategorieDettMaschere();
                PopolaListe_Top_Tendenza();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Azzera tutte le selezioni delle liste Apps e dei preferiti
        /// </summary>
        private void AppEffettiListSelectedFalse()
        {
            // Uses the field rather than AppEffettiList so that effects in every category are
            // cleared, not only the ones visible under the current category filter.
            if (appEffettiList != null)
            {
                foreach (AppEffetti appx in appEffettiList)
                    appx.IsSelected = false;
            }
            if (ListaAppIcone != null)
            {
                foreach (AppEffetti appx in ListaAppIcone)
                    appx.IsSelected = false;
            }
            if (ListaPreferiti != null)
            {
                foreach (AppEffetti appx in ListaPreferiti)
                    appx.IsSelected = false;
            }
        }

        /// <summary>
        /// Public entry for drop handlers; the payload format is handled by GetAppEffetti.
        /// </summary>
        public AppEffetti GetDroppedEffect(DragEventArgs e)
        {
            return GetAppEffetti(e);
        }
        /// <summary>
        /// Imposta gli effetti/cornice/maschera come Selezionato
        /// </summary>
        /// <param name="tag">tag di effetto da selezionare</param>
        /// <param name="IDGrafica">ID di Cornice</param>
        /// <param name="IDMAschera">ID di Maschera</param>
        /// <returns></returns>
        public TagFxFamiglia SetSelectedEffect(TagFxApp tag, int IDGrafica, int IDMAschera = 0)
        {
            // All selection flags are cleared before anything is set, so at most the matching
            // items stay selected after the call.
            AppEffettiListSelectedFalse();

            // No effect and no IDs means deselect only: the clearing above has already been done.
            if (tag == TagFxApp.NoEffect && IDGrafica == 0 && IDMAschera == 0)
                return TagFxFamiglia.no_selezionato;

            // A frame or mask ID takes priority over the tag; for example (NoEffect, 12, 0) stores
            // 12 and marks the icon and favourite whose IDGrafica is 12.
            if (IDGrafica > 0 || IDMAschera > 0)
            {
                // Stored so a later rebuild in CreaAppItemList can mark the frame again; the tag
                // branch below leaves these fields as they were.
                this.IDGraSelected = IDGrafica;
                this.IDMaskSelected = IDMAschera;
                
                if (ListaAppIcone != null)
                {
                    // Each icon is expected to carry GraficawithImage, since its IDGrafica is read
                    // without a null check; only the first match is marked.
                    AppEffetti app = ListaAppIcone.FirstOrDefault(x =>
                        x.GraficawithImage.IDGrafica == this.IDGraSelected || x.GraficawithImage.IDGrafica == IDMAschera);
                    if (app != null) app.IsSelected = true;
                }
                if (ListaPreferiti != null)
                {
                    foreach (AppEffetti appx in ListaPreferiti)
                    {
                        // Only favourites without an effect tag are frames or masks, so only they
                        // are compared by ID.
                        if (appx.tagFxApp == TagFxApp.NoEffect)
                        {
                            if (appx.GraficawithImage.IDGrafica == this.IDGraSelected || appx.GraficawithImage.IDGrafica == this.IDMaskSelected)
                                appx.IsSelected = true;
                        }
                    }
                }
            }
            else
            {
                // Goes through the filtered property, so an effect is marked in the catalog only
                // when its category matches the current Tag_FxCategoria; favourites are matched by
                // tag in any case.
                if (AppEffettiList != null)
                {
                    AppEffetti app = AppEffettiList.FirstOrDefault(x => x.tagFxApp == tag);
                    if (app != null) app.IsSelected = true;
                }
                if (ListaPreferiti != null)
                {
                    foreach (AppEffetti appx in ListaPreferiti)
                    {
                        if (appx.tagFxApp == tag)
                            appx.IsSelected = true;
                    }
                }
            }
            // Every path returns no_selezionato, so callers get no family information from the
            // return value.
            return TagFxFamiglia.no_selezionato;
        }

        private void SettaSelected(AppEffetti appEffetti)
        {
            // Acts only on effects (no graphic and a real tag); frames and masks pass through
            // untouched, and the effect is searched in the filtered catalog.
            if (appEffetti.GraficawithImage == null && appEffetti.tagFxApp != TagFxApp.NoEffect)//appEffetto e non cornici
            {
                AppEffettiListSelectedFalse();
                AppEffetti app = AppEffettiList.FirstOrDefault(x => x.tagFxApp == appEffetti.tagFxApp);
                if (app != null) app.IsSelected = true;
            }
        }

        #endregion

        public AppEffetti SelectedEffetto { get; set; }

        /// <summary>
        /// Reads the dropped effect, adds it to favourites unless an entry with the same key
        /// exists, saves the file and returns its title, or null when nothing was read.
        /// </summary>
        public string InPreferiti(DragEventArgs e)
        {
            AppEffetti app = null;
            try
            {
                app = GetAppEffetti(e);

                // Duplicate check uses the tag for effects and IDGrafica for frames, so dropping
                // the same effect twice keeps one entry.
                if(GetEffettoInPreferiti(app) == null) //se non preferito aggiungo ai preferiti
                    ListaPreferiti.Add(app);

                OnPropertyChanged("ListaPreferiti");

                // Any write error thrown here lands in the catch below and is shown in a dialog.
                SaveListaPreferiti();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\n\n" + ex.StackTrace, "Errore", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return app != null ? app.Titolo : null;
        }

        /// <summary>
        /// Removes the first favourite with the same key as the argument, then raises the change
        /// and rewrites the file even when nothing matched.
        /// </summary>
        public void OutPreferiti(AppEffetti appEffetti)
        {
            try
            {
                if (ListaPreferiti == null)
                    return;

                foreach (AppEffetti app in ListaPreferiti)
                {
                    if (app.GraficawithImage == null)//non è cornici
                    {
                        if (app.tagFxApp == appEffetti.tagFxApp)
                        {
                            // Leaving the loop right after Remove is needed: continuing to
                            // enumerate a collection that has just changed would throw.
                            ListaPreferiti.Remove(app); //rimuovo da preferiti
                            break;
                        }
                    }
                    else //caso cornici
                    {
                        // A frame favourite is compared only when the argument also has a graphic,
                        // so an effect argument never removes a frame.
                        if (appEffetti.GraficawithImage != null)
                        {
                            if (app.GraficawithImage.IDGrafica == appEffetti.GraficawithImage.IDGrafica)
                            {
                                ListaPreferiti.Remove(app); //rimuovo da preferiti
                                break;
                            }
                        }
                    }
                }

                OnPropertyChanged("ListaPreferiti");
                SaveListaPreferiti();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\n\n" + ex.StackTrace, "Errore", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Ritorna l'effetto che se Cornici/Filtri/Maschere passare ancne IDGrafica
        /// </summary>
        /// <param name="appEffetto">effetto da cercare nei preferiti</param>
        /// <returns>Ritorna l'effetto o null</returns>
        private AppEffetti GetEffettoInPreferiti(AppEffetti appEffetto)
        {
            // Turns the effect into a lookup key: plain effects use their tag with ID 0, frames
            // use their IDGrafica with the NoEffect tag.
            int IDGrafica = 0;
            TagFxApp tagFX = TagFxApp.NoEffect; //se effetto normale
            if (appEffetto.GraficawithImage == null)//non è cornici
                tagFX = appEffetto.tagFxApp;
            else
                IDGrafica = appEffetto.GraficawithImage.IDGrafica;

            return GetEffettoInPreferiti(IDGrafica, tagFX);
        }

        /// <summary>
        /// Returns the first favourite that matches the key, or null when none matches or
        /// favourites are missing; effect entries compare tags and frame entries compare IDGrafica.
        /// </summary>
        private AppEffetti GetEffettoInPreferiti(int IDGrafica, TagFxApp tagFX)
        {
            AppEffetti appRet = null;
            if (ListaPreferiti == null)
                return appRet;

            foreach (AppEffetti app in ListaPreferiti)
            {
                if (app.GraficawithImage == null)//non è cornici
                {
                    if (app.tagFxApp == tagFX)
                    {
                        appRet = app;
                        break;
                    }
                }
                else //caso cornici
                {
                    if (app.GraficawithImage.IDGrafica == IDGrafica)
                    {
                        appRet = app;
                        break;
                    }
                }
            }
            return appRet;
        }

        #region Metodi appliedini per popolare liste Apps e Dett

        /// <summary>
        /// Builds the fixed catalog, replacing any previous one; each entry gets a tag, titles, an
        /// icon path, optional shader instance and flags, and one or more categories for the
        /// AppEffettiList filter.
        /// </summary>
        private void CreaAppEffettiList()
        {
            string path = pathIcoEffetti;
            appEffettiList = new ObservableCollection<AppEffetti>();

            AppEffettiDM app;

            // Entries below take the current value of this variable as their category until it is
            // reassigned for the next group.
            TagFxCategoria tagCateFx = TagFxCategoria.Normale;

            #region Normale

            // TitoloBreve is a short label set on some entries; entries without it leave it at
            // whatever AppEffettiDM defaults to.
            app = new AppEffettiDM();
            app.tagFxApp = TagFxApp.Crop;
            app.Titolo = "Ritaglia";
            app.TitoloBreve = "Crop";
            app.PathIco = path + "ritaglia.png";

            app.IsSpeciale = true;
            app.IsTop = true;
            // Entries flagged IsTop carry PrioritaTop 1 to 6 (Ritaglia 1, B&N 2, Schiarisci 3,
            // Ombra 4, BordWhite 5, Ombra&Bordo 6); the Reset entry sets both to false and 0.
            app.PrioritaTop = 1;
            app.ListTagFxCategoria.Add(tagCateFx);
            appEffettiList.Add(app);


            app = new AppEffettiDM();
            app.tagFxApp = TagFxApp.Puzzle;
            // Puzzle has no shader; it carries a mask PNG from the effects resource folder
            // instead.
            app.PathFileMaschera = pathEffettiPNG + "puzzle.png";
            app.Titolo = "Puzzle";
            app.PathIco = path + "puzzle.png";
            app.ListTagFxCategoria.Add(tagCateFx);
            appEffettiList.Add(app);


            app = new AppEffettiDM();
            app.tagFxApp = TagFxApp.Shadow;
            // Built-in WPF drop shadow with default settings.
            app.EffectFX = new DropShadowEffect() { };
            app.Titolo = "Ombra";
            app.PathIco = path + "ombra.png";
            app.ListTagFxCategoria.Add(tagCateFx);
            app.IsTop = true;
            app.IsSettings = true;
            app.PrioritaTop = 4;
            appEffettiList.Add(app);
            
            app = new AppEffettiDM();
            app.tagFxApp = TagFxApp.BordoGrigio;
            app.Titolo = "BordGray";
            app.PathIco = path + "bordinogrigio.png";
            app.IsSpeciale = true;
            app.ListTagFxCategoria.Add(tagCateFx);
            appEffettiList.Add(app);

            app = new AppEffettiDM();
            app.tagFxApp = TagFxApp.BordoBianco;
            app.Titolo = "BordWhite";
            app.PathIco = path + "bordinobianco.png";
            app.IsSpeciale = true;
            app.IsTop = true;
            app.PrioritaTop = 5;
            app.ListTagFxCategoria.Add(tagCateFx);
            appEffettiList.Add(app);

            app = new AppEffettiDM();
            app.tagFxApp = TagFxApp.Polaroid;
            app.Titolo = "Polaroid";
            app.PathIco = path + "polaroid.png";
            app.IsSpeciale = true;
            app.ListTagFxCategoria.Add(tagCateFx);
            appEffettiList.Add(app);

            app = new AppEffettiDM();
            app.tagFxApp = TagFxApp.ShadowBorder;
            app.Titolo = "Ombra&Bordo";
            app.PathIco = path + "ombra_bordo.png";
            app.IsSpeciale = true;
            app.IsTop = true;
            app.PrioritaTop = 6;
            app.ListTagFxCategoria.Add(tagCateFx);
            appEffettiList.Add(app);


            app = new AppEffettiDM();
            app.tagFxApp = TagFxApp.SpecialShadow;
            app.Titolo = "Riflesso";
            app.PathIco = path + "riflesso.png";
            app.IsSpeciale = true;
            app.ListTagFxCategoria.Add(tagCateFx);
            appEffettiList.Add(app);

            app = new AppEffettiDM();
            app.tagFxApp = TagFxApp.BAndNEffBorder;
            app.EffectFX = new Monocromatico();
            app.Titolo = "B&N e Bordo";
            app.PathIco = path + "BN_Bordo.png";
            app.IsSpeciale = true;
            app.ListTagFxCategoria.Add(tagCateFx);
            appEffettiList.Add(app);

            app = new AppEffettiDM();
            app.tagFxApp = TagFxApp.PolaPlus;
            app.Titolo = "Pola Plus";
            app.PathIco = path + "polaplus.png";
            app.IsSpeciale = true;
            app.ListTagFxCategoria.Add(tagCateFx);
            appEffettiList.Add(app);

            app = new AppEffettiDM();
            app.tagFxApp = TagFxApp.MyPhotoInfo;
            app.Titolo = "Foto Info";
            app.PathIco = path + "fotoinfo.png";
            app.IsSpeciale = true;
            app.ListTagFxCategoria.Add(tagCateFx);
            appEffettiList.Add(app);

            #endregion
            #region BiancoEnero
            // From here entries go to BiancoeNero; B&N, Invecchiato and RGB also add Normale, so
            // they appear under both categories.
            tagCateFx = TagFxCategoria.BiancoeNero;
            app = new AppEffettiDM();
            app.tagFxApp = TagFxApp.Monocromatico;
            app.EffectFX = new Monocromatico();
            app.Titolo = "B&N";
            app.TitoloBreve = "B & W";
            app.PathIco = path + "bn.png";
            app.IsSpeciale = true;
            app.IsTop = true;
            app.PrioritaTop = 2;
            app.PrioritaViraggi = 0;
            app.ListTagFxCategoria.Add(tagCateFx);
            app.ListTagFxCategoria.Add(TagFxCategoria.Normale);
             appEffettiList.Add(app);
             
            app = new AppEffettiDM();
            app.tagFxApp = TagFxApp.SepiaEffect;
            // Sepia shader with fixed dark and light colours, desaturation and toning values set
            // up front.
            app.EffectFX = new SepiaEffect()
            {
                DarkColor = System.Windows.Media.Color.FromArgb(0, 73, 33, 1),
                LightColor = System.Windows.Media.Color.FromArgb(255, 251, 213, 181),
                DesaturationFactor = 0.5,
                Toned = 1
            };
            app.Titolo = "Seppia";
            app.TitoloBreve = "Seppia";
            app.PathIco = path + "seppia.png";
            // PrioritaViraggi sets the order inside the category; entries that do not set it fall
            // back to the default of AppEffettiDM.
            app.PrioritaViraggi = 1;
            app.IsSettings = true;
            app.ListTagFxCategoria.Add(tagCateFx);
            appEffettiList.Add(app);

            app = new AppEffettiDM();
            app.tagFxApp = TagFxApp.Pellicola;
            app.EffectFX = new PellicolaVecchia();
            app.Titolo = "Invecchiato";
            app.TitoloBreve = "Old Style";
            app.PathIco = path + "invecchiato.png";
            app.PrioritaViraggi = 2;
            app.IsSettings = true;
            app.ListTagFxCategoria.Add(tagCateFx);
            app.ListTagFxCategoria.Add(TagFxCategoria.Normale);
            appEffettiList.Add(app);

            app = new AppEffettiDM();
            app.tagFxApp = TagFxApp.Incarnato;
            app.EffectFX = new Incarnato();
            app.Titolo = "Incarnato";
            app.PathIco = path + "incarnato.jpg";
            app.PrioritaViraggi = 3;
            app.IsSettings = true;
            app.ListTagFxCategoria.Add(tagCateFx);
            appEffettiList.Add(app);

            app = new AppEffettiDM();
            app.tagFxApp = TagFxApp.Luminosita;
            app.EffectFX = new Regolazione() { Brightness = 0.1 };
            app.Titolo = "Schiarisci";
            app.PathIco = path + "schiarisci.jpg";
            app.IsTop = true;
            app.IsSettings = true;
            app.PrioritaTop = 3;
            app.PrioritaViraggi = 4;
            app.ListTagFxCategoria.Add(tagCateFx);
            appEffettiList.Add(app);

            app = new AppEffettiDM();
            app.tagFxApp = TagFxApp.Ombra;
            app.EffectFX = new Scurisci();
            app.Titolo = "Scurisci";
            app.IsSettings = true;
            app.PathIco = path + "scurisci.jpg";
            app.PrioritaViraggi = 5;
            app.ListTagFxCategoria.Add(tagCateFx);
            appEffettiList.Add(app);

            app = new AppEffettiDM();
            app.tagFxApp = TagFxApp.fx_RegolazioneColore;
            app.EffectFX = new RegolazioneColore();
            // The title has a leading space; the title lookups further down trim it before
            // matching, and the icon reuses the Schiarisci image.
            app.Titolo = " Regolazione";
            app.IsSettings = true;
            app.PathIco = path + "schiarisci.jpg";
            app.ListTagFxCategoria.Add(tagCateFx);
            appEffettiList.Add(app);

            app = new AppEffettiDM();
            app.tagFxApp = TagFxApp.Tonalita;
            app.EffectFX = new Tonalita();
            app.Titolo = "Tonalita";
            app.IsSettings = true;
            app.PathIco = path + "tonalita.jpg";
            app.PrioritaViraggi = 7;
            app.ListTagFxCategoria.Add(tagCateFx);
            appEffettiList.Add(app);

            app = new AppEffettiDM();
            app.tagFxApp = TagFxApp.FascioLuminoso;
            app.EffectFX = new FascioLuminoso();
            app.Titolo = "FascioLuminoso";
            app.TitoloBreve = "Flash";
            app.PathIco = path + "fascioluminoso.png";
            app.PrioritaViraggi = 8;
            app.IsSettings = true;
            app.ListTagFxCategoria.Add(tagCateFx);
            appEffettiList.Add(app);
          
            app = new AppEffettiDM();
            app.tagFxApp = TagFxApp.RGB;
            app.EffectFX = new RGBChannel();
            app.Titolo = "RGB"; 
            app.PathIco = path + "RGB.jpg";
            // RGB adds BiancoeNero here and Normale further down, like B&N and Invecchiato.
            app.ListTagFxCategoria.Add(tagCateFx);
            app.PrioritaViraggi = 10;
            app.IsSettings = true;
            app.ListTagFxCategoria.Add(TagFxCategoria.Normale);
            appEffettiList.Add(app);

            #endregion
            #region Abstract

            // Every entry in the Astratto group is a shader effect flagged IsSettings.
            tagCateFx = TagFxCategoria.Astratto;
            app = new AppEffettiDM();
            app.tagFxApp = TagFxApp.Bande;
            app.EffectFX = new Bande();
            app.Titolo = "Bande";
            app.PathIco = path + "Bande.png";
            app.IsSettings = true;
            app.ListTagFxCategoria.Add(tagCateFx);
            appEffettiList.Add(app);

            app = new AppEffettiDM();
            app.tagFxApp = TagFxApp.Carboncino;
            app.EffectFX = new Carboncino();
            app.Titolo = "Carboncino";
            app.TitoloBreve = "Carbon";
            app.PathIco = path + "carboncino.png";
            app.IsSettings = true;
            app.ListTagFxCategoria.Add(tagCateFx);
            appEffettiList.Add(app);

            app = new AppEffettiDM();
            app.tagFxApp = TagFxApp.Congelato;
            app.EffectFX = new Congelato();
            app.Titolo = "Congelato";
            app.TitoloBreve = "Frozen";
            app.PathIco = path + "congelato.png";
            app.IsSettings = true;
            app.ListTagFxCategoria.Add(tagCateFx);
            appEffettiList.Add(app);

            app = new AppEffettiDM();
            app.tagFxApp = TagFxApp.Fumetto;
            app.EffectFX = new Fumetto();
            app.Titolo = "Fumetto";
            app.TitoloBreve = "Cartoon";
            app.PathIco = path + "fumetto.png";
            app.IsSettings = true;
            app.ListTagFxCategoria.Add(tagCateFx);
            appEffettiList.Add(app);

            app = new AppEffettiDM();
            app.tagFxApp = TagFxApp.Matita;
            app.EffectFX = new Matita();
            app.Titolo = "Matita";
            app.TitoloBreve = "Pencil";
            app.PathIco = path + "matita.png";
            app.IsSettings = true;
            app.ListTagFxCategoria.Add(tagCateFx);
            appEffettiList.Add(app);

            app = new AppEffettiDM();
            app.tagFxApp = TagFxApp.MatitaPlus;
            // Starts with sensitivity 0.8 and colour detail 2 instead of the shader's defaults.
            app.EffectFX = new MatitaPlus() { Sensitivity = 0.8, ColorDetail = 2 };
            // Leading spaces in both titles; the trimmed "Graffiti" is what the foto-quadro title
            // lists match.
            app.Titolo = " Graffiti";
            app.TitoloBreve = " Sketch";
            app.IsSettings = true;
            app.PathIco = path + "graffiti.png";
            app.ListTagFxCategoria.Add(tagCateFx);
            appEffettiList.Add(app);

            app = new AppEffettiDM();
            app.tagFxApp = TagFxApp.Pioggia;
            app.EffectFX = new Pioggia();
            app.Titolo = "Pioggia";
            app.PathIco = path + "pioggia.png";
            app.IsSettings = true;
            app.ListTagFxCategoria.Add(tagCateFx);
            appEffettiList.Add(app);

            app = new AppEffettiDM();
            app.tagFxApp = TagFxApp.Rilievo;
            app.EffectFX = new Rilievo();
            app.Titolo = "Rilievo";
            app.PathIco = path + "rilievo.png";
            app.IsSettings = true;
            app.ListTagFxCategoria.Add(tagCateFx);
            appEffettiList.Add(app);

            app = new AppEffettiDM();
            app.tagFxApp = TagFxApp.Vetro;
            app.EffectFX = new Vetro();
            app.IsSettings = true;
            app.Titolo = "Vetro";
            app.PathIco = path + "vetro.png";
            app.ListTagFxCategoria.Add(tagCateFx);
            appEffettiList.Add(app);
            
            
            // Reset gets its own category, so it is hidden from the other category views of
            // AppEffettiList while still reachable through the title lists.
            tagCateFx = TagFxCategoria.Reset;
            app = new AppEffettiDM();            
            app.tagFxApp = TagFxApp.Reset;
            app.Titolo = "Reset";
            app.TitoloBreve = "Reset";
            app.PathIco = path + "ombra.png";
            app.IsSpeciale = false;
            app.IsTop = false;
            app.PrioritaTop = 0;
            app.ListTagFxCategoria.Add(tagCateFx);
            appEffettiList.Add(app);
            
            #endregion

        }

        /// <summary>
        /// Popola Liste GetListIsTop e GetListDiTendenza
        /// </summary>
        public void PopolaListe_Top_Tendenza()
        {
            // Passes the full catalog and the top list of a new MultiFotoVM to NodoFunction and
            // stores the two lists it returns; no change notification is raised for them.
            MultiFotoVM multiFotoVM = new MultiFotoVM();
          
            NodoFunction.ListeIsTopDiTendenza lis = nodoFunction.CreaListeTop_Tendenza(appEffettiList, multiFotoVM.GetListaTop());
            ListaIsTop  = lis.ListaIsTop;
            ListaDiTendenza = lis.ListaDiTendenza;
        }

        /// <summary>
        /// Popola Liste CategorieDett_Cornici
        /// </summary>
        public void PopolaCategorieDettCornici()
        {
            ListaCategorieDett_Cornici = PopolaCategorieDett(TagFxFamiglia.cornici);
        }

        /// <summary>
        /// Popola Liste CategorieDett_Filtri
        /// </summary>
        public void PopolaCategorieDettFiltri()
        {
            ListaCategorieDett_Filtri = PopolaCategorieDett(TagFxFamiglia.filtri);
        }

        /// <summary>
        /// Popola Liste CategorieDett_Maschere
        /// </summary>
        public void PopolaCategorieDettMaschere()
        {
            ListaCategorieDett_Maschere = PopolaCategorieDett(TagFxFamiglia.maschere);
        }
      
        /// <summary>
        /// All three category lists come from NodoFunction by family; the public wrappers above
        /// only choose the family and the property to store into.
        /// </summary>
        private ObservableCollection<CategoriaDettDM> PopolaCategorieDett(TagFxFamiglia tag)
        {
            return this.nodoFunction.GetListaCategorieDett(tag);
        }

        #endregion Metodi appliedini per popolare liste Apps e Dett

        #region Passaggio Nodo - ? - popolamento Lista icone
        /// <summary>
        /// Selecting a category clears every highlight, highlights the new one, rebuilds the icon
        /// list from its node and name, then tells bindings to re-read the icons.
        /// </summary>
        [XmlIgnore]
        public FxTool.DataModel.CategoriaDettDM SelectedCategorieDett
        {
            get
            {
                
                return this.categorieDettDM;
            }
            set
            {
                //resetta colori testo
                ResetColorText(false);
                categorieDettDM = value;
                // A null selection only clears highlights and still raises the icon change, so the
                // view re-reads the unchanged icon list.
                if (categorieDettDM != null)   
                {
                    categorieDettDM.ColorText = colorCatText;
                    this.CreaAppItemList(categorieDettDM.Nodo, categorieDettDM.Nome);
                }
                    
                //bindProperty
                ListaIcoFXChanged();                
            }
        }

        public void SelectedPiuUsati()
        {
            //resetta colori testo
            ResetColorText(false);
            ColorPiuUsati = colorCatText;

            // Takes the node registered for the current family; FirstOrDefault returns null when
            // no entry matches, and reading Nodo then throws, so the family needs an entry in
            // ListaStrTagNodo.
            string nodo = nodoFunction.ListaStrTagNodo.FirstOrDefault(x => x.TagFamiglia == tag_FxFamiglia).Nodo;
            // Uses "PiuUsati" as the category name passed to NodoFunction for the most-used icons.
            this.CreaAppItemList(nodo, "PiuUsati");
            ListaIcoFXChanged();
        }

        /// <summary>
        /// Sets the most-used colour back to Black; with onlyPiuUsati false it also resets every
        /// category's text colour.
        /// </summary>
        private void ResetColorText(bool onlyPiuUsati)
        {
            string colorDefault = "Black";
            ColorPiuUsati = colorDefault;

            if (onlyPiuUsati) return;

            if (ListaCategorieDett_Cornici != null)
            {
                foreach (CategoriaDettDM cat in ListaCategorieDett_Cornici)
                    cat.ColorText = colorDefault;
            }

            if (ListaCategorieDett_Filtri != null)
            {
                foreach (CategoriaDettDM cat in ListaCategorieDett_Filtri)
                    cat.ColorText = colorDefault;
            }

            // The mask list is read without a null check, so it must have been populated, which
            // both constructors do.
            foreach (CategoriaDettDM cat in ListaCategorieDett_Maschere)
                cat.ColorText = colorDefault;
        }

        /// <summary>
        /// Lista delle Categorie della famiglia attuale, con la prima categoria selezionata
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<CategoriaDettDM> GetListaCategorieDett
        {
            get
            {
                // Reading this property has side effects: it highlights the first category,
                // rebuilds ListaAppIcone from it and returns the list, so the list must hold at
                // least one item.
                if (tag_FxFamiglia == TagFxFamiglia.cornici)
                {
                    ListaCategorieDett_Cornici[0].ColorText = colorCatText;
                    this.CreaAppItemList(ListaCategorieDett_Cornici[0].Nodo, ListaCategorieDett_Cornici[0].Nome);
                    return ListaCategorieDett_Cornici;
                }
                if (tag_FxFamiglia == TagFxFamiglia.filtri)
                {
                    ListaCategorieDett_Filtri[0].ColorText = colorCatText;
                    this.CreaAppItemList(ListaCategorieDett_Filtri[0].Nodo, ListaCategorieDett_Filtri[0].Nome);
                    return ListaCategorieDett_Filtri;
                }
                if (tag_FxFamiglia == TagFxFamiglia.maschere)
                {
                    ListaCategorieDett_Maschere[0].ColorText = colorCatText;
                    this.CreaAppItemList(ListaCategorieDett_Maschere[0].Nodo, ListaCategorieDett_Maschere[0].Nome);
                    return ListaCategorieDett_Maschere;
                }
                // Families with no category list (effects, trending, none) give null.
                return null;
            }
        }
     
        #endregion

        #region tag

        /// <summary>
        /// Famiglia di Cornici ecc ecc
        /// </summary>
        [XmlIgnore]
        public TagFxFamiglia Tag_FxFamiglia
        {
            get{ return this.tag_FxFamiglia;}
            set
            {
                // Only the most-used colour is reset here; category highlights are redone when
                // bindings re-read GetListaCategorieDett, which marks the first category.
                ResetColorText(true);

                tag_FxFamiglia = value;
               
                // Raised before the icon change so that a binding re-reading the categories
                // rebuilds ListaAppIcone before the icon list is re-read.
                OnPropertyChanged("GetListaCategorieDett"); 
                ListaIcoFXChanged();
            }
        }
        [XmlIgnore]
        private TagFxFamiglia tag_FxFamiglia;

        /// <summary>
        /// Tipo di Categoria
        /// </summary>
        [XmlIgnore]
        public TagFxCategoria Tag_FxCategoria
        {
            get{return this.tag_FxCategoria;}
            set
            {
                // Changes the catalog filter; AppEffettiList is recomputed on its next read, which
                // the notification triggers.
                tag_FxCategoria = value;
                ListaIcoFXChanged();
            }
        }        
        [XmlIgnore]
        private TagFxCategoria tag_FxCategoria;
        //---------------------------------
        //---------------------------------

        public void ListaIcoFXChanged()
        {
            //Forza a repaint della lista delle icone
            OnPropertyChanged("GetListaIcoFX"); 
        }

        [XmlIgnore]
        public ObservableCollection<AppEffetti> GetListaIcoFX
        {
            get
            {
              
                // Frame, filter and mask families show the icons built by CreaAppItemList, effects
                // show the filtered catalog, trending shows its list.
                if (tag_FxFamiglia == TagFxFamiglia.cornici ||
                    tag_FxFamiglia == TagFxFamiglia.filtri ||
                    tag_FxFamiglia == TagFxFamiglia.maschere)
                {
                    return ListaAppIcone;
                }
                else if (tag_FxFamiglia == TagFxFamiglia.effetti)
                    return AppEffettiList;
                else if (Tag_FxFamiglia == TagFxFamiglia.di_tendenza)
                    return ListaDiTendenza;
                else ListaAppIcone = null;

                // For any other family ListaAppIcone has just been set to null, so null is
                // returned and the stale icons are dropped.
                return ListaAppIcone;
            }

        }

        [XmlIgnore]
        public ObservableCollection<AppEffetti> GetListaEffettiFotoQuadro
        {
            get
            {
                // Matching is by substring: an effect is kept when its trimmed title appears
                // anywhere in this string, so "Seppia" and " Graffiti" are kept and "Pioggia" is
                // not; results keep catalog order.
                string efftitle = "B&NInvecchiatoFumettoCongelatoGraffitiSeppiaFascioLuminosoReset";
                return new ObservableCollection<AppEffetti>(appEffettiList.Where(x => efftitle.Contains(x.Titolo.Trim())).ToList());
            }
        }

        [XmlIgnore]
        public ObservableCollection<AppEffetti> GetListaEffettiFotoQuadroPlus
        {
            get
            {
                // Same titles as the list above plus Ritaglia, so the crop entry comes first in
                // catalog order.
                string efftitle = "RitagliaB&NInvecchiatoFumettoCongelatoGraffitiSeppiaFascioLuminosoReset";
                return new ObservableCollection<AppEffetti>(appEffettiList.Where(x => efftitle.Contains(x.Titolo.Trim())).ToList());
            }
        }

        [XmlIgnore]
        public ObservableCollection<AppEffetti> GetListaEffettiAction
        {
            get
            {
                // Smaller set: Ritaglia, B&N, Invecchiato, Fumetto and Seppia; Reset is not
                // included here.
                string efftitle = "RitagliaB&NInvecchiatoFumettoSeppia";
                return new ObservableCollection<AppEffetti>(appEffettiList.Where(x => efftitle.Contains(x.Titolo.Trim())).ToList());
            }
        }

        public event EventHandler EventRemoveEffect;
        public void RemoveEffect()
        {
            // Selections are cleared only when someone is subscribed; with no handler the call
            // does nothing.
            if (EventRemoveEffect != null)
            {
                AppEffettiListSelectedFalse();
                EventRemoveEffect(this, new EventArgs());
            }
        }

        /// <summary>
        /// Uses the current family; see the three-argument overload.
        /// </summary>
        public void CreaAppItemList(string Nodo, string Categoria)
        {
            CreaAppItemList(Nodo, Categoria, this.tag_FxFamiglia);
        }

        public void CreaAppItemList(string Nodo, string Categoria, TagFxFamiglia tagFamiglia)
        {
            // Empty node or category, or no family, leaves the current icon list untouched.
            if (string.IsNullOrEmpty(Nodo) || string.IsNullOrEmpty(Categoria) || tagFamiglia == TagFxFamiglia.no_selezionato)
                return;
         
            // Clears pending downloads from PhotoLoader before the new list is requested.
            PhotoLoader.Loader.ClearDownload();
           
            // The list is replaced without a change notification; callers raise ListaIcoFXChanged
            // afterwards.
            ListaAppIcone = nodoFunction.GetListaGrafiche(Nodo, Categoria, tagFamiglia);

            // Marks only the stored frame ID again; the stored mask ID is not used here, and each
            // icon must carry GraficawithImage.
            if (this.IDGraSelected > 0)
            {
                AppEffetti app = ListaAppIcone.FirstOrDefault(x =>
                    x.GraficawithImage.IDGrafica == this.IDGraSelected);
                if (app != null) app.IsSelected = true;
            }
           
        }

        /// <summary>
        /// Same as above but passes an empty category name, so NodoFunction gets only the node and
        /// family.
        /// </summary>
        public void CreaAppItemList(string Nodo, TagFxFamiglia tagFamiglia)
        {
            if (string.IsNullOrEmpty(Nodo) || tagFamiglia == TagFxFamiglia.no_selezionato)
                return;

            PhotoLoader.Loader.ClearDownload();

            ListaAppIcone = nodoFunction.GetListaGrafiche(Nodo, "", tagFamiglia);

            if (this.IDGraSelected > 0)
            {
                AppEffetti app = ListaAppIcone.FirstOrDefault(x =>
                    x.GraficawithImage.IDGrafica == this.IDGraSelected);
                if (app != null) app.IsSelected = true;
            }

        }

        public void CaricaLista(string Nodo, TagFxFamiglia tagFamiglia, ListBox ls)
        {
            // Loads once per instance: as soon as ListaMagicIcone has items, later calls return
            // immediately.
            if (ListaMagicIcone.Count > 0)return;

            if (string.IsNullOrEmpty(Nodo) || tagFamiglia == TagFxFamiglia.no_selezionato)
                return;

            PhotoLoader.Loader.ClearDownload();

           // The icon list is fetched in this call; only the adding is deferred.
           var temp = nodoFunction.GetListaGrafiche(Nodo, "", tagFamiglia);
         
            ListaMagicIcone.Clear();
           // All items are added in one action queued on the ListBox's dispatcher at Background
           // priority, so it runs after higher-priority dispatcher work and on the list's thread.
           ls.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
           {
               foreach (AppEffetti ap in temp)
               {
                   ListaMagicIcone.Add(ap);
               }
           }));
        }
        #endregion
        
        #region Preferiti
       
        /// <summary>
        /// Rewrites the whole favourites file from ListaPreferiti; FileMode.Create truncates an
        /// existing file, and write or serialization errors are not caught here.
        /// </summary>
        public void SaveListaPreferiti()
        {
            string rootPath = getFullPath_FileEffetti();
            if (string.IsNullOrEmpty(rootPath))
                return;            
            
            ObservableCollection<AppEffetti> PreferitiList = ListaPreferiti;
            XmlSerializer serializer = new XmlSerializer(typeof(ObservableCollection<AppEffetti>));
            using (System.IO.Stream file = System.IO.File.Open(rootPath, System.IO.FileMode.Create))
            {
                serializer.Serialize(file, PreferitiList);
                file.Close();
                file.Dispose();
            }     
        }

        /// <summary>
        /// Returns the saved favourites, or null when the path is empty, the file is missing or
        /// reading fails for any reason, including malformed XML.
        /// </summary>
        private static ObservableCollection<AppEffetti> GetXML()
        {
            ObservableCollection<AppEffetti> PreferitiList = null;
            try
            {
                string rootPath = getFullPath_FileEffetti();
                if (string.IsNullOrEmpty(rootPath))
                    return null;

                if (System.IO.File.Exists(rootPath))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(ObservableCollection<AppEffetti>));
                    using (System.IO.FileStream file = new System.IO.FileStream(rootPath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                    {
                        PreferitiList =(ObservableCollection<AppEffetti>)serializer.Deserialize(file);
                        file.Close();
                        file.Dispose();
                    }
                }
            }
            catch (Exception) { }
            return PreferitiList;
        }

        /// <summary>
        /// Carica lista Preferiti
        /// </summary>
        private void LoadListaPreferiti()
        {
            // Loaded entries are appended, so the list is expected to be empty when this runs, as
            // it is from CreaAppListe.
            if (ListaPreferiti == null)
                ListaPreferiti = new ObservableCollection<AppEffetti>();

            try
            {
                ObservableCollection<AppEffetti> prefLoad = GetXML();
                if (prefLoad != null)
                {
                    foreach (AppEffetti app in prefLoad)
                    {
                        try
                        {
                            // Marks each loaded entry as a favourite; a failure on one entry skips
                            // only that entry.
                            app.IsPreferiti = true;
                            ListaPreferiti.Add(app);
                        }
                        catch { }
                    } 
                }
            }
            catch (Exception) { }      
        }
       
        #endregion

        /// <summary>
        /// Ritorna app da e: DragEventArgs
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private AppEffetti GetAppEffetti(System.Windows.DragEventArgs e)
        {
            Dictionary<string, List<AppEffetti>> app = null;
            try
            {
                // The drag payload must be a dictionary of AppEffetti lists; any other format or a
                // failed read gives null.
                app = (Dictionary<string, List<AppEffetti>>)e.Data.GetData(typeof(Dictionary<string, List<AppEffetti>>));
            }
            catch { return null; }

            if (app == null) return null;

            if (app.Keys.Count == 0) return null;

            // Returns the first effect under the "py:AppEffetti" key; a non-empty dictionary
            // without that key, or with an empty list under it, throws.
            return app["py:AppEffetti"][0];
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            // The handler is copied to a local first so it cannot become null between the check
            // and the call if another thread unsubscribes.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #region Xml XmlIgnore
        /// <summary>
        /// Backing field of SelectedCategorieDett; null until a category is selected.
        /// </summary>
        [XmlIgnore]
        private FxTool.DataModel.CategoriaDettDM categorieDettDM;
         #endregion


    }
}
