/*
 * Tests the JPEG saving, encoder lookup and resizing of JPEGUtility, and the scale and crop
 * helpers of ImageManipulation, which return streams. Each test gets a fresh instance, so the
 * constructor makes its own temporary directory and Dispose deletes it with all its files. Input
 * images come from ImageFiles, and color checks at chosen pixels show which part of the source
 * ended up where.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using ImageUtility;
using Xunit;

namespace ImageUtility.Tests
{
    public class JpegAndManipulationTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name keeps the directory of one test apart from that of any other.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "ImageUtilityTests_" + Guid.NewGuid().ToString("N"));

        public JpegAndManipulationTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        [Fact]
        public void SaveJpegWritesAJpegFile()
        {
            string path = Path.Combine(dir, "out.jpg");
            using (Bitmap bmp = ImageFiles.RedBlue(120, 80))
                JPEGUtility.SaveJpeg(path, bmp, 90);

            // The image is disposed before the test ends, because Image.FromFile keeps the file
            // open and Dispose must then delete the directory.
            using (Image back = Image.FromFile(path))
            {
                Assert.Equal(ImageFormat.Jpeg.Guid, back.RawFormat.Guid);
                Assert.Equal(new Size(120, 80), back.Size);
            }
        }

        [Fact]
        public void LowerJpegQualityGivesFewerBytes()
        {
            var high = new MemoryStream();
            var low = new MemoryStream();
            using (Bitmap bmp = ImageFiles.RedBlue(300, 200))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                    g.DrawEllipse(new Pen(Color.Yellow, 7), 20, 20, 250, 150);
                JPEGUtility.SaveJpegToMemory(high, bmp, 100);
                JPEGUtility.SaveJpegToMemory(low, bmp, 10);
            }

            Assert.True(low.Length < high.Length);
        }

        [Fact]
        public void JpegQualityOutsideZeroToHundredIsRefused()
        {
            using (Bitmap bmp = ImageFiles.RedBlue(10, 10))
            {
                // Quality is bounded to 0..100: 101 and -1 both throw ArgumentOutOfRangeException.
                Assert.Throws<ArgumentOutOfRangeException>(() => JPEGUtility.SaveJpegToMemory(new MemoryStream(), bmp, 101));
                Assert.Throws<ArgumentOutOfRangeException>(() => JPEGUtility.SaveJpeg(Path.Combine(dir, "x.jpg"), bmp, -1));
            }
        }

        [Fact]
        public void EncoderInfoIsFoundByMimeTypeIgnoringCase()
        {
            // The MIME type is matched without regard to case; an unknown type gives null.
            Assert.Equal("image/png", JPEGUtility.GetEncoderInfo("IMAGE/PNG").MimeType);
            Assert.Null(JPEGUtility.GetEncoderInfo("image/none"));
        }

        [Fact]
        public void ResizeImageGivesTheSizeAskedFor()
        {
            using (Bitmap bmp = ImageFiles.RedBlue(200, 100))
            using (Bitmap small = JPEGUtility.ResizeImage(bmp, 50, 50))
            {
                Assert.Equal(new Size(50, 50), small.Size);
                // 200x100 squeezed to 50x50 does not keep the aspect ratio; the columns at x=5 and
                // x=45 stay well clear of the boundary at 25.
                Assert.True(ImageFiles.IsRed(small.GetPixel(5, 25)));
                Assert.True(ImageFiles.IsBlue(small.GetPixel(45, 25)));
            }
        }

        [Fact]
        public void ScaleImageFitsTheFileInsideTheLimitsAsJpeg()
        {
            string file = ImageFiles.SaveRedBlue(dir, 400, 300);
            var newSize = new Size();

            // The stream is cast to MemoryStream and newSize is filled by ref: 400x300 within
            // 200x200 gives 0.5, so 200x150, saved as JPEG.
            using (var stream = (MemoryStream)ImageManipulation.ScaleImage(file, 200, 200, 90, ref newSize))
            using (Image scaled = Image.FromStream(stream))
            {
                Assert.Equal(new Size(200, 150), newSize);
                Assert.Equal(newSize, scaled.Size);
                Assert.Equal(ImageFormat.Jpeg.Guid, scaled.RawFormat.Guid);
            }
        }

        [Fact]
        public void CropImageCutsTheFractionAreaAndScaleImageStreamScalesIt()
        {
            // The area is given as left, top, right, bottom fractions: 0.25..1 of the width.
            string file = ImageFiles.SaveRedBlue(dir, 400, 200);

            // Fractions 0.25 to 1 of a width of 400 keep x 100..400, a width of 300. Red ends at
            // x=200, so in the crop red covers 0..100 and blue 100..300, hence the red pixel at 50
            // and the blue one at 150.
            using (var crop = (MemoryStream)ImageManipulation.CropImage(file, 0.25, 0, 1, 1))
            {
                using (var cropped = new Bitmap(crop))
                {
                    Assert.Equal(new Size(300, 200), cropped.Size);
                    Assert.True(ImageFiles.IsRed(cropped.GetPixel(50, 100)));
                    Assert.True(ImageFiles.IsBlue(cropped.GetPixel(150, 100)));
                }
                var newSize = new Size();
                // The same crop stream, already read into a bitmap above, is then scaled: 300x200
                // within 150x150 takes 0.5, giving 150x100.
                using (var scaled = (MemoryStream)ImageManipulation.ScaleImageStream(crop, 150, 150, 80, ref newSize))
                using (Image small = Image.FromStream(scaled))
                {
                    Assert.Equal(new Size(150, 100), newSize);
                    Assert.Equal(newSize, small.Size);
                }
            }
        }

        [Fact]
        public void CropSizeTurnsFractionsIntoPixels()
        {
            // Left 0.1*1000 = 100 and top 0.25*800 = 200; width (0.6-0.1)*1000 = 500 and height
            // (1-0.25)*800 = 600.
            var r = ImageManipulation.GetCropSize(1000, 800, 0.1, 0.25, 0.6, 1);

            Assert.Equal(new System.Windows.Int32Rect(100, 200, 500, 600), r);
        }
    }
}
