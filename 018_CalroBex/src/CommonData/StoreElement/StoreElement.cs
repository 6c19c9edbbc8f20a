/*
 * Data shapes for store listings: groups of formats with prices and flags, format sub-items with
 * frame and mask downloads, box formats, and title boxes placed in centimetres.
 * Raggruppamento.TitoloStampa derives a shortened title from Titolo based on its prefix. TextTitle
 * converts its centimetre box to pixels at a given DPI and its hex colours to WPF brushes. The
 * ToString overrides give each item's title or ID as display text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media;
using CommonData;

namespace CommonData.StoreElement
{
    public class Raggruppamento
    {
        public List<FormatoRaggruppato> IDFormati { get; set; }
        public string Titolo { get; set; }
        public string TitoloStampa
        {
            get
            {
                // The rules are checked in order and the first one that returns wins. Prefixes are
                // compared in lower case, and a null Titolo throws.
                string Res=Titolo;
                // "Foto Panoramica 10x30 lucida" is lower-cased, then "foto p" becomes "P", giving
                // "Panoramica 10x30 lucida". It is then cut to 16 characters, "Panoramica 10x30".
                // The rest of the title stays in lower case.
                if (Res.ToLower().StartsWith("foto panoram"))
                {
                    Res = Res.ToLower().Replace("foto p", "P");
                    if (Res.Length <= 16)
                        return Res;
                    else
                        return Res.Substring(0, 16);
                }
                else if (Res.ToLower().StartsWith("foto "))
                {
                    // Other "foto " titles that contain "special", "su" or "con" anywhere, even
                    // inside a word, are returned whole.
                    if (Res.ToLower().Contains("special")|| Res.ToLower().Contains("su") || Res.ToLower().Contains("con"))
                    {
                        return Res;
                    }
                }
                // This check comes before the general "foto " rule, so vintage titles keep 12
                // characters instead of 10.
                if (Res.ToLower().StartsWith("foto vintage"))
                {
                    if (Res.Length <= 12)
                        return Res;
                    else
                        return Res.Substring(0, 12);
                }
                // "Foto 13x18 lucida" becomes "Foto 13x18", its first 10 characters.
                if (Res.ToLower().StartsWith("foto "))
                {
                    if (Res.Length <= 10)
                        return Res;
                    else
                        return Res.Substring(0, 10);
                }
                // "fineart " titles keep 13 characters and "poster " titles keep 12. Any other
                // title is returned unchanged.
                if (Res.ToLower().StartsWith("fineart "))
                {
                    if (Res.Length <= 13)
                        return Res;
                    else
                        return Res.Substring(0, 13);
                }
                if (Res.ToLower().StartsWith("poster "))
                {
                    if (Res.Length <= 12)
                        return Res;
                    else
                        return Res.Substring(0, 12);
                }
                return Res;
            }

        }

        
        public string SottoTitolo { get; set; }
        public double Prezzo { get; set; }
        public bool FormCofanetto { get; set; }
        public bool LoCreamoNoi { get; set; }
        public bool Visionatore { get; set; }
        public List<string> TipoProdotto { get; set; }
        public List<string> FormatiCopertineMystyle { get; set; }
        public FileDownloadInfo GraficaOverride { get; set; }
        /// <summary>
        /// IDFormati starts empty and the three flags start false. TipoProdotto,
        /// FormatiCopertineMystyle, GraficaOverride and SottoTitolo stay null until set.
        /// </summary>
        public Raggruppamento()
        {
            this.IDFormati = new List<FormatoRaggruppato>();
            this.FormCofanetto = false;
            this.LoCreamoNoi = false;
            this.Visionatore = false;
        }
        public override string ToString()
        {
            return Titolo;
        }
    }

    
    public class SubItemsFormato
    {
        public int IDFormato { get; set; }
        public FileDownloadInfo ImgFrame { get; set; }
        public FileDownloadInfo ImgMaskOn { get; set; }
        public FileDownloadInfo ImgOpacityMask { get; set; }
        public string Titolo { get; set; }
        public string Colore { get; set; }
        public override string ToString()
        {
            return Titolo;
        }
    }
    public class FormatoScatola
    {
        public int IDFormato { get; set; }
        public double Prezzo { get; set; }
        public override string ToString()
        {
            // Shows the format ID as display text.
            return IDFormato.ToString();
        }

    }
    public class SubItems
    {
        public List<SubItemsFormato> IDFormati { get; set; }
        public string Titolo { get; set; }
        public double Prezzo { get; set; }
        public bool Obbligatorio { get; set; }
        public int IDFormatoDaOrdinare { get; set; }
        public SubItems()
        {
            // IDFormati starts as an empty list, so callers can add to it at once.
            IDFormati = new List<SubItemsFormato>();
        }

        public override string ToString()
        {
            return Titolo;
        }
    }

    /// <summary>
    /// A titled box with position and size in centimetres, and fill and outline colours as hex
    /// strings.
    /// </summary>
    public class TextTitle
    {
        public enum TypeBrush
        {
            BackGround, Foreground,
            // The callers ask for the text's fill and its outline; AggiungiTextPath takes the fill as
            // "background" and the outline as "forecolor".
            Border = Foreground,
            Color = BackGround,
            ColorBorder = Foreground,
            Fill = BackGround,
            FillColor = BackGround,
            OutColor = Foreground,
            Stroke = Foreground
        }
        /// <summary>
        /// GetValorePixel handles only X, Y, W and H; every other dimension returns 0.
        /// </summary>
        public enum TypeDimension
        {
            X, Y, W, H,
            Bord,
            FontHeight,
            FontSize,
            HorizontalSize,
            OutHeight,
            OutWidth,
            StrokeThickness,
            VerticalSize
        }
        public string BackGraundHex { get; set; }
        public string ForeGraundHex { get; set; }
        public float XCM { get; set; }
        public float YCM { get; set; }
        public float WCM { get; set; }
        public float HCM { get; set; }
        public string Titolo { get; set; }

        public override string ToString()
        {
            return Titolo;
        }
        public Point GetLocationPixel(double DPI)
        {
            return new Point(GetValorePixel(TypeDimension.X, DPI), GetValorePixel(TypeDimension.Y, DPI));
        }
        public System.Windows.Size GetSizePixel(double DPI)
        {
            return new System.Windows.Size(GetValorePixel(TypeDimension.W, DPI), GetValorePixel(TypeDimension.H, DPI));
        }
        /// <summary>
        /// Pixels are centimetres times DPI divided by 2.54. So 2.54 cm at 96 DPI gives 96, and 10
        /// cm at 300 DPI gives about 1181.1.
        /// </summary>
        public double GetValorePixel(TypeDimension tipo, double DPI)
        {
            switch (tipo)
            {
                case TypeDimension.X:
                    return XCM * DPI / 2.54;
                case TypeDimension.Y:
                    return YCM * DPI / 2.54;
                case TypeDimension.W:
                    return WCM * DPI / 2.54;
                case TypeDimension.H:
                    return HCM * DPI / 2.54;
                default:
                    return 0;

            }
        }
        /// <summary>
        /// Every TypeBrush alias equals BackGround or Foreground, so the black fallback is reached
        /// only for a number outside the enum. A hex string that ColorConverter cannot read throws.
        /// </summary>
        public Brush GetBrush(TypeBrush Tipo)
        {
            switch (Tipo)
            {
                case TypeBrush.BackGround:
                    return new SolidColorBrush((Color)ColorConverter.ConvertFromString(BackGraundHex));
                case TypeBrush.Foreground:
                    return new SolidColorBrush((Color)ColorConverter.ConvertFromString(ForeGraundHex));
            }
            return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF000000"));
        }
    }












}
