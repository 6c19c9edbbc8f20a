/*
 * Holds the look of a picture that an editor starts from or hands back: rotation, flip factors for
 * X and Y, opacity, opacity mask and a shadow effect, settable through properties or all at once.
 */
using System.Windows.Media.Effects;
using System.Windows.Media;
using System.Windows;

namespace EffectLibrary
{
    public class OriginalStatus
    {
        public OriginalStatus()
        { }
        public double Rotate { get; set; }
        public Point FlipXY { get; set; }
        public double Opacity { get; set; }
        public Brush OpacityMask { get; set; }
        public Effect Shadow { get; set; }
        public OriginalStatus(double r, Point flipxy, double opacity, Brush opacitymask,Effect Shadow)
        {
            this.Rotate = r;
            this.FlipXY = flipxy;
            this.Opacity = opacity;
            this.OpacityMask = opacitymask;
            this.Shadow = Shadow;
        }
    }
}
