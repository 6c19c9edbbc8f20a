/*
 * Renders the pages queued in ListaPagine to image files under a temporary "silver_print" folder,
 * one page at a time, and shows overlay boxes that offer related products, accessories, inserts
 * and a friends book. creaPage handles the head page, removes it and then reschedules itself on
 * the dispatcher, so the queue drains one page per pass while the progress bar advances. Each
 * ShowBox method does the same setup: it switches the menu tab when BCompoaser is checked,
 * requires a Grid parent, and stretches a new box over every row and column at the top of the Z
 * order. Most click handlers set App.h5Main.GoToCarello, close the window and raise AddToCarrello;
 * the "create" handlers then clear that event and add the chosen item.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Linq;
using Microsoft.Win32;
using TorvoLin.Manager;
using System.Windows.Controls;
using System.Diagnostics.Contracts;
using System.Windows.Threading;
using CalroBex.LibriElement;
using TorvoLin.LibriElement;
using CalroBex.StoreElement;
using CommonData;
using CalroBex;
using RenteTor;
using TorvoLin.MyUserControl;
using System.Drawing.Imaging;
using System.Drawing;
using PyInfoData;
using GarbeRel;

namespace TorvoLin.Composer
{
    /// <summary>
    /// Interaction logic for BookComposer.xaml
    /// </summary>
    public partial class BookComposer : Window
    {
        /// <summary>
        /// Renders the head of ListaPagine, writes it to disk, removes it and queues the next call.
        /// Each call handles exactly one page, and the chain ends only when the list is empty.
        /// </summary>
        private void creaPage()
        {
            // Empty queue is the stop condition: hit testing is turned back on and the progress
            // bar is hidden, ending the chain started by earlier calls.
            if (ListaPagine.Count == 0)
            {
                this.IsHitTestVisible = true;
                pbProgress.Visualizza(Visibility.Collapsed);
                return;
            }

            this.pbProgress.PerformStep();



            // Always the first page. It is removed only after its files are written, so idPage and
            // the queue advance together.
            CalroBex.LibriElement.PageBase aPage = ListaPagine[0];
            // A DPI of zero on the model falls back to 300.
            int DPI = aPage.Modello.DPI;
            if (DPI == 0)
                DPI = 300;

            // Surface in centimetres divided by 2.54 gives inches, and inches times DPI gives
            // pixels. For example, 21 cm at 300 DPI is 21 / 2.54 ≈ 8.27 in, which is about 2480
            // px.
            System.Windows.Size fullSize = CommonData.Utility.SizeSafe((aPage.Modello.SuperficieCM.Width / 2.54) * DPI, (aPage.Modello.SuperficieCM.Height / 2.54) * DPI);

            // Starts equal to fullSize and is replaced only when a maximum width is entered.
            System.Windows.Size reducedSize = CommonData.Utility.SizeSafe((aPage.Modello.SuperficieCM.Width / 2.54) * DPI, (aPage.Modello.SuperficieCM.Height / 2.54) * DPI);


            double W = 0;

            // TryParse leaves W at 0 on empty or non-numeric text, which means no reduced copy is
            // made.
            double.TryParse(xamlMaxWidth.Text, out W);

            if (W != 0)
                reducedSize = CommonData.Utility.SizeSafe(W, (W / (aPage.Modello.SuperficieCM.Width / aPage.Modello.SuperficieCM.Height )));


            // The canvas is built at the page DPI and is disposed once both outputs are written.
            var canvas = TorvoLin.LibriElement.PageBaseManager.LoadPage(aPage,DPI, new TorvoLin.Manager.SyncManager());


            // Creates the output folder if needed. When a width is set, a subfolder named after
            // W's text keeps the reduced copies for each width apart.
            if (!Directory.Exists(HaltoPath.CombinaPathTemp("silver_print")))
                Directory.CreateDirectory(HaltoPath.CombinaPathTemp("silver_print"));

            if (W != 0)
            {
                if (!Directory.Exists(HaltoPath.CombinaPathTemp("silver_print") + "\\" + W.ToString() + "\\"))
                    Directory.CreateDirectory(HaltoPath.CombinaPathTemp("silver_print") + "\\" + W.ToString() + "\\");
                
            }

        
            // The full-size file is written first because the reduced bitmap below is made by
            // reading that file back from disk.
            if (xmalPng.IsChecked == true)
            {
                // Files are numbered by idPage padded to four digits, so idPage 7 gives
                // "0007.jpg".
                RenteTor.DrawManager.CanvasToImageFile(HaltoPath.CombinaPathTemp("silver_print") + "\\" + idPage.ToString().PadLeft(4, '0') + ".jpg",
                                                      canvas,  fullSize, fullSize,0, DrawManager.PageArea.Full, DPI, false);
                if (W != 0)
                {

                    // The bitmap takes reducedSize, with its fractional pixels cut off by the int
                    // casts.
                    using (Bitmap bm = new Bitmap((int)reducedSize.Width, (int)reducedSize.Height))
                    {
                        using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bm))
                        {
                            using (System.Drawing.Image i = System.Drawing.Image.FromFile(HaltoPath.CombinaPathTemp("silver_print") + "\\" + idPage.ToString().PadLeft(4, '0') + ".jpg"))
                            {
                                // Bicubic interpolation with antialiasing sets the resampling
                                // quality used when the full image is scaled down.
                                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bicubic;
                                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                                // Scales the whole full-size image (rectangle fullSize) into the reduced
                                // rectangle reducedSize.
                                g.DrawImage(i, new Rectangle(0, 0, (int)reducedSize.Width, (int)reducedSize.Height), new Rectangle(0, 0, (int)fullSize.Width, (int)fullSize.Height), System.Drawing.GraphicsUnit.Pixel);
                                g.Dispose();
                                i.Dispose();
                            }

                            bm.Save(HaltoPath.CombinaPathTemp("silver_print") + "\\" + W.ToString() + "\\" + idPage.ToString().PadLeft(4, '0') + ".jpg", System.Drawing.Imaging.ImageFormat.Png);
                            bm.Dispose();
                        }

                    }

                    // A second reduced output is rendered directly from the canvas into the width
                    // subfolder, with the source size fullSize and the target size reducedSize.
                    RenteTor.DrawManager.CanvasToImageFile(HaltoPath.CombinaPathTemp("silver_print") + "\\" + W.ToString() + "\\" + idPage.ToString().PadLeft(4, '0') + ".png",
                                                     canvas, fullSize, reducedSize, 0, DrawManager.PageArea.Full, DPI, true);
                }
            }
            else
            {
                // With xmalPng unchecked, only the full-size file is written, through the overload
                // that takes extra arguments.
                RenteTor.DrawManager.CanvasToImageFile(HaltoPath.CombinaPathTemp("silver_print") + "\\" + idPage.ToString().PadLeft(4, '0') + ".jpg",
                                                  canvas, fullSize, fullSize, 0, DrawManager.PageArea.Full, DPI, 0, false, false);
            }

            // Releases the canvas before the next page is loaded, so only one page canvas exists
            // at a time.
            TorvoLin.LibriElement.PageBaseManager.Dispose(canvas);


            canvas = null;

            // Numbering and queue advance only after a page's files exist.
            idPage++;
            ListaPagine.RemoveAt(0);

            // Collect, wait for finalizers, then collect again, so objects freed by finalizers are
            // also reclaimed before the next page is rendered.
            GC.Collect(10, GCCollectionMode.Forced);
            GC.WaitForPendingFinalizers();
            GC.Collect(10, GCCollectionMode.Forced);

            // Queued at Background priority instead of called directly. Input and rendering get to
            // run between pages, and the stack does not grow with the page count.
            BAdd.Dispatcher.BeginInvoke(new Action(creaPage), DispatcherPriority.Background);

        }

        /// <summary>
        /// Hides accessoridet, then shows it only if the current format's product has detail data
        /// with at least one format ID. When the detail data is null, it goes straight to frame
        /// selection. When the detail data exists but its list is empty, neither happens.
        /// </summary>
        void OpenSceltaAccessorio()
        {
            accessoridet.Visibility = System.Windows.Visibility.Collapsed;

            ProductInfo pr = App.storeViewModel.GetFormato(FormatoCorrente);
            if (pr.ItemDettaglio != null)
            {
                if (pr.ItemDettaglio.IDFormati.Count > 0)
                {
                    accessoridet.Init(pr.ItemDettaglio);
                    accessoridet.Visibility = System.Windows.Visibility.Visible;
                    // The visibility handler is attached each time the panel is shown from here.
                    accessoridet.IsVisibleChanged += cc_IsVisibleChanged;

                }
            }
            else
            {
                SelezionaCorniceQuadroLibro();
            }
        }


        void SelezionaCorniceQuadroLibro()
        {
            // Acts only when the book has a cover frame. A modified current page is refreshed
            // before the frame dialog opens, and the accessory data is updated after the dialog.
            if (Libro.Property.QuadroCopertina != null)
            {
                if (PManager.Modified)
                    RefreshPagina(PageIndex);

                wquadrolibro.OpenQuadroLibro(this, Libro);
                AggiornaDatiAccessori();
            }
        }


        /// <summary>
        /// Returns true only when the related-products box actually opens. The product must have at
        /// least one related tag, and LoadData must report more than zero items.
        /// </summary>
        private bool ShowBoxCorrelati(System.Windows.FrameworkElement Parent)
        {
            if (BCompoaser.IsChecked == true)
                menu.SelectedValue = tabGenerale.Visibility == System.Windows.Visibility.Collapsed ? tabFotoquadro : tabGenerale;

            if (!(Parent is System.Windows.Controls.Grid))
                return false;


            ProductInfo pr = App.GetFormato(OrdineLibro);

            if (pr != null && pr.TagsCorrelati != null && pr.TagsCorrelati.Count > 0)
            {

                boxcorrelati bx = new boxcorrelati();
                if (bx.LoadData(pr.TagsCorrelati, pr.ItemInfo.DesBreve)>0)
                {
                    // Removing each handler before adding it leaves a single subscription per
                    // handler.
                    bx.ClickCorrelatiCreaOra -= bx_ClickCorrelatoCreaOra;
                    bx.ClickCorrelatiCreaOra += bx_ClickCorrelatoCreaOra;

                    bx.ClickCorrelatiNoGrazie -= bx_ClickNoGrazie;
                    bx.ClickCorrelatiNoGrazie += bx_ClickNoGrazie;

                    // The box spans every row and column of the parent. Max(1, …) covers a Grid
                    // with no definitions, which still has one implicit row and column, and keeps
                    // the span at least 1. The maximum Z index keeps the box above its siblings.
                    int rowCount = Parent is Grid && (Parent as Grid).RowDefinitions != null ? (Parent as Grid).RowDefinitions.Count : 0;
                    int colCount = Parent is Grid && (Parent as Grid).ColumnDefinitions != null ? (Parent as Grid).ColumnDefinitions.Count : 0;
                    Grid.SetColumnSpan(bx, Math.Max(1, colCount));
                    Grid.SetRowSpan(bx, Math.Max(1, rowCount));
                    Panel.SetZIndex(bx, int.MaxValue);
                    if (bx.OpenBoxCorrelati(0, Parent))
                        return true;
                }
            }

            return false;

        }

        /// <summary>
        /// Same setup as the related-products box, but it needs only a non-null product and passes
        /// OrdineLibro to the box. popOpen holds the box until Bx_OnDispose clears it.
        /// </summary>
        private bool ShowBoxAccessori(System.Windows.FrameworkElement Parent)
        {
            if (BCompoaser.IsChecked == true)
                menu.SelectedValue = tabGenerale.Visibility == System.Windows.Visibility.Collapsed ? tabFotoquadro : tabGenerale;

            if (!(Parent is System.Windows.Controls.Grid))
                return false;


            ProductInfo pr = App.GetFormato(OrdineLibro);

            if (pr != null)
            {

                var bx = new TorvoLin.MyUserControl.boxaccessori();
                popOpen= bx;
             
                if (bx.LoadData(pr.TagsCorrelati, pr.ItemInfo.DesBreve) > 0)
                {

                    bx.ClickFunction -= Bx_ClickFunction;
                    bx.ClickFunction += Bx_ClickFunction;

                    bx.ClickAccessoriNoGrazie-= bx_ClickNoGrazieAcc;
                    bx.ClickAccessoriNoGrazie += bx_ClickNoGrazieAcc;

                    bx.OnDispose += Bx_OnDispose;



                    int rowCount = Parent is Grid && (Parent as Grid).RowDefinitions != null ? (Parent as Grid).RowDefinitions.Count : 0;
                    int colCount = Parent is Grid && (Parent as Grid).ColumnDefinitions != null ? (Parent as Grid).ColumnDefinitions.Count : 0;
                    Grid.SetColumnSpan(bx, Math.Max(1, colCount));
                    Grid.SetRowSpan(bx, Math.Max(1, rowCount));
                    Panel.SetZIndex(bx, int.MaxValue);
                    if (bx.OpenBoxCorrelati(0, Parent, OrdineLibro))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// When the accessories box is disposed, resets the price text to the placeholder and drops
        /// the popOpen reference.
        /// </summary>
        private void Bx_OnDispose(object sender, RoutedEventArgs e)
        {
            tbPrezzo.Text = "Totale: --- ";
            popOpen = null;
        }

        /// <summary>
        /// Dispatches on the clicked Button's Tag and on its Content text compared in lower case.
        /// PManager is marked modified for any button click, even one with no Tag.
        /// </summary>
        private void Bx_ClickFunction(object sender, System.Windows.RoutedEventArgs e)
        {
            if (e.OriginalSource is System.Windows.Controls.Button)
            {
                if (PManager != null)
                {
                    PManager.Modified = true;
                }

                var tag = (e.OriginalSource as System.Windows.Controls.Button).Tag;
                var ct = (e.OriginalSource as System.Windows.Controls.Button).Content.ToString();
                
                if (tag != null)
                {
                    if (tag.ToString() == "copertina")
                    {
                        CopertinaCommandExecuted(sender, e);
                        return;
                    }

                    // Unchecks BCompoaser. "modifica" opens the first Faceoff page for editing.
                    // Any other label deletes the first Faceoff page, with PageIndex set to it
                    // before deletePage(true), and then refreshes the accessory data. With no
                    // Faceoff page, control falls through to the other tag checks.
                    if (tag.ToString() == "faceoff")
                    {
                        BCompoaser.IsChecked = false;

                        if (ct.ToLower() == "modifica")
                        {

                            for (int i = 0; i < Libro.Pagine.Count; i++)
                            {
                                if (Libro.Pagine[i].Tipo == BaseType.Faceoff)
                                {
                                    ApriModificaPagina(i);
                                    return;
                                }
                            }
                        }
                        else
                        {
                            for (int i = 0; i < Libro.Pagine.Count; i++)
                            {
                                if (Libro.Pagine[i].Tipo == BaseType.Faceoff)
                                {
                                    PageIndex = i;
                                    deletePage(true);
                                    AggiornaDatiAccessori();
                                    return;
                                }
                            }
                        }

                    }

                    if (tag.ToString() == "genitori")
                    {
                        // "aggiungi" always runs the parents command. "modifica" runs it too when
                        // the book has no pockets; otherwise it leaves composer mode and opens the
                        // pocket view.
                        if (ct.ToLower() == "aggiungi")
                        {
                            GenitoriCommandExecuted(sender, e);
                            return;
                        }
                        if (ct.ToLower() == "modifica")
                        {
                            if (Libro.LibriPockets.Count == 0)
                            {
                                GenitoriCommandExecuted(sender, e);
                                return;
                            }

                            if (BCompoaser.IsChecked == true)
                                BCompoaser.IsChecked = false;
                            BVisPocket.IsChecked = true;
                            PocketsView_Click(sender, e);

                            return;
                        }
                    }
                    else if (tag.ToString() == "pocket")
                    {
                        // Same pattern as "genitori", using the pocket command.
                        if (ct.ToLower() == "aggiungi")
                        {
                            PocketCommandExecuted(sender, e);
                            return;
                        }
                        if (ct.ToLower() == "modifica")
                        {
                            if (Libro.LibriPockets.Count == 0)
                            {
                                PocketCommandExecuted(sender, e);
                                return;
                            }

                            if (BCompoaser.IsChecked == true)
                                BCompoaser.IsChecked = false;
                            BVisPocket.IsChecked = true;
                            PocketsView_Click(sender, e);

                            return;
                        }
                    }
                    else if (tag.ToString() == "carta")
                    {
                        CartaCommandExecuted(sender, e);
                        return;
                    }
                    else if (tag.ToString() == "scatola")
                    {
                        // "elimina" asks for confirmation. Yes clears OrdineScatola and its flag
                        // and then refreshes the accessories. Any other label opens the box
                        // command.
                        if (ct.ToLower() == "elimina") { 
                            MessageBoxResult result = MessageBox.Show(this, "Eliminare il prodotto inserito", "Conferma", MessageBoxButton.YesNo, MessageBoxImage.Question);

                            if (result == MessageBoxResult.No)
                                return;

                            OrdineLibro.OrdineScatola=null;
                            OrdineLibro.OrdineScatolaInserito = false;
                            AggiornaDatiAccessori();
                        }
                        else
                             ValigiaCommandExecuted(sender, e);

                    }


                }
            }
        }


        /// <summary>
        /// Offers the MagazineHQ insert. Returns false without showing anything when an insert
        /// already exists and is flagged as inserted, or when the product's HasMagazineHQ is FALSE.
        /// </summary>
        private bool ShowBoxMagazineHQ(System.Windows.FrameworkElement Parent)
        {
            if (BCompoaser.IsChecked == true)
                menu.SelectedValue = tabGenerale.Visibility == System.Windows.Visibility.Collapsed ? tabFotoquadro : tabGenerale;

            if (!(Parent is System.Windows.Controls.Grid))
                return false;
            bool ins = false;


            // A null flag counts as inserted. So an existing OrdineInserto with a null or true
            // flag blocks the box, while a false flag lets it show.
            if (!OrdineLibro.OrdineInsertoInserito.HasValue)
                ins = true;
            else
                ins = OrdineLibro.OrdineInsertoInserito.Value;

            if (OrdineLibro.OrdineInserto != null && ins)
                return false;


            ProductInfo pr = App.GetFormato(OrdineLibro);

            if (pr != null && pr.ItemInfo.HasMagazineHQ != TipoInserto.FALSE)
            {

                boxmagazinehq bx = new boxmagazinehq();
                bx.ClickMHQCreaOra -= bx_ClickMHQCreaOra;
                bx.ClickMHQCreaOra += bx_ClickMHQCreaOra;
                bx.ClickMHQNoGrazie -= bx_ClickNoGrazie;
                bx.ClickMHQNoGrazie += bx_ClickNoGrazie;
                int rowCount = Parent is Grid && (Parent as Grid).RowDefinitions != null ? (Parent as Grid).RowDefinitions.Count : 0;
                int colCount = Parent is Grid && (Parent as Grid).ColumnDefinitions != null ? (Parent as Grid).ColumnDefinitions.Count : 0;
                Grid.SetColumnSpan(bx, Math.Max(1, colCount));
                Grid.SetRowSpan(bx, Math.Max(1, rowCount));
                Panel.SetZIndex(bx, int.MaxValue);
                if (bx.OpenBoxMagazineHQ(0, Parent))
                    return true;
            }

            return false;

        }

        /// <summary>
        /// Same gating as the MagazineHQ box, but it checks HasInserto and opens the pre-cart
        /// insert box.
        /// </summary>
        private bool ShowBoxPrimaDelCarrello(System.Windows.FrameworkElement Parent)
        {
            if (BCompoaser.IsChecked == true)
                menu.SelectedValue = tabGenerale.Visibility == System.Windows.Visibility.Collapsed ? tabFotoquadro : tabGenerale;

            if (!(Parent is System.Windows.Controls.Grid))
                return false;
            bool ins = false;


            if (!OrdineLibro.OrdineInsertoInserito.HasValue)
                ins = true;
            else
                ins = OrdineLibro.OrdineInsertoInserito.Value;

            if (OrdineLibro.OrdineInserto != null && ins)
                return false;

            ProductInfo pr = App.GetFormato(OrdineLibro);

            if (pr != null && pr.ItemInfo.HasInserto != TipoInserto.FALSE)
            {


                boxprimadelcarrello bx = new boxprimadelcarrello();
                 bx.ClickCreaOra -= bx_ClickCreaOra;
                    bx.ClickCreaOra += bx_ClickCreaOra;
                    bx.ClickNoGrazie += bx_ClickNoGrazie;
                    bx.ClickCreaOra += bx_ClickNoGrazie;
                int rowCount = Parent is Grid && (Parent as Grid).RowDefinitions != null ? (Parent as Grid).RowDefinitions.Count : 0;
                int colCount = Parent is Grid && (Parent as Grid).ColumnDefinitions != null ? (Parent as Grid).ColumnDefinitions.Count : 0;
                Grid.SetColumnSpan(bx, Math.Max(1, colCount));
                Grid.SetRowSpan(bx, Math.Max(1, rowCount));
                Panel.SetZIndex(bx, int.MaxValue);
                if (bx.OpenBoxPrimaDelCarrello(0, Parent))
                    return true;
            }

            return false;

        }


        /// <summary>
        /// Same gating, using OrdineFriend and OrdineFriendInserito, for products whose HasFriend
        /// is not FALSE.
        /// </summary>
        private bool ShowBoxFriendBook(System.Windows.FrameworkElement Parent)
        {
            if (BCompoaser.IsChecked == true)
                menu.SelectedValue = tabGenerale.Visibility == System.Windows.Visibility.Collapsed ? tabFotoquadro : tabGenerale;

            if (!(Parent is System.Windows.Controls.Grid))
                return false;
            bool ins = false;


            if (!OrdineLibro.OrdineFriendInserito.HasValue)
                ins = true;
            else
                ins = OrdineLibro.OrdineFriendInserito.Value;

            if (OrdineLibro.OrdineFriend != null && ins)
                return false;

            ProductInfo pr = App.GetFormato(OrdineLibro);

            if (pr != null && pr.ItemInfo.HasFriend != TipoInserto.FALSE)
            {


                boxfriendbook bx = new boxfriendbook();
                bx.ClickCreaOra -= bx_ClickCreaOraFriend;
                bx.ClickCreaOra += bx_ClickCreaOraFriend;
                bx.ClickNoGrazie += bx_ClickNoGrazie;
                bx.ClickCreaOra += bx_ClickNoGrazie;
                // The friend type is stored on the box, and bx_ClickCreaOraFriend reads it back
                // from the sender's Tag.
                bx.Tag = pr.ItemInfo.TipoFriend;
                int rowCount = Parent is Grid && (Parent as Grid).RowDefinitions != null ? (Parent as Grid).RowDefinitions.Count : 0;
                int colCount = Parent is Grid && (Parent as Grid).ColumnDefinitions != null ? (Parent as Grid).ColumnDefinitions.Count : 0;
                Grid.SetColumnSpan(bx, Math.Max(1, colCount));
                Grid.SetRowSpan(bx, Math.Max(1, rowCount));
                Panel.SetZIndex(bx, int.MaxValue);
                if (bx.OpenBoxFriendBook(0, Parent,pr.ItemInfo.TipoFriend))
                    return true;
            }

            return false;

        }

        /// <summary>
        /// Declining closes the window and raises AddToCarrello, but does not clear the event,
        /// unlike the "create" handlers.
        /// </summary>
        private void bx_ClickNoGrazie(object sender, System.Windows.RoutedEventArgs e)
        {
            App.h5Main.GoToCarello = true;
            this.Close();
            if (AddToCarrello != null)
                AddToCarrello(this, new EventArgs());
        }


        private void bx_ClickNoGrazieAcc(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        /// <summary>
        /// After closing and raising AddToCarrello once, the event is cleared so it cannot fire
        /// again. The "MagazineGold" insert is added only after the window has closed.
        /// </summary>
        void bx_ClickCreaOra(object sender, System.Windows.RoutedEventArgs e)
        {
            App.h5Main.GoToCarello = true;
            this.Close();
            if (AddToCarrello != null)
                AddToCarrello(this, new EventArgs());

            AddToCarrello = null;
            AggiungiInserto("MagazineGold");
        }


        void bx_ClickCorrelatoCreaOra(object sender, System.Windows.RoutedEventArgs e)
        {

          
            // The box passes the chosen product as OriginalSource. A null product shows a message
            // and stops; a different type would make this cast throw.
            ProductInfo pr = (ProductInfo)e.OriginalSource;

            if (pr == null)
            {
                MessageBox.Show("Prodotto non trovato aggiorna il tuo listino o contatta il nostro servizio clienti ");
                return;
            }
            
            // Builds a new order from the product and gives it the price-list node found for the
            // product's format.
            Ordine aOrdine = OrdineManager.CreaNuovoOrdine(pr.ItemInfo);
            var aNodoFormato = App.Listino.GetNodoByFormato(pr.ItemInfo.IDFormato);
            NodoValueFormatoInfo nf = aNodoFormato;

            aOrdine.NodoFormato = nf;


            App.h5Main.GoToCarello = true;
            this.Close();
            if (AddToCarrello != null)
                AddToCarrello(this, new EventArgs());

            AddToCarrello = null;
            // The related product goes to the store cart with TipoComposer.None once this window
            // has closed.
            App.storeViewModel.AggiungiCarrello(pr, TipoComposer.None);
        }


        void bx_ClickMHQCreaOra(object sender, System.Windows.RoutedEventArgs e)
        {
            App.h5Main.GoToCarello = true;
            this.Close();
            if (AddToCarrello != null)
                AddToCarrello(this, new EventArgs());

            AddToCarrello = null;
            // Same close-and-raise sequence, then adds the "MagazineHQ" insert.
            AggiungiInserto("MagazineHQ");
        }

        void bx_ClickCreaOraFriend(object sender, System.Windows.RoutedEventArgs e)
        {
            App.h5Main.GoToCarello = true;
            this.Close();
            if (AddToCarrello != null)
                AddToCarrello(this, new EventArgs());

            AddToCarrello = null;
            // The sender must be the friend box, whose Tag holds a TipoFriends value.
            AggiungiFriendsBook((TipoFriends)((FrameworkElement)sender).Tag);
        }

        /// <summary>
        /// Acts only when OrdineFriendInserito is exactly false. A null flag also takes the
        /// "already added" branch, because null does not equal false.
        /// </summary>
        private static void AggiungiFriendsBook(TipoFriends tp)
        {
            if (OrdineLibro.OrdineFriendInserito == false) { 
                // The book's own format must still be in the catalogue.
                if (App.GetFormato(OrdineLibro) == null)
                {
                    MessageBox.Show("Il formato del tuo libro non è più disponibile ");
                    return;
                }

                ProductInfo pr = null;

                // Each friend type maps to a Tag0 value, and the first matching format is used. A
                // type not listed here leaves pr null, which leads to the "not found" message.
                switch (tp)
                {
                    case TipoFriends.FriendsBookPocket:
                        pr = App.storeViewModel.AllFormati.Where(x => x.Tag0 == "FriendBook").FirstOrDefault();
                        break;
                    case TipoFriends.FriendsBook3030Pro:
                        pr = App.storeViewModel.AllFormati.Where(x => x.Tag0 == "FriendBookProf30x30").FirstOrDefault();
                        break;
                    case TipoFriends.FriendsBook3040Pro:
                        pr = App.storeViewModel.AllFormati.Where(x => x.Tag0 == "FriendBookProf30x40").FirstOrDefault();
                        break;
                   

                }
               

                if (pr == null)
                {

                    MessageBox.Show("Prodotto Friends' Books non trovato aggiorna il tuo listino o contatta il nostro servizio clienti ");
                    return;
                }


                // Clones the friend order from the book order, sets the flag on both orders and
                // raises change notifications for both properties.
                OrdineLibro.OrdineFriend = OrdineManager.ClonaOrdineFriend(pr.ItemInfo, OrdineLibro);
                OrdineLibro.OrdineFriendInserito = true;
                OrdineLibro.NotifyPropertyChanged("OrdineFriend");
                OrdineLibro.NotifyPropertyChanged("OrdineFriendInserito");
                OrdineLibro.OrdineFriend.OrdineFriendInserito = true;
            }
            else
            {
                System.Windows.MessageBox.Show("Friends' book' già inseriti ");
            }

        }
    }
}
