/*
 * Plain property bag for an element's border, read and written by XmlSerializer through
 * Oggetto.Bordo.
 */
using System;

namespace PyXmlTranslator
{
    public class Bordo
    {
        public Int32 PYFrom { get; set; }
        public Int32 Spessore { get; set; }
        public Double Opacity { get; set; }
        public Double BorderWidth { get; set; }
        public String ColorHEX { get; set; }
    }
}
