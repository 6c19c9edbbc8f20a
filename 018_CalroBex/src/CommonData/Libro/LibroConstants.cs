using System;
using System.Drawing;

namespace CommonData.Libro
{
    public class LibroConstants
    {
        /// <summary>
        /// Questo piccolo aiutino serve a convertire laggaro una pixel in CM
        /// </summary>
        public const float pixelToCM = 0.026458332F;
        /// <summary>
        /// Questo aiutino serve a convertire un cm in pixel
        /// </summary>
        public const float cmToPixel = 37.795277134F;
        /// <summary>
        /// A rounded value of 1 / 2.54 (0.3937).
        /// </summary>
        public const float cmToPollici = 0.390F;
        public const float polliciToCM = 2.54F;
    }
    public class OverridePage
    {
        /// <summary>
        /// Misura is "w1;h1|w2;h2" with values in millimetres. The sheet is centred on the surface:
        /// for "300;200|280;180" the surface is 30x20 cm and the sheet 28x18 cm at 1x1 cm. Values
        /// that fail to parse become 0, while missing parts throw.
        /// </summary>
        public OverridePage(string Misura)
        {
            string[] spl = Misura.Split('|');
            float w1, h1;
            float.TryParse(spl[0].Split(';')[0], out w1);
            float.TryParse(spl[0].Split(';')[1], out h1);
            float w2, h2;
            float.TryParse(spl[1].Split(';')[0], out w2);
            float.TryParse(spl[1].Split(';')[1], out h2);
            SuperficieCM = new SizeF(w1 / 10F, h1 / 10F);
            FoglioCM = new RectangleF((w1 - w2) / 2F / 10F, (h1 - h2) / 2F / 10F, w2 / 10F, h2 / 10F);
        }
        public RectangleF FoglioCM { get; set; }
        public SizeF SuperficieCM { get; set; }

    }

}
