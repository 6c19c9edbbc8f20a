/*
 * Lets the user pick a graphic for a calendar, previews it on a local canvas, and mirrors the same
 * layout onto a parent editor. The host must call ShowWizard first so the photo list and the
 * parent ElementManager are set. Choosing a graphic clears both managers, shows the cover image
 * and starts ScaricaLayout. ScaricaLayout loads the layout file from the local package folder, or
 * queues a download and waits for Download_DownloadComplete. caricalayoutsync then fills both
 * managers with photos on the UI thread, and the create button raises CreateCalendar with the
 * chosen graphic.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using CommonData;
using System.Diagnostics;
using FolderBrowser;
using GarbeRel;
using System.IO;
using PhotoLoader;
using CalroBex.LayoutElement;
using CalroBex;
using System.Threading.Tasks;

namespace TorvoLin.Composer
{
    /// <summary>
    /// Logica di interazione per ucBRIVOBEXWizardCalendar.xaml
    /// </summary>
    public partial class ucBRIVOBEXWizardCalendar : UserControl
    {
        public static readonly RoutedEvent CreateCalendarEvent = EventManager.RegisterRoutedEvent("CreateCalendar", RoutingStrategy.Bubble, typeof(RoutedEventBRIVOBEXWizardCalendarHandler), typeof(ucBRIVOBEXWizardCalendar));
        ObservableCollection<PhotoBrowser> foto = null;
        ElementManager ParentManager = null;
        /// <summary>
        /// Built lazily on first use, bound to the Canvas inside brdCanvas, so brdCanvas.Child must
        /// be a Canvas or the cast throws.
        /// </summary>
        private ElementManager PManager
        {
            get
            {
                if (pManager == null)
                {
                    pManager = new ElementManager(TipiComposizione.CalendarioClassico);
                    pManager.CVSParent = (System.Windows.Controls.Canvas)brdCanvas.Child;
                }
                return pManager;
            }
            set
            {
                pManager = value;
            }
        }
        private ElementManager pManager = null;

        /// <summary>
        /// A single args instance is reused: its Grafica is filled on each selection and its
        /// RoutedEvent is set only when the create button raises it.
        /// </summary>
        private RoutedEventBRIVOBEXWizardCalendarArgs eventArg = new RoutedEventBRIVOBEXWizardCalendarArgs(null);

        /// <summary>
        /// Path of the layout for the most recently selected graphic.
        /// </summary>
        private volatile string pendingLayout = null;


        public ucBRIVOBEXWizardCalendar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only category nodes load the graphic images for their folder; any other node type is
        /// ignored.
        /// </summary>
        private void treevGrafiche_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (e.NewValue == null)
                return;
            if (e.NewValue is ViewModel.GraficheCategory)
            {
                ViewModel.GraficheCategory categoria = (ViewModel.GraficheCategory)e.NewValue;
                App.graficheModel.SetDataImage(categoria.CategoryPath);
            }
        }

        /// <summary>
        /// ParentManager is null until ShowWizard has run, so a selection before that throws here.
        /// </summary>
        private void LBgraficheC_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Both managers are emptied before the new layout arrives, so elements from the
            // previous graphic never mix with the new ones.
            if(e.AddedItems.Count > 0 && e.AddedItems[0] is GraficaWithImage)
            {
                eventArg.Grafica = (GraficaWithImage)e.AddedItems[0];
                PManager.EliminaAllElementi(true);
                PManager.ResetLayOut(false, false);
                ParentManager.EliminaAllElementi(true);
                ParentManager.ResetLayOut(false, false);

                var file = new FileDownloadInfo();
                // The cover path is the package-local directory for the graphic's file type joined
                // with its file name.
                file.NomeFile = System.IO.Path.Combine( FileTypeInfo.GetDirectory(((GraficaWithImage)e.AddedItems[0]).GraficaInfo.TipoFile, TipoFileDownload.PackageLocale),  ((GraficaWithImage)e.AddedItems[0]).GraficaInfo.NomeFile);
                file.TipoFile = SyncFileType.Sfondi;
                Loader.SetSource(maskCopertina, file);
                maskCopertina.InvalidateMeasure();
                maskCopertina.InvalidateArrange();
                maskCopertina.Visibility = Visibility.Visible;

                ScaricaLayout(((GraficaWithImage)e.AddedItems[0]).LayoutInfo);
               
            }
        }

        /// <summary>
        /// Grafica in the raised args is null if no graphic has been selected yet.
        /// </summary>
        private void btnCreaCalendario_Click(object sender, RoutedEventArgs e)
        {
            if (CreateCalendarEvent != null)
            {
                this.eventArg.RoutedEvent = CreateCalendarEvent;
                RaiseEvent(eventArg);
            }
        }

        #region Events

        public event RoutedEventBRIVOBEXWizardCalendarHandler CreateCalendar
        {
            add { AddHandler(CreateCalendarEvent, value); }
            remove { RemoveHandler(CreateCalendarEvent, value); }
        }

        #endregion

        public class RoutedEventBRIVOBEXWizardCalendarArgs : RoutedEventArgs
        {
            public RoutedEventBRIVOBEXWizardCalendarArgs(RoutedEvent e) { this.RoutedEvent = e; }
            public GraficaWithImage Grafica { get; set; }
        }

        public delegate void RoutedEventBRIVOBEXWizardCalendarHandler(object sender, RoutedEventBRIVOBEXWizardCalendarArgs e);

        /// <summary>
        /// Cancelling only hides the control; selection and manager contents are left as they are.
        /// </summary>
        private void btnAnnCalendario_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Collapsed;
        }

       

        private void AggiornaSimulaPageCalendar()
        {
        }

        /// <summary>
        /// treevGraficheC.Items[0] must exist and be a GraficheCategory, or the cast fails.
        /// </summary>
        public void ShowWizard(ObservableCollection<PhotoBrowser> foto, ElementManager ParentManager)
        {
            this.foto = foto;
            this.ParentManager = ParentManager;

            ((ViewModel.GraficheCategory)treevGraficheC.Items[0]).IsSelected = true;
            AggiornaSimulaPageCalendar();
        }


        /// <summary>
        /// pendingLayout is set on the calling thread before the task starts, so a later selection
        /// overwrites it and older downloads are ignored by the completion handler.
        /// </summary>
        public void ScaricaLayout(FileDownloadInfo layout)
        {
            pendingLayout = System.IO.Path.Combine(FileTypeInfo.GetDirectory(layout.TipoFile, TipoFileDownload.PackageLocale), layout.NomeFile);
            Task tsk = new Task(() =>
                        {

                            // With a single element, Combine just returns the directory.
                            string tmpth = System.IO.Path.Combine(new string[] { FileTypeInfo.GetDirectory(layout.TipoFile, TipoFileDownload.PackageLocale) });
                            tmpth = System.IO.Path.Combine(tmpth, layout.NomeFile);

                            //  c'è il file
                            if (!System.IO.File.Exists(tmpth))
                            {
                                //  faccio il download
                                try
                                {
                                    // Removing before adding keeps at most one subscription,
                                    // however many selections trigger downloads.
                                    App.Download.DownloadComplete -= Download_DownloadComplete;
                                    App.Download.DownloadComplete += Download_DownloadComplete;
                                    // NomeFile is the full local path, the same string stored in
                                    // pendingLayout, which is what the completion handler compares
                                    // against.
                                    App.Download.Add(new FileDownloadInfo()
                                    {
                                        NomeFile = tmpth,
                                        IDFile = layout.IDFile,
                                        TipoFile = layout.TipoFile
                                    });
                                }
                                catch (Exception e)
                                {
                                    Trace.TraceError("Errore download listino: " + e.Message);
                                    Trace.WriteLine(e);
                                }
                            }
                            else
                                caricalayoutsync(tmpth);
                        });
            // Everything in the task, including a direct caricalayoutsync call, runs off the UI
            // thread, which is why caricalayoutsync marshals its UI work through the Dispatcher.
            tsk.Start();

        }

        /// <summary>
        /// Any exception while matching or loading is caught and discarded, so a failed layout load
        /// leaves the canvases empty without notice.
        /// </summary>
        private void Download_DownloadComplete(object sender, FileTransfer.Download.DownloadFileCompleteEventArgs e)
        {
            try
            {
                // Only the layout of the latest selection is loaded; the handler is detached
                // once that layout arrives.
                if (!string.Equals(e.DownloadedFile.NomeFile, pendingLayout, StringComparison.OrdinalIgnoreCase))
                    return;
                App.Download.DownloadComplete -= Download_DownloadComplete;
                caricalayoutsync(e.DownloadedFile.NomeFile);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The whole folder of layouts is loaded and the one matching the full path is picked; if
        /// none matches, nothing is drawn.
        /// </summary>
        private void caricalayoutsync(string NomeFile)
        {
            LayOutManager loym = new LayOutManager();
            loym.LoadDataFromPath(System.IO.Path.GetDirectoryName(NomeFile));

            LY selLayout = loym.GetFromPath(NomeFile);
            {
                if (selLayout != null)
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Adds one photo per image box, stopping early when photos run out:
                        // NumBoxImmagine 4 with 2 photos adds 2 to each manager.
                        for (int i = 0; i < selLayout.NumBoxImmagine; i++)
                        {
                            if (foto.Count <= i)
                                break;
                            PManager.AggiungiElemento(foto[i].FullPath, new System.Windows.Point(0, 0), ZentazoElementType.Image, foto[i].KeyFile);
                            ParentManager.AggiungiElemento(foto[i].FullPath, new System.Windows.Point(0, 0), ZentazoElementType.Image, foto[i].KeyFile);
                        }

                        // The graphic is scaled to each canvas's current rendered size, so each
                        // manager gets its own sizing.
                        selLayout.CaricaGrafica(PManager, Utility.SizeSafe(brdCanvas.ActualWidth, brdCanvas.ActualHeight));
                        PManager.LoadImgToSegnaposto(false);
                        // Only the preview manager is marked unmodified; the parent's Modified
                        // flag is left untouched.
                        PManager.Modified = false;

                        selLayout.CaricaGrafica(ParentManager, Utility.SizeSafe(ParentManager.CVSParent.ActualWidth, ParentManager.CVSParent.ActualHeight));
                        ParentManager.LoadImgToSegnaposto(false);

                    }));
                }
            }
        }
    }
}
