/*
 * Integer page geometry and flags, attached to each Pagina and to Prodotto as ModelloPagina and
 * ModelloCopertina; no value is checked or limited here.
 */
namespace PyXmlTranslator
{
    public class Models
    {
        public int DPI { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int WidthMargin { get; set; }
        public int HeightMargin { get; set; }
        public bool UsaOffsetXY { get; set; }
        public int UsaDatiXml { get; set; }
        public int Width_RisvoltoInterno { get; set; }
        public int Height_RisvoltoInterno { get; set; }
    }
}
