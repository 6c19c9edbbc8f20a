/*
 * Turns a color into its pure hue at full saturation and full brightness, for use as a preview.
 * The largest channel is stretched to 255 and the smallest to 0. The middle channel keeps its
 * relative position between them.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using System.Globalization;

namespace RenteTor
{
    [ValueConversion(typeof(Color), typeof(Color))]
    public class PreviewColorConverter : IValueConverter
    {
        public object Convert(object value, Type typeTarget, object param, CultureInfo culture)
        {
            Color color = (Color)value;
            byte[] bytes = new byte[] { color.R, color.G, color.B };
            byte max = Math.Max(bytes[0], Math.Max(bytes[1], bytes[2]));
            byte min = Math.Min(bytes[0], Math.Min(bytes[1], bytes[2]));
            byte[] newBytes = new byte[3];

            // Greys have no hue, and the scaling below would divide by zero, so the target keeps
            // its previous value.
            if (max == min) return Binding.DoNothing;

            for (int i = 0; i < 3; i++)
            {
                if (bytes[i] == max) newBytes[i] = 255;
                else if (bytes[i] == min) newBytes[i] = 0;
                else newBytes[i] = ((byte)(255.0 * (bytes[i] - min) / (max - min)));
            }
            return Color.FromArgb(255, newBytes[0], newBytes[1], newBytes[2]);
        }

        public object ConvertBack(object value, Type typeTarget, object param, CultureInfo culture)
        {
            throw new Exception("Conversion not implemented.");
        }
    }
}
