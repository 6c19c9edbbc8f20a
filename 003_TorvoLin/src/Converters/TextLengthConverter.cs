/*
 * Multi-value converter that turns bound text (value[0]) and a limit (value[1]) into a
 * character-count label. It returns null when either value is null. A limit that does not parse or
 * is 0 becomes 256. Empty text shows the maximum; otherwise it shows the remaining count, e.g.
 * "ciao" with limit 10 gives "6 caratteri disponibili", and text longer than the limit gives a
 * negative number.
 */
using System;

namespace TorvoLin.Converters
{
    using System;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;
    using System.Windows;

    public class TextLengthConverter : IMultiValueConverter   {
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            if (value == null) return null;
            if (value[0] == null) return null;
            if (value[1] == null) return null;
            int val = 0;
            int.TryParse(value[1].ToString(), out val);
            if (val == 0) val = 256;
            if (value[0].ToString().Length == 0) return "Max " + val.ToString() + " caratteri";
            return (val - value[0].ToString().Length).ToString() + " caratteri disponibili";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
