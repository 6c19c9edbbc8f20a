/*
 * Gathers the inputs of an order: page size, photo quality and counts, ids and descriptions for
 * the cover, case and frame, the pockets and the payment. It also offers two checks based on those
 * inputs.
 */
namespace CalroBex.StoreElement
{ 
    public class InfoLoCreamoNoi
    {
        private int mediaFotoMaxPagina = 4;
        private int mediaFotoMinPagina = 2;
        /// <summary>
        /// Fixed at 0.80 with no property to change it; VerificaNumeroFotoPaginaIntera uses it as
        /// the threshold.
        /// </summary>
        private double PercentFotoPaginaIntera = 0.80;

        public int QualityFoto { get; set; }
        public double WidthPage { get; set; }
        public double HeightPage { get; set; }
        public int NumeroTotalePagine { get; set; }
        public int MediaFotoMaxPagina
        {
            get { return mediaFotoMaxPagina; }
            set { mediaFotoMaxPagina = value; }
        }
        public int MediaFotoMinPagina
        {
            get { return mediaFotoMinPagina; }
            set { mediaFotoMinPagina = value; }
        }
        public int NumeroMinFoto { get; set; }
        public int NumeroMaxFoto { get; set; }
        public int IDCopertina { get; set; }
        public int IDColoreCopertina { get; set; }
        public int IDValigia { get; set; }
        public int IDColoreValigia { get; set; }
        public int IDCornice { get; set; }
        public int IDColoreCornice { get; set; }
        public LibriElement.Pockets Pockets { get; set; }         
        public int IDTema { get; set; }
        public string DesTema { get; set; }
        public string DesCopertina { get; set; }
        public string DesCornice { get; set; }
        public string DesValigia { get; set; }
        public string DesColoreCopertina { get; set; }
        public string DesColoreValigia { get; set; }
        public string DesColoreCornice { get; set; }
        public Pagamento Pagamento { get; set; }
        public string TitoloCopertina { get; set; }
        

        public bool HasCopertinaPersonalizzata { get; set; }  

        public double CalculateMinMegaPixel()
        {
            // Splits page width and height by MediaFotoMaxPagina, converts each side to pixels at
            // QualityFoto per inch (÷ 2.54), and multiplies. For a 30 × 20 page, 4 photos and
            // quality 300, that is 885.8 × 590.6 ≈ 523,124. The value is a pixel count.
            return (WidthPage / MediaFotoMaxPagina * QualityFoto / 2.54) * (HeightPage / MediaFotoMaxPagina * QualityFoto / 2.54);
        }

        public bool VerificaNumeroFotoPaginaIntera(int numfoto)
        {
            // Passes when photos per page are at most 0.8. With 40 pages, 32 photos pass and 33
            // fail. With 0 pages, the double division gives Infinity or NaN, and both fail.
            return (numfoto / (double)NumeroTotalePagine) <= PercentFotoPaginaIntera;            
        }


    }
    
}
