/*
 * Hosts a photo editor inside a parent Grid. OpenFotoAction builds the control, loads the photo
 * into an ElementManager canvas as a locked background element, and applies any stored crop. User
 * actions then add clip-art, apply or remove effects, or request crops, and crops come back
 * through ArrangeRitaglia, which resizes the canvas and recomputes the zoom. ApplicaModifiche
 * writes the canvas out as XAML, removes editing-only markup, reads it back, renders it to a JPEG
 * file and raises FotoActionSave with that file's path. The shared App.clipartModel is replaced on
 * each open and refreshed on close.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using System.Printing;
using System.Security.Principal;
using System.DirectoryServices.AccountManagement;
using GarbeRel;

namespace TorvoLin.Composer
{
    public partial class FotoAction : UserControl
    {
        /// <summary>
        /// The photo element that fills the canvas; it is locked, not hit-testable and marked as
        /// the background.
        /// </summary>
        ZentazoElement mainElement;
        /// <summary>
        /// Raised by ApplicaModifiche with an object[] as sender holding this control, the photo,
        /// the saved file path, isCropOK and the save-with-name flag, so handlers must cast sender
        /// to object[].
        /// </summary>
        public event EventHandler FotoActionSave;
        private ViewModel.PhotoPrint Photo;
        private bool isCropOK = false;

        /// <summary>
        /// Builds the editor and adds it to grParent. PosInGrid is read as row, column, row span
        /// and column span, and defaults to {0,0,1,1} when null. The canvas is sized to the photo's
        /// real pixel size.
        /// </summary>
        public static FotoAction OpenFotoAction(Grid grParent, int[] PosInGrid, ViewModel.PhotoPrint Photo, int dpi = 254) {
            FotoAction FA = new FotoAction();

            // Replaces the application-wide clip-art model, so any other view bound to
            // App.clipartModel loses the old instance.
            App.clipartModel = new ViewModel.ClipArtModel();
            FA.brdClipJalretix.DataContext = App.clipartModel;
            FA.dpi = dpi;
            App.clipartModel.RefreshData("ClipArtSilver");

            FA.Photo = Photo;
            FA.lsEffFQ.DataContext = new FxTool.VM.EffettiVM(FxTool.DataModel.TagFxCategoria.None);

            FA.brdCanvas.Width = Photo.WidthPXReali;
            FA.brdCanvas.Height = Photo.HeightPXReali;

            // The control must be in the visual tree and laid out before the ActualWidth values
            // used for the zoom factor below are meaningful.
            grParent.Children.Add(FA);
            FA.brdCanvas.InvalidateArrange();
            FA.brdCanvas.InvalidateMeasure();
            FA.brdCanvas.UpdateLayout();
            if (PosInGrid == null) PosInGrid = new int[4] { 0, 0, 1, 1 };
            Grid.SetRow(FA, PosInGrid[0]);
            Grid.SetColumn(FA, PosInGrid[1]);
            Grid.SetRowSpan(FA, PosInGrid[2]);
            Grid.SetColumnSpan(FA, PosInGrid[3]);


            ElementManager.PathActiveOrdine = "";
            FA.mainElement = FA.PManager.AggiungiElemento(Photo.FullPath, new System.Windows.Point(0, 0), ZentazoElementType.FullImage, Photo.KeyFile);
            // The three inner areas all cover the whole canvas, so no margin is set apart for the
            // photo.
            FA.PManager.AreaInner = FA.PManager.AreaInnerRossa = FA.PManager.AreaInnerVerde = new System.Windows.Rect(0, 0, FA.brdCanvas.Width, FA.brdCanvas.Height);
            FA.viewbox.InvalidateArrange();
            FA.viewbox.InvalidateMeasure();
            FA.viewbox.UpdateLayout();

            FrameworkElement el = FA.viewbox.Child as FrameworkElement;
            el.InvalidateArrange();
            el.InvalidateMeasure();
            el.UpdateLayout();
            // Scale of the Viewbox over the canvas, e.g. a 600-wide Viewbox showing a 3000-wide
            // canvas gives 0.2.
            double zoomFactor = FA.viewbox.ActualWidth / el.ActualWidth;
            FA.PManager.OnRitagliaElement += new ElementManager.RitagliaElementDelegate(FA.PManager_OnRitagliaElement);
            FA.PManager.ZoomFactor = zoomFactor;
            // With zoom 0.2 the thickness is 5 canvas units, so the border stays about 1 unit wide
            // on screen after scaling.
            FA.brdCanvas.BorderThickness = new Thickness(1 / zoomFactor);
            FA.mainElement.Adatta("red");
            FA.mainElement.Modificato(true);
            FA.mainElement.Position = new Point(0, 0);
            FA.mainElement.LockElement = true;
            FA.mainElement.IsHitTestVisible = false; ;
            
            FA.mainElement.IsFotoActionSfondo = true;
            // A crop of (0,0,1,1) means the full photo, so the crop step runs only when the stored
            // crop differs from that.
            if (FA.Photo.RCrop.Width != 1 || FA.Photo.RCrop.Left != 0 || FA.Photo.RCrop.Height != 1 || FA.Photo.RCrop.Top != 0)
                FA.ArrangeRitaglia(FA.mainElement, FA.Photo.RCrop);

            FA.PManager.AnnullaSelezione();
            FA.mainElement.ShowThumbs(Visibility.Collapsed);
            FA.mainElement.Bloccato = true;
            // Selection frames are first collected and then removed, because removing them inside
            // the foreach would change the Children collection being enumerated.
            List<FrameworkElement> elementiDaRimuovere = new List<FrameworkElement>();
            foreach (var item in ((Canvas)FA.brdCanvas.Child).Children) {
                if (item is BRDSelect) elementiDaRimuovere.Add((FrameworkElement)item);
            }
            foreach (FrameworkElement item in elementiDaRimuovere) {
                item.Visibility = Visibility.Collapsed;
                ((Canvas)FA.brdCanvas.Child).Children.Remove(item);
            }
            return FA;
        }

        /// <summary>
        /// Handles a crop request from the manager. For a landscape photo with HasTagliaRuota the
        /// aspect ratio is inverted, e.g. RapportoFormato 1.5 becomes about 0.667. The last
        /// argument is true for portrait photos. The rectangle that comes back is applied through
        /// ArrangeRitaglia.
        /// </summary>
        void PManager_OnRitagliaElement(ZentazoElement el, object option) {
            ArrangeRitaglia(el, H5Main.CropFoto(el.GetCropSize, el.PathSource, Photo.HasTagliaRuota && Photo.WidthPXReali > Photo.HeightPXReali ? 1 / Photo.RapportoFormato : Photo.RapportoFormato, App.ActiveOrdine.NodoFormato.PixYellow, false, false, Photo.WidthPXReali < Photo.HeightPXReali));
        }

        /// <summary>
        /// Applies RectCrop to el, then resizes the canvas to the cropped element and redoes the
        /// layout and zoom steps of OpenFotoAction.
        /// </summary>
        void ArrangeRitaglia(ZentazoElement el, System.Windows.Rect RectCrop) {
            this.PManager.QualityFoto = 50;
            // Keeps the element's current crop, rounded to two decimals, for the case where the
            // requested crop is the full photo.
            Rect oldRect = new Rect(Math.Round(el.RectCrop.Left,2), Math.Round(el.RectCrop.Top,2), Math.Round(el.RectCrop.Width,2), Math.Round(el.RectCrop.Height,2));
            // A full-photo rectangle (0,0,1,1) does not reset the crop; the previous crop is
            // applied again instead.
            if (RectCrop.Width != 1 || RectCrop.Left != 0 || RectCrop.Height != 1 || RectCrop.Top != 0)
                el.RectCrop = new Rect(Math.Round(RectCrop.Left,2), Math.Round(RectCrop.Top,2), Math.Round(RectCrop.Width,2), Math.Round(RectCrop.Height,2));
            else
                el.RectCrop = new Rect(oldRect.Left, oldRect.Top, oldRect.Width, oldRect.Height);

            el.ArrangeRitaglia();
            // The new canvas size comes from the cropped element's size, with the fraction cut off
            // by the int cast.
            this.brdCanvas.Width = (int)el.ElementSize.Width;
            this.brdCanvas.Height = (int)el.ElementSize.Height;
            this.brdCanvas.InvalidateArrange();
            this.brdCanvas.InvalidateMeasure();
            this.brdCanvas.UpdateLayout();
            this.PManager.AreaInner = this.PManager.AreaInnerRossa = this.PManager.AreaInnerVerde = new System.Windows.Rect(0, 0, this.brdCanvas.Width, this.brdCanvas.Height);
            this.viewbox.InvalidateArrange();
            this.viewbox.InvalidateMeasure();
            this.viewbox.UpdateLayout();

            FrameworkElement FMrg = this.viewbox.Child as FrameworkElement;
            FMrg.InvalidateArrange();
            FMrg.InvalidateMeasure();
            FMrg.UpdateLayout();
            double zoomFactor = this.viewbox.ActualWidth / FMrg.ActualWidth;
            this.PManager.ZoomFactor = zoomFactor;
            this.brdCanvas.BorderThickness = new Thickness(1 / zoomFactor);

            // These settings act on mainElement, not on el, so the background stays locked at the
            // origin after any crop.
            this.mainElement.Modificato(true);
            this.mainElement.Position = new Point(0, 0);
            this.mainElement.LockElement = true;
            this.mainElement.IsHitTestVisible = false;
            el.Adatta("red");
            if (PManager !=null){
            // Marks the composition as modified after the crop.
            this.PManager.Modified = true;
            this.PManager.LastIDFinalize = -100;}
        }

        /// <summary>
        /// Output resolution taken from OpenFotoAction's dpi argument; it defaults to 254.
        /// </summary>
        int dpi = 254;

        private ElementManager pManager;
        /// <summary>
        /// Created lazily on first access and bound to the Canvas inside brdCanvas, so it must not
        /// be read before InitializeComponent. ApplicaModifiche later points CVSParent at a
        /// different canvas.
        /// </summary>
        private ElementManager PManager {
            get
            {
                if (pManager == null)
                {
                    pManager = new ElementManager(TipiComposizione.HeroesFotoAction);
                    pManager.CVSParent = (Canvas)brdCanvas.Child;
                }

                return pManager;
            }

            set { pManager = value; }
        }

      
        public FotoAction() {
            InitializeComponent();
        }

        /// <summary>
        /// Applies the clicked effect to the photo. The clicked item's DataContext must be an
        /// AppEffetti, or the cast throws.
        /// </summary>
        private void ApplicaFXFotoQuadro(object sender, MouseButtonEventArgs e)
        {
            brdClipJalretix.Visibility = Visibility.Collapsed;
            PManager.SelectAll();            
            var dataContext = ((FrameworkElement)sender).DataContext;
            FxTool.DataModel.AppEffetti efx = (FxTool.DataModel.AppEffetti)dataContext;
            mainElement.ApplicaEffettoFX(efx);
            FxTool.DataModel.TagFxApp tfxa = efx.tagFxApp;
        }

       

        private void applica_Click(object sender, RoutedEventArgs e) {
            ApplicaModifiche(false);
        }

        /// <summary>
        /// Renders the current composition to a new JPEG and raises FotoActionSave. salvaconnome is
        /// only passed on to the event handlers.
        /// </summary>
        private void ApplicaModifiche(bool salvaconnome = false) {
            Mouse.OverrideCursor = Cursors.Wait;
            // The size is read before finalizing, and the same size is used for both size
            // arguments of the render.
            Size s = new Size(this.brdCanvas.Width, this.brdCanvas.Height);
            string dirToSave = System.IO.Path.Combine(CommonData.HaltoPath.HaltoFolderBase, "FotoAction");
            if (!System.IO.Directory.Exists(dirToSave)) System.IO.Directory.CreateDirectory(dirToSave);
            int filecount = System.IO.Directory.GetFiles(dirToSave).Length;
            // The file name is built from the current local time down to milliseconds, with the
            // parts joined without separators.
            string filename = System.IO.Path.Combine(dirToSave, DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Day.ToString() + "_" + DateTime.Now.Hour.ToString() + DateTime.Now.Minute.ToString() + DateTime.Now.Second.ToString() + DateTime.Now.Millisecond.ToString() + ".jpg");
            Canvas cvs = (Canvas)brdCanvas.Child;
            List<FrameworkElement> orderedList = new List<FrameworkElement>();
            List<UIElement> clipList = new List<UIElement>();
            // Shows the print view and finalizes the elements before the canvas is serialized, so
            // the saved markup holds the print state.
            PManager.ShowCanvasStampa(cvs, System.Windows.Visibility.Visible, ref orderedList);
            PManager.BeginFinalizeElements("", null);
            PManager.EndFinalizeElements();
            string xamlpages = System.Windows.Markup.XamlWriter.Save(cvs);
            // Plain text replacements on the serialized markup: they remove the effect name and
            // the color adjustment whose values are Brightness 0, Contrast 1, Temperature 0 and
            // Saturation 1. They match only an exact character sequence.
            xamlpages = xamlpages.Replace(@"fx_RegolazioneColore", @"Nulla");
            xamlpages = xamlpages.Replace(@"<Grid.Effect><sel:RegolazioneColore Brightness=""0"" Contrast=""1"" Temperature=""0"" Saturation=""1"" /></Grid.Effect>", "");
            // Removes one exact serialized fragment; any difference in attributes or number
            // formatting leaves it in place.
            xamlpages = xamlpages.Replace("<hel:PulsantieraSinistra HorizontalAlignment=\"Left\" VerticalAlignment=\"Top\" Opacity=\"1\" Visibility=\"Visible\" Panel.ZIndex=\"5\" Canvas.Left=\"-0.208584337349293\" Canvas.Top=\"-0.370816599732279\"><Grid><StackPanel Orientation=\"Horizontal\" Margin=\"-230.12274368231,1227.32129963899,0,0\" HorizontalAlignment=\"Left\" VerticalAlignment=\"Top\"><StackPanel.RenderTransform><RotateTransform Angle=\"-90\" /></StackPanel.RenderTransform><Button Name=\"BFrame\" Width=\"575.306859205776\" Height=\"210.945848375451\" Margin=\"2,2,2,2\" HorizontalAlignment=\"Right\" Visibility=\"Hidden\"><Grid><Grid.ColumnDefinitions><ColumnDefinition Width=\"0.3*\" /><ColumnDefinition Width=\"0.1*\" /><ColumnDefinition Width=\"0.6*\" /></Grid.ColumnDefinitions><Image Source=\"pack://application:,,,/GarbeRel;component/Images/frame.png\" HorizontalAlignment=\"Left\" /><Viewbox Grid.Column=\"2\"><TextBlock Text=\"Cornici\" /></Viewbox></Grid></Button><Button Name=\"BEffect\" Width=\"575.306859205776\" Height=\"210.945848375451\" Margin=\"2,2,2,2\" HorizontalAlignment=\"Right\" Visibility=\"Collapsed\"><Grid><Grid.ColumnDefinitions><ColumnDefinition Width=\"0.3*\" /><ColumnDefinition Width=\"0.1*\" /><ColumnDefinition Width=\"0.6*\" /></Grid.ColumnDefinitions><Image Source=\"pack://application:,,,/GarbeRel;component/Images/magic_wand.png\" HorizontalAlignment=\"Left\" /><Viewbox Grid.Column=\"2\"><TextBlock Text=\"Effetti\" /></Viewbox></Grid></Button></StackPanel><Viewbox Width=\"767.075812274368\" Height=\"191.768953068592\" Margin=\"38.3537906137184,-182.180505415162,0,0\" HorizontalAlignment=\"Left\" VerticalAlignment=\"Top\"><Border BorderThickness=\"1,1,1,1\" CornerRadius=\"3,3,3,3\" Name=\"brdQuality\" Margin=\"2,2,2,2\"><TextBlock Name=\"txtQuality\" /></Border></Viewbox></Grid></hel:PulsantieraSinistra>", "");

            // Reading the markup back gives a new Canvas that is separate from the live on-screen
            // canvas, and that new Canvas is the one rendered.
            cvs = new Canvas();
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream(Encoding.UTF8.GetBytes(xamlpages)))
            {
                try
                {
                    cvs = (Canvas)System.Windows.Markup.XamlReader.Load(ms);
                }
                catch (Exception ex)
                {
                    // If parsing fails, nothing is saved and the error is shown.
                    Mouse.OverrideCursor = null;
                    MessageBox.Show(ex.Message);
                    return;
                }
                // From here on the manager works on the parsed canvas instead of the editor's
                // canvas.
                PManager.CVSParent = cvs;
                Manager.SyncManager SyncM = new Manager.SyncManager();
                PManager.InitElementsServer(96, false, SyncM, 160, true);
                PManager.ResetLayOut(false, false);
                ms.Close();
                ms.Dispose();
            }
            List<TorvoLin.GraficheElement.GraficaSfondo[]> listaGrafiche = new List<TorvoLin.GraficheElement.GraficaSfondo[]>();
            List<DragSelector> del = new List<DragSelector>();
            // DragSelector items are dropped, and each GraficaSfondo is swapped for a new instance
            // that copies its brush, layout, reflection, opacity and mirroring. Both changes are
            // collected first and applied after the loop.
            foreach (var item in cvs.Children)
            {
                if (item is DragSelector)
                {
                    del.Add((DragSelector)item);
                }
                if (item is TorvoLin.GraficheElement.GraficaSfondo)
                {
                    TorvoLin.GraficheElement.GraficaSfondo gs = new TorvoLin.GraficheElement.GraficaSfondo(((TorvoLin.GraficheElement.GraficaSfondo)item).IdGrafica, ((TorvoLin.GraficheElement.GraficaSfondo)item).PathGrafica);
                    gs.Brush = ((TorvoLin.GraficheElement.GraficaSfondo)item).Brush;
                    gs.Layout = ((TorvoLin.GraficheElement.GraficaSfondo)item).Layout;
                    gs.Reflection = ((TorvoLin.GraficheElement.GraficaSfondo)item).Reflection;
                    gs.Opacity = ((TorvoLin.GraficheElement.GraficaSfondo)item).Opacity;
                    if (((TorvoLin.GraficheElement.GraficaSfondo)item).IsSpeculare()) gs.Speculare();
                    listaGrafiche.Add(new TorvoLin.GraficheElement.GraficaSfondo[2] { gs, (TorvoLin.GraficheElement.GraficaSfondo)item });
                }
            }
            foreach (DragSelector el in del)
                cvs.Children.Remove(el);
            foreach (TorvoLin.GraficheElement.GraficaSfondo[] gsv in listaGrafiche)
            {
                cvs.Children.Remove(gsv[1]);
                cvs.Children.Add(gsv[0]);
            }
            // Renders the cleaned canvas to the JPEG at 254 regardless of the dpi field.
            RenteTor.DrawManager.CanvasToImageFile(filename, cvs, s, s, 0, 0, 254, 0, false, false);

            if (FotoActionSave != null) this.FotoActionSave(new object[] { this, Photo, filename, isCropOK, salvaconnome }, new EventArgs());

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// When the clip-art panel is open and the sender is not a mainbutton, the first click only
        /// closes the panel. Otherwise the editor removes itself from its parent Grid and the
        /// shared clip-art data is reloaded.
        /// </summary>
        private void elimina_Click(object sender, RoutedEventArgs e) {
            if (!(sender is MyUserControl.mainbutton) && brdClipJalretix.IsVisible) {
                brdClipJalretix.Visibility = Visibility.Collapsed;
                return;
            }
            if (this.Parent is Grid) ((Grid)(this.Parent)).Children.Remove(this);
            if(App.clipartModel != null)
                App.clipartModel.RefreshData("ClipArtSilver");
        }

        /// <summary>
        /// Adds the clicked clip-art, looked up through the DataContext of the element under the
        /// mouse, at the canvas center. Its path is built from the download folder for its file
        /// type and its file name.
        /// </summary>
        private void LBClip_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CommonData.GraficaWithImage GraficaWI = null;
            if (((FrameworkElement)e.OriginalSource).DataContext is CommonData.GraficaWithImage)
            {
                GraficaWI = (CommonData.GraficaWithImage)((FrameworkElement)e.OriginalSource).DataContext;
                if (GraficaWI == null) return;
                PManager.AggiungiElementoClipArt(System.IO.Path.Combine(CommonData.FileTypeInfo.GetDirectory(GraficaWI.GraficaInfo.TipoFile, CommonData.TipoFileDownload.AGraficheDownload), GraficaWI.GraficaInfo.NomeFile), new Point(brdCanvas.Width / 2, brdCanvas.Height / 2), ZentazoElementType.FullImage, GraficaWI.IDGrafica.ToString(), "");
                brdClipJalretix.Visibility = Visibility.Collapsed;
            }
        }

        private void LBClip_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Toggles the clip-art panel. On opening, the panel takes the height of the canvas's
        /// parent and loads the selected category, or the first category when none is selected.
        /// </summary>
        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!brdClipJalretix.IsVisible)
            {
                brdClipJalretix.Height = ((FrameworkElement)brdCanvas.Parent).ActualHeight;
                if (App.clipartModel.CategoriePhotoBootClips.Count > 0)
                {
                    if (LBClipCat.SelectedItem != null)
                        App.clipartModel.SetDataImage(((ViewModel.ClipArtCategory)LBClipCat.SelectedItem).CategoryPath, false);
                    else
                        App.clipartModel.SetDataImage(App.clipartModel.CategoriePhotoBootClips[0].CategoryPath, false);
                }
                
                brdClipJalretix.Visibility = Visibility.Visible;
            }
            else
            {

                brdClipJalretix.Visibility = Visibility.Collapsed;
            }
        }

        private void Button_Click_2(object sender, RoutedEventArgs e) {
        }

        /// <summary>
        /// Removes effects through the manager, not only from the photo element.
        /// </summary>
        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            brdClipJalretix.Visibility = Visibility.Collapsed;
            PManager.EliminaEffetto("");
        }

        private void brdCanvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Only clicks on the border itself clear the selection; clicks that land on child
            // elements do not.
            if (e.OriginalSource == brdCanvas)
                PManager.AnnullaSelezione();
        }

        private void LBClipCat_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            App.clipartModel.SetDataImage(((ViewModel.ClipArtCategory)((FrameworkElement)sender).DataContext).CategoryPath, false);
        }

        private void Reset_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            brdClipJalretix.Visibility = Visibility.Collapsed;
            // Removes only the photo-effect family from the background photo.
            mainElement.EliminaEffetto("", FxTool.DataModel.TagFxFamiglia.EffettiFoto);
        }

        private void applicaConNome_Click(object sender, RoutedEventArgs e)
        {
            ApplicaModifiche(true);
        }
    }
}
