/*
 * Holds the layout and quality settings of a cover as a tree node, and mirrors them in a plain
 * class used to carry them to and from XML. The node class fixes its TipoNodo in the constructor
 * and exposes each setting as a read/write property with property-grid metadata.
 * NodoValueCopertinaInfoXml copies all 23 settings in both directions: ConvertForXML fills it from
 * a node, and ConvertToNodo writes it back onto an existing node. Each of the two runs the base
 * NodoXml step first. Settings never assigned keep the type defaults of 0 and false.
 */
namespace CalroBex
{
    using CommonData;
    using System.Windows.Forms;
    using System.ComponentModel;

    /// <summary>
    /// Questa classe ci permet di tenere le informazioni relative ad una copertina.
    /// </summary>
    public class NodoValueCopertinaInfo : CalroBex.Nodo
    {
        /// <summary>
        /// Initializes constructor.
        /// </summary>
        public NodoValueCopertinaInfo()
            : base()
        {
            // Fixes the node kind after the base constructor runs, so NodoManager's searches that
            // test TipoNodo, such as NodoByTipo, can pick out cover nodes.
            this.TipoNodo = tagNodeType.ValueCopertinaInfo;
        }

        /// <summary>
        /// The category and description attributes only shape how the property appears in a
        /// property grid; they have no effect on the stored value or on the XML copy.
        /// </summary>
        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il CopWidth del NodoValueCopertinaInfo")]
        public float CopWidth { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il CopHeight del NodoValueCopertinaInfo")]
        public float CopHeight { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il CopSupWidth del NodoValueCopertinaInfo")]
        public float CopSupWidth { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il CopSupHeight del NodoValueCopertinaInfo")]
        public float CopSupHeight { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il CopAntX del NodoValueCopertinaInfo")]
        public float CopAntX { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il CopAntY del NodoValueCopertinaInfo")]
        public float CopAntY { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il CopSetPageW del NodoValueCopertinaInfo")]
        public float CopSetPageW { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il CopSetPageH del NodoValueCopertinaInfo")]
        public float CopSetPageH { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il DorsoX del NodoValueCopertinaInfo")]
        public float DorsoX { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il DorsoY del NodoValueCopertinaInfo")]
        public float DorsoY { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il DorsoW del NodoValueCopertinaInfo")]
        public float DorsoW { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il DorsoH del NodoValueCopertinaInfo")]
        public float DorsoH { get; set; }

        /// <summary>
        /// Plain flag, stored and copied as given; nothing in this class reads it or chooses
        /// between Dorso values based on it.
        /// </summary>
        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il CustomDorso del NodoValueCopertinaInfo")]
        public bool CustomDorso { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il CopX del NodoValueCopertinaInfo")]
        public float CopX { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il Tipo del NodoValueCopertinaInfo")]
        public float CopY { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il Tipo del NodoValueCopertinaInfo")]
        public float CopFaccW { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il Tipo del NodoValueCopertinaInfo")]
        public float CopFaccH { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il Tipo del NodoValueCopertinaInfo")]
        public bool CustomCopPost { get; set; }

        /// <summary>
        /// DPI and the four Qual values are ints, unlike the float dimensions above. No range is
        /// checked here, so zero or negative values are kept.
        /// </summary>
        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il Tipo del NodoValueCopertinaInfo")]
        public int DPI { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il Tipo del NodoValueCopertinaInfo")]
        public int QualRed { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il Tipo del NodoValueCopertinaInfo")]
        public int QualRedYellow { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il Tipo del NodoValueCopertinaInfo")]
        public int QualYellowGreen { get; set; }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il Tipo del NodoValueCopertinaInfo")]
        public int QualGreen { get; set; }
    }
    
    /// <summary>
    /// Attribute-free copy of the cover settings with the same names and types, so each value moves
    /// across without conversion.
    /// </summary>
    public class NodoValueCopertinaInfoXml : NodoXml
    {        
        public float CopWidth { get; set; }

        public float CopHeight { get; set; }

        public float CopSupWidth { get; set; }

        public float CopSupHeight { get; set; }

        public float CopAntX { get; set; }

        public float CopAntY { get; set; }

        public float CopSetPageW { get; set; }

        public float CopSetPageH { get; set; }

        public float DorsoX { get; set; }

        public float DorsoY { get; set; }

        public float DorsoW { get; set; }

        public float DorsoH { get; set; }

        public bool CustomDorso { get; set; }

        public float CopX { get; set; }

        public float CopY { get; set; }

        public float CopFaccW { get; set; }

        public float CopFaccH { get; set; }

        public bool CustomCopPost { get; set; }

        public int DPI { get; set; }

        public int QualRed { get; set; }

        public int QualRedYellow { get; set; }

        public int QualYellowGreen { get; set; }

        public int QualGreen { get; set; }

        /// <summary>
        /// Copies the node into this object, with the base fields first. The method is not virtual:
        /// which ConvertForXML runs is fixed at compile time from the argument's static type. A new
        /// setting must be added to both classes and to both methods, or it is dropped on the way
        /// through.
        /// </summary>
        public void ConvertForXML(NodoValueCopertinaInfo nd)
        {
            base.ConvertForXML(nd);
            this.CopWidth = nd.CopWidth;
            this.CopHeight = nd.CopHeight;
            this.CopSupWidth = nd.CopSupWidth;
            this.CopSupHeight = nd.CopSupHeight;
            this.CopAntX = nd.CopAntX;
            this.CopAntY = nd.CopAntY;
            this.CopSetPageW = nd.CopSetPageW;
            this.CopSetPageH = nd.CopSetPageH;
            this.DorsoX = nd.DorsoX;
            this.DorsoY = nd.DorsoY;
            this.DorsoW = nd.DorsoW;
            this.DorsoH = nd.DorsoH;
            this.CustomDorso = nd.CustomDorso;
            this.CopX = nd.CopX;
            this.CopY = nd.CopY;
            this.CopFaccW = nd.CopFaccW;
            this.CopFaccH = nd.CopFaccH;
            this.CustomCopPost = nd.CustomCopPost;
            this.QualRed = nd.QualRed;
            this.QualRedYellow = nd.QualRedYellow;
            this.QualYellowGreen = nd.QualYellowGreen;
            this.QualGreen = nd.QualGreen;
            this.DPI = nd.DPI;
        }

        /// <summary>
        /// Writes every value back onto a node the caller has already created; no node is made
        /// here. The base step runs first, so these assignments are the last word on the cover
        /// fields.
        /// </summary>
        public void ConvertToNodo(NodoValueCopertinaInfo nd)
        {
            base.ConvertToNodo(nd);
            nd.CopWidth = this.CopWidth;
            nd.CopHeight = this.CopHeight;
            nd.CopSupWidth = this.CopSupWidth;
            nd.CopSupHeight = this.CopSupHeight;
            nd.CopAntX = this.CopAntX;
            nd.CopAntY = this.CopAntY;
            nd.CopSetPageW = this.CopSetPageW;
            nd.CopSetPageH = this.CopSetPageH;
            nd.DorsoX = this.DorsoX;
            nd.DorsoY = this.DorsoY;
            nd.DorsoW = this.DorsoW;
            nd.DorsoH = this.DorsoH;
            nd.CustomDorso = this.CustomDorso;
            nd.CopX = this.CopX;
            nd.CopY = this.CopY;
            nd.CopFaccW = this.CopFaccW;
            nd.CopFaccH = this.CopFaccH;
            nd.CustomCopPost = this.CustomCopPost;
            nd.QualRed = this.QualRed;
            nd.QualRedYellow = this.QualRedYellow;
            nd.QualYellowGreen = this.QualYellowGreen;
            nd.QualGreen = this.QualGreen;
            nd.DPI = this.DPI;
        }
    }
}
