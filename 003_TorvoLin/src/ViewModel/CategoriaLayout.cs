/*
 * Pairs a description string with an integer image count for a layout category.
 */
namespace TorvoLin.ViewModel
{
    public class CategoriaLayout
    {
        public string Descrizione { get; set; }
        public int NumeroImmagini { get; set; }
    }
}
