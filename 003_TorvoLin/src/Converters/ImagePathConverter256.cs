/*
 * Loads the image file named by a bound path string as a downscaled, frozen BitmapImage. It
 * returns null when the path is null or the file is missing.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Data;
using System.Globalization;

namespace TorvoLin.Converters {
    public class ImagePathConverter256 : IValueConverter {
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

            var result = new BitmapImage();

            try {
                result.BeginInit();
                result.UriSource = new Uri(filepath);
                // The image is decoded at 300 pixels wide and its height is scaled to keep the
                // aspect ratio, so a 3000×2000 file takes up 300×200 pixels in memory.
                result.DecodePixelWidth = 300;
                result.CreateOptions = BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile;
                result.CacheOption = BitmapCacheOption.OnLoad;
                result.EndInit();
                // Freezing makes the bitmap read-only so it can be shared across threads. Unlike
                // ImagePathConverter, this one sets no IgnoreImageCache, so a file loaded before
                // may come from the cache.
                if ( result.CanFreeze ) {
                    result.Freeze();
                }
            } catch {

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
