/*
 * Defines fixed page formats, each as seven numbers, and computes per-axis scale factors between
 * two formats. A5 and L17X24 derive their values by reading the A4 property, so A4 holds the base
 * numbers.
 */
namespace TorvoLin
{
    public class BookFormats
    {
        public class Formato
        {
            public double MR { get; set; }
            public double ML { get; set; }
            public double MU { get; set; }
            public double MD { get; set; }
            public double WT { get; set; }
            public double HT { get; set; }
            public double WD { get; set; }
        }

        public class Zoom
        {
            public double ScalaX { get; set; }
            public double ScalaY { get; set; }
        }

        /// <summary>
        /// Each format has one shared instance. Its getter rewrites every field on each read, so
        /// all callers get the same object, and any change a caller makes lasts only until the next
        /// read.
        /// </summary>
        private static Formato _A4 = new Formato();
        private static Formato _A5 = new Formato();
        private static Formato _L17X24 = new Formato();

        public static Formato A4
        {
            get
            {
                _A4.ML = 50;
                _A4.MR = 0;
                _A4.MU = 50;
                _A4.MD = 0;
                _A4.WT = 21;
                _A4.HT = 29.7;
                _A4.WD = _A4.WT * 2;

                return _A4;
            }
        }
        public static Formato A5 
        {
            get
            {
                // A5 is A4 folded in half: WT is half the A4 height, 14.85, and HT the A4 width,
                // 21. The margins are the A4 margins halved: ML 50 gives 25.
                _A5.ML = A4.ML / 2;
                _A5.MR = A4.MR / 2;
                _A5.MU = A4.MU / 2;
                _A5.MD = A4.MD / 2;
                _A5.WT = A4.HT / 2;
                _A5.HT = A4.WT;
                _A5.WD = _A5.WT * 2;

                return _A5;
            }
        }
        public static Formato L17X24 
        {
            get
            {
                // Margins scale by the ratio to A4: ML is 50 * (17 / 21), about 40.48, and MU is
                // 50 * (24 / 29.7), about 40.40. A4.WT is a double, so this is not integer
                // division.
                _L17X24.ML = A4.ML * (17 / A4.WT);
                _L17X24.MR = A4.MR * (17 / A4.WT);
                _L17X24.MU = A4.MU * (24 / A4.HT);
                _L17X24.MD = A4.MD * (24 / A4.HT);
                _L17X24.WT = 17;
                _L17X24.HT = 24;
                _L17X24.WD = 34;

                return _L17X24;
            }
        }
        /// <summary>
        /// From A4 to A5 both factors are about 0.707: 14.85 / 21 and 21 / 29.7. A zero WT or HT in
        /// Origine gives an infinite or NaN factor, not an exception.
        /// </summary>
        public static Zoom GetZoomFormati(Formato Origine, Formato Destinazione)
        {
            Zoom ZoomFormati = new Zoom();
            ZoomFormati.ScalaX = Destinazione.WT / Origine.WT;
            ZoomFormati.ScalaY = Destinazione.HT / Origine.HT;
            return ZoomFormati;
        }
    }
}
