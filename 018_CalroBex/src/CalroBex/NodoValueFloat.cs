/*
 * Tree node that carries one float, with a plain class that copies it to and from a node after the
 * base NodoXml step.
 */
namespace CalroBex
{
    using CommonData;
    using System.Windows.Forms;
    using System.ComponentModel;

    public class NodoValueFloat : CalroBex.Nodo
    {
        public NodoValueFloat()
            : base()
        {
            // Marks the node as ValueFloat, so searches by node kind can select it.
            this.TipoNodo = tagNodeType.ValueFloat;
        }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il valore di tipo float della classe")]
        public float Valore { get; set; }
    }

    public class NodoValueFloatXml : NodoXml
    {
        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il valore di tipo float della classe")]
        public float Valore { get; set; }

        public void ConvertForXML(NodoValueFloat nd)
        {
            base.ConvertForXML(nd);
            this.Valore = nd.Valore;
        }

        /// <summary>
        /// Overwrites Valore on an existing node.
        /// </summary>
        public void ConvertToNodo(NodoValueFloat nd)
        {
            base.ConvertToNodo(nd);
            nd.Valore = this.Valore;
        }
    }
}
