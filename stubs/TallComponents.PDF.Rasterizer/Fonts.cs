// Stand-in for the font-resolution event types of the absent TallComponents.PDF.Rasterizer
// assembly (namespace TallComponents.PDF.Rasterizer.Fonts), and for its diagnostics Summary
// (namespace TallComponents.PDF.Rasterizer.Diagnostics).
using TallComponents.PDF.Rasterizer.Configuration;

namespace TallComponents.PDF.Rasterizer.Fonts
{
    public enum FontLocation
    {
        Embedded,
        System,
        NotFound
    }

    public class ResolveFontEventArgs : System.EventArgs
    {
        public string PdfFontName { get; set; }
        public string SystemFontName { get; set; }
        public string FontPath { get; set; }
        public FontLocation FontLocation { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
    }

    public delegate void ResolveFontEventHandler(TextRenderSettings sender, ResolveFontEventArgs args);
}

namespace TallComponents.PDF.Rasterizer.Diagnostics
{
    /// <summary>
    /// Collects what went wrong while a page was converted; PDFium reports nothing back, so it stays
    /// empty here.
    /// </summary>
    public class Summary
    {
    }
}
