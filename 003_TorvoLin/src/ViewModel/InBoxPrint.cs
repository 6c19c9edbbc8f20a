/*
 * Holds the settings of a photo box print job (title, date, font brush, layout number, flags, a
 * cover and a list of pages), raises change notifications for data binding, and saves, loads and
 * renders it. Serialize flattens the pages and cover image paths into the Pages and Cops lists,
 * then writes the whole object as XML. DeSerialize reads the XML back and rebuilds the cover's
 * path list and preview images from Cops, using ConvertFotoCopertina for the previews.
 * RenderCopertina first saves the project next to the target file. It then lays out the cover on a
 * Canvas measured at 300 dots per inch and hands the canvas to DrawManager, which writes the
 * image.
 */
using GarbeRel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TorvoLin.Manager;
using System.Xml.Serialization;

namespace TorvoLin.ViewModel
{
    /// <summary>
    /// The XmlInclude attributes tell XmlSerializer about these concrete types, so a Brush-typed
    /// member such as ColoreFont holding a SolidColorBrush or LinearGradientBrush can be written
    /// and read.
    /// </summary>
    [Serializable()]
    [System.Xml.Serialization.XmlRoot("InBoxPrint")]
    [XmlInclude(typeof(Brush))]
     [XmlInclude(typeof(SolidColorBrush))]
     [XmlInclude(typeof(LinearGradientBrush))]
     [XmlInclude(typeof(MatrixTransform))]
    public class InBoxPrint : INotifyPropertyChanged
    {
        bool usabagliore;
        bool usadata;
        bool automatico;
        /// <summary>
        /// The default title is the month name and year of today's date, formatted in the current
        /// culture.
        /// </summary>
        string _Titolo = DateTime.Today.ToString("MMMM yyyy");
        bool usatitolo = true;
        Brush colorefont = new SolidColorBrush(Colors.Black);
        DateTime data = DateTime.Today;
        /// <summary>
        /// RenderCopertina handles layout 3 (one photo with a title band) and layout 4 (a 2 × 2
        /// photo grid). Any other value draws only the main photo, with no title.
        /// </summary>
        int _Lays = 3;
        int _index = 1;
        bool incompleto = true;
        /// <summary>
        /// Both the cover and the page collection start as empty instances, so a new object never
        /// returns null from Copertina or Pagine.
        /// </summary>
        InBoxCopertina copertina = new InBoxCopertina();
        ObservableCollection<PhotoPrint> pagine = new ObservableCollection<PhotoPrint>();

       public InBoxPrint()
        {
        }

        public string Titolo
        {
            get { return _Titolo; }
            set { _Titolo = value; OnPropertyChanged("Titolo"); }
        }

        public bool UsaBagliore
        {
            get
            {
                return usabagliore;
            }
            set
            {
                usabagliore = value;
                OnPropertyChanged("UsaBagliore");
            }
        }

        public bool UsaTitolo
        {
            get
            {
                return usatitolo;
            }
            set
            {
                usatitolo = value;
                OnPropertyChanged("UsaTitolo");
            }
        }

        public bool UsaData
        {
            get
            {
                return usadata;
            }
            set
            {
                usadata = value;
                OnPropertyChanged("UsaData");
            }
        }

        public Brush ColoreFont
        {
            get
            { return colorefont; }
            set { colorefont = value; OnPropertyChanged("ColoreFont"); }
        }

        public DateTime Data
        {
            get
            {
                return data;
            }
            set
            {
                data = value;
                OnPropertyChanged("Data");
            }
        }

        public int Lays
        {
            get
            {
                return _Lays;
            }
            set
            {
                _Lays = value;
                OnPropertyChanged("Lays");
            }
        }

        public int Index
        {
            get
            {
                return _index;
            }
            set
            {
                _index = value;
                OnPropertyChanged("Index");
            }
        }

        public bool Incompleto
        {
            get
            {
                return incompleto;
            }
            set
            {
                incompleto = value;
                OnPropertyChanged("Incompleto");
            }
        }

        public bool Automatico
        {
            get
            {
                return automatico;
            }
            set
            {
                automatico = value;
                OnPropertyChanged("Automatico ");
            }
        }

        /// <summary>
        /// These lists hold the XML form of the pages and cover images. Only Serialize fills them,
        /// and DeSerialize reads Cops back into Copertina.
        /// </summary>
        public List<objSerialize> Pages { get; set; }
        public List<objSerialize> Cops { get; set; }

        /// <summary>
        /// Rebuilds Pages and Cops from the current state every time, then writes the object, so
        /// the saved lists always match Pagine and Copertina at the moment of saving.
        /// </summary>
        public void Serialize(string FilePath)
        {
            Pages = new List<objSerialize>();
            Cops = new List<objSerialize>();

            foreach (var pagina in Pagine)
            {
                Pages.Add(new objSerialize(pagina.FullPath, pagina.ShowPath, 1, pagina.KeyFile));
            }
            foreach (var percorso in Copertina.Images)
            {
                // A cover path takes its ShowPath from the first page with the same FullPath, or
                // null when no page matches. Each save gives every cover entry a new GUID key.
                Cops.Add(new objSerialize(percorso, Pagine.Where(x => x.FullPath == percorso).Select(x => x.ShowPath).FirstOrDefault(), 1, Guid.NewGuid().ToString()));
            }

            // XmlSerializer writes the public read/write properties. Pagine is marked XmlIgnore,
            // so page data reaches the file only through Pages.
            XmlSerializer xs = new XmlSerializer(typeof(InBoxPrint));

            // To write to a file, create a StreamWriter object.
            using (StreamWriter wr = new StreamWriter(FilePath ))
            {
                xs.Serialize(wr, this);
            }

        }

        /// <summary>
        /// Returns a loaded project, or a default one if the file cannot be read or parsed, so
        /// callers never receive null.
        /// </summary>
        public static InBoxPrint DeSerialize(string FilePath)
        {
            InBoxPrint p = null;
            XmlSerializer reader = new
            System.Xml.Serialization.XmlSerializer(typeof(InBoxPrint));
            // The catch takes any failure (missing file, bad XML) and falls back to a new default
            // instance. That instance has no Cops, so the cover rebuild below is skipped.
            try
            {
                using (System.IO.StreamReader file = new System.IO.StreamReader(FilePath))
                {
                    p = (InBoxPrint)reader.Deserialize(file);
                }
            }
            catch
            { p = new InBoxPrint(); }

            if (p.Cops != null)
            {
                foreach (var cop in p.Cops)
                {
                    p.Copertina.Images.Add(cop.FullPath);
                    // ConvertFotoCopertina returns null for a null or missing ShowPath, and
                    // casting null to ImageSource is allowed. A null entry is therefore added, and
                    // ImagesSource keeps one entry per path added to Images.
                    p.Copertina.ImagesSource.Add((ImageSource)ConvertFotoCopertina(cop.ShowPath));
                }
            }

            return p;
        }

        /// <summary>
        /// Takes a file path and returns a frozen preview of it, or null when the value is null or
        /// the file does not exist.
        /// </summary>
        public static object ConvertFotoCopertina(object value)
        {
           

            if (value != null)
            {
                if (File.Exists(value.ToString()))
                {
                    

                    var def = FolderBrowser.ImageHelper.GetDimensions(value.ToString(), 0);

                    // DelayCreation defers decoding. OnLoad caches the data in memory when the
                    // image loads, so the file is not held open afterwards.
                    BitmapFrame myBitmapFrame = BitmapFrame.Create(new Uri(value.ToString()),
                                                                        BitmapCreateOptions.IgnoreColorProfile | BitmapCreateOptions.DelayCreation,
                                                                        BitmapCacheOption.OnLoad);

                    // An embedded thumbnail is returned in preference to the full image, which
                    // keeps cover previews small. Only when none exists is the whole file decoded
                    // into a BitmapImage.
                    if (myBitmapFrame.Thumbnail != null)
                    {
                        myBitmapFrame.Thumbnail.Freeze();
                        return myBitmapFrame.Thumbnail;
                    }
                    else
                    {
                        BitmapImage bi = new BitmapImage();
                        bi.BeginInit();
                        bi.CreateOptions = BitmapCreateOptions.IgnoreColorProfile|BitmapCreateOptions.DelayCreation;
                        bi.CacheOption = BitmapCacheOption.OnLoad;
                        bi.UriSource = new Uri(value.ToString());
                        bi.EndInit();

                        // Freezing makes the bitmap read-only, so it can be shared and used from
                        // threads other than the one that created it.
                        if (bi.CanFreeze)
                            bi.Freeze();

                        return bi;
                    }
                }
                else
                    return null;
            }
            else
                return null;
        }

         /// <summary>
         /// dim is taken in centimetres and converted to pixels at 300 dpi. fileName is both the
         /// output image and the base name for the saved .inbox project. lgb fills the index label.
         /// </summary>
         public void RenderCopertina(System.Windows.Size dim,string fileName,string txtIndex,LinearGradientBrush lgb)
         {
             // For "out/cover.jpg" the project is saved as "out/cover.inbox", in the same folder
             // as the image.
             string path = Path.Combine(  new FileInfo(fileName).DirectoryName, Path.GetFileNameWithoutExtension(fileName) + ".inbox");
             Serialize(path);

             Canvas pageCanvas = new Canvas();


             // A 30 × 20 cm size gives 30 × 300 / 2.54 ≈ 3543.31 by 20 × 300 / 2.54 ≈ 2362.20
             // pixels.
             pageCanvas.Width = dim.Width * 300 / 2.54;
             pageCanvas.Height = dim.Height * 300 / 2.54;
           

             // A packaged silver texture fills the whole canvas as background, scaled with
             // UniformToFill.
             Uri uri = new Uri("pack://application:,,,/TorvoLin;component/Images/Inbox/indexSilver.jpg");
             BitmapImage bi = new BitmapImage();
             bi.BeginInit();
             bi.CreateOptions = BitmapCreateOptions.IgnoreColorProfile | BitmapCreateOptions.DelayCreation;
             bi.CacheOption = BitmapCacheOption.OnLoad;
             bi.UriSource = uri;
             bi.EndInit();
             if (bi.CanFreeze)
                 bi.Freeze();
             var ib = new ImageBrush(bi);
             ib.Stretch = Stretch.UniformToFill; 
             pageCanvas.Background = ib;



             // The variable bi is reused here, so from this point it holds the logo shown by
             // colophon, not the background.
             uri = new Uri("pack://application:,,,/TorvoLin;component/Images/Inbox/logoPy.png");
             bi = new BitmapImage();
             bi.BeginInit();
             bi.CreateOptions = BitmapCreateOptions.IgnoreColorProfile | BitmapCreateOptions.DelayCreation;
             bi.CacheOption = BitmapCacheOption.OnLoad;
             bi.UriSource = uri;
             bi.EndInit();
             if (bi.CanFreeze)
                 bi.Freeze();

             Grid grid = new Grid();
             // The photo area is 11 × 7.5 cm at 300 dpi, about 1299.21 × 885.83 pixels.
             grid.Width = 11 * 300 / 2.54;
             grid.Height = 7.5 * 300 / 2.54;

             Border br = new Border();
             // This frame is 18 pixels wider and taller than the photo area. It is later placed 9
             // pixels up and left of it, which centres it over the photo area.
             br.Width = grid.Width + 18;
             br.Height = grid.Height + 18;
             br.BorderThickness = new Thickness(1);
             br.BorderBrush = (SolidColorBrush)new BrushConverter().ConvertFrom(new SolidColorBrush(Colors.Black).ToString()); 

             Border b = new Border();
             b.BorderThickness = new Thickness(16);

             b.BorderBrush = (SolidColorBrush)new BrushConverter().ConvertFrom(new SolidColorBrush(Colors.White).ToString());

             Border borderFoto = new Border(); 
             borderFoto.BorderThickness = new Thickness(1);
             borderFoto.BorderBrush = (SolidColorBrush)new BrushConverter().ConvertFrom(new SolidColorBrush(Colors.Black).ToString());



             // The nesting is a thin black outer border, then a 16-pixel white band, then a thin
             // black line with a soft shadow.
             br.Child = b ;
             b.Child = borderFoto;

             borderFoto.Effect = new System.Windows.Media.Effects.DropShadowEffect()
             {
                 ShadowDepth = 0,
                 BlurRadius = 10,
                 Direction = 0
             };


             b.ClipToBounds = true;


             TextBlock titolo = new TextBlock();
             // Only layout 3 sets up the title. In other layouts the TextBlock stays empty and is
             // never added.
             if (_Lays == 3)
             {

                 titolo.Foreground = ColoreFont;
                 // An alpha of 100 out of 255 gives a translucent white band, so the photo still
                 // shows through behind the text.
                 titolo.Background = new SolidColorBrush(Color.FromArgb(100, 255, 255, 255));
                 titolo.FontSize = 60;
                 // The band is one centimetre tall at 300 dpi, about 118.11 pixels, and sits at
                 // the bottom of the photo area.
                 titolo.Height = 300 / 2.54;

                 titolo.VerticalAlignment = VerticalAlignment.Bottom;
                 titolo.Text = this.Titolo;
                 titolo.TextAlignment = TextAlignment.Center;

             }


             Image colophon = new Image();
             colophon.Source = bi;
             // The colophon logo has a fixed pixel size and does not depend on the canvas size.
             colophon.Width = 713;
             colophon.Height = 158;


             //4 Foto
             Image fotoAltoDestra = new Image();
             Image fotoBassoSinistra = new Image();
             Image fotoBassoDestra = new Image();
             // Layout 4 splits the grid into 2 × 2 cells. Images[1] to [3] fill the top-right,
             // bottom-left and bottom-right cells. fotoPrincipale is given no row or column, so it lands
             // in the top-left cell. In layout 3 the grid has no definitions, and fotoPrincipale fills the
             // whole area.
             if (_Lays == 4)
             {
                 grid.ColumnDefinitions.Add(new ColumnDefinition());
                 grid.ColumnDefinitions.Add(new ColumnDefinition());
                 grid.RowDefinitions.Add(new RowDefinition());
                 grid.RowDefinitions.Add(new RowDefinition());

                 BitmapImage bitmapAltoDestra = new BitmapImage();
                 BitmapImage bitmapBassoSinistra = new BitmapImage();
                 BitmapImage bitmapBassoDestra = new BitmapImage();
                 // A failure here, such as a list with fewer than four cover paths or a path that
                 // is not a valid URI, is swallowed, and rendering goes on with the remaining
                 // cells.
                 try
                 {
                     bitmapAltoDestra.BeginInit();

                     bitmapAltoDestra.UriSource = new Uri(this.Copertina.Images[1]);
                     bitmapAltoDestra.CacheOption = BitmapCacheOption.OnLoad;
                     bitmapAltoDestra.EndInit();

                     if (bitmapAltoDestra.CanFreeze)
                         bitmapAltoDestra.Freeze();
                 }
                 catch { }




                 Grid.SetRow(fotoAltoDestra, 0);
                 Grid.SetColumn(fotoAltoDestra, 1);
                 // The bitmap is assigned even when loading it failed above.
                 fotoAltoDestra.Source = bitmapAltoDestra;
                 fotoAltoDestra.Stretch = Stretch.UniformToFill;
                 grid.Children.Add(fotoAltoDestra);

             

                 try
                 {
                     bitmapBassoSinistra.BeginInit();

                     bitmapBassoSinistra.UriSource = new Uri(this.Copertina.Images[2]);
                     bitmapBassoSinistra.CacheOption = BitmapCacheOption.OnLoad;
                     bitmapBassoSinistra.EndInit();

                     if (bitmapBassoSinistra.CanFreeze)
                         bitmapBassoSinistra.Freeze();
                 }
                 catch { }
                 Grid.SetRow(fotoBassoSinistra, 1);
                 Grid.SetColumn(fotoBassoSinistra, 0);
                 fotoBassoSinistra.Source = bitmapBassoSinistra;
                 fotoBassoSinistra.Stretch = Stretch.UniformToFill;
                 grid.Children.Add(fotoBassoSinistra);


        


                 try
                 {
                     bitmapBassoDestra.BeginInit();
                     bitmapBassoDestra.UriSource = new Uri(this.Copertina.Images[3]);
                     bitmapBassoDestra.CacheOption = BitmapCacheOption.OnLoad;
                     bitmapBassoDestra.EndInit();

                     if (bitmapBassoDestra.CanFreeze)
                         bitmapBassoDestra.Freeze();
                 }
                 catch { }
                 Grid.SetRow(fotoBassoDestra, 1);
                 Grid.SetColumn(fotoBassoDestra, 1);
                 fotoBassoDestra.Source = bitmapBassoDestra;
                 fotoBassoDestra.Stretch = Stretch.UniformToFill;
                 grid.Children.Add(fotoBassoDestra);
             }



             Image fotoPrincipale = new Image();
             BitmapImage bitmapPrincipale = new BitmapImage();
             try
             {
                 bitmapPrincipale.BeginInit();
                 // Images[0] is the main photo in every layout. When the list is empty the
                 // exception is swallowed, the same as for the other cells.
                 bitmapPrincipale.UriSource = new Uri(this.Copertina.Images[0]);
                 bitmapPrincipale.CacheOption = BitmapCacheOption.OnLoad;
                 bitmapPrincipale.EndInit();

                 if (bitmapPrincipale.CanFreeze)
                     bitmapPrincipale.Freeze();
             }
             catch { }


             Border bind = new Border();
             // The index label is 4 cm wide, about 472.44 pixels, and one fifth of that tall,
             // about 94.49 pixels.
             bind.Width = 4 * 300 / 2.54;
             bind.Height = bind.Width / 5;
             bind.Background = lgb;
             bind.BorderThickness = new Thickness(1);
             bind.BorderBrush = (SolidColorBrush)new BrushConverter().ConvertFrom(new SolidColorBrush(Colors.Black).ToString());


             TextBlock tb = new TextBlock();
             tb.VerticalAlignment = VerticalAlignment.Center;
             tb.HorizontalAlignment = HorizontalAlignment.Center;
             tb.FontSize = 50;
             tb.Text = txtIndex;
             bind.Child = tb;

             fotoPrincipale.Source = bitmapPrincipale;
             fotoPrincipale.Stretch = Stretch.UniformToFill; 
             grid.Children.Add(fotoPrincipale);

             // The title is added after fotoPrincipale so that it draws on top of the photo.
             if (_Lays == 3)
                 grid.Children.Add(titolo);

             // A 1-pixel black border wraps the photo grid, and this border is what gets placed on
             // the canvas.
             Border bmain = new Border();
             bmain.BorderThickness = new Thickness(1);
             bmain.BorderBrush = (SolidColorBrush)new BrushConverter().ConvertFrom(new SolidColorBrush(Colors.Black).ToString());
             bmain.Child = grid;
             pageCanvas.Children.Add(bmain);




             Image pyd = new Image();
             // The PY logo is 522 pixels wide and takes its height from the image's aspect ratio.
             pyd.Width = 522;
             pyd.VerticalAlignment = VerticalAlignment.Top;
             pyd.HorizontalAlignment = HorizontalAlignment.Left;

             BitmapImage pyLogo = new BitmapImage();
             try
             {
                 pyLogo.BeginInit();
                 pyLogo.UriSource = new Uri("pack://application:,,,/TorvoLin;component/Images/py300.png");
                 pyLogo.CacheOption = BitmapCacheOption.OnLoad;
                 pyLogo.EndInit();

                 if (pyLogo.CanFreeze)
                     pyLogo.Freeze();
             }
             catch { }
             pyd.Source = pyLogo;

             // Half a centimetre at 300 dpi is 150 / 2.54 ≈ 59.06 pixels, so the logo sits that
             // far in from the top-left corner.
             Canvas.SetLeft(pyd, 150 / 2.54);
             Canvas.SetTop(pyd, 150 / 2.54);

             // The photo block is centred on the canvas. For a 30 × 20 cm canvas, left = 1771.65 −
             // 649.61 ≈ 1122.05 and top = 1181.10 − 442.91 ≈ 738.19.
             Canvas.SetLeft(bmain, pageCanvas.Width / 2 - grid.Width / 2);
             Canvas.SetTop(bmain, pageCanvas.Height / 2 - grid.Height / 2);

             // The index label goes to the bottom-right corner, 1 cm from the right edge and half
             // a centimetre from the bottom. For 30 × 20 cm, left ≈ 3543.31 − 590.55 = 2952.76 and
             // top ≈ 2362.20 − 153.55 = 2208.65.
             Canvas.SetLeft(bind, pageCanvas.Width - (bind.Width + 300 / 2.54));
             Canvas.SetTop(bind, pageCanvas.Height - (bind.Height + 150 / 2.54));

             // The colophon sits 20 pixels above the photo block, with its right edge lined up
             // with the block's right edge. With the example numbers, top ≈ 738.19 − 178 = 560.19
             // and left ≈ 1771.65 + 649.61 − 713 = 1708.26.
             Canvas.SetTop(colophon, pageCanvas.Height / 2 - grid.Height / 2 - (colophon.Height + 20));
             Canvas.SetLeft(colophon, pageCanvas.Width / 2 + grid.Width / 2 - colophon.Width);


             // Canvas children added later draw on top of earlier ones. The frame br comes after
             // bmain, so its white band covers the photo edges, and the colophon is drawn last.
             pageCanvas.Children.Add(bind);
             pageCanvas.Children.Add(pyd);
             Canvas.SetLeft(br, pageCanvas.Width / 2 - grid.Width / 2 - 9);
             Canvas.SetTop(br, pageCanvas.Height / 2 - grid.Height / 2 - 9);
             pageCanvas.Children.Add(br);


             pageCanvas.Children.Add(colophon);

            // DrawManager renders the finished canvas to fileName. The canvas width and height
            // pass through SizeSafe before being handed over.
            RenteTor.DrawManager.CanvasToImageFile(fileName, pageCanvas, CommonData.Utility.SizeSafe( pageCanvas.Width, pageCanvas.Height), CommonData.Utility.SizeSafe( pageCanvas.Width, pageCanvas.Height), 0, RenteTor.DrawManager.PageArea.AZListaPortrait, 96, 0, false, false);

         }

        public InBoxCopertina Copertina
        {
            get { return copertina; }
            set { copertina = value; OnPropertyChanged("Copertina"); }
        }

        /// <summary>
        /// The page collection is not written to XML. Serialize copies its paths into Pages
        /// instead.
        /// </summary>
        [XmlIgnore()]
        public ObservableCollection<PhotoPrint> Pagine
        {
            get { return pagine; }
            set { pagine = value; OnPropertyChanged("Pagine"); }
        }
      

        /// <summary>
        /// Copying the event into a local first means a subscriber removed between the null check
        /// and the call cannot cause a null invocation.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
