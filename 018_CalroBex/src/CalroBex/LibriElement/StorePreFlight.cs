namespace CalroBex.LibriElement
{
    public enum BaseType
    {
        Pagina,
        Copertina,
        FaceOff,
        PaginaCopertina,
        Contenuto = 4,
        Dedica = 5,
        Foto = 6,
        Frame = 7,
        Front = 8,
        Lock = 9,
        Prodotto = 10,
        Segnaposto = 11,
        Sovracoperta = 12,
        stampa = 13,
        // Other names the callers give the page kinds the constructors set.
        copertina = Copertina,
        Copertine = Copertina,
        Cover = Copertina,
        Faceoff = FaceOff,
        faceoff = FaceOff,
        Interna = Pagina,
        Interno = Pagina,
        interno = Pagina,
        Page = Pagina,
        pagina = Pagina
    }

    public enum ITipoStampa
    {
        RGB,
        BN,
        IBRIDO,
        // Other names for the same print types (the price list's "Colore" is parsed ignoring case).
        COLORE = RGB,
        Colore = RGB,
        Colori = RGB,
        BiancoNero = BN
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
        Error = 17,
        Caricata = 18,
        Compilata = 19,
        CompilataVerificata = 20,
        completa = 21,
        ComposerFinalize = 22,
        Compositore = 23,
        Composizione = 24,
        CoperturaCopertina = 25,
        Editor = 26,
        Empty = 27,
        EmptyPage = 28,
        ErroreXAML = 29,
        FilledPage = 30,
        Finito = 31,
        InvalidPage = 32,
        Locked = 33,
        LockPosizione = 4,
        Modificata = 34,
        ModificataDaUser = 35,
        Modificato = 36,
        Nessuno = 37,
        NonCompilata = 38,
        NonModificata = 39,
        Nulla = 40,
        Originale = 41,
        PaginaDaElaborare = 42,
        Perfetta = 43,
        Pronta = 44,
        SavePagina = 45,
        SCONOSCUTO = 46,
        // Other names the callers give the same states (StatoWrited combines the side flags).
        Empity = Empty,
        InPagCentro = WritedDX,
        InPagSinistra = WritedSX,
        LockInPagCentro = Special,
        Nonmodificata = NonModificata,
        Unedited = None,
        Vuota = None
    }

    public enum ICopertinaAction
    {
        Personalizzabile,
        Scelta,
        Senza,
        setImage
    }
    public enum IInfoMargini
    {
        Applica,
        NoCopertina,
        NoPagina,
        Senza,
        OpzioneA,
        OpzioneB,
        OpzioneC
    }
}
