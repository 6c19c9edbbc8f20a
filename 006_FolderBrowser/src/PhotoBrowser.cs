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
            set { _ShowPath = value; OnPropertyChanged("ShowPath"); OnPropertyChanged("PathSource"); }
        }

        /// <summary>The file the picture is shown from, as the page elements name it: ShowPath.</summary>
        public string PathSource
        {
            get { return ShowPath; }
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

        public string KeyFile
        {
            get { return (string)GetValue(KeyFileProperty); }
            set { SetValue(KeyFileProperty, value); }
        }

        public static readonly DependencyProperty KeyFileProperty =
            DependencyProperty.Register("KeyFile", typeof(string), typeof(PhotoBrowser), new PropertyMetadata(""));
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
            Source = loading ?? LoadMiniatura() ?? FolderBrowserControl.ImageDefault;
            Loading = false;
        }

        /// <summary>The PathMiniatura picture (a path relative to the program's folder, or full), or null.</summary>
        BitmapSource LoadMiniatura()
        {
            string path = PathMiniatura;
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            if (!System.IO.Path.IsPathRooted(path))
            {
                path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
            }
            try
            {
                if (File.Exists(path))
                {
                    BitmapImage bmp = new BitmapImage();
                    bmp.BeginInit();
                    bmp.CacheOption = BitmapCacheOption.OnLoad;
                    bmp.UriSource = new Uri(path);
                    bmp.EndInit();
                    if (bmp.CanFreeze)
                    {
                        bmp.Freeze();
                    }
                    return bmp;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// A photo placed as an element of a view: PathFileFotoElement is its file (FullPath) and
        /// VisFotoPath the file its picture is shown from (ShowPath); when either, PathMiniatura or
        /// VisualizzaInMiniatura changes, the picture is loaded again (a thumbnail DimThumb pixels
        /// high while VisualizzaInMiniatura, else the full photo).
        /// </summary>
        public static readonly DependencyProperty PathFileFotoElementProperty =
            DependencyProperty.Register("PathFileFotoElement", typeof(string), typeof(PhotoBrowser), new PropertyMetadata(null, OnFotoElementChanged));

        public string PathFileFotoElement
        {
            get { return (string)GetValue(PathFileFotoElementProperty); }
            set { SetValue(PathFileFotoElementProperty, value); }
        }

        public static readonly DependencyProperty VisFotoPathProperty =
            DependencyProperty.Register("VisFotoPath", typeof(string), typeof(PhotoBrowser), new PropertyMetadata(null, OnFotoElementChanged));

        public string VisFotoPath
        {
            get { return (string)GetValue(VisFotoPathProperty); }
            set { SetValue(VisFotoPathProperty, value); }
        }

        /// <summary>The picture shown when the photo's file can't be read.</summary>
        public static readonly DependencyProperty PathMiniaturaProperty =
            DependencyProperty.Register("PathMiniatura", typeof(string), typeof(PhotoBrowser), new PropertyMetadata(null, OnFotoElementChanged));

        public string PathMiniatura
        {
            get { return (string)GetValue(PathMiniaturaProperty); }
            set { SetValue(PathMiniaturaProperty, value); }
        }

        public static readonly DependencyProperty VisualizzaInMiniaturaProperty =
            DependencyProperty.Register("VisualizzaInMiniatura", typeof(bool), typeof(PhotoBrowser), new PropertyMetadata(true, OnFotoElementChanged));

        public bool VisualizzaInMiniatura
        {
            get { return (bool)GetValue(VisualizzaInMiniaturaProperty); }
            set { SetValue(VisualizzaInMiniaturaProperty, value); }
        }

        static void OnFotoElementChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PhotoBrowser pb = (PhotoBrowser)d;
            if (e.Property == PathFileFotoElementProperty)
            {
                pb.FullPath = (string)e.NewValue ?? "";
            }
            else if (e.Property == VisFotoPathProperty)
            {
                pb.ShowPath = (string)e.NewValue ?? "";
            }
            if (pb.PathFileFotoElement != null || pb.VisFotoPath != null)
            {
                pb.LoadFoto(pb.VisualizzaInMiniatura, true);
            }
        }

        /// <summary>
        /// For a photo placed as an element of a view (PathFileFotoElement set): true, a single
        /// click picks or drops the photo (Selected); false, a double click does.
        /// </summary>
        public static readonly DependencyProperty ClickSingleOrDoubleProperty =
            DependencyProperty.Register("ClickSingleOrDouble", typeof(bool), typeof(PhotoBrowser), new PropertyMetadata(false));

        public bool ClickSingleOrDouble
        {
            get { return (bool)GetValue(ClickSingleOrDoubleProperty); }
            set { SetValue(ClickSingleOrDoubleProperty, value); }
        }

        /// <summary>
        /// True: dragging the photo places it on an element of the page, handing it as the
        /// "fototesto" list (file, file, KeyFile) the page's elements take.
        /// </summary>
        public static readonly DependencyProperty PosizionaElementoProperty =
            DependencyProperty.Register("PosizionaElemento", typeof(bool), typeof(PhotoBrowser), new PropertyMetadata(false));

        public bool PosizionaElemento
        {
            get { return (bool)GetValue(PosizionaElementoProperty); }
            set { SetValue(PosizionaElementoProperty, value); }
        }

        Point? _DragStart;

        protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (PathFileFotoElement != null && e.ClickCount == (ClickSingleOrDouble ? 1 : 2))
            {
                Selected = !Selected;
            }
            _DragStart = PosizionaElemento ? e.GetPosition(this) : null;
        }

        protected override void OnMouseMove(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_DragStart == null || e.LeftButton != System.Windows.Input.MouseButtonState.Pressed)
            {
                _DragStart = null;
                return;
            }
            Vector moved = e.GetPosition(this) - _DragStart.Value;
            if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }
            _DragStart = null;
            Dictionary<string, List<string[]>> data = new Dictionary<string, List<string[]>>();
            data.Add("fototesto", new List<string[]>() { new string[3] { FullPath, FullPath, KeyFile } });
            DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
        }

        /// <summary>Filled behind the picture (and in its margins).</summary>
        public static readonly DependencyProperty BackgroundProperty =
            DependencyProperty.Register("Background", typeof(Brush), typeof(PhotoBrowser), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public Brush Background
        {
            get { return (Brush)GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }

        /// <summary>The outline drawn around the photo.</summary>
        public static readonly DependencyProperty BorderBrushProperty =
            DependencyProperty.Register("BorderBrush", typeof(Brush), typeof(PhotoBrowser), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public Brush BorderBrush
        {
            get { return (Brush)GetValue(BorderBrushProperty); }
            set { SetValue(BorderBrushProperty, value); }
        }

        /// <summary>When set, the file name is shown on a label of this background.</summary>
        public static readonly DependencyProperty LabelFileBackgroundProperty =
            DependencyProperty.Register("LabelFileBackground", typeof(Brush), typeof(PhotoBrowser), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public Brush LabelFileBackground
        {
            get { return (Brush)GetValue(LabelFileBackgroundProperty); }
            set { SetValue(LabelFileBackgroundProperty, value); }
        }

        /// <summary>True: the picture keeps a margin inside the photo's box.</summary>
        public static readonly DependencyProperty VisualizzaMarginiProperty =
            DependencyProperty.Register("VisualizzaMargini", typeof(bool), typeof(PhotoBrowser), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        public bool VisualizzaMargini
        {
            get { return (bool)GetValue(VisualizzaMarginiProperty); }
            set { SetValue(VisualizzaMarginiProperty, value); }
        }

        /// <summary>Where the file name label goes: over the picture, or below it.</summary>
        public static readonly DependencyProperty TipoFarcituraProperty =
            DependencyProperty.Register("TipoFarcitura", typeof(TipoFarcitura), typeof(PhotoBrowser), new FrameworkPropertyMetadata(TipoFarcitura.AldiaSopra, FrameworkPropertyMetadataOptions.AffectsRender));

        public TipoFarcitura TipoFarcitura
        {
            get { return (TipoFarcitura)GetValue(TipoFarcituraProperty); }
            set { SetValue(TipoFarcituraProperty, value); }
        }

        protected override void OnRender(DrawingContext dc)
        {
            Rect box = new Rect(RenderSize);
            if (Background != null)
            {
                dc.DrawRectangle(Background, null, box);
            }
            Rect area = box;
            if (VisualizzaMargini && area.Width > 8 && area.Height > 8)
            {
                area.Inflate(-4, -4);
            }
            FormattedText label = null;
            if (LabelFileBackground != null && !string.IsNullOrEmpty(Nome))
            {
                label = new FormattedText(Nome, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Segoe UI"), 10, Brushes.Black);
                label.MaxTextWidth = Math.Max(1, area.Width - 4);
                label.MaxLineCount = 1;
                label.Trimming = TextTrimming.CharacterEllipsis;
                if (TipoFarcitura == TipoFarcitura.AldiSotto && area.Height > label.Height + 4)
                {
                    area.Height -= label.Height + 4;
                }
            }
            ImageSource picture = Source;
            if (area == box)
            {
                base.OnRender(dc);
            }
            else if (picture != null && picture.Width > 0 && picture.Height > 0 && !area.IsEmpty)
            {
                double scale = Math.Min(area.Width / picture.Width, area.Height / picture.Height);
                Size size = Stretch == Stretch.Fill ? area.Size : new Size(picture.Width * scale, picture.Height * scale);
                dc.DrawImage(picture, new Rect(area.X + (area.Width - size.Width) / 2, area.Y + (area.Height - size.Height) / 2, size.Width, size.Height));
            }
            if (label != null)
            {
                Rect lab = new Rect(box.X, TipoFarcitura == TipoFarcitura.AldiSotto ? area.Bottom : box.Bottom - label.Height - 4, box.Width, label.Height + 4);
                dc.DrawRectangle(LabelFileBackground, null, lab);
                dc.DrawText(label, new Point(lab.X + 2, lab.Y + 2));
            }
            if (BorderBrush != null)
            {
                dc.DrawRectangle(null, new Pen(BorderBrush, 1), new Rect(box.X + 0.5, box.Y + 0.5, Math.Max(0, box.Width - 1), Math.Max(0, box.Height - 1)));
            }
        }
    }

    /// <summary>Where a PhotoBrowser puts the file name label: over the picture or below it.</summary>
    public enum TipoFarcitura
    {
        AldiaSopra,
        AldiSotto
    }

    /// <summary>A page the photo is placed on: its title and its index in the work.</summary>
    [Serializable]
    public class PageContainer
    {
        public string Titolo { get; set; }
        public int Index { get; set; }
    }
}
