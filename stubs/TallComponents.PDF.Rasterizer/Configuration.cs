// Stand-in for the render settings of the absent TallComponents.PDF.Rasterizer assembly
// (namespace TallComponents.PDF.Rasterizer.Configuration). Page.ConvertToWpf reads RenderPurpose,
// CurveSettings.SmoothingMode and ColorSettings.BackColor; RenderCurves is kept but PDFium always
// draws the curves. PDFium finds the fonts itself, so ResolveFont is never raised here.
using System.Drawing;
using System.Drawing.Drawing2D;
using TallComponents.PDF.Rasterizer.Fonts;

namespace TallComponents.PDF.Rasterizer.Configuration
{
    public enum RenderPurpose
    {
        Display,
        Printing
    }

    public class RenderSettings
    {
        public RenderSettings()
        {
            TextSettings = new TextRenderSettings();
            CurveSettings = new CurveRenderSettings();
            ColorSettings = new ColorRenderSettings();
            RenderPurpose = RenderPurpose.Display;
        }

        public TextRenderSettings TextSettings { get; private set; }
        public CurveRenderSettings CurveSettings { get; private set; }
        public ColorRenderSettings ColorSettings { get; private set; }
        public RenderPurpose RenderPurpose { get; set; }
    }

    public class TextRenderSettings
    {
        public event ResolveFontEventHandler ResolveFont;
    }

    public class CurveRenderSettings
    {
        public CurveRenderSettings()
        {
            SmoothingMode = SmoothingMode.AntiAlias;
            RenderCurves = true;
        }

        public SmoothingMode SmoothingMode { get; set; }
        public bool RenderCurves { get; set; }
    }

    public class ColorRenderSettings
    {
        public ColorRenderSettings()
        {
            BackColor = Color.White;
        }

        public Color BackColor { get; set; }
    }
}
