/*
 * Renders the pages of an XPS document to image files and crops images taken from pages. The file
 * and stream overloads open the document and pass it to the XpsDocument overload. That overload
 * renders each page through the DocumentPage overload, which names files as path + page number +
 * extension. Before a page is drawn, its non-text containers that carry an opacity mask are
 * swapped for PNG snapshots of themselves. The canvas is then scaled so that its longer side is
 * 1024 pixels. The crop methods cut a rectangle or the right half out of an image that is already
 * on disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Xps.Packaging;
using CalroBex.VisualElement;
using System.Windows.Xps.Serialization;
using Ionic.Zip;
using System.IO.Packaging;



namespace CalroBex.ServerPrinter
{
    public class XPSConversion
    {
        #region [  SaveXpsPageToImage to WPF   ]

        /// <summary>
        /// Returns the number of pages written. The XpsDocument is disposed when the rendering
        /// finishes.
        /// </summary>
        public static int SaveXpsPageToImage(string xpsFileName, string path, string extension)
        {
            using (XpsDocument xpsDoc = new XpsDocument(xpsFileName, FileAccess.Read))
            {
                return SaveXpsPageToImage(xpsDoc, path, extension);
            }
        }

        /// <summary>
        /// The stream must hold an existing package, because it is opened with FileMode.Open.
        /// </summary>
        public static int SaveXpsPageToImage(Stream stream, string path, string extension)
        {
            using (Package pkg = Package.Open(stream, FileMode.Open))
            {
                return SaveXpsPageToImage(new XpsDocument(pkg), path, extension);
            }
        }


        /// <summary>
        /// The page count is taken from the first referenced FixedDocument, but each page is
        /// fetched through the sequence paginator. With path "pag" and extension ".png", the files
        /// are pag0.png, pag1.png and so on.
        /// </summary>
        public static int SaveXpsPageToImage(XpsDocument xpsDoc, string path, string extension)
        {

            var fixedDocSeq = xpsDoc.GetFixedDocumentSequence();
            var fixedDoc = fixedDocSeq.References[0].GetDocument(false);
            int pageCount = fixedDoc.Pages.Count;

            for (int pageNum = 0; pageNum < pageCount; pageNum++)
            {
                SaveXpsPageToImage(fixedDocSeq.DocumentPaginator.GetPage(pageNum), path + pageNum + extension);

            }
            return pageCount;

        }

        /// <summary>
        /// This method changes the page's own visual: it replaces canvas children, sets a scale
        /// transform and resizes the FixedPage.
        /// </summary>
        public static void SaveXpsPageToImage(DocumentPage page, string filename)
        {
            // The longer side becomes 1024 pixels and the aspect ratio is kept. A 1123×794 page
            // gives 1024×724.0, and a portrait 794×1123 page gives about 724.0×1024.
            double beng = 1024;
            double alt = beng / (page.Size.Width / page.Size.Height);
            if (page.Size.Width < page.Size.Height)
            {

                alt = 1024;
                beng = alt / (page.Size.Height / page.Size.Width);
            }
            // The page visual is assumed to be a FixedPage whose first child is a Canvas; any
            // other shape makes the cast throw.
            Canvas cnv = (Canvas)((FixedPage)(page.Visual)).Children[0];
            List<UIElement[]> backUpItemContainer = new List<UIElement[]>();
            foreach (object uie in cnv.Children)
            {
                if (uie is GenericContainer)
                {
                    GenericContainer itemContainer = (GenericContainer)uie;
                    // Only non-text elements whose parent has an OpacityMask are rasterized. The
                    // pair is stored here because the Children collection cannot be changed while
                    // the foreach is enumerating it.
                    if (!(itemContainer.ContentElement is ElementoTesto) && ((UIElement)itemContainer.ContentElement.Parent).OpacityMask != null)
                    {
                        itemContainer.InvalidateArrange();
                        itemContainer.UpdateLayout();
                        // The snapshot is drawn at 96 DPI with the container's own width and
                        // height, which are truncated to whole pixels.
                        RenderTargetBitmap rtb = new RenderTargetBitmap((int)itemContainer.Width, (int)itemContainer.Height, 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
                        DrawingVisual drawingVisual = new DrawingVisual();
                        using (DrawingContext drawingContext = drawingVisual.RenderOpen())
                        {
                            VisualBrush vb = new VisualBrush(itemContainer);
                            drawingContext.DrawRectangle(vb, null, new Rect(new Point(), new Size(itemContainer.Width, itemContainer.Height)));
                        }
                        rtb.Render(drawingVisual);

                        BitmapEncoder encoder = new PngBitmapEncoder();
                        encoder.Frames.Add(BitmapFrame.Create(rtb));
                        BitmapImage bmp = new BitmapImage();
                        using (BinaryWriter sw = new BinaryWriter(new MemoryStream()))
                        {
                            encoder.Save(sw.BaseStream);
                            sw.BaseStream.Position = 0;
                            bmp.BeginInit();
                            bmp.StreamSource = sw.BaseStream;
                            // OnLoad decodes the whole PNG during EndInit, so the bitmap stays
                            // usable after the memory stream is closed.
                            bmp.CacheOption = BitmapCacheOption.OnLoad;
                            bmp.EndInit();
                            sw.Close();
                        }




                        Image img = new Image();
                        img.Source = bmp;
                        img.Width = itemContainer.Width;
                        img.Height = itemContainer.Height;
                        // The replacement Image copies the container's size, transform, Canvas
                        // position and Z-order, so it sits exactly where the original was.
                        img.RenderTransformOrigin = itemContainer.RenderTransformOrigin;
                        img.RenderTransform = itemContainer.RenderTransform;
                        Canvas.SetLeft(img, Canvas.GetLeft(itemContainer));
                        Canvas.SetTop(img, Canvas.GetTop(itemContainer));
                        Panel.SetZIndex(img, Panel.GetZIndex(itemContainer));

                        backUpItemContainer.Add(new UIElement[] { itemContainer, img });
                    }
                }
            }

            foreach (UIElement[] item in backUpItemContainer)
            {
                cnv.Children.Remove(item[0]);
                cnv.Children.Add(item[1]);
            }

            // The canvas is arranged at the target pixel size and scaled from page units. The DPI
            // passed to the bitmap is 96 multiplied by the same scale factors.
            cnv.Arrange(new Rect(0, 0, beng, alt));
            cnv.RenderTransform = new ScaleTransform(beng / page.Size.Width, alt / page.Size.Height);
            ((FixedPage)(page.Visual)).Width = beng;
            ((FixedPage)(page.Visual)).Height = alt;


            var rtb2 = new RenderTargetBitmap((int)beng, (int)alt, 96 * ((ScaleTransform)(cnv.RenderTransform)).ScaleX, 96 * ((ScaleTransform)(cnv.RenderTransform)).ScaleY, System.Windows.Media.PixelFormats.Pbgra32);

            rtb2.Render(cnv);

            // The encoder is chosen from the extension of the output file name. An existing file
            // with that name is overwritten.
            BitmapEncoder encoder2 = ImageUtility.ImageManipulation.GetEncoder((new FileInfo(filename).Extension));
            encoder2.Frames.Add(BitmapFrame.Create(rtb2));

            using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                encoder2.Save(fs);
                fs.Close();
            }

        }

        #endregion

        #region   [   SaveXpsPageToImageCrop to WPF  ]

        /// <summary>
        /// The rectangle is in the source image's pixels. The crop is cloned as 32-bit
        /// premultiplied ARGB and saved to filenamea.
        /// </summary>
        public static void SaveXpsPageToImageCrop(string filename, string filenamea, Rect rct)
        {
            using (System.Drawing.Bitmap bg = (System.Drawing.Bitmap)System.Drawing.Image.FromFile(filename))
            {
                System.Drawing.RectangleF recte = new System.Drawing.RectangleF((float)rct.X, (float)rct.Y, (float)rct.Width, (float)rct.Height);
                bg.Clone(recte, System.Drawing.Imaging.PixelFormat.Format32bppPArgb).Save(filenamea);
            }
        }

        /// <summary>
        /// The page supplies only its size. The pixels come from copertina.jpg in the same folder
        /// as filename, which must already exist.
        /// </summary>
        public static void SaveXpsPageToImageCrop(DocumentPage page, string filename, Rect rct)
        {
            BitmapImage source = new BitmapImage();
            source.BeginInit();
            source.UriSource = new Uri(new FileInfo(filename).DirectoryName + "\\copertina.jpg");
            source.CacheOption = BitmapCacheOption.OnLoad;
            source.EndInit();

            double beng = 1024;
            double alt = beng / (page.Size.Width / page.Size.Height);
            if (page.Size.Width < page.Size.Height)
            {
                alt = 1024;
                beng = alt / (page.Size.Height / page.Size.Width);
            }

            // Keeps the right half of the image. For a 1024×724 size the rectangle is x 512, y 0,
            // width 511, height 723, and (int)beng is divided as an integer.
            CroppedBitmap cBmp = new CroppedBitmap(source, new Int32Rect((int)beng / 2, 0, (int)beng / 2 - 1, (int)alt - 1));

            BitmapEncoder encoder2 = ImageUtility.ImageManipulation.GetEncoder((new FileInfo(filename).Extension));
            encoder2.Frames.Add(BitmapFrame.Create(cBmp));

            using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                encoder2.Save(fs);
                fs.Close();
            }
        }
        #endregion
    }
}
