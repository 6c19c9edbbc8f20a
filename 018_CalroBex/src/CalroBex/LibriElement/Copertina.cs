/*
 * Describes a book cover whose regions are kept in centimetres: the whole cover area, the front
 * face and the spine. Each pixel getter converts the matching centimetre rectangle on every read
 * as value × Modello.DPI / 2.54. For example, at DPI 300 a width of 21 cm becomes 21 × 300 / 2.54
 * ≈ 2480.3 px. With the default Models DPI of 0, every pixel rectangle is all zeros.
 */
using System.Windows;
using System.Drawing;

namespace CalroBex.LibriElement
{
    public class Copertina : PageBase
    {
        public Copertina()
        {
            // Libro checks Pagine[0].Tipo against BaseType.Copertina to decide whether the first
            // page is a cover, so this assignment is what marks an instance as one.
            this.Tipo = BaseType.Copertina;
        }
        public bool CustomDorso { get; set; }
        public bool CustomPosteriore { get; set; }

        public RectangleF CopAreaCM { get; set; }
        public RectangleF CopAreaPX
        {
            get
            {
                // The empty Rectangle converts implicitly to a RectangleF at the origin with zero
                // size, and each field is then filled from the centimetre value.
                RectangleF r = new Rectangle();
                r.X =this.CopAreaCM.X * this.Modello.DPI / 2.54f;
                r.Y = this.CopAreaCM.Y * this.Modello.DPI / 2.54f;
                r.Width = this.CopAreaCM.Width * this.Modello.DPI / 2.54f;
                r.Height = this.CopAreaCM.Height * this.Modello.DPI / 2.54f;
                return r;
            }
        }

        public RectangleF FacciataCM { get; set; }
        public RectangleF FacciataPX
        {
            get
            {
                RectangleF r = new Rectangle();
                r.X = this.FacciataCM.X * this.Modello.DPI / 2.54f;
                r.Y = this.FacciataCM.Y * this.Modello.DPI / 2.54f;
                r.Width = this.FacciataCM.Width * this.Modello.DPI / 2.54f;
                r.Height = this.FacciataCM.Height * this.Modello.DPI / 2.54f;
                return r;
            }
        }

        /// <summary>
        /// For a "fixed" cover type, Libro.CopertinaType reports SoloFronte when this width is 0
        /// and Intera otherwise.
        /// </summary>
        public RectangleF DorsoCM { get; set; }
        public RectangleF DorsoPX
        {
            get
            {
                RectangleF r = new Rectangle();
                r.X = this.DorsoCM.X * this.Modello.DPI / 2.54f;
                r.Y = this.DorsoCM.Y * this.Modello.DPI / 2.54f;
                r.Width = this.DorsoCM.Width * this.Modello.DPI / 2.54f;
                r.Height = this.DorsoCM.Height * this.Modello.DPI / 2.54f;
                return r;
            }
        }
        public string TestoDorso { get; set; }
        public System.Drawing.Color BackGroundColor { get; set; }

        
    }



}
