using System;

namespace PyXmlTranslator
{
    /// <summary>
    /// The part of the image an item shows, as fractions of the image (0..1).
    /// </summary>
    public class AreaCrop
    {
        public Double X { get; set; }
        public Double Y { get; set; }
        public Double Width { get; set; }
        public Double Height { get; set; }
    }
}
