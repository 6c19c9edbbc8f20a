using System;
using CommonData;

namespace FileTransfer.Download
{
    /// <summary>
    /// Raised when a download ends; DownloadedFile is the request, its NomeFile set to the local
    /// path of the file once it is saved.
    /// </summary>
    public class DownloadFileCompleteEventArgs : EventArgs
    {
        public FileDownloadInfo DownloadedFile { get; private set; }

        public DownloadFileCompleteEventArgs(FileDownloadInfo downloadedFile)
        {
            this.DownloadedFile = downloadedFile;
        }
    }

    /// <summary>
    /// Progress of the file being downloaded, in percent; 100 when it is done.
    /// </summary>
    public class DownloadFileProgressEventArgs : EventArgs
    {
        public int ProgressPercentange { get; set; }

        public DownloadFileProgressEventArgs(int ProgressPercentange)
        {
            this.ProgressPercentange = ProgressPercentange;
        }
    }
}
