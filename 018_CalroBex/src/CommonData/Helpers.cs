using System;


namespace CommonData
{

    /// <summary>
    /// Values are sequential, not bit flags, so Jpg|Png equals Gif, and All (7) covers more than
    /// the listed types.
    /// </summary>
    [Flags]
	public enum ImagesType
	{
		Bmp =		0,
		Jpg =		1,
		Png = 2,
		Gif = 3,
        Tif = 4,
        All =		7
	}

	public enum tagTipoNucleo
	{
		Cartoncino		 =	0,
		Fotografico		 =	1
	}

	/// <summary>
	/// The values are not in declaration order; they are probably codes exchanged externally, so
	/// keep them fixed.
	/// </summary>
	public enum tagTipoInvio
	{
		Normale			=	20,
		Croppato		=	21,
		InvioPerPubblicazione	=	1,
		InvioPerOrdine =0,
        Rapporto=22
	}

	public enum CopertinaTypes
	{
		Intera,
        SoloFronte,
		Alette,
        Rivista,
        Nessuna
	}

	public enum tagTipoCopertina
	{
		tcNessuna =	0,
		tcCartoncino =	1,
		tcFotografica =	2
	}

	public enum tagTipologiaComponente
	{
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
        /// Negative values mark special file kinds apart from the ordinary sequential ones.
        /// </summary>
        ftGraficaEncrypt = -299,
        ftDesign= -300,
        ftListino= -100
	}

	public enum TipoFormato
	{
        Gadget,
		Foto,
		Libro,
		Ibrido
	}

	public enum TipoInserto
	{
		Nessuno,
		Tasto,
		TastoPromo
	}

	public enum Tipologia
	{
		Stampe,
		Edizioni
	}

	public enum TipoFile
	{
		Immagine      = 10,
		Libro         = 20,
		MiniatureVetrina= 30,
		Miniature       = 40,
		Copertina       = 50,
		CopertinaAnteriore = 60,
		PDF				  = 70,
		Font              = 80,
		Grafica           = 90,
		PreFlight         = 100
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
        Nessuno,
        Amatoriale,
        Fotografico,
        Professionale,
        Griffe,
        Standard
	}

	public enum TipoFriends
	{
        Nessuno,
        Amatoriale,
        Prof30x30,
        Prof30x40
	}

	public enum TipoFileFoto
	{
		Foto = 0,
		Altro = 1
	}

	public enum IHasAccessori
	{
		NoSet = 0,
		None = 1,
		Used = 2
    }

    public enum IDivisorePagine
    {
        No = 0,
        Linea = 1,
        Normale = 2,
        LineaOrizzontale = 3,
        Spirale = 4,
        Dorso = 5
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

    public enum ProvenienzaOrdine
    {
        Store = 0,
        Carrello = 1,
        CarrelloPocket = 2,
        LoCreamoNoiComposer = 3,
        Sequenziatore = 4,
        Composer = 5,
        ItuoiLibri = 6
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
        None = 8
    }

    public enum StoreVisualization
    {
        Thumb = 0,
        Details = 1
    }

    public enum TipoComposer
    {
        Silver = 0,
        SwEsterno = 1,
        FacciamoNoi = 2
    }

    public enum TipoFileDownload
    {
        TabellaSync = 0,
        TabellaFoto = 1,
        Locale = 2
    }
  
}
