/*
 * A WPF value converter that shows an element only when the bound value's text equals the path of
 * template.jpg in the application folder; null or any other value collapses it.
 */
using System;
using System.Windows.Data;
using System.Windows;
using CommonData;
using System.IO;

namespace GarbeRel
{
    public class ShowTrascinaQuiConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) { return Visibility.Collapsed; }
            // String == compares ordinally and is case-sensitive, so a path that differs only in
            // letter case or separators collapses the element.
            return value.ToString() == Path.Combine(ZentazoPath.ApplicationPath, "template.jpg") ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Converting back throws, so bindings that use this converter have to stay one-way.
            throw new NotImplementedException("The method or operation is not implemented.");
        }
    }
}
