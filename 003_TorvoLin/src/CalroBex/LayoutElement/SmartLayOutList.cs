/*
 * Template types for smart layouts: an ordered element list with a target aspect ratio that, when
 * zero, skips the ratio check, and a grid cell descriptor that defaults to empty and spans one row
 * and column.
 */
using System.Collections.Generic;
using System.Windows;

namespace CalroBex.LayoutElement
{
    public class SmartLayOutList : List<SmartLayoutElement> 
    {
        public double Rapporto { get; set; }
    }

    public class SmartGridLayout
    {
        public SmartGridLayout()
        {
            IsEmpty = true;
            ColSpan = 1;
            RowSpan = 1;
        }

        public int Rows { get; set; }
        public int Cols { get; set; }

        public int IdRows { get; set; }
        public int IdCols { get; set; }

        public int RowSpan { get; set; }
        public int ColSpan { get; set; }

        public bool IsEmpty { get; set; }
    }
}
