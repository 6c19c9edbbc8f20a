/*
 * Extends an accessory with colour and image data; DesGruppo just returns the inherited ToString
 * text, which is the display name followed by the price.
 */
using CommonData;


namespace TorvoLin.Manager
{
    public class AccessorioProfessionaleCompleto : AccessorioProfessionale
    {
        public string DesColore { get; set; }
        public int IDColore { get; set; }
        public FileDownloadInfo Image { get; set; }
        public string DesGruppo
        {
            get
            {
                return this.ToString();
            }
        }

    }
}
