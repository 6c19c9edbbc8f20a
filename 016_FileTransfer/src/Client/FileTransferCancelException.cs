using System;



namespace Client
{
    /// <summary>
    /// Thrown to signal that a file transfer was cancelled.
    /// </summary>
    public class FileTransferCancelException : System.ApplicationException
    {
        public FileTransferCancelException() { }
    }
}
