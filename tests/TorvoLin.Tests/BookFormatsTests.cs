using System;
using Xunit;

namespace TorvoLin.Tests
{
    /// <summary>
    /// The program's page formats (TorvoLin.BookFormats) and the zoom that carries a layout from one to another.
    /// </summary>
    public class BookFormatsTests
    {
        [Fact]
        public void AnA4LayoutScaledToA5KeepsItsShape()
        {
            BookFormats.Zoom zoom = BookFormats.GetZoomFormati(BookFormats.A4, BookFormats.A5);

            // A5 is 14.85 × 21 cm: both sides are the A4 sides over √2.
            Assert.Equal(1 / Math.Sqrt(2), zoom.ScalaX, 3);
            Assert.Equal(1 / Math.Sqrt(2), zoom.ScalaY, 3);
            Assert.Equal(BookFormats.A4.WD * zoom.ScalaX, BookFormats.A5.WD, 6);
        }
    }
}
