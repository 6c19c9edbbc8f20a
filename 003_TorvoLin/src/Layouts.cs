/*
 * Describes one page-layout choice: a title, a description and the path of its preview image.
 */
using System.ComponentModel;

namespace TorvoLin
{
    public class Layouts
    {
        /// <summary>
        /// Category and Description group and label the property when it is shown in a property
        /// grid; FileName has neither attribute, so it falls under the grid's default category.
        /// </summary>
        [Category("JalreTix.it")]
        [Description("Indica il Titolo del Prodotto")]
        public string Titolo { get; set; }

        [Category("JalreTix.it")]
        [Description("Indica la descrizione del Prodotto")]
        public string Descrizione { get; set; }
        public string FileName { get; set; }
    }
}
