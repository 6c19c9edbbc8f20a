/*
 * Chooses Visible or Collapsed from whether a value has product types, and the binding parameter
 * picks which of the two cases shows. A null value, or a Raggruppamento whose TipoProdotto is null
 * or empty, is shown only for parameter "false". Any other value is shown only for parameter
 * "true".
 */
using CommonData.StoreElement;
using System;
using System.Windows;
using System.Windows.Data;

namespace TorvoLin.Converters {
    public class FotoStoreVisibility : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            if (value == null) {
                // The parameter must be set, because ToString is called on it without a check. The
                // match is case-sensitive, so "False" gives Collapsed.
                return parameter.ToString() == "false" ? Visibility.Visible : Visibility.Collapsed;
            }
            if (value is Raggruppamento) {
                var raggr = (Raggruppamento)value;
                if (raggr.TipoProdotto == null) {
                    return parameter.ToString() == "false" ? Visibility.Visible : Visibility.Collapsed;
                }
                if (raggr.TipoProdotto.Count == 0) {
                    return parameter.ToString() == "false" ? Visibility.Visible : Visibility.Collapsed;
                }
            }
            // This line also handles values that are not a Raggruppamento. Example: a grouping
            // with 2 product types and parameter "true" gives Visible, and with "false" gives
            // Collapsed.
            return parameter.ToString() == "true" ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotImplementedException("The method or operation is not implemented.");
        }
    }
}
