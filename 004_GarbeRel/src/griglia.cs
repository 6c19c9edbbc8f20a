using System.Windows;
using System.Windows.Media;
using CommonData;

namespace GarbeRel
{
    /// <summary>
    /// Alignment grid shown over the page while elements are moved: light lines every centimetre
    /// across the whole size given to it.
    /// </summary>
    public class griglia : FrameworkElement
    {
        private static readonly Pen LineaPen = CreaPen();

        public griglia()
        {
            IsHitTestVisible = false;
        }

        private static Pen CreaPen()
        {
            Pen pen = new Pen(new SolidColorBrush(Color.FromArgb(90, 128, 128, 128)), 0.5);
            pen.Freeze();
            return pen;
        }

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
            double w = double.IsNaN(Width) ? ActualWidth : Width;
            double h = double.IsNaN(Height) ? ActualHeight : Height;
            double passo = Resolution.DPI / 2.54;
            if (passo <= 0 || w <= 0 || h <= 0) return;
            for (double x = passo; x < w; x += passo)
                dc.DrawLine(LineaPen, new Point(x, 0), new Point(x, h));
            for (double y = passo; y < h; y += passo)
                dc.DrawLine(LineaPen, new Point(0, y), new Point(w, y));
        }
    }
}
