/*
 * Colour choices for background and text, which Generator.getBrush turns into brushes. Trasparente
 * also switches the output to PNG.
 */
namespace PatternGenerator
{
    public enum PatternBrushes
    {
        Bianco = 0,
        Nero = 1,
        Rosso = 2,
        Verde = 3,
        Blu = 4,
        Giallo = 5,
        Arancione = 6,
        Rosa = 7,
        Celeste = 8,
        Lampone = 9,
        Acquamarina = 10,
        Grigio = 11,
        Oro = 12,
        Trasparente = 13,
    }
}
