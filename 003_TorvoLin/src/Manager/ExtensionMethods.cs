/*
 * Lazily resolves the App.Listino node for an Ordine's format and caches it on the Ordine. The
 * format ID is first mapped through CommonData.SilverFormatiFallBack.
 */
using CalroBex;
using CalroBex.StoreElement;

namespace TorvoLin.Manager
{
    public static class ExtensionMethods
    {
        
    

        public static NodoValueFormatoInfo GetNodoformato(this Ordine value)
        {
          
            // Once the node is set, it is reused and the lookup never runs again for this Ordine.
            if (value.NodoFormato != null)
            {
                return value.NodoFormato;
            }
            value.NodoFormato = App.Listino.GetNodoByFormato(CommonData.SilverFormatiFallBack.GetIDFormato(value.Info.IDFormato));
            return value.NodoFormato;
        }
    }
}
