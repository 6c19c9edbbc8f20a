namespace FileTransfer.Upload
{
    /// <summary>
    /// Outcome of an upload run, carried by UploadFileCompleteEventArgs.EsitoUpload.
    /// </summary>
    public enum UploadFotoEsito
    {
        ufSuccesful,
        ufCancelled,
        ufError,

        // Names the program uses for the same outcomes.
        Cancellato = ufCancelled,
        Errore = ufError,
    }
}
