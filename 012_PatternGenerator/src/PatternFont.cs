/*
 * Font choices that Generator.getFont maps to system families or embedded font data.
 */
namespace PatternGenerator
{
    public enum PatternFont
    {
        Arial = 0,
        Comics = 1,
        AutorOne = 2,
        Calibri = 3,
        Courier = 4,
        Audiowide = 5,
        SpecialElite = 6,
        RumRaisin = 7,
        Allura = 8,
    }
}
