namespace CalroBex
{
    public delegate void FileNameImageEditorDelegate(FileNameImageEvent e);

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
        ValueGraficaInfo = 8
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
        Pagina
    }
}
