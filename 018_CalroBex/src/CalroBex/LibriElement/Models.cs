/*
 * Holds page geometry in centimetres together with a DPI, and exposes pixel versions computed on
 * every read as cm × DPI / 2.54. FoglioRedPx widens the sheet by 0.3 cm on every side. With
 * FoglioCM (0, 0, 20, 20) and DPI 254, FoglioPx is (0, 0, 2000, 2000) and FoglioRedPx is (−30,
 * −30, 2060, 2060). Clone copies every field, and RectangleF and SizeF are structs, so the
 * geometry in the copy is independent. Page.NewPageCloneModels relies on that copy.
 */
namespace CalroBex.LibriElement
{
     public class Models
    {

        public int DPI { get; set; }
        public int QRisoluzione { get; set; }
        public int RRisoluzione { get; set; }

        /// <summary>
        /// Settimetri
        /// </summary>
        public System.Drawing.RectangleF FoglioCM { get; set; }

        /// <summary>
        /// Settimetri
        /// </summary>
        public System.Drawing.SizeF SuperficieCM { get; set; }

        /// <summary>
        /// Pixels
        /// </summary>
        public System.Drawing.RectangleF FoglioRedPx
        {
            get
            {
                // The X and Y values move back by 0.3 cm while the width and height grow by 0.6
                // cm, so the rectangle stays centred on the sheet.
                return new System.Drawing.RectangleF(((this.FoglioCM.X - 0.3f) * this.DPI) / 2.54f, ((this.FoglioCM.Y - 0.3f) * this.DPI) / 2.54f, ((this.FoglioCM.Width + 0.6f) * this.DPI) / 2.54f, ((this.FoglioCM.Height + 0.6f) * this.DPI) / 2.54f);
            }
        }

        /// <summary>
        /// Pixels
        /// </summary>
        public System.Drawing.RectangleF FoglioPx
        {
            get
            {
                return new System.Drawing.RectangleF((this.FoglioCM.X * this.DPI) / 2.54f, (this.FoglioCM.Y * this.DPI) / 2.54f, (this.FoglioCM.Width * this.DPI) / 2.54f, (this.FoglioCM.Height * this.DPI) / 2.54f);
            }
        }

        /// <summary>
        /// Pixels
        /// </summary>
        public System.Drawing.SizeF SuperficiePx
        {
            get
            {
                return new System.Drawing.SizeF((this.SuperficieCM.Width * this.DPI) / 2.54f, (this.SuperficieCM.Height * this.DPI) / 2.54f);
            }
        }
        public tagFileType FileType { get; set; }
        public string FileName { get; set; }

        public double DorsoWidth { get; set; }
        public double AlettaWidth { get; set; }
        public Models Clone()
        {
            return (Models)this.MemberwiseClone();
        }


    }
}
