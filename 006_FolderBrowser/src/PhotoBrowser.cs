using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace FolderBrowser
{
    /// <summary>
    /// One photo of the browser: a WPF Image that is also its own view model (paths, pick state,
    /// use count, real pixel size), raising its changes through PropertyChanged.
    /// </summary>
    public class PhotoBrowser : Image, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        string _FullPath = "";
        string _ShowPath = "";
        bool _Selected;
        bool _SelectedMF;
        bool _HelpSelected;
        bool _Help;
        bool _Loading;
        int _Used;
        string _Data = "";
        Brush _SelectedBrush = new SolidColorBrush(Colors.Transparent);
        Visibility _MostraFoto = Visibility.Visible;

        public PhotoBrowser()
        {
            DimThumb = 96;
            Thumbs = true;
            KeyFile = "";
            Categoria = "";
            TestoQRCode = "";
            ProfiloColore = "";
            PathCliente = "";
            ListaPagine = new ObservableCollection<PageContainer>();
            ListaPagineOnSave = new List<PageContainer>();
        }

        /// <summary>
        /// Copy of a browser item for the list of picks: same file, same thumbnail, with the given
        /// pick state.
        /// </summary>
        public PhotoBrowser(PhotoBrowser item, bool selected) : this()
        {
            _FullPath = item.FullPath;
            _ShowPath = item.ShowPath;
            KeyFile = item.KeyFile;
            Categoria = item.Categoria;
            IsMultiFoto = item.IsMultiFoto;
            IndexPhoto = item.IndexPhoto;
            DimThumb = item.DimThumb;
            Thumbs = item.Thumbs;
            _Data = item.Data;
            PxWidth = item.PxWidth;
            PxHeight = item.PxHeight;
            ProfiloColore = item.ProfiloColore;
            TestoQRCode = item.TestoQRCode;
            PathCliente = item.PathCliente;
            Source = item.Source;
            _Selected = selected;
        }

        void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>The photo file itself.</summary>
        public string FullPath
        {
            get { return _FullPath; }
            set { _FullPath = value; OnPropertyChanged("FullPath"); OnPropertyChanged("Nome"); OnPropertyChanged("NamePadding255"); }
        }

        /// <summary>The file the thumbnail is read from (the photo itself, or the .tmb of a multi-photo).</summary>
        public string ShowPath
        {
            get { return _ShowPath; }
            set { _ShowPath = value; OnPropertyChanged("ShowPath"); }
        }

        public string Nome
        {
            get { return System.IO.Path.GetFileName(FullPath); }
        }

        /// <summary>
        /// Sort key by name: the file name left-padded with '0' to 255 characters, so "2.jpg"
        /// sorts before "10.jpg", as the folder listing does.
        /// </summary>
        public string NamePadding255
        {
            get { return (System.IO.Path.GetFileName(FullPath ?? "") ?? "").PadLeft(255, '0'); }
        }

        public string KeyFile { get; set; }
        public string Categoria { get; set; }
        public string TestoQRCode { get; set; }
        public string ProfiloColore { get; set; }
        public string PathCliente { get; set; }
        public bool IsMultiFoto { get; set; }
        public bool Thumbs { get; set; }
        public int IndexPhoto { get; set; }

        /// <summary>Height in pixels the thumbnail is decoded at.</summary>
        public int DimThumb { get; set; }

        /// <summary>Real size of the photo in pixels (0 until known).</summary>
        public double PxWidth { get; set; }
        public double PxHeight { get; set; }

        /// <summary>Width over height of the photo; 0 while the size is unknown.</summary>
        public double GetRatio()
        {
            if (PxWidth <= 0 || PxHeight <= 0)
            {
                return 0;
            }
            return PxWidth / PxHeight;
        }

        /// <summary>Shooting date as shown, written "dddd dd/MM/yyyy HH:mm:ss".</summary>
        public string Data
        {
            get { return _Data; }
            set { _Data = value; OnPropertyChanged("Data"); }
        }

        /// <summary>Data read back as a date, for sorting; DateTime.MinValue when it doesn't parse.</summary>
        public DateTime DataOrder
        {
            get
            {
                DateTime d;
                if (!string.IsNullOrEmpty(Data) && DateTime.TryParseExact(Data, "dddd dd/MM/yyyy HH:mm:ss", CultureInfo.CurrentCulture, DateTimeStyles.None, out d))
                {
                    return d;
                }
                return DateTime.MinValue;
            }
        }

        public bool Selected
        {
            get { return _Selected; }
            set { _Selected = value; OnPropertyChanged("Selected"); }
        }

        public bool SelectedMF
        {
            get { return _SelectedMF; }
            set { _SelectedMF = value; OnPropertyChanged("SelectedMF"); }
        }

        public bool HelpSelected
        {
            get { return _HelpSelected; }
            set { _HelpSelected = value; OnPropertyChanged("HelpSelected"); }
        }

        public bool Help
        {
            get { return _Help; }
            set { _Help = value; OnPropertyChanged("Help"); }
        }

        /// <summary>True while the thumbnail is being read.</summary>
        public bool Loading
        {
            get { return _Loading; }
            set { _Loading = value; OnPropertyChanged("Loading"); }
        }

        public Brush SelectedBrush
        {
            get { return _SelectedBrush; }
            set { _SelectedBrush = value; OnPropertyChanged("SelectedBrush"); }
        }

        public Visibility MostraFoto
        {
            get { return _MostraFoto; }
            set { _MostraFoto = value; OnPropertyChanged("MostraFoto"); }
        }

        /// <summary>How many times the photo is placed in the work.</summary>
        public int Used
        {
            get { return _Used; }
            set { _Used = value; OnPropertyChanged("Used"); }
        }

        /// <summary>Pages the photo is placed on.</summary>
        public ObservableCollection<PageContainer> ListaPagine { get; set; }

        /// <summary>Pages the photo is placed on, as saved with the work.</summary>
        public List<PageContainer> ListaPagineOnSave { get; set; }

        /// <summary>
        /// Adds add (+1 placed, -1 removed) to the use count, never below 0; with nascondiUsate a
        /// used photo is hidden, otherwise it is shown.
        /// </summary>
        public void SetUsed(int add, bool nascondiUsate)
        {
            int used = Used + add;
            Used = used < 0 ? 0 : used;
            MostraFoto = (nascondiUsate && Used > 0) ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// Loads the picture into Source and reads the real pixel size of the photo when unknown.
        /// UseCache reads the picture from ShowPath (the stored thumbnail, or the .tmb of a
        /// multi-photo), otherwise from FullPath; either falls back to the other when its file is
        /// missing. UseSmallPhoto decodes it DimThumb pixels high instead of at full size.
        /// UpdateFolder reads the file again instead of reusing a picture WPF already decoded from
        /// it. A file that can't be read shows FolderBrowserControl.ImageDefault.
        /// </summary>
        public void LoadFoto(bool UseSmallPhoto = true, bool UseCache = true, bool UpdateFolder = false)
        {
            Loading = true;
            string path = UseCache ? ShowPath : FullPath;
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                path = UseCache ? FullPath : ShowPath;
            }
            BitmapSource loading = null;
            try
            {
                if (!string.IsNullOrEmpty(path) && File.Exists(path))
                {
                    if (PxWidth <= 0 || PxHeight <= 0)
                    {
                        Size dim = ImageHelper.GetDimensions(!IsMultiFoto && File.Exists(FullPath) ? FullPath : path);
                        PxWidth = dim.Width;
                        PxHeight = dim.Height;
                    }
                    BitmapImage bmp = new BitmapImage();
                    bmp.BeginInit();
                    if (UseSmallPhoto)
                    {
                        bmp.DecodePixelHeight = DimThumb > 0 ? DimThumb : 96;
                    }
                    bmp.CacheOption = BitmapCacheOption.OnLoad;
                    bmp.CreateOptions = BitmapCreateOptions.IgnoreColorProfile | (UpdateFolder ? BitmapCreateOptions.IgnoreImageCache : BitmapCreateOptions.None);
                    bmp.UriSource = new Uri(path);
                    bmp.EndInit();
                    if (bmp.CanFreeze)
                    {
                        bmp.Freeze();
                    }
                    loading = bmp;
                }
            }
            catch (Exception)
            {
                loading = null;
            }
            Source = loading ?? FolderBrowserControl.ImageDefault;
            Loading = false;
        }
    }

    /// <summary>A page the photo is placed on: its title and its index in the work.</summary>
    [Serializable]
    public class PageContainer
    {
        public string Titolo { get; set; }
        public int Index { get; set; }
    }
}
