/*
 * Describes one media file by path, display path and colour profile.
 */
using CommonData;

namespace TorvoLin.Composer
{
    public class FotoElement
    {
        public string FullPath { get; set; }
        public string PathShow { get; set; }
        public string ProfiloColore { get; set; }

        /// <summary>
        /// Anything that Utility.IsImage rejects is treated as a video.
        /// </summary>
        public TipoFileFoto TipologiaFile => Utility.IsImage(FullPath) ? TipoFileFoto.Immagine : TipoFileFoto.Video;
    }
}
