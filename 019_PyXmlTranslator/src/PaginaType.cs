/*
 * Kinds of page, stored in Pagina.Tipo.
 */
namespace PyXmlTranslator
{
    public enum PaginaType
    {
        Copertina,
        Pagina,
        FaceOff
    }
}
