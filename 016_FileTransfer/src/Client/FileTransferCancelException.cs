using System;



namespace FileTransfer.Client
{
    /// <summary>
    /// Thrown to signal that a file transfer was cancelled.
    /// </summary>
    [Serializable]
    public class FileTransferCancelException : System.ApplicationException
    {
        public FileTransferCancelException() { }

        // Lets the exception cross a remoting proxy (as the WCF channel proxy on Mono) unchanged.
        protected FileTransferCancelException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }
}
