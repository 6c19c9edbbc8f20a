using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using CommonData;
using FileTransfer.Download;
using ImageUtility;

namespace PhotoLoader
{
    /// <summary>
    /// How Loader reads the picture it puts into an Image (set with Loader.SetDisplayOption before
    /// Loader.SetSource).
    /// </summary>
    public enum DisplayOptions
    {
        /// <summary>The file as it is; a missing file is downloaded and shown when it arrives.</summary>
        None,
        /// <summary>Decoded at the width of the Image (Width, else ActualWidth) when it has one.</summary>
        Scale,
        /// <summary>A graphic of the price list, read as it is.</summary>
        Grafica,
        /// <summary>Read again from disk past WPF's image cache: the file may have been replaced
        /// under the same name.</summary>
        NOCACHE,
        /// <summary>A missing file is downloaded at once and SetSource waits for it, so the Image has
        /// its picture when the call returns.</summary>
        WaitForRemote,
        /// <summary>A missing file is downloaded in the background and shown when it arrives.</summary>
        AutoDownloadFromUrl
    }

    /// <summary>
    /// Loads a photo or graphic of the program into an Image. A file already on disk is shown at
    /// once; a missing one is fetched through the program's downloader (App.Download, set into
    /// <see cref="downloader"/> at start) to the place the sync folders give it
    /// (SynkFilePaths.GetPath: the folder of its TipoFile, or NomeFile itself when that is a full
    /// path) and shown when it arrives. Missing files are fetched one at a time, in the order
    /// asked, on a worker of the loader; ClearDownload drops the ones not yet started.
    /// </summary>
    public static class Loader
    {
        /// <summary>
        /// The program's downloader. Its DownloadProgress and DownloadComplete events are raised for
        /// the files the loader fetches too.
        /// </summary>
        public static Downloader downloader;

        private static readonly DependencyProperty DisplayOptionProperty =
            DependencyProperty.RegisterAttached("DisplayOption", typeof(DisplayOptions), typeof(Loader), new PropertyMetadata(DisplayOptions.None));

        // Local path last asked for each Image, so a file arriving late does not replace a newer one.
        private static readonly DependencyProperty RichiestaProperty =
            DependencyProperty.RegisterAttached("Richiesta", typeof(string), typeof(Loader), new PropertyMetadata(null));

        private static readonly object sync = new object();
        private static readonly Queue<FileDownloadInfo> coda = new Queue<FileDownloadInfo>();
        private static readonly Dictionary<string, List<Image>> inAttesa = new Dictionary<string, List<Image>>(StringComparer.OrdinalIgnoreCase);
        private static bool running;

        public static void SetDisplayOption(this DependencyObject element, DisplayOptions value)
        {
            element.SetValue(DisplayOptionProperty, value);
        }

        /// <summary>
        /// Shows the file described by info in image. The description is copied, so the caller may
        /// change it afterwards. A file that is neither on disk nor can be downloaded leaves the
        /// image as it is.
        /// </summary>
        public static void SetSource(Image image, FileDownloadInfo info)
        {
            if (info == null || string.IsNullOrEmpty(info.NomeFile))
                return;

            string path = SynkFilePaths.GetPath(info);
            DisplayOptions option = (DisplayOptions)image.GetValue(DisplayOptionProperty);
            image.SetValue(RichiestaProperty, path);

            if (!File.Exists(path) && option == DisplayOptions.WaitForRemote && downloader != null)
            {
                try
                {
                    downloader.DownloadFile(info.Clone());
                }
                catch (Exception ex)
                {
                    Trace.TraceError("PhotoLoader: download di " + path + " non riuscito: " + ex.Message);
                }
            }

            if (File.Exists(path))
            {
                Mostra(image, path);
                return;
            }

            if (downloader == null)
            {
                Trace.TraceError("PhotoLoader: nessun downloader per " + path);
                return;
            }

            lock (sync)
            {
                List<Image> immagini;
                if (inAttesa.TryGetValue(path, out immagini))
                {
                    // Already asked for: the image is shown with the others when it arrives.
                    if (!immagini.Contains(image))
                        immagini.Add(image);
                    return;
                }
                inAttesa.Add(path, new List<Image> { image });
                coda.Enqueue(info.Clone());
                if (running)
                    return;
                running = true;
            }
            Thread worker = new Thread(Scarica);
            worker.IsBackground = true;
            worker.Start();
        }

        /// <summary>
        /// Drops the downloads not yet started and forgets the images waiting for a file, so a list
        /// being replaced stops loading; the file in transfer completes but is shown nowhere.
        /// </summary>
        public static void ClearDownload()
        {
            lock (sync)
            {
                coda.Clear();
                inAttesa.Clear();
            }
        }

        private static void Scarica()
        {
            while (true)
            {
                FileDownloadInfo richiesta;
                lock (sync)
                {
                    if (coda.Count == 0)
                    {
                        running = false;
                        return;
                    }
                    richiesta = coda.Dequeue();
                }

                string path = SynkFilePaths.GetPath(richiesta);
                try
                {
                    if (!File.Exists(path))
                        downloader.DownloadFile(richiesta);
                }
                catch (Exception ex)
                {
                    Trace.TraceError("PhotoLoader: download di " + path + " non riuscito: " + ex.Message);
                }

                List<Image> immagini;
                lock (sync)
                {
                    if (!inAttesa.TryGetValue(path, out immagini))
                        continue;
                    inAttesa.Remove(path);
                }
                if (!File.Exists(path))
                {
                    Trace.TraceWarning("PhotoLoader: file non scaricato: " + path);
                    continue;
                }
                foreach (Image image in immagini)
                {
                    Image target = image;
                    target.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if ((string)target.GetValue(RichiestaProperty) == path)
                            Mostra(target, path);
                    }));
                }
            }
        }

        private static void Mostra(Image image, string path)
        {
            BitmapImage bitmap;
            try
            {
                switch ((DisplayOptions)image.GetValue(DisplayOptionProperty))
                {
                    case DisplayOptions.NOCACHE:
                        bitmap = ImageManipulation.ImageFromString(path, true);
                        break;
                    case DisplayOptions.Scale:
                        double width = double.IsNaN(image.Width) ? image.ActualWidth : image.Width;
                        bitmap = ImageManipulation.ImageFromStringWithotException(path, (int)Math.Ceiling(width));
                        break;
                    default:
                        bitmap = ImageManipulation.ImageFromString(path);
                        break;
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError("PhotoLoader: " + path + " non leggibile: " + ex.Message);
                return;
            }
            if (bitmap != null)
                image.Source = bitmap;
        }
    }
}
