/*
 * Turns an id for a colour and a font plus three text lines into one string of key=value pairs
 * separated by pipes.
 */
using System.Collections.Generic;

namespace CalroBex.StoreElement

{
    public class FaceOffGriffe
    {

        public int IDFaceOff { get; set; }
        public int IdFontFamily { get; set; }
        public int IdColore { get; set; }
        public string Riga1 { get; set; }
        public string Riga2 { get; set; }
        public string Riga3 { get; set; }

        public string GetScript()
        {

            List<string> FontFamily = new List<string> { "Verdana", "Times New Roman", "Elegant Script", "Riesling", "Tiranti Solid Let" };
            List<string> Colore = new List<string> { "Argento", "Oro", "Bianco" };



            // IdColore must be 0–2 and IdFontFamily 0–4, otherwise the list index throws
            // ArgumentOutOfRangeException. For example, IdColore 1, IdFontFamily 0 and Riga1 "A"
            // give "Colore=Oro|Font=Verdana|Riga1=A|Riga2=|Riga3="; a null line adds nothing.
            return "Colore=" + Colore[IdColore] + "|Font=" + FontFamily[IdFontFamily] + "|Riga1=" + Riga1 + "|Riga2=" + Riga2 + "|Riga3=" + Riga3;

        }
    }
}
