/*
 * Multi-value converter that makes a SolidColorBrush from four bound values in the order alpha,
 * red, green, blue. A null value keeps its default, so unset channels give opaque black
 * components. For example {128, 255, null, 0} gives alpha 128, red 255, green 0 and blue 0. Fewer
 * than four values throws. Converting back is not supported.
 */
using System;

namespace TorvoLin.Converters {
    using System;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Ink;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows;

    internal class BackgroudConverter : IMultiValueConverter {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            byte A = 255;
            byte R = 00;
            byte G = 00;
            byte B = 00;
            if (values[0] != null) A = (byte)System.Convert.ToInt32(values[0]);
            if (values[1] != null) R = (byte)System.Convert.ToInt32(values[1]);
            if (values[2] != null) G = (byte)System.Convert.ToInt32(values[2]);
            if (values[3] != null) B = (byte)System.Convert.ToInt32(values[3]);
            return new SolidColorBrush(Color.FromArgb(A, R, G, B));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
