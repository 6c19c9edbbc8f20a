/*
 * Ordinary interior page. NewPageCloneModels builds a new page carrying a copy of the source
 * page's Modello, with every other property left at its default.
 */
namespace CalroBex.LibriElement
{
    public class Page : PageBase
    {
        public Page()
        {
            this.Tipo = BaseType.Pagina;
        }

        public bool Opzionale { get; set; }

        public static Page NewPageCloneModels(Page origine)
        {
            return new Page { Modello = origine.Modello.Clone() };

        }
    }
}
