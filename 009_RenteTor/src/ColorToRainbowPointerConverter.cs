/*
 * Places a pointer on a 120-pixel vertical hue strip by setting only the Top margin. The hue is
 * split into six segments of about 0.167 of the height each. Which segment applies depends on
 * which channel is largest and whether the next channel is above min. Each result is shifted up by
 * 2.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Windows.Media;
using System.Globalization;

namespace RenteTor
{
    [ValueConversion(typeof(Color), typeof(Thickness))]
    public class ColorToRainbowPointerConverter : IValueConverter
    {
        public object Convert(object value, Type typeTarget, object param, CultureInfo culture)
        {
            Color color = (Color)value;
            Thickness thickness = new Thickness();
            byte max = Math.Max(color.R, Math.Max(color.G, color.B));
            byte min = Math.Min(color.R, Math.Min(color.G, color.B));

            // The three checks are not exclusive. When two channels tie for max, the later block
            // overwrites Top. For yellow (255, 255, 0) both the red and green formulas give 120 ×
            // 0.167 - 2 ≈ 18.04, so the pointer stays continuous there.
            if (color.R == max)
            {
                if (color.B > min) thickness.Top = 120.0 * (0.833 + (max - color.B) / (double)(max - min) * 0.167) - 2;
                else thickness.Top = 120.0 * ((double)(color.G - min) / (max - min)) * 0.167 - 2;
            }
            if (color.G == max)
            {
                // For pure green (0, 255, 0), R is not above min, so the else formula gives 120 ×
                // 0.333 - 2 ≈ 37.96.
                if (color.R > min) thickness.Top = 120.0 * (0.167 + (max - color.R) / (double)(max - min) * 0.166) - 2;
                else thickness.Top = 120.0 * (0.333 + (color.B - min) / ((double)max - min) * 0.167) - 2;
            }
            if (color.B == max)
            {
                if (color.G > min) thickness.Top = 120.0 * (0.5 + (max - color.G) / (double)(max - min) * 0.167) - 2;
                else thickness.Top = 120.0 * (0.667 + (color.R - min) / ((double)max - min) * 0.166) - 2;
            }
            // For greys, max equals min and hue is undefined, so the pointer sits at hue zero.
            if (max == min) thickness.Top = -2;
            // Left, Right and Bottom stay 0, so the pointer moves only vertically.
            return thickness;
        }

        public object ConvertBack(object value, Type typeTarget, object param, CultureInfo culture)
        {
            throw new Exception("Conversion not implemented.");
        }
    }
}
