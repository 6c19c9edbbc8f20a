/*
 * Event handlers for the book composer window. They carry wizard commands through to page and
 * photo operations and refresh the wizard's counters, and they manage selection and deletion in
 * the photo tab. They also apply theme graphics across every page with a progress bar, drive the
 * popups, the calendar preview, the preflight check and the placeholder editor, and save a custom
 * layout as XML. Most of them share Libro.Pagine, PageIndex, PManager and the FotosVM set as
 * tabFoto's DataContext, so those must be ready before any handler fires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using CalroBex.LibriElement;
using System.Windows.Shapes;
using System.Xml;
using FolderBrowser;
using System.Windows.Markup;
using System.IO;
using GarbeRel;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using CalroBex;
using Microsoft.Win32;
using CalroBex.ServerPrinter;
using CommonData;
using TorvoLin.ViewModel;
using TorvoLin.GraficheElement;
using TorvoLin.Manager;
using TorvoLin.MyUserControl;
using CalroBex.StoreElement;
using System.Windows.Threading;
using CommonData.Manager;

namespace TorvoLin.Composer
{
    public partial class BookComposer : Window
    {
        #region GeneraCommandEvent
        /// <summary>
        /// Dispatches a wizard click by its operation. After each photo operation it sets
        /// NumFotoSelect from the FotosVM.Fotos count. After each page operation it counts the
        /// copertina and pagina pages again into NumCop and NumPage, so the wizard shows the book
        /// as it now is. Other operations do nothing. The sender must be a wizardautocomposizione
        /// whose DataContext is a ComposerViewModel, or the casts throw.
        /// </summary>
        private void wac_Click(object sender, RoutedEventClickEventArgs e)
        {
            switch (e.ClickOperation)
            {
                case ClickOperations.AddFoto:
                    OpenAddFoto();
                    ((ComposerViewModel)((wizardautocomposizione)sender).DataContext).NumFotoSelect = (tabFoto.DataContext as FotosVM).Fotos.Count;
                    break;
                case ClickOperations.DelFoto:
                    OpenDelFoto();
                    ((ComposerViewModel)((wizardautocomposizione)sender).DataContext).NumFotoSelect = (tabFoto.DataContext as FotosVM).Fotos.Count;
                    break;
                case ClickOperations.AddPage:
                    AddPage(this.PageIndex, true);
                    ((ComposerViewModel)((wizardautocomposizione)sender).DataContext).NumCop = (Libro.Pagine.Where(x => x.Tipo == BaseType.copertina).ToList()).Count;
                    ((ComposerViewModel)((wizardautocomposizione)sender).DataContext).NumPage = (Libro.Pagine.Where(x => x.Tipo == BaseType.pagina).ToList()).Count;
                    break;

                // This case differs from AddPage only in the second argument passed to AddPage.
                case ClickOperations.AddPageNoMessage:
                    AddPage(this.PageIndex, false);
                    ((ComposerViewModel)((wizardautocomposizione)sender).DataContext).NumCop = (Libro.Pagine.Where(x => x.Tipo == BaseType.copertina).ToList()).Count;
                    ((ComposerViewModel)((wizardautocomposizione)sender).DataContext).NumPage = (Libro.Pagine.Where(x => x.Tipo == BaseType.pagina).ToList()).Count;
                    break;
                case ClickOperations.DelPage:
                    deletePage(true);
                    ((ComposerViewModel)((wizardautocomposizione)sender).DataContext).NumCop = (Libro.Pagine.Where(x => x.Tipo == BaseType.copertina).ToList()).Count;
                    ((ComposerViewModel)((wizardautocomposizione)sender).DataContext).NumPage = (Libro.Pagine.Where(x => x.Tipo == BaseType.pagina).ToList()).Count;
                    break;
            }
        }

        /// <summary>
        /// The ComposerViewModel comes from the sender's DataContext, so the auto-composition uses
        /// the wizard's current settings.
        /// </summary>
        private void wac_CreaAutoComposizione_Click(object sender, RoutedEventArgs e)
        {
            ComposerViewModel composervm = (ComposerViewModel)(((FrameworkElement)sender).DataContext);
            ComponiTutteLePagineAutomatico(composervm);
        }

        #endregion

        #region Foto
        /// <summary>
        /// With Ctrl or Shift held, the click toggles only the clicked photo and leaves the others
        /// as they are; Shift does not select a range. A plain click clears every selection and
        /// then selects just the clicked photo.
        /// </summary>
        private void FotoDel_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl) || Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                ((PhotoBrowser)((FrameworkElement)sender).DataContext).Selected = !(((PhotoBrowser)((FrameworkElement)sender).DataContext).Selected);
                return;
            }
            foreach (PhotoBrowser item in (tabFoto.DataContext as FotosVM).Fotos)
                item.Selected = false;

            ((PhotoBrowser)((FrameworkElement)sender).DataContext).Selected = true;
        }

        /// <summary>
        /// The button's caption is its only state. If it reads "Seleziona tutto", every photo is
        /// selected and the caption flips. Any other caption deselects all and resets the caption.
        /// </summary>
        private void SelDeselect_All_Click(object sender, RoutedEventArgs e)
        {
            bool AllTrue = true;
            if (((Button)sender).Content.ToString().Trim() == "Seleziona tutto")
                ((Button)sender).Content = "Deseleziona tutto";
            else
            {
                ((Button)sender).Content = "Seleziona tutto";
                AllTrue = false;
            }
            foreach (PhotoBrowser item in (tabFoto.DataContext as FotosVM).Fotos)
                item.Selected = AllTrue;
        }

        private void Del_Selezione_All_Click(object sender, RoutedEventArgs e)
        {
            // The selected photos are copied into a list first, so that removing them from Fotos
            // below does not change the collection being enumerated.
            var lst = (
                from x in (tabFoto.DataContext as FotosVM).Fotos
                where x.Selected
                select x
                ).ToList();

            // No return follows the message; with an empty selection the loop below simply has
            // nothing to do.
            if (lst.Count == 0)
                MessageBox.Show("Non hai selezionato le foto da eliminare");


            foreach (PhotoBrowser item in lst)
            {
                if (!ReferenceEquals(item, null))
                {
                    // A negative Used count is clamped to 0, so such a photo counts as unused and
                    // is removed. Photos with Used above 0 stay in the list and stay selected.
                    if (item.Used < 0) { item.Used = 0; }
                    if (item.Used == 0)
                    {
                        (tabFoto.DataContext as FotosVM).Fotos.Remove(item);
                        // Marks the project as changed only when at least one photo was actually
                        // removed.
                        PManager.Modified = true;
                    }
                }
            }
        }
        #endregion

        #region CommandOfBookComposer
        /// <summary>
        /// Unchecking BCompoaser leaves the composer view for the preview.
        /// </summary>
        private void AnteprimaCommandExecuted(object sender, RoutedEventArgs e)
        {
            BCompoaser.IsChecked = false;
        }
        /// <summary>
        /// Hides the theme panel and the layout for every click operation, but only Applica changes
        /// pages. Models are taken in turn from the calculated list, and Idx wraps to 0 once it
        /// passes the end. Example with models [A (pagina type), B (other)] and pages [copertina,
        /// pagina, pagina]: the cover takes A and Idx becomes 1. The first page takes B and Idx
        /// becomes 2. On the second page Idx wraps to 0, A is pagina type so it is skipped, and B
        /// is applied.
        /// </summary>
        private void tmsApplicaTema_TSClick(object sender, RoutedEventTSClickEventArgs e)
        {
            brdApplicaTema.Visibility = Visibility.Hidden;
            ShowLayout(false);
            switch (e.ClickOperation)
            {
                case TSClicks.Applica:
                    System.Collections.ObjectModel.ObservableCollection<TemaInfoModelli> lst = App.storeViewModel.LoadTmModelsCalculate();
                    // An empty model list returns before the progress bar is shown, so nothing is
                    // left to hide.
                    if(lst.Count == 0)
                    {
                        return;
                    };
                    pbProgress.Padre = grdProgress;
                    pbProgress.Visualizza(Visibility.Visible);
                    pbProgress.Value = 0;
                    pbProgress.Maximum = Libro.Pagine.Count;
                    int Idx = 0;
                    for (int i = 0; i < Libro.Pagine.Count; i++)
                    {
                        // The step is taken before any skip, so the bar reaches Maximum even
                        // though stampa pages and some covers get no graphic.
                        pbProgress.PerformStep();
                        if (Idx >= lst.Count)
                        {
                            Idx = 0;
                        }
                        // Print pages are skipped without using up a model.
                        if (Libro.Pagine[i].Tipo == BaseType.stampa)
                        {
                            continue;
                        }
                        else if (Libro.Pagine[i].Tipo == BaseType.copertina)
                        {
                            // A cover is themed only by a pagina-type model. Otherwise it is
                            // skipped and Idx stays put, so the next page tries the same model.
                            if (lst[Idx].Type != ModelliType.pagina)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            // Interior pages pass over one pagina-type model. The modulo keeps Idx
                            // inside the list even when the skipped model was the last one.
                            if (lst[Idx].Type == ModelliType.pagina)
                            {
                                Idx = (Idx + 1) % lst.Count;
                            }
                        }
                        TemaInfoModelli tmId = lst[Idx];
                        // ApplicaSfondo is given no page index, so page i's thumbnail is selected
                        // first.
                        Miniature.SelezionaMiniatura(i);
                        Dictionary<string, List<object>> data = new Dictionary<string, List<object>>();
                        // The single "py:GraficheImage" entry holds the graphic ID and the full
                        // file path joined by NodoManager.Separatore, followed by the Grafica
                        // object. The path joins the Grafiche download directory for the file type
                        // with the file name.
                        data.Add("py:GraficheImage", new List<object>() { $"{tmId.IDGrafica.ToString()}{NodoManager.Separatore}{System.IO.Path.Combine(CommonData.FileTypeInfo.GetDirectory(tmId.Grafica.GraficaInfo.TipoFile, CommonData.TipoFileDownload.Grafiche), tmId.Grafica.GraficaInfo.NomeFile)}", tmId.Grafica });
                        RSfondo.Layout = CommonData.GraficheLayout.Personale;
                        ApplicaSfondo(data);
                        Idx++;
                    }
                    pbProgress.PerformEnd();
                    pbProgress.Visualizza(Visibility.Collapsed);
                    BCompoaser.IsChecked = false;
                    break;
            }
        }
        #endregion

        #region LayOut
        private void chkSegnaposto_Checked(object sender, RoutedEventArgs e)
        {
            // The handler can fire while the XAML is still loading, before the window is loaded or
            // PManager exists; such calls are ignored.
            if (!this.IsLoaded)
                return;
            if (PManager == null)
                return;

            // Reads IsChecked instead of assuming the box is checked, so the same handler also
            // works for unchecking.
            PManager.SetVisualizzaSegnaposto(chkSegnaposto.IsChecked.Value ? Visibility.Visible : Visibility.Hidden);
        }

        #endregion

        #region PopUp Chiedi Smart

        private void Close_brdChiediSmart(object sender, RoutedEventArgs e)
        {
            brdChiediSmart.Visibility = Visibility.Hidden;
            string FileToPlay = "Video guide/autocomposizione.wmv";

            // The guide video plays after the popup closes unless its remember entry is flagged
            // NoAvviso.
            var re = Remembermanager.GetRemember(FileToPlay);
            if (re.NoAvviso){
                return;
            }
            mediaplayer.Play(FileToPlay);
        }

        private void AutoCommand_FromChiedi(object sender, RoutedEventArgs e)
        {
            brdChiediSmart.Visibility = Visibility.Hidden;
            // Passes the cover, page and photo counts and the width/height ratio of the last
            // page's surface, which needs at least one page. It also passes the visibility of the
            // add and delete page commands, and the Normale start mode.
            wizAutocomposizione.OpenPopUpAutocomposizione(Libro.Pagine.Where(x => x.Tipo == BaseType.copertina).ToList().Count,
                Libro.Pagine.Where(x => x.Tipo == BaseType.pagina).ToList().Count, (tabFoto.DataContext as FotosVM).Fotos.Count, (Libro.Pagine[Libro.Pagine.Count - 1].Modello.SuperficieCM.Width / Libro.Pagine[Libro.Pagine.Count - 1].Modello.SuperficieCM.Height), new Visibility[] { this.m_addP.Visibility, this.m_delP.Visibility }, StartAutomatico.Normale);
        }


        private void AutoCommandOnePage_FromChiedi(object sender, RoutedEventArgs e)
        {
            brdChiediSmart.Visibility = Visibility.Hidden;
            // Same arguments as the full auto-composition, but starts in OnePage mode.
            wizAutocomposizione.OpenPopUpAutocomposizione(Libro.Pagine.Where(x => x.Tipo == BaseType.copertina).ToList().Count,
                Libro.Pagine.Where(x => x.Tipo == BaseType.pagina).ToList().Count, (tabFoto.DataContext as FotosVM).Fotos.Count, (Libro.Pagine[Libro.Pagine.Count - 1].Modello.SuperficieCM.Width / Libro.Pagine[Libro.Pagine.Count - 1].Modello.SuperficieCM.Height), new Visibility[] { this.m_addP.Visibility, this.m_delP.Visibility }, StartAutomatico.OnePage);
        }

        #endregion

        #region Guarda
        private void Guarda_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (cbvideo.SelectedItem == null)
                return;
            // Only the "composizione manuale" entry (in any letter case) plays nothing. Every
            // other selection plays the same auto-composition guide.
            if (cbvideo.SelectedItem.ToString().ToLower() == "composizione manuale")
                return;
            string FileToPlay = "Video guide/autocomposizione.wmv";

            mediaplayer.Play(FileToPlay);
        }
        #endregion

        #region Tab Strumenti

        /// <summary>
        /// Each page's XAML passes through xmalTextBox, gets a plain text replace of the source
        /// box's text with the destination box's text, and is written back. Afterwards the box
        /// shows the last page's XAML. An empty source box makes String.Replace throw
        /// ArgumentException.
        /// </summary>
        private void ReplaceAll_Click(object sender, RoutedEventArgs e)
        {
            foreach (PageBase item in Libro.Pagine)
            {
                xmalTextBox.Text = item.XAML;
                xmalTextBox.Text = xmalTextBox.Text.Replace(xmalTextBoxSource.Text, xmalTextBoxDest.Text);
                item.XAML = xmalTextBox.Text;
            }
            MessageBox.Show("Finito");
        }

        private void SbloccaElemento_Click(object sender, RoutedEventArgs e)
        {
            PManager.SbloccaElementiSelezionati();
        }
        #endregion

        private void maskCopertina_IsHitTestVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        #region Calendario Grid

        /// <summary>
        /// The Tag holds the text of the next action. A Tag containing "retro" switches it to
        /// show-front, and any other Tag switches it to show-back. The preview is rebuilt only once
        /// DatarioExample exists and is loaded.
        /// </summary>
        private void RetroFronte_Click(object sender, RoutedEventArgs e)
        {
            if (BFronteRetro.Tag.ToString().ToLower().Contains("retro"))
            {
                BFronteRetro.Tag = "Mostra il fronte";
            }
            else
            {
                BFronteRetro.Tag = "Mostra il retro";
            }
            if (DatarioExample != null && this.DatarioExample.IsLoaded)
            {
                AggiornaSimulaPageCalendar();
            }
        }

        private void cal6_click(object sender, RoutedEventArgs e)
        {
            grCalDouble.Visibility = Visibility.Hidden;
            // 1 picks the six-sheet calendar layout here; cal12_click sets 2.
            // grCalDouble_IsVisibleChanged treats any value above 0 as a choice already made.
            wizardcalendariodf = 1;
            if (DatarioExample != null && this.DatarioExample.IsLoaded)
            {
                AggiornaSimulaPageCalendar();
            }
        }
        private void cal12_click(object sender, RoutedEventArgs e)
        {
            grCalDouble.Visibility = Visibility.Hidden;
            wizardcalendariodf = 2;
            if (DatarioExample != null && this.DatarioExample.IsLoaded)
            {
                AggiornaSimulaPageCalendar();
            }
        }
        private void grCalDouble_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Reacts only after a calendar layout was chosen. While the grid is visible, creation
            // is disabled and the button reads "Annulla"; once it is hidden, creation is enabled
            // and the button reads "Indietro". The front/back toggle is reset to show-back.
            if (wizardcalendariodf > 0)
            {
                this.bcreacal.IsEnabled = !(bool)e.NewValue;
                this.banncal.Content = (bool)e.NewValue ? "Annulla" : "Indietro";
                this.BFronteRetro.Tag = "Mostra il retro";
            }
        }
        #endregion

        #region Command PreFlight
        private void VerificaCommandExecuted(object sender, RoutedEventArgs e)
        {
            // The preflight data is first saved to PreFlight.pyxml in the order's base directory
            // and then loaded into a new PreFlightVM. A failed load is treated as nothing to
            // report.
            ElementManager.PFVM.SaveData(System.IO.Path.Combine(OrdineLibro.DirectoryBase, $"PreFlight.pyxml"));
            PreFlightVM pFM = new PreFlightVM();
            if (pFM.LoadData(System.IO.Path.Combine(OrdineLibro.DirectoryBase, $"PreFlight.pyxml")))
            {
                PreFlightView pfView = new PreFlightView(pFM, true);
                pfView.OpenPageComposer += new EventHandler(pfv_OpenPageComposer);
                // The dialog is modal, so PreflightIsOpen is reset only after it closes.
                pfView.ShowDialog();
                App.PreflightIsOpen = false;

            }
            else
            {
                // Clears any busy cursor before the message box appears.
                Mouse.OverrideCursor = null;
                MessageBox.Show(this, "Non ci sono segnalazioni", "Informazioni", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }
        /// <summary>
        /// The dialog raises this event with the page index as sender, so a sender that is not a
        /// boxed int makes the cast throw. The page is selected first and then the composer view is
        /// switched on.
        /// </summary>
        void pfv_OpenPageComposer(object sender, EventArgs e)
        {
            this.Miniature.SelezionaMiniatura((int)sender);

            this.BCompoaser.IsChecked = true;
        }
        #endregion

        #region TAB GRAFICHE SfondoLock
        private void GraficaLockImageTemplate2_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Clicks are ignored while an override cursor is set. After loading, the list stops
            // taking clicks, so a second locked graphic cannot be started from here.
            if (System.Windows.Input.Mouse.OverrideCursor == null)
            {
                LoadGraficaBloccata((GraficaWithImage)((FrameworkElement)sender).DataContext, true);
                LBGraficheLock.IsHitTestVisible = false;
            }
        }
        #endregion

        private void cbNascondiFoto_Checked(object sender, RoutedEventArgs e)
        {
            // The Libro check covers events raised before a book is loaded. The flag is stored on
            // the book and then applied to the photo list.
            if (Libro != null)
            {
                Libro.NascondiFotoUsate = true;
                (tabFoto.DataContext as FotosVM).NascondiFoto(Libro.NascondiFotoUsate);
            }
        }

        private void cbNascondiFoto_Unchecked(object sender, RoutedEventArgs e)
        {
            // Mirror of the checked handler: clears the flag and shows the used photos again.
            if (Libro != null)
            {
                Libro.NascondiFotoUsate = false;
                (tabFoto.DataContext as FotosVM).NascondiFoto(Libro.NascondiFotoUsate);
            }
        }

        private void SerialProdotto_Click(object sender, RoutedEventArgs e)
        {
            // The order matters: translate the book, add the objects on the current page's canvas,
            // then save to the fixed file.
            TraduttoreXml trx = new TraduttoreXml(@"c:\temp\prova.xml");
            trx.TranslateToProdotto(Libro);
            trx.AggiungiOggetti(PageIndex, PManager.CVSParent);
            trx.Salva();
        }
        private void LoadProdotto_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "File wxml|*.wxml";
            ofd.Title = "Seleziona i tuoi file Progetti WEB";
            if (ofd.ShowDialog() == true)
            {
                // The PDF panel is prepared only when the web file has at least one core page. The
                // progress bar is sized to that page count and the server PDF button replaces the
                // local one.
                pagesWebCompiler = ServerPrinter.GetPagineLibroWeb(ofd.FileName);
                if (pagesWebCompiler != null && pagesWebCompiler.NucleoPage.Count > 0)
                {
                    this.pbProgressPDF.Maximum = pagesWebCompiler.NucleoPage.Count;
                    this.pbProgressPDF.Value = 0;
                    this.bcreaPDF.Visibility = Visibility.Hidden;
                    this.bcreaPDFServer.Visibility = Visibility.Visible;
                    // Toggles the save panel: it is collapsed if visible and shown otherwise.
                    this.brdPDFSave.Visibility = this.brdPDFSave.IsVisible ? Visibility.Collapsed : Visibility.Visible;
                }
            }
        }

        private void SbloccaTema_Click(object sender, RoutedEventArgs e)
        {
            PManager.SbloccaAll();
        }

        private void AppPersDayCalendar_Click(object sender, RoutedEventArgs e)
        {
            ((ucDatario)PManager.SelectedElement[0].GetDatario()).setCalendar();
        }

        private void ApriSfondiLockCommandExecuted(object sender, RoutedEventArgs e)
        {
            // Toggles the locked backgrounds panel between hidden and visible.
            if (brdApriSfondiLock.IsVisible)
            {
                brdApriSfondiLock.Visibility = Visibility.Hidden;
            } else
            {
                brdApriSfondiLock.Visibility = Visibility.Visible;
            }
        }

        private void BAddSp_Click(object sender, RoutedEventArgs e)
        {
            brdAddSP.Visibility = Visibility.Visible;
        }


        private void CloseAddSpCommandExecuted(object sender, RoutedEventArgs e)
        {
            brdAddSP.Visibility = Visibility.Hidden;
        }

        private void AddSPCommandExecuted(object sender, RoutedEventArgs e)
        {
            // A field that fails to parse leaves its value at 0, since TryParse sets the out
            // argument to 0. Parsing uses the current culture.
            double spx = 0, spy = 0, spw = 0, sph = 0, spa = 0;
            double.TryParse(spX.Text, out spx);
            double.TryParse(spY.Text, out spy);
            double.TryParse(spW.Text, out spw);
            double.TryParse(spH.Text, out sph);
            double.TryParse(spA.Text, out spa);

            double dd = Libro.Pagine[PageIndex].Modello.DPI;
            // Index 0 (or no selection) treats the input as pixels at the page DPI and scales it
            // to WPF's 96 units per inch. For example, 300 px on a 300 DPI page becomes 96 units.
            // Any other index treats the input as millimetres.
            if (spUnita.SelectedIndex < 1)
            {
                spx = spx * (96 / dd);
                spy = spy * (96 / dd);
                spw = spw * (96 / dd);
                sph = sph * (96 / dd);

            } else
            {
                // 3.7795275590551185 equals 96 / 25.4, the number of WPF device-independent units
                // in one millimetre. The angle spa is passed on without conversion.
                spx *= 3.7795275590551185;
                spy *= 3.7795275590551185;
                spw *= 3.7795275590551185;
                sph *= 3.7795275590551185;
            }

            // A button without a Tag adds a plain placeholder; any Tag adds a text placeholder.
            if (((Control)sender).Tag == null)
            {
                AddSegnaPosto(new Point(spx, spy), spw, sph, spa);
            } else
            {
                AddSegnaPostoTesto(new Point(spx, spy), spw, sph, spa);
            }
        }

        /// <summary>
        /// Before serializing, guide lines, selection borders and grids are removed from both the
        /// preview canvas and PManager's canvas, so only the placeholders are saved. Each list of
        /// items to remove is built first and removed afterwards, because a Children collection
        /// cannot change while it is enumerated.
        /// </summary>
        private void SaveSPCommandExecuted(object sender, RoutedEventArgs e)
        {
            string sPath = System.IO.Path.Combine(HaltoPath.LayoutPath, "Personale");
            List<UIElement> lstTemp = new List<UIElement>();
            foreach (UIElement item in ((Canvas)brdCanvas.Child).Children)
            {
                if (item is System.Windows.Shapes.Line)
                {
                    lstTemp.Add(item);
                }
                else if (item is BRDSelect)
                {
                    lstTemp.Add(item);
                }
                else if (item is griglia)
                {
                    lstTemp.Add(item);
                }
            }
            foreach (UIElement item in lstTemp)
            {
                ((Canvas)brdCanvas.Child).Children.Remove(item);
            }
            lstTemp.Clear();
            foreach (UIElement item in PManager.CVSParent.Children)
            {
                if (item is System.Windows.Shapes.Line)
                {
                    lstTemp.Add(item);
                }else if (item is BRDSelect)
                {
                    lstTemp.Add(item);
                }else if (item is griglia)
                {
                    lstTemp.Add(item);
                }
            }
            foreach (UIElement item in lstTemp)
            {
                PManager.CVSParent.Children.Remove(item);
            }

            string strBrd = System.Windows.Markup.XamlWriter.Save(brdCanvas.Child);

            if (!System.IO.Directory.Exists(sPath))
            {
                System.IO.Directory.CreateDirectory(sPath);
            }
            // The default number is the file count plus one. With three files already in the
            // folder, the default name is Personale_0004.xml.
            int Idx = System.IO.Directory.GetFiles(sPath).Length + 1;
            if(Idx < 1) { return; }

            // A name typed by the user is used as given. If that file already exists, the loop
            // falls back to the numbered default names and keeps raising Idx until it finds a free
            // one.
            string pthFile = System.IO.Path.Combine(sPath,(spNml.Text ==""? "Personale_" + Idx.ToString().PadLeft(4, '0') : spNml.Text) + ".xml");
            while (System.IO.File.Exists(pthFile))
            {
                Idx++;
                pthFile = System.IO.Path.Combine(sPath, "Personale_" + Idx.ToString().PadLeft(4, '0') + ".xml");
            }

            XmlWriterSettings SettingsXML = new XmlWriterSettings();
            SettingsXML.Indent = true;
            SettingsXML.IndentChars = "  ";
            SettingsXML.NewLineChars = Environment.NewLine;
            SettingsXML.NewLineHandling = NewLineHandling.Replace;
            XmlWriter xw = XmlWriter.Create(System.IO.Path.Combine(HaltoPath.LayoutPath, pthFile), SettingsXML);

            xw.WriteStartDocument();

            xw.WriteStartElement("UsrLayout");
            xw.WriteAttributeString("Versione", "1,2");

                xw.WriteStartElement("Proprieta");
                // Numbers are written with a decimal comma. For example, a 21 by 29.7 surface
                // gives a ratio of 0.707, which rounds to 0.71 and is written as "0,71".
                xw.WriteElementString("RapportoLy", Math.Round(Libro.Pagine[PageIndex].Modello.SuperficieCM.Width / Libro.Pagine[PageIndex].Modello.SuperficieCM.Height, 2).ToString().Replace(".", ","));
                string sTipo = "Pagina";
                if (Libro.Pagine[PageIndex].Tipo == BaseType.copertina) sTipo = "Copertina";
                xw.WriteElementString("TipoLy", sTipo);

                if (Libro.Pagine[PageIndex].Tipo == BaseType.copertina)
                {
                    // Cover layouts also store the spine width and the ratio of surface width to
                    // sheet width, both rounded to two places.
                    xw.WriteElementString("DorsoCop", Math.Round(Libro.Pagine[PageIndex].Modello.DorsoWidth, 2).ToString().Replace(".", ","));
                    xw.WriteElementString("Risvolto", Math.Round(Libro.Pagine[PageIndex].Modello.SuperficieCM.Width / Libro.Pagine[PageIndex].Modello.FoglioCM.Width, 2).ToString().Replace(".", ","));
                }
                xw.WriteEndElement();

                xw.WriteStartElement("Struttura");

                    xw.WriteStartElement("Elemento");
                    xw.WriteAttributeString("Tipo", "Xaml");
                    // Unlike RapportoLy, this ratio and the width are written unrounded. The
                    // element's position and rotation are fixed at zero.
                    xw.WriteElementString("Rapporto", (Libro.Pagine[PageIndex].Modello.SuperficieCM.Width / Libro.Pagine[PageIndex].Modello.SuperficieCM.Height).ToString().Replace(".", ","));
                    xw.WriteElementString("X", "0");
                    xw.WriteElementString("Y", "0");
                    xw.WriteElementString("Width", Libro.Pagine[PageIndex].Modello.SuperficieCM.Width.ToString().Replace(".", ","));
                    xw.WriteElementString("Rotate", "0");
                    xw.WriteElementString("IsUnderBack", "0");
                    
                    // The serialized canvas XAML is written as the text of the element, and
                    // XmlWriter escapes it.
                    xw.WriteElementString("XAML", strBrd);
                    xw.WriteEndElement();

                xw.WriteEndElement();

            xw.WriteEndElement();


            xw.WriteEndDocument();
            xw.Close();
            NonTornareTabPrincipale = true;
            MessageBox.Show("Il tuo layout è stato salvato con successo");
        }

        private void ResetSPCommandExecuted(object sender, RoutedEventArgs e)
        {
            // Removes every child of PManager's canvas, placeholders and guides alike.
            PManager.CVSParent.Children.Clear();
        }

        private void ListBox_TargetUpdated(object sender, DataTransferEventArgs e)
        {

        }

        private void ChiudiAnteprimaTshirtCommandExecuted(object sender, RoutedEventArgs e)
        {
            bAnteprimaTShirt.Visibility = Visibility.Hidden;
            if (PManager != null)
            {
                if(PManager != null && PManager.Modified)
                {
                    // Only a changed project resets LastIDFinalize to -1. The composer view is
                    // then switched back on.
                    PManager.LastIDFinalize = -1;
                }
            }
            BCompoaser.IsChecked = true;
        }

        private void BAnteprimaTShirt_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            
        }
    }
}
