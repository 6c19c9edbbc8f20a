/*
 * Converts stored page XAML into live WPF canvases and back, and prepares those canvases for
 * editing, printing, scaling or photo export. The text loaders first patch the XAML: image paths,
 * stray ampersands, "%20" and fixed fragments. They then parse it with XamlReader and hand the
 * Canvas to a GarbeRel.ElementManager, whose CVSParent is set before any of its Init or Scala
 * calls. Several loaders share a pass that swaps each GraficaSfondo for a fresh copy sized to the
 * target surface and sinks it below the other children, and some of them also drop DragSelector
 * children. The static StManager links LoadFromXaml and LoadPage(Libro, ...), which start graphics
 * downloads, to the completion handler that later runs on the canvas dispatcher. Web page
 * descriptions are built element by element instead, with pixel coordinates converted to 96-DPI
 * units.
 */
using CommonData;
using FxTool.DataModel;
using TorvoLin.GraficheElement;
using TorvoLin.Manager;
using TorvoLin.ViewModel;
using GarbeRel;
using RenteTor;
using ImageUtility;
using CalroBex;
using CalroBex.LibriElement;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Xml;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Windows.Media.Color;
using Image = System.Windows.Controls.Image;
using Rectangle = System.Drawing.Rectangle;
using Stretch = System.Windows.Media.Stretch;
using Utility = CommonData.Utility;

namespace TorvoLin.LibriElement
{
    /// <summary>
    /// Every member is static. The only state kept between calls is in the two static fields, so
    /// all callers, on any thread, share StManager.
    /// </summary>
    public class PageBaseManager
    {
        /// <summary>
        /// Read once, when the type is initialised, from Resolution.DPI. LoadFromXaml passes it to
        /// the server init truncated to int, and LoadPage(Libro, ...) uses it to convert the page
        /// surface from centimetres to pixels.
        /// </summary>
        private static double DPIBase = Resolution.DPI;
        /// <summary>
        /// LoadFromXaml and LoadPage(Libro, ...) set this to null before parsing and to their own
        /// manager afterwards. sync_DownloadGraficheCompleted reads it when a download finishes, so
        /// it updates whichever manager the latest of those loads stored.
        /// </summary>
        static GarbeRel.ElementManager StManager = null;

        /// <summary>
        /// Serializes an object to indented XAML text with each attribute on its own line. Fragment
        /// conformance stops XmlWriter from requiring a complete single-root document.
        /// </summary>
        static string Serialize(object toSerialize)
        {
            XmlWriterSettings ws = new XmlWriterSettings();
            ws.Indent = true;
            ws.NewLineOnAttributes = true;

            ws.ConformanceLevel = ConformanceLevel.Fragment;

            StringBuilder strbuild = new StringBuilder();
            using (XmlWriter xw = XmlWriter.Create(strbuild, ws))
            {
                var xdsm = new XamlDesignerSerializationManager(xw);
                // Expression mode writes bindings and other expressions as markup expressions
                // instead of their current evaluated values.
                xdsm.XamlWriterMode = XamlWriterMode.Expression;
                XamlWriter.Save(toSerialize, xdsm); // Serialization here!
                // Closing flushes everything into the StringBuilder before it is read at the
                // return.
                xw.Close();
            }

            return strbuild.ToString();
        }

        /// <summary>
        /// Serializes a page canvas for storage after clearing its context menus and switching PDF
        /// children to their save-mode display. A null argument gives an empty string. Any other
        /// argument is cast to Canvas, so a UIElement that isn't a Canvas throws
        /// InvalidCastException.
        /// </summary>
        public static string XamlFromUI(UIElement canvas)
        {
            if (canvas == null)
                return "";

            ((Canvas)canvas).InvalidateArrange();
            ((Canvas)canvas).UpdateLayout();
            ((Canvas)canvas).ContextMenu = null;
            // Layout is refreshed first so the saved sizes match the latest arrange pass. The
            // exact-type test skips the child loop for Canvas subclasses, which are still
            // serialized.
            if (canvas.GetType() == typeof(Canvas))
            {
                foreach (var child in ((Canvas)canvas).Children)
                {
                    // Only exact ElementoPDF children switch to Salvataggio mode, which
                    // UIFrormXaml reverses with Pagina. Every child is cast to FrameworkElement so
                    // its ContextMenu can be cleared, and a menu left in place would be written
                    // into the XAML.
                    if (child.GetType() == typeof(CalroBex.VisualElement.ElementoPDF))
                        ((CalroBex.VisualElement.ElementoPDF)child).ShowChild(CalroBex.VisualElement.TypeShow.Salvataggio);
                    ((FrameworkElement)child).ContextMenu = null;
                }
            }
            // Calls XamlWriter.Save directly rather than Serialize, so the text is unindented and
            // bindings are saved as their current values.
            return XamlWriter.Save(canvas);
        }

        /// <summary>
        /// Parses XAML from a stream into a UIElement. When the root is a Canvas, its image,
        /// container and text children are wrapped in GenericContainer. The result is null when the
        /// stream is empty or when parsing or wrapping throws.
        /// </summary>
        public static UIElement UIFrormXaml(Stream inputStream, bool IsServer)
        {
            // The buffer is sized from Length and filled from position 0, so the stream must
            // support Length and Seek.
            byte[] Data = new byte[inputStream.Length];
            inputStream.Seek(0, SeekOrigin.Begin);

            inputStream.Read(Data, 0, Data.Length);
            string xaml = Encoding.UTF8.GetString(Data);

            // An empty payload returns null before any parsing, the same result callers get for
            // malformed XAML.
            if (xaml == "")
                return null;

            // Every "%20" in the text becomes a space, including inside image paths:
            // "my%20photo.jpg" turns into "my photo.jpg".
            xaml = xaml.Replace("%20", " ");

            inputStream.Seek(0, SeekOrigin.Begin);
            byte[] newdata = Encoding.UTF8.GetBytes(xaml);

            // The patched text goes into a new MemoryStream assigned to the parameter. The
            // caller's stream is never written to; only its position moves back to 0.
            inputStream = new MemoryStream();
            inputStream.Write(newdata, 0, newdata.Length);

            inputStream.Seek(0, SeekOrigin.Begin);
            try
            {
                UIElement ret = (UIElement)XamlReader.Load(inputStream);
                List<FrameworkElement> ltConvert = new List<FrameworkElement>();
                // Only a Canvas root gets child processing; any other root is returned as parsed.
                if (ret.GetType() == typeof(Canvas))
                {
                    // Matching children are collected first and moved in a second loop, because
                    // Children can't be changed while it is being enumerated.
                    foreach (var child in ((Canvas)ret).Children)
                    {
                        // PDF children switch to Pagina display on load, the counterpart of the
                        // Salvataggio mode set by XamlFromUI.
                        if (child.GetType() == typeof(CalroBex.VisualElement.ElementoPDF))
                            ((CalroBex.VisualElement.ElementoPDF)child).ShowChild(CalroBex.VisualElement.TypeShow.Pagina);
                        if (child is CalroBex.VisualElement.ElementoImage || child is CalroBex.VisualElement.ElementoContainer || child is CalroBex.VisualElement.ElementoTesto)
                        {
                            ltConvert.Add((FrameworkElement)child);
                        }
                    }
                    // Each collected child is removed and re-added inside a GenericContainer, so
                    // wrapped elements end up after all unwrapped ones in the Children order.
                    foreach (var child in ltConvert)
                    {
                        ((Canvas)ret).Children.Remove(child);
                        if (child is CalroBex.VisualElement.ElementoImage && !IsServer)
                        {
                            Uri uri = new Uri(((CalroBex.VisualElement.ElementoImage)child).Source.ToString());
                            string localPath = Uri.UnescapeDataString(uri.AbsolutePath).Replace("/", "\\");
                        }
                        CalroBex.VisualElement.GenericContainer gc = new CalroBex.VisualElement.GenericContainer(child);
                        // Unnamed wrapped content gets a unique name: "ES_" followed by a new GUID
                        // passed through Utility.RemoveSpecialCharacters.
                        if (gc.ContentElement.Name == "")
                            gc.ContentElement.Name ="ES_"+ Utility.RemoveSpecialCharacters(Guid.NewGuid().ToString());
                        ((Canvas)ret).Children.Add(gc);
                    }
                }
                return ret;
            }
            catch
            {
                // Any failure while parsing or wrapping, including a root that isn't a UIElement,
                // gives null instead of an exception.
                return null;
            }
        }

        /// <summary>
        /// Repeats the read-and-patch steps of the other overload but wraps no children; exact
        /// ElementoPDF children get the supplied display mode. The stream is cast to MemoryStream
        /// to read its length before the try block, so any other stream type throws
        /// InvalidCastException to the caller.
        /// </summary>
        public static UIElement UIFrormXaml(Stream inputStream, CalroBex.VisualElement.TypeShow bookmark)
        {
            byte[] Data = new byte[((MemoryStream)inputStream).Length];
            inputStream.Seek(0, SeekOrigin.Begin);

            inputStream.Read(Data, 0, Data.Length);
            string xaml = Encoding.UTF8.GetString(Data);

            // A fixed placeholder phrase is replaced with a single space before parsing, so that
            // literal text never reaches the loaded elements.
            xaml = xaml.Replace("Fai click ed inserisci il tuo testo", " ");
            xaml = xaml.Replace("%20", " ");

            inputStream.Seek(0, SeekOrigin.Begin);
            byte[] newdata = Encoding.UTF8.GetBytes(xaml);

            inputStream = new MemoryStream();
            inputStream.Write(newdata, 0, newdata.Length);

            inputStream.Seek(0, SeekOrigin.Begin);
            try
            {
                UIElement ret = (UIElement)XamlReader.Load(inputStream);
                // Only exact ElementoPDF children of a Canvas root are touched; any other root is
                // returned unchanged.
                if (ret.GetType() == typeof(Canvas))
                {
                    foreach (var child in ((Canvas)ret).Children)
                    {
                        if (child.GetType() == typeof(CalroBex.VisualElement.ElementoPDF))
                            ((CalroBex.VisualElement.ElementoPDF)child).ShowChild(bookmark);
                    }
                }
                return ret;
            }
            catch
            {
                // Parse failures, including a root that isn't a UIElement, give null.
                return null;
            }
        }

        /// <summary>
        /// Rewrites a FlowDocument's image blocks. When the file behind a BlockUIContainer's Image
        /// can't be found on disk, the bitmap is re-encoded as a JPEG in the images folder under
        /// HaltoPath.HaltoFolderBase, and the block's child is replaced by an ElementoImage that
        /// points at that copy. The child is cast to Image outside the try, so a block holding
        /// anything else throws.
        /// </summary>
        private static List<CalroBex.VisualElement.ElementoImage> ListImages(FlowDocument flowDocument)
        {
            List<CalroBex.VisualElement.ElementoImage> ltElImage = new List<CalroBex.VisualElement.ElementoImage>();
            List<BlockUIContainer> lguImage = new List<BlockUIContainer>();
            using (System.IO.StringWriter stringWriter = new System.IO.StringWriter())
            {
                using (XmlWriter xmlWriter = XmlWriter.Create(stringWriter))
                {
                    foreach (Block block in flowDocument.Blocks)
                    {
                        // An exact type test: only BlockUIContainer blocks are examined, and
                        // paragraphs or other blocks are ignored.
                        if (block.GetType() == typeof(BlockUIContainer))
                        {
                            lguImage.Add((BlockUIContainer)block);
                            System.Windows.Controls.Image img = (System.Windows.Controls.Image)((BlockUIContainer)block).Child;
                            CalroBex.VisualElement.ElementoImage nuovo = null;
                            try
                            {

                                BitmapImage bi = (BitmapImage)img.Source;
                                // The file location is rebuilt from the bitmap's BaseUri and
                                // UriSource, so a relative UriSource resolves against the
                                // document's base.
                                var fullFilePath = new Uri(bi.BaseUri, bi.UriSource);
                                if (!File.Exists(fullFilePath.LocalPath))
                                {
                                    var dirImagesPath = Path.Combine(HaltoPath.HaltoFolderBase, "images");
                                    if (!Directory.Exists(dirImagesPath))
                                        Directory.CreateDirectory(dirImagesPath);
                                    // The new name is numbered from the folder's current file
                                    // count: with 4 files already there, the image is written as
                                    // img_5.jpg. FileMode.Create overwrites any file that already
                                    // has that name.
                                    var dirImages = Directory.GetFiles(dirImagesPath);
                                    int v = dirImages.Length + 1;
                                    var path = HaltoPath.HaltoFolderBase + "\\images\\img_" + v + ".jpg";

                                    using (FileStream pngStream = new FileStream(path, FileMode.Create))
                                    {
                                        JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                                        encoder.Frames.Add(BitmapFrame.Create(bi));
                                        encoder.Save(pngStream);
                                    }
                                    // The element takes the bitmap's size, truncated to int, and
                                    // then the Image's own display size. Copying RenderTransform
                                    // and its origin keeps rotated or scaled pictures where they
                                    // were.
                                    nuovo = new CalroBex.VisualElement.ElementoImage(path, (int)bi.Width, (int)bi.Height);
                                    nuovo.Width = (int)img.Width;
                                    nuovo.Height = (int)img.Height;
                                    nuovo.RenderTransform = img.RenderTransform;
                                    nuovo.RenderTransformOrigin = img.RenderTransformOrigin;
                                }
                            }
                            catch
                            {
                            }

                            // A null entry is added both when the file exists and when copying
                            // failed. This keeps ltElImage index-aligned with lguImage for the
                            // replacement loop below.
                            ltElImage.Add(nuovo);
                        }
                    }

                    // Blocks whose entry is null keep their original Image.
                    for (int i = 0; i < ltElImage.Count; i++)
                    {
                        if (ltElImage[i] != null)
                            lguImage[i].Child = ltElImage[i];
                    }
                }
                // The list holds one entry per image block, null where nothing was replaced.
                return ltElImage;
            }
        }

        /// <summary>
        /// Prepares page XAML for display. When the text contains payload pack URIs, it is loaded,
        /// its rich-text image blocks are rewritten, and it is saved back into pagina.XAML.
        /// UriSource values are then repaired and the text is parsed with the TypeShow overload.
        /// </summary>
        public static UIElement UIFrormXamlString(string xaml, CalroBex.VisualElement.TypeShow bookmark, CalroBex.LibriElement.PageBase pagina, bool IsServer)
        {
            string[] vsy = xaml.Split('\"');
            string smartlayout = "pack://payload:,,";
            // Both sides are lower-cased, so the payload scheme matches in any letter case.
            if (xaml.ToLower().Contains(smartlayout.ToLower()))
            {
                byte[] objAsBytes = System.Text.Encoding.UTF8.GetBytes(xaml);
                Canvas cvs = null;
                using (MemoryStream xmlStream = new MemoryStream(objAsBytes))
                {
                    // The TypeShow overload returns null on a parse failure, and the loop below
                    // then throws NullReferenceException on cvs.Children.
                    cvs = (Canvas)UIFrormXaml(xmlStream, bookmark);
                }

                foreach (var c in cvs.Children)
                {
                    // Both ElementoTesto and WordBox children are treated as RichTextBox.
                    // ListImages is called for its in-place replacement of missing-file images in
                    // their documents.
                    if (c.GetType() == typeof(CalroBex.VisualElement.ElementoTesto))
                    {
                        ListImages(((RichTextBox)c).Document);
                    }
                    if (c.GetType() == typeof(CalroBex.VisualElement.WordBox))
                    {
                        ListImages(((RichTextBox)c).Document);
                    }
                }

                // The re-serialized canvas replaces both the local text and the page's stored
                // XAML, so later loads of this page see the copied images.
                xaml = XamlFromUI(cvs);
                pagina.XAML = xaml;
            }
            for (int i = 0; i < vsy.Length; i++)
            {
                // i is advanced to the value token, which the loop's own increment then skips.
                if (vsy[i].Contains("UriSource"))
                {
                    i++;
                    if (!vsy[i].Contains("pack://"))
                    {
                        string fileFotoCorretto = vsy[i].Replace("file:///", "").Replace("&amp;amp;", "&amp;");
                        fileFotoCorretto = fileFotoCorretto.Replace("&amp;", "&");

                        // For a missing file, the client substitutes the bundled placeholder
                        // image, while the server throws with the cleaned path and aborts the
                        // load.
                        if (!IsServer)
                        {
                            if (!File.Exists(fileFotoCorretto))
                            {
                                // The replace runs over the whole text, so every occurrence of
                                // that exact value changes, not just this attribute.
                                xaml = xaml.Replace(vsy[i], "pack://application:,,,/TorvoLin;component/Images/images.png");
                            }
                        }
                        else
                        {
                            if (!File.Exists(fileFotoCorretto))
                            {
                                throw new Exception("File non trovato: " + fileFotoCorretto);
                            }
                        }

                        // A bare ampersand makes XAML unparsable, so a value with "&" but no
                        // "&amp;" has every "&" escaped: "a&b.jpg" becomes "a&amp;b.jpg". This
                        // runs for both existing and missing files.
                        if (vsy[i].Contains("&") && !vsy[i].Contains("&amp;"))
                            xaml = xaml.Replace(vsy[i], vsy[i].Replace("&", "&amp;"));
                    }
                }
            }
            // The final text is parsed by the TypeShow overload, so its placeholder and %20
            // cleanup apply too. The MemoryStream is disposed only after the load returns.
            byte[] objAsBytesm = System.Text.Encoding.UTF8.GetBytes(xaml);
            using (MemoryStream xmlStreamm = new MemoryStream(objAsBytesm))
            {
                return UIFrormXaml(xmlStreamm, bookmark);
            }
        }
        /// <summary>
        /// Client and server variant that also honours a RenderLayout flag. When an attribute whose
        /// name contains RenderLayout has the value "true" in any letter case, the next UriSource
        /// value is combined with HaltoPath.LayoutPath. Missing files get the placeholder image in
        /// both modes, and parsing goes through the wrapping overload.
        /// </summary>
        public static UIElement UIFrormXamlString(string xaml, bool IsServer)
        {
            string[] vsy = xaml.Split('\"');
            bool Rotazione = false;
            for (int i = 0; i < vsy.Length; i++)
            {
                // The flag's value is read from the token after its name, by the same quote-split
                // rule used for UriSource.
                if (vsy[i].Contains("RenderLayout"))
                {
                    Rotazione = vsy[i + 1].ToLower() == "true";
                }

                if (vsy[i].Contains("UriSource"))
                {
                    i++;
                    
                    // The flag applies to a single UriSource and is cleared once it has been used.
                    if (Rotazione)
                    {
                        Rotazione = false;
                        // Prefixing the search text with a quote limits the replace to values at
                        // the start of an attribute. Path.Combine returns the second argument
                        // unchanged when it is already rooted, so absolute paths come through as
                        // they were.
                        xaml = xaml.Replace("\"" + vsy[i], "\"" + Path.Combine(HaltoPath.LayoutPath, vsy[i]));
                    }
                    else if (!vsy[i].Contains("pack://"))
                    {
                        if (!File.Exists(vsy[i].Replace("file:///", "").Replace("&amp;", "&")))
                        {
                            xaml = xaml.Replace(vsy[i], "pack://application:,,,/TorvoLin;component/Images/images.png");
                        }
                        else
                        {
                            if (vsy[i].Contains("&") && !vsy[i].Contains("&amp;"))
                                xaml = xaml.Replace(vsy[i], vsy[i].Replace("&", "&amp;"));
                        }
                    }
                }
            }
            byte[] objAsBytesm = System.Text.Encoding.UTF8.GetBytes(xaml);
            using (MemoryStream xmlStreamm = new MemoryStream(objAsBytesm))
            {
                return UIFrormXaml(xmlStreamm, IsServer);
            }
        }

        /// <summary>
        /// Opens the file and parses it with the wrapping overload in client mode; the file is
        /// closed once parsing returns.
        /// </summary>
        public static UIElement UIFrormXamlFile(string nomeFile)
        {
            using (FileStream fs = File.OpenRead(nomeFile))
            {
                return UIFrormXaml(fs, false);
            }
        }

        /// <summary>
        /// Parses XAML into a Canvas for editing and initialises its elements against the given
        /// manager, with background graphics downloads reported to the shared handler. Unlike
        /// LoadPage(Libro, ...), a parse failure is not caught and reaches the caller.
        /// </summary>
        public static Canvas LoadFromXaml(string xaml, GarbeRel.ElementManager Manager, bool Server)
        {
            Canvas CVSPageContent = new Canvas();
            // A fixed ucWeekElement resources block is removed before parsing. Only this exact
            // spelling matches; the same block with different spacing or attribute order stays in.
            xaml = xaml.Replace(@"<hel:ucWeekElement.Resources><hel:ForegroundConverter x:Key=""ForegroundConverter"" /><hel:MathConverter x:Key=""MathConverter"" /></hel:ucWeekElement.Resources>", "");
            byte[] objAsBytes = System.Text.Encoding.UTF8.GetBytes(xaml);
            using (MemoryStream xmlStream = new MemoryStream(objAsBytes))
            {
                // StManager is cleared while parsing and points at this manager before init
                // starts, so the download handler subscribed below can find it.
                StManager = null;
                CVSPageContent = (Canvas)XamlReader.Load(xmlStream);


                // The manager works on CVSParent, so it must be assigned before InitElements or
                // InitElementsServer runs.
                Manager.CVSParent = CVSPageContent;
                StManager = Manager;

                // Each load creates its own SyncManager; its completion event goes to the shared
                // static handler.
                TorvoLin.Manager.SyncManager sync = new TorvoLin.Manager.SyncManager();
                sync.DownloadGraficheCompleted += sync_DownloadGraficheCompleted;
                // The client init takes only the sync manager. The server init passes DPIBase
                // truncated to int and version 0.
                if (!Server)
                    Manager.InitElements(sync);
                else
                    Manager.InitElementsServer((int)DPIBase, false, sync, 0, false);

                xmlStream.Close();
                xmlStream.Dispose();
            }

            return CVSPageContent;
        }

        /// <summary>
        /// Loads page Index of a book. The XAML text is cleaned and written back into the book,
        /// then parsed, its elements initialised, and background sizes and element z-order
        /// adjusted. An Index outside the page list returns an empty Canvas without parsing.
        /// </summary>
        public static Canvas LoadPage(Libro Libro, string xaml, int Index, GarbeRel.ElementManager Manager, bool init = true)
        {
            Canvas CVSPageContent = new Canvas();

            xaml = xaml.Replace(@"<hel:ucWeekElement.Resources><hel:ForegroundConverter x:Key=""ForegroundConverter"" /><hel:MathConverter x:Key=""MathConverter"" /></hel:ucWeekElement.Resources>", "");
            // Escapes every "&" that has no ";" within the eight characters starting at it: "Tom &
            // Jerry" becomes "Tom &amp; Jerry", while "&amp;" and "&#169;" stay. A character
            // reference of nine or more characters counts as bare and is escaped.
            if (xaml.Contains("&"))
            {
                int ind = 0;
                string sost = "&amp;";
                for (; ind < xaml.Length; ind++)
                {
                    // After a replacement, ind still points at the new "&amp;". The loop's
                    // increment then moves past it, and the next IndexOf finds the following
                    // ampersand without escaping the same one twice.
                    ind = xaml.IndexOf("&", ind);
                    if (ind < 0)
                    {
                        break;
                    }

                    // Near the end of the text the window shrinks: an "&" that is the last
                    // character gets a window of 1, contains no ";", and is escaped.
                    int bystr = Math.Min(8, xaml.Length - ind);
                    if (bystr > 0 && !xaml.Substring(ind, bystr).Contains(";"))
                    {
                        xaml = xaml.Substring(0, ind) + sost + xaml.Substring(ind + 1);
                    }
                }
            }
            // The cleaned text is stored only for a valid index. The book keeps it even when
            // parsing fails below.
            if (Index >= 0 && Index < Libro.Pagine.Count)
                Libro.Pagine[Index].XAML = xaml;

            if (Index < 0)
                return CVSPageContent;

            if (Libro.Pagine.Count - 1 < Index)
                return CVSPageContent;

            // The parse uses the stored page text, which at this point equals the cleaned xaml.
            byte[] objAsBytes = System.Text.Encoding.UTF8.GetBytes(Libro.Pagine[Index].XAML);
            using (MemoryStream xmlStream = new MemoryStream(objAsBytes))
            {
                StManager = null;
                try
                {
                    // Malformed XAML gives an empty Canvas, which is still handed to the manager
                    // and initialised.
                    CVSPageContent = (Canvas)XamlReader.Load(xmlStream);
                }
                catch
                {
                    CVSPageContent = new Canvas();
                }

                Manager.CVSParent = CVSPageContent;
                StManager = Manager;

                TorvoLin.Manager.SyncManager sync = new TorvoLin.Manager.SyncManager();
                sync.DownloadGraficheCompleted += sync_DownloadGraficheCompleted;
                Manager.InitElements(sync);

                xmlStream.Close();
                xmlStream.Dispose();
            }

            foreach (var el in CVSPageContent.Children)
            {
                // Each GraficaSfondo is initialised to the page surface converted from centimetres
                // to pixels at DPIBase: 21 cm at 96 DPI is 21 × 96 / 2.54 ≈ 793.7 pixels.
                if (el is GraficheElement.GraficaSfondo)
                    ((GraficaSfondo)el).InitGrafica(Utility.SizeSafe(Libro.Pagine[Index].Modello.SuperficieCM.Width * DPIBase / 2.54, Libro.Pagine[Index].Modello.SuperficieCM.Height * DPIBase / 2.54));

                // ZentazoElement z-indexes below 10000 are raised by 10000, so these elements sit
                // above children that aren't raised: 5 becomes 10005, while 12000 is left alone.
                if (el is GarbeRel.ZentazoElement)
                {
                    if (Panel.GetZIndex((GarbeRel.ZentazoElement)el) < 10000)
                        Panel.SetZIndex((GarbeRel.ZentazoElement)el, Panel.GetZIndex((GarbeRel.ZentazoElement)el) + 10000);
                }
            }
            return CVSPageContent;
        }

        /// <summary>
        /// Runs when a SyncManager finishes downloading graphics. The manager's UpdateGrafiche call
        /// is queued on the canvas Dispatcher so it runs on the thread that owns the canvas
        /// elements.
        /// </summary>
        static void sync_DownloadGraficheCompleted(object sender, EventArgsInfoFile e)
        {
            if (sender is TorvoLin.Manager.SyncManager)
            {
                // StManager is read when the event fires, not when the download started, so a load
                // that ran in between redirects the update to its own manager.
                StManager.CVSParent.Dispatcher.BeginInvoke(new Action(() =>
                {
                    StManager.UpdateGrafiche((TorvoLin.Manager.SyncManager)sender);
                }));
            }

        }

        /// <summary>
        /// Loads a page for print composition. The XAML is parsed and its elements initialised
        /// through the server path with DPIBase and the page version. Every DragSelector and
        /// GraficaSfondo child is then removed, leaving a canvas without backgrounds.
        /// </summary>
        public static Canvas LoadPage(CalroBex.LibriElement.PageBase Pagina, bool noinit, ISyncManager syncManager)
        {
            GarbeRel.ElementManager Manager = new GarbeRel.ElementManager(TipiComposizione.PrintAPage);
            Canvas CVSPageContent = new Canvas();

            byte[] objAsBytes = System.Text.Encoding.UTF8.GetBytes(Pagina.XAML);

            // A DPI of 0 on the page model is replaced by 300, and the caller's model keeps that
            // change.
            if (Pagina.Modello.DPI == 0)
                Pagina.Modello.DPI = 300;

            using (MemoryStream xmlStream = new MemoryStream(objAsBytes))
            {
                CVSPageContent = (Canvas)XamlReader.Load(xmlStream);

                Manager.CVSParent = CVSPageContent;

                Manager.InitElementsServer((int)DPIBase, false, syncManager, Pagina.Version, false);

                xmlStream.Close();
                xmlStream.Dispose();
            }

            // The pairs leave slot 0 null; only the original element in slot 1 is used, for
            // removal.
            List<GraficaSfondo[]> lCoupleGrafica = new List<GraficaSfondo[]>();
            List<DragSelector> lDragSelector = new List<DragSelector>();
            foreach (var el in CVSPageContent.Children)
            {
                if (el is GarbeRel.DragSelector)
                {
                    lDragSelector.Add((GarbeRel.DragSelector)el);
                }

                if (el is GraficaSfondo)
                {
                    lCoupleGrafica.Add(new GraficaSfondo[] { null, (GraficaSfondo)el });
                }
            }

            // Removals happen after the enumeration above has finished, because Children can't
            // change during a foreach.
            foreach (var el in lDragSelector)
                CVSPageContent.Children.Remove(el);

            foreach (var item in lCoupleGrafica)
            {
                CVSPageContent.Children.Remove(item[1]);
            }
            return CVSPageContent;
        }

        /// <summary>
        /// Parses the page XAML with no manager and no init, and keeps every child, backgrounds
        /// included. A zero model DPI is still set to 300, and parse errors reach the caller.
        /// </summary>
        public static Canvas LoadPageConSfondo(CalroBex.LibriElement.PageBase Pagina)
        {
            Canvas CVSPageContent = new Canvas();

            byte[] objAsBytes = System.Text.Encoding.UTF8.GetBytes(Pagina.XAML);

            if (Pagina.Modello.DPI == 0)
                Pagina.Modello.DPI = 300;

            using (MemoryStream xmlStream = new MemoryStream(objAsBytes))
            {
                CVSPageContent = (Canvas)XamlReader.Load(xmlStream);

                xmlStream.Close();
                xmlStream.Dispose();
            }

            return CVSPageContent;
        }

        /// <summary>
        /// Parses the page XAML as LoadPageConSfondo does, then strips DragSelector and
        /// GraficaSfondo children through the Canvas overload.
        /// </summary>
        public static Canvas LoadPageXSfondo(CalroBex.LibriElement.PageBase Pagina)
        {
            Canvas CVSPageContent = new Canvas();

            byte[] objAsBytes = System.Text.Encoding.UTF8.GetBytes(Pagina.XAML);

            if (Pagina.Modello.DPI == 0)
                Pagina.Modello.DPI = 300;

            using (MemoryStream xmlStream = new MemoryStream(objAsBytes))
            {
                CVSPageContent = (Canvas)XamlReader.Load(xmlStream);

                xmlStream.Close();
                xmlStream.Dispose();
            }

            return LoadPageXSfondo(CVSPageContent);
        }

        /// <summary>
        /// Removes DragSelector and GraficaSfondo children from the given canvas in place and
        /// returns the same instance.
        /// </summary>
        public static Canvas LoadPageXSfondo(System.Windows.Controls.Canvas cvs)
        {
            List<GraficaSfondo[]> lCoupleGrafica = new List<GraficaSfondo[]>();
            List<DragSelector> lDragSelector = new List<DragSelector>();
            foreach (var el in cvs.Children)
            {
                if (el is GarbeRel.DragSelector)
                {
                    lDragSelector.Add((GarbeRel.DragSelector)el);
                }

                if (el is GraficaSfondo)
                {
                    lCoupleGrafica.Add(new GraficaSfondo[] { null, (GraficaSfondo)el });
                }
            }

            foreach (var el in lDragSelector)
                cvs.Children.Remove(el);

            foreach (var item in lCoupleGrafica)
            {
                cvs.Children.Remove(item[1]);
            }

            return cvs;
        }

        /// <summary>
        /// Re-renders a page at a new scale and returns the result as XAML. Backgrounds are rebuilt
        /// at the given size and sunk below the other children; ElementManager.ScalaElementi then
        /// rescales and shifts the rest by Scala and OffSet. Empty page XAML, or any exception,
        /// gives an empty string.
        /// </summary>
        public static string ScalaPagina(CalroBex.LibriElement.PageBase Pagina, double Scala, Size size, Point OffSet, ref double zoom)
        {
            string XAMLPageContent = "";
            if (Pagina.XAML == "")
                return "";
            try
            {
                byte[] objAsBytes = System.Text.Encoding.UTF8.GetBytes(Pagina.XAML);

                using (MemoryStream xmlStream = new MemoryStream(objAsBytes))
                {
                    // The manager needs CVSParent before ScalaElementi can reach the elements.
                    GarbeRel.ElementManager Manager = new GarbeRel.ElementManager(TipiComposizione.PrintAPage);
                    Canvas CVSPageContent = (Canvas)XamlReader.Load(xmlStream);

                    Manager.CVSParent = CVSPageContent;

                    List<GraficaSfondo[]> lCoupleGrafica = new List<GraficaSfondo[]>();
                    // z starts at 1 and only strictly lower values replace it. xTempSfondo ends up
                    // as the first child with the lowest z-index below 1, or null when every child
                    // is at 1 or above.
                    int z = 1;
                    UIElement xTempSfondo = null;

                    foreach (var el in CVSPageContent.Children)
                    {
                        if (el is GraficaSfondo)
                        {
                            // The copy is built from the original's id and path, takes its brush,
                            // layout, reflection, mirroring and opacity, and is sized to the
                            // target size rather than the original's.
                            GraficaSfondo xTemp = new GraficaSfondo(((GraficaSfondo)el).IdGrafica, ((GraficaSfondo)el).PathGrafica);
                            xTemp.Brush = ((GraficaSfondo)el).Brush;
                            xTemp.Width = size.Width;
                            xTemp.Height = size.Height;
                            xTemp.Layout = ((GraficaSfondo)el).Layout;
                            xTemp.Reflection = ((GraficaSfondo)el).Reflection;
                            if (((GraficaSfondo)el).IsSpeculare())
                                xTemp.Speculare();
                            xTemp.Opacity = ((GraficaSfondo)el).Opacity;
                            lCoupleGrafica.Add(new GraficaSfondo[] { xTemp, (GraficaSfondo)el });
                        }
                        // Every Canvas child is a UIElement, so background originals can
                        // themselves be picked as the lowest element.
                        if (el is UIElement)
                        {
                            if (Panel.GetZIndex((UIElement)el) < z)
                            {
                                z = Panel.GetZIndex((UIElement)el);
                                xTempSfondo = (UIElement)el;
                            }
                        }
                    }

                    // The old background is removed and its copy appended. If the copy's z-index
                    // is at or below the lowest element's, the copy takes that value and the
                    // element moves one higher: with both at 0, the copy stays at 0 and the
                    // element goes to 1. A copy still at 0 or above is then forced to
                    // int.MinValue, below every other child.
                    foreach (var item in lCoupleGrafica)
                    {
                        CVSPageContent.Children.Remove(item[1]);
                        CVSPageContent.Children.Add(item[0]);

                        if (xTempSfondo != null && Panel.GetZIndex(item[0]) <= Panel.GetZIndex(xTempSfondo))
                        {
                            z = Panel.GetZIndex(xTempSfondo);
                            Panel.SetZIndex(item[0], z);
                            Panel.SetZIndex(xTempSfondo, z + 1);
                        }
                        if (Panel.GetZIndex(item[0]) >= 0)
                            Panel.SetZIndex(item[0], int.MinValue);
                    }

                    // The zoom output is the page zoom divided by the scale: Pagina.Zoom 2 with
                    // Scala 0.5 gives 4. It is assigned before scaling, so it is set even if
                    // ScalaElementi throws.
                    zoom = Pagina.Zoom / Scala;
                    Manager.ScalaElementi(Scala, OffSet, false, Pagina.Zoom);

                    xmlStream.Close();
                    xmlStream.Dispose();

                    // The result is saved from the swapped canvas, so it contains the resized
                    // background copies, not the originals.
                    XAMLPageContent = XamlWriter.Save(CVSPageContent);
                }
            }
            catch (Exception ex)
            {
                // Only the stack trace is logged. The method returns an empty string, and zoom
                // keeps whatever value was last assigned to it.
                Trace.TraceError("Errore scala pagina " + ex.StackTrace);
            }
            return XAMLPageContent;
        }

        /// <summary>
        /// Variant for spread layouts. LeftPage and RightPage halve the scale, and RightPage also
        /// replaces the caller's offset with the middle of size: size.Width 2000 gives OffSet
        /// (1000, 0). Every background copy takes Layout instead of its original's layout.
        /// </summary>
        public static string ScalaPagina(CalroBex.LibriElement.PageBase Pagina, double Scala, Size size, Point OffSet, ref double zoom, GraficheLayout Layout)
        {
            // On a half page, Scala 1 becomes 0.5, and the zoom output below uses the halved
            // value: Pagina.Zoom 1 gives 2.
            if (Layout == GraficheLayout.RightPage || Layout == GraficheLayout.LeftPage)
                Scala = Scala / 2;

            if (Layout == GraficheLayout.RightPage)
                OffSet = new Point(size.Width / 2, 0);

            string XAMLPageContent = "";
            if (Pagina.XAML == "")
                return "";
            try
            {
                byte[] objAsBytes = System.Text.Encoding.UTF8.GetBytes(Pagina.XAML);
                using (MemoryStream xmlStream = new MemoryStream(objAsBytes))
                {
                    int z = 1;
                    UIElement xTempSfondo = null;

                    GarbeRel.ElementManager Manager = new GarbeRel.ElementManager(TipiComposizione.PrintAPage);
                    Canvas CVSPageContent = (Canvas)XamlReader.Load(xmlStream);
                    Manager.CVSParent = CVSPageContent;

                    List<GraficaSfondo[]> lCoupleGrafica = new List<GraficaSfondo[]>();
                    foreach (var el in CVSPageContent.Children)
                    {
                        if (el is GraficaSfondo)
                        {
                            GraficaSfondo xTemp = new GraficaSfondo(((GraficaSfondo)el).IdGrafica, ((GraficaSfondo)el).PathGrafica);
                            xTemp.Brush = ((GraficaSfondo)el).Brush;
                            xTemp.Width = size.Width;
                            xTemp.Height = size.Height;
                            xTemp.Layout = Layout;
                            xTemp.Reflection = ((GraficaSfondo)el).Reflection;
                            if (((GraficaSfondo)el).IsSpeculare())
                                xTemp.Speculare();
                            xTemp.Opacity = ((GraficaSfondo)el).Opacity;
                            lCoupleGrafica.Add(new GraficaSfondo[] { xTemp, (GraficaSfondo)el });
                        }
                        if (el is UIElement)
                        {
                            if (Panel.GetZIndex((UIElement)el) < z)
                            {
                                z = Panel.GetZIndex((UIElement)el);
                                xTempSfondo = (UIElement)el;
                            }
                        }
                    }

                    foreach (var item in lCoupleGrafica)
                    {
                        CVSPageContent.Children.Remove(item[1]);
                        CVSPageContent.Children.Add(item[0]);

                        if (xTempSfondo != null && Panel.GetZIndex(item[0]) <= Panel.GetZIndex(xTempSfondo))
                        {
                            z = Panel.GetZIndex(xTempSfondo);
                            Panel.SetZIndex(item[0], z);
                            Panel.SetZIndex(xTempSfondo, z + 1);
                        }
                        if (Panel.GetZIndex(item[0]) >= 0)
                            Panel.SetZIndex(item[0], int.MinValue);
                    }

                    zoom = Pagina.Zoom / Scala;
                    Manager.ScalaElementi(Scala, OffSet, false, Pagina.Zoom);

                    xmlStream.Close();
                    xmlStream.Dispose();

                    XAMLPageContent = XamlWriter.Save(CVSPageContent);
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError("Errore scala pagina " + ex.StackTrace);
            }
            return XAMLPageContent;
        }

        /// <summary>
        /// Builds a print canvas directly from XAML. DragSelectors are dropped, backgrounds are
        /// swapped for copies sized to sz, and every other child is raised by 100. No element
        /// initialisation runs here; the manager only receives CVSParent.
        /// </summary>
        public static Canvas LoadPageFromXaml(string XAML, int DPI, System.Windows.Size sz, ISyncManager syncManager)
        {
            GarbeRel.ElementManager Manager = new GarbeRel.ElementManager(TipiComposizione.PrintAPage);
            Canvas CVSPageContent = new Canvas();

            byte[] objAsBytes = System.Text.Encoding.UTF8.GetBytes(XAML);

            using (MemoryStream xmlStream = new MemoryStream(objAsBytes))
            {
                CVSPageContent = (Canvas)XamlReader.Load(xmlStream);
                int z = 1;
                UIElement xTempSfondo = null;
                List<DragSelector> lDragSelector = new List<DragSelector>();

                List<GraficaSfondo[]> lCoupleGrafica = new List<GraficaSfondo[]>();
                foreach (var el in CVSPageContent.Children)
                {
                    if (el is DragSelector)
                    {
                        lDragSelector.Add((DragSelector)el);
                    }

                    if (el is GraficaSfondo)
                    {
                        GraficaSfondo xTemp = new GraficaSfondo(((GraficaSfondo)el).IdGrafica, ((GraficaSfondo)el).PathGrafica);
                        xTemp.Brush = ((GraficaSfondo)el).Brush;
                        xTemp.Width = sz.Width;
                        xTemp.Height = sz.Height;
                        xTemp.Layout = ((GraficaSfondo)el).Layout;
                        xTemp.Reflection = ((GraficaSfondo)el).Reflection;
                        if (((GraficaSfondo)el).IsSpeculare())
                            xTemp.Speculare();
                        xTemp.Opacity = ((GraficaSfondo)el).Opacity;
                        lCoupleGrafica.Add(new GraficaSfondo[] { xTemp, (GraficaSfondo)el });
                    }
                    if (el is UIElement)
                    {
                        if (Panel.GetZIndex((UIElement)el) < z)
                        {
                            z = Panel.GetZIndex((UIElement)el);
                            xTempSfondo = (UIElement)el;
                        }
                    }
                }

                foreach (var item in lDragSelector)
                    CVSPageContent.Children.Remove(item);

                foreach (var item in lCoupleGrafica)
                {
                    CVSPageContent.Children.Remove(item[1]);
                    CVSPageContent.Children.Add(item[0]);
                    if (xTempSfondo != null && Panel.GetZIndex(item[0]) <= Panel.GetZIndex(xTempSfondo))
                    {
                        z = Panel.GetZIndex(xTempSfondo);
                        Panel.SetZIndex(item[0], z);
                        Panel.SetZIndex(xTempSfondo, z + 1);
                    }
                    if (Panel.GetZIndex(item[0]) >= 0)
                        Panel.SetZIndex(item[0], int.MinValue);
                }

                // Adding 100 to every child except GraficaSfondo leaves a gap above the background
                // copies: a text element at 3 moves to 103, while copies at int.MinValue stay
                // where they are.
                foreach (var el in CVSPageContent.Children)
                {
                    if (el is GraficheElement.GraficaSfondo)
                        continue;
                    Panel.SetZIndex((UIElement)el, Panel.GetZIndex((UIElement)el) + 100);
                }

                Manager.CVSParent = CVSPageContent;

                xmlStream.Close();
                xmlStream.Dispose();
                syncManager = null;
            }
            return CVSPageContent;
        }

        /// <summary>
        /// Forwards with IsUploadOrdine false, so the layout reset runs.
        /// </summary>
        public static Canvas LoadPage(CalroBex.LibriElement.PageBase Pagina, ISyncManager sync)
        {
            return LoadPage(Pagina, sync, false);

        }

        /// <summary>
        /// Loads a page through the server init with the given sync manager and resets its layout
        /// unless IsUploadOrdine is set. DragSelectors are then dropped and backgrounds swapped.
        /// Here the copies get no explicit Width or Height, unlike in the loaders that size them.
        /// </summary>
        public static Canvas LoadPage(CalroBex.LibriElement.PageBase Pagina, ISyncManager sync, bool IsUploadOrdine)
        {
            GarbeRel.ElementManager Manager = new GarbeRel.ElementManager(TipiComposizione.PrintAPage);

            Canvas CVSPageContent = new Canvas();

            byte[] objAsBytes = System.Text.Encoding.UTF8.GetBytes(Pagina.XAML);

            if (Pagina.Modello.DPI == 0)
                Pagina.Modello.DPI = 300;

            using (MemoryStream xmlStream = new MemoryStream(objAsBytes))
            {
                try
                {
                    // A parse failure falls back to an empty Canvas, which is still initialised.
                    CVSPageContent = (Canvas)XamlReader.Load(xmlStream);

                }
                catch (Exception)
                {
                    CVSPageContent = new Canvas();
                }

                Manager.CVSParent = CVSPageContent;
                // ResetLayOut runs only after InitElementsServer has set up the elements.
                Manager.InitElementsServer(sync);
                if (!IsUploadOrdine)
                    Manager.ResetLayOut(false, false);
                xmlStream.Close();
                xmlStream.Dispose();
            }

            List<GraficaSfondo[]> lCoupleGrafica = new List<GraficaSfondo[]>();
            List<DragSelector> ltSelector = new List<DragSelector>();
            int z = 1;
            UIElement xTempSfondo = null;

            foreach (var el in CVSPageContent.Children)
            {
                if (el is DragSelector)
                    ltSelector.Add((DragSelector)el);

                if (el is GraficaSfondo)
                {
                    GraficaSfondo xTemp = new GraficaSfondo(((GraficaSfondo)el).IdGrafica, ((GraficaSfondo)el).PathGrafica);
                    xTemp.Brush = ((GraficaSfondo)el).Brush;
                    xTemp.Layout = ((GraficaSfondo)el).Layout;
                    xTemp.Reflection = ((GraficaSfondo)el).Reflection;
                    xTemp.Opacity = ((GraficaSfondo)el).Opacity;
                    if (((GraficaSfondo)el).IsSpeculare())
                        xTemp.Speculare();
                    lCoupleGrafica.Add(new GraficaSfondo[] { xTemp, (GraficaSfondo)el });
                }
                if (el is UIElement)
                {
                    if (Panel.GetZIndex((UIElement)el) < z)
                    {
                        z = Panel.GetZIndex((UIElement)el);
                        xTempSfondo = (UIElement)el;
                    }
                }
            }

            foreach (var item in ltSelector)
                CVSPageContent.Children.Remove(item);

            foreach (var item in lCoupleGrafica)
            {
                CVSPageContent.Children.Remove(item[1]);
                CVSPageContent.Children.Add(item[0]);

                if (xTempSfondo != null && Panel.GetZIndex(item[0]) <= Panel.GetZIndex(xTempSfondo))
                {
                    z = Panel.GetZIndex(xTempSfondo);
                    Panel.SetZIndex(item[0], z);
                    Panel.SetZIndex(xTempSfondo, z + 1);
                }
                if (Panel.GetZIndex(item[0]) >= 0)
                    Panel.SetZIndex(item[0], int.MinValue);
            }

            return CVSPageContent;

        }

        /// <summary>
        /// Forwards to the full LoadPage with CheckDimension false, no rotated-image path,
        /// tolerance 1, no listino, format 0 and page id -1, filling the caller's OutOfQuality.
        /// </summary>
        public static Canvas LoadPage(CalroBex.LibriElement.PageBase Pagina,  int DPI, ISyncManager syncManager, ref List<Rect> OutOfQuality)
        {
            return LoadPage(Pagina, DPI, false, syncManager, "", ref OutOfQuality, 1, null, 0, -1);
        }

        /// <summary>
        /// Same defaults as above, with the out-of-quality list created locally and discarded.
        /// </summary>
        public static Canvas LoadPage(CalroBex.LibriElement.PageBase Pagina, int DPI, ISyncManager syncManager)
        {
            List<Rect> lOutOfQuality = new List<Rect>();
            return LoadPage(Pagina, DPI, false, syncManager, "", ref lOutOfQuality, 1, null, 0, -1);
        }

        /// <summary>
        /// Same defaults, but with the caller's rotated-image path, which the full overload stores
        /// in ElementManager.PathRotated.
        /// </summary>
        public static Canvas LoadPage(CalroBex.LibriElement.PageBase Pagina, int DPI, ISyncManager syncManager, string PathRotated)
        {
            List<Rect> lOutOfQuality = new List<Rect>();
            return LoadPage(Pagina, DPI, false, syncManager, PathRotated, ref lOutOfQuality, 1, null, 0, -1);
        }

        /// <summary>
        /// Passes the listino and format so the full overload can add a cover mask overlay; page id
        /// stays -1.
        /// </summary>
        public static Canvas LoadPage(CalroBex.LibriElement.PageBase Pagina, int DPI, ISyncManager syncManager, string PathRotated, ref List<Rect> OutOfQuality, TorvoLin.Manager.ListinoManager Listino, int IDFormato)
        {
            return LoadPage(Pagina, DPI, false, syncManager, PathRotated, ref OutOfQuality, 1, Listino, IDFormato, -1);
        }

        /// <summary>
        /// Also passes the page id, which decides whether the page's BRIVOBEX top graphic is
        /// fetched unconditionally (id 0) or only when the manager has no Datario.
        /// </summary>
        public static Canvas LoadPage(CalroBex.LibriElement.PageBase Pagina, int DPI, ISyncManager syncManager, string PathRotated, ref List<Rect> OutOfQuality, TorvoLin.Manager.ListinoManager Listino, int IDFormato, int idPage)
        {
            return LoadPage(Pagina, DPI, false, syncManager, PathRotated, ref OutOfQuality, 1, Listino, IDFormato, idPage);
        }

        /// <summary>
        /// Passes a custom tolerance for the image quality check, without listino.
        /// </summary>
        public static Canvas LoadPage(CalroBex.LibriElement.PageBase Pagina, int DPI, ISyncManager syncManager, string PathRotated, ref List<Rect> OutOfQuality, double Tolerance)
        {
            return LoadPage(Pagina, DPI, false, syncManager, PathRotated, ref OutOfQuality, Tolerance, null, 0, -1);
        }

        /// <summary>
        /// Removes every image, rich-text and PDF element.
        /// </summary>
        public static void GetSfondo(Canvas cvsSource)
        {
            GetSfondo(cvsSource, true, true, true);
        }

        /// <summary>
        /// Removes ZentazoElement children of the selected kinds, leaving backgrounds and all other
        /// children in place. When a selected element is a face-off photo, the first non-face-off
        /// image with IdClipArt 0 is kept on the canvas; the face-off element itself is still
        /// removed.
        /// </summary>
        public static void GetSfondo(Canvas cvsSource, bool foto, bool testi, bool pdf)
        {
            List<GarbeRel.ZentazoElement> ltElementi = new List<GarbeRel.ZentazoElement>();
            foreach (var item in cvsSource.Children)
            {
                if (item is GarbeRel.ZentazoElement)
                {
                    if (foto)
                        if (((GarbeRel.ZentazoElement)item).TypeElement == ZentazoElementType.Image)
                            ltElementi.Add((GarbeRel.ZentazoElement)item);
                    if (testi)
                        if (((GarbeRel.ZentazoElement)item).TypeElement == ZentazoElementType.RichText)
                            ltElementi.Add((GarbeRel.ZentazoElement)item);
                    if (pdf)
                        if (((GarbeRel.ZentazoElement)item).TypeElement == ZentazoElementType.PDF)
                            ltElementi.Add((GarbeRel.ZentazoElement)item);
                }
            }

            var faceoff = ltElementi.Where(x => x.IsFotoFaceOff).FirstOrDefault();
            if (faceoff != null)
            {

                faceoff = null;
                faceoff = ltElementi.Where(x => !x.IsFotoFaceOff && x.TypeElement == ZentazoElementType.Image && x.IdClipArt == 0).FirstOrDefault();
                if (faceoff != null)
                {
                    ltElementi.Remove(faceoff);
                }
            }

            foreach (var item in ltElementi)
            {
                cvsSource.Children.Remove(item);
            }
        }

        /// <summary>
        /// Forwards with segnaposto false, so exported elements are not put back on the canvas.
        /// </summary>
        public static void EstraiFoto(Canvas cvsSource, int dpi, string pathfoto, int quality)
        {
            EstraiFoto(cvsSource, dpi, pathfoto, quality, false);
        }

        /// <summary>
        /// Exports image elements to JPEG. Each element is moved onto its own canvas at (0,0) and
        /// rendered with DrawManager.CanvasToImageFile; if a face-off photo exists, only that one
        /// is exported. With segnaposto, the element is then turned white and put back at its old
        /// place. Otherwise it stays on the temporary canvas and is no longer on cvsSource.
        /// </summary>
        public static void EstraiFoto(Canvas cvsSource, int dpi, string pathfoto, int quality, bool segnaposto)
        {
            List<GarbeRel.ZentazoElement> ltElementi = new List<GarbeRel.ZentazoElement>();
            foreach (var item in cvsSource.Children)
            {
                if (item is GarbeRel.ZentazoElement)
                {
                    if (((GarbeRel.ZentazoElement)item).TypeElement == ZentazoElementType.Image)
                        ltElementi.Add((GarbeRel.ZentazoElement)item);
                }
            }

            var faceoff = ltElementi.Where(x => x.IsFotoFaceOff).FirstOrDefault();
            if (faceoff != null)
            {
                ltElementi.Clear();
                ltElementi.Add(faceoff);
            }

            int i = 0;
            foreach (var item in ltElementi)
            {
                i++;
                Canvas xCanvasElement = new Canvas();
                double lOffSetDem = 0, tOffSetDem = 0;
                if (!segnaposto)
                {
                    // A DropShadowEffect adds 30 to the temporary canvas width and height so the
                    // shadow fits: 200 × 100 becomes 230 × 130. Placeholder mode skips this,
                    // because the effect is removed before rendering.
                    if (item.Effect is DropShadowEffect)
                    {
                        lOffSetDem = 30;
                        tOffSetDem = 30;
                    }
                }

                double lCanvas = Canvas.GetLeft(item);
                double tCanvas = Canvas.GetTop(item);

                // The parent is kept for putting the element back later, and it must be a Canvas
                // or the cast throws.
                Canvas CanvasParent = (Canvas)item.Parent;
                ((Canvas)item.Parent).Children.Remove(item);
                xCanvasElement.Width = item.Width + lOffSetDem;
                xCanvasElement.Height = item.Height + tOffSetDem;
                // A NaN Width falls back to WidthContent plus the offset. Otherwise WidthContent
                // is set to the canvas width, shadow margin included; Height follows the same
                // rule.
                if (double.IsNaN(xCanvasElement.Width))
                    xCanvasElement.Width = item.WidthContent + lOffSetDem;
                else
                    item.WidthContent = xCanvasElement.Width;
                if (double.IsNaN(xCanvasElement.Height))
                    xCanvasElement.Height = item.HeightContent + tOffSetDem;
                else
                    item.HeightContent = xCanvasElement.Height;

                xCanvasElement.Children.Add(item);
                if (segnaposto)
                    item.EliminaEffetto("", FxTool.DataModel.TagFxFamiglia.SegnaPosto);

                Canvas.SetLeft(item, 0);
                Canvas.SetTop(item, 0);
                // With several images the files are numbered from 01: pathfoto "foto" and the
                // third image give "foto03.jpg". A single image is written to pathfoto exactly,
                // with no extension appended.
                if (ltElementi.Count > 1)
                {
                    DrawManager.CanvasToImageFile(pathfoto + i.ToString().PadLeft(2, '0') + ".jpg", xCanvasElement, Utility.SizeSafe(xCanvasElement.Width, xCanvasElement.Height), Utility.SizeSafe(xCanvasElement.Width, xCanvasElement.Height), 0, DrawManager.PageArea.CropMargin, dpi, quality);
                }
                else
                    DrawManager.CanvasToImageFile(pathfoto, xCanvasElement, Utility.SizeSafe(xCanvasElement.Width, xCanvasElement.Height), Utility.SizeSafe(xCanvasElement.Width, xCanvasElement.Height), 0, DrawManager.PageArea.CropMargin, dpi, quality);

                if (segnaposto)
                {
                    // After the export, the placeholder look is applied: a named effect, the
                    // temporary canvas size and a whitened photo. The element then returns to its
                    // old position and parent.
                    InfoTopEffect xEff = new InfoTopEffect();
                    xEff.Effect = null;
                    xEff.DisplayName = "ombra + bordino";
                    item.ApplicaEffetto(xEff);
                    item.Width = xCanvasElement.Width;
                    item.Height = xCanvasElement.Height;
                    item.RendiFotoBianca();
                    Canvas.SetLeft(item, lCanvas);
                    Canvas.SetTop(item, tCanvas);
                    xCanvasElement.Children.Remove(item);
                    CanvasParent.Children.Add(item);
                }
            }
        }

        /// <summary>
        /// Releases a canvas's children. Background image sources are dropped (other brushes
        /// cleared) and the backgrounds disposed; ZentazoElements get BeginFinalize and then
        /// Dispose. After the children are cleared, two forced collections run around
        /// WaitForPendingFinalizers, so finalizers queued by the first can finish before the
        /// second. The caller's own reference to cvs is unaffected.
        /// </summary>
        public static void Dispose(Canvas cvs)
        {
            foreach (var item in cvs.Children)
            {
                if (item is GraficaSfondo)
                {
                    if (((GraficaSfondo)item).Brush is ImageBrush)
                        ((ImageBrush)((GraficaSfondo)item).Brush).ImageSource = null;
                    else
                        ((GraficaSfondo)item).Brush = null;
                    ((GraficaSfondo)item).Dispose();
                }
                if (item is GarbeRel.ZentazoElement)
                {
                    ((GarbeRel.ZentazoElement)item).BeginFinalize();
                    ((GarbeRel.ZentazoElement)item).Dispose();
                }
            }

            cvs.Children.Clear();
            cvs = null;
            GC.Collect(10, GCCollectionMode.Forced);
            GC.WaitForPendingFinalizers();
            GC.Collect(10, GCCollectionMode.Forced);
        }

        /// <summary>
        /// Full print loader, in this order: parse; rebuild backgrounds at the page surface size in
        /// pixels, fetching missing files; swap them in and raise the other children by 100 while
        /// recording image quality problems; add an optional top overlay image; run
        /// InitElementsServer; pin the overlay on top; ResetLayOut; set background child widths;
        /// clip.
        /// </summary>
        public static Canvas LoadPage(CalroBex.LibriElement.PageBase Pagina, int DPI, bool CheckDimension, ISyncManager syncManager, string PathRotated, ref List<Rect> OutOfQuality, double Tolerance, TorvoLin.Manager.ListinoManager Listino = null, int IDFormato = 0, int idPagina = -1)
        {
            int DPIOld = DPI;

            GarbeRel.ElementManager Manager = new GarbeRel.ElementManager(TipiComposizione.PrintAPage);

            // PathRotated is static, so it applies to every ElementManager, not only to this call.
            GarbeRel.ElementManager.PathRotated = PathRotated;

            Canvas CVSPageContent = new Canvas();

            byte[] objAsBytes = System.Text.Encoding.UTF8.GetBytes(Pagina.XAML);

            // The quality thresholds come from the page model and are set before any element is
            // checked.
            Manager.QualityFoto = Pagina.Modello.RRisoluzione;
            Manager.QualityPage = Pagina.Modello.QRisoluzione;
            using (MemoryStream xmlStream = new MemoryStream(objAsBytes))
            {
                // A single Image is shared by every overlay branch. A later source overwrites an
                // earlier one, and the Parent checks keep it from being added to the canvas twice.
                Image ImgClipArt = new Image();
                CVSPageContent = (Canvas)XamlReader.Load(xmlStream);


                List<DragSelector> lDragSelector = new List<DragSelector>();
                List<GraficaSfondo[]> lCoupleGrafica = new List<GraficaSfondo[]>();
                int z = 1;
                UIElement xTempSfondo = null;
                //ridefinisco la grafica per quei casi in cui era molto grande ed è stata ridotta
                foreach (var item in CVSPageContent.Children)
                {
                    if (item is DragSelector)
                    {
                        lDragSelector.Add((DragSelector)item);
                    }
                    if (item is GraficaSfondo)
                    {
                        GraficaSfondo xTemp = new GraficaSfondo(((GraficaSfondo)item).IdGrafica, ((GraficaSfondo)item).PathGrafica);
                        xTemp.Brush = ((GraficaSfondo)item).Brush;



                        // Only numeric ids above zero trigger a re-fetch. A non-numeric IdGrafica
                        // parses to 0 and keeps its stored path.
                        int gr = 0;
                        int.TryParse(xTemp.IdGrafica, out gr);
                        if (gr > 0 && !File.Exists(((GraficaSfondo)item).PathGrafica))
                        {
                            string path = "", errore = "";
                            // The fetched path replaces the brush image and becomes the copy's
                            // path. The decode argument is 0 when DPI is above 96, and 150
                            // otherwise.
                            syncManager.GetGraficaPath(gr, out path, out errore);
                            if (((GraficaSfondo)item).Brush is ImageBrush)
                            {
                                ((ImageBrush)((GraficaSfondo)item).Brush).ImageSource = ImageManipulation.ImageFromStringWithotException(path, DPI > 96 ? 0 : 150);
                            }
                            xTemp = new GraficaSfondo(((GraficaSfondo)item).IdGrafica, path);
                            xTemp.Brush = ((GraficaSfondo)item).Brush;
                        }
                        // The copy is sized from the page surface in centimetres at the requested
                        // DPI: 21 cm at 300 DPI is 21 × 300 / 2.54 ≈ 2480.3 pixels.
                        xTemp.Width = Pagina.Modello.SuperficieCM.Width * DPI / 2.54;
                        xTemp.Height = Pagina.Modello.SuperficieCM.Height * DPI / 2.54;
                        xTemp.Layout = ((GraficaSfondo)item).Layout;
                        xTemp.Reflection = ((GraficaSfondo)item).Reflection;
                        if (((GraficaSfondo)item).IsSpeculare())
                            xTemp.Speculare();
                        xTemp.Opacity = ((GraficaSfondo)item).Opacity;
                        lCoupleGrafica.Add(new GraficaSfondo[] { xTemp, (GraficaSfondo)item });
                    }

                    if (item is UIElement)
                    {
                        // Uses <= where the other loaders use <, so when children tie at the
                        // lowest z-index, the last of them is chosen.
                        if (Panel.GetZIndex((UIElement)item) <= z)
                        {
                            z = Panel.GetZIndex((UIElement)item);
                            xTempSfondo = (UIElement)item;
                        }
                    }

                }

                foreach (var item in lDragSelector)
                    CVSPageContent.Children.Remove(item);

                foreach (var item in lCoupleGrafica)
                {
                    CVSPageContent.Children.Remove(item[1]);
                    CVSPageContent.Children.Add(item[0]);
                    if (xTempSfondo != null && Panel.GetZIndex(item[0]) <= Panel.GetZIndex(xTempSfondo))
                    {
                        z = Panel.GetZIndex(xTempSfondo);
                        Panel.SetZIndex(item[0], z);
                        Panel.SetZIndex(xTempSfondo, z + 1);
                    }
                    if (Panel.GetZIndex(item[0]) >= 0)
                        Panel.SetZIndex(xTempSfondo, int.MinValue);
                }

                foreach (var item in CVSPageContent.Children)
                {
                    if (item is GraficheElement.GraficaSfondo)
                        continue;
                    Panel.SetZIndex((UIElement)item, Panel.GetZIndex((UIElement)item) + 100);


                    if (item is GarbeRel.ZentazoElement)
                    {
                        // Single-photo images get the manager before the quality check. Those for
                        // which QualityTolerance(Tolerance) returns true have their position and
                        // content size added to OutOfQuality.
                        if (((GarbeRel.ZentazoElement)item).TypeElement == ZentazoElementType.Image && !((GarbeRel.ZentazoElement)item).IsMultiFoto)
                        {
                            ((GarbeRel.ZentazoElement)item).SetManager(Manager);
                            if (((GarbeRel.ZentazoElement)item).QualityTolerance(Tolerance))
                            {
                                OutOfQuality.Add(new Rect()
                                {
                                    X = ((GarbeRel.ZentazoElement)item).Position.X,
                                    Y = ((GarbeRel.ZentazoElement)item).Position.Y,
                                    Width = ((GarbeRel.ZentazoElement)item).WidthContent,
                                    Height = ((GarbeRel.ZentazoElement)item).HeightContent
                                });
                            }
                        }
                    }

                }

                Manager.CVSParent = CVSPageContent;

                // With a listino, App.Listino is set globally. A cover mask is looked up from the
                // grandparent Nodo of the page's cover and the node for IDFormato, then stretched
                // over the whole page.
                if (Listino != null)
                {
                    App.Listino = Listino;
                    if (Pagina.IDGraficaTop != 0 || Pagina.IDGraficaBRIVOBEXTop != 0)
                    {
                        if (Pagina.IDGraficaTop != 0)
                        {
                            TorvoLin.ViewModel.CopertineVM copertineVM = new TorvoLin.ViewModel.CopertineVM();
                            copertineVM.CopertinaSelezionata = TorvoLin.Manager.CopertineManager.GetCopertina(Pagina.IDGraficaTop);
                            if (copertineVM.CopertinaSelezionata != null && copertineVM.CopertinaSelezionata.Parent != null && copertineVM.CopertinaSelezionata.Parent.Parent != null)
                            {
                                Nodo nodoCopertina = (Nodo)copertineVM.CopertinaSelezionata.Parent.Parent;
                                if (nodoCopertina != null)
                                {
                                    string pathMask = TorvoLin.Manager.CopertineManager.GetMaskCopertinaName(App.Listino.GetNodoByFormato(IDFormato), nodoCopertina);
                                    if (!string.IsNullOrEmpty(pathMask))
                                    {
                                        ImgClipArt.Source = ImageManipulation.ImageFromStringWithotException(pathMask, 0);
                                        ImgClipArt.Width = Pagina.Modello.SuperficieCM.Width * DPI / 2.54;
                                        ImgClipArt.Height = Pagina.Modello.SuperficieCM.Height * DPI / 2.54;
                                        Canvas.SetLeft(ImgClipArt, 0);
                                        Canvas.SetTop(ImgClipArt, 0);
                                        ImgClipArt.Stretch = Stretch.Fill;
                                        CVSPageContent.Children.Add(ImgClipArt);
                                    }
                                }
                            }
                        }
                        // One specific id is excluded from the overlay. Page id 0 always fetches
                        // the graphic; other pages fetch it only when Manager.ExistDatario()
                        // returns false, and otherwise path stays empty and no overlay is added.
                        if (Pagina.IDGraficaBRIVOBEXTop != 0 && Pagina.IDGraficaBRIVOBEXTop != 7710)
                        {
                            string path = "", errore = "";
                            if (idPagina == 0)
                                syncManager.GetGraficaPath(Pagina.IDGraficaBRIVOBEXTop, out path, out errore);
                            else if (!Manager.ExistDatario())
                                syncManager.GetGraficaPath(Pagina.IDGraficaBRIVOBEXTop, out path, out errore);
                            if (path != "")
                            {
                                ImgClipArt.Source = ImageManipulation.ImageFromStringWithotException(path, 0);
                                ImgClipArt.Width = Pagina.Modello.SuperficieCM.Width * DPI / 2.54;
                                ImgClipArt.Height = Pagina.Modello.SuperficieCM.Height * DPI / 2.54;
                                Canvas.SetLeft(ImgClipArt, 0);
                                Canvas.SetTop(ImgClipArt, 0);
                                ImgClipArt.Stretch = Stretch.Fill;
                                if (ImgClipArt.Parent == null)
                                    CVSPageContent.Children.Add(ImgClipArt);
                            }
                            // For this id only, the canvas Tag carries the id as text.
                            if (Pagina.IDGraficaBRIVOBEXTop == 14559)
                                CVSPageContent.Tag = "14559";
                        }
                    }
                }
                else
                {
                    // Without a listino, the cover overlay is added only at 96 DPI when the page
                    // has a graphic name, and it is loaded from the original-graphics download
                    // folder.
                    if (Pagina.IDGraficaTop != 0 && DPIOld == 96 && !string.IsNullOrEmpty(Pagina.NomeGraficaTop))
                    {
                        string pathTop = Path.Combine(FileTypeInfo.GetDirectory(SyncFileType.Grafiche, TipoFileDownload.Originale), Pagina.NomeGraficaTop);
                        if (pathTop != "")
                        {
                            ImgClipArt.Source = ImageManipulation.ImageFromString(pathTop);
                            ImgClipArt.Width = Pagina.Modello.SuperficieCM.Width * DPI / 2.54;
                            ImgClipArt.Height = Pagina.Modello.SuperficieCM.Height * DPI / 2.54;
                            Canvas.SetLeft(ImgClipArt, 0);
                            Canvas.SetTop(ImgClipArt, 0);
                            ImgClipArt.Stretch = Stretch.Fill;
                            CVSPageContent.Children.Add(ImgClipArt);
                        }
                    }
                    // In this branch the BRIVOBEX top overlay also requires the fetched file to
                    // exist on disk.
                    if (Pagina.IDGraficaBRIVOBEXTop != 0)
                    {
                        string path = "", errore = "";
                        syncManager.GetGraficaPath(Pagina.IDGraficaBRIVOBEXTop, out path, out errore);
                        if (path != "" && File.Exists(path))
                        {
                            ImgClipArt.Source = ImageManipulation.ImageFromStringWithotException(path, 0);
                            ImgClipArt.Width = Pagina.Modello.SuperficieCM.Width * DPI / 2.54;
                            ImgClipArt.Height = Pagina.Modello.SuperficieCM.Height * DPI / 2.54;
                            Canvas.SetLeft(ImgClipArt, 0);
                            Canvas.SetTop(ImgClipArt, 0);
                            ImgClipArt.Stretch = Stretch.Fill;
                            if (ImgClipArt.Parent == null)
                                CVSPageContent.Children.Add(ImgClipArt);
                        }
                    }
                }

                // DPIOld equals DPI, since DPI is never changed in this method.
                Manager.InitElementsServer(DPIOld, CheckDimension, syncManager, Pagina.Version, false);
                if (Pagina.IDGraficaTop != 0 || Pagina.IDGraficaBRIVOBEXTop != 0)
                {
                    // int.MaxValue keeps the overlay above every element, including those raised
                    // by 100.
                    if (ImgClipArt != null)
                        Panel.SetZIndex(ImgClipArt, int.MaxValue);
                }
                if (Pagina.IDGraficaTop != 0)
                {
                    Panel.SetZIndex(ImgClipArt, int.MaxValue);
                }

                Manager.ResetLayOut(false, false);

                xmlStream.Close();
                xmlStream.Dispose();
                syncManager = null;

                foreach (var item in lCoupleGrafica)
                {
                    // For each background copy, the children GetChild returns at 0 and 1 get
                    // MinWidth set to the copy's width, and a copy still at 0 or above is forced
                    // below everything.
                    item[0].GetChild(0).MinWidth = item[0].Width;
                    item[0].GetChild(1).MinWidth = item[0].Width;

                    if (Panel.GetZIndex(item[0]) >= 0)
                        Panel.SetZIndex(item[0], int.MinValue);
                }
            }

            // Clipping keeps elements that extend past the page from drawing outside the canvas.
            CVSPageContent.ClipToBounds = true;
            return CVSPageContent;
        }

        /// <summary>
        /// Builds a stretched ImageBrush from a file, decoded at width w. OnLoad caching reads the
        /// whole image during EndInit, and freezing lets the brush be used across threads. A null
        /// or empty path gives null; any load error is rethrown as an Exception naming the file.
        /// </summary>
        private static ImageBrush createImage(string FilePNG, double w)
        {
            try
            {
                if (string.IsNullOrEmpty(FilePNG))
                    return null;
                BitmapImage myBitmapImage = new BitmapImage();
                myBitmapImage.BeginInit();
                myBitmapImage.CreateOptions = BitmapCreateOptions.IgnoreColorProfile | BitmapCreateOptions.DelayCreation;
                myBitmapImage.DecodePixelWidth = (int)w;
                myBitmapImage.UriSource = new Uri(FilePNG, UriKind.RelativeOrAbsolute);
                myBitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                myBitmapImage.EndInit();
                if (myBitmapImage.CanFreeze)
                    myBitmapImage.Freeze();
                return new ImageBrush(myBitmapImage)
                {
                    Stretch = System.Windows.Media.Stretch.Fill
                };
            }
            catch
            {
                throw new Exception("Errore grafica: " + FilePNG);
            }
        }

        /// <summary>
        /// Builds a print canvas from a web page description. Objects are added in ascending ZIndex
        /// through ElementManager.AggiungiElemento, with coordinates scaled from the model DPI to
        /// 96. Each one then receives fit, crop, rotation, filter, shadow, border, opacity and
        /// blend settings. RotazioneLogica reports whether any photo carried a logical rotation.
        /// </summary>
        public static Canvas LoadPageFromWebPage(PyXmlTranslator.Pagina Pagina, int DPI, out bool RotazioneLogica, bool ClientMode = false)
        {
            GarbeRel.ElementManager Manager = new GarbeRel.ElementManager(TipiComposizione.PrintAPage);

            Canvas CVSPageContent = new Canvas();
            // The canvas takes the model size including margins, so the margin offsets computed
            // below place the content inside it.
            CVSPageContent.Width = Pagina.Modello.WidthMargin;
            CVSPageContent.Height = Pagina.Modello.HeightMargin;
            double lBordino = 0, lBleed = 0;
            Manager.CVSParent = CVSPageContent;
            RotazioneLogica = false;
            // Adding in ascending ZIndex order means objects added later end up above earlier
            // ones.
            foreach (var el in Pagina.Oggetti.OrderBy(x => x.Layout.ZIndex).ToList())
            {
                // Objects with no file, or using the transparent placeholder image, are skipped.
                if (el.PathFile.EndsWith(@"images\trasp.png") || el.PathFile.EndsWith("images/trasp.png") || el.PathFile == "")
                    continue;

                ZentazoElementType nType = ZentazoElementType.Image;
                switch (el.Tipo)
                {
                    case PyXmlTranslator.OggettoType.Foto:
                        nType = ZentazoElementType.Image;
                        if (el.RotazioneFoto != 0 || el.RotazioneLogica != 0)
                        {
                            // Photo and logical rotation are summed into one rotated copy: 90 +
                            // 180 gives a file with suffix "_270".
                            el.PathFile = RotateAndSaveImage(el.PathFile, el.RotazioneFoto + el.RotazioneLogica);
                        }

                        if (!String.IsNullOrEmpty(el.WebEffect))
                        {
                            PyFiltriWeb.FiltriWeb xFiltriWeb = new PyFiltriWeb.FiltriWeb();
                            // The filter output name adds the effect before the extension: "a.jpg"
                            // with effect "bw" becomes "a_bw.jpg". The path changes only when the
                            // filter returns a non-empty name.
                            string newfileWeb = el.PathFile.Replace(Path.GetExtension(el.PathFile), "_" + el.WebEffect + Path.GetExtension(el.PathFile));
                            newfileWeb = xFiltriWeb.ApplicaFiltroWeb(el.PathFile, el.WebEffect, newfileWeb);
                            if (newfileWeb != "")
                                el.PathFile = newfileWeb;
                        }
                        // Once set to true, the flag stays true for the rest of the page.
                        if (!RotazioneLogica)
                            RotazioneLogica = el.RotazioneLogica != 0;
                        break;
                    case PyXmlTranslator.OggettoType.Testo:
                        nType = ZentazoElementType.RichText;
                        break;
                    case PyXmlTranslator.OggettoType.ClipArt:
                        nType = ZentazoElementType.Image;
                        break;
                }

                // Converts model pixels to 96-DPI units: at 300 DPI the factor is 0.32, so Left
                // 600 becomes 192.
                double lbyDpi = (96d / (Pagina.Modello.DPI));
                if (Pagina.Modello.UsaOffsetXY)
                {
                    // Margin offsets are half the difference between the margin and trim sizes,
                    // scaled: (2600 − 2480) / 2 × 0.32 = 19.2.
                    lBordino = ((Pagina.Modello.WidthMargin - Pagina.Modello.Width) / 2) * lbyDpi;
                    lBleed = ((Pagina.Modello.HeightMargin - Pagina.Modello.Height) / 2) * lbyDpi;
                }
                // Each element gets a fresh GUID as its identifier, with its position already
                // scaled to 96 DPI.
                var nuovo = Manager.AggiungiElemento("~web:Conversion" + el.PathFile, new Point(el.Layout.Left * lbyDpi, el.Layout.Top * lbyDpi), nType, Guid.NewGuid().ToString());
                nuovo.WidthContent = el.Layout.Width * lbyDpi;
                nuovo.HeightContent = el.Layout.Height * lbyDpi;
                // Uniform fit scales the image inside the box and centres it: a 1000-wide box
                // holding an 800-wide image shifts right by 100.
                if (el.Fill == PyXmlTranslator.FillType.Uniform)
                {
                    System.Windows.Size nMsza = FolderBrowser.ImageHelper.GetDimensions(el.PathFile, 0);
                    System.Drawing.SizeF nSza = ImageUtility.ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float)nMsza.Width, (float)nMsza.Height), nuovo.WidthContent, nuovo.HeightContent, true);
                    Point newXY = new Point((double.IsNaN(nuovo.Position.X) ? 0 : nuovo.Position.X) + (nuovo.WidthContent - nSza.Width) / 2, (double.IsNaN(nuovo.Position.Y) ? 0 : nuovo.Position.Y) + (nuovo.HeightContent - nSza.Height) / 2);
                    nuovo.Position = newXY;
                    nuovo.WidthContent = nSza.Width;
                    nuovo.HeightContent = nSza.Height;
                }
                else if (el.Fill == PyXmlTranslator.FillType.UniformToFill)
                {
                    // UniformToFill computes a centred crop from the fill size: a 1000-wide fill
                    // in an 800-wide box gives Crop.Width 0.8 and Crop.X (1 − 0.8) / 2 = 0.1.
                    System.Windows.Size nMsza = FolderBrowser.ImageHelper.GetDimensions(el.PathFile, 0);
                    System.Drawing.SizeF nSza = ImageUtility.ImageGeometry.ScaleSizeF(new System.Drawing.SizeF((float)nMsza.Width, (float)nMsza.Height), nuovo.WidthContent, nuovo.HeightContent, false);
                    el.Crop.Width = Math.Min(nSza.Width, nuovo.WidthContent) / Math.Max(nSza.Width, nuovo.WidthContent);
                    el.Crop.Height = Math.Min(nSza.Height, nuovo.HeightContent) / Math.Max(nSza.Height, nuovo.HeightContent);
                    el.Crop.X = Math.Round(((1 - Math.Round(el.Crop.Width, 2)) / 2), 2);
                    el.Crop.Y = Math.Round(((1 - Math.Round(el.Crop.Height, 2)) / 2), 2);
                }
                // Margin offsets are added after fitting. A NaN position counts as 0.
                nuovo.Position = new Point((double.IsNaN(nuovo.Position.X) ? 0 : nuovo.Position.X) + lBordino, (double.IsNaN(nuovo.Position.Y) ? 0 : nuovo.Position.Y) + lBleed);
                // The third and fourth Rect arguments are the crop's right and bottom edges (width
                // plus X, height plus Y): 0.1 and 0.8 give 0.9.
                nuovo.RectCrop = new Rect(el.Crop.X, el.Crop.Y, el.Crop.Width + el.Crop.X, el.Crop.Height + el.Crop.Y);
                // In client mode the image source is set at the model DPI.
                if (ClientMode)
                    nuovo.ImpostaSource(Pagina.Modello.DPI, true);

                // TipoRotazione 0 rotates around the top-left corner and 1 around the centre;
                // other values keep the content's existing origin.
                if (el.TipoRotazione == 0)
                    ((UIElement)nuovo.Content).RenderTransformOrigin = new Point(0, 0);
                else if (el.TipoRotazione == 1)
                    ((UIElement)nuovo.Content).RenderTransformOrigin = new Point(.5, .5);

                ((UIElement)nuovo.Content).RenderTransform = new RotateTransform(el.Angle);

                if (el.Filtro != null)
                {
                    // An invert flag of 1 puts the Negativo shader on the image.
                    if (el.Filtro.FiltroInvert == 1)
                    {
                        nuovo.GetElementoImage().Effect = new ShaderEffectLibrary.Negativo();
                    }
                }

                if (el.Ombra != null)
                {
                    // PYFrom 1 shadows carry their own colour, radius, opacity and blur. Other
                    // shadows are applied only when Size is above zero, with a fixed named effect.
                    if (el.Ombra.PYFrom == 1)
                    {
                        GarbeRel.InfoTopEffect xEff = new GarbeRel.InfoTopEffect();
                        xEff.Effect = null;
                        xEff.DisplayName = "ombrasoftware";
                        // A missing "#" is added before parsing the hex colour: "FF0000" becomes
                        // "#FF0000".
                        xEff.Colore = (Color)ColorConverter.ConvertFromString((el.Ombra.ColorHex.Contains("#") ? "" : "#") + el.Ombra.ColorHex);
                        xEff.Radius = el.Ombra.Radius;
                        xEff.Opacity = el.Ombra.Opacity;
                        xEff.Blur = el.Ombra.Blur;
                        nuovo.ApplicaEffetto(xEff);
                    }
                    else if (el.Ombra.Size > 0)
                    {
                        //ho ombra
                        GarbeRel.InfoTopEffect xEff = new GarbeRel.InfoTopEffect();
                        xEff.Effect = null;
                        xEff.DisplayName = "ombraweb";
                        nuovo.ApplicaEffetto(xEff);
                    }

                }
                if (el.Bordo != null)
                {
                    // A positive Spessore gives the coloured "bordino web" effect. Otherwise a
                    // positive BorderWidth, or PYFrom 1, gives "bordinostudio" with width and
                    // opacity.
                    if (el.Bordo.Spessore > 0)
                    {
                        //ho bordino
                        GarbeRel.InfoTopEffect xEff = new GarbeRel.InfoTopEffect();
                        xEff.Colore = (Color)ColorConverter.ConvertFromString((el.Bordo.ColorHEX.Contains("#") ? "" : "#") + el.Bordo.ColorHEX);
                        xEff.DisplayName = "bordino web";
                        nuovo.ApplicaEffetto(xEff);
                    }
                    else if (el.Bordo.BorderWidth > 0 || el.Bordo.PYFrom == 1)
                    {
                        //ho bordino
                        GarbeRel.InfoTopEffect xEff = new GarbeRel.InfoTopEffect();
                        xEff.Colore = (Color)ColorConverter.ConvertFromString((el.Bordo.ColorHEX.Contains("#") ? "" : "#") + el.Bordo.ColorHEX);
                        xEff.Radius = el.Bordo.BorderWidth;
                        xEff.Opacity = el.Bordo.Opacity;
                        xEff.DisplayName = "bordinostudio";
                        nuovo.ApplicaEffetto(xEff);
                    }
                }
                // Opacity is applied to the content only when the object carries a value.
                if (el.Opacity.HasValue)
                {
                    ((UIElement)nuovo.Content).Opacity = el.Opacity.Value;
                }

                if (!string.IsNullOrEmpty(el.PathBlendImage))
                {
                    // The blend image becomes an opacity mask, decoded at the object's layout
                    // width, when the file exists.
                    if (File.Exists(el.PathBlendImage))
                        ((UIElement)nuovo.Content).OpacityMask = createImage(el.PathBlendImage, el.Layout.Width);
                }
            }
            CVSPageContent.ClipToBounds = true;
            return CVSPageContent;
        }

        /// <summary>
        /// Renders every Incisione object's text onto one white bitmap the size of the model, saves
        /// it as a temporary PNG, and places that image as the only element covering the canvas.
        /// Other object types are ignored.
        /// </summary>
        public static Canvas LoadPageFromWebIncisione(PyXmlTranslator.Pagina Pagina, int DPI, out bool RotazioneLogica, bool ClientMode = false)
        {
            RotazioneLogica = false;
            GarbeRel.ElementManager Manager = new GarbeRel.ElementManager(TipiComposizione.PrintAPage);

            Canvas CVSPageContent = new Canvas();
            CVSPageContent.Background = Brushes.White;
            CVSPageContent.Width = Pagina.Modello.Width;
            CVSPageContent.Height = Pagina.Modello.Height;

            Manager.CVSParent = CVSPageContent;

            ZentazoElementType nType = ZentazoElementType.Image;

            string fileNew = HaltoPath.CombinaPathTemp(Guid.NewGuid().ToString() + ".png");
            // A DPI of 0 on the model becomes 300 and stays changed on the caller's model.
            if (Pagina.Modello.DPI == 0)
                Pagina.Modello.DPI = 300;
            double lbyDpi = (96d / (Pagina.Modello.DPI));
            using (var bmp = new System.Drawing.Bitmap(Pagina.Modello.Width, Pagina.Modello.Height))
            {
                //utilizzo questa procedura per evitare che il testo dopo lo scomponimento risulti innaturalmente spaziato.
                using (var g = System.Drawing.Graphics.FromImage(bmp))
                {
                    // The white fill extends 50 pixels past each edge so the whole bitmap is
                    // white.
                    g.FillRectangle(System.Drawing.Brushes.White, new Rectangle(-50, -50, Pagina.Modello.Width + 100, Pagina.Modello.Height + 100));
                    foreach (var el in Pagina.Oggetti.OrderBy(x => x.Layout.ZIndex).ToList())
                    {
                        switch (el.Tipo)
                        {
                            case PyXmlTranslator.OggettoType.Incisione:
                                // The font starts at 100 points and shrinks by 0.25 until the
                                // wrapped text is no taller than 1.25 times the box: a 200-pixel
                                // box allows 250.
                                System.Drawing.Font xFont = new System.Drawing.Font(el.FontFamily, 100f);
                                Rectangle nRect = new Rectangle(el.Layout.Left, el.Layout.Top, el.Layout.Width, el.Layout.Height);
                                System.Drawing.SizeF nTextLen = g.MeasureString(el.Text.Trim(), xFont, el.Layout.Width);
                                while (nTextLen.Height > (int)(el.Layout.Height * 1.25f))
                                {
                                    xFont = new System.Drawing.Font(el.FontFamily, xFont.Size - 0.25f);
                                    nTextLen = g.MeasureString(el.Text.Trim(), xFont, el.Layout.Width);
                                }
                                // The text is drawn centred both ways within its box.
                                g.DrawString(el.Text, xFont, System.Drawing.Brushes.Black, nRect, new System.Drawing.StringFormat()
                                {
                                    Alignment = System.Drawing.StringAlignment.Center,
                                    LineAlignment = System.Drawing.StringAlignment.Center
                                });
                                break;
                        }
                    }
                }

                System.Drawing.Imaging.ImageFormat newFormat = System.Drawing.Imaging.ImageFormat.Png;
                bmp.Save(fileNew, newFormat);
            }

            // The image sits at (−2, −2) with 4 extra units on each dimension, so it covers a
            // 2-unit border on every side of the page; the full crop shows the whole picture.
            var nuovo = Manager.AggiungiElemento("~web:Conversion" + fileNew, new Point(0, 0), nType, Guid.NewGuid().ToString());
            nuovo.Position = new Point(-2, -2);
            nuovo.WidthContent = (Pagina.Modello.Width * lbyDpi) + 4;
            nuovo.HeightContent = (Pagina.Modello.Height * lbyDpi) + 4;
            nuovo.RectCrop = new Rect(0, 0, 1, 1);
            CVSPageContent.ClipToBounds = true;
            return CVSPageContent;
        }

        /// <summary>
        /// Writes a rotated copy of an image next to it and returns the copy's path. An existing
        /// copy is reused without being rewritten. Errors are swallowed, and the copy's path is
        /// returned either way.
        /// </summary>
        static string RotateAndSaveImage(string PathSource, int Rotazione)
        {
            // Normalisation: −90 becomes 270 and 450 becomes 90. Exactly 360 stays 360, which
            // matches none of the rotations below, so that copy is saved unrotated.
            for (; Rotazione < 0; Rotazione += 360)
            {
            }
            for (; Rotazione > 360; Rotazione -= 360)
            {
            }
            // The angle goes before the extension: "foto.jpg" at 90 becomes "foto_90.jpg".
            string lNewPath = PathSource.Replace(Path.GetExtension(PathSource), "_" + Rotazione.ToString() + Path.GetExtension(PathSource));
            if (File.Exists(lNewPath))
                return lNewPath;
            try
            {
                using (var newFile = System.Drawing.Image.FromFile(PathSource))
                {
                    using (System.Drawing.Bitmap xTemp = new System.Drawing.Bitmap(newFile))
                    {
                        // The pixels are copied into a new Bitmap and the source is released at
                        // once, so the file opened by Image.FromFile is no longer held while the
                        // copy is saved.
                        newFile.Dispose();
                        System.Drawing.Imaging.ImageFormat newFormat = System.Drawing.Imaging.ImageFormat.Jpeg;

                        // The format follows the new file's extension; anything other than png,
                        // gif, tif or tiff is saved as JPEG.
                        if (Path.GetExtension(lNewPath).ToLower() == ".png")
                            newFormat = System.Drawing.Imaging.ImageFormat.Png;
                        if (Path.GetExtension(lNewPath).ToLower() == ".gif")
                            newFormat = System.Drawing.Imaging.ImageFormat.Gif;
                        if (Path.GetExtension(lNewPath).ToLower() == ".tif")
                            newFormat = System.Drawing.Imaging.ImageFormat.Tiff;
                        if (Path.GetExtension(lNewPath).ToLower() == ".tiff")
                            newFormat = System.Drawing.Imaging.ImageFormat.Tiff;

                        if (Rotazione == 90)
                            xTemp.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                        if (Rotazione == 180)
                            xTemp.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);
                        if (Rotazione == 270)
                            xTemp.RotateFlip(System.Drawing.RotateFlipType.Rotate270FlipNone);

                        xTemp.Save(lNewPath, newFormat);
                    }
                }
            }
            catch (Exception) { }

            return lNewPath;
        }
    }
}
