/*
 * Maps a format ID to a fallback ID through a fixed static table: an ID found there, such as 9088,
 * returns its pair, 9945, and any other ID comes back unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace CommonData
{
    public class SilverFormatiFallBack
    {
        public static int GetIDFormato(int Formato)
        {
            var el = FormatiFBC.Where(x => x.IDFormato == Formato).FirstOrDefault();

            if (el != null)
                return el.IDFormatoFBC;
            return Formato;
        }

        /// <summary>
        /// If an ID appeared twice, FirstOrDefault would use the first entry.
        /// </summary>
        static List<FormatoFBC> FormatiFBC = new List<FormatoFBC>
            {
                new FormatoFBC(){IDFormato = 9088, IDFormatoFBC = 9945},
                new FormatoFBC(){IDFormato = 8480, IDFormatoFBC = 8479},
            };
    }
    public class FormatoFBC
    {
        public int IDFormato { get; set; }

        public int IDFormatoFBC { get; set; }
    }
}
