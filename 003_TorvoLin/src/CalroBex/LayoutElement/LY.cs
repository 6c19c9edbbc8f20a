/*
 * Turns a layout, held as an ordered list of LYElement entries, into four kinds of output: a
 * cached PNG thumbnail with a scaled tooltip preview (getGrafica and getGraficaLyInformativo, both
 * writing through ConvertToImage), live WPF elements on a Canvas, placeholders and text created
 * through a GarbeRel.ElementManager, and a plain list of tagged rectangles. Every CaricaGrafica
 * overload walks LYElements in list order and branches on the entry's Type. Immagine and Testo
 * entries carry X, Y and Width as fractions of the target, and their height is that width divided
 * by the entry's Rapporto. An Xaml entry is parsed with PageBaseManager.UIFrormXamlString, and its
 * children are rescaled from template pixels (Width read as centimetres at 96 dpi) to the target
 * size. Thumbnails are rendered only when no PNG exists yet at the computed path, and are then
 * copied to the application layout folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.IO;
using CommonData;
using CalroBex.VisualElement;
using System.Windows.Media.Imaging;
using ImageUtility;
using System.Windows.Shapes;
using RenteTor;
using System.Windows.Documents;
using TorvoLin.LibriElement;
using GarbeRel;
using System.Windows.Controls.Primitives;
using Path = System.IO.Path;

namespace CalroBex.LayoutElement
{
    /// <summary>
    /// None of the output methods below add to or remove from the element list; they only read it
    /// in order, so the list's contents and order fully determine what each one produces.
    /// </summary>
    public class LY
    {
        public String Tema { get; set; }

        /// <summary>
        /// Full path of the layout file; getGrafica derives the thumbnail name, the target folder
        /// and the file to copy from it, so a null or empty value makes that method throw.
        /// </summary>
        public String FileName { get; set; }

        /// <summary>
        /// Backed by the datario field, which starts as an empty string, so the getter returns a
        /// string rather than null until something else is assigned.
        /// </summary>
        public String Datario { get { return datario; } set { datario = value; } }

        /// <summary>
        /// Width-to-height ratio of the whole layout: getGrafica makes the 80-pixel thumbnail 80 /
        /// Rapporto tall and the tooltip 360 / Rapporto tall, so 1.6 gives a 50-pixel thumbnail; it
        /// must be positive, since WPF rejects an infinite or negative Height.
        /// </summary>
        public double Rapporto { get; set; }

        public ITypeLy Tipo { get; set; }

        public Boolean Preferito { get; set; }

        public int NumBoxImmagine { get; set; }
        public int NumBoxTesto { get; set; }

        /// <summary>
        /// Modello completo o precostituito
        /// </summary>
        public bool IsSmart { get; set; }

        /// <summary>
        /// Modello contenente il layout della data
        /// </summary>
        public bool IsDatario { get; set; }

        /// <summary>
        /// The only backing list; LYElements returns this same instance rather than a copy, so
        /// entries added or removed through that property are exactly what every output method
        /// iterates, in this order.
        /// </summary>
        private List<LYElement> _list = new List<LYElement>();

        public List<LYElement> LYElements
        {
            get
            {
                return this._list;
            }
        }

        private String datario = "";

        /// <summary>
        /// Restituisce il percorso della thumb che sarà usata nello sfoglia
        /// </summary>
        /// <returns></returns>
        public static string getGraficaLyInformativo()
        {
            // Returns the path of a fixed 80x48 placeholder card under HaltoPath.LayoutPath,
            // rendering it only while the file is missing; after the first successful call the
            // existing file is simply reused.
            string path = Path.Combine(HaltoPath.LayoutPath, "info.png");

            if (!File.Exists(path))
            {
                Canvas cvsBase = new Canvas();
                cvsBase.IsHitTestVisible = false;
                // ConvertToImage renders at 96 dpi and truncates Width and Height to int, so these
                // two values become the PNG's pixel size.
                cvsBase.Width = 80;
                cvsBase.Height = 48;

                //Imposto l'interno della scheda
                TextBlock t = new TextBlock();
                t.Margin = new System.Windows.Thickness(2);
                t.Text = "Scopri come creare il tuo design";
                t.TextWrapping = TextWrapping.Wrap;
                t.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                t.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                t.TextAlignment = System.Windows.TextAlignment.Center;
                t.FontSize = 11;
                // A Canvas does not stretch its children, so the TextBlock is given the canvas
                // size explicitly; its wrapping and centring then work inside that 80x48 box.
                t.Width = cvsBase.Width;
                t.Height = cvsBase.Height;
                cvsBase.Children.Add(t);

                // The result of ConvertToImage is not checked: if rendering or writing fails it
                // returns an empty string, and path is still returned below.
                LY.ConvertToImage(cvsBase, path);
            }

            return path;
        }

        /// <summary>
        /// LY.ImgUri path della thumb del layout.
        /// </summary>
        /// <returns></returns>
        public string getGrafica()
        {
            // Path.ChangeExtension adds a leading period when the new extension lacks one, so a
            // layout file Card.lay gives the thumbnail name Card._5.png.
            string filename = Path.ChangeExtension(Path.GetFileName(FileName), "_5.png");
			
			// The FileInfo is created before the existence test, so a null or empty FileName
			// throws here rather than reaching the lookups below.
			FileInfo fi = new FileInfo(FileName);
			if(File.Exists(FileName))
			{string LaDir="";
			// A case-insensitive substring test on the whole path: any path containing personale
			// selects the Personale subfolder, and the same test picks the thumbnail folders
			// further down.
			if (FileName.ToLower().IndexOf("personale")>= 0)
				{
					LaDir="Personale";
				}
				
             // Copies the layout file into HaltoPath.LayoutPath, or its Personale subfolder, under
             // the same name unless a file of that name is already there; Path.Combine skips the
             // empty LaDir. The copy sits outside any try block, so a missing folder or an access
             // error propagates to the caller.
             if(!File.Exists(Path.Combine(HaltoPath.LayoutPath,LaDir,fi.Name))) {fi.CopyTo(Path.Combine(HaltoPath.LayoutPath,LaDir,fi.Name));}
            }
			
            // url is where the thumbnail is looked up and rendered; appUrl is where it is copied
            // afterwards and what is normally returned.
            String url = String.Empty;
            String appUrl = String.Empty;

            //
            //PERSONALE
            //
            if (FileName.ToLower().IndexOf("personale") >= 0)
            {
                url = Path.Combine(HaltoPath.LayoutPath, "Personale", filename);
                appUrl = Path.Combine(HaltoPath.LayoutAppPath, "Personale", filename);
            }
            else
            {
                // Only the directory part is tested, and the match must start after position 0. In
                // this branch url and appUrl are the same LayoutPathSmart path, so the same file
                // is looked up, rendered and returned whichever way the copy goes.
                if (Path.GetDirectoryName(FileName).ToLower().IndexOf(@"layout\smart") > 0)
                {
                    url = Path.Combine(HaltoPath.LayoutPathSmart, filename);
                    appUrl = Path.Combine(HaltoPath.LayoutPathSmart, filename);
                }
                else
                {

                    url = Path.Combine(HaltoPath.LayoutPath, filename);
                    appUrl = Path.Combine(HaltoPath.LayoutAppPath, filename);
                }
            }
            // An existing PNG at either location is returned before anything is built, so the
            // thumbnail is not regenerated when the layout's elements change; the file has to be
            // removed for that.
            if (File.Exists(url)) return url;
            if (File.Exists(appUrl)) return appUrl;

            Canvas cvsBase = new Canvas();

            Canvas cvs = new Canvas();
            cvs.IsHitTestVisible = false;
            // The base canvas is 80 pixels wide and 80 / Rapporto tall; with Rapporto 1.6 it is
            // 80x50.
            cvsBase.Width = 80;
            cvsBase.Height = cvsBase.Width / Rapporto;

            cvsBase.Background = new SolidColorBrush(Colors.Transparent);

            Border img = null;
            Border cont = new Border();
            cont.BorderBrush = new SolidColorBrush(Colors.Gray);
            cont.BorderThickness = new Thickness(0);
            cont.Background = new SolidColorBrush(Colors.White);
            // cont is inset 2 pixels on every side (placed at 2,2 and made 4 pixels smaller), so
            // with an 80x50 base it is 76x46.
            cont.Height = cvsBase.Height - 4;
            cont.Width = cvsBase.Width - 4;

            Canvas.SetLeft(cont, 2);
            Canvas.SetTop(cont, 2);

            cvsBase.ClipToBounds = true;
            cvsBase.Children.Add(cont);
            // The inner drawing canvas subtracts twice cont's offset again, so 76x46 becomes
            // 72x42. Element rectangles below are still sized from cont's width and height, not
            // from cvs.
            cvs.Width = cont.Width - 2 * Canvas.GetLeft(cont);
            cvs.Height = cont.Height - 2 * Canvas.GetTop(cont);
            cont.Child = cvs;

            String hintPlaceholder = ""; //Usato per evidenziare gli elementi che richiedono una personalizzazione
            foreach (LYElement Elemento in this._list)
            {
                // rd is the element's bounding box. Its width is the fraction Width of cont's
                // width, and its height is that width over the element's own Rapporto, so a
                // 0.5-wide element with Rapporto 2 in a 76-pixel cont is 38x19. Left and top are
                // shifted by -2, so X 0.25 gives 17.
                Rectangle rd = new Rectangle();
                rd.Width = cont.Width * Elemento.Width;
                rd.Height = rd.Width / Elemento.Rapporto;
                Canvas.SetLeft(rd, -2 + cont.Width * Elemento.X);
                Canvas.SetTop(rd, -2 + cont.Height * Elemento.Y);

                switch (Elemento.Type)
                {
                    case ILYType.Immagine:

                        // OnLoad caching loads the bitmap fully at EndInit so its Width and Height
                        // can be read at once; it only supplies the image proportions to
                        // GetImageDimFromRotate and is not itself placed on the canvas.
                        BitmapImage b = new BitmapImage();
                        b.BeginInit();
                        b.CacheOption = BitmapCacheOption.OnLoad;
                        //---------------------------
                        b.UriSource = new Uri(@"pack://application:,,,/TorvoLin;component/Images/omino.png", UriKind.RelativeOrAbsolute);
                        b.EndInit();

                        // The visible placeholder is a dim grey frame with a 4-pixel white border
                        // around a silver fill.
                        Border bord = new Border();
                        bord.Background = new SolidColorBrush(Colors.DimGray);
                        bord.BorderBrush = new SolidColorBrush(Colors.White);
                        bord.BorderThickness = new Thickness(4);

                        img = new Border();
                        img.Background = new SolidColorBrush(Colors.Silver);
                        bord.Child = img;

                        // bord's size comes from fitting the image proportions into rd for the
                        // element's rotation; the result is then centred on rd by offsetting half
                        // of each size difference.
                        System.Drawing.SizeF newSize = ImageUtility.ImageGeometry.GetImageDimFromRotate(
                            new System.Drawing.SizeF((float)rd.Width, (float)rd.Height),
                            new System.Drawing.SizeF((float)b.Width, (float)b.Height), Elemento.Rotate);
                        bord.Width = (double)newSize.Width;
                        bord.Height = (double)newSize.Height;

                        Canvas.SetLeft(bord, Canvas.GetLeft(rd) + (rd.Width - bord.Width) / 2);
                        Canvas.SetTop(bord, Canvas.GetTop(rd) + (rd.Height - bord.Height) / 2);

                        // The rotation is a render transform about the centre, so it turns the
                        // drawn frame without moving its layout position.
                        bord.RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);
                        bord.RenderTransform = new RotateTransform(Elemento.Rotate);
                        cvs.Children.Add(bord);
                        break;

                    case ILYType.Testo:
                        // The Viewbox gets rd's exact box and scales the TESTO label to fill it,
                        // whatever the element's size.
                        Viewbox vb = new Viewbox();
                        Canvas.SetLeft(vb, Canvas.GetLeft(rd));
                        Canvas.SetTop(vb, Canvas.GetTop(rd));
                        vb.Width = rd.Width;
                        vb.Height = rd.Height;

                        TextBlock tb = new TextBlock();
                        tb.Margin = new System.Windows.Thickness(2);
                        tb.Text = "TESTO";
                        vb.Child = tb;
                        cvs.Children.Add(vb);
                        break;

                    case ILYType.Xaml:
                        try
                        {
                            //Carico i componenti previsti nel template
                            Canvas cvsTmp = (Canvas)TorvoLin.LibriElement.PageBaseManager.UIFrormXamlString(Elemento.Xaml, false);
                            // The template must have a Canvas root, or the cast fails and control
                            // jumps to the catch below. Here Elemento.Width is read as centimetres
                            // and converted at 96 pixels per inch, so 21 becomes about 793.7
                            // pixels.
                            cvsTmp.Width = Elemento.Width * 96.0 / 2.54; // Dimensioni da cm a pixel
                            // Children to replace are gathered first and changed in a second loop,
                            // because adding or removing children of cvsTmp while enumerating its
                            // Children would throw.
                            List<FrameworkElement> ql = new List<FrameworkElement>();
                            foreach (UIElement item in cvsTmp.Children)
                            {
                                // Background images go to ZIndex -1 so the replacement frames
                                // added later stay in front of them.
                                if (item is CalroBex.VisualElement.ElementoImage)
                                {
                                    Panel.SetZIndex(item, -1);
                                }
                                if (item is CalroBex.VisualElement.TxtImage)
                                {
                                    ql.Add((FrameworkElement)item);
                                }
                                else if (item is CalroBex.VisualElement.RectToImage)
                                {
                                    ql.Add((FrameworkElement)item);
                                }
                                else if (item is ZentazoSegnaPosto)
                                {
                                    ql.Add((FrameworkElement)item);
                                    var sp = (ZentazoSegnaPosto)item;
                                    // A placeholder with an effect name or a positive IdGrafica
                                    // marks the thumbnail for the fx overlay built after these
                                    // loops; the flag stays set until that overlay is added.
                                    if (sp.NomeEffect != null || sp.IdGrafica > 0) hintPlaceholder = "fx";
                                }
                                else if (item is ZentazoElement && ((ZentazoElement)item).TypeElement == ZentazoElementType.UserText)
                                {
                                    ql.Add((FrameworkElement)item);
                                }
                            }
                            foreach (FrameworkElement itemQL in ql)
                            {
                                //TxtImage --> Rimuovo elemento
                                if (itemQL is CalroBex.VisualElement.TxtImage)
                                {
                                    // TxtImage children are dropped from the thumbnail with no
                                    // replacement.
                                    cvsTmp.Children.Remove(itemQL);
                                }
                                else
                                {
                                    //Altri tipi --> cambio grafica (mostro un rettangolo con il colore dell'immagine)

                                    //Se è di tipo specifico rimuovo l'elemento
                                    //Rappresento gli elementi di tipo testo in un pannello
                                    if (itemQL is ZentazoElement && ((ZentazoElement)itemQL).TypeElement == ZentazoElementType.UserText)
                                    {
                                        // User-text elements are removed and shown instead as the
                                        // grey TEXT box built below; RectToImage and
                                        // ZentazoSegnaPosto children stay and get a frame drawn
                                        // over them.
                                        cvsTmp.Children.Remove(itemQL);
                                    }

                                    // Each remaining item gets a new frame (grey, 8-pixel white
                                    // border, 12-pixel padding, silver fill), added to cvsTmp
                                    // after all original children so it draws on top.
                                    bord = new Border();
                                    bord.Background = new SolidColorBrush(Colors.DimGray);
                                    bord.BorderBrush = new SolidColorBrush(Colors.White);
                                    bord.BorderThickness = new Thickness(8);
                                    bord.Padding = new Thickness(12);
                                    img = new Border();
                                    img.Background = new SolidColorBrush(Colors.Silver);
                                    bord.Child = img;

                                    if (itemQL is RectToImage)
                                    {
                                        System.Drawing.SizeF newSizeRect = new System.Drawing.SizeF((float)itemQL.Width, (float)itemQL.Height);
                                        // For a quarter or three-quarter turn in either direction,
                                        // width and height are swapped before fitting, so a 100x60
                                        // box rotated 90 is handled as 60x100.
                                        if (Math.Abs(((RectToImage)itemQL).Rotate) == 90 || Math.Abs(((RectToImage)itemQL).Rotate) == 270)
                                        {
                                            newSizeRect = new System.Drawing.SizeF((float)itemQL.Height, (float)itemQL.Width);
                                        }
                                        // The frame size normally comes from fitting an 80x61
                                        // reference shape into the swapped box for the item's
                                        // rotation. When the item is unrotated, or the layout
                                        // element's Rotate is 90 or 270 in either direction, it is
                                        // taken instead from ScaleSizeF of 80x61 against that box.
                                        newSize = ImageUtility.ImageGeometry.GetImageDimFromRotate(
                                            new System.Drawing.SizeF(newSizeRect.Width, newSizeRect.Height),
                                            new System.Drawing.SizeF(80, 61), ((RectToImage)itemQL).Rotate);
                                        bord.RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);
                                        //Se non ruotata --> Dimensioni uguali alle condizioni base dell'imposizione
                                        if (Math.Abs(((RectToImage)itemQL).Rotate) == 0 || Math.Abs(Elemento.Rotate) == 90 || Math.Abs(Elemento.Rotate) == 270)
                                        {
                                            newSize = ImageUtility.ImageGeometry.ScaleSizeF(new System.Drawing.SizeF(80, 61), newSizeRect.Width, newSizeRect.Height, true);
                                        }
                                        bord.Width = (double)newSize.Width;
                                        bord.Height = (double)newSize.Height;
                                        // The frame is centred on the item's box by offsetting
                                        // half of each size difference, then turned by the item's
                                        // rotation about its centre.
                                        Canvas.SetLeft(bord, Canvas.GetLeft(itemQL) + (itemQL.Width - bord.Width) / 2);
                                        Canvas.SetTop(bord, Canvas.GetTop(itemQL) + (itemQL.Height - bord.Height) / 2);
                                        bord.RenderTransform = new TransformGroup();
                                        ((TransformGroup)bord.RenderTransform).Children.Add(new RotateTransform(((RectToImage)itemQL).Rotate));

                                        // A flip value of 0 means no flip and is replaced by 1;
                                        // any other value, such as -1, is used as the scale
                                        // factor, so the mirror is applied after the rotation in
                                        // the group.
                                        if (((RectToImage)itemQL).FlipX != 0 || ((RectToImage)itemQL).FlipY != 0)
                                        {
                                            ((TransformGroup)bord.RenderTransform).Children.Add(new ScaleTransform(((RectToImage)itemQL).FlipX == 0 ? 1 : ((RectToImage)itemQL).FlipX, ((RectToImage)itemQL).FlipY == 0 ? 1 : ((RectToImage)itemQL).FlipY));
                                        }
                                    }
                                    if (itemQL is ZentazoSegnaPosto)
                                    {
                                        // A placeholder's frame copies its size and position
                                        // exactly and turns by the placeholder's Angle about its
                                        // centre.
                                        bord.Width = ((ZentazoSegnaPosto)itemQL).Width;
                                        bord.Height = ((ZentazoSegnaPosto)itemQL).Height;
                                        Canvas.SetLeft(bord, Canvas.GetLeft(itemQL));
                                        Canvas.SetTop(bord, Canvas.GetTop(itemQL));
                                        bord.RenderTransformOrigin = new Point(.5, .5);
                                        bord.RenderTransform = new RotateTransform(((ZentazoSegnaPosto)itemQL).Angle);
                                    }
                                    if (itemQL is ZentazoElement)
                                    {
                                        ZentazoElement he = (ZentazoElement)itemQL;
                                        if (he.TypeElement == ZentazoElementType.UserText)
                                        {
                                            // User text is sized from WidthContent and
                                            // HeightContent rather than from the element's own
                                            // size. The frame turns light grey, and its inner
                                            // border holds a Viewbox that shrinks a bold, size-120
                                            // TEXT label, with 25-pixel side margins, into the
                                            // box.
                                            bord.Width = he.WidthContent;
                                            bord.Height = he.HeightContent;
                                            Canvas.SetLeft(bord, Canvas.GetLeft(itemQL));
                                            Canvas.SetTop(bord, Canvas.GetTop(itemQL));
                                            
                                            bord.Background = Brushes.LightGray;
                                            Viewbox panel = new Viewbox()
                                            {
                                                HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                                Margin = new Thickness(25, 0, 25, 0)
                                            };
                                            panel.Child = new TextBlock() { Text = "  TEXT  ", TextAlignment = TextAlignment.Center, FontWeight = FontWeights.Bold, FontSize = 120 };
                                            ((Border)bord.Child).Child = panel;
                                            bord.RenderTransformOrigin = new Point(.5, .5);
                                            bord.RenderTransform = new RotateTransform(he.Angle);
                                        }
                                    }
                                    cvsTmp.Children.Add(bord);
                                }
                            }
                            // Height follows the element's own ratio. The canvas is arranged at
                            // that size and then scaled from its top-left corner so its full size
                            // maps onto cvs; 793.7 pixels wide into a 72-pixel cvs gives a
                            // horizontal factor near 0.091.
                            cvsTmp.Height = cvsTmp.Width / Elemento.Rapporto;
                            cvsTmp.Arrange(new Rect(Utility.SizeSafe(cvsTmp.Width, cvsTmp.Height)));
                            cvsTmp.RenderTransform = new ScaleTransform(cvs.Width / cvsTmp.Width, cvs.Height / cvsTmp.Height);
                            cvsTmp.RenderTransformOrigin = new System.Windows.Point(0, 0);

                            // A second, independent copy of the template is parsed for the larger
                            // tooltip preview. The first copy goes into the thumbnail canvas, and
                            // a WPF element can have only one parent.
                            Canvas cvsNew = (Canvas)TorvoLin.LibriElement.PageBaseManager.UIFrormXamlString(Elemento.Xaml, false);
                            ql.Clear();
                            // This pass gathers only TxtImage and RectToImage, so placeholders and
                            // user text keep their own look in the preview.
                            foreach (UIElement item in cvsNew.Children)
                            {
                                if (item is CalroBex.VisualElement.ElementoImage)
                                {
                                    Panel.SetZIndex(item, -1);
                                }
                                if (item is CalroBex.VisualElement.TxtImage)
                                {
                                    ql.Add((FrameworkElement)item);
                                }
                                if (item is CalroBex.VisualElement.RectToImage)
                                {
                                    ql.Add((FrameworkElement)item);
                                }
                            }
                            // Only those two kinds were gathered, so every item reaching the else
                            // branch is a RectToImage, and the casts there rely on that.
                            foreach (FrameworkElement itemQL in ql)
                            {
                                //TxtImage --> Rimuovo elemento
                                if (itemQL is CalroBex.VisualElement.TxtImage)
                                {
                                    cvsNew.Children.Remove(itemQL);
                                }
                                else
                                {
                                    // An Image element is laid over each RectToImage, sized and
                                    // centred the same way as the thumbnail frame and carrying the
                                    // same rotation and flip transforms.
                                    System.Windows.Controls.Image im = new System.Windows.Controls.Image();
                                    System.Drawing.SizeF newSizeRect = new System.Drawing.SizeF((float)itemQL.Width, (float)itemQL.Height);
                                    if (Math.Abs(((RectToImage)itemQL).Rotate) == 90 || Math.Abs(((RectToImage)itemQL).Rotate) == 270)
                                    {
                                        newSizeRect = new System.Drawing.SizeF((float)itemQL.Height, (float)itemQL.Width);
                                    }
                                    newSize = ImageUtility.ImageGeometry.GetImageDimFromRotate(
                                        new System.Drawing.SizeF(newSizeRect.Width, newSizeRect.Height),
                                        new System.Drawing.SizeF(80, 61), ((RectToImage)itemQL).Rotate);
                                    im.RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);
                                    //Se non ruotata --> Dimensioni uguali alle condizioni base dell'imposizione
                                    if (Math.Abs(((RectToImage)itemQL).Rotate) == 0 || Math.Abs(((RectToImage)itemQL).Rotate) == 90 || Math.Abs(((RectToImage)itemQL).Rotate) == 270)
                                    {
                                        // Here the scaling fallback depends only on the item's own
                                        // rotation: 0, or 90 or 270 in either direction.
                                        newSize = ImageUtility.ImageGeometry.ScaleSizeF(new System.Drawing.SizeF(80, 61), newSizeRect.Width, newSizeRect.Height, true);
                                    }
                                    im.Width = (double)newSize.Width;
                                    im.Height = (double)newSize.Height;
                                    Canvas.SetLeft(im, Canvas.GetLeft(itemQL) + (itemQL.Width - im.Width) / 2);
                                    Canvas.SetTop(im, Canvas.GetTop(itemQL) + (itemQL.Height - im.Height) / 2);
                                    im.RenderTransform = new TransformGroup();
                                    ((TransformGroup)im.RenderTransform).Children.Add(new RotateTransform(((RectToImage)itemQL).Rotate));

                                    if (((RectToImage)itemQL).FlipX != 0 || ((RectToImage)itemQL).FlipY != 0)
                                    {
                                        ((TransformGroup)im.RenderTransform).Children.Add(new ScaleTransform(((RectToImage)itemQL).FlipX == 0 ? 1 : ((RectToImage)itemQL).FlipX, ((RectToImage)itemQL).FlipY == 0 ? 1 : ((RectToImage)itemQL).FlipY));
                                    }
                                    cvsNew.Children.Add(im);
                                }
                            }
                            // Both copies were sized the same way, so cvsNew's height can use
                            // cvsTmp's width. The preview is then scaled to 350 pixels wide and
                            // 350 / Rapporto tall, using the layout's Rapporto rather than the
                            // element's.
                            cvsNew.Width = Elemento.Width * 96.0 / 2.54; // Dimensioni da cm a pixel
                            cvsNew.Height = cvsTmp.Width / Elemento.Rapporto;

                            cvsNew.RenderTransform = new ScaleTransform(350.0 / cvsTmp.Width, 350.0 / Rapporto / cvsTmp.Height);
                            cvsNew.RenderTransformOrigin = new System.Windows.Point(0, 0);
                            // Only at this point does the scaled copy join cvs. If anything above
                            // threw, the catch skips this line and the saved thumbnail shows just
                            // the blank white frame.
                            cvs.Children.Add(cvsTmp);

                            //Elementi generici (evidenza)
                            var ttStyle = new Style() { TargetType = typeof(ToolTip) };
                            // The fx overlay is a translucent blue layer (alpha 80 of 255)
                            // covering cvs, with the label in its bottom-right corner.
                            if (hintPlaceholder != "")
                            {
                                Grid gr = new Grid()
                                {
                                    Background = new SolidColorBrush(Color.FromArgb(80, 80, 100, 200)),
                                    Width = cvs.Width,
                                    Height = cvs.Height
                                };
                                gr.Children.Add(new TextBlock()
                                {
                                    Text = hintPlaceholder,
                                    FontStyle = FontStyles.Italic,
                                    Foreground = new SolidColorBrush(Colors.Black),
                                    VerticalAlignment = System.Windows.VerticalAlignment.Bottom,
                                    HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                                    TextAlignment = TextAlignment.Right,
                                    FontSize = 15,
                                    Width = 20,
                                    Height = 20
                                });
                                hintPlaceholder = "";
                                cvs.Children.Add(gr);
                            }

                            // The tooltip is 360 wide and 360 / Rapporto tall, which leaves room
                            // around the 350-wide preview, and it clips anything larger. The PNG
                            // written below contains only the rendered canvas, not the tooltip.
                            var tt = new ToolTip();
                            tt.Content = cvsNew;
                            tt.Width = 360;
                            tt.Height = 360 / Rapporto;
                            tt.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Stretch;
                            tt.VerticalContentAlignment = System.Windows.VerticalAlignment.Stretch;
                            tt.Margin = new Thickness(3);
                            tt.ClipToBounds = true;
                            // An explicit Style, even an empty one, stops WPF from applying any
                            // implicit ToolTip style found in resources.
                            tt.Style = ttStyle;
                            cvsBase.ToolTip = tt;
                        }
                        catch
                        {
                            //Non è stato possibile caricare la grafica
                        }
                        // The Xaml branch saves and returns from inside the loop. Entries after
                        // the first Xaml one are therefore never drawn, and this entry's rd
                        // rectangle is not added. Saving happens even when loading the template
                        // failed.
                        ConvertToImage(cvsBase, url);
                        // The copy overwrites appUrl; if it throws, the freshly written url is
                        // returned instead.
                        try
                        {
                            File.Copy(url, appUrl, true);
                        }
                        catch { return url; }
                        return appUrl;

                    // Entry types other than these three draw nothing here; only their rd
                    // rectangle is added below.
                    default:
                        break;
                }
                // For Immagine and Testo entries, the bounding rectangle is added after the drawn
                // content, so it sits above it.
                cvs.Children.Add(rd);
            }

            cvs.ClipToBounds = true;

            //Salvo la grafica
            ConvertToImage(cvsBase, url);
            // This is the same save-and-copy sequence as the Xaml branch: ConvertToImage's result
            // is not checked, and a failed copy returns url.
            try
            {
                //Copio nell'AppPath.
                File.Copy(url, appUrl, true);
            }
            catch { return url; }
            return appUrl;
        }

        /// <summary>
        /// Renders a Canvas that is not part of any window into a PNG file and returns the file
        /// name. If any step throws, it returns an empty string instead, so no exception reaches
        /// the caller.
        /// </summary>
        private static string ConvertToImage(Canvas canvas, string newFileName)
        {
            try
            {
                // The canvas has never been through a window's layout pass, so it is arranged at
                // its own Width and Height first; otherwise its children would have no arranged
                // positions when rendered.
                canvas.Arrange(new Rect(Utility.SizeSafe(canvas.Width, canvas.Height)));

                // At 96 dpi one device-independent unit is one pixel. Width and Height are
                // truncated to int, so an 80 by 53.33 canvas gives an 80x53 bitmap.
                RenderTargetBitmap renderBitmap =
                 new RenderTargetBitmap(
                 (int)canvas.Width,
                 (int)canvas.Height,
                 96d, 96d, System.Windows.Media.PixelFormats.Pbgra32);
                renderBitmap.Clear();
                renderBitmap.Render(canvas);

                BitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(renderBitmap));

                // FileMode.Create replaces any existing file with the same name.
                using (FileStream stream = new FileStream(newFileName, FileMode.Create, FileAccess.Write))
                {
                    encoder.Save(stream);
                    stream.Close();
                }
                return newFileName;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Places live, editable WPF elements on cvs. Positions and sizes come from cvs.ActualWidth
        /// and ActualHeight, so cvs must already have been laid out; before that both are 0, and
        /// every element collapses to the top-left corner with zero size.
        /// </summary>
        public void CaricaGrafica(Canvas cvs)
        {
            FrameworkElement prevUI = null;
            foreach (LYElement Elemento in this._list)
            {
                try
                {
                    // Before each element, the shared z-index is advanced through the
                    // ObjectManager.aggiornaZindex delegate when one is set, or by incrementing
                    // ObjectManager.zIndex. Any exception from this is ignored, and the element is
                    // still added.
                    if (ObjectManager.aggiornaZindex != null) ObjectManager.aggiornaZindex();
                    else
                    {
                        ObjectManager.zIndex = ObjectManager.zIndex + 1;
                    }
                }
                catch { }
                switch (Elemento.Type)
                {
                    case ILYType.Immagine:
                        {
                            // An image slot is an empty RectToImage carrying the element's
                            // rotation; its size and position are set after the switch.
                            prevUI = new RectToImage();
                            ((RectToImage)prevUI).Rotate = Elemento.Rotate;
                        }
                        break;
                    case ILYType.Testo:
                        {
                            prevUI = new ElementoTesto();
                            // WPF names must start with a letter or underscore, so the GUID is
                            // passed through Utility.RemoveSpecialCharacters and prefixed with
                            // rich, which gives each text box its own name.
                            prevUI.Name = "rich" + Utility.RemoveSpecialCharacters(Guid.NewGuid().ToString());
                            prevUI.RenderTransformOrigin = new Point(0.5, 0.5);
                            // The transform group holds Rotate, Scale and Skew in that order. The
                            // ElementManager overload of CaricaGrafica reads Children[0] of a text
                            // content's group as a RotateTransform, so the rotation has to stay
                            // first.
                            prevUI.RenderTransform = new TransformGroup();
                            ((TransformGroup)prevUI.RenderTransform).Children.Add(new RotateTransform());
                            ((TransformGroup)prevUI.RenderTransform).Children.Add(new ScaleTransform());
                            ((TransformGroup)prevUI.RenderTransform).Children.Add(new SkewTransform());
                            prevUI.MinWidth = prevUI.MinHeight = 40;

                            // Setting the text of a range spanning the whole document replaces its
                            // content with the prompt.
                            new TextRange(((ElementoTesto)prevUI).Document.ContentStart, ((ElementoTesto)prevUI).Document.ContentEnd).Text = "<Fai doppio click ed inserisci il tuo testo>";

                            // From here prevUI refers to the GenericContainer wrapper, which is
                            // what gets positioned and added below.
                            prevUI = new GenericContainer(prevUI);
                        }
                        break;
                    case ILYType.Xaml:
                        {
                            // The template's full size in pixels (canvasSize) is Width centimetres
                            // at 96 dpi; 42 cm with Rapporto 2 gives about 1587.4 by 793.7.
                            Canvas cvsTmp = (Canvas)TorvoLin.LibriElement.PageBaseManager.UIFrormXamlString(Elemento.Xaml, false);
                            //Carico i componenti previsti nel template
                            Rect canvasSize = new Rect(0, 0, Elemento.Width * 96.0 / 2.54, Elemento.Width / Elemento.Rapporto * 96.0 / 2.54); //Dimensioni sempre come coperta*2
                            Rect canvasBackSize = new Rect(Elemento.Width * 96.0 / 2.54 + 100, Elemento.Width / Elemento.Rapporto * 96.0 / 2.54 + 100, Elemento.Width * 96.0 / 2.54, Elemento.Width / Elemento.Rapporto * 96.0 / 2.54);
                            Rect graphCanvasSize = new Rect(0, 0, cvs.ActualWidth, cvs.ActualHeight);
                            Rect graphCanvasBackSize = new Rect(cvs.ActualWidth + 100, cvs.ActualHeight + 100, cvs.ActualWidth, cvs.ActualHeight);

                            List<UIElement> listFront = new List<UIElement>();
                            List<UIElement> listBack = new List<UIElement>();
                            // A non-null Tag on the template canvas is converted to a number and
                            // used as a spine width in template pixels. The front face ends Tag /
                            // 2 before the centre, and the back face starts Tag / 2 after it, so
                            // with 1587.4 total and Tag 40 the front is 773.7 wide and the back
                            // starts at 813.7. cvs must then contain a Rectangle named dorso, or
                            // FindName returns null and reading its Width throws.
                            if (cvsTmp.Tag != null)
                            {
                                //cvsTmp contiene gli elementi stampabili (Tipo DevExpress).
                                //Effettua il rebase ed assegnazione in base alle diverse facciate
                                canvasSize.Width = canvasSize.Width / 2;
                                canvasBackSize = new Rect(canvasSize.Width + Convert.ToDouble(cvsTmp.Tag) / 2, 0, Elemento.Width * 96.0 / 2.54, Elemento.Width / Elemento.Rapporto * 96.0 / 2.54); //Dimensioni sempre come coperta*2
                                canvasSize.Width = canvasSize.Width - (Convert.ToDouble(cvsTmp.Tag) / 2);
                                canvasBackSize.Width = canvasSize.Width;

                                graphCanvasSize.Width = canvasSize.Width / 2;
                                graphCanvasBackSize = new Rect(graphCanvasSize.Width + ((Rectangle)cvs.FindName("dorso")).Width / 2, 0, Elemento.Width * 96.0 / 2.54, Elemento.Width / Elemento.Rapporto * 96.0 / 2.54); //Dimensioni sempre come coperta*2
                                graphCanvasSize.Width = graphCanvasSize.Width - (((Rectangle)cvs.FindName("dorso")).Width / 2);
                                graphCanvasBackSize.Width = graphCanvasSize.Width;
                            }

                            // A child goes to the front list when its top-left corner lies inside
                            // the front rectangle, left of it, or above it within its width; all
                            // others go to the back list. A child with no Canvas.Left or
                            // Canvas.Top set has NaN coordinates, fails every test and is treated
                            // as back.
                            foreach (UIElement item in cvsTmp.Children)
                            {
                                Point point = new Point(Canvas.GetLeft(item), Canvas.GetTop(item));
                                if (canvasSize.Contains(point) || point.X < 0 || point.X < canvasSize.Width && point.Y < 0)
                                {
                                    listFront.Add(item);
                                }
                                else listBack.Add(item);
                            }
                            // The horizontal ratio is cvs width over the full template width, and
                            // the vertical ratio is cvs height over the template height; 800 over
                            // 1587.4 gives about 0.504.
                            double rapportoW = cvs.ActualWidth / (Elemento.Width * 96.0 / 2.54);
                            double rapportoH = graphCanvasSize.Height / canvasSize.Height;
                            foreach (var item in listFront)
                            {
                                // Each child is detached from cvsTmp before joining cvs, because a
                                // WPF element can have only one parent. The lists were filled
                                // first so that Children is not changed while it is being
                                // enumerated. Size and position are then multiplied by the two
                                // ratios.
                                cvsTmp.Children.Remove(item);
                                ((FrameworkElement)item).Width = ((FrameworkElement)item).Width * rapportoW;
                                ((FrameworkElement)item).Height = ((FrameworkElement)item).Height * rapportoH;

                                Canvas.SetLeft(item, Canvas.GetLeft(item) * rapportoW);
                                Canvas.SetTop(item, Canvas.GetTop(item) * rapportoH);

                                // Images are pushed behind everything else at ZIndex -1. Text
                                // boxes are wrapped in a GenericContainer before being added, as
                                // in the Testo case.
                                if (item is RectToImage)
                                {
                                    Panel.SetZIndex(item, -1);
                                }
                                if (item is ElementoTesto)
                                {
                                    cvs.Children.Add(new GenericContainer((FrameworkElement)item));
                                }
                                else cvs.Children.Add(item);
                            }
                            foreach (var item in listBack)
                            {
                                cvsTmp.Children.Remove(item);
                                ((FrameworkElement)item).Width = ((FrameworkElement)item).Width * rapportoW;
                                ((FrameworkElement)item).Height = ((FrameworkElement)item).Height * rapportoH;
                                double dorsoL = 0;

                                if (cvsTmp.Tag != null)
                                {
                                    // With a spine Tag, back-face children are first shifted left
                                    // by half the template spine minus half the on-screen dorso
                                    // width, before the ratio is applied; Tag 40 and a dorso 20
                                    // wide give a 10-pixel shift. Without a Tag, no shift is made.
                                    dorsoL = Convert.ToDouble(cvsTmp.Tag) / 2 - ((Rectangle)cvs.FindName("dorso")).Width / 2;
                                }

                                Canvas.SetLeft(item, (Canvas.GetLeft(item) - dorsoL) * rapportoW);
                                Canvas.SetTop(item, Canvas.GetTop(item) * rapportoH);

                                if (item is RectToImage)
                                {
                                    Panel.SetZIndex(item, -1);
                                }
                                if (item is ElementoTesto)
                                {
                                    cvs.Children.Add(new GenericContainer((FrameworkElement)item));
                                }
                                else cvs.Children.Add(item);
                            }
                            // Returning here ends the whole method, so entries after the first
                            // Xaml one are not placed, and the common positioning below is skipped
                            // for this entry.
                            return;
                        }
                    default:
                        break;
                }
                // Position uses fractions of the laid-out canvas, while height comes from the
                // element's width and Rapporto rather than from the canvas height; with
                // ActualWidth 600, Width 0.5 and Rapporto 1.5 the element is 300x200.
                Canvas.SetLeft(prevUI, cvs.ActualWidth * Elemento.X);
                Canvas.SetTop(prevUI, cvs.ActualHeight * Elemento.Y);
                prevUI.Width = cvs.ActualWidth * Elemento.Width;
                prevUI.Height = prevUI.Width / Elemento.Rapporto;
                cvs.Children.Add(prevUI);

                // An exact type test, so only image slots qualify, since text boxes are
                // GenericContainer by now. IdElement is the first index of this entry in the list.
                // The paired TxtImage is added after the slot, so it sits above it, and the slot
                // keeps the TxtImage's Name in NomeElemento.
                if (prevUI.GetType() == typeof(RectToImage))
                {
                    ((RectToImage)prevUI).IdElement = this._list.IndexOf(Elemento);
                    TxtImage et = new TxtImage((RectToImage)prevUI);

                    ((RectToImage)prevUI).NomeElemento = et.Name;

                    cvs.Children.Add(et);
                }
            }
        }

        /// <summary>
        /// Adds the layout to Manager as placeholders and user-text elements, scaled to dim. Unlike
        /// the Canvas overload, it has no try blocks and keeps going after Xaml entries, so every
        /// entry is processed; any exception, such as a template whose root is not a Canvas,
        /// reaches the caller.
        /// </summary>
        public void CaricaGrafica(GarbeRel.ElementManager Manager, System.Windows.Size dim)
        {
            //aggiungo elementi in base all'ordine col quale li ho messi nella lista
            foreach (LYElement Elemento in this._list)
            {
                //Vettoriale elementi di grafica
                switch (Elemento.Type)
                {
                    case ILYType.Immagine:

                        // Position uses dim's width and height separately, but both sides of the
                        // size come from dim.Width, with height as width / Rapporto, so the
                        // element keeps its proportions whatever dim's aspect.
                        GarbeRel.ZentazoSegnaPosto sp = Manager.AggiungiSegnaposto(
                            new System.Windows.Point(dim.Width * Elemento.X, dim.Height * Elemento.Y),
                            Utility.SizeSafe(dim.Width * Elemento.Width, dim.Width * Elemento.Width / Elemento.Rapporto));
                        sp.Angle = Elemento.Rotate;
                        break;
                    case ILYType.Testo:
                        // Text is added empty and then given its content size and angle, using the
                        // same width-based size as an image placeholder.
                        ZentazoElement h = Manager.AggiungiElemento("",
                            new System.Windows.Point(dim.Width * Elemento.X, dim.Height * Elemento.Y), ZentazoElementType.UserText, "");
                        Size newSizeText = Utility.SizeSafe(dim.Width * Elemento.Width, dim.Width * Elemento.Width / Elemento.Rapporto);
                        h.WidthContent = newSizeText.Width;
                        h.HeightContent = newSizeText.Height;
                        h.Angle = Elemento.Rotate;
                        break;
                    case ILYType.Xaml:
                        //Carico la grafica
                        Canvas cvsTmp = (Canvas)TorvoLin.LibriElement.PageBaseManager.UIFrormXamlString(Elemento.Xaml, false);
                        // Template pixels are Width centimetres at 96 dpi. rapportoW and rapportoH
                        // map them onto dim separately, so a 793.7-pixel-wide template drawn into
                        // a 400-wide dim gives about 0.504.
                        Rect canvasSize = new Rect(0, 0, Elemento.Width * 96.0 / 2.54, Elemento.Width / Elemento.Rapporto * 96.0 / 2.54);
                        Rect canvasBack = new Rect(0, 0, dim.Width, dim.Height);
                        double rapportoW = canvasBack.Width / canvasSize.Width;
                        double rapportoH = canvasBack.Height / canvasSize.Height;

                        // New user-text elements made from this template are collected and passed
                        // to OrdinaAvantiTutto(true) only after every child of the template has
                        // been added.
                        List<ZentazoElement> tmpTexts = new List<ZentazoElement>();
                        foreach (var item in cvsTmp.Children)
                        {
                            if (item is RectToImage)
                            {
                                RectToImage r = (RectToImage)item;
                                System.Drawing.SizeF newSizeRect = new System.Drawing.SizeF((float)r.Width, (float)r.Height);
                                // For rotations of 90 or 270 in either direction, width and height
                                // are swapped (100x50 becomes 50x100) before GetImageDimFromRotate
                                // fits them against the unswapped size.
                                if (Math.Abs(r.Rotate) == 90 || Math.Abs(r.Rotate) == 270)
                                {
                                    newSizeRect = new System.Drawing.SizeF((float)r.Height, (float)r.Width);
                                }
                                System.Drawing.SizeF newSize = ImageUtility.ImageGeometry.GetImageDimFromRotate(
                                    new System.Drawing.SizeF(newSizeRect.Width, newSizeRect.Height),
                                    new System.Drawing.SizeF((float)r.Width, (float)r.Height), r.Rotate);
                                // adjustPos is half the difference between the swapped box and the
                                // fitted size, scaled to dim, and it is added to the scaled
                                // top-left corner so the placeholder is centred on the item's box.
                                Point adjustPos = new System.Windows.Point((newSizeRect.Width - newSize.Width) / 2 * rapportoW, (newSizeRect.Height - newSize.Height) / 2 * rapportoH);
                                Manager.AggiungiSegnaposto(
                                    new System.Windows.Point(Canvas.GetLeft((UIElement)item) * rapportoW + adjustPos.X,
                                        Canvas.GetTop((UIElement)item) * rapportoH + adjustPos.Y),
                                    Utility.SizeSafe(newSize.Width * rapportoW, newSize.Height * rapportoH)).Angle = ((RectToImage)item).Rotate;
                            }
                            else if (item is GenericContainer)
                            {
                                GenericContainer g = (GenericContainer)item;
                                if (g.Type == GenericContainerType.Text)
                                {
                                    // The angle is read from the first child of the content's
                                    // TransformGroup, matching the Rotate-first order used when
                                    // text boxes are built; any other kind of RenderTransform
                                    // makes these casts throw.
                                    double aRot = ((RotateTransform)((TransformGroup)g.ContentElement.RenderTransform).Children[0]).Angle;
                                    System.Drawing.SizeF newSizeRect = new System.Drawing.SizeF((float)g.Width, (float)g.Height);
                                    if (Math.Abs(aRot) == 90 || Math.Abs(aRot) == 270)
                                    {
                                        newSizeRect = new System.Drawing.SizeF((float)g.Height, (float)g.Width);
                                    }
                                    System.Drawing.SizeF newSize = ImageUtility.ImageGeometry.GetImageDimFromRotate(
                                        new System.Drawing.SizeF(newSizeRect.Width, newSizeRect.Height),
                                        new System.Drawing.SizeF((float)g.Width, (float)g.Height), aRot);
                                    Point adjustPos = new System.Windows.Point((newSizeRect.Width - newSize.Width) / 2 * rapportoW, (newSizeRect.Height - newSize.Height) / 2 * rapportoH);
                                    ZentazoElement hUT = Manager.AggiungiElemento("",
                                        new System.Windows.Point(Canvas.GetLeft((UIElement)item) * rapportoW + adjustPos.X,
                                            Canvas.GetTop((UIElement)item) * rapportoH + adjustPos.Y), ZentazoElementType.UserText, "");
                                    hUT.WidthContent = newSize.Width * rapportoW;
                                    hUT.HeightContent = newSize.Height * rapportoH;
                                    hUT.Angle = 0;  // Ruoto solo il content
                                }
                            }
                            else if (item is ZentazoSegnaPosto)
                            {
                                ZentazoSegnaPosto sp1 = (ZentazoSegnaPosto)item;
                                ZentazoSegnaPosto newSp = Manager.AggiungiSegnaposto(
                                    new System.Windows.Point(sp1.Position.X * rapportoW, sp1.Position.Y * rapportoH),
                                    Utility.SizeSafe(sp1.Width * rapportoW, sp1.Height * rapportoH));
                                // For single-page compositions, the placeholder's original
                                // position and size replace the scaled values just passed to
                                // AggiungiSegnaposto. Angle, graphics, frame, mask, effect and
                                // border settings are copied in every case.
                                if (Manager.InfoTipoComposizione.TipoComposizione == TipiComposizione.SinglePage)
                                {
                                    newSp.Position = sp1.Position;
                                    newSp.Height = sp1.Height;
                                    newSp.Width = sp1.Width;
                                }
                                newSp.Angle = sp1.Angle;
                                newSp.IdGrafica = sp1.IdGrafica;
                                newSp.PathCornice = sp1.PathCornice;
                                newSp.PathMaschera = sp1.PathMaschera;
                                newSp.NomeEffect = sp1.NomeEffect;
                                newSp.ColoreBordo = sp1.ColoreBordo;
                                newSp.MediaEffect = sp1.MediaEffect;
                                newSp.BrushBorder = sp1.BrushBorder;
                                newSp.ThicknessBorder = sp1.ThicknessBorder;
                            }
                            else if (item is ZentazoElement)
                            {
                                ZentazoElement h1 = (ZentazoElement)item;
                                if (h1.TypeElement == ZentazoElementType.UserText)
                                {
                                    ZentazoElement hNew = Manager.AggiungiElemento("",
                                        new System.Windows.Point(h1.Position.X * rapportoW, h1.Position.Y * rapportoH), ZentazoElementType.UserText, "");
                                    hNew.WidthContent = h1.WidthContent * rapportoW;
                                    hNew.HeightContent = h1.HeightContent * rapportoH;
                                    hNew.Angle = h1.Angle;
                                    // Template text gets fixed styling: Arial, line spacing 1,
                                    // centred, and a font size of 22 divided by
                                    // Manager.ZoomFactor, which gives 11 at a zoom factor of 2.
                                    hNew.Interlinea = 1;
                                    hNew.UpdateText(TextElement.FontFamilyProperty, new FontFamily("Arial"));
                                    hNew.UpdateText(TextElement.FontSizeProperty, 22 / Manager.ZoomFactor);
                                    hNew.UpdateText(TextBlock.TextAlignmentProperty, TextAlignment.Center);
                                    tmpTexts.Add(hNew);
                                }
                            }
                        }
                        foreach (var item in tmpTexts) { item.OrdinaAvantiTutto(true); }
                        break;
                    default:
                        break;
                }
            }

        }

        /// <summary>
        /// Rettangoli equivalenti segnaposto e testo
        /// </summary>
        /// <param name="dim"></param>
        /// <returns></returns>
        public List<object[]> CaricaGrafica(System.Windows.Size dim)
        {
            // Builds no elements. It returns one object array per slot, holding the kind
            // ("segnaposto" or "testo"), a Rect in dim's space and the rotation, using the same
            // scaling rules as the ElementManager overload.
            List<object[]> lRet = new List<object[]>();
            //aggiungo elementi in base all'ordine col quale li ho messi nella lista
            foreach (LYElement Elemento in this._list)
            {
                //Vettoriale elementi di grafica
                switch (Elemento.Type)
                {
                    case ILYType.Immagine:

                        lRet.Add(new object[] { "segnaposto", 
                            new Rect(new System.Windows.Point(dim.Width * Elemento.X, dim.Height * Elemento.Y),
                            Utility.SizeSafe(dim.Width * Elemento.Width, dim.Width * Elemento.Width / Elemento.Rapporto)),
                            Elemento.Rotate});
                        break;
                    case ILYType.Testo:

                        // The size passes through SizeSafe twice; the second call receives the
                        // width and height the first call returned.
                        Size newSize1 = Utility.SizeSafe(dim.Width * Elemento.Width, dim.Width * Elemento.Width / Elemento.Rapporto);
                        lRet.Add(new object[] {
                            "testo", 
                            new Rect(new System.Windows.Point(dim.Width * Elemento.X, dim.Height * Elemento.Y),
                            Utility.SizeSafe(newSize1.Width, newSize1.Height)),
                            Elemento.Rotate
                        });
                        break;
                    case ILYType.Xaml:

                        Canvas cvsTmp = (Canvas)TorvoLin.LibriElement.PageBaseManager.UIFrormXamlString(Elemento.Xaml, false);
                        Rect canvasSize = new Rect(0, 0, Elemento.Width * 96.0 / 2.54, Elemento.Width / Elemento.Rapporto * 96.0 / 2.54);
                        Rect canvasBack = new Rect(0, 0, dim.Width, dim.Height);
                        double rapportoW = canvasBack.Width / canvasSize.Width;
                        double rapportoH = canvasBack.Height / canvasSize.Height;

                        // Unlike the ElementManager overload, GenericContainer children are
                        // ignored here, and every ZentazoElement becomes a testo entry whatever
                        // its TypeElement, sized from WidthContent and HeightContent.
                        foreach (var item in cvsTmp.Children)
                        {
                            if (item is RectToImage)
                            {
                                RectToImage r = (RectToImage)item;
                                System.Drawing.SizeF newSizeRect = new System.Drawing.SizeF((float)r.Width, (float)r.Height);
                                if (Math.Abs(r.Rotate) == 90 || Math.Abs(r.Rotate) == 270)
                                {
                                    newSizeRect = new System.Drawing.SizeF((float)r.Height, (float)r.Width);
                                }
                                System.Drawing.SizeF newSize = ImageUtility.ImageGeometry.GetImageDimFromRotate(
                                    new System.Drawing.SizeF(newSizeRect.Width, newSizeRect.Height),
                                    new System.Drawing.SizeF((float)r.Width, (float)r.Height), r.Rotate);
                                Point adjustPos = new System.Windows.Point((newSizeRect.Width - newSize.Width) / 2 * rapportoW, (newSizeRect.Height - newSize.Height) / 2 * rapportoH);
                                lRet.Add(new object[] { "segnaposto",
                                    new Rect(new System.Windows.Point(Canvas.GetLeft((UIElement)item) * rapportoW + adjustPos.X, Canvas.GetTop((UIElement)item) * rapportoH + adjustPos.Y),
                                        Utility.SizeSafe(newSize.Width * rapportoW, newSize.Height * rapportoH)),
                                        ((RectToImage)item).Rotate});
                            }
                            else if (item is ZentazoSegnaPosto)
                            {
                                ZentazoSegnaPosto sp = (ZentazoSegnaPosto)item;
                                lRet.Add(new object[]{
                                    "segnaposto",
                                    new Rect(
                                        new System.Windows.Point(sp.Position.X * rapportoW, sp.Position.Y * rapportoH),
                                        Utility.SizeSafe(sp.Width * rapportoW, sp.Height * rapportoH)),
                                    sp.Angle
                                });
                            }
                            else if (item is ZentazoElement)
                            {
                                ZentazoElement h = (ZentazoElement)item;
                                lRet.Add(new object[]{
                                    "testo", new Rect(
                                        new System.Windows.Point(h.Position.X * rapportoW, h.Position.Y * rapportoH),
                                        Utility.SizeSafe(h.WidthContent * rapportoW, h.HeightContent * rapportoH)),
                                        h.Angle});
                            }
                        }

                        break;
                    default:
                        break;
                }
            }
            // An empty layout, or Xaml templates with no matching children, gives an empty list
            // rather than null.
            return lRet;

        }

        public Double DorsoCop
        {
            get;
            set;
        }

        public Double Risvolto
        {
            get;
            set;
        }

    }
}
