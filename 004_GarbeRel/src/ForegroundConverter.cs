/*
 * Converts two bound values into a foreground brush. When the first value is true, it returns the
 * second value as the brush; otherwise it returns gray. A null input, a false or missing flag, or
 * any exception while reading or casting the inputs also gives a new gray SolidColorBrush, so the
 * binding always gets a brush.
 */
using System;
using System.Windows.Data; 
using System.Globalization;
using System.Windows.Media;
using System.Windows; 

namespace GarbeRel
{
    public class ForegroundConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value == null)
                    return new SolidColorBrush(Colors.Gray);


                if (value[0] == null)
                    return new SolidColorBrush(Colors.Gray); 


                // value[0] must unbox as bool and value[1] must cast to Brush; a missing second
                // entry or a wrong type throws here and the catch below turns it into gray.
                if ((bool)value[0])
                    return (Brush)value[1];
                else
                    return new SolidColorBrush(Colors.Gray);
            }
            catch
            {
                return new SolidColorBrush(Colors.Gray);
            }
 
        }
 
 
        /// <summary>
        /// One-way only: any attempt to push a value back through the binding throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
  
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }
    }
}
