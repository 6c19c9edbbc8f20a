using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CommonData;
using GarbeRel;
using TorvoLin.LibriElement;
using TorvoLin.Manager;

namespace TorvoLin.Composer
{
    public partial class BookComposer
    {
        /// <summary>
        /// Border of the framed photo; the integer values are the Tags of the border buttons.
        /// </summary>
        public enum TipoBordoFotoQuadro
        {
            None = 0,
            White = 1,
            Black = 2
        }

        /// <summary>
        /// Next step of the page-by-page rendering, queued on the dispatcher.
        /// </summary>
        public delegate void NextPageDelegate();

        /// <summary>
        /// Date-strip themes, in the order of the SelTema/TemaCalendario choices.
        /// </summary>
        public enum TipoTemaDatario
        {
            StandardBlackRed = 0,
            Stampatello = 1,
            Cartina = 2,
            PCRoom = 3,
            CirillicoBook = 4,
            CirillicoAvant = 5,
            CirillicoBenguia = 6,
            GothamRoundedMedium = 7,
            SwissLoghiCalendar = 8
        }

        /// <summary>
        /// PDF import: the composer and the size in pixels of one page half.
        /// </summary>
        private class PdfImportSetup
        {
            public BookComposer composer;
            public double pageWidth;
            public double pageHeight;
        }

        /// <summary>
        /// PDF import of one book page: QueuePlacement (a thread start) queues on the composer's dispatcher
        /// the placing of the page's two rasterized PDF pages (listPdfPage) on the left and right
        /// half, stores the page XAML and steps pbPDF; pbPDF_ValueChanged ends the import.
        /// </summary>
        private class PdfPageImport
        {
            public PdfImportSetup setup;
            public CalroBex.LibriElement.PageBase item;
            public SyncManager sync;

            public void QueuePlacement()
            {
                BookComposer bc = setup.composer;
                bc.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(delegate
                {
                    try
                    {
                        List<string> pdf = bc.listPdfPage[item];
                        int index = bc.Libro.Pagine.IndexOf(item);
                        ElementManager manager = new ElementManager();
                        Canvas cvs = PageBaseManager.LoadPage(bc.Libro, item.XAML ?? "", index, manager);
                        for (int k = 0; k < pdf.Count && k < 2; k++)
                        {
                            if (string.IsNullOrEmpty(pdf[k]))
                                continue;
                            ZentazoElement el = manager.AggiungiElemento(pdf[k], new Point(k * setup.pageWidth, 0), ZentazoElementType.Image, "");
                            el.Resize(setup.pageWidth, setup.pageHeight);
                        }
                        item.XAML = PageBaseManager.XamlFromUI(cvs);
                    }
                    catch (Exception err)
                    {
                        System.Diagnostics.Trace.TraceError("PDF import of a page: " + err.Message);
                    }
                    finally
                    {
                        bc.pbPDF.Value++;
                    }
                }));
            }
        }
    }

    /// <summary>
    /// State of one automatic layout run: the graphic applied, where its photos come from, the
    /// pages still to compose and the dispatcher operations queued for them.
    /// </summary>
    public class AutocomposizioneInfo
    {
        public AutocomposizioneInfo()
        {
            MainDispatcherOperation = new List<DispatcherOperation>();
            PageAutocomposizione = new List<int>();
            DragPathFoto = "";
        }

        public Task<int> MainTask { get; set; }
        public bool AddFoto { get; set; }
        public string DragPathFoto { get; set; }
        public bool LoadFotoInSegnaposto { get; set; }
        public GraficaWithImage CurrentGraficaWithImage { get; set; }
        public List<DispatcherOperation> MainDispatcherOperation { get; set; }
        public List<int> PageAutocomposizione { get; set; }
    }
}
