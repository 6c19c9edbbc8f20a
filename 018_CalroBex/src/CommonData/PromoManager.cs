/*
 * Collects, as an observable list, the child nodes of every node the NodoManager returns for a
 * fixed key.
 */
using System.Collections.ObjectModel;
using CalroBex;


namespace CommonData
{
    public class PromoManager:ObservableCollection<Nodo>
    {
        public void LoadData(NodoManager nm)
        {


            foreach (Nodo n in nm.GetListaNodi("TipografiaæPromo"))
            {
                foreach(Nodo nodoPromo in n.Nodes)
                   this.Add(nodoPromo);
            }
        }
    }
}
