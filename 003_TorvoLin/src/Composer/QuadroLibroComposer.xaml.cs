/*
 * Shows a book's first page inside a selectable frame and passepartout, and writes the chosen
 * accessories back to the active order. InitComposer must run before the selection handlers,
 * because they read formatoProdotto. It fills one CopertineVM, which the constructor sets as the
 * DataContext of both option lists' parent borders. It then preselects the entries matching the
 * order, or the first ones, and paints the rendered first page as the canvas background. Selection
 * handlers swap the mask images and update accCornice and accPasseportout; closing runs saveData,
 * which copies them into App.ActiveOrdine, and then raises ChiudiClick.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using ImageUtility;
using PhotoLoader;
using TorteNex;
using RenteTor;
using CommonData;
using CalroBex.LibriElement;
using TorvoLin.Manager;
using CalroBex;
using Behaviors101;
using System.ComponentModel;
using FxTool.VM;
using FxTool.DataModel;
using TorvoLin.ViewModel;
using System.Windows.Controls.Primitives;

namespace TorvoLin.Composer
{
    /// <summary>
    /// Interaction logic for QuadroLibroComposer.xaml
    /// </summary>
    public partial class QuadroLibroComposer : UserControl
    {
        #region Property e Definizioni
        /// <summary>
        /// Raised by BChiudi_Click only after saveData, so subscribers already see the updated
        /// order.
        /// </summary>
        public event ClickHandler ChiudiClick;
        public delegate void ClickHandler(object sender, RoutedEventArgs e);

        private double ratio = 700.0 / 900.0;
        /// <summary>
        /// Currently chosen frame, set by InitComposer and lbCornice_SelectionChanged and read by
        /// saveData; while null, saveData leaves the order's frame unchanged.
        /// </summary>
        private AccessorioProfessionaleCompleto accCornice;
        /// <summary>
        /// Currently chosen passepartout; saveData stores its IDFormato into the order's
        /// IDSubDettordine.
        /// </summary>
        private AccessorioProfessionaleCompleto accPasseportout;
        private CalroBex.LibriElement.Libro Libro;
        /// <summary>
        /// Pixels per inch used for every cm-to-pixel conversion as cm * 96 / 2.54, so 10 cm
        /// becomes about 377.95 px.
        /// </summary>
        private int DPIBase = 96;
        /// <summary>
        /// Format of the active order, loaded by InitComposer; lbCornice_SelectionChanged
        /// dereferences it, so that handler depends on InitComposer having run.
        /// </summary>
        private ProductInfo formatoProdotto;
        #endregion
        #region Metodi
        public QuadroLibroComposer()
        {
            InitializeComponent();

            // The guard keeps the designer from building view models that depend on application
            // state.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // A single view model serves both lists, so frame and passepartout options and
                // selections live together; InitComposer reaches it by casting the parent border's
                // DataContext back to CopertineVM.
                var copertineVM = new CopertineVM();
                ((Border)lbCornice.Parent).DataContext = copertineVM;
                ((Border)lbPassepartout.Parent).DataContext = ((Border)lbCornice.Parent).DataContext;

                var ef = new EffettiVM(TagFxCategoria.PROOT);
                lsEffFQ.DataContext = ef;
            }
        }
        public void ShowAggiornamentoInCorso(bool on)
        {
            // Invoke marshals onto the UI thread, so this can be called from worker threads; the
            // caller blocks until the busy state is set.
            this.Dispatcher.Invoke(new Action(() =>
            {
                BusyIndicatorBehavior.SetBusyState(GLoad, new InfoProgress("Elaborazione in corso...", on));
            }));
        }
        #region Event
        private void BChiudi_Click(object sender, RoutedEventArgs e)
        {
            // Saving comes before the event so close handlers never see stale frame or
            // passepartout values.
            saveData();

            if (ChiudiClick != null)
            {
                ChiudiClick(sender, e);
            }
        }
        void CreaMiniaturaCopertina(ProductInfo info, string MiniatureFolder)
        {
            Image img = new Image();
            #region Copertina
            VisualBrush b = new VisualBrush();
            b.Visual = view;
            b.Stretch = Stretch.Fill;

            Canvas sfondo = new Canvas();
            Border canvasSfondo = new Border()
            {
                BorderBrush = new SolidColorBrush(Colors.DimGray),
                BorderThickness = new Thickness(0),
                Background = b
            };

            // The requested box is 255 wide and 255 divided by the view's aspect ratio high, so a
            // view of 800×600 asks for about 255×191 (255 / 1.333 truncated).
            System.Drawing.Size fogliotgt = ImageGeometry.ScaleSize(new System.Drawing.Size(((int)view.ActualWidth), ((int)view.ActualHeight)), 255, (int)(255 / (view.ActualWidth / view.ActualHeight)));
            canvasSfondo.Width = fogliotgt.Width;
            canvasSfondo.Height = fogliotgt.Height;
            // Layout is forced here so the border has its final size before it is rendered to
            // file.
            canvasSfondo.InvalidateArrange();
            canvasSfondo.UpdateLayout();
            sfondo.Children.Add(canvasSfondo);

            // The border, filled by a VisualBrush of view, is saved to the order's cover image
            // path at DPIBase, with page and target size both equal to the border size.
            DrawManager.CanvasToImageFile(App.ActiveOrdine.PathImmagineCopertina,
                   sfondo, Utility.SizeSafe(canvasSfondo.Width, canvasSfondo.Height),
                   Utility.SizeSafe(canvasSfondo.Width, canvasSfondo.Height),
                  0,
                   DrawManager.PageArea.BasedOnElements, DPIBase);
            #endregion
        }
        private void saveData()
        {
            // The order is flagged as modified on every close, whether or not a selection changed.
            App.ActiveOrdine.Modificato = true;
            // The frame is resolved from the selected format id and assigned together with the
            // selected colour id.
            if(accCornice != null) App.ActiveOrdine.AssignCornice(CopertineManager.GetCopertina(accCornice.IDFormato),accCornice.IDColore);
          
            if (accPasseportout != null) 
            {
                App.ActiveOrdine.IDSubDettordine = accPasseportout.IDFormato;
            }

            // Notifications for the three frame property names let bindings refresh after the
            // frame is assigned; the strings must match the order's property names.
            App.ActiveOrdine.NotifyPropertyChanged("IDCornice");
            App.ActiveOrdine.NotifyPropertyChanged("IDColoreCornice");
            App.ActiveOrdine.NotifyPropertyChanged("IDCorniceColore");
        }
        #endregion
        #region Inizializza Composer
        public void InitComposer(CalroBex.LibriElement.Libro Libro)
        {
            // The low-quality overlay is hidden on every initialisation.
            grLowQuality.Visibility = System.Windows.Visibility.Hidden;
            this.Libro = Libro;
            //Controllo formato di visualizzazione libro
            if (App.ActiveOrdine.NodoFormato == null)
                App.ActiveOrdine.NodoFormato = App.Listino.GetNodoByFormato(App.ActiveOrdine.IDFormato);
            // With no format found the method returns here, leaving panels, selections and preview
            // as they were.
            formatoProdotto = App.storeViewModel.GetFormato(App.ActiveOrdine.IDFormato);
            if (formatoProdotto == null)
            {
                return;
            }
            // The frame panel appears only when the format has frame details, and its option list
            // starts open only when there are options.
            grdCornice.Visibility = formatoProdotto.CorniceDettaglio != null ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            if (grdCornice.Visibility == System.Windows.Visibility.Visible)
            {
                ckOCCornice.Visibility = formatoProdotto.CorniceDettaglio.IDFormati.Count > 0 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                ckOCCornice.IsOpened = formatoProdotto.CorniceDettaglio.IDFormati.Count > 0 ? true : false;
            }
            grPassepartout.Visibility = formatoProdotto.PassepartoutDettaglio != null ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            if (grPassepartout.Visibility == System.Windows.Visibility.Visible)
            {
                ckOCPassepartout.Visibility = formatoProdotto.PassepartoutDettaglio.IDFormati.Count > 0 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                if (formatoProdotto.PassepartoutDettaglio.IDFormati.Count > 0)
                {

                    // One option per passepartout entry: colour title, image and format id come
                    // from the entry, while price and name are shared from the passepartout
                    // detail.
                    var passepartout = new List<AccessorioProfessionaleCompleto>();
                    foreach (var item in formatoProdotto.PassepartoutDettaglio.IDFormati)
                    {
                        passepartout.Add(new AccessorioProfessionaleCompleto()
                        {
                            DesColore = item.Titolo,
                            Prezzo = formatoProdotto.PassepartoutDettaglio.Prezzo,
                            Image = item.ImgFrame,
                            IDFormato = item.IDFormato,
                            Nome = formatoProdotto.PassepartoutDettaglio.Titolo,
                        });
                    }
                    
                    //PASSEPARTOUT
                    (((Border)lbPassepartout.Parent).DataContext as CopertineVM).Passepartout = passepartout;
                    ckOCPassepartout.IsOpened = true;
                }
            }


            //CORNICE
            if (formatoProdotto.CorniceDettaglio != null)
            {
                // The frame format ids restrict which complete frames GetCorniciProComplete
                // returns.
                var id = new List<int>();
                foreach (var item in formatoProdotto.CorniceDettaglio.IDFormati)
                {
                    id.Add(item.IDFormato);
                }
                (((Border)lbCornice.Parent).DataContext as CopertineVM).CorniciComplete = CopertineManager.GetCorniciProComplete(App.ActiveOrdine.NodoFormato, "", "", TipoAccessorio.Cornici, id);
                // An order that already has a frame is matched on both format and colour; if
                // nothing matches, accCornice becomes null and saveData then skips the frame.
                if (App.ActiveOrdine.IDCornice > 0)
                {
                    accCornice = (((Border)lbCornice.Parent).DataContext as CopertineVM).CorniciComplete.Where(x => x.IDFormato == App.ActiveOrdine.IDCornice && x.IDColore == App.ActiveOrdine.IDColoreCornice).FirstOrDefault();
                }
                else
                {
                    // With no frame on the order the first option is preselected, which needs a
                    // non-empty list.
                    accCornice = (((Border)lbCornice.Parent).DataContext as CopertineVM).CorniciComplete[0];
                }
                (((Border)lbCornice.Parent).DataContext as CopertineVM).SelectedCorniceCompleta = accCornice;
            }

            // This condition matches the one that filled Passepartout above, so the list was
            // assigned during this call.
            if (grPassepartout.Visibility == System.Windows.Visibility.Visible && formatoProdotto.PassepartoutDettaglio.IDFormati.Count > 0)
            {
                // IDSubDettordine holds the passepartout format id written by saveData, so a saved
                // choice is restored here.
                if (App.ActiveOrdine.IDSubDettordine > 0)
                {
                    accPasseportout = (((Border)lbPassepartout.Parent).DataContext as CopertineVM).Passepartout.Where(x => x.IDFormato == App.ActiveOrdine.IDSubDettordine).FirstOrDefault();
                }
                else
                {
                    accPasseportout = (((Border)lbPassepartout.Parent).DataContext as CopertineVM).Passepartout[0];
                }
                (((Border)lbPassepartout.Parent).DataContext as CopertineVM).SelectedPassepartout = accPasseportout;
            }

            double dpi = 96;
            // Width of half the page surface, less getSpessoreDorso / 20, in pixels; for a 42 cm
            // surface and a value of 10 this is (21 - 0.5) * 96 / 2.54 ≈ 774.8 px.
            double minSizePx = Utility.DimSafe((Libro.Pagine[0].Modello.SuperficieCM.Width / 2 - Libro.getSpessoreDorso(App.Listino) / 20d) * DPIBase / 2.54);
            double minSizePxFoglio = Utility.DimSafe((Libro.Pagine[0].Modello.FoglioCM.Width / 2 - Libro.getSpessoreDorso(App.Listino) / 20d) * DPIBase / 2.54);

            // Full surface height in pixels; the preview uses half the width but the whole height.
            double cmToPixelYSuperfice = Utility.DimSafe((Libro.Pagine[0].Modello.SuperficieCM.Height) * DPIBase / 2.54);
            double cmToPixelYFoglio = Utility.DimSafe((Libro.Pagine[0].Modello.FoglioCM.Height) * DPIBase / 2.54);


            // The render target uses the full surface width, so both halves of the first page are
            // rendered at 96 dpi.
            Size targetMinPage = new Size(Libro.Pagine[0].Modello.SuperficieCM.Width / 2.54 * dpi, Libro.Pagine[0].Modello.SuperficieCM.Height / 2.54 * dpi);
            // The first page is built as a visual by PageBaseManager.LoadPage and rendered to a
            // bitmap, which later becomes the canvas background.
            BitmapImage img = DrawManager.CanvasToImage(TorvoLin.LibriElement.PageBaseManager.LoadPage(Libro.Pagine[0], (int)dpi, new SyncManager()), targetMinPage, targetMinPage, 0, DrawManager.PageArea.ClipArt, (int)dpi, 27);
            if (formatoProdotto.ItemInfo != null)
            {
                // Frame thickness in cm becomes border padding in pixels, so 3 cm gives about
                // 113.4 px.
                brdCornice.Padding = new Thickness(formatoProdotto.ItemInfo.SpessoreCornice * DPIBase / 2.54);
            }
            (maskPassepartout.RenderTransform as RotateTransform).Angle = 0;
            (maskCopertina.RenderTransform as RotateTransform).Angle = 0;
            // Canvas, passepartout mask and Itemx get the same half-page size so the overlays line
            // up over the preview.
            brdCanvas.Height = cmToPixelYSuperfice;
            brdCanvas.Width = minSizePx;

            maskPassepartout.Height = cmToPixelYSuperfice;
            maskPassepartout.Width = minSizePx;

            Itemx.Height = cmToPixelYSuperfice;
            Itemx.Width = minSizePx;
            // Measure, arrange and UpdateLayout apply the new size at once, not on the next layout
            // pass.
            Itemx.InvalidateMeasure();
            Itemx.InvalidateArrange();
            Itemx.UpdateLayout();

            Utility.SizeSafe(brdCanvas.Width, brdCanvas.Height);
            Utility.SizeSafe(Libro.Pagine[Libro.Pagine.Count - 1].Modello.SuperficieCM.Width * DPIBase / 2.54, Libro.Pagine[Libro.Pagine.Count - 1].Modello.SuperficieCM.Height * DPIBase / 2.54);

            ((Canvas)brdCanvas.Child).Background = new ImageBrush() { ImageSource = img };
        }
        private void CheckOpenClose_OpenClose(object sender, MyUserControl.CheckOpenClose.RoutedEventOpenCloseArgs e)
        {
            // Opens or closes the frame list, whose expanded height is 415.
            ApriChiudiList((Border)(lbCornice.Parent), e.IsOpened, 415);
        }
        private void ApriChiudiList(FrameworkElement elemento, bool apri, double maxHeight = 315)
        {
            // Height and opacity run over the same 300 ms so the list grows while fading in.
            DoubleAnimation heightAnimation = new DoubleAnimation();
            heightAnimation.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 300));

            DoubleAnimation fadeAnimation = new DoubleAnimation();
            fadeAnimation.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 300));
            if (apri)
            {
                // From is always set explicitly, so each toggle restarts from 0 or maxHeight even
                // if the previous animation has not finished.
                heightAnimation.From = 0;
                heightAnimation.To = maxHeight;
                fadeAnimation.From = 0;
                fadeAnimation.To = 1;
            }
            else
            {
                heightAnimation.From = maxHeight;
                heightAnimation.To = 0;
                fadeAnimation.From = 1;
                fadeAnimation.To = 0;
            }
            // BeginAnimation replaces any animation already running on these properties.
            elemento.BeginAnimation(Border.HeightProperty, heightAnimation);
            elemento.BeginAnimation(Border.OpacityProperty, fadeAnimation);
        }
        #region Selection Changed
        private void lbCornice_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Events with no added item, such as a plain deselection, are ignored.
            if (e.AddedItems == null) return;
            if (e.AddedItems.Count == 0) return;

            var sel = (AccessorioProfessionaleCompleto)e.AddedItems[0];
            if (formatoProdotto.CorniceDettaglio == null) return;

            // The frame image comes from the detail entry whose IDFormato equals the selected
            // item's IDColore; if none matches, the handler returns and accCornice keeps its
            // previous value.
            var col = formatoProdotto.CorniceDettaglio.IDFormati.Where(x => x.IDFormato == sel.IDColore).FirstOrDefault();
            if (col == null) return;
            FileDownloadInfo Image = col.ImgFrame;
            // A missing local file is fetched through Loader as a store image; an existing one is
            // loaded straight from disk.
            if (!File.Exists(Image.NomeFile))
            {
                Image.TipoFile = SyncFileType.StoreImage;
                Loader.SetSource(maskCopertina, Image);
            }
            else
            {
                maskCopertina.Source = ImageManipulation.ImageFromString(Image.NomeFile);
            }
            maskCopertina.InvalidateMeasure();
            maskCopertina.InvalidateArrange();
            maskCopertina.Visibility = Visibility.Visible;
            // The selection is recorded only after the mask image has been set up.
            accCornice = sel;
        }
        private void lbPassepartout_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems == null) return;
            if (e.AddedItems.Count == 0) return;

            // The passepartout image comes from the option itself, built in InitComposer, so no
            // format lookup is needed.
            var sel = (AccessorioProfessionaleCompleto)e.AddedItems[0];

            FileDownloadInfo Image = sel.Image;
            if (!File.Exists(Image.NomeFile))
            {
                Image.TipoFile = SyncFileType.StoreImage;
                Loader.SetSource(maskPassepartout, Image);
            }
            else
            {
                maskPassepartout.Source = ImageManipulation.ImageFromString(Image.NomeFile);
            }
            maskPassepartout.InvalidateMeasure();
            maskPassepartout.InvalidateArrange();
            maskPassepartout.Visibility = Visibility.Visible;
            // Recorded for saveData, which writes its format id into the order.
            accPasseportout = sel;
        }
        private void ckOCPassepartout_OpenClose(object sender, MyUserControl.CheckOpenClose.RoutedEventOpenCloseArgs e)
        {

            // Passepartout list expands to a height of 120.
            ApriChiudiList((Border)(lbPassepartout.Parent), e.IsOpened, 120);
        }
        #endregion
        #region Filtro effetti foto
        private void ApplicaFXFotoQuadro(object sender, MouseButtonEventArgs e)
        {
        }
        #endregion
        #endregion
        #region Gestion quadri
        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            // Closing the effect adjustment panel only hides it.
            brdRegolaEffect.Visibility = Visibility.Hidden;
        }
        private void Button_Click_3(object sender, RoutedEventArgs e)
        {

            // Does the same as Button_Click_2 and hides the effect adjustment panel.
            brdRegolaEffect.Visibility = Visibility.Hidden;
        }
        private void FotoInsert_Click(object sender, RoutedEventArgs e)
        {
        }
        private void EliminaFoto_Click(object sender, RoutedEventArgs e)
        {
        }
        #endregion
        private void ContentPresenter_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        private void ContentPresenter_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }
        private void ContentPresenter_PreviewMouseMove(object sender, MouseEventArgs e)
        {
        }

        private void AiutoFoto_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void ZoomIn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }
        private void ZoomIn_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void OpnedContextMenuFoto(object sender, RoutedEventArgs e)
        {
        }
        #endregion
    }
}
