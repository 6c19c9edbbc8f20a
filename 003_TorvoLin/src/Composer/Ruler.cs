/*
 * Draws ruler ticks from 0 up to the whole part of Length, spaced size/Length pixels apart along
 * the control's width or height. Every fifth tick runs the full depth and carries a number. Both
 * properties are registered with AffectsRender, so changing either one redraws the ruler.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TorvoLin.Composer
{
    /// <summary>
    /// Ruler beside the page canvas: Length centimetres spread over the control, a tick per
    /// centimetre, numbered every five.
    /// </summary>
    public class Ruler : FrameworkElement
    {
        public static readonly DependencyProperty LengthProperty = DependencyProperty.Register("Length", typeof(double), typeof(Ruler),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(Ruler),
            new FrameworkPropertyMetadata(Orientation.Horizontal, FrameworkPropertyMetadataOptions.AffectsRender));

        public double Length
        {
            get { return (double)GetValue(LengthProperty); }
            set { SetValue(LengthProperty, value); }
        }

        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        protected override void OnRender(DrawingContext dc)
        {
            bool h = Orientation == Orientation.Horizontal;
            double size = h ? ActualWidth : ActualHeight;
            double depth = h ? ActualHeight : ActualWidth;
            // A zero or negative Length or size draws nothing, which also keeps the division below
            // from dividing by zero.
            if (Length <= 0 || size <= 0)
                return;
            Pen pen = new Pen(Brushes.Black, 1);
            // Example: an ActualWidth of 300 and a Length of 15 give a step of 20. That draws 16
            // ticks at 0, 20 … 300, with labels 0, 5, 10 and 15 at 0, 100, 200 and 300.
            double step = size / Length;
            // The cast truncates: with a Length of 15.7 the last tick is 15 and falls before the
            // far edge.
            for (int cm = 0; cm <= (int)Length; cm++)
            {
                double p = cm * step;
                // Multiples of five span the whole depth. The others span a third of it.
                double d = cm % 5 == 0 ? depth : depth / 3;
                dc.DrawLine(pen, h ? new Point(p, 0) : new Point(0, p), h ? new Point(p, d) : new Point(d, p));
                // The label sits 1 pixel past its tick along the ruler and starts at the top or
                // left edge.
                if (cm % 5 == 0)
                    dc.DrawText(new FormattedText(cm.ToString(), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Arial"), 8, Brushes.Black),
                        h ? new Point(p + 1, 0) : new Point(0, p + 1));
            }
        }
    }
}
