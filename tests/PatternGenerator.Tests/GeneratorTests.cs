/*
 * Tests for the pattern generator. Each layout is drawn at a fixed size and must give a non-blank
 * high-resolution image, a smaller thumbnail and JPEG bytes of the same size. They also check that
 * a name ending in .png gives PNG bytes, that embedded fonts load and a cached font survives a
 * garbage collection, and that blank text or a size of zero or less gives no pattern.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using PatternGenerator;
using Xunit;

namespace PatternGenerator.Tests
{
    public class GeneratorTests
    {
        /// <summary>Counts sampled pixels that differ from the background colour.</summary>
        private static int InkPixels(Image image, Color background)
        {
            // Samples every third pixel in each direction. A pixel counts as ink when the summed
            // absolute R, G, B and A differences from the background exceed 60, so pure black on
            // white (255 × 3 = 765) counts and small colour shifts do not.
            int ink = 0;
            // The image is copied into a Bitmap so GetPixel can be used on any Image. Disposing
            // the copy leaves the caller's image untouched.
            using (var bmp = new Bitmap(image))
            {
                for (int y = 0; y < bmp.Height; y += 3)
                    for (int x = 0; x < bmp.Width; x += 3)
                    {
                        Color c = bmp.GetPixel(x, y);
                        if (System.Math.Abs(c.R - background.R) + System.Math.Abs(c.G - background.G) + System.Math.Abs(c.B - background.B) + System.Math.Abs(c.A - background.A) > 60)
                            ink++;
                    }
            }
            return ink;
        }

        [Theory]
        [InlineData(PatternTypes.Linea)]
        [InlineData(PatternTypes.Space)]
        [InlineData(PatternTypes.Onda)]
        [InlineData(PatternTypes.Rombi)]
        [InlineData(PatternTypes.Circle)]
        [InlineData(PatternTypes.Diagonale)]
        [InlineData(PatternTypes.DiagonaleFunny)]
        public void EachLayoutGivesA300DpiJpegAndA72DpiThumbnail(PatternTypes layout)
        {
            Pattern p = new Generator().CreaPattern(layout, "Ciao", 5, 4, PatternBrushes.Bianco, PatternBrushes.Nero, PatternFont.Arial);

            // Each of the seven layouts must report Stato 1.
            Assert.Equal(1, p.Stato);
            // 5 × 4 cm at 300 dpi is 590.55 × 472.44 px, and the expected size matches those
            // values truncated.
            Assert.Equal(new Size(590, 472), p.ImageHightResolution.Size);
            // More than 100 sampled ink pixels means the layout actually drew something on the
            // white background.
            Assert.True(InkPixels(p.ImageHightResolution, Color.White) > 100);
            // The thumbnail is the same size at 72 dpi, 590 × 72 / 300 = 141.6 and 472 × 72 / 300
            // = 113.28, again truncated.
            Assert.Equal(new Size(141, 113), p.ImageLowResolution.Size);
            Assert.EndsWith(".jpg", p.NomePattern);
            // The byte form is decoded back, so both its encoding and its pixel size are checked,
            // not just its length.
            using (var back = Image.FromStream(new MemoryStream(p.ByteImageHightResolution)))
            {
                Assert.Equal(ImageFormat.Jpeg.Guid, back.RawFormat.Guid);
                Assert.Equal(new Size(590, 472), back.Size);
            }
        }

        [Fact]
        public void PngNameGivesPngBytes()
        {
            // CreaPattern names a pattern .png when its background is Trasparente.
            var p = new Pattern { NomePattern = "1.png", ImageHightResolution = new Bitmap(40, 30) };

            // The pattern is built by hand, so only the .png name decides the encoding of its
            // bytes.
            using (var back = Image.FromStream(new MemoryStream(p.ByteImageHightResolution)))
            {
                Assert.Equal(ImageFormat.Png.Guid, back.RawFormat.Guid);
                Assert.Equal(new Size(40, 30), back.Size);
            }
        }

        [Theory]
        [InlineData(PatternFont.Allura)]
        [InlineData(PatternFont.Audiowide)]
        [InlineData(PatternFont.AutorOne)]
        [InlineData(PatternFont.RumRaisin)]
        [InlineData(PatternFont.SpecialElite)]
        public void EmbeddedFontsLoad(PatternFont font)
        {
            // The font comes from the assembly's resources and is looked up by its family name,
            // which throws when either is missing. (libgdiplus draws private fonts with a
            // fallback glyph, so the drawing itself is not checked here.)
            Pattern p = new Generator().CreaPattern(PatternTypes.Rombi, "Ciao", 3, 3, PatternBrushes.Bianco, PatternBrushes.Blu, font);

            Assert.Equal(1, p.Stato);
            // 3 cm at 300 dpi is 354.33 px, truncated to 354 on both sides.
            Assert.Equal(new Size(354, 354), p.ImageHightResolution.Size);
        }

        [Fact]
        public void CachedFontStillWorksAfterAGarbageCollection()
        {
            var generator = new Generator();
            // The same generator is used before and after the collection, so a font it kept from
            // the first call must still be usable by the second.
            generator.CreaPattern(PatternTypes.Linea, "Ciao", 3, 3, PatternBrushes.Bianco, PatternBrushes.Nero, PatternFont.Audiowide);
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();

            Pattern p = generator.CreaPattern(PatternTypes.Linea, "Ciao", 3, 3, PatternBrushes.Bianco, PatternBrushes.Nero, PatternFont.Audiowide);

            Assert.Equal(1, p.Stato);
        }

        [Fact]
        public void SmallPatternStillGetsAThumbnail()
        {
            // 2 cm at 300 dpi is 236 px, which is 56 px at 72 dpi.
            Pattern p = new Generator().CreaPattern(PatternTypes.Linea, "Ciao", 2, 2);

            Assert.Equal(new Size(56, 56), p.ImageLowResolution.Size);
        }

        [Fact]
        public void BlankTextOrNoSizeGivesNoPattern()
        {
            var generator = new Generator();

            // Text of spaces only counts as blank. A width of 0 or a negative width also returns
            // null rather than throwing.
            Assert.Null(generator.CreaPattern(PatternTypes.Linea, "   ", 5, 4));
            Assert.Null(generator.CreaPattern(PatternTypes.Linea, "Ciao", 0, 4));
            Assert.Null(generator.CreaPattern(PatternTypes.Linea, "Ciao", -5, 4));
        }
    }
}
