using System.Windows;
using System.Windows.Media;

namespace GarbeRel
{
    /// <summary>
    /// How the pages being composed are laid out, and the page background chosen with it.
    /// </summary>
    public class InfoTipoComposizione
    {
        public TipiComposizione TipoComposizione { get; set; } = TipiComposizione.Smart;

        public Brush BrushSfondo { get; set; }
    }

    /// <summary>
    /// Size and alignment a new text element starts with.
    /// </summary>
    public class InfoTesto
    {
        public double Dimensione { get; set; }

        public TextAlignment Allineamento { get; set; } = TextAlignment.Left;
    }

    /// <summary>
    /// The last font setting chosen for text (ElementManager.StoredFont).
    /// </summary>
    public class Font
    {
        public double Size { get; set; } = 12;

        public bool Bold { get; set; }

        public bool Italic { get; set; }

        public bool Underline { get; set; }

        public FontFamily FontFamily { get; set; } = new FontFamily("Arial");
    }
}
