using System;
using System.Windows; 
using System.Windows.Controls; 
using System.Windows.Data;
using System.Globalization; 

namespace GarbeRel
{
    public class MathConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value ==null)
                return 0;

            if (parameter == null)
                return 0;


            // A parameter of 0 does not throw: double division gives Infinity, or NaN for 0/0.
            return System.Convert.ToDouble(value) / System.Convert.ToDouble(parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        #endregion
    }
    
}
