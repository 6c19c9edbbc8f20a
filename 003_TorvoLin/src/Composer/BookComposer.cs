namespace TorvoLin.Composer
{
    using CommonData.StoreElement;
    using FxTool;
    using TorvoLin.MyUserControl;
    using CalroBex;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Markup;
    using System.Windows.Media.Imaging;

    public partial class BookComposer : Window, IDisposable, IComponentConnector, IStyleConnector
    {
        #region DECLARATIONS
        /// <summary>
        /// Holds at most one popup at a time; it is null whenever no popup is open.
        /// </summary>
        private Popup actualPop = null;
        /// <summary>
        /// Generic cover margin; at zero it adds no offset wherever it is applied.
        /// </summary>
        private const double margineCop = 0;
        /// <summary>
        /// Soft-cover height margin; at zero a soft cover gets no extra height.
        /// </summary>
        private const double MCopMorbidaH = 0;
        /// <summary>
        /// Soft-cover width margin; at zero a soft cover gets no extra width.
        /// </summary>
        private const double MCopMorbidaW = 0;
        /// <summary>
        /// Hard-cover height margin; only hard covers have a nonzero margin, so changing this
        /// shifts hard-cover layouts alone.
        /// </summary>
        private const double MCopRigidaH = 1.6;
        /// <summary>
        /// Hard-cover width margin, kept separate from the height margin because the two values
        /// differ (1.8 against 1.6).
        /// </summary>
        private const double MCopRigidaW = 1.8;
        /// <summary>
        /// Book of the open project, from the CalroBex library.
        /// </summary>
        private CalroBex.LibriElement.Libro Libro;
        /// <summary>
        /// Set when the project comes from a PDF import.
        /// </summary>
        private bool PDFImport;
        public bool Nuovo;
        public int FormatoCorrente;
        private bool editoria;
        private bool FotoQuadro;
        private bool showfronteretro;
        private bool obbligotemagraficadesign;
        private bool showinternoesterno;
        private bool calendariosenzadatario;
        private bool calendariosenzadatarioincopertina;
        private bool wizardcalendario;
        private int wizardcalendariodf;
        private int wizardagenda;
        private bool wizardcalendarioscl;
        private bool wizardgriffe;
        private bool calendarioHV;
        private bool calendarioHVN;
        private Manager.Theme TemaLibro;
        /// <summary>
        /// oggetto ContextMenu per gli elementi non locked
        /// </summary>
        private System.Windows.Controls.ContextMenu cmMain;
        /// <summary>
        /// sfondi lock
        /// </summary>
        private bool elementobloccatoFiabaVuoto = false;
        /// <summary>
        /// Memorizza l'ID della categoria d'acquisto cambiata per ultimo nell'oggetto IdentityProduct
        /// </summary>
        private int CatCambioFormato;
        /// <summary>
        /// Memorizza lo stato della variabile booleana nell'oggetto IdentityProduct
        /// </summary>
        private bool ScatolaOrdinabile;
        /// <summary>
        /// Oggetto CalroBex.Decorations per gestire le decorazioni in primo piano delle pagine
        /// </summary>
        public CalroBex.Decorations Decorazioni;

        /// <summary>
        /// Memorizza lo stato di salvataggio di tutte le pagine di un progetto Fiaba
        /// </summary>
        private bool eseguisalvataggiofiaba;
        /// <summary>
        /// Globalmente le pagine libro hanno un raggio di 3mm
        /// </summary>
        private double CornerRadius = 3*72/25.4;
        private int idAggPage;
        /// <summary>
        /// indica che la cornice del modello selezionato in autocomposer prevede un layout
        /// </summary>
        private bool FrameWithLayout;
        /// <summary>
        /// Indica che la cornice del modello selezionato in autocomposer prevede un layout di tipo bianco/nero
        /// </summary>
        private bool FrameBlackAndWhite;
        /// <summary>
        /// Oggetto per la gestione dei testi nelle varie pagine del progetto
        /// </summary>
        public TextTitle TextTitle;
        private bool erroreminiature;
        private bool _AttivataComposizioneAssistita;

        private GarbeRel.ElementManager pManager;
        private FileTransfer.Download.Downloader DecorazioniDownLoader;


        /// <summary>
        /// Starts false and marks that the window is closing.
        /// </summary>
        private bool Exiting = false;
        private bool IsGadgetComposer;

        /// <summary>
        /// Cover wizard and cover composers; each stays null until it is created.
        /// </summary>
        private wizardcopertina wizCopertine;
        private CopertineIENComposer copertineIENComposer;
        private CopertineRicamiComposer copertineRicamiComposer;
        private CopertineRicordiComposer copertineRicordiComposer;
        private ScatoleDesignComposer scatoleDesignComposer;
        private CopertineFoilComposer copertineFoilComposer;

        FotoAction fa;
        bool swapeseguito = false;

        int countNo;

        private bool lockMenuTab = false;
        private PosPrimaPagina pospagina;

        /// <summary>
        /// iTextSharp document for PDF work; it stays null until one is opened.
        /// </summary>
        private iTextSharp.text.Document pdfClient = null;

        private int idPage;

        public bool FaceOffOpen = false;
        private bool NonTornareTabPrincipale = false;

        int coutnre;

        bool caricaOn;
        /// <summary>
        /// Bitmap render of a graphic, kept in a field so it outlives the method that draws it.
        /// </summary>
        RenderTargetBitmap bmpGrafica;
        private int LastSelectedIndex;
        private wizardfaceoff fcc;
        private System.Windows.Controls.ToolTip openToolTip = null;
        private System.Windows.Point startPointFoto;
        private bool fotoIsDown;
        private int NumFotoCalendario;
        private CommonData.GraficaWithImage uiAutoIns;

        private bool usaBordoEsfondo = false;
        private MultiFoto mf;

        /// <summary>
        /// Untyped array, so every read of it needs a cast.
        /// </summary>
        private object[] gfCalendar;
        private int tiposfondo;
        private bool showaccessori;
        /// <summary>
        /// Keeps the starting calendar orientation flag so it can be compared with or restored over
        /// calendarioHV.
        /// </summary>
        private bool calendarioHVOriginale;
        private int offsetfaceoff;
        private bool noRefreshInApplicaSfondo;

        #endregion

        #region COSTRUTTORI
        CalroBex.ServerPrinter.PagineLibro pagesWebCompiler;
        #endregion

        #region BOOKCOMPOSER_LOADED
        FrameworkElement popOpen;
        
        #endregion

    }
}
