/*
 * Describes one element placed on a page: its kind, layout, crop, rotation, source file or text,
 * and an optional border, filter and shadow. Every member is a public read/write property, so
 * XmlSerializer writes and reads it as part of a Prodotto.
 */
using System;

namespace PyXmlTranslator
{
    public class Oggetto
    {
        private FillType fill;
        public FillType Fill
        {
            get { return fill; }
            set { fill = value; }
        }

        public OggettoType Tipo { get; set; }
        /// <summary>
        /// Crop starts as a new AreaCrop, so it reads non-null unless a caller sets it to null.
        /// </summary>
        private AreaCrop crop = new AreaCrop();
        public AreaCrop Crop
        {
            get { return crop; }
            set { crop = value; }
        }
        public Layout Layout { get; set; }
        public int TipoRotazione { get; set; }
        public int Angle { get; set; }
        public int RotazioneFoto { get; set; }
        public int RotazioneLogica { get; set; }
        public String PathFile { get; set; }
        public String Text { get; set; }
        public String FontFamily { get; set; }
        public String Color { get; set; }
        public Bordo Bordo { get; set; }
        public TFiltro Filtro { get; set; }
        public String MD5 { get; set; }
        public String PathBlendImage { get; set; }
        public String WebEffect { get; set; }
        public Shadow Ombra { get; set; }
        /// <summary>
        /// Opacity never reads as null: an unset or null value becomes 1, so full opacity is the
        /// default; for example, setting null and then reading gives 1, while setting 0.5 reads
        /// back 0.5.
        /// </summary>
        private Double? opacity;
        public Double? Opacity
        {
            get { return opacity.HasValue ? opacity : 1; }
            set { opacity = value.HasValue ? value : 1; }
        }
    }
}
