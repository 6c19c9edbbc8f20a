/*
 * Defines the view models and data types for the ticket and design chooser. Themes (TemaBiglietto)
 * own an observable list of ticket graphics (GraficaBiglietto), and both, like GraficaDesign,
 * raise PropertyChanged so selection and outside/inside toggles refresh the derived Visibility and
 * Brush properties a WPF view binds to. GraficaDesign carries a CustomizedProduct, a tree of page
 * layouts, text boxes and clip-art boxes built from XML by CustomizedProduct.Deserialize through
 * XmlSerializer. The collection classes with CaricaDaNodi copy an input sequence into an
 * ObservableCollection, raising one change notification per item added.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows;
using CommonData;

namespace CalroBex
{
    /// <summary>
    /// A ticket theme: a name, an icon and the graphics that belong to it, with a selection state
    /// the view uses to show or hide the theme's content.
    /// </summary>
    public class TemaBiglietto : INotifyPropertyChanged
    {
        public TemaBiglietto()
        {
        }

        private string nome;
        public string Nome {
            get {
                return nome;
            }
            set {
                nome = value;
                NotifyPropertyChanged("Nome");
            }
        }
        
        public FileDownloadInfo Icona { get; set; }

        /// <summary>
        /// Created with the object and exposed without a setter, so Grafiche is never null and
        /// callers fill the same collection instance.
        /// </summary>
        private ListaGraficheBiglietti grafiche = new ListaGraficheBiglietti();
        public ListaGraficheBiglietti Grafiche
        {
            get
            {
                return grafiche;
            }
        }

        private bool isSelect;
        public bool IsSelect {
            get {
                return isSelect;
            }
            set {
                isSelect = value;
                // IsVisible is derived from IsSelect, so it is notified here too; without this,
                // bindings on IsVisible would keep the old value.
                NotifyPropertyChanged("IsSelect");
                NotifyPropertyChanged("IsVisible");
            }
        }

        /// <summary>
        /// Visible only while IsSelect is true; Collapsed also takes no layout space.
        /// </summary>
        public Visibility IsVisible
        {
            get
            {
                if (!IsSelect)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void NotifyPropertyChanged(string strInfo)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(strInfo));
            }
        }
    }

    /// <summary>
    /// One ticket graphic with outside, inside and preview images, an outside/inside toggle that
    /// drives which side is shown, and a selection state.
    /// </summary>
    public class GraficaBiglietto : INotifyPropertyChanged
    {
        public GraficaBiglietto()
        {
        }
        
        private string nome;
        public string Nome {
            get {
                return nome;
            }
            set {
                nome = value;
                NotifyPropertyChanged("Nome");
            }
        }
        
        public FileDownloadInfo Esterno { get; set; }
        public FileDownloadInfo Interno { get; set; }
        public FileDownloadInfo Preview { get; set; }

        public GraficaWithImage GraficaInterno { get; set; }
        public GraficaWithImage GraficaEsterno { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void NotifyPropertyChanged(string strInfo)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(strInfo));
            }
        }

        /// <summary>
        /// Converts a hex string to a solid brush through BrushConverter; the callers here pass
        /// only the two fixed literals below.
        /// </summary>
        private System.Windows.Media.Brush BrushFromHex(string hexColorString)
        {
            return (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom(hexColorString);
        }

        /// <summary>
        /// Starts true, so a new graphic shows its outside side first.
        /// </summary>
        private bool isEsterno = true;
        public bool IsEsterno
        {
            get
            {
                return isEsterno;
            }
            set
            {
                isEsterno = value;
                NotifyPropertyChanged("IsEsterno");

                // ShowEsterno, ShowInterno, ColoreEsterno and ColoreInterno are all computed from
                // IsEsterno, so each is notified to make bindings read the new values.
                NotifyPropertyChanged("ShowEsterno");
                NotifyPropertyChanged("ShowInterno");

                NotifyPropertyChanged("ColoreEsterno");
                NotifyPropertyChanged("ColoreInterno");
            }
        }

        /// <summary>
        /// ShowEsterno and ShowInterno are opposites: exactly one is Visible for any value of
        /// IsEsterno.
        /// </summary>
        public Visibility ShowEsterno
        {
            get
            {
                if (!IsEsterno)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        public Visibility ShowInterno
        {
            get
            {
                if (IsEsterno)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Semi-transparent black (#88000000) while the outside side is active, opaque white
        /// otherwise; ColoreInterno is the mirror image, so the two are always swapped.
        /// </summary>
        public System.Windows.Media.Brush ColoreEsterno
        {
            get
            {
                return BrushFromHex(IsEsterno ? "#88000000" : "#FFFFFFFF");
            }
        }

        public System.Windows.Media.Brush ColoreInterno
        {
            get
            {
                return BrushFromHex((!IsEsterno) ? "#88000000" : "#FFFFFFFF");
            }
        }

        private bool isSelect;
        public bool IsSelect {
            get {
                return isSelect;
            }
            set {
                isSelect = value;
                // IsVisible depends on IsSelect and is notified alongside it.
                NotifyPropertyChanged("IsSelect");
                NotifyPropertyChanged("IsVisible");
            }
        }

        public Visibility IsVisible
        {
            get
            {
                if (!IsSelect)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }
    }

    /// <summary>
    /// A design entry with priority, name, category, locked-pages text, images and the parsed
    /// layout in XMLWeb; its text properties and selection notify bindings on change.
    /// </summary>
    public class GraficaDesign : INotifyPropertyChanged
    {
        public GraficaDesign()
        {
        }

        private int priorita;
        public int Priorita
        {
            get
            {
                return priorita;
            }
            set
            {
                priorita = value;
                NotifyPropertyChanged("Priorita");
            }
        }

        private string nome;
        public string Nome {
            get {
                return nome;
            }
            set {
                nome = value;
                NotifyPropertyChanged("Nome");
            }
        }

        private string categoria;
        public string Categoria {
            get {
                return categoria;
            }
            set {
                categoria = value;
                NotifyPropertyChanged("Categoria");
            }
        }

        private string pagineLockate;
        public string PagineLockate {
            get {
                return pagineLockate;
            }
            set {
                pagineLockate = value;
                NotifyPropertyChanged("PagineLockate");
            }
        }

        public FileDownloadInfo Icona { get; set; }
        public GraficaWithImage Grafica { get; set; }
        public GraficaWithImage Sfondo { get; set; }

        /// <summary>
        /// Layout tree as built by CustomizedProduct.Deserialize; the auto-property raises no
        /// change event when it is replaced.
        /// </summary>
        public CustomizedProduct XMLWeb { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void NotifyPropertyChanged(string strInfo)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(strInfo));
            }
        }

        private System.Windows.Media.Brush BrushFromHex(string hexColorString)
        {
            return (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom(hexColorString);
        }
        
        private bool isSelect;
        public bool IsSelect {
            get {
                return isSelect;
            }
            set {
                isSelect = value;
                NotifyPropertyChanged("IsSelect");
                // IsVisible is derived from IsSelect, so both are notified.
                NotifyPropertyChanged("IsVisible");
            }
        }

        public Visibility IsVisible
        {
            get
            {
                if (!IsSelect)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }
    }

    /// <summary>
    /// Position and size of the cover area in integer units, read as the BookCoverProduct element
    /// of the layout XML.
    /// </summary>
    public class BookCoverProduct
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public int Top { get; set; }
        public int Left { get; set; }
    }
    /// <summary>
    /// XmlRoot sets the element name only when a Box_Layout is serialized as the document root;
    /// nested inside a page list, the element name comes from the list.
    /// </summary>
    [global::System.Xml.Serialization.XmlRootAttribute(ElementName = "Box_Layout")]
    public class Box_Layout
    {
        public int WidthBox { get; set; }
        public int HeightBox { get; set; }
        public int XBox { get; set; }
        public int YBox { get; set; }
        public string BoxInfo { get; set; }
        public string BlendImage { get; set; }
    }
    [global::System.Xml.Serialization.XmlInclude(typeof(Box_Layout))]
    public class ListBoxLayout : List<Box_Layout>
    {

    }
    /// <summary>
    /// One text box of a page layout: default text, position and size, line count, font, size,
    /// colors, rotation, mode and alignment codes, plus a flag for preview visibility. The integer
    /// codes are stored as read from XML.
    /// </summary>
    public class Box_Text
    {
        public string TextDefault { get; set; }
        public int WidthText { get; set; }
        public int HeightText { get; set; }
        public int XText { get; set; }
        public int YText { get; set; }
        public int LineeText { get; set; }
        public string FontText { get; set; }
        public int SizeText { get; set; }
        public string ColorText { get; set; }
        public string BoxColorText { get; set; }
        public int RotazioneText { get; set; }
        public int ModeText { get; set; }
        public int AllineamentoText { get; set; }
        public int AllineamentoVertText { get; set; }
        public string TextInfo { get; set; }
        public bool VisibleInPreview { get; set; }
    }

    [global::System.Xml.Serialization.XmlInclude(typeof(Box_Text))]
    public class ListBoxText : List<Box_Text>
    {

    }

    /// <summary>
    /// One clip-art box of a page layout: position, size, image path and tags.
    /// </summary>
    public class Box_ClipArt
    {
        public int WidthBox { get; set; }
        public int HeightBox { get; set; }
        public int XBox { get; set; }
        public int YBox { get; set; }
        public string PathClipArt { get; set; }

        public string BoxInfo { get; set; }
        public string TagClipArt { get; set; }
    }

    [global::System.Xml.Serialization.XmlInclude(typeof(Box_ClipArt))]
    public class ListaClipArt : List<Box_ClipArt>
    {

    }

    /// <summary>
    /// One page of a layout holding its image boxes, text boxes and clip-art boxes. A list property
    /// whose element is missing from the XML stays null after deserialization.
    /// </summary>
    [global::System.Xml.Serialization.XmlInclude(typeof(ListBoxLayout))]
    [global::System.Xml.Serialization.XmlInclude(typeof(ListBoxText))]
    public class Page_Layout
    {
        public ListBoxLayout ListBoxLayout { get; set; }
        public ListBoxText ListBoxText { get; set; }
        public ListaClipArt ListaClipArt { get; set; }

        public string PageInfo { get; set; }
        public bool ElementTemplateDisabled { get; set; }
    }

    [global::System.Xml.Serialization.XmlInclude(typeof(Page_Layout))]
    public class ListPageLayout : List<Page_Layout>
    {

    }
    /// <summary>
    /// Root of the product layout XML. XmlSerializer maps element names to the public property
    /// names below, so renaming a property changes the XML it accepts.
    /// </summary>
    [global::System.Xml.Serialization.XmlInclude(typeof(ListPageLayout))]
    [global::System.Xml.Serialization.XmlInclude(typeof(BookCoverProduct))]
    public class CustomizedProduct
    {
        /// <summary>
        /// Builds a serializer for this type and reads the whole string. Malformed XML makes
        /// XmlSerializer throw InvalidOperationException, and a null string makes StringReader
        /// throw ArgumentNullException.
        /// </summary>
        public static CustomizedProduct Deserialize(string xml)
        {
            global::System.Xml.Serialization.XmlSerializer serializer = new global::System.Xml.Serialization.XmlSerializer(typeof(CustomizedProduct));
            // The using block disposes the reader after Deserialize returns or throws.
            using (System.IO.StringReader sr = new System.IO.StringReader(xml))
            {
                return (CustomizedProduct)serializer.Deserialize(sr);
            }
        }

        public BookCoverProduct BookCoverProduct { get; set; }
        public ListPageLayout ListPageLayout { get; set; }

        public int Versione { get; set; }
        public string Xsd { get; set; }
        public string Xsi { get; set; }
        public int Idformato { get; set; }        
        public string Descrizione { get; set; }
    }

    /// <summary>
    /// Observable list so a bound view updates as graphics are added to or removed from a theme.
    /// </summary>
    public class ListaGraficheBiglietti : ObservableCollection<GraficaBiglietto>
    {

    }

    public class ListaTemiBiglietti : ObservableCollection<TemaBiglietto>
    {
        /// <summary>
        /// Appends each item of dati in order to the existing contents, raising one
        /// CollectionChanged per item. Null input leaves the list unchanged, and items already
        /// present are added again.
        /// </summary>
        public void CaricaDaNodi(IEnumerable<TemaBiglietto> dati, string tagDefault = "")
        {
            if (dati == null)
            {
                return;
            }
            foreach (TemaBiglietto item in dati)
            {
                this.Add(item);
            }
        }
    }

    public class ListaGraficheDesign : ObservableCollection<GraficaDesign>
    {
        /// <summary>
        /// Same append behavior as ListaTemiBiglietti.CaricaDaNodi: null input is ignored and
        /// existing items are kept.
        /// </summary>
        public void CaricaDaNodi(IEnumerable<GraficaDesign> dati, string tagDefault = "")
        {
            if (dati == null)
            {
                return;
            }
            foreach (GraficaDesign item in dati)
            {
                this.Add(item);
            }
        }
    }
    public class ListaMaterialiIEN : ObservableCollection<OggettoIEN>
    {
        /// <summary>
        /// Appends each item of dati in order; null input leaves the list unchanged.
        /// </summary>
        public void CaricaDaNodi(IEnumerable<OggettoIEN> dati, string tagDefault = "")
        {
            if (dati == null)
            {
                return;
            }
            foreach (OggettoIEN item in dati)
            {
                this.Add(item);
            }
        }
    }
    public class ListaMaterialiDorsiIEN : ObservableCollection<DorsoIEN>
    {
        /// <summary>
        /// Appends each item of dati in order; null input leaves the list unchanged.
        /// </summary>
        public void CaricaDaNodi(IEnumerable<DorsoIEN> dati, string tagDefault = "")
        {
            if (dati == null)
            {
                return;
            }
            foreach (DorsoIEN item in dati)
            {
                this.Add(item);
            }
        }
    }
}
