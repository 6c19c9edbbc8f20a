/*
 * Size calculations for placing images: centimetres to pixels at a given DPI, fitting a size
 * inside maximum bounds while keeping its aspect ratio, and rotation geometry. GetCorniceEsterna
 * gives the bounding box of a rectangle turned by an angle. GetImageDimFromRotate works the other
 * way: it solves for the width and height inside a box, forces the original aspect ratio onto
 * them, then rescales until the recomputed box width matches. GetPointFromRotate turns a
 * rectangle's corners about its centre and returns the top-left of their bounding box. Every
 * method is static and no state is shared, so call order does not matter.
 */
using System;
using System.Drawing;
using System.Windows;
using Point = System.Windows.Point;
using Size = System.Drawing.Size;

namespace ImageUtility
{
    public class ImageGeometry
    {
        /// <summary>
        /// Converte un centimetro in pixel in base al dpi
        /// </summary>
        public static double CmToPixel(float CM, int DPI)
        {
            // The result is not rounded; for example, 2.54 cm at 300 DPI gives 300.0 pixels.
            return ((CM * DPI) / 2.54);
        }

        /// <summary>
        /// ridimensiona in proporzione from rispetto ai parametri maxWidth e maxHeight che possono anche essere nulli.
        /// </summary>
        public static Size ScaleSize(Size from, Int32? maxWidth, Int32? maxHeight)
        {
            // Either limit may be null, but not both, because the missing ratio is later filled in
            // from the other one.
            if (!maxWidth.HasValue && !maxHeight.HasValue)
                throw new ArgumentException("At least one scale factor (toWidth or toHeight) must not be null.");

            // A zero side would make the ratio a division by zero.
            if (from.Height == 0 || from.Width == 0)
                throw new ArgumentException("Cannot scale size from zero.");


            Double? scaleWidth = null;
            Double? scaleHeight = null;

            if (maxWidth != null)
                scaleWidth = ((double)maxWidth / from.Width);

            if (maxHeight != null)
                scaleHeight = ((double)maxHeight / from.Height);

            // With one limit, both operands of Min are the same ratio. With two, the smaller ratio
            // keeps the result inside both limits: 400x200 with limits 100 and 100 gives ratios
            // 0.25 and 0.5, so the factor is 0.25 and the result is 100x50.
            double scaleFactor = Math.Min((scaleWidth ?? scaleHeight).Value, (scaleHeight ?? scaleWidth).Value);

            // Width is rounded down and height up, so a product of 50.2 becomes 50 for the width
            // but 51 for the height.
            return new Size(
                (int)Math.Floor(from.Width * scaleFactor),
                (int)Math.Ceiling(from.Height * scaleFactor));

        } 

        /// <summary>
        /// ridimensiona in proporzione from rispetto ai parametri maxWidth e maxHeight che possono anche essere nulli. min = true allora togli altrimenti aggiungi.
        /// </summary>
        public static SizeF ScaleSizeF(SizeF from, double? maxWidth,double? maxHeight,bool min=true)
        {
            if (!maxWidth.HasValue && !maxHeight.HasValue)
                throw new ArgumentException("At least one scale factor (toWidth or toHeight) must not be null.");

            if (from.Height == 0 || from.Width == 0)
                throw new ArgumentException("Cannot scale size from zero.");


            Double? scaleWidth = null;
            Double? scaleHeight = null;

            if (maxWidth != null)
                scaleWidth = ((double)maxWidth / (double)from.Width);

            if (maxHeight != null)
                scaleHeight = ((double)maxHeight / (double)from.Height);

            double scaleFactor=1;
            
            // With min true, the smaller ratio fits the size inside both limits. With false, the
            // larger ratio covers both: 400x200 against 100x100 gives 100x50 with min and 200x100
            // with max.
            if(min)
                scaleFactor = Math.Min((scaleWidth ?? scaleHeight).Value, (scaleHeight ?? scaleWidth).Value);
            else
                scaleFactor = Math.Max((scaleWidth ?? scaleHeight).Value, (scaleHeight ?? scaleWidth).Value);

            // Unlike the integer overload, no rounding is applied.
            return new SizeF( (float)from.Width *(float)scaleFactor,  (float)from.Height * (float)scaleFactor); 

        } 

        /// <summary>
        /// Restituisce la nuova dimensione ridotta stando nel massimo possibile
        /// </summary>
        public static System.Windows.Size ScaleSize(double Width, double Height , double maxWidth, double maxHeight)
        {
            // There is no null or zero check here, and double division by zero gives infinity or
            // NaN instead of throwing.
            double scaleWidth = maxWidth / Width;
            double scaleHeight = maxHeight / Height;
            // The factor can exceed 1, so smaller sizes are enlarged: 50x20 with limits 100x100
            // gives a factor of 2 and a result of 100x40.
            double scaleFactor = Math.Min(scaleWidth, scaleHeight);
            
            return new System.Windows.Size((Width * scaleFactor), (Height * scaleFactor));
        }

        /// <summary>
        /// Ritorna la dimensione della cornice esterna dell'immagine ruotata di drot gradi
        /// </summary>
        /// <param name="Dim">Dimensione dell'immagine</param>
        /// <param name="drot">Rotazione in gradi</param>
        public static SizeF GetCorniceEsterna(SizeF Dim, double drot)
        {
            double rot = drot * Math.PI / 180;
            // Absolute values keep every quadrant positive: the box is W|cos|+H|sin| by
            // W|sin|+H|cos|. For example, 100x50 at 45 degrees gives about 106.07x106.07.
            double Dim_cosaR = Math.Abs(Math.Cos(rot));
            double Dim_sinaR = Math.Abs(Math.Sin(rot));
            return new SizeF((float)(Dim.Width * Dim_cosaR + Dim.Height * Dim_sinaR), (float)(Dim.Width * Dim_sinaR + Dim.Height * Dim_cosaR));
        }

        /// <summary>
        /// Restituisce la dimensione dell'immagine a partire dalla sua cornice esterna una volta che
        /// questa è stata ruotata della quantità indicata. Il centro con cui viene ruotata è sempre il centro.
        /// </summary>
        public static SizeF GetImageDimFromRotate(SizeF CorniceEsterna, SizeF DimImmagineOriginale,
                                                  double Rotazione)
        {
            SizeF Dim = new SizeF();
            SizeF newDim = new SizeF();

            // Negative and larger angles are folded into 0..360 first, as GetPointFromRotate does.
            while (Rotazione < 0) Rotazione += 360;
            while (Rotazione > 360) Rotazione -= 360;
            // These comparisons are exact, so an angle such as 90.0001 goes through the general
            // solution below.
            if (Rotazione == 0 || Rotazione == 180 || Rotazione == 360)
            {
                newDim.Width = CorniceEsterna.Width;
                newDim.Height = CorniceEsterna.Height;
                return newDim;
            }
            if (Rotazione == 90 || Rotazione == 270)
            {
                newDim.Width = CorniceEsterna.Height;
                newDim.Height = CorniceEsterna.Width;
                return newDim;
            }
            // This folds the angle into the first quadrant before solving the inverse of
            // GetCorniceEsterna.
            if (Rotazione > 90 && Rotazione <= 180)
                Rotazione = Rotazione - 90;
            else if (Rotazione > 180 && Rotazione <= 270)
                Rotazione = Rotazione - 180;
            else if (Rotazione > 270 && Rotazione <= 360)
                Rotazione = Rotazione - 270;

            // At 45 degrees sin squared equals cos squared, so the denominator in the width
            // formula would be zero. The angle is therefore replaced before solving.
            if (Rotazione == 45)
                Rotazione = 47;

            // The variable holds 180, so the next line converts degrees to radians.
            double PI = 180;
            double a = ((Rotazione * Math.PI) / PI);
            double Wcornice = CorniceEsterna.Width;
            double Hcornice = CorniceEsterna.Height;
            double cos_a = Math.Cos(a);
            double sin_a = Math.Sin(a);

            // Multiplying Wc = W·cos + H·sin by cos and Hc = W·sin + H·cos by sin, then
            // subtracting, leaves W = (Hc·sin − Wc·cos)/(sin² − cos²).
            Dim.Width =
                (float)((Hcornice * sin_a - Wcornice * cos_a) / (sin_a * sin_a - cos_a * cos_a));

            // Near 90 degrees (cos below 0.01) the height is solved from the width equation instead.
            if ((int)(cos_a * 100) == 0)
            {
                Dim.Height = (float)((Wcornice - Dim.Width * cos_a) / sin_a);
            }
            else
            {
                // This rearranges Hc = W·sin + H·cos for H.
                Dim.Height = (float)((Hcornice - Dim.Width * sin_a) / cos_a);
            }
            // Set when width and height are exchanged as they are copied into newDim, which swaps
            // sin and cos in the check below.
            bool carta = false ;
            // The solved size is reshaped to the original's Height/Width ratio and takes the
            // original's orientation. For example, an original of 100x200 has ratio 2, so a solved
            // width of 40 gives 40x80. An original of 200x100 has ratio 0.5, so a solved height of
            // 80 gives newDim 80x40.
            if (Dim.Height > Dim.Width)
            {
                float ratio = (float)DimImmagineOriginale.Height / (float) DimImmagineOriginale.Width;
                if (DimImmagineOriginale.Height > DimImmagineOriginale.Width)
                {
                    Dim.Height = (Dim.Width * ratio);
                    newDim.Width = Math.Abs((float)Dim.Width);
                    newDim.Height = Math.Abs((float)Dim.Height);
                }
                else
                {
                    Dim.Width = (Dim.Height * ratio);
                    newDim.Width = Math.Abs((float)Dim.Height);
                    newDim.Height = Math.Abs((float)Dim.Width);

                    carta = true;
                }
            }
            else
            {
                float ratio = (float)DimImmagineOriginale.Height / (float)DimImmagineOriginale.Width;
                if (DimImmagineOriginale.Height > DimImmagineOriginale.Width)
                {
                    Dim.Width = (Dim.Height * ratio);
                    newDim.Width = Math.Abs((float)Dim.Height);
                    newDim.Height = Math.Abs((float)Dim.Width);

                    carta = true;
                }
                else
                {
                    Dim.Height = (Dim.Width * ratio);
                    newDim.Width = Math.Abs((float)Dim.Width);
                    newDim.Height = Math.Abs((float)Dim.Height);
                }
            }
            //Verifica che sia uguale alla cornice esterna
            int WidthVerifica;
            // The box width is recomputed from newDim using the angle folded into the first
            // quadrant and rounded to an integer.
            if (!carta)
                WidthVerifica = Convert.ToInt32(Math.Round(newDim.Width * cos_a + newDim.Height * sin_a));
            else
                WidthVerifica = Convert.ToInt32(Math.Round(newDim.Width * sin_a + newDim.Height * cos_a));
            // If the result differs from the box width, both sides are scaled by the same factor.
            // For example, a box of 120 against a check of 100 multiplies both sides by 1.2.
            if (WidthVerifica != CorniceEsterna.Width)
            {
                float fattore = (float)CorniceEsterna.Width / WidthVerifica;
                newDim.Width *= fattore;
                newDim.Height *= fattore;
            }
            return newDim;
        }

        /// <summary>
        /// Each corner is rotated by Angle degrees about the rectangle's centre, and the smallest X
        /// and smallest Y are returned. For Rect(0,0,100,50) at 90 degrees, the corners land at x
        /// 25..75 and y −25..75, giving about (25,−25).
        /// </summary>
        public static Point GetPointFromRotate(Rect ElementBounds, double Angle)
        {
            // Starting at MaxValue lets the first corner compared replace both coordinates.
            Point GetPoint = new Point(double.MaxValue, double.MaxValue);
            Point r = new Point(ElementBounds.X + ElementBounds.Width / 2d,ElementBounds.Y + ElementBounds.Height / 2d);
            Point p0 = new Point(ElementBounds.X, ElementBounds.Y);
            Point p1 = new Point(ElementBounds.X + ElementBounds.Width, ElementBounds.Y);
            Point p2 = new Point(ElementBounds.X, ElementBounds.Y + ElementBounds.Height);
            Point p3 = new Point(ElementBounds.X + ElementBounds.Width,ElementBounds.Y + ElementBounds.Height);

            while ((Angle < 0)) Angle += 360;
            while ((Angle > 360)) Angle -= 360;
            Angle = Angle * Math.PI / 180.0d;
            Point A = new Point(0, 0);
            Point B = new Point(0, 0);
            Point C = new Point(0, 0);
            Point D = new Point(0, 0);
            // x' = cos·dx − sin·dy + cx and y' = sin·dx + cos·dy + cy. With Y growing downward, a
            // positive angle turns the corners clockwise on screen.
            A.X = (Math.Cos(Angle) * (p0.X - r.X));
            A.X -= (Math.Sin(Angle) * (p0.Y - r.Y));
            A.X += r.X;
            A.Y = (Math.Sin(Angle) * (p0.X - r.X));
            A.Y += (Math.Cos(Angle) * (p0.Y - r.Y));
            A.Y += r.Y;
            B.X = (Math.Cos(Angle) * (p1.X - r.X));
            B.X -= (Math.Sin(Angle) * (p1.Y - r.Y));
            B.X += r.X;
            B.Y = (Math.Sin(Angle) * (p1.X - r.X));
            B.Y += (Math.Cos(Angle) * (p1.Y - r.Y));
            B.Y += r.Y;

            // D comes from p3 and C from p2. Only the minima are kept, so the order of the corners
            // does not matter.
            D.X = (Math.Cos(Angle) * (p3.X - r.X));
            D.X -= (Math.Sin(Angle) * (p3.Y - r.Y));
            D.X += r.X;
            D.Y = (Math.Sin(Angle) * (p3.X - r.X));
            D.Y += (Math.Cos(Angle) * (p3.Y - r.Y));
            D.Y += r.Y;

            C.X = (Math.Cos(Angle) * (p2.X - r.X));
            C.X -= (Math.Sin(Angle) * (p2.Y - r.Y));
            C.X += r.X;
            C.Y = (Math.Sin(Angle) * (p2.X - r.X));
            C.Y += (Math.Cos(Angle) * (p2.Y - r.Y));
            C.Y += r.Y;

            if (GetPoint.X > A.X) GetPoint.X = A.X;
            if (GetPoint.X > B.X) GetPoint.X = B.X;
            if (GetPoint.X > C.X) GetPoint.X = C.X;
            if (GetPoint.X > D.X) GetPoint.X = D.X;
            if (GetPoint.Y > A.Y) GetPoint.Y = A.Y;
            if (GetPoint.Y > B.Y) GetPoint.Y = B.Y;
            if (GetPoint.Y > C.Y) GetPoint.Y = C.Y;
            if (GetPoint.Y > D.Y) GetPoint.Y = D.Y;

            return GetPoint;
        }
    }
}
