/*
 * Reads the physical monitor size from the WMI class WmiMonitorBasicDisplayParams and combines it
 * with the primary screen size from SystemParameters. From these it derives a diagonal in inches,
 * a per-centimetre scale and a pixels-per-inch zoom. DPIDensity and ZoomFactor keep their WMI
 * reading in static fields, while Diagonal queries WMI on every call. When no monitor reports a
 * size, Diagonal gives 0 and the other two give 1.
 */
using System;
using System.Windows;
using System.Management;

namespace CommonData
{
    public class Monitor
    {
        private static double diagonal = 0;
        private static bool _diagonalRead = false;
        private static Size _DPIDensity = Size.Empty;
        /// <summary>
        /// WMI gives centimetres; dividing by 2.54 turns them into inches. The result is the
        /// rounded diagonal of the first monitor with a nonzero size. For example, 53 by 30 cm is
        /// 20.87 by 11.81 inches, a diagonal of about 23.98, so 24.
        /// </summary>
        public static double Diagonal
        {
            get
            {

                ManagementObjectSearcher search = new
                ManagementObjectSearcher(@"\root\wmi", "SELECT * FROM WmiMonitorBasicDisplayParams");

                foreach (ManagementObject queryObj in search.Get())
                {
                    double MaxHorizontalImageSize = Convert.ToByte(queryObj["MaxHorizontalImageSize"]) / 2.54;
                    double MaxVerticalImageSize = Convert.ToByte(queryObj["MaxVerticalImageSize"]) / 2.54;
                    double diagonal = Math.Sqrt(Math.Pow(MaxHorizontalImageSize, 2) + Math.Pow(MaxVerticalImageSize, 2));
                    if (diagonal != 0)
                    {
                       return Math.Round( diagonal );
                    }
                }
                return 0;
            }
        }


        /// <summary>
        /// Restituisce la densità dei pixe/ cm del monitor utilizzato per la visualizzazione del auzrdo
        /// </summary>
        public static Point DPIDensity
        {
            // Computed once, with Size.Empty meaning not yet read. Monitors reporting a zero size
            // are skipped. Screen pixels over centimetres are rounded, then divided by 38: 1920
            // pixels over 53 cm is 36.2, rounded to 36, giving 0.947. If no monitor qualifies or
            // WMI throws, the scale is 1 by 1.
            get
            {

                if (_DPIDensity == Size.Empty)
                {
                    try
                    {
                        ManagementObjectSearcher search = new ManagementObjectSearcher(@"\root\wmi", "SELECT * FROM WmiMonitorBasicDisplayParams");

                        foreach (ManagementObject queryObj in search.Get())
                        {
                            double MaxHorizontalImageSize = Convert.ToByte(queryObj["MaxHorizontalImageSize"]);
                            double MaxVerticalImageSize = Convert.ToByte(queryObj["MaxVerticalImageSize"]);
                            if (MaxHorizontalImageSize == 0 || MaxVerticalImageSize == 0)
                                continue;
                            double width = Convert.ToDouble(SystemParameters.PrimaryScreenWidth) / MaxHorizontalImageSize;
                            double height = Convert.ToDouble(SystemParameters.PrimaryScreenHeight) / MaxVerticalImageSize;
                            //1 cm in pixel è dato dalla frazione, la dimensione in pixel dello schermo diviso la dimensione in cm del meedesimo schema, se facciamo questa divisione avremmo quanti pixel valgono un cm.
                            //96 pixecl = 1 pollicio
                            //38px = 1 cm
                            _DPIDensity = new Size(Math.Round(width) / 38, Math.Round(height) / 38);
                            break;
                        }
                        if (_DPIDensity == Size.Empty)
                            _DPIDensity = new Size(1, 1);
                    }
                    catch
                    {
                        _DPIDensity = new Size(1, 1);
                    }
                }
                return new Point(_DPIDensity.Width, _DPIDensity.Height);
            }
        }

        /// <summary>
        /// Returns the working area, which excludes taskbars, of the screen that holds the window,
        /// found through its native handle.
        /// </summary>
        public static Size GetScreen(Window elenment)
        {
            System.Windows.Forms.Screen s = System.Windows.Forms.Screen.FromHandle(new System.Windows.Interop.WindowInteropHelper(elenment).Handle);
            return new Size(s.WorkingArea.Width, s.WorkingArea.Height);
        }
        /// <summary>
        /// Divides the primary screen's pixel diagonal by the physical diagonal in inches. The WMI
        /// value is read only once; a 0 result is kept, and later calls then return 1. For example,
        /// 1920 by 1080 is 2202.9 pixels, which over 24 inches is about 91.8.
        /// </summary>
        public static double ZoomFactor
        {
            get
            {
                if (!_diagonalRead)
                {
                    diagonal = Diagonal;
                    _diagonalRead = true;
                }
                if (diagonal == 0)
                    return 1;
                return Math.Sqrt(Math.Pow(SystemParameters.PrimaryScreenWidth, 2) + Math.Pow(SystemParameters.PrimaryScreenHeight, 2)) / diagonal;
            }
        }
    }
  
}
