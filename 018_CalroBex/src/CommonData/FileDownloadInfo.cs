namespace CommonData
{
    /// <summary>
    /// Describes one file to fetch: what it is, where it goes and the credentials sent with the
    /// request.
    /// </summary>
    public class FileDownloadInfo
    {
        public int IDFile { get; set; }

        public SyncFileType TipoFile { get; set; }
        
        public string NomeFile { get; set; }

        /// <summary>
        /// A folder path given by the caller: the downloader saves the file there instead of in GetDirectory's folder.
        /// </summary>
        public string ForcePathFolder { get; set; }

        // indica se il file da scaricare deve essere compresso (se è già zippato lo setto false)
        public bool DoZip { get; set; }

        public TipoFileDownload TipoFileDwnld { get; set; }

        public string User { get; set; }

        public string PasswordCrypt { get; set; }
        public string AccountGoogle { get; set; }
        public string Nominativo { get; set; }

        public bool Crypt { get; set; }

        /// <summary>
        /// Defaults: a sync-table download, with no compression and no encryption unless the caller
        /// changes them.
        /// </summary>
        public FileDownloadInfo()
        {
            TipoFileDwnld = TipoFileDownload.TabellaSync;
            DoZip = false;
            Crypt = false;
        }

        /// <summary>
        /// Shallow copy, so every field can then be changed per request without touching the
        /// original.
        /// </summary>
        public FileDownloadInfo Clone()
        {
            return (FileDownloadInfo)this.MemberwiseClone();
        }
    }
}
