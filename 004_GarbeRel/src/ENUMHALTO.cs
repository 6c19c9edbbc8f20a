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
        TextPathTitle= 25,
        // Other names the callers use for the kinds above.
        Image = Foto,
        image = Foto,
        IMMAGINE = Foto,
        Immagine = Foto,
        foto = Foto,
        Photo = Foto,
        PhotoElement = Foto,
        ImageElement = Foto,
        Testo = Text,
        text = Text,
        TextElement = Text,
        testodorso = TextPathDorso,
        DorsoText = TextPathDorso,
        testotitolo = TextPathTitle,
        TextTitle = TextPathTitle,
        Agenda = WeekElement,
        NOT = NoteElement,
        // Further kinds the callers name. A name 003 creates elements under is an alias of the kind
        // 004 handles; the others keep a value of their own.
        TextPathInferiore = 27,
        TextPathGiustifica = 29,
        TextPathFronte = 31,
        TextPath7 = 33,
        PDFSoloColore = 35,
        Adesivo = 37,
        CasellaTesto = Text,
        Contenidore = 41,
        Empty = 43,
        FotoCorrente = Foto,
        FotoMask = Foto,
        FotoVista = Foto,
        FrameUtili = 51,
        FullImage = Foto,
        HaltoFreeImageHalto = Foto,
        HaltoShapeImage = Foto,
        HaltoTextSagoma = TextPathTitle,
        ImageBackGround = Foto,
        MultiFoto = 63,
        Ombreggiatura = 65,
        PageNotes = NoteElement,
        PagePhoto = Foto,
        PathGeometry = TextPathTitle,
        PhotoUgc = Foto,
        Print = 75,
        RichText = Text,
        SegnaPosto = Foto,
        Segnaposto = Foto,
        TestoPath = TextPathInfo,
        TextPath = TextPathDorso,
        UserText = Text,
        WE_FACEOFF = 91,
        WE_PAGINA = 93,
        ZentazoEllisse = 95,
        ZentazoLinea = 97,
        ZentazoLogo = 99,
        ZentazoLogoTesto = 101,
        ZentazoRettangolo = 103,
        ZentazoTesto = 105,
        htAnniversari = 107,
        htDate = 109,
        htPhoto = Foto
    }

    public enum ZentazoElementHAlign { Centro, Sinistra, Destra, None, Center = Centro, Left = Sinistra, Right = Destra }
    public enum ZentazoElementVAlign { Centro, Alto, Basso, None, Center = Centro, Top = Alto, Bottom = Basso }

    public enum DragInfoType { None, Foto = 1, Album = 2, FotoMagic = 3 }

    /// <summary>
    /// This is the order the undo switch handles kinds in; values are implicit, so reordering
    /// changes any number stored elsewhere.
    /// </summary>
    public enum ActionType { Delete, Move, Resize, Insert, Rotation }

    public enum IActionExecute { Selected, FotoAdd, TextAdd, Delete, TextDoubleClick, TextStyle = TextDoubleClick }

#if false // ITipoEffetto is built once, in EffectLibrary beside EffectViewItem (whose Family it types), with the same members and values plus Correzione_Immagini, Grafici, Tutti.
    public enum ITipoEffetto { Viraggi , Speciali , All }
#endif

    // Anno is the desk calendar's name for Minima: its date block string asks for notation 2.
    public enum TipoNotazione{ Estesa , Breve , Minima , Anno = Minima }

    public enum Active { On, Off, Normal, Preview }

    // Callers' names for the same composition: the wizard's "Classica" button (Automatica), the
    // composer's switch (Classico) and the end of an automatic run (Default) mean Classica; the
    // wizard's "Automatica" button (EasyComposer) means Auto; LibroSingolo is Smart, the only
    // composition that sets a background brush.
    public enum TipiComposizione { Smart=0, Classica=1, Auto=2, None=3,
        Automatica=Classica, BoxToPath=5, CalendarioClassico=6, Catalogo=7, Classico=Classica, CompFinale=9, Compatta=10, Composer=11, Default=Classica, EasyComposer=Auto, Faceoff=14, FotoDiCopertina=15, HeroesFotoAction=16, Layout=17, Libera=18, Libero=19, Libro=20, LibroFotografico=21, LibroPag=22, LibroSingolo=Smart, NormaleAuto=24, Personalizzata=25, Pocket=26, PrintAPage=27, QuadroPag=28, SinglePage=29, SingolaDoppiaMulti=30, SlidingBoxPag=31, Standard=32, Tema=33, Utente=34, WEB=35, YesFull=36, YesLite=37 }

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
