/*
 * Wraps an image element in a WPF Grid that copies the source image's name, file, size, Canvas
 * position and rotate/scale/skew transform, then stacks a transparent ElementoUp over the wrapped
 * content. The Source setter finds the Image by walking the Border chain in child 0, so it depends
 * on that child layout. The quality properties turn the on-screen size into centimetres, then into
 * the pixels needed at a dots-per-inch value. They compare that with the real pixel size of the
 * file, which they read once and cache in WidthPxReali and HeightPxReali. Each wheel event resizes
 * the element by 5%, and the tooltip is filled in when it opens.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace CalroBex.VisualElement
{
    public class ElementoContainer : Grid, ElementoBase
    {
        public bool isSelect { get; set; }
        public bool isModified { get; set; }
        public bool isEdit { get; set; }
        public bool isBorder { get; set; }
        /// <summary>
        /// Pixel size read from the image file. A value of 0 means it has not been read yet, and
        /// that is what makes VerificaQuality and VerificaQualityPage open the file.
        /// </summary>
        public float WidthPxReali { get; set; }
        public float HeightPxReali { get; set; }
        /// <summary>
        /// Dots per inch used by MegaPixelFoto. A value of 0 is replaced by 100 the first time
        /// MegaPixelFoto is read.
        /// </summary>
        public double QualityFoto { get; set; }
        /// <summary>
        /// Dots per inch used by MegaPixelPage. A value of 0 is replaced by 300 the first time
        /// MegaPixelPage is read.
        /// </summary>
        public double QualityPage { get; set; }
        public int IdElement { get; set; }
        public string NomeElemento { get; set; }
        public bool RenderLayout { get; set; }
        public string FileName{ get; set; }
        /// <summary>
        /// Backing field. The getter returns it even when the setter found no Image to update.
        /// </summary>
        ImageSource source = null;
        /// <summary>
        /// The setter walks down nested Borders starting at child 0 until it reaches a
        /// ContentControl, then updates the Image inside it. It stops without touching the Image if
        /// any Border child is neither a Border nor a ContentControl.
        /// </summary>
        public ImageSource Source
        {
            set
            {
                source = value;
                if(this.Children.Count > 0)
                {
                    // Child 0 is cast to Border, so the walk only works once the content at index
                    // 0 is a Border chain. With no children the value is only stored.
                    Border border = (Border)this.Children[0];
                    while(true)
                    {
                        if(border.Child is Border)
                        {
                            border = (Border)border.Child;
                        }
                        else if(border.Child is ContentControl)
                        {
                            break;
                        }
                        else
                        {
                            return;
                        }
                    }
                    // The ContentControl's content is updated only when it is an Image. Any other
                    // content leaves the display as it was, while source still holds the new
                    // value.
                    if(((ContentControl)border.Child).Content is Image)
                    {
                        ((System.Windows.Controls.Image)((ContentControl)border.Child).Content).Source = this.source;
                    }
                }
                    
            }
            get
            {
                return source;
            }
        }
        public System.Drawing.SizeF DimCM
        {
            get
            {
                // WPF units are 1/96 inch and an inch is 2.54 cm. For example, a Width of 96 gives
                // 2.54 cm and a Width of 480 gives 12.7 cm.
                return new System.Drawing.SizeF((((float)this.Width) * 2.54f / 96), (((float)this.Height) * 2.54f) / 96);
            }
        }

        public double MegaPixelFoto
        {            
            get
            {
                // A zero quality is written back as 100, so reading this property changes
                // QualityFoto.
                if(this.QualityFoto == 0)
                {
                    this.QualityFoto = 100;
                }
                // Centimetres divided by 2.54 give inches, and inches times dots per inch give
                // pixels per side. The result is a pixel count, not millions. Example: 960 x 480
                // units is 25.4 x 12.7 cm, which at 100 is 1000 x 500 = 500000.
                return DimCM.Width * this.QualityFoto / 2.54 * DimCM.Height * this.QualityFoto / 2.54;
            }
        }
        public double MegaPixelPage
        {
            get
            {
                if (this.QualityPage == 0)
                {
                    this.QualityPage = 300;
                }
                return DimCM.Width * this.QualityPage / 2.54 * DimCM.Height * this.QualityPage / 2.54;
            }
        }
        public bool VerificaQuality
        {
            get
            {
                // The file is read only while WidthPxReali is still 0, so later calls reuse the
                // cached size even if Source changes.
                if (this.WidthPxReali == 0 && this.Source != null)
                {
                    string path = this.FileName;
                    path = path.Replace(@"/", @"\");
                    path = path.Replace(@"file:\\\", "");

                    /*sezione di errore  quando utilizzo immagini appartenenti alla libreria*/
                    if (!path.Contains(@"pack:\\"))
                    {
                        // The stream is opened read-only, and both the stream and the image are
                        // disposed before the getter goes on. FromStream is called with embedded
                        // color management and data validation turned off.
                        using (var stream = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                        {
                            using (System.Drawing.Image img = System.Drawing.Image.FromStream(stream, false, false))
                            {
                                this.WidthPxReali = (float)img.PhysicalDimension.Width;
                                this.HeightPxReali = (float)img.PhysicalDimension.Height;
                            }
                        }
                    }
                }
                // When no file was read, both sizes stay 0, so px is 0 and any positive
                // MegaPixelFoto makes the result true.
                double px = this.WidthPxReali * this.HeightPxReali;
                // True means the image has fewer pixels than QualityFoto needs. For example,
                // needing 500000 against an 800 x 600 file (480000 pixels) returns true.
                return MegaPixelFoto > px;
            }
        }
        /// <summary>
        /// True when the photo has more pixels than the page quality needs. The file is not opened
        /// for a library image.
        /// </summary>
        public bool VerificaQualityPage
        {
            get
            {
                if (this.WidthPxReali == 0 && this.Source != null && !this.FileName.Replace(@"/", @"\").Contains(@"pack:\\"))
                {
                    // The path is rewritten as in VerificaQuality: slashes become backslashes,
                    // then the file-URI prefix is removed.
                    using (var stream = new System.IO.FileStream((this.FileName).Replace(@"/", @"\").Replace(@"file:\\\", ""), System.IO.FileMode.Open, System.IO.FileAccess.Read))
                    {
                        using (System.Drawing.Image img = System.Drawing.Image.FromStream(stream, false, false))
                        {
                            this.WidthPxReali = (float)img.PhysicalDimension.Width;
                            this.HeightPxReali = (float)img.PhysicalDimension.Height;
                        }
                    }
                }
                double px = this.WidthPxReali * this.HeightPxReali;
                // Example: at 300 dpi a 2.54 x 2.54 cm box needs 300 x 300 = 90000 pixels, so a
                // 400 x 300 file (120000 pixels) returns true.
                return MegaPixelPage < px;
            }
        }
        public override string ToString()
        {
            return base.ToString() + ", ElementoBase";
        }
        /// <summary>
        /// Wires the input and tooltip handlers only. No children and no RenderTransform are
        /// created here.
        /// </summary>
        public ElementoContainer()
        {
            base.KeyDown += new KeyEventHandler(this.ElementoImage_KeyDown);
            base.PreviewMouseWheel += new MouseWheelEventHandler(this.ElementoImage_PreviewMouseWheel);
            base.ToolTip = new toolTipElement();
            base.ToolTipOpening += new ToolTipEventHandler(this.ElementoImage_ToolTipOpening);
        }

        
        /// <summary>
        /// Copies identity, image source and size from imgSource, and the transform from Content.
        /// Content must carry a TransformGroup with a RotateTransform at index 0 and a
        /// ScaleTransform at index 1; a SkewTransform at index 2 is optional.
        /// </summary>
        public ElementoContainer(ElementoImage imgSource,UIElement Content)
        {
            this.Name = imgSource.Name;
            this.FileName = imgSource.FileName;
            // The backing field is set directly, so the Image inside Content is not touched here.
            this.source = imgSource.Source;
            this.Width = imgSource.Width;
            this.Height = imgSource.Height;
            // A centre origin makes rotation and scale act around the middle of the element.
            this.RenderTransformOrigin = new Point(0.5, 0.5);
            this.RenderTransform = new TransformGroup();

            TransformGroup tgExgroup = (TransformGroup)Content.RenderTransform;
            // Opacity and mask are reset on the content instead of being copied to the container.
            Content.Opacity = 1;
            Content.OpacityMask = null;
            ((TransformGroup)this.RenderTransform).Children.Add(new RotateTransform(((RotateTransform)tgExgroup.Children[0]).Angle));
            ((TransformGroup)this.RenderTransform).Children.Add(new ScaleTransform(((ScaleTransform)tgExgroup.Children[1]).ScaleX, ((ScaleTransform)tgExgroup.Children[1]).ScaleY));
            // A zero skew is added when the source has none, so this group always holds three
            // transforms, in rotate, scale, skew order.
            if (tgExgroup.Children.Count > 2)//Le ho calcolate anche se possono essere inserite effetti di skew unpurpose
            {
                ((TransformGroup)this.RenderTransform).Children.Add(new SkewTransform(((SkewTransform)tgExgroup.Children[2]).AngleX, ((SkewTransform)tgExgroup.Children[2]).AngleY));
            }
            else
            {
                ((TransformGroup)this.RenderTransform).Children.Add(new SkewTransform(0, 0));
            }
            // Takes the source's Canvas position so the container appears where the image was.
            Canvas.SetLeft(this, Canvas.GetLeft(imgSource));
            Canvas.SetTop(this, Canvas.GetTop(imgSource));
           
            ElementoUp ElementoUp = new ElementoUp()
            {
                Background = new SolidColorBrush(Colors.Transparent)
            };
            if(Content != null)
            {
                // Content is added first so it becomes child 0, where the Source setter looks.
                // ElementoUp, added after it, is drawn on top.
                Children.Add(Content);
            }
            this.Children.Add(ElementoUp);
            Binding retVal = new Binding();
            retVal.Source = this;
            BindingOperations.SetBinding(ElementoUp, FrameworkElement.WidthProperty, retVal);
            BindingOperations.SetBinding(ElementoUp, FrameworkElement.HeightProperty, retVal);
            base.KeyDown += new KeyEventHandler(this.ElementoImage_KeyDown);
            base.PreviewMouseWheel += new MouseWheelEventHandler(this.ElementoImage_PreviewMouseWheel);
            base.ToolTip = new toolTipElement();
            base.ToolTipOpening += new ToolTipEventHandler(this.ElementoImage_ToolTipOpening);
            // A transparent background, not a null one, keeps the whole Grid area hit-testable.
            this.Background = new SolidColorBrush(Colors.Transparent);
        }
        /// <summary>
        /// Same steps as the ElementoImage overload, but it copies from another container and
        /// leaves Content's opacity and mask as they are.
        /// </summary>
        public ElementoContainer(ElementoContainer imgSource, UIElement Content)
        {
            this.Name = imgSource.Name;
            this.FileName = imgSource.FileName;
            this.source = imgSource.Source;
            this.Width = imgSource.Width;
            this.Height = imgSource.Height;
            this.RenderTransformOrigin = new Point(0.5, 0.5);
            this.RenderTransform = new TransformGroup();

            TransformGroup tgExgroup = (TransformGroup)Content.RenderTransform;
            ((TransformGroup)this.RenderTransform).Children.Add(new RotateTransform(((RotateTransform)tgExgroup.Children[0]).Angle));
            ((TransformGroup)this.RenderTransform).Children.Add(new ScaleTransform(((ScaleTransform)tgExgroup.Children[1]).ScaleX, ((ScaleTransform)tgExgroup.Children[1]).ScaleY));
            if (tgExgroup.Children.Count > 2)//Le ho calcolate anche se possono essere inserite effetti di skew unpurpose
            {
                ((TransformGroup)this.RenderTransform).Children.Add(new SkewTransform(((SkewTransform)tgExgroup.Children[2]).AngleX, ((SkewTransform)tgExgroup.Children[2]).AngleY));
            }
            else
            {
                ((TransformGroup)this.RenderTransform).Children.Add(new SkewTransform(0, 0));
            }
            Canvas.SetLeft(this, Canvas.GetLeft(imgSource));
            Canvas.SetTop(this, Canvas.GetTop(imgSource));

            ElementoUp ElementoUp = new ElementoUp()
            {
                Background = new SolidColorBrush(Colors.Transparent)
            };
            if (Content != null)
            {
                Children.Add(Content);
            }
            this.Children.Add(ElementoUp);
            Binding retVal = new Binding();
            retVal.Source = this;
            BindingOperations.SetBinding(ElementoUp, FrameworkElement.WidthProperty, retVal);
            BindingOperations.SetBinding(ElementoUp, FrameworkElement.HeightProperty, retVal);
            base.KeyDown += new KeyEventHandler(this.ElementoImage_KeyDown);
            base.PreviewMouseWheel += new MouseWheelEventHandler(this.ElementoImage_PreviewMouseWheel);
            base.ToolTip = new toolTipElement();
            base.ToolTipOpening += new ToolTipEventHandler(this.ElementoImage_ToolTipOpening);
            this.Background = new SolidColorBrush(Colors.Transparent);
        }
        private void ElementoImage_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            ((toolTipElement)this.ToolTip).FileName = this.Source.ToString().Split('/')[this.Source.ToString().Split('/').Length - 1];
            ((toolTipElement)this.ToolTip).XY = new Point(Math.Round(Canvas.GetLeft(this), 2), Math.Round(Canvas.GetTop(this), 2));
            ((toolTipElement)this.ToolTip).LH = CommonData.Utility.SizeSafe(Math.Round(this.ActualWidth, 2), Math.Round(this.ActualHeight, 2));
            ((toolTipElement)this.ToolTip).Gradi = ((RotateTransform)((TransformGroup)this.RenderTransform).Children[0]).Angle.ToString();
        }
        private void ElementoImage_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if(e.Delta > 0)
            {
                // Each wheel event changes the size by 5% of its current value. 200 becomes 210
                // going up or 190 going down, so up then down lands on 199.5, not 200.
                this.Width += (((this.Width * 5) / 100));
                this.Height += (((this.Height * 5) / 100));
            }
            else
            {
                this.Width -= (((this.Width * 5) / 100));
                this.Height -= (((this.Height * 5) / 100));
            }
            // Marking the event handled stops the wheel from also scrolling an outer container.
            e.Handled = true;
        }
        private void ElementoImage_KeyDown(object sender, KeyEventArgs e)
        {
            
        }
    }
}
