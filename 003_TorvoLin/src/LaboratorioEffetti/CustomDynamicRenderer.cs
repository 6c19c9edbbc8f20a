/*
 * Draws live stylus input as a trail of soft white radial-gradient circles while the pen is down.
 * OnStylusDown resets the last-drawn point at the start of each stroke. OnDraw walks each incoming
 * batch of points and draws a 25-unit circle only when the point is more than 4 units from the
 * previous circle.
 */
using System;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Input.StylusPlugIns;
using System.Windows.Media;

namespace TorvoLin.LaboratorioEffetti
{
    class CustomDynamicRenderer : DynamicRenderer
    {
        /// <summary>
        /// Kept per thread and created lazily in OnDraw, so each thread that draws uses brush and
        /// pen objects it created itself.
        /// </summary>
        [ThreadStatic]
        static Brush brush;
        [ThreadStatic]
        static Pen pen;
        Point prevPoint;

        protected override void OnStylusDown(RawStylusInput rawStylusInput)
        {
            // Negative infinity makes the distance to the first point infinite, so the first point
            // of every stroke is always drawn.
            prevPoint = new Point(Double.NegativeInfinity, Double.NegativeInfinity);
            base.OnStylusDown(rawStylusInput);
        }
        protected override void OnDraw(DrawingContext drawingContext, StylusPointCollection stylusPoints, System.Windows.Media.Geometry geometry, Brush fillBrush)
        {
            //static resources
            if (brush == null)
            {
                brush = new RadialGradientBrush( Colors.White,Colors.Transparent);
            }
            if (pen == null)
            {
                pen = new Pen(brush, 2);
            }
            for (int i = 0; i < stylusPoints.Count; ++i)
            {
                Point currentPoint = (Point)stylusPoints[i];
                // Thins the trail. From a circle at (10,10), a point at (12,13) is about 3.6 away
                // and is skipped, while (13,14) is exactly 5 away and gets drawn.
                if (Point.Subtract(prevPoint, currentPoint).Length > 4)
                {
                    double width = 25;
                    drawingContext.DrawEllipse(brush, pen, currentPoint, width, width);
                    prevPoint = currentPoint;
                }
            }
        }
    }



}
