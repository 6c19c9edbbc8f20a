/*
 * Combines four double inputs, ordered alpha, red, green, blue, into a Color or a SolidColorBrush,
 * and splits either back into four doubles in the same order.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using System.Globalization;

namespace RenteTor
{
    public class RgbToColorConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type typeTarget, object param, CultureInfo culture)
        {
            // Each input must be a boxed double. Unboxing any other type throws. Fractions are
            // truncated, so 127.9 becomes 127.
            Color color = Color.FromArgb((byte)(double)value[0], (byte)(double)value[1], (byte)(double)value[2], (byte)(double)value[3]);
            // The target type is compared exactly. Only Color or Brush produce a value, and any
            // other target leaves the binding unchanged.
            if (typeTarget == typeof(Color))
            {
                return color;
            }
            else if (typeTarget == typeof(Brush))
            {
                return new SolidColorBrush(color);
            }
            else return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] typeTarget, object param, CultureInfo culture)
        {
            Color c;
            object[] bytes = new object[4];
            if (value is Color) c = (Color)value;
            else if (value is SolidColorBrush) c = (value as SolidColorBrush).Color;
            else return null;
            bytes[0] = (double)c.A;
            bytes[1] = (double)c.R;
            bytes[2] = (double)c.G;
            bytes[3] = (double)c.B;
            return bytes;
        }
    }
}
