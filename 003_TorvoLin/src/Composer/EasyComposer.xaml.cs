/*
 * Drives a photo-book composer: photos picked from the PC are split into printable books, photos
 * already in the order are reloaded into a print list, and the panels that edit covers and
 * backgrounds slide in and out. Loading runs in batches of 50 that re-queue themselves on the
 * dispatcher at background priority. inizio and fine act as the shared cursor, while GLoad, BLoad,
 * pgFoto and the wait cursor show progress. Books, print list and panel selection live in the
 * EasyInfoVM set as DataContext. Dragging a thumbnail produces a dictionary keyed "fotos" that the
 * page and cover drop handlers read. Sending to the cart rewrites App.ActiveOrdine.Files from the
 * print list, while closing discards the books; both raise events for the host.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.ComponentModel;
using System.Drawing;
using Behaviors101;
using CommonData;
using CursorManager;
using EsploraFoto;
using TorvoLin.ViewModel;
using ImageUtility;
using CalroBex.StoreElement;

namespace TorvoLin.Composer
{
    /// <summary>
    /// Logica di interazione per EasyComposer.xaml
    /// </summary>
    public partial class EasyComposer : UserControl
    {
        /// <summary>
        /// Signature shared by ChiudiClick and CarrelloClick; when OpenAddFoto raises ChiudiClick
        /// it passes null for both sender and args.
        /// </summary>
        public delegate void ClickHandler(object sender, RoutedEventArgs e);

        /// <summary>
        /// Batch cursor: inizio is the next index to load and fine the total. AddFoto and
        /// AddFotoCarrello both read and advance this same pair, and each load resets it to 0 and
        /// the list count before queuing its first batch.
        /// </summary>
        int inizio;
        int fine;

        /// <summary>
        /// Thumbnail size given to every PhotoPrint, recomputed before each load from the order
        /// format's XProp/YProp ratio with height 1, fitted into 110 by 110; a 3:2 format passes a
        /// 1.5 by 1 size.
        /// </summary>
        SizeF szFormato;
        /// <summary>
        /// The first book created after a reset is also made LibroSelezionato.
        /// </summary>
        LibroPrint libro;

        /// <summary>
        /// Photos returned by the LoadFoto dialog and indexed by the batch cursor in AddFoto;
        /// fotoLoadedCarrello holds the order's existing files for AddFotoCarrello.
        /// </summary>
        List<FotoElement> fotoLoaded = new List<FotoElement>();
        List<H5FileInfo> fotoLoadedCarrello = new List<H5FileInfo>();

        public event ClickHandler ChiudiClick;
        public event ClickHandler CarrelloClick;
        /// <summary>
        /// Outside the designer the view model is created here and both loading indicators start
        /// collapsed; in design mode DataContext is left unset, and IsVisibleChanged checks for
        /// design mode as well.
        /// </summary>
        public EasyComposer()
        {
            InitializeComponent();
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                DataContext = new EasyInfoVM();
                GLoad.Visibility = System.Windows.Visibility.Collapsed;
                BLoad.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        public void ShowAggiornamentoInCorso()
        {
            BusyIndicatorBehavior.SetBusyState(GLoad, new InfoProgress(true, true));
        }
        /// <summary>
        /// Asks the user for photos on the PC with no fixed count. An empty selection counts as
        /// cancelling: the books are cleared and ChiudiClick is raised. Otherwise the chosen files
        /// go through the LoadFoto dialog and then into books in batches.
        /// </summary>
        private void OpenAddFoto()
        {
            var model = FotoModelProperty.FotoModelPropertyFactory();
            model.NumFotoCount = 0;
            model.LockNumFotoCount = false;
            List<string> res = MainExploraFoto.SelezionaFotoFromPC(App.h5Main, model).ToList();
            szFormato = ImageGeometry.ScaleSizeF(new SizeF((float)(App.ActiveOrdine.NodoFormato.XProp / (double)App.ActiveOrdine.NodoFormato.YProp), 1), 110, 110, true);

            if (res.Count > 0)
            {
                LoadFoto frm = new LoadFoto(res, false);
                GLoad.Visibility = System.Windows.Visibility.Collapsed;
                BLoad.Visibility = System.Windows.Visibility.Visible;
                // AddFoto is only queued after ShowDialog returns, so fotoLoaded already holds the
                // dialog's result when the first batch runs.
                frm.ShowDialog();
                fotoLoaded = frm.FotoLoaded;
                inizio = 0;
                fine = fotoLoaded.Count;
                pgFoto.Text = "";
                Mouse.OverrideCursor = Cursors.Wait;
                // Queued at background priority so the window can repaint the progress area before
                // the first batch runs; the wait cursor stays until the last batch clears it.
                listPhoto.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => AddFoto()));
            }
            else
            {
                libro = null;
                ((EasyInfoVM)DataContext).LibriPrint.Clear();
                ((EasyInfoVM)DataContext).Notifica("Ordinabile");
                if (ChiudiClick != null)
                {
                    ChiudiClick(null, null);
                }
            }
        }

        /// <summary>
        /// Turns fotoLoaded into books 50 photos per call, then re-queues itself until inizio
        /// reaches fine. With 120 photos the calls cover 0-49, 50-99 and 100-119, and pgFoto shows
        /// 0 %, 42 % and 83 %, because the percentage uses inizio before it is advanced. A fourth
        /// call finds inizio 150, not below 120, and hides BLoad.
        /// </summary>
        private void AddFoto()
        {
            if (inizio < fine)
            {
                // end starts as the remaining count and then becomes the exclusive stop index:
                // inizio + 50 when more than 50 remain, otherwise fine.
                int end = fine - inizio;
                if (end > 50)
                {
                    end = inizio + 50;
                }
                else
                {
                    end = fine;
                }
                for (int i = inizio; i < end; i++)
                {
                    // libro keeps its value between calls and is reset whenever the book list is
                    // cleared, so photos added later continue filling the last book.
                    if (libro == null)
                    {
                        libro = new LibroPrint();
                        libro.Copertina = new InfoCopertina();
                        libro.Pagine = new System.Collections.ObjectModel.ObservableCollection<PhotoPrint>();
                        ((EasyInfoVM)DataContext).LibriPrint.Add(libro);
                        ((EasyInfoVM)DataContext).LibroSelezionato = libro;
                    }
                    // Once the current book holds the page count stored at position 1 of the
                    // App.EasyFormati entry for the order's format, a new book is started and
                    // filling continues there; this one is not selected.
                    if (libro.Pagine.Count == Convert.ToInt32(App.EasyFormati[App.ActiveOrdine.Info.IDFormato][1]))
                    {
                        libro = new LibroPrint();
                        libro.Copertina = new InfoCopertina();
                        libro.Pagine = new System.Collections.ObjectModel.ObservableCollection<PhotoPrint>();
                        ((EasyInfoVM)DataContext).LibriPrint.Add(libro);
                    }
                    // The first photo of each book also becomes its front cover and the second its
                    // back cover; both still stay in the book as pages.
                    if (libro.Copertina.ImgCopertina == null)
                    {
                        libro.Copertina.ImgCopertina = new Uri(fotoLoaded[i].PathShow);
                    }
                    else if (libro.Copertina.ImgRetroCopertina == null)
                    {
                        libro.Copertina.ImgRetroCopertina = new Uri(fotoLoaded[i].PathShow);
                    }
                    // Index is the photo's position in fotoLoaded across all books, not its
                    // position within this book's Pagine.
                    libro.Pagine.Add(new PhotoPrint()
                    {
                        Index = i,
                        WidthFormato = szFormato.Width,
                        HeightFormato = szFormato.Height,
                        FullPath = fotoLoaded[i].FullPath,
                        ShowPath = fotoLoaded[i].PathShow,
                        Stretch = Stretch.Fill
                    });
                    
                }
                pgFoto.Text = ((double)inizio / fine).ToString("p0");
                GLoad.Visibility = System.Windows.Visibility.Visible;
                inizio += 50;

                // Each batch hands control back to the dispatcher before the next, so the UI keeps
                // responding during long loads.
                listPhoto.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => AddFoto()));
            }
            else
            {
                BLoad.Visibility = System.Windows.Visibility.Collapsed;
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Rebuilds FotoPrint from the order's existing files with the same 50-item batching as
        /// AddFoto, carrying each file's crop area and copy count. Index follows the FotoPrint
        /// count, so it keeps counting up from any items already in the list.
        /// </summary>
        private void AddFotoCarrello()
        {
            if (inizio < fine)
            {
                int end = fine - inizio;
                if (end > 50)
                {
                    end = inizio + 50;
                }
                else
                {
                    end = fine;
                }
                for (int i = inizio; i < end; i++)
                {
                        H5FileInfo h5 = fotoLoadedCarrello[i];
                        ((EasyInfoVM)DataContext).FotoPrint.Add(new PhotoPrint()
                        {
                            Index = ((EasyInfoVM)DataContext).FotoPrint.Count,
                            WidthFormato = szFormato.Width,
                            HeightFormato = szFormato.Height,
                            ShowPath = h5.FileShow,
                            RCrop = h5.AreaCrop,
                            Copie = h5.NumCopie,
                            FullPath = h5.FileName
                        });
                }
                pgFoto.Text = ((double)inizio / fine).ToString("p0");
                GLoad.Visibility = System.Windows.Visibility.Visible;
                inizio += 50;

                listPhoto.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => AddFotoCarrello()));
            }
            else
            {
                ((EasyInfoVM)DataContext).Notifica("Ordinabile");
                BLoad.Visibility = System.Windows.Visibility.Collapsed;
                Mouse.OverrideCursor = null;
            }
        }
        private void BAddFoto_Click(object sender, RoutedEventArgs e)
        {
            OpenAddFoto();
        }

        /// <summary>
        /// Replaces App.ActiveOrdine.Files with one entry per FotoPrint item, copying real pixel
        /// size, cropped size, crop and copies, with PixResize taken from the order's format.
        /// NumeroCopie takes TotFoto before FotoPrint is cleared, so the copy and the total are
        /// both read first. The host is then told through CarrelloClick.
        /// </summary>
        private void clickCarrello(object sender, RoutedEventArgs e)
        {
            App.ActiveOrdine.Files.Clear();
            foreach (PhotoPrint photo in ((EasyInfoVM)DataContext).FotoPrint)
            {
                App.ActiveOrdine.Files.Add(new H5FileInfo()
                {
                    PixelWidth = photo.WidthPXReali,
                    PixelHeight = photo.HeightPXReali,
                    PixelResizeWidth = photo.WidthCropped,
                    PixelResizeHeight = photo.HeightCropped,
                    PixResize = App.ActiveOrdine.NodoFormato.PixResize,
                    FileName = photo.FullPath,
                    FileShow = photo.ShowPath,
                    AreaCrop = photo.RCrop,
                    NumCopie = photo.Copie
                });
            }
            App.ActiveOrdine.NumeroCopie = ((EasyInfoVM)DataContext).TotFoto;
            ((EasyInfoVM)DataContext).FotoPrint.Clear();
            ((EasyInfoVM)DataContext).Notifica("FotoBordoBianco");
            ((EasyInfoVM)DataContext).Notifica("Ordinabile");
            if (CarrelloClick != null)
            {
                CarrelloClick(sender, e);
            }
        }

        private void BAddCarrello_Click(object sender, RoutedEventArgs e)
        {
            clickCarrello(sender, e);
        }

        /// <summary>
        /// Closing discards the books only after the user answers Yes; answering No returns with
        /// nothing changed. The reset matches the cancel path of OpenAddFoto.
        /// </summary>
        private void BChiudi_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult res = MessageBox.Show("Il tuo ordine non sarà aggiunto al carrello continuare?", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (res == MessageBoxResult.No)
            {
                return;
            }
            libro = null;
            ((EasyInfoVM)DataContext).LibriPrint.Clear();
            ((EasyInfoVM)DataContext).Notifica("Ordinabile");
            if (ChiudiClick != null)
            {
                ChiudiClick(sender, e);
            }
        }

        /// <summary>
        /// Each time the control becomes visible, the view model's Tipo is set to FULL_. An order
        /// with no files opens the photo picker. Otherwise the books are dropped and the order's
        /// files are reloaded into FotoPrint in batches.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                if (this.IsVisible == true)
                {
                    ((EasyInfoVM)DataContext).Tipo = "FULL_";
                    if (!DesignerProperties.GetIsInDesignMode(this))
                    {
                        if (App.ActiveOrdine.Files.Count == 0)
                        {
                            // Deferred to background priority so the picker opens after the
                            // visibility change has been processed rather than inside this
                            // handler.
                            Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => OpenAddFoto()));
                        }
                        else
                        {
                            libro = null;
                            ((EasyInfoVM)DataContext).LibriPrint.Clear();
                            ((EasyInfoVM)DataContext).Notifica("Ordinabile");
                            GLoad.Visibility = System.Windows.Visibility.Collapsed;
                            BLoad.Visibility = System.Windows.Visibility.Visible;
                            szFormato = ImageGeometry.ScaleSizeF(new SizeF((float)(App.ActiveOrdine.NodoFormato.XProp / (double)App.ActiveOrdine.NodoFormato.YProp), 1), 110, 110, true);


                            // AddFotoCarrello indexes this list with the batch cursor, so fine
                            // must be taken from its count right after.
                            fotoLoadedCarrello = App.ActiveOrdine.Files;
                            inizio = 0;
                            fine = fotoLoadedCarrello.Count;
                            pgFoto.Text = "";
                            Mouse.OverrideCursor = Cursors.Wait;
                            listPhoto.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => AddFotoCarrello()));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts a move drag of one thumbnail. The cursor is built from its ShowPath, and the
        /// payload carries its FullPath under the key fotos, the shape FotoDrop and CopertinaDrop
        /// expect. DoDragDrop blocks until the drop completes.
        /// </summary>
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CursorHelper.CreateCursor((FrameworkElement)sender, ((PhotoPrint)((FrameworkElement)sender).DataContext).ShowPath);


            Dictionary<string, List<string>> DDpayload = new Dictionary<string, List<string>>();
            DDpayload.Add("fotos", new List<string>());

            DDpayload["fotos"].Add(((PhotoPrint)((FrameworkElement)sender).DataContext).FullPath);
           

            DragDropEffects allowedEffects = DragDropEffects.Move;
            DragDrop.DoDragDrop((UIElement)sender, DDpayload, allowedEffects);

        }

        /// <summary>
        /// Toggles the main interaction panel showing EasyInfo[0]. If the panel is already up
        /// (bottom margin 55) with that entry, it slides out below by its height plus 10. Otherwise
        /// the page panel is hidden, the entry is selected, and the panel is snapped below at left
        /// 270 with opacity 0 before sliding up to 55.
        /// </summary>
        private void BLays_MouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            if (BInteraction.Margin.Bottom == 55 && (BInteraction.DataContext as EasyInfoVM).SelectedInfo == (BInteraction.DataContext as EasyInfoVM).EasyInfo[0])
            {
                AnimaInteraction(BInteraction, new Thickness(BInteraction.Margin.Left, 0, 0, -(BInteraction.Height + 10)));
            }
            else
            {
                // The running animation is removed first because an active margin animation
                // overrides any margin set directly.
                BPageInteraction.BeginAnimation(MarginProperty, null);
                BPageInteraction.Margin = new Thickness(518, 0, 0, -(260));

                (BInteraction.DataContext as EasyInfoVM).SelectedInfo = (BInteraction.DataContext as EasyInfoVM).EasyInfo[0];
                BInteraction.BeginAnimation(MarginProperty, null);
                BInteraction.Margin = new Thickness(270, 0, 0, -(BInteraction.Height + 10));
                BInteraction.Opacity = 0;
                AnimaInteraction(new Thickness(270, 0, 0, 55));
            }
        }

        private void Bclose_Click(object sender, RoutedEventArgs e)
        {
            AnimaInteraction(new Thickness(BInteraction.Margin.Left, 0, 0, -(BInteraction.Height + 10)));
        }

        private void AnimaInteraction(Thickness margin)
        {
            AnimaInteraction(BInteraction, margin);

        }
        /// <summary>
        /// Animates b's margin to the target over 400 ms together with a fade. A target bottom
        /// above 0, such as 55, fades in from 0 to 1; a negative bottom, as in the hidden
        /// positions, fades out from 1 to 0.
        /// </summary>
        private void AnimaInteraction(Border b, Thickness margin)
        {
            ThicknessAnimation anim = new ThicknessAnimation();
            anim.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 400));
            anim.From = b.Margin;
            anim.To = margin;
            DoubleAnimation anim2 = new DoubleAnimation();
            anim2.Duration = new Duration(new TimeSpan(0, 0, 0, 0, 400));
            if (margin.Bottom > 0)
            {
                anim2.From = 0;
                anim2.To = 1;
            }
            else
            {
                anim2.From = 1;
                anim2.To = 0;
            }
                
            b.BeginAnimation(MarginProperty, anim);
            b.BeginAnimation(OpacityProperty, anim2);
        }

        /// <summary>
        /// Applies whichever background pickers are showing to LibroSelezionato. The SfondiInfo at
        /// EasyInfo[1] sets the cover background and the SfondiPaginaInfo at EasyInfo[2] sets the
        /// page background, each taken from ImagesCopertine at its SelectedValue; the index is then
        /// written back unchanged.
        /// </summary>
        private void Bapply_Click(object sender, RoutedEventArgs e)
        {
            if (infocontent.Content is SfondiInfo)
            {
                SfondiInfo si = (SfondiInfo)(object)((EasyInfoVM)DataContext).EasyInfo[1];
                int sel = si.SelectedValue;
                ((EasyInfoVM)DataContext).LibroSelezionato.Copertina.Sfondo = si.ImagesCopertine[sel];
                si.SelectedValue = sel;
            }
            if (pagecontent.Content is SfondiPaginaInfo)
            {
                SfondiPaginaInfo si = (SfondiPaginaInfo)(object)((EasyInfoVM)DataContext).EasyInfo[2];
                int sel = si.SelectedValue;
                ((EasyInfoVM)DataContext).LibroSelezionato.SfondoPagina = si.ImagesCopertine[sel];
                si.SelectedValue = sel;
            }
        }

        /// <summary>
        /// Same toggle as BLays_MouseLeftButtonUp, but for EasyInfo[1] with the panel placed at
        /// left 396. Opacity is not set here, yet the fade still starts at 0 because
        /// AnimaInteraction sets From.
        /// </summary>
        private void BSfondi_MouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            if (BInteraction.Margin.Bottom == 55 && (BInteraction.DataContext as EasyInfoVM).SelectedInfo == (BInteraction.DataContext as EasyInfoVM).EasyInfo[1])
            {
                AnimaInteraction(BInteraction, new Thickness(BInteraction.Margin.Left, 0, 0, -(BInteraction.Height + 10)));
            }
            else
            {
                BPageInteraction.BeginAnimation(MarginProperty, null);
                BPageInteraction.Margin = new Thickness(518, 0, 0, -(260));

                (BInteraction.DataContext as EasyInfoVM).SelectedInfo = (BInteraction.DataContext as EasyInfoVM).EasyInfo[1];
                BInteraction.BeginAnimation(MarginProperty, null);
                BInteraction.Margin = new Thickness(396, 0, 0, -(BInteraction.Height + 10));
                AnimaInteraction(new Thickness(396, 0, 0, 55));
            }
        }

        /// <summary>
        /// Toggles the page panel, which sits at left 518 and hides at bottom -260. Opening it
        /// hides the main panel at once, without animation, and selects EasyInfo[2] on the page
        /// panel's view model.
        /// </summary>
        private void BSfondip_MouseLeftButtonUp(object sender, RoutedEventArgs e)
        {

            if (BPageInteraction.Margin.Bottom == 55)
            {
                AnimaInteraction(BPageInteraction, new Thickness(518, 0, 0, -(260)));
            }
            else
            {
                BInteraction.BeginAnimation(MarginProperty, null);
                BInteraction.Margin = new Thickness(BInteraction.Margin.Left, 0, 0, -(BInteraction.Height + 10));
                (BPageInteraction.DataContext as EasyInfoVM).SelectedInfo = (BPageInteraction.DataContext as EasyInfoVM).EasyInfo[2];
                AnimaInteraction(BPageInteraction, new Thickness(518, 0, 0, 55));

            }
        }

        private void Bclosep_Click(object sender, RoutedEventArgs e)
        {
            AnimaInteraction(BPageInteraction, new Thickness(518, 0, 0, -(260)));
        }

        /// <summary>
        /// Swaps the dragged page with the page it was dropped on inside LibroSelezionato. The
        /// source is found by FullPath, taking the first match, so a path not in the selected book
        /// is ignored. With pages A, B, C and C dropped on A: i1 is 0 and i2 is 2; refilling slot 0
        /// gives C, B, C and refilling slot 2 gives C, B, A. Dropping a page on itself leaves the
        /// list unchanged.
        /// </summary>
        private void FotoDrop(object sender, DragEventArgs e)
        {
            Dictionary<string, List<string>> payload = null;
            try
            {
                payload = (Dictionary<string, List<string>>)e.Data.GetData(typeof(Dictionary<string, List<string>>));
            }
            catch
            {
                // A failed GetData only shows the message; payload stays null and the check below
                // returns.
                MessageBox.Show("Invalid element");
            }
            if (payload == null) { return; }
            if (payload.Keys.Count == 0) { return; }

            if (payload.Keys.ToList()[0] == "fotos")
            {
                //manage foto
                string fullPath = payload["fotos"][0];
                PhotoPrint data = (PhotoPrint)((FrameworkElement)sender).DataContext;
                PhotoPrint dataD = ((EasyInfoVM)DataContext).LibroSelezionato.Pagine.Where(x => x.FullPath == fullPath).FirstOrDefault();

                if (data == null) { return; }
                if (dataD == null) { return; }
                int i1 = ((EasyInfoVM)DataContext).LibroSelezionato.Pagine.IndexOf(data);
                int i2 = ((EasyInfoVM)DataContext).LibroSelezionato.Pagine.IndexOf(dataD);


                data.Index = i2;
                dataD.Index = i1;

                ((EasyInfoVM)DataContext).LibroSelezionato.Pagine.RemoveAt(i1);
                ((EasyInfoVM)DataContext).LibroSelezionato.Pagine.Insert(i1, dataD);

                ((EasyInfoVM)DataContext).LibroSelezionato.Pagine.RemoveAt(i2);
                ((EasyInfoVM)DataContext).LibroSelezionato.Pagine.Insert(i2, data);

                e.Handled = true;
            }
        }
        /// <summary>
        /// Sets a cover image of LibroSelezionato from the first dragged path. An element tagged R
        /// sets the back cover, any other tag sets the front cover, and an element with no Tag
        /// ignores the drop.
        /// </summary>
        private void CopertinaDrop(object sender, DragEventArgs e)
        {
            if (((FrameworkElement)sender).Tag == null) { return; }
            
            Dictionary<string, List<string>> payload = null;
            try
            {
                payload = (Dictionary<string, List<string>>)e.Data.GetData(typeof(Dictionary<string, List<string>>));
            }
            catch
            {
                MessageBox.Show("Invalid element");
            }
            if (payload == null) { return; }
            if (payload.Keys.Count == 0) { return; }

            if (payload.Keys.ToList()[0] == "fotos")
            {
                //manage foto
                if (((FrameworkElement)sender).Tag.ToString() == "R")
                {
                    ((EasyInfoVM)DataContext).LibroSelezionato.Copertina.ImgRetroCopertina = new Uri(payload["fotos"][0]);
                }
                else
                {
                    ((EasyInfoVM)DataContext).LibroSelezionato.Copertina.ImgCopertina = new Uri(payload["fotos"][0]);
                }
            }

        }

    }
}
