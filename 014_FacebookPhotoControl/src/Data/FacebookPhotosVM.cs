/*
 * Keeps the state behind a photo picker for an online account: the loaded albums, the photos of
 * the current album, and a list of photo IDs chosen for download. On construction it ensures the
 * download folder exists, builds a FacebookManager from the token, and subscribes to that
 * manager's DownloadCompleted event. GetAlbums logs in and loads the albums. Setting SelectedAlbum
 * loads that album's photos through GetPhoto, and the photo list setter marks each photo whose ID
 * is already chosen. DownloadSelectedFoto hands the chosen IDs to the manager, and the completion
 * handler clears every selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using FacebookPhotoControl.DataModel;
using FacebookPhotoControl.Facebook;

namespace FacebookPhotoControl.Data
{
  public class FacebookPhotosVM : INotifyPropertyChanged
  {
    ObservableCollection<FacebookAlbum> facebookAlbumList;
    string facebookPath;
    string infoDownload;
    FacebookAlbum selectedAlbum;
    FacebookPhoto selectedFoto;
    ObservableCollection<FacebookPhoto> facebookPhotoList;
    bool logged;
    /// <summary>
    /// Set once albums or photos load; while true, GetAlbums neither logs in again nor reloads.
    /// </summary>
    bool DataLoaded = false;
    int progressDownload;
    public FacebookManager FacebookMng { get; set; }

    /// <summary>
    /// Holds photo IDs, not photo objects, so choices survive switching albums even though each
    /// album switch loads new photo instances.
    /// </summary>
    public List<string> SelectedPhotos = new List<string>();

    public int SelectedPhotosCount
    {
      get
      {
        return SelectedPhotos.Count;
      }
    }

    public void AddToSelectPhoto(DataModel.FacebookPhoto elem)
    {
      // The guard keeps each ID at most once, so checking a photo that is already chosen (e.g. by
      // a select-all) leaves the count unchanged.
      if (!SelectedPhotos.Contains(elem.IDFoto))
      {
        SelectedPhotos.Add(elem.IDFoto);
        NotifyPropertyChanged("SelectedPhotosCount");
      }
    }
    public void RemoveFromSelectedPhoto(DataModel.FacebookPhoto elem)
    {
      if (SelectedPhotos.Contains(elem.IDFoto))
      {
        SelectedPhotos.Remove(elem.IDFoto);
        NotifyPropertyChanged("SelectedPhotosCount");
      }
    }


    public FacebookPhotosVM(string FacebookToken, DateTime TokenExpiration, string facebookPath)
    {
      this.facebookPath = facebookPath;

      if (!Directory.Exists(facebookPath))
        Directory.CreateDirectory(facebookPath);

      FacebookMng = new Facebook.FacebookManager(FacebookToken, TokenExpiration);
      // This handler runs on every completed download and resets the whole selection.
      FacebookMng.DownloadCompleted += new EventHandler<FileListEventArgs>(FacebookMng_DownloadComleted);

      FacebookAlbumList = new ObservableCollection<FacebookAlbum>();
      DataLoaded = false;
    }

    void FacebookMng_DownloadComleted(object sender, FileListEventArgs e)
    {
      SelectedPhotos.Clear();
      NotifyPropertyChanged("SelectedPhotosCount");
      // Unchecks the album and photo checkboxes bound to Selected so the screen matches the
      // now-empty ID list.
      foreach (var item in this.FacebookAlbumList)
      {
        item.Selected = false;
      }

      foreach (var item in this.FacebookPhotoList)
      {
        item.Selected = false;
      }

      this.InfoDownload = "Foto importate correttamente. Le troverai nella lista delle tue foto.";
      
    }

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

    public DataModel.FacebookAlbum FirstSelectedAlbum { get; set; }
    public DataModel.FacebookAlbum SelectedAlbum
    {
      get
      {
        return selectedAlbum;
      }
      set
      {
        selectedAlbum = value;
        // Records the first album assigned; later assignments leave it unchanged.
        if (FirstSelectedAlbum == null)
          FirstSelectedAlbum = selectedAlbum;

        NotifyPropertyChanged("SelectedAlbum");
        // Runs synchronously inside the setter, so a binding that changes the album waits for the
        // photo list to load.
        GetPhoto();
      }
    }

    public DataModel.FacebookPhoto SelectedFoto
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

    public ObservableCollection<DataModel.FacebookAlbum> FacebookAlbumList
    {
      get
      {
        return facebookAlbumList;
      }
      set
      {
        facebookAlbumList = value;
        NotifyPropertyChanged("FacebookAlbumList");
      }
    }

    public ObservableCollection<DataModel.FacebookPhoto> FacebookPhotoList
    {
      get
      {
        return facebookPhotoList;
      }
      set
      {
        // Assigning the same collection again skips the re-marking and the notifications.
        if (facebookPhotoList != value)
        {
          facebookPhotoList = value;
          foreach (FacebookPhoto foto in facebookPhotoList)
          {
            // Restores check marks for photos chosen earlier, possibly while a different album was
            // shown.
            foto.Selected = SelectedPhotos.Contains(foto.IDFoto);
          }
          NotifyPropertyChanged("FacebookPhotoList");
          // HasPhoto is computed from this list, so it is raised here along with it.
          NotifyPropertyChanged("HasPhoto");
        }
      }
    }

    public bool HasPhoto
    {
      get
      {
        if (FacebookPhotoList == null)
          return false;
        else
          return FacebookPhotoList.Count > 0;
      }
    }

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

    public void GetAlbums()
    {
      InfoDownload = "Download album in corso...";
      System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
      try
      {
        // After the first successful load, later calls only set and then clear the status text.
        if (!DataLoaded)
        {
          FacebookMng.DoLogin();
          if (FacebookMng.Logged)
          {
            Logged = true;
            FacebookAlbumList = FacebookMng.GetAlbums();
            DataLoaded = true;
          }
          else
            InfoDownload = "Errore in fase di login";

        }
      }
      catch (Exception ex)
      {
        InfoDownload = "Errore in fase di login: " + ex.Message;
      }

      finally
      {
        System.Windows.Input.Mouse.OverrideCursor = null;
        // Error texts set above begin with the word checked here, so they stay visible while
        // success leaves an empty status.
        if (!InfoDownload.Contains("Errore"))
          InfoDownload = "";
      }
    }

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
      // An empty selection stops here with a message, and the progress bars are left untouched.
      if (SelectedPhotos.Count == 0)
      {
        InfoDownload = "Nessuna foto selezionata";
        return;
      }
      InfoDownload = "Download in corso...";
      progressFile.Visibility = System.Windows.Visibility.Visible;
      progressTotal.Visibility = System.Windows.Visibility.Visible;
      progressFile.Value = 0;
      progressTotal.Value = 0;
      // The download folder is the one the constructor created.
      FacebookMng.DownloadFileList(SelectedPhotos, facebookPath, progressFile, progressTotal);
    }

    public void GetPhoto()
    {
      InfoDownload = "Download foto in corso...";
      System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
      // There is no catch, so a failure reaches the caller after the cursor and status are reset.
      try
      {
        FacebookPhotoList = FacebookMng.GetPhotoList(SelectedAlbum);
        DataLoaded = true;
      }
      finally
      {
        InfoDownload = "";
        System.Windows.Input.Mouse.OverrideCursor = null;
      }
    }

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;
    #endregion

    private void NotifyPropertyChanged(String info)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(info));
      }
    }
  }
}
