/*
 * First-page positions. NonServe through PrimaPaginaEdizioni take 0 to 4 by position, and the rest
 * carry explicit numbers from 5 to 22, so reordering them does not change their values.
 */
namespace CalroBex
{
    public enum PosPrimaPagina
    {
        NonServe,
        PrimaPaginaDestra,
        PrimaPaginaSinistra,
        PrimaPaginaCentrale,
        PrimaPaginaEdizioni,
        CopertinaPagina = 5,
        CoperturaDoppia = 6,
        DestraProdotto = 7,
        InizioAltoDx = 8,
        InizioAltoSx = 9,
        InizioBassoSx = 10,
        LatoInterno = 11,
        LatoInternoFronte = 12,
        NessunaDestra = 13,
        Occupa3Pagine = 14,
        Occupa4Pagine = 15,
        PaginaSingolaInCopertina = 16,
        PrimaPagina = 17,
        RightPageInSpreadLefttLandscape = 18,
        Singola = 19,
        SinistraProdotto = 20,
        SoloCopertina = 21,
        Doppia = 22,
        // Other names for the same positions (the price list gives the number).
        Destra = PrimaPaginaDestra,
        Nessuna = NonServe,
        No = NonServe,
        Sinistra = PrimaPaginaSinistra,
        Sx = PrimaPaginaSinistra
    }
}
