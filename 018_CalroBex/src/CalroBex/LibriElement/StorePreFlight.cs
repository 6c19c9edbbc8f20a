/*
 * Enumerations for page kinds, print types, page states, cover actions and margin options. Many
 * members are aliases that share the value of an earlier member, so parsing either name gives the
 * same number. Turning such a shared value back into text may return any of its names.
 */
namespace CalroBex.LibriElement
{
    public enum BaseType
    {
        Pagina,
        Copertina,
        FaceOff,
        PaginaCopertina,
        /// <summary>
        /// Members without an explicit value continue from the one before: Pagina is 0, Copertina
        /// 1, FaceOff 2 and PaginaCopertina 3. The aliases reuse those numbers, and the explicit
        /// members jump to 7, 9, 11, 12 and 13.
        /// </summary>
        Contenuto = Pagina,
        Dedica = FaceOff,
        Foto = Pagina,
        Frame = 7,
        Front = FaceOff,
        Lock = 9,
        Prodotto = Copertina,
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
        /// <summary>
        /// RGB, BN and IBRIDO take 0, 1 and 2 by position. COLORE, Colore and Colori all hold 0,
        /// and BiancoNero holds 1.
        /// </summary>
        RGB,
        BN,
        IBRIDO,
        // Other names for the same print types (the price list's "Colore" is parsed ignoring case).
        COLORE = RGB,
        Colore = RGB,
        Colori = RGB,
        BiancoNero = BN
    }

    public enum IStatoPage
    {
        None = 0,
        /// <summary>
        /// IStatoPage has no Flags attribute, yet the numbers combine as bits. WritedFull (3) is
        /// WritedSX (1) plus WritedDX (2), Special (5) is LockPosizione (4) plus WritedSX, and
        /// SpecialWrite (7) is LockPosizione plus both sides.
        /// </summary>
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
        /// <summary>
        /// Composizione, Empty, EmptyPage, NonCompilata, NonModificata, PaginaDaElaborare and
        /// SCONOSCUTO all hold None's 0. FilledPage holds Finito's 31.
        /// </summary>
        Composizione = None,
        CoperturaCopertina = 25,
        Editor = 26,
        Empty = None,
        EmptyPage = None,
        ErroreXAML = 29,
        Finito = 31,
        FilledPage = Finito,
        InvalidPage = 32,
        Locked = 33,
        LockPosizione = 4,
        Modificata = 34,
        ModificataDaUser = 35,
        Modificato = 36,
        Nessuno = 37,
        NonCompilata = None,
        NonModificata = None,
        Nulla = 40,
        Originale = 41,
        PaginaDaElaborare = None,
        Perfetta = 43,
        Pronta = 44,
        SavePagina = 45,
        SCONOSCUTO = None,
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
        /// <summary>
        /// setImage holds 0, the same value as Personalizzabile.
        /// </summary>
        setImage = Personalizzabile
    }
    public enum IInfoMargini
    {
        Applica,
        NoCopertina,
        NoPagina,
        Senza,
        /// <summary>
        /// Applica is 0, and OpzioneA to OpzioneC hold 1 to 3, the values of NoCopertina, NoPagina
        /// and Senza.
        /// </summary>
        OpzioneA = NoCopertina,
        OpzioneB = NoPagina,
        OpzioneC = Senza
    }
}
