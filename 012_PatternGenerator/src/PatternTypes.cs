/*
 * Layout choices that Generator.CreaPattern dispatches to its renderers.
 */
namespace PatternGenerator
{
    public enum PatternTypes
    {
        Linea = 0,
        Space = 1,
        Onda = 2,
        Rombi = 3,
        Circle = 4,
        Diagonale = 5,
        DiagonaleFunny = 6,
    }
}
