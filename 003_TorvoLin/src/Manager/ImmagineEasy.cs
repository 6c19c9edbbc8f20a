/*
 * Plain data holders: one for a downloaded image's info, and one for a cover colour id with its
 * image URL and description.
 */
using CommonData;

namespace TorvoLin.Manager
{
    public class ImmagineEasyRet
    {
        public FileDownloadInfo Image;
    }
    public class EasyCopertina
    {
        public int IDColore { get; set; }
        public string ImageUrl { get; set; }
        public string Descrizione { get; set; }
    }
  
  
}
