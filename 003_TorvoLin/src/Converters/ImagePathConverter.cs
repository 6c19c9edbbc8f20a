/*
 * Loads the image file named by a bound path string into a BitmapImage. It returns null when the
 * path is null or no such file exists.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Data;
using System.Globalization;

namespace TorvoLin.Converters {
    public class ImagePathConverter : IValueConverter {
        #region IValueConverter Members

        /// <summary>
        /// Convert
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            if ( value == null ) {
                return null;
            }

            string filepath = (string)value;
            // Controllo se il file esiste realmente.
            if ( !File.Exists(filepath) ) {
                return null;
            }

            BitmapImage result = new BitmapImage();

            try {
                result.BeginInit();
                result.UriSource = new Uri(filepath);
                // IgnoreImageCache rereads the file even when the same URI was loaded before, so a
                // file replaced on disk shows its new content. OnLoad reads the file fully at
                // EndInit, so it is not held open afterwards.
                result.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                result.CacheOption = BitmapCacheOption.OnLoad;
                result.EndInit();
            } catch {
                // Any failure while loading, such as a path Uri cannot parse, returns an empty
                // BitmapImage instead of null.
                result = new BitmapImage();
            }
            return result;
        }

        /// <summary>
        /// ConvertBack
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotImplementedException("The method or operation is not implemented.");
        }
        #endregion
    }
}
