using System;
using System.Globalization;
using System.Windows.Data;
using ImageUtility;

namespace EsploraFoto
{
    /// <summary>
    /// The thumbnail of a photo: the value is the photo's path (File.FullName), the parameter the
    /// width to decode it at (150, the height of the large tiles, when none is given). A file that
    /// cannot be read gives no image.
    /// </summary>
    public class FotoViewModelToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string path = value as string;
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            int decodePixel = 150;
            if (parameter != null)
            {
                int.TryParse(parameter.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out decodePixel);
            }
            return ImageManipulation.ImageFromStringWithotException(path, decodePixel);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back");
        }
    }

    /// <summary>
    /// The preview at full size: the values are the photo's path and its FotoModel (the parameter
    /// 1.0 is the full scale). A file that cannot be read gives no image and marks the photo as an
    /// error, so it cannot be chosen.
    /// </summary>
    public class FotoViewModelToFullImageConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string path = values.Length > 0 ? values[0] as string : null;
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            var image = ImageManipulation.ImageFromStringWithotException(path, 0);
            FotoModel foto = values.Length > 1 ? values[1] as FotoModel : null;
            if (image == null && foto != null)
            {
                foto.IsError = true;
            }
            return image;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back");
        }
    }
}
