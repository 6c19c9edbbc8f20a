/*
 * Holds two UI commands and a static class that creates one shared instance of each the first time
 * it is read. MediaSelectCommand asks the user for a media file and passes the chosen path to the
 * command parameter. For a MediaElement, the path goes into its ContentViewItem data context. For
 * an Image, it becomes a new bitmap Source. RTBCommand renders a FrameworkElement into a bitmap at
 * the main window's screen DPI and saves it as a JPEG file the user names. Both commands report
 * CanExecute as true and never raise CanExecuteChanged.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using System.Drawing;

namespace EffectLibrary
{
    public class MediaSelectCommand : ICommand
    {
        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            // Because this is always true and CanExecuteChanged is never raised, controls bound to
            // the command stay enabled.
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            // The same pattern list serves as both the description and the pattern, so the dialog
            // offers a single entry that covers the image and video extensions together.
            dlg.Filter =
                "*.jpg;*.dib;*.bmp;*.jpeg;*.jpe;*.jfif;*.gif;*.tif;*.tiff;*.png;*.wmv;*.mpg;*.mp4|" +
                "*.jpg;*.dib;*.bmp;*.jpeg;*.jpe;*.jfif;*.gif;*.tif;*.tiff;*.png;*.wmv;*.mpg;*.mp4";

            // ShowDialog returns a nullable bool, so comparing it to true treats both cancel
            // (false) and null as "do nothing".
            if (dlg.ShowDialog() == true)
            {
                // A parameter that is neither a MediaElement nor an Image lets the user pick a
                // file, but the path is then discarded.
                if (parameter is System.Windows.Controls.MediaElement)
                {
                    var media = parameter as System.Windows.Controls.MediaElement;
                    // The MediaElement itself is not changed; only a ContentViewItem data context
                    // receives the path string, and any other data context is ignored.
                    if (media.DataContext is ContentViewItem)
                    {
                        (media.DataContext as ContentViewItem).Content = dlg.FileName;
                    }
                }
                else if (parameter is System.Windows.Controls.Image)
                {
                    (parameter as System.Windows.Controls.Image).Source =
                        new BitmapImage(new Uri(dlg.FileName));
                }
            }
        }

        #endregion
    }


    /// <summary>
    /// RenderTargetBitmap. genera un file JPEG in base al FrameworkElement
    /// </summary>
    public class RTBCommand : ICommand
    {
        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            // A null parameter, or one that is not a FrameworkElement, makes the command do
            // nothing, without showing the dialog.
            var control = parameter as FrameworkElement;
            if (control != null)
            {
                Microsoft.Win32.SaveFileDialog sf = new Microsoft.Win32.SaveFileDialog();
                sf.DefaultExt = ".jpg";
                sf.Filter = "JPEG|.jpg";

                if (sf.ShowDialog().Value == true)
                {
                    string pathFile = sf.FileName;
                    int dpiX = 96;
                    int dpiY = 96;
                    WindowInteropHelper helper =
                    new WindowInteropHelper(Application.Current.MainWindow);

                    // The window handle is used only to read the screen DPI through GDI+, which
                    // replaces the 96 defaults above.
                    Graphics g = Graphics.FromHwnd(helper.Handle);

                    dpiX = (int)g.DpiX;
                    dpiY = (int)g.DpiY;
                    // Pixel size is the element's actual size scaled by DPI / 96 and truncated:
                    // for example, 200.7 x 150.2 at 96 DPI gives 200 x 150.
                    RenderTargetBitmap bmp =
                    new RenderTargetBitmap((int)(control.ActualWidth * dpiX / 96.0),
                    (int)(control.ActualHeight * dpiY / 96.0), dpiX, dpiY, PixelFormats.Pbgra32);
                    // The element is drawn as it is currently laid out, so an element that has not
                    // been measured yet has zero ActualWidth and ActualHeight.
                    bmp.Render(control);

                    // FileMode.Create overwrites any existing file at the chosen path.
                    FileStream file = new FileStream(pathFile, FileMode.Create);
                    JpegBitmapEncoder jpg = new JpegBitmapEncoder();
                    // The single rendered frame becomes the only frame of the JPEG.
                    jpg.Frames.Add(BitmapFrame.Create(bmp));
                    jpg.Save(file);
                    file.Close();
                }
            }
        }

        #endregion
    }

    public static class AppCommands
    {
        /// <summary>
        /// Stays null until the property getter first runs, and is then reused for every later
        /// read.
        /// </summary>
        private static MediaSelectCommand _msCommand = null;
        public static MediaSelectCommand MediaSelectCommand
        {
            get
            {
                if (_msCommand == null)
                {
                    _msCommand = new MediaSelectCommand();
                }
                return _msCommand;
            }
        }

        /// <summary>
        /// Created lazily in the same way as _msCommand.
        /// </summary>
        private static RTBCommand _rtbCommand = null;
        public static RTBCommand RTBCommand
        {
            get
            {
                if (_rtbCommand == null)
                {
                    _rtbCommand = new RTBCommand();
                }
                return _rtbCommand;
            }
        }
    }
}
