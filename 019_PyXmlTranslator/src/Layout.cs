using System;

namespace PyXmlTranslator
{
    /// <summary>
    /// Position, size and stacking order of an item on its page, in pixels.
    /// </summary>
    public class Layout
    {
        public Int32 Left { get; set; }
        public Int32 Top { get; set; }
        public Int32 Width { get; set; }
        public Int32 Height { get; set; }
        public Int32 ZIndex { get; set; }
    }
}
