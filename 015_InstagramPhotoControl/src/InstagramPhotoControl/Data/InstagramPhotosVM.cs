/*
 * A view model that logs in through InstagramManager, loads the photo list once, tracks which
 * photos the user has selected and hands that selection to the manager for download into a folder.
 * The folder is created in the constructor. GetPhotoList must succeed before the list exists;
 * after that, later calls do nothing. Selection lives in SelectedPhotos and is copied onto each
 * photo's Selected flag whenever a new list is assigned. Status text, the count and the list reach
 * the UI through PropertyChanged.
 */
using InstaSharp;
using InstagramPhotoControl.DataModel;
using InstagramPhotoControl.Facebook;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO; 
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace InstagramPhotoControl.Data
{
    public class InstagramPhotosVM : INotifyPropertyChanged
    {
        public InstagramManager InstagramMng { get; set; }
        string facebookPath;

        public int SelectedPhotosCount
        {
            get
            {
                return this.SelectedPhotos.Count;
            }
        }


        /// <summary>
        /// Adding a photo that is already present is ignored, so the count changes, and is
        /// announced, only on a real change.
        /// </summary>
        public void AddToSelectPhoto(InstagramPhoto elem)
        {
            if (!this.SelectedPhotos.Contains(elem))
            {
                this.SelectedPhotos.Add(elem);
                NotifyPropertyChanged("SelectedPhotosCount");
            }
        }
        public void RemoveFromSelectedPhoto(InstagramPhoto elem)
        {
            if (this.SelectedPhotos.Contains(elem))
            {
                this.SelectedPhotos.Remove(elem);
                NotifyPropertyChanged("SelectedPhotosCount");
            }
        }

        /// <summary>
        /// Changing this public field directly bypasses the count notification that
        /// AddToSelectPhoto and RemoveFromSelectedPhoto raise.
        /// </summary>
        public List<InstagramPhoto> SelectedPhotos = new List<InstagramPhoto>();



        public InstagramPhotosVM(AuthInfo FacebookToken, string facebookPath)
        {
            this.facebookPath = facebookPath;
            // Creating the folder up front means DownloadSelectedFoto can write into it without
            // checking.
            if (!System.IO.Directory.Exists(facebookPath))
                System.IO.Directory.CreateDirectory(facebookPath);

            InstagramMng = new InstagramManager(FacebookToken);
            DataLoaded = false;

        }


        string infoDownload;
        public string InfoDownload
        {
            get
            {
                return infoDownload;
            }
            set
            {
                infoDownload = value;
                NotifyPropertyChanged("InfoDownload");
            }
        }

        InstagramPhoto selectedFoto;
        public InstagramPhoto SelectedFoto
        {
            get
            {
                return selectedFoto;
            }
            set
            {
                selectedFoto = value;
                NotifyPropertyChanged("SelectedFoto");
            }
        }


        ObservableCollection<InstagramPhoto> instagramPhotoList;
        public ObservableCollection<InstagramPhoto> InstagramPhotoList
        {
            get
            {
                return instagramPhotoList;
            }
            set
            {
                if (instagramPhotoList != value)
                {
                    instagramPhotoList = value;
                    // Re-marks each item from SelectedPhotos, so a photo chosen earlier shows as
                    // selected again in a newly assigned list.
                    foreach (var item in instagramPhotoList)
                        item.Selected = this.SelectedPhotos.Contains(item);

                    NotifyPropertyChanged("InstagramPhotoList");
                    // HasPhoto is computed from the list and has no setter, so it is announced
                    // here.
                    NotifyPropertyChanged("HasPhoto");
                }
            }
        }

        public bool HasPhoto
        {
            get
            {
                if (this.InstagramPhotoList != null)
                    return this.InstagramPhotoList.Count > 0;
                else
                    return false;
            }
        }

        bool logged;
        public bool Logged
        {
            get
            {
                return logged;
            }
            set
            {
                logged = value;
                NotifyPropertyChanged("Logged");
            }
        }

        bool DataLoaded;
        public void GetPhotoList()
        {
            InfoDownload = "Download foto in corso...";
            // Always cleared in the finally block, even when login throws.
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                // DataLoaded becomes true only after login and fetch both succeed. A failed login
                // or an exception leaves it false, so the next call tries again.
                if (!this.DataLoaded)
                {
                    this.InstagramMng.DoLogin();

                    if (this.InstagramMng.Logged)
                    {
                        this.Logged = true;
                        this.InstagramPhotoList = InstagramMng.GetPhotoList();
                        this.DataLoaded = true;

                    }
                    else
                        InfoDownload = "Errore in fase di login";
                }

            }
            catch (Exception e)
            {
                InfoDownload = "Errore in fase di login: " + e.Message;
                
            }
            finally
            {
                Mouse.OverrideCursor = null;
                // InfoDownload was set at the start, so it is never null here. For example,
                // "Errore in fase di login" stays on screen, while the starting message is cleared
                // to an empty string.
                if (!InfoDownload.Contains("Errore"))
                    InfoDownload = "";
            }
        }

        int progressDownload;
        public int ProgressDownload
        {
            get
            {
                return progressDownload;
            }
            set
            {
                progressDownload = value;
                NotifyPropertyChanged("ProgressDownload");
            }
        }

        public void DownloadSelectedFoto(ProgressBar progressFile, ProgressBar progressTotal)
        {
            // With nothing selected, only the message changes and the progress bars are left
            // untouched.
            if (this.SelectedPhotos.Count == 0)
            {
                InfoDownload = "Nessuna foto selezionata";
            }
            else
            {
                InfoDownload = "Download in corso...";
                progressFile.Visibility = System.Windows.Visibility.Visible;
                progressTotal.Visibility = System.Windows.Visibility.Visible;

                // Both bars are reset before the manager, which receives them and the target
                // folder, fills them.
                progressFile.Value = 0;
                progressTotal.Value = 0;
                InstagramMng.DownloadFileList(this.SelectedPhotos, this.facebookPath, progressFile, progressTotal);
            }
        }



        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// When nothing is subscribed, the notification is skipped.
        /// </summary>
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }


}
