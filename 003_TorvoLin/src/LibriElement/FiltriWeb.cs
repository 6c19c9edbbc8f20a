using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace PyFiltriWeb
{
    /// <summary>
    /// Applies to a photo the colour filter the web editor recorded on it (Oggetto.WebEffect), so
    /// the printed page shows what the customer saw.
    /// </summary>
    public class FiltriWeb
    {
        /// <summary>
        /// Writes PathSource with the filter named Filtro to PathDestinazione and returns that path.
        /// Returns "" when the filter is unknown or the image cannot be read, so the caller keeps
        /// the original photo. A destination that already exists is reused as it is.
        /// </summary>
        public string ApplicaFiltroWeb(string PathSource, string Filtro, string PathDestinazione)
        {
            ColorMatrix matrix = GetMatrix(Filtro);
            if (matrix == null)
                return "";
            if (File.Exists(PathDestinazione))
                return PathDestinazione;
            try
            {
                using (Image source = Image.FromFile(PathSource))
                using (Bitmap dest = new Bitmap(source.Width, source.Height))
                {
                    using (Graphics g = Graphics.FromImage(dest))
                    using (ImageAttributes attributes = new ImageAttributes())
                    {
                        attributes.SetColorMatrix(matrix);
                        g.DrawImage(source, new Rectangle(0, 0, source.Width, source.Height), 0, 0, source.Width, source.Height, GraphicsUnit.Pixel, attributes);
                    }
                    string ext = Path.GetExtension(PathDestinazione).ToLower();
                    ImageFormat format = ext == ".png" ? ImageFormat.Png : ext == ".gif" ? ImageFormat.Gif : (ext == ".tif" || ext == ".tiff") ? ImageFormat.Tiff : ImageFormat.Jpeg;
                    dest.Save(PathDestinazione, format);
                }
                return PathDestinazione;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// The filters by name, in Italian or English, case ignored: black and white, sepia,
        /// negative.
        /// </summary>
        private static ColorMatrix GetMatrix(string Filtro)
        {
            switch ((Filtro ?? "").Trim().ToLower())
            {
                case "bn":
                case "bianconero":
                case "grayscale":
                case "greyscale":
                case "bw":
                    return new ColorMatrix(new float[][]
                    {
                        new float[] { 0.299f, 0.299f, 0.299f, 0, 0 },
                        new float[] { 0.587f, 0.587f, 0.587f, 0, 0 },
                        new float[] { 0.114f, 0.114f, 0.114f, 0, 0 },
                        new float[] { 0, 0, 0, 1, 0 },
                        new float[] { 0, 0, 0, 0, 1 }
                    });
                case "seppia":
                case "sepia":
                    return new ColorMatrix(new float[][]
                    {
                        new float[] { 0.393f, 0.349f, 0.272f, 0, 0 },
                        new float[] { 0.769f, 0.686f, 0.534f, 0, 0 },
                        new float[] { 0.189f, 0.168f, 0.131f, 0, 0 },
                        new float[] { 0, 0, 0, 1, 0 },
                        new float[] { 0, 0, 0, 0, 1 }
                    });
                case "negativo":
                case "negative":
                case "invert":
                    return new ColorMatrix(new float[][]
                    {
                        new float[] { -1, 0, 0, 0, 0 },
                        new float[] { 0, -1, 0, 0, 0 },
                        new float[] { 0, 0, -1, 0, 0 },
                        new float[] { 0, 0, 0, 1, 0 },
                        new float[] { 1, 1, 1, 0, 1 }
                    });
                default:
                    return null;
            }
        }
    }
}
