/*
 * Builds a whole calendar book in one pass. Every page except Copertina and FaceOff gets the next
 * run of photos from the photo tab, a picture layout, a background, an optional top frame and one
 * or more month grids, then a thumbnail, and is stored as XAML. The page count sets how many
 * months go on a page (step). That step, together with flags such as calendarioHV, calendarioHVN,
 * calendariosenzadatario and wizardcalendariodf, decides how grids are sized and placed. State is
 * shared through PManager, whose CVSParent is pointed at each page's canvas before anything is
 * added, through the running photo index k, and through MeseCalendar and AnnoCalendar, which move
 * as grids are placed. Input is blocked with a wait cursor and progress bar during the run, and
 * the edited page is reloaded from its saved XAML at the end.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Data;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using System.Drawing;
using System.Windows.Media.Effects;
using System.Windows.Xps.Serialization;
using CommonData;
using FolderBrowser;
using System.Windows.Ink;
using System.Windows.Media.Media3D;
using CalroBex;
using System.Windows.Forms;
using System.Windows.Automation;
using System.Windows.Threading;
using PhotoLoader;
using ImageUtility;
using System.Data.SqlTypes;
using GarbeRel;
using System.Runtime.CompilerServices;
using TorvoLin.Composer;
using Microsoft.Win32;
using FileTransfer;
using CalroBex.LibriElement;
using System.Configuration.Assemblies;
using Facebook;
using TorvoLin.GraficheElement;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Printing;
using System.Windows.Media.Animation;
using System.Runtime.InteropServices;
using TorvoLin.Manager;
using TorvoLin.ViewModel;
using Point = System.Windows.Point;


using Utility = CommonData.Utility;

namespace TorvoLin.Composer
{
    /// <summary>
    /// Interaction logic for BookComposer.xaml
    /// </summary>
    /// 
   
    public partial class BookComposer : System.Windows.Window, IDisposable
    {

        /// <summary>
        /// Libro.Pagine must not be empty, because step is an integer division by its count.
        /// PageIndex must name a valid page, because its model drives the layout search and the
        /// final reload. MeseCalendar and AnnoCalendar are read as they are on entry and are left
        /// changed on exit.
        /// </summary>
        public void CreaCalendario() {

            // Label stored in each page's DesMese. It is set per page to a month name,
            // "Copertina", "Fronte", "Retro" or a month-abbreviation pair. When
            // calendariosenzadatario is set it is never assigned and every page gets "".
            String mese = "";
            Mouse.OverrideCursor =  System.Windows.Input.Cursors.Wait;
            // Passed to LoadPage for every page that is not the one open in the editor.
            SyncManager sy = new SyncManager();
            // Running index into the photo tab's list. It is not reset per page, so each page
            // takes the photos that follow those used by the previous page.
            int k = 0;
            txtProgress.Text = "Generazione calendario...";
            pbProgress.Padre = this.grdProgress;
            // Disabling hit testing blocks input while pages are rebuilt. Both the normal end and
            // the layout-error returns set it back to true.
            IsHitTestVisible = false;
            pbProgress.Visualizza(System.Windows.Visibility.Visible);
            pbProgress.Value = 0;

            // Months per page, by integer division. 12 pages give 1, 6 give 2, 4 give 3, 2 give 6
            // and 1 gives 12. 5 pages truncate to 2. Above 12 pages, step equals the count, and
            // only exactly 13 pages match the step-13 branches below. Counts with no matching
            // branch, such as 3 pages (step 4), still get photos but no month grid.
            int step = 12/Libro.Pagine.Count;
            if (Libro.Pagine.Count > 12) step = Libro.Pagine.Count;

            // Aspect of the edited page's surface, rounded to one decimal. For example, 30×21 cm
            // gives 1.428…, which rounds to 1.4. It is used to pick layouts that fit the page
            // shape.
            double ratioLayout = Math.Round( (double)Libro.Pagine[PageIndex].Modello.SuperficieCM.Width / (double)Libro.Pagine[PageIndex].Modello.SuperficieCM.Height ,1);
            string hv = "";

            // Layout filter. It is "H" or "V" by the TipoCalendario selection when
            // calendarioHVOriginale is set, "HVN" when calendarioHVN is set (this wins over H/V),
            // and empty otherwise.
            if (calendarioHVOriginale)
            {
                if (TipoCalendario.SelectedIndex == 0)
                    hv = "H";
                else
                    hv = "V";
            }

            if(calendarioHVN)
                hv = "HVN";

            // Fills lyModel with candidate layouts for NumFotoCalendario photos. Later,
            // lyModel.Layouts.Count and SelectedLayout decide whether a layout is applied to each
            // page.
            lyModel.LoadLayout(ratioLayout, 0, 0, CalroBex.LayoutElement.ITypeLy.Pagina, "", NumFotoCalendario, false, hv, Libro.IsCalendario, false);


            // Clears the helper flags before any page is built, so only photos picked in this run
            // end up flagged.
            foreach (PhotoBrowser item in ((FotosVM)LBFotos.DataContext).Fotos)
            {
                item.HelpSelected = false;
            }

            ImagesCheckHelp.Clear();

            // One PerformStep per page at the top of each iteration. The year-overview branch
            // later reassigns Maximum and Value to count its month cells instead.
            pbProgress.Maximum = Libro.Pagine.Count;
            int i = 0;
            Canvas e;
            foreach (PageBase pag in Libro.Pagine)
            {
                pbProgress.PerformStep();
                // Cover and FaceOff pages are not rebuilt. If one is the page open in the editor,
                // its grid, selection frame and guide lines are removed from the live canvas. They
                // are gathered into toRemove first, because removing from Children while
                // enumerating it would throw.
                if (pag is Copertina ||  pag is FaceOff)
                {
                    if (Libro.Pagine.IndexOf(pag) == PageIndex)
                    {
                        List<UIElement> toRemove = new List<UIElement>();
                        foreach (var item in ((Canvas)this.brdCanvas.Child).Children)
                        {
                            if (item is griglia)
                                toRemove.Add(((UIElement)item));
                            if (item is BRDSelect)
                                toRemove.Add(((UIElement)item));
                            if (item is Line)
                                toRemove.Add(((UIElement)item));
                        }
                        foreach (UIElement item in toRemove)
                        {
                            ((Canvas)this.brdCanvas.Child).Children.Remove(item);
                        }
                        e = (Canvas)this.brdCanvas.Child;
                    }
                }
                else
                {
                    string datario = "";
                    // The edited page reuses the live canvas, while other pages are loaded into a
                    // new one. Setting CVSParent routes every later PManager call (elements,
                    // placeholders, layouts) to this canvas, so it must come before them.
                    if (Libro.Pagine.IndexOf(pag) == PageIndex)
                        e = (Canvas)this.brdCanvas.Child;
                    else
                        e = LibriElement.PageBaseManager.LoadPage(pag, sy);
                    PManager.CVSParent = e;
                    ResetPagina(pag, true);
                    // Centimetres to pixels: cm × DPIBase / 2.54. For example, 30 cm at a DPIBase
                    // of 300 gives 3543.3 px. pcalW and pcalH are the coordinate space for every
                    // size and position below.
                    double pcalW = pag.Modello.SuperficieCM.Width * DPIBase / 2.54;
                    double pcalH = pag.Modello.SuperficieCM.Height * DPIBase / 2.54;

                    // Measure and Arrange at the page size lay out a canvas that is not in the
                    // visual tree. This is skipped when either surface dimension is NaN.
                    if (!double.IsNaN(pag.Modello.SuperficieCM.Width) && !double.IsNaN(pag.Modello.SuperficieCM.Height))
                    {
                        e.Measure(Utility.SizeSafe(pag.Modello.SuperficieCM.Width * DPIBase / 2.54, pag.Modello.SuperficieCM.Height * DPIBase / 2.54));
                        e.Arrange(new Rect(Utility.SizeSafe(pag.Modello.SuperficieCM.Width * DPIBase / 2.54, pag.Modello.SuperficieCM.Height * DPIBase / 2.54)));
                    }

                    ImagesCheckHelp.Clear();

                    // Photos and layout are skipped only on the first page when step is 6, unless
                    // calendariosenzadatario is set or wizardcalendariodf is above 0. With two
                    // pages and the default wizard value, page 0 gets no photos here and is later
                    // labelled "Fronte".
                    if (step != 6 || step == 6 && ( Libro.Pagine.IndexOf(pag) > 0 || calendariosenzadatario || wizardcalendariodf > 0))
                    {
                        CalroBex.LayoutElement.LY layoutsyncro = null;

                        // npcal saves NumFotoCalendario. With wizardcalendariodf == 2, on pages
                        // after the first the count is forced to 3 and smart layouts are
                        // regenerated for the edited page. The third candidate (index 2) becomes
                        // layoutsyncro when at least three exist. The count is restored right
                        // after the photo pick, so later searches see the original value.
                        int npcal = NumFotoCalendario;
                        if (Libro.Pagine.IndexOf(pag) > 0 && wizardcalendariodf == 2)
                        {
                            NumFotoCalendario = 3;
                            lyModel.lyManager.SmartLayoutGenerator(Libro.Formato, Libro.Pagine[PageIndex], "", NumFotoCalendario, DPIBase, 0, 10);
                            ObservableCollection<LayOutElement> coll = lyModel.LoadLayout2(ratioLayout, 0, 0, CalroBex.LayoutElement.ITypeLy.Pagina, "", NumFotoCalendario, false, "", false, true);
                            if (coll.Count > 2)
                            {
                                layoutsyncro = lyModel.lyManager.GetFromPath(coll[2].PathSource);
                            }
                        }

                        // Takes up to NumFotoCalendario paths starting at k. It stops early when
                        // the list is empty or used up, so the last pages may get fewer photos or
                        // none. HelpSelected marks each photo taken.
                        for (int np = 0; np < NumFotoCalendario; np++)
                        {
                            if (((FotosVM)tabFoto.DataContext).Fotos.Count == 0 || k > ((FotosVM)tabFoto.DataContext).Fotos.Count - 1)
                            {
                                break;
                            }
                            ImagesCheckHelp.Add(((FotosVM)tabFoto.DataContext).Fotos[k].FullPath);
                            ((FotosVM)tabFoto.DataContext).Fotos[k].HelpSelected = true ;
                            k++;
                        }
                        NumFotoCalendario = npcal;
                        // The previous layout is cleared before images are added, so only this
                        // page's photos take part in the layout applied below.
                        PManager.ResetLayOut();
                        // Each picked photo is marked used (hidden per NascondiFotoUsate) and
                        // added as an image element at the origin, where the layout later moves
                        // it. It gets an effect chosen by display name: "ombra + bordino", or
                        // "Bordino bianco" in HVN mode.
                        foreach (string itemf in ImagesCheckHelp)
                        {
                                PhotoBrowser bs = ((FotosVM)tabFoto.DataContext).Fotos.Where(x => x.FullPath == itemf).FirstOrDefault() ;
                                if (bs != null)
                                {
                                    bs.SetUsed(1, Libro.NascondiFotoUsate);
                                }

                            GarbeRel.ZentazoElement elem = PManager.AggiungiElemento(itemf, new Point(0,0), GarbeRel.ZentazoElementType.Immagine, bs.KeyFile);
                            elem.TestoQRCode = bs.TestoQRCode;
                            GarbeRel.InfoTopEffect effetto = new GarbeRel.InfoTopEffect();
                            effetto.Effect = null;
                            effetto.DisplayName = "ombra + bordino";
                            if (calendarioHVN)
                                effetto.DisplayName = "Bordino bianco";
                            elem.ApplicaEffetto(effetto);
                        }

                        // A layout is applied only when more than one candidate was loaded or the
                        // wizard picked layoutsyncro. Otherwise the images stay where they were
                        // added.
                        if (lyModel.Layouts.Count > 1 || layoutsyncro != null)
                        {

                            // With no selected layout and no synced one, or a path that does not
                            // resolve, a message is shown. The cursor, hit testing and progress
                            // bar are restored and the method returns at once. Pages already
                            // processed keep their new XAML, and the editor canvas is not
                            // reloaded.
                            if (lyModel.SelectedLayout == null && layoutsyncro == null)
                            {
                                System.Windows.MessageBox.Show("Errore layout provare a fare ricostruzione layout dal menù utility");
                                IsHitTestVisible = true;
                                pbProgress.Visualizza(System.Windows.Visibility.Collapsed);
                                Mouse.OverrideCursor = null;
                                return;
                            }
                            CalroBex.LayoutElement.LY ly = layoutsyncro == null ? lyModel.lyManager.GetFromPath(lyModel.SelectedLayout) : layoutsyncro;

                            if (ly == null)
                            {
                                System.Windows.MessageBox.Show("Errore layout provare a fare ricostruzione layout dal menù utility");
                                IsHitTestVisible = true;
                                pbProgress.Visualizza(System.Windows.Visibility.Collapsed);
                                Mouse.OverrideCursor = null;
                                return;
                            }

                            // Only HVN datario names from the layout are carried forward. Any
                            // other value is cleared, so the grid type falls back to the
                            // calendarioHV flag and defaults.
                            datario = ly.Datario;
                            if (!datario.Contains("HVN"))
                                datario = "";

                            // The chosen layout path is recorded on the page at PageIndex. The
                            // matching entry becomes the only one marked Selected in the layout
                            // list.
                            Libro.Pagine[PageIndex].Layout = layoutsyncro == null ? lyModel.SelectedLayout : layoutsyncro.FileName;
                            var LaySel = lyModel.Layouts.Where(x => x.PathSource == Libro.Pagine[PageIndex].Layout).FirstOrDefault() ;
                            foreach (var LayCheck in lyModel.Layouts)
                            {
                                LayCheck.Selected = false;
                            }
                            if (LaySel != null) LaySel.Selected = true;

                            // Fits the layout to the page size. With a synced layout, the height
                            // is reduced by 1.5 cm in pixels, for example 177.2 px at a DPIBase of
                            // 300. LoadImgToSegnaposto then fills the layout's placeholders with
                            // the images added above.
                            ly.CaricaGrafica(PManager, Utility.SizeSafe(pcalW, pcalH - (layoutsyncro == null ?  0 : (1.5) * DPIBase / 2.54)));
                            PManager.LoadImgToSegnaposto(false);
                        }
                    }

                    // Cleared so the next page's photo pick starts empty.
                    ImagesCheckHelp.Clear();

                    GraficaSfondo back = null;
                    
                    // When entry 2 of gfCalendar is an ImageBrush, the background is built from
                    // entries 0 and 1 as strings. Otherwise entry 2 itself is used as the brush.
                    // It is sized to the editor canvas's current actual size, not to pcalW and
                    // pcalH, and is kept in back so the single-photo annual branch can re-add it.
                    if (gfCalendar != null)
                    {
                        if (gfCalendar[2] is ImageBrush)
                        {
                            back = new GraficaSfondo(gfCalendar[0].ToString(), gfCalendar[1].ToString()) { Layout = GraficheLayout.AdattaInterno, Width = Utility.DimSafe(this.brdCanvas.ActualWidth), Height = Utility.DimSafe(this.brdCanvas.ActualHeight), Reflection = false };
                        }
                        else
                        {
                            back = new GraficaSfondo((System.Windows.Media.Brush)gfCalendar[2]) { Layout = GraficheLayout.AdattaInterno, Width = Utility.DimSafe(this.brdCanvas.ActualWidth), Height = Utility.DimSafe(this.brdCanvas.ActualHeight), Reflection = false };
                        }
                        if (back != null)
                            e.Children.Add(back);
                    }
                    Elimina_Sfondo.Visibility = Visibility.Collapsed;
                    maskCopertina.Visibility = System.Windows.Visibility.Collapsed;
                    // The top frame is shown only when the order has a top graphic id. The test
                    // reads App.ActiveOrdine, while the file name and id come from
                    // OrdineLibro.Info. A missing file is handed to Loader and its path kept in
                    // fileMaskCopertina. An existing file is loaded directly.
                    if (App.ActiveOrdine.Info.IDGraficaTop != 0)
                    {
                        FileDownloadInfo fdi = new FileDownloadInfo();
                        fdi.NomeFile = System.IO.Path.Combine( FileTypeInfo.GetDirectory(SyncFileType.LibraryFrame, TipoFileDownload.Locale) , OrdineLibro.Info.NomeGraficaTop);
                        fdi.TipoFile = SyncFileType.LibraryFrame;
                        if (!File.Exists(fdi.NomeFile))
                        {
                            fdi.TipoFile = SyncFileType.LibraryFrame;
                            fileMaskCopertina = fdi.NomeFile;
                            lock (this)
                            {
                                Loader.SetSource(maskCopertina, fdi);
                            }
                        }
                        else
                            maskCopertina.Source = ImageUtility.ImageManipulation.ImageFromString(fdi.NomeFile);

                        maskCopertina.Stretch = System.Windows.Media.Stretch.Fill;
                        maskCopertina.Visibility = System.Windows.Visibility.Visible;
                        // Stamps the page with the frame's id and name, so the saved page refers
                        // to the same frame.
                        pag.IDGraficaBRIVOBEXTop = OrdineLibro.Info.IDGraficaTop;
                        pag.NomeGraficaTop = OrdineLibro.Info.NomeGraficaTop;
                        // Invalidates the canvas and mask so both are measured again before the
                        // thumbnail is rendered.
                        e.InvalidateMeasure();
                        e.InvalidateArrange();
                        maskCopertina.InvalidateMeasure();
                        maskCopertina.InvalidateArrange();
                    }

                    // Month grids are added only when calendariosenzadatario is false. Otherwise
                    // MeseCalendar is not advanced for this page either.
                    if (!calendariosenzadatario)
                    {
                        double posY = 0;
                        // Page label taken from the current month and the months-per-page count.
                        mese = Utility.GetNomeMesePagina(MeseCalendar, step);
                        // One large grid per page: either one month per page (step 1) or every
                        // page after the first in a 13-page book.
                        bool datarioSingolo = false;
                        if (step == 1)
                            datarioSingolo = true;
                        if (!datarioSingolo && step == 13 && Libro.Pagine.IndexOf(pag) > 0)
                            datarioSingolo = true;

                        // tipoDatario is "0" for a single grid and "1" for multi-month cells, "2"
                        // or "3" by TipoCalendario when calendarioHV is set, and "10" for the year
                        // overview. An HVN name taken from the layout overrides the single and
                        // annual choices.
                        string tipoDatario = "0";
                        GarbeRel.ZentazoElement cal;
                        if (datarioSingolo)
                        {
                            tipoDatario = "0";
                            if (calendarioHV)
                            {
                                if (TipoCalendario.SelectedIndex == 0)
                                    tipoDatario = "2";
                                else
                                    tipoDatario = "3";
                            }
                            if (datario != "")
                                tipoDatario = datario;

                            // The datario is described by AnnoCalendar;MeseCalendar;theme;notation
                            // index;tipoDatario;True. The start point (100, 100) is replaced by
                            // the Position set below.
                            cal = PManager.AggiungiElemento(AnnoCalendar.ToString() + ";" + MeseCalendar.ToString() + ";" + getTemaCalendario(TemaCalendario.SelectedIndex).ToString() + ";" + NotazioneCalendario.SelectedIndex.ToString() + ";" + tipoDatario + ";True", new Point(100, 100), GarbeRel.ZentazoElementType.Datario, "");
                            // Fits the width to pcalW − 2.5d (d is distanzaCalendario) and derives
                            // the height from the ratio. If that is taller than pcalH − 2.5d, the
                            // height is clamped and the width recomputed. The grid is centred with
                            // 1.25d side margins and ends 1.5d above the bottom. Example: pcalW
                            // 3000, pcalH 4000, d 100, ratio 2 gives 2750×1375 at (125, 2475).
                            if (tipoDatario == "0" || tipoDatario == "HVN1")
                            {
                                double ratio = cal.GetRatio(true);
                                cal.WidthContent = pcalW - 2.5 * distanzaCalendario;
                                cal.HeightContent = cal.WidthContent / ratio;
                                if (cal.HeightContent > pcalH - 2.5 * distanzaCalendario)
                                {
                                    cal.HeightContent = pcalH - 2.5 * distanzaCalendario;
                                    cal.WidthContent = cal.HeightContent * ratio;
                                }
                                cal.Position = new Point(2.5 * distanzaCalendario / 2, pcalH - 1.5 * distanzaCalendario - cal.HeightContent);
                            }
                            else if (!tipoDatario.Contains("HVN"))
                            {
                                // Types "2" and "3" keep the element's own aspect. "2" spans the
                                // width less two margins and is bottom-aligned one margin up. "3"
                                // takes height pcalH − 3d, derives its width, and sits at the
                                // top-left (d, 1.5d).
                                double ratio = cal.WidthContent / cal.HeightContent;
                                if (tipoDatario == "2")
                                {
                                    cal.WidthContent = pcalW - 2 * distanzaCalendario;
                                    cal.HeightContent = cal.WidthContent / ratio;
                                    cal.Position = new Point(distanzaCalendario, pcalH - distanzaCalendario - cal.HeightContent);
                                }
                                else
                                {
                                    ratio = cal.HeightContent / cal.WidthContent;
                                    cal.HeightContent = pcalH - distanzaCalendario * 3;
                                    cal.WidthContent = cal.HeightContent / ratio;
                                    cal.Position = new Point(distanzaCalendario, distanzaCalendario * 1.5);
                                }
                            }
                            else
                            {
                                // HVN3 follows the "2" rule. HVN5 gets a fixed pixel height, a
                                // width from its aspect, and the top-left spot. HVN names with no
                                // branch here keep their default size and the (100, 100) start
                                // point.
                                double ratio = cal.WidthContent / cal.HeightContent;
                                if (tipoDatario == "HVN3")
                                {
                                    cal.WidthContent = pcalW - 2 * distanzaCalendario;
                                    cal.HeightContent = cal.WidthContent / ratio;
                                    cal.Position = new Point(distanzaCalendario, pcalH - distanzaCalendario - cal.HeightContent);
                                }
                                if (tipoDatario == "HVN5")
                                {
                                    ratio = cal.HeightContent / cal.WidthContent;
                                    cal.HeightContent = 2154.3307086614172;
                                    cal.WidthContent = cal.HeightContent / ratio;
                                    cal.Position = new Point(distanzaCalendario, distanzaCalendario * 1.5);
                                }
                                if (tipoDatario == "HVN9")
                                {
                                    // HVN9 uses the same fit as "0", but y = pcalH − d − h +
                                    // h/4.5, so the lower edge runs h/4.5 past the d margin. With
                                    // h = 900 and d = 100, it ends 200 px below pcalH − 100.
                                    double ratio9 = cal.GetRatio(true);
                                    cal.WidthContent = pcalW - 2.5 * distanzaCalendario;
                                    cal.HeightContent = cal.WidthContent / ratio9;
                                    if (cal.HeightContent > pcalH - 2.5 * distanzaCalendario)
                                    {
                                        cal.HeightContent = pcalH - 2.5 * distanzaCalendario;
                                        cal.WidthContent = cal.HeightContent * ratio9;
                                    }
                                    cal.Position = new Point(2.5 * distanzaCalendario / 2, pcalH - distanzaCalendario + cal.HeightContent / 4.5 - cal.HeightContent);
                                }
                                if (tipoDatario == "HVN7")
                                {
                                    // HVN7 takes the sheet (FoglioCM) width in pixels and a height
                                    // of width/1.23, centred horizontally. x is negative when the
                                    // sheet is wider than the surface, and the bottom sits at
                                    // pcalH − d/2.
                                    double larghezzaFoglio = pag.Modello.FoglioCM.Width * DPIBase / 2.54;
                                    cal.WidthContent = larghezzaFoglio;
                                    cal.HeightContent = cal.WidthContent / 1.23;
                                    cal.Position = new Point((pcalW - larghezzaFoglio) / 2, pcalH - distanzaCalendario / 2 - cal.HeightContent);
                                }
                            }
                            cal.InvalidateArrange();
                            cal.UpdateLayout();
                            cal.InvalidateArrange();
                            cal.UpdateLayout();
                        }

                        // Two cells side by side. For type "1" each is a square pcalW/2 − 1.5d
                        // wide, placed at x = d and x = 2d + width, with nextMese between them.
                        // Example: pcalW 3000, d 100 gives 1350-wide cells at 100 and 1550, with
                        // the right edge at 2900 = pcalW − d. Other types keep their own size.
                        if (step == 2)
                        {
                            tipoDatario = "1";
                            if (calendarioHV)
                            {
                                if (TipoCalendario.SelectedIndex == 0)
                                    tipoDatario = "2";
                                else
                                    tipoDatario = "3";
                            }

                            cal = PManager.AggiungiElemento(AnnoCalendar.ToString() + ";" + MeseCalendar.ToString() + ";" + getTemaCalendario(TemaCalendario.SelectedIndex).ToString() + ";" + NotazioneCalendario.SelectedIndex.ToString() + ";" + tipoDatario + ";True", new Point(100, 100), GarbeRel.ZentazoElementType.Datario, "");
                            if (tipoDatario == "1")
                            {
                                cal.WidthContent = pcalW / 2 - 1.5 * distanzaCalendario;
                                cal.HeightContent = cal.WidthContent;
                                cal.setDimDatario();
                            }
                            cal.Position = new Point(distanzaCalendario, pcalH - distanzaCalendario - cal.HeightContent);
                            cal.InvalidateArrange();
                            cal.UpdateLayout();
                            nextMese();

                            cal = PManager.AggiungiElemento(AnnoCalendar.ToString() + ";" + MeseCalendar.ToString() + ";" + getTemaCalendario(TemaCalendario.SelectedIndex).ToString() + ";" + NotazioneCalendario.SelectedIndex.ToString() + ";" + tipoDatario + ";True", new Point(100, 100), GarbeRel.ZentazoElementType.Datario, "");
                            if (tipoDatario == "1")
                            {
                                cal.WidthContent = pcalW / 2 - 1.5 * distanzaCalendario;
                                cal.HeightContent = cal.WidthContent;
                                cal.setDimDatario();
                            }
                            cal.Position = new Point(2 * distanzaCalendario + cal.WidthContent, pcalH - distanzaCalendario - cal.HeightContent);
                            cal.InvalidateArrange();
                            cal.UpdateLayout();
                        }

                        // Three cells in one row with lato = (pcalW − 2d)/3. The row sits 4d +
                        // lato above the bottom, while type "3" aligns to the element's own height
                        // and shrinks lato by d. Columns at pcalW/2 − 1.5·lato, (pcalW − lato)/2
                        // and pcalW/2 + lato/2 are contiguous and centred. For pcalW 3000 and d
                        // 100: 100, 1033.3, 1966.7.
                        if (step == 3)
                        {
                            tipoDatario = "1";
                            if (calendarioHV)
                            {
                                if (TipoCalendario.SelectedIndex == 0)
                                    tipoDatario = "2";
                                else
                                    tipoDatario = "3";
                            }

                            cal = PManager.AggiungiElemento(AnnoCalendar.ToString() + ";" + MeseCalendar.ToString() + ";" + getTemaCalendario(TemaCalendario.SelectedIndex).ToString() + ";" + NotazioneCalendario.SelectedIndex.ToString() + ";" + tipoDatario + ";True", new Point(100, 100), GarbeRel.ZentazoElementType.Datario, "");
                            double lato = (pcalW - 2 * distanzaCalendario) / 3;
                            posY = pcalH - 4 * distanzaCalendario - lato;
                            if (tipoDatario == "3")
                            {
                                posY = pcalH - distanzaCalendario - cal.HeightContent;
                                lato -= distanzaCalendario;
                            }
                            if (tipoDatario == "1")
                            {
                                cal.WidthContent = lato;
                                cal.HeightContent = lato;
                                cal.setDimDatario();
                            }
                            cal.Position = new Point(pcalW / 2 - lato - lato / 2, posY);
                            cal.InvalidateArrange();
                            cal.UpdateLayout();
                            nextMese();

                            cal = PManager.AggiungiElemento(AnnoCalendar.ToString() + ";" + MeseCalendar.ToString() + ";" + getTemaCalendario(TemaCalendario.SelectedIndex).ToString() + ";" + NotazioneCalendario.SelectedIndex.ToString() + ";" + tipoDatario + ";True", new Point(100, 100), GarbeRel.ZentazoElementType.Datario, "");
                            if (tipoDatario == "1")
                            {
                                cal.WidthContent = lato;
                                cal.HeightContent = lato;
                                cal.setDimDatario();
                            }
                            cal.Position = new Point((pcalW - lato) / 2, posY);
                            cal.InvalidateArrange();
                            cal.UpdateLayout();
                            nextMese();

                            cal = PManager.AggiungiElemento(AnnoCalendar.ToString() + ";" + MeseCalendar.ToString() + ";" + getTemaCalendario(TemaCalendario.SelectedIndex).ToString() + ";" + NotazioneCalendario.SelectedIndex.ToString() + ";" + tipoDatario + ";True", new Point(100, 100), GarbeRel.ZentazoElementType.Datario, "");
                            if (tipoDatario == "1")
                            {
                                cal.WidthContent = lato;
                                cal.HeightContent = lato;
                                cal.setDimDatario();
                            }
                            cal.Position = new Point(pcalW / 2 + lato / 2, posY);
                            cal.InvalidateArrange();
                            cal.UpdateLayout();
                        }

                        // Wizard option 1 with two pages forces the notation combo to index 1,
                        // which stays set after the run. It lays out two rows of three squares:
                        // riga counts down, so the upper row at pcalH − d − 2·lato comes first.
                        // nextMese follows each of the six cells.
                        if (step == 6 && wizardcalendariodf == 1)
                        {
                            NotazioneCalendario.SelectedIndex = 1;
                            tipoDatario = "1";
                            if (calendarioHV)
                            {
                                if (TipoCalendario.SelectedIndex == 0)
                                    tipoDatario = "2";
                                else
                                    tipoDatario = "3";
                            }

                            double lato = (pcalW - 2 * distanzaCalendario) / 3;
                            double[] colonneX = { pcalW / 2 - lato - lato / 2, (pcalW - lato) / 2, pcalW / 2 + lato / 2 };
                            for (int riga = 2; riga > 0; riga--)
                            {
                                posY = pcalH - distanzaCalendario - lato * riga;
                                for (int col = 0; col < 3; col++)
                                {
                                    cal = PManager.AggiungiElemento(AnnoCalendar.ToString() + ";" + MeseCalendar.ToString() + ";" + getTemaCalendario(TemaCalendario.SelectedIndex).ToString() + ";" + NotazioneCalendario.SelectedIndex.ToString() + ";" + tipoDatario + ";True", new Point(100, 100), GarbeRel.ZentazoElementType.Datario, "");
                                    cal.WidthContent = lato;
                                    cal.HeightContent = lato;
                                    cal.setDimDatario();
                                    cal.Position = new Point(colonneX[col], posY);
                                    cal.InvalidateArrange();
                                    cal.UpdateLayout();
                                    nextMese();
                                }
                            }
                        }

                        // Annual page: the single page of a one-page book (step 12); page 1 with
                        // wizard 0 or page 0 with wizard above 1 when step is 6; and page 0 of a
                        // 13-page book.
                        bool datarioAnnuale = false;
                        if (step == 12)
                            datarioAnnuale = true;
                        if (!datarioAnnuale && step == 6)
                        {
                            if (Libro.Pagine.IndexOf(pag) == 1 && wizardcalendariodf == 0 || Libro.Pagine.IndexOf(pag) == 0 && wizardcalendariodf > 1)
                                datarioAnnuale = true;
                        }
                        if (!datarioAnnuale && step == 13 && Libro.Pagine.IndexOf(pag) == 0)
                            datarioAnnuale = true;

                        if (datarioAnnuale)
                        {
                            int anno = AnnoCalendar;
                            tipoDatario = "10";
                            if (calendarioHV)
                            {
                                if (TipoCalendario.SelectedIndex == 0)
                                    tipoDatario = "2";
                                else
                                    tipoDatario = "3";
                            }
                            if (datario != "")
                                tipoDatario = datario;

                            // HVN annual page. The page is cleared and 4 rows × 3 placeholders are
                            // added with latoW = (pcalW − 4d)/3, x = d(col+1) + latoW·col and y =
                            // 3d + d·riga + latoW·riga. For pcalW 3000 and d 100, the columns
                            // start at 100, 1066.7 and 2033.3. The placeholder checkbox is
                            // switched on.
                            if (tipoDatario.Contains("HVN"))
                            {
                                mese = "Copertina";
                                ResetPagina(pag, true);
                                ImagesCheckHelp.Clear();
                                PManager.ResetLayOut();
                                double latoW = (pcalW - 4 * distanzaCalendario) / 3;
                                double latoH = latoW;
                                for (int riga = 0; riga < 4; riga++)
                                {
                                    for (int col = 0; col < 3; col++)
                                    {
                                        PManager.AggiungiSegnaposto(new Point(distanzaCalendario * (col + 1) + latoW * col, 2 * distanzaCalendario + distanzaCalendario * (riga + 1) + latoW * riga), Utility.SizeSafe(latoW, latoH));
                                        if (!chkSegnaposto.IsChecked.Value)
                                            chkSegnaposto.IsChecked = true;
                                    }
                                }
                                // Uses the first 12 photos of the list regardless of k, each with
                                // a white border. They fill the placeholders over a black
                                // background, with the year as a text path centred 4d above the
                                // bottom.
                                foreach (PhotoBrowser foto in ((FotosVM)tabFoto.DataContext).Fotos)
                                {
                                    ImagesCheckHelp.Add(foto.FullPath);
                                    if (ImagesCheckHelp.Count == 12)
                                        break;
                                }
                                foreach (string itemf in ImagesCheckHelp)
                                {
                                    PhotoBrowser bs = ((FotosVM)tabFoto.DataContext).Fotos.Where(x => x.FullPath == itemf).FirstOrDefault();
                                    if (bs != null)
                                    {
                                        bs.SetUsed(1, Libro.NascondiFotoUsate);
                                        GarbeRel.ZentazoElement elem = PManager.AggiungiElemento(itemf, new Point(0, 0), GarbeRel.ZentazoElementType.Immagine, bs.KeyFile);
                                        elem.TestoQRCode = bs.TestoQRCode;
                                        GarbeRel.InfoTopEffect bordino = new GarbeRel.InfoTopEffect();
                                        bordino.Colore = Colors.White;
                                        bordino.Effect = null;
                                        bordino.DisplayName = "bordino";
                                        elem.ApplicaEffetto(bordino);
                                    }
                                }
                                PManager.LoadImgToSegnaposto(false);
                                back = new GraficaSfondo(new SolidColorBrush(Colors.Black)) { Layout = GraficheLayout.AdattaInterno, Width = Utility.DimSafe(this.brdCanvas.ActualWidth), Height = Utility.DimSafe(this.brdCanvas.ActualHeight), Reflection = false };
                                if (back != null)
                                    e.Children.Add(back);
                                cal = PManager.AggiungiTextPath(AnnoCalendar.ToString(), new Point(100, 100), GarbeRel.ZentazoElementType.TestoPath, 1, getTemaCalendario(TemaCalendario.SelectedIndex), pcalW * 0.4, 226.77165354330708, 1);
                                cal.Position = new Point((pcalW - cal.WidthContent) / 2, pcalH - cal.HeightContent - distanzaCalendario * 4);
                                cal.InvalidateArrange();
                                cal.UpdateLayout();
                                // Moves k back one and rewinds the month one step. Month 3 becomes
                                // 2 and anno rises, so AnnoCalendar = anno − 1 leaves the year as
                                // it was. Month 1 wraps to 12 with anno unchanged, so AnnoCalendar
                                // ends one lower.
                                k--;
                                MeseCalendar--;
                                if (MeseCalendar <= 0)
                                    MeseCalendar = 12;
                                else
                                    anno++;
                            }
                            else if (tipoDatario != "10")
                            {
                                // Only types "2" and "3" reach here, because any kept datario
                                // contains HVN. The page gets one centred placeholder at 75% of
                                // the page height and 1.3 times as wide, filled with the list's
                                // first photo. The earlier background is re-added after the reset,
                                // and the month is rewound as in the HVN branch.
                                mese = "Copertina";
                                ResetPagina(pag, true);
                                ImagesCheckHelp.Clear();
                                PManager.ResetLayOut();
                                double altezzaFoto = pcalH * 0.75;
                                double larghezzaFoto = altezzaFoto * 1.3;
                                PManager.AggiungiSegnaposto(new Point((pcalW - larghezzaFoto) / 2, (pcalH - altezzaFoto) / 2), Utility.SizeSafe(larghezzaFoto, altezzaFoto));
                                if (!chkSegnaposto.IsChecked.Value)
                                    chkSegnaposto.IsChecked = true;
                                if (((FotosVM)tabFoto.DataContext).Fotos.Count > 0)
                                    ImagesCheckHelp.Add(((FotosVM)tabFoto.DataContext).Fotos[0].FullPath);
                                foreach (string itemf in ImagesCheckHelp)
                                {
                                    PhotoBrowser bs = ((FotosVM)tabFoto.DataContext).Fotos.Where(x => x.FullPath == itemf).FirstOrDefault();
                                    if (bs != null)
                                    {
                                        bs.SetUsed(1, Libro.NascondiFotoUsate);
                                        GarbeRel.ZentazoElement elem = PManager.AggiungiElemento(itemf, new Point(0, 0), GarbeRel.ZentazoElementType.Immagine, bs.KeyFile);
                                        elem.TestoQRCode = bs.TestoQRCode;
                                        GarbeRel.InfoTopEffect bordino = new GarbeRel.InfoTopEffect();
                                        bordino.Colore = Colors.White;
                                        bordino.Effect = null;
                                        bordino.DisplayName = "bordino";
                                        elem.ApplicaEffetto(bordino);
                                    }
                                }
                                PManager.LoadImgToSegnaposto(false);
                                if (back != null)
                                    e.Children.Add(back);
                                MeseCalendar--;
                                if (MeseCalendar <= 0)
                                    MeseCalendar = 12;
                                else
                                    anno++;
                            }
                            else
                            {
                                // Year overview with 3 rows × 4, or 2 × 6 when the page is
                                // landscape. The progress bar is reused to count cells. Cell width
                                // is (pcalW − 2d)/colonne and height is width/1.48. The block
                                // starts righe·height + 1.5d + 32 px above the bottom, with the
                                // first row 0.8d lower.
                                int righe = 3;
                                int colonne = 4;
                                if (pcalW > pcalH)
                                {
                                    righe = 2;
                                    colonne = 6;
                                }
                                pbProgress.Maximum = step;
                                pbProgress.Value = 0;
                                string mesiCopertina = Utility.GetNomeMesePagina(MeseCalendar, 1).Substring(0, 3);
                                double larghezzaMese = (pcalW - 2 * distanzaCalendario) / colonne;
                                double altezzaMese = larghezzaMese / 1.48;
                                posY = pcalH - (righe * altezzaMese + 1.5 * distanzaCalendario + 32);
                                double top = posY + 0.8 * distanzaCalendario;
                                for (int riga = 0; riga < righe; riga++)
                                {
                                    for (int col = 0; col < colonne; col++)
                                    {
                                        cal = PManager.AggiungiElemento(AnnoCalendar.ToString() + ";" + MeseCalendar.ToString() + ";" + getTemaCalendario(TemaCalendario.SelectedIndex).ToString() + ";2;" + tipoDatario + ";True", new Point(100, 100), GarbeRel.ZentazoElementType.Datario, "");
                                        pbProgress.PerformStep();
                                        cal.WidthContent = larghezzaMese;
                                        cal.HeightContent = altezzaMese;
                                        cal.setDimDatario();
                                        // x = pcalW/2 + (col − colonne/2)·width, using integer
                                        // halving, centres the columns. With 4 columns 700 wide on
                                        // pcalW 3000 they start at 100, 800, 1500 and 2200. The
                                        // notation field is fixed at 2 in the description string.
                                        cal.Position = new Point(pcalW / 2 + (col - colonne / 2) * larghezzaMese, top);
                                        cal.InvalidateArrange();
                                        cal.UpdateLayout();
                                        // Advancing after every cell but the last gives 11 steps
                                        // over 12 cells, so MeseCalendar ends on the last month
                                        // shown.
                                        if (riga != righe - 1 || col != colonne - 1)
                                            nextMese();
                                    }
                                    top += altezzaMese;
                                }
                                // anno is reset to AnnoCalendar here, so the assignment after this
                                // branch lowers AnnoCalendar by one.
                                anno = AnnoCalendar;
                                // The label is the first three letters of the first month, plus
                                // "/" and the last month's three letters when they differ.
                                // Substring(0, 3) needs month names of at least three characters.
                                if (!mesiCopertina.Contains(Utility.GetNomeMesePagina(MeseCalendar, 1).Substring(0, 3)))
                                {
                                    if (mesiCopertina != "")
                                        mesiCopertina += "/";
                                    mesiCopertina += Utility.GetNomeMesePagina(MeseCalendar, 1).Substring(0, 3);
                                }
                                mese = mesiCopertina;
                            }
                            AnnoCalendar = anno - 1;
                        }

                        // With two pages, the first is labelled "Fronte" and the second "Retro"
                        // when the wizard is used. The front page does not advance the month.
                        if (step == 6 && Libro.Pagine.IndexOf(pag) == 0)
                            mese = "Fronte";
                        else if (step == 6 && Libro.Pagine.IndexOf(pag) == 1 && wizardcalendariodf > 0)
                            mese = "Retro";

                        if (mese != "Fronte")
                            nextMese();
                    }

                    // Builds "Pagina n" (1-based), the thumbnail title and the zero-based index
                    // joined by "_", for example "Pagina 3_<title>_2", for SetStatoPage.
                    string mesi = "Pagina " + ((Libro.Pagine.IndexOf(pag) + 1));

                    if (pag is CalroBex.LibriElement.Copertina)
                        mesi = "Copertina";

                    if (pag is CalroBex.LibriElement.FaceOff)
                        mesi = "FaceOff";

                    String Desmese = 
                            mesi
                            + "_" + Miniature.MiniaturaTitle(Libro.Pagine.IndexOf(pag)) + "_" + Libro.Pagine.IndexOf(pag);
                    SetStatoPage(pag, Desmese);
                    pag.DesMese = mese;

                    // The monochrome shader is applied only while the thumbnail is rendered and is
                    // removed right after.
                    if (Libro.Property.IsBlackWhite)
                    {
                        e.Effect =  (new ShaderEffectLibrary.Monocromatico());
                    }
                    List<System.Windows.FrameworkElement> frel = new List<System.Windows.FrameworkElement>();
                    // Print-only elements are collapsed into frel before the thumbnail is drawn
                    // and restored afterwards. The crop-mark container, the mask when visible and
                    // the two rsct elements are passed to SetMiniatura in a separate list.
                    PManager.ShowCanvasStampa(e, System.Windows.Visibility.Collapsed, ref frel);
                    Miniature.SetMiniatura(Libro.Pagine.IndexOf(pag), e, MiniatureLibrary.Miniatura.ITipoMiniatura.Pagina, Utility.SizeSafe(pag.Modello.SuperficieCM.Width * DPIBase / 2.54, pag.Modello.SuperficieCM.Height * DPIBase / 2.54), pag.DesMese, GetModeDrawPage(Libro.Pagine.IndexOf(pag)),
                        new List<FrameworkElement>() { brdCrocini.Parent as FrameworkElement, maskCopertina.IsVisible ? maskCopertina : null, rsctIncertezza, rsctIncertezzap}, Libro.Property.IsBlackWhite ? (new ShaderEffectLibrary.Monocromatico() as Effect) : null);
                    PManager.ShowCanvasStampa(e, System.Windows.Visibility.Visible, ref frel);
                    e.Effect = null;
                    // Elements are finalized after the thumbnail and before the canvas is
                    // serialized.
                    PManager.EndFinalizeElements();

                    // The canvas is serialized with XamlWriter. The colour-adjust effect name is
                    // replaced and a Grid.Effect with neutral values is removed, which works only
                    // on an exact textual match. The page then stores its XAML, label, pixel size
                    // and the editor zoom.
                    String XAMLP = System.Windows.Markup.XamlWriter.Save(e);
                    XAMLP = XAMLP.Replace("fx_RegolazioneColore", "Nulla"); 
                    XAMLP = XAMLP.Replace("<Grid.Effect><sel:RegolazioneColore Brightness=\"0\" Contrast=\"1\" Temperature=\"0\" Saturation=\"1\" /></Grid.Effect>",""); 
                    pag.XAML = XAMLP;
                    pag.DesMese = mese;
                    pag.Width = Utility.DimSafe(pag.Modello.SuperficieCM.Width * DPIBase / 2.54);
                    pag.Height = Utility.DimSafe(pag.Modello.SuperficieCM.Height * DPIBase / 2.54);
                    if (PManager != null) pag.Zoom = PManager.ZoomFactor;
                    i++;
                }
            }
            // Clears the helper flags and unblocks input. The live canvas is detached so the
            // edited page can be rebuilt from the XAML saved above, and the editor then shows the
            // generated version.
            foreach (PhotoBrowser item in  ((FotosVM)LBFotos.DataContext).Fotos)
            {
                item.HelpSelected = false;
            }

            IsHitTestVisible = true;
            pbProgress.Visualizza(System.Windows.Visibility.Collapsed);
            brdCanvas.Child = null;
            LoadPage(Libro.Pagine[PageIndex].XAML, PageIndex);
            RefreshPagina(PageIndex);
            Mouse.OverrideCursor = null;

            return;

        }
    }
}
