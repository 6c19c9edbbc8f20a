/*
 * Maps a bound value's text to a Visibility: non-blank text shows the element and blank text
 * collapses it. The parameter "Hidden" makes blank text hide instead of collapse. The parameter
 * "Visible" inverts the rule, so the element shows only when the text is blank.
 */
namespace TorvoLin.Converters {
    public class StringVisibilityConverter : System.Windows.Data.IValueConverter {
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

            // A null value and a text of exactly one space return Collapsed whatever the
            // parameter. So with "Visible", an empty string gives Visible but " " and null give
            // Collapsed, while two spaces trim to empty and give Visible.
            if ( value == null ) {
                return System.Windows.Visibility.Collapsed;
            }
            if ( value.ToString() == " " ) {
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
