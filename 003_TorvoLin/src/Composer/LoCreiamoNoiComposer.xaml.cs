/*
 * Runs a WPF order composer for a product that a designer lays out from the customer's photos, as
 * the title text tells the user. The user picks a theme, sets a page count and accessories, loads
 * photos and other files into a list they can reorder, and then turns that list into the active
 * order's files before handing off to the cart. State lives in the global App.ActiveOrdine and
 * App.storeViewModel and in the LoCreiamoNoiVM set as DataContext, whose Foto collection backs the
 * photo list. Showing the control runs UserControl_IsVisibleChanged, which prepares the order's
 * graphics info, rebuilds the labels, reloads saved files and picks the first step; after that,
 * pannelloAttivo tracks the step as the next and back buttons move through TipoPannello. Photos
 * are added in batches of 50 that reschedule themselves on the dispatcher, with inizio and fine as
 * a shared cursor, and AggiornaNumeroFoto recomputes the required photo count after each batch and
 * whenever the pages or theme change.
 */
using CommonData;
using EsploraFoto;

using TorvoLin.Converters;
using TorvoLin.Manager;
using TorvoLin.Store2.Services;
using TorvoLin.ViewModel;
using ImageUtility;
using Microsoft.Win32;
using CalroBex;
using CalroBex.LibriElement;
using CalroBex.StoreElement;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using SizeF = System.Drawing.SizeF;

namespace TorvoLin.Composer
{
    /// <summary>
    /// Interaction logic for LoCreiamoNoiComposer.xaml
    /// </summary>
    public partial class LoCreiamoNoiComposer : UserControl
    {
        /// <summary>
        /// True only while the list was rebuilt from files already stored on the order (set in
        /// UserControl_IsVisibleChanged). BChiudi_Click then closes without asking, and reset()
        /// clears the flag again.
        /// </summary>
        bool OrdineLoaded = false;
        //******* pockets
        PocketsManager PocketsManager = new PocketsManager();

        //******* caricamento foto
        int inizio = 0, fine = 0;
        /// <summary>
        /// Photo-type items from the last LoadFoto dialog. AddFoto reads them by index from inizio
        /// up to fine; after the photo pass it is refilled with the file-type items so the same
        /// loop can run a second time.
        /// </summary>
        List<FotoElement> FotoLoaded = new List<FotoElement>();
        /// <summary>
        /// File-type items held back until every photo batch has been added, then moved into
        /// FotoLoaded by AddFoto's final pass.
        /// </summary>
        List<FotoElement> FileLoaded = new List<FotoElement>();
        /// <summary>
        /// Thumbnail size built from the format's XProp/YProp aspect ratio against a 110 by 110
        /// box, set in OpenAddFoto and on reload; each new PhotoLCN copies its width and height.
        /// </summary>
        SizeF szFormato;

        //******* informazioni temi
        List<TemaInfo> Temi;

        //******* informazioni pannello
        public delegate void ClickHandler(object sender, RoutedEventArgs e);
        /// <summary>
        /// Raised after reset() when the user leaves without sending the order to the cart, either
        /// at once (Annulla_Click) or after confirming (BChiudi_Click).
        /// </summary>
        public event ClickHandler ChiudiClick;
        /// <summary>
        /// Raised by clickCarrello once the order's Files list has been rebuilt from the photo list
        /// and the control has been reset.
        /// </summary>
        public event ClickHandler CarrelloClick;
        /// <summary>
        /// Both are built once in the constructor: templateGrid holds a vertical StackPanel for the
        /// detail view and templateWrap holds a WrapPanel for the thumbnail view; SwitchToDetail
        /// and SwitchToThumb swap them on listPhoto.
        /// </summary>
        ItemsPanelTemplate templateGrid, templateWrap;
        /// <summary>
        /// The order of the members matters. BGoCarrello_Click and CloseInfo_Click move by adding
        /// or subtracting 1, and hideHelp uses the integer value as an index into stkHelp.Children,
        /// so MiniLibro is 0, Temi 1, Riepilogo 2, Thumb 3, Dettagli 4 and Carrello 5.
        /// </summary>
        private enum TipoPannello { MiniLibro, Temi, Riepilogo, Thumb, Dettagli, Carrello }
        /// <summary>
        /// Order files whose Ignora flag is false, read by AddFotoCarrello with the same
        /// inizio/fine cursor that AddFoto uses.
        /// </summary>
        List<H5FileInfo> FotoLoadedCarrello = new List<H5FileInfo>();
        TipoPannello pannelloAttivo = TipoPannello.Temi;

        //******* informazione prodotto
        ProductInfo formatoProdotto;
        /// <summary>
        /// Set to true only when the control is shown for an order that has no InfoGeneraliGraphics
        /// yet; it makes the first step themes or mini-book instead of the photo list.
        /// </summary>
        bool vuoto = false;

        /// <summary>
        /// Decides whether the mini-book step exists: GoToMinilibro falls back to themes without
        /// it, and GoToTemi hides the back button when it is false.
        /// </summary>
        bool esisteMinilibro = false;

        //******* drag&drop
        FrameworkElement elonDrag;

        //******* libro per il calcolo delle foto
        Libro libro;
        /// <summary>
        /// Builds the view model from the app price and discount, chooses between the fixed-price
        /// and discounted-price panels, hides the loading widgets, builds the two item panel
        /// templates and binds the theme and pocket panels. The real first step is chosen later,
        /// each time the control becomes visible.
        /// </summary>
        public LoCreiamoNoiComposer()
        {
            // Must run first so that named elements such as pzFisso, brdTemi and listPhoto exist
            // before they are used below.
            InitializeComponent();

            // Every other method casts DataContext to LoCreiamoNoiVM, so it must stay that type
            // for the life of the control.
            DataContext = new LoCreiamoNoiVM(App.PrezzoCreatoPerTe, App.ScontoCreatoPerTe);

            #region template listpage
            // Only a discount of exactly zero shows the fixed price; any other value, negative
            // included, shows the discount panel.
            if (App.ScontoCreatoPerTe == 0)
            {
                pzFisso.Visibility = System.Windows.Visibility.Visible;
                pzSconto.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                pzFisso.Visibility = System.Windows.Visibility.Collapsed;
                pzSconto.Visibility = System.Windows.Visibility.Visible;


            }
            // Both loading indicators stay hidden until AddFiles or a reload of saved files starts
            // a batch run.
            GLoad.Visibility = System.Windows.Visibility.Collapsed;
            BLoad.Visibility = System.Windows.Visibility.Collapsed;
            // The vertical StackPanel goes into templateGrid, the panel SwitchToDetail puts on
            // listPhoto, so the detail view shows one photo per row.
            FrameworkElementFactory fSP = new FrameworkElementFactory(typeof(StackPanel));
            fSP.SetValue(StackPanel.OrientationProperty, System.Windows.Controls.Orientation.Vertical);

            templateGrid = new ItemsPanelTemplate();
            templateGrid.VisualTree = fSP;

            // The WrapPanel goes into templateWrap, used by SwitchToThumb so thumbnails flow
            // across rows.
            FrameworkElementFactory fWP = new FrameworkElementFactory(typeof(WrapPanel));
            // brdTemi and grTema share the global store view model, so the theme list,
            // SelectedTema and the next/back theme buttons all work on the same object.
            brdTemi.DataContext = App.storeViewModel;
            grTema.DataContext = brdTemi.DataContext;
            templateWrap = new ItemsPanelTemplate();
            templateWrap.VisualTree = fWP;

            // The pocket panel binds to this control's own PocketsManager, which PocketLoad,
            // GenitoriLoad and the pocket buttons fill and edit.
            brdOpenPocket.DataContext = PocketsManager;
            #endregion


            #region template information pockets/genitori

            // Sets the thumbnail layout and puts pannelloAttivo on Thumb, replacing the Temi
            // default; UserControl_IsVisibleChanged sets the step again when the control is shown.
            SwitchToThumb();
            #endregion
        }

        //******* drag&drop
        private void listPhoto_DragOver(object sender, DragEventArgs e)
        {
            // Auto-scrolls while a photo is dragged over the list: a pointer within 20 px of the
            // top moves the offset up by 5 and within 20 px of the bottom moves it down by 5.
            // DragOver keeps firing while the pointer stays there, so holding near an edge keeps
            // scrolling; with a 400 px list, Y = 390 is past 380 and scrolls down.
            ListBox listBox = sender as ListBox;
            // FindChild searches the list's visual tree for a ScrollViewer matching the type
            // exactly.
            ScrollViewer _resultScrollViewer = (ScrollViewer)FindChild(listBox, typeof(ScrollViewer));
            var postion = e.GetPosition(listBox);
            if (postion.Y < 20) _resultScrollViewer.ScrollToVerticalOffset(_resultScrollViewer.VerticalOffset - 5d);
            if (postion.Y > listBox.RenderSize.Height - 20)
                _resultScrollViewer.ScrollToVerticalOffset(_resultScrollViewer.VerticalOffset + 5d);
        }
        /// <summary>
        /// Handles a drop on a photo item. The payload must be the single-key "fotos" dictionary
        /// built by Image_Click; the dragged photo is found by path and the target by the item's
        /// DataContext, then the list is either moved or swapped depending on rbNormale.
        /// </summary>
        private void FotoDrop(object sender, DragEventArgs e)
        {
            Dictionary<string, List<string>> sourceUri = null;
            try
            {
                // A payload of another kind either throws, which shows the message, or yields
                // null; in both cases sourceUri stays null and the next check ends the handler.
                sourceUri = (Dictionary<string, List<string>>)e.Data.GetData(typeof(Dictionary<string, List<string>>));
            }
            catch
            {
                MessageBox.Show("Invalid element");
            }
            if (sourceUri == null) return;
            if (sourceUri.Keys.Count == 0) return;
            // Only the first key is looked at; Image_Click always builds the dictionary with
            // "fotos" as its only key and the dragged path as its first value.
            if (sourceUri.Keys.ToList()[0] == "fotos")
            {
                var dataContext = (LoCreiamoNoiVM)DataContext;
                // Aggiorna i dati nel viewmodel
                var dropped = sourceUri["fotos"][0];
                // Ordina il binding con la precedenza
                var bindingDrop = (PhotoLCN)((FrameworkElement)sender).DataContext;
                // The dragged entry is matched by FullPath, so when the same file is in the list
                // twice, the first copy is the one moved.
                var bindingDraggd = dataContext.Foto.Where(x => x.FullPath == dropped).FirstOrDefault();
                if (bindingDrop == null) return;
                if (bindingDraggd == null) return;
                // Both positions are taken before anything is changed; the branches below depend
                // on these original indexes.
                int ndrop = dataContext.Foto.IndexOf(bindingDrop);
                int ndrag = dataContext.Foto.IndexOf(bindingDraggd);
                // Move mode removes the dragged item and inserts it at the target's old index.
                // With [A,B,C,D], dragging A onto C gives [B,C,A,D] (lands after C), while
                // dragging D onto B gives [A,D,B,C] (lands before B). Dropping an item on itself
                // leaves the list unchanged.
                if (rbNormale.IsChecked.Value)
                {
                    dataContext.Foto.RemoveAt(ndrag);
                    dataContext.Foto.Insert(ndrop, bindingDraggd);
                }
                else
                {
                    // Swap mode exchanges the Index values and then the positions. With [A,B,C,D],
                    // dragging A (2 → ndrag 0) onto C (ndrop 2): replacing slot 2 gives [A,B,A,D],
                    // then replacing slot 0 gives [C,B,A,D].
                    bindingDrop.Index = ndrag;
                    bindingDraggd.Index = ndrop;
                    dataContext.Foto.RemoveAt(ndrop);
                    dataContext.Foto.Insert(ndrop, bindingDraggd);
                    dataContext.Foto.RemoveAt(ndrag);
                    dataContext.Foto.Insert(ndrag, bindingDrop);
                }
                // Clears the shrink-and-fade highlight that Border_DragEnter put on the target, so
                // the reordered item is drawn normally.
                if (elonDrag != null)
                {
                    elonDrag.Opacity = 1;
                    ((Grid)((Border)elonDrag).Child).RenderTransform = new TranslateTransform(0, 0);
                    elonDrag = null;
                }

                // Marks the drop as handled so that parent elements do not process the same drop
                // again.
                e.Handled = true;

            }
        }

        #region Riepilogo

        /// <summary>
        /// Cancels without confirmation: resets the drag state and the loaded flag, then lets the
        /// host close the composer through ChiudiClick.
        /// </summary>
        private void Annulla_Click(object sender, RoutedEventArgs e)
        {
            reset();
            if (ChiudiClick != null)
                ChiudiClick(sender, e);
        }

        /// <summary>
        /// Asks for confirmation only when the list was not rebuilt from saved order files;
        /// answering No keeps the user in the composer.
        /// </summary>
        private void BChiudi_Click(object sender, RoutedEventArgs e)
        {
            if (!OrdineLoaded)
                if (System.Windows.MessageBox.Show("Il tuo ordine non sarà aggiunto al carrello continuare?", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;

            reset();
            if (ChiudiClick != null)
                ChiudiClick(sender, e);
        }
        /// <summary>
        /// Hides the brdChiedi prompt that GoToFoto fades in, then opens the photo picker.
        /// </summary>
        private void BAddFoto_Click(object sender, RoutedEventArgs e)
        {
            brdChiedi.Visibility = System.Windows.Visibility.Collapsed;
            OpenAddFoto();
        }
        /// <summary>
        /// Accepts files of any type and sends them through AddFiles, where the LoadFoto dialog
        /// sorts them into photos and files.
        /// </summary>
        private void BAddFile_Click(object sender, RoutedEventArgs e)
        {
            brdChiedi.Visibility = System.Windows.Visibility.Collapsed;
            OpenFileDialog d = new OpenFileDialog();
            d.Filter = "Tutti i files (*.*)|*.*";
            d.Multiselect = true;
            if (d.ShowDialog() == true)
            {
                List<string> ls = d.FileNames.ToList();

                AddFiles(ls);
            }
        }
        #endregion

        #region carica foto
        /// <summary>
        /// Opens the photo picker with the remaining room as its count. For example, a maximum of
        /// 40 with 35 photo items already in the list passes 5; documents are not counted.
        /// </summary>
        private void OpenAddFoto()
        {
            int numActualFoto=((LoCreiamoNoiVM)DataContext).Foto.Where(x => x.TipologiaFile == TipoFileFoto.Foto).ToList().Count;

            FotoModelProperty prop = FotoModelProperty.FotoModelPropertyFactory();
         
            prop.NumFotoCount = App.ActiveOrdine.InfoGeneraliGraphics.NumeroMaxFoto-numActualFoto;
            prop.LockNumFotoCount = true;
            
            // The picker runs before the format check, so when NodoFormato is missing, the
            // selection is dropped after the user has made it.
            List<string> files = EsploraFoto.MainExploraFoto.SelezionaFotoFromPC(App.h5Main, prop).ToList();
            if (App.ActiveOrdine.NodoFormato == null)
            {
                MessageBox.Show("Errori con il listino");
                return;
            }
            // Recomputes the thumbnail size from the format proportions before any new PhotoLCN is
            // created, since AddFoto copies szFormato into each one.
            szFormato = ImageGeometry.ScaleSizeF(new SizeF((float)(App.ActiveOrdine.NodoFormato.XProp / (double)App.ActiveOrdine.NodoFormato.YProp), 1f), 110, 110, true);
            if (files.Count > 0)
                AddFiles(files);
        }
        /// <summary>
        /// Loads the chosen paths through the modal LoadFoto dialog, splits the result into photos
        /// and files, caps the photo count at the maximum, then starts the batch loop on the
        /// dispatcher.
        /// </summary>
        private void AddFiles(List<string> ls)
        {
            var dataContext = (LoCreiamoNoiVM)DataContext;

            int fotoPresenti = dataContext.Foto.Where(x => x.TipologiaFile == TipoFileFoto.Foto).ToList().Count;
          

            LoadFoto l = new LoadFoto(ls, false);
            // GLoad stays hidden until the first batch is done; BLoad stays visible until
            // AddFoto's final pass hides it.
            GLoad.Visibility = System.Windows.Visibility.Collapsed;
            BLoad.Visibility = System.Windows.Visibility.Visible;
            l.ShowDialog();

            // TipologiaFile decides the split: photos are loaded first and capped, while files go
            // into FileLoaded for a second, uncapped run.
            FotoLoaded = l.FotoLoaded.Where(x => x.TipologiaFile == TipoFileFoto.Foto).ToList();
            FileLoaded = l.FotoLoaded.Where(x => x.TipologiaFile == TipoFileFoto.File).ToList();
            // Restarts the cursor over the whole new photo list; inizio is the next index and fine
            // the exclusive end.
            inizio = 0; fine = FotoLoaded.Count;
            // The cap compares against the photos already in the list, not documents. fine is then
            // cut to the room left for photos only. If fine comes out zero or negative, the loop
            // in AddFoto adds nothing and goes straight to the final pass.
            if (Convert.ToInt32(txtNumMaxFoto.Text) < fotoPresenti + fine)
            {
                // For example, with a maximum of 30, 28 photos present and 5 loaded, 30 < 33 so
                // fine becomes 2 and the message promises the first 2 photos.
                fine = Convert.ToInt32(txtNumMaxFoto.Text) - dataContext.Foto.Where(x => x.TipologiaFile == TipoFileFoto.Foto).ToList().Count;
                if (fine > 1)
                    MessageBox.Show("Attenzione il numero di foto da inserire è maggiore del massimo consentito inserirò solo le prime " + fine.ToString() + " foto");
                else
                    if (fine > 0)
                        MessageBox.Show("Attenzione il numero di foto da inserire è maggiore del massimo consentito inserirò solo la prima foto");
                    else
                        MessageBox.Show("Attenzione non posso inserire altre foto, cambia se possibile il numero di pagine");
            }

            // Clears the percentage label; AddFoto writes a new value after each batch.
            pgFoto.Text = "";
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            // Background priority lets the dialog close and the window repaint before the first
            // batch, and each batch schedules the next the same way, so input and rendering run
            // between batches.
            listPhoto.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
            {
                AddFoto();
            }));
        }
        /// <summary>
        /// Adds one batch of at most 50 items from FotoLoaded, refreshes the counters and progress,
        /// advances inizio by 50 and schedules itself again. When inizio reaches fine it runs the
        /// quality check, restores the cursor and, if files are waiting, starts a second run over
        /// them.
        /// </summary>
        private void AddFoto()
        {
            if (inizio < fine)
            {
                // ricerca is the exclusive end of this batch, the smaller of fine and inizio + 50.
                // With fine = 120 the batches are 0-50, 50-100 and 100-120, after which inizio is
                // 150 and the else branch runs.
                int ricerca = fine - inizio;
                if (ricerca > 50)
                    ricerca = inizio + 50;
                else
                    ricerca = fine;
                //****** massimo 50 foto si blocca
                for (int i = inizio; i < ricerca; i++)
                {
                    PhotoLCN photo = new PhotoLCN();
                    photo.WidthFormato = szFormato.Width;
                    photo.HeightFormato = szFormato.Height;
                    photo.FullPath = FotoLoaded[i].FullPath;
                    photo.ShowPath = FotoLoaded[i].PathShow;
                    photo.Stretch = Stretch.Fill;
                    // Every new photo inherits the order's custom-cover flag; the cover check
                    // starts unchecked and is set later through IsCopertina_Checked.
                    photo.HasCopertina = App.ActiveOrdine.InfoGeneraliGraphics.HasCopertinaPersonalizzata;
                    photo.IsCopertina = null;
                    photo.IsCopertinaCheck = false;
                    ((LoCreiamoNoiVM)DataContext).Foto.Add(photo);
                }
                // Only photo-type entries count toward the minimum; the counter turns red below
                // txtNumMinFoto and green at or above it.
                var dataContext = (LoCreiamoNoiVM)DataContext;
                int fotoPresenti = dataContext.Foto.Where(x => x.TipologiaFile == TipoFileFoto.Foto).ToList().Count;
                if (fotoPresenti < Convert.ToInt32(txtNumMinFoto.Text))
                    txtFotoInserite.Foreground = new SolidColorBrush(Colors.Red);
                else
                    txtFotoInserite.Foreground = new SolidColorBrush(Colors.Green);
                txtFotoInserite.Text = " hai inserito: " + fotoPresenti.ToString() + " foto";
                // Recomputes the minimum and maximum photo counts, which rewrites txtNumMinFoto
                // and txtNumMaxFoto.
                AggiornaNumeroFoto();
                // Shows the share that was done before this batch. With fine = 120, the batch
                // starting at 50 shows 50/120 as about 42 %, and the first batch always shows 0 %.
                pgFoto.Text = ((double)(((double)inizio) / fine)).ToString("p0");
                GLoad.Visibility = System.Windows.Visibility.Visible;
                // The cursor moves by a full 50 even for a shorter last batch; the inizio < fine
                // test ends the loop either way.
                inizio += 50;
                listPhoto.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
                {
                    AddFoto();
                }));
            }
            else
            {
                //valutazione dell'immagine
                ((LoCreiamoNoiVM)DataContext).NotificaFotoBassaQualita(App.ActiveOrdine.InfoGeneraliGraphics.CalculateMinMegaPixel()); 
                // The final pass runs at the end of both the photo run and the file run, so the
                // low-quality check above also runs twice when files were loaded.
                BLoad.Visibility = System.Windows.Visibility.Collapsed;
                System.Windows.Input.Mouse.OverrideCursor = null;
                // Files are handled as a second run of the same loop: they are moved into
                // FotoLoaded, FileLoaded is emptied, and so the second final pass finds nothing
                // waiting and stops.
                if (FileLoaded.Count > 0)
                {
                    FotoLoaded.Clear();
                    foreach (FotoElement f in FileLoaded)
                        FotoLoaded.Add(f);
                    FileLoaded.Clear();
                    // The file run covers every file item, because the maximum check in AddFiles
                    // applied to photos only.
                    inizio = 0; fine = FotoLoaded.Count;

                    pgFoto.Text = "";
                    System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                    listPhoto.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
                    {
                        AddFoto();
                    }));


                }
            }
        }
        #endregion


        #region carrello
        /// <summary>
        /// Sends the order to the cart at once, without the step checks that BGoCarrello_Click
        /// makes.
        /// </summary>
        private void BAddCarrello_Click(object sender, RoutedEventArgs e)
        {
            // aggiungi l'ordine al carrello!
            clickCarrello(sender, e);
        }
        /// <summary>
        /// Next button: checks the current step, moves pannelloAttivo forward one value and shows
        /// the matching panel. Forward order is MiniLibro → Temi → Riepilogo → Thumb, and from
        /// Thumb the Dettagli value is skipped straight to Carrello, which submits the order.
        /// </summary>
        private void BGoCarrello_Click(object sender, RoutedEventArgs e)
        {
            // On the summary step, a custom cover with no title prompts the user; answering No
            // goes on without a title.
            if (pannelloAttivo == TipoPannello.Riepilogo && App.ActiveOrdine.InfoGeneraliGraphics.HasCopertinaPersonalizzata)
            {
                // A null title becomes an empty string here, so the next test covers both cases.
                if (App.ActiveOrdine.InfoGeneraliGraphics.TitoloCopertina == null)
                    App.ActiveOrdine.InfoGeneraliGraphics.TitoloCopertina = "";
                // Answering Yes moves focus to the title box and stays on the summary step.
                if (App.ActiveOrdine.InfoGeneraliGraphics.TitoloCopertina == "")
                    if (System.Windows.MessageBox.Show("La tua opera ha la copertina personalizzata, vuoi inserire il titolo di copertina?", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        txtTitoloCopertina.Focus();
                        return;
                    }
            }
            if (pannelloAttivo == TipoPannello.Temi)
            {
                if (App.storeViewModel.SelectedTema == null)
                {
                    MessageBox.Show("Selezionare un tema ");
                    return;
                }
                // The selected theme's Priorita is stored as IDTema and its NomeCat as DesTema;
                // DesTema is what UserControl_IsVisibleChanged uses to select the theme again.
                App.ActiveOrdine.InfoGeneraliGraphics.IDTema = App.storeViewModel.SelectedTema.Priorita;
                App.ActiveOrdine.InfoGeneraliGraphics.DesTema = App.storeViewModel.SelectedTema.NomeCat;
            }
            if (pannelloAttivo == TipoPannello.Thumb)
            {
                var dataContext = (LoCreiamoNoiVM)DataContext;
                // This check counts every item in Foto, documents included, against the minimum;
                // the counter label counts photo-type items only.
                if (dataContext.Foto.Count < Convert.ToInt32(txtNumMinFoto.Text))
                {
                    MessageBox.Show("Il numero di foto inserito è insufficiente");
                    return;
                }
                // With a custom cover, at least one photo must have IsCopertinaCheck set before
                // the user can go on.
                if (App.ActiveOrdine.InfoGeneraliGraphics.HasCopertinaPersonalizzata)
                    if (dataContext.Foto.Where(x => x.IsCopertinaCheck).FirstOrDefault() == null)

                    {
                        MessageBox.Show("Seleziona la foto di copertina");
                        return;
                    }
            }
            // Enum arithmetic: each step's integer value plus one gives the next step, as laid out
            // in TipoPannello.
            pannelloAttivo = pannelloAttivo + 1;
            // Runs after the step change, so the help panel shown is the one for the new step.
            hideHelp();
            if (pannelloAttivo == TipoPannello.MiniLibro)
                GoToMinilibro();
            if (pannelloAttivo == TipoPannello.Thumb)
            {
                GoToFoto();
                SwitchToThumb();
            }
            // Dettagli is never reached going forward; the value goes up again to Carrello and the
            // next test sends the order.
            if (pannelloAttivo == TipoPannello.Dettagli)
                pannelloAttivo = pannelloAttivo + 1;
            if (pannelloAttivo == TipoPannello.Carrello)
                clickCarrello(sender, e);
            if (pannelloAttivo == TipoPannello.Temi)
                GoToTemi();
            if (pannelloAttivo == TipoPannello.Riepilogo)
                GoToRiepilogo();
        }
        /// <summary>
        /// Back button: moves pannelloAttivo back one value and shows that panel. From Thumb it
        /// goes to the summary, from the summary to themes, and from Dettagli to the thumbnail
        /// view; MiniLibro falls back to the theme panel when no mini-book exists.
        /// </summary>
        private void CloseInfo_Click(object sender, RoutedEventArgs e)
        {
            pannelloAttivo = pannelloAttivo - 1;
            hideHelp();
            if (pannelloAttivo == TipoPannello.Dettagli)
                SwitchToDetail();
            if (pannelloAttivo == TipoPannello.Thumb)
                SwitchToThumb();
            if (pannelloAttivo == TipoPannello.Carrello)
                clickCarrello(sender, e);
            if (pannelloAttivo == TipoPannello.Temi)
                GoToTemi();
            if (pannelloAttivo == TipoPannello.Riepilogo)
                GoToRiepilogo();
            if (pannelloAttivo == TipoPannello.MiniLibro)
                GoToMinilibro();

        }
        /// <summary>
        /// Collapses every help child, then shows the one at the index equal to the current step
        /// value, if there is one. For example, Thumb (3) shows the fourth child, and values beyond
        /// the children count show none.
        /// </summary>
        private void hideHelp()
        {
            foreach (var b in stkHelp.Children)
                ((FrameworkElement)b).Visibility = System.Windows.Visibility.Collapsed;
            if (stkHelp.Children.Count > (int)pannelloAttivo)
                ((FrameworkElement)stkHelp.Children[(int)pannelloAttivo]).Visibility = System.Windows.Visibility.Visible;
        }

        //******* navigazione sequenza
        private void GoToTemi()
        {
            // The step before themes is the mini-book, so the back button is shown here only when
            // that step exists.
            hideHelp();
            brdOpenPocket.Visibility = System.Windows.Visibility.Collapsed;
            BAddFoto.Visibility = System.Windows.Visibility.Collapsed;
            BAddFile.Visibility = System.Windows.Visibility.Collapsed;
            if (!esisteMinilibro)
                btCloseInfo.Visibility = System.Windows.Visibility.Collapsed;
            else
                btCloseInfo.Visibility = System.Windows.Visibility.Visible;
            brdTemi.Visibility = System.Windows.Visibility.Visible;
            brdFoto.Visibility = System.Windows.Visibility.Collapsed;
            brdRiepilogo.Visibility = System.Windows.Visibility.Collapsed;
        }
        /// <summary>
        /// Without a mini-book, it shows the theme panel but leaves pannelloAttivo on MiniLibro, so
        /// the next forward click moves to Temi.
        /// </summary>
        private void GoToMinilibro()
        {
            btCloseInfo.Visibility = System.Windows.Visibility.Collapsed;
            if (!esisteMinilibro)
            {
                GoToTemi();
                return;
            }

            brdOpenPocket.Visibility = System.Windows.Visibility.Visible;
            BAddFoto.Visibility = System.Windows.Visibility.Collapsed;
            BAddFile.Visibility = System.Windows.Visibility.Collapsed;
            brdTemi.Visibility = System.Windows.Visibility.Collapsed;
            brdFoto.Visibility = System.Windows.Visibility.Collapsed;
            brdRiepilogo.Visibility = System.Windows.Visibility.Collapsed;
        }
        /// <summary>
        /// Shows the summary panel with the back button and hides the photo and theme panels and
        /// the add buttons.
        /// </summary>
        private void GoToRiepilogo()
        {
            btCloseInfo.Visibility = System.Windows.Visibility.Visible;
            brdOpenPocket.Visibility = System.Windows.Visibility.Collapsed;
            BAddFoto.Visibility = System.Windows.Visibility.Collapsed;
            BAddFile.Visibility = System.Windows.Visibility.Collapsed;
            brdRiepilogo.Visibility = System.Windows.Visibility.Visible;
            brdTemi.Visibility = System.Windows.Visibility.Collapsed;
            brdFoto.Visibility = System.Windows.Visibility.Collapsed;
        }
        /// <summary>
        /// Shows the photo panel with the add-photo button. For an order not yet in the cart with
        /// fewer photo-type items than the minimum, it also fades in the brdChiedi prompt and shows
        /// the next button.
        /// </summary>
        private void GoToFoto()
        {
            hideHelp();
            btCloseInfo.Visibility = System.Windows.Visibility.Visible;
            brdOpenPocket.Visibility = System.Windows.Visibility.Collapsed;
            BAddFoto.Visibility = System.Windows.Visibility.Visible;
            brdRiepilogo.Visibility = System.Windows.Visibility.Collapsed;
            brdFoto.Visibility = System.Windows.Visibility.Visible;
            brdTemi.Visibility = System.Windows.Visibility.Collapsed;

            if (!App.CarrelloVM.IsOrdinePresent(App.ActiveOrdine))
            {
                var c = (LoCreiamoNoiVM)DataContext;
                if (c.Foto.Where(x => x.TipologiaFile == TipoFileFoto.Foto).ToList().Count < Convert.ToInt32(txtNumMinFoto.Text))
                {
                    brdChiedi.Visibility = Visibility.Visible;
                    // The prompt's inner border fades from fully transparent to opaque over 500 ms
                    // each time this branch runs.
                    DoubleAnimation da = new DoubleAnimation();
                    da.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 500));
                    da.From = 0d;
                    da.To = 1d;
                    ((Border)brdChiedi.Child).BeginAnimation(Border.OpacityProperty, da);
                    BGoCarrello.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }
        //******* aggiungi il prodotto al carrello
        private void clickCarrello(object sender, RoutedEventArgs e)
        {
            // aggiorna il carrello con l'oggetto aggiunto
            App.ActiveOrdine.Files.Clear();
            int ns = 0;

            // The order's Files list is cleared before this check, so with no DataContext the
            // order is left with no files and no event is raised.
            if (DataContext == null)
                return;

            #region Aggiungi tutti i files al carrello
            var dataContext = (LoCreiamoNoiVM)DataContext;
            // Each list entry becomes one H5FileInfo in the list's current order, so drag-and-drop
            // reordering decides the order of Files. Each has one copy, PixResize 0 and Ignora
            // false.
            foreach (PhotoLCN pho in dataContext.Foto)
            {
                // The full-page choice is written back to InfoFoto, which the new file entry
                // carries along.
                if (pho.InfoFoto != null)
                    pho.InfoFoto.PaginaIntera=pho.PaginaIntera.Value;
                App.ActiveOrdine.Files.Add(new H5FileInfo
                {
                    PixelWidth = pho.WidthPXReali,
                    PixelHeight = pho.HeightPXReali,
                    PixelResizeWidth = pho.WidthCropped,
                    PixelResizeHeight = pho.HeightCropped,
                    PixResize = 0,
                    FileName = pho.FullPath,
                    FileShow = pho.ShowPath, AreaCrop = pho.RCrop,
                    NumCopie = 1,
                    Ignora = false,
                    InfoFoto = pho.InfoFoto
                });
                ns++;
            }
            // The order itself is always set to a single copy.
            App.ActiveOrdine.NumeroCopie = 1;

            #endregion

            // Clears drag state and the loaded flag before the host gets CarrelloClick; the Foto
            // list is kept and cleared on the next show.
            reset();

            if (CarrelloClick != null)
                CarrelloClick(sender, e);

        }
        // resetta il prodotto
        private void reset()
        {
            // Hides the missing-photos prompt, clears both drag properties on the view model and
            // clears OrdineLoaded; used before raising either ChiudiClick or CarrelloClick.
            brdChiedi.Visibility = Visibility.Collapsed;
            var dataContext = (LoCreiamoNoiVM)DataContext;
            dataContext.PhotoDropDest = null;
            dataContext.PhotoDrop = null;
            OrdineLoaded = false;
        }
        #endregion

        #region Gestione scelta di pannelli
        /// <summary>
        /// Has no event-handler signature; it only switches to the detail layout.
        /// </summary>
        void AddInfo_Click()
        {
            SwitchToDetail();
        }
        /// <summary>
        /// Detail layout: the grid item template in the vertical StackPanel, with the header shown
        /// and the add buttons and mode switch hidden; it sets pannelloAttivo to Dettagli directly.
        /// </summary>
        private void SwitchToDetail()
        {
            listPhoto.ItemTemplate = (DataTemplate)FindResource("FotoGridDataTemplate");

            listPhoto.ItemsPanel = templateGrid;
            btCloseInfo.Visibility = System.Windows.Visibility.Visible;
            grHeader.Visibility = System.Windows.Visibility.Visible;
            gridInfoSequenza.Visibility = System.Windows.Visibility.Collapsed;
            BAddFile.Visibility = System.Windows.Visibility.Collapsed;
            BAddFoto.Visibility = System.Windows.Visibility.Collapsed;
            SMode.Visibility = System.Windows.Visibility.Collapsed;
            pannelloAttivo = TipoPannello.Dettagli;
        }
        /// <summary>
        /// Thumbnail layout: the wrap item template in the WrapPanel, the sequence info and
        /// add-photo button shown; it sets pannelloAttivo to Thumb directly.
        /// </summary>
        private void SwitchToThumb()
        {

            listPhoto.ItemTemplate = (DataTemplate)FindResource("FotoWrapDataTemplate");
            listPhoto.ItemsPanel = templateWrap;
            grHeader.Visibility = System.Windows.Visibility.Collapsed;
            gridInfoSequenza.Visibility = System.Windows.Visibility.Visible;
            BAddFoto.Visibility = System.Windows.Visibility.Visible;
            SMode.Visibility = System.Windows.Visibility.Visible;
            pannelloAttivo = TipoPannello.Thumb;
        }

        #region functions


        /// <summary>
        /// Starts dragging a photo: builds a drag cursor from ShowPath and wraps FullPath in a
        /// dictionary under the single key "fotos", the format FotoDrop and Border_DragEnter
        /// expect. DoDragDrop blocks until the drop or cancel ends.
        /// </summary>
        private void Image_Click(object sender, MouseButtonEventArgs e)
        {
            CursorManager.CursorHelper.CreateCursor((FrameworkElement)sender, ((PhotoPrint)((FrameworkElement)sender).DataContext).ShowPath);
            Dictionary<string, List<string>> values = new Dictionary<string, List<string>>();

            values.Add("fotos",new List<string>());
            values["fotos"].Add(((PhotoPrint)((FrameworkElement)sender).DataContext).FullPath);

            DragDropEffects finalDropEffect = DragDropEffects.Move;
            DragDrop.DoDragDrop((UIElement)sender, values, finalDropEffect);

        }

        /// <summary>
        /// Toggles the sequence panel. A top margin of 25 means open, so it slides up to -525 and
        /// fades out; otherwise the held animation is removed, the margin is set to the hidden spot
        /// and the panel slides down to 25 while fading in.
        /// </summary>
        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (BSequenza.Margin.Top == 25)
                AnimaInteraction(BSequenza, new Thickness(495, -525, 0, 0), 1);
            else
            {
                // Removing the old margin animation lets the local Margin set on the next line
                // take effect, since a finished animation keeps holding its end value.
                BSequenza.BeginAnimation(MarginProperty, null);
                BSequenza.Margin = new Thickness(495, -525, 0, 0);
                AnimaInteraction(BSequenza, new Thickness(495, 25, 0, 0), 0);
            }
        }
        /// <summary>
        /// Slides the sequence panel back up to its hidden margin while fading it out.
        /// </summary>
        private void Bcloseseq_Click(object sender, RoutedEventArgs e)
        {
            AnimaInteraction(BSequenza, new Thickness(495, -525, 0, 0), 1);
        }
        /// <summary>
        /// Toggles the important flag on the photo's InfoFoto and copies the new value to the
        /// PhotoLCN property that the item template binds to.
        /// </summary>
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ((PhotoLCN)((FrameworkElement)sender).DataContext).InfoFoto.Importante = !((PhotoLCN)((FrameworkElement)sender).DataContext).InfoFoto.Importante;
            ((PhotoLCN)((FrameworkElement)sender).DataContext).Importante = ((PhotoLCN)((FrameworkElement)sender).DataContext).InfoFoto.Importante;
        }
        /// <summary>
        /// Marks the pocket tab as active (red label, blue button) and loads the pockets tied to
        /// the product format.
        /// </summary>
        private void PocketLoad()
        {
            txtG.Foreground = new SolidColorBrush(Colors.Black);
            txtP.Foreground = new SolidColorBrush(Colors.Red);
            BPocketAdd.Background = new SolidColorBrush(Color.FromArgb(255, 51, 153, 255));
            BGenitoriAdd.Background = new SolidColorBrush(Colors.Transparent);
            PocketsManager.LoadPocketsAssociati(formatoProdotto.NodoFormato.Formato, "Pocket", App.ActiveOrdine.Info.HasPocketPro, true);
        }
        /// <summary>
        /// Marks the parents tab as active with the same colours as PocketLoad, swapped, and loads
        /// the "Genitori" items for the format.
        /// </summary>
        private void GenitoriLoad()
        {
            BPocketAdd.Background = new SolidColorBrush(Colors.Transparent);
            BGenitoriAdd.Background = new SolidColorBrush(Color.FromArgb(255, 51, 153, 255));
            txtP.Foreground = new SolidColorBrush(Colors.Black);
            txtG.Foreground = new SolidColorBrush(Colors.Red);
            PocketsManager.LoadPocketsAssociati(formatoProdotto.NodoFormato.Formato, "Genitori", true, false);
        }
        /// <summary>
        /// Adds the pocket behind the clicked button, then sets StepCopie and Copie on the last
        /// entry of Pockets. A step of 0 becomes 1, so the plus and minus buttons always move by at
        /// least one copy; the starting copies come from the format's NMinCopie.
        /// </summary>
        private void BtnScegli_Click(object sender, RoutedEventArgs e)
        {
            if (((FrameworkElement)sender).DataContext == null) return;
            if (!(((FrameworkElement)sender).DataContext is RenderPocket)) return;

            var tag = (RenderPocket)((FrameworkElement)sender).DataContext;
            PocketsManager.AddPockets(tag);
            PocketsManager.Pockets[PocketsManager.Pockets.Count - 1].StepCopie = ((RenderPocket)((FrameworkElement)sender).DataContext).Formato.ItemInfo.CopieStep;
            if (PocketsManager.Pockets[PocketsManager.Pockets.Count - 1].StepCopie == 0)
                PocketsManager.Pockets[PocketsManager.Pockets.Count - 1].StepCopie = 1;
            PocketsManager.Pockets[PocketsManager.Pockets.Count - 1].Copie = ((RenderPocket)((FrameworkElement)sender).DataContext).Formato.NodoFormato.NMinCopie; ;
        }
        /// <summary>
        /// Opens the pocket format's LinkDesc in a browser, ignoring buttons whose DataContext is
        /// not a RenderPocket.
        /// </summary>
        private void BtnInfo_Click(object sender, RoutedEventArgs e)
        {
            if (((FrameworkElement)sender).DataContext == null) return;
            if (!(((FrameworkElement)sender).DataContext is RenderPocket)) return;
            var tag = (RenderPocket)((FrameworkElement)sender).DataContext;
            TServices.OpenBrowser(false, tag.Formato.LinkDesc);
        }
        /// <summary>
        /// Returns a fixed list of themes whose images are pack URIs into this assembly's
        /// Images/Temi folders. Several entries share the same IDTema value, so that field alone
        /// does not tell them apart.
        /// </summary>
        public static List<TemaInfo> GetListaTemi()
        {
            List<TemaInfo> li = new List<TemaInfo>();
            li.Add(new TemaInfo { ImageUrl = "pack://application:,,,/TorvoLin;component/Images/Temi/Classic/001.jpg", Titolo = "Classic", IDTema = 3151, Descrizione = "Uno stile semplice ed elegante, senza effetti grafici, per dare rilievo solo alle immagini" });
            li.Add(new TemaInfo { ImageUrl = "pack://application:,,,/TorvoLin;component/Images/Temi/Cinema/001.jpg", Titolo = "Cinema", IDTema = 2592, Descrizione = "Immagini a colori e in bianco e nero su sfondi sfumati, sfogliando le tue foto ti sembrerà di rivivere la sequenza di un film" });
            li.Add(new TemaInfo { ImageUrl = "pack://application:,,,/TorvoLin;component/Images/Temi/Colour/001.jpg", Titolo = "Colour", IDTema = 3106, Descrizione = "Sfondi colorati si fondono a particolari effetti grafici rendendo ancora più armoniose le tue immagini" });
            li.Add(new TemaInfo { ImageUrl = "pack://application:,,,/TorvoLin;component/Images/Temi/Artist/001.jpg", Titolo = "Artist", IDTema = 2639, Descrizione = "Un insieme di elaborati effetti grafici per esaltare lo stile della composizione" });
            li.Add(new TemaInfo { ImageUrl = "pack://application:,,,/TorvoLin;component/Images/Temi/Modern/001.jpg", Titolo = "Modern", IDTema = 3639, Descrizione = "Foto di diverse dimensioni e forme particolari per uno stile originale e ricercato" });
            li.Add(new TemaInfo { ImageUrl = "pack://application:,,,/TorvoLin;component/Images/Temi/Bambino/001.jpg", Titolo = "Bambino", IDTema = 3640, Descrizione = "Il primo anno: sfondi colorati, disegni e le tue foto più belle  per non dimenticare mai un solo momento della crescita del tuo bambino" });
            li.Add(new TemaInfo { ImageUrl = "pack://application:,,,/TorvoLin;component/Images/Temi/Bambina/001.jpg", Titolo = "Bambina", IDTema = 3641, Descrizione = "Il primo anno: come in una favola le foto si susseguono per raccontare il  primo anno di vita della tua bambina" });
            li.Add(new TemaInfo { ImageUrl = "pack://application:,,,/TorvoLin;component/Images/Temi/Battesimo/001.jpg", Titolo = "Battesimo", IDTema = 3641, Descrizione = "Il primo passo verso un cammino sereno da ricordare per sempre con i tuoi scatti più belli" });
            li.Add(new TemaInfo { ImageUrl = "pack://application:,,,/TorvoLin;component/Images/Temi/Comunione/001.jpg", Titolo = "Comunione", IDTema = 3641, Descrizione = "Racconta con le tue foto le emozioni più belle di questo giorno così importante" });
            li.Add(new TemaInfo { ImageUrl = "pack://application:,,,/TorvoLin;component/Images/Temi/Laurea/001.jpg", IDTema = 3641, Titolo = "Laurea", Descrizione = "Un traguardo importante da ricordare sfogliando le pagine del tuo fotolibro" });
            li.Add(new TemaInfo { ImageUrl = "pack://application:,,,/TorvoLin;component/Images/Temi/Anniversario/001.jpg", IDTema = 3641, Titolo = "Anniversario", Descrizione = "Un design semplice ed unico per raccogliere i momenti migliori di tanti anni insieme" });
            li.Add(new TemaInfo { ImageUrl = "pack://application:,,,/TorvoLin;component/Images/Temi/18 Anni/001.jpg", IDTema = 3641, Titolo = "18 Anni", Descrizione = "Uno dei compleanni che ricorderai per sempre raccontato con i tuoi scatti più divertenti" });
            li.Add(new TemaInfo { ImageUrl = "pack://application:,,,/TorvoLin;component/Images/Temi/18 Anni Simple/001.jpg", IDTema = 3641, Titolo = "18 Anni Simple", Descrizione = "Uno dei compleanni che ricorderai per sempre raccontato con i tuoi scatti più divertenti" });
            return li;
        }
        /// <summary>
        /// Acts only once loaded, so the slider's first value does not overwrite the order. The
        /// cast truncates: 23.7 becomes 23 pages in both the text box and NumeroTotalePagine, then
        /// the photo counts are recomputed.
        /// </summary>
        private void slNumPag_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (IsLoaded)
            {
                txtNumPag.Text = ((int)slNumPag.Value).ToString();
                App.ActiveOrdine.InfoGeneraliGraphics.NumeroTotalePagine = (int)slNumPag.Value;
                AggiornaNumeroFoto();
            }
        }

        private void slNumFoto_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }
        /// <summary>
        /// Saves the synced pocket list onto the order and closes the general-info panel;
        /// InfoGenerali_Click does the reverse when it opens.
        /// </summary>
        private void Iniziamo_Click(object sender, RoutedEventArgs e)
        {
            App.ActiveOrdine.InfoGeneraliGraphics.Pockets = PocketsManager.SyncPockets(PocketsManager.Pockets);
            brdGenerale.Visibility = Visibility.Collapsed;
        }
        private void ChiudiInfoFoto_Click(object sender, RoutedEventArgs e)
        {
            brdInfoQuality.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Explains the largest print size for the clicked photo and draws it on a scaled page.
        /// Size in cm is pixels × 2.54 / QualityFoto: 3000 px wide at a QualityFoto of 300 gives
        /// 25.4, shown as "25".
        /// </summary>
        private void QualityInfoOpen(object sender, MouseButtonEventArgs e)
        {
            txtAttQuality.Text = "Per evitare una sensibile perdita di qualità, la tua foto può essere disegnata al massimo ";
            txtAttQuality.Text += ((((PhotoLCN)((FrameworkElement)sender).DataContext).WidthPXReali) * 2.54 / App.ActiveOrdine.InfoGeneraliGraphics.QualityFoto).ToString("N0")
                + "X" + ((((PhotoLCN)((FrameworkElement)sender).DataContext).HeightPXReali) * 2.54 / App.ActiveOrdine.InfoGeneraliGraphics.QualityFoto).ToString("N0") + " cm ";
            txtAttQuality.Text += "su una pagina che misura " + App.ActiveOrdine.InfoGeneraliGraphics.WidthPage.ToString("N1")
                + "X" + App.ActiveOrdine.InfoGeneraliGraphics.HeightPage.ToString("N1") + " cm come vedi in figura";
            // The page size in cm is turned into 96-per-inch units: 20 cm × 96 / 2.54 ≈ 755.9.
            brdPage.Width = App.ActiveOrdine.InfoGeneraliGraphics.WidthPage * 96d / 2.54;

            brdPage.Height = App.ActiveOrdine.InfoGeneraliGraphics.HeightPage * 96d / 2.54;
            // The page box is fitted to 300 by 170; ratio is the scale applied to the width, and
            // the photo rectangle uses the same ratio on its pixel size so that both are drawn at
            // one scale.
            SizeF szPage = ImageGeometry.ScaleSizeF(new SizeF((float)brdPage.Width, (float)brdPage.Height), 300, 170, true);
            double ratio = szPage.Width / brdPage.Width;
            brdPage.Width = szPage.Width;
            brdPage.Height = szPage.Height;
            brdFotoPage.Width = ((PhotoLCN)((FrameworkElement)sender).DataContext).WidthPXReali * ratio;
            brdFotoPage.Height = ((PhotoLCN)((FrameworkElement)sender).DataContext).HeightPXReali * ratio;
            brdInfoQuality.Visibility = Visibility.Visible;
        }
        private void txtNumPag_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// Loads the order's pockets into the manager through SyncPockets, then shows the
        /// general-info panel.
        /// </summary>
        private void InfoGenerali_Click(object sender, RoutedEventArgs e)
        {
            PocketsManager.SetPockets(PocketsManager.SyncPockets(App.ActiveOrdine.InfoGeneraliGraphics.Pockets));
            brdGenerale.Visibility = Visibility.Visible;
        }

        private void txtNumPag_TextInput(object sender, TextCompositionEventArgs e)
        {

        }


        /// <summary>
        /// Enter runs the LostFocus handlers, so pressing Enter commits the page count as leaving
        /// the box would; focus itself does not move.
        /// </summary>
        private void txtNumPag_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                ((TextBox)sender).RaiseEvent(new RoutedEventArgs(LostFocusEvent));

            }
        }

        /// <summary>
        /// Commits a typed page count clamped to the format range. With a minimum of 20 and a
        /// maximum of 100: "abc" or 0 gives 20 and "150" gives 100. A new value goes to the slider,
        /// whose ValueChanged handler updates the order; an unchanged value restores the text from
        /// NumeroTotalePagine.
        /// </summary>
        private void txtNumPag_LostFocus(object sender, RoutedEventArgs e)
        {

            if (IsLoaded)
            {
                int numPagine = 0;
                int.TryParse(txtNumPag.Text, out numPagine);
                if (numPagine == 0 || numPagine < formatoProdotto.NumeroPagineOpzionali)
                    numPagine = formatoProdotto.NumeroPagineOpzionali;
                if (numPagine > formatoProdotto.NumeroPagineTotali)
                    numPagine = formatoProdotto.NumeroPagineTotali;
                if (slNumPag.Value != numPagine)
                {
                    slNumPag.Value = numPagine;
                }
                else
                    txtNumPag.Text = App.ActiveOrdine.InfoGeneraliGraphics.NumeroTotalePagine.ToString();
            }

        }

        /// <summary>
        /// Only hides the pocket panel; the pocket list is kept as it is.
        /// </summary>
        private void ChiudiPocket_Click(object sender, RoutedEventArgs e)
        {
            brdOpenPocket.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Removes the clicked pocket from the manager's list that the panel binds to.
        /// </summary>
        private void BtnElimina_Click(object sender, RoutedEventArgs e)
        {
            if (((FrameworkElement)sender).DataContext == null) return;
            if (!(((FrameworkElement)sender).DataContext is RenderPocket)) return;
            var tag = (RenderPocket)((FrameworkElement)sender).DataContext;
            PocketsManager.Pockets.Remove(tag);
        }

        /// <summary>
        /// The button Tag "-" makes the step negative, and a change applies only if copies stay
        /// above zero. With Copie 2 and StepCopie 2, minus would give 0 and is refused, so the
        /// count stays 2.
        /// </summary>
        private void PocketCopieAdd_Click(object sender, RoutedEventArgs e)
        {
            if (((FrameworkElement)sender).DataContext == null) return;
            if (!(((FrameworkElement)sender).DataContext is RenderPocket)) return;
            var tag = (RenderPocket)((FrameworkElement)sender).DataContext;
            int val = tag.StepCopie;
            if (((FrameworkElement)sender).Tag.ToString() == "-")
                val *= -1;
            if (tag.Copie + val > 0)
                tag.Copie += val;
        }


        /// <summary>
        /// Shares EliminaFoto with the context-menu delete.
        /// </summary>
        private void Elimina_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            EliminaFoto(sender);
        }
        /// <summary>
        /// Deletes the photo behind the sender after a Yes/No prompt, then recolours and rewrites
        /// the photo-type counter.
        /// </summary>
        private void EliminaFoto(object sender)
        {
            if (((FrameworkElement)sender).DataContext == null) return;
            if (!(((FrameworkElement)sender).DataContext is PhotoLCN)) return;
            if(MessageBox.Show("Elimino la foto selezionata", "Attenzione", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) return;
            ((LoCreiamoNoiVM)DataContext).Foto.Remove((PhotoLCN)((FrameworkElement)sender).DataContext);
            var dataContext = (LoCreiamoNoiVM)DataContext;
            int fotoPresenti = dataContext.Foto.Where(x => x.TipologiaFile == TipoFileFoto.Foto).ToList().Count;
            if (fotoPresenti< Convert.ToInt32(txtNumMinFoto.Text))
                txtFotoInserite.Foreground = new SolidColorBrush(Colors.Red);
            else
                txtFotoInserite.Foreground = new SolidColorBrush(Colors.Green);
            txtFotoInserite.Text = " hai inserito: " + fotoPresenti.ToString() + " foto";
        }

        /// <summary>
        /// Rebuilds the title line once loaded: the order title part is written only when present,
        /// and the theme name is appended only when a theme with a name is selected, then the photo
        /// counts are recomputed.
        /// </summary>
        private void lbTemi_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsLoaded)
            {
                if (App.ActiveOrdine != null && App.ActiveOrdine.Info != null && App.ActiveOrdine.Info.Titolo != null)
                    txtTitolo.Text = "Il nostro grafico creerà per te: " + App.ActiveOrdine.Info.Titolo + " con tema ";
                if (App.storeViewModel != null && App.storeViewModel.SelectedTema != null && App.storeViewModel.SelectedTema.NomeCat != null)
                    txtTitolo.Text += App.storeViewModel.SelectedTema.NomeCat;
                AggiornaNumeroFoto();
            }
        }
        /// <summary>
        /// Works out how many photos the layout needs: the first cover layout's box count when the
        /// cover takes an image, plus one page layout per page. Page templates are used in turn,
        /// and after each full round the layout index moves on, wrapping to 0 past a template's
        /// last layout. It runs only while the control is visible.
        /// </summary>
        private void AggiornaNumeroFoto()
        {
            if(!IsVisible) return;
            int nMinFoto = 0;
            // The template list is requested on each call.
            var templates = App.storeViewModel.LoadTmModelsCalculate();
            // formatoProdotto and libro are built lazily once and then reused. Both depend on the
            // order's format, and UserControl_IsVisibleChanged refreshes formatoProdotto and clears
            // libro when the control is shown again.
            if (formatoProdotto==null)
            {
                formatoProdotto = App.storeViewModel.GetFormato(App.ActiveOrdine.Info.IDFormato);

                txtMin.Text = formatoProdotto.NumeroPagineOpzionali.ToString();
                txtMax.Text = formatoProdotto.NumeroPagineTotali.ToString();
                txtNumPag.Text = txtMin.Text;
            }
            if (libro==null)
                libro = LibroManager.CreateLibro(App.Listino, formatoProdotto.ItemInfo.IDFormato, App.IsBrivobex, false, null, null);

            // Uses the page count typed in txtNumPag; an unreadable value becomes 0 and, like any
            // value below the book's required pages, is raised to libro.pagineObbligatorie.
            int numpagPartenza = 0;
            // Only the first cover template's first layout is used.
            var copert = templates.Where(x => x.Type == ModelliType.Copertina).ToList();

            int.TryParse(txtNumPag.Text, out numpagPartenza);
            if (numpagPartenza < libro.pagineObbligatorie)
                numpagPartenza = libro.pagineObbligatorie;

            //******* gestione della copertina
            #region copertina
            if (libro.Property.CopertinaAction == ICopertinaAction.setImage && copert.Count > 0)
                nMinFoto = copert[0].Layouts[0].NumBox;
            #endregion

            //******* gestione delle normali pagine
            #region pagine

            var pag = templates.Where(x => x.Type == ModelliType.Pagina).ToList();
           
            // numModelli picks the page template and indexLayout picks which of its layouts is
            // used.
            int numModelli = 0;
            int indexLayout = 0;
            // Worked example with T0 (layouts of 2 and 3 boxes) and T1 (one layout of 1 box) over
            // 5 pages: T0 gives 2, T1 gives 1; the round ends, so the index becomes 1 and T0 gives
            // 3; T1 has no layout 1, so the index wraps to 0 and gives 1; the next round sets it
            // back to 1 and T0 gives 3, a total of 10.
            for (int i = 0; i < numpagPartenza; i++)
            {
                if (numModelli >= pag.Count)
                {
                    numModelli = 0;
                    indexLayout++;
                }
                TemaInfoModelli tmOld = pag[numModelli];
                // The copy holds only the chosen layout, and only its NumBox is added to the
                // count.
                TemaInfoModelli tm = new TemaInfoModelli()
                {
                    
                    IDGrafica = tmOld.IDGrafica,
                    Grafica = tmOld.Grafica,
                    Type = tmOld.Type,
                    Layouts = new List<TemaLayout>()
                };
                // The wrap also changes indexLayout for the following pages, not just this
                // template.
                if (indexLayout >= tmOld.Layouts.Count)
                    indexLayout = 0;
                tm.Layouts.Add(tmOld.Layouts[indexLayout]);

                numModelli++;
                nMinFoto += tm.Layouts[0].NumBox;
            }
            #endregion

            // Both limits get the same computed count. AddFiles caps against txtNumMaxFoto, while
            // the counters, GoToFoto and BGoCarrello_Click compare against txtNumMinFoto.
            App.ActiveOrdine.InfoGeneraliGraphics.NumeroMaxFoto = App.ActiveOrdine.InfoGeneraliGraphics.NumeroMinFoto = nMinFoto;
            txtNumMinFoto.Text = App.ActiveOrdine.InfoGeneraliGraphics.NumeroMinFoto.ToString();
            txtNumMaxFoto.Text = App.ActiveOrdine.InfoGeneraliGraphics.NumeroMaxFoto.ToString();

            if (App.ActiveOrdine.InfoGeneraliGraphics.NumeroMinFoto != App.ActiveOrdine.InfoGeneraliGraphics.NumeroMaxFoto)
                txtMinMax.Text = "Invia un numero di foto compreso tra " + txtNumMinFoto.Text + " e " + txtNumMaxFoto.Text;
            else
                txtMinMax.Text = "Invia " + txtNumMinFoto.Text + " foto ";
          
        }

        /// <summary>
        /// Switches the pocket panel to the parents list.
        /// </summary>
        private void BGenitoriAdd_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            GenitoriLoad();
        }

        /// <summary>
        /// Switches the pocket panel to the pocket list.
        /// </summary>
        private void BPocketAdd_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            PocketLoad();
        }
        #endregion

        #endregion

        /// <summary>
        /// Shared handler for the page preset buttons: the button content is parsed as the page
        /// count and set on the slider, whose ValueChanged handler updates the order and the photo
        /// counts.
        /// </summary>
        private void b1_Click(object sender, RoutedEventArgs e)
        {
            string txtPag = ((Button)sender).Content.ToString();
            slNumPag.Value = Convert.ToInt32(txtPag);
        }

        /// <summary>
        /// Filled through the out argument of the quote form and reset to 0 before each call.
        /// </summary>
        double Importo = 0;
        /// <summary>
        /// Requires a successful login, writes a fixed shipping type and payment type into the
        /// shared settings, then opens the quote form for the order's format, pages, cover, box and
        /// pockets.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (!App.h5Main.DoLogin())
                return;
            Importo = 0;
            var bMinC = false;
            App.MySettings.DatiPagamento.IDTipoSpedizione = 2;
            
            App.MySettings.DatiPagamento.TipoPagamento = "CC";
            PreventivoManager.AvviaFormPreventivoCarrelloCreatoPerte(App.MySettings.DatiPagamento, bMinC,
                App.ActiveOrdine.Info.IDFormato,                
                App.ActiveOrdine.InfoGeneraliGraphics.NumeroTotalePagine,
                App.ActiveOrdine.InfoGeneraliGraphics.IDCopertina, App.ActiveOrdine.InfoGeneraliGraphics.IDValigia,
                App.ActiveOrdine.InfoGeneraliGraphics.Pockets, out Importo);
        }

        /// <summary>
        /// Opens the cover chooser for the product format and then rebuilds the cover label from
        /// the order's descriptions.
        /// </summary>
        private void CambiaCopertina_Click(object sender, RoutedEventArgs e)
        {
            App.h5Main.ShowSceltaCopertine(formatoProdotto.NodoFormato, ProvenienzaOrdine.LoCreiamoNoi);
            txtCopertina.Text = "Copertina: " + App.ActiveOrdine.InfoGeneraliGraphics.DesCopertina + " " + App.ActiveOrdine.InfoGeneraliGraphics.DesColoreCopertina;
        }
        /// <summary>
        /// Opens the box chooser for the product format and then rebuilds the box label from the
        /// order's descriptions.
        /// </summary>
        private void CambiaValigia_Click(object sender, RoutedEventArgs e)
        {
            App.h5Main.ShowSceltaScatole(formatoProdotto.NodoFormato, ProvenienzaOrdine.LoCreiamoNoi);
            txtValigia.Text = "Scatola: " + App.ActiveOrdine.InfoGeneraliGraphics.DesValigia + " " + App.ActiveOrdine.InfoGeneraliGraphics.DesColoreValigia;
        }
        /// <summary>
        /// Refreshes the cover, box and frame descriptions from the price list for each ID that is
        /// not zero; a zero ID keeps the old description. Only the cover and box labels are
        /// rewritten, and the frame colour is looked up with GetColoreCopertina.
        /// </summary>
        public void AggiornaCopertinaValigia()
        {
            if (App.ActiveOrdine.InfoGeneraliGraphics == null)
                return;
            if (App.ActiveOrdine.InfoGeneraliGraphics.IDCopertina != 0)
                App.ActiveOrdine.InfoGeneraliGraphics.DesCopertina =
                    App.Listino.GetNodoByFormato(App.ActiveOrdine.InfoGeneraliGraphics.IDCopertina).DescBreve;
            if (App.ActiveOrdine.InfoGeneraliGraphics.IDColoreCopertina != 0)
                App.ActiveOrdine.InfoGeneraliGraphics.DesColoreCopertina = CopertineManager.GetColoreCopertina(App.ActiveOrdine.InfoGeneraliGraphics.IDColoreCopertina);

            if (App.ActiveOrdine.InfoGeneraliGraphics.IDValigia != 0)
                App.ActiveOrdine.InfoGeneraliGraphics.DesValigia =
                    App.Listino.GetNodoByFormato(App.ActiveOrdine.InfoGeneraliGraphics.IDValigia).DescBreve;
            if (App.ActiveOrdine.InfoGeneraliGraphics.IDColoreValigia != 0)
                App.ActiveOrdine.InfoGeneraliGraphics.DesColoreValigia = CopertineManager.GetColoreValigia(App.ActiveOrdine.InfoGeneraliGraphics.IDColoreValigia);

            if (App.ActiveOrdine.InfoGeneraliGraphics.IDCornice != 0)
                App.ActiveOrdine.InfoGeneraliGraphics.DesCornice =
                    App.Listino.GetNodoByFormato(App.ActiveOrdine.InfoGeneraliGraphics.IDCornice).DescBreve;
            if (App.ActiveOrdine.InfoGeneraliGraphics.IDColoreCornice != 0)
                App.ActiveOrdine.InfoGeneraliGraphics.DesColoreCornice = CopertineManager.GetColoreCopertina(App.ActiveOrdine.InfoGeneraliGraphics.IDColoreCornice);



            txtCopertina.Text = "Copertina: " + App.ActiveOrdine.InfoGeneraliGraphics.DesCopertina + " " + App.ActiveOrdine.InfoGeneraliGraphics.DesColoreCopertina;
            txtValigia.Text = "Scatola: " + App.ActiveOrdine.InfoGeneraliGraphics.DesValigia + " " + App.ActiveOrdine.InfoGeneraliGraphics.DesColoreValigia;

        }
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
        }
        private void TextBlock_MouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
        }
        /// <summary>
        /// Toggles full-page on both the photo and its InfoFoto, then checks the new count of
        /// full-page photos against the order's limit; over the limit, both flags are forced to
        /// false.
        /// </summary>
        private void PaginaIntera_Checked(object sender, MouseButtonEventArgs e)
        {
            if (!IsLoaded) return;
            var photo = (PhotoLCN)((FrameworkElement)sender).DataContext;
            photo.PaginaIntera = !photo.PaginaIntera;
            photo.InfoFoto.PaginaIntera = !photo.InfoFoto.PaginaIntera;
            var dataContext = (LoCreiamoNoiVM)DataContext;
            if (!App.ActiveOrdine.InfoGeneraliGraphics.VerificaNumeroFotoPaginaIntera(dataContext.Foto.Where(x => x.PaginaIntera == true).ToList().Count))
            {
                MessageBox.Show("Attenzione! Hai superato il limite di foto a pagine intere consentite");
                photo.PaginaIntera = false;
                photo.InfoFoto.PaginaIntera = false;
            }
        }
        /// <summary>
        /// Toggles the photo's cover check, mirrors it to InfoFoto and passes the photo to the view
        /// model's NotificaSceltaCopertina.
        /// </summary>
        private void IsCopertina_Checked(object sender, MouseButtonEventArgs e)
        {
            if (!IsLoaded) return;
            var photo = (PhotoLCN)((FrameworkElement)sender).DataContext;
            photo.IsCopertinaCheck = !photo.IsCopertinaCheck;
            photo.InfoFoto.IsCopertina = photo.IsCopertinaCheck;
            ((LoCreiamoNoiVM)DataContext).NotificaSceltaCopertina(photo);
        }
        /// <summary>
        /// Runs on every show and hide, and only a show rebuilds the composer. The first show of an
        /// order creates its graphics info and moves the cover and box choices into it; each show
        /// then restores the theme, pockets, labels and page presets, reloads saved files in
        /// batches, and picks the first step.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {


            // Set on both transitions, before the visibility test.
            App.ActiveOrdine.VisibileInLista = false;

            if (this.IsVisible)
            {
                txtFotoInserite.Text = "";
                BPocketAdd.Visibility = System.Windows.Visibility.Collapsed;
                BGenitoriAdd.Visibility = System.Windows.Visibility.Collapsed;
                // Each add button appears only when the order's flag allows pockets or parents.
                if (App.ActiveOrdine.Info.HasPocketPro)
                    BPocketAdd.Visibility = System.Windows.Visibility.Visible;
                if (App.ActiveOrdine.Info.HasGenitori)
                    BGenitoriAdd.Visibility = System.Windows.Visibility.Visible;


                esisteMinilibro = App.ActiveOrdine.Info.HasGenitori || App.ActiveOrdine.Info.HasPocketPro;
                //ONLY PHOTOBOOK..
                esisteMinilibro = false;

                // With esisteMinilibro forced to false just above, this always collapses the
                // pocket panel.
                if (esisteMinilibro)
                    brdOpenPocket.Visibility = System.Windows.Visibility.Visible;
                else
                    brdOpenPocket.Visibility = System.Windows.Visibility.Collapsed;


                var dataContext = (LoCreiamoNoiVM)DataContext;
                // The format is read again on every show, and libro is cleared so
                // AggiornaNumeroFoto rebuilds it for this format.
                formatoProdotto = App.storeViewModel.GetFormato(App.ActiveOrdine.Info.IDFormato);
                libro = null;
                grProdotto.DataContext = formatoProdotto;
                // Formats whose first page is a single page, or that have none, count single
                // pages; all others count double pages.
                if (formatoProdotto.ItemInfo.PosPrimaPagina == PosPrimaPagina.PrimaPagina || formatoProdotto.ItemInfo.PosPrimaPagina == PosPrimaPagina.Nessuna)
                    txtPagine.Text = "SELEZIONA IL NUMERO PAGINE";
                else
                    txtPagine.Text = "SELEZIONA IL NUMERO DI DOPPIE PAGINE";
                // A missing InfoGeneraliGraphics means the order has not been opened in this
                // composer yet; once created, later shows skip this block, so the title prefix is
                // added once.
                if (App.ActiveOrdine.InfoGeneraliGraphics == null)
                {

                    //******* controlla il titolo dell'opera
                    App.ActiveOrdine.Info.Titolo = "Servizio creato per te su: " + App.ActiveOrdine.Info.Titolo;
                    //******* setup i layout delle grafiche
                    vuoto = true;
                    pannelloAttivo = TipoPannello.Temi;
                    //******* informazione grafica per il grafico
                    App.ActiveOrdine.InfoGeneraliGraphics = new InfoLoCreamoNoi();
                    // A new order starts at the smallest page count, NumeroPagineOpzionali.
                    App.ActiveOrdine.InfoGeneraliGraphics.NumeroTotalePagine = formatoProdotto.NumeroPagineOpzionali;
                    var nodiPagine = NodoManager.getPagesByNodo(formatoProdotto.NodoFormato);
                    // A custom cover is needed exactly when the format's cover action is setImage.
                    App.ActiveOrdine.InfoGeneraliGraphics.HasCopertinaPersonalizzata = formatoProdotto.Property.CopertinaAction == ICopertinaAction.setImage;
                    // QualityFoto comes from the last page node's QualRed, or is 100 when the
                    // format has no page nodes; QualityInfoOpen divides by it.
                    if (nodiPagine.Count > 0)
                        App.ActiveOrdine.InfoGeneraliGraphics.QualityFoto = ((NodoValuePaginaInfo)nodiPagine[nodiPagine.Count - 1]).QualRed;
                    else
                        App.ActiveOrdine.InfoGeneraliGraphics.QualityFoto = 100;
                    App.ActiveOrdine.InfoGeneraliGraphics.WidthPage = formatoProdotto.PaginaWidth;
                    App.ActiveOrdine.InfoGeneraliGraphics.HeightPage = formatoProdotto.PagineHeight;
                    // Each choice is copied onto the graphics info and then zeroed on the order,
                    // so it is moved only once.
                    if (App.ActiveOrdine.IDCopertina != 0)
                    {
                        App.ActiveOrdine.InfoGeneraliGraphics.IDCopertina = App.ActiveOrdine.IDCopertina;
                        App.ActiveOrdine.InfoGeneraliGraphics.DesCopertina = App.Listino.GetNodoByFormato(App.ActiveOrdine.InfoGeneraliGraphics.IDCopertina).DescBreve;
                        App.ActiveOrdine.IDCopertina = 0;
                    }
                    if (App.ActiveOrdine.IDColoreCopertina != 0)
                    {
                        App.ActiveOrdine.InfoGeneraliGraphics.IDColoreCopertina = App.ActiveOrdine.IDColoreCopertina;
                        App.ActiveOrdine.InfoGeneraliGraphics.DesColoreCopertina = CopertineManager.GetColoreCopertina(App.ActiveOrdine.InfoGeneraliGraphics.IDColoreCopertina);
                        App.ActiveOrdine.IDColoreCopertina = 0;
                    }
                    if (App.ActiveOrdine.IDValigia != 0)
                    {
                        App.ActiveOrdine.InfoGeneraliGraphics.IDValigia = App.ActiveOrdine.IDValigia;
                        App.ActiveOrdine.InfoGeneraliGraphics.DesValigia = App.Listino.GetNodoByFormato(App.ActiveOrdine.InfoGeneraliGraphics.IDValigia).DescBreve;
                        App.ActiveOrdine.IDValigia = 0;
                    }
                    if (App.ActiveOrdine.IDColoreValigia != 0)
                    {
                        App.ActiveOrdine.InfoGeneraliGraphics.IDColoreValigia = App.ActiveOrdine.IDColoreValigia;
                        App.ActiveOrdine.InfoGeneraliGraphics.DesColoreValigia = CopertineManager.GetColoreValigia(App.ActiveOrdine.InfoGeneraliGraphics.IDColoreValigia);
                        App.ActiveOrdine.IDColoreValigia = 0;
                    }
                    App.ActiveOrdine.InfoGeneraliGraphics.Pagamento = new Pagamento();
                }

                // Restores the saved theme by name, ignoring case; a saved name with no match
                // leaves SelectedTema null, and no saved name picks the first theme.
                if (!String.IsNullOrEmpty(App.ActiveOrdine.InfoGeneraliGraphics.DesTema))
                    App.storeViewModel.SelectedTema = App.storeViewModel.Temi.Where(x => x.NomeCat.ToLower() == App.ActiveOrdine.InfoGeneraliGraphics.DesTema.ToLower()).FirstOrDefault();
                else
                    if (App.storeViewModel.Temi.Count > 0)
                    App.storeViewModel.SelectedTema = App.storeViewModel.Temi[0];

                // Puts the order's pockets into the manager through SyncPockets so the panel shows
                // them.
                PocketsManager.SetPockets(PocketsManager.SyncPockets(App.ActiveOrdine.InfoGeneraliGraphics.Pockets));
                //*******accessori
                #region copertina persoanlizzata
                CopertinaPersonalizzata.Visibility = System.Windows.Visibility.Collapsed;
                if (App.ActiveOrdine.InfoGeneraliGraphics.HasCopertinaPersonalizzata)
                    CopertinaPersonalizzata.Visibility = System.Windows.Visibility.Visible;
                txtTitoloCopertina.Text = App.ActiveOrdine.InfoGeneraliGraphics.TitoloCopertina;
                #endregion
                txtCopertina.Text = "Copertina: " + App.ActiveOrdine.InfoGeneraliGraphics.DesCopertina + " " + App.ActiveOrdine.InfoGeneraliGraphics.DesColoreCopertina;
                txtValigia.Text = "Scatola: " + App.ActiveOrdine.InfoGeneraliGraphics.DesValigia + " " + App.ActiveOrdine.InfoGeneraliGraphics.DesColoreValigia;
                txtTitolo.Text = "Il nostro grafico creerà per te: " + App.ActiveOrdine.Info.Titolo + " con tema " + App.ActiveOrdine.InfoGeneraliGraphics.DesTema;

                #region pagine
                txtMin.Text = formatoProdotto.NumeroPagineOpzionali.ToString();
                txtMax.Text = formatoProdotto.NumeroPagineTotali.ToString();

                // When the format allows a range, it fills five presets: b1 is the minimum, b5 the
                // maximum, b3 the midpoint rounded to tens, and b2 and b4 the midpoints either
                // side, also rounded to tens.
                if (txtMin.Text != txtMax.Text)
                {
                    ((FrameworkElement)b1.Parent).Visibility = System.Windows.Visibility.Visible;
                    b1.Content = formatoProdotto.NumeroPagineOpzionali.ToString();
                    // With a minimum of 20 and a maximum of 100: (120)/20 = 6 gives 60; b4 is
                    // round(160/20)×10 = 80 and b2 round(80/20)×10 = 40. Halves round up: a total
                    // of 130 gives 6.5, so 70.
                    b3.Content = (Math.Round((decimal)(formatoProdotto.NumeroPagineTotali + formatoProdotto.NumeroPagineOpzionali) / 20, MidpointRounding.AwayFromZero) * 10).ToString();
                    b4.Content = (Math.Round((decimal)(formatoProdotto.NumeroPagineTotali + Convert.ToInt32(b3.Content)) / 20, MidpointRounding.AwayFromZero) * 10).ToString();
                    b2.Content = (Math.Round((decimal)(formatoProdotto.NumeroPagineOpzionali + Convert.ToInt32(b3.Content)) / 20, MidpointRounding.AwayFromZero) * 10).ToString();
                    b5.Content = formatoProdotto.NumeroPagineTotali.ToString();
                }
                else
                {
                    // A single allowed page count needs no choice, so the "SELEZIONA IL " prefix
                    // is removed from the label and the preset row is hidden.
                    txtPagine.Text = txtPagine.Text.Replace("SELEZIONA IL ", "");
                    ((FrameworkElement)b1.Parent).Visibility = System.Windows.Visibility.Collapsed;
                }
                // Both the text box and the slider start from the order's stored page count before
                // the slider range is set to the format limits.
                txtNumPag.Text = App.ActiveOrdine.InfoGeneraliGraphics.NumeroTotalePagine.ToString();
                slNumPag.Value = App.ActiveOrdine.InfoGeneraliGraphics.NumeroTotalePagine;
                slNumPag.Minimum = formatoProdotto.NumeroPagineOpzionali;
                slNumPag.Maximum = formatoProdotto.NumeroPagineTotali;

                #endregion
                BCambiaCopertina.Visibility = CanSelectCopertinaConverter.SConvert(App.ActiveOrdine);
                BCambiaValigia.Visibility = CanSelectValigeConverter.SConvert(App.ActiveOrdine);

                // A label left with only its prefix, when both descriptions are empty or null, is
                // hidden.
                if (txtCopertina.Text.Trim() == "Copertina:" || txtCopertina.Text.Trim() == "")
                    txtCopertina.Visibility = System.Windows.Visibility.Collapsed;
                else
                    txtCopertina.Visibility = System.Windows.Visibility.Visible;

                if (txtValigia.Text.Trim() == "Scatola:" || txtValigia.Text.Trim() == "")
                    txtValigia.Visibility = System.Windows.Visibility.Collapsed;
                else
                    txtValigia.Visibility = System.Windows.Visibility.Visible;


                // The accessories heading is hidden when both accessory labels are hidden.
                if (txtCopertina.Visibility == Visibility.Collapsed && txtValigia.Visibility == Visibility.Collapsed)
                    txtAccessori.Visibility = System.Windows.Visibility.Collapsed;
                else
                    txtAccessori.Visibility = System.Windows.Visibility.Visible;








                // The list is cleared in both cases; saved files, if any, are then added again in
                // batches by AddFotoCarrello.
                if (App.ActiveOrdine.Files.Count == 0)
                {
                    dataContext.Foto.Clear();
                }
                else
                {
                    dataContext.Foto.Clear();
                    brdChiedi.Visibility = Visibility.Collapsed;
                    GLoad.Visibility = System.Windows.Visibility.Collapsed;
                    BLoad.Visibility = System.Windows.Visibility.Visible;
                    // The thumbnail size is worked out again for the order's format before
                    // AddFotoCarrello copies it into each photo.
                    szFormato = ImageGeometry.ScaleSizeF(new SizeF((float)(App.ActiveOrdine.NodoFormato.XProp / (double)App.ActiveOrdine.NodoFormato.YProp), 1f), 110, 110, true);
                    // Files marked Ignora are left out of the reloaded list.
                    FotoLoadedCarrello = App.ActiveOrdine.Files.Where(x => x.Ignora == false).ToList();
                    inizio = 0; fine = FotoLoadedCarrello.Count;
                    pgFoto.Text = "";
                    System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                    // Marks the order as loaded from saved files, so BChiudi_Click closes without
                    // asking.
                    OrdineLoaded = true;
                    listPhoto.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
                    {
                        AddFotoCarrello();
                    }));
                }

                // An order that already had graphics info opens on the photo list; a new one opens
                // on themes, or on the mini-book when that step exists.
                if (!vuoto)
                {
                    pannelloAttivo = TipoPannello.Thumb;
                    GoToFoto();
                    SwitchToThumb();
                }
                else
                    if (!esisteMinilibro)
                {
                    pannelloAttivo = TipoPannello.Temi;
                    GoToTemi();
                }
                else
                {
                    pannelloAttivo = TipoPannello.MiniLibro;
                    GoToMinilibro();
                }
            }
        }

        /// <summary>
        /// Copies the payment and shipping fields from the shared settings onto the order's
        /// Pagamento, then writes the payment, shipping and invoice labels.
        /// </summary>
        private void SyncPagamento()
        {
            App.ActiveOrdine.InfoGeneraliGraphics.Pagamento.CapSpedizione = App.MySettings.DatiPagamento.CapSpedizione;
            App.ActiveOrdine.InfoGeneraliGraphics.Pagamento.CittaSpedizione = App.MySettings.DatiPagamento.CittaSpedizione;
            App.ActiveOrdine.InfoGeneraliGraphics.Pagamento.CodiceFiscale = App.MySettings.DatiPagamento.CodiceFiscale;
            App.ActiveOrdine.InfoGeneraliGraphics.Pagamento.HasIndirizzoAlternativo = App.MySettings.DatiPagamento.HasIndirizzoAlternativo;
            App.ActiveOrdine.InfoGeneraliGraphics.Pagamento.IDNazione = App.MySettings.DatiPagamento.IDNazione;
            App.ActiveOrdine.InfoGeneraliGraphics.Pagamento.IDTipoSpedizione = App.MySettings.DatiPagamento.IDTipoSpedizione;
            App.ActiveOrdine.InfoGeneraliGraphics.Pagamento.IndirizzoSpedizione = App.MySettings.DatiPagamento.IndirizzoSpedizione;
            App.ActiveOrdine.InfoGeneraliGraphics.Pagamento.NazioneSpedizione = App.MySettings.DatiPagamento.NazioneSpedizione;
            App.ActiveOrdine.InfoGeneraliGraphics.Pagamento.NomeSpedizione = App.MySettings.DatiPagamento.NomeSpedizione;
            App.ActiveOrdine.InfoGeneraliGraphics.Pagamento.PartitaIVA = App.MySettings.DatiPagamento.PartitaIVA;
            App.ActiveOrdine.InfoGeneraliGraphics.Pagamento.ProvinciaSpedizione = App.MySettings.DatiPagamento.ProvinciaSpedizione;
            App.ActiveOrdine.InfoGeneraliGraphics.Pagamento.RichiediFattura = App.MySettings.DatiPagamento.RichiediFattura;
            App.ActiveOrdine.InfoGeneraliGraphics.Pagamento.TipoPagamento = App.MySettings.DatiPagamento.TipoPagamento;
            txtPagamento.Text = "Pagamento: " + App.ActiveOrdine.InfoGeneraliGraphics.Pagamento.DesPagamento;
            txtSpedizione.Text = "Spedizione: " + App.ActiveOrdine.InfoGeneraliGraphics.Pagamento.DesSpedizione;
            txtFattura.Text = "Fattura: " + (App.ActiveOrdine.InfoGeneraliGraphics.Pagamento.RichiediFattura ? "SI" : "NO");
        }
        /// <summary>
        /// Same batch loop as AddFoto, fed from the order's saved files: it restores crop area,
        /// copies, path and InfoFoto, then copies the important, full-page and cover flags from
        /// InfoFoto onto each new photo. It runs no quality check and no second file run.
        /// </summary>
        private void AddFotoCarrello()
        {
            if (inizio < fine)
            {

                int ricerca = fine - inizio;
                if (ricerca > 50)
                    ricerca = inizio + 50;
                else
                    ricerca = fine;
                //****** massimo 50 foto si blocca
                for (int i = inizio; i < ricerca; i++)
                {
                    var art = FotoLoadedCarrello[i];
                    PhotoLCN photo = new PhotoLCN();
                    photo.WidthFormato = szFormato.Width;
                    photo.HeightFormato = szFormato.Height;
                    photo.ShowPath = art.FileShow;
                    // The saved crop area and copy count come back from the file entry, unlike
                    // AddFoto which starts new photos uncropped.
                    photo.RCrop = art.AreaCrop;
                    photo.Copie = art.NumCopie;
                    photo.FullPath = art.FileName;
                    photo.InfoFoto = art.InfoFoto;
                    ((LoCreiamoNoiVM)DataContext).Foto.Add(photo);
                    ((LoCreiamoNoiVM)DataContext).Foto[((LoCreiamoNoiVM)DataContext).Foto.Count - 1].Importante = ((LoCreiamoNoiVM)DataContext).Foto[((LoCreiamoNoiVM)DataContext).Foto.Count - 1].InfoFoto.Importante;
                    ((LoCreiamoNoiVM)DataContext).Foto[((LoCreiamoNoiVM)DataContext).Foto.Count - 1].PaginaIntera = ((LoCreiamoNoiVM)DataContext).Foto[((LoCreiamoNoiVM)DataContext).Foto.Count - 1].InfoFoto.PaginaIntera;
                    ((LoCreiamoNoiVM)DataContext).Foto[((LoCreiamoNoiVM)DataContext).Foto.Count - 1].IsCopertinaCheck = ((LoCreiamoNoiVM)DataContext).Foto[((LoCreiamoNoiVM)DataContext).Foto.Count - 1].InfoFoto.IsCopertina;
                    ((LoCreiamoNoiVM)DataContext).Foto[((LoCreiamoNoiVM)DataContext).Foto.Count - 1].HasCopertina = App.ActiveOrdine.InfoGeneraliGraphics.HasCopertinaPersonalizzata;

                }
                // Same photo-type count and red/green colouring as in AddFoto.
                var dataContext = (LoCreiamoNoiVM)DataContext;
                int fotoPresenti = dataContext.Foto.Where(x => x.TipologiaFile == TipoFileFoto.Foto).ToList().Count;
                if (fotoPresenti< Convert.ToInt32(txtNumMinFoto.Text))
                    txtFotoInserite.Foreground = new SolidColorBrush(Colors.Red);
                else
                    txtFotoInserite.Foreground = new SolidColorBrush(Colors.Green);
                txtFotoInserite.Text = " hai inserito: " + fotoPresenti.ToString() + " foto";
                AggiornaNumeroFoto();
                pgFoto.Text = ((double)(((double)inizio) / fine)).ToString("p0");
                GLoad.Visibility = System.Windows.Visibility.Visible;
                // The cursor moves by 50 per batch as in AddFoto; the loop ends once inizio
                // reaches fine.
                inizio += 50;

                listPhoto.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
                {
                    AddFotoCarrello();
                }));
            }
            else
            {
                // End of the reload: the spinner is hidden and the wait cursor cleared.
                BLoad.Visibility = System.Windows.Visibility.Collapsed;
                System.Windows.Input.Mouse.OverrideCursor = null;


            }
        }
        /// <summary>
        /// Highlights a photo when another photo is dragged over it: any earlier highlight is
        /// undone, and this item fades to half opacity while its inner grid shrinks from 1 to 0.9
        /// over one second. A drag over the photo's own item, or a repeat enter on the item already
        /// highlighted, changes nothing.
        /// </summary>
        private void Border_DragEnter(object sender, DragEventArgs e)
        {

            ((Border)sender).Effect = null;
            ((Border)sender).Background = new SolidColorBrush(Colors.Transparent);

            Dictionary<string, List<string>> sourceUri = null;
            try
            {
                sourceUri = (Dictionary<string, List<string>>)e.Data.GetData(typeof(Dictionary<string, List<string>>));
            }
            catch
            {
                MessageBox.Show("Invalid element");
            }
            if (sourceUri == null) return;
            if (sourceUri.Keys.Count == 0) return;
            // The path test skips the item the drag started from, so a photo never highlights
            // itself.
            if (sourceUri.Keys.ToList()[0] == "fotos" && sourceUri["fotos"][0] != ((PhotoPrint)((Border)sender).DataContext).FullPath)
            {
                if (elonDrag == (FrameworkElement)sender)
                    return;
                if (elonDrag != null)
                {
                    elonDrag.Opacity = 1;
                    ((Grid)((Border)elonDrag).Child).RenderTransform = new TranslateTransform(0, 0);
                }
                // elonDrag is the single highlighted item that FotoDrop, Border_DragLeave and
                // Border_MouseLeftButtonUp restore.
                elonDrag = (FrameworkElement)sender;
                ((FrameworkElement)sender).Opacity = 0.5;
                var group = new TransformGroup();

                // The group holds only the scale transform that the storyboard animates.
                ScaleTransform scale = new ScaleTransform(.9, .9); group.Children.Add(scale);
                ((Grid)((Border)sender).Child).RenderTransform = group;

                Storyboard sb = new Storyboard();
                // The storyboard targets the transform object itself, and both child animations
                // inherit that target.
                Storyboard.SetTarget(sb, scale);
                Storyboard.SetTargetProperty(sb, new PropertyPath(ScaleTransform.ScaleXProperty));
                sb.Children.Add(new DoubleAnimation(1, .9, new Duration(new TimeSpan(0, 0, 0, 1)))
                {
                    EasingFunction = new PowerEase { EasingMode = EasingMode.EaseOut }
                });
                // The same shrink for ScaleY: a second target property set on sb would replace
                // the first, so the copy carries its own.
                sb.Children.Add(sb.Children[0].Clone());
                Storyboard.SetTargetProperty(sb.Children[1], new PropertyPath(ScaleTransform.ScaleYProperty));
                sb.Begin();
            }
        }
        /// <summary>
        /// Restores full opacity and drops the scale transform on the item the drag left, and
        /// forgets the highlight.
        /// </summary>
        private void Border_DragLeave(object sender, DragEventArgs e)
        {
            ((FrameworkElement)sender).Opacity = 1;
            ((Grid)((Border)sender).Child).RenderTransform = new TranslateTransform(0, 0);
            elonDrag = null;
        }
        /// <summary>
        /// Slides a border from its current margin to the given one over 400 ms and animates
        /// opacity from the given value to its opposite: 1 fades out to 0, and 0 fades in to 1.
        /// </summary>
        private void AnimaInteraction(Border b, Thickness margin, double opacity)
        {
            ThicknessAnimation da = new ThicknessAnimation();
            da.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 400));
            da.From = b.Margin;
            da.To = margin;

            DoubleAnimation rotationAnimation = new DoubleAnimation();
            rotationAnimation.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 400));
            rotationAnimation.From = opacity;
            // For the 0 or 1 inputs used in this file, Math.Abs(opacity - 1) gives the other end
            // of the fade.
            rotationAnimation.To = Math.Abs(opacity - 1);
            b.BeginAnimation(MarginProperty, da);
            b.BeginAnimation(OpacityProperty, rotationAnimation);
        }
        /// <summary>
        /// Slides the help panel down below the edge by its height plus 10 while fading it out,
        /// keeping its right margin.
        /// </summary>
        private void Bclose_Click(object sender, RoutedEventArgs e)
        {
            AnimaInteraction(BInteraction, new Thickness(0, 0, BInteraction.Margin.Right, -(BInteraction.Height + 10)), 1);
        }
        /// <summary>
        /// Toggles the help panel. A bottom margin of 55 means open, so it closes; otherwise the
        /// held animation is removed, the panel is placed hidden with a right margin of 135, and it
        /// slides up to 55 while fading in.
        /// </summary>
        private void BHelp_Click(object sender, RoutedEventArgs e)
        {
            if (BInteraction.Margin.Bottom == 55)
            {
                AnimaInteraction(BInteraction, new Thickness(0, 0, BInteraction.Margin.Right, -(BInteraction.Height + 10)), 1);
                return;
            }
            BInteraction.BeginAnimation(MarginProperty, null);
            BInteraction.Margin = new Thickness(0, 0, 135, -(BInteraction.Height + 10));
            AnimaInteraction(BInteraction, new Thickness(0, 0, 135, 55), 0);
        }
        /// <summary>
        /// Depth-first search for a descendant whose type is exactly childType; subclasses do not
        /// match. A direct child of that type ends the loop, and otherwise each child's subtree is
        /// searched in turn with foundChild holding the latest result. It returns null for a null
        /// root or no match.
        /// </summary>
        public DependencyObject FindChild(DependencyObject o, Type childType)
        {
            DependencyObject foundChild = null;
            if (o != null)
            {
                int childrenCount = VisualTreeHelper.GetChildrenCount(o);
                for (int i = 0; i < childrenCount; i++)
                {
                    var child = VisualTreeHelper.GetChild(o, i);
                    // If the child is not of the request child type child
                    if (child.GetType() != childType)
                    {
                        // recursively drill down the tree
                        foundChild = this.FindChild(child, childType);
                    }
                    else
                    {
                        // If the child type is found break
                        foundChild = child;
                        break;
                    }
                }
            }
            return foundChild;
        }

        /// <summary>
        /// Once loaded, each edit of the cover title is written straight to the order;
        /// BGoCarrello_Click reads it to decide whether to ask for a title.
        /// </summary>
        private void txtTitoloCopertina_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (IsLoaded)
                App.ActiveOrdine.InfoGeneraliGraphics.TitoloCopertina = txtTitoloCopertina.Text;
        }
        /// <summary>
        /// Shows the payment and shipping dialog modally.
        /// </summary>
        private void BCambiaPagamento_Click(object sender, RoutedEventArgs e)
        {
            PagamentoSpedizione p = new PagamentoSpedizione();
            bool? b = p.ShowDialog();
        }

        /// <summary>
        /// Releasing the mouse over a photo clears any drag highlight still shown.
        /// </summary>
        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (elonDrag == null)
                return;
            elonDrag.Opacity = 1;
            ((Grid)((Border)elonDrag).Child).RenderTransform = new TranslateTransform(0, 0);
            elonDrag = null;
        }

        /// <summary>
        /// Selects the next theme and scrolls it into view. When SelectedTema is null or not in the
        /// list, IndexOf gives -1, so the first theme is selected; at the last theme nothing
        /// changes.
        /// </summary>
        private void btnavanti_Click(object sender, RoutedEventArgs e)
        {
            int temaIndex = App.storeViewModel.Temi.IndexOf(App.storeViewModel.SelectedTema);
            if (temaIndex + 1 < App.storeViewModel.Temi.Count)
                App.storeViewModel.SelectedTema = App.storeViewModel.Temi[temaIndex + 1];
            lbTemi.ScrollIntoView(lbTemi.SelectedItem);
        }

        /// <summary>
        /// Selects the previous theme and scrolls it into view; at the first theme, or with none
        /// found (-1), the selection stays as it is.
        /// </summary>
        private void btnindietro_Click(object sender, RoutedEventArgs e)
        {
            int temaIndex = App.storeViewModel.Temi.IndexOf(App.storeViewModel.SelectedTema);
            if (temaIndex - 1 >= 0)
                App.storeViewModel.SelectedTema = App.storeViewModel.Temi[temaIndex - 1];
            lbTemi.ScrollIntoView(lbTemi.SelectedItem);
        }
        /// <summary>
        /// The context-menu delete runs the same confirmation and removal as the photo's delete
        /// icon.
        /// </summary>
        private void MenuItemElimina_Click(object sender, RoutedEventArgs e)
        {
            EliminaFoto(sender);
        }
    }
}
