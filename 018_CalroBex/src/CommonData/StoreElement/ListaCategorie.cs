using System.Collections.Generic;

namespace CommonData.StoreElement
{
    /// <summary>
    /// Adds no members and behaves exactly like List&lt;CategoriaStore&gt;.
    /// </summary>
    public class ListaCategorie : List<CategoriaStore>
    {
    }
}
