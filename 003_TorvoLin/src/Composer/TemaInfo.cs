/*
 * Plain data holder for a theme: its numeric ID, image URL, title and description.
 */
namespace TorvoLin.Composer
{
    public class TemaInfo
    {
        public int IDTema { get; set; }
        public string ImageUrl { get; set; }
        public string Titolo { get; set; }
        public string Descrizione { get; set; }
    }
}
