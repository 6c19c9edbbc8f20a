/*
 * Shared 96 DPI value, the resolution that BookFormats' centimetre-to-pixel factor of 96 / 2.54
 * also assumes.
 */
namespace CommonData
{
    public static class Resolution
    {
        public static readonly double DPI = 96;
    }
}
