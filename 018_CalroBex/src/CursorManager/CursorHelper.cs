using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace CursorManager
{
    /// <summary>
    /// Drag cursors made from a picture: the photo being dragged becomes the mouse pointer over the
    /// element, with the hot spot at its centre.
    /// </summary>
    public static class CursorHelper
    {
        /// <summary>Longest side of the cursor picture, in pixels.</summary>
        private const int LatoMassimo = 64;

        /// <summary>
        /// Sets on element a cursor showing the image file at path, and returns it.
        /// </summary>
        public static Cursor CreateCursor(FrameworkElement element, string path)
        {
            BitmapImage immagine = new BitmapImage();
            immagine.BeginInit();
            immagine.CacheOption = BitmapCacheOption.OnLoad;
            immagine.DecodePixelWidth = LatoMassimo;
            immagine.UriSource = new Uri(Path.GetFullPath(path));
            immagine.EndInit();
            return Imposta(element, Riduci(immagine));
        }

        /// <summary>
        /// Sets on element a cursor showing how visual looks on screen, and returns it.
        /// </summary>
        public static Cursor CreateCursor(FrameworkElement element, FrameworkElement visual)
        {
            double larghezza = visual.ActualWidth, altezza = visual.ActualHeight;
            if (larghezza <= 0 || altezza <= 0)
                return null;
            double scala = Math.Min(1.0, LatoMassimo / Math.Max(larghezza, altezza));
            int w = Math.Max(1, (int)Math.Round(larghezza * scala));
            int h = Math.Max(1, (int)Math.Round(altezza * scala));
            DrawingVisual disegno = new DrawingVisual();
            using (DrawingContext dc = disegno.RenderOpen())
            {
                dc.DrawRectangle(new VisualBrush(visual), null, new Rect(0, 0, w, h));
            }
            RenderTargetBitmap bmp = new RenderTargetBitmap(w, h, 96, 96, PixelFormats.Pbgra32);
            bmp.Render(disegno);
            return Imposta(element, bmp);
        }

        /// <summary>Scales a picture down so that neither side is longer than LatoMassimo.</summary>
        private static BitmapSource Riduci(BitmapSource sorgente)
        {
            double scala = Math.Min(1.0, (double)LatoMassimo / Math.Max(sorgente.PixelWidth, sorgente.PixelHeight));
            if (scala >= 1.0)
                return sorgente;
            return new TransformedBitmap(sorgente, new ScaleTransform(scala, scala));
        }

        private static Cursor Imposta(FrameworkElement element, BitmapSource immagine)
        {
            Cursor cursore = new Cursor(StreamCursore(immagine));
            element.Cursor = cursore;
            return cursore;
        }

        /// <summary>
        /// A .cur file in memory holding the picture as PNG: a 6-byte header, one 16-byte entry
        /// (size, hot spot, data length and offset), then the PNG data.
        /// </summary>
        private static MemoryStream StreamCursore(BitmapSource immagine)
        {
            byte[] png;
            using (MemoryStream ms = new MemoryStream())
            {
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(immagine));
                encoder.Save(ms);
                png = ms.ToArray();
            }
            int w = immagine.PixelWidth, h = immagine.PixelHeight;
            MemoryStream cur = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(cur);
            bw.Write((short)0);                      // reserved
            bw.Write((short)2);                      // type: cursor
            bw.Write((short)1);                      // one image
            bw.Write((byte)(w >= 256 ? 0 : w));      // width (0 means 256)
            bw.Write((byte)(h >= 256 ? 0 : h));      // height
            bw.Write((byte)0);                       // palette size
            bw.Write((byte)0);                       // reserved
            bw.Write((short)(w / 2));                // hot spot x
            bw.Write((short)(h / 2));                // hot spot y
            bw.Write(png.Length);                    // data length
            bw.Write(22);                            // data offset
            bw.Write(png);
            bw.Flush();
            cur.Position = 0;
            return cur;
        }
    }
}
