/*
 * Places a pointer on a 120-pixel square picker as a margin. Left grows as min/max falls, which is
 * how far the color is from grey. Top grows as the largest channel falls, which is how dark the
 * color is. Both values are shifted back by 6.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Windows.Media;
using System.Globalization;

namespace RenteTor
{
    [ValueConversion(typeof(Color), typeof(Thickness))]
    public class ColorToPointerConverter : IValueConverter
    {
        public object Convert(object value, Type typeTarget, object param, CultureInfo culture)
        {
            Color color = (Color)value;
            Thickness thickness = new Thickness();
            byte max = Math.Max(color.R, Math.Max(color.G, color.B));
            byte min = Math.Min(color.R, Math.Min(color.G, color.B));
            // For black, max is 0, and the division on the next line would have no meaning, so the
            // pointer is left where it is.
            if (max == 0) return Binding.DoNothing;

            // For (255, 128, 0), min/max is 0, so Left = 120 - 0 - 6 = 114, and Top = 120 - 120 -
            // 6 = -6.
            thickness.Left = 120 - (min / ((double)max)) * 120 - 6;
            thickness.Top = 120 - (max / 255.0) * 120 - 6;
            return thickness;
        }

        public object ConvertBack(object value, Type typeTarget, object param, CultureInfo culture)
        {
            throw new Exception("Conversion not implemented.");
        }
    }
}
