/*
 * Supplies WPF value converters for bindings and a helper that loads an image from a URI into an
 * Image control. The converters keep no state: DoubleToByteConverter narrows a double,
 * ColorToBrushConverter wraps a Color in a SolidColorBrush, and ColorToHexConverter turns a Color
 * into six hex digits and parses them back without alpha. AcmBitmapImageHolder pairs an Image with
 * the BitmapImage it shows. It sizes the Image before and after the download and reports download
 * failures in a message box.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace TorvoLin
{
    #region convertitori

    [ValueConversion(typeof(double), typeof(Byte))]
    public class DoubleToByteConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type typeTarget, object param,
                              System.Globalization.CultureInfo culture)
        {
            // The cast from double to Byte drops the fraction, so 200.9 becomes 200. The value
            // must be a boxed double, or the unboxing cast throws.
            return (Byte)((double)value);
        }

        public object ConvertBack(object value, Type typeTarget, object param,
                                  System.Globalization.CultureInfo culture)
        {
            // Goes back through System.Convert, so any convertible source, such as a byte or a
            // numeric string, yields a double.
            return System.Convert.ToDouble(value);
        }
    }

    [ValueConversion(typeof(double), typeof(Byte))]
    public class ColorToBrushConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type typeTarget, object param,
                              System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed Color, and a new brush is created on every conversion.
            return new SolidColorBrush((Color)value);
        }

        public object ConvertBack(object value, Type typeTarget, object param,
                                  System.Globalization.CultureInfo culture)
        {
            // Works only when the target hands back a SolidColorBrush; other brush types throw
            // InvalidCastException.
            return ((SolidColorBrush)value).Color;
        }
    }

    /// <summary>
    /// Converts a Color to a hex string (RRGGBB) and back.
    /// </summary>
    [ValueConversion(typeof(Color), typeof(string))]
    public class ColorToHexConverter : IValueConverter
    {
        /// <summary>
        /// Provides conversion from Color to Hex String.
        /// 
        /// Pass in a Color type object, and a string in HEX format
        /// will be returned too you :)
        /// </summary>
        /// <returns>HEX value of Color</returns>
        public object Convert(object value, Type typeTarget, object param,
                              System.Globalization.CultureInfo culture)
        {
            // Accepts either a Color or anything whose ToString is a color string that
            // ColorConverter understands. For example, "Red" gives 255,0,0 and so "FF0000".
            Color color;
            if (value is Color)
                color = (Color)value;
            else
                color = (Color)ColorConverter.ConvertFromString(value.ToString());

            string hex = string.Empty;

            // Each channel is padded to two digits by hand, so R = 10 yields "0A" rather than "A".
            // This keeps the result at exactly six characters, which is the length ConvertBack
            // requires.
            if (color.R < 16)
                hex += "0";

            hex += color.R.ToString("X");

            if (color.G < 16)
                hex += "0";

            hex += color.G.ToString("X");

            if (color.B < 16)
                hex += "0";

            hex += color.B.ToString("X");

            return hex;
        }

        public object ConvertBack(object value, Type typeTarget, object param,
                                  System.Globalization.CultureInfo culture)
        {
            string hex = (string)value;

            // Only bare six-digit strings are parsed. A value such as "#FF0000" (seven characters)
            // or a partial entry leaves the source unchanged through Binding.DoNothing.
            if (hex.Length != 6)
                return Binding.DoNothing;

            byte[] rgb = new byte[3];

            // A non-hex pair such as "GG" makes Byte.Parse throw; the catch turns that into
            // DoNothing instead of a binding error.
            try
            {
                rgb[0] = Byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                rgb[1] = Byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                rgb[2] = Byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
            }
            catch
            {
                return Binding.DoNothing;
            }

            // The resulting color is fully opaque, because FromRgb sets alpha to 255.
            return Color.FromRgb(rgb[0], rgb[1], rgb[2]);
        }
    }

    #endregion

    public class AcmBitmapImageHolder
    {
        public BitmapImage BitmapImage { get; set; }
        public Image Image;

        public AcmBitmapImageHolder(Uri uriImgSource)
            : this(new Image(), uriImgSource)
        { }

        public AcmBitmapImageHolder(Image image, Uri uriImgSource)
        {
            Image = image;
            BitmapImage = new BitmapImage(uriImgSource);

            // A reported size of exactly 1 is treated as not yet known and replaced by 50. The
            // Image keeps this size until DownloadCompleted writes the real dimensions.
            Image.Width = (1 == BitmapImage.Width) ? 50 : BitmapImage.Width;
            Image.Height = (1 == BitmapImage.Height) ? 50 : BitmapImage.Height;

            BitmapImage.DownloadCompleted += new EventHandler(BitmapImage_DownloadCompleted);
            BitmapImage.DownloadFailed += new EventHandler<ExceptionEventArgs>(BitmapImage_DownloadFailed);

            Image.Source = BitmapImage;
            // The Tag keeps the absolute URI string, so the source can be found later from the
            // Image alone.
            Image.Tag = uriImgSource.AbsoluteUri;
        }

        private void BitmapImage_DownloadCompleted(object sender, EventArgs e)
        {
            if (sender is BitmapImage)
            {
                // Copies the final decoded size onto the Image, replacing the provisional size set
                // in the constructor.
                Image.Width = BitmapImage.Width;
                Image.Height = BitmapImage.Height;
            }
        }

        private void BitmapImage_DownloadFailed(object sender, ExceptionEventArgs e)
        {
            MessageBox.Show(Properties.Res.txtLoadPictureFailed + "\n\r" + e.ErrorException, Properties.Res.txtEditorName,
                MessageBoxButton.OK, MessageBoxImage.Warning);
        }
    }

}
