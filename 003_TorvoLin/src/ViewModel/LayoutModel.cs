/*
 * Holds the state of the layout picker: effect filter flags, the selected layout path and a list
 * of LayOutElement entries built from the LY records that a LayOutManager loads. LoadLayout
 * filters those records by page ratio, cover measures, page type, image count, theme, favourite
 * flag and date type, then fills Layouts. It rebuilds the category and theme lists only when the
 * ratio or page type differs from the previous rebuild. LoadLayout2 runs the same filter but
 * returns a new collection. SfondiModel keeps three background source flags, and LayOutElement
 * wraps one layout image path with its date type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;
using CalroBex;
using CalroBex.LayoutElement;
using System.Windows;
using System.Windows.Controls;
using CommonData;
using System.Windows.Media.Effects;
using ShaderEffectLibrary;
using System.IO;

namespace TorvoLin.ViewModel
{
     public class LayoutModel : INotifyPropertyChanged
    {
         /// <summary>
         /// Label of the extra category that LoadLayout appends after the image count categories,
         /// paired with the value -10.
         /// </summary>
         const string layoutPersonali = "Personali";
        bool bordoombraEffect = false;
        
        bool bordoEffect = false;

        bool ombraEffect = false;

        /// <summary>
        /// Only VuotoEffect starts true; the other effect flags start false.
        /// </summary>
        bool vuotoeffect = true;

        bool tuttieffect = false;

        bool altrieffect = false;

        private bool showselected;

         /// <summary>
         /// Each setter here stores the value and raises PropertyChanged even when it is unchanged;
         /// nothing makes the effect flags exclusive, so setting one leaves the others as they
         /// were.
         /// </summary>
         public bool ShowSelected
         {
             get { return showselected; }
             set { showselected = value; RaisePropertyChangedEvent("ShowSelected"); }
         }

         public bool OmbraEffect
         {
             get { return ombraEffect; }
             set { ombraEffect = value; RaisePropertyChangedEvent("OmbraEffect"); }
         }

         public bool BordoEffect
         {
             get { return bordoEffect; }
             set { bordoEffect = value; RaisePropertyChangedEvent("BordoEffect"); }
         }

         public bool BordoOmbraEffect
         {
             get { return bordoombraEffect; }
             set { bordoombraEffect = value; RaisePropertyChangedEvent("BordoOmbraEffect"); }
         }

         public bool AltriEffect
         {
             get { return altrieffect; }
             set { altrieffect = value; RaisePropertyChangedEvent("AltriEffect"); }
         }

         public bool VuotoEffect
         {
             get { return vuotoeffect; }
             set { vuotoeffect = value; RaisePropertyChangedEvent("VuotoEffect"); }
         }

         public bool TuttiEffect
         {
             get { return tuttieffect; }
             set { tuttieffect = value; RaisePropertyChangedEvent("TuttiEffect"); }
         }

         public bool FirstTime { get; set; }

         string tuttititolo = "Tema >";

         /// <summary>
         /// Titolo del filtro "tutti"
         /// </summary>
         public string TuttiTitolo
         {
             get { return tuttititolo; }
             set { tuttititolo = value; RaisePropertyChangedEvent("TuttiTitolo"); }
         }

        string selectedLayout;
        /// <summary>
        /// Percorso del file LY selezionato
        /// </summary>
         public string SelectedLayout
         {
             get { return selectedLayout; }
             set { selectedLayout = value; RaisePropertyChangedEvent("SelectedLayout"); }
         }

         /// <summary>
         /// The lyManager field initializer runs before this body, so LoadData has an instance to
         /// fill; every LoadLayout query enumerates what it loaded.
         /// </summary>
         public LayoutModel()
         {
             CategorieLayout = new ObservableCollection<CategoriaLayout>();
             TemiLayout = new List<string>();
             lyManager.LoadData();
         }

         public int NumeroImmaginiCorrenti { get; set; }

         ObservableCollection<LayOutElement> layouts;
        /// <summary>
        /// Elenco dei path degli oggetti LY
        /// </summary>
         public ObservableCollection<LayOutElement> Layouts
         {
             get 
             {
                 // Created on first read, so callers such as LoadLayout can Clear and Add without
                 // a null check.
                 if (layouts == null)
                 {
                     layouts = new ObservableCollection<LayOutElement>();
                 }
                 return layouts; 
             }
             set { layouts = value; RaisePropertyChangedEvent("Layouts"); }
         }

         public LayOutManager lyManager = new LayOutManager();

         public ObservableCollection<CategoriaLayout> CategorieLayout { get; set; }

         public List<string> TemiLayout{ get; set; }

         /// <summary>
         /// Reloads the LY records and sets lastRapporto to -1, so the next LoadLayout call with
         /// any other ratio sees a change and rebuilds CategorieLayout and TemiLayout from the new
         /// data.
         /// </summary>
         public void RicaricaDati()
         {
             lyManager.ReloadData();
             lastRapporto = -1;
         }

        /// <summary>
        /// Ratio and page type of the call that last rebuilt the category and theme lists;
        /// lastRapporto starts at 0 and is compared exactly, without tolerance.
        /// </summary>
        double lastRapporto;
        string lastTema;
        int lastCategoria;
        ITypeLy lastTipoPagina;

        /// <summary>
        /// Shortcut for the full overload with preferito false and an empty date type, which
        /// selects the query branch with no date type match.
        /// </summary>
        public void LoadLayout(double rapporto, 
                               double risvoltoCop, 
                               double dorsoCop,
                                ITypeLy TipoPagina, 
                                string tema,
                                int categoria,                                 
                                bool iscalendario,
                                bool issmart= false)
        {
            LoadLayout(rapporto,risvoltoCop,dorsoCop,TipoPagina,tema,categoria,false,"",iscalendario, issmart);
          }

        /// <summary>
        /// Same as the full overload with an empty date type.
        /// </summary>
        public void LoadLayout(double rapporto,
                              double risvoltoCop,
                              double dorsoCop, 
                              ITypeLy TipoPagina,
                              string tema,
                              int categoria,
                              bool preferito,
                              bool iscalendario,
                              bool issmart = false)
        {
            LoadLayout(rapporto, risvoltoCop, dorsoCop, TipoPagina, tema, categoria, preferito, "",iscalendario, issmart);
        }

        /// <summary>
        /// Fills Layouts from the filtered LY records; the tolerances depend on page type, smart
        /// flag and date type, and a categoria below zero disables the image count filter, as does
        /// the -10 of the Personali category.
        /// </summary>
        public void LoadLayout(double rapporto, 
                               double risvoltoCop, 
                               double dorsoCop,
                               ITypeLy TipoPagina, 
                               string tema,
                               int categoria, 
                               bool preferito, 
                               string tipodatario,
                               bool iscalendario, 
                               bool issmart)
        {
            lastTema = tema;
            // NumeroImmaginiCorrenti keeps the requested category as passed, negative values
            // included.
            lastCategoria = NumeroImmaginiCorrenti = categoria;
            
            Layouts.Clear();

            List<LY> elements;

            // With no date type, a cover must match ratio within 0.1, spine within 0.2 and flap
            // within 0.05; any other page matches ratio within 0.1 when smart and 0.3 otherwise.
            // Each difference is rounded to two decimals first: for rapporto 1.5, a record at
            // 1.804 gives 0.304, rounded to 0.3, so it passes for a non-smart page but fails for a
            // smart one.
            if (tipodatario=="")
            {
                // A favourite record passes the last clause whatever the other arguments; a
                // non-favourite one passes only when preferito is false, its Datario does not
                // contain hvn in any case, and its file exists or it is smart. With preferito true
                // only favourites remain.
                elements = (from ly in this.lyManager
                            where (TipoPagina == ITypeLy.Copertina ?
                             Math.Abs(Math.Round(ly.Rapporto - rapporto, 2)) <= 0.1 &&
                             Math.Abs(Math.Round(ly.DorsoCop - dorsoCop, 2)) <= 0.2 &&
                             Math.Abs(Math.Round(ly.Risvolto - risvoltoCop, 2)) <= 0.05 : 
                             (issmart ? Math.Abs(Math.Round(ly.Rapporto - rapporto, 2)) <= 0.1 : Math.Abs(Math.Round(ly.Rapporto - rapporto, 2)) <= 0.3) )

                             && ly.Tipo == TipoPagina
                             && (categoria < 0 || ly.NumBoxImmagine == categoria)

                             && (string.IsNullOrEmpty(tema) ? true : ly.Tema == tema)
                             && (ly.Preferito || (ly.Preferito == preferito && !ly.Datario.ToLower().Contains("hvn") && (File.Exists(ly.FileName) || ly.IsSmart)))

                            select ly).ToList<LY>();                             
            }
            else
            {
                // With a date type, any non-cover page matches ratio within 0.5 whatever issmart
                // is, every record needs an existing file or the smart flag, favourites still pass
                // the favourite clause, and Datario must contain tipodatario ignoring case.
                elements = (from ly in this.lyManager
                            where (TipoPagina == ITypeLy.Copertina ?
                             Math.Abs(Math.Round(ly.Rapporto - rapporto, 2)) <= 0.1 &&
                             Math.Abs(Math.Round(ly.DorsoCop - dorsoCop, 2)) <= 0.2 &&
                             Math.Abs(Math.Round(ly.Risvolto - risvoltoCop, 2)) <= 0.05 : Math.Abs(Math.Round(ly.Rapporto - rapporto, 2)) <= 0.5)
                             && ly.Tipo == TipoPagina
                            && (File.Exists(ly.FileName) || ly.IsSmart)
                             && (categoria < 0 || ly.NumBoxImmagine == categoria)

                            && (string.IsNullOrEmpty(tema) ? true : ly.Tema == tema)
                             && (ly.Preferito || ly.Preferito == preferito)

                            && (ly.Datario.ToLower().Contains(tipodatario.ToLower()))

                            select ly).ToList<LY>();
            }

            // A record enters Layouts only when its smart and calendar flags equal the arguments;
            // CategorieLayout and TemiLayout are built from elements, before this check, so they
            // can list counts or themes with no visible layout.
            foreach (LY l in elements)
            {
                if (l.IsSmart == issmart && l.IsDatario == iscalendario)                                
                    Layouts.Add(new LayOutElement(l.getGrafica(), l.Datario));
            }
                
            // Runs on the first call whose ratio or page type differs from the last rebuild.
            // Because elements is already filtered by categoria and tema, a rebuild during a
            // filtered call lists only the matching categories and themes.
            if (lastRapporto != rapporto || lastTipoPagina != TipoPagina)
            {
                lastRapporto = rapporto;
                lastTipoPagina= TipoPagina;
                CategorieLayout.Clear();
                TemiLayout.Clear();
                // One category per distinct image count in ascending order: counts 2, 0, 2, 3 give
                // Solo testo, 2 foto, 3 foto, and then the Personali entry is appended.
                foreach (var item in elements.OrderBy(fr => fr.NumBoxImmagine).GroupBy(fr=> fr.NumBoxImmagine))
                {
                    CategoriaLayout cat = new CategoriaLayout();
                    cat.Descrizione = item.Key != 0 ? item.Key + " foto" : "Solo testo";
                    cat.NumeroImmagini = item.Key;
                    
                        this.CategorieLayout.Add(cat);
                }

                CategoriaLayout catpers = new CategoriaLayout();
                catpers.Descrizione = layoutPersonali;
                catpers.NumeroImmagini = -10;
                CategorieLayout.Add(catpers);

                // Distinct non-null themes in sorted order; a null theme group is skipped.
                foreach (var item in elements.OrderBy(fr => fr.Tema).GroupBy(fr => fr.Tema))
                {
                    if (item.Key != null)
                    {
                            TemiLayout.Add(item.Key.ToString());
                    }
                }
            }
            // Unless the date type contains HVN in upper case, or the page is smart, an
            // informational layout is appended as the last entry; this check is case-sensitive,
            // unlike the Datario filters.
            if(!tipodatario.Contains("HVN") && !issmart)
                Layouts.Add(new LayOutElement(LY.getGraficaLyInformativo(),""));
        }

        /// <summary>
        /// Runs the same filters as LoadLayout and returns the matches in a new collection. It
        /// still clears Layouts without refilling it and updates NumeroImmaginiCorrenti, but leaves
        /// the category and theme lists and lastRapporto alone and adds no informational layout.
        /// </summary>
        public ObservableCollection<LayOutElement> LoadLayout2(double rapporto, 
                                                                double risvoltoCop, 
                                                                double dorsoCop,
                                                                ITypeLy TipoPagina, 
                                                                string tema,
                                                                int categoria, 
                                                                bool preferito, 
                                                                string tipodatario,
                                                                bool iscalendario, 
                                                                bool issmart)
        {
            ObservableCollection<LayOutElement> ret = new ObservableCollection<LayOutElement>();

            lastTema = tema;
            lastCategoria = NumeroImmaginiCorrenti = categoria;

            Layouts.Clear();

            List<LY> elements;

            if (tipodatario == "")
            {
                // Unlike LoadLayout, a non-smart, non-cover page here matches ratio within 0.5,
                // not 0.3.
                elements = (from ly in this.lyManager
                            where (TipoPagina == ITypeLy.Copertina ?
                             Math.Abs(Math.Round(ly.Rapporto - rapporto, 2)) <= 0.1 &&
                             Math.Abs(Math.Round(ly.DorsoCop - dorsoCop, 2)) <= 0.2 &&
                             Math.Abs(Math.Round(ly.Risvolto - risvoltoCop, 2)) <= 0.05 :
                             (issmart ? Math.Abs(Math.Round(ly.Rapporto - rapporto, 2)) <= 0.1 : Math.Abs(Math.Round(ly.Rapporto - rapporto, 2)) <= 0.5))

                             && ly.Tipo == TipoPagina
                             && (categoria < 0 || ly.NumBoxImmagine == categoria)

                             && (string.IsNullOrEmpty(tema) ? true : ly.Tema == tema)
                             && (ly.Preferito || (ly.Preferito == preferito && !ly.Datario.ToLower().Contains("hvn") && (File.Exists(ly.FileName) || ly.IsSmart)))
                            select ly).ToList<LY>();
            }
            else
            {
                elements = (from ly in this.lyManager
                            where (TipoPagina == ITypeLy.Copertina ?
                             Math.Abs(Math.Round(ly.Rapporto - rapporto, 2)) <= 0.1 &&
                             Math.Abs(Math.Round(ly.DorsoCop - dorsoCop, 2)) <= 0.2 &&
                             Math.Abs(Math.Round(ly.Risvolto - risvoltoCop, 2)) <= 0.05 : Math.Abs(Math.Round(ly.Rapporto - rapporto, 2)) <= 0.5)
                             && ly.Tipo == TipoPagina
                            && (File.Exists(ly.FileName) || ly.IsSmart)
                             && (categoria < 0 || ly.NumBoxImmagine == categoria)

                            && (string.IsNullOrEmpty(tema) ? true : ly.Tema == tema)
                             && (ly.Preferito || ly.Preferito == preferito)

                            && (ly.Datario.ToLower().Contains(tipodatario.ToLower()))

                            select ly).ToList<LY>();
            }

            foreach (LY l in elements)
            {
                if (l.IsSmart == issmart && l.IsDatario == iscalendario)
                    ret.Add(new LayOutElement(l.getGrafica(), l.Datario));
            }
            return ret;
        }
        

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChangedEvent(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }

     /// <summary>
     /// Three flags for the background source shown in the list; each setter only stores and
     /// notifies, so setting one does not clear the others.
     /// </summary>
     public class SfondiModel : INotifyPropertyChanged
     {
         bool coloriSelected;

         /// <summary>
         /// impostato a true quando l'elenco presenta i colori come sfondi
         /// </summary>
         public bool ColoriSelected
         {
             get { return coloriSelected; }
             set { coloriSelected = value; RaisePropertyChangedEvent("ColoriSelected"); }
         }

         bool jalretixSelected;

         /// <summary>
         /// Impostato a true quando l'elenco presenta la grafiche di sfondio
         /// </summary>
         public bool JalretixSelected
         {
             get { return jalretixSelected; }
             set { jalretixSelected = value; RaisePropertyChangedEvent("JalretixSelected"); }
         }

         bool photoSelected;

         /// <summary>
         /// Impostato a true quando l'elenco presenta le foto (dai files utente) come sfondi
         /// </summary>
         public bool PhotoSelected
         {
             get { return photoSelected; }
             set { photoSelected = value; RaisePropertyChangedEvent("PhotoSelected"); }
         }

          #region INotifyPropertyChanged Members

          public event PropertyChangedEventHandler PropertyChanged;

          private void RaisePropertyChangedEvent(String propertyName)
          {
              if (PropertyChanged != null)
              {
                  PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
              }
          }

          #endregion
      }

     /// <summary>
     /// Rappresenta l'elemento contenente l'immagine per il layout
     /// </summary>
     public class LayOutElement : INotifyPropertyChanged
     {
         public LayOutElement() { }

         /// <summary>
         /// Sets both values through the properties, so each raises PropertyChanged, with no
         /// subscribers yet at construction.
         /// </summary>
         public LayOutElement(string PathSource, string Datario)
         {
             this.PathSource = PathSource;
             this.Datario = Datario;            
         }

         string _PathSource;
         /// <summary>
         /// Path sorgente del layout
         /// </summary>
         public string PathSource
         {
             get { return _PathSource; }
             set { _PathSource = value; RaisePropertyChangedEvent("PathSource"); }
         }

         string _Datario;

         /// <summary>
         /// Datario associato all'immagine
         /// </summary>
         public string Datario
         {
             get { return _Datario; }
             set { _Datario = value; RaisePropertyChangedEvent("Datario"); }
         }

         bool selected;
         /// <summary>
         /// Utile per l'evidenziazione
         /// </summary>
         public bool Selected
         {
             get { return selected; }
             set { selected = value; RaisePropertyChangedEvent("Selected"); }
         }

         #region INotifyPropertyChanged Members

         public event PropertyChangedEventHandler PropertyChanged;

         private void RaisePropertyChangedEvent(String propertyName)
         {
             if (PropertyChanged != null)
             {
                 PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
             }
         }

         #endregion
     }
}
