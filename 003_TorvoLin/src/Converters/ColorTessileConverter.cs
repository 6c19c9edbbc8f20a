/*
 * Turns an Italian colour word from fabric data into a WPF brush for a swatch. The word is
 * lowercased and checked in turn against the masculine, feminine and plural forms of each colour,
 * and the first match picks the brush. Null gives null, and any unlisted word gives a transparent
 * brush, so nothing is drawn. The binding must be one-way because ConvertBack throws.
 */
namespace TorvoLin.Converters {
    public class ColorTessileConverter : System.Windows.Data.IValueConverter {
        #region IValueConverter Members

        /// <summary>
        /// Conversione di colori Stoffe
        /// </summary>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // A null value returns null, not Transparent, so the target gets no brush at all.
            if ( value == null ) {
                return null;
            }

            // Every branch lowercases ToString() again, so any object whose text is a colour word
            // works and case does not matter: "Rosso" becomes "rosso" and returns Red.
            if ( value.ToString().ToLower() == "bianco" ) {
                return System.Windows.Media.Brushes.White;
            } else if ( value.ToString().ToLower() == "bianca" ) {
                return System.Windows.Media.Brushes.White;
            } else if ( value.ToString().ToLower() == "bianche" ) {
                return System.Windows.Media.Brushes.White;
            } else if ( value.ToString().ToLower() == "bianchi" ) {
                return System.Windows.Media.Brushes.White;
            } else if ( value.ToString().ToLower() == "grigio" ) {
                return System.Windows.Media.Brushes.Gray;
            } else if ( value.ToString().ToLower() == "grigia" ) {
                return System.Windows.Media.Brushes.Gray;
            } else if ( value.ToString().ToLower() == "grigi" ) {
                return System.Windows.Media.Brushes.Gray;
            } else if ( value.ToString().ToLower() == "grigie" ) {
                return System.Windows.Media.Brushes.Gray;
            } else if ( value.ToString().ToLower() == "nero" ) {
                return System.Windows.Media.Brushes.Black;
            } else if ( value.ToString().ToLower() == "nera" ) {
                return System.Windows.Media.Brushes.Black;
            } else if ( value.ToString().ToLower() == "nere" ) {
                return System.Windows.Media.Brushes.Black;
            } else if ( value.ToString().ToLower() == "neri" ) {
                return System.Windows.Media.Brushes.Black;
            } else if ( value.ToString().ToLower() == "rossa" ) {
                return System.Windows.Media.Brushes.Red;
            } else if ( value.ToString().ToLower() == "rosso" ) {
                return System.Windows.Media.Brushes.Red;
            } else if ( value.ToString().ToLower() == "rosse" ) {
                return System.Windows.Media.Brushes.Red;
            } else if ( value.ToString().ToLower() == "rossi" ) {
                return System.Windows.Media.Brushes.Red;
            } else if ( value.ToString().ToLower() == "verde" ) {
                return System.Windows.Media.Brushes.Green;
            } else if ( value.ToString().ToLower() == "verdi" ) {
                return System.Windows.Media.Brushes.Green;
            } else if ( value.ToString().ToLower() == "giallo" ) {
                return System.Windows.Media.Brushes.Yellow;
            } else if ( value.ToString().ToLower() == "gialla" ) {
                return System.Windows.Media.Brushes.Yellow;
            } else if ( value.ToString().ToLower() == "gialle" ) {
                return System.Windows.Media.Brushes.Yellow;
            } else if ( value.ToString().ToLower() == "gialli" ) {
                return System.Windows.Media.Brushes.Yellow;
            } else if ( value.ToString().ToLower() == "blu" ) {
                return System.Windows.Media.Brushes.Blue;
            } else if ( value.ToString().ToLower() == "blue" ) {
                return System.Windows.Media.Brushes.Blue;
            } else if ( value.ToString().ToLower() == "arancione" ) {
                return System.Windows.Media.Brushes.Orange;
            } else if ( value.ToString().ToLower() == "arancioni" ) {
                return System.Windows.Media.Brushes.Orange;
            } else {
                // Unknown words and an empty string fall through to Transparent.
                // ColorFontTessileConverter pairs such values with white text, as it does any word
                // outside its light list.
                return System.Windows.Media.Brushes.Transparent;
            }
        }

        /// <summary>
        /// ConvertBack
        /// </summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // Throws on every call, so a two-way binding that pushes a value back fails.
            throw new System.NotImplementedException("The method or operation is not implemented.");
        }

        #endregion
    }
}
