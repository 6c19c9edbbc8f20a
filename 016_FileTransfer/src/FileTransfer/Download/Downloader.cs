using System;
using System.Collections.Generic;
using System.Threading;
using CommonData;

namespace FileTransfer.Download
{
    /// <summary>
    /// The program's shared downloader: files added to it are fetched one at a time, in order,
    /// each through a SingleDownloader. Every file ends with DownloadProgress at 100 and then
    /// DownloadComplete, raised on the thread that created the downloader when it has a
    /// synchronization context (the UI thread), else on the worker thread.
    /// </summary>
    public class Downloader
    {
        private readonly Queue<FileDownloadInfo> queue = new Queue<FileDownloadInfo>();
        private readonly SynchronizationContext context;
        private bool running;

        public event EventHandler<DownloadFileCompleteEventArgs> DownloadComplete;
        public event EventHandler<DownloadFileProgressEventArgs> DownloadProgress;

        /// <summary>
        /// The proxy setting of each transfer is the one SingleDownloader reads (the bypassproxy
        /// file in the base folder).
        /// </summary>
        public Downloader(bool useProxy)
        {
            context = SynchronizationContext.Current;
        }

        /// <summary>
        /// Queues a file; the result arrives through DownloadComplete.
        /// </summary>
        public void Add(FileDownloadInfo fileToDownload)
        {
            lock (queue)
            {
                queue.Enqueue(fileToDownload);
                if (running)
                    return;
                running = true;
            }
            Thread worker = new Thread(ScaricaCoda);
            worker.IsBackground = true;
            worker.Start();
        }

        /// <summary>
        /// Downloads a file at once and returns its local path (the completion's NomeFile).
        /// </summary>
        public string DownloadFile(FileDownloadInfo fileToDownload)
        {
            FileDownloadInfo downloaded = Scarica(fileToDownload);
            return downloaded.NomeFile;
        }

        /// <summary>
        /// Drops the files still waiting; the one in transfer completes.
        /// </summary>
        public void CloseAll()
        {
            lock (queue)
            {
                queue.Clear();
            }
        }

        private void ScaricaCoda()
        {
            while (true)
            {
                FileDownloadInfo fileToDownload;
                lock (queue)
                {
                    if (queue.Count == 0)
                    {
                        running = false;
                        return;
                    }
                    fileToDownload = queue.Dequeue();
                }
                Scarica(fileToDownload);
            }
        }

        private FileDownloadInfo Scarica(FileDownloadInfo fileToDownload)
        {
            FileDownloadInfo downloaded = null;
            using (ManualResetEvent fine = new ManualResetEvent(false))
            {
                SingleDownloader single = new SingleDownloader();
                single.DownloadComplete += (sender, e) =>
                {
                    downloaded = e.DownloadedFile;
                    fine.Set();
                };
                Raise(DownloadProgress, new DownloadFileProgressEventArgs(0));
                single.DownloadFile(fileToDownload);
                fine.WaitOne();
            }
            Raise(DownloadProgress, new DownloadFileProgressEventArgs(100));
            Raise(DownloadComplete, new DownloadFileCompleteEventArgs(downloaded));
            return downloaded;
        }

        private void Raise<T>(EventHandler<T> handler, T args) where T : EventArgs
        {
            if (handler == null)
                return;
            if (context != null)
                context.Post(state => handler(this, args), null);
            else
                handler(this, args);
        }
    }
}
