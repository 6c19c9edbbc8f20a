// Stand-in for TallComponents.PDF.Rasterizer.Document, Page and ConvertToWpfOptions of the absent
// TallComponents.PDF.Rasterizer assembly. The pages are rendered by PDFium through the served
// Docnet.Core package: each page comes back as a FixedPage holding one bitmap of the page, sized
// in WPF units (1/96 inch) from the page's size in points; the real library can also give vector
// content (ConvertToImages = false), this one always gives the bitmap.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Docnet.Core;
using Docnet.Core.Models;
using TallComponents.PDF.Rasterizer.Configuration;
using TallComponents.PDF.Rasterizer.Diagnostics;

namespace TallComponents.PDF.Rasterizer
{
    /// <summary>
    /// A PDF document read whole from a stream, so the stream may be closed once it is built.
    /// </summary>
    public class Document
    {
        internal readonly byte[] Data;

        public Document(Stream stream)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                Data = ms.ToArray();
            }
            int count;
            // Reading the page count here rejects a file that is not a PDF at once.
            using (var reader = DocLib.Instance.GetDocReader(Data, new PageDimensions(1d)))
            {
                count = reader.GetPageCount();
            }
            List<Page> pages = new List<Page>();
            for (int i = 0; i < count; i++)
                pages.Add(new Page(this, i));
            Pages = new PageCollection(pages);
        }

        public PageCollection Pages { get; private set; }
    }

    public class PageCollection
    {
        private readonly List<Page> pages;

        internal PageCollection(List<Page> pages)
        {
            this.pages = pages;
        }

        public int Count { get { return pages.Count; } }

        public Page this[int index] { get { return pages[index]; } }
    }

    public class ConvertToWpfOptions
    {
        public ConvertToWpfOptions()
        {
            ConvertToImages = true;
        }

        public bool ConvertToImages { get; set; }
    }

    public class Page
    {
        private readonly Document document;
        private readonly int index;

        internal Page(Document document, int index)
        {
            this.document = document;
            this.index = index;
        }

        public FixedPage ConvertToWpf(RenderSettings renderSettings, ConvertToWpfOptions options)
        {
            return ConvertToWpf(renderSettings, options, null);
        }

        /// <summary>
        /// Renders at 300 DPI for printing and at 144 DPI otherwise; the page comes back measured
        /// and arranged, so its ActualWidth and ActualHeight already hold its size.
        /// </summary>
        public FixedPage ConvertToWpf(RenderSettings renderSettings, ConvertToWpfOptions options, Summary summary)
        {
            if (renderSettings == null)
                renderSettings = new RenderSettings();
            double dpi = renderSettings.RenderPurpose == RenderPurpose.Printing ? 300d : 144d;
            double scale = dpi / 72d;

            RenderFlags flags = RenderFlags.RenderAnnotations;
            if (renderSettings.RenderPurpose == RenderPurpose.Printing)
                flags |= RenderFlags.RenderForPrinting;
            if (renderSettings.CurveSettings.SmoothingMode == System.Drawing.Drawing2D.SmoothingMode.None
                || renderSettings.CurveSettings.SmoothingMode == System.Drawing.Drawing2D.SmoothingMode.HighSpeed)
                flags |= RenderFlags.DisablePathAntialiasing;

            byte[] pixels;
            int width, height;
            using (var reader = DocLib.Instance.GetDocReader(document.Data, new PageDimensions(scale)))
            using (var page = reader.GetPageReader(index))
            {
                width = page.GetPageWidth();
                height = page.GetPageHeight();
                pixels = page.GetImage(flags);
            }

            BitmapSource bitmap = BitmapSource.Create(width, height, dpi, dpi, PixelFormats.Bgra32, null, pixels, width * 4);
            bitmap.Freeze();

            // Size in WPF units: pixels at the render DPI back to 1/96 inch.
            double w = width * 96d / dpi;
            double h = height * 96d / dpi;
            Image image = new Image { Source = bitmap, Width = w, Height = h, Stretch = Stretch.Fill };

            FixedPage fp = new FixedPage { Width = w, Height = h };
            System.Drawing.Color back = renderSettings.ColorSettings.BackColor;
            fp.Background = back.A == 0 ? Brushes.Transparent : new SolidColorBrush(Color.FromArgb(back.A, back.R, back.G, back.B));
            fp.Children.Add(image);
            fp.Measure(new Size(w, h));
            fp.Arrange(new Rect(0, 0, w, h));
            return fp;
        }
    }
}
