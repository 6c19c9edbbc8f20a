/*
 * Tree node that carries one string, with a plain class that copies it to and from a node after
 * the base NodoXml step.
 */
namespace CalroBex
{
    using CommonData;
    using System.Windows.Forms;
    using System.ComponentModel;

    public class NodoValueString : CalroBex.Nodo
    {
        public NodoValueString() : base()
        {
            // NodoManager.NodoByTag casts a child named Tag to this type and trims its Valore.
            this.TipoNodo = tagNodeType.ValueString;
        }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il valore di tipo string della classe")]
        public string Valore { get; set; }
    }

    public class NodoValueStringXml : NodoXml
    {
        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il valore di tipo intero della classe")]
        public string Valore { get; set; }

        public void ConvertForXML(NodoValueString nd)
        {
            base.ConvertForXML(nd);
            this.Valore = nd.Valore;
        }

        /// <summary>
        /// Copies Valore as is, including null.
        /// </summary>
        public void ConvertToNodo(NodoValueString nd)
        {
            base.ConvertToNodo(nd);
            nd.Valore = this.Valore;
        }
    }
}
