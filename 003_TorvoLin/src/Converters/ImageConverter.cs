/*
 * Produces the thumbnail BitmapImage bound to an order or pocket, choosing the source by the
 * converter parameter. With "pocket" the value must be a Pocket, and the render frame file of its
 * format is used. With "copertinapro" the value must be an Ordine, and its cover order's thumbnail
 * is used. Any other parameter treats the value as an Ordine and picks a placeholder, a cover
 * thumbnail or a render frame by order type. Render files are joined to the renders download
 * directory, and local paths that do not exist yield null before any image is built.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Media.Imaging;
using CalroBex.StoreElement;
using CalroBex.LibriElement;

namespace TorvoLin.Converters
{
    public class ImageConverter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            string imgFile = "";

            // A null or unknown parameter falls to the final branch, so the default binding
            // expects an Ordine.
            string type = (string)parameter;

            if (type == "pocket")
            {
                Pocket pocket = (Pocket)value;

                CalroBex.Nodo nodo = App.Listino.GetNodoByFormato(pocket.IdFormato);
                CalroBex.ProductInfo prod = App.Listino.GetRenderProduct(nodo, App.IsBrivobex);

                // Pocket thumbnails come from the render frame of the format, looked up with the
                // Brivobex flag.
                if (string.IsNullOrEmpty(prod.ItemInfo.ImgFrame.NomeFile))
                    return null;

                string path = CommonData.FileTypeInfo.GetDirectory(CommonData.SyncFileType.Files, CommonData.TipoFileDownload.Renders);

                if (string.IsNullOrEmpty(path))
                    return null;

                imgFile = System.IO.Path.Combine(path, prod.ItemInfo.ImgFrame.NomeFile);
            }
            else if (type == "copertinapro")
            {
                Ordine ordine = (Ordine)value;
                // Without a cover order, the packaged placeholder image is used instead of a file.
                if (ordine.OrdineCopertina == null)
                    imgFile = @"pack://application:,,,/TorvoLin;component/Images/simbolo_128x128.png";
                else
                    imgFile = ordine.OrdineCopertina.PathMiniaturaCopertina;
            }
            else
            {                
                Ordine order = (Ordine)value;

                // Composer orders always show the packaged placeholder, and this is checked before
                // the format type.
                if (order.TypeComposer != CommonData.TipoComposer.NONE)
                {
                    imgFile = @"pack://application:,,,/TorvoLin;component/Images/simbolo_128x128.png";
                }
                else if (order.Info.FormatoType == CommonData.TipoFormato.LIBROFOTORACCONTO || order.Info.IsFotoquadroComposer)
                {
                    imgFile = order.PathMiniaturaCopertina;
                }
                else
                {
                    if (string.IsNullOrEmpty(order.Info.ImgFrame.NomeFile))
                        return null;

                    string path = CommonData.FileTypeInfo.GetDirectory(CommonData.SyncFileType.Files, CommonData.TipoFileDownload.Renders);

                    if (string.IsNullOrEmpty(path))
                        return null;

                    imgFile = System.IO.Path.Combine(path, order.Info.ImgFrame.NomeFile);
                }
            }


            // Pack URIs point to embedded resources, so only file paths are checked on disk.
            if (!imgFile.Contains("pack://application") && !System.IO.File.Exists(imgFile))
                return null;

            BitmapImage imgPortada = new BitmapImage();
            try
            {
                imgPortada.BeginInit();
                imgPortada.UriSource = new Uri(imgFile);
                // IgnoreImageCache rereads a file that changed on disk. OnLoad reads the whole
                // image at EndInit, so the file is not held open afterwards.
                imgPortada.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                imgPortada.CacheOption = BitmapCacheOption.OnLoad;
                imgPortada.EndInit();
            }
            catch 
            { 
            }

            return imgPortada;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        #endregion
    }
}
