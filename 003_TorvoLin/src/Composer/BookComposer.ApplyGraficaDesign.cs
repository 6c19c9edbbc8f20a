/*
 * Applies a graphic design template to the page at PageIndex in the book composer. The page's
 * photos and texts are first stripped into a list of descriptors. A background, mask placeholders
 * and sized text boxes are then built from the design's page layout, and the stripped photos and
 * texts are put back into those slots in their original order. The finished canvas is rendered to
 * the thumbnail strip and serialized into the page's XAML, and the editor then reloads the page
 * from that XAML. Progress bars, the wait cursor and disabled hit testing cover the whole run and
 * are reset in the finally block.
 */
namespace TorvoLin.Composer
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Printing;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Threading;
    using ViewModel;
    using GraficheElement;
    using System.Windows.Media;
    using CommonData;
    using CalroBex.LibriElement;
    
    
    /// <summary>
    /// BookComposer
    /// </summary>
    public partial class BookComposer : System.Windows.Window, System.IDisposable, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
    {

        /// <summary>
        /// Applica il design
        /// </summary>
        public void ApplicaGraficaDesign(CalroBex.GraficaDesign graficaDesign)
        {
            // There is no catch here, so an exception (an unknown BlendImage, a layout with too
            // few pages) propagates to the caller after the finally block has run.
            try
            {

                Libro.PagineLockate = graficaDesign.PagineLockate + ";";

                // These static ElementManager flags are set before anything else, and this method
                // never clears them, so they stay set after it returns, including on the early
                // return.
                GarbeRel.ElementManager.IsTemaLockato = true;
                GarbeRel.ElementManager.IsTemaComposition = true;
                GarbeRel.ElementManager.IsDesignComposition = true;
                string nomePagina = "Copertina Style";

                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

                // This manager is used only when the page has to be loaded from its model into a
                // fresh canvas rather than taken from the editor.
                var d = new TorvoLin.Manager.SyncManager();

                txtProgress.Text = "Generazione style...";
                pbProgress.Padre = grdProgress;
                this.IsHitTestVisible = false;
                pbProgress.Visualizza(System.Windows.Visibility.Visible);
                pbProgress.Value = 0;

                List<GarbeRel.ZentazoElement> txtList = new List<GarbeRel.ZentazoElement>();


                pbProgressExt.Value = 0;
                pbProgressExt.Padre = brdProgress;
                pbProgressExt.Visualizza(System.Windows.Visibility.Visible);
                // Six steps are reserved on the outer bar; each PerformStep below advances it by
                // one as a phase of the design finishes.
                pbProgressExt.Maximum = 6;

                var p = Libro.Pagine[PageIndex];
                int realpage = this.Libro.Pagine.IndexOf(p);
                // PagineLockate got a trailing ";" above, so the last locked page also matches.
                if (!PaginaLockata(realpage))
                {
                    // This early return happens before the existing content is taken off the
                    // page, but after the progress bars are shown. The finally block still
                    // restores the cursor, hit testing and the outer bar.
                    return;
                }
                // Each entry is a pair: [0] is "foto" or "testo" and [1] is the photo path or the
                // text. The photo and text loop near the end consumes the list in this same order
                // to refill the new layout.
                List<string[]> fotoASCivili = PManager.EliminaAll(false);
                p.NomeTemaGraficaDesign = graficaDesign.Nome;

                Canvas c;

                // This branch is taken when p's first position in Libro.Pagine is PageIndex, the
                // page shown in the editor. The live canvas is reused, but the editing overlays
                // (grid, selection border, guide lines, drag selector) are taken off first,
                // because the canvas is later serialized with XamlWriter.
                if (Libro.Pagine.IndexOf(p).CompareTo(this.PageIndex) == 0){
                    var listToRemove = new List<UIElement>();
                    // Removal is deferred to a second list because taking children out of Children
                    // while enumerating it would invalidate the enumerator.
                    foreach (UIElement elemento in ((Canvas)this.brdCanvas.Child).Children)
                    {
                        if (elemento is GarbeRel.griglia) listToRemove.Add(elemento);
                        if (elemento is GarbeRel.BRDSelect) listToRemove.Add(elemento);
                        if (elemento is System.Windows.Shapes.Line) listToRemove.Add(elemento);
                        if (elemento is GarbeRel.DragSelector) listToRemove.Add(elemento);
                    }
                    foreach (var elemento in listToRemove)
                    {
                        ((Canvas)this.brdCanvas.Child).Children.Remove(elemento);
                    }
                    c = (Canvas)this.brdCanvas.Child;
                }else{
                    // Otherwise the page is rebuilt from its model into a new canvas that is not
                    // the editor's.
                    c = TorvoLin.LibriElement.PageBaseManager.LoadPage(p, d);
                }
                // PManager is pointed at c before any of the placeholder and element calls below.
                PManager.CVSParent = c;
                this.ResetNonModificabileAllSfondi();

                // Layering used below: placeholders at zIndex (0), reinserted photos at 100 and
                // text boxes at 1000, so texts sit above photos and photos above placeholders.
                int zIndex = 0;

                // This forces a layout pass at the page's pixel size: centimetres times DPIBase
                // over 2.54, so 21 cm at 96 DPI gives 21 * 96 / 2.54 ≈ 793.7 px. It is skipped if
                // either dimension is NaN.
                if (!double.IsNaN(p.Modello.SuperficieCM.Width) && !double.IsNaN(p.Modello.SuperficieCM.Height))
                {
                    c.Measure(CommonData.Utility.SizeSafe(p.Modello.SuperficieCM.Width * this.DPIBase / 2.54, p.Modello.SuperficieCM.Height * this.DPIBase / 2.54));
                    c.Arrange(new Rect(CommonData.Utility.SizeSafe(p.Modello.SuperficieCM.Width * this.DPIBase / 2.54, p.Modello.SuperficieCM.Height * this.DPIBase / 2.54)));
                }

                p.IDGraficaBRIVOBEXTop = this.LoadGraficaDesign(graficaDesign.Grafica, true);

                pbProgressExt.PerformStep();


                // disegno immagine dello sfondo
                GraficaSfondo sfondo1 = null;
                if (graficaDesign != null)
                {
                    if (graficaDesign.Sfondo != null)
                    {

                        var filepathl = System.IO.Path.Combine(CommonData.FileTypeInfo.GetDirectory(graficaDesign.Sfondo.GraficaInfo.TipoFile, CommonData.TipoFileDownload.Master), graficaDesign.Sfondo.GraficaInfo.NomeFile);
                        var img1 = new Image();
                        // The loader is called only when no local file exists at
                        // GraficaSilverPath, and the call is serialized on this window's lock.
                        if (!File.Exists(graficaDesign.Sfondo.GraficaSilverPath))
                        {
                            lock (this)
                            {
                                PhotoLoader.Loader.SetSource(img1, graficaDesign.Sfondo.GraficaInfo);
                            }
                        }
                        // The background takes the editor border's current actual size, passed
                        // through DimSafe, and is marked NonCancellabile so it stays fixed on the
                        // page.
                        sfondo1 = new GraficaSfondo(graficaDesign.Sfondo.IDGrafica.ToString(), graficaDesign.Sfondo.GraficaSilverPath) { Layout = CommonData.GraficheLayout.Posiziona, Width = CommonData.Utility.DimSafe(this.brdCanvas.ActualWidth), Height = CommonData.Utility.DimSafe(this.brdCanvas.ActualHeight), Reflection = false };
                        if (sfondo1 != null)
                        {
                            sfondo1.NonCancellabile = true;
                            c.Children.Add(sfondo1);
                            pbProgressExt.PerformStep();
                        }
                    }

                    if (graficaDesign.XMLWeb != null)
                    {


                        // The layout page is picked by the page's position in the book, so
                        // ElementAt throws if ListPageLayout has fewer entries than realpage + 1.
                        CalroBex.Page_Layout pageLayout = System.Linq.Enumerable.ElementAt(graficaDesign.XMLWeb.ListPageLayout, realpage);
                        foreach (CalroBex.Box_Layout box in pageLayout.ListBoxLayout)
                        {
                            // Layout coordinates are in the model's DPI and are converted to
                            // 96-unit WPF coordinates. At DPI 300 the ratio is 0.32, so a box at X
                            // 600 lands at 192.
                            double ratioXML = 96d / p.Modello.DPI;


                            GarbeRel.ZentazoSegnaPosto seg = PManager.AggiungiSegnaposto(new System.Windows.Point(box.XBox * ratioXML, box.YBox * ratioXML), new System.Windows.Size(box.WidthBox * ratioXML, box.HeightBox * ratioXML));
                            System.Windows.Controls.Panel.SetZIndex(seg, zIndex);

                            // A BlendImage names a mask graphic from App.ListinoGrafiche.
                            // MascheraSilverPath is preferred, and GraficaSilverPath is used only
                            // when the mask path is empty and GraficaInfo exists. An unknown name
                            // stops the whole method with an exception.
                            if (!String.IsNullOrEmpty(box.BlendImage))
                            {

                                CommonData.GraficaWithImage gde;
                                gde = App.ListinoGrafiche.GetGraficaElements(box.BlendImage);
                                if (gde != null)
                                {

                                    seg.IdMaschera = gde.IDGrafica;
                                    seg.PathMaschera = gde.MascheraSilverPath;
                                    if (seg.PathMaschera != "")
                                    {
                                        // The loader is called only when neither the silver path
                                        // nor MascheraInfo.NomeFile exists on disk.
                                        if (!File.Exists(seg.PathMaschera))
                                        {
                                            var img2 = new Image();
                                            PhotoLoader.Loader.SetDisplayOption(img2, PhotoLoader.DisplayOptions.Scale);
                                            if (!File.Exists(gde.MascheraInfo.NomeFile))
                                            {
                                                lock (this)
                                                {
                                                    PhotoLoader.Loader.SetSource(img2, gde.MascheraInfo);
                                                }
                                            }
                                        }

                                    }
                                    else
                                    {
                                        if (gde.GraficaInfo != null)
                                        {
                                            seg.PathMaschera = gde.GraficaSilverPath;
                                            if (seg.PathMaschera != "")
                                            {
                                                if (!File.Exists(seg.PathMaschera))
                                                {
                                                    var img2 = new Image();
                                                    PhotoLoader.Loader.SetDisplayOption(img2, PhotoLoader.DisplayOptions.Scale);
                                                    if (!File.Exists(gde.GraficaInfo.NomeFile))
                                                    {
                                                        lock (this)
                                                        {
                                                            PhotoLoader.Loader.SetSource(img2, gde.GraficaInfo);
                                                        }
                                                    }
                                                }
                                            }

                                        }
                                    }

                                }
                                else
                                {
                                    throw new Exception("Grafiche design errate: " + box.BlendImage);
                                }
                            }
                        }
                        pbProgressExt.PerformStep();
                        // disegno le box

                        foreach (CalroBex.Box_Text boxText in pageLayout.ListBoxText)
                        {
                            // The font is chosen in four case-insensitive stages: an embedded font
                            // whose Source contains the name, then the same with "script" removed
                            // and trimmed ("Brush Script" becomes "brush"), then the FontsVM list,
                            // and finally the first FontsVM font.
                            FontFamily font = CommonData.Utility.FontEmbedded.Where(x => x.Source.ToLower().Contains(boxText.FontText.ToLower())).FirstOrDefault();

                            if (font == null)
                            {
                                font = CommonData.Utility.FontEmbedded.Where(x => x.Source.ToLower().Contains(boxText.FontText.ToLower().Replace("script", "").Trim())).FirstOrDefault();
                            }

                            if (font == null)
                            {
                                font = ((FontsVM)this.FontCombo.DataContext).Fonts.Where(x => x.Source.ToLower().Contains(boxText.FontText.ToLower())).FirstOrDefault();
                            }

                            if (font == null)
                            {
                                font = ((FontsVM)this.FontCombo.DataContext).Fonts[0];
                            }

                            // The family is stored before AggiungiElemento runs below, and it is
                            // stored again after the size has been computed.
                            GarbeRel.ElementManager.SetStoredFont(TextElement.FontFamilyProperty, font);


                            double ratioXML = (96d / p.Modello.DPI);
                            // Sizing starts at 200 and shrinks in 0.25 steps until the text fits.
                            // The font family, the text and the zoom all affect how many steps
                            // this takes.
                            double fSize = 200;



                            Brush coloreFontPageLayout = new SolidColorBrush(System.Windows.Media.Colors.Black);
                            // "0x" is rewritten to "#" so ColorConverter accepts the value, for
                            // example "0xFF0000" becomes "#FF0000". Any string the converter
                            // rejects is swallowed and the text stays black.
                            if (!string.IsNullOrEmpty(boxText.ColorText))
                            {
                                try
                                {
                                coloreFontPageLayout = new SolidColorBrush((System.Windows.Media.Color)(System.Windows.Media.ColorConverter.ConvertFromString(boxText.ColorText.Replace("0x", "#"))));
                                }
                                catch
                                { }
                        }

                            GarbeRel.ZentazoElement ele = PManager.AggiungiElemento("", new System.Windows.Point(boxText.XText * ratioXML, boxText.YText * ratioXML), GarbeRel.ZentazoElementType.Testo, "");
                            ele.WidthContent = boxText.WidthText * ratioXML;
                            ele.HeightContent = boxText.HeightText * ratioXML;
                            System.Windows.Controls.Panel.SetZIndex(ele, zIndex + 1000);

                            if (font != null)
                            {
                                // bisogna calcolare la dimensione nhtml del testo..
                                string testo = "Testo";
                                // The box's default text, or "Testo" when it has none, is only
                                // measured here. The box itself receives a single space below.
                                if (!String.IsNullOrEmpty(boxText.TextDefault))
                                    testo = boxText.TextDefault.Trim();

                                System.Windows.Media.FormattedText ft = new FormattedText(testo, CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, new Typeface(font.Source), fSize, System.Windows.Media.Brushes.Black, new NumberSubstitution(), System.Windows.Media.TextFormattingMode.Display);
                                // The limit is the box size at the current zoom, and the cast
                                // truncates only the box size before multiplying. With
                                // HeightContent 50.7 and ZoomFactor 2 the height limit is 50 * 2 =
                                // 100.
                                while (ft.Height > (int)ele.HeightContent * PManager.ZoomFactor || ft.Width > (int)ele.WidthContent * PManager.ZoomFactor)
                                {
                                    fSize -= 0.25;
                                    ft = new FormattedText(testo, CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, new Typeface(font, System.Windows.FontStyles.Normal, System.Windows.FontWeights.Normal, System.Windows.FontStretches.Normal), fSize, System.Windows.Media.Brushes.Black, new NumberSubstitution(), System.Windows.Media.TextFormattingMode.Display);
                                }
                                // The fitted size is snapped down to the font size combo list: the
                                // entry before the first one larger than fSize is taken. With [8,
                                // 10, 12, 14] and fSize 13.25 the result is 12. If the first entry
                                // is already larger, or none is, fSize is left unchanged.
                                for (int i = 0; i < ((List<Double>)this.FontSizeCombo.ItemsSource).Count; i++)
                                {
                                    if (((List<Double>)this.FontSizeCombo.ItemsSource)[i] > fSize)
                                    {
                                        if (i > 0)
                                            fSize = ((List<Double>)this.FontSizeCombo.ItemsSource)[i - 1];
                                        break;
                                    }
                                }

                                // The fit was measured at the zoomed scale, so it is brought back
                                // to page units, for example 12 / 2 = 6 at zoom 2.
                                fSize /= PManager.ZoomFactor;

                                // The box's document is replaced by one paragraph carrying the
                                // font, size and colour, so that text typed or set later inherits
                                // them.
                                ele.GetElementoTesto().Document.Blocks.Clear();
                                var ch = ele.GetElementoTesto().Document.Blocks;
                                var is1 = new Paragraph(new Run()
                                {
                                    FontFamily = font,
                                    FontSize = fSize,
                                    Foreground = coloreFontPageLayout
                                });
                                is1.FontSize = fSize;
                                is1.Foreground = coloreFontPageLayout;
                                ch.Add(is1);
                                GarbeRel.ElementManager.SetStoredFont(TextElement.FontSizeProperty, fSize);
                                GarbeRel.ElementManager.SetStoredFont(TextElement.FontFamilyProperty, font);
                                ele.GetTextSelection().Text = " ";
                                ele.SetDimension(GarbeRel.ElementManager.StoredFont.Size);
                                ele.UpdateText(System.Windows.Controls.TextBlock.FontFamilyProperty, font);
                                ele.UpdateText(System.Windows.Controls.TextBlock.FontSizeProperty, GarbeRel.ElementManager.StoredFont.Size);
                                ele.UpdateText(System.Windows.Controls.TextBlock.TextAlignmentProperty, TextAlignment.Center);
                                ele.UpdateText(System.Windows.Controls.TextBlock.ForegroundProperty, coloreFontPageLayout);
                                // Tag keeps the brush that was applied, and line spacing is set to
                                // 0.1 on both the element and the interlinea control.
                                ele.Tag = coloreFontPageLayout;
                                this.interlinea.Value = ele.Interlinea = 0.1;
                            }

                            // Every text box is collected in layout order, and the stripped texts
                            // are matched to this list by position.
                            txtList.Add(ele);
                        }

                        pbProgressExt.PerformStep();
                    }
                }
                this.Elimina_Sfondo.Visibility = System.Windows.Visibility.Collapsed;
                maskCopertina.Visibility = System.Windows.Visibility.Visible;

                int textAdd = 0;
                zIndex = 0;

                // At most as many photos are put back as the layout has placeholders, and surplus
                // photos are dropped. Each one found in the photo panel by FullPath is marked as
                // used, and each is added at (0, 0) above the placeholders.
                int photoRemaining = PManager.CountSegnaposto();
                foreach (string[] valore in fotoASCivili)
                {
                    if (valore[0] == "foto" && photoRemaining > 0)
                    {
                        var currentFoto = ((FotosVM)tabFoto.DataContext).Fotos.Where(x => x.FullPath == valore[1]).FirstOrDefault();
                        if (currentFoto != null)
                        {
                            currentFoto.SetUsed(1, this.Libro.NascondiFotoUsate);
                        }

                        Panel.SetZIndex(PManager.AggiungiElemento(valore[1], new System.Windows.Point(0, 0), GarbeRel.ZentazoElementType.Immagine, currentFoto != null ? currentFoto.KeyFile : ""), zIndex + 100);
                        photoRemaining--;
                    }


                    // textAdd counts every "testo" entry, so the nth stripped text goes to the nth
                    // new box. Texts beyond the number of boxes are skipped, and a blank text
                    // leaves the box with its single space.
                    if (valore[0] == "testo")
                    {

                        // testi
                        if (textAdd < txtList.Count)
                        {
                            if (valore[1].Trim() != "")
                            {
                                txtList[textAdd].GetTextSelection().Text = valore[1];
                            }
                            txtList[textAdd].GetTextSelection().ApplyPropertyValue(Block.TextAlignmentProperty, TextAlignment.Center);
                        }
                        textAdd += 1;
                    }

                }

                // This runs only after all photos have been added.
                PManager.LoadImgToSegnaposto(false);
                this.SetStatoPage(p, nomePagina);

                p.DesMese = nomePagina;

                var listVisual = new List<FrameworkElement>();
                pbProgressExt.PerformStep();
                // The thumbnail is rendered between these two ShowCanvasStampa calls, which
                // receive the same listVisual by reference. The crop-mark container, the cover
                // mask when visible and both uncertainty rectangles are passed to SetMiniatura,
                // and a monochrome effect is passed for black-and-white books.
                PManager.ShowCanvasStampa(c, System.Windows.Visibility.Collapsed, ref listVisual);
                this.Miniature.SetMiniatura(this.Libro.Pagine.IndexOf(p), c, MiniatureLibrary.Miniatura.ITipoMiniatura.Italiana, Utility.SizeSafe(p.Modello.SuperficieCM.Width * this.DPIBase / 2.54, p.Modello.SuperficieCM.Height * this.DPIBase / 2.54), p.DesMese, this.GetModeDrawPage(this.Libro.Pagine.IndexOf(p)), new List<FrameworkElement> { (FrameworkElement)this.brdCrocini.Parent, (this.maskCopertina.IsVisible ? this.maskCopertina : null), this.rsctIncertezza, this.rsctIncertezzap }, this.Libro.Property.IsBlackWhite ? new ShaderEffectLibrary.Monocromatico() : null);
                PManager.ShowCanvasStampa(c, System.Windows.Visibility.Visible, ref listVisual);
                // The effect is cleared before serialization, so it is not stored in the page
                // XAML.
                c.Effect = null;

                this.imgCurrentPage.Source = this.Miniature.MiniaturaImage(this.PageIndex);


                PManager.EndFinalizeElements();
                // The two replacements act only on exact text. The named effect key is renamed,
                // and a colour-adjust effect with exactly these neutral values is removed, so the
                // same effect with different attribute values or order is kept.
                string t = XamlWriter.Save(c);
                t = t.Replace("fx_RegolazioneColore", "Nulla");
                t = t.Replace("<Grid.Effect><sel:RegolazioneColore Brightness=\"0\" Contrast=\"1\" Temperature=\"0\" Saturation=\"1\" /></Grid.Effect>", "");
                p.XAML = t;
                p.DesMese = nomePagina;
                // The stored page size uses the same centimetre-to-pixel conversion as the layout
                // pass above.
                p.Width = Utility.DimSafe(p.Modello.SuperficieCM.Width * this.DPIBase / 2.54);
                p.Height = Utility.DimSafe(p.Modello.SuperficieCM.Height * this.DPIBase / 2.54);



                // The design toolbar's caption depends on whether the current page is the cover.
                this.FXAPPTool.MostraCopertinaDesign(System.Windows.Visibility.Visible, true, Libro.Pagine[PageIndex].Tipo != BaseType.Cover ? "Stile Pagina" : "Stile Copertina");


                if (PManager != null)
                    p.Zoom = PManager.ZoomFactor;
                this.IsHitTestVisible = true;
                this.Miniature.SetSoloLettura();
                pbProgress.Visualizza(System.Windows.Visibility.Collapsed);
                if (PManager != null)
                    PManager.Modified = true;

                // The canvas is detached from the editor, and the page is rebuilt from the XAML
                // just saved, so the editor shows exactly what was stored.
                this.brdCanvas.Child = null;
                LoadPage(this.Libro.Pagine[this.PageIndex].XAML, this.PageIndex);
                PManager.AnnullaSelezione();
            }
            finally
            {
                this.IsHitTestVisible = true;
                pbProgressExt.Value = 0;
                pbProgressExt.Visualizza(System.Windows.Visibility.Collapsed);
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }
    }
}
