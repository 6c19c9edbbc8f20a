namespace CommonData
{
    /// <summary>
    /// Product families of the price list. The number is the depth below the family node at which
    /// its products sit, as NodoManager.GetListaElementi(name, level, ...) reads it.
    /// </summary>
    public enum FamigliaFormato
    {
        Stampati = 1,
        Foto = 2,
        Fotolibro = 3
    }
}
