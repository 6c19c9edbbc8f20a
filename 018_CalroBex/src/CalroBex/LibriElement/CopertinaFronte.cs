/*
 * Cover page model whose constructor sets its Posizione to Fronte.
 */
namespace CalroBex.LibriElement
{
    public class CopertinaFronte : PaginaCopertina
    {
        public CopertinaFronte()
            : base()
        {
            this.Posizione = PosType.Fronte;
        }
    }
}
