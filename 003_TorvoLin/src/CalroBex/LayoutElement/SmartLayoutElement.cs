/*
 * Computes where one layout element goes on a page and, unless NoAdd is set, adds it to an
 * ElementManager. CreaElemento reads the manager's three inner areas and can split them into
 * halves around a gap of width dorso. It then places a rectangle in one of two ways: by a cell of
 * GridLayout, or by the element's own percent, ratio, alignment, rotation, clamping and
 * previous-element settings. Its inputs are the public properties set before the call, but it
 * rewrites WorkArea, PointPercent, PointXY and SizePercent, so a second call on the same object
 * can see changed settings. GetRotateRect gives the rotated bounds used by the clamping step.
 */
using System;
using System.Linq;
using System.Windows;
using GarbeRel;
using ImageUtility;

namespace CalroBex.LayoutElement
{
    public class SmartLayoutElement
    {
        /// <summary>
        /// Picks the area an element is placed in or clamped to: Red uses the manager's
        /// AreaInnerRossa, Green its AreaInnerVerde, and any other value, None included, falls back
        /// to the rectangle built from AreaInner.
        /// </summary>
        public enum AreaColors { White, Red, Green, None }
        /// <summary>
        /// Quadrato makes the result square in the non-grid path. In the grid path it also sends
        /// the cell through the ratio-fitting step even when Ratio is 1.
        /// </summary>
        public enum ShapeTypes { None, Quadrato }
        public enum PositionTypes { None, Center, Top, Left }
        public enum WorkAreas { All, Right, Left }
        /// <summary>
        /// When GridLayout is not empty, CreaElemento takes the grid branch and ignores Matrix,
        /// SizePercent, PointPercent, MarginPercent, ScaleColor and the Use*Previus flags.
        /// </summary>
        public SmartGridLayout GridLayout = new SmartGridLayout();

        /// <summary>
        /// Unset values are marked with NaN points and empty sizes and rects, and the later code
        /// checks for exactly these markers. A Ratio of 1 and previous-size percentages of 1 mean
        /// "no change". Offset, MarginPercent, NoAdd and the Right, Bottom and Minus flags keep
        /// their type defaults.
        /// </summary>
        public SmartLayoutElement()
        {
            VAlign = System.Windows.VerticalAlignment.Stretch;
            HAlign = System.Windows.HorizontalAlignment.Stretch;
            this.ShapeType = ShapeTypes.None;
            this.AreaColor = AreaColors.White;

            TipoElemento = ZentazoElementType.Segnaposto;
            // A NaN coordinate makes isValid fail, so no percentage position is applied until both
            // coordinates are set.
            PointPercent = new System.Windows.Point(double.NaN, double.NaN);
            PointXY = new System.Windows.Point(double.NaN, double.NaN);
            SizePercent = System.Windows.Size.Empty;
            SizeWH = System.Windows.Size.Empty;
            Margin = new System.Windows.Thickness(0);
            Angle = 0;
            PercentHeightPrevius = 1;
            PercentWidthPrevius = 1;
            WorkArea = WorkAreas.All;
            AllineaLeftPrevius = false;
            AllineaTopPrevius = false;
            UseWidthPrevius = false;
            UseHeightPrevius = false;
            PreviusElementRect = System.Windows.Rect.Empty;
            SizeMaxWH = Size.Empty;
            Matrix = System.Windows.Rect.Empty;
            Ratio = 1;
            ScaleColor = AreaColors.None;
        }

        /// <summary>
        /// Left and Right restrict placement to one half of each inner area, with half of dorso
        /// taken off each side of the middle. All keeps the full width and is forced whenever dorso
        /// is zero.
        /// </summary>
        public WorkAreas WorkArea { get; set; }
        public System.Windows.VerticalAlignment VAlign { get; set; }
        public System.Windows.HorizontalAlignment HAlign { get; set; }
        public AreaColors AreaColor { get; set; }
        /// <summary>
        /// Selects the area whose left and top edges the element is pushed back onto and whose size
        /// it is shrunk to fit. None skips this step.
        /// </summary>
        public AreaColors ScaleColor { get; set; }
        public ShapeTypes ShapeType { get; set; }
        public ZentazoElementType TipoElemento { get; set; }
        /// <summary>
        /// Fractions of the area size, for example 0.25 for a quarter. The call resets this to NaN
        /// whenever VAlign or HAlign is not Stretch.
        /// </summary>
        public System.Windows.Point PointPercent { get; set; }
        /// <summary>
        /// Both an output and a reference: it receives the percentage-based point and the aligned
        /// origin, and an axis left at Stretch keeps its previous value here.
        /// </summary>
        public System.Windows.Point PointXY { get; set; }
        /// <summary>
        /// Fractions that scale the chosen area's width and height, for example 0.5 by 0.5 for a
        /// quarter of the area.
        /// </summary>
        public System.Windows.Size SizePercent { get; set; }
        public System.Windows.Size SizeWH { get; set; }
        /// <summary>
        /// Read as multipliers of the area's width and height before the area is chosen, not as an
        /// absolute size.
        /// </summary>
        public System.Windows.Size SizeMaxWH { get; set; }
        /// <summary>
        /// In centimetres. CreaElemento converts it to device units with DPI and insets the final
        /// rectangle by it.
        /// </summary>
        public System.Windows.Thickness Margin { get; set; }
        /// <summary>
        /// Fractions of the chosen area's size. When any side is positive they replace Margin in
        /// the non-grid path.
        /// </summary>
        public System.Windows.Thickness MarginPercent { get; set; }
        /// <summary>
        /// In centimetres. It is added only when AllineaRightPrevius or AllineaBottomPrevius places
        /// the element against the previous element's edge.
        /// </summary>
        public System.Windows.Point Offset { get; set; }
        /// <summary>
        /// In degrees. A nonzero value changes the bounds used for clamping and is copied onto a
        /// placeholder element.
        /// </summary>
        public double Angle { get; set; }
        /// <summary>
        /// Width divided by height. For example, Ratio 1.5 on a 600-wide rectangle gives a height
        /// of 400.
        /// </summary>
        public double Ratio { get; set; }
        public bool AllineaLeftPrevius { get; set; }
        public bool AllineaTopPrevius { get; set; }
        public bool AllineaRightPrevius { get; set; }
        public bool AllineaBottomPrevius { get; set; }
        public bool UseWidthPrevius { get; set; }
        public bool UseHeightPrevius { get; set; }
        public double PercentHeightPrevius { get; set; }
        public double PercentWidthPrevius { get; set; }
        public bool UseWidthPreviusMinus { get; set; }
        public bool UseHeightPreviusMinus { get; set; }
        public bool NoAdd { get; set; }
        /// <summary>
        /// Device-unit rectangle of the element placed before this one. Only the Allinea* and
        /// Use*Previus settings read it.
        /// </summary>
        public System.Windows.Rect PreviusElementRect { get; set; }
        /// <summary>
        /// A cell of an equal division of the area: Width and Height give the number of columns and
        /// rows, and X and Y give the cell index counted from zero.
        /// </summary>
        public Rect Matrix { get; set; }

        /// <summary>
        /// True only when neither coordinate is NaN.
        /// </summary>
        private bool isValid(Point p)
        {
            return !(Double.IsNaN(p.X)) && !(Double.IsNaN(p.Y));
        }

        /// <summary>
        /// Returns the element's rectangle in device units, DPI being dots per inch. It treats
        /// dorso, Margin and Offset as centimetres. Only the non-grid path applies MarginPercent,
        /// rounding and the previous-element sizing. Both paths add the element to mng unless NoAdd
        /// is set.
        /// </summary>
        public Rect CreaElemento(ElementManager mng, double DPI, double dorso)
        {
            // The factor DPI / 2.54 turns centimetres into dots. For example, at 300 DPI a 1 cm
            // margin becomes about 118.1 units.
            dorso *= DPI / 2.54;

            Thickness th;
            th = new Thickness(
                Margin.Left * DPI / 2.54,
                Margin.Top * DPI / 2.54,
                Margin.Right * DPI / 2.54,
                Margin.Bottom * DPI / 2.54
            );

            Point PointOffset = new Point(Offset.X * DPI / 2.54, Offset.Y * DPI / 2.54);

            Rect RectInnerArea = new Rect(mng.AreaInnerVerde.Left, mng.AreaInnerVerde.Top, mng.AreaInnerVerde.Width, mng.AreaInnerVerde.Height);
            Rect RectInnerAreaRed = new Rect(mng.AreaInnerRossa.Left, mng.AreaInnerRossa.Top, mng.AreaInnerRossa.Width, mng.AreaInnerRossa.Height);
            // The AreaInner-based rectangle takes its width from AreaInnerVerde, so every later
            // use of RectCurrInner carries that width.
            Rect RectCurrInner = new Rect(mng.AreaInner.Left, mng.AreaInner.Top, mng.AreaInnerVerde.Width, mng.AreaInner.Height);
            Rect targetRect = RectCurrInner;

            #region GridLayout
            if (!GridLayout.IsEmpty)
            {
                // Writes WorkArea back to the property, so an element that once ran with no gap
                // stays at All for later calls.
                if (dorso == 0)
                    this.WorkArea = WorkAreas.All;

                switch (this.WorkArea)
                {
                    case WorkAreas.Right:
                        {
                            // X is moved using the full width before the width is halved;
                            // reversing these steps would shift by only a quarter. With a width of
                            // 2000 and a dorso of 100, the right half starts 1050 in and is 950
                            // wide.
                            RectInnerArea.X += RectInnerArea.Width / 2 + dorso / 2;
                            RectInnerAreaRed.X += RectInnerAreaRed.Width / 2 + dorso / 2;
                            RectCurrInner.X += RectCurrInner.Width / 2 + dorso / 2;
                            RectInnerArea.Width = RectInnerArea.Width / 2 - dorso / 2;
                            RectInnerAreaRed.Width = RectInnerAreaRed.Width / 2 - dorso / 2;
                            RectCurrInner.Width = RectCurrInner.Width / 2 - dorso / 2;
                            break;
                        }

                    case WorkAreas.Left:
                        {
                            // The left half keeps its X and loses half the gap, so the two halves
                            // are separated by exactly dorso.
                            RectInnerArea.Width = RectInnerArea.Width / 2 - dorso / 2;
                            RectInnerAreaRed.Width = RectInnerAreaRed.Width / 2 - dorso / 2;
                            RectCurrInner.Width = RectCurrInner.Width / 2 - dorso / 2;
                            break;
                        }
                }

                targetRect = RectCurrInner;

                if (this.AreaColor == SmartLayoutElement.AreaColors.Red)
                {
                    targetRect = RectInnerAreaRed;
                }
                else if (this.AreaColor == SmartLayoutElement.AreaColors.Green)
                {
                    targetRect = RectInnerArea;
                }

                // With a width of 1000 and 4 Cols, CellW is 250. IdCols 1 with ColSpan 2 then
                // starts 250 in and spans 500, less the left and right margins.
                double CellW = targetRect.Width / GridLayout.Cols;
                double CellH = targetRect.Height / GridLayout.Rows;
                targetRect = new Rect(targetRect.X + CellW * GridLayout.IdCols + th.Left, targetRect.Y + CellH * GridLayout.IdRows + th.Top, CellW * GridLayout.ColSpan - (th.Left + th.Right), CellH * GridLayout.RowSpan - (th.Top + th.Bottom));

                // Fits a shape of Ratio by 1 into the cell using ImageGeometry.ScaleSizeF. The
                // resulting AdjustSize is then positioned inside the cell by the alignments.
                if (this.Ratio != 1 || this.ShapeType == ShapeTypes.Quadrato)
                {
                    System.Drawing.SizeF sizeRatio = new System.Drawing.SizeF((float)this.Ratio, 1);
                    System.Drawing.SizeF AdjustSize = ImageGeometry.ScaleSizeF(sizeRatio, targetRect.Size.Width, targetRect.Size.Height, true);

                    Point P = targetRect.Location;

                    // Top and Stretch leave P at the cell's top edge. Only Center and Bottom move
                    // it down by the unused height.
                    switch (VAlign)
                    {
                        case System.Windows.VerticalAlignment.Center:
                            {
                                P.Y += (targetRect.Height - AdjustSize.Height) / 2;
                                break;
                            }
                        case System.Windows.VerticalAlignment.Bottom:
                            {
                                P.Y += targetRect.Height - AdjustSize.Height;
                                break;
                            }
                    }

                    // Left and Stretch keep the cell's left edge. Center and Right take up the
                    // unused width.
                    switch (HAlign)
                    {
                        case System.Windows.HorizontalAlignment.Center:
                            {
                                P.X += (targetRect.Width - AdjustSize.Width) / 2;
                                break;
                            }
                        case System.Windows.HorizontalAlignment.Right:
                            {
                                P.X += targetRect.Width - AdjustSize.Width;
                                break;
                            }
                    }

                    // The previous element's Top or Bottom overrides the vertical alignment. When
                    // both flags are set, Bottom wins because it is applied last.
                    if (AllineaTopPrevius)
                    {
                        P = new Point(P.X, PreviusElementRect.Top);
                    }

                    if (AllineaBottomPrevius)
                    {
                        P = new Point(P.X, PreviusElementRect.Bottom - AdjustSize.Height);
                    }

                    targetRect = new Rect(P, new System.Windows.Size(AdjustSize.Width, AdjustSize.Height));
                }                                
            }
            else
            {
            #endregion GridLayout
                #region NoLayout

                switch (this.WorkArea)
                {
                    case WorkAreas.Right:
                        {
                            // The same half split as in the grid branch, rebuilt from the
                            // manager's areas rather than adjusted in place, with the same 1050
                            // offset and 950 width for a width of 2000 and a dorso of 100.
                            RectInnerArea = new Rect(mng.AreaInnerVerde.Left + mng.AreaInnerVerde.Width / 2 + dorso / 2, mng.AreaInnerVerde.Top, mng.AreaInnerVerde.Width / 2 - dorso / 2, mng.AreaInnerVerde.Height);
                            RectInnerAreaRed = new Rect(mng.AreaInnerRossa.Left + mng.AreaInnerRossa.Width / 2 + dorso / 2, mng.AreaInnerRossa.Top, mng.AreaInnerRossa.Width / 2 - dorso / 2, mng.AreaInnerRossa.Height);
                            RectCurrInner = new Rect(mng.AreaInner.Left + mng.AreaInner.Width / 2 + dorso / 2, mng.AreaInner.Top, mng.AreaInnerVerde.Width / 2 - dorso / 2, mng.AreaInner.Height);
                            break;
                        }

                    case WorkAreas.Left:
                        {
                            RectInnerArea = new Rect(mng.AreaInnerVerde.Left, mng.AreaInnerVerde.Top, mng.AreaInnerVerde.Width / 2 - dorso / 2, mng.AreaInnerVerde.Height);
                            RectInnerAreaRed = new Rect(mng.AreaInnerRossa.Left, mng.AreaInnerRossa.Top, mng.AreaInnerRossa.Width / 2 - dorso / 2, mng.AreaInnerRossa.Height);
                            RectCurrInner = new Rect(mng.AreaInner.Left, mng.AreaInner.Top, mng.AreaInnerVerde.Width / 2 - dorso / 2, mng.AreaInner.Height);                            
                            break;                            
                        }
                }


                // With an area 900 wide and a Matrix of (1, 0, 3, 2), each cell is 300 wide and
                // half the height, and the area becomes the second cell of the top row.
                if (!Matrix.IsEmpty)
                {
                    RectInnerArea = new Rect(RectInnerArea.Left + Matrix.X * (RectInnerArea.Width / Matrix.Width), RectInnerArea.Top + Matrix.Y * (RectInnerArea.Height / Matrix.Height), RectInnerArea.Width / Matrix.Width, RectInnerArea.Height / Matrix.Height);
                    RectInnerAreaRed = new Rect(RectInnerAreaRed.Left + Matrix.X * (RectInnerAreaRed.Width / Matrix.Width), RectInnerAreaRed.Top + Matrix.Y * (RectInnerAreaRed.Height / Matrix.Height), RectInnerAreaRed.Width / Matrix.Width, RectInnerAreaRed.Height / Matrix.Height);
                    RectCurrInner = new Rect(RectCurrInner.Left + Matrix.X * (RectCurrInner.Width / Matrix.Width), RectCurrInner.Top + Matrix.Y * (RectCurrInner.Height / Matrix.Height), RectCurrInner.Width / Matrix.Width, RectCurrInner.Height / Matrix.Height);
                }

                // Comparing with Size.Empty skips the scaling when SizeMaxWH has not been set.
                if (!System.Windows.Size.Empty.Equals(SizeMaxWH))
                {
                    RectInnerArea = new Rect(RectInnerArea.Left, RectInnerArea.Top, RectInnerArea.Width * SizeMaxWH.Width, RectInnerArea.Height * SizeMaxWH.Height);
                    RectInnerAreaRed = new Rect(RectInnerAreaRed.Left, RectInnerAreaRed.Top, RectInnerAreaRed.Width * SizeMaxWH.Width, RectInnerAreaRed.Height * SizeMaxWH.Height);
                    RectCurrInner = new Rect(RectCurrInner.Left, RectCurrInner.Top, RectCurrInner.Width * SizeMaxWH.Width, RectCurrInner.Height * SizeMaxWH.Height);
                }


                targetRect = RectCurrInner;

                if (AreaColor == SmartLayoutElement.AreaColors.Red)
                {
                    targetRect = RectInnerAreaRed;
                }
                else if (AreaColor == SmartLayoutElement.AreaColors.Green)
                {
                    targetRect = RectInnerArea;
                }

                // Saves the chosen area before any sizing. Both alignment passes below position
                // the element inside this saved rectangle.
                Rect PortaleInRed = targetRect;

                // A margin of 0.05 on an area 1000 wide gives 50 units. The percentages replace
                // the centimetre margins only when at least one side is positive.
                if (MarginPercent.Left > 0 || MarginPercent.Top > 0 || MarginPercent.Bottom > 0 || MarginPercent.Right > 0)
                {
                    th = new Thickness(
                                        MarginPercent.Left * targetRect.Width,
                                        MarginPercent.Top * targetRect.Height,
                                        MarginPercent.Right * targetRect.Width,
                                        MarginPercent.Bottom * targetRect.Height
                    );
                }

                #region ShapeType
                // The square's side is the smaller of the two scaled sides. When neither a percent
                // nor an absolute size is set, the default is 100% of the area. With only SizeWH
                // set, which this method does not apply, the side is the area's smaller side.
                if (ShapeType == ShapeTypes.Quadrato)
                {
                    if (SizePercent.IsEmpty)
                        if (SizeWH.IsEmpty)
                            SizePercent = new System.Windows.Size(1D, 1D);

                    targetRect.Width = targetRect.Height = SizePercent.IsEmpty ? Math.Min(targetRect.Width, targetRect.Height) : Math.Min(targetRect.Width * SizePercent.Width, targetRect.Height * SizePercent.Height);
                }
                else
                {
                    // Without a square shape, SizePercent scales each side separately. An empty
                    // SizePercent keeps the whole area.
                    if (!SizePercent.IsEmpty)
                    {
                        targetRect.Width = targetRect.Width * SizePercent.Width;
                        targetRect.Height = targetRect.Height * SizePercent.Height;
                    }
                }

                // Alignment takes precedence over a percentage position. Clearing PointPercent
                // here stops the percent point from being computed, and the cleared value stays on
                // the property.
                if (VAlign != System.Windows.VerticalAlignment.Stretch || HAlign != System.Windows.HorizontalAlignment.Stretch)
                {
                    PointPercent = new Point(double.NaN, double.NaN);
                }

                if (isValid(PointPercent))
                {
                    if (AreaColor != SmartLayoutElement.AreaColors.Red)
                    {
                        // The offset starts at targetRect's origin and is scaled by the green
                        // area's size, whatever AreaColor is, as long as it is not Red.
                        PointXY = new Point(targetRect.X + RectInnerArea.Width * PointPercent.X, targetRect.Y + RectInnerArea.Height * PointPercent.Y);
                    }
                    else
                    {
                        // For Red, the point is the red area's size times the percentages, with no
                        // area origin added.
                        PointXY = new Point(RectInnerAreaRed.Width * PointPercent.X, RectInnerAreaRed.Height * PointPercent.Y);
                    }
                }

                if (Ratio != 1)
                {
                    // Height follows width. A width of 600 with a Ratio of 1.5 becomes 600 by 400.
                    targetRect.Size = new System.Windows.Size(targetRect.Size.Width, targetRect.Size.Width / Ratio);
                }

                if (VAlign != System.Windows.VerticalAlignment.Stretch || HAlign != System.Windows.HorizontalAlignment.Stretch)
                {
                    PointPercent = new Point(double.NaN, double.NaN);

                    // Bottom and Center are clamped at 0, so a rectangle taller than the area is
                    // not pushed to a negative Y. Top is not clamped.
                    switch (VAlign)
                    {
                        case System.Windows.VerticalAlignment.Bottom:
                            {
                                PointXY = new Point(PointXY.X, Math.Max(0, PortaleInRed.Y + (PortaleInRed.Height - targetRect.Height)));
                                break;
                            }
                        case System.Windows.VerticalAlignment.Center:
                            {
                                PointXY = new Point(PointXY.X, Math.Max(0, PortaleInRed.Y + (PortaleInRed.Height - targetRect.Height) / 2));
                                break;
                            }
                        case System.Windows.VerticalAlignment.Top:
                            {
                                PointXY = new Point(PointXY.X, PortaleInRed.Y);
                                break;
                            }
                    }

                    // Right aligns the rectangle's right edge with the area's right edge. For an
                    // area at X 100 and 800 wide holding a rectangle 300 wide, Center gives X 350
                    // and Right gives X 600.
                    switch (HAlign)
                    {
                        case System.Windows.HorizontalAlignment.Center:
                            {
                                PointXY = new Point(PortaleInRed.X + (PortaleInRed.Width - targetRect.Width) / 2, PointXY.Y);
                                break;
                            }
                        case System.Windows.HorizontalAlignment.Left:
                            {
                                PointXY = new Point(PortaleInRed.X, PointXY.Y);
                                break;
                            }
                        case System.Windows.HorizontalAlignment.Right:
                            {
                                PointXY = new Point(PortaleInRed.X + (PortaleInRed.Width - targetRect.Width), PointXY.Y);
                                break;
                            }
                    }

                    // The aligned origin is applied only when an axis is aligned. With both axes
                    // at Stretch, targetRect keeps the area's origin.
                    targetRect = new Rect(PointXY, targetRect.Size);
                }

                // Ru is a working copy. Its bounds drive the clamping, while targetRect keeps its
                // unrotated size.
                Rect Ru = new Rect(targetRect.X, targetRect.Y, targetRect.Width, targetRect.Height);
                if (Angle != 0)
                {
                    // The rotation is about the coordinate origin, so the returned bounds can lie
                    // far from the unrotated rectangle.
                    Ru = GetRotateRect(Ru);
                }

                double ScaleFactorMax = 1;

                // Each case first moves a left edge that lies outside the area's horizontal span
                // to the area's X, then does the same for the top edge. If the far corner still
                // lies outside, it computes how much to shrink.
                switch (ScaleColor)
                {
                    case AreaColors.White:
                        {
                            if (!RectCurrInner.Contains(new Point(Ru.X, RectCurrInner.Y)))
                            {
                                Ru = new Rect(Ru.X + (RectCurrInner.X - Ru.X), Ru.Y, Ru.Width, Ru.Height);
                            }

                            if (!RectCurrInner.Contains(new Point(RectCurrInner.X, Ru.Y)))
                            {
                                Ru = new Rect(Ru.X, Ru.Y + (RectCurrInner.Y - Ru.Y), Ru.Width, Ru.Height);
                            }

                            if (!RectCurrInner.Contains(new Point(Ru.Right, Ru.Bottom)))
                            {
                                // The factor is measured against the red area's size. For example,
                                // a Right of 1200 against a width of 1000 and a Bottom of 500
                                // against a height of 800 gives max(1.2, 0.625) = 1.2.
                                ScaleFactorMax = Math.Max(Ru.Right / RectInnerAreaRed.Width, Ru.Bottom / RectInnerAreaRed.Height);
                            }
                            break;
                        }

                    case AreaColors.Red:
                        {
                            if (!RectInnerAreaRed.Contains(new Point(Ru.X, RectInnerAreaRed.Y)))
                            {
                                Ru = new Rect(Ru.X + (RectInnerAreaRed.X - Ru.X), Ru.Y, Ru.Width, Ru.Height);
                            }

                            if (!RectInnerAreaRed.Contains(new Point(RectInnerAreaRed.X, Ru.Y)))
                            {
                                Ru = new Rect(Ru.X, Ru.Y + (RectInnerAreaRed.Y - Ru.Y), Ru.Width, Ru.Height);
                            }

                            if (!RectInnerAreaRed.Contains(new Point(Ru.Right, Ru.Bottom)))
                            {
                                ScaleFactorMax = Math.Max(Ru.Right / RectInnerAreaRed.Width, Ru.Bottom / RectInnerAreaRed.Height);
                            }
                            break;
                        }

                    case AreaColors.Green:
                        {
                            if (!RectInnerArea.Contains(new Point(Ru.X, RectInnerArea.Y)))
                            {
                                Ru = new Rect(Ru.X + (RectInnerArea.X - Ru.X), Ru.Y, Ru.Width, Ru.Height);
                            }

                            if (!RectInnerArea.Contains(new Point(RectInnerArea.X, Ru.Y)))
                            {
                                Ru = new Rect(Ru.X, Ru.Y + (RectInnerArea.Y - Ru.Y), Ru.Width, Ru.Height);
                            }

                            // The green case tests the whole rectangle rather than only its
                            // bottom-right corner, so any part that sticks out triggers the
                            // scaling.
                            if (!RectInnerArea.Contains(Ru))
                            {
                                ScaleFactorMax = Math.Max(Ru.Right / RectInnerArea.Width, Ru.Bottom / RectInnerArea.Height);
                            }
                            break;
                        }
                    case AreaColors.None: break;
                }

                // Only Ru's top-left is kept. The rotated bounding size is not carried into the
                // result.
                targetRect = new Rect(Ru.TopLeft, targetRect.Size);

                // The size is only shrunk, never enlarged. Dividing both sides by the same factor
                // keeps the aspect ratio.
                if (ScaleFactorMax > 1)
                {
                    targetRect.Size = new System.Windows.Size(targetRect.Size.Width / ScaleFactorMax, targetRect.Size.Height / ScaleFactorMax);
                }


                // Overrides the height with a fraction of the previous element's height. A
                // PercentHeightPrevius of 0.5 on a 400-high previous element gives 200.
                if (UseHeightPrevius)
                {
                    targetRect.Height = PreviusElementRect.Height * PercentHeightPrevius;
                }

                if (UseWidthPrevius)
                {
                    targetRect.Width = PreviusElementRect.Width * PercentWidthPrevius;
                }

                // Fills what the previous element leaves of the chosen area. When both flags are
                // set, only the width is changed.
                if (UseWidthPreviusMinus || UseHeightPreviusMinus)
                {
                    Rect TargetAree = RectCurrInner;

                    if (AreaColor == SmartLayoutElement.AreaColors.Red)
                    {
                        TargetAree = RectInnerAreaRed;
                    }
                    else if (AreaColor == SmartLayoutElement.AreaColors.Green)
                    {
                        TargetAree = RectInnerArea;
                    }

                    if (UseWidthPreviusMinus)
                    {
                        targetRect.Width = TargetAree.Width - PreviusElementRect.Width;
                    }
                    else if (UseHeightPreviusMinus)
                    {
                        targetRect.Height = TargetAree.Height - PreviusElementRect.Height;
                    }
                }

                // A second alignment pass, using the same rules as the first, because scaling and
                // the previous-element sizing may have changed the size since then.
                if (VAlign != System.Windows.VerticalAlignment.Stretch || HAlign != System.Windows.HorizontalAlignment.Stretch)
                {
                    PointPercent = new Point(double.NaN, double.NaN);

                    switch (VAlign)
                    {
                        case System.Windows.VerticalAlignment.Bottom:
                            {
                                PointXY = new Point(PointXY.X, Math.Max(0, PortaleInRed.Y + (PortaleInRed.Height - targetRect.Height)));
                                break;
                            }
                        case System.Windows.VerticalAlignment.Center:
                            {
                                PointXY = new Point(PointXY.X, Math.Max(0, PortaleInRed.Y + (PortaleInRed.Height - targetRect.Height) / 2));
                                break;
                            }
                        case System.Windows.VerticalAlignment.Top:
                            {
                                PointXY = new Point(PointXY.X, PortaleInRed.Y);
                                break;
                            }
                    }

                    switch (HAlign)
                    {
                        case System.Windows.HorizontalAlignment.Center:
                            {
                                PointXY = new Point(PortaleInRed.X + (PortaleInRed.Width - targetRect.Width) / 2, PointXY.Y);
                                break;
                            }
                        case System.Windows.HorizontalAlignment.Left:
                            {
                                PointXY = new Point(PortaleInRed.X, PointXY.Y);
                                break;
                            }
                        case System.Windows.HorizontalAlignment.Right:
                            {
                                PointXY = new Point(PortaleInRed.X + (PortaleInRed.Width - targetRect.Width), PointXY.Y);
                                break;
                            }
                    }

                    targetRect = new Rect(PointXY, targetRect.Size);
                }

                // Right and Bottom are applied after Left and Top, so they win when both are set.
                // Only they add Offset.
                if (AllineaLeftPrevius)
                {
                    targetRect.X = PreviusElementRect.Left;
                }

                if (AllineaTopPrevius)
                {
                    targetRect.Y = PreviusElementRect.Top;
                }

                if (AllineaRightPrevius)
                {
                    targetRect.X = PreviusElementRect.Right - targetRect.Width + PointOffset.X;
                }

                if (AllineaBottomPrevius)
                {
                    targetRect.Y = PreviusElementRect.Bottom - targetRect.Height + PointOffset.Y;
                }

                // The margins inset all four sides, and Math.Round with no mode rounds halves to
                // even. For example, (100.4, 50, 300, 200) with 10 on each side becomes (110, 60,
                // 280, 180).
                targetRect = new Rect(Math.Round((targetRect.X + th.Left), 0), Math.Round((targetRect.Y + th.Top), 0), Math.Round((targetRect.Width - (th.Left + th.Right)), 0), Math.Round((targetRect.Height - (th.Bottom + th.Top)), 0));

                #endregion

            }
            #endregion NoLayout


            // With NoAdd, nothing is added to mng and only the computed rectangle is returned.
            if (!NoAdd)
            { 
                if (TipoElemento == ZentazoElementType.Segnaposto)
                {
                    // The angle is copied onto the added placeholder, which receives the unrotated
                    // rectangle.
                    mng.AggiungiSegnaposto(new System.Windows.Point(targetRect.X, targetRect.Y), new System.Windows.Size(targetRect.Width, targetRect.Height)).Angle = Angle;
                }
                else
                {
                    // TextInfo is static, so the centred alignment and size 32 set here stay in
                    // effect for every later use of ElementManager.TextInfo.
                    if (ElementManager.TextInfo == null)
                    {
                        ElementManager.TextInfo = new InfoTesto();
                    }
                    ElementManager.TextInfo.Allineamento = TextAlignment.Center;
                    ElementManager.TextInfo.Dimensione = 32;

                    // Any TipoElemento other than Segnaposto is added as a Testo element with
                    // empty strings, then sized to the rectangle.
                    ZentazoElement elm = mng.AggiungiElemento("", targetRect.TopLeft, ZentazoElementType.Testo, "");
                    elm.WidthContent = targetRect.Width;
                    elm.HeightContent = targetRect.Height;                    
                }
                // Called as a pair right after the add, with an empty string and an empty photo
                // collection.
                mng.BeginFinalizeElements("", new System.Collections.ObjectModel.ObservableCollection<FolderBrowser.PhotoBrowser>());
                mng.EndFinalizeElements();
            }
            return targetRect;
        }

        /// <summary>
        /// Rotates the four corners by Angle around (0, 0) and returns their axis-aligned bounds.
        /// For example, at 90 degrees the rectangle (10, 20, 30, 40) becomes (-60, 10, 40, 30), so
        /// width and height swap.
        /// </summary>
        private Rect GetRotateRect(Rect _LeftTopRightBottom)
        {
            double radianti = Angle * Math.PI / 180.0;
            double cosCorr = Math.Cos(radianti);
            double sinCorr = Math.Sin(radianti);

            Point p1, p2, p3, p4;

            p1 = new Point(_LeftTopRightBottom.Left * cosCorr - _LeftTopRightBottom.Top * sinCorr,
                            _LeftTopRightBottom.Left * sinCorr + _LeftTopRightBottom.Top * cosCorr);


            p2 = new Point(_LeftTopRightBottom.Right * cosCorr - _LeftTopRightBottom.Top * sinCorr,
                            _LeftTopRightBottom.Right * sinCorr + _LeftTopRightBottom.Top * cosCorr);


            p3 = new Point(_LeftTopRightBottom.Left * cosCorr - _LeftTopRightBottom.Bottom * sinCorr,
                            _LeftTopRightBottom.Left * sinCorr + _LeftTopRightBottom.Bottom * cosCorr);

            p4 = new Point(_LeftTopRightBottom.Right * cosCorr - _LeftTopRightBottom.Bottom * sinCorr,
                            _LeftTopRightBottom.Right * sinCorr + _LeftTopRightBottom.Bottom * cosCorr);

            // Taking the minimum and maximum over all four corners makes the result independent of
            // which corner ends up leftmost or topmost at any angle.
            double minx = Math.Min(p1.X, Math.Min(p2.X, Math.Min(p3.X, p4.X)));
            double miny = Math.Min(p1.Y, Math.Min(p2.Y, Math.Min(p3.Y, p4.Y)));
            double maxx = Math.Max(p1.X, Math.Max(p2.X, Math.Max(p3.X, p4.X)));
            double maxy = Math.Max(p1.Y, Math.Max(p2.Y, Math.Max(p3.Y, p4.Y)));

            _LeftTopRightBottom = new Rect(new System.Windows.Point(minx, miny), new System.Windows.Point(maxx, maxy));

            return _LeftTopRightBottom;
        }
    }
}
