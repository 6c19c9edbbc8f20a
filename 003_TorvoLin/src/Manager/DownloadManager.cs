/*
 * Resolves a printable file to a local path, returning the existing copy when there is one and
 * otherwise downloading it. Request downloads synchronously through App.Download; RequestAsync
 * uses its own SingleDownloader and reports through the handler attached with AgganciaEvento. A
 * file already on disk raises that same handler directly, so callers get one kind of callback
 * whether or not a download happened. Attach the handler before calling RequestAsync, because a
 * local hit with no handler raises nothing.
 */
using System;
using System.IO;
using CommonData;
using FileTransfer.Download;

namespace TorvoLin.Manager
{
    public class DownloadManager
    {
        /// <summary>
        /// Last handler given to AgganciaEvento, kept so local hits can invoke it and
        /// DistaccaEvento() can unhook it.
        /// </summary>
        private EventHandler<DownloadFileCompleteEventArgs> ActiveDownloadComplete;
        private SingleDownloader downloader = new SingleDownloader();

        public string Request(string FileName, SyncFileType FileType)
        {
            // The local path is the printable-file directory for the type plus the file name.
            string percorso = Path.Combine(FileTypeInfo.GetDirectory(FileType, TipoFileDownload.PrintableFile), FileName);
            if (File.Exists(percorso))
            {
                return percorso;
            }
            // IDFile comes from the name without extension, so "1234.jpg" gives 1234; a
            // non-numeric name makes int.Parse throw.
            return App.Download.DownloadFile(new FileDownloadInfo()
            {
                User = App.MySettings.utenteManager.GetUser(),
                PasswordCrypt = App.MySettings.utenteManager.GetPasswordCrypt(),
                NomeFile = FileName,
                IDFile = int.Parse(Path.GetFileNameWithoutExtension(FileName)),
                TipoFile = FileType
            });
        }

        public string RequestAsync(string FileName, SyncFileType FileType)
        {
            string percorso = Path.Combine(FileTypeInfo.GetDirectory(FileType, TipoFileDownload.PrintableFile), FileName);
            if (File.Exists(percorso))
            {
                if (ActiveDownloadComplete != null)
                {
                    // The event for a local hit carries only the full path in NomeFile; other
                    // fields keep their defaults.
                    ActiveDownloadComplete(this, new DownloadFileCompleteEventArgs(new FileDownloadInfo() { NomeFile = percorso }));
                }
                return percorso;
            }
            downloader.DownloadFile(new FileDownloadInfo()
            {
                User = App.MySettings.utenteManager.GetUser(),
                PasswordCrypt = App.MySettings.utenteManager.GetPasswordCrypt(),
                NomeFile = FileName,
                IDFile = int.Parse(Path.GetFileNameWithoutExtension(FileName)),
                TipoFile = FileType
            });
            // Null means a download was started; the path arrives later in the completion event.
            return null;
        }

        /// <summary>
        /// filePath is only created as a directory; the local check uses downloadInfo.NomeFile as
        /// the path.
        /// </summary>
        public string RequestAsync(FileDownloadInfo downloadInfo, string filePath)
        {
            if (!Directory.Exists(filePath))
            {
                Directory.CreateDirectory(filePath);
            }
            string percorso = downloadInfo.NomeFile;
            if (File.Exists(percorso))
            {
                if (ActiveDownloadComplete != null)
                {
                    ActiveDownloadComplete(this, new DownloadFileCompleteEventArgs(new FileDownloadInfo() { NomeFile = percorso }));
                }
                return percorso;
            }
            downloader.DownloadFile(downloadInfo);
            return null;
        }

        public void AgganciaEvento(EventHandler<DownloadFileCompleteEventArgs> DownloadComplete)
        {
            ActiveDownloadComplete = DownloadComplete;
            // Calling this twice leaves both handlers subscribed but remembers only the last one.
            downloader.DownloadComplete += DownloadComplete;
        }

        public void DistaccaEvento()
        {
            downloader.DownloadComplete -= ActiveDownloadComplete;
            ActiveDownloadComplete = null;
        }

        /// <summary>
        /// Removes the given handler without clearing the remembered one.
        /// </summary>
        public void DistaccaEvento(EventHandler<DownloadFileCompleteEventArgs> DownloadComplete)
        {
            downloader.DownloadComplete -= DownloadComplete;
        }
    }
}
