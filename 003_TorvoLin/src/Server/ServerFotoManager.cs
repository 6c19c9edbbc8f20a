/*
 * Downloads the photos of one order detail into a local folder, one file at a time. DownloadFoto
 * asks the server for the photo list, makes sure the target folder exists, reports the photo count
 * through SetMaximum and hands the list to LoadFromWeb. LoadFromWeb turns each photo into a
 * download request and chains the requests. Each completion raises StepIt, records the saved file
 * and starts the next request. The last completion raises DownloadFileCompleted with every saved
 * path.
 */
using FileTransfer;
using FileTransfer.Download;
using TorvoLin.Manager;
using CalroBex;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace TorvoLin.Server
{
    public class ServerFotoManager
    {
        public event EventHandler<CommonData.EventArgsInt> SetMaximum;
        public event EventHandler StepIt;
        public event EventHandler<CommonData.EventArgsInfoFile> DownloadFileCompleted;

        public void DownloadFoto(int IDDett, string user, string pwd, string path, string accountgoogle, string nominativogoogle)
        {
            List<FileTransfer.FileTransferClient.DownloadFotoInfo> FotoList = GetFotoDettOrdine(IDDett, user, pwd, accountgoogle, nominativogoogle);
            if(!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            if (SetMaximum != null)
            {
                SetMaximum(this, new CommonData.EventArgsInt(FotoList.Count));
            }

            // Files go into a subfolder named after the detail id, e.g. IDDett 123 gives path\123.
            var dwnpath = System.IO.Path.Combine(path, IDDett.ToString());
            LoadFromWeb(FotoList,user,pwd, dwnpath, accountgoogle, nominativogoogle);  
        }

        private List<FileTransfer.FileTransferClient.DownloadFotoInfo> GetFotoDettOrdine(int IDDett, string user, string pwd, string accountgoogle, string nominativo)
        {
            // The password is sent encrypted, while the account name is passed on as given.
            var newpwd = CryptManager.Encrypt(pwd, "CRYPT_KEY_PLACEHOLDER");
            var newaccountgooglecrypt = CryptManager.Encrypt(accountgoogle, "CRYPT_KEY_PLACEHOLDER");
            return Utility.GetDettOrdineFiles(IDDett, user, newpwd, accountgoogle, nominativo);
        }

        public void LoadFromWeb(List<FileTransfer.FileTransferClient.DownloadFotoInfo> idFotoList, string user, string pwd, string FilePath,string AccountGoogle,string NominativoGoogle)
        {
           // Encrypted once and shared by every request built below.
           string pwdcrypt = CryptManager.Encrypt(pwd, "CRYPT_KEY_PLACEHOLDER");
            List<CommonData.FileDownloadInfo> nodiSyncable = new List<CommonData.FileDownloadInfo>();
            foreach (var file in idFotoList)
            {
                CommonData.FileDownloadInfo node = new CommonData.FileDownloadInfo();
                node.IDFile = file.IDFoto;
                // Each file is named by its photo id plus its extension, e.g. IDFoto 42 with
                // ".jpg" becomes 42.jpg inside FilePath.
                node.NomeFile = Path.Combine(FilePath, file.IDFoto.ToString() + file.Estensione);
                node.User = user;
                node.PasswordCrypt = pwdcrypt;
                node.AccountGoogle = AccountGoogle;
                node.Nominativo = NominativoGoogle;
                node.TipoFileDwnld = CommonData.TipoFileDownload.DownloadFotoOrdine;
                nodiSyncable.Add(node);
            }
            var FileScaricati = new List<CommonData.InfoFile>();

            if (nodiSyncable.Count > 0)
            {
                CommonData.FileDownloadInfo toDownload;
                DownloadManager dwn = new DownloadManager();

                // Requests are chained rather than started together. Only one is in flight at a
                // time, so the file that just finished is the head of nodiSyncable and RemoveAt(0)
                // drops it before the next head is requested.
                dwn.AgganciaEvento((sender, e) =>
                {
                    if (StepIt != null)
                    {
                        StepIt(this, new EventArgs());
                    }

                    FileScaricati.Add(new CommonData.InfoFile() { FullPath = e.DownloadedFile.NomeFile });
                    nodiSyncable.RemoveAt(0);
                    if (nodiSyncable.Count > 0)
                    {
                        toDownload = nodiSyncable[0];
                        dwn.RequestAsync(toDownload, FilePath);
                    }
                    else
                    {
                        // Once the queue is empty, the handler is detached before completion is
                        // reported.
                        dwn.DistaccaEvento();
                        if (DownloadFileCompleted != null)
                        {
                            DownloadFileCompleted(sender, new CommonData.EventArgsInfoFile(FileScaricati));
                        }
                    }
                });
                toDownload = nodiSyncable[0];
                dwn.RequestAsync(toDownload, FilePath);
            }
            else
            {
                // With no photos, completion is raised at once, with a null sender and an empty
                // list.
                if (DownloadFileCompleted != null)
                {
                    DownloadFileCompleted(null, new CommonData.EventArgsInfoFile(FileScaricati));
                }
            }
        }




    }
}
