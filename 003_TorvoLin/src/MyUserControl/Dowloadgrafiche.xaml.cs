/*
 * Downloads the graphics and layout files of a list of themes one at a time, advancing a progress
 * bar one step per file, and raises EndDowload when the queue is empty. StartDowloadGrafiche fills
 * FilesDownload, whose first element is always the file being handled. DowloadGrafiche either
 * queues that file with App.Download or, if it already exists on disk, steps past it straight
 * away. Each completion handler detaches itself and, on the main window's dispatcher, removes the
 * head of the queue and starts the next file. The queue and the bar are the state these methods
 * share.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace TorvoLin.MyUserControl
{
    /// <summary>
    /// Logica di interazione per Dowloadgrafiche.xaml
    /// </summary>
    public partial class dowloadgrafiche : UserControl
    {
        /// <summary>
        /// Inizializza
        /// </summary>
        public dowloadgrafiche()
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
        public void StartDowloadGrafiche(List<CalroBex.TemaInfoModelli> Temi)
        {
            // A theme that is null or has no Grafica adds nothing, not even its layouts. A theme
            // with a graphic and three layouts adds four entries.
            FilesDownload = new List<CommonData.FileDownloadInfo>();
            foreach (CalroBex.TemaInfoModelli tema in Temi)
            {
                if (tema != null)
                {
                    if (tema.Grafica != null)
                    {
                        FilesDownload.Add(tema.Grafica.GraficaInfo);
                        foreach (CalroBex.TemaLayout temalayout in tema.Layouts)
                        {
                            FilesDownload.Add(temalayout.LayoutTema);
                        }
                    }
                }
            }
            pbProgress.Value = 0;
            // Each file counts as one step: with two such themes Maximum is 8, and each finished
            // file adds one.
            pbProgress.Maximum = FilesDownload.Count;
            this.Visibility = Visibility.Visible;
            // With an empty queue the download ends at once.
            if (FilesDownload.Count > 0)
            {
                DowloadGrafiche(FilesDownload[0]);
            }
            else
            {
                FineDownload();
            }


        }

        /// <summary>
        /// Scarica il file
        /// </summary>
        /// <param name="filedownload"></param>
        private void DowloadGrafiche(CommonData.FileDownloadInfo filedownload)
        {
            lock (this)
            {
                // Local path, used only to decide whether the file is already present.
                string file = Path.Combine( CommonData.FileTypeInfo.GetDirectory(filedownload.TipoFile),filedownload.NomeFile);
                if (!filedownload.NomeFile.Contains("\\") && !filedownload.NomeFile.Contains("/") && filedownload.IDFile == 0)
                {
                    // Same rule as in dowloadfiaba: a bare name with IDFile 0 takes its numeric
                    // prefix, so "35.jpg" gives 35.
                    filedownload.IDFile = Convert.ToInt32(filedownload.NomeFile.Split('.')[0]);
                }

                if (file != "")
                {
                    if (!File.Exists(file))
                    {
                        try
                        {
                            // Adds one completion subscription per pending file. The handler
                            // removes it, so the next call here adds a fresh one.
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
                        // A file already on disk counts as done: step the bar, drop the head, then
                        // continue with the new head. Runs of existing files are walked by
                        // recursion on the same thread, and the nested lock re-enters without
                        // blocking.
                        pbProgress.PerformStep();

                        if (FilesDownload.Count > 0)
                            FilesDownload.RemoveAt(0);

                        if (FilesDownload.Count > 0)
                            DowloadGrafiche(FilesDownload[0]);
                        else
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
        private void Download_DownloadComplete(object sender, FileTransfer.Download.DownloadFileCompleteEventArgs e)
        {
            lock (this)
            {
                try
                {
                    App.Download.DownloadComplete -= Download_DownloadComplete;

                    // The queue advance is posted to the main window's dispatcher and runs after
                    // this handler has released its lock.
                    App.h5Main.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        pbProgress.PerformStep();

                        // An empty queue still ends the download, so EndDowload is raised in every
                        // case.
                        if (FilesDownload.Count > 0)
                        {
                            FilesDownload.RemoveAt(0);
                            if (FilesDownload.Count > 0)
                                DowloadGrafiche(FilesDownload[0]);
                            else
                                FineDownload();
                        }
                        else
                        {
                            FineDownload();
                        }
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

            // Unlike in dowloadfiaba, the sender here is this control, not a file path.
            if (EndDowload != null)
                EndDowload(this, new EventArgs());
        }
    }
}
