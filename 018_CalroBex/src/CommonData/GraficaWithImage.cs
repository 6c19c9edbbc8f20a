namespace CommonData
{
    /// <summary>
    /// A graphic of the graphics price list with the files it is made of (the graphic itself,
    /// its masks and its layout) and the flags the catalogue shows it with.
    /// </summary>
    public class GraficaWithImage : Grafica
    {
        public string Categoria { get; set; }
        public int IDFormato { get; set; }
        /// <summary>Width in centimetres.</summary>
        public int WidthCM { get; set; }

        public FileDownloadInfo GraficaInfo { get; set; }
        public FileDownloadInfo MascheraInfo { get; set; }
        public FileDownloadInfo Maschera2Info { get; set; }
        public FileDownloadInfo LayoutInfo { get; set; }
        public bool HasLayout { get; set; }
        public string TextLayout { get; set; }

        public bool IsEncrypt { get; set; }
        public bool IsTendenza { get; set; }
        public bool IsTopTen { get; set; }
        public bool Novita { get; set; }
        public bool MustZoomPreview { get; set; }

        /// <summary>Local path of the graphic's file; "" when it has none.</summary>
        public string GraficaSilverPath
        {
            get { return GraficaInfo == null || string.IsNullOrEmpty(GraficaInfo.NomeFile) ? "" : SynkFilePaths.GetPath(GraficaInfo); }
        }

        /// <summary>Local path of the mask's file; "" when it has none.</summary>
        public string MascheraSilverPath
        {
            get { return MascheraInfo == null || string.IsNullOrEmpty(MascheraInfo.NomeFile) ? "" : SynkFilePaths.GetPath(MascheraInfo); }
        }
    }
}
