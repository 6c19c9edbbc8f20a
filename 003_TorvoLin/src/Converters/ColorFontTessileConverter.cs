/*
 * Picks a text brush that stays readable on a fabric colour swatch. The colour words that
 * ColorTessileConverter paints as white, gray, yellow or orange get black text, and every other
 * word gets white text. It is one-way, since ConvertBack throws.
 */
namespace TorvoLin.Converters {
    public class ColorFontTessileConverter : System.Windows.Data.IValueConverter {
        #region IValueConverter Members

        /// <summary>
        /// Conversione di colori Stoffe
        /// </summary>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            if ( value == null ) {
                return null;
            }

            // The value is compared as lowercased text, so "Giallo" and "GIALLO" both match. Any
            // word not in this list, including one the swatch converter does not know, falls
            // through to white.
            if ( value.ToString().ToLower() == "bianco" ||
                value.ToString().ToLower() == "bianca" ||
                value.ToString().ToLower() == "bianche" ||
                value.ToString().ToLower() == "bianchi" ||
                value.ToString().ToLower() == "grigia" ||
                value.ToString().ToLower() == "grigio" ||
                value.ToString().ToLower() == "grigie" ||
                value.ToString().ToLower() == "grigi" ||
                value.ToString().ToLower() == "giallo" ||
                value.ToString().ToLower() == "gialla" ||
                value.ToString().ToLower() == "gialle" ||
                value.ToString().ToLower() == "gialli" ||
                value.ToString().ToLower() == "arancione" ||
                value.ToString().ToLower() == "arancioni"
                ) {
                return System.Windows.Media.Brushes.Black;
            }
            return System.Windows.Media.Brushes.White;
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
