/*
 * Uploads a batch of files through a BackgroundWorker, one file at a time. Each file is checked to
 * exist, with a prompt if it is missing, and for non-Generico orders a crop and resize target is
 * worked out. When allowed, the server is asked whether the photo or an identical MD5 is already
 * stored; otherwise the file is sent with progress. Each file gets a bounded number of attempts,
 * and after that the user decides whether to retry. Progress flows from StreamWithProgress through
 * ReportProgress to UploadProgress, and the outcome flows from RunWorkerCompleted to
 * UploadComplete, using the shared FileSending, TotFilesToUpload and Error fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.ComponentModel;
using FileTransfer.Client;
using System.Diagnostics;
using FileTransfer.FileTransferClient;
using System.ServiceModel;
using ImageUtility;
using PyInfoData;
using System.ServiceModel.Channels;
using CommonData;
using System.Drawing;
using System.Windows;
using CalroBex.StoreElement;

namespace FileTransfer.Upload
{
    public class Uploader
    {

        #region Members

        /// <summary>
        /// Only one batch can run at a time, because RunWorkerAsync throws
        /// InvalidOperationException while the worker is busy.
        /// </summary>
        private BackgroundWorker backWorker;
        /// <summary>
        /// Number of files finished in the current batch, which is also the zero-based index of the
        /// file being sent; it is carried in every progress event.
        /// </summary>
        int FileSending;
        int TotFilesToUpload;
        /// <summary>
        /// Set when the user declines a retry or a file cannot be sent. RunWorkerCompleted turns it
        /// into ufError, because CancelAsync alone does not make e.Cancelled true.
        /// </summary>
        bool Error;

        #endregion


        #region .ctor
        
        public Uploader()
        {

            //Background worker to upload the files
            backWorker = new BackgroundWorker();
            backWorker.DoWork += new DoWorkEventHandler(backWorker_DoWork);
            backWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backWorker_RunWorkerCompleted);
            backWorker.ProgressChanged += new ProgressChangedEventHandler(backWorker_ProgressChanged);
            backWorker.WorkerReportsProgress = true;
            // CancelAsync throws InvalidOperationException unless this is true.
            backWorker.WorkerSupportsCancellation = true;
        }

        void backWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // BackgroundWorker raises this on the synchronization context of the thread that
            // called RunWorkerAsync, so UploadProgress reaches handlers there and not on the
            // worker thread.
            if (UploadProgress != null)
                UploadProgress(this, new UploadFileProgressEventArgs(e.ProgressPercentage, FileSending, TotFilesToUpload));
        }

        #endregion


        #region Events

        /// <summary>
        /// Event happens when the upload is complete
        /// </summary>
        public event EventHandler<UploadFileCompleteEventArgs> UploadComplete;


        /// <summary>
        /// Event used to show the progress of the upload
        /// </summary>
        public event EventHandler<UploadFileProgressEventArgs> UploadProgress;

        #endregion

        #region Methods

        public void CancelUpload()
        {
            // Only sets CancellationPending; the worker is handed to StreamWithProgress in
            // SendPhoto, and a FileTransferCancelException caught in DoWork ends the run as
            // cancelled.
            backWorker.CancelAsync();
        }

        /// <summary>
        /// Uploads a file to the set host, path and user/password
        /// </summary>
        /// <param name="file">File to upload</param>
        public void UploadFile(FileTransferInfo file)
        {
            // Unlike UploadFiles, this has no IsBusy check, so calling it while a batch runs
            // throws from RunWorkerAsync.
            FileSending = 0;
            Error = false;

            List<FileTransferInfo> files = new List<FileTransferInfo>();
            files.Add(file);
            //Starts the background upload
            backWorker.RunWorkerAsync(files);
        }

        /// <summary>
        /// Uploads all the files
        /// </summary>
        /// <param name="files">List of files to upload</param>
        public void UploadFiles(List<FileTransferInfo> files)
        {
            FileSending = 0;
            Error = false;
            if (backWorker.IsBusy) return;
            //Starts the background upload
            backWorker.RunWorkerAsync(files);
        }

        #endregion


        #region Eventi

        /// <summary>
        /// This is the method that does the upload.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            System.Drawing.Size imgSizeBaseModify = new System.Drawing.Size();
            System.Drawing.Size imgUpload = new System.Drawing.Size();
            //Prende la lista dei file da caricare
            List<FileTransferInfo> filesToUpload = e.Argument as List<FileTransferInfo>;
            TotFilesToUpload = filesToUpload.Count;
            int IDFotoCaricata = 0;
            // A "logopt" marker file in the base folder turns on diagnostic message boxes around
            // client creation and upload errors.
            if (File.Exists(Path.Combine(CommonData.ZentazoPath.ZentazoFolderBase, "logopt")))
                System.Windows.Forms.MessageBox.Show("Creo il client");
            bool canWriteUserProperties = !File.Exists(Path.Combine(CommonData.ZentazoPath.ZentazoFolderBase, "bypassproxy"));
            FileTransferServiceClient client = FileServiceFactory.CreateFileService(canWriteUserProperties); 
            if (File.Exists(Path.Combine(CommonData.ZentazoPath.ZentazoFolderBase, "logopt")))
                System.Windows.Forms.MessageBox.Show("Client creato " + client.Endpoint.ToString());
            // Attempt counter for the current file. The do-while condition post-increments it, so
            // a file whose ID stays 0 gets up to six attempts: the check runs after attempts one
            // to six with counter values 0 through 5, and 5<5 stops it.
            int numPassaggi = 0;
            string errorStr = "";

            for (int i = 0; i < filesToUpload.Count; i++)
            {
                FileTransferInfo fileToUpload = filesToUpload[i];
                IDFotoCaricata = 0;
                do
                {
                    // verifica che il file esista altrimenti chiede all'utente di rimetterlo dove e'
                    FileInfo fInfo = new FileInfo(fileToUpload.FileName);
                    // A missing .ttf is not prompted for; processing goes on with the name as
                    // given.
                    if (!File.Exists(fileToUpload.FileName))
                    {
                        if (fInfo.Extension.ToLower() == ".ttf")
                        {
                            // headings fonts: non fa nulla, legge comunque il
                            // nome del file per calcolare il Checksum MD5
                        }
                        else
                        {
                            // se non esiste il file fotografico si ferma e chiede al cliente di metterlo dove
                            //  era prima
                            if (System.Windows.Forms.MessageBox.Show("Foto: " + Path.GetFileName(fileToUpload.FileName) + " spostata e/o rinominata " + Environment.NewLine +
                                "Per continuare rimetti la foto dove era o nella cartella Documenti\\foto. Provo a reinviare il file?",
                                "Attenzione", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
                            {
                                Error = true;
                                backWorker.CancelAsync();
                                // This break leaves only the do-while; the ID is still 0, so the
                                // failure handling below sets Error and ends the whole batch.
                                break;
                            }
                            numPassaggi = 0;
                            // continue in a do-while jumps to the condition; with the ID at 0 and
                            // the counter reset, the same file is tried again for as long as the
                            // user answers yes.
                            continue;
                        }
                    }

                    // This cast sits outside the try below, so a file that is not an H5FileInfo
                    // ends DoWork with an exception, which reaches RunWorkerCompleted as e.Error.
                    H5FileInfo h5Info = (H5FileInfo)fileToUpload;

                    // The crop area is in fractions: Left is X, so (0,0,1,1) gives 1 and 1 and
                    // means no crop. With X=0.1 and Width=0.8 the result is 0.7, which triggers
                    // the crop.
                    double widthCrop = h5Info.AreaCrop.Width - h5Info.AreaCrop.Left;
                    double HeightCrop = h5Info.AreaCrop.Height - h5Info.AreaCrop.Top;

                    if (fileToUpload.TipoOrdine != TipoFormato.Generico)
                    {
                        // Aggiorno eventuali dimensioni su resize per h5 con crop dell'immagine
                        int widthUpload = (int)fileToUpload.PixelWidth;
                        int heightUpload = (int)fileToUpload.PixelHeight;
                        if (widthCrop != 1d || HeightCrop != 1d)
                        {
                            Rect areaCrop = h5Info.AreaCrop;
                            Int32Rect rControllo = ImageUtility.ImageManipulation.GetCropSize(widthUpload, heightUpload,
                                                                                               areaCrop.X, areaCrop.Y, areaCrop.Width, areaCrop.Height);
                            widthUpload = rControllo.Width;
                            heightUpload = rControllo.Height;
                        }
                        // Caps the pixel count at PixResize while keeping the aspect ratio; see
                        // GetNewSize for the arithmetic.
                        if (widthUpload * heightUpload > h5Info.PixResize)
                        {
                            System.Windows.Size nuovaMisUpload = GetNewSize(new System.Windows.Size(widthUpload, heightUpload), h5Info.PixResize);
                            widthUpload = (int)nuovaMisUpload.Width;
                            heightUpload = (int)nuovaMisUpload.Height;

                        }
                        fileToUpload.PixelResizeWidth = widthUpload;
                        fileToUpload.PixelResizeHeight = heightUpload;
                    }

                    // A positive ID from the server ends the do-while through its condition, and
                    // the file is recorded with that ID without being sent. Marker files can show
                    // the ID, or force it back to 0 so the file is sent anyway.
                    if (fileToUpload.TipoInvio != tagTipoInvio.SoloFoto)
                    {
                        IDFotoCaricata = EsisteSuServer(client, fileToUpload);

                        if (File.Exists(@"c:\temp\showdebug.txt"))
                            System.Windows.Forms.MessageBox.Show("Esiste sul server idfoto: " + IDFotoCaricata);

                        if (File.Exists(@"c:\temp\forcedinvio"))
                            IDFotoCaricata = 0;

                        if (IDFotoCaricata > 0) continue;
                    }


                    // apre il filestream del file da spedire se è una fotografia lo vado a manipolare se viene richiesto



                    MemoryStream streamModified = null;
                    // Defaults to the original pixel size; it is replaced only when scaling
                    // produced a stream, using the size the scaler reports, or the rounded
                    // original when that size is not positive.
                    imgSizeBaseModify = new System.Drawing.Size((int)fileToUpload.PixelWidth, (int)fileToUpload.PixelHeight);
                    if (fileToUpload.TipoOrdine != TipoFormato.Generico)
                    {
                        if (widthCrop != 1d || HeightCrop != 1d)
                        {
                            // Fa prima il ritaglio dell'immagine e lo salva in memoria
                            streamModified = (MemoryStream)ImageUtility.ImageManipulation.CropImage(fileToUpload.FileName, h5Info.AreaCrop.X, h5Info.AreaCrop.Y,
                                                                                                    h5Info.AreaCrop.Width, h5Info.AreaCrop.Height);
                        }
                        // Scaling runs only when a positive target is smaller than the original on
                        // both axes. When a crop was made, the cropped stream is scaled instead of
                        // the file.
                        if (fileToUpload.PixelResizeWidth > 0 && fileToUpload.PixelResizeWidth < fileToUpload.PixelWidth &&
                            fileToUpload.PixelResizeHeight < fileToUpload.PixelHeight)
                        {
                            // Il Resize è prioritario al ritaglio e so sempre che il ritaglio è percentuale...

                            if (streamModified != null)
                                streamModified = (MemoryStream)ImageUtility.ImageManipulation.ScaleImageStream(streamModified, fileToUpload.PixelResizeWidth,
                                                               fileToUpload.PixelResizeHeight, fileToUpload.JPGQuality, ref imgUpload);
                            else
                                streamModified = (MemoryStream)ImageUtility.ImageManipulation.ScaleImage(fileToUpload.FileName, fileToUpload.PixelResizeWidth,
                                                               fileToUpload.PixelResizeHeight, fileToUpload.JPGQuality, ref imgUpload);
                            if (streamModified != null)
                            {

                                imgSizeBaseModify = new System.Drawing.Size(imgUpload.Width, imgUpload.Height);
                                if (imgSizeBaseModify.Width <= 0 || imgSizeBaseModify.Height <= 0)
                                    imgSizeBaseModify = new System.Drawing.Size(Convert.ToInt32(Math.Round(fileToUpload.PixelWidth)), Convert.ToInt32(Math.Round(fileToUpload.PixelHeight)));
                            }
                        }
                    }
                    else
                    {
                        if (fileToUpload.DoResize)
                        {

                            try
                            {
                                streamModified = (MemoryStream)ImageUtility.ImageManipulation.ScaleImage(fileToUpload.FileName, fileToUpload.PixelResizeWidth,
                                                                      fileToUpload.PixelResizeHeight, fileToUpload.JPGQuality, ref imgUpload,fileToUpload.IsMultifoto);

                                if (streamModified != null)
                                {

                                    imgSizeBaseModify = new System.Drawing.Size(imgUpload.Width, imgUpload.Height);
                                    if (imgSizeBaseModify.Width <= 0 || imgSizeBaseModify.Height <= 0)
                                        imgSizeBaseModify = new System.Drawing.Size(Convert.ToInt32(Math.Round(fileToUpload.PixelWidth)), Convert.ToInt32(Math.Round(fileToUpload.PixelHeight)));
                                }
                            }
                            catch (Exception exResize)
                            {
                                // After a failed resize streamModified stays null, so the original
                                // file is sent unchanged.
                                Trace.TraceError("Non riesce a ridimensionare la foto: " + exResize.Message);
                                Trace.WriteLine(fileToUpload);
                                Trace.WriteLine(exResize);
                            }
                        }
                    }

                    try
                    {
                        // Va all'inizio dello stream
                        if (streamModified != null)
                        {
                            streamModified.Flush();
                            // Rewinds the stream so that the MD5 check and the send both read it
                            // from the start.
                            streamModified.Seek(0, SeekOrigin.Begin);

                        }

                        // Spedisce file se non risulta già presente o comunque non va in errore
                        if (!fileToUpload.SkipExistFile)
                            IDFotoCaricata = VerificaFileExist(client, fileToUpload, imgSizeBaseModify, streamModified);
                        // Any ID of 0 or less means the server does not have the file. When
                        // SkipExistFile is set, the ID is still 0 at this point, because a
                        // positive server ID would have left the loop at the continue above.
                        if (IDFotoCaricata <= 0)
                            IDFotoCaricata = SendPhoto(client, fileToUpload, imgSizeBaseModify, streamModified);
                        else
                        {
                            if (this.UploadProgress != null)
                                this.UploadProgress(this, new UploadFileProgressEventArgs(100, FileSending, TotFilesToUpload));
                        }

                    }
                    catch (FileTransferCancelException)
                    {
                        //L'upload file è stato anullato
                        if (streamModified != null) streamModified.Close();
                        // Setting e.Cancel makes RunWorkerCompleted see e.Cancelled and report
                        // ufCancelled.
                        e.Cancel = true;
                        return;
                    }
                    catch (Exception exUpload)
                    {
                        // The message is kept for the decision after the loop, and the attempt
                        // counts as failed, so the loop retries.
                        errorStr = exUpload.Message;
                        IDFotoCaricata = 0;
                        if (File.Exists(Path.Combine(CommonData.ZentazoPath.ZentazoFolderBase, "logopt")))
                            System.Windows.Forms.MessageBox.Show(exUpload.Message);

                    }
                } while (IDFotoCaricata == 0 && numPassaggi++ < 5);
                // Verifica se ritentare l'invio o no
                if (IDFotoCaricata <= 0)
                {
                    // Only failures whose message mentions both "endpoint" and "soap" (in any
                    // case) offer a retry. With a yes, i-- cancels the for loop's i++, so the same
                    // file restarts with a fresh attempt counter.
                    if (errorStr.ToLower().Contains("endpoint") && errorStr.ToLower().Contains("soap"))
                    {
                        if (System.Windows.Forms.MessageBox.Show("Si è verificato un errore durante l'invio della foto" + Environment.NewLine +
                            "1) Vefifica che il tuo antivirus non blocchi la trasmissione del file" + Environment.NewLine +
                            "2) Vefifica che la tua connessione ad internet sia attiva" + Environment.NewLine +
                            "3) Se usi la WiFi ed è possibile collegati con un cavo di rete" + Environment.NewLine +
                            "Provo a reinviare il file?",
                                                "Attenzione", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
                        {
                            Error = true;
                            backWorker.CancelAsync();
                            break;
                        }
                        i--;
                        numPassaggi = 0;
                        continue;
                    }
                    // Any other failure, including a negative ID that ends the loop at once, stops
                    // the batch and shows the last message if there is one.
                    Error = true;
                    backWorker.CancelAsync();
                    if (errorStr != "")
                        System.Windows.Forms.MessageBox.Show(errorStr);
                    break;
                }
                // Operazione riuscita annullo la variabile numPassaggi
                numPassaggi = 0;
                errorStr = "";

                // aggiorno l'IDFoto sull'elemento di tipo TemplateOrderEditrice
                if (fileToUpload.TipoInvio == tagTipoInvio.Pubblicazione)
                    fileToUpload.IDFotoPubblicazione = IDFotoCaricata;
                else
                    fileToUpload.IDFoto = IDFotoCaricata;

                FileSending++;
            }

            client.Close();
        }
        /// <summary>
        /// Solves w*h = pixResize with w/h fixed. For example, 4000x3000 with pixResize 3,000,000
        /// gives a ratio of 1.333, w = sqrt(4,000,000) = 2000 and h = sqrt(2,250,000) = 1500.
        /// </summary>
        private System.Windows.Size  GetNewSize(System.Windows.Size szOriginal, double pixResize)
        {
            double heigth = 0;
            double width = 0;
            double rapporto = szOriginal.Width / szOriginal.Height;
            width = Math.Sqrt(rapporto * pixResize);
            heigth = Math.Sqrt(pixResize / rapporto);
            return new System.Windows.Size(width, heigth);

        }

        /// <summary>
        /// Returns IDFoto only for an uncropped (0,0,1,1) photo that already has a positive IDFoto,
        /// and only when the server copy is at least as large as the size this upload would have;
        /// otherwise it returns 0. For example, a stored copy of 2000x1500 against a planned
        /// 3000x2000 gives 0, so the file is uploaded again.
        /// </summary>
        int EsisteSuServer(FileTransferServiceClient client, FileTransferInfo fileToUpload)
        {
            System.Windows.Rect areaCrop = ((H5FileInfo)fileToUpload).AreaCrop;
            if (areaCrop.X == 0 && areaCrop.Y == 0 && areaCrop.Width == 1 && areaCrop.Height == 1 && fileToUpload.IDFoto > 0 &&
                fileToUpload.TipologiaFile == TipoFile.Photo)
            {// questo invece serve per verificare che il file esista già sul server
             // Deve essere la stessa immagine non modificata per cui si elimina se qualcosa è stato modificato

                {
                    // The planned size per axis is the smaller of the resize target and the
                    // original.
                    double imgLX = fileToUpload.PixelResizeWidth < fileToUpload.PixelWidth ? fileToUpload.PixelResizeWidth : fileToUpload.PixelWidth;
                    double imgLY = fileToUpload.PixelResizeHeight < fileToUpload.PixelHeight ? fileToUpload.PixelResizeHeight : fileToUpload.PixelHeight;
                    FotoExistsEsito result = client.FileExists_V2(fileToUpload.IDFoto, fileToUpload.User, fileToUpload.PasswordCrypt,
                                                     fileToUpload.AccountGoogle, fileToUpload.Nominativo);
                    if (!result.IsFotoPresent) return 0;
                    System.Drawing.Size imgUploadSize = new System.Drawing.Size(Convert.ToInt32(Math.Round(imgLX)), Convert.ToInt32(Math.Round(imgLY)));
                    if (imgUploadSize.Width > result.WidthFoto || imgUploadSize.Height > result.HeigthFoto)
                        return 0;  //perderemmo qualità quindi ricarica
                    return fileToUpload.IDFoto;
                }
            }
            return 0;



        }
        /// <summary>
        /// Picks the stream to send: the in-memory edited image, else for multifoto the decrypted
        /// file, falling back to the raw file when decryption throws, else the raw file. Heading
        /// fonts are sent with ".fnt" added to the name. Returns the ID the service gives back.
        /// </summary>
        int SendPhoto(FileTransferServiceClient client, FileTransferInfo fileToUpload, System.Drawing.Size imgUploadSize, MemoryStream streamModified)
        {
            int idFotoCaricata = 0;

            string fileNamePath = System.IO.Path.GetFileName(fileToUpload.FileName);
            if (fileToUpload.TipologiaFile == TipoFile.HeadingFonts)
                fileNamePath = fileNamePath + ".fnt";
            Stream uploadStream;
            if (streamModified != null)
                uploadStream = streamModified;
            else
                if (fileToUpload.IsMultifoto)
                {
                    using (FileStream inStreamMyPhoto = new FileStream(fileToUpload.FileName, FileMode.Open,
                                                                          FileAccess.Read))
                    {
                        try
                        {
                            uploadStream = PyInfoData.Security.DecryptImage(inStreamMyPhoto);
                        }
                        catch
                        {
                            uploadStream = new FileStream(fileToUpload.FileName, FileMode.Open, FileAccess.Read);
                        }
                    }
                }
                 else
                    uploadStream = new FileStream(fileToUpload.FileName, FileMode.Open, FileAccess.Read);
            // When the edited MemoryStream is used, VerificaFileExist has already read it to
            // compute the MD5, so it is rewound here.
            uploadStream.Position = 0;
            // The using disposes the chosen stream, including the edited MemoryStream passed in by
            // DoWork.
            using (uploadStream)
            {
                using (StreamWithProgress parameterStream = new StreamWithProgress(uploadStream, this.backWorker))
                {
                    //The stream will tell back the progress of the upload
                    parameterStream.ProgressChanged += new EventHandler<StreamWithProgress.ProgressChangedEventArgs>(uploadStreamWithProgress_ProgressChanged);

                    //Send the file in chunks
                    idFotoCaricata = client.UploadFile_V2(fileToUpload.AccountGoogle, false, fileNamePath, fileToUpload.GUID, fileToUpload.IDFormato, uploadStream.Length, CommonData.Utility.GetMD5FileHash(uploadStream, false),
                                                        fileToUpload.Nominativo, fileToUpload.NumeroPagineLibro, fileToUpload.PasswordCrypt, (int)Math.Round((double)imgUploadSize.Height), (int)Math.Round((double)imgUploadSize.Width),
                                                        (int)fileToUpload.TipoInvio, (int)fileToUpload.TipologiaFile, fileToUpload.User, parameterStream);
                }
                uploadStream.Close();
                return idFotoCaricata;
            }
        }
               
        /// <summary>
        /// Asks the server for a stored file with this name, size and MD5, and returns its ID,
        /// which is 0 when there is none. Heading fonts return 0 at once without asking, so they
        /// are always sent.
        /// </summary>
        int VerificaFileExist(FileTransferServiceClient client, FileTransferInfo fileToUpload, System.Drawing.Size imgUploadSize, MemoryStream streamModified)
        {
            int idFotoCaricata = 0;
            
            string fileNamePath = System.IO.Path.GetFileName(fileToUpload.FileName);
            if (fileToUpload.TipologiaFile == TipoFile.HeadingFonts)
            {
                fileNamePath = fileNamePath + ".fnt";
                return idFotoCaricata;
            }
            Stream uploadStream;
            if (streamModified != null)
                uploadStream = streamModified;
            else
                if (fileToUpload.IsMultifoto)
                {
                    using (FileStream inStreamMyPhoto = new FileStream(fileToUpload.FileName, FileMode.Open,
                                                                          FileAccess.Read))
                    {
                        try
                        {
                            uploadStream = PyInfoData.Security.DecryptImage(inStreamMyPhoto);
                        }
                        catch
                        {
                            uploadStream = new FileStream(fileToUpload.FileName, FileMode.Open, FileAccess.Read);
                        }
                    }
                }
                else
                    uploadStream = new FileStream(fileToUpload.FileName, FileMode.Open, FileAccess.Read);
            uploadStream.Position = 0;
            idFotoCaricata = client.CheckFileExistMD5_V2(fileToUpload.User, fileToUpload.PasswordCrypt, fileNamePath, 0, (int)Math.Round((double)imgUploadSize.Height), (int)Math.Round((double)imgUploadSize.Width),
                                                        CommonData.Utility.GetMD5FileHash(uploadStream, false), fileToUpload.AccountGoogle, fileToUpload.Nominativo);
            return idFotoCaricata;
        }

        void uploadStreamWithProgress_ProgressChanged(object sender, StreamWithProgress.ProgressChangedEventArgs e)
        {
            if (e.Length != 0 && backWorker.WorkerReportsProgress)
            {
                // The percentage of the current file: for example 512 bytes read out of 2048 gives
                // 25. A zero length is skipped to avoid dividing by zero.
                backWorker.ReportProgress((int)(e.BytesRead * 100 / e.Length));
            }
        }


        void backWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Defaults to success, then cancellation is applied, and then an exception or the
            // Error flag overrides both with ufError.
            UploadFotoEsito Esitoupload = UploadFotoEsito.ufSuccesful;
            if (e.Cancelled)
                Esitoupload = UploadFotoEsito.ufCancelled;
            if (e.Error != null || Error)
                Esitoupload = UploadFotoEsito.ufError;
            if (UploadComplete != null)
                UploadComplete(this, new UploadFileCompleteEventArgs(Esitoupload, e.Error));
        }
                
        #endregion
    }

    public class UploadFileCompleteEventArgs : EventArgs
    {

        /// <summary>
        /// The exception that escaped DoWork; it is null when the failure was flagged through
        /// Error.
        /// </summary>
        public Exception ex;
        public UploadFotoEsito EsitoUpload;
        public UploadFileCompleteEventArgs(UploadFotoEsito EsitoUpload, Exception ex)
        {
            this.EsitoUpload = EsitoUpload;
            this.ex = ex;
        }

    }
    public class UploadFileProgressEventArgs : EventArgs
    {

        /// <summary>
        /// ProgressPercentange is for the current file only; FileSending is its zero-based index in
        /// the batch and TotFiles is the size of the batch.
        /// </summary>
        public UploadFileProgressEventArgs(int ProgressPercentange, int FileSending, int TotFiles)
        {
            this.FileSending = FileSending;
            this.ProgressPercentange = ProgressPercentange;
            this.TotFiles = TotFiles;
        }

        public int TotFiles { get; set; }
        public int FileSending { get; set; }
        public int ProgressPercentange { get; set; }

    }
}
