/*
 * Prepares a layout element for display or for output at a given resolution, using the scale
 * factor DPI / DPIBase. Text-like elements (text, text paths, calendar, week, note) take a
 * separate branch: their position is scaled, a ScaleTransform is applied, and their child controls
 * are refreshed. Image elements go through more steps: the source file is located and its size
 * checked, the aspect ratio and crop are reconciled, every dimension is scaled, and a bitmap is
 * loaded into ElementoImage. At DPIBase a preview is shown, possibly from PathShow or a decoded
 * sub-rectangle; at any other DPI the source is resized through ResizeImage and loaded bypassing
 * the image cache. Marker files in the temp folder turn on extra behaviour, and positions,
 * margins, frame thickness and shadow are multiplied in place, so each call rescales the current
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.IO;
using System.IO.Compression;

using System.Windows.Media.Effects;

using CommonData;
using FolderBrowser;

using System.Windows.Ink;
using System.Windows.Threading;
using System.Diagnostics;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using ShaderEffectLibrary;
using System.Windows.Controls.Primitives;
namespace GarbeRel
{
    /// <summary>
    /// Interaction logic for HaltoElement.xaml
    /// </summary>
    public partial class ZentazoElement : UserControl
    {
        /// <summary>
        /// The strech argument is overwritten before it is read, so stretching depends only on
        /// whether PathSource carries the "~web:Conversion" prefix; forcedServer only resets DPI
        /// after scaleValue has already been computed.
        /// </summary>
        public void ImpostaSource(int DPI, bool CheckDimensione, int version, bool forcedServer = false,bool strech=false)
        {
            // Factor that turns base-resolution units into output units; when DPI equals DPIBase
            // it is 1 and the layout is left unscaled, and a DPI of twice DPIBase doubles every
            // scaled measure.
            double scaleValue = DPI / DPIBase;

            var ElementoImage = this.ElementoImage;
            // A "~web:Conversion" prefix marks a stretched image whose content box is not forced
            // to the photo's proportions later on.
            strech = PathSource.StartsWith("~web:Conversion");
            if (strech)
            {
                // The prefix is stripped so the path is usable; version 173 keeps the later
                // "version <= 122" proportion repair from running, and the real pixel size is read
                // from the file itself.
                PathSource = PathSource.Replace("~web:Conversion", "");
                version = 173;
                var dim = ImageHelper.GetDimensions(PathSource, IdClipArt);
                WidthPxReali = dim.Width;
                HeightPxReali = dim.Height;

            }
            // The path is appended with no separator, only when both the folder and the log file
            // already exist.
            if (PathSource != "" && Directory.Exists(@"c:\temp") && File.Exists(@"c:\temp\logmode.txt"))
            {
                File.AppendAllText(@"c:\temp\logmode.txt", PathSource);
            }
            // Clearing the source first means a failure further down leaves the image empty rather
            // than showing the previous bitmap.
            ElementoImage.Source = null;
            // A non-photo, non-PDF element whose file is missing has its path emptied, so it drops
            // into the no-image branch below instead of reaching the missing-file error.
            if (TypeElement != ZentazoElementType.Foto && TypeElement != ZentazoElementType.PDF && PathSource != "" && !File.Exists(PathSource))
            {
                PathSource = "";
            }
            // Elements without an image source are handled here and the method returns at the end
            // of this block, never reaching the bitmap loading.
            if (PathSource == "")
            {
                if (Background is ImageBrush && ((ImageBrush)Background).ImageSource.ToString().Contains("bustaavorio.png"))
                {
                    CorniceUp.Visibility = System.Windows.Visibility.Collapsed;
                }

                // These element types are scaled by a RenderTransform instead of resizing, so
                // their min sizes stay in base units while the canvas position is multiplied.
                if (TypeElement == ZentazoElementType.Text || TypeElement == ZentazoElementType.TextPathDorso || TypeElement == ZentazoElementType.TextPathTitle || TypeElement == ZentazoElementType.TextPathInfo ||
                    TypeElement == ZentazoElementType.Datario || TypeElement == ZentazoElementType.WeekElement || TypeElement == ZentazoElementType.NoteElement)
                {

                    // Only the position is multiplied here; the ScaleTransform applied below
                    // enlarges the content around it.
                    Canvas.SetLeft(this, Canvas.GetLeft(this) * scaleValue);
                    Canvas.SetTop(this, Canvas.GetTop(this) * scaleValue);
                    // A NaN content size is turned into 0 so MinHeight/MinWidth always get a
                    // number.
                    if (double.IsNaN(HeightContent)) HeightContent = 0;
                    if (HeightContent >= 0)
                    {
                        grid.MinHeight = Utility.DimSafe( HeightContent);
                    }
                    if (double.IsNaN(WidthContent)) WidthContent = 0;
                    if (WidthContent >= 0)
                    {
                        grid.MinWidth = Utility.DimSafe(WidthContent);
                    }
                    // Uniform scale by the same factor used for the position, e.g. a factor of 2
                    // doubles both axes of the text.
                    this.RenderTransform = new ScaleTransform(scaleValue, scaleValue);
                    if (pathCornice != "")
                    {
                        CorniceUp.Background = createImage(pathCornice);
                    }
                    if (pathMaschera != "")
                    {
                        ElementoImage.OpacityMask = createImage(pathMaschera);
                        if (TypeElement == ZentazoElementType.Datario)
                            Datario.OpacityMask = createImage(pathMaschera);
                    }
                    // Font data is loaded before the text, calendar and note controls below are
                    // refreshed.
                    FontManager.LoadData();

                    if (TypeElement == ZentazoElementType.Text)
                    {
                        // A RegolazioneColore effect on the image container is removed for plain
                        // text elements.
                        if (((FrameworkElement)ElementoImage.Parent).Effect is RegolazioneColore)
                            ((FrameworkElement)ElementoImage.Parent).Effect = null;
                        // An element with no text is collapsed; otherwise the editing decorator is
                        // hidden so it does not appear in the render.
                        if (TestoAssente())
                            Visibility = Visibility.Collapsed;
                        else
                        {
                            if (TextDecoretor != null && TextDecoretor.Visibility == Visibility.Visible)
                                TextDecoretor.Visibility = Visibility.Collapsed;
                        }
                    }
                    if (TypeElement == ZentazoElementType.Datario)
                    {
                        if (TextDecoretor != null && TextDecoretor.Visibility == Visibility.Visible)
                            TextDecoretor.Visibility = Visibility.Collapsed;
                        
                        // The calendar content is expected to be a WrapPanel whose first child is
                        // a horizontal month, a vertical month or a ucDatario; each is re-themed
                        // and re-adjusted, and the title borders are re-laid out so the new brush
                        // and size take effect.
                        if (Datario.Content is WrapPanel)
                        {
                            if (((WrapPanel)Datario.Content).Children[0] is ucMonthHorizontal)
                            {
                                var control = (ucMonthHorizontal)((WrapPanel)Datario.Content).Children[0];
                                control.SetTemaDatario(false);
                                control.AggiustaDatario();
                                var borderData = control.GetBordoTitolo();
                                borderData.Background = control.CreaBrush();
                                borderData.InvalidateMeasure();
                                borderData.InvalidateArrange();
                                borderData.UpdateLayout();
                            }
                            else if (((WrapPanel)Datario.Content).Children[0] is ucMonthVertical)
                            {
                                var control = (ucMonthVertical)((WrapPanel)Datario.Content).Children[0];
                                control.SetTemaDatario();
                                control.AggiustaDatario();
                                var borderData = control.GetBordoTitolo(0);
                                borderData.InvalidateMeasure();
                                borderData.InvalidateArrange();
                                borderData.UpdateLayout();
                                borderData = control.GetBordoTitolo(1);
                                borderData.InvalidateMeasure();
                                borderData.InvalidateArrange();
                                borderData.UpdateLayout();
                                // Forcing measure and arrange at the content size makes the
                                // vertical calendar's new layout available immediately rather than
                                // on the next layout pass.
                                Measure(Utility.SizeSafe(WidthContent, HeightContent));
                                Arrange(new Rect(Utility.SizeSafe(WidthContent, HeightContent)));

                            }
                            else
                            {
                                ((ucDatario)((WrapPanel)Datario.Content).Children[0]).AggiustaDatario();

                            }
                        }
                    }
                    if (TypeElement == ZentazoElementType.NoteElement)
                    {
                        // The note background is rebuilt from the stored note info, then the note
                        // is sized to the content box.
                        NoteElement.GetBorder().Background = SetNoteElement(InfoNote.IdType,InfoNote.DimNote,InfoNote.TemaNota,InfoNote.DesNota);
                        NoteElement.Width = Utility.DimSafe(WidthContent);
                        NoteElement.Height = Utility.DimSafe(HeightContent);
                        Measure(Utility.SizeSafe(WidthContent, HeightContent));
                        Arrange(new Rect(Utility.SizeSafe(WidthContent, HeightContent)));
                    }
                    if (TypeElement == ZentazoElementType.TextPathInfo || TypeElement == ZentazoElementType.TextPathDorso || TypeElement == ZentazoElementType.TextPathTitle)
                    {
                        // The text is drawn as a TextPath, laid out at the content size and
                        // painted through a VisualBrush; if the nested casts or layout throw, the
                        // catch repeats the work with the brush on the outer border instead of its
                        // child.
                        try
                        {
                            ((Border)TextPathInfo.Content).Width = Utility.DimSafe(WidthContent);
                            ((Border)TextPathInfo.Content).Height = Utility.DimSafe(HeightContent);

                            // The TextPath copies text, fill, stroke and font from the info
                            // control and is sized to the content box with uniform stretch.
                            TextPath TxtPath = new TextPath()
                            {
                                Text = TextPathInfo.Text,
                                Stretch = Stretch.Uniform,
                                Fill = TextPathInfo.Fill,
                                StrokeThickness = TextPathInfo.StrokeThickness,
                                Stroke = TextPathInfo.Stroke,
                                FontFamily = TextPathInfo.FontFamily,
                                Width = Utility.DimSafe(WidthContent),
                                Height = Utility.DimSafe(HeightContent)
                            };
                            // The visual is measured and arranged before it is wrapped, so the
                            // brush captures a laid-out shape and not an empty one.
                            TxtPath.Measure(Utility.SizeSafe(WidthContent, HeightContent));
                            TxtPath.Arrange(new Rect(Utility.SizeSafe(WidthContent, HeightContent)));
                            VisualBrush vBrush = new VisualBrush(TxtPath)
                            {
                                AlignmentX = TextPathInfo.Allineamento,
                                Stretch = Stretch.Uniform
                            };
                            // A frozen brush cannot be changed afterwards and can be rendered
                            // without change tracking.
                            if (vBrush.CanFreeze) vBrush.Freeze();
                            ((Border)((Border)TextPathInfo.Content).Child).Background = vBrush;
                            // The host control and this element are then laid out at the same
                            // content size.
                            TextPathInfo.Width = Utility.DimSafe(WidthContent);
                            TextPathInfo.Height = Utility.DimSafe(HeightContent);
                            Measure(Utility.SizeSafe(WidthContent, HeightContent));
                            Arrange(new Rect(Utility.SizeSafe(WidthContent, HeightContent)));
                        }
                        catch
                        {
                            ((Border)TextPathInfo.Content).Width = WidthContent;
                            ((Border)TextPathInfo.Content).Height = HeightContent;

                            TextPath TxtPath = new TextPath()
                            {
                                Text = TextPathInfo.Text,
                                Stretch = Stretch.Uniform,
                                Fill = TextPathInfo.Fill,
                                StrokeThickness = TextPathInfo.StrokeThickness,
                                Stroke = TextPathInfo.Stroke,
                                FontFamily = TextPathInfo.FontFamily,
                                Width = Utility.DimSafe(WidthContent),
                                Height = Utility.DimSafe(HeightContent)
                            };
                            TxtPath.Measure(Utility.SizeSafe(WidthContent, HeightContent));
                            TxtPath.Arrange(new Rect(Utility.SizeSafe(WidthContent, HeightContent)));
                            VisualBrush vBrush = new VisualBrush(TxtPath)
                            {
                                AlignmentX = TextPathInfo.Allineamento,
                                Stretch = Stretch.Uniform
                            };
                            if (vBrush.CanFreeze) vBrush.Freeze();
                            ((Border)TextPathInfo.Content).Background = vBrush;
                            TextPathInfo.Width = Utility.DimSafe(WidthContent);
                            TextPathInfo.Height = Utility.DimSafe(HeightContent);
                            Measure(Utility.SizeSafe(WidthContent, HeightContent));
                            Arrange(new Rect(Utility.SizeSafe(WidthContent, HeightContent)));
                        }
                    }
                    // A spine or title text still equal to one of the two default placeholder
                    // strings is hidden, so untouched placeholders are not output.
                    if (TypeElement == ZentazoElementType.TextPathDorso)
                    {
                        var txtPath = GetElementoTextPath();
                        if (txtPath.Text == ElementManager.TextInfoDefault || txtPath.Text == ElementManager.TextInfoDefault2)
                            Visibility = Visibility.Collapsed;
                    }
                    if (TypeElement == ZentazoElementType.TextPathTitle)
                    {
                        var txtPath = GetElementoTextPath();
                        if (txtPath.Text == ElementManager.TextTitleDefault || txtPath.Text == ElementManager.TextTitleDefault2)
                            Visibility = Visibility.Collapsed;
                    }
                    // Week elements only need their text realigned.
                    if (TypeElement == ZentazoElementType.WeekElement)
                    {
                        WeekElement.AllineaTesto();
                    }
                }
                try
                {
                    
                    // When the "txtallargato" marker exists, a text element is enlarged by 0.30 cm
                    // expressed in pixels at this DPI, e.g. DPI 300 gives 0.30*300/2.54 ≈ 35.4 px.
                    if (File.Exists(CommonData.HaltoPath.CombinaPathTemp("txtallargato")) && TypeElement == ZentazoElementType.Text)
                    {
                        var maggiorazione = (0.30 * ( DPI )) / 2.54;
                        Width = Utility.DimSafe(WidthContent +   maggiorazione);
                        Height = Utility.DimSafe(HeightContent +   maggiorazione);
                        // The position moves back by half the growth, so the extra space is split
                        // evenly on both sides.
                        Position = new Point(Position.X - maggiorazione / 2, Position.Y - maggiorazione / 2);
                        Measure(Utility.SizeSafe(Width, Height));
                        Arrange(new Rect(Utility.SizeSafe(Width, Height)));
                        // The inner text control gets the enlarged size too, and the content size
                        // is updated so later code sees the new dimensions.
                        GetElementoTesto().Width = Utility.DimSafe(Width);
                        GetElementoTesto().Height = Utility.DimSafe(Height);
                     GetElementoTesto().Measure(Utility.SizeSafe(Width, Height));
                    GetElementoTesto().Arrange(new Rect(Utility.SizeSafe(Width, Height)));
                    WidthContent = Width;
                    HeightContent = Height;
                }
            }
                catch { }

          
                 
                // Any failure of the enlargement is swallowed and the text element is left as
                // already laid out.
                return;
                }
            if (File.Exists(CommonData.HaltoPath.CombinaPathTemp("rectcrop")))
            {
                if (rectCrop.X != 0 || rectCrop.Width != 1 || rectCrop.Y != 0 || rectCrop.Height != 1)
                {
                    string percentuale = File.ReadAllText(CommonData.HaltoPath.CombinaPathTemp("rectcrop"));
                    rectCrop = new Rect(rectCrop.Left * Convert.ToDouble(percentuale), rectCrop.Top * Convert.ToDouble(percentuale), rectCrop.Height * Convert.ToDouble(percentuale), rectCrop.Width * Convert.ToDouble(percentuale));
                }
            }
            // At the base resolution a source missing on disk is looked up again in the active
            // order folder by file name, and the show path is resolved the same way.
            if (DPI == DPIBase)
            {
                verificaIaMultifoto();

                if (!File.Exists(PathSource))
                {
                    string path = Path.Combine(ElementManager.PathActiveOrdine, Path.GetFileName(PathSource));
                    string pathShow = Path.Combine(ElementManager.PathActiveOrdine, Path.GetFileName(PathShow));

                    // For a PDF the path is kept from the "PDF" segment onward, so a subfolder
                    // below the order folder is preserved.
                    if (TypeElement == ZentazoElementType.PDF && PathSource.Contains("PDF"))
                    {
                        // For a PDF the path is taken from the "PDF" segment onward instead of the
                        // bare file name; a path without "PDF" keeps the bare file name.
                        path = Path.Combine(ElementManager.PathActiveOrdine, PathSource.Substring(PathSource.IndexOf("PDF")));
                    }

                    // If the order folder does not hold the file, the loose-photos folder is used;
                    // that second path is not checked here and is checked again further down.
                    if (!File.Exists(path))
                        path = Path.Combine(CommonData.HaltoPath.HaltoFotoScioltePath, Path.GetFileName(PathSource));

                    if (!File.Exists(pathShow))
                        pathShow = Path.Combine(CommonData.HaltoPath.HaltoFotoScioltePath, Path.GetFileName(PathShow));
                    PathSource = path;
                    PathShow = pathShow;
                }
            }

            // Rich text boxes, calendar controls and text-path controls in the inner grid are
            // first collected and then removed, because removing children while enumerating the
            // same collection would throw.
            List<UIElement> daeliminare = new List<UIElement>();
            foreach (UIElement b in ((Grid)((Border)grid.Children[0]).Child).Children)
            {
                if (b is RichTextBox)
                    daeliminare.Add(b);
                if (b is datariocontrol)
                    daeliminare.Add(b);
                if (b is ucTextPath)
                    daeliminare.Add(b);
            }

            // The FileInfo is taken from the current path, before the list-file lookup below may
            // replace PathSource; its extension drives the small-image check.
            var fi = new FileInfo(PathSource);

            foreach (var b in daeliminare)
            {
                ((Grid)((Border)grid.Children[0]).Child).Children.Remove(b);

            }

            Trace.TraceInformation($"+ Inizio attività foto" + Environment.NewLine);
            logme("Tempo 0 la foto prima di elaborare");
            string PathSourceToUse = PathSource;
            // Any DPI other than the base marks this element as being rendered for output.
            isServer = !(DPI == DPIBase);
            Size sourceDimension;
            // A multi-photo at base resolution shows its prepared PathShow image and reuses the
            // stored real pixel size instead of measuring the source.
            if (DPI == DPIBase && PathShow != "" && File.Exists(PathShow) && IsMultiFoto)
            {
                sourceDimension = Utility.SizeSafe(WidthPxReali, HeightPxReali);
                PathSourceToUse = PathShow;
            }
            else
            {
                // A missing source stops the preview with a message box, while for output a
                // replacement is searched before failing with an exception.
                if (!File.Exists(PathSource))
                {
                    if (DPI == DPIBase)
                    {
                        MessageBox.Show("Attenzione il file: " + PathSource + " è stato eliminato o rinominato o spostato");
                        return;
                    }
                    else
                    {
                        if (File.Exists(CommonData.HaltoPath.CombinaPathTemp("listfile")))
                        {
                            // Each list-file line holds a full path and a file name separated by a
                            // tab; the first line whose name matches replaces PathSource, and a
                            // line with no tab would throw on listfile[1].
                            foreach (string lis in File.ReadAllLines(CommonData.HaltoPath.CombinaPathTemp("listfile")))
                            {
                                string[] listfile = lis.Split(new char[] { '\t' });
                                var nomeFileverificare = new FileInfo(PathSource).Name;
                                // For shortened names containing ".._", a name longer than 45
                                // characters keeps its first 40 characters plus the listed name's
                                // tail from position 40, e.g. a 50-char name whose listed form is
                                // its first 40 chars + ".._.jpg" then compares equal.
                                if (listfile[1].Contains(".._") && nomeFileverificare.Length>45)
                                {
                                    nomeFileverificare = nomeFileverificare.Substring(0, 40) + listfile[1].Substring(40);
                                }
                                if (listfile[1] == nomeFileverificare)
                                {
                                    PathSource = listfile[0];
                                    break;
                                }
                            }
                        }
                        if (!File.Exists(PathSource))
                        {

                            throw new Exception("File: " + PathSource + " mancante");
                        }
                    }
                }
                // For output the source is rotated first, and the path to use is read again from
                // PathSource after that call.
                if (DPI != DPIBase)
                {
                    RotateSource();
                    PathSourceToUse = PathSource;
                }
                // Real pixel dimensions of the source, used for the size check and for all the
                // ratio work below.
                sourceDimension = ImageHelper.GetDimensions(PathSource, IdClipArt);
                if (!File.Exists(CommonData.HaltoPath.CombinaPathTemp("saltacontrollodimensioni")) && !strech)
                {
                    // Unless the "saltacontrollodimensioni" marker exists or the image is
                    // stretched, a non-PNG, non-GIF image of at most 30000 pixels in area, or
                    // exactly 200 wide, or exactly 150 high, is rejected; e.g. 160x120 = 19200
                    // throws.
                    if ((sourceDimension.Width * sourceDimension.Height <= 30000 || sourceDimension.Width == 200 || sourceDimension.Height == 150) && (fi.Extension.ToLower() != ".png" && fi.Extension.ToLower() != ".gif"))
                    {

                        throw new Exception(" -8020 La foto risulta essere troppo piccola verifica prima di stampare");
                    }
                }

                // A rotated photo at base resolution is previewed from PathShow with the stored
                // size rather than the measured unrotated source.
                if (DPI == DPIBase && rotation != Rotation.Rotate0)
                {
                    sourceDimension = Utility.SizeSafe(WidthPxReali, HeightPxReali);
                    PathSourceToUse = PathShow;
                }
            }
            logme("Ho rimisurato la foto per un eventuale resize al momento dell'invio");
            double pxAvailableWidth = WidthPxReali;
            double pxAvailableHeight = HeightPxReali;
            // For a 90° or 270° rotation the stored width and height are swapped when their ratio
            // and the source's, both rounded to two decimals, differ by more than 0.05; e.g.
            // stored 3000x2000 (1.5) against a 2000x3000 source (0.67) becomes 2000x3000.
            if (rotation == Rotation.Rotate90 || rotation == Rotation.Rotate270)
            {
                var ratioEx = Math.Round((double)pxAvailableWidth / pxAvailableHeight, 2);
                var ratioSource = Math.Round(sourceDimension.Width / sourceDimension.Height, 2);
                if (Math.Abs(ratioEx - ratioSource) > 0.05)
                {
                    pxAvailableWidth = HeightPxReali;
                    pxAvailableHeight = WidthPxReali;
                }
            }
            // The ratio is NaN only when both stored sizes are zero; a non-stretched image then
            // stops here, while a stretched one falls back to the source's own ratio.
            double ratioReal = (double)pxAvailableWidth / pxAvailableHeight;
            if (double.IsNaN(ratioReal))
            {
                if (!strech)
                {
                    return;
                }
                else
                {
                    ratioReal = sourceDimension.Width / sourceDimension.Height;
                }
            }
            // From here on the stored real size is the measured source size, and ratio is its
            // width over height.
            WidthPxReali = sourceDimension.Width;
            HeightPxReali = sourceDimension.Height;
            ratio = WidthPxReali / (double)HeightPxReali;
            double deltaY = 0;
            double deltaX = 0;
            if (WidthPxReali == 0 && HeightPxReali == 0)
                return;
            logme("Verifico aspect ratio");
            // For old versions (122 or lower) whose stored ratio is off by more than 0.05, the
            // content box is reshaped with Proporziona and shifted by half the lost space to stay
            // centred; e.g. a 400x400 box returned as 400x300 moves down by 50.
            if (Math.Abs(ratio - ratioReal) > 0.05 && version <= 122)
            {
                logme("errore nella trasmissione width and height rielaboro le proporzioni");
                Size Propo = ElementManager.Proporziona(Utility.SizeSafe(WidthPxReali, HeightPxReali), WidthContent, HeightContent);
                deltaY = HeightContent;
                deltaX = WidthContent;
                WidthContent = Propo.Width;
                HeightContent = Propo.Height;
                deltaY -= HeightContent;
                deltaY /= 2;
                deltaX -= WidthContent;
                deltaX /= 2;
                CorniceUp.Width = Utility.DimSafe(WidthContent);
                CorniceUp.Height = Utility.DimSafe(HeightContent);
                Canvas.SetLeft(this, Canvas.GetLeft(this) + deltaX);
                Canvas.SetTop(this, Canvas.GetTop(this) + deltaY);
                logme("rielaboro le proporzioni eseguito");
            }
            // Crop fractions are turned into a pixel rectangle: the width left is W - (W*Left +
            // W*|1-Width|); e.g. W=4000, Left=0.1, Width=0.8 gives 4000-(400+800)=2800, starting
            // at x=400.
            if (rectCrop.X != 0 || rectCrop.Width != 1 || rectCrop.Y != 0 || rectCrop.Height != 1)
            {
                logme("Immagine con ritaglia");
                double pxrestW = (int)(WidthPxReali - ((WidthPxReali * rectCrop.Left) + (WidthPxReali * Math.Abs(1 - rectCrop.Width))));
                double pxrestH = (int)(HeightPxReali - ((HeightPxReali * rectCrop.Top) + (HeightPxReali * Math.Abs(1 - rectCrop.Height))));
                Int32Rect intecrop = new Int32Rect((int)(rectCrop.X * WidthPxReali), (int)(rectCrop.Y * HeightPxReali), (int)pxrestW, (int)pxrestH);

                Size resP = ElementManager.Proporziona(Utility.SizeSafe(intecrop.Width, intecrop.Height), WidthContent, HeightContent);
                double wlocal = WidthContent;
                double hlocal = HeightContent;
                // The content box is reshaped to the crop's proportions and recentred, except for
                // a stretched image whose box already matches within 2 px.
                if (!strech || (strech && (Math.Abs(WidthContent - resP.Width) > 2 || Math.Abs(HeightContent - resP.Height) > 2)))
                {
                    WidthContent = resP.Width;
                    HeightContent = resP.Height;
                    ratio = WidthContent / HeightContent;
                    wlocal -= WidthContent;
                    hlocal -= HeightContent;
                    deltaX = wlocal / 2;
                    deltaY = hlocal / 2;
                    Canvas.SetLeft(this, Canvas.GetLeft(this) + deltaX);
                    Canvas.SetTop(this, Canvas.GetTop(this) + deltaY);
                }

                // After a crop the shown size equals the content box and the layout lock is reset.
                WidthPxShow = WidthContent;
                HeightPxShow = HeightContent;
                lockLayout = LockType.None;
                logme("Fine Immagine con ritaglia");
            }
            logme("faccio scale delle dimensioni da DPIBase dpi a" + DPI.ToString());
            // A DPI of 0, or a forced server render, is treated as the base resolution for the
            // loading branches below; scaleValue keeps the value computed at the start.
            if (DPI == 0) DPI = (int)DPIBase;
            if (forcedServer) DPI = (int)DPIBase;
            // A missing content dimension is derived from the other one and the ratio, e.g. width
            // 300 and ratio 1.5 give height 200; with both missing the method stops.
            if (double.IsNaN(WidthContent) || double.IsNaN(HeightContent))
            {
                if (double.IsNaN(HeightContent) && !double.IsNaN(WidthContent) && !double.IsNaN(ratio))
                {
                    HeightContent = WidthContent / ratio;
                }
                else if (double.IsNaN(WidthContent) && !double.IsNaN(HeightContent) && !double.IsNaN(ratio))
                {
                    WidthContent = HeightContent * ratio;
                }
                else
                {
                    return;
                }
            }
            // The same derivation applies to a zero dimension; if neither side can be derived the
            // method stops without loading an image.
            if (WidthContent == 0 || HeightContent == 0)
            {
                if (HeightContent == 0 && !double.IsNaN(WidthContent) && !double.IsNaN(ratio))
                {
                    HeightContent = WidthContent / ratio;
                }
                else if (WidthContent == 0 && !double.IsNaN(HeightContent) && !double.IsNaN(ratio))
                {
                    WidthContent = HeightContent * ratio;
                }
                else
                {
                    return;
                }
            }
            // Content size is scaled to output units and truncated to whole pixels, e.g. 100.7 at
            // factor 2 becomes 201; a negative result stops the method.
            int borderY = (int)(HeightContent * scaleValue);
            int borderX = (int)(WidthContent * scaleValue);
            if (borderY < 0 || borderX < 0)
                return;
            HeightContent = borderY;
            WidthContent = borderX;
            deltaY = 0;
            deltaX = 0;
            // With a layout lock of zero the box must follow the photo's proportions: without a
            // crop and without stretching it is fitted through Proporziona and centred by half the
            // difference.
            if (LockLayout == 0)
            {
                logme("la foto deve essere a rapporto quindi verifico che lo sia");
                // This scaled box ratio is what a stretched image uses for its reduced preview
                // size below.
                ratioReal = WidthContent / HeightContent;
                if (rectCrop.X == 0 && rectCrop.Width == 1 && rectCrop.Y == 0 && rectCrop.Height == 1)
                {
                    if (!strech)
                    {


                        Size Propo = ElementManager.Proporziona(Utility.SizeSafe(WidthPxReali, HeightPxReali), WidthContent, HeightContent);
                        deltaY = HeightContent;
                        deltaX = WidthContent;
                        WidthContent = Propo.Width;
                        HeightContent = Propo.Height;
                        deltaY -= HeightContent;
                        deltaY /= 2;
                        deltaX -= WidthContent;
                        deltaX /= 2;
                    }
                }
                else if (TypeElement == ZentazoElementType.Foto)
                {
                    // For a cropped photo with the dimension check on, a box larger than the real
                    // pixels on either side is clamped to the real pixel size on both sides and
                    // recentred.
                    if (CheckDimensione)
                        if (HeightContent > HeightPxReali || WidthContent > WidthPxReali)
                        {
                            deltaX = WidthContent;
                            WidthContent = WidthPxReali;
                            deltaX -= WidthContent;
                            deltaX /= 2;
                            deltaY = HeightContent;
                            HeightContent = HeightPxReali;
                            deltaY -= HeightContent;
                            deltaY /= 2;
                        }
                }
                logme("la foto deve essere a rapporto verifica eseguita");
            }
            logme("scalo tutte le altre dimensioni da DPIBase dpi a" + DPI.ToString());

            // Show offsets and sizes are multiplied into output units like every other measure.
            XPxShow *= scaleValue;
            YPxShow *= scaleValue;
            // When no reduced size is stored yet, the longer side is capped at 1024 and the other
            // follows the ratio (the box ratio when stretched), e.g. 4000x3000 gives 1024x768.
            if (WidthPxSReali == 0 || HeightPxReali == 0)
            {
                if (WidthPxReali > HeightPxReali)
                {
                    WidthPxSReali = WidthPxReali > 1024 ? 1024 : WidthPxReali; HeightPxSReali = WidthPxSReali / (strech ? ratioReal : ratio);
                }
                else
                {
                    HeightPxSReali = HeightPxReali > 1024 ? 1024 : HeightPxReali; WidthPxSReali = HeightPxSReali * (strech ? ratioReal : ratio);
                }
            }

            WidthPxShow *= scaleValue;
            HeightPxShow *= scaleValue;

            WidthPxSReali *= scaleValue;
            HeightPxSReali *= scaleValue;

            // Truncated box size passed to ResizeImage as the target pixel size.
            double widthimg = (int)(WidthContent);
            double heightimg = (int)(HeightContent);

            Height = Utility.DimSafe(HeightContent);
            Width = Utility.DimSafe(WidthContent);
            // The frame border thickness is scaled with the content so it keeps its visual weight
            // at the new resolution.
            var thick = CorniceUp.getInnerFirst().BorderThickness;
            thick = new Thickness(thick.Left * scaleValue, thick.Top * scaleValue, thick.Right * scaleValue, thick.Bottom * scaleValue);
            CorniceUp.getInnerFirst().BorderThickness = thick;
            CorniceUp.Width = Utility.DimSafe(Width);
            CorniceUp.Height = Utility.DimSafe(Height);
            if (pathCornice != "")
            {
                CorniceUp.Background = createImage(pathCornice);
            }
            if (pathMaschera != "")
            {

                // The mask path is assigned again through the PathMaschera property.
                PathMaschera = pathMaschera;
            }

            // Shadow depth and blur are scaled before the effect is frozen, because a frozen
            // effect can no longer be modified.
            if (Effect as DropShadowEffect != null)
            {
                ((DropShadowEffect)Effect).ShadowDepth *= scaleValue;
                ((DropShadowEffect)Effect).BlurRadius *= scaleValue;
            }
            // The image margin inside the frame is scaled the same way.
            var thick1 = ElementoImage.Margin;
            thick1 = new Thickness(thick1.Left * scaleValue, thick1.Top * scaleValue, thick1.Right * scaleValue, thick1.Bottom * scaleValue);
            ElementoImage.Margin = thick1;
            if (Effect != null && Effect.CanFreeze)
            {
                Effect.Freeze();
            }
            // The base position is scaled, then the centring offsets, already in output units, are
            // added.
            Canvas.SetLeft(this, Canvas.GetLeft(this) * scaleValue + deltaX);
            Canvas.SetTop(this, Canvas.GetTop(this) * scaleValue + deltaY);
            logme("scalo tutte le dimensioni da DPIBase dpi a" + DPI.ToString() + " eseguito");
            try
            {
                // For output, the swap image is hidden, the source is written at the target size
                // by ResizeImage, and the written file is then loaded.
                if (DPI != DPIBase)
                {
                    imgswap = null;
                    imgswap = GetImgSwap();
                    if (imgswap != null)
                        imgswap.Visibility = Visibility.Collapsed;
                    logme("Creo il file a terra");
                    ResizeImage(PathSourceToUse, (int)widthimg, (int)heightimg,strech);
                    PathShow = PathSource;
                    logme("file creato");
                    logme("Carico l'oggetto BitmapImage");
                    BitmapImage bmpSorg = new BitmapImage();
                    bmpSorg.BeginInit();
                    bmpSorg.DecodeFailed += new EventHandler<ExceptionEventArgs>(bmp_DecodeFailed);

                    // Bypassing the image cache means a file just rewritten at the same path is
                    // decoded from disk rather than served from a previous load.
                    bmpSorg.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                    bmpSorg.CacheOption = BitmapCacheOption.None;
                    bmpSorg.UriSource = new Uri(PathSource, UriKind.RelativeOrAbsolute);
                    bmpSorg.EndInit();
                    if (bmpSorg.CanFreeze)
                        bmpSorg.Freeze();

                    logme("Oggetto BitmapImage caricato e freezato");

                    logme("Imposto il source di Elemento Image");
                    // SnapsToDevicePixels is turned on for every ancestor, walking
                    // FrameworkElement parents and falling back to the logical tree for other
                    // nodes.
                    DependencyObject p = ElementoImage.Parent;
                    while (p != null)
                    {
                        if (p is FrameworkElement fw)
                        {
                            if (!fw.SnapsToDevicePixels)
                                fw.SnapsToDevicePixels = true;
                            p = fw.Parent;
                        }
                        else
                            p = LogicalTreeHelper.GetParent(p);
                    }
                    ElementoImage.Source = bmpSorg;
                    if (ElementoImage.Source == null)
                        throw new Exception("Failed to load: " + PathSource);
                    logme("Source di Elemento Image impostato");
                }
                else
                {
                    // For the preview, an Inner lock decodes at the reduced width so a large photo
                    // is not decoded at full size.
                    BitmapImage imageSrc = new BitmapImage();
                    imageSrc.BeginInit();
                    if (LockLayout == LockType.Inner)
                    {
                        imageSrc.DecodePixelWidth = (int)WidthPxSReali;
                    }

                    // When no crop was applied to the bitmap and the lock is Inner, the image may
                    // be redirected through FotoMaps, which DrawShowImage fills if it is still
                    // null.
                    if (!ritaglioEseguito(imageSrc) && LockLayout == LockType.Inner)
                    {
                        if (ElementManager.FotoMaps == null)
                            DrawShowImage();
                        if (ElementManager.FotoMaps.ContainsKey(PathSourceToUse))
                        {
                            PathSourceToUse = ElementManager.FotoMaps[PathSourceToUse];
                        }
                        // The visible region is converted from show coordinates to reduced-image
                        // pixels, e.g. a reduced width of 1024 over a shown width of 512 gives
                        // factor 2, so XPxShow 50 becomes x=100.
                        imageSrc.SourceRect = new Int32Rect((int)(XPxShow * (WidthPxSReali / WidthPxShow)), (int)(YPxShow * (HeightPxSReali / HeightPxShow)), (int)(WidthContent * (WidthPxSReali / WidthPxShow)), (int)(HeightContent * (HeightPxSReali / HeightPxShow)));
                    }
                    imageSrc.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                    imageSrc.UriSource = new Uri(PathSourceToUse, UriKind.RelativeOrAbsolute);
                    imageSrc.EndInit();
                    if (imageSrc.CanFreeze) imageSrc.Freeze();

                    if (imageSrc == null)
                        throw new Exception("Failed to load: " + PathSource);
                    // Fill stretches the decoded bitmap or region over the whole content box.
                    ElementoImage.Stretch = Stretch.Fill;
                    ElementoImage.Source = imageSrc;
                }
            }
            catch (Exception err)
            {
                // The error is logged and then thrown again to the caller.
                logme("Ops si è verificato un errore. " + err.Message);
                throw err;
            }
            logme("Applico il riflesso se c'è");
            // A reflection reuses the displayed source at base resolution; for output it decodes
            // its own copy of the file at the content width.
            if (Riflesso)
            {
                Image imgriflesso = GetImgRiflesso();
                if(imgriflesso!=null)
                {
                    if (DPI == DPIBase)
                    {

                        imgriflesso.Source = ElementoImage.Source;
                    }
                    else
                    {
                        BitmapImage bmpSorg = new BitmapImage();
                        bmpSorg.BeginInit();
                        bmpSorg.CreateOptions = BitmapCreateOptions.IgnoreColorProfile | BitmapCreateOptions.IgnoreImageCache;
                        bmpSorg.DecodePixelWidth = (int)WidthContent;
                        bmpSorg.CacheOption = BitmapCacheOption.None;
                        bmpSorg.UriSource = new Uri(PathSource, UriKind.RelativeOrAbsolute);
                        bmpSorg.EndInit();
                        if (bmpSorg.CanFreeze)
                            bmpSorg.Freeze();
                        imgriflesso.Source = bmpSorg;
                    }
                }
            }
            logme("Eseguo l'arrange");
            // A final layout pass at the new size, skipped when either dimension is NaN.
            if (!double.IsNaN(Width) && !double.IsNaN(Height))
            {
                Measure(Utility.SizeSafe(Width, Height));
                Arrange(new Rect(Utility.SizeSafe(Width, Height)));
            }
            // PNG images lose a RegolazioneColore effect on their container.
            if (new FileInfo(PathSource).Extension.ToLower() == ".png" && ((FrameworkElement)ElementoImage.Parent).Effect is RegolazioneColore)
                ((Grid)ElementoImage.Parent).Effect = null;
            // Otherwise the effect is moved onto a new inner grid holding the image, and the
            // opacity mask onto a wrapping grid, so the mask is applied to the already adjusted
            // image; the frame is raised above it.
            if (((FrameworkElement)ElementoImage.Parent).Effect is RegolazioneColore)
            {
                Grid griddavecchio = (Grid)ElementoImage.Parent;
                ((Grid)ElementoImage.Parent).Children.Remove(ElementoImage);
                Grid griddavecchio2 = new Grid();
                Grid grid = new Grid();
                griddavecchio2.Children.Add(ElementoImage);
                griddavecchio2.Effect = griddavecchio.Effect.Clone();
                griddavecchio.Effect = null;
                grid.OpacityMask = ElementoImage.OpacityMask;
                ElementoImage.OpacityMask = null;
                grid.Children.Add(griddavecchio2);
                Panel.SetZIndex(grid, 0);
                griddavecchio.Children.Add(grid);
                Panel.SetZIndex(CorniceUp, int.MaxValue);
            }
            Trace.TraceInformation($"+Finito attività foto");
        }

    }
}
