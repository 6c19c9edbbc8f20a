/*
 * One page of a Prodotto: its kind, index, geometry and ordered list of elements.
 */
using System.Collections.Generic;

namespace PyXmlTranslator
{
    public class Pagina
    {
        public PaginaType Tipo { get; set; }
        private List<Oggetto> oggetti = new List<Oggetto>();
        /// <summary>
        /// There is no setter, so elements are added to the list made with the page, and
        /// deserialization fills it in place.
        /// </summary>
        public List<Oggetto> Oggetti
        {
            get
            {
                return oggetti;
            }
        }
        public int IndexPage { get; set; }

        public Models Modello { get; set; }
    }
}
