/*
 * Wraps a Facebook Graph client for a WPF photo control. It logs in with a saved token or a login
 * dialog, reads albums, photos and comments into observable collections, posts to the user's feed,
 * and downloads photos one after another. A login through DoLogin must come first, because every
 * Graph call goes through the client that login creates. A download runs as a chain on one
 * WebClient: each completion drops the head of a shared queue, writes the next photo's comments as
 * XML beside the image, starts that photo, and raises DownloadCompleted once the queue is empty.
 * LoadCommenti reads those XML files back.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using CommonData;
using Facebook;
using Facebook.Samples.AuthenticationTool;
using FacebookPhotoControl.DataModel;
using System.Xml.Serialization;
using System.IO;

namespace FacebookPhotoControl.Facebook
{  
    public class FacebookManager
    {
        #region Fieldsc
        

        /// <summary>
        /// Graph client built from FacebookToken; it stays null until DoLogin or LoginCallBack
        /// assigns it, so Graph calls made before a login would fail.
        /// </summary>
        FacebookClient fb;
        private const string AppId = "YOUR_APP_ID";
        private const string AppSecret = "YOUR_APP_SECRET";
        

        /// <summary>
        /// Permissions requested by the login dialog; they cover the user's photos and their
        /// friends' photos, which the album and photo queries read.
        /// </summary>
        private readonly string[] _extendedPermissions = new[] { "user_about_me", "user_photos","offline_access", "friends_photos" };
       
        /// <summary>
        /// Queue of photo IDs still to download; the head is the item in flight, and the completion
        /// handler removes it before starting the next one.
        /// </summary>
        private List<string> linkList;
        /// <summary>
        /// Bar for the current file, kept in a field so client_DownloadProgressChanged, which only
        /// receives the WebClient's event arguments, can reach it.
        /// </summary>
        private ProgressBar progressFile;
	
        #endregion

        #region Properties

        public string FacebookToken { get; set; }

        public DateTime TokenExpiration { get; set; }

        public bool Logged { get; set; }

        #endregion
        
        #region Constructor

        /// <summary>
        /// Takes a saved token and its expiry so that DoLogin can skip the dialog while the token
        /// is still valid; Logged starts false.
        /// </summary>
        public FacebookManager(string FacebookToken, DateTime TokenExpiration)
        {
            this.FacebookToken = FacebookToken;
            this.TokenExpiration = TokenExpiration;
        }

        #endregion

        #region Methods

        #region API
        
        /// <summary>
        /// Returns at once if already logged in. A saved token that is non-empty and not yet
        /// expired is reused without any dialog. Otherwise the modal dialog runs, and LoginCallBack
        /// either sets the state or throws NotLoggedException.
        /// </summary>
        public void DoLogin()
        {
            if (Logged)
                return;

            if (!string.IsNullOrEmpty(FacebookToken) && TokenExpiration > DateTime.Now)
            {
                this.FacebookToken = this.FacebookToken;
                fb = new FacebookClient(FacebookToken);
                Logged = true;
                return;
            }

            // ShowDialog blocks until the user closes the dialog, so FacebookOAuthResult is ready
            // when it is passed on.
            var loginDialog = new FacebookLoginDialog(AppId, _extendedPermissions, true);
            loginDialog.ShowDialog();
            LoginCallBack(loginDialog.FacebookOAuthResult);
        }
        
        /// <summary>
        /// Returns an empty collection rather than throwing when not logged in. Each album gets a
        /// cover URL built locally, with no extra request.
        /// </summary>
        public ObservableCollection<FacebookAlbum> GetAlbums()
        {
            if (!Logged)
                return new ObservableCollection<FacebookPhotoControl.DataModel.FacebookAlbum>();

            var result = fb.Get("me/albums?access_token=" + FacebookToken) as IDictionary<string, object>;
            var list = new ObservableCollection<FacebookAlbum>();
            // The Graph response keeps its items under "data"; each item is read dynamically by
            // key, so a missing "id" or "name" throws at runtime.
            dynamic a = result["data"];

            foreach (dynamic i in a)
            {
                FacebookAlbum fa = new FacebookAlbum { IDAlbum = i["id"], NomeAlbum = i["name"]  };
                
                fa.AlbumCoverPhotoLink = GetPhotoTmbLink(fa.IDAlbum, "album");
                list.Add(fa);
            }

            return list;
        }

        /// <summary>
        /// Reads a photo's comments. The author name comes from the nested "from" object, and the
        /// comment text from "message".
        /// </summary>
        public ObservableCollection<FacebookPhotoComments> GetPhotoComments(string IDFoto)
        {
            var result = fb.Get(IDFoto + "/comments?access_token=" + FacebookToken) as IDictionary<string, object>;
            var list = new ObservableCollection<FacebookPhotoComments>();
            dynamic a = result["data"];

            foreach (dynamic i in a)
            {
            
                FacebookPhotoComments fp = new FacebookPhotoComments { 
                    IDCommento = i["id"],
                    DataCommento = i["created_time"], 
                    Commento = i["message"],
                    From = i["from"]["name"],                   
                };
                
                list.Add(fp);
            }

            return list;
        }

        /// <summary>
        /// Posts a message with a picture URL to the user's own feed and throws NotLoggedException
        /// when there is no session.
        /// </summary>
        public void NewPost(string message, string picturelink){
            if (!Logged)
                throw new NotLoggedException();
            
            dynamic parameters = new ExpandoObject();
            parameters.message = message;
            parameters.picture = picturelink;
            
            var response = fb.Post("me/feed", parameters);
            var postId = response.id;
        }

        #endregion

        #region Others

        /// <summary>
        /// A null result means the dialog closed without any OAuth outcome. On success, the new
        /// token and its expiry replace the stored ones, so a caller that saves them can skip the
        /// dialog next time.
        /// </summary>
        private void LoginCallBack(FacebookOAuthResult facebookOAuthResult)
        {
            if (facebookOAuthResult == null)
                throw new NotLoggedException("Autorizzazione negata");

            if (facebookOAuthResult.IsSuccess)
            {
                this.TokenExpiration = facebookOAuthResult.Expires;
                this.FacebookToken = facebookOAuthResult.AccessToken;
                fb = new FacebookClient(FacebookToken);
                Logged = true;
            }
            else
            {
                Logged = false;
                // The exception text joins error, description and reason with ". ", for example
                // "access_denied. Permissions error. user_denied".
                throw new NotLoggedException(facebookOAuthResult.Error + ". " + facebookOAuthResult.ErrorDescription + ". " + facebookOAuthResult.ErrorReason);
            }
        }

        /// <summary>
        /// Lists an album's photos. The caption is optional, so its lookup is wrapped in try/catch
        /// and NomeFoto stays unset when the key is absent. Thumbnail and full URLs are built
        /// locally.
        /// </summary>
        public ObservableCollection<FacebookPhoto> GetPhotoList(FacebookAlbum SelectedAlbum)
        {
            var result = fb.Get(SelectedAlbum.IDAlbum + "/photos?access_token=" + FacebookToken) as IDictionary<string, object>;
            var list = new ObservableCollection<FacebookPhoto>();
            
            dynamic a;
            a = result["data"];
            
            foreach (dynamic i in a)
            {
                FacebookPhoto fp = new FacebookPhoto {  IDFoto = i["id"] };
                try
                {
                    fp.NomeFoto = i["name"];
                }
                catch
                {
                
                }
                fp.ThumbLink = GetPhotoTmbLink(fp.IDFoto, "album");
                fp.Link = GetPhotoLink(fp.IDFoto, "normal");
                list.Add(fp);
            }

            return list;
        }
        
        public string GetPhotoTmbLink(string IDFoto, string type)
        {
            return "https://graph.facebook.com/" + IDFoto + "/picture?access_token=" + FacebookToken + "&type=" + type;
        }

        private string GetPhotoLink(string IDFoto, string type)
        {
            return "https://graph.facebook.com/" + IDFoto + "/picture?access_token=" + FacebookToken + "&type=" + type;
        }

        #endregion

        #region WebServices

        #region File list download

        public event EventHandler<FileListEventArgs> DownloadCompleted;

        /// <summary>
        /// Prende in input una lista di link che rappresentano le immagini e salva tutto quanto nell'indirizzo di localPath specificato
        /// </summary>
        /// <param name="linkList">Lista link delle foto da scaricare</param>
        /// <param name="localPath">Directory in cui salvare il tutto</param>
        /// <param name="progressFile">Progress bar che rappresenta il progresso della foto</param>
        /// <param name="progressTotal">Progress bar che rappresenta il progresso totale</param>
        public void DownloadFileList(List<string> linkList, string localPath, ProgressBar progressFile, ProgressBar progressTotal)
        {           
            // The total bar counts finished photos; the completion handler adds one per file.
            progressTotal.Maximum = linkList.Count;

            this.progressFile = progressFile;
            // Copies the list because the chain removes items as it goes, which keeps the caller's
            // list intact.
            this.linkList = new List<string>(linkList);
            
            // building the local path list
            List<string> localPathList = new List<string>(linkList.Count);
            // Entries are photo IDs, because they are passed to GetPhotoComments and GetPhotoLink.
            // For example, localPath C:\pics and ID 123 give C:\pics\123.jpg.
            linkList.ForEach((x) => localPathList.Add(Path.Combine(localPath, x + ".jpg")));

            // saving the returning list
            var returnLocalPathList = new List<string>(localPathList);

            // An empty list starts nothing, and DownloadCompleted is not raised.
            if (this.linkList.Count > 0)
            {

                // One client serves the whole chain, and it starts only one file at a time, each
                // from the previous file's completion.
                WebClient client = new WebClient();
                
                //Check Event
                client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
                client.DownloadFileCompleted += new AsyncCompletedEventHandler((sender, e) =>
                {
                    if (progressTotal != null && progressTotal.IsLoaded)
                        progressTotal.Value++;

                    // A photo that failed or was cancelled is not reported as imported.
                    if (e.Error != null || e.Cancelled)
                        returnLocalPathList.Remove(localPathList[0]);

                    // Both queues drop their head together, so index 0 of each always refers to
                    // the same photo.
                    this.linkList.RemoveAt(0);
                    localPathList.RemoveAt(0);

                    if (this.linkList.Count > 0)
                    {
                        // Comments are fetched synchronously and saved before the image download
                        // starts. For example, C:\pics\124.jpg gets C:\pics\124.xml.
                        SaveCommenti(GetPhotoComments(this.linkList[0]), Path.ChangeExtension(localPathList[0],".xml"));
                        client.DownloadFileAsync(new Uri(GetPhotoLink(this.linkList[0],"normal")), localPathList[0]);

                    }
                    else
                    {
                        // The queue is empty here, so the bars are hidden, and the event carries
                        // only the paths of photos that did not fail or get cancelled.
                        progressTotal.Value = this.linkList.Count;
                        progressFile.Visibility = Visibility.Collapsed;
                        progressTotal.Visibility = Visibility.Collapsed;
                        if (DownloadCompleted != null)
                            DownloadCompleted(sender, new FileListEventArgs(returnLocalPathList));
                    }
                }
                );

                //Start
                SaveCommenti(GetPhotoComments(this.linkList[0]), Path.ChangeExtension(localPathList[0], ".xml"));
                // Starts the first photo; every later one is started from the completion handler.
                client.DownloadFileAsync(new Uri(GetPhotoLink(this.linkList[0],"normal")), localPathList[0]);
                

            }
        }
        
        #endregion

        #region Comments

        /// <summary>
        /// Writes comments as XML. FileMode.Create overwrites an existing file, and any failure is
        /// swallowed and reported only as false.
        /// </summary>
        private static bool SaveCommenti(ObservableCollection<FacebookPhotoComments> commenti, string filePath)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ObservableCollection<FacebookPhotoComments>));

                using (FileStream filestream = new FileStream(filePath, FileMode.Create))
                {
                    serializer.Serialize(filestream, commenti);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            
        }

        /// <summary>
        /// Loads comments saved beside a photo, for example C:\pics\123.jpg becomes
        /// C:\pics\123.xml. If the file is missing or unreadable, it returns an empty collection.
        /// </summary>
        public static ObservableCollection<FacebookPhotoComments> LoadCommenti(string filePath)
        {
            filePath = filePath.Replace(new FileInfo(filePath).Extension,".xml");
            var commenti = new ObservableCollection<FacebookPhotoComments>();

            try
            {
                

                XmlSerializer serializer = new XmlSerializer(typeof(ObservableCollection<FacebookPhotoComments>));

                using (FileStream filestream = new FileStream(filePath, FileMode.Open))
                {
                    commenti = (ObservableCollection<FacebookPhotoComments>)serializer.Deserialize(filestream);
                }

            }
            catch (Exception)
            {

            }

            return commenti;
        }

        #endregion

        /// <summary>
        /// Runs for each progress report of the current file and sets the bar to a whole
        /// percentage.
        /// </summary>
        private void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            if (progressFile != null && progressFile.IsLoaded)
            {
                double bytesIn = double.Parse(e.BytesReceived.ToString());
                double totalBytes = double.Parse(e.TotalBytesToReceive.ToString());
                // For example, 512 of 2048 bytes gives 25.0, and the truncation below yields 25.
                double percentage = bytesIn / totalBytes * 100;

                progressFile.Value = int.Parse(Math.Truncate(percentage).ToString());
            }
        }

        #endregion

        #endregion
    }
  
}
