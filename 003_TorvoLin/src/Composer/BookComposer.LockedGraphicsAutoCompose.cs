/*
 * Manages the composer's context menu, effects bar, locked graphics, backgrounds, page info,
 * calendar options and photo autocomposition. Picking a locked graphic shows its mask image in
 * maskCopertina, either from disk or through PhotoLoader. CaricaAutocomposizioneInfo then stores
 * the options in the shared autocomposizioneToken and loads the graphic's layout file, downloading
 * it first if it is missing. The same token holds the queue of page indices that
 * ComponiTutteLePagine and ComponiTutteLePagineAutomatico build: each takes the first index,
 * starts that page and leaves the rest in the token. AddElementiPerSegnapostiVuoti fills empty
 * placeholders with unused photos from the photo list and reports how many are still empty.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CommonData;
using FolderBrowser;
using ImageUtility;
using CalroBex;
using CalroBex.LibriElement;
using IxtaVo;
using CalroBex.StoreElement;
using TorvoLin.ViewModel;
using TorvoLin.MyUserControl;

namespace TorvoLin.Composer
{
    /// <summary>
    /// Interaction logic for BookComposer.xaml
    /// </summary>
    public partial class BookComposer
    {
        #region Handlers delle routed events

        /// <summary>
        /// When the menu's DataContext is a PhotoBrowser with IsMultiFoto set, the item whose
        /// header text is "Usa come sfondo" is collapsed and the loop stops at that first match.
        /// The last item of the menu is collapsed every time, whatever the DataContext is.
        /// </summary>
        private void OpnedContextMenuFoto(object sender, RoutedEventArgs e)
        {
            //Rimuovo se non usare come sfondo
            foreach (var item in ((ContextMenu)sender).Items)
            {
                if (((ContextMenu)sender).DataContext is PhotoBrowser)
                {
                    if (((PhotoBrowser)((ContextMenu)sender).DataContext).IsMultiFoto)
                    {
                        // The item is found by its header text, so changing that string in the
                        // menu breaks the hide.
                        if (((MenuItem)item).Header.ToString() == "Usa come sfondo")
                        {
                            ((MenuItem)item).Visibility = Visibility.Collapsed;
                            break;
                        }
                    }
                }
            }
            ((MenuItem)((ContextMenu)sender).Items[((ContextMenu)sender).Items.Count - 1]).Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Shows the effects tool, hides the button that opened it and sizes the tool through
        /// ResizeFxAppTool with 210.
        /// </summary>
        private void pbarraeffetti_click(object sender, RoutedEventArgs e)
        {
            FXAPPTool.Visibility = Visibility.Visible;
            btnBarraEffetti.Visibility = Visibility.Collapsed;
            ResizeFxAppTool(210);
        }

        #endregion

        #region Gestione fotolocker

        private void btnOpenGFLock_Click(object sender, RoutedEventArgs e)
        {
        }

        void LBGF_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The graphic is loaded only while no override cursor is set, and LoadGraficaBloccata
            // sets the Wait cursor, so a selection change made while that cursor is still set is
            // ignored. Passing true keeps the photos already on the page.
            if (e.AddedItems.Count > 0 && e.AddedItems[0] is GraficaWithImage)
            {
                if (System.Windows.Input.Mouse.OverrideCursor == null)
                    this.LoadGraficaBloccata((GraficaWithImage)e.AddedItems[0], true);
            }
        }

        /// <summary>
        /// Resets the layout, shows the graphic's mask in maskCopertina and then starts
        /// autocomposition with placeholder loading on. Autocomposition gets eliminafoto as
        /// !mantienifoto, so the default call clears photos and the list selection keeps them. The
        /// Wait cursor set here is not cleared in this method.
        /// </summary>
        private void LoadGraficaBloccata(GraficaWithImage graficaWithImage, bool mantienifoto = false)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            PManager.ResetLayOut(false, mantienifoto);
            // Holding left Ctrl shows the graphic's ID in a message box, and loading then goes on
            // as usual.
            if (System.Windows.Input.Keyboard.IsKeyDown(Key.LeftCtrl))
            {
                //Debug
                var idgrafica = graficaWithImage.IDGrafica;
                MessageBox.Show(idgrafica.ToString());
            }
            FileDownloadInfo fdi = new FileDownloadInfo();
            // The mask path is the directory for the graphic's file type joined with its file
            // name.
            fdi.NomeFile = Path.Combine(FileTypeInfo.GetDirectory(graficaWithImage.GraficaInfo.TipoFile), graficaWithImage.GraficaInfo.NomeFile);
            fdi.TipoFile = SyncFileType.GraficheElement;
            // A missing file is handed to PhotoLoader.Loader.SetSource with the download info, and
            // fileMaskCopertina records the path it is expected at. An existing file is read at
            // once through ImageFromString.
            if (!File.Exists(fdi.NomeFile))
            {
                fdi.TipoFile = SyncFileType.GraficheElement;
                this.fileMaskCopertina = fdi.NomeFile;
                lock (this)
                {
                    PhotoLoader.Loader.SetSource(this.maskCopertina, fdi);
                }
            }
            else
            { this.maskCopertina.Source = ImageUtility.ImageManipulation.ImageFromString(fdi.NomeFile); }
            // Forces a new measure and arrange pass after the mask's Source has changed.
            this.maskCopertina.InvalidateMeasure();
            this.maskCopertina.InvalidateArrange();
            this.maskCopertina.Visibility = System.Windows.Visibility.Visible;
            lock (this)
            {
                this.CaricaAutocomposizioneInfo(graficaWithImage, true,"",!mantienifoto);
            }
        }

        /// <summary>
        /// Loads the mask the same way as LoadGraficaBloccata but does not reset the layout or
        /// start autocomposition, and returns the graphic's IDGrafica to the caller.
        /// </summary>
        private int LoadGraficaDesign(GraficaWithImage graficaWithImage, bool mantienifoto = true)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            if (System.Windows.Input.Keyboard.IsKeyDown(Key.LeftCtrl))
            {
                //Debug
                var idgrafica = graficaWithImage.IDGrafica;
                MessageBox.Show(idgrafica.ToString());
            }
            FileDownloadInfo fdi = new FileDownloadInfo();
            fdi.NomeFile = Path.Combine(FileTypeInfo.GetDirectory(graficaWithImage.GraficaInfo.TipoFile), graficaWithImage.GraficaInfo.NomeFile);
            fdi.TipoFile = SyncFileType.GraficheElement;
            if (!File.Exists(fdi.NomeFile))
            {
                fdi.TipoFile = SyncFileType.GraficheElement;
                this.fileMaskCopertina = fdi.NomeFile;
                lock (this)
                {
                    PhotoLoader.Loader.SetSource(this.maskCopertina, fdi);
                }
            }
            else
            { this.maskCopertina.Source = ImageUtility.ImageManipulation.ImageFromString(fdi.NomeFile); }
            this.maskCopertina.InvalidateMeasure();
            this.maskCopertina.InvalidateArrange();
            this.maskCopertina.Visibility = System.Windows.Visibility.Visible;
            return graficaWithImage.IDGrafica;
        }

        #region Autocomposizione fotolocker

        /// <summary>
        /// Reperisce informazioni di autocomposizione per la grafica
        /// </summary>
        private void CaricaAutocomposizioneInfo(GraficaWithImage graficaWithImage, bool LoadFotoInSegnaposto = false, string DragPath = "" ,bool eliminafoto = true)
        {
            // Appends a trace line with the current page index to xmalTextBox, which collects
            // messages from the autocomposition steps.
            this.xmalTextBox.Text += "CaricaAutocomposizioneInfoo " + this.PageIndex.ToString() + "\n";
            // Photos are added when either cbFotoInsLock or cbTemiAuto is checked.
            autocomposizioneToken.AddFoto = this.cbFotoInsLock.IsChecked.Value || this.cbTemiAuto.IsChecked.Value;
            autocomposizioneToken.DragPathFoto = DragPath;
            autocomposizioneToken.LoadFotoInSegnaposto = LoadFotoInSegnaposto;
            // All token fields are set before any download starts, because the synchronous branch
            // below reads AddFoto and DragPathFoto back from the token.
            autocomposizioneToken.CurrentGraficaWithImage = graficaWithImage;

            string NameAutoFile = "";
            // With no graphic or no LayoutInfo the name stays empty, so the layout is neither
            // reset nor loaded.
            if (autocomposizioneToken.CurrentGraficaWithImage != null && autocomposizioneToken.CurrentGraficaWithImage.LayoutInfo != null)
            {
                // Path.Combine with a single argument returns just the directory; the file name is
                // added on the next line.
                NameAutoFile = Path.Combine(FileTypeInfo.GetDirectory(autocomposizioneToken.CurrentGraficaWithImage.LayoutInfo.TipoFile));
                NameAutoFile = Path.Combine(NameAutoFile, autocomposizioneToken.CurrentGraficaWithImage.LayoutInfo.NomeFile);
            }
            if (NameAutoFile != "")
            {
                // Clears the layout with both flags false before the new layout is loaded or
                // downloaded.
                this.PManager.ResetLayOut(false, false);
                // A layout not on disk is downloaded, and composition continues in
                // Download_DownloadComplete. A handler is added for each download and removes
                // itself when that file completes; completions for other files are ignored.
                if (!File.Exists(NameAutoFile))
                {
                    this.xmalTextBox.Text += "File non esiste fai dowload layout " + this.PageIndex.ToString() + "\n";
                    try
                    {
                        App.ScaricaFile(new FileDownloadInfo()
                        {
                            NomeFile = autocomposizioneToken.CurrentGraficaWithImage.LayoutInfo.NomeFile,
                            IDFile = autocomposizioneToken.CurrentGraficaWithImage.LayoutInfo.IDFile,
                            TipoFile = autocomposizioneToken.CurrentGraficaWithImage.LayoutInfo.TipoFile
                        }, NameAutoFile, Download_DownloadComplete);
                    }
                    catch (Exception ex)
                    {
                        // A failure while starting the download is only traced, and the method
                        // then returns with the layout already reset.
                        Trace.TraceError("Errore download listino: " + ex.Message);
                        Trace.WriteLine(ex);
                    }

                }
                else
                { caricalayoutsync(NameAutoFile,autocomposizioneToken.AddFoto, autocomposizioneToken.DragPathFoto, eliminafoto); }
            }
        }
        #endregion
        #endregion

        #region Gestione sfondi
        /// <summary>
        /// Applies the selected graphic as the page background with scale-to-fill. The single
        /// dictionary entry under "py:GraficheImage" holds a string made of the ID,
        /// NodoManager.Separatore and the full path, followed by the graphic object itself. For
        /// example, ID 42 with file dir\a.png gives "42", the separator and then dir\a.png.
        /// </summary>
        private void LBSL_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //serve per non far uscire all'inizione i 2 eventi che si attivano con la selezione per default
            if (!this.IsLoaded) return;

            if (e.AddedItems.Count > 0 && e.AddedItems[0] is GraficaWithImage)
            {
                GraficaWithImage gObj = (GraficaWithImage)e.AddedItems[0];
                if (gObj == null)
                    return;

                Dictionary<string, List<object>> pair = new Dictionary<string, List<object>>();
                pair.Add("py:GraficheImage", new List<object>() 
                { 
                    gObj.IDGrafica + NodoManager.Separatore + Path.Combine((FileTypeInfo.GetDirectory(gObj.GraficaInfo.TipoFile)), gObj.GraficaInfo.NomeFile), gObj
                });


                this.RSfondo.Layout = CommonData.GraficheLayout.ScaleToFill;
                this.ApplicaSfondo(pair);
           }
        }
        #endregion

        #region Istruzioni in comune alla Rubrica

        /// <summary>
        /// Shows the page kind and four sizes, first in cm and then in pixels at the model's DPI.
        /// Pixel values are cm * dpi / 2.54, rounded: for example, a 20 cm width at 300 dpi gives
        /// 2362.2, shown as 2362.
        /// </summary>
        private void PageProperty_Click(object sender, RoutedEventArgs e)
        {
            PageBase p = Libro.Pagine[this.PageIndex];
            // FaceOff is tested before Copertina, and any other page is labelled "Pagina".
            string delpage = (p is FaceOff ? "Faceoff/Prima dedica" : (p is Copertina ? "Copertina" : "Pagina"));
            string info = delpage + "\n\nMisure in cm   ";

            info += "\nCon margini e incertezza :  " + Math.Round(p.Modello.SuperficieCM.Width, 1) + " x " + Math.Round(p.Modello.SuperficieCM.Height, 1);
            info += "\nSenza margini con incertezza :  " + Math.Round(p.Modello.FoglioCM.Width, 1) + " x " + Math.Round(p.Modello.FoglioCM.Height, 1);
            // 3 / 10.0 is evaluated first, so the green area is the sheet minus 0.3 cm in each
            // dimension: a 20.0 cm sheet shows 19.7.
            info += "\nArea verde:  " + Math.Round(p.Modello.FoglioCM.Width - 3 / 10.0, 1) + " x " + Math.Round(p.Modello.FoglioCM.Height - 3 / 10.0, 1);
            // For each dimension on its own, the red area is the sheet plus 0.2 cm when the
            // surface is larger than the sheet, otherwise the sheet size alone. For example, a
            // surface of 20.6 and a sheet of 20.0 give 20.2.
            info += "\nArea rossa:  " + Math.Round((p.Modello.SuperficieCM.Width > p.Modello.FoglioCM.Width) ? (p.Modello.FoglioCM.Width + (2 / 10.0)) : p.Modello.FoglioCM.Width, 1)
                          + " x " + Math.Round((p.Modello.SuperficieCM.Height > p.Modello.FoglioCM.Height) ? (p.Modello.FoglioCM.Height + (2 / 10.0)) : p.Modello.FoglioCM.Height, 1);

            
            double dpi = p.Modello.DPI;
            // A model DPI of 0 falls back to 300, so the pixel sizes are not all zero.
            if (dpi == 0)
                dpi = 300;

            info += "\n\n---------------------------------------   ";
            info += "\n\nDPI di produzione:  " + dpi;

            info += "\n\n---------------------------------------   ";
            info += "\n\nMisure in px   ";
            info += "\nCon margini e incertezza :  " + Math.Round(p.Modello.SuperficieCM.Width * dpi / 2.54, 0) + " x " + Math.Round(p.Modello.SuperficieCM.Height * dpi / 2.54, 0);
            info += "\nSenza margini con incertezza :  " + Math.Round(p.Modello.FoglioCM.Width * dpi / 2.54, 0) + " x " + Math.Round(p.Modello.FoglioCM.Height * dpi / 2.54, 0);
            // Example: a 19.7 cm green width at 300 dpi gives 19.7 * 300 / 2.54 = 2326.8, shown as
            // 2327.
            info += "\nArea verde:  " + Math.Round((p.Modello.FoglioCM.Width - 3 / 10.0) * dpi / 2.54, 0) + " x " + Math.Round((p.Modello.FoglioCM.Height - 3 / 10.0) * dpi / 2.54, 0);
            info += "\nArea rossa:  " + Math.Round(((p.Modello.SuperficieCM.Width > p.Modello.FoglioCM.Width) ? (p.Modello.FoglioCM.Width + (2 / 10.0)) : p.Modello.FoglioCM.Width) * dpi / 2.54, 0)
                          + " x " + Math.Round(((p.Modello.SuperficieCM.Height > p.Modello.FoglioCM.Height) ? (p.Modello.FoglioCM.Height + (2 / 10.0)) : p.Modello.FoglioCM.Height) * dpi / 2.54, 0);

            MessageBox.Show(info);

        }

        private void AutoOnePageAdatta_Click(object sender, RoutedEventArgs e)
        {
            // The clicked element's Tag text is the option passed on to OnePhotoOnPage.
            OnePhotoOnPage(((FrameworkElement)sender).Tag.ToString());
        }

        private void ReplaceNextXamlText_Click(object sender, RoutedEventArgs e)
        {
            // Replaces the source text with the destination text in the XAML box, saves it to page
            // idxmalTextBox, then loads the next page's XAML. A non-numeric index throws; on the
            // last page the index stays and that page's XAML is loaded again.
            int pgindex = Convert.ToInt32(this.idxmalTextBox.Text);
            // String.Replace swaps every occurrence and is case-sensitive; an empty source text
            // throws ArgumentException.
            this.xmalTextBox.Text = this.xmalTextBox.Text.Replace(this.xmalTextBoxSource.Text, this.xmalTextBoxDest.Text);
            Libro.Pagine[pgindex].XAML = this.xmalTextBox.Text;
            if (pgindex + 1 < Libro.Pagine.Count)
                pgindex = pgindex + 1;
            this.idxmalTextBox.Text = pgindex.ToString();
            this.xmalTextBox.Text = Libro.Pagine[Convert.ToInt32(this.idxmalTextBox.Text)].XAML;
        }

        private void SettaMisureModello_Click(object sender, RoutedEventArgs e)
        {
            // Both indices are parsed from text boxes, and non-numeric or empty text throws
            // FormatException. The page at idxmalTextBox gets the Modello of the page at
            // idfromxmalTextBox.
            Libro.Pagine[Convert.ToInt32(this.idxmalTextBox.Text)].Modello = Libro.Pagine[Convert.ToInt32(this.idfromxmalTextBox.Text)].Modello;

        }
        #endregion

        #region Datarici

        /// <summary>
        /// Removes the calendar elements through the page manager, then marks it modified and sets
        /// LastIDFinalize to -100.
        /// </summary>
        private void DelCal_Click(object sender, RoutedEventArgs e)
        {
            if (this.PManager != null)
            {
                this.PManager.EliminaDatari();
            }
            this.PManager.Modified = true;
            this.PManager.LastIDFinalize = -100;
        }

        /// <summary>
        /// Index 0 restores the format's own CalendarioHV value and selects the first calendar
        /// type. Any index n greater than 0 forces calendarioHV to true and selects type n - 1, so
        /// index 2 selects type 1. The preview is refreshed only when DatarioExample is loaded.
        /// </summary>
        private void comboTipoCalendar_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //serve per non far uscire all'inizione i 2 eventi che si attivano con la selezione per default
            if (!this.IsLoaded) return;
            //Con i formati cosi smanettati mi viene tutto falso
            if (this.FormatoCorrente == 0) return;
            // The format is looked up from FormatoCorrente through SilverFormatiFallBack and the
            // order's Info.Index; its value is read only in the index 0 branch.
            var item = App.storeViewModel.GetFormato(SilverFormatiFallBack.GetIDFormato(this.FormatoCorrente), OrdineLibro.Info.Index);
            if (comboTipoCalendar.SelectedIndex > 0)
            {
                this.calendarioHV = true;
                this.TipoCalendario.SelectedIndex = comboTipoCalendar.SelectedIndex - 1;
            }
            else
            {
                calendarioHV = item.ItemInfo.CalendarioHV;
                this.TipoCalendario.SelectedIndex = 0;
            }

            if (this.DatarioExample != null && this.DatarioExample.IsLoaded)
            {
                this.AggiornaSimulaPageCalendar();
            }
        }
        #endregion

        #region Autocomposizione fotolocker

        private void cbFotoInsLock_Checked(object sender, RoutedEventArgs e)
        {
            // Checking the box starts the photo-lock autocomposition.
            OpenAutoComposizioneFotoLock();
        }

        /// <summary>
        /// Fills empty placeholders with unused photos. If some are still empty the user is asked
        /// to add photos: on Yes the add dialog opens, and the fill runs again only if the list
        /// grew; on No the help panel and progress bars are reset. Afterwards, when
        /// LoadFotoInSegnaposto is set, the images are loaded into placeholders and photos without
        /// a placeholder are removed.
        /// </summary>
        private void LoadFotoGraficheBloccate()
        {
            // The count is taken before the dialog so that growth can be detected: for example, 10
            // photos before and 13 after runs the fill again.
            int numoriginephoto = ((FotosVM)this.Fotos.DataContext).Fotos.Count;
            int countexceedfotosegna = this.AddElementiPerSegnapostiVuoti();
            if (countexceedfotosegna > 0)
            {
                if (MessageBox.Show("Hai messo la spunta ad \"Inserisci le foto in automatico\"" + Environment.NewLine +
                    "Hai già usato tutte le foto della tua lista." + Environment.NewLine +
                    "Vuoi aggiungere altre foto adesso?", "Aggiungi foto", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    this.OpenAddFoto();
                    if (numoriginephoto < ((FotosVM)this.Fotos.DataContext).Fotos.Count)
                        this.AddElementiPerSegnapostiVuoti();
                    else
                        MessageBox.Show("Non hai aggiunto nuove foto");
                }
                else
                {
                    this.ResetHelpFotoLock();
                }
            }
            if (autocomposizioneToken.LoadFotoInSegnaposto)
            {
                this.PManager.LoadImgToSegnaposto(false);
                this.PManager.EliminaFotoSenzaSegnaposto();
            }

        }

        /// <summary>
        /// The help panel steps run only while brdFotoLockHelp is visible: the panel is hidden, the
        /// box is unchecked, BCompoaser becomes !passainanteprima, placeholder loading is turned
        /// off and photos without a placeholder are removed. Both progress bars are hidden and set
        /// to 0 on every call.
        /// </summary>
        private void ResetHelpFotoLock(bool passainanteprima= true)
        {
            if (this.brdFotoLockHelp.Visibility == System.Windows.Visibility.Visible)
            {
                this.brdFotoLockHelp.Visibility = System.Windows.Visibility.Collapsed;
                this.cbFotoInsLock.IsChecked = false;
                this.BCompoaser.IsChecked = !passainanteprima;
                autocomposizioneToken.LoadFotoInSegnaposto = false;
                this.PManager.EliminaFotoSenzaSegnaposto();
            }
            this.pbProgress.Visualizza(System.Windows.Visibility.Collapsed);
            this.pbProgress.Value = 0;

            this.pbProgressExt.Visualizza(System.Windows.Visibility.Collapsed);
            this.pbProgressExt.Value = 0;
        }

        /// <summary>
        /// Walks the photos with Used == 0 in list order, adds each one at (-100, -100) and marks
        /// it with SetUsed(1, ...), stopping when no empty placeholder is left. It returns the
        /// number still empty: for example, 3 empty placeholders and 2 unused photos return 1. With
        /// no empty placeholders it returns at once and leaves the photos untouched.
        /// </summary>
        private int AddElementiPerSegnapostiVuoti()
        {
            int numsegnapostoVuoti = this.PManager.ContaSegnapostoVuoti();
            if (numsegnapostoVuoti > 0)
            {
                //Se la pagina è senza foto devo prendere tutte la foto libere altrimenti
                //devo metterne solo tante quante il numero di segnaposto da fill.
                // Quindi ripasso prima dalla pagina e cerco le foto usate e aggiungo il path usato sulla tabella
                //resitutiva poi passo alla tabella restituiva e tolgo dal path usato tutti quelli eventuali usati.
                foreach (var phb in ((FotosVM)this.Fotos.DataContext).Fotos.Where(x => x.Used == 0))
                {
                    this.PManager.AggiungiElemento(phb.FullPath, new Point(-100, -100), GarbeRel.ZentazoElementType.PhotoElement, phb.KeyFile);
                    phb.SetUsed(1, this.Libro.NascondiFotoUsate);
                    numsegnapostoVuoti--;
                    if (numsegnapostoVuoti <= 0)
                        break;
                }
            }
            return numsegnapostoVuoti;
        }

        /// <summary>
        /// Hides the help panel and composes only the current page through SetPageFotoLock with a
        /// reset.
        /// </summary>
        private void inssinglepage_Click(object sender, RoutedEventArgs e)
        {
            this.brdFotoLockHelp.Visibility = System.Windows.Visibility.Collapsed;
            this.SetPageFotoLock(true);
        }

        private void insallpage_Click(object sender, RoutedEventArgs e)
        {
            this.ComponiTutteLePagine();
        }

        /// <summary>
        /// Builds the token's page queue from the current page to the end, takes the first index
        /// out and starts it through SetPageFotoLock(true). If that index is not the current page,
        /// its thumbnail is selected first. Example: on page 2, if page 2 has photos, page 3 has
        /// IDGraficaBRIVOBEXTop 0 and page 4 does not, the queue is [3]; page 3's thumbnail is
        /// selected and the queue is left empty.
        /// </summary>
        public void ComponiTutteLePagine()
        {
            var spSyncManager = new TorvoLin.Manager.SyncManager();
 
            this.pbProgress.Value = 0;
            autocomposizioneToken.MainDispatcherOperation.Clear();
            autocomposizioneToken.PageAutocomposizione.Clear();
            // Only the current page and the pages after it are queued. The current page counts
            // only when it has no photos; a later page counts only when IDGraficaBRIVOBEXTop is 0.
            for (int i = this.PageIndex; i < this.Libro.Pagine.Count; i++)
            {
                //Aggiungo le pagine da calcolare per la autocomposizione totale
                if (i == this.PageIndex)
                {
                    //1).Non conto se in questa pagina ci sono foto.
                    if (this.PManager.CountFoto(false).Count == 0)
                        autocomposizioneToken.PageAutocomposizione.Add(i); 
                }
                else
                {
                    //2).Non conto le pagine se hanno un grafica di sfondo.
                    if (this.Libro.Pagine[i].IDGraficaBRIVOBEXTop == 0)
                        autocomposizioneToken.PageAutocomposizione.Add(i); 
                }
            }

            //Potrebbe anche non essercene nessuna la prima pagina ha foto e le 2 condizioni successive sono escluse
            if (autocomposizioneToken.PageAutocomposizione.Count > 0)
            {
                // Maximum is set before the first index is removed, so it counts the page being
                // composed now.
                pbProgress.Maximum = autocomposizioneToken.PageAutocomposizione.Count;
                int del = autocomposizioneToken.PageAutocomposizione[0];

                //la pagina corrente devo componerla io.
                autocomposizioneToken.PageAutocomposizione.RemoveAt(0);

                if (del != this.PageIndex)
                //in questo caso pagina corrente del è diverso dalla pagina da caricare
                {
                    this.Miniature.SelezionaMiniatura(del);
                }

                //Esegue la pagina corrente con reset della pagina
                this.SetPageFotoLock(true);
            }
        }

        /// <summary>
        /// Switches composition to Automatica, shows the external progress bar, clears both token
        /// lists and goes to the start of the book. With EraseAll, every unlocked page that is not
        /// a FaceOff is emptied and gets a blank thumbnail, page 0 is also reset, and every photo
        /// is marked unused. The effect checkboxes are then set from SmartComposerOption and copied
        /// to lyModel. Every unlocked page is queued and the first one is started.
        /// </summary>
        public void ComponiTutteLePagineAutomatico(ComposerViewModel model)
        {
            this.xmalTextBox.Text = "Start Autocomposizione\n";
            var spSyncManager = new TorvoLin.Manager.SyncManager();
            this.PManager.InfoTipoComposizione.TipoComposizione = GarbeRel.TipiComposizione.Automatica;
            this.pbProgressExt.Value = 0;
            this.pbProgressExt.Padre = this.brdProgress;
            this.pbProgressExt.Visualizza(System.Windows.Visibility.Visible);
            autocomposizioneToken.MainDispatcherOperation.Clear();
            autocomposizioneToken.PageAutocomposizione.Clear();
            this.GoToPage(PageDirection.TuttoDietro);

            if (model.OpzioneComposer == ComposerViewModel.OpzioniComposer.EraseAll)
            {
                if (this.BCompoaser.IsChecked.Value)
                    this.BCompoaser.IsChecked = false;

                //Svuoto le pagine non bloccate
                for (int i = 0; i < this.Libro.Pagine.Count; i++)
                {
                    if (!PaginaLockata(i))
                    {
                        if (this.Libro.Pagine[i].Tipo != BaseType.FaceOff)
                        {
                            this.Libro.Pagine[i].XAML = this.XamlCanvasVuoto;
                            var miniatura = this.Miniature.GetMiniatura(i);
                            // The thumbnail size is the surface in cm * DPIBase / 2.54; for
                            // example, 30 cm at a DPIBase of 96 gives about 1133.9.
                            this.Miniature.SetMiniatura(i, new Canvas() { Background = Brushes.White }, miniatura.TipoMiniatura,
                                CommonData.Utility.SizeSafe(this.Libro.Pagine[i].Modello.SuperficieCM.Width * this.DPIBase / 2.54, this.Libro.Pagine[i].Modello.SuperficieCM.Height * this.DPIBase / 2.54),
                                this.Libro.Pagine[i].DesMese, this.GetModeDrawPage(i), null, null);
                        }
                    }
                }

                // Page 0 gets ResetPagina as well as an empty canvas unless it is a FaceOff or
                // is locked.
                if (this.Libro.Pagine[0].Tipo != BaseType.FaceOff && !PaginaLockata(0))
                    this.ResetPagina(this.Libro.Pagine[0], true);

                // Setting Used to 0 makes every photo in the list available again for the
                // placeholder fill.
                foreach (var phb in ((FotosVM)this.tabFoto.DataContext).Fotos)
                {
                    phb.Used = 0;
                }
            }

            // Each of the three options checks exactly one box and clears the other two; any other
            // option leaves the boxes as they are.
            if (model.SmartComposerOption == SmartComposerOptions.Bordo)
            {
                this.ly_bordo.IsChecked = true;
                this.ly_ombra.IsChecked = false;
                this.ly_bordoombra.IsChecked = false;
            }
            else if (model.SmartComposerOption == SmartComposerOptions.Ombra)
            {
                this.ly_ombra.IsChecked = true;
                this.ly_bordo.IsChecked = false;
                this.ly_bordoombra.IsChecked = false;
            }
            else if (model.SmartComposerOption == SmartComposerOptions.OmbraConBordo)
            {
                this.ly_bordoombra.IsChecked = true;
                this.ly_ombra.IsChecked = false;
                this.ly_bordo.IsChecked = false;
            }

            this.lyModel.BordoEffect = this.ly_bordo.IsChecked.Value;
            this.lyModel.OmbraEffect = this.ly_ombra.IsChecked.Value;
            this.lyModel.BordoOmbraEffect = this.ly_bordoombra.IsChecked.Value;
            // VuotoEffect is true only when none of the three boxes is checked.
            this.lyModel.VuotoEffect = !this.ly_bordo.IsChecked.Value && !this.ly_ombra.IsChecked.Value && !this.ly_bordoombra.IsChecked.Value;

            //Aggiungo tutte le pagine non bloccate
            for (int i = 0; i < this.Libro.Pagine.Count; i++)
            {
                if (!PaginaLockata(i))
                    autocomposizioneToken.PageAutocomposizione.Add(i);
            }

            // offsetfaceoff is reset here and goes up by 1 only when the first queued page is
            // skipped as a FaceOff.
            this.offsetfaceoff = 0;
            if (autocomposizioneToken.PageAutocomposizione.Count > 0)
            {
                // Maximum counts every queued page, a skipped FaceOff included. Example: pages 0
                // to 5 unlocked with page 0 a FaceOff gives a Maximum of 6, next = 1 and the queue
                // [2, 3, 4, 5].
                pbProgressExt.Maximum = autocomposizioneToken.PageAutocomposizione.Count;
                int next = autocomposizioneToken.PageAutocomposizione[0];
                autocomposizioneToken.PageAutocomposizione.RemoveAt(0);

                // Only the first queued index is tested for FaceOff.
                if (this.Libro.Pagine[next].Tipo == BaseType.FaceOff)
                {
                    // If the first unlocked page is a FaceOff it is skipped and the next one is
                    // taken. When no other page is left there is nothing to compose.
                    if (autocomposizioneToken.PageAutocomposizione.Count == 0)
                    {
                        this.pbProgressExt.Visualizza(System.Windows.Visibility.Collapsed);
                        return;
                    }
                    next = autocomposizioneToken.PageAutocomposizione[0];
                    autocomposizioneToken.PageAutocomposizione.RemoveAt(0);
                    this.offsetfaceoff++;
                }

                // When the page to compose is already current, SetPageAuto runs at once; otherwise
                // this method only selects that page's thumbnail.
                if (next == this.PageIndex)
                {
                    this.SetPageAuto(true);
                    return;
                }

                this.xmalTextBox.Text += "Next page " + next.ToString() + "\n";
                this.Miniature.SelezionaMiniatura(next);
            }
        }

    
        #endregion
    }
}
