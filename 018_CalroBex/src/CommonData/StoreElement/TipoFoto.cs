/*
 * Photo print finishes and box variants: sixteen explicitly numbered values, 0 to 15, with no
 * aliases.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Markup;

namespace CommonData.StoreElement
{
    public enum TipoFoto
    {
        
        FotoLucida = 0,
        FotoSatinata = 1,
        CofanettoLucido = 2,
        CofanettoSatinato = 3,
        FotoMillePunti = 4,
        CofanettoMillePunti = 5,
        Cof = 6,
        CofanettoGiclee = 7,
        CofMil = 8,
        CofSat = 9,
        Foto = 10,
        FotoMil = 11,
        FotoSat = 12,
        FotoStandard = 13,
        StandardSatinato = 14,
        TNT = 15
    }
}
