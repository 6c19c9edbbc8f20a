namespace CalroBex
{
#if DUPLICATE_FILENAMEIMAGEEDITORDELEGATE // built from Commongroup.cs, beside FileNameImageEditor
    public delegate void FileNameImageEditorDelegate(FileNameImageEvent e);
#endif

    /// <summary>
    /// Stored node kinds; the numbers must stay stable.
    /// </summary>
    public enum tagNodeType
    {
        Base = 0,
        ValueInt = 1,
        ValueFloat = 2,
        ValueString = 3,
        ValueFormatoInfo = 4,
        ValueCopertinaInfo = 5,
        ValuePaginaInfo = 6,
        Synkable = 7,
        ValueGraficaInfo = 8,
        // Other names the price lists and the callers give the same kinds. CreateNode builds a
        // plain Nodo (TipoNodo Base) for every container, so the container names are Base.
        Node = Base,
        Folder = Base,
        array = Base,
        nodeGraficaInfo = ValueGraficaInfo,
        tpElementoSinkable = Synkable
    }


    public enum tagAlberoLanguage
    {
        alItaliano,
        alInglese,
        alSpagnolo
    }


    /// <summary>
    /// Same order as SyncFileType's first nine values.
    /// </summary>
    public enum tagFileType
    {
        Unknown = 0,
        Image = 1,
        Flash = 2,
        HTML = 3,
        SysLayout = 4,
        Grafica = 5,
        Maschera = 6,
        Pdf = 7,
        Layout = 8
    }

    public enum ModelliType
    {
        Copertina,
        Pagina,
        Composer = Pagina,
        Copertine = Copertina,
        Cover = Copertina,
        PaginaInterna = Pagina,
        Template = Pagina,
        // Same name, other spelling.
        pagina = Pagina
    }
}
