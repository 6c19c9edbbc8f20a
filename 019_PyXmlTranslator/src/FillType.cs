/*
 * Choices for how an element's content fills its area, stored in Oggetto.Fill.
 */
namespace PyXmlTranslator
{
    public enum FillType
    {
        Stretch = 0,
        Uniform = 1,
        UniformToFill = 2
    }
}
