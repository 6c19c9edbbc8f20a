/*
 * Builds test bitmaps whose left half is red and right half blue, and can save one as a PNG under
 * a new unique name. The color checks use wide thresholds so that pixels softened by JPEG or
 * resampling still count.
 */
using System;
using System.Drawing;
using System.IO;

namespace ImageUtility.Tests
{
    /// <summary>Makes test images: a left half red and a right half blue.</summary>
    internal static class ImageFiles
    {
        /// <summary>
        /// For an odd width the right half takes the extra column: a width of 5 gives 2 red columns
        /// and 3 blue ones.
        /// </summary>
        public static Bitmap RedBlue(int width, int height)
        {
            var bmp = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.FillRectangle(Brushes.Red, 0, 0, width / 2, height);
                g.FillRectangle(Brushes.Blue, width / 2, 0, width - width / 2, height);
            }
            return bmp;
        }

        public static string SaveRedBlue(string dir, int width, int height)
        {
            string path = Path.Combine(dir, Guid.NewGuid().ToString("N") + ".png");
            using (Bitmap bmp = RedBlue(width, height))
                bmp.Save(path, System.Drawing.Imaging.ImageFormat.Png);
            return path;
        }

        /// <summary>
        /// Red means R above 200 with G and B below 60; blue is the same with B leading.
        /// </summary>
        public static bool IsRed(Color c) { return c.R > 200 && c.G < 60 && c.B < 60; }

        public static bool IsBlue(Color c) { return c.B > 200 && c.R < 60 && c.G < 60; }
    }
}
