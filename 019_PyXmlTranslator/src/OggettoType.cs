/*
 * Kinds of page element, stored in Oggetto.Tipo; XmlSerializer writes them by name.
 */
namespace PyXmlTranslator
{
    public enum OggettoType
    {
        Foto,
        Testo,
        ClipArt,
        Background,
        Incisione
    }
}
