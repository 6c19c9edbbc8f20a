/*
 * Root of the saved XML document: a product holding its ordered pages, project and format
 * identifiers, descriptions, a format script, a custom width and height, and separate Models for
 * pages and for ModelloCopertina.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PyXmlTranslator
{
    /// <summary>
    /// The XmlInclude list names the types reachable from Prodotto, so XmlSerializer built for
    /// Prodotto knows them when reading and writing.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(Pagina))]
    [XmlInclude(typeof(Oggetto))]
    [XmlInclude(typeof(OggettoType))]
    [XmlInclude(typeof(PaginaType))]

    public class Prodotto
    {
        private List<Pagina> pagine = new List<Pagina>();
        /// <summary>
        /// There is no setter; pages are appended to this list, and deserialization fills it in
        /// place, keeping the order from the file.
        /// </summary>
        public List<Pagina> Pagine
        {
            get
            {
                return pagine;
            }
        }


        public String DescProgetto { get; set; }
        public int IDProject { get; set; }
        public int IDFormato { get; set; }
        public String Descrizione { get; set; }
        public bool CreaTextPNG { get; set; }
        public String ScriptFormato { get; set; }

        public int W_Custom { get; set; }
        public int H_Custom { get; set; }

        public Models ModelloPagina { get; set; }
        public Models ModelloCopertina { get; set; }

    }
}
