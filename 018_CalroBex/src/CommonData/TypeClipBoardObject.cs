/*
 * Kinds of clipboard object. None is 3, so the default value is HaltoElement.
 */
namespace CommonData
{
    public enum TypeClipBoardObject
    {
        HaltoElement,
        PageXaml,
        Oggetto,
        None
    }
}
