/*
 * A list of Ordine that adds no members of its own.
 */
using System.Collections.Generic;

namespace CalroBex.StoreElement
{
    public class ListaOrdine : List<Ordine>
    {
    }
}
