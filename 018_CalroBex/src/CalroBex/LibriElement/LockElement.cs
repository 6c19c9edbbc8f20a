/*
 * A plain settings holder with counts, category strings, flags, a ratio and a code, and it has no
 * logic of its own. LibroProperty keeps three separate instances of it.
 */
using System.Collections.Generic;

namespace CalroBex.LibriElement
{
    public class LockElement
    {
        /// <summary>
        /// Starts as an empty list, so SfondiCategoryDettaglio is non-null unless a caller assigns
        /// null.
        /// </summary>
        private List<string> sfondiCategoryDettaglio = new List<string>();
        public LockElement()
        {
        }

        public int MaxFoto { get; set; }
        public int RepeatFoto { get; set; } 
        public string GraficheCategory { get; set; }
        public string SfondiCategory { get; set; }    

        /// <summary>
        /// Dettalio delle sfondi Category
        /// </summary>
        public List<string> SfondiCategoryDettaglio { get { return sfondiCategoryDettaglio; } set { sfondiCategoryDettaglio = value; } }



        public bool LockAll { get; set; }

        public bool OnlyCopertina { get; set; }

        public bool UsePageIndex { get; set; }
        public bool UseSfondiPageIndex { get; set; }

        public bool NoEffect { get; set; }
        public bool NoCarrello { get; set; }

        public bool AddTextBox { get; set; }   

        public double Rapporto { get; set; }

        public string CodeFiaba { get; set; }
    }


}
