/*
 * Replaces the current page's content with a web layout design. It deserializes laydesign.XML into
 * a CustomizedProduct and checks its blend graphics, then clears the page through PManager while
 * keeping the returned photo and text values. It rebuilds frames and auto-sized text boxes from
 * the first page layout and refills them, in order, with those saved values. The canvas is either
 * the live editing canvas stripped of its editing helpers or one loaded for the page, and it is
 * laid out at page size before anything is placed. The thumbnail is then regenerated with print
 * helpers hidden, and the finally block restores cursor, hit testing and progress bar even if a
 * step throws.
 */
using CommonData;
using FolderBrowser;
using GarbeRel;
using TorvoLin.LibriElement;
using TorvoLin.Manager;
using TorvoLin.ViewModel;
using MiniatureLibrary;
using CalroBex;
using CalroBex.LibriElement;
using PhotoLoader;
using ShaderEffectLibrary;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;

namespace TorvoLin.Composer
{
    public partial class BookComposer : Window, IComponentConnector, IStyleConnector, IDisposable
    {
        /// <summary>
        /// laydesign.XML may be empty, in which case no frames or text boxes are created, but the
        /// page is still cleared, saved photos get no frames and saved texts find no boxes.
        /// </summary>
        public void ApplicaLayOutWeb(LayoutWebInfo laydesign)
        {
            try
            {
                // Input is blocked with the wait cursor and IsHitTestVisible false until the
                // finally block undoes both.
                Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                SyncManager syncManager = new SyncManager();
                this.txtProgress.Text = "Generazione style...";
                this.pbProgress.Padre = this.grdProgress;
                this.pbProgress.Visualizza(Visibility.Visible);
                this.IsHitTestVisible = false;
                this.pbProgress.Visualizza(Visibility.Collapsed);
                this.pbProgress.Value = 0.0;
                // This check runs before PManager.EliminaAll, so a design naming an unknown
                // graphic throws before the page's current elements are removed.
                if (laydesign.XML != "")
                {
                    CustomizedProduct prodottoVerifica = CustomizedProduct.Deserialize(laydesign.XML);
                    if (prodottoVerifica != null)
                    {
                        foreach (Box_Layout boxVerifica in prodottoVerifica.ListPageLayout[0].ListBoxLayout)
                        {
                            // Only ListPageLayout[0] is checked, which is the same layout nGruppo
                            // selects below.
                            if (!string.IsNullOrEmpty(boxVerifica.BlendImage) && App.ListinoGrafiche.GetGraficaElements(boxVerifica.BlendImage) == null)
                                throw new System.Exception("Grafiche design errate: " + boxVerifica.BlendImage);
                        }
                    }
                }
                // Each returned entry is read below as a pair: index 0 is "foto" or "testo" and
                // index 1 is the photo path or the text.
                List<string[]> valoriSegnaposto = this.PManager.EliminaAll(true);
                // Collects the new text elements in creation order, so saved texts can later be
                // matched to boxes by position.
                List<ZentazoElement> elOrdine = new List<ZentazoElement>();
                this.pbProgressExt.Value = 0.0;
                this.pbProgressExt.Padre = this.brdProgress;
                this.pbProgressExt.Visualizza(Visibility.Visible);
                this.pbProgressExt.Maximum = 6.0;
                int nGruppo = 0;
                // PageIndex selects the page; the IndexOf comparison that follows is false if an
                // earlier entry in Pagine is the same object.
                PageBase pageBase = Libro.Pagine.ElementAt<PageBase>(this.PageIndex);
                Canvas cvs;
                if (this.Libro.Pagine.IndexOf(pageBase) == this.PageIndex)
                {
                    List<UIElement> uiElementList = new List<UIElement>();
                    int index;
                    // Helpers are gathered first and removed in a second loop, because removing
                    // from Children while indexing it would shift later children and skip some.
                    for (index = 0; index < ((Canvas)this.brdCanvas.Child).Children.Count; ++index)
                    {
                        UIElement child = ((Canvas)this.brdCanvas.Child).Children[index];
                        if (child is griglia)
                            uiElementList.Add(child);
                        if (child is BRDSelect)
                            uiElementList.Add(child);
                        if (child is Line)
                            uiElementList.Add(child);
                        if (child is DragSelector)
                            uiElementList.Add(child);
                    }
                    for (index = 0; index < uiElementList.Count; ++index)
                    {
                        UIElement uiElement = uiElementList[index];
                        ((Canvas)this.brdCanvas.Child).Children.Remove(uiElement);
                    }
                    // The live canvas is reused, so the new elements show up directly in the
                    // editor.
                    cvs = (Canvas)this.brdCanvas.Child;
                }
                else
                    cvs = PageBaseManager.LoadPage(pageBase, syncManager);
                // PManager adds every frame and element below to CVSParent, so it must point at
                // cvs before any of them are created.
                this.PManager.CVSParent = cvs;
                this.ResetNonModificabileAllSfondi();
                double zIndexBase = 0.0;
                // Page size in pixels is centimetres times DPIBase divided by 2.54; for example,
                // 21 cm at 96 DPI gives about 793.7 px.
                Size sizeSafe = Utility.SizeSafe(pageBase.Modello.SuperficieCM.Width * this.DPIBase / 2.54, pageBase.Modello.SuperficieCM.Height * this.DPIBase / 2.54);
                // Measure and Arrange are skipped when either dimension is NaN, so the canvas then
                // keeps its previous layout.
                if (!double.IsNaN(pageBase.Modello.SuperficieCM.Width) && !double.IsNaN(pageBase.Modello.SuperficieCM.Height))
                {
                    cvs.Measure(Utility.SizeSafe(pageBase.Modello.SuperficieCM.Width * this.DPIBase / 2.54, pageBase.Modello.SuperficieCM.Height * this.DPIBase / 2.54));
                    cvs.Arrange(new Rect(Utility.SizeSafe(pageBase.Modello.SuperficieCM.Width * this.DPIBase / 2.54, pageBase.Modello.SuperficieCM.Height * this.DPIBase / 2.54)));
                }
                // The XML is deserialized a second time here; the copy from the check above is not
                // reused.
                if (laydesign.XML != "")
                {
                    CustomizedProduct customizedProduct = CustomizedProduct.Deserialize(laydesign.XML);
                    if (customizedProduct != null)
                    {
                        // nGruppo is always 0, so only the first page layout of the design is
                        // applied.
                        using (List<Box_Layout>.Enumerator enumerator = customizedProduct.ListPageLayout[nGruppo].ListBoxLayout.GetEnumerator())
                        {
                            while (enumerator.MoveNext())
                            {
                                Box_Layout current = enumerator.Current;
                                // The design works in tenths of a millimetre, and the factor
                                // assumes 96 DPI no matter what DPIBase is; for example, XBox 1000
                                // (100 mm) maps to about 377.95 px.
                                double tenthMmToPixel = 0.3779527559055118;
                                ZentazoSegnaPosto segnaposto = this.PManager.AggiungiSegnaposto(new Point(current.XBox * tenthMmToPixel, current.YBox * tenthMmToPixel), new Size(current.WidthBox * tenthMmToPixel, current.HeightBox * tenthMmToPixel));
                                // Frames take the Z order zIndexBase, text boxes get zIndexBase +
                                // 1000, and restored photos get zIndexBase + 100, so text always
                                // stays above photos and frames.
                                Panel.SetZIndex(segnaposto, (int)zIndexBase);
                                // Boxes without BlendImage stay as plain frames with no mask.
                                if (!string.IsNullOrEmpty(current.BlendImage))
                                {
                                    GraficaWithImage graficaElements = App.ListinoGrafiche.GetGraficaElements(current.BlendImage);
                                    if (graficaElements != null)
                                    {
                                        // The mask path is preferred; the graphic path is used
                                        // only when the mask path is empty and GraficaInfo exists.
                                        segnaposto.IdMaschera = graficaElements.IDGrafica;
                                        segnaposto.PathMaschera = graficaElements.MascheraSilverPath;
                                        if (segnaposto.PathMaschera != "")
                                        {
                                            // The Image is never added to the visual tree; it only
                                            // serves as the target of Loader.SetSource when
                                            // neither the path nor the source file exists on disk.
                                            if (!System.IO.File.Exists(segnaposto.PathMaschera))
                                            {
                                                Image image = new Image();
                                                Loader.SetDisplayOption(image, DisplayOptions.None);
                                                if (!System.IO.File.Exists(graficaElements.MascheraInfo.NomeFile))
                                                {
                                                    // SetSource runs under a lock on the window
                                                    // instance, so concurrent loads that lock the same
                                                    // object are serialized.
                                                    lock (this)
                                                        Loader.SetSource(image, graficaElements.MascheraInfo);
                                                }
                                            }
                                        }
                                        else if (graficaElements.GraficaInfo != null)
                                        {
                                            // Falls back to the graphic image when the graphic has
                                            // no mask, with the same missing-file handling as the
                                            // mask branch.
                                            segnaposto.PathMaschera = graficaElements.GraficaSilverPath;
                                            if (segnaposto.PathMaschera != "" && !System.IO.File.Exists(segnaposto.PathMaschera))
                                            {
                                                Image image = new Image();
                                                Loader.SetDisplayOption(image, DisplayOptions.None);
                                                if (!System.IO.File.Exists(graficaElements.GraficaInfo.NomeFile))
                                                {
                                                    lock (this)
                                                        Loader.SetSource(image, graficaElements.GraficaInfo);
                                                }
                                            }
                                        }
                                    }
                                    else
                                        throw new System.Exception("Grafiche design errate: " + current.BlendImage);
                                }
                            }
                        }
                        // One progress step for all frames; Maximum is 6, and this method performs
                        // three steps in total.
                        this.pbProgressExt.PerformStep();
                        using (List<Box_Text>.Enumerator enumerator = customizedProduct.ListPageLayout[nGruppo].ListBoxText.GetEnumerator())
                        {
                            while (enumerator.MoveNext())
                            {
                                Box_Text current = enumerator.Current;
                                // Font lookup runs from the strictest match to the loosest: an
                                // embedded font containing the name, then the same name without
                                // "script", then the fonts in the combo box, and last the first
                                // font in the combo box. Because of that last step, font is never
                                // null below.
                                FontFamily font = Utility.FontEmbedded.Where<FontFamily>(x => x.Source.ToLower().Contains(current.FontText.ToLower())).FirstOrDefault<FontFamily>();
                                if (font == null)
                                    font = Utility.FontEmbedded.Where<FontFamily>(x => x.Source.ToLower().Contains(current.FontText.ToLower().Replace("script", "").Trim())).FirstOrDefault<FontFamily>();
                                if (font == null)
                                    font = ((FontsVM)this.FontCombo.DataContext).Fonts.Where<FontFamily>(x => x.Source.ToLower().Contains(current.FontText.ToLower())).FirstOrDefault<FontFamily>();
                                if (font == null)
                                    font = ((FontsVM)this.FontCombo.DataContext).Fonts[0];
                                // The chosen family is stored before the element is created,
                                // presumably so AggiungiElemento picks it up; it is stored again
                                // after sizing.
                                ElementManager.SetStoredFont(TextElement.FontFamilyProperty, font);
                                double tenthMmToPixel = 0.3779527559055118;
                                // Sizing starts at 200 and shrinks, so text that fits at 200 keeps
                                // that size before snapping to the combo list.
                                double fontSize = 200.0;
                                Brush foreground = new SolidColorBrush(Colors.Black);
                                // Colours come as "0x..." strings and are rewritten to WPF "#..."
                                // form; for example, "0xFF0000" becomes "#FF0000". A string that
                                // fails to parse leaves the text black.
                                if (!string.IsNullOrEmpty(current.ColorText))
                                {
                                    try
                                    {
                                        foreground = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString(current.ColorText.Replace("0x", "#")));
                                    }
                                    catch
                                    {
                                    }
                                }
                                // The element is created empty at the box position; its size is
                                // then set from the box in the same tenth-millimetre units.
                                ZentazoElement zentazoElement = this.PManager.AggiungiElemento("", new Point(current.XText * tenthMmToPixel, current.YText * tenthMmToPixel), ZentazoElementType.Testo, "");
                                zentazoElement.WidthContent = current.WidthText * tenthMmToPixel;
                                zentazoElement.HeightContent = current.HeightText * tenthMmToPixel;
                                Panel.SetZIndex(zentazoElement, (int)zIndexBase + 1000);
                                if (font != null)
                                {
                                    string sampleText = "Testo";
                                    if (!string.IsNullOrEmpty(current.TextDefault))
                                        sampleText = current.TextDefault.Trim();
                                    // The sample text is measured, not the real text, so every box
                                    // is sized for TextDefault, or for "Testo" when that is empty.
                                    FormattedText formattedText = new FormattedText(sampleText, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(font.Source), fontSize, Brushes.Black, new NumberSubstitution(), TextFormattingMode.Display);
                                    // The limits are the box size truncated to whole pixels and
                                    // scaled by ZoomFactor. The font shrinks in 0.25 steps until
                                    // the sample fits both ways, and nothing stops it at zero.
                                    while ((formattedText.Height > (int)zentazoElement.HeightContent * (double)this.PManager.ZoomFactor || formattedText.Width > (int)zentazoElement.WidthContent * (double)this.PManager.ZoomFactor))
                                    {
                                        fontSize -= 0.25;
                                        formattedText = new FormattedText(sampleText, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(font, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal), fontSize, Brushes.Black, new NumberSubstitution(), TextFormattingMode.Display);
                                    }
                                    // Snaps to the last combo size before the first entry larger
                                    // than the fitted size. With sizes 8, 10, 12, 14 and a fitted
                                    // 11.5, the first larger entry is 12, so 10 is taken. If no
                                    // entry is larger, the fitted size stays; if the first entry
                                    // is already larger, that first entry is used.
                                    for (int index = 0; index < ((List<double>)(this.FontSizeCombo).ItemsSource).Count; ++index)
                                    {
                                        if (((List<double>)(this.FontSizeCombo).ItemsSource)[index] > fontSize)
                                        {
                                            fontSize = ((List<double>)(this.FontSizeCombo).ItemsSource)[Math.Max(index - 1, 0)];
                                            break;
                                        }
                                    }
                                    // The fit was measured at zoomed size, so dividing by
                                    // ZoomFactor returns to document units; for example, 24 at
                                    // zoom 2 becomes 12.
                                    double documentFontSize = fontSize / this.PManager.ZoomFactor;
                                    // The document is cleared and rebuilt with one paragraph, so
                                    // font, size and colour are set on both the Run and the
                                    // Paragraph.
                                    zentazoElement.GetElementoTesto().Document.Blocks.Clear();
                                    BlockCollection blocks = zentazoElement.GetElementoTesto().Document.Blocks;
                                    Paragraph paragraph = new Paragraph(new Run()
                                    {
                                        FontFamily = font,
                                        FontSize = documentFontSize,
                                        Foreground = foreground
                                    });
                                    paragraph.FontSize = documentFontSize;
                                    paragraph.Foreground = foreground;
                                    blocks.Add(paragraph);
                                    ElementManager.SetStoredFont(TextElement.FontSizeProperty, documentFontSize);
                                    ElementManager.SetStoredFont(TextElement.FontFamilyProperty, font);
                                    // The box holds a single space until a saved text replaces it;
                                    // blank saved texts leave it this way.
                                    zentazoElement.GetTextSelection().Text = " ";
                                    // The element's dimension follows the stored font size just
                                    // set.
                                    zentazoElement.SetDimension(ElementManager.StoredFont.Size);
                                    zentazoElement.UpdateText(TextBlock.FontFamilyProperty, font);
                                    zentazoElement.UpdateText(TextBlock.FontSizeProperty, ElementManager.StoredFont.Size);
                                    zentazoElement.UpdateText(TextBlock.TextAlignmentProperty, TextAlignment.Center);
                                    zentazoElement.UpdateText(TextBlock.ForegroundProperty, foreground);
                                    // Tag keeps the foreground brush on the element alongside the
                                    // text properties.
                                    zentazoElement.Tag = foreground;
                                    // The line spacing 0.1 is written both to the element and to
                                    // the interlinea control, so the toolbar matches the last box
                                    // created.
                                    this.interlinea.Value = zentazoElement.Interlinea = 0.1;
                                }
                                // Boxes are appended even when no text was applied to them, so
                                // indexes stay aligned with the design's text list.
                                elOrdine.Add(zentazoElement);
                            }
                            this.pbProgressExt.PerformStep();
                        }
                    }
                }
                // The background-delete control is hidden and the cover mask shown; the mask's
                // visibility then decides whether it goes into the thumbnail helper list below.
                this.Elimina_Sfondo.Visibility = Visibility.Collapsed;
                this.maskCopertina.Visibility = Visibility.Visible;
                int textIndex = 0;
                // zIndexBase is reset here but never increased, so every restored photo shares
                // the Z order 100.
                zIndexBase = 0.0;
                // Counts the frames now on the page; only that many saved photos are restored.
                int freeFrames = this.PManager.CountSegnaposto();
                using (List<string[]>.Enumerator enumerator = valoriSegnaposto.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        string[] current = enumerator.Current;
                        // Photos beyond the number of frames are dropped, and text entries never
                        // use up frames.
                        if (current[0] == "foto" && freeFrames > 0)
                        {
                            // A saved photo is restored only if its path is still in the photo
                            // tab; a missing photo does not use up a frame.
                            PhotoBrowser photoBrowser = ((FotosVM)this.tabFoto.DataContext).Fotos.Where<PhotoBrowser>(x => x.FullPath == current[1]).FirstOrDefault<PhotoBrowser>();
                            if (photoBrowser != null)
                            {
                                photoBrowser.SetUsed(1, this.Libro.NascondiFotoUsate);
                                // The photo is added at the origin; where it ends up depends on
                                // the later LoadImgToSegnaposto call.
                                Panel.SetZIndex(this.PManager.AggiungiElemento(current[1], new Point(0.0, 0.0), ZentazoElementType.Foto, photoBrowser.KeyFile), (int)zIndexBase + 100);
                                --freeFrames;
                            }
                        }
                        else if (current[0] == "testo")
                        {
                            // textIndex moves forward for every kept text, including blank ones, so
                            // text number n always goes to text box number n. Extra texts are
                            // dropped.
                            if (textIndex < elOrdine.Count)
                            {
                                // Blank saved texts do not overwrite the box, but centring is
                                // still applied to it.
                                if (current[1].Trim() != "")
                                    elOrdine[textIndex].GetTextSelection().Text = current[1];
                                elOrdine[textIndex].GetTextSelection().ApplyPropertyValue(Block.TextAlignmentProperty, TextAlignment.Center);
                            }
                            ++textIndex;
                        }
                    }
                }
                // Runs after all photos are added, so it sees the full set of restored photos and
                // frames.
                this.PManager.LoadImgToSegnaposto(false);
                List<FrameworkElement> printHelpers = new List<FrameworkElement>();
                this.pbProgressExt.PerformStep();
                // Print helpers are collapsed only while the thumbnail is drawn; printHelpers is
                // passed by ref so the second call can show the same ones again.
                this.PManager.ShowCanvasStampa(cvs, Visibility.Collapsed, ref printHelpers);
                // The page number comes from IndexOf on Pagine, not from PageIndex.
                // Black-and-white books render the thumbnail with the Monocromatico effect, and
                // the helper list holds the crop-mark container, the cover mask only when visible,
                // and the two uncertainty rectangles.
                this.Miniature.SetMiniatura(this.Libro.Pagine.IndexOf(pageBase), cvs, MiniatureLibrary.Miniatura.ITipoMiniatura.TMPages_Book, sizeSafe, pageBase.DesMese, this.GetModeDrawPage(this.Libro.Pagine.IndexOf(pageBase)), new List<FrameworkElement>()
                {
           (FrameworkElement) this.brdCrocini.Parent,
           (FrameworkElement) (this.maskCopertina.IsVisible ? (DependencyObject) this.maskCopertina :  null),
           this.rsctIncertezza,
           this.rsctIncertezzap
                }, this.Libro.Property.IsBlackWhite ? new Monocromatico() : (Effect)null);

                // Shows the helpers collected by the first call again.
                this.PManager.ShowCanvasStampa(cvs, Visibility.Visible, ref printHelpers);
                // Clears any Effect left on the canvas once the thumbnail is taken.
                cvs.Effect = null;

                // The preview image is reloaded by PageIndex after the thumbnail was stored under
                // the IndexOf position, and these match only when the check near the start chose
                // the live canvas.
                this.imgCurrentPage.Source = this.Miniature.MiniaturaImage(this.PageIndex);
            }
            finally
            {
                // Runs on success and on any exception, including the bad-graphic throws, so the
                // window is never left locked with the wait cursor.
                this.IsHitTestVisible = true;
                this.pbProgressExt.Value = 0.0;
                this.pbProgressExt.Visualizza(Visibility.Collapsed);
                Mouse.OverrideCursor = null;
            }
        }
    }
}
