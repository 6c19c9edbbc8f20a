/*
 * Works like StringVisibilityConverter, turning non-blank text into Visible and blank text into
 * Collapsed, with the same "Hidden" and "Visible" parameters. It also collapses two kinds of
 * message text however the parameter is set.
 */
namespace TorvoLin.Converters {
    public class StringVisibilityConverterBB : System.Windows.Data.IValueConverter {
        #region IValueConverter Members

        /// <summary>
        /// Convert
        /// </summary>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            System.Windows.Visibility returnvalueIfWriten = System.Windows.Visibility.Visible;
            System.Windows.Visibility returnvalueIfEmpty = System.Windows.Visibility.Collapsed;

            if ( parameter != null ) {
                if ( parameter.ToString() == "Hidden" ) {
                    returnvalueIfEmpty = System.Windows.Visibility.Hidden;
                }
                if ( parameter.ToString() == "Visible" ) {
                    returnvalueIfWriten = System.Windows.Visibility.Collapsed;
                    returnvalueIfEmpty = System.Windows.Visibility.Visible;
                }

            }

            if ( value == null ) {
                return System.Windows.Visibility.Collapsed;
            }
            // These checks are exact and case-sensitive: "ignora" is collapsed, but "Ignora" is
            // treated as ordinary text and shown.
            if ( value.ToString() == "ignora" ) {
                return System.Windows.Visibility.Collapsed;
            }
            // A single space and any text beginning with this fixed warning prefix are collapsed
            // even when the "Visible" parameter is set, so this converter never displays such a
            // message.
            if ( value.ToString() == " " || value.ToString().StartsWith("Attenzione ho eliminato i bordi bianchi da")) {
                return System.Windows.Visibility.Collapsed;
            }
            if ( value.ToString().Trim() != "" ) {
                return returnvalueIfWriten;
            } else {
                return returnvalueIfEmpty;
            }
        }

        /// <summary>
        /// ConvertBack
        /// </summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new System.NotImplementedException("The method or operation is not implemented.");
        }

        #endregion
    }
}
