using System;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;

namespace ImageUtility
{
    /// <summary>
    /// Loads images for the screens (WPF bitmaps) and scales or crops image files for sending
    /// (GDI+, JPEG in memory).
    /// </summary>
    public static class ImageManipulation
    {
        /// <summary>
        /// Restituisce il BitmapImage in memoria, letto subito (OnLoad) dal path o dall'Uri.
        /// </summary>
        public static BitmapImage ImageFromString(String PathFile)
        {
            return ImageFromString(PathFile, 0, false);
        }

        /// <summary>
        /// ignoraCache forces a fresh read when the file has changed on disk.
        /// </summary>
        public static BitmapImage ImageFromString(String PathFile, bool ignoraCache)
        {
            return ImageFromString(PathFile, 0, ignoraCache);
        }

        /// <summary>
        /// Only the part of the image inside SourceRect (in pixels of the file) is kept.
        /// </summary>
        public static BitmapImage ImageFromString(String PathFile, Int32Rect SourceRect)
        {
            BitmapImage _result = new BitmapImage();
            _result.BeginInit();
            _result.UriSource = new Uri(PathFile);
            // SourceRect has to be set between BeginInit and EndInit.
            _result.SourceRect = SourceRect;
            _result.CreateOptions = BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile;
            _result.CacheOption = BitmapCacheOption.OnLoad;
            _result.EndInit();
            if (_result.CanFreeze) _result.Freeze();
            return _result;
        }

        /// <summary>
        /// Like ImageFromString, but a file that cannot be read gives null instead of an exception.
        /// A decodePixel of 0 keeps the full width.
        /// </summary>
        public static BitmapImage ImageFromStringWithotException(String PathFile, int decodePixel)
        {
            try
            {
                return ImageFromString(PathFile, decodePixel, false);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static BitmapImage ImageFromString(String PathFile, int decodePixel, bool ignoraCache)
        {
            BitmapImage _result = new BitmapImage();
            _result.BeginInit();
            if (decodePixel != 0) _result.DecodePixelWidth = decodePixel;
            _result.UriSource = new Uri(PathFile);
            if (ignoraCache)
                _result.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
            else
                _result.CreateOptions = BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile;
            _result.CacheOption = BitmapCacheOption.OnLoad;
            _result.EndInit();
            if (_result.CanFreeze) _result.Freeze();
            return _result;
        }

        /// <summary>
        /// The WPF encoder for a file extension (".jpg", ".png"...); an unknown extension gives PNG.
        /// </summary>
        public static BitmapEncoder GetEncoder(String Extension)
        {
            switch (Extension.TrimStart('.').ToLower())
            {
                case "jpg":
                case "jpeg":
                    return new JpegBitmapEncoder();
                case "bmp":
                    return new BmpBitmapEncoder();
                case "gif":
                    return new GifBitmapEncoder();
                case "tif":
                case "tiff":
                    return new TiffBitmapEncoder();
                case "wdp":
                case "jxr":
                    return new WmpBitmapEncoder();
                default:
                    return new PngBitmapEncoder();
            }
        }

        /// <summary>
        /// The crop area is given as fractions of the image with the right and bottom edges in
        /// Width and Height (an uncropped area is 0, 0, 1, 1); the result is in pixels of an image
        /// of Width x Height.
        /// </summary>
        public static Int32Rect GetCropSize(int Width, int Height, double X, double Y, double Right, double Bottom)
        {
            int left = (int)(X * Width);
            int top = (int)(Y * Height);
            return new Int32Rect(left, top, (int)(Right * Width) - left, (int)(Bottom * Height) - top);
        }

        /// <summary>
        /// Cuts the crop area (fractions, as in GetCropSize) out of the image file and returns it
        /// as a JPEG at full quality in a MemoryStream at position 0.
        /// </summary>
        public static Stream CropImage(String FileName, double X, double Y, double Right, double Bottom)
        {
            using (Image image = Image.FromFile(FileName))
            {
                Int32Rect r = GetCropSize(image.Width, image.Height, X, Y, Right, Bottom);
                using (Bitmap crop = new Bitmap(r.Width, r.Height))
                {
                    using (Graphics g = Graphics.FromImage(crop))
                    {
                        g.DrawImage(image, new Rectangle(0, 0, r.Width, r.Height), new Rectangle(r.X, r.Y, r.Width, r.Height), GraphicsUnit.Pixel);
                    }
                    MemoryStream result = new MemoryStream();
                    JPEGUtility.SaveJpegToMemory(result, crop, 100);
                    result.Position = 0;
                    return result;
                }
            }
        }

        /// <summary>
        /// Scales the image file to fit inside Width x Height keeping its proportions, and returns
        /// it as a JPEG of the given quality in a MemoryStream at position 0; NewSize gets the
        /// scaled size. IsMultifoto (a multi-photo file) is scaled the same way.
        /// </summary>
        public static Stream ScaleImage(String FileName, double Width, double Height, int Quality, ref System.Drawing.Size NewSize, bool IsMultifoto = false)
        {
            using (Image image = Image.FromFile(FileName))
            {
                return Scale(image, Width, Height, Quality, ref NewSize);
            }
        }

        /// <summary>
        /// As ScaleImage, reading the image from a stream (read from its start).
        /// </summary>
        public static Stream ScaleImageStream(Stream ImageStream, double Width, double Height, int Quality, ref System.Drawing.Size NewSize)
        {
            ImageStream.Position = 0;
            using (Image image = Image.FromStream(ImageStream))
            {
                return Scale(image, Width, Height, Quality, ref NewSize);
            }
        }

        private static Stream Scale(Image image, double Width, double Height, int Quality, ref System.Drawing.Size NewSize)
        {
            System.Windows.Size size = ImageGeometry.ScaleSize(image.Width, image.Height, Width, Height);
            NewSize = new System.Drawing.Size(Math.Max(1, (int)Math.Round(size.Width)), Math.Max(1, (int)Math.Round(size.Height)));
            using (Bitmap scaled = JPEGUtility.ResizeImage(image, NewSize.Width, NewSize.Height))
            {
                MemoryStream result = new MemoryStream();
                JPEGUtility.SaveJpegToMemory(result, scaled, Quality);
                result.Position = 0;
                return result;
            }
        }
    }
}
