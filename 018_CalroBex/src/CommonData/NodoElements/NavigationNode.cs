using CalroBex;

namespace CommonData.NodoElements
{
    /// <summary>
    /// A price-list node reached while browsing the tree. A Nodo converts to it, and a null Nodo
    /// (a child that FindChildByName did not find) converts to null.
    /// </summary>
    public class NavigationNode
    {
        public NavigationNode(Nodo nodo)
        {
            Nodo = nodo;
        }

        public Nodo Nodo { get; private set; }

        public static implicit operator NavigationNode(Nodo nodo)
        {
            return nodo == null ? null : new NavigationNode(nodo);
        }
    }
}
