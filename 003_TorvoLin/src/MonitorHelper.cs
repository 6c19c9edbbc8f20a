/*
 * Converts lengths to primary-monitor pixels. A screen diagonal and an aspect ratio come from the
 * application settings. Scala scales the diagonal, the two sides are the Formato ratio parts times
 * Scala, and the pixels per unit are the monitor's pixel size divided by those sides.
 */
using System;
using System.Windows.Forms;

namespace TorvoLin
{
    class MonitorHelper
    {
        // dimensioni base 21 pollici con scala 18.35759925842285
        
        // calcolo scala in funzione delle inch (1 inch = 2.54 cm)

        private const double brivobex = 18.35759925842285;
        
        static public double Scala
        {
            get
            {
                // Diagonale is converted to centimetres before scaling; for example, 21 gives 21 *
                // 2.54 = 53.34, and dividing by brivobex gives about 2.906.
                return Convert.ToDouble(Properties.Settings.Default.Diagonale) * 2.54f / brivobex;
            }
        }

        static public double Latomaggiore
        {
            get
            {
                // Formato is split at ':', so "16:9" gives 16 * Scala here and 9 * Scala in
                // Latominore; a Formato with no colon throws in Latominore.
                return Convert.ToDouble(Properties.Settings.Default.Formato.Split(new char[]{':'})[0]) * Scala;
            }
        }
        static public  double Latominore
        {
            get
            {
                return Convert.ToDouble(Properties.Settings.Default.Formato.Split(new char[] { ':' })[1]) * Scala;
            }
        }
        static public double PixelX
        {
            get
            {
                // For example, 1920 pixels over a side of about 46.5 gives about 41.3 pixels per
                // unit; WPixel multiplies a length by this value.
                return SystemInformation.PrimaryMonitorSize.Width / Latomaggiore;
            }
        }
        static public double PixelY
        {
            get
            {
                return SystemInformation.PrimaryMonitorSize.Height / Latominore;
            }
        }

        static public double WPixel(double w)
        {
            return PixelX * w;
        }
        static public double HPixel(double h)
        {
            return PixelY * h;
        }
    }
}
