namespace CalroBex
{
    /// <summary>
    /// Side codes that follow clockwise order from Up (0): Dx 1, Down 2, Sx 3.
    /// </summary>
    public enum PositionsDecors
    {
        None = -1,
        Sx = 3,
        Dx = 1,
        Up = 0,
        Down = 2,
        // Other names for the same positions (the price list gives the number).
        Sopra = Up,
        Sotto = Down
    }
}
