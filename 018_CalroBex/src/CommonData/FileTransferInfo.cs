using System;
using System.IO;

namespace CommonData
{
    /// <summary>
    /// Thrown where an operation needs a logged-in user.
    /// </summary>
    public class NotLoggedException : System.Exception
    {
        public NotLoggedException()
        {
        }

        public NotLoggedException(string mex)
            : base(mex)
        {
        }
    }

    /// <summary>
    /// Describes one file sent with an order: the source stream, its size and resize targets, type
    /// and send mode.
    /// </summary>
    public class FileTransferInfo
    {
        public string User;

        public string PasswordCrypt;
        public string AccountGoogle;
        public string Nominativo;

        /// <summary>
        /// Defaults to one copy unless it is set.
        /// </summary>
        private int _NumCopie = 1;

        /// <summary>
        /// A new instance starts as an image with no stream attached.
        /// </summary>
        public FileTransferInfo()
        {
            this.TipologiaFile = TipoFile.Immagine;
            this.FileStream = null;
        }

        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        /// <value>The name of the file.</value>
        public string FileName { get; set; }

        /// <summary>
        /// Gets or sets the file stream.
        /// </summary>
        /// <value>The file stream.</value>
        public Stream FileStream { get; set; }

        /// <summary>
        /// Numero ID della foto
        /// </summary>
        public int IDFoto { get; set; }
        /// <summary>
        /// Numero ID della foto per la pubblicaziome
        /// </summary>
        public int IDFotoPubblicazione { get; set; }

        /// <summary>
        /// Numero di pixel effettivi nella sorgente
        /// </summary>
        public double PixelWidth
        {
            get;
            set;
        }
        /// <summary>
        /// Numero di pixel effettivi nella sorgente
        /// </summary>
        public double PixelHeight
        {
            get;
            set;
        }
        /// <summary>
        /// Dimesione del resize da preparare (500x500 per esempio)
        /// </summary>
        public double PixelResizeWidth
        {
            get;
            set;
        }
        /// <summary>
        /// Dimesione del resize da preparare (500x500 per esempio)
        /// </summary>
        public double PixelResizeHeight
        {
            get;
            set;
        }

        /// <summary>
        /// Restituisce il numero di pixel del resize
        /// </summary>
        public double MegaResizePixel
        {
            // Pixel count of the resize target, not megapixels: 500 x 500 gives 250000.
            get
            {
                return (PixelResizeWidth * PixelResizeHeight);
            }
        }

        public bool DoResize
        {
            get;
            set;
        }

        // indica se il file è un multifoto (xps)
        public bool IsMultifoto
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the file type.
        /// </summary>
        public TipoFile TipologiaFile
        {
            get;
            set;
        }

        public tagTipoInvio TipoInvio
        {
            get;
            set;
        }

        public TipoFormato TipoOrdine
        {
            get;
            set;
        }
        /// <summary>
        /// True for layout files (.xml, .pyxml, .xps) and the cover images matched by name,
        /// case-insensitively. FileName must be set, or the FileInfo constructor throws.
        /// </summary>
        public bool SkipExistFile
        {
            get
            {
                FileInfo fi= new FileInfo(FileName);
                if (fi.Extension.ToLower() == ".xml" ) return true;
                if (fi.Extension.ToLower() == ".pyxml") return true;
                if (fi.Extension.ToLower() == ".xps") return true;
                if (fi.Name.ToLower() == "copa.jpg") return true;
                if (fi.Name.ToLower() == "copertina.jpg") return true;
                if (fi.Name.ToLower() == "copp.jpg") return true;
                return false;
            }
        }

        public int IDFormato { get; set; }
        public int NumeroPagineLibro { get; set; }
        /// <summary>
        /// Ritorna l'id giusto in base al tipo di file in uscita
        /// </summary>
        public int GetIDFoto()
        {
            if (TipoInvio == tagTipoInvio.InvioPerPubblicazione)
            {
                return IDFotoPubblicazione;
            }
            else
            {
                return IDFoto;
            }
        }

        public string GUID { get; set; }

        public int NumCopie
        {
            get
            {
                return _NumCopie;
            }
            set
            {
                this._NumCopie = value;
            }
        }
        public int JPGQuality { get; set; }
    }
}
