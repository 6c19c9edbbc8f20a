/*
 * Turns the output of the text-photo and magic-effect dialogs into image files and page elements,
 * swaps the selected photo for an edited "action" version, and loads a page's markup onto the
 * editing surface. The two dialog flows render their result canvas to a PNG and a .tmb thumbnail
 * in the book's MFFile folder, add a PhotoBrowser to the photo tab's FotosVM and place a
 * multi-photo element through PManager. The action flow opens a FotoAction overlay on mainGrid and
 * keeps the selected element in the shared fa field's Tag, so the save handler can replace that
 * element later. LoadPage puts the loaded canvas into brdCanvas, resets PManager's images, grid
 * and graphics sync, then adds extras that depend on the book: theme background, spine text,
 * placeholders and web layouts. LoadPageCanvas builds a separate canvas for a given
 * ElementManager.
 */
using FolderBrowser;
using FxTool;
using FxTool.DataModel;
using GarbeRel;
using TorvoLin.Data;
using TorvoLin.GraficheElement;
using TorvoLin.LaboratorioEffetti;
using TorvoLin.LibriElement;
using TorvoLin.Manager;
using TorvoLin.ViewModel;
using RenteTor;
using Ionic.Zip;
using CalroBex;
using CalroBex.LibriElement;
using CalroBex.StoreElement;
using PyInfoData;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Xml.Linq;
using CommonData;
using Utility = CommonData.Utility;
using XamlReader = System.Windows.Markup.XamlReader;
using XamlWriter = System.Windows.Markup.XamlWriter;

namespace TorvoLin.Composer
{
    public partial class BookComposer : System.Windows.Window, IDisposable, IComponentConnector, IStyleConnector
    {
        /// <summary>
        /// With he null a new text-photo is created; otherwise the images of the existing element
        /// are regenerated. That element's KeyFile must have at least two '~' separated segments,
        /// because segment 1 names the files to overwrite.
        /// </summary>
        private void OpenFotoTesto(ZentazoElement he = null)
        {
            // The existing key is passed so the dialog can open on that text-photo; a new one gets
            // an empty string.
            wfototext dialog = new wfototext(he != null ? he.KeyFile : "");
            dialog.Width = base.ActualWidth;
            dialog.Height = base.ActualHeight;
            dialog.DataContextFotos = tabFoto.DataContext; 
            dialog.Owner = this;
            dialog.ShowDialog();
            // Selections in the Fotos list are cleared before the result is checked, so this also
            // happens when the dialog is cancelled.
            foreach (PhotoBrowser photo in ((FotosVM)Fotos.DataContext).Fotos)
            {
                photo.Selected = false;
            }
            // A null CVSResult means there is nothing to render: bGenera is hidden and the method
            // leaves before the wait cursor is set.
            if (dialog.CVSResult == null)
            {
                bGenera.Visibility = Visibility.Collapsed;
                return;
            }
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            // CVSResult is wrapped in a new Canvas with DimSafe dimensions and becomes its child,
            // so DrawManager renders it at its own size.
            Canvas canvas = new Canvas();
            canvas.Width = Utility.DimSafe(dialog.CVSResult.Width);
            canvas.Height = Utility.DimSafe(dialog.CVSResult.Height);
            canvas.Children.Add(dialog.CVSResult);
            // Both renders use a fixed 254 DPI rather than DPIBase; the second call repeats the
            // value as a literal.
            double dpi = 254;
            // size and oriSize are identical. The thumbnail target below is size scaled by 0.85,
            // while the PNG is rendered at oriSize.
            System.Windows.Size size = Utility.SizeSafe(dialog.CVSResult.Width, dialog.CVSResult.Height);
            System.Windows.Size oriSize = Utility.SizeSafe(dialog.CVSResult.Width, dialog.CVSResult.Height);
            string mfFolder = System.IO.Path.Combine(OrdineLibro.DirectoryBase, "MFFile");
            if (!Directory.Exists(mfFolder))
            {
                Directory.CreateDirectory(mfFolder);
            }
            // The name is the PNG count plus one followed by the current ticks. With 3 PNGs and
            // ticks 638000 the name is "4638000"; the ticks keep names apart when the count
            // repeats.
            string fileName = (Directory.GetFiles(mfFolder, "*.png").Length + 1).ToString() + DateTime.Now.Ticks.ToString();
            string showPath = System.IO.Path.Combine(mfFolder, fileName + ".tmb");
            string fullPath = System.IO.Path.Combine(mfFolder, fileName + ".png");
            string[] keyParts = new string[0];
            if (he != null)
            {
                keyParts = he.KeyFile.Split('~');
                // When editing, the generated stem is replaced by key segment 1 without ".png".
                // For KeyFile "TM~4638000~x" both paths become MFFile\4638000.png and .tmb, so the
                // old files are overwritten.
                fullPath = fullPath.Replace(fileName, keyParts[1].Replace(".png", ""));
                showPath = showPath.Replace(fileName, keyParts[1].Replace(".png", ""));
            } 
            // The thumbnail goes to the .tmb path at 85% of the canvas size, on a white matt.
            DrawManager.CanvasToImageFile(showPath, canvas, size, Utility.SizeSafe(size.Width * 0.85, size.Height * 0.85), 0, DrawManager.PageArea.WhiteMatt, (int)dpi);
            bool showAlert = true;
            DrawManager.CanvasToImageFile(fullPath, canvas, size, oriSize, 0, DrawManager.PageArea.WhiteMatt, 254);
            if (he == null)
            {
                // IndexPhoto is one past the current count, which is the 1-based position at the
                // end of the list.
                int count = ((FotosVM)tabFoto.DataContext).Fotos.Count;
                count++;
                // The key is built as "TM~name~TestoMagicID", the three-segment form that the edit
                // branch splits on '~'.
                PhotoBrowser photoBrowser = new PhotoBrowser
                {
                    IsMultiFoto = true,
                    Loading = false,
                    DimThumb = 80,
                    FullPath= fullPath,
                    ShowPath= showPath,
                    KeyFile = "TM~" + fileName + "~" + dialog.TestoMagicID
                };
                photoBrowser.IndexPhoto = count;
                // Data holds the PNG's creation time, with the day name formatted in the current
                // culture.
                photoBrowser.Data = new FileInfo(photoBrowser.FullPath).CreationTime.ToString("dddd dd/MM/yyyy HH:mm:ss");
                photoBrowser.PxWidth = Utility.DimSafe(dialog.CVSResult.Width);
                photoBrowser.PxHeight = Utility.DimSafe(dialog.CVSResult.Height);
                photoBrowser.IsMultiFoto = true;
                photoBrowser.LoadFoto(UseSmallPhoto: false, UseCache: true, UpdateFolder: false);
                ((FotosVM)tabFoto.DataContext).Fotos.Add(photoBrowser);
                ((ListCollectionView)Fotos.ItemsSource).Refresh();
                // The element is placed at (30,30) with the photo's pixel size and brought in
                // front of all others.
                ZentazoElement zentazoElement = PManager.AggiungiMultiFoto(photoBrowser.FullPath, photoBrowser.ShowPath, new System.Windows.Point(30.0, 30.0), Utility.SizeSafe(photoBrowser.PxWidth, photoBrowser.PxHeight), photoBrowser.KeyFile);
                zentazoElement.OrdinaAvantiTutto();
                bGenera.Visibility = Visibility.Collapsed;
                // IsSelected is set false and then true, so the element ends selected after
                // passing through the unselected state.
                zentazoElement.IsSelected = false;
                zentazoElement.IsSelected = true;
            }
            else
            {
                // The photo is found by the element's old key. If none matches, nothing is
                // updated, but the cursor is still reset below.
                PhotoBrowser matchingPhoto = ((FotosVM)tabFoto.DataContext).Fotos.Where((PhotoBrowser x) => x.KeyFile == he.KeyFile).FirstOrDefault();
                if (matchingPhoto != null)
                {
                    matchingPhoto.Data = new FileInfo(matchingPhoto.FullPath).CreationTime.ToString("dddd dd/MM/yyyy HH:mm:ss");
                    // Only the third key segment changes; the prefix and file segment are kept, so
                    // the file paths stay valid.
                    matchingPhoto.KeyFile = keyParts[0] + "~" + keyParts[1] + "~" + dialog.TestoMagicID;
                    // The old key is replaced as plain text in every page's stored XAML, so other
                    // pages refer to the new key when they are next loaded.
                    foreach (PageBase pagina in Libro.Pagine)
                    {
                        pagina.XAML = pagina.XAML.Replace(he.KeyFile, matchingPhoto.KeyFile);
                    }
                    matchingPhoto.LoadFoto(UseSmallPhoto: false, UseCache: true, UpdateFolder: false);
                    // The live element takes the new key, then redraws its show image, is marked
                    // modified and re-renders from the overwritten files.
                    he.KeyFile = matchingPhoto.KeyFile;
                    he.DrawShowImage(true);
                    he.Modified = true;
                    he.RenderImage(true);
                    bGenera.Visibility = Visibility.Collapsed;
                    he.IsSelected = false;
                    he.IsSelected = true;
                    // Warns the user that other pages holding this text show the change only when
                    // that page is opened.
                    MessageBox.Show("Attenzione se hai inserito questo testo in altre pagine per vedere la modifica dovrai andare nella pagina dove è inserito");
                }
            }
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Needs PManager and at least one selected element, and works only on the first one. The
        /// photo is looked up by KeyFile, with a fallback to FullPath equal to PathSource.
        /// Multi-photo elements are always refused.
        /// </summary>
        private void OpenActionFoto()
        {

            if (this.PManager == null)
            {
                return;
            }
            if (this.PManager.SelectedElement.Count <= 0)
            {
                MessageBox.Show("Seleziona una foto per accedere alle action");
                return;
            }
            ZentazoElement zentazoElement = this.PManager.SelectedElement[0];
            PhotoBrowser photoBrowser = null;
            if (!string.IsNullOrEmpty(zentazoElement.KeyFile))
            {
                photoBrowser = ((TorvoLin.ViewModel.FotosVM)this.tabFoto.DataContext).Fotos.Where((PhotoBrowser x) => x.KeyFile == zentazoElement.KeyFile).FirstOrDefault<PhotoBrowser>();
            }
            if (photoBrowser == null)
            {
                photoBrowser = ((TorvoLin.ViewModel.FotosVM)this.tabFoto.DataContext).Fotos.Where((PhotoBrowser x) => x.FullPath == zentazoElement.PathSource).FirstOrDefault<PhotoBrowser>();
            }
            if (zentazoElement.IsMultiFoto)
            {
                photoBrowser = null;
            }
            if (photoBrowser == null)
            {
                MessageBox.Show("Per questa foto non è possibile applicare un effetto action");
                return;
            }
            // The format size passed to the action tool comes from ScaleSizeF, applied to the
            // element's content size and the photo's pixel width and height.
            System.Drawing.SizeF sizeF = ImageUtility.ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float)zentazoElement.WidthContent, (float)zentazoElement.HeightContent), new double?(photoBrowser.PxWidth), new double?(photoBrowser.PxHeight), true);
            PhotoPrint varPhotoPrint = new PhotoPrint
            {
                WidthFormato = sizeF.Width,
                HeightFormato = sizeF.Height,
                FullPath = photoBrowser.FullPath,
                ShowPath = photoBrowser.ShowPath,
                RCrop = zentazoElement.RectCrop
            };
            // The overlay is added to mainGrid. Tag keeps the source element for
            // fa_FotoActionSave, which is subscribed only after the overlay is open.
            this.fa = FotoAction.OpenFotoAction(this.mainGrid, new int[]
            {
                0,
                0,
                10,
                10
            }, varPhotoPrint, 96);
            this.fa.Tag = zentazoElement;
            this.fa.FotoActionSave += new EventHandler(this.fa_FotoActionSave);
        }

        /// <summary>
        /// sender arrives as an object[]: index 2 holds the path of the produced file, and index 4
        /// a flag asking for a save-as copy. The overlay is removed first.
        /// </summary>
        private void fa_FotoActionSave(object sender, EventArgs e)
        {
            this.mainGrid.Children.Remove(this.fa);
            FileInfo fileInfo = new FileInfo((string)((object[])sender)[2]);
            if ((bool)((object[])sender)[4])
            {
                using (System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog())
                {
                    saveFileDialog.DefaultExt = fileInfo.Extension;
                    saveFileDialog.Title = "Salva la tua action foto dove vuoi";
                    saveFileDialog.FileName = fileInfo.Name;
                    if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // The copy overwrites any file at the chosen path. The file added to the
                        // composer is still the one at index 2.
                        fileInfo.CopyTo(saveFileDialog.FileName, true);
                    }
                }
            }
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            List<string> actionFiles = new List<string>
            {
                (string)((object[])sender)[2]
            };
            // The lookup right after this expects AddFotoToComposer to have added an entry whose
            // FullPath equals this exact path.
            this.AddFotoToComposer(actionFiles, true, true, "");
            PhotoBrowser photoBrowser = ((FotosVM)this.tabFoto.DataContext).Fotos.Where((PhotoBrowser x) => x.FullPath == actionFiles[0]).FirstOrDefault<PhotoBrowser>();
            // The photo is marked as used once, with the book's setting for hiding used photos.
            photoBrowser.SetUsed(1, this.Libro.NascondiFotoUsate);
            // The same file is passed as both full and show path, since no separate thumbnail is
            // written here.
            ZentazoElement zentazoElement = this.PManager.AggiungiMultiFoto(photoBrowser.FullPath, photoBrowser.FullPath, new System.Windows.Point(30.0, 30.0), CommonData.Utility.SizeSafe(photoBrowser.PxWidth, photoBrowser.PxHeight), photoBrowser.KeyFile);
            // After the QR text is copied, ClonaElemento on the original element is called with
            // the new element, and the original is deleted, so the new image takes its place.
            zentazoElement.TestoQRCode = photoBrowser.TestoQRCode;
            ((ZentazoElement)this.fa.Tag).ClonaElemento(zentazoElement);
            ((ZentazoElement)this.fa.Tag).EliminaElement();
            Mouse.OverrideCursor = null;
            // The "ClipArtSilver" clipart data is reloaded after the swap.
            App.clipartModel.RefreshData("ClipArtSilver");
        }


        /// <summary>
        /// Works like a new text-photo, but renders at DPIBase and sets no KeyFile. It returns
        /// silently when the dialog yields no canvas or an empty one, and at the end closes mf if
        /// it is set.
        /// </summary>
        private void FXAPPTool_openMagicFoto(object sender, EventArgs e)
        {
            wmagiceffect wmagiceffect = new wmagiceffect();
            wmagiceffect.Owner = this;
            wmagiceffect.DataContextFotos = this.tabFoto.DataContext;
            wmagiceffect.ShowDialog();
            double dpi = this.DPIBase;
            if (wmagiceffect.CVSResult == null)
            {
                return;
            }
            if (wmagiceffect.CVSResult.Children.Count == 0)
            {
                return;
            }
            System.Windows.Size size = CommonData.Utility.SizeSafe(wmagiceffect.CVSResult.Width, wmagiceffect.CVSResult.Height);
            string mfFolder = System.IO.Path.Combine(OrdineLibro.DirectoryBase, "MFFile");
            if (!Directory.Exists(mfFolder))
            {
                Directory.CreateDirectory(mfFolder);
            }
            string fileName = (Directory.GetFiles(mfFolder, "*.png").Length + 1).ToString() + DateTime.Now.Ticks.ToString();
            string showPath = System.IO.Path.Combine(mfFolder, fileName + ".tmb");
            string fullPath = System.IO.Path.Combine(mfFolder, fileName + ".png");
            // The thumbnail is rendered to a fixed 800×600 target rather than to a fraction of the
            // canvas. The last two flags differ between the two renders (true,false here,
            // true,true for the PNG).
            DrawManager.CanvasToImageFile(showPath, wmagiceffect.CVSResult, size, CommonData.Utility.SizeSafe(800.0, 600.0), 0, DrawManager.PageArea.WhiteMatt, (int)dpi, true, false);
            DrawManager.CanvasToImageFile(fullPath, wmagiceffect.CVSResult, size, size, 0, DrawManager.PageArea.WhiteMatt, (int)dpi, true, true);
            // As in OpenFotoTesto, the new photo's index is the 1-based position at the end of the
            // list.
            int photoIndex = ((FotosVM)this.tabFoto.DataContext).Fotos.Count;
            photoIndex++;
            PhotoBrowser photoBrowser = new PhotoBrowser
            {
                IsMultiFoto = true,
                Loading = false,
                DimThumb = 80,
                FullPath = fullPath,
                ShowPath = showPath
            };
            photoBrowser.IndexPhoto = photoIndex;
            photoBrowser.Data = new FileInfo(photoBrowser.FullPath).CreationTime.ToString("dddd dd/MM/yyyy HH:mm:ss");
            photoBrowser.PxWidth = CommonData.Utility.DimSafe(wmagiceffect.CVSResult.Width);
            photoBrowser.PxHeight = CommonData.Utility.DimSafe(wmagiceffect.CVSResult.Height);
            photoBrowser.LoadFoto(false, true, false);
            ((FotosVM)this.tabFoto.DataContext).Fotos.Add(photoBrowser);
            ((ListCollectionView)this.Fotos.ItemsSource).Refresh();
            // KeyFile is not assigned in this method before it is passed here. The element is
            // brought in front of all others.
            this.PManager.AggiungiMultiFoto(photoBrowser.FullPath, photoBrowser.ShowPath, new System.Windows.Point(30.0, 30.0), CommonData.Utility.SizeSafe(photoBrowser.PxWidth, photoBrowser.PxHeight), photoBrowser.KeyFile).OrdinaAvantiTutto();
            if (this.mf != null)
            {
                this.mf.Close();
            }
        }

        /// <summary>
        /// Reacts only to an AppEffetti sender. With parameters available but no element selected
        /// it does nothing; with EffectFX null it shows a message.
        /// </summary>
        private void FXAPPTool_OpenSettingFX(object sender, EventArgs e)
        {
            if (sender is AppEffetti)
            {
                AppEffetti appEffetti = (AppEffetti)sender;
                if (appEffetti.EffectFX != null)
                {
                    if (this.PManager.SelectedElement != null && this.PManager.SelectedElement.Count > 0)
                    {
                        // GetEffetto("") supplies the effect, except for Action tools, where the
                        // element's Effect property is used directly.
                        System.Windows.Media.Effects.Effect effect = this.PManager.SelectedElement[0].GetEffetto("");
                        if (appEffetti.tagFxApp == TagFxApp.Action)
                        {
                            effect = this.PManager.SelectedElement[0].Effect;
                        }
                        // The adjustment panel spans grid columns 0 to 2, is right-aligned with a
                        // 10 px top and right margin, and takes the effect as DataContext so its
                        // controls edit that object.
                        Grid.SetColumn(this.brdRegolaEffect, 0);
                        Grid.SetColumnSpan(this.brdRegolaEffect, 3);
                        this.brdRegolaEffect.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                        Mouse.GetPosition(this);
                        this.brdRegolaEffect.DataContext = effect;
                        this.brdRegolaEffect.Margin = new Thickness(0.0, 10.0, 10.0, 0.0);
                        this.brdRegolaEffect.Visibility = Visibility.Visible;
                        return;
                    }
                }
                else
                {
                    MessageBox.Show("Parametri non disponibili");
                }
            }
        }
        /// <summary>
        /// Loads page Index into a new canvas, not into brdCanvas. Page centimetres become pixels
        /// as cm × DPIBase / 2.54; a 30 cm side at DPIBase 254 gives 3000 px.
        /// </summary>
        private Canvas LoadPageCanvas(int Index, ElementManager ElementManager)
        {
            TorvoLin.Manager.SyncManager syncManager = new TorvoLin.Manager.SyncManager();
            Canvas canvas = TorvoLin.LibriElement.PageBaseManager.LoadPage(this.Libro.Pagine[Index], true, syncManager);
            double width = (double)this.Libro.Pagine[Index].Modello.SuperficieCM.Width * this.DPIBase / 2.54;
            double height = (double)this.Libro.Pagine[Index].Modello.SuperficieCM.Height * this.DPIBase / 2.54;
            // These sizes are multiplied by DPIBase without the 2.54 divisor; at DPIBase 100 that
            // is 500×700 px.
            double segnapostoWidth = 5.0 * this.DPIBase;
            double segnapostoHeight = 7.0 * this.DPIBase;
            // Measure and Arrange are skipped when either page dimension is NaN.
            if (!double.IsNaN(width) && !double.IsNaN(height))
            {
                canvas.Measure(CommonData.Utility.SizeSafe(width, height));
                canvas.Arrange(new System.Windows.Rect(CommonData.Utility.SizeSafe(width, height)));
            }
            // The ElementManager passed in is bound to the new canvas and takes PManager's zoom.
            ElementManager.CVSParent = canvas;
            ElementManager.ZoomFactor = this.PManager.ZoomFactor;
            // An empty page gets a placeholder centred in its right half. With width 3000 and
            // placeholder width 500, x = 1500 + (1500 − 500)/2 = 2000, so it spans 2000–2500.
            if (canvas.Children.Count == 0)
            {
                ElementManager.AggiungiSegnaposto(new System.Windows.Point(width / 2.0 + (width / 2.0 - segnapostoWidth) / 2.0, 30.0), CommonData.Utility.SizeSafe(segnapostoWidth, segnapostoHeight));
                if (!this.chkSegnaposto.IsChecked.Value)
                {
                    this.chkSegnaposto.IsChecked = new bool?(true);
                }
                // It also gets an empty text element 3 cm from the left and 8 cm above the bottom,
                // sized 12×3 cm.
                ZentazoElement print = ElementManager.AggiungiElemento("", new System.Windows.Point(3.0 * this.DPIBase / 2.54, height - 8.0 * this.DPIBase / 2.54), ZentazoElementType.Text, "");
                print.WidthContent = 12.0 * this.DPIBase / 2.54;
                print.HeightContent = 3.0 * this.DPIBase / 2.54;
            }
            // Background graphics get their menu set up at the current zoom; the menu is disabled
            // whenever a theme is active.
            foreach (object child in canvas.Children)
            {
                if (child is GraficaSfondo)
                {
                    ((GraficaSfondo)child).InitMenu(ElementManager.ZoomFactor);
                    if (this.TemaLibro != null)
                    {
                        ((GraficaSfondo)child).DisableMenu = true;
                    }
                }
            }
            // These calls run on PManager, not on the ElementManager parameter.
            this.PManager.InitImage();
            this.PManager.InitGriglia(width, height);
            this.PManager.SincronizzaGrafiche(new SyncManager());
            return canvas;
        }
        /// <summary>
        /// A null xaml falls back to XamlCanvasVuoto. An empty string goes on to the overload,
        /// which treats it as a no-op.
        /// </summary>
        private void LoadPage(string xaml, int Index)
        {
            if (xaml == null)
            {
                xaml = this.XamlCanvasVuoto;
            }
            this.LoadPage(xaml, Index, false);
        }
        /// <summary>
        /// noinit is inverted for PageBaseManager.LoadPage, so the default of false asks it to
        /// initialise.
        /// </summary>
        private void LoadPage(string xaml, int Index, bool noinit)
        {
            if (xaml == "")
            {
                return;
            }
            // Replaces the editing surface and sizes brdCanvas to the page in pixels (cm × DPIBase
            // / 2.54).
            this.brdCanvas.Child = PageBaseManager.LoadPage(this.Libro, xaml, Index, this.PManager, noinit ? false : true);
            double width = (double)this.Libro.Pagine[Index].Modello.SuperficieCM.Width * this.DPIBase / 2.54;
            double height = (double)this.Libro.Pagine[Index].Modello.SuperficieCM.Height * this.DPIBase / 2.54;
            this.brdCanvas.Width = width;
            this.brdCanvas.Height = height;
            // When Formato equals 12417, a LockElement with fixed defaults is created if missing.
            // Its CodeFiaba comes from the wizard view model when one exists, otherwise "FIABA".
            if (this.Libro.Formato == 12417)
            {
                if (this.Libro.Property.ElementoBloccato == null)
                {
                    this.Libro.Property.ElementoBloccato = new LockElement
                    {
                        GraficheCategory = "LibroFiabe",
                        LockAll = true,
                        UsePageIndex = false,
                        MaxFoto = 0,
                        RepeatFoto = 0,
                        Rapporto = 2.7
                    };
                }
                if (App.WizardFiabaViewModel != null)
                {
                    this.Libro.Property.ElementoBloccato.CodeFiaba = App.WizardFiabaViewModel.CodeFiaba;
                }
                else
                {
                    this.Libro.Property.ElementoBloccato.CodeFiaba = "FIABA";
                }
            }
            // Starts Collapsed and becomes Visible as soon as any ZentazoElement other than Print
            // is found. It is used only in editoria mode, to show the tabs.
            Visibility visibility = Visibility.Collapsed;
            foreach (object child in ((Canvas)this.brdCanvas.Child).Children)
            {
                if (child is GraficaSfondo)
                {
                    ((GraficaSfondo)child).InitMenu(this.PManager.ZoomFactor);
                    ((GraficaSfondo)child).DisableMenu = (this.Libro.Formato == 7499);
                    // DisableMenu starts true only for Formato 7499; a theme, or a locked book
                    // with LockAll, forces it to true.
                    if (this.TemaLibro != null || (this.Libro.IsLibroBloccoto && this.Libro.Property.ElementoBloccato.LockAll))
                    {
                        ((GraficaSfondo)child).DisableMenu = true;
                    }
                }
                if (visibility == Visibility.Collapsed && child is ZentazoElement && ((ZentazoElement)child).TypeElement != ZentazoElementType.Print)
                {
                    visibility = Visibility.Visible;
                }
            }
            if (this.editoria)
            {
                this.showTabs(visibility);
            }
            // Drag handling and PManager's images, grid and graphics sync are reset for the new
            // canvas before any extra element is added.
            this.InitSfondoDrag();
            this.PManager.InitImage();
            this.PManager.InitGriglia(width, height);
            this.PManager.SincronizzaGrafiche(new SyncManager());
            // On an empty page of a themed book, the theme entry at Index supplies the layout and
            // a Fill background sized to the page; PManager is then marked modified.
            if (this.TemaLibro != null && this.Libro.Pagine[Index].PageStato == IStatoPage.EmptyPage)
            {
                this.getlayoutFromPath(this.TemaLibro.ListaPagine[Index].Layout).CaricaGrafica(this.PManager, CommonData.Utility.SizeSafe(width, height));
                string idCategory = this.TemaLibro.ListaPagine[Index].IDGrafica.ToString();
                string code = this.TemaLibro.ListaPagine[Index].Background;
                GraficaSfondo graficaSfondo = new GraficaSfondo(idCategory, code);
                graficaSfondo.Layout = GraficheLayout.Fill;
                graficaSfondo.Width = CommonData.Utility.DimSafe(width);
                graficaSfondo.Height = CommonData.Utility.DimSafe(height);
                graficaSfondo.Reflection = false;
                if (graficaSfondo != null)
                {
                    ((Canvas)this.brdCanvas.Child).Children.Add(graficaSfondo);
                    graficaSfondo.Layout = GraficheLayout.Fill;
                    if (!double.IsNaN(this.PManager.ZoomFactor))
                    {
                        graficaSfondo.InitMenu(this.PManager.ZoomFactor);
                    }
                    if (this.TemaLibro != null)
                    {
                        graficaSfondo.DisableMenu = true;
                    }
                    this.PManager.Modified = true;
                }
            }
            // Spine text is added only when the spine is at least 37 px wide and has no text yet.
            // A 1 cm spine at DPIBase 100 gives 39.4 px, which qualifies.
            double dorsoWidth = (double)this.Libro.Pagine[Index].Modello.DorsoWidth * this.DPIBase / 2.54;
            if (dorsoWidth >= 37.0)
            {
                ZentazoElement zentazoElement = this.PManager.GetTestoDorso();
                if (zentazoElement == null)
                {
                    ((Canvas)this.brdCanvas.Child).Arrange(new System.Windows.Rect(0.0, 0.0, width, height));
                    ((Canvas)this.brdCanvas.Child).Measure(CommonData.Utility.SizeSafe(width, height));
                    // Font size is 90% of the sheet height in pixels, read from the page at
                    // PageIndex.
                    double fontSize = (double)this.Libro.Pagine[this.PageIndex].Modello.FoglioCM.Height * this.DPIBase / 2.54 * 0.9;
                    // The text is placed at ((w−h)/2, (h−100)/2), given the font size and spine
                    // width as height and width, centred vertically and rotated −90 degrees.
                    zentazoElement = this.PManager.AggiungiTextPath(ElementManager.TextInfoDefault, new System.Windows.Point((width - height) / 2.0, (height - 100.0) / 2.0), ZentazoElementType.DorsoText, 1.0, new System.Windows.Media.FontFamily("Arial"), fontSize, dorsoWidth, new SolidColorBrush(System.Windows.Media.Color.FromArgb(100, 0, 0, 0)), new SolidColorBrush(System.Windows.Media.Color.FromArgb(100, 0, 0, 0)), AlignmentX.Center);
                    zentazoElement.ImpostaHW(fontSize, dorsoWidth);
                    zentazoElement.SetManager(this.PManager);
                    this.PManager.AlignElement(zentazoElement, ElementAlign.CentroVericale, new System.Windows.Point(0.0, 0.0));
                    zentazoElement.RuotaElement(-90.0);
                }
            }
            // In calendars the caption shows only when the page has no items. The composition type
            // is forced to FotoDiCopertina and, when the backup exists, copied into
            // InfoTipoComposizioneBK with the background brush.
            if (this.Libro.IsCalendario)
            {
                this.viewCaption.Visibility = Visibility.Collapsed;
                if (this.PManager.CountItem() == 0)
                {
                    this.viewCaption.Visibility = Visibility.Visible;
                }
                this.PManager.InfoTipoComposizione.TipoComposizione = TipiComposizione.FotoDiCopertina;
                if (this.PManager != null && this.PManager.InfoTipoComposizione != null && this.PManager.InfoTipoComposizioneBK != null)
                {
                    this.PManager.InfoTipoComposizioneBK.TipoComposizione = this.PManager.InfoTipoComposizione.TipoComposizione;
                    this.PManager.InfoTipoComposizioneBK.BrushSfondo = this.PManager.InfoTipoComposizione.BrushSfondo;
                }
            }
            // Framed-photo and gadget books turn off assisted composition. Without a visible theme
            // tab they add a full-canvas placeholder whose "SP_FQ_" + GUID name keeps it unique;
            // otherwise the theme tab is selected.
            if (this.FotoQuadro || this.IsGadgetComposer)
            {
                this.AttivataComposizioneAssistita = false;
                this.ImagesCheckHelp.Clear();
                if (this.tabTema.Visibility != Visibility.Visible)
                {
                    string segnapostoName = "SP_FQ_" + Guid.NewGuid().ToString("N");
                    this.AggiornaDimensioneCanvas(false);
                    PManager.AggiungiSegnaposto(new System.Windows.Point(0.0, 0.0), CommonData.Utility.SizeSafe(this.brdCanvas.Width, this.brdCanvas.Height), segnapostoName, true);
                    if (!this.chkSegnaposto.IsChecked.Value)
                    {
                        this.chkSegnaposto.IsChecked = new bool?(true);
                    }
                    // With exactly one photo in the tab and none yet on the page, that photo is
                    // marked used, added as FotoMask and loaded into the placeholder.
                    if (((FotosVM)this.tabFoto.DataContext).Fotos.Count == 1 && this.PManager.CountFoto(false).Count == 0)
                    {
                        ((FotosVM)this.tabFoto.DataContext).Fotos[0].SetUsed(1, this.Libro.NascondiFotoUsate);
                        ZentazoElement fotoElement = this.PManager.AggiungiElemento(((FotosVM)this.tabFoto.DataContext).Fotos[0].FullPath, new System.Windows.Point(20.0, 20.0), ZentazoElementType.FotoMask, ((FotosVM)this.tabFoto.DataContext).Fotos[0].KeyFile, true);
                        fotoElement.TestoQRCode = ((FotosVM)this.tabFoto.DataContext).Fotos[0].TestoQRCode;
                        this.PManager.LoadImgToSegnaposto(false);
                    }
                }
                else
                {
                    this.menu.SelectedItem = this.tabTema;
                }
            }
            // The page tag is checked first and used for Pagina pages; the cover tag is used for
            // Copertina pages. Both are checked against the page at PageIndex.
            if (!string.IsNullOrEmpty(this.Libro.TagLayoutPage) && this.Libro.Pagine[this.PageIndex].Tipo == CalroBex.LibriElement.BaseType.Pagina)
            {
                App.storeViewModel.LoadLaysWeb(this.Libro.TagLayoutPage, 1);
            }
            else if (!string.IsNullOrEmpty(this.Libro.TagLayoutCover) && this.Libro.Pagine[this.PageIndex].Tipo == CalroBex.LibriElement.BaseType.Copertina)
            {
                App.storeViewModel.LoadLaysWeb(this.Libro.TagLayoutCover, 1);
            }
			// The page is activated last, after every element for this load has been added.
			PManager.AttivaPagina();
        }
    }
}
