/*
 * Shows one photo at a time from the Photo collection, at the position held in Index. Each time
 * the photo changes, GetThumbnail first shows a small preview and sizes ImageView, then the 100 ms
 * timer fires once and queues GetSource on the UI dispatcher to swap in the larger image. Photo
 * must be assigned before FullPath is set or the window is rendered, because both read it.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Controls;

namespace FolderBrowser
{
    /// <summary>
    /// Логика взаимодействия для ViewPhoto.xaml
    /// </summary>
    public partial class ViewPhoto : Window
	{
		private int Index;
		/// <summary>
		/// The timer starts disabled and turns itself off after one tick, so it acts as a one-shot
		/// delay before the larger image loads.
		/// </summary>
		private System.Timers.Timer loadFoto = new System.Timers.Timer(100);		
		public ViewPhoto()
		{
			this.InitializeComponent();
			
			loadFoto.Enabled = false;
			loadFoto.Elapsed += loadFoto_Elapsed;
		}

		/// <summary>
		/// Elapsed runs on a thread-pool thread, so the image work is posted to ImageView's
		/// dispatcher. Index is read when the posted action runs, so it uses whatever photo is
		/// current at that moment.
		/// </summary>
		void loadFoto_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
            ImageView.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
            {
                GetSource(Photo[Index].FullPath);
            }));
            loadFoto.Enabled = false;
		}

        public System.Collections.ObjectModel.ObservableCollection<PhotoBrowser> Photo { get; set; }

        public string FullPath
        {
            set
            {
                // Takes the first entry with an exactly equal path. If nothing matches, Index
                // keeps its previous value.
                var m = Photo.Where(x => x.FullPath == value).FirstOrDefault();
                if (m != null)
                {
                    Index = Photo.IndexOf(m);
                } 
            }
        }

        private void GetThumbnail(string path)
        {
            System.Windows.Media.Imaging.BitmapSource loading = null;

            try
            {
                var frame = BitmapFrame.Create(new Uri(path), (BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile), BitmapCacheOption.OnLoad);
                ImageView.Stretch = Stretch.Uniform;
                // Fits the view inside an 800x600 box. For 1600x1200, r is 1.33, giving 800x600.
                // For a portrait 1200x1600, r is 0.75, so the height becomes 600 and the width
                // 450. An image smaller than 800 wide and 600 high, such as 640x480, is shown at
                // its pixel size.
                if (frame.PixelWidth >= 800 || frame.PixelHeight >= 600)
                {
                    ImageView.Width = 800;
                    double r = (double)frame.PixelWidth / frame.PixelHeight;
                    ImageView.Height = 800 / r;

                    if (frame.PixelHeight >= frame.PixelWidth)
                    {
                        ImageView.Height = 600;
                        ImageView.Width = 600 * r;
                    }
                }
                else
                {
                    ImageView.Width = frame.PixelWidth; ImageView.Height = frame.PixelHeight;
                }

                // Uses the thumbnail embedded in the file when there is one. Otherwise it decodes
                // the file at 90 pixels high, and Stretch.Uniform scales that up to the size set
                // above.
                if (frame.Thumbnail == null)
                {
                    BitmapImage bmpImage = new BitmapImage();
                    bmpImage.BeginInit();
                    bmpImage.DecodePixelHeight = 90;
                    bmpImage.CacheOption = BitmapCacheOption.OnLoad;
                    bmpImage.CreateOptions = BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile;

                    bmpImage.UriSource = new Uri(path);
                    bmpImage.EndInit();

                    if (bmpImage.CanFreeze)
                    {
                        bmpImage.Freeze();
                    }
                    loading = bmpImage;
                }
                else
                {
                    loading = frame.Thumbnail;
                }


                loading.Freeze();
            }
            catch (Exception) { }
            
            // If loading throws before a source is chosen, loading stays null and the view is
            // cleared.
            ImageView.Source = loading;
        }
        /// <summary>
        /// Загружает фоторгафию.
        /// </summary>
        /// <param name="path">путь до картинки.</param>
        private void GetSource(string path)
        {
            System.Windows.Media.Imaging.BitmapSource loading = null;

            try
            {
                BitmapImage bmpImage = new BitmapImage();
                bmpImage.BeginInit();
                // Decodes at 800 pixels high so the final image has the same height for every
                // photo.
                bmpImage.DecodePixelHeight = 800;
                
                // To save significant application memory, set the DecodePixelWidth or  
                // DecodePixelHeight of the BitmapImage value of the image source to the desired 
                // height or width of the rendered image. If you don't do this, the application will 
                // cache the image as though it were rendered as its normal size rather then just 
                // the size that is displayed. 
                // Note: In order to preserve aspect ratio, set DecodePixelWidth 
                // or DecodePixelHeight but not both.                 

                bmpImage.UriSource = new Uri(path);
                // OnLoad reads the whole file during EndInit, so the file is not held open
                // afterwards.
                bmpImage.CacheOption = BitmapCacheOption.OnLoad;
                bmpImage.CreateOptions = BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile;
                bmpImage.EndInit();

                if (bmpImage.CanFreeze)
                {
                    bmpImage.Freeze();
                }
                loading = bmpImage;
                loading.Freeze();
            }
            catch (Exception) { }

            ImageView.Source = loading;
        }

        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // At the last photo Index stays put and that photo is simply reloaded.
            if (Index + 1 < Photo.Count)
            {
                Index += 1;
            }
            GetThumbnail(Photo[Index].FullPath);
            loadFoto.Enabled = true;
        }
        private void Image_MouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            // At the first photo Index stays at 0.
            if (Index - 1 >= 0)
            {
                Index -= 1;
            }
            GetThumbnail(Photo[Index].FullPath);
            loadFoto.Enabled = true;
        }

        /// <summary>
        /// Shows the starting photo once the window has first rendered, adds a blurred shadow to
        /// brd, makes it visible, and starts the delayed full load.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            GetThumbnail(Photo[Index].FullPath);
            brd.Effect = new DropShadowEffect { BlurRadius = 12 };
            brd.Visibility = System.Windows.Visibility.Visible;
            loadFoto.Enabled = true;
        }
	}
}
