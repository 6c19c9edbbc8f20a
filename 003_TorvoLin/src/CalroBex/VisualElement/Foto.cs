/*
 * WPF elements for a page layout canvas. ElementoImage is an Image that records the pixel size of
 * its source file and compares it with the pixel count a given print resolution needs at its
 * on-screen size. WordBox is a RichTextBox that fits its document to page margins and removes text
 * that runs past the page rectangle. RectToImage draws a dashed placeholder and TxtImage draws a
 * label centred over it; both accept dropped string data. A drop creates a photo element through
 * ObjectManager, fits and centres it in the placeholder, and copies the placeholder's rotation and
 * flips onto it. Each RectToImage is paired with a TxtImage whose Name equals its NomeElemento,
 * and shared state moves through ObjectManager.SelectedElement and ObjectManager.Container.
 */
using CommonData;
using ImageUtility;
using PyXmlTranslator;
using System;
using System.ComponentModel;
using System.Windows.Media.Effects;
using System.IO.Compression;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Xml.Linq;
using System.IO;

using Dr = System.Drawing;
using Dp = System.Windows.Point;
using Point = System.Windows.Point;
using DrImg = System.Drawing.Imaging;

using System.Drawing;
using System.Drawing.Drawing2D;

namespace CalroBex.VisualElement
{
    /// <summary>
    /// Image control whose Width and Height are WPF device-independent units at 96 per inch. Those
    /// units are turned into centimetres and then into the pixel counts needed at two resolutions,
    /// one for the photo and one for the page.
    /// </summary>
    public class ElementoImage : System.Windows.Controls.Image, ElementoBase
    {
        #region ElementaParameters

        public bool isSelect { get; set; }
        public bool isModified { get; set; }
        public bool isEdit { get; set; }
        public bool isBorder { get; set; }

        #endregion ElementaParameters

        #region pageparamiters

        /// <summary>
        /// Holds PhysicalDimension.Width of the source file, which System.Drawing reports in pixels
        /// for bitmap formats. Zero means the file has not been read yet, and the quality checks
        /// use that to decide whether to read it.
        /// </summary>
        public float WidthPxReali { get; set; }

        public float HeightPxReali { get; set; }

        /// <summary>
        /// Converts WPF units to centimetres: divide by 96 units per inch, then multiply by 2.54 cm
        /// per inch. Example: Width 378 gives 378 / 96 * 2.54 = 10.00125 cm.
        /// </summary>
        public System.Drawing.SizeF DimCM
        {
            get
            {
                float W = (float)this.Width * 2.54f / 96;
                float H = (float)this.Height * 2.54f / 96;
                return new System.Drawing.SizeF(W, H);
            }
        }

        /// <summary>
        /// Both values are dots per inch. A value of zero is replaced the first time the matching
        /// MegaPixel property is read: QualityFoto becomes 100 and QualityPage becomes 300.
        /// </summary>
        public double QualityFoto { get; set; }
        public double QualityPage { get; set; }

        /// <summary>
        /// Returns a raw pixel count, not millions: (width in inches × dpi) × (height in inches ×
        /// dpi). Example: 10 × 15 cm at 100 dpi gives 393.7 × 590.6, about 232,500 pixels. Reading
        /// this property can also write QualityFoto.
        /// </summary>
        public double MegaPixelFoto
        {
            get
            {
                if (QualityFoto == 0)
                {
                    QualityFoto = 100;
                }
                return this.DimCM.Width * QualityFoto / 2.54 * this.DimCM.Height * QualityFoto / 2.54;
            }
        }

        public double MegaPixelPage
        {
            get
            {
                if (QualityPage == 0)
                {
                    QualityPage = 300;
                }
                return this.DimCM.Width * QualityPage / 2.54 * this.DimCM.Height * QualityPage / 2.54;
            }
        }

        /// <summary>
        /// True when the file has fewer pixels than MegaPixelFoto requires. If the pixel size is
        /// still zero and a Source is set, the size is read from FileName first, so FileName must
        /// point to a readable file. Both FromStream flags are false, so GDI+ skips embedded colour
        /// management and image-data validation.
        /// </summary>
        public bool VerificaQuality
        {
            get
            {
                if (this.WidthPxReali == 0 && this.Source != null)
                {
                    using (System.IO.FileStream fs = new FileStream(FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                    using (System.Drawing.Image Image2 = System.Drawing.Image.FromStream(fs, false, false))
                    {
                        this.WidthPxReali = Image2.PhysicalDimension.Width;
                        this.HeightPxReali = Image2.PhysicalDimension.Height;
                    }
                }
                double PxReali = this.WidthPxReali * this.HeightPxReali;
                return this.MegaPixelFoto > PxReali;
            }
        }

        /// <summary>
        /// Compares the other way from VerificaQuality: true when the file has more pixels than
        /// MegaPixelPage requires, which is 300 dpi by default. Example: a 10 × 15 cm box at 300
        /// dpi needs about 2.09 million pixels, so a 4000 × 3000 file returns true.
        /// </summary>
        public bool VerificaQualityPage
        {
            get
            {
                if (this.WidthPxReali == 0 && this.Source != null)
                {
                    using (System.IO.FileStream fs = new FileStream(FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                    using (System.Drawing.Image Image2 = System.Drawing.Image.FromStream(fs, false, false))
                    {
                        this.WidthPxReali = Image2.PhysicalDimension.Width;
                        this.HeightPxReali = Image2.PhysicalDimension.Height;
                    }
                }
                double PxReali = this.WidthPxReali * this.HeightPxReali;
                return this.MegaPixelPage < PxReali;
            }
        }

        public int IdElement { get; set; }

        public string NomeElemento { get; set; }

        public bool RenderLayout { get; set; }

        #endregion pageparamiters

        #region metodi

        public override string ToString()
        {
            return base.ToString() + ", ElementoBase";
        }

        #endregion metodi

        /// <summary>
        /// Leaves FileName and the pixel sizes empty. The quality checks will then read the file
        /// later, but only once both Source and FileName are set.
        /// </summary>
        public ElementoImage()
        {
            this.KeyDown += ElementoImage_KeyDown;
            this.PreviewMouseWheel += ElementoImage_PreviewMouseWheel;
            this.ToolTip = new toolTipElement();
            this.ToolTipOpening += ElementoImage_ToolTipOpening;
        }
        public string FileName { get; set; } //aggiunto per verificare qualità anche a posterio[ri

        /// <summary>
        /// Reads the file's pixel size and sets the control width to the rounded
        /// ObjectManager.FotoSize.Width. The height is derived from the file's aspect ratio, so
        /// Stretch.Fill keeps the proportions. Example: a 4000 × 3000 file with a FotoSize width of
        /// 400 gives a ratio of 1.333 and a height of 300. This overload does not set Source.
        /// </summary>
        public ElementoImage(string path, int MaxWidth, int h)
        {
            this.FileName = path;
            using (System.IO.FileStream fs = new FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            using (System.Drawing.Image Image2 = System.Drawing.Image.FromStream(fs, false, false))
            {
                this.WidthPxReali = Image2.PhysicalDimension.Width;
                this.HeightPxReali = Image2.PhysicalDimension.Height;
                float ratio = this.WidthPxReali / this.HeightPxReali;
                this.Stretch = System.Windows.Media.Stretch.Fill;
                this.Width = Math.Round(ObjectManager.FotoSize.Width);
                this.Height = Math.Round(ObjectManager.FotoSize.Width) / ratio;
            }

            this.KeyDown += ElementoImage_KeyDown;
            this.PreviewMouseWheel += ElementoImage_PreviewMouseWheel;
            this.ToolTip = new toolTipElement();
            this.ToolTipOpening += ElementoImage_ToolTipOpening;
        }
        /// <summary>
        /// Sizes the control the same way as the previous constructor. When thumbnails is true,
        /// Source stays null, so the quality checks rely on the pixel size already read here.
        /// </summary>
        public ElementoImage(string path, int MaxWidth, int h, bool thumbnails)
        {
            this.FileName = path;
            using (System.IO.FileStream fs = new FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            using (System.Drawing.Image Image2 = System.Drawing.Image.FromStream(fs, false, false))
            {
                this.WidthPxReali = Image2.PhysicalDimension.Width;
                this.HeightPxReali = Image2.PhysicalDimension.Height;
                float ratio = this.WidthPxReali / this.HeightPxReali;
                this.Stretch = System.Windows.Media.Stretch.Fill;
                this.Width = Math.Round(ObjectManager.FotoSize.Width);
                this.Height = Math.Round(ObjectManager.FotoSize.Width) / ratio;
            }
            if (!thumbnails)
            {
                BitmapImage bi3 = new BitmapImage();

                bi3.BeginInit();
                // With OnLoad the whole file is decoded during EndInit and the stream is released,
                // so the file is not kept open. IgnoreColorProfile skips the embedded colour
                // profile.
                bi3.CacheOption = BitmapCacheOption.OnLoad;
                bi3.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                bi3.UriSource = new Uri(path);
                bi3.EndInit();
                Source = bi3;
            }

            this.KeyDown += ElementoImage_KeyDown;
            this.PreviewMouseWheel += ElementoImage_PreviewMouseWheel;
            this.ToolTip = new toolTipElement();
            this.ToolTipOpening += ElementoImage_ToolTipOpening;
        }

        /// <summary>
        /// Each wheel notch grows or shrinks both sides by 5 percent of their current value, so the
        /// steps are not symmetric: 100 goes to 105, and then down to 99.75. A Delta of zero takes
        /// the shrink branch. Marking the event handled stops it from scrolling any parent.
        /// </summary>
        private void ElementoImage_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (e.Delta > 0)
            {
                this.Width = this.Width + this.Width * 5 / 100;
                this.Height = this.Height + this.Height * 5 / 100;
            }
            else
            {
                this.Width = this.Width - this.Width * 5 / 100;
                this.Height = this.Height - this.Height * 5 / 100;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Fills the tooltip with the last '/' segment of the Source string, the rounded canvas
        /// position, the actual size and the rotation angle. The angle is read from the first child
        /// of RenderTransform, so RenderTransform must be a TransformGroup starting with a
        /// RotateTransform or the casts throw.
        /// </summary>
        private void ElementoImage_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            ((toolTipElement)ToolTip).FileName = this.Source.ToString().Split('/')[this.Source.ToString().Split('/').Length - 1];
            ((toolTipElement)ToolTip).XY = new Dp(Math.Round(Canvas.GetLeft(this), 2), Math.Round(Canvas.GetTop(this), 2));
            ((toolTipElement)ToolTip).LH = Utility.SizeSafe(Math.Round(this.ActualWidth, 2), Math.Round(this.ActualHeight, 2));
            ((toolTipElement)ToolTip).Gradi = ((RotateTransform)((TransformGroup)this.RenderTransform).Children[0]).Angle.ToString();
        }

        private void ElementoImage_KeyDown(object sender, KeyEventArgs e)
        {
        }
    }
    /// <summary>
    /// Rich text box used as a page-sized text frame. Its layout follows PageMargin, and it deletes
    /// any text that no longer fits inside the page rectangle.
    /// </summary>
    public class WordBox : RichTextBox, ElementoBase
    {
        #region ElementaParameters

        public bool isSelect { get; set; }
        public bool isModified { get; set; }
        public bool isEdit { get; set; }
        public bool isBorder { get; set; }

        #endregion ElementaParameters

        #region pageparamiters

        public Thickness PageMargin { get; set; }
        public double XFactor { get; set; } //moltiplicatore tra corrente e originale di X
        public double YFactor { get; set; } //moltiplicatore tra corrente e originale di Y

        /// <summary>
        /// Reshapes the box for printing. Zero factors become 1 so that the margin offsets are not
        /// cancelled out. The border is removed, and the margins are subtracted from both width and
        /// height. Each call subtracts them again, so the size shrinks on every call. Example:
        /// width 800 with left and right margins of 50 gives 800 − 100 + 9 = 709, where Math.Round
        /// of the constant yields 9.
        /// </summary>
        public void TransformForPrint(System.Windows.Size sz)
        {
            if (this.XFactor == 0)
            {
                this.XFactor = 1;
            }

            if (this.YFactor == 0)
            {
                this.YFactor = 1;
            }

            this.BorderThickness = new Thickness(0);
            double Px = Canvas.GetLeft(this);
            // A box whose left edge is at or past the middle of the page is pinned to the middle.
            // Example: page width 800 and left 420 rounds to 420 ≥ 400, so Px becomes 400.
            if (Math.Round(Px) >= Math.Round(sz.Width / 2))
            {
                Px = sz.Width / 2;
            }

            double W = this.Width;
            // The new left is the scaled left margin plus the possibly clamped position. The top,
            // set at the end, ignores the old top and uses only the scaled top margin.
            Canvas.SetLeft(this,this.PageMargin.Left * XFactor + Px);
            W -= (this.PageMargin.Right + this.PageMargin.Left);
            W += Math.Round(9.448818897637794);
            this.Width = W;
            this.Document.PageWidth = W;
            double H = this.Height - PageMargin.Top - PageMargin.Bottom;
            this.Height = H;
            this.Document.PageHeight = H;
            Canvas.SetTop(this, this.PageMargin.Top * YFactor);
        }

        #endregion pageparamiters

        /// <summary>
        /// Rebuilt on every text change to cover the whole document.
        /// </summary>
        private TextRange txtRange;

        public WordBox()
        {
            this.Background = new SolidColorBrush(Colors.Transparent);
            this.TextChanged += ElementoTesto_TextChanged;
            this.PreviewMouseLeftButtonDown += WordBox_PreviewMouseLeftButtonDown;
            this.GotFocus += WordBox_GotFocus;
            this.LostFocus += WordBox_LostFocus;
        }

        /// <summary>
        /// Marking LostFocus handled stops the routed event from bubbling to ancestor elements.
        /// </summary>
        private void WordBox_LostFocus(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
        }

        private void WordBox_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// A click inside the text clears the canvas selection kept in ObjectManager.
        /// </summary>
        private void WordBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ObjectManager.SelectedElement = null;
        }

        /// <summary>
        /// Trims overflow. The page rectangle is the area inside PagePadding. The point at the
        /// rectangle's bottom-right, shifted by the first character's vertical offset, is mapped to
        /// a text position, and everything from there to the end is tested. If the end of that
        /// range falls outside the rectangle, the range is cleared. Clearing it raises TextChanged
        /// again, which re-checks the shortened text. Any exception is swallowed and leaves the
        /// text as it is.
        /// </summary>
        private void ElementoTesto_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.Document.PagePadding = this.PageMargin;
            txtRange = new TextRange(((RichTextBox)sender).Document.ContentStart, ((RichTextBox)sender).Document.ContentEnd);

            txtRange.End.GetCharacterRect(LogicalDirection.Forward);
            double boxBottom = txtRange.End.GetCharacterRect(LogicalDirection.Forward).BottomRight.Y;
            Point charStartPosition = txtRange.Start.GetCharacterRect(LogicalDirection.Forward).TopLeft;

            // get page rectange in pixel
            Rect pageRect = new Rect(this.Document.PagePadding.Left, this.Document.PagePadding.Top, this.Document.PageWidth - (this.Document.PagePadding.Left + this.Document.PagePadding.Right), this.Document.PageHeight - (this.Document.PagePadding.Bottom + this.Document.PagePadding.Top));

            // When no layout is available, GetCharacterRect returns Rect.Empty, whose coordinates
            // are infinite. The padding corner is used instead.
            if (Double.IsInfinity(charStartPosition.X))
            {
                charStartPosition.X = this.Document.PagePadding.Left;
            }
            if (Double.IsInfinity(charStartPosition.Y))
            {
                charStartPosition.Y = this.Document.PagePadding.Top;
            }

            Point anotherPoint = pageRect.BottomRight;
            // Example: page top 20, page bottom 500 and a first character at Y 20 give 500. If the
            // content is scrolled so that the first character is at Y −100, the point moves up to
            // 380.
            anotherPoint.Y = charStartPosition.Y + anotherPoint.Y - pageRect.Top;

            TextRange stringrangle = null;
            try
            {
                // A null position means nothing could be resolved at that point, so no text is
                // removed.
                if (this.GetPositionFromPoint(anotherPoint, true) == null)
                {
                    return;
                }
                else
                {
                    var lastposition = this.GetPositionFromPoint(anotherPoint, true);

                    stringrangle = new TextRange(lastposition, this.Document.ContentEnd);
                    Point nextframepara = stringrangle.End.GetCharacterRect(LogicalDirection.Forward).BottomLeft;

                    // Only the text after the resolved position is cleared, and only when its end
                    // lies outside the page rectangle.
                    if (pageRect.Contains(nextframepara) == false)
                    {
                        stringrangle.Text = "";
                    }
                }
            }
            catch (Exception)
            { }
        }

        private object valoreBackground { get; set; }
    }

    /// <summary>
    /// Rounded label shown centred over a RectToImage placeholder. It is paired with that
    /// placeholder because its generated Name matches the placeholder's NomeElemento.
    /// </summary>
    public class TxtImage : Border
    {
        /// <summary>
        /// The TextBlock sits inside a Viewbox, so the text scales to fill the label's size.
        /// </summary>
        public Viewbox view = new Viewbox();
        public TextBlock txt = new TextBlock();
        public int IdElement { get; set; }
        /// <summary>
        /// A copy of the parent's canvas rectangle taken at construction. It is not updated if the
        /// parent later moves or resizes.
        /// </summary>
        public Rect RctParent { get; set; }

        public double Rotate { get; set; }
        public double FlipX { get; set; }
        public double FlipY { get; set; }
        /// <summary>
        /// Does not call init, so this instance has no visuals and an empty RctParent.
        /// </summary>
        public TxtImage()
        {
            this.PreviewDrop += TxtImage_PreviewDrop;
            this.IsHitTestVisible = false;
        }

        /// <summary>
        /// Copies geometry, rotation, flips and id from the parent. Init generates a new Name, but
        /// this constructor does not store it in the parent's NomeElemento, so the caller must do
        /// that for the Name lookups to match.
        /// </summary>
        public TxtImage(RectToImage Parent)
        {
            this.RctParent = new Rect(Canvas.GetLeft(Parent), Canvas.GetTop(Parent), Parent.Width, Parent.Height);
            this.Rotate = Parent.Rotate;
            this.FlipX = Parent.FlipX;
            this.FlipY = Parent.FlipY;
            this.IdElement = Parent.IdElement;
            init();
        }

        public void init()
        {
            this.IsHitTestVisible = false;
            this.CornerRadius = new CornerRadius(4);
            this.Background = new SolidColorBrush(Colors.Silver);
            this.BorderBrush = new SolidColorBrush(Colors.Gray);
            this.BorderThickness = new Thickness(2);

            // The rotation line is added only for a non-zero angle. The whole text is then
            // upper-cased.
            this.txt.Text = "Trascina qui" + Environment.NewLine + "un' immagine";
            if (this.Rotate != 0)
            {
                this.txt.Text += Environment.NewLine + "Rotazione di " + this.Rotate.ToString() + "°";
            }
            this.txt.Text = this.txt.Text.ToUpper();
            this.txt.Effect = new DropShadowEffect();
            this.txt.TextAlignment = TextAlignment.Center;
            ((DropShadowEffect)txt.Effect).BlurRadius = 4;
            ((DropShadowEffect)txt.Effect).ShadowDepth = 1;
            this.Child = view;
            view.Child = txt;
            // Starts from a square of 80 percent of the parent width and bounds it by 80 percent
            // of the parent size. Both Width and Height take dim.Width, so the label is always
            // square.
            SizeF dim = ImageGeometry.ScaleSizeF(new SizeF((float)this.RctParent.Width * 80 / 100, (float)this.RctParent.Width * 80 / 100), this.RctParent.Width * 80 / 100, this.RctParent.Height * 80 / 100);
            this.Width = dim.Width;
            this.Height = dim.Width;
            // Centres the label on the parent. Example: X 50, parent width 200 and label width 80
            // give a left of 50 + 60 = 110.
            Canvas.SetLeft(this, this.RctParent.X + (this.RctParent.Width - this.Width) / 2);
            Canvas.SetTop(this, this.RctParent.Y + (this.RctParent.Height - this.Height) / 2);

            this.Effect = new DropShadowEffect();
            // Both placeholder types, RectToImage and TxtImage, carry this same Tag value.
            this.Tag = "@srvLays";
            this.PreviewDrop += TxtImage_PreviewDrop;
            // The txt_ prefix keeps the name from starting with a digit, which a Guid string can
            // do.
            this.Name = "txt_" + Utility.RemoveSpecialCharacters(Guid.NewGuid().ToString());
        }

        /// <summary>
        /// Handles a drop on the label. Null data or data containing "py:Layout" is ignored.
        /// Otherwise a photo element is created at the parent's corner, fitted and centred in
        /// RctParent, and given the parent's rotation, flips and id. The label is then hidden, and
        /// the placeholder with the matching NomeElemento is marked Pieno.
        /// </summary>
        private void TxtImage_PreviewDrop(object sender, DragEventArgs e)
        {
            string datiDrop = (string)e.Data.GetData(DataFormats.StringFormat);

            if (datiDrop == null || datiDrop.Contains("py:Layout")) return;

            ObjectManager.SelectedElement = ObjectManager.AddElement(ObjectManager.Oggetti.Foto,
                new object[] { datiDrop,800,ObjectManager.QRisoluzione,ObjectManager.RRisoluzione },
                ObjectManager.deleteFunction,
                new Point(this.RctParent.X,
                this.RctParent.Y)
                );
            ObjectManager.SelectedElement.RenderTransformOrigin = new Point(0.5, 0.5);

            // A ScaleTransform factor of 0 would squash the image to nothing, so an unset flip
            // becomes 1.
            if (this.FlipX == 0)
            {
                this.FlipX = 1;
            }

            if (this.FlipY == 0)
            {
                this.FlipY = 1;
            }
            SizeF dim = new SizeF((float)this.RctParent.Width, (float)this.RctParent.Height);
            // At 90 or 270 degrees the image appears with its sides swapped, so the target box is
            // swapped before fitting.
            if (Math.Abs(this.Rotate) == 90 || Math.Abs(this.Rotate) == 270)
            {

                dim = new SizeF((float)this.RctParent.Height,(float)this.RctParent.Width);
            }
            var vDim = ImageGeometry.GetImageDimFromRotate(new SizeF(dim.Width, dim.Height),
                new SizeF((float)ObjectManager.SelectedElement.Width, (float)ObjectManager.SelectedElement.Height),
                this.Rotate);
            ObjectManager.SelectedElement.RenderTransformOrigin = new Point(0.5, 0.5);
            // For the right angles the rotation-aware size is replaced by a plain fit into the
            // possibly swapped box. Other angles keep the GetImageDimFromRotate result.
            if (Math.Abs(this.Rotate) == 0 || Math.Abs(this.Rotate) == 90 || Math.Abs(this.Rotate) == 270)
            {
                vDim = ImageGeometry.ScaleSizeF(new SizeF((float)ObjectManager.SelectedElement.Width, (float)ObjectManager.SelectedElement.Height), dim.Width, dim.Height);
            }
            ObjectManager.SelectedElement.Width = vDim.Width;
            ObjectManager.SelectedElement.Height = vDim.Height;
            // Centres the new element on the parent rectangle using its fitted size.
            Canvas.SetLeft(ObjectManager.SelectedElement, this.RctParent.X + (this.RctParent.Width - ObjectManager.SelectedElement.Width) / 2);
            Canvas.SetTop(ObjectManager.SelectedElement, this.RctParent.Y + (this.RctParent.Height - ObjectManager.SelectedElement.Height) / 2);
            
            ((RotateTransform)((TransformGroup)ObjectManager.SelectedElement.RenderTransform).Children[0]).Angle = this.Rotate;
            ((ScaleTransform)((TransformGroup)ObjectManager.SelectedElement.RenderTransform).Children[1]).ScaleX = this.FlipX;
            ((ScaleTransform)((TransformGroup)ObjectManager.SelectedElement.RenderTransform).Children[1]).ScaleY = this.FlipY;

            ((ElementoImage)ObjectManager.SelectedElement.ContentElement).IdElement = this.IdElement;
            ((ElementoImage)ObjectManager.SelectedElement.ContentElement).NomeElemento = this.Name;

            this.Visibility = System.Windows.Visibility.Collapsed;

            if (ObjectManager.addPositionfoto != null)
            {
                ObjectManager.addPositionfoto();
            }

            // The selection is cleared once the element is configured, so later code does not act
            // on the new element by mistake.
            ObjectManager.SelectedElement = null;

            // Assumes ObjectManager.Container is a Canvas. The loop scans every child for the
            // placeholder whose NomeElemento equals this label's Name.
            foreach (var item in ((Canvas)ObjectManager.Container).Children)
            {
                if (item.GetType() == typeof(RectToImage) && ((RectToImage)item).NomeElemento == this.Name)
                {
                    ((RectToImage)item).Pieno = true;
                }
            }
            e.Handled = true;
        }
    }

    /// <summary>
    /// Dashed rectangle that marks where a photo goes. Pieno records that an image has been placed
    /// in it, and Rotate, FlipX and FlipY are copied onto whatever image fills it.
    /// </summary>
    public class RectToImage : Shape
    {
        public Rect InnerRect { get; set; }
        public int IdElement { get; set; }
        public bool Pieno { get; set; }

        /// <summary>
        /// Rebuilt from the current Width and Height each time WPF asks for the geometry, with the
        /// origin at the shape's own top-left corner.
        /// </summary>
        protected override Geometry DefiningGeometry
        {
            get
            {
                var geometryGroup = new GeometryGroup
                {
                    Children = { new RectangleGeometry(new Rect(0, 0, this.Width, this.Height)) }
                };

                return geometryGroup;
            }
        }
        public string NomeElemento { get; set; }
        public double Rotate { get; set; }
        public double FlipX { get; set; }
        public double FlipY { get; set; }
        public RectToImage()
        {
            this.Stroke = new SolidColorBrush(Colors.Black);
            this.StrokeThickness = 2;
            // Dash lengths are multiples of StrokeThickness, and a single value is used for both
            // dash and gap, giving 10-unit dashes and 10-unit gaps.
            this.StrokeDashArray = new DoubleCollection { 5 };
            this.StrokeDashCap = PenLineCap.Square;
            this.StrokeLineJoin = PenLineJoin.Miter;
            // A transparent fill, unlike a null fill, makes the interior hit-testable, so drops
            // anywhere inside the rectangle reach this shape.
            this.Fill = new SolidColorBrush(Colors.Transparent);
            this.Tag = "@srvLays";
            this.PreviewDrop += RectToImage_PreviewDrop;

            
        }

        /// <summary>
        /// Places a dropped image in this rectangle with the same fitting steps as the label's drop
        /// handler. It also sets the content element's size and applies flips only when at least
        /// one of them is set.
        /// </summary>
        private void RectToImage_PreviewDrop(object sender, DragEventArgs e)
        {
            string datiDrop = (string)e.Data.GetData(DataFormats.StringFormat);

            if (datiDrop == null || datiDrop.Contains("py:Layout")) return;

            foreach (var item in ((Canvas)ObjectManager.Container).Children)
            {
                
                // A collapsed label with this placeholder's name means the slot has already been
                // filled by a drop, so a second drop is ignored.
                if (item.GetType() == typeof(TxtImage) && ((TxtImage)item).Name == this.NomeElemento && ((TxtImage)item).Visibility == System.Windows.Visibility.Collapsed)
                {
                    return;
                }
            }

            ObjectManager.SelectedElement = ObjectManager.AddElement(ObjectManager.Oggetti.Foto,
                new object[] { datiDrop, 800, ObjectManager.QRisoluzione, ObjectManager.RRisoluzione },
                ObjectManager.deleteFunction,
                new Point(Canvas.GetLeft(this),
                Canvas.GetTop(this))
                );
            // Swaps the box sides for 90 and 270 degrees so that the rotated image fills the
            // upright rectangle.
            SizeF dim = new SizeF((float)this.Width, (float)this.Height);
            if (Math.Abs(this.Rotate) == 90 || Math.Abs(this.Rotate) == 270)
            {
                dim = new SizeF((float)this.Height, (float)this.Width);
            }
            var vDim = ImageGeometry.GetImageDimFromRotate(new SizeF(dim.Width, dim.Height),
                new SizeF((float)ObjectManager.SelectedElement.Width, (float)ObjectManager.SelectedElement.Height),
                this.Rotate);
            ObjectManager.SelectedElement.RenderTransformOrigin = new Point(0.5, 0.5);
            if (Math.Abs(this.Rotate) == 0 || Math.Abs(this.Rotate) == 90 || Math.Abs(this.Rotate) == 270)
            {
                vDim = ImageGeometry.ScaleSizeF(new SizeF((float)ObjectManager.SelectedElement.Width, (float)ObjectManager.SelectedElement.Height),dim.Width,dim.Height);
            }
            ObjectManager.SelectedElement.Width = vDim.Width;
            ObjectManager.SelectedElement.Height = vDim.Height;
            ObjectManager.SelectedElement.ContentElement.Width = vDim.Width;
            ObjectManager.SelectedElement.ContentElement.Height = vDim.Height;
            // Example: a rectangle at left 100 that is 300 wide, holding an image 200 wide, puts
            // the image at 100 + 50 = 150.
            Canvas.SetLeft(ObjectManager.SelectedElement, Canvas.GetLeft(this) + (this.Width - ObjectManager.SelectedElement.Width) / 2);
            Canvas.SetTop(ObjectManager.SelectedElement, Canvas.GetTop(this) + (this.Height - ObjectManager.SelectedElement.Height) / 2);
            ((RotateTransform)((TransformGroup)ObjectManager.SelectedElement.RenderTransform).Children[0]).Angle = this.Rotate;
            // When both flips are zero the existing ScaleTransform is left unchanged. When only
            // one is set, the other becomes 1.
            if (this.FlipX != 0 || this.FlipY != 0)
            {
                ((ScaleTransform)((TransformGroup)ObjectManager.SelectedElement.RenderTransform).Children[1]).ScaleX = this.FlipX == 0 ? 1 : this.FlipX;
                ((ScaleTransform)((TransformGroup)ObjectManager.SelectedElement.RenderTransform).Children[1]).ScaleY = this.FlipY == 0 ? 1 : this.FlipY;
            }
            ((ElementoImage)ObjectManager.SelectedElement.ContentElement).IdElement = this.IdElement;
            ((ElementoImage)ObjectManager.SelectedElement.ContentElement).NomeElemento = this.NomeElemento;

            foreach (var item in ((Canvas)ObjectManager.Container).Children)
            {
                if (item.GetType() == typeof(TxtImage) && ((TxtImage)item).Name == this.NomeElemento)
                {
                    ((TxtImage)item).Visibility = System.Windows.Visibility.Collapsed;
                }
            }

            // The optional ObjectManager callback runs after the element is positioned, and before
            // the selection is cleared.
            if (ObjectManager.addPositionfoto != null)
            {
                ObjectManager.addPositionfoto();
            }

            ObjectManager.SelectedElement = null;
            this.Pieno = true;
            e.Handled = true;
        }

        /// <summary>
        /// Fits an existing container into this rectangle without a drop. Unlike the drop handlers,
        /// it does not swap sides for 90 or 270 degrees, uses the plain fit only for exactly zero
        /// rotation, and does not copy IdElement. The container's RenderTransform must be a
        /// TransformGroup with a rotation first and a scale second, and its ContentElement must be
        /// an ElementoImage.
        /// </summary>
        public void ApplyImage(GenericContainer img)
        {
            this.Pieno = true;
            SizeF vDim = ImageGeometry.GetImageDimFromRotate(new SizeF((float)this.Width, (float)this.Height),
                new SizeF((float)img.ContentElement.Width, (float)img.ContentElement.Height),
                this.Rotate);
            if (this.Rotate == 0)
            {
                vDim = ImageGeometry.ScaleSizeF(new SizeF((float)img.ContentElement.Width, (float)img.ContentElement.Height), this.Width, this.Height);
            }
            img.Width = vDim.Width;
            img.Height = vDim.Height;
            img.ContentElement.Width = vDim.Width;
            img.ContentElement.Height = vDim.Height;
            Canvas.SetLeft(img, Canvas.GetLeft(this) + (this.Width - img.Width) / 2);
            Canvas.SetTop(img, Canvas.GetTop(this) + (this.Height - img.Height) / 2);
            ((RotateTransform)((TransformGroup)img.RenderTransform).Children[0]).Angle = this.Rotate;
            if (this.FlipX != 0 || this.FlipY != 0)
            {
                ((ScaleTransform)((TransformGroup)img.RenderTransform).Children[1]).ScaleX = this.FlipX == 0 ? 1 : this.FlipX;
                ((ScaleTransform)((TransformGroup)img.RenderTransform).Children[1]).ScaleY = this.FlipY == 0 ? 1 : this.FlipY;
            }

            ((ElementoImage)img.ContentElement).NomeElemento = this.NomeElemento;

            // Hides the paired label, which makes a later drop on this rectangle return early.
            foreach (var item in ((Canvas)ObjectManager.Container).Children)
            {
                if (item.GetType() == typeof(TxtImage) && ((TxtImage)item).Name == this.NomeElemento)
                {
                    ((TxtImage)item).Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }
    }


}
