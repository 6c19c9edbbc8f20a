/*
 * Checks the CommonData.Utility helpers: clamping sizes and dimensions at zero, the MD5 of a
 * stream, cleaning file names and spotting images by extension. The static constructor runs
 * MonoPresentationCore.Ensure once, before any test of the class.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace CommonData.Tests
{
    /// <summary>
    /// Job 6: the helpers of CommonData.Utility that the other parts rest on (under Mono with the
    /// FontFamily stand-in of tests/MonoPresentationCore.cs).
    /// </summary>
    public class UtilityTests
    {
        static UtilityTests()
        {
            MonoPresentationCore.Ensure();
        }

        [Fact]
        public void SizesAndDimensionsNeverGoBelowZero()
        {
            // Each side is clamped on its own: the negative width becomes 0 while the height stays
            // 12.5.
            Assert.Equal(new System.Windows.Size(0, 12.5), Utility.SizeSafe(-3, 12.5));
            Assert.Equal(new System.Windows.Size(4, 0), Utility.SizeSafe(4, -1));
            // NaN and negatives both give 0, while positive values pass through unchanged.
            Assert.Equal(0, Utility.DimSafe(double.NaN));
            Assert.Equal(0, Utility.DimSafe(-0.5));
            Assert.Equal(7.25, Utility.DimSafe(7.25));
        }

        [Fact]
        public void TheHashOfAStreamIsItsBase64Md5AndTheStreamIsRewound()
        {
            byte[] data = Encoding.ASCII.GetBytes("foto dell'ordine");
            using (MemoryStream stream = new MemoryStream())
            {
                stream.Write(data, 0, data.Length);
                // After Write the stream sits at its end, yet the hash covers all 16 bytes, so the
                // method reads from the start and leaves Position back at 0.
                string hash = Utility.GetMD5FileHash(stream);

                Assert.Equal(Convert.ToBase64String(MD5.Create().ComputeHash(data)), hash);
                Assert.Equal(0, stream.Position);
            }
        }

        [Fact]
        public void FileNamesAreMadeSafeAndImagesKnownByExtension()
        {
            // Both the slash and the NUL character turn into spaces.
            Assert.Equal("a b c.jpg", Utility.MakeSafeFilename("a/b\0c.jpg"));
            // The extension match ignores case and the folder part of the path.
            Assert.True(Utility.IsImage("Vacanze/FOTO.JPEG"));
            Assert.True(Utility.IsImage("scan.tif"));
            Assert.False(Utility.IsImage("listino.xml"));
            Assert.False(Utility.IsImage("senza_estensione"));
        }
    }
}
