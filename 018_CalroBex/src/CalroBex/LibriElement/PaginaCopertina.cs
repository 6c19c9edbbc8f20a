/*
 * Base model for cover pages. It is tagged with the PaginaCopertina base type at construction and
 * holds parallel lists of photo paths, keys and areas, plus format, graphic and position.
 */
using System.Collections.Generic;

namespace CalroBex.LibriElement
{
    public class PaginaCopertina : PageBase
    {
        public enum PosType
        {
            Fronte,
            Retro
        };

        public PaginaCopertina()
        {
            Tipo = BaseType.PaginaCopertina;
        }

        /// <summary>
        /// The constructor does not create the three lists, so they stay null until assigned.
        /// </summary>
        public List<string> PathFotos { get; set; }
        public List<string> KeyFotos { get; set; }
        public List<string> RectAreaFotos { get; set; }
        public int IdFormato { get; set; }
        public int IdGrafica { get; set; }
        /// <summary>
        /// Posizione starts at Fronte, the enum's first value, unless a subclass or caller sets it.
        /// </summary>
        public PosType Posizione { get; set; }
    }
}
