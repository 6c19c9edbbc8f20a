/*
 * Builds the same pipe-separated key=value string as FaceOffGriffe, from a colour index, a font
 * index and three text lines.
 */
using System.Collections.Generic;

namespace CalroBex.StoreElement

{
    public class Foil
    {
        public int IDFoil { get; set; }
        public int IdFontFamily { get; set; }
        public int IdColore { get; set; }
        public string Riga1 { get; set; }
        public string Riga2 { get; set; }
        public string Riga3 { get; set; }



        public string GetScript()
        {
          


            List<string> FontFamily = new List<string> { "Verdana", "Times New Roman", "Elegant Script", "Riesling", "Tiranti Solid Let" };
            List<string> Colore = new List<string> { "Argento", "Oro", "Bianco" };



            // IdColore must be 0–2 and IdFontFamily 0–4, otherwise indexing throws. Null text
            // lines come out empty.
            return "Colore=" + Colore[IdColore] + "|Font=" + FontFamily[IdFontFamily] + "|Riga1=" + Riga1 + "|Riga2=" + Riga2 + "|Riga3=" + Riga3;

        }
    }
}
