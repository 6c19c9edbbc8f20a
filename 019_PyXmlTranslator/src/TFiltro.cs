/*
 * Filter settings for an element, holding a single integer FiltroInvert.
 */
using System;

namespace PyXmlTranslator
{
    public class TFiltro
    {
        public TFiltro() { }
        public Int32 FiltroInvert { get; set; }
    }
}
