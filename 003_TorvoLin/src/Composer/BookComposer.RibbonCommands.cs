/*
 * Generates cover thumbnails and handles the ribbon and GUI commands of the book composer window.
 * CreaMiniaturaCopertina renders the first miniature into the order's cover image file and into
 * COPA.jpg and, in most cases, COPP.jpg in the miniatures folder, splitting or bordering the image
 * according to cover type, spine width and page count. The command handlers toggle panels and
 * popups, dispatch cover editing either to a dedicated composer chosen by format ID or to the
 * shared SceltaCopertine panel, save before going to the cart, and keep the layout-effect
 * checkboxes mutually exclusive. The fields tiposfondo, lyModel and the composer references are
 * shared state that these handlers set and later handlers read.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Runtime.Remoting.Messaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;

using FolderBrowser;
using System.Windows.Interop;


using RenteTor;
using CalroBex;
using CommonData;
using System.Windows.Shell;
using TorvoLin.ViewModel;
using CommandManager = System.Windows.Input.CommandManager;
using FontFamily = System.Windows.Media.FontFamily;
using Image = System.Windows.Controls.Image;
using Path = System.IO.Path;
using Brushes = System.Windows.Media.Brushes;
using Utility = CommonData.Utility;
using System.Windows.Media.Effects;
using TorvoLin.MyUserControl;

namespace TorvoLin.Composer
{
    /// <summary>
    /// Interaction logic for BookComposer.xaml
    /// </summary>
    public partial class BookComposer : Window
    {
        private void CreaMiniaturaCopertina(ProductInfo info)
        {
            // creo immagine della copertina e le miniature fronte/retro
            Image img = new Image();
            // Every width, height and render size below is derived from this bitmap's pixel size,
            // so Miniature.MiniaturaImage(0) must return a BitmapImage or the casts throw.
            img.Source = Miniature.MiniaturaImage(0);               
            Canvas canvasCoverUfficio= new Canvas();
            Border btpCoverUfficio = new Border { BorderBrush = new SolidColorBrush(Colors.DimGray), BorderThickness = new Thickness(2) };
            // Each border starts at half the image width; for a 2000×1400 image both borders are
            // 1000×1400, and btdCoverUfficio is placed at Left 1000 so the pair covers the two
            // halves.
            btpCoverUfficio.Width = Utility.DimSafe(((BitmapImage)img.Source).PixelWidth / 2);
            btpCoverUfficio.Height = Utility.DimSafe(((BitmapImage)img.Source).PixelHeight);
            btpCoverUfficio.InvalidateArrange();
            btpCoverUfficio.UpdateLayout();

            // The left edge is zero so that, placed beside btpCoverUfficio, the two borders share
            // one 2-pixel divider instead of doubling it.
            Border btdCoverUfficio = new Border { BorderBrush = new SolidColorBrush(Colors.DimGray), BorderThickness = new Thickness(0, 2, 2, 2) };
            btdCoverUfficio.Width = Utility.DimSafe(((BitmapImage)img.Source).PixelWidth / 2);
            btdCoverUfficio.Height = Utility.DimSafe(((BitmapImage)img.Source).PixelHeight);
            Canvas.SetLeft(btdCoverUfficio, btdCoverUfficio.Width);
            btdCoverUfficio.InvalidateArrange();
            btdCoverUfficio.UpdateLayout();
            canvasCoverUfficio.Children.Add(img);
            // The order's cover image is rendered before any border is added, so it holds only the
            // plain image at full pixel size and base DPI.
            DrawManager.CanvasToImageFile(App.ActiveOrdine.PathImmagineCopertina, canvasCoverUfficio, Utility.SizeSafe(((BitmapImage)img.Source).PixelWidth, ((BitmapImage)img.Source).PixelHeight), Utility.SizeSafe(((BitmapImage)img.Source).PixelWidth, ((BitmapImage)img.Source).PixelHeight), 0, DrawManager.PageArea.FullImage, (int)DPIBase, 0, false, false);

            RectangleF dorso;
            // A fixed cover (compared case-insensitively) chooses its layout by spine width; every
            // other cover type chooses it by page count and product kind.
            if (Libro.Property.TipoCopertina.ToLower()=="fixed")
            {
                dorso = Libro.Copertina.DorsoCM;
                // With no spine the cover is not split: both thumbnails are rendered with the
                // FullImage area from a canvas holding one border widened to the full image width.
                if (dorso.Width == 0)
                {
                    canvasCoverUfficio.Children.Add(btpCoverUfficio);
                    // Widening to the full width here turns the half-width frame into a single
                    // frame around the whole cover for COPA.jpg.
                    btpCoverUfficio.Width = Utility.DimSafe(((BitmapImage)img.Source).PixelWidth);
                    DrawManager.CanvasToImageFile(Path.Combine(MiniatureFolder, "COPA.jpg"), canvasCoverUfficio, Utility.SizeSafe(((BitmapImage)img.Source).PixelWidth, ((BitmapImage)img.Source).PixelHeight), Utility.SizeSafe(((BitmapImage)img.Source).PixelWidth, ((BitmapImage)img.Source).PixelHeight), 0, DrawManager.PageArea.FullImage, (int)DPIBase, 0, false, false);
                    // Only the left border is removed, so COPP.jpg below is rendered from a canvas
                    // holding the image and the right-hand border.
                    canvasCoverUfficio.Children.Remove(btpCoverUfficio);

                    // After widening, SetLeft uses the new width, so for a 2000-pixel image the
                    // border starts at x = 2000.
                    btdCoverUfficio.Width = Utility.DimSafe(((BitmapImage)img.Source).PixelWidth);
                    canvasCoverUfficio.Children.Add(btdCoverUfficio);
                    Canvas.SetLeft(btdCoverUfficio, btdCoverUfficio.Width);

                    btdCoverUfficio.Width = Utility.DimSafe(((BitmapImage)img.Source).PixelWidth);

                    DrawManager.CanvasToImageFile(Path.Combine(MiniatureFolder, "COPP.jpg"), canvasCoverUfficio, Utility.SizeSafe(((BitmapImage)img.Source).PixelWidth, ((BitmapImage)img.Source).PixelHeight), Utility.SizeSafe(((BitmapImage)img.Source).PixelWidth, ((BitmapImage)img.Source).PixelHeight), 0, DrawManager.PageArea.FullImage, (int)DPIBase, 0, false, false);
                }
                else
                {
                    // With a spine both half-width borders are attached and the same canvas is
                    // rendered twice, RightPage for COPA.jpg and LeftPage for COPP.jpg, so each
                    // thumbnail gets one half with its frame.
                    canvasCoverUfficio.Children.Add(btpCoverUfficio);
                    canvasCoverUfficio.Children.Add(btdCoverUfficio);
                    DrawManager.CanvasToImageFile(Path.Combine(MiniatureFolder, "COPA.jpg"), canvasCoverUfficio, Utility.SizeSafe(((BitmapImage)img.Source).PixelWidth, ((BitmapImage)img.Source).PixelHeight), Utility.SizeSafe(((BitmapImage)img.Source).PixelWidth, ((BitmapImage)img.Source).PixelHeight), 0, DrawManager.PageArea.RightPage, (int)DPIBase, 0, false, false);
                    DrawManager.CanvasToImageFile(Path.Combine(MiniatureFolder, "COPP.jpg"), canvasCoverUfficio, Utility.SizeSafe(((BitmapImage)img.Source).PixelWidth, ((BitmapImage)img.Source).PixelHeight), Utility.SizeSafe(((BitmapImage)img.Source).PixelWidth, ((BitmapImage)img.Source).PixelHeight), 0, DrawManager.PageArea.LeftPage, (int)DPIBase, 0, false, false);
                }
            }
            else
            {
                // A product counts as a photocard if its tags contain "Photocard" or its gadget
                // composer type contains "composer"; either makes the cover a single image.
                bool isPhotoCard = info.Tags.Contains("Photocard");
                if( info.ItemInfo.TipoComposerGadget!=null  && info.ItemInfo.TipoComposerGadget.Contains("composer"))
                {
                    isPhotoCard = true;
                }

                // Only multi-page products that are neither calendars nor photocards get the split
                // COPA/COPP pair; for example pagineObbligatorie = 1 falls to the else branch.
                if (Libro.pagineObbligatorie > 1 && !Libro.IsCalendario && !isPhotoCard)
                {
                    canvasCoverUfficio.Children.Add(btpCoverUfficio);
                    canvasCoverUfficio.Children.Add(btdCoverUfficio);
                    DrawManager.CanvasToImageFile(Path.Combine(MiniatureFolder, "COPA.jpg"), canvasCoverUfficio, Utility.SizeSafe(((BitmapImage)img.Source).PixelWidth, ((BitmapImage)img.Source).PixelHeight), Utility.SizeSafe(((BitmapImage)img.Source).PixelWidth, ((BitmapImage)img.Source).PixelHeight), 0, DrawManager.PageArea.RightPage, (int)DPIBase, 0, false, false);
                    DrawManager.CanvasToImageFile(Path.Combine(MiniatureFolder, "COPP.jpg"), canvasCoverUfficio, Utility.SizeSafe(((BitmapImage)img.Source).PixelWidth, ((BitmapImage)img.Source).PixelHeight), Utility.SizeSafe(((BitmapImage)img.Source).PixelWidth, ((BitmapImage)img.Source).PixelHeight), 0, DrawManager.PageArea.LeftPage, (int)DPIBase, 0, false, false);
                }
                else
                {
                    // In this branch no border is attached and no COPP.jpg is written; COPA.jpg is
                    // the whole unframed image.
                    DrawManager.CanvasToImageFile(Path.Combine(MiniatureFolder, "COPA.jpg"), canvasCoverUfficio, Utility.SizeSafe(((BitmapImage)img.Source).PixelWidth, ((BitmapImage)img.Source).PixelHeight), Utility.SizeSafe(((BitmapImage)img.Source).PixelWidth, ((BitmapImage)img.Source).PixelHeight), 0, DrawManager.PageArea.FullImage, (int)DPIBase, 0, false, false);
                }
            }
        }

        
        #region Attributi

        public event EventHandler EndPersonalizzaLibro;

        /// <summary>
        /// Raised by CartCommandExecuted after the window has closed, and only when no preflight is
        /// open and no pack info is active.
        /// </summary>
        public event EventHandler AddToCarrello;

      
        #endregion



        #region Comandi GUI

        private void SaveCommandExecuted(object sender, RoutedEventArgs e)
        {
            // Save handling is delegated to OpenSaveOption.
            OpenSaveOption();
        }

        private void CalendarCommandExecuted(object sender, RoutedEventArgs e)
        {
            // The calendar panel opens only when a calendar wizard is active; the BRIVOBEX wizard takes
            // precedence when both flags are set.
            if (wizardcalendario || wizardcalendarioscl)
            {
                // When only the plain calendar wizard is active its border panel is shown; with
                // the BRIVOBEX flag set only that wizard is shown.
                if (wizardcalendario && !wizardcalendarioscl)
                    brdCalendariWizard.Visibility = Visibility.Visible;

                if (wizardcalendarioscl)
                    wizBRIVOBEXCalendar.Visibility = Visibility.Visible;

                // The graphics lists are switched only when calendarioHVOriginale is set;
                // otherwise the panel opens with the lists as they were.
                if (calendarioHVOriginale)
                {
                    if (Libro.IsCalendario)
                    {

                        // Page orientation picks the graphics set: a sheet wider than tall (for
                        // example 30×20 cm) shows the PY tree and list and hides the C ones, while
                        // a portrait or square sheet does the opposite.
                        if (Libro.Pagine[0].Modello.FoglioCM.Width > Libro.Pagine[0].Modello.FoglioCM.Height)
                        {
                            treevGrafichePY.Visibility = Visibility.Visible;
                            LBgrafichePY.Visibility = Visibility.Visible;
                            treevGraficheC.Visibility = Visibility.Collapsed;
                            LBgraficheC.Visibility = Visibility.Collapsed;

                            if (treevGrafichePY.Items[0] != null)
                            {

                                // Loads the images of the first category of the visible tree into
                                // the shared graphics model, so the list is not empty when the
                                // panel opens.
                                if (treevGrafichePY.Items[0] is GraficheCategory)
                                    App.graficheModel.SetDataImage(((GraficheCategory)treevGrafichePY.Items[0]).CategoryPath);

                            }
                        }
                        else
                        {
                            treevGrafichePY.Visibility = Visibility.Collapsed;
                            LBgrafichePY.Visibility = Visibility.Collapsed;
                            treevGraficheC.Visibility = Visibility.Visible;
                            LBgraficheC.Visibility = Visibility.Visible;

                            if (treevGraficheC.Items[0] != null)
                            {

                                if (treevGraficheC.Items[0] is GraficheCategory)
                                    App.graficheModel.SetDataImage(((GraficheCategory)treevGraficheC.Items[0]).CategoryPath);
                            }
                        }
                    }
                    else
                    {
                        // For non-calendar products the PY tree and list are shown without hiding
                        // the C ones.
                        treevGrafichePY.Visibility = Visibility.Visible;
                        LBgrafichePY.Visibility = Visibility.Visible;
                    }
                    // In every branch under calendarioHVOriginale the photo, color-category and
                    // graphic-color lists are hidden, leaving only the graphics selection visible.
                    LBFotoCal.Visibility = Visibility.Collapsed;
                    CatColoriCal.Visibility = Visibility.Collapsed;
                    LBGraficheColori.Visibility = Visibility.Collapsed;
                }

            }
        }

        private void CloseCommandExecuted(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void AssCommandExecuted(object sender, RoutedEventArgs e)
        {
            // Setting this flag turns on assisted composition; NoAssCommandExecuted clears it.
            AttivataComposizioneAssistita = true;
        }

        private void PreviewCommandExecuted(object sender, RoutedEventArgs e)
        {
            // Preview is entered by unchecking the composer toggle button rather than by opening a
            // separate view.
            BCompoaser.IsChecked = false;
        }

        private void NoAssCommandExecuted(object sender, RoutedEventArgs e)
        {
            AttivataComposizioneAssistita = false;
        }

        private void ValigiaCommandExecuted(object sender, RoutedEventArgs e)
        {
            // The panel is located by scanning the main grid's children for the first
            // SceltaCopertine; if none is hosted the command does nothing.
            object sceltaCopertine = null;
            foreach (var item in GrMainComponent.Children)
            {
                if (item is SceltaCopertine)
                {
                    sceltaCopertine = item;
                    break;
                }
            }

            if (sceltaCopertine != null && sceltaCopertine is SceltaCopertine)
            {
                // Product info is looked up from the active order's format ID, not from
                // OrdineLibro.
                ProductInfo pinfo = App.storeViewModel.GetFormato(App.ActiveOrdine.Info.IDFormato);

                // The main grid gets a white background while the box-selection panel is shown;
                // CartaCommandExecuted clears it again.
                GrMainComponent.Background = Brushes.White;
                pinfo.ItemInfo.WizardGriffe = false;
                if (pinfo.ItemInfo.WizardGriffe)
                {
                    var factor = Libro.Pagine[Libro.Pagine.Count - 1].Modello.SuperficieCM.Width / Libro.Pagine[Libro.Pagine.Count - 1].Modello.SuperficieCM.Height;
                    if (Libro.PosPrimaPagina == PosPrimaPagina.RightPageInSpreadLefttLandscape)
                        factor = Libro.Pagine[Libro.Pagine.Count - 1].Modello.SuperficieCM.Width / 2 / Libro.Pagine[Libro.Pagine.Count - 1].Modello.SuperficieCM.Height;
                    griffecomposer.OpenGriffeComposer(factor);
                }
                else
                {
                    if (App.ActiveOrdine.NodoFormato == null)
                        OrdineLibro.NodoFormato = App.Listino.GetNodoByFormato(FormatoCorrente);
                    ((SceltaCopertine)sceltaCopertine).ShowScatola(App.ActiveOrdine.NodoFormato, ProvenienzaOrdine.Art);

                    ((SceltaCopertine)sceltaCopertine).Visibility = Visibility.Visible;
                    ((SceltaCopertine)sceltaCopertine).IsVisibleChanged += BookComposer_IsVisibleChanged;
                }
            }
        }

        private void InsertoCommandExecuted(object sender, RoutedEventArgs e)
        {
        }

        private void CartaCommandExecuted(object sender, RoutedEventArgs e)
        {
            // The background is cleared before the paper-change panel is located, whether or not
            // that panel is found.
            GrMainComponent.Background = null; 
                //reset gestione carte
                object cambioCarta = null;
            foreach (var item in GrMainComponent.Children)
            {
                if (item is ucCambioCarta)
                {
                    cambioCarta = item;
                    break;
                }
            }

            if (cambioCarta != null && cambioCarta is ucCambioCarta)
            {
              
                ((ucCambioCarta)cambioCarta).Initialize();
                ((ucCambioCarta)cambioCarta).Visibility = Visibility.Visible;
                ((ucCambioCarta)cambioCarta).IsVisibleChanged += cc_IsVisibleChanged;
            }

        }

        private void LYBordoCommandExecuted(object sender, RoutedEventArgs e)
        {

            // Design effects are reset first, so at most one effect from this handler is applied
            // afterwards.
            PManager.ResetPerDesign();
            // The Tag of the clicked element (0 border, 1 shadow, 2 border plus shadow) tells
            // which checkbox changed; checking one clears the other two, keeping them mutually
            // exclusive.
            if (((FrameworkElement)e.OriginalSource).Tag.ToString() == "0")
            {
                if (ly_bordo.IsChecked.Value)
                {
                    ly_ombra.IsChecked = false;
                    ly_bordoombra.IsChecked = false;
                }
            }
            if (((FrameworkElement)e.OriginalSource).Tag.ToString() == "1")
            {
                if (ly_ombra.IsChecked.Value)
                {
                    ly_bordo.IsChecked = false;
                    ly_bordoombra.IsChecked = false;
                }

            }
            if (((FrameworkElement)e.OriginalSource).Tag.ToString() == "2")
            {
                if (ly_bordoombra.IsChecked.Value)
                {
                    ly_ombra.IsChecked = false;
                    ly_bordo.IsChecked = false;
                }
            }

            // Each model flag toggles: if it was already true it becomes false, otherwise it takes
            // its checkbox state.
            if (!lyModel.BordoEffect)
                lyModel.BordoEffect = ly_bordo.IsChecked.Value;
            else
                lyModel.BordoEffect = false;

            if (!lyModel.OmbraEffect)
                lyModel.OmbraEffect = ly_ombra.IsChecked.Value;
            else
                lyModel.OmbraEffect = false;


            if (!lyModel.BordoOmbraEffect)
                lyModel.BordoOmbraEffect = ly_bordoombra.IsChecked.Value;
            else
                lyModel.BordoOmbraEffect = false;

            // Trace: all flags false, user checks shadow (Tag 1): OmbraEffect becomes true, the
            // others stay false, VuotoEffect stays false, and "Ombra" is applied. Clicking again
            // to uncheck: OmbraEffect was true so it becomes false, and VuotoEffect becomes true
            // because no box is checked.
            if (!lyModel.VuotoEffect)
                lyModel.VuotoEffect = !ly_bordo.IsChecked.Value && !ly_ombra.IsChecked.Value && !ly_bordoombra.IsChecked.Value;
            else
                lyModel.VuotoEffect = false;


            // Whatever the toggles gave, when none of the three effects is on, the empty effect is
            // forced on so the model always has one state set.
            if (!lyModel.OmbraEffect && !lyModel.BordoEffect && !lyModel.BordoOmbraEffect)
            {
                lyModel.VuotoEffect = true;
            }

            // Effects are matched by display name in the effect view model's top list; if no entry
            // has that name, FirstOrDefault passes null to ApplicaEffettoDesign.
            if (lyModel.BordoEffect)
                PManager.ApplicaEffettoDesign(((EffectVM)brdEffect.DataContext).TopEffect.Where(x => x.DisplayName == "Bordino bianco").FirstOrDefault());

            if (lyModel.OmbraEffect)
                PManager.ApplicaEffettoDesign(((EffectVM)brdEffect.DataContext).TopEffect.Where(x => x.DisplayName == "Ombra").FirstOrDefault());

            if (lyModel.BordoOmbraEffect)
                PManager.ApplicaEffettoDesign(((EffectVM)brdEffect.DataContext).TopEffect.Where(x => x.DisplayName == "Ombra + bordino").FirstOrDefault());
        }

        private void FBSfondiCommandExecuted(object sender, RoutedEventArgs e)
        {
            // SetApplica(false) is called before showing the graphics selector, so it opens with
            // the apply option off.
            SelectGraficaTop.SetApplica(false);
            SelectGraficaTop.Visibility = Visibility.Visible;
        }

        private void BigliettiCommandExecuted(object sender, RoutedEventArgs e)
        {
            OpenWizardTemaBiglietti();
        }

        private void AccessoriCommandExecuted(object sender, RoutedEventArgs e)
        {
            OpenSceltaAccessorio();
        }

        private void CartCommandExecuted(object sender, RoutedEventArgs e)
        {
            // Data is saved before anything else, because the window is closed a few steps later.
            EseguiSalvataggioDati(false);
            Exiting = false;
            // The panel check and cart navigation flag on the main window are set only when no
            // preflight is open; BRIVOBEX builds skip CheckPannelli but still navigate.
            if (!App.PreflightIsOpen)
            {
                if(!App.IsBrivobex)
                 App.h5Main.CheckPannelli(0, OrdineLibro);
                App.h5Main.GoToCarello = true;
            }

            // Close runs before AddToCarrello is raised, so subscribers receive the event after
            // the window is already closed.
            this.Close();
           

            if (!App.PreflightIsOpen && App.ActualPackInfo == null && AddToCarrello != null)
                AddToCarrello.Invoke(this, new EventArgs());
        }

        private void MagicCommandExecuted(object sender, RoutedEventArgs e)
        {
            // The magic-effects dialog shares the photo tab's data context, so it works on the
            // same photo list, and ShowDialog blocks until it closes.
            var wizardmw = new TorvoLin.LaboratorioEffetti.wmagiceffect() { Owner = this,  DataContextFotos = tabFoto.DataContext };
            wizardmw.ShowDialog();
        }

        private void InfoFileClientCommandExecuted(object sender, RoutedEventArgs e)
        {
            // Shows the client version string stored in the book.
            MessageBox.Show(Libro.VersioneClient);
        }

        private void SfColorCommandExecuted(object sender, RoutedEventArgs e)
        {
            // tiposfondo records the background source chosen last: 0 for color here, 1 for
            // graphics and 2 for photos in the two handlers below.
            tiposfondo = 0;
            // Both popups are closed so only the color panel is left showing.
            pop.IsOpen = false;
            popZentazo.IsOpen = false;
            brdSfondiColore.Visibility = Visibility.Visible;
        }

        private void SfGraficheCommandExecuted(object sender, RoutedEventArgs e)
        {
            try
            {
                tiposfondo = 1;
                popZentazo.IsOpen = false;
                brdSfondiColore.Visibility = Visibility.Collapsed;
                // The popup is sized to the second column and full height of the backgrounds grid,
                // and placed relative to brdSegnaposto so it overlays that area.
                pop.Width = Utility.DimSafe(gridSfondi.ColumnDefinitions[1].ActualWidth);
                
                pop.Height = Utility.DimSafe(gridSfondi.ActualHeight);
                pop.Placement = PlacementMode.RelativePoint;
                pop.PlacementTarget = brdSegnaposto;

                pop.IsOpen = true;
                // The selected category is used, falling back to the first one when nothing is
                // selected, so the graphics list always has a category loaded.
                var gcat = (GraficheCategory)treevGrafiche.SelectedItem;
                if (gcat == null)
                    gcat = (GraficheCategory)treevGrafiche.Items[0];

                App.graficheModel.SetDataImage(gcat.CategoryPath);

            }
            catch (Exception)
            {

             }
        }

        private void SfFotoCommandExecuted(object sender, RoutedEventArgs e)
        {
            // Each missing control or data source ends the command early; the color panel is
            // collapsed only after TabSX is known to exist.
            if (brdSfondiColore == null)
                return;
            if (TabSX == null)
                return;

            brdSfondiColore.Visibility = Visibility.Collapsed;

            if (tabFoto == null)
                return;
            if (tabFoto.DataContext == null)
                return;
            if (((FotosVM)tabFoto.DataContext).Fotos == null)
                return;

            if (pop != null)
                pop.IsOpen = false;

            try
            {
                // The background photo list is rebuilt only when its count differs from the main
                // photo list; entries with equal counts are not compared one by one.
                if (((FotosVM)tabFoto.DataContext).Fotos.Count != ((FotosVM)tabFoto.DataContext).FotoSfondi.Count)
                {
                    if (((FotosVM)tabFoto.DataContext).FotoSfondi != null)
                        ((FotosVM)tabFoto.DataContext).FotoSfondi.Clear();

                    // Each non-null photo is copied into a new PhotoBrowser with 80-pixel
                    // thumbnails and loaded at once; null entries are skipped, so a Fotos list
                    // containing nulls never matches FotoSfondi's count and is rebuilt on every
                    // call.
                    foreach (PhotoBrowser foto in ((FotosVM)tabFoto.DataContext).Fotos)
                    {
                        if (foto != null)
                        {
                            var fx = new PhotoBrowser()
                            {
                                Loading = false,
                                IsMultiFoto = foto.IsMultiFoto,
                                DimThumb = 80,
                                FullPath = foto.FullPath,
                                ShowPath = foto.ShowPath
                            };

                            if (fx != null)
                            {
                                fx.LoadFoto(true);
                                ((FotosVM)tabFoto.DataContext).FotoSfondi.Add(fx);
                            }
                        }
                    }
                   // After a rebuild the left tab control returns to its first tab.
                   TabSX.SelectedIndex=0;
                }
            }catch(Exception)
            {
            }
            // The photo popup is opened even if the rebuild above threw, using the same size and
            // placement as the graphics popup.
            if (popZentazo != null) { 
            popZentazo.Width = Utility.DimSafe(gridSfondi.ColumnDefinitions[1].ActualWidth);
            popZentazo.Height = Utility.DimSafe(gridSfondi.ActualHeight);
            popZentazo.Placement = PlacementMode.RelativePoint;
            popZentazo.PlacementTarget = brdSegnaposto;

            popZentazo.IsOpen = true;

            // tiposfondo changes to 2 only when popZentazo exists.
            tiposfondo = 2;

            }
        }
        #endregion


        private void CopertinaCommandExecuted(object sender, RoutedEventArgs e)
        {

            // Cover editing is dispatched in priority order: a standard cover order opens the
            // cover wizard, known custom-cover format IDs open their own composer, and anything
            // else falls through to the shared cover-selection panel.
            if (OrdineLibro != null)
            {
                if (OrdineLibro.OrdineCopertina != null)
                {
                    // The wizard is hosted in mainGrid and reports back through
                    // WizardCopertinaCompleted; the return skips the selection panel.
                    this.wizCopertine = wizardcopertina.OpenWizardCopertina(this.mainGrid, OrdineLibro.OrdineCopertina, new EventHandler<CommonData.WizardCopertinaEventArgs>(this.WizardCopertinaCompleted));
                    return;
                }
                else if (OrdineLibro.OrdineCopertinaPersonalizzata != null)
                {
                    if (OrdineLibro.OrdineCopertinaPersonalizzata.IDFormato == 13833)
                    {
                        // For each recognised format ID the composer mode defaults to Full and
                        // becomes Genitori only when TipoCopertina is exactly "Genitori".
                        TipoComposerCopertine typeComposerCoverIEN = TipoComposerCopertine.Full;
                        if (OrdineLibro.OrdineCopertinaPersonalizzata.TipoCopertina == "Genitori")
                        {
                            typeComposerCoverIEN = TipoComposerCopertine.Genitori;
                        }
                        // The composer is created inside mainGrid and kept in a field, so its
                        // closed handler can later detach from the same instance.
                        this.copertineIENComposer = CopertineIENComposer.CreateCopertineIENComposer(OrdineLibro, typeComposerCoverIEN, this.mainGrid);
                        this.copertineIENComposer.CopertineIENComposerClosed += CopertineIENComposer_CopertineIENComposerClosed;
                        return;
                    }
                    else if (OrdineLibro.OrdineCopertinaPersonalizzata.IDFormato == 13890)
                    {
                        // Same pattern as above: Full by default, Genitori on an exact match,
                        // composer kept in a field and the method returns.
                        TipoComposerCopertine typeComposerCoverRicami = TipoComposerCopertine.Full;
                        if (OrdineLibro.OrdineCopertinaPersonalizzata.TipoCopertina == "Genitori")
                        {
                            typeComposerCoverRicami = TipoComposerCopertine.Genitori;
                        }
                        this.copertineRicamiComposer = CopertineRicamiComposer.CreateCopertineRicamiComposer(OrdineLibro, typeComposerCoverRicami, this.mainGrid);
                        this.copertineRicamiComposer.CopertineRicamiComposerClosed += this.CopertineRicamiComposer_CopertineRicamiComposerClosed;
                        return;
                    }
                    else if (OrdineLibro.OrdineCopertinaPersonalizzata.IDFormato == 14089)
                    {
                        // Same pattern again for this format ID; the closed handler refreshes
                        // accessories data.
                        TipoComposerCopertine typeComposerCoverRicordi = TipoComposerCopertine.Full;
                        if (OrdineLibro.OrdineCopertinaPersonalizzata.TipoCopertina == "Genitori")
                        {
                            typeComposerCoverRicordi = TipoComposerCopertine.Genitori;
                        }
                        this.copertineRicordiComposer = CopertineRicordiComposer.CreateCopertineRicordiComposer(OrdineLibro, typeComposerCoverRicordi, this.mainGrid);
                        this.copertineRicordiComposer.CopertineRicordiComposerClosed += CopertineRicordiComposer_CopertineRicordiComposerClosed;
                        return;
                    }
                    else if (OrdineLibro.OrdineCopertinaPersonalizzata.IDFormato == 14316)
                    {
                        // Same pattern for this last format ID; a custom cover with any other ID
                        // falls through to the selection panel.
                        TipoComposerCopertine typeComposerCoverFoil = TipoComposerCopertine.Full;
                        if (OrdineLibro.OrdineCopertinaPersonalizzata.TipoCopertina == "Genitori")
                        {
                            typeComposerCoverFoil = TipoComposerCopertine.Genitori;
                        }
                        this.copertineFoilComposer = CopertineFoilComposer.CreateCopertineFoilComposer(OrdineLibro, typeComposerCoverFoil, this.mainGrid);
                        this.copertineFoilComposer.CopertineFoilComposerClosed += CopertineFoilComposer_CopertineFoilComposerClosed;
                        return;
                    }
                }
            }
            // As in ValigiaCommandExecuted, the first SceltaCopertine child of the main grid is
            // used, and the command does nothing if there is none.
            object sceltaCopertine = null;
            foreach (var item in GrMainComponent.Children)
            {
                if (item is SceltaCopertine)
                {
                    sceltaCopertine = item;
                    break;
                }
            }

            if (sceltaCopertine != null && sceltaCopertine is SceltaCopertine)
            {
                // Here the product info comes from OrdineLibro's format, unlike the box command,
                // which reads the active order.
                ProductInfo pinfo = App.storeViewModel.GetFormato(OrdineLibro.Info.IDFormato);
                GrMainComponent.Background = Brushes.White;

                pinfo.ItemInfo.WizardGriffe = false;
                if (pinfo.ItemInfo.WizardGriffe)
                {
                    var factor = Libro.Pagine[Libro.Pagine.Count - 1].Modello.SuperficieCM.Width / Libro.Pagine[Libro.Pagine.Count - 1].Modello.SuperficieCM.Height;
                    if (Libro.PosPrimaPagina == PosPrimaPagina.RightPageInSpreadLefttLandscape)
                        factor = Libro.Pagine[Libro.Pagine.Count - 1].Modello.SuperficieCM.Width / 2 / Libro.Pagine[Libro.Pagine.Count - 1].Modello.SuperficieCM.Height;
                    griffecomposer.OpenGriffeComposer(factor);
                }
                else
                {
                    // The format node is looked up from the price list only when the order lacks
                    // one, so an existing node is reused.
                    if (OrdineLibro.NodoFormato == null)
                    OrdineLibro.NodoFormato = App.Listino.GetNodoByFormato(FormatoCorrente);

                    // For an existing order the current cover's extended description is stored in
                    // cambiocopertina before the panel opens.
                    if (OrdineLibro.Copertina != null)//se ordine non è nuovo
                        cambiocopertina = OrdineLibro.Copertina.DescEstesa;

                    ((SceltaCopertine)sceltaCopertine).ShowCopertine(OrdineLibro.NodoFormato, ProvenienzaOrdine.Art);
                    ((SceltaCopertine)sceltaCopertine).Visibility = Visibility.Visible;
                    ((SceltaCopertine)sceltaCopertine).IsVisibleChanged += new DependencyPropertyChangedEventHandler(BookComposer_IsVisibleChanged);
                }
            }
        }

        /// <summary>
        /// Detaches from the composer held in the field, then refreshes accessories data even when
        /// the field is null.
        /// </summary>
        public void CopertineIENComposer_CopertineIENComposerClosed(object sender, EventArgs e)
        {
            if (this.copertineIENComposer != null)
            {
                this.copertineIENComposer.CopertineIENComposerClosed -= CopertineIENComposer_CopertineIENComposerClosed;
            }
            this.AggiornaDatiAccessori();
        }
        /// <summary>
        /// Same as the IEN handler: unsubscribe from the stored composer, then refresh accessories
        /// data.
        /// </summary>
        public void CopertineRicamiComposer_CopertineRicamiComposerClosed(object sender, EventArgs e)
        {
            if (this.copertineRicamiComposer != null)
            {
                this.copertineRicamiComposer.CopertineRicamiComposerClosed -= CopertineRicamiComposer_CopertineRicamiComposerClosed;
            }
            this.AggiornaDatiAccessori();
        }
    }
}
