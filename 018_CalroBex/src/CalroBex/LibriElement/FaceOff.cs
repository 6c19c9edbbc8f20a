/*
 * Data holder for a face-off page. The constructor tags it with the FaceOff base type. The
 * properties carry photo and logo references, three text lines, two names with initials, numeric
 * ids for format, graphics, font and colour, two flags, and a style from the nested enum. It has
 * no behaviour beyond that tag.
 */
namespace CalroBex.LibriElement
{
    public class FaceOff : PageBase
    {
        /// <summary>
        /// Stile della pagina Face Off
        /// </summary>
        public enum StyleType
        {
            /// <summary>
            /// None is the enum's zero value, so a new FaceOff reports FaceoffStyle None until one
            /// is assigned.
            /// </summary>
            None,
            Classico,
            PrimaDedica,
            Griffe,
            DesignEffect,
            Destro_Sfoliato,
            FaceoffPrimaDedica,
            JalreTix,
            Personalizzato,
            Sticker,
            Unico,
            Wt_Guanciale
        };

        /// <summary>
        /// Tipo lets code that holds a PageBase tell this page kind from the others.
        /// </summary>
        public FaceOff()
        {
            Tipo = BaseType.FaceOff;
        }
                
        public string PathFoto { get; set; }
        public string KeyFoto { get; set; }
        public string PathLogo { get; set; }
        public string KeyLogo { get; set; }
        /// <summary>
        /// The photo area is kept as a string, not a rectangle, so readers must parse it
        /// themselves.
        /// </summary>
        public string RectAreaFoto { get; set; }
        public string Riga1 { get; set; }
        public string Riga2 { get; set; }
        public string Riga3 { get; set; }
        public int IdFormato { get; set; }
        public int IdGrafica { get; set; }
        public int IdGraficaDedica { get; set; }
        public int IDPosLogo { get; set; }
        public int IdFont { get; set; }
        public bool Professional { get; set; }
        public bool AbilitaDedica { get; set; }
        public StyleType FaceoffStyle { get; set; }
        public string Nome1 { get; set; }
        public string Nome2 { get; set; }

        public string Iniziali1 { get; set; }
        public string Iniziali2 { get; set; }

        public int IdColoreIniziale { get; set; }
    }
}
