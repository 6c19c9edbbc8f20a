/*
 * Hosts the photo picker. Init creates the view model from a token and folder, LoadData binds it
 * and fetches the photo list, and check boxes or select-all feed the view model's selection.
 * Importing hands the selection and both progress bars to the view model, and the manager's
 * DownloadCompleted is relayed out as InstagramControl_Completed. IsWizard hides the import
 * button, leaving ImportaFotoSelezionate to be called from code.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using InstagramPhotoControl.DataModel;

using Facebook;
using InstagramPhotoControl.Data;
using InstagramPhotoControl.Facebook;
using System.Xml.Serialization;
using System.Linq.Expressions;
using InstaSharp;
using InstaSharp.Endpoints;


namespace InstagramPhotoControl
{
    public partial class InstagramControl : UserControl
    {
        public static DependencyProperty IsWizardProperty =
    DependencyProperty.Register("IsWizard", typeof(bool),
      typeof(InstagramControl), new PropertyMetadata(false, OnIsWizardChanged));

        public bool IsWizard
        {
            get { return (bool)GetValue(IsWizardProperty); }
            set { SetValue(IsWizardProperty, value); }
        }
        /// <summary>
        /// Runs on every change of IsWizard, toggling button2 between collapsed and visible.
        /// </summary>
        private static void OnIsWizardChanged(DependencyObject d,
        DependencyPropertyChangedEventArgs e)
        {
            InstagramControl fc = (InstagramControl)d;
            if ((bool)e.NewValue)
                fc.button2.Visibility = Visibility.Collapsed;
            else
                fc.button2.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Reads through the view model, so using it before Init has created one throws a null
        /// reference.
        /// </summary>
        public AuthInfo InstagramToken
        {
            get { return InstagramVM.InstagramMng.InstagramToken; }
        }

        string _targetImage;
        public string FotoFolder
        {
            get { return _targetImage; }
            set { _targetImage = value; }
        }

        InstagramPhotosVM _instagram;
        public InstagramPhotosVM InstagramVM
        {
            get { return _instagram; }
            set { _instagram = value; }
        }

        /// <summary>
        /// Set by Init and checked by LoadData, which throws if Init has not run.
        /// </summary>
        bool Initalized = false;
        public InstagramControl()
        {
            InitializeComponent();
        }

        public delegate void InstagramControl_Completed_Delegate(object sender, FileListEventArgs e);
        public event InstagramControl_Completed_Delegate InstagramControl_Completed;

        void button1_Click(object sender, RoutedEventArgs e)
        {
            LoadData();
        }

        public void Init(
            AuthInfo token,
            DateTime TokenEpiration,
            string photoFolder
            )
        {
            Initalized = true;

            // A view model already present is kept, so a later Init with another token or folder
            // changes only the flag.
            if(InstagramVM==null)
                InstagramVM = new InstagramPhotosVM(token,photoFolder);

        }

        public void LoadData()
        {
            if (!Initalized) throw new Exception("Controllo non inizializzato. Chiama Inizi prima");
            // DataContext is set here rather than in Init, so bindings see the view model only
            // once loading starts.
            this.DataContext = InstagramVM;
            InstagramVM.GetPhotoList();
        }

        private void Foto_DoubleClick(object sender, MouseButtonEventArgs e)
        {


        }

        private void SelectAllFoto(ObservableCollection<InstagramPhoto> photoList)
        {
            foreach (InstagramPhoto ph in photoList)
            {
                // Setting Selected notifies bound check boxes; the photo is also added to the view
                // model's selection directly.
                ph.Selected = true;
                InstagramVM.AddToSelectPhoto(ph);
            }

        }

        void Photo_Uncheck(object sender, RoutedEventArgs e)
        {
            // The check box Tag carries its photo, so the view model's selection follows each
            // check and uncheck.
            InstagramPhoto item = (sender as CheckBox).Tag as InstagramPhoto;
            InstagramVM.RemoveFromSelectedPhoto(item);
        }
        void Photo_Check(object sender, RoutedEventArgs e)
        {
            InstagramPhoto item = (sender as CheckBox).Tag as InstagramPhoto;
            InstagramVM.AddToSelectPhoto(item);
        }

        
        private void button2_Click(object sender, RoutedEventArgs e)
        {
            ImportaFotoSelezionate();
        }

        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
           SelectAllFoto(InstagramVM.InstagramPhotoList);
        }

        public void ImportaFotoSelezionate()
        {
            // Removing before adding keeps exactly one subscription however often import runs, so
            // completion is relayed once.
            InstagramVM.InstagramMng.DownloadCompleted -= FacebookMng_DownloadCompleted;
            InstagramVM.InstagramMng.DownloadCompleted += FacebookMng_DownloadCompleted;
            InstagramVM.DownloadSelectedFoto(progressBar1, progressBar2);

        }




        /// <summary>
        /// Forwards the manager's sender and path list unchanged to the control's own subscribers.
        /// </summary>
        private void FacebookMng_DownloadCompleted(object sender, FileListEventArgs e)
        {
            if (InstagramControl_Completed != null)
            {
                InstagramControl_Completed(sender, e);
            }
        }

    }
}
