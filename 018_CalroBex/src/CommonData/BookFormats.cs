/*
 * Holds page format geometry in centimetres and converts it to pixels, plus a static dictionary of
 * product themes keyed by int. Each named format property refills one shared static Formato on
 * every read and returns that same instance. Changes a caller makes to the returned object
 * therefore persist, while those to fields the getter assigns are overwritten on the next read.
 * GetZoomFormati derives scale factors between two formats. The GetFormato overloads match a
 * format by double-page size or by id, and GetFormatoSconosciuto builds one for sizes no list
 * covers.
 */
using System;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CommonData
{
    public class BookFormats
    {
        /// <summary>
        /// Created once and exposed by a get-only property, but the dictionary itself is mutable,
        /// so every caller adds and removes entries on this one shared instance.
        /// </summary>
        private static Dictionary<int, ObservableCollection<CalroBex.TemaInfoModelli>> listTemiProdotti = new Dictionary<int, ObservableCollection<CalroBex.TemaInfoModelli>>();

        public static Dictionary<int, ObservableCollection<CalroBex.TemaInfoModelli>> ListTemiProdotti
        {
            get { return BookFormats.listTemiProdotti; }
        }

        #region Formati
        public class Formato
        {
            /// <summary>
            /// Pixels per centimetre at 96 DPI, that is 96 / 2.54; the S properties round with it,
            /// e.g. a WT of 21 gives 793.7, rounded to 794.
            /// </summary>
            private const double CMTOPIXEL = (37.79527559055118); // 37,795275590551180314960629921247

            /// <summary>
            /// MR, ML, MT, MB, WT and HT are treated as centimetres, since the S properties
            /// multiply them by the pixel factor.
            /// </summary>
            public double MR { get; set; }
            public double ML { get; set; }
            public double MT { get; set; }
            public double MB { get; set; }
            public double WT { get; set; }
            public double HT { get; set; }
            //Dimensione pagina in pixel
            public double WTS { get { return System.Math.Round(WT * CMTOPIXEL); } }
            public double HTS { get { return System.Math.Round(HT * CMTOPIXEL); } }
            public double MRS { get { return System.Math.Round(MR * CMTOPIXEL); } }
            public double MLS { get { return System.Math.Round(ML * CMTOPIXEL); } }
            public double MTS { get { return System.Math.Round(MT * CMTOPIXEL); } }
            public double MBS { get { return System.Math.Round(MB * CMTOPIXEL); } }	        // Wide Document             
            /// <summary>
            /// WD is twice WT for A4 and A5 and a fixed 35 for L17X24; the size overload of
            /// GetFormato compares incoming widths against WD, not WT.
            /// </summary>
            public double WD { get; set; }
            //Codice che identifica un formato proprio esempio "A4Q" quadrato    
            public string ID { get; set; }
            public string Descrizione { get; set; }

        }

        /// <summary>
        /// The single instance handed out by A4; its getter rewrites the size fields each time it
        /// is read.
        /// </summary>
        private static Formato _A4 = new Formato();

        public static Formato A4
        {
            get
            {
                _A4.ML = 3.5d;
                _A4.MR = 2.8d;
                _A4.MB = 3.5d;
                _A4.MT = 2.24d;
                _A4.WT = 21.0d;
                _A4.HT = 29.7d;
                _A4.WD = _A4.WT * 2;
                return _A4;
            }
        }

        private static Formato _A5 = new Formato();

        public static Formato A5
        {
            get
            {
                _A5.ML = 2.5d;
                _A5.MR = 2.0d;
                _A5.MT = 1.6d;
                _A5.MB = 2.5d;
                _A5.WT = 14.85d;
                // HT reuses A4's WT of 21, so reading A5 also resets the shared A4 instance.
                _A5.HT = BookFormats.A4.WT;
                _A5.WD = _A5.WT * 2;
                return _A5;
            }
        }
        private static Formato _L17X24 = new Formato();

        public static Formato L17X24
        {
            get
            {
                // Margins scale by the size ratio: ML becomes 3.5 × 17.5 / 21 ≈ 2.92 and MT 2.24 ×
                // 25 / 29.7 ≈ 1.89; each A4 read here also resets the shared A4 object.
                _L17X24.ML = (BookFormats.A4.ML * (17.5 / BookFormats.A4.WT));
                _L17X24.MR = (BookFormats.A4.MR * (17.5 / BookFormats.A4.WT));
                _L17X24.MT = (BookFormats.A4.MT * (25.0 / BookFormats.A4.HT));
                _L17X24.MB = (BookFormats.A4.MB * (25.0 / BookFormats.A4.HT));
                _L17X24.WT = 17.5d;
                _L17X24.HT = 25.0d;
                _L17X24.WD = 35d;
                return _L17X24;
            }
        }

        private static Formato _A4O = new Formato();

        public static Formato A4O
        {
            get
            {
                _A4.ML = 3.5d;
                _A4.MR = 2.8d;
                _A4.MB = 3.5d;
                _A4.MT = 2.24d;
                _A4.WT = 21.0d;
                _A4.HT = 29.7d;
                _A4.WD = _A4.WT * 2;
                return _A4;
            }
        }
        #endregion

        #region Zoom
        public class Zoom
        {
            /// <summary>
            /// Fattore di scala X
            /// </summary>
            public double ScalaX { get; set; }
            /// <summary>
            /// Fattore di scala Y
            /// </summary>
            public double ScalaY { get; set; }
        }

        /// <summary>
        /// Destination over origin on each axis, e.g. A4 to A5 gives ScalaX 14.85 / 21 ≈ 0.707 and
        /// ScalaY 21 / 29.7 ≈ 0.707; a zero origin WT or HT gives infinity or NaN rather than an
        /// exception.
        /// </summary>
        public static Zoom GetZoomFormati(Formato Origine, Formato Destinazione)
        {              
                return new Zoom() { ScalaX = (Destinazione.WT / Origine.WT), ScalaY = (Destinazione.HT / Origine.HT) };   
        }
        #endregion

        #region Compatibilità con ScanView
        /// <summary>
        /// Returns the first format whose WD and HT each lie within 1 of the given width and
        /// height, e.g. 42.5 × 29.2 matches A4 (WD 42, HT 29.7). With no match it builds a new
        /// format from the size, with WD twice the width and zero margins.
        /// </summary>
        public static Formato GetFormato(List<Formato> formats, SizeF sz)
        {
            foreach (Formato ff in formats)
            {
                if (sz.Width >= (ff.WD - 1) && sz.Width <= (ff.WD + 1) && sz.Height >= (ff.HT - 1) && sz.Height <= (ff.HT + 1))
                {
                    return ff;
                }            
            }
            return new Formato() { WT = sz.Width, HT = sz.Height, WD = (sz.Width * 2) };
        }

        /// <summary>
        /// Case-insensitive id match through ToUpper; returns null when nothing matches, so callers
        /// must check. A format with a null ID, or a null IDFORMATO, throws NullReferenceException.
        /// </summary>
        public static Formato GetFormato(List<Formato> formats, string IDFORMATO)
        {
            foreach (Formato ff in formats)
            {
                if (ff != null && ff != null && ff.ID.ToUpper() == IDFORMATO.ToUpper())   // Doppio controllo
                {
                    return ff;
                }
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Builds a format for a size no list covers: every margin is 1 and WD is twice the width.
        /// </summary>
        public static Formato GetFormatoSconosciuto(double PaginaWidth, double PaginaHeight)
        {
            return new Formato() { ML=1,MR=1,MT=1,MB=1,WT=PaginaWidth,HT=PaginaHeight,WD=(PaginaWidth*2) };
        }

    }
}
