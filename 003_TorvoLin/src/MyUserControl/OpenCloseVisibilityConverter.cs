/*
 * Returns Visible only when the bound value's text equals the converter parameter's text, ignoring
 * case, so an element can be shown for one chosen value; a null value or parameter collapses it.
 */
using System;
using System.Windows;
using System.Windows.Data;
namespace TorvoLin.MyUserControl
{
    public class OpenCloseVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // empty string is visible
            if (value == null) { return Visibility.Collapsed; }
            //different types equals == false even same string
            if (parameter == null) { return Visibility.Collapsed; }
            // ToLower uses the current culture, not the culture argument; for example "OPEN" and
            // "open" match.
            if (parameter.ToString().ToLower() == value.ToString().ToLower())
            {
                return Visibility.Visible;
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

    }
}
