/*
 * Shows a progress panel while one fairy-tale file is fetched through the shared App.Download
 * service, then hides itself and raises EndDowload with the local path. StartDowloadFiaba builds
 * the request and passes it to DowloadGrafiche. If the file is missing, DowloadGrafiche queues it
 * and subscribes to the service's progress and completion events; if the file is already on disk,
 * it finishes at once. The completion handler detaches itself and switches to the main window's
 * dispatcher before filling the bar and calling FineDownload. The file field carries the target
 * path from DowloadGrafiche to FineDownload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace TorvoLin.MyUserControl
{
    /// <summary>
    /// Logica di interazione per Dowloadfiaba.xaml
    /// </summary>
    public partial class dowloadfiaba : UserControl
    {
        /// <summary>
        /// Inizializza
        /// </summary>
        public dowloadfiaba()
        {
            InitializeComponent();
            this.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Evento di fine dello scarico
        /// </summary>
        public event EventHandler EndDowload;

        /// <summary>
        /// Elenco dei file
        /// </summary>
        public List<CommonData.FileDownloadInfo> FilesDownload { get; set; }
        /// <summary>
        /// Inizia il caricamento
        /// </summary>
        public void StartDowloadFiaba(int idfiaba)
        {

            // The bar runs on a 0 to 100 scale to match percentage progress reports.
            pbProgress.Value = 0;
            pbProgress.Maximum = 100;
            this.Visibility = Visibility.Visible;
            // The ID is negated, so idfiaba 7 gives IDFile -7 and NomeFile "7.pys". A non-zero
            // IDFile also keeps the name-based ID rule in DowloadGrafiche from overwriting it.
            DowloadGrafiche(new CommonData.FileDownloadInfo()
            {
                IDFile = idfiaba *-1,
                NomeFile = idfiaba.ToString() + ".pys",
                TipoFile = CommonData.SyncFileType.Fiaba,
                User = App.MySettings.utenteManager.GetUser(),
                PasswordCrypt = App.MySettings.utenteManager.GetPasswordCrypt()
            });
            
        }

        /// <summary>
        /// Scarica il file
        /// </summary>
        /// <param name="filedownload"></param>
        private void DowloadGrafiche(CommonData.FileDownloadInfo filedownload)
        {
            lock (this)
            {
                // Stored in the field so FineDownload can pass it as the EndDowload sender.
                file = Path.Combine( CommonData.FileTypeInfo.GetDirectory(filedownload.TipoFile),filedownload.NomeFile);
                if (!filedownload.NomeFile.Contains("\\") && !filedownload.NomeFile.Contains("/") && filedownload.IDFile == 0)
                {
                    // Applies only to a bare file name with IDFile 0, so "12.png" gives 12. If the
                    // part before the first dot is not numeric, Convert.ToInt32 throws here,
                    // outside the try below.
                    filedownload.IDFile = Convert.ToInt32(filedownload.NomeFile.Split('.')[0]);
                }

               
                if (file != "")
                {
                    // An existing file skips the download entirely. The wizard deletes a
                    // same-named file under SyncPathFiabe before starting, so a fresh copy is
                    // fetched.
                    if (!File.Exists(file))
                    {
                        try
                        {
                            // Both handlers are added for each download started here. Exceptions
                            // from subscribing or queueing are only written to the trace.
                            App.Download.DownloadProgress += new EventHandler<FileTransfer.Download.DownloadFileProgressEventArgs>(Download_DownloadProgress);
                            App.Download.DownloadComplete += new EventHandler<FileTransfer.Download.DownloadFileCompleteEventArgs>(Download_DownloadComplete);
                            App.Download.Add(filedownload);
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Trace.TraceError("Errore download file: " + ex.Message);
                            System.Diagnostics.Trace.WriteLine(ex);
                        }
                    }
                    else
                    {
                        FineDownload();
                    }
                }
            }
        }

        /// <summary>
        /// Evento ret
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Download_DownloadProgress(object sender, FileTransfer.Download.DownloadFileProgressEventArgs e)
        {
            try
            {
                // Steps the bar only when the reported percentage differs from the bar's current
                // value. Any exception in this handler is swallowed.
                if (e.ProgressPercentange != pbProgress.Value)
                {
                    lock (this)
                    {

                        pbProgress.PerformStep();
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Evento ret
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Download_DownloadComplete(object sender, FileTransfer.Download.DownloadFileCompleteEventArgs e)
        {
            lock (this)
            {
                try
                {
                    // Only the completion handler is detached here; the progress handler stays
                    // subscribed.
                    App.Download.DownloadComplete -= Download_DownloadComplete;

                    // The event may arrive off the UI thread, so filling the bar and raising
                    // EndDowload are posted to the main window's dispatcher.
                    App.h5Main.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        pbProgress.Value = pbProgress.Maximum;
                        FineDownload();
                    }));

                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// fine download
        /// </summary>
        private void FineDownload()
        {
            this.Visibility = Visibility.Collapsed;

            // EndDowload's sender is the local path string, which the wizard reads back with
            // sender.ToString().
            if (EndDowload != null)
                EndDowload(file, new EventArgs());
        }

        private string file = "";
    }
}
