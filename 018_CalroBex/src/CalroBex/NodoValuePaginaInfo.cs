/*
 * Holds a page range with its sheet, quality and resolution settings as a tree node, plus a plain
 * mirror class for XML. The constructor fixes TipoNodo to ValuePaginaInfo, and each setting is a
 * read/write property with property-grid metadata. NodoValuePaginaInfoXml copies all 13 settings
 * in both directions, each time after the base NodoXml step, so adding a setting means changing
 * both classes and both methods. No value is validated: PagIniziale may exceed PagFinale, and
 * negative sizes are kept as given.
 */
namespace CalroBex
{
    using CommonData;
    using System.Windows.Forms;
    using System.ComponentModel;

    /// <summary>
    /// Questa classe ci permet di tenere le informazioni relative ad una pagina.
    /// </summary>
    public class NodoValuePaginaInfo : CalroBex.Nodo
    {
        public NodoValuePaginaInfo() : base()
        {
            // Fixed node kind, tested by NodoManager's searches by type.
            this.TipoNodo = tagNodeType.ValuePaginaInfo;
        }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il valore della proprietà Option del NodoValuePaginaInfo")]
        public bool Opzionale { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il valore della proprietà PagIniziale del NodoValuePaginaInfo")]
        public int PagIniziale { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il valore della proprietà PagFinale del NodoValuePaginaInfo")]
        public int PagFinale { get; set; }

        /// <summary>
        /// Sheet and support sizes are floats; this class neither sets nor converts a unit, and the
        /// values pass through unchanged.
        /// </summary>
        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il valore della proprietà FoglioWidth del NodoValuePaginaInfo")]
        public float FoglioWidth { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il valore della proprietà FoglioHeight del NodoValuePaginaInfo")]
        public float FoglioHeight { get; set; }
        
        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il valore della proprietà FoglioSupW del NodoValuePaginaInfo")]
        public float FoglioSupW  { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il valore della proprietà FoglioSupH del NodoValuePaginaInfo")]
        public float FoglioSupH  { get; set; }

        /// <summary>
        /// SogliaQualRes, the four Qual values and DPI are ints copied as given; nothing here
        /// relates them to one another.
        /// </summary>
        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il valore della proprietà SogliaQualRes del NodoValuePaginaInfo")]
        public int SogliaQualRes { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il valore della proprietà Option del NodoValuePaginaInfo")]
        public int QualRed { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il valore della proprietà QualRedYellow del NodoValuePaginaInfo")]
        public int QualRedYellow { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il valore della proprietà QualYellowGreen del NodoValuePaginaInfo")]
        public int QualYellowGreen { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il valore della proprietà QualGreen del NodoValuePaginaInfo")]
        public int QualGreen { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il valore della proprietà DPI del NodoValuePaginaInfo")]
        public int DPI { get; set; }
    }

    /// <summary>
    /// Attribute-free mirror with the same names and types, so no conversion happens on either
    /// side.
    /// </summary>
    public class NodoValuePaginaInfoXml : NodoXml
    {
        public bool Opzionale { get; set; }

        public int PagIniziale { get; set; }

        public int PagFinale { get; set; }

        public float FoglioWidth { get; set; }

        public float FoglioHeight { get; set; }

        public float FoglioSupW { get; set; }

        public float FoglioSupH { get; set; }

        public int SogliaQualRes { get; set; }

        public int QualRed { get; set; }

        public int QualRedYellow { get; set; }

        public int QualYellowGreen { get; set; }

        public int QualGreen { get; set; }

        public int DPI { get; set; }

        /// <summary>
        /// Fills this object from the node. The overload is chosen at compile time from the
        /// argument's static type, so the argument must be typed as NodoValuePaginaInfo to reach
        /// it.
        /// </summary>
        public void ConvertForXML(NodoValuePaginaInfo nd)
        {
            base.ConvertForXML(nd);
            this.Opzionale = nd.Opzionale;
            this.PagIniziale = nd.PagIniziale;
            this.PagFinale = nd.PagFinale;
            this.FoglioWidth = nd.FoglioWidth;
            this.FoglioHeight = nd.FoglioHeight;
            this.FoglioSupW = nd.FoglioSupW;
            this.FoglioSupH = nd.FoglioSupH;
            this.SogliaQualRes = nd.SogliaQualRes;
            this.QualRed = nd.QualRed;
            this.QualRedYellow = nd.QualRedYellow;
            this.QualYellowGreen = nd.QualYellowGreen;
            this.QualGreen = nd.QualGreen;
            this.DPI = nd.DPI;
        }

        /// <summary>
        /// Writes the stored settings onto an existing node; TipoNodo is not assigned in this
        /// method.
        /// </summary>
        public void ConvertToNodo(NodoValuePaginaInfo nd)
        {
            base.ConvertToNodo(nd);
            nd.Opzionale = this.Opzionale;
            nd.PagIniziale = this.PagIniziale;
            nd.PagFinale = this.PagFinale;
            nd.FoglioWidth = this.FoglioWidth;
            nd.FoglioHeight = this.FoglioHeight;
            nd.FoglioSupW = this.FoglioSupW;
            nd.FoglioSupH = this.FoglioSupH;
            nd.SogliaQualRes = this.SogliaQualRes;
            nd.QualRed = this.QualRed;
            nd.QualRedYellow = this.QualRedYellow;
            nd.QualYellowGreen = this.QualYellowGreen;
            nd.QualGreen = this.QualGreen;
            nd.DPI = this.DPI;
        }
    }
}
