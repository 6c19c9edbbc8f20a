/*
 * Turns each page of a PDF into a numbered PNG file, one page per dispatcher callback, while
 * showing progress. Window_ContentRendered loads the document from FileName and queues NextPage at
 * Background priority. Each NextPage call converts the current page to a WPF FixedPage, renders it
 * through a Canvas to a PNG, records the path in PDFRasterize, advances index and queues itself
 * again. The first page also creates a new numbered subfolder, whose path stays in dirPdf for the
 * later pages. After the last page the wait cursor is cleared and the window closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using RenteTor;
using TallComponents.PDF.Rasterizer;
using TallComponents.PDF.Rasterizer.Configuration;
using System.Windows.Xps.Serialization;
using System.IO;
using CalroBex;
using CommonData;
using System.Windows.Threading;
using System.Drawing;

namespace TorvoLin
{
    /// <summary>
    /// Logica di interazione per LoadPDF.xaml
    /// </summary>
    public partial class LoadPDF : Window
    {
        /// <summary>
        /// Size of the current page after layout, reused for the canvas and output image size.
        /// </summary>
        double w, h;
        TallComponents.PDF.Rasterizer.Document doc;
        /// <summary>
        /// Zero-based page to render next; starts at 0 and is also the count of pages done.
        /// </summary>
        int index ;
        /// <summary>
        /// Paths of the PNG files written, in page order, for the caller to read after the window
        /// closes.
        /// </summary>
        public List<string> PDFRasterize = new List<string>();
        public string dirPdf ="";
        public LoadPDF()
        {
            InitializeComponent();
        }


        public System.Windows.Size LibroSize
        {
            get;
            set;
        }


        public int DPIPagina { get; set; }
     


        private void NextPage()
        {
            // Once index reaches the page count, the else branch ends the loop instead of queuing
            // another call.
            if (index < doc.Pages.Count)
            {
                RenderSettings rs = new RenderSettings();
                rs.CurveSettings.RenderCurves = false;
                rs.ColorSettings.BackColor = System.Drawing.Color.Transparent;
                ConvertToWpfOptions co = new ConvertToWpfOptions();
                System.Windows.Documents.FixedPage f = new System.Windows.Documents.FixedPage();
                f = doc.Pages[index].ConvertToWpf(rs, co);

                // Measuring with unlimited space and arranging at the desired size fills
                // ActualWidth and ActualHeight, which would otherwise stay 0.
                f.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
                f.Arrange(new System.Windows.Rect(f.DesiredSize));
                w = f.ActualWidth;
                h = f.ActualHeight;

                // A new output folder is created only once, on the first page, so all pages of
                // this import share one folder.
                if (index == 0)
                {
                    dirPdf = Path.Combine(App.ActiveOrdine.DirectoryBase, "PDF");
                    if(!Directory.Exists(dirPdf ))
                        Directory.CreateDirectory(dirPdf);

                    // Starts from the subfolder count plus one and skips any names already taken;
                    // with folders 1 and 3 present, the count gives 3, which exists, so 4 is used.
                    int numCartella = Directory.GetDirectories(dirPdf).Length + 1;
                    while (Directory.Exists(Path.Combine(dirPdf, numCartella.ToString())))
                        numCartella++;
                    dirPdf = Path.Combine(dirPdf, numCartella.ToString());
                    if (!Directory.Exists(dirPdf))
                        Directory.CreateDirectory(dirPdf);

                }

                Canvas ca = new Canvas() { Width = w, Height = h };
                ca.Children.Add(f);
                // Names are zero-padded to the digit count of the total; with 120 pages, page 7
                // becomes 007.png. The same name is rebuilt on the next line, so both must change
                // together.
                RenteTor.DrawManager.CanvasToImageFile(Path.Combine(dirPdf, index.ToString().PadLeft(doc.Pages.Count.ToString().Length, '0') + ".png"),
                        ca, CommonData.Utility.SizeSafe(w, h), CommonData.Utility.SizeSafe(w, h), 0, DrawManager.PageArea.NoMarginal, (1 * 300)  , true);

                PDFRasterize.Add(Path.Combine(dirPdf, index.ToString().PadLeft(doc.Pages.Count.ToString().Length, '0') + ".png"));
                index++;

                progressBar1.Value = index;
                // Shown after the increment, so it reads 1-based: after page index 0 of 120 it
                // shows Pagina 001 di 120.
                txtPag.Text = "Pagina "+index.ToString().PadLeft(doc.Pages.Count.ToString().Length,'0') + " di " +doc.Pages.Count.ToString().PadLeft(doc.Pages.Count.ToString().Length, '0');
                // Queuing the next page at Background priority lets the window redraw the progress
                // bar and text between pages.
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new NextPageDelegate(NextPage));

            }
            else
            {

                Mouse.OverrideCursor = null;

                this.Close();
            }
        }

        public string FileName { get; set; }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            DPIPagina = 1;

            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                // Any failure while loading the document is caught below, which clears the cursor,
                // shows a message and closes the window without rendering.
                doc = CalroBex.VisualElement.ObjectManager.getPDFDocument(FileName);
                txtTitolo.Text = System.IO.Path.GetFileNameWithoutExtension(FileName);
                progressBar1.Maximum = doc.Pages.Count;
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new NextPageDelegate(NextPage));
            }
            catch
            {
                Mouse.OverrideCursor = null;
                MessageBox.Show("Il file che vuoi importare è molto grande, se hai altre applicazioni aperte chiudile e riprova");
                this.Close();

            }
        }

        public delegate void NextPageDelegate();

        /// <summary>
        /// Closing the window mid-run leaves the PNG files already written and their paths in
        /// PDFRasterize.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
