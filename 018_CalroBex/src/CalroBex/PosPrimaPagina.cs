namespace CalroBex
{
    /// <summary>
    /// Where the first page falls in the layout.
    /// </summary>
    public enum PosPrimaPagina
    {
        NonServe,
        PrimaPaginaDestra,
        PrimaPaginaSinistra,
        PrimaPaginaCentrale,
        PrimaPaginaEdizioni
    }
}
