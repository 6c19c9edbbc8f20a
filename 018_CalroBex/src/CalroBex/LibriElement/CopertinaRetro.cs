/*
 * Cover page subtype that adds logo path, logo key and logo position id to the shared cover page
 * data.
 */
namespace CalroBex.LibriElement
{
    public class CopertinaRetro : PaginaCopertina
    {
        public CopertinaRetro()
        {
            this.Posizione = PosType.Fronte;
        }

        public string PathLogo { get; set; }
        public string KeyLogo { get; set; }

        public int IDPosLogo { get; set; }
    }
}
