/*
 * Downloads one file from the file-transfer service on a background task and reports the end of
 * every attempt through DownloadComplete. DownloadFile and DownloadCriptoFile first build the
 * service client into the shared field, then start a task that runs Download. Download works out
 * the local path, asks the service for a stream, and either unzips it in memory or copies it to
 * disk through ReceiveStream. The event gets a clone of the request: NomeFile holds the local path
 * on success and is null on failure. If the client cannot be created, the event gets an empty
 * FileDownloadInfo instead.
 */
using System;
using System.IO;
using System.Windows;
using System.ServiceModel;
using PyInfoData;
using System.Security;
using System.Diagnostics;
using ImageUtility;
using Ionic.Zip;
using FileTransfer.Client;
using FileTransfer.FileTransferClient;
using System.Threading.Tasks;
using CommonData;

namespace FileTransfer.Download
{
    public class SingleDownloader
    {
        /// <summary>
        /// Shared by all calls on this instance: each public call replaces it before its task runs,
        /// and Download builds its own only when it is still null.
        /// </summary>
        FileTransferServiceClient client;

        public SingleDownloader()
        {

        }

        public event EventHandler<DownloadFileCompleteEventArgs> DownloadComplete;


        public void DownloadFile(FileDownloadInfo fileToDownload)
        {
            try
            {
                // The flag is true unless a marker file named "bypassproxy" sits in the base
                // folder; it is passed on as the factory's argument.
                bool canWriteUserProperties = !File.Exists(Path.Combine(CommonData.ZentazoPath.ZentazoFolderBase, "bypassproxy"));
                client = FileServiceFactory.CreateFileService(canWriteUserProperties);
            }
            catch (Exception ex)
            {
                Trace.TraceError("Non riesce ad avviare il downloader: " + ex.Message);
                // Handlers get a new empty FileDownloadInfo here, not the request, so the args do
                // not say which file failed.
                if (DownloadComplete != null)
                    DownloadComplete(this, new DownloadFileCompleteEventArgs(new FileDownloadInfo()));
                return;
            }
            try
            {
                // StartNew returns at once, so DownloadFile returns before the transfer ends and
                // the event is raised on a thread-pool thread; handlers that touch UI must marshal
                // back themselves.
                Task.Factory.StartNew(() =>
                    {
                        // A failure here is reported as a completion too, so callers never wait forever.
                        try
                        {
                            this.Download(fileToDownload);
                        }
                        catch (Exception ex)
                        {
                            Trace.TraceError("Errore download file: " + ex.Message);
                            // The request's IDFile and no file name (Download sets it on success): a failure.
                            fileToDownload.NomeFile = null;
                        }
                        if (this.DownloadComplete != null)
                            this.DownloadComplete(this, new DownloadFileCompleteEventArgs(fileToDownload.Clone()));

                        return;
                    });
            }
            catch (OperationCanceledException)
            {
                return;
            }
            catch (Exception ex)
            {
                Trace.TraceError("Errore download file: " + ex.Message);
                Trace.WriteLine(fileToDownload);
                if (DownloadComplete != null)
                    DownloadComplete(this, new DownloadFileCompleteEventArgs(fileToDownload.Clone()));
                return;
            }
        }

        /// <summary>
        /// Same flow as DownloadFile; the one difference is that true is passed as Download's
        /// second argument.
        /// </summary>
        public void DownloadCriptoFile(FileDownloadInfo fileToDownload)
        {
            try
            {
                bool canWriteUserProperties = !File.Exists(Path.Combine(CommonData.ZentazoPath.ZentazoFolderBase, "bypassproxy"));
                client = FileServiceFactory.CreateFileService(canWriteUserProperties);
            }
            catch (Exception ex)
            {
                Trace.TraceError("Non riesce ad avviare il downloader: " + ex.Message);
                if (DownloadComplete != null)
                    DownloadComplete(this, new DownloadFileCompleteEventArgs(new FileDownloadInfo()));
                return;
            }
            try
            {
                Task.Factory.StartNew(() =>
                    {
                        // A failure here is reported as a completion too, so callers never wait forever.
                        try
                        {
                            this.Download(fileToDownload, true);
                        }
                        catch (Exception ex)
                        {
                            Trace.TraceError("Errore download file: " + ex.Message);
                            // The request's IDFile and no file name (Download sets it on success): a failure.
                            fileToDownload.NomeFile = null;
                        }
                        if (this.DownloadComplete != null)
                            this.DownloadComplete(this, new DownloadFileCompleteEventArgs(fileToDownload.Clone()));

                        return;
                    });
            }
            catch (OperationCanceledException)
            {
                return;
            }
                        catch (Exception ex)
            {
                Trace.TraceError("Errore download file: " + ex.Message);
                Trace.WriteLine(fileToDownload);
                if (DownloadComplete != null)
                    DownloadComplete(this, new DownloadFileCompleteEventArgs(fileToDownload.Clone()));
                return;
            }
        }

        /// <summary>
        /// Returns the local path, or "" when the service sends no stream. In that case NomeFile
        /// keeps the requested name, so the completion args carry that name rather than a local
        /// path.
        /// </summary>
        private string Download(FileDownloadInfo downloadingInfo, bool encrypt = false)
        {
            if (client == null)
            {
                bool canWriteUserProperties = !File.Exists(Path.Combine(CommonData.ZentazoPath.ZentazoFolderBase, "bypassproxy"));
                client = FileServiceFactory.CreateFileService(canWriteUserProperties);
            }

            System.IO.Stream receiveStream = null;
            long lenFile = 0;
            string localFilenamePath = "";

            // Estrae il nome del file da qualche parte
            if (downloadingInfo.TipoFileDwnld == TipoFileDownload.WWW)
            {
                // For WWW files, NomeFile is already the full local path. Otherwise the name goes
                // under ForcePathFolder when one is set, else under the type's folder; for example
                // "C:\x" and "a.jpg" give "C:\x\a.jpg".
                localFilenamePath = downloadingInfo.NomeFile;
            }
            else
            {
                localFilenamePath = Path.Combine(string.IsNullOrEmpty(downloadingInfo.ForcePathFolder) ? FileTypeInfo.GetDirectory(downloadingInfo.TipoFile, downloadingInfo.TipoFileDwnld) : downloadingInfo.ForcePathFolder, downloadingInfo.NomeFile);
            }


            // Scarica il file
            client.DownloadFile(downloadingInfo.AccountGoogle,
                                    downloadingInfo.DoZip, downloadingInfo.IDFile, downloadingInfo.NomeFile, downloadingInfo.Nominativo,
                                    downloadingInfo.PasswordCrypt, (int)downloadingInfo.TipoFileDwnld, downloadingInfo.User,
                                    out lenFile, out receiveStream);

            if (receiveStream == null)
                return "";
            
            try
            {
                // For the IDs listed here, or when DoZip is set, the reply is treated as a zip
                // archive. The whole body is buffered in memory at the size lenFile;
                // Convert.ToInt32 throws if that size is above int.MaxValue. The archive is then
                // extracted into the target's folder, overwriting files already there.
                if (downloadingInfo.IDFile == -100 || downloadingInfo.IDFile == -200 || downloadingInfo.IDFile == -250 || downloadingInfo.DoZip)
                {
                    using (var tmpStream = new MemoryStream(Convert.ToInt32(lenFile)))
                    {
                        ReceiveStream(receiveStream, lenFile, tmpStream, downloadingInfo);
                        tmpStream.Position = 0;

                        using (ZipFile zipfile = ZipFile.Read(tmpStream))
                        {
                            // i file .zip vengono estratti così come sono
                            zipfile.ExtractAll(Path.GetDirectoryName(localFilenamePath), ExtractExistingFileAction.OverwriteSilently);
                        }
                    }
                }
                else
                {
                    // File già presente ?
                    if (!File.Exists(localFilenamePath))
                    {
                        // A local file that already exists is left untouched and the stream is not
                        // read, but its path is still returned as a success.
                        try
                        {
                            using (var outFileStream = new FileStream(localFilenamePath, FileMode.Create, FileAccess.Write))
                            {
                                ReceiveStream(receiveStream, lenFile, outFileStream, downloadingInfo);
                            }
                        }
                        catch (Exception)
                        {// esiste gia magari scaricato nel frattempo
                            // A partly written file is removed, and the rethrow makes the task's
                            // catch report the download as failed.
                            File.Delete(localFilenamePath);
                            throw;
                        }
                    }
                }

                if(receiveStream!=null)
                    receiveStream.Close();
            }
            finally
            {
                // The finally releases the service stream on every path, including when the zip
                // extraction or the file write throws.
                receiveStream.Dispose();
            }

            // NomeFile is overwritten with the local path so that the clone sent with
            // DownloadComplete tells handlers where the file went.
            downloadingInfo.NomeFile = localFilenamePath;
            return localFilenamePath;
        }

        /// <summary>
        /// Copies in 2048-byte chunks and stops only when Read returns 0, so the end of the copy is
        /// set by the end of the stream and not by the length value.
        /// </summary>
        private void ReceiveStream(Stream inputStream, long length, Stream writeStream, FileDownloadInfo downloadingInfo)
        {
            // per adesso aumentiamo sempre di 2 kb. Molto dipende da come il server
            // ha messo a disposizione degli stream di dati a ciascun utente.
            int bytesToRead = 2048;
            byte[] readBuffer = new byte[bytesToRead];
            int readed;

            while (true)
            {
                readed = inputStream.Read(readBuffer, 0, bytesToRead);
                if (readed == 0)
                    break;
                writeStream.Write(readBuffer, 0, readed);
            }

        }

    }

}
