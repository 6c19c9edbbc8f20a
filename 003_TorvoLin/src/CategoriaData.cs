/*
 * Holds one selectable filter entry (a group label, a description, a node path and an optional
 * search tag) and raises change notifications through INPCBase. It also holds static tables of
 * fixed entries. GetCategoriaByname is the public entry point: it maps a key string to one of the
 * private list builders and returns null for any key it does not know. Each builder creates a new
 * List of CategoriaData on every call. Callers receive the lists as a non-generic IEnumerable,
 * suitable for an ItemsSource.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Documents;


namespace TorvoLin
{
    public class CategoriaData : INPCBase
    {
        string categoria;
        string descrizione;
        /// <summary>
        /// Left null by the three-argument constructor, and IsTagRicerca reports a null tag as
        /// false.
        /// </summary>
        string tagricerca;
        /// <summary>
        /// An empty string here means the entry has no node path, since IsPathNodo treats null and
        /// empty alike.
        /// </summary>
        string pathnodo;
        public CategoriaData(string categoria, string descrizione, string pathnodo)
        {
            this.categoria = categoria;
            this.descrizione = descrizione;
            this.pathnodo = pathnodo;
        }
        /// <summary>
        /// Same as the three-argument constructor, but also sets the search tag, e.g. "_10_28" for
        /// the first price band.
        /// </summary>
        public CategoriaData(string categoria, string descrizione, string pathnodo, string tagricerca)
        {
            this.categoria = categoria;
            this.descrizione = descrizione;
            this.pathnodo = pathnodo;
            this.tagricerca = tagricerca;

        }
        public string Categoria
        {
            get { return categoria; }
            set
            {
                // Notifications fire only on a real change, so assigning the same value twice
                // raises nothing.
                if (categoria != value)
                {
                    categoria = value;
                    NotifyPropertyChanged("Categoria");
                    NotifyPropertyChanged("Categoria-DeScrizione");
                }

            }

        }

        /// <summary>
        /// Titolo dell'articolo
        /// </summary>
        public string Descrizione
        {
            get
            {
                return descrizione;
            }
            set
            {
                if (descrizione != value)
                {
                    descrizione = value;
                    NotifyPropertyChanged("Descrizione");
                }
            }
        }
        /// <summary>
        /// Joins group and description with one space: "Prezzo" and "Oltre 120 €" give "Prezzo
        /// Oltre 120 €".
        /// </summary>
        public string FullName
        {
            get { return string.Format("{0} {1}", Categoria, Descrizione); }

        }
        public string TagRicerca
        {
            get { return tagricerca; }
            set
            {
                if (tagricerca != value)
                {
                    tagricerca = value;
                    NotifyPropertyChanged("TagRicerca");
                }

            }

        }
        public string PathNodo
        {
            get { return pathnodo; }
            set
            {
                if (pathnodo != value)
                {
                    pathnodo = value;
                    NotifyPropertyChanged("PathNodo");
                }

            }

        }
        /// <summary>
        /// True only when the node path is neither null nor empty, so the "" passed by most table
        /// entries counts as no path.
        /// </summary>
        public bool IsPathNodo
        {
            get { if ((pathnodo != null) && (pathnodo != "")) { return true; } return false; }
        }
        public bool IsTagRicerca
        {
            get { if ((tagricerca != null) && (tagricerca != "")) { return true; } return false; }
        }
        /// <summary>
        /// Four price bands, all under node "Libri", each with its own search tag.
        /// </summary>
        static IEnumerable GetLibriPrezziData()
        {
            var page = new List<CategoriaData>
								{					
									
                                    new CategoriaData("Prezzo", "Da 10 a 28 €","Libri", "_10_28"),
                                    new CategoriaData("Prezzo", "Da 29 a 50 €","Libri", "_29_50"),
                                    new CategoriaData("Prezzo", "Da 51 a 120 €","Libri", "_51_120"),
                                    new CategoriaData("Prezzo", "Oltre 120 €","Libri", "_121")
								};
            return page;
        }
        /// <summary>
        /// Restituisce una lista da associare ad un contatto Combobox
        /// </summary>

        static IEnumerable GetLibriCarteData()
        {
            var page = new List<CategoriaData>
								{									
                                    new CategoriaData("Carta", "Fotografica", ""),
                                    new CategoriaData("Carta", "Cartoncino", ""),
								};
            return page;
        }
        static IEnumerable GetLibriDimensioniData()
        {
            var page = new List<CategoriaData>
								{									
                                    new CategoriaData("Dimensioni", "Quadrato", ""),
                                    new CategoriaData("Dimensioni", "Verticale", ""),
                                    new CategoriaData("Dimensioni", "Orrizontale", ""),
								};
            return page;
        }
        /// <summary>
        /// Only the first entry gets a search tag, and three of the six have a non-empty node path.
        /// </summary>
        static IEnumerable GetLibriCategorieData()
        {
            var page = new List<CategoriaData>
								{					
									
                                    new CategoriaData("Categoria","Fotografici", "LibriæFotografici", "fotog"),
                                    new CategoriaData("Categoria","inCartha©", "LibriæIncartha"),
                                    new CategoriaData("Categoria","libro&Foto©", ""),
                                    new CategoriaData("Categoria","Fotografici Professionali", "LibriæProfessionali"),
                                    new CategoriaData("Categoria","Agende e diari", ""),
                                    new CategoriaData("Categoria","Eventi e altro", "")

								};
            return page;
        }

        /// <summary>
        /// The last entry is built with group "Categoria" rather than "Più richiesti", so its
        /// Categoria and FullName differ from the other six.
        /// </summary>
        static IEnumerable GetLibriRichiestiData()
        {
            var page = new List<CategoriaData>
								{					
									
                                    new CategoriaData("Più richiesti","Libro inCartha© Gold", ""),
                                    new CategoriaData("Più richiesti","Libro inCartha© Plus", ""),
                                    new CategoriaData("Più richiesti","libro&Foto©", ""),
                                    new CategoriaData("Più richiesti","Collection Book", ""),
                                    new CategoriaData("Più richiesti","Style Book Gold", ""),
                                    new CategoriaData("Più richiesti","Libro Platinum 25x33", ""),
                                    new CategoriaData("Categoria","Libro eventi 30x40", "")
								};
            return page;
        }

        /// <summary>
        /// Restituisce le categorie dato il nome come stringa
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static IEnumerable GetCategoriaByname(string name)
        {

            // Keys are matched by exact, case-sensitive comparison. A key that matches none of the
            // five returns null rather than an empty list, so callers must check for null before
            // binding.
            if (name == "LibriæPrezzo")
                return GetLibriPrezziData();
            if (name == "LibriæCategoria")
                return GetLibriCategorieData();
            if (name == "LibriæDimensione")
                return GetLibriDimensioniData();
            if (name == "LibriæCarta")
                return GetLibriCarteData();
            if (name == "LibriæRichiesti")
                return GetLibriRichiestiData();

            return null;
        }
    }
}
