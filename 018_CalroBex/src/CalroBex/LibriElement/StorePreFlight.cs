namespace CalroBex.LibriElement
{
    public enum BaseType
    {
        Pagina,
        Copertina,
        FaceOff,
        PaginaCopertina
    }

    public enum ITipoStampa
    {
        RGB,
        BN,
        IBRIDO
    }

    /// <summary>
    /// Values look combinable (WritedSX|WritedDX = WritedFull), so keep the numbers.
    /// </summary>
    public enum IStatoPage
    {
        None = 0,
        WritedSX = 1,
        WritedDX = 2,
        WritedFull = 3,
        Special = 5,
        SpecialWrite = 7,
        Error = 17
    }

    public enum ICopertinaAction
    {
        Personalizzabile,
        Scelta,
        Senza
    }
    public enum IInfoMargini
    {
        Applica,
        NoCopertina,
        NoPagina,
        Senza
    }
}
