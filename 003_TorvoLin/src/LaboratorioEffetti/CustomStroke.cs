/*
 * Renders a finished ink stroke as a chain of shapes stamped along its points, using the
 * constructor's brush for both fill and a 2-unit outline. DrawCore skips any point within 4 units
 * of the last stamped one. It stamps an ellipse or a rectangle depending on the stylus tip, sized
 * from the stroke's own DrawingAttributes scaled by 72/96.
 */
using System;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;

namespace TorvoLin.LaboratorioEffetti
{
    class CustomStroke : Stroke
    {
        Brush brush; 
        Pen pen; 
        public CustomStroke(StylusPointCollection stylusPoints, Brush brush) : base(stylusPoints)
        {
            this.brush  = brush;
            pen = new Pen(brush, 2);
        }
        
        protected override void DrawCore(
            DrawingContext drawingContext,
            DrawingAttributes drawingAttributes)
        {
            // Reset on every draw, so the first point is always stamped and each redraw yields the
            // same shapes.
            Point prevPoint = new Point(Double.NegativeInfinity, Double.NegativeInfinity);
            for (int i = 0; i < StylusPoints.Count; ++i)
            {
                Point currentPoint = (Point)StylusPoints[i];
                if (Point.Subtract(prevPoint, currentPoint).Length > 4)
                {
                    if (DrawingAttributes.StylusTip == StylusTip.Ellipse)
                    {
                        // Width and height are passed as radii, so the ellipse is centred on the
                        // point. A width of 16 gives a radius of 12.
                        drawingContext.DrawEllipse(brush, pen, currentPoint, 
                            DrawingAttributes.Width * 72 / 96, DrawingAttributes.Height * 72 / 96);
                    }
                    else
                    {
                        // The rectangle's top-left corner, not its centre, sits on the point. Its
                        // size comes from CommonData.Utility.SizeSafe applied to the scaled width
                        // and height.
                        drawingContext.DrawRectangle(brush, pen, new Rect(currentPoint, 
                            CommonData.Utility.SizeSafe(DrawingAttributes.Width * 72 / 96, 
                            DrawingAttributes.Height * 72 / 96)));
                    }
                    prevPoint = currentPoint;
                }
            }
        }
        
    }
}
