/*
 * Builds book pages automatically from the photo list held in the tabFoto view model, and holds
 * the page-reset and calendar helpers that this depends on. ComponiPDFMAC pads the book with
 * cloned pages and then lays the photos out on each page. PhotoOnPage lays them out as
 * contact-sheet grids through CreaPaginaProvino. Each page is loaded into a canvas that
 * PManager.CVSParent points at, is cleared with ResetPagina, and gets photo elements through
 * PManager. Its thumbnail is then refreshed and the canvas is serialized back into PageBase.XAML,
 * so CVSParent must be set before any reset or element call.
 */
#region Using directives

using TorvoLin.GraficheElement;
using TorvoLin.Manager;
using TorvoLin.ViewModel;
using GarbeRel;
using CalroBex.LibriElement;
using CalroBex.StoreElement;
using System;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;

using CommonData;

#endregion


namespace TorvoLin.Composer
{

    public partial class BookComposer : Window, IDisposable
    {
        /// <summary>
        /// Lays photos onto every page, starting at photo index id; the running index carries over
        /// from page to page through a single local that is bumped inside each branch and again at
        /// the loop end. The wait cursor, the progress bar and the disabled window stay in effect
        /// until the whole loop finishes.
        /// </summary>
        public void ComponiPDFMAC(int id)
        {
           
            Mouse.OverrideCursor = Cursors.Wait;
            SyncManager sync = new SyncManager();
         
            this.txtProgress.Text = "Generazione libro...";
            this.pbProgress.Padre = this.grdProgress;
            this.IsHitTestVisible = false;
            this.pbProgress.Visualizza(Visibility.Visible);
            this.pbProgress.Value = 0;
            // Four photos are left out of the page count for a Copertina: the two it takes at id
            // and the final two, placed on the cover by index Count-2 and Count-1.
            int QtaFotoSelez = ((FotosVM)tabFoto.DataContext).Fotos.Count - 4;
            // With a cover, ordinary pages stop before those final two, so they are not laid
            // twice.
            int fineFoto = ((FotosVM)tabFoto.DataContext).Fotos.Count - (Libro.Pagine.Exists(x => x is Copertina) ? 2 : 0);
            

            // Ordinary pages hold two photos each, so for example 20 photos with a cover give 16 /
            // 2 = 8 pages, plus one for the cover below.
            int pCorrette = (QtaFotoSelez / 2);
            int pCorretteX = Libro.pagineTotali;

            // Pages are appended only for books whose required page count differs from their
            // total. A cover or a FaceOff page raises both targets by one, because neither one
            // holds ordinary photos.
            if (Libro.pagineObbligatorie != Libro.pagineTotali)
            {
                if (Libro.CopertinaType != CopertinaTypes.NoCopertina)
                {
                    pCorrette++;
                    pCorretteX++;
                }
                if (Libro.Property.HasFaceOffPers != TipoFaceOff.None)
                {
                    pCorrette++;  //foff pagina
                    pCorretteX++;  //foff pagina
                }

                // Padding stops at the lower of the two targets. With pCorrette 9 and pCorretteX
                // 13, an 8-page book gets a single page added and ends at 9.
                while (Libro.Pagine.Count < pCorrette && Libro.Pagine.Count<pCorretteX)
                {
                  

                    PageBase pa = new PageBase();
                    // Each new page copies the model of the current last page and starts as an
                    // empty canvas, so the book must already hold at least one page.
                    pa.Modello = Libro.Pagine[Libro.Pagine.Count - 1].Modello.Clone();
                    pa.XAML = this.XamlCanvasVuoto;
                    pa.PageStato = CalroBex.LibriElement.IStatoPage.NonModificata;
                    pa.NomePagina = Guid.NewGuid().ToString();
                    pa.IgnoraLogoCoverInfoAggiuntive = App.IsBrivobex;
                    Libro.Pagine.Add(pa);
                }
            }

            this.pbProgress.Maximum = Libro.Pagine.Count;
            foreach (PageBase item in Libro.Pagine)
            {

                // The bar steps before any skip, so it still reaches Maximum when trailing pages
                // get no photos.
                this.pbProgress.PerformStep();

                // Pages are still stepped once photos run out (ordinary pages once they reach
                // fineFoto), but nothing is placed on them and their XAML is left as it was.
                if (id >= ((FotosVM)tabFoto.DataContext).Fotos.Count || (id >= fineFoto && !(item is Copertina) && !(item is FaceOff)))
                    continue;

                // FaceOff pages never take photos and do not advance id.
                if (item is FaceOff)
                {
                    // Only when the FaceOff page is the one on screen, its griglia, BRDSelect and
                    // Line children are gathered first and then removed from the live canvas, so
                    // the Children collection is not changed while it is being enumerated.
                    if (Libro.Pagine.IndexOf(item) == this.PageIndex)
                    {
                        List<UIElement> itemss = new List<UIElement>();
                        foreach (UIElement ssss in (brdCanvas.Child as Canvas).Children)
                        {
                            if (ssss is griglia)
                            {
                                itemss.Add(ssss);
                            }

                            if (ssss is BRDSelect)
                            {
                                itemss.Add(ssss);
                            }
                            if (ssss is Line)
                            {
                                itemss.Add(ssss);
                            }
                        }

                        foreach (UIElement q in itemss)
                        {
                            (brdCanvas.Child as Canvas).Children.Remove(q);
                        }
                    }
                    continue;
                }

                Canvas c = null;
                // The page on screen is edited in place on the live canvas; every other page is
                // loaded into an off-screen canvas for this pass.
                if (Libro.Pagine.IndexOf(item) == this.PageIndex)
                {
                    c = brdCanvas.Child as Canvas;
                }
                else
                {
                    c = TorvoLin.LibriElement.PageBaseManager.LoadPage(item, sync);

                    // Sizes in centimetres become device units as cm * DPIBase / 2.54; at DPIBase
                    // 96 a 30 cm width gives about 1133.9. Layout is forced only when both
                    // dimensions are numbers.
                    if (!double.IsNaN(item.Modello.SuperficieCM.Width))
                    {
                        if (!double.IsNaN(item.Modello.SuperficieCM.Height))
                        {
                            
                            c.Measure(Utility.SizeSafe(item.Modello.SuperficieCM.Width * (DPIBase / 2.54), item.Modello.SuperficieCM.Height * (DPIBase / 2.54)));
                           
                            c.Arrange(new Rect(Utility.SizeSafe(item.Modello.SuperficieCM.Width * (DPIBase / 2.54), item.Modello.SuperficieCM.Height * (DPIBase / 2.54))));
                        }
                    }
                }
                
                // CVSParent has to point at this canvas before ResetPagina, because the background
                // and element removal inside it act on CVSParent.
                this.PManager.CVSParent = c;
                this.ResetPagina(item, aggiornafoto: true);

                ZentazoElement ha = null;
                if (item is Copertina){
                    ha = this.PManager.AggiungiElemento(((FotosVM)tabFoto.DataContext).Fotos[id].FullPath, new Point(50.0, 50.0), ZentazoElementType.ImageBackGround, ((FotosVM)tabFoto.DataContext).Fotos[id].KeyFile);
                    ha.Adatta("half");
     
                    // The first cover photo is fitted to half size and aligned top-left inside a
                    // rectangle that starts at the middle of the page, so it sits in the right
                    // half.
                    ha.Allinea(ZentazoElementHAlign.Left, ZentazoElementVAlign.Top, new Rect(item.Modello.SuperficieCM.Width * (DPIBase / 2.54) / 2.0, 0, item.Modello.SuperficieCM.Width * (DPIBase / 2.54) / 2.0, item.Modello.SuperficieCM.Height * (DPIBase / 2.54)));
                    ((FotosVM)tabFoto.DataContext).Fotos[id].SetUsed(1, Libro.NascondiFotoUsate);

                    ha.TestoQRCode = ((FotosVM)tabFoto.DataContext).Fotos[id].TestoQRCode;
                    // Within the cover branch id advances once; the second advance happens at the
                    // bottom of the loop. The second photo is placed only when one remains.
                    id++;

                    if (id < ((FotosVM)tabFoto.DataContext).Fotos.Count)
                    {
                        // The second cover photo starts where the first one ends: half the page
                        // width plus the first element's WidthContent.
                        double tmpWidth = item.Modello.SuperficieCM.Width * (DPIBase / 2.54) / 2.0 + ha.WidthContent;
                        ha = this.PManager.AggiungiElemento(((FotosVM)tabFoto.DataContext).Fotos[id].FullPath, new Point(50.0, 50.0), ZentazoElementType.ImageBackGround, ((FotosVM)tabFoto.DataContext).Fotos[id].KeyFile);
                        ha.Adatta("half");
                       
                        ha.Allinea(ZentazoElementHAlign.Left, ZentazoElementVAlign.Top, new Rect(tmpWidth, 0, item.Modello.SuperficieCM.Width * (DPIBase / 2.54), item.Modello.SuperficieCM.Height * (DPIBase / 2.54)));
                        ((FotosVM)tabFoto.DataContext).Fotos[id].SetUsed(1, Libro.NascondiFotoUsate);
                        ha.TestoQRCode = ((FotosVM)tabFoto.DataContext).Fotos[id].TestoQRCode;
                    }
                    
                    //inversione
                    // With a single photo in the list there is no Count-2 photo for the left half.
                    if (((FotosVM)tabFoto.DataContext).Fotos.Count > 1)
                    {
                        ha = this.PManager.AggiungiElemento(((FotosVM)tabFoto.DataContext).Fotos[((FotosVM)tabFoto.DataContext).Fotos.Count-2].FullPath, new Point(50.0, 50.0), ZentazoElementType.ImageBackGround, ((FotosVM)tabFoto.DataContext).Fotos[((FotosVM)tabFoto.DataContext).Fotos.Count-2].KeyFile);
                        ha.Adatta("half");
                        // The photo at Count-2 is aligned left against the full page rectangle, so
                        // it starts at the left edge.
                        ha.Allinea(ZentazoElementHAlign.Left, ZentazoElementVAlign.Top, new Rect(0, 0, item.Modello.SuperficieCM.Width * (DPIBase / 2.54), item.Modello.SuperficieCM.Height * (DPIBase / 2.54)));
                        ((FotosVM)tabFoto.DataContext).Fotos[((FotosVM)tabFoto.DataContext).Fotos.Count - 2].SetUsed(1, Libro.NascondiFotoUsate);
                    }

                    ha = this.PManager.AggiungiElemento(((FotosVM)tabFoto.DataContext).Fotos[((FotosVM)tabFoto.DataContext).Fotos.Count - 1].FullPath, new Point(50.0, 50.0), ZentazoElementType.ImageBackGround, ((FotosVM)tabFoto.DataContext).Fotos[((FotosVM)tabFoto.DataContext).Fotos.Count - 1].KeyFile);
                    ha.Adatta("half");
                    // The last photo is aligned right inside a rectangle only half a page wide, so
                    // it ends at the centre line.
                    ha.Allinea(ZentazoElementHAlign.Right, ZentazoElementVAlign.Top, new Rect(0, 0, item.Modello.SuperficieCM.Width * (DPIBase / 2.54)/2, item.Modello.SuperficieCM.Height * (DPIBase / 2.54)));
                    ((FotosVM)tabFoto.DataContext).Fotos[((FotosVM)tabFoto.DataContext).Fotos.Count - 1].SetUsed(1, Libro.NascondiFotoUsate);
                }
                else
                {
                    // Ordinary pages take two photos: one aligned left in the left half and, when
                    // one remains before fineFoto, one aligned right on the full page; id is bumped
                    // between them and again at the end of the loop.
                    ha = this.PManager.AggiungiElemento(((FotosVM)tabFoto.DataContext).Fotos[id].FullPath, new Point(50.0, 50.0), ZentazoElementType.ImageBackGround, ((FotosVM)tabFoto.DataContext).Fotos[id].KeyFile);
                    ha.Adatta("half");
                    ha.Allinea(ZentazoElementHAlign.Left, ZentazoElementVAlign.Top, new Rect(0, 0, item.Modello.SuperficieCM.Width * (DPIBase / 2.54) / 2.0, item.Modello.SuperficieCM.Height * (DPIBase / 2.54)));
                    ((FotosVM)tabFoto.DataContext).Fotos[id].SetUsed(1, Libro.NascondiFotoUsate);
                  
                    ha.TestoQRCode = ((FotosVM)tabFoto.DataContext).Fotos[id].TestoQRCode;
                    
                    id++;
                    if (id < fineFoto)
                    {
                        ha = this.PManager.AggiungiElemento(((FotosVM)tabFoto.DataContext).Fotos[id].FullPath, new Point(50.0, 50.0), ZentazoElementType.ImageBackGround, ((FotosVM)tabFoto.DataContext).Fotos[id].KeyFile);
                        ha.Adatta("half");
                        ha.Allinea(ZentazoElementHAlign.Right, ZentazoElementVAlign.Top, new Rect(0, 0, item.Modello.SuperficieCM.Width * (DPIBase / 2.54), item.Modello.SuperficieCM.Height * (DPIBase / 2.54)));
                        ((FotosVM)tabFoto.DataContext).Fotos[id].SetUsed(1, Libro.NascondiFotoUsate);
                        ha.TestoQRCode = ((FotosVM)tabFoto.DataContext).Fotos[id].TestoQRCode;
                    }
                }

                // For the page at index 2 the title becomes "Pagina 3_" + its thumbnail title +
                // "_2".
                string titolo = "Pagina " + (Libro.Pagine.IndexOf(item) + 1).ToString();
                if (item is Copertina)
                    titolo = "Copertina";

                if (item is FaceOff)
                    titolo = "FaceOff";

                titolo += "_" + this.Miniature.MiniaturaTitle(Libro.Pagine.IndexOf(item)) + "_" + Libro.Pagine.IndexOf(item);

                this.SetStatoPage(item, titolo);
                
                // The thumbnail shape depends on the page divider: Cofanetto or
                // CopertineStampaUnica give Top, DueAlbumInUno gives UpDown, and any other divider
                // gives Rettangolo. Calendars always use Full, so the LeftRight start value is
                // always replaced.
                MiniatureLibrary.Miniatura.ITipoMiniatura re = MiniatureLibrary.Miniatura.ITipoMiniatura.LeftRight;

                if (App.ActiveOrdine.Info.DivisorePagine == IDivisorePagine.Cofanetto || OrdineLibro.Info.DivisorePagine == IDivisorePagine.CopertineStampaUnica)
                    re = MiniatureLibrary.Miniatura.ITipoMiniatura.Top;
                else if (App.ActiveOrdine.Info.DivisorePagine == IDivisorePagine.DueAlbumInUno)
                    re = MiniatureLibrary.Miniatura.ITipoMiniatura.UpDown;
                else
                    re = MiniatureLibrary.Miniatura.ITipoMiniatura.Rettangolo;

                if (Libro.IsCalendario)
                    re = MiniatureLibrary.Miniatura.ITipoMiniatura.Full;

                List<FrameworkElement> ListShowClose = new List<FrameworkElement>();
                // Print-only elements are collapsed while the thumbnail is drawn and shown again
                // afterwards. The same list is passed by ref to both calls, so whatever the first
                // call records in it is available to the second.
                this.PManager.ShowCanvasStampa(c, Visibility.Collapsed, ref ListShowClose);

                this.Miniature.SetMiniatura(Libro.Pagine.IndexOf(item), c, re, Utility.SizeSafe(item.Modello.SuperficieCM.Width * (DPIBase / 2.54), item.Modello.SuperficieCM.Height * (DPIBase / 2.54)), item.DesMese, this.GetModeDrawPage(Libro.Pagine.IndexOf(item)), new List<FrameworkElement>() { brdCrocini.Parent as FrameworkElement, maskCopertina.IsVisible ? maskCopertina : null, rsctIncertezza, rsctIncertezzap }, Libro.Property.IsBlackWhite ? new ShaderEffectLibrary.Monocromatico() : null);
                this.PManager.ShowCanvasStampa(c, Visibility.Visible, ref ListShowClose);

                this.PManager.EndFinalizeElements();
                
                // The canvas is written out as XAML. The effect key is renamed to "Nulla", and a
                // RegolazioneColore effect with neutral values is dropped, but only when its text
                // matches this exact string.
                string PageXAML = System.Windows.Markup.XamlWriter.Save(c);
             
                PageXAML = PageXAML.Replace("fx_RegolazioneColore", "Nulla");
                PageXAML = PageXAML.Replace("<Grid.Effect><sel:RegolazioneColore Brightness=\"0\" Contrast=\"1\" Temperature=\"0\" Saturation=\"1\" /></Grid.Effect>", "");
                item.XAML = PageXAML;
                item.Width = Utility.DimSafe(item.Modello.SuperficieCM.Width * (DPIBase / 2.54));
                item.Height = Utility.DimSafe(item.Modello.SuperficieCM.Height * (DPIBase / 2.54));

                if (this.PManager != null)
                {
                    item.Zoom = this.PManager.ZoomFactor;
                }

                // This final bump moves past the second photo of the page; if no second photo was
                // placed, it just moves one past the last index used.
                id++;

            }

            // Input and the cursor are restored and the on-screen page is redrawn from its updated
            // state.
            this.IsHitTestVisible = true;
            this.pbProgress.Visualizza(Visibility.Collapsed);
            this.RefreshPagina(PageIndex);

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Finds the smallest rig at which rig is no less than QtaFotoSelez / rig - 1 (integer
        /// division), then returns the photos per row. For 12 photos, rig goes 1 (sin 11), 2 (sin
        /// 5), 3 (sin 3) and stops, giving Ceiling(12 / 3) = 4. For 20 photos it stops at rig 4 and
        /// gives 5; for 0 photos it gives 0.
        /// </summary>
        private int GetQtaFotoPerRiga(int QtaFotoSelez)
        {
            int rig = 0;
            double sin = 1;
            int res = 1;
            while(rig<sin)
            {
                rig++;
                sin = (QtaFotoSelez / rig) -1;
                res++;

                // A hard cap of about a thousand passes bounds the loop whatever the input.
                if (res > 1000)
                    break;
            }

            return (int)Math.Ceiling((double)QtaFotoSelez / rig);
        }

        /// <summary>
        /// Rebuilds every page as a contact sheet of righe by colonne photos, with the photos taken
        /// in list order across the whole book.
        /// </summary>
        public void PhotoOnPage(int righe, int colonne)
        {
            // Edits on the page on screen are committed first, since every page, including that
            // one, is rebuilt from its saved XAML.
            FinalizePagina(PageIndex, true);

            Mouse.OverrideCursor = Cursors.Wait;

            SyncManager sync = new SyncManager();
            // Id is passed by ref, so each page continues from the photo where the previous page
            // stopped.
            int Id = 0;

            this.pbProgressProvini.Value = 0;
            this.pbProgressProvini.Maximum = Libro.Pagine.Count;
            foreach (PageBase item in Libro.Pagine)
            {
                CreaPaginaProvino(righe, colonne, sync, ref Id, item);
            }

            // CreaPaginaProvino rewrote the XAML of the displayed page as well, so the editor
            // reloads it unless it is a plain cover.
            if (!(Libro.Pagine[PageIndex] is Copertina) || Libro.Pagine[PageIndex] is FaceOff)
                this.LoadPage(Libro.Pagine[PageIndex].XAML, PageIndex);

            Mouse.OverrideCursor = null;
            this.grdProvini.Visibility = Visibility.Collapsed;
         
        }

        /// <summary>
        /// Fills one page with a photo grid and stores it back as XAML. It returns false, leaving
        /// id unchanged, for covers and FaceOff pages, and true for every other page, even when no
        /// photos are left to place.
        /// </summary>
        private bool CreaPaginaProvino(int righe, int colonne, SyncManager sync, ref int id, PageBase item)
        {
            this.pbProgressProvini.PerformStep();

            if (item is Copertina)
                return false;

            if (item is FaceOff)
                return false;

            List<List<Rect>> rArea = new List<List<Rect>>();
            List<List<Rect>> rAreaR = new List<List<Rect>>();

            item.Width = Utility.DimSafe(item.Modello.SuperficieCM.Width * (DPIBase / 2.54));
            item.Height = Utility.DimSafe(item.Modello.SuperficieCM.Height * (DPIBase / 2.54));
            // The grid is built inside the sheet area (FoglioCM), converted to device units, and
            // not inside the full surface.
            double w = item.Modello.FoglioCM.Width * (DPIBase / 2.54);
            double h = item.Modello.FoglioCM.Height * (DPIBase / 2.54);
            double x = item.Modello.FoglioCM.X * (DPIBase / 2.54);
            double y = item.Modello.FoglioCM.Y * (DPIBase / 2.54);

            // Apart from Cofanetto, the sheet width is split in two so that a separate grid fills
            // each half of the spread.
            if (App.ActiveOrdine.Info.DivisorePagine != IDivisorePagine.Cofanetto)
                w = w / 2.0;

            // With a 40 by 20 cm sheet at DPIBase 96 that is split in two, w and h are each about
            // 755.9. A 2 by 3 grid then gives cells of about 252.0 by 377.9.
            Size cellSize = Utility.SizeSafe(w / colonne, h / righe);

            for (int i = 0; i < righe; i++)
            {
                rArea.Add(new List<Rect>());
                for (int j = 0; j < colonne; j++)
                {
                    rArea[i].Add(new Rect());
                    rArea[i][j] = new Rect(x + cellSize.Width * j, y + cellSize.Height * i, cellSize.Width, cellSize.Height);
                }
            }

            if (App.ActiveOrdine.Info.DivisorePagine != IDivisorePagine.Cofanetto)
            {
                for (int i = 0; i < righe; i++)
                {
                    rAreaR.Add(new List<Rect>());
                    for (int j = 0; j < colonne; j++)
                    {
                        rAreaR[i].Add(new Rect());
                        // The right-hand grid is the left one shifted by one half-width w.
                        rAreaR[i][j] = new Rect(w + x + cellSize.Width * j,  y + cellSize.Height * i, cellSize.Width, cellSize.Height);
                    }
                }
            }

            // Every page, even the one on screen, is loaded into a fresh off-screen canvas here.
            Canvas c = TorvoLin.LibriElement.PageBaseManager.LoadPage(item, sync);

            if (!double.IsNaN(item.Modello.SuperficieCM.Width))
            {
                if (!double.IsNaN(item.Modello.SuperficieCM.Height))
                {

                    c.Measure(Utility.SizeSafe(item.Modello.SuperficieCM.Width * (DPIBase / 2.54), item.Modello.SuperficieCM.Height * (DPIBase / 2.54)));

                    c.Arrange(new Rect(Utility.SizeSafe(item.Modello.SuperficieCM.Width * (DPIBase / 2.54), item.Modello.SuperficieCM.Height * (DPIBase / 2.54))));
                }
            }

            // Both quality settings come from the last page's model, whatever page is being built.
            this.PManager.QualityFoto = Libro.Pagine[Libro.Pagine.Count - 1].Modello.RRisoluzione;  //non servono ma non si sa mai
            this.PManager.QualityPage = Libro.Pagine[Libro.Pagine.Count - 1].Modello.QRisoluzione;  //non servono ma non si sa mai
            this.PManager.CVSParent = c;
            // Removing the handler before adding it keeps exactly one subscription, however many
            // pages call this.
            this.PManager.OnDeleteElement -= PManager_OnDeleteElement;
            this.PManager.OnDeleteElement += PManager_OnDeleteElement;
            this.ResetPagina(item, aggiornafoto: true);

            // Photos fill the left grid row by row and then continue into the right grid. Once the
            // list runs out, the remaining cells and pages are left empty.
            if (id < ((FotosVM)tabFoto.DataContext).Fotos.Count)
            {
                for (int i = 0; i < righe; i++)
                {
                    if (id >= ((FotosVM)tabFoto.DataContext).Fotos.Count)
                        break;
                    for (int j = 0; j < colonne; j++)
                    {
                        if (id >= ((FotosVM)tabFoto.DataContext).Fotos.Count)
                            break;

                        ((FotosVM)tabFoto.DataContext).Fotos[id].SetUsed(1, Libro.NascondiFotoUsate);
                        ZentazoElement ha = this.PManager.AggiungiElemento(((FotosVM)tabFoto.DataContext).Fotos[id].FullPath, new Point(0.0, 0.0), ZentazoElementType.ImageBackGround, ((FotosVM)tabFoto.DataContext).Fotos[id].KeyFile);
                        ha.TestoQRCode = ((FotosVM)tabFoto.DataContext).Fotos[id].TestoQRCode;
                        // Each photo is drawn into its cell with a 1.5 cm value converted to
                        // device units, about 56.7 at DPIBase 96.
                        ha.DrawInRectElemento(rArea[i][j], 1.5 * (DPIBase / 2.54));
                        ha.SetNomeFile(this.cbProvTema.SelectedIndex);
                        ha.IsHitTestVisible = false;
                        ha.IsEnabled = false;
                        id++;
                    }
                }

                // The right grid goes on from the id where the left grid stopped, and only exists
                // when the sheet was split.
                if (App.ActiveOrdine.Info.DivisorePagine != IDivisorePagine.Cofanetto)
                {
                    for (int i = 0; i < righe; i++)
                    {
                        if (id >= ((FotosVM)tabFoto.DataContext).Fotos.Count)
                            break;
                        for (int j = 0; j < colonne; j++)
                        {
                            if (id >= ((FotosVM)tabFoto.DataContext).Fotos.Count)
                                break;

                            ((FotosVM)tabFoto.DataContext).Fotos[id].SetUsed(1, Libro.NascondiFotoUsate);
                            ZentazoElement ha = this.PManager.AggiungiElemento(((FotosVM)tabFoto.DataContext).Fotos[id].FullPath, new Point(0.0, 0.0), ZentazoElementType.ImageBackGround, ((FotosVM)tabFoto.DataContext).Fotos[id].KeyFile);
                            ha.TestoQRCode = ((FotosVM)tabFoto.DataContext).Fotos[id].TestoQRCode;
                            ha.DrawInRectElemento(rAreaR[i][j], 1.5 * (DPIBase / 2.54));                           
                            ha.SetNomeFile(this.cbProvTema.SelectedIndex);
                            ha.IsEnabled = false;
                            id++;
                        }
                    }
                }
            }

            string titolo = "Pagina " + (Libro.Pagine.IndexOf(item) + 1).ToString();

            if (item is Copertina)
                titolo = "Copertina";

            if (item is FaceOff)
                titolo = "FaceOff";

            titolo += "_" + this.Miniature.MiniaturaTitle(Libro.Pagine.IndexOf(item)) + "_" + Libro.Pagine.IndexOf(item);

            this.SetStatoPage(item, titolo);

            MiniatureLibrary.Miniatura.ITipoMiniatura re = MiniatureLibrary.Miniatura.ITipoMiniatura.LeftRight;

            if (App.ActiveOrdine.Info.DivisorePagine == IDivisorePagine.Cofanetto || OrdineLibro.Info.DivisorePagine == IDivisorePagine.CopertineStampaUnica)
                re = MiniatureLibrary.Miniatura.ITipoMiniatura.Top;
            else if (App.ActiveOrdine.Info.DivisorePagine == IDivisorePagine.DueAlbumInUno)
                re = MiniatureLibrary.Miniatura.ITipoMiniatura.UpDown;
            else
                re = MiniatureLibrary.Miniatura.ITipoMiniatura.Rettangolo;

            List<FrameworkElement> ListShowClose = new List<FrameworkElement>();
            this.PManager.ShowCanvasStampa(c, Visibility.Collapsed, ref ListShowClose);

            this.Miniature.SetMiniatura(Libro.Pagine.IndexOf(item), c, re, Utility.SizeSafe(item.Modello.SuperficieCM.Width * (DPIBase / 2.54), item.Modello.SuperficieCM.Height * (DPIBase / 2.54)), item.DesMese, this.GetModeDrawPage(Libro.Pagine.IndexOf(item)), new List<FrameworkElement>() { brdCrocini.Parent as FrameworkElement, maskCopertina.IsVisible ? maskCopertina : null, rsctIncertezza, rsctIncertezzap }, Libro.Property.IsBlackWhite ? new ShaderEffectLibrary.Monocromatico() : null);
            this.PManager.ShowCanvasStampa(c, Visibility.Visible, ref ListShowClose);

            this.PManager.EndFinalizeElements();

            string PageXAML = System.Windows.Markup.XamlWriter.Save(c);
            // The off-screen canvas is emptied only after its XAML has been captured.
            c.Children.Clear();
            c = null;
            PageXAML = PageXAML.Replace("fx_RegolazioneColore", "Nulla");
            PageXAML = PageXAML.Replace("<Grid.Effect><sel:RegolazioneColore Brightness=\"0\" Contrast=\"1\" Temperature=\"0\" Saturation=\"1\" /></Grid.Effect>", "");
            item.XAML = PageXAML;
            item.Width = Utility.DimSafe(item.Modello.SuperficieCM.Width * (DPIBase / 2.54));
            item.Height = Utility.DimSafe(item.Modello.SuperficieCM.Height * (DPIBase / 2.54));

            if (this.PManager != null)
            {
                item.Zoom = this.PManager.ZoomFactor;
            }


            return true;
        }

        /// <summary>
        /// elimina tutto nella pagina compreso lo sfondo
        /// </summary>
        private void ResetPagina(PageBase item, bool aggiornafoto = true)
        {
            // Sets the page back to unmodified with an empty canvas. Backgrounds and elements are
            // removed from whatever canvas PManager.CVSParent points at, so the caller must set
            // that first.
            item.PageStato = CalroBex.LibriElement.IStatoPage.NonModificata;
            this.EliminaAllSfondi();
            item.XAML=this.XamlCanvasVuoto;
            this.PManager.EliminaAllElementi(aggiornafoto);
            item.IDGraficaBRIVOBEXTop = 0;
            item.IDGraficaTop = 0;

            // The cover mask is updated for the page on screen (PageIndex), not for the item
            // passed in.
            this.AggiornaMaskCopertina(PageIndex);
        }

        /// <summary>
        /// Unlike ResetPagina, this marks the page Modificata and removes only backgrounds, keeping
        /// the page's XAML and its elements.
        /// </summary>
        private void ResetPaginaBiglietto(PageBase item, bool aggiornafoto = true)
        {
            item.PageStato = CalroBex.LibriElement.IStatoPage.Modificata;
            this.EliminaAllSfondi();       
            item.IDGraficaBRIVOBEXTop = 0;
            item.IDGraficaTop = 0;

            this.AggiornaMaskCopertina(PageIndex);
        }

        /// <summary>
        /// rimuove tutti gli sfondi
        /// </summary>
        private void EliminaAllSfondi()
        {

            List<GraficaSfondo> item = new List<GraficaSfondo>();

            // This works on PManager.CVSParent, the canvas of the page being edited, on screen or
            // off screen, like PManager.EliminaAllElementi.
            if (this.PManager.CVSParent == null)
                return;

            // Backgrounds are gathered into a separate list first, so Children is not enumerated
            // while EliminaGrafica runs.
            foreach (var q in this.PManager.CVSParent.Children)
            {
                if(q !=null)
                    if (q is GraficaSfondo)
                        item.Add(q as GraficaSfondo);
            }

            foreach (GraficaSfondo s in item)
            {
                s.EliminaGrafica();
            }
        }


        /// <summary>
        /// rimuove tutti gli sfondi, anche quelli non cancellabili
        /// </summary>
        private void ResetNonModificabileAllSfondi()
        {

            List<GraficaSfondo> item = new List<GraficaSfondo>();
            // Both PManager and its canvas may be missing; either one makes this a no-op.
            if (this.PManager == null)
                return;

            if (this.PManager.CVSParent == null)
                return;

            foreach (var q in this.PManager.CVSParent.Children)
            {
                if(q !=null)
                    if (q is GraficaSfondo)
                        item.Add(q as GraficaSfondo);
            }

            foreach (GraficaSfondo s in item)
            {
                // Clearing NonCancellabile first is what lets backgrounds flagged as non-deletable
                // be removed as well.
                s.NonCancellabile = false;
                s.EliminaGrafica();
            }
        }

        /// <summary>
        /// aggiunge il calendario alla pagina
        /// </summary>
        public void AddDatario()
        {
            // Products that impose a graphic design theme block this function with a message and
            // change nothing.
            if (this.obbligotemagraficadesign)
            {
                MessageBox.Show(this, "Per questo prodotto la funzione è disabilitata", "Info", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            AnnoCalendar = DateTime.Now.Year;
            MeseCalendar = DateTime.Now.Month;


            int nmesi = 1;
            // Selector indexes 0 to 4 map to 1, 2, 3, 4 and 12 months; any other index, such as -1
            // when nothing is selected, keeps 1.
            switch (SelNumMesi.SelectedIndex)
            {
                case 0:
                    nmesi = 1;
                    break;
                case 1:
                    nmesi = 2;
                    break;
                case 2:
                    nmesi = 3;
                    break;
                case 3:
                    nmesi = 4;
                    break;
                case 4:
                    nmesi = 12;
                    break;
            }

            //forzature 
            //se non e 1 mese forzo orrizzola
            if (nmesi > 1)
            {
                // A calendar with more than one month always uses type index 0.
                SelTipo.SelectedIndex = 0;
            }
            this.TemaCalendario.SelectedIndex = this.SelTemaop.SelectedIndex;

            try
            {
                // The year is parsed from the selected item's text; if that fails for any reason,
                // the error is swallowed and the current year stays.
                if (this.selcomboanno.SelectedValue != null && this.selcomboanno.SelectedValue.ToString() != "")
                {
                    this.AnnoCalendar = Convert.ToInt32((this.selcomboanno.SelectedItem as ComboBoxItem).Content.ToString());
                }
            }
            catch(Exception )
            {
            }
      
            // The month is the selector index plus one, so index 0 means month 1.
            this.MeseCalendar = this.selcombomeseop.SelectedIndex + 1;
            this.NotazioneCalendario.SelectedIndex = this.SelNotazioneop.SelectedIndex;
            // calendarioHV is forced to true only while CreaPaginaCalendario runs and is then
            // restored. A type index of n > 0 picks TipoCalendario n - 1.
            bool val= calendarioHV;

            if (SelTipo.SelectedIndex > 0)
            {
                calendarioHV = true;
                this.TipoCalendario.SelectedIndex = this.SelTipo.SelectedIndex - 1;
            }
            CreaPaginaCalendario(nmesi);
            calendarioHV = val;

            // After the calendar is added, the creation tools are hidden and the option tools
            // shown.
            if (this.CalendarioToolCommand.Visibility == Visibility.Visible)
                this.CalendarioToolCommand.Visibility = Visibility.Collapsed;

            this.CalendarioOptionCommand.Visibility = Visibility.Visible;

            MessageBox.Show("Operazione eseguita");
        }

        public void AddAgenda(int Year,int Week,string tema)
        {
            // The agenda is passed as a semicolon-separated descriptor in place of a file path:
            // year, week, theme, the literal "notazione", 5 and True, with an empty key.
            ZentazoElement he = PManager.AggiungiElemento(Year + ";" + Week + ";" + tema+";notazione;" + 5 + ";True", new Point(0, 0), ZentazoElementType.Datario,"");
           
            // The agenda takes half the width and the full height of AreaInnerVerde and sits at
            // its top-left corner.
            he.WidthContent = this.PManager.AreaInnerVerde.Width/2;
            he.HeightContent = this.PManager.AreaInnerVerde.Height;
            he.Position = new Point(this.PManager.AreaInnerVerde.X, this.PManager.AreaInnerVerde.Y);

            // Layout is forced at once so the new size and position apply before the method
            // returns.
            he.InvalidateArrange();
            he.UpdateLayout();
        }
    }

}
