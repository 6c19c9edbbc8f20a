/*
 * Plain data holder pairing a filter name with a downloadable image.
 */
namespace TorvoLin.ViewModel
{
    public class Filtro
    {
        public string Nome { get; set; }
        public CommonData.FileDownloadInfo Image { get; set; }
        public Filtro()
        {
        }
    }
}
