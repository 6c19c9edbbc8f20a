/*
 * A grouped format that adds a page count and a price-difference text, with a label built from the
 * count.
 */
namespace CommonData.StoreElement
{
    public class CanmbioFormatoPagine : FormatoRaggruppato
    {
        private int numPagineAdd;

        public int NumPagineAdd
        {
            get
            {
                return numPagineAdd;
            }
            set
            {
                numPagineAdd = value;
            }
        }

        /// <summary>
        /// Hides the base DisplayName: a count of 4 gives "Aggiungi 4 Pagine", but the inherited
        /// IsVerticale still reads the base property.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return "Aggiungi " + NumPagineAdd.ToString() + " Pagine";
            }
        }

        public string PrezzoDifferenza { get; set; }
    }
}
