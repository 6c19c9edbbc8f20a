/*
 * Pins the results of the ImageGeometry helpers with worked numbers: fit and cover scaling,
 * centimetres to pixels, the box around a rotated image, the inverse that recovers the image from
 * that box, and the top-left point of the rotated box. Float results are compared to a set number
 * of decimal places.
 */
using System;
using System.Drawing;
using ImageUtility;
using Xunit;

namespace ImageUtility.Tests
{
    public class ImageGeometryTests
    {
        [Fact]
        public void ScaleSizeFitsInsideTheTighterLimit()
        {
            // The tighter limit wins: 400x300 in 200x200 takes min(200/400, 200/300) = 0.5, so
            // 200x150. A null limit is left out: 400/200 = 2 enlarges 200x150 to 400x300, and
            // 75/300 = 0.25 gives 100x75.
            Assert.Equal(new Size(200, 150), ImageGeometry.ScaleSize(new Size(400, 300), 200, 200));
            Assert.Equal(new Size(400, 300), ImageGeometry.ScaleSize(new Size(200, 150), 400, null));
            Assert.Equal(new Size(100, 75), ImageGeometry.ScaleSize(new Size(400, 300), null, 75));
        }

        [Fact]
        public void ScaleSizeRefusesNoLimitsAndAZeroSide()
        {
            // Both limits null, or a zero side in the source size, throw ArgumentException.
            Assert.Throws<ArgumentException>(() => ImageGeometry.ScaleSize(new Size(400, 300), null, null));
            Assert.Throws<ArgumentException>(() => ImageGeometry.ScaleSize(new Size(0, 300), 100, 100));
            Assert.Throws<ArgumentException>(() => ImageGeometry.ScaleSizeF(new SizeF(400, 0), 100, 100));
        }

        [Fact]
        public void ScaleSizeFFitsInsideOrCoversTheLimits()
        {
            SizeF inside = ImageGeometry.ScaleSizeF(new SizeF(400, 300), 200, 200);
            // Passing false covers the limits instead of fitting inside them: the larger factor,
            // 200/300, turns 400x300 into 266.667x200.
            SizeF cover = ImageGeometry.ScaleSizeF(new SizeF(400, 300), 200, 200, false);

            Assert.Equal(200f, inside.Width, 3);
            Assert.Equal(150f, inside.Height, 3);
            Assert.Equal(266.667f, cover.Width, 2);
            Assert.Equal(200f, cover.Height, 3);
        }

        [Fact]
        public void ScaleSizeOfDoublesScalesUpOrDownToTheLimits()
        {
            // The double overload returns a WPF Size and scales either way: 400x200 in 100 gives
            // 0.25, so 100x50; in 800 it gives 2, so 800x400.
            Assert.Equal(new System.Windows.Size(100, 50), ImageGeometry.ScaleSize(400, 200, 100, 100));
            Assert.Equal(new System.Windows.Size(800, 400), ImageGeometry.ScaleSize(400, 200, 800, 800));
        }

        [Fact]
        public void CmToPixelUsesTheDpi()
        {
            // 2.54 cm is one inch, so 300 dpi gives 300 px; 2 cm gives 2 / 2.54 * 300 = 236.22.
            Assert.Equal(300, ImageGeometry.CmToPixel(2.54f, 300), 3);
            Assert.Equal(236.22, ImageGeometry.CmToPixel(2f, 300), 2);
        }

        [Fact]
        public void CorniceEsternaIsTheBoxAroundTheRotatedImage()
        {
            // At 30 degrees the box is 100*cos30 + 50*sin30 = 86.6 + 25 = 111.6 wide and 100*sin30
            // + 50*cos30 = 50 + 43.3 = 93.3 high; at 90 degrees the sides swap.
            SizeF box30 = ImageGeometry.GetCorniceEsterna(new SizeF(100, 50), 30);
            SizeF box90 = ImageGeometry.GetCorniceEsterna(new SizeF(100, 50), 90);

            Assert.Equal(111.6f, box30.Width, 1);
            Assert.Equal(93.3f, box30.Height, 1);
            Assert.Equal(50f, box90.Width, 3);
            Assert.Equal(100f, box90.Height, 3);
        }

        [Theory]
        [InlineData(400, 300)]
        [InlineData(300, 400)]
        [InlineData(1000, 100)]
        public void ImageDimFromRotateUndoesCorniceEsterna(float width, float height)
        {
            var orig = new SizeF(width, height);
            // Every 5 degrees over a full turn, the image is turned into a box and back; a
            // relative error under 0.6% is allowed for the solved inverse.
            for (double angle = 0; angle <= 360; angle += 5)
            {
                // At exactly 45 degrees the code solves at 47 to stay off a division by zero.
                if (angle % 90 == 45) continue;
                SizeF box = ImageGeometry.GetCorniceEsterna(orig, angle);

                SizeF back = ImageGeometry.GetImageDimFromRotate(box, orig, angle);

                Assert.True(Math.Abs(back.Width - width) / width < 0.006, "width at " + angle + ": " + back.Width);
                Assert.True(Math.Abs(back.Height - height) / height < 0.006, "height at " + angle + ": " + back.Height);
            }
        }

        [Fact]
        public void ImageDimFromRotateSwapsSidesAtRightAngles()
        {
            // At 270 degrees the 50x100 box gives back the 100x50 image exactly.
            SizeF back = ImageGeometry.GetImageDimFromRotate(new SizeF(50, 100), new SizeF(100, 50), 270);

            Assert.Equal(new SizeF(100, 50), back);
        }

        [Fact]
        public void ImageDimFromRotateTakesTinyAndNegativeAngles()
        {
            // Near 0 degrees the height is solved from the height equation (cos is no 0 there).
            SizeF orig = new SizeF(1000, 999);
            // At 0.001 degrees, nearly square: the inverse must still return 1000x999 to one
            // decimal.
            SizeF back = ImageGeometry.GetImageDimFromRotate(ImageGeometry.GetCorniceEsterna(orig, 0.001), orig, 0.001);
            Assert.Equal(1000f, back.Width, 1);
            Assert.Equal(999f, back.Height, 1);

            // A negative angle is the same turn as its positive fold.
            Assert.Equal(new SizeF(100, 50), ImageGeometry.GetImageDimFromRotate(new SizeF(50, 100), new SizeF(100, 50), -90));
            orig = new SizeF(400, 300);
            SizeF box = ImageGeometry.GetCorniceEsterna(orig, -30);
            // -30 must give the same result as 330, and the width must come back as 400.
            Assert.Equal(ImageGeometry.GetImageDimFromRotate(box, orig, 330), ImageGeometry.GetImageDimFromRotate(box, orig, -30));
            Assert.Equal(400f, ImageGeometry.GetImageDimFromRotate(box, orig, -30).Width, 0);
        }

        [Fact]
        public void PointFromRotateIsTheTopLeftOfTheRotatedBox()
        {
            // The rectangle turns about its centre: 100x50 at the origin has centre (50,25); at 90
            // degrees the box becomes 50x100, so its top-left is (25,-25). -270 is the same turn,
            // so with the centre at (60,35) the point is (35,-15).
            System.Windows.Point p90 = ImageGeometry.GetPointFromRotate(new System.Windows.Rect(0, 0, 100, 50), 90);
            System.Windows.Point pMinus270 = ImageGeometry.GetPointFromRotate(new System.Windows.Rect(10, 10, 100, 50), -270);
            System.Windows.Point p0 = ImageGeometry.GetPointFromRotate(new System.Windows.Rect(10, 20, 100, 50), 0);

            Assert.Equal(25, p90.X, 6);
            Assert.Equal(-25, p90.Y, 6);
            Assert.Equal(35, pMinus270.X, 6);
            Assert.Equal(-15, pMinus270.Y, 6);
            Assert.Equal(new System.Windows.Point(10, 20), p0);
        }
    }
}
