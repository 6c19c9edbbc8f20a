/*
 * Shadow settings for an element's Ombra: size, blur, radius, opacity, hex color and PYFrom.
 */
using System;

namespace PyXmlTranslator
{
    public class Shadow
    {
        public Int32 PYFrom { get; set; }
        public Double Size { get; set; }
        public Double Blur { get; set; }
        public Double Radius { get; set; }
        public Double Opacity { get; set; }
        public String ColorHex { get; set; }
    }
}
