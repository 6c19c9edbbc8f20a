using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace GarbeRel
{
    /// <summary>
    /// Thread Type per contenuto
    /// </summary>
    public enum LockType
    {
        /// <summary>
        /// Nessun thread
        /// </summary>
        None = 0,

        /// <summary>
        /// Thread Interno
        /// </summary>
        Inner = 1,

        /// <summary>
        /// Thread esterno
        /// </summary>
        Outer = 3
    }

    /// <summary>
    /// Tipo Cornice
    /// </summary>
    public enum CorniciType
    {

        /// <summary>
        /// Niente Cornice
        /// </summary>
        None = 0,

        /// <summary>
        /// Cornice esterna
        /// </summary>
        Outer = 1,

        /// <summary>
        /// Cornice Interna
        /// </summary>
        Inner = 3,

        /// <summary>
        /// Cornice Doppia
        /// </summary>
        Double = 5
    }

    /// <summary>
    /// Indicatore per la Rilevazione del Taglio della Foto
    /// </summary>
    public enum TypeTaglio
    {

        /// <summary>
        /// Values 0, 1 and 3 give an order from no cut to a certain cut.
        /// </summary>
        None = 0,     // indefinita
        Probabile = 1, // Indica se dovrebbe essere tagliata
        Sicuro = 3 // Indica sicuramente tagliata
    }

    /// <summary>
    /// Tipi di ZentazoElement
    /// </summary>
    public enum ZentazoElementType
    {
        /// <summary>
        /// The values are kept apart so each kind can be told by number; the trailing comments show
        /// some of them in binary.
        /// </summary>
        Foto = 1,       //    0001, 
        Text = 3,       //    0011, 
        FotoText = 4,       //    0100,
        PDF = 5,       //    0101,
        Datario = 7,       //    0111, 

        TextInfo =9,
        TextPathInfo = 17,
        TextPathDorso = 19,//    010011, 
        WeekElement = 21,
        NoteElement = 23,
        TextPathTitle= 25
    }

    public enum ZentazoElementHAlign { Centro, Sinistra, Destra, None }
    public enum ZentazoElementVAlign { Centro, Alto, Basso, None }

    public enum DragInfoType { None, Foto = 1, FotoMagic = 3 }

    /// <summary>
    /// This is the order the undo switch handles kinds in; values are implicit, so reordering
    /// changes any number stored elsewhere.
    /// </summary>
    public enum ActionType { Delete, Move, Resize, Insert, Rotation }

    public enum IActionExecute { Selected, FotoAdd, TextAdd, Delete, TextDoubleClick }

    public enum ITipoEffetto { Viraggi , Speciali , All }

    public enum TipoNotazione{ Estesa , Breve , Minima }

    public enum Active { On, Off }

    public enum TipiComposizione { Smart=0, Classica=1, Auto=2, None=3}

    public enum ElementAlign
    {
        Sinistra,
        Destra,
        Basso,
        Alto,
        CentroVericale,
        CentroOrizzontale,
        Centro,
        CentroSinistra,
        CentroDestra
    }
}
