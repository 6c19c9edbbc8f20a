/*
 * Turns a WPF Canvas into bitmap output. RenderVisual, or RenderVisualLowQuality, which paints the
 * canvas through a VisualBrush, fits the canvas into a maximum size while keeping its aspect
 * ratio. It then renders it into a 96 DPI Pbgra32 RenderTargetBitmap and crops out the whole page
 * or its left or right half. The CanvasTo* methods take that crop and encode it as JPEG when
 * opaque or PNG when transparent, returning a BitmapImage or a byte array or writing a file; most
 * of them first copy its pixels into a new bitmap stamped with the caller's DPI. The render target
 * lives in one static field shared by every render: each render replaces it, and the encoding
 * methods clear and drop it afterwards and force garbage collections. ScaleImage separately
 * resizes an image file to fit a size and returns it re-encoded in the file's own format.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using GarbeRel;
using PyInfoData;
using System.Windows.Shapes;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Interop;

namespace RenteTor
{
    /// <summary>
    /// All members are static, so callers use the class without creating an instance.
    /// </summary>
    public class DrawManager
    {

        /// <summary>
        /// WPF measures layout in device-independent units of 1/96 inch, so a target created at
        /// this DPI has one pixel per layout unit and its pixel size equals rw x rh.
        /// </summary>
        private static double DPIBase = 96;

        /// <summary>
        /// Returns the largest size with the aspect ratio of from that fits inside the given
        /// limits. A null limit places no bound on that side, but at least one limit must be
        /// present.
        /// </summary>
        private static Size ScaleSize(Size from, double? maxWidth, double? maxHeight)
        {
            if (!maxWidth.HasValue && !maxHeight.HasValue)
            {
                throw new ArgumentException("At least one scale factor (toWidth or toHeight) must not be null.");
            }
            // A zero side would make the ratios below divide by zero, so it is rejected up front.
            // RenderVisual reaches this check when the canvas size it is given has a zero side.
            if (from.Height == 0 || from.Width == 0)
            {
                throw new ArgumentException("Cannot scale size from zero.");
            }
            double? widthRatio = null;
            double? heightRatio = null;
            if (maxWidth.HasValue)
            {
                widthRatio = new double?(maxWidth.Value / from.Width);
            }
            if (maxHeight.HasValue)
            {
                heightRatio = new double?(maxHeight.Value / from.Height);
            }
            // When only one limit is present, both arguments of Math.Min resolve to that limit's
            // ratio. Example: from 2000x1000 with limits 500x500 gives ratios 0.25 and 0.5, the
            // smaller one wins, and the result is 500x250. Limits larger than from give a ratio
            // above 1 and enlarge the size.
            double ratio = Math.Min(widthRatio ?? heightRatio.Value, heightRatio ?? widthRatio.Value);
            return new Size(from.Width * ratio, from.Height * ratio);
        }

        /// <summary>
        /// Prepares one canvas child for a render at the given DPI. An element that matches the
        /// first test is only hidden and never reaches the second test.
        /// </summary>
        private static void SetZentazoElement(FrameworkElement elemento, int DPI, int version)
        {
            if (elemento is GarbeRel.DragSelector)
            {
                elemento.Visibility = Visibility.Hidden;
            }
            else if (elemento is GarbeRel.ZentazoElement)
            {
                GarbeRel.ZentazoElement he2 = (GarbeRel.ZentazoElement)elemento;
                he2.ImpostaSource(DPI, version);
            }
        }

        /// <summary>
        /// The one bitmap both render methods draw into. The CroppedBitmap they return is cut from
        /// it, so it stays referenced until the CanvasTo* methods have copied or encoded the crop
        /// and then clear it and set it to null.
        /// </summary>
        private static RenderTargetBitmap RenderTarget = null;

        /// <summary>
        /// Only Full, HalfLeft and HalfRight are distinct values, and every other name equals one
        /// of them. Because of this, the switch in the render methods, which has one case per
        /// distinct value, covers every name.
        /// </summary>
        public enum PageArea
        {
            Full,
            HalfLeft,
            HalfRight,
            // Names the callers use: each renders as the whole page or as one of its halves.
            Page = Full,
            pagina = Full,
            Sigle = Full,
            Centro = Full,
            All = Full,
            WhiteMatt = Full,
            FullImage = Full,
            DoppiaPagina = Full,
            PaginaIntera = Full,
            FullWithBleed = Full,
            Dorso = Full,
            CropMargin = Full,
            Both = Full,
            AreaGenerale = Full,
            None = Full,
            Normale = Full,
            NoMarginal = Full,
            Foto = Full,
            CutRectangle = Full,
            CopertinaIntera = Full,
            ClipArt = Full,
            BasedOnElements = Full,
            AZListaPortrait = Full,
            LeftPage = HalfLeft,
            Left = HalfLeft,
            Sinistra = HalfLeft,
            SingleLeft = HalfLeft,
            PaginaSinistra = HalfLeft,
            LatoSx = HalfLeft,
            sin = HalfLeft,
            SoloSinistra = HalfLeft,
            CopertinaRetro = HalfLeft,
            RightPage = HalfRight,
            Right = HalfRight,
            Destra = HalfRight,
            destra = HalfRight,
            dex = HalfRight,
            SingleRight = HalfRight,
            PaginaDestra = HalfRight,
            LatoDx = HalfRight,
            SoloDestra = HalfRight,
            CopertinaFront = HalfRight
        }


        /// <summary>
        /// Renders the canvas, laid out at SizeCanvas, into a bitmap no larger than MaxSize in
        /// pixels, then crops the requested area. Transparent chooses between a forced transparent
        /// background and a white fallback. Offset trims the right half only. The canvas passed in
        /// is changed: its clipping is switched on, its background may be replaced, and its
        /// RenderTransform is cleared.
        /// </summary>
        public static System.Windows.Media.Imaging.CroppedBitmap RenderVisual(Canvas visual, Size SizeCanvas, Size MaxSize, int DecodePixel, PageArea area, int DPI, bool Transparent, int offset = 0)
        {
            // MiaDBG names the last stage reached and is put into the exception messages, so a
            // failure shows where it happened.
            string MiaDBG = "RenderVisual";
            string MiaTest = "nonsettate";
            try
            {
                // A target left from an earlier call is cleared and the reference dropped before a
                // new one is made, followed by forced collections to free its pixel memory.
                if (RenderTarget != null)
                {
                    MiaDBG = "RenderTgt not NULL";
                    RenderTarget.Clear();
                    RenderTarget = null;
                    GC.Collect(10, GCCollectionMode.Forced);
                    GC.WaitForPendingFinalizers();
                    GC.Collect(10, GCCollectionMode.Forced);
                }
                // The canvas is clipped to its own bounds, so children that extend past its edges
                // are not drawn outside the page.
                visual.ClipToBounds = true;
                double canvasHeight = SizeCanvas.Height;
                double canvasWidth = SizeCanvas.Width;
                double scaleFactorX = 1;
                double scaleFactorY = 1;
                // A zero limit is replaced by the canvas's own size on that side, which caps the
                // ratio at 1 there. Example: canvas 2000x1500 with MaxSize 3000x0 becomes
                // 3000x1500, and the ratios 1.5 and 1 leave the size at 1:1. With MaxSize 0x0 the
                // output matches the canvas size.
                if (MaxSize.Width == 0)
                {
                    MaxSize = new Size(canvasWidth, MaxSize.Height);
                }
                if (MaxSize.Height == 0)
                {
                    MaxSize = new Size(MaxSize.Width, canvasHeight);
                }
                MiaDBG = "MaxSize = ScaleSize";
                // Both limits are non-null here, so ScaleSize fits the canvas inside both.
                // Example: canvas 2000x1500 with MaxSize 800x0 becomes 800x1500, the ratio is 0.4,
                // and the result is 800x600.
                MaxSize = ScaleSize(new Size(canvasWidth, canvasHeight), MaxSize.Width, MaxSize.Height);
                MiaDBG = "calcolo sc x e y";
                // ScaleSize applies one ratio to both sides, so the two factors differ only by
                // floating-point rounding. In the example above both are 0.4.
                scaleFactorX = (MaxSize.Width / canvasWidth);
                scaleFactorY = (MaxSize.Height / canvasHeight);

                // The target needs whole pixels. Math.Round rounds a midpoint to the even
                // neighbour, so 1414.5 becomes 1414.
                double rh = Math.Round(MaxSize.Height);
                double rw = Math.Round(MaxSize.Width);

                MiaDBG = "visual.measure+arrange";
                // Lays the canvas out at its logical size before the target is created.
                visual.Measure(new Size(canvasWidth, canvasHeight));
                visual.Arrange(new Rect(new Size(canvasWidth, canvasHeight)));
                MiaDBG = "new RenderTarget " + ((int)rw).ToString() + ", " + ((int)rh).ToString() + ", " + DPI.ToString();
                // The target is made at 96 DPI in any case, so its pixel size equals rw x rh.
                RenderTarget = new RenderTargetBitmap((int)rw, (int)rh, DPIBase, DPIBase, PixelFormats.Pbgra32);
                RenderTarget.DecodeFailed += new EventHandler<ExceptionEventArgs>(RenderTarget_DecodeFailed);

                // For opaque output, a missing or fully transparent solid background becomes white
                // so empty areas render white. Any other brush the canvas has is kept.
                if (!Transparent)
                {
                    MiaDBG = "Not Trasp";
                    if (visual.Background == null) visual.Background = new SolidColorBrush(Colors.White);
                    if ((visual.Background is SolidColorBrush) && ((SolidColorBrush)visual.Background).Color == Colors.Transparent) visual.Background = new SolidColorBrush(Colors.White);
                }

                else
                {
                    MiaDBG = "visual.Background = new SolidColorBrush";
                    // Transparent output replaces whatever background the canvas had, so only the
                    // children's own pixels are opaque.
                    visual.Background = new SolidColorBrush(Colors.Transparent);
                }

                // Only X is tested because both factors come from the same ratio. At exactly 1 no
                // transform is set, and whatever RenderTransform the canvas already had stays in
                // place for the render.
                if (scaleFactorX != 1)
                {
                    MiaDBG = "new ScaleTrasf (scx, scy)";
                    // Maps the canvas, drawn at canvasWidth x canvasHeight, onto the rw x rh
                    // target. In the example above 2000x1500 is drawn at 0.4 into 800x600.
                    visual.RenderTransform = new ScaleTransform(scaleFactorX, scaleFactorY);
                }

                MiaDBG = "secondo visual.measure+arrange. aW=" + canvasWidth.ToString() + " aH=" + canvasHeight.ToString();
                // Lays the canvas out again after its background and transform have been set, just
                // before it is rendered.
                visual.Measure(new Size(canvasWidth, canvasHeight));
                visual.Arrange(new Rect(new Size(canvasWidth, canvasHeight)));
                RenderTarget.DecodeFailed += new EventHandler<ExceptionEventArgs>(RenderTarget_DecodeFailed);
                // These render options are attached to the target bitmap, with high-quality bitmap
                // scaling.
                RenderOptions.SetEdgeMode(RenderTarget, EdgeMode.Unspecified);
                RenderOptions.SetBitmapScalingMode(RenderTarget, BitmapScalingMode.HighQuality);
                RenderTarget.Render(visual);
                // The transform is removed once the pixels are captured. This also discards any
                // transform the caller had set on the canvas.
                visual.RenderTransform = null;
                MiaDBG = "for each item";
                // After rendering, EndFinalize is called on every ZentazoElement child. Each child
                // is cast to FrameworkElement, so a child of any other type makes the cast throw,
                // which surfaces as the render exception below.
                foreach (var child in visual.Children)
                {
                    FrameworkElement fe = (FrameworkElement)child;
                    if (fe is ZentazoElement)
                    {
                        ZentazoElement h = (ZentazoElement)fe;
                        h.EndFinalize();
                    }
                    fe = null;
                }
                MiaDBG = "GC stuff";
                GC.Collect(10, GCCollectionMode.Forced);
                GC.SuppressFinalize(visual);
                visual = null;
                // Freezing makes the rendered bitmap read-only before crops are cut from it.
                if (RenderTarget.CanFreeze)
                {
                    RenderTarget.Freeze();
                }

                System.Windows.Media.Imaging.CroppedBitmap cp = null;
               
                try
                {
                    // Records the target's pixel size as text so that the crop stage label can
                    // include it.
                    MiaTest = (RenderTarget.PixelWidth).ToString() + " x " + (RenderTarget.PixelHeight).ToString();
                }
                catch (Exception ex)
                {
                    MiaTest = ex.Message;
                }

                try
                {
                    switch (area)
                    {
                        case PageArea.HalfLeft:
                            MiaDBG = "HalfLeft " + MiaTest;
                            // The left half spans columns 0 to PixelWidth/2 with integer division.
                            // Example: a 1001 pixel wide render gives a crop 500 pixels wide
                            // starting at x 0.
                            cp = new System.Windows.Media.Imaging.CroppedBitmap(RenderTarget, new Int32Rect(0, 0, RenderTarget.PixelWidth / 2, RenderTarget.PixelHeight));
                            break;
                        case PageArea.HalfRight:
                            MiaDBG = "HalfRight " + MiaTest;
                            // The right half starts at rw/2 plus offset and is 2*offset narrower
                            // than half the width. Example: width 1000 with offset 10 gives x 510
                            // and width 480, ending at column 990, so 10 pixels are trimmed from
                            // each side of the right half. A rectangle that leaves the bitmap
                            // makes this step fail.
                            cp = new CroppedBitmap(RenderTarget, new Int32Rect((int)(rw / 2) + offset, 0, RenderTarget.PixelWidth / 2 - 2 * offset, RenderTarget.PixelHeight));
                             break;
                        case PageArea.Full:
                            MiaDBG = "Full " + MiaTest;
                            // Full keeps every pixel, so the crop has the same size as the render
                            // target.
                            cp = new System.Windows.Media.Imaging.CroppedBitmap(RenderTarget, new Int32Rect(0, 0, RenderTarget.PixelWidth, RenderTarget.PixelHeight));
                             break;
                    }
                }
                catch (Exception ex)
                {
                    // A failure while cropping is rethrown with the stage label and pixel size.
                    // The outer catch then wraps it again, so the final message carries both
                    // prefixes.
                    throw new Exception("Errore sul crop. DBG=" + MiaDBG + ". " + ex.Message);
                }

                cp.DecodeFailed += new EventHandler<ExceptionEventArgs>(cp_DecodeFailed);
                return cp;
            }
            catch (Exception ex)
            {
                // Only the message text of the inner error is kept, prefixed with the last stage
                // label.
                throw new Exception("Errore Render. DBG=" + MiaDBG +". " +ex.Message);
            }
        }

        /// <summary>
        /// Same sizing, background, cropping and cleanup as RenderVisual, but the canvas is not
        /// rendered directly. It is painted through a VisualBrush onto an rw x rh rectangle of a
        /// DrawingVisual, and that visual is rendered into the target. Scaling therefore comes from
        /// the brush's stretch and not from the canvas's RenderTransform.
        /// </summary>
        public static System.Windows.Media.Imaging.CroppedBitmap RenderVisualLowQuality(Canvas visual, Size SizeCanvas, Size MaxSize, int DecodePixel, PageArea area, int DPI, bool Transparent, int offset = 0)
        {
            string MiaDBG = "RenderVisual";
            string MiaTest = "nonsettate";
            try
            {
                if (RenderTarget != null)
                {
                    MiaDBG = "RenderTgt not NULL";
                    RenderTarget.Clear();
                    RenderTarget = null;
                    GC.Collect(10, GCCollectionMode.Forced);
                    GC.WaitForPendingFinalizers();
                    GC.Collect(10, GCCollectionMode.Forced);
                }
                visual.ClipToBounds = true;
                double canvasHeight = SizeCanvas.Height;
                double canvasWidth = SizeCanvas.Width;
                double scaleFactorX = 1;
                double scaleFactorY = 1;
                if (MaxSize.Width == 0)
                {
                    MaxSize = new Size(canvasWidth, MaxSize.Height);
                }
                if (MaxSize.Height == 0)
                {
                    MaxSize = new Size(MaxSize.Width, canvasHeight);
                }
                MiaDBG = "MaxSize = ScaleSize";
                MaxSize = ScaleSize(new Size(canvasWidth, canvasHeight), MaxSize.Width, MaxSize.Height);
                MiaDBG = "calcolo sc x e y";
                scaleFactorX = (MaxSize.Width / canvasWidth);
                scaleFactorY = (MaxSize.Height / canvasHeight);

                double rh = Math.Round(MaxSize.Height);
                double rw = Math.Round(MaxSize.Width);

                MiaDBG = "visual.measure+arrange";
                visual.Measure(new Size(canvasWidth, canvasHeight));
                visual.Arrange(new Rect(new Size(canvasWidth, canvasHeight)));
                MiaDBG = "new RenderTarget " + ((int)rw).ToString() + ", " + ((int)rh).ToString() + ", " + DPI.ToString();
                RenderTarget = new RenderTargetBitmap((int)rw, (int)rh, DPIBase, DPIBase, PixelFormats.Pbgra32);
                RenderTarget.DecodeFailed += new EventHandler<ExceptionEventArgs>(RenderTarget_DecodeFailed);

                if (!Transparent)
                {
                    MiaDBG = "Not Trasp";
                    if (visual.Background == null) visual.Background = new SolidColorBrush(Colors.White);
                    if ((visual.Background is SolidColorBrush) && ((SolidColorBrush)visual.Background).Color == Colors.Transparent) visual.Background = new SolidColorBrush(Colors.White);
                }
                else
                {
                    MiaDBG = "visual.Background = new SolidColorBrush";
                    visual.Background = new SolidColorBrush(Colors.Transparent);
                }

                if (scaleFactorX != 1)
                {
                    MiaDBG = "new ScaleTrasf (scx, scy)";
                    visual.RenderTransform = new ScaleTransform(scaleFactorX, scaleFactorY);
                }

                MiaDBG = "secondo visual.measure+arrange. aW=" + canvasWidth.ToString() + " aH=" + canvasHeight.ToString();
                visual.Measure(new Size(canvasWidth, canvasHeight));
                visual.Arrange(new Rect(new Size(canvasWidth, canvasHeight)));
                RenderTarget.DecodeFailed += new EventHandler<ExceptionEventArgs>(RenderTarget_DecodeFailed);
                // The transform is removed before the brush is built, so the scaling here comes
                // only from the brush.
                visual.RenderTransform = null;
                MiaDBG = "for each item";
                // EndFinalize is called on each ZentazoElement child here, before the canvas is
                // painted through the brush below.
                foreach (var child in visual.Children)
                {
                    FrameworkElement fe = (FrameworkElement)child;
                    if (fe is ZentazoElement)
                    {
                        ZentazoElement h = (ZentazoElement)fe;
                        h.EndFinalize();
                    }
                    fe = null;
                }
                MiaDBG = "GC stuff";

                // This DrawingVisual holds a single rectangle filled with the canvas, sized to the
                // target.
                DrawingVisual dw = new DrawingVisual();
                

                using (var dc = dw.RenderOpen())
                {
                    // Stretch.Fill scales the whole canvas area into the rw x rh rectangle, which
                    // has the canvas aspect ratio.
                    VisualBrush vb = new VisualBrush(visual)
                    {
                        Stretch = Stretch.Fill,
                        ViewboxUnits = BrushMappingMode.Absolute,
                        Viewbox = new Rect(0, 0, canvasWidth, canvasHeight)
                    };
                    // The rectangle covers the whole target. Example: canvas 2000x1500 into an
                    // 800x600 rectangle shrinks the canvas by 0.4.
                    dc.DrawRectangle(vb, null, new Rect(0, 0, rw, rh));
                    dc.Close();
                }
                
                RenderOptions.SetEdgeMode(RenderTarget, EdgeMode.Unspecified);
                RenderOptions.SetBitmapScalingMode(RenderTarget, BitmapScalingMode.HighQuality);
                // The DrawingVisual is rendered in place of the canvas itself.
                RenderTarget.Render(dw);
                GC.Collect(10, GCCollectionMode.Forced);
                GC.SuppressFinalize(visual);
                visual = null;
                if (RenderTarget.CanFreeze)
                {
                    RenderTarget.Freeze();
                }

                System.Windows.Media.Imaging.CroppedBitmap cp = null;

                try
                {
                    MiaTest = (RenderTarget.PixelWidth).ToString() + " x " + (RenderTarget.PixelHeight).ToString();
                }
                catch (Exception ex)
                {
                    MiaTest = ex.Message;
                }

                try
                {
                    switch (area)
                    {
                        case PageArea.HalfLeft:
                            MiaDBG = "HalfLeft " + MiaTest;
                            cp = new System.Windows.Media.Imaging.CroppedBitmap(RenderTarget, new Int32Rect(0, 0, RenderTarget.PixelWidth / 2, RenderTarget.PixelHeight));
                            break;
                        case PageArea.HalfRight:
                            MiaDBG = "HalfRight " + MiaTest;
                            cp = new CroppedBitmap(RenderTarget, new Int32Rect((int)(rw / 2) + offset, 0, RenderTarget.PixelWidth / 2 - 2 * offset, RenderTarget.PixelHeight));
                            break;
                        case PageArea.Full:
                            MiaDBG = "Full " + MiaTest;
                            cp = new System.Windows.Media.Imaging.CroppedBitmap(RenderTarget, new Int32Rect(0, 0, RenderTarget.PixelWidth, RenderTarget.PixelHeight));
                            break;
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception("Errore sul crop. DBG=" + MiaDBG + ". " + ex.Message);
                }

                cp.DecodeFailed += new EventHandler<ExceptionEventArgs>(cp_DecodeFailed);
                return cp;
            }
            catch (Exception ex)
            {
                throw new Exception("Errore Render. DBG=" + MiaDBG + ". " + ex.Message);
            }            
        }

        /// <summary>
        /// Turns a DecodeFailed event on the crop into an exception with a fixed message. The
        /// event's own error details are not included.
        /// </summary>
        static void cp_DecodeFailed(object sender, ExceptionEventArgs e)
        {
            throw new Exception("Errore load image di drawmanager cp");
        }

        /// <summary>
        /// Same as cp_DecodeFailed, for the render target. The render methods subscribe it to the
        /// target.
        /// </summary>
        static void RenderTarget_DecodeFailed(object sender, ExceptionEventArgs e)
        {
            throw new Exception("Errore load image di drawmanager rendertarget");
        }

        /// <summary>
        /// Encodes the bitmap into a fresh in-memory stream, choosing the encoder from the file
        /// extension without regard to case. Any extension not listed, including .jpg, gives a JPEG
        /// at quality 100.
        /// </summary>
        private static Stream ImageSourceToStream(RenderTargetBitmap renderTarget, string ext)
        {
            BitmapEncoder encoder = null;
            if (ext.ToLower() == ".png") encoder = new PngBitmapEncoder();
            else if (ext.ToLower() == ".tif" || ext.ToLower() == ".tiff") encoder = new TiffBitmapEncoder();
            else if (ext.ToLower() == ".bmp") encoder = new BmpBitmapEncoder();
            else if (ext.ToLower() == ".gif") encoder = new GifBitmapEncoder();
            else if (ext.ToLower() == ".wmp") encoder = new WmpBitmapEncoder();
            else
            {
                encoder = new JpegBitmapEncoder();
                ((JpegBitmapEncoder)encoder).QualityLevel = 100;
            }
            System.IO.MemoryStream finalStream = null;
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                // The bitmap is wrapped in a single frame, so the output holds one image.
                encoder.Frames.Add(BitmapFrame.Create(renderTarget));
                encoder.Save(stream);
                stream.Flush();
                // The encoded bytes are copied into an array, and a new stream is built over it.
                // The stream returned does not depend on the one disposed here and starts at
                // position 0, and the caller owns it.
                byte[] ret = new byte[stream.Length];
                stream.Seek(0, System.IO.SeekOrigin.Begin);
                stream.Read(ret, 0, ret.Length);
                stream.Close();
                finalStream = new System.IO.MemoryStream(ret);
            }
            return finalStream;

        }

        /// <summary>
        /// Convenience form that takes the limits as two doubles and returns the resulting size as
        /// two doubles. A null return means the scaling failed.
        /// </summary>
        public static Stream ScaleImage(string FileName, double MaxWidth, double MaxHeight, out double ActualWidth, out double ActualHeight)
        {
            Size outSize = new Size();
            Stream ret = ScaleImage(FileName, new Size(MaxWidth, MaxHeight), out outSize);
            ActualWidth = outSize.Width;
            ActualHeight = outSize.Height;
            return ret;
        }

        /// <summary>
        /// Resizes an image file so it fits inside MaxSize while keeping its aspect ratio, and
        /// returns it encoded in the format given by the file's extension. On any exception it
        /// returns null, and outSize holds whatever size had been computed by then, which is 0x0 if
        /// the failure came before scaling.
        /// </summary>
        public static Stream ScaleImage(string FileName, Size MaxSize, out Size outSize)
        {
            double finalheight = 0;
            double finalwidth = 0;

            try
            {
                // The source is copied to a file with a new GUID name in the user's Personal
                // folder, keeping its extension, and is decoded from that copy.
                string tempfileName = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Guid.NewGuid().ToString() + new System.IO.FileInfo(FileName).Extension);
                // Passing true to File.Copy lets the copy overwrite an existing file with the same
                // name.
                System.IO.File.Copy(FileName, tempfileName, true);

                using (System.IO.FileStream imageStream = new System.IO.FileStream(tempfileName, System.IO.FileMode.Open))
                {
                    BitmapImage sourceImage = new BitmapImage();
                    sourceImage.BeginInit();
                    sourceImage.CacheOption = BitmapCacheOption.None;
                    sourceImage.StreamSource = imageStream;
                    // A decode failure event is turned into an exception, which the catch below
                    // converts into a null return.
                    sourceImage.DecodeFailed += new EventHandler<ExceptionEventArgs>(bmp_DecodeFailed);
                    sourceImage.EndInit();
                    // The size is taken in pixels, so the limits in MaxSize are pixel limits.
                    double actualHeight = sourceImage.PixelHeight;
                    double actualWidth = sourceImage.PixelWidth;
                    double scaleFactor = 1;


                    // A zero limit falls back to the image's own size, so that limit alone does
                    // not reduce the image.
                    if (MaxSize.Width == 0)
                    {
                        MaxSize = new Size(actualWidth, MaxSize.Height);
                    }
                    if (MaxSize.Height == 0)
                    {
                        MaxSize = new Size(MaxSize.Width, actualHeight);
                    }


                    // The smaller of the two ratios is applied, so the image fits inside MaxSize
                    // on both sides. Example: a 4000x3000 image with MaxSize 1000x500 scales by
                    // 1/6 to 666.7x500. Limits larger than the image enlarge it.
                    scaleFactor = Math.Min(MaxSize.Width / actualWidth, MaxSize.Height / actualHeight);

                    finalheight = actualHeight * scaleFactor;
                    finalwidth = actualWidth * scaleFactor;

                    // The rectangle starts at the origin, so the image fills the new bitmap
                    // exactly. The ImageBrush stretches the decoded image to fill it.
                    Rect insetRect = new Rect(0, 0, finalwidth, finalheight);

                    DrawingVisual drawingVisual = new DrawingVisual();
                    ImageBrush imageContent = new ImageBrush(sourceImage);
                    RenderTargetBitmap resizedImage;
                    using (DrawingContext context = drawingVisual.RenderOpen())
                    {
                        context.DrawRectangle(imageContent, null, insetRect);
                    }

                    // The casts to int truncate the size: a scaled size of 666.7x500 gives a
                    // 666x500 bitmap at 96 DPI.
                    resizedImage = new RenderTargetBitmap((int)insetRect.Width, (int)insetRect.Height, 96, 96, PixelFormats.Default);
                    resizedImage.DecodeFailed += new EventHandler<ExceptionEventArgs>(resizedImage_DecodeFailed);
                    resizedImage.Render(drawingVisual);
                    // outSize reports the unrounded size, such as 666.7x500, not the truncated
                    // pixel size of the bitmap.
                    outSize = new Size(finalwidth, finalheight);
                    imageStream.Close();
                    try
                    {
                        // Failure to delete the temporary copy is ignored, so it does not change
                        // the result.
                        System.IO.File.Delete(tempfileName);
                    }
                    catch { }
                    // The extension of the original name picks the encoder. For example, photo.PNG
                    // is written as PNG because the comparison is made in lower case.
                    return ImageSourceToStream(resizedImage, System.IO.Path.GetExtension(FileName));

                }
            }
            catch (Exception)
            {
                outSize = new Size(finalwidth, finalheight);
                return null;
            }
        }

        static void resizedImage_DecodeFailed(object sender, ExceptionEventArgs e)
        {
            throw new Exception("Errore load image di drawmanager resizedImage_DecodeFailed");
        }

        static void bmp_DecodeFailed(object sender, ExceptionEventArgs e)
        {
            throw new Exception("Errore load image di drawmanager bmp_DecodeFailed");
        }

        public static BitmapImage CanvasToImage(Canvas visual)
        {
            // The laid-out size is used as the canvas size, and MaxSize 0x0 means "no limit".
            return CanvasToImage(visual, new Size(visual.RenderSize.Width, visual.RenderSize.Height), new Size(0, 0), 0, PageArea.Full, 300);
        }


        /// <summary>
        /// The laid-out size is used for the canvas with no size limit, as in the overload above,
        /// but the caller chooses the area.
        /// </summary>
        public static BitmapImage CanvasToImage(Canvas visual, PageArea Area)
        {
            return CanvasToImage(visual, new Size(visual.RenderSize.Width, visual.RenderSize.Height), new Size(0, 0), 0, Area, 300);
        }

        /// <summary>
        /// Renders at 300 DPI with no size limit. SizeCanvas supplies the layout size in place of
        /// the canvas's RenderSize.
        /// </summary>
        public static BitmapImage CanvasToImage(Canvas visual, Size SizeCanvas, PageArea Area)
        {
            return CanvasToImage(visual, SizeCanvas, new Size(0, 0), 0, Area, 300);
        }

        /// <summary>
        /// Same as the overload above, with the DPI chosen by the caller.
        /// </summary>
        public static BitmapImage CanvasToImage(Canvas visual, Size SizeCanvas, PageArea Area, int DPI)
        {
            return CanvasToImage(visual, SizeCanvas, new Size(0, 0), 0, Area, DPI);
        }

        /// <summary>
        /// Renders the canvas with a transparent background and returns it as a frozen, fully
        /// loaded BitmapImage decoded from PNG bytes, so the alpha channel is kept. When
        /// DecodePixel is above 0, the image is decoded at that width.
        /// </summary>
        public static BitmapImage CanvasToImagePNG(Canvas visual, Size SizeCanvas, Size MaxSize, int DecodePixel, PageArea area, int DPI, int offset = 0)
        {
            string MiaDBG = "CanvasToImage";
            try
            {
                System.Windows.Media.Imaging.BitmapImage biRet = null;
                MiaDBG = "RenderVisual";
                // Transparent is passed as true here, so the canvas background is forced to
                // transparent before rendering.
                var bitmapSource = RenderVisual(visual, SizeCanvas, MaxSize, DecodePixel, area, DPI, true, offset);
                if (bitmapSource.CanFreeze)
                {
                    bitmapSource.Freeze();
                }

                int width = bitmapSource.PixelWidth;
                int height = bitmapSource.PixelHeight;
                // The render is Pbgra32 with 4 bytes per pixel. Example: 800 pixels wide gives a
                // stride of 3200 bytes, and 800x600 needs 1,920,000 bytes.
                int stride = width * 4;
                byte[] bits = new byte[stride * height];
                bitmapSource.CopyPixels(bits, stride, 0);
                // The pixel count stays the same but the DPI metadata changes. Example: 800 pixels
                // stamped at 300 DPI describe about 2.67 inches, against 8.33 inches at the 96 DPI
                // of the render.
                BitmapSource myBitmapSource = BitmapSource.Create(width, height, DPI, DPI, bitmapSource.Format, null, bits, stride);
                if(myBitmapSource.CanFreeze)
                {
                    myBitmapSource.Freeze();
                }
                bitmapSource = null;
                bits = null;
                MiaDBG = "JPG Encoder";
                PngBitmapEncoder encoder = new PngBitmapEncoder() ;
                MiaDBG = "Using MemoryStream";
                using (MemoryStream stream = new MemoryStream())
                {
                    // A frozen frame is encoded, and the PNG bytes are taken out with ToArray
                    // before the stream is closed.
                    BitmapFrame frame = BitmapFrame.Create(myBitmapSource);
                    if(frame.CanFreeze)
                    {
                        frame.Freeze();
                    }
                    MiaDBG = "Frame.Add";
                    encoder.Frames.Add(frame);
                    MiaDBG = "Encoder.Save";
                    encoder.Save(stream);
                    byte[] final = stream.ToArray();
                    stream.Close();
                    MiaDBG = "New MemoryStream";
                    System.IO.MemoryStream mStream = new MemoryStream(final);
                    MiaDBG = "New BmpImage";
                    biRet = new BitmapImage();
                    biRet.BeginInit();
                    // Because of the OnLoad cache option set below, decoding finishes inside
                    // EndInit, which is why the stream can be closed right after.
                    biRet.StreamSource = mStream;
                    if (DecodePixel > 0)
                    {
                        // Only the width is set, so the height follows the aspect ratio: an
                        // 800x600 image with DecodePixel 200 loads as 200x150.
                        biRet.DecodePixelWidth = DecodePixel;
                    }
                    biRet.CacheOption = BitmapCacheOption.OnLoad;
                    biRet.EndInit();
                    if(biRet.CanFreeze)
                    {
                        // A frozen BitmapImage is read-only and can be handed to other threads.
                        biRet.Freeze();
                    }
                    mStream.Close();
                    mStream.Dispose();
                    frame = null;

                }
                myBitmapSource = null;
                MiaDBG = "Fine Blocco using";
                encoder = null;
                bitmapSource = null;
                // The shared render target is no longer needed after the pixels were copied, so it
                // is cleared and dropped, followed by forced collections.
                if (RenderTarget != null)
                {
                    MiaDBG = "renderTraget NotNull";
                    RenderTarget.Clear();
                    RenderTarget = null;
                }
                GC.Collect(10, GCCollectionMode.Forced);
                GC.WaitForPendingFinalizers();
                GC.Collect(10, GCCollectionMode.Forced);
                MiaDBG = "Returning";
                return biRet;

            }

            catch (Exception ex)
            {
                // The stage label and only the inner message text are kept.
                throw new Exception("Errore Canvas2Img. Dbg=" + MiaDBG + ". Mex=" + ex.Message);
            }

        }

        /// <summary>
        /// Opaque counterpart of CanvasToImagePNG: the canvas is rendered with a white fallback
        /// background and returned as a BitmapImage decoded from a JPEG at quality 100.
        /// </summary>
        public static BitmapImage CanvasToImage(Canvas visual, Size SizeCanvas, Size MaxSize, int DecodePixel, PageArea area, int DPI, int offset = 0)
        {
            string MiaDBG = "CanvasToImage";
            try
            {
                System.Windows.Media.Imaging.BitmapImage biRet = null;
                MiaDBG = "RenderVisual";
                // Transparent is false here, so empty or transparent backgrounds render white,
                // which matters because JPEG has no alpha channel.
                var bitmapSource = RenderVisual(visual, SizeCanvas, MaxSize, DecodePixel, area, DPI, false, offset);
                if (bitmapSource.CanFreeze)
                {
                    bitmapSource.Freeze();
                }

                int width = bitmapSource.PixelWidth;
                int height = bitmapSource.PixelHeight;
                int stride = width * 4;
                byte[] bits = new byte[stride * height];
                bitmapSource.CopyPixels(bits, stride, 0);
                BitmapSource myBitmapSource = BitmapSource.Create(width, height, DPI, DPI, bitmapSource.Format, null, bits, stride);
                if (myBitmapSource.CanFreeze)
                {
                    myBitmapSource.Freeze();
                }
                bitmapSource = null;
                bits = null;
                MiaDBG = "JPG Encoder";
                JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                MiaDBG = "Using MemoryStream";
                using (MemoryStream stream = new MemoryStream())
                {
                    BitmapFrame frame = BitmapFrame.Create(myBitmapSource);
                    if (frame.CanFreeze)
                    {
                        frame.Freeze();
                    }
                    encoder.QualityLevel = 100;
                    
                    MiaDBG = "Frame.Add";
                    encoder.Frames.Add(frame);
                    MiaDBG = "Encoder.Save";
                    encoder.Save(stream);
                    byte[] final = stream.ToArray();
                    stream.Close();
                    MiaDBG = "New MemoryStream";
                    System.IO.MemoryStream mStream = new MemoryStream(final);
                    MiaDBG = "New BmpImage";
                    biRet = new BitmapImage();
                    biRet.BeginInit();
                    biRet.StreamSource = mStream;
                    if (DecodePixel > 0)
                    {
                        biRet.DecodePixelWidth = DecodePixel;
                    }
                    biRet.CacheOption = BitmapCacheOption.OnLoad;
                    biRet.EndInit();
                    if (biRet.CanFreeze)
                    {
                        biRet.Freeze();
                    }
                    mStream.Close();
                    mStream.Dispose();
                    frame = null;

                }
                myBitmapSource = null;
                MiaDBG = "Fine Blocco using";
                encoder = null;
                bitmapSource = null;
                if (RenderTarget != null)
                {
                    MiaDBG = "renderTraget NotNull";
                    RenderTarget.Clear();
                    RenderTarget = null;
                }
                GC.Collect(10, GCCollectionMode.Forced);
                GC.WaitForPendingFinalizers();
                GC.Collect(10, GCCollectionMode.Forced);
                MiaDBG = "Returning";
                return biRet;

            }

            catch (Exception ex)
            {
                throw new Exception("Errore Canvas2Img. Dbg=" + MiaDBG + ". Mex=" + ex.Message);
            }
        }

        /// <summary>
        /// Writes a JPEG at 300 DPI with the default quality, no rotation and an opaque background.
        /// </summary>
        public static void CanvasToImageFile(string FileName, Canvas visual)
        {
            // As with CanvasToImage, the laid-out size is used as the canvas size with no size limit.
            CanvasToImageFile(FileName, visual, new Size(visual.RenderSize.Width, visual.RenderSize.Height), new Size(0, 0), 0, PageArea.Full, 300, 0, false, false);
        }

        /// <summary>
        /// Same defaults as above, with the area chosen by the caller.
        /// </summary>
        public static void CanvasToImageFile(string FileName, Canvas visual, PageArea Area)
        {
            CanvasToImageFile(FileName, visual, new Size(visual.RenderSize.Width, visual.RenderSize.Height), new Size(0, 0), 0, Area, 300, 0, false, false);
        }

        /// <summary>
        /// Same defaults, with SizeCanvas in place of the laid-out size.
        /// </summary>
        public static void CanvasToImageFile(string FileName, Canvas visual, Size SizeCanvas, PageArea Area)
        {
            CanvasToImageFile(FileName, visual, SizeCanvas, new Size(0, 0), 0, Area, 300, 0, false, false);
        }

        /// <summary>
        /// Same as above, with the DPI stamped on the file chosen by the caller.
        /// </summary>
        public static void CanvasToImageFile(string FileName, Canvas visual, Size SizeCanvas, PageArea Area, int DPI)
        {
            CanvasToImageFile(FileName, visual, SizeCanvas, new Size(0, 0), 0, Area, DPI, 0, false, false);
        }

        /// <summary>
        /// Looks up a GDI+ image encoder whose MIME type matches exactly, case included. Returns
        /// null when none matches.
        /// </summary>
        private static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            int j;
            ImageCodecInfo[] encoders;
            encoders = ImageCodecInfo.GetImageEncoders();
            for (j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            return null;
        }



        /// <summary>
        /// Renders the canvas and writes it to FileName, which is created or overwritten. Opaque
        /// output is written as JPEG and transparent output as PNG. The pixels are stamped with
        /// DPI, so the file carries that resolution while its pixel size comes from MaxSize.
        /// </summary>
        public static void CanvasToImageFile(string FileName, Canvas visual, Size SizeCanvas, Size MaxSize, int DecodePixel, PageArea area, int DPI = 300, int JpegQuality = 0, bool RuotaSave = false, bool Transparent = false)
        {
            try
            {
                var bitmapSource = RenderVisual(visual, SizeCanvas, MaxSize, DecodePixel, area, DPI, Transparent);

                if (bitmapSource.CanFreeze)
                {
                    bitmapSource.Freeze();
                }



                int width = bitmapSource.PixelWidth;
                int height = bitmapSource.PixelHeight;
                int stride = width * 4;
                byte[] bits = new byte[stride * height];                
                bitmapSource.CopyPixels(bits, stride, 0);

                bitmapSource = null;

                // The pixels are rebuilt as a Pbgra32 bitmap at the requested DPI, so only the
                // metadata differs from the render.
                var myBitmapSource = BitmapSource.Create(width, height, DPI, DPI, PixelFormats.Pbgra32, null, bits, stride);
                bits = null;
                if(myBitmapSource.CanFreeze)
                {
                    myBitmapSource.Freeze();
                }


                if (!Transparent)
                {
                    var encoder = new JpegBitmapEncoder();
                    using (var stream = new FileStream(FileName, FileMode.Create, FileAccess.Write, FileShare.Delete))
                    {
                        // A quality of 0 means "not given" and becomes 100. Other values reach the
                        // encoder unchanged, and the JPEG encoder accepts only 1 to 100.
                        if (JpegQuality == 0) JpegQuality = 100;
                        encoder.QualityLevel = JpegQuality;
                        BitmapFrame frame = BitmapFrame.Create(myBitmapSource);

                        if (frame.CanFreeze)
                        {
                            frame.Freeze();
                        }

                        // RuotaSave rotates the encoded JPEG by 90 degrees. The PNG branch below
                        // does not apply any rotation.
                        if (RuotaSave)
                        {
                            encoder.Rotation = System.Windows.Media.Imaging.Rotation.Rotate90;
                        }
                        else
                            encoder.Rotation = System.Windows.Media.Imaging.Rotation.Rotate0;
                        encoder.Frames.Add(frame);
                        encoder.Save(stream);
                        stream.Close();
                        stream.Dispose();
                        frame = null;
                        encoder = null;
                    }
                }
                else
                {
                    // Transparent output is written as PNG so the alpha channel survives.
                    PngBitmapEncoder encoder = new PngBitmapEncoder();
                    using (var stream = new FileStream(FileName, FileMode.Create, FileAccess.Write, FileShare.Delete))
                    {
                        BitmapFrame frame = BitmapFrame.Create(myBitmapSource);
                        if (frame.CanFreeze)
                        {
                            frame.Freeze();
                        }
                        encoder.Frames.Add(frame);
                        encoder.Save(stream);
                        stream.Close();
                        stream.Dispose();
                        frame = null;
                        encoder = null;
                    }
                }
                    
                
                myBitmapSource = null;
                GC.Collect(10, GCCollectionMode.Forced);
                GC.WaitForPendingFinalizers();
                GC.Collect(10, GCCollectionMode.Forced);
                bitmapSource = null;
                // After the file is written, the shared render target is cleared and dropped,
                // followed by forced collections.
                if (RenderTarget != null)
                {
                    RenderTarget.Clear();
                    RenderTarget = null;
                    GC.Collect(10, GCCollectionMode.Forced);
                    GC.WaitForPendingFinalizers();
                    GC.Collect(10, GCCollectionMode.Forced);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the render as PNG bytes, whatever the value of Transparent, which only decides
        /// the background used when rendering. The bytes are stamped with the requested DPI.
        /// </summary>
        public static byte[] CanvasToImagePNG(string FileName, Canvas visual, Size SizeCanvas, Size MaxSize, int DecodePixel, PageArea area, int DPI, int JpegQuality, bool RuotaSave = false, bool Transparent = false)
        {
            byte[] final;
            try
            {
                var bitmapSource = RenderVisual(visual, SizeCanvas, MaxSize, DecodePixel, area, DPI, Transparent);

                if (bitmapSource.CanFreeze)
                {
                    bitmapSource.Freeze();
                }


                int width = bitmapSource.PixelWidth;
                int height = bitmapSource.PixelHeight;
                int stride = width * 4;
                byte[] bits = new byte[stride * height];
                bitmapSource.CopyPixels(bits, stride, 0);
                bitmapSource = null;
                // As in CanvasToImageFile, the pixels are rebuilt with the requested DPI before
                // encoding.
                var myBitmapSource = BitmapSource.Create(width, height, DPI, DPI, PixelFormats.Pbgra32, null, bits, stride);
                bits = null;
                if (myBitmapSource.CanFreeze)
                {
                    myBitmapSource.Freeze();
                }

                PngBitmapEncoder encoder = new PngBitmapEncoder();
                using (var stream = new MemoryStream())
                {
                    BitmapFrame frame = BitmapFrame.Create(myBitmapSource);
                    if (frame.CanFreeze)
                    {
                        frame.Freeze();
                    }
                    encoder.Frames.Add(frame);
                    encoder.Save(stream);
                    // ToArray returns the whole buffer regardless of position, so the Seek does
                    // not change the bytes returned.
                    stream.Seek(0, SeekOrigin.Begin);
                    final = stream.ToArray();
                    stream.Close();
                    stream.Dispose();
                    frame = null;
                    encoder = null;

                    myBitmapSource = null;
                    GC.Collect(10, GCCollectionMode.Forced);
                    GC.WaitForPendingFinalizers();
                    GC.Collect(10, GCCollectionMode.Forced);
                    bitmapSource = null;
                    // The shared render target is released inside the using block, after the bytes
                    // have been taken.
                    if (RenderTarget != null)
                    {
                        RenderTarget.Clear();
                        RenderTarget = null;
                        GC.Collect(10, GCCollectionMode.Forced);
                        GC.WaitForPendingFinalizers();
                        GC.Collect(10, GCCollectionMode.Forced);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return final;
        }

        /// <summary>
        /// In-memory form of CanvasToImageFile: returns JPEG bytes, with the same quality default
        /// and optional rotation, for opaque output, or PNG bytes for transparent output. It
        /// returns null only if no branch assigns final.
        /// </summary>
        public static byte[] CanvasToImageBite(Canvas visual, Size SizeCanvas, Size MaxSize, int DecodePixel, PageArea area, int DPI, int JpegQuality, bool RuotaSave = false, bool Transparent = false)
        {
            byte[] final = null;
            try
            {
                var bitmapSource = RenderVisual(visual, SizeCanvas, MaxSize, DecodePixel, area, DPI, Transparent);

                if (bitmapSource.CanFreeze)
                {
                    bitmapSource.Freeze();
                }
                int width = bitmapSource.PixelWidth;
                int height = bitmapSource.PixelHeight;
                int stride = width * 4;
                byte[] bits = new byte[stride * height];
                bitmapSource.CopyPixels(bits, stride, 0);
                bitmapSource = null;
                var myBitmapSource = BitmapSource.Create(width, height, DPI, DPI, PixelFormats.Pbgra32, null, bits, stride);
                bits = null;

                if (myBitmapSource.CanFreeze)
                {
                    myBitmapSource.Freeze();
                }
                if (!Transparent)
                {
                    var encoder = new JpegBitmapEncoder();
                    using (var stream = new MemoryStream())
                    {
                        // A quality of 0 becomes 100, as in the file version.
                        if (JpegQuality == 0) JpegQuality = 100;
                        encoder.QualityLevel = JpegQuality;
                        var frame = BitmapFrame.Create(myBitmapSource);
                        if (frame.CanFreeze)
                        {
                            frame.Freeze();
                        }
                        if (RuotaSave)
                        {
                            encoder.Rotation = System.Windows.Media.Imaging.Rotation.Rotate90;
                        }
                        else
                            encoder.Rotation = System.Windows.Media.Imaging.Rotation.Rotate0;
                        encoder.Frames.Add(frame);
                        encoder.Save(stream);
                        final = stream.ToArray();
                        stream.Close();
                        stream.Dispose();
                        frame = null;
                        encoder = null;
                   }
                }
                else
                {
                    PngBitmapEncoder encoder = new PngBitmapEncoder();
                    using (var stream = new MemoryStream())
                    {
                        BitmapFrame frame = BitmapFrame.Create(myBitmapSource);
                        if (frame.CanFreeze)
                        {
                            frame.Freeze();
                        }
                        encoder.Frames.Add(frame);
                        encoder.Save(stream);
                        final = stream.ToArray();
                        stream.Close();
                        stream.Dispose();
                        frame = null;
                        encoder = null;
                    }
                }
                myBitmapSource = null;
                GC.Collect(10, GCCollectionMode.Forced);
                GC.WaitForPendingFinalizers();
                GC.Collect(10, GCCollectionMode.Forced);
                bitmapSource = null;
                // The shared render target is released after encoding, as in the other methods.
                if (RenderTarget != null)
                {
                    RenderTarget.Clear();
                    RenderTarget = null;
                    GC.Collect(10, GCCollectionMode.Forced);
                    GC.WaitForPendingFinalizers();
                    GC.Collect(10, GCCollectionMode.Forced);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return final;            
        }

 


        /// <summary>
        /// Overwrites the source with a JPEG rotated 90 degrees clockwise, whatever its format was.
        /// The file is read into memory first, so it is not held open while saving.
        /// </summary>
        public static void RotateAndSaveImage (string PathSource)
        {
            using (MemoryStream ms = new MemoryStream(File.ReadAllBytes(PathSource)))
            using (System.Drawing.Image img = System.Drawing.Image.FromStream(ms))
            {
                ImageFormat fmt = System.Drawing.Imaging.ImageFormat.Jpeg;
                img.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                // Saving always uses the JPEG format, even when the path has a different
                // extension.
                img.Save(PathSource, fmt);
            }
        }




        

        /// <summary>
        /// Writes a PNG without passing the bytes through Security.CryptImage.
        /// </summary>
        public static void CanvasToImageFile(string FileName, Canvas visual, Size SizeCanvas, Size MaxSize, int DecodePixel, PageArea area, int DPI, bool Transparent)
        {
            CanvasToImageFile(FileName, visual, SizeCanvas, MaxSize, DecodePixel, area, DPI, Transparent, false);
        }



        /// <summary>
        /// Writes the render as PNG. Unlike the overload that takes JpegQuality, the crop is
        /// encoded directly, without copying its pixels into a new bitmap stamped with DPI, so the
        /// file keeps the 96 DPI of the render target.
        /// </summary>
        public static void CanvasToImageFile(string FileName, Canvas visual, Size SizeCanvas, Size MaxSize, int DecodePixel, PageArea area, int DPI, bool Transparent, bool crypt)
        {
            BitmapImage biRet = new BitmapImage();
            try
            {
                var bitmapSource = RenderVisual(visual, SizeCanvas, MaxSize, DecodePixel, area, DPI, Transparent);
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                if (!crypt)
                {
                    using (var stream = new FileStream(FileName, FileMode.Create, FileAccess.Write, FileShare.Delete))
                    {
                        encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
                        encoder.Save(stream);
                        stream.Close();
                        stream.Dispose();
                    }
                // Once the PNG is written, the shared render target is cleared and dropped.
                encoder = null; if (RenderTarget != null)
                {
                    RenderTarget.Clear();
                    RenderTarget = null;
                    GC.Collect(10, GCCollectionMode.Forced);
                    GC.WaitForPendingFinalizers();
                    GC.Collect(10, GCCollectionMode.Forced);
                }
                    bitmapSource = null;
                }
                else
                {
                    // The PNG is first encoded into memory so its complete bytes can be handed to
                    // Security.CryptImage.
                    encoder = new PngBitmapEncoder();
                    using (FileStream stream = new FileStream(FileName, FileMode.Create, FileAccess.Write, FileShare.Delete))
                    {
                        using (MemoryStream stream2 = new MemoryStream())
                        {
                            encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
                            encoder.Save(stream2);
                            // The file receives the bytes returned by Security.CryptImage in place
                            // of the PNG bytes themselves.
                            byte[] bytes = Security.CryptImage(stream2.ToArray());

                            stream2.Close();
                            
                            stream.Write(bytes, 0, bytes.Length);
                            stream.Close();
                            stream.Dispose();

                            stream2.Dispose();
                        }
                    }
                    encoder = null;
                    // The shared render target is released in the same way after the file is
                    // written.
                    if (RenderTarget != null)
                    {
                        RenderTarget.Clear();
                        RenderTarget = null;
                        GC.Collect(10, GCCollectionMode.Forced);
                        GC.WaitForPendingFinalizers();
                        GC.Collect(10, GCCollectionMode.Forced);
                    }
                    bitmapSource = null;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
