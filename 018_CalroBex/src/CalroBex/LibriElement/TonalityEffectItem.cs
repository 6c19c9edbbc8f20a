/*
 * Holds tone settings: a Toned amount (default 0), a Desaturation (default 0.4) and one ARGB
 * colour with defaults A 255, R 236, G 220, B 197. It has no logic; each property reads and writes
 * its backing field.
 */
namespace CalroBex.LibriElement
{
    public class TonalityEffectItem
    {
        private double toned;
        public double Toned { get { return toned; } set { toned = value; } }

        private double desaturation = .4;
        public double Desaturation { get { return desaturation; } set { desaturation = value; } }

        private byte alpha = 255;
        public byte Alpha { get { return alpha; } set { alpha = value; } }

        private byte red = 236;
        public byte Red { get { return red; } set { red = value; } }

        private byte green = 220;
        public byte Green { get { return green; } set { green = value; } }

        private byte blue = 197;
        public byte Blue { get { return blue; } set { blue = value; } }
    }
}
