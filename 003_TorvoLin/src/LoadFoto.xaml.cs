using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows;
using CommonData;
using ImageUtility;
using TorvoLin.Composer;

namespace TorvoLin
{
    /// <summary>
    /// Modal dialog that loads the photos picked by the user: for each file that exists it writes
    /// a JPEG thumbnail (within 800 x 600) in ZentazoPath.ZentazoTemporaryThumb and adds a
    /// FotoElement (FullPath = the file, PathShow = the thumbnail, or the file itself when no
    /// thumbnail can be made). The dialog closes itself when the last file is done; FotoLoaded is
    /// read after ShowDialog returns. With invisibile the window is not shown on screen.
    /// </summary>
    public partial class LoadFoto : Window
    {
        private readonly List<string> files;
        private volatile bool annulla;
        private bool finito;

        public List<FotoElement> FotoLoaded { get; private set; }

        public LoadFoto(List<string> files, bool invisibile)
        {
            InitializeComponent();
            this.files = files ?? new List<string>();
            FotoLoaded = new List<FotoElement>();
            if (Application.Current != null && Application.Current.MainWindow != null && Application.Current.MainWindow != this && Application.Current.MainWindow.IsLoaded)
                Owner = Application.Current.MainWindow;
            if (invisibile)
            {
                WindowStyle = WindowStyle.None;
                AllowsTransparency = true;
                Opacity = 0;
                Width = 1;
                Height = 1;
            }
            pbLoad.Maximum = Math.Max(1, this.files.Count);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Thread t = new Thread(Carica) { IsBackground = true };
            t.Start();
        }

        private void Carica()
        {
            string thumbDir = ZentazoPath.ZentazoTemporaryThumb;
            try
            {
                Directory.CreateDirectory(thumbDir);
            }
            catch (Exception)
            {
                thumbDir = null;
            }
            for (int i = 0; i < files.Count && !annulla; i++)
            {
                string file = files[i];
                Dispatcher.Invoke(new Action(() => { txtFile.Text = Path.GetFileName(file); pbLoad.Value = FotoLoaded.Count; }));
                if (string.IsNullOrEmpty(file) || !File.Exists(file))
                    continue;
                FotoElement fe = new FotoElement { FullPath = file, PathShow = file };
                if (thumbDir != null && Utility.IsImage(file))
                {
                    try
                    {
                        string thumb = Path.Combine(thumbDir, Guid.NewGuid().ToString("N") + ".jpg");
                        System.Drawing.Size size = System.Drawing.Size.Empty;
                        using (Stream s = ImageManipulation.ScaleImage(file, 800, 600, 85, ref size))
                        using (FileStream fs = File.Create(thumb))
                        {
                            s.CopyTo(fs);
                        }
                        fe.PathShow = thumb;
                    }
                    catch (Exception)
                    {
                        fe.PathShow = file;
                    }
                }
                FotoLoaded.Add(fe);
            }
            Dispatcher.BeginInvoke(new Action(() => { finito = true; pbLoad.Value = pbLoad.Maximum; DialogResult = !annulla; }));
        }

        /// <summary>
        /// Closing while loading stops after the file in hand; the dialog then closes itself with
        /// the photos loaded so far.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!finito)
            {
                annulla = true;
                e.Cancel = true;
            }
        }
    }
}
