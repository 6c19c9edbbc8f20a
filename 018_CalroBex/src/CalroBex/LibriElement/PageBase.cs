/*
 * Serialisable base shared by every page kind. It carries the model geometry, the page type, the
 * XAML content, the edit state, the size, the layout and various graphic and theme ids. Subclass
 * constructors set Tipo, and Libro reads Tipo and PageStato to find the cover and count empty
 * pages.
 */
using System;
using System.Xml.Serialization;

namespace CalroBex.LibriElement
{
    [XmlInclude(typeof(Models))]
    [XmlRoot("PageBase")]
    public class PageBase
    {
        /// <summary>
        /// Initialised so Modello is non-null after construction; Copertina's pixel getters read
        /// Modello.DPI without a null check.
        /// </summary>
        private Models _modello = new Models();

        [XmlElement]
        public Models Modello
        {
            get { return _modello; }
            set { _modello = value; }
        }

        [XmlElement]
        public BaseType Tipo { get; set; }
        [XmlElement]
        public string NomePagina { get; set; }
        [XmlElement]
        public string XAML { get; set; }
        [XmlElement]
        public IStatoPage PageStato { get; set; }       
        [XmlElement]
        public double Width { get; set; }
        [XmlElement]
        public double Height { get; set; }
        [XmlElement]
        public string Layout { get; set; }
        [XmlElement]
        public double Zoom { get; set; }
        [XmlElement]
        public string DesMese { get; set; }
        [XmlElement]
        public int IDGraficaTop { get; set; }
        [XmlElement]
        public int IDGraficaBRIVOBEXTop { get; set; }
        [XmlElement]
        public string NomeGraficaTop { get; set; }
        [XmlElement]
        public string NomeTemaBiglietto { get; set; }
        [XmlElement]
        public string NomeTemaGraficaDesign { get; set; }
        [XmlElement]
        public bool IgnoraLogoCoverInfoAggiuntive { get; set; }
        [XmlElement]
        public int MMOrder { get; set; }
        [XmlElement]
        public int Materiale { get; set; }

        /// <summary>
        /// Unlike its neighbours, Version has no XmlElement attribute, but XmlSerializer still
        /// writes a public read/write property as an element.
        /// </summary>
        public int Version { get; set; }

        [XmlElement]
        public bool QuadroRuotato { get; set; }
    }
}
