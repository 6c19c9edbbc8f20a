/*
 * Theme catalogue model: a collection of themes, each holding its pages, where every settable
 * property raises a change notification through ThemeViewModel. ThemesManager reads and writes
 * these classes with XmlSerializer. Read-only properties such as the page counts are not written,
 * and the page list, which has no setter, is filled by the serializer adding items to it. Page
 * counts treat a first page whose name contains "copertina" as a cover and leave it out.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using System.Windows;

namespace TorvoLin.Manager
{
    [Serializable]
    public class Themes : ObservableCollection<Theme>
    {
        /// <summary>
        /// Case-insensitive lookup by name. A null name or no match gives null, and every theme
        /// scanned must have a non-null Name.
        /// </summary>
        public Theme GetTema(string nome)
        {
            if (nome == null)
            { return null; }
            return this.Where(x => x.Name.ToLower() == nome.ToLower()).FirstOrDefault();
        }
    }

    [Serializable()]
    public class Theme : ThemeViewModel
    {
        /// <summary>
        /// Default pack URI for the theme image.
        /// </summary>
        private string _PathImage = "pack://application:,,,/CreaTemiSilver;component/Images/empitycam.png";
        private string _Name = "";
        private string _IDFormato;
        private int _NumFoto = 0;
        private PagesTheme _ListaPagine = new PagesTheme();
        private bool _RotateMisure=false;
        private bool _PagineDoppie = false;
        private string _TagStampa = "";
        private string _Gruppo = "";
        private string _GruppoDettaglio = "";
        private string _Famiglia = "fotolibri";

        public string PathImage
        {
            get { return _PathImage; }
            set { _PathImage = value; RaisePropertyChangedEvent("PathImage"); }
        }
        public string Name
        {
            get { return _Name; }
            set { _Name = value; RaisePropertyChangedEvent("Name"); }
        }

       public string IDFormato
            {
                get { return _IDFormato; }
                set { _IDFormato = value; RaisePropertyChangedEvent("IDFormato"); }
            }


        public int NumFoto
        {
            get { return _NumFoto; }
            set { _NumFoto = value; RaisePropertyChangedEvent("NumFoto"); }
        }

        
        /// <summary>
        /// Counts every page, the cover included.
        /// </summary>
        public int NumPage
        {
            get { return _ListaPagine.Count; }
        }

      /// <summary>
      /// Needs at least one page with a non-null name. Example: 21 pages whose first is named
      /// "Copertina" gives 20.
      /// </summary>
      public int NumPageReal
      {
          get { int numeroPagine = NumPage;
              if (ListaPagine[0].Name.ToLower().Contains("copertina"))
                  numeroPagine -= 1;
              return numeroPagine;
          }
      }

        /// <summary>
        /// Has no setter; the collection is only assigned by its field initializer, and
        /// XmlSerializer fills it in place.
        /// </summary>
        public PagesTheme ListaPagine
        {
            get { return _ListaPagine; }
        }

        public bool RotateMisure
        {
            get { return _RotateMisure; }
            set { _RotateMisure = value; RaisePropertyChangedEvent("RotateMisure"); }        
        }

        public bool PagineDoppie
        {
            get { return _PagineDoppie; }
            set { _PagineDoppie = value; RaisePropertyChangedEvent("DoppiePagine"); }
        }

        public string TagStampa
        {
            get { return _TagStampa; }
            set { _TagStampa = value; RaisePropertyChangedEvent("TagStampa"); }
        }

        public string Gruppo
        {
            get { return _Gruppo; }
            set { _Gruppo = value; RaisePropertyChangedEvent("Gruppo"); }
        }

        public string GruppoDettaglio
        {
            get { return _GruppoDettaglio; }
            set { _GruppoDettaglio = value; RaisePropertyChangedEvent("GruppoDettaglio"); }
        }

        public string Famiglia
        {
            get { return _Famiglia; }
            set { _Famiglia = value; RaisePropertyChangedEvent("Famiglia"); }
        }


        /// <summary>
        /// Computed like NumPageReal, then doubled for double pages: 21 pages with a cover gives
        /// 20, or 40 with PagineDoppie.
        /// </summary>
        public int GetNumPage()
        {
            int numeroPagine = NumPage;
            if (ListaPagine[0].Name.ToLower().Contains("copertina"))
                numeroPagine -= 1;
            if (_PagineDoppie)
                numeroPagine *= 2;
            return numeroPagine;
        }

    }

    [Serializable()]
    public class PageTheme : ThemeViewModel
    {
        private string _Name;
        private string _Background;
        private string _Layout;
        private string _LayoutName;
        private string _Example;
        private int _IDGrafica;
        public string Name
        {
            get { return _Name; }
            set { _Name = value; RaisePropertyChangedEvent("Name"); }
        }
        public string Background
        {
            get { return _Background; }
            set { _Background = value; RaisePropertyChangedEvent("Background"); }
        }
        public string Layout
        {
            get { return _Layout; }
            set { _Layout = value; RaisePropertyChangedEvent("Layout"); }
        }
        /// <summary>
        /// Not saved to XML. ThemesManager fills it with the bare layout file name on load, before
        /// Layout becomes a full path.
        /// </summary>
        [XmlIgnore()]
        public string LayoutName
        {
            get { return _LayoutName; }
            set { _LayoutName = value; RaisePropertyChangedEvent("LayoutName"); }
        }
        public string Example
        {
            get { return _Example; }
            set { _Example = value; RaisePropertyChangedEvent("Example"); }
        }
        public int IDGrafica
        {
            get { return _IDGrafica; }
            set { _IDGrafica = value; RaisePropertyChangedEvent("IDGrafica"); }
        }

    }

    /// <summary>
    /// Observable, so bound views see pages being added or removed.
    /// </summary>
    [Serializable]
    public class PagesTheme: ObservableCollection<PageTheme>
    {

    }
}
