/*
 * Code-behind for a user control that shows albums and photos with checkboxes and imports the
 * checked ones. The host must call Init with a token, expiry and folder before LoadData, which
 * binds the control to a FacebookPhotosVM and loads the albums. Checkbox handlers read the album
 * or photo from the checkbox Tag and add or remove photo IDs in the view model. Importing starts
 * the download and passes the manager's completion event on to the host through
 * FacebookControl_Completed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using FacebookPhotoControl.Data;
using FacebookPhotoControl.DataModel;
using FacebookPhotoControl.Facebook;

namespace FacebookPhotoControl
{
  public partial class FacebookControl : UserControl
  {
    /// <summary>
    /// Defaults to false; the change callback shows or hides button2, the button whose click runs
    /// ImportaFotoSelezionate.
    /// </summary>
    public static DependencyProperty IsWizardProperty = DependencyProperty.Register("IsWizard", typeof(bool), typeof(FacebookControl), new PropertyMetadata(false, OnIsWizardChanged));

    public event FacebookControl_Completed_Delegate FacebookControl_Completed;
    public delegate void FacebookControl_Completed_Delegate(object sender, FileListEventArgs e);

    public FacebookControl()
    {
      InitializeComponent();
    }

    public bool IsWizard
    {
      get { return (bool)GetValue(IsWizardProperty); }
      set { SetValue(IsWizardProperty, value); }
    }

    private static void OnIsWizardChanged(System.Windows.DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      FacebookControl ctrl = (FacebookControl)d;
      if ((bool)e.NewValue == true)
        ctrl.button2.Visibility = System.Windows.Visibility.Collapsed;
      else
        ctrl.button2.Visibility = System.Windows.Visibility.Visible;
    }

    /// <summary>
    /// Reads through FacebookVM, so it needs Init to have run first.
    /// </summary>
    public string FacebookToken
    {
      get
      {
        return FacebookVM.FacebookMng.FacebookToken;
      }
    }
    public DateTime TokenExpiration
    {
      get
      {
        return FacebookVM.FacebookMng.TokenExpiration;
      }
    }

    public string FotoFolder { get; set; }

    public FacebookPhotosVM FacebookVM { get; set; }

    private void button1_Click(object sender, RoutedEventArgs e)
    {
      LoadData();
    }

    bool Initalized = false;
    /// <summary>
    /// Only the first call creates the view model; later calls mark the control initialized but
    /// keep the earlier token and folder.
    /// </summary>
    public void Init(string token,DateTime TokenEpiration, string photoFolder)
    {
      Initalized = true;
      if (FacebookVM == null)
      {
        FacebookVM = new FacebookPhotosVM(token, TokenEpiration, photoFolder);
      }
    }

    public void LoadData()
    {
      if (!Initalized)
        throw new Exception("Controllo non inizializzato. Chiama Inizi prima");
      // DataContext is set before GetAlbums so bindings see the album list once it is assigned.
      this.DataContext = FacebookVM;

      FacebookVM.GetAlbums();
    }

    private void Foto_DoubleClick(object sender, MouseButtonEventArgs e)
    {
    }

    private void Album_Checked(object sender, RoutedEventArgs e)
    {
      FacebookAlbum album = ((sender as CheckBox).Tag as FacebookAlbum);
      System.Collections.ObjectModel.ObservableCollection<DataModel.FacebookPhoto> selectedList = null;
      // For the album on screen, its displayed photo instances are used so their checkboxes
      // update. Any other album has its photo list fetched through the manager just to collect
      // IDs.
      if (album == FacebookVM.SelectedAlbum)
        selectedList = FacebookVM.FacebookPhotoList;
      else
        selectedList = FacebookVM.FacebookMng.GetPhotoList(album);

      SelectAllFoto(selectedList);
    }

    private void SelectAllFoto(System.Collections.ObjectModel.ObservableCollection<FacebookPhotoControl.DataModel.FacebookPhoto> selectedList)
    {
      foreach (DataModel.FacebookPhoto foto in selectedList)
      {
        foto.Selected = true;
        // AddToSelectPhoto skips IDs already chosen, so selecting all twice keeps the count
        // correct.
        FacebookVM.AddToSelectPhoto(foto);
      }
    }

    private void Album_Unchecked(object sender, RoutedEventArgs e)
    {
      FacebookAlbum album = ((sender as CheckBox).Tag as FacebookAlbum);
      System.Collections.ObjectModel.ObservableCollection<DataModel.FacebookPhoto> selectedList = null;
      if (album == FacebookVM.SelectedAlbum)
        selectedList = FacebookVM.FacebookPhotoList;
      else
        selectedList = FacebookVM.FacebookMng.GetPhotoList(album);

      // Removes by ID, so photos chosen while the album was shown are unchosen even when a new
      // list is fetched here.
      foreach (DataModel.FacebookPhoto foto in selectedList)
      {
        foto.Selected = false;
        FacebookVM.RemoveFromSelectedPhoto(foto);
      }
    }

    private void Photo_Uncheck(object sender, RoutedEventArgs e)
    {
      // Each photo checkbox carries its FacebookPhoto in Tag.
      FacebookPhoto foto = ((sender as CheckBox).Tag as FacebookPhoto);
      FacebookVM.RemoveFromSelectedPhoto(foto);
    }

    private void Photo_Check(object sender, RoutedEventArgs e)
    {
      FacebookPhoto foto = ((sender as CheckBox).Tag as FacebookPhoto);
      FacebookVM.AddToSelectPhoto(foto);
    }

    private void button2_Click(object sender, RoutedEventArgs e)
    {
      ImportaFotoSelezionate();
    }

    private void SelectAll_Click(object sender, RoutedEventArgs e)
    {
      // Before any album is chosen the photo list is null, and the click does nothing.
      if (FacebookVM.FacebookPhotoList != null)
        SelectAllFoto(FacebookVM.FacebookPhotoList);
    }

    public void ImportaFotoSelezionate()
    {
      FacebookVM.DownloadSelectedFoto(progressBar1,progressBar2);
      // Removing before adding keeps a single subscription across repeated imports. Delegates for
      // the same method on the same instance compare equal, so the removal matches the earlier
      // one. The view model subscribed in its constructor, so its handler clears the selection
      // before this one forwards the event.
      FacebookVM.FacebookMng.DownloadCompleted -= new EventHandler<FileListEventArgs>(FacebookMng_DownloadCompleted);
      FacebookVM.FacebookMng.DownloadCompleted += new EventHandler<FileListEventArgs>(FacebookMng_DownloadCompleted);
    }

    void FacebookMng_DownloadCompleted(object sender, FileListEventArgs e)
    {
      // Forwards the manager's sender and file list unchanged to the host.
      if (FacebookControl_Completed != null)
        FacebookControl_Completed.Invoke(sender, e);
    }
  }
}
