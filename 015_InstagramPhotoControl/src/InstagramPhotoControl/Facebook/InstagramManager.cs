/*
 * Signs in to Instagram, lists the user's recent photos and downloads a chosen set of them, with
 * their comments, to a folder. DoLogin either accepts an existing access token or shows the login
 * dialog and exchanges the returned code for a token. GetPhotoList and the comment lookups use
 * that token through the shared config. DownloadFileList fetches files one at a time with a single
 * WebClient, starting each download from the previous completion, writing each photo's comments
 * beside it as XML, and raising DownloadCompleted once the queue is empty.
 */
using System.Net;
using System.Windows;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Controls;
using Facebook.Samples.AuthenticationTool;
using Facebook;
using InstagramPhotoControl.DataModel;
using InstaSharp;
using InstaSharp.Endpoints;
using System.Xml.Serialization;
using System.Collections.ObjectModel;

namespace InstagramPhotoControl.Facebook
{
    public class InstagramManager
    {
        const string AppId = @"YOUR_INSTAGRAM_CLIENT_ID";
        const string AppSecret = @"YOUR_INSTAGRAM_CLIENT_SECRET";

        public event EventHandler<FileListEventArgs> DownloadCompleted;
        /// <summary>
        /// One config is shared by the auth, user and comment endpoints; its redirect URI matches
        /// the one the login dialog waits for.
        /// </summary>
        private InstaSharp.InstagramConfig config = new InstaSharp.InstagramConfig("https://api.instagram.com/v1", "https://api.instagram.com/oauth", AppId, AppSecret, "http://localhost");

        /// <summary>
        /// Created only on the dialog path of DoLogin and used by LoginCallBack to exchange the
        /// code.
        /// </summary>
        private Auth auth;
        private ProgressBar progressFile;

        /// <summary>
        /// Working queue for the current download, whose head is the photo being fetched; it is a
        /// copy, so the caller's list is not shortened.
        /// </summary>
        List<InstagramPhoto> linkList;
        /// <summary>
        /// A null token leaves InstagramToken unset, so DoLogin will show the dialog.
        /// </summary>
        public InstagramManager(AuthInfo FacebookToken)
        {
            if (FacebookToken != null)
            {
                InstagramToken = FacebookToken;
            }

        }

        public AuthInfo InstagramToken
        {
            get;
            set;
        }

        public bool Logged { get; set; }

        /// <summary>
        /// Does nothing once logged in; a non-empty access token is accepted without calling the
        /// API, otherwise the modal dialog blocks until closed and its code is exchanged.
        /// </summary>
        public void DoLogin()
        {
            if (Logged) return;
            if (InstagramToken != null && !string.IsNullOrEmpty(InstagramToken.Access_Token))
            {
                Logged = true;
            }
            else
            {
                auth = new InstaSharp.Auth(config);
                InstagramLoginDialog instagramDialog = new InstagramLoginDialog(AppId);
                instagramDialog.ShowDialog();
                // If the dialog closes without reaching the redirect, Code is null and
                // LoginCallBack throws.
                LoginCallBack(instagramDialog.Code);
            }
            
        }
        private void LoginCallBack(string code)
        {
            if (!string.IsNullOrEmpty(code))
            {
                // RequestToken uses the auth created in DoLogin, so this can only run after that
                // step.
                InstagramToken = auth.RequestToken(code);
                Logged = true;
            }
            else
            {
                throw new System.Exception("Errore nel login");
            }

        }

        public ObservableCollection<InstagramPhoto> GetPhotoList()
        {
            // Without a login an empty collection is returned instead of an error.
            if (!Logged) return new ObservableCollection<InstagramPhoto>();
            ObservableCollection<InstagramPhoto> photoList = new ObservableCollection<InstagramPhoto>();
            // get the recent media.
            var users = new InstaSharp.Endpoints.Users.Authenticated (config, this.InstagramToken);
            var photoToDL = users.Recent();
            // On an API error the token is dropped and the login state reset, so a later DoLogin
            // prompts again.
            if (photoToDL.Meta.ErrorMessage != null)
            {
                InstagramToken = null;
                Logged = false;
                throw new System.Exception("Si è verificato un errore scaricando le foto: " + photoToDL.Meta.ErrorMessage);
            }
            InstagramPhoto ip;
            // Only the id and the standard and thumbnail URLs are copied; name and size keep their
            // defaults.
            foreach (var photo in photoToDL.Data)
            {
                ip = new InstagramPhoto();
                ip.IDFoto =photo.Id;
                ip.Link = photo.Images.StandardResolution.Url;
                ip.ThumbLink = photo.Images.Thumbnail.Url;
                photoList.Add(ip);
            }

            return photoList;
        }

        /// <summary>
        /// With an empty list no download starts, the bars stay visible and DownloadCompleted is
        /// not raised.
        /// </summary>
        public void DownloadFileList(List<InstagramPhoto> linkList,string localPath,ProgressBar progressFile,ProgressBar progressTotal)
        {
            progressTotal.Maximum = linkList.Count;
            this.progressFile = progressFile;
            this.linkList = new List<InstagramPhoto>(linkList);
            List<string> localPathList = new List<string>(linkList.Count);
            linkList.ForEach(x =>
            {
                // Each photo goes to its id plus ".jpg" inside localPath, e.g. "C:\foto" and id
                // "42" give "C:\foto\42.jpg"; this list stays index-aligned with linkList.
                localPathList.Add(Path.Combine(localPath, x.IDFoto + ".jpg"));

            });
            // Target paths, less any that failed, handed to DownloadCompleted after the working list
            // has been emptied.
            List<string> returnLocalPathList = new List<string>(localPathList);
            if(this.linkList.Count>0) {
                // One client is reused, so downloads run strictly one after another, each started
                // from the previous completion.
                WebClient client = new WebClient();
                client.DownloadProgressChanged += client_DownloadProgressChanged;
                client.DownloadFileCompleted += (sender, e) =>
                {
                    if (progressTotal != null)
                        if (progressTotal.IsLoaded)  progressTotal.Value += 1;
                    // Runs even if the download failed or was cancelled; such a path is dropped
                    // from the reported list.
                    if (e.Error != null || e.Cancelled)
                        returnLocalPathList.Remove(localPathList[0]);
                    // Dropping the head of both lists keeps photo and path aligned and advances
                    // the queue; with three photos, the third completion empties it.
                    this.linkList.RemoveAt(0);
                    localPathList.RemoveAt(0);
                    if (this.linkList.Count > 0)
                    {
                        //Al 100% scarico anche il file dei commenti
                        SaveCommenti(
                            this.GetPhotoComments(this.linkList[0]),
                        //the xml must have the same name as the photo file
                            Path.ChangeExtension(
                                localPathList[0],
                                ".xml"));

                        // The next photo's comments are fetched and written synchronously before
                        // its download starts, so the XML is written even if the image then fails.
                        client.DownloadFileAsync(new Uri(this.linkList[0].Link), localPathList[0]);

                    }
                    else
                    {
                        progressTotal.Value = this.linkList.Count;
                        // Both bars are hidden once the queue is empty, before subscribers are
                        // told.
                        progressFile.Visibility = Visibility.Hidden;
                        progressTotal.Visibility = Visibility.Hidden;
                        if (DownloadCompleted != null)
                            DownloadCompleted(sender, new FileListEventArgs(returnLocalPathList));

                    }
                };
                //first photo comments:
                SaveCommenti(
                        GetPhotoComments(this.linkList[0]),
                    //the xml must have the same name as the photo file
                        Path.ChangeExtension(
                            localPathList[0],
                            ".xml"));
                //when starting get the file commetns
                client.DownloadFileAsync(new Uri(this.linkList[0].Link), localPathList[0]);
            }
        }

        private InstagramCommentsList GetPhotoComments(InstagramPhoto instagramPhoto)
        {
            InstagramCommentsList photoComments = new InstagramCommentsList();
            var endpoint = new InstaSharp.Endpoints.Comments.Authenticated (config, this.InstagramToken);
            // A null response yields an empty list, which is still written out as an XML file.
            var resp = endpoint.Get(instagramPhoto.IDFoto);
            if (resp != null)
                foreach (var comment in resp.Data)
                {
                    photoComments.Add(new InstagramPhotoComments()
                    {
                        From = comment.From.FullName,
                        DataCommento = comment.CreatedTime,
                        Commento = comment.Text
                    });
                }
            return (photoComments);
        }

        /// <summary>
        /// Any I/O or serialization error is caught and reported as false; FileMode.Create
        /// overwrites an existing file of the same name.
        /// </summary>
        private static bool SaveCommenti(InstagramCommentsList commenti, string filePath)
        {
            try
            {
                XmlSerializer xmlS = new XmlSerializer(typeof(InstagramCommentsList));
                using (FileStream file = new FileStream(filePath, FileMode.Create))
                {
                    xmlS.Serialize(file, commenti);
                }
                return (true);
            }
            catch (Exception)
            {
                return (false);
            }
        }

        void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            if (progressFile != null)
                if (progressFile.IsLoaded)
                {
                    // The percentage is truncated to a whole number, e.g. 512 of 2048 bytes gives
                    // 25.
                    double bytesIn = double.Parse(e.BytesReceived.ToString());
                    double totalBytes = double.Parse(e.TotalBytesToReceive.ToString());
                    double percentage = bytesIn / totalBytes * 100;
                    progressFile.Value = int.Parse(
                        Math.Truncate(percentage).ToString());
                }
        }


       

    }

    /// <summary>
    /// Carries the local paths of the downloaded photos to DownloadCompleted subscribers.
    /// </summary>
    public class FileListEventArgs : EventArgs
    {
        public List<string> FileList { get; set; }

        public FileListEventArgs(List<string> fileList)
        {
            FileList = fileList;

        }
    }
}
