using System;
using System.IO;
using System.Windows;

namespace FolderBrowser
{
    public static class ImageHelper
    {
        /// <summary>
        /// Size in pixels of the image file at path, read from its header without decoding the
        /// pixels. idClipArt is the id of a clip art (0 for a photo of the user); a clip art file
        /// is measured the same way. An empty path, a missing file or a file that is not an image
        /// gives 0 x 0.
        /// </summary>
        public static Size GetDimensions(string path, int idClipArt = 0)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return new Size(0, 0);
            }
            try
            {
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (System.Drawing.Image img = System.Drawing.Image.FromStream(fs, false, false))
                {
                    return new Size(img.Width, img.Height);
                }
            }
            catch (Exception)
            {
                return new Size(0, 0);
            }
        }
    }
}
