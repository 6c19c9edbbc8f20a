/*
 * Rebuilds the image element's content at five times its layout size and sets up its on-screen
 * preview. ImpostaSourceForma does the enlargement in stages. It strips text children, rotates the
 * source and reads its pixel size, then fits the content box to any crop. It fills a missing width
 * or height from the aspect ratio and multiplies geometry, frame, shadow and margins by 5. Last,
 * it resizes the file and loads it uncached into ElementoImage. loadImage and RenderImage build
 * zoom-sized preview bitmaps from PathShow or PathSource and mirror them into the reflection
 * image. ResetDesign clears masks, effects and the frame according to the effect family.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;
using FolderBrowser;

using System.IO;
using ShaderEffectLibrary;
using FxTool.DataModel;
using System.Xml.Linq;
using CommonData;
using System.Windows.Input;
using System.Windows.Documents;

namespace GarbeRel
{
    public partial class ZentazoElement : UserControl
    {
        /// <summary>
        /// Raised from the bitmap's decode event, so a decode failure becomes an exception whose
        /// message carries the real pixel size and the content size in use.
        /// </summary>
        void bmp_DecodeFailed(object sender, ExceptionEventArgs e)
        {
            throw new Exception( "Errore load image di haltoelement -> dimensioni fisiche w:" + WidthPxReali.ToString() + " h:" + HeightPxReali.ToString() +" dim to draw w:" + WidthContent.ToString() + " h:" + HeightContent.ToString() );
        }

        public void ImpostaSourceForma()
        {
            // Scale factor for the enlarged output; the later multiplications by a literal 5 must
            // stay equal to it.
            double coeff = 5;
            var ElementoImage = this.ElementoImage;
            ElementoImage.Source = null;

            List<UIElement> remElements = new List<UIElement>();
            // Expects grid.Children[0] to be a Border whose Child is a Grid. Matches are collected
            // first and removed in a second loop, because removing from Children while enumerating
            // it would throw.
            foreach (var item in ((this.grid.Children[0] as Border).Child as Grid).Children)
            {
                if (item is RichTextBox)
                {
                    remElements.Add((UIElement)item);
                }

                if (item is datariocontrol)
                {
                    remElements.Add((UIElement)item);
                }
                if (item is ucTextPath)
                {
                    remElements.Add((UIElement)item);
                }
            }
            FileInfo fi = new FileInfo(PathSource);

            foreach (var item in remElements)
            {
                ((this.grid.Children[0] as Border).Child as Grid).Children.Remove(item);
            }

            String nomevecchio = this.PathSource;

            isServer = true;
            RotateSource();
            // Re-read after RotateSource, which may point PathSource at another file; this is the
            // file later passed to ResizeImage.
            nomevecchio = this.PathSource;
            Size currentsize = FolderBrowser.ImageHelper.GetDimensions(this.PathSource);
            WidthPxReali = currentsize.Width;
            HeightPxReali = currentsize.Height;

            // If only the height is zero the ratio becomes infinity; if both are zero it is NaN
            // and the next check returns early.
            this.ratio = WidthPxReali / HeightPxReali;

            double sottraiH = 0;
            double sottraiW = 0;

            if (WidthPxReali == 0 && HeightPxReali == 0)
            {
                return;
            }

            logme("Verifico aspect ratio");
            // rectCrop is normalized to the image, so X=0, Y=0, Width=1, Height=1 means no crop
            // and this block is skipped.
            if (rectCrop.X != 0 || rectCrop.Width != 1 || rectCrop.Y != 0 || rectCrop.Height != 1)
            {
                // Example: WidthPxReali 2000, Left 0.1, Width 0.8 gives 2000 - (200 + 400) = 1400
                // pixels.
                int larghezza = (int)(WidthPxReali - (WidthPxReali * rectCrop.Left + WidthPxReali * Math.Abs(1 - rectCrop.Width)));
                int altezza = (int)(HeightPxReali - (HeightPxReali * rectCrop.Top + HeightPxReali * Math.Abs(1 - rectCrop.Height)));
                Int32Rect intr = new Int32Rect((int)(rectCrop.X * WidthPxReali), (int)(rectCrop.Y * HeightPxReali), larghezza, altezza);
                
                Size proporzionate = ElementManager.Proporziona(CommonData.Utility.SizeSafe(intr.Width, intr.Height), WidthContent, HeightContent);

                double sottraiw = WidthContent;
                double sottraih = HeightContent;

                // A tolerance of 2 units avoids moving the element for rounding noise. When it is
                // exceeded, the element shifts by half the size change so it stays centered. For
                // example, width 300 shrinking to 240 moves it 30 to the right.
                if (Math.Abs(WidthContent - proporzionate.Width) > 2 || Math.Abs(HeightContent - proporzionate.Height) > 2)
                {//Le altezze sono diverse
                    this.WidthContent = proporzionate.Width;
                    this.HeightContent = proporzionate.Height;
                    this.ratio = WidthContent / HeightContent;

                    sottraiw -= WidthContent;
                    sottraih -= HeightContent;

                    sottraiW = sottraiw / 2;
                    sottraiH = sottraih / 2;

                    Canvas.SetLeft(this, Canvas.GetLeft(this) + sottraiW);
                    Canvas.SetTop(this, Canvas.GetTop(this) + sottraiH);
                }
                this.WidthPxShow = WidthContent;
                this.HeightPxShow = HeightContent;
                this.lockLayout = LockType.None;
                logme("Fine Immagine con ritaglia");

            }
            // When one side is NaN it is derived from the ratio, e.g. width 200 and ratio 1.5 give
            // height 133.33. If both sides are NaN or the ratio is NaN, the method returns with
            // the source already cleared and the text children removed.
            if (double.IsNaN(WidthContent) || double.IsNaN(HeightContent))
            {
                if (double.IsNaN(HeightContent) && !double.IsNaN(WidthContent) && !double.IsNaN(ratio))
                {
                    //imposto l' height e mantengo la width
                    HeightContent = (double)WidthContent / ratio;
                }
                else
                {
                    if (double.IsNaN(WidthContent) && !double.IsNaN(HeightContent) && !double.IsNaN(ratio))
                    {
                        WidthContent = ratio * HeightContent;
                    }
                    else
                    {
                        return;
                    }
                }
            }
            // Same recovery as above for a zero side. A NaN ratio or both sides zero returns here
            // too.
            if (WidthContent == 0 || HeightContent == 0)
            {
                if ((HeightContent == 0) && !double.IsNaN(WidthContent) && !double.IsNaN(ratio))
                {
                    //imposto l' height e mantengo la width
                    HeightContent = (double)WidthContent / ratio;
                }
                else
                {
                    if ((WidthContent == 0) && !double.IsNaN(HeightContent) && !double.IsNaN(ratio))
                    {
                        WidthContent = ratio * HeightContent;
                    }
                    else
                    {
                        return;
                    }
                }
            }
            // Sizes are enlarged and truncated to whole units, e.g. 133.33 * 5 = 666.65 becomes
            // 666. A negative result stops the method.
            double YSize = ((int)(HeightContent * coeff));
            double XSize = ((int)(WidthContent * coeff));
            if ((YSize < 0) || (XSize < 0))
            {
                return;
            }
            HeightContent = (int)((double)YSize);
            WidthContent = (int)((double)XSize);
            // Reset so the centering shift applied during cropping is not added again at the final
            // placement. That shift is already part of the canvas position scaled below.
            sottraiH = 0;
            sottraiW = 0;
            this.XPxShow = XPxShow * 5;
            this.YPxShow = YPxShow * 5;

            // The show-source size is derived when its width or the real height is zero. The
            // longer real side is capped at 1024 and the other follows the ratio, e.g. 3000x2000
            // gives 1024x682.67.
            if (WidthPxSReali == 0 || HeightPxReali == 0)
            {
                if (WidthPxReali > HeightPxReali)
                {
                    WidthPxSReali = (((WidthPxReali) > 1024) ? 1024 : (WidthPxReali));
                    HeightPxSReali = WidthPxSReali / ratio;
                }else
                {
                    HeightPxSReali = (((HeightPxReali) > 1024) ? 1024 : (HeightPxReali));
                    WidthPxSReali = HeightPxSReali * ratio;
                }
            }

            // These stored sizes are multiplied again by 5 on every call of this method.
            WidthPxShow = WidthPxShow * 5;
            HeightPxShow = HeightPxShow * 5;
            WidthPxSReali = WidthPxSReali * 5;
            HeightPxSReali = HeightPxSReali * 5;

            // Enlarged content size captured as the pixel target for ResizeImage.
            double ScaleX = WidthContent;
            double ScaleY = HeightContent;

            this.Height = CommonData.Utility.DimSafe(HeightContent);
            this.Width = CommonData.Utility.DimSafe(WidthContent);

            // Frame border thickness is scaled with the content so the frame keeps its proportion
            // at the new size.
            var currMeasureBorder = CorniceUp.getInnerFirst().BorderThickness;
            currMeasureBorder = new Thickness(currMeasureBorder.Left * coeff, currMeasureBorder.Top * coeff, currMeasureBorder.Right * coeff, currMeasureBorder.Bottom * coeff);
            CorniceUp.getInnerFirst().BorderThickness = currMeasureBorder;
            CorniceUp.Width = CommonData.Utility.DimSafe(this.Width);
            CorniceUp.Height = CommonData.Utility.DimSafe(this.Height);
            if (pathCornice != "")
            {
                CorniceUp.Background = createImage(pathCornice);
            }
            if (pathMaschera != "")
            {
                // Assigning through the property runs its setter again with the current mask path
                // at the new size.
                PathMaschera = pathMaschera;
            }
            // Shadow depth and blur grow by the same factor so the shadow looks the same when
            // enlarged.
            if (this.Effect is System.Windows.Media.Effects.DropShadowEffect)
            {
                (this.Effect as System.Windows.Media.Effects.DropShadowEffect).ShadowDepth = ((this.Effect as System.Windows.Media.Effects.DropShadowEffect).ShadowDepth * 5);
                (this.Effect as System.Windows.Media.Effects.DropShadowEffect).BlurRadius = ((this.Effect as System.Windows.Media.Effects.DropShadowEffect).BlurRadius * 5);
            }

            var margin = ElementoImage.Margin;
            margin = new Thickness(margin.Left * coeff, margin.Top * coeff, margin.Right * coeff, margin.Bottom * coeff);
            ElementoImage.Margin = margin;
            // Freezing happens after the shadow values are scaled, since a frozen effect can no
            // longer be changed.
            if ((!(this.Effect == null)) && this.Effect.CanFreeze)
            {
                this.Effect.Freeze();
            }

            // Canvas position is scaled to the enlarged coordinate space; sottraiW and sottraiH
            // are zero here.
            Canvas.SetLeft(this, (Canvas.GetLeft(this) * coeff) + sottraiW);
            Canvas.SetTop(this, (Canvas.GetTop(this) * coeff) + sottraiH);

            try
            {
                // After resizing, PathShow follows PathSource so later previews read the same
                // file.
                ResizeImage(nomevecchio, (int)ScaleX, (int)ScaleY, false);
                this.PathShow = this.PathSource;
                BitmapImage img = new BitmapImage();
                img.BeginInit();
                img.DecodeFailed += new EventHandler<ExceptionEventArgs>(bmp_DecodeFailed);
                // IgnoreImageCache with CacheOption None makes WPF read the file itself rather
                // than a cached bitmap for the same URI.
                img.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                img.CacheOption = BitmapCacheOption.None;
                img.UriSource = new Uri(this.PathSource, UriKind.RelativeOrAbsolute);
                img.EndInit();
                // Freezing makes the bitmap read-only and usable across threads.
                if (img.CanFreeze)
                {
                    img.Freeze();
                }
                logme("Oggetto BitmapImage caricato e freezato");
                var parent = ElementoImage.Parent;
                // Every ancestor gets SnapsToDevicePixels. The walk uses FrameworkElement.Parent
                // and falls back to LogicalTreeHelper for other element types, stopping at the
                // root.
                while(parent != null)
                {
                    if (parent is FrameworkElement)
                    {
                        if(!(parent as FrameworkElement).SnapsToDevicePixels)
                        (parent as FrameworkElement).SnapsToDevicePixels = true;
                        parent = (parent as FrameworkElement).Parent;
                    }
                    else
                        parent = LogicalTreeHelper.GetParent(parent);
                    
                }
                ElementoImage.Source = img;
                if (ElementoImage.Source == null)
                {
                    throw new Exception("Failed to load: " + this.PathSource);
                }
                logme("Source di Elemento Image impostato");
            }
            catch (Exception err)
            {
                logme("Ops si è verificato un errore. " + err.Message);
                // Rethrown after logging so the caller still sees the failure with its original
                // stack.
                throw;
            }
            logme("Applico il riflesso se c'è");
            #region applico riflesso
            // Forces a layout pass at the new size before returning, so the enlarged element is
            // measured and arranged without waiting for the dispatcher.
            if ((!(double.IsNaN(Width)) && !(double.IsNaN(Height))))
            {
                this.Measure(CommonData.Utility.SizeSafe(this.Width, this.Height));
                this.Arrange(new Rect(CommonData.Utility.SizeSafe(this.Width, this.Height)));
            }
            #endregion

            #region Controllo stretch e trasparenza
            // For PNG sources a RegolazioneColore effect on the image's parent is removed. The
            // parent is cast to Grid here, so it must be a Grid.
            FileInfo fii = new FileInfo(PathSource);
            if (fii.Extension.ToLower() == ".png")
            {
                if (((ElementoImage.Parent as FrameworkElement).Effect) is RegolazioneColore)
                {
                    (ElementoImage.Parent as Grid).Effect = null;

                }
            }
            #endregion

        }

        /// <summary>
        /// Forwards to the five-argument overload with both other flags false.
        /// </summary>
        public void ImpostaSource(int DPI, int version)
        {
            ImpostaSource(DPI, false, version, false, false);

        }
        /// <summary>
        /// Forwards with version fixed at 172, passing Strech as the last flag.
        /// </summary>
        public void ImpostaSource(int DPI, bool Strech)
        {
            ImpostaSource(DPI, false, 172, false, Strech);
        }

        /// <summary>
        /// Reads the zoom from Manager, so Manager must be non-null.
        /// </summary>
        public double GetZoom()
        {
            return Manager.ZoomFactor;
        }

        
        /// <summary>
        /// Builds the preview bitmap. Decoding is limited to the grid width times the zoom plus 100
        /// pixels, e.g. 400 at zoom 1.5 gives 700.
        /// </summary>
        void loadImage(bool ok)
        {
            BitmapImage bmp = new BitmapImage();
            bmp.BeginInit();
            if (Manager != null)
                bmp.DecodePixelWidth = (int)(grid.Width * Manager.ZoomFactor) + 100;
            // Called between BeginInit and EndInit because a BitmapImage can only be configured
            // there; its result is not used in this method.
            this.ritaglioEseguito(bmp);
            bmp.CreateOptions = BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile;
            // OnLoad reads the whole file at EndInit, so the file is not held open afterwards.
            bmp.CacheOption = BitmapCacheOption.OnLoad;
            // Falls back to PathSource when no show image path is set.
            String pathSource = this.PathShow;
            if (pathSource == "")
                pathSource = this.PathSource;
            bmp.UriSource = new Uri(pathSource, UriKind.RelativeOrAbsolute);

            bmp.EndInit();
            if (bmp.CanFreeze)
            {
                bmp.Freeze();
            }
            this.ElementoImage.Source = bmp;
            // The reflection image shares the same frozen bitmap instead of decoding a second one.
            if (this.Riflesso == true)
            {
                System.Windows.Controls.Image img = this.GetImgRiflesso();
                if (img != null)
                {
                    img.Source = this.ElementoImage.Source;
                }
            }
        }

        /// <summary>
        /// Rebuilds the preview only when Modified is true; otherwise nothing happens.
        /// </summary>
        public void RenderImage(bool IgnoreImageCache = false)
        {

            if (this.Modified == true)
            {
                Mouse.OverrideCursor = Cursors.Wait;

                BitmapImage bmp = new BitmapImage();
                bmp.BeginInit();
                bmp.CreateOptions = BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile;
                if (IgnoreImageCache)
                {
                    bmp.CreateOptions = BitmapCreateOptions.DelayCreation | BitmapCreateOptions.IgnoreColorProfile | BitmapCreateOptions.IgnoreImageCache;
                }
                if (Manager != null)
                    bmp.DecodePixelWidth = (int)(grid.Width * Manager.ZoomFactor);
                // When no crop was applied and the layout is locked Inner, only the visible window
                // is decoded. Show coordinates are mapped to source pixels by the ratio of stored
                // source size to show size, e.g. 1024/512 = 2 turns XPxShow 10 into 20.
                if (!this.ritaglioEseguito(bmp) && this.LockLayout == LockType.Inner)
                    bmp.SourceRect = new Int32Rect((int)(XPxShow * (WidthPxSReali / WidthPxShow)), (int)(YPxShow * (HeightPxSReali / HeightPxShow)), (int)( WidthContent * (WidthPxSReali / WidthPxShow)), (int)( HeightContent * (HeightPxSReali / HeightPxShow)));


                bmp.CacheOption = BitmapCacheOption.OnLoad;


                if (this.IsMultiFoto)
                {
                    // Multi-photo elements preview a companion file whose ".png" is replaced by
                    // ".tmb".
                    this.PathShow = this.PathSource.Replace(".png", ".tmb");
                }
                if (this.PathShow != "")
                {
                    // The show image is generated on demand when its file does not exist yet.
                    if (!File.Exists(this.PathShow))
                        DrawShowImage();

                    bmp.UriSource = new Uri(this.PathShow, UriKind.RelativeOrAbsolute);
                }
                else
                {

                    bmp.UriSource = new Uri(this.PathSource, UriKind.RelativeOrAbsolute);
                }
                bmp.EndInit();
                if (bmp.CanFreeze)
                {
                    bmp.Freeze();
                }
                // Clearing the source first makes sure the control takes the new bitmap even if an
                // equal one was set.
                this.ElementoImage.Source = null;
                this.ElementoImage.Source = bmp;
                // Only pack-URI masks are reapplied here, through the property setter.
                if (this.pathMaschera.Contains("pack://"))
                    this.PathMaschera = this.pathMaschera;
                if (this.Riflesso == true)
                {
                    System.Windows.Controls.Image img = this.GetImgRiflesso();
                    if (img != null)
                    {
                        img.Source = this.ElementoImage.Source;
                    }
                }
                Mouse.OverrideCursor = null;
                // Inner-locked elements show a hand cursor once the wait cursor is cleared.
                if (lockLayout == LockType.Inner)
                    this.Cursor = ElementManager.HandCursor;
            }
        }

        /// <summary>
        /// Resets visual styling. The family decides what is cleared: Filtro keeps the frame and
        /// graphic but clears the mask, while Elemento also empties and collapses the frame.
        /// </summary>
        public void ResetDesign(TagFxFamiglia famiglia = TagFxFamiglia.Elemento)
        {

            this.ElementoImage.OpacityMask = null;
            if (this.Datario != null)
                this.Datario.OpacityMask = null;
            this.Effect = null;
            if (famiglia != TagFxFamiglia.Filtro)
            {
                // The mask is dropped when it belongs to the graphic being removed. That holds
                // when the IDs match, including both zero, or when there is no graphic but a mask
                // ID is set.
                if ((this.IdGrafica == 0 && this.IdMaschera != 0) || this.IdGrafica == this.IdMaschera)
                {
                    this.IdMaschera = 0;
                    this.PathMaschera = "";
                }
                this.IdGrafica = 0;
                this.PathCornice = "";
            }

            // Filters and the rotate-image effect always clear the mask, whatever the graphic ID.
            if (famiglia == TagFxFamiglia.Filtro || this.TagFxApplicato == TagFxApp.RuotaImmagine)
            {
                this.IdMaschera = 0;
                this.PathMaschera = "";
            }
            if (TagFxFamiglia.Elemento == famiglia)
            {
                // The frame is fitted to the current content and its three border levels are
                // zeroed before it is hidden.
                this.CorniceUp.Width = CommonData.Utility.DimSafe(this.WidthContent);
                this.CorniceUp.Height = CommonData.Utility.DimSafe(this.HeightContent);
                this.CorniceUp.getFirst().BorderThickness = new Thickness(0);
                this.CorniceUp.getInnerFirst().BorderThickness = new Thickness(0);
                this.CorniceUp.getInnerSecond().BorderThickness = new Thickness(0);

                this.CorniceUp.Background = null;
                // Layout is forced only for finite sizes, since measuring and arranging at NaN
                // would not give a usable size.
                if ((!(double.IsNaN(CorniceUp.Width)) && !(double.IsNaN(CorniceUp.Height))))
                {
                    this.CorniceUp.Measure(CommonData.Utility.SizeSafe(CorniceUp.Width, CorniceUp.Height));
                    this.CorniceUp.Arrange(new Rect(CommonData.Utility.SizeSafe(CorniceUp.Width, CorniceUp.Height)));
                }
                
                this.CorniceUp.Visibility = Visibility.Collapsed;
            }

        }
    }
}
