/*
 * Checks ImageHelper.GetDimensions against blank bitmaps of known pixel sizes, written into a
 * temporary folder that the constructor creates and Dispose deletes. The tests expect zero
 * dimensions for a missing file, an empty path, or a file that is not an image.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using FolderBrowser;
using Xunit;

namespace WPFFolderBrowser.Tests
{
    public class ImageHelperTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no dashes. xUnit builds a new instance for each
        /// test, so every test gets its own folder.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "fbtest_" + Guid.NewGuid().ToString("N"));

        public ImageHelperTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // The recursive delete also removes every image that Save wrote there.
            Directory.Delete(dir, true);
        }

        private string Save(int width, int height, ImageFormat format, string ext)
        {
            // The caller picks the extension to match the format.
            string path = Path.Combine(dir, Guid.NewGuid().ToString("N") + ext);
            using (Bitmap bmp = new Bitmap(width, height))
            {
                bmp.Save(path, format);
            }
            return path;
        }

        [Fact]
        public void GetDimensionsReadsThePixelSizeOfPhotosAndClipArts()
        {
            string jpg = Save(300, 200, ImageFormat.Jpeg, ".jpg");
            string png = Save(40, 90, ImageFormat.Png, ".png");

            Assert.Equal(new System.Windows.Size(300, 200), ImageHelper.GetDimensions(jpg));
            Assert.Equal(new System.Windows.Size(40, 90), ImageHelper.GetDimensions(png, 0));
            // Here the second argument, whether 0 or 17, is expected to leave the size read
            // unchanged.
            Assert.Equal(new System.Windows.Size(40, 90), ImageHelper.GetDimensions(png, 17));
        }

        [Fact]
        public void GetDimensionsGivesZeroForNoFileOrNoImage()
        {
            string text = Path.Combine(dir, "note.jpg");
            // The file has a .jpg name but holds text, so a zero result shows the size comes from
            // the content, not the extension.
            File.WriteAllText(text, "not an image");

            Assert.Equal(new System.Windows.Size(0, 0), ImageHelper.GetDimensions(Path.Combine(dir, "missing.jpg")));
            Assert.Equal(new System.Windows.Size(0, 0), ImageHelper.GetDimensions(""));
            Assert.Equal(new System.Windows.Size(0, 0), ImageHelper.GetDimensions(text));
        }
    }
}
