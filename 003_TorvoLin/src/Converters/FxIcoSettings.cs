/*
 * Multi-value converter that shows an element only when both bound flags are true and otherwise
 * returns Hidden, which keeps the element's layout space.
 */
using System;
using System.Windows.Data;
using System.Windows;
using CommonData.StoreElement;
using TorvoLin.ViewModel;

namespace TorvoLin.Converters {
    public class FxIcoSettings : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility result = Visibility.Hidden;

            //Logica per MultiFoto
            bool bMultiFotoVersionInfo = (bool)values[0];
            // Both values must be booleans, because the direct casts throw on anything else,
            // including an unset binding value.
            bool bMultiFotoActiveStore = (bool)values[1];

            if (bMultiFotoVersionInfo && bMultiFotoActiveStore)
            {
                result = Visibility.Visible;
            }
           
            return result;            
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Splits a string back into its space-separated parts, one per binding.
            return ((string)value).Split(' ');
        }

    }
}
