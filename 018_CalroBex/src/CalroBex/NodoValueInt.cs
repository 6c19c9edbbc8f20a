/*
 * Tree node that carries one int, with a plain class that copies it to and from a node after the
 * base NodoXml step.
 */
namespace CalroBex
{
    using CommonData;
    using System.Windows.Forms;
    using System.ComponentModel;

    public class NodoValueInt : CalroBex.Nodo
    {
        public NodoValueInt()
            : base()
        {
            // Marks the node as ValueInt, so searches by node kind can pick it out.
            this.TipoNodo = tagNodeType.ValueInt;
        }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il valore di tipo intero della classe")]
        public int Valore { get; set; }
    }

    public class NodoValueIntXml : NodoXml
    {
        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il valore di tipo intero della classe")]
        public int Valore { get; set; }

        /// <summary>
        /// Copies Valore after the base fields.
        /// </summary>
        public void ConvertForXML(NodoValueInt nd)
        {
            base.ConvertForXML(nd);
            this.Valore = nd.Valore;
        }

        public void ConvertToNodo(NodoValueInt nd)
        {
            base.ConvertToNodo(nd);
            nd.Valore = this.Valore;
        }
    }
}
