/*
 * Converts between a WPF Color and six-digit RGB hex text. Convert accepts either a Color or
 * anything whose text the WPF ColorConverter can parse, and it drops alpha. ConvertBack rebuilds
 * an opaque Color, and it leaves the source untouched when the text is malformed.
 */
using System;
using System.Windows.Media;
using System.Windows.Data;
using System.Globalization;

namespace RenteTor
{
    [ValueConversion(typeof(Color), typeof(string))]
    public class ColorToHexConverter : IValueConverter
    {
        public object Convert(object value, Type typeTarget, object param, CultureInfo culture)
        {
            if (value == (object)"") return "";
            Color color;
            // A non-Color value is turned into text and parsed, so color names and "#AARRGGBB"
            // strings both produce a Color here.
            if (value is Color) color = (Color)value;
            else color = (Color)ColorConverter.ConvertFromString(value.ToString());
            string hex = string.Empty;
            // Each channel is padded to two digits, so (255, 10, 0) becomes "FF0A00" rather than
            // "FFA0".
            if (color.R < 16) hex += "0";
            hex += color.R.ToString("X");
            if (color.G < 16) hex += "0";
            hex += color.G.ToString("X");
            if (color.B < 16) hex += "0";
            hex += color.B.ToString("X");
            return hex;
        }

        public object ConvertBack(object value, Type typeTarget, object param, CultureInfo culture)
        {
            string hex = (string)value;
            // Only bare six-digit text is accepted. A leading '#' or an alpha pair makes the
            // length wrong, and the bound color then stays as it was.
            if (hex.Length != 6) return Binding.DoNothing;

            byte[] bytes = new byte[3];
            // Each pair that fails to parse as hex returns DoNothing instead of throwing, so
            // invalid typing does not break the binding.
            try { bytes[0] = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber); }
            catch { return Binding.DoNothing; }
            try { bytes[1] = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber); }
            catch { return Binding.DoNothing; }
            try { bytes[2] = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber); }
            catch { return Binding.DoNothing; }

            // FromRgb always sets alpha to 255.
            return Color.FromRgb(bytes[0], bytes[1], bytes[2]);
        }
    }
}
