/*
 * Handles the book editor window's events for multi-photo images, effects, themes, photo removal
 * and pockets. A multi-photo canvas is rendered to a thumbnail file and a full-size PNG under the
 * order's MFFile folder, added to the FotosVM photo list and placed on the page through PManager.
 * Pocket handlers add, delete and change Pocket entries in Libro.LibriPockets, reload
 * PocketsManager.Pockets from them and render each cover to a numbered JPEG under the Pockets
 * folder. Cover code indexes PocketsManager.Pockets by a pocket's position in Libro.LibriPockets,
 * so both lists must keep the same order. A few handlers read and edit raw page XAML by index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FxTool.DataModel;
using TorvoLin.LibriElement;
using CalroBex.LibriElement;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using TorvoLin.ViewModel;
using GarbeRel;
using TorvoLin.Store2.Services;
using System.Windows.Ink;
using FolderBrowser;
using System.Diagnostics;
using CalroBex.StoreElement;
using System.Drawing.Printing;
using System.Xml.Linq;
using System.Windows.Threading;
using CalroBex;
using TorvoLin.Manager;
using CommonData;
using RenteTor;
using CommonData.NodoElements;
using System.Windows.Media.TextFormatting;
using System.Windows.Media.Animation;

namespace TorvoLin.Composer
{
    /// <summary>
    /// Interaction logic for BookComposer.xaml
    /// </summary>
    public partial class BookComposer : Window
    {
        #region  MultiFoto
        /// <summary>
        /// Runs with the multi-photo Canvas as sender; a null sender does nothing. An exception at
        /// any step stops the remaining steps and is only traced, together with the file paths
        /// built so far.
        /// </summary>
        private void MultiFotoControl_MultyFotoCreato(object sender, EventArgs e)
        {
            string FilePath = "";
            try
            {
                if (sender != null)
                {

                    // Clears the selection on every photo in the list before the new one is added.
                    foreach (PhotoBrowser foto in ((TorvoLin.ViewModel.FotosVM)Fotos.DataContext).Fotos)
                    {
                        foto.Selected = false;
                    }

                    // The canvas is moved into a new wrapper Canvas of the same size; a WPF
                    // element can have only one parent, so it is first detached from its Viewbox.
                    Canvas can = (Canvas)sender;
                    Canvas newcan = new Canvas();
                    newcan.Width = Utility.DimSafe(can.Width);
                    newcan.Height = Utility.DimSafe(can.Height);
                    if ((Viewbox)can.Parent != null)
                        ((Viewbox)can.Parent).Child = null;
                    newcan.Children.Add(can);
                    double DPI = this.DPIBase;
                    Size size = new Size(can.Width, can.Height);

                    // The MFFile folder is created under the order's base directory on first use.
                    string FileDirectory = Path.Combine(OrdineLibro.DirectoryBase, "MFFile");
                    if (!Directory.Exists(FileDirectory))
                        Directory.CreateDirectory(FileDirectory);
                    // The number is the count of existing PNGs plus one, then climbs until no .tmb
                    // with that number exists: with four PNGs and 00005.tmb present, the files
                    // become 00006.tmb and 00006.png.
                    int N = Directory.GetFiles(FileDirectory, "*.png").Length + 1;
                    FilePath = Path.Combine(FileDirectory, N.ToString().PadLeft(5, '0') + ".tmb");
                    string FilePath2 = Path.Combine(FileDirectory, N.ToString().PadLeft(5, '0') + ".png"); ;

                    while (File.Exists(FilePath))
                    {
                        N++;
                        FilePath = Path.Combine(FileDirectory, N.ToString().PadLeft(5, '0') + ".tmb");
                        FilePath2 = Path.Combine(FileDirectory, N.ToString().PadLeft(5, '0') + ".png"); ;

                    }
                    // The first render goes to the .tmb file with an 800x600 output size, the
                    // second to the .png at the canvas's own size.
                    DrawManager.CanvasToImageFile(FilePath, newcan, size, Utility.SizeSafe(800, 600), 0, DrawManager.PageArea.Page, (int)DPI, true, false);
                    DrawManager.CanvasToImageFile(FilePath2, newcan, size, size, 0, DrawManager.PageArea.Page, (int)DPI, true, true);
                    // From here FilePath holds both paths joined by CRLF; it becomes ShowPath,
                    // while FullPath keeps only the PNG path.
                    FilePath = FilePath + "\r\n" + FilePath2;
                    // IndexPhoto is one past the current photo count, so the new photo is numbered
                    // last.
                    int N2 = ((FotosVM)tabFoto.DataContext).Fotos.Count;
                    N2++;
                    PhotoBrowser photo = new PhotoBrowser() { IsMultiFoto= true, Loading = false, DimThumb = 80, FullPath = FilePath2, ShowPath = FilePath };
                    photo.IndexPhoto = N2;
                    // Data shows the PNG file's creation time, including the weekday name.
                    string Data = new FileInfo(photo.FullPath).CreationTime.ToString("dddd dd/MM/yyyy HH:mm:ss");
                    photo.Data = Data;
                    photo.PxWidth = Utility.DimSafe(can.Width);
                    photo.PxHeight = Utility.DimSafe(can.Height);
                    photo.LoadFoto(false, true, false);

                    ((FotosVM)tabFoto.DataContext).Fotos.Add(photo);
                    ((ListCollectionView)Fotos.ItemsSource).Refresh();
                    // Places the image on the page at (30,30) at its pixel size and calls
                    // OrdinaAvantiTutto on the returned object; only then is mf closed, if set.
                    PManager.AggiungiMultiFoto(photo.FullPath, photo.ShowPath, new Point(30, 30), Utility.SizeSafe(photo.PxWidth, photo.PxHeight), photo.KeyFile).OrdinaAvantiTutto();
                    if (mf != null)
                        mf.Close();
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError("Errore in MultiFoto: " + Environment.NewLine + FilePath + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Only an AppEffetti sender is acted on, and the effect goes to the first selected element
        /// alone; with no selection nothing happens.
        /// </summary>
        private void FXAPPTool_IcoDoubleClick(object sender, EventArgs e)
        {
            if (sender is FxTool.DataModel.AppEffetti)
            {
                FxTool.DataModel.AppEffetti app = (FxTool.DataModel.AppEffetti)sender;
                if (PManager.SelectedElement != null && PManager.SelectedElement.Count > 0)
                    PManager.SelectedElement[0].ApplicaEffettoFX(app);
            }
        }

        /// <summary>
        /// Removes from the first selected element the effect of the Effetti family, passing an
        /// empty name.
        /// </summary>
        private void effettiVM_EventRemoveEffect(object sender, EventArgs e)
        {
            if (PManager.SelectedElement != null && PManager.SelectedElement.Count > 0)
                PManager.SelectedElement[0].EliminaEffetto("", FxTool.DataModel.TagFxFamiglia.Effetti);
        }


        /// <summary>
        /// Opens auto-composition, as the miniature AutoComposePage event also does.
        /// </summary>
        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            openautocomposizione();
        }

        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            BCompoaser.IsChecked = false;
        }

        /// <summary>
        /// Builds new tooltip content on each opening, choosing one of three hints at random; the
        /// loop redraws until the index differs from oldidinfo, so two openings in a row never show
        /// the same hint.
        /// </summary>
        private void ToolTip_Opened(object sender, RoutedEventArgs e)
        {
            var rd = new Random();
            int idinfo = rd.Next(3);
            while (idinfo == oldidinfo)
                idinfo = rd.Next(3);


            oldidinfo = idinfo;
            StackPanel sp = new StackPanel();
            sp.Orientation = Orientation.Horizontal;
            // This text block is shared by all three hints: hints 1 and 2 replace its text, while
            // hint 0 keeps it and adds the two key images.
            TextBlock t = new TextBlock() { Text = "Per selezionare più foto \ntieni premuto il tasto  " };
            t.TextWrapping = TextWrapping.Wrap;
            sp.Children.Add(t);
            t.MaxWidth = 200;

            if (idinfo == 0)
            {
                Image i = new Image();
                i.Source = ImageUtility.ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/ctrl.png");
                i.VerticalAlignment = VerticalAlignment.Center;

                Image i2 = new Image();
                i2.VerticalAlignment = VerticalAlignment.Center;
                i2.Source = ImageUtility.ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/shift.png");

                sp.Children.Add(i);
                TextBlock t2 = new TextBlock() { Text = "  o  " };
                t2.VerticalAlignment = VerticalAlignment.Center;
                sp.Children.Add(t2);
                sp.Children.Add(i2);
            }
            if (idinfo == 1)
            {
                 t.Text = " Per aggiungere altre foto \nfai click sul tasto";
                 Image i = new Image();
                i.Source = ImageUtility.ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Resources/InsertImage.png");
                i.VerticalAlignment = VerticalAlignment.Center;
                sp.Children.Add(i);
                TextBlock t2 = new TextBlock() { Text = "  Aggiungi\nfoto  " };
                t2.TextAlignment = TextAlignment.Center;
                t2.VerticalAlignment = VerticalAlignment.Center;
                sp.Children.Add(t2);
            }
            if (idinfo == 2)
            {
                t.Text = " Per ordinare le foto \nfai click sul tasto";
                Image i = new Image();
                i.Source = ImageUtility.ImageManipulation.ImageFromString("pack://application:,,,/TorvoLin;component/Images/sort_ascend.png");
                i.VerticalAlignment = VerticalAlignment.Center;
                sp.Children.Add(i);
                TextBlock t2 = new TextBlock() { Text = "  Ordina\nfoto  " };
                t2.VerticalAlignment = VerticalAlignment.Center;
                t2.TextAlignment = TextAlignment.Center;
                sp.Children.Add(t2);
            }

            ((ToolTip)sender).Content = sp;
        }
        #endregion

        #region Pocket
        private void Button_Click_5(object sender, RoutedEventArgs e)
        {
            brdFineLibro.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Opens the theme popup relative to brdSelTema, bound to the app-wide theme view model.
        /// </summary>
        private void PopTemi_Click(object sender, MouseButtonEventArgs e)
        {
            TemiPop.Placement = System.Windows.Controls.Primitives.PlacementMode.RelativePoint;
            TemiPop.DataContext = App.TemiViewModel;
            TemiPop.PlacementTarget = brdSelTema;
            TemiPop.IsOpen = true;
        }

        /// <summary>
        /// The clicked element's DataContext must be a Tema or the casts throw. All effect flags
        /// are cleared except TuttiEffect, the theme title is copied, and PManager.ResetPerDesign
        /// runs before ApplicaTema; the chosen Tema is also kept in TemiPop.Tag.
        /// </summary>
        private void TemaS_Click(object sender, MouseButtonEventArgs e)
        {
            lyModel.TuttiTitolo = ((TorvoLin.ViewModel.Tema)((FrameworkElement)sender).DataContext).Titolo;
            TemiPop.IsOpen = false;
            lyModel.BordoEffect = false;
            lyModel.OmbraEffect = false;
            lyModel.BordoOmbraEffect = false;
            lyModel.AltriEffect = false;
            lyModel.VuotoEffect = false;
            lyModel.TuttiEffect = true;

            PManager.ResetPerDesign();
            TemiPop.Tag = ((TorvoLin.ViewModel.Tema)((FrameworkElement)sender).DataContext);

            ApplicaTema(((Tema)((FrameworkElement)sender).DataContext));
        }

        private void Miniature_AutoComposePage(object sender, MiniatureLibrary.RoutedEventMiniaturaArgs e)
        {
            openautocomposizione();
        }

        /// <summary>
        /// A photo can be removed only when its Used count is zero; a negative count is first
        /// raised to zero so it counts as unused. Removal marks the composition modified; otherwise
        /// a warning says the photo is in use on a page.
        /// </summary>
        private void EliminaFoto_Click(object sender, RoutedEventArgs e)
        {

            if (((FrameworkElement)sender).DataContext is FolderBrowser.PhotoBrowser)
            {
                FolderBrowser.PhotoBrowser foto = (FolderBrowser.PhotoBrowser)((FrameworkElement)sender).DataContext;
                if (foto != null)
                {
                    if (foto.Used < 0)
                        foto.Used = 0;
                    if (foto.Used == 0)
                    {
                        ((FotosVM)tabFoto.DataContext).Fotos.Remove(foto);
                        PManager.Modified = true;
                        PManager.LastIDFinalize = -100;
                    }
                    else
                        MessageBox.Show("Attenzione la foto non può essere eliminata, perchè è in uso in una delle pagine della tua composizione ");
                }
            }
        }

        /// <summary>
        /// The loop keeps the last FaceOff page in Libro.Pagine, or null when there is none, and
        /// hands it to the face-off wizard with the book's ImportoInizialiFaceoff; the wizard
        /// shares the photo list's DataContext.
        /// </summary>
        private void scale_click(object sender, RoutedEventArgs e)
        {
            FaceOff f = null;
            foreach (CalroBex.LibriElement.PageBase page in this.Libro.Pagine)
            {
                if (page is FaceOff)
                    f = (FaceOff)page;
            }

            TorvoLin.MyUserControl.wizardfaceoff weditor = TorvoLin.MyUserControl.wizardfaceoff.OpenWizardFaceoff(mainGrid, f, this.Libro.Property.ImportoInizialiFaceoff);
            weditor.DataContext = tabFoto.DataContext;
        }

        /// <summary>
        /// Toggles the pocket list from the BVisPocket checkbox. Opening swaps Apri for Chiudi in
        /// the button text, selects the first pocket if none is selected, sizes the list to the
        /// miniature panel and places it in row 0 across three columns. Closing swaps the text
        /// back, resets the miniature pocket view and clears the selection. Accessory data is
        /// refreshed in both cases.
        /// </summary>
        private void PocketsView_Click(object sender, RoutedEventArgs e)
        {
            if (BVisPocket.IsChecked.Value)
            {
                // Subscribing before hiding brdOpenPocket lets cc_IsVisibleChanged run when this
                // hide takes effect.
                brdOpenPocket.IsVisibleChanged += cc_IsVisibleChanged;

                txtBVisPocket.Text = txtBVisPocket.Text.Replace("Apri", "Chiudi");
                brdOpenPocket.Visibility = Visibility.Hidden;
                lbPocketsAst.Visibility = Visibility.Visible;

                if (lbPocketsAst.SelectedItem == null && PocketsManager.Pockets.Count > 0)
                    lbPocketsAst.SelectedItem = PocketsManager.Pockets[0];

                lbPocketsAst.Width = Utility.DimSafe(Miniature.ActualWidth);

                Grid.SetRow(lbPocketsAst, 0);
                Grid.SetColumnSpan(lbPocketsAst, 3);
                ((Grid)lbPocketsAst.Parent).Visibility = Visibility.Visible;
                Miniature.SetCanvasPocket(0, 0);
            }
            else
            {
                txtBVisPocket.Text = txtBVisPocket.Text.Replace("Chiudi", "Apri");
                lbPocketsAst.Visibility = Visibility.Hidden;
                Miniature.ResetPocket();

                if (lbPocketsAst.HasItems)
                    lbPocketsAst.SelectedItem = null;
            }
            AggiornaDatiAccessori();
        }

        /// <summary>
        /// Creates a Pocket from the chosen RenderPocket's format (format id, page width and
        /// height, copy step and flags) with an empty-canvas cover XAML. It is then added to
        /// Libro.LibriPockets and the pocket panel is shown.
        /// </summary>
        private void BtnScegli_Click(object sender, RoutedEventArgs e)
        {
            if (((FrameworkElement)sender).DataContext == null)
                return;
            if (!(((FrameworkElement)sender).DataContext is RenderPocket))
                return;

            Pocket p = new Pocket();
            p.XamlCopertina = XamlCanvasVuoto;
            p.IdFormato = ((RenderPocket)((FrameworkElement)sender).DataContext).Formato.ItemInfo.IDFormato;
            p.PaginaWidth = Utility.DimSafe(((RenderPocket)((FrameworkElement)sender).DataContext).Formato.PaginaWidth);
            p.PaginaHeight = ((RenderPocket)((FrameworkElement)sender).DataContext).Formato.PagineHeight;
            p.Copie = ((RenderPocket)((FrameworkElement)sender).DataContext).Copie;
            p.Modificabile =((RenderPocket)((FrameworkElement)sender).DataContext).Modificabile;
            p.CopertinaPers = ((RenderPocket)((FrameworkElement)sender).DataContext).CopertinaPers;

            p.StepCopie = ((RenderPocket)((FrameworkElement)sender).DataContext).Formato.ItemInfo.CopieStep;
            // A copy step of zero becomes 1, so the copy buttons always have a non-zero step.
            if (p.StepCopie == 0)
                p.StepCopie = 1;

            // The starting copy count is the format's minimum, replacing the RenderPocket value
            // set above.
            p.Copie = ((RenderPocket)((FrameworkElement)sender).DataContext).Formato.NodoFormato.NMinCopie;

      
            Libro.LibriPockets.Add(p);
            string FileNameDirectory = Path.Combine(OrdineLibro.DirectoryBase, "Pockets");
            if (!Directory.Exists(FileNameDirectory))
                Directory.CreateDirectory(FileNameDirectory);

            // Reloading rebuilds PocketsManager.Pockets from the book, so the new pocket appears
            // in the list.
            PocketsManager.LoadPocketsFromLibro(Libro, FileNameDirectory);

            brdOpenPocket.IsVisibleChanged += cc_IsVisibleChanged;
            brdOpenPocket.Visibility = Visibility.Hidden;
            // The panel is opened and checked only when pockets exist after the reload.
            if (PocketsManager.Pockets.Count > 0)
            {
                BVisPocket.Visibility = Visibility.Visible;
                lbPocketsAst.Visibility = Visibility.Visible;
                BVisPocket.IsChecked = true;
                txtBVisPocket.Text = "Chiudi";
            }

            // Formats with neither a VarieCopertine nor a VarieCopertineNew node open the cover
            // composer; formats with either node render the empty cover straight to the pocket's
            // JPEG.
            if ((((RenderPocket)((FrameworkElement)sender).DataContext).Formato.NodoFormato.Nodes.FindChildByName("VarieCopertine") == null) && ((((RenderPocket)((FrameworkElement)sender).DataContext).Formato.NodoFormato.Nodes.FindChildByName("VarieCopertineNew") == null)))
            {
                ComponiCopertinaPocket(p);
            }
            else
            {
                // Pixel size is two page widths plus 2 cm, by the page height, converting cm with
                // DPIBase/2.54. A 10 x 15 cm page at 300 DPI gives about 2598 x 1772, saved at a
                // third of that, about 866 x 591.
                Size SGenesi = Utility.SizeSafe((p.PaginaWidth * 2 * DPIBase / 2.54) + (2 * DPIBase / 2.54), (p.PaginaHeight * (DPIBase / 2.54)));
                Canvas cPocket = PageBaseManager.LoadFromXaml(p.XamlCopertina, new ElementManager(TipiComposizione.Pocket), true);
                if (!Directory.Exists(FileNameDirectory))
                    Directory.CreateDirectory(FileNameDirectory);

                // The file is named after the pocket's 1-based position in LibriPockets, padded to
                // four digits, so the first pocket writes 0001.jpg.
                FileNameDirectory = Path.Combine(FileNameDirectory, (Libro.LibriPockets.IndexOf(p) + 1).ToString().PadLeft(4, '0') + ".jpg");
                DrawManager.CanvasToImageFile(FileNameDirectory, cPocket, SGenesi, Utility.SizeSafe(SGenesi.Width / 3, SGenesi.Height / 3), 0, DrawManager.PageArea.Page, (int)DPIBase, 0, false, false);
                PocketsManager.Pockets[Libro.LibriPockets.IndexOf(p)].PathImageCopertina = FileNameDirectory;
            }
        }

        /// <summary>
        /// Opens the modal PocketComposer on the pocket's cover. With no photos the user is asked
        /// to add some: Yes opens the add-photo view and then continues to the composer, while No
        /// returns and hides the pocket controls if no pocket exists.
        /// </summary>
        private void ComponiCopertinaPocket(Pocket pock)
        {
            if (((FotosVM)tabFoto.DataContext).Fotos.Count == 0)
            {
                MessageBoxResult mb = MessageBox.Show("Non ci sono foto disponibili per personalizzare la copertina. Vuoi aggiungere le foto adesso?", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (mb == MessageBoxResult.Yes)
                {
                    OpenAddFoto();
                }
                else
                {
                    if (PocketsManager.Pockets.Count == 0)
                    {
                        BVisPocket.Visibility = Visibility.Hidden;
                        lbPocketsAst.Visibility = Visibility.Hidden;
                        BVisPocket.IsChecked = false;
                        Miniature.ResetPocket();

                        if (lbPocketsAst.HasItems)
                            lbPocketsAst.SelectedItem = null;
                    }
                    return;//esco dalla funzione
                }
            }

            PocketComposer pc = new PocketComposer();

            // The composer page is a single page width, unlike the saved cover image, which spans
            // two widths plus 2 cm.
            pc.PageSize = Utility.SizeSafe((pock.PaginaWidth * DPIBase / 2.54), (pock.PaginaHeight * (DPIBase / 2.54)));
            pc.XAML = pock.XamlCopertina;
            pc.Manager = new ElementManager(TipiComposizione.Pocket);

            pc.Manager.Pocket = true;
            pc.Manager.OnRitagliaElement += new ElementManager.RitagliaElementDelegate(PManager_OnRitagliaElement);

            pc.DataContext = tabFoto.DataContext;

            // The static theme flags are forced true only while the dialog is open and are
            // restored afterwards, so later compositions see their previous values.
            bool ot = ElementManager.IsTemaComposition;
            bool ol = ElementManager.IsTemaLockato;
            ElementManager.IsTemaComposition = true;
            ElementManager.IsTemaLockato = true;

            pc.ShowDialog();

            ElementManager.IsTemaComposition = ot;
            ElementManager.IsTemaLockato = ol;

            // Only a modified composition is saved: the new XAML goes to the pocket and to its
            // PocketsManager entry, and the cover is re-rendered at a third of full size while the
            // wait cursor is shown.
            if (pc.Manager.Modified)
            {
                System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
                pock.XamlCopertina = pc.XAML;
                Size SGenesi = Utility.SizeSafe(((pock.PaginaWidth * 2 * DPIBase / 2.54)) + (2 * DPIBase / 2.54), (pock.PaginaHeight * (DPIBase / 2.54)));
                Canvas cPocket = PageBaseManager.LoadFromXaml(pock.XamlCopertina, new ElementManager(TipiComposizione.Pocket), true);
                string FileName;
                FileName = Path.Combine(OrdineLibro.DirectoryBase, "Pockets");
                if (!Directory.Exists(FileName))
                    Directory.CreateDirectory(FileName);
                FileName = Path.Combine(FileName, (Libro.LibriPockets.IndexOf(pock) + 1).ToString().PadLeft(4, '0') + ".jpg");
                double rid = 3;
                DrawManager.CanvasToImageFile(FileName, cPocket, SGenesi, Utility.SizeSafe(SGenesi.Width / rid, SGenesi.Height / rid), 0, DrawManager.PageArea.Page, (int)DPIBase, 0, false, false);
                PocketsManager.Pockets[Libro.LibriPockets.IndexOf(pock)].PathImageCopertina = FileName;
                PocketsManager.Pockets[Libro.LibriPockets.IndexOf(pock)].XamlCopertina = pock.XamlCopertina;
                System.Windows.Input.Mouse.OverrideCursor = null;

            }
            // The pocket is selected afterwards whether or not it changed, and the book is marked
            // modified whenever the composer was opened.
            lbPocketsAst.SelectedItem = PocketsManager.Pockets[Libro.LibriPockets.IndexOf(pock)];
            PManager.Modified = true;
        }

        /// <summary>
        /// Opens the format's LinkDesc in the browser; a context that is not a RenderPocket is
        /// ignored.
        /// </summary>
        private void BtnInfo_Click(object sender, RoutedEventArgs e)
        {
            if (((FrameworkElement)sender).DataContext == null)
                return;
            if (!(((FrameworkElement)sender).DataContext is RenderPocket))
                return;

            RenderPocket myitem = (RenderPocket)((FrameworkElement)sender).DataContext;
            TServices.OpenBrowser(false, myitem.Formato.LinkDesc);
        }

        /// <summary>
        /// Deletes the pocket, syncs the order, reloads PocketsManager.Pockets from the book, then
        /// hides the pocket controls when none remain or otherwise selects the first list item.
        /// </summary>
        private void BtnElimina_Click(object sender, RoutedEventArgs e)
        {
            if (((FrameworkElement)sender).DataContext == null)
                return;
            if (!(((FrameworkElement)sender).DataContext is RenderPocket))
                return;

            PocketsManager.EliminaPocket(((RenderPocket)((FrameworkElement)sender).DataContext));
            PocketsManager.SyncPocketsOrdine(Libro);
            PManager.Modified = true;
            string NomeFile;
            NomeFile = Path.Combine(OrdineLibro.DirectoryBase, "Pockets");
            if (!Directory.Exists(NomeFile))
                Directory.CreateDirectory(NomeFile);
            PocketsManager.LoadPocketsFromLibro(Libro, NomeFile);


            if (PocketsManager.Pockets.Count == 0)
            {
                BVisPocket.Visibility = Visibility.Hidden;
                lbPocketsAst.Visibility = Visibility.Hidden;
                BVisPocket.IsChecked = false;
                Miniature.ResetPocket();

                if (lbPocketsAst.HasItems)
                    lbPocketsAst.SelectedItem = null;
            }
            else
            {
                lbPocketsAst.SelectedItem = lbPocketsAst.Items[0];
            }
        }

        #endregion




        /// <summary>
        /// Hides the pocket-opening border, subscribing cc_IsVisibleChanged first as the other
        /// handlers do.
        /// </summary>
        private void ChiudiPocket_Click(object sender, RoutedEventArgs e)
        {
            brdOpenPocket.IsVisibleChanged += cc_IsVisibleChanged;
            brdOpenPocket.Visibility = Visibility.Hidden;
        }

        #region Debug accessori
        /// <summary>
        /// Loads the XAML of the page whose index is typed in idxmalTextBox; non-numeric text makes
        /// Convert.ToInt32 throw, and an out-of-range index fails on the page list.
        /// </summary>
        private void LoadXamlText_Click(object sender, EventArgs e)
        {
            xmalTextBox.Text = Libro.Pagine[Convert.ToInt32(idxmalTextBox.Text)].XAML;
        }

        /// <summary>
        /// Writes the edited text back as that page's XAML; this handler does no validation.
        /// </summary>
        private void SaveXamlText_Click(object sender, RoutedEventArgs e)
        {
            Libro.Pagine[Convert.ToInt32(idxmalTextBox.Text)].XAML = xmalTextBox.Text;
        }

        /// <summary>
        /// Replaces every occurrence of the source text with the destination text in the edit box
        /// only; the page changes only after SaveXamlText_Click.
        /// </summary>
        private void ReplaceXamlText_Click(object sender, RoutedEventArgs e)
        {
            xmalTextBox.Text = xmalTextBox.Text.Replace(xmalTextBoxSource.Text, xmalTextBoxDest.Text);
        }

        /// <summary>
        /// Reports the zero-based position of the first match; nothing is shown when the text is
        /// absent.
        /// </summary>
        private void FindXamlText_Click(object sender, RoutedEventArgs e)
        {
            int trov = xmalTextBox.Text.IndexOf(xmalTextBoxFind.Text);
            if (trov >= 0)
                MessageBox.Show("Find position " + trov.ToString());
        }
        #endregion

        /// <summary>
        /// Reopens the cover composer for the existing Pocket that PocketsManager.GetPocket matches
        /// to the RenderPocket.
        /// </summary>
        private void BtnCopPock_Click(object sender, RoutedEventArgs e)
        {
            if (((FrameworkElement)sender).DataContext == null)
                return;
            if (!(((FrameworkElement)sender).DataContext is RenderPocket))
                return;

            ComponiCopertinaPocket(PocketsManager.GetPocket(Libro, (RenderPocket)((FrameworkElement)sender).DataContext));
        }

        /// <summary>
        /// Removes the page at the index typed in xmalTextBoxItem and marks the book modified.
        /// </summary>
        private void RemoveXamlText_Click(object sender, RoutedEventArgs e)
        {
            this.Libro.Pagine.RemoveAt(Convert.ToInt32(this.xmalTextBoxItem.Text));
            PManager.Modified = true;
        }

        /// <summary>
        /// Returns the page count of the format's first page node, PagFinale minus PagIniziale plus
        /// one, so pages 3 to 10 give 8. Returns 0 when the format node is missing or its page list
        /// is null or empty.
        /// </summary>
        private int GetMinimoPagine(RenderPocket pocket)
        {
            NodoValueFormatoInfo nvfi = pocket.Formato.NodoFormato;
            if (nvfi == null)
                return 0;

            List<Nodo> lnpi = NodoManager.getPagesByNodo(nvfi);
            if (lnpi == null)
                return 0;
            if (lnpi.Count == 0)
                return 0;

            return ((NodoValuePaginaInfo)lnpi[0]).PagFinale - ((NodoValuePaginaInfo)lnpi[0]).PagIniziale + 1;
        }


        /// <summary>
        /// Maps each page name in IndiciPageBookMaster to its index in Libro.Pagine; a name with no
        /// matching page passes null from FirstOrDefault to IndexOf. The indices, the pocket's list
        /// position, its Modificabile flag and its minimum page count drive the miniature layout. A
        /// change that only deselects does nothing.
        /// </summary>
        private void PocketSelect(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0 && e.AddedItems[0] is RenderPocket)
            {
                List<int> ints = new List<int>();
                foreach (string item in ((RenderPocket)e.AddedItems[0]).IndiciPageBookMaster)
                    ints.Add(Libro.Pagine.IndexOf(Libro.Pagine.Where(x => x.NomePagina == item).FirstOrDefault()));
                Miniature.ArrangePocket(PocketsManager.Pockets.IndexOf((RenderPocket)e.AddedItems[0]), ints, ((RenderPocket)e.AddedItems[0]).Modificabile, GetMinimoPagine((RenderPocket)e.AddedItems[0]));
            }
        }

        /// <summary>
        /// The button Tag sets the direction, and "-" negates the step. The change is applied to
        /// the RenderPocket and its book Pocket only when the result stays above zero: with step 5,
        /// 10 copies become 5 on minus, while 5 copies stay 5.
        /// </summary>
        private void PocketCopieAdd_Click(object sender, RoutedEventArgs e)
        {
            if (((FrameworkElement)sender).DataContext == null)
                return;
            if (!(((FrameworkElement)sender).DataContext is RenderPocket))
                return;
            RenderPocket myitem = (RenderPocket)((FrameworkElement)sender).DataContext;

            //recupero lo step delle copie dalla tabella
            Int32 StepCopie = myitem.StepCopie;
            if (((FrameworkElement)sender).Tag.ToString() == "-")
                StepCopie = StepCopie * -1;

            if (myitem.Copie + StepCopie > 0)
            {
                myitem.Copie += StepCopie;
                PocketsManager.GetPocket(Libro, myitem).Copie = myitem.Copie;
            }
        }
    }
}
