namespace CalroBex
{
    /// <summary>
    /// Base of the NodoValue*Xml records: the data every Nodo has (its id, its parent's id, its
    /// element name, its real name, its type and visibility), copied to and from a node.
    /// </summary>
    public class NodoXml
    {
        public int IDNodo { get; set; }
        public int IDNodoPadre { get; set; }
        public string Name { get; set; }
        public string NomeReale { get; set; }
        public tagNodeType TipoNodo { get; set; }
        public bool Visible { get; set; }

        /// <summary>Copia le proprieta base da classe nodo a classe Xmlnodo</summary>
        public void ConvertForXML(Nodo nd)
        {
            IDNodo = nd.IDNodo;
            Nodo padre = nd.Parent as Nodo;
            IDNodoPadre = padre == null ? 0 : padre.IDNodo;
            Name = nd.Name;
            NomeReale = nd.NomeReale;
            TipoNodo = nd.TipoNodo;
            Visible = nd.Visible;
        }

        /// <summary>Copia le proprieta base da classe Xmlnodo a classe nodo</summary>
        public void ConvertToNodo(Nodo nd)
        {
            nd.SetIDNodo(IDNodo);
            nd.Name = Name;
            nd.Text = Name;
            nd.NomeReale = NomeReale;
            nd.TipoNodo = TipoNodo;
            nd.Visible = Visible;
        }
    }
}
