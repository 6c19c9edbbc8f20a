/*
 * Handles image and layout operations for a canvas element: it writes a cropped or rescaled
 * high-resolution copy of the source image to disk, bakes a rotation into a cached file, animates
 * element rotation, changes stacking order among sibling elements and fits content into given
 * bounds. ResizeImage and RotateAndSaveImage both finish by pointing the element at the file they
 * wrote, so later reloads read the processed copy instead of the original. The stacking methods
 * compare Panel z-indexes of the ZentazoElement children of Manager.CVSParent and give the same
 * new value to linked elements whose NomeLink starts with "M.". On their normal path the rotation,
 * stacking and delete methods set Manager.Modified and reset Manager.LastIDFinalize to -100.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Media;
using System.Windows.Threading;
using CommonData;
using System.Xml.Serialization;

namespace GarbeRel
{
    /// <summary>
    /// Logica di interazione per ZentazoElement.xaml
    /// </summary>
    public partial class ZentazoElement : UserControl
    {
        /// <summary>
        /// Renders the needed region of FileName into a new bitmap, saves it as a new file and sets
        /// PathSource to that file. The output size comes from the content size multiplied by a
        /// factor, adjusted by the crop, the lock type and the file's own size. The returned value
        /// is IntPtr.Zero; the useful result is the written file and the updated PathSource.
        /// </summary>
        private IntPtr ResizeImage(string FileName, int width, int height, bool strech)
        {
            IntPtr ImgOut = IntPtr.Zero;
            // This factor is applied to every display-space measure. With strech false, content
            // 200 units wide becomes a 625-pixel-wide output (200 × 3.125). With strech true,
            // sizes stay 1:1.
            double moltiplica = 3.125;
            if (strech)
                moltiplica = 1;

            int hNew = 0;
            int wNew = 0;
            // Drops back to factor 1 when either scaled dimension would pass 20000. For example,
            // WidthContent 7000 × 3.125 = 21875, so the bitmap stays at 7000 instead.
            if (WidthContent * moltiplica > 20000 || HeightContent * moltiplica > 20000)
            {
                moltiplica = 1;
            }

            double WidthContentX = WidthContent * moltiplica;
            double HeightContentX = HeightContent * moltiplica;

            double WidthPxShowX = WidthPxShow * moltiplica;
            double HeightPxShowX = HeightPxShow * moltiplica;

            double WidthPxSReaX = WidthPxSReali * moltiplica;
            double HeightPxSReaX = HeightPxSReali * moltiplica;

            double XPxShowX = XPxShow * moltiplica;
            double YPxShowX = YPxShow * moltiplica;

            // The incoming width and height are replaced by the scaled content size. They act as
            // the fallback output size further down.
            width = (int)WidthContentX;
            height = (int)HeightContentX;

            // The real pixel size of the file is not multiplied by the factor, because it
            // addresses pixels in the source image rather than on screen.
            double WidthPxRealix = WidthPxReali * 1;
            double HeightPxRealiX = HeightPxReali * 1;

            // The stream stays open while the Image is in use, because GDI+ may still read from
            // the stream after loading.
            using (FileStream albo = new FileStream(FileName, FileMode.Open, FileAccess.Read))
            {
                using (System.Drawing.Image img = System.Drawing.Image.FromStream(albo))
                {
                    double RatioPXX = 1;
                    double RatioPXY = 1;

                    // rectCrop holds fractional crop edges. X and Y are the left and top, while
                    // Width and Height act as the right and bottom edges (see the source rectangle
                    // built for the crop below). A NaN or infinite value resets that axis to the
                    // full span 0..1.
                    if (double.IsNaN(rectCrop.X) || double.IsInfinity(rectCrop.X))
                    {
                        rectCrop.X = 0;
                        rectCrop.Width = 1;
                    }
                    if (double.IsNaN(rectCrop.Y) || double.IsInfinity(rectCrop.Y))
                    {
                        rectCrop.Y = 0;
                        rectCrop.Height = 1;
                    }
                    if (double.IsNaN(rectCrop.Width) || double.IsInfinity(rectCrop.Width))
                    {
                        rectCrop.X = 0;
                        rectCrop.Width = 1;
                    }
                    if (double.IsNaN(rectCrop.Height) || double.IsInfinity(rectCrop.Height))
                    {
                        rectCrop.Y = 0;
                        rectCrop.Height = 1;
                    }
                    // Any crop other than the identity (0,0,1,1) sets the output to the scaled
                    // content size. The cropped region is then stretched into that size when
                    // drawing.
                    if (rectCrop.X != 0 || rectCrop.Width != 1 || rectCrop.Y != 0 || rectCrop.Height != 1)
                    {
                        wNew = (int)(WidthContentX);
                        hNew = (int)(HeightContentX);
                    }
                    else
                        if (LockLayout == LockType.Inner)
                    {
                        // Operator precedence makes this read as "width is NaN and height is not".
                        // Only then is the missing real-show width rebuilt from the height and
                        // ratio. The next check fills a missing show height in the same way.
                        if (double.IsNaN(WidthPxSReaX) && double.IsNaN(HeightPxSReaX) == false)
                            WidthPxSReaX = HeightPxSReaX * ratio;
                        if (double.IsNaN(HeightPxShowX) && double.IsNaN(WidthPxShowX) == false)
                            HeightPxShowX = WidthPxShowX / ratio;
                        // RatioPX is source pixels per real-show pixel. For example, WidthPxReali
                        // 3000 with WidthPxSReali 1000 at factor 1 gives 3. A zero denominator
                        // gives infinity, which is reset to 1.
                        RatioPXX = WidthPxRealix / WidthPxSReaX;
                        RatioPXY = HeightPxRealiX / HeightPxSReaX;
                        if (double.IsInfinity(RatioPXX))
                            RatioPXX = 1;
                        if (double.IsInfinity(RatioPXY))
                            RatioPXY = 1;

                        // Worked example at factor 1: content 400 wide, shown 800 wide, real-show
                        // 1000, RatioPXX 3. That gives wNew = 400 × (1000/800) × 3 = 1500 source
                        // pixels.
                        wNew = (int)(WidthContentX * (WidthPxSReaX / WidthPxShowX) * RatioPXX);
                        hNew = (int)(HeightContentX * (HeightPxSReaX / HeightPxShowX) * RatioPXY);
                    }
                    // A zero size falls back to the scaled content size. This happens on the
                    // non-Inner path with no crop, and also when truncation yields 0.
                    if (hNew == 0 || wNew == 0)
                    {
                        wNew = width;
                        hNew = height;

                        if (LockLayout != LockType.Inner)
                        {
                            // For layouts not locked Inner, the file's real dimensions are read,
                            // with IdClipArt passed along, to limit the output.
                            Size SizeImage = FolderBrowser.ImageHelper.GetDimensions(FileName, IdClipArt);

                            // Border mode never upsamples past the file. For example, a 625-pixel
                            // request on a 500-pixel-wide file becomes 500.
                            if (strech == false)//bordo
                            {
                                if (wNew > SizeImage.Width)
                                    wNew = (int)SizeImage.Width;
                                if (hNew > SizeImage.Height)
                                    hNew = (int)SizeImage.Height;
                            }
                            else
                            {
                                if (Math.Abs((wNew / (float)hNew) -
                                    (float)(SizeImage.Width / SizeImage.Height)) <= 0.05)
                                {
                                    wNew = (int)WidthContentX;
                                    hNew = (int)HeightContentX;
                                }
                            }
                        }
                    }

                    // In every branch below, DrawImage stretches a source rectangle (recOut) into
                    // the whole bitmap (recIn). So recIn is the destination and recOut is the
                    // region read from the file.
                    using (System.Drawing.Bitmap nBitmap = new System.Drawing.Bitmap(wNew, hNew))
                    {
                        using (System.Drawing.Graphics nGraphics = System.Drawing.Graphics.FromImage(nBitmap))
                        {
                            // High-quality compositing and bicubic interpolation are set before
                            // drawing, since the source region is generally scaled by a non-unit
                            // factor into the bitmap.
                            nGraphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                            nGraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                            nGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                            if (LockLayout == LockType.Inner)
                            {
                                System.Drawing.Rectangle recIn = new System.Drawing.Rectangle(
                                    0,
                                    0,
                                    nBitmap.Width,
                                    nBitmap.Height);

                                // Inner: the source region is the visible window, offset by
                                // XPxShow and YPxShow and sized like the content. It is mapped
                                // into file pixels with the same factors used for wNew and hNew,
                                // so the bitmap holds the visible part at roughly source
                                // resolution.
                                System.Drawing.Rectangle recOut = new System.Drawing.Rectangle(
                                    (int)((XPxShowX) * (WidthPxSReaX / WidthPxShowX) * RatioPXX),
                                    (int)((YPxShowX) * (HeightPxSReaX / HeightPxShowX) * RatioPXY),
                                    (int)((WidthContentX) * (WidthPxSReaX / WidthPxShowX) * RatioPXX),
                                    (int)((HeightContentX) * (HeightPxSReaX / HeightPxShowX) * RatioPXY));
                                System.Drawing.GraphicsUnit Unit = System.Drawing.GraphicsUnit.Pixel;
                                nGraphics.DrawImage(img, recIn, recOut, Unit);
                            }
                            else
                            {
                                if (rectCrop.X != 0 || rectCrop.Width != 1 || rectCrop.Y != 0 || rectCrop.Height != 1)
                                {
                                    System.Drawing.Rectangle recIn = new System.Drawing.Rectangle(
                                        0,
                                        0,
                                        nBitmap.Width,
                                        nBitmap.Height);

                                    // Crop: the source rectangle comes from the fractional edges.
                                    // For example, rectCrop (0.1, 0.2, 0.6, 0.9) on a 3000×2000
                                    // file gives x 300, y 400, width 1800 − 300 = 1500 and height
                                    // 1800 − 400 = 1400.
                                    System.Drawing.Rectangle recOut = new System.Drawing.Rectangle(
                                        (int)(rectCrop.X * WidthPxRealix),
                                        (int)(rectCrop.Y * HeightPxRealiX),
                                        (int)(rectCrop.Width * WidthPxRealix) - (int)(rectCrop.X * WidthPxRealix),
                                        (int)(rectCrop.Height * HeightPxRealiX) - (int)(rectCrop.Y * HeightPxRealiX));
                                    System.Drawing.GraphicsUnit Unit = System.Drawing.GraphicsUnit.Pixel;
                                    nGraphics.DrawImage(img, recIn, recOut, Unit);
                                }
                                else
                                {
                                    System.Drawing.Rectangle recIn = new System.Drawing.Rectangle(
                                        0,
                                        0,
                                        nBitmap.Width,
                                        nBitmap.Height);

                                    // No crop and not Inner: the whole file, at its real pixel
                                    // size, is scaled into the bitmap.
                                    System.Drawing.Rectangle recOut = new System.Drawing.Rectangle(
                                        0,
                                        0,
                                        (int)WidthPxRealix,
                                        (int)HeightPxRealiX);
                                    System.Drawing.GraphicsUnit Unit = System.Drawing.GraphicsUnit.Pixel;
                                    nGraphics.DrawImage(img, recIn, recOut, Unit);
                                }

                            }

                            nGraphics.Dispose();
                        }

                        img.Dispose();

                        // Null is normalised to "" so the equality checks below work. An existing
                        // PathRotated is reused. Otherwise it becomes a HighResolution subfolder
                        // of the active order folder when that folder exists, and otherwise a
                        // fixed fallback folder. The choice is stored on ElementManager, so later
                        // calls reuse it.
                        if (string.IsNullOrEmpty(ElementManager.PathRotated))
                            ElementManager.PathRotated = "";
                        if (ElementManager.PathRotated == "")
                        {//ricavo percorso temporaneo
                            if (string.IsNullOrEmpty(ElementManager.PathActiveOrdine))
                                ElementManager.PathActiveOrdine = "";
                            if (ElementManager.PathActiveOrdine != "" &&
                                Directory.Exists(ElementManager.PathActiveOrdine))
                                ElementManager.PathRotated = System.IO.Path.Combine(ElementManager.PathActiveOrdine, "HighResolution");
                        }
                        if (ElementManager.PathRotated == "")
                            ElementManager.PathRotated = "C:\\temp\\HighResolution";

                        if (!Directory.Exists(ElementManager.PathRotated))
                            Directory.CreateDirectory(ElementManager.PathRotated);
                        // The new name adds hour, minute, second and millisecond to the source
                        // name, with no separators. For example, 14:07:25.030 gives name_1472530.
                        // The extension is lower-cased.
                        string FileNameNew = System.IO.Path.Combine(ElementManager.PathRotated,
                            System.IO.Path.GetFileNameWithoutExtension(PathSource) +
                            "_" + DateTime.Now.Hour +
                            DateTime.Now.Minute +
                            DateTime.Now.Second +
                            DateTime.Now.Millisecond +
                            System.IO.Path.GetExtension(PathSource).ToLower());

                        // The format follows the source extension. PNG stays PNG. GIF is made
                        // transparent and written as PNG while keeping the .gif name. TIF and TIFF
                        // become TIFF. Anything else is written as JPEG.
                        System.Drawing.Imaging.ImageFormat format = System.Drawing.Imaging.ImageFormat.Jpeg;
                        if (System.IO.Path.GetExtension(PathSource).ToLower() == ".png")
                            format = System.Drawing.Imaging.ImageFormat.Png;
                        if (System.IO.Path.GetExtension(PathSource).ToLower() == ".gif")
                        {
                            nBitmap.MakeTransparent();
                            format = System.Drawing.Imaging.ImageFormat.Png;
                        }
                        if (System.IO.Path.GetExtension(PathSource).ToLower() == ".tif")
                            format = System.Drawing.Imaging.ImageFormat.Tiff;
                        if (System.IO.Path.GetExtension(PathSource).ToLower() == ".tiff")
                            format = System.Drawing.Imaging.ImageFormat.Tiff;


                        // PathSource is switched before saving, so from here on the element refers
                        // to the processed copy.
                        PathSource = FileNameNew;
                        if (format == System.Drawing.Imaging.ImageFormat.Jpeg)
                        {
                            // JPEG is saved with an explicit quality parameter of 100. The codec
                            // is found by matching the JPEG format GUID among the codecs returned
                            // by GetImageDecoders.
                            System.Drawing.Imaging.ImageCodecInfo jpgInfo = null;
                            System.Drawing.Imaging.ImageCodecInfo[] codecs = System.Drawing.Imaging.ImageCodecInfo.GetImageDecoders();
                            foreach (System.Drawing.Imaging.ImageCodecInfo codec in codecs)
                            {
                                if (codec.FormatID == System.Drawing.Imaging.ImageFormat.Jpeg.Guid)
                                {
                                    jpgInfo = codec;
                                    break;
                                }
                            }
                            System.Drawing.Imaging.Encoder myEncoder =
                                    System.Drawing.Imaging.Encoder.Quality;
                            var myEncoderParameters = new System.Drawing.Imaging.EncoderParameters(1);
                            var myEncoderParameter = new System.Drawing.Imaging.EncoderParameter(myEncoder, 100L);
                            myEncoderParameters.Param[0] = myEncoderParameter;
                            nBitmap.Save(PathSource, jpgInfo, myEncoderParameters);

                        }
                        else
                            nBitmap.Save(PathSource, format);

                        nBitmap.Dispose();
                    }
                }
            }

            return ImgOut;
        }

        /// <summary>
        /// Passes the selection from GetTextSelection to Manager each time the text selection
        /// changes.
        /// </summary>
        private void ElementoTesto_SelectionChanged(object sender, RoutedEventArgs e)
        {
            Manager.InvokeSelectionChanged(GetTextSelection());
        }

        /// <summary>
        /// Public key handler; it hands every key event to Manager unchanged.
        /// </summary>
        public void KeyDown(object sender, KeyEventArgs e)
        {
            Manager.RichiamaKeyDown(sender, e);
        }
        /// <summary>
        /// Escape in the text element makes the selector visible again.
        /// </summary>
        private void ElementoTesto_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                ShowSelector(Visibility.Visible);
        }

        /// <summary>
        /// Binds grid to the first child when Content is a Grid whose first child is also a Grid.
        /// Any other shape returns early and leaves grid as it was.
        /// </summary>
        public void InitElementServer()
        {
            if (Content == null) return;
            if(Content is Grid ==false) return;
            if (((Grid)Content).Children.Count == 0) return;
            if (((Grid)Content).Children[0] is Grid == false) return;
            grid = (Grid)((Grid)Content).Children[0];
        }
        /// <summary>
        /// Same binding as the parameterless overload, then loads the image through ImpostaSource
        /// with the given DPI, dimension check, version and server flag. It does nothing when the
        /// content shape does not match.
        /// </summary>
        public void InitElementServer(int DPI,bool CheckDimension,int version,bool forcedServer = false)
        {
            if (Content == null) return;
            if (Content is Grid == false) return;
            if (((Grid)Content).Children.Count == 0) return;
            if (((Grid)Content).Children[0] is Grid == false) return;
            grid = (Grid)((Grid)Content).Children[0];
            ImpostaSource(DPI,CheckDimension,version,forcedServer,false);
        }


        /// <summary>
        /// Each wheel notch scales every selected element by 5% of its size. Position moves by half
        /// the change, so the element grows or shrinks around its centre. For example, a 200×100
        /// grid becomes 210×105 and moves by (−5, −2.5).
        /// </summary>
        private void brdUp_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (lockLayout == LockType.Inner) return;
            if (TypeElement == ZentazoElementType.TextPathTitle) return;
            // The event is marked handled only after the Inner and TextPathTitle checks, so for
            // those elements it keeps routing.
            e.Handled = true;
            SetFristElement();
            // SetFristElement runs before the lock check, and AttivaDirty runs before any size
            // changes.
            if (LockElement) return;
            Manager.AttivaDirty();
            foreach (ZentazoElement el in Manager.SelectedElement)
            {

                double WidthX = (el.grid.Width * 5) / 100;
                double HeightX = (el.grid.Height * 5) / 100;
                if (e.Delta > 0)
                {
                    el.grid.Width = el.grid.Width + WidthX;
                    el.grid.Height = el.grid.Height + HeightX;
                    el.Position = new Point(
                        el.Position.X - WidthX / 2,
                        el.Position.Y - HeightX / 2);
                }
                else
                {
                    // When shrinking, return leaves the whole method at the first element that
                    // would reach its minimum. Selected elements after it are left unchanged.
                    if (el.grid.Width - WidthX <= el.grid.MinWidth) return;
                    if (el.grid.Height - WidthX <= el.grid.MinHeight) return;
                    el.grid.Width = el.grid.Width - WidthX;
                    el.grid.Height = el.grid.Height - HeightX;
                    el.Position = new Point(
                        el.Position.X + WidthX / 2,
                        el.Position.Y + HeightX / 2);
                }
                ShowInfo(true);

            }
        }

        /// <summary>
        /// The setter wraps the angle once into 0..359 and maps right angles to rotation. For
        /// example, −90 becomes 270, which maps to Rotate270. Other values, or values more than one
        /// turn outside the range such as −450, leave rotation unchanged.
        /// </summary>
        public int FotoAngolo
        {
            get { return fotoAngolo; }
            set
            {
                fotoAngolo = value;
                if (fotoAngolo < 0)
                    fotoAngolo += 360;
                if (fotoAngolo >= 360)
                    fotoAngolo -= 360;
                switch (fotoAngolo)
                {
                    case 0:
                        rotation = Rotation.Rotate0;
                        break;
                    case 90:
                        rotation = Rotation.Rotate90;
                        break;
                    case 180:
                        rotation = Rotation.Rotate180;
                        break;
                    case 270:
                        rotation = Rotation.Rotate270;
                        break;
                }
            }
        }
        private string RotateAndSaveImage(int RotAngolo)
        {
            string FilenameNew = PathSource;
            try
            {
                // Only the parent folder name is checked. If it is a number, as the angle folders
                // are, that number is added to the requested angle, so a file cached under 90 and
                // rotated by 90 more lands in the 180 folder. A non-numeric name adds 0.
                string[] pathParts = new FileInfo(FilenameNew).FullName.Split('\\');
                int ss = RotAngolo;
                if (pathParts.Length > 2)
                {
                    for (int i = pathParts.Length - 2; i < pathParts.Length - 1; i++)
                    {
                        int x = 0;
                        int.TryParse(pathParts[i], out x);
                        ss += x;
                    }
                }
                // The angle is wrapped only once. For example, 270 + 180 = 450 becomes 90.
                if (ss >= 360)
                    ss = ss - 360;

                FilenameNew = System.IO.Path.Combine(ElementManager.PathActiveOrdine, "Service");
                if (!Directory.Exists(FilenameNew))
                    Directory.CreateDirectory(FilenameNew);
                FilenameNew = System.IO.Path.Combine(FilenameNew, "FotoRuotate");
                if (!Directory.Exists(FilenameNew))
                    Directory.CreateDirectory(FilenameNew);
                FilenameNew = System.IO.Path.Combine(FilenameNew, ss.ToString());
                if (!Directory.Exists(FilenameNew))
                    Directory.CreateDirectory(FilenameNew);
                FilenameNew = System.IO.Path.Combine(FilenameNew, pathParts[pathParts.Length - 1]);

                if (!File.Exists(FilenameNew))
                {
                    // The image is turned by RotAngolo alone, because PathSource may already be an
                    // earlier rotated copy. Angles other than 90, 180 and 270 save an unrotated
                    // copy.
                    using (System.Drawing.Image img = System.Drawing.Image.FromFile(PathSource))
                    {
                        System.Drawing.Imaging.ImageFormat format = System.Drawing.Imaging.ImageFormat.Jpeg;
                        if (System.IO.Path.GetExtension(FilenameNew).ToLower() == ".png")
                            format = System.Drawing.Imaging.ImageFormat.Png;
                        if (System.IO.Path.GetExtension(FilenameNew).ToLower() == ".gif")
                            format = System.Drawing.Imaging.ImageFormat.Gif;
                        if (System.IO.Path.GetExtension(FilenameNew).ToLower() == ".tif")
                            format = System.Drawing.Imaging.ImageFormat.Tiff;
                        if (System.IO.Path.GetExtension(FilenameNew).ToLower() == ".tiff")
                            format = System.Drawing.Imaging.ImageFormat.Tiff;
                        switch (RotAngolo)
                        {
                            case 180:
                                img.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);
                                break;
                            case 270:
                                img.RotateFlip(System.Drawing.RotateFlipType.Rotate270FlipNone);
                                break;
                            case 90:
                                img.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                break;
                        }
                        img.Save(FilenameNew, format);
                    }
                }
                // After baking, the angle state is reset so the turn is not applied again on
                // display. Manager then receives the old and new paths.
                Angolo = 0;
                FotoAngolo = 0;
                rotation = Rotation.Rotate0;
                Manager.RichiamaRotateFotoAdd(PathSource, FilenameNew);
            }
            catch
            {
                // On any exception a message is shown. The method then returns whatever
                // FilenameNew held at that point, which may be the original path or a partly built
                // one.
                MessageBox.Show("Errore nella creazione della foto ruotata.\n Se il problema persiste eliminare la foto dalla composizione e ruotarla con un software esterno");

            }
            return FilenameNew;
        }

        /// <summary>
        /// For an Inner-locked photo, the rotation is baked into a new file. The crop resets to
        /// full, the shown path is cleared and the source becomes the rotated copy, then the image
        /// is reloaded and re-synced with its placeholder. Elements not locked Inner get a
        /// 0.2-second animated rotation of the whole selection.
        /// </summary>
        public void RuotaElement(double Angolo)
        {
            if (LockElement) return;
            if (TypeElement == ZentazoElementType.TextPathTitle) return;
            if (lockLayout == LockType.Inner)
            {
                if (TypeElement == ZentazoElementType.Foto)
                {
                    FotoAngolo += (int)Angolo;
                    if (Angolo >= 360)
                    {
                        FotoAngolo -= 360;
                    }
                    rectCrop = new Rect(0, 0, 1, 1);
                    PathShow = "";
                    PathSource = RotateAndSaveImage((int)Angolo);
                    ImpostaSource(false);
                    CopyFromSegnaPosto(GetSegnaposto(), false, "");
                }
            }
            else RuotaElement(Angolo, .2);
        }

        /// <summary>
        /// Unloaded selected elements get Angolo set directly as an absolute angle. Loaded ones
        /// animate Angle, with Angolo treated as relative to their current angle.
        /// </summary>
        public void RuotaElement(double Angolo, double time)
        {
            SetFristElement();
            if (LockElement) return;
            foreach (ZentazoElement e in Manager.SelectedElement)
            {
                if (e.IsLoaded == false)
                    e.Angle = Angolo;
                else
                {   //ruotaElemento
                    double nA = Angolo;
                    // 360 means "reset to 0" rather than a full spin. Any other value is relative;
                    // for example, current 30 plus 90 animates to 120.
                    if (nA == 360)
                        nA = 0;
                    else
                        nA = e.Angle + nA;
                    // Spine text only accepts absolute orientations: 0 or 360 gives −90, and 180
                    // gives 90. Any other angle skips that element.
                    if (e.TypeElement == ZentazoElementType.TextPathDorso)
                    {
                        if (Angolo == 0 || Angolo == 180 || Angolo == 360)
                        {
                            if (Angolo == 0 || Angolo == 360) //-90
                                nA = -90;
                            if (Angolo == 180)//90
                                nA = 90;
                        }
                        else continue;
                    }

                    // AccelerationRatio 0.5 spends the first half of the duration speeding up. The
                    // animation drives the Angle property by path on the element that begins it.
                    Storyboard storyboard = new Storyboard();
                    DoubleAnimation da = new DoubleAnimation();
                    da.Duration = TimeSpan.FromSeconds(time);
                    da.From = e.Angle;
                    da.AccelerationRatio = .5;
                    da.To = nA;
                    Storyboard.SetTargetProperty(da, new PropertyPath("Angle"));
                    storyboard.Children.Add(da);
                    e.BeginStoryboard(storyboard);
                }
            }
            Manager.Modified = true;
            Manager.LastIDFinalize = -100;
        }

        /// <summary>
        /// Single-element version of the method above, without SetFristElement. An unloaded element
        /// gets the angle as an absolute value, and then Manager is not marked modified.
        /// </summary>
        public void RuotaElementSingolo(double Angolo, double time)
        {
            if (LockElement) return;
            if (this.IsLoaded == false)
            {
                Angle = Angolo;
                return;
            }
            else
            {   //ruotaElemento
                double nA = Angolo;
                if (nA == 360)
                    nA = 0;
                else
                    nA = Angle + nA;
                // Spine text uses the same fixed orientations as in the selection version. Any
                // other angle returns without animating.
                if (TypeElement == ZentazoElementType.TextPathDorso)
                {
                    if (Angolo == 0 || Angolo == 180 || Angolo == 360)
                    {
                        if (Angolo == 0 || Angolo == 360) //-90
                            nA = -90;
                        if (Angolo == 180)//90
                            nA = 90;
                    }
                    else return;
                }

                Storyboard storyboard = new Storyboard();
                DoubleAnimation da = new DoubleAnimation();
                da.Duration = TimeSpan.FromSeconds(time);
                da.From = Angle;
                da.AccelerationRatio = .5;
                da.To = nA;
                Angolo = (int)nA;
                Storyboard.SetTargetProperty(da, new PropertyPath("Angle"));
                storyboard.Children.Add(da);
                this.BeginStoryboard(storyboard);
            }
            Manager.Modified = true;
            Manager.LastIDFinalize = -100;
        }

        /// <summary>
        /// Raises this element just above the highest overlapping element whose z-index is above
        /// its own but below 1073741822. For example, own 5 with overlaps at 7 and 12 gives 13.
        /// With nothing overlapping above it, it still moves up by one.
        /// </summary>
        public void OrdinaAvanti()
        {
            // Overlap is tested on rectangles built from Position and the bound grid's size,
            // converted through Utility.SizeSafe.
            Rect rect1 = new Rect(Position, Utility.SizeSafe(grid.Width, grid.Height));
            int zInd = Panel.GetZIndex(this);
            int maxZindFotoActionSfondo = 1073741822;
            foreach (var element in Manager.CVSParent.Children)
            {
                if (element is ZentazoElement && element != this)
                {
                    Rect rect2 = new Rect(((ZentazoElement)element).Position, Utility.SizeSafe(((ZentazoElement)element).grid.Width, ((ZentazoElement)element).grid.Height));
                    if (Rect.Intersect(rect1, rect2) != Rect.Empty &&
                        Panel.GetZIndex((ZentazoElement)element) > zInd &&
                        Panel.GetZIndex((ZentazoElement)element) < maxZindFotoActionSfondo)
                    {
                        zInd = Panel.GetZIndex((ZentazoElement)element);
                    }
                }
            }
            Panel.SetZIndex(this, zInd + 1);
            // Elements linked through a NomeLink starting with "M." receive the same z-index, so
            // the group moves together.
            if (NomeLink != "" && NomeLink.StartsWith("M."))
            {
                foreach (ZentazoElement ele in Manager.GetElementiLinked(NomeLink))
                {
                    Panel.SetZIndex(ele, zInd + 1);
                }
            }
            Manager.Modified = true;
            Manager.LastIDFinalize = -100;
        }
        /// <summary>
        /// Opacity is read and written on the image's parent Grid, so it affects everything inside
        /// that grid.
        /// </summary>
        public double Trasparenza
        {
            get
            {
                return ((Grid)ElementoImage.Parent).Opacity;
            }
            set
            {
                ((Grid)ElementoImage.Parent).Opacity = value;
            }
        }
        public bool IsFotoActionSfondo { get; set; }
        public bool IsFotoFaceOff { get; set; }
        public bool IsFotoCopertinaPro { get; set; }
        public bool IsLogoPro { get; set; }
        /// <summary>
        /// Lowers this element to one below the lowest overlapping element beneath it, skipping
        /// IsFotoActionSfondo elements. For example, own 8 with overlaps at 6 and 3 gives 2. With
        /// nothing below, the z-index stays unchanged.
        /// </summary>
        public void OrdinaIndietro()
        {
            Rect rect1 = new Rect(Position, Utility.SizeSafe(grid.Width, grid.Height));
            int zInd = Panel.GetZIndex(this);
            bool AssegnaZind = false;
            foreach (var element in Manager.CVSParent.Children)
            {
                if (element is ZentazoElement && element != this && ((ZentazoElement)element).IsFotoActionSfondo == false)
                {
                    Rect rect2 = new Rect(((ZentazoElement)element).Position, Utility.SizeSafe(((ZentazoElement)element).grid.Width, ((ZentazoElement)element).grid.Height));
                    if (Rect.Intersect(rect1, rect2) != Rect.Empty)
                    {
                        int zpass = Panel.GetZIndex((ZentazoElement)element);

                        if (Panel.GetZIndex((ZentazoElement)element) < zInd)
                        {
                            zInd = zpass;
                            AssegnaZind = true;
                        }
                    }
                }
            }
            if (AssegnaZind)
            {
                Panel.SetZIndex(this, zInd - 1);
                if (NomeLink != "" && NomeLink.StartsWith("M."))
                {
                    foreach (ZentazoElement ele in Manager.GetElementiLinked(NomeLink))
                    {
                        Panel.SetZIndex(ele, zInd - 1);
                    }
                }
            }
            Manager.Modified = true;
            Manager.LastIDFinalize = -100;
        }
        /// <summary>
        /// Moves this element to one above the highest element below the 1073741822 ceiling,
        /// without any overlap test. Starting from 0, or 100 when placeholders are included, the
        /// result is at least 1, or 101.
        /// </summary>
        public void OrdinaAvantiTutto(bool anchesegnaposto)
        {
            int zInd = 0;
            if (anchesegnaposto)
                zInd = 100;
            int maxZindFotoActionSfondo = 1073741822;
            foreach (var element in Manager.CVSParent.Children)
            {
                if (element is ZentazoElement && element != this)
                {
                    if (Panel.GetZIndex((ZentazoElement)element) > zInd &&
                        Panel.GetZIndex((ZentazoElement)element) < maxZindFotoActionSfondo)
                        zInd = Panel.GetZIndex((ZentazoElement)element);
                }
                // ZentazoSegnaPosto children are counted only when anchesegnaposto is true.
                if (anchesegnaposto)
                {
                    if (element is ZentazoSegnaPosto && element != this)
                    {
                        if (Panel.GetZIndex((ZentazoSegnaPosto)element) > zInd &&
                                    Panel.GetZIndex((ZentazoSegnaPosto)element) < maxZindFotoActionSfondo)
                            zInd = Panel.GetZIndex((ZentazoSegnaPosto)element);
                    }
                }
            }
            if (anchesegnaposto && zInd < 0)
                zInd = 10;
            if (zInd > maxZindFotoActionSfondo)
                zInd = maxZindFotoActionSfondo - 100;
            Panel.SetZIndex(this, zInd + 1);
            if (NomeLink != "" && NomeLink.StartsWith("M."))
            {
                foreach (ZentazoElement ele in Manager.GetElementiLinked(NomeLink))
                {
                    Panel.SetZIndex(ele, zInd + 1);
                }
            }
            Manager.Modified = true;
            Manager.LastIDFinalize = -100;
        }
        public void OrdinaAvantiTutto()
        {
            OrdinaAvantiTutto(false);
        }
        /// <summary>
        /// Moves this element below the lowest non-background element. Starting at 20000 means only
        /// z-indexes under 20000 are counted. If none is found the z-index is unchanged, and the
        /// result can be negative; for example, lowest 0 gives −1.
        /// </summary>
        public void OrdinaIndietroTutto()
        {
            int zInd = 20000;
            bool AssegnaZind = false;
            foreach (var element in Manager.CVSParent.Children)
            {
                if (element is ZentazoElement && element != this && ((ZentazoElement)element).IsFotoActionSfondo == false)
                {
                    if (Panel.GetZIndex((ZentazoElement)element) < zInd)
                    {
                        zInd = Panel.GetZIndex((ZentazoElement)element);
                        AssegnaZind = true;
                    }
                }
            }
            if (AssegnaZind)
            {
                Panel.SetZIndex(this, zInd - 1);
                if (NomeLink != "" && NomeLink.StartsWith("M."))
                {
                    foreach (ZentazoElement ele in Manager.GetElementiLinked(NomeLink))
                    {
                        Panel.SetZIndex(ele, zInd - 1);
                    }
                }
            }
            Manager.Modified = true;
            Manager.LastIDFinalize = -100;
        }

        /// <summary>
        /// Deletion applies to the whole selection through Manager. SetFristElement runs before the
        /// lock check, as in the rotation methods.
        /// </summary>
        public void EliminaElement()
        {
            SetFristElement();
            if (LockElement) return;
            Manager.EliminaElementi();
            Manager.Modified = true;
            Manager.LastIDFinalize = -100;
        }
        /// <summary>
        /// Outer lock: the real pixel size is scaled uniformly to fit inside the given bounds. Any
        /// other lock: the shown image is sized to cover the box, which becomes the content size.
        /// </summary>
        public void ArrangeSize(double? maxWidth, double? maxHeight)
        {
            Size sizeElem = Utility.SizeSafe(WidthPxReali, HeightPxReali);
            if (LockLayout == LockType.Outer)
            {//il layout si aggancia al file e lo lascia fisso
                if (maxWidth == null && maxHeight == null) return;
                if (sizeElem.Height == 0 || sizeElem.Width == 0) return;
                double? ratioX = null;
                double? ratioY = null;
                if (maxWidth != null)
                    ratioX = (double)maxWidth / (double)sizeElem.Width;
                if (maxHeight != null)
                    ratioY = (double)maxHeight / (double)sizeElem.Height;

                // Takes the smaller ratio, and a missing bound uses the other's ratio. For
                // example, 3000×2000 into 600×600 gives ratios 0.2 and 0.3, so the result is
                // 600×400.
                double ratio = (double)((ratioX != null) ? ratioX : ratioY);
                ratio = Math.Min(ratio, (double)((ratioY != null) ? ratioY : ratioX));
                Size sizenew = Utility.SizeSafe(sizeElem.Width * ratio, sizeElem.Height * ratio);
                WidthContent = sizenew.Width;
                HeightContent = sizenew.Height;
            }
            else
            {//il layout prende le dimensioni minime
                //viene prelevato il ratio del file e modificate le px in visualizzazione
                ratio = WidthPxReali / HeightPxReali;
                WidthPxShow = (double)maxWidth;
                HeightPxShow = WidthPxShow / ratio;
                // Cover fit example: real 3000×2000 (ratio 1.5) into 600×600 first gives 600×400.
                // The height is short, so it becomes 900×600.
                if (HeightPxShow < ((double)maxHeight))
                {
                    HeightPxShow = (double)maxHeight;
                    WidthPxShow = HeightPxShow * ratio;
                }
                HeightContent = (double)maxHeight;
                WidthContent = (double)maxWidth;
                ElementoImage.Stretch = Stretch.Uniform;
                Image ss = GetImgSwap();
                if (ss != null)
                {
                    ss.RenderTransformOrigin = new Point(.5, .5);
                    // The swap image is turned 90 degrees when the show width equals the content
                    // width, which is when the image overflows vertically.
                    if (WidthPxShow == WidthContent)
                        ss.RenderTransform = new RotateTransform(90);
                    else
                        ss.RenderTransform = new RotateTransform(0);
                    // The swap image is hidden when the box is no wider than three times its
                    // width, no taller than its height, or when a shape is set.
                    if (WidthContent <= ss.Width * 3 || HeightContent <= ss.Height || Forma != "")
                        ss.Visibility = Visibility.Collapsed;
                }
                if (TextDecoretor != null && Bloccato)
                    TextDecoretor.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Encodes a BitmapSource into a byte array with the encoder chosen from preferredFormat,
        /// which includes the leading dot. Any other ImageSource returns null.
        /// </summary>
        internal byte[] GetEncodedImageData(ImageSource image, string preferredFormat)
        {
            byte[] result = null;
            BitmapEncoder encoder = null;
            switch (preferredFormat.ToLower())
            {
                case ".jpg":
                case ".jpeg":
                    encoder = new JpegBitmapEncoder();
                    break;
                case ".bmp":
                    encoder = new BmpBitmapEncoder();
                    break;
                case ".png":
                    encoder = new PngBitmapEncoder();
                    break;
                case ".tif":
                case ".tiff":
                    encoder = new TiffBitmapEncoder();
                    break;
                case ".gif":
                    encoder = new GifBitmapEncoder();
                    break;
                case ".wmp":
                    encoder = new WmpBitmapEncoder();
                    break;
            }
            if (image is BitmapSource)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    encoder.Frames.Add(BitmapFrame.Create(image as BitmapSource));
                    encoder.Save(ms);
                    // The stream is rewound so the reader copies the encoded bytes from the start.
                    ms.Seek(0, SeekOrigin.Begin);
                    result = new byte[ms.Length];
                    using (BinaryReader binaryReader = new BinaryReader(ms))
                    {
                        binaryReader.Read(result, 0, (int)ms.Length);
                        binaryReader.Close();
                        binaryReader.Dispose();
                    }
                    ms.Close();
                    ms.Dispose();
                }
            }
            return result;
        }

        /// <summary>
        /// XmlIgnore keeps the lock out of XML serialization, so a deserialized element starts
        /// unlocked.
        /// </summary>
        [XmlIgnore]
        public bool LockElement { get; set; }

        /// <summary>
        /// Cropping is refused with a message for multi-photo elements and for clipart (IdClipArt
        /// &gt; 0). Inner-locked elements pass a null aspect to RitagliaElemento. Others pass the
        /// content aspect; for example, 400×300 gives about 1.333.
        /// </summary>
        public void EffettuaRitaglio()
        {
            if (IsMultiFoto)
            {
                MessageBox.Show("Ritaglia non disponibile per effetto multifoto");
                return;
            }
            if (IdClipArt > 0)
            {
                MessageBox.Show("Ritaglia non disponibile per clipart");
                return;
            }
            if (lockLayout == LockType.Inner)
                Manager.RitagliaElemento(this, null);
            else
                Manager.RitagliaElemento(this, WidthContent / HeightContent);
        }

        public void DrawShowImage()
        {
            DrawShowImage(false);
        }

        /// <summary>
        /// The ratio is rounded to two decimals; for example, 1024×768 gives 1.33. A zero height
        /// yields infinity, and 0/0 yields NaN, under double division.
        /// </summary>
        public double GetRatio(bool content = false)
        {
            if (!content)
                return Math.Round(WidthPxReali / HeightPxReali, 2);
            return Math.Round(WidthContent / HeightContent, 2);
        }
    }
}
