/*
 * Shared enumerations for images, cores, send modes, covers, component kinds, data rectangles,
 * sync file types, formats, inserts, file categories, face-offs, friends books, accessories, page
 * dividers, barcode positions, sources, order origins, store sections, views, composers and
 * download kinds. Many members are aliases that hold an earlier member's value. Parsing different
 * spellings therefore gives the same number, while turning a shared value into text may return any
 * of its names. Where numbers matter, such as defaults and gaps, the comments below give them.
 */
using System;


namespace CommonData
{

    /// <summary>
    /// Because of the Flags attribute, values read as bit sets. All (7) is Jpg | Png | Tif, Gif (3)
    /// has the same bits as Jpg | Png, and Bmp is 0, the empty set.
    /// </summary>
    [Flags]
	public enum ImagesType
	{
		Bmp =		0,
		Jpg =		1,
		Png = 2,
		Gif = 3,
        Tif = 4,
        All =		7,
        // Masks the photo browser is opened with: every image kind.
        ImagesTEST = All,
        Main = All,
        Prints = All
	}

	public enum tagTipoNucleo
	{
		Cartoncino		 =	0,
		Fotografico		 =	1
	}

	public enum tagTipoInvio
	{
		Normale			=	20,
		Croppato		=	21,
		InvioPerPubblicazione	=	1,
		/// <summary>
		/// Values are explicit and out of order. InvioPerOrdine is 0 and so the default,
		/// InvioPerPubblicazione is 1, and the rest run 20 to 27 and 31 to 33.
		/// </summary>
		InvioPerOrdine =0,
        Rapporto=22,
        Automatico = 23,
        Crop = 24,
        LabApp = 25,
        LabCorso = 26,
        LabNegozio = 27,
        /// <summary>
        /// Nessuno and Ordine both hold InvioPerOrdine's 0, and Pubblicazione holds
        /// InvioPerPubblicazione's 1.
        /// </summary>
        Nessuno = InvioPerOrdine,
        Ordine = InvioPerOrdine,
        Pubblicazione = InvioPerPubblicazione,
        Rettangolo = 31,
        Secondaria = 32,
        SoloFoto = 33
	}

	public enum CopertinaTypes
	{
		Intera,
        SoloFronte,
		Alette,
        Rivista,
        Nessuna,
        /// <summary>
        /// Nessuna is 4. Azzurra, LibroSenzaCopertina, NoCopertina, Unica and No_Copertina all
        /// share that value. conDorso (6), Fustella (7) and SoloApertura (10) are explicit, and 5,
        /// 8 and 9 have no name.
        /// </summary>
        Azzurra = Nessuna,
        conDorso = 6,
        Fustella = 7,
        LibroSenzaCopertina = Nessuna,
        NoCopertina = Nessuna,
        SoloApertura = 10,
        Unica = Nessuna,
        // Same name, other spelling.
        No_Copertina = NoCopertina
	}

	public enum tagTipoCopertina
	{
		tcNessuna =	0,
		tcCartoncino =	1,
		tcFotografica =	2,
		/// <summary>
		/// Default is 3, after the three tc values, and not 0.
		/// </summary>
		Default = 3
	}

	public enum tagTipologiaComponente
	{
		/// <summary>
		/// ttCopertinaNONStampataSubito is 1 and ttCopertinaStampataSubito is 4, so the two cover
		/// values are not adjacent.
		/// </summary>
		ttNucleo =               0,
		ttCopertinaNONStampataSubito = 1,
		ttLibro =                2,
		ttMulticopia =           3,
		ttCopertinaStampataSubito =	4
	}

	public enum TipoDataRect
	{
		None,
		Logo,
		Testo,
        Barcode
	}

	public enum SyncFileType
	{
		/// <summary>
		/// ftUnspecified through ftLayout are 0 to 8, the same numbers as the tagFileType members
		/// in the same order. A numeric cast between the two types maps ftImage to Image, and so
		/// on.
		/// </summary>
		ftUnspecified,
        ftImage,
        ftFlash,
        ftHTML,
        ftSysLayout,
        ftGrafica,
        ftMaschera,
        ftPdf,
        ftLayout,
        ftMiniature =9,
        ftFiaba =10,
        /// <summary>
        /// ftGraficaEncrypt (-299), ftDesign (-300) and ftListino (-100) are negative and sit apart
        /// from the positive values, which run from 0 to 37.
        /// </summary>
        ftGraficaEncrypt = -299,
        ftDesign= -300,
        ftListino= -100,
        Address = 11,
        album = 12,
        Altro = 13,
        CommonDate = 14,
        ComuniItalia = 15,
        /// <summary>
        /// DownloadDesign, Fiaba, Layout and Listino are aliases of ftDesign, ftFiaba, ftLayout and
        /// ftListino. The explicit numbers skip 16, 17, 26 and 28.
        /// </summary>
        DownloadDesign = ftDesign,
        Fiaba = ftFiaba,
        Files = 18,
        GraficaPreview = 19,
        GraficaTop = 20,
        Grafiche = 21,
        GraficheElement = 22,
        Graphic = 23,
        HttpResorce = 24,
        image = 25,
        Layout = ftLayout,
        LibraryFrame = 27,
        Listino = ftListino,
        ListinoGrafiche = 29,
        LocalFile = 30,
        LocalFileMask = 31,
        PngTrasparenza = 32,
        Redresso = 33,
        Sfondi = 34,
        StoreImage = 35,
        TipoImageObject = 36,
        Url = 37
	}

	public enum TipoFormato
	{
        Gadget,
		Foto,
		Libro,
		Ibrido,
		/// <summary>
		/// Gadget to Accessorio take 0 to 4. Altro shares Ibrido's 3, and the explicit values
		/// resume at 6, so 5 has no name.
		/// </summary>
		Accessorio = 4,
		// The kind OrdiniUploadManager sends with its photos and _infogenerali.xml is the one Ordine.FormatoType gives every composer but Silver.
		Altro = Ibrido,
		Calendario = 6,
		Easyprint = 7,
		FormatBreveLong = 8,
		Fotoquadro = 9,
		Generico = 10,
		Lab_Mobilis = 11,
		LibroFisico = 12,
		LIBROFOTORACCONTO = 13,
		Mensile = 14,
		Pack = 15,
		PageBook = 16,
		Pdf = 17,
		Polaroid = 18,
		Print = 19,
		Rivista = 20,
		Salvadanaio = 21,
		Stampa = 22,
		Standard = 23,
		Wall = 24,
		Fotolibro = 25,
		// Another name for the same kind (the price list gives the number).
		Book = Libro
	}

	public enum TipoInserto
	{
		Nessuno,
		Tasto,
		TastoPromo,
		// The names the composer, the insert converters and the cart test for the price list's Nessuno.
		FALSE = Nessuno,
		NONE = Nessuno,
		NonPresente = Nessuno
	}

	public enum Tipologia
	{
		Stampe,
		Edizioni
	}

	public enum TipoFile
	{
		/// <summary>
		/// Values are multiples of ten, from Immagine at 10 to PrintingDirectorFavoriteOrder at
		/// 220. No member is 0, so the type's default value matches no name.
		/// </summary>
		Immagine      = 10,
		Libro         = 20,
		MiniatureVetrina= 30,
		Miniature       = 40,
		Copertina       = 50,
		CopertinaAnteriore = 60,
		PDF				  = 70,
		Font              = 80,
		Grafica           = 90,
		PreFlight         = 100,
		Adobe = 110,
		CopertinaLibro = 120,
		FacebookImage = 130,
		Foto = 140,
		GraficaLibro = 150,
		HeadingFonts = 160,
		InstagramImage = 170,
		License = 180,
		OriginalFile = 190,
		Photo = 200,
		PrintingDirectorConfirmationTemplate = 210,
		PrintingDirectorFavoriteOrder = 220
	}

    public enum TipoImmagineCopertina
    {
        //download grafica vetrina
        Vetrina,
        //download grafica dettagli
        Dettagli,
        //download grazica befre
        Originale
    }

	public enum TipoFaceOff
	{
        /// <summary>
        /// Nessuno to Standard take 0 to 5. No, No_FaceOff, None, NonPresente, NoPers and NO all
        /// hold 0. FaceOffPro and Pro hold Professionale's 3, and FaceOffGriffe holds Griffe's 4.
        /// </summary>
        Nessuno,
        Amatoriale,
        Fotografico,
        Professionale,
        Griffe,
        Standard,
        Animato_Sfoliato = 6,
        FaceOffGriffe = Griffe,
        FaceOffPro = Professionale,
        FaceOffSingolo = 9,
        Gadget = 10,
        GiftBox = 11,
        No = Nessuno,
        No_FaceOff = Nessuno,
        No_FaceOffPro = 14,
        None = Nessuno,
        NonPresente = Nessuno,
        NoPers = Nessuno,
        PagineIniziali = 18,
        Pro = Professionale,
        SplitBook = 20,
        Supporto = 21,
        Wizard = 22,
        // Same name, other spelling.
        NO = No
	}

	public enum TipoFriends
	{
        /// <summary>
        /// Only four distinct values exist, 0 to 3. Every later name maps onto Amatoriale,
        /// Prof30x30 or Prof30x40.
        /// </summary>
        Nessuno,
        Amatoriale,
        Prof30x30,
        Prof30x40,
        // The names the friends' box and the Friends' Books pickers test for the kinds the price list sets.
        Free = Amatoriale,
        Friend = Amatoriale,
        FriendProfessional30x30 = Prof30x30,
        FriendProfessional30x40 = Prof30x40,
        FriendsBook3030Pro = Prof30x30,
        FriendsBook3040Pro = Prof30x40,
        FriendsBookPocket = Amatoriale,
        Prof20 = Prof30x30,
        Prof25 = Prof30x40,
        Professionale30x30 = Prof30x30,
        Professionale30x40 = Prof30x40
	}

	public enum TipoFileFoto
	{
		/// <summary>
		/// Only two values exist, 0 and 1.
		/// </summary>
		Foto = 0,
		Altro = 1,
		// A photo or loaded file is an image (Immagine) or not (Altro, Video); the Lo creiamo noi composer and its view test Foto and File.
		File = Altro,
		Immagine = Foto,
		Video = Altro
	}

	public enum IHasAccessori
	{
		/// <summary>
		/// NoSet is 0 and so the value of an unset field; None is 1, not 0.
		/// </summary>
		NoSet = 0,
		None = 1,
		Used = 2
    }

    public enum IDivisorePagine
    {
        /// <summary>
        /// Values run from 0 to 63, and 36 is the only number with no name. NoLinea shares No's 0.
        /// </summary>
        No = 0,
        Linea = 1,
        Normale = 2,
        LineaOrizzontale = 3,
        Spirale = 4,
        Dorso = 5,
        _2892 = 6,
        Automatico = 7,
        BrevettoPhone = 8,
        Buffer = 9,
        Cofanetto = 10,
        Contiguo = 11,
        CopertineStampaUnica = 12,
        Destra = 13,
        Dispari2Dispari_2_3 = 14,
        Dispari2Dispari_2_3_capovolti = 15,
        Dispari2Dispari_2_3_uniti_capovolti = 16,
        DivisorePagina = 17,
        Doppia = 18,
        DoppiaCopertina = 19,
        DueAlbumInUno = 20,
        DueFogliPerFoglio = 21,
        DynamicLeft = 22,
        DynamicRight = 23,
        Eight = 24,
        Fixed = 25,
        Fotoproc = 26,
        Fronte = 27,
        FronteRetro = 28,
        MargineInterno = 29,
        Media = 30,
        MediaGrande = 31,
        NastroColorato = 32,
        Nessuno = 33,
        NoDivisore = 34,
        NoDivisorePagine = 35,
        NoLinea = No,
        NoNoNo = 37,
        OrderBook = 38,
        OrderGallery = 39,
        PaginaDoppiaDellaPiegaLinea = 40,
        PaginaSingola = 41,
        PaginaSingolaTagliata = 42,
        Personalizzato = 43,
        PhotoBook = 44,
        PrimaPagina = 45,
        QueryRetro = 46,
        Retro = 47,
        Rilegatura = 48,
        SI = 49,
        Singola = 50,
        SingolaConIndex = 51,
        SingolaPagina = 52,
        Sinistra = 53,
        Six = 54,
        Statico = 55,
        TagliaPagine = 56,
        ToePrimaPagina = 57,
        ToePrimaUltimaPagina = 58,
        Trasparente = 59,
        Twelve = 60,
        UnFoglio = 61,
        Verticale = 62,
        VerticalePiatto = 63
    }

    public enum CodBarrePos
    {
        Vicino = 0,
        FotograficaA5 = 1,
        FotograficaA4 = 2
    }

    public enum Provenienza
    {
        LocalDisk = 0,
        Facebook = 1
    }

    /// <summary>
    /// Values are explicit from 0 to 25, and 14 has no name. LoCreiamoNoi shares CopertinaValigia's
    /// 8.
    /// </summary>
    public enum ProvenienzaOrdine
    {
        Store = 0,
        Carrello = 1,
        CarrelloPocket = 2,
        LoCreamoNoiComposer = 3,
        Sequenziatore = 4,
        Composer = 5,
        ItuoiLibri = 6,
        Art = 7,
        CopertinaValigia = 8,
        CopertineDaCarrello = 9,
        Fotoquadro = 10,
        FromPocket = 11,
        FromPreview = 12,
        Libro = 13,
        LoCreiamoNoi = CopertinaValigia,
        Modelli = 15,
        Negozio = 16,
        NonSpecificato = 17,
        NuovoOrdine = 18,
        Ordine = 19,
        Pocket = 20,
        QuadernoMagicoIndividuale = 21,
        Scatola = 22,
        SelectionJob = 23,
        Standard = 24,
        WanadooAlbumCopertinaIEN = 25,
        // The Lo creiamo noi composer's cover and box choosers are laid over it (H5Main.ShowSceltaCopertine/Scatole)
        // and hidden again on confirm or back (SceltaCopertine's CopertinaValigia branches).
        WanadooAlbumScatola = CopertinaValigia
    }

    public enum StoreEnum
    {
        Tipografia = 0,
        Fotolibri = 1,
        Stampe = 2,
        Calendari = 3,
        Gadget = 4,
        Disney = 5,
        HelloKitty = 6,
        Offerte = 7,
        /// <summary>
        /// None is 8, not 0, so the default value is Tipografia.
        /// </summary>
        None = 8
    }

    public enum StoreVisualization
    {
        Thumb = 0,
        Details = 1,
        /// <summary>
        /// Default refers to Libro before Libro is declared, which C# allows. Default, Lista and
        /// Prodotti all hold 6, and Miniature holds Fotolibro's 5. The numbers 2, 7 and 8 have no
        /// name.
        /// </summary>
        Default = Libro,
        Formati = 3,
        Foto = 4,
        Fotolibro = 5,
        Libro = 6,
        Lista = Libro,
        Miniature = Fotolibro,
        MutipleFormat = 9,
        Prodotti = Libro,
        // The pack pages (StorePack) open their lists as StoreIncartha opens the same entries (Lista): plain lists of products.
        Singole = Libro
    }

    public enum TipoComposer
    {
        /// <summary>
        /// Silver is 0. EasyComposer, Editoria, FotoLibro, NessunComposer, Nessuno, None, Normale,
        /// NoScatola, x1 and NONE all hold that value, so each of them parses to 0.
        /// </summary>
        Silver = 0,
        SwEsterno = 1,
        FacciamoNoi = 2,
        // The store picks, the related products' "Crea ora" and the cover picker name the program's
        // own composer (Silver), the one CreaNuovoOrdine and ModificaLibro open; the "Lo creiamo noi"
        // picks name the flow ModificaLibro opens LoCreiamoNoiComposer for.
        CreamoNoi = FlussoCopertina,
        CreatoPerTe = FlussoCopertina,
        Donna = 5,
        EasyComposer = Silver,
        Editoria = EasyComposer,
        FlussoCircolare = 8,
        FlussoCopertina = 9,
        FotoLibro = EasyComposer,
        NessunComposer = EasyComposer,
        Nessuno = EasyComposer,
        None = EasyComposer,
        Normale = EasyComposer,
        NoScatola = EasyComposer,
        NUOVO = 16,
        ScatolaComposer = 17,
        x1 = EasyComposer,
        // Same name, other spelling.
        NONE = None
    }

    public enum TipoFileDownload
    {
        /// <summary>
        /// Thirty-two members numbered 0 to 31 in order, with no aliases.
        /// </summary>
        TabellaSync = 0,
        TabellaFoto = 1,
        Locale = 2,
        AGraficheDownload = 3,
        Asincrono = 4,
        Default = 5,
        DownloadFotoOrdine = 6,
        File = 7,
        Files = 8,
        FileText = 9,
        Foto = 10,
        Grafiche = 11,
        GraficheInterne = 12,
        GrafichePreview = 13,
        Grande = 14,
        ImagesGrafiche = 15,
        LowRes = 16,
        Master = 17,
        Miniatura = 18,
        None = 19,
        Normale = 20,
        Online = 21,
        Original = 22,
        Originale = 23,
        PackageLocale = 24,
        PrintableFile = 25,
        RemoteFile = 26,
        Renders = 27,
        Server = 28,
        ServerData = 29,
        Thumb = 30,
        WWW = 31
    }
  
}
